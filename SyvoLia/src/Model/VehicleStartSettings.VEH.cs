using System;

namespace SyvoLia.Baseclasses
{
    public partial class VehicleStartSettings
    {
        /// <summary>
        /// Section or location the vehicle starts to work at, Guid.Empty for none.
        /// </summary>
        public Guid StartToWorkAt;
        /// <summary>
        /// Section or location the vehicle stands at when the run starts, Guid.Empty for its idle place.
        /// </summary>
        public Guid StartPositionID;
        /// <summary>
        /// Simulation time in seconds before which the vehicle takes no work.
        /// </summary>
        public double DoNotStartWorkBefore;
        /// <summary>
        /// The saved process state the vehicle resumes from, null for a fresh start.
        /// </summary>
        public byte[] VehicleState;
    }
}
