/*
 * Models a storage location that fills through a stack of transfer passes, indexed from 0 upward,
 * each with a capacity threshold. Body waits until the layout and the dependent objects allow the
 * location and takes the index-0 pass as the first one. It then builds the loading-and-transport
 * activity cycle and loops forever. In that loop it parks itself while it has no destination or
 * while the cycle can finish, and otherwise runs the shared work loop. AddRock and FetchAmount
 * share currentTtpfilling and lowerTtp: filling past a pass's capacity closes that pass's top
 * location and moves up one index, and draining below the lower pass's capacity reopens it.
 * Priority is the fill ratio measured against the first pass's capacity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses {
    public class BTP : MineLocation, ILoadingTransportStatisticsCollector {
        /// <summary>
        /// Keyed by Guid; CanRecieveRock looks a pass up by fromOtherLocationID, so every such id
        /// that reaches that check must be a key here. The Index values decide the order in which
        /// passes fill.
        /// </summary>
        public Dictionary<Guid, TransferPassInfo> TransferPassConfiguration = new Dictionary<Guid, TransferPassInfo>();
        /// <summary>
        /// Pass currently being filled: set to firstTtp in Body, moved up by AddRock and moved back
        /// down by FetchAmount.
        /// </summary>
        private TransferPassInfo currentTtpfilling;
        /// <summary>
        /// Pass just below the current one; null until AddRock first switches, and set to null
        /// again when FetchAmount walks below index 0.
        /// </summary>
        private TransferPassInfo lowerTtp;
        /// <summary>
        /// The index-0 pass; CalculatePriority measures the fill level against its capacity.
        /// </summary>
        private TransferPassInfo firstTtp;
        /// <summary>
        /// Default activity with an empty Guid; Body builds the activity cycle from whatever this
        /// holds when it reaches that step.
        /// </summary>
        private Activity loadingAndTransportActivity = new Activity(ActivityTypeEnum.LoadingTransport, Guid.Empty);

        public BTP(LocationData locationData)
			: base(LocationTypeEnum.BTP, locationData, false) {
            // Makes sure the wait-time statistics list exists and starts empty.
            if (statisticWaitTimesForActivities == null)
                statisticWaitTimesForActivities = new InfoList();
            else
                statisticWaitTimesForActivities.Clear();
        }

        public override void Body() {
            // Initialises before the availability checks, so the location's data is in place while
            // it waits.
            InitLocation();

            InternalMode = InternalModeEnum.NotAvail;

            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            // Waits a single time; AvailableInLayout is not re-evaluated after the process
            // resumes.
            if (!AvailableInLayout)
                olLogic.Wait(this);

            if (DependentMasterObjects != null && !DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.Location))
                olLogic.Wait(this);

            State = LocationStateEnum.Released;

            // Setup which pass should be used first = firstTtpConfig
            firstTtp = (from o in TransferPassConfiguration where o.Value.Index == 0 select o).FirstOrDefault().Value;
            currentTtpfilling = firstTtp;

            // Uses the activity assigned through LoadingAndTransportActivity, so it must be set
            // before Body reaches this point.
            this.ActivityCycleStatus = new ActivityCycleStatus(loadingAndTransportActivity, AllowTransportAlways, LoadingTransportLockModeEnum.Traditional);
            // One byte per status in the activity cycle.
            InWorkList = new byte[this.ActivityCycleStatus.Count];
            CurrentActivityStatus = this.ActivityCycleStatus.CurrentStatus;

            MineLayout layout = Simulator.Instance.Layout;
            // Tells the layout that this location can now receive rock.
            layout.DestLocationGotAvailable(this);

            bool done = true;
            // do the work ...
            while (true) {
                // The inner loop repeats only while done is true, which only the wait for a
                // destination sets. After such a wait, every check runs again before DoWorkLoop.
                done = true;
                while (done) {
                    done = false;
                    // When State holds the enum's default value and the current phase is done, one
                    // work cycle is counted and the status is reset for the next round.
                    if (State == default(LocationStateEnum) && currentActivityStatus.PhaseDone) {
                        currentWorkCyclesDone++;
                        currentActivityStatus.ResetBetweenRounds(false);
                    }

                    // While the destination has an unlimited amount, the location leaves the works
                    // list and waits. A finished activity found on wake-up counts as one work
                    // cycle.
                    while (TransportDestination != null && TransportDestination.UnlimitedAmount) {
                        InternalMode = InternalModeEnum.LoadingHalted;
                        Simulator.Instance.Works.RemoveLocation(this);
                        olLogic.Wait(this);
                        // Handle activity cycle
                        if (currentActivityStatus.ActivityFinished) {
                            currentWorkCyclesDone++;
                            currentActivityStatus.ResetBetweenRounds(false);
                        }
                    }

                    // Same halt as above, for a released location whose cycle can finish now.
                    while (State == LocationStateEnum.Released && currentActivityStatus.CanLoadingAndTransportFinishNow(false)) {
                        InternalMode = InternalModeEnum.LoadingHalted;
                        Simulator.Instance.Works.RemoveLocation(this);
                        olLogic.Wait(this);
                        // Handle activity cycle
                        if (currentActivityStatus.ActivityFinished) {
                            currentWorkCyclesDone++;
                            currentActivityStatus.ResetBetweenRounds(false);
                        }
                    }
                    // Handle ordiary activity
                    if (!done) {
                        // Parks until a transport destination is set.
                        while (TransportDestination == null) {
                            InternalMode = InternalModeEnum.LoadingHalted;
                            olLogic.Wait(this);
                            // Handle activity cycle
                            if (currentActivityStatus.ActivityFinished) {
                                currentWorkCyclesDone++;
                                currentActivityStatus.ResetBetweenRounds(false);
                            }
                            done = true;
                        }
                    }
                }


                DoWorkLoop();
            }

        }

        public override void AddRock(RockInfo rock, byte updateStatistics) {
            // The amount before adding is kept so that the code can detect when this add crosses a
            // pass capacity.
            double initalfilling = TotalAmount;

            base.AddRock(rock, updateStatistics);

            // Check if we shall switch passer 
            if (currentTtpfilling.Index < TransferPassConfiguration.Count &&
                currentTtpfilling.Capacity > 0 &&
                initalfilling < currentTtpfilling.Capacity &&
                TotalAmount > currentTtpfilling.Capacity) {

                // The switch runs only when this add moves the total from below the current pass's
                // capacity to above it. Example: capacity 100, 80 before and 120 after means a
                // switch. Reaching exactly 100 does not switch, and a capacity of 0 or less never
                // does.
                bool noneOverfilled = false;
                while (!noneOverfilled) {
                    // Closes the top location of the pass that has just been filled.
                    Simulator.Instance.Layout.DestLocationBecomeUnavailable(currentTtpfilling.TopLocation);
                    // While a pass with a higher index exists, move to it. The loop ends once the
                    // total is below that pass's capacity or the capacity is negative. Example:
                    // with passes of 100 and 200 and a total of 250, pass 0 closes, then pass 1 is
                    // also over its capacity and becomes the top.
                    if (currentTtpfilling.Index < TransferPassConfiguration.Count - 1) {
                        // overfilled
                        lowerTtp = currentTtpfilling;
                        // Value is null when no pass has the next index.
                        currentTtpfilling = (from o in TransferPassConfiguration
                                             where o.Value.Index == (lowerTtp.Index + 1)
                                             select o).FirstOrDefault().Value;
                        if (TotalAmount < currentTtpfilling.Capacity || currentTtpfilling.Capacity < 0) {
                            noneOverfilled = true;
                        }
                    } else {
                        // the top one, let it stand
                        lowerTtp = currentTtpfilling;
                        noneOverfilled = true;
                    }
                }
            }

            // Priority is recalculated after every add.
            CalculatePriority();
        }

        public override RockInfo FetchAmount(long amount, int spot, int transportAlternative, RockTypeEnum rockType) {
            double previousAmount = TotalAmount;
            RockInfo ri = null;
            // An unlimited stock hands out a new RockInfo of the first entry's type with the
            // requested amount, without touching the stock or calling the base fetch.
            if (UnlimitedAmount) {
                ri = new RockInfo(RockData.RockInfoList[0].RockType,
                                  RockData.RockInfoList[0].FillFactors,
                                  RockData.RockInfoList[0].RockSubType,
                                  amount);
            } else {
                // Always passes RockTypeEnum.None to the base fetch, whatever rockType was asked
                // for.
                ri = base.FetchAmount(amount, spot, transportAlternative, RockTypeEnum.None);

                // Calls olLogic.Order only while the location is released, free and the cycle can
                // finish now.
                if (State == LocationStateEnum.Released && InternalMode == InternalModeEnum.Free && currentActivityStatus.CanLoadingAndTransportFinishNow(false))
                    olLogic.Order();

                CalculatePriority();

            }

            // Drops below the lower pass's capacity reopen that pass. Example: capacity 100, 110
            // before and 90 after means its top location becomes available again and it becomes
            // the current pass.
            if (lowerTtp != null && previousAmount >= lowerTtp.Capacity && TotalAmount < lowerTtp.Capacity) {
                // just get the remain
                bool noneDown = false;
                // Keeps stepping down while the total is still below the next lower pass's
                // capacity.
                while (!noneDown) {
                    Simulator.Instance.Layout.DestLocationGotAvailable(lowerTtp.TopLocation);
                    currentTtpfilling = lowerTtp;
                    var k = (from o in TransferPassConfiguration
                             where o.Value.Index == (currentTtpfilling.Index - 1)
                             select o);
                    // Null when no pass has index one lower, which ends the walk.
                    lowerTtp = k.FirstOrDefault().Value;
                    if (lowerTtp == null || TotalAmount >= lowerTtp.Capacity) {
                        noneDown = true;
                    }
                }
            }

            return ri;
        }

        public override double CalculatePriority() {
            // A priority of -1 is turned into 0 before anything else runs.
            if (priority == -1) // Virgin
                priority = 0;

            if (Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin) {
                // Only plugin work modes 0 and 4 recompute Priority; in every other case the
                // existing value is returned.
                if (Simulator.Instance.Settings.WorkModeInfo.WorkMode == 0 ||                     // Traditional
                    Simulator.Instance.Settings.WorkModeInfo.WorkMode == 4) {                     // Labora
                    if (firstTtp.Capacity > 0) {
                        // Ratio of the total to the first pass's capacity, capped at 1. Example:
                        // capacity 200 and total 50 give 1 - 150/200 = 0.25.
                        if (TotalAmount > firstTtp.Capacity)
                            Priority = 1;
                        else
                            Priority = 1 - ((firstTtp.Capacity - TotalAmount) / firstTtp.Capacity);
                    } else
                        Priority = 0;
                }
            }

            return Priority;
        }

        public override TransportDestinationStatus CanRecieveRock(RockInfo rock, int fromArea, Guid fromOtherLocationID, WorkAreaTypeEnum workAreaType) {
            // Only rock delivered from another location, with a non-empty id, gets the
            // transfer-pass checks; ore from such a location is always refused.
            if (fromOtherLocationID != Guid.Empty) {
                if (rock.RockType == RockTypeEnum.Ore)
                    return TransportDestinationStatus.NoAvailableForThisTransport;

                // Check if we can add to that one
                if (!IsBroken && Enable && AvailableToRecieveRock) {
                    // Accepts any area in Default state; in OnlyFromOneArea state it accepts only
                    // the configured area.
                    if (RecieveState == RecieveStatusEnum.Default || (RecieveState == RecieveStatusEnum.OnlyFromOneArea && fromArea == LocationData.AllowRockOnlyFromArea)) {
                        // If this balance only can recieve rock types with a specific ID then only return true for that one, during custom_fillalt_dumpalt processing
                        if (CanOnlyRecieveSpecificRockID != Guid.Empty && CanOnlyRecieveSpecificRockID != rock.RockPropertyID)
                            return TransportDestinationStatus.NoAvailableForThisTransport;

                        // Check if there is a transferpass recieve configuration profile defined
                        if (ActiveReceiveConfiguration != null) {
                            // Any result other than WithConfiguration from the receive profile is
                            // returned at once.
                            TransportDestinationStatus res;
                            // If set wehter is fits yes, to something else than WithConfiguration we are done right away
                            // If something is not defined we continue on to next check when configuration selects WithConfiguration
                            if ((res = CanReceiveRock(ActiveReceiveConfiguration, rock, fromArea, workAreaType)) != TransportDestinationStatus.WithConfiguration)
                                return res;
                        }
                        // Check what material the balance holds, if the BTP is emty it can load all materials
                        if (RockData.RockInfoList == null ||
                            RockData.RockInfoList.Count == 0 ||                    // Empty
                            (RockData.RockInfoList[0].RockType == rock.RockType)) {  // Same rock type
                            // Check if there is space left
                            double totAmount = 0;
                            // Sums all stored amounts of the matching rock type.
                            if (RockData.RockInfoList != null && RockData.RockInfoList.Count > 0) {
                                for (int i = 0; i < RockData.RockInfoList.Count; i++)
                                    totAmount += RockData.RockInfoList[i].Amount;
                            }
                            // Uses the pass tied to the sending location, not currentTtpfilling.
                            TransferPassInfo tpi = TransferPassConfiguration[fromOtherLocationID];
                            // A negative capacity means unlimited and yields WithConfiguration.
                            // Otherwise a total at or above the capacity blocks: capacity 100 and
                            // total 100 give FullyBlocked.
                            if (tpi.Capacity >= 0 &&                          // Unlimited
                                tpi.Capacity <= totAmount)          // Full
                                return TransportDestinationStatus.FullyBlocked;
                            else
                                return TransportDestinationStatus.WithConfiguration;
                        }
                    }
                }
            }

            // Every case not decided above, including a rock type that differs from the stored
            // one, falls through to the base check.
            return base.CanRecieveRock(rock, fromArea, fromOtherLocationID, workAreaType);
        }


        public override bool AnymoreWork {
            get { return true; }
        }

        /// <summary>
        /// Body builds the activity cycle from this activity, so assign it before Body runs.
        /// </summary>
        public Activity LoadingAndTransportActivity {
            get { return loadingAndTransportActivity; }
            set {
                // Only a loading and transport activity may be assigned; null or any other type throws.
                if (value != null && value.Type == ActivityTypeEnum.LoadingTransport)
                    loadingAndTransportActivity = value;
                else
                    throw new Exception("Cannot set the loading and thansport activity for a loading bay to another activity type!");
            }
        }

        internal override bool IsActivityCycleStarted {
            get { return currentActivityStatus.HasStarted; }
        }

        public void NewLoadingTransportStatisticPeriod()
        {
            // Records the current total as an AverageLocationAmount sample under an empty Guid.
            lTStatistic.Add(LTStatisticSettings.StatTypeEnum.AverageLocationAmount, Guid.Empty, this.TotalAmount);
        }

    }
}
