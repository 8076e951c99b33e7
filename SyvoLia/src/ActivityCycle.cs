/*
 * Holds the ordered list of Activity objects that makes up one cycle, together with an integer ID,
 * a GUID, a name, a list type and per-turn percentages. Whenever the ID is set from outside or
 * read back from storage, it is passed to CUniqueID.Instance.SetMinID. Lookups scan the list from
 * the front and return the first match. Binary .NET serialization wraps a compact format:
 * GetObjectData stores the output of Serialize as a byte array, and the serialization constructor
 * passes it back through Deserialize, which still reads stream versions 1 to 4.
 */
using System;	
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SimCore;

using Framework.Serialization;

namespace SyvoLia.Baseclasses {
	[Serializable]
	public partial class ActivityCycle : ISerializable, IOwnedDataSerializableAndRecreatable {
		/// <summary>
		/// This is an untyped ArrayList, and every reader casts its elements to Activity, so an
		/// element of any other type throws InvalidCastException when it is read, not when it is
		/// added.
		/// </summary>
		public ArrayList Activities = new ArrayList();
		/// <summary>
		/// Stays null until it is assigned or read from a stream of version 3 or later. Serialize
		/// writes it as it is.
		/// </summary>
		public int[] AmountPerTurnInPercent;

		/// <summary>
		/// Both constructors replace the -1. The serialization constructor keeps it only when the
		/// stream version is unknown.
		/// </summary>
		int m_ID = -1;
		public Guid GUID = Guid.NewGuid();
		public string Name = "";

		/// <summary>
		/// Some later names share earlier values: MasterAndSlaveEachHandled and ActivitySequence
		/// equal Development (0), and MasterPerformesSlavesActivity and CodedLocation equal
		/// Production (1). A stored 0 or 1 therefore cannot tell these names apart. Values are
		/// stored as int, so reordering the members changes the meaning of saved data.
		/// </summary>
		public enum ActivityListTypeEnum {
			Development,
			Production,
			Drilling,
			MiningProduction,
			PhaseRestricted,
			ParallelLevel2,
			BonusBreak,
			Normal,
			production,
			SpecificSectionsList,
			/// <summary>A load, haul and dump cycle of 001's older activity list (its activities but Spot at a constant interval).</summary>
			Load_Haul_Dump,
			MasterAndSlaveEachHandled = Development,
			MasterPerformesSlavesActivity = Production,
			ActivitySequence = Development,
			CodedLocation = Production
		}
		public ActivityListTypeEnum ActivityListType;

		/// <summary>
		/// A positive id is kept and passed to SetMinID. An id of zero or below draws a fresh one
		/// from GetID.
		/// </summary>
		public ActivityCycle(int id) {
			if (id > 0) {
				m_ID = id;
				CUniqueID.Instance.SetMinID(id);
			}
			else {
				m_ID = CUniqueID.Instance.GetID();
			}
		}

		/// <summary>
		/// A new cycle with the GUID, or a new GUID when it is empty.
		/// </summary>
		public ActivityCycle(Guid guid) : this(-1) {
			if (guid != Guid.Empty)
				GUID = guid;
		}

		#region Serialization
		/// <summary>
		/// The outer record is version 2. The whole compact stream goes into the single "gactData"
		/// entry.
		/// </summary>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			info.AddValue("ActivityCycleVersion", 2);

			//Need to do this to use the speedy version of serialization

			SerializationWriter w = new SerializationWriter();

			this.Serialize(w, null);
			info.AddValue("gactData", w.ToArray());
			w.Close();
		}

		/// <summary>
		/// Field initializers still run here, so Activities starts as an empty list and GUID as a
		/// new random value before either version branch. Version 1 fills only the activities and
		/// ID.
		/// </summary>
		protected ActivityCycle(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			int version = info.GetInt32("ActivityCycleVersion");

			switch (version) {
				case 1:
					Activities = (ArrayList)info.GetValue("Activities", typeof(ArrayList));
					m_ID = info.GetInt32("acID");
					CUniqueID.Instance.SetMinID(m_ID);
					break;
				case 2:
					//Need to do this to use the speedy version of deserialization
					byte[] activityData = (byte[])info.GetValue("gactData", typeof(byte[]));
					SerializationReader o = new SerializationReader(activityData);
					this.Deserialize(o, null);
					o.Close();
					
					break;
				default:
					throw new Exception("Version not supported for graphic activity");
			}
		}
		#endregion

