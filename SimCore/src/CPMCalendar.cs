/*
 * Simulated process that fires Weekly-type PM entries at calendar dates. It keeps a CurrentDate
 * that advances with each hold and a NextPMDate per slot. Body picks the nearest due slot, holds
 * until then, calls the PM callback and moves that slot on by PeriodLength weeks. When halted, or
 * when no weekly entry exists, it parks in PMwait until Restart or StartPM recomputes the dates
 * and orders it out.
 */
using System;

namespace SimCore
{

    [Serializable]
    public class CPMCalendar : CProcess
    {
        CPMBase [] PMSchedules;
		CPM.PMCallbackDelegate PMCallback;
		COrderList PMwait = new COrderList();
		bool RestartFlag = false;
		DateTime CurrentDate;
		bool HaltPM = false;
		// Scheduler time at which the process parked in PMwait, or -1 when it is not parked.
		double waitStart = -1;

		/// <summary>
		/// DateTime.MinValue marks a slot whose date has not been computed yet; Restart and StartPM
		/// then derive it from CurrentDate.
		/// </summary>
		DateTime [] NextPMDate = new DateTime[4];

		/// <summary>
		/// Marks every date uncomputed and runs Restart to fill them before Body starts.
		/// </summary>
		public CPMCalendar(CPMBase [] PMs, CPM.PMCallbackDelegate  callback, DateTime currentdate)
		{
			this.PMSchedules = PMs;
            this.PMCallback = callback;
			this.CurrentDate = currentdate;

			for( int i=0; i<NextPMDate.Length; i++)
				NextPMDate[i] = DateTime.MinValue;

            Restart(PMs);
		}

		/// <summary>
		/// RestartFlag is cleared before each hold. A Restart during the hold sets it and wakes the
		/// process early, so the callback is skipped and the next pass recomputes from the adjusted
		/// CurrentDate.
		/// </summary>
		public override void Body()
		{
			int CurrentIndex = -1;
			double TimeUntilNext=0;

			while( true )
			{
				RestartFlag = false;
				TimeUntilNext = GetTimeUntilNextPM(ref CurrentIndex);
				if( HaltPM == false  &&  TimeUntilNext != Double.MaxValue )
				{
					Hold(TimeUntilNext);									
                    CurrentDate=CurrentDate.AddSeconds(TimeUntilNext);
					if (!RestartFlag)
					{
						if (HaltPM == false)
						{
							PMCallback(CurrentIndex, false);
							// Moves the slot's next date PeriodLength weeks ahead; for example,
							// PeriodLength 2 adds 14 days.
							NextPMDate[CurrentIndex] = NextPMDate[CurrentIndex].AddDays(7 * PMSchedules[CurrentIndex].PeriodLength);
						}
					}
				}
				else
				{
					waitStart = Scheduler.scheduler().CurrentTime();
					PMwait.Wait(this);
					CurrentIndex = -1; //In case a new Date has passed
				}
			}
		}

