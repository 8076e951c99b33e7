/*
 * Wraps a simulation water vehicle for the editor, passing water-specific settings through to the
 * WaterVehicle it creates. Panels are built and verified in the same way as other graphic
 * vehicles, and the last one built is used by Verify and SaveData. Face-profile changes update the
 * base vehicle and keep a per-face list of water-cleaning times in step with the face profiles.
 * The ActivityTimeType setter applies the chosen distribution to the cleaning times as well.
 */
using System;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using SimCore;
using SimDataStorage.PropertyBoxes;

namespace SimDataStorage
{
    [Serializable]
    public class GraphicWaterVehicle : GraphicVehicle
    {
        // The water vehicle's panel is the one built under the name PropertyAllLongHoleVehicle (its designer names it PropertyAllWaterVehicle).
        private PropertyAllLongHoleVehicle pbAll;
        /// <summary>
        /// Each GetPropertyBox method nulls the other panel, so at most one is set at a time.
        /// </summary>
        private PropertySmallWaterVehicle pbSmall;

        public GraphicWaterVehicle(string name, Guid id)
        {
            m_SimVehicle = new WaterVehicle(false, id);
            ((CVehicleBase)m_SimVehicle).Name = name;
            Type = MineVehicle.VehicleTypeEnum.WaterVehicle;
        }

        /// <summary>
        /// Nothing beyond the base is read, so both panel fields are null after deserialization.
        /// </summary>
        protected GraphicWaterVehicle(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
        {
            pbAll = new PropertyAllLongHoleVehicle(this, setDirty, toolTip, NameChange);
            SetDirty = setDirty;
            pbSmall = null;
            return pbAll;
        }

        public override PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
        {
            pbSmall = new PropertySmallWaterVehicle(this, setDirty, toolTip, pmCallback);
            SetDirty = setDirty;
            pbAll = null;
            return pbSmall;
        }

        /// <summary>
        /// Each box type needs its matching panel to have been built last; General always passes.
        /// </summary>
        public override bool Verify(VerifyTypeEnum type, out string Error)
        {
            Error = "";
            string tmpError;

            switch (type)
            {
                case VerifyTypeEnum.BigPropertyBox:
                    if (!pbAll.Verify(out tmpError)) Error += tmpError;
                    break;
                case VerifyTypeEnum.SmallPropertyBox:
                    return pbSmall.Verify(out Error);
                case VerifyTypeEnum.General:
                default:
                    break;
            }

            if (Error != "") return false;
            return true;
        }

        public override void SaveData()
        {
            if (pbAll != null)
                pbAll.SaveData(this);
            else if (pbSmall != null)
            {
                string tmp = "";
                // The small panel's message is discarded.
                pbSmall.SaveData(out tmp);
            }
        }

        /// <summary>
        /// faceObj is a GraphicFaceProfile when adding and an int face ID when removing.
        /// </summary>
        public override void ChangeFaceProfiles(object faceObj, bool add)
        {
            base.ChangeFaceProfiles(faceObj, add);

            if (add)
            {
                GraphicFaceProfile gfp = (GraphicFaceProfile)faceObj;

                if (((WaterVehicle)SimVehicle).WaterCleaningActivityTimes == null)
                    ((WaterVehicle)SimVehicle).WaterCleaningActivityTimes = new DistributionInfoList();

                // A new face entry uses the vehicle's general activity-time distribution type, so
                // it matches the kind already in use.
                SyvoLia.Baseclasses.DistributionInfo.DistributionEnum DistributionType = SimVehicle.ActivityTimes.DistributionType;
                GraphicDistributionInfo gdi = new GraphicDistributionInfo(DistributionType);
                ((WaterVehicle)SimVehicle).WaterCleaningActivityTimes.Add(gfp.ID, gfp.GUID, (DistributionInfo)gdi);
            }
            else
            {
                // Removal is skipped when no cleaning-time list exists.
                int faceID = (int)faceObj;

                if (((WaterVehicle)SimVehicle).WaterCleaningActivityTimes != null)
                    ((WaterVehicle)SimVehicle).WaterCleaningActivityTimes.Remove4Face(faceID);
            }
        }

        public override void ChangeActiveFaceProfiles(GraphicFaceProfileList list)
        {
            base.ChangeActiveFaceProfiles(list);

            // Each face in the list passes its Active flag to the cleaning-time entry with the
            // same ID.
            if (WaterCleaningActivityTimes != null)
                for (int index = 0; index < list.Count; index++)
                    WaterCleaningActivityTimes.SetActiveState(list[index].ID, list[index].Active);
        }

        /// <summary>
        /// With updateGuid, entries with faceID get faceGuid. Without it, entries with faceGuid get
        /// faceID. For example, a face renumbered from 3 to 5 calls (5, guid, false), and its entry
        /// with that GUID takes ID 5.
        /// </summary>
        public override void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            base.UpdateFaceProfileInfo(faceID, faceGuid, updateGuid);

            if (WaterCleaningActivityTimes != null)
            {
                DistributionInfoList.FaceInfo[] faceInfos = WaterCleaningActivityTimes.GetAllFaceProfileInfos();
                for (int index = 0; index < faceInfos.Length; index++)
                    if (updateGuid && faceInfos[index].ID == faceID)
                        faceInfos[index].GUID = faceGuid;
                    else if (!updateGuid && faceInfos[index].GUID.Equals(faceGuid))
                        faceInfos[index].ID = faceID;
            }
        }

        void NameChange(GraphicVehicle veh, string newName)
        {
            Name = newName;
        }

        /// <summary>
        /// Read-only here; ChangeFaceProfiles and the ActivityTimeType setter create the list when
        /// it is missing.
        /// </summary>
        public DistributionInfoList WaterCleaningActivityTimes
        {
            get { return ((WaterVehicle)m_SimVehicle).WaterCleaningActivityTimes; }
        }

        /// <summary>
        /// Stored on the simulation vehicle; this wrapper holds no copy.
        /// </summary>
        public int FillTimeInSeconds { 
            get { return ((WaterVehicle)m_SimVehicle).FillTimeInSeconds; } 
            set { ((WaterVehicle)m_SimVehicle).FillTimeInSeconds = value; } 
        }

        public bool UnlimitedWaterCapacity
        {
            get { return ((WaterVehicle)m_SimVehicle).UnlimitedWaterCapacity; }
            set { ((WaterVehicle)m_SimVehicle).UnlimitedWaterCapacity = value; }
        }

        /// <summary>
        /// The base type is set first, then the cleaning-time list, created if needed, takes the
        /// same distribution type.
        /// </summary>
        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get { return base.ActivityTimeType; }
            set
            {
                base.ActivityTimeType = value;
                if (((WaterVehicle)SimVehicle).WaterCleaningActivityTimes == null)
                    ((WaterVehicle)SimVehicle).WaterCleaningActivityTimes = new DistributionInfoList(true);
                // Set for all distributions: Use existing method to avoid double statements.
                if (((WaterVehicle)SimVehicle).WaterCleaningActivityTimes != null)
                    ((WaterVehicle)SimVehicle).WaterCleaningActivityTimes.SetDistributionType(value);
            }
        }
    }
}
