/*
 * Holds a debug stop point for a file name, given either as seconds or as a date. StopTime uses
 * the raw seconds while StopAtDate is still DateTime.MinValue; otherwise it returns the seconds
 * from Simulator.Instance.SimulationStartDate to that date.
 */
using System;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public partial class DebugInfo
	{
		private long StopAtTime;
		private DateTime StopAtDate = DateTime.MinValue;
		public string FileName;

		public bool Enable;

		public DebugInfo(string fileName, long time)
		{
			this.StopAtTime = time;
			this.FileName = fileName;
		}

		public DebugInfo(string fileName, DateTime date)
		{
			this.StopAtDate = date;
			this.FileName = fileName;
		}

		public double StopTime {
			get {
				if (this.StopAtDate == DateTime.MinValue) {
					return (double)this.StopAtTime;
				}
				return (this.StopAtDate - Simulator.Instance.SimulationStartDate).TotalSeconds;
			}
		}

	}
}
