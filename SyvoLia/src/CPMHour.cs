using System;
using System.Collections.Generic;
using SimCore;
using SyvoLia.Baseclasses;
using log4net;
using log4net.Config;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Operating-hour PM process: time advances only while PMResource is up, so Hold-like waits via
	/// Use model running hours.
	/// </summary>
	[Serializable]
	public class CPMHour : CProcess
	{
		/// <summary>
		/// Bounds the upper limit value accepted by MaxUpperLimitSeconds.
		/// </summary>
		private const int MAX = 2000000000;

		private List<PreventiveMaintenanceBase> PMDataList = new List<PreventiveMaintenanceBase>(4);
		private PreventiveMaintenanceScheduleProcess.PMCallbackDelegate PMCallback;
		private bool RestartFlag;
		private CResource PMResource = new CResource();
		private COrderList PMwait = new COrderList();
		private double m_MaxUpperLimitSeconds = -1;
		private double[] LastTimeDone;
		private double m_CurrentOpSeconds;//Corresponds to the current opcounter of the vehicle..

		public double MaxUpperLimitSeconds
		{
			get { return m_MaxUpperLimitSeconds; }
			set 
			{
				if (value < -MAX || value > MAX)
					throw new Exception(String.Format("Maximum hour limit must be between -{0} and {0} for hour based PM!", MAX));
				
				// A non-negative limit must lie above the current operating seconds; a negative
				// value disables the limit.
				if (value >= 0 && value <= CurrentOpSeconds)//If the value is above 0 limiting to the pms was desired..
					throw new Exception(String.Format("Maximum Op.Seconds must be above the current op.seconds of value {0}!",CurrentOpSeconds));
				
				m_MaxUpperLimitSeconds = value;
			}
		}

		public double CurrentOpSeconds
		{
			get { return m_CurrentOpSeconds; }
		}

		public CPMHour(List<PreventiveMaintenanceBase> PMs, PreventiveMaintenanceScheduleProcess.PMCallbackDelegate callback, double operatingSeconds)
		{
			// The resource starts down, so no operating time passes until Continue is called.
			PMResource.TakeDown();
			this.PMDataList = PMs;
			this.PMCallback = callback;
			m_CurrentOpSeconds = operatingSeconds;
			// Sized once here; PMs passed to Restart must not outnumber the original list.
			LastTimeDone = new double[PMDataList.Count];
		}
		public override void Body()
		{   
			double inttime = 0;
			int pmIndex = -1;	//Initially sets the index in the PMDataList to -1 such that no PM label is triggered if no PMs are present
			while (true)
			{   
				RestartFlag = false;
				inttime = GetTimeUntilNextPM(ref pmIndex);//Retrieves the next PM and how much time remains until this PM is to be done..
				if (inttime != double.MaxValue)
				{
					// The wait is cut short at the upper limit so end of life fires on time.
					if (MaxUpperLimitSeconds > 0 && inttime + CurrentOpSeconds >= MaxUpperLimitSeconds)
						inttime = MaxUpperLimitSeconds - CurrentOpSeconds;

					// Use blocks for inttime of up-time; Halt pauses it and Restart releases it
					// early.
					PMResource.Use(this, inttime);//Sets the PMresource to busy for the calculated time until the next PM is available
				    if(!RestartFlag)// Checks whether a restart has been done, else current OpCounter is added..
					{    
						m_CurrentOpSeconds += inttime;

                        // Reaching the limit fires the end-of-life callback with the PM index,
                        // then the process parks until Restart.
                        if (m_CurrentOpSeconds >= MaxUpperLimitSeconds && MaxUpperLimitSeconds >= 0)//if max upper limit is exceeded..
						{
							PMCallback(pmIndex, true);
							PMwait.Wait(this);// If no PMs ir restartflag wait in OrderList..
							pmIndex = -1;
						}
						else
						{
							PMCallback(pmIndex, false);//The PM callback function is invoked...
						}
					}
				}
				else
				{  
					// With no hour PMs, the process still waits for the upper limit and then
					// reports end of life with index -1.
					if(MaxUpperLimitSeconds > 0)//if upper limit is set..
					{
						inttime = MaxUpperLimitSeconds - m_CurrentOpSeconds;
						if (inttime < 0)
							throw new Exception("Max upper limit is less than current operating seconds for PM schedule!");
						PMResource.Use(this, inttime);// Wait for max upper limit to be reached...
						PMCallback(-1, true);//Trigger end of life callback for the vehicle..
					}
					PMwait.Wait(this);// If no PMs ir restartflag wait in OrderList..
					pmIndex = -1;
				}
			}
		}

		public void Halt()
		{
			PMResource.TakeDown();
		}

		public void Continue()
		{
			PMResource.BringUp();
		}

		public void Restart(List<PreventiveMaintenanceBase> PMs, int operatingSeconds, double MaxLimit)
		{
			RestartFlag = true;
			PMDataList = PMs;
			m_CurrentOpSeconds = operatingSeconds;
			m_MaxUpperLimitSeconds = MaxLimit;

			// Wakes the process wherever it is waiting: parked in PMwait or inside PMResource.Use.
			if (PMwait.Current != 0)
				PMwait.Order();
			else if (PMResource.Current > 0)
				PMResource.ReleaseAll(false);
		}
 
		/// <summary>
		/// Calculates the amount of operating seconds until the next PM that has a time base. 
		/// <para>Also returns a pmlist index indicating at which PM the shortest time remains</para>
		/// </summary>
		private double GetTimeUntilNextPM(ref int CurrentIndex)
		{
			// Same wrapping search as the calendar variant, but over hour-based PMs, counting
			// operating seconds.
			double retVal = Double.MaxValue;
			double period = 0;
			if (CurrentIndex >= PMDataList.Count)
				CurrentIndex = -1;
			int refIndex = CurrentIndex;
			int returnIndex = -1;

			CurrentIndex++;
			while (true)
			{
				if (CurrentIndex >= PMDataList.Count)
				{
					if (refIndex == -1)
					{
						CurrentIndex = returnIndex; 
						if(CurrentIndex >= 0)
							LastTimeDone[CurrentIndex] = CurrentOpSeconds + retVal;
						return retVal;
					}

					CurrentIndex = 0;//Reset the CurrentIndex to the first pmlist item..
				}
				while (CurrentIndex < PMDataList.Count)
				{
					if (PMDataList[CurrentIndex] != null && PMDataList[CurrentIndex].Type == PreventiveMaintenanceBase.PMTypeEnum.Hour)
					{
						// PeriodLength is in hours.
						period = PMDataList[CurrentIndex].PeriodLength * 3600;
						if (period < 0)
							throw new Exception(String.Format("Period length is to high for PM. Maximum value is {0}", int.MaxValue / 3600));

						// Seconds to the next multiple of the period; e.g. period 36000 s at 50000
						// s op time gives 36000 - 14000 = 22000.
						double val = (int)(CurrentOpSeconds / period);
						val = CurrentOpSeconds - val * period;
						val = period - val;

						// At an exact multiple the PM is due now unless it was already fired at
						// this op time, recorded in LastTimeDone.
						if (val == period && LastTimeDone[CurrentIndex] != CurrentOpSeconds)
							val = 0;

						if (val < retVal)
						{
							retVal = val;
							returnIndex = CurrentIndex;
						}
					}
					if (refIndex == CurrentIndex)//If back at the point of departure return..
					{
						CurrentIndex = returnIndex;
						if (CurrentIndex >= 0)
							LastTimeDone[CurrentIndex] = CurrentOpSeconds + retVal;
						return retVal;
					}

					CurrentIndex++;
				}
			}
		}

	}
}
