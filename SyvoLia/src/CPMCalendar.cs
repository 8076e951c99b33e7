using System;
using System.Collections.Generic;
using SimCore;
using SyvoLia.Baseclasses;
using System.Globalization;
using log4net;
using log4net.Config;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Calendar-based preventive maintenance process: sleeps until the nearest calendar PM, fires
	/// the callback and moves that PM forward by its period in weeks.
	/// </summary>
	public class CPMCalendar : CProcess
	{
		//PREVENTIVE MAINTENANCE CLASS FUNCTIONS
		private List<PreventiveMaintenanceBase> PMDataList;
		private PreventiveMaintenanceScheduleProcess.PMCallbackDelegate PMCallback;
		private COrderList PMwait = new COrderList();
		/// <summary>
		/// Holds at most four PMs; indexes follow PMDataList, and DateTime.MinValue marks a PM
		/// never scheduled yet.
		/// </summary>
		private DateTime[] NextPMDate = new DateTime[4];
		private bool RestartFlag;
		private DateTime CurrentDate;
		private bool HaltPM;
		/// <summary>
		/// Scheduler time at which the process parked in PMwait, or -1 when it is not parked.
		/// </summary>
		private double WaitStart = -1;

		public CPMCalendar(List<PreventiveMaintenanceBase> PMs, PreventiveMaintenanceScheduleProcess.PMCallbackDelegate callback, DateTime currentdate)
		{
			this.PMDataList = PMs;
			this.PMCallback = callback;
			this.CurrentDate = currentdate;
			for(int i = 0; i < NextPMDate.Length; i++)
			{
				NextPMDate[i] = DateTime.MinValue;
			}

			Restart(PMs);
			
		}

		public override void Body()
		{
			// Starting from -1 makes the first search scan the whole list from index 0.
			int pmIndex = -1;	//Initially sets the index in the PMDataList to -1 such that no PM label is triggered if no PMs are present
			double currentSeconds =0; 
			while (true)
			{
				RestartFlag = false;
				currentSeconds = GetTimeUntilNextPM(ref pmIndex);//Retrieves the next PM and how much time remains until this PM is to be done..
				// double.MaxValue means no calendar PM exists, so the process parks in PMwait
				// until Restart or StartPM orders it.
				if (!HaltPM && currentSeconds != double.MaxValue)
				{
					double holdStart = Scheduler.scheduler().CurrentTime();
					Hold(currentSeconds);//Holds until corresponding time..
					CurrentDate = CurrentDate.AddSeconds(Scheduler.scheduler().CurrentTime() - holdStart);

					// Restart sets RestartFlag and reactivates this process, cutting the hold
					// short; the elapsed time is then not a due PM, so no callback fires.
					if (!RestartFlag)// Checks whether a restart or initialization has been done...
					{
						if (!HaltPM)
						{
							PMCallback(pmIndex, false);//The PM callback function is invoked...
							// Example: PeriodLength 2 moves the next date 14 days ahead.
							NextPMDate[pmIndex] = NextPMDate[pmIndex].AddDays(7 * PMDataList[pmIndex].PeriodLength);
						}
					}
				}
				else
				{
					WaitStart = Scheduler.scheduler().CurrentTime();
					// Resetting the index makes the next search start over from the first PM.
					PMwait.Wait(this);// If no PMs ir restartflag wait in OrderList..
					pmIndex = -1;
				}

				
			}
		}
		/// <summary>
		/// Initializes the NextPMDate array used to trigger calls to the PM label..
		/// </summary>
		/// <param name="PMs">The vehicles PMDataList</param>
		public void Restart(List<PreventiveMaintenanceBase> PMs)
		{
			HaltPM = false;
			// The time spent parked in PMwait has passed on the calendar as well.
			if (WaitStart >= 0)
				CurrentDate = CurrentDate.AddSeconds(Scheduler.scheduler().CurrentTime() - WaitStart);
			WaitStart = -1;
			DateTime today = DateTime.MinValue, PMDate = DateTime.MinValue;
			for (int i = 0; i < PMDataList.Count; i++)
			{
				today = CurrentDate;
				if (PMDataList[i] != null && PMDataList[i].Type == PreventiveMaintenanceBase.PMTypeEnum.Calendar)//If the PM is calendar-based
				{
					bool PMExists = true;
					// A date still in the future is kept as is; a past one is rolled a week
					// forward and realigned.
					if (NextPMDate[i] != DateTime.MinValue)//if the next PM has occured before current time. Set next PM to the next occurence of the same weekday and time..
					{
						if (NextPMDate[i] >= today)
						{
							PMExists = false;
						}
						else
						{
							PMDate = NextPMDate[i].AddDays(7);
						}
					}
					else
					{
						// A PM never scheduled is aligned from the current date.
						PMDate = today;
					}

					if (PMExists)
					{
						// Steps back to the configured weekday and hour; a full week (604800 s)
						// means the date is already aligned.
						int sec = GetTimeSinceLastPM(PMDate, i);
						if (sec != 7 * 24 * 3600)
							PMDate = PMDate.AddSeconds(-sec);

						if (PMDataList[i].StartWeek > 0)// if a start week is defined correct the next PM while respecting the pm interval
						{
							GregorianCalendar cal = new GregorianCalendar();
							// ISO-style weeks: Monday first, the first week holding four days of
							// the new year.
							int pmweek = cal.GetWeekOfYear(PMDate, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday); //obtain the week of the initial pm..
							// After a year change the date is walked week by week until it reaches
							// the start week or the current year.
							if ((pmweek > PMDataList[i].StartWeek && today.Year > PMDate.Year))//specify if pm week is after desired start week and we are in the next year
							{
								while (pmweek != PMDataList[i].StartWeek && today.Year > PMDate.Year)
								{
									PMDate = PMDate.AddDays(7);
									pmweek = cal.GetWeekOfYear(PMDate, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
								}
							}
							if (pmweek < PMDataList[i].StartWeek) //if the pm week is before start week... correct
							{
								PMDate = PMDate.AddDays(7 * (PMDataList[i].StartWeek - pmweek));
							}
							else if (pmweek > PMDataList[i].StartWeek)
							{
								// Reduces the start week to its first occurrence within one
								// period, e.g. start week 7, period 3 gives 1.
								int startWeek = PMDataList[i].StartWeek;
								while (startWeek - PMDataList[i].PeriodLength > 0)
									startWeek -= PMDataList[i].PeriodLength;

								// Rounds the current week up to a multiple of the period and adds
								// that offset; e.g. week 10, period 3, offset 1 gives 12 + 1 = 13,
								// three weeks later.
								int pmWeek = pmweek - (PMDataList[i].PeriodLength - 1);
								while (pmWeek % PMDataList[i].PeriodLength != 0)
									pmWeek++;
								pmWeek += startWeek;
								PMDate = PMDate.AddDays((pmWeek - pmweek) * 7);
								// The realigned date may fall before now, so whole periods are
								// added until it does not.
								while (PMDate < today)
								{
									PMDate = PMDate.AddDays(7 * PMDataList[i].PeriodLength);
								}
							}

						}
						else
						{
							while (PMDate < today)
							{
								PMDate = PMDate.AddDays(7 * PMDataList[i].PeriodLength);
							}
						}

						NextPMDate[i] = PMDate;
					}

				}
			}

			// If this process is already scheduled to wake, it is woken at once so Body recomputes
			// with the new dates.
			double wakeupTime = WakeupTime;
			if (wakeupTime != Never)
			{
				wakeupTime -= Scheduler.scheduler().CurrentTime();
				today.AddSeconds(-wakeupTime);
				RestartFlag = true;
				ReActivate();
			}
			else
			{
				// Otherwise it is parked in PMwait and ordering it releases it.
				PMwait.Order();
			}
		}
		/// <summary>
		/// Calculates the amount of seconds until a PM would be triggered. 
		/// <para>Also returns a pmlist index indicating which PM is the first upcoming PM</para>
		/// </summary>
		private double GetTimeUntilNextPM(ref int CurrentIndex)
		{
			// Searches the calendar PMs after CurrentIndex, wrapping round, for the one due
			// soonest; returns its seconds and sets CurrentIndex to it, or -1 with double.MaxValue
			// when none exists.
			double retVal = Double.MaxValue;
			int refIndex = CurrentIndex;
			int returnIndex = -1;


			CurrentIndex++;
			while (true)
			{
				if (CurrentIndex >= PMDataList.Count)
				{
					// A search starting from -1 covers the list once without wrapping.
					if (refIndex == -1)
					{
						CurrentIndex = returnIndex; return retVal;
					}

					CurrentIndex = 0;//Reset the CurrentIndex to the first pmlist item..
				}
				while (CurrentIndex < PMDataList.Count)
				{
					if (PMDataList[CurrentIndex] != null && PMDataList[CurrentIndex].Type == PreventiveMaintenanceBase.PMTypeEnum.Calendar)
					{
						TimeSpan diff = NextPMDate[CurrentIndex] - CurrentDate;
						// Truncated to whole seconds so a PM due now compares exactly to zero.
						double secs = (int)diff.TotalSeconds;

						if (secs == 0)
						{
							// A PM due now is run at once only if it comes after the one just
							// done, so the same index is not fired twice at one instant.
							if (CurrentIndex > refIndex)//Check only for pms after the current pm
								return 0;//Do current now...
						}
						else if (secs < retVal)
						{
							retVal = secs;
							returnIndex = CurrentIndex;
						}
					}
					if (refIndex == CurrentIndex)//If back at the point of departure return..
					{
						CurrentIndex = returnIndex;
						return retVal;
					}

					CurrentIndex++;
				}
			}
		}
		/// <summary>
		/// Calculates the seconds since the last same day, week pass-over... used whenever the pm is off (disabled) and redoing..
		/// </summary>
		/// <param name="date">the date to compare that is used.</param>
		/// <param name="PMIndex">The index of the pm in the pm list</param>
		private int GetTimeSinceLastPM(DateTime date, int PMIndex)
		{
			// Returns the seconds from the configured weekday and StartTime (hours) back to date,
			// in the range 1 to 604800; exactly 604800 means date is on the configured slot.
			int secs = date.Hour * 3600 + date.Minute * 60 + date.Second;
			int pmsecs = (int)(PMDataList[PMIndex].StartTime * 3600);
			int diff = pmsecs - secs;
			int days = ((int)PMDataList[PMIndex].StartDay - (int)date.DayOfWeek);
			if (days < 0)
				days = 7 + days;
			// Example: date Wednesday 10:00, PM Monday 08:00: days = 5, diff = -7200, giving
			// 604800 - 424800 = 180000 s, i.e. 50 h back to Monday 08:00.
			secs = 7 * 24 * 3600 - (24 * 3600 * days + diff);

			if (secs > 7 * 24 * 3600)
				secs -= 7 * 24 * 3600;

			return secs;
		}

		public void Disable()
		{
			HaltPM = true;
		}

		/// <summary>
		/// Like Restart, but a PM never scheduled is first placed one period ahead of now and weeks
		/// use CalendarWeekRule.FirstDay.
		/// </summary>
		public void StartPM(List<PreventiveMaintenanceBase> PMs)
		{
			HaltPM = false;
			// The time spent parked in PMwait has passed on the calendar as well.
			if (WaitStart >= 0)
				CurrentDate = CurrentDate.AddSeconds(Scheduler.scheduler().CurrentTime() - WaitStart);
			WaitStart = -1;
			DateTime today = DateTime.MinValue, PMDate = DateTime.MinValue;

			for (int i = 0; i < PMDataList.Count; i++)
			{
				today = CurrentDate;
				if (PMDataList[i] != null && PMDataList[i].Type == PreventiveMaintenanceBase.PMTypeEnum.Calendar)
				{
					bool b = true;

					if (NextPMDate[i] != DateTime.MinValue)
					{
						if (NextPMDate[i] >= today)
						{
							b = false;
						}
						else
						{
							PMDate = NextPMDate[i].AddDays(7);
						}
					}
					else
					{
						// The first occurrence is one full period after the current date, not the
						// current date itself.
						PMDate = today.AddDays(PMDataList[i].PeriodLength * 7);
					}
					if (b)
					{
						int sec = GetTimeSinceLastPM(PMDate, i);
						if (sec != 7 * 24 * 3600)
							PMDate = PMDate.AddSeconds(-sec);

						if (PMDataList[i].StartWeek > 0)// if a start week is defined correct the next PM..
						{
							GregorianCalendar cal = new GregorianCalendar();
							int pmweek = cal.GetWeekOfYear(PMDate, CalendarWeekRule.FirstDay, DayOfWeek.Monday); //obtain the week of the initial pm..

							if (pmweek < PMDataList[i].StartWeek)
							{
								PMDate = PMDate.AddDays(7 * (PMDataList[i].StartWeek - pmweek));
							}
							else if (pmweek > PMDataList[i].StartWeek)
							{
								int startWeek = PMDataList[i].StartWeek;
								while (startWeek - PMDataList[i].PeriodLength > 0)
									startWeek -= PMDataList[i].PeriodLength;

								int pmWeek = pmweek - (PMDataList[i].PeriodLength - 1);
								while (pmWeek % PMDataList[i].PeriodLength != 0)
									pmWeek++;
								pmWeek += startWeek;
								PMDate = PMDate.AddDays((pmWeek - pmweek) * 7);
							}
						}
						NextPMDate[i] = PMDate;
					}
				}
			}

			PMwait.Order();
		}
	}
}
