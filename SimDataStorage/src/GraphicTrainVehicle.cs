/*
 * Wraps a TrainVehicle simulation object so the editor can show, edit, check and report on a
 * train. The constructor creates the TrainVehicle, and every train property then reads or writes
 * it through a cast of m_SimVehicle. The editor first asks for either the big or the small
 * property box; Verify and SaveData then work on whichever box was created last. GetStructure,
 * GetValue and SetValue add one capacity-per-wagon entry to the report tree, found by
 * GuidCapacity, and hand every other entry to GraphicVehicle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization;
using SimBasics;
using PelviNor;
using SyvoLia.Baseclasses;
using SimCore;
using SimDataStorage.PropertyBoxes;

namespace SimDataStorage
{
    /// <summary>
    /// Editor-side wrapper around a TrainVehicle; properties pass through to m_SimVehicle cast to
    /// TrainVehicle.
    /// </summary>
    [Serializable]
    public class GraphicTrainVehicle : GraphicVehicle, ISerializable, ISimStat
    {
        /// <summary>
        /// At most one of the two boxes is non-null, because creating either one clears the other;
        /// both stay null until one is requested.
        /// </summary>
        private PropertyAllTrainVehicle pbAll = null;
        private PropertySmallTrainVehicle pbSmall = null;
        public GraphicTrainVehicle(string name, Guid id)
        {
            // Every property below casts m_SimVehicle to TrainVehicle, so it must hold that type
            // from here on.
            m_SimVehicle = new TrainVehicle(false, id);
            SimVehicle.Name = name;
            Type = MineVehicle.VehicleTypeEnum.Train;       
        }

        /// <summary>
        /// Trains add nothing of their own to the stream; all state comes from the base.
        /// </summary>
        protected GraphicTrainVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}

        /// <summary>
        /// Writes only the base data, which matches the deserializing constructor that reads
        /// nothing extra.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Same GUID as the truck capacity, used here for capacity per wagon.
        /// </summary>
        const string GuidCapacity = "6edbc43a-ad04-479d-9153-76123bed1537";

        public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
        {
            // The NameChange callback lets the big box rename this vehicle when its name field is
            // edited.
            pbAll = new PropertyAllTrainVehicle(this, setDirty, new NameChangeDelegate(NameChange));
            SetDirty = setDirty;
            pbSmall = null;
            return pbAll;
        }

        public override PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
        {
            // Creating the small box resets pbAll, so a later SaveData reads from this box.
            pbSmall = new PropertySmallTrainVehicle(this, setDirty, toolTip, pmCallback);
            SetDirty = setDirty;
            pbAll = null;
            return pbSmall;
        }

        /// <summary>
        /// The small box is checked through its load and dump time grid instead of its own Verify;
        /// pbSmall must already exist.
        /// </summary>
        public override bool Verify(VerifyTypeEnum type, out string Error)
        {
            Error = "";
            string s;
            switch (type)
            {
                case VerifyTypeEnum.BigPropertyBox:
                    // pbAll must already exist for this case too; if only the small box was
                    // created, this dereferences null.
                    if (!pbAll.Verify(out s))
                        Error +=  s;
                    break;
                case VerifyTypeEnum.SmallPropertyBox:
                    // A newline is added after the table's message, unlike the big box case where
                    // the message is used as it is.
                    if(!DataStorage.Instance.VerifyActivityTable(pbSmall.netFlexGridLoadDumpTimes,false,out s))
                        Error +=  s+"\n";
                    break;
                case VerifyTypeEnum.General:
                    break;
            }
            // Success is judged only by the error text, so a check that fails with an empty
            // message still counts as passed.
            if (Error != "")
                return false;

            return true;
        }

        public override void SaveData()
        {
            // The big box takes priority; its SaveData takes no arguments and writes into this
            // vehicle itself.
            if (pbAll != null)
            {
                pbAll.SaveData();
            }
            else if (pbSmall != null)
            {
                // The small box's error text is not checked, so a failed save leaves no trace
                // here.
                string err="";
                pbSmall.SaveData(out err);
            }
        }

        private void NameChange(GraphicVehicle veh, string newName)
        {
            // The veh argument is ignored; the rename always applies to this instance.
            Name = newName;
        }

        /// <summary>
        /// Copies only the shared speed and acceleration settings; throws if veh is not a
        /// GraphicTrainVehicle. Load and dump times are not copied.
        /// </summary>
        internal override void UpdateFromOtherVehicle(GraphicVehicle veh)
        {
            // The base copy runs first, and the train-specific speed and acceleration values are
            // then set on top of it.
            base.UpdateFromOtherVehicle(veh);
            GraphicTrainVehicle v = (GraphicTrainVehicle)veh;
            SpeedFlatAndDown = v.SpeedFlatAndDown;
            SpeedUp = v.SpeedUp;
            Acceleration = v.Acceleration;
            Deceleration = v.Deceleration;
        }

        public int Wagons
        {
            // The value is passed to the simulation vehicle without any range check here.
            get { return ((TrainVehicle)m_SimVehicle).Wagons; }
            set { ((TrainVehicle)m_SimVehicle).Wagons = value; }
        }

        public int TrammingCapacityPerWagon
        {
            // The report tree also reads and writes this value through GuidCapacity.
            get { return ((TrainVehicle)m_SimVehicle).TrammingCapacityPerWagon; }
            set { ((TrainVehicle)m_SimVehicle).TrammingCapacityPerWagon = value; }
        }

        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get { return base.ActivityTimeType; }
            set
            {
                // The base value is set first, then both time lists are moved to the same
                // distribution type; a null list is skipped.
                base.ActivityTimeType = value;
                if (((TrainVehicle)SimVehicle).LoadTimes != null)
                    ((TrainVehicle)SimVehicle).LoadTimes.SetDistributionType(value);
                if (((TrainVehicle)SimVehicle).DumpTimes != null)
                    ((TrainVehicle)SimVehicle).DumpTimes.SetDistributionType(value);
            }
        }

        public DistributionInfoList LoadTimes
        {
            // The getter returns the simulation vehicle's own list, so changes to its contents act
            // on the train directly.
            get { return ((TrainVehicle)m_SimVehicle).LoadTimes; }
        }

        public DistributionInfoList DumpTimes
        {
            get { return ((TrainVehicle)m_SimVehicle).DumpTimes; }
        }

        public bool UseFillFactor
        {
            get { return ((TrainVehicle)m_SimVehicle).UseFillFactor; }
            set { ((TrainVehicle)m_SimVehicle).UseFillFactor = value; }
        }

        public int WaitTimeIfNotFull
        {
            get { return ((TrainVehicle)m_SimVehicle).WaitTimeIfNotFull; }
            set { ((TrainVehicle)m_SimVehicle).WaitTimeIfNotFull = value; }
        }

        public int TimesEmpty
        {
            get { return ((TrainVehicle)m_SimVehicle).TimesEmpty; }
            set { ((TrainVehicle)m_SimVehicle).TimesEmpty = value; }
        }

        public int TimesEmpty2
        {
            get { return ((TrainVehicle)m_SimVehicle).TimesEmpty2; }
            set { ((TrainVehicle)m_SimVehicle).TimesEmpty2 = value; }
        }

        public int TimesFull
        {
            get { return ((TrainVehicle)m_SimVehicle).TimesFull; }
            set { ((TrainVehicle)m_SimVehicle).TimesFull = value; }
        }

        public List<int[]> StatisticsTimesFullEmpty
        {
            // The list and its arrays are shared with the simulation vehicle, not copied.
            get { return ((TrainVehicle)m_SimVehicle).StatisticsTimesFullEmpty; }
            set { ((TrainVehicle)m_SimVehicle).StatisticsTimesFullEmpty = value; }
        }

        /// <summary>
        /// The cancelled turn, run turn and loaded amount lists have no setter; callers can only
        /// change their contents.
        /// </summary>
        public List<int> StatisticsCancelledTurns
        {
            get { return ((TrainVehicle)m_SimVehicle).StatisticsCancelledTurns; }
        }

        public List<int> StatisticsRunTurns
        {
            get { return ((TrainVehicle)m_SimVehicle).StatisticsRunTurns; }
        }

        public List<double> StatisticsLoadedAmount
        {
            get { return ((TrainVehicle)m_SimVehicle).StatisticsLoadedAmount; }
        }

        public int MinimumFillGrade
        {
            get { return ((TrainVehicle)m_SimVehicle).MinimumFillGrade; }
            set { ((TrainVehicle)m_SimVehicle).MinimumFillGrade = value; }
        }

        public bool PrioritizeMaximumLoad
        {
            get { return ((TrainVehicle)m_SimVehicle).PrioritizeMaximumLoad; }
            set { ((TrainVehicle)m_SimVehicle).PrioritizeMaximumLoad = value; }
        }

        /// <summary>
        /// The capacity GUID returns the per-wagon value, not the total over all wagons.
        /// </summary>
        public override object GetValue(List<CommonInfo> treeInfo, int atIndex)
        {
            // atIndex is advanced after the read, so the base call below subtracts one to pass the
            // original index; with atIndex 2, entry 2 is read and the base gets 2.
            string guid = treeInfo[atIndex++].GUID.ToString();
            switch (guid)
            {
                case GuidCapacity:
                    return TrammingCapacityPerWagon;

                default:
                    return base.GetValue(treeInfo, atIndex - 1);
            }
        }

        public override CommonInfoList GetStructure(List<CommonInfo> treeInfo, int atIndex, ReportType reportType)
        {
            switch (reportType)
            {
                case ReportType.Baby:
                    // An index at or past the end of treeInfo also counts as a match and returns
                    // the structure.
                    if (treeInfo == null || atIndex >= treeInfo.Count || treeInfo[atIndex].GUID == TypeGUID)
                    {
                        CommonInfoList cil = base.GetStructure(treeInfo, atIndex, reportType);
                        // The entry is a BasicDouble with direction Out, while GetValue returns
                        // the int TrammingCapacityPerWagon.
                        CommonInfo ci = new CommonInfo(InfoEnum.BasicDouble, "Capacitet per wagon (kg)", new Guid(GuidCapacity), SimBasics.DirectionEnum.Out, null);
                        cil.Add(ci);
                        return cil;
                    }
                    else
                        throw new Exception("Undefined index for get structure!");
                case ReportType.Mom:
                    // Mom reports match on the instance's uniqueGuid, while Baby reports match on
                    // the shared TypeGUID.
                    if (treeInfo == null || atIndex >= treeInfo.Count || treeInfo[atIndex].GUID == uniqueGuid)
                    {
                        CommonInfoList cil = base.GetStructure(treeInfo, atIndex, reportType);
                        CommonInfo ci = new CommonInfo(InfoEnum.BasicDouble, "Capacitet per wagon (kg)", new Guid(GuidCapacity), SimBasics.DirectionEnum.Out, null);
                        cil.Add(ci);
                        return cil;
                    }
                    else
                        throw new Exception("Undefined index for get structure!");
            }
            // Any report type other than Baby or Mom gets null, not an empty list.
            return null;
        }

        public override void SetValue(List<CommonInfo> treeInfo, int atIndex, object Value)
        {
            // Unlike GetValue, atIndex is not advanced here, so the base receives the same index.
            string guid = treeInfo[atIndex].GUID.ToString();
            switch (guid)
            {
                case GuidCapacity:
                    // The value must be a boxed int.
                    TrammingCapacityPerWagon = (int)Value;
                    break;
                default:
                    base.SetValue(treeInfo, atIndex, Value);
                    break;
            }
        }

        public LTStatisticSettings LTSettings
        {
            get { return ((TrainVehicle)m_SimVehicle).LTSettings; }
            set { ((TrainVehicle)m_SimVehicle).LTSettings = value; }
        }

        /// <summary>
        /// Returns 0 when the vehicle has no work time schedule.
        /// </summary>
        public int TurnsLeft
        {
            get
            {
                if (((TrainVehicle)m_SimVehicle).WorkTimeSchedule == null)
                    return 0;
                // The count comes from the schedule's ForceAllowSearch value.
                return ((TrainVehicle)m_SimVehicle).WorkTimeSchedule.ForceAllowSearch;
            }
        }

        public bool DriveWhenFreeAmountExist
        {
            get { return ((TrainVehicle)m_SimVehicle).DriveWhenFreeAmountExist; }
            set { ((TrainVehicle)m_SimVehicle).DriveWhenFreeAmountExist = value; }
        }

        public Guid WorkQueueGUID
        {
            // Stored on the simulation vehicle; no check is made here that the GUID refers to an
            // existing queue.
            get { return ((TrainVehicle)m_SimVehicle).WorkQueueGUID; }
            set { ((TrainVehicle)m_SimVehicle).WorkQueueGUID = value; }
        }
    }
}
