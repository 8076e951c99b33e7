/*
 * Wraps a loader simulation vehicle for the graphic and data layer, and most properties forward
 * their reads and writes to m_SimVehicle cast to LoaderVehicle. Creating either the full or the
 * small property box clears the other one, so Verify and SaveData act on whichever box was built
 * last. Face profile changes are mirrored into the loader's cleaning activity times.
 * CalculateCycleTimes fills CycleTimeList for self-transport locations, and that list is written
 * to and read from the serialization stream under a version key. Tramming capacity is exposed to
 * the statistics tree under a fixed GUID through GetStructure, GetValue and SetValue.
 */
using System;
using System.Collections.Generic;
using SimBasics;
using System.Windows.Forms;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses;
using SimCore;
using PelviNor;
using SimDataStorage.PropertyBoxes;
using Cloner = SyvoLia.Baseclasses.Cloner;

namespace SimDataStorage
{
    /// <summary>
    /// Custom serialization: the protected constructor reads exactly the keys that GetObjectData
    /// writes, and both call the base class first.
    /// </summary>
    [Serializable()]
    public class GraphicLoaderVehicle : GraphicVehicle, ISerializable, ILoadingTransportStatisticsPeriod, ISimStat
    {
        /// <summary>
        /// Identifies the capacity node in the statistics tree; it is matched against
        /// Guid.ToString(), whose default format is lowercase with hyphens, the same form as this
        /// literal.
        /// </summary>
        private const string GuidCapacity = "8fb26161-54f7-4958-a91a-abf4fca9bda3";
        /// <summary>
        /// Static flags shared by every instance; UpdateFromOtherVehicle copies load and dump time
        /// lists only when the LoadTimes bit is set here.
        /// </summary>
        public static WhatToUpdateEnum WhatToUpdate;

        /// <summary>
        /// At most one of pbAll and pbSmall is non-null after a GetPropertyBox call, because each
        /// getter nulls the other field.
        /// </summary>
        private SimDataStorage.PropertyBoxes.PropertyAllLoaderVehicle pbAll;
        private SimDataStorage.PropertyBoxes.PropertySmallLoaderVehicle pbSmall;

        /// <summary>
        /// Built by CalculateCycleTimes, set to null there for an empty location list, and
        /// serialized only while SaveOutputData is true.
        /// </summary>
        public List<CycleTimeInfo> CycleTimeList; 

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="id"></param>
        public GraphicLoaderVehicle(string name, Guid id)
        {
            // The new simulation vehicle takes the given id, and the name is set through the
            // CVehicleBase cast because it lives on that base type.
            this.m_SimVehicle = new LoaderVehicle(false, id);
            ((SimCore.CVehicleBase)this.m_SimVehicle).Name = name;
            this.Type = MineVehicle.VehicleTypeEnum.Loader;
        }
        protected GraphicLoaderVehicle(SerializationInfo info, StreamingContext context)//de-serialisation
            : base(info, context)
        {
            // A stream without "glvV" makes GetInt32 throw; the empty catch turns that into
            // version 0, so no cycle-time list is read.
            int v = 0;
            try
            {
                v = info.GetInt32("glvV");
            }
            catch
            {

            }
            // Version 1 reads "glvCTL" only when SaveOutputData is true now, mirroring
            // GetObjectData; if the flag is true but the key was not written, GetValue throws.
            switch (v)
            {
                case 0: break;
                case 1:
                    {
                        if (SaveOutputData)
                        {
                            CycleTimeList = (List<CycleTimeInfo>)info.GetValue("glvCTL", typeof(List<CycleTimeInfo>));
                        }
                        break;
                    }
                // Unknown versions leave CycleTimeList unset instead of guessing at the stored
                // layout.
                default: return;
            }


        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Version 1 is what the deserialization constructor expects before it looks for
            // "glvCTL".
            info.AddValue("glvV", 1);
            if (SaveOutputData)
            {
                info.AddValue("glvCTL", CycleTimeList);
            }
        }

