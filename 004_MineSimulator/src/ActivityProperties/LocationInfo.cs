using SyvoLia.Baseclasses;

namespace MineSimulator
{
    /// <summary>
    /// An entry of a destination list: a location, or a search for the nearest of a kind when Location is null.
    /// </summary>
    public class LocationInfo
    {
        public readonly DestinationEnum DestinationType;
        public readonly LocationData Location;

        public LocationInfo(LocationData location) : this(DestinationEnum.Location, location)
        {
        }

        public LocationInfo(DestinationEnum destinationType, LocationData location)
        {
            DestinationType = destinationType;
            Location = location;
        }

        public System.Guid LocID
        {
            get { return Location != null ? Location.ID : System.Guid.Empty; }
        }

        public string Name
        {
            get { return Location != null ? Location.Name : DestinationType.ToString(); }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
