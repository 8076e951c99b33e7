/*
 * Wraps a continuous miner simulation vehicle for the editor. The constructor creates the
 * ContinuousMinerVehicle, and the vehicle-specific properties read and write through casts of it,
 * so this class keeps only the two property box references itself. Building one box clears the
 * other, and SaveData and Verify then act on whichever box is set. Face add, remove, activation
 * and ID/GUID changes go to the base class first and are then mirrored into the bolt, mesh and
 * shotcrete per-face lists, which are created on demand. CanVehiclePerformActivityAtSection
 * narrows the base answer for process activities by their transport method.
 */
using System;
using System.Windows.Forms;

using SimBasics;
using SimCore;
using SyvoLia.Baseclasses;
using SimDataStorage.PropertyBoxes;

namespace SimDataStorage
{
    /// <summary>
    /// Editor-side wrapper around a ContinuousMinerVehicle; keeps bolt, mesh and shotcrete times
    /// per face plus a load speed list.
    /// </summary>
    [Serializable]
    public class GraphicContinuousMinerVehicle : GraphicVehicle
    {
        /// <summary>
        /// Set by GetPropertyBoxAll; null if the small box was built later or if no box has been
        /// built yet.
        /// </summary>
        private PropertyAllContinuousMinerVehicle pbAll;
        /// <summary>
        /// Set by GetPropertyBoxSmall; the two builder methods keep this field and pbAll from both
        /// being set at once.
        /// </summary>
        private PropertySmallContinuousMinerVehicle pbSmall;

        public GraphicContinuousMinerVehicle(string name, Guid id)
        {
            // The simulation object is created first because the Name assignment and every
            // vehicle-specific property below cast m_SimVehicle to ContinuousMinerVehicle.
            m_SimVehicle = new ContinuousMinerVehicle(false, id);
            ((CVehicleBase)m_SimVehicle).Name = name;
            Type = MineVehicle.VehicleTypeEnum.ContinuousMiner;
        }

        /// <summary>
        /// Reads nothing beyond the base data, which matches GetObjectData adding no keys of its
        /// own.
        /// </summary>
        protected GraphicContinuousMinerVehicle(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Any new persistent field added to this class needs both an AddValue here and a matching
        /// read in the deserialization constructor.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Building the full box clears the small box reference, so later SaveData and Verify use
        /// only this one.
        /// </summary>
        public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
        {
            // NameChange is handed to the box so a rename made there is written back to this
            // vehicle's Name.
            pbAll = new PropertyAllContinuousMinerVehicle(this, setDirty, toolTip, NameChange);
            SetDirty = setDirty;
            pbSmall = null;
            return pbAll;
        }

        /// <summary>
        /// Mirrors GetPropertyBoxAll: the small box becomes the only live box, and pbAll is
        /// cleared.
        /// </summary>
        public override PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
        {
            pbSmall = new PropertySmallContinuousMinerVehicle(this, setDirty, toolTip, pmCallback);
            SetDirty = setDirty;
            pbAll = null;
            return pbSmall;
        }

        /// <summary>
        /// The General type and any unknown type check nothing and return true. BigPropertyBox
        /// needs GetPropertyBoxAll to have been called last, and SmallPropertyBox needs
        /// GetPropertyBoxSmall, because the other field is null.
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
                // This path calls SaveData, not Verify, so checking the small box also writes its
                // values and its result is returned as is.
                case VerifyTypeEnum.SmallPropertyBox:
                    return pbSmall.SaveData(out Error);
                case VerifyTypeEnum.General:
                default:
                    break;
            }

            // Success depends only on whether any error text was collected, not directly on the
            // bool that the full box returned.
            if (Error != "") return false;
            return true;
        }

        /// <summary>
        /// Writes the live box back into the vehicle, and does nothing if no box has been built.
        /// The small box's error text is discarded here.
        /// </summary>
        public override void SaveData()
        {
            if (pbAll != null)
                pbAll.SaveData(this);
            else if (pbSmall != null)
            {
                string tmp = "";
                pbSmall.SaveData(out tmp);
            }
        }

