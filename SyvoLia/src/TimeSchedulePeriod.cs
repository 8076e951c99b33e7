using System;
using System.Collections;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for TimeSchedulePeriod.
	/// </summary>
	[Serializable]
	public class TimeSchedulePeriod : ISerializable
	{
		/// <summary>
		/// The weekly slots, kept sorted by day and then by time of day through Add.
		/// </summary>
		private ArrayList	Method1IntervalData;
		public	double[][]	Method2IntervalData;
		public bool AlwaysRun = true;
		/// <summary>
		/// Both dates are only used for their month and day when matching against the calendar. The
		/// year is ignored, apart from the rebasing in Body and the day walk in ContainsDay.
		/// </summary>
		public DateTime StartDate = DateTime.Now;
		public DateTime EndDate = DateTime.Now;
		public double	Value = 0;
		public TimeSchedulePeriod(bool method1) {
			Method1IntervalData = new ArrayList(2);
			SetMethod2Use(method1);
		}
		#region serialization
		protected TimeSchedulePeriod(SerializationInfo info, StreamingContext context)
		{
			AlwaysRun = info.GetBoolean("tspAlways");
			Method1IntervalData = (ArrayList) info.GetValue("tspTimes",typeof(ArrayList));
			StartDate = info.GetDateTime("tspStart");
			EndDate = info.GetDateTime("tspEnd");
			// These keys may be missing in older files, so on a failure Value stays 0 and
			// Method2IntervalData stays null.
			try {
				Value = info.GetDouble("tspVal");
				object item = info.GetValue("tspMeth2",typeof(object));
				Method2IntervalData = (double[][])item;
			} catch {}
		}
		public void GetObjectData(SerializationInfo info, StreamingContext context) { 
			info.AddValue("tspAlways",AlwaysRun);
			info.AddValue("tspTimes",Method1IntervalData);
			info.AddValue("tspStart",StartDate);
			info.AddValue("tspEnd",EndDate);
			info.AddValue("tspVal",Value);
			info.AddValue("tspMeth2",Method2IntervalData);
		}
		#endregion
		/// <summary>
		/// Add operator. This method could be optimized to a quicker search
		/// </summary>
		/// <param name="day">Day when add</param>
		/// <param name="timeInDay">Time in sec, must be within 24h limit</param>
		public void Add(DayOfWeek day, double timeInDay) {
			// timeInDay must fall in [0, 86400) seconds.
			if(timeInDay < 0 || timeInDay >= 24 * 3600) {
				throw new Exception("TimeSchedule: Time must be within one day!");
			}
			AllowedTimeStruct currentData;
			// go trough all allowed times
			int index = 0;
			for(; index < Method1IntervalData.Count; index++) {
				currentData = (AllowedTimeStruct)Method1IntervalData[index];
				// A new time goes after any equal times for the same day, so duplicates keep the
				// order they were added in.
				if(currentData.Day == day && currentData.TimeInDay > timeInDay) {
					Method1IntervalData.Insert(index,new AllowedTimeStruct(day,timeInDay));
					break;
				}
				else if(currentData.Day > day) {
					Method1IntervalData.Insert(index,new AllowedTimeStruct(day,timeInDay));
					break;
				}
			}
			// didn't find a suitable place to put these times. Add them to the end.
			if(index >= Method1IntervalData.Count) {
				Method1IntervalData.Add(new AllowedTimeStruct(day,timeInDay));
			}
		}
		/// <summary>
		/// Clears the period's schedule
		/// </summary>
		public void Clear() {
			Method1IntervalData.Clear();
		}
		/// <summary>
		/// Returns all times in an array
		/// </summary>
		/// <returns></returns>
		public AllowedTimeStruct[] GetAllTimes() {
			AllowedTimeStruct[] times = new AllowedTimeStruct[Method1IntervalData.Count];
			times = (AllowedTimeStruct[])Method1IntervalData.ToArray(typeof(AllowedTimeStruct));
			return times;
		}
		/// <summary>
		/// Checks if this period  is active if the current date values
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public bool IsActive(DateTime date) {
			if(AlwaysRun) {
				return true;
			}
			// This builds the start for the year of date, moved back a year if it is still ahead.
			// The end is then moved forward a year if it falls before the start, so a period from
			// 1 Nov to 31 Jan covers the year-end. The comparison includes the end date at
			// midnight only.
			DateTime min = new DateTime(date.Year,StartDate.Month,Math.Min(StartDate.Day,DateTime.DaysInMonth(date.Year,StartDate.Month)));
			if(min > date) {
				min = min.AddMonths(-12);
			}
			DateTime max = new DateTime(min.Year,EndDate.Month,Math.Min(EndDate.Day,DateTime.DaysInMonth(min.Year,EndDate.Month)));
			if(max < min) {
				max = max.AddMonths(12);
			}
			if(date >= min && date <= max) {
				return true;
			}
			return false;
		}
		/// <summary>
		/// Checks if this period contains a certain day
		/// </summary>
		/// <param name="day"></param>
		/// <returns></returns>
		public bool ContainsDay(DayOfWeek day) {
			// This walks day by day from StartDate to the end date, at most about a year, so the
			// loop runs at most 366 times. Example: a range of three days or more always contains
			// any given weekday.
			DateTime on = new DateTime(StartDate.Year, EndDate.Month, Math.Min(EndDate.Day, DateTime.DaysInMonth(StartDate.Year, EndDate.Month)));
			if(on < StartDate.Date) {
				on = on.AddMonths(12);
			}
			for(DateTime d = StartDate.Date; d <= on; d = d.AddDays(1)) {
				if(d.DayOfWeek == day) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// This method calls are made when reading schedules created with previous versions of the simulator
		/// </summary>
		/// <param name="method1"></param>
		public void SetMethod2Use(bool method1) {
			// The parameter true means method 1 data: a period with no weekly times gets one
			// default slot at 12*3600 s on today's real weekday.
			if(method1) {
				if(Method1IntervalData == null) Method1IntervalData = new ArrayList(2);
				if(Method1IntervalData.Count == 0) {
					Method1IntervalData.Add(new AllowedTimeStruct(DateTime.Today.DayOfWeek, 12d*3600));
				}
			}
			else {
				if(Method2IntervalData == null) {
					Method2IntervalData = new double[1][];
					Method2IntervalData[0] = new double[4];
				}
			}
		}
		public void ClearMethodData() {
			// This assumes Method1IntervalData is already set, which the constructor guarantees.
			Method1IntervalData.Clear();
			Method2IntervalData = null;
		}
		public double[][ ] AddNewMethod2() {
			if(Method2IntervalData == null) {
				Method2IntervalData = new double[1][];
				Method2IntervalData[0] = new double[4];
			}
			else {
				// Existing rows are kept by reference, and the new row of four values starts as
				// all zeros.
				double[][] newData = new double[Method2IntervalData.Length + 1][];
				for(int i = 0; i < Method2IntervalData.Length; i++) {
					newData[i] = Method2IntervalData[i];
				}
				newData[newData.Length-1] = new double[4];
				Method2IntervalData = newData;
			}
			return Method2IntervalData;
		}
	}
	/// <summary>
	/// This struct is used in when dealing with periodic time schedules
	/// </summary>
	[Serializable]
	public struct AllowedTimeStruct
	{
		public DayOfWeek Day;
		/// <summary>
		/// Measured in seconds
		/// </summary>
		public double TimeInDay;
		public AllowedTimeStruct(DayOfWeek day, double time) {
			Day = day;
			TimeInDay = time;
		}
	}
}
