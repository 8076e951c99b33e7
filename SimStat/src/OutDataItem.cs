/*
 * Holds one output item: per-step results in steps, coordinates in coord, and the sign, rev and
 * weight settings. Serialization uses version 1 only, and the constructor throws on any other
 * version. InfoType decides how GetValue unboxes a step into a double.
 */
using System;
using System.Runtime.Serialization;
using SimBasics;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Summary description for OutDataItem.
/// </summary>
[Serializable]
public class OutDataItem : ISerializable
{
	public int ID;
	public string name;
	public ArrayList steps;
	public List<CommonInfo> coord;
	public bool sign; // TRUE - Positive, FALSE - Negative
	public bool rev; // Reverse
	public double weight;
	public InfoEnum InfoType;

	#region Serialize and Deserialize
	protected OutDataItem(SerializationInfo info, StreamingContext context)
	{
		int ver = 0;
		// The version is read first, and version 1 is the only layout this class writes or
		// accepts.
		ver = info.GetInt32("odVer");
		switch(ver)
		{
			case 1:
				ID = info.GetInt32("odID");
				name = info.GetString("odN");
				steps = (ArrayList)info.GetValue("odS",typeof(ArrayList));
				// coord is stored as a count under odCC plus one odC_i entry per index.
				int l1 = info.GetInt32("odCC");
				coord = new List<CommonInfo>();
				for(int i=0;i<l1;i++)
				{
					coord.Add((CommonInfo)info.GetValue(
						String.Format("odC_{0}",i),
						typeof(CommonInfo)));
				}			
				sign = info.GetBoolean("odSi");
				rev = info.GetBoolean("odRe");
				weight = info.GetDouble("odW");
				InfoType = (InfoEnum)info.GetValue("odIT",typeof(InfoEnum));
				break;
			default:
				throw new Exception("Not supported version for OutDataItem class!");
		}
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("odVer", 1);
		info.AddValue("odID", ID);
		info.AddValue("odN", name);
		info.AddValue("odS", steps);
		info.AddValue("odCC", coord.Count);
		for(int i=0;i<coord.Count;i++)
		{
			info.AddValue(
				String.Format("odC_{0}",i),
				coord[i]);
		}			
		info.AddValue("odSi", sign);
		info.AddValue("odRe", rev);
		info.AddValue("odW", weight);
		info.AddValue("odIT", InfoType);
	}
	#endregion

	/// <summary>
	/// Defaults are sign true, rev false and weight 1.
	/// </summary>
	public OutDataItem()
	{
		steps = new ArrayList();
		coord = new List<CommonInfo>();
		sign = true;
		rev = false;
		weight = 1;
	}

	public OutDataItem(string s, int id)
	{
		ID = id;
		name = s;
		steps = new ArrayList();
		coord = new List<CommonInfo>();
		sign = true;
		rev = false;
		weight = 1;
	}

	// Is value integer, or not?
	public bool IsInt()
	{
		if(InfoType == InfoEnum.BasicInt || InfoType == InfoEnum.ArrayInt
			|| InfoType == InfoEnum.CombiArray)
			return true;
		return false;
	}

	/// <summary>
	/// steps must hold a boxed int for BasicInt and a boxed double for every other kind, because
	/// unboxing needs the exact type. A boxed int under ArrayDouble throws InvalidCastException,
	/// and a step outside steps throws from the ArrayList indexer.
	/// </summary>
	public double GetValue(int step)
	{
		double v = 0;
		int i=0;
		object o = steps[step];
		if(InfoType == InfoEnum.BasicInt)
		{
			i = (int)o;
			v = i;
		}
		else
			v = (double)o;
		return v;
	}
}
