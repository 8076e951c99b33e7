using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;
using SimCore;
using System.Diagnostics;


namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Class that holds the lock information for locations and vehicles.
    /// </summary>
    public class LockInfoList: List<LockInfo>
    {
        /// <summary>
        /// Indicates the number of locked LockTypeEnum.LockAndRemoved objects within this list. This variable
        /// is used for performance improvement because no "linq lambda" needs to be executed to find out
        /// if a locked and removed object exists.
        /// </summary>
        private int LockedAndRemovedCount = 0;
        /// <summary>
        /// Indicates the number of LockTypeEnum.LockedToSpecificVehicle locks of master and slave vehicles
        /// within this list. This variable is used for performance improvement because no "linq lambda" needs to be executed to find out
        /// if such a lock exists.
        /// </summary>
        private int lockedToSpecificVehicleMasterCount = 0;
        private int lockedToSpecificVehicleSlaveCount = 0;
        /// <summary>
        /// Indicates which type of object is behind this list. Vehicle or location?
        /// </summary>
        private LockListOwnerEnum OwnerType;

        /// <summary>
        /// Constructor of LockInfoList
        /// </summary>
        /// <param name="ownerType">Is this a list in a vehicle or location?</param>
        public LockInfoList(LockListOwnerEnum ownerType)
        {
            OwnerType = ownerType;
        }

        public double tttSpecificVehicle = -1;

        /// <summary>
        /// Adds a lock into this collection and optionally into the InfoList of the corresponding vehicle/location.
        /// </summary>
        /// <param name="lis">Lock info collection.</param>
        /// <param name="checkCorrespondingObject">Shall we check and add locks to the corresponding vehicle/location, too?</param>
        public void AddLock(LockInfoStruct lis, bool checkCorrespondingObject)
        {
            LockInfo li = null;
            bool addToCorrespondingObject = false;

            if (checkCorrespondingObject)
            {
                addToCorrespondingObject = ShallAddToCorrespondingObject(lis.lockInfo.LockType, lis.lockInfo.LockSubType);
            }
            switch (lis.lockInfo.LockType)
            {
                case LockInfo.LockTypeEnum.LockAndRemoved:

                    // Captured before the new lock is counted, so it tells whether this list
                    // already held a locked-and-removed lock. Only the first such lock on a
                    // location takes the location out of the work set; later ones find releaseLock
                    // true and skip the call.
                    bool releaseLock = LockedAndRemoved;

                    switch (lis.lockInfo.LockSubType)
                    {
                        case LockInfo.LockSubTypeEnum.LoadingAndTransportInIntersection:
                        case LockInfo.LockSubTypeEnum.Priority:
                            // only a location can get locked....
                            if (OwnerType == LockListOwnerEnum.Vehicle)
                            {
                                throw new Exception("This particular lock type isn't allowed for vehicles!");
                            }
                            // For these two subtypes a second lock with the same type, subtype and
                            // location is merged into the existing entry instead of being added
                            // again. For any other subtype li stays null here, so every call adds
                            // a new entry and raises the count.
                            li = Find(l => l.LockType == lis.lockInfo.LockType && l.LockSubType == lis.lockInfo.LockSubType && l.LocInfo.Loc.ID == lis.lockInfo.LocInfo.Loc.ID);
                            break;
                    }
                    if (li == null)
                    {
                        li = lis.lockInfo;
                        Add(li);
                        // The count must rise exactly once per added entry, because RemoveLock
                        // lowers it once per removed entry and LockedAndRemoved reads only this
                        // counter.
                        LockedAndRemovedCount++;
                    }
                    if (OwnerType == LockListOwnerEnum.Location && (!releaseLock))
                    {
                        Simulator.Instance.Works.RemoveLocation(lis.lockInfo.LocInfo.Loc, lis.lockInfo.LocInfo.Activity);
                    }
                    break;
                case LockInfo.LockTypeEnum.Reserved:
                    // Only one reservation per location is kept in a list; a repeated reserve for
                    // the same location neither adds an entry nor notifies the activity again.
                    li = this.Where(o => o.LockType == lis.lockInfo.LockType && o.LocInfo.Loc.ID == lis.lockInfo.LocInfo.Loc.ID).FirstOrDefault();
                    if (li == null)
                    {
                        li = lis.lockInfo;
                        Add(li);

                        switch (OwnerType)
                        {
                            // The activity is told only from the vehicle side. When the lock is
                            // mirrored, the location list receives it with
                            // checkCorrespondingObject false and does not notify, so the activity
                            // hears of each reservation once.
                            case LockListOwnerEnum.Vehicle:
                                // only tell the activity that this vehicle reserved it. This allows
                                // the customizable assignment strategy to check the situation and act
                                // appropriatley.
                                lis.lockInfo.LocInfo.Activity.ReserveVehicleToWork(lis.lockInfo.TheVehicle.TheVehicle.MasterVehicle);
                                break;
                        }

                    }
                    break;
                case LockInfo.LockTypeEnum.LockedToSpecificVehicle:
                    // With an activity, the duplicate check also matches the activity, so one
                    // vehicle can hold several specific-vehicle locks on the same location for
                    // different activities. Without one, any lock of that vehicle on the location
                    // counts as the duplicate.
                    if (lis.lockInfo.LocInfo.Activity != null)
                    {
                        li = Find(l => l.LockType == lis.lockInfo.LockType && l.TheVehicle == lis.lockInfo.TheVehicle && l.LocInfo.Activity == lis.lockInfo.LocInfo.Activity
                       && l.LocInfo.Loc.ID == lis.lockInfo.LocInfo.Loc.ID);
                    }
                    else
                    {
                        li = Find(l => l.LockType == lis.lockInfo.LockType && l.TheVehicle == lis.lockInfo.TheVehicle
                     && l.LocInfo.Loc.ID == lis.lockInfo.LocInfo.Loc.ID);
                    }
                    if (li == null)
                    {
                        // Resets the time stamp that RemoveLock sets when the last
                        // specific-vehicle lock goes. -1 means such a lock is active again.
                        tttSpecificVehicle = -1;
                        li = lis.lockInfo;
                        Add(li);
                        // Slave and master locks are counted apart so the properties below can ask
                        // for either side without scanning the list.
                        if (lis.lockInfo.TheVehicle.TheVehicle.MasterVehicle == ObjectTypeEnum.Slave)
                        {
                            LockedToSpecificVehicleSlaveCount++;
                        }
                        else
                        {
                            LockedToSpecificVehicleMasterCount++;
                        }
                    }
                    break;
                case LockInfo.LockTypeEnum.Work:
                    // A work lock for the same location and round replaces an existing reservation
                    // of that round instead of sitting beside it. An existing work lock is reused
                    // as is.
                    li = this.Where(
                        o => o.LockType == LockInfo.LockTypeEnum.Work || o.LockType == LockInfo.LockTypeEnum.Reserved
                        ).
                        Where(o => o.LocInfo.Loc.ID == lis.lockInfo.LocInfo.Loc.ID).
                        Where(o => o.Round == lis.lockInfo.LocInfo.Round).
                        FirstOrDefault();
                    if (li == null)
                    {
                        li = lis.lockInfo;
                        Add(li);

                    }
                    else
                    {
                        if (li.LockType == LockInfo.LockTypeEnum.Reserved)
                        {
                            // we set it from reserved to work for slaves in case we
                            // have a lock to a specific vehicle
                            switch (OwnerType)
                            {
                                case LockListOwnerEnum.Vehicle:

                                    // The activity forgets the reservation only when round and
                                    // activity both match the new work. The lock still turns into
                                    // work below even if they differ.
                                    if ((li.Round == lis.lockInfo.LocInfo.Round) && li.LockedActivity == lis.lockInfo.LocInfo.Activity)
                                    {
                                        // only tell the activity that this vehicle isn't longer just reserved its
                                        // just worked on it. This allows
                                        // the customizable assignment strategy to check the situation and act
                                        // appropriatley.
                                        lis.lockInfo.LocInfo.Activity.RemoveReservedVehicleFromWork(li.TheVehicle.TheVehicle.MasterVehicle);
                                    }
                                    break;
                            }
                            // The reservation was mirrored to the other side when it was added,
                            // but work locks are never mirrored. So the mirrored copy is dropped
                            // here, otherwise it would stay behind as a stale reservation.
                            if (ShallAddToCorrespondingObject(li.LockType, li.LockSubType))
                            {
                                RemoveCorrespondingLock(li);
                            }
                        }
                        // The entry object is kept and only its type changes. Its round, vehicle
                        // and activity stay those of the reservation.
                        li.LockType = LockInfo.LockTypeEnum.Work;
                    }
                    switch (OwnerType)
                    {
                        case LockListOwnerEnum.Vehicle:
                            // only tell the activity that this vehicle just worked on it. This allows
                            // the customizable assignment strategy to check the situation and act
                            // appropriatley.
                            lis.lockInfo.LocInfo.Activity.StartVehicleWork(lis.lockInfo.TheVehicle.TheVehicle.MasterVehicle);
                            break;
                    }

                    break;
                default:
                    throw new Exception("A not supported lock type was used! Contact support.");
            }
            // Mirroring runs after this list is updated. It is called with false, so the other
            // list does not mirror back and the recursion stops after one level.
            if (addToCorrespondingObject)
            {
                switch (OwnerType)
                {
                    case LockListOwnerEnum.Vehicle:
                        lis.lockInfo.LocInfo.Loc.LockList.AddLock(lis, false);
                        break;
                    case LockListOwnerEnum.Location:
                        lis.lockInfo.TheVehicle.LockList.AddLock(lis, false);
                        break;
                }

            }
        }

        /// <summary>
        /// Adds a lock to the list.
        /// </summary>
        /// <param name="veh">Vehicle information</param>
        /// <param name="locInfo">Location information</param>
        /// <param name="type">Lock type</param>
        /// <param name="permanent">This parameter indicates how this lock shall be count. Shall it be removed through unlocking or only manually explicitly?</param>
        public void AddLock(MineVehicleProcess veh, WorkLocationInfo locInfo, LockInfo.LockTypeEnum type, LockInfo.LockSubTypeEnum lockSubType, bool permanent)
        {
            // permanent marks a specific-vehicle lock that RemoveLock removes only when asked for
            // permanent locks, or when it ignores the flag.
            LockInfo li = new LockInfo(type, veh, locInfo, lockSubType, permanent);
            LockInfoStruct lis = new LockInfoStruct(li);
            AddLock(lis, true);
        }

        /// <summary>
        /// Adds a lock to the list.
        /// </summary>
        /// <param name="veh">Vehicle information</param>
        /// <param name="locInfo">Location information</param>
        /// <param name="type">Lock type</param>
        public void AddLock(MineVehicleProcess veh, WorkLocationInfo locInfo, LockInfo.LockTypeEnum type,
            LockInfo.LockSubTypeEnum lockSubType, ILoaderVehicle loader)
        {
            LockInfo li = new LockInfo(type, veh, locInfo, lockSubType, false);
            LockInfoStruct lis = new LockInfoStruct(li, loader);
            AddLock(lis, true);
        }
        /// <summary>
        /// Adds a lock to the list.
        /// </summary>
        /// <param name="veh">Vehicle information</param>
        /// <param name="loc">Location</param>
        /// <param name="type">Lock type</param>
        public void AddLock(MineVehicleProcess veh, MineLocation loc, LockInfo.LockTypeEnum type, LockInfo.LockSubTypeEnum lockSubType)
        {
            // Only locked-and-removed locks may be built from a bare location, since the other
            // types need a round or activity from a full WorkLocationInfo.
            if (type != LockInfo.LockTypeEnum.LockAndRemoved)
            {
                throw new Exception("This lock functionality can only be applied for locked and removed! Contact support!");
            }

            LockInfo li = new LockInfo(type, veh, new WorkLocationInfo(loc), lockSubType, false);

            LockInfoStruct lis = new LockInfoStruct(li);
            AddLock(lis, true);
        }

        /// <summary>
        /// Round and location ID must match for a hit. ReservationsOnly and Both run the same
        /// query, so ReservationsOnly also finds work locks.
        /// </summary>
        public bool HasLockForWork(WorkLocationInfo locInfo, ActivityStatus act, WorkLockTypesEnum searchOption)
        {
            LockInfo li = null;
            // normally we call the route from the vehicle so we know the "ActivityStatus". When over the intersection
            // we then know the "WorkLocationInfo";
            if (act == null)
            {
                // A null act falls back to the location's own activity, so callers coming in
                // through an intersection need only the WorkLocationInfo.
                act = locInfo.Activity;
            }
            switch (searchOption)
            {
                case WorkLockTypesEnum.WorkOnly:
                    li = this.Where(
                        o => o.LockType == LockInfo.LockTypeEnum.Work &&
                        o.LockedActivity == act && o.Round == locInfo.Round &&
                        o.LocInfo.Loc.ID == locInfo.Loc.ID)
                        .FirstOrDefault();
                    break;
                case WorkLockTypesEnum.ReservationsOnly:
                case WorkLockTypesEnum.Both:
                    li = this.Where(
                        o =>
                        (o.LockType == LockInfo.LockTypeEnum.Work || o.LockType == LockInfo.LockTypeEnum.Reserved)
                        &&
                        o.LockedActivity == act && o.Round == locInfo.Round &&
                        o.LocInfo.Loc.ID == locInfo.Loc.ID)
                        .FirstOrDefault();
                    break;
            }
            return li != null;
        }

        public LockInfo GetFirstReservationForLocation()
        {
            // Returns the first lock whose round is not yet done, skipping the locked-and-removed
            // and waiting-for-resource types. List order decides which one is returned.
            return this.Where(
                o => o.LockType != LockInfo.LockTypeEnum.LockAndRemoved &&
                o.LockType != LockInfo.LockTypeEnum.LockedWaiting4Resource &&
                o.Round >= o.LocInfo.Loc.CurrentWorkCyclesDone).FirstOrDefault();
        }

        public bool HasReservation()
        {
            LockInfo li = null;
            // Stale reservations are pruned while searching: a reservation from another round or
            // for a finished activity is removed, which also tells the activity and the mirrored
            // list. The loop ends once a valid reservation is found or none are left.
            do
            {
                li = GetLocks(LockInfo.LockTypeEnum.Reserved);
                if (li != null)
                {
                    if (li.Round != li.LocInfo.Loc.CurrentWorkCyclesDone || li.LocInfo.Activity.ActivityFinished)
                    {
                        RemoveLock(li);
                        continue;
                    }
                    return true;
                }
            } while (li != null);
            return false;
        }
        public bool HasLock(LockInfo.LockTypeEnum type)
        {
            LockInfo li = null;
            li = this.Where(
                o =>
                o.LockType == type
                ).
                FirstOrDefault();
            return li != null;
        }
        public bool HasLock(WorkLocationInfo locInfo, LockInfo.LockTypeEnum[] types)
        {
            LockInfo li = null;
            li = this.Where(
                o =>
                (Array.IndexOf(types, o.LockType) >= 0)
                &&
                o.LocInfo.Loc.ID == locInfo.Loc.ID && o.LockedActivity == locInfo.Activity).
                FirstOrDefault();
            return li != null;
        }

        public bool HasLock(WorkLocationInfo locInfo, LockInfo.LockTypeEnum type)
        {
            LockInfo li = null;
            li = this.Where(
                o => 
                o.LockType  == type 
                &&
                o.LocInfo.Loc.ID == locInfo.Loc.ID && o.LockedActivity == locInfo.Activity).
                FirstOrDefault();
            return li != null;
        }

        public bool HasLock(MineVehicleProcess veh, LockInfo.LockTypeEnum type, bool anySlave)
        {
            LockInfo li = null;
            // For a slave with anySlave set, a lock made for any slave of a master also counts as
            // held by this vehicle.
            if (veh.TheVehicle.MasterVehicle == ObjectTypeEnum.Slave && anySlave != false)
            {
                li = this.Where(
                    o =>
                    o.LockType == type &&
                    (o.LockSubType == LockInfo.LockSubTypeEnum.MasterLockAnySlave || o.TheVehicle.TheVehicle.ID.Equals(veh.TheVehicle.ID))).
                    FirstOrDefault();
            }
            else
            {
                li = this.Where(
                    o =>
                    o.LockType == type &&
                    o.TheVehicle.TheVehicle.ID.Equals(veh.TheVehicle.ID)).
                    FirstOrDefault();
            }
            return li != null;
        }

        public LockInfo GetLocks(LockInfo.LockTypeEnum type)
        {
            LockInfo li = null;
            // Only these three types are allowed, and only the first matching lock is returned.
            // Any other type throws.
            switch (type)
            {
                case LockInfo.LockTypeEnum.LockedWaiting4Resource:
                case LockInfo.LockTypeEnum.Reserved:
                case LockInfo.LockTypeEnum.LockedToSpecificVehicle:
                    li = this.Where(o => o.LockType == type).FirstOrDefault();
                    break;
                default:
                    throw new Exception("Not a valid lock type in GetLock function! Contact support!");
            }
            return li;
        }
        public List<LockInfo> GetLocks(LockInfo.LockTypeEnum type, MineVehicle.VehicleTypeEnum vehType)
        {
            List<LockInfo> li = null;
            li = this.Where(
               o =>
                    o.LockType == type &&
                    o.TheVehicle != null &&
                    o.TheVehicle.TheVehicle.Type == vehType)
                    .ToList();
            return li;
        }
        /// <summary>
        /// Gets a list of locks based on the activity type that is looked for.
        /// <para/>
        /// IMPORTANT: if a multifunctional machine has another function, this function is not considered!
        /// </summary>
        /// <param name="type"></param>
        /// <param name="actType"></param>
        /// <param name="objectType">This is the object type that must be considered in a multifunctional vehicle.</param>
        /// <returns></returns>
        public List<LockInfo> GetLocks(LockInfo.LockTypeEnum type, ActivityTypeEnum actType, ObjectTypeEnum objectType)
        {
            List<LockInfo> li = null;
            li = this.Where(
               o =>
                    o.LockType == type &&
                    o.LockedActivity != null &&
                    o.LockedActivity.TheActivity.Type == actType &&
                    o.TheVehicle != null)
                    .ToList();
            // A multifunctional vehicle is kept only if it has the function asked for. Other
            // vehicles are kept if they are on the requested master or slave side, or are
            // Undefined.
            if (li != null)
            {
                if (li.Count > 0)
                {
                    for (int i = 0; i < li.Count; i++)
                    {
                        // if it isn't multifunctional then we compare slave also since there can be a locked slave and we
                        // want to know it.
                        switch (li[i].TheVehicle.TheVehicle.Type)
                        {
                            case MineVehicle.VehicleTypeEnum.MultiFunctional:
                                // exact look up and find the function
                                if (!((SyvoLia.Baseclasses.MultiFunctionalVehicle)li[i].TheVehicle.TheVehicle).HasFunction(
                                    actType, objectType, System.Guid.Empty))
                                {
                                    // i-- makes up for the removal so the next element, which
                                    // moved into slot i, is still checked.
                                    li.RemoveAt(i--);
                                }
                                break;
                            default:
                                if (li[i].TheVehicle.TheVehicle.MasterVehicle != objectType &&
                                    li[i].TheVehicle.TheVehicle.MasterVehicle != ObjectTypeEnum.Undefined)
                                {
                                    li.RemoveAt(i--);
                                }
                                break;
                        }
                    }
                }
            }
            return li;
        }
        /// <summary>
        /// Removes all locks of the given type for the location.
        /// </summary>
        /// <param name="locInfo">Location information.</param>
        /// <param name="type">Lock type</param>
        public void RemoveLock(WorkLocationInfo locInfo, LockInfo.LockTypeEnum type)
        {
            // allOccurences true, so every lock of this type at the location is removed, together
            // with its mirrored copy.
            RemoveLock(locInfo, null, type, LockInfo.LockSubTypeEnum.Any, true, false, true);
        }

        public List<LockInfo> RemoveLock(MineLocation loc, LockInfo.LockTypeEnum type, LockInfo.LockSubTypeEnum lockSubType, bool allOccurences)
        {
            return RemoveLock(loc == null ? null : new WorkLocationInfo(loc), null, type, lockSubType, allOccurences, false, true);
        }

        public void RemoveLock(MineVehicleProcess veh, LockInfo.LockTypeEnum type, bool removePermanent)
        {
            RemoveLock(null, veh, type, LockInfo.LockSubTypeEnum.Any, true, removePermanent, true);
        }

        public void RemoveLock(LockInfo li)
        {
            RemoveLock(li, true);
        }

        public void RemoveAllLocks()
        {
            // RemoveLock takes the entry out of this list, so index 0 is read on every pass and
            // the loop runs until the list is empty. A lock type RemoveLock rejects would throw
            // here.
            for (int i = 0; i < Count; i++)
            {
                RemoveLock(this[i--]);
            }
        }

        /// <summary>
        /// We simply remove one lock. From all of these with the same parameter values.
        /// </summary>
        /// <param name="veh">Vehicle information. </param>
        /// <param name="locInfo">Location information.</param>
        /// <param name="type">Lock type</param>
        /// <param name="allOccurences">Shall all these values be removed?</param>
        /// <param name="permanent">Shall we only remove permanent locks?</param>
        /// <param name="checkCorrespondingObject">Shall we check the corresponding object? (to find out if we shall
        /// remove locks from that (other) object, too.)</param>
        /// <returns>List ogf the lock information that has been (all) removed.</returns>
        public List<LockInfo> RemoveLock(WorkLocationInfo locInfo, MineVehicleProcess veh, LockInfo.LockTypeEnum type, 
            LockInfo.LockSubTypeEnum lockSubType, bool allOccurences, bool permanent, bool checkCorrespondingObject)
        {
            LockInfo li = null;
            List<LockInfo> li2 = null;
            switch (type)
            {
                case LockInfo.LockTypeEnum.LockAndRemoved:
                    li2 = this.Where(
                        o =>
                        (o.LockType == type) &&
                        ((lockSubType == LockInfo.LockSubTypeEnum.Any) || (o.LockSubType == lockSubType)) &&
                        ((locInfo == null) || (o.LocInfo.Loc.ID == locInfo.Loc.ID)) &&
                        ((veh == null) || o.TheVehicle.TheVehicle.ID.Equals(veh.TheVehicle.ID))
                        ).ToList();
                    break;
                case LockInfo.LockTypeEnum.LockedWaiting4Resource:
                    li2 = this.Where(
                        o =>
                        (o.LockType == type) &&
                        ((locInfo == null) || (o.LocInfo.Loc.ID == locInfo.Loc.ID)) &&
                        ((veh == null) || o.TheVehicle.TheVehicle.ID.Equals(veh.TheVehicle.ID))
                        ).ToList();
                    break;
                case LockInfo.LockTypeEnum.LockedToSpecificVehicle:
                    li2 =
                        this.Where(
                        o =>
                        (o.LockType == type) &&
                        ((locInfo == null) || (o.LocInfo.Loc.ID == locInfo.Loc.ID)) &&
                        ((allOccurences) || (locInfo == null) || (o.LockedActivity == locInfo.Activity)) &&
                        ((permanent == false) || ((permanent) && (o.PermanentLock))) &&
                        ((veh == null) || o.TheVehicle.TheVehicle.ID.Equals(veh.TheVehicle.ID)) 
                        ).ToList();
                    break;

                case LockInfo.LockTypeEnum.Reserved:
                    li2 = this.Where(
                        o =>
                        o.LockType == type &&
                        (locInfo == null || o.LocInfo.Loc.ID == locInfo.Loc.ID) &&
                        (veh == null || o.TheVehicle.TheVehicle.ID.Equals(veh.TheVehicle.ID))
                        ).ToList();
                    break;
                case LockInfo.LockTypeEnum.Work:
                    // Work removal also picks up reservations of the same location. It needs a
                    // non-null locInfo, since Loc is read without a null check.
                    li2 = this.Where(
                        o =>
                        ((o.LockType == LockInfo.LockTypeEnum.Work || o.LockType == LockInfo.LockTypeEnum.Reserved) &&
                        o.LocInfo.Loc.ID == locInfo.Loc.ID)
                        ).ToList();
                    break;

                default:
                    throw new Exception("This is not a supported lock type to remove!. Contact support.");
            }
            if (li2 != null)
            {
                if (li2.Count > 0)
                {
                    for (int i = 0; i < li2.Count; i++)
                    {
                        li = li2[i];
                        // for work locks, reservations of later rounds are kept
                        if (type != LockInfo.LockTypeEnum.Work || li.Round <= locInfo.Round || li.LockType != LockInfo.LockTypeEnum.Reserved)
                        {
                            RemoveLock(li, checkCorrespondingObject);
                        }
                        // Without allOccurences only the first match is looked at, even if the
                        // round check above skipped it. The returned list still holds every match,
                        // removed or not.
                        if (!allOccurences)
                        {
                            break;
                        }
                    }
                }
            }
            return li2;
        }

        public int GetNumberOfLocks(LockInfo.LockTypeEnum type)
        {
            return this.Where(
                o =>
                o.LockType == type
                ).Count();
        }

        // This function will call itself!!!
        private void RemoveLock(LockInfo li, bool checkCorrespondingObject)
        {
            bool removeFromCorrespondingObject = false;

            if (checkCorrespondingObject)
            {
                removeFromCorrespondingObject = ShallAddToCorrespondingObject(li.LockType, li.LockSubType);
            }
            // These are locations (they can have many locks) There can be n vehicles and though n loading locks 
            // if a lock0 to own location n exists
            switch (li.LockType)
            {
                case LockInfo.LockTypeEnum.LockAndRemoved:
                    // Read before the counter drops, so the location is unlocked only when this
                    // removal takes the count from above zero to zero.
                    bool releaseLock = LockedAndRemoved;
                    bool forceRelease = false;

                    LockedAndRemovedCount--;
                    // Priority locks release the location without forcing it; every other subtype
                    // forces the release.
                    if (li.LockSubType != LockInfo.LockSubTypeEnum.Priority)
                    {
                        forceRelease = true;
                    }
                    Remove(li);
                    if (removeFromCorrespondingObject)
                    {
                        RemoveCorrespondingLock(li);
                    }
                    if (OwnerType == LockListOwnerEnum.Location)
                    {
                        if (releaseLock)
                        {
                            // Is this lock list now empty?
                            if (!LockedAndRemoved)
                            {
                                li.LocInfo.Loc.Unlock(li.LocInfo, forceRelease);
                            }
                        }
                    }
                    break;
                case LockInfo.LockTypeEnum.LockedWaiting4Resource:
                    Remove(li);
                    if (removeFromCorrespondingObject)
                    {
                        RemoveCorrespondingLock(li);
                    }
                    break;
                case LockInfo.LockTypeEnum.LockedToSpecificVehicle:
                    Remove(li);
                    if (li.TheVehicle.TheVehicle.MasterVehicle == ObjectTypeEnum.Slave)
                    {
                        LockedToSpecificVehicleSlaveCount -= 1;
                    }
                    else
                    {
                        LockedToSpecificVehicleMasterCount -= 1;
                    }
                    // The time stamp is taken when both counters reach zero. AddLock resets it to
                    // -1 when a new specific lock arrives.
                    if (lockedToSpecificVehicleMasterCount == 0 && lockedToSpecificVehicleSlaveCount == 0)
                    {
                        tttSpecificVehicle = Simulator.Instance.CurrentSimulationTime;
                    }
                    if (removeFromCorrespondingObject)
                    {
                        RemoveCorrespondingLock(li);
                    }
                    break;
                case LockInfo.LockTypeEnum.Reserved:
                        Remove(li);
                        switch (OwnerType)
                        {
                            case LockListOwnerEnum.Vehicle:
                                // Special case:
                                // Only call the notification on lock removal if the current destination is still the
                                // same place!
                                // Ex: Vehicle V should go to L but wait for the resource T until it can go.
                                // V is on the route to L but gets close to A2 and A2 is free. Now V asks A2 for locking and gets a Reservation.
                                // V has 2 locks (V->A2,R;V->L,PU) now. Now V moves to A2 and pass it on the route through.
                                // The lock V->A2,R then gets removed. It should not get reported to A3 because the destination of V has changed and V
                                // stops at A2 in front of the resource T.
                                if ((li.Round == li.LocInfo.Loc.CurrentWorkCyclesDone) && !li.LockedActivity.ActivityFinished)
                                {
                                        li.LocInfo.Activity.RemoveReservedVehicleFromWork(li.TheVehicle.TheVehicle.MasterVehicle);
                                    }
                                break;
                        }
                        if (removeFromCorrespondingObject)
                        {
                            RemoveCorrespondingLock(li);
                        }
                    break;
                case LockInfo.LockTypeEnum.Work:
                        Remove(li);
                        // Only locks of the current or a later round are reported. A lock whose
                        // round is already done has been handled by the activity. Reaching this
                        // branch means LockType is Work, so the Reserved branch below cannot run
                        // here.
                        if (li.Round >= li.LocInfo.Loc.CurrentWorkCyclesDone)
                        {
                        // when we remove a reservation after the work has been carried out, then we don't need to remove
                        // it from the reserved set of vehicles in the activity.
                        if (!li.LockedActivity.ActivityFinished)
                            {
                                if (li.LockType == LockInfo.LockTypeEnum.Work)
                                {
                                    li.LocInfo.Activity.StopVehicleWork(li.TheVehicle.TheVehicle.MasterVehicle);
                                }
                                else
                                {
                                    // Reserved
                                    li.LockedActivity.RemoveReservedVehicleFromWork(li.TheVehicle.TheVehicle.MasterVehicle);

                                }
                        }
                        }
                        if (removeFromCorrespondingObject)
                    {
                        RemoveCorrespondingLock(li);
                    }
                    break;
                default:
                    throw new Exception("This is not a supported lock type to remove!. Contact support.");
            }
        }
        private void RemoveCorrespondingLock(LockInfo li)
        {
            switch (OwnerType)
            {
                case LockListOwnerEnum.Vehicle:
                    // Important: we must not set the trigger filter to false because
                    // this lock wont get trigered by a vehicle to the owner location.
                    // ex: a truck enters LHD_1 and heads to Intersection I2_2
                    // The lock for the truck and lhd is removed and bigger trucks can enter LHD_1
                    // The big trucks reserve LHD_1 and the work gets reported to an intersection.
                    // when the truck removes its lock, the lock of the LHD must be removed
                    // to release these reservations.
                    // when the trigger filterparameter set to false, then no release occurs
                    li.LocInfo.Loc.LockList.RemoveLock(li
                        , false);
                    break;
                case LockListOwnerEnum.Location:
                    // The trigger filter is false here because otherwise the release event would trigger
                    // a removal in the corresponding object and through this a new lock gets added that 
                    // has already been removed. Instead we want just to assign a lock or a work to an objekt
                    // that's waiting for that.
                    li.TheVehicle.LockList.RemoveLock(li
                        , false);
                    break;
            }
        }

        /// <summary>
        /// Decides which lock types exist on both the vehicle and the location list. Work and
        /// waiting-for-resource locks stay on one side only. Intersection and priority
        /// locked-and-removed locks belong to the location alone.
        /// </summary>
        private bool ShallAddToCorrespondingObject(LockInfo.LockTypeEnum type, LockInfo.LockSubTypeEnum lockSubType)
        {
            switch (type)
            {
                case LockInfo.LockTypeEnum.Reserved:
                case LockInfo.LockTypeEnum.LockedToSpecificVehicle:
                    return true;
                case LockInfo.LockTypeEnum.Work:
                case LockInfo.LockTypeEnum.LockedWaiting4Resource:
                    return false;
                case LockInfo.LockTypeEnum.LockAndRemoved:
                    switch (lockSubType)
                    {
                        case LockInfo.LockSubTypeEnum.LoadingAndTransportInIntersection:
                        case LockInfo.LockSubTypeEnum.Priority:
                            return false;
                        default:
                            return true;
                    }
                default:
                    throw new Exception("Not a valid lock type! Contact support.");
            }

        }

        /// <summary>
        /// Tells if this collection has a LockTypeEnum.LockAndRemoved object.
        /// </summary>
        public bool LockedAndRemoved
        {
            get
            {
                return this.LockedAndRemovedCount > 0;
            }
        }
        /// <summary>
        /// Tels if a lock exists which then indicates that we only want to look if there are vehicles in the iwtarea
        /// of this location not waiting. Only the vehicles locked with that lock or idle vehicles shall be counted.
        /// </summary>
        public bool LockedForSpecificVehicleExist
        {
            get
            {
                return (this.lockedToSpecificVehicleSlaveCount + this.lockedToSpecificVehicleMasterCount) > 0;
            }
        }
        /// <summary>
        /// Tels if a lock exists which then indicates that we only want to look if there are vehicles in the iwtarea
        /// of this location not waiting. Only the vehicles locked with that lock or idle vehicles shall be counted.
        /// </summary>
        public bool LockedForSpecificSlaveVehicleExist
        {
            get
            {
                return this.lockedToSpecificVehicleSlaveCount > 0;
            }
        }
        /// <summary>
        /// Tels if a lock exists which then indicates that we only want to look if there are vehicles in the iwtarea
        /// of this location not waiting. Only the vehicles locked with that lock or idle vehicles shall be counted.
        /// </summary>
        public bool LockedForSpecificMasterVehicleExist
        {
            get
            {
                return this.lockedToSpecificVehicleMasterCount > 0;
            }
        }

        /// <summary>
        /// This property tells if this location is free of locked and removed locks of if only one vehicle is locked for
        /// itself.
        /// </summary>
        public bool NoLockOrOnlyLockForSpecificVehicleExist
        {
            get
            {
                // Example: 2 specific-vehicle locks and Count 2 gives true. Any other lock of any
                // type makes Count larger and gives false. An empty list also gives true.
                return this.Count == (lockedToSpecificVehicleMasterCount + lockedToSpecificVehicleSlaveCount);
            }
        }
        
        private int LockedToSpecificVehicleMasterCount
        {
            get { return lockedToSpecificVehicleMasterCount; }
            set { lockedToSpecificVehicleMasterCount = value; }
        }


        private int LockedToSpecificVehicleSlaveCount
        {
            get { return lockedToSpecificVehicleSlaveCount; }
            set { lockedToSpecificVehicleSlaveCount = value; }
        }

        /// <summary>
        /// Lock information struct. This is used to pass a location lock to the function that adds the lock
        /// to a lock list. We need here something more than just a lock info because we may want
        /// to assign that old loader to a vehicle since it's a coupling ("Mutterschaft") process.
        /// </summary>
        public class LockInfoStruct
        {
            /// <summary>
            /// AddLock passes this same object to both lists when mirroring, so the vehicle and the
            /// location share one LockInfo instance. Changing its type in one list changes it in
            /// the other.
            /// </summary>
            public LockInfo lockInfo = null;
            public LockInfoStruct(LockInfo li)
            {
                lockInfo = li;
            }
            public LockInfoStruct(LockInfo li, ILoaderVehicle assignToLoader)
            {
                lockInfo = li;
                // The loader is set on the shared LockInfo before it is added, so both the vehicle
                // list and the location list see it.
                lockInfo.AssignedToLoader = assignToLoader;
            }
        }
        /// <summary>
        /// Enum that indictaes who owns the list.
        /// </summary>
        public enum LockListOwnerEnum { Vehicle, Location };

        /// <summary>
        /// Indicates which lock type must be looked for and evaluated.
        /// </summary>
        public enum WorkLockTypesEnum
        {
            WorkOnly,
            ReservationsOnly,
            Both
        }
    }
}
