/*
 * Extends Shift with a validated name, a GUID and an extra worker time in seconds. Setting the
 * name raises a static change event unless EventEnabled is false. It can be built from a
 * GraphicShiftSchedule, taking over that schedule's GUID, name and exception GUID. EqualsTo
 * compares fields, schedule IDs and every day's time entries in order. GetExtraWorkerTime works
 * out how far the extra time reaches past midnight from the previous or next day's shift.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SimCore;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
	[Serializable]
	public class GraphicShift:Shift, ISerializable
	{
		/// <summary>
		/// Static, so switching it off silences the name-changed event for every instance.
		/// </summary>
		public static bool EventEnabled=true;
		public delegate void ShiftScheduleNameDelegate(GraphicShift gss);
		public static event ShiftScheduleNameDelegate ShiftScheduleNameChangedEvent;

		private String name="New shift schedule";
		public String Name
		{
			get{return name;}
			set
			{
				// An invalid name throws and leaves the old name in place.
				if(CHelper.Instance.CheckString(value))
				{
					name=value;
					if (EventEnabled)
					if (ShiftScheduleNameChangedEvent!=null)
						ShiftScheduleNameChangedEvent(this);
				}
				else
					throw new Exception("Shift schedule name is invalid!");
			}
		}
		private Guid guid=Guid.Empty;
		public Guid GUID
		{
			get{return guid;}
		}
		private int extraWorkerTime=0;
		public int ExtraWorkerTime
		{
			get{return extraWorkerTime;}
			set{if (value<0)throw new Exception("Extra worker time must be 0 or above!");extraWorkerTime=value;}
		}
		public GraphicShift(int id,ShiftTypeEnum type,Guid guid):base(id,type)
		{
			// ShiftType is set again after the base constructor, which was also given the type.
			ShiftType=type;
			if (guid==Guid.Empty)
				this.guid=Guid.NewGuid();
			else
				this.guid=guid;
		}
		public GraphicShift(GraphicShiftSchedule shift):base(shift)
		{
			// The shift takes over the schedule's GUID rather than making a new one, so both carry
			// the same identity.
			this.guid=shift.GUID;
			this.name=shift.Name;
			this.ShiftExceptionGUID=shift.ShiftExceptionGUID;
		}

		public bool EqualsTo(GraphicShift shift2)
		{
			if (ExtraWorkerTime!=shift2.ExtraWorkerTime)
				return false;
			if (!Name.Equals(shift2.Name))
				return false;
			if (!ShiftExceptionGUID.Equals(shift2.ShiftExceptionGUID))
				return false;
			if (this.ShiftType!=shift2.ShiftType)
				return false;
			// Schedule ID lists count as matching only when both are null, or both are non-null
			// with the same count.
			if (!(this.ShiftScheduleIDs==null&&shift2.ShiftScheduleIDs==null||(this.ShiftScheduleIDs!=null&&shift2.ShiftScheduleIDs!=null&&this.ShiftScheduleIDs.Count==shift2.ShiftScheduleIDs.Count)))
				return false;
			if (this.ShiftScheduleIDs!=null)
			{
				for(int i=0;i<this.ShiftScheduleIDs.Count;i++)
				{
					if (this.ShiftScheduleIDs[i]!=shift2.ShiftScheduleIDs[i])
						return false;
				}
			}
			// For each of the seven days, the number of time entries must match, then each entry's
			// seconds and type in order.
			for(int i=0;i<7;i++)
			{
				if (this.GetTimesDuringDay(i)!=shift2.GetTimesDuringDay(i))
					return false;
				for(int j=0;j<this.GetTimesDuringDay(i);j++)
				{
					ShiftTimeInfo sti1=this.GetTimeInfo(i,j),sti2=shift2.GetTimeInfo(i,j);
					if (sti1.ShiftTimeInSeconds!=sti2.ShiftTimeInSeconds)
						return false;
					if(sti1.TimeType!=sti2.TimeType)
						return false;
				}
			}
			return true;
		}

		///<summary>
		///反序列化构造函数，不公开
		///</summary>
		protected GraphicShift(SerializationInfo info, StreamingContext context):base (info,context)
		{
			name=info.GetString("ssN");
			// Data without ssG gets a new guid, and extraWorkerTime stays 0 when ssEWT is
			// missing.
			try
			{
				guid=(Guid)info.GetValue("ssG",typeof(Guid));
				if (guid==Guid.Empty)
				{
					guid=Guid.NewGuid();
				}
				extraWorkerTime=info.GetInt32("ssEWT");
			}
			catch
			{
				if (guid==Guid.Empty)
					guid=Guid.NewGuid();
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			base.GetObjectData(info,context);
			info.AddValue("ssN",name);
			info.AddValue("ssG",guid);
			info.AddValue("ssEWT",extraWorkerTime);
		}

		public double GetExtraWorkerTime(bool precieding,int day)
		{
			// The day is reduced modulo 7, then moved one day back or forward with wraparound, so
			// the previous day of 0 is 6 and the next day of 6 is 0.
			day=day%7;
			if (precieding)
			{
				day--;
				if (day<0)
					day=6;
			}
			else
			{
				day++;
				if (day>6)
					day=0;
			}
			if (ShiftTimes[day]!=null)
			{
				int idx=0;
				if (precieding)
					idx=ShiftTimes[day].Count-1;
				ShiftTimeInfo sti=ShiftTimes[day][idx];
				if (precieding)
				{
					//检查前一天班次的结束时间
					if (sti.ShiftTimeInSeconds+extraWorkerTime>86400)
						return sti.ShiftTimeInSeconds+extraWorkerTime-86400;
				}
				else
				{
					//检查后一天班次的开始时间
					if (sti.ShiftTimeInSeconds-extraWorkerTime<0)
						return -(sti.ShiftTimeInSeconds-extraWorkerTime);
				}
			}
			// Returns 0 when the neighbouring day has no entries or the extra time stays inside
			// that day.
			return 0;
		}
	}

}
