/*
 * Simulates a mine vehicle's shotcrete function, which sprays cement over the drilled length of a
 * development location. A vehicle can act as a master that does the timed spraying, as a slave
 * that supplies cement from a tank and waits, or as a single vehicle that does both. CheckWork
 * decides whether a vehicle may take the work and, in the Both role, which part it plays,
 * reserving a partner vehicle when one is needed; PerformActivity then pairs master and slave
 * through the location's wait list. For a limited tank, CheckWork in the slave role picks the
 * closest working cement station, FunctionSpecificWork fills the tank there on a timer and starts
 * a second timer after which the cement must be cleaned, and PerformActivity deducts the litres
 * sprayed. The tank state (currentLitres, CementIDInTruck, MustCleanCement, ClosestFoundStation)
 * is shared by these methods across calls.
 */
using System;
using System.Collections.Generic;
using SimCore;
using SimBasics;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Beyond the base data, GetObjectData writes only the tank volume and the cement time limit;
    /// all other fields are runtime state that reset puts back to its start values.
    /// </summary>
    [Serializable]
    public class FunctionInfoShotcrete : FunctionInfo
    {
        #region enums

        /// <summary>
        /// Marks whether the vehicle is in the middle of filling cement: FunctionSpecificWork sets
        /// FillCement when it starts a fill and sets None again once the tank is full.
        /// </summary>
        private enum ProcessTypeEnum
        {
            None,
            FillCement
        }

        #endregion enums

        #region public_data

        /// <summary>
        /// Counts slave rounds that got through the wait for the master without a location
        /// invalidation or a break; it is zeroed by reset.
        /// </summary>
        public int TotalFacesConcrete;

        /// <summary>
        /// Accumulated fill time per entry of the station's CementFillInfo array, indexed by the
        /// cement's position there; only fills that ran to the end are added, and the array is
        /// created and grown on demand.
        /// </summary>
        public double[] TotalTimes4Fill;

        /// <summary>
        /// When true, the slave role skips every tank test and litre deduction, and
        /// FunctionSpecificWork never drives to a station to fill.
        /// </summary>
        public bool UnlimitedCapacity = true;

        #endregion public_data

        #region private_data

        /// <summary>
        /// Litres in the tank: set to the full tank volume after a complete fill, reduced after
        /// each slave spraying round, and set to 0 by Clean, CleanCement and reset.
        /// </summary>
        private int currentLitres = 0;

        /// <summary>
        /// Station chosen by CheckWork in the slave role when the tank needs refilling;
        /// FunctionSpecificWork fills only when this is set and the tank holds 0 litres.
        /// </summary>
        private CementStation ClosestFoundStation = null;

        /// <summary>
        /// Timer started after each complete fill; when it expires it calls CleanCement, which
        /// empties the tank or flags it for cleaning. It is created once and restarted with
        /// DoAgain.
        /// </summary>
        private WaitPauseObject CementMaxTimeProcess = null;

        /// <summary>
        /// Timer that wakes the vehicle from its idle wait once the fill time has passed; it is
        /// created on the first fill and reused afterwards.
        /// </summary>
        private WaitPauseObject Wait4Fill = null;

        /// <summary>
        /// Litres held by a full tank, 5000 by default; this is both the amount filled and the
        /// value that counts as full in the refill tests.
        /// </summary>
        private int tankVolumeInLitres = 5000;

        /// <summary>
        /// Set by CleanCement when the cement timer expires while the vehicle is working; while
        /// set, the slave refill test fails and CheckWork empties the tank, and only a complete
        /// fill or reset clears it.
        /// </summary>
        private bool MustCleanCement = false;

        /// <summary>
        /// Remaining fill time of the current fill; a value of 0 after rounding is how a fill is
        /// judged complete.
        /// </summary>
        private double TimeLeft = 0.0;

        /// <summary>
        /// 3600 * 6 = 21600, in the time unit used by the WaitPauseObject timers, passed when the
        /// cement timer is created.
        /// </summary>
        private int maxTime4Cement = 3600 * 6;

        private FunctionInfoShotcrete.ProcessTypeEnum CurrentProcess = FunctionInfoShotcrete.ProcessTypeEnum.None;

        /// <summary>
        /// The ID of the cement in the tank, or Guid.Empty when the tank is empty or cleaned.
        /// </summary>
        private Guid CementIDInTruck = Guid.Empty;

        /// <summary>
        /// When true, FunctionSpecificWork stops the vehicle's work on its work location, drops the
        /// location's reservation and clears the flag.
        /// </summary>
        private bool HasLockedLocation = false;

        #endregion private_data

        #region construction

        /// <summary>
        /// Constructor method.
        /// </summary>
        public FunctionInfoShotcrete(FunctionInfo.SubTypeEnum subType)
            : base(ActivityTypeEnum.Shotcreting, subType)
        {
        }

        /// <summary>
        /// Loads the object from stream.
        /// </summary>
        /// <param name="info">serialization info.</param>
        /// <param name="context">Streaming context</param>
        protected FunctionInfoShotcrete(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // A stream without the version key throws in GetInt32; the empty catch leaves version
            // at 0, so such a stream is read exactly like version 1.
            int version = 0;
            try
            {
                version = info.GetInt32("fisVersion");
            }
            catch
            { }

            // Versions 0 and 1 read the same two keys; any other version number throws, so the
            // keys must match those written by GetObjectData.
            switch (version)
            {
                case 0:
                case 1:
                    {
                        tankVolumeInLitres = info.GetInt32("tankVolumeInLitres");
                        maxTime4Cement = info.GetInt32("maxTime4Cement");
                    }
                    break;
                default:
                    throw new Exception("Not supported version for multi functional list class!");
            }
        }

        #endregion construction

        #region properties

        /// <summary>
        /// Rejects 0 and negative volumes, since the value is the fill amount and the full-tank
        /// level in the refill tests.
        /// </summary>
        public int TankVolumeInLitres
        {
            get
            {
                return tankVolumeInLitres;
            }
            set
            {
                if (value <= 0)
                {
                    throw new Exception("The tank volume must be above 0 for concrete function!");
                }
                tankVolumeInLitres = value;
            }
        }

        /// <summary>
        /// Rejects 0 and negative values; the value is read when the cement timer is first created
        /// in FunctionSpecificWork.
        /// </summary>
        public int MaxTime4Cement
        {
            get
            {
                return maxTime4Cement;
            }
            set
            {
                if (value <= 0)
                {
                    throw new Exception("The max time until tank must be cleaned must be above 0 for concrete function!");
                }
                maxTime4Cement = value;
            }
        }

        /// <summary>
        /// Read-only; the level changes only through filling, spraying deductions and cleaning.
        /// </summary>
        public int CurrentLitres
        {
            get
            {
                return currentLitres;
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Saves the object to stream.
        /// </summary>
        /// <param name="info">serialization info.</param>
        /// <param name="context">Streaming context</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Base data is written first; the keys below must match those read by the stream
            // constructor.
            base.GetObjectData(info, context);

            // Version 1 is one of the two versions the stream constructor accepts.
            info.AddValue("fisVersion", 1);
            info.AddValue("tankVolumeInLitres", tankVolumeInLitres);
            info.AddValue("maxTime4Cement", maxTime4Cement);
        }

        /// <summary>
        /// Method for performing activity.
        /// </summary>
        /// <param name="loc">What location to perform activity at.</param>
        /// <param name="veh">Performer of activity.</param>
        public override void PerformActivity(MineLocation loc, MultiFunctionalVehicle veh)
        {
            // Holds a length computed from the available cement and is reused by each branch.
            double length = 0.0;
            // The role comes from the constructor: Master times and performs the spraying, Slave
            // supplies cement and waits for the master, and Both does the whole job alone.
            switch (this.SubFunctions)
            {
                case FunctionInfo.SubTypeEnum.Master:
                    {
                        // A master that must break reports the activity done without beginning it.
                        if (veh.ShallBreak())
                        {
                            loc.ActivityDone(veh, true, veh.ID, veh.LastActivityDone);
                            return;
                        }

                        // The master passes true here, while the slave branch passes false.
                        loc.BeginActivity(true, veh.ID);

                        this.PerformPreparation(veh, loc, loc.ActivityCycleStatus);
                        // If preparation is unfinished, the location is invalid or the vehicle has
                        // no work left, the first vehicle in the wait list is released and the
                        // method returns without calling ActivityDone.
                        if (loc.Invalid || !veh.HasStillWork() || this.PreparationTimeLeft != 0)
                        {
                            loc.WaitList.Order(false);
                            return;
                        }

                        // wait for the slave vehicle to arrive
                        if (loc.WaitList.Current == 0)
                        {
                            // WaitForBreak is set during the wait so that StopActivity, seeing
                            // this substate, can order the wait list and wake this vehicle.
                            veh.ChangeSubState(CVehicleBase.VehicleSubStateEnum.WaitForBreak);
                            loc.WaitList.Wait(veh);
                            veh.ChangeSubState(CVehicleBase.VehicleSubStateEnum.Normal);
                        }
                        else if (((MineVehicle)loc.WaitList.First()).CanPerformActivityNow(ActivityTypeEnum.Shotcreting, ObjectTypeEnum.Slave))
                        {
                            // A slave is already waiting and able to shotcrete, so Order wakes it
                            // to work alongside.
                            loc.WaitList.Order();
                        }
                        else
                        {
                            Console.WriteLine("Typ är inte OK!");
                        }

                        // Time has passed while waiting, so the location and break state are
                        // checked again before work starts.
                        if (loc.Invalid || veh.ShallBreak())
                        {
                            break;
                        }

                        ActivityStatus actStatus = loc.CurrentActivityStatus;
                        // Example: 4 m still unworked with a cement amount of 50 per meter gives
                        // an amountToWork of 200, the same unit as the slave's litres.
                        double lengthToWork = ((DevelopmentLocation)loc).GetDrilledLengthNotWorkedAt(loc.CurrentActivityStatus);
                        double amountToWork = ((DevelopmentLocation)loc).ThisSection.CementAmountPerMeterForCurrentCement * lengthToWork;
                        // The first slave registered for this location and activity is the one
                        // whose tank limits the work.
                        List<MineVehicle> slaves = Simulator.Instance.Works.GetVehicleListWorkAtLocation(new WorkLocationInfo(loc, loc.CurrentActivityStatus), ObjectTypeEnum.Slave).ConvertAll(p => p.TheVehicle);
                        if (slaves == null)
                        {
                            loc.ActivityDone(veh, true, veh.ID, veh.LastActivityDone);
                            return;
                        }

                        ConcreteVehicle slave = (ConcreteVehicle)slaves[0];
                        // Example: with 150 litres, 3 m can be sprayed; the 4 m is cut to 3 only
                        // if 3 plus MinLengthLimit is still less than 4, so a small shortfall is
                        // sprayed in full.
                        if (!slave.UnlimitedCapacity && (slave.CurrentLitres < amountToWork))
                        {
                            length = (double)slave.CurrentLitres / (double)((DevelopmentLocation)loc).ThisSection.CementAmountPerMeterForCurrentCement;
                            if ((length + MineLocation.MinLengthLimit) < lengthToWork)
                            {
                                lengthToWork = length;
                            }
                        }

                        // The cycle's remaining time is the default reference, replaced by the
                        // computed work time when that is positive, so the interruption ratio
                        // below uses the duration actually scheduled.
                        double startTimeLeft = loc.ActivityCycleStatus.TimeLeft4CurrentActivity;
                        // The amount is divided by 1000 before it is passed, e.g. 200 becomes 0.2.
                        double workTimeNeeded = veh.CalculateWorkTimeAtFace(loc, this.ActivityTimes[0], (amountToWork / 1000.0), true,
                            this.ActivityTimeType);
                        if (workTimeNeeded > 0)
                        {
                            startTimeLeft = workTimeNeeded;
                        }

                        // The whole length is booked in advance and corrected below if the
                        // activity is cut short.
                        actStatus.Information += lengthToWork;
                        if (workTimeNeeded > 0)
                        {
                            loc.PerformActivity(veh, workTimeNeeded, workTimeNeeded, veh.ID, false);
                        }
                        else
                        {
                            // With no work time, a zero hold still yields control to the
                            // scheduler.
                            veh.Hold(0.0);
                        }

                        // Example: start time 100, 25 left, length 4: the done share is 75/100, so
                        // lengthToWork becomes 4 - 3 = 1, the unsprayed metre, which is taken back
                        // off Information.
                        if (loc.ActivityCycleStatus.TimeLeft4CurrentActivity > 0)
                        {
                            lengthToWork -= ((startTimeLeft - loc.ActivityCycleStatus.TimeLeft4CurrentActivity) / startTimeLeft) * lengthToWork;
                            actStatus.Information -= lengthToWork;
                        }

                        // Whether more drilled length remains or not, a waiting slave able to
                        // shotcrete is released and the activity is reported done.
                        if (veh.HasStillWork() && (((DevelopmentLocation)loc).GetDrilledLengthNotWorkedAt(loc.CurrentActivityStatus) > 0))
                        {
                            if ((loc.WaitList.Current > 0) && ((MineVehicle)loc.WaitList.First()).CanPerformActivityNow(ActivityTypeEnum.Shotcreting, ObjectTypeEnum.Slave))
                            {
                                loc.WaitList.Order(false);
                            }
                            else
                            {
                                Console.WriteLine("Inget att frisläppa!");
                            }
                            loc.ActivityDone(veh, true, veh.ID, veh.LastActivityDone);
                            return;
                        }

                        if ((loc.WaitList.Current > 0) && ((MineVehicle)loc.WaitList.First()).CanPerformActivityNow(ActivityTypeEnum.Shotcreting, ObjectTypeEnum.Slave))
                        {
                            loc.WaitList.Order(false);
                        }
                        else
                        {
                            Scheduler.PrintMessage("Inget 2 att frisläppa");
                        }
                        loc.ActivityDone(veh, true, veh.ID, veh.LastActivityDone);
                        return;
                    }
                case FunctionInfo.SubTypeEnum.Slave:
                    {
                        // Example: 4 m at 50 per meter rounds to 200 needed litres.
                        length = ((DevelopmentLocation)loc).GetDrilledLengthNotWorkedAt(loc.CurrentActivityStatus);
                        int neededLitres = (int)Math.Round(length * ((DevelopmentLocation)loc).ThisSection.CementAmountPerMeterForCurrentCement, 0);
                        if (!UnlimitedCapacity)
                        {
                            // A refill is needed when cleaning is pending, when the tank holds
                            // less than needed and is not full (a full tank is used even if
                            // short), or when it holds another cement type; the vehicle then goes
                            // into Maintenance without reporting the activity done.
                            if (this.MustCleanCement ||
                                ((this.CurrentLitres < neededLitres) && (this.CurrentLitres != this.tankVolumeInLitres)) ||
                                (this.CementIDInTruck != loc.CurrentCementTypeGUID))
                            {
                                // the tank must be filled before work can start
                                veh.ChangeState(ObjectStateEnum.Maintenance, false);
                                return;
                            }
                        }

                        if (veh.CurrentLocation != loc)
                        {
                            // The slave drives to the face itself when it is not already there.
                            veh.Travel(loc, false);
                        }

                        // Information before this round, so that the length added by this round is
                        // the difference to the value read after the spraying.
                        double infoBefore = veh.LastActivityDone.Information;
                        if (loc.Invalid || veh.ShallBreak())
                        {
                            break;
                        }

                        loc.BeginActivity(false, veh.ID);
                        this.PerformPreparation(veh, loc, loc.ActivityCycleStatus);
                        // The same gate as the master's: work only after preparation has finished,
                        // on a valid location and with work left.
                        if (!loc.Invalid && veh.HasStillWork() && (this.PreparationTimeLeft == 0))
                        {
                            // wait for the master vehicle to arrive
                            if (loc.WaitList.Current == 0)
                            {
                                veh.ChangeSubState(CVehicleBase.VehicleSubStateEnum.WaitForBreak);
                                loc.WaitList.Wait(veh);
                                veh.ChangeSubState(CVehicleBase.VehicleSubStateEnum.Normal);
                            }
                            else if (((MineVehicle)loc.WaitList.First()).Type == MineVehicle.VehicleTypeEnum.ShotCrete)
                            {
                                // The master is already waiting, so Order wakes it and the zero
                                // hold yields so the master can run first.
                                loc.WaitList.Order();
                                veh.Hold(0.0);
                            }
                            else
                            {
                                Console.WriteLine("Finns inget fordon!");
                            }

                            if (!loc.Invalid && !veh.ShallBreak())
                            {
                                ActivityStatus currStatus = loc.CurrentActivityStatus;
                                // Remaining time and booked length are captured before the slave
                                // waits; the master books its length and orders the wait list when
                                // it finishes or is stopped.
                                double timeBefore = loc.ActivityCycleStatus.TimeLeft4CurrentActivity;
                                double lengthDone = currStatus.Information;
                                // The slave blocks here for the whole spraying round until the
                                // master releases it.
                                loc.WaitList.Wait(veh);

                                // If the slave was woken while it has no break pending, more than
                                // one vehicle is working and the activity is not finished, the
                                // master's activity is stopped as well.
                                if (!veh.ShallBreak() && (veh.LastActivityDone.VehiclesWorking > 1) && !veh.LastActivityDone.ActivityFinished)
                                {
                                    List<MineVehicle> masters = Simulator.Instance.Works.GetVehicleListWorkAtLocation(new WorkLocationInfo(loc, loc.CurrentActivityStatus), ObjectTypeEnum.Master).ConvertAll(p => p.TheVehicle);
                                    if ((masters != null) && (masters.Count > 0))
                                    {
                                        masters[0].StopActivity(true);
                                    }
                                }

                                if (!UnlimitedCapacity)
                                {
                                    if (loc.ActivityCycleStatus.TimeLeft4CurrentActivity > 0)
                                    {
                                        // The unsprayed share of what this round booked, by the
                                        // time still left on the activity, is taken off.
                                        lengthDone -= (loc.ActivityCycleStatus.TimeLeft4CurrentActivity / timeBefore) * (lengthDone - infoBefore);
                                    }
                                    // Example: timeBefore 100, 40 left, lengthDone 5 and
                                    // infoBefore 2 give 5 - 0.4 * 3 = 3.8; then (3.8 - 2) * 50 =
                                    // 90 litres are deducted.
                                    this.currentLitres -= (int)Math.Round((lengthDone - infoBefore) * ((DevelopmentLocation)loc).ThisSection.CementAmountPerMeterForCurrentCement, 0);
                                    // Below 1000 litres after a finished activity, the rest is
                                    // treated as used up and the tank set to empty.
                                    if ((this.currentLitres < 1000) && veh.LastActivityDone.ActivityFinished)
                                    {
                                        this.currentLitres = 0;
                                    }

                                    ObjectStateEnum stateAfter = veh.GetNextState(false);
                                    // An empty tank during unfinished work sends the vehicle to
                                    // Maintenance, unless another state is already pending.
                                    if ((this.currentLitres <= 0) && (stateAfter == ObjectStateEnum.OK) && !veh.LastActivityDone.ActivityFinished)
                                    {
                                        veh.ChangeState(ObjectStateEnum.Maintenance, false);
                                    }
                                }
                                this.TotalFacesConcrete++;
                            }
                        }

                        // The slave reports with false, matching the false it passed to
                        // BeginActivity.
                        loc.ActivityDone(veh, false, veh.ID, veh.LastActivityDone);
                        return;
                    }
                // Single-vehicle role: the same timing and length correction as the master, with
                // no wait for a partner, and the vehicle's own litres as the limit.
                case FunctionInfo.SubTypeEnum.Both:
                    if (veh.ShallBreak())
                    {
                        loc.ActivityDone(veh, true, veh.ID, veh.LastActivityDone);
                        // Reports done and leaves through the end of the method, just like the
                        // master's early exit.
                        break;
                    }

                    loc.BeginActivity(true, veh.ID);

                    this.PerformPreparation(veh, loc, loc.ActivityCycleStatus);
                    if (loc.Invalid || !veh.HasStillWork() || this.PreparationTimeLeft != 0)
                    {
                        // Unlike the master's branch, no wait list is released here and
                        // ActivityDone is not called.
                        break;
                    }

                    double wantLength = ((DevelopmentLocation)loc).GetDrilledLengthNotWorkedAt(loc.CurrentActivityStatus);
                    double wantAmount = ((DevelopmentLocation)loc).ThisSection.CementAmountPerMeterForCurrentCement * wantLength;
                    if (!veh.UnlimitedCapacity && (veh.CurrentLitres < wantAmount))
                    {
                        // Example: 150 litres at 50 per meter allows 3 m, which replaces
                        // wantLength only when 3 plus MinLengthLimit is below it.
                        length = veh.CurrentLitres / ((DevelopmentLocation)loc).ThisSection.CementAmountPerMeterForCurrentCement;
                        if ((length + MineLocation.MinLengthLimit) < wantLength)
                        {
                            wantLength = length;
                        }
                    }

                    ActivityStatus stat = loc.CurrentActivityStatus;
                    double origTime = loc.ActivityCycleStatus.TimeLeft4CurrentActivity;
                    // The work time is based on the full wantAmount divided by 1000, even when
                    // wantLength was cut above.
                    double workTime = veh.CalculateWorkTimeAtFace(loc, this.ActivityTimes[0], (wantAmount / 1000.0), true,
                        this.ActivityTimeType);
                    if (workTime > 0)
                    {
                        origTime = workTime;
                    }

                    stat.Information += wantLength;
                    if (workTime > 0)
                    {
                        loc.PerformActivity(veh, workTime, workTime, veh.ID, false);
                    }
                    else
                    {
                        veh.Hold(0.0);
                    }

                    // Same correction as the master: e.g. origTime 80 with 20 left cuts wantLength
                    // 4 to the unsprayed 1 m, which is taken off Information.
                    if (loc.ActivityCycleStatus.TimeLeft4CurrentActivity > 0)
                    {
                        wantLength -= ((origTime - loc.ActivityCycleStatus.TimeLeft4CurrentActivity) / origTime) * wantLength;
                        stat.Information -= wantLength;
                    }
                    // Both paths report the activity done; the test separates the case where
                    // drilled length is still unworked.
                    if (veh.HasStillWork() && (((DevelopmentLocation)loc).GetDrilledLengthNotWorkedAt(loc.CurrentActivityStatus) > 0))
                    {
                        loc.ActivityDone(veh, true, veh.ID, veh.LastActivityDone);
                        break;
                    }

                    loc.ActivityDone(veh, true, veh.ID, veh.LastActivityDone);
                    break;
                // Any other role does nothing.
                default:
                    return;
            }
        }

        /// <summary>
        /// Checks if work does exists.
        /// </summary>
        /// <param name="veh">Vehicle that wants to work.</param>
        /// <param name="loc">Location the vehicle is wanting to work at.</param>
        /// <param name="force">Must work be performed</param>
        /// <returns>True if it is ok for vehicle to work or false if work does not exists.</returns>
        public override bool CheckWork(MultiFunctionalVehicle veh, MineLocation loc, bool force)
        {
            // Shared result variable; each role returns early on success.
            bool res;
            switch (this.SubFunctions)
            {
                // A master takes work only when no master is working yet: it accepts if a slave is
                // already there, or if it can reserve one slave; otherwise it falls through to
                // false.
                case FunctionInfo.SubTypeEnum.Master:
                    {
                        veh.SetMaster(ObjectTypeEnum.Master);

                        res = base.CheckWork(veh, loc, force);
                        if (res)
                        {
                            int masterVehicles = loc.CurrentActivityStatus.MasterVehiclesWorking;
                            if (masterVehicles == 0)
                            {
                                masterVehicles = loc.CurrentActivityStatus.SlaveVehiclesWorking;
                                if (masterVehicles != 0)
                                {
                                    return true;
                                }

                                // The ref arguments are required by ReserveVehicle, but only the
                                // returned count is used.
                                bool masterDummy = false;
                                List<MineVehicle> masterDummyVehs = new List<MineVehicle>();
                                if (Simulator.Instance.Vehicles.ReserveVehicle(ActivityTypeEnum.Shotcreting, ObjectTypeEnum.Slave, loc, true,
                                    1, false, false, ref masterDummy, ref masterDummyVehs) > 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    break;
                // A slave takes work only when no slave is working yet; it may first have to empty
                // its tank and pick a cement station.
                case FunctionInfo.SubTypeEnum.Slave:
                    {
                        veh.SetMaster(ObjectTypeEnum.Slave);
                        if (this.MustCleanCement)
                        {
                            // A pending clean empties the tank before the checks, so the refill
                            // test below always fails while the flag stays set.
                            this.Clean();
                        }

                        res = base.CheckWork(veh, loc, force);
                        if (res)
                        {
                            veh.ChangeSubState(CVehicleBase.VehicleSubStateEnum.Normal);
                            int slaveVehicles = loc.CurrentActivityStatus.SlaveVehiclesWorking;
                            if (slaveVehicles == 0)
                            {
                                if (!UnlimitedCapacity)
                                {
                                    double neededLength = ((DevelopmentLocation)loc).GetDrilledLengthNotWorkedAt(loc.CurrentActivityStatus);
                                    int neededLitres = (int)Math.Round(neededLength * ((DevelopmentLocation)loc).ThisSection.CementAmountPerMeterForCurrentCement, 0);
                                    // Same refill test as in PerformActivity.
                                    if (this.MustCleanCement ||
                                        ((this.CurrentLitres < neededLitres) && (this.CurrentLitres != this.tankVolumeInLitres)) ||
                                        (this.CementIDInTruck != loc.CurrentCementTypeGUID))
                                    {
                                        // let another vehicle take the work if possible
                                        res = Simulator.Instance.Vehicles.CanOtherVehicleWorkAtLocation(ActivityTypeEnum.Shotcreting, ObjectTypeEnum.Slave, new WorkLocationInfo(loc, loc.CurrentActivityStatus), Simulator.Instance.Vehicles.Find(p => p.TheVehicle == veh));
                                        if (res)
                                        {
                                            return false;
                                        }

                                        // keep the cement in the tank if it is still needed somewhere else
                                        if (!this.CementIDInTruck.Equals(Guid.Empty) &&
                                            (this.CementIDInTruck != loc.CurrentCementTypeGUID) &&
                                            Simulator.Instance.Works.ExistLocationsWhereCementIsNeeded(this.CementIDInTruck))
                                        {
                                            return false;
                                        }

                                        // The tank is emptied and the closest working station
                                        // recorded; the vehicle still goes on to the partner
                                        // check, and PerformActivity repeats the tank test before
                                        // spraying.
                                        this.Clean();
                                        CementStation station = GetClosestWorkingCementStation(veh.CurrentLocation);
                                        if (station == null)
                                        {
                                            // With no working station reachable, the vehicle waits
                                            // out the cycle and declines.
                                            veh.ChangeSubState(CVehicleBase.VehicleSubStateEnum.EndCycleWait);
                                            return false;
                                        }
                                        this.ClosestFoundStation = station;
                                    }
                                }

                                // The variable now holds the master count: an active master means
                                // the slave can join directly.
                                slaveVehicles = loc.CurrentActivityStatus.MasterVehiclesWorking;
                                if (slaveVehicles != 0)
                                {
                                    return true;
                                }

                                bool slaveDummy = false;
                                List<MineVehicle> slaveDummyVehs = new List<MineVehicle>();
                                // Otherwise one master is reserved; a count above 0 means success.
                                if (Simulator.Instance.Vehicles.ReserveVehicle(ActivityTypeEnum.Shotcreting, ObjectTypeEnum.Master, loc, true,
                                    1, false, false, ref slaveDummy, ref slaveDummyVehs) > 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    return false;
                // Role choice: nobody working gives Both; only a slave working reserves another
                // slave and becomes Master; only a master working becomes Slave; master and slave
                // both working gives false.
                case FunctionInfo.SubTypeEnum.Both:
                    {
                        veh.SetMaster(ObjectTypeEnum.Both);

                        res = base.CheckWork(veh, loc, force);
                        if (res)
                        {
                            // look if someone is actually already working at the location
                            int workingVehicles = loc.CurrentActivityStatus.MasterVehiclesWorking;
                            if (workingVehicles == 0)
                            {
                                workingVehicles = loc.CurrentActivityStatus.SlaveVehiclesWorking;
                                if (workingVehicles == 0)
                                {
                                    veh.SetMaster(ObjectTypeEnum.Both);
                                    return true;
                                }

                                bool dummy = false;
                                List<MineVehicle> dummyVehs = new List<MineVehicle>();
                                // Example: masters 0 and slaves 1; if the reservation returns 1,
                                // this vehicle becomes Master.
                                int currVehsWorking = Simulator.Instance.Vehicles.ReserveVehicle(ActivityTypeEnum.Shotcreting, ObjectTypeEnum.Slave, loc, true,
                                    1, false, false, ref dummy, ref dummyVehs);
                                if (currVehsWorking > 0)
                                {
                                    veh.SetMaster(ObjectTypeEnum.Master);
                                    return true;
                                }
                            }
                            else
                            {
                                workingVehicles = loc.CurrentActivityStatus.SlaveVehiclesWorking;
                                if (workingVehicles == 0)
                                {
                                    veh.SetMaster(ObjectTypeEnum.Slave);
                                    return true;
                                }
                            }
                        }
                    }
                    break;
                default:
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Resets all data.
        /// </summary>
        public override void reset()
        {
            // Tank, process and statistics return to their start values; Wait4Fill is discarded so
            // the next fill creates a fresh timer.
            base.reset();
            this.currentLitres = 0;
            this.ClosestFoundStation = null;
            this.CurrentProcess = FunctionInfoShotcrete.ProcessTypeEnum.None;
            this.MustCleanCement = false;
            this.TimeLeft = 0.0;
            this.CementIDInTruck = Guid.Empty;
            this.HasLockedLocation = false;
            if (this.Wait4Fill != null)
            {
                this.Wait4Fill.Reset();
                this.Wait4Fill = null;
            }
            // Set to null so the next complete fill sizes it again to the station's cement list.
            this.TotalTimes4Fill = null;
            this.TotalFacesConcrete = 0;
        }

        /// <summary>
        /// Terminates data.
        /// </summary>
        public override void Terminate()
        {
            // The fill timer is stopped if one was ever created.
            base.Terminate();
            if (this.Wait4Fill != null)
            {
                this.Wait4Fill.terminate();
            }
        }

        /// <summary>
        /// Method for cleaning the tank.
        /// </summary>
        public void Clean()
        {
            // MustCleanCement is left as it is; only a complete fill or reset clears it.
            this.currentLitres = 0;
            this.CementIDInTruck = Guid.Empty;
        }

        /// <summary>
        /// Method that performs function specific behaviour before normal work behaviour.
        /// The main purpose with this method is to fill the tank with cement at the closest
        /// cement station.
        /// </summary>
        /// <param name="veh">The function master or slave that perform specific work.</param>
        public override void FunctionSpecificWork(MultiFunctionalVehicle veh)
        {
            // Base behaviour runs first; the rest only fills a limited tank that is empty and has
            // a station chosen.
            base.FunctionSpecificWork(veh);

            ObjectStateEnum nextState = ObjectStateEnum.OK;
            MineLocation workLocation = veh.WorkLocation;
            if (!UnlimitedCapacity && this.CurrentLitres == 0 && this.ClosestFoundStation != null)
            {
                // if truck is empty, travel to the station to fill it
                if (this.ClosestFoundStation != veh.CurrentLocation)
                {
                    // The vehicle drives to the station first unless it is already there.
                    veh.Travel(this.ClosestFoundStation, false);
                }

                if ((nextState == ObjectStateEnum.OK))
                {
                    if (this.CurrentProcess != ProcessTypeEnum.FillCement)
                    {
                        this.CurrentProcess = ProcessTypeEnum.FillCement;
                    }
                    // start to fill the cement
                    bool started = ClosestFoundStation.StartToFill(veh);
                    if (!started)
                    {
                        veh.ChangeSubState(CVehicleBase.VehicleSubStateEnum.EndCycleWait);
                        this.ClosestFoundStation.WaitList.Wait(veh);
                        veh.ChangeSubState(CVehicleBase.VehicleSubStateEnum.Normal);
                        nextState = veh.GetNextState(false);
                        if ((nextState == ObjectStateEnum.Break) ||
                            (nextState == ObjectStateEnum.Maintenance) ||
                            (nextState == ObjectStateEnum.OK))
                        {
                            started = ClosestFoundStation.StartToFill(veh);
                        }
                    }

                    double orgTiemLeft = 0.0;
                    if (started)
                    {
                        // The array grows to the largest station cement list used, and existing
                        // totals are kept.
                        if (this.TotalTimes4Fill == null || this.TotalTimes4Fill.Length < this.ClosestFoundStation.CementFillInfo.Length)
                        {
                            // Grows to the largest station used.
                            Array.Resize(ref this.TotalTimes4Fill, this.ClosestFoundStation.CementFillInfo.Length);
                        }

                        // When no entry matches the wanted cement, cementIndex ends equal to the
                        // list length and no time is booked below.
                        int cementIndex = 0;
                        for (; cementIndex < this.ClosestFoundStation.CementFillInfo.Length; cementIndex++)
                        {
                            if (this.ClosestFoundStation.CementFillInfo[cementIndex].CementGuid == this.CementID2Fill(workLocation))
                            {
                                break;
                            }
                        }

                        // fill the tank with cement until full
                        this.TimeLeft = this.ClosestFoundStation.GetFillTime(this.CementID2Fill(workLocation), this.tankVolumeInLitres);

                        orgTiemLeft = this.TimeLeft;
                        double startTime = Simulator.Instance.CurrentSimulationTime;

                        if (this.Wait4Fill == null)
                        {
                            // The timer's callback orders the vehicle's idle wait list, waking the
                            // vehicle parked on the next line.
                            this.Wait4Fill = new WaitPauseObject(this.TimeLeft, veh, new WaitPauseObject.WaitDoneDelegate(Wait4FillCallback));
                            this.Wait4Fill.Activate();
                        }
                        else
                        {
                            this.Wait4Fill.Time = this.TimeLeft;
                            this.Wait4Fill.DoAgain();
                        }
                        veh.IdleOL.Wait(veh);
                        // Stopping cancels the timer in case the vehicle was woken early by
                        // something else.
                        this.Wait4Fill.Stop();

                        // Elapsed time is subtracted and rounded to two decimals, e.g. 120 -
                        // 119.999 = 0.001 rounds to 0, so tiny float remainders still count as a
                        // complete fill.
                        double diffTime = Scheduler.scheduler().CurrentTime() - startTime;
                        this.TimeLeft = this.TimeLeft - diffTime;
                        this.TimeLeft = Math.Round(this.TimeLeft, 2);

                        // Only complete fills of a cement listed at this station add their full
                        // time to the statistics.
                        if ((this.TimeLeft == 0) && (cementIndex < this.ClosestFoundStation.CementFillInfo.Length))
                        {
                            this.TotalTimes4Fill[cementIndex] += orgTiemLeft;
                        }

                        // The station is freed and the next queued vehicle woken.
                        this.ClosestFoundStation.EndToFill(veh);
                        this.ClosestFoundStation.WaitList.Order();
                    }

                    if (started && this.TimeLeft == 0)
                    {
                        // all cement has been transported into machine
                        this.currentLitres = this.tankVolumeInLitres;
                        // The tank now holds the cement wanted at the work location, which is what
                        // the refill test compares against.
                        this.CementIDInTruck = this.CementID2Fill(workLocation);

                        this.CurrentProcess = ProcessTypeEnum.None;
                        this.MustCleanCement = false;

                        // The cleaning timer restarts from each complete fill.
                        if (this.CementMaxTimeProcess != null)
                        {
                            this.CementMaxTimeProcess.DoAgain();
                        }
                        else
                        {
                            this.CementMaxTimeProcess = new WaitPauseObject(Convert.ToDouble(this.maxTime4Cement), veh, new WaitPauseObject.WaitDoneDelegate(this.CleanCement));
                            this.CementMaxTimeProcess.Activate();
                        }
                    }

                    nextState = veh.GetNextState(false);
                }

                // if finished, remove the lock on location
                if (HasLockedLocation)
                {
                    HasLockedLocation = false;
                    workLocation.CurrentActivityStatus.StopVehicleWork(veh.MasterVehicle);
                    veh.Reservations.Remove(workLocation.ID);
                }

                // When the vehicle is not OK after filling and no slave works the location, the
                // location is marked invalid.
                if ((nextState != ObjectStateEnum.OK) &&
                    (workLocation != null) &&
                    (workLocation.CurrentActivityStatus.SlaveVehiclesWorking == 0))
                {
                    workLocation.Invalid = true;
                }
            }

            // Covers calls that skip the fill block; after that block has run, the flag is already
            // cleared.
            if (HasLockedLocation)
            {
                HasLockedLocation = false;
                workLocation.CurrentActivityStatus.StopVehicleWork(veh.MasterVehicle);
                veh.Reservations.Remove(workLocation.ID);
            }
        }

        /// <summary>
        /// Returns the cement type wanted at the given location; it selects the station entry and
        /// fill time, and it is stored as the tank's cement.
        /// </summary>
        public Guid CementID2Fill(MineLocation loc)
        {
            // A null location gives Guid.Empty, the same value used for an empty tank.
            if (loc == null)
            {
                return Guid.Empty;
            }
            return loc.CurrentCementTypeGUID;
        }

        /// <summary>
        /// Return closes cement station to current location. Method implemented because
        /// existinng method don't work when a road don't exist.
        /// </summary>
        /// <param name="currentLoc"></param>
        /// <returns></returns>
        private CementStation GetClosestWorkingCementStation(BaseLocation currentLoc)
        {
            // Walks all cement stations, using the previous station as the search cursor, and
            // keeps the working one with the shortest route distance.
            MineLayout layout = Simulator.Instance.Layout;

            CementStation station;
            CementStation retStation = null;
            station = (CementStation)layout.FindLocation(BaseLocation.LocationTypeEnum.CementStation, null, false);
            double minDist = double.MaxValue;

            while (station != null)
            {
                if (station.Working)
                {
                    // A vehicle already standing at a working station uses it at once, without
                    // comparing distances.
                    if (station == currentLoc)
                    {
                        retStation = station;
                        break;
                    }
                    if (currentLoc == null)
                    {
                        // With no current location, the search stops with null once it reaches a
                        // working station the vehicle is not at.
                        return null;
                    }
                    MineSection sect = station.FindSection(currentLoc, true, false);
                    if (sect == null)
                    {
                        // When no section exists, one is looked up or created as a route between
                        // station and location.
                        sect = layout.FindWithCreateRouteBetween(station, currentLoc, true);
                    }
                    // A station without a route is kept only until some station with a route is
                    // found; e.g. an unrouted A, then B at 300, then C at 200 gives C.
                    if (sect != null)
                    {
                        if (sect.Distance < minDist)
                        {
                            minDist = sect.Distance;
                            retStation = station;
                        }
                    }
                    else if (minDist == double.MaxValue)
                        retStation = station;
                }
                station = (CementStation)layout.FindLocation(BaseLocation.LocationTypeEnum.CementStation, station, false);
            }

            return retStation;
        }

        /// <summary>
        /// Callback when wait (fill timer) has expired.
        /// </summary>
        /// <param name="obj">Wait/Pause object.</param>
        /// <param name="val">Calback val.</param>
        private void Wait4FillCallback(WaitPauseObject obj, object val)
        {
            ((MineVehicle)val).IdleOL.Order();
        }

        /// <summary>
        /// Cleans the cement from tank.
        /// </summary>
        /// <param name="wo">Wait/Pause object.</param>
        /// <param name="statusCode">callback value.</param>
        private void CleanCement(WaitPauseObject wo, object statusCode)
        {
            // The callback value is the vehicle; a working vehicle only gets the clean flagged,
            // while an idle one has its tank emptied at once.
            if (((MineVehicle)statusCode).IsCurrentlyWorking)
            {
                this.MustCleanCement = true;
            }
            else
            {
                this.currentLitres = 0;
                this.CementIDInTruck = Guid.Empty;
            }
        }

        public override void StopActivity(bool releaseLocationLock, MultiFunctionalVehicle veh)
        {
            // Only Master and Both roles stop the activity; a vehicle in the Slave role ignores
            // the call.
            if ((veh.MasterVehicle == ObjectTypeEnum.Master) || (veh.MasterVehicle == ObjectTypeEnum.Both))
            {
                base.StopActivity(releaseLocationLock, veh);

                if (veh.SubState == CVehicleBase.VehicleSubStateEnum.WaitForBreak)
                {
                    // Wakes the vehicle from the wait where PerformActivity set WaitForBreak, so
                    // it can see the stop.
                    veh.WorkLocation.WaitList.Order();
                }
            }
        }

        /// <summary>
        /// Stop specific work and find some good distination.
        /// </summary>
        /// <returns></returns>
        protected bool StopVehicleSpecificWork(MultiFunctionalVehicle veh)
        {
            if (this.CurrentProcess == ProcessTypeEnum.FillCement)
            {
                if (veh.CurrentLocation is CementStation)
                {
                    return false;
                }
            }
            return false;
        }

        #endregion methods
    }
}
