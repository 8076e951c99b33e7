using System;

namespace MineSimulator
{
	[Serializable]
    public enum ClearEnum
    {
        /// <summary>
        /// The first member's description reads "None" though its name is Rows.
        /// </summary>
        [System.ComponentModel.Description("None")]
		Rows,
        [System.ComponentModel.Description("Shift Activities")]
		Shifts
	} //end of the enum ClearEnum

}
