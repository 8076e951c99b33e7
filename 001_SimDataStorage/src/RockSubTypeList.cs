using System;
using System.Collections.Generic;
using SyvoLia;
using System.Windows.Forms;

namespace SimDataStorage
{
    [Serializable]
    public class RockSubTypeList : List<GraphicRockSubType>
    {
        /// <summary>
        /// Returns the first subtype with the given GUID, or null. The GUID being searched is kept
        /// in a field, so overlapping calls on one list interfere with each other.
        /// </summary>
        public GraphicRockSubType Find(System.Guid guid)
        {
            
                this.SearchGuid = guid;
                return this.Find(new Predicate<GraphicRockSubType>(this.Compare));
            
        }

        private bool Compare(GraphicRockSubType rock)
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
