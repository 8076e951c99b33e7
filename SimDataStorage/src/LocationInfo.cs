using System;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// A location as an item of a list or combo box, or a destination kind when no location is given.
    /// </summary>
    public class LocationInfo
    {
        public LocationData TheLocation;
        public DestinationEnum Destination;
        private string name;

        public LocationInfo(LocationData location)
        {
            TheLocation = location;
        }

        public LocationInfo(DestinationEnum destination, string name)
        {
            Destination = destination;
            this.name = name;
        }

        public LocationInfo(LocationData location, DestinationEnum destination)
        {
            TheLocation = location;
            Destination = destination;
        }

        /// <summary>
        /// The location's ID; empty when no location is given.
        /// </summary>
        public Guid LocID
        {
            get { return TheLocation == null ? Guid.Empty : TheLocation.ID; }
        }

        /// <summary>
        /// The name given, else the location's name.
        /// </summary>
        public string Name
        {
            get { return name ?? (TheLocation == null ? "" : TheLocation.Name); }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
