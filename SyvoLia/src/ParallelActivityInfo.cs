using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{    
    /// <summary>
    /// Parallell activity information. Used to keep track of who is currently doing what.
    /// </summary>
    public class ParallelActivityInfo
    {
        /// <summary>
        /// The vehicle involved.
        /// </summary>
        public MineVehicleProcess Vehicle;
        /// <summary>
        /// The mode of operation.
        /// </summary>
        public ParallelModeEnum RunMode;
		/// <summary>
		/// Currently ongoing ?
		/// </summary>
		public bool Active = true;
        /// <summary>
		/// The constructor.
        /// </summary>
        /// <param name="veh">The vehicle involved.</param>
        public ParallelActivityInfo (MineVehicleProcess veh)
        {
            // Active is not set here, so a new record always starts as ongoing and the caller
            // clears it when the work ends.
            this.Vehicle = veh;
        }
    }   
}
