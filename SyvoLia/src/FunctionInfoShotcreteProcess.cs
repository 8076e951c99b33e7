/*
 * Drives shotcrete and bolting work for a multi-functional vehicle under one of three
 * sub-functions, chosen by SubFunctions. CheckWork decides whether the vehicle may take a location
 * and, with limited capacity, whether its tank holds enough cement of the right type. If it does
 * not, CheckWork empties the tank and records the nearest working cement station.
 * FunctionSpecificWork then fills the tank at that station and starts a timer that later discards
 * the cement. PerformActivity travels to the face, pairs with the partner vehicle through the
 * location's wait list, credits the length worked and charges the cement used.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Keeps the cement tank state that CheckWork, FunctionSpecificWork and PerformActivity read
    /// and change between calls.
    /// </summary>
    public class FunctionInfoShotcreteProcess : FunctionInfoProcess
    {
        /// <summary>
        /// Counts shotcrete rounds that reached the crediting step in PerformActivity; Reset sets
        /// it back to 0.
        /// </summary>
        public int TotalFacesConcrete;
        /// <summary>
        /// Accumulated fill time per entry of the station's CementFillInfo, indexed the same way.
        /// It grows to the largest station used and stays null until a fill starts.
        /// </summary>
        public double[] TotalTimes4Fill = null;
        #region private member variables...
        /// <summary>
        /// Type of cement in the tank, or Guid.Empty once emptied; a refill is needed when it
        /// differs from the location's CurrentCementTypeGUID.
        /// </summary>
        Guid CementIDInTruck = Guid.Empty;
        /// <summary>
        /// Litres in the tank: set to TankVolumeInLitres after a complete fill and reduced by the
        /// cement charged after each shotcrete round.
        /// </summary>
        int currentLitres;
        /// <summary>
        /// Station chosen by CheckWork for the next refill; FunctionSpecificWork fills only when
        /// this is set and the tank is empty.
        /// </summary>
        CementStation ClosestFoundStation;

        /// <summary>
        /// Timer started after a complete fill that calls CleanCement after MaxTime4Cement; later
        /// fills re-arm it with DoAgain.
        /// </summary>
        WaitPauseObject CementMaxTimeProcess = null;
        /// <summary>
        /// Set when the cement timer expires while the vehicle is working, so that the next
        /// CheckWork empties the tank.
        /// </summary>
        bool MustCleanCement = false;
        /// <summary>
        /// Fill time still remaining; a fill counts as complete only when this reaches 0 after
        /// rounding.
        /// </summary>
        double TimeLeft = 0.0;
        /// <summary>
        /// Switched to FillCement while filling and back to Shotcrete after a complete fill.
        /// </summary>
        ProcessTypeEnum CurrentProcess;

        enum ProcessTypeEnum
        {
            Shotcrete, FillCement
        }

        /// <summary>
        /// When set, FunctionSpecificWork removes the vehicle's work lock on its location and
        /// clears the flag; Reset also clears it.
        /// </summary>
        bool HasLockedLocation = false;

        /// <summary>
        /// Timer that releases the vehicle from IdleOL once the fill time has passed; created on
        /// the first fill and reused for later ones.
        /// </summary>
        WaitPauseObject Wait4Fill;
        #endregion
        public FunctionInfoShotcreteProcess(FunctionInfo fi)
            : base(fi)
        {
        }

        /// <summary>
        /// Dispatches on SubFunctions. Most paths end by reporting ActivityDone. The exceptions are
        /// a shotcrete vehicle sent to RESTING for a refill, and a bolting vehicle whose
        /// preparation did not finish.
        /// </summary>
        public override void PerformActivity(WorkLocationInfo locInfo, MultiFunctionalVehicleProcess veh)
        {
            double cementAmount = 0;
            switch (TheFunction.SubFunctions)
            {
                // Here the vehicle works alongside the shotcrete truck found at the location. It
                // caps the length at what the truck's cement covers, credits that length, and then
                // takes back the part not worked if the activity stopped early.
                case FunctionInfo.SubTypeEnum.MECHANICAL_BOLTING:
                    if (!veh.ShallBreak(false))
                    {
                        BeginAndTravelToWorkLocation(locInfo.Loc, veh);
                        veh.PerformPreparation(locInfo.Activity, locInfo.Loc.ActivityCycleStatus);
                        if (!locInfo.Loc.Invalid && veh.HasStillWork() && veh.PreparationTimeLeft == 0)
                        {
                            // With nobody queued, this vehicle waits on the location's list.
                            // Otherwise the first waiter is released if it can start work now.
                            if (locInfo.Loc.WaitList.Current == 0)
                            {
                                //wait at location...wake up by other
                                var tstart = Simulator.Instance.CurrentSimulationTime;
                                veh.ChangeSubState(VehicleSubStateEnum.IdleAtWorkLocation);
                                locInfo.Loc.WaitList.Wait(veh);
                                veh.ChangeSubState(VehicleSubStateEnum.BeginWork);
                            }
                            else
                            {
                                MineVehicleProcess vsi = (MineVehicleProcess)locInfo.Loc.WaitList.First();
                                if (vsi.CanPerformActivityNow(locInfo.Production, ActivityTypeEnum.WORK, ObjectTypeEnum.DRILL_BOOM))
                                {
                                    //we are already waiting for the first one
                                    locInfo.Loc.WaitList.Order();
                                }
                            }
                            //we have been woken up...
                            if (!locInfo.Loc.Invalid && !veh.ShallBreak(false))
                            {
                                ActivityStatus thisStatus = locInfo.Loc.CurrentActivityStatus;
                                double length = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(thisStatus);
                                // Litres needed = litres per metre × length not yet worked; for
                                // example, 3 m at 400 L/m needs 1200 L.
                                double cementNeeded = ((DevelopmentLocation)locInfo.Loc).ThisSection.CementAmountPerMeterForCurrentCement * length;

                                List<MineVehicleProcess> shotCreteTrucks = Simulator.Instance.Works.GetVehicleListWorkAtLocation(locInfo, ObjectTypeEnum.DRILL_BOOM); //only one shotcrete truck at loc
                                if (shotCreteTrucks != null)
                                {
                                    // The first vehicle in the list is taken as the shotcrete
                                    // truck and cast to ConcreteVehicleProcess.
                                    ConcreteVehicleProcess theConcreteTruck = (ConcreteVehicleProcess)shotCreteTrucks[0];
                                    bool tempBroken = false;
                                    if (!theConcreteTruck.UnlimitedCapacity && theConcreteTruck.CurrentLitres < cementNeeded)
                                    {
                                        //we do not have cement for all the face...
                                        cementAmount = (double)theConcreteTruck.CurrentLitres / ((DevelopmentLocation)locInfo.Loc).ThisSection.CementAmountPerMeterForCurrentCement;
                                        // Only a shortfall larger than MinLengthLimit trims the
                                        // length and marks the run as temporarily broken; a
                                        // smaller shortfall still sprays the full length.
                                        if (cementAmount + MineLocation.MinLengthLimit < length)
                                        {
                                            length = cementAmount;
                                            tempBroken = true;
                                        }
                                    }

                                    double tLeft = locInfo.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity;
                                    // The needed litres are passed divided by 1000. A positive
                                    // time replaces tLeft as the reference used below to work out
                                    // the share actually done.
                                    double t = veh.CalculateWorkTimeAtFace(locInfo, TheFunction.ActivityTimes[0], cementNeeded / 1000, true, TheFunction.ActivityTimeType);
                                    if (t > 0)
                                        tLeft = t;
                                    // Credits the whole length first; the part not worked is taken
                                    // back below if time is still left.
                                    thisStatus.Information += length;
                                    if (t != 0)
                                        locInfo.Loc.PerformActivity(veh, t, tempBroken ? -1 : t, veh.ID, false);
                                    else
                                        veh.Hold(0); //must call hold(0)...
                                    
                                    // Time still left means the work was cut short, and the
                                    // unworked part is taken back. Example: tLeft 60 and 15
                                    // remaining give a worked share of 45/60 = 0.75, so length 4
                                    // becomes 4 − 3 = 1, and that 1 m is removed from Information.
                                    if (locInfo.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity > 0)
                                    {
                                        length -= ((tLeft - locInfo.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity) / tLeft) * length;
                                        thisStatus.Information -= length;
                                    }

                                    // Both outcomes release the first waiting vehicle if it can
                                    // start now, then report ActivityDone and return.
                                    if (veh.HasStillWork() && ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(veh.WorkLocation.Activity) > 0)
                                    {
                                        if (locInfo.Loc.WaitList.Current > 0 && ((MineVehicleProcess)locInfo.Loc.WaitList.First()).CanPerformActivityNow(locInfo.Production, ActivityTypeEnum.WORK, ObjectTypeEnum.DRILL_BOOM))
                                            locInfo.Loc.WaitList.Order(false);
                                        else
                                            Console.WriteLine("Inget att frisläppa!");
                                        locInfo.Loc.ActivityDone(veh, true, veh.ID, veh.LastActivityDone.ActivityStatus);
                                        return; //restart phase
                                    }
                                    else
                                    {
                                        if (locInfo.Loc.WaitList.Current > 0 && ((MineVehicleProcess)locInfo.Loc.WaitList.First()).CanPerformActivityNow(locInfo.Production, ActivityTypeEnum.WORK, ObjectTypeEnum.DRILL_BOOM))
                                            locInfo.Loc.WaitList.Order(false);
                                        else
                                            Scheduler.PrintMessage("Inget 2 att frisläppa");
                                        locInfo.Loc.ActivityDone(veh, true, veh.ID, veh.LastActivityDone.ActivityStatus);
                                        return; //wait until activity is restarted...restart phase
                                    }
                                }
                                locInfo.Loc.ActivityDone(veh, true, veh.ID, veh.LastActivityDone.ActivityStatus);
                                return;
                            }
                        }
                        else
                        {
                            // If preparation is unfinished or the location is invalid, the wait
                            // list is released and the method returns without ActivityDone.
                            locInfo.Loc.WaitList.Order(false);
                            return;
                        }
                    }
                    else
                    {
                        // A vehicle that must break reports the activity done without working.
                        locInfo.Loc.ActivityDone(veh, true, veh.ID, veh.LastActivityDone.ActivityStatus);
                        return;
                    }
                    break;

                // Here the vehicle is the sprayer. It checks its tank first, then travels,
                // prepares and waits for its partner. Finally it charges the tank for the length
                // credited while it waited.
                case FunctionInfo.SubTypeEnum.SHOTCRETE:
                    FunctionInfoShotcrete fiShotCrete = (FunctionInfoShotcrete)TheFunction;
                    //check if we need to refill...
                    bool visit = true;
                    // Remaining length; cem below is the litres it needs, rounded to whole litres.
                    cementAmount = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);
                    int cem = (int)Math.Round(cementAmount * ((DevelopmentLocation)locInfo.Loc).ThisSection.CementAmountPerMeterForCurrentCement, 0);
                    // With limited capacity, the vehicle goes to RESTING instead of working in
                    // three cases: the tank is flagged for cleaning, it holds another cement type,
                    // or it is short of cement. A completely full tank is used even when it is
                    // short.
                    if (!fiShotCrete.UnlimitedCapacity)
                        if (this.MustCleanCement || 
                            (this.CurrentLitres < cem && this.CurrentLitres != fiShotCrete.TankVolumeInLitres) ||
                            !this.CementIDInTruck.Equals(locInfo.Loc.CurrentCementTypeGUID)
                            )
                        {
                            veh.ChangeState(ObjectStateEnum.RESTING, false);
                            return;
                        }
                    if (visit)
                    {
                        BeginAndTravelToWorkLocation(locInfo.Loc, veh);
                        double startLimitInformation = veh.LastActivityDone.ActivityStatus.Information; //if the function breaks, activityDone is called twice and incorrect information. SubStractions is necessary

                        if (!locInfo.Loc.Invalid && !veh.ShallBreak(false))
                        {
                            MobilizeEnum mob = veh.PerformPreparation(locInfo.Activity, locInfo.Loc.ActivityCycleStatus);
                            if (mob != MobilizeEnum.Aborted && !locInfo.Loc.Invalid && veh.HasStillWork() && veh.PreparationTimeLeft == 0)
                            {
                                if (locInfo.Loc.WaitList.Current == 0)
                                {
                                    //wait at location...wake up by other
                                    veh.ChangeSubState(VehicleSubStateEnum.IdleAtWorkLocation);
                                    locInfo.Loc.WaitList.Wait(veh);
                                    veh.ChangeSubState(VehicleSubStateEnum.BeginWork);
                                }
                                else
                                {
                                    // Another vehicle is already queued, so the partner is locked
                                    // to this location and the location's queue is released.
                                    LockedVehicleAndCapacityInfo lock_info = veh.VehicleLocks.LockVehicle(veh, veh.WorkLocation.Loc, veh.WorkLocation.Activity, 0);
                                    if (lock_info != null)
                                    {
                                        veh.WorkLocation.Loc.WaitList.Order();
                                        veh.Hold(0);
                                    }
                                    else
                                        Console.WriteLine("Finns inget fordon!");
                                    
                                }

                                if (!locInfo.Loc.Invalid && !veh.ShallBreak(false))
                                {
                                    ActivityStatus thisStatus = locInfo.Loc.CurrentActivityStatus;
                                    double tLeft = locInfo.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity;
                                    // Information before the wait; together with
                                    // startLimitInformation it gives the length credited during
                                    // this round.
                                    double infoSave = thisStatus.Information;
                                    locInfo.Loc.WaitList.Wait(veh);
                                    // If more than one vehicle works on a phase that is not yet
                                    // done, the first DRILL_RIG vehicle at the location is
                                    // force-stopped.
                                    if (!veh.ShallBreak(false) && veh.LastActivityDone.ActivityStatus.VehiclesWorking > 1 && !veh.LastActivityDone.ActivityStatus.PhaseDone)
                                    {
                                        List<MineVehicleProcess> shotCreteTrucks = Simulator.Instance.Works.GetVehicleListWorkAtLocation(locInfo, ObjectTypeEnum.DRILL_RIG); //only one shotcrete truck at loc
                                        if (shotCreteTrucks != null && shotCreteTrucks.Count > 0)
                                            shotCreteTrucks[0].StopActivity(true, MineVehicleProcess.StopActivityMethodEnum.ForceStop);
                                    }

                                    // Example: start 10 m, saved 14 m, and a quarter of the time
                                    // still left. infoSave becomes 14 − 0.25 × 4 = 13, so 3 m at
                                    // 400 L/m takes 1200 L from the tank.
                                    if (!fiShotCrete.UnlimitedCapacity)
                                    {
                                        //ajust time according to this cement...
                                        if (locInfo.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity > 0)
                                        {
                                            // Takes off the unsprayed share of what this round
                                            // credited, so only the sprayed part is charged.
                                            infoSave -= (locInfo.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity / tLeft) * (infoSave - startLimitInformation);
                                        }
                                        //subtract after this one to see if next could be mine
                                        this.currentLitres -= (int)Math.Round((infoSave - startLimitInformation) * ((DevelopmentLocation)locInfo.Loc).ThisSection.CementAmountPerMeterForCurrentCement, 0);
                                        // Once the phase is done, a remainder under 1000 L is
                                        // dropped and the tank is treated as empty.
                                        if (currentLitres < 1000 && veh.LastActivityDone.ActivityStatus.PhaseDone) //some tests tells if we have drilled100%
                                            this.currentLitres = 0;
                                        // An empty tank before the phase is done sends the vehicle
                                        // to RESTING whenever its next state would be WORK.
                                        ObjectStateEnum nextState = veh.GetNextState(false);
                                        if (currentLitres <= 0 && nextState == ObjectStateEnum.WORK && !veh.LastActivityDone.ActivityStatus.PhaseDone)
                                            veh.ChangeState(ObjectStateEnum.RESTING, false);
                                    }

                                    // Counted only when the location stayed valid and the vehicle
                                    // did not have to break after its preparation.
                                    this.TotalFacesConcrete++;
                                }
                            }
                        }
                            // ActivityDone is skipped when an activity switch time is due. All
                            // vehicle locks are released on this path either way.
                            if (!veh.ShallPerformActivitySwitchTime())
                                locInfo.Loc.ActivityDone(veh, false, veh.ID, veh.LastActivityDone.ActivityStatus);

                        veh.VehicleLocks.UnlockAllVehicles();
                        return;
                    }
                    break;

                // Uses the same length capping and time-share correction as MECHANICAL_BOLTING. It
                // draws on the vehicle's own cement, uses no wait list and credits
                // locInfo.Activity.
                case FunctionInfo.SubTypeEnum.MECHANICAL_SHOTCRETE:
                    if (!veh.ShallBreak(false))
                    {
                        BeginAndTravelToWorkLocation(locInfo.Loc, veh);
                            veh.PerformPreparation(locInfo.Activity, locInfo.Loc.ActivityCycleStatus);

                        if (!locInfo.Loc.Invalid && veh.HasStillWork() && veh.PreparationTimeLeft == 0)
                        {
                            double length = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);
                            double cementNeeded = ((DevelopmentLocation)locInfo.Loc).ThisSection.CementAmountPerMeterForCurrentCement * length;
                            bool tempBroken = false;
                            if (!veh.UnlimitedCapacity && veh.CurrentLitres < cementNeeded)
                            {
                                //we do not have cement for all the face...
                                cementAmount = (double)veh.CurrentLitres / ((DevelopmentLocation)locInfo.Loc).ThisSection.CementAmountPerMeterForCurrentCement;
                                if (cementAmount + MineLocation.MinLengthLimit < length)
                                {
                                    length = cementAmount;
                                    tempBroken = true;
                                }
                            }

                            double tLeft = locInfo.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity;
                            double t = veh.CalculateWorkTimeAtFace(locInfo, TheFunction.ActivityTimes[0], cementNeeded / 1000, true, TheFunction.ActivityTimeType);
                            if (t > 0)
                                tLeft = t;
                            locInfo.Activity.Information += length;
                            // Only a positive time runs the activity; otherwise Hold(0) is called.
                            if (t > 0)
                                locInfo.Loc.PerformActivity(veh, t, tempBroken ? -1 : t, veh.ID, false);
                            else
                                veh.Hold(0); //must call hold(0)...

                            if (locInfo.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity > 0)
                            {
                                length -= ((tLeft - locInfo.Loc.ActivityCycleStatus.TimeLeft4CurrentActivity) / tLeft) * length;
                                locInfo.Activity.Information -= length;
                            }

                            // Both outcomes report ActivityDone and return, whether or not drilled
                            // length remains.
                            if (veh.HasStillWork() && ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity) > 0)
                            {
                                locInfo.Loc.ActivityDone(veh, true, veh.ID, veh.LastActivityDone.ActivityStatus);
                                return; //restart phase
                            }
                            else
                            {
                                locInfo.Loc.ActivityDone(veh, true, veh.ID, veh.LastActivityDone.ActivityStatus);
                                return; //wait until activity is restarted...restart phase
                            }
                        }
                    }
                    else
                        locInfo.Loc.ActivityDone(veh, true, veh.ID, veh.LastActivityDone.ActivityStatus);
                    break;
            }


        }

        /// <summary>
        /// Refuses any phase after the first and sets the vehicle's object type for the
        /// sub-function. It then requires the base check to pass before weighing the master and
        /// slave vehicles already working at the activity.
        /// </summary>
        public override bool CheckWork(MultiFunctionalVehicleProcess veh, WorkLocationInfo locInfo, bool force)
        {
            if (locInfo.Activity.CurrentPhase > 1)
                return false;
            switch (TheFunction.SubFunctions)
            {

                case FunctionInfo.SubTypeEnum.MECHANICAL_BOLTING:
                    // Acts as DRILL_RIG. It is accepted when no master works and a slave either
                    // already works or can be reserved; a working master means refusal.
                    veh.SetVehicleObjectType(ObjectTypeEnum.DRILL_RIG);
                    if (base.CheckWork(veh, locInfo, force))
                    {
                        int i;

                    {
                        i = locInfo.Activity.MasterVehiclesWorking;
                        if (i == 0)
                        {
                            i = locInfo.Activity.SlaveVehiclesWorking;
                            if (i == 0)
                            {
                                // A non-null list means a slave vehicle was reserved for this
                                // work.
                                List<VehicleStateInfo> truckList = Simulator.Instance.TruckManager.RequestAndReserveSlaveVehicle(
                                    ActivityTypeEnum.WORK, locInfo, false);
                                if (truckList != null)
                                {
                                    return true;
                                }

                            }
                            else
                                return true;
                        }
                    }

                    }
                    return false;

                case FunctionInfo.SubTypeEnum.SHOTCRETE:
                    // Acts as DRILL_BOOM. It is accepted only while no slave works, and only if a
                    // master already works or a waiting master can be assigned here.
                    FunctionInfoShotcrete fiShotCrete = (FunctionInfoShotcrete)TheFunction;
                    veh.SetVehicleObjectType(ObjectTypeEnum.DRILL_BOOM);
                    // Cement flagged by the expiry timer during work is discarded here before the
                    // check.
                    if (this.MustCleanCement)
                        Clean();
                    if (base.CheckWork(veh, locInfo, force))
                    {
                        veh.ChangeSubState(VehicleSubStateEnum.BeginWork);

                        int i;
                        if (locInfo.Activity.SlaveVehiclesWorking == 0)
                        {
                            if (!fiShotCrete.UnlimitedCapacity)
                            {
                                double length = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);
                                int cem = (int)Math.Round(length * ((DevelopmentLocation)locInfo.Loc).ThisSection.CementAmountPerMeterForCurrentCement, 0);
                                // Same tank test as in PerformActivity: a refill is needed for the
                                // clean flag, a wrong cement type, or a shortfall while not full.
                                if (this.MustCleanCement || (this.CurrentLitres < cem && this.CurrentLitres != fiShotCrete.TankVolumeInLitres) ||
                                    !this.CementIDInTruck.Equals(locInfo.Loc.CurrentCementTypeGUID)
                                    )
                                {
                                    //check if some is waiting...
                                    bool someoneWasWaiting = Simulator.Instance.Vehicles.CanOtherVehicleWorkAtLocation(ActivityTypeEnum.WORK, ObjectTypeEnum.DRILL_BOOM, locInfo, veh);
                                    // If another vehicle can work here, this one refuses rather
                                    // than leaving to refill.
                                    if (someoneWasWaiting)
                                        return false;
                                    else if (this.CementIDInTruck != Guid.Empty && !CementIDInTruck.Equals(locInfo.Loc.CurrentCementTypeGUID))
                                    {
                                        //no free, check if they will be waiting...
                                        if (Simulator.Instance.Works.ExistLocationsWhereCementIsNeeded(this.CementIDInTruck))
                                            return false;
                                    }
                                    // Empties the tank so that FunctionSpecificWork refills it at
                                    // the station chosen next.
                                    Clean();

                                    CementStation cs = GetClosestWorkingCementStation(veh.CurrentLocation);
                                    // With no working station found, the vehicle waits for better
                                    // availability and the work is refused.
                                    if (cs == null)
                                    {
                                        veh.ChangeSubState(VehicleSubStateEnum.NoWorkTodayWaitForBetterAvailability);
                                        return false;
                                    }
                                    else
                                        ClosestFoundStation = cs;
                                }
                            }
                            //the cement is ok
                            i = locInfo.Activity.MasterVehiclesWorking;
                            if (i == 0)
                            {
                                // A waiting master vehicle is assigned this location so that it
                                // pairs with the current vehicle.
                                MineVehicleProcess shotcreteDevice = Simulator.Instance.TruckManager.GetMasterVehicleWaiting(locInfo);
                                if (shotcreteDevice != null)
                                {
                                    Simulator.Instance.Works.AssignWorkForVehicle(shotcreteDevice, locInfo);
                                    return true;
                                }
                            }
                            else
                                return true;
                        }
                    }
                    return false;

                case FunctionInfo.SubTypeEnum.MECHANICAL_SHOTCRETE:
                    // Accepted as BOLTER_LOADER when nobody works, or when a slave works and
                    // another slave can be reserved. Accepted as DRILL_BOOM when a master works
                    // but no slave does.
                    veh.SetVehicleObjectType(ObjectTypeEnum.BOLTER_LOADER);
                    if (base.CheckWork(veh, locInfo, force))
                    {
                        int i = locInfo.Activity.MasterVehiclesWorking;
                        if (i == 0)
                        {
                            i = locInfo.Activity.SlaveVehiclesWorking;
                            if (i == 0)
                            {
                                veh.SetVehicleObjectType(ObjectTypeEnum.BOLTER_LOADER);
                                return true;
                            }
                            List<VehicleStateInfo> truckList = Simulator.Instance.TruckManager.RequestAndReserveSlaveVehicle(
                                ActivityTypeEnum.WORK, locInfo, false);
                            if (truckList != null)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            i = locInfo.Activity.SlaveVehiclesWorking;
                            if (i == 0)
                            {
                                veh.SetVehicleObjectType(ObjectTypeEnum.DRILL_BOOM);
                                return true;
                            }
                        }
                    }
                    return false;

            }
            return false;

        }
        /// <summary>
        /// Returns tank, fill state and counters to their starting values. Wait4Fill is reset and
        /// dropped, so the next fill creates a new timer.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.currentLitres = 0;
            this.ClosestFoundStation = null;
            this.CurrentProcess = ProcessTypeEnum.Shotcrete;
            this.MustCleanCement = false;
            this.TimeLeft = 0;
            this.CementIDInTruck = Guid.Empty;
            this.HasLockedLocation = false;
            if (Wait4Fill != null)
            {
                Wait4Fill.Reset();
                Wait4Fill = null;
            }
            TotalTimes4Fill = null;
            TotalFacesConcrete = 0;
        }

        /// <summary>
        /// Ends the fill timer along with the base process.
        /// </summary>
        public override void Terminate()
        {
            base.Terminate();
            if (Wait4Fill != null)
                Wait4Fill.terminate();
        }
        /// <summary>
        /// Empties the tank and forgets its cement type, so every later tank test asks for a
        /// refill.
        /// </summary>
        public void Clean()
        {
            currentLitres = 0;
            CementIDInTruck = Guid.Empty;
        }
        #region properties


        public int CurrentLitres
        {
            get
            { return this.currentLitres; }
        }
        #endregion
        /// <summary>
        /// Refills when capacity is limited, the tank is empty and a station has been chosen. The
        /// vehicle travels there, starts filling or queues, and waits out the fill time. Only a
        /// fill that runs its full time fills the tank with the location's cement and restarts the
        /// expiry timer.
        /// </summary>
        public override void FunctionSpecificWork(MultiFunctionalVehicleProcess veh)
        {
            FunctionInfoShotcrete fiShotCrete = (FunctionInfoShotcrete)TheFunction;
            base.FunctionSpecificWork(veh);
            // Starts as WORK, so a fill is always attempted once the vehicle reaches the station.
            ObjectStateEnum nextState = ObjectStateEnum.WORK;
            MineLocation curentLoc = veh.WorkLocation.Loc;
            if (!fiShotCrete.UnlimitedCapacity && this.CurrentLitres == 0 && this.ClosestFoundStation != null)
                {
                        if (ClosestFoundStation != veh.CurrentLocation)
                        {
                            veh.Travel(ClosestFoundStation, null, false);
                        }
                        if (nextState == ObjectStateEnum.WORK)
                        {
                            if (this.CurrentProcess != ProcessTypeEnum.FillCement)
                            {
                                this.CurrentProcess = ProcessTypeEnum.FillCement;
                            }
                            //started one continue with another...
                            bool started = ClosestFoundStation.StartToFill(veh);
                            if (!started)
                            {
                                veh.ChangeSubState(VehicleSubStateEnum.NoWorkTodayWaitForBetterAvailability);
                                ClosestFoundStation.WaitList.Wait(veh);
                                veh.ChangeSubState(VehicleSubStateEnum.BeginWork);
                                nextState = veh.GetNextState(false);
                                if (nextState == ObjectStateEnum.WORK || nextState == ObjectStateEnum.MOVE ||
                                    nextState == ObjectStateEnum.RESTING)
                                    started = ClosestFoundStation.StartToFill(veh);
                            }
                            if (started)
                            {
                                int idx = 0;
                                // Grows TotalTimes4Fill to the station's entry count; Array.Resize
                                // keeps the existing totals and creates the array when it is null.
                                if (TotalTimes4Fill == null || TotalTimes4Fill.Length < ClosestFoundStation.CementFillInfo.Length)
                                {
                                    idx = ClosestFoundStation.CementFillInfo.Length;
                                    Array.Resize(ref TotalTimes4Fill, idx);
                                }
                                idx = 0;
                                // Looks up the station entry for the cement to fill. With no
                                // match, idx ends at the length and no fill time is added.
                                for (; idx < ClosestFoundStation.CementFillInfo.Length; idx++)
                                {
                                    if (ClosestFoundStation.CementFillInfo[idx].CementGuid.Equals(this.CementID2Fill(curentLoc)))
                                        break;
                                }
                                TimeLeft = ClosestFoundStation.GetFillTime(this.CementID2Fill(curentLoc), fiShotCrete.TankVolumeInLitres);
                                double thisTimeLeft = TimeLeft;
                                double tStart = Simulator.Instance.CurrentSimulationTime;
                                if (Wait4Fill == null)
                                {
                                    // The timer's callback orders the vehicle out of IdleOL when
                                    // the fill time has passed.
                                    Wait4Fill = new WaitPauseObject(TimeLeft, veh, Wait4FillCallback);
                                    Wait4Fill.Activate();
                                }
                                else
                                {
                                    Wait4Fill.Time = TimeLeft;
                                    Wait4Fill.DoAgain();
                                }
                                // The vehicle waits in IdleOL until it is released, and then the
                                // timer is stopped.
                                veh.IdleOL.Wait(veh);
                                Wait4Fill.Stop();
                                double tDone = Scheduler.scheduler().CurrentTime();
                                // Subtracts the time actually waited; rounding to two decimals
                                // absorbs tiny floating-point differences. Example: a fill time of
                                // 12.5 waited in full leaves 0, and 12.5 is added to that entry's
                                // total.
                                TimeLeft -= tDone - tStart;
                                TimeLeft = Math.Round(TimeLeft, 2);
                                if (TimeLeft == 0 && idx < ClosestFoundStation.CementFillInfo.Length)
                                    TotalTimes4Fill[idx] += thisTimeLeft;
                                // The station is released and its list ordered whether or not the
                                // fill finished.
                                ClosestFoundStation.EndToFill(veh);
                                ClosestFoundStation.WaitList.Order();
                            }
                            // An interrupted fill leaves the tank empty with the station still
                            // chosen, so the next call tries again.
                            if (started && TimeLeft == 0)
                            {
                                this.currentLitres = fiShotCrete.TankVolumeInLitres;
                                this.CementIDInTruck = this.CementID2Fill(curentLoc);
                                this.CurrentProcess = ProcessTypeEnum.Shotcrete;
                                this.MustCleanCement = false;
                                // The expiry timer runs from the end of each complete fill.
                                if (CementMaxTimeProcess != null)
                                    CementMaxTimeProcess.DoAgain();
                                else
                                {
                                    CementMaxTimeProcess = new WaitPauseObject(fiShotCrete.MaxTime4Cement, veh, CleanCement);
                                    CementMaxTimeProcess.Activate();
                                }
                            }
                            nextState = veh.GetNextState(false);
                        }

                        if (HasLockedLocation)
                        {
                            HasLockedLocation = false;
                            veh.LockList.RemoveLock(veh.WorkLocation, LockInfo.LockTypeEnum.Work);
                        }
                        // If the vehicle will not work next and no slave works at its location,
                        // the location checks whether to invalidate its activity.
                        if (nextState != ObjectStateEnum.WORK)
                        {
                            if (curentLoc != null && curentLoc.CurrentActivityStatus.SlaveVehiclesWorking == 0)
                            {
                                curentLoc.CheckAndInvalidateActivity(null, veh.ID);
                            }
                        }
                }

            if (HasLockedLocation)
            {
                HasLockedLocation = false;
                veh.LockList.RemoveLock(veh.WorkLocation, LockInfo.LockTypeEnum.Work);
            }
        }
        /// <summary>
        /// Cement type a location wants, or Guid.Empty when there is no location.
        /// </summary>
        public Guid CementID2Fill(MineLocation loc)
        {
            if (loc == null)
                return Guid.Empty;
            return loc.CurrentCementTypeGUID;
        }
        /// <summary>
        /// Estimates face time for the remaining drilled length, passing the needed litres divided
        /// by 1000; extraInfo is always null.
        /// </summary>
        public override double CalculateWorkTime(MultiFunctionalVehicleProcess veh, WorkLocationInfo locInfo, out object extraInfo)
        {
            extraInfo = null;
            double cementAmount = ((DevelopmentLocation)locInfo.Loc).GetDrilledLengthNotWorkedAt(locInfo.Activity);
            cementAmount = ((DevelopmentLocation)locInfo.Loc).ThisSection.CementAmountPerMeterForCurrentCement * cementAmount;
            return veh.CalculateWorkTimeAtFace(locInfo, TheFunction.ActivityTimes[0], cementAmount / 1000, false, locInfo.Activity.TheActivity.ActivityTimeBasis);
        }
        /// <summary>
        /// Walks all cement stations with FindLocation, passing the previous station to get the
        /// next one. A working station at currentLoc is chosen at once; otherwise the working
        /// station with the shortest route wins. A station with no route is kept only until one
        /// with a route is found. Returns null if none works, or on a null currentLoc.
        /// </summary>
        CementStation GetClosestWorkingCementStation(BaseLocation currentLoc)
        {
            MineLayout layout = Simulator.Instance.Layout;
            CementStation cs = null, closestFoundStation = null;
            double bestDist = double.MaxValue;
            MineSection cTravelRoute = null;
            cs = (CementStation)layout.FindLocation(BaseLocation.LocationTypeEnum.CementStation, null, false);
            while (cs != null)
            {
                if (cs.Working)
                {
                    if (cs == currentLoc)
                    {
                        closestFoundStation = cs;
                        break;
                    }
                    else
                    {
                        if (currentLoc == null)
                            return null;
                        cTravelRoute = layout.FindWithCreateRouteBetween(cs, currentLoc, true);
                        if (cTravelRoute != null)
                        {
                            if (cTravelRoute.Distance < bestDist)
                            {
                                bestDist = cTravelRoute.Distance;
                                closestFoundStation = cs;
                            }
                        }
                        else if (bestDist == double.MaxValue)
                            closestFoundStation = cs;
                    }
                }
                cs = (CementStation)layout.FindLocation(BaseLocation.LocationTypeEnum.CementStation, cs, false);
            }
            return closestFoundStation;
        }
        /// <summary>
        /// Callback for Wait4Fill: val is the vehicle, which is released from its IdleOL wait.
        /// </summary>
        void Wait4FillCallback(WaitPauseObject obj, object val)
        {
            ((MineVehicleProcess)val).IdleOL.Order();
        }

        /// <summary>
        /// Expiry callback. A vehicle that is still working only gets MustCleanCement set, and the
        /// next CheckWork empties its tank; otherwise the tank is emptied at once.
        /// </summary>
        void CleanCement(WaitPauseObject wo, object statusCode)
        {
            //If Truck is Working during this time clean after work - else just clean
            if (((MineVehicleProcess)statusCode).IsCurrentlyWorking)
            {
                this.MustCleanCement = true;
                return;
            }
            this.currentLitres = 0;
            this.CementIDInTruck = Guid.Empty;
        }
        /// <summary>
        /// Always returns false in this class.
        /// </summary>
        protected bool StopVehicleSpecificWork(MultiFunctionalVehicleProcess veh)
        {
            return false;
        }
    }
}