        /// <summary>
        /// faceObj is a GraphicFaceProfile when adding and a boxed int face ID when removing.
        /// </summary>
        public override void ChangeFaceProfiles(object faceObj, bool add)
        {
            base.ChangeFaceProfiles(faceObj, add);

         // The base call has already run for both add and remove, so only the three per-face lists
         // are handled below.
         if (add)
            {
                GraphicFaceProfile gfp = (GraphicFaceProfile)faceObj;

                // Any list still missing on the simulation vehicle is created with the
                // parameterless constructor before entries for the new face are added.
                if (((ContinuousMinerVehicle)SimVehicle).BoltActivityTimes == null)
                    ((ContinuousMinerVehicle)SimVehicle).BoltActivityTimes = new DistributionInfoList();
                if (((ContinuousMinerVehicle)SimVehicle).MeshActivityTimes == null)
                    ((ContinuousMinerVehicle)SimVehicle).MeshActivityTimes = new DistributionInfoList();
                if (((ContinuousMinerVehicle)SimVehicle).ShotcreteActivityTimes == null)
                    ((ContinuousMinerVehicle)SimVehicle).ShotcreteActivityTimes = new DistributionInfoList();

                // Each of the three lists gets its own distribution object for the new face,
                // typed like the general activity times.
                SyvoLia.Baseclasses.DistributionInfo.DistributionEnum DistributionType = SimVehicle.ActivityTimes.DistributionType;
                // For example, if ActivityTimes uses distribution type T, the bolt, mesh and
                // shotcrete entries for the new face each start as a separate new distribution of
                // type T, keyed by both face ID and GUID.
                GraphicDistributionInfo gdi = new GraphicDistributionInfo(DistributionType);
                ((ContinuousMinerVehicle)SimVehicle).BoltActivityTimes.Add(gfp.ID, gfp.GUID, (DistributionInfo)gdi);
                ((ContinuousMinerVehicle)SimVehicle).MeshActivityTimes.Add(gfp.ID, gfp.GUID, (DistributionInfo)new GraphicDistributionInfo(DistributionType));
                ((ContinuousMinerVehicle)SimVehicle).ShotcreteActivityTimes.Add(gfp.ID, gfp.GUID, (DistributionInfo)new GraphicDistributionInfo(DistributionType));
            }
            else
            {
                // Unboxing throws InvalidCastException if anything other than a boxed int is
                // passed on removal. Removal matches entries by face ID only.
                int faceID = (int)faceObj;

                // Each list is checked separately because any of them may still be null.
                if (((ContinuousMinerVehicle)SimVehicle).BoltActivityTimes != null)
                    ((ContinuousMinerVehicle)SimVehicle).BoltActivityTimes.Remove4Face(faceID);
                if (((ContinuousMinerVehicle)SimVehicle).MeshActivityTimes != null)
                    ((ContinuousMinerVehicle)SimVehicle).MeshActivityTimes.Remove4Face(faceID);
                if (((ContinuousMinerVehicle)SimVehicle).ShotcreteActivityTimes != null)
                    ((ContinuousMinerVehicle)SimVehicle).ShotcreteActivityTimes.Remove4Face(faceID);
            }
        }

        /// <summary>
        /// Active states are copied entry by entry from list, so faces absent from list keep their
        /// earlier state in the bolt and mesh lists.
        /// </summary>
        public override void ChangeActiveFaceProfiles(GraphicFaceProfileList list)
        {
            base.ChangeActiveFaceProfiles(list);

            // Only bolt and mesh lists are updated here; shotcrete entries keep their active
            // state.
            if (BoltActivityTimes != null)
                for (int index = 0; index < list.Count; index++)
                    BoltActivityTimes.SetActiveState(list[index].ID, list[index].Active);
            if (MeshActivityTimes != null)
                for (int index = 0; index < list.Count; index++)
                    MeshActivityTimes.SetActiveState(list[index].ID, list[index].Active);
        }