        /// <summary>
        /// Passes NameChange as the box's rename callback so edits in the box update Name. The
        /// box's dirty callback is kept in SetDirty, and pbSmall is dropped so SaveData and Verify
        /// use this box.
        /// </summary>
        public override System.Windows.Forms.Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
        {

            pbAll = new PropertyAllLoaderVehicle(this, setDirty, toolTip, NameChange);
            SetDirty = setDirty;
            pbSmall = null;
            return pbAll;
        }
        public override SimDataStorage.PropertyBoxes.PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
        {
            // Mirrors GetPropertyBoxAll: stores the dirty callback and drops pbAll so later
            // SaveData and Verify act on the small box.
            pbSmall = new SimDataStorage.PropertyBoxes.PropertySmallLoaderVehicle(this, setDirty, toolTip, pmCallback);
            SetDirty = setDirty;
            pbAll = null;
            return pbSmall;
        }
        /// <summary>
        /// Verify loader vehicle property input
        /// </summary>
        /// <param name="type"></param>
        /// <param name="Error"></param>
        /// <returns></returns>
        public override bool Verify(VerifyTypeEnum type, out string Error)
        {
            // Error collects messages, and the result is false exactly when it is non-empty. The
            // caller must pass the type of the box created most recently, because the other box
            // field is null. General checks nothing and returns true.
            Error = "";
            string error;
            switch (type)
            {
                case VerifyTypeEnum.BigPropertyBox:
                    {
                        if (!pbAll.Verify(out error))
                        {
                            Error += error;
                        }
                        break;
                    }
                case VerifyTypeEnum.SmallPropertyBox:
                    {
                        if (!pbSmall.Verify(out error))
                        {
                            // Only the small box's message gets a trailing newline.
                            Error += error + "\n";
                        }
                        break;
                    }
                case VerifyTypeEnum.General:
                    {
                        break;
                    }
            }
            if (Error != "")
            {
                return false;
            }
            return true;
        }

