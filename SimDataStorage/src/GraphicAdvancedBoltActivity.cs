/*
 * Wraps the base advanced bolt activity for the graphic data store. It adds a database id, and a
 * bolt material Guid kept in step with the inherited BoltID. It also adds a binary deep copy,
 * checks against the defined materials, and upkeep of the per-face-profile time list.
 * Deserialization rebuilds the Guid by looking BoltID up in DataStorage.Instance.DefinedMaterials,
 * so those materials should be loaded first or the Guid stays empty. TimePerFaceProfile,
 * FaceProfileListChanged and SetActiveFaceProfiles all act on the inherited ActivityTimes list,
 * and the IActivity members at the end forward straight to the base class.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
	/// <summary>
	/// Because the class lists ISerializable again, the formatter calls this class's own
	/// GetObjectData and rebuilds instances through the protected constructor taking
	/// SerializationInfo and StreamingContext.
	/// </summary>
	[Serializable]
	public class GraphicAdvancedBoltActivity : AdvancedBoltActivity, ISerializable, IActivity
	{
		/// <summary>
		/// Row id of this activity in the database, stored in the stream under gabDBID and reached
		/// only through the DBID property declared below.
		/// </summary>
		private int dbid = 0;
		//helper variable to have ReferenceID that is pointing to the same hole as BoltID!
		//this variable is saved into db, while BoltID is not saved, except the reference is deleted
		private Guid boltGuid = System.Guid.Empty;

		public GraphicAdvancedBoltActivity()
		{
			// This has effect only if ActivityTimes already exists, since the ActivityTimeType
			// setter skips a null list.
			this.ActivityTimeType = (SyvoLia.Baseclasses.DistributionInfo.DistributionEnum)DataStorage.Instance.Settings.WorkTimeDistributionType;
			this.UseEasySettings = true;
		}

		/// <summary>
		/// The version tag is read first, and a stream without gabVer is treated as version 0.
		/// </summary>
		protected GraphicAdvancedBoltActivity(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			int ver = 0;
			try
			{
				ver = info.GetInt32("gabVer");
			}
			catch {} // it might not exist

			// Versions 0 and 1 are read the same way; any other tag throws, so a stream written
			// with a higher tag cannot be loaded by this constructor.
			switch(ver)
			{
				case 0:
					DBID = info.GetInt32("gabDBID");
					// find bolt guid
					if(BoltID >= 0)
					{
						// BoltID has already been restored by the base constructor; a negative id
						// means no bolt, and an id not found among the defined materials leaves
						// boltGuid as Guid.Empty.
						GraphicMaterialInfo mi = DataStorage.Instance.DefinedMaterials.FindMaterial(BoltID);
						if(mi != null)
							this.boltGuid = mi.GUID;
					}
					break;
				case 1:
					DBID = info.GetInt32("gabDBID");
					// find bolt guid
					if(BoltID >= 0)
					{
						// Same lookup as for version 0.
						GraphicMaterialInfo mi = DataStorage.Instance.DefinedMaterials.FindMaterial(BoltID);
						if(mi != null)
							this.boltGuid = mi.GUID;
					}
					break;
				default:
					throw new Exception(String.Format("Version {0} is not supported in GraphicAdvancedBoltActivity class!", ver));
			}
		}

		/// <summary>
		/// Stores the base fields first, then the version tag and DBID; the tag written is 1, which
		/// the constructor above accepts.
		/// </summary>
		public new void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("gabVer", 1);
			info.AddValue("gabDBID", DBID);
		}

		/// <summary>
		/// Makes a deep copy by serializing this object into memory and reading it back, so the
		/// copy passes through GetObjectData and the protected constructor, including the
		/// BoltID-to-Guid lookup. On any failure the message goes to the console and null is
		/// returned, so callers must check the result.
		/// </summary>
		public IActivity Clone()
		{
			GraphicAdvancedBoltActivity activity = null;
			MemoryStream memStream = new MemoryStream();
			BinaryFormatter binaryFmt = new BinaryFormatter();

			try
			{
				binaryFmt.Serialize(memStream, this);
				// Rewinds so deserialization starts at the first byte just written.
				memStream.Position = 0;
				activity = (GraphicAdvancedBoltActivity)binaryFmt.Deserialize(memStream);
				memStream.Close();
			}
			catch(Exception exception)
			{
				if(memStream != null)
					if(memStream.CanRead)
						memStream.Close();
				Console.WriteLine(exception.Message);
			}
			
			return activity;
		}

		/// <summary>
		/// When times are kept per face profile, ActivityTimes is brought in line with the given
		/// list. Entries whose profile id is no longer in the list are removed, and each profile
		/// without an entry gets a new one using the list's current distribution type. For example,
		/// entries for ids 1 and 2 against a list holding 2 and 3 keep 2, drop 1 and add 3.
		/// Otherwise the method does nothing.
		/// </summary>
		public virtual void FaceProfileListChanged(GraphicFaceProfileList list)
		{
			if(this.TimePerFaceProfile == true)
			{
				GraphicFaceProfile gfs;
				//delete not existing faceStates in activity times TouchTimers
				if(ActivityTimes != null)
				{
					// The ids are taken as an array up front, so removing entries inside the loop
					// does not change what is iterated.
					int[] ids = ActivityTimes.GetFaceProfiles();//these are faceProfile ids!
					int index = 0;
					if(ids != null)
					{
						for(int i=0; i<ids.Length; i++)
						{
							if(list.FindProfile(ids[i], out index) == null)
								ActivityTimes.Remove4Face(ids[i]);
						}
					}
				}
				//add new faceStates to activity times TouchTimers that don't have one now				
				if(list.Count > 0 && ActivityTimes == null)
					ActivityTimes = new DistributionInfoList();
				// ActivityTimes cannot be null here when the list has entries, because of the step
				// just above.
				for(int j = 0; j < list.Count; j++)
				{
					gfs = list[j];
					if(ActivityTimes.FaceProfileExist(gfs.ID) == false)
					{
						SyvoLia.Baseclasses.DistributionInfo.DistributionEnum type = ActivityTimes.DistributionType;
						GraphicDistributionInfo info = new GraphicDistributionInfo(type);
						//no setting of mode can be done here, because then also load active must be set up!
						ActivityTimes.Add(gfs.ID, gfs.GUID, info);
					}
				}
			}
		}

		#region Properties for Interface
		
		/// <summary>
		/// Runs the base checks first and adds the material checks only if they pass. The drill bit
		/// and bolt are looked up by id in DataStorage and cast to their graphic material types.
		/// Each message ends in a newline, so several failures are reported together.
		/// </summary>
		public override bool Verify(out string Error)
		{
			Error = "";
			bool res = base.Verify(out Error);
			if(res)
			{
				//check if some materials are defined
				GraphicDrillMaterialInfo drillinfo = (GraphicDrillMaterialInfo)DataStorage.Instance.DefinedMaterials.FindMaterial(this.DrillbitID);
				GraphicBoltMaterialInfo boltinfo = (GraphicBoltMaterialInfo)DataStorage.Instance.DefinedMaterials.FindMaterial(this.BoltID);

				//if the bolt diameter is greater or equal to the drill bit diameter
				if(boltinfo.Diameter >= drillinfo.Diameter)
				{
					// Equal diameters also fail, so a 25 bolt with a 25 drill bit gives this
					// message.
					Error = Error + "Bolt diameter is greater or equal than drill bit diameter!\n";
					res = false;
				}

				//if the default advance distance is too short
				if(this.DefaultAdvanceDistance > 0 && this.DefaultAdvanceDistance < this.RoundLength)
				{
					// A zero or negative DefaultAdvanceDistance skips this check; 3 against a
					// RoundLength of 4 fails, while 0 against 4 passes.
					Error = Error + "Drill site length is less than round length for bolt activity!\n";
					res = false;
				}
			}
			return res;
		}
		/// <summary>
		/// Hides the base DBID with new, so code holding the object through a base-typed reference
		/// reads the base member and not this dbid field.
		/// </summary>
		public new int DBID
		{
			get
			{
				return dbid;
			}
			set
			{
				dbid = value;
			}
		}
		/// <summary>
		/// Maps to the distribution type of ActivityTimes; the setter is ignored while the list is
		/// null, but the getter needs the list to exist.
		/// </summary>
		virtual public SyvoLia.Baseclasses.DistributionInfo.DistributionEnum ActivityTimeType
		{
			get
			{
				return this.ActivityTimes.DistributionType;
			}
			set
			{
				if(this.ActivityTimes != null)
					this.ActivityTimes.SetDistributionType(value);
			}
		}
		public virtual int ActivityLevel
		{
			get
			{
				return 1;
			}
		}
		/// <summary>
		/// True when there is no time list yet or the list keeps times per face profile. Setting
		/// the current value does nothing; a change clears the old list and replaces it.
		/// </summary>
		public bool TimePerFaceProfile
		{
			get
			{
				if(this.ActivityTimes == null || this.ActivityTimes.UseFaceProfiles == true)
					return true;
				return false;
			}
			set
			{
				if(value != this.TimePerFaceProfile)
				{
					//empty the respective list
					if(this.ActivityTimes != null)
						this.ActivityTimes.Clear();
					if(value == false)
					{
						// Keeps the type of the previous list, if there was one.
						DistributionInfoList oldTimes = this.ActivityTimes;
						this.ActivityTimes = new DistributionInfoList(false);	// distribution type undefined, it is set below!
						// With no earlier list, ActivityTimeType reads the type back from the new
						// list just assigned.
						GraphicDistributionInfo info = new GraphicDistributionInfo(oldTimes != null ? oldTimes.DistributionType : this.ActivityTimeType);
						this.ActivityTimes.Add(info);
					}
					else
					{
						//create a list instance
						this.ActivityTimes = new DistributionInfoList();
						// Fills the new list with one entry per face profile defined in
						// DataStorage, using the same upkeep as when the profile list changes.
						this.FaceProfileListChanged(DataStorage.Instance.DefinedFaceProfiles);
					}
				}
			}
		}
		/// <summary>
		/// Setting the Guid also updates the inherited BoltID. Guid.Empty sets BoltID to -1, and
		/// any other value sets it to the ID of the matching defined material.
		/// </summary>
		public Guid BoltGuid
		{
			get
			{
				return this.boltGuid;
			}
			set
			{
				this.boltGuid = value;
				// update referenced id index value
				if(value == System.Guid.Empty)
					this.BoltID = -1;
				else
					this.BoltID = DataStorage.Instance.DefinedMaterials.FindMaterial(value).ID;
			}
		}
		/// <summary>
		/// Always false for this activity.
		/// </summary>
		public bool IsSlaveVehiclesNeeded
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// This and the members that follow are re-declared with new and forward to the base
		/// members unchanged.
		/// </summary>
		public new bool PerformAtMaster 
		{
			get {
				return base.PerformAtMaster;
			}
			set {
				base.PerformAtMaster = value;
			}
		}

		public new bool CanRunInParallel 
		{
			get {
				return base.CanRunInParallel;
			}
			set {
				base.CanRunInParallel = value;
			}
		}
		public new int Value 
		{
			get {
				return base.Value;
			}
			set {
				base.Value = value;
			}
		}
		public new SyvoLia.Baseclasses.ActivityTypeEnum Type 
		{
			get
			{
				return base.Type;
			}
		}
		/// <summary>
		/// Copies the Active flag of each given profile onto the time entry with the same id;
		/// nothing happens while ActivityTimes is null.
		/// </summary>
		public void SetActiveFaceProfiles(GraphicFaceProfileList activeFaceStates)
		{
			for(int i = 0; i < activeFaceStates.Count; i++)
			{
				if(ActivityTimes != null)
					ActivityTimes.SetActiveState(activeFaceStates[i].ID,
						activeFaceStates[i].Active);
			}
		}

		/// <summary>
		/// The getter always returns null and the setter discards the value.
		/// </summary>
		public int[] AmountPerTurnInPercent 
		{
			get { return null; }
			set { }
		}
		#endregion

		#region IActivity Members

		/// <summary>
		/// Explicit IActivity members, reachable only through an IActivity reference, each
		/// forwarding to the matching base member.
		/// </summary>
		string IActivity.ActivityName 
		{
			get { return base.ActivityName; }
			set { base.ActivityName = value; }
		}

		Guid IActivity.ActivityTypeID 
		{
			get { return base.ActivityTypeID; }
		}

		SyvoLia.Baseclasses.DistributionInfoList IActivity.ActivityTimes 
		{
			get 
			{
				return base.ActivityTimes;
			}
			set 
			{
				base.ActivityTimes = value;
			}
		}

		SyvoLia.Baseclasses.DistributionInfoList IActivity.ActivityTimesForProduction 
		{
			get 
			{
				return base.ActivityTimesForProduction;
			}
			set 
			{
				base.ActivityTimesForProduction = value;
			}
		}

		bool IActivity.VehicleNeeded 
		{
			get { return base.VehicleNeeded; }
			set { base.VehicleNeeded = value; }
		}
		bool IActivity.UseActivityTime 
		{
			get { return base.UseActivityTime; }
			set { base.UseActivityTime = value; }
		}
		double IActivity.DrillLengthWithoutVehicle 
		{
			get { return base.DrillLengthWithoutVehicle; }
			set { base.DrillLengthWithoutVehicle = value; }
		}

		SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum IActivity.ActivityTimePerDistance 
		{
			get { return base.ActivityTimePerDistance; }
			set { base.ActivityTimePerDistance = value; }
		}

		int IActivity.Interval 
		{
			get { return base.Interval; }
			set { base.Interval = value; }
		}

		double IActivity.ExtraTime 
		{
			get { return base.ExtraTime; }
			set { base.ExtraTime = value; }
		}

		bool IActivity.ExtraSetting 
		{
			get { return base.ExtraSetting; }
			set { base.ExtraSetting = value; }
		}

		SyvoLia.Baseclasses.LoadingTransportInfoList IActivity.LTInfo 
		{
			get { return base.LTInfo; }
			set { base.LTInfo = value; }
		}

		List<Guid> IActivity.AllowedPerformerIDs 
		{
			get { return base.AllowedPerformerIDs; }
			set { base.AllowedPerformerIDs = value; }
		}

		bool IActivity.TransportDestinationMustExist 
		{
			get { return base.TransportDestinationMustExist; }
			set { base.TransportDestinationMustExist = value; }
		}

		SyvoLia.Baseclasses.Activity.IntervalTypeEnum IActivity.IntervalType 
		{
			get { return base.IntervalType; }
			set { base.IntervalType = value; }
		}

		int IActivity.Chans2PerformActivity 
		{
			get { return base.Chans2PerformActivity; }
			set { base.Chans2PerformActivity = value; }
		}

		bool IActivity.AlwaysDoUndoneLength 
		{
			get { return base.AlwaysDoUndoneLength; }
			set { base.AlwaysDoUndoneLength = value; }
		}

		int IActivity.Phases 
		{
			get { return base.Phases; }
		}

		bool IActivity.GetIfMasterVehiclesAreNeeded(int phase, SyvoLia.Baseclasses.RockTypeEnum rockType)
		{
			return base.GetIfMasterVehiclesAreNeeded(phase, rockType);
		}

		bool IActivity.GetIfSlaveVehiclesAreNeeded(int phase, SyvoLia.Baseclasses.RockTypeEnum rockType)
		{
			return base.GetIfSlaveVehiclesAreNeeded(phase, rockType);
		}

		#endregion
	}
}