		#region Internal functions
		public virtual void AddActivity(Activity act) {
			Activities.Add(act);
		}
		/// <summary>
		/// Indexes of all activities of the type (and, for user activities, the type id); null if none.
		/// </summary>
		public List<int> IndexOfAll(ActivityTypeEnum type, Guid activityTypeID) {
			List<int> ret = new List<int>();
			for (int i = 0; i < Activities.Count; i++) {
				Activity a = (Activity)Activities[i];
				// For User activities the type id must also match. For built-in types
				// activityTypeID is ignored.
				if (a.Type == type && (type != ActivityTypeEnum.User || a.ActivityTypeID == activityTypeID))
					ret.Add(i);
			}
			// Returns null rather than an empty list when nothing matches.
			return ret.Count == 0 ? null : ret;
		}
		public virtual void InsertActivity(int atIndex, Activity act) {
			Activities.Insert(atIndex, act);
		}
		/// <summary>
		/// Returns the activity at currentIndex and advances the index by one. A negative index is
		/// first clamped to 0; for example, -3 with two activities returns activity 0 and leaves
		/// the index at 1. An index at or past the end returns null and leaves the index unchanged.
		/// </summary>
		public Activity NextActivityWithoutRoundInterval(ref int currentIndex) {
			Activity act = null;
			if (Activities.Count == 0) {
				return null;
			}

			if (currentIndex < 0) {
				currentIndex = 0;
			}
			if (currentIndex >= Activities.Count) {
				return null;
			}
			act = (Activity)Activities[currentIndex++];
			return act;
		}
		/// <summary>
		/// User activities are rejected because only the overload that takes a Guid can tell user
		/// types apart.
		/// </summary>
		public Activity FindActivity(ActivityTypeEnum type) {
			if (type == ActivityTypeEnum.User) {
				throw new Exception("Use the other FIND function for user defined activities!");
			}

			for (int i = 0; i < Activities.Count; i++) {
				if (((Activity)Activities[i]).Type == type) {
					return (Activity)Activities[i];
				}
			}
			return null;
		}
		public Activity FindActivity(ActivityTypeEnum type, out int index) {
			index = -1;
			if (type == ActivityTypeEnum.User) {
				throw new Exception("Use the other FIND function for user defined activities!");
			}

			for (int i = 0; i < Activities.Count; i++) {
				if (((Activity)Activities[i]).Type == type) {
					index = i;
					return (Activity)Activities[i];
				}
			}
			return null;
		}
		/// <summary>
		/// For User the type id must match as well. Any other type behaves like the first overload,
		/// but does not throw.
		/// </summary>
		public Activity FindActivity(ActivityTypeEnum type, Guid activityTypeID) {
			for (int i = 0; i < Activities.Count; i++) {
				if (type == ActivityTypeEnum.User) {
					if ((((Activity)Activities[i]).Type == type) && (((Activity)Activities[i]).ActivityTypeID == activityTypeID)) {
						return (Activity)Activities[i];
					}
				} else {
					if (((Activity)Activities[i]).Type == type) {
						return (Activity)Activities[i];
					}
				}
			}
			return null;
		}
		public int IndexOf(Activity act) {
			return Activities.IndexOf(act);
		}
		/// <summary>
		/// Returns -1 when nothing matches. Unlike FindActivity it accepts User and returns the
		/// first user activity of any type id.
		/// </summary>
		public int FirstIndexOf(ActivityTypeEnum actType) {
			int pos = 0;
			while ((pos < Activities.Count) && (((Activity)Activities[pos]).Type != actType)) {
				pos++;
			}
			if (pos >= Activities.Count) {
				return -1;
			}
			return pos;
		}
		public void reset() {
			for (int i = 0; i < Activities.Count; i++) {
				((Activity)Activities[i]).reset();
			}
		}
		#endregion