        public override void SaveData()
        {
            // The full box wins when both are somehow set; the small box's error text from
            // SaveData is discarded.
            if (pbAll != null)
            {
                pbAll.SaveData();
            }
            else if (pbSmall != null)
            {
                string error = "";
                pbSmall.SaveData(out error);
            }
        }
        /// <summary>
        /// Returns whatever 2-D speed table the loader holds; SetSpeeds below hands a table back
        /// the same way.
        /// </summary>
        public double[,] GetSpeeds()
        {
            return ((SyvoLia.Baseclasses.LoaderVehicle)m_SimVehicle).GetSpeeds();
        }
        public void SetSpeeds(double[,] speedsInMetersPerSecond)
        {
            ((SyvoLia.Baseclasses.LoaderVehicle)m_SimVehicle).SetSpeeds(speedsInMetersPerSecond);
        }
        /// <summary>
        /// When adding, faceObj is a GraphicFaceProfile; when removing, it is the face ID as a
        /// boxed int, and any other type throws on the cast.
        /// </summary>
        public override void ChangeFaceProfiles(Object faceObj, bool add)
        {
            base.ChangeFaceProfiles(faceObj, add);

            if (add)
            {
                GraphicFaceProfile face = (GraphicFaceProfile)faceObj;
                // The cleaning list is created on the first face added. Each new entry takes the
                // distribution type of the general ActivityTimes, so all lists share one
                // distribution type.
                if (((LoaderVehicle)SimVehicle).CleaningActivityTimes == null)
                {
                    ((LoaderVehicle)SimVehicle).CleaningActivityTimes = new DistributionInfoList();
                }
                DistributionInfo.DistributionEnum type = SimVehicle.ActivityTimes.DistributionType;
                GraphicDistributionInfo gDI = new GraphicDistributionInfo(type);
                ((LoaderVehicle)SimVehicle).CleaningActivityTimes.Add(face.ID, face.GUID, gDI);

            }
            else
            {
                int id = (int)faceObj;
                // Removal tolerates a missing cleaning list, since nothing was ever added to it.
                if (((LoaderVehicle)SimVehicle).CleaningActivityTimes != null)
                {
                    ((LoaderVehicle)SimVehicle).CleaningActivityTimes.Remove4Face(id);
                }
            }
        }
        public override void ChangeActiveFaceProfiles(GraphicFaceProfileList list)
        {
            // Copies each profile's Active flag onto the cleaning entry with the same ID, after
            // the base class has handled its own lists.
            base.ChangeActiveFaceProfiles(list);
            //Check the active state of the activity times list
            if (this.CleaningActivityTimes != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    this.CleaningActivityTimes.SetActiveState(list[i].ID, list[i].Active);
                }
            }
        }
        /// <summary>
        /// Passes false to the base so the active-state pass is left to this method, which then
        /// runs this class's ChangeActiveFaceProfiles covering both base and cleaning lists.
        /// </summary>
        public override void FaceProfileListChange(GraphicFaceProfileList list, bool updateActive)
        {
            bool update = updateActive;
            base.FaceProfileListChange(list, false);

            if (this.CleaningActivityTimes != null)
            {
                // Drops cleaning entries whose face ID is no longer in the list. For example,
                // entries for faces 3, 5 and 7 against a list holding 3 and 7 leave entries 3 and
                // 7.
                int[] profiles = this.CleaningActivityTimes.GetFaceProfiles();
                if (profiles != null)
                {
                    int i;
                    int n;
                    bool act = false;
                    for (i = 0; i < profiles.Length; i++)
                    {
                        list.FindProfile(profiles[i], out n);
                        if (n < 0)
                        {
                            this.CleaningActivityTimes.Remove4Face(profiles[i]);
                            act = true;
                        }
                    }
                    if (act)
                    {
                        profiles = this.CleaningActivityTimes.GetFaceProfiles();
                    }
                }
            }
            if (updateActive)
            {
                update = true;
            }

            // Active states are re-applied only when the caller passed updateActive as true.
            if (update)
            {
                ChangeActiveFaceProfiles(list);
            }
        }
        /// <summary>
        /// Neme change callback call from pb, to NameChangeDelegate
        /// </summary>
        /// <param name="veh"></param>
        /// <param name="newName"></param>
        private void NameChange(GraphicVehicle veh, string newName)
        {
            this.Name = newName;
        }
        internal override void UpdateFromOtherVehicle(GraphicVehicle veh)
        {
            base.UpdateFromOtherVehicle(veh);
            // veh must be a GraphicLoaderVehicle, or the cast throws InvalidCastException. Speeds,
            // the easy-speed flag, loaded and unloaded speeds, and acceleration and deceleration
            // are always copied.
            GraphicLoaderVehicle gcv = (GraphicLoaderVehicle)veh;
            this.SetSpeeds(gcv.GetSpeeds());
            this.UseEasySpeed = gcv.UseEasySpeed;

            SpeedFlatAndDown = gcv.SpeedFlatAndDown;
            SpeedUp = gcv.SpeedUp;
            SpeedFlatAndDownLoaded = gcv.SpeedFlatAndDownLoaded;
            SpeedUpLoaded = gcv.SpeedUpLoaded;

            Acceleration = gcv.Acceleration;
            Deceleration = gcv.Deceleration;

            // Load, dump and dump-to-truck lists are copied through Cloner.Clone instead of being
            // assigned, and only when the static LoadTimes flag is set. Cleaning activity times
            // are never copied here.
            if ((GraphicLoaderVehicle.WhatToUpdate & (GraphicLoaderVehicle.WhatToUpdateEnum.LoadTimes)) == GraphicLoaderVehicle.WhatToUpdateEnum.LoadTimes)
            {
                ((LoaderVehicle)this.m_SimVehicle).LoadTimes = (DistributionInfoList)Cloner.Clone(gcv.LoadTimes);
                ((LoaderVehicle)this.m_SimVehicle).DumpTimes = (DistributionInfoList)Cloner.Clone(gcv.DumpTimes);
                ((LoaderVehicle)this.m_SimVehicle).DumpTimes2Truck = (DistributionInfoList)Cloner.Clone(gcv.DumpTimes2Truck);
            }

        }

        #region Properties

