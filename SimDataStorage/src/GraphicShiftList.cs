/*
 * Extends ShiftList to hold GraphicShift objects. It can be filled by converting each
 * GraphicShiftSchedule of a schedule list. Serialization adds a version marker after the base
 * data. It offers a deep Clone by binary round trip and lookup by GUID or by ID, each returning
 * the first match or null.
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
	public class GraphicShiftList:ShiftList, ISerializable
	{
		public GraphicShiftList():base()
		{
		}
		public GraphicShiftList(GraphicShiftScheduleList shifts):base()
		{
			// A null schedule list gives an empty list.
			if (shifts!=null)
			{
				for(int i=0;i<shifts.Count;i++)
					Add(new GraphicShift(shifts[i]));
			}
		}
		///<summary>
		///反序列化构造函数，不公开
		///</summary>
		protected GraphicShiftList(SerializationInfo info, StreamingContext context):base (info,context)
		{
			// Reads the version marker that GetObjectData writes.
			int gssVersion=info.GetInt32("gssV");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			base.GetObjectData(info,context);
			info.AddValue("gssV",1);
		}

		public GraphicShiftList Clone()
		{
			GraphicShiftList toReturn=null;
			MemoryStream ms=null;
			BinaryFormatter bf=new BinaryFormatter();
			try 
			{
				ms=new MemoryStream();
				bf.Serialize(ms,this);
				ms.Position=0;
				// The result stays null when the round trip throws; the message only goes to the
				// console.
				toReturn=(GraphicShiftList)bf.Deserialize(ms);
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
		/// Hides the base indexer so elements come back typed as GraphicShift; the cast throws for
		/// any other element type.
		/// </summary>
		public new GraphicShift this[int index]
		{
			get{return (GraphicShift)base[index];}
		}
		public GraphicShift FindShift(Guid guid)
		{
			for(int i=0;i<Count;i++)
				if (this[i].GUID.Equals(guid))
					return this[i];
			return null;
		}
		public GraphicShift FindShift(int id)
		{
			for(int i=0;i<Count;i++)
				if (this[i].ID==id)
					return this[i];
			return null;
		}
	}
}
