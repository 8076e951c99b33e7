/*
 * Defines serializable lock levels, each with a Description attribute that gives the display text
 * for its value.
 */
using System;

namespace MineSimulator
{
	[Serializable]
    public enum LockTypeEnum
    {
        [System.ComponentModel.Description("None")]
        None,
        [System.ComponentModel.Description("No Changes")]
        NoChanges,
        [System.ComponentModel.Description("Restricted Changes")]
        RestrictedChanges
	} //end of the LockTypeEnum
}