        /// <summary>
        /// Vehicle capacity in kg.
        /// </summary>
        public int TrammingCapacity
        {
            // Stored as an int on the loader; the statistics tree reports it as a double node and
            // converts back in SetValue.
            get { return ((LoaderVehicle)this.m_SimVehicle).TrammingCapacity; }
            set { ((LoaderVehicle)this.m_SimVehicle).TrammingCapacity = value; }
        }

        /// <summary>
        /// Gets/sets the way activity times are calculated as gaussian, poisson or constant.
        /// This should only be used before the vehicle is connected to a DT.
        /// </summary>
        public override SyvoLia.Baseclasses.DistributionInfo.DistributionEnum ActivityTimeType
        {
            get
            {
                return base.ActivityTimeType;
            }
            set
            {
                // Every existing time list is switched to the new distribution type so it matches
                // the base ActivityTimes.
                base.ActivityTimeType = value;
                if (((LoaderVehicle)this.SimVehicle).LoadTimes != null)
                {
                    ((LoaderVehicle)this.SimVehicle).LoadTimes.SetDistributionType(value);
                }
                if (((LoaderVehicle)this.SimVehicle).DumpTimes != null)
                {
                    ((LoaderVehicle)this.SimVehicle).DumpTimes.SetDistributionType(value);
                }
                if (((LoaderVehicle)this.SimVehicle).DumpTimes2Truck != null)
                {
                    ((LoaderVehicle)this.SimVehicle).DumpTimes2Truck.SetDistributionType(value);
                }
                // A missing cleaning list is created here, so after this setter it always exists
                // and carries the new type.
                if (((LoaderVehicle)this.SimVehicle).CleaningActivityTimes == null)
                {
                    ((LoaderVehicle)this.SimVehicle).CleaningActivityTimes = new DistributionInfoList(true);
                }
                if (((LoaderVehicle)this.SimVehicle).CleaningActivityTimes != null)
                {
                    ((LoaderVehicle)this.SimVehicle).CleaningActivityTimes.SetDistributionType(value);
                }
            }
        }
        /// <summary>
        /// Gets the Load times.
        /// </summary>
        public DistributionInfoList LoadTimes
        {
            // Returns the loader's own list reference, not a copy, so changes to it act on the
            // simulation vehicle; the same holds for DumpTimes and DumpTimes2Truck.
            get { return ((LoaderVehicle)this.m_SimVehicle).LoadTimes; }
        }

        /// <summary>
        /// Gets the Dump times.
        /// </summary>
        public DistributionInfoList DumpTimes
        {
            get { return ((LoaderVehicle)this.m_SimVehicle).DumpTimes; }
        }

        /// <summary>
        /// Gets the Dump times to truck.
        /// </summary>
        public DistributionInfoList DumpTimes2Truck
        {
            get { return ((LoaderVehicle)this.m_SimVehicle).DumpTimes2Truck; }
        }

        /// <summary>
        /// Gets/sets a flag to use easy speeds.
        /// </summary>
        public bool UseEasySpeed
        {
            get
            {
                return ((LoaderVehicle)this.m_SimVehicle).UseEasySpeed;
            }
            set
            {
                ((LoaderVehicle)this.m_SimVehicle).UseEasySpeed = value;
            }
        }

        /// <summary>
        /// Get statistics from the vehicle
        /// </summary>
        public List<double[]> StatisticsLoadedAmount
        {
            // Each array holds at least three amounts, because StatisticsTotalLoadedAmount adds
            // indices 0 to 2 of every entry.
            get { return ((LoaderVehicle)this.m_SimVehicle).StatisticsLoadedAmount; }
        }

        /// <summary>
        /// Gets the statistics run turns.
        /// </summary>
        public List<int[]> StatisticsRunTurns
        {
            get
            {
                return ((LoaderVehicle)this.m_SimVehicle).StatisticsRunTurns;
            }
        }

