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
        private readonly string name;

        public LocationInfo(LocationData location)
        {
            DestinationType = DestinationEnum.Location;
            TheLocation = location;
        }

        /// <param name="name">The text shown; null shows the destination type.</param>
        public LocationInfo(DestinationEnum destinationType, string name)
        {
            DestinationType = destinationType;
            this.name = name;
        }

        public System.Guid LocID
        {
            get { return TheLocation != null ? TheLocation.ID : System.Guid.Empty; }
        }

        public string Name
        {
            get { return TheLocation != null ? TheLocation.Name : name ?? DestinationType.ToString(); }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
