/*
 * Extends ResourcePool with a display name, a database id, a utilization figure and GUID
 * references to a shift schedule, an operator cost and an extra pool. It serializes these under
 * its own keys, tagged with a version number. The Resources array is never resized in place:
 * NewResource and RemoveResource build a new array one element longer or shorter and swap it in.
 * The shift and operator cost setters resolve the GUIDs through DataStorage.Instance, and
 * CheckShiftSchedule clears a shift GUID that the given list no longer contains. The statistic
 * properties take their shape from the first resource.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SimCore;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
	///<summary>
	///专门为了方便编程而把ResourcePool扩展出来的类。
	///所有与显示细节相关的功能都封装到这个类里去。
	///</summary>
	[Serializable]
	public class GraphicResourcePool : ResourcePool,ISerializable
	{
		public double StatisticUtilization;
		public int EasyCost;
		public String Name="Default resource pool";
		public int DBID=-1;
		public Guid ExtraResourcePoolGUID=Guid.Empty;
		/// <summary>
		/// A non-empty value is looked up in DataStorage.Instance.DefinedShiftSchedules, and the
		/// found schedule's ID is copied into ShiftID. The GUID is kept only when ShiftID ends up 0
		/// or above; otherwise it is stored as empty. An empty value sets ShiftID to -1.
		/// </summary>
		public Guid ShiftGuid
		{
			get{return shiftGuid;}
			set
			{
				if (value!=Guid.Empty)
				{
					GraphicShiftSchedule GSS=DataStorage.Instance.DefinedShiftSchedules.FindShift(value);
					if (GSS!=null)
						ShiftID=GSS.ID;
				}
				else
					ShiftID=-1;
				if (ShiftID>=0)
					shiftGuid=value;
				else
					shiftGuid=Guid.Empty;
			}
		}
		/// <summary>
		/// A non-empty value is replaced by the GUID of the operator cost that
		/// DataStorage.Instance.DefinedOperatorCosts finds for it.
		/// </summary>
		public Guid OperatorCostGuid
		{
			get{return operatorCostGuid;}
			set
			{
				if (value!=Guid.Empty)
				{
					OperatorCost OC=DataStorage.Instance.DefinedOperatorCosts.FindOperatorCost(value);
					operatorCostGuid=OC.GUID;
				}
				else
					operatorCostGuid=Guid.Empty;
			}
		}
		private Guid shiftGuid=Guid.Empty;
		private Guid operatorCostGuid=Guid.Empty;

		///<summary>
		///每一个资源池都应该有一个唯一的ID。它的ID也应该是唯一的，因此不用担心其它表或组件之间的引用会混乱
		///</summary>
		private Guid guid=Guid.Empty;

		///<summary>
		///构造函数，在创建新的资源池时会被自动调用。
		///</summary>
		public GraphicResourcePool(Guid guid,int id):base(id)
		{
			// An empty GUID passed in is replaced by a fresh one, so a new pool always gets its
			// own identity.
			if (guid==Guid.Empty)
				this.guid=Guid.NewGuid();
			else
				this.guid=guid;
		}

		protected GraphicResourcePool(SerializationInfo info, StreamingContext context):base(info,context) 
		{
			// Version 1 data may lack grXGuid, which then stays empty. Version 2 requires grXGuid
			// but may lack grOC, which then stays empty. Any other version throws.
			int version=info.GetInt32("grVer");
			switch(version)
			{
				case 1:
					Name=info.GetString("grName");
					shiftGuid=(Guid)info.GetValue("grShift",typeof(Guid));
					DBID=info.GetInt32("grDBID");
					StatisticUtilization=info.GetDouble("grUtil");
					try
					{
						ExtraResourcePoolGUID=(Guid)info.GetValue("grXGuid",typeof(Guid));
					}
					catch
					{}
					break;
				case 2:
					Name=info.GetString("grName");
					shiftGuid=(Guid)info.GetValue("grShift",typeof(Guid));
					DBID=info.GetInt32("grDBID");
					StatisticUtilization=info.GetDouble("grUtil");
					ExtraResourcePoolGUID=(Guid)info.GetValue("grXGuid",typeof(Guid));
					try
					{
						operatorCostGuid=(Guid)info.GetValue("grOC",typeof(Guid));
					}
					catch
					{}
					break;
				default:
					throw new Exception("Not supported version for graphical resource pool class!");
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			base.GetObjectData(info,context);
			// Always writes version 2 with every key, which matches the case 2 branch of the
			// deserialization constructor.
			info.AddValue("grVer",2);

			info.AddValue("grName",Name);
			info.AddValue("grShift",shiftGuid);
			info.AddValue("grDBID",DBID);
			info.AddValue("grUtil",StatisticUtilization);
			info.AddValue("grXGuid",ExtraResourcePoolGUID);
			info.AddValue("grOC",operatorCostGuid);
		}

		///<summary>
		///增加一个标准资源到资源池中。
		///</summary>
		public GraphicResourceInfo NewResource()
		{
			// The array grows by copying: with 3 resources a 4-element array is built, and the new
			// resource goes into index 3.
			GraphicResourceInfo ResourceToReturn=new GraphicResourceInfo(Guid.Empty,-1);
			if (Resources==null)
				Resources=new ResourceInfo[1]{ResourceToReturn};
			else
			{
				ResourceInfo[] ResList=new ResourceInfo[Resources.Length+1];
				Array.Copy(Resources,0,ResList,0,Resources.Length);
				ResList[ResList.Length-1]=ResourceToReturn;
				Resources=ResList;
			}
			return ResourceToReturn;
		}

		///<summary>
		///删掉一个资源
		///</summary>
		public void RemoveResource(GraphicResourceInfo res)
		{
			if (Resources!=null)
			{
				int ResIndex=0;
				// Matches by ID rather than by reference, and stops at the first resource with
				// that ID; nothing happens if no resource matches.
				while (ResIndex<Resources.Length&&Resources[ResIndex].ID!=res.ID)
					ResIndex++;
				if (ResIndex<Resources.Length)
				{
					//如果是最后一个，只能把Resources设为null
					if (Resources.Length==1)
					{
						Resources=null;
						return;
					}
					// Example: with Length 5 and ResIndex 2, elements 0–1 are copied as they are,
					// then elements 3–4 go into slots 2–3 (5-2-1 = 2 elements).
					ResourceInfo[] ResList=new ResourceInfo[Resources.Length-1];
					if (ResIndex>0)
						Array.Copy(Resources,0,ResList,0,ResIndex);	
					if (ResIndex<Resources.Length-1)
						Array.Copy(Resources,ResIndex+1,ResList,ResIndex,Resources.Length-ResIndex-1);
					Resources=ResList;
				}
			}
		}

		///<summary>
		///用整个数组替换资源池中的资源
		///</summary>
		public void AddRange(GraphicResourceInfo[] resList)
		{
			if (resList!=null)
			{
				// Stores the passed array reference itself, so later changes to the caller's array
				// show up in the pool; a null argument leaves Resources as it was.
				Resources=resList;
			}
		}

		///<summary>
		///每个周期的统计数
		///</summary>
		public int StatisticCountEachPeriod
		{
			get
			{
				if (Resources==null||Resources.Length==0)
					return 0;
				// The number of values per period is the length of the first resource's first
				// statistic entry, cast to double[].
				return ((double[])Resources[0].StatisticResourceList[0]).Length;
			}
		}

		///<summary>
		///统计周期数
		///</summary>
		public int StatisticPeriods
		{
			get
			{
				if (Resources==null||Resources.Length==0)
					return 0;
				return Resources[0].StatisticResourceList.Count;
			}
		}

		///<summary>
		///资源信息数组
		///</summary>
		public GraphicResourceInfo this[int index]
		{
			get{return (GraphicResourceInfo)Resources[index];}
		}

		///<summary>
		///以字符串的格式检查模型的合法性
		///</summary>
		public bool Verify(out String error)
		{
			// Messages pile up: an empty pool adds one line, and each failing resource adds its
			// own text; the result is true only when no text was gathered.
			error="";
			String resError="";
			if (Resources==null||Resources.Length==0)
				error+="No resources exist in resource pool!\n";
			for(int i=0;i<Count;i++)
			{
				if (!this[i].Verify(out resError))
					error+=resError;
			}
			if (error!="")
				return false;
			return true;
		}

		///<summary>
		///检查班次
		///</summary>
		public void CheckShiftSchedule(GraphicShiftScheduleList list)
		{
			// Resets only the pool's shift GUID when that shift is missing from the list, then
			// lets each resource check its own shift.
			if (!shiftGuid.Equals(Guid.Empty))
			{
				if (list.FindShift(shiftGuid)==null)
					shiftGuid=Guid.Empty;
			}
			for(int i=0;i<Count;i++)
				this[i].CheckShiftSchedule(list);
		}
		///<summary>
		///资源个数
		///</summary>
		public int Count
		{
			get
			{
				if (Resources==null)
					return 0;
				return Resources.Length;
			}
		}
		///<summary>
		///资源池的唯一ID
		///</summary>
		public Guid GUID
		{
			get{return guid;}
		}
		public double WorkTime
		{
			get{
				// Sums TotalWorkTime over every resource in the array.
				double d=0;
				for(int i=0;i<Resources.Length;i++)
					d+=Resources[i].TotalWorkTime;
				return d;
			}
		}
	}
}
