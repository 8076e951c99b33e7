/*
 * Adds to the recipient location data a list of backfill methods, which stays null until it is
 * assigned.
 */
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class BackfillRecipientLocationData
    {
        public List<BackfillMethodInfo> BackfillMethods;
    }
}
