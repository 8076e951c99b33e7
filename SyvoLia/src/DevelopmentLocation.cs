/*
 * Simulates one development face as a process that runs its section's activity cycle round after
 * round until the production distance is reached, then deletes the section and removes itself from
 * the layout. Body calls InitLocation first, which sets up the activity precheck, the section end
 * date and the priority, and then drives every activity through waiting, work, follow-up and the
 * switch to the next activity. Most lasting state lives in the wrapped DevelopmentSectionData:
 * statistics, cement choice, cycle start time and blasted amounts are read and written there, and
 * many properties simply delegate to it. Blasting and cutting turn advanced length into rock at
 * the face, which loading and transport then fetches or returns while the section's hauled
 * statistics follow. Availability changes, planned non-available periods and start delays move the
 * location between work and waiting modes.
 */
using System;
using System.Collections.Generic;
using log4net;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses {
    [Serializable]
    public partial class DevelopmentLocation:MineLocation {
        /// <summary>
        /// Section this face belongs to. The constructor sets it and rejects null, and most members
        /// read it, because statistics, cement choice, cycle start time and blasted amounts are
        /// kept on the section rather than on the location.
        /// </summary>
        protected DevelopmentSectionData mThisSection;

        /// <summary>
        /// Simulation time at which Body deleted the section; -1 until then.
        /// </summary>
        private double tttDelete = -1;
        /// <summary>
        /// Read by Body only when mThisSection is null: the section is looked up in the layout by
        /// this ID, and the ID is then reset to Guid.Empty.
        /// </summary>
        private Guid SectionID = Guid.Empty;

        public LoadingTransportLockModeEnum LoadingTransportLockMode;
        /// <summary>
        /// When set, Body skips DoWorkLoop and begins and finishes the current activity at once; it
        /// is passed to DoBlasting and then cleared, and it is also cleared at start unless the
        /// first activity is Blasting.
        /// </summary>
        public BlastOverrideSettings BlastOverride; //special settings used only for preblastings in residualcollection

        /// <summary>
        /// Latch for CalculatePriority in the remaining distance and time modes. It is cleared when
        /// the meters-per-day figure comes out as 0, so later calls give priority 0 without
        /// recalculating, and InitLocation sets it back to true.
        /// </summary>
        internal bool CanCalculatePriority = true;

        /// <summary>
        /// Starts true and is set true again each time Body completes an activity cycle.
        /// </summary>
        public bool HasFullDrillLengthBeenDone=true;
        /// <summary>
        /// Builds the location for a section and throws on null. If the section already holds an
        /// ActivityCycleStatus, that status object is reused so progress carries over; otherwise a
        /// new one starts at StartInfo's activity index, or at 0 without StartInfo. InWorkList gets
        /// one entry per activity in the status, and the transport events are taken from the
        /// section.
        /// </summary>
        public DevelopmentLocation(DevelopmentSectionData sec, StartState startInfo)
            : base(LocationTypeEnum.Development, null,true) {

                if (sec == null) {
                    throw new Exception("The development section cannot be null for a development location!");
                }
                this.mThisSection = sec;
                this.cycle = sec.ActivityCycleWithModifications;
                base.StartInfo = startInfo;
            if (sec.ActivityCycleStatus == null)
            {
                ActivityCycleStatus = new ActivityCycleStatus(this.cycle, (StartInfo==null) ? 0 : StartInfo.ActivityIndex, sec.LoadingTransportLockMode);
            }
            else
            {
                ActivityCycleStatus = sec.ActivityCycleStatus;
            }

                this.InWorkList = new byte[ActivityCycleStatus.Count];
                this.TransportEvents = sec.TransportEvents;
        }

        /// <summary>
        /// Constructor for deserializing a subclass.
        /// </summary>
        protected DevelopmentLocation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
        /// <summary>
        /// Process body of the face. It initialises, waits out the start delay, dependencies and
        /// unavailability, and restores any start state. It then loops once per activity pass until
        /// State becomes WorkFinished. Afterwards it waits for vehicles to leave, deletes its
        /// section and removes itself from the layout before terminating.
        /// </summary>
        public override void Body() {
            InitLocation();
            // A section not enabled for work cancels the location here.
            if (!this.mThisSection.EnableForWork) {
                this.Cancel();
            }
            this.currentWorkCyclesDone = 0;
            // The layout decides whether this location may be available at all.
            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            // When no section object is held, it is looked up by SectionID, and the ID is cleared
            // so the lookup happens only once.
            if (this.mThisSection == null) {
                this.mThisSection = (DevelopmentSectionData)Simulator.Instance.Layout.FindSection(this.SectionID);
                this.SectionID = Guid.Empty;
            }
            // Starts as not available; the mode changes only once work is actually handed out.
            this.InternalMode = InternalModeEnum.NotAvail;
            CheckAndPerformStartDelay();

            // Waits while any dependent master object is not yet done for the ContinueOn link
            // type.
            if (DependentMasterObjects != null && !DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.ContinueOn)) {
                olLogic.Wait(this);
            }
            // These locals carry results from one part of a pass to later parts: the
            // cycle-finished flag from NextActivity, and the lengths of the last blast and the
            // last cut, which feed the rock amounts and the vehicle-need recheck.
            bool actCycleDone=false;
            double lastblasted=0;
            double lastcutted = 0;
            ActivityStatus blastingActivity = null;
            // Rock type that the transport destination was last chosen for; a different rock type
            // at the face forces a new destination.
            RockTypeEnum cuttingRockType = RockTypeEnum.Unknown;
            // Positions on the cycle's current activity. When there is none but the cycle has
            // activities, it starts at index 0; an existing current activity is instead restored
            // from StartInfo.
            CurrentActivityStatus = ActivityCycleStatus.CurrentStatus;
            if (currentActivityStatus == null) {
                if (Cycle.Count > 0) {
                    ActivityCycleStatus.CurrentActivityIndex = 0;
                    CurrentActivityStatus = ActivityCycleStatus.CurrentStatus;
                }
            }
            else {
                if(StartInfo!=null)
                    InitializeActivityStatus(currentActivityStatus, StartInfo);
            }
            // Total Chans2Use over all cement data, summed only when the cycle contains a
            // Shotcreting activity; a total of 0 turns off the random cement choice.
            int mainSpotCement = 0;
            int mainCementAmount;
            int cementl;

            MineLayout layout=Simulator.Instance.Layout;
            if (currentActivityStatus != null) {
                blastingActivity = ActivityCycleStatus.FindActivity(ActivityTypeEnum.Shotcreting);
                if (blastingActivity != null && mThisSection.CementData != null) {
                    for (int i = 0; i < mThisSection.CementData.Length; i++) {
                        mainSpotCement += mThisSection.CementData[i].Chans2Use;
                    }
                }
                // Setup that depends on the first activity: BlastOverride survives only if the
                // location starts on Blasting.
                switch (currentActivityStatus.TheActivity.Type) {
                    case ActivityTypeEnum.Shotcreting:
                        if (mainSpotCement > 0) {
                            // Weighted pick of a cement type. A uniform draw over the total is
                            // rounded, and Chans2Use values are subtracted until the remainder
                            // fits. With Chans2Use 3 and 5 (total 8), a draw rounding to 6 exceeds
                            // 3, leaves 3 and stops at the second entry because 3 is not above 5;
                            // a draw of 2 stops at the first entry.
                            mainCementAmount = (int)Math.Round(Simulator.GlobalDistribution.Uniform(0, mainSpotCement));
                            cementl = 0;
                            for (; cementl < mThisSection.CementData.Length && mainCementAmount > mThisSection.CementData[cementl].Chans2Use; mainCementAmount -= mThisSection.CementData[cementl].Chans2Use, cementl++) {
                            }
                            mThisSection.CurrentCementTypeGUID = mThisSection.CementData[cementl].CementGuid;
                        }
                        this.BlastOverride = null;
                        break;
                    case ActivityTypeEnum.Blasting:
                        break;
                    default:
                        this.BlastOverride = null;
                        break;
                }
                // blastingActivity is reused here for the loading-and-transport activity. Rock is
                // placed at the face up front only when that activity is current or still ahead in
                // the cycle.
                blastingActivity = ActivityCycleStatus.FindActivity(ActivityTypeEnum.LoadingTransport);
                if (blastingActivity != null && ActivityCycleStatus.IndexOf(blastingActivity) >= ActivityCycleStatus.CurrentActivityIndex) {
                    int i = ActivityCycleStatus.IndexOf(blastingActivity);
                    // Starting directly on loading and transport: unless the work is finished, one
                    // default advance length of rock is added and reduced by the resumed progress.
                    // For example, 1000 with ActivityProgress 40 leaves 1000*60/100 = 600.
                    if (i == ActivityCycleStatus.CurrentActivityIndex) {
                        if (State != LocationStateEnum.WorkFinished) {
                            this.AddAmountAfterBlasting(ActivityCycleStatus.DefaultAdvanceLength, FaceProfileID);
                            if (StartInfo != null && StartInfo.ActivityProgress > 0) {
                                RockData.RockInfoList[0].Amount = RockData.RockInfoList[0].Amount * (100 - StartInfo.ActivityProgress) / 100;
                            }
                            if (ActivityCycleStatus.TransportDestinationNeeded) {
                                SetTransportDestination(currentActivityStatus, RockData.RockInfoList[0], null);
                            }
                        }
                    }
                    else {
                        // Loading and transport is still ahead. Rock already exists only if
                        // Blasting lies before the current index, so one default round is added
                        // for that blast.
                        ActivityStatus blastingActivity2 = ActivityCycleStatus.FindActivity(ActivityTypeEnum.Blasting);
                        if (blastingActivity2 != null && ActivityCycleStatus.IndexOf(blastingActivity2) < ActivityCycleStatus.CurrentActivityIndex) {
                            AddAmountAfterBlasting(ActivityCycleStatus.DefaultAdvanceLength, this.FaceProfileID);
                            if (ActivityCycleStatus.TransportDestinationNeeded) {
                                this.SetTransportDestination(blastingActivity, RockData.RockInfoList[0], null);
                            }
                        }
                    }
                }
            }
            // newActivity is false for one pass while a loader-to-truck operation is ongoing, so
            // that pass skips the rock and destination setup; the next loading pass sets it back
            // to true.
            bool newActivity = true;
            // With planned non-available periods, the next one after the current date is
            // registered with the global wait process. That process calls NonAvailablePeriodStarts
            // after the seconds until the period's start (element 0). With no further period the
            // list is cleared, so later checks skip it.
            if (PlannedPeriodsNotAvailable != null) {
                NextNonAvailableInfo = new NextNonAvailablePeriodInfo();
                DateTime[] nextPeriod = GetNextNonAvailablePeriod(Simulator.Instance.CurrentSimulationDate);
                if (nextPeriod != null) {
                    NextNonAvailableInfo.SetNextPeriod(nextPeriod);
                    Simulator.Instance.GlobalWaitProcess.AddWaitObject(base.ID, (uint)WaitIdent.WAITIDENT_PLANNEDNONAVAILABLE, NonAvailablePeriodStarts, nextPeriod, (nextPeriod[0] - Simulator.Instance.CurrentSimulationDate).TotalSeconds);
                }
                else PlannedPeriodsNotAvailable = null;
            }
            // Waits until the location is available; each wake-up rechecks the property.
            if (!AvailableForWork) {
                while (!AvailableForWork) {
                    olLogic.Wait(this);
                }
            }
            // The nearest intersection is looked up using the minimum loading-and-transport
            // section length, and this face registers with it. Once the section's done length
            // reaches that minimum, the intersection's validity is rechecked.
            IntersectionStatus closestIntersection = layout.GetClosestCrossing(this,SyvoLia.Baseclasses.GeneralSettings.MinimumLTSectionLengthInIntersection);
            if (closestIntersection != null) {
                closestIntersection.AddActiveFaceToIntersection(this);
                this.ClosestValidIntersection = closestIntersection;
                if (ThisSection.TotalLengthDone >= SyvoLia.Baseclasses.GeneralSettings.MinimumLTSectionLengthInIntersection) {
                    layout.CheckAndRecalculateClosestValidIntersection(closestIntersection);
                }
            }
            // The main loop and the section teardown run only when there is a current activity;
            // otherwise the location goes straight to the final state assignment and termination.
            if (currentActivityStatus != null)
            {
                // Debug logging needs a debug level other than None, the debug start time to be
                // reached, the DevelopmentActivities flag to be set and the location to pass the
                // debug filters.
                if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && Simulator.Instance.CurrentSimulationTime >= Simulator.SimulationDebugStartTime && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.DevelopmentActivities) > 0 && Simulator.DebugFilters.ShallDebugLocation(this))
                    Simulator._logger.InfoFormat("Time:{2}. loc {0} has started. Act:{1}", this.Name, currentActivityStatus.TheActivity.Type, Simulator.Instance.CurrentSimulationTime);

            // Each pass handles one activity: availability, setup for loading and transport, the
            // work itself, follow-ups by activity type, and the switch to the next activity or
            // round.
            while (this.State != LocationStateEnum.WorkFinished) {
                //if we are done with this activity, but not with the whole section we return to start and go again. Unless it is the last one  
                if (ThisSection.TheSectionData != null) {
                    // Updates only when the activity has changed, so the start time marks the
                    // first pass of each activity.
                    if (ThisSection.TheSectionData.CurrentActivity != currentActivityStatus.TheActivity) {
                        //location is switching between activities, update corresponding section, to show in cockpit
                        ThisSection.TheSectionData.CurrentActivity = currentActivityStatus.TheActivity;
                        ThisSection.TheSectionData.CurrentActivityStartTime = Simulator.Instance.CurrentSimulationTime;
                    }
                }
                // StartInfo is cleared at the end of every completed pass, so keeping PhaseDone on
                // resumed progress affects only the first pass.
                if (StartInfo == null || StartInfo.ActivityProgress == 0) {
                    currentActivityStatus.PhaseDone = false;  //we should not restart this activity if we stoped in working phase
                }
                // Once the next planned non-available period has started, the location leaves the
                // work list and holds until the period's end (element 1). The following period is
                // then scheduled, or the list is cleared when there is none. A period that is
                // already over gives a non-positive hold and is ignored.
                if (PlannedPeriodsNotAvailable != null && NextNonAvailableInfo.NextNonAvailableStartTime <= Simulator.Instance.CurrentSimulationTime) {
                    double sec4nonavail = (NextNonAvailableInfo.NextPeriod[1] - Simulator.Instance.CurrentSimulationDate).TotalSeconds;
                    if (sec4nonavail > 0) {
                        Simulator.Instance.Works.RemoveLocation(this, null);
                        this.InternalMode = InternalModeEnum.NotAvail;
                        this.Hold(sec4nonavail);
                        DateTime[] nextPeriod = GetNextNonAvailablePeriod(Simulator.Instance.CurrentSimulationDate);
                        if (nextPeriod != null) {
                            NextNonAvailableInfo.SetNextPeriod(nextPeriod);
                            Simulator.Instance.GlobalWaitProcess.AddWaitObject(base.ID, (uint)WaitIdent.WAITIDENT_PLANNEDNONAVAILABLE, NonAvailablePeriodStarts, nextPeriod, (nextPeriod[0] - Simulator.Instance.CurrentSimulationDate).TotalSeconds);
                        }
                        else PlannedPeriodsNotAvailable = null;
                    }
                }
                else if (!AvailableForWork) {
                    // Unplanned unavailability: the location is marked not available and waits
                    // until AvailableForWork turns true.
                    InternalMode = InternalModeEnum.NotAvail;

                    while (!AvailableForWork) {
                        olLogic.Wait(this);
                    }
                }
                actCycleDone = false;

                //hangover LA-locations
                if (currentActivityStatus.TheActivity.Type==ActivityTypeEnum.LoadingTransport) {
                    // While a loader-to-truck operation runs, the location keeps its place and
                    // skips this pass's setup. Otherwise it leaves the work list and runs
                    // CheckAndInvalidateActivity with no activity and no performer.
                    if (State == LocationStateEnum.WaitingForWork) {
                        //all material must be loaded, even if we are to switch to other part of the layout
                        newActivity = !LoaderToTruckOparationOngoing;
                        if (!LoaderToTruckOparationOngoing) {
                            Simulator.Instance.Works.RemoveLocation(this, null);
                            //test on we own possible locks
                            CheckAndInvalidateActivity(null, Guid.Empty);
                        }
                    }
                    if (newActivity) {
                        // Rock at the face. When none is left but the last master vehicle was a
                        // loader, that loader's current load is used instead, so the pass still
                        // sees material.
                        RockInfo rockToTransport = GetRockAtLoc(-1);
                        if (rockToTransport == null) {
                            if (LastMasterVehicleWorkingAtLoc!=null && LastMasterVehicleWorkingAtLoc.TheVehicle.Type==MineVehicle.VehicleTypeEnum.Loader) {
                                //use last load for detecting if new roundt is needes (and idle_down is needed i.e.)
                                LoaderVehicleProcess lastLoader = (LoaderVehicleProcess)LastMasterVehicleWorkingAtLoc;
                                if (lastLoader.CurrentLoad != null) rockToTransport = lastLoader.CurrentLoad;
                            }
                        }
                        if (rockToTransport != null && rockToTransport.Amount > 0) {
                            // A new destination is chosen only when the rock type differs from the
                            // one last routed or when no destination exists.
                            if (rockToTransport.RockType != cuttingRockType || TransportDestination==null) {
                                if (ActivityCycleStatus.TransportDestinationNeeded) {
                                    SetTransportDestination(currentActivityStatus, rockToTransport, null);
                                }
                                cuttingRockType = rockToTransport.RockType;
                            }
                        }
                        else {
                            // transport activity, but no load -> finishes immediately
                            currentActivityStatus.ActivityDone();
                        }

                        // workaround to continue if we are stuck at blocked node
                        if (ActivityCycleStatus.TransportDestinationNeeded) {
                            // Without a destination, the location leaves the work list, shows
                            // LoadingHalted and waits. This repeats until a destination exists or
                            // the activity is marked finished.
                            while (TransportDestination == null && !currentActivityStatus.ActivityFinished) {
                                Simulator.Instance.Works.RemoveLocation(this, null);

                                InternalMode = InternalModeEnum.LoadingHalted;
                                olLogic.Wait(this);
                            }
                        }
                    }
                    else {
                        newActivity = true;
                    }
                }
                else if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.CleanFloor && this.PrioritizedLocationForLTandCleaning) {
                        PrioritizedLocationShallTrigger = true;
                }

                // Work is sought only for an activity that is not yet finished and whose phase is
                // not done.
                if (!currentActivityStatus.ActivityFinished && !currentActivityStatus.PhaseDone) {
                    //if we don't have any work to do, then we have to wait for someone to give us work
                    if (!HasWork && !this.LoaderToTruckOparationOngoing) {
                        // With no work and no loader-to-truck operation, the location marks itself
                        // not available and waits to be given work.
                        InternalMode = InternalModeEnum.NotAvail;
                        olLogic.Wait(this);

                    }
                    else {
                        if (this.BlastOverride == null) {
                            // After the work loop, a NotAvail mode means the location was stopped.
                            // It leaves the work list and restarts the pass with continue, which
                            // also skips clearing StartInfo at the end of the pass.
                            this.DoWorkLoop();
                            if (InternalMode == InternalModeEnum.NotAvail) {
                                Simulator.Instance.Works.RemoveLocation(this, null);
                                continue;
                            }
                        }
                        else {
                            // With a blast override, the activity is begun and finished at once,
                            // with no work loop.
                            this.BeginActivity(false, Guid.Empty, null);
                            this.ActivityDone(this, true, Guid.Empty, currentActivityStatus);
                        }
                    }

                }

                // A phase that is done while the activity is not yet finished releases this
                // location's block in the intersection.
                if (this.BlockInfoInInsection != null && currentActivityStatus.PhaseDone && !currentActivityStatus.ActivityFinished) {
                    ClosestValidIntersection.UnblockAndCheckLocationsInIntersection(this.BlockInfoInInsection, false);
                }

                switch (currentActivityStatus.TheActivity.Type) {
                    case ActivityTypeEnum.Blasting:
                        if (currentActivityStatus.PhaseDone) {
                            // The blast happens once the blasting phase is done, using any
                            // override, which is dropped afterwards.
                            DoBlasting(this.BlastOverride);
                            this.BlastOverride = null;
                        }
                        break;
                    case ActivityTypeEnum.Shotcreting:
                        //fanenv uses extratime
                        if(currentActivityStatus.CurrentPhase == 2 && currentActivityStatus.TheActivity.ExtraTime>0) {
                            InternalMode = InternalModeEnum.Work;
                            if (currentActivityStatus.GetVehiclesNeededAsEnum(currentActivityStatus.CurrentPhase) != ActivityStatus.AmountEnum.One) {
                             Simulator.Instance.Works.RemoveLocation(this, null);
                            }
                            this.BeginActivity(false,Guid.Empty,null);
                            Hold(currentActivityStatus.TheActivity.ExtraTime);
                            ActivityDone(this, true, Guid.Empty, true, ActivityCycleStatus.CurrentStatus);
                        }
                        break;
                    case ActivityTypeEnum.Rockbolt:
                        //fanenv uses extratime
                        if(currentActivityStatus.CurrentPhase == 3 && currentActivityStatus.TheActivity.ExtraTime>0) {
                            InternalMode = InternalModeEnum.Work;
                            if (currentActivityStatus.GetVehiclesNeededAsEnum(currentActivityStatus.CurrentPhase) != ActivityStatus.AmountEnum.One) {
                                Simulator.Instance.Works.RemoveLocation(this, null);
                            }
                            this.BeginActivity(false,Guid.Empty,null);
                            if (StartInfo != null && StartInfo.ActivityProgress > 0) {
                                // A resumed rock bolting holds only for the remaining share:
                                // ExtraTime 600 with progress 25 gives 600*75/100 = 450. The
                                // progress is then zeroed so it is not applied again.
                                Hold(currentActivityStatus.TheActivity.ExtraTime * (100 - StartInfo.ActivityProgress) / 100.0d);
                                StartInfo.ActivityProgress = 0;
                            } else {
                                Hold(currentActivityStatus.TheActivity.ExtraTime);
                            }
                            ActivityDone(this, true, Guid.Empty, true, ActivityCycleStatus.CurrentStatus);
                        }
                        break;
                    case ActivityTypeEnum.Probedrill:
                        //fanenv uses extratime
                        if(currentActivityStatus.CurrentPhase == 2 && currentActivityStatus.TheActivity.ExtraTime>0) {
                            InternalMode = InternalModeEnum.Work;
                            if (currentActivityStatus.GetVehiclesNeededAsEnum(currentActivityStatus.CurrentPhase) != ActivityStatus.AmountEnum.One) {
                                Simulator.Instance.Works.RemoveLocation(this, null);
                            }
                            this.BeginActivity(false,Guid.Empty,null);
                            Hold(currentActivityStatus.TheActivity.ExtraTime);
                            ActivityDone(this, true, Guid.Empty, true, ActivityCycleStatus.CurrentStatus);
                        }
                        break;
                    case ActivityTypeEnum.Cut:
                    case  ActivityTypeEnum.SnubberDrill:
                        // Length cut this round, kept for the vehicle-need recheck when the next
                        // activity is loading and transport.
                        lastcutted = currentActivityStatus.DoneLengthThisRound;

                        //When we want to cut one whole round, but without using the complete machine and the length to do (picked up from section where it is drilled to e.g.)
                        // is less than the advancelength, advance and cut length will not match since when allocating this work we take the minimum of the drilllength or
                        // advancelength. This leads to there being more work to do at the face than can be done, and the development never ends. This is a quick fix
                        // for simulating full cycles
                        if (ThisSection.ProductionLengthDone + lastcutted > ThisSection.ProductionDistance
                            && !mThisSection.DoesMoreDevelopmentSectionsExistAfterThis()
                            ) {
                            // On the last section, the reported meters are clamped to what
                            // remains. Distance 100, done 98 and a 4 m cut report 2, and
                            // lastcutted becomes 2.
                            currentActivityStatus.SetReportedDoneMetersForCurrentRound(lastcutted=ThisSection.ProductionDistance - ThisSection.ProductionLengthDone);
                        }
                        break;
                    default:
                        break;

                }
                if (currentActivityStatus.ActivityFinished) {
                    // Logs the completion of the activity with this exact name.
                    if (currentActivityStatus.TheActivity.ActivityName == "Shotcrete curing") {
                        Simulator._logger.InfoFormat("Time:{0}; Loc:{1}; Act:{2} klar;", Simulator.Instance.CurrentSimulationTime, this.Name ,currentActivityStatus.TheActivity.Type);
                    }
                    // Final-round test: when the accumulated drill length plus MinLengthLimit
                    // reaches the production distance (100 - 99.6 - 0.5 is below 0), the next
                    // activity is taken with the final flag and the section. If the current
                    // activity is the cycle's last, the work is finished instead.
                    if (ThisSection.ProductionDistance - currentActivityStatus.AccumulatedDrillLength - MineLocation.MinLengthLimit <= 0) {
                        if (ActivityCycleStatus.CurrentActivityIndex < ActivityCycleStatus.Count -1) {
                            blastingActivity = ActivityCycleStatus.NextActivity(this.currentWorkCyclesDone, true, mThisSection, out actCycleDone);
                        }
                        else {
                            State = LocationStateEnum.WorkFinished;
                            actCycleDone = true;
                        }
                    }
                    else {
                      // blastingActivity now holds the next activity, and actCycleDone tells
                      // whether that step wrapped into a new round.
                      blastingActivity = ActivityCycleStatus.NextActivity(this.currentWorkCyclesDone, false, null, out actCycleDone);
                    }
                    // The blasted length is captured before CurrentActivityStatus moves on,
                    // because the rock for it is added after the switch.
                    if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.Blasting || currentActivityStatus.TheActivity.Type == ActivityTypeEnum.SnubberDrill) {
                        lastblasted = currentActivityStatus.DoneLengthThisRound;
                    }
                    // A lock to a specific vehicle is removed when the work is finished or when
                    // the next activity has no such lock, so a new vehicle can be chosen.
                    if (LockList.LockedForSpecificVehicleExist) {
                        if (State == LocationStateEnum.WorkFinished || !LockList.HasLock(new WorkLocationInfo(this,blastingActivity), LockInfo.LockTypeEnum.LockedToSpecificVehicle)) { //we need a new specific vehicle
                            this.LockList.RemoveLock((WorkLocationInfo)null, LockInfo.LockTypeEnum.LockedToSpecificVehicle);
                        }
                    }

                    if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None && Simulator.Instance.CurrentSimulationTime >= Simulator.SimulationDebugStartTime && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.DevelopmentActivities) > 0 && Simulator.DebugFilters.ShallDebugLocation(this))
                        Simulator._logger.InfoFormat("Time:{0}. loc {1} har slutf\u00F6rt act:{2}. Acc drill:{3}. Done at:{4}. N\u00E4sta act:{5}", Simulator.Instance.CurrentSimulationTime, this.Name, currentActivityStatus.TheActivity.Type, currentActivityStatus.AccumulatedDrillLength, currentActivityStatus.LastDoneAtAccumulatedLength, actCycleDone ? "KLAR" : blastingActivity.TheActivity.Type.ToString());
                    // The cement type is chosen ahead of each upcoming Shotcreting activity, with
                    // the same weighted pick as at start.
                    if (blastingActivity!=null) {
                        if ((blastingActivity.TheActivity.Type == ActivityTypeEnum.Shotcreting) && mainSpotCement > 0) {
                            mainCementAmount = (int)Math.Round(Simulator.GlobalDistribution.Uniform(0, mainSpotCement));
                            cementl = 0;
                            for (; cementl < mThisSection.CementData.Length && mainCementAmount > mThisSection.CementData[cementl].Chans2Use; mainCementAmount -= mThisSection.CementData[cementl].Chans2Use, cementl++) {
                            }
                            mThisSection.CurrentCementTypeGUID = mThisSection.CementData[cementl].CementGuid;
                        }
                    }
                }
                // End of a round. The counter and flag are updated, and the location leaves the
                // work list unless phase 1 needs exactly one vehicle. ActivityCycleDone then lets
                // the section mark the face done.
                if ( actCycleDone && currentActivityStatus.ActivityFinished) {
                    HasFullDrillLengthBeenDone = true;
                    ActivityStatus prevActivity = currentActivityStatus;
                    this.currentWorkCyclesDone++;

                    //verify that all transportation is finished.
                    if (currentActivityStatus.GetVehiclesNeededAsEnum(1) != ActivityStatus.AmountEnum.One) {
                        Simulator.Instance.Works.RemoveLocation(this, null);
                    }
                    ActivityTypeEnum doneActivityType = currentActivityStatus.TheActivity.Type;

                    ActivityCycleDone();
                    if (State != LocationStateEnum.WorkFinished) {
                    //reset so we can start over, not for fan environments since time counts during entire loop
                    this.ActivityCycleStatus.ResetBetweenRounds(this.currentWorkCyclesDone - 1, false);
                    // Switching to the next activity must follow ActivityCycleDone and precede the
                    // rock and destination setup below, because that setup acts on the new current
                    // activity.
                    CurrentActivityStatus = blastingActivity;
                    if (doneActivityType == ActivityTypeEnum.Blasting || doneActivityType == ActivityTypeEnum.SnubberDrill) {
                        if(State!=LocationStateEnum.WorkFinished) {
                            // State is set to WaitingForWork when the face held no rock; this
                            // happens before the blasted rock is added.
                            if (RockData.RockInfoList == null || RockData.RockInfoList.Count == 0) {
                                this.State = LocationStateEnum.WaitingForWork;
                            }
                            AddAmountAfterBlasting(lastblasted, this.FaceProfileID);
                        }
                        // A finished blast or snubber drill counts as one round in the section's
                        // statistics.
                        ThisSection.StatisticCurrentRounds += 1;
                    }
                    switch (currentActivityStatus.TheActivity.Type) {
                        case ActivityTypeEnum.LoadingTransport:
                            if (ActivityCycleStatus.TransportDestinationNeeded) {
                                if (RockData.RockInfoList != null && RockData.RockInfoList.Count > 0) {
                                    if (TransportDestination == null) {
                                        SetTransportDestination(currentActivityStatus, RockData.RockInfoList[0], null);
                                        cuttingRockType = RockData.RockInfoList[0].RockType;
                                    } else if((ThisSection.ProductionLengthDone - lastcutted) % 25d > ThisSection.ProductionLengthDone % 25d) {
                                        int slaveLTnrs = Simulator.Instance.GetSlaveVehicleNeeds(this, currentActivityStatus.CurrentTransportAlternative, currentActivityStatus, null, RockData.RockInfoList[0]);
                                         currentActivityStatus.SetSlaveVehiclesNeeded(currentActivityStatus.CurrentTransportAlternative, slaveLTnrs,RockData.RockInfoList[0]);
                                    }
                                }
                            }
                            break;
                        case ActivityTypeEnum.Cut:
                        case ActivityTypeEnum.SnubberDrill:
                            // For cutting with no vehicle needed in the current phase, the length
                            // cut without a vehicle is clamped on the last section to what
                            // remains. For example, distance 100, done 97 and a default advance of
                            // 5 give 3.
                            if (currentActivityStatus.GetVehiclesNeededAsNumber(currentActivityStatus.CurrentPhase) == 0) {
                                    if (currentActivityStatus.CurrentDrillLengthWithoutVehicle > 0) {

                                           if (currentActivityStatus.CurrentDrillLengthWithoutVehicle + ThisSection.ProductionLengthDone > ThisSection.ProductionDistance
                                            && !mThisSection.DoesMoreDevelopmentSectionsExistAfterThis()
                                            ) {
                                            currentActivityStatus.CurrentDrillLengthWithoutVehicle = ThisSection.ProductionDistance - ThisSection.ProductionLengthDone;
                                        }
                                    }
                                    else {
                                        if (ActivityCycleStatus.DefaultAdvanceLength + ThisSection.ProductionLengthDone > ThisSection.ProductionDistance
                                            && !mThisSection.DoesMoreDevelopmentSectionsExistAfterThis()
                                            ) {
                                                currentActivityStatus.CurrentDrillLengthWithoutVehicle = ThisSection.ProductionDistance - ThisSection.ProductionLengthDone;
                                        }
                                    }
                            }
                            break;
                    }
                    }
                    
                    //if Transporting -> unlock one node in intersection (we are out of the intersection, locked alrdy when we started transp.)
                    if (prevActivity.TheActivity.AreVehiclesNeeded && doneActivityType==ActivityTypeEnum.LoadingTransport) {
                        // Applies only when the finished loading-and-transport activity needed
                        // vehicles.
                        if (ClosestValidIntersection != null) {
                            this.ClosestValidIntersection.ReleaseBlockedLoadingAndTransportLocationsAtIntersection(this);
                        }
                    }
                    // Any block this location holds in the intersection is released after each
                    // finished round.
                    if (this.BlockInfoInInsection != null) {
                        this.ClosestValidIntersection.UnblockAndCheckLocationsInIntersection(this.BlockInfoInInsection, false);
                    }
                }
                else {
                    if (currentActivityStatus.ActivityFinished) {//the actcycle is not done, but we have done with an activity
                        ActivityStatus prevActivity = currentActivityStatus;
                        ActivityTypeEnum doneActivityType = currentActivityStatus.TheActivity.Type;
                        // Same follow-up as at the end of a round, but without the counter,
                        // ActivityCycleDone or the reset; the work-list removal here names the
                        // finished activity.
                        if (currentActivityStatus.GetVehiclesNeededAsEnum(1) != ActivityStatus.AmountEnum.One) {
                            Simulator.Instance.Works.RemoveLocation(this, currentActivityStatus);
                        }
                        CurrentActivityStatus = blastingActivity;
                        if (doneActivityType == ActivityTypeEnum.Blasting || doneActivityType == ActivityTypeEnum.SnubberDrill) {
                            if (RockData.RockInfoList == null || RockData.RockInfoList.Count == 0) {
                                this.State = LocationStateEnum.WaitingForWork;
                            }
                            
                                AddAmountAfterBlasting(lastblasted, this.FaceProfileID);

                            ThisSection.StatisticCurrentRounds += 1;
                        }
                        switch (currentActivityStatus.TheActivity.Type) {
                            case ActivityTypeEnum.LoadingTransport:
                                if (ActivityCycleStatus.TransportDestinationNeeded && RockData.RockInfoList != null && RockData.RockInfoList.Count > 0) {
                                    if (TransportDestination == null) {
                                        SetTransportDestination(currentActivityStatus, RockData.RockInfoList[0], null);
                                        cuttingRockType = RockData.RockInfoList[0].RockType;
                                    } else if ((ThisSection.ProductionLengthDone - lastcutted) % 25d > ThisSection.ProductionLengthDone % 25d && currentActivityStatus.CurrentTransportAlternative >= 0) {
                                        int slaveLTnrs = Simulator.Instance.GetSlaveVehicleNeeds(this, currentActivityStatus.CurrentTransportAlternative, currentActivityStatus, null, RockData.RockInfoList[0]);
                                        currentActivityStatus.SetSlaveVehiclesNeeded(currentActivityStatus.CurrentTransportAlternative, slaveLTnrs, RockData.RockInfoList[0]);
                                    }
                                }
                                break;
                            case ActivityTypeEnum.Cut:
                            case ActivityTypeEnum.SnubberDrill:
                                if (currentActivityStatus.GetVehiclesNeededAsNumber(currentActivityStatus.CurrentPhase) == 0) {
                                    if (currentActivityStatus.CurrentDrillLengthWithoutVehicle > 0) {
                                        if (currentActivityStatus.CurrentDrillLengthWithoutVehicle + ThisSection.ProductionLengthDone > ThisSection.ProductionDistance && !mThisSection.DoesMoreDevelopmentSectionsExistAfterThis()) {
                                            currentActivityStatus.CurrentDrillLengthWithoutVehicle = ThisSection.ProductionDistance - ThisSection.ProductionLengthDone;
                                        }
                                    }
                                    else if (ActivityCycleStatus.DefaultAdvanceLength + ThisSection.ProductionLengthDone > ThisSection.ProductionDistance && !mThisSection.DoesMoreDevelopmentSectionsExistAfterThis()) {
                                            currentActivityStatus.CurrentDrillLengthWithoutVehicle = ThisSection.ProductionDistance - ThisSection.ProductionLengthDone;
                                    }
                                }
                                break;
                        }
                        
                        //if Transporting -> unlock one node in intersection (we are out of the intersection, locked alrdy when we started transp.)
                        if (prevActivity.TheActivity.AreVehiclesNeeded && doneActivityType == ActivityTypeEnum.LoadingTransport) {
                            if (this.ClosestValidIntersection != null) {
                                this.ClosestValidIntersection.ReleaseBlockedLoadingAndTransportLocationsAtIntersection(this);
                            }
                        }
                        if (this.BlockInfoInInsection != null) {
                            this.ClosestValidIntersection.UnblockAndCheckLocationsInIntersection(this.BlockInfoInInsection, false);
                        }
                    }

                }
                // Ensures StartInfo applies only to the first pass.
                StartInfo = null;

            }

            //vahalla                 
            //we are all done, done for this instance
            //remove the section and this location from the layout
            layout = Simulator.Instance.Layout;
            // Teardown after the last activity: leave the intersection, take the first section
            // connected to this location, and clean up.
            if (ClosestValidIntersection != null) {
                this.ClosestValidIntersection.RemoveActiveFaceFromIntersection(this);
            }
            List<MineSection> curConLocs = layout.FindSectionsConnectedTo(base.ID);
            MineSection endSec = curConLocs[0];
            this.State = LocationStateEnum.WorkFinished;


            CleanUpWhenDone();
            // wait until no vehicles remain on the section before deleting it
            List<MineVehicleProcess> vehs;
            // The section is deleted only once no vehicles remain on it at its first station,
            // checked once per simulated hour (3600 s).
            while (Simulator.Instance.Vehicles.GetVehiclesOnSection(endSec, Guid.Empty, endSec.ConnectedStations[0], out vehs) > 0) {
                this.Hold(3600);
            }
            // Records the deletion time.
            tttDelete = Simulator.Instance.CurrentSimulationTime;
            layout.DeleteSection(endSec);
            //cleanup sometimes fails and destinations are not cleared...
            this.Destinations = null;
            currentActivityStatus = null;
            this.ActivityCycleStatus = null;
            //Thid part is important. terminate does not seam to work correcly on dual core processors. Without this the program will stop after a certain time.
            layout.RemoveLocation(this);
            }
            // Reached with or without a current activity; clears the cycle status and ends the
            // process.
            State = LocationStateEnum.WorkFinished;
            currentActivityStatus = null;
            this.ActivityCycleStatus = null;
            terminate();

        }

        /// <summary>
        /// Sets Priority from the configured work mode unless the work mode comes from a plugin,
        /// and returns the priority field either way. The remaining distance and time modes use the
        /// section's meters-per-day figure times 7, so 2.5 gives 17.5, while the Double.MinValue
        /// and Double.MaxValue sentinels stay unscaled. A result of 0 turns off recalculation until
        /// InitLocation runs again. Unknown modes throw.
        /// </summary>
        public override double CalculatePriority()
        {
            double ret;
            if (!Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin)
            {
                switch ((WorkModeEnum)Simulator.Instance.Settings.WorkModeInfo.WorkMode)
                {
                    case (WorkModeEnum)WorkModeEnum.DOUBLEWORK: //all areas are equally important
                        Priority = 0;
                        break;
                    case (WorkModeEnum)WorkModeEnum.ROCKSAFEACCESS: //all areas are equally important
                        Priority = 0;
                        break;
                    case (WorkModeEnum)WorkModeEnum.REMAININGDISTANCE:
                    case (WorkModeEnum)WorkModeEnum.REMAININGTIME:
                        ret = 0;
                        if (CanCalculatePriority)
                        {
                            ret = this.CalculateMaxMetersPerDay();
                            if (ret != Double.MinValue && ret != Double.MaxValue)
                                ret *= 7;
                            Priority = ret;

                            if (ret == 0.0)
                            {
                                CanCalculatePriority = false;
                            }
                        }
                        Priority = ret;
                        break;
                    case (WorkModeEnum)WorkModeEnum.USERDEFINED:
                        Priority = UserPriority;
                        break;
                    default:
                        throw new Exception("Not implemented yet!");
                }
            }
            return priority;
        }

        /// <summary>
        /// Takes back rock that a vehicle did not deliver, but only while loading and transport is
        /// current. With a transport alternative of 0 or more, the hauled totals for that
        /// alternative and rock type are reduced by the amount. The rock is then added back, and a
        /// prioritized location that thereby stops waiting for work raises its trigger flag.
        /// </summary>
        public override void ReturnRock(RockInfo rock, int transportAlternative)
        {
            if (this.currentActivityStatus.TheActivity.Type == ActivityTypeEnum.LoadingTransport)
            {
                int alt = transportAlternative;
                if (alt >= 0)
                {
                    ThisSection.StatisticTotalHauledKilos[alt, (int)rock.RockType] -= rock.Amount;
                    ThisSection.StatisticCurrentHauledKilosForCurrentDay[alt, (int)rock.RockType] -= rock.Amount;
                    ThisSection.StatisticsCurrentHauledKilos[(int)rock.RockType] -= rock.Amount;
                }
                LocationStateEnum prevState = State;
                AddRock(rock, true);
                if (prevState == LocationStateEnum.WaitingForWork && State != LocationStateEnum.WaitingForWork && PrioritizedLocationForLTandCleaning
                    && currentActivityStatus.TheActivity.Type == ActivityTypeEnum.LoadingTransport)
                {
                    PrioritizedLocationShallTrigger = true;
                }
            }
        }

        /// <summary>
        /// Takes rock from the face through the base class, then copies the location's hauled
        /// totals for the transport alternative (rock type columns 0 to 2) into the section's
        /// statistics. A negative alternative is replaced by the current activity's alternative.
        /// When rock was fetched, the section's current hauled figure for its type grows by the
        /// requested amount.
        /// </summary>
        public override RockInfo FetchAmount(long amount, int spot, int transportAlternative, RockTypeEnum rockType)
        {
            RockInfo ret;
            ret = base.FetchAmount(amount, spot, transportAlternative, RockTypeEnum.Unknown);
            if (transportAlternative < 0) transportAlternative = currentActivityStatus.LTStatus.TransportAlternative;
            ThisSection.StatisticTotalHauledKilos[transportAlternative, 0] = StatisticTotalHauledKilos[transportAlternative, 0];
            ThisSection.StatisticTotalHauledKilos[transportAlternative, 1] = StatisticTotalHauledKilos[transportAlternative, 1];
            ThisSection.StatisticTotalHauledKilos[transportAlternative, 2] = StatisticTotalHauledKilos[transportAlternative, 2];
            ThisSection.StatisticCurrentHauledKilosForCurrentDay[transportAlternative, 0] = StatisticCurrentHauledKilos[transportAlternative, 0];
            ThisSection.StatisticCurrentHauledKilosForCurrentDay[transportAlternative, 1] = StatisticCurrentHauledKilos[transportAlternative, 1];
            ThisSection.StatisticCurrentHauledKilosForCurrentDay[transportAlternative, 2] = StatisticCurrentHauledKilos[transportAlternative, 2];
            if(ret!= null) {
                ThisSection.StatisticsCurrentHauledKilos[(int)ret.RockType] += amount;
            }
            return ret;
        }

        /// <summary>
        /// Records when the cycle's first activity began. The value -1 marks it as unset, so later
        /// activities keep the first time.
        /// </summary>
        public override void BeginActivity(bool preparation, Guid performerID, ActivityStatus actStat)
        {
            if (mThisSection.StartTime4ActivityCycle == -1)
            {
                mThisSection.StartTime4ActivityCycle = Simulator.Instance.CurrentSimulationTime;
            }
            base.BeginActivity(preparation, performerID, actStat);
        }

		/// <summary>
		/// Amount per meter of face, using the same factors as AddAmountAfterBlasting: profile area
		/// (20 without a profile) times density (the default waste density without a rock
		/// property), times 1 plus an overbreak value. The overbreak value is drawn anew on each
		/// call, so repeated calls can differ.
		/// </summary>
		public double GetAmountPerMeterOfDevelopment() //functions for documentation
		{
			double tonnesPerMeter = 1F;
			if (!FaceProfileID.Equals(Guid.Empty))
			{
				FaceProfile profile = Simulator.Instance.FaceProfiles.FindProfile(FaceProfileID);
				tonnesPerMeter *= profile.Area;
			}
			else
			{
                tonnesPerMeter *= 20d;
			}

			if (RockProperty != null)
			{
				tonnesPerMeter *= RockProperty.Density;

				if (RockProperty.OverBreak != null)
				{
					tonnesPerMeter *= 1F + DistributionStatus.GetNextValue(RockProperty.OverBreak);
				}
			}
			else
			{
				tonnesPerMeter *= RockProfile.DefaultWasteDensity;
			}

			return tonnesPerMeter;
        }


        /// <summary>
        /// Acts only on a real change. Going unavailable, a free location is ordered and set
        /// NotAvail, while a working one first stops its activity. Going available from NotAvail
        /// orders the location, and Body's wait loops then recheck the property.
        /// </summary>
        public override bool AvailableForWork {
            get {
                return base.AvailableForWork;
            }
            set {
                if (this.availableForWork != value) {
                    this.availableForWork = value;
                    if (!availableForWork) {
                        if (this.InternalMode == InternalModeEnum.Free) {
                            olLogic.Order();
                            this.InternalMode = InternalModeEnum.NotAvail;
                        }
                        else if (this.InternalMode == InternalModeEnum.Work) {
                            StopActivity(false, Guid.Empty, true);
                            this.InternalMode = InternalModeEnum.NotAvail;
                        }
                    }
                    else {
                        if (this.InternalMode == InternalModeEnum.NotAvail) { 
                            olLogic.Order();
                        }
                    }
                }
            }
        }

        // Support function for near-end irregular lengths
        public double GetDrilledLengthNotWorkedAt(ActivityStatus actStat)
        {
            // Length drilled but not yet worked by this activity. Without drilling history it is
            // the default advance length capped at the remaining distance: default 5, distance 100
            // and done 97 give 3. With history it is OverrideMetersToDo when that is 0 or more,
            // else accumulated minus last-done length capped at the production distance. The
            // current activity's Information is then subtracted, the drill activity's Information
            // is added back for non-drill activities, and the result is rounded to 2 decimals.
            double ret = ActivityCycleStatus.DefaultAdvanceLength;
            if (actStat != null && actStat.AccumulatedDrillLength > 0)
            {
                if(actStat.OverrideMetersToDo >= 0) // override fallback info
                { 
                    ret = actStat.OverrideMetersToDo;
                }
                else
                {
                    ret = actStat.AccumulatedDrillLength - actStat.LastDoneAtAccumulatedLength;
                    if (ret > mThisSection.ProductionDistance)
                        ret = mThisSection.ProductionDistance;
                }
            }
            else if (ret > mThisSection.ProductionDistance - mThisSection.ProductionLengthDone)
            {
                ret = mThisSection.ProductionDistance - mThisSection.ProductionLengthDone;
            }

            ret -= currentActivityStatus.Information;
            if (actStat != null && !actStat.IsActivityDrillActivity && ActivityCycleStatus.DrillActivity != null)
            {
                ret += ActivityCycleStatus.DrillActivity.Information;
            }
            return Math.Round(ret,2);
        }

        /// <summary>
        /// Turns a blasted length into rock at the face: length times profile area (20 without a
        /// profile) times rock density (the default waste density without a rock property) times 1
        /// plus a drawn overbreak, truncated to a whole amount. For example, 4 with area 30,
        /// density 2.7 and overbreak 0.1 gives 356.4, stored as 356. The rock is added to the face
        /// and, by rock type, to the section's blasted and produced amounts, whose arrays hold
        /// three rock types.
        /// </summary>
        protected void AddAmountAfterBlasting(double lengthToBlast, Guid faceID) {
            double tonsToBlast = lengthToBlast;

            if (tonsToBlast > 0) {
                if (!faceID.Equals(Guid.Empty)) {
                    FaceProfile profile = Simulator.Instance.FaceProfiles.FindProfile(faceID);
                    tonsToBlast *= profile.Area;
                }
                else {
                    tonsToBlast *= 20d;
                }
                int[] fillFactor = new int[] { 100, 100 };
                int loadability = 0;
                if (this.RockProperty != null) {
                    fillFactor[0] = this.RockProperty.GetFillFactor(true);
                    fillFactor[1] = this.RockProperty.GetFillFactor(false);
                    loadability = this.RockProperty.Loadability;
                }
                RockInfo mTempRockInfo = new RockInfo(RockTypeEnum.Waste, fillFactor);
                mTempRockInfo.Fragmentation = loadability;
                if (this.RockProperty != null) {
                    mTempRockInfo.RockType = this.RockProperty.Rocktype;
                    mTempRockInfo.Fragmentation = this.RockProperty.Loadability;
                    tonsToBlast *= this.RockProperty.Density;
                    if (this.RockProperty.OverBreak != null) {
                        tonsToBlast *= 1 + DistributionStatus.GetNextValue(RockProperty.OverBreak);
                    }
                }
                else
                {
                    tonsToBlast *= RockProfile.DefaultWasteDensity;
                }
                mTempRockInfo.Amount = (long)tonsToBlast;
                base.AddRock(mTempRockInfo, 1);

                if (mThisSection.CurrentBlastedAmount == null) {
                    mThisSection.CurrentBlastedAmount = new AmountInfo(Simulator.Instance.CurrentPeriod, new long[3]);
                }
                mThisSection.CurrentBlastedAmount.Amount[(int)mTempRockInfo.RockType] += mTempRockInfo.Amount;
                mThisSection.StatisticCurrentProducedKilos[(int)mTempRockInfo.RockType] += mTempRockInfo.Amount;
            }
            // Set even for a non-positive length, in which case it holds the unscaled length.
            LastBlastedAmount = tonsToBlast;
        }

        /// <summary>
        /// Same amount calculation for a cut length, done only when the cycle has a
        /// loading-and-transport activity. The length is also added to that activity's last-done
        /// mark. A location that was waiting for work and had no destination gets one for the new
        /// rock.
        /// </summary>
        internal void AddAmountAfterCutting(double length, Guid faceID)
        {
            if (this.ActivityCycleStatus.LoadingAndTransportActivity != null)
            {
                LocationStateEnum prevState = State;

                double tonsToBlast = length;

                if (!faceID.Equals(Guid.Empty))
                {
                    FaceProfile profile = Simulator.Instance.FaceProfiles.FindProfile(faceID);
                    tonsToBlast *= profile.Area; 
                }
                else
                {
                    tonsToBlast *= 20d;
                }
                int[] fillFactor = new int[] { 100, 100 };
                int loadability = 0;
                if (this.RockProperty != null)
                {
                    fillFactor[0] = this.RockProperty.GetFillFactor(true);
                    fillFactor[1] = this.RockProperty.GetFillFactor(false);
                    loadability = this.RockProperty.Loadability;
                }
                RockInfo mTempRockInfo = new RockInfo(RockTypeEnum.Waste, fillFactor);
                mTempRockInfo.Fragmentation = loadability;
                if (this.RockProperty != null)
                {
                    mTempRockInfo.RockType = this.RockProperty.Rocktype;
                    mTempRockInfo.Fragmentation = this.RockProperty.Loadability;
                    tonsToBlast *= this.RockProperty.Density;
                    if (this.RockProperty.OverBreak != null)
                    {
                        tonsToBlast *= 1 + DistributionStatus.GetNextValue(RockProperty.OverBreak);
                    }
                }
                else
                {
                    tonsToBlast *= RockProfile.DefaultWasteDensity;
                }
                mTempRockInfo.Amount = (long)tonsToBlast;
                base.AddRock(mTempRockInfo, 1);

                if (mThisSection.CurrentBlastedAmount == null) {
                    mThisSection.CurrentBlastedAmount = new AmountInfo(Simulator.Instance.CurrentPeriod, new long[3]);
                }
                mThisSection.CurrentBlastedAmount.Amount[(int)mTempRockInfo.RockType] += mTempRockInfo.Amount;
                LastBlastedAmount = tonsToBlast;
                this.ActivityCycleStatus.LoadingAndTransportActivity.LastDoneAtAccumulatedLength += length;

                if (prevState == LocationStateEnum.WaitingForWork && TransportDestination==null) {
                    //we have been waiting for work, now it has come. Unless LT-priorities says no...
                    SetTransportDestination(this.ActivityCycleStatus.LoadingAndTransportActivity, mTempRockInfo, null);
                }
            }

        }

        /// <summary>
        /// Runs the base cycle completion, then marks the section's face done; it returns true in
        /// every case.
        /// </summary>
        protected override bool ActivityCycleDone() {
            base.ActivityCycleDone();

            mThisSection.FaceDone();
 
            return true;
        }

        /// <summary>
        /// Priority source for the remaining distance and time modes, taken from the section.
        /// </summary>
        private double CalculateMaxMetersPerDay() {
            return mThisSection.GetMetersPerDayPriority();
        }


        /// <summary>
        /// Callback registered in Body for the start of a planned non-available period; it makes
        /// the same state change as turning the location unavailable.
        /// </summary>
        protected override void NonAvailablePeriodStarts(object obj) {
            if (InternalMode == InternalModeEnum.Free) {
                olLogic.Order();
                this.InternalMode = InternalModeEnum.NotAvail;
            }
            else if (this.InternalMode == InternalModeEnum.Work) {
                StopActivity(false, Guid.Empty, true);
                this.InternalMode = InternalModeEnum.NotAvail;
            }
        }

        /// <summary>
        /// Called first in Body. It creates the precheck when the section names a known
        /// configuration. In the remaining modes it recalculates the section's end date when
        /// traversal info is missing or does not match the direction: from the start location for
        /// the section's first development, from the end otherwise. It then resets and computes the
        /// priority. For plugin work modes it moves the location ID from the section ID to this
        /// location's ID, both in the plugin and in waiting work assignments.
        /// </summary>
        protected override bool InitLocation() {
            if (!mThisSection.ActivityPrecheckConfiguration.Equals(Guid.Empty)) {
                ActivityPrecheckInfoList check = ModelDataHolder.DefinedActivityPrecheckInfos.Find(a => a.ID.Equals(mThisSection.ActivityPrecheckConfiguration));
                if (check != null) {
                    // The precheck watches the first activity cycle and calls
                    // ActivityPrecheckTriggered.
                    ActivityPrecheck = new ActivityPrecheckStatus(ActivityCycles[0], check, ActivityPrecheckTriggered);
                }
            }


            WorkModeInformation workmodeinfo = Simulator.Instance.Settings.WorkModeInfo;
            if (!workmodeinfo.IsFromPlugin)
            {

                switch ((WorkModeEnum)Simulator.Instance.Settings.WorkModeInfo.WorkMode)
                {
                    case (WorkModeEnum)WorkModeEnum.REMAININGDISTANCE:
                    case (WorkModeEnum)WorkModeEnum.REMAININGTIME:
                        // if this is a new development we need to recalculate the end date
                        bool isFirstDevinSection = (mThisSection.StartLoc == mThisSection.StartDevelopmentLoc);
                        if (mThisSection.TraversalInfo == null ||
                            isFirstDevinSection && !mThisSection.TraversalInfo.TraversedFromStartLocation ||
                            !isFirstDevinSection && !mThisSection.TraversalInfo.TraversedFromEndLocation)
                        {
                            Simulator.Instance.Layout.CalculateEndDateForSection(mThisSection);
                        }
                        break;
                }
            }
            this.ManualOverridePriority = this.ManualOverridePriority;
            this.CanCalculatePriority = true;
            this.CalculatePriority();

            if (Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin) { //we are changing locationsID
                Simulator.Instance.WorkManagerPlugin.ChangeLocationID(mThisSection.ID, base.ID);
                List<SimCore.WaitTimeMulti.ObjectInfo> allWaitObjs = Simulator.Instance.GlobalWaitProcess.GetWaitingProcesses();
                if (allWaitObjs != null && allWaitObjs.Count > 0) {
                    SimCore.WaitTimeMulti.ObjectInfo curWaitObj;
                    for (int index1 = 0; index1 < allWaitObjs.Count; index1++) {
                        curWaitObj = allWaitObjs[index1];
                        if (curWaitObj.UserData is AssignedWorkInformation) {
                            AssignedWorkInformation curWork = (AssignedWorkInformation)curWaitObj.UserData;
                            if (curWork.WorkLocationID == mThisSection.ID) {
                                curWork.WorkLocationID = base.ID;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Called by the precheck with an activity index and a round. Work for that activity is
        /// announced to the work list early only if it is still ahead (a later index in the current
        /// round, or a later round) and needs vehicles. The section must also have length left
        /// after its done length, that activity's finished length this round and MinLengthLimit.
        /// </summary>
        private void ActivityPrecheckTriggered(int index, int round) {
            //welll both tests are performed, first by status, then check if it has all vehicles needed, code here twice for later extension if needed....
            if (currentActivityStatus != null) {
                if ((currentWorkCyclesDone == round && ActivityCycleStatus.CurrentActivityIndex < index) || (currentWorkCyclesDone < round)) {
                    ActivityStatus act = this.ActivityCycleStatus[index];
                    double lengthLeft = mThisSection.ProductionDistance - (mThisSection.ProductionLengthDone + act.DoneLengthThisRoundForFinishedActivity + MineLocation.MinLengthLimit);
                    if (lengthLeft > 0 && act != null && act.TheActivity.AreVehiclesNeeded && lengthLeft > 0) {
                        Simulator.Instance.Works.AddLocation(this, act, round, true, true, false);
                    }
                }
            }
        }
        /// <summary>
        /// Dependencies are checked on the section, not on the location.
        /// </summary>
        protected override void  CheckDependentObjects(TriggerOnEnum triggerOn) {
            mThisSection.CheckDependentObjects(triggerOn);
        }

        /// <summary>
        /// The start delay comes either from the section's start delay group or from a value drawn
        /// from the distribution. IsWaitingForStartDelay is true only during that wait, and
        /// non-positive draws hold nothing.
        /// </summary>
        protected override void CheckAndPerformStartDelay() {
            // start delay?
            if (StartDelay != null)
            {
                IsWaitingForStartDelay = true;
                if (ThisSection.StartDelayGroup != null)
                {
                    ThisSection.StartDelayGroup.PerformStartDelay(this, ThisSection.StartDelay);
                }
                else
                {
                    double delay = DistributionStatus.GetNextValue(StartDelay, Guid.Empty);
                    if (delay > 0)
                    {
                        this.Hold(delay);
                    }
                }
                IsWaitingForStartDelay = false;
            }
        }

        public override ValueInfo StatisticsCurrentHaulDistancesForLoaders {
            get {
                return mThisSection.StatisticsCurrentHaulDistancesForLoaders;
            }
        }

        /// <summary>
        /// The face never limits how much rock it can hold.
        /// </summary>
        public override double FreeAmount {
            get {
                return double.MaxValue;
            }
        }

        /// <summary>
        /// Face and rock profiles come from the section.
        /// </summary>
        public override Guid FaceProfileID {
            get {
                return mThisSection.FaceID;
            }
        }

        public override Guid RockProfileID
        {
            get
            {
                return mThisSection.RockProfileID;
            }
        }

        /// <summary>
        /// Work remains until State is WorkFinished.
        /// </summary>
        public override bool AnymoreWork {
            get {
                if(State== LocationStateEnum.WorkFinished) {
                    return false;
                }
                else {
                    return true;
                }
            }
        }

        /// <summary>
        /// Reads and writes of these statistics go straight to the section.
        /// </summary>
        public override SequenceStatistic StatisticsSequence
        {
            get
            {
                return mThisSection.StatisticsSequence;
            }
            set
            {
                mThisSection.StatisticsSequence = value;
            }
        }

        public DevelopmentSectionData ThisSection {
            get {
                return mThisSection;
            }
        }

        public override InfoList StatisticWaitTimesForActivities {
            get {
                return mThisSection.StatisticWaitTimesForActivities;
            }
            set {
                mThisSection.StatisticWaitTimesForActivities = value;
            }
        }

        public override InfoList StatisticWorkTimesForActivities {
            get {
                return mThisSection.StatisticWorkTimesForActivities;
            }
            set {
                mThisSection.StatisticWorkTimesForActivities = value;
            }
        }

        public override InfoList StatisticNumberOfActivities {
            get {
                return mThisSection.StatisticNumberOfActivities;
            }
            set {
                mThisSection.StatisticNumberOfActivities = value;
            }
        }

        public override double StartedTime {
            get {
                return mThisSection.StartedTime;
            }
            set {
                mThisSection.StartedTime = value;
            }
        }

        public override Guid CurrentCementTypeGUID {
            get {
                return mThisSection.CurrentCementTypeGUID;
            }
        }

        /// <summary>
        /// The smaller of the section's and the rock property's maximum drill length, with 0
        /// meaning unset. A section value of 0 gives the rock's value, or 0 without a rock
        /// property. Section 6 with rock 0 gives 6, and section 6 with rock 4 gives 4.
        /// </summary>
        public double MaxAllowedDrillLength {
            get {
                if (mThisSection.MaxDrillLength == 0) {
                    return RockProperty == null ? 0 : RockProperty.MaxDrillLength;
                }

                return (RockProperty == null || RockProperty.MaxDrillLength == 0)
                    ? mThisSection.MaxDrillLength
                    : Math.Min(mThisSection.MaxDrillLength, RockProperty.MaxDrillLength);
            }
        }
    }
}
