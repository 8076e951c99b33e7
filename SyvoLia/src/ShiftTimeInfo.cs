/*
 * One event in a day's shift pattern: its type and its time in seconds, which Shift.GetNextTime
 * treats as seconds from the start of the day.
 */
using System;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for ShiftTimeInfo.cs.
	/// </summary>
	[Serializable]
	public class ShiftTimeInfo
	{
		public double ShiftTimeInSeconds;
		public ShiftTimeTypeEnum TimeType = ShiftTimeTypeEnum.Blank;

		public ShiftTimeInfo(double time, ShiftTimeTypeEnum timeType)
		{
			this.ShiftTimeInSeconds = time;
			this.TimeType = timeType;
		}
	}
}
