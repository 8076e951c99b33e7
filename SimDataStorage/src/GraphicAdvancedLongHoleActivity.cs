/*
 * Extends the long-hole drilling activity with a database ID, a rod ID and a drill pattern ID, all
 * carried through custom serialization, and keeps its activity time distributions matched to the
 * defined face profiles. GetObjectData and the serialization constructor share their keys, and
 * Clone relies on that pair for a deep copy through memory. Verify adds drill-pattern and
 * drill-site checks on top of the base result. TimePerFaceProfile switches between one shared
 * distribution and one per face profile, rebuilding the list through FaceProfileListChanged; the
 * IActivity members forward to the base.
 */
using System;
using System.Collections.Generic;
using SyvoLia;
using SyvoLia.Baseclasses;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace SimDataStorage
{
    [Serializable]
    public class GraphicAdvancedLongHoleActivity : AdvancedLongHoleActivity, ISerializable, IActivity
    {
        int dbid = 0;
        /// <summary>
        /// Starts at -1 on every construction path, including deserialization, so data without a
        /// stored rod ID leaves it at -1.
        /// </summary>
        public int RodID = -1;
        /// <summary>
        /// -1 means no drill pattern. Serialization reads and writes this field directly, so only
        /// the DrillPatternID setter checks it against the defined patterns.
        /// </summary>
        int drillPatternID = -1;

        public GraphicAdvancedLongHoleActivity()
            : base()
        {
            // Takes the distribution type from the stored settings; it reaches ActivityTimes only
            // if the base constructor created that list.
            this.ActivityTimeType = (DistributionInfo.DistributionEnum)DataStorage.Instance.Settings.WorkTimeDistributionType;
            this.UseEasySettings = true;
        }

        protected GraphicAdvancedLongHoleActivity(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            this.DBID = info.GetInt32("galhDBID");
            this.drillPatternID = info.GetInt32("galhDrillPatternID");
            // The rod ID is read inside a guarded block, so data without "galhRodID" still loads
            // and RodID keeps its initial -1. DBID and the drill pattern ID have no such guard,
            // and a missing key for either makes loading throw.
            try
            {
                this.RodID = info.GetInt32("galhRodID");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Because ISerializable is listed again on this class, the serializer reaches this method;
        /// the base data is written first, then the three IDs under keys matching the constructor
        /// above.
        /// </summary>
        public new void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("galhDBID", this.DBID);
            info.AddValue("galhDrillPatternID", this.drillPatternID);
            info.AddValue("galhRodID", this.RodID);
        }

        /// <summary>
        /// Deep copy by serializing into memory and reading back, so the three IDs travel with the
        /// copy. On any exception, the message is written to the console and the result is null.
        /// </summary>
        public IActivity Clone()
        {

            GraphicAdvancedLongHoleActivity cloneObject = null;
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();

            try
            {
                bf.Serialize(ms, this);

                // Must rewind before reading, or Deserialize starts past the written data.
                ms.Position = 0;
                cloneObject = (GraphicAdvancedLongHoleActivity)bf.Deserialize(ms);

                ms.Close();
            }
            catch (Exception ex)
            {
                if (ms != null && ms.CanRead) ms.Close();
                Console.WriteLine(ex.Message);
            }
            return cloneObject;
        }

        /// <summary>
        /// Only acts in per-face mode. Entries whose profile ID is no longer in the list are
        /// removed first, then each profile without an entry gets a new distribution of the list's
        /// current type; profiles already present keep their values.
        /// </summary>
        public virtual void FaceProfileListChanged(GraphicFaceProfileList list)
        {
            if (this.TimePerFaceProfile)
            {
                GraphicFaceProfile profile = null;
                if (this.ActivityTimes != null)
                {
                    // Removing entries from ActivityTimes leaves this array's length unchanged, so
                    // the loop over it stays in bounds.
                    int[] profileids = this.ActivityTimes.GetFaceProfiles();
                    int index = 0;
                    if (profileids != null)
                    {
                        for (int i = 0; i < profileids.Length; i++)
                        {
                            if ((profile = (GraphicFaceProfile)list.FindProfile(profileids[i], out index)) == null)
                            {
                                this.ActivityTimes.Remove4Face(profileids[i]);
                            }
                        }
                    }
                }
                // The list is created only when there are profiles to add; with an empty profile
                // list and no times, the loop below is skipped.
                if (list.Count > 0 && this.ActivityTimes == null) this.ActivityTimes = new DistributionInfoList();
                for (int i = 0; i < list.Count; i++)
                {
                    profile = list[i];
                    if (!this.ActivityTimes.FaceProfileExist(profile.ID))
                    {
                        DistributionInfo.DistributionEnum distType = this.ActivityTimes.DistributionType;
                        GraphicDistributionInfo gdistro = new GraphicDistributionInfo(distType);
                        this.ActivityTimes.Add(profile.ID, profile.GUID, gdistro);
                    }
                }
            }
        }


        /// <summary>
        /// Starts from the base verification and, only if that passes, appends messages for a
        /// missing drill pattern and for a drill site shorter than the burden. The result is true
        /// exactly when Error ends up empty, so any text from the base also yields false.
        /// </summary>
        public override bool Verify(out string Error)
        {
            Error = "";
            bool result = base.Verify(out Error);
            
            if (result)
            {
                // A negative value means no drill pattern; the DrillPatternID setter stores every
                // negative value as -1.
                if (this.drillPatternID < 0)
                    Error += string.Format("No drill pattern is assigned to the activity {0}!\n", this.ActivityName);

                // A LengthPerDrillsite of 0 or less skips this check. Example: length 3 with
                // burden 4 adds the message; length 0 or length 5 does not.
                if (this.LengthPerDrillsite > 0 && this.LengthPerDrillsite < this.Burden)
                    Error += "Drill site length is less than burden length for long hole drilling activity!\n";
            }

            if (Error=="") return true;
            return false;
        }

        #region properties

        public int DBID
        {
            get { return this.dbid; }
            set { this.dbid = value; }
        }

        public new virtual DistributionInfo.DistributionEnum ActivityTimeType
        {
            get
            {
                return ActivityTimes.DistributionType;
            }
            // Without a list, the value is dropped rather than kept for later.
            set
            {
                if (ActivityTimes != null)
                {
                    ActivityTimes.SetDistributionType(value);
                }
            }
        }

        public new virtual int ActivityLevel
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// A non-negative ID must exist in DataStorage's defined drill patterns, or the setter
        /// throws before anything is stored. Any negative value is stored as -1; for example,
        /// assigning -5 stores -1.
        /// </summary>
        public int DrillPatternID
        {
            get { return this.drillPatternID; }
            set
            {
                if (value >= 0)
                {
                    if (DataStorage.Instance.DefinedDrillPatterns.FindDrillPattern(value) == null)
                        throw new Exception(string.Format("The drill pattern with ID {0} is not found for advanced cable bolt drilling!", value));
                }
                else
                {
                    value = -1;
                }

                this.drillPatternID = value;
            }
        }

        /// <summary>
        /// True also when ActivityTimes is null, so an activity with no times counts as per-face.
        /// </summary>
        public new bool TimePerFaceProfile
        {
            get
            {
                if (ActivityTimes == null || ActivityTimes.UseFaceProfiles)
                {
                    return true;
                }
                return false;

            }
            set
            {
                // Assigning the current mode keeps the existing times.
                if (value != TimePerFaceProfile)
                {
                    DistributionInfoList oldTimes = ActivityTimes;
                    if (ActivityTimes != null)
                    {
                        // The old list object is emptied in place, so anything else still
                        // referencing it sees no entries.
                        ActivityTimes.Clear();
                    }
                    if (value == false)
                    {
                        ActivityTimes = new DistributionInfoList(false);
                        // The new list takes the type of the previous list, if there was one.
                        if (oldTimes != null) ActivityTimeType = oldTimes.DistributionType;
                        GraphicDistributionInfo di = new GraphicDistributionInfo(ActivityTimeType);
                        ActivityTimes.Add(di);
                    }
                    else
                    {
                        // The new list is filled from DataStorage's defined face profiles only if
                        // it reports UseFaceProfiles, since FaceProfileListChanged tests
                        // TimePerFaceProfile first.
                        ActivityTimes = new DistributionInfoList();
                        this.FaceProfileListChanged(DataStorage.Instance.DefinedFaceProfiles);
                    }
                }
            }
        }

        public bool IsSlaveVehiclesNeeded
        {
            get { return false; }
        }

        /// <summary>
        /// These pass-through members store nothing of their own; they only hide the base members
        /// for code typed as this class.
        /// </summary>
        public new bool PerformAtMaster
        {
            get { return base.PerformAtMaster; }
            set { base.PerformAtMaster = value; }
        }
        public new bool CanRunInParallel
        {
            get
            {
                return base.CanRunInParallel;
            }
            set
            {
                base.CanRunInParallel = value;
            }
        }

        public new int Value
        {
            get { return base.Value; }
            set { base.Value = value; }
        }

        public new ActivityTypeEnum Type
        {
            get { return base.Type; }
        }

        /// <summary>
        /// Applies each profile's Active flag to the ActivityTimes entry with the same ID; with a
        /// null ActivityTimes the loop changes nothing.
        /// </summary>
        public void SetActiveFaceProfiles(GraphicFaceProfileList activeFaceStates)
        {
            for (int i = 0; i < activeFaceStates.Count; i++)
            {
                if (this.ActivityTimes != null)
                    this.ActivityTimes.SetActiveState(activeFaceStates[i].ID, activeFaceStates[i].Active);
            }
        }

        #endregion

        #region IActivity Members

        /// <summary>
        /// The getter returns null and the setter ignores its value.
        /// </summary>
        public int[] AmountPerTurnInPercent
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// The explicit IActivity members forward every get and set to the base activity, so the
        /// interface view and the base class share one state.
        /// </summary>
        string IActivity.ActivityName
        {
            get
            {
                return base.ActivityName;
            }
            set
            {
                base.ActivityName = value;
            }
        }

        Guid IActivity.ActivityTypeID
        {
            get { return base.ActivityTypeID; }
        }

        /// <summary>
        /// The same list that FaceProfileListChanged edits and TimePerFaceProfile replaces.
        /// </summary>
        DistributionInfoList IActivity.ActivityTimes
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

        DistributionInfoList IActivity.ActivityTimesForProduction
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
            get
            {
                return base.VehicleNeeded;
            }
            set
            {
                base.VehicleNeeded = value;
            }
        }

        bool IActivity.UseActivityTime
        {
            get
            {
                return base.UseActivityTime;
            }
            set
            {
                base.UseActivityTime = value;
            }
        }

        double IActivity.DrillLengthWithoutVehicle
        {
            get
            {
                return base.DrillLengthWithoutVehicle;
            }
            set
            {
                base.DrillLengthWithoutVehicle = value;
            }
        }

        Activity.ActivityTimeTypeEnum IActivity.ActivityTimePerDistance
        {
            get
            {
                return base.ActivityTimePerDistance;
            }
            set
            {
                base.ActivityTimePerDistance = value;
            }
        }

        int IActivity.Interval
        {
            get
            {
                return base.Interval;
            }
            set
            {
                base.Interval = value;
            }
        }

        double IActivity.ExtraTime
        {
            get
            {
                return base.ExtraTime;
            }
            set
            {
                base.ExtraTime = value;
            }
        }

        bool IActivity.ExtraSetting
        {
            get
            {
                return base.ExtraSetting;
            }
            set
            {
                base.ExtraSetting = value;
            }
        }

        LoadingTransportInfoList IActivity.LTInfo
        {
            get
            {
                return base.LTInfo;
            }
            set
            {
                base.LTInfo = value;
            }
        }

        List<Guid> IActivity.AllowedPerformerIDs
        {
            get
            {
                return base.AllowedPerformerIDs;
            }
            set
            {
                base.AllowedPerformerIDs = value;
            }
        }

        bool IActivity.TransportDestinationMustExist
        {
            get
            {
                return base.TransportDestinationMustExist;
            }
            set
            {
                base.TransportDestinationMustExist = value;
            }
        }

        Activity.IntervalTypeEnum IActivity.IntervalType
        {
            get
            {
                return base.IntervalType;
            }
            set
            {
                base.IntervalType = value;
            }
        }

        int IActivity.Chans2PerformActivity
        {
            get
            {
                return base.Chans2PerformActivity;
            }
            set
            {
                base.Chans2PerformActivity = value;
            }
        }

        bool IActivity.AlwaysDoUndoneLength
        {
            get
            {
                return base.AlwaysDoUndoneLength;
            }
            set
            {
                base.AlwaysDoUndoneLength = value;
            }
        }

        /// <summary>
        /// Read-only through IActivity.
        /// </summary>
        int IActivity.Phases
        {
            get { return base.Phases; }
        }

        /// <summary>
        /// Both vehicle checks hand soil and rock type to the base unchanged; IsSlaveVehiclesNeeded
        /// is a separate constant.
        /// </summary>
        bool IActivity.GetIfMasterVehiclesAreNeeded(int soiltype, RockTypeEnum rocktype)
        {
            return base.GetIfMasterVehiclesAreNeeded(soiltype, rocktype);
        }

        bool IActivity.GetIfSlaveVehiclesAreNeeded(int soiltype, RockTypeEnum rocktype)
        {
            return base.GetIfSlaveVehiclesAreNeeded(soiltype, rocktype);
        }


        #endregion
    }
}
