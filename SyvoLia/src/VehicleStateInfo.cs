/*
 * Holds per-vehicle state records: a base record of process, mode and when it is next free, with
 * loader and truck variants. It also holds a record of an amount reserved at a location in a given
 * round.
 */
using System;

using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class VehicleStateInfo
    {
        public MineVehicleProcess Vehicle;
        public VehicleModeEnum State;
        /// <summary>
        /// Starts at -1 until it is set elsewhere.
        /// </summary>
        public double TimeWhenFree = -1d;
        public bool LastStateChangeWasAvailable = true;

        public VehicleStateInfo(MineVehicleProcess vehicle, VehicleModeEnum state)
        {
            Vehicle = vehicle;
            State = state;
        }
    }

    public class LoaderInfo : VehicleStateInfo
    {
        public ILoaderVehicle Loader;
        public LoaderStateEnum LoaderState;
        public WorkLocationInfo LocInfo;

        public LoaderInfo(ILoaderVehicle loader, VehicleModeEnum state, LoaderStateEnum loaderState)
            : base((MineVehicleProcess)loader, state)
        {
            Loader = loader;
            LoaderState = loaderState;
        }
    }

    public class TruckInfo : VehicleStateInfo
    {
        /// <summary>
        /// Only one of these two is set, by whichever constructor ran. The Truck property returns
        /// TruckProcess, so it is null for a train record.
        /// </summary>
        private TruckVehicleProcess TruckProcess;
        private TrainVehicleProcess TrainProcess;
        public ReservedAmountInfo ReservedAmount;

        public TruckInfo(TruckVehicleProcess truck)
            : base(truck, VehicleModeEnum.Free)
        {
            TruckProcess = truck;
        }

        public TruckInfo(TrainVehicleProcess train)
            : base(train, VehicleModeEnum.Free)
        {
            TrainProcess = train;
        }

        public ITruckVehicle Truck
        {
            get
            {
                return TruckProcess;
            }
        }
    }

    public class ReservedAmountInfo
    {
        public long Amount;
        public Guid LocationID = Guid.Empty;
        public int ReservedAtRound = -1;

        public ReservedAmountInfo(long amount, Guid locID, int atRound)
        {
            Amount = amount;
            LocationID = locID;
            ReservedAtRound = atRound;
        }

        /// <summary>
        /// True only if the location ID matches, a Loading activity is present and the location has
        /// done exactly ReservedAtRound cycles. A reservation made at round 3 stops matching once 4
        /// cycles are done.
        /// </summary>
        public bool IsAmountResrvedAtLocation(WorkLocationInfo locInfo)
        {
            return locInfo.Loc.ID == LocationID
                && locInfo.Activity != null
                && locInfo.Activity.TheActivity.Type == ActivityTypeEnum.Loading
                && locInfo.Loc.CurrentWorkCyclesDone == ReservedAtRound;
        }
    }
}
