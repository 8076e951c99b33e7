 /*
  * Drives scheduled value changes inside the discrete-event simulation. ChangeList holds dated
  * items. As a CProcess, its Body waits in simulated time until each date, keeping the previous
  * and next value so that CurrentValue can interpolate between them. In integer mode it also
  * passes each new value to a callback. GeneralAvailabilityChanger holds items measured in report
  * periods from StartDate. Its Body converts periods to seconds, first catches up to the current
  * simulated moment, then ramps availability one simulated day at a time and reports each step
  * through Callback. Both classes serialize with a version number and compare settings and items
  * in IsEqual.
  */
 using System;
 using System.Collections.Generic;
 using SimBasics;
 using SimCore;
 using System.Runtime.Serialization;

 namespace SyvoLia.Baseclasses
 {
     #region ChangeList

     /// <summary>
     /// The change list is used for changing performance during the simulation.
     /// Can be used for anything, must have a callback that handled the performance
     /// change.
     /// </summary>
     [Serializable]
     public class ChangeList : CProcess, ISerializable
     {
         /// <summary>
         /// Create the change list
         /// </summary>
         public ChangeList()
             : base(false)
         {
         }

         #region ISerializable Members

         /// <summary>
         /// Get object data and place in info class
         /// </summary>
         /// <param name="info"></param>
         /// <param name="context"></param>
         public override void GetObjectData(SerializationInfo info, StreamingContext context)
         {
             // Format version 1; the deserialization constructor reads these four keys back and
             // accepts only this version.
             info.AddValue("pVersion", 1);
             info.AddValue("pList", ChangeItemList);
             info.AddValue("pStart", StartValue);
             info.AddValue("pEnable", Enable);
         }

         /// <summary>
         /// Constructor used upon deserialization
         /// </summary>
         /// <param name="info"></param>
         /// <param name="context"></param>
         protected ChangeList(SerializationInfo info, StreamingContext context)
             : base(false)
         {
             int ver = info.GetInt32("pVersion");
             switch (ver)
             {
                 case 1:
                     ChangeItemList = (List<ChangeItem>)info.GetValue("pList",
                         typeof(List<ChangeItem>));

                     StartValue = info.GetValue("pStart",
                         typeof(object));
                     Enable = info.GetBoolean("pEnable");
                     break;

                 // An unrecognised version returns early. The item list stays the empty one
                 // created by its field initializer, StartValue stays a boxed 100 and Enable stays
                 // false.
                 default:
                     return;
             }
         }
         #endregion

         /// <summary>
         /// Verify that the items in the change list is correct and make sense
         /// </summary>
         /// <param name="error"></param>
         /// <returns></returns>
        public bool Verify(out string error)
        {
            // Accepts the list when dates never decrease. Equal dates in a row pass, because only
            // a strictly earlier date fails. Lists of zero or one item are accepted without a
            // check. Example: dates of day 1, day 10, day 5 fail at the third item, and the scan
            // stops there, so at most one message is added.
            error = "";

            if (ChangeItemList.Count > 1)
            {
                DateTime lastDate = DateTime.MinValue;

                for (int i = 0; i < ChangeItemList.Count; i++)
                {
                    if (ChangeItemList[i].DateChange < lastDate)
                    {
                        error += string.Format("The date for a change is less than the precieding one!\n");
                        break;
                    }

                    lastDate = ChangeItemList[i].DateChange;
                }
            }

            // The result depends only on whether a message was written.
            if (error == "")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Main Function of CProcess
        /// </summary>
        public override void Body()
        {
            // Instant mode needs the callback from the start, even though the loop below calls it
            // only in integer mode.
            if (ChangeType == ChangeTypeEnum.InstantChange && ChangeCallback == null)
            {
                throw new Exception("A callback must exist when the change mode is set to Instant change");
            }

            if (ChangeItemList.Count > 0)
            {
                double nextChange;

                // The present moment as a calendar date, so it can be compared with the item
                // dates; simulation time counts seconds from SimulationStartDate.
                DateTime currentDate = Simulator.Instance.SimulationStartDate.AddSeconds(
                    Simulator.Instance.CurrentSimulationTime);

                int index = 0;

                // Defaults before the scan. NextTime stays at double.MaxValue when no item lies
                // ahead.
                LastTime = 0;
                NextTime = double.MaxValue;

                // First we find the change item that is active now and then go until the list end
                for (index = 0; index < ChangeItemList.Count; index++)
                    if (ChangeItemList[index].DateChange >= currentDate)
                        break;

                // The scan stops at the first item dated now or later. Stepping back one gives the
                // latest item strictly in the past, or -1 when every item lies ahead.
                index--;

                if (index >= 0)
                {
                    // The interval starts at the past change. Its time and value are the lower end
                    // that CurrentValue interpolates from.
                    LastTime = (ChangeItemList[index].DateChange -
                        Simulator.Instance.SimulationStartDate).TotalSeconds;

                    LastValue = ChangeItemList[index].NewValue;
                }
                else
                {
                    // With no past change, the interval starts now, and the value before any
                    // change is StartValue.
                    LastTime = (currentDate - Simulator.Instance.SimulationStartDate).TotalSeconds;

                    // This was not in the change list yet
                    LastValue = StartValue;
                }

                // Back to the first item not yet in the past. An item dated exactly now lands here
                // and leads to a wait of zero seconds.
                index++;

                for (; index < ChangeItemList.Count; index++)
                {
                    NextTime = (ChangeItemList[index].DateChange -
                        Simulator.Instance.SimulationStartDate).TotalSeconds;

                    NextValue = ChangeItemList[index].NewValue;

                    // The wait is relative because NextTime is an absolute offset from the
                    // simulation start. Example: simulation start at the start of day 1, current
                    // time 0 and the first item on day 10 give NextTime 777600 and a wait of
                    // 777600 seconds.
                    nextChange = NextTime - Simulator.Instance.CurrentSimulationTime;

                    // While waiting, LastTime/LastValue and NextTime/NextValue bracket the current
                    // moment, which is what CurrentValue reads.
                    Hold(nextChange);

                    switch (ChangeType)
                    {
                        case ChangeTypeEnum.IntegerChange:
                            // In integer mode the callback receives each value only once its date
                            // is reached.
                            if (ChangeCallback != null)
                                ChangeCallback(NextValue);
                            break;

                        case ChangeTypeEnum.InstantChange:
                            break;
                    }

                    // The reached change becomes the lower end of the next interval.
                    LastTime = NextTime;
                    LastValue = NextValue;
                }

                // With no more changes, CurrentValue falls back to LastValue alone.
                NextValue = null;
            }
            Cancel();
        }

        /// <summary>
        /// IntegerChange calls the callback at each change and lets CurrentValue interpolate.
        /// InstantChange requires a callback, but CurrentValue returns 0 in that mode.
        /// </summary>
        public enum ChangeTypeEnum
        {
            IntegerChange,
            InstantChange
        };

        public delegate void ChangeDelegate(object newValue);

        /// <summary>
        /// The change type for this list
        /// </summary>
        public ChangeTypeEnum ChangeType;

        public bool Enable;

        /// <summary>
        /// The change callback instance
        /// </summary>
        private ChangeDelegate ChangeCallback = null;

        /// <summary>
        /// Items are expected in date order; Verify checks this, Add does not. Add, Clear, Count
        /// and the indexer wrap this list.
        /// </summary>
        internal List<ChangeItem> ChangeItemList = new List<ChangeItem>();

        /// <summary>
        /// LastTime and NextTime are seconds from SimulationStartDate that bracket the current
        /// interval. LastValue and NextValue are the item values at those ends, and null means no
        /// change on that side.
        /// </summary>
        private double LastTime = 0;
        private double NextTime = 0;

        private object LastValue = null;
        private object NextValue = null;

        /// <summary>
        /// A boxed int. Because CurrentValue returns 100 divided by the value, a value of 100 gives
        /// a factor of 1.
        /// </summary>
        public object StartValue = Convert.ToInt32(100);

        /// <summary>
        /// Current value
        /// </summary>
        /// <param name="timeNow"></param>
        /// <returns></returns>
        public double CurrentValue(double timeNow)
        {
            // In integer mode, returns 100 divided by the linearly interpolated value, so values
            // above 100 give factors below 1. Example: LastValue 100 at 0 s, NextValue 80 at
            // 777600 s and the clock at 388800 s give percent 0.5, a value of 90 and a result of
            // about 1.111.
            switch (ChangeType)
            {
                case ChangeTypeEnum.IntegerChange:
                    // Before Body has run, both ends are null, giving a neutral factor of 1.
                    if (LastValue == null && NextValue == null)
                        return 1;

                    if (LastValue == null)
                        return 100.0 / Convert.ToDouble(NextValue);

                    // After the last change NextValue is null, so the factor stays fixed at the
                    // last value.
                    if (NextValue == null)
                        return 100.0 / Convert.ToDouble(LastValue);

                    double diff = NextTime - LastTime;

                    double current = Simulator.Instance.CurrentSimulationTime - LastTime;

                    double percent = current / diff;

                    double retVal = (Convert.ToDouble(NextValue) - Convert.ToDouble(LastValue)) * percent + Convert.ToDouble(LastValue);

                    return 100.0 / retVal;

                // Instant mode reports 0 instead of a factor.
                case ChangeTypeEnum.InstantChange:
                    
                    return 0;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Clear the change list
        /// </summary>
        public void Clear()
        {
            ChangeItemList.Clear();
        }

        /// <summary>
        /// Add a item to the change list
        /// </summary>
        /// <param name="ci"></param>
        public void Add(ChangeItem ci)
        {
            ChangeItemList.Add(ci);
        }

        /// <summary>
        /// Get the number of changes
        /// </summary>
        public int Count
        {
            get
            {
                return ChangeItemList.Count;
            }
        }

        /// <summary>
        /// Return a specific change item
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public ChangeItem this[int index]
        {
            get
            {
                return ChangeItemList[index];
            }
        }

        /// <summary>
        /// Find out if the two lists are equal or not
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool IsEqual(ChangeList other)
        {
            // A null or a different item count fails at once. StartValue and item values are
            // compared with object.Equals, so a boxed int and a boxed double of the same number
            // are not equal.
            if ((object)other == null || Count != other.Count)
                return false;
            else
            {
                if (!object.Equals(StartValue, other.StartValue) || Enable != other.Enable)
                    return false;

                for (int i = 0; i < Count; i++)
                {
                    // Items are compared position by position, so the same changes in another
                    // order are unequal.
                    if (this[i].DateChange != other[i].DateChange ||
                        !object.Equals(this[i].NewValue, other[i].NewValue))
                    {
                        return false;
                    }
                }
            }
            return true;
        } 

    }

    /// <summary>
    /// A change item contains the change date and the new performance
    /// </summary>
    [Serializable]
    public class ChangeItem
    {
        /// <summary>
        /// This overload stores the value boxed as an int, which matters to the object.Equals
        /// comparison in IsEqual.
        /// </summary>
        public ChangeItem(DateTime date, int newPerformance)
        {
            DateChange = date;
            NewValue = newPerformance;
        }

        /// <summary>
        /// Create a the contents
        /// </summary>
        /// <param name="date"></param>
        /// <param name="newValue"></param>
        public ChangeItem(DateTime date, object newValue)
        {
            DateChange = date;
            NewValue = newValue;
        }

        /// <summary>
        /// The date for when a change of the performance should happend
        /// </summary>
        public DateTime DateChange;
        /// <summary>
        /// The new performance to set at the available vehicles
        /// </summary>
        public object NewValue = Convert.ToInt32(50);
    }
    #endregion

    #region GeneralAvailabilityChanger

    /// <summary>
    /// The general availability change list is used for changing general availability during the simulation.
    /// </summary>
    [Serializable]
    public class GeneralAvailabilityChanger : CProcess, ISerializable
    {
        /// <summary>
        /// Receives each new availability as an integer. Null is allowed, and every call site
        /// checks for it.
        /// </summary>
        public GeneralAvailabilityChangedDelegate Callback;

        /// <summary>
        /// Create the change list
        /// </summary>
        public GeneralAvailabilityChanger()
            : base(false)
        {
        }

        public List<GeneralAvailabilityItem> GeneralAvailabilityChangeList = new List<GeneralAvailabilityItem>();
        /// <summary>
        /// Availability before the first change and after reset.
        /// </summary>
        public int StartGeneralAvailability = 100;
        public bool Enable;
        /// <summary>
        /// Unit for each item's PeriodsUntilChange; GetTime2Wait converts it to seconds.
        /// </summary>
        public ReportLengthEnum PeriodLength = ReportLengthEnum.OneMonth;
        /// <summary>
        /// Calendar date the period schedule counts from. MinValue skips the catch-up in Body, so
        /// the schedule starts at the current simulated moment.
        /// </summary>
        public DateTime StartDate = DateTime.MinValue;

        #region ISerializable Members

        /// <summary>
        /// Get object data and place in info class
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Format version 1 under its own key. The other keys share names with ChangeList's
            // keys.
            info.AddValue("gaVersion", 1);
            info.AddValue("pList", GeneralAvailabilityChangeList);
            info.AddValue("pStart", StartGeneralAvailability);
            info.AddValue("pEnable", Enable);
            info.AddValue("gPLength", PeriodLength);

        }

        /// <summary>
        /// Constructor used upon deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected GeneralAvailabilityChanger(SerializationInfo info, StreamingContext context)
            : base(false)
        {
            int ver = info.GetInt32("gaVersion");
            switch (ver)
            {
                case 1:
                    GeneralAvailabilityChangeList = (List<GeneralAvailabilityItem>)info.GetValue("pList",
                        typeof(List<GeneralAvailabilityItem>));

                    StartGeneralAvailability = info.GetInt32("pStart");
                    Enable = info.GetBoolean("pEnable");

                    PeriodLength = (ReportLengthEnum)info.GetValue("gPLength", typeof(ReportLengthEnum));
                    break;

                // An unknown version returns with the field defaults left in place.
                default:
                    return;
            }
        }
        #endregion

        /// <summary>
        /// Verify that the items in the change list is correct and make sense
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public bool Verify(out string error)
        {
            // No item checks are made, so the result is true with an empty message.
            error = "";

            if (error == "")
                return true;
            else
                return false;
        }

        /// <summary>
        /// NextTime encodes the state. It is 0 before Body or reset has run, negative after reset
        /// or once all changes are done, and otherwise the length in seconds of the interval in
        /// progress. CurrentSimulationTime counts seconds into that interval. Example:
        /// LastAvailability 100, NextAvailability 60, NextTime 2592000 and 864000 s elapsed give
        /// mult 1/3 and (int)86.67 = 86.
        /// </summary>
        public int GetCurrentGeneralAvailability()
        {
            if (NextTime == 0)
                return StartGeneralAvailability;

            if (NextTime < 0)
                return LastAvailability;

            double mult = NextTime;

            mult = CurrentSimulationTime / mult;

            return (int)(mult * (NextAvailability - LastAvailability) + LastAvailability);
        }

        public void reset()
        {
            // A negative NextTime makes GetCurrentGeneralAvailability return LastAvailability,
            // which is set to the start value here.
            NextTime = -1;
            CurrentSimulationTime = 0;
            LastAvailability = StartGeneralAvailability;
            NextAvailability = StartGeneralAvailability;
        }

        /// <summary>
        /// Main Function of CProcess
        /// </summary>
        public override void Body()
        {
            // Everything before the first change uses the start value.
            LastAvailability = StartGeneralAvailability;
            double lastRealTime = 0;
            
            int index = 0;

            // One simulated day in seconds; changing availability is reported at this granularity.
            double step = 24 * 3600;

            double next = 0;

            DateTime currentDate;

            // Set when the catch-up ends inside an interval, so the main loop resumes that
            // interval instead of computing the next one.
            bool cont = false;
            // Calculate the volunteer date to correspond with current level of general availability in the
            // middle of the calculations
            if (StartDate != DateTime.MinValue && GeneralAvailabilityChangeList.Count > 0)
            {
                // Catch-up walks the schedule from StartDate. Each item's periods are converted to
                // seconds from the date reached so far, until that date is no longer before now or
                // the items run out.
                DateTime realCurrentDateAndTime = Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime);

                DateTime lastRealDateTime;

                currentDate = lastRealDateTime = StartDate;
                while (currentDate < realCurrentDateAndTime && index < GeneralAvailabilityChangeList.Count)
                {
                    next = GeneralAvailabilityChangeList[index].PeriodsUntilChange;
                    NextAvailability = GeneralAvailabilityChangeList[index].NewGeneralAvailability;

                    lastRealTime = GetTime2Wait(currentDate, next);

                    NextTime = lastRealTime;
                    lastRealDateTime = currentDate;
                    currentDate = currentDate.AddSeconds(lastRealTime);
                    index++;
                }

                // Back to the item whose interval contains or ends at now.
                index--;

                // Seconds already spent in that interval, capped at its length. Subtracting them
                // leaves the remaining wait. Example: an interval of 2592000 s entered 864000 s
                // ago leaves 1728000 s.
                CurrentSimulationTime = Math.Min((realCurrentDateAndTime - lastRealDateTime).TotalSeconds, NextTime);

                lastRealTime -= CurrentSimulationTime;

                // The availability at the start of that interval is the previous item's value, or
                // the start value when it is the first item.
                if (index > 0)
                {
                    LastAvailability = GeneralAvailabilityChangeList[index - 1].NewGeneralAvailability;
                }

                // The interpolated availability at the current point in the interval is reported
                // straight away.
                if (Callback != null)
                    Callback((int)((NextAvailability - LastAvailability) * CurrentAvailabilityPercent(0, NextTime, CurrentSimulationTime) + LastAvailability));
               
                // If the interval ends exactly now it is finished, and the loop starts with the
                // next item; otherwise the rest of it is resumed.
                if (currentDate == realCurrentDateAndTime)
                    index++;
                else
                    cont = true;
            }
            else if (Callback != null)
            {
                // Without a catch-up, the start value is reported immediately.
                Callback(LastAvailability);
            }

            if (GeneralAvailabilityChangeList.Count > 0)
            {
                // Intervals computed in the loop are measured from the present moment onward.
                DateTime realNextChange = Simulator.Instance.SimulationStartDate.AddSeconds(
                    Simulator.Instance.CurrentSimulationTime);
                // Terminated ends the schedule between items.
                for (; !Terminated && index < GeneralAvailabilityChangeList.Count; index++)
                {

                    if (!cont)
                    {
                        next = GeneralAvailabilityChangeList[index].PeriodsUntilChange;
                        NextAvailability = GeneralAvailabilityChangeList[index].NewGeneralAvailability;
                    
                        lastRealTime = GetTime2Wait(realNextChange, next);
                        
                        NextTime = lastRealTime;

                         // Elapsed time restarts at zero for each fresh interval.
                         CurrentSimulationTime = 0;
                        realNextChange = realNextChange.AddSeconds(lastRealTime);
                    }
                    else
                    {
                        // The first pass after the catch-up reuses the remaining and elapsed time
                        // already computed.
                        cont = false;
                    }

                    // A flat interval needs no intermediate reports, so it is held in one wait.
                    if (NextAvailability == LastAvailability)
                    {
                        Hold(lastRealTime);
                    }
                    else
                    {
                        // A changing interval is held one day at a time, with a report after each
                        // step, so the value ramps linearly. Example: 100 to 70 over three days
                        // reports 90, 80 and 70.
                        while (lastRealTime > 0)
                        {
                            if (lastRealTime >= step)
                            {
                                Hold(step);
                                CurrentSimulationTime += step;
                                lastRealTime -= 86400; 
                            }
                            else
                            {
                                // The last partial day completes the interval.
                                Hold(lastRealTime);
                                CurrentSimulationTime += lastRealTime;
                                lastRealTime = 0;
                            }
                            if (Callback != null)
                                Callback((int)((NextAvailability - LastAvailability) * CurrentAvailabilityPercent(0, NextTime, CurrentSimulationTime) + LastAvailability));
                        }
                    }

                    LastAvailability = NextAvailability;
                }
                // A negative NextTime marks the schedule as finished for
                // GetCurrentGeneralAvailability, and the final value is reported once more.
                NextTime = -1;
                if (Callback != null)
                    Callback(LastAvailability);
            }
            Cancel();
        }

        /// <summary>
        /// Clear the change list
        /// </summary>
        public void Clear()
        {
            GeneralAvailabilityChangeList.Clear();
        }

        /// <summary>
        /// Add a item to the change list
        /// </summary>
        /// <param name="pi"></param>
        public void Add(GeneralAvailabilityItem pi)
        {
            GeneralAvailabilityChangeList.Add(pi);
        }

        /// <summary>
        /// Converts a count of periods starting at now into seconds. Days and weeks have fixed
        /// lengths and accept fractions, so 1.5 weeks gives 907200. Months, quarters and years are
        /// added one calendar step at a time, so their length depends on now. A fractional count of
        /// those is rounded up, because the loop runs while i is below periods. PeriodLength values
        /// not listed give 0.
        /// </summary>
        private double GetTime2Wait(DateTime now, double periods)
        {
            double timeToWait = 0;

            switch (PeriodLength)
            {
                case ReportLengthEnum.OneDay:
                    return periods * 3600 * 24;

                case ReportLengthEnum.OneMonth:

                    DateTime n = now;
                    for (int i = 0; i < periods; i++)
                    {
                        // Each step uses the length of the actual calendar month starting at n,
                        // for example 2678400 seconds for a 31-day month.
                        timeToWait += (n.AddMonths(1) - n).TotalSeconds;
                        n = n.AddMonths(1);
                    }

                    break;

                case ReportLengthEnum.OneWeek:
                    return periods * 7 * 3600 * 24;

                case ReportLengthEnum.OneYear:

                    n = now;
                    for (int i = 0; i < periods; i++)
                    {
                        timeToWait += (n.AddMonths(12) - n).TotalSeconds;
                        n = n.AddMonths(12);
                    }

                    break;

                case ReportLengthEnum.ThreeMonth:

                    n = now;
                    for (int i = 0; i < periods; i++)
                    {
                        timeToWait += (n.AddMonths(3) - n).TotalSeconds;
                        n = n.AddMonths(3);
                    }
                    break;
            }

            return timeToWait;
        }

        /// <summary>
        /// The fraction of the interval from lastTime to nextTime that current has reached. Body
        /// passes 0 as lastTime at both call sites, so the result is current / nextTime there.
        /// </summary>
        private double CurrentAvailabilityPercent(double lastTime, double nextTime, double current)
        {
            double diff = nextTime - lastTime;

            double cur = current - lastTime;

            double percent = cur / diff;

            return percent;

        }

        private double NextTime = 0;

        private int LastAvailability;
        private int NextAvailability;

        /// <summary>
        /// Seconds elapsed within the interval in progress, kept apart from the simulator's own
        /// clock.
        /// </summary>
        private double CurrentSimulationTime;

        /// <summary>
        /// Get the number of changes
        /// </summary>
        public int Count
        {
            get
            {
                return GeneralAvailabilityChangeList.Count;
            }
        }

        /// <summary>
        /// Return a specific change item
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public GeneralAvailabilityItem this[int index]
        {
            get
            {
                return GeneralAvailabilityChangeList[index];
            }
        }

        /// <summary>
        /// Find out if the two lists are equal or not
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool IsEqual(GeneralAvailabilityChanger other)
        {
            // Unlike ChangeList.IsEqual, this also compares StartDate and PeriodLength. Items are
            // compared position by position.
            if ((object)other == null || Count != other.Count)
                return false;
            else
            {
                if (StartGeneralAvailability != other.StartGeneralAvailability ||
                    Enable != other.Enable ||
                    PeriodLength != other.PeriodLength ||
                    StartDate != other.StartDate)
                {
                    return false;
                }

                for (int i = 0; i < Count; i++)
                {
                    if (this[i].NewGeneralAvailability != other[i].NewGeneralAvailability ||
                        this[i].PeriodsUntilChange != other[i].PeriodsUntilChange)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public delegate void GeneralAvailabilityChangedDelegate(int generalAvailability);
    }

    /// <summary>
    /// A general availability item contains the periods until the change and the new general availability
    /// </summary>
    [Serializable]
    public class GeneralAvailabilityItem
    {
        public GeneralAvailabilityItem(double periodsUntilChange, int generalAvailability)
        {
            PeriodsUntilChange = periodsUntilChange;
            NewGeneralAvailability = generalAvailability;
        }

        /// <summary>
        /// Counted in units of the owning changer's PeriodLength, from the end of the previous
        /// item's interval.
        /// </summary>
        public double PeriodsUntilChange = 0;
        public int NewGeneralAvailability = 50;
    }
    #endregion

 }
