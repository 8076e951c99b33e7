using SyvoLia.Baseclasses;

namespace MineSimulator
{
    /// <summary>
    /// An entry of a destination list: a location, or a search for the nearest of a kind when TheLocation is null.
    /// </summary>
    public class LocationInfo
    {
        public readonly DestinationEnum DestinationType;
        public readonly LocationData TheLocation;

        public LocationInfo(LocationData location) : this(DestinationEnum.Location, location)
        {
        }

        public LocationInfo(DestinationEnum destinationType, LocationData location)
        {
            DestinationType = destinationType;
            TheLocation = location;
        }

        public System.Guid LocID
        {
            get { return TheLocation != null ? TheLocation.ID : System.Guid.Empty; }
        }

        public string Name
        {
            get { return TheLocation != null ? TheLocation.Name : DestinationType.ToString(); }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
