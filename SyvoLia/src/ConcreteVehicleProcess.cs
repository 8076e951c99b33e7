using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses;
using SyvoLia;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The process class of a concrete vehicle.
    /// </summary>
    [Serializable()]
    public class ConcreteVehicleProcess : MineVehicleProcess, System.Runtime.Serialization.ISerializable, IConcreteVehicle
    {
        #region Fields
        /// <summary>
        /// FillCement is set while the vehicle travels to, queues at or fills at a cement station;
        /// StopActivity and StopVehicleSpecificWork use it to decide whether a station queue must
        /// be released.
        /// </summary>
        private enum ProcessTypeEnum { None, FillCement };

        /// <summary>
        /// Tracks the currently filled current litres of cement in the vehicle
        /// </summary>
        private int currentLitres;

        /// <summary>
        /// Tracks the guid of the concrete that is currently in the vehicle
        /// </summary>
        private Guid CementIDInTruck = Guid.Empty;

        /// <summary>
        /// The cement station that this vehicle should fill at.
        /// </summary>
        private CementStation ClosestFoundStation;

        /// <summary>
        /// Timer started after each full fill; when it fires, the cement in the tank is treated as
        /// no longer usable (see the CleanCement callback).
        /// </summary>
        private WaitPauseObject CementMaxTimeProcess;

        /// <summary>
        /// Indicates if the vehicle must perform a cleaning of the cement.
        /// </summary>
        private bool MustCleanCement;

        /// <summary>
        /// Variable used to preserve the time left while waiting for filling to be done.
        /// </summary>
        private double TimeLeft;

        /// <summary>
        /// Hold current sub process.
        /// </summary>
        private ProcessTypeEnum CurrentProcess;

        /// <summary>
        /// Hold the wait for fill process.
        /// </summary>
        private WaitPauseObject Wait4Fill;

        /// <summary>
        /// Indicates if the vehicle has a lock on the location where it as ordered to be after filling.
        /// </summary>
        private bool HasLockedLocation;
        #endregion

        /// <summary>
        /// Constructor, base class SimProcess
        /// </summary>
        /// <param name="createSimThread">if true: The process will not start until Activate is called</param>
        /// <param name="veh">The veh that this process controls and calculates for</param>
        public ConcreteVehicleProcess(bool createSimThread, MineVehicle veh) : base(createSimThread, veh)
        {
            // The concrete vehicle works as a slave to a shotcrete vehicle master and never works
            // on its own.
            TheVehicle.MasterVehicle = ObjectTypeEnum.Slave;
            // Makes the base class call CheckSpecialWorkDemands, which requires a reachable
            // working cement station before concreting.
            hasSpecialWorkDemands = true;
            VehicleLocks = new LockedVehicleAndCapacityInfoList();
        }


        #region Public Methods

        /// <summary>
        /// Returns -1 when the vehicle should not be given this work. Returns 0 when it may take
        /// part, either because a master is already working or because a waiting master was just
        /// assigned. Only phase 1 of an activity is considered.
        /// </summary>
        public override double CheckWork(WorkLocationInfo locInfo, ActivityTypeEnum actType, bool force, bool checkIfVehicleCanWorkAlreadyDone, out WorkPossibilityEnum workPossibility)
        {
            if (MustCleanCement == true)
            {
                // Expired cement is dropped before any litre checks, so an expired tank always
                // counts as empty.
                CleanCement();
            }
            double res = base.CheckWork(locInfo, actType, force, checkIfVehicleCanWorkAlreadyDone, out workPossibility);
            if (res >= 0 && locInfo.Activity.CurrentPhase == 1)
            {
                ConcreteVehicle veh = (ConcreteVehicle)TheVehicle;
                //done this way by intention since the vehicles should always be awake the change
                ChangeSubState(VehicleSubStateEnum.None);

                // Only the first slave checks cement and master coordination. A second slave at
                // the same activity falls through to -1.
                int SlavesAlreadyWorking = locInfo.Activity.SlaveVehiclesWorking;

                if (SlavesAlreadyWorking == 0)
                {
                    #region slave

                    if (UnlimitedCapacity == false)
                    {
                        //Have enough cement in the truck?
                        double DrilledLengthNotWorked = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);
                        // Example: 4.5 m not yet worked at 120 litres per metre gives 540 litres
                        // needed.
                        int LiterNeeded = (int)Math.Round(DrilledLengthNotWorked * ((DevelopmentLocation)locInfo.Loc).ThisSection.CementAmountPerMeterForCurrentCement, 0);

                        // A tank that is exactly full is accepted even if it holds less than
                        // needed; the work is then split over several fills instead of refilling
                        // forever.
                        if ((MustCleanCement == true)
                            || (((CurrentLitres < LiterNeeded && CurrentLitres != veh.TankVolumeInLitres) || !CementIDInTruck.Equals(locInfo.Loc.CurrentCementTypeGUID))))
                        {
                            //Find a cement station
                            //we must first see if the truck still have a valid cement -
                            //in that case if there is a location with that cement we must send this truck to that location instead
                            if (!CementIDInTruck.Equals(Guid.Empty)
                                && !CementIDInTruck.Equals(locInfo.Loc.CurrentCementTypeGUID))
                            {
                                // Cement of another type that is still usable is kept for a
                                // location that needs it, so this location is refused instead of
                                // the tank being emptied.
                                if (Simulator.Instance.Works.ExistLocationsWhereCementIsNeeded(CementIDInTruck))
                                {
                                    return -1;
                                }
                            }

                            // From here the tank is emptied so that VehicleSpecificWork sees zero
                            // litres and refills with the cement this location needs.
                            CleanCement();

                            CementStation stat = GetClosestWorkingCementStation();
                            if (stat == null)
                            {
                                // No working station is reachable; the substate shows the vehicle
                                // is blocked on cement rather than idle.
                                ChangeSubState(VehicleSubStateEnum.WaitingForCement);
                                return -1;
                            }
                            ClosestFoundStation = stat;
                        }
                    }

                    // The variable is reused here to hold the number of masters working.
                    SlavesAlreadyWorking = locInfo.Activity.MasterVehiclesWorking;
                    if (SlavesAlreadyWorking == 0)
                    {
                        // There must be a master try to see if we got one, this makes it possible for this vehicle to release
                        // control to a master that comes
                        MineVehicleProcess MasterWaiting = Simulator.Instance.TruckManager.GetMasterVehicleWaiting(locInfo);
                        if (MasterWaiting != null)
                        {
                            Simulator.Instance.Works.AssignWorkForVehicle(MasterWaiting, locInfo);
                            // The master now owns the assignment and will call this slave, so 0
                            // signals that work is possible without taking it directly.
                            return 0;
                        }
                    }
                    else
                    {
                        //there seem to be a master working right now, in that case, the master will call us
                        return 0;
                    }
                    #endregion
                }
            }
            return -1;
        }

        public override bool CanWorkIndependent(MineLocation loc)
        {
            // A concrete vehicle always depends on a master.
            return false; //no, a concrete vehicle is always dependant.
        }

        public override void StopActivity(bool ReleaseLocationLock, StopActivityMethodEnum stopType)
        {
            //we only want to override this if the stopType is the default one
            if (stopType == StopActivityMethodEnum.DefaultStop && SubState == VehicleSubStateEnum.ManualWaiting)
            {
                // While parked in a location wait list the default stop would leave the process
                // blocked, so it is upgraded to a forced stop.
                stopType = StopActivityMethodEnum.ForceStop;
            }

            base.StopActivity(ReleaseLocationLock, stopType);

            //we need to remove the process from the cement station wait list
            if (CurrentProcess == ProcessTypeEnum.FillCement)
            {
                // Removes the vehicle from the cement station queue or wakes it from filling so it
                // does not stay registered at the station.
                StopVehicleSpecificWork();
            }
        }

        public override void terminate()
        {
            //better safe than sorry
            base.terminate();

            // Both timers hold callbacks into this process and are stopped so they cannot fire
            // after termination.
            if (CementMaxTimeProcess != null)
            {
                CementMaxTimeProcess.terminate();
            }
            CementMaxTimeProcess = null;

            if (Wait4Fill != null)
            {
                Wait4Fill.terminate();
            }
        }

        public override bool CanWorkAtLocNow(WorkLocationInfo locInfo, bool directly)
        {
            bool result = base.CanWorkAtLocNow(locInfo, directly);

            if (result)
            {
                if (directly)
                {
                    //we need to check the cement from another angle, if we can do it directly
                    
                    double DrilledLength = locInfo.Activity.AccumulatedDrillLength;
                    // Uses the whole accumulated drill length, not only the part not yet worked. A
                    // direct start therefore needs enough cement for the full round.
                    int litersWater = (int)Math.Round(DrilledLength * ((DevelopmentLocation)locInfo.Loc).ThisSection.CementAmountPerMeterForCurrentCement, 0);
                    if (!UnlimitedCapacity)
                    {
                        if (MustCleanCement == true
                            || ((CurrentLitres < litersWater || !CementIDInTruck.Equals(locInfo.Loc.CurrentCementTypeGUID))))
                        {
                            result = false;
                        }
                    }
                }
                else
                {
                    //we must first see if the truck still have a valid cement -
                    //in that case if there is a location with that cement we must send this truck to that location instead                    
                    if (!CementIDInTruck.Equals(Guid.Empty)
                        && !CementIDInTruck.Equals(locInfo.Loc.CurrentCementTypeGUID))
                    {
                        if (Simulator.Instance.Works.ExistLocationsWhereCementIsNeeded(CementIDInTruck))
                        {
                            return false;
                        }
                    }

                    // A vehicle already heading to refill stays eligible; the refill itself makes
                    // it able to work.
                    if (result == false && State == ObjectStateEnum.VehicleSpecific)
                    {
                        result = true;
                    }

                    //find closes cement station
                    if (result && UnlimitedCapacity == false && currentLitres == 0)
                    {
                        ClosestFoundStation = GetClosestWorkingCementStation();
                        if (ClosestFoundStation == null)
                        {
                            result = false;
                        }
                    }
                }
            }

            return result;
        }

        #endregion

        #region Protected
        /// <summary>
        /// Concreting with limited capacity needs a working cement station. A station found earlier
        /// is reused without a new search.
        /// </summary>
        protected override bool CheckSpecialWorkDemands(WorkLocationInfo locInfo, ActivityTypeEnum actType)
        {
            if (actType == ActivityTypeEnum.Shotcreting && UnlimitedCapacity == false)
            {
                //find closes cement station
                if (ClosestFoundStation == null)
                {
                    CementStation stat = GetClosestWorkingCementStation();
                    if (stat != null)
                    {
                        ClosestFoundStation = stat;
                    }
                }

                return ClosestFoundStation != null;
            }

            return true;
        }
        #endregion

        #region Private
        //do the actual clean
        private void CleanCement()
        {
            // Empties the tank and forgets the cement type, so any later type comparison fails and
            // forces a refill.
            currentLitres = 0;
            CementIDInTruck = Guid.Empty;
        }

        /// <summary>
        /// Controls the work for a concrete vehicle should do.
        /// </summary>
        protected override void Work()
        {
            ConcreteVehicle veh = (ConcreteVehicle)TheVehicle;

            // Always true here, so the work block below always runs unless the refill check
            // returns first.
            bool InTime = true;

            //is there enough cement for the wanted development?
            double DrilledLengthNotWorked = ((DevelopmentLocation)WorkLocation.Loc).GetDrilledLengthNotWorkedAt(workLocation.Activity);
            int LiterNeeded = (int)Math.Round(DrilledLengthNotWorked * ((DevelopmentLocation)WorkLocation.Loc).ThisSection.CementAmountPerMeterForCurrentCement, 0);

            if (UnlimitedCapacity == false)
            {
                //if we got close to emptying the concrete truck
                if (MustCleanCement == true
                    || (((CurrentLitres < LiterNeeded && CurrentLitres != veh.TankVolumeInLitres) || !CementIDInTruck.Equals(WorkLocation.Loc.CurrentCementTypeGUID))))
                {
                    // Switching to VehicleSpecific makes VehicleSpecificWork fill the tank before the
                    // work is tried again.
                    ChangeState(ObjectStateEnum.VehicleSpecific, false);
                    return;
                }
            }
            if (InTime)
            {
                WorkLocation.Loc.BeginActivity(true, ID, null);                
                TravelToWorkLocation();

                // The snapshot is taken before the activity so the amount actually concreted can
                // be derived afterwards for cement use.
                double InfoBeforeActivity = LastActivityDone.ActivityStatus.Information;                

                #region work
                if (WorkLocation.Loc.Invalid == false && ShallBreak(false) == false)
                {
                    //prepare
                    MobilizeEnum MobEvent = PerformPreparation(workLocation.Activity, workLocation.Loc.ActivityCycleStatus);
                    if (MobEvent != MobilizeEnum.Aborted && WorkLocation.Loc.Invalid == false && HasStillWork() && PreparationTimeLeft == 0)
                    {
                        #region is first in queue?
                        // With nobody in the location wait list yet, the slave parks itself until
                        // the master wakes it.
                        if (WorkLocation.Loc.WaitList.Current == 0)
                        {
                            ChangeSubState(VehicleSubStateEnum.ManualWaiting);
                            WorkLocation.Loc.WaitList.Wait(this);
                            ChangeSubState(VehicleSubStateEnum.None);                            
                        }
                        else
                        {
                            // A master is already waiting; the slave locks itself to it and wakes
                            // the queue so the master can start.
                            LockedVehicleAndCapacityInfo lockedVeh = VehicleLocks.LockVehicle(this, workLocation.Loc, workLocation.Activity, 0);
                            if (lockedVeh != null)
                            {
                                WorkLocation.Loc.WaitList.Order();
                                Hold(0);
                            }
                            else
                            {
                                System.Console.WriteLine("Finns inget fordon!");
                            }
                        }
                        #endregion

                        if (WorkLocation.Loc.Invalid == false && ShallBreak(false) == false)
                        {
                            ActivityStatus preStatus = WorkLocation.Loc.CurrentActivityStatus;
                            // The planned time and information value before the work are used to
                            // prorate cement use when the work is interrupted.
                            double preTimePlanned = WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity;
                            double preInformation = preStatus.Information;

                            StartPeriodicStatisticCounter(PeriodicStatisticTypeEnum.ConcreteProcessWorking);

                            if (MicroAvailabilityProcess != null)
                            {
                                MicroAvailabilityProcess.Continue();
                            }

                            if (CanWorkAutonomous)
                            {
                                //chanes mean that it must react on for example a hold
                                IsWorkingAutonomous = true;
                            }

                            // The slave stays parked here for the whole time the master performs
                            // the concreting.
                            WorkLocation.Loc.WaitList.Wait(this);

                            StopPeriodicStatisticsCounter(false);
                            if (Simulator.Instance.Does3DEngineExist)
                            {
                                Add3DEvent(SimEvent.SimEventEnum.Concreting, 1);
                            }
                            if (MicroAvailabilityProcess != null)
                            {
                                MicroAvailabilityProcess.Pause();
                            }

                            if (IsWorkingAutonomous)
                            {
                                //see head comments way we need to do this again here
                                ChangeSubState(VehicleSubStateEnum.None);

                                IsWorkingAutonomous = false;
                                // Time still left means the activity was interrupted; a zero hold
                                // gives other processes a chance to react first.
                                if (workLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity > 0)
                                {
                                    //Yes, we did an interruption which we don't want
                                    //but which can be fitted within out reasonable possibilities
                                    Hold(0);
                                }
                            }

                            #region Special if any to many vehicles are working
                            //check if there is to many vehicles working in this work assignment
                            if (ShallBreak(false) == false
                                && LastActivityDone.ActivityStatus.VehiclesWorking > 1
                                && LastActivityDone.ActivityStatus.PhaseDone == false)
                            {
                                //make sure that we do not have a situation when we still had a slave vehicle working
                                //even though the activity were already done  
                                List<MineVehicleProcess> list = Simulator.Instance.Works.GetVehicleListWorkAtLocation(WorkLocation, ObjectTypeEnum.Tram);         
                                if (list != null && list.Count > 0)
                                {
                                    list[0].StopActivity(true, StopActivityMethodEnum.ForceStop);
                                }
                            }
                            #endregion

                            #region cement statistics
                            if (UnlimitedCapacity == false)
                            {
                                //now lets calculate the remaining cement so that we know if we got enough to use the next time
                                //a round is done
                                if (WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity > 0)
                                {
                                    //means that we did not complete the work, report back how much we did do
                                    preInformation = preInformation - (WorkLocation.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity / preTimePlanned * (preInformation - InfoBeforeActivity));
                                }

                                //now we now how much we did, now calculate the cement it required and post it to the statistics                    
                                currentLitres = currentLitres - (int)Math.Round((preInformation - InfoBeforeActivity) * ((DevelopmentLocation)WorkLocation.Loc).ThisSection.CementAmountPerMeterForCurrentCement, 0);

                                // A remainder under 1000 litres after a finished phase is dropped,
                                // so the next round starts with a full tank.
                                if (currentLitres < 1000 &&
                                    LastActivityDone.ActivityStatus.PhaseDone)
                                {
                                    currentLitres = 0;
                                }

                                ObjectStateEnum RedirectTo = GetNextState();
                                // A refill is requested only when nothing else redirects the
                                // vehicle and the phase still needs more cement.
                                if (currentLitres <= 0 && RedirectTo == ObjectStateEnum.None
                                    && !LastActivityDone.ActivityStatus.PhaseDone)
                                {
                                    ChangeState(ObjectStateEnum.VehicleSpecific, false);
                                }
                            }

                            #endregion

                            veh.TotalFaces++;
                        }
                        else
                        {
                            ShallBreak(false);
                        }
                    }
                }
                #endregion

                // Without a switch time the activity is closed at once; otherwise ending it is
                // left to the switch logic.
                if (ShallPerformActivitySwitchTime() == false)
                {
                    WorkLocation.Loc.ActivityDone(this, false, ID, LastActivityDone.ActivityStatus);
                }

                // Releases the link to the master made by LockVehicle whatever the outcome of the
                // work.
                VehicleLocks.UnlockAllVehicles();
            }
        }

        /// <summary>
        /// Returns the working cement station with the shortest route. A station with no route is
        /// used only if no routed station has been found yet. Returns null if the vehicle has no
        /// current location.
        /// </summary>
        private CementStation GetClosestWorkingCementStation()
        {
            MineLayout layout = Simulator.Instance.Layout;
            CementStation stat = null;
            CementStation foundStat = null;
            double dist = double.MaxValue;
            MineSection route = null;

            stat = (CementStation)
                    layout.FindLocation(BaseLocation.LocationTypeEnum.CementStation, null, false);
            while (stat != null)
            {
                if (stat.Working)
                {
                    // Standing at a working station ends the search, because no other station can
                    // be closer.
                    if (stat == currentLocation)
                    {
                        //this one is actually closer than any other, could never be closer
                        //and since we are already here there is no reason to check for any other of the cement stations
                        foundStat = stat;
                        break;
                    }
                    else
                    {
                        if (currentLocation == null)
                        {
                            return null;
                        }
                        route = layout.FindWithCreateRouteBetween((BaseLocation)stat, (BaseLocation)currentLocation, true);
                        if (route != null)
                        {
                            if (route.Distance < dist)
                            {
                                dist = route.Distance;
                                foundStat = stat;
                            }
                        }
                        else
                        {
                            if (dist == double.MaxValue)
                            {
                                foundStat = stat;
                            }
                        }
                    }
                }

                stat = (CementStation)layout.FindLocation(BaseLocation.LocationTypeEnum.CementStation, stat, false);
            }

            return foundStat;
        }        

        /// <summary>
        /// Fills a full tank at the chosen station when the tank is empty. It waits in the station
        /// queue if filling cannot start, and arms the cement expiry timer after a completed fill.
        /// </summary>
        protected override void VehicleSpecificWork()
        {
            base.VehicleSpecificWork();
            ConcreteVehicle veh = (ConcreteVehicle)TheVehicle;
            ObjectStateEnum nextState = ObjectStateEnum.None;

            //fill at station if needed
            if (UnlimitedCapacity == false && CurrentLitres == 0 &&
                ClosestFoundStation != null)
            {
                //we aint already at the cement station
                if (ClosestFoundStation != currentLocation)
                {
                    Travel(ClosestFoundStation, null, false);
                }

                // nextState is still None here, so this block always runs.
                if (nextState == ObjectStateEnum.None)
                {
                    //start filling process after transaction have assured our queue position
                    if (CurrentProcess != ProcessTypeEnum.FillCement)
                    {
                        CurrentProcess = ProcessTypeEnum.FillCement;
                    }

                    bool filling = ClosestFoundStation.StartToFill(this);
                    if (filling == false)
                    {
                        ChangeSubState(VehicleSubStateEnum.WaitingForCement);
                        ClosestFoundStation.WaitList.Wait(this);
                        ChangeSubState(VehicleSubStateEnum.None);

                        //something changed while we were waiting
                        nextState = GetNextState();

                        //we must take this opportunity to try to do the fill (if we we're not redirected for some reason)
                        if ( nextState == ObjectStateEnum.Running
                            || nextState == ObjectStateEnum.VehicleSpecific
                            || nextState == ObjectStateEnum.None)
                        {
                            // A second try is made only if waiting did not send the vehicle to
                            // another state.
                            filling = ClosestFoundStation.StartToFill(this);
                        }
                    }

                    // ReSharper disable ConditionIsAlwaysTrueOrFalse
                    if (filling)
                    {
                        int index = 0;
                        // The statistics arrays are sized by the first station used. Their index
                        // is the position of the cement type in that station's fill info.
                        if (veh.TotalTimes4Fill == null)
                        {
                            if (ClosestFoundStation.CementFillInfo != null)
                            {
                                index = ClosestFoundStation.CementFillInfo.Length;
                                veh.TotalTimes4Fill = new Double[index];
                                veh.TimesFilled = new Int32[index];
                            }
                            else
                            {
                                veh.TotalTimes4Fill = new Double[1];
                                veh.TimesFilled = new Int32[1];
                            }
                        }

                        if (ClosestFoundStation.CementFillInfo != null)
                        {
                            // If the cement type is missing from the fill info, the index ends at
                            // its length; the bound check below then skips the statistics.
                            for (index = 0; index < ClosestFoundStation.CementFillInfo.Length; index++)
                            {
                                if (ClosestFoundStation.CementFillInfo[index].CementGuid.Equals(CementID2Fill))
                                {
                                    break;
                                }
                            }
                        }

                        //and now wait, during this time we are not investigated from no one.        
                        TimeLeft = ClosestFoundStation.GetFillTime(CementID2Fill, veh.TankVolumeInLitres);
                        double TimeLeftTemp = TimeLeft;
                        double TimeBefore = Simulator.Instance.CurrentSimulationTime;

                        if (Wait4Fill == null)
                        {
                            Wait4Fill = new WaitPauseObject(TimeLeft, 0, new WaitPauseObject.WaitDoneDelegate(Wait4FillCallback));
                            Wait4Fill.Activate();
                        }
                        else
                        {
                            Wait4Fill.Time = TimeLeft;
                            Wait4Fill.DoAgain();
                        }
                        // The callback releases this wait when the time runs out. An earlier
                        // release, for example by StopVehicleSpecificWork, leaves time over.
                        IdleOL.Wait(this);

                        Wait4Fill.Stop();

                        double TimeNow = Scheduler.scheduler().CurrentTime();
                        // Rounding absorbs floating-point error; only a remainder of exactly 0
                        // counts as a completed fill.
                        TimeLeft = TimeLeft - (TimeNow - TimeBefore);

                        //Add4saferounding
                        TimeLeft = Math.Round(TimeLeft, 2);

                        if (TimeLeft == 0)
                        {
                            // If test for the CementFillInfo length is there because if a project is started with
                            // the CementAmountPerMeterForCurrentCement wrong, cement station count will be -1
                            // next time the vehicle fills up, when first filling up a count will be added to index one above the last +- reported
                            // This only affects the reporting of how may time certain cement is filled and not the station as such
                            // and was never realized when opened in the GUI before, 
                            if ((ClosestFoundStation.CementFillInfo == null ||
                                (index < ClosestFoundStation.CementFillInfo.Length))
                                && index < veh.TotalTimes4Fill.Length)
                            {
                                veh.TotalTimes4Fill[index] += TimeLeftTemp;
                                veh.TimesFilled[index]++;
                            }
                        }

                        // The station is released and its queue woken whether or not the fill was
                        // completed.
                        ClosestFoundStation.EndToFill(this);
                        ClosestFoundStation.WaitList.Order();
                    }

                    // An interrupted fill leaves the tank unchanged, so a refill will be needed
                    // again.
                    if (filling && TimeLeft == 0)
                    {
                        currentLitres = veh.TankVolumeInLitres;
                        CementIDInTruck = CementID2Fill;
                        CurrentProcess = ProcessTypeEnum.None;
                        MustCleanCement = false;
                        
                        //A last workaround to get the vehicle to stay full longer                        
                        if (CementMaxTimeProcess != null)
                        {
                            // Restarts the expiry period from this fill.
                            CementMaxTimeProcess.DoAgain();
                        }
                        else
                        {
							CementMaxTimeProcess = new WaitPauseObject((double)veh.MaxTime4Cement, 1, new WaitPauseObject.WaitDoneDelegate(CleanCement));
                            CementMaxTimeProcess.Activate();
                        }
                    }

                    //something must has changed that took us out of the process for example an allocateWorkToLocation
                    nextState = GetNextState();
                }


                //this is because of the following situation
                //the vehicle waits at a location, then someone calls allocateworktolocation
                //inside that proc there is a checkwork which redirects this vehicle to the cement stations
                //secondly, during the filling process inside VehicleSpecificWork, we set this flag to true             
                //and then weassume that the vehicle is done fullfilling the work at that location 
                //so when the vehicle always comes by, it doesn't work, because it asumes that there is a master vehicle working
                //but because the flag the master vehicle doesn't exist so the slave vehicle won't work 
                if (HasLockedLocation == true)
                {
                    // Releases the work lock taken in PerformAfterWork before going to refill, so
                    // the location is not shown as having work in progress.
                    HasLockedLocation = false;
                    LockList.RemoveLock(workLocation, LockInfo.LockTypeEnum.Work);
                }

                if (nextState != ObjectStateEnum.None
                    && WorkLocation != null
                    && WorkLocation.Loc.CurrentActivityStatus != null
                    && WorkLocation.Loc.CurrentActivityStatus.SlaveVehiclesWorking == 0)
                {
                    // The vehicle was redirected and no slave is working, so the activity is
                    // checked again, letting another vehicle take it.
                    WorkLocation.Loc.CheckAndInvalidateActivity(null, ID);
                }
            }

            if (HasLockedLocation == true)
            {
                HasLockedLocation = false;
                LockList.RemoveLock(workLocation, LockInfo.LockTypeEnum.Work);
            }
        }

        /// <summary>
        /// Callback for MaxTime4Cement
        /// </summary>
        /// <param name="wo"></param>
        /// <param name="statusCode"></param>
        private void CleanCement(WaitPauseObject wo, object statusCode)
        {
            // Cement that expires during work is only flagged so the current pour can finish; the
            // tank is emptied at the next check.
            if (IsCurrentlyWorking)
            {
                MustCleanCement = true;
            }
            else
            {
                currentLitres = 0;
                CementIDInTruck = Guid.Empty;
            }
        }

        /// <summary>
        /// Cancels any work that this vehicle is doing.
        /// </summary>
        /// <returns></returns>
        protected override bool StopVehicleSpecificWork()
        {
            if (CurrentProcess == ProcessTypeEnum.FillCement)
            {
                // With substate None the vehicle is waiting on the fill timer and is woken;
                // otherwise it is pulled out of the station queue.
                if (SubState == VehicleSubStateEnum.None)
                {
                    ReActivate();
                }
                else
                {
                    ClosestFoundStation.WaitList.Order(this);
                }
                return true;
            }

            return false;
        }

        protected override bool PerformNotAvailable()
        {
            // The expiry timer is paused while the vehicle is unavailable, so that time does not
            // age the cement.
            if (CementMaxTimeProcess != null)
            {
                CementMaxTimeProcess.Pause();
            }
            bool result = base.PerformNotAvailable();
            if (CementMaxTimeProcess != null)
            {
                CementMaxTimeProcess.Continue();
            }
            WorkLocation = null;
            return result;
        }

        protected override void PerformAfterWork()
        {
            base.PerformAfterWork();
            if (GetNextState() == ObjectStateEnum.VehicleSpecific)
            {
                HasLockedLocation = true;
                // Holds the location while the vehicle goes to refill so that other vehicles are
                // not sent there in the meantime.
                LockList.AddLock(this, workLocation, LockInfo.LockTypeEnum.Work, LockInfo.LockSubTypeEnum.Any, false);
            }
        }

        private void Wait4FillCallback(WaitPauseObject obj, object val)
        {
            IdleOL.Order();
        }        
        #endregion   


        #region Convinience Properties

        public int CurrentLitres
        {
            get
            {
                return currentLitres;
            }
        }

        /// <summary>
        /// The cement type to fill is the one of the current work location, or Guid.Empty when
        /// there is none.
        /// </summary>
        public Guid CementID2Fill
        {
            get
            {
                if (WorkLocation == null)
                {
                    return Guid.Empty;
                }
                return WorkLocation.Loc.CurrentCementTypeGUID;
            }
        }

        #endregion

        public bool UnlimitedCapacity
        {
            get
            {
                
                // When vehicle-specific work is turned off in the settings, every vehicle acts as
                // if its capacity were unlimited; the setter still stores the vehicle flag.
                return !Simulator.Instance.SimulationSettings.Features.EnableVehicleSpecificWork || ((ConcreteVehicle)TheVehicle).UnlimitedCapacity;
            }
            set
            {     
                ((ConcreteVehicle)TheVehicle).UnlimitedCapacity = value;
            }
        }

        protected override bool IsVehicleSpecificFreeTime
        {
            get
            {
                return false;
            }
        }
    }
}
