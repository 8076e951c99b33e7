/*
 * Wraps a bolting vehicle model for the editor and statistics tree. It builds a BoltVehicle and
 * hands out either a full or a small property box, keeping only the one built last. It keeps two
 * per-face distribution lists on the model (bolt times and mesh times, the latter exposed as
 * WiringActivityTimes) in step as face profiles are added, removed, re-identified or switched
 * active. It limits bolting and mesh support activities by phase and by the vehicle's activity
 * features. It publishes a read-only "Bolting times" node through GetStructure, GetValue and
 * SetValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization;


using SimBasics;
using SimCore;
using SyvoLia;
using SyvoLia.Baseclasses;
using SimDataStorage.PropertyBoxes;

namespace SimDataStorage
{
    [Serializable]
    public class GraphicBoltVehicle :
		GraphicVehicle, 
		ISerializable, ISimStat
    {
        #region GenAll
        /// <summary>
        /// GUID of the "Bolting times" tree node. It is compared with Guid.ToString() output, so it
        /// must stay in that lowercase, hyphenated form or the switch cases in GetValue,
        /// GetStructure and SetValue will never match.
        /// </summary>
        private const string GuidBoltTimes = "109a0e02-8b6c-439d-8269-0522df16fa2d";

        /// <summary>
        /// Creates the underlying BoltVehicle with the given id and name, and tags this wrapper as
        /// a BoltDriller.
        /// </summary>
        public GraphicBoltVehicle(string name, Guid id)
        {
            m_SimVehicle = new BoltVehicle(false, id);
            m_SimVehicle.Name = name;
            Type = MineVehicle.VehicleTypeEnum.BoltDriller;
        }

        /// <summary>
        /// Deserialization constructor; every stored field is restored by the base class.
        /// </summary>
        protected GraphicBoltVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Writes the constant 1 under the key "glV" after the base data; nothing in this class
            // reads it back.
            Int32 tmpInt = 1;
            info.AddValue("glV", tmpInt);
        }

        // PropertyAll
        private SimDataStorage.PropertyBoxes.PropertyAllBoltVehicle pbAll;
        public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
        {
            // The full box edits the BoltVehicle directly, and NameChange is passed in so renames
            // made in the box reach this wrapper's Name.
            pbAll = new SimDataStorage.PropertyBoxes.PropertyAllBoltVehicle((BoltVehicle)m_SimVehicle, 
                setDirty, toolTip, new NameChangeDelegate(NameChange));
            SetDirty = setDirty;

            // Dropping the small box makes SaveData write from this full box rather than from a
            // stale small one.
            pbSmall = null;

            return pbAll;
        }

        // Prop small
        private SimDataStorage.PropertyBoxes.PropertySmallBoltVehicle pbSmall;
        public override SimDataStorage.PropertyBoxes.PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty,
            ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
        {
            // Unlike the full box, the small box receives this wrapper rather than the simulation
            // vehicle.
            pbSmall = new SimDataStorage.PropertyBoxes.PropertySmallBoltVehicle(this, setDirty, toolTip, pmCallback);
            SetDirty = setDirty;


            // Mirrors GetPropertyBoxAll: only the most recently built box stays live for SaveData.
            pbAll = null;

            return pbSmall;
        }

        // Verify
        public override bool Verify(VerifyTypeEnum type, out string Error)
        {
            // Errors accumulate in Error, and the method returns true only when it stays empty.
            // The BigPropertyBox case calls pbAll, so GetPropertyBoxAll must have run since the
            // last GetPropertyBoxSmall. SmallPropertyBox and General add no errors and so always
            // pass.
            Error = "";
            string strErr = "";
            switch (type)
            {
                case VerifyTypeEnum.BigPropertyBox:
                    if (!pbAll.Verify(out strErr))
                    {
                        Error += strErr;
                    }

                    break;

                case VerifyTypeEnum.SmallPropertyBox:

                    break;

                case VerifyTypeEnum.General:

                    break;
            }
            if (Error != "")
            {
                return false;
            }
            return true;
        }
        public override void SaveData()
        {
            // The full box wins if both could exist. The small box's info output is read into a
            // local and discarded.
            if (pbAll != null)
            {
                pbAll.SaveData(this);
            }
            else if (pbSmall != null)
            {
                string info = "";
                pbSmall.SaveData(out info);
            }
        }

        /// <summary>
        /// On add, faceObj must be a GraphicFaceProfile; on remove it must be a boxed int face ID,
        /// or the casts throw.
        /// </summary>
        public override void ChangeFaceProfiles(object faceObj, bool add)
        {
            base.ChangeFaceProfiles(faceObj, add);

            if (add)
            {
                GraphicFaceProfile face = (GraphicFaceProfile)faceObj;
                // Both lists are created lazily here, so the first added face also creates them.
                if ((SimVehicle as BoltVehicle).BoltActivityTimes == null)
                {
                    (SimVehicle as BoltVehicle).BoltActivityTimes = new DistributionInfoList();
                }
                // New face entries take the vehicle's general ActivityTimes distribution type, so
                // a face added later starts with the same kind of distribution as the rest.
                DistributionInfo.DistributionEnum dist = this.SimVehicle.ActivityTimes.DistributionType;
                GraphicDistributionInfo info = new GraphicDistributionInfo(dist);
                (SimVehicle as BoltVehicle).BoltActivityTimes.Add(face.ID, face.GUID, info);

                if ((SimVehicle as BoltVehicle).MeshActivityTimes == null)
                {
                    (SimVehicle as BoltVehicle).MeshActivityTimes = new DistributionInfoList();
                }
                dist = this.SimVehicle.ActivityTimes.DistributionType;
                info = new GraphicDistributionInfo(dist);
                (SimVehicle as BoltVehicle).MeshActivityTimes.Add(face.ID, face.GUID, info);
            }
            else
            {
                // The face's entry is taken out of BoltActivityTimes here; mesh entries for
                // vanished faces are pruned by FaceProfileListChange.
                int faceId = (int)faceObj;
                if ((SimVehicle as BoltVehicle).BoltActivityTimes != null)
                {
                    (SimVehicle as BoltVehicle).BoltActivityTimes.Remove4Face(faceId);
                }
            }
        }

        public override void ChangeActiveFaceProfiles(GraphicFaceProfileList list)
        {
            // Base handles its own lists first. Then each profile's Active flag is copied by face
            // ID into whichever of the two lists exist.
            base.ChangeActiveFaceProfiles(list);

            if (this.BoltActivityTimes != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    this.BoltActivityTimes.SetActiveState(list[i].ID, list[i].Active);
                }
            }

            if (this.WiringActivityTimes != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    this.WiringActivityTimes.SetActiveState(list[i].ID, list[i].Active);
                }
            }
        }

        public override bool CanVehiclePerformActivityAtSection(int area, IActivity act, 
            ObjectTypeEnum master, int ActivityPhase, RockTypeEnum rockType, out int maxAllowedStep)
        {
            // The base check must pass first. A false result from the base is returned unchanged,
            // and maxAllowedStep is whatever the base set.
            bool res = base.CanVehiclePerformActivityAtSection(area, act, master, ActivityPhase, rockType, out maxAllowedStep);
            if (res)
            {
                // Once the base allows it, the result depends on the activity type and phase.
                // Bolting is allowed in any phase when Defined, in phases 0 or 1 when
                // Complementary, and only in phase 1 when Normal; for example Normal with phase 0
                // falls through to false. Mesh support needs Defined or Unknown. Any other
                // activity type returns false even though the base allowed it.
                switch (act.Type)
                {
                    case ActivityTypeEnum.Bolting:
                        switch (this.ActivityFeatures)
                        {
                            case ActivityFeaturesEnum.Defined:
                                return true;

                            case ActivityFeaturesEnum.Complementary:
                                if (ActivityPhase == 0 || ActivityPhase == 1)
                                {
                                    return true;
                                }

                                break;
                            case ActivityFeaturesEnum.Normal:
                                if (ActivityPhase == 1)
                                {
                                    return true;
                                }

                                break;
                        }
                        break;

                    case ActivityTypeEnum.MeshSupport:
                        switch (this.ActivityFeatures)
                        {
                            case ActivityFeaturesEnum.Defined:
                            case ActivityFeaturesEnum.Unknown:
                                return true;
                        }
                        break;
                }
                return false;
            }
            return res;
        }

        public override void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            // With updateGuid true, entries whose ID equals faceID take faceGuid. With updateGuid
            // false, entries whose GUID equals faceGuid take faceID. The same rule is applied to
            // both the bolt and the wiring lists.
            base.UpdateFaceProfileInfo(faceID, faceGuid, updateGuid);
            DistributionInfoList.FaceInfo[] infos = null;
            if (BoltActivityTimes != null)
            {
                infos = BoltActivityTimes.GetAllFaceProfileInfos();
                for (int i = 0; i < infos.Length; i++)
                {
                    if (updateGuid && infos[i].ID == faceID)
                    {
                        infos[i].GUID = faceGuid;
                    }
                    else if (!updateGuid && infos[i].GUID.Equals(faceGuid))
                    {
                        infos[i].ID = faceID;
                    }
                }
            }
            if (WiringActivityTimes != null)
            {
                infos = WiringActivityTimes.GetAllFaceProfileInfos();
                for (int i = 0; i < infos.Length; i++)
                {
                    if (updateGuid && infos[i].ID == faceID)
                    {
                        infos[i].GUID = faceGuid;
                    }
                    else if (!updateGuid && infos[i].GUID.Equals(faceGuid))
                    {
                        infos[i].ID = faceID;
                    }
                }
            }
        }

        public override void FaceProfileListChange(GraphicFaceProfileList list, bool updateActive)
        {
            // The base is told not to update active states, so that ChangeActiveFaceProfiles at
            // the end can do it once for the base and both lists together. That final call happens
            // whenever updateActive is true.
            bool trueUpdateActive = updateActive;
            base.FaceProfileListChange(list, false);

            if (this.WiringActivityTimes != null)
            {
                // Every face ID stored in the wiring list that FindProfile cannot locate in the
                // new list (index < 0) is removed. For example, if the stored faces are {2, 5} and
                // the new list holds only 2, face 5 is dropped.
                int[] faceContained = this.WiringActivityTimes.GetFaceProfiles();
                if (faceContained != null)
                {
                    int i;
                    int index;
                    bool res = false;
                    for (i = 0; i < faceContained.Length; i++)
                    {
                        list.FindProfile(faceContained[i], out index);
                        if (index < 0)
                        {
                            this.WiringActivityTimes.Remove4Face(faceContained[i]);
                            res = true;
                        }
                    }
                    if (res)
                    {
                        faceContained = this.WiringActivityTimes.GetFaceProfiles();
                    }
                }
                if (updateActive)
                {
                    trueUpdateActive = true;
                }
            }

            if (this.BoltActivityTimes != null)
            {
                // Same pruning as above, applied to the bolt list.
                int[] faceContained = this.BoltActivityTimes.GetFaceProfiles();
                if (faceContained != null)
                {
                    int i;
                    int index;
                    bool res = false;
                    for (i = 0; i < faceContained.Length; i++)
                    {
                        list.FindProfile(faceContained[i], out index);
                        if (index < 0)
                        {
                            this.BoltActivityTimes.Remove4Face(faceContained[i]);
                            res = true;
                        }
                    }
                    if (res)
                    {
                        faceContained = this.BoltActivityTimes.GetFaceProfiles();
                    }
                }
                if (updateActive)
                {
                    trueUpdateActive = true;
                }
            }

            if (trueUpdateActive)
            {
                this.ChangeActiveFaceProfiles(list);
            }

        }
        #endregion GenAll

        #region ChangeMethods
        /// <summary>
        /// Handed to the full property box as its NameChangeDelegate; the veh argument is ignored
        /// and this wrapper is renamed.
        /// </summary>
        private void NameChange(GraphicVehicle veh, string newName)
        {
            this.Name = newName;
        }
        #endregion ChangeMethods

        #region ISimStat Members
        /// <summary>
        /// Read and written straight on the BoltVehicle. CanVehiclePerformActivityAtSection uses it
        /// to decide which bolting phases and mesh support are allowed.
        /// </summary>
        public ActivityFeaturesEnum ActivityFeatures
        {
            get { return (m_SimVehicle as BoltVehicle).ActivityFeatures; }
            set { (m_SimVehicle as BoltVehicle).ActivityFeatures = value; }
        }

        /// <summary>
        /// Read-only view of the model's bolt list; it may be null until a face is added,
        /// ActivityTimeType is set, or GetStructure creates it.
        /// </summary>
        public DistributionInfoList BoltActivityTimes
        {
            get { return (m_SimVehicle as BoltVehicle).BoltActivityTimes; }
        }

        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get
            {
                return base.ActivityTimeType;
            }
            set
            {
                // After the base type is set, both lists are created with
                // DistributionInfoList(true) if missing and then given the new type. After a set,
                // neither list is null and both carry the same type as the base.
                base.ActivityTimeType = value;
                if ((SimVehicle as BoltVehicle).BoltActivityTimes == null)
                {
                    (SimVehicle as BoltVehicle).BoltActivityTimes = new DistributionInfoList(true);
                }
                if ((SimVehicle as BoltVehicle).MeshActivityTimes == null)
                {
                    (SimVehicle as BoltVehicle).MeshActivityTimes = new DistributionInfoList(true);
                }
                if ((SimVehicle as BoltVehicle).BoltActivityTimes != null)
                {
                    (SimVehicle as BoltVehicle).BoltActivityTimes.SetDistributionType(value);
                }
                if ((SimVehicle as BoltVehicle).MeshActivityTimes != null)
                {
                    (SimVehicle as BoltVehicle).MeshActivityTimes.SetDistributionType(value);
                }
            }
        }

        /// <summary>
        /// Exposes the model's MeshActivityTimes under the name WiringActivityTimes; both names
        /// refer to the same list.
        /// </summary>
        public DistributionInfoList WiringActivityTimes
        {
            get { return (m_SimVehicle as BoltVehicle).MeshActivityTimes; }
        }

        public override object GetValue(List<CommonInfo> treeInfo, int atIndex)
        {
            // The bolt-times node returns the fixed list {8, 2, 5, 7}; every other GUID is
            // resolved by the base class.
            CommonInfo objectInfo = treeInfo[atIndex];

            switch (objectInfo.GUID.ToString())
            {
                case GuidBoltTimes:
                    return new ArrayList { 8, 2, 5, 7 };
            }
            return base.GetValue(treeInfo, atIndex);
        }

        public override CommonInfoList GetStructure(List<CommonInfo> treeInfo, int atIndex, ReportType reportType)
        {
            CommonInfo info;
            CommonInfoList infos = null;

            switch (reportType)
            {
                case ReportType.Descendant:
                    // The root case covers a null tree, an index past the end, or a node carrying
                    // this type's GUID. It returns the base structure plus one List node for
                    // bolting times.
                    if (treeInfo == null || atIndex >= treeInfo.Count || treeInfo[atIndex].GUID == TypeGUID)
                    {
                        infos = base.GetStructure(treeInfo, atIndex, reportType);

                        // The format string has no placeholder, so the extra argument 1 is ignored
                        // and the label stays "Bolting times".
                        info = new CommonInfo(InfoEnum.List, string.Format( "Bolting times",1 ),
                            new Guid(GuidBoltTimes), SimBasics.DirectionEnum.Decrease, null);
                        infos.Add(info);
                        return infos;
                    }
                    string guidString = treeInfo[atIndex].GUID.ToString();

                    switch (guidString)
                    {
                        // Lists one FaceTime node per stored distribution (inactive ones excluded
                        // via the false argument), creating the bolt list first if needed. Returns
                        // null if there are no distributions.
                        case GuidBoltTimes:
                            infos = new CommonInfoList();
                            int[] faceIDs = null;
                            if (BoltActivityTimes == null)
                            {
                                (SimVehicle as BoltVehicle).BoltActivityTimes = new DistributionInfoList();
                            }
                            DistributionInfo[] dists = BoltActivityTimes.GetAllDistributions(false, out faceIDs);
                            if (dists == null)
                            {
                                return null;
                            }
                            GraphicFaceProfile prof = null;
                            int index;
                            for (int i = 0; i < dists.Length; i++)
                            {
                                // Each face ID must exist in DataStorage's defined face profiles,
                                // since prof.GUID is read without a null check. Labels carry the
                                // face ID and its position, e.g. faces 3 and 7 give "Bolting times
                                // for face 3 0" and "Bolting times for face 7 1".
                                prof = (GraphicFaceProfile)DataStorage.Instance.DefinedFaceProfiles.FindProfile(faceIDs[i], out index);
                                info = new CommonInfo(InfoEnum.FaceTime, string.Format("Bolting times for face {0} {1}",faceIDs[i],i), 
                                    prof.GUID, SimBasics.DirectionEnum.Decrease, null);
                                infos.Add(info);
                            }                            
                            return infos;                            
                        default:
                            // Any node below this vehicle other than bolting times is unexpected
                            // here and throws.
                            throw new Exception("Undefined guid for get structure!");
                    }                    
                    
                // List reports add nothing for this vehicle and fall through to return null.
                case ReportType.List:
                    break;
            }
            return null;
        }

        public override void SetValue(List<CommonInfo> treeInfo, int atIndex, object Value)
        {
            string GuidString;
            // Reads the current node while advancing atIndex. Bolting times are read-only, so a
            // set on that node is ignored.
            GuidString = treeInfo[atIndex++].GUID.ToString();
            switch (GuidString)
            {
                case GuidBoltTimes:
                    return;

            }
            // Restores atIndex so the base receives the same position this method was given.
            atIndex--;

            base.SetValue(treeInfo, atIndex, Value);
        }
        #endregion
    }
}
