/*
 * Holds an enabled flag and two minimum work times, one before a break and one before shift end.
 */
using System;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class WorkConstraints
	{
		public bool Enabled;
		public int MinimumWorkTimeBeforeBreak;
		public int MinimumWorkTimeBeforeShiftEnd;
		
		public WorkConstraints()
		{
		}
	}
}
