/*
 * Records one lock a vehicle holds on a work location. It stores the lock type and subtype, the
 * round and activity copied from the location when the lock is created, and the simulation time it
 * was listed. It also holds either a permanent flag or the loader the lock is reserved for. Both
 * constructors take the same snapshot, but the loader variant accepts only Reserved and throws for
 * any other type. IsAssignedToWork compares that snapshot with a location's current state.
 */
using System;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class LockInfo
    {
        public WorkLocationInfo LocInfo;
        public LockTypeEnum LockType;
        public LockSubTypeEnum LockSubType = LockSubTypeEnum.Any;
        public int Round;
        public ActivityStatus LockedActivity;
        public MineVehicleProcess TheVehicle;
        /// <summary>
        /// Both constructors overwrite this with the current simulation time.
        /// </summary>
        public double TimeAtList = 1;
        public bool PermanentLock;
        public ILoaderVehicle AssignedToLoader;
        public LockInfo(LockTypeEnum lockType, MineVehicleProcess veh, WorkLocationInfo locInfo, LockSubTypeEnum lockSubType,bool permanent)
        {
            LockType = lockType;
            LocInfo = locInfo;
            // Round and activity are copied at construction, so reassigning them on locInfo later
            // does not change this lock.
            Round = locInfo.Round;
            LockedActivity = locInfo.Activity;
            TheVehicle = veh;
            LockSubType = lockSubType;
            TimeAtList = Simulator.Instance.CurrentSimulationTime;
            this.PermanentLock = permanent;
        }
        public LockInfo(LockTypeEnum lockType, MineVehicleProcess veh, WorkLocationInfo locInfo, LockSubTypeEnum lockSubType, ILoaderVehicle assignedToLoader)
        {
            // Only Reserved locks may carry a loader; PermanentLock stays false on this path.
            if (lockType != LockTypeEnum.Reserved)
                throw new System.Exception("Assigned to loader constructor cannot be called for other than reserved type!");
            
            LockType = lockType;
            LocInfo = locInfo;
            Round = locInfo.Round;
            LockedActivity = locInfo.Activity;
            TheVehicle = veh;
            LockSubType = lockSubType;
            TimeAtList = Simulator.Instance.CurrentSimulationTime;
            this.AssignedToLoader = assignedToLoader;
        }

        public bool IsAssignedToWork(WorkLocationInfo locInfo) 
        {
            // Matches only when location ID and activity agree and the stored round equals the
            // location's current completed cycle count, so a lock from an earlier round no longer
            // matches.
            return (LocInfo.Loc.ID == locInfo.Loc.ID && LocInfo.Activity == locInfo.Activity && Round == locInfo.Loc.CurrentWorkCyclesDone);
        }


        public enum LockTypeEnum
        {
            Any,
            Work,
            LockedWaiting4Resource,
            LockAndRemoved,
            Reserved,
            LockedToSpecificVehicle
        }
        
        public enum LockSubTypeEnum
        {
            Any,
            VehicleLength,
            LoadingAndTransportInIntersection,
            Priority,
            MasterLockAnySlave,
        }
    }
}
