/*
 * Simulates a continuous miner: a master vehicle that cuts development faces, bolts, meshes and
 * shotcretes, and loads its cut rock onto trucks or trains. Work runs one cycle at the current
 * work location. It picks an activity time from per-face distributions and scales it by cut
 * length, start progress, rock affection and operating-time affection; for shotcreting and loading
 * it also drives the slave vehicle itself through the location's wait list. CheckWork runs before
 * that and decides whether a location may be taken, reserving shotcrete or transport slaves and
 * ranking locations that already have miners at work. Settings are saved under cm-prefixed keys
 * together with a format number, and the deserialization constructor branches on that number.
 */
namespace SyvoLia.Baseclasses
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Diagnostics;
    
    using SimCore;
    using SimBasics;

    /// <summary>
    /// Continuous miner vehicle with its own distributions for loading speed, bolting, meshing and
    /// shotcreting, plus the cut-per-turn settings that Work uses for ContinuousMining cycles.
    /// </summary>
    [Serializable()]
    public class ContinuousMinerVehicle : MineVehicle, ISerializable
    {
        /// <summary>Definition of production performed
        /// </summary>
        public bool UseKilosPerTurn = true;

        /// <summary>The distribution of the loading speed, given in tonnes per hour.
        /// </summary>
        public DistributionInfoList LoadActivitySpeed;

        /// <summary>The distribution of activitytime (in hours/meter) per vehicle in the
        /// crew doing the activity (only used for works on development faces).
        /// </summary>
        public DistributionInfoList BoltActivityTimes;

        /// <summary>
        /// The distribution of activitytime (in hours/meter) per vehicle in the
        /// crew doing the activity (only used for works on development faces).
        /// </summary>
        public DistributionInfoList MeshActivityTimes;

        /// <summary>
        /// Per-face distribution for shotcreting, read by CalculateWorkTime. It is stored under
        /// cmSAT, so data with format 0 leaves it null until the ActivityTimeType setter creates
        /// it.
        /// </summary>
        public DistributionInfoList ShotcreteActivityTimes;

        /// <summary>Kilos to produce per turn
        /// </summary>
        private int kilosPerTurn = 10000;

        /// <summary>
        /// Meters cut per turn when UseKilosPerTurn is false. The deserialization constructor
        /// writes this field directly, so the positive check in LengthPerTurn does not apply to
        /// loaded data.
        /// </summary>
        private double lengthPerTurn = 1.0;
        /// <summary>
        /// Passed to WorkLocation.FetchAmount when rock is taken for a slave; -1 is kept unless
        /// TransportAlternative is set.
        /// </summary>
        private int transportAlternative = -1;
        /// <summary>
        /// Rock the miner holds in its own buffer before it must load onto a truck, in kilos.
        /// </summary>
        public int BufferCapacityInKilos;
        /// <summary>
        /// Longest length cut in one go, in meters; by default the 100 m a vehicle's work turn is held to.
        /// </summary>
        public double MaxCutLengthInMeters = 100;
        /// <summary>
        /// Whether the miner finishes the face before it leaves for other work.
        /// </summary>
        public bool WorkUntilCompleted;
        /// <summary>
        /// How exactly the truck loading is followed while cutting; the same for all miners.
        /// </summary>
        public static WorkSimplificationLevelForCMEnum CutLengthSimplifyLevel = WorkSimplificationLevelForCMEnum.Exact;

        /// <summary>Constructor used when the object shall be created as a real process
        /// </summary>
        /// <param name="CreateSimThread">Shall an actual Simulation process be created</param>
        /// <param name="id">The id of the object</param>
        public ContinuousMinerVehicle(bool CreateSimThread, Guid id)
            : base(CreateSimThread, id)
        {
            // The deserialization constructor sets the same five activities again because it does
            // not run this constructor. CanVehiclePerformActivity checks against this list only
            // while allowedActivities is null.
            PossibleActivities = new ActivityTypeEnum[]
                { ActivityTypeEnum.ContinuousMining,
                ActivityTypeEnum.LoadingTransport,
                ActivityTypeEnum.Bolting, ActivityTypeEnum.Meshing,
                ActivityTypeEnum.Shotcreting};
        }

        #region ISerializable Members

        /// <summary>Constructor used when an object is deserialized
        /// </summary>
        protected ContinuousMinerVehicle(System.Runtime.Serialization.SerializationInfo info,
           System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // Same five activities as the normal constructor, since this path does not chain to
            // it.
            PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.ContinuousMining, ActivityTypeEnum.LoadingTransport, ActivityTypeEnum.Bolting, ActivityTypeEnum.Meshing, ActivityTypeEnum.Shotcreting };
            // A stream without cmVer makes GetInt32 throw; the empty catch turns that into format
            // 0.
            int cmVer = 0;
            try
            {
                cmVer = info.GetInt32("cmVer");
            }
            catch { }
            // Formats 0 and 1 read inside a swallowing try, so a missing key stops reading and
            // every later field keeps its initializer value. Format 2 reads without a try, so a
            // missing key throws out of deserialization. UseKilosPerTurn (true) and kilosPerTurn
            // (10000) keep their defaults for formats 0 and 1.
            switch (cmVer)
            {
                // Format 0 has no shotcrete times, so ShotcreteActivityTimes stays null here.
                case 0:
                    try
                    {
                        lengthPerTurn = info.GetDouble("cmLPT");
                        this.LoadActivitySpeed = (DistributionInfoList)info.GetValue("cmLAS", typeof(DistributionInfoList));
                        this.BoltActivityTimes = (DistributionInfoList)info.GetValue("cmBAT", typeof(DistributionInfoList));
                        this.MeshActivityTimes = (DistributionInfoList)info.GetValue("cmMAT", typeof(DistributionInfoList));
                    }
                    catch { }
                    break;
                // Format 1 adds cmSAT but still has no kilos-per-turn settings.
                case 1:
                    try
                    {
                        lengthPerTurn = info.GetDouble("cmLPT");
                        this.LoadActivitySpeed = (DistributionInfoList)info.GetValue("cmLAS", typeof(DistributionInfoList));
                        this.BoltActivityTimes = (DistributionInfoList)info.GetValue("cmBAT", typeof(DistributionInfoList));
                        this.MeshActivityTimes = (DistributionInfoList)info.GetValue("cmMAT", typeof(DistributionInfoList));
                        this.ShotcreteActivityTimes = (DistributionInfoList)info.GetValue("cmSAT", typeof(DistributionInfoList));
                    }
                    catch { }
                    break;
                // Format 2 is the one GetObjectData writes, and it is read strictly.
                case 2:
                    lengthPerTurn = info.GetDouble("cmLPT");
                    this.LoadActivitySpeed = (DistributionInfoList)info.GetValue("cmLAS", typeof(DistributionInfoList));
                    this.BoltActivityTimes = (DistributionInfoList)info.GetValue("cmBAT", typeof(DistributionInfoList));
                    this.MeshActivityTimes = (DistributionInfoList)info.GetValue("cmMAT", typeof(DistributionInfoList));
                    this.ShotcreteActivityTimes = (DistributionInfoList)info.GetValue("cmSAT", typeof(DistributionInfoList));
                    this.UseKilosPerTurn = info.GetBoolean("cmUK");
                    // Written straight to the field, so the KilosPerTurn setter check for values
                    // above 0 is bypassed here.
                    this.kilosPerTurn = info.GetInt32("cmKPT");
                    break;
                // Any number other than 0, 1 or 2, for example 3, aborts deserialization with an
                // exception.
                default:
                    throw new Exception("Not supported version for continuous miner vehicle class!");
            }
            // The CM page's settings; a miner saved before they were written keeps the defaults.
            foreach (SerializationEntry entry in info)
                if (entry.Name == "cmBC")
                    BufferCapacityInKilos = (int)entry.Value;
                else if (entry.Name == "cmMCL")
                    MaxCutLengthInMeters = (double)entry.Value;
                else if (entry.Name == "cmWUC")
                    WorkUntilCompleted = (bool)entry.Value;


        }

		/// <summary>
		/// Writes format 2: the base data first, then cmVer and all miner settings. The three page
		/// settings go last, and the constructor reads those by scanning the entries, not by fixed
		/// format.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base data must be added before the miner keys because the deserialization
			// constructor calls base(info, context) first with the same info.
			base.GetObjectData(info, context);
			info.AddValue("cmVer", 2);
			info.AddValue("cmLPT", lengthPerTurn);
			info.AddValue("cmLAS", this.LoadActivitySpeed);
			info.AddValue("cmBAT", this.BoltActivityTimes);
			info.AddValue("cmMAT", this.MeshActivityTimes);
			info.AddValue("cmSAT", this.ShotcreteActivityTimes);
			info.AddValue("cmUK", this.UseKilosPerTurn);
			info.AddValue("cmKPT", this.kilosPerTurn);
			info.AddValue("cmBC", BufferCapacityInKilos);
			info.AddValue("cmMCL", MaxCutLengthInMeters);
			info.AddValue("cmWUC", WorkUntilCompleted);
		}
    
        #endregion

        /// <summary>
        /// Runs one work step. It moves the miner to WorkLocation and starts or prepares the
        /// activity, then computes an activity time and hands it to WorkLocation.PerformActivity.
        /// Shotcreting and LoadingTransport handle their own slave interaction and finish the
        /// activity inside this method. ElectricalTime accumulates the simulation time spent from
        /// TimeCountStarted.
        /// </summary>
        protected override void  Work()
        {
            // The status is captured once; later steps read both this and
            // WorkLocation.CurrentActivityStatus.
            ActivityStatus act = WorkLocation.CurrentActivityStatus;

            // Loading only proceeds to the work location if InitLoadingTransportOperation accepts;
            // otherwise nothing in this first block runs for it.
            if (act.TheActivity.Type == ActivityTypeEnum.LoadingTransport)
            {
                if (InitLoadingTransportOperation(null))
                {
                    // CanAbortAtThisTime holds the current time while the miner travels and is
                    // reset to -1 once it is at the location, marking the travel as the window in
                    // which the cycle can be aborted.
                    WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;

                    if (CurrentLocation != WorkLocation)
                    {
                        Travel(WorkLocation, false);
                    }
                    // The phase is set even when no travel was needed.
                    WorkPhase = WorkPhaseEnum.AtWorkLoc;

                    WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = -1.0;
                }
            }
            else
            {
                if (act.TheActivity.Type != ActivityTypeEnum.LoadingTransport)
                {
                    // The same abort-window marking is used as for loading before travel to a
                    // face.
                    WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;

                    if (CurrentLocation != WorkLocation)
                    {
                        Travel(WorkLocation, false);
                    }
                    WorkPhase = WorkPhaseEnum.AtWorkLoc;

                    WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = -1.0;

                    // Unlike loading, face activities are begun and their preparation performed
                    // here, and the code below only continues when PreparationTimeLeft has dropped
                    // to 0.
                    WorkLocation.BeginActivity(true, ID);
                    PerformPreparation(WorkLocation.ActivityCycleStatus);
                }

            }

            // Work continues only when work remains and no preparation time is left; otherwise
            // this call ends after the travel and preparation above.
            if (HasStillWork() && (PreparationTimeLeft == 0))
            {
                // Start point for the ElectricalTime sums, which therefore include any waits and
                // holds below.
                TimeCountStarted = Simulator.Instance.CurrentSimulationTime;

                double activityTime = 0.0;

                // When the activity is already ongoing, the whole calculation is skipped and
                // activityTime stays 0.0 when passed to PerformActivity below; the statistics are
                // not counted again either.
                if (!WorkLocation.CurrentActivityOngoing)
                {
                    // Registers CurrentActivityDone to be called when this activity finishes.
                    act.ActivityDoneCallback = new ActivityStatus.ActivityDoneDelegate(CurrentActivityDone);

                    // The cast assumes the miner now stands at a development location; any other
                    // location type throws InvalidCastException here.
                    DevelopmentLocation dl = (DevelopmentLocation)CurrentLocation;

                    int found = 0;
                    // The face profile gives the cross-section area used to turn kilos per turn
                    // into a cut length.
                    FaceProfile fp = Simulator.Instance.FaceProfiles.FindProfile(dl.FaceID, out found);

                    DistributionInfo d = null;

                    // ContinuousMining uses the base ActivityTimes list; the other three use this
                    // class's own lists, all looked up by the face ID. LoadingTransport gets no
                    // distribution here.
                    if (act.TheActivity.Type == ActivityTypeEnum.ContinuousMining)
                        d = ActivityTimes.GetDistribution(dl.FaceID);
                    else
                        if (act.TheActivity.Type == ActivityTypeEnum.Bolting)
                        {
                            // Bolting takes a time only when the status is in mode 1; in any other
                            // mode d stays null and the time is 0.0.
                            if (act.CurrentMode == 1)
                                d = BoltActivityTimes.GetDistribution(dl.FaceID);
                        }
                        else
                            if (act.TheActivity.Type == ActivityTypeEnum.Meshing)
                            {
                                d = MeshActivityTimes.GetDistribution(dl.FaceID);

                            }
                            else
                                if (act.TheActivity.Type == ActivityTypeEnum.Shotcreting)
                                {
                                    d = ShotcreteActivityTimes.GetDistribution(dl.FaceID);
                                }

                    // With no distribution, the time is 0.0, and the affection scaling further
                    // down is skipped.
                    if (d != null)
                        activityTime = d.GetNextValue();
                    else
                        activityTime = 0.0;

                    double DrilledLength;

                    // Bolting and meshing times are given per meter, so they are multiplied by the
                    // drilled length not yet worked. For example, 0.5 hours per meter over 4 m
                    // gives 2 hours.
                    if ((WorkLocation.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Bolting))
                    {
                        DrilledLength = ((DevelopmentLocation)WorkLocation).DrilledLengthNotWorkedAt;
                        activityTime *= DrilledLength;
                    }
                    else
                        if ((WorkLocation.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Meshing))
                        {
                            DrilledLength = ((DevelopmentLocation)WorkLocation).DrilledLengthNotWorkedAt;
                            activityTime *= DrilledLength;
                        }
                        else
                            if (WorkLocation.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Shotcreting)
                            {
                                // Shotcreting runs its whole cycle in this branch and returns; if
                                // ShallBreak is true, only ElectricalTime is updated.
                                if (!ShallBreak())
                                {

                                    if (!WorkLocation.Invalid && HasStillWork() && (PreparationTimeLeft == 0))
                                    {
                                        // With nobody on the wait list, the miner waits there
                                        // until a concrete vehicle arrives. Otherwise, the first
                                        // vehicle waiting is taken if it is a concrete vehicle.
                                        if (WorkLocation.WaitList.Current == 0)
                                        {
                                            ChangeSubState(VehicleSubStateEnum.SubstateWaiting4Other);
                                            WorkLocation.WaitList.Wait(this);
                                            ChangeSubState(VehicleSubStateEnum.SubstateNoSubstate);
                                        }
                                        else
                                        {
                                            // A concrete vehicle at the head of the list is locked
                                            // to this miner, and the list is then ordered. Any
                                            // other type only prints a console message and nothing
                                            // is locked.
                                            if (((MineVehicle)WorkLocation.WaitList.First()).Type == VehicleTypeEnum.Concrete)
                                            {
                                                ((MineVehicle)WorkLocation.WaitList.First()).LockVehicle(this);
                                                WorkLocation.WaitList.Order();
                                            }
                                            else
                                            {
                                                Console.WriteLine("Typ är inte OK!");
                                            }


                                        }
                                        // Checked again because the wait above may let simulation
                                        // time pass, during which the location may become invalid
                                        // or a break may be due.
                                        if (!WorkLocation.Invalid && !ShallBreak())
                                        {
                                            DrilledLength = ((DevelopmentLocation)WorkLocation).DrilledLengthNotWorkedAt;
                                            // Cement needed is the cement per meter for the
                                            // current cement times the length not yet worked, for
                                            // example 100 per meter times 4 m gives 400.
                                            double shotcreteneeded = ((DevelopmentLocation)WorkLocation).ThisSection.CementAmountPerMeterForCurrentCement * DrilledLength;
                                            // The concrete unit serving the location is the first
                                            // slave listed as working at Shotcreting there. With
                                            // no list, the activity is ended at once without work.
                                            List<MineVehicle> concreteUnitList = Simulator.Instance.Works.GetVehicleListWorkAtLocation(WorkLocation,
                                          ActivityTypeEnum.Shotcreting, ObjectTypeEnum.Slave);
                                            if (concreteUnitList != null)
                                            {
                                                // A resumed activity continues with the time left; a
                                                // fresh one uses the precalculated work time
                                                // instead.
                                                double workTime = WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity;
                                                if (!WorkLocation.CurrentActivityOngoing)
                                                {
                                                    workTime = GetPrecalculatedWorkTime(WorkLocation).WorkTime;

                                                    // With MinimumWorkTimeBeforeShiftEnd set to
                                                    // int.MaxValue, a job that would run past shift end
                                                    // is marked as not interruptible.
                                                    if (WorkRules != null)
                                                        if (WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue)
                                                            if (workTime > TimeUntilShiftEnd)
                                                                WorkLocation.AllowInteruption = false;
                                                }

                                                IConcreteVehicle b = (IConcreteVehicle)concreteUnitList[0];
                                                // A unit with limited capacity that holds less than
                                                // needed only covers part of the length.
                                                if (!b.UnlimitedCapacity && (b.CurrentLitres < shotcreteneeded))
                                                {
                                                    // Only the length the available cement covers can be done now
                                                    double coveredLength = (double)b.CurrentLitres /
                                                        ((DevelopmentLocation)WorkLocation).ThisSection.CementAmountPerMeterForCurrentCement;
                                                    // The length is shortened only when the shortfall
                                                    // exceeds MineLocation.MinLengthLimit. For example,
                                                    // 250 litres at 100 per meter covers 2.5 m of 4 m;
                                                    // with a limit of 0.5, 3.0 < 4 holds, so the length
                                                    // becomes 2.5 and a fresh work time is scaled by
                                                    // 2.5/4.
                                                    if (coveredLength + MineLocation.MinLengthLimit < DrilledLength)
                                                    {
                                                        if (!WorkLocation.CurrentActivityOngoing)
                                                            workTime *= coveredLength / DrilledLength;
                                                        DrilledLength = coveredLength;
                                                    }
                                                }

                                                // Information accumulates the shotcreted length; it
                                                // is reduced again below if the work is interrupted.
                                                act.Information += DrilledLength;

                                                // A zero work time still yields through Hold(0.0) so
                                                // the process gives way to others.
                                                if (workTime > 0.0)
                                                    WorkLocation.PerformActivity(this, workTime, ID, false);
                                                else
                                                    Hold(0.0);

                                                // Time left after PerformActivity means the work was
                                                // interrupted. The worked fraction is subtracted, so
                                                // DrilledLength becomes the unworked part, and that
                                                // part is taken back out of Information. For
                                                // example, work 10, left 4 and length 2.5 give a
                                                // worked fraction of 0.6, a remainder of 1.0 and a
                                                // net gain of 1.5.
                                                if (WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity > 0.0)
                                                {
                                                    DrilledLength -= (workTime - WorkLocation.ActivityCycleStatus.TimeLeft4CurrentActivity) / workTime * DrilledLength;
                                                    act.Information -= DrilledLength;
                                                }
                                                else
                                                {
                                                    // Statistics count only completed shotcrete work.
                                                    StatisticTotalWorkTimeAtFaces += workTime;
                                                    StatisticTotalSetups++;
                                                }

                                                // In both branches the waiting concrete vehicle is
                                                // released and the activity is ended. This branch,
                                                // taken while length is still left, returns at once,
                                                // so UnlockVehicle and the ElectricalTime update
                                                // below are not reached on it.
                                                if ((HasStillWork()) && (((DevelopmentLocation)WorkLocation).DrilledLengthNotWorkedAt > 0))
                                                {
                                                    if ((WorkLocation.WaitList.Current > 0) && (((MineVehicle)WorkLocation.WaitList.First()).Type == VehicleTypeEnum.Concrete))
                                                        WorkLocation.WaitList.Order(false);
                                                    else
                                                        Console.WriteLine("Inget att frisläppa!");

                                                    WorkLocation.ActivityDone(this, true, ID, LastActivityDone, true);
                                                    return;
                                                }
                                                else
                                                {
                                                    if ((WorkLocation.WaitList.Current > 0) && (((MineVehicle)WorkLocation.WaitList.First()).Type == VehicleTypeEnum.Concrete))
                                                        WorkLocation.WaitList.Order(false);
                                                    else
                                                        Scheduler.PrintMessage("Inget 2 att frisläppa");
                                                    WorkLocation.ActivityDone(this, true, ID, LastActivityDone, true);
                                                }
                                            }
                                            else
                                            {
                                                WorkLocation.ActivityDone(this, true, ID, LastActivityDone, true);
                                            }



                                        }
                                    }
                                    else
                                    {
                                        // When the location is invalid, no work is left or
                                        // preparation is pending, the wait list is ordered without
                                        // doing any shotcreting.
                                        WorkLocation.WaitList.Order(false);
                                    }
                                    // Releases the vehicle this miner locked.
                                    UnlockVehicle();
                                }


                                ElectricalTime += Simulator.Instance.CurrentSimulationTime - TimeCountStarted;

                                return;
                            }
                            else
                                if (WorkLocation.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.LoadingTransport)
                                {
                                    // Loading runs DumpLogic only when
                                    // CheckAndPrepareToStartLoading succeeds. If it fails, the
                                    // wait list is ordered so waiting vehicles can move on.
                                    if (HasStillWork())
                                    {
                                        if (CheckAndPrepareToStartLoading())
                                        {
                                            DumpLogic();

                                            // When the location asks for a new work check, the
                                            // miner holds for the turnaround time. It then forgets
                                            // the location if no slaves are needed or none are
                                            // waiting.
                                            if (WorkLocation.CheckForNewWorkWhenDone)
                                            {
                                                Hold(GeneralSettings.TurnAroundTime);

                                                if (act.SlaveVehiclesNeeded == 0)
                                                    ForgetWorkLocation = true;
                                                else
                                                    if (WorkLocation.WaitList.Current == 0)
                                                        ForgetWorkLocation = true;
                                            }
                                        }
                                        else
                                        {
                                            WorkLocation.WaitList.Order();
                                        }
                                    }

                                    // The loading activity is ended whether or not loading
                                    // happened.
                                    WorkLocation.ActivityDone(this, true, ID, LastActivityDone, true);

                                    // With only one miner working as master, the loader list is
                                    // cleared; otherwise only this miner's process is removed from
                                    // it.
                                    if (LastActivityDone.MasterVehiclesWorking == 1)
                                        LastActivityDone.LTStatus.LoadersWorking.Clear();
                                    else
                                        LastActivityDone.LTStatus.LoadersWorking.Remove((ILoaderVehicle)this.Process);
                                }
                                else
                                    if (WorkLocation.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.ContinuousMining)
                                    {
                                        // For cutting, the length comes from the section: the
                                        // remaining production distance, capped by MaxDrillLength
                                        // when that is above 0, and then limited by the length of
                                        // one turn.
                                        if (HasStillWork())
                                        {
                                            // Calculate the remaining length...
                                            DrilledLength = ((DevelopmentLocation)WorkLocation).ThisSection.ProductionDistance -
                                                ((DevelopmentLocation)WorkLocation).ThisSection.ProductionLengthDone;

                                            if ((((DevelopmentLocation)WorkLocation).ThisSection.MaxDrillLength > 0) &&
                                                (((DevelopmentLocation)WorkLocation).ThisSection.MaxDrillLength < DrilledLength))
                                                DrilledLength = ((DevelopmentLocation)WorkLocation).ThisSection.MaxDrillLength;

                                            // Calculate how much in this round according to definition.
                                            double drillLength;
                                            double roundVolume = 0.0;
                                            // With kilos per turn, the turn length is kilos
                                            // divided by mass per meter (face area times rock
                                            // density, or the default waste density with no
                                            // profile). For example, area 20 and density 2.5 give
                                            // 50 per meter, so 10000 kilos give 200.
                                            if (UseKilosPerTurn == true)
                                            {
                                                RockProfile rp = null;

                                                if (Simulator.Instance.RockProfiles != null)
                                                    rp = Simulator.Instance.RockProfiles.FindProfile(
                                                       WorkLocation.RockProfileID);

                                                if (rp != null)
                                                {
                                                    roundVolume = fp.Area * rp.Density;
                                                }
                                                else
                                                {
                                                    roundVolume = fp.Area * RockProfile.DefaultWasteDensity;
                                                }

                                                // KilosPerTurn is an int and roundVolume a double,
                                                // so this is a floating-point division.
                                                drillLength = KilosPerTurn / roundVolume;
                                            }
                                            else
                                                drillLength = LengthPerTurn;

                                            // A turn shorter than what remains sets the cut to one
                                            // turn.
                                            if (drillLength < DrilledLength)
                                            {
                                                DrilledLength = drillLength;
                                            }
                                            else
                                                if ((drillLength > DrilledLength) && (((DevelopmentLocation)WorkLocation).ThisSection.MaxDrillLength == 0))
                                                {
                                                    // Can this cycle be over two faces?
                                                    // Is there a new round sequence start here?
                                                    DevelopmentSectionData ds = ((DevelopmentLocation)WorkLocation).ThisSection.GetNextSection();
                                                    if ((ds != null))
                                                    {
                                                        // Is the face changing?
                                                        if (UseKilosPerTurn == true)
                                                        {
                                                            // If the face or rock profile changes, the rest of
                                                            // this section is cut first. The kilos left over are
                                                            // turned into meters at the next section's mass per
                                                            // meter. For example, 2 m left at 1000 per meter
                                                            // with 10000 kilos leaves 8000; at 800 per meter the
                                                            // next section takes 10 m more, so 12 m in all.
                                                            if ((ds.FaceID != ((DevelopmentLocation)WorkLocation).ThisSection.FaceID) ||
                                                                (ds.RockProfileID != WorkLocation.RockProfileID))
                                                            {
                                                                double diff = ((DevelopmentLocation)WorkLocation).ThisSection.ProductionDistance -
                                                                  ((DevelopmentLocation)WorkLocation).ThisSection.ProductionLengthDone;
                                                                drillLength = diff;
                                                                diff = this.KilosPerTurn - diff * roundVolume;
                                                                FaceProfile fpnext = fp;

                                                                if (ds.FaceID != fp.GUID)
                                                                    fpnext = Simulator.Instance.FaceProfiles.FindProfile(
                                                                        ds.FaceID);

                                                                RockProfile rp = null;

                                                                if (Simulator.Instance.RockProfiles != null)
                                                                    rp = Simulator.Instance.RockProfiles.FindProfile(
                                                                        ds.RockProfileID);

                                                                if (rp != null)
                                                                {
                                                                    roundVolume = fpnext.Area * rp.Density;
                                                                }
                                                                else
                                                                {
                                                                    roundVolume = fpnext.Area * RockProfile.DefaultWasteDensity;
                                                                }

                                                                drillLength += (diff / roundVolume);
                                                                DrilledLength = drillLength;
                                                            }
                                                        }
                                                        else
                                                            DrilledLength = drillLength;
                                                    }
                                                }
                                            // Information holds the cut length;
                                            // StatisticsMetersDeveloped is increased by it once
                                            // the activity is done.
                                            WorkLocation.CurrentActivityStatus.Information = DrilledLength;
                                            // A cut shorter than a full turn scales the time by
                                            // the share cut. For example, 0.5 m of a 2 m turn
                                            // gives a quarter of the time. After a cross-section
                                            // cut, both lengths are equal, so no scaling happens.
                                            if (DrilledLength < drillLength)
                                            {
                                                activityTime *= DrilledLength / drillLength;
                                            }
                                            // DoneRounds of 0 still counts as one round.
                                            if (WorkLocation.CurrentActivityStatus.DoneRounds == 0)
                                                StatisticsNumberOfRounds++;
                                            else
                                                StatisticsNumberOfRounds += WorkLocation.CurrentActivityStatus.DoneRounds;


                                        }
                                    }

                    // Affections apply only to a time that is not 0.
                    if (activityTime != 0.0)
                    {
                        if ((WorkLocation.StartInfo != null) && (WorkLocation.StartInfo.ActivityProgress != 0))
                        {
                            // A location started part way reduces the time by its progress
                            // percent, for example 25 gives a factor of 0.75.
                            activityTime *= (100 - WorkLocation.StartInfo.ActivityProgress) / 100.0;
                        }

                        RockProfile rp = null;

                        if (Simulator.Instance.RockProfiles != null)
                            rp = Simulator.Instance.RockProfiles.FindProfile(WorkLocation.RockProfileID);

                        if (rp != null)
                        {
                            // The rock affection is taken for the type and ID of LastActivityDone,
                            // and 1 plus that value scales the time.
                            activityTime *= (1 +
                                rp.GetAffectionValue(LastActivityDone.TheActivity.Type, LastActivityDone.TheActivity.ActivityTypeID));
                        }

                        // Operating-time affection: for example a value of 0.1 lengthens the time
                        // by 10 percent.
                        activityTime *= (1 + TimeAffectionInfo.GetAffection(CurrentOperatingSeconds));
                    }

                    // Counted only for freshly started activities, since this is inside the
                    // not-ongoing block.
                    StatisticTotalWorkTimeAtFaces += activityTime;
                    StatisticTotalSetups++;
                }
                // Loading is carried out by DumpLogic and its holds, so only the other activities
                // are performed with the computed time.
                if (act.TheActivity.Type != ActivityTypeEnum.LoadingTransport)
                {
                    WorkLocation.PerformActivity(this, activityTime, ID);
                }

                // Meters are added only after a completed ContinuousMining activity, using the cut
                // length stored in Information.
                if (LastActivityDone.Done && (LastActivityDone.TheActivity.Type == ActivityTypeEnum.ContinuousMining))
                {
                    StatisticsMetersDeveloped += LastActivityDone.Information;
                }

                ElectricalTime += Simulator.Instance.CurrentSimulationTime - TimeCountStarted;
            }

        }




        /// <summary>
        /// Adds no checks of its own: the result is false when the base fails or leaves Error
        /// non-empty.
        /// </summary>
        public override bool Verify(out String Error)
        {

            Error = "";

            if (base.Verify(out Error) == false)
                return false;

            if (Error != "")
                return false;

            return true;
        }


        /// <summary>
        /// Decides whether this miner may take the current activity at a location. Only development
        /// locations pass, and only after the base check. Shotcreting and loading also try to
        /// reserve slave vehicles. Without force, a location where miners already work is recorded
        /// in BestWorkLocation and refused for now.
        /// </summary>
        public override bool CheckWork(MineLocation loc, ActivityTypeEnum actType, bool force)
        {
            bool ok = base.CheckWork(loc, actType, force);

            if (ok == true)
            {
                // Face cleaning, scaling, bolting, meshing and cutting keep the base result
                // unchanged.
                if (loc.Type == BaseLocation.LocationTypeEnum.Development)
                {
                    if ((loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.FaceCleaning) ||
                        (loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Scaling) ||
                        (loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Bolting) ||
                        (loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Meshing) ||
                        (loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.ContinuousMining))
                    {
                        // No check performed here anymore...
                    }
                    else
                        if (loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Shotcreting)
                    {
                        // Check that the shotcrete unit can be made available...
                        if (loc.CurrentActivityStatus.MasterVehiclesWorking == 0)
                        {
                            // Shotcreting needs no miner already working. If no slave works there
                            // either, one shotcrete slave must be reservable, or the location is
                            // refused. An already working slave leaves ok as it is.
                            if (loc.CurrentActivityStatus.SlaveVehiclesWorking == 0)
                            {
                                List<MineVehicle> slaveList = new List<MineVehicle>();
                                if (Simulator.Instance.Vehicles.ReserveVehicle(ActivityTypeEnum.Shotcreting,
                                    ObjectTypeEnum.Slave, loc, true, 1, false, false, ref force, ref slaveList) <= 0)
                                    ok = false;
                            }
                        }
                        else
                            ok = false;
                    }
                    else
                            if (loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.LoadingTransport)
                        {
                            // Only the Loader2Truck method is accepted; any other returns false at
                            // once, skipping the best-location ranking below.
                            if (loc.CurrentActivityStatus.CurrentTransportMethod != TransportMethodEnum.Loader2Truck)
                                return false;

                            int couldBeReserved = 0;
                            bool unreservedFoundAtPutOrFetch = false;
                            List<MineVehicle> slaveList = new List<MineVehicle>();
                            ok = false;

                            ActivityStatus actStatus;
                            actStatus = loc.CurrentActivityStatus;
                            RockInfo rc;

                            // A broken location whose boulder must be handled now is accepted with
                            // force set, so the ranking and re-reservation below are skipped.
                            if ((loc.State == LocationStateEnum.Broken) && loc.BoulderStatus.ShallFixBoulderNow)
                            {
                                ok = true;
                                force = true;
                            }
                            else if (loc.State != LocationStateEnum.Empty)
                            {
                                MineLayout layo = Simulator.Instance.Layout;

                                bool isWaste;
                                rc = loc.GetRockAtLoc(true, -1, out isWaste);
                                // With no master working and slaves needed, this path looks for
                                // transport slaves. With no slaves needed and no master working,
                                // the location is refused.
                                if (actStatus.MasterVehiclesNeeded > 0)
                                {
                                    int mvw = actStatus.MasterVehiclesWorking;
                                    int svw = actStatus.SlaveVehiclesWorking;

                                    if (mvw == 0)
                                    {
                                        if (actStatus.SlaveVehiclesNeeded > 0)
                                        {
                                            if (svw == 0)
                                            {
                                                // All slaves needed are reserved, but only one when
                                                // the location checks for new work when done; any
                                                // positive count reserved accepts the location.
                                                int reserveVehicles = actStatus.SlaveVehiclesNeeded;
                                                if (loc.CheckForNewWorkWhenDone)
                                                    reserveVehicles = 1;

                                                if ((couldBeReserved = Simulator.Instance.Vehicles.ReserveVehicle(
                                                    ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Slave, loc, true,
                                                     reserveVehicles, true, true, ref unreservedFoundAtPutOrFetch, ref slaveList)) > 0)
                                                    ok = true;
                                            }
                                            else
                                            {
                                                // With nobody waiting and a new-work check, one more
                                                // truck is reserved only if no truck working there
                                                // is on its way to or at the location.
                                                if ((loc.WaitList.Current == 0) && loc.CheckForNewWorkWhenDone)
                                                {
                                                    List<MineVehicleProcess> truckList = Simulator.Instance.Works.
                                                         GetVehicleListWorkAtLocation(loc, VehicleTypeEnum.Truck);
                                                    int c = 0;

                                                    if (truckList != null)
                                                    {
                                                        for (c = 0; c < truckList.Count; c++)
                                                        {
                                                            MineVehicle mv = truckList[c].TheVehicle;
                                                            if ((mv.WorkPhase == WorkPhaseEnum.TowardsWorkLoc) ||
                                                                (mv.WorkPhase == WorkPhaseEnum.AtWorkLoc))
                                                                break;
                                                        }
                                                    }

                                                    if ((truckList == null) || (c >= truckList.Count))
                                                    {
                                                        if ((couldBeReserved = Simulator.Instance.Vehicles.ReserveVehicle(
                                                             ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Slave, loc, true,
                                                             1, true, true, ref unreservedFoundAtPutOrFetch, ref slaveList)) > 0)
                                                            ok = true;
                                                    }
                                                }
                                                else
                                                    if (loc.LoadUntilEmpty == false)
                                                    {
                                                        // Trucks are summed until one is found heading to or
                                                        // at the location. If there is none, the location is
                                                        // accepted when it holds more than one rock entry.
                                                        // With a single entry, the rock must fill the summed
                                                        // capacity scaled by the fill factor percent: for
                                                        // example, two trucks of 20000 at 80 give 32000, so
                                                        // 35000 of rock accepts.
                                                        List<MineVehicleProcess> truckList = Simulator.Instance.Works.
                                                             GetVehicleListWorkAtLocation(loc, VehicleTypeEnum.Truck);
                                                        int c = 0;
                                                        long cap = 0;

                                                        if (truckList != null)
                                                        {
                                                            for (c = 0; c < truckList.Count; c++)
                                                            {
                                                                MineVehicle mv = truckList[c].TheVehicle;
                                                                if ((mv.WorkPhase == WorkPhaseEnum.TowardsWorkLoc) ||
                                                                    (mv.WorkPhase == WorkPhaseEnum.AtWorkLoc))
                                                                    break;
                                                                cap += ((TruckVehicle)mv).TrammingCapacity;
                                                            }

                                                            if (c >= truckList.Count)
                                                            {
                                                                if (loc.RockData.RockInfoList.Count > 1)
                                                                {
                                                                    ok = true;
                                                                }
                                                                else
                                                                {
                                                                    cap = cap * rc.GetFillFactor(false);
                                                                    cap = cap / 100;

                                                                    if (rc.Amount >= cap)
                                                                        ok = true;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                ok = true;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // When LoadUntilEmpty is true, the location is
                                                        // accepted without a capacity check.
                                                        ok = true;
                                                    }
                                            }
                                        }
                                        else
                                            ok = false;
                                    }
                                    else
                                        if ((loc.SeveralLHDCanBeUsed) && (mvw < svw) && (actStatus.SlaveVehiclesNeeded > 0))
                                        ok = true;
                                }
                            }

                            // Without force, an accepted location that is not the current best
                            // either clears BestWorkLocation (single LHD or no miners there) and
                            // stays accepted, or becomes the best candidate when it has fewer
                            // miners than the best so far and is refused for now.
                            if (!force)
                            {
                                if ((ok == true) && (BestWorkLocation != loc))
                                {
                                    if (loc.SeveralLHDCanBeUsed == false)
                                    {
                                        BestWorkLocation = null;
                                    }
                                    else
                                    {
                                        int cmVehiclesAtLocation = loc.CurrentActivityStatus.MasterVehiclesWorking;

                                        if (cmVehiclesAtLocation == 0)
                                        {
                                            BestWorkLocation = null;
                                        }
                                        else
                                        {
                                            if ((cmVehiclesAtLocation < BestWorkLocationValue) ||
                                                (BestWorkLocationValue == double.MaxValue))
                                            {
                                                BestWorkLocationValue = cmVehiclesAtLocation;
                                                BestWorkLocation = loc;
                                            }

                                            ok = false;
                                        }
                                    }
                                }
                            }

                            // After acceptance, ReserveVehicle is called again with the count
                            // already reserved and its seventh argument false.
                            if ((ok) && (couldBeReserved > 0))
                            {
                                // Try if there are some reserved vehicles blocking this activity...
                                Simulator.Instance.Vehicles.ReserveVehicle(
                                      ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Slave, loc, true,
                                      couldBeReserved, true, false, ref unreservedFoundAtPutOrFetch, ref slaveList);

                            }

                        }
                }
                else
                    ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Loading and transport may run while the miner cuts (ContinuousMining).
        /// </summary>
        public override bool CanActivitiesRunInParalell(ActivityTypeEnum first, ActivityTypeEnum second)
        {
            // Only this order is allowed; LoadingTransport followed by ContinuousMining returns
            // false.
            return first == ActivityTypeEnum.ContinuousMining && second == ActivityTypeEnum.LoadingTransport;
        }

        /// <summary>
        /// Loading, bolting, meshing and shotcreting draw from their own fields.
        /// </summary>
        internal override DistributionInfoList DevelopmentActivityTimes(ActivityTypeEnum type, int phase, DistributionInfoList times)
        {
            // A null times reads the list for the type; a non-null times replaces it and returns
            // the new list. For these four types phase is not used, and every other type goes to
            // the base.
            switch (type)
            {
                case ActivityTypeEnum.LoadingTransport:
                    return times == null ? LoadActivitySpeed : (LoadActivitySpeed = times);
                case ActivityTypeEnum.Bolting:
                    return times == null ? BoltActivityTimes : (BoltActivityTimes = times);
                case ActivityTypeEnum.Meshing:
                    return times == null ? MeshActivityTimes : (MeshActivityTimes = times);
                case ActivityTypeEnum.Shotcreting:
                    return times == null ? ShotcreteActivityTimes : (ShotcreteActivityTimes = times);
            }
            return base.DevelopmentActivityTimes(type, phase, times);
        }

        /// <summary>
        /// Setting the type also creates the load speed (one list for all faces) and the bolt, mesh and shotcrete
        /// times when missing, and retypes them.
        /// </summary>
        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get { return base.ActivityTimeType; }
            set
            {
                // New lists are created before SetDistributionType because a deserialized miner
                // may lack any of them, for example ShotcreteActivityTimes from format 0 data.
                base.ActivityTimeType = value;
                if (LoadActivitySpeed == null)
                    LoadActivitySpeed = new DistributionInfoList(false);
                if (BoltActivityTimes == null)
                    BoltActivityTimes = new DistributionInfoList(true);
                if (MeshActivityTimes == null)
                    MeshActivityTimes = new DistributionInfoList(true);
                if (ShotcreteActivityTimes == null)
                    ShotcreteActivityTimes = new DistributionInfoList(true);
                LoadActivitySpeed.SetDistributionType(value);
                BoltActivityTimes.SetDistributionType(value);
                MeshActivityTimes.SetDistributionType(value);
                ShotcreteActivityTimes.SetDistributionType(value);
            }
        }

        public override void reset()
        {
            base.reset();

            // Null lists are skipped, since only the ActivityTimeType setter creates missing ones.
            LoadActivitySpeed?.reset();
            BoltActivityTimes?.reset();
            MeshActivityTimes?.reset();
            ShotcreteActivityTimes?.reset();
            // Meters developed are cleared here, next to the base statistics.
            StatisticsMetersDeveloped = 0.0;
        }


        public override bool CanVehiclePerformActivity(int area, Activity act, ObjectTypeEnum master,
            int ActivityPhase, bool production)
        {
            // The miner only takes the role it is set up for and never production work.
            if ((MasterVehicle != master) ||
                (production))
                return false;

            // A set allowedActivities list replaces PossibleActivities for this check.
            if (allowedActivities != null)
            {
                if (!allowedActivities.Contains(act.Type))
                {
                    return false;
                }
            }
            else
            {
                int i;

                // Linear search; reaching the end of the list means the activity type is not
                // supported.
                for (i = 0; (i < PossibleActivities.Length) &&
                    (PossibleActivities[i] != act.Type); i++) ;

                if (i >= PossibleActivities.Length)
                {
                    return false;
                }
            }

            return true;
        }

        public void ReserveRockAtDestination()
        {
        }


        /// <summary>
        /// Estimates the time to load a slave: capacity times fill factor percent, divided by the
        /// average loading speed and multiplied by 3.6. With capacity in kilos and speed in tonnes
        /// per hour this gives seconds: 10000 kilos at 100 t/h gives 100 × 3.6 = 360. No speed
        /// distribution yields 0.0.
        /// </summary>
        public double GetTotalLoadingTimeToSlave(int slaveCapacity, int RockProfileID, int[] fillFactor)
        {
            int found = 0;
            RockProfile rq = null;
            int fk = 100;

            // The rock profile's fill factor is looked up only when fillFactor is null; otherwise,
            // or with no profile found, 100 percent is used.
            if (fillFactor == null)
            {
                if (Simulator.Instance.RockProfiles != null)
                    rq = Simulator.Instance.RockProfiles.FindProfile(RockProfileID, out found);

                if (rq != null)
                    fk = rq.GetFillFactor(false);
            }

            double loadSpeedInTonePerHour = 0.0;
            double slaveLoaded;

            slaveLoaded = slaveCapacity;
            slaveLoaded = (slaveLoaded * fk) / 100;

            // The load speed list is read with -1, one distribution for all faces.
            DistributionInfo id = LoadActivitySpeed.GetDistribution(-1);

            if (id != null)
            {
                loadSpeedInTonePerHour = id.GetAverageValue();
                loadSpeedInTonePerHour = slaveLoaded / loadSpeedInTonePerHour;
                loadSpeedInTonePerHour *= 3.6;
            }

            return loadSpeedInTonePerHour;
        }

        /// <summary>
        /// Loads rock onto a locked truck or train. It locks a slave if one is available; with rock
        /// present but no slave at the location or none locked, it waits on the wait list and tries
        /// to lock again. With no rock, nothing is loaded.
        /// </summary>
        private void DumpLogic()
        {
            WorkPhase = WorkPhaseEnum.FromWorkLoc;

            ActivityStatus act = LastActivityDone;

            // Tries to lock a slave before the checks below, which test LockedVehicle.
            CheckAndLockSlaveVehicle();

            if ((act.SlaveVehiclesNeeded > 0) || (LockedVehicle != null))
            {
                // Any left to load in?
                bool isWaste;
                RockInfo rc = WorkLocation.GetRockAtLoc(true, -1, out isWaste);

                if (rc != null)
                {
                    int vehiclesAtLoc = WorkLocation.CurrentActivityStatus.TotalSlaveVehiclesAtLocation;

                    if ((vehiclesAtLoc == 0) || (LockedVehicle == null))
                    {
                        ChangeSubState(VehicleSubStateEnum.SubstateWaiting4Other);
                        WorkLocation.WaitList.Wait(this);
                        ChangeSubState(VehicleSubStateEnum.SubstateNoSubstate);

                        if (LockedVehicle == null)
                            CheckAndLockSlaveVehicle();
                    }

                    if (LockedVehicle != null)
                    {
                        if (LockedVehicle != null)
                        {
                            WorkPhase = WorkPhaseEnum.Dumping;

                            Dump2VehicleAndRelease(rc);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves rock from the location into the locked truck or train, up to its remaining
        /// capacity at the rock's fill factor. Then it holds for the loading time, releases the
        /// slave through the wait list and unlocks it. Any slave type other than truck or train
        /// throws.
        /// </summary>
        private void Dump2VehicleAndRelease(RockInfo rc)
        {
            long slaveCapacity = 0;

            if (LockedVehicle.Type == VehicleTypeEnum.Truck)
            {
                TruckVehicle m = (TruckVehicle)LockedVehicle;
                slaveCapacity = m.GetLoadAmountLeft(rc.FillFactors[1]);

            }
            else if (LockedVehicle.Type == VehicleTypeEnum.Train)
            {
                TrainVehicle m = (TrainVehicle)LockedVehicle;
                slaveCapacity = m.GetTotalLoadAmountLeft(rc.FillFactors[1]);

            }
            else
            {
                throw new Exception("Vehicle type not allowed!");
            }

            // Takes the smaller of remaining capacity and rock present; the rock amount is
            // truncated to a long.
            long take = slaveCapacity;

            if (rc.Amount < take)
                take = (long)rc.Amount;


            if (LockedVehicle.Type == VehicleTypeEnum.Truck)
            {

                TruckVehicle lv = (TruckVehicle)LockedVehicle;
                lv.CurrentLoad.AddAmount(take);
                lv.CurrentLoad.RockType = rc.RockType;
                lv.CurrentLoad.RockSubType = rc.RockSubType;

            }
            else if (LockedVehicle.Type == VehicleTypeEnum.Train)
            {

                TrainVehicle tv = (TrainVehicle)LockedVehicle;
                tv.CurrentLoad.AddAmount(take);
                tv.CurrentLoad.RockType = rc.RockType;
                tv.CurrentLoad.RockSubType = rc.RockSubType;

            }
            else
            {
                throw new Exception("Vehicle type not allowed!");
            }


            // The same amount is removed from the location, using the transport alternative.
            WorkLocation.FetchAmount(take, -1, transportAlternative);

            // Load next vehicle...
            DistributionInfo id = LoadActivitySpeed.GetDistribution(-1);

            if (id != null)
            {
                // The speed sample in tonnes per hour is turned into kilos per hour, and take
                // divided by that, times 3600, gives seconds. For example, 20000 at 100 t/h gives
                // 0.2 hours, which is a hold of 720 seconds.
                double dv = id.GetNextValue();
                dv *= 1000;
                double dv2 = take;

                dv2 /= dv;
                dv2 *= 3600;

                Hold(dv2);
            }

            // With a new-work check at the location, the miner is flagged as not working after
            // this load.
            if (WorkLocation.CheckForNewWorkWhenDone)
            {
                NotWorking = true;
            }

            // The wait list is ordered for the loaded slave before it is unlocked.
            WorkLocation.WaitList.Order(LockedVehicle);

            LockedVehicle.UnlockVehicle();
        }


        /// <summary>
        /// Shotcreting time comes from ShotcreteActivityTimes over the cement needed divided by
        /// 1000, so 400 becomes 0.4. Every other activity uses the base calculation.
        /// </summary>
        protected override double CalculateWorkTime(MineLocation loc)
        {
            if (loc.CurrentActivityStatus.TheActivity.Type == ActivityTypeEnum.Shotcreting)
            {
                double drilledLength = ((DevelopmentLocation)loc).DrilledLengthNotWorkedAt;
                double shotcreteneeded;
                shotcreteneeded = ((DevelopmentLocation)loc).ThisSection.CementAmountPerMeterForCurrentCement * drilledLength;
                double workTime = 0.0;
                workTime = CalculateWorkTimeAtFace(loc,
                  ShotcreteActivityTimes,
                  shotcreteneeded / 1000,
                  false,
                  loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);

                return workTime;
            }
            else
                return base.CalculateWorkTime(loc);
        }

        /// <summary>
        /// Kilos cut per turn when UseKilosPerTurn is true; the setter rejects 0 and negative
        /// values with an exception.
        /// </summary>
        public int KilosPerTurn
        {
            get
            {
                return this.kilosPerTurn;
            }

            set
            {
                if (value <= 0)
                    throw new Exception("Kilos per turn for a continuous miner must be above 0!");

                kilosPerTurn = value;
            }
        }

        /// <summary>Length to drill per turn for continuous miner, if Kilos per turn is not set
        /// to be used
        /// </summary>
        public double LengthPerTurn
        {
            get
            {
                return this.lengthPerTurn;
            }

            set
            {
                if (value <= 0.0)
                    throw new Exception("Length per turn for a continuous miner must be above 0!");

                lengthPerTurn = value;
            }
        }

        public MineLocation destLoc
        {
            get;
            set;
        }

        /// <summary>
        /// Used by Dump2VehicleAndRelease when rock is taken from the location.
        /// </summary>
        public int TransportAlternative
        {
            get
            {
                return transportAlternative;
            }

            set
            {
                transportAlternative = value;
            }
        }


        /// <summary>
        /// The miner reports no tramming capacity of its own.
        /// </summary>
        public int TrammingCapacity
        {
            get
            {
                return 0;
            }
        }
    }
}
