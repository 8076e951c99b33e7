/*
 * Tracks the faces active around one intersection and decides which may work while others are
 * locked out. Faces are added and removed as LocationInfo entries, and the list is null when
 * empty, which IsEmpty reports. Loading-and-transport locks keep a face idle while another face
 * here is loading. Priority locks come from GetBlockInfoForPriorityFaces, which ranks the unlocked
 * faces, builds a BlockInfo and can apply it through AssignAndBlockLocations. A recheck timer on
 * that BlockInfo calls BlockInfoWaitTimerEvent, and UnblockAndCheckLocationsInIntersection
 * recomputes the decision and shifts locks to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class IntersectionStatus
    {
        public BaseLocation Intersection;

        /// <summary>
        /// Null rather than empty when no face is active; RemoveActiveFaceFromIntersection sets it
        /// back to null when the last entry goes.
        /// </summary>
        public List<LocationInfo> ActiveFaces;


        public IntersectionStatus(BaseLocation intersection)
        {
            this.Intersection = intersection;
        }


        /// <summary>
        /// No duplicate check is made, so adding a face twice gives two entries; removal by ID
        /// drops both.
        /// </summary>
        public void AddActiveFaceToIntersection(MineLocation face)
        {
            if (this.ActiveFaces == null)
            {
                this.ActiveFaces = new List<LocationInfo>();
            }

            this.ActiveFaces.Add(new LocationInfo(face));
        }


        public void RemoveActiveFaceFromIntersection(MineLocation face)
        {
            if (ActiveFaces != null)
            {
                // Matching is by ID, so every entry for the face goes at once.
                this.ActiveFaces.RemoveAll(li => li.Loc.ID == face.ID);
            }
            // Going back to null keeps IsEmpty true for an intersection with no faces.
            if (this.ActiveFaces != null && this.ActiveFaces.Count == 0)
            {
                this.ActiveFaces = null;
            }
        }


        /// <summary>
        /// Locks loc for loading and transport when some other unlocked face here is in a Loading
        /// activity and in use. Only the first such face matters; the method returns after locking.
        /// loc must have an entry in ActiveFaces, since that entry is looked up to set Locked.
        /// </summary>
        public void CheckAndBlockLoadingAndTransportForOneLocation(MineLocation loc)
        {
            for (int i = 0; i < this.ActiveFaces.Count; i++)
            {
                // Faces already Locked are skipped, so a face locked by this check does not in
                // turn lock the others.
                if (this.ActiveFaces != null && this.ActiveFaces[i].Loc.CurrentActivityStatus != null && this.ActiveFaces[i].Loc.ID != loc.ID && this.ActiveFaces[i].Locked == false && this.ActiveFaces[i].Loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Loading)
                {
                    // A face counts as in use when vehicles are working on it or it holds a lock
                    // for a specific vehicle.
                    if (this.ActiveFaces[i].Loc.CurrentActivityStatus.VehiclesWorking > 0 || this.ActiveFaces[i].Loc.LockList.LockedForSpecificVehicleExist)
                    {
                        LocationInfo li = this.ActiveFaces.Find(li2 => li2.Loc.ID == loc.ID);
                        li.Loc.LockList.AddLock(null, li.Loc, LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.LoadingAndTransportInIntersection);
                        li.Locked = true;
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Locks every other unlocked face that is in a Loading activity with no vehicles working
        /// yet; faces already being worked keep going.
        /// </summary>
        public void CheckAndBlockLoadingAndTransportFromOtherLocations(MineLocation notThis)
        {
            for (int i = 0; i < this.ActiveFaces.Count; i++)
            {
                // Compares by reference, where the method above compares IDs.
                if (this.ActiveFaces[i].Loc != notThis && this.ActiveFaces[i].Locked == false && this.ActiveFaces[i].Loc.CurrentActivityStatus != null && this.ActiveFaces[i].Loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Loading && this.ActiveFaces[i].Loc.CurrentActivityStatus.VehiclesWorking == 0)
                {
                    this.ActiveFaces[i].Loc.LockList.AddLock(null, this.ActiveFaces[i].Loc, LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.LoadingAndTransportInIntersection);
                    // Locked marks the face so the release method knows which locks this class
                    // set.
                    this.ActiveFaces[i].Locked = true;
                }
            }
        }

        /// <summary>
        /// Lifts every loading-and-transport lock held by faces here and clears their Locked flags.
        /// </summary>
        public void ReleaseBlockedLoadingAndTransportLocationsAtIntersection(MineLocation loc)
        {
            for (int i = 0; i < this.ActiveFaces.Count; i++)
            {
                if (this.ActiveFaces[i].Locked == true)
                {
                    this.ActiveFaces[i].Loc.LockList.RemoveLock(null, LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.LoadingAndTransportInIntersection, true);
                    this.ActiveFaces[i].Locked = false;
                }
            }
        }


        /// <summary>
        /// Returns null when the feature is off, the work mode comes from a plugin, fewer than two
        /// faces are active, no block is triggered, or no open face has a start estimate of zero or
        /// more.
        /// </summary>
        public BlockInfo GetBlockInfoForPriorityFaces(bool performBlock)
        {
            BlockInfo bi = null;
            bool wasBlockTrigged;

            if (!Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin && Simulator.Instance.SimulationSettings.Features.BlockLowPriorityFacesAtIntersections == true)
            {
                List<LocationInfo> locInfos = new List<LocationInfo>();

                if (this.ActiveFaces != null && this.ActiveFaces.Count > 1)
                {
                    wasBlockTrigged = false;
                    // MaxValue means no value seen yet; afterwards these hold the best priority
                    // among faces without a manual override and the smallest manual override
                    // number.
                    double smallestPriority = Double.MaxValue;
                    int smallestManualPriority = Int32.MaxValue;
                    bool priorityIsNotEquals = false, manualPriorityIsNotEquals = false;
                    List<MineLocation> ongoingLocs = new List<MineLocation>();

                    for (int i = 0; i < this.ActiveFaces.Count; i++)
                    {
                        // Only faces that are unlocked, have a current activity and are available
                        // in the layout take part; the others are neither blocked nor kept open by
                        // this decision.
                        if (this.ActiveFaces[i].Locked == false && this.ActiveFaces[i].Loc.CurrentActivityStatus != null && this.ActiveFaces[i].Loc.AvailableInLayout == true)
                        {
                            locInfos.Add(this.ActiveFaces[i]);  //open for possible blocking

                            if (Simulator.Instance.SimulationSettings.Features.BlockSettingsAtIntersections.BlockNonOngoingFacesFirst == true)
                            {
                                // A face counts as ongoing once its activity has started or
                                // vehicles are working on it.
                                if (this.ActiveFaces[i].Loc.CurrentActivityStatus.HasStarted == true || this.ActiveFaces[i].Loc.CurrentActivityStatus.VehiclesWorking > 0)
                                {
                                    ongoingLocs.Add(this.ActiveFaces[i].Loc);
                                }
                            }

                            // Faces with a non-zero manual override are ranked apart from the
                            // rest, by the smallest override number.
                            if (this.ActiveFaces[i].Loc.ManualOverridePriority == 0)
                            {
                                // Work mode 2 ranks by UserPriority and keeps the lowest value.
                                if (Simulator.Instance.Settings.WorkModeInfo.WorkMode == 2)
                                {
                                    // The flag turns on once two ranked faces differ; e.g.
                                    // priorities 3, 3, 5 set it at the third face, and the best
                                    // stays 3.
                                    if (this.ActiveFaces[i].Loc.UserPriority != smallestPriority && smallestPriority != double.MaxValue)
                                    {
                                        priorityIsNotEquals = true;
                                    }

                                    if (this.ActiveFaces[i].Loc.UserPriority < smallestPriority)
                                    {
                                        smallestPriority = this.ActiveFaces[i].Loc.UserPriority;
                                    }
                                }
                                else
                                {
                                    if (this.ActiveFaces[i].Loc.Priority != smallestPriority && smallestPriority != double.MaxValue)
                                    {
                                        priorityIsNotEquals = true;
                                    }

                                    // Other work modes rank by Priority and keep the highest
                                    // value seen, as high priority goes first there.
                                    if (this.ActiveFaces[i].Loc.Priority > smallestPriority || smallestPriority == double.MaxValue)
                                    {
                                        smallestPriority = this.ActiveFaces[i].Loc.Priority;
                                    }
                                }
                            }
                            else
                            {
                                if (this.ActiveFaces[i].Loc.ManualOverridePriority != smallestManualPriority && smallestManualPriority != Int32.MaxValue)
                                {
                                    manualPriorityIsNotEquals = true;
                                }

                                if (this.ActiveFaces[i].Loc.ManualOverridePriority < smallestManualPriority)
                                {
                                    smallestManualPriority = this.ActiveFaces[i].Loc.ManualOverridePriority;
                                }
                            }
                        }
                    }

                    // Decides whether a block is worth making. With BlockNonOngoingFacesFirst, any
                    // ongoing face triggers it. In the EqualByPratial mode only differing manual
                    // overrides, or a mix of faces with and without overrides, trigger it, so
                    // faces that differ only by priority stay open. In other modes any difference
                    // triggers it.
                    if (Simulator.Instance.SimulationSettings.Features.BlockSettingsAtIntersections.BlockNonOngoingFacesFirst == true && ongoingLocs.Count > 0)
                    {
                        wasBlockTrigged = true;
                    }
                    else if (Simulator.Instance.SimulationSettings.Features.BlockSettingsAtIntersections.BlockMode == BlockSettings.BlockModeEnum.EqualByPratial)
                    {
                        if (manualPriorityIsNotEquals || ((smallestManualPriority != Int32.MaxValue && smallestPriority != double.MaxValue)))
                        {
                            wasBlockTrigged = true;
                        }
                    }
                    else
                    {
                        if (manualPriorityIsNotEquals || priorityIsNotEquals || (smallestManualPriority != Int32.MaxValue && smallestPriority != double.MaxValue))
                        {
                            wasBlockTrigged = true;
                        }
                    }
                    if (wasBlockTrigged == true)
                    {
                        List<MineLocation> blockedLocs = new List<MineLocation>();
                        List<MineLocation> NonBlockedLocs = new List<MineLocation>();

                        for (int i = 0; i < locInfos.Count; i++)
                        {
                            // Ongoing faces stay open and all the others are blocked.
                            if (Simulator.Instance.SimulationSettings.Features.BlockSettingsAtIntersections.BlockNonOngoingFacesFirst == true && ongoingLocs.Count > 0)
                            {
                                if (ongoingLocs.Contains(locInfos[i].Loc) == true)
                                {
                                    NonBlockedLocs.Add(locInfos[i].Loc);
                                }
                                else
                                {
                                    blockedLocs.Add(locInfos[i].Loc);
                                }
                            }
                            else
                            {
                                if (Simulator.Instance.Settings.WorkModeInfo.WorkMode == 2)
                                {
                                    // Once any face has a manual override, only faces with the
                                    // smallest override number stay open and faces without one are
                                    // blocked; e.g. overrides 0, 2, 1, 1 keep the two faces with 1
                                    // open.
                                    if (smallestManualPriority != Int32.MaxValue)
                                    {
                                        if (locInfos[i].Loc.ManualOverridePriority == 0 || locInfos[i].Loc.ManualOverridePriority > smallestManualPriority)
                                        {
                                            blockedLocs.Add(locInfos[i].Loc);
                                        }
                                        else
                                        {
                                            NonBlockedLocs.Add(locInfos[i].Loc);
                                        }
                                    }
                                    else
                                    {
                                        // With no overrides, only faces whose priority equals the
                                        // best value stay open, so tied faces share the
                                        // intersection.
                                        if (smallestPriority != locInfos[i].Loc.UserPriority)
                                        {
                                            blockedLocs.Add(locInfos[i].Loc);
                                        }
                                        else
                                        {
                                            NonBlockedLocs.Add(locInfos[i].Loc);
                                        }
                                    }
                                }
                                else
                                {
                                    if (smallestManualPriority != Int32.MaxValue)
                                    {
                                        // Outside work mode 2 faces with a manual number above the
                                        // smallest are blocked, as in the mode 2 comparison.
                                        if (locInfos[i].Loc.ManualOverridePriority == 0 || locInfos[i].Loc.ManualOverridePriority > smallestManualPriority)
                                        {
                                            blockedLocs.Add(locInfos[i].Loc);
                                        }
                                        else
                                        {
                                            NonBlockedLocs.Add(locInfos[i].Loc);
                                        }
                                    }
                                    else
                                    {

                                        if (smallestPriority != locInfos[i].Loc.Priority)
                                        {
                                            blockedLocs.Add(locInfos[i].Loc);
                                        }
                                        else
                                        {
                                            NonBlockedLocs.Add(locInfos[i].Loc);
                                        }
                                    }
                                }
                            }
                        }
                        // Finds the soonest time any open face can start work, skipping faces
                        // whose estimate is negative. The loop stops early once a face can start
                        // at once (estimate 0). The flag is reused, so a block is made only if
                        // some open face has an estimate.
                        double maxTimeToWaitUntilRecheck = double.MinValue, estimatedTime = 0.0d;
                        wasBlockTrigged = false;

                        for (int i = 0; maxTimeToWaitUntilRecheck != 0.0d && i < NonBlockedLocs.Count; i++)
                        {
                            estimatedTime = GetTimeUntilWorkCanStartAtFace(NonBlockedLocs[i]);
                            if (estimatedTime >= 0.0d)
                            {
                                wasBlockTrigged = true;
                                if (maxTimeToWaitUntilRecheck == double.MinValue || estimatedTime < maxTimeToWaitUntilRecheck)
                                {
                                    maxTimeToWaitUntilRecheck = estimatedTime;
                                }
                            }
                        }
                        
                        if (wasBlockTrigged)
                        {
                            // The recheck delay is that soonest time plus 10, or 0 when work can
                            // start now, which arms no timer; e.g. soonest 25 gives 35.
                            bi = new BlockInfo(blockedLocs, NonBlockedLocs, maxTimeToWaitUntilRecheck == 0.0d ? 0.0d : (maxTimeToWaitUntilRecheck + 10.0d));

                            // A wait over BlockTimeLimit marks the block for recheck instead of
                            // Active, so applying it records it on the faces but adds no locks and
                            // arms no timer.
                            if (maxTimeToWaitUntilRecheck > Simulator.Instance.SimulationSettings.Features.BlockSettingsAtIntersections.BlockTimeLimit)
                            {
                                bi.BlockStatus = BlockInfo.BlockStatusEnum.RecheckNeededWhenLook4Work;
                            }

                            // With performBlock false the caller gets the decision, and no locks
                            // or face references are set.
                            if (performBlock)
                            {
                                AssignAndBlockLocations(bi);
                            }
                        }
                    }
                }
            }
            return bi;
        }


        /// <summary>
        /// Recomputes the decision for the faces in bi and moves locks from bi to the new result.
        /// It first clears each face's reference to bi, so afterwards faces point only at whichever
        /// decision is kept below.
        /// </summary>
        public void UnblockAndCheckLocationsInIntersection(BlockInfo bi, bool performBlock)
        {
            if (Simulator.Instance.SimulationSettings.Features.BlockLowPriorityFacesAtIntersections == true)
            {
                for (int i = 0; i < bi.BlockedLocations.Count; i++)
                {
                    bi.BlockedLocations[i].BlockInfoInInsection = null;
                }
                for (int i = 0; i < bi.NonBlockedLocations.Count; i++)
                {
                    bi.NonBlockedLocations[i].BlockInfoInInsection = null;
                }
                // bi holds no blocked location when every face was ongoing.
                MineLocation firstLoc = bi.BlockedLocations.FirstOrDefault();

                BlockInfo oldBi = null;
                // firstLoc was cleared just above, so the else branch is always taken: oldBi
                // gets the fresh decision, and bi stays the block it replaces.
                if (firstLoc != null && firstLoc.BlockInfoInInsection != null)
                {
                    oldBi = firstLoc.BlockInfoInInsection; 
                }
                else
                {
                    // performBlock is passed on, so with true the fresh decision's own locks and
                    // timer are applied inside that call, before the steps below.
                    oldBi = GetBlockInfoForPriorityFaces(performBlock);
                }

                bool wasRemoved = false;
                // When the fresh decision is Active, faces it blocks that bi did not block get a
                // priority lock. Faces it opens that bi had blocked lose theirs. wasRemoved
                // records whether any face changed side.
                if (oldBi != null && oldBi.BlockStatus == BlockInfo.BlockStatusEnum.Active)
                {
                    for (int i = 0; i < oldBi.BlockedLocations.Count; i++)
                    {
                        if (!bi.BlockedLocations.Contains(oldBi.BlockedLocations[i]))
                        {
                            oldBi.BlockedLocations[i].LockList.AddLock(null, oldBi.BlockedLocations[i], LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.Priority);
                            wasRemoved = true;
                        }
                        // Every face in the fresh decision gets a reference to it, even when its
                        // lock state does not change.
                        oldBi.BlockedLocations[i].BlockInfoInInsection = oldBi;
                    }
                    for (int i = 0; i < oldBi.NonBlockedLocations.Count; i++)
                    {
                        if (bi.BlockedLocations.Contains(oldBi.NonBlockedLocations[i]))
                        {
                            oldBi.NonBlockedLocations[i].LockList.RemoveLock(oldBi.NonBlockedLocations[i], LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.Priority, true);
                            wasRemoved = true;
                        }
                        oldBi.NonBlockedLocations[i].BlockInfoInInsection = oldBi;
                    }

                    if (wasRemoved)
                    {
                        if (bi.TimeToWaitUntilRecheck > 0.0d)
                        {
                            Simulator.Instance.GlobalWaitProcess.RemoveWaitObject(bi.ID, 0u); // remove the wait time on me...
                        }

                        // On a change, the recheck timer is re-armed under the fresh BlockInfo's
                        // own ID, and only when its delay is positive.
                        if (oldBi.TimeToWaitUntilRecheck > 0.0d)
                        {
                            Simulator.Instance.GlobalWaitProcess.ModifyWaitObject(oldBi.ID, 0u, BlockInfoWaitTimerEvent, oldBi, oldBi.TimeToWaitUntilRecheck);
                        }
                    }
                    else
                    {
                        // Nothing changed, so the fresh BlockInfo takes the ID of the one it
                        // replaces, and the recheck timer is moved only if the due time differs.
                        oldBi.ID = bi.ID;

                        // E.g. bi made at 100 with a recheck of 35 and the fresh one made at 120
                        // with 15 both fall due at 135, so the timer is left alone.
                        if (oldBi.TimeToWaitUntilRecheck > 0.0d && (bi.BlockTime + bi.TimeToWaitUntilRecheck) != (oldBi.BlockTime + oldBi.TimeToWaitUntilRecheck))
                        {
                            Simulator.Instance.GlobalWaitProcess.ModifyWaitObject(oldBi.ID, 0u, BlockInfoWaitTimerEvent, oldBi, oldBi.TimeToWaitUntilRecheck);
                        }
                    }
                }
                else
                {
                    // When there is no fresh decision or it waits for a recheck, every priority
                    // lock from bi is lifted. A recheck-status decision is then recorded on its
                    // faces, without locks or a timer.
                    if (bi != null)
                    {
                        for (int i = 0; i < bi.BlockedLocations.Count; i++)
                        {
                            bi.BlockedLocations[i].LockList.RemoveLock(bi.BlockedLocations[i], LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.Priority, true);
                        }
                    }
                    if (oldBi != null)
                    {
                        AssignAndBlockLocations(oldBi);
                    }
                }
            }
        }


        /// <summary>
        /// Estimates how long until work can start at face. When the current activity needs no
        /// vehicles, that is its remaining time plus the soonest time a suitable vehicle is free
        /// for the next activity; otherwise only the vehicle time counts. Returns -1 when the
        /// remaining time is negative or the next activity is LoadingTransport. If no vehicle
        /// qualifies, the vehicle time stays Double.MaxValue.
        /// </summary>
        private double GetTimeUntilWorkCanStartAtFace(MineLocation face)
        {
            double timeUntilWorkCanStartAtFace = Double.MaxValue;
            double finishedTime = 0.0d;
            ActivityStatus actSt = face.CurrentActivityStatus;

            int vehicleAsNumber = 0;
            double estimated = 0.0d;

            vehicleAsNumber = actSt.GetVehiclesNeededAsNumber(face.CurrentActivityStatus.CurrentPhase);

            if (vehicleAsNumber == 0)
            {
                // beginIndex is read before the next activity is fetched, because the lookup
                // starts from it.
                int beginIndex = face.ActivityCycleStatus.CurrentActivityIndex;
                finishedTime = face.GetEstimatedTimeUntilCompleted();
                if (finishedTime < 0.0d)
                {
                    return -1.0d;
                }
                bool wasReset = false;
                actSt = face.ActivityCycleStatus.NextActivityFromIndex(beginIndex, face.CurrentWorkCyclesDone, out wasReset);
                if (actSt.TheActivity.Type == ActivityTypeEnum.LoadingTransport)
                {
                    return -1.0d;
                }
                vehicleAsNumber = actSt.GetVehiclesNeededAsNumber(face.CurrentActivityStatus.CurrentPhase);
            }
            int i;
            // Holds the soonest operator availability for activities needing more than one vehicle.
            double timeUntilWorkCanStartAtFaceMachine = Double.MaxValue;
            ObjectTypeEnum oType = ObjectTypeEnum.Operator;
            bool changedToAny = false;
            // For activities needing more than one vehicle, the first pass scans operators and a
            // second pass scans machines. The later of the two minimums goes into the result.
            while (!changedToAny)
            {
                changedToAny = true;

                // Each vehicle that can perform the activity in the face's area, for the current
                // object type and phase, offers its estimate of when it can start new work.
                for (i = 0; i < Simulator.Instance.Vehicles.Count; i++)
                {
                    if (Simulator.Instance.Vehicles[i].CanVehiclePerformActivity(face.Area, actSt.TheActivity, oType, (int)actSt.CurrentPhase, false))
                    {
                        estimated = Simulator.Instance.Vehicles[i].GetEastimatedTimeUntilNewWorkCanCommence();

                        // A single-vehicle activity takes the soonest estimate of any qualifying
                        // vehicle.
                        if (vehicleAsNumber == 1)
                        {
                            if (estimated < timeUntilWorkCanStartAtFace)
                            {
                                timeUntilWorkCanStartAtFace = estimated;
                            }
                        }
                        else
                        {
                            // The operator pass records into timeUntilWorkCanStartAtFaceMachine
                            // and the machine pass records into the result variable.
                            if (oType == ObjectTypeEnum.Operator)
                            {
                                if (estimated < timeUntilWorkCanStartAtFaceMachine)
                                {
                                    timeUntilWorkCanStartAtFaceMachine = estimated;
                                }
                            }
                            else if (oType == ObjectTypeEnum.Machine)
                            {
                                if (estimated < timeUntilWorkCanStartAtFace)
                                {
                                    timeUntilWorkCanStartAtFace = estimated;
                                }
                            }
                        }
                    }
                }
                if (vehicleAsNumber > 1 && oType == ObjectTypeEnum.Operator)
                {
                    changedToAny = false;
                    oType = ObjectTypeEnum.Machine;
                }
            }
            // E.g. soonest operator 40 and soonest machine 25 give 40, the later of the two.
            if (vehicleAsNumber > 1 && timeUntilWorkCanStartAtFaceMachine > timeUntilWorkCanStartAtFace)
            {
                timeUntilWorkCanStartAtFace = timeUntilWorkCanStartAtFaceMachine;
            }
            // E.g. 30 to finish a vehicle-free step plus 20 until a vehicle is free gives 50.
            return finishedTime + timeUntilWorkCanStartAtFace;
        }


        /// <summary>
        /// Points every face in bi at it. Only an Active block adds priority locks to its blocked
        /// faces, and only an Active block with a positive delay arms the recheck timer keyed by
        /// bi.ID through ModifyWaitObject.
        /// </summary>
        private void AssignAndBlockLocations(BlockInfo bi)
        {
            for (int i = 0; i < bi.NonBlockedLocations.Count; i++)
            {
                bi.NonBlockedLocations[i].BlockInfoInInsection = bi;
            }

            for (int i = 0; i < bi.BlockedLocations.Count; i++)
            {
                bi.BlockedLocations[i].BlockInfoInInsection = bi;
                if (bi.BlockStatus == BlockInfo.BlockStatusEnum.Active)
                {
                    bi.BlockedLocations[i].LockList.AddLock(null, bi.BlockedLocations[i], LockInfo.LockTypeEnum.LockAndRemoved, LockInfo.LockSubTypeEnum.Priority);
                }
            }

            if (bi.BlockStatus == BlockInfo.BlockStatusEnum.Active && bi.TimeToWaitUntilRecheck > 0.0d)
            {
                Simulator.Instance.GlobalWaitProcess.ModifyWaitObject(bi.ID, 0u, BlockInfoWaitTimerEvent, bi, bi.TimeToWaitUntilRecheck);
            }
        }


        /// <summary>
        /// Runs when a recheck timer fires. If work has not commenced and the block is still
        /// Active, it re-estimates the open faces and counts only those within BlockTimeLimit times
        /// BlockTimeLimitSecondCheckPercentage. E.g. limit 600 and percentage 0.5 allow up to 300,
        /// so estimates 120 and 400 give a new delay of 120. If any face qualifies, the block is
        /// re-applied and the timer re-armed; otherwise nothing is re-armed.
        /// </summary>
        private void BlockInfoWaitTimerEvent(Object blockInfo)
        {
            BlockInfo bi = (BlockInfo)blockInfo;

            if (bi.WorkHasCommenced == false && bi.BlockStatus == BlockInfo.BlockStatusEnum.Active)
            {
                int i;
                double estimatedTime = 0.0d;
                double minTimeToWaitUntilRecheck = double.MinValue;
                bool hasFoundLessThenLifelimit = false;

                for (i = 0; i < bi.NonBlockedLocations.Count; i++)
                {
                    estimatedTime = GetTimeUntilWorkCanStartAtFace(bi.NonBlockedLocations[i]);
                    if (estimatedTime >= 0.0d && estimatedTime <= (Simulator.Instance.SimulationSettings.Features.BlockSettingsAtIntersections.BlockTimeLimit * Simulator.Instance.SimulationSettings.Features.BlockSettingsAtIntersections.BlockTimeLimitSecondCheckPercentage))
                    {
                        hasFoundLessThenLifelimit = true;
                        if (minTimeToWaitUntilRecheck == double.MinValue || estimatedTime < minTimeToWaitUntilRecheck)
                        {
                            minTimeToWaitUntilRecheck = estimatedTime;
                        }
                    }
                }
                if (hasFoundLessThenLifelimit)
                {
                    bi.TimeToWaitUntilRecheck = minTimeToWaitUntilRecheck;
                    AssignAndBlockLocations(bi);
                }
            }
        }


        /// <summary>
        /// True only when no face is active, because the list is set back to null on its last
        /// removal.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return (this.ActiveFaces == null);
            }
        }


        /// <summary>
        /// Locked tracks only the loading-and-transport lock set by this class, not priority locks.
        /// </summary>
        public class LocationInfo
        {
            public MineLocation Loc;
            public bool Locked;


            public LocationInfo(MineLocation loc)
            {
                this.Loc = loc;
            }
        }
    }
}
