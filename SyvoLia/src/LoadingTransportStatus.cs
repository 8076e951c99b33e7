using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Class containing a loading/transport alternatives status for a LHD/truck. Will hold information about which alternative is used, destinations and possibly
    /// which loading or transport rock is used.
    /// </summary>
    public class LoadingTransportStatus
    {
        /// <summary>
        /// List of loaders working for this LTAlternative
        /// </summary>
		
		public List<ILoaderVehicle> LoadersWorking = new List<ILoaderVehicle>(1);
		
		/// <summary>
		/// Loader checkpoint used on this alternative. Can be used when there are many loaders working on this LTAlternative.
		/// </summary>
		public BaseLocation LoaderCheckpoint;
        /// <summary>
        /// Number of the transportalternative this object contains.
        /// </summary>
        public int TransportAlternative;
        /// <summary>
        /// The lock mode to use when working in LT-alternatives.
        /// </summary>
        public LoadingTransportLockModeEnum LoadingTransportLockMode;
        /// <summary>
        /// Two temporary destinations, first for LHD, second for trucks. Used when we have to choose between multiple destinations and have not chosen which to drive to.
        /// </summary>
        public MineLocation[,] TransportDestinations=new MineLocation[2, 3];
        /// <summary>
        /// Two final destinations, first for LHD, second for trucks. Used when we have to choose between multiple destinations, but has chosen which to use.
        /// </summary>
        public Guid[] LastTransportDestinations = new Guid[3];
        /// <summary>
        /// Two destination-status, indicating if the destinations are reachable now or not.
        /// </summary>
        public bool[,] TransportDestinationReachable = new bool[2, 3];
        /// <summary>
        /// State of actual destination-search.
        /// </summary>
        public byte FoundStatus = 255;
        /// <summary>
        /// If a last transport-destination is found, this indicates which type.
        /// </summary>
        public Guid LastTransportDestinationFound = Guid.Empty;
        /// <summary>
        /// Loading/Transport rock to use, for all parties involved with this activity
        /// </summary>
        public RockInfo TransportRock;
        /// <summary>
        /// Info about the locations that should be used next when unloading, depending on at which alternative.
        /// </summary>
        private List<LocationInfoForTransportAlternative> TruckLoadLocations;
        /// <summary>
        /// Time when last change was made to the last destinations.
        /// </summary>
        public double LastDestinationChangeTime = -1;
        /// <summary>
        /// If we are allowed to transport even if no space is available at destination
        /// </summary>
        public bool AllowTransportAlways;
        /// <summary>
        /// Time when last reserved amount at destinations where updated for a Truck in this alternative.
        /// </summary>
        public double LastReservedAmountTime = -1;
        /// <summary>
        /// Reserved amount for trucks in this LT arrangement/alternative at loading locations.
        /// </summary>
        public long ReservedAmountByTrucksAtLocation;
        /// <summary>
        /// Kept alongside FoundStatus during the destination search; it has no default besides
        /// zero.
        /// </summary>
        public byte TransportDestinationAvailableStatus;
        /// <summary>
        /// The loading-transport status constructor.
        /// </summary>
        /// <param name="ltLockMode">The lock mode to use.</param>
        public LoadingTransportStatus(LoadingTransportLockModeEnum ltLockMode)
        {
            LoadingTransportLockMode = ltLockMode;
        }

        /// <summary>
        /// Assign transport rock and alternative.
        /// </summary>
        public void SetTransportRockAndAlternative(RockInfo rock, int transportAlternative)
        {
            TransportRock = rock;
            TransportAlternative = transportAlternative;
        }

        /// <summary>
        /// Clears the cached transport info. This info holds information about load locations used on our way, to determine where to unload.
        /// This info should only have to be stored during a full loading-transport cycle. It will be invalid and should be cleared at the start
        /// of each activity.
        /// </summary>
        public void ClearCachedTransportInfo()
        {
            // The list is created lazily, so it may still be null if no load location has been
            // set.
            if (TruckLoadLocations != null) TruckLoadLocations.Clear();
        }

        /// <summary>
        /// Tells where a truck will or should load next time. Used for balanced mode.
        /// This info is collected during an activity-cycle, and should be cleared at each start of an activity-cycle.
        /// Will overwrite the earlier set Loading location.
        /// </summary>
        /// <param name="alternative">The alternative for which to save the next loadlocation</param>
        /// <param name="rockType">The rock type for which to save the next loadlocation.</param>
        /// <param name="loc">The location where the truck will be next time.</param>
        public void SetTruckLoadLocation(int alternative, RockTypeEnum rockType, BaseLocation loc)
        {
            LocationInfoForTransportAlternative info = null;
            // At most one entry per alternative and rock type; a second call overwrites that
            // entry's location instead of adding one.
            if (TruckLoadLocations != null) info = TruckLoadLocations.Where(o => (o.Alternative == alternative && o.RockType == rockType)).FirstOrDefault();
            else TruckLoadLocations = new List<LocationInfoForTransportAlternative>();
            if (info == null)
            {
                info = new LocationInfoForTransportAlternative(alternative, rockType, loc);
                TruckLoadLocations.Add(info);
            }
            else info.Location = loc;

        }

        /// <summary>
        /// Get truck location.
        /// </summary>
        public LocationInfoForTransportAlternative GetTruckLoadLocation(int alternative, RockTypeEnum rockType)
        {
            LocationInfoForTransportAlternative info = null;
            // Returns null both when nothing is cached and when this alternative and rock type
            // have no entry.
            if (TruckLoadLocations != null) info = TruckLoadLocations.Where(o => (o.Alternative == alternative && o.RockType == rockType)).FirstOrDefault();
            return info;
        }

        /// <summary>
        /// Gives the actual chosen transport rock.
        /// </summary>
        public RockInfo CurrentTransportRock
        {
            get { return TransportRock; }
        }



        /// <summary>
        /// Clears old information.
        /// </summary>
        public void Clear()
        {
            // Only the truck reservation is reset; destinations, rock and alternative are kept.
            ReservedAmountByTrucksAtLocation = 0;
            LastReservedAmountTime = -1;
        }
    }
}
