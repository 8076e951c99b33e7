/*
 * Wraps a DrillrigVehicle simulation object for editing and reporting. It uses the shared
 * property-box pattern, where the box created last decides what Verify and SaveData act on. It
 * also keeps two per-face distribution lists, bolt and grouting activity times, in step with the
 * face profiles: entries are added or removed with faces, re-keyed when a face's ID or GUID
 * changes, and given the vehicle's distribution type. Boom length is exposed to the generic value
 * tree under a fixed GUID; GetStructure, GetValue and SetValue handle it before falling back to
 * the base class.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization;
using C1.Win.C1FlexGrid;

using SyvoLia.Baseclasses;
using SimDataStorage.PropertyBoxes;

using SimBasics;

namespace SimDataStorage
{
    [Serializable]
    public class GraphicDrillRig : GraphicVehicle, ISerializable, ISimStat
    {
        /// <summary>
        /// Marks the boom-length node in the value tree; it is compared against Guid.ToString
        /// output, which is lowercase with hyphens, so the constant must stay in that format.
        /// </summary>
        const string GuidBoomLength = "beefe72f-c73e-43ce-afa6-c0b5a0d165f1";

        /// <summary>
        /// At most one of pbAll and pbSmall is non-null; each GetPropertyBox call sets its own box
        /// and clears the other.
        /// </summary>
        private PropertyAllDrillrig pbAll = null;
        private PropertySmallDrillrig pbSmall = null;

        public GraphicDrillRig(string name, Guid id)
        {
            m_SimVehicle = new DrillrigVehicle(false, id);
            SimVehicle.Name = name;
            this.Type = MineVehicle.VehicleTypeEnum.Drillrig;
        }

        protected GraphicDrillRig(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
        {
            pbAll = new PropertyAllDrillrig(this, setDirty, toolTip, new NameChangeDelegate(NameChange));
            this.SetDirty = setDirty;
            pbSmall = null;

            return pbAll;
        }

        public override PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
        {
            pbSmall = new PropertySmallDrillrig(this, setDirty, toolTip, pmCallback);
            this.SetDirty = setDirty;
            pbAll = null;

            return pbSmall;
        }

        /// <summary>
        /// Each box case needs its box to have been created by the matching GetPropertyBox call;
        /// small-box messages get a trailing newline, and the general case always passes.
        /// </summary>
        public override bool Verify(VerifyTypeEnum type, out String Error)
        {
            Error = "";

            switch (type)
            {
                case VerifyTypeEnum.BigPropertyBox:
                    if (pbAll.Verify(out string error) == false)
                        Error += error;
                    break;

                case VerifyTypeEnum.SmallPropertyBox:
                    if (pbSmall.Verify(out string error1) == false)
                        Error += error1 + "\n";
                    break;

                case VerifyTypeEnum.General:
                    break;
            }

            if (Error != "")
                return false;

            return true;
        }

        public override void SaveData()
        {
            if (pbAll != null)
            {
                pbAll.SaveData(this);
            }
            else if (pbSmall != null)
                pbSmall.SaveData(out string error);
        }

        /// <summary>
        /// With updateGuid true, entries whose ID matches faceID take faceGuid; with it false,
        /// entries whose GUID matches faceGuid take faceID. The same rule is applied to the bolt
        /// and grouting lists after the base class has updated its own.
        /// </summary>
        public override void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            base.UpdateFaceProfileInfo(faceID, faceGuid, updateGuid);
            if (BoltActivityTimes != null)
            {
                DistributionInfoList.FaceInfo[] faceInfos = BoltActivityTimes.GetAllFaceProfileInfos();
                for (int i = 0; i < faceInfos.Length; i++)
                {
                    if (updateGuid && faceInfos[i].ID == faceID)
                        faceInfos[i].GUID = faceGuid;
                    else if (updateGuid == false && faceInfos[i].GUID.Equals(faceGuid))
                        faceInfos[i].ID = faceID;
                }
            }
            if (GroutingActivityTimes != null)
            {
                DistributionInfoList.FaceInfo[] faceInfos = GroutingActivityTimes.GetAllFaceProfileInfos();
                for (int i = 0; i < faceInfos.Length; i++)
                {
                    if (updateGuid && faceInfos[i].ID == faceID)
                        faceInfos[i].GUID = faceGuid;
                    else if (updateGuid == false && faceInfos[i].GUID.Equals(faceGuid))
                        faceInfos[i].ID = faceID;
                }
            }
        }

        /// <summary>
        /// maxAllowedStep reports how far the checks got: 0 when the master differs, 1 when the
        /// area is ruled out, 2 when AllowedActivities excludes the type, 3 when PossibleActivities
        /// lacks it, and -1 for loading outside phase 0. A null AllowedActivities lets every type
        /// past step 2.
        /// </summary>
        public override bool CanVehiclePerformActivityAtSection(int area, IActivity act, ObjectTypeEnum master, int ActivityPhase, RockTypeEnum rockType, out int maxAllowedStep)
        {
            int step = 0;
            maxAllowedStep = step;

            if (MasterVehicle != master)	//en je moet wel je master vehicle gebruiken om goed te kijken!
                return false;

            step = 1;
            maxAllowedStep = step;
            if (CanWorkInArea(area) == false) //kijken of dit section wel gemined moet worden en of er een activiteit maken wordt volgens deze vehicle in dit section
                return false;

            step = 2;
            maxAllowedStep = step;
            if (AllowedActivities != null && !AllowedActivities.Contains(act.Type))
                return false;

            step = 3;
            maxAllowedStep = step;

            // The loop stops at the first match, so i equal to the array length means the activity
            // type was not found.
            int i = 0;
            for (; i < PossibleActivities.Length && PossibleActivities[i] != act.Type; i++)
                ; //kijken of deze vehicle wel de juiste activiteit kan maken!

            if (i < PossibleActivities.Length)	//activiteit is gevonden
            {
                // Loading is accepted only in phase 0: a Loading activity with ActivityPhase 1
                // returns false with maxAllowedStep -1, while phase 0 returns true.
                if (act.Type == ActivityTypeEnum.Loading)
                {
                    if (ActivityPhase != 0)
                    {
                        maxAllowedStep = -1;
                        return false;
                    }
                }
                return true;
            }

            return false;
        }

        private void NameChange(GraphicVehicle veh, string newName)
        {
            this.Name = newName;
        }

        /// <summary>
        /// faceObj is a GraphicFaceProfile when adding and a boxed int face ID when removing; any
        /// other type throws InvalidCastException at the cast.
        /// </summary>
        public override void ChangeFaceProfiles(object faceObj, bool add)
        {
            base.ChangeFaceProfiles(faceObj, add);

            if (add)
            {
                GraphicFaceProfile faceProfile = (GraphicFaceProfile)faceObj;

                //init timeinfo
                if (((DrillrigVehicle)SimVehicle).BoltActivityTimes == null)
                    ((DrillrigVehicle)SimVehicle).BoltActivityTimes = new DistributionInfoList();

                if (((DrillrigVehicle)SimVehicle).GroutingActivityTimes == null)
                    ((DrillrigVehicle)SimVehicle).GroutingActivityTimes = new DistributionInfoList();

                // Both lists take the distribution type of the vehicle's general activity times,
                // and each list gets its own GraphicDistributionInfo instance, so the bolt and
                // grouting entries are separate objects.
                DistributionInfo.DistributionEnum dist = SimVehicle.ActivityTimes.DistributionType;
                GraphicDistributionInfo dinf = new GraphicDistributionInfo(dist);
                ((DrillrigVehicle)SimVehicle).BoltActivityTimes.Add(faceProfile.ID, faceProfile.GUID, dinf);

                dinf = new GraphicDistributionInfo(dist);
                ((DrillrigVehicle)SimVehicle).GroutingActivityTimes.Add(faceProfile.ID, faceProfile.GUID, dinf);
            }
            else
            {
                int id = (int)faceObj;
                //remove timeinfo
                if (((DrillrigVehicle)SimVehicle).BoltActivityTimes != null)
                    ((DrillrigVehicle)SimVehicle).BoltActivityTimes.Remove4Face(id);

                if (((DrillrigVehicle)SimVehicle).GroutingActivityTimes != null)
                    ((DrillrigVehicle)SimVehicle).GroutingActivityTimes.Remove4Face(id);
            }
        }

        /// <summary>
        /// Applies the active state from list to both per-face lists after the base class does its
        /// own, skipping a list that has not been created yet.
        /// </summary>
        public override void ChangeActiveFaceProfiles(GraphicFaceProfileList list)
        {
            base.ChangeActiveFaceProfiles(list);

            if (BoltActivityTimes != null)
                SetActivityActiveState(BoltActivityTimes, list);

            if (GroutingActivityTimes != null)
                SetActivityActiveState(GroutingActivityTimes, list);
        }

        public double BoomLength { get { return ((DrillrigVehicle)m_SimVehicle).BoomLength; } set { ((DrillrigVehicle)m_SimVehicle).BoomLength = value; } }
        public DistributionInfoList BoltActivityTimes { get { return ((DrillrigVehicle)m_SimVehicle).BoltActivityTimes; } }

        /// <summary>
        /// Setting the type first creates any missing list with DistributionInfoList(true), so both
        /// lists always receive the new type.
        /// </summary>
        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            set
            {
                base.ActivityTimeType = value;
                if (((DrillrigVehicle)SimVehicle).BoltActivityTimes == null)
                    ((DrillrigVehicle)SimVehicle).BoltActivityTimes = new DistributionInfoList(true);

                if (((DrillrigVehicle)SimVehicle).BoltActivityTimes != null)
                    ((DrillrigVehicle)SimVehicle).BoltActivityTimes.SetDistributionType(value);

                if (((DrillrigVehicle)SimVehicle).GroutingActivityTimes == null)
                    ((DrillrigVehicle)SimVehicle).GroutingActivityTimes = new DistributionInfoList(true);

                if (((DrillrigVehicle)SimVehicle).GroutingActivityTimes != null)
                    ((DrillrigVehicle)SimVehicle).GroutingActivityTimes.SetDistributionType(value);
            }
        }
        public DistributionInfoList GroutingActivityTimes { get { return ((DrillrigVehicle)m_SimVehicle).GroutingActivityTimes; } }

        public override object GetValue(List<CommonInfo> treeInfo, int atIndex)
        {
            // The post-increment reads the node at atIndex, and the default branch undoes it so
            // the base class gets the original index; e.g. atIndex 2 reads treeInfo[2] and, if
            // that is not boom length, calls base with 2.
            Guid id = treeInfo[atIndex++].GUID;
            switch (id.ToString())
            {
                case GuidBoomLength:
                    return BoomLength;
                default:
                    return base.GetValue(treeInfo, --atIndex);
            }
        }

        public override CommonInfoList GetStructure(List<CommonInfo> treeInfo, int atIndex, ReportType reportType)
        {
            // The structure is built only at the root: a null tree, an index past the end, or a
            // node matching this vehicle's type or instance GUID; any other node throws. The
            // boom-length entry is appended after the base entries.
            if (treeInfo == null || atIndex >= treeInfo.Count || treeInfo[atIndex].GUID == TypeGUID || treeInfo[atIndex].GUID == UniqueGuid)
            {
                CommonInfoList lst = base.GetStructure(treeInfo, atIndex, reportType);
                CommonInfo val = new CommonInfo(InfoEnum.Floating_point, "Boom length", new Guid(GuidBoomLength), SimBasics.DirectionEnum.In, null);
                lst.Add(val);
                return lst;
            }
            else
                throw new Exception("Undefined index for get structure!");
        }

        public override void SetValue(List<CommonInfo> treeInfo, int atIndex, object Value)
        {
            Guid id = treeInfo[atIndex].GUID;
            switch (id.ToString())
            {
                case GuidBoomLength:
                    BoomLength = Convert.ToDouble(Value);
                    break;

                default:
                    base.SetValue(treeInfo, atIndex, Value);
                    break;

            }
        }

        /// <summary>
        /// Reads and replaces the production activity-time list held by the wrapped simulation
        /// object.
        /// </summary>
        public DistributionInfoList ActivityTimesForProduction { get { return m_SimVehicle.ActivityTimesForProduction; } set { m_SimVehicle.ActivityTimesForProduction = value; } }
    }
}
