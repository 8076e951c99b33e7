using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class ShiftStatus
    {
        private const int MAXTIMETOCHECK = 7 * 24 * 3600; // normal week

        public double TimeAtList = -1;
        public ShiftEventInfo PreviousEvent;
        // the shift that is represented here
        public Shift TheShift;

        public double BreakStartTime = -1;
        public double AccumulatedBreakTime; // Total accumulated unused break time in current shift period.
        //the last shift event that has happened
        public ShiftEventInfo LastEvent;

        //used only if the shift is a rolling shift
        private List<Shift> RollingShifts;
        Guid OwnerID = Guid.Empty;

        // the callback is used when the next shift has been found. It is meant to notify the
        // object that created this shift status that the shift is changing
        private ShiftCallbackDelegate ShiftCallback;

        // a list with dates and shifts that are changing and are to be displayed
        private List<ShiftEventInfo> ShiftEvents;
        // The current shift that is represented here. This property can be null even if the
        // shift status is not null, which is the case during an even type shift exception.
        private Shift CurrentActiveShift;

        // how many days into the RollingShifts schedule is the current shift
        private int ShiftDay;

        // The index of the current shift
        int Index;

        // a list of exceptions for this shift (can be null)
        private ShiftExceptions Exceptions;

        // What exception in the Exceptions list will we be using next
        private ShiftExceptionStatus NextException;

        // Number of shift ends in the list (varible is to be changed when a new shift event is established (including a shift shange if the shift type is equal to rolling shift))
        private byte numberOfShiftEndsInList;

        /// <summary>
        /// This is the instance where the shift status is created
        /// </summary>
        /// <param name="startDate">The real start date for the shift calculations</param>
        /// <param name="shift"></param>
        /// <param name="callback"></param>
        /// <param name="useCurrentSimTime">should the shift be converted to sim time</param>
        public ShiftStatus(DateTime startDate, Shift shift, ShiftCallbackDelegate callback, bool useCurrentSimTime, Guid ownerID)
        {
            TheShift = shift;
            ShiftCallback = callback;

            if (shift.ShiftType == ShiftTypeEnum.Rolling)
            {
                if (shift.ShiftScheduleIDs == null || shift.ShiftScheduleIDs.Count == 0)
                {
                    return;
                }

                RollingShifts = new List<Shift>();
                for (int i = 0; i < shift.ShiftScheduleIDs.Count; i++)
                {
                    Shift connectedShift = Simulator.Instance.Shifts.FindShift(shift.ShiftScheduleIDs[i]);
                    RollingShifts.Add(connectedShift);
                }
            }
            else
            {
                ShiftExceptions se = null;
                if (!shift.ShiftExceptionGUID.Equals(Guid.Empty))
                {
                    se = Simulator.Instance.ShiftExceptionsList.Find(
                        delegate(ShiftExceptions s) { return s.GUID.Equals(shift.ShiftExceptionGUID); });
                    if (se != null)
                        for (int i = 0; i < se.Count; i++)
                            if (se[i].Type == ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule &&
                                se[i].Shift == null)
                                se[i].Shift = Simulator.Instance.Shifts.FindShift(se[i].ShiftScheduleID);

                }

                Exceptions = se;
            }

            OwnerID = ownerID; // this is to keep track of items that add themselves several times to the shift process

            InitShift(shift, startDate, useCurrentSimTime);
        }

        public void StartBreak()
        {
            // Either the equipment is in a break, or it carries missed break time from earlier. In
            // both cases the break period is closed here, and the event list is left unchanged.
            if (BreakStartTime >= 0 || AccumulatedBreakTime > 0) // Different calc now starts
            {
                if (BreakStartTime >= 0) // Truck(s)/Excavator(s)/WLU(s) in Breakroom?
                {
                    if (KeepTrackOnMissedBreakTime)
                    {
                        // The time already spent in the break room counts toward
                        // AccumulatedBreakTime, but only while tracking is on. BreakStartTime is
                        // cleared either way, so the same interval is never counted twice.
                        AccumulatedBreakTime += Simulator.Instance.CurrentSimulationTime - BreakStartTime;
                    }
                    BreakStartTime = -1;
                }
            }
            else
            {
                double breakLength = 0;
                int i2 = 0;
                // Outside an exception, the break is taken now: the queued Break or ShiftEnd
                // events are removed, and the following ShiftCon is moved so that it falls
                // breakLength seconds after the current time.
                if (LastEvent.EventType != ShiftTimeTypeEnum.ExceptionEnd)
                {
                    for (int i1 = 0; i1 < ShiftEvents.Count; i1++)
                    {
                        switch (ShiftEvents[i1].EventType)
                        {
                            case ShiftTimeTypeEnum.Break:
                                breakLength = ShiftEvents[i1].BreakLength;
                                // The post-decrement keeps i1 on the next element after RemoveAt
                                // shifts the list down by one.
                                ShiftEvents.RemoveAt(i1--);
                                break;
                            case ShiftTimeTypeEnum.ShiftEnd:
                                breakLength = ShiftEvents[i1].BreakLength;
                                ShiftEvents.RemoveAt(i1--);
                                // Every removal of a ShiftEnd has to decrement the counter.
                                // DoCallback and AddShiftEvent rely on it to decide when to fetch
                                // more events.
                                numberOfShiftEndsInList--;
                                break;
                            case ShiftTimeTypeEnum.ShiftCon:
                                // AdjustTime is stored relative to the scheduled EventTime.
                                // Example: at current time 1000 with breakLength 600 and EventTime
                                // 2000, AdjustTime becomes -400, so the continuation fires at
                                // 1600.
                                ShiftEvents[i1].AdjustTime = Simulator.Instance.CurrentSimulationTime + breakLength -
                                                             ShiftEvents[i1].EventTime;
                                // i2 = i1, because the event list is sorted. i1 will contain the first index that 
                                // contains an event happening AFTER the shiftcontinues event
                                i2 = i1 + 1;
                                // Setting i1 to Count ends the loop after the first ShiftCon. Only
                                // one break period is pulled forward.
                                i1 = ShiftEvents.Count;
                                break;
                        }
                    }
                    if (i2 > 0) // if we have nothing to do in this method then we will do nothing here... And if i2 is 0, then we will have an error
                    {
                        // check if the event should be moved further down...
                        if (i2 < ShiftEvents.Count &&
                            ShiftEvents[i2].DesiredEventTime >= 0 &&
                            ShiftEvents[i2].DesiredEventTime <
                            ShiftEvents[i2].EventTime + ShiftEvents[i2].AdjustTime
                            )
                        {
                            // The event after the moved ShiftCon may have been pushed later than
                            // its DesiredEventTime. It is pulled back toward that time, but never
                            // to a point earlier than the ShiftCon, which would break the list
                            // order.
                            if (ShiftEvents[i2].DesiredEventTime <
                                ShiftEvents[i2 - 1].EventTime + ShiftEvents[i2 - 1].AdjustTime)
                            {
                                ShiftEvents[i2].AdjustTime = ShiftEvents[i2 - 1].EventTime +
                                                             ShiftEvents[i2 - 1].AdjustTime -
                                                             ShiftEvents[i2].EventTime;
                            }
                            else
                            {
                                ShiftEvents[i2].AdjustTime = ShiftEvents[i2].DesiredEventTime -
                                                             ShiftEvents[i2].EventTime;
                                // The desired time has been reached in full, so the -1 marker
                                // clears it and it is not applied again.
                                ShiftEvents[i2].DesiredEventTime = -1;
                            }

                            // the truck has just returned from being down and now it is free to move
                            // therefor we need to recheck the shift process once again, since this
                            // event is re-established
                            Simulator.Instance.ShiftProcess.RecheckNextTime();
                        }

                        // else...we are probably just done here!
                    }
                }
            }
        }

        /// <summary>
        /// This method finds the next shift event
        /// </summary>
        public ShiftEventInfo GetNextEventTime(ShiftEventInfo eti, bool fetchFurtherEvents)
        {
            ShiftEventInfo NextEvent = null;
            double timeSpan = 0;
            bool exceptionsHappened = false;
            // FindIndex returns -1 when eti is not in the list, and eti may be null. In either
            // case id + 1 is 0, so the first queued event is taken as the next one.
            int id = ShiftEvents.FindIndex(0,
                                            delegate(ShiftEventInfo se) { return se == eti; });


            if (ShiftEvents != null && ShiftEvents.Count > id + 1)
            {
                NextEvent = ShiftEvents[id + 1];
            }
            else
            {
                // first we need to find out if the next shift is exactly at the same time as the last shift, ie immediate shift
                ShiftTimeInfo shiftTimeInfo = null;
                int day;
                int index;
                int dayprv;
                // A null CurrentActiveShift means an even-type exception is running. The next
                // event is then the one that SetExceptionAttributes prepared for the end of the
                // exception, and the following exception item becomes pending.
                if (CurrentActiveShift != null)
                {
                    day = eti.DayIndex;
                    index = eti.Index;
                    dayprv = day / 7;

                    // find the next shift time
                    shiftTimeInfo = CurrentActiveShift.GetNextTime(ref day, ref index, out timeSpan);
                }
                else
                {
                    NextEvent = NextException.NextEventAfterException;
                    day = NextEvent.DayIndex;
                    index = NextEvent.Index;
                    CurrentActiveShift = NextEvent.TheShift;
                    dayprv = day / 7;
                    timeSpan = NextEvent.EventTime - eti.EventTime;
                    shiftTimeInfo = CurrentActiveShift.GetTimeInfo(day, index);

                    ShiftExceptionItem sei = Exceptions.NextExceptionItem(NextException.TheException.EndDate);
                    if (sei == null)
                        NextException = null;
                    else
                        NextException = new ShiftExceptionStatus(sei);
                }

                if (NextException != null)
                {
                    exceptionsHappened = CheckShiftException(eti, timeSpan);
                }

                // if we are using a rolling shift the time in the rolling shift
                // may be too long so we need to adjust that
                if (!exceptionsHappened && TheShift.ShiftType == ShiftTypeEnum.Rolling)
                {
                    // GetNextTime crossed into a new week of the rolling roster. The crossing time
                    // is rebased to the Monday of the new week, and the week's own shift is
                    // loaded, because each week may use a different schedule.
                    if (day / 7 > dayprv)
                    {
                        shiftTimeInfo = CurrentActiveShift.GetTimeInfo(day, index);
                        timeSpan -= shiftTimeInfo.ShiftTimeInSeconds;
                        // Example: with day 9 (Wednesday of week two) the time span is reduced by
                        // 2 × 86400 seconds and day becomes 7. SetRollingShift then adds the
                        // offset from that Monday.
                        timeSpan -= (day % 7) * 24 * 3600;
                        timeSpan = Math.Round(timeSpan, 2);
                        day = (day / 7) * 7;

                        timeSpan += SetRollingShift(Simulator.Instance.SimulationStartDate.AddSeconds(eti.EventTime + timeSpan), ref day, ref index);
                        shiftTimeInfo = CurrentActiveShift.GetTimeInfo(day, index);
                    }
                }

                if (CurrentActiveShift != null && !exceptionsHappened)
                {
                    NextEvent = new ShiftEventInfo(CurrentActiveShift, shiftTimeInfo.TimeType, timeSpan + eti.EventTime, day, index);
                    AddShiftEvent(NextEvent);
                }
                else
                {
                    if (CurrentActiveShift == null)
                    {
                        // During an exception no new event is generated here. The tail of the
                        // list, which includes the exception's end event, is returned, and further
                        // fetching is forced.
                        NextEvent = ShiftEvents[ShiftEvents.Count - 1];
                        fetchFurtherEvents = true;
                    }
                    else
                    {
                        if (NextEvent == null)
                        {
                            NextEvent = ShiftEvents[ShiftEvents.Count - 1];
                        }
                    }
                }
            }

            if (fetchFurtherEvents)
            {
                ShiftEventInfo NextNextEvent = GetNextEventTime(NextEvent, exceptionsHappened);
                // The recursion produced an event at the same moment as the one just computed. If
                // it repeats the type of the event before, the two queued entries cancel. Both are
                // removed and the search resumes from the later event.
                if (NextNextEvent.EventTime == timeSpan + eti.EventTime)
                {
                    //We are in a situation where we have found one shift issue that will have an extended break/shift-end only a short time after
                    ShiftTimeTypeEnum tempEnum;
                    if (ShiftEvents.Count > 1)
                        tempEnum = ShiftEvents[ShiftEvents.Count-2].EventType;
                    else
                        tempEnum = LastEvent.EventType;

                    if (NextNextEvent.EventType == tempEnum)
                    {
                        ShiftEvents.RemoveAt(ShiftEvents.Count - 1);
                        ShiftEvents.RemoveAt(ShiftEvents.Count - 1);

                        return GetNextEventTime(NextNextEvent, true);
                    }
                }
            }

            return NextEvent;
        }
        
        internal void DoCallback()
        {
            // Two events that fall due at the same adjusted time, where the second repeats the
            // type of the last event that fired, cancel each other out. Both are dropped without a
            // callback, so the owner never sees a change that would be undone at once.
            if (ShiftEvents[0].EventTime + ShiftEvents[0].AdjustTime ==
                ShiftEvents[1].EventTime + ShiftEvents[1].AdjustTime &&
                ShiftEvents[1].EventType == LastEvent.EventType)
            {
                // two shift events that are both shift changes (Breakches does not occur at the same time as other events becuase of AdjustTime)
                if (ShiftEvents[0].EventType == ShiftTimeTypeEnum.ShiftEnd)
                {
                    numberOfShiftEndsInList--;
                }
                if (ShiftEvents[1].EventType == ShiftTimeTypeEnum.ShiftEnd)
                {
                    numberOfShiftEndsInList--;
                }

                ShiftEvents.RemoveRange(0, 2);
                // The list is refilled only while fewer than two shift ends are queued and the
                // last queued event is less than a week (MAXTIMETOCHECK) past LastEvent. A short
                // list of two entries or fewer is refilled whatever its time span.
                if (numberOfShiftEndsInList < 2 &&
                    (ShiftEvents[ShiftEvents.Count - 1].EventTime - LastEvent.EventTime < MAXTIMETOCHECK ||
                    ShiftEvents.Count <= 2))
                {
                    if (ShiftEvents.Count > 0)
                    {
                        GetNextEventTime(ShiftEvents[ShiftEvents.Count - 1], true);
                    }
                    else
                    {
                        GetNextEventTime(null, true);
                    }
                }
            }
            else
            {
                // LastEvent is set before the callback, so the owner can read LastEvent and the
                // time-left properties from inside the callback.
                LastEvent = ShiftEvents[0];
                if (LastEvent.EventType == ShiftTimeTypeEnum.ShiftEnd)
                {
                    numberOfShiftEndsInList--;
                }

                //The callback is supposed to tell the owner whether it is a break or a shift change
                ShiftCallback(ShiftEvents[0].EventType);

                ShiftEvents.RemoveAt(0);
                // This reads ShiftEvents[Count - 1] before the empty-list branch below is tested,
                // so the list has to hold at least one event once the first has been removed.
                if (numberOfShiftEndsInList < 2 && ShiftEvents[ShiftEvents.Count - 1].EventTime - LastEvent.EventTime < MAXTIMETOCHECK)
                {
                    if (ShiftEvents.Count > 0)
                    {
                        GetNextEventTime(ShiftEvents[ShiftEvents.Count - 1], true);
                    }
                    else
                    {
                        GetNextEventTime(null, true);
                    }
                }

                // The scheduled time is kept in OriginalEventTime and EventTime becomes the actual
                // firing time. Later lengths, such as accumulated break time and the time-left
                // properties, are measured from when the event really happened.
                LastEvent.OriginalEventTime = LastEvent.EventTime;
                LastEvent.EventTime = Simulator.Instance.CurrentSimulationTime;
                switch (LastEvent.EventType)
                {
                    case ShiftTimeTypeEnum.Break:
                    case ShiftTimeTypeEnum.ShiftEnd:
                        // A break or shift end marks the start of break time. The matching
                        // ShiftCon, or an early restart through StartBreak, closes it.
                        BreakStartTime = LastEvent.EventTime;
                        break;
                    case ShiftTimeTypeEnum.ShiftCon:
                        if (BreakStartTime >= 0)
                        {
                            if (KeepTrackOnMissedBreakTime)
                            {
                                // Break time that passed between the break start and this
                                // continuation is added to the missed-break total. Example: a
                                // break started at 3600 and continued at 5400 adds 1800 seconds.
                                AccumulatedBreakTime += (LastEvent.EventTime - BreakStartTime);
                            }
                            BreakStartTime = -1;
                        }
                        break;
                }
                PreviousEvent = LastEvent;
            }
        }

        public ShiftEventInfo GetEventAt(int index)
        {
            return ShiftEvents[index];
        }

        public void RemoveFirst()
        {
            if (ShiftEvents[0].EventType == ShiftTimeTypeEnum.ShiftEnd)
            {
                numberOfShiftEndsInList--;
            }
            ShiftEvents.RemoveAt(0);
        }

        /// <returns>false if something went wrong</returns>
        private bool InitShift(Shift shift, DateTime startDate, bool useCurrentSimTime)
        {
            ShiftEvents = new List<ShiftEventInfo>();
            int numberOfEntriesAtStart = 0;

						// simStart is moved back to the Monday of the start week, because shift
						// day indices count from Monday 00:00.
						DateTime simStart = startDate.Date;
            // get a date that shows a monday
            while (simStart.DayOfWeek != DayOfWeek.Monday)
            {
                simStart = simStart.AddDays(-1);
            }

            CurrentActiveShift = shift;
            if (shift.ShiftType == ShiftTypeEnum.Rolling)
            {
                if (RollingShifts == null || RollingShifts.Count == 0)
                {
                    return false;
                }

                CurrentActiveShift = RollingShifts[0];
            }

            // ShiftDay and Index are out parameters and are set here from the start date. The
            // offset is the number of seconds from startDate to the first non-working event.
            double startTimeOffSet = SetStartTime(CurrentActiveShift, startDate, out ShiftDay, out Index);

            if (useCurrentSimTime)
            {
                startTimeOffSet += Simulator.Instance.CurrentSimulationTime;
            }
            // Each 7 ShiftDays is one week of the rolling roster, so this is the number of whole
            // roster weeks already passed.
            numberOfEntriesAtStart = ShiftDay / 7;

            ShiftTimeInfo sti = null;
            // we are using a rolling shift and the shift is not in the first week
            if (shift.ShiftType == ShiftTypeEnum.Rolling && numberOfEntriesAtStart != 0)
            {
                sti = CurrentActiveShift.GetTimeInfo(ShiftDay, Index);
                startTimeOffSet -= sti.ShiftTimeInSeconds;
                // take the current time, ie the start time and remove
                // so many days that we end up in the first rolling format
                // count, eg if we are in rolling format 4 and have been here
                // for 8 days, then we need to go back 16 days to get to round 0
                // otherwise we can not get the correct shift for the date

                CurrentActiveShift = RollingShifts[(ShiftDay / 7) % RollingShifts.Count];

                // go back to the first day of the week
                while ((ShiftDay % 7) != 0)
                {
                    ShiftDay--;
                }

                int previousDay = ShiftDay;

                Index = 0;
                double offset2 = SetStartTime(CurrentActiveShift, simStart.AddDays(7 * numberOfEntriesAtStart), out ShiftDay, out Index);

                // ShiftDay is made absolute again by adding back the Monday of the rolling week,
                // so later division by 7 still gives the roster week.
                ShiftDay += previousDay;
                startTimeOffSet += offset2;
            }

            NextException = SetNextException();
            ShiftEventInfo sevi = null;
            // The regular first event is used unless a pending exception has already started at
            // that time. In that case the exception's own events are queued instead.
            if (NextException == null || startTimeOffSet < NextException.TheException.GetStartTimeFromDate(Simulator.Instance.SimulationStartDate))
            {
                sti = CurrentActiveShift.GetTimeInfo(ShiftDay, Index);
                sevi = new ShiftEventInfo(CurrentActiveShift, sti.TimeType, startTimeOffSet, ShiftDay, Index);
                AddShiftEvent(sevi);
                // This actually seems right...we are exluding the start time as we do not want to add a "CheckNextTime" callback for this instance (this function is called inside that)
            }
            else
            {
                // we are at an exception! This means that somethig has to be done right away...resulting boolean ignored here ...
                SetExceptionAttributes(NextException, null);
            }
            //later Trucks is stopped when this is not true
            if (ShiftEvents == null || ShiftEvents[0].EventTime != ((useCurrentSimTime) ? Simulator.Instance.CurrentSimulationTime : 0))
            {
                ShiftTimeTypeEnum tempEnum;

                if (ShiftEvents == null || ShiftEvents[0].EventType == ShiftTimeTypeEnum.ShiftCon)
                    tempEnum = ShiftTimeTypeEnum.ShiftEnd;
                else
                    tempEnum = ShiftTimeTypeEnum.Working;

                // useCurrentSimTime is true when the shift status is created when a new truck is created  
                sevi = new ShiftEventInfo(null, tempEnum, useCurrentSimTime ? Simulator.Instance.CurrentSimulationTime : 0, -1, -1);

                //A truck created with the current shift is supposed to have a working status, unless its first event
                //continues a shift, in which case it starts at a shift end.
                AddShiftEvent(sevi);
            }

            LastEvent = ShiftEvents[0];
            // With only one event queued, one more is fetched now, so DoCallback and the time-left
            // properties always have a following event to read.
            if (ShiftEvents.Count == 1)
            {
                GetNextEventTime(ShiftEvents[0], true);
            }

            return true;
        }

        private double SetStartTime(Shift shift, DateTime start, out int day, out int index)
        {
            double excessDay = start.TimeOfDay.TotalSeconds;
            double wantedDay = 0.0;

            // DayOfWeek puts Sunday at 0. Shifting by one makes Monday 0 and Sunday 6, which
            // matches the shift's day index.
            day = ((int)start.DayOfWeek);
            // sunday (0) is the last day of the week, monday is the first
            day--;
            if (day < 0)
            {
                day = day + 7;
            }

            // what time event are we looking for (idx == 0 is the start of the day
            index = 0;
            // this is the number of times events inside a shift
            int noOfTimesDuringTheDay = shift.GetTimesDuringDay(day);
            int lastDayNo = day;
            int lastIndex = index;

            // This is need to set the non-working day (ShiftTimeType.Working)
            bool firstDay = true;
            ShiftTimeInfo sti = null;
            do // is there another event this day (we are only looking at the ones
            // in the shift for the given day)
            {
                // get the next event... 
                sti = shift.GetTimeInfo(day, index);
                // On the start day, events earlier than the time of day have already passed and
                // are skipped. From the next day on, the first non-working event is taken.
                if (sti != null && sti.TimeType != ShiftTimeTypeEnum.Working && (!firstDay || sti.ShiftTimeInSeconds >= excessDay))
                {
                    break; // aha, found the event
                }

                if (sti == null || ++index >= noOfTimesDuringTheDay)
                {
                    // increment the day index. If we are at the end of the week, we need to start at 0 again
                    index = 0;
                    // increment the no of days we have looked at
                    day++;
                    noOfTimesDuringTheDay = shift.GetTimesDuringDay(day % 7);
                    // no of seconds with shift events, add a full day of seconds (only executed when we are no longer in the first day of the starting of the shifts)
                    wantedDay += 24 * 3600;
                    firstDay = false;
                }
            } while (day <= lastDayNo + 7);

            // as 
            // 1) excess contains the time in the day, eg turn 3 at around 16.32
            // 2) timeInSeconds contains the time in seconds since the first event in the shift
            //    defined as monday 00.00
            // we need to see how much time is left until the next shift time. 
            if (sti != null)
            {
                wantedDay += sti.ShiftTimeInSeconds;
            }

            // we at this moment know when the next event is when calculated from the lastevent
            // so what we want is to find the next event from today (excess)
            wantedDay -= excessDay;

            // this check does happen. I believe it has to do with running too fast sometimes
            if (wantedDay < 0.0)
            {
                throw new Exception("Time span between two shift times cannot be less than zero!");
            }

            return wantedDay;
        }

        private ShiftExceptionStatus SetNextException()
        {
            ShiftExceptionItem nextItem = null;
            // A new exception is looked up only when none is pending or the pending one has
            // already ended at the current simulation date.
            if (NextException == null || NextException.TheException.EndDate <= Simulator.Instance.CurrentSimulationDate)
            {
                if (Exceptions != null)
                {
                    nextItem = Exceptions.NextExceptionItem(Simulator.Instance.CurrentSimulationDate);
                }
            }

            if (nextItem != null)
            {
                return new ShiftExceptionStatus(nextItem);
            }

            return null;
        }

        private bool SetExceptionAttributes(ShiftExceptionStatus exception, ShiftEventInfo prevEvent)
        {
            double timeToAddForException = -1;

            exception.ExceptionStartHandled = true;
            TimeSpan ts = exception.TheException.StartDate - Simulator.Instance.SimulationStartDate;
            timeToAddForException = ts.TotalSeconds;
            // With no previous event the exception is treated as starting now, so the offset is
            // zero.
            if (prevEvent != null)
                timeToAddForException -= prevEvent.EventTime;
            else
                timeToAddForException = 0;

            ShiftEventInfo sevi = null;
            ShiftTimeInfo sti = null;
            bool evenTypeExceptionAdded = false;
            switch (exception.TheException.Type)
            {
                case ShiftExceptionItem.ExceptionTypeEnum.Free:
                    TimeSpan ts2 = exception.TheException.EndDate - Simulator.Instance.SimulationStartDate;
                    double timeToEndOfException = ts2.TotalSeconds;

                    if (prevEvent != null)
                        timeToEndOfException -= prevEvent.EventTime;
                    else
                        timeToEndOfException -= Simulator.Instance.CurrentSimulationTime;

                    if (timeToEndOfException > 0)
                    {
                        // An ExceptionEnd marker is queued unless the equipment is already at a
                        // shift end. Clearing CurrentActiveShift then suspends normal event
                        // generation until the exception ends.
                        if (prevEvent == null || (prevEvent.EventType != ShiftTimeTypeEnum.ShiftEndEarly && prevEvent.EventType != ShiftTimeTypeEnum.ShiftEnd))
                        {
                            if (prevEvent == null)
                            {
                                sevi = new ShiftEventInfo(null, ShiftTimeTypeEnum.ExceptionEnd, Simulator.Instance.CurrentSimulationTime, ShiftDay, Index);
                            }
                            else
                            {
                                sevi = new ShiftEventInfo(null, ShiftTimeTypeEnum.ExceptionEnd, prevEvent.EventTime + timeToAddForException, ShiftDay, Index);
                            }
                            AddShiftEvent(sevi);
                            evenTypeExceptionAdded = true;
                        }
                        CurrentActiveShift = null;
                    }
                    break;
                case ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule:
                    Shift sh = exception.TheException.Shift;
                    double startTimeOffSet = SetStartTime(sh, exception.TheException.StartDate, out ShiftDay, out Index);
                    sti = sh.GetTimeInfo(ShiftDay, Index);

                    DateTime d = exception.TheException.StartDate.AddSeconds(startTimeOffSet);
                    // The substitute schedule is used only if its first event falls before the
                    // exception ends.
                    if (d < exception.TheException.EndDate)
                    {
                        CurrentActiveShift = sh;

                        sevi = new ShiftEventInfo(sh, sti.TimeType, (d - Simulator.Instance.SimulationStartDate).TotalSeconds, ShiftDay, Index);
                        AddShiftEvent(sevi);
                        evenTypeExceptionAdded = true;
                    }
                    break;
            }

            // now we need to set up an event at the end of the exception, that is to set the situation to how it initially was (before the exception)
            int d2 = 0, i2 = 0;
            double timeToNextStart = 0;      // first we count the number of days since start. After that have been calculated, an adjustment is made, giving the correct day and the time until next SHIFT start.
            switch (TheShift.ShiftType)
            {
                case ShiftTypeEnum.Normal:
                    // The time to the next start is measured from the exception's end date and
                    // then made absolute from the simulation start.
                    timeToNextStart = SetStartTime(TheShift, NextException.TheException.EndDate, out d2, out i2);
                    timeToNextStart += (NextException.TheException.EndDate - Simulator.Instance.SimulationStartDate).TotalSeconds;
                    sti = TheShift.GetTimeInfo(d2, i2);
                    sevi = new ShiftEventInfo(TheShift, sti.TimeType, timeToNextStart, d2, i2);
                    break;
                case ShiftTypeEnum.Rolling:
                    d2 = (int)Simulator.Instance.SimulationStartDate.DayOfWeek;
                    i2 = 0;

                    d2--;
                    if (d2 < 0)
                    {
                        d2 += 7;
                    }
                    // d2 becomes an absolute day index from the simulation's first Monday, so
                    // SetRollingShift can pick the correct roster week.
                    d2 += (int)(NextException.TheException.EndDate -
                                Simulator.Instance.SimulationStartDate).TotalDays;

                    SetRollingShift(NextException.TheException.EndDate, ref d2, ref i2);
                    sti = TheShift.GetTimeInfo(d2, i2);
                    sevi = new ShiftEventInfo(CurrentActiveShift, sti.TimeType, timeToNextStart, d2, i2);
                    break;
                default:
                    throw new Exception("No a support shift type in check shift exceptions!");
            }

            exception.NextEventAfterException = sevi;

            return evenTypeExceptionAdded;
        }

        /// <summary>
        /// Adds a shift event info 
        /// </summary>
        /// <param name="sevi">the event to add</param>
        /// <returns>the index of the newly added element</returns>
        private int AddShiftEvent(ShiftEventInfo sevi)
        {
            // first we find the index where we will add this event (this could be the end)
            int index = 0;
            // The insert point is after every event with an equal or earlier EventTime, so events
            // at the same time keep the order in which they arrived.
            for (; index < ShiftEvents.Count; index++)
            {
                if (ShiftEvents[index].EventTime > sevi.EventTime)
                {
                    break;
                }
            }

            // The counter is raised before any early-variant handling. This call counts the
            // ShiftEnd itself, and the recursive call for its ShiftEndEarly companion is not
            // counted.
            if(sevi.EventType == ShiftTimeTypeEnum.ShiftEnd)
            {
                numberOfShiftEndsInList += 1;
            }

            ShiftEventInfo rseti;
            // if we are not adding a normal break we can go ahead and add the 
            // new event without changing any of the others or checking others
            if (sevi.EventType == ShiftTimeTypeEnum.ShiftCon ||
                sevi.EventType == ShiftTimeTypeEnum.BreakEarly ||
                sevi.EventType == ShiftTimeTypeEnum.ShiftEndEarly ||
                sevi.TheShift == null ||
                (sevi.EventType == ShiftTimeTypeEnum.Break && sevi.TheShift.MealBreakVariation == 0) ||
                (sevi.EventType == ShiftTimeTypeEnum.ShiftEnd && sevi.TheShift.ShiftEndVariation == 0))
            {
                ShiftEvents.Insert(index, sevi);
                if (sevi.EventType == ShiftTimeTypeEnum.Break || sevi.EventType == ShiftTimeTypeEnum.ShiftEnd)
                {
                    rseti = null;
                    if (index < ShiftEvents.Count - 1)
                    {
                        rseti = ShiftEvents[index + 1];
                    }
                    else
                    {
                        rseti = GetNextEventTime(sevi, false);
                    }

                    sevi.BreakLength = (int)(rseti.EventTime - sevi.EventTime);
                }

                return index;
            }

            // if we continue here, we have an event that has to be shifted
            int difin = 0;
            ShiftTimeTypeEnum newTimeType = ShiftTimeTypeEnum.ShiftEndEarly;
            if (index > 0)
            {
                difin = sevi.TheShift.MealBreakVariation;
                newTimeType = ShiftTimeTypeEnum.BreakEarly;
                if (sevi.EventType == ShiftTimeTypeEnum.ShiftEnd)
                {
                    difin = sevi.TheShift.ShiftEndVariation;
                    newTimeType = ShiftTimeTypeEnum.ShiftEndEarly;
                }
            }
            else // we are still at the start of the simulation and we do not want to add the break event
            {
                ShiftEvents.Insert(index, sevi);
                return index;
            }

            // Create the new event and insert it into the list of events
            ShiftEventInfo tempsevi = new ShiftEventInfo(
                sevi.TheShift,
                newTimeType,
                sevi.EventTime,
                sevi.DayIndex,
                sevi.Index);

            // A variable break is split into two events. The early one is moved forward by the
            // variation, and the original is moved back by the same amount.
            tempsevi.AdjustTime = -difin;
            // we need to check not only that the day is OK but also
            // that the time is so that the first event does not happen after the second

            if (index > 0 && tempsevi.EventTime < ShiftEvents[index - 1].EventTime + ShiftEvents[index - 1].AdjustTime)
            {
                // we need to shift all the events back
                ShiftEventInfo tempevi = null;
                double cummulatedTimeDif = ShiftEvents[index - 1].EventTime + ShiftEvents[index - 1].AdjustTime -
                                           tempsevi.EventTime;
                for (int i = index - 1; i > 0 && ShiftEvents[i].AdjustTime > 0; i--)
                {
                    tempevi = ShiftEvents[i];
                    tempevi.DesiredEventTime = tempevi.EventTime + tempevi.AdjustTime;
                    tempevi.AdjustTime -= cummulatedTimeDif;
                }

                tempsevi.DesiredEventTime = tempsevi.EventTime + tempsevi.AdjustTime;
                tempsevi.AdjustTime = 0;
            }
            else if (index > 0 && tempsevi.EventTime + tempsevi.AdjustTime < ShiftEvents[index - 1].EventTime + ShiftEvents[index - 1].AdjustTime)
            {
                tempsevi.DesiredEventTime = tempsevi.EventTime + tempsevi.AdjustTime;
                tempsevi.AdjustTime = ShiftEvents[index - 1].EventTime + ShiftEvents[index - 1].AdjustTime - tempsevi.EventTime;
            }

            index = AddShiftEvent(tempsevi);

            sevi.AdjustTime = difin;
            // When the early event ends up last in the list, the following event has to be
            // generated, so that the break length can be measured and the later continuation given
            // the same delay.
            if (index == ShiftEvents.Count - 1)
            {
                ShiftEvents.Insert(index + 1, sevi);
                double LETime = 0;
                if(LastEvent!=null)
                {
                    LETime = LastEvent.EventTime;
                }
                // Further events are fetched only while fewer than two shift ends are queued and
                // the event lies within a week of LastEvent. This limits the recursion.
                if (numberOfShiftEndsInList < 2 &&
                    sevi.EventTime - LETime < MAXTIMETOCHECK)
                {
                    tempsevi = GetNextEventTime(sevi, true); // add a shiftcon here
                }
                else
                {
                    tempsevi = GetNextEventTime(sevi, false);
                }



                sevi.BreakLength = (int)(tempsevi.EventTime - sevi.EventTime);

                // The continuation takes on the same delay as the break, so the length of the
                // break does not change.
                tempsevi.AdjustTime = sevi.AdjustTime;

                // we need to check if this event has to be shifted as well...
                int tempsheviI = ShiftEvents.IndexOf(tempsevi);
                if (tempsheviI < ShiftEvents.Count - 1 &&
                    tempsevi.EventTime + tempsevi.AdjustTime > ShiftEvents[tempsheviI + 1].EventTime)
                {
                    // we need to shift all the events back
                    ShiftEventInfo tempevi = null;
                    double cummulatedTimeDif = tempsevi.EventTime + tempsevi.AdjustTime -
                                               ShiftEvents[tempsheviI + 1].EventTime;
                    for (int i = tempsheviI; i > 0 && ShiftEvents[i].AdjustTime > 0; i--)
                    {
                        tempevi = ShiftEvents[i];
                        tempevi.DesiredEventTime = tempevi.EventTime + tempevi.AdjustTime;
                        tempevi.AdjustTime -= cummulatedTimeDif;
                    }
                }
            }
            else
            {
                tempsevi = ShiftEvents[index + 1];
                sevi.BreakLength = (int)(tempsevi.EventTime - sevi.EventTime);

                // we need to check if this event has to be shifted as well...
                if (sevi.EventTime + sevi.AdjustTime > tempsevi.EventTime + tempsevi.AdjustTime)
                {
                    // set the desired event time and decrease the adjust time...
                    sevi.DesiredEventTime = sevi.EventTime + sevi.AdjustTime;
                    sevi.AdjustTime = tempsevi.EventTime + tempsevi.AdjustTime - sevi.EventTime;
                }

                ShiftEvents.Insert(index + 1, sevi);
            }

            index += 1;

            return index;
        }

        /// <summary>
        /// This method checks if the exception have any influences on
        /// the current shift or the future shifts
        /// </summary>
        /// <param name="sevi"></param>
        /// <param name="time2EventPlusTime2Exception">Time from the event that
        /// has just occurred (sevi) until the time to check against the exception.</param>
        /// <returns>true if the shift exceptions has to be taken into account now</returns>
        private bool CheckShiftException(ShiftEventInfo sevi, double time2EventPlusTime2Exception)
        {
            if (NextException != null)
            {
                // We are calculating the start exception time...
                DateTime currentDate = Simulator.Instance.SimulationStartDate
                                                   .AddSeconds(sevi.EventTime + time2EventPlusTime2Exception);

                // exception is handled but the end time has not happened, ie exception is still under condition
                // as the end time of the exception is not going to happen
                if (NextException.ExceptionStartHandled && currentDate >= NextException.TheException.EndDate)
                {
                    CurrentActiveShift = null;
                }

                if (NextException != null && !NextException.ExceptionStartHandled &&
                    NextException.TheException.StartDate <= currentDate)
                {
                    SetExceptionAttributes(NextException, sevi);
                    return true;
                }
            }

            return false;
        }

        private double SetRollingShift(DateTime startDate, ref int day, ref int index)
        {
            double timeLeftUntilNextEnd = 0.0;

            int shiftRound = day / 7;

            if (TheShift.ShiftType == ShiftTypeEnum.Rolling)
            {
                Shift shift = RollingShifts[(day / 7) % RollingShifts.Count];
                CurrentActiveShift = shift;
                int tempShiftEventIndex = day;
                timeLeftUntilNextEnd = SetStartTime(CurrentActiveShift, startDate, out tempShiftEventIndex, out index);
                // SetStartTime returns a day within the week (0 to 6). Adding it to day, which was
                // rounded to a Monday, keeps the index absolute.
                day += tempShiftEventIndex;
            }

            return timeLeftUntilNextEnd;
        }

        public double NextEventTime
        {
            get
            {
                if (ShiftEvents != null && ShiftEvents.Count > 0)
                {
                    return ShiftEvents[0].EventTime + ShiftEvents[0].AdjustTime;
                }

                return 0;
            }
        }

        public ShiftTimeTypeEnum NextEventType
        {
            get
            {
                if (ShiftEvents != null && ShiftEvents.Count > 0)
                {
                    return ShiftEvents[0].EventType;
                }

                return ShiftTimeTypeEnum.Working;
            }
        }

        public double TimeUntilNextBreakFromLastEvent
        {
            get
            {
                if (LastEvent != null)
                {
                    if (LastEvent.EventType == ShiftTimeTypeEnum.Break ||
                        LastEvent.EventType == ShiftTimeTypeEnum.ShiftEnd)
                    {
                        return 0;
                    }
                }

                for (int i = 0; i < ShiftEvents.Count; i++)
                {
                    if (ShiftEvents[i].EventType == ShiftTimeTypeEnum.Break ||
                        ShiftEvents[i].EventType == ShiftTimeTypeEnum.ShiftEnd)
                    {
                        if (ShiftEvents.Count > (i + 1) &&
                            ShiftEvents[i + 1].EventTime + ShiftEvents[i + 1].AdjustTime !=
                            ShiftEvents[i].EventTime + ShiftEvents[i].AdjustTime)
                        {
                            return ShiftEvents[i].EventTime + ShiftEvents[i].AdjustTime - (LastEvent == null ? 0 : LastEvent.EventTime);
                        }
                    }
                }

                // need to find more break times
                int index = ShiftEvents.Count - 1;
                // A return value of -2 means no break was found inside the week horizon, measured
                // from LastEvent.
                if ((LastEvent != null) && (ShiftEvents[index].EventTime + ShiftEvents[index].AdjustTime - LastEvent.EventTime >= MAXTIMETOCHECK))
                {
                    return -2;
                }
                ShiftEventInfo tempse = ShiftEvents[index];
                while (true)
                {
                    if (index == ShiftEvents.Count - 1)
                    {
                        GetNextEventTime(tempse, true);
                    }

                    tempse = ShiftEvents[index];
                    if (tempse.EventType == ShiftTimeTypeEnum.Break ||
                        tempse.EventType == ShiftTimeTypeEnum.ShiftEnd)
                    {
                        if ( (LastEvent != null) &&
                             ( tempse.EventTime + tempse.AdjustTime - LastEvent.EventTime >= MAXTIMETOCHECK)
                           )
                        {
                            return -2;
                        }

                        // A Break whose successor falls at the same adjusted time is cancelled by
                        // that successor and is not reported.
                        if (ShiftEvents[index + 1].EventTime + ShiftEvents[index + 1].AdjustTime != tempse.EventTime + tempse.AdjustTime)
                        {
                            return tempse.EventTime + tempse.AdjustTime - LastEvent.EventTime;
                        }
                    }

                    index++;
                }
            }
        }

        /// <summary>
        /// Time to late shift end, events between those are reported as well. If there is an exception at the time of the calculation, the calculation will only count time until exception starts. When exception ends, Tow Trucks etc updates therir Shift status most likely and thus some events in the list becomes obsolite.
        /// </summary>
        public double TimeUntilShiftEndFromLastEvent
        {
            get
            {
                if (LastEvent != null && LastEvent.EventType == ShiftTimeTypeEnum.ShiftEnd)
                {
                    return 0;
                }

                // the sum of all the breaks that will happen before
                // the following shiftend
                double calcTime = 0;
                double lastBreakStart = -1;
                for (int i = 0; i < ShiftEvents.Count; i++)
                {
                    switch (ShiftEvents[i].EventType)
                    {
                        case ShiftTimeTypeEnum.Break:
                            if (lastBreakStart < 0)
                                lastBreakStart = ShiftEvents[i].EventTime;
                            break;
                        case ShiftTimeTypeEnum.ShiftEnd:
                            if ( ShiftEvents.Count > (i + 1) &&
                                 ShiftEvents[i + 1].EventTime + ShiftEvents[i + 1].AdjustTime !=
                                 ShiftEvents[i].EventTime + ShiftEvents[i].AdjustTime)
                            {
                                return ShiftEvents[i].EventTime + ShiftEvents[i].AdjustTime - LastEvent.EventTime - calcTime;
                            }
                            break;
                        case ShiftTimeTypeEnum.ShiftCon:
                            if (lastBreakStart >= 0)
                            {
                                calcTime += ShiftEvents[i].EventTime - lastBreakStart;
                                lastBreakStart = -1;
                            }
                            break;
                    }
                }

                int index = ShiftEvents.Count - 1;
                ShiftEventInfo tempse = ShiftEvents[index];
                // Break time up to the shift end is subtracted, so the result is working time. A
                // return value of -1 means no shift end falls within a week of LastEvent.
                while ((tempse.EventTime - (LastEvent == null ? 0 : LastEvent.EventTime)) <= MAXTIMETOCHECK)
                {
                    if (index == ShiftEvents.Count - 1)
                    {
                        GetNextEventTime(tempse, true);
                    }

                    tempse = ShiftEvents[++index];
                    switch (tempse.EventType)
                    {
                        case ShiftTimeTypeEnum.Break:
                            if (lastBreakStart < 0)
                                lastBreakStart = tempse.EventTime;
                            break;
                        case ShiftTimeTypeEnum.ShiftEnd:
                            return tempse.EventTime + tempse.AdjustTime - LastEvent.EventTime - calcTime;
                        case ShiftTimeTypeEnum.ShiftCon:
                            if (lastBreakStart >= 0)
                            {
                                calcTime += tempse.EventTime - lastBreakStart;
                                lastBreakStart = -1;
                            }
                            break;
                    }
                }

                return -1; // Artificial value to be returned if calc reaches Artificial MAXTIMETOCHECK value.
            }
        }

        public double TimeUntilNextEarlyBreakFromLastEvent
        {
            get
            {
                if (LastEvent != null)
                {
                    if (LastEvent.EventType == ShiftTimeTypeEnum.Break ||
                        LastEvent.EventType == ShiftTimeTypeEnum.ShiftEnd)
                    {
                        return 0;
                    }
                }

                for (int i = 0; i < ShiftEvents.Count; i++)
                {
                    if (ShiftEvents[i].EventType == ShiftTimeTypeEnum.BreakEarly ||
                        ShiftEvents[i].EventType == ShiftTimeTypeEnum.Break ||
                        ShiftEvents[i].EventType == ShiftTimeTypeEnum.ShiftEndEarly ||
                        ShiftEvents[i].EventType == ShiftTimeTypeEnum.ShiftEnd)
                    {
                        if (ShiftEvents.Count > (i + 1) &&
                            ShiftEvents[i + 1].EventTime + ShiftEvents[i + 1].AdjustTime !=
                            ShiftEvents[i].EventTime + ShiftEvents[i].AdjustTime)
                        {
                            return ShiftEvents[i].EventTime + ShiftEvents[i].AdjustTime - (LastEvent == null ? 0 : LastEvent.EventTime);
                        }
                    }
                }

                // need to find more break times
                int index = ShiftEvents.Count - 1;
                ShiftEventInfo tempse = ShiftEvents[index];
                // Unlike the other searches, this loop has no horizon. It keeps generating events
                // until a break or shift end of any kind appears.
                do
                {
                    if (index == ShiftEvents.Count - 1)
                    {
                        GetNextEventTime(tempse, true);
                    }

                    tempse = ShiftEvents[++index];
                } while (tempse.EventType != ShiftTimeTypeEnum.BreakEarly &&
                        tempse.EventType != ShiftTimeTypeEnum.Break &&
                        tempse.EventType != ShiftTimeTypeEnum.ShiftEndEarly &&
                        tempse.EventType != ShiftTimeTypeEnum.ShiftEnd);
                return tempse.EventTime + tempse.AdjustTime - (LastEvent == null ? 0 : LastEvent.EventTime);
            }
        }

        /// <summary>
        /// Time to early shift end, events between those are reported as well. If there is an exception at the time of the calculation, the calculation will only count time until exception starts. When exception ends, Tow Trucks etc updates therir Shift status most likely and thus some events in the list becomes obsolite.
        /// </summary>
        public double TimeUntilEarlyShiftEndFromLastEvent
        {
            get
            {
                if (LastEvent != null && LastEvent.EventType == ShiftTimeTypeEnum.ShiftEnd)
                {
                    return 0;
                }

                // the sum of all the breaks that will happen before
                // the following shiftend
                double calcTime = 0;
                double lastBreakStart = -1;
                for (int i = 0; i < ShiftEvents.Count; i++)
                {
                    switch (ShiftEvents[i].EventType)
                    {
                        case ShiftTimeTypeEnum.Break:
                            if (lastBreakStart < 0)
                                lastBreakStart = ShiftEvents[i].EventTime;
                            break;
                        case ShiftTimeTypeEnum.ShiftEndEarly:
                        case ShiftTimeTypeEnum.ShiftEnd:
                            if (ShiftEvents.Count > (i + 1) &&
                                ShiftEvents[i + 1].EventTime + ShiftEvents[i + 1].AdjustTime !=
                                ShiftEvents[i].EventTime + ShiftEvents[i].AdjustTime)
                            {
                                return ShiftEvents[i].EventTime + ShiftEvents[i].AdjustTime - LastEvent.EventTime - calcTime;
                            }
                            break;
                        case ShiftTimeTypeEnum.ShiftCon:
                            if (lastBreakStart >= 0)
                            {
                                calcTime += ShiftEvents[i].EventTime - lastBreakStart;
                                lastBreakStart = -1;
                            }
                            break;
                    }
                }

                int index = ShiftEvents.Count - 1;
                ShiftEventInfo tempse = ShiftEvents[index];
                while ((tempse.EventTime - (LastEvent == null ? 0 : LastEvent.EventTime)) <= MAXTIMETOCHECK)
                {
                   
                    if (index == ShiftEvents.Count - 1)
                    {
                        GetNextEventTime(tempse, true);
                    }

                    tempse = ShiftEvents[++index];
                    switch (tempse.EventType)
                    {
                        case ShiftTimeTypeEnum.Break:
                            if (lastBreakStart < 0)
                                lastBreakStart = tempse.EventTime;
                            break;
                        case ShiftTimeTypeEnum.ShiftEndEarly:
                        case ShiftTimeTypeEnum.ShiftEnd:
                            return tempse.EventTime + tempse.AdjustTime - (LastEvent == null ? 0 : LastEvent.EventTime) - calcTime;
                        case ShiftTimeTypeEnum.ShiftCon:
                            if (lastBreakStart >= 0)
                            {
                                calcTime += tempse.EventTime - lastBreakStart;
                                lastBreakStart = -1;
                            }
                            break;
                    }
                }
                return -1; // -1 is Artificial value to be returned if calc reaches Artificial MAXTIMETOCHECK value.
            }
        }


        public ShiftEventInfo LastEventInList
        {
            get
            {
                if (ShiftEvents.Count == 0)
                {
                    return null;
                }

                return ShiftEvents[ShiftEvents.Count - 1];
            }
        }
        public byte NumberOfShiftEndsInList
        {
            get
            {
                return this.numberOfShiftEndsInList;
            }
        }
        private bool keepTrackOnMissedBreakTime = true;
        public bool KeepTrackOnMissedBreakTime
        {
            get
            {
                return keepTrackOnMissedBreakTime;
            }
            set
            {
                if (keepTrackOnMissedBreakTime != value)
                {
                    if (value)
                    {
                        // When tracking is turned back on during a break, counting restarts from
                        // now. The time that passed while tracking was off is never added.
                        if (BreakStartTime >= 0)
                        {
                            // Only an open break is reset. When no break is running,
                            // BreakStartTime stays at -1.
                            BreakStartTime = Simulator.Instance.CurrentSimulationTime;
                        }
                    }
                    keepTrackOnMissedBreakTime = value;
                }
            }
        }
    }
}