		/// <summary>
		/// For each weekly slot whose date is missing or already past, takes a candidate:
		/// CurrentDate, or the stored date plus a week. It moves the candidate back to the slot's
		/// StartDay and StartTime through GetTimeSinceLastPM, then aligns it to StartWeek and the
		/// period cycle using FirstFourDayWeek weeks starting on Monday. Future dates are kept
		/// unchanged.
		/// </summary>
		public void Restart( CPMBase [] PMs )
		{
			HaltPM = false;
			// The time spent parked in PMwait has passed on the calendar as well.
			if( waitStart >= 0 )
				CurrentDate = CurrentDate.AddSeconds(Scheduler.scheduler().CurrentTime() - waitStart);
			waitStart = -1;
			DateTime currentDate = DateTime.MinValue;
			DateTime newDate = DateTime.MinValue;

			//
			// WARNING!!! THIS is going to break if sub weekly PM are done.
			//

            for (int i = 0; i < PMSchedules.Length; i++)
            {
                currentDate = CurrentDate;
				if ( PMSchedules[i] != null && PMSchedules[i].Type == CPMBase.PMTypeEnum.Weekly )
				{
					bool calculate = true;
					if( NextPMDate[i] != DateTime.MinValue )
					{
						if( NextPMDate[i] >= currentDate )
							calculate = false;
						else
							newDate = NextPMDate[i].AddDays(7);
					}
					else
						newDate = currentDate;
					
					if( calculate )
					{
						int time2PMSeconds = GetTimeSinceLastPM(newDate, i);
						// A candidate exactly on its slot gets 604800, one full week, from
						// GetTimeSinceLastPM, so it is left unshifted.
						if( time2PMSeconds != 604800 )
							newDate = newDate.AddSeconds(-time2PMSeconds);
						
						// Adds the starting weak
						if( PMSchedules[i].StartWeek > 0 )
						{
							System.Globalization.GregorianCalendar gc = new System.Globalization.GregorianCalendar();
							int weekNr = gc.GetWeekOfYear(newDate,System.Globalization.CalendarWeekRule.FirstFourDayWeek,DayOfWeek.Monday);

							// if next pm is in next year..					
							if( weekNr > PMSchedules[i].StartWeek && currentDate.Year > newDate.Year)
							{
								// When the candidate lies in an earlier year and past StartWeek,
								// steps forward one week at a time until it reaches StartWeek or
								// the current year.
								while( weekNr != PMSchedules[i].StartWeek && currentDate.Year > newDate.Year)
								{
									newDate = newDate.AddDays(7);
									weekNr = gc.GetWeekOfYear(newDate,System.Globalization.CalendarWeekRule.FirstFourDayWeek,DayOfWeek.Monday);
								}
							}
							// Before StartWeek, jumps straight to it; for example, week 3 with
							// StartWeek 5 adds 14 days.
							if( weekNr < PMSchedules[i].StartWeek )
								newDate = newDate.AddDays(7 * (PMSchedules[i].StartWeek - weekNr));
							else if( weekNr > PMSchedules[i].StartWeek )
							{
								// differ factor on last pm, that was not included in pm-list
								int firstWeek = PMSchedules[i].StartWeek;
								// Reduces StartWeek to the earliest week on its cycle; for
								// example, StartWeek 7 with PeriodLength 3 gives 1.
								while( firstWeek - PMSchedules[i].PeriodLength > 0 )
									firstWeek = firstWeek - PMSchedules[i].PeriodLength;

								// Rounds weekNr-(PeriodLength-1) up to a multiple of PeriodLength,
								// then offsets by firstWeek. Example: weekNr 10, PeriodLength 3,
								// firstWeek 1: 8 rounds up to 9, plus 1 gives 10, so no shift.
								int lastAvailableWeek = weekNr - (PMSchedules[i].PeriodLength - 1);
								while( lastAvailableWeek % PMSchedules[i].PeriodLength != 0 )
									lastAvailableWeek++;
								lastAvailableWeek += firstWeek;

								newDate = newDate.AddDays(7 * (lastAvailableWeek - weekNr));

								// Adds whole periods until the date is not before CurrentDate.
								while( newDate < currentDate )
									newDate = newDate.AddDays(7 * PMSchedules[i].PeriodLength);
							}
						}

						NextPMDate[i] = newDate;
					}
				}
            }

			// A WakeupTime other than Never means Body is mid-hold. CurrentDate is rewound by the
			// unslept seconds, so Body's AddSeconds of the full hold nets out to the real elapsed
			// time. ReActivate then wakes it at once with RestartFlag set; otherwise PMwait is
			// released.
			double seconds = this.WakeupTime;
			if( seconds != CProcess.Never )
			{
				seconds -= Scheduler.scheduler().CurrentTime();
				CurrentDate = CurrentDate.AddSeconds(-seconds);
				this.RestartFlag = true;
				ReActivate();
			}
			else
				this.PMwait.Order();
		}

		/// <summary>
		/// Scans weekly slots after the last fired index, then wraps from 0 up to that index unless
		/// the search started at -1. It returns the smallest non-zero gap in whole seconds and sets
		/// CurrentIndex to that slot. A slot due exactly now returns 0 at once, but only above the
		/// last fired index, so the slot just fired cannot refire. With no weekly slots it gives
		/// Double.MaxValue and index -1.
		/// </summary>
		private double GetTimeUntilNextPM(ref int CurrentIndex)
		{
			double TimeUntilNext = Double.MaxValue;
			int FirstIndex = CurrentIndex;
			int Index = -1;
			double td;

			CurrentIndex = CurrentIndex + 1 ;
			while( true )
			{
				for( ; CurrentIndex<PMSchedules.Length; CurrentIndex++)
					if( PMSchedules[CurrentIndex] != null && PMSchedules[CurrentIndex].Type == CPMBase.PMTypeEnum.Weekly )
					{								
						TimeSpan ts = (NextPMDate[CurrentIndex] - CurrentDate);
						// Truncating to int drops fractional seconds before the zero test.
						td = (int)ts.TotalSeconds;
						if( td == 0 )
						{
							if( CurrentIndex > FirstIndex )
								return 0;
						}
						else if( td < TimeUntilNext )
						{
							TimeUntilNext = td;
							Index = CurrentIndex;
						}
					}
				if( FirstIndex == -1 ) // to cover for planned pm index = -1
				{
					CurrentIndex = Index;
					return TimeUntilNext;
				}
				else
				{
					CurrentIndex = 0;
					for( ; CurrentIndex<PMSchedules.Length; CurrentIndex++)
					{
						if( PMSchedules[CurrentIndex] != null && PMSchedules[CurrentIndex].Type == CPMBase.PMTypeEnum.Weekly )
						{							
							TimeSpan ts = (NextPMDate[CurrentIndex] - CurrentDate);
							td = (int)ts.TotalSeconds;
							if( td == 0 )
							{
								if( CurrentIndex > FirstIndex )
									return 0;
							}
							else if( td < TimeUntilNext )
							{
								TimeUntilNext = td;
								Index = CurrentIndex;
							}
						}
						if( FirstIndex == CurrentIndex )
						{
							CurrentIndex = Index;
							return TimeUntilNext;
						}
					}
				}
			}
		}

