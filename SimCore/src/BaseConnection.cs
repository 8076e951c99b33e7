/*
 * Models a connection between stations inside a layout. Each connected end is a CConnectionInfo
 * holding a station ID, an ExtraInfo port number and a layout ID. ConnectStation appends ends and
 * sets StartLoc and EndLoc, and Verify checks that the layout and the first two ends' stations
 * exist. The LayoutID setter pushes a new layout ID into every end, and each end checks it against
 * CBaseLayoutCollection. Serialization writes format version 3 and reads versions 0 to 3.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;

namespace SimCore
{
	/// <summary>
	/// A base class for connections.
	/// </summary>
	[Serializable]
	public class CBaseConnection :ISerializable
	{
		/// <summary>
		/// Indicates if this connection should have a queue and save output data!
		/// </summary>
		public bool SaveOutputData=false;
		/// <summary>
		/// Takes a new ID from CUniqueID and builds a default name from it, so ID 7 gives
		/// "Section7". The layout ID is stored directly, without the lookup the LayoutID setter
		/// does.
		/// </summary>
		public CBaseConnection(int layoutID)
		{
			this.m_LayoutID=layoutID;
			m_ID=CUniqueID.Instance.GetID();
			m_Name="Section"+m_ID.ToString();
		}

		/// <summary>
		/// Restores a connection in whichever stored format its version key names. If the
		/// "BCVersion0" key is missing, the empty catch leaves Version at 0, the oldest format.
		/// </summary>
		protected CBaseConnection(SerializationInfo info,StreamingContext context)
		{
			int Version=0;					// version of the stored format
			System.Collections.ArrayList ConnList=null;
			int i=0;
			try
			{
				Version=info.GetInt32(String.Format("{0}{1}","BCVersion",0));
			}
			catch{}

			// A version outside 0..3 reads nothing, so m_ID keeps its initializer value -1 and the
			// list stays empty.
			switch(Version)
			{
				// Version 0 uses unsuffixed keys. Any failure is written to the console and ends
				// the read, so fields after the failing key keep their defaults.
				case 0:
					try
					{
						// Versions 0 to 2 store the ends as an ArrayList, so each element is cast
						// and appended to the generic list.
						ConnList=(ArrayList)info.GetValue(String.Format("{0}","ConnectedStations"),typeof(System.Collections.ArrayList));
						for(i=0;i<ConnList.Count;i++)
						{
							ConnectedStations.Add((CConnectionInfo)ConnList[i]);
						}
						m_ID=info.GetInt32(String.Format("{0}","m_ID"));
						m_Name=info.GetString(String.Format("{0}","m_Name"));
						m_LayoutID=info.GetInt32(String.Format("{0}","m_LayoutID"));

					}
					catch(Exception ex)
					{
						System.Console.WriteLine("CBC"+ex.Message);
						break;
					}
					break;
				// Version 1 has no SaveOutputData key, so that flag keeps its default of false.
				case 1:
					m_ID=info.GetInt32(String.Format("{0}{1}","ConnectionID",0));
					ConnList=(ArrayList)info.GetValue(String.Format("{0}","ConnectedStations"),typeof(System.Collections.ArrayList));
					for(i=0;i<ConnList.Count;i++)
					{
						ConnectedStations.Add((CConnectionInfo)ConnList[i]);
					}
					m_Name=info.GetString(String.Format("{0}{1}","ConnectionName",0));
					m_LayoutID=info.GetInt32(String.Format("{0}{1}","ConnectionLayout",0));
					break;
				case 2:
					m_ID=info.GetInt32(String.Format("{0}{1}","ConnectionID",0));
					ConnList=(ArrayList)info.GetValue(String.Format("{0}","ConnectedStations"),typeof(System.Collections.ArrayList));
					for(i=0;i<ConnList.Count;i++)
					{
						ConnectedStations.Add((CConnectionInfo)ConnList[i]);
					}
					m_Name=info.GetString(String.Format("{0}{1}","ConnectionName",0));
					m_LayoutID=info.GetInt32(String.Format("{0}{1}","ConnectionLayout",0));
					this.SaveOutputData=info.GetBoolean(String.Format("{0}{1}","SaveOutputData",0));
					break;
				// Version 3 stores the generic list itself, which replaces the list the field
				// initializer created.
				case 3:
					m_ID=info.GetInt32(String.Format("{0}{1}","ConnectionID",0));
					ConnectedStations=(System.Collections.Generic.List<CConnectionInfo>)info.GetValue(String.Format("{0}{1}","ConnectedStations",0),typeof(System.Collections.Generic.List<CConnectionInfo>));
					m_Name=info.GetString(String.Format("{0}{1}","ConnectionName",0));
					m_LayoutID=info.GetInt32(String.Format("{0}{1}","ConnectionLayout",0));
					this.SaveOutputData=info.GetBoolean(String.Format("{0}{1}","SaveOutputData",0));
					break;
			}
			// Passes the loaded ID to CUniqueID.SetMinID, as the station and layout loaders also
			// do.
			CUniqueID.Instance.SetMinID(m_ID);
		}
		/// <summary>
		/// Always writes version 3. These keys must match case 3 of the deserialization
		/// constructor, so a format change needs a new version number and a new case there.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			int Version=3;
			info.AddValue(String.Format("{0}{1}","BCVersion",0),Version);
			info.AddValue(String.Format("{0}{1}","ConnectionID",0),m_ID);
			info.AddValue(String.Format("{0}{1}","ConnectedStations",0),ConnectedStations);
			info.AddValue(String.Format("{0}{1}","ConnectionName",0),m_Name);
			info.AddValue(String.Format("{0}{1}","ConnectionLayout",0),m_LayoutID);
			info.AddValue(String.Format("{0}{1}","SaveOutputData",0),SaveOutputData);
		}

		/// <summary>
		/// connect a station to this connection. 
		/// </summary>
		public void ConnectStation(CBaseStation station,int ExtraInfo)
		{
			// Rejects only a repeat of the same station ID together with the same ExtraInfo.
			// Station 5 on port 0 and then on port 1 is accepted, but a second 5/0 throws.
			int i=0;
			while(i<ConnectedStations.Count && (ConnectedStations[i].StationID!=station.ID || ConnectedStations[i].ExtraInfo!=ExtraInfo))
				i++;
			if(i<ConnectedStations.Count)
				throw new Exception(string.Format("Stationen {0} är redan ansluten till denna anslutning! En stations in/ut-port kan ej vara ansluten 2 gånger till samma anslutning!",station.Name,this.Name));
			// The new end's constructor checks this connection's layout ID and throws if the
			// layout isn't registered.
			CConnectionInfo ci=new CConnectionInfo(this.LayoutID);
			ci.StationID=station.ID;
			ci.ExtraInfo=ExtraInfo;
			ConnectedStations.Add(ci);
			// The first end becomes StartLoc. Every later call overwrites EndLoc, so a third
			// station replaces the end.
			if(ConnectedStations.Count==1)
			{
				StartLoc=station;
			}
			else
			{
				EndLoc=station;
			}
		}
		/// <summary>
		/// Let the connection verify their configuration and return a string.
		/// </summary>
		public virtual bool Verify(out string Error)
		{
			// Collects messages in Error and returns true only if none were added. A missing
			// layout skips all station checks.
			Error="";
			CBaseLayout bl=CBaseLayoutCollection.Instance.FindLayout(this.LayoutID);
			if(bl==null)
			{
				Error+=string.Format("The layout for the connection {0}:ID {1} doesn't exist!\n",m_Name,m_ID);
			}
			else
			{
				CBaseStation station=null;
				CConnectionInfo ci=null;
				// check that we have station at both ends.
				if(ConnectedStations.Count<2)
				{
					Error+=string.Format("The connection {0}:ID {1} isn't connected at both ends!\n",m_Name,m_ID);
					// Returns early because the checks below index entries 0 and 1.
					return false;
				}
				// Only the first two ends are checked, and the end is looked up only if the start
				// station was found.
				ci=(CConnectionInfo)ConnectedStations[0];
				station=bl.FindStation(ci.StationID);
				if(station==null)
				{
					Error+=string.Format("The connection start point isn't connected to any object. Start object ID: {0}\n",ci.StationID);
				}
				else
				{
					ci=(CConnectionInfo)ConnectedStations[1];
					station=bl.FindStation(ci.StationID);
					if(station==null)
					{
						Error+=string.Format("The connection end point isn't connected to any object. Start object ID: {0}\n",ci.StationID);
					}
				}
			}
			if(Error!="")
				return false;
			return true;
		}
		
		/// <summary>
		/// Stays -1 until a constructor assigns an ID.
		/// </summary>
		protected int m_ID=-1;	
		protected string m_Name;
		// layout containing the connection
		private int m_LayoutID=-1;

		public int ID{get{return m_ID;}}
		public string Name
		{
			get{return m_Name;}
			// A name that fails CHelper.CheckString throws and leaves the old name in place.
			set{if(!CHelper.Instance.CheckString(value))
					throw new Exception("Namnet på ansltningen måste vara minst 1 tecken långt, endast innehålla a..ö,A..Ö,0..9,\' \',\'_\' eller \'-\'!");m_Name=value;}
		}
		/// <summary>
		/// Entry 0 is the start end and entry 1 the end end. Verify and CBaseLayout.FindConnections
		/// read them by these indices.
		/// </summary>
		public System.Collections.Generic.List<CConnectionInfo> ConnectedStations=new System.Collections.Generic.List<CConnectionInfo>();
		public int LayoutID
		{
			get{return m_LayoutID;}
			// Setting the same value returns early, and -1 skips the layout lookup. Otherwise the
			// layout must exist. The ends are updated before m_LayoutID, and each end repeats the
			// check.
			set{if(m_LayoutID==value)
				return;
			
			if(value!=-1)
			{
				CBaseLayout bl=CBaseLayoutCollection.Instance.FindLayout(value);
				if(bl==null)
				{
					throw new Exception(string.Format("The layout for connection {0} doesn't exist!",this.Name));
				}
			}
			for(int i=0;i<ConnectedStations.Count;i++)
			{
				((CConnectionInfo)ConnectedStations[i]).LayoutID=value;
			}		
			
			m_LayoutID=value;}
		}

		/// <summary>
		/// Set by ConnectStation but not written by GetObjectData, so they are null after
		/// deserialization.
		/// </summary>
		public CBaseStation StartLoc;
		public CBaseStation EndLoc;
	}
	[Serializable]
	public class CConnectionInfo
	{
		/// <summary>
		/// Internal so that CBaseLayout.FindConnections can compare it directly.
		/// </summary>
		internal int stationID=-1;
		public int ExtraInfo=-1;
		private int m_LayoutID=-1;
		public CConnectionInfo(int layoutID)
		{
			LayoutID=layoutID;
		}
		public int LayoutID
		{
			get{return m_LayoutID;}
			set{
				
				// -1 is accepted without a lookup. Any other ID must name a registered layout, so
				// constructing an end with an unknown layout ID throws.
				if(value!=-1 && CBaseLayoutCollection.Instance.FindLayout(value)==null)
				{
					throw new Exception("Layout ID for a connection is not a valid ID!");	
				}
				m_LayoutID=value;
				}
		}
		public int StationID{get{return stationID;}set{stationID=value;}}
	}
}
