/*
 * Wraps the base advanced cable bolt activity for the graphic data store, adding a database id and
 * the id of an assigned drill pattern, both written to the serialization stream. DrillPatternID
 * checks new values against DataStorage.Instance.DefinedDrillPatterns. Verify reports a missing
 * pattern, or a drill site shorter than the pattern interval. Clone makes a deep copy through a
 * binary round trip. TimePerFaceProfile, FaceProfileListChanged and SetActiveFaceProfiles keep the
 * inherited ActivityTimes list in step with the defined face profiles, and the IActivity members
 * forward to the base class.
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
	public class GraphicAdvancedCableBoltActivity : AdvancedCableBoltActivity, ISerializable, IActivity
	{
		private int dbid = 0;
		/// <summary>
		/// Id of the assigned drill pattern, where -1 means none; the DrillPatternID setter stores
		/// any negative value as -1.
		/// </summary>
		private int drillPatternID = -1;
		public GraphicAdvancedCableBoltActivity()
		{
			// This has effect only if ActivityTimes already exists, since the setter skips a null
			// list.
			this.ActivityTimeType = (SyvoLia.Baseclasses.DistributionInfo.DistributionEnum)DataStorage.Instance.Settings.WorkTimeDistributionType;
			this.UseEasySettings = true;
		}

		/// <summary>
		/// Both keys are read without a version check, and SerializationInfo.GetInt32 throws if
		/// either is absent. The pattern id goes straight into the field, so it is not checked
		/// against the defined drill patterns on load.
		/// </summary>
		protected GraphicAdvancedCableBoltActivity(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			DBID = info.GetInt32("gacbDBID");
			this.drillPatternID = info.GetInt32("gacbDrillPatternID");
		}

		/// <summary>
		/// Stores the base fields first, then the two values the protected constructor reads back;
		/// since the class lists ISerializable again, the formatter calls this method.
		/// </summary>
		public new void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("gacbDBID", DBID);
			info.AddValue("gacbDrillPatternID", this.drillPatternID);
		}

		/// <summary>
		/// Deep copy through a serialize and deserialize round trip in memory; a failure is written
		/// to the console and null is returned.
		/// </summary>
		public IActivity Clone()
		{
			GraphicAdvancedCableBoltActivity activity = null;
			MemoryStream memStream = new MemoryStream();
			BinaryFormatter binaryFmt = new BinaryFormatter();

			try
			{
				binaryFmt.Serialize(memStream, this);
				memStream.Position = 0;
				activity = (GraphicAdvancedCableBoltActivity)binaryFmt.Deserialize(memStream);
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
		/// Only when times are per face profile, this removes entries for profile ids missing from
		/// the list. It also adds one entry, with the list's current distribution type, for each
		/// profile lacking one.
		/// </summary>
		public virtual void FaceProfileListChanged(GraphicFaceProfileList list)
		{
			if(this.TimePerFaceProfile == true)
			{
				GraphicFaceProfile gfs;
				//delete not existing faceStates in activity times TouchTimers
				if(ActivityTimes != null)
				{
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
				// Existing entries are left alone, so a profile present before and after keeps its
				// times.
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
		/// The result comes from whether Error is empty rather than from res, so any message
		/// appended by the base checks or below makes it false.
		/// </summary>
		public override bool Verify(out string Error)
		{
			Error = "";
			bool res = base.Verify(out Error);
			if(res)
			{
				//check if a drill pattern is defined
				if(this.drillPatternID < 0)
				{
					// An id of -1 means no pattern was assigned or a negative value was given to
					// DrillPatternID.
					Error = Error + String.Format("No drill pattern is assigned to the activity {0}!\n", this.ActivityName);
				}

				//if the default advance distance is too short
				if(this.LengthPerDrillsite > 0 && this.LengthPerDrillsite < this.RepeatPatternDistance)
				{
					// A zero or negative LengthPerDrillsite skips this check; 10 against a
					// RepeatPatternDistance of 12 adds this message.
					Error = Error + "Drill site length is less than pattern interval for cable bolt activity!\n";
				}
			}
			if(Error == "")
				return true;
			else
				return false;
		}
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
		/// A non-negative id must name a pattern in DataStorage.Instance.DefinedDrillPatterns, or
		/// the setter throws and the old id is kept. Any negative value is stored as -1, so -5
		/// becomes -1.
		/// </summary>
		public int DrillPatternID
		{
			get
			{
				return drillPatternID;
			}
			set
			{
				if(value >= 0)
				{
					// check if a drill pattern exists for this ID
					if(DataStorage.Instance.DefinedDrillPatterns.FindDrillPattern(value) == null)
						throw new Exception(String.Format("The drill pattern with ID {0} is not found for advanced cable bolt drilling!", value));
				}
				else
					value = -1;
				drillPatternID = value;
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
					// The old type is read before Clear through ActivityTimeType, which needs the
					// list to exist; with no list the default is never used.
					SyvoLia.Baseclasses.DistributionInfo.DistributionEnum oldType = hadTimes ? this.ActivityTimeType : default(SyvoLia.Baseclasses.DistributionInfo.DistributionEnum);
					//empty the respective list
					if(this.ActivityTimes != null)
						this.ActivityTimes.Clear();
					if(value == false)
					{
						// Keeps the type of the previous list, so the entry starts with the
						// configured type.
						this.ActivityTimes = new DistributionInfoList(false);	// distribution type undefined, it is set below!
						// The type goes onto the new list first because the entry below reads it
						// back through ActivityTimeType. With no earlier list, the entry takes
						// whatever type the new list starts with.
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
