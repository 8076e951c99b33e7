/*
 * Models a mine roadway that is developed during the simulation: it records how far it has
 * advanced, opens a face location at one end once it may start, and becomes an ordinary road when
 * complete. Property setters carry most of the logic. Setting Available creates the face through
 * CreateFace, and raising LengthDone can set SectionDone, which reroutes nearby sections through
 * RecalculateSections. FaceDone runs after each cycle at the face: it advances the length, grows
 * the face's roads and, at the end, passes overshoot and activity progress to a following section.
 * Statistics build up in fields, are archived per period and are saved with a version number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimBasics;
using SimCore;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Serialization goes through ISerializable, so every field that must survive saving has to be
    /// written in GetObjectData and read back in the deserialization constructor by hand.
    /// </summary>
    [Serializable()]
    public class DevelopmentSection : Section, SimBasics.I3DObject, ISerializable
    {
        /// <summary>
        /// Whether the section is open for work. Setting it true through Available during a
        /// simulation is what creates the face, and reset clears it to false.
        /// </summary>
        private bool m_Available = true;
        private DateTime m_StartDate = System.DateTime.Now;
        /// <summary>
        /// Starts true, so a section counts as done until reset or the SectionDone setter clears
        /// it.
        /// </summary>
        private bool m_SectionDone = true;
        private DirectionEnum m_Direction = DirectionEnum.Any;
        /// <summary>
        /// When true, Verify requires FaceID to name an existing face profile for an unfinished
        /// section.
        /// </summary>
        protected bool MustUseFaceProfile = true;

        public bool UseStartDate=false; //since false is default, we need to serialize this variable!
        /// <summary>
        /// DateTime.MinValue means no end date; the EndDate setter skips its ordering check for
        /// that value.
        /// </summary>
        private DateTime m_EndDate = System.DateTime.MinValue;
        private bool UseEndDate = false;

        /// <summary>
        /// Face profile ID that Verify looks up when MustUseFaceProfile is set; -1 means none is
        /// assigned.
        /// </summary>
        public int FaceID = -1;
        private int m_StartDevelopmentID = -1;
        /// <summary>
        /// Simulation time at which the current activity cycle began, or -1 when none is being
        /// timed. CreateFace sets it, and FaceDone books the elapsed time and resets it.
        /// </summary>
        internal double StartTime4ActivityCycle = -1;
        /// <summary>
        /// ID of the face location created by CreateFace, or -1 when there is none. Several methods
        /// test this ID rather than the CurrentFace reference.
        /// </summary>
        private int CurrentFaceID = -1;
        /// <summary>
        /// Rock profile ID. GetNextSection treats 0 or less as no profile, and then accepts any
        /// following section regardless of rock type.
        /// </summary>
        public int RockProfileID = -1;
        /// <summary>
        /// Developed length in the section's distance units. The LengthDone setter rounds it to two
        /// decimals and clamps it to Distance once the end is within MinLengthLimit.
        /// </summary>
        private double lengthDone = 0;
        protected DevelopmentLocation CurrentFace = null; 
        private ActivityCycle m_Cycle = null; //called attachedModels in the original model
        private SequenceStatistic m_StatisticsSequence = new SequenceStatistic();
        private int statisticTotalDoneFaces = 0;
        private int mTotalActivityCyclesDone = 0;
        private double mTotalActivityCycleTimeDone = 0;
        public long[,] StatisticTotalHauledKilos= new long[2, 3]; // 0,0 Total total Start To end ore, 0,1 Total waste, 0,2 Meters
        // 1,0 Total total End To start ore, 1,1 Total waste, 1,2 Meters
        public long[,] StatisticCurrentHauledKilos = new long[2, 3]; // Current = 0
        public int StatisticCurrentRounds = 0;
        public double StatisticCurrentMeters = 0;
        public StatisticsList StatisticDateStatistics = new StatisticsList();
        public InfoList StatisticWaitTimesForActivities = null;
        public double StatisticCurrentTime2WorkList = 0;

        public BaseLocation StartDevelopmentLoc = null; // Only set from the outside of the section
        /// <summary>
        /// Pending 3D events added by Add3DEvent and handed over in bulk by GetUpdateEvents.
        /// </summary>
        protected ArrayList SimEvents = new ArrayList();

        /// <summary>
        /// Holds one entry per statistics period: an ore and waste pair, or null when nothing was
        /// produced, so the list index follows period order.
        /// </summary>
        private List<long[]> statisticProducedKilosPerPeriod = new List<long[]>();
        /// <summary>
        /// Running ore and waste kilos for the current period. NewStatisticsPeriod moves them into
        /// the per-period list and zeros them.
        /// </summary>
        public long[] StatisticCurrentProducedKilos = new long[2]; // Current=0

        /// <summary>
        /// Simulation time when SectionDone became true. It is recorded only if StartedTime is not
        /// negative and stays -1 otherwise.
        /// </summary>
        private double m_FinishTime = -1;

        private int m_UserPriority = 1; //Priority id referring to a priority sequence in the MineLayout

        private int m_Area = 1; //an area id, where an area contains one or more drills

        public double DefaultAdvanceLength = -1; //is normally set from activitystatus, but it is possible to specify this on the section as well
        public CementTypeInfo[] CementData;
        public double MaxDrillLength = 0; //Maximum possible drill length when using section profiles

        //Cement is needed for every road in the current simulation model
        internal int CurrentCementTypeID = -1; //On the current section
        
        public int StartDelayInSeconds = 0; //Start delay time for the face location
        
        public List<InfoList> StatisticPeriodicWaitTimesForActivities = null;

        /// <summary>
        /// When false, CreateFace returns without opening a face, even though Available may already
        /// have been set to true.
        /// </summary>
        public bool EnableForWork = true;
        public ActivityCycleStatus ActivityStatus;
        private ITransferActivity transferObject = null;

        public List<ValueInfo> StatisticPeriodicLengthDone = null;

        //This is from where to start with regards to advance length! 
        public bool LoadingIsDoneAtFace = false;
        /// <summary>
        /// Optional starting point in the activity cycle. CreateActivityStatus uses its index, and
        /// CreateFace hands the object to the face.
        /// </summary>
        public StartState StartInfo = null;
        public IDGroupList StartDelayGroup = null;
        /// <summary>
        /// Simulation time the section started, or -1. SectionDone only records a finish time when
        /// this is not negative.
        /// </summary>
        public double StartedTime = -1;
        public int CurrentActivityExtraTime = 0;
        public List<DateTime[]> PlannedPeriodsNotAvailable = null;

        #region Development statistics
        /// <summary>
        /// Length gained in the current statistics period. The LengthDone setter and
        /// UpdateLengthDone fill it, and NewStatisticsPeriod moves it to
        /// StatisticPeriodicLengthDone.
        /// </summary>
        internal double CurrentLengthDoneForPeriod = 0;
        #endregion

        public DevelopmentSection(double RR, double speedlimitUp, double speedlimitDown, bool Meeting)
            : base(RR, speedlimitUp, speedlimitDown, Meeting)
        {
            // Marks the section as a development so layout code can tell it apart; SetType can
            // switch it to Shaft before the simulation.
            m_Type = SectionTypeEnum.Development;
        }

        /// <summary>
        /// Writes format version 4, and every key string here must match the deserialization
        /// constructor exactly, including spellings such as FinihedTime. Statistic fields are
        /// written only when SaveOutputData is set. An exception in that block is printed to the
        /// console and not passed on, so the configuration keys already written remain.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("DevsecVersion", 4);

            info.AddValue("Available", m_Available);
            info.AddValue("UseStartDate", UseStartDate); //Version 1, v3
            info.AddValue("StartDate", m_StartDate);
            info.AddValue("Direction", m_Direction);
            info.AddValue("SectionDone", m_SectionDone);
            info.AddValue("StartDevelopmentID", m_StartDevelopmentID);
            info.AddValue("CurrentFaceID", CurrentFaceID);
            info.AddValue("LengthDone", lengthDone);
            info.AddValue("Cycle", m_Cycle);
            info.AddValue("FaceID", FaceID);
            info.AddValue("RockProfileID", RockProfileID);
            info.AddValue("EndDate", m_EndDate); //Version 1, v2, v3
            info.AddValue("UseEndDate", UseEndDate); //Version 1, v2
            info.AddValue("secArea", m_Area); //Version 2, v3 and v4
            info.AddValue("devSecUseFace", MustUseFaceProfile); //Version 2, v3 and v4
            info.AddValue("devSecProdDistance", productionDistance); //Version 2, v3 and v4
            info.AddValue("dsCementData", CementData); //Version 2
            info.AddValue("dsMaxDrill", MaxDrillLength); //Version 2
            info.AddValue("dsLDAF", this.LoadingIsDoneAtFace); //Version 3, v4
            info.AddValue("dsEFW", this.EnableForWork); //Version 3, v4
            info.AddValue("dsSI", this.StartInfo);

            try
            {
                if (SaveOutputData)
                {

                    info.AddValue("secStatHauledKilos", StatisticTotalHauledKilos);
                    info.AddValue("secTotalCyclesDone", mTotalActivityCyclesDone);
                    info.AddValue("secTotalCycleTimeDone", mTotalActivityCycleTimeDone); //Version 1, v3 and v4
                    info.AddValue("secDateStat", StatisticDateStatistics);
                    info.AddValue("secWaitTimes", StatisticWaitTimesForActivities);
                    info.AddValue("secDoneFaces", statisticTotalDoneFaces);
                    info.AddValue("secProducedKilos", statisticProducedKilosPerPeriod);

                    info.AddValue("StartedTime", StartedTime);
                    info.AddValue("FinihedTime", m_FinishTime);
                    info.AddValue("SequenceStat", m_StatisticsSequence);
                    info.AddValue("StatPerWait", StatisticPeriodicWaitTimesForActivities); //Version 2, v3, v4
                    info.AddValue("StatPerLength", StatisticPeriodicLengthDone); //Version 3, v4
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        //Deserialization constructor.
        protected DevelopmentSection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The stored version decides which keys are read. An unrecognised version falls to
            // default and leaves every field at its initializer value.
            int SerVersion = info.GetInt32("DevsecVersion");

            object obj;

            switch (SerVersion)
            {
                // Version 1 data has no area, face-profile flag or production distance, so these
                // get defaults. Production distance becomes the full Distance, which makes the
                // whole section count as production length.
                case 1:
                    m_Available = info.GetBoolean("Available");

                    UseStartDate = info.GetBoolean("UseStartDate"); //Version 1, v3
                    m_StartDate = info.GetDateTime("StartDate");
                    m_Direction = (DirectionEnum)info.GetValue("Direction", typeof(DirectionEnum));

                    m_SectionDone = info.GetBoolean("SectionDone");
                    m_StartDevelopmentID = info.GetInt32("StartDevelopmentID");
                    CurrentFaceID = info.GetInt32("CurrentFaceID");
                    lengthDone = info.GetDouble("LengthDone");
                    m_Cycle = (ActivityCycle)info.GetValue("Cycle", typeof(ActivityCycle));
                    FaceID = info.GetInt32("FaceID");
                    RockProfileID = info.GetInt32("RockProfileID");
                    m_EndDate = info.GetDateTime("EndDate"); //Version 1, v2, v3
                    UseEndDate = info.GetBoolean("UseEndDate"); //Version 1, v2

                    // Output data is read back only when SaveOutputData is set for this load.
                    if (SaveOutputData)
                    {
                        m_StatisticsSequence = (SequenceStatistic)info.GetValue("SequenceStat", typeof(SequenceStatistic));
                        StartedTime = info.GetDouble("StartedTime");
                        m_FinishTime = info.GetDouble("FinihedTime");

                    }
                    m_Area = 1;
                    MustUseFaceProfile = true;
                    productionDistance = Distance;
                    
                    break;
                case 2:
                    m_Available = info.GetBoolean("Available");

                    UseStartDate = info.GetBoolean("UseStartDate"); //Version 1, v3
                    m_StartDate = info.GetDateTime("StartDate");
                    m_Direction = (DirectionEnum)info.GetValue("Direction", typeof(DirectionEnum));

                    m_SectionDone = info.GetBoolean("SectionDone");
                    m_StartDevelopmentID = info.GetInt32("StartDevelopmentID");
                    CurrentFaceID = info.GetInt32("CurrentFaceID");
                    lengthDone = info.GetDouble("LengthDone");
                    m_Cycle = (ActivityCycle)info.GetValue("Cycle", typeof(ActivityCycle));
                    FaceID = info.GetInt32("FaceID");
                    RockProfileID = info.GetInt32("RockProfileID");
                    m_EndDate = info.GetDateTime("EndDate"); //Version 1, v2, v3
                    UseEndDate = info.GetBoolean("UseEndDate"); //Version 1, v2
                    // Keys that may be absent are read inside try blocks. A missing key throws
                    // SerializationException, which is caught so the field keeps its fallback
                    // value.
                    try
                    {
                        MustUseFaceProfile = info.GetBoolean("devSecUseFace"); //Version 2, v3 and v4 
                    }
                    catch
                    {
                        MustUseFaceProfile = true;
                    }

                    if (SaveOutputData)
                    {
                        m_StatisticsSequence = (SequenceStatistic)info.GetValue("SequenceStat", typeof(SequenceStatistic));
                        StartedTime = info.GetDouble("StartedTime");
                        m_FinishTime = info.GetDouble("FinihedTime");

                        obj = info.GetValue("secStatHauledKilos", typeof(object));
                        StatisticTotalHauledKilos = (long[,])obj;

                        mTotalActivityCyclesDone = info.GetInt32("secTotalCyclesDone");
                        mTotalActivityCycleTimeDone = info.GetDouble("secTotalCycleTimeDone"); //Version 1, v3 and v4
                        StatisticDateStatistics = (StatisticsList)info.GetValue("secDateStat", typeof(StatisticsList));

                        statisticTotalDoneFaces = info.GetInt32("secDoneFaces");
                        statisticProducedKilosPerPeriod = (List<long[]>)info.GetValue("secProducedKilos", typeof(List<long[]>));
                        productionDistance = info.GetDouble("devSecProdDistance"); //Version 2, v3 and v4

                        // CementData and MaxDrillLength share one try block, so when the cement
                        // key is missing MaxDrillLength keeps its default too.
                        try
                        {
                            CementData = (CementTypeInfo[])info.GetValue("dsCementData", typeof(CementTypeInfo[])); //Version 2
                            MaxDrillLength = info.GetDouble("dsMaxDrill"); //Version 2
                        }
                        catch
                        {
                        }

                        try
                        {
                            StatisticCurrentTime2WorkList = info.GetDouble("secStatCompletedFaces");
                        }
                        catch
                        {
                        }
                    }
                    // Area is read without a guard, so data of version 2 or later must contain
                    // secArea or construction throws.
                    m_Area = info.GetInt32("secArea"); //Version 2, v3 and v4
                    break;
                case 3:
                    m_Available = info.GetBoolean("Available");

                    UseStartDate = info.GetBoolean("UseStartDate"); //Version 1, v3
                    m_StartDate = info.GetDateTime("StartDate");
                    m_Direction = (DirectionEnum)info.GetValue("Direction", typeof(DirectionEnum));

                    m_SectionDone = info.GetBoolean("SectionDone");
                    m_StartDevelopmentID = info.GetInt32("StartDevelopmentID");
                    CurrentFaceID = info.GetInt32("CurrentFaceID");
                    lengthDone = info.GetDouble("LengthDone");
                    m_Cycle = (ActivityCycle)info.GetValue("Cycle", typeof(ActivityCycle));
                    FaceID = info.GetInt32("FaceID");
                    RockProfileID = info.GetInt32("RockProfileID");
                    m_EndDate = info.GetDateTime("EndDate"); //Version 1, v2, v3
                    UseEndDate = info.GetBoolean("UseEndDate"); //Version 1, v2

                    try
                    {
                        MustUseFaceProfile = info.GetBoolean("devSecUseFace"); //Version 2, v3 and v4 
                    }
                    catch
                    {
                        MustUseFaceProfile = true;
                    }

                    try
                    {

                        this.LoadingIsDoneAtFace = info.GetBoolean("dsLDAF");
                        this.EnableForWork = info.GetBoolean("dsEFW");
                    }
                    catch
                    {
                    }
                    if (SaveOutputData)
                    {
                        m_StatisticsSequence = (SequenceStatistic)info.GetValue("SequenceStat", typeof(SequenceStatistic));
                        StartedTime = info.GetDouble("StartedTime");
                        m_FinishTime = info.GetDouble("FinihedTime");

                        obj = info.GetValue("secStatHauledKilos", typeof(object));
                        StatisticTotalHauledKilos = (long[,])obj;

                        mTotalActivityCyclesDone = info.GetInt32("secTotalCyclesDone");
                        mTotalActivityCycleTimeDone = info.GetDouble("secTotalCycleTimeDone"); //Version 1, v3 and v4
                        StatisticDateStatistics = (StatisticsList)info.GetValue("secDateStat", typeof(StatisticsList));
                        StatisticWaitTimesForActivities = (InfoList)info.GetValue("secWaitTimes", typeof(InfoList));

                        statisticTotalDoneFaces = info.GetInt32("secDoneFaces");
                        statisticProducedKilosPerPeriod = (List<long[]>)info.GetValue("secProducedKilos", typeof(List<long[]>));
                        productionDistance = info.GetDouble("devSecProdDistance"); //Version 2, v3 and v4

                        try
                        {
                            CementData = (CementTypeInfo[])info.GetValue("dsCementData", typeof(CementTypeInfo[])); //Version 2
                            MaxDrillLength = info.GetDouble("dsMaxDrill"); //Version 2
                            //Added for version 2
                            StatisticPeriodicWaitTimesForActivities = (List<InfoList>)info.GetValue("StatPerWait", typeof(List<InfoList>));
                        }
                        catch
                        {
                        }


                        // In version 3 data the start activity is a plain integer and the
                        // per-period lengths are a list of doubles indexed by period. Both are
                        // converted to the current types here.
                        try
                        {
                            int actID = info.GetInt32("dsStartAct");
                            // An index of 0 or less leaves StartInfo unchanged; a positive one
                            // creates StartInfo if needed and stores the index.
                            if (actID > 0)
                            {
                                if (StartInfo == null)
                                {
                                    StartInfo = new StartState();                                   
                                }
                                StartInfo.ActivityIndex = actID;
                            }
                            List<double> doubleList = (List<double>)info.GetValue("StatPerLength", typeof(List<double>));

                            if (doubleList != null)
                            {
                                ValueInfo vi = null;
                                this.StatisticPeriodicLengthDone = new List<ValueInfo>();
                                // Each non-zero entry becomes a ValueInfo that uses its list index
                                // as the period; for example [0, 12.5, 0, 8] gives (1, 12.5) and
                                // (3, 8). An all-zero list ends as null, matching what
                                // NewStatisticsPeriod leaves when no period had any length.
                                for (int ii = 0; ii < doubleList.Count; ii++)
                                {
                                    if (doubleList[ii] != 0)
                                    {
                                        vi = new ValueInfo(ii, doubleList[ii]);
                                        this.StatisticPeriodicLengthDone.Add(vi);
                                    }
                                }
                                if (this.StatisticPeriodicLengthDone.Count == 0)
                                {
                                    this.StatisticPeriodicLengthDone = null;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    m_Area = info.GetInt32("secArea"); //Version 2, v3 and v4
                    break;
                //Added for Act Cycle Timing
                case 4:
                    m_Available = info.GetBoolean("Available");

                    UseStartDate = info.GetBoolean("UseStartDate"); //Version 1, v3
                    m_StartDate = info.GetDateTime("StartDate");
                    m_Direction = (DirectionEnum)info.GetValue("Direction", typeof(DirectionEnum));

                    m_SectionDone = info.GetBoolean("SectionDone");
                    m_StartDevelopmentID = info.GetInt32("StartDevelopmentID");
                    CurrentFaceID = info.GetInt32("CurrentFaceID");
                    lengthDone = info.GetDouble("LengthDone");
                    m_Cycle = (ActivityCycle)info.GetValue("Cycle", typeof(ActivityCycle));
                    FaceID = info.GetInt32("FaceID");
                    RockProfileID = info.GetInt32("RockProfileID");
                    m_EndDate = info.GetDateTime("EndDate"); //Version 1, v2, v3
                    UseEndDate = info.GetBoolean("UseEndDate"); //Version 1, v2

                    try
                    {
                        MustUseFaceProfile = info.GetBoolean("devSecUseFace"); //Version 2, v3 and v4 
                    }
                    catch
                    {
                        MustUseFaceProfile = true;
                    }

                    try
                    {
                        
                        this.LoadingIsDoneAtFace = info.GetBoolean("dsLDAF");
                        this.EnableForWork = info.GetBoolean("dsEFW");
                    }
                    catch
                    {
                    }
                    if (SaveOutputData)
                    {
                        m_StatisticsSequence = (SequenceStatistic)info.GetValue("SequenceStat", typeof(SequenceStatistic));
                        StartedTime = info.GetDouble("StartedTime");
                        m_FinishTime = info.GetDouble("FinihedTime");

                        obj = info.GetValue("secStatHauledKilos", typeof(object));
                        StatisticTotalHauledKilos = (long[,])obj;

                        mTotalActivityCyclesDone = info.GetInt32("secTotalCyclesDone");
                        mTotalActivityCycleTimeDone = info.GetDouble("secTotalCycleTimeDone"); //Version 1, v3 and v4
                        StatisticDateStatistics = (StatisticsList)info.GetValue("secDateStat", typeof(StatisticsList));
                        StatisticWaitTimesForActivities = (InfoList)info.GetValue("secWaitTimes", typeof(InfoList));

                        statisticTotalDoneFaces = info.GetInt32("secDoneFaces");
                        statisticProducedKilosPerPeriod = (List<long[]>)info.GetValue("secProducedKilos", typeof(List<long[]>));
                        productionDistance = info.GetDouble("devSecProdDistance"); //Version 2, v3 and v4

                        try
                        {
                            CementData = (CementTypeInfo[])info.GetValue("dsCementData", typeof(CementTypeInfo[])); //Version 2
                            MaxDrillLength = info.GetDouble("dsMaxDrill"); //Version 2
                            //Added for version 2
                            StatisticPeriodicWaitTimesForActivities = (List<InfoList>)info.GetValue("StatPerWait", typeof(List<InfoList>));
                        }
                        catch
                        {
                        }


                        // StartInfo is read after the period lengths in the same try block, so a
                        // failure on StatPerLength also leaves StartInfo unread.
                        try
                        {
                            this.StatisticPeriodicLengthDone = (List<ValueInfo>)info.GetValue("StatPerLength", typeof(List<ValueInfo>));
                            this.StartInfo = (StartState)info.GetValue("dsSI", typeof(StartState));
                        }
                        catch
                        {
                        }
                    }
                    m_Area = info.GetInt32("secArea"); //Version 2, v3 and v4
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs when a full activity cycle at the face has finished. It books the cycle count and
        /// time, advances the section by one round, and then either closes the section and passes
        /// leftovers on, or recomputes the face priority. Order matters here: the LengthDone
        /// assignment may already set SectionDone and reroute sections before the transfer below
        /// runs.
        /// </summary>
        public virtual void FaceDone()
        {
            this.statisticTotalDoneFaces++;

            double drillingLength = 0;
            this.mTotalActivityCyclesDone++;
            // StartTime4ActivityCycle must have been set when the cycle began. It is reset to -1
            // once the elapsed time is booked.
            this.mTotalActivityCycleTimeDone += Simulator.Instance.CurrentSimulationTime - this.StartTime4ActivityCycle;
            this.StartTime4ActivityCycle = -1;

            // The advance per round comes from the drilling status, or from continuous mining when
            // there is no drilling. A missing status or zero Information falls back to the
            // section's DefaultAdvanceLength when that is positive, and otherwise to the cycle
            // status default.
            ActivityStatus drill = this.ActivityStatus.FindActivity(ActivityTypeEnum.Drilling);
            if (drill == null)
            {
                drill = this.ActivityStatus.FindActivity(ActivityTypeEnum.ContinuousMining);
            }

            if (drill == null || drill.Information == 0)
            {
                if (this.DefaultAdvanceLength > 0)
                {
                    drillingLength = this.DefaultAdvanceLength;
                }
                else
                {
                    drillingLength = this.ActivityStatus.DefaultAdvanceLength;
                }
            }
            else
            {
                drillingLength = drill.Information;
            }
            // Length drilled past the end of the section. Example: Distance 100, lengthDone 97 and
            // an advance of 5 give 2. The value is clamped at 0 when the round only comes within
            // MinLengthLimit of the end without passing it.
            double DrilledAfterShaftDone = 0;
            if (this.LengthDone + drillingLength + MineLocation.MinLengthLimit > this.Distance)
            {
                DrilledAfterShaftDone = (lengthDone + drillingLength - this.Distance);
                if (DrilledAfterShaftDone < 0)
                {
                    DrilledAfterShaftDone = 0;
                }
            }

            // Goes through the LengthDone setter, which rounds, clamps to Distance, records period
            // statistics and can set SectionDone.
            this.LengthDone += drillingLength; //Will also call UpdateLengthDone of the attached demander!

            //Updating development sections distance so all sections are available to the vehicles.
            //The vehicles need that to be able to drive down to the crossings to turn back.
            DevelopmentSection otherSection = null;
            // Every other unfinished development or shaft section at the start location with a
            // started face recomputes its closest crossing. The cast relies on both section types
            // being DevelopmentSection instances.
            foreach (KeyValuePair<int, List<Section>> theList in ((BaseLocation)this.StartLoc).Sections)
            {
                for (int i = 0; i < theList.Value.Count; i++)
                {
                    if (theList.Value[i].Type == Section.SectionTypeEnum.Development ||
                        theList.Value[i].Type == Section.SectionTypeEnum.Shaft)
                    {
                        if (theList.Value[i] != this)
                        {
                            otherSection = (DevelopmentSection)theList.Value[i];
                            if (!otherSection.SectionDone && otherSection.CurrentFace != null &&
                                otherSection.CurrentFace.Started)
                            {
                                otherSection.CurrentFace.RecalculateClosestCrossing();
                            }
                        }
                    }
                }
            }

            // The 3D event carries the length added in this round and is tagged with the start
            // development ID.
            Add3DEvent(SimEvent.SimEventEnum.SecLength, (this.LengthDone > this.Distance) ? (this.Distance - this.LengthDone + drillingLength) : drillingLength, this.StartDevelopmentID);
            MineLayout ml = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
            if (this.CurrentFaceID >= 0)
            {
                Section sec = StartDevelopmentLoc.FindSection(this.CurrentFace, false, false);
                // The face's roads lengthen by the advance minus the overshoot. With the example
                // above they grow by 3, matching the distance that was actually left.
                UpdateSectionDistances(this.CurrentFace, drillingLength - DrilledAfterShaftDone);
            }

            //Now we have reached the end and it is time for transport. 
            if (this.LengthDone >= this.Distance)
            {
                if (TransferObject == null)
                {
                    TransferObject = this.GetObjectToTransferActivityStatus(ActivityStatus);
                }
                if(TransferObject != null)
                {
                    DevelopmentSection otherDev = (DevelopmentSection)TransferObject;
                    if (otherDev.CurrentFace != null)
                    {
                        otherDev.CurrentFace.AvailableInLayout = true;
                    }
                    SequenceObject lastCycle = null;
                    // When the following section's production part is shorter than the overshoot,
                    // this round finishes it too. Its StartedTime is then taken from the last
                    // sequence entry of this cycle's first activity type, and after
                    // UpdateLengthDone the sequence entries from that point on are copied to it.
                    if (otherDev.ProductionDistance < DrilledAfterShaftDone)
                    {
                        lastCycle = this.StatisticsSequence.LastIndexOf(this.Cycle[0].Type);
                        if (lastCycle != null)
                        {
                            otherDev.StartedTime = lastCycle.StartTime;
                        }
                    }
                    otherDev.UpdateLengthDone(DrilledAfterShaftDone);
                    if (otherDev.SectionDone)
                    {
                        while (lastCycle != null)
                        {
                            otherDev.StatisticsSequence.Add(lastCycle);
                            lastCycle = StatisticsSequence.GetNext();
                        }
                    }
                }
                // Clearing the face reference ends this section's link to the face.
                // CheckIfFinished follows because a completed section can be the last outstanding
                // work.
                this.CurrentFaceID = -1;
                this.CurrentFace = null; //The face will know about this through the above routine (UpdateSectionDistances),
                //so it will delete the section when unreachable                
                Simulator.Instance.CheckIfFinished();
                return;
            }
            else
            {
                //Set the new priority since the section has grown.
                CurrentFace.CalculatePriority();
            }
        }

        /// <summary>
        /// Adds two checks to the base checks. An unfinished section needs a non-empty activity
        /// cycle, and when MustUseFaceProfile is set its FaceID must be found among the face
        /// profiles. Messages are appended line by line, and any text in Error means failure.
        /// </summary>
        public override bool Verify(out string Error)
        {
            Error = "";
            if (!base.Verify(out Error))
            {
                return false;
            }

            if (!m_SectionDone)
            {
                if (Cycle == null || Cycle.Count == 0)
                {
                    Error += "No activities exist for the section!\n";
                }
                else if (MustUseFaceProfile)
                {
                    int index;
                    Simulator.Instance.FaceProfiles.FindProfile(this.FaceID, out index);
                    if (index < 0)
                    {
                        Error += "The face with ID " + this.FaceID + " is not found for section "+base.Name+"!\n";
                    }
                }
            }

            if (Error != "")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the section to its pre-simulation state. Available and SectionDone are cleared
        /// on the fields directly, which skips the setters' simulation-state checks and their side
        /// effects such as face creation or rerouting. A live face is terminated as a process and
        /// removed from the layout before its ID is cleared.
        /// </summary>
        public override void reset()
        {
            base.reset();
            m_Available = false;
            m_SectionDone = false;
            m_StartDevelopmentID = -1;
            StartDevelopmentLoc = null;
            StartedTime = -1;
            m_FinishTime = -1;
            if (CurrentFaceID >= 0)
            {
                MineLayout ml = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
                if (CurrentFace != null)
                {
                    ((CProcess)CurrentFace).terminate();
                    ml.RemoveStation(CurrentFace);
                }
                CurrentFaceID = -1;
                CurrentFace = null;
            }
            lengthDone = 0;
            mTotalActivityCyclesDone = 0;
            mTotalActivityCycleTimeDone = 0;
            // Both rows of the hauled-kilo tables are zeroed in place rather than reallocated, so
            // other holders of the same arrays also see zeros.
            StatisticTotalHauledKilos[0, 0] = StatisticTotalHauledKilos[0, 1] = StatisticTotalHauledKilos[0, 2] = 0;
            StatisticTotalHauledKilos[1, 0] = StatisticTotalHauledKilos[1, 1] = StatisticTotalHauledKilos[1, 2] = 0;
            StatisticCurrentHauledKilos[0, 0] = StatisticCurrentHauledKilos[0, 1] = StatisticCurrentHauledKilos[0, 2] = 0;
            StatisticCurrentHauledKilos[1, 0] = StatisticCurrentHauledKilos[1, 1] = StatisticCurrentHauledKilos[1, 2] = 0;
            StatisticCurrentRounds = 0;
            StatisticCurrentMeters = 0;
            StatisticDateStatistics = new StatisticsList();
            StatisticWaitTimesForActivities = null;
            statisticTotalDoneFaces = 0;
            statisticProducedKilosPerPeriod = new List<long[]>();
            StatisticCurrentProducedKilos[0] = StatisticCurrentProducedKilos[1] = 0;
            if (Cycle != null)
            {
                Cycle.reset();
            }
            if (SimEvents != null)
            {
                SimEvents.Clear();
            }
            if (StatisticPeriodicWaitTimesForActivities != null)
            {
                StatisticPeriodicWaitTimesForActivities = null;
            }
            CurrentLengthDoneForPeriod = 0;
            if (StatisticPeriodicLengthDone != null)
            {
                StatisticPeriodicLengthDone = null;
            }
        }

        /// <summary>
        /// Closes the current statistics period. Produced kilos always add one entry, null when
        /// both values are zero, so the list keeps one entry per period. Wait times and length are
        /// archived only when non-empty and are tagged with Simulator.Instance.CurrentPeriod
        /// instead.
        /// </summary>
        public override void NewStatisticsPeriod()
        {
            base.NewStatisticsPeriod();
            if (StatisticCurrentProducedKilos[0] > 0 || StatisticCurrentProducedKilos[1] > 0)
            {
                statisticProducedKilosPerPeriod.Add(new long[] { StatisticCurrentProducedKilos[0], StatisticCurrentProducedKilos[1] });
            }
            else
            {
                statisticProducedKilosPerPeriod.Add(null);
            }
            StatisticCurrentProducedKilos[0] = StatisticCurrentProducedKilos[1] = 0;

            if (StatisticWaitTimesForActivities != null && StatisticWaitTimesForActivities.Count > 0)
            {
                if (StatisticPeriodicWaitTimesForActivities == null)
                {
                    StatisticPeriodicWaitTimesForActivities = new List<InfoList>();
                }
                // The filled list itself is archived and a new one is started, so later waits
                // never change an archived period.
                StatisticWaitTimesForActivities.Period = Simulator.Instance.CurrentPeriod;
                StatisticPeriodicWaitTimesForActivities.Add(StatisticWaitTimesForActivities);
                StatisticWaitTimesForActivities = new InfoList();
            }

            if (CurrentLengthDoneForPeriod != 0)
            {
                if (StatisticPeriodicLengthDone == null)
                {
                    StatisticPeriodicLengthDone = new List<ValueInfo>();
                }
                // Example: 7.5 in period 3 stores ValueInfo(3, 7.5); a period with no progress
                // leaves no entry.
                ValueInfo vi = new ValueInfo(Simulator.Instance.CurrentPeriod, CurrentLengthDoneForPeriod);
                StatisticPeriodicLengthDone.Add(vi);
                CurrentLengthDoneForPeriod = 0;
            }
        }

        /// <summary>
        /// For configuration only: the setter throws once the simulation has left BeforeSimulation.
        /// </summary>
        public DateTime StartDate
        {
            set
            {
                if (Simulator.Instance.State != SimulatorStateEnum.BeforeSimulation)
                {
                    throw new Exception("Cannot set section start date during simulation!");
                }
                m_StartDate = value;
            }
            get
            {
                return m_StartDate;
            }
        }

        /// <summary>
        /// Setting false is allowed only before the simulation. Setting true does nothing while a
        /// face exists. Before the simulation it just sets the flag. During the simulation the flag
        /// is set only when the section is unfinished, its start date has passed or is unused, all
        /// enabling dependencies are done and a suitable end is in the layout; a face is then
        /// created at that end. If no end qualifies, the flag stays false.
        /// </summary>
        public bool Available
        {
            set
            {
                if (!value)
                {
                    if (Simulator.Instance.State != SimulatorStateEnum.BeforeSimulation)
                    {
                        throw new Exception("A section cannot be set to false during a simulation!");
                    }
                    m_Available = value;
                }
                else
                {
                    if (CurrentFaceID == -1)
                    {
                        // The wait-time list is created even when the flag ends up not being set.
                        if (StatisticWaitTimesForActivities == null)
                        {
                            StatisticWaitTimesForActivities = new InfoList();
                        }
                        if (Simulator.Instance.State == SimulatorStateEnum.BeforeSimulation)
                        {
                            m_Available = value;
                        }
                        else
                        {
                            if (!m_SectionDone)
                            {
                                // Start date in seconds from the simulation start. A start date
                                // two days after SimulationStartDate gives 172800, which is
                                // compared with CurrentSimulationTime.
                                double startDate = (StartDate - Simulator.Instance.SimulationStartDate).TotalSeconds;
                                if (!UseStartDate || startDate <= Simulator.Instance.CurrentSimulationTime)
                                {
                                    if (DependentMasterObjects == null || DependentMasterObjects.IsAllDoneForType(TriggerTypeEnum.EnableObject))
                                    {
                                        MineLayout ml = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
                                        BaseLocation start = (BaseLocation)this.StartLoc;
                                        BaseLocation end = (BaseLocation)this.EndLoc;

                                        // Any tries the start location first and then the end,
                                        // while the two fixed directions only try their own
                                        // location. The flag is set before CreateFace because
                                        // CreateFace throws when the section is not available.
                                        switch(this.m_Direction)
                                        {
                                            case DirectionEnum.Any:
                                            {
                                                if(start.AvailableInLayout)
                                                {
                                                    m_Available = value;
                                                    CreateFace(start);
                                                }
                                                else if(end.AvailableInLayout)
                                                {
                                                    m_Available = value;
                                                    CreateFace(end);
                                                }
                                                break;
                                            }
                                            case DirectionEnum.Start2End:
                                            {
                                                if(start.AvailableInLayout)
                                                {
                                                    m_Available = value;
                                                    CreateFace(start);
                                                }
                                                break;
                                            }
                                            case DirectionEnum.End2Start:
                                            {
                                                if (end.AvailableInLayout)
                                                {
                                                    m_Available = value;
                                                    CreateFace(end);
                                                }
                                                break;
                                            }
                                            default:
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            get
            {
                return m_Available;
            }
        }
        
        /// <summary>
        /// Assigning the current value does nothing, and setting false is allowed only before the
        /// simulation. Setting true finishes the section: a 3D event is raised and the finish time
        /// is stored if the section had started. Then the reached location becomes usable,
        /// dependents are told, vehicles at the face are moved to StartLoc, neighbouring sections
        /// may be rerouted and meeting status is recalculated at both ends.
        /// </summary>
        public bool SectionDone
        {
            set
            {
                if (value != m_SectionDone)
                {
                    if (!value)
                    {
                        if (Simulator.Instance.State != SimulatorStateEnum.BeforeSimulation)
                        {
                            throw new Exception("Cannot set a section to NOT done while simulation is started!");
                        }
                        m_SectionDone = value;
                    }
                    else
                    {
                        if (Simulator.Instance.Does3DEngineExist)
                        {
                            if (!m_SectionDone)
                            {
                                if (value)
                                {
                                    Add3DEvent(SimEvent.SimEventEnum.SecDone, 0, 0);
                                }
                            }
                        }
                        if (this.StartedTime >= 0)
                        {
                            this.m_FinishTime = Simulator.Instance.CurrentSimulationTime;
                        }
                        m_SectionDone = value;

                        // oldOne is the end opposite the one development started from, found by
                        // comparing StartDevelopmentID with the first connected station.
                        BaseLocation oldOne = null;
                        if (StartDevelopmentID != this.ConnectedStations[0].StationID)
                        {
                            oldOne = (BaseLocation)this.StartLoc;
                        }
                        else
                        {
                            oldOne = (BaseLocation)this.EndLoc;
                        }
                        //Does the old location lead only to this section? Then make sure a path will be found!
                        MineLayout ml = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
                        // If that end is already in the layout and the section may carry traffic,
                        // the layout is told that a new path exists. Otherwise the end is marked
                        // available in the layout.
                        if (oldOne.AvailableInLayout && CanBeUsedForTransport)
                        {
                            ml.NewPathHasBecomeAvailable();
                        }

                        else
                        {
                            oldOne.AvailableInLayout = true;
                        }

                        CheckDependentObjects(TriggerOnEnum.ObjectDone);
                        if (this.CurrentFace != null)
                        {
                            CurrentFace.State = BaseLocation.LocationStateEnum.Done;
                            // Vehicles still at the face are transferred to the section's
                            // StartLoc, since the face has just been put in the Done state.
                            ArrayList vehs = Simulator.Instance.Vehicles.GetVehiclesAtLocation(CurrentFace);
                            if (vehs != null)
                            {
                                for (int i = 0; i < vehs.Count; i++)
                                {
                                    ((MineVehicle)vehs[i]).Transfer((BaseLocation)this.StartLoc);
                                }
                            }
                            
                        }
                        // Rerouting needs the start location, so it is skipped when development
                        // never started and StartDevelopmentID is still -1.
                        if (this.StartDevelopmentID >= 0 && CanBeUsedForTransport)
                        {
                            this.RecalculateSections(this.StartDevelopmentLoc, oldOne);
                        }
                        ((BaseLocation)this.StartLoc).CalculateMeetingStatus(true);
                        ((BaseLocation)this.EndLoc).CalculateMeetingStatus(true);
                    }
                }
            }
            get
            {
                return m_SectionDone;
            }
        }
        
        /// <summary>
        /// Changing the direction is allowed only before the simulation.
        /// </summary>
        public DirectionEnum Direction
        {
            set
            {
                if (Simulator.Instance.State != SimulatorStateEnum.BeforeSimulation)
                {
                    throw new Exception("The development direction cannot be set during simulation!");
                }
                m_Direction = value;
            }
            get
            {
                return m_Direction;
            }
        }

        /// <summary>
        /// The setter computes the difference from the old length before rounding to two decimals.
        /// When the new length comes within MinLengthLimit of Distance, it is clamped, the
        /// overshoot is taken off the added amount and SectionDone is set, which can trigger
        /// rerouting. Example: going from 97 to 102 on a section 100 long adds 5, clamps to 100 and
        /// records 3. Only positive additions reach the period and current-meter statistics, so
        /// lowering the length subtracts nothing.
        /// </summary>
        public double LengthDone
        {
            set
            {
                double lengthAdded = (value - lengthDone);
                lengthDone = System.Math.Round(value, 2);
                if (lengthDone + MineLocation.MinLengthLimit >= this.Distance)
                {
                    lengthAdded -= (lengthDone - this.Distance);
                    lengthDone = this.Distance;
                    SectionDone = true;
                }
                if (lengthAdded > 0)
                {
                    CurrentLengthDoneForPeriod += lengthAdded;

                    this.StatisticCurrentMeters += lengthAdded;
                }
            }
            // With no production distance the getter reports the full Distance, so such a section
            // reads as fully developed.
            get
            {
                if (productionDistance == 0)
                {
                    return Distance;
                }
                return lengthDone;
            }
        }

        /// <summary>
        /// The production part is the last productionDistance of the section. Example: Distance 100
        /// and productionDistance 40 give an offset of 60, so setting 10 stores lengthDone 70 and
        /// the getter returns 70 - 60 = 10. The setter writes lengthDone directly, with no
        /// rounding, completion check or statistics. The getter reports 0 while nothing is done and
        /// Distance when there is no production distance.
        /// </summary>
        public double ProductionLengthDone
        {
            set
            {
                double start = Distance - productionDistance;
                if (value > productionDistance)
                {
                    throw new Exception("Cannot set greater production length done than is available!");
                }
                lengthDone = value + start;

            }
            get
            {
                if (productionDistance == 0)
                {
                    return Distance;
                }
                if (lengthDone == 0)
                {
                    return 0;
                }
                return (lengthDone - (Distance - productionDistance));

            }
        }


        /// <summary>
        /// The cycle can be changed only before the simulation; CreateActivityStatus and
        /// TransferStatus build the face's activity status from it.
        /// </summary>
        public ActivityCycle Cycle
        {
            set
            {
                if (Simulator.Instance.State != SimulatorStateEnum.BeforeSimulation)
                {
                    throw new Exception("Cannot change activity cycle during simulation for a section!");
                }
                m_Cycle = value;
            }
            get
            {
                return m_Cycle;
            }
        }

        public SequenceStatistic StatisticsSequence
        {
            get
            {
                return m_StatisticsSequence;
            }
        }

        /// <summary>
        /// DateTime.MinValue clears the end date and skips the ordering check. Otherwise, when a
        /// start date is in use, the end must be strictly after it.
        /// </summary>
        public DateTime EndDate
        {
            set
            {
                if (UseStartDate && value != DateTime.MinValue && value <= m_StartDate)
                {
                    throw new Exception("Developer end date must be later than its start date!");
                }
                m_EndDate = value;
            }
            get
            {
                return m_EndDate;
            }
        }

        public int StartDevelopmentID
        {
            get
            {
                return m_StartDevelopmentID; ;
            }
        }

        public double FinishTime
        {
            get
            {
                return m_FinishTime;
            }
        }

        public int UserPriority
        {
            set
            {
                m_UserPriority = value;
            }
            get
            {
                return m_UserPriority;
            }
        }

        public int Area
        {
            set
            {
                m_Area = value;
            }
            get
            {
                return m_Area;
            }
        }

        public int TotalActivityCyclesDone
        {
            get
            {
                return this.mTotalActivityCyclesDone;
            }
        }

        public double TotalActivityCycleTimeDone
        {
            get
            {
                return this.mTotalActivityCycleTimeDone;
            }
        }

        public int StatisticTotalDoneFaces
        {
            get
            {
                return statisticTotalDoneFaces;
            }
        }

        /// <summary>
        /// Length of the production part at the end of the section. A value of 0 makes LengthDone
        /// and ProductionLengthDone report the full Distance.
        /// </summary>
        private double productionDistance = 0;

        public double ProductionDistance
        {
            get
            {
                return productionDistance;
            }
            set
            {
                // Rounded to two decimals before the range check, so 100.004 on a section 100 long
                // is accepted as 100.
                value = System.Math.Round(value, 2);
                if (value < 0 || value > this.Distance)
                {
                    throw new Exception("Production distance cannot be below 0 or longer than the total distance " +
                        "of a section!");
                }
                this.productionDistance = value;
            }
        }

        /// <summary>
        /// Searches CementData in order for CurrentCementTypeID and returns that entry's
        /// LitresPerMeter. Without data or without a match it returns 0.
        /// </summary>
        public int CementAmountPerMeterForCurrentCement
        {
            get
            {
                if (this.CementData != null)
                {
                    //Find matching cement id
                    int index = 0;
                    while (index < this.CementData.Length &&
                        this.CementData[index].CementID != this.CurrentCementTypeID) index++;

                    if (index < this.CementData.Length)
                    {
                        return this.CementData[index].LitresPerMeter;
                    }     
                }
                return 0;
            }
        }

        public List<long[]> StatisticProducedKilosPerPeriod
        {
            get
            {
                return statisticProducedKilosPerPeriod;
            }
        }

        /// <summary>
        /// Section that receives the overshoot length when this one completes. FaceDone fills it on
        /// first need if it is still null.
        /// </summary>
        public ITransferActivity TransferObject
        {
            get
            {
                return transferObject;
            }
            set
            {
                transferObject = value;
            }
        }

        /// <summary>
        /// True only when development started from StartLoc. A start ID of 0 or -1 counts as not
        /// started.
        /// </summary>
        public bool StatisticsDevelopmentFromStartToEnd
        {
            get
            {
                if (m_StartDevelopmentID > 0 && this.StartLoc.ID == m_StartDevelopmentID)
                {
                    return true;
                }
                return false;
            }
        }

        public DevelopmentLocation GetCurrentFace()
        {
            return this.CurrentFace;
        }
        
        #region private methods
        /// <summary>
        /// Opens a face for this section at fromLocation. It returns silently when the section is
        /// disabled for work, and throws when the section is unavailable, already done, or
        /// fromLocation is not in the layout. If the length is already within MinLengthLimit of
        /// Distance, the section is recorded as started and marked done without a face. Otherwise a
        /// DevelopmentLocation is built, added to the layout, joined to fromLocation by a section
        /// of the developed length, and activated.
        /// </summary>
        protected virtual void CreateFace(BaseLocation fromLocation)
        {
            if (!this.EnableForWork)
            {
                return;
            }

            if (!m_Available)
            {
                throw new Exception("A section face cannot be created when the section isn't available!");
            }
            if (m_SectionDone)
            {
                throw new Exception("A section face cannot be created when the section is already done!");
            }

            MineLayout ml = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
            BaseLocation starting = fromLocation;
            if (!starting.AvailableInLayout)
            {
                throw new Exception("Cannot start development when the start location isn't available!");
            }

            // With productionDistance 0 this reads the full Distance, so such a section takes the
            // completion branch.
            double lastLengthDone = this.LengthDone;
            
            //Check if this length is done already. Then the section is done and there is nothing else to do!
            if (lastLengthDone >= this.Distance - MineLocation.MinLengthLimit)
            {
                if (Simulator.Instance.Does3DEngineExist)
                {
                    Add3DEvent(SimEvent.SimEventEnum.SecStart, 0, fromLocation.ID);
                }
                this.m_StartDevelopmentID = fromLocation.ID;
                this.StartDevelopmentLoc = fromLocation;
                CheckDependentObjects(TriggerOnEnum.ObjectStarted);
                // Marking the section done here runs the SectionDone side effects, including
                // rerouting from fromLocation, before any leftover face is removed.
                this.SectionDone = true;
                //Should remove the crossing that might have been added.
                if (this.CurrentFaceID >= 0)
                {
                    //Removed all sections connected to the current face, since they CAN be
                    //"half"-valid sections that has been created between stations that are also valid. This will
                    //confuse the vehicles, which will find the half-sections when they need transport.
                    foreach (KeyValuePair<int, List<Section>> sections in this.CurrentFace.Sections)
                    {
                        for (int i = 0; i < sections.Value.Count; i++)
                        {
                            // The face's sections are deleted before the face station itself is
                            // removed from the layout.
                            ml.DeleteSection(sections.Value[i]);
                        }
                    }

                    ml.RemoveStation(CurrentFace);
                    this.CurrentFaceID = -1;
                    this.CurrentFace = null;
                }
            }
            else
            {
                // Reassigning through the setter rounds lengthDone to two decimals. The added
                // amount is zero, so statistics are not touched.
                this.LengthDone = lastLengthDone;

                if (this.CurrentFaceID >= 0)
                {
                    return; //Not allowed to start production on another locoation
                }

                this.StartTime4ActivityCycle = Simulator.Instance.CurrentSimulationTime;
                this.m_StartDevelopmentID = fromLocation.ID;
                this.StartDevelopmentLoc = fromLocation;

                if (Simulator.Instance.Does3DEngineExist)
                {
                    Add3DEvent(SimEvent.SimEventEnum.SecStart, 0, fromLocation.ID);
                    if (this.LengthDone > 0)
                    {
                        Add3DEvent(SimEvent.SimEventEnum.SecLength, this.LengthDone, this.StartDevelopmentID);
                    }
                }
                if (this.ActivityStatus == null)
                {
                    this.ActivityStatus = CreateActivityStatus();
                }

                // For each of the four LTInfo entries whose transport method is Truck, one slave
                // vehicle is requested. The first index is passed through unchanged, and the
                // second selects ore for 0 and waste for 1.
                ActivityStatus lt = this.ActivityStatus.FindActivity(ActivityTypeEnum.LoadingTransport);
                if (lt != null)
                {
                    if (lt.TheActivity.LTInfo[0, 0].TransportMethod == TransportMethodEnum.Truck)
                    {
                        lt.SetSlaveVehiclesNeeded(0, 1, RockTypeEnum.Ore);
                    }
                    if (lt.TheActivity.LTInfo[0, 1].TransportMethod == TransportMethodEnum.Truck)
                    {
                        lt.SetSlaveVehiclesNeeded(0, 1, RockTypeEnum.Waste);
                    }
                    if (lt.TheActivity.LTInfo[1, 0].TransportMethod == TransportMethodEnum.Truck)
                    {
                        lt.SetSlaveVehiclesNeeded(1, 1, RockTypeEnum.Ore);
                    }
                    if (lt.TheActivity.LTInfo[1, 1].TransportMethod == TransportMethodEnum.Truck)
                    {
                        lt.SetSlaveVehiclesNeeded(1, 1, RockTypeEnum.Waste);
                    }
                }


                // The face takes over the start delay, area, user priority, loading-at-face flag
                // and planned unavailable periods, and is set to load until empty.
                DevelopmentLocation dl = CreateDevelopmentLocation();
                CurrentFace = dl;
                CurrentFaceID = dl.ID;
                dl.StartDelayInSeconds = this.StartDelayInSeconds;
                dl.Area = this.Area;
                dl.UserPriority = this.UserPriority;
                dl.LoadUntilEmpty = true;
                dl.LoadingIsDoneAtLocation = this.LoadingIsDoneAtFace;
                dl.PlannedPeriodsNotAvailable = this.PlannedPeriodsNotAvailable;

                ml.AddStation(dl);
                CheckDependentObjects(TriggerOnEnum.ObjectStarted);
                // The connecting section from fromLocation to the face gets the length already
                // developed, so a resumed section starts with the matching travel distance. It
                // also copies this section's speed limits, lanes and rolling resistance.
                Section sec = ml.CreateSection(fromLocation, dl, this.lengthDone);
                sec.SpeedLimitUp = this.SpeedLimitUp;
                sec.SpeedLimitDown = this.SpeedLimitDown;
                sec.DoubleLanes = this.DoubleLanes;
                sec.RollingResistance = this.RollingResistance;
                dl.CalculatePriority();
                dl.CurrentActivityStatus = dl.ActivityCycleStatus.FindActivity(ActivityTypeEnum.LoadingTransport);
                dl.CurrentActivityStatus = null;
                // A configured StartInfo is shared with the face by reference. The face is
                // activated only after all its settings are in place.
                if (this.StartInfo != null)
                {
                    dl.StartInfo = this.StartInfo;
                }
                dl.Activate();
            }
        }
        
        /// <summary>
        /// Reroutes the sections at oldLoc after this section has opened a link between oldLoc and
        /// newLoc. Sections whose route passes newLoc are shortened. Other sections are moved so
        /// that their oldLoc end attaches to newLoc, or, when oldLoc keeps its connections, a copy
        /// is moved instead. Development or shaft sections involved are replaced by plain sections,
        /// and longer duplicates are deleted afterwards. Sections touching the current face are
        /// left alone, and any exception ends the pass quietly.
        /// </summary>
        private void RecalculateSections(BaseLocation oldLoc, BaseLocation newLoc)
        {
            MineLayout ml = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
            Dictionary<int, List<Section>> sections = oldLoc.Sections;
            Section mySec = null;
            bool oldHasSection = false, newHasSection = false;

            // ShallLocationHaveSection is asked for both ends. The answers decide whether copies
            // are made at oldLoc and whether moved sections are kept at newLoc.
            for (int j = 0; j < 2; j++)
            {
                BaseLocation loc;
                if (j == 0)
                {
                    loc = oldLoc;
                }
                else
                {
                    loc = newLoc;
                }
                if (ml.ShallLocationHaveSection(loc))
                {
                    if (loc.ID == oldLoc.ID)
                    {
                        oldHasSection = true;
                    }
                    else
                    {
                        newHasSection = true;
                    }
                }
            }

            // mySec is the direct link between the two locations. The loop skips it and uses its
            // length as the length to beat.
            mySec = oldLoc.FindSection(newLoc, true, false);
            if (oldLoc.Sections != null)
            {
                int otherStationID = -1;
                Section sec=null;
                BaseLocation otherLocation = null;
                BaseLocation[] mylocs;

                try
                {
                    foreach (KeyValuePair<int, List<Section>> sections2 in sections)
                    {
                        for (int i = 0; i < sections2.Value.Count; i++)
                        {
                            if (mySec == sections2.Value[i])
                            {
                                continue;
                            }

                            sec = sections2.Value[i];

                            if (CurrentFaceID != sec.ConnectedStations[0].StationID && CurrentFaceID != sec.ConnectedStations[1].StationID)
                            {
                                // If a route already passes newLoc and its length between the two
                                // locations exceeds the direct link, the route steps strictly
                                // between them are removed. Example: a route old, A, B, new, C
                                // measuring 80 against a direct link of 50 loses A and B.
                                if (sec.Route != null && sec.Route.IsLocationInRoute(newLoc.ID))
                                {
                                    double totSecLength = sec.GetTotalLength(oldLoc, newLoc);
                                    if (totSecLength > mySec.Distance)
                                    {
                                        mylocs = sec.Route.GetLocations();
                                        int ix1, ix2;
                                        sec.GetIndexesForLocations(oldLoc.ID, newLoc.ID, out ix1, out ix2);
                                        for (int j = ix1 + 1; j < ix2; j++)
                                        {
                                            sec.RemoveRouteStep(mylocs[j], true);
                                        }
                                    }
                                }
                                // True when the section does not run exactly between oldLoc and
                                // newLoc, meaning at least one of its ends is some other location.
                                if (sec.StartLoc.ID != oldLoc.ID && sec.StartLoc.ID != newLoc.ID
                                    ||
                                    sec.EndLoc.ID != oldLoc.ID && sec.EndLoc.ID != newLoc.ID
                                    )
                                {
                                    // When oldLoc keeps its own sections, or the section has no
                                    // route, the original stays and a copy is rerouted. A
                                    // development or shaft section becomes a plain section, or
                                    // nothing if newLoc gets no sections. Other sections are
                                    // cloned with a new ID, made plain if needed, and added to the
                                    // layout.
                                    if(oldHasSection ||
                                        sections2.Value[i].Route==null
                                        )
                                    {
                                        if (sec.Type == Section.SectionTypeEnum.Development || sec.Type == Section.SectionTypeEnum.Shaft)
                                        {
                                            if (newHasSection)
                                            {
                                                DevelopmentSection dev = (DevelopmentSection)sec;
                                                sec = dev.CreateNormalSectionFromThis();
                                                ml.AddSection(sec);
                                            }
                                            else
                                            {
                                                sec = null;
                                            }
                                        }
                                        else
                                        {
                                            Section tmpSec = sec.Clone();
                                            tmpSec.StartLoc = sec.StartLoc;
                                            tmpSec.EndLoc = sec.EndLoc;
                                            sec = tmpSec;
                                            sec.GenerateNewID();
                                            if (sec.Type == Section.SectionTypeEnum.Development ||
                                                sec.Type == Section.SectionTypeEnum.Shaft)
                                            {
                                                sec = ((DevelopmentSection)sec).CreateNormalSectionFromThis();
                                            }
                                            ml.AddSection(sec);
                                        }
                                    }
                                }
                                // If newLoc should hold no sections, the working section is
                                // deleted unless MustExist is set, and the duplicate check below
                                // is skipped.
                                if (!newHasSection)
                                {
                                    if (sec != null && !sec.MustExist)
                                    {
                                        ml.DeleteSection(sec);
                                    }
                                    sec = null;
                                }
                                else
                                {
                                    // The end at oldLoc is reconnected to newLoc. A route that
                                    // already contains newLoc drops that step. Otherwise oldLoc is
                                    // added as a route step, using the route's last location as
                                    // the reference unless there is no route or the unchanged end
                                    // is the second connected station. The length is recalculated
                                    // in both cases.
                                    if (sec.Route != null && sec.Route.IsLocationInRoute(newLoc.ID))
                                    {
                                        sec.RemoveRouteStep(newLoc, false);
                                        if (sec.ConnectedStations[0].StationID == oldLoc.ID)
                                        {
                                            otherStationID = sec.ConnectedStations[1].StationID;
                                            sec.ChangeConnectedLocation((BaseLocation)sec.StartLoc, newLoc);
                                        }
                                        else
                                        {
                                            otherStationID = sec.ConnectedStations[0].StationID;
                                            sec.ChangeConnectedLocation((BaseLocation)sec.EndLoc, newLoc);
                                        }
                                        sec.CalculateNewLength();
                                    }
                                    else
                                    {
                                        if (sec.ConnectedStations[0].StationID == oldLoc.ID)
                                        {
                                            otherStationID = sec.ConnectedStations[1].StationID;
                                            sec.ChangeConnectedLocation((BaseLocation)sec.StartLoc, newLoc);
                                        }
                                        else
                                        {
                                            otherStationID = sec.ConnectedStations[0].StationID;
                                            sec.ChangeConnectedLocation((BaseLocation)sec.EndLoc, newLoc);
                                        }

                                        if (sec.Route == null)
                                        {
                                            otherLocation = null;
                                        }
                                        else
                                        {
                                            mylocs = sec.Route.GetLocations();
                                            if (otherStationID == sec.ConnectedStations[1].StationID)
                                            {
                                                otherLocation = null;
                                            }
                                            else
                                            {
                                                otherLocation = mylocs[mylocs.Length - 1];
                                            }
                                        }

                                        // The shared NewlyAddedSections list is cleared right
                                        // before AddRouteStep, here and in
                                        // CreateNormalSectionFromThis.
                                        Section.NewlyAddedSections.Clear();
                                        sec.AddRouteStep(oldLoc, otherLocation);
                                        sec.CalculateNewLength();
                                    }
                                    // A routed development or shaft section is deleted and
                                    // replaced by a plain Section built from it.
                                    if (sec.Type == Section.SectionTypeEnum.Development || sec.Type == Section.SectionTypeEnum.Shaft)
                                    {
                                        if (sec.Route != null)
                                        {
                                            ml.DeleteSection(sec);
                                            DevelopmentSection dev = (DevelopmentSection)sec;
                                            sec = dev.CreateNormalSectionFromThis();
                                            ml.AddSection(sec);
                                        }
                                    }
                                }
                                if (sec != null)
                                {
                                    //Search for any other possibility here, check if this section is already handling the
                                    //needed route, if so, remove this section and use the other one instead.
                                    ArrayList mylist = ml.FindSections(otherStationID, newLoc.ID);
                                    for (int j = 0; mylist!=null && j < mylist.Count; j++)
                                    {
                                        if (mylist[j] != sec &&
                                            ((Section)mylist[j]).Route != null &&
                                            Math.Round(((Section)mylist[j]).GetTotalLength(), 4) > Math.Round(sec.GetTotalLength(), 4)
                                            )
                                        {
                                            ml.DeleteSection((Section)mylist[j]);
                                            mylist.RemoveAt(j);
                                            j--;
                                        }
                                    }
                                    if (mylist != null && mylist.Count > 1)
                                    {
                                        ml.DeleteSection(sec);
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Records an event for the 3D view, only when a 3D engine exists. The event carries this
        /// section's ID, Data and Data2, and stays in SimEvents until GetUpdateEvents collects it.
        /// </summary>
        private void Add3DEvent(SimEvent.SimEventEnum Event, double data, int data2)
        {
            if(Simulator.Instance.Does3DEngineExist)
            {
                SimEvent mySimEvent = null;

                int i = 0;
                for (; i < SimEvents.Count; i++)
                {
                    mySimEvent = (SimEvent)SimEvents[i];
                    if(mySimEvent.Event==Event)
                    {
                        i=SimEvents.Count;
                    }
                }

                if(i>=SimEvents.Count)
                {
                    mySimEvent = new SimEvent(SimEvent.EventTypeEnum.Section, Event, ID);
                    SimEvents.Add(mySimEvent);
                }

                mySimEvent.Data = data;
                mySimEvent.Data2 = data2;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Finds an unfinished, unstarted development or shaft section at the far end of this one
        /// that could become available there. Returns null when this section has not started,
        /// meaning StartDevelopmentID is 0 or less. The first candidate in dictionary order wins,
        /// except that when both sections have a rock profile ID above 0 their rock types must
        /// match.
        /// </summary>
        public DevelopmentSection GetNextSection()
        {
            if (this.StartDevelopmentID <= 0)
            {
                return null;
            }

            // The far end is whichever location is not the one development started from.
            BaseLocation endLoc = (BaseLocation)this.StartLoc;
            if (this.ConnectedStations[0].StationID == this.StartDevelopmentID)
            {
                endLoc = (BaseLocation)this.EndLoc;
            }

            DevelopmentSection otherSection = null;
            RockProfile newProfile = null;
            RockProfile oldProfile = null;
            int index;

            if (this.RockProfileID > 0)
            {
                oldProfile = Simulator.Instance.RockProfiles.FindProfile(this.RockProfileID, out index);
            }

            foreach (KeyValuePair<int, List<Section>> theList in endLoc.Sections)
            {
                for (int i = 0; i < theList.Value.Count; i++)
                {
                    if (theList.Value[i].Type == Section.SectionTypeEnum.Development ||
                        theList.Value[i].Type == Section.SectionTypeEnum.Shaft)
                    {
                        if (theList.Value[i] != this)
                        {
                            otherSection = (DevelopmentSection)theList.Value[i];
                            // CanSectionBeAvailable is told to treat endLoc as available, since
                            // endLoc becomes reachable once this section finishes.
                            if (otherSection.CanSectionBeAvailable(endLoc) && !otherSection.SectionDone)
                            {
                                if (otherSection.CurrentFace == null ||
                                    !otherSection.CurrentFace.Started)
                                {
                                    if (oldProfile == null)
                                    {
                                        return otherSection;
                                    }
                                    else if (otherSection.RockProfileID <= 0)
                                    {
                                        return otherSection;
                                    }
                                    else 
                                    {
                                        newProfile = Simulator.Instance.RockProfiles.FindProfile(otherSection.RockProfileID, out index);
                                        if (oldProfile.Rocktype == newProfile.Rocktype)
                                        {
                                            return otherSection;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Answers whether the section is, or could now become, available, without changing it.
        /// Sections that are done or already available always qualify. Otherwise a start date in
        /// use must have passed, counted as simulation start plus elapsed seconds, and all enabling
        /// dependencies must be done. In addition, a location allowed by Direction must be in the
        /// layout or be treatAsAvailable; Any accepts either end.
        /// </summary>
        public bool CanSectionBeAvailable(BaseLocation treatAsAvailable)
        {
            if (!this.m_SectionDone && !this.m_Available)
            {
                //If the start focus of this section is not done AND the activity of this
                //isn't running, then it is updated here. It will become available to a
                //vehicle when it needs to turn back.
                {
                    if (this.UseStartDate)
                    {
                        if (Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime) < this.m_StartDate)
                        {
                            return false;
                        }
                    }
                    if (this.DependentMasterObjects != null &&
                        !this.DependentMasterObjects.IsAllDoneForType(TriggerTypeEnum.EnableObject))
                    {
                        return false;
                    }
                    MineLayout ml = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
                    BaseLocation tempLoc=null;
                    if (this.Direction == DirectionEnum.Any)
                    {
                        tempLoc = (BaseLocation)this.StartLoc;
                        if (tempLoc.AvailableInLayout ||
                            tempLoc == treatAsAvailable)
                        {
                            return true;
                        }
                        tempLoc = (BaseLocation)this.EndLoc;
                        if (tempLoc.AvailableInLayout ||
                            tempLoc == treatAsAvailable)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (this.Direction == DirectionEnum.Start2End)
                        {
                            tempLoc = (BaseLocation)this.StartLoc;
                        }
                        else if (this.Direction == DirectionEnum.End2Start)
                        {
                            tempLoc = (BaseLocation)this.EndLoc;
                        }
                        if (tempLoc.AvailableInLayout ||
                            tempLoc == treatAsAvailable)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only while an unfinished section with a start date is still waiting for it,
        /// compared with the simulation start date. Unmet enabling dependencies return false at
        /// once. Otherwise it returns false and may first set Available to true as a side effect,
        /// which can create the face. This happens when the location chosen by Direction (the end
        /// location for Any) has exactly one section without a route, or when another routeless
        /// section there is plain or a finished development.
        /// </summary>
        public bool MustWaitUntilStart()
        {
            if (!SectionDone)
            {
                //If the start focus of this section is not done AND the activity of this
                //isn't running, then it is updated here. It will become available to a
                //vehicle when it needs to turn back.
                if (this.UseStartDate && Simulator.Instance.SimulationStartDate < this.StartDate)
                {
                    return true;
                }
                if (this.DependentMasterObjects != null &&
                    !this.DependentMasterObjects.IsAllDoneForType(TriggerTypeEnum.EnableObject))
                {
                    return false;
                }
                Dictionary<int, List<Section>> sectionsToChange = null;
                MineLayout ml = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
                bool runAgain = false;
                switch (this.Direction)
                {
                    case DirectionEnum.Start2End:
                        sectionsToChange = ((BaseLocation)this.StartLoc).Sections;
                        break;
                    case DirectionEnum.End2Start:
                        sectionsToChange = ((BaseLocation)this.EndLoc).Sections;
                        break;
                    case DirectionEnum.Any:
                        sectionsToChange = ((BaseLocation)this.EndLoc).Sections;
                        break;
                }
                bool tmpRunAgain = true;
                int count = 0;
                while (!runAgain)
                {
                    count = 0;
                    foreach (KeyValuePair<int, List<Section>> theSections in sectionsToChange)
                    {
                        for (int i = 0; i < theSections.Value.Count; i++)
                        {
                            if (theSections.Value[i].Route == null)
                            {
                                count++;
                            }
                        }
                    }
                    if (count == 1)
                    {
                        this.Available = true;
                    }
                    else
                    {
                        foreach (KeyValuePair<int, List<Section>> theSections in sectionsToChange)
                        {
                            for (int i = 0; i < theSections.Value.Count; i++)
                            {
                                if (theSections.Value[i] != this && theSections.Value[i].Route == null)
                                {
                                    if ((!(theSections.Value[i] is DevelopmentSection)) ||
                                        ((DevelopmentSection)theSections.Value[i]).SectionDone)
                                    {
                                        this.Available = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (tmpRunAgain && !this.Available && this.Direction == DirectionEnum.Any)
                    {
                        sectionsToChange = ((BaseLocation)this.EndLoc).Sections;
                    }
                    else
                    {
                        runAgain = true;
                    }
                    tmpRunAgain = false;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds lengthIncrease to the Distance of every section at loc. FaceDone passes the face,
        /// so the roads to the face grow by the round's advance. No bound is applied, so a negative
        /// value shortens them.
        /// </summary>
        public void UpdateSectionDistances(BaseLocation loc, double lengthIncrease)
        {
            Section sec;
            foreach (KeyValuePair<int, List<Section>> theList in loc.Sections)
            {
                for (int i = 0; i < theList.Value.Count; i++)
                {
                    sec = theList.Value[i];
                    sec.Distance += lengthIncrease;
                }
            }
        }

        /// <summary>
        /// When an enabling dependency completes and all enabling dependencies are done, the
        /// section is made available; during a simulation the Available setter then creates its
        /// face.
        /// </summary>
        public override void DependentMasterDone(IDependentMaster master, TriggerOnEnum trigger, TriggerTypeEnum triggerType)
        {
            base.DependentMasterDone(master, trigger, triggerType);

            switch (triggerType)
            {
                case TriggerTypeEnum.EnableObject:
                    {
                        if (DependentMasterObjects.IsAllDoneForType(triggerType))
                        {
                            Available = true;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Chooses the section at the far end that should inherit this section's activity progress.
        /// It first finds the longest distance still needed before any periodic activity falls due.
        /// It then prefers sections with the same activity cycle whose own length, or whose
        /// available development length, covers that distance, and takes the longest. If none
        /// qualifies, it falls back to a same-cycle section, or else to the one with the most
        /// remaining size. Returns null when the far end has a single dictionary entry or no
        /// candidate exists.
        /// </summary>
        public ITransferActivity GetObjectToTransferActivityStatus(ActivityCycleStatus actCycle)
        {
            Dictionary<int, List<Section>> theDictSec = null;
            int index;
            BaseLocation otherLoc = null;
            if (this.StartDevelopmentID == this.ConnectedStations[0].StationID)
            {
                otherLoc = (BaseLocation)this.EndLoc;
                theDictSec = ((BaseLocation)this.EndLoc).Sections;
            }
            else
            {
                otherLoc = (BaseLocation)this.StartLoc;
                theDictSec = ((BaseLocation)this.StartLoc).Sections;
            }
            if (theDictSec.Count == 1)
            {
                return null;
            }

            //Find maximum distance we must always have between this section and the new starting place.
            double maxDist = 0;
            double currentDist = 0;

            ActivityStatus act = null;
            // Only activities that repeat over more than one unit and are already part-way through
            // count. Meter types give the remaining meters minus MinMetersFromFace; for example
            // interval 30, current 10 and minimum 5 give 15. Round types give the remaining rounds
            // times the default advance; for example interval 4, current 1 and a 5 advance give
            // 15.
            for (index = 0; index < actCycle.Count; index++)
            {
                if (actCycle[index].TheActivity.Interval > 1)
                {
                    act = actCycle[index];

                    if (act.CurrentInterval > 0)
                    {
                        switch (act.TheActivity.IntervalType)
                        {
                            case Activity.IntervalTypeEnum.Meter:
                            case Activity.IntervalTypeEnum.MeterWithProbability:
                                {
                                    currentDist = act.TheActivity.Interval - act.CurrentInterval - act.TheActivity.MinMetersFromFace;
                                    break;
                                }
                            case Activity.IntervalTypeEnum.Round:
                            case Activity.IntervalTypeEnum.RoundWithProbability:
                                {
                                    currentDist = (act.TheActivity.Interval - act.CurrentInterval) * this.ActivityStatus.DefaultAdvanceLength;
                                    break;
                                }
                            case Activity.IntervalTypeEnum.RoundProbability:
                                {
                                    currentDist = (act.TheActivity.Interval - act.CurrentInterval) * this.ActivityStatus.DefaultAdvanceLength;
                                    break;
                                }
                        }

                        if (currentDist > maxDist)
                        {
                            maxDist = currentDist;
                        }
                    }
                }
            }

            DevelopmentSection afterSection = null;
            double afterRemainingSize = 0;
            int res;
            // Candidates are unfinished, unstarted sections of this section's type at the far end.
            List<DevelopmentSection> mylist = this.GetDevelopmentSectionsAfterThis(otherLoc);
            if (mylist.Count > 0)
            {
                List<DevelopmentSection> listAfter = new List<DevelopmentSection>(5);
                List<double> listAfterLength = new List<double>(5);
                bool isNot = false;
                double remainingSize = 0;
                for (res = 0; res < mylist.Count; res++)
                {
                    isNot = false;
                    // A same-cycle section qualifies when its own Distance, or the layout's
                    // available development length, reaches maxDist. The length recorded is the
                    // one that qualified.
                    if (mylist[res].Cycle.ID == this.Cycle.ID)
                    {
                        if (mylist[res].Distance >= maxDist)
                        {
                            remainingSize = mylist[res].Distance;
                            listAfter.Add(mylist[res]);
                            listAfterLength.Add(mylist[res].Distance);
                        }
                        else
                        {
                            remainingSize = ((MineLayout)CBaseLayoutCollection.Instance.CurrentLayout).
                                GetTotalAvailableDevelopmentLength(this, otherLoc, maxDist);
                            if (remainingSize >= maxDist)
                            {
                                listAfter.Add(mylist[res]);
                                listAfterLength.Add(remainingSize);
                            }
                            else
                            {
                                isNot = true;
                            }
                        }
                    }
                    else
                    {
                        isNot = true;
                    }
                    // Fallback candidates are tracked only while no section has qualified. A
                    // same-cycle candidate replaces a different-cycle one, and between candidates
                    // of equal cycle status the larger remaining size wins.
                    if (isNot && listAfter.Count == 0)
                    {
                        if (mylist[res].Cycle.ID != this.Cycle.ID)
                        {
                            if (mylist[res].Distance >= maxDist)
                            {
                                remainingSize = mylist[res].Distance;
                            }
                            else
                            {
                                remainingSize = ((MineLayout)CBaseLayoutCollection.Instance.CurrentLayout).
                                    GetTotalAvailableDevelopmentLength(this, otherLoc, maxDist);
                            }
                        }

                        if (afterSection == null)
                        {
                            afterSection = mylist[res];
                            afterRemainingSize = remainingSize;
                        }
                        else
                        {
                            //Try getting a section with equal production cycle
                            if (afterSection.Cycle.ID == this.Cycle.ID)
                            {
                                if (mylist[res].Cycle.ID == this.Cycle.ID && remainingSize > afterRemainingSize)
                                {
                                    afterSection = mylist[res];
                                    afterRemainingSize = remainingSize;
                                }
                            }
                            else if (mylist[res].Cycle.ID == this.Cycle.ID)
                            {
                                afterSection = mylist[res];
                                afterRemainingSize = remainingSize;
                            }
                            else if (remainingSize > afterRemainingSize)
                            {
                                afterSection = mylist[res];
                                afterRemainingSize = remainingSize;
                            }
                        }
                    }
                }
                // Among qualifying sections the longest recorded length wins, and a tie keeps the
                // earlier one.
                if (listAfter.Count > 0)
                {
                    double longest = 0;
                    int longestIndex = -1;
                    //Find the longest section after:
                    for (res = 0; res < listAfter.Count; res++)
                    {
                        if (listAfterLength[res] > longest)
                        {
                            longest = listAfterLength[res];
                            longestIndex = res;
                        }
                    }
                    return listAfter[longestIndex];
                }
                return afterSection;
            }
            return null;
        }

        #region 3D equipment annotation
        /// <summary>
        /// Hands the pending events to the caller and starts a new list, so each event is returned
        /// only once.
        /// </summary>
        public ArrayList GetUpdateEvents()
        {
            ArrayList tmpList = SimEvents;
            SimEvents = new ArrayList();
            return tmpList;
        }
        #endregion

        /// <summary>
        /// Copies interval progress from another section's activity into the matching activity
        /// here, and first creates the cycle status from Cycle at index 0 if needed. A match needs
        /// the same type, the same type ID and equal round settings; otherwise it returns false.
        /// The last-done length is made relative to the source's accumulated drill length: last
        /// done at 120 with 130 accumulated becomes -10.
        /// </summary>
        public bool TransferStatus(ActivityStatus actStat)
        {
            if (this.ActivityStatus == null)
            {
                this.ActivityStatus = new ActivityCycleStatus(Cycle, 0);
            }
            ActivityStatus act;
            act = this.ActivityStatus.FindActivity(actStat.TheActivity.Type, actStat.TheActivity.ActivityTypeID);
            if (act != null && act.TheActivity.EqualsToRoundSettings(actStat.TheActivity))
            {
                act.CurrentInterval = actStat.CurrentInterval;
                act.LastDoneAtAccumulatedLength = actStat.LastDoneAtAccumulatedLength - actStat.AccumulatedDrillLength;
                act.DoneRounds = actStat.DoneRounds;
                return true;
            }
            return false;
        }

        
        /// <summary>
        /// Runs the same search as GetNextSection without the rock type check. Returns true when
        /// any unfinished, unstarted development or shaft section at the far end could become
        /// available there.
        /// </summary>
        public bool MoreDevelopmentExistAfterThis()
        {
            if (this.StartDevelopmentID <= 0)
            {
                return false;
            }

            BaseLocation endLoc = (BaseLocation)this.StartLoc;
            if (this.ConnectedStations[0].StationID == this.StartDevelopmentID)
            {
                endLoc = (BaseLocation)this.EndLoc;
            }

            DevelopmentSection otherSection = null;
            foreach (KeyValuePair<int, List<Section>> theList in endLoc.Sections)
            {
                for (int i = 0; i < theList.Value.Count; i++)
                {
                    if (theList.Value[i].Type == Section.SectionTypeEnum.Development ||
                        theList.Value[i].Type == Section.SectionTypeEnum.Shaft)
                    {
                        if (theList.Value[i] != this)
                        {
                            otherSection = (DevelopmentSection)theList.Value[i];
                            if (otherSection.CanSectionBeAvailable(endLoc) && !otherSection.SectionDone)
                            {
                                if (otherSection.CurrentFace == null ||
                                    !otherSection.CurrentFace.Started)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds length carried over from another section, as FaceDone does with its overshoot. The
        /// amount is rounded to a whole number with the default midpoint rule, so 2.5 becomes 2 and
        /// 3.5 becomes 4, and is then capped at Distance. Unlike the LengthDone setter, the period
        /// statistics receive the whole amount even when the end is reached. Every activity status
        /// moves both its accumulated drill length and last-done length forward, so ActivityStatus
        /// must already exist.
        /// </summary>
        public void UpdateLengthDone(double newLength)
        {
            newLength = Math.Round(newLength);
            if (newLength > Distance)
            {
                newLength = Distance;
            }
            this.CurrentLengthDoneForPeriod += newLength;
            this.lengthDone += Math.Round(newLength, 2);
            if (this.lengthDone + MineLocation.MinLengthLimit >= this.Distance)
            {
                this.lengthDone = this.Distance;
                this.SectionDone = true;
            }
            for (int i = 0; i < this.ActivityStatus.Count; i++)
            {
                this.ActivityStatus[i].AccumulatedDrillLength += newLength;
                this.ActivityStatus[i].LastDoneAtAccumulatedLength += newLength;
            }

            this.StatisticCurrentMeters += newLength;

        }
        /// <summary>
        /// Lists every unfinished, unstarted section of the same type at endLoc that could become
        /// available there. Returns an empty list when this section has neither started nor
        /// finished.
        /// </summary>
        public List<DevelopmentSection> GetDevelopmentSectionsAfterThis(BaseLocation endLoc)
        {
            List<DevelopmentSection> result = new List<DevelopmentSection>();
            if (this.m_StartDevelopmentID < 0 && !this.m_SectionDone)
            {
                return result;
            }
            if (endLoc.Sections != null)
            {
                Section otherSection;
                foreach (KeyValuePair<int, List<Section>> theList in endLoc.Sections)
                {
                    for (int i = 0; i < theList.Value.Count; i++)
                    {
                        if (theList.Value[i] != this && theList.Value[i].Type == this.Type)
                        {
                            otherSection = theList.Value[i];
                            if (((DevelopmentSection)otherSection).CanSectionBeAvailable(endLoc) &&
                                !((DevelopmentSection)otherSection).SectionDone)
                            {
                                if (((DevelopmentSection)otherSection).CurrentFace == null ||
                                    !((DevelopmentSection)otherSection).CurrentFace.Started)
                                {
                                    result.Add((DevelopmentSection)otherSection);
                                    //Cannot break here now since it is possible that section after this
                                    //is chosen, while there is an alternative with equal cycle, that might
                                    //have less distance!
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Works only before the simulation and only for Development or Shaft; any other call is
        /// ignored without an error.
        /// </summary>
        public void SetType(Section.SectionTypeEnum newType)
        {
            if (Simulator.Instance.State== SimulatorStateEnum.BeforeSimulation)
            {
                if (newType == SectionTypeEnum.Development || newType == SectionTypeEnum.Shaft)
                {
                    this.m_Type = newType;
                }
            }
        }

        /// <summary>
        /// Builds a plain Section with the same driving parameters, both end connections with their
        /// extra info, and the same route steps in order, each added after the previous one. The
        /// result is not added to the layout; callers do that.
        /// </summary>
        private Section CreateNormalSectionFromThis()
        {
            DevelopmentSection dev = (DevelopmentSection)this;
            MineLayout ml = (MineLayout)CBaseLayoutCollection.Instance.CurrentLayout;
            Section mSec = new Section(
                dev.RollingResistance,
                dev.SpeedLimitUp,
                dev.SpeedLimitDown,
                dev.DoubleLanes
                );
            mSec.ConnectStation((BaseLocation)dev.StartLoc, dev.ConnectedStations[0].ExtraInfo);
            mSec.ConnectStation((BaseLocation)dev.EndLoc, dev.ConnectedStations[1].ExtraInfo);
            Section.NewlyAddedSections.Clear();
            if (dev.Route != null)
            {
                BaseLocation[] locs = dev.Route.GetLocations();
                BaseLocation prevLoc = null;
                for (int k = 0; k < locs.Length; k++)
                {
                    mSec.AddRouteStep(locs[k], prevLoc);
                    prevLoc = locs[k];
                }
            }

            return mSec;
        }

        /// <summary>
        /// Factory hook that lets a derived section supply its own face type.
        /// </summary>
        protected virtual DevelopmentLocation CreateDevelopmentLocation()
        {
            return new DevelopmentLocation(this);
        }

        /// <summary>
        /// When a face is created after time 0, a positive StartInfo activity index and its
        /// progress are reset to 0, so only faces opened at the simulation start begin part-way
        /// through the cycle. The status is built from Cycle at the StartInfo index, or at 0 when
        /// there is no StartInfo.
        /// </summary>
        protected virtual ActivityCycleStatus CreateActivityStatus()
        {
            if (this.StartInfo != null && this.StartInfo.ActivityIndex > 0 &&
                Simulator.Instance.CurrentSimulationTime > 0 && this.StartInfo!=null)
            {
                this.StartInfo.ActivityProgress = 0;
                this.StartInfo.ActivityIndex = 0;
            }

            return new ActivityCycleStatus(this.Cycle,
                this.StartInfo != null ? this.StartInfo.ActivityIndex : 0);
        }
        #endregion
    }
}
