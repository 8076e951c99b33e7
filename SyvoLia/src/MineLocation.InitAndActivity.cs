/*
 * Handles a mine location's work cycle in the simulation. InitLocation sets up the location after
 * the layout is built. Shift callbacks turn work mode on or off and then wake or halt the
 * availability process and call olLogic.Order. BeginActivity and ActivityDone record when vehicles
 * start and stop an activity, and both use ReportStatisticsActivityFinished to add to or extend
 * entries in StatisticsSequence. Shared state includes currentActivityStatus, lastMetaData,
 * StatisticsSequence and lockedBy, so the statistics helpers must run before performers are added
 * or removed.
 */
using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    ///  Class MineLocation is basis for creating all locations in layout, except entry and
    ///  exit, which have their own class
    ///  It should be instantiable.
    ///  Class BaseLocation delivers the data structure and 
    ///  methods that don't call or contain any parts of SimCore.
    ///  This gives: MineLocation : BaseLocation, IDependentSlave, 
    ///  IDependentMaster,IDependentObject,ISimulationLoctionForPlugin
    /// </summary>   
    public partial class MineLocation : BaseLocation, IDependentSlave, IDependentMaster, IDependentObject, ISimulationLocationForPlugin
    {
        /// <summary>
        /// Builds WorkId from the location id. When an activity is current, it also mixes in the
        /// activity ID and, for loading-transport work, the transport details by XOR. The same
        /// location with the same activity and details gives the same Guid, and a change in any of
        /// those parts gives a different one.
        /// </summary>
        void RecalculateWorkId()
        {            
            // With no current activity the work id is simply the location id.
            WorkId = id;
            if (currentActivityStatus != null)
            {
                byte[] aa = WorkId.ToByteArray();
                // The Guid is built only from the activity ID, with zero shorts and eight zero
                // bytes, so only its first four bytes can be non-zero. For example, ID 5 gives bb
                // = {5,0,0,...}, which flips only aa[0].
                byte[] bb = new Guid(currentActivityStatus.TheActivity.ID, 0, 0, new byte[8]).ToByteArray();

                if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.LoadingTransport)
                {
                    // The transport alternative and the rock type are both folded into byte 0. The
                    // casts keep only the low 8 bits of each enum value.
                    aa[0] ^= (byte)currentActivityStatus.LTStatus.TransportAlternative;

                    if (currentActivityStatus.LTStatus.TransportRock != null)
                    {
                        aa[0] ^= (byte)currentActivityStatus.LTStatus.TransportRock.RockType;
                    }
                    aa[1] ^= (byte)currentActivityStatus.CurrentTransportMethod;
                    if (currentActivityStatus.LTStatus.LoaderCheckpoint != null)
                    {
                        // Only the low byte of the checkpoint ID's hash code is used.
                        aa[2] ^= (byte)(currentActivityStatus.LTStatus.LoaderCheckpoint.ID.GetHashCode());
                    }                    
                }
                // Both arrays are 16 bytes long because they come from Guid.ToByteArray.
                for (int i = 0; i < aa.Length; i++) aa[i] ^= bb[i];

                WorkId = new Guid(aa);
            }
        }

        /// <summary>
        /// Acts only for locations that receive rock and are available in the layout; all other
        /// calls do nothing. A start needs the shift in work mode, no breakdown, an Empty next
        /// state and free room. A stop needs the shift out of work mode or a breakdown. If neither
        /// condition holds, nothing is sent.
        /// </summary>
        protected virtual void ScheduledToWorkAndAvailableChanged(bool active)
        {
            if (RecipientType != RecipientTypeEnum.LocationIsntRecipient && AvailableInLayout) // if this is rockdumping location or receiver location and is available, then proceed
            {
                if (active) // starts
                {
                    if (IsShiftInWorkMode && !IsBroken && NextState == LocationStateEnum2.Empty && FreeAmount > 0) // case is START
                    {
                        // The layout is told first, then the availability process continues, and
                        // only then does olLogic.Order look for work. This means Order runs with
                        // the location already marked available.
                        Simulator.Instance.Layout.DestLocationGotAvailable(this); // inform connected sections that availability status has changed
                        if (AvailabilityProcess != null)
                            AvailabilityProcess.Continue(); // removes wait object, and sets self process to work  
                       
                        olLogic.Order();  // check for work                        
                    }
                }
                else // ends
                {
                    // A false call while the shift is still in work mode and the location is not
                    // broken is ignored.
                    if (!IsShiftInWorkMode || IsBroken) // case is STOP
                    {
                        if (AvailabilityProcess != null)
                            AvailabilityProcess.Halt();

                        olLogic.Order();  // infroms busy vehicles to pause
                    }
                }
            }
        }

        /// <summary>
        /// Reacts to a shift schedule event. A start switches work mode on, every other type except
        /// the three early-warning types switches it off, and the early-warning types are ignored.
        /// </summary>
        protected void ShiftScheduleCallback(ShiftTimeTypeEnum timeType)
        {
            switch (timeType)
            {
                case ShiftTimeTypeEnum.StartTime:
                    {
                        IsShiftInWorkMode = true;
                        // A broken location still takes its next state, but it skips the transport
                        // event and the availability notification, so it does not offer itself for
                        // work.
                        if (IsBroken)
                        {
                            ChangeState(NextState);
                            break;
                        }
                        // The transport event is logged before ChangeState, so it records
                        // TransportEventState as it was before the shift started.
                        if (Simulator.Instance.Settings.CollectTransportAnalyzeInformation)
                        {
                            TransportEvents.Add(new TransportEvent(Simulator.Instance.CurrentSimulationTime, TransportEventState));
                        }
                        ChangeState(NextState);
                        ScheduledToWorkAndAvailableChanged(true);
                        break;
                    }
                // Early warnings that an end, lunch or enable time is coming change nothing here.
                case ShiftTimeTypeEnum.EndSoonStart:                
                case ShiftTimeTypeEnum.LunchSoonStart:        
                case ShiftTimeTypeEnum.EnableSoonStart:
                    break;
                // Every other time type counts as a stop of work.
                default:
                    {
                        IsShiftInWorkMode = false;

                        // A broken location keeps its state instead of going to Break.
                        // ScheduledToWorkAndAvailableChanged(false) is still called for it, which
                        // halts availability because IsBroken is true.
                        if (!IsBroken)
                        {
                            if (Simulator.Instance.Settings.CollectTransportAnalyzeInformation)
                            {
                                TransportEvents.Add(new TransportEvent(Simulator.Instance.CurrentSimulationTime, TransportEventState));
                            }
                            ChangeState(LocationStateEnum2.Break);                   
                        }
                        ScheduledToWorkAndAvailableChanged(false);
                        break;
                    }
            }
        }

        /// <summary>
        /// Checks if transporter had aggreed availability to this location.
        /// Aggreement scheme varies in places.
        /// </summary>
        /// <param name="rc">Reciving configuration of this competent destination</param>
        /// <param name="rock">Rock which the transport wants to dump</param>
        /// <param name="fromArea">Area where the rock comes from</param>
        /// <param name="source">Work area type where the rock comes from</param>
        /// <returns></returns>
        protected TransportDestinationStatus CanReceiveRock(ReceiveConfiguration rc, RockInfo rock, int fromArea, WorkAreaTypeEnum source)
        {
            //if rock type cannot be loaded into transport, then no LoadState can be agreed
            if (rc.RockType != RockTypeEnum.Unknown && rc.RockType != rock.RockType)
                return TransportDestinationStatus.TransportWithWrongTypeOfRock;

            // The checks run in order, and the first one that fails decides the status. An
            // AllowedArea of zero or less accepts any area. For example, AllowedArea 3 with
            // fromArea 5 returns TransportFromWrongWorkArea.
            if (rc.AllowedArea > 0 && rc.AllowedArea != fromArea)
                return TransportDestinationStatus.TransportFromWrongWorkArea;

            // NotArea on either side disables this check, so a transport with unknown source type
            // always passes it.
            if (source != WorkAreaTypeEnum.NotArea && rc.AllowedFromWorkAreaType != WorkAreaTypeEnum.NotArea && rc.AllowedFromWorkAreaType != source)
                return TransportDestinationStatus.TransportFromWrongWorkAreaType;

            // Reached only when the rock type, area and area type all match or are wildcards.
            return TransportDestinationStatus.TransportCanBeRecieved;
        }

        /// <summary>
        /// Marks the activity as started by the given performer
        /// </summary>
        /// <param name="performerID">Vehicle id</param>
        protected void BeginActivity(bool preparation, Guid performerID, bool interuptable, ActivityStatus actStat)
        {
            // -1 marks a location that has never started; the first start time is kept for good.
            if (StartedTime == -1)
                StartedTime = Simulator.Instance.CurrentSimulationTime;

            Started = true;
            // A null status means the current activity.
            if (actStat == null)
            {
                actStat = currentActivityStatus;
            }

            // Only the first start is recorded; later performers joining keep the earlier time.
            if(actStat.TimeStarted < 0)
                actStat.TimeStarted = Simulator.Instance.CurrentSimulationTime;

            // Only the current activity gets the plugin notice, statistics check and performer
            // registration. A status that is not current ends with TimeStarted at -1.
            if (actStat == currentActivityStatus)
            {
                if (Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin)
                {
                    // With a plugin work manager, every start is reported except phase 1 of a
                    // Loading activity.
                    if (actStat.TheActivity.Type != ActivityTypeEnum.Loading ||
                        actStat.CurrentPhase != 1)
                    {
                        Simulator.Instance.WorkManagerPlugin.StartTask(performerID, this);
                    }
                }
                // Runs before the performer is added, so it compares the performer list as it was
                // before this vehicle joined.
                CheckStatisticsAtActivityStart(performerID);
                actStat.AddPerformerID(performerID);

                AllowInteruption = interuptable;
                // A preparation start leaves the activity out of work mode.
                actStat.IsInWorkMode = !preparation;
            }
            else
            {
                actStat.TimeStarted = -1;
            }            
        }

        /// <summary>
        /// This can be overriden in derivation
        /// </summary>
        /// <param name="dumpTimeForVehicle"></param>
        /// <param name="amountToDump"></param>
        /// <param name="freeAmountBeforeDump"></param>
        /// <returns></returns>
        protected virtual double GetTotalDumpTime(double dumpTimeForVehicle, long amountToDump, double freeAmountBeforeDump)
        {
            // The base version returns the vehicle's dump time unchanged and ignores the amount
            // and free room; derived locations can take them into account.
            return dumpTimeForVehicle;
        }

        /// <summary>
        /// This is called by simulation class after BuildLayout
        /// </summary>
        /// <returns></returns>
        protected virtual bool InitLocation()
        {
            // TransportEvents exists only when transport analysis is on; ShiftScheduleCallback
            // only adds to it under the same setting.
            if (Simulator.Instance.Settings.CollectTransportAnalyzeInformation)
            {
                TransportEvents = new TransportEventList();
            }

            // Guid.Empty means the location is not inside another location or subnetwork. The
            // found location must be a MineLocation, or the cast throws.
            if (LocationData.ConnectedLocationId != Guid.Empty) // if locations is inside another locations or subnetwort, it has pointer to it
            {
                ConnectedLocation = (MineLocation)Simulator.Instance.Layout.FindLocation(LocationData.ConnectedLocationId);
            }

            SyvoLia.Baseclasses.WorkModeInformation wmi = Simulator.Instance.Settings.WorkModeInfo;
            // The user-set priority is used only in UserPrio mode without a plugin. Otherwise
            // priority keeps the value it already had.
            if (!wmi.IsFromPlugin && Simulator.Instance.Settings.WorkModeInfo.WorkMode == (int)WorkModeEnum.UserPrio)
            {
                priority = userPriority;
            }

            // Locations that cannot receive any rock, except development locations, get their
            // closest valid intersection. The search uses the minimum loading-transport section
            // length.
            if (!CanReceiveAnyRock() && Type != LocationTypeEnum.Development)
            {
                MineLayout layout = Simulator.Instance.Layout;
                ClosestValidIntersection = layout.GetClosestCrossing(this, GeneralSettings.MinimumLTSectionLengthInIntersection);
            }

            // The statistic is created only once, even if InitLocation runs again.
            if (LocationData.LTSettings.AnyOptionActive && lTStatistic == null)
            {
                lTStatistic = new LTStatistic(LocationData.LTSettings, LoadingTransportStatCollector.CurrentStatCollectorPeriod);
            }

            // The counter starts at the configured number of fetches between checks for allowing
            // half loads.
            TimesSinceLastCheckForAllowingHalfLoads = LocationData.NumberOfFetchesBetweenCheckToAllowHalfLoads;

            switch (LocationData.ReceiveMode)
            {
                // Maps the configured receive mode to the starting receive state.
                case ReceiveSettingEnum.Default:
                    RecieveState = RecieveStatusEnum.Default;
                    break;
                case ReceiveSettingEnum.FirstHalfLoadsFromOtherPlacesAnyRemainingFromOneArea:
                    // Receiving from one area starts at once only if there are no masters or all
                    // of their full loads are done. Otherwise the state is left as it is.
                    if (DependentMasterObjects == null || DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.FullLoad))
                    {
                        RecieveState = RecieveStatusEnum.OnlyFromOneArea;
                    }
                    break;
                case ReceiveSettingEnum.AllRocksFromOneArea:
                    RecieveState = RecieveStatusEnum.OnlyFromOneArea;
                    break;
                case ReceiveSettingEnum.NotAllRocksFromOtherPlacesFirstFromOneArea:
                    // A None state stays None; any other state becomes OnlyFromOneArea.
                    if (RecieveState != RecieveStatusEnum.None)
                    {
                        RecieveState = RecieveStatusEnum.OnlyFromOneArea;
                    }
                    break;
                default:
                    // An unknown receive mode stops initialisation with an exception.
                    throw new Exception("Receive state is not supported: " + LocationData.ReceiveMode.ToString());
            }

            InitializeAvailability();

            // Schedules a wait on the global wait process for the start of the next planned
            // non-available period, with a delay in seconds from the current simulation date. For
            // example, a period starting two hours later gives 7200 s. When no future period
            // exists, the list is set to null.
            if (PlannedPeriodsNotAvailable != null)
            {
                NextNonAvailableInfo = new NextNonAvailablePeriodInfo();
                System.DateTime[] nextNotAvailablePeriod = GetNextNonAvailablePeriod(Simulator.Instance.CurrentSimulationDate);
                if (nextNotAvailablePeriod != null)
                {
                    NextNonAvailableInfo.SetNextPeriod(nextNotAvailablePeriod);

                    Simulator.Instance.GlobalWaitProcess.AddWaitObject(ID, (uint)WaitIdent.WAITIDENT_PLANNEDNONAVAILABLE, 
                        new SimCore.WaitTimeMulti.WaitTimeDoneDelegate(NonAvailablePeriodStarts), nextNotAvailablePeriod, (nextNotAvailablePeriod[0] - Simulator.Instance.CurrentSimulationDate).TotalSeconds);
                }
                else
                    PlannedPeriodsNotAvailable = null;
            }

            // Rock that is present at the start is added to the location's rock list.
            if (StartInfo != null && StartInfo.RockAtStart != null)
            {
                RockData.RockInfoList.AddRange(StartInfo.RockAtStart);
            }

            if (UseDisableDate)
            {
                // The disable date is measured from the simulation start date. A date before the
                // start returns false right away, so load spots, dump spots and plugin setup are
                // skipped. A date equal to the start schedules nothing.
                double seconds = (DisableDate - Simulator.Instance.SimulationStartDate).TotalSeconds;
                if (seconds < 0)
                {
                    return false; // we have listed location as not started to work at startup, so that we don't waste work
                }
                else if (seconds > 0)
                {
                    // A later disable date calls DisabledDateReached after that many seconds.
                    Simulator.Instance.GlobalWaitProcess.AddWaitObject(ID, (uint)WaitIdent.WAITIDENT_DISABLEDDATE,
                       new SimCore.WaitTimeMulti.WaitTimeDoneDelegate(DisabledDateReached), null, seconds);

                }
            }
            // Per-activity statistics lists exist only when the location has activity cycles.
            if (ActivityCycles != null && ActivityCycles.Count > 0)
            {
                statisticNumberOfActivities = new InfoList();
                statisticWorkTimesForActivities = new InfoList();
            }
            // A load-spot status list is built only for a limited, positive number of load spots,
            // with one empty status per spot. Unlimited spots get no list.
            if (LocationData != null && LocationData.LocationLoadingParameters != null && LocationData.LocationLoadingParameters.LoadSpots > 0 && !LocationData.LocationLoadingParameters.UnlimitedLoadSpots)
            {
                LoadSpotStatusInfo = new LoadDumpSpotStatusList(LocationData.LocationLoadingParameters.LoadSpots);

                for (int i = 0; i < LocationData.LocationLoadingParameters.LoadSpots; i++)
                {
                    LoadSpotStatusInfo.Add(new LoadDumpSpotStatus());
                }

                // The availability of each load spot is registered after the spot list exists.
                InitializeLoadSpotAvailability(LocationData.LocationLoadingParameters.AvailabilityPerLoadSpot);
            }
            // One status is created per dump location when the count is positive.
            if (LocationData != null && LocationData.DumpLocations > 0)
            {
                DumpSpotStatusInfo = new LoadDumpSpotStatusList(LocationData.DumpLocations);

                for (int i = 0; i < LocationData.DumpLocations; i++)
                {
                    DumpSpotStatusInfo.Add(new LoadDumpSpotStatus());
                }
            }
            // The plugin work manager sees the location last, after all local setup is done.
            if (Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin)
            {
                Simulator.Instance.WorkManagerPlugin.InitializeLocation(this, null);
            }

            // True means the location takes part in the simulation from the start.
            return true;
        }

        /// <summary>
        /// Registers each non-null, active per-spot availability with the availability manager. The
        /// list index i is passed so LoadSpotAvailabilityTriggered knows which spot changed.
        /// </summary>
        private void InitializeLoadSpotAvailability(List<Availability> availability)
        {
            if (LocationData.LocationLoadingParameters.AvailabilityPerLoadSpot != null)
            {
                for (int i = 0; i < LocationData.LocationLoadingParameters.AvailabilityPerLoadSpot.Count; i++)
                {
                    if (LocationData.LocationLoadingParameters.AvailabilityPerLoadSpot[i] != null && LocationData.LocationLoadingParameters.AvailabilityPerLoadSpot[i].IsActiveWithAvailability)
                    {
                        Simulator.Instance.AvailabilityManager.AddAvailability(LocationData.LocationLoadingParameters.AvailabilityPerLoadSpot[i], 
                            new AvailabilityCallbackDelegate(LoadSpotAvailabilityTriggered), ID, i);
                    }
                }
            }
        }

        /// <summary>
        /// Reports statistics about finished activity
        /// </summary>
        /// <param name="master"></param>
        /// <param name="activityCompleted"></param>
        /// <param name="reportZeroTimes"></param>
        /// <param name="extraValue"></param>
        private void ReportStatisticsActivityFinished(bool master, sbyte activityCompleted, bool reportZeroTimes, int extraValue)
        {
            // Uses the scheduler's current time as the end of the span being reported.
            double timeNow = Scheduler.scheduler().CurrentTime();

            // A negative TimeStarted means nothing is running, so nothing is reported.
            if (currentActivityStatus.TimeStarted >= 0)
            {
           
                // if in free phase, then don't final 'zero' values are not interest
                if (reportZeroTimes || currentActivityStatus.TimeStarted != timeNow || currentActivityStatus.TheActivity.Type == ActivityTypeEnum.Driving || currentActivityStatus.TheActivity.Type == ActivityTypeEnum.Break)
                {
                    // Zero-length spans are skipped unless reportZeroTimes is set or the activity
                    // is Driving or Break.
                    SequenceObject lastSequence = StatisticsSequence.GetLast();
                    SequenceObject currentSequence = null;

                    // The last entry is extended instead of adding a new one only if it has the
                    // same type and the same start time, and, for Waiting, the same name. The
                    // performer sets must also match.
                    if (lastSequence != null &&
                        lastSequence.Type == currentActivityStatus.TheActivity.Type &&
                        currentActivityStatus.TimeStarted == lastSequence.StartTime &&
                        (currentActivityStatus.TheActivity.Type != ActivityTypeEnum.Waiting || lastSequence.ActivityName == currentActivityStatus.TheActivity.ActivityName))
                    {
                        // Both sides have no performers.
                        if (currentActivityStatus.Performers == 0 && lastSequence.performedBy == null)
                        {
                            currentSequence = lastSequence;
                        }
                        else if (lastSequence.performedBy != null &&
                            currentActivityStatus.Performers == lastSequence.performedBy.Count)
                        {
                            // Counts how many of the last entry's performers, in list order, are
                            // also in the current list, and stops at the first one missing. For
                            // example, last {A,B} with current {B,A} gives 2 and merges, while
                            // current {A,C} gives 1 and starts a new entry.
                            int found = 0;
                            while (found < lastSequence.performedBy.Count && currentActivityStatus.PerformedBy.Contains(lastSequence.performedBy[found]))
                            {
                                found++;
                            }
                            if (found >= currentActivityStatus.Performers)
                            {
                                currentSequence = lastSequence;
                            }
                        }
                    }

                    if (currentSequence != null)
                    {
                        // Only the time since the entry's previous end is added. For example,
                        // EndTime 100 and now 130 adds 30.
                        StatisticWorkTimesForActivities.AddValue((int)currentActivityStatus.TheActivity.Type,
                        currentActivityStatus.TheActivity.ActivityTypeID, timeNow - currentSequence.EndTime);

                        currentSequence.EndTime = timeNow;
                    }
                    else
                    {
                        // sequence is empty, add object to statistics

                        // if this activity has performer, then info is added
                        if (currentActivityStatus.Performers > 0)
                        {
                            // The performer list is cloned so later changes to the activity's list
                            // do not change the stored entry.
                            List<Guid> performers = (List<Guid>)Cloner.Clone(currentActivityStatus.PerformedBy);
                            currentSequence = new SequenceObject(currentActivityStatus.TimeStarted, timeNow, CurrentActivityCycleIndex, ActivityCycleStatus.CurrentActivityIndex, currentActivityStatus.TheActivity.Type, currentActivityStatus.TheActivity.ActivityTypeID, performers);

                            // idle
                            if (lastSequence != null && lastSequence.EndTime > currentSequence.StartTime)
                            {
                                // If the previous entry ends after this span would start, the
                                // start is moved up to that end so entries do not overlap.
                                currentSequence.StartTime = lastSequence.EndTime;
                            }
                        }
                        // there were no vehicles
                        else
                        {
                            currentSequence = new SequenceObject(currentActivityStatus.TimeStarted, timeNow, CurrentActivityCycleIndex, ActivityCycleStatus.CurrentActivityIndex, currentActivityStatus.TheActivity.Type, currentActivityStatus.TheActivity.ActivityTypeID, null);
                        }
                        // A new entry adds its whole duration to the work-time statistics.
                        StatisticWorkTimesForActivities.AddValue((int)currentActivityStatus.TheActivity.Type, currentActivityStatus.TheActivity.ActivityTypeID, currentSequence.Duration);

                        if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.Waiting)
                        {
                            currentSequence.ActivityName = currentActivityStatus.TheActivity.ActivityName;
                        }

                        // Metadata carried over by CheckStatisticsAtActivityStart moves onto the
                        // new entry and is then cleared.
                        currentSequence.MetaData = lastMetaData;
                        lastMetaData = null;

                        StatisticsSequence.Add(currentSequence); // add new item
                    }

                    // update values to status, about what was it done
                    currentSequence.ActivityCompleted = activityCompleted;

                    // A zero or positive completion code on a Driving activity stores the length
                    // driven this round as metadata.
                    if (activityCompleted >= 0)
                    {
                        switch (currentActivityStatus.TheActivity.Type)
                        {
                            case ActivityTypeEnum.Driving:
                                currentSequence.MetaData = currentActivityStatus.DoneLengthThisRound.ToString();
                                break;
                        }
                    }

                    // For loading-transport, metadata has the form "<number>;<rest>". The pending
                    // metadata is merged into the current entry here.
                    if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.LoadingTransport && currentSequence.MetaData != lastMetaData)
                    {
                        string lastSequenceMetaData = lastMetaData;
                        lastMetaData = null;
                        if ((int)Simulator.StatisticCollectLevel >= (int)Simulator.StatisticCollectLevelEnum.Basic)
                        {
                            if (Type != LocationTypeEnum.Development)
                            {
                                // if we have allowed this method in area level (standard)
                                if (!String.IsNullOrEmpty(lastSequenceMetaData))
                                {
                                    // The part after the first ';' is taken. With no ';' the whole
                                    // string is used, because IndexOf returns -1 and Substring(0)
                                    // returns everything.
                                    string currentMetaData = "";
                                    if (currentSequence.MetaData != null)
                                    {
                                        int index = currentSequence.MetaData.IndexOf(';');
                                        currentMetaData = currentSequence.MetaData.Substring(index + 1);
                                    }

                                    if (!String.IsNullOrEmpty(currentMetaData))
                                    {
                                        // check that alternative isn't same
                                        int index = currentMetaData.LastIndexOf('&');
                                        // The part before the last '&' of the current metadata is
                                        // compared with the part before the first '&' of the
                                        // pending metadata. If they are equal, only the pending
                                        // part after that '&' is appended; otherwise the whole
                                        // pending text is appended. For example, "x&1" and "x&2"
                                        // give "x&12".
                                        if (index >= 0)
                                        {
                                            string cmd = currentMetaData.Substring(0, index);
                                            int index2 = lastSequenceMetaData.IndexOf('&');
                                            string lmd = lastSequenceMetaData.Substring(0, index2);
                                            if (cmd == lmd)
                                            {
                                                lmd = lastSequenceMetaData.Substring(index2 + 1);
                                            }
                                            currentMetaData += lmd;
                                        }

                                    }
                                    else
                                    {
                                        currentMetaData = lastSequenceMetaData;
                                    }
                                    // The metadata is rebuilt as "<prefix>;<merged>", keeping the
                                    // current prefix, or an empty prefix when there was none.
                                    if (currentSequence.MetaData == null)
                                        currentSequence.MetaData = String.Format(";{0}", currentMetaData);
                                    else
                                        currentSequence.MetaData = String.Format("{0};{1}", currentSequence.MetaData.Substring(0, Math.Max(0, currentSequence.MetaData.IndexOf(';'))), currentMetaData);


                                }
                            }
                            else if (extraValue > 0)
                            {
                                // for areas
                                string oldValue = "";
                                // For development locations, the prefix before ';' holds a running
                                // total, and extraValue is added to it. For example, "40;abc" plus
                                // 15 gives "55;abc", and null plus 15 gives "15;".
                                if (lastSequenceMetaData != null)
                                {
                                    int index = lastSequenceMetaData.IndexOf(';');
                                    oldValue = lastSequenceMetaData.Substring(0, index);
                                }
                                int valueAsInt = 0;
                                if (oldValue == null || oldValue.Length == 0)
                                {
                                    valueAsInt = extraValue;
                                }
                                else
                                {
                                    valueAsInt = Convert.ToInt32(oldValue) + extraValue;
                                }
                                oldValue = String.Format("{0}", valueAsInt);
                                if (lastSequenceMetaData == null)
                                {
                                    lastSequenceMetaData = String.Format("{0};", oldValue);
                                }
                                else
                                {
                                    lastSequenceMetaData = String.Format("{0}{1}", oldValue, lastSequenceMetaData.Substring(lastSequenceMetaData.IndexOf(';')));
                                }

                                currentSequence.MetaData = lastSequenceMetaData;
                            }
                        }
                    }
                    // TimeStarted moves to now, so the next report covers only the time after this
                    // one.
                    currentActivityStatus.TimeStarted = timeNow;  // update the time till now!
                
                }
            }
  

        }

        protected void ActivityDone(CProcess p, bool master, Guid performerID, bool releaseLock, ActivityStatus actStat)
        {
            // Decides whether this performer's finish ends the activity or whether other vehicles
            // are still working on it.
            bool activityOver = true;
            if (actStat == null)
            {
                actStat = currentActivityStatus;
            }

            if (!master)
            {
                // A slave finish does not end the activity while masters are still needed or other
                // slaves are working. ActivitiesDone is still counted for it.
                if (actStat.MasterVehiclesNeeded > 0 || actStat.SlaveVehiclesWorking > 1)
                {
                    activityOver = false;
                    ActivitiesDone++;
                }
            }
            else
            {
                // A master finish does not end the activity while another master is working.
                if (actStat.MasterVehiclesWorking > 1)
                {
                    activityOver = false;
                }
            }

            // The completion code is the phase number. It is made negative when a
            // loading-transport location still holds rock, or when a development crosscut still
            // has drilled length not worked. For example, phase 2 with rock left gives -2.
            sbyte activityCompleted = (sbyte)actStat.CurrentPhase;
            if (actStat.TheActivity.Type == ActivityTypeEnum.LoadingTransport && RockData.RockInfoList != null && RockData.RockInfoList.Count > 0)
            {
                activityCompleted = (sbyte)-actStat.CurrentPhase;
            }

            if (actStat.TheActivity.Type == ActivityTypeEnum.Crosscutting && Type == LocationTypeEnum.Development && ((DevelopmentLocation)this).GetDrilledLengthNotWorkedAt(currentActivityStatus) > 0)
            {
                activityCompleted = (sbyte)-actStat.CurrentPhase;
            }

            int extraValue = 0;
            bool sendItBack = false;
            // For a loader at Basic statistics level or above, its last hauled amount is passed on
            // as extraValue.
            if ((int)Simulator.StatisticCollectLevel >= (int)Simulator.StatisticCollectLevelEnum.Basic && p is MineVehicleProcess && ((MineVehicleProcess)p).TheVehicle.Type == MineVehicle.VehicleTypeEnum.Loader)
            {                
                extraValue = ((LoaderVehicleProcess)p).LastHauledRockAmount;                
            }

            // A continuous miner that reports it cannot complete the activity causes the activity
            // to be sent back instead of finished.
            if (p is MineVehicleProcess && ((MineVehicleProcess)p).TheVehicle.Type == MineVehicle.VehicleTypeEnum.ContinuousMiner && !((ContinuousMinerVehicleProcess)p).ActivityCanBeCompleted)
            {
                sendItBack = true;
            }


            // Zero-length spans are reported only at Basic level or above for phase 2 of a Loading
            // activity.
            ReportStatisticsActivityFinished(master, activityCompleted, (int)Simulator.StatisticCollectLevel >= (int)Simulator.StatisticCollectLevelEnum.Basic && actStat.TheActivity.Type == ActivityTypeEnum.Loading && actStat.CurrentPhase == 2 , extraValue);

            // The performer is removed after reporting, so the merge check in
            // ReportStatisticsActivityFinished still counts it.
            actStat.RemovePerformerID(performerID);

            if (activityOver)
            {
                // When sent back, CheckAndSetActivityDone is skipped, the completion code changes
                // sign, and the location orders new work only in Work mode.
                if (sendItBack)
                {
                    activityCompleted = (sbyte)-activityCompleted;
                    if (InternalMode == InternalModeEnum.Work)
                    {
                        olLogic.Order();
                    }
                }
                else
                {
                    CheckAndSetActivityDone(actStat, releaseLock);
                }

                // If finishing moved the activity to a new phase without ending it, the new phase
                // is put in front of the last entry's code. For example, code 1 with new phase 2
                // becomes 21.
                if (activityCompleted > 0 && activityCompleted != actStat.CurrentPhase && !actStat.ActivityFinished)
                {
                    SequenceObject last = StatisticsSequence.GetLast();

                    if (last != null && last.Type == actStat.TheActivity.Type && last.TypeID == actStat.TheActivity.ActivityTypeID)
                    {
                        last.ActivityCompleted = (sbyte)(actStat.CurrentPhase * 10 + last.ActivityCompleted);
                    }
                }
                // The cycle count is taken before p.Hold(0), so the comparison after it shows
                // whether a work cycle finished in between.
                int ready = currentWorkCyclesDone;
    
                p.Hold(0);
                if (Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin)
                {
                    // A performer that releases the lock tells the plugin the task is finished
                    // only if a cycle or phase was completed. The plugin's answer is passed to the
                    // dispatch check.
                    if (releaseLock && performerID != Guid.Empty)
                    {
                        if (currentWorkCyclesDone > ready || actStat.phaseDone)
                        {
                            bool canBeDone = Simulator.Instance.WorkManagerPlugin.FinishTask(performerID, this);
                            Simulator.Instance.Works.CheckDispatchedTasksFromPlugin(ID, canBeDone);
                        }
                    }
                    else if (actStat.phaseDone)
                    {
                        // Without a performer, a completed phase is reported with Guid.Empty,
                        // except for phase 2 of a Loading activity.
                        if (releaseLock && performerID == Guid.Empty)
                        {
                            if (actStat.TheActivity.Type != ActivityTypeEnum.Loading ||
                                actStat.CurrentPhase != 2)
                            {
                                bool canBeDone = Simulator.Instance.WorkManagerPlugin.FinishTask(Guid.Empty, this);
                                Simulator.Instance.Works.CheckDispatchedTasksFromPlugin(ID, canBeDone);
                            }
                        }
                    }
                }
            }
        }

        public void CheckAndSetActivityDone(ActivityStatus actStat, bool releaseLock)
        {
            // Once an activity is finished, further calls do nothing, so ActivitiesDone is counted
            // at most once per finish.
            if (!actStat.ActivityFinished)
            {
                ActivitiesDone++;
                // Clears the start time and performer, so no open span is left for the statistics.
                actStat.TimeStarted = -1;
                actStat.ActivityPerformer = null;

                switch (actStat.TheActivity.Type)
                {
                    case ActivityTypeEnum.LoadingTransport:
                        {
                            // A location still in use asks for more work if it is free and marks
                            // any boulder to be fixed now.
                            if (State == LocationStateEnum.Used)
                            {
                                if (InternalMode == InternalModeEnum.Free)
                                {
                                    olLogic.Order();
                                }
                                if (BoulderStatus != null)
                                    BoulderStatus.ShallFixBoulderNow = true;
                            }
                            else if (State == LocationStateEnum.Full)
                            {
                                // A full location finishes loading-transport only when the status
                                // allows it, and then orders work if it is free or its loading is
                                // halted.
                                if (actStat.CanLoadingAndTransportFinishNow(true))
                                {
                                    actStat.ActivityDone();
                                    if ((InternalMode == InternalModeEnum.Free) || (InternalMode == InternalModeEnum.LoadingHalted))
                                    {
                                        olLogic.Order();
                                    }
                                }
                            }
                            break;
                        }
                    case ActivityTypeEnum.Crosscutting:
                        {
                            // Crosscutting is supported only on development locations; any other
                            // location type throws.
                            if (this is DevelopmentLocation)
                            {
                                // When vehicles are still needed for the phase, the activity is
                                // finished and removed from the works only once no drilled length
                                // is left unworked.
                                if (actStat.GetVehiclesNeededAsNumber(CurrentActivityStatus.CurrentPhase) > 0)
                                {
                                    double drilledLength = ((DevelopmentLocation)this).GetDrilledLengthNotWorkedAt(actStat);
                                    if (drilledLength == 0)
                                    {
                                        Simulator.Instance.Works.RemoveLocation(this, null);
                                        actStat.ActivityDone();
                                    }
                                }
                                else
                                {
                                    actStat.ActivityDone();
                                }
                            }
                            else
                            {
                                throw new Exception("This isn't supported yet!");
                            }
                        }
                        break;
                    default:
                        {
                            // Other activity types finish only when their status says they can.
                            if ( actStat.CanThisBeDone)
                            {
                                actStat.ActivityDone();
                            }
                        }
                        break;
                }
                // The lock is released on request, or once the last phase has been passed.
                if (releaseLock || (actStat.phaseDone && actStat.CurrentPhase > actStat.TheActivity.Phases))
                {
                    lockedBy = null;
                }
                if (actStat.ActivityFinished)
                {
                    // Only activities that really finished are added to the activity count.
                    StatisticNumberOfActivities.IncreaseCount((int)actStat.TheActivity.Type, actStat.TheActivity.ActivityTypeID);
                }

                AllowInteruption = true;
                // Orders work unless the location is Free and no phase was completed.
                if (InternalMode != InternalModeEnum.Free || actStat.PhaseDone)
                {
                    olLogic.Order();
                }
   
            }
        }

        protected void CheckStatisticsAtActivityStart(Guid performerID)
        {
            // If the previous entry ended right now with the same type (and the same name for
            // Waiting), it can be continued. That needs this performer in it and a performer count
            // equal to the vehicles now working.
            if (StatisticsSequence.Count > 0)
            {
                SequenceObject prev = StatisticsSequence[StatisticsSequence.Count - 1];
                if (prev.EndTime == Simulator.Instance.CurrentSimulationTime && prev.Type == currentActivityStatus.TheActivity.Type &&
                    (prev.Type != ActivityTypeEnum.Waiting || prev.ActivityName == currentActivityStatus.TheActivity.ActivityName))
                {
                    if (prev.DoesPerformerIDExist(performerID) && prev.PerformedBy.Count == currentActivityStatus.VehiclesWorking)
                    {
                        // The old metadata is kept and the start time is set back to the entry's
                        // start. The next report then meets the same-start-time condition and
                        // extends that entry.
                        lastMetaData = StatisticsSequence[StatisticsSequence.Count - 1].MetaData;
                        currentActivityStatus.TimeStarted = prev.StartTime;
                    }
                }
                else if ((currentActivityStatus.PerformedBy == null || currentActivityStatus.Performers != currentActivityStatus.VehiclesWorking) && currentActivityStatus.TimeStarted != Simulator.Instance.CurrentSimulationTime)
                {
                    // Otherwise, if the crew changed and time has passed, the span so far is
                    // closed with a negative phase code, marking it as not completed.
                    ReportStatisticsActivityFinished(true, (sbyte)-currentActivityStatus.CurrentPhase, false, 0);
                }
            }
            else if ((currentActivityStatus.PerformedBy == null || currentActivityStatus.Performers != currentActivityStatus.VehiclesWorking))
            {
                // With no entries yet, the same rule closes an earlier span before the new
                // performer joins.
                if (currentActivityStatus.TimeStarted != Simulator.Instance.CurrentSimulationTime)
                    ReportStatisticsActivityFinished(true, (sbyte)-currentActivityStatus.CurrentPhase, false, 0);
            }
        }
    }
}
