/*
 * Sets up a mining vehicle's simulation process and handles the callbacks that move it between
 * states. Init runs once at start: it may hold until a start date or an earliest start time, picks
 * a start location, and builds the availability, preventive maintenance, shift, schedule and
 * statistics helpers, wiring their callbacks back to methods here. Those callbacks, and the
 * vehicle's own logic, switch states through ChangeState, which books the time elapsed since
 * LastStatisticsTime to the state being left before storing the new one. OldState and OldTimeType
 * carry what the vehicle was doing across shift breaks so that a later WorkOn can resume it.
 * PerformPreparation holds for mobilization time, keeping NextMobilizeEvent and
 * PreparationTimeLeft across calls so that an interrupted preparation can continue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;
using System.Diagnostics;

namespace SyvoLia.Baseclasses
{
    // The base class for all mining vehicles

    public partial class MineVehicleProcess : CProcess, I3DObject, IResourceUser
    {
        /// <summary>
        /// Returns false only when the end date has already passed, throws when no start location
        /// can be found, and otherwise returns true. The holds near the top run before the rest of
        /// the setup, so the later steps read CurrentSimulationDate and CurrentSimulationTime after
        /// any wait.
        /// </summary>
        protected virtual bool Init()
        {
            SetName(ThreadName);
            if (TheVehicle.UseStartDate && TheVehicle.StartDate >= Simulator.Instance.SimulationStartDate)
            {
                //reset state to go on break,  so that we dont start to count breaktime
                ChangeState(ObjectStateEnum.GoToShiftBreakState);
                // The gap is converted to simulated seconds. For example, a start date two days
                // after the simulation start gives a hold of 172800 seconds, which is booked to
                // GoToShiftBreakState when the state changes back.
                Hold((TheVehicle.StartDate - Simulator.Instance.SimulationStartDate).TotalSeconds);
                ChangeState(ObjectStateEnum.Init);
            }



            if (TheVehicle.UseEndDate)
            {
                // The deadline is midnight after EndDate, so the vehicle keeps working through the
                // whole end day. With EndDate on the 10th at 00:00 and the current date on the 8th
                // at 12:00, the wait is 1.5 days, or 129600 seconds, before EndDateReachedCallback
                // fires under wait id 1.
                if (TheVehicle.EndDate.AddDays(1.0d) > Simulator.Instance.CurrentSimulationDate)
                {
                    Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.ID, 1, EndDateReachedCallback, 0, (TheVehicle.EndDate.AddDays(1.0d) - Simulator.Instance.CurrentSimulationDate).TotalSeconds);
                }
                else
                {
                    return false; //if vehicle already "End" dont start
                }
            }
            
            object startWorkAt;
            MineLocation tempFace;

            //Allocate the start location for the vehicle
            if (TheVehicle.StartSettings != null && TheVehicle.StartSettings.StartToWorkAt != Guid.Empty)
            {
               
               // The result is either a section or a location. A development section gives its
               // current face. Any other section type leaves tempFace null, so no lock is placed.
               startWorkAt =  Simulator.Instance.Layout.FindSectionOrLocation(TheVehicle.StartSettings.StartToWorkAt);
               tempFace = null;

               if (startWorkAt is MineSection)
               {
                   MineSection tempSec = startWorkAt as MineSection;
                   if (tempSec != null)
                   {
                       if (tempSec.Type == MineSection.SectionTypeEnum.Development)
                       {
                           tempFace = (tempSec as DevelopmentSectionData).GetCurrentFace();
                       }
                   }
               }
               else
               {
                   tempFace = startWorkAt as MineLocation;
               }

               if (tempFace != null)
               {
                    // Pairs this vehicle with the start face as a LockedToSpecificVehicle lock.
                    // HasStillWork later checks locks of this kind.
                    LockList.AddLock(this, new WorkLocationInfo(tempFace, null), LockInfo.LockTypeEnum.LockedToSpecificVehicle, LockInfo.LockSubTypeEnum.Any, false);
               }
            }


            // Applies only when DoNotStartWorkBefore is positive and still ahead. For example, a
            // value of 3600 with the current time at 0 holds for 3600 seconds in WaitForShift,
            // then returns to Init.
            if (TheVehicle.StartSettings != null &&
                    TheVehicle.StartSettings.DoNotStartWorkBefore > 0.0 &&
                    Simulator.Instance.CurrentSimulationTime < TheVehicle.StartSettings.DoNotStartWorkBefore)
            {
                ChangeState(ObjectStateEnum.WaitForShift);
                Hold(TheVehicle.StartSettings.DoNotStartWorkBefore - Simulator.Instance.CurrentSimulationTime);
                ChangeState(ObjectStateEnum.Init);
            }

          
            // VehicleHours is converted to seconds, so 1200 hours gives 4,320,000 seconds. The
            // availability and PM setup below receives this value truncated to int, which holds up
            // to about 596,523 hours.
            CurrentEngineOperatingSeconds = TheVehicle.VehicleHours * 3600.0;
            // The array gets one slot for each value of VehicleSubStateEnum and is replaced with
            // zeros on every Init.
            TheVehicle.SubStatistics = new double[Enum.GetValues(typeof(VehicleSubStateEnum)).Length];
            LastBreakState = ObjectStateEnum.GoToShiftBreakState; //init lastBreakState

            if (TheVehicle.StartSettings != null && TheVehicle.StartSettings.VehicleState != null)
            {
                // Runs after the hours and arrays above are set and before the availability
                // processes are built from CurrentEngineOperatingSeconds. Any value LoadState
                // writes there is therefore the one those processes start from.
                LoadState(TheVehicle.StartSettings.VehicleState, TheVehicle.StartSettings);
            }


            if (MTBFEnabled)
            { 
                if (TheVehicle.MechanicalAvailability != null && TheVehicle.MechanicalAvailability.IsActiveWithAvailability)
                {
                    // A positive TimeForRepair from the start settings is handed to the process as
                    // repair time still outstanding at start. Otherwise it starts with zero.
                    if (TheVehicle.StartSettings != null && TheVehicle.StartSettings.TimeForRepair > 0.0d)
                    {
                        mechanicalAvailabilityProcess = new AvailabilityProcess(this, TheVehicle.MechanicalAvailability, TheVehicle.StartSettings.TimeForRepair, (int)CurrentEngineOperatingSeconds);
                    }
                    else
                    {
                        mechanicalAvailabilityProcess = new AvailabilityProcess(this, TheVehicle.MechanicalAvailability, 0.0d, (int)CurrentEngineOperatingSeconds);
                    }
                    // Failure and repair events from the mechanical process are routed to
                    // MechanicalAvailabilityTriggered.
                    MechanicalAvailabilityProcess.AvailabilityEventCallback = MechanicalAvailabilityTriggered;
                }
            }

            // Micro availability is gated by the global vehicle setting, not by MTBFEnabled. It
            // always starts with no repair time outstanding.
            if (Simulator.Instance.Vehicles.MicroAvailabilitiesEnabled)
            {
                if (TheVehicle.MicroAvailability != null && TheVehicle.MicroAvailability.IsActiveWithAvailability)
                {
                    microAvailabilityProcess = new AvailabilityProcess(this, TheVehicle.MicroAvailability, 0.0d, (int)CurrentEngineOperatingSeconds);
                    MicroAvailabilityProcess.AvailabilityEventCallback = MicroAvailabilityTriggered;
                }
            }

            MineLocation currentLocationTemp;
            object startPosition;
            MineSection tempSection;
          
            MineLayout mineLayout = Simulator.Instance.Layout; 

            //Set the current idle location
            if (TheVehicle.IdleLocationID != Guid.Empty)
                IdleLocation = mineLayout.FindLocation(TheVehicle.IdleLocationID) as MineLocation;

            
            //Find current location, where vehicle is on/around
            BaseLocation loc =null;
            // A start section gives its StartLoc when that location is available in the layout,
            // else its EndLoc, else nothing. A start location is used directly.
            if (TheVehicle.StartSettings != null && TheVehicle.StartSettings.StartPositionID != Guid.Empty)
            {
                startPosition= mineLayout.FindSectionOrLocation(TheVehicle.StartSettings.StartPositionID);

                if (startPosition is MineSection)
                {
                    tempSection = startPosition as MineSection;
                    if (tempSection != null)
                    {
                        if (tempSection.StartLoc.AvailableInLayout)
                            loc = tempSection.StartLoc;
                        else if (tempSection.EndLoc.AvailableInLayout)
                            loc = tempSection.EndLoc;
                    }
                }
                else
                {
                    loc = startPosition as MineLocation;
                }
            }



            // Fallback order when no start position resolved: the idle location, then a workshop,
            // then a recipient, then any location. The exception is thrown only when all of them
            // are missing.
            if (loc == null)
            {
                loc = IdleLocation;
                if (loc == null)
                {
                    loc = mineLayout.FindLocation(BaseLocation.LocationTypeEnum.WorkShop, null, true);
                }
                if (loc == null)
                {
                    loc = mineLayout.FindLocation(BaseLocation.LocationTypeEnum.Recipient, null, true); //first try with "sharp hit" (recipient 01)
                    if (loc == null)
                    {
                        loc = mineLayout.FindLocation(BaseLocation.LocationTypeEnum.Any, null, true);
                        if (loc == null)
                        {
                            throw new Exception("Vehicle cannot find any start location!");
                        }
                    }
                }
            }

            // Current and next location are set to the same place, so the vehicle starts with no
            // pending move.
            currentLocation = loc;
            nextLocation = loc;
            

            if (ShiftSchedule != null)
            {
                // The returned status is kept so that the automation branches below and the
                // automation callback can toggle KeepTrackOnMissedBreakTime. Shift transitions
                // arrive in ShiftScheduleCallback.
                CurrentShiftStatus = Simulator.Instance.ShiftProcess.AddShift(ShiftSchedule, this.ShiftScheduleCallback, ID);
            }            
         
            if (PMEnabled)
            {
                PMscheduleProcess = new PMScheduleMultiProcess(TheVehicle.PMscheduleData);
                // PM scheduling starts from the current date and the engine seconds truncated to
                // int.
                PMscheduleProcess.InitPMScheduling(Simulator.Instance.CurrentSimulationDate, (int)CurrentEngineOperatingSeconds);                
            }

            if (TheVehicle.IsAutonomousEnabled)
            {
                // With an automation shift, AutomationEnabled is switched only by
                // ShiftScheduleAutomationCallback. If the shift ID is not found, nothing is
                // registered and AutomationEnabled is not set here.
                if(!TheVehicle.AutomationSettings.ShiftID.Equals(Guid.Empty))
                {
                    Shift tempShiftSchedule = ModelDataHolder.DefinedShiftSchedules.FindShift(TheVehicle.AutomationSettings.ShiftID);

                   if (tempShiftSchedule != null)
                   {
                       Simulator.Instance.ShiftProcess.AddShift(tempShiftSchedule, this.ShiftScheduleAutomationCallback, ID);
                   }
                }
                else
                {                    
                    // Without an automation shift, automation is on for the whole run, and missed
                    // break time is not tracked for the operator shift.
                    AutomationEnabled = true;
                    if (CurrentShiftStatus != null)
                        CurrentShiftStatus.KeepTrackOnMissedBreakTime = false;
                }
            }

            InitAndStartGeneralAvailability();

            if (TheVehicle.WorktimeSchedule != null && TheVehicle.WorktimeSchedule.Enabled)
            {
                // A worktime schedule process is created, cleared of termination and activated.
                // Its transitions are delivered to TimeScheduleCallback.
                WorkTimeScheduleProcess = new TimeScheduleProcess(TheVehicle.WorktimeSchedule);
                WorkTimeScheduleProcess.UnTerminate();
                WorkTimeScheduleProcess.Activate();
                WorkTimeScheduleProcess.Callback = TimeScheduleCallback;
            }

            if (ResourcePoolRequirements != null)
            {
                for (int i = 0; i < ResourcePoolRequirements.Count; i++)
                {
                    ResourceRequirementInfo req = ResourcePoolRequirements[i];

                    
                    // Each requirement's pool process is looked up by pool GUID and the vehicle
                    // attaches itself to it. Every GUID is expected to match a pool in
                    // ResourceProcessList.
                    req.ResourcePoolProc = Simulator.Instance.ResourceProcessList.Find(rp => rp.PoolStatus.ThePool.GUID == req.ResourcePoolGuid);
                    ResourcePoolRequirements[i].ResourcePoolProc.AttachObjectToResourcePool(this);
                }
            }
            
            if (TheVehicle.TimePerformanceData != null)
            {
                if (TheVehicle.TimePerformanceData.Enable)
                {
                    // The time performance change list runs as its own process once it is enabled.
                    TimePerformanceProcess = new ChangeListProcess(TheVehicle.TimePerformanceData);
                    TimePerformanceProcess.UnTerminate();
                    TimePerformanceProcess.Activate();
                }
            }
           
            if (TheVehicle.WorkTimeAtLocationsStatisticEnable)
            {
                // A fresh per-location work-time list is created on each Init when the statistic
                // is enabled.
                TheVehicle.WorkTimeAtLocations = new WorkAtLocationList();
            }


            if (TheVehicle.PossibleActivities != null )
            {                        
                // The vehicle registers itself in the shared per-activity lists, creating a list
                // the first time an activity type is seen. An activity repeated in
                // PossibleActivities adds the vehicle to that list once per occurrence.
                for(int i = 0; i < TheVehicle.PossibleActivities.Length; i++)
                {
                    if(!VehicleListProcess.VehiclesPerActivityType.ContainsKey(TheVehicle.PossibleActivities[i]))
                    {
                        VehicleListProcess.VehiclesPerActivityType.Add(TheVehicle.PossibleActivities[i], new List<MineVehicleProcess>());
                    }
                   VehicleListProcess.VehiclesPerActivityType[TheVehicle.PossibleActivities[i]].Add(this);
                }
            }

            // Break sequence statistics are collected only at collect level Ext1 or higher.
            if (Simulator.StatisticCollectLevel >= Simulator.StatisticCollectLevelEnum.Ext1)
            {
                TheVehicle.StatisticsBreaks = new SequenceStatistic();
            }


            if (TheVehicle.PlannedPeriodsNotAvailable != null)
            {
                PlannedPeriodsNotAvailableStatus = new AppointmentStatusList(TheVehicle.PlannedPeriodsNotAvailable, Simulator.Instance.CurrentSimulationDate, DateTimeKind.Local );

                NextNonAvailableInfo = new NextNonAvailablePeriodInfo();

                // The lookup finds the next planned unavailable period from the current date;
                // element 0 is taken as its start. The wait under id 2 fires
                // NonAvailablePeriodStarts at that start and passes the period array along. When
                // no period remains, NextNonAvailableInfo is cleared to null.
                DateTime[] nextPeriod = GetNextNonAvailablePeriod(Simulator.Instance.CurrentSimulationDate);

                if (nextPeriod != null)
                {
                    NextNonAvailableInfo = new NextNonAvailablePeriodInfo();
                    NextNonAvailableInfo.SetNextPeriod(nextPeriod);
                    Simulator.Instance.GlobalWaitProcess.AddWaitObject(this.ID, 2, NonAvailablePeriodStarts, nextPeriod, (nextPeriod[0] - Simulator.Instance.CurrentSimulationDate).TotalSeconds);
                }
                else
                {
                    NextNonAvailableInfo = null;
                }
            }

          

            LightVehicleDisturbanceStatus = new LightVehicleDisturbanceStatusList(LightVehicleDisturbanceTriggered);
            

            // Registers the vehicle for the areas it may work in. CanWorkInArea reads the same
            // AllowedMineAreas array.
            Simulator.Instance.SetAreaCapacityForVehicle(TheVehicle.AllowedMineAreas, this);

            if (Simulator.Instance.Settings.CollectVehicleSequenceStatistics)
            {
                TheVehicle.StatisticsVehicleStates = new VehicleStatisticStateInfoList();
            }

            return true;        
        }

        /// <summary>
        /// A blocked area is refused whatever the allowed list says. A null list allows every area;
        /// otherwise a linear search is used. With allowed areas {2, 5}, area 5 returns true and
        /// area 3 returns false.
        /// </summary>
        internal bool CanWorkInArea(int area)
        {
            if (Simulator.Instance.Layout.IsAreaBlocked(area))
            {
                return false;
            }

            if (TheVehicle.AllowedMineAreas == null)
            {
                return true;
            }
            else
            {
                for (int i = 0; i < TheVehicle.AllowedMineAreas.Length; i++)
                {
                    if (TheVehicle.AllowedMineAreas[i] == area)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        

      
        /// <summary>
        /// Change the state of the vehicle
        /// </summary>
        /// <param name="newState">New state for the vehicle</param>
        internal void ChangeState(ObjectStateEnum newState)
        {
            // Time is booked to the state being left, not the new one. Entering DoProduction at
            // 1000 and calling at 1600 adds 600 to Statistics for DoProduction and 600 to
            // CurrentEngineOperatingSeconds. A call with the current state as newState only
            // flushes the statistics.
            double timeModelSeconds = Simulator.Instance.CurrentSimulationTime;
            double TimeUsage = timeModelSeconds - LastStatisticsTime;

            TheVehicle.Statistics[(int)state] += TimeUsage;
            LastStatisticsTime = timeModelSeconds;        

            switch (state)
            {        
                case ObjectStateEnum.DoProduction:
                    // Only production time adds to engine operating seconds, so hour-based
                    // availability and PM values advance only while producing.
                    CurrentEngineOperatingSeconds += TimeUsage;

                    if (LastSectionTravelledOn != null)
                        LastSectionTravelledOn.AddSpentTimeStatistics(ID, Simulator.Instance.CurrentSimulationTime - lastSpentTimeStatisticsTime);

                    break;
                   
                case ObjectStateEnum.Broken:
                    // Broken time is split by the last error type: key 1 for big errors and key 2
                    // for micro errors. Zero-length intervals and other error types are not
                    // recorded.
                    if (TimeUsage != 0)
                    {
                        switch (lastErrorType)
                        {
                            case ErrorTypeEnum.BigError:
                                StatisticsBrokenInfo.AddValue(1, Guid.Empty, TimeUsage); 
                                break;
                            case ErrorTypeEnum.MicroError:
                                StatisticsBrokenInfo.AddValue(2, Guid.Empty, TimeUsage);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
             
                default:
                    break;
            }

            lastSpentTimeStatisticsTime = timeModelSeconds;

            state = newState;


            // The MTBF clock runs only while the new state is DoProduction and is halted for every
            // other state.
            if (MTBF != null)
            {
                if (state == ObjectStateEnum.DoProduction)
                {
                    MTBF.Continue();
                }
                else
                {
                    MTBF.Halt();
                }
            }
        }



        /// <summary>
        /// Called by the ShiftStatus. When having asking the OperatorShiftStatus for status changes, if a new status exists, this method will be called with the enum for the new status
        /// </summary>
        /// <param name="timeType"></param>
        private void ShiftScheduleCallback(ShiftTimeTypeEnum timeType)
        {
            // Working is mapped to WorkOn. WorkBreakNoWork becomes a plain WorkBreak and stops any
            // running PM. Any other type restarts a PM that was stopped.
            lastShiftTime = Simulator.Instance.CurrentSimulationTime;

            // Working, given when the shift is on as it is set up, is being at work.
            if (timeType == ShiftTimeTypeEnum.Working)
                timeType = ShiftTimeTypeEnum.WorkOn;

            if (timeType == ShiftTimeTypeEnum.WorkBreakNoWork)
            {
                timeType = ShiftTimeTypeEnum.WorkBreak;
                
                if(PMProcess != null)
                    PMProcess.StopPM();
            }
            else if(PMProcess != null && PMProcess.PMStopped)
            {
                PMProcess.StartPM();
            }

            // A vehicle that is Broken while BrokenIsNonAvailablePeriod is set ignores the rest of
            // the shift change. The time and PM handling above still happen.
            if (BrokenIsNonAvailablePeriod != null && State == ObjectStateEnum.Broken)
                return;

            // At a shift end the matching wait state is queued instead of switched to. An idle
            // vehicle is woken through IdleOL so it picks up the queued state.
            if (timeType == ShiftTimeTypeEnum.WorkShiftEndWork || timeType == ShiftTimeTypeEnum.WorkShiftEndWorkNoWork)
            {
                if (timeType == ShiftTimeTypeEnum.WorkShiftEndWork)
                    SetNextState(ObjectStateEnum.WaitWorkShiftFinnishBroken);
                else
                    SetNextState(ObjectStateEnum.WaitWorkShiftFinnishBrokenNoWork);

                OldState = ObjectStateEnum.Idle;

                if (State == ObjectStateEnum.Idle)
                {
                    IdleOL.Order();
                }

                return;
            }
            else if (timeType == ShiftTimeTypeEnum.WorkGoToWork && OldState == ObjectStateEnum.Init)
            {
                ChangeState(ObjectStateEnum.Idle, false);
                OldState = ObjectStateEnum.Idle;
                OldTimeType = ShiftTimeTypeEnum.WorkOn;
                return;
            }
                        

            if (OldState == ObjectStateEnum.Init)
            {
                OldState = ObjectStateEnum.Idle;
            }

            // OldState is the state to resume at the next WorkOn. It is captured only when leaving
            // WorkOn, and not when the vehicle is already ending its shift or heading to a break.
            // For example, DoProduction followed by WorkBreak stores DoProduction, which WorkOn
            // later restores. A broken vehicle repaired on its own shift schedule resumes as Idle.
            if (OldState == ObjectStateEnum.WaitForBrokenDue2ShiftEnd)
            {
                OldState = ObjectStateEnum.DoProduction;
            }
            else if (timeType != ShiftTimeTypeEnum.WorkOn && OldTimeType == ShiftTimeTypeEnum.WorkOn &&
                     State != ObjectStateEnum.ShiftEnded && State != ObjectStateEnum.GoToShiftBreakState )
            {
                OldState = State;

                if ((State == ObjectStateEnum.Broken || State == ObjectStateEnum.GoToBrokenState) && IsRepairDoneUsingOwnShiftSchedule)
                {                    
                    OldState = ObjectStateEnum.Idle;
                }
            }

            // For autonomous work, a break or shift end marks the substate OnBreakAutomation, and
            // WorkOn clears it.
            if (IsWorkingAutonomous)
            {
                if (timeType == ShiftTimeTypeEnum.WorkBreak || timeType == ShiftTimeTypeEnum.WorkOut)
                {
                    ChangeSubState(VehicleSubStateEnum.OnBreakAutomation);
                }
                else if (timeType == ShiftTimeTypeEnum.WorkOn)
                {
                    ChangeSubState(VehicleSubStateEnum.None);
                }
            }


            // Stored before the switch, so the next callback compares against this transition.
            OldTimeType = timeType;

           

            // Vehicles that were waiting for a shift or for a precheck, and broken vehicles that were
            // interrupted, resume as Idle and let the idle logic work out the reason.
            if (OldState == ObjectStateEnum.WaitForShift || OldState == ObjectStateEnum.WaitForLocationPrecheck || State == ObjectStateEnum.WaitForShift && (OldState == ObjectStateEnum.DoProduction || OldState == ObjectStateEnum.WaitForBrokenDue2ShiftBreak))
            {
                OldState = ObjectStateEnum.Idle;
            }
            else if (OldState == ObjectStateEnum.WaitForBrokenDue2ShiftEnd || OldState == ObjectStateEnum.DoProduction
                || OldState == ObjectStateEnum.WaitForBrokenDue2ShiftBreak)
            {
                //if there is a shift change while drilling vehicles is waiting, set state to idle and let vehicle normal idle check the reason of its state (break/broken).
                if (IsBroken)
                {
                    OldState = ObjectStateEnum.Idle;                 
                }
                
            }


            switch (timeType)
            {
                case ShiftTimeTypeEnum.WorkBreak:

                    // A vehicle that the truck manager sees as Free is switched to ToBeFree before
                    // going on break, with double.MaxValue as the last argument.
                    if (Simulator.Instance.TruckManager.GetCurrentState(this) == VehicleModeEnum.Free)
                    {
                        Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.ToBeFree, double.MaxValue);
                    }

                    ChangeState(ObjectStateEnum.GoToShiftBreakState, false);
                    break;

                case ShiftTimeTypeEnum.WorkOut:

                    if (Simulator.Instance.TruckManager.GetCurrentState(this) == VehicleModeEnum.Free)
                    {
                        Simulator.Instance.TruckManager.VehicleModeChanged(this, VehicleModeEnum.ToBeFree, double.MaxValue);
                    }

                    ChangeState(ObjectStateEnum.ShiftEnded, false);
                    break;

                case ShiftTimeTypeEnum.WorkOn:
                                        
                    // The -1 values reset both markers before the remembered OldState is restored.
                    TimeUntilNextBreakFromLastEvent = -1; //reset
                    TimeWhenNextShiftEndFromLastEvent = -1;
                    ChangeState(OldState, false);
                    break;

                default:

                    // Any type still left after the mapping and early returns lands here. For
                    // example, WorkGoToWork arriving when OldState is no longer Init throws.
                    throw new Exception("New time type value cannot be " + timeType + "!");
                   
            }
        }

        private void ShiftScheduleAutomationCallback(ShiftTimeTypeEnum timeType)
        {

            // On the automation shift, WorkBreakNoWork and WorkGoToWork count as breaks, and
            // shift-end types are ignored, so only AutomationEnabled and missed-break tracking are
            // ever changed.
            if(timeType == ShiftTimeTypeEnum.WorkBreakNoWork || timeType == ShiftTimeTypeEnum.WorkGoToWork)
            {
                timeType = ShiftTimeTypeEnum.WorkBreak;
            }

            if (timeType == ShiftTimeTypeEnum.WorkShiftEndWork || timeType == ShiftTimeTypeEnum.WorkShiftEndWorkNoWork)
            {
                return;
            }

            switch (timeType)
            {                
                case ShiftTimeTypeEnum.WorkOut:
                case ShiftTimeTypeEnum.WorkBreak:

                    // While automation is off, missed break time is tracked on the operator shift.
                    // A running autonomous activity is stopped only where that is possible.
                    AutomationEnabled = false;
                    if (CurrentShiftStatus != null)
                        CurrentShiftStatus.KeepTrackOnMissedBreakTime = true;
                    
                    if (IsWorkingAutonomous)
                    {
                        StopActivity(false, StopActivityMethodEnum.OnlyIfPossible);                        
                    }
                    break;


                case ShiftTimeTypeEnum.Working:
                case ShiftTimeTypeEnum.WorkOn:

                    // With automation on, missed break tracking is turned off again.
                    AutomationEnabled = true;

                    if (CurrentShiftStatus != null)
                        CurrentShiftStatus.KeepTrackOnMissedBreakTime = false;

                    break;


                default:
                    break;
            }
        }

        /// <summary>
        /// Only the vehicle that holds the shared traffic section can release it. The section is
        /// cleared and its timer reset, and the vehicle at the head of WaitingVehicles is woken.
        /// That vehicle is not removed from the list here.
        /// </summary>
        private void ReleaseSectionForTrafficMode()
        {
            if (LastSectionTravelledOn != null)
            {
                if (LastSectionTravelledOn.TrafficStatusShared != null)
                {
                    if (LastSectionTravelledOn.TrafficStatusShared.CurrentVehicle == this)
                    {
                        LastSectionTravelledOn.TrafficStatusShared.CurrentVehicle = null;
                        LastSectionTravelledOn.TrafficStatusShared.TimeAtList = 0.0;

                        if (LastSectionTravelledOn.TrafficStatusShared.WaitingVehicles.Count > 0)
                        {
                            LastSectionTravelledOn.TrafficStatusShared.WaitingVehicles[0].IdleOL.Order();
                        }
                    }

                }
            }
        }

        private void MechanicalAvailabilityTriggered(MTBFProcess.AvailabilityEventStates availabilityEvent)
        {
            // The log line is written only when the debug level has the Broken flag set and the
            // debug filter selects this vehicle. Engine seconds are shown as hours.
            if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None)
                if ((Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.Broken) != Simulator.SimulationDebugLevelEnum.None)
                    if (Simulator.DebugFilters.ShallDebugVehicle(this))
                        Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} is broken. Current Op.Hours:{2}", Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, CurrentEngineOperatingSeconds/3600);        

            

            switch (availabilityEvent)
            {
                case MTBFProcess.AvailabilityEventStates.Failed:
                    
                    ShallBeRepairedAtWorkLocation = false;
                    // ChansToRepairInWorkShop is a percentage. A uniform roll between 0 and 100
                    // above it sends the repair to the work location. With a chance of 70, a roll
                    // of 82 repairs at the work location and a roll of 40 repairs in the workshop.
                    // At 100 or more the roll is skipped and the workshop is used.
                    if (TheVehicle.ChansToRepairInWorkShop < 100.0)
                    {
                        double repair = Simulator.GlobalDistribution.Uniform(0.0, 100.0);
                        if (repair > TheVehicle.ChansToRepairInWorkShop)
                        {
                            ShallBeRepairedAtWorkLocation = true;
                        }
                    }
                    
                    ChangeState(ObjectStateEnum.Broken, false);                 

                    //For an autonomous vehicle we need some changes in mechanical availability:
                    //As RIG is next vehicle operator,  at a crusher, during a break/shift end, we are usually happy even if repair time is long (and has high Std deviation)
                    //Sometimes the crusher falls under broken state as other vehicle do not have payload - we get a long stop.
                    //To avoid this every now and then, we want to add extra time to drilling machines repair time.
                    if (IsWorkingAutonomous && TheVehicle.AutomationSettings.ExtraRepairTimeWhenBrokenInAutonomousOperation != null)
                    {
                        // The roll is truncated to a whole percent from 0 upward. Extra time is
                        // added when ChanceForExtraRepairTime is at least that value. With a
                        // setting of 30, 0.25 becomes 25 and adds time, while 0.42 becomes 42 and
                        // does not. Only a positive sampled value is added.
                        int chance = (int)(Simulator.GlobalDistribution.Uniform(0.0, 1) * 100);

                        if (TheVehicle.AutomationSettings.ChanceForExtraRepairTime >= chance)
                        {
                            double extra = DistributionStatus.GetNextValue(TheVehicle.AutomationSettings.ExtraRepairTimeWhenBrokenInAutonomousOperation, Guid.Empty);

                            if (extra > 0)
                            {
                                mechanicalAvailabilityProcess.AddExtraRepairTime(extra);
                            }
                        }
                    }

                    //a big broken instantly repairs an ongoing micro broken
                    if (microAvailabilityProcess != null && microAvailabilityProcess.IsBroken)
                    {
                        // A micro breakdown in progress is cleared at once, so the two kinds of
                        // repair never run together. Events other than Failed are ignored here.
                        microAvailabilityProcess.RepairInstantly();
                    }
                   
                    break;
                default:
                    break;
            }
        }


        private void MicroAvailabilityTriggered(MTBFProcess.AvailabilityEventStates availabilityEvent)
        {

            switch (availabilityEvent)
            {
                case MTBFProcess.AvailabilityEventStates.Failed:

                    
                    // A micro failure counts only while there is no mechanical process or that
                    // process is not broken. It is always repaired at the work location. During a
                    // mechanical breakdown it is repaired at once instead.
                    if (mechanicalAvailabilityProcess == null || mechanicalAvailabilityProcess.IsBroken == false)
                    {
                        ShallBeRepairedAtWorkLocation = true;
                      
                        ChangeState(ObjectStateEnum.Broken, false);

                        //For an autonomous vehicle we need some changes in mechanical availability:
                        //As RIG is next vehicle operator,  at a crusher, during a break/shift end, we are usually happy even if repair time is long (and has high Std deviation)
                        //Sometimes the crusher falls under broken state as other vehicle do not have payload - we get a long stop.
                        //To avoid this every now and then, we want to add extra time to drilling machines repair time.
                        if (IsWorkingAutonomous)
                        {
                            // An autonomous vehicle has its substate cleared and is flagged as
                            // having broken during autonomous work. Extra repair time follows the
                            // same percent roll as the mechanical case.
                            ChangeSubState(VehicleSubStateEnum.None);

                            if (TheVehicle.AutomationSettings.ExtraRepairTimeWhenBrokenInAutonomousOperation != null)
                            {
                                int chance = (int)(Simulator.GlobalDistribution.Uniform(0.0, 1) * 100);

                                if (TheVehicle.AutomationSettings.ChanceForExtraRepairTime >= chance)
                                {
                                    double extra = DistributionStatus.GetNextValue(TheVehicle.AutomationSettings.ExtraRepairTimeWhenBrokenInAutonomousOperation, Guid.Empty);

                                    if (extra > 0)
                                    {
                                        microAvailabilityProcess.AddExtraRepairTime(extra);
                                    }
                                }
                            }


                            brokenOccuredDuringAutonomousWork = true;
                        }

                    }
                    else
                    {
                        microAvailabilityProcess.RepairInstantly();
                    }
                    break;
                case MTBFProcess.AvailabilityEventStates.Repaired:
                    // Micro repairs are ended through StopRepair when the process reports
                    // Repaired.
                    microAvailabilityProcess.StopRepair();
                    break;

                default:
                    break;
            }
           
        }

        /// <summary>
        /// Time spent travelling to the repair is logged as key 4 in StatisticsBrokenInfo. That
        /// happens before ChangeState, because both use the same LastStatisticsTime, so the same
        /// interval is also booked to GoToBrokenState.
        /// </summary>
        private void RepairStarted()
        {
            if (State == ObjectStateEnum.GoToBrokenState)
            {
                StatisticsBrokenInfo.AddValue(4, Guid.Empty, Simulator.Instance.CurrentSimulationTime - LastStatisticsTime);
                ChangeState(ObjectStateEnum.Broken);
            }
        }

        private void NewPMScheduleActivated(PreventiveMaintenanceScheduleProcess pm)
        {
            EnablePM(pm);
        }

        /// <summary>
        /// Checks run in order: locks on the work location held for other vehicles, a blocked area,
        /// then queued next states. The first refusal returns false.
        /// </summary>
        internal bool HasStillWork()
        {

            if (WorkLocation.Loc.LockList.LockedForSpecificVehicleExist)
            {
                if (WorkLocation.Loc.LockList.HasLock(this, LockInfo.LockTypeEnum.LockedToSpecificVehicle, true) == false)
                {

                    // When an activity needs several vehicles, a foreign lock blocks this vehicle
                    // only if it is held for the same role, master or slave. Otherwise the vehicle
                    // must hold its own lock for this work location.
                    if (workLocation.Activity.GetVehiclesNeededAsEnum(workLocation.Activity.CurrentPhase) == ActivityStatus.AmountEnum.Several)
                    {
                        if (TheVehicle.MasterVehicle == ObjectTypeEnum.Slave && WorkLocation.Loc.LockList.LockedForSpecificSlaveVehicleExist ||
                            TheVehicle.MasterVehicle == ObjectTypeEnum.Master && WorkLocation.Loc.LockList.LockedForSpecificMasterVehicleExist)
                        {
                            //Temporarily locked already
                            return false;
                        }
                    }
                    else
                    {
                        if (LockList.HasLock(workLocation, LockInfo.LockTypeEnum.LockedToSpecificVehicle) == false)
                        {                            
                            return false;                            
                        }
                    }
                }
            }

            if (Simulator.Instance.Layout.IsAreaBlocked(WorkLocation.Loc.Area))
            {
                return false;
            }

            // With nothing queued, or when the current work must be finished, the vehicle keeps
            // working.
            if (NextState.Count == 0 || FinishCurrentWork)
            {
                return true;
            }

            ObjectStateEnum next = ObjectStateEnum.Init;
            
            // Any queued break, shift end, breakdown or repair wait ends the work. Other queued
            // states, such as tramming, do not.
            for (int i = NextState.Count - 1; i >= 0; i--)
            {
                next = NextState[i];
                switch (next)
                {
                    case ObjectStateEnum.ShiftEnded:
                    case ObjectStateEnum.GoToShiftBreakState:
                        return false;                        
                    case ObjectStateEnum.Broken:
                    case ObjectStateEnum.GoToBrokenState:
                    case ObjectStateEnum.WaitForRepair:
                        return false;                        
                    default: //for example, tramming
                        break;                        
                } 
            }

            return true;
        }


        /// <summary>
        /// The PM log line is written only when the PM debug flag is set and the filter selects
        /// this vehicle. The vehicle then switches to DoPM.
        /// </summary>
        private void HandleNewPM(PreventiveMaintenanceBase.PMTypeEnum pmType)
        {
            if (Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.None)
                if ((Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.PM) != Simulator.SimulationDebugLevelEnum.None)
                    if (Simulator.DebugFilters.ShallDebugVehicle(this))
                        Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} recieves new PM. New PM type/time:{2}/{3}. Current Op.Hours:{4}",
                        Simulator.Instance.CurrentSimulationTime, TheVehicle.Name, pmType, PMscheduleProcess.Time4LastPM(), CurrentEngineOperatingSeconds/3600);        

            
            ChangeState(ObjectStateEnum.DoPM, false);
        }


        /// <summary>
        /// Returns the mobilization event that preparation handled, Aborted when the vehicle cannot
        /// continue, or None when there is nothing to prepare. Progress is kept in
        /// NextMobilizeEvent and PreparationTimeLeft, so a preparation that is cut short can resume
        /// on the next call.
        /// </summary>
        public MobilizeEnum PerformPreparation(ActivityStatus actStat, ActivityCycleStatus actCycleStat)
        {
            
            //Needed to check broken state as after a requested broken vehicle determines suitable crushers
            if (IsBroken || IsOrShallBeOnBreak || WorkAbortedDuringTravel)
            {
                // The abort flag is consumed here, and the location is put back on the work list
                // through its precheck handling.
                WorkAbortedDuringTravel = false;
                workLocation.Loc.CheckAndAddPrecheckLocationToWorkList(workLocation);
                return MobilizeEnum.Aborted;
            }
            
            if (actStat != actCycleStat.CurrentStatus && actStat.ParallelInfo == null)
            {
                // Reached for an activity status that is not the cycle's current one and has no
                // ParallelInfo. The location decides whether the vehicle waits for the precheck.
                bool doWork = workLocation.Loc.StartWaitForPrecheckActivity(this);
                if (doWork == false)
                {
                    if (actStat == actCycleStat.CurrentStatus)
                    {
                        Simulator.Instance.Works.AddLocation(workLocation.Loc, workLocation.Activity, workLocation.Round, false, false, false);                        
                    }
                    //If precheck is in another continuous location, going back "fromWait" to avoid double removal of resources
                    return MobilizeEnum.Aborted;
                }
                else
                {
                    if (actStat != actCycleStat.CurrentStatus) //if precheck same as drill
                    {
                        return MobilizeEnum.Aborted; //means that drill will redo its wait
                    }
                }
            }

            // In plugin work mode mobilization is skipped completely.
            if (Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin)
                return MobilizeEnum.None;

            //Availability may kicked in while a precheck or similar has been done, need to set next activity to none=unknown,  otherwise vehicle would start to prepare for starting activity again
            if (workLocation.Loc.StartInfo != null && workLocation.Loc.StartInfo.ActivityProgress != 0)
                NextMobilizeEvent = MobilizeEnum.None;

            // A Relocate event with no configured time gets a quarter of the StartActivity time,
            // truncated and stored on the vehicle for later calls. A StartActivity time of 601
            // seconds gives 150. If StartActivity is also 0, Relocate stays 0 and the next check
            // returns at once.
            if (NextMobilizeEvent == MobilizeEnum.Relocate && GetMobilizationTime(NextMobilizeEvent, actCycleStat.CurrentStatus) == 0)
            {
                TheVehicle.SetMobilizationTime(NextMobilizeEvent, (int)(0.25 * GetMobilizationTime(MobilizeEnum.StartActivity, actCycleStat.CurrentStatus)));
            }

            if (NextMobilizeEvent == MobilizeEnum.None || GetMobilizationTime(NextMobilizeEvent, actCycleStat.CurrentStatus) == 0)
            {
                // The pending event is returned and cleared with no hold, and preparation is
                // marked done.
                MobilizeEnum me = NextMobilizeEvent;
                NextMobilizeEvent = MobilizeEnum.None;

                PreparationTimeLeft = 0;
                PreparationTimeLeft = 0;
                PreparationState = PreparationStateEnum.Done;
                return me;
            }

            if (Simulator.Instance.Layout.IsAreaBlocked(WorkLocation.Loc.Area))
            {
                // In a blocked area the pending event is returned without holding.
                // NextMobilizeEvent and PreparationTimeLeft stay as they are, so a later call
                // retries.
                return NextMobilizeEvent;
            }

            //IF mobilize
            PreparationState = PreparationStateEnum.Ongoing;

            // The abort window is open only for the length of the hold and is closed again with -1
            // afterwards.
            actCycleStat.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime; //set it here as we dont want an abort if vehicle performs the precheck (or waits for the precheck)

            double startTime = SimCore.Scheduler.scheduler().CurrentTime();

            double time = 0;
            // A positive remainder means an earlier hold was cut short, so only the remaining time
            // is held instead of the full mobilization time.
            if (PreparationTimeLeft > 0)
            {                
                time = PreparationTimeLeft;
            }
            else
            {                
                time = GetMobilizationTime(NextMobilizeEvent, actCycleStat.CurrentStatus);    
            }

            PreparationTimeLeft = time;

            if (time > 0)
            {
                StartPeriodicStatisticCounter(PeriodicStatisticTypeEnum.Mobilize);
            }

            Hold(time);

            if (time > 0)
            {
                StopPeriodicStatisticsCounter(false);
            }

            actCycleStat.CanAbortAtThisTime = -1;

            double afterTime = SimCore.Scheduler.scheduler().CurrentTime();

            // The remainder is the planned time minus the simulated time that actually passed.
            // Rounding to two decimals turns tiny floating-point leftovers into zero. Planned 300
            // and interrupted after 120 leaves 180 for the next call. A full hold leaves 0.
            time -= afterTime - startTime;

            time = Math.Round(time, 2);

            PreparationTimeLeft = time;
            if (PreparationTimeLeft < 0)
            {
                throw new Exception("Preparation Time Left is below zero!!");
            }

            
            // The pending event is returned whether or not preparation finished. It is cleared
            // only when nothing remains, so an interrupted preparation keeps it for the next call.
            MobilizeEnum ret = NextMobilizeEvent;
            
            if (PreparationTimeLeft == 0) //preparation completed
            { 
                NextMobilizeEvent = MobilizeEnum.None; 
            }

            PreparationState = PreparationStateEnum.Done;
            return ret;
            
          
        }

        /// <summary>
        /// implemented in inhereted classes
        /// </summary>
        protected virtual void CurrentActivityDone()
        {           
           // After an activity, the next PerformPreparation uses the StartActivity mobilization
           // time unless an override changes this.
           NextMobilizeEvent = MobilizeEnum.StartActivity;
        }
    } 
}
