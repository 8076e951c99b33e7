/*
 * Adds a public display name and a read-only GUID to the base rock subtype, with the GUID fixed
 * once the constructor has run.
 */
using System;
using SyvoLia.Baseclasses;
using System.Windows.Forms;

namespace SimDataStorage
{
    /// <summary>
    /// Rock subtype identified by GUID; passing Guid.Empty gives it a fresh GUID.
    /// </summary>
    public class GraphicRockSubType : RockSubType
    {
        /// <summary>
        /// A plain field that starts as "Rock type" until a caller replaces it.
        /// </summary>
        public string Name = "Rock type";
        /// <summary>
        /// Only the constructor assigns this, so the GUID never changes afterward.
        /// </summary>
        private System.Guid guid = System.Guid.Empty;

        public GraphicRockSubType(System.Guid guid, int id)
            : base(id)
        {
            if (guid == System.Guid.Empty)
            {
                this.guid = System.Guid.NewGuid();
            }
            else
            {
                this.guid = guid;
            }
        }

        public System.Guid GUID
        {
            get
            {
                return this.guid;
            }
        }
    }
}
