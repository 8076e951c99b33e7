/*
 * Simulates a mine loader that cleans headings or loads rock and moves it, either hauling it
 * itself or tipping it into waiting trucks or trains. Work is the process body: it travels to
 * WorkLocation and, for loading, calls Load and then DumpLogic, which routes the bucket to
 * Dump2VehicleAndRelease, Dump2Location or back to the location. CheckWork and CanWorkAtLocNow
 * decide whether to take a location, reserving trucks and backfill destinations, and
 * CalculateWorkTime stores per-location phase times in workInfoList for Work and CheckWork. Speeds
 * are banded by the static GradeLimits shared by all loaders, and state is persisted in a
 * versioned format.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SimCore;
using SimBasics;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Custom ISerializable support means only the keys written in GetObjectData survive a save,
    /// and the serialization constructor must read the same keys for the version number it is
    /// handed. The ILoadingTransportStatisticsPeriod contract is served by
    /// NewLoadingTransportStatisticPeriod near the end of the class.
    /// </summary>
    [Serializable]//LoaderVehicle
    public class LoaderVehicle : MineVehicle, ILoadingTransportStatisticsPeriod, ISerializable
    {
        #region public variables
        /// <summary>
        /// Indices into WorkTimePartInfo.WorkPartTimes. CalculateWorkTime appends the four phase
        /// times in exactly this order, so the values must stay 0 to 3 and match the Add sequence
        /// there; CheckWork and CalculateWorkTime subtract the TRAVELTOLOADSPOT part to get a cycle
        /// time without the return trip.
        /// </summary>
        public const int LOADTIME = 0;
        public const int TRAVELTODUMPSPOT = 1;
        public const int DUMPTIME = 2;
        public const int TRAVELTOLOADSPOT = 3;

        public bool PrioritizeFaces = false; //unused!
        /// <summary>
        /// Cleaning work-time distributions, read by CalculateWorkTime for Cleaning activities
        /// together with the heading's drilled length. It stays null unless set by the caller or
        /// restored from a version 3 or 4 save under the key lvCAT.
        /// </summary>
        public DistributionInfoList CleaningActivityTimes = null;

        /// <summary>
        /// Set at the end of every Load call that finds rock, from CurrentLoad.Amount narrowed to
        /// int, so it reflects the bucket after the latest load.
        /// </summary>
        public int LastHauledRockAmount = 0;
        #endregion

        #region private & internal variables
        /// <summary>
        /// Rock currently in the bucket. An Amount above zero selects the loaded speed column or
        /// the loaded easy speeds; Load replaces the object with what the location or remuck hands
        /// back, and DumpTime removes dumped tonnage from it.
        /// </summary>
        internal RockInfo CurrentLoad = new RockInfo(RockTypeEnum.Ore, 100);
        /// <summary>
        /// LoadTimes feeds GetLoadTime, DumpTimes the dumps to a location or remuck, and
        /// DumpTimes2Truck the transfers into a truck or train. Each is queried with
        /// GetDistribution(-1), and when that yields null the corresponding phase takes zero time.
        /// </summary>
        public DistributionInfoList LoadTimes = new DistributionInfoList(false);
        public DistributionInfoList DumpTimes = new DistributionInfoList(false);
        public DistributionInfoList DumpTimes2Truck = new DistributionInfoList(false);

        /// <summary>
        /// Per-period history: NewStatisticsPeriod appends the current CurrentLoadedAmount and
        /// RunTurns arrays, each with three slots indexed by the rock type cast to int. These lists
        /// are saved and restored only when SaveOutputData is set.
        /// </summary>
        public List<double[]> StatisticsLoadedAmount = new List<double[]>();
        public List<int[]> StatisticsRunTurns = new List<int[]>();
        public List<double> StatisticTonKmPerPeriod = new List<double>();

        /// <summary>
        /// When true, both GetSpeedAtGrade overloads skip the Speeds table and pick one of four
        /// scalar speeds by whether the grade is above zero and whether the bucket counts as
        /// loaded.
        /// </summary>
        bool useEasySpeed = false;

        /// <summary>
        /// Transport location looked up during a CheckWork pass for loading work and set back to
        /// null when that pass reaches its normal end.
        /// </summary>
        MineLocation DestinationTransportLoc = null;
        /// <summary>
        /// Amount booked at destLoc for ReservedRockType. Work books a full TrammingCapacity when
        /// the loader hauls itself, DumpLogic subtracts what the destination reports as received,
        /// and any remainder is released through DecreaseReserved2Recieve so bookings do not pile
        /// up at the destination.
        /// </summary>
        long ReservedAmountAtDest = 0;
        RockInfo ReservedRockType = null;
        /// <summary>
        /// Running ton-km total, increased by every self-haul trip in DumpLogic from the travelled
        /// distance and the carried amount.
        /// </summary>
        double StatisticsCurrentTonkm = 0;
        /// <summary>
        /// Raised by StopWaiting when the conveyor wait timer fires; while set, each pass of the
        /// dump loop in Dump2Location tips the whole remaining load without checking FreeAmount.
        /// </summary>
        bool DoneWaiting = false;
        /// <summary>
        /// Holds WorkLocation while a bucket is on its way into a truck or train and is cleared on
        /// every other dump path. While non-null, Work keeps the location's workInfoList entry and
        /// CheckWorkRules accepts that location without consulting the shift rules.
        /// </summary>
        MineLocation CurrentlyLoadingOntoATruck = null;
        /// <summary>
        /// Backfill destination chosen by CheckWork when the location lets the vehicle pick. Work
        /// uses it as destLoc; it is dropped by the WorkLocation setter, by Dump2Location once the
        /// destination stops accepting this rock, by reset, and by CheckWork when it has no free
        /// room.
        /// </summary>
        MineLocation VehicleDecidedDestination = null;
        #endregion

        /// <summary>
        /// Column 0 of Speeds is the empty speed and column 1 the loaded speed, as the speed
        /// lookups index them. The Speeds field initialiser runs before this body, so the loop
        /// covers one row per GradeLimits entry at construction time and gives every grade band the
        /// same defaults.
        /// </summary>
        public LoaderVehicle(bool CreateSimThread, Guid id)
        :base(CreateSimThread, id)
        {
            // The three activities this loader type offers; the serialization constructor rebuilds
            // the same list instead of reading it.
            PossibleActivities = new ActivityTypeEnum[3] { 
                ActivityTypeEnum.LoadingTransport, 
                ActivityTypeEnum.FaceCleaning, 
                ActivityTypeEnum.Cleaning };
            for (int i = 0; i < Speeds.GetLength(0); i++)
            {
                Speeds[i, 0] = 5.5;  //empty
                Speeds[i, 1] = 4.8; //full
            }
        }

        #region serializing functions
        /// <summary>
        /// Reads state written under the version stored in lvVersion; a save without that key is
        /// read as version 0. Each case reads exactly the keys its version wrote, so fields that
        /// did not exist yet keep their field initialisers when older saves are loaded.
        /// </summary>
        protected LoaderVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int v = 0;
            // SerializationInfo.GetInt32 throws when the key is absent, and the empty catch leaves
            // v at 0 so the oldest layout is used.
            try
            {
                v = info.GetInt32("lvVersion");
            }
            catch
            {
            }

            this.PossibleActivities = new ActivityTypeEnum[3] { 
                ActivityTypeEnum.LoadingTransport, 
                ActivityTypeEnum.FaceCleaning, 
                ActivityTypeEnum.Cleaning };

            switch (v)
            {
                case 0:
                    // Version 0 stores only capacity, speeds and the two basic time lists; every
                    // other field keeps its initialiser.
                    m_TrammingCapacity = info.GetInt32("TrammingCapacity");

                    // Speeds is stored as a plain object and cast back; the restored array keeps
                    // its saved dimensions, which may differ from the current GradeLimits length.
                    object tmp = info.GetValue("Speeds", typeof(Object));
                    this.Speeds = (double[,])tmp;

                    this.LoadTimes = (DistributionInfoList)info.GetValue("LoadTimes", typeof(DistributionInfoList));
                    this.DumpTimes = (DistributionInfoList)info.GetValue("DumpTimes", typeof(DistributionInfoList));
                    break;
                case 1:
                    m_TrammingCapacity = info.GetInt32("TrammingCapacity");
                    tmp = info.GetValue("Speeds", typeof(Object));
                    this.Speeds = (double[,])tmp;

                    this.LoadTimes = (DistributionInfoList)info.GetValue("LoadTimes", typeof(DistributionInfoList));
                    this.DumpTimes = (DistributionInfoList)info.GetValue("DumpTimes", typeof(DistributionInfoList));

                    // These keys are read together: if one is missing, the rest of this block is
                    // skipped and keeps its defaults, e.g. a missing DumpTimes2Truck also leaves
                    // PrioritizeFaces and lTSettings untouched.
                    try
                    {
                        this.DumpTimes2Truck = (DistributionInfoList)info.GetValue("DumpTimes2Truck", typeof(DistributionInfoList));
                        this.PrioritizeFaces = info.GetBoolean("PrioFaces");
                        this.lTSettings = (LTStatisticSettings)info.GetValue("LTStat1", typeof(LTStatisticSettings));
                    }
                    catch
                    {
                    }
                    this.useEasySpeed = info.GetBoolean("UseEasySpeed");
                    // Version 1 had no separate loaded easy speeds, so they start as copies of the
                    // empty uphill and flat-and-down speeds.
                    this.speedFlatAndDownLoaded = this.SpeedFlatAndDown;
                    this.speedUpLoaded = this.SpeedUp;
                    // Statistics are read only under SaveOutputData, the same condition under
                    // which GetObjectData writes them; a missing key stops the block and keeps
                    // whatever lists were read before it.
                    if (SaveOutputData)
                    {
                        try
                        {
                            StatisticsRunTurns = (List<int[]>)info.GetValue("StatRun", typeof(List<int[]>));
                            StatisticsLoadedAmount = (List<double[]>)info.GetValue("StatAmount", typeof(List<double[]>));
                            this.lTStatistic = (LTStatistic)info.GetValue("LTStat2", typeof(LTStatistic));
                        }
                        catch
                        {
                        }
                    }
                    break;
                case 2:
                    m_TrammingCapacity = info.GetInt32("TrammingCapacity");
                    tmp = info.GetValue("Speeds", typeof(Object));
                    this.Speeds = (double[,])tmp;

                    this.LoadTimes = (DistributionInfoList)info.GetValue("LoadTimes", typeof(DistributionInfoList));
                    this.DumpTimes = (DistributionInfoList)info.GetValue("DumpTimes", typeof(DistributionInfoList));
                    this.DumpTimes2Truck = (DistributionInfoList)info.GetValue("DumpTimes2Truck", typeof(DistributionInfoList));
                    
                    this.PrioritizeFaces = info.GetBoolean("PrioFaces");
                    
                    this.lTSettings = (LTStatisticSettings)info.GetValue("LTStat1", typeof(LTStatisticSettings));
                    
                    this.useEasySpeed = info.GetBoolean("UseEasySpeed");
                    // From version 2 on the loaded easy speeds are stored under their own keys
                    // instead of being copied.
                    this.speedUpLoaded = info.GetDouble("spdUpL");
                    this.speedFlatAndDownLoaded = info.GetDouble("spdDwnL");
                    if (SaveOutputData)
                    {
                        try
                        {
                            StatisticsRunTurns = (List<int[]>)info.GetValue("StatRun", typeof(List<int[]>));
                            StatisticsLoadedAmount = (List<double[]>)info.GetValue("StatAmount", typeof(List<double[]>));
                            this.lTStatistic = (LTStatistic)info.GetValue("LTStat2", typeof(LTStatistic));
                        }
                        catch
                        {
                        }
                    }
                    break;
                case 3:
                    m_TrammingCapacity = info.GetInt32("TrammingCapacity");
                    tmp = info.GetValue("Speeds", typeof(Object));
                    this.Speeds = (double[,])tmp;

                    this.LoadTimes = (DistributionInfoList)info.GetValue("LoadTimes", typeof(DistributionInfoList));
                    this.DumpTimes = (DistributionInfoList)info.GetValue("DumpTimes", typeof(DistributionInfoList));
                    this.DumpTimes2Truck = (DistributionInfoList)info.GetValue("DumpTimes2Truck", typeof(DistributionInfoList));
                    
                    this.PrioritizeFaces = info.GetBoolean("PrioFaces");
                    
                    this.lTSettings = (LTStatisticSettings)info.GetValue("LTStat1", typeof(LTStatisticSettings));
                    
                    this.useEasySpeed = info.GetBoolean("UseEasySpeed");
                    this.speedUpLoaded = info.GetDouble("spdUpL");
                    this.speedFlatAndDownLoaded = info.GetDouble("spdDwnL");

                    // Only version 3 stores the allowed-activity feature; it is turned into an
                    // allowedActivities list, with Any mapped to null. Version 4 does not read
                    // lvAF, leaving allowedActivities as the base class set it.
                    FeatureEnum activ = (FeatureEnum)info.GetValue("lvAF", typeof(FeatureEnum));
                    switch (activ)
                    {
                        case FeatureEnum.Any:
                            this.allowedActivities = null;
                            break;
                        case FeatureEnum.Cleaning:
                            this.allowedActivities = new List<ActivityTypeEnum>();
                            this.allowedActivities.Add(ActivityTypeEnum.Cleaning);
                            break;
                        case FeatureEnum.FaceAndCleaning:
                            this.allowedActivities = new List<ActivityTypeEnum>();
                            this.allowedActivities.Add(ActivityTypeEnum.Cleaning); 
                            this.allowedActivities.Add(ActivityTypeEnum.FaceCleaning);
                            break;
                        case FeatureEnum.FaceCleaning:
                            this.allowedActivities = new List<ActivityTypeEnum>();
                            this.allowedActivities.Add(ActivityTypeEnum.FaceCleaning);
                            break;
                        case FeatureEnum.Loading:
                            this.allowedActivities = new List<ActivityTypeEnum>();
                            this.allowedActivities.Add(ActivityTypeEnum.LoadingTransport);
                            break;
                    }

                    this.CleaningActivityTimes = (DistributionInfoList)info.GetValue("lvCAT", typeof(DistributionInfoList));

                    if (SaveOutputData)
                    {
                        try
                        {
                            StatisticsRunTurns = (List<int[]>)info.GetValue("StatRun", typeof(List<int[]>));
                            StatisticsLoadedAmount = (List<double[]>)info.GetValue("StatAmount", typeof(List<double[]>));
                            this.lTStatistic = (LTStatistic)info.GetValue("LTStat2", typeof(LTStatistic));
                        }
                        catch
                        {
                        }
                    }
                    break;
                // Version 4 mirrors GetObjectData key for key; any new key written there needs a
                // new version number and case here.
                case 4:
                    m_TrammingCapacity = info.GetInt32("TrammingCapacity");
                    tmp = info.GetValue("Speeds", typeof(Object));
                    this.Speeds = (double[,])tmp;

                    this.LoadTimes = (DistributionInfoList)info.GetValue("LoadTimes", typeof(DistributionInfoList));
                    this.DumpTimes = (DistributionInfoList)info.GetValue("DumpTimes", typeof(DistributionInfoList));
                    this.DumpTimes2Truck = (DistributionInfoList)info.GetValue("DumpTimes2Truck", typeof(DistributionInfoList));
                    
                    this.PrioritizeFaces = info.GetBoolean("PrioFaces");
                    
                    this.lTSettings = (LTStatisticSettings)info.GetValue("LTStat1", typeof(LTStatisticSettings));
                    
                    this.useEasySpeed = info.GetBoolean("UseEasySpeed");
                    this.speedUpLoaded = info.GetDouble("spdUpL");
                    this.speedFlatAndDownLoaded = info.GetDouble("spdDwnL");

                    this.CleaningActivityTimes = (DistributionInfoList)info.GetValue("lvCAT", typeof(DistributionInfoList));

                    if (SaveOutputData)
                    {
                        try
                        {
                            StatisticsRunTurns = (List<int[]>)info.GetValue("StatRun", typeof(List<int[]>));
                            StatisticsLoadedAmount = (List<double[]>)info.GetValue("StatAmount", typeof(List<double[]>));
                            this.lTStatistic = (LTStatistic)info.GetValue("LTStat2", typeof(LTStatistic));
                        }
                        catch
                        {
                        }
                    }
                    break;
                default:
                    // Any version number outside 0 to 4 fails the whole deserialization.
                    throw new Exception("Not supported version for loader vehicle class!");
            }
        }

        /// <summary>
        /// Writes version 4. The key set must stay in step with case 4 of the serialization
        /// constructor; statistics are written only when SaveOutputData is true, so that the
        /// reader's matching check finds them.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("lvVersion", 4);
            info.AddValue("TrammingCapacity", m_TrammingCapacity);
            info.AddValue("Speeds", this.Speeds);
            info.AddValue("LoadTimes", this.LoadTimes);
            info.AddValue("DumpTimes", this.DumpTimes);
            info.AddValue("DumpTimes2Truck", this.DumpTimes2Truck);
            info.AddValue("UseEasySpeed", this.useEasySpeed);
            info.AddValue("LTStat1", this.lTSettings);
            info.AddValue("PrioFaces", this.PrioritizeFaces);
            info.AddValue("spdUpL", this.speedUpLoaded);
            info.AddValue("spdDwnL", this.speedFlatAndDownLoaded);
            info.AddValue("lvCAT", this.CleaningActivityTimes);
            if (SaveOutputData)
            {
                info.AddValue("StatAmount", StatisticsLoadedAmount);
                info.AddValue("StatRun", StatisticsRunTurns);
                info.AddValue("LTStat2", this.lTStatistic);
            }
        }
        #endregion

        /// <summary>
        /// Transport alternative for the rock being moved, starting at -1. Work sets it to 0 and
        /// then asks the last activity for the real value; loading only proceeds while it is 0 or
        /// more, and it is passed on to FetchAmount and ReturnRock.
        /// </summary>
        int transportAlternative = -1;
        public int TransportAlternative
        {
            get { return this.transportAlternative; }
            set { this.transportAlternative = value; }
        }

        /// <summary>
        /// Loading-transport statistics are created only when the settings enable at least one
        /// option; otherwise lTStatistic keeps its current value and the statistic Add calls below
        /// are skipped whenever it is null.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            if (this.lTSettings != null && this.lTSettings.AnyOptionActive)
                this.lTStatistic = new LTStatistic(this.lTSettings);
        }

        /// <summary>
        /// Start time and the previous DieselTime are captured so the closing line adds this
        /// cycle's elapsed simulation time: DieselTime 100, start 500 and end 800 give 400.
        /// </summary>
        protected override void Work()
        {
            double tmpTime = Simulator.Instance.CurrentSimulationTime;
            double dTime = this.DieselTime;

            this.WorkPhase = WorkPhaseEnum.TowardsWorkLoc;

            double workTime = 0;
            // Dispatch is on the activity currently set at the location; LastActivityDone is used
            // only inside the loading branch.
            switch (this.WorkLocation.CurrentActivityStatus.TheActivity.Type)
            {
                case ActivityTypeEnum.FaceCleaning:
                    this.WorkLocation.BeginActivity(false, this.ID);
                    // CanAbortAtThisTime carries the current time only while the vehicle travels
                    // to the location, so the activity can be broken off en route; it is set back
                    // to -1 on arrival.
                    this.WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;

                    if(this.CurrentLocation != this.WorkLocation)
                        this.Travel(this.WorkLocation, false);

                    this.WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = -1;
                    
                    this.WorkPhase = WorkPhaseEnum.AtWorkLoc;
                    if (this.HasStillWork())
                    {
                        workTime = this.GetPrecalculatedWorkTime(this.WorkLocation).WorkTime;
                        // A MinimumWorkTimeBeforeShiftEnd of int.MaxValue marks rules that forbid
                        // stopping before the shift ends; if the job then outlasts the remaining
                        // shift, the location is told not to allow interruption.
                        if (this.WorkRules != null && this.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue)
                            if (workTime > this.TimeUntilShiftEnd)
                                this.WorkLocation.AllowInteruption = false;

                        this.WorkLocation.PerformActivity(this, workTime, this.ID);
                    }
                    break;
                case ActivityTypeEnum.Cleaning:
                    // Cleaning follows the same steps as face cleaning; its duration comes from
                    // the precalculated time, which CalculateWorkTime derives from
                    // CleaningActivityTimes.
                    this.WorkLocation.BeginActivity(false, this.ID);
                    this.WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;

                    if (this.CurrentLocation != this.WorkLocation)
                        this.Travel(this.WorkLocation, false);
                    
                    this.WorkPhase = WorkPhaseEnum.AtWorkLoc;
                    this.WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = -1;
                    
                    double len = ((DevelopmentLocation)this.WorkLocation).DrilledLengthNotWorkedAt;

                    if (this.HasStillWork())
                    {
                        workTime = this.GetPrecalculatedWorkTime(this.WorkLocation).WorkTime;
                        if (this.WorkRules != null && this.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue)
                            if (workTime > this.TimeUntilShiftEnd)
                                this.WorkLocation.AllowInteruption = false;

                        this.WorkLocation.PerformActivity(this, workTime, this.ID);
                    }
                    break;
                case ActivityTypeEnum.LoadingTransport:
                    // The process is registered as a working loader for the whole cycle and
                    // removed again after the destination handling, or the list is cleared when
                    // one master is working.
                    WorkLocation.CurrentActivityStatus.LTStatus.LoadersWorking.Add((ILoaderVehicle)Process);
                    
                    // destLoc comes from CheckWork's own pick when the location lets the vehicle
                    // choose, otherwise from the location's configured transport destination.
                    if (this.WorkLocation.VehicleDecidesDestination)
                    {
                        this.destLoc = this.VehicleDecidedDestination;
                    }
                    else
                    {
                        this.destLoc = WorkLocation.TransportDestination;
                    }

                    if (this.destLoc != null)
                    {
                        this.WorkLocation.BeginActivity(false, this.ID);
                        bool temp = false;
                        ActivityStatus astat = this.WorkLocation.CurrentActivityStatus;
                        
                        this.TransportAlternative = 0; //never used if slave vehicles needed = 0
                        // With no slave vehicles the loader hauls itself, so it takes the rock at
                        // the location, derives the transport alternative from its type and books
                        // room for one full bucket of that type at the destination before
                        // travelling.
                        if(astat.SlaveVehiclesNeeded == 0)
                        {
                            this.ReservedRockType = this.WorkLocation.GetRockAtLoc(false, -1, out temp);
                            this.TransportAlternative = this.LastActivityDone.GetTransportAlternative(this.ReservedRockType.RockType);
                        
                            this.ReservedAmountAtDest = this.destLoc.Reserve2RecieveAmount(this.ReservedRockType, this.TrammingCapacity);
                        }

                        this.WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = Simulator.Instance.CurrentSimulationTime;
                        
                        if (this.CurrentLocation != this.WorkLocation)
                            this.Travel(this.WorkLocation, false);

                        this.WorkPhase = WorkPhaseEnum.AtWorkLoc;
                        this.WorkLocation.ActivityCycleStatus.CanAbortAtThisTime = -1;

                        if (this.HasStillWork())
                        {
                            WorkTimePartInfo wtpi = null;
                            // The return value is discarded; the call makes sure workInfoList
                            // holds an entry for this location, which the linear search below then
                            // finds. The indexing after the search relies on that entry existing.
                            GetPrecalculatedWorkTime(this.WorkLocation);
                            int i = 0;
                            for (; i < this.workInfoList.Count && this.workInfoList[i].WorkLocationID != this.WorkLocation.ID; i++) ;
                            wtpi = this.workInfoList[i];
                            bool localLoadRemuck = false;
                            if (!this.WorkLocation.Invalid)
                            {
                                switch (this.WorkLocation.State)
                                {
                                    // A broken location cannot be loaded: the wait list is
                                    // reordered and the loader switches to waiting for work,
                                    // skipping the load cycle.
                                    case LocationStateEnum.Broken:
                                        this.WorkLocation.WaitList.Order();
                                        this.ChangeState(ObjectStateEnum.WaitingForWork);
                                        break;
                                    default:
                                        bool isRemuck = false;
                                        // rockLeft drives the cycle; with nothing left no load or
                                        // dump happens, but the bookkeeping after the switch still
                                        // runs.
                                        RockInfo rockLeft = this.WorkLocation.GetRockAtLoc(false, -1, out isRemuck);
                                        if (rockLeft != null && rockLeft.Amount > 0)
                                        {
                                            // In truck mode the loader takes from the remuck when
                                            // the rock there is remuck and the main pile is empty
                                            // or of another type, the remuck lacks room for a full
                                            // bucket, or vehicles are queued. Example: RemuckSize
                                            // 20000 holding 17000 leaves 3000, below a 5000
                                            // capacity, so the remuck is loaded.
                                            if (astat.SlaveVehiclesNeeded > 0)
                                            {
                                                if (isRemuck)
                                                {
                                                    bool isRemuck2 = false;
                                                    RockInfo rock2 = this.WorkLocation.GetRockAtLoc(true, -1, out isRemuck2);
                                                    if (rock2 == null || this.WorkLocation.RemuckCurrent.RockType != rock2.RockType)
                                                        localLoadRemuck = true;
                                                    else if (this.WorkLocation.RemuckSize - this.WorkLocation.RemuckCurrent.Amount < this.TrammingCapacity)
                                                        localLoadRemuck = true;
                                                    else if (this.WorkLocation.WaitList.Current > 0)
                                                        localLoadRemuck = true;
                                                }

                                                // In truck mode the alternative is taken from the
                                                // rock actually left, which may differ from the one
                                                // the self-haul path would have booked.
                                                this.TransportAlternative = this.LastActivityDone.GetTransportAlternative(rockLeft.RockType);

                                                // Unless the location loads until empty, a
                                                // truck-served cycle is marked as the last one;
                                                // PerformAfterWork later keeps or clears this flag
                                                // depending on the wait list.
                                                if (!this.WorkLocation.LoadUntilEmpty)
                                                    this.FinishCurrentWork = true;
                                            }

                                            // A turnaround hold follows both the load and the
                                            // dump; the dump is skipped when nothing was loaded.
                                            if (this.TransportAlternative >= 0)
                                            {
                                                this.Load(localLoadRemuck, this.TransportAlternative, false, wtpi);
                                                this.Hold(GeneralSettings.TurnAroundTime);

                                                if (this.CurrentLoad.Amount > 0)
                                                {
                                                    this.DumpLogic(localLoadRemuck);
                                                    this.Hold(GeneralSettings.TurnAroundTime);
                                                }

                                                // On locations that re-evaluate work after each
                                                // cycle the loader lets go of the location when it
                                                // hauls itself or when no vehicle is queued.
                                                if (this.WorkLocation.CheckForNewWorkWhenDone)
                                                {
                                                    if (astat.SlaveVehiclesNeeded == 0)
                                                        this.ForgetWorkLocation = true;
                                                    else if (this.WorkLocation.WaitList.Current == 0)
                                                        this.ForgetWorkLocation = true;
                                                }
                                            }
                                        }
                                        break;
                                }

                                // The phase entry is kept while a bucket is still headed for a
                                // truck so the next cycle reuses it; the precalculated total is
                                // dropped so it is computed afresh.
                                if (this.CurrentlyLoadingOntoATruck == null)
                                    this.workInfoList.RemoveAt(i);
                                this.PrecalculatedWorkTimes.Remove(this.WorkLocation.ID);
                            }
                        }

                        this.WorkLocation.ActivityDone(this, true, this.ID, this.LastActivityDone, true);
                        
                        // Any booking not consumed by an actual dump is returned to the
                        // destination.
                        if (this.ReservedAmountAtDest > 0)
                            this.ReservedAmountAtDest -= this.destLoc.DecreaseReserved2Recieve(this.ReservedRockType, this.ReservedAmountAtDest);                        
                    }
                    else
                    {
                        // Without a destination no loading happens; queued vehicles are reordered
                        // and the finish flag cleared.
                        if(this.WorkLocation.WaitList.Current > 0)
                            this.WorkLocation.WaitList.Order();
                        this.FinishCurrentWork = false;
                    }

                    // With one working master the whole loader list is cleared; otherwise only
                    // this process is removed from it.
                    if (this.LastActivityDone.MasterVehiclesWorking == 1)
                        this.LastActivityDone.LTStatus.LoadersWorking.Clear();
                    else
                        this.LastActivityDone.LTStatus.LoadersWorking.Remove((ILoaderVehicle)Process);
                    break;
                case ActivityTypeEnum.Shotcreting:
                    //not supported
                    break;
            }
            this.DieselTime = Simulator.Instance.CurrentSimulationTime - tmpTime + dTime;
        }

        /// <summary>
        /// Fails either when the base check fails or when it succeeds but still reports a non-empty
        /// Error text.
        /// </summary>
        public override bool Verify(out string Error)
        {
            if (!base.Verify(out Error))
                return false;
            if (Error != "")
                return false;
            return true;
        }

        /// <summary>
        /// Decides whether this loader should take the activity at loc. Face cleaning and cleaning
        /// are accepted once the base check passes; loading work must pass the branches below, then
        /// the best-location preference when not forced, and, if trucks were reserved in this call,
        /// a shift-timing test before the reservation is confirmed.
        /// </summary>
        public override bool CheckWork(MineLocation loc, ActivityTypeEnum actType, bool force)
        {
            bool ok1 = base.CheckWork(loc, actType, force);
            int numReserved = 0;
            bool alreadyServed = false;
            List<MineVehicle> reservedVehs = new List<MineVehicle>();
            ITruckVehicle truck = null;
            if (ok1)
            {
                // From here each branch must set ok1 itself; anything not explicitly accepted is
                // refused.
                ok1 = false;

                ActivityStatus astat = loc.CurrentActivityStatus;

                switch (astat.TheActivity.Type)
                {
                    case ActivityTypeEnum.Shotcreting:
                        break;
                    case ActivityTypeEnum.FaceCleaning:
                        return true;
                    case ActivityTypeEnum.Cleaning:
                        return true;
                    case ActivityTypeEnum.LoadingTransport:
                        //assumes that we work at same spot as we are right now
                        //See if we need someone to haul away the stuff we load!
                        if (loc.State == LocationStateEnum.Broken
                            && loc.BoulderStatus.ShallFixBoulderNow)
                        {
                            // A broken location with a boulder to clear is accepted at once and
                            // forced, which also bypasses the best-location comparison below.
                            ok1 = true;
                            force = true;
                        }
                        else if (loc.State != LocationStateEnum.Empty)
                        {
                            MineLayout layout = Simulator.Instance.Layout;
                            this.DestinationTransportLoc = astat.GetTransportLoc(loc);
                            bool isRemuck2 = false;
                            RockInfo rock2 = loc.GetRockAtLoc(true, -1, out isRemuck2);
                            // masterVehs of 0 means no master works here yet; otherwise a further
                            // one is considered only where SeveralLHDCanBeUsed holds.
                            if (astat.MasterVehiclesNeeded > 0)
                            {
                                int masterVehs = astat.MasterVehiclesWorking;
                                int slaveVehs = astat.SlaveVehiclesWorking;

                                if (masterVehs == 0)
                                {
                                    #region only one loader can work
                                    if (astat.SlaveVehiclesNeeded > 0)
                                    {
                                        if (slaveVehs == 0)
                                        {
                                            // When no truck works here yet, it books the number
                                            // the activity needs, or a single truck when the
                                            // location re-evaluates work after each cycle; a
                                            // successful booking names the first reserved vehicle
                                            // as the truck used for the timing test.
                                            int v = astat.SlaveVehiclesNeeded;
                                            if (loc.CheckForNewWorkWhenDone)
                                                v = 1;

                                            numReserved = Simulator.Instance.Vehicles.ReserveVehicle(ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Slave, loc, true, v, true, true, ref alreadyServed, ref reservedVehs);

                                            if (numReserved > 0)
                                            {
                                                truck = (ITruckVehicle)reservedVehs[0];
                                                ok1 = true;
                                            }
                                        }
                                        else if (loc.WaitList.Current == 0 && loc.CheckForNewWorkWhenDone)
                                        {
                                            //See if a truck is on the way to the working place!
                                            List<MineVehicleProcess> workingVehs = Simulator.Instance.Works.GetVehicleListWorkAtLocation(loc, MineVehicle.VehicleTypeEnum.Truck);
                                            // With trucks already assigned and none queued, an
                                            // assigned truck that is still heading in or already
                                            // at the location is enough; only when none qualifies
                                            // is one more truck booked.
                                            int j = 0;
                                            if (workingVehs != null)
                                            {
                                                for (j = 0; j < workingVehs.Count; j++)
                                                {
                                                    if (workingVehs[j].WorkPhase == MineVehicleProcess.WorkPhaseEnum.TowardsWorkLoc || workingVehs[j].WorkPhase == MineVehicleProcess.WorkPhaseEnum.AtWorkLoc)
                                                    {
                                                        truck = (ITruckVehicle)workingVehs[j];
                                                        ok1 = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (workingVehs == null || j >= workingVehs.Count)
                                            {
                                                numReserved = Simulator.Instance.Vehicles.ReserveVehicle(ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Slave, loc, true, 1, true, true, ref alreadyServed, ref reservedVehs);
                                                if (numReserved > 0)
                                                {
                                                    truck = (ITruckVehicle)reservedVehs[0];
                                                    ok1 = true;
                                                }
                                            }
                                        }
                                        else if (!loc.LoadUntilEmpty)
                                        {
                                            //calc how much we need to load
                                            List<MineVehicleProcess> workingVehs = Simulator.Instance.Works.GetVehicleListWorkAtLocation(loc, MineVehicle.VehicleTypeEnum.Truck);
                                            // Truck capacities are summed until the first truck
                                            // heading in or already present; if one exists the
                                            // loader accepts. Otherwise, with a single rock type,
                                            // the rock must cover the summed capacity scaled by
                                            // the fill factor: two 20000 trucks at 90 give 36000,
                                            // so 30000 of rock is refused.
                                            int j = 0;
                                            long load = 0;
                                            if (workingVehs != null)
                                            {
                                                for (j = 0; j < workingVehs.Count; j++)
                                                {
                                                    if (workingVehs[j].WorkPhase == MineVehicleProcess.WorkPhaseEnum.TowardsWorkLoc || workingVehs[j].WorkPhase == MineVehicleProcess.WorkPhaseEnum.AtWorkLoc)
                                                    {
                                                        truck = (ITruckVehicle)workingVehs[j];
                                                        break;
                                                    }
                                                    load += ((TruckVehicle)workingVehs[j].TheVehicle).TrammingCapacity;
                                                }
                                                if (j >= workingVehs.Count)
                                                {
                                                    if (loc.RockData.RockInfoList.Count > 1)
                                                    {//we have choice, serve it if we have any, just max not over-served it!

                                                        ok1 = true;
                                                    }
                                                    else
                                                    {
                                                        // Integer arithmetic: the fill factor multiplies
                                                        // before the division by 100, so no precision is
                                                        // lost before truncation.
                                                        load *= rock2.GetFillFactor(false);
                                                        load /= 100;
                                                        if (rock2.Amount >= load)
                                                            ok1 = true;
                                                    }
                                                }
                                                else
                                                    ok1 = true;
                                            }
                                            // ok1 can only be true here when workingVehs was
                                            // non-null, so the first listed vehicle serves as the
                                            // fallback truck.
                                            if (ok1 && truck == null)
                                                truck = (ITruckVehicle)workingVehs[0];
                                        }
                                        else
                                        {
                                            // A location that loads until empty, with trucks
                                            // already working and not waiting on a re-evaluation,
                                            // is accepted without a tonnage check.
                                            ok1 = true;
                                        }
                                    }
                                    else if (loc.LoadUntilEmpty || rock2.Amount >= this.TrammingCapacity)
                                        ok1 = true;
                                    #endregion
                                }
                                else if (loc.SeveralLHDCanBeUsed)
                                {//Condition... we can handle more oreloc nodes at the same time
                                    // A further master joins a truck-served location only while it
                                    // has fewer masters than slaves; a self-hauling location is
                                    // checked against the rock left over by the loaders already on
                                    // their way.
                                    if (masterVehs < slaveVehs
                                        || astat.SlaveVehiclesNeeded == 0) //no one is arround, serve from remuck
                                    {
                                        if (astat.SlaveVehiclesNeeded > 0)
                                        {//try another one
                                            ok1 = true;
                                        }
                                        else
                                        {
                                            // Remaining bucket room of every loader heading in or
                                            // present is summed. Example: two 5000 loaders, one
                                            // carrying 2000, give 8000; with 12000 of rock a third
                                            // 5000 loader is refused normally (13000 > 12000) but
                                            // accepted under LoadUntilEmpty because 8000 < 12000.
                                            long load = 0;
                                            LoaderVehicle loader = null;
                                            List<MineVehicleProcess> workingVehs = Simulator.Instance.Works.GetVehicleListWorkAtLocation(loc, VehicleTypeEnum.Loader);
                                            int j = 0;
                                            if (workingVehs != null)
                                            {
                                                for (j = 0; j < workingVehs.Count; j++)
                                                {
                                                    if (workingVehs[j].WorkPhase == MineVehicleProcess.WorkPhaseEnum.TowardsWorkLoc || workingVehs[j].WorkPhase == MineVehicleProcess.WorkPhaseEnum.AtWorkLoc)
                                                    {
                                                        loader = (LoaderVehicle)workingVehs[j].TheVehicle;
                                                        load += loader.TrammingCapacity;
                                                        if (loader.CurrentLoad != null)
                                                            load -= loader.CurrentLoad.Amount;
                                                    }
                                                }
                                                //well, we do have some workers, see if it's worth-while to send another one to the bridge
                                                RockInfo q = loc.GetRockAtLoc(true, -1, out isRemuck2);
                                                if (q != null)
                                                {
                                                    if (!loc.LoadUntilEmpty)
                                                    {
                                                        if (load + this.TrammingCapacity <= q.Amount)
                                                            ok1 = true;
                                                    }
                                                    else if (loc.LoadUntilEmpty)
                                                    {
                                                        if (load < q.Amount)
                                                            ok1 = true;
                                                    }
                                                    else
                                                        ok1 = false;
                                                }
                                                else
                                                    ok1 = false;
                                            }
                                            else
                                                ok1 = true;
                                        }
                                    }
                                }

                                //its here, as we need to reserve destination only, after we're sure we'll work here

                                #region reserve destination for backfill, if vehicle decides destination
                                if (ok1 && loc.VehicleDecidesDestination)
                                {
                                    // The backfill destination is handled only after acceptance.
                                    // The first possible backfill destination that accepts rock2
                                    // in loc's area is kept across calls; if none exists or it has
                                    // no free room, the choice is dropped and the location
                                    // refused.
                                    MineLocation dest = null;
                                    if (this.VehicleDecidedDestination == null)
                                    {
                                        bool onlyWithinArea = astat.TheActivity.LTInfo[astat.LTStatus.TransportAlternative, (int)rock2.RockType].OnlyWithinSameArea;

                                        for (int i = 0; i < layout.PossibleBackfillDestinations.Count; i++)
                                        {
                                            if (layout.PossibleBackfillDestinations[i].CanRecieveRock(rock2, loc.Area, Guid.Empty, loc.WorkAreaType) == TransportDestinationStatus.OK)
                                            {
                                                dest = layout.PossibleBackfillDestinations[i];
                                                break;
                                            }
                                        }

                                        this.VehicleDecidedDestination = dest;
                                    }

                                    if (this.VehicleDecidedDestination == null || this.VehicleDecidedDestination.FreeAmount <= 0)
                                    {
                                        //well, other vehicle got this destination
                                        //too bad, we can't do anything
                                        this.VehicleDecidedDestination = null;
                                        return false;
                                    }
                                }
                                else
                                    VehicleDecidedDestination = null;
                                #endregion
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // Without force, an accepted location that is not already the best is compared:
            // single-loader locations and multi-loader ones with no master are taken directly,
            // otherwise the one with fewest working masters is remembered and this call refuses.
            // Example: best value 2 and one master here makes this the best with value 1.
            if (!force)
            {
                if (ok1 && this.BestWorkLocation != loc)
                {//we can have more location where we fit, but this is about the fastest loader location
                    if (!loc.SeveralLHDCanBeUsed)
                        this.BestWorkLocation = null;
                    else
                    {
                        int curValueAtLoc = loc.CurrentActivityStatus.MasterVehiclesWorking;
                        if (curValueAtLoc == 0)
                            this.BestWorkLocation = null;
                        else
                        {
                            if (curValueAtLoc < this.BestWorkLocationValue
                                || this.BestWorkLocationValue == double.MaxValue)
                            {
                                this.BestWorkLocationValue = curValueAtLoc;
                                this.BestWorkLocation = loc;
                            }

                            ok1 = false;
                        }
                    }
                }
            }
       
            // numReserved is above zero only when this call itself booked trucks; only then are
            // the timing test and the confirming call run.
            if (ok1 && numReserved > 0)
            {
                RockInfo ri = loc.RockData.RockInfoList[0];//for now, no multiloc effectivelly supported
                TransportMethodEnum transMethod = loc.CurrentActivityStatus.GetTransportMethod(ri.RockType, loc);
                
                // For Loader2Truck under enabled rules, the truck needs ceil(remaining truck room
                // / own free bucket) buckets, each a full cycle, minus one return trip. Example:
                // 20000 left, 5000 per bucket, TotalTime 300 and return 50 give 4 x 300 - 50 =
                // 1150. The search below relies on the location's phase entry existing.
                if (this.WorkRules != null && this.WorkRules.Enabled && this.ShiftSchedule != null)
                {
                    if (transMethod == TransportMethodEnum.Loader2Truck)
                    {//are we sure that we finish in time
                        WorkTimePartInfo wtpi = null;
                        int i = 0;
                        for (; i < this.workInfoList.Count && this.workInfoList[i].WorkLocationID != loc.ID; i++) ;
                        wtpi = this.workInfoList[i];

                        long remAmount = truck.GetLoadAmountLeft(ri.GetFillFactor(false), false);
                        double travelToTimeIfNoOther = 0;
                        // When the truck's remaining room equals its capacity, the time to get to
                        // the work place is subtracted from both the break and the shift-end
                        // limits.
                        if (truck.TrammingCapacity == remAmount)
                        {
                            WorkTimeInfo wti = this.GetPrecalculatedWorkTime(loc);
                            travelToTimeIfNoOther = wti.TimeToGetToWorkPlace;
                        }
                        double loadCount = remAmount;
                        loadCount /= this.GetLoadAmountLeft(ri.GetFillFactor(true));
                        double truckExpectedTime = Math.Ceiling(loadCount) * wtpi.TotalTime - wtpi.WorkPartTimes[TRAVELTOLOADSPOT];

                        double timeUntilBreak = TimeUntilNextBreak - travelToTimeIfNoOther;

                        double expectedTime = truckExpectedTime;
                        // The rule minimum caps the estimate, so a long job only needs that
                        // minimum before the break; an estimate at or beyond the remaining time
                        // refuses the location, and the same test is then repeated against the
                        // shift end.
                        if (this.WorkRules.MinimumWorkTimeBeforeBreak < expectedTime)
                            expectedTime = this.WorkRules.MinimumWorkTimeBeforeBreak;

                        if (expectedTime >= timeUntilBreak)
                            return false;

                        timeUntilBreak = TimeUntilShiftEnd - travelToTimeIfNoOther;

                        expectedTime = truckExpectedTime;
                        if (this.WorkRules.MinimumWorkTimeBeforeShiftEnd < expectedTime)
                            expectedTime = this.WorkRules.MinimumWorkTimeBeforeShiftEnd;

                        if (expectedTime >= timeUntilBreak)
                            return false;
                    }

                }

                // Runs only when acceptance survived every check; it repeats the earlier booking
                // call with numReserved and a different value in one flag, while the early returns
                // above never reach it.
                Simulator.Instance.Vehicles.ReserveVehicle(ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Slave, loc, true, numReserved, true, false, ref alreadyServed, ref reservedVehs);
            }
            // Cleared on this exit path; the backfill and timing refusals return before it.
            this.DestinationTransportLoc = null;
            return ok1;
        }
                
        /// <summary>
        /// Only a location whose last activity needs no slave vehicles can be worked without
        /// trucks.
        /// </summary>
        public override bool CanWorkIndependent(MineLocation loc)
        {
            if (this.LastActivityDone.SlaveVehiclesNeeded > 0)
                return false;
            return true;
        }

        #region public functions
        /// <summary>
        /// Free bucket room at a fill factor in percent: 5000 at 110 gives 5500, less 2000 already
        /// carried leaves 3500. The long casts keep the product from overflowing int, and the
        /// result never drops below zero.
        /// </summary>
        public long GetLoadAmountLeft(int FillFactor)
        {
            long load2Vehicle = (long)this.TrammingCapacity * (long)FillFactor / 100;
            if (this.CurrentLoad.Amount > 0)
                load2Vehicle -= this.CurrentLoad.Amount;
            if (load2Vehicle < 0)
                load2Vehicle = 0;
            return load2Vehicle;
        }

        /// <summary>
        /// Rows follow the bands of GradeLimits and columns are empty (0) and loaded (1). The row
        /// count is fixed by GradeLimits at construction and changes only through
        /// SetSpeedGradeLimits, SetSpeeds or deserialization.
        /// </summary>
        internal double[,] Speeds = new double[GradeLimits.Length, 2];

        /// <summary>
        /// Hands out the live array, so changes made by the caller alter this vehicle's speeds
        /// directly.
        /// </summary>
        public double[,] GetSpeeds()
        {
            return this.Speeds;
        }
        /// <summary>
        /// Accepts only an array of the current dimensions with every entry above zero, then keeps
        /// the caller's array itself rather than a copy.
        /// </summary>
        public void SetSpeeds(double[,] speedsInMetersPerSecond)
        {
            if (speedsInMetersPerSecond.GetLength(0) != this.Speeds.GetLength(0)
                || speedsInMetersPerSecond.GetLength(1) != this.Speeds.GetLength(1))
            {
                throw new Exception(String.Format("Speed array length mismatch! The new speed array must be of dimensions {0},{1}!", 
                    this.Speeds.GetLength(0), this.Speeds.GetLength(1)));
            }

            for (int i = 0; i < this.Speeds.GetLength(0); i++)
            {
                for (int j = 0; j < this.Speeds.GetLength(1); j++)
                {
                    if (speedsInMetersPerSecond[i, j] <= 0)
                    {
                        throw new Exception(String.Format("New speed in speed array must be above 0"));
                    }
                }
            }

            this.Speeds = speedsInMetersPerSecond;
        }

        /// <summary>
        /// Grades of zero or below use row 0, grades beyond the last limit or infinite use the last
        /// row, and others use the first row whose limit is at least the grade. Within the band the
        /// speed is interpolated from the row below: limits 2 and 4 with speeds 5.0 and 4.0 give
        /// 4.5 at grade 3. The result also lands in MaxSpeed.
        /// </summary>
        public override double GetSpeedAtGrade(double grade)
        {
            if (this.useEasySpeed)
            {
                if (grade > 0)
                {
                    if (this.CurrentLoad.Amount > 0)
                        return this.speedUpLoaded;
                    return this.SpeedUp;
                }
                else
                {
                    if (this.CurrentLoad.Amount > 0)
                        return this.speedFlatAndDownLoaded;
                    return this.SpeedFlatAndDown;
                }
            }
            int grad = 0;
            if (grade > 0)
            {
                if (double.IsInfinity(grade) || grade > GradeLimits[GradeLimits.Length - 1])
                {
                    grad = GradeLimits.Length - 1;
                }
                else
                {
                    // The search starts at 1 because row 0 is reserved for non-positive grades.
                    grad = 1;
                    for (; grad < GradeLimits.Length && grade > GradeLimits[grad]; grad++) ;
                }
            }

            int load = 0;
            if (this.CurrentLoad.Amount > 0)
                load = 1;

            double val = this.Speeds[grad, load];

            // Above the last limit gradePart exceeds 1 and is clamped, so the last row's speed is
            // returned unblended.
            if (grad > 0 && !double.IsInfinity(grade))
            {
                double valLow = this.Speeds[grad - 1, load];
                double intLen = GradeLimits[grad] - GradeLimits[grad - 1];
                double gradePart = (grade - GradeLimits[grad - 1]) / intLen;

                if (gradePart > 1.0)
                    gradePart = 1.0;

                val = (valLow - val) * (1 - gradePart) + val;
            }
  
            MaxSpeed = val;
            return this.MaxSpeed;
        }

        /// <summary>
        /// Same lookup as the public overload, but the loaded column comes from the empty argument
        /// rather than the bucket, so a trip can be timed for either state.
        /// </summary>
        protected override double GetSpeedAtGrade(double grade, bool empty)
        {
            if (this.useEasySpeed)
            {
                if (grade > 0)
                {
                    if (!empty)
                        return this.speedUpLoaded;
                    return this.SpeedUp;
                }
                else
                {
                    if (!empty)
                        return this.speedFlatAndDownLoaded;
                    return this.SpeedFlatAndDown;
                }
            }
            int grad = 0;
            if (grade > 0)
            {
                if (double.IsInfinity(grade) || grade > GradeLimits[GradeLimits.Length - 1])
                {
                    grad = GradeLimits.Length - 1;
                }
                else
                {
                    grad = 1;
                    for (; grad < GradeLimits.Length && grade > GradeLimits[grad]; grad++) ;
                }
            }

            int load = 0;
            if (!empty)
                load = 1;

            double val = this.Speeds[grad, load];

            if (grad > 0 && !double.IsInfinity(grade))
            {
                double valLow = this.Speeds[grad - 1, load];
                double intLen = GradeLimits[grad] - GradeLimits[grad - 1];
                double gradePart = (grade - GradeLimits[grad - 1]) / intLen;

                if (gradePart > 1.0)
                    gradePart = 1.0;

                val = (valLow - val) * (1 - gradePart) + val;
            }

            MaxSpeed = val;
            return this.MaxSpeed;
        }

        /// <summary>
        /// Estimates the time to fill a slave of slaveCapacity: the bucket count is rounded up, and
        /// each bucket costs the average load, the average truck dump and two turnarounds. Example:
        /// 20000 at 90 percent over 5000 at 110 percent is 18000 / 5500, rounded to 4; with
        /// averages 60 and 30 and turnaround 10, 4 x 90 + 4 x 20 = 440.
        /// </summary>
        public double GetTotalLoadingTimeToSlave(int slaveCapacity, int RockProfileID, int[] fillFactor)
        {
            int index = 0;

            RockProfile rp = null;
            int prcFull = 100;
            int prcEmpty = 100;
            
            // Both fill factors stay at 100 unless fillFactor is null and the profile is found.
            if (fillFactor == null)
            {
                if (Simulator.Instance.RockProfiles != null)
                    rp = Simulator.Instance.RockProfiles.FindProfile(RockProfileID, out index);

                if(rp != null)
                {
                    prcFull = rp.GetFillFactor(true);
                    prcEmpty = rp.GetFillFactor(false);
                }
            }

            double workTime = 0;

            DistributionInfo di = DumpTimes2Truck.GetDistribution(-1); 
            if(di != null)
                workTime = di.GetAverageValue();

            di = LoadTimes.GetDistribution(-1);
            if(di != null)
                workTime += di.GetAverageValue();

            double sc = slaveCapacity;
            sc *= prcEmpty;
            sc /= 100;

            double lc = this.m_TrammingCapacity;
            lc *= prcFull;
            lc /= 100;

            double v = sc / lc;
            v = Math.Ceiling(v);

            workTime = v * workTime + GeneralSettings.TurnAroundTime * 2 * v;

            return workTime;
        }

        /// <summary>
        /// Returns the vehicle to its pre-run state: distributions are reset, the bucket emptied,
        /// period statistics and counters cleared, LT statistics dropped, and any truck-loading
        /// marker, chosen destination and phase entries forgotten.
        /// </summary>
        public override void reset()
        {
            base.reset();
            this.LoadTimes.reset();
            this.DumpTimes.reset();
            this.DumpTimes2Truck.reset();
            this.DestinationTransportLoc = null;
            this.CurrentLoad.Amount = 0;
            this.StatisticsLoadedAmount.Clear();
            this.CurrentLoadedAmount[0] = this.CurrentLoadedAmount[1] = this.CurrentLoadedAmount[2] = 0;
            this.StatisticsRunTurns.Clear();
            this.RunTurns[0] = this.RunTurns[1] = this.RunTurns[2] = 0;
            this.lTStatistic = null;
            this.VehicleDecidedDestination = null;
            this.CurrentlyLoadingOntoATruck = null;
            this.workInfoList.Clear();
        }

        /// <summary>
        /// The current arrays are stored by reference and fresh ones created, so later loading
        /// cannot change periods already recorded.
        /// </summary>
        public override void NewStatisticsPeriod()
        {
            base.NewStatisticsPeriod();
            StatisticsLoadedAmount.Add(CurrentLoadedAmount);
            CurrentLoadedAmount = new double[3];
            StatisticsRunTurns.Add(RunTurns);
            RunTurns = new int[3];
        }

        /// <summary>
        /// Estimates a loaded trip, a dump and an empty return. It sets m_CurrentLocation to
        /// fromLoc and adds 1000 of ore so the outward Travel uses loaded speeds, draws one dump
        /// time, then empties the bucket so the return Travel uses empty speeds.
        /// </summary>
        public double GetTravelAndDumpTime(MineLocation fromLoc, MineLocation toLoc)
        {
            double time = 0;
            if (fromLoc != null && toLoc != null)
            {
                m_CurrentLocation = fromLoc;
                this.CurrentLoad.AddAmount(1000);
                this.CurrentLoad.RockType = RockTypeEnum.Ore;
                time = this.Travel(toLoc, true);
                DistributionInfo di = DumpTimes.GetDistribution(-1);
                if (di != null)
                    time += di.GetNextValue();
                this.CurrentLoad.FetchAmount((long)this.CurrentLoad.Amount);
                time += this.Travel(fromLoc, true);
            }
            return time;
        }

        /// <summary>
        /// Checks that limits never decrease (equal neighbours pass, and the first is compared with
        /// -1), resizes this loader's Speeds to the new band count keeping overlapping rows and
        /// leaving new rows at zero, then replaces the static table shared by all loaders. Other
        /// loaders' Speeds are not resized here.
        /// </summary>
        public void SetSpeedGradeLimits(double[] gradeLimits)
        {
            if (gradeLimits != null)
            {
                double old = -1;
                for (int i = 0; i < gradeLimits.Length; i++)
                {
                    if(gradeLimits[i] < old)
                        throw new Exception("Each grade limit must be greater than the precieding one!");
                    old = gradeLimits[i];
                }
                
                // Only a length change resizes Speeds; same-length limits keep every speed row as
                // it was.
                if (gradeLimits.Length != GradeLimits.Length)
                {
                    double[,] Speeds = new double[gradeLimits.Length, 2];
                    int n = this.Speeds.GetLength(0);
                    if (gradeLimits.Length < n)
                        n = gradeLimits.Length;

                    for (int i = 0; i < n;i++)
                    {
                        Speeds[i, 0] = this.Speeds[i, 0];
                        Speeds[i, 1] = this.Speeds[i, 1];
                    }

                    this.Speeds = Speeds;
                }
            }
            LoaderVehicle.GradeLimits = gradeLimits;
        }

        /// <summary>
        /// For self-hauling locations that do not load until empty, the first rock entry must cover
        /// both the free room of the other loaders there and this loader's own room: 3000 plus 5000
        /// against 7000 of rock refuses.
        /// </summary>
        public override bool CanWorkAtLocNow(MineLocation loc, bool directly)
        {

            bool ok = base.CanWorkAtLocNow(loc, directly);
           if (ok && !loc.LoadUntilEmpty && loc.CurrentActivityStatus.SlaveVehiclesNeeded == 0)
           {//see if there is enough to fill us up
               RockInfo ri = loc.RockData.RockInfoList[0];
               int fillFactor = ri.GetFillFactor(false);
               long workingVehCap = Simulator.Instance.Vehicles.GetFreeCapacity4VehiclesAtLocation(loc, Process, VehicleTypeEnum.Loader, fillFactor);
               if(ri == null || ri.Amount < workingVehCap + this.GetLoadAmountLeft(fillFactor))
                   ok = false;
           }
            return ok;
        }

        /// <summary>
        /// Returns zero when either end is missing instead of timing a trip.
        /// </summary>
        public double GetTravelTime(BaseLocation fromLoc, BaseLocation toLoc)
        {
            if (fromLoc != null && toLoc != null)
                return this.TravelTime(fromLoc, toLoc, true);
            return 0;
        }
        #endregion

        #region private functions
        /// <summary>
        /// Draws one loading time and raises it by Loadability percent: a draw of 120 with
        /// fragmentation 25 gives 150, and negative values shorten it. No distribution means zero.
        /// </summary>
        private double GetLoadTime(int Loadability, long tonnage)
        {
            DistributionInfo di = this.LoadTimes.GetDistribution(-1);
            double retVal = 0;
            if (di != null)
            {
                retVal = di.GetNextValue();
            }
            retVal += retVal * ((double)Loadability * 0.01);
            return retVal;
        }

        /// <summary>
        /// Running per-period totals of tonnage dumped at destinations and of self-haul trips,
        /// three slots each indexed by the rock type cast to int; NewStatisticsPeriod archives and
        /// replaces them.
        /// </summary>
        double[] CurrentLoadedAmount = new double[3];
        int[] RunTurns = new int[3];
        LTStatistic lTStatistic;

        /// <summary>
        /// Loaded easy-mode speeds; saves of version 1 copy them from the empty speeds.
        /// </summary>
        double speedFlatAndDownLoaded = 6.0;
        double speedUpLoaded = 6.0;

        LTStatisticSettings lTSettings = new LTStatisticSettings();

        /// <summary>
        /// The loaded easy-mode setters reject zero and negative values, like SetSpeeds and
        /// TrammingCapacity.
        /// </summary>
        public double SpeedUpLoaded
        {
            get
            {
                return speedUpLoaded;
            }
            set
            {
                if (value <= 0)
                {
                    throw new Exception("Speed up loaded must be above 0!");
                }
                this.speedUpLoaded = value;
            }
        }

        public double SpeedFlatAndDownLoaded
        {
            get
            {
                return speedFlatAndDownLoaded;
            }
            set
            {
                if (value <= 0)
                {
                    throw new Exception("Speed flat and down loaded must be above 0!");
                }
                this.speedFlatAndDownLoaded = value;
            }
        }

        /// <summary>
        /// Takes one bucket from the remuck or the location pile, holds for the load time and
        /// returns it. For a locked truck or train on a final cycle, tonnage is capped by its
        /// remaining room, the rock present and the own room: room 3000, rock 12000 and bucket room
        /// 5500 load 3000. Otherwise a full bucket capped by the rock is taken. OnlyCalculation
        /// times a synthetic full ore bucket without fetching or holding.
        /// </summary>
        private double Load(bool LoadRemuck, int transportAlternative, bool OnlyCalculation, WorkTimePartInfo wtpi)
        {
            RockInfo retVal = null;
            long tonnes = 0;
            if (OnlyCalculation)
            {
                retVal = new RockInfo(RockTypeEnum.Ore, 100);
                retVal.AddAmount(this.TrammingCapacity);
            }
            else
            {
                if (LoadRemuck)
                {
                    retVal = WorkLocation.RemuckCurrent;
                }
                else
                {
                    bool isRemuck;
                    retVal = WorkLocation.GetRockAtLoc(true, -1, out isRemuck);
                }

                if (WorkLocation.WaitList.Current > 0)
                {
                    // The first queued non-loader that accepts the lock becomes LockedVehicle; the
                    // tonnage cap applies only when the cycle is marked final or the location
                    // re-evaluates work.
                    if (this.LastActivityDone.SlaveVehiclesNeeded > 0 || this.LockedVehicle != null)
                    {
                        for (int i = 0; i < WorkLocation.WaitList.Current; i++)
                            if (((MineVehicle)WorkLocation.WaitList[i]).Type != MineVehicle.VehicleTypeEnum.Loader
                                && ((MineVehicle)WorkLocation.WaitList[i]).LockVehicle(this))
                                break;

                        if (this.LockedVehicle != null)
                        {
                            if (this.FinishCurrentWork || WorkLocation.CheckForNewWorkWhenDone)
                            {
                                if (retVal == null)
                                    return 0;

                                if (this.LockedVehicle.Type == VehicleTypeEnum.Train)
                                    tonnes = ((TrainVehicle)this.LockedVehicle).GetTotalLoadAmountLeft(retVal.GetFillFactor(false));
                                else
                                    tonnes = ((TruckVehicle)this.LockedVehicle).GetLoadAmountLeft(retVal.GetFillFactor(false));
                                if (tonnes > retVal.Amount)
                                    tonnes = retVal.Amount;
                                long tmp = GetLoadAmountLeft(retVal.GetFillFactor(true));
                                if (tmp < tonnes)
                                    tonnes = tmp;
                            }
                        }
                    }
                }
            }

            if (retVal == null)
                return 0;
            

            // tonnes still 0 means no cap applied, so a full bucket at the loaded fill factor is
            // used, limited by the rock present.
            if (tonnes == 0)
            {
                tonnes = GetLoadAmountLeft(retVal.GetFillFactor(true));
                if (tonnes > retVal.Amount)
                    tonnes = retVal.Amount;
            }

            double time = 0;
            time = GetLoadTime(retVal.Fragmentation, tonnes);
            time += this.WorkLocation.ExtraLoadingTimeInSeconds;

            // Only a real load changes the simulation: the bucket is replaced by the fetched rock
            // and simulation time advances by the load time.
            if (!OnlyCalculation)
            {
                if (LoadRemuck)
                    this.CurrentLoad = WorkLocation.RemuckCurrent.FetchAmount(tonnes);
                else
                {
                    this.CurrentLoad = WorkLocation.FetchAmount(tonnes, 0, transportAlternative);
                }

                base.Hold(time);
            }

            LastHauledRockAmount = (int)CurrentLoad.Amount;
            return time;
        }

        /// <summary>
        /// Routes a loaded bucket. With trucks involved it tries to tip into a locked truck or
        /// train, else falls back to transport by method, the remuck, or returning the rock; a
        /// self-hauling loader instead drives to destLoc, books statistics and ton-km, and dumps
        /// there.
        /// </summary>
        private void DumpLogic(bool LoadFromRemuck)
        {
            this.WorkPhase = WorkPhaseEnum.FromWorkLoc;
            ActivityStatus ai = this.LastActivityDone;

            if (ai.SlaveVehiclesNeeded > 0 || this.LockedVehicle != null)
            {
                //Dump to truck
                CurrentlyLoadingOntoATruck = this.WorkLocation;
                bool next = true;
                // With a boulder present, every queued truck or train that nobody has locked is
                // reordered on the wait list.
                if (this.WorkLocation.BoulderStatus != null
                    && this.WorkLocation.BoulderStatus.HasBoulder)
                {
                    for (int i = 0; i < this.WorkLocation.WaitList.Current;i++)
                    {
                        if (((MineVehicle)this.WorkLocation.WaitList[i]).Type == VehicleTypeEnum.Truck
                            || ((MineVehicle)this.WorkLocation.WaitList[i]).Type == VehicleTypeEnum.Train)
                            {
                                if(((MineVehicle)this.WorkLocation.WaitList[i]).LockedBy == null)
                                    this.WorkLocation.WaitList.Order(this.WorkLocation.WaitList[i]);
                            }
                    }
                }
                else
                {
                    // Without a boulder and with no slave vehicles at the location there is nobody
                    // to receive the bucket, and the rock goes back to the location.
                    int slaves = this.WorkLocation.CurrentActivityStatus.TotalSlaveVehiclesAtLocation;
                    if (slaves == 0)
                        next = false;
                }
                
                if(next)
                { 
                    // Fill factors are read before any dump changes the bucket; index 1 is the one
                    // passed to Dump2VehicleAndRelease.
                    int[] fillFactor = this.CurrentLoad.FillFactors;

                    //find the guy we are to work for
                    bool unlocked = false;
                    if (this.LockedVehicle == null)
                    {
                        for (int i = 0; i < this.WorkLocation.WaitList.Current; i++)
                            if (((MineVehicle)WorkLocation.WaitList[i]).Type != MineVehicle.VehicleTypeEnum.Loader
                                && ((MineVehicle)WorkLocation.WaitList[i]).LockVehicle(this))
                                break;
                    }

                    // Travel to the intersection takes simulation time, during which the lock can
                    // be lost; the bucket is then returned, or, if the locked vehicle has left the
                    // wait list, the lock is dropped and the code below looks for another way to
                    // dump.
                    if (this.LockedVehicle != null)
                    {
                        unlocked = true;
                        //Travel
                        if (this.WorkLocation.ClosestIntersectionForLoadingAndTransport
                            != this.WorkLocation)
                            this.Travel(this.WorkLocation.ClosestIntersectionForLoadingAndTransport, false);

                        this.WorkPhase = WorkPhaseEnum.Dumping;

                        if (this.LockedVehicle == null)
                        {
                            //unlocked
                            CurrentlyLoadingOntoATruck = null;
                            this.WorkLocation.ReturnRock(this.CurrentLoad, this.TransportAlternative);
                        }
                        else
                        {
                            if(WorkLocation.WaitList.Contains(LockedVehicle))
                                this.Dump2VehicleAndRelease(fillFactor[1]);
                            else
                            {
                                CurrentlyLoadingOntoATruck = null;
                                this.LockedVehicle.UnlockVehicle();
                                this.LockedVehicle = null;
                                unlocked = false;
                            }
                        }
                    }

                    if (!unlocked)
                    {
                        // Without a vehicle, the bucket goes to the remuck only when it was not
                        // taken from it and the remuck has room: size 20000 holding 18000 cannot
                        // take 5000, so transport is attempted instead.
                        if (LoadFromRemuck || this.WorkLocation.RemuckSize == 0 || this.WorkLocation.RemuckSize - this.WorkLocation.RemuckCurrent.Amount < this.CurrentLoad.Amount)
                        {
                            // The loader moves to the intersection only when slave vehicles are
                            // listed as working here.
                            List<MineVehicle> workingVehs = Simulator.Instance.Works.GetVehicleListWorkAtLocation(this.WorkLocation, ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Slave);
                        
                            if (workingVehs != null)
                            {
                                if (this.WorkLocation.ClosestIntersectionForLoadingAndTransport!= this.WorkLocation)
                                    this.Travel(this.WorkLocation.ClosestIntersectionForLoadingAndTransport, false);
                            }

                            this.WorkPhase = WorkPhaseEnum.Dumping;

                            //type of transportation between location to do
                            TransportMethodEnum transMethod = this.WorkLocation.CurrentActivityStatus.GetTransportMethod(CurrentLoad.RockType, null);

                            // Loader transport re-enters DumpLogic with the same flag so the
                            // branches are evaluated again; None returns the rock to the location.
                            switch (transMethod)
                            {
                                case TransportMethodEnum.Loader:
                                    CurrentlyLoadingOntoATruck = null;
                                    this.DumpLogic(LoadFromRemuck);
                                    break;
                                case TransportMethodEnum.None:
                                    CurrentlyLoadingOntoATruck = null;
                                    //return rock to remuck
                                    this.WorkLocation.ReturnRock(this.CurrentLoad, this.TransportAlternative);
                                    break;
                                default:
                                    // Other methods need a vehicle: if none can be locked and
                                    // slaves are assigned, the loader queues on the wait list
                                    // until ordered out, then tries again; still without a vehicle
                                    // it marks itself not working and returns the rock or dumps to
                                    // the remuck.
                                    if (this.LockedVehicle == null)
                                    {
                                        for (int i = 0; i < this.WorkLocation.WaitList.Current; i++)
                                            if (((MineVehicle)this.WorkLocation.WaitList[i]).Type != MineVehicle.VehicleTypeEnum.Loader
                                                && ((MineVehicle)this.WorkLocation.WaitList[i]).LockVehicle(this))
                                                break;
                                    }

                                    if (this.LockedVehicle == null && !this.WorkLocation.Invalid)
                                    {
                                        int newSlaves = this.WorkLocation.CurrentActivityStatus.TotalSlaveVehiclesAtLocation;
                                        if (newSlaves != 0)
                                        {
                                            double tmpTime = Simulator.Instance.CurrentSimulationTime;
                                            this.ChangeSubState(VehicleSubStateEnum.Queueing);
                                            this.WorkLocation.WaitList.Wait(this);
                                            this.ChangeSubState(VehicleSubStateEnum.None);
                                            if (this.LockedVehicle == null)
                                            {
                                                for (int i = 0; i < this.WorkLocation.WaitList.Current; i++)
                                                    if (((MineVehicle)this.WorkLocation.WaitList[i]).Type != MineVehicle.VehicleTypeEnum.Loader
                                                        && ((MineVehicle)this.WorkLocation.WaitList[i]).LockVehicle(this))
                                                        break;
                                            }
                                        }
                                    }

                                    if (this.LockedVehicle != null)
                                    {
                                        this.Dump2VehicleAndRelease(fillFactor[1]);
                                    }
                                    else
                                    {
                                        CurrentlyLoadingOntoATruck = null;
                                        this.NotWorking = true;
                                        // With no remuck the rock returns to the location;
                                        // otherwise it is dumped onto the remuck.
                                        if (this.WorkLocation.RemuckSize == 0)
                                            this.WorkLocation.ReturnRock(this.CurrentLoad, this.TransportAlternative);
                                        else
                                            this.Dump2Location(this.WorkLocation, true, true);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // The remuck has room and the bucket came from the pile, so it is
                            // dumped there directly.
                            CurrentlyLoadingOntoATruck = null;
                            this.Dump2Location(this.WorkLocation, true, true);
                        }
                    }
                }
                else
                {
                    this.WorkPhase = WorkPhaseEnum.Dumping;
                    WorkLocation.ReturnRock(this.CurrentLoad, this.TransportAlternative);
                }
            }
            else
            {//Dump to location
                // Hauled tonnage is recorded only while the collector runs, the location collects
                // LT statistics and the settings ask for this statistic.
                if (lTStatistic != null && Simulator.Instance.LoadingTransportCollector != null
                    && Simulator.Instance.LoadingTransportCollector.CollectRunning
                    && this.WorkLocation is ILoadingTransportStatisticsPeriod && lTSettings.HauledAmount)
                {
                    lTStatistic.Add(LTStatisticSettings.StatTypeEnum.HauledAmount, this.WorkLocation.ID, this.CurrentLoad.Amount);
                }
                CurrentlyLoadingOntoATruck = null;
                // Each self-haul trip counts one run for its rock type.
                this.RunTurns[(int)this.CurrentLoad.RockType]++;

                // If the activity now names another destination, the booking moves: the old one is
                // released and the current load is booked at the new place.
                MineLocation newDestLoc = this.LastActivityDone.GetTransportLoc(CurrentLoad.RockType, CurrentLocation);
                if (newDestLoc != null && newDestLoc != destLoc)
                {
                    this.ReservedAmountAtDest -= destLoc.DecreaseReserved2Recieve(ReservedRockType, ReservedAmountAtDest);
                    destLoc = newDestLoc;
                    ReservedRockType = CurrentLoad;
                    this.ReservedAmountAtDest = destLoc.Reserve2RecieveAmount(ReservedRockType, CurrentLoad.Amount);
                }
                double distance = 0;
                this.Travel(destLoc, false, out distance);
                this.WorkPhase = WorkPhaseEnum.Dumping;
                // Ton-km is metres / 1000 times amount / 1000, so 2000 m with 5000 carried adds
                // 10.
                StatisticsCurrentTonkm += distance / 1000.0 * (double)this.CurrentLoad.Amount / 1000.0d;
                long am = this.CurrentLoad.Amount;
                // Whatever the destination reports as received is taken off the booking before the
                // dump itself.
                this.ReservedAmountAtDest -= destLoc.ReportRecieve(ReservedRockType, am);
                this.Dump2Location(destLoc, false, true);

                if (this.ReservedAmountAtDest > 0)
                    this.ReservedAmountAtDest -= this.destLoc.DecreaseReserved2Recieve(this.ReservedRockType, this.ReservedAmountAtDest);                        
            }
        }

        /// <summary>
        /// Tips the bucket into loc, or into WorkLocation's remuck when ToRemuck is set.
        /// UpdateHauledTonnage adds the load to the period statistics and selects the second
        /// AddRock argument (0 when set, 1 otherwise). Conveyor ends take only up to FreeAmount per
        /// step and make the loader wait when full.
        /// </summary>
        public void Dump2Location(MineLocation loc, bool ToRemuck, bool UpdateHauledTonnage)
        {
            if (this.lTStatistic != null && Simulator.Instance.LoadingTransportCollector != null
                && Simulator.Instance.LoadingTransportCollector.CollectRunning
                && loc is ILoadingTransportStatisticsPeriod)
            {
                lTStatistic.Add(LTStatisticSettings.StatTypeEnum.DumpAmount, loc.ID, this.CurrentLoad.Amount);
            }
            if (ToRemuck)
            {
                this.WorkLocation.RemuckCurrent.RockType = this.CurrentLoad.RockType;
                this.WorkLocation.RemuckCurrent.AddAmount(this.CurrentLoad.Amount);
                this.DumpTime(CurrentLoad.Amount, false);
            }
            else
            {
                // Only destination dumps count towards the period tonnage; remuck dumps do not.
                if(UpdateHauledTonnage)
                    CurrentLoadedAmount[(int)CurrentLoad.RockType] += CurrentLoad.Amount;
                long remLoadedAmount = this.CurrentLoad.Amount;
                switch (loc.Type)
                {
                    // Transfer points that are not conveyor ends, and every other location type,
                    // take the whole load in one step.
                    case BaseLocation.LocationTypeEnum.TTP:
                        if (loc is ConveyorStartLocation || loc is ConveyorEndLocation)
                        {
                            DoneWaiting = false;
                            // Loops until the bucket is empty; each pass dumps what fits, dumps
                            // everything after a timeout, or waits for room.
                            while (this.CurrentLoad != null && this.CurrentLoad.Amount > 0)
                            {
                                if (DoneWaiting)
                                {
                                    if (!UpdateHauledTonnage)
                                        loc.AddRock(CurrentLoad, 1);
                                    else
                                        loc.AddRock(CurrentLoad, 0);
                                    DumpTime(CurrentLoad.Amount, false);
                                }
                                else if (loc.FreeAmount > 0)
                                {
                                    // tmpRI is the same object as CurrentLoad: with 5000 carried
                                    // and 3000 free, Amount is set to 3000, dumped and fetched,
                                    // then set to the remaining 2000 for the next pass.
                                    RockInfo tmpRI = CurrentLoad;
                                    long restLoad = 0;
                                    if (loc.FreeAmount < CurrentLoad.Amount)
                                    {
                                        restLoad = (long)(CurrentLoad.Amount - loc.FreeAmount);
                                        tmpRI.Amount = (long)loc.FreeAmount;
                                    }
                                    if (!UpdateHauledTonnage)
                                        loc.AddRock(tmpRI, 1);
                                    else
                                        loc.AddRock(tmpRI, 0);
                                    DumpTime(tmpRI.Amount, false);
                                    tmpRI.Amount = restLoad;
                                }
                                else//we must wait for dump
                                {
                                    // When full, the loader queues until ordered from the wait
                                    // list; a positive MaxWaitTimeForVehicles starts a timer whose
                                    // StopWaiting callback orders it out and sets DoneWaiting,
                                    // after which the rest is dumped regardless of room. The
                                    // waited time is reported to the conveyor.
                                    SimCore.WaitTime wt2 = null;
                                    this.ChangeSubState(VehicleSubStateEnum.Queueing);
                                    int waitTime = 0;
                                    double timeStartedWait = Simulator.Instance.CurrentSimulationTime;
                                    if (loc is ConveyorStartLocation)
                                        waitTime = ((ConveyorStartLocation)loc).MaxWaitTimeForVehicles;
                                    else
                                        waitTime = ((ConveyorEndLocation)loc).MaxWaitTimeForVehicles;

                                    if (waitTime > 0)
                                    {
                                        wt2 = new WaitTime(new WaitTime.WaitTimeDoneDelegate(StopWaiting), waitTime, null);
                                        wt2.Activate();
                                    }
                                    loc.WaitList.Wait(this);
                                    if (wt2 != null)
                                    {
                                        wt2.Stop();
                                        wt2 = null;
                                    }
                                    timeStartedWait = Simulator.Instance.CurrentSimulationTime - timeStartedWait;

                                    if (loc is ConveyorStartLocation)
                                        ((ConveyorStartLocation)loc).VehicleHasWaited(timeStartedWait);
                                    else
                                        ((ConveyorEndLocation)loc).VehicleHasWaited(timeStartedWait);

                                    this.ChangeSubState(VehicleSubStateEnum.None);
                                }
                            }
                        }
                        else
                        {
                            if (!UpdateHauledTonnage)
                                loc.AddRock(CurrentLoad, 1);
                            else
                                loc.AddRock(CurrentLoad, 0);
                            DumpTime(CurrentLoad.Amount, false);
                        }
                        break;
                    default:
                        if (!UpdateHauledTonnage)
                            loc.AddRock(CurrentLoad, 1);
                        else
                            loc.AddRock(CurrentLoad, 0);
                        DumpTime(CurrentLoad.Amount, false);
                        break;
                }
            }
            // Once the chosen backfill destination refuses the current load, the choice is dropped
            // so CheckWork picks a new one.
            if(WorkLocation.VehicleDecidesDestination
                && destLoc.CanRecieveRock(CurrentLoad, WorkLocation.Area, Guid.Empty, WorkLocation.WorkAreaType) != TransportDestinationStatus.OK)
            {
                this.VehicleDecidedDestination = null;
            }
        }

        /// <summary>
        /// Moves as much of the bucket as fits into the locked truck or train and holds for a truck
        /// dump. If the vehicle is then full it is ordered on and unlocked and the leftover
        /// handled; otherwise it stays locked unless a boulder is present or the next rock is
        /// missing or of another type. Example: room 3000 with 5000 carried moves 3000, releases
        /// the truck and leaves 2000.
        /// </summary>
        private void Dump2VehicleAndRelease(int fillFactorBox)
        {
            long amountMoving = 0;
            TruckVehicle truck;
            TrainVehicle train;
            // Only trucks and trains can be loaded; any other locked type throws.
            switch (LockedVehicle.Type)
            {
                case VehicleTypeEnum.Truck:
                    truck = (TruckVehicle)this.LockedVehicle;
                    amountMoving = truck.GetLoadAmountLeft(fillFactorBox);
                    break;
                case VehicleTypeEnum.Train:
                    train = (TrainVehicle)this.LockedVehicle;
                    amountMoving = train.GetTotalLoadAmountLeft(fillFactorBox);
                    break;
                default:
                    throw new Exception("Vehicle type not allowed!");
            }

            RockTypeEnum ore = CurrentLoad.RockType;
            long rldsp = CurrentLoad.Amount;
            long d2v = amountMoving;
            // d2v is the smaller of the vehicle's room and the bucket.
            if (CurrentLoad.Amount < d2v)
                d2v = CurrentLoad.Amount;

            switch (LockedVehicle.Type)
            {
                case VehicleTypeEnum.Truck:
                    truck = (TruckVehicle)this.LockedVehicle;
                    truck.CurrentLoad.AddAmount(d2v);
                    truck.CurrentLoad.RockType = CurrentLoad.RockType;
                    truck.CurrentLoad.RockSubType = CurrentLoad.RockSubType;
                    break;
                case VehicleTypeEnum.Train:
                    train = (TrainVehicle)this.LockedVehicle;
                    train.CurrentLoad.AddAmount(d2v);
                    train.CurrentLoad.RockType = CurrentLoad.RockType;
                    train.CurrentLoad.RockSubType = CurrentLoad.RockSubType; 
                    break;
                default:
                    throw new Exception("Vehicle type not allowed!");
            }
            DumpTime(d2v, true);

            if (WorkLocation.CheckForNewWorkWhenDone)
            {
                //we ask for new work, but if it's wait on truck and resume work on new activityStatus, 
                //we dump rock on remuck if we are wanted elsewhere
                NotWorking = true;
            }

            // amountMoving - rldsp <= 0 means the vehicle's room was no larger than the bucket, so
            // it is now full.
            if (amountMoving - rldsp <= 0)
            {
                CurrentlyLoadingOntoATruck = null;
                this.WorkLocation.WaitList.Order(this.LockedVehicle);
                this.LockedVehicle.UnlockVehicle();
                this.LockedVehicle = null;
                // The remainder is returned to the location when it re-evaluates work, otherwise
                // DumpLogic routes it again.
                if (CurrentLoad.Amount != 0)
                {
                    if (WorkLocation.CheckForNewWorkWhenDone)
                    {
                        WorkLocation.ReturnRock(CurrentLoad, TransportAlternative);
                    }
                    else
                        DumpLogic(false);
                }
            }
            else
            {
                if (this.WorkLocation.BoulderStatus != null && this.WorkLocation.BoulderStatus.HasBoulder)
                {
                    this.LockedVehicle.UnlockVehicle();
                    this.WorkLocation.WaitList.Order(this.LockedVehicle);
                    this.LockedVehicle = null;
                }
                else if (CurrentLoad.Amount == 0)
                {
                    bool rem;
                    RockInfo rck = this.WorkLocation.GetRockAtLoc(false, -1, out rem);
                    // An empty bucket keeps the truck locked for the next cycle only if the
                    // location still holds rock of the same type.
                    if (rck == null || rck.RockType != ore)
                    {
                        this.WorkLocation.WaitList.Order(this.LockedVehicle);
                        this.LockedVehicle.UnlockVehicle();
                        this.LockedVehicle = null;
                    }
                }
            }
        }

        /// <summary>
        /// Draws one dump time from the truck or location distribution, holds for it, then removes
        /// Tonnage from the bucket.
        /// </summary>
        private void DumpTime(long Tonnage, bool toVehicle)
        {
            DistributionInfo di = null;
            if (toVehicle)
                di = DumpTimes2Truck.GetDistribution(-1);
            else
                di= DumpTimes.GetDistribution(-1);
            double time = 0;
            if (di != null)
            {
                time = di.GetNextValue();
            }

            this.Hold(time);
            CurrentLoad.FetchAmount(Tonnage);
        }
        
        /// <summary>
        /// Only acts when FinishCurrentWork is set, which Work raises for truck-served cycles.
        /// </summary>
        protected override void PerformAfterWork()
        {
            #region Last truck is still waiting
            if (FinishCurrentWork)
            {
                // The finish flag is cleared when no truck waits, the first waiting truck is
                // empty, or the after-work state is pending. Otherwise a long pause is not
                // allowed. The first entry is checked for emptiness only if it is a truck or a
                // train.
                if (this.WorkLocation.WaitList.Current == 0
                    || (this.WorkLocation.WaitList.First() is TruckVehicle
                        && ((TruckVehicle)this.WorkLocation.WaitList.First()).CurrentLoad.Amount == 0)
                    || (this.WorkLocation.WaitList.First() is TrainVehicle
                        && ((TrainVehicle)this.WorkLocation.WaitList.First()).CurrentLoad.Amount == 0)
                    || this.NextState.Contains(ObjectStateEnum.AfterWork))
                {
                    this.FinishCurrentWork = false;
                }
                else
                    this.LongPauseLength = false;
            }
            #endregion
        }

        /// <summary>
        /// Timer callback for the conveyor wait: orders this vehicle on its current location's wait
        /// list, which ends the Wait call in Dump2Location.
        /// </summary>
        private void StopWaiting(object obj)
        {
            DoneWaiting = true;
            ((MineLocation)CurrentLocation).WaitList.Order(this);
        }

        #region Work Rules
        /// <summary>
        /// For loading it builds the four-phase entry in workInfoList: load time plus extra, travel
        /// to the dump place plus turnaround, one sampled dump time, and the same travel back, then
        /// returns TotalTime without the return trip. Face and cleaning times come from
        /// CalculateWorkTimeAtFace. Exceptions are written to the console and the value reached so
        /// far is returned.
        /// </summary>
        protected override double CalculateWorkTime(MineLocation loc)
        {
            int i = 0;
            WorkTimePartInfo wtpi = null;
            double ret = 0;
            try
            {
                switch (loc.CurrentActivityStatus.TheActivity.Type)
                {
                    case ActivityTypeEnum.FaceCleaning:
                        ret = this.CalculateWorkTimeAtFace(loc, this.ActivityTimes, 1.0, false, loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                        return ret;
                    case ActivityTypeEnum.Cleaning:
                        // The drilled length not yet worked is passed where face cleaning passes
                        // 1.0.
                        double len = ((DevelopmentLocation)loc).DrilledLengthNotWorkedAt;
                        ret = this.CalculateWorkTimeAtFace(loc, this.CleaningActivityTimes, len, false, loc.CurrentActivityStatus.TheActivity.ActivityTimePerDistance);
                        return ret;
                    case ActivityTypeEnum.LoadingTransport:
                        // An existing entry for this location is removed before the new one is
                        // added.
                        for (i = 0; i < workInfoList.Count && workInfoList[i].WorkLocationID != loc.ID; i++) ;
                        if (i < workInfoList.Count)
                            workInfoList.RemoveAt(i);

                        bool isRemuck;
                        RockInfo rock = loc.GetRockAtLoc(true, -1, out isRemuck);
                        if (rock != null)
                        {
                            wtpi = new WorkTimePartInfo();
                            wtpi.WorkLocationID = loc.ID;
                            wtpi.WorkPartTimes.Add(this.GetLoadTime(rock.Fragmentation, this.TrammingCapacity));
                        
                            wtpi.WorkPartTimes[LOADTIME] += loc.ExtraLoadingTimeInSeconds;

                            BaseLocation toLoc = GetLocationWhereDump(loc);
                            // When the dump place is the loading location itself, only a
                            // turnaround is counted.
                            if(toLoc != loc)
                                wtpi.WorkPartTimes.Add(this.GetTravelTime(loc, toLoc) + GeneralSettings.TurnAroundTime);
                            else
                                wtpi.WorkPartTimes.Add(GeneralSettings.TurnAroundTime);

                            TransportMethodEnum transMethod = loc.CurrentActivityStatus.GetTransportMethod(rock.RockType, loc);
                            DistributionInfo di = null;

                            // Dump time uses the truck distribution for Loader2Truck and the
                            // location distribution otherwise; ret is reused for that draw.
                            if (transMethod == TransportMethodEnum.Loader2Truck)
                            {
                                di = this.DumpTimes2Truck.GetDistribution(-1);
                            }
                            else
                            {
                                di = this.DumpTimes.GetDistribution(-1);
                            }
                            if (di != null)
                            {
                                ret = di.GetNextValue();
                            }
                            wtpi.WorkPartTimes.Add(ret);


                            wtpi.WorkPartTimes.Add(wtpi.WorkPartTimes[TRAVELTODUMPSPOT]);

                            this.workInfoList.Add(wtpi);
                            ret = wtpi.TotalTime - wtpi.WorkPartTimes[TRAVELTOLOADSPOT];
                        }
                        return ret;
                    case ActivityTypeEnum.Shotcreting:
                    default:
                        // Shotcreting and unknown types throw, are caught below and yield 0.
                        throw new Exception("Not supported activity for loader: " + loc.CurrentActivityStatus.TheActivity.Type.ToString());
                }
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.Message);
            }
            return ret;
        }

        /// <summary>
        /// With a shift schedule, a loader still tipping into a truck at loc bypasses the base
        /// rules there; without a schedule every location passes.
        /// </summary>
        protected override bool CheckWorkRules(MineLocation loc)
        {
            if (this.ShiftSchedule != null)
            {
                //special case
                if (this.CurrentlyLoadingOntoATruck == loc)
                {
                    return true;
                }

                return base.CheckWorkRules(loc);
            }
            return true;
        }
        #endregion
        #endregion

        /// <summary>
        /// Bucket capacity in the same units as rock amounts; defaults to 5000 and is always saved.
        /// </summary>
        int m_TrammingCapacity = 5000;

        /// <summary>
        /// Truck-served locations dump at the closest crossing with a long enough section;
        /// self-haul locations at the transport destination for the first rock type.
        /// </summary>
        BaseLocation GetLocationWhereDump(MineLocation loc)
        {
            BaseLocation toLoc = null;
            MineLayout layout = Simulator.Instance.Layout;
            ActivityStatus ai = loc.CurrentActivityStatus;
            if (ai.SlaveVehiclesNeeded > 0 || this.LockedVehicle != null)
            {
                toLoc = layout.GetClosestCrossing(loc, GeneralSettings.MinimumLTSectionLengthInIntersection).Intersection;
            }
            else
            {
                toLoc = loc.CurrentActivityStatus.GetTransportLoc(loc.RockData.RockInfoList[0].RockType, loc);
            }
            return toLoc;
        }

        /// <summary>
        /// Does the same booking as Work's self-haul path; WorkLocation, LastActivityDone and
        /// destLoc must be set first.
        /// </summary>
        public void ReserveRockAtDestination()
        {
            bool temp = false;

            this.ReservedRockType = this.WorkLocation.GetRockAtLoc(false, -1, out temp);
            this.TransportAlternative = this.LastActivityDone.GetTransportAlternative(this.ReservedRockType.RockType);

            this.ReservedAmountAtDest = this.destLoc.Reserve2RecieveAmount(this.ReservedRockType, this.TrammingCapacity);
        }

        /// <summary>
        /// Rejects zero and negative capacities; deserialization writes the field directly.
        /// </summary>
        public int TrammingCapacity
        {
            get
            {
                return m_TrammingCapacity;
            }
            set
            {
                if (value <= 0)
                    throw new Exception(String.Format("Tramming capacity out of bounds. Must be above 0!"));

                m_TrammingCapacity = value;
            }
        }

        #region Gets & Sets
        public bool UseEasySpeed
        {
            get
            {
                return useEasySpeed;
            }
            set
            {
                this.useEasySpeed = value;
            }
        }

        /// <summary>
        /// Setting null while a best location is recorded keeps the current work location and hands
        /// the best one to Look4Work. Otherwise the backfill choice survives only for backfill
        /// loading with vehicle choice, the old activity may be invalidated, any locked vehicle is
        /// ordered back and unlocked, and multi-master activities get free trucks booked up to the
        /// need.
        /// </summary>
        public override MineLocation WorkLocation
        {
            get
            {
                return base.WorkLocation;
            }
            set
            {
                if (value == null && BestWorkLocation != null)
                {
                    Simulator.Instance.Works.Look4Work(Process, BestWorkLocation);
                    BestWorkLocation = null;
                    BestWorkLocationValue = double.MaxValue;
                }
                else
                {
                    if (value == null || value.CurrentActivityStatus.TheActivity.Type != ActivityTypeEnum.LoadingTransport
                        || value.RockData.RockInfoList[0].RockType != RockTypeEnum.BackFill || !value.VehicleDecidesDestination)
                    {
                        this.VehicleDecidedDestination = null;
                    }

                    // Leaving a location whose current activity is the last one done lets that
                    // activity be checked for invalidation.
                    if ( value != this.WorkLocation && this.WorkLocation != null)
                    {
                        if (this.WorkLocation.CurrentActivityStatus == this.LastActivityDone)
                        {
                            this.WorkLocation.CheckAndInvalidateActivity(null, ID);
                        }
                    }

                    if (this.LockedVehicle != null)
                    {//if we have some vehicle, let it go and go somewhere else instead - starting work can only happen
                        //at wait xing, so if some vehicle is locked, unlock it and order it back to the wait list
                        if (this.WorkLocation != value && this.WorkLocation != null)
                            this.WorkLocation.WaitList.Order(LockedVehicle);
                        this.LockedVehicle.UnlockVehicle();
                        this.LockedVehicle = null;
                    }

                    base.WorkLocation = value;
                    BestWorkLocation = null;
                    BestWorkLocationValue = double.MaxValue;

                    //handle needed truck change if doing stuff
                    if (value != null && value.CurrentActivityStatus.TheActivity.AllowSeveralMasters)
                    {//we need to be sure that there is enough vehicles to keep working, also when wee are about to change
                        //dumpinglocation...

                        int needed = value.CurrentActivityStatus.SlaveVehiclesNeeded;

                        int freeVehs = Simulator.Instance.Vehicles.GetFreeVehicles(VehicleTypeEnum.Truck);

                        // Example: 3 needed and 1 working, with any free truck, books 2 more.
                        if (freeVehs > 0 && needed > value.CurrentActivityStatus.SlaveVehiclesWorking)
                        {
                            bool temp = false;
                            List<MineVehicle> reservedVehs = new List<MineVehicle>();
                            Simulator.Instance.Vehicles.ReserveVehicle(ActivityTypeEnum.LoadingTransport, ObjectTypeEnum.Slave, value, true, needed - value.CurrentActivityStatus.SlaveVehiclesWorking, true, false, ref temp, ref reservedVehs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Destination for self-haul; set by Work, moved by DumpLogic when the activity names
        /// another, and checked by Dump2Location.
        /// </summary>
        public MineLocation destLoc { get; set; }

        public override LTStatisticSettings LTSettings
        {
            get
            {
                return this.lTSettings;
            }
            set
            {
                this.lTSettings = value;
            }
        }


        public LTStatistic LTStatistic
        {
            get { return this.lTStatistic; }
            set { this.lTStatistic = value; }
        }

        /// <summary>
        /// Opens a new dump and hauled period; needs lTStatistic created, as Init does when an
        /// option is active.
        /// </summary>
        public void NewLoadingTransportStatisticPeriod()
        {
            lTStatistic.NewStatisticsPeriod(LTStatisticSettings.StatTypeEnum.DumpAmount, 0);
            lTStatistic.NewStatisticsPeriod(LTStatisticSettings.StatTypeEnum.HauledAmount, 0);
        }

        #endregion

        /// <summary>
        /// Phase entries per location, added by CalculateWorkTime and found by linear search on
        /// WorkLocationID.
        /// </summary>
        List<WorkTimePartInfo> workInfoList = new List<WorkTimePartInfo>();

        /// <summary>
        /// Numeric values match those stored under lvAF in version 3 saves.
        /// </summary>
        public enum FeatureEnum
        {
            Any = 0,
            Loading = 1,
            Cleaning = 2,
            FaceCleaning = 3,
            FaceAndCleaning = 4
        }

        /// <summary>
        /// Ascending upper limits of the grade bands; band 0 covers zero and below. Static, so one
        /// table serves every loader, and its length fixes each new loader's Speeds row count.
        /// </summary>
        public static double[] GradeLimits = new double[] { 0, 2.0, 4.0, 8.0, 12.0, 14.0, 16.0, 18.0, 20.0, 25.0 };
    }
}