		/// <summary>
		/// Removes the first activity whose type (and, for user activities, type id) matches, which
		/// may be a different instance from act2Remove. When nothing matches, null is passed to
		/// ArrayList.Remove, which removes nothing unless the list holds a null entry.
		/// </summary>
		public virtual void Remove(Activity act2Remove) {
			Activity act = FindActivity(act2Remove.Type, act2Remove.ActivityTypeID);
			Activities.Remove(act);
		}

		public virtual void RemoveAt(int atIndex) {
			Activities.RemoveAt(atIndex);
		}

		public void GenerateNewID() {
			m_ID = CUniqueID.Instance.GetID();
			CUniqueID.Instance.SetMinID(m_ID);
		}

		public void SetID(int newID) {
			m_ID = newID;
			CUniqueID.Instance.SetMinID(m_ID);
		}

		public int ID {
			get {
				return m_ID;
			}
		}

		public int Count {
			get {
				return Activities.Count;
			}
		}

		public Activity this[int index] {
			get {
				return (Activity)Activities[index];
			}
			set { Activities[index] = value; }
		}

		#region IOwnedDataSerializable Members

		public virtual void SerializeOwnedData(SerializationWriter writer, object context) {
			this.Serialize(writer, context);
		}

		public virtual void DeserializeOwnedData(SerializationReader reader, object context) {
			this.Deserialize(reader, context);
		}

		/// <summary>
		/// Writes the stream version first, then the count (0 for a null list), each activity
		/// through WriteObject, the ID, the list type as int, the percent array, the GUID and the
		/// name.
		/// </summary>
		void Serialize(SerializationWriter writer, object context) {
			// Stream version 4. The write order must match case 4 of Deserialize.
			writer.WriteOptimized((short)4);

			writer.WriteOptimized(this.Activities == null ? 0 : this.Activities.Count);
			if (this.Activities != null && this.Activities.Count > 0) {
				for (int i = 0; i < this.Activities.Count; i++) {
					writer.WriteObject(this.Activities[i]);
				}
			}

			writer.WriteOptimized(this.m_ID);

			writer.WriteOptimized((int)this.ActivityListType);

			writer.WriteOptimized(this.AmountPerTurnInPercent);
			writer.Write(this.GUID);
			writer.Write(this.Name);
		}

		/// <summary>
		/// Appends to Activities rather than replacing it. Version 1 reads the activities and ID,
		/// version 2 adds the list type, version 3 the percentages, and version 4 the GUID and
		/// name. Older streams keep the initializer's random GUID and empty Name, and an unknown
		/// version reads nothing.
		/// </summary>
		void Deserialize(SerializationReader reader, object context) {
			short version = reader.ReadOptimizedInt16();
			switch (version) {
				case 1: {
						int count = reader.ReadOptimizedInt32();
						for (int i = 0; i < count; i++) {
							this.Activities.Add((Activity)reader.ReadObject());
						}

						this.m_ID = reader.ReadOptimizedInt32();
					}
					break;
				case 2: {
						int count = reader.ReadOptimizedInt32();
						for (int i = 0; i < count; i++) {
							this.Activities.Add((Activity)reader.ReadObject());
						}

						this.m_ID = reader.ReadOptimizedInt32();
						this.ActivityListType = (ActivityListTypeEnum)reader.ReadOptimizedInt32();
					}
					break;
				case 3:
				case 4: {
						int count = reader.ReadOptimizedInt32();
						for (int i = 0; i < count; i++) {
							this.Activities.Add((Activity)reader.ReadObject());
						}

						this.m_ID = reader.ReadOptimizedInt32();
						this.ActivityListType = (ActivityListTypeEnum)reader.ReadOptimizedInt32();
						this.AmountPerTurnInPercent = reader.ReadOptimizedInt32Array();
						if (version == 4) {
							this.GUID = reader.ReadGuid();
							this.Name = reader.ReadString();
						}
					}
					break;
			}
			// Runs after every version, including an unknown one.
			CUniqueID.Instance.SetMinID(this.m_ID);
		}
		#endregion
	}
}
