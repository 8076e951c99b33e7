using System;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using LocationTypeEnum = SyvoLia.Baseclasses.BaseLocation.LocationTypeEnum;

namespace MineSimulator.Forms
{
    /// <summary>
    /// custom class for quick dropdown info on location type field
    /// </summary>
    public class LocationTypeInfo
    {
        public LocationTypeEnum Type;
        public string Name = "";

        public LocationTypeInfo(LocationTypeEnum type)
        {
            // Name is looked up once here, so it does not change later even if Type is reassigned.
            Name = LocationData.GetTypeName(type);
            Type = type;
        }

        /// <summary>
        /// Windows Forms list controls show an item's ToString text by default, so this makes the
        /// dropdown show Name instead of the class name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
