/*
 * Extends the grouting activity with a database ID carried through custom serialization, and keeps
 * its activity time distributions matched to the defined face profiles. GetObjectData and the
 * serialization constructor use the same key, and Clone relies on that pair to copy through
 * memory. In per-face mode, FaceProfileListChanged drops entries for profiles that are gone and
 * adds one for each new profile; the TimePerFaceProfile setter rebuilds the list and calls it. The
 * explicit IActivity members forward to the base activity.
 */
using System;
using System.Collections.Generic;
using SyvoLia;
using SyvoLia.Baseclasses;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace SimDataStorage
{
    /// <summary>
    /// Used only for graphical representations of activities within the MiningControl.
    /// Contains all info needed for an activity and some more.
    /// </summary>
    [Serializable]
    public class GraphicAdvancedGroutingActivity : AdvancedGroutingActivity, ISerializable, IActivity
    {

        /// <summary>
        /// Backing field for DBID; stays 0 until assigned or read back from serialized data.
        /// </summary>
        int dbid = 0;

        public GraphicAdvancedGroutingActivity()
            : base()
        {
            // The setting is cast to the distribution enum, and the ActivityTimeType setter
            // applies it only if the base constructor has already created ActivityTimes.
            this.ActivityTimeType = (DistributionInfo.DistributionEnum)DataStorage.Instance.Settings.WorkTimeDistributionType;
            this.UseEasySettings = true;
        }

        protected GraphicAdvancedGroutingActivity(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Reads the key that GetObjectData writes; data without "gagDBID" makes GetInt32
            // throw, so the whole object fails to load.
            this.DBID = info.GetInt32("gagDBID");
        }

        /// <summary>
        /// Listing ISerializable again on this class maps the interface to this method, so the
        /// serializer calls it instead of the base version.
        /// </summary>
        public new void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("gagDBID", this.DBID);
        }

        /// <summary>
        /// Deep copy by a binary round trip through a memory stream, so every serialized field,
        /// DBID included, comes back as new objects. If either step throws, the message goes to the
        /// console and null is returned, so callers must check the result.
        /// </summary>
        public IActivity Clone()
        {

            GraphicAdvancedGroutingActivity cloneObject = null;
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();

            try
            {
                bf.Serialize(ms, this);

                // Rewinds to the start; otherwise Deserialize would begin reading at the end of
                // what Serialize just wrote.
                ms.Position = 0;
                cloneObject = (GraphicAdvancedGroutingActivity)bf.Deserialize(ms);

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
        /// Does nothing unless times are kept per face profile. Example: ActivityTimes holds
        /// profile IDs 1 and 2 and the list holds 2 and 3; the entry for 1 is removed, 2 keeps its
        /// values, and 3 gets a new distribution of the list's current type.
        /// </summary>
        public virtual void FaceProfileListChanged(GraphicFaceProfileList list)
        {
            if (this.TimePerFaceProfile)
            {
                GraphicFaceProfile profile = null;
                if (this.ActivityTimes != null)
                {
                    // The loop walks this returned array, so removing entries from ActivityTimes
                    // inside it does not change the loop bounds.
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
                // With an empty profile list, a null ActivityTimes stays null and the loop below
                // does not run, so nothing is dereferenced.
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

        #region properties

        public int DBID
        {
            get { return this.dbid; }
            set { this.dbid = value; }
        }

        /// <summary>
        /// Returns the distribution type of the ActivityTimes.
        /// </summary>
        public new virtual DistributionInfo.DistributionEnum ActivityTimeType
        {
            get
            {
                return ActivityTimes.DistributionType;
            }
            // With no list present, the assigned type is not stored anywhere.
            set
            {
                if (ActivityTimes != null)
                {
                    ActivityTimes.SetDistributionType(value);
                }
            }
        }

        /// <summary>
        /// Activity is always a job
        /// </summary>
        public new virtual int ActivityLevel
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Reads true when no list exists yet or the list is flagged for face profiles, so an
        /// object with null times counts as per-face.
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
                // Only a real change rebuilds the list; assigning the current value leaves the
                // existing times untouched.
                if (value != TimePerFaceProfile)
                {
                    DistributionInfoList oldTimes = ActivityTimes;
                    if (ActivityTimes != null)
                    {
                        // Clears in place, so any other holder of this list object sees it emptied
                        // too; oldTimes is kept only to carry its type over.
                        ActivityTimes.Clear();
                    }
                    if (value == false)
                    {
                        // Single-time mode gets a list made with false that holds one
                        // distribution. Switching off from an existing list copies that list's
                        // type first; switching off from a null list uses the new list's own
                        // default type.
                        ActivityTimes = new DistributionInfoList(false);
                        if (oldTimes != null) ActivityTimeType = oldTimes.DistributionType;
                        GraphicDistributionInfo di = new GraphicDistributionInfo(ActivityTimeType);
                        ActivityTimes.Add(di);
                    }
                    else
                    {
                        // FaceProfileListChanged fills this list from DataStorage's defined face
                        // profiles only if the new list reports UseFaceProfiles, because it checks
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
        /// PerformAtMaster, CanRunInParallel, Value and Type only pass through to the base; they
        /// hide the base members for code typed as this class.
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

        #region Timetypes
        /// <summary>
        /// Copies each profile's Active flag onto the ActivityTimes entry with the same profile ID;
        /// nothing changes when ActivityTimes is null or the list is empty.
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

        #endregion

        #region IActivity Members

        /// <summary>
        /// Always reads as null; any assigned value is discarded.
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
        /// Each explicit IActivity member below only forwards to the base activity, so code holding
        /// an IActivity reads and writes the base class's state.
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
        /// This is the list that TimePerFaceProfile replaces and FaceProfileListChanged edits;
        /// assigning it here swaps it for both.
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

        int IActivity.Phases
        {
            get { return base.Phases; }
        }

        /// <summary>
        /// Soil and rock type go straight to the base check; the fixed IsSlaveVehiclesNeeded value
        /// above plays no part in either check.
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
