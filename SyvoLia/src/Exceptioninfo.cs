using System;
using System.Collections;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Desc: A class that defines a shift exception on from date till date.
	/// </summary>
	[Serializable]
	public class ExceptionInfo 
	{

		public DateTime Startdate;
		public DateTime Enddate;

		public ExceptionInfo(DateTime start, DateTime end)
		{
			this.Startdate = start;
			this.Enddate = end;
		}

	}

	/// <summary>
	/// A list which can only hold ExceptionInfo items
	/// </summary>
	[Serializable]
	public partial class ExceptionInfoList : ArrayList
	{
		/// <summary>
		/// Add an exception info object to the list
		///  Index the list according to Start date of Interval
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public override int Add(object value)
		{
			// Items that are not ExceptionInfo are silently rejected with -1 instead of throwing.
			if (value is ExceptionInfo)
			{
				int index = base.Add(value);
				// The list is kept ordered by start date, so the returned index is the position
				// after sorting, not the appended slot.
				Sort(); // Must resort after an add!
				index = this.IndexOf(value);
				return  index;
			}
			return -1;
		}

		public ExceptionInfo this[int index]
		{
			get 
			{
				return (ExceptionInfo) base[index];
			}
		}

		public override void Sort()
		{
			this.Sort(new ExceptionSorter());
		}

		private class ExceptionSorter : IComparer
		{
			#region IComparer Members

			public int Compare(object x, object y)
			{
				return ((ExceptionInfo) x).Startdate.CompareTo(((ExceptionInfo) y).Startdate);					
			}

			#endregion
		}

		/// <summary>
		/// Relies on the start-date ordering, because overlap is checked only against the next
		/// item. Reporting stops at the first overlap, but every bad start/end pair found before it
		/// is still reported.
		/// </summary>
		public bool Verify(out string error)
		{
			error = "";
			ExceptionInfo item = null;
			
			// Check that startime is always less than endtime
			// and that no overlapping periods occur
			if (this.Count > 0)
			{
				for(int i=0; i < this.Count; i++)
				{
					item = this[i];
					if (item.Startdate >= item.Enddate)
					{
						error = error + "Exception has later start date than its end date!\n" ;
					}
					if ((i < Count-1) && (item.Enddate > this[i+1].Startdate))
					{
						error = error + "Overlapping dates for exceptions!\n";
						break;
					}
				}
			}
			if (error != "")
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Returns the exception that contains dt or the first one starting after it. Boundaries
		/// are exclusive, so an exception starting exactly at dt is skipped.
		/// </summary>
		public ExceptionInfo GetNextException(DateTime dt)
		{
			for(int i=0; i < Count; i++)
			{
				if ((this[i].Startdate < dt) && (this[i].Enddate > dt))
				{
					return this[i];
				}
				else
				{
					if (this[i].Startdate > dt)
					{
						return this[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Both ends are inclusive here, unlike in GetNextException.
		/// </summary>
		public bool IsDateInList(DateTime dt)
		{
			for(int i=0; i < Count; i++)
			{
				if ((this[i].Startdate <= dt) && (this[i].Enddate >= dt))
				{
					return true;
				}
			}
			return false;
		}

	}
}