        /// <summary>
        /// Gets/sets if fill factor should be used or not.
        /// </summary>
        public bool UseFillFactor
        {
            get
            {
                return ((LoaderVehicle)this.m_SimVehicle).UseFillFactor;
            }
            set
            {
                ((LoaderVehicle)this.m_SimVehicle).UseFillFactor = value;
            }
        }
        /// <summary>
        /// returns the statistic about total loaded amount
        /// </summary>
        public double StatisticsTotalLoadedAmount
        {
            get
            {
                // Sums the first three values of every entry. For example, entries {10, 20, 30}
                // and {1, 2, 3} give 66. A shorter array throws IndexOutOfRangeException, and an
                // empty list gives 0.
                double ret = 0;
                List<double[]> statLoaded = ((LoaderVehicle)this.m_SimVehicle).StatisticsLoadedAmount;
                for (int i = 0; i < statLoaded.Count; i++)
                {
                    ret += statLoaded[i][0] + statLoaded[i][1] + statLoaded[i][2];
                }
                return ret;
            }
        }
        /// <summary>
        /// If the pass of equal value should be chosen, based on loading time of already used buckets.
        /// </summary>
        public bool PrioritizeFaces
        {
            get
            {
                return ((LoaderVehicle)this.m_SimVehicle).PrioritizeFaces;
            }
            set
            {
                ((LoaderVehicle)this.m_SimVehicle).PrioritizeFaces = value;
            }
        }
        /// <summary>
        /// Get or sets the avarage speed up with loaded vehicle
        /// </summary>
        public Double SpeedUpLoaded
        {
            get { return ((LoaderVehicle)m_SimVehicle).SpeedUpLoaded; }
            set { ((LoaderVehicle)m_SimVehicle).SpeedUpLoaded = value; }
        }

        /// <summary>
        /// Get or sets the avarage speed down and flat speed with loaded vehicle
        /// </summary>
        public Double SpeedFlatAndDownLoaded
        {
            get { return ((LoaderVehicle)m_SimVehicle).SpeedFlatAndDownLoaded; }
            set { ((LoaderVehicle)m_SimVehicle).SpeedFlatAndDownLoaded = value; }
        }

