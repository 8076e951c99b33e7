using System.Collections.Generic;
using SyvoLia.Baseclasses;
namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Location type for meeting locations
    /// </summary>
    public class MeetingLocation : MineLocation
    {
        /// <summary>
        /// Vehicle passes counted in the current statistics period
        /// </summary>
        internal int StatisticCurrentVehiclePasses = 0;

        /// <summary>
        /// Vehicle passes per collected statistics period
        /// </summary>
        public List<ValueInfo> StatisticPeriodicVehiclePasses = null;

        /// <summary>
        /// Constructor for meeting locations
        /// </summary>
        /// <param name="locationData">Location data</param>
        public MeetingLocation(LocationData locationData)
            : base(LocationTypeEnum.MeetingLocation, locationData, false)
        {
            // The type is set again after the base constructor so it stays MeetingLocation.
            this.Type = LocationTypeEnum.MeetingLocation;
        }

        /// <summary>
        /// Sets the layout availability and ends the process
        /// </summary>
        public override void Body()
        {
            // A meeting location only needs its layout availability, so its process ends right
            // after this.
            this.AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            this.Cancel();
        }

        /// <summary>
        /// Collect statistics
        /// </summary>
        public override void CollectStatistics()
        {
            // A period with no passes adds no entry, so the list holds only periods that had at
            // least one pass.
            if (this.StatisticCurrentVehiclePasses > 0)
            {
                if (this.StatisticPeriodicVehiclePasses == null)
                {
                    this.StatisticPeriodicVehiclePasses = new List<ValueInfo>(5);
                }
                this.StatisticPeriodicVehiclePasses.Add(new ValueInfo(Simulator.Instance.CurrentPeriod, this.StatisticCurrentVehiclePasses) );
                // The count is reset only after it has been stored, so each pass goes into exactly
                // one period.
                this.StatisticCurrentVehiclePasses = 0;
            }
        }

        /// <summary>
        /// Meeting locations ignore new destinations
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="newPath"></param>
        public override void NewDestinationHasBecomeAvailable(MineLocation loc, bool newPath)
        {
        }

        /// <summary>
        /// Meeting locations ignore unavailable destinations
        /// </summary>
        /// <param name="loc"></param>
        public override void DestinationHasBecomeUnAvailable(MineLocation loc)
        {
        }
    }
}
