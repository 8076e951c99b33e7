/*
 * Models a weekly shift pattern as seven per-day lists of timed events such as starts, breaks and
 * ends, built from a ShiftSchedule, from utilization and hour figures, or entry by entry through
 * SetTime. Callers walk the pattern with GetNextTime, which moves a day and index cursor forward
 * and returns the seconds until the next non-blank event, wrapping across days. IDs are either
 * taken from the shared CUniqueID instance or reported to it through SetMinID. Serialization
 * stores the day lists as one value and finds newer keys by enumeration, so older data still
 * loads.
 */
using System;
using Framework.Serialization;
using System.Collections.Generic;
using SimCore;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public partial class Shift : System.Runtime.Serialization.ISerializable
    {
        public int ID = -1;
        public ShiftTypeEnum ShiftType = ShiftTypeEnum.NoSchedule;
        public Guid GUID = Guid.Empty;
        public Guid ShiftExceptionGUID = Guid.Empty;
        public List<int> ShiftScheduleIDs = null;
        public int MealBreakVariation = 0;
        public int ShiftEndVariation = 0;

        /// <summary>
        /// Indexed by day of week 0 to 6, which callers reach with day % 7; a day's list stays null
        /// until an event is added to it.
        /// </summary>
        protected List<ShiftTimeInfo>[] ShiftTimes = new List<ShiftTimeInfo>[7];
        private const int EasyShiftDivider = 3;		// This gives three breaks

        /// <summary>
        /// Normal Shift
        /// </summary>
        /// <param name="id"></param>
        /// <param name="shiftType"></param>
        public Shift(int id, ShiftTypeEnum shiftType)
        {
            // -1 asks CUniqueID for a new ID; any other value is kept as given and passed to
            // SetMinID, as the loading constructor also does.
            if (id == -1)
            {
                this.ID = CUniqueID.Instance.GetID();
            }
            else
            {
                this.ID = id;
                CUniqueID.Instance.SetMinID(id);
            }
            // The type check comes after the ID is assigned, so a rejected call has already taken
            // or reported an ID.
            if ((shiftType == ShiftTypeEnum.Easy) || (shiftType == ShiftTypeEnum.NoSchedule))
            {
                throw new Exception("Use the other constructor for easy shift schedule type!");
            }
            this.ShiftType = shiftType;
        }

        /// <summary>
        /// Normal shift with a GUID; Guid.Empty gives a new one.
        /// </summary>
        public Shift(ShiftTypeEnum shiftType, Guid guid)
            : this(-1, shiftType)
        {
            GUID = guid == Guid.Empty ? Guid.NewGuid() : guid;
        }

        /// <summary>
        /// Easy Shiftconstructor
        /// </summary>
        /// <param name="utilization">This is the percentage of each shift that is actually used for productive time.</param>
        /// <param name="hoursPerShift">Number of hours each shift is designed to run. This does not include lunch break	and other breaks.</param>
        /// <param name="shiftPerWeek"></param>
        public Shift(int utilization, double hoursPerShift, int shiftPerWeek)
        {
            ShiftType = ShiftTypeEnum.Normal;
            ID = CUniqueID.Instance.GetID();
            double hoursPerWeek = hoursPerShift * shiftPerWeek;

            int breakTime = (int)(((7 * 24) - hoursPerWeek)*(60*60));  // total break time per Week
            // 60 * (60/100.0) is 36, which turns hours times a percentage into seconds: 8 hours at
            // 80% gives 8*80*36 = 23040 seconds up and 8*20*36 = 5760 seconds down.
            int uptime = (int)(hoursPerShift*utilization * (60 * (60/100.0)));			// Uptime per Shift
            int breaks = (int)(hoursPerShift*(100-utilization) * (60 * (60/100.0)));	// Down time per Shift		
            // Equal Up intervals

            uptime = uptime/EasyShiftDivider;  // Ignore the Meal break
            // Continuing the example, each of the three working periods gets 7680 seconds and each
            // of the two breaks 2880; integer division drops any remainder.
            breaks = breaks/2;					// Use Tea breaks only

            breakTime = (breakTime)/shiftPerWeek;  // Time on breaks in a shift

            ShiftType = ShiftTypeEnum.Easy;

            double time=0;
            ShiftTimeInfo sti=null;
            // Every day gets the same pattern. With the example figures a day holds Start 0,
            // MealBreak 7680, Start 10560, MealBreak 18240, Start 21120 and ShiftEnd 28800, the
            // full 8 hours.
            for(int day=0;day<7;day++)			// For all days in period
            {
                time = 0;
                this.ShiftTimes[day] = new List<ShiftTimeInfo>();
                for(int i=0;i<EasyShiftDivider;i++)		// For all working periods
                {
                    sti = new ShiftTimeInfo(time, ShiftTimeTypeEnum.Start);
                    this.ShiftTimes[day].Add(sti);
                    // At 100% utilization there are no breaks: one Start, then the whole uptime,
                    // and setting i to the divider ends the loop after a single ShiftEnd is added.
                    if (breaks == 0)
                    {
                        time += uptime*EasyShiftDivider;
                        i=EasyShiftDivider;			// End shift
                    }
                    else
                    {
                        time += uptime;					// Normal time
                    }
				
                    // Each break entry marks only its start; the next Start entry is placed
                    // after the break duration.
                    if ((breaks > 0) && (i != (EasyShiftDivider-1)))	// If there are break
                    {
                        sti = new ShiftTimeInfo(time, ShiftTimeTypeEnum.MealBreak);
                        this.ShiftTimes[day].Add(sti);
                        time += breaks;
                    }
                    else
                    {
                        // The last working period ends the shift instead of starting a break.
                        sti = new ShiftTimeInfo(time, ShiftTimeTypeEnum.ShiftEnd);
                        this.ShiftTimes[day].Add(sti);
                    }
                }
            }
        }

        public Shift(ShiftSchedule shift)
        {
            ShiftTimeInfo sti = null;
            ShiftTimeTypeEnum timeType = ShiftTimeTypeEnum.Blank;
            this.ShiftType = shift.ShiftType;
            this.ID = shift.ID;
            double time;
            for (int day = 0; day < 7; day++)			// For all days in period		
            {
                for (int element = 0; element < shift.TimesEachDay; element++)
                {
                    time = shift.GetTimeInSeconds(day, element, ref timeType);
                    // Blank entries from the schedule are dropped, so a day with none left stays
                    // null and positions here can differ from the schedule's element numbers.
                    if (timeType != ShiftTimeTypeEnum.Blank)
                    {
                        if (this.ShiftTimes[day] == null)
                        {
                            this.ShiftTimes[day] = new List<ShiftTimeInfo>();
                        }
                        sti = new ShiftTimeInfo(time, timeType);
                        this.ShiftTimes[day].Add(sti);
                    }
                }
            }
            // Only rolling schedules copy their schedule IDs; for other types ShiftScheduleIDs
            // stays null.
            if (shift.ShiftType == ShiftTypeEnum.Rolling)
            {
                this.ShiftScheduleIDs = new List<int>();
                for (int element = 0; element < shift.ShiftScheduleIDs.Count; element++)
                {
                    this.ShiftScheduleIDs.Add((int)shift.ShiftScheduleIDs[element]);
                }
            }
            this.MealBreakVariation = shift.MealBreakVariation;
            this.ShiftEndVariation = shift.ShiftEndVariation;
        }

        #region Serializtion

        protected Shift(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Required keys are read in order; if any is missing or has the wrong type, the catch
            // sets the type to Easy and keeps whatever fields were read before the failure.
            try
            {
                ShiftType = (ShiftTypeEnum)info.GetValue("sSM", typeof(ShiftTypeEnum));
                object valuefortype = info.GetValue("sST", typeof(object));
                ShiftTimes = (List<ShiftTimeInfo>[])valuefortype;
                ID = info.GetInt32("ssID");
                ShiftExceptionGUID = (Guid)info.GetValue("ssGD", typeof(Guid));
                ShiftScheduleIDs= (List<int>)info.GetValue("ssRSIDs", typeof(List<int>));
                // Newer keys are found by enumerating the entries, so an absent key leaves its
                // field at its default instead of throwing.
                foreach (System.Runtime.Serialization.SerializationEntry e in info) if (e.Name == "ssG") GUID = (Guid)e.Value;
                foreach (System.Runtime.Serialization.SerializationEntry e in info) if (e.Name == "ssN") Name = (string)e.Value; else if (e.Name == "ssEWT") ExtraWorkerTime = (int)e.Value;
                foreach (System.Runtime.Serialization.SerializationEntry e in info) if (e.Name == "ssMBV") MealBreakVariation = (int)e.Value; else if (e.Name == "ssSEV") ShiftEndVariation = (int)e.Value;
                CUniqueID.Instance.SetMinID(ID);
            }
            catch
            {
                ShiftType = ShiftTypeEnum.Easy;
            }

        }

        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("sSM", this.ShiftType);
            // The whole array is stored as one value, and the loading constructor reads it back as
            // one value.
            info.AddValue("sST", this.ShiftTimes);
            info.AddValue("ssID", this.ID);
            info.AddValue("ssGD", this.ShiftExceptionGUID);
            info.AddValue("ssRSIDs", this.ShiftScheduleIDs);
            info.AddValue("ssG", this.GUID);
            info.AddValue("ssN", this.Name);
            info.AddValue("ssEWT", this.ExtraWorkerTime);
            info.AddValue("ssMBV", this.MealBreakVariation);
            info.AddValue("ssSEV", this.ShiftEndVariation);
        }

        #endregion

        public ShiftTimeInfo GetTimeInfo(int Day, int Index)
        {
            // Day wraps modulo 7, so day 9 reads day 2; a day with no list or an index past the
            // end gives null.
            Day = Day%7;
            if( (ShiftTimes[Day]==null) || (ShiftTimes[Day].Count <= Index) )
                return null;
            return (ShiftTimeInfo) ShiftTimes[Day][Index];
        }

        /// <summary>
        /// Sets the time at the index of the day; an index past the end adds it.
        /// </summary>
        public void SetTime(int day, int index, ShiftTimeInfo info)
        {
            day = day % 7;
            if (ShiftTimes[day] == null)
                ShiftTimes[day] = new List<ShiftTimeInfo>();
            // An index at or past Count appends, so with two entries an index of 5 lands at
            // position 2.
            if (index < ShiftTimes[day].Count)
                ShiftTimes[day][index] = info;
            else
                ShiftTimes[day].Add(info);
        }

        public int GetTimesDuringDay(int day)
        {
            day = day % 7;
            if (this.ShiftTimes[day] == null)
            {
                return 0;
            }
            return this.ShiftTimes[day].Count;
        }

        /// <summary>
        /// Day and index must name an existing entry. The loop steps forward, moving to the next
        /// day at the end of a list or on a day with no list and adding 24 hours for each day
        /// crossed, until it finds a non-blank entry; day is not reduced modulo 7 and keeps
        /// growing. Example: from day 0's last entry at 28800 to day 1's first entry at 0 gives
        /// 86400 + 0 - 28800 = 57600 seconds.
        /// </summary>
        public ShiftTimeInfo GetNextTime(ref int day, ref int index, out double timeUntilEvent)
        {
            timeUntilEvent = 0.0;
            double startingTime =this.ShiftTimes[day % 7][index].ShiftTimeInSeconds;
            do
            {
                //go to next day
                if (this.ShiftTimes[day % 7] == null || index + 1 == this.ShiftTimes[day % 7].Count)
                {
                    timeUntilEvent += 24*60*60;
                    day++;
                    index = 0;
                }

                //next entry
                else
                {
                    index++;
                }
            } while( (this.ShiftTimes[day % 7] == null) || (this.ShiftTimes[day % 7][index].TimeType == ShiftTimeTypeEnum.Blank));
            timeUntilEvent += this.ShiftTimes[day % 7][index].ShiftTimeInSeconds - startingTime;

            return this.ShiftTimes[day % 7][index];
        }
    }
}
