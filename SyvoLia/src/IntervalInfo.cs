/*
 * Holds a date interval with a list of production amounts and serializes itself with a version
 * number, so data in the older single-amount layout still loads. Instances sort by start date
 * through CompareTo.
 */
using System;
namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for IntervalInfo.
	/// </summary>
	[Serializable]
	public class IntervalInfo : System.Runtime.Serialization.ISerializable, IComparable
	{
		public DateTime Startdate;
		public DateTime Enddate;
		public System.Collections.Generic.List<long> ProductionInfo;

		public IntervalInfo(DateTime start, DateTime end, System.Collections.Generic.List<long> production)
		{
			this.Startdate = start;
			this.Enddate = end;
			this.ProductionInfo = production;
		}

		/// <summary>
		/// A missing "iinVer" key makes GetInt32 throw, which is swallowed, so the version stays 0
		/// and the old key names are read.
		/// </summary>
		protected IntervalInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// get the version of the serialized string
			int iinVer = 0;
			try 
			{
				iinVer = info.GetInt32("iinVer");
			} 
			catch 
			{
			}

			switch(iinVer)
			{
				case 0:
					this.Startdate = info.GetDateTime("Startdate");
					this.Enddate = info.GetDateTime("Enddate");
					this.ProductionInfo = new System.Collections.Generic.List<long>();
					// The old layout held one amount as a double; it becomes a one-item list
					// truncated toward zero, so 1234.9 is stored as 1234.
					double tmpset = info.GetDouble("AmountInKilos");
					this.ProductionInfo.Add((long)tmpset);
					break;
				case 1:
					this.Startdate = info.GetDateTime("iinSD");
					this.Enddate = info.GetDateTime("iinED");
					this.ProductionInfo = (System.Collections.Generic.List<long>)info.GetValue("iinPI", typeof(System.Collections.Generic.List<long>));
					break;
				default:
					throw new Exception("Version not supported for IntervalInfo class!");
			}
		}

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Always writes version 1, so a loaded version 0 object is saved again in the new
			// layout.
			info.AddValue("iinVer", (int)1);
			info.AddValue("iinSD", this.Startdate);
			info.AddValue("iinED", this.Enddate);
			info.AddValue("iinPI", this.ProductionInfo);
		}

		public int TotalDays
		{
			get 
			{
				// Whole days, truncated toward zero: an interval of 36 hours gives 1.
				return (int) (this.Enddate - this.Startdate).TotalDays;
			}
		}

		#region IComparable Members

		public int CompareTo(object obj)
		{
			IntervalInfo otherinterval = (IntervalInfo)obj;
			return this.Startdate.CompareTo(otherinterval.Startdate);
		}

		#endregion
	}
}
