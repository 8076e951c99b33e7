/*
 * Wraps the base advanced drill activity for the graphic data store, adding only a database id
 * that is written to and read from the serialization stream under gadDBID. Clone makes a deep copy
 * through a binary round trip in memory. TimePerFaceProfile switches the inherited ActivityTimes
 * list between one shared entry and one entry per face profile. FaceProfileListChanged and
 * SetActiveFaceProfiles keep the per-profile entries in step with the profiles defined in
 * DataStorage. The IActivity members at the end forward straight to the base class.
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
	[Serializable]
	public class GraphicAdvancedDrillActivity : AdvancedDrillActivity, ISerializable, IActivity
	{
		/// <summary>
		/// Row id of this activity in the database, reached through the DBID property declared
		/// below.
		/// </summary>
		private int dbid = 0;
		public GraphicAdvancedDrillActivity()
		{
			// This has effect only if ActivityTimes already exists, since the setter skips a null
			// list.
			this.ActivityTimeType = (SyvoLia.Baseclasses.DistributionInfo.DistributionEnum)DataStorage.Instance.Settings.WorkTimeDistributionType;
			this.UseEasySettings = true;
		}

		/// <summary>
		/// Reads gadDBID without a version check; SerializationInfo.GetInt32 throws if the key is
		/// absent.
		/// </summary>
		protected GraphicAdvancedDrillActivity(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			DBID = info.GetInt32("gadDBID");
		}

		/// <summary>
		/// Stores the base fields first, then DBID; since the class lists ISerializable again, the
		/// formatter calls this method.
		/// </summary>
		public new void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("gadDBID", DBID);
		}

		/// <summary>
		/// Deep copy through a serialize and deserialize round trip; a failure is written to the
		/// console and null is returned, so callers must check the result.
		/// </summary>
		public IActivity Clone()
		{
			GraphicAdvancedDrillActivity activity = null;
			MemoryStream memStream = new MemoryStream();
			BinaryFormatter binaryFmt = new BinaryFormatter();

			try
			{
				binaryFmt.Serialize(memStream, this);
				// Rewinds so deserialization starts at the first byte just written.
				memStream.Position = 0;
				activity = (GraphicAdvancedDrillActivity)binaryFmt.Deserialize(memStream);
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
		/// Only when times are per face profile, this drops entries whose profile id is missing
		/// from the list and adds one entry per new profile with the list's current distribution
		/// type. For example, entries for ids 4 and 5 against a list holding only 5 drop 4 and keep
		/// 5.
		/// </summary>
		public virtual void FaceProfileListChanged(GraphicFaceProfileList list)
		{
			if(this.TimePerFaceProfile == true)
			{
				GraphicFaceProfile gfs;
				//delete not existing faceStates in activity times TouchTimers
				if(ActivityTimes != null)
				{
					// The ids are copied to an array first, so removing entries in the loop does
					// not change what is iterated.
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
		/// Hides the base DBID with new; a base-typed reference reads the base member instead of
		/// this dbid field.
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
		/// The setter is ignored while ActivityTimes is null, but the getter needs the list to
		/// exist.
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
		/// True when there is no time list or the list keeps times per face profile; setting the
		/// current value does nothing.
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
					bool hadTimes = this.ActivityTimes != null;
					// Read before Clear through ActivityTimeType, which needs the list to exist;
					// with no list the default is never used.
					SyvoLia.Baseclasses.DistributionInfo.DistributionEnum oldType = hadTimes ? this.ActivityTimeType : default(SyvoLia.Baseclasses.DistributionInfo.DistributionEnum);
					//empty the respective list
					if(this.ActivityTimes != null)
						this.ActivityTimes.Clear();
					if(value == false)
					{
						// Uses ActivityTimeType, which reads the type from the new list. The
						// previous type is set on the new list first, so the info keeps it.
						this.ActivityTimes = new DistributionInfoList(false);	// distribution type undefined, it is set below!
						// Skipped when there was no earlier list, so the entry then takes the type
						// the new list starts with.
						if(hadTimes)
							this.ActivityTimeType = oldType;
						GraphicDistributionInfo info = new GraphicDistributionInfo(this.ActivityTimeType);
						this.ActivityTimes.Add(info);
					}
					else
					{
						//create a list instance
						this.ActivityTimes = new DistributionInfoList();
						// Populates the new list from the face profiles defined in DataStorage.
						this.FaceProfileListChanged(DataStorage.Instance.DefinedFaceProfiles);
					}
				}
			}
		}
		public bool IsSlaveVehiclesNeeded
		{
			get
			{
				return false;
			}
		}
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
		/// Copies each given profile's Active flag onto the time entry with the same id; nothing
		/// happens while ActivityTimes is null.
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
