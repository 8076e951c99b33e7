/*
 * Runs a weekly shift timetable as a simulation process and reports every change of shift state
 * through a callback. It also keeps a date-sorted, non-overlapping list of exception periods that
 * can interrupt that timetable. ShiftSchedule keeps up to 12 time points per weekday in
 * ShiftTimes, with their kinds in TimeTypes. Body turns these into holds and callbacks through
 * GetFirstValidTime, GetTimeInSeconds and GetTimeSpan2NextTime, which move the shared
 * ShiftDay/ShiftIndex cursor by ref. Rolling mode switches to another schedule from
 * RollingShiftSchedules each week, and Easy mode cycles fixed lengths instead of using the table.
 * Exceptions must be set, with their referenced schedules resolved, while the simulator is
 * ReadyForRestart.
 */
using System;
using System.Collections;

using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SimCore;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// The class is a CProcess whose Body drives the callbacks. It does its own ISerializable
	/// persistence, so the names used when writing must match the names read back in the protected
	/// constructor.
	/// </summary>
	[Serializable()]
	public class ShiftSchedule : CProcess, ISerializable
	{
		/// <summary>
		/// An id of -1 draws a new ID from CUniqueID. Any other id is kept and passed to SetMinID.
		/// The mode is Normal, so ShiftScheduleIDs stays null because only the Rolling setter
		/// creates that list.
		/// </summary>
		public ShiftSchedule(int id)
            : base(false)
		{
			// Every type slot starts as Blank, so no slot counts as a time point until it is
			// edited. ShiftTimes keeps its default zeros.
			for (int day=0; day<7; day++)
				for (int timeIndex=0; timeIndex<TimeTypes.GetLength(1); timeIndex++)
				{
					TimeTypes[day, timeIndex] = ShiftTimeTypeEnum.Blank;
				}

			if (id == -1)
				m_ID = CUniqueID.Instance.GetID();
			else
			{
				m_ID = id;
				CUniqueID.Instance.SetMinID(id);
			}

            ShiftType = ShiftTypeEnum.Normal;
		}

		/// <summary>
		/// Builds an Easy mode schedule from percentages and hours. For example, 8 hours per shift,
		/// 5 shifts per week and 90 utilization give 168-40=128 h off (460800 s), ShiftLength
		/// 8*90*36=25920 s and BreakLength 8*10*36=2880 s. Those values later become 8640 s per
		/// block, 1440 s per break and 92160 s off per cycle. Five cycles of 28800+92160 s fill
		/// exactly 604800 s, one week.
		/// </summary>
		public ShiftSchedule(int id, int shiftUtilization, double hoursPerShift, int shiftPerWeek, ShiftCallbackDelegate scb)
            : base(false)
		{
			int day, timeIndex;
			for (day=0; day<7; day++)
				for (timeIndex=0; timeIndex<TimeTypes.GetLength(1); timeIndex++)
				{
					TimeTypes[day, timeIndex] = ShiftTimeTypeEnum.Blank;
				}

			if (id == -1)
				m_ID = CUniqueID.Instance.GetID();
			else
			{
				m_ID = id;
				CUniqueID.Instance.SetMinID(id);
			}

            double totalTime = hoursPerShift * shiftPerWeek;

            // This range check runs before any length is derived. Totals above one week (168 h) or
            // below zero are rejected.
            if (totalTime < 0 || totalTime > 168)
                throw new Exception("Total shift time must be between 0 and 168!");
            
            NotScheduledTime = (int)((168.0 - totalTime) * 3600.0);
            // Multiplying by 36 is hours*3600/100, which turns a percentage of the shift hours
            // into seconds.
            ShiftLength = (int)(hoursPerShift * shiftUtilization * 36);
            BreakLength = (int)(hoursPerShift * (100 - shiftUtilization) * 36);
			
			// Body works each Easy shift as three blocks with two breaks between them. That is why
			// the work time is split by 3 and the break time by 2.
			int compressionRatio = 3;
            ShiftLength /= compressionRatio;
			BreakLength /= (compressionRatio - 1);
            // The weekly off time is spread evenly, one portion after each shift.
            NotScheduledTime /= shiftPerWeek;
            
            ShiftCallback = scb;
            // Easy makes Body use the fixed-length cycle instead of the timetable.
            ShiftType = ShiftTypeEnum.Easy;
		}


		//--------------SERIALIZATION STUFF--------------
		protected ShiftSchedule(SerializationInfo info, StreamingContext context)
            : base(false)
		{
			// If any of the required values is missing, the outer catch drops the object into Easy
			// mode. In that case ShiftLength, BreakLength and NotScheduledTime are still zero,
			// because they are never serialized.
			try
			{
				ShiftType = (ShiftTypeEnum)info.GetValue("shiftMode", typeof(ShiftTypeEnum));
                
                object o = info.GetValue("ShiftTimes", typeof(object));				
				// Field initializers run before this body, so the freshly created 7x12 arrays are
				// replaced here by the saved arrays with their saved sizes.
				ShiftTimes = (double[,])o;

				o = info.GetValue("TimeTypes", typeof(object));
				TimeTypes = ((ShiftTimeTypeEnum[,])o);
				
				m_ID = info.GetInt32("ssID");
				
				extraWorkerTime = info.GetInt32("ssExtraWorkerTime");
				m_Exceptions = (ShiftScheduleExceptions)info.GetValue("ssExceptions", typeof(ShiftScheduleExceptions));
                // The rolling IDs and the two variations are optional. When any of them is absent,
                // the values not yet read keep their defaults and loading still succeeds.
                try
                {
                    ShiftScheduleIDs = (ArrayList)info.GetValue("ssRollingShiftIDs", typeof(ArrayList));
                    MealBreakVariation = info.GetInt32("ssMBV");
                    ShiftEndVariation = info.GetInt32("ssSEV");
                }
                catch
                {
                }
				// SetMinID runs only when the outer try gets this far, so a failed load never
				// passes its ID on.
				CUniqueID.Instance.SetMinID(m_ID);
			}
			catch
			{
                ShiftType = ShiftTypeEnum.Easy;
			}
		}

		/// <summary>
		/// The keys written here must match the keys read in the protected constructor. The Easy
		/// lengths, the callback, the rolling schedule list and the runtime cursor are not written.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);

            info.AddValue("shiftMode", this.ShiftType);

            info.AddValue("ShiftTimes", ShiftTimes);
            info.AddValue("TimeTypes", TimeTypes);
			
			info.AddValue("ssID", m_ID);

			info.AddValue("ssExtraWorkerTime", extraWorkerTime);
			info.AddValue("ssExceptions", m_Exceptions);

            info.AddValue("ssRollingShiftIDs", ShiftScheduleIDs);
            info.AddValue("ssMBV", MealBreakVariation);
            info.AddValue("ssSEV", ShiftEndVariation);
		}

		//--------------------------------------------
		/// <summary>
		/// Required for CProcess-derived classes.
		/// </summary>
		public override void Body()
		{
            // Normal and Rolling share one loop. It waits until the next time point or exception
            // start, reports the point's type and moves the cursor forward. Easy cycles the stored
            // lengths. Both loops run for the life of the process.
            switch (ShiftType)
            {
                case ShiftTypeEnum.Normal:
                case ShiftTypeEnum.Rolling:
                    {
                        int newShift = 0;
                        double currentShiftTime;
                        DateTime shiftDateOrigin;

                        ShiftTimeTypeEnum type = ShiftTimeTypeEnum.Blank;

                        // The current simulated date is the simulation start date plus the elapsed
                        // simulation seconds. This conversion is repeated wherever the code needs
                        // "now".
                        DateTime now = Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime);
                        ShiftSchedule ss = this;
                        shiftDateOrigin = now.AddHours(-now.TimeOfDay.TotalHours);
                        while (shiftDateOrigin.DayOfWeek != DayOfWeek.Monday)
                            shiftDateOrigin = shiftDateOrigin.AddDays(1);

                        if (ShiftType == ShiftTypeEnum.Rolling)
                        {
                            // Rolling mode takes its starting week from the first listed schedule.
                            // RollingShiftSchedules must be assigned and non-empty before Body
                            // runs.
                            ss = RollingShiftSchedules[0];
                        }

                        currentShiftTime = ss.GetFirstValidTime(now, ref ShiftDay, ref ShiftIndex);
                        // ShiftDay is a Monday-based day count that can go past 6. For example, at
                        // Sunday 22:00 with the next point on Monday 06:00, ShiftDay becomes 7 and
                        // newShift becomes 1.
                        newShift = ShiftDay / 7;

                        type = ShiftTimeTypeEnum.Blank;
                        // When the first point falls in the next week, the seconds that belong to
                        // the old week's point are stripped off, leaving only the time to Monday
                        // midnight. In the Sunday 22:00 example that leaves 7200 s. The first
                        // point of that week's schedule, measured from its Monday, is then added.
                        if (ShiftType == ShiftTypeEnum.Rolling && newShift != 0)
                        {
                            double timeToRemove = ss.GetTimeInSeconds(ShiftDay, ShiftIndex, ref type);
                            currentShiftTime -= timeToRemove;
                            currentShiftTime -= ((ShiftDay % 7) * 86400);

                            ss = RollingShiftSchedules[(ShiftDay / 7) % RollingShiftSchedules.Count];

                            while (ShiftDay % 7 != 0)
                                ShiftDay--;

                            int weekOfs = ShiftDay;
                            DateTime weekStart = now.Date.AddDays(ShiftDay);
                            while (weekStart.DayOfWeek != DayOfWeek.Monday)
                                weekStart = weekStart.AddDays(-1);
                            ShiftIndex = 0;
                            timeToRemove = ss.GetFirstValidTime(weekStart, ref ShiftDay, ref ShiftIndex);
                            currentShiftTime += timeToRemove;
                            ShiftDay += weekOfs;
                        }
                        // Only the type is needed here. An upcoming Start means the worker is
                        // currently off shift, so ShiftEnd is reported. Any other type reports
                        // Blank.
                        ss.GetTimeInSeconds(ShiftDay, ShiftIndex, ref type);

                        if (!this.Terminated)
                        {
                            if (type == ShiftTimeTypeEnum.Start)
                            {
                                currentState = ShiftTimeTypeEnum.ShiftEnd;
                                ShiftCallback(ShiftTimeTypeEnum.ShiftEnd);
                            }
                            else
                            {
                                currentState = ShiftTimeTypeEnum.Blank;
                                ShiftCallback(ShiftTimeTypeEnum.Blank);
                            }

                            ShiftExceptionItem exception = null;
                            double exceptionHold = -1;
                            if (Exceptions != null && Exceptions.Count > 0)
                            {
                                // NextExceptionItem returns the first exception that has not yet
                                // ended. For one already in progress, exceptionHold is zero or
                                // negative and it is handled at once.
                                exception = Exceptions.NextExceptionItem(now);
                                if (exception != null)
                                {
                                    exceptionHold = (exception.StartDate - now).TotalSeconds;
                                }
                            }

                            while (true)
                            {
                                // The exception is handled when it begins no later than the next
                                // time point. A non-positive hold skips the wait.
                                if (exception != null && exceptionHold <= currentShiftTime)
                                {
                                    if (exceptionHold > 0)
                                        Hold(exceptionHold);

                                    currentState = ShiftTimeTypeEnum.ShiftEnd;
                                    // Free periods are reported as FreePeriod. Every other
                                    // exception type first reports ShiftEnd.
                                    if (exception.Type == ShiftExceptionItem.ExceptionTypeEnum.Free)
                                        ShiftCallback(ShiftTimeTypeEnum.FreePeriod);
                                    else
                                        ShiftCallback(ShiftTimeTypeEnum.ShiftEnd);

                                    double timeToHold = 0;
                                    switch (exception.Type)
                                    {
                                        case ShiftExceptionItem.ExceptionTypeEnum.Free:
                                            // A Free exception holds until its EndDate, measured
                                            // from the current simulated time rather than from the
                                            // captured now.
                                            timeToHold = (exception.EndDate - Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime)).TotalSeconds;
                                            Hold(timeToHold);
                                            break;
                                        // An OtherSchedule exception steps through the points of
                                        // exception.ShiftSchedule until the exception's whole days
                                        // run out, then holds until EndDate. SetShiftExceptions
                                        // must have resolved that schedule first.
                                        case ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule:
                                            int dayIndex = 0;
                                            int timeIndex = 0;
                                            int startDayIndex = 0;
                                            int numOfDays = (int)(exception.EndDate - exception.StartDate).TotalDays;

                                            currentShiftTime = exception.ShiftSchedule.GetFirstValidTime(Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime), ref startDayIndex, ref timeIndex);
                                            // DayOfWeek counts Sunday as 0, so subtracting 1 and
                                            // wrapping -1 to 6 gives a Monday-based index, the
                                            // same convention GetFirstValidTime uses.
                                            dayIndex = (int)(Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime)).DayOfWeek - 1;

                                            if (dayIndex <0)
                                                dayIndex += 7;

                                            // Steps continue while the cursor day lies before the
                                            // exception's last day. For a 3-day exception starting
                                            // Wednesday (dayIndex 2), points on days 2 to 4 are
                                            // followed.
                                            while (startDayIndex < numOfDays + dayIndex)
                                            {
                                                Hold(currentShiftTime);
                                                exception.ShiftSchedule.GetTimeInSeconds(startDayIndex, timeIndex, ref type);
                                                currentState = type;
                                                ShiftCallback(type);

                                                currentShiftTime = exception.ShiftSchedule.GetTimeSpan2NextTime(ref startDayIndex, ref timeIndex);
                                            }

                                            timeToHold = (exception.EndDate - Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime)).TotalSeconds;
                                            Hold(timeToHold);
                                            break;
                                        default:
                                            break;
                                    }

                                    // After an exception the cursor is rebuilt. ShiftDay counts
                                    // days from the Monday-based weekday of the simulation start
                                    // plus the whole days from Body's captured now to EndDate. ofs
                                    // rounds this down to a week boundary.
                                    ShiftDay = (int)Simulator.Instance.SimulationStartDate.DayOfWeek;
                                    if ((ShiftDay -= 1) < 0)
                                        ShiftDay += 7;

                                    ShiftDay += (int)(exception.EndDate - now).TotalDays;
                                    newShift = ShiftDay / 7;
                                    ShiftIndex = 0;
                                    int ofs = ShiftDay;
                                    ofs = ((ofs) / 7) * 7;

                                    if (ShiftType == ShiftTypeEnum.Rolling)
                                    {
                                        // In Rolling mode the week number picks the schedule,
                                        // cycling through the list modulo its length.
                                        ss = RollingShiftSchedules[(ShiftDay / 7) % RollingShiftSchedules.Count];
                                    }
                                    // This search resets ShiftDay to the weekday of EndDate, or
                                    // later if the next point lies in a following day.
                                    currentShiftTime = ss.GetFirstValidTime(exception.EndDate, ref ShiftDay, ref ShiftIndex);

                                    if (ShiftDay < 7)
                                    {
                                        currentShiftTime -= ((ofs) % 7) * 86400;
                                    }

                                    if (ShiftType == ShiftTypeEnum.Rolling && ShiftDay >= 7)
                                    {
                                        ofs += ShiftDay;
                                        currentShiftTime -= ss.GetTimeInSeconds(ShiftDay, ShiftIndex, ref type);

                                        currentShiftTime -= ((ShiftDay % 7) * 86400);
                                        ShiftIndex = 0;
                                        ss = RollingShiftSchedules[(ofs / 7) % RollingShiftSchedules.Count];
                                        DateTime tempDate = exception.EndDate;
                                        while(tempDate.DayOfWeek != DayOfWeek.Monday)
                                            tempDate = tempDate.AddDays(-1);

                                        currentShiftTime += ss.GetFirstValidTime(tempDate, ref ShiftDay, ref ShiftIndex);
                                    }

                                    // Adding the week offset turns the week-relative day back into
                                    // the absolute day count that Body uses to pick Rolling weeks.
                                    ShiftDay += ofs;
                                    newShift = ShiftDay / 7;
                                    ss.GetTimeInSeconds(ShiftDay, ShiftIndex, ref type);

                                    // An upcoming Start means the worker is between shifts, so the
                                    // state is taken from the nearest earlier non-blank point.
                                    // Otherwise the worker is inside a shift and Start is
                                    // reported.
                                    if (type == ShiftTimeTypeEnum.Start)
                                    {
                                        type = ss.GetPreciedingType(ShiftDay, ShiftIndex);
                                        currentState = type;
                                        ShiftCallback(type);
                                    }
                                    else
                                    {
                                        currentState = ShiftTimeTypeEnum.Start;
                                        ShiftCallback(ShiftTimeTypeEnum.Start);
                                    }

                                    if (Exceptions != null)
                                    {
                                        if (Exceptions.Count > 0)
                                        {
                                            // The next exception is searched from the current
                                            // simulated time, so the one just handled, which has
                                            // now ended, is skipped.
                                            exception = Exceptions.NextExceptionItem(Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime));
                                            if (exception != null)
                                            {
                                                exceptionHold = (exception.StartDate - Simulator.Instance.SimulationStartDate.AddSeconds(Simulator.Instance.CurrentSimulationTime)).TotalSeconds;
                                            }
                                        }
                                    }
                                    // The loop re-enters to compare the new exception start with
                                    // the time to the rebuilt next point.
                                    continue;
                                }
                                else
                                {
                                    // Time passes up to the point under the cursor. exceptionHold
                                    // is reduced by the same amount and rounded to whole seconds
                                    // so that repeated subtraction does not drift.
                                    Hold(currentShiftTime);
                                    if (exception != null)
                                    {
                                        exceptionHold -= currentShiftTime;
                                        exceptionHold = Math.Round(exceptionHold);
                                    }
                                    currentShiftTime = ss.GetTimeInSeconds(ShiftDay, ShiftIndex, ref type);
                                    currentState = type;
                                    ShiftCallback(type);
                                    // The cursor moves to the next non-blank point, and the return
                                    // value is the wait from the point just reported.
                                    currentShiftTime = ss.GetTimeSpan2NextTime(ref ShiftDay, ref ShiftIndex);
                                    if (ShiftType == ShiftTypeEnum.Rolling)
                                    {
                                        // Advancing may move ShiftDay into a later week. For
                                        // example, a point on Sunday at 22:00 followed by Monday
                                        // at 06:00 gives a span of 28800 s. Removing the 21600 s
                                        // of the Monday point leaves 7200 s to midnight, and the
                                        // new week's first offset is then added.
                                        if ((ShiftDay / 7) > (newShift))
                                        {
                                            int ofs = (ShiftDay / 7) * 7;

                                            currentShiftTime -= ss.GetTimeInSeconds(ShiftDay, ShiftIndex, ref type);
                                            currentShiftTime -= ((ShiftDay % 7) * 86400);
                                            currentShiftTime = Math.Round(currentShiftTime, 2);

                                            ss = RollingShiftSchedules[(ShiftDay / 7) % RollingShiftSchedules.Count];
                                            ShiftDay = 0;
                                            ShiftIndex = 0;
                                            // Only ShiftDay and ShiftIndex are used from this
                                            // call. The same offset is rebuilt on the next two
                                            // lines from the point's time and its day within the
                                            // week.
                                            ss.GetFirstValidTime(shiftDateOrigin, ref ShiftDay, ref ShiftIndex);
                                            double timeToRemove = ss.GetTimeInSeconds(ShiftDay, ShiftIndex, ref type);
                                            timeToRemove += ((ShiftDay % 7) * 86400);
                                            currentShiftTime += timeToRemove;
                                            ShiftDay += ofs;
                                            newShift = ShiftDay / 7;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
                // Easy mode starts off shift. With no breaks and no off time (full utilization
                // over 168 h), a single Start is reported and the switch ends.
                case ShiftTypeEnum.Easy:
                    {
                        int i;
                        bool first = true;

                        currentState = ShiftTimeTypeEnum.ShiftEnd;
                        shiftCallback(ShiftTimeTypeEnum.ShiftEnd);
                        if (BreakLength == 0 && this.NotScheduledTime == 0)
                        {
                            shiftCallback(ShiftTimeTypeEnum.Start);
                            break;
                        }
                        while (true)
                        {
                            for (i = 0; i < 3; i++)
                            {
                                // When a cycle has no off time, the third block of one shift runs
                                // straight into the first block of the next. first is then false,
                                // which skips the repeated Start callback.
                                if (first)
                                {
                                    currentState = ShiftTimeTypeEnum.Start;
                                    shiftCallback(ShiftTimeTypeEnum.Start);
                                }
                                else
                                    first = true;

                                // Without breaks, the three blocks are held as one span, and
                                // setting i to 3 ends the loop.
                                if (BreakLength == 0)
                                {
                                    Hold(ShiftLength * 3);
                                    i = 3;
                                }
                                else
                                    Hold(ShiftLength);

                                // Breaks come only after the first two blocks. The third block
                                // leads into the off time or into the next cycle.
                                if (BreakLength > 0 && i != (2))
                                {
                                    currentState = ShiftTimeTypeEnum.MealBreak;
                                    shiftCallback(ShiftTimeTypeEnum.MealBreak);
                                    Hold(BreakLength);
                                }

                            }
                            if (NotScheduledTime > 0)
                            {
                                currentState = ShiftTimeTypeEnum.ShiftEnd;
                                shiftCallback(ShiftTimeTypeEnum.ShiftEnd);
                                Hold(NotScheduledTime);
                            }
                            else if (BreakLength > 0)
                                first = false;
                        }
                    }
            }
			// This is reached when Normal or Rolling mode finds the process already terminated, or
			// when the Easy early exit is taken.
			Cancel();
		}

		public double SetStartTime(DateTime Start)
		{
			// Places the shared cursor at the first point at or after Start and returns the
			// seconds to it. Body recomputes its own cursor from the simulated time when it runs.
			return GetFirstValidTime(Start, ref ShiftDay, ref ShiftIndex);
		}

		#region --------------FOR EDITING PURPOSES----------
		/// <summary>
		/// Stores the clock time as fractional hours, so 13:45 becomes 13.75 and seconds are
		/// dropped. Even indices always become Start. Odd indices default to MealBreak only when
		/// blank, so an existing ShiftEnd type is kept.
		/// </summary>
		public void AddTime(DateTime dt, int day, int index)
		{
			double minute = dt.Minute;
			ShiftTimes[day, index] = (double)(dt.Hour + minute / 60.0);
			if (index % 2 == 0)
				TimeTypes[day, index] = ShiftTimeTypeEnum.Start;
			else if (TimeTypes[day, index] == ShiftTimeTypeEnum.Blank)
				TimeTypes[day, index] = ShiftTimeTypeEnum.MealBreak;
		}

		public void AddTime(double time, int day, int index)
		{
			// This overload takes the time already in fractional hours and applies the same type
			// rules as the DateTime overload.
			ShiftTimes[day, index] = time;
			if (index % 2 == 0)
				TimeTypes[day, index] = ShiftTimeTypeEnum.Start;
			else if (TimeTypes[day, index] == ShiftTimeTypeEnum.Blank)
				TimeTypes[day, index] = ShiftTimeTypeEnum.MealBreak;
		}
		#endregion
		#region ----------------PRIVATE--------------

		public int GetTimeInSeconds(int Day, int Index, ref ShiftTimeTypeEnum type)
		{
			double newTime = 0;
			// The day is reduced modulo 7 so that Body's absolute day counts index the weekly
			// table. The value is truncated to whole seconds, so 13.75 h gives 49500, and a Blank
			// slot gives 0.
			Day = Day % 7;
			if (TimeTypes[Day, Index] == ShiftTimeTypeEnum.Blank)
			{
				newTime = 0;
			}
			else
			{
				newTime += ShiftTimes[Day, Index];
			}
			
			type = TimeTypes[Day, Index];

			newTime *= 3600;

			return (int)newTime;
		}

		//day keeps the day that we are on after this function is complete
		//index keeps the time index that we are on after this function is complete
		public double GetFirstValidTime(DateTime Start, ref int day, ref int index)
		{
			// Scans from the Monday-based weekday of Start, taking hour and minute only. On the
			// first day a point must be at or after the start time, and on later days any
			// non-blank point counts. Each day change adds 86400. For Wednesday 10:30 (37800 s)
			// with points at 08:00 and 16:00, index 0 is skipped and 57600-37800=19800 is
			// returned. day and index are left on the found point, and day may exceed 6.
			ShiftTimeTypeEnum type = ShiftTimeTypeEnum.Blank;

			double min = Start.Minute;
			double startTime = (int)(Start.Hour * 3600 + min * 60);
			double newTime = 0;
			double result = 0, timeToHold = 0;
			int times = TimesEachDay;

			if ((day = (int)Start.DayOfWeek - 1) < 0)
				day += 7;

			index = 0;

			int initiatedIndex = index;
			int initiatedDay = day;
			bool checkStartTime = true;
			do {
				newTime = GetTimeInSeconds(day, index, ref type);
				if (
					type != ShiftTimeTypeEnum.Blank &&
					(checkStartTime == false || newTime >= startTime)
					)
				{
					break;
				}
				index++;
				if (index >= times)
				{
					index = 0;
					day++;
					timeToHold += 86400.0; //60*60*24
					checkStartTime = false;
				}
			}while(day <= initiatedDay + 7);
			timeToHold += (newTime - startTime);
			
			result = timeToHold;

			if (timeToHold < 0)
			{//OOPS SOMETHING WENT WRONG, THIS SHOULDN'T HAPPEN
				throw new Exception("Time span between two shift times cannot be less than zero!");
			}

			return result;
		}

		public double GetTimeSpan2NextTime(ref int day, ref int index)
		{
			double result = 0;
			// A blank starting slot returns 0 and leaves the cursor unchanged.
			if (TimeTypes[day % 7, index] == ShiftTimeTypeEnum.Blank)
			{
				return 0;
			}
			double startTime = ShiftTimes[day % 7, index];
			do
			{
				// Passing the last index wraps to index 0 of the next day and adds 86400. For
				// example, a point at 16.0 followed by 8.0 on the next day gives
				// 86400+(8-16)*3600=57600 seconds. day is left unbounded, and lookups use modulo
				// 7.
				if (index + 1 == ShiftTimes.GetLength(1))
				{
					result += 86400;
					day++;
					index = 0;
				}
				else
					index++;

			}while(TimeTypes[day % 7, index] == ShiftTimeTypeEnum.Blank);
			result += ((ShiftTimes[day % 7, index] - startTime) * 3600);
			return result;
		}
		#endregion

		#region ------------PUIBLIC--------


		public bool Verify(out string Message)
		{
            int n, day;
			Message = "";
            int count = 0;
            double currentTime = -1;
            bool blockEndFound = false;
            // Rolling schedules are checked only for at least one rolling ID. Their own tables are
            // not checked here.
            if (ShiftType == ShiftTypeEnum.Rolling)
            {
                if (this.ShiftScheduleIDs.Count == 0)
                {//DOESN'T HAVE ANY
                    Message += String.Format("Shift schedule {0} doesn't contain any rolling shift schedules!", m_ID);
                    return false;
                }
            }
            else
            {
                double newTime;
                // Each day is checked as start/end pairs, with starts on even indices and ends on
                // odd indices. Times must not decrease within a day. For the day's first point 24
                // becomes 0, and for later points 0 becomes 24, so a shift can end at midnight.
                for (day = 0; day < 7; day++)
                {
                    currentTime = -1;
                    blockEndFound = false;
                    newTime = 0;
                    for (n = 0; n < ShiftTimes.GetLength(1); n++)
                    {
                        #region --------VERIFY BLANKS---------
                        if (TimeTypes[day, n] == ShiftTimeTypeEnum.Blank)
                        { // EMPTY TIME
                            // A blank end slot is allowed only when its start slot was also blank.
                            // Otherwise a start would have no end.
                            if (n % 2 == 1)
                            {//HAS TO BE AN END TIME
                                if (blockEndFound == false)
                                {//IS A NEW TIME, BLOCK IS UP
                                    Message += String.Format("A blank stop time cannot exist when start time is not blank. Error in day {0} at time {1}", day + 1, n + 1);
                                    return false;
                                }
                            }
                            else
                            {//EMPTY START TIME, THE BLOCK IS ENDED
                                blockEndFound = true;
                            }
                        }
                            #endregion
                        else
                        {
                            if (n % 2 == 1) //Is an ending time
                            {
                                if (blockEndFound)
                                {//if both an end time and if block has been already ended, assume a start time
                                    // An end time whose start slot is blank is accepted only as
                                    // the day's first point. Its start slot is then turned into
                                    // Start and counted, which changes TimeTypes during the check.
                                    // Any later case is an error.
                                    if (currentTime == -1)
                                    {//FIRST TIME
                                        TimeTypes[day, n - 1] = ShiftTimeTypeEnum.Start;
                                        currentTime = 0;
                                        count++;
                                    }
                                    else
                                    {
                                        Message += String.Format("Stop time at day {0}, index {1} cannot have a undefined start time", day + 1, n + 1);
                                        return false;
                                    }
                                }
                            }
                            count++;
                            if (currentTime == -1)
                            {//FIRST TIME
                                if (ShiftTimes[day, n] == 24)
                                    ShiftTimes[day, n] = 0;
                                currentTime = (double)(ShiftTimes[day, n]);
                            }
                            else
                            {
                                if (ShiftTimes[day, n] == 0)
                                    ShiftTimes[day, n] = 24;
                                currentTime = (double)(ShiftTimes[day, n]);
                            }

                            if (newTime <= currentTime)
                            {
                                newTime = currentTime;
                            }
                            else
                            {
                                Message += String.Format("Time at day {0}, index {1} must be greater than the preceding time", day + 1, n + 1);
                                return false;
                            }
                            blockEndFound = false;
                        }
                    }
                }

                // Across the whole week there must be either no points or at least two.
                if (count < 2 && count != 0)
                {
                    Message += String.Format("At least two valid times (not blank) must exist in shift schedule");
                    return false;
                }
            }
            //verify exceptions
            string exceptionInfo;
            if (m_Exceptions != null)
            {
                // Exception errors are appended to Message. The non-empty Message then makes the
                // result false.
                if (!m_Exceptions.Verify(out exceptionInfo))
                {
                    Message += exceptionInfo;
                }
            }

            if (Message != "")
            {
                return false;
            }
            return true;
		}

		public void SetTimeType(int day, int index, ShiftTimeTypeEnum newType)
		{
			// Only the index is range-checked. The day is reduced modulo 7.
			if (index < 0 ||
				index > TimeTypes.GetLength(1) - 1)
			{
				throw new Exception("Time type index is out of bounds when modifying time type!");
			}
			day = day % 7;
			// Start may be set only on even indices, and MealBreak or ShiftEnd only on odd ones. A
			// mismatched request is ignored without an error, while other types are stored at any
			// index.
			if (newType == ShiftTimeTypeEnum.Start && index%2 == 1)
			{//START TIME SELECTED AT AN END TIME INDEX
				return;
			}
			else if (
				newType == ShiftTimeTypeEnum.MealBreak ||
				newType == ShiftTimeTypeEnum.ShiftEnd)
			{
				if (index%2 == 0)
				{
					return;
				}
			}
			
			if (newType == ShiftTimeTypeEnum.Blank)
			{//A BLANK TIME IS RESET TO ZERO
				// Setting a slot to Blank also resets its time to 0, the value DeleteTime uses
				// too.
				ShiftTimes[day, index] = 0;
			}
			TimeTypes[day, index] = newType;
		}
		public int TimesEachDay
		{
			get
			{
				// This follows the array's second dimension, which is 12 unless a loaded array had
				// another size.
				return ShiftTimes.GetLength(1);
			}
		}

		/// <summary>
		/// Works like GetTimeInSeconds but returns the fractional hours without conversion or
		/// truncation.
		/// </summary>
		public double GetTimeInHours(int Day, int Index, ref ShiftTimeTypeEnum type)
		{
			double newTime = 0;
			Day = Day % 7;
			if (TimeTypes[Day, Index] == ShiftTimeTypeEnum.Blank)
			{
				newTime = 0;
			}
			else
			{
				newTime += ShiftTimes[Day, Index];
			}

			type = TimeTypes[Day, Index];

			return newTime;
		}

		public void DeleteTime(int day, int index)
		{
			// The day is not reduced modulo 7 here, so it must be 0 to 6.
			ShiftTimes[day, index] = 0;
			TimeTypes[day, index] = ShiftTimeTypeEnum.Blank;
		}

		public void SetShiftExceptions(ShiftScheduleExceptions se, ShiftScheduleList list)
		{
			if (se != null)
			{
				// OtherSchedule items get their schedule object by looking up their ID in the
				// given list before the assignment. The Exceptions setter then throws unless the
				// simulator is ReadyForRestart, and in that case the items have already been
				// changed.
				for (int i = 0; i < se.Count; i++)
				{
					if ( se[i].Type == ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule)
					{
						ShiftSchedule ss = list.FindShiftData(se[i].ShiftScheduleID);
						se[i].ShiftSchedule = ss;
					}
				}
			}
			Exceptions = se;
		}
		
		public ShiftTimeTypeEnum GetPreciedingType(int day, int index)
		{
			// Walks back from the given slot, wrapping from index 0 to the last index of the
			// previous weekday, until it reaches a non-blank slot, and returns that slot's type.
			do
			{
				index--;
				if (index < 0)
				{
					index = ShiftTimes.GetLength(1) - 1;
					day--;
					if (day < 0)
					{
						day += 7;
					}
				}
				if (day < 0)
				{
					return ShiftTimeTypeEnum.Blank;
				}
			}
				while(TimeTypes[day % 7, index] == ShiftTimeTypeEnum.Blank);
			return TimeTypes[day % 7, index];
		}
		
		/// <summary>
		/// Walks back or forward to the nearest ShiftEnd, counting ±24 h per day crossed, and
		/// returns hours relative to the midnight of the starting day. Backward uses the ShiftEnd
		/// time plus extraWorkerTime. Forward uses the slot after the ShiftEnd minus it. It returns
		/// 0 if it gets back to the starting slot without finding one.
		/// </summary>
		public double GetExtraWorkerTime(bool precieding, int day, int index)
		{
			double result = 0;
			day = day % 7;
			int initiatedDay = day;
			int initiatedIndex = index;
			do
			{
				if (precieding)
					index--;
				else
					index++;

				if (index < 0)
				{
					index = ShiftTimes.GetLength(1) - 1;
					day--;
					// For example, from Wednesday index 0 going back to a Tuesday ShiftEnd at 22.0
					// gives -24+22=-2 h. An extraWorkerTime of 1800 s then gives -1.5 h.
					result -= 24;
				}
				else if (index >= ShiftTimes.GetLength(1))
				{
					index = 0;
					day++;
					result += 24;
				}
				
				if (day < 0)
					day = 6;
				else if (day > 6)
					day = 0;

			}while((initiatedDay != day ||
				initiatedIndex != index) &&
				(TimeTypes[day, index] != ShiftTimeTypeEnum.ShiftEnd));
			if (TimeTypes[day, index] == ShiftTimeTypeEnum.ShiftEnd)
			{
				if (!precieding)
				{
					index++;
					if (index >= ShiftTimes.GetLength(1))
					{
						index = 0;
						day++;
						result += 24;
					}
				}
				result += ShiftTimes[day % 7, index];

				if (precieding)
					return result + (extraWorkerTime / 3600.0);
				else
					return result - (extraWorkerTime / 3600.0);
			}
			else
			{
				return 0;
			}
		}
		#endregion

		/// <summary>
		/// Use this if you would like to edit the shift schedule information
		/// </summary>
		/// <returns>Identical object only with a new ID</returns>
		public ShiftSchedule Clone()
		{
			// The copy is made by a binary serialization round trip, so it carries exactly what
			// GetObjectData writes. That includes the same m_ID read back from ssID. It does not
			// include the callback or RollingShiftSchedules.
			ShiftSchedule newSS = null;
			MemoryStream ms = null;
			BinaryFormatter bf = new BinaryFormatter();
			try
			{
				ms = new MemoryStream();
				bf.Serialize(ms, this);
				ms.Position = 0;
				newSS = (ShiftSchedule)bf.Deserialize(ms);
				ms.Close();
				// The Easy mode lengths are not serialized, so they are copied here.
				newSS.ShiftLength = ShiftLength;
				newSS.BreakLength = BreakLength;
				newSS.NotScheduledTime = NotScheduledTime;
			}
			catch (Exception ee)
			{
				// On any failure the message is written to the console and null is returned.
				if (ms != null && ms.CanRead)
					ms.Close();
				Console.WriteLine(ee.Message);
			}

			return newSS;
		}

		public override void terminate()
		{
			// The callback is dropped before the base terminate runs.
			shiftCallback = null;
			base.terminate();
		}

		#region ------------------------PROPERTIES-------------------
		public ShiftCallbackDelegate ShiftCallback
		{
			set
			{
				shiftCallback = value;
			}
			get
			{
				return shiftCallback;
			}
		}

		public ShiftScheduleExceptions Exceptions
		{
			set
			{
				// Exceptions can be replaced only while the simulator is ReadyForRestart. At any
				// other time the setter throws.
				if (Simulator.Instance.State == SimulationStateEnum.ReadyForRestart)
				{
					m_Exceptions = value;
				}
				else
					throw new Exception("Cannot set shift exceptions during simulation!");
			}
			get
			{
				return m_Exceptions;
			}
		}

		public int ID
		{
			get
			{
				return m_ID;
			}
		}

		public int ExtraWorkerTime
		{
			set
			{
				// The value is in seconds, since GetExtraWorkerTime divides it by 3600. Negative
				// values throw.
				if (value < 0)
					throw new Exception("Extra worker time must be 0 or above!");
				extraWorkerTime = value;
			}
			get
			{
				return extraWorkerTime;
			}
		}

        public ShiftTypeEnum ShiftType
        {
            set
            {
                // Each assignment of Rolling replaces ShiftScheduleIDs with a new empty list,
                // discarding any IDs already held.
                shiftType = value;
                if (shiftType == ShiftTypeEnum.Rolling)
                {
                    this.ShiftScheduleIDs = new ArrayList();
                }
            }
            get
            {
                return shiftType;
            }
        }

		public ShiftTimeTypeEnum CurrentState
		{
			get
			{
				return currentState;
			}
		}

		/// <summary>
		/// Returns the same field as CurrentState.
		/// </summary>
		public ShiftTimeTypeEnum LastState
		{
			get
			{
				return currentState;
			}
		}
		#endregion
		#region --------PRIVATE-------------
		// this
		// Description: Stores the current behaviour of the shift schedule
		private ShiftTypeEnum shiftType = ShiftTypeEnum.Normal;

		// this
		// Description: Keeps the start, stop and break times of the shift during the week.
		private double[,] ShiftTimes = new double[7, 12];

		// this
		// Description: Keeps the type information of the block. Start, stop, break or blank.
		// Start times must be at the even indices, stop times must be at odd indices
		private ShiftTimeTypeEnum[,] TimeTypes = new ShiftTimeTypeEnum[7, 12];

		// this
		// Description: current time index
		private int ShiftIndex;

		// this
		// Description: current day index
		private int ShiftDay;

		// this
		// Description: Keeps the time left for the Simulator's default shift length
		private int NotScheduledTime = 0;

		// this
		// Description: Keeps the time worked in one block for easy shift modeling
		private int ShiftLength;

		// this
		// Description: Keeps the break length for easy shift modeling
		private int BreakLength;

		// this
		// Description: Reference to callback method, ShiftSchedule calls this
		//if type changes
		private ShiftCallbackDelegate shiftCallback = null;

		// this
		// Description: Keeps the exceptions to shift schedule, if any
		private ShiftScheduleExceptions m_Exceptions = null;

		// this
		// Description: holds the unique id information
		private int m_ID = -1;

		// this
		// Description: extra worker time for ramp up
		private int extraWorkerTime = 0;

		// this
		// Description: keeps the current state of the process
		private ShiftTimeTypeEnum currentState = ShiftTimeTypeEnum.Blank;

        /// <summary>
        /// These two values are saved under ssMBV and ssSEV and are restored only when present in
        /// the saved data.
        /// </summary>
        public int MealBreakVariation = 0;
        public int ShiftEndVariation = 0;

        private const int EasyShiftDivider = 3;
        #endregion

        /// <summary>
        /// For Rolling mode, Verify requires this list to be non-empty. It is saved and restored
        /// with the schedule.
        /// </summary>
        public ArrayList ShiftScheduleIDs = null;

        /// <summary>
        /// This list is not serialized. Body indexes it by week number modulo its Count, so it must
        /// be assigned with at least one schedule before a Rolling Body runs.
        /// </summary>
        public ShiftScheduleList RollingShiftSchedules = null;
    }

	/// <summary>
	/// Contains a set of shift schedule exceptions
	/// Exceptions are sorted on the basis of date
	/// </summary>
	[Serializable()]
	public class ShiftScheduleExceptions : ArrayList, ISerializable
	{
		/// <summary>
		/// The Guid is written only in format version 2. Loading a version 1 or version 0 record
		/// leaves it empty.
		/// </summary>
		private System.Guid guid = System.Guid.Empty;

		public ShiftScheduleExceptions(System.Guid g)
		{
			// Passing Guid.Empty makes the constructor generate a new Guid. Any other value is
			// kept.
			if (g == System.Guid.Empty)
				guid = System.Guid.NewGuid();
			else
				guid = g;
		}

		#region -----Serialization Things--------
		protected ShiftScheduleExceptions(SerializationInfo info, StreamingContext context)
		{
			// A missing seVersion leaves the version at 0 and the list empty. Version 1 restores
			// the items only, version 2 restores the items and the Guid, and any other version
			// throws.
			int iVersion = 0;
			try
			{
				iVersion = info.GetInt32("seVersion");
			}
			catch
			{
			}
			switch(iVersion)
			{
				case 1:
					int iCount = info.GetInt32("seCount");
					for (int i = 0; i < iCount; i++)
					{
						// base.Add keeps the saved order and skips the overlap checks, because the
						// overridden Add always throws.
						base.Add(info.GetValue(String.Format("se{0}", i), typeof(ShiftExceptionItem)));
					}
					break;
				case 2:
					iCount = info.GetInt32("seCount");
					for (int i = 0; i < iCount; i++)
					{
						base.Add(info.GetValue(String.Format("se{0}", i), typeof(ShiftExceptionItem)));
					}
					guid = (System.Guid)info.GetValue("seG", typeof(System.Guid));
					break;
				default:
					throw new Exception("Version not supported for ShiftExceptionItem class!");
				case 0:
					break;
			}
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Items are written one key each as se0, se1 and so on, after their count, matching
			// the version 2 reader.
			info.AddValue("seVersion", 2);
			info.AddValue("seCount", Count);
			for (int i = 0; i < Count; i++)
			{
				info.AddValue(String.Format("se{0}", i), this[i]);
			}

			info.AddValue("seG", guid);
		}
		#endregion

		/// <summary>
		/// Adds a new shift exception
		/// The exceptions must not overlap with the already defined exceptions
		/// </summary>
		/// <param name="item">Shift exception item which is to be added</param>
		/// <returns>The added index</returns>
		public override int Add(object value)
		{
			// Every add must go through CheckAndResort, which keeps the date order and rejects
			// overlaps.
			throw new Exception("Use Add(ShiftExceptionItem item) instead!");
		}
		public int Add(ShiftExceptionItem item)
		{
			return CheckAndResort(item);
		}

		/// <summary>
		/// Searches for the next exception item from the current date
		/// </summary>
		/// <param name="currentDate">Date from where the search is started</param>
		/// <returns>Returns null if no exception is found</returns>
		public ShiftExceptionItem NextExceptionItem(DateTime currentDate)
		{
			// Returns the first item in date order whose EndDate is after the given date. An
			// exception already in progress therefore counts as the next one.
			ShiftExceptionItem se = null;
			for (int i = 0; i < Count; i++)
			{
				se = (ShiftExceptionItem)this[i];
				if (se.EndDate > currentDate)
				{//IS THE FIRST NEXT EXCEPTION
					return se;
				}
			}
			return null;
		}

		public bool Verify(out string error)
		{
			error = "";

			for (int i = 0; i < Count; i++)
			{
				// An OtherSchedule item needs a positive schedule ID.
				if (this[i].Type == ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule &&
					this[i].ShiftScheduleID <= 0)
					error += "A shift schedule exception for a period with another shift schedule does not have any shift schedule assigned to it!\n";
			}

			ShiftExceptionItem se1 = null, se2 = null;
			int j;
			// Each pair is checked in both orders. One overlapping pair can add up to three
			// messages, and periods that only touch (one ends when the next starts) do not count
			// as overlapping.
			for (int i = 0; i < Count - 1; i++)
			{
				se1 = (ShiftExceptionItem)this[i];
				for (j = i + 1; j < Count; j++)
				{
					se2 = (ShiftExceptionItem)this[j];
					if (
						se1.StartDate < se2.StartDate &&
						se1.EndDate > se2.StartDate
						)
					{
						error += String.Format("The shift exception {0} - {1} overlaps an already defined exception!\n",
							se1.StartDate.ToShortDateString(), se1.EndDate.ToShortDateString());
					}
						
					if (
						se1.StartDate < se2.EndDate &&
						se1.EndDate > se2.EndDate
						)
					{
						error += String.Format("The shift exception {0} - {1} overlaps an already defined exception!\n",
							se1.StartDate.ToShortDateString(), se1.EndDate.ToShortDateString());
					}
						
					if (
						se1.StartDate >= se2.StartDate &&
						se1.EndDate <= se2.EndDate
						)
					{
						error += String.Format("The shift exception {0} - {1} overlaps an already defined exception!\n",
							se1.StartDate.ToShortDateString(), se1.EndDate.ToShortDateString());
					}
				}
			}
			
			if (error != "")
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gets the exception for a particular date
		/// </summary>
		/// <param name="date">Date whose exception is requested</param>
		/// <returns>Exceptions for the date, null if no exception found</returns>
		public ShiftExceptionItem  GetShiftException(DateTime date)
		{
			// Both ends are inclusive, so a date equal to StartDate or EndDate matches.
			ShiftExceptionItem se = null;
			for (int i = 0; i < Count; i++)
			{
				se = (ShiftExceptionItem)this[i];
				if (se.StartDate <= date &&
					se.EndDate >= date)
					return se;
			}
			return null;
		}

		/// <summary>
		/// Moves an edited shift exception item to its place in the sorted array
		/// </summary>
		/// <param name="item">Item which has been edited</param>
		public void EditItem(ShiftExceptionItem item)
		{
			// Moves an item that is already in the list to its new sorted place. It throws,
			// leaving the list unchanged, if the new dates overlap another item.
			CheckAndResort(item);
		}

		private int CheckAndResort(ShiftExceptionItem item)
		{
			// The insert position is the first other item whose StartDate is not before the new
			// StartDate. The item itself is found by reference, so editing one is not seen as an
			// overlap with itself.
			ShiftExceptionItem se = null;
			int index = -1;
			int indexOfItem = -1;
			for (int i = 0; i < Count; i++)
			{
				se = (ShiftExceptionItem)this[i];
				if (se != item)
				{
					if (se.StartDate >= item.StartDate && index == -1)
					{//MIGHT BE IN THE MIDDLE OF A LIST
						index = i;
					}

					if (
						(se.StartDate < item.StartDate &&
						se.EndDate > item.StartDate)
						)
					{
						throw new Exception("The new added shift exception overlaps an already defined exception!");
					}
						
					if (
						se.StartDate < item.EndDate &&
						se.EndDate > item.EndDate
						)
					{
						throw new Exception("The new added shift exception overlaps an already defined exception!");
					}
						
					if (
						se.StartDate >= item.StartDate &&
						se.EndDate <= item.EndDate
						)
					{
						throw new Exception("The new added shift exception overlaps an already defined exception!");
					}
				}
				else
					indexOfItem = i;
			}
			// The old entry is removed only after all overlap checks pass. The target index moves
			// down by one if the old entry came before it. For example, moving the first of [Jan,
			// Mar, May] to Apr gives index 2, which becomes 1, and the result is [Mar, Apr, May].
			if (indexOfItem >= 0)
			{
				RemoveAt(indexOfItem);
				if (indexOfItem < index)
					index--;
			}
			// When no later item exists, the item is appended. base.Add returns its index, which
			// is the last position.
			if (index == -1)
			{
				return base.Add(item);
			}

			Insert(index, item);
			return index;
			
		}

		#region -----PROPERTIES---------
		public ShiftExceptionItem this[int index]
		{
			get
			{
				// The indexer only reads. It casts each stored element back to ShiftExceptionItem.
				return (ShiftExceptionItem)(base[index]);
			}
		}

		public System.Guid GUID
		{
			get
			{
				// Returns the Guid held by the list: the one passed to the constructor, a newly
				// generated one, or the one loaded from version 2 data.
				return guid;
			}
		}
		#endregion
	}
}