		/// <summary>
		/// Seconds from the entry's most recent StartDay/StartTime to date. Example with StartDay 1
		/// (Monday in DayOfWeek numbering), StartTime 8 and date Wednesday 10:00: sub is -7200 and
		/// deltaDays is -2, which becomes 5. The result is 604800-(432000-7200) = 180000, two days
		/// and two hours. A date exactly on the slot gives 604800, not 0.
		/// </summary>
		private int GetTimeSinceLastPM(DateTime date, int PMIndex)
		{
			int PMSeconds;
            int Seconds = date.Hour * 3600 + date.Minute * 60 + date.Second;    // Amount of seconds passed in current day
			PMSeconds = (int)(PMSchedules[PMIndex].StartTime * 3600);
			int sub = PMSeconds - Seconds;
			int deltaDays =  (int)PMSchedules[PMIndex].StartDay - (int)date.DayOfWeek;

			if( deltaDays < 0 )
				deltaDays = 7 + deltaDays;
			Seconds = 7 * 24 * 3600 - (24*3600*deltaDays + sub);
			
			if( Seconds > 7 * 24 * 3600 )		// Pm didnt get done the last occation
				Seconds -= 7 * 24 *3600;

			return Seconds;
		}

		/// <summary>
		/// Only sets the flag. A running hold still ends, but Body then skips the callback and
		/// parks in PMwait.
		/// </summary>
		public void Disable()
		{
			HaltPM = true;
		}

		/// <summary>
		/// Runs the same date recomputation as Restart, with these differences: an uncomputed slot
		/// starts one full period after CurrentDate, week numbers use the FirstDay rule, and there
		/// is no year stepping or catch-up to CurrentDate. It always releases PMwait instead of
		/// cutting a hold short.
		/// </summary>
		public void StartPM(CPMBase [] PMs)
		{
			int i;
			HaltPM = false;
			// The time spent parked in PMwait has passed on the calendar as well.
			if( waitStart >= 0 )
				CurrentDate = CurrentDate.AddSeconds(Scheduler.scheduler().CurrentTime() - waitStart);
			waitStart = -1;
			DateTime currentDate = DateTime.MinValue;
			DateTime newDate = DateTime.MinValue;

            for (i = 0; i < PMSchedules.Length; i++)
			{
				currentDate = this.CurrentDate;
				if ( PMSchedules[i] != null && PMSchedules[i].Type == CPMBase.PMTypeEnum.Weekly )
				{
					bool calculate = true;
					if( NextPMDate[i] != DateTime.MinValue )
					{
						if( NextPMDate[i] >= currentDate )
							calculate = false;
						else
							newDate = NextPMDate[i].AddDays(7);
					}
					else
						newDate = currentDate.AddDays(PMSchedules[i].PeriodLength * 7);
					
					if( calculate )
					{
						int time2PMSeconds = GetTimeSinceLastPM(newDate, i);
						if( time2PMSeconds != 604800 )
							newDate = newDate.AddSeconds(-time2PMSeconds);

						// Adds the starting weak
						if( PMSchedules[i].StartWeek > 0 )
						{
							System.Globalization.GregorianCalendar gc = new System.Globalization.GregorianCalendar();
							int weekNr = gc.GetWeekOfYear(newDate,System.Globalization.CalendarWeekRule.FirstDay,DayOfWeek.Monday);

							if( weekNr < PMSchedules[i].StartWeek )
								newDate = newDate.AddDays(7 * (PMSchedules[i].StartWeek - weekNr));
							else if( weekNr > PMSchedules[i].StartWeek )
							{
								// differ factor on last pm, that was not included in pm-list
								int firstWeek = PMSchedules[i].StartWeek;
								while( firstWeek - PMSchedules[i].PeriodLength > 0 )
									firstWeek = firstWeek - PMSchedules[i].PeriodLength;

								int lastAvailableWeek = weekNr - (PMSchedules[i].PeriodLength - 1);
								while( lastAvailableWeek % PMSchedules[i].PeriodLength != 0 )
									lastAvailableWeek++;
								lastAvailableWeek += firstWeek;

								newDate = newDate.AddDays(7 * (lastAvailableWeek - weekNr));
							}
						}
						NextPMDate[i] = newDate;
					}
				}
            }
			PMwait.Order();
		}
	}
}
