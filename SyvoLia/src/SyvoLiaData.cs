/*
 * Holds the simulation's data records and the list types that search and maintain them: material
 * use, drill rates, location locks, simulation events, blast schedules, drill holes,
 * time-dependent affection values and per-face distribution lists. Most lists scan linearly from
 * the start and return the first match or null. BlastInfoList and DistributionInfoList read
 * Simulator.Instance for the run's start date, current time and face profiles, so the simulator
 * must be set up before those calls. DistributionInfoList keeps a second list of face records
 * aligned by index with its items, and its face-aware add and remove methods update both lists
 * together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable()]
	public class MaterialStatistics
	{
		private MaterialInfo.MaterialType materialType;
		private double amountUsed;
		private int materialID = -1;

		public MaterialStatistics(int materialID, MaterialInfo.MaterialType type)
		{
			this.materialID = materialID;
			this.materialType = type;
		}

		#region Property Methods

		public int MaterialID
		{
			get
			{
				return materialID;
			}
		}

		public MaterialInfo.MaterialType MaterialType
		{
			get
			{
				return materialType;
			}
		}

		public double AmountUsed
		{
			get
			{
				return amountUsed;
			}
			set
			{
				amountUsed = value;
			}
		}

		#endregion

	}

	#region Penetration Rate Info Classes

	[Serializable()]
	public class PenetrationRateInfoList : System.Collections.ArrayList
	{
		public PenetrationRateInfo this[int index]
		{
			get
			{
				return (PenetrationRateInfo)(base[index]);
			}
		}

		/// <summary>
		/// Returns the first entry whose DrillBitID matches, or null when none does.
		/// </summary>
		public PenetrationRateInfo FindPenetrationRate(int drillbitID)
		{
			int n = 0;
			while (n < this.Count && this[n].DrillBitID != drillbitID) n++;
			if (n < this.Count)
				return this[n];
			return null;
		}

		public bool Verify(out string error)
		{
			error = "";

			if (error == "")
				return true;
			return false;
		}
	}

	[Serializable()]
	public class PenetrationRateInfo
	{
		private double drillRate;
		private int drillBitID = -1;

		public PenetrationRateInfo(int drillbitID, double rate)
		{
			this.drillBitID = drillbitID;
			this.drillRate = rate;
		}

		#region Property Methods

		public int DrillBitID
		{
			get
			{
				return drillBitID;
			}
		}

		public double DrillRate
		{
			get
			{
				return drillRate;
			}
			set
			{
				drillRate = value;
			}
		}

		#endregion
	}
	#endregion

	/// <summary>
	/// Pairs a mine location with the kind of lock held on it.
	/// </summary>
	public class LockedLocationInfo
	{
		public enum LockTypeEnum
		{
			LockedWaiting4Resource,
			Lock,
			Reserved,
		}

		public MineLocation loc;
		public LockTypeEnum LockType;
	}

	/// <summary>
	/// List of location locks; ReserveLocation keeps at most one entry per location when used for
	/// every insert.
	/// </summary>
	public class LockList : List<LockedLocationInfo>
	{
		/// <summary>
		/// Counts only entries of type Reserved, by a full scan on each read.
		/// </summary>
		public int Reservations
		{
			get
			{
				int n = 0;
				int res = 0;
				for (n = 0; n < this.Count; n++)
					if (this[n].LockType == LockedLocationInfo.LockTypeEnum.Reserved)
						res += 1;
				return res;
			}
		}

		/// <summary>
		/// Changes the lock type of the first entry whose location compares equal with ==, or
		/// appends a new entry when none matches.
		/// </summary>
		public void ReserveLocation(MineLocation loc, LockedLocationInfo.LockTypeEnum type)
		{
			int n;
			bool done = false;

			for (n = 0; !done && n < this.Count; n++)
			{
				if (this[n].loc == loc)
				{
					this[n].LockType = type;
					done = true;
				}
			}
			if (!done)
			{
				LockedLocationInfo lli = new LockedLocationInfo();
				lli.loc = loc;
				lli.LockType = type;
				this.Add(lli);
			}
		}

		/// <summary>
		/// Removes only the first entry whose location compares equal with ==.
		/// </summary>
		public void RemoveLockedLocation(MineLocation loc)
		{
			for (int n = 0; n < this.Count; n++)
			{
				if (this[n].loc == loc)
				{
					this.RemoveAt(n);
					return;
				}
			}
		}

		/// <summary>
		/// Entries are scanned in insertion order, so this returns the oldest location still
		/// holding the given lock type.
		/// </summary>
		public MineLocation GetFirstLocation(LockedLocationInfo.LockTypeEnum type)
		{
			for (int n = 0; n < this.Count; n++)
			{
				if (this[n].LockType == type)
					return this[n].loc;
			}
			return null;
		}

		/// <summary>
		/// Unlike the methods above, matches on location ID rather than ==, so loc and every stored
		/// location must be non-null.
		/// </summary>
		public bool Contains(MineLocation loc)
		{
			for (int n = 0; n < this.Count; n++)
			{
				if (this[n].loc.ID == loc.ID)
					return true;
			}
			return false;
		}
	}

	[Serializable()]
	public class SimEvent
	{
		public enum SimEventEnum
		{
			// Section Events
			SecLength,
			SecStart,
			SecDone,

			// Vehicle events
			VehicleStart,
			VehicleMove,
			VehicleStop,

			// Object Status event
			ObjectStatus,
			StopPositioningMine3DObject,
			VehicleAnimationStateChanged,
			Idle,
			NewFace,
			Append,
			FillRatioChanged,
			VehicleMedium,
			MoveTo3DLocation,
			locationType,
			Concreting,
			Finish,
			StartWork,
			PositionMine3DObject,
			StoppedAt3DLocation,
			BreakInRigMotion,
			HideObject,
			RockGetsVisible,
			Destination,
			ModelChange,
			Visibility,
			Signal,
			Loading,
			/// <summary>
			/// Aliases below share the numeric value of the member they name, so at run time Update
			/// cannot be told apart from VehicleMove, and so on.
			/// </summary>
			Update = VehicleMove,
			PlaceMine3DObject = Destination,
			Prepare = NewFace,
			Development = Append,
			Finalise = Finish
		}

		public enum EventTypeEnum
		{
			Section,
			Vehicle,
			Object,
			Generic,
			update3DClient,
			Update,
			Environment,
			/// <summary>
			/// OneVehicle and Truck both equal Vehicle, and Development equals Update.
			/// </summary>
			OneVehicle = Vehicle,
			Truck = Vehicle,
			Development = Update
		}


		public SimEventEnum Event;
		public EventTypeEnum EventType;
		public double Data;
		public int Data2 = 0;
		public int Data3 = 0;
		public Guid ID;
		public Guid ID2;
		public Guid ID3;
		public double Time;

		public SimEvent(EventTypeEnum et, SimEventEnum simEvent, Guid id, double time = 0)
		{
			EventType = et;
			Event = simEvent;
			ID = id;
			Time = time;
		}
	}

	/// <summary>
	/// This class holds information about the blasting of a blast. Blasting times (in seconds, int the mine time zone)
	/// and what mine areas that are blasted. If the MineAreas array is NULL, the area is supposed to be the area in which
	/// the object resides.
	/// </summary>
	[Serializable()]
	public class BlastInfoList : List<BlastInfo>
	{
		public bool ProhibitWorkInAreaWhenBlasting = false;

		/// <summary>
		/// Null clears the list. Otherwise every time is checked before any is added, so one time
		/// outside 0 to 86400 throws and leaves the list as it was. Valid times are appended to the
		/// existing entries.
		/// </summary>
		public void SetBlastTimes(BlastInfo[] times)
		{
			if (times == null)
			{
				this.Clear();
				return;
			}
			for (int n = 0; n < times.Length; n++)
			{
				if (times[n].Time < 0 || times[n].Time > 86400)
					throw new Exception("Blast time must be a valid time between 0 and 86400 seconds!");
			}
			this.AddRange(times);
		}

		/// <summary>
		/// Uses the run's start date and current simulation time.
		/// </summary>
		public double GetNextBlastTime(int mineArea)
		{
			return GetNextBlastTime(mineArea, Simulator.Instance.SimulationStartDate, Simulator.Instance.CurrentSimulationTime);
		}

		/// <summary>
		/// As above, with the time of day counted from date and cur given.
		/// </summary>
		public double GetNextBlastTime(int mineArea, DateTime date, double cur)
		{

			// Empty list: the given cur is returned unchanged, with no time-of-day shift.
			if (this.Count == 0)
				return cur;

			// Turns elapsed simulation seconds into seconds of the day. With a start at 06:00:00
			// and cur = 3600, cur becomes 25200, which is 07:00.
			cur += (date.Hour * 3600) + (date.Minute * 60) + date.Second;
			cur = cur % 86400;

			double minTime = double.MaxValue;
			double temp = 0;
			bool found = false;
			for (int n = 0; n < this.Count; n++)
			{
				found = false;
				// A null MineAreas means the blast applies to every area.
				if (this[n].MineAreas == null)
				{
					found = true;
				}
				else
				{
					int f = 0;
					for (f = 0; f < this[n].MineAreas.Length && this[n].MineAreas[f] != mineArea; f++)
						;
					if (f < this[n].MineAreas.Length)
					{
						found = true;
					}
				}
				if (found)
				{
					// Time is in seconds of the day, matching the 0 to 86400 check in
					// SetBlastTimes.
					temp = this[n].Time;
					// Later today counts as is, and earlier today moves to tomorrow. At cur =
					// 25200, a blast at 28800 gives 28800, and a blast at 3600 gives 90000. The
					// smallest candidate wins.
					if (temp > cur && temp < minTime)
						minTime = temp;
					else if (temp < cur && 86400 + temp < minTime)
						minTime = 86400 + temp;
				}
			}

			// The wait is added to the simulator's current time, not to the cur argument. From the
			// example, 28800 - 25200 puts the blast 3600 seconds ahead. With no matching blast,
			// the current simulation time is returned.
			if (minTime == double.MaxValue)
				minTime = Simulator.Instance.CurrentSimulationTime;
			else
				minTime = Simulator.Instance.CurrentSimulationTime + minTime - cur;

			return minTime;
		}

		public List<BlastInfo> GetBlastInfoForArea(int area)
		{
			// Matches blasts with a null MineAreas or with area listed in it.
			return this.FindAll(bi => bi.MineAreas == null || Array.IndexOf(bi.MineAreas, area) >= 0);
		}

	}

	[Serializable()]
	public partial class BlastInfo
	{
		public double Time;
		public int[] MineAreas;

		/// <summary>
		/// Joins the areas as "1,2,3" by prefixing each with a comma and dropping the first
		/// character. Returns null when MineAreas is null.
		/// </summary>
		public string MineAreas2String() 
		{
			if (MineAreas == null)
				return null;

			string str = "";
			str = "";
			for (int i = 0; i < MineAreas.Length; i++)
			{
				str += "," + MineAreas[i];
			}
			return str.Substring(1);
		}
	}

	[Serializable()]
	public class DrillHoleList : ArrayList
	{
		public DrillHole FindDrillHole(int holeNumber)
		{
			int n = 0;
			while (n < Count && this[n].HoleNumber != holeNumber) n++;
			if (n < Count)
				return this[n];
			return null;
		}

		/// <summary>
		/// Skips holes that are locked, numbered below minHoleNumber, or in a phase outside
		/// allowedPhases; null allowedPhases admits every phase. Because Add sorts the list, the
		/// result is the lowest qualifying hole number.
		/// </summary>
		public DrillHole FindFirstFreeDrillHole(int minHoleNumber, int[] allowedPhases)
		{
			// Get the first hole that are not locked
			int n = 0;
			while (n < Count && (this[n].Locked || this[n].HoleNumber < minHoleNumber || (allowedPhases != null && Array.IndexOf(allowedPhases, this[n].Phase) < 0))) n++;
			if (n < Count)
				return this[n];
			return null;
		}

		/// <summary>
		/// Removes only the first hole with the number and reports whether one was found.
		/// </summary>
		public bool RemoveHole(int holeNumber)
		{
			int n = 0;
			while (n < Count && this[n].HoleNumber != holeNumber) n++;
			if (n < Count)
			{
				this.RemoveAt(n);
				return true;
			}
			return false;
		}
		
		public DrillHole this[int index]
		{
			get
			{
				return (DrillHole)(base[index]);
			}
		}

		public override int Add(object value) 
		{
			int n;
			DrillHole dh = (DrillHole)value;
			// Add first
			for (n = 0; n < Count && this[n].HoleNumber < dh.HoleNumber; n++) ;
			if (n < Count)
			{
				this.Insert(n, value);
				return n;
			}
			return base.Add(value);
		}
	}

	[Serializable()]
	public class DrillHole
	{
		private double holeLength;

		public int Phase;
		public int HoleNumber;

		// Set this to false if the hole can be worked on by shovels
		public bool Locked = true;
		public double CurrentDrilledLength;

		public DrillHole(int holeNumber, double length)
		{
			this.holeLength = length;
			this.HoleNumber = holeNumber;
		}


		public double HoleLength
		{
			get
			{
				return holeLength;
			}
		}

	}

	#region Affection Classes

	[Serializable()]
	public class TimeAffection : ISerializable
	{
		public bool Enabled;
		public bool UseEasyAffection = true;
		
		/// <summary>
		/// Row layout is [threshold, value]; a negative threshold marks the last row used.
		/// </summary>
		private double[,] AffectionValues = new double[6, 2];
		private double easyAffection = 0;
		/// <summary>
		/// Default period of 36000 seconds is ten hours.
		/// </summary>
		private double easyTimePeriod = 36000;

		public TimeAffection()
		{
			// Set the null time
			AffectionValues[0, 0] = -1;
		}

		#region ISerializable Members

		/// <summary>
		/// Writes taVersion 1; the deserializing constructor below does not read it back.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("taVersion", 1);
			info.AddValue("taEnabled", Enabled);
			info.AddValue("taUseEasy", UseEasyAffection);
			info.AddValue("taEasyAffection", easyAffection);
			info.AddValue("taEasyTime", easyTimePeriod);
			info.AddValue("taAdvancedTime", AffectionValues);
		}

		protected TimeAffection(SerializationInfo info, StreamingContext context)
		{
			Enabled = info.GetBoolean("taEnabled");
			UseEasyAffection = info.GetBoolean("taUseEasy");
			easyAffection = info.GetDouble("taEasyAffection");
			easyTimePeriod = info.GetDouble("taEasyTime");
			object obj = info.GetValue("taAdvancedTime", typeof(object));
			AffectionValues = (double[,])obj;
		}

		#endregion

		/// <summary>
		/// A disabled instance always yields 0.
		/// </summary>
		public double GetAffection(double time)
		{
			if (!Enabled)
				return 0;

			if (UseEasyAffection)
			{
				// Counts whole periods elapsed. With time 90000 and period 36000, i is 2, giving 2
				// times EasyAffection.
				int i = (int)(time / easyTimePeriod);
				return i * easyAffection;
			}
			else
			{
				// Rows are read in order, and the first row with a negative threshold or a
				// threshold above time supplies the value. For rows {3600, 0.1}, {7200, 0.2}, {-1,
				// 0.3}, time 5000 gives 0.2 and time 9000 gives 0.3. With no such row the result
				// is 0.
				for (int n = 0; n < AffectionValues.GetLength(0); n++)
				{
					if (AffectionValues[n, 0] < 0)
						return AffectionValues[n, 1];
					else if (AffectionValues[n, 0] > time)
						return AffectionValues[n, 1];
				}
			}
			return 0;
		}

		public TimeAffection Clone()
		{
			TimeAffection ta = new TimeAffection();
			ta.Enabled = Enabled;
			ta.UseEasyAffection = UseEasyAffection;
			ta.easyAffection = easyAffection;
			ta.easyTimePeriod = easyTimePeriod;
			// The table is cloned so the copy's rows can change without affecting this instance.
			ta.AffectionValues = AffectionValues == null ? null : (double[,])AffectionValues.Clone();
			return ta;
		}

		public double[,] GetAffectionValues()
		{
			// Returns the live array, not a copy, so edits to it change this instance.
			return AffectionValues;
		}

		public void SetAffectionValues(double[,] values)
		{
		}

		#region Property Methods

		public double EasyAffection
		{
			get
			{
				return easyAffection;
			}
			set
			{
				if (value < 0)
					throw new Exception("The affection value for time affection must be 0 or above!");
				easyAffection = value;
			}
		}

		public double EasyTimePeriod
		{
			get
			{
				return easyTimePeriod;
			}
			set
			{
				// Values under 900 seconds throw; 900 itself is accepted.
				if (value < 900) // 15 minutes
					throw new Exception("The easy time period must be above 15 minutes!");

				easyTimePeriod = value;
			}
		}

		#endregion
	}

	#endregion

	#region ID Classes

	/// <summary>
	/// Identifies a section, location or vehicle with an extra value and trigger settings.
	/// </summary>
	public struct IDGroupItem
	{
		public enum IDTypeEnum
		{
			SectionID,
			LocationID,
			VehicleID
		};

		public int ID;
		public double ExtraValue;
		public IDTypeEnum IDType;
		public TriggerTypeEnum TriggerType;
		public TriggerOnEnum TriggerOn;

		public IDGroupItem(int id, double extraValue, IDTypeEnum idType, TriggerTypeEnum triggerType)
		{
			ID = id;
			ExtraValue = extraValue;
			IDType = idType;
			TriggerType = triggerType;
			// The constructor always sets TriggerOn to ObjectDone; a default-constructed struct
			// holds the enum's zero value instead.
			TriggerOn = TriggerOnEnum.ObjectDone;
		}

	}
	#endregion

	#region Distribution Classes

	[Serializable]
	public partial class DistributionInfoList : ArrayList, ISerializable, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable
	{
		/// <summary>
		/// The current distribution type. The lookup methods return only entries of this type, and
		/// appending a new entry switches it to that entry's type.
		/// </summary>
		protected DistributionInfo.DistributionEnum m_DistributionType;
		/// <summary>
		/// While face profiles are used, entry n describes base item n, so the two lists must keep
		/// the same length and order.
		/// </summary>
		private List<FaceInfo> FaceProfileInfos = new List<FaceInfo>();
		private bool m_UseFaceProfiles = true;

		#region Inner Classes

		[Serializable]
		public class FaceInfo : IOwnedDataSerializable
		{
			public Guid GUID = System.Guid.Empty;
			public int ID;
			public bool Active = true;
			public FaceInfo(int id, System.Guid guid)
			{
				this.ID = id;
				this.GUID = guid;
			}

			#region IOwnedDataSerializable Members

			/// <summary>
			/// Writes format 2: Active, ID, then GUID.
			/// </summary>
			public void SerializeOwnedData(SerializationWriter writer, object context)
			{
				writer.WriteOptimized(2);
				writer.Write(Active);
				writer.WriteOptimized(ID);
				writer.Write(GUID);
			}

			public void DeserializeOwnedData(SerializationReader reader, object context)
			{
				int version = reader.ReadOptimizedInt32();
				// Format 1 streams have no GUID, so it keeps the value passed to the constructor.
				// Other versions read nothing further.
				switch (version)
				{
					case 1:
						Active = reader.ReadBoolean();
						ID = reader.ReadOptimizedInt32(); 
						break;
					case 2:
						Active = reader.ReadBoolean();
						ID = reader.ReadOptimizedInt32();
						GUID = reader.ReadGuid();
						break;
					default:
						break;
				}
			}
			#endregion
		}

		#endregion

		public DistributionInfoList()
		{
		}

		public DistributionInfoList(bool useFaceProfiles)
		{
			m_UseFaceProfiles = useFaceProfiles;
		}

		#region ISerializable Members

		protected DistributionInfoList(SerializationInfo info, StreamingContext context)
		{
			// A stream without fpVersion makes GetInt32 throw; the empty catch then leaves version
			// 0.
			int version = 0;
			try
			{
				version = (int)info.GetInt32("fpVersion");
			}
			catch
			{
			}
			switch ( version )
			{
				// Version 0 stored bare face IDs, so each face gets an empty GUID.
				case 0:
					ArrayList apids = (ArrayList)info.GetValue("FaceProfilesID", typeof(ArrayList));
					FaceInfo fi = null;
					int n;
					for (n = 0; n < apids.Count; n++)
					{
						fi = new FaceInfo((int)apids[n],Guid.Empty);
						FaceProfileInfos.Add(fi);
					}
					int dc = info.GetInt32("DistrCount");
					for (n = 0; n < dc; n++)
					{
						base.Add(info.GetValue(String.Format("Distribution{0}", n), typeof(DistributionInfo)));
					}
					m_UseFaceProfiles = info.GetBoolean("UseFaceProfiles");
					m_DistributionType = (DistributionInfo.DistributionEnum)info.GetValue("DistrType", typeof(DistributionInfo.DistributionEnum));
					break;
				case 1:
					ArrayList fis = (ArrayList)info.GetValue("FaceProfilesID", typeof(ArrayList));
					for (n = 0; n < fis.Count; n++)
					{
						FaceProfileInfos.Add((FaceInfo)fis[n]);
					}
					dc = info.GetInt32("DistrCount");
					for (n = 0; n < dc; n++)
					{
						base.Add(info.GetValue(String.Format("Distribution{0}", n), typeof(DistributionInfo)));
					}
					m_UseFaceProfiles = info.GetBoolean("UseFaceProfiles");
					m_DistributionType = (DistributionInfo.DistributionEnum)info.GetValue("DistrType", typeof(DistributionInfo.DistributionEnum));
					break;
				// Version 2 keeps the whole list as a byte block in the SerializationWriter
				// format, read back by Deserialize.
				case 2:
					byte[] data = (byte[])info.GetValue("dilData", typeof(byte[]));
					SerializationReader r = new SerializationReader(data);
					this.Deserialize(r, null);
					r.Close();
					break;
				default:
					throw new Exception("Not supported version for face profile class!");
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Always writes version 2, the byte-block form read by the constructor above.
			info.AddValue("fpVersion", 2);
			SerializationWriter w = new SerializationWriter();
			SerializeOwnedData(w, null);
			info.AddValue("dilData", w.ToArray());
			w.Close();
		}

		#endregion

		#region Overridden Methods

		public override int Add(object value)
		{
			// Only for lists without face profiles, since this path adds no FaceInfo and would
			// break the index alignment.
			if (UseFaceProfiles || !(value is DistributionInfo))
				throw new Exception("Use Add(Info, dist) instead!");

			DistributionInfo dist = (DistributionInfo)value;
			DistributionInfo di = null;
			int newIndex = -1;
			// An entry of the same type is replaced in place, which keeps at most one entry per
			// type and leaves the current type unchanged.
			for (int n = 0; n < Count; n++)
			{
				// Get a reference to the current info
				di = this[n];
				// If the distribution type is the same, overwrite it
				if (di.DistributionType == dist.DistributionType)
				{
					// Update the value
					base[n] = dist;
					// return the new index
					newIndex = n;
					// Stop
					break;
				}
			}
			// WE have to insert it
			if (newIndex == -1)
			{
				// Insert it
				int index = base.Add(value);

				// store this type
				m_DistributionType = dist.DistributionType;

				return index;
			}
			else // use the current index
			{
				return newIndex;
			}
		}

		#endregion

		/// <summary>
		/// Replaces the entry whose face ID and type both match. Otherwise it appends the
		/// distribution and a matching FaceInfo together, then makes the new type current. With
		/// entries (face 1, A) and (face 2, A), adding (face 1, B) appends at index 2.
		/// </summary>
		public int Add(int FaceProfileID, Guid faceProfileGuid, DistributionInfo dist)
		{
			DistributionInfo di = null;
			int newIndex = -1;
			for (int n = 0; n < Count; n++)
			{
				// Get a reference to the current info
				di = this[n];
				// If the face profiles are the same...
				if (FaceProfileInfos[n].ID == FaceProfileID)
				{
					// And the distribution type is the same, overwrite it
					if (di.DistributionType == dist.DistributionType)
					{
						// Update the value
						base[n] = dist;
						// return the new index
						newIndex = n;
						// Stop
						break;
					}
				}
			}
			// WE have to insert it
			if (newIndex == -1)
			{
				// Insert it
				int index = base.Add(dist);
			
				// Store this face
				FaceProfileInfos.Add(new FaceInfo(FaceProfileID,faceProfileGuid));
			
				// store this type
				m_DistributionType = dist.DistributionType;

				return index;
			}
			else // use the current index
			{
				return newIndex;
			}
		}

		/// <summary>
		/// Returns the first entry of the current type for the face ID. An ID of -1 skips the face
		/// check and never reads FaceProfileInfos.
		/// </summary>
		public DistributionInfo GetDistribution(int FaceProfileID)
		{
			for (int n = 0; n < Count; n++)
			{
				DistributionInfo di = (DistributionInfo)base[n];
				if (di.DistributionType == m_DistributionType)
				{
					if (FaceProfileID == -1 || FaceProfileInfos[n].ID == FaceProfileID)
						return di;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first entry of the current type for the face GUID; Guid.Empty skips the face match.
		/// </summary>
		public DistributionInfo GetDistribution(Guid faceProfileGuid)
		{
			for (int n = 0; n < Count; n++)
			{
				DistributionInfo di = (DistributionInfo)base[n];
				if (di.DistributionType == m_DistributionType && (faceProfileGuid == Guid.Empty || FaceProfileInfos[n].GUID == faceProfileGuid))
					return di;
			}
			return null;
		}

		/// <summary>
		/// Adds or replaces the distribution of the face profile with the GUID, under the profile's ID in the simulator's
		/// profiles or, before a run has set them or when they lack it, in the defined ones.
		/// </summary>
		public int AddToList(Guid faceProfileGuid, DistributionInfo dist)
		{
			// A profile that is not found leaves the entry under face ID -1.
			FaceProfileList list = Simulator.Instance.FaceProfiles;
			FaceProfile fp = (list == null ? null : list.FindProfile(faceProfileGuid)) ?? ModelDataHolder.DefinedFaceProfiles.FindProfile(faceProfileGuid);
			return Add(fp == null ? -1 : fp.ID, faceProfileGuid, dist);
		}

		/// <summary>
		/// With getAll false, returns entries of the current type whose face is active, or every
		/// such entry when faces are not used, and null instead of an empty array. With getAll
		/// true, returns every entry in list order.
		/// </summary>
		public DistributionInfo[] GetAllDistributions(bool getAll)
		{
			ArrayList al = new ArrayList();
			if (!getAll)
			{
				for (int n = 0; n < Count; n++)
				{
					DistributionInfo di = (DistributionInfo)base[n];
					if (di.DistributionType == m_DistributionType)
					{
						// Not using faces at all, or if this face is active
						if (!m_UseFaceProfiles || FaceProfileInfos[n].Active)
							al.Add(di);
					}
				}
				if (al.Count > 0)
				{
					DistributionInfo[] infos = new DistributionInfo[al.Count];
					for (int n = 0; n < infos.Length; n++)
						infos[n] = (DistributionInfo)al[n];
					return infos;
				}
			}
			else
			{
				DistributionInfo[] infos = new DistributionInfo[base.Count];
				for (int n = 0; n < infos.Length; n++)
					infos[n] = (DistributionInfo)base[n];
				return infos;
			}
			return null;
		}

		/// <summary>
		/// Same selection as above, with faceIDList holding the face ID of each returned entry at
		/// the same index. Throws when face profiles are off, so the inner check is always true
		/// here.
		/// </summary>
		public DistributionInfo[] GetAllDistributions(bool getAll, out int[] faceIDList)
		{
			faceIDList = null;

			if (!UseFaceProfiles)
				throw new Exception("Cannot get a list of face profiles when it is not supported!");
			
			ArrayList al = new ArrayList();
			ArrayList ids = new ArrayList();
			if (!getAll)
			{
				for (int n = 0; n < Count; n++)
				{
					DistributionInfo di = (DistributionInfo)base[n];
					if (di.DistributionType == m_DistributionType)
					{
						// Not using faces at all, or if this face is active
						if (!m_UseFaceProfiles || FaceProfileInfos[n].Active)
						{
							al.Add(di);
							ids.Add(FaceProfileInfos[n].ID);
						}
					}
				}
				if (al.Count > 0)
				{
					faceIDList = new int[al.Count];
					DistributionInfo[] infos = new DistributionInfo[al.Count];
					for (int n = 0; n < infos.Length; n++)
					{
						infos[n] = (DistributionInfo)al[n];
						faceIDList[n] = (int)ids[n];
					}
					return infos;
				}
			}
			else
			{
				faceIDList = new int[base.Count];
				DistributionInfo[] infos = new DistributionInfo[base.Count];
				for (int n = 0; n < infos.Length; n++)
				{
					infos[n] = (DistributionInfo)base[n];
					faceIDList[n] = FaceProfileInfos[n].ID;
				}
				return infos;
			}
			return null;
		}

		/// <summary>
		/// Returns null whenever face profiles are off, whatever the arguments.
		/// </summary>
		public DistributionInfo FindDistribution(int faceProfileID, DistributionInfo.DistributionEnum type)
		{
			if (UseFaceProfiles)
			{
				DistributionInfo di = null;
				for (int n = 0; n < Count; n++)
				{
					di = this[n];
					if (FaceProfileInfos[n].ID == faceProfileID && di.DistributionType == type)
						return di;
				}
			}
			return null;
		}

		/// <summary>
		/// The counterpart of the overload above: returns null whenever face profiles are on.
		/// </summary>
		public DistributionInfo FindDistribution(DistributionInfo.DistributionEnum type)
		{
			if (!UseFaceProfiles)
			{
				DistributionInfo di = null;
				for (int n = 0; n < Count; n++)
				{
					di = this[n];
					if (di.DistributionType == type)
						return di;
				}
			}
			return null;
		}

		/// <summary>
		/// With face profiles on, each entry whose face ID is missing from
		/// Simulator.Instance.FaceProfiles adds a message, and these are joined without a
		/// separator. Simulator.Instance.FaceProfiles must then be non-null.
		/// </summary>
		public bool Verify(out string Error)
		{
			Error = "";
			// Loop trough all dist-faceID couples and verify they exist correctly
			int index = 0;
			for (int n = 0; n < Count; n++)
			{
				DistributionInfo di = (DistributionInfo)base[n];
				if (m_UseFaceProfiles && Simulator.Instance.FaceProfiles.FindProfile(FaceProfileInfos[n].ID, out index) == null)
					Error += String.Format("Activity time at index {0} hasn't any corresponding face!", n);
			}

			if (Error == "")
				return true;
			return false;
		}

		public void Remove4Face(int FaceID)
		{
			for (int n = 0; n < Count; n++)
			{
				if (FaceProfileInfos[n].ID == FaceID)
				{
					FaceProfileInfos.RemoveAt(n);
					base.RemoveAt(n);
					// Stepping back rechecks index n, which now holds the item that followed the
					// removed one.
					n--;
				}
			}
		}

		/// <summary>
		/// Matches by reference, not by value, and returns -1 when di is absent or faces are off.
		/// </summary>
		public int GetFaceID(DistributionInfo di)
		{
			if (UseFaceProfiles)
			{
				for (int n = 0; n < Count; n++)
				{
					if (base[n] == di)
						return FaceProfileInfos[n].ID;
				}
			}
			return -1;
		}

		/// <summary>
		/// With checkAndCreate and faces on, each face lacking this type gets its own clone of di.
		/// Without faces, di itself is added if its type is missing. The current type is set to
		/// di's type in every case.
		/// </summary>
		public void SetDistributionType(DistributionInfo di, bool checkAndCreate)
		{
			// Check first
			if (checkAndCreate)
			{
				// If face profiles are used, check for the custom distribution type
				if (UseFaceProfiles)
				{
					// Loop trough all face profiles in the list
					FaceInfo[] fis = null;
					int index = 0;
					fis = GetAllFaceProfileInfos();
					DistributionInfo newDi = null;
					if (fis != null)
					{
						for (int n = 0; n < fis.Length; n++)
						{
							// We don't have this distribution
							if (FindDistribution(fis[n].ID, di.DistributionType) == null)
							{
								newDi = di.Clone();
								Add(fis[n].ID, fis[n].GUID,newDi);
							}
						}
					}
				}
				else // Not using face profiles, check distribution type.
				{
					if (FindDistribution(di.DistributionType) == null)
						Add(di);
				}
			}
			m_DistributionType = di.DistributionType;
		}

		public void SetDistributionType(DistributionInfo.DistributionEnum distrType)
		{
			m_DistributionType = distrType;
		}

		/// <summary>
		/// Always false when face profiles are off.
		/// </summary>
		public bool FaceProfileExist(int faceProfileID)
		{
			if (UseFaceProfiles)
			{
				for (int n = 0; n < Count; n++)
				{
					if (FaceProfileInfos[n].ID == faceProfileID)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Distinct face IDs in order of first appearance. Null when there are none or faces are
		/// off.
		/// </summary>
		public int[] GetFaceProfiles()
		{
			if (m_UseFaceProfiles)
			{
				ArrayList al = new ArrayList();
				for (int n = 0; n < Count; n++)
				{
					if (!al.Contains(FaceProfileInfos[n].ID))
						al.Add(FaceProfileInfos[n].ID);
				}
				if (al.Count > 0)
				{
					int[] fi = new int[al.Count];
					al.CopyTo(fi);
					return fi;
				}
				return null;
			}
			return null;
		}

		public void reset()
		{
			for (int n = 0; n < Count ; n++)
			{
				this[n].reset();
			}
		}

		/// <summary>
		/// Changes only the first entry with the face ID, so entries of that face under other types
		/// keep their flag. Returns false only when faces are on and the ID is absent.
		/// </summary>
		public bool SetActiveState(int faceProfileID, bool active)
		{
			FaceInfo fi = null;
			if (UseFaceProfiles)
			{
				int n;
				for (n = 0; n < Count; n++)
				{
					fi = FaceProfileInfos[n];
					if (fi.ID == faceProfileID)
					{
						fi.Active = active;
						break;
					}
				}
				if (n >= Count)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Returns a copy of the array, so resizing it leaves the list alone, but each FaceInfo is
		/// the list's own object.
		/// </summary>
		public FaceInfo[] GetAllFaceProfileInfos()
		{
			if (m_UseFaceProfiles)
			{
				return FaceProfileInfos.ToArray();
			}
			return null;
		}

		public FaceInfo GetFaceInfo(DistributionInfo di)
		{
			if (UseFaceProfiles)
			{
				for (int n = 0; n < Count; n++)
				{
					if (base[n] == di)
						return FaceProfileInfos[n];
				}
			}
			return null;
		}

		/// <summary>
		/// The existence check goes by face and type, but the item removed is di itself, located by
		/// IndexOf, together with the FaceInfo at the same index.
		/// </summary>
		public void RemoveDistribution(DistributionInfo di, FaceProfile face)
		{
			DistributionInfo temp = null;
			if (UseFaceProfiles)
			{
				temp = FindDistribution(face.ID, di.DistributionType);
			}
			else
			{
				temp = FindDistribution(di.DistributionType);
			}
			if (temp != null)
			{
				int index = IndexOf(di);
				RemoveAt(index);
				if (m_UseFaceProfiles)
				{
					FaceProfileInfos.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// Keeps the first entry of each type and drops the rest along with all face records, then
		/// turns face profiles off. Entries (face 1, A), (face 2, A), (face 1, B) become (A from
		/// face 1) and B.
		/// </summary>
		public void RemoveUseFaceProfiles()
		{
			DistributionInfo di = null;
			ArrayList distList = new ArrayList();

			for (int n = 0; n < this.Count; n++)
			{
				di = this[n];
				int i = 0;
				while (i < distList.Count && ((DistributionInfo)distList[i]).DistributionType != di.DistributionType)
					i++;
				if (i >= distList.Count)
					distList.Add(di);
			}

			FaceProfileInfos.Clear();
			this.Clear();
			this.AddRange(distList);
			m_UseFaceProfiles = false;
		}

		#region Property Methods

		public DistributionInfo this[int index]
		{
			get
			{
				return (DistributionInfo)base[index];
			}
		}

		public DistributionInfo.DistributionEnum DistributionType
		{
			get
			{
				return m_DistributionType;
			}
			set { m_DistributionType = value; }
		}

		public bool UseFaceProfiles
		{
			get
			{
				return m_UseFaceProfiles;
			}
		}

		#endregion

		public bool EqualsTo(DistributionInfoList obj)
		{
			// Lists in different modes or with different current types are never equal.
			if (this.m_DistributionType == obj.m_DistributionType && m_UseFaceProfiles == obj.m_UseFaceProfiles)
			{
				if (m_UseFaceProfiles)
				{
					DistributionInfo[] diThis = null;
					DistributionInfo diOther = null;
					int[] idsThis, idsOther;
					// Each active current-type entry of this list must have an equal entry under
					// the same face ID in obj. The comparison runs from this list to obj.
					obj.GetAllDistributions(false, out idsOther);
					diThis = this.GetAllDistributions(false, out idsThis);
					for (int n = 0; diThis != null && n < diThis.Length; n++)
					{
						diOther = obj.GetDistribution(idsThis[n]);
						if (diOther == null || !diThis[n].EqualsTo(diOther))
							return false;
					}
				}
				else
				{
					DistributionInfo diThis = null, diOther = null;
					// Without faces, compares the first current-type entry of each list. Two nulls
					// count as equal.
					diThis = this.GetDistribution(-1);
					diOther = obj.GetDistribution(-1);
					if (diThis == null || diOther == null)
					{
						if (diThis != diOther)
							return false;
					}
					else if (!diThis.EqualsTo(diOther))
						return false;
				}

				return true;
			}
			return false;
		}

		#region IOwnedDataSerializable Members

		private const short VERSION = 1;

		public void SerializeOwnedData(SerializationWriter writer, object context)
		{
			Serialize(writer, context);
		}

		public void DeserializeOwnedData(SerializationReader reader, object context)
		{
			Deserialize(reader, context);
		}

		#endregion

		#region ISerialize Members

		/// <summary>
		/// Layout: version, count, each distribution, current type, face flag, then one FaceInfo
		/// per face record. Deserialize reads count face records back, so the two lists must be
		/// equal in length here.
		/// </summary>
		private void Serialize(SerializationWriter writer, object context)
		{
			writer.WriteOptimized(VERSION);

			writer.WriteOptimized(Count);
			int n;
			DistributionInfo di = null;
			for (n = 0; n < Count; n++)
			{
				di = (DistributionInfo)base[n];
				writer.WriteObject(di);
			}

			writer.WriteOptimized((int)m_DistributionType);
			writer.Write(m_UseFaceProfiles);

			if (m_UseFaceProfiles)
			{
				for (n = 0; n < FaceProfileInfos.Count; n++)
				{
					((FaceInfo)FaceProfileInfos[n]).SerializeOwnedData(writer, null);
				}
			}
		}

		private void Deserialize(SerializationReader reader, object context)
		{
			// The version is read past and not checked.
			reader.ReadOptimizedInt16();
			
			int count = reader.ReadOptimizedInt32();
			DistributionInfo di = null;
			int n;
			for (n = 0; n < count; n++)
			{
				di = (DistributionInfo)reader.ReadObject();
				base.Add(di);
			}
			
			m_DistributionType = (DistributionInfo.DistributionEnum)reader.ReadOptimizedInt32();
			m_UseFaceProfiles = reader.ReadBoolean();
			if (m_UseFaceProfiles)
			{
				FaceInfo fi = null;
				for (n = 0; n < count; n++)
				{
					fi = new FaceInfo(-1,Guid.Empty);
					fi.DeserializeOwnedData(reader, null);
					FaceProfileInfos.Add(fi);
				}
			}
		}

		#endregion
	}

	#endregion

}
