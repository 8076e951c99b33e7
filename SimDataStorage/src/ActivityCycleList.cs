/*
 * Holds a list of activity cycles (ActivityList objects) and tracks which one is the default by
 * its GUID. Cycles can be found by GUID or by whether they contain an activity of a given type and
 * level. Clone makes a deep copy by writing the whole list through a BinaryFormatter and reading
 * it back. Both removal paths and the UseAsDefaultGUID setter keep the default GUID either empty
 * or equal to a cycle's GUID. Face profile list changes are passed on to the cycles in order.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;
using SimCore;
using System.Collections;
using NETFlexGrid;

namespace SimDataStorage
{
	[Serializable]
	public class ActivityCycleList:System.Collections.ArrayList
	{
		public ActivityList this[int index]
		{
			get {return (ActivityList)base[index];}
			set {base[index]=value;}
		}
		public ActivityCycleList ():base()
		{
		}

		///<summary>
		///克隆自身, 一定要返回深度克隆
		///</summary>
		public ActivityCycleList Clone()
		{
			// The result stays null if serializing or deserializing throws; the exception message
			// only goes to the console.
			ActivityCycleList toReturn=null;
			MemoryStream ms=null;
			BinaryFormatter bf=new BinaryFormatter();
			try 
			{
				ms=new MemoryStream();
				bf.Serialize(ms,this);
				// Rewinds the stream so Deserialize reads from the start of the bytes just
				// written.
				ms.Position=0;
				toReturn=(ActivityCycleList)bf.Deserialize(ms);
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

		///<summary>
		///找开采周期， 找不到为null
		///</summary>
		public ActivityList FindCycle(Guid guid)
		{
			// Linear scan; if two cycles share a GUID, the one with the lower index is returned.
			for(int i=0;i<Count;i++)
			{
				if (this[i].GUID==guid)
					return this[i];
			}
			return null;
		}

		///<summary>
		///删除集合中的对象
		///</summary>
		public override void Remove(object obj)
		{
			// Clears the default before removing, so the default never names a cycle that has left
			// the list; obj must be an ActivityList or the cast throws.
			if (((ActivityList)obj).GUID==useAsDefaultGUID)
				useAsDefaultGUID=Guid.Empty;
			base.Remove(obj);
		}

		///<summary>
		///删除集合中的对象
		///</summary>
		public override void RemoveAt(int index)
		{
			if (this[index].GUID==useAsDefaultGUID)
				useAsDefaultGUID=Guid.Empty;
			base.RemoveAt (index);
		}
		///<summary>
		///找开采周期， 找不到为null
		///</summary>
		public ActivityList[] FindCycle(ActivityTypeEnum type,int level)
		{
			// Collects each cycle for which FindActivityOfLevel returns non-null; when none match
			// the method returns null, not an empty array.
			ArrayList tempList=new ArrayList();
			IActivity act=null;
			for(int i=0;i<Count;i++)
			{
				act=this[i].FindActivityOfLevel(type,level);
				if (act!=null)
					tempList.Add(this[i]);
			}
			if (tempList.Count>0)
			{
				ActivityList[] list=new ActivityList[tempList.Count];
				for(int i=0;i<list.Length;i++)
					list[i]=(ActivityList)tempList[i];
				return list;
			}
			return null;
		}
		internal void FaceProfileListChanged(GraphicFaceProfileList list)
		{
			try
			{
				// Any exception from a cycle ends the loop and is discarded, so the cycles after
				// it are not notified.
				for(int i=0;i<Count;i++)
					(this[i]).FaceProfileListChanged(list);
			}
			catch
			{}
		}
		/// <summary>
		/// Guid.Empty means no default cycle.
		/// </summary>
		private Guid useAsDefaultGUID=Guid.Empty;
		public Guid UseAsDefaultGUID
		{
			get{return useAsDefaultGUID;}
			set
			{
				if (value==Guid.Empty)
				{
					useAsDefaultGUID=value;
					return;
				}
				if (Count==0)
					useAsDefaultGUID=Guid.Empty;
				int j=0;
				// The empty-bodied loop stops at the first cycle whose GUID matches; for example,
				// with Count 3 and no match, j ends at 3 and the default becomes Guid.Empty.
				for(j=0;j<Count&&this[j].GUID!=value;j++);
				if (j<Count)
					useAsDefaultGUID=value;
				else
					useAsDefaultGUID=Guid.Empty;
			}
		}
	}
}
