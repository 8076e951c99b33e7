/*
 * Holds one input item: its values in list, per-step values in steps, coordinates in coord, a
 * value kind in InfoType and optional limits in MinLimit and MaxLimit switched by UseMin and
 * UseMax. Objects are saved through ISerializable under a version number: GetObjectData always
 * writes version 3, and the protected constructor reads versions 1 to 3 and throws on any other.
 * How steps is stored depends on the kind. Array and CombiArray items write one entry per step,
 * and the other kinds write the whole list as one value, so InfoType decides the layout in both
 * directions. IsArray and IsInt classify InfoType, and GetCount uses them to find where the value
 * count sits inside list.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using SimBasics;
using System.Collections.Generic;

/// <summary>
/// Summary description for InDataItem.
/// </summary>
[Serializable]
public class InDataItem : ISerializable
{
	public int ID;
	public string name;
	public ArrayList list;
	public ArrayList steps;
	public List<CommonInfo> coord;
	public bool Type;
	public InfoEnum InfoType;
	public int BasicItem;
	public object  MinLimit;
	public object  MaxLimit;
	public bool UseMin;
	public bool UseMax;
	#region Serialize and Deserialize
	protected InDataItem(SerializationInfo info, StreamingContext context)
	{
		int ver = 0;
		// The stored version number is read first because it selects which set of keys the rest of
		// the constructor expects.
		ver = info.GetInt32("idVer");
		switch(ver)
		{
			case 1:
				ID = info.GetInt32("idID");
				name = info.GetString("idN");
				list = (ArrayList)info.GetValue("idL",typeof(ArrayList));
				// Version 1 data holds no steps, so steps starts empty here.
				steps = new ArrayList();
				// coord is stored as a count under idCC plus one entry per index, so a count of 2
				// reads idC_0 and idC_1.
				int l1 = info.GetInt32("idCC");
				coord = new List<CommonInfo>();
				for(int i=0;i<l1;i++)
				{
					coord.Add((CommonInfo)info.GetValue(
						String.Format("idC_{0}",i),
						typeof(CommonInfo)));
				}			
				Type = info.GetBoolean("idT");
				InfoType = (InfoEnum)info.GetValue("idIT",typeof(InfoEnum));
				BasicItem = info.GetInt32("idBI");
				// Min, MAX - since ver 1.
				MinLimit = info.GetValue("idMiL",typeof(object));
				MaxLimit = info.GetValue("idMaL",typeof(object));
				UseMin = info.GetBoolean("idUMi");
				UseMax = info.GetBoolean("idUMa");
				break;
			case 2:
				ID = info.GetInt32("idID");
				name = info.GetString("idN");
				list = (ArrayList)info.GetValue("idL",typeof(ArrayList));
				steps = new ArrayList();
				// Version 2 stores each step as its own idS_i ArrayList, whatever the InfoType.
				int s1 = info.GetInt32("idSC");
				for(int i=0;i<s1;i++)
				{
					steps.Add((ArrayList)info.GetValue(
						String.Format("idS_{0}",i),
						typeof(ArrayList)));
				}			
				int l2 = info.GetInt32("idCC");
				coord = new List<CommonInfo>();
				for(int i=0;i<l2;i++)
				{
					coord.Add((CommonInfo)info.GetValue(
						String.Format("idC_{0}",i),
						typeof(CommonInfo)));
				}			
				Type = info.GetBoolean("idT");
				InfoType = (InfoEnum)info.GetValue("idIT",typeof(InfoEnum));
				BasicItem = info.GetInt32("idBI");
				// Min, MAX - since ver 1.
				MinLimit = info.GetValue("idMiL",typeof(object));
				MaxLimit = info.GetValue("idMaL",typeof(object));
				UseMin = info.GetBoolean("idUMi");
				UseMax = info.GetBoolean("idUMa");
				break;
			case 3:
				ID = info.GetInt32("idID");
				name = info.GetString("idN");
				// In version 3, Type and InfoType are read before steps because the test on the
				// IsArray line needs InfoType to choose between per-step keys and the single idS
				// value.
				Type = info.GetBoolean("idT");
				InfoType = (InfoEnum)info.GetValue("idIT",typeof(InfoEnum));
				list = (ArrayList)info.GetValue("idL",typeof(ArrayList));
				steps = new ArrayList();
				int s3 = info.GetInt32("idSC");
				if(IsArray() || InfoType == InfoEnum.CombiArray)
				{
					for(int i=0;i<s3;i++)
					{
						steps.Add((ArrayList)info.GetValue(
							String.Format("idS_{0}",i),
							typeof(ArrayList)));
					}			
				}
				else
				{
					// This replaces the empty list created above with the whole stored steps list.
					steps = (ArrayList)info.GetValue("idS",typeof(ArrayList ));			
				}
				int l3 = info.GetInt32("idCC");
				coord = new List<CommonInfo>();
				for(int i=0;i<l3;i++)
				{
					coord.Add((CommonInfo)info.GetValue(
						String.Format("idC_{0}",i),
						typeof(CommonInfo)));
				}			
				BasicItem = info.GetInt32("idBI");
				// Min, MAX - since ver 1.
				MinLimit = info.GetValue("idMiL",typeof(object));
				MaxLimit = info.GetValue("idMaL",typeof(object));
				UseMin = info.GetBoolean("idUMi");
				UseMax = info.GetBoolean("idUMa");
				break;
			default:
				// Any version other than 1, 2 or 3 stops deserialization here.
				throw new Exception("Not supported version for InDataItem class!");
		}
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		// Only the version 3 layout is written, so only case 3 of the constructor reads back what
		// this method saves.
		info.AddValue("idVer", 3);
		info.AddValue("idID", ID);
		info.AddValue("idN", name);
		info.AddValue("idT", Type);
		info.AddValue("idIT", InfoType);
		info.AddValue("idL", list);
		info.AddValue("idSC", steps.Count);
		// This must use the same test as the version 3 reader, or the reader will look for keys
		// that were never written.
		if(IsArray() || InfoType == InfoEnum.CombiArray)
		{
			for(int i=0;i<steps.Count;i++)
			{
				info.AddValue(
					String.Format("idS_{0}",i),
					steps[i]);
			}				
		}
		else
		{
			info.AddValue("idS", steps);
		}
		info.AddValue("idCC", coord.Count);
		for(int i=0;i<coord.Count;i++)
		{
			info.AddValue(
				String.Format("idC_{0}",i),
				coord[i]);
		}			
		info.AddValue("idBI", BasicItem);
		// Min, MAX - since ver 1.
		info.AddValue("idMiL", MinLimit);
		info.AddValue("idMaL", MaxLimit);
		info.AddValue("idUMi", UseMin);
		info.AddValue("idUMa", UseMax);
	}
	#endregion
	
	/// <summary>
	/// InfoType keeps its enum default, and MinLimit and MaxLimit stay null with UseMin and UseMax
	/// false.
	/// </summary>
	public InDataItem()
	{
		Type = true;
		list = new ArrayList();
		steps = new ArrayList();
		coord = new List<CommonInfo>();
		BasicItem = 0;
	}

	// Is value integer, or not?
	public bool IsInt()
	{
		// CombiArray counts as an integer kind here, although IsArray does not treat it as an
		// array.
		if(InfoType == InfoEnum.BasicInt || InfoType == InfoEnum.ArrayInt
			|| InfoType == InfoEnum.CombiArray)
			return true;
		return false;
	}

	// Is input value one of the Arrays?
	public bool IsArray()
	{
		if(InfoType == InfoEnum.ArrayInt || InfoType == InfoEnum.ArrayDouble)
			return true;
		return false;
	}

	public int GetCount()
	{
		int cnt = 0;
		// For array kinds, list[0] is an inner ArrayList whose length is the count, and an empty
		// list gives 0.
		if(IsArray() && list.Count > 0)
		{
			cnt = ((ArrayList)list[0]).Count;
		}
		if(!IsArray())
		{
			if(InfoType == InfoEnum.CombiArray)
			{
				// CombiArray takes its count from list[1], so list must hold at least two entries;
				// if list[1] holds 5 values, the result is 5.
				cnt = ((ArrayList)list[1]).Count;
			}
			else
				cnt = list.Count;
		}
		return cnt;
	}
}
