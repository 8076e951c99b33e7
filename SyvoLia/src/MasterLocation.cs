namespace SyvoLia.Baseclasses {
    using System;
    using System.Collections.Generic;
    using SyvoLia.Baseclasses;


    /// <summary>
    /// A master location is a MineLocation having a number of ProductionModules. This means that it produces minerals, it also 
    /// has the ability to transport them (even if the transport will depend on other locations in the mine).
    /// In a master location activities will be performed, and there are start and stop criterias for when to do the different activities.
    /// Also a master location has different driving patterns, this means that in start rounds there are other rock types, and driving distances...
    /// </summary>
    public class MasterLocation : MineLocation, IProductionLocation, IBackfillRecipient {

        public List<IProductionModule> ProductionModules;

        private List<int> AllowedActivitiesToStart = new List<int>();

        public int StartActivityCycleIndex;

        public int StartActivityInStartCycle;

        public short StartRoundForStartActivity;

        private MasterLocationData MasterLocationData;

        // all locations has only one ActivityCycleStatus, but for master locations there can be several ProductionModules, thus several cycles...
        // currentActivityCycleIndex is then a pointer to which of the cycles that is active.
        private int currentActivityCycleIndex = -1;

        internal SlaveLocation TheSlaveLocation;

        internal IProductionModule CurrentProductionModule;

        public double TotalDrilledMetersWithCurrentRound;

        internal bool CurrentCycleDone;

        private double LeftToRecieveBackfill;

        internal int CurrentCycleTurn;

        public bool CanStart;

        internal ActivityCycleInformationStatus CurrentCycleInformation;

        private int currentAmountPerTurnInPercent;

        public MasterLocation(List<IProduction> productionModules, MasterLocationData masterLoc)
        : base(LocationTypeEnum.Master, masterLoc, false) {
            MasterLocationData = masterLoc;
            // The wait-time statistics are reused and cleared when they already exist, rather than
            // replaced.
            if (statisticWaitTimesForActivities == null) {
                statisticWaitTimesForActivities = new InfoList();
            } else {
                statisticWaitTimesForActivities.Clear();
            }


            // Production types other than VCR and Backfill are skipped. With a null argument,
            // ProductionModules stays null.
            if (productionModules != null) {
                ProductionModules = new List<IProductionModule>();
                for (var i = 0; i < productionModules.Count; i++) {
                    if (productionModules[i].ProductionType == ProductionTypeEnum.VCR) {
                        ProductionModules.Add(new ProductionModuleVCR((ProductionVCR)productionModules[i]));
                    } else if (productionModules[i].ProductionType == ProductionTypeEnum.Backfill) {
                        ProductionModules.Add(new ProductionModuleBackfill((ProductionBackfill)productionModules[i]));
                    }
                }
            }
        }

        public bool WaitingForSlave => InternalMode == InternalModeEnum.WaitingForOtherLocation;

        public double DrilledLengthNotWorkedAt {
            get {
                var retValue = 0d;
                if (currentActivityStatus != null) {
                    if (currentActivityStatus.AccumulatedDrillLength > 0) {
                        // The remaining length is what has been drilled since the activity last
                        // caught up, capped by a positive override, minus what is already recorded
                        // in Information. The result is rounded to 2 decimals.
                        retValue = currentActivityStatus.AccumulatedDrillLength - currentActivityStatus.LastDoneAtAccumulatedLength;
                    }
                    if (currentActivityStatus.OverrideMetersToDo > 0 && currentActivityStatus.OverrideMetersToDo < retValue) {
                        retValue = currentActivityStatus.OverrideMetersToDo;
                    }
                    retValue -= currentActivityStatus.Information;
                }
                return Math.Round(retValue, 2);
            }
        }

        /// <summary>
        /// ActivityDone4ProductionLogic is called after that the ActivityStatus.DoneActivity() is ready to be called.
        /// Specific classes do the changes that are needed before ActivityStatus.DoneActivity() is called, e.g. updating the status held in bool[] flags,
        /// reducing the number of cycles that is left to be done...
        /// If last is true the current cycle is done (note that CurrentActivityStatus is the same as nextActivity if there is a cycle, but not if there is a CycleGroup 
        /// or a Linkgroup - then different actions are generated in the two calls)
        /// </summary>
        /// <param name="last">true ==> the last activity in the cycle was done</param>
        /// <param name="nextActivity">the next activity in the sequence</param>
        public override void ActivityDone4ProductionLogic(bool last, ActivityStatus nextActivity) {
            ActivityTypeEnum type;
            if (last) {
                currentWorkCyclesDone++;
                // Only activities needing a single vehicle stay in the works list; for any other
                // amount, the location is searched for and removed there.
                if (currentActivityStatus.GetVehiclesNeededAsEnum(currentActivityStatus.CurrentPhase) != ActivityStatus.AmountEnum.One) {
                    Simulator.Instance.Works.RemoveLocation(this, null);//do a search and remove location from works...
                }
                type = currentActivityStatus.TheActivity.Type;
                CurrentCycleDone = ActivityCycleDone();
                if (State != LocationStateEnum.Finished) {
                    /*
                     * we have just done all activities in the current activity cycle, it is time to find out if
                     * we have a blast at this point, if we have a blast we have to calculate which part of the length that was
                     * exploded between master/slave locations and in which rock type...
                     */
                    ActivityCycleStatus.ResetBetweenRounds(currentWorkCyclesDone - 1, true);
                    if (type == ActivityTypeEnum.Blasting && State != LocationStateEnum.Finished) {
                        AddAmountAfterBlasting(currentActivityStatus.DoneLengthThisRound);
                    }
                    CurrentActivityStatus = nextActivity;
                    var nextType = CurrentActivityStatus.TheActivity.Type;
                    switch (nextType) {
                        case ActivityTypeEnum.Loading:
                            // The transport destination is set only once, from the first rock
                            // entry, and only when it is still unset and the cycle needs a
                            // destination.
                            if (ActivityCycleStatus.TransportDestinationNeeded &&
                                RockData.RockInfoList != null && RockData.RockInfoList.Count > 0 && TransportDestination == null) {
                                SetTransportDestination(currentActivityStatus, RockData.RockInfoList[0], null);
                            }
                            return;
                        case ActivityTypeEnum.Drilling:
                            // A drilling step without vehicles gets its length straight from the
                            // cycle data for the current turn, since no vehicle will report
                            // drilled meters.
                            if (currentActivityStatus.GetVehiclesNeededAsNumber(currentActivityStatus.CurrentPhase) == 0) {
                                currentActivityStatus.CurrentDrillLengthWithoutVehicle = CurrentCycleInformation.GetDrillMetersForTurn(CurrentCycleTurn, currentActivityStatus.TheActivity);
                            }
                            return;
                    }
                }
            } else {
                // For activities before the last, work moves on only when the current activity has
                // actually finished.
                if (currentActivityStatus.ActivityFinished) {
                    type = currentActivityStatus.TheActivity.Type;
                    if (currentActivityStatus.GetVehiclesNeededAsEnum(currentActivityStatus.CurrentPhase) != ActivityStatus.AmountEnum.One) {
                        Simulator.Instance.Works.RemoveLocation(this, null);//do a search and remove location from works...
                    }
                    if (type == ActivityTypeEnum.Blasting) {
                        /* we have blasted... */
                        AddAmountAfterBlasting(currentActivityStatus.DoneLengthThisRound);
                    }
                    CurrentActivityStatus = nextActivity;
                    switch (currentActivityStatus.TheActivity.Type) {
                        case ActivityTypeEnum.Loading:
                            if (ActivityCycleStatus.TransportDestinationNeeded &&
                                RockData.RockInfoList != null && RockData.RockInfoList.Count > 0 && TransportDestination == null) {
                                SetTransportDestination(currentActivityStatus, RockData.RockInfoList[0], null);
                            }
                            break;
                        case ActivityTypeEnum.Drilling:
                            if (currentActivityStatus.GetVehiclesNeededAsNumber(currentActivityStatus.CurrentPhase) == 0) {
                                currentActivityStatus.CurrentDrillLengthWithoutVehicle = CurrentCycleInformation.GetDrillMetersForTurn(CurrentCycleTurn, currentActivityStatus.TheActivity);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Give permission (in case of LINKON_MASTER_ALL && LINKON_MASTER_SEQUENCE) for an activity to start even though it should
        /// wait for the indicated activity to do something (status)
        /// </summary>
        /// <param name="actStatIndex">the index of the activity</param>
        public void AllowActivityToStart(int actStatIndex) {
            int currInd = this.ActivityCycleStatus.IndexOf(currentActivityStatus);
            // A permission is only recorded while waiting for another location, for an activity
            // later than the current one, or for a wrap-around to activity 0 from a non-zero
            // position. An index at or beyond the cycle length is stored as 0, meaning the next
            // round's first activity.
            if (this.InternalMode == InternalModeEnum.WaitingForOtherLocation || actStatIndex > currInd || (actStatIndex == 0 && currInd != 0)) {
                if (actStatIndex >= this.ActivityCycleStatus.Count) {
                    this.AllowedActivitiesToStart.Add(0);
                } else {
                    this.AllowedActivitiesToStart.Add(actStatIndex);
                }
                // Permission given while waiting re-runs ordering at once so the location can
                // continue.
                if (this.InternalMode == InternalModeEnum.WaitingForOtherLocation) {
                    this.olLogic.Order();
                }
            }
        }

        /// <summary>
        /// Add the rock 
        /// </summary>
        /// <param name="rock">the rock (type, fragmentation and amount)</param>
        /// <param name="updateStatistics">update statistics? 0 = No, 1 = Yes</param>
        public override void AddRock(RockInfo rock, byte updateStatistics) {
            if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.Backfill) {
                this.StatisticTotalRecievedKilos[(int)rock.RockType] += rock.Amount;
                this.StatisticCurrentRecievedKilos[(int)rock.RockType] += rock.Amount;
                // Backfill deliveries count down the remaining amount. An overshoot is clamped to
                // zero, after which the location stops being a backfill destination and refuses
                // further backfill.
                this.LeftToRecieveBackfill -= rock.Amount;
                if (this.LeftToRecieveBackfill <= 0) {
                    this.LeftToRecieveBackfill = 0;
                    // Activity Value 2 marks a backfill that waits for an order from this
                    // location, so ordering has to be triggered here.
                    if (currentActivityStatus.TheActivity.Value == 2) {//special case, then the activitystatus is waiting for master order
                        olLogic.Order();
                    }
                    Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
                    this.IsBackfillRecipient = false;
                    this.AllowedRockTypeToRecieve[(int)RockTypeEnum.Backfill] = false;
                }
            } else {
                base.AddRock(rock, updateStatistics);
            }
        }

        /// <summary>
        /// remove the master as waiting for another master or slavelocation
        /// </summary>
        /// <param name="master">the dependent master</param>
        /// <param name="trigger">the trigger</param>
        public override void DependentMasterDone(IDependentMaster master, TriggerOnEnum trigger, LinkActionTypeEnum linkActionType) {
            int i, j;
            switch (trigger) {
                case TriggerOnEnum.BecomeFree://a master that the current location is waiting for has become free, and thus the location can go on
                    if (DependentMasterObjects != null) {
                        for (i = 0; i < DependentMasterObjects.Count; i++) {
                            // On a match, the matching entry and all other entries with the same
                            // trigger are removed, and the outer index is stepped back because
                            // RemoveAt shifts the list.
                            if (DependentMasterObjects[i].DependentObject == master && DependentMasterObjects[i].TriggerOn == trigger) {
                                DependentMasterObjects.RemoveAt(i--);
                                for (j = 0; j < DependentMasterObjects.Count; j++) {
                                    if (DependentMasterObjects[j].TriggerOn == trigger) {
                                        DependentMasterObjects.RemoveAt(j--);
                                    }
                                }
                                // Order is called once for each matching entry, and the inner loop
                                // may already have cleared later matches.
                                olLogic.Order();
                            }
                        }
                    }
                    break;
                default:
                    base.DependentMasterDone(master, trigger, linkActionType);
                    break;
            }
        }

        /// <summary>
        /// Find out if we should order the location to perform some activity
        /// </summary>
        internal void SlaveLocationAvailable() {
            olLogic.Order();
        }

        /// <summary>
        /// Init the location, get the precense of slave location
        /// </summary>
        /// <returns>false if error</returns>
        protected override bool InitLocation() {
            var retValue = base.InitLocation();
            // The slave location is looked up only when an ID is configured. The cast throws if
            // the ID points at a location of another type.
            if (MasterLocationData.SlaveLocationID != Guid.Empty) {
                MineLayout layout = Simulator.Instance.Layout;
                this.TheSlaveLocation = (SlaveLocation)layout.FindLocation(MasterLocationData.SlaveLocationID);
                // Permissions are dropped again when init runs, so none are carried between runs.
                this.AllowedActivitiesToStart = new List<int>();
            }
            return retValue;
        }

        /// <summary>
        /// add the type of material that is produced (blasted)
        /// </summary>
        /// <param name="length2Blast">the length that is blasted in this round</param>
        protected override void AddAmountAfterBlasting(double length2Blast) {
            // Converts blasted length into kilos as the blasted share of the module's total
            // production. Example: 5 m blasted of 50 total drill meters with 200000 total kilos
            // gives 0.1 * 200000 = 20000 kilos. A TotalDrillMeters of zero makes the result
            // infinite or NaN before the cast to long.
            length2Blast /= TotalDrillMeters;
            length2Blast = CurrentProductionModule.TotalProductionKilos * length2Blast;
            var rock = CurrentProductionModule.RockToProduce;
            // Both fill factors start at 100 and stay there when no rock is defined for the
            // module; the rock type then defaults to Ore and fragmentation to 0.
            var fillfactor = new int[] { 100, 100 };
            var type = RockTypeEnum.Ore;
            var fragmentation = 0;
            if (rock != null) {
                fillfactor[0] = rock.GetFillFactor(true);
                fillfactor[1] = rock.GetFillFactor(false);
                fragmentation = rock.Loadability;
                type = rock.Rocktype;
                if (rock.OverBreak != null) {
                    // Overbreak scales the amount up by one plus a sampled fraction, so a sample
                    // of 0.1 turns 20000 kilos into 22000.
                    length2Blast *= (1 + DistributionStatus.GetNextValue(rock.OverBreak));
                }


            }
            var blasted = new RockInfo(type, fillfactor) {
                Fragmentation = fragmentation
            };
            if (rock != null) {
                blasted.RockType = rock.Rocktype;
                blasted.Fragmentation = rock.Loadability;
            }
            // The cast truncates towards zero, so fractional kilos are dropped.
            blasted.Amount = (long)length2Blast;
            var loadingActivity = this.ActivityCycleStatus.FindActivity(ActivityTypeEnum.Loading);
            // Blasted rock is only placed anywhere when the cycle has a Loading activity; without
            // one the produced amount is discarded.
            if (loadingActivity != null) {
                // Rock goes to the slave location only when one exists and loading is not bound to
                // this location; otherwise it stays here.
                if (this.TheSlaveLocation != null && !loadingActivity.TheActivity.ShallBePerformedAtPrimaryLocation) {
                    this.TheSlaveLocation.AddRock(blasted, 1);
                } else {
                    this.AddRock(blasted, 1);
                }
            }
        }

        /// <summary>
        /// Check if we have total amount of drilling for current drive direction and attacking length...
        /// </summary>
        /// <returns></returns>
        protected override bool ActivityCycleDone() {
            base.ActivityCycleDone();
            // The result from the base method is ignored; completion is decided by the current
            // production module for the active cycle.
            return CurrentProductionModule.ActivityCycleDone(Cycle);
        }

        internal void DoBlasting(double length2Blast) {
            this.AddAmountAfterBlasting(length2Blast);
        }

        /// <summary>
        /// TotalDrillMeters for current activity cycle
        /// </summary>
        private double TotalDrillMeters => CurrentProductionModule.TotalDrillMeters;

        /// <summary>
        ///  set the activities to the state they should have in the start round...
        /// </summary>
        /// <param name="startActivityIndex">which activity in the round should be the NEXT one to be performed</param>
        /// <param name="startRound">this tells which round (0 is the first that will be the first...)</param>
        private void CalculateStartSettings(int startActivityIndex, int startRound) {
            int i;
            double length2Do = 0, currentCumulatedDrillLength = 0;
            int round = 0; // for each round we need to do some initialization
            if (this.CurrentProductionModule != null && this.ActivityCycleStatus != null) {
                do {
                    // In rounds before startRound every activity is replayed; in startRound itself
                    // only the activities before startActivityIndex are, so the start activity
                    // becomes the next one to run.
                    for (i = 0; (round != startRound || i < startActivityIndex) && i < this.ActivityCycleStatus.Count; i++) {
                        if (this.ActivityCycleStatus[i].TheActivity.Type == ActivityTypeEnum.Drilling) {
                            currentCumulatedDrillLength += CurrentCycleInformation.GetDrillMetersForTurn(round, this.ActivityCycleStatus[i].TheActivity);
                            // The new accumulated drill length is copied onto this activity and
                            // every later one, so later activities in the cycle measure their
                            // allowed work against the same drilled total.
                            for (int j = i; j < this.ActivityCycleStatus.Count; j++) {
                                this.ActivityCycleStatus[j].AccumulatedDrillLength = currentCumulatedDrillLength;
                            }
                            length2Do = currentCumulatedDrillLength - this.ActivityCycleStatus[i].LastDoneAtAccumulatedLength;
                        } else if (this.ActivityCycleStatus[i].TheActivity.Type != ActivityTypeEnum.Loading) {
                            // With no percentage data at all, only round 0 does a full 100
                            // percent; every later round does nothing. A percentage array shorter
                            // than the round count also means 0 for the rounds beyond it.
                            currentAmountPerTurnInPercent = 0;
                            if (round == 0) {
                                currentAmountPerTurnInPercent = 100;
                            }
                            // A percentage set on the activity takes priority over the one set on
                            // the cycle.
                            if (this.ActivityCycleStatus[i].TheActivity.AmountPerTurnInPercent != null) {
                                if (this.ActivityCycleStatus[i].TheActivity.AmountPerTurnInPercent.Length > round) {
                                    currentAmountPerTurnInPercent = this.ActivityCycleStatus[i].TheActivity.AmountPerTurnInPercent[round];
                                } else {
                                    currentAmountPerTurnInPercent = 0;
                                }
                            } else {
                                if (Cycle.AmountPerTurnInPercent != null) {
                                    if (Cycle.AmountPerTurnInPercent.Length > round) {
                                        currentAmountPerTurnInPercent = Cycle.AmountPerTurnInPercent[round];
                                    } else {
                                        currentAmountPerTurnInPercent = 0;
                                    }
                                }
                            }

                            if (currentAmountPerTurnInPercent == 0) {
                                this.ActivityCycleStatus[i].DoFullLength = false;
                                this.ActivityCycleStatus[i].OverrideMetersToDo = 0;
                            } else {
                                double allowedLength = 0;
                                if (this.ActivityCycleStatus[i].AccumulatedDrillLength > 0) {
                                    allowedLength = this.ActivityCycleStatus[i].AccumulatedDrillLength - this.ActivityCycleStatus[i].LastDoneAtAccumulatedLength;
                                }
                                if (this.ActivityCycleStatus[i].OverrideMetersToDo > 0 && this.ActivityCycleStatus[i].OverrideMetersToDo < allowedLength) {
                                    allowedLength = this.ActivityCycleStatus[i].OverrideMetersToDo;
                                }
                                // Example: 40 total drill meters at 25 percent gives 10 m, which
                                // is then capped to what has actually been drilled and not yet
                                // worked at.
                                length2Do = CurrentCycleInformation.ActivityCycleData.TotalDrillMeters * currentAmountPerTurnInPercent / 100;
                                if (length2Do > allowedLength) {//we should not do more than currently allowed (what we actually drilled...)
                                    length2Do = allowedLength;
                                }
                                // When the allowed length is smaller than the remaining drilled
                                // length, production is limited. With a slave location, round 0
                                // passes no slave cycle status; without a slave location the limit
                                // is applied to this location's own cycle status.
                                if (length2Do != 0 && length2Do + this.ActivityCycleStatus[i].LastDoneAtAccumulatedLength < this.ActivityCycleStatus[i].AccumulatedDrillLength) {
                                    // there is a difference between what we have done and what the actual project says (drilling does not have 100% fullness...)
                                    if (TheSlaveLocation != null) {
                                        ActivityCycleStatus.SetMaximumAllowedDrillLengthForProduction(this.ActivityCycleStatus[i], length2Do, round == 0 ? null : TheSlaveLocation.ActivityCycleStatus, false);
                                    } else {
                                        ActivityCycleStatus.SetMaximumAllowedDrillLengthForProduction(this.ActivityCycleStatus[i], length2Do, this.ActivityCycleStatus, true);
                                    }
                                }
                                if (length2Do == 0) {
                                    // A length of zero is marked with -1 so the bookkeeping below
                                    // falls through to the length2Do branch and adds nothing.
                                    this.ActivityCycleStatus[i].OverrideMetersToDo = -1;
                                }
                            }
                        }
                        // An explicit override of zero or more wins over the computed length when
                        // advancing LastDoneAtAccumulatedLength. Note that length2Do carries over
                        // from the previous activity for Loading steps.
                        if (this.ActivityCycleStatus[i].OverrideMetersToDo >= 0) {
                            this.ActivityCycleStatus[i].SetReportedDoneMetersForCurrentRound(this.ActivityCycleStatus[i].OverrideMetersToDo);
                            this.ActivityCycleStatus[i].LastDoneAtAccumulatedLength += this.ActivityCycleStatus[i].OverrideMetersToDo;
                        } else {
                            this.ActivityCycleStatus[i].LastDoneAtAccumulatedLength += length2Do;
                            this.ActivityCycleStatus[i].SetReportedDoneMetersForCurrentRound(length2Do);
                        }
                    }
                    // A round is reset only when every activity in it was replayed, so a partial
                    // start round keeps its state.
                    if (i >= this.ActivityCycleStatus.Count) {
                        this.ActivityCycleStatus.ResetBetweenRounds(this.currentWorkCyclesDone, false);
                    }
                    round++;
                } while (round <= startRound);
            }
        }

        private void SetCurrentActivityCycleIndex() {
            if (this.cycle != null) {
                // The index is the position of the current cycle in the flattened ActivityCycles
                // list, matched by GUID; -1 means there is no cycle. If no GUID matches, the index
                // is left unchanged.
                for (int i = 0; i < this.ActivityCycles.Count; i++) {
                    if (this.ActivityCycles[i].GUID.Equals(this.cycle.GUID)) {
                        this.currentActivityCycleIndex = i;
                        break;
                    }
                }
            } else {
                this.currentActivityCycleIndex = -1;
            }
        }

        /// <summary>
        /// All ActivityCycles. For MasterLocations there are several ActivityCycles, one for each ProductionModule
        /// </summary>
        public override List<ActivityCycle> ActivityCycles {
            get {
                // A new list is built on each access, so indices are valid only while the modules
                // and their cycles stay the same. ProductionModules must not be null here.
                var retValue = new List<ActivityCycle>();
                for (int i = 0; i < this.ProductionModules.Count; i++) {
                    if (this.ProductionModules[i].Cycles != null) {
                        for (int j = 0; j < this.ProductionModules[i].Cycles.Count; j++) {
                            retValue.Add(this.ProductionModules[i].Cycles[j].ActivityCycleData.Cycle);
                        }
                    }
                }
                return retValue;
            }

        }

        public override bool AnymoreWork => true;
        public override bool IsFinished => State == LocationStateEnum.Finished;

        public int CurrentAmountPerTurnInPercent => currentAmountPerTurnInPercent;

        public double AmountLeftToRecieve => LeftToRecieveBackfill;

        public override int CurrentActivityCycleIndex => currentActivityCycleIndex;
    }
}