        public override void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            base.UpdateFaceProfileInfo(faceID, faceGuid, updateGuid);

            // The same ID/GUID rewrite rule as the water vehicle is applied to the bolt, mesh and
            // shotcrete lists.
            if (BoltActivityTimes != null)
            {
                // Example: with updateGuid true and faceID 5, every bolt entry with ID 5 gets
                // faceGuid. With updateGuid false, every entry whose GUID equals faceGuid gets ID
                // 5.
                DistributionInfoList.FaceInfo[] faceInfos = BoltActivityTimes.GetAllFaceProfileInfos();
                for (int index = 0; index < faceInfos.Length; index++)
                    if (updateGuid && faceInfos[index].ID == faceID)
                        faceInfos[index].GUID = faceGuid;
                    else if (!updateGuid && faceInfos[index].GUID.Equals(faceGuid))
                        faceInfos[index].ID = faceID;
            }
            if (MeshActivityTimes != null)
            {
                DistributionInfoList.FaceInfo[] faceInfos = MeshActivityTimes.GetAllFaceProfileInfos();
                for (int index = 0; index < faceInfos.Length; index++)
                    if (updateGuid && faceInfos[index].ID == faceID)
                        faceInfos[index].GUID = faceGuid;
                    else if (!updateGuid && faceInfos[index].GUID.Equals(faceGuid))
                        faceInfos[index].ID = faceID;
            }
            // Shotcrete is rewritten here even though ChangeActiveFaceProfiles leaves its active
            // states alone.
            if (ShotcreteActivityTimes != null)
            {
                DistributionInfoList.FaceInfo[] faceInfos = ShotcreteActivityTimes.GetAllFaceProfileInfos();
                for (int index = 0; index < faceInfos.Length; index++)
                    if (updateGuid && faceInfos[index].ID == faceID)
                        faceInfos[index].GUID = faceGuid;
                    else if (!updateGuid && faceInfos[index].GUID.Equals(faceGuid))
                        faceInfos[index].ID = faceID;
            }
        }

        /// <summary>
        /// For process activities the base answer is narrowed to cases where the activity uses main
        /// conveyor loading.
        /// </summary>
        public override bool CanVehiclePerformActivityAtSection(int area, IActivity act, ObjectTypeEnum master, int ActivityPhase, RockTypeEnum rockType, out int maxAllowedStep)
        {
            // maxAllowedStep is left exactly as the base set it. Only the bool result can change
            // below, and only for process activities.
            bool result = base.CanVehiclePerformActivityAtSection(area, act, master, ActivityPhase, rockType, out maxAllowedStep);

            if (result && act.Type == ActivityTypeEnum.PROCESS)
            {
                // With no rock type both rock indices 0 and 1 are checked; otherwise only the
                // given rock type index is.
                int start = 0;
                int end = 1;
                if (rockType != RockTypeEnum.EMPTY)
                {
                    // The enum's integer value is used directly as the LTInfo column index, so it
                    // has to fall within the array's second dimension.
                    start = (int)rockType;
                    end = (int)rockType;
                }

                // Reset to false, so a process activity passes only if the loop finds a
                // MainCVLoading entry.
                result = false;
                for (int i = start; !result && i <= end; i++)
                {
                    // Either of the two LTInfo rows using MainCVLoading is enough; the loop stops
                    // on the first match.
                    if (act.LTInfo[0, i].TransportMethod == TransportMethodEnum.MainCVLoading ||
                        act.LTInfo[1, i].TransportMethod == TransportMethodEnum.MainCVLoading)
                        result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Passed to the full property box as its rename callback. The new name is always applied
        /// to this vehicle.
        /// </summary>
        void NameChange(GraphicVehicle veh, string newName)
        {
            Name = newName;
        }

        /// <summary>
        /// The four list properties are read-only views of the simulation vehicle's lists. They can
        /// return null until the lists are created, which is why the face methods above check for
        /// null first.
        /// </summary>
        public DistributionInfoList LoadActivitySpeed
        {
            get { return ((ContinuousMinerVehicle)m_SimVehicle).LoadActivitySpeed; }
        }

        public DistributionInfoList BoltActivityTimes
        {
            get { return ((ContinuousMinerVehicle)m_SimVehicle).BoltActivityTimes; }
        }

        public DistributionInfoList MeshActivityTimes
        {
            get { return ((ContinuousMinerVehicle)m_SimVehicle).MeshActivityTimes; }
        }

        public DistributionInfoList ShotcreteActivityTimes
        {
            get { return ((ContinuousMinerVehicle)m_SimVehicle).ShotcreteActivityTimes; }
        }

        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get { return base.ActivityTimeType; }
            set
            {
                // The base type is set first. Then every missing list is created, so all four
                // lists exist before SetDistributionType runs on them.
                base.ActivityTimeType = value;
                // LoadActivitySpeed is created with false, unlike the other three lists, before
                // all four get the new type.
                if (((ContinuousMinerVehicle)SimVehicle).LoadActivitySpeed == null)
                    ((ContinuousMinerVehicle)SimVehicle).LoadActivitySpeed = new DistributionInfoList(false);
                if (((ContinuousMinerVehicle)SimVehicle).BoltActivityTimes == null)
                    ((ContinuousMinerVehicle)SimVehicle).BoltActivityTimes = new DistributionInfoList(true);
                if (((ContinuousMinerVehicle)SimVehicle).MeshActivityTimes == null)
                    ((ContinuousMinerVehicle)SimVehicle).MeshActivityTimes = new DistributionInfoList(true);
                if (((ContinuousMinerVehicle)SimVehicle).ShotcreteActivityTimes == null)
                    ((ContinuousMinerVehicle)SimVehicle).ShotcreteActivityTimes = new DistributionInfoList(true);

                // Set for all distributions: Use existing method to avoid double statements.
                if (((ContinuousMinerVehicle)SimVehicle).LoadActivitySpeed != null)
                    ((ContinuousMinerVehicle)SimVehicle).LoadActivitySpeed.SetDistributionType(value);
                if (((ContinuousMinerVehicle)SimVehicle).BoltActivityTimes != null)
                    ((ContinuousMinerVehicle)SimVehicle).BoltActivityTimes.SetDistributionType(value);
                if (((ContinuousMinerVehicle)SimVehicle).MeshActivityTimes != null)
                    ((ContinuousMinerVehicle)SimVehicle).MeshActivityTimes.SetDistributionType(value);
                if (((ContinuousMinerVehicle)SimVehicle).ShotcreteActivityTimes != null)
                    ((ContinuousMinerVehicle)SimVehicle).ShotcreteActivityTimes.SetDistributionType(value);
            }
        }

        /// <summary>
        /// These are plain pass-throughs to the simulation vehicle. Nothing here validates the
        /// values or marks the document dirty.
        /// </summary>
        public double LengthPerTurn
        {
            get { return ((ContinuousMinerVehicle)m_SimVehicle).LengthPerTurn; }
            set { ((ContinuousMinerVehicle)m_SimVehicle).LengthPerTurn = value; }
        }

        /// <summary>
        /// UseKilosPerTurn and KilosPerTurn are stored independently. This wrapper does not tie
        /// either of them to LengthPerTurn.
        /// </summary>
        public bool UseKilosPerTurn
        {
            get { return ((ContinuousMinerVehicle)m_SimVehicle).UseKilosPerTurn; }
            set { ((ContinuousMinerVehicle)m_SimVehicle).UseKilosPerTurn = value; }
        }

        public int KilosPerTurn
        {
            get { return ((ContinuousMinerVehicle)m_SimVehicle).KilosPerTurn; }
            set { ((ContinuousMinerVehicle)m_SimVehicle).KilosPerTurn = value; }
        }
    }
}
