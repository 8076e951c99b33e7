/*
 * A collection of GraphicShiftSchedule objects. Its deserialization constructor rebuilds the list
 * from a count stored under ssCount and items stored under ssItem0, ssItem1 and so on.
 * GetObjectData adds a version marker after the base data. A typed indexer, typed Remove, lookup
 * by GUID or ID and a deep Clone by binary round trip complete the set.
 */
using System;
using System.IO;
using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
	///<summary>
	///班次表的集合。
	///</summary>
	[Serializable]
	public class GraphicShiftScheduleList:ShiftScheduleList, ISerializable
	{
		///<summary>
		///构造函数
		///</summary>
		public GraphicShiftScheduleList():base()
		{
		}

		/// <summary>
		/// Each item i is read under "ssItem{i}" as a GraphicShiftSchedule and appended in order,
		/// so positions match the stored order.
		/// </summary>
		protected GraphicShiftScheduleList(SerializationInfo info, StreamingContext context) 
		{
			int count=info.GetInt32("ssCount");
			for(int i=0;i<count;i++)
			{
				base.Add(info.GetValue(string.Format("ssItem{0}",i),typeof(GraphicShiftSchedule)));
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			base.GetObjectData(info,context);
			info.AddValue("gssVersion",1);
		}		

		/// <summary>
		/// Hides the base Remove with a typed parameter; it still removes through the base
		/// collection.
		/// </summary>
		public new void Remove(GraphicShiftSchedule shift2Remove)
		{
			base.Remove(shift2Remove);
		}
		public override int Add(object value)
		{
			return base.Add(value);
		}

		/// <summary>
		/// Returns null if serializing or deserializing throws.
		/// </summary>
		public GraphicShiftScheduleList Clone()
		{
			GraphicShiftScheduleList toReturn=null;
			MemoryStream ms=null;
			BinaryFormatter bf=new BinaryFormatter();
			try 
			{
				ms=new MemoryStream();
				bf.Serialize(ms,this);
				ms.Position=0;
				toReturn=(GraphicShiftScheduleList)bf.Deserialize(ms);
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
		/// <summary>
		/// Hides the base indexer with a cast to GraphicShiftSchedule; an element of any other type
		/// makes it throw.
		/// </summary>
		public new GraphicShiftSchedule this[int index]
		{
			get{return (GraphicShiftSchedule)base[index];}
		}
		/// <summary>
		/// Returns the first schedule whose GUID matches, or null; FindShift(int) does the same by
		/// ID.
		/// </summary>
		public GraphicShiftSchedule FindShift(Guid guid)
		{
			for(int i=0;i<Count;i++)
				if (this[i].GUID.Equals(guid))
					return this[i];
			return null;
		}
		public GraphicShiftSchedule FindShift(int id)
		{
			for(int i=0;i<Count;i++)
				if (this[i].ID==id)
					return this[i];
			return null;
		}
	}
}
