using System;
using SimCore;

namespace SyvoLia.Baseclasses
{
    public partial class MineLocation
    {
        /// <summary>
        /// The vehicle that shall start its work here; set when the run starts.
        /// </summary>
        public MineVehicle BlockedUntilCheckedBy;

        /// <summary>
        /// True when the location is loaded until it is empty.
        /// </summary>
        public bool LoadUntilEmpty
        {
            get { return LoadUntilEmptyMode == LoadAmountModeEnum.LoadUntilEmpty; }
            set { LoadUntilEmptyMode = value ? LoadAmountModeEnum.LoadUntilEmpty : LoadAmountModeEnum.UseDefault; }
        }

        /// <summary>
        /// The most rock the location holds, in kilos; 0 when unlimited.
        /// </summary>
        public double MaximumCapacity
        {
            get { return LocationData.UnlimitedCapacity ? 0 : LocationData.MaximumCapacityKilo; }
        }

        /// <summary>
        /// The cement type used here now.
        /// </summary>
        public Guid CurrentCementTypeID
        {
            get { return CurrentCementTypeGUID; }
        }

        /// <summary>
        /// The rock at the location; a location holds no remuck rock apart from its own.
        /// </summary>
        public RockInfo GetRockAtLoc(bool includeRemuck, int spot, out bool isRemuck)
        {
            isRemuck = false;
            return GetRockAtLoc(spot);
        }

        /// <summary>
        /// True when the transporting vehicle, not the loader, picks the destination.
        /// </summary>
        public bool VehicleDecidesDestination;

        /// <summary>
        /// The rock in the remuck; RemuckSize 0 means the location has no remuck.
        /// </summary>
        public RockInfo RemuckCurrent = new RockInfo(RockTypeEnum.Ore, 100);
        public long RemuckSize;

        /// <summary>
        /// Where loading and transport turns: the closest valid intersection, else the location itself.
        /// </summary>
        public BaseLocation ClosestIntersectionForLoadingAndTransport
        {
            get { return ClosestValidIntersection != null ? ClosestValidIntersection.Intersection : this; }
        }

        /// <summary>
        /// The old form: the caller says whether the location is released.
        /// </summary>
        public void ActivityDone(CProcess p, bool master, Guid performerID, ActivityStatus expectedAct, bool releaseLock)
        {
            if (expectedAct != currentActivityStatus)
                ActivityDone(p, master, performerID, expectedAct);
            else
                ActivityDone(p, master, performerID, releaseLock, expectedAct);
        }

        /// <summary>
        /// Locks the location and takes it out of the work list until Unlock.
        /// </summary>
        public bool Lock()
        {
            LockList.AddLock((MineVehicleProcess)null, this, LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.Any);
            return true;
        }

        public void Unlock()
        {
            LockList.RemoveLock(this, LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.Any, false);
        }

        /// <summary>
        /// The old forms: the time is the whole time left, and the activity may finish.
        /// </summary>
        public bool PerformActivity(CProcess p, double time, Guid performerID, bool canFinish = true)
        {
            return PerformActivity(p, time, time, performerID, canFinish);
        }

        public bool PerformActivity(CProcess p, double time, double totalTimeUntilCompleted, Guid performerID)
        {
            return PerformActivity(p, time, totalTimeUntilCompleted, performerID, true);
        }

        /// <summary>
        /// Fetches rock of any type.
        /// </summary>
        public RockInfo FetchAmount(long amount, int spot, int transportAlternative)
        {
            return FetchAmount(amount, spot, transportAlternative, RockTypeEnum.Undefined);
        }
    }
}
