using System;
using System.Collections.Generic;
using SimCore;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// NextTime is in simulation seconds and is moved on by Interval after each callback.
	/// </summary>
	public class LogInfo
	{

		public int Interval;
		public int Identifier;
		public double NextTime;

		public LogInfo(int interval, int identifier)
		{
			Interval = interval;
			Identifier = identifier;
		}
	}

	public class SimulatorLogProcess : CProcess
	{

		/// <summary>
		/// Kept sorted by NextTime, so the first entry is always the next log due.
		/// </summary>
		private List<LogInfo> LogIntervals = new List<LogInfo>();
		public delegate void LogCallbackDelegate(int identifier);
		private LogCallbackDelegate Callback;
		private bool m_Enabled = true;
		private COrderList olWait = new COrderList();

		/// <summary>
		/// Contructor
		/// </summary>
		/// <param name="callback">the method to callback</param>
		/// <param name="intervals">The intervals for logging, the first element in the 
		///	tuple contains the length of time between each dump, the second is an identifier.
		///	The identifier will be the parameter sent to the LogCallbackDelegate point.</param>
		public SimulatorLogProcess(LogCallbackDelegate callback, List<LogInfo> intervals)
			: base(false)
		{
			if (callback == null)
			{
				throw new Exception("The callback for the simulation logging process cannot be null!");
			}
			Callback = callback;

			for (int i = 0; i < intervals.Count; i++)
			{
				// The first log is due one interval after time 0, not at 0.
				intervals[i].NextTime = intervals[i].Interval;
				AddNextTime(intervals[i]);
			}
		}

		public override void Body()
		{
			LogInfo li = null;
			double simTime = 0.0;
			while (!Terminated)
			{
				// An empty interval list makes this index throw.
				li = LogIntervals[0];
				LogIntervals.RemoveAt(0);
				simTime = Simulator.Instance.CurrentSimulationTime;
				if (li.NextTime > simTime)
				{
					Hold(li.NextTime - simTime);
				}
				if (!Terminated)
				{
					if (m_Enabled)
						Callback(li.Identifier);
					// Times move on by fixed steps from the schedule, not from the actual time, so
					// there is no drift.
					li.NextTime += li.Interval;
				}
				AddNextTime(li);
			}

		}

		private void AddNextTime(LogInfo li)
		{
			int i = 0;
			// start with the first element and search forwards
			while (i < LogIntervals.Count && LogIntervals[i].NextTime <= li.NextTime)
			{
				i++;
			}
			LogIntervals.Insert(i, li);
		}

		public bool Enabled
		{
			get
			{
				return m_Enabled;
			}
			set
			{
				if (value)
				{
					// Waiting processes are released before the flag is set; m_Enabled is read
					// by Body before each callback.
					olWait.Order();
				}
				m_Enabled = value;
			}
		}
	}
}
