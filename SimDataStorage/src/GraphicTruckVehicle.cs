/*
 * Wraps a TruckVehicle simulation object for the editor and for reports, exposing its speeds, load
 * and dump time distributions, capacity and loading-transport statistics, mostly by casting
 * m_SimVehicle and forwarding. It hands out a full or a compact property box and remembers only
 * the last one requested, so Verify and SaveData work on that box. CalculateCycleTimes walks a
 * list of locations and records, for each usable loading location, the round-trip time to each of
 * two destinations. Report tree code reads and writes the tramming capacity by a fixed GUID key
 * and defers every other key to the base class. Cycle times are serialized under a version number
 * when SaveOutputData is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.Serialization;
using SimBasics;
using PelviNor;
using SyvoLia.Baseclasses;
using SimCore;
using SimDataStorage.PropertyBoxes;
using Cloner = SyvoLia.Baseclasses.Cloner;

namespace SimDataStorage
{
    [Serializable]
    public class GraphicTruckVehicle : GraphicVehicle, ISerializable, ISimStat, ILoadingTransportStatisticsPeriod
    {
        /// <summary>
        /// Used as bit flags: LoadTimes is tested with a mask in UpdateFromOtherVehicle, and
        /// Default, being zero, sets no bit.
        /// </summary>
        public enum WhatToUpdateEnum
        {
            Default=0,
            LoadTimes=0x1
        };

        /// <summary>
        /// Static, so one setting governs UpdateFromOtherVehicle for every truck instance; it
        /// starts as Default, which skips copying load and dump times.
        /// </summary>
        public static WhatToUpdateEnum WhatToUpdate;

        private PropertyAllTruckVehicle pbAll = null;
        private PropertySmallTruckVehicle pbSmall = null;
        public GraphicTruckVehicle(string name, Guid id)
        {
            // m_SimVehicle is assigned before naming because the name is set through SimVehicle.
            m_SimVehicle = new TruckVehicle(false, id);
            SimVehicle.Name = name;
            Type = MineVehicle.VehicleTypeEnum.Truck;      
        }

        /// <summary>
        /// Reads the version key written by GetObjectData; when that key is missing, GetInt32
        /// throws, the catch leaves the version at 0, and no truck-specific fields are read. For
        /// version 1 the cycle-time list is read only when SaveOutputData is true, matching the
        /// condition under which it was written.
        /// </summary>
        protected GraphicTruckVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int gtvV = 0;
            try
            {
                gtvV = info.GetInt32("gtvV");
            }
            catch { }
            switch (gtvV)
            {
                case 1:
                    if (SaveOutputData)
                        CycleTimeList=(List<CycleTimeInfo>)info.GetValue("gtvCTL",typeof(List<CycleTimeInfo>));
                    break;
            }
        }

        /// <summary>
        /// Writes the base data first, then version 1; the list is added only under SaveOutputData,
        /// so the reading constructor must test the same flag or its GetValue call would throw on
        /// the missing key.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gtvV", 1);
            if (SaveOutputData)
                info.AddValue("gtvCTL", CycleTimeList);
        }

        /// <summary>
        /// Key for the capacity entry in GetStructure, GetValue and SetValue; it is compared as a
        /// string against Guid.ToString(), which produces the lowercase hyphenated form, so the
        /// constant must stay in that form.
        /// </summary>
        const string GuidCapacity = "6edbc43a-ad04-479d-9153-76123bed1537";
        /// <summary>
        /// A list of the cycle times for all loading bays. If there are no loading bays this value will be null.
        /// </summary>
        public List<CycleTimeInfo> CycleTimeList;

        /// <summary>
        /// Creating the full box drops the compact one, so SaveData and the matching Verify case
        /// use only the most recently requested box.
        /// </summary>
        public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
        {
            pbAll = new PropertyAllTruckVehicle(this, setDirty, toolTip, new NameChangeDelegate(NameChange));
            SetDirty = setDirty;
            pbSmall = null;
            return pbAll;
        }

        public override PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
        {
            pbSmall = new PropertySmallTruckVehicle(this, setDirty, toolTip, pmCallback);
            SetDirty = setDirty;
            pbAll = null;
            return pbSmall;
        }

        /// <summary>
        /// Checks only the box that matches type; the small box's message gets a trailing newline
        /// and the big box's does not, and any text in Error makes the result false.
        /// </summary>
        public override bool Verify(VerifyTypeEnum type, out string Error)
        {
            Error = "";
            string s;
            switch (type)
            {
                case VerifyTypeEnum.BigPropertyBox:
                    if (!pbAll.Verify(out s))
                        Error +=  s;
                    break;
                case VerifyTypeEnum.SmallPropertyBox:
                    if (!pbSmall.Verify(out s))
                        Error +=  s+"\n";
                    break;
                case VerifyTypeEnum.General:
                    break;
            }
            if (Error != "")
                return false;
            return true;
        }

        /// <summary>
        /// Saves from whichever box exists, preferring the full one; the error text the compact box
        /// returns is not used.
        /// </summary>
        public override void SaveData()
        {
            if (pbAll != null)
            {
                pbAll.SaveData();
            }
            else if (pbSmall != null)
            {
                string err = "";
                pbSmall.SaveData(out err);
            }
        }

        /// <summary>
        /// The speed table lives in the TruckVehicle and is passed through unchanged; SetSpeeds
        /// names its values as metres per second.
        /// </summary>
        public double[,] GetSpeeds()
        {
            return ((TruckVehicle)m_SimVehicle).GetSpeeds();
        }

        public void SetSpeeds(double[,] speedsInMetersPerSecond)
        {
            ((TruckVehicle)m_SimVehicle).SetSpeeds(speedsInMetersPerSecond);
        }

        private void NameChange(GraphicVehicle veh, string newName)
        {
            Name = newName;
        }

        /// <summary>
        /// Copies the base settings, then the speed table, speed settings and acceleration values
        /// from another truck; veh must be a GraphicTruckVehicle or the cast throws
        /// InvalidCastException. Load and dump times are replaced with the results of Cloner.Clone
        /// only when the static WhatToUpdate has the LoadTimes bit set.
        /// </summary>
        internal override void UpdateFromOtherVehicle(GraphicVehicle veh)
        {
            base.UpdateFromOtherVehicle(veh);
            GraphicTruckVehicle v = (GraphicTruckVehicle)veh;
            SetSpeeds(v.GetSpeeds());
            UseEasySpeed = v.UseEasySpeed;
            SpeedFlatAndDown = v.SpeedFlatAndDown;
            SpeedUp = v.SpeedUp;
            SpeedFlatAndDownLoaded = v.SpeedFlatAndDownLoaded;
            SpeedUpLoaded = v.SpeedUpLoaded;
            Acceleration = v.Acceleration;
            Deceleration = v.Deceleration;
            if ((WhatToUpdate & WhatToUpdateEnum.LoadTimes) == WhatToUpdateEnum.LoadTimes)
            {
                ((TruckVehicle)m_SimVehicle).LoadTimes = (DistributionInfoList)Cloner.Clone(v.LoadTimes);
                ((TruckVehicle)m_SimVehicle).DumpTimes = (DistributionInfoList)Cloner.Clone(v.DumpTimes);
            }
        }

        /// <summary>
        /// The casts throughout this class depend on m_SimVehicle being a TruckVehicle, which is
        /// how the public constructor creates it.
        /// </summary>
        public int TrammingCapacity
        {
            get { return ((TruckVehicle)m_SimVehicle).TrammingCapacity; }
            set { ((TruckVehicle)m_SimVehicle).TrammingCapacity = value; }
        }

        /// <summary>
        /// Setting the type also applies it to the load and dump time lists, skipping whichever of
        /// them is null.
        /// </summary>
        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get { return base.ActivityTimeType; }
            set
            {
                base.ActivityTimeType = value;
                if (((TruckVehicle)SimVehicle).LoadTimes != null)
                    ((TruckVehicle)SimVehicle).LoadTimes.SetDistributionType(value);
                if (((TruckVehicle)SimVehicle).DumpTimes != null)
                    ((TruckVehicle)SimVehicle).DumpTimes.SetDistributionType(value);
            }
        }

        public DistributionInfoList LoadTimes
        {
            get { return ((TruckVehicle)m_SimVehicle).LoadTimes; }
        }

        public DistributionInfoList DumpTimes
        {
            get { return ((TruckVehicle)m_SimVehicle).DumpTimes; }
        }

        public bool UseEasySpeed
        {
            get {return ((TruckVehicle)m_SimVehicle).UseEasySpeed; }
            set {((TruckVehicle)m_SimVehicle).UseEasySpeed = value; }
        }

        public bool UseFillFactor
        {
            get { return ((TruckVehicle)m_SimVehicle).UseFillFactor; }
            set { ((TruckVehicle)m_SimVehicle).UseFillFactor = value; }
        }
        
        public List<double[]> StatisticsLoadedAmount
        {
            get { return ((TruckVehicle)m_SimVehicle).StatisticsLoadedAmount; }
        }

        public List<int[]> StatisticsRunTurns
        {
            get { return ((TruckVehicle)m_SimVehicle).StatisticsRunTurns; }
        }

        public List<double> StatisticTonKmPerPeriod
        {
            get { return ((TruckVehicle)m_SimVehicle).StatisticTonKmPerPeriod; }
        }

        /// <summary>
        /// Adds the first three entries of every array in StatisticsLoadedAmount and ignores any
        /// further entries; for example, [10, 20, 5] and [1, 2, 3] give 41, and an empty list gives
        /// 0.
        /// </summary>
        public double StatisticsTotalLoadedAmount
        {
            get
            {
                double total = 0;
                List<double[]> amounts = ((TruckVehicle)m_SimVehicle).StatisticsLoadedAmount;
                for (int i = 0; i < amounts.Count; i++)
                {
                    total += amounts[i][0] + amounts[i][1] + amounts[i][2];
                }
                return total;
            }
        }

        public double SpeedUpLoaded
        {
            get { return ((TruckVehicle)m_SimVehicle).SpeedUpLoaded; }
            set { ((TruckVehicle)m_SimVehicle).SpeedUpLoaded = value; }
        }

        public double SpeedFlatAndDownLoaded
        {
            get { return ((TruckVehicle)m_SimVehicle).SpeedFlatAndDownLoaded; }
            set { ((TruckVehicle)m_SimVehicle).SpeedFlatAndDownLoaded = value; }
        }

        public int CheckBackfillAfterDumpPercentage
        {
            get { return ((TruckVehicle)m_SimVehicle).CheckBackfillAfterDumpPercentage; }
            set { ((TruckVehicle)m_SimVehicle).CheckBackfillAfterDumpPercentage = value; }
        }

        public void SetSpeedGradeLimits(double[] gradeLimits)
        {
            ((TruckVehicle)m_SimVehicle).SetSpeedGradeLimits(gradeLimits);
        }

        /// <summary>
        /// Rebuilds CycleTimeList from locList: an empty list sets it to null; otherwise a fresh
        /// list holds one CycleTimeInfo for each location where this truck can load material, whose
        /// activity has a fixed or dynamic dump transport in LTInfo[0,0] or LTInfo[1,0], and which
        /// yields a non-zero time. An exception is written to the console and ends the walk,
        /// leaving the entries added so far.
        /// </summary>
        internal void CalculateCycleTimes(List<LocationData> locList)
        {
            MineLayout layout = Simulator.Instance.Layout;
            if (locList.Count > 0)
            {
                CycleTimeList = new List<CycleTimeInfo>();
                double first = 0, second = 0;
                int i;

                Activity activity = null;
                bool validFound = false;
                int j;
                MineLocation startloc = null;
                MineLocation nextloc = null;
                try
                {
                    RockInfo ri1 = new RockInfo(RockTypeEnum.Material, 100);
                    RockInfo ri2 = new RockInfo(RockTypeEnum.Waste, 100);

                    for (i = 0; i < locList.Count; i++)
                    {
                        // The found location is cast to MineLocation, and each case below casts it
                        // further to the concrete class that matches the type recorded in the data
                        // item.
                        startloc = (MineLocation)layout.FindLocation(locList[i].ID);
                        if (SimVehicle.CanVehicleWorkAtLocation(startloc, ActivityTypeEnum.LoadMaterial, null, true))
                        {
                            activity = null;

                            switch (locList[i].LocationSpecificType)
                            {
                                case LocationEnum.LoadingBay1:
                                    activity = ((LoadingBayLocation)startloc).LoadingAndTransportActivity;
                                    break;
                                case LocationEnum.LoadingBay2:
                                    activity = ((LoadingBay2Location)startloc).LoadingAndTransportActivity;
                                    break;
                                // Advanced production takes its activity from the data item rather
                                // than from the layout location.
                                case LocationEnum.ProductionAdvanced:
                                    activity = ((ProductionPlanLocationData)locList[i]).LoadingAndTransportActivity;
                                    break;
                                case LocationEnum.ProductionEasy:
                                    activity = ((ProductionLocation)startloc).LoadingAndTransportActivity;
                                    break;
                                case LocationEnum.SpecialPass:
                                    activity = ((SpecialPassLocation)startloc).LoadingAndTransportActivity;
                                    break;
                                case LocationEnum.Tent:
                                    activity = ((TentLocation)startloc).LoadingAndTransportActivity;
                                    break;
                                case LocationEnum.BTP:
                                    activity = ((BTP)startloc).LoadingAndTransportActivity;
                                    break;
                            }
                            // A location of any type not listed above leaves activity null and is
                            // skipped.
                            if (activity != null)
                            {
                                validFound = false;
                                // validFound becomes true when either LTInfo[0,0] or LTInfo[1,0]
                                // uses a fixed or dynamic dump location, and the loop stops at the
                                // first match.
                                for (j = 0; j < 2 && !validFound; j++)
                                {
                                    if (activity.LTInfo[j, 0].TransportMethod == TransportMethodEnum.FixedDumpLocation ||
                                        activity.LTInfo[j, 0].TransportMethod == TransportMethodEnum.DynamicDumpLocation)
                                    {
                                        validFound = true;
                                    }
                                }
                                if (validFound)
                                {
                                    // first holds the time for the destination in LTInfo[0,0] and
                                    // second the time for LTInfo[0,1]; both are reset for each
                                    // location.
                                    first = second = 0;
                                    // An empty destination ID means no destination, and that
                                    // time stays 0.
                                    if (activity.LTInfo[0, 0].TransportDestinationID != Guid.Empty)
                                        nextloc = (MineLocation)layout.FindLocation(activity.LTInfo[0, 0].TransportDestinationID);
                                    else
                                        nextloc = null;
                                    if (nextloc != null)
                                    {
                                        // Round trip is travel and dump time plus one turnaround
                                        // at each end; for example, 600 with a turnaround of 30
                                        // gives 660.
                                        first = ((TruckVehicle)m_SimVehicle).GetTravelAndDumpTime(startloc, nextloc);
                                        first += GeneralSettings.TurnAroundTime*2;
                                    }

                                    if (activity.LTInfo[0, 1].TransportDestinationID != Guid.Empty)
                                        nextloc = (MineLocation)layout.FindLocation(activity.LTInfo[0, 1].TransportDestinationID);
                                    else
                                        nextloc = null;
                                    if (nextloc != null)
                                    {
                                        second = ((TruckVehicle)m_SimVehicle).GetTravelAndDumpTime(startloc, nextloc);
                                        second += GeneralSettings.TurnAroundTime*2;
                                    }
                                    // A location is listed when at least one destination produced
                                    // a time; a destination that is absent or not found leaves 0
                                    // for that side.
                                    if (first != 0 || second != 0)
                                        CycleTimeList.Add(new CycleTimeInfo(((MineLocation)startloc).ID, first, second));
                                }
                            }
                        }
                    }
                }
                catch (Exception e) { Console.WriteLine(e.Message); }
            }
            else
                CycleTimeList = null;
        }

        public LTStatistic LTStatistic
        {
            get { return ((TruckVehicle)m_SimVehicle).LTStatistic; }
        }

        /// <summary>
        /// Reads the GUID at atIndex; the capacity key returns TrammingCapacity, and any other key
        /// goes to the base with the original index, since atIndex-1 undoes the post-increment.
        /// </summary>
        public override object GetValue(List<CommonInfo> treeInfo, int atIndex)
        {
            string guid = treeInfo[atIndex++].GUID.ToString();
            switch (guid)
            {
                case GuidCapacity:
                    return TrammingCapacity;

                default:
                    return base.GetValue(treeInfo, atIndex-1);
            }
        }

        /// <summary>
        /// Baby reports match the level against TypeGUID and Mom reports against uniqueGuid; the
        /// structure from the base class then gets a Capacity (kg) output entry appended. When the
        /// condition fails it throws, and any other report type returns null.
        /// </summary>
        public override CommonInfoList GetStructure(List<CommonInfo> treeInfo, int atIndex, ReportType reportType)
        {
            switch (reportType)
            {
                case ReportType.Baby:
                    if (treeInfo == null || atIndex <= treeInfo.Count || treeInfo[atIndex].GUID == TypeGUID)
                    {
                        CommonInfoList cil = base.GetStructure(treeInfo, atIndex, reportType);
                        CommonInfo ci = new CommonInfo(InfoEnum.BasicDouble, "Capacity (kg)", new Guid(GuidCapacity), SimBasics.DirectionEnum.Out, null);
                        cil.Add(ci);
                        return cil;
                    }
                    else
                        throw new Exception("Undefined index for get structure!");
                case ReportType.Mom:
                    if (treeInfo == null || atIndex <= treeInfo.Count || treeInfo[atIndex].GUID == uniqueGuid)
                    {
                        CommonInfoList cil = base.GetStructure(treeInfo, atIndex, reportType);
                        CommonInfo ci = new CommonInfo(InfoEnum.BasicDouble, "Capacity (kg)", new Guid(GuidCapacity), SimBasics.DirectionEnum.Out, null);
                        cil.Add(ci);
                        return cil;
                    }
                    else
                        throw new Exception("Undefined index for get structure!");
            }
            return null;
        }

        /// <summary>
        /// Unlike GetValue, atIndex is not advanced here. The cast unboxes, so Value must be a
        /// boxed int; a boxed double or long would throw InvalidCastException.
        /// </summary>
        public override void SetValue(List<CommonInfo> treeInfo, int atIndex, object Value)
        {
            string guid = treeInfo[atIndex].GUID.ToString();
            switch (guid)
            {
                case GuidCapacity:
                    TrammingCapacity = (int)Value;
                    break;
                default:
                    base.SetValue(treeInfo, atIndex, Value);
                    break;
            }
        }

        /// <summary>
        /// Forwards to the loading-transport statistic settings held by the TruckVehicle.
        /// </summary>
        public LTStatisticSettings LTSettings
        {
            get { return ((TruckVehicle)m_SimVehicle).LTSettings; }
            set { ((TruckVehicle)m_SimVehicle).LTSettings = value; }
        }
    }
}
