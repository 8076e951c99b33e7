/*
 * Finds a rock subtype by GUID. Find stores the GUID in the SearchGuid field, and List.Find runs
 * Compare over the items in order, returning the first match or the default value when none
 * matches.
 */
using System;
using System.Collections.Generic;
using SyvoLia;
using System.Windows.Forms;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public partial class RockSubTypeList : List<RockSubType>
    {
        public RockSubType Find(System.Guid guid)
        {
            
                this.SearchGuid = guid;
                return this.Find(new Predicate<RockSubType>(this.Compare));
            
        }

        private bool Compare(RockSubType rock)
        {
            if ((rock.GUID.Equals(this.SearchGuid)))
            {
                return true;
            }
            return false;
        }

        private System.Guid SearchGuid = Guid.Empty;

    }
}
