/*
 * Holds a layout's stations and the connections between them. Stations live both in a list and in
 * a hashtable keyed by station ID, and the methods that add, remove, clear or re-key stations keep
 * the two in step. AddStation and AddConnection stamp this layout's ID onto what they add, and the
 * ID setter later pushes a new ID to all of them. Removing a station also removes every connection
 * touching it. Serialization writes counts, then per-item keys built from the layout ID and an
 * index, plus each station's runtime type so that subclasses are restored.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;

namespace SimCore
{
	/// <summary>
	/// A layout holding stations and the connections between them.
	/// </summary>
	[Serializable]
	public class CBaseLayout :ISerializable
	{
		#region member
		private string m_Name;
		private int m_ID=-1;				// an unique ID for a layout
		
		/// <summary>
		/// Internal so that CBaseLayoutCollection can set it when adding a sublayout and skip such
		/// layouts in its events and in GetLayouts.
		/// </summary>
		internal bool m_IsSublayout=false;
		
		/// <summary>
		/// Maps station ID to station for FindStation, mirroring StationList.
		/// </summary>
		private Hashtable StationIDList=new Hashtable(5);
		protected System.Collections.Generic.List<CBaseStation> StationList=new System.Collections.Generic.List<CBaseStation>();
		protected System.Collections.Generic.List<CBaseConnection> ConnectionList=new System.Collections.Generic.List<CBaseConnection>();
		#endregion
		
		#region constructor
		/// <summary>
		/// Takes a new ID. With Add2Collection true the layout registers itself as a main layout,
		/// which can raise LayoutAdded. CreateLayout passes false and adds the layout itself.
		/// </summary>
		public CBaseLayout(bool Add2Collection)
		{
			m_ID=CUniqueID.Instance.GetID();
			if(Add2Collection)
				CBaseLayoutCollection.Instance.AddMainLayout(this);
		}
		/// <summary>
		/// "LayoutID0" is a fixed key, but the other keys embed the loaded ID, so the ID must be
		/// read first. For layout 12, station 0 is stored under "Station120".
		/// </summary>
		protected CBaseLayout(SerializationInfo info,StreamingContext context)
		{
			m_ID=(int)info.GetValue(String.Format("{0}{1}","LayoutID",0),typeof(int));
			CUniqueID.Instance.SetMinID(m_ID);
			m_Name=(string)info.GetValue(String.Format("{0}{1}","LayoutName",m_ID),typeof(string));
		
			StationList=new System.Collections.Generic.List<CBaseStation>();
			StationIDList=new Hashtable(5);

			CBaseStation t=null;
			int counter;
			int stationCount=(int)info.GetValue(String.Format("{0}{1}","StationCount",m_ID),typeof(int));
			Type stationType;
			for(counter=0;counter<stationCount;counter++)
			{
				// The stored type is read first so that GetValue restores the station's actual
				// subclass.
				stationType=(Type)info.GetValue(String.Format("{0}{1}","StationType",counter),typeof(Type));
				t=(CBaseStation)info.GetValue(String.Format("{0}{1}{2}","Station",m_ID,counter),stationType);
				// AddStation rebuilds the ID table and stamps the layout ID. A duplicate station
				// ID throws.
				AddStation(t);
			}
			int connCount=(int)info.GetValue(String.Format("{0}{1}","ConnectionCount",m_ID),typeof(int));
			CBaseConnection bc=null;
			for(counter=0;counter<connCount;counter++)
			{
				// Connections are appended directly, so their LayoutID isn't rechecked as
				// AddConnection would.
				bc=(CBaseConnection)info.GetValue(String.Format("{0}{1}{2}","Connection",m_ID,counter),typeof(CBaseConnection));
				ConnectionList.Add(bc);
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Keys mirror the deserialization constructor, and the loop order sets each item's index.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			info.AddValue(String.Format("{0}{1}","LayoutID",0),m_ID);
			info.AddValue(String.Format("{0}{1}","LayoutName",m_ID),m_Name);
			
			info.AddValue(String.Format("{0}{1}","StationCount",m_ID),StationList.Count);
			int counter=0;
			foreach(CBaseStation t in StationList)
			{
				info.AddValue(String.Format("{0}{1}","StationType",counter),t.GetType());
				info.AddValue(String.Format("{0}{1}{2}","Station",m_ID,counter),t);
				counter++;
			}	
			info.AddValue(String.Format("{0}{1}","ConnectionCount",m_ID),ConnectionList.Count);
			counter=0;
			foreach(CBaseConnection conn in ConnectionList)
			{
				info.AddValue(String.Format("{0}{1}{2}","Connection",m_ID,counter),conn);
				counter+=1;
			}
		}
		
		/// <summary>
		/// Returns false if this same object is already present, and throws if a different station
		/// has its ID. Otherwise it sets the station's LayoutID and adds it to both collections.
		/// </summary>
		public virtual bool AddStation(CBaseStation station)
		{
			CBaseStation t=(CBaseStation)StationIDList[station.ID];
			if((object)t==(object)station)
				return false;
			if(t!=null)
				throw new Exception(String.Format("A station with ID {0} already exist!",station.ID));
			station.LayoutID=this.ID;
			StationIDList.Add(station.ID,station);
			StationList.Add(station);
			return true;
		}

		public CBaseStation FindStation(int ID)
		{
			return (CBaseStation)StationIDList[ID];
		}

		/// <summary>
		/// Returns all connections that are connected to a station.
		/// Returns null if no result, otherwise an array with 1..2 connections.
		/// extraInfo is used for finding additonal data about the connections, ie. between which in/out-ports they are connected to.
		/// Set to -1 if we shall use it for searches.
		/// </summary>
		public CBaseConnection [] FindConnections(int stationID,int extraInfo)
		{
			// Reads entries 0 and 1 of every connection, so each one must have at least two ends.
			// With extraInfo >= 0, the station and the port must match on the same end: for
			// station 3 and port 1, ends (3,1),(8,0) match but (3,0),(8,1) don't.
			ArrayList list=new ArrayList();
			CBaseConnection bc;
			CConnectionInfo ci1,ci2;
			for(int i=0;i<ConnectionList.Count;i++)
			{
				bc=ConnectionList[i];
				ci1=bc.ConnectedStations[0];
				ci2=bc.ConnectedStations[1];
				if(extraInfo>=0)
				{
					if((ci1.stationID==stationID && ci1.ExtraInfo==extraInfo) || (ci2.stationID==stationID && ci2.ExtraInfo==extraInfo))
					{
						list.Add(bc);
					}
				}
				else
				{
					if(ci1.stationID==stationID || ci2.stationID==stationID)
					{
						list.Add(bc);
					}
				}
			}
			// Returns null rather than an empty array when nothing matches, so callers test for
			// null, as RemoveStation does.
			CBaseConnection [] conns=null;
			if(list.Count>0)
			{
				conns=new CBaseConnection[list.Count];
			}
			for(int i=0;conns!=null && i<conns.Length;i++)
			{
				conns[i]=(CBaseConnection)list[i];
			}
			return conns;
		}
		/// <summary>
		/// Removes a connection by its ID, returns false if not found.
		/// </summary>
		public bool RemoveConnection(int ID)
		{
			int i=0;
			while(i<ConnectionList.Count && ConnectionList[i].ID!=ID)
				i++;
			if(i<ConnectionList.Count)
			{
				ConnectionList.RemoveAt(i);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Returns the internal list itself, so a caller's changes alter the layout.
		/// </summary>
		public System.Collections.Generic.List<CBaseStation> GetAllStations()
		{
			return StationList;
		}
		/// <summary>
		/// Return a connection from the ID.
		/// </summary>
		public CBaseConnection FindConnection(int ID)
		{
			int i=0;
			while(i<ConnectionList.Count && ConnectionList[i].ID!=ID)	
				i++;
			if(i<ConnectionList.Count)
				return ConnectionList[i];
			return null;
		}
		/// <summary>
		/// Removes a station and the connections to this station.
		/// </summary>
		public virtual CBaseStation RemoveStation(CBaseStation station)
		{
			int i;
			// Passing -1 matches connections on any port. Connections are removed first, then the
			// station leaves both collections, and the same object is returned.
			CBaseConnection [] conns=FindConnections(station.ID,-1);
			if(conns!=null)
			{
				for(i=0;i<conns.Length;i++)
					RemoveConnection(conns[i].ID);
			}
			StationIDList.Remove(station.ID);
			StationList.Remove(station);
			return station;
		}
		public virtual void reset()
		{
			for(int i=0;i<StationList.Count;i++)
			{
				StationList[i].reset();
			}
		}
		public virtual bool Verify(out string Error)
		{
			Error="";
			CBaseStation station;
			string str;
			// Joins each failing station's message, one per line. Connections aren't verified
			// here.
			for(int i=0;i<StationList.Count;i++)
			{
				station=(CBaseStation)StationList[i];
				if(!station.Verify(out str))
				{
					Error+=String.Format("{0}\n",str);
				}
			}
			if(Error!="")
				return false;
			return true;
		}
		/// <summary>
		/// adds a connection to a layout, this method can't check if the connection actually 
		/// is connected to any stations... just set the start/end-station(s)..
		/// </summary>
		public virtual void AddConnection(CBaseConnection conn)
		{
			// The connection's LayoutID setter throws unless this layout's ID is registered or is
			// -1.
			conn.LayoutID=ID;
			ConnectionList.Add(conn);
		}
	
		public void ClearAll()
		{
			StationList.Clear();
			StationIDList.Clear();
			ConnectionList.Clear();
		}
		/// <summary>
		/// Re-keys the table after a station's ID changes, and does nothing if oldID isn't present.
		/// StationList holds references, so it needs no change.
		/// </summary>
		public void UpdateStationID(int oldID,CBaseStation station)
		{
			if(StationIDList.ContainsKey(oldID))
			{
				StationIDList.Remove(oldID);
				StationIDList.Add(station.ID,station);
			}
		}
		#endregion
		#region properties
		public string Name
		{
			get{return m_Name;}
			set
			{
				if(!CHelper.Instance.CheckString(value))
					throw new Exception("Namnet på layouten måste vara minst 1 tecken långt, endast innehålla a..ö,A..Ö,0..9,\' \',\'_\' eller \'-\'!");
				m_Name=value;
			}
		}
		public int ID
		{
			get{return m_ID;}
			// Checks the new value only against main layouts, since GetLayouts omits sublayouts.
			// m_ID is set before the propagation, so each connection's lookup of the new ID can
			// find this layout when it is in the collection.
			set
			{
				if(this.m_ID==value)
					return;
				CBaseLayout [] layouts=CBaseLayoutCollection.Instance.GetLayouts();
				if(layouts!=null)
				{
					for(int i=0;i<layouts.Length;i++)
					{
						if(layouts[i].ID==value)
						{
							throw new Exception(string.Format("The new layout ID for layout {0} is not unique!",this.Name));
						}
					}
				}
				this.m_ID=value;
				for(int i=0;this.StationList!=null && i<this.StationList.Count ;i++)
					((CBaseStation)StationList[i]).LayoutID=value;
				for(int i=0;this.ConnectionList!=null && i<this.ConnectionList.Count;i++)
					((CBaseConnection)ConnectionList[i]).LayoutID=value;
			}
		}
		public bool IsSublayout
		{
			get{return this.m_IsSublayout;}
		}
		public int Stations
		{
			get{return this.StationList.Count;}
		}
		#endregion
	}
}
