/*
 * Holds one set of failure statistics for MTBFProcess: an MTBF distribution plus the repair-time
 * mean and deviation in seconds. It is filled either from a stage's AvailabilityData or from an
 * availability percentage, which fixes a constant MTBF and derives the repair time from it.
 */
using System;
using Troschuetz.Random;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class MtbfStatus
    {
		#region PUBLIC MEMBERS
		public DistributionInfo MtbfDistributionData;
		#endregion
		#region PRIVATE MEMBERS
		private const int TimeBetweenFailureForEasyAvailabilityDefault = 108000;
		private int mttrSeconds = 0;
		private int mttrDeviation = 0;
		private bool enabled = true;
		private bool testMode = false;
		/// <summary>
		/// Used only by the percentage path.
		/// </summary>
		private int mtbfSecondsForEasyAvailability = TimeBetweenFailureForEasyAvailabilityDefault;
		#endregion
		#region DELEGATES
		public delegate void MTBFDelegate(bool Failure);
		#endregion

		#region PUBLIC METHODS
		/// <summary>
		/// A negative MTBF falls back to 108000 s.
		/// </summary>
		public MtbfStatus(int timeBetweenFailureForEasyAvailability, int availability)
        {
			if (timeBetweenFailureForEasyAvailability < 0)
			{
				mtbfSecondsForEasyAvailability = TimeBetweenFailureForEasyAvailabilityDefault;
			}
			else
			{
				mtbfSecondsForEasyAvailability = timeBetweenFailureForEasyAvailability;
			}
			Availability = availability;
		}

		public MtbfStatus(AvailabilityData data)
        {
			SetNewAvailability(data);
		}

		public void SetNewAvailability(int availability)
        {
			Availability = availability;
		}

		/// <summary>
		/// Takes the stage's MTBF distribution and repair settings; the MTTR setters reject
		/// negatives.
		/// </summary>
		public void SetNewAvailability(AvailabilityData data)
        {
			MtbfDistributionData = data.MtbfData;
			MttrSeconds = data.MttrSeconds;
			MttrDeviation = data.MttrDeviation;
		}
		#endregion

		#region PROPERTIES
		/// <summary>
		/// Negative values throw.
		/// </summary>
		public int MttrSeconds
        {
			get { return mttrSeconds; }
			set
            {
                if (value < 0 || value > Int32.MaxValue)
                {
                    throw new Exception(string.Format("MTTR value must be between 0 and {0}", Int32.MaxValue));
                }
				mttrSeconds = value;
			}
		}

		public int MttrDeviation
        {
			get { return mttrDeviation; }
			set
            {
                if (value < 0 || value > Int32.MaxValue)
                {
                    throw new Exception(string.Format("MTTR deviation value must be between 0 and {0}", Int32.MaxValue));
                }
				mttrDeviation = value;
			}
		}

		/// <summary>
		/// Derives repair time so MTBF/(MTBF+MTTR) equals the percentage: 108000 s at 90 gives
		/// (108000 − 97200)/0.9 = 12000 s, a deviation of 1200 s and a constant MTBF distribution
		/// of 108000 s. Values outside 0–100 throw.
		/// </summary>
		private int Availability
        {
			set
            {
				if (value < 0 || value > 100)
                {
					throw new Exception("Availability must be between 0 and 100%!");
				}
				double timeBetweenFailure =  mtbfSecondsForEasyAvailability;
				double alpha = (double)value;
				double timeToRepair = 0;
				alpha /= 100.0;
				timeToRepair = ((timeBetweenFailure - (alpha * timeBetweenFailure)) / alpha);
				MttrSeconds = (int)timeToRepair;
				MttrDeviation = (int)(timeToRepair * 0.1);
				MtbfDistributionData = new DistributionInfo(DistributionInfo.DistributionEnum.Constant);
				MtbfDistributionData.ValueList[0] = (int)(timeBetweenFailure);
			}
		}

		public bool Enabled
        {
			get { return enabled; }
			set { enabled = value; }
		}

		public bool TestMode
        {
			get { return testMode; }
			set { testMode = value; }
		}
		#endregion
	}
}