        /// <summary>
        /// May be null until a face is added in ChangeFaceProfiles or ActivityTimeType is set.
        /// </summary>
        public DistributionInfoList CleaningActivityTimes
        {
            get { return ((LoaderVehicle)m_SimVehicle).CleaningActivityTimes; }
        }
        #endregion
        public void SetSpeedGradeLimits(double[] gradeLimits)
        {
            ((LoaderVehicle)this.m_SimVehicle).SetSpeedGradeLimits(gradeLimits);
        }
        /// <summary>
        /// For each location where this loader can load, the location's loading-and-transport
        /// activity is fetched by its specific type. Only activities with self transport are kept.
        /// The home and out trips are timed from row 0 destinations, and an entry is stored when
        /// either trip is non-zero.
        /// </summary>
        internal void CalculateCycleTimes(List<LocationData> locList)
        {
            MineLayout ml = Simulator.Instance.Layout;

            // An empty input clears the list to null rather than leaving an empty list.
            if (locList.Count > 0)
            {
                this.CycleTimeList = new List<CycleTimeInfo>();
                double tripHome = 0;
                double tripOut = 0;
                int i;
                int j;
                bool use = false;
                Activity act = null;
                MineLocation locStart = null;
                MineLocation locEnd = null;

                try
                {
                    RockInfo RI_Waste = new RockInfo(RockTypeEnum.Waste, 100);
                    RockInfo RI_Ore = new RockInfo(RockTypeEnum.Ore, 100);
                    for (i = 0; i < locList.Count; i++)
                    {
                        // The cast expects every listed ID to resolve to a MineLocation; a failure
                        // lands in the catch below.
                        locStart = (MineLocation)ml.FindLocation(locList[i].ID);
                        if (this.m_SimVehicle.CanVehicleWorkAtLocation(locStart, ActivityTypeEnum.Load, null, true))
                        {
                            act = null;

                            // Each location type stores its activity on its own class, except
                            // ProductionAdvanced, which reads it from the LocationData entry
                            // itself.
                            switch (locList[i].LocationSpecificType)
                            {
                                case LocationEnum.LoadingBay1:
                                    act = ((LoadingBayLocation)locStart).LoadingAndTransportActivity;
                                    break;
                                case LocationEnum.LoadingBay2:
                                    act = ((LoadingBay2Location)locStart).LoadingAndTransportActivity;
                                    break;
                                case LocationEnum.ProductionAdvanced:
                                    act = ((ProductionPlanLocationData)locList[i]).LoadingAndTransportActivity;
                                    break;
                                case LocationEnum.ProductionEasy:
                                    act = ((ProductionLocation)locStart).LoadingAndTransportActivity;
                                    break;
                                case LocationEnum.SpecialPass:
                                    act = ((SpecialPassLocation)locStart).LoadingAndTransportActivity;
                                    break;
                                case LocationEnum.Tent:
                                    act = ((TentLocation)locStart).LoadingAndTransportActivity;
                                    break;
                                case LocationEnum.BTP:
                                    act = ((BTP)locStart).LoadingAndTransportActivity;
                                    break;
                            }
                            if (act != null)
                            {

                                use = false;
                                // Checks rows 0 and 1, both columns, and stops at the first Self
                                // transport method found.
                                for (j = 0; j < 2 && !use; j++)
                                {
                                    if (act.LTInfo[j, 0].TransportMethod == TransportMethodEnum.Self || act.LTInfo[j, 1].TransportMethod == TransportMethodEnum.Self)
                                    {
                                        use = true;
                                    }
                                }
                                if (use)
                                {
                                    // Both trips are reset for each location so values never carry
                                    // over from the previous one.
                                    tripHome = tripOut = 0;
                                    // An empty destination ID means none is set, and that trip
                                    // stays 0.
                                    if (act.LTInfo[0, 0].TransportDestinationID != Guid.Empty)
                                    {
                                        locEnd = (MineLocation)ml.FindLocation(act.LTInfo[0, 0].TransportDestinationID);
                                    }
                                    else
                                    {
                                        locEnd = null;
                                    }
                                    if (locEnd != null)
                                    {
                                        // Adds two turnarounds to each trip. For example, a
                                        // travel-and-dump time of 120 with a TurnAroundTime of 15
                                        // gives a tripHome of 150.
                                        tripHome = ((LoaderVehicle)this.m_SimVehicle).GetTravelAndDumpTime(locStart, locEnd);
                                        tripHome += GeneralSettings.TurnAroundTime * 2;
                                    }
                                    if (act.LTInfo[0, 1].TransportDestinationID != Guid.Empty)
                                    {
                                        locEnd = (MineLocation)ml.FindLocation(act.LTInfo[0, 1].TransportDestinationID);
                                    }
                                    else
                                    {
                                        locEnd = null;
                                    }
                                    if (locEnd != null)
                                    {
                                        tripOut = ((LoaderVehicle)this.m_SimVehicle).GetTravelAndDumpTime(locStart, locEnd);
                                        tripOut += GeneralSettings.TurnAroundTime * 2;
                                    }
                                    // A location whose row 0 has no resolvable destination in
                                    // either column adds no entry.
                                    if (tripHome != 0 || tripOut != 0)
                                    {
                                        this.CycleTimeList.Add(new CycleTimeInfo(locStart.ID, tripHome, tripOut));
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    // Any failure ends the loop, and entries already added stay in CycleTimeList.
                    Console.WriteLine(err.Message);
                }

            }
            else
            {
                this.CycleTimeList = null;
            }

        }
        #region ILoadingTransportStatisticsPeriod Members

        /// <summary>
        /// If the vehicle has Transport and LoadingStatistics, then SimVehicle fo reports 
        /// this should be replaced with SimLTStatistic
        /// </summary>
        public LTStatisticSettings LTSettings
        {
            get
            {
                // Uses the MineVehicle cast because the settings live on that base type, while
                // LTStatistic below needs the LoaderVehicle cast.
                return ((SyvoLia.Baseclasses.MineVehicle)this.m_SimVehicle).LTSettings;
            }
            set
            {
                ((SyvoLia.Baseclasses.MineVehicle)this.m_SimVehicle).LTSettings = value;
            }
        }
        public LTStatistic LTStatistic
        {
            get
            {
                return ((LoaderVehicle)this.m_SimVehicle).LTStatistic;
            }
        }
        #endregion

        #region ISimStat Members
        /// <summary>
        /// Implement common interface for all statistic items in the collection
        /// </summary>
        /// <param name="treeInfo"></param>
        /// <param name="atIndex"></param>
        /// <returns></returns>
        public override object GetValue(List<CommonInfo> treeInfo, int atIndex)
        {
            // The post-increment is undone by passing atIndex - 1, so the base class sees the
            // original index for every GUID it must resolve.
            string str = treeInfo[atIndex++].GUID.ToString();
            switch (str)
            {
                case GraphicLoaderVehicle.GuidCapacity:
                    {
                        // Capacity is returned as a boxed int even though the tree node is
                        // declared BasicDouble.
                        return this.TrammingCapacity;
                    }
                default:
                    {
                        return base.GetValue(treeInfo, atIndex - 1);
                    }

            }
        }

        /// <summary>
        /// Implement common interface for all statistic items in the collection
        /// </summary>
        /// <param name="treeInfo"></param>
        /// <param name="atIndex"></param>
        /// <param name="reportType"></param>
        /// <returns></returns>
        public override CommonInfoList GetStructure(List<CommonInfo> treeInfo, int atIndex, ReportType reportType)
        {
            CommonInfoList info;
            CommonInfo child;
            // Baby reports match this level on TypeGUID and Mom reports match on uniqueGuid. A
            // null tree or an index past its end is also treated as this level. Either way the
            // capacity node is appended to the base structure.
            switch (reportType)
            {
                case ReportType.Baby:
                    {
                        if (treeInfo == null || atIndex >= treeInfo.Count || treeInfo[atIndex].GUID == this.TypeGUID)
                        {
                            info = base.GetStructure(treeInfo, atIndex, reportType);
                            // Labelled Double although TrammingCapacity is an int; SetValue
                            // converts the value to int.
                            child = new CommonInfo(InfoEnum.BasicDouble, "Capacity (kg)", new Guid(GraphicLoaderVehicle.GuidCapacity), SimBasics.DirectionEnum.InOut, null);
                            info.Add(child);

                            return info;
                        }
                        else
                        {
                            // A tree entry at this index with another GUID is not something this
                            // vehicle can describe, so it is rejected.
                            throw new Exception("Undefined index for get structure!");
                        }
                    }
                case ReportType.Mom:
                    {
                        if (treeInfo == null || atIndex >= treeInfo.Count || treeInfo[atIndex].GUID == this.uniqueGuid)
                        {
                            info = base.GetStructure(treeInfo, atIndex, reportType);
                            child = new CommonInfo(InfoEnum.BasicDouble, "Capacity (kg)", new Guid(GraphicLoaderVehicle.GuidCapacity), SimBasics.DirectionEnum.InOut, null);
                            info.Add(child);
                            return info;
                        }
                        else
                        {
                            throw new Exception("Undefined index for get structure!");
                        }
                    }
                default:
                    {
                        // Report types other than Baby and Mom have no structure here.
                        return null;
                    }
            }

        }
        /// <summary>
        /// Implement common interface for all statistic items in the collection
        /// </summary>
        /// <param name="treeInfo"></param>
        /// <param name="atIndex"></param>
        /// <param name="Value"></param>
        public override void SetValue(List<CommonInfo> treeInfo, int atIndex, object Value)
        {
            string str = treeInfo[atIndex].GUID.ToString();
            switch (str)
            {
                case GraphicLoaderVehicle.GuidCapacity:
                    {
                        // Convert.ToInt32 rounds half to even, so 1500.5 becomes 1500 and 1501.5
                        // becomes 1502. A value that cannot be converted throws.
                        this.TrammingCapacity = Convert.ToInt32(Value);
                        break;
                    }
                default:
                    {
                        base.SetValue(treeInfo, atIndex, Value);
                        break;
                    }

            }
        }
        #endregion

        /// <summary>
        /// Tested as bit flags with &amp; in UpdateFromOtherVehicle; Default, being 0, selects no
        /// optional copying.
        /// </summary>
        public enum WhatToUpdateEnum
        {
            Default = 0,
            LoadTimes = 1,
        }

    }
}
