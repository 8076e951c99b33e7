using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class LayoutData
    {
        /// <summary>
        /// The locations that can receive rock, or with backfill those that take backfill; null if none.
        /// </summary>
        public List<LocationData> GetDestinations(bool backfill)
        {
            List<LocationData> destinations = Locations.FindAll(l => backfill ? l.AllowedRockTypeToRecieve[2] : l.CanRecieveRock);
            return destinations.Count == 0 ? null : destinations;
        }
    }
}
