/*
 * Computes how long a vehicle's work takes at a face or production location, decides whether a job
 * may start before the next break, shift end or planned non-available period, and moves the
 * vehicle with a three-phase speed profile that holds the simulation process for each phase. Work
 * times are drawn from distributions and scaled by rock and engine-hour affection; CheckWorkRules
 * then compares them with the schedule through GetPrecalculatedWorkTime. Travel writes each phase
 * into TravelDistanceInfo and GetCurrentDistanceFromStartLoc reads it back to place the vehicle
 * mid-move. Shared state includes NextState (queued break-type states read by ShallBreak),
 * WorkLocation, CurrentSpeed and the availability helper processes, which are started, swapped and
 * terminated here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;
using SimCore;
using Troschuetz.Random;
using log4net;


using System.IO;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Main simulation logic of vehicles. Only one MineVehicleProcess object will exist per vehicle in the simulator.
    /// The object will continue from the top of the simulation step whenever the Continue() method is called.
    /// This class will be subclassed to handle rig-specific logic.
    /// </summary>
    public partial class MineVehicleProcess : CProcess, I3DObject, IResourceUser
    {
        /// <summary>
        /// Draws a time from times, keyed by the face profile at development locations and by
        /// Guid.Empty elsewhere, then multiplies by (1 + rock affection) and (1 + engine-hour
        /// affection), and by factor unless the time type is ActivityDuration. Example: draw 600,
        /// rock 0.1, engine 0.05 gives 600 × 1.1 × 1.05 = 693; with factor 2 and LocationTime it
        /// becomes 1386.
        /// </summary>
        internal double CalculateWorkTimeAtFace(WorkLocationInfo locInfo, DistributionInfoList times, double factor, bool overrideActivitySetting, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum timeType)
        {
            // -1 is what comes back when the guard below skips the calculation or the draw fails
            // before a value is set.
            double retVal = -1;
            try
            {
                // The time is only computed when this activity isn't the location's running one,
                // or nothing is running there; otherwise -1 is returned.
                if (locInfo.Activity != locInfo.Loc.CurrentActivityStatus || locInfo.Loc.CurrentActivityOngoing == false)
                {
                    // When we use CurrentActivityStatus of locInfo.Loc, CurrentActivityOngoing is true.
                    ActivityStatus actStat = locInfo.Activity;
                    // Registers CurrentActivityDone so this vehicle is told when a phase of the
                    // activity ends; it is set before the time is drawn.
                    actStat.ActivityPhaseDoneCallback = new ActivityStatus.ActivityDoneDelegate(CurrentActivityDone);
                    if (locInfo.Loc.Type == BaseLocation.LocationTypeEnum.Development)
                    {
                        DevelopmentLocation dloc = (DevelopmentLocation)locInfo.Loc;
                        // The face profile ID selects which entry of the distribution list applies
                        // at this development face.
                        retVal = DistributionStatus.GetNextValue(times, dloc.FaceProfileID);
                    }
                    else
                    {
                        retVal = DistributionStatus.GetNextValue(times, Guid.Empty);
                    }
                    // Scaling applies only to a positive draw; a zero or negative draw skips the
                    // affection and factor steps.
                    if (retVal > 0)
                    {
                        // Success!
                        if (locInfo.Loc.RockProperty != null)
                        {
                            // Affection is a fraction of the time: 0.2 lengthens it by 20 %, -0.1
                            // shortens it by 10 %.
                            retVal *= 1 + locInfo.Loc.RockProperty.GetAffectionValue(locInfo.Activity.TheActivity.Type,
                                locInfo.Activity.TheActivity.ActivityTypeID);
                        }
                        // The vehicle's affection depends on its accumulated engine operating
                        // seconds, so the same job takes a different time as the vehicle ages.
                        retVal *= 1 + TheVehicle.TimeAffectionInfo.GetAffection(CurrentEngineOperatingSeconds);
                        if (timeType != Activity.ActivityTimeTypeEnum.ActivityDuration)
                        {
                            // Callers pass a remaining drilled length or 1 here, so for per-unit
                            // time bases the result covers the whole remaining amount.
                            retVal *= factor;
                        }
                    }
                    // With partial progress at the start, the time is scaled by
                    // (MaximumProductionDrillLengthPerWorkTurn - progress) / 100; if that member
                    // were 100 and progress 40, 1000 would become 600.
                    if (locInfo.Loc.StartInfo != null && locInfo.Loc.StartInfo.ActivityProgress != 0)
                    {
                        retVal = retVal * (MaximumProductionDrillLengthPerWorkTurn - locInfo.Loc.StartInfo.ActivityProgress) /
                            100;
                    }

                }
            }
            catch (Exception ex)
            {
                // The error is only written to the console; the method still returns whatever
                // retVal held at that point.
                Console.WriteLine(ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Only runs when a 3D engine exists. Reuses the first queued event of the same kind
        /// instead of adding a duplicate, so repeated calls before the queue is drained only
        /// overwrite its payload and IDs; a new event is stamped with the current simulation time.
        /// </summary>
        internal void Add3DEvent(SimEvent.SimEventEnum Event, double data, Guid id2 = default(Guid), Guid id3 = default(Guid))
        {
            if (Simulator.Instance.Does3DEngineExist)
            {
                SimEvent evt = null;
                int i;
                bool found = false;
                // Linear scan that stops at the first match; if none matches, evt is replaced by a
                // new event below.
                for (i = 0; i < SimEvents.Count && !found; i++)
                {
                    evt = (SimEvent)SimEvents[i];
                    if (evt.Event == Event)
                    {
                        found = true;
                    }
                }
                if (!found)
                {
                    evt = new SimEvent(SimEvent.EventTypeEnum.OneVehicle, Event, ID, Simulator.Instance.CurrentSimulationTime);
                    // Putting BreakInRigMotion at index 0 lets it be handled before every other
                    // queued event.
                    if (Event == SimEvent.SimEventEnum.BreakInRigMotion)
                    {
                        // break is the highest priority event. Should be at position 0.
                        SimEvents.Insert(0, evt);
                    }
                    else
                    {
                        SimEvents.Add(evt);
                    }
                }
                switch (Event)
                {
                    // These two kinds carry their value in the integer Data2 field instead of
                    // Data.
                    case SimEvent.SimEventEnum.HideObject:
                    case SimEvent.SimEventEnum.RockGetsVisible:
                        {
                            // The cast truncates toward zero, so 2.9 is stored as 2.
                            evt.Data2 = (int)data;
                            break;
                        }
                    default:
                        {
                            evt.Data = data;
                            break;
                        }
                }
                // When the IDs aren't passed they are Guid.Empty, which also clears IDs left on a
                // reused event.
                evt.ID2 = id2;
                evt.ID3 = id3;
            }
        }

        /// <summary>
        /// Picks the location a 3D event should name. For a development location it returns the end
        /// of its section away from the other location: when the section's first connected station
        /// is the other location's ID the section's EndLoc is used, else its StartLoc. Destination
        /// selects whether loc2 or loc1 is mapped; a non-development location is returned
        /// unchanged. ThisSection and ConnectedStations must be set.
        /// </summary>
        private BaseLocation GetLocationIDfor3DEvent(bool Destination, BaseLocation loc1, BaseLocation loc2)
        {
            if (Destination)
            {
                if (loc2 is DevelopmentLocation)
                {
                    MineSection ms = ((DevelopmentLocation)loc2).ThisSection;
                    if (ms.ConnectedStations[0] == loc1.ID)
                    {
                        return ms.EndLoc;
                    }
                    else
                    {
                        return ms.StartLoc;
                    }
                }
                else
                {
                    return loc2;
                }
            }
            else
            {
                if (loc1 is DevelopmentLocation)
                {
                    MineSection ms = ((DevelopmentLocation)loc1).ThisSection;
                    if (ms.ConnectedStations[0] == loc2.ID)
                    {
                        return ms.EndLoc;
                    }
                    else
                    {
                        return ms.StartLoc;
                    }
                }
                else
                {
                    return loc1;
                }
            }
        }

        /// <summary>
        /// Base work only handles interaction with another vehicle: start the activity, travel
        /// there, prepare, then perform for the precalculated time. Travel must come before
        /// preparation, and the activity is only performed once preparation time has run out and
        /// work remains.
        /// </summary>
        protected virtual void Work()
        {
            if (WorkLocation.Activity.TheActivity.Type == ActivityTypeEnum.InteractionWithOtherVehicle)
            {
                WorkLocation.Loc.BeginActivity(false, ID, null);
                TravelToWorkLocation(); // Travel if not already at the work location
                PerformPreparation(workLocation.Activity, workLocation.Loc.ActivityCycleStatus);
                if (this.HasStillWork() && this.PreparationTimeLeft == 0)
                {
                    double totWorkTime = this.GetPrecalculatedWorkTime(WorkLocation).WorkTime;
                    // Only the int.MaxValue setting for MinimumWorkTimeBeforeShiftEnd is handled
                    // here; finite minimums are checked earlier by CheckWorkRules.
                    if (TheVehicle.WorkRules != null && TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue &&
                        totWorkTime > this.TimeUntilShiftEnd)
                    {
                        // The vehicle will have to wait until next shift starts!
                        WorkLocation.Loc.AllowInteruption = false;
                    }
                    // The same precalculated time is passed as both time arguments.
                    WorkLocation.Loc.PerformActivity(this, totWorkTime, totWorkTime, ID, true);
                    // Dropping the cached entry makes the next job at this location get a freshly
                    // calculated time.
                    PrecalculatedWorkTimes.Remove(WorkLocation.Loc.ID);
                }
            }
        }

        /// <summary>
        /// Hook for subclasses; the base vehicle does nothing here.
        /// </summary>
        protected virtual void VehicleSpecificWork()
        {
        }

        /// <summary>
        /// The base vehicle always allows its specific work to stop.
        /// </summary>
        protected virtual bool StopVehicleSpecificWork()
        {
            return true;
        }

        /// <summary>
        /// Only PerformTask signals act, and only on an idle vehicle, by ordering the idle wait to
        /// release it; every other signal or state is ignored.
        /// </summary>
        protected virtual void TimeScheduleCallback(TimeScheduleProcess.SignalType type)
        {
            switch (type)
            {
                case TimeScheduleProcess.SignalType.PerformTask:
                    {
                        if (this.State == ObjectStateEnum.Idle)
                        {
                            IdleOL.Order();
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// If the vehicle is mid-job it finishes the job first, and the EndDateReached flag is
        /// checked later. A vehicle waiting at the face for its precheck leaves the wait.
        /// </summary>
        private void EndDateReachedCallback(object temp)
        {
            // The flag is set before the process is woken, so the resumed logic sees that the end
            // date has been reached.
            this.EndDateReached = true;
            // A vehicle with no work location, already travelling after a shift break, or idle is
            // released at once; a vehicle in any other state keeps working and checks the flag
            // later.
            if (WorkLocation == null || this.State == ObjectStateEnum.TravellingAfterWorkShiftShouldBreak || this.State == ObjectStateEnum.Idle)
            {
                // If working we're already shall finish job. Otherwise, end shift.
                IdleOL.Order();
            }
            else if (this.State == ObjectStateEnum.WaitForLocationPrecheck)
            {
                // Releasing the precheck wait lets the vehicle continue and react to
                // EndDateReached.
                WorkLocation.Loc.EndWaitForPrecheckActivity(this);
            }
        }

        // checkPM is set false if a vehicle stops at a repair location
        internal bool ShallBreak(bool checkPM = false)
        {
            checkPM = true;    // Just for the moment to check ideas
            // Returns true when any queued next state is a shift break, send, repair or
            // maintenance state, or waiting for maintenance when checkPM is set; an empty queue
            // returns false.
            if (NextState.Count > 0)
            {
                if (NextState.Contains(ObjectStateEnum.WorkShiftShouldBreak) ||
                    NextState.Contains(ObjectStateEnum.ToBeSent) ||
                    NextState.Contains(ObjectStateEnum.InRepair) ||
                    NextState.Contains(ObjectStateEnum.InMaintenance) ||
                    (checkPM && NextState.Contains(ObjectStateEnum.WaitingForMaintenance)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Callback of the advanced availability changer. A value below
        /// MaximumProductionDrillLengthPerWorkTurn creates and starts an availability process if
        /// none exists; a value equal to it stops and drops the process. A change between two lower
        /// values while a process already runs leaves that process untouched.
        /// </summary>
        private void AdvancedGeneralAvailabilityChanged(int newValue)
        {
            // must be enabled
            if (newValue < MaximumProductionDrillLengthPerWorkTurn && GeneralAvailabilityLogic == null)
            {
                // Add logic
                GeneralAvailabilityData gad = new GeneralAvailabilityData();
                gad.Availability = newValue;
                // GeneralAvailablityChanged is the callback the new process reports changes to.
                GeneralAvailabilityLogic = new GeneralAvailabilityProcess(gad, GeneralAvailablityChanged);
                GeneralAvailabilityLogic.Continue();
            }
            else if (newValue == MaximumProductionDrillLengthPerWorkTurn && GeneralAvailabilityLogic != null)
            {
                // Remove logic
                GeneralAvailabilityLogic.Terminate();
                // Clearing the reference lets a later drop below the maximum create a fresh
                // process.
                GeneralAvailabilityLogic = null;
            }
        }
        /// <summary>
        /// Starts from the vehicle's fixed general availability; if advanced availability is
        /// enabled, its changer process is started and its current value replaces the fixed one. At
        /// the maximum value no availability process is kept; below it one is created if missing,
        /// and any remaining process is continued.
        /// </summary>
        private void InitAndStartGeneralAvailability()
        {
            // 2 possible logics
            int availability = TheVehicle.GeneralAvailability;
            if (TheVehicle.AdvancedGeneralAvailabilityData != null && TheVehicle.AdvancedGeneralAvailabilityData.Enable)
            {
                // this logic has the highest priority
                this.AdvancedGeneralAvailabilityProcess = new GeneralAvailabilityChangerProcess(TheVehicle.AdvancedGeneralAvailabilityData);
                this.AdvancedGeneralAvailabilityProcess.Callback = AdvancedGeneralAvailabilityChanged;
                this.AdvancedGeneralAvailabilityProcess.UnTerminate();
                this.AdvancedGeneralAvailabilityProcess.Activate();
                // Read after Activate, so the changer's current value overrides
                // TheVehicle.GeneralAvailability.
                availability = this.AdvancedGeneralAvailabilityProcess.GetCurrentGeneralAvailability();
            }
            if (availability == MaximumProductionDrillLengthPerWorkTurn)
            {
                if (GeneralAvailabilityLogic != null)
                {
                    GeneralAvailabilityLogic.Terminate();
                }
                GeneralAvailabilityLogic = null;
            }
            else
            {
                GeneralAvailabilityData gad = new GeneralAvailabilityData();
                gad.Availability = availability;
                // An existing process is kept as it is; the new data object is only used when a
                // process has to be created.
                if (GeneralAvailabilityLogic == null)
                {
                    GeneralAvailabilityLogic = new GeneralAvailabilityProcess(gad, GeneralAvailablityChanged);
                }
            }
            if (GeneralAvailabilityLogic != null)
            {
                // Continue is called both for a process created just above and for one that
                // already existed.
                GeneralAvailabilityLogic.Continue();
            }
        }

        /// <summary>
        /// Stops each helper process this vehicle owns, skipping any that were never created.
        /// </summary>
        private void TerminateMyProcesses()
        {
            if (PMscheduleProcess != null)
            {
                PMscheduleProcess.Terminate();
            }
            if (this.MechanicalAvailabilityProcess != null)
            {
                this.MechanicalAvailabilityProcess.terminate();
            }
            if (this.GeneralAvailabilityLogic != null)
            {
                this.GeneralAvailabilityLogic.Terminate();
            }
            if (WorkTimeScheduleProcess != null)
            {
                this.WorkTimeScheduleProcess.terminate();
            }
            if (WaitUntilEnd != null)
            {
                ((CProcess)this.WaitUntilEnd).terminate();
            }
        }

        /// <summary>
        /// Same scaling as CalculateWorkTimeAtFace without the face-profile key or the
        /// partial-progress step. A null times list leaves the -1 start value to be scaled. The
        /// cast throws if the location isn't an IProductionLocation.
        /// </summary>
        internal double CalculateWorkTimeAtProduction(WorkLocationInfo locInfo, DistributionInfoList times, double factor, bool overrideActivitySetting, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum timeType)
        {
            double retVal = -1;

            if (locInfo.Activity != locInfo.Loc.CurrentActivityStatus || locInfo.Loc.CurrentActivityOngoing == false)
            {
                IProductionLocation prodLoc = (IProductionLocation)locInfo.Loc;
                // When we use CurrentActivityStatus of locInfo.Loc, CurrentActivityOngoing is true.
                ActivityStatus actStat = locInfo.Activity;
                actStat.ActivityPhaseDoneCallback = new ActivityStatus.ActivityDoneDelegate(CurrentActivityDone);
                // A null times list skips the draw; the later multiplications then act on -1.
                if (times != null)
                {
                    retVal = DistributionStatus.GetNextValue(times, Guid.Empty);
                }
                if (locInfo.Loc.RockProperty != null)
                {
                    retVal *= 1 + locInfo.Loc.RockProperty.GetAffectionValue(locInfo.Activity.TheActivity.Type,
                        locInfo.Activity.TheActivity.ActivityTypeID);
                }
                retVal *= 1 + TheVehicle.TimeAffectionInfo.GetAffection(CurrentEngineOperatingSeconds);
                if (timeType != Activity.ActivityTimeTypeEnum.ActivityDuration)
                {
                    retVal *= factor;
                }
            }
            // Every negative result, including the -1 from a skipped calculation, becomes 0, so
            // callers of this method never get a negative time.
            if (retVal < 0)
            {
                retVal = 0;
            }
            return retVal;
        }

        /// <summary>
        /// Writes one status line; any write error is swallowed so debug output can't stop the
        /// simulation.
        /// </summary>
        internal void PrintDebugInfo(StreamWriter sw)
        {
            try
            {
                sw.WriteLine(String.Format("Vehicle: {0}. Current state:{1}; Last state change time (sec):{2}", this.TheVehicle.Name, State, LastStatisticsTime));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Chooses how a job's time is computed. Production locations use the vehicle's drilling
        /// times for the current phase scaled by the drilled length not yet worked at; interaction
        /// activities use the matching user-defined activity; all other activities use the
        /// vehicle's general ActivityTimes with factor 1. extraInfo is always null here.
        /// </summary>
        protected virtual double CalculateWorkTime(WorkLocationInfo locInfo, out object extraInfo)
        {
            double retVal;
            extraInfo = null;

            // 0 is returned for a production location that already has an activity running.
            retVal = 0;
            if (locInfo.Production)
            {
                if (!(locInfo.Loc.CurrentActivityOngoing))
                {
                    double drilledLengthAtFace = ((IProductionLocation)locInfo.Loc).DrilledLengthNotWorkedAt;
                    // The vehicle must have a drilling entry matching this activity type and type
                    // ID, since its times are indexed on the next line.
                    SyvoLia.Baseclasses.ActivityInfo ainfo = TheVehicle.ActivityInfoList.Find(ActivityCategoryEnum.Drilling, locInfo.Activity.TheActivity.Type, locInfo.Activity.TheActivity.ActivityTypeID);
                    // CurrentPhase is 1-based: phase 1 reads element 0 of ActivityTimes.
                    retVal = CalculateWorkTimeAtProduction(locInfo, ainfo.ActivityTimes[locInfo.Activity.CurrentPhase - 1], drilledLengthAtFace, false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                }
            }
            else
            {
                switch (locInfo.Activity.TheActivity.Type)
                {
                    case ActivityTypeEnum.InteractionWithOtherVehicle:
                        {
                            DistributionInfoList times = null;
                            SyvoLia.Baseclasses.ActivityInfoForUserActivity actInfo = null;
                            SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum timeType = SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.LocationTime;
                            if (TheVehicle.UserDefinedActivities != null)
                            {
                                // Takes the first user-defined activity with this type ID; with no
                                // match, times stays null and the time type stays LocationTime.
                                actInfo = TheVehicle.UserDefinedActivities.Find(
                                    delegate(SyvoLia.Baseclasses.ActivityInfoForUserActivity a)
                                    {
                                        return a.TypeID == locInfo.Activity.TheActivity.ActivityTypeID;
                                    }
                                );
                                if (actInfo != null)
                                {
                                    times = actInfo.ActivityTimes;
                                    timeType = actInfo.TimeType;
                                }
                            }
                            // A factor of 1 leaves the drawn time unchanged outside development
                            // locations.
                            double factor = 1;                            
                            if (locInfo.Loc.Type == BaseLocation.LocationTypeEnum.Development)
                            {
                                // The remaining drilled length for this activity becomes the
                                // multiplier, e.g. 30 per unit × 4 units = 120 when the time type
                                // isn't ActivityDuration.
                                factor = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);
                                retVal = CalculateWorkTimeAtFace(locInfo, times, factor, false, timeType);
                            }
                            else
                            {
                                retVal = CalculateWorkTimeAtFace(locInfo, times, factor, false, timeType);
                            }
                            break;
                        }
                    default:
                        {
                            // Returned directly, so this path can yield -1 from
                            // CalculateWorkTimeAtFace.
                            return CalculateWorkTimeAtFace(locInfo, TheVehicle.ActivityTimes, 1, false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                        }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns false when a job can't start without clashing with the schedule. Vehicles
        /// without a shift schedule, and reservation-only jobs, always pass. Without work rules the
        /// vehicle must reach the location before the next break. With minimums set, the job must
        /// leave at least a minimum working slot before the break, before the shift end, and before
        /// any planned non-available period of the location or the vehicle.
        /// </summary>
        protected virtual bool CheckWorkRules(WorkLocationInfo locInfo)
        {
            if (this.ShiftSchedule != null)
            {
                if (locInfo.ReservationOnly)
                {
                    return true;    // Reservation only machines are not dependent on the work start / end
                }
                WorkTimeInfo wti = GetPrecalculatedWorkTime(locInfo);
                if (TheVehicle.WorkRules == null)
                {
                    // Example: break in 1800 s, travel 600 s gives 1200 s left, which passes;
                    // travel of 1800 s gives 0 and fails.
                    double tb = TimeUntilNextBreak - wti.TimeToGetToWorkPlace;
                    if (tb <= 0)
                    {
                        return false;
                    }
                }
                else
                {
                    if (TheVehicle.WorkRules.MinimumWorkTimeBeforeBreak > 0 ||
                        TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd > 0)
                    {
                        // Skipped when the vehicle is already prepared at this same location, so
                        // an ongoing job isn't rejected again.
                        if (workLocation != locInfo || PreparationState != PreparationStateEnum.Done)
                        {
                            // extra check to allow switch activity/location
                            double timer = -1;
                            double min = 0;
                            double tb = TimeUntilNextBreak;
                            // d is the time the vehicle would have at the location before the
                            // break.
                            double d = tb - wti.TimeToGetToWorkPlace;

                            double ts = TimeUntilShiftEnd;

                            // The job time includes the planning mobilization time for the
                            // activity.
                            double workTime = wti.WorkTime + GetMobilizationTime(MobilizeEnum.PlanningTime, locInfo.Activity);
                            // e is how far the job would run past the break; positive means it
                            // doesn't fit.
                            double e = workTime - d;

                            // min is the smaller of the rule's minimum and the whole job: rule
                            // 1800 with job 1200 gives 1200; rule 900 with job 3000 gives 900.
                            min = TheVehicle.WorkRules.MinimumWorkTimeBeforeBreak < workTime ? 
                                TheVehicle.WorkRules.MinimumWorkTimeBeforeBreak :
                                (wti.WorkTime + GetMobilizationTime(MobilizeEnum.PlanningTime, locInfo.Activity));

                            // Fails when not even the minimum slot fits: min 900, d 600 gives
                            // false.
                            if (min >= d)
                            {
                                return false;
                            }

                            // Example: job 3000, d 2500 gives e = 500, which is above 0 and below
                            // min 900, so the job would overrun the break by less than a minimum
                            // slot.
                            if (e > 0 && e < min)
                            {
                                // A job shorter than twice the minimum can't be split into two
                                // slots of at least the minimum, so it is refused.
                                if (workTime < min * 2)
                                {
                                    return false;
                                }
                                else if (this.TimeUntilNextEarlyBreak == tb)
                                {
                                    // The vehicle will have to wait until next break starts
                                    timer = min - e;
                                }
                                else
                                {
                                    // xx is the work left after one minimum slot; if the early
                                    // break comes within it, the job is capped there. Example: job
                                    // 3000, min 900 gives xx 2100; an early break in 1500 s sets
                                    // the cap to 2100.
                                    double xx = workTime - min;
                                    if (this.TimeUntilNextEarlyBreak <= xx)
                                    {
                                        wti.MaxWorkTimeBeforeBreak = xx;
                                    }
                                    else
                                    {
                                        // The vehicle will have to wait until next break starts
                                        timer = tb - min;
                                    }
                                }
                                // A positive timer means the vehicle has to wait before it starts.
                                if (timer > 0)
                                {
                                    Simulator.Instance.GlobalWaitProcess.GetTriggerTime(this.ID, WAITIDENT_NEXTWENUPDATE);
                                }
                            }

                            // The shift-end check is repeated only when the shift ends at a
                            // different time from the break or has a different minimum; otherwise
                            // the break check above already covered it.
                            if (ts != tb || TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd != TheVehicle.WorkRules.MinimumWorkTimeBeforeBreak)
                            {
                                // S = shift, B = break
                                // Possible configurations:
                                // STARTS - S1 - B1 - B2 - S1 - Z - ENDS:   breaks not important, don't have to do anything!

                                // STARTS - B1 - S1 - B2 - S2 - ENDS:       break 1 not important, break 2 problem
                                // STARTS - B1 - S1 - B2 - Z -> ENDS:       break 1 not important, break 2 could be problem if work is long

                                // STARTS - B1 - B2 - S1 - B3 - ENDS:       break 1 & 2 not important, break 3 and shift end problem
                                // STARTS - B1 - B2 - S1 - Y - B3 - ENDS:   break 1, 2 not important, break 3 and shift end problem if work is long
                                // STARTS - B1 - B2 - S1 - B3 - Z > ENDS:   break 1, 2 not important, break 3 problem

                                d = ts - wti.TimeToGetToWorkPlace;

                                // Same choice of minimum slot as for the break, using the
                                // shift-end minimum.
                                min = TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd < workTime ?
                                    TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd :
                                    (wti.WorkTime + GetMobilizationTime(MobilizeEnum.PlanningTime, locInfo.Activity));

                                // Example: shift ends in 1000 s, travel 400 s gives d = 600; a
                                // minimum of 900 fails.
                                if (min >= d)
                                {
                                    return false;
                                }

                                // The overrun is recomputed against the shift-end window.
                                e = workTime - d;
                                if (e > 0 && e < min)
                                {
                                    // Same rule as for breaks: a job needing less than two minimum
                                    // slots isn't split across the shift end.
                                    if (workTime < min * 2)
                                    {
                                        return false;
                                    }
                                    else if (TimeUntilNextEarlyShiftEnd == ts)
                                    {
                                        // The vehicle will have to wait until next break starts
                                        timer = min - e;
                                    }
                                    else
                                    {
                                        // As for breaks, the job is capped when the early shift
                                        // end comes within the work left after one minimum slot.
                                        double xx = workTime - min;
                                        if (TimeUntilNextEarlyShiftEnd <= xx)
                                        {
                                            wti.MaxWorkTimeBeforeBreak = xx;
                                        }
                                        else
                                        {
                                            // The vehicle will have to wait until next break starts
                                            timer = tb - min;
                                        }
                                    }
                                    if (timer > 0)
                                    {
                                        Simulator.Instance.GlobalWaitProcess.GetTriggerTime(this.ID, WAITIDENT_NEXTWENUPDATE);
                                    }
                                }
                            }

                            // Checked only when travel plus work would cross the location's next
                            // non-available start. Example: now 0, travel 300, work 2000, period
                            // starting at 1500 gives d = 1200; with a break minimum of 900 the job
                            // may start.
                            if (locInfo.Loc.PlannedPeriodsNotAvailable != null &&
                                Simulator.Instance.CurrentSimulationTime + wti.WorkTime + wti.TimeToGetToWorkPlace > locInfo.Loc.NextNonAvailableInfo.NextNonAvailableStartTime)
                            {
                                // d is the time left at the location before its non-available
                                // period begins.
                                d = locInfo.Loc.NextNonAvailableInfo.NextNonAvailableStartTime -
                                    Simulator.Instance.CurrentSimulationTime - wti.TimeToGetToWorkPlace;

                                min = TheVehicle.WorkRules.MinimumWorkTimeBeforeBreak < (wti.WorkTime + GetMobilizationTime(MobilizeEnum.PlanningTime, locInfo.Activity)) ?
                                    TheVehicle.WorkRules.MinimumWorkTimeBeforeBreak :
                                    (wti.WorkTime + GetMobilizationTime(MobilizeEnum.PlanningTime, locInfo.Activity));

                                if (min >= d)
                                {
                                    return false;
                                }
                            }
                            // Same check against the vehicle's own planned non-available period,
                            // which also requires NextNonAvailableInfo to be set.
                            if (this.TheVehicle.PlannedPeriodsNotAvailable != null &&
                                NextNonAvailableInfo != null &&
                                Simulator.Instance.CurrentSimulationTime + wti.WorkTime + wti.TimeToGetToWorkPlace > NextNonAvailableInfo.NextNonAvailableStartTime)
                            {
                                d = NextNonAvailableInfo.NextNonAvailableStartTime -
                                    Simulator.Instance.CurrentSimulationTime - wti.TimeToGetToWorkPlace;

                                min = TheVehicle.WorkRules.MinimumWorkTimeBeforeBreak < (wti.WorkTime + GetMobilizationTime(MobilizeEnum.PlanningTime, locInfo.Activity)) ?
                                    TheVehicle.WorkRules.MinimumWorkTimeBeforeBreak :
                                    (wti.WorkTime + GetMobilizationTime(MobilizeEnum.PlanningTime, locInfo.Activity));

                                if (min >= d)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            // Reached when no rule refused the job.
            return true;
        }

        private DateTime[] GetNextNonAvailablePeriod(DateTime now)
        {
            // The returned times come from the vehicle's planned non-available status for the
            // given moment.
            return this.PlannedPeriodsNotAvailableStatus.GetNextAppointmentTime(now);
        }

        /// <summary>
        /// Stores the period's times passed in obj. A working vehicle switches straight to the
        /// shift-break state; otherwise the break is queued in NextState, where ShallBreak finds
        /// it.
        /// </summary>
        private void NonAvailablePeriodStarts(object obj)
        {
            this.BrokenIsNonAvailablePeriod = (DateTime[])obj;
            if (this.IsCurrentlyWorking == true)
            {
                this.ChangeState(ObjectStateEnum.WorkShiftShouldBreak, false);
            }
            else
            {
                this.NextState.Add(ObjectStateEnum.WorkShiftShouldBreak);
            }
        }

        /// <summary>
        /// Travels only when the vehicle isn't already at the work location; WorkPhase is set to
        /// AtWorkLoc in both cases.
        /// </summary>
        internal void TravelToWorkLocation()
        {
            if (CurrentLocation != WorkLocation.Loc)
            {
                // Now we are ready to start an action
                WorkLocation.Loc.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;
                // Travel holds this process until arrival, so for the whole trip the cycle status
                // shows the trip's start time as the moment it may be aborted.
                this.Travel((BaseLocation)this.WorkLocation.Loc, null, false);
                // -1 is set after arrival, once the trip can no longer be aborted.
                WorkLocation.Loc.ActivityCycleStatus.CanAbortAtThisTime = -1;
            }
            WorkPhase = WorkPhaseEnum.AtWorkLoc;
        }

        /// <summary>
        /// Moves over Distance with a three-phase profile: change speed to maxSpeed, cruise, then
        /// brake to 0 unless travel continues. The process is held for each phase unless
        /// OnlyCalculate; the total time is returned. Example: speed 0, max 5 m/s, acceleration and
        /// deceleration 1 m/s², 100 m gives phases of 5 s/12.5 m, 15 s/75 m and 5 s/12.5 m, 25 s in
        /// all.
        /// </summary>
        protected double Travel(double maxSpeed, double Distance, bool shallContinueToTravel, bool OnlyCalculate, bool AnimationExist)
        {
            double retVal;
            double endSpeed;
            double newSpeed;
            bool hasToDecelerate;  // true when accelerating, false when decelerating

            endSpeed = 0;
            newSpeed = maxSpeed;
            hasToDecelerate = true;
            // At or above maxSpeed the first phase slows down; its distance is time × average
            // speed. Example: 8 m/s down to 5 at 1 m/s² takes 3 s and 19.5 m.
            if (CurrentSpeed >= maxSpeed)
            {
                TravelDistanceInfo.tPhase1 = (CurrentSpeed - maxSpeed) / TheVehicle.Deceleration;
                TravelDistanceInfo.dPhase1 = TravelDistanceInfo.tPhase1 * (CurrentSpeed + maxSpeed) / 2;
                hasToDecelerate = false;
            }
            else
            {
                TravelDistanceInfo.tPhase1 = (maxSpeed - CurrentSpeed) / TheVehicle.Acceleration;
                TravelDistanceInfo.dPhase1 = TravelDistanceInfo.tPhase1 * (maxSpeed + CurrentSpeed) / 2;
            }
            // When travel continues, no braking phase is planned, so the vehicle carries its speed
            // into the next segment.
            if (shallContinueToTravel)
            {
                TravelDistanceInfo.tPhase3 = TravelDistanceInfo.dPhase3 = 0;
                TravelDistanceInfo.dPhase3 = 0;
            }
            else
            {
                // Braking from maxSpeed to standstill: 5 m/s at 1 m/s² takes 5 s and covers 12.5
                // m.
                TravelDistanceInfo.tPhase3 = maxSpeed / TheVehicle.Deceleration;
                TravelDistanceInfo.dPhase3 = TravelDistanceInfo.tPhase3 * maxSpeed / 2;
            }
            // The speed-change and braking phases don't fit, so there is no cruise phase and
            // maxSpeed isn't reached.
            if (TravelDistanceInfo.dPhase1 + TravelDistanceInfo.dPhase3 > Distance)
            {
                TravelDistanceInfo.tPhase2 = TravelDistanceInfo.dPhase2 = 0;

                // With no braking phase the whole distance is one ramp from the current speed,
                // using v² = v0² ± 2·a·d. Example: from 0 at 1 m/s² over 8 m, the end speed is 4
                // m/s.
                if (TravelDistanceInfo.dPhase3 == 0)
                {
                    // Current move does not end with a deceleration phase
                    if (hasToDecelerate)
                    {
                        endSpeed = Math.Sqrt(2 * TheVehicle.Acceleration * Distance + CurrentSpeed * CurrentSpeed);
                    }
                    else
                    {
                        endSpeed = Math.Sqrt(CurrentSpeed * CurrentSpeed - 2 * TheVehicle.Deceleration * Distance);
                        // The end speed is capped at maxSpeed.
                        if (endSpeed > maxSpeed)
                        {
                            endSpeed = maxSpeed;
                        }
                    }
                    newSpeed = endSpeed;
                    if (endSpeed == 0 || Distance == 0)
                    {
                        TravelDistanceInfo.tPhase1 = 0;
                    }
                    else
                    {
                        // Time from the average speed: 2 × 8 / (4 + 0) = 4 s in the example above.
                        TravelDistanceInfo.tPhase1 = 2 * Distance / (endSpeed + CurrentSpeed);
                    }
                }
                else
                {
                    // The distance is shared between the ramps in the ratio of their full lengths.
                    // Example: both 12.5 m and distance 20 give ratio 1, so 10 m each.
                    double distanceRatio = TravelDistanceInfo.dPhase1 / TravelDistanceInfo.dPhase3;

                    TravelDistanceInfo.dPhase1 = Distance / (1 + 1 / distanceRatio);
                    TravelDistanceInfo.dPhase3 = Distance - TravelDistanceInfo.dPhase1;
                    // Calculate final speed       
                    // phase 1 - acceleration
                    if (hasToDecelerate)
                    {
                        // Peak speed reached after the shortened first ramp: √(2 × 1 × 10 + 0) ≈
                        // 4.47 m/s.
                        newSpeed = Math.Sqrt(2 * TheVehicle.Acceleration * TravelDistanceInfo.dPhase1 + CurrentSpeed * CurrentSpeed);
                    }
                    else
                    {
                        newSpeed = Math.Sqrt((CurrentSpeed * CurrentSpeed) - 2 * TheVehicle.Deceleration * TravelDistanceInfo.dPhase1);
                    }
                    // phase 3 - deceleration
                    if (shallContinueToTravel)
                    {
                        endSpeed = newSpeed;
                    }
                    else
                    {
                        endSpeed = 0;
                    }
                    // A peak of 0 or one equal to the current speed gives no usable first ramp, so
                    // only the braking phase is timed.
                    if (newSpeed == 0 || newSpeed == CurrentSpeed)
                    {
                        // Move is just too short to calculate for acc/dec phase.
                        TravelDistanceInfo.tPhase1 = TravelDistanceInfo.tPhase3 = 0;
                        if (!shallContinueToTravel)
                        {
                            TravelDistanceInfo.tPhase3 = TravelDistanceInfo.dPhase3 / ((newSpeed + endSpeed) / 2);
                        }
                    }
                    else
                    {
                        // Calculate phase 1 - using average speed        
                        if (hasToDecelerate)
                        {
                            // Phase time is distance over average speed: 10 / ((4.47 + 0) / 2) ≈
                            // 4.47 s.
                            TravelDistanceInfo.tPhase1 = TravelDistanceInfo.dPhase1 / ((newSpeed + CurrentSpeed) / 2);
                        }
                        else
                        {
                            TravelDistanceInfo.tPhase1 = TravelDistanceInfo.dPhase1 / ((CurrentSpeed + newSpeed) / 2);
                        }
                        // Calculate phase 3 - using average speed
                        TravelDistanceInfo.tPhase3 = TravelDistanceInfo.dPhase3 / ((newSpeed + endSpeed) / 2);
                    }

                }
            }
            else
            {
                // Phase 1 & 3 fits in the distance, two phase scenario, constant speed in phase 2
                TravelDistanceInfo.dPhase2 = Distance - (TravelDistanceInfo.dPhase1 + TravelDistanceInfo.dPhase3);
                // Cruise time is the leftover distance at maxSpeed: 75 m / 5 m/s = 15 s.
                TravelDistanceInfo.tPhase2 = TravelDistanceInfo.dPhase2 / maxSpeed;
                endSpeed = maxSpeed;
            }

            // A stopping move always ends at 0, whatever the branches above computed.
            if (shallContinueToTravel == false)
            {
                endSpeed = 0;
            }

            // With OnlyCalculate nothing is held and no distance is counted, but
            // TravelDistanceInfo and CurrentSpeed are still overwritten.
            if (!OnlyCalculate)
            {
                if (AnimationExist)
                {
                    // Each phase is recorded (distance so far, current time, start and end speed)
                    // before its hold, so GetCurrentDistanceFromStartLoc can interpolate during
                    // the hold; the final None record marks arrival at the full distance.
                    TravelDistanceInfo.SetInfo(TravelInfo.PhaseEnum.Acc, 0, SimCore.Scheduler.scheduler().CurrentTime(), CurrentSpeed, newSpeed, hasToDecelerate);
                    if (TravelDistanceInfo.tPhase1 != 0)
                        this.Hold(TravelDistanceInfo.tPhase1);
                    TravelDistanceInfo.SetInfo(TravelInfo.PhaseEnum.ConstantSpeed, TravelDistanceInfo.dPhase1, SimCore.Scheduler.scheduler().CurrentTime(), newSpeed, newSpeed, false);
                    if (TravelDistanceInfo.tPhase2 != 0)
                        this.Hold(TravelDistanceInfo.tPhase2);
                    TravelDistanceInfo.SetInfo(TravelInfo.PhaseEnum.Dec, TravelDistanceInfo.dPhase1 + TravelDistanceInfo.dPhase2, SimCore.Scheduler.scheduler().CurrentTime(), newSpeed, endSpeed, false);
                    if (TravelDistanceInfo.tPhase3 != 0)
                        this.Hold(TravelDistanceInfo.tPhase3);
                    TravelDistanceInfo.SetInfo(TravelInfo.PhaseEnum.None, TravelDistanceInfo.dPhase1 + TravelDistanceInfo.dPhase2 + TravelDistanceInfo.dPhase3, SimCore.Scheduler.scheduler().CurrentTime(), 0, 0, false);

                }
                else
                {
                    // Without animation one constant-speed record is written and the phases are
                    // simply held one after another.
                    TravelDistanceInfo.SetInfo(TravelInfo.PhaseEnum.ConstantSpeed, 0, SimCore.Scheduler.scheduler().CurrentTime(), maxSpeed, endSpeed, false);
                    if (TravelDistanceInfo.tPhase1 != 0)
                        this.Hold(TravelDistanceInfo.tPhase1);
                    if (TravelDistanceInfo.tPhase2 != 0)
                        this.Hold(TravelDistanceInfo.tPhase2);
                    if (TravelDistanceInfo.tPhase3 != 0)
                        this.Hold(TravelDistanceInfo.tPhase3);
                }
            }
            // The next Travel call starts from this speed.
            CurrentSpeed = endSpeed;
            if (!OnlyCalculate)
            {
                // Only real moves count toward the vehicle's travelled-metre statistics.
                TheVehicle.StatisticTravelledMeters += Distance;
            }
            // The total time is returned even when only calculating, so it can be used as a travel
            // estimate.
            retVal = TravelDistanceInfo.tPhase1 + TravelDistanceInfo.tPhase2 + TravelDistanceInfo.tPhase3;
            return retVal;
        }

        /// <summary>
        /// Adds the time since the last sub-state change to the outgoing sub-state's bucket before
        /// switching. Example: last change at 100 s, now 160 s, so 60 s go to the old sub-state;
        /// the enum value indexes SubStatistics.
        /// </summary>
        internal void ChangeSubState(VehicleSubStateEnum newState)
        {
            double now = SimCore.Scheduler.scheduler().CurrentTime();
            double diff = now - LastSubStatisticsTime;
            TheVehicle.SubStatistics[(int)subState] += diff;
            LastSubStatisticsTime = now;
            subState = newState;
        }

        /// <summary>
        /// Distance from the start of the current move: the distance recorded at the start of the
        /// running phase plus the distance covered in it since then. When no time has passed since
        /// that record it returns 0 directly.
        /// </summary>
        protected double GetCurrentDistanceFromStartLoc()
        {
            double retVal = 0;
            double distDone = SimCore.Scheduler.scheduler().CurrentTime();

            // timeLeft is the time elapsed since the running phase was recorded.
            double timeLeft = distDone - TravelDistanceInfo.TimeRecorded;
            if (timeLeft == 0)
            {
                return 0;
            }
            double fraction = 0;
            double newSpeed = 0;
            switch (TravelDistanceInfo.Phase)
            {
                case MineVehicleProcess.TravelInfo.PhaseEnum.Acc:
                    {
                        // The speed is interpolated linearly over the first phase and the distance
                        // is taken with the trapezoid rule. Example: 0 to 4 m/s over 4 s, 2 s in,
                        // gives 2 m/s and 2 × (2 + 0) / 2 = 2 m.
                        fraction = timeLeft / TravelDistanceInfo.tPhase1;
                        if (TravelDistanceInfo.Acceleration)
                        {
                            newSpeed = (TravelDistanceInfo.EndSpeed -
                                TravelDistanceInfo.StartSpeed) * fraction +
                                TravelDistanceInfo.StartSpeed;
                        }
                        retVal = timeLeft * (newSpeed + TravelDistanceInfo.StartSpeed) / 2;
                        break;
                    }
                case MineVehicleProcess.TravelInfo.PhaseEnum.ConstantSpeed:
                    {
                        // At constant speed the distance is elapsed time × speed.
                        retVal = timeLeft * TravelDistanceInfo.StartSpeed;
                        break;
                    }
                case MineVehicleProcess.TravelInfo.PhaseEnum.Dec:
                    {
                        // The speed falls linearly over the braking phase. Example: 4 to 0 m/s
                        // over 4 s, 1 s in, gives 3 m/s and 1 × (4 + 3) / 2 = 3.5 m.
                        fraction = timeLeft / TravelDistanceInfo.tPhase3;
                        newSpeed = TravelDistanceInfo.StartSpeed -
                            (TravelDistanceInfo.StartSpeed -
                            TravelDistanceInfo.EndSpeed) * fraction;
                        retVal = timeLeft * (TravelDistanceInfo.StartSpeed + newSpeed) / 2;
                        break;
                    }
                case MineVehicleProcess.TravelInfo.PhaseEnum.None:
                    {
                        // Travel records this phase with speed 0, so nothing is added beyond the
                        // recorded total.
                        retVal = timeLeft * (newSpeed + TravelDistanceInfo.StartSpeed) / 2;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            // Adds the distance covered before the running phase began.
            retVal += TravelDistanceInfo.DistanceRecorded;
            return retVal;
        }

        public void SetNextState(ObjectStateEnum state)
        {
            // Queued states are read by ShallBreak to decide whether the vehicle should stop.
            NextState.Add(state);
        }

        private void LightVehicleDisturbanceTriggered()
        {
        }

        /// <summary>
        /// Copies the break and shift-end times from the current shift status; when the next break
        /// time is negative, the other three are set to -2 instead.
        /// </summary>
        private void SetNextBreakTimesFromLastEvent()
        {
            this.TimeUntilNextBreakFromLastEvent = this.CurrentShiftStatus.TimeUntilNextBreakFromLastEvent;
            if (this.TimeUntilNextBreakFromLastEvent >= 0)
            {
                this.TimeWhenNextShiftEndFromLastEvent = this.CurrentShiftStatus.TimeUntilShiftEndFromLastEvent;
                this.TimeUntilNextEarlyBreakFromLastEvent = this.CurrentShiftStatus.TimeUntilNextEarlyBreakFromLastEvent;
                this.TimeWhenNextEarlyShiftEndFromLastEvent = this.CurrentShiftStatus.TimeUntilEarlyShiftEndFromLastEvent;
            }
            else
            {
                this.TimeWhenNextShiftEndFromLastEvent =
                    this.TimeUntilNextEarlyBreakFromLastEvent =
                    this.TimeWhenNextEarlyShiftEndFromLastEvent = -2;
            }
        }

        /// <summary>
        /// Converts the seconds to hours and adds each per-hour rate × hours to the running totals,
        /// creating the totals object on first use. Example: 1800 s is 0.5 h, so a fuel rate of 20
        /// per hour adds 10.
        /// </summary>
        private void AddConsumablesAmounts(SyvoLia.Baseclasses.PeriodicStatisticsForConsumables ps, double secondsToAdd)
        {
            if (ps.ConsumedAmounts == null)
            {
                ps.ConsumedAmounts = new SyvoLia.Baseclasses.ConsumablesValues();
            }
            secondsToAdd = secondsToAdd / 3600;
            ps.ConsumedAmounts.DustGenerationPerWorkHour += this.TheVehicle.Consumables.DustGenerationPerWorkHour * secondsToAdd;
            ps.ConsumedAmounts.ElectricityConsumptionPerWorkHour += this.TheVehicle.Consumables.ElectricityConsumptionPerWorkHour * secondsToAdd;
            ps.ConsumedAmounts.FuelConsumptionPerWorkHour += this.TheVehicle.Consumables.FuelConsumptionPerWorkHour * secondsToAdd;
            ps.ConsumedAmounts.HeatGenerationPerWorkHour += this.TheVehicle.Consumables.HeatGenerationPerWorkHour * secondsToAdd;
            ps.ConsumedAmounts.NoiseGenerationPerWorkHour += this.TheVehicle.Consumables.NoiseGenerationPerWorkHour * secondsToAdd;
            ps.ConsumedAmounts.WaterConsumptionPerWorkHour += this.TheVehicle.Consumables.WaterConsumptionPerWorkHour * secondsToAdd;
            ps.ConsumedAmounts.VentilationConsumptionPerWorkHour += this.TheVehicle.Consumables.VentilationConsumptionPerWorkHour * secondsToAdd;
        }

        /// <summary>
        /// Registers this vehicle, which must be an ILoaderVehicle or the cast throws, as a loader
        /// for the activity when its cached work ID differs from the location's. The destination is
        /// read from the activity's location list or from the location. With a destination it
        /// starts the activity, copies the transport settings and returns true; without one it
        /// returns false after registering. With the same work ID only the rock reservation is
        /// repeated.
        /// </summary>
        protected bool InitLoadingTransportOperation(ActivityStatus actStat)
        {
            ILoaderVehicle me = (ILoaderVehicle)this;
            if (this.CachedWorkIdInformation != workLocation.Loc.WorkId)
            {
                actStat.LTStatus.LoadersWorking.Add((ILoaderVehicle)this);
                if (actStat.WorkLocationInfo != null)
                {
                    // Element 1 of the activity's location list is used as the destination.
                    me.LoadingTransportStatus.DestinationLocationForLoadingAndTransport = actStat.WorkLocationInfo[1];
                }
                else
                {
                    me.LoadingTransportStatus.DestinationLocationForLoadingAndTransport = this.WorkLocation.Loc.TransportDestination;
                }
                if (me.LoadingTransportStatus.DestinationLocationForLoadingAndTransport != null)
                {
                    WorkLocation.Loc.BeginActivity(false, ID, actStat);
                    me.LoadingTransportStatus.TransportAlternative = actStat.LTStatus.TransportAlternative;
                    me.LoadingTransportStatus.TransportMethod = actStat.CurrentTransportMethod;
                    me.LoadingTransportStatus.LoaderCheckpoint = actStat.LTStatus.LoaderCheckpoint;
                    // Rock at the destination is reserved here only when the activity needs no
                    // slave vehicles.
                    if (actStat.SlaveVehiclesNeeded == 0)
                    {
                        me.ReserveRockAtDestination();
                    }
                    return true;
                }
            }
            else
            {
                // The same work ID skips registration and the activity start and only repeats the
                // reservation step.
                if (actStat.SlaveVehiclesNeeded == 0)
                {
                    me.ReserveRockAtDestination();
                }
                return true;
            }
            return false;
        }
    }
}
