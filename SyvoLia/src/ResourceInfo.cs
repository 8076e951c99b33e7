/*
 * Models one simulated resource: its failures and repairs, its shift and break state, and the time
 * it spends in each state. Failure and repair events come in through AvailabilityChanged, and
 * shift events through ShiftEvent or, when the resource has its own ShiftSchedule, through
 * ShiftScheduleCallback. Each of these paths goes through SetNextEventTime, which keeps two
 * countdowns measured from LastTimeEvent and reports the nearer one as the time and type of the
 * next wakeup. ReserveResource and ReleaseResource mark the resource busy or free. A failure or
 * break that arrives while the resource is in use is only recorded, and ReleaseResource applies it
 * later. ChangeState adds the time since the last state change to a per-state total, and
 * NewStatisticsPeriod moves those totals into StatisticResourceList.
 */
using SimCore;
using System;
using System.Collections;
using System.Text;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A ResourceInfo defines a resource in the system. Use this class instead of resource objects to minimize memory usage.
    /// </summary>
    [Serializable]
    public class ResourceInfo : ISerializable
    {
        /// <summary>
        /// This distribution is static, so every ResourceInfo draws its failure and repair times
        /// from the same stream, and reset on any one instance resets that stream for all of them.
        /// </summary>
        private static CDistribution Dist = new CDistribution(CDistribution.MGSeed, CDistribution.LCGSeed);  //normally one uses a common Distribution class for the Simulator, created at start (see example CDistribution.DIST_STREAMS)
        /// <summary>
        /// Lists the possible activity a resource can perform.
        /// </summary>

        public ActivityInfo[] PossibleActivities = null;
        /// <summary>
        /// UsedByID and ReservedForID describe the state of the current run only, so they are left
        /// out of serialization and come back as empty after loading.
        /// </summary>
        [NonSerialized]
        public Guid UsedByID = Guid.Empty;
        [NonSerialized]
        public Guid ReservedForID = Guid.Empty;
        /// <summary>
        /// TotalWorkTime and StatisticUtilization are only written and read back when
        /// SaveOutputData is true.
        /// </summary>
        public double TotalWorkTime;
        public double StatisticUtilization;
        public string Name = "Resource";
        /// <summary>
        /// The availabilty (in %) for the resource
        /// Based on Mean Time To Failure (MTBF) and Mean Time To Fix (MTTR). MTBF is set to 30 hours (i.e., 108000 sec)
        /// </summary>
        private int MTBFSeconds = 30 * 60 * 60;    // 30 hours
        /// <summary>
        /// This is the simulation time at which both countdowns were last brought up to date.
        /// SetNextEventTime subtracts it from the current time to age them, and TimeUntilNextEvent
        /// subtracts it in the same way.
        /// </summary>
        private double LastTimeEvent = 0;
        private bool ResourceAvailable = false;
        private int availability = 100;
        public int Availability { 
            get
            {
                return availability;
            }
            set
            {
                // The check lets 0 through. The 0 case gets its own branch below because Av would
                // be zero and MTTR would be infinite.
                if (value < 0 || value > 100)
                {
                    throw new Exception("Availability for a resource must be between 1 and 100%");
                }
                availability = value;
                //Availability expressed as percent of time between failures (MTBF). I.e. Availability = MTBF / (MTBF + MTTR) => MTTR = (MTBF - Availability * MTBF) / Availability;
                double MTTR;
                // MTTR is worked out from availability = MTBF / (MTBF + MTTR). Example at 90%: Av
                // = 0.9, CycleTime = 108000 - 97200 = 10800, MTTR = 10800 / 0.9 = 12000 seconds.
                double Av = ((double)value) / 100;
                double CycleTime;
                CycleTime = MTBFSeconds - Av * MTBFSeconds;
                MTTR = CycleTime / Av;
                if (value == 0)
                {
                    MttrLognormal = double.MinValue;
                    MttrDevLognormal = 0;
                }
                else
                {
                    // The standard deviation is set to 10% of the MTTR, truncated to an integer.
                    // The mean and this deviation are then turned into the parameters of the
                    // underlying normal distribution. At 90%: Var = 1200, MttrLognormal = ln(144e6
                    // / sqrt(145.44e6)) ≈ 9.388, and MttrDevLognormal = sqrt(ln(1.01)) ≈ 0.0998.
                    double Var = (int)(MTTR * 0.1);
                    MttrLognormal = Math.Log((MTTR * MTTR) / Math.Sqrt(MTTR * MTTR + Var * Var), Math.E);
                    MttrDevLognormal = Math.Sqrt(Math.Log((MTTR * MTTR + Var * Var) / (MTTR * MTTR), Math.E));
                }
            } 
        }
        /// <summary>
        /// These hold the mu and sigma passed to Dist.Lognormal when repair times are drawn. A
        /// value of 0 means the Availability setter has not run since construction, and
        /// AvailabilityChanged checks for this.
        /// </summary>
        private double MttrLognormal = 0;
        private double MttrDevLognormal = 0;

        private double LastStatisticsTime = 0;
        private ShiftSchedule Shift;
        public enum ShiftModeEnum
        {
            RunAlways,
            PoolSchedule,
            OwnSchedule
        }
        /// <summary>
        /// RunAlways makes Available ignore the shift state. Only OwnSchedule makes Start activate
        /// the resource's own schedule.
        /// </summary>
        public ShiftModeEnum ShiftMode = ShiftModeEnum.PoolSchedule;
        /// <summary>
        /// Each entry is a copy of the Statistics array, added by NewStatisticsPeriod.
        /// </summary>
        public ArrayList StatisticResourceList = new ArrayList();
        public bool SaveOutputData = true;

        /// <summary>
        /// Returns true if the machine can perform an activity right now
        /// </summary>
        public bool Available
        {
            get
            {
                // Because && binds tighter than ||, the resource is unavailable when it has
                // failed. Outside RunAlways mode, it is also unavailable when the shift state it
                // has actually entered is anything other than Start.
                if (!ResourceAvailable || ShiftMode != ShiftModeEnum.RunAlways && LastShiftTime != ShiftTimeTypeEnum.Start)
                {
                    return false;
                }
                return true;
            }
        }

        public enum TimeEventEnum
        {
            NotAvailable,
            Available,
            ShiftStart,
            ShiftEnd
        }
        /// <summary>
        /// SetNextEventTime updates this field to name the kind of event that its returned time
        /// refers to.
        /// </summary>
        public TimeEventEnum NextEventTimeType = TimeEventEnum.ShiftEnd;
        public delegate void ShiftCallbackDelegate(TimeEventEnum type);
        /// <summary>
        /// LastShiftTime is the shift state the resource has actually entered, and it is what
        /// Available tests. LastShiftEvent, further down, is the latest event reported, even if the
        /// resource has not yet acted on it because it was busy.
        /// </summary>
        public ShiftTimeTypeEnum LastShiftTime = ShiftTimeTypeEnum.Blank;
        /// <summary>
        /// This countdown is in seconds from LastTimeEvent until the next failure or repair, and -1
        /// means none is pending.
        /// </summary>
        private double timeUntilAvailableEventFromLastEvent = -1;
        /// <summary>
        /// This countdown is in seconds from LastTimeEvent for shift time still owed. It holds a
        /// break that was worked through and must be made up, or the rest of that break. A value of
        /// -1 means no countdown is running.
        /// </summary>
        private double mtimeUntilShiftEventFromLastEvent = -1;
        private double timeUntilShiftEventFromLastEvent
        {
            get
            {
                return mtimeUntilShiftEventFromLastEvent;
            }
            set
            {
                mtimeUntilShiftEventFromLastEvent = value;
            }
        }
        /// <summary>
        /// The remaining time (in seconds) to the next event (available/not available or shift start/end
        /// For unintrupted work the amount of available time to the next shift/machine non-available
        /// </summary>
        public double TimeUntilNextEvent
        {
            get
            {
                // The nearer of the two countdowns is taken. The shift countdown is only included
                // when the shift has started and the resource is not in use. Either countdown is
                // ignored while it is negative.
                double timeManFailure = timeUntilAvailableEventFromLastEvent;
                if (LastShiftEvent == ShiftTimeTypeEnum.Start && UsedByID == Guid.Empty && timeUntilShiftEventFromLastEvent >= 0)
                {
                    if (timeUntilShiftEventFromLastEvent < timeManFailure || timeManFailure < 0)
                    {
                        timeManFailure = timeUntilShiftEventFromLastEvent;
                    }
                }
                if (timeManFailure >= 0)
                {
                    // The stored countdown counts from LastTimeEvent, so the time already passed
                    // is subtracted. Example: a countdown of 500 with the last event at 1000 and
                    // the current time at 1200 gives 300. When neither countdown is pending, -1 is
                    // returned.
                    double diff = Simulator.Instance.CurrentSimulationTime - LastTimeEvent;
                    diff = timeManFailure - diff;
                    return diff;
                }
                return timeManFailure;
            }
        }
        private ShiftCallbackDelegate ShiftCallback = null;
        public int ID
        {
            get
            {
                return id;
            }
        }
        private int id = -1;
        public bool CanContinueWork
        {
            get
            {
                // This is true only when no break is waiting to be taken, no failure is deferred,
                // and no shift countdown is running.
                return (BreakStart < 0 && NotAvailabilityStarted < 0 && timeUntilShiftEventFromLastEvent < 0);
            }
        }
        /// <summary>
        /// BreakStart holds the simulation time at which a break or shift end arrived but could not
        /// be acted on yet, and -1 means none.
        /// </summary>
        private double BreakStart = -1;
        private ShiftTimeTypeEnum LastShiftEvent = ShiftTimeTypeEnum.Blank;
        private ObjectStateEnum State = ObjectStateEnum.Idle;
        /// <summary>
        /// NotAvailabilityStarted is the time at which a failure arrived while the resource was in
        /// use or reserved. ReleaseResource turns this deferred failure into a repair, and -1 means
        /// none.
        /// </summary>
        private double NotAvailabilityStarted = -1;

        /// <summary>
        /// This holds the last MealBreak or ShiftEnd event. ReleaseResource replays it through
        /// ShiftEvent to catch up on a break that was deferred.
        /// </summary>
        private ShiftTimeTypeEnum LastShiftBreakEvent = ShiftTimeTypeEnum.Blank;
        /// <summary>
        /// This holds the accumulated seconds per ObjectStateEnum value, indexed by the enum's
        /// integer value.
        /// </summary>
        protected double[] Statistics = new double[Enum.GetValues(typeof(ObjectStateEnum)).Length];

        /// <summary>
        /// Constructs a resource info with id.
        /// </summary>
        /// <param name="id">If id is &lt;= 0 unique id will be applied</param>
        public ResourceInfo(int id)
        {
            // An explicit positive id is kept and passed on to the shared id source. Zero or a
            // negative id draws a new id from that source.
            if (id > 0)
            {
                this.id = id;
                CUniqueID.Instance.SetMinID(id);
            }
            else
            {
                this.id = CUniqueID.Instance.GetID();
            }
        }
        protected ResourceInfo(SerializationInfo info, StreamingContext context)
        {
            // The value goes through the Availability property, not the field, so the repair
            // distribution parameters are rebuilt from the loaded percentage.
            Availability = info.GetInt32("resAvail");
            // The id is not stored, so a loaded resource gets a new unique one.
            id = CUniqueID.Instance.GetID();
            PossibleActivities = (ActivityInfo[])info.GetValue("resTasks", typeof(ActivityInfo[]));
            Name = info.GetString("resName");
            bool OutData = false;
            // If the stream has no "resOutData" entry, GetBoolean throws. The exception is
            // swallowed, so the object loads with SaveOutputData false and without statistics.
            try
            {
                OutData = info.GetBoolean("resOutData");
            }
            catch { }
            SaveOutputData = OutData;
            if (OutData)
            {
                StatisticResourceList = (ArrayList)info.GetValue("ResourceStatistic", typeof(ArrayList));
                StatisticUtilization = info.GetDouble("ResUtil");
                TotalWorkTime = info.GetDouble("ResWork");
            }
        }
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("resAvail", availability);
            info.AddValue("resTasks", PossibleActivities);
            info.AddValue("resName", Name);
            info.AddValue("resOutData", SaveOutputData);
            if (SaveOutputData)
            {
                info.AddValue("ResourceStatistic", StatisticResourceList);
                info.AddValue("ResUtil", StatisticUtilization);
                info.AddValue("ResWork", TotalWorkTime);
            }
        }
        /// <summary>
        /// This is the tolerance in seconds used when ShiftEvent compares a newly computed event
        /// time with the wakeup already scheduled.
        /// </summary>
        const double SHIFTFRACTIONVALUE = 0.01;
        /// <summary>
        /// Function that handles shift events.
        /// Only a change in the shift situation generates a new event, other wise returns false.
        /// If the resource is working the break times will add up before the machine is halted.
        /// On an end of shift event, the resource will not become available until the next start of shift has occured.
        /// </summary>
        /// <param name="shiftType"></param>
        /// <param name="normalShiftEvent"></param>
        /// <param name="nextWakeupTime"></param>
        /// <returns> If return true, a new Wakeup event is generated at given time </returns>
        public bool ShiftEvent(ShiftTimeTypeEnum shiftType, bool normalShiftEvent, double nextWakeupTime)
        {
            // A repeated normal event for the same shift state is ignored. Replayed events
            // (normalShiftEvent false), which come from ReleaseResource, always pass this check.
            if (LastShiftEvent == shiftType && normalShiftEvent)
            {
                return false;
            }

            double timeFromNextShiftEvent = -1;

            if (normalShiftEvent)
            {
                LastShiftEvent = shiftType;
                if (shiftType != ShiftTimeTypeEnum.Start)
                {
                    LastShiftBreakEvent = shiftType;
                }
            }

            // While the resource has failed, only the start of a break is noted or cleared. No
            // wakeup is asked for, and the state stays at Failure.
            if (!ResourceAvailable)
            {
                switch (shiftType)
                {
                    case ShiftTimeTypeEnum.Start:
                        BreakStart = -1;
                        break;
                    case ShiftTimeTypeEnum.MealBreak:
                    case ShiftTimeTypeEnum.ShiftEnd:
                        BreakStart = Simulator.Instance.CurrentSimulationTime;
                        break;
                }
                return false;
            }
            else
            {
                switch (shiftType)
                {
                    case ShiftTimeTypeEnum.Start:
                        // A break arrived while the resource was busy and is now overtaken by a
                        // shift start. The length of that break becomes the shift countdown, and
                        // the next event is a ShiftStart after that delay. Example: BreakStart
                        // 1000 at current time 1600 gives a countdown of 600.
                        if (BreakStart >= 0)
                        {
                            if (timeUntilShiftEventFromLastEvent < 0)
                            {
                                timeUntilShiftEventFromLastEvent = Simulator.Instance.CurrentSimulationTime - BreakStart;
                            }
                             
                            BreakStart = -1;
                            timeFromNextShiftEvent = SetNextEventTime(-1, TimeEventEnum.ShiftEnd);
                        }
                        else if (timeUntilShiftEventFromLastEvent > 0)
                        {
                            //Det har alreay passed some time since last event and until shift start
                            //IF not a normal shift event, calc how much time has passed.
                            if (!normalShiftEvent)
                            {
                                // A replayed call ages the owed time by the time since the last
                                // event. Once it rounds to zero at two decimals, the shift counts
                                // as started. Example: 600 owed, last event at 1600, current time
                                // 2200 gives 0, so LastShiftTime becomes Start.
                                timeUntilShiftEventFromLastEvent -= Simulator.Instance.CurrentSimulationTime - LastTimeEvent;
                                if (Math.Round(timeUntilShiftEventFromLastEvent, 2) == 0)
                                {
                                    LastShiftTime = shiftType;
                                    timeUntilShiftEventFromLastEvent = -1;
                                }
                            }
                            timeFromNextShiftEvent = SetNextEventTime(-1, TimeEventEnum.ShiftStart);
                            if (timeUntilShiftEventFromLastEvent < 0)
                            {
                                ChangeState(ObjectStateEnum.Idle);
                                if (ID == 173 || ID == 174)
                                {
                                    Scheduler.PrintMessage(string.Format("ID {0} startar. Tot break:{1}", ID, Statistics[2]));
                                }
                            }
                        }
                        else
                        {
                            // With no break pending and no countdown, the shift starts at once and
                            // the resource goes idle.
                            LastShiftTime = shiftType;
                            timeUntilShiftEventFromLastEvent = -1;
                            ChangeState(ObjectStateEnum.Idle);
                            if (ID == 173 || ID == 174)
                            {
                                Scheduler.PrintMessage(string.Format("ID {0} startar. Tot break:{1}", ID, Statistics[2]));
                            }
                        }
                        break;
                    case ShiftTimeTypeEnum.MealBreak:
                    case ShiftTimeTypeEnum.ShiftEnd:

                        // If the resource is in use, or is already owing a break, the break is
                        // only timestamped. It is applied later when ReleaseResource replays
                        // LastShiftBreakEvent.
                        if (UsedByID != Guid.Empty || (timeUntilShiftEventFromLastEvent > 0 && BreakStart > 0) )
                        {
                            BreakStart = Simulator.Instance.CurrentSimulationTime;
                        }
                        //Påbörjad skift? Låg på idle då
                        else
                        {
                            // A normal event on an idle resource enters the break at once. If a
                            // countdown is still running, the time is also noted as a break start
                            // so it can be added later.
                            if (normalShiftEvent)
                            {
                                if (timeUntilShiftEventFromLastEvent >= 0)
                                {
                                    BreakStart = Simulator.Instance.CurrentSimulationTime;
                                }
                                LastShiftTime = shiftType;
                                timeFromNextShiftEvent = SetNextEventTime(-1, TimeEventEnum.ShiftStart);
                            }
                            else
                            {
                                // On a replay, the break time that passed while the resource was
                                // busy is added to the owed countdown, or starts it. Example:
                                // BreakStart 1000 and a release at 1300 with no countdown give a
                                // countdown of 300.
                                if (BreakStart > 0)
                                {
                                    if (timeUntilShiftEventFromLastEvent < 0)
                                    {
                                        timeUntilShiftEventFromLastEvent = Simulator.Instance.CurrentSimulationTime - BreakStart;
                                    }
                                    else
                                    {
                                        timeUntilShiftEventFromLastEvent += Simulator.Instance.CurrentSimulationTime - BreakStart;
                                    }
                                    // An owed time of exactly zero is turned back into -1, the
                                    // value for no countdown.
                                    if (timeUntilShiftEventFromLastEvent == 0)
                                    {
                                        timeUntilShiftEventFromLastEvent = -1;
                                    }
                                    LastShiftTime = shiftType;
                                    timeFromNextShiftEvent = SetNextEventTime(-1, TimeEventEnum.ShiftEnd);
                                    BreakStart = -1;
                                }
                                else if (timeUntilShiftEventFromLastEvent >= 0)
                                {
                                    LastShiftTime = shiftType;
                                    timeFromNextShiftEvent = SetNextEventTime(-1, TimeEventEnum.ShiftEnd);
                                }
                            }
                            ChangeState(shiftType == ShiftTimeTypeEnum.MealBreak ? ObjectStateEnum.Break : ObjectStateEnum.Off);
                        }
                        break;
                }

            }
            // The method asks for a new wakeup when the caller has none scheduled (negative), when
            // the next event is due now, or when the new absolute time differs by at least 0.01
            // seconds from nextWakeupTime. Example: the current time is 100 and the new event is
            // 50 seconds away; if nextWakeupTime is 150.005, the difference is 0.005 and the
            // method returns false.
            if (nextWakeupTime < 0 || timeFromNextShiftEvent == 0 || timeFromNextShiftEvent > 0 && Math.Abs(Simulator.Instance.CurrentSimulationTime + timeFromNextShiftEvent - nextWakeupTime) >= SHIFTFRACTIONVALUE)
            {
                return true;
            }
            return false;
        }
        public void AvailabilityChanged(bool available)
        {
            // Only a real change is handled, and only for resources with less than 100%
            // availability. A 100% resource is simply marked available.
            if (available != ResourceAvailable && availability < 100)
            {
                // A zero mu means the repair parameters were never computed, so they are rebuilt
                // by setting the property to its own value.
                if (MttrLognormal == 0)
                {
                    Availability = availability;
                }
                ResourceAvailable = available;
                if (available == true)
                {
                    if (BreakStart >= 0)
                    {
                        // A pending break is restarted at the time of the repair, so time spent in
                        // failure is not counted as break time.
                        BreakStart = Simulator.Instance.CurrentSimulationTime;
                    }
                    // The time until the next failure is drawn from an exponential distribution
                    // with a mean of MTBFSeconds.
                    SetNextEventTime(Dist.Exponential((double)MTBFSeconds), TimeEventEnum.NotAvailable);

                    ChangeState(ObjectStateEnum.Idle);
                }
                else
                {
                    //Don't stop if it's about to finish job
                    //Another soloution might be to pause it, but for now, it's a compromise...
                    if (UsedByID != Guid.Empty || ReservedForID != Guid.Empty)
                    {
                        // The failure is only recorded here. ReleaseResource later works out the
                        // repair time from the recorded time.
                        NotAvailabilityStarted = Simulator.Instance.CurrentSimulationTime;
                        timeUntilAvailableEventFromLastEvent = -1;
                    }
                    else
                    {
                        // An idle resource fails at once. Any owed shift time is dropped, and a
                        // lognormal repair time, truncated to whole seconds, becomes the next
                        // event.
                        timeUntilShiftEventFromLastEvent = -1;
                        SetNextEventTime((int)Dist.Lognormal(MttrLognormal, MttrDevLognormal), TimeEventEnum.Available);
                        ChangeState(ObjectStateEnum.Failure);
                    }
                }
            }
            else if (availability == 100)
            {
                ResourceAvailable = true;
            }
        }
        /// <summary>
        /// Resets the resource
        /// </summary>
        public void reset()
        {
            // Reset clears both countdowns, the break and shift markers, and the statistics. The
            // resource starts as not available until AvailabilityChanged or an event changes that.
            UsedByID = Guid.Empty;
            timeUntilAvailableEventFromLastEvent = -1;
            timeUntilShiftEventFromLastEvent = -1;
            LastShiftTime = ShiftTimeTypeEnum.Blank;
            LastTimeEvent = 0;
            NextEventTimeType = TimeEventEnum.ShiftEnd;
            BreakStart = -1;
            LastShiftEvent = ShiftTimeTypeEnum.Blank;
            LastShiftBreakEvent = ShiftTimeTypeEnum.Blank;
            ResourceAvailable = false;
            if (Dist != null)
            {
                Dist.reset();
            }
            Statistics = new double[Enum.GetValues(typeof(ObjectStateEnum)).Length];
            StatisticResourceList.Clear();
            LastStatisticsTime = 0;
            State = ObjectStateEnum.Idle; 
        }
        /// <summary>
        /// Adds the activity that the resource can perform.
        /// </summary>
        public void AddPossibleActivity(ActivityTypeEnum actType, Guid activityTypeID)
        {
            int i = -1;
            // Duplicates are detected by matching both type and id. For ActivityTypeEnum.Any the
            // search is skipped, so i stays at -1 and an Any entry is always appended.
            if (PossibleActivities != null && actType != ActivityTypeEnum.Any)
            {
                for (i = 0; i < PossibleActivities.Length; i++)
                {
                    if ((PossibleActivities[i].TypeID == activityTypeID) && (PossibleActivities[i].ActivityType == actType))
                    {
                        break;
                    }
                }
                // If the loop ran to the end without a match, i equals Length, and it is reset to
                // -1 to mean "not found".
                if (i >= PossibleActivities.Length)
                {
                    i = -1;
                }
                if (i >= 0)
                {
                    return;
                }
            }
            if (i < 0)
            {
                if (PossibleActivities == null)
                {
                    PossibleActivities = new ActivityInfo[] { new ActivityInfo(actType, activityTypeID) };
                }
                else
                {
                    // The array grows by copying into a new array one element longer, with the new
                    // entry placed last.
                    ActivityInfo[] tmp = new ActivityInfo[PossibleActivities.Length + 1];
                    Array.Copy(PossibleActivities, 0, tmp, 0, PossibleActivities.Length);
                    tmp[tmp.Length - 1] = new ActivityInfo(actType, activityTypeID);
                    PossibleActivities = tmp;
                }
            }
        }
        public void AddPossibleActivity(Activity act)
        {
            AddPossibleActivity(act.Type, act.ActivityTypeID);
        }

        public void RemovePossibleAct(ActivityTypeEnum actType, Guid activityTypeID)
        {
            if (PossibleActivities != null)
            {
                int i = -1;
                // Only the first entry that matches both id and type is removed.
                for (i = 0; i < PossibleActivities.Length; i++)
                {
                    if ((PossibleActivities[i].TypeID == activityTypeID) && (PossibleActivities[i].ActivityType == actType))
                    {
                        break;
                    }
                }
                if (i >= PossibleActivities.Length)
                {
                    i = -1;
                }
                if (i >= 0)
                {
                    // Removing the only entry leaves PossibleActivities as null, not as an empty
                    // array. Null is the same state that AddPossibleActivity starts from.
                    if (PossibleActivities.Length == 1)
                    {
                        PossibleActivities = null;
                    }
                    else
                    {

                        // The new array is filled by copying the elements before index i and then
                        // the ones after it. Example: with length 3 and i = 1, element 0 is copied
                        // to index 0 and element 2 is copied to index 1.
                        ActivityInfo[] tmp = new ActivityInfo[PossibleActivities.Length - 1];
                        if (i > 0)
                        {
                            Array.Copy(PossibleActivities, 0, tmp, 0, i);
                        }
                        if (i < PossibleActivities.Length - 1)
                        {
                            Array.Copy(PossibleActivities, i + 1, tmp, i, PossibleActivities.Length - i - 1);
                        }
                        PossibleActivities = tmp;
                    }
                }
            }
        }

        /// <summary>
        /// Releases a resource, which means it's not bound to an activity anymore. Checks also if shift has ended. If break or shift has ended while working, the resource will be available when in next break
        /// </summary>
        public bool ReleaseResource(bool useLater)
        {
            // Changing the state first closes the Busy interval in Statistics at the current time.
            ChangeState(ObjectStateEnum.Idle);
            if (useLater)
            {
                // With useLater the reservation passes to the user that just released the
                // resource. Otherwise the reservation is cleared.
                ReservedForID = UsedByID;
            }
            else
            {
                ReservedForID = Guid.Empty;
            }
            UsedByID = Guid.Empty;
            if (NotAvailabilityStarted >= 0)
            {
                ReservedForID = Guid.Empty;
                // A deferred failure makes the repair longer in proportion to the time the
                // resource kept working, plus a freshly drawn repair time. Example: at 90%
                // availability with 900 seconds deferred, this adds 10 * 900 / 90 = 100 seconds to
                // the draw.
                double noAvailableTime = Simulator.Instance.CurrentSimulationTime - NotAvailabilityStarted;
                double extraMttrTime = (100 - availability) * noAvailableTime / availability;
                extraMttrTime += Dist.Lognormal(MttrLognormal, MttrDevLognormal);
                ChangeState(ObjectStateEnum.Failure);
                NotAvailabilityStarted = -1;
                timeUntilShiftEventFromLastEvent = -1;
                // It returns true when SetNextEventTime produced an event time, which tells the
                // caller to schedule a wakeup.
                extraMttrTime = SetNextEventTime(extraMttrTime, TimeEventEnum.NotAvailable);
                if (extraMttrTime >= 0)
                {
                    return true;
                }
            }
            else
            {
                // A break that arrived while the resource was working is now replayed as a
                // non-normal event. ShiftEvent is given -1 as nextWakeupTime, so it asks for a
                // wakeup unless the resource has failed.
                if (BreakStart >= 0)
                {
                    ReservedForID = Guid.Empty;
                    return ShiftEvent(LastShiftBreakEvent, false, -1);
                }
                else if (timeUntilShiftEventFromLastEvent >= 0)
                {
                    //this is a solution to faulty shifts, but only valid for single shifts....
                    ReservedForID = Guid.Empty;
                    return ShiftEvent(LastShiftBreakEvent, false, -1);
                }
            }
            return false;
        }
        /// <summary>
        /// Reserves a resource. It will become unavailable until user of the machine releases it after being used.
        /// </summary>
        public void ReserveResource(Guid userID, Guid reservationID)
        {
            // Passing an empty userID only records a reservation and leaves the state unchanged. A
            // real user makes the resource Busy.
            UsedByID = userID;
            ReservedForID = reservationID;
            if (userID != Guid.Empty)
                ChangeState(ObjectStateEnum.Busy);
        }
        /// <summary>
        /// Reset statistic time for the resource. This is called at replicate if output has been set
        /// </summary>
        public void NewStatisticsPeriod()
        {
            // Calling ChangeState with the current state adds the time up to now to that state
            // without changing it, so the snapshot taken next is complete.
            ChangeState(State);
            StatisticResourceList.Add(Statistics.Clone());
            for (int i = 0; i < Statistics.Length; i++)
            {
                Statistics[i] = 0;
            }
        }
        /// <summary>
        /// Sets the individual shift schedule for the resource. ShiftMode wil also be set to 'OwnSchedule'
        /// </summary>
        /// <param name="shift"></param>
        public void SetShift(ShiftSchedule shift)
        {
            // The mode changes to OwnSchedule even when shift is null. Any previous schedule is
            // terminated before it is replaced.
            ShiftMode = ShiftModeEnum.OwnSchedule;
            if (shift == null)
            {
                if (this.Shift != null)
                {
                    this.Shift.terminate();
                }
                this.Shift = shift;
            }
            else
            {
                if (this.Shift != null)
                {
                    this.Shift.terminate();
                }
                // The schedule is cloned, so this resource drives its own copy, and the copy's
                // events come back through ShiftScheduleCallback.
                this.Shift = shift.Clone();
                Shift.ShiftCallback = ShiftScheduleCallback;
            }
        }
        /// <summary>
        /// Starts the shift schedule.
        /// </summary>
        /// <param name="callback"></param>
        public void Start(ShiftCallbackDelegate callback)
        {
            // The callback is only stored, and the schedule only activated, in OwnSchedule mode. A
            // schedule that was terminated earlier is un-terminated first.
            if (ShiftMode == ShiftModeEnum.OwnSchedule)
            {
                ShiftCallback = callback;
                if (this.Shift != null)
                {
                    if (this.Shift.Terminated)
                    {
                        this.Shift.UnTerminate();
                    }
                    Shift.Activate();
                }
            }
        }
        /// <summary>
        /// Terminates the shift schedule
        /// </summary>
        public void Terminate()
        {
            if (this.Shift != null)
            {
                this.Shift.terminate();
            }
        }

        /// <summary>
        /// A timeFromNow of zero or more sets the countdown that belongs to eventType and ages the
        /// other one by the time since LastTimeEvent. A negative value only ages the countdowns.
        /// Example: SetNextEventTime(200, ShiftStart) with the last event at 1000, the current time
        /// 1300 and an availability countdown of 1000 leaves 200 and 700.
        /// </summary>
        private double SetNextEventTime(double timeFromNow, TimeEventEnum eventType)
        {
            double CurrentTimeInSimulator = Simulator.Instance.CurrentSimulationTime;
            double diff = CurrentTimeInSimulator - LastTimeEvent;
            if (timeFromNow >= 0)
            {
                switch (eventType)
                {
                    case TimeEventEnum.Available:
                    case TimeEventEnum.NotAvailable:
                        timeUntilAvailableEventFromLastEvent = timeFromNow;
                        if (timeUntilShiftEventFromLastEvent >= 0)
                        {
                            timeUntilShiftEventFromLastEvent -= diff;
                        }
                        break;
                    case TimeEventEnum.ShiftStart:
                    case TimeEventEnum.ShiftEnd:
                        timeUntilShiftEventFromLastEvent = timeFromNow;
                        if (timeUntilAvailableEventFromLastEvent >= 0)
                        {
                            timeUntilAvailableEventFromLastEvent -= diff;
                        }
                        break;
                }
            }
            else
            {
                if (timeUntilAvailableEventFromLastEvent >= 0)
                {
                    timeUntilAvailableEventFromLastEvent -= diff;
                }
                // The shift countdown is only aged outside a started shift, and not when a
                // ShiftEnd is requested. This keeps owed break time from running down during a
                // shift start.
                if (timeUntilShiftEventFromLastEvent >= 0 && LastShiftEvent != ShiftTimeTypeEnum.Start && eventType != TimeEventEnum.ShiftEnd)
                {
                    timeUntilShiftEventFromLastEvent -= diff;
                }
                
            }
            LastTimeEvent = CurrentTimeInSimulator;
            // During a started shift the owed shift time is reported first, if the resource is
            // idle with no break pending and the shift time comes before the availability event.
            // In the example above, 200 < 700 gives ShiftStart in 200.
            if (timeUntilShiftEventFromLastEvent >= 0 && LastShiftEvent == ShiftTimeTypeEnum.Start && BreakStart == -1 && UsedByID == Guid.Empty && (timeUntilAvailableEventFromLastEvent == -1 || timeUntilShiftEventFromLastEvent < timeUntilAvailableEventFromLastEvent))
            {
                NextEventTimeType = TimeEventEnum.ShiftStart;
                return timeUntilShiftEventFromLastEvent;
            }
            else if (timeUntilAvailableEventFromLastEvent >= 0)
            {
                // The kind of the availability event depends on the current state: an available
                // resource waits for a failure, and a failed one waits for its repair.
                if (ResourceAvailable)
                {
                    NextEventTimeType = TimeEventEnum.NotAvailable;
                }
                else
                {
                    NextEventTimeType = TimeEventEnum.Available;
                }
                return timeUntilAvailableEventFromLastEvent;
            }
            else if (timeUntilShiftEventFromLastEvent > 0 && LastShiftEvent != ShiftTimeTypeEnum.Start && UsedByID == Guid.Empty && (timeUntilAvailableEventFromLastEvent == -1 || timeUntilShiftEventFromLastEvent < timeUntilAvailableEventFromLastEvent))
            {
                // In this case only the event kind is updated, and -1 still tells the caller that
                // no time was scheduled.
                NextEventTimeType = LastShiftEvent == ShiftTimeTypeEnum.MealBreak ? TimeEventEnum.ShiftStart : TimeEventEnum.ShiftEnd;
            }
            return -1;
        }
        protected void ChangeState(ObjectStateEnum newState)
        {
            // The time since the last state change is added to the slot of the state being left,
            // and then the new state starts at this time.
            double newTime = Scheduler.scheduler().CurrentTime();
            double diffTime = newTime - LastStatisticsTime;
            Statistics[(int)State] += diffTime;
            LastStatisticsTime = newTime;
            State = newState;
        }
        /// <summary>
        /// This mirrors ShiftEvent for events coming from the resource's own schedule. It has no
        /// duplicate check and always records LastShiftEvent. Instead of returning a flag, it
        /// notifies through ShiftCallback.
        /// </summary>
        void ShiftScheduleCallback(ShiftTimeTypeEnum shiftType)
        {
            double timeFromNextShiftEvent = -1;
            LastShiftEvent = shiftType;
            if (shiftType != ShiftTimeTypeEnum.Start)
            {
                LastShiftBreakEvent = shiftType;
            }

            if (!ResourceAvailable)
            {
                switch (shiftType)
                {
                    case ShiftTimeTypeEnum.Start:
                        BreakStart = -1;
                        break;
                    case ShiftTimeTypeEnum.MealBreak:
                    case ShiftTimeTypeEnum.ShiftEnd:
                        BreakStart = Simulator.Instance.CurrentSimulationTime;
                        break;
                }
            }
            else
            {
                switch (shiftType)
                {
                    case ShiftTimeTypeEnum.Start:
                        if (BreakStart >= 0)
                        {
                            if (timeUntilShiftEventFromLastEvent < 0)
                            {
                                timeUntilShiftEventFromLastEvent = Simulator.Instance.CurrentSimulationTime - BreakStart;
                            }
                            BreakStart = -1;
                            timeFromNextShiftEvent = SetNextEventTime(-1, TimeEventEnum.ShiftEnd);
                        }
                        else if (timeUntilShiftEventFromLastEvent > 0)
                        {
                            timeFromNextShiftEvent = SetNextEventTime(-1, TimeEventEnum.ShiftStart);
                            if (timeUntilShiftEventFromLastEvent < 0)
                            {
                                ChangeState(ObjectStateEnum.Idle);
                            }
                        }
                        else
                        {
                            // An immediate shift start sets the delay to zero, so the callback
                            // below fires straight away.
                            timeFromNextShiftEvent = 0;
                            LastShiftTime = shiftType;
                            timeUntilShiftEventFromLastEvent = -1;
                            ChangeState(ObjectStateEnum.Idle);
                        }
                        break;
                    case ShiftTimeTypeEnum.MealBreak:
                    case ShiftTimeTypeEnum.ShiftEnd:
                        // As in ShiftEvent, a busy resource, or one already owing a break, only
                        // timestamps the break until it is released.
                        if (UsedByID != Guid.Empty || (timeUntilShiftEventFromLastEvent > 0 && BreakStart > 0))
                        {
                            BreakStart = Simulator.Instance.CurrentSimulationTime;
                        }
                        else
                        {
                            if (timeUntilShiftEventFromLastEvent >= 0)
                            {
                                BreakStart = Simulator.Instance.CurrentSimulationTime;
                            }
                            LastShiftTime = shiftType;
                            timeFromNextShiftEvent = SetNextEventTime(-1, TimeEventEnum.ShiftStart);
                            ChangeState(shiftType == ShiftTimeTypeEnum.MealBreak ? ObjectStateEnum.Break : ObjectStateEnum.Off);
                        }
                        break;
                }
            }
            
            // A result of -1 means nothing needs scheduling. A zero or positive delay notifies the
            // owner, with a Start event mapped to ShiftStart and a MealBreak or ShiftEnd event
            // mapped to ShiftEnd.
            if (timeFromNextShiftEvent == 0 || timeFromNextShiftEvent > 0 && Math.Abs(Simulator.Instance.CurrentSimulationTime + timeFromNextShiftEvent) >= SHIFTFRACTIONVALUE)
            {
                TimeEventEnum callEventType = TimeEventEnum.ShiftStart;
                if (shiftType != ShiftTimeTypeEnum.Start)
                {
                    callEventType = TimeEventEnum.ShiftEnd;
                }
                ShiftCallback(callEventType);
            }
        }
    }

}
