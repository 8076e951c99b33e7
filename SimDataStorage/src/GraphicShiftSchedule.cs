/*
 * Extends ShiftSchedule with a database id, a validated name with a static change event, a GUID
 * and a shift exception GUID. The constructors make sure the GUID is never empty. EqualsTo
 * compares fields, schedule IDs and every time slot of the seven days. Serialization writes its
 * own keys after the base data, and Clone makes a deep copy by a BinaryFormatter round trip.
 */
using System;
using System.IO;
using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SimCore;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
	[Serializable]
	public class GraphicShiftSchedule:ShiftSchedule, ISerializable
	{
		public static bool EventEnabled=true;
		public delegate void ShiftScheduleNameDelegate(GraphicShiftSchedule gss);
		public static event ShiftScheduleNameDelegate ShiftScheduleNameChangedEvent;
		public int DBID;
		private String m_Name="New shift schedule";
		public String Name
		{
			get{return m_Name;}
			set
			{
				// An invalid name throws and leaves m_Name unchanged; a valid one raises the event
				// unless the static EventEnabled is false.
				if(CHelper.Instance.CheckString(value))
				{
					m_Name=value;
					if (EventEnabled)
						if (ShiftScheduleNameChangedEvent!=null)
						ShiftScheduleNameChangedEvent(this);
				}
				else
					throw new Exception("Shift schedule name is invalid!");
			}
		}
		internal Guid guid=Guid.Empty;
		public Guid GUID
		{
			get{return guid;}
		}
		public Guid ShiftExceptionGUID=Guid.Empty;
		public GraphicShiftSchedule(int id,ShiftTypeEnum type,Guid guid):base(id)
		{
			// The base constructor takes only the id, so the type is set through the property
			// here.
			ShiftType=type;
			if (guid==Guid.Empty)
				this.guid=Guid.NewGuid();
			else
				this.guid=guid;
		}

		public bool EqualsTo(object obj)
		{
			// Throws InvalidCastException when obj is not a GraphicShiftSchedule.
			GraphicShiftSchedule shift2=(GraphicShiftSchedule)obj;
			if (ExtraWorkerTime!=shift2.ExtraWorkerTime)
				return false;
			if (!Name.Equals(shift2.Name))
				return false;
			if (!ShiftExceptionGUID.Equals(shift2.ShiftExceptionGUID))
				return false;
			if (this.ShiftType!=shift2.ShiftType)
				return false;
			if (!(this.ShiftScheduleIDs==null&&shift2.ShiftScheduleIDs==null||(this.ShiftScheduleIDs!=null&&shift2.ShiftScheduleIDs!=null&&this.ShiftScheduleIDs.Count==shift2.ShiftScheduleIDs.Count)))
				return false;
			if (this.ShiftScheduleIDs!=null)
			{
				for(int i=0;i<this.ShiftScheduleIDs.Count;i++)
				{
					if ((int)this.ShiftScheduleIDs[i]!=(int)shift2.ShiftScheduleIDs[i])
						return false;
				}
			}
			// tt1 and tt2 are overwritten by each GetTimeInSeconds call, so every slot compares
			// its own time type as well as its seconds.
			ShiftTimeTypeEnum tt1=ShiftTimeTypeEnum.Custom,tt2=ShiftTimeTypeEnum.Custom;
			for(int i=0;i<7;i++)
			{
				for(int j=0;j<TimesEachDay;j++)
				{
					double d1=this.GetTimeInSeconds(i,j,ref tt1);
					double d2=shift2.GetTimeInSeconds(i,j,ref tt2);
					if (d1!=d2)
						return false;
					if (tt1!=tt2)
						return false;
				}
			}
			return true;
		}

		///<summary>
		///反序列化构造函数，不公开
		///</summary>
		protected GraphicShiftSchedule(SerializationInfo info, StreamingContext context):base (info,context)
		{
			// DBID and name are read outside the try, so data missing either key fails to
			// deserialize.
			DBID=info.GetInt32("gssDBID");
			m_Name=info.GetString("gssName");
			// Older data lacking gssGUID falls into the catch and gets a new guid, while data lacking
			// only gssExGUID keeps its stored guid; an
			// empty stored guid is also replaced, so GUID is never empty.
			try
			{
				guid=(Guid)info.GetValue("gssGUID",typeof(Guid));
				if (guid==Guid.Empty)
				{
					guid=Guid.NewGuid();
				}
				ShiftExceptionGUID=(Guid)info.GetValue("gssExGUID",typeof(Guid));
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
			// These keys must match the names read in the deserialization constructor.
			info.AddValue("gssDBID",DBID);
			info.AddValue("gssName",m_Name);
			info.AddValue("gssGUID",guid);
			info.AddValue("gssExGUID",ShiftExceptionGUID);
		}

		public GraphicShiftSchedule Clone()
		{
			GraphicShiftSchedule toReturn=null;
			MemoryStream ms=null;
			BinaryFormatter bf=new BinaryFormatter();
			try 
			{
				ms=new MemoryStream();
				bf.Serialize(ms,this);
				ms.Position=0;
				// Returns null if the round trip throws; the error only goes to the console.
				toReturn=(GraphicShiftSchedule)bf.Deserialize(ms);
				ms.Close();
			}
			catch(Exception e)
			{
				if (ms!=null&&ms.CanRead)
					ms.Close();
				Console.WriteLine(e.Message);
			}
			return toReturn;
		}
	}
}
