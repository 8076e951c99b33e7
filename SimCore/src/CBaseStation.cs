/*
 * Abstract base for stations that run as a CProcess. It takes a new ID and a default name like
 * "Station4", and subclasses supply Body. Serialization stores the ID, name and layout ID under
 * keys that embed the ID.
 */
using System;
using System.Runtime.Serialization;

namespace SimCore
{
	/// <summary>
	/// A base class for stations
	/// </summary>
	[Serializable]
	public abstract class CBaseStation :CProcess,ISerializable	
	{
		public CBaseStation(bool startThread):base(startThread)
		{
			m_ID=CUniqueID.Instance.GetID();
			m_Name="Station"+m_ID.ToString();
			m_LayoutID=-1;
		}

		/// <summary>
		/// The ID is read first because the other keys embed it: ID 4 reads "BaseStationName4".
		/// </summary>
		protected CBaseStation(SerializationInfo info,StreamingContext context):base(info,context)
		{
			m_ID=(int)info.GetValue(String.Format("{0}{1}","BaseStationID",0),typeof(int));
			CUniqueID.Instance.SetMinID(m_ID);
			m_Name=(string)info.GetValue(String.Format("{0}{1}","BaseStationName",m_ID),typeof(string));
			this.m_LayoutID=(int)info.GetValue(String.Format("{0}{1}","BaseStationLayout",m_ID),typeof(int));
		}
		
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			info.AddValue(String.Format("{0}{1}","BaseStationID",0),m_ID);
			info.AddValue(String.Format("{0}{1}","BaseStationName",m_ID),m_Name);
			info.AddValue(String.Format("{0}{1}","BaseStationLayout",m_ID),m_LayoutID);
		}

		public override abstract void Body();

		/// <summary>
		/// Does nothing by default. CBaseLayout.reset calls it on every station.
		/// </summary>
		public virtual void reset()
		{
			
		}
		/// <summary>
		/// Always succeeds by default. CBaseLayout.Verify collects the failures of overrides.
		/// </summary>
		public virtual bool Verify(out string Error)
		{
			Error="";
			return true;
		}
		protected int m_ID=-1;				// identification number, to be independent of name
		private string m_Name="";			// name of the station...
		// layout containing the station
		private int m_LayoutID=-1;

		public int ID{get{return m_ID;}}

		public string Name
		{
			get{return m_Name;}
			set{if(!CHelper.Instance.CheckString(value))
					throw new Exception("Name of the station must be at least 1 character, and only contains a..ö,A..Ö,0..9,\' \',\'_\' or \'-\'!");m_Name=value;}
		}
		/// <summary>
		/// Set without checks, unlike a connection's LayoutID. CBaseLayout.AddStation sets it.
		/// </summary>
		public virtual int LayoutID
		{
			get{return m_LayoutID;}
			set{m_LayoutID=value;}
		}
	}
}
