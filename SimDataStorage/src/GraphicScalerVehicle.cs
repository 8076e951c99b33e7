/*
 * Wraps a ScalerVehicle and keeps its per-face scaling-time list in step with the face profiles.
 * ChangeFaceProfiles adds or removes one entry per face, ChangeActiveFaceProfiles copies each
 * face's Active flag, and UpdateFaceProfileInfo rewrites an entry's ID or GUID. Setting
 * ActivityTimeType pushes the new distribution type into the list. Each of these overrides calls
 * the base first, so the base vehicle data changes before the scaling list does. A full and a
 * small property box are offered over this wrapper, and opening one clears the other, so Verify
 * and SaveData use the one opened last.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

using SimCore;
using SyvoLia.Baseclasses;
using SimBasics;
using SimDataStorage.PropertyBoxes;

namespace SimDataStorage
{
    /// <summary>
    /// Scaling vehicle wrapper: keeps one face-scaling time distribution per face on the
    /// ScalerVehicle.
    /// </summary>
    [Serializable]
    public class GraphicScalerVehicle : GraphicVehicle, 
        ISerializable
    {
        #region GenAll

        /// <summary>
        /// Creates the inner ScalerVehicle, so every cast of SimVehicle to ScalerVehicle in this
        /// class relies on this constructor or on deserialisation having set it.
        /// </summary>
        public GraphicScalerVehicle(string name, Guid id)
        {
            m_SimVehicle = new ScalerVehicle(false, id);
            m_SimVehicle.Name = name;
            this.Type = MineVehicle.VehicleTypeEnum.Scaler;
        }

        protected GraphicScalerVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Writes only the base data, matching the deserialisation constructor, which reads nothing
        /// of its own.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        // PropertyAll
        private SimDataStorage.PropertyBoxes.PropertyAllScalerVehicle pbAll;
        public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
        {
            pbAll = new SimDataStorage.PropertyBoxes.PropertyAllScalerVehicle(this, setDirty, toolTip,
                new NameChangeDelegate(NameChange));
            SetDirty = setDirty;

            // Dropping the small box makes SaveData and Verify act on the full box.
            pbSmall = null;

            return pbAll;
        }

        private SimDataStorage.PropertyBoxes.PropertySmallScalerVehicle pbSmall;
        public override PropertyBoxes.PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
        {
            pbSmall = new SimDataStorage.PropertyBoxes.PropertySmallScalerVehicle(this, setDirty, toolTip, pmCallback);
            SetDirty = setDirty;


            // Dropping the full box makes Verify's BigPropertyBox case unusable until
            // GetPropertyBoxAll is called again.
            pbAll = null;

            return pbSmall;
        }

        public override bool Verify(VerifyTypeEnum type, out string Error)
        {
            Error = "";
            string strErr = "";
            switch (type)
            {
                case VerifyTypeEnum.BigPropertyBox:
                    // Assumes GetPropertyBoxAll was called last, since GetPropertyBoxSmall sets
                    // pbAll to null.
                    if (!pbAll.Verify(out strErr))
                    {
                        Error += strErr;
                    }

                    break;

                case VerifyTypeEnum.SmallPropertyBox:
                    // The small-box message gets a trailing newline; the full-box message does
                    // not.
                    if (!pbSmall.Verify(out strErr))
                    {
                        Error += strErr + "\n";
                    }

                    break;

                case VerifyTypeEnum.General:

                    break;
            }
            // Success only means that no text was collected, so the General case always returns
            // true.
            if (Error != "")
            {
                return false;
            }
            return true;
        }
        public override void SaveData()
        {
            // At most one box is non-null; the small box's output message is discarded.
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
        /// On add, faceObj must be a GraphicFaceProfile; on remove, a boxed int face ID. The new
        /// entry copies the vehicle's current distribution type.
        /// </summary>
        public override void ChangeFaceProfiles(object faceObj, bool add)
        {
            base.ChangeFaceProfiles(faceObj, add);

            if (add)
            {
                GraphicFaceProfile face = (GraphicFaceProfile)faceObj;
                // The list is created lazily on the first added face, using the parameterless
                // constructor, whereas the ActivityTimeType setter creates it with
                // DistributionInfoList(true).
                if ((SimVehicle as ScalerVehicle).FaceScalingActivityTimes == null)
                {
                    (SimVehicle as ScalerVehicle).FaceScalingActivityTimes = new DistributionInfoList();
                }
                DistributionInfo.DistributionEnum dist = this.SimVehicle.ActivityTimes.DistributionType;
                GraphicDistributionInfo info = new GraphicDistributionInfo(dist);
                (SimVehicle as ScalerVehicle).FaceScalingActivityTimes.Add(face.ID, face.GUID, info);                
            }
            else
            {
                // Removal looks up the entry by face ID alone; if no list exists yet, nothing
                // happens.
                int faceId = (int)faceObj;
                if ((SimVehicle as ScalerVehicle).FaceScalingActivityTimes != null)
                {
                    (SimVehicle as ScalerVehicle).FaceScalingActivityTimes.Remove4Face(faceId);
                }
            }
        }

        public override void ChangeActiveFaceProfiles(GraphicFaceProfileList list)
        {
            base.ChangeActiveFaceProfiles(list);

            if (this.FaceScalingActivityTimes != null)
            {
                // The base helper carries each face's Active flag over to the scaling-time
                // entries.
                SetActivityActiveState((SimVehicle as ScalerVehicle).FaceScalingActivityTimes, list);
            }            
        }

        public override void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            base.UpdateFaceProfileInfo(faceID, faceGuid, updateGuid);            
            if (FaceScalingActivityTimes != null)
            {
                // Writes into this array change the stored entries only if its FaceInfo items are
                // the list's own objects. For example, with updateGuid true and faceID 3, every
                // entry with ID 3 takes faceGuid, and all other entries stay as they were.
                DistributionInfoList.FaceInfo[] infos = FaceScalingActivityTimes.GetAllFaceProfileInfos();
                for (int i = 0; i < infos.Length; i++)
                {
                    // updateGuid true matches entries by ID and writes the GUID; false matches by
                    // GUID and writes the ID.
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

        #endregion GenAll

        #region ChangeMethods
        private void NameChange(GraphicVehicle veh, string newName)
        {
            this.Name = newName;
        }
        #endregion ChangeMethods

        /// <summary>
        /// Reads straight from the inner ScalerVehicle. It is null until a face is added or
        /// ActivityTimeType is set, unless the inner vehicle already holds a list.
        /// </summary>
        public DistributionInfoList FaceScalingActivityTimes
        {
            get { return (SimVehicle as ScalerVehicle).FaceScalingActivityTimes; }
        }

        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get
            {
                return base.ActivityTimeType;
            }
            set
            {
                // The base times take the new type first, and then the scaling list follows.
                base.ActivityTimeType = value;
                // Creates the list if missing, so a type set before any face is added still
                // applies to faces added later.
                if ((SimVehicle as ScalerVehicle).FaceScalingActivityTimes == null)
                {
                    (SimVehicle as ScalerVehicle).FaceScalingActivityTimes = new DistributionInfoList(true);
                }
                if ((SimVehicle as ScalerVehicle).FaceScalingActivityTimes != null)
                {
                    (SimVehicle as ScalerVehicle).FaceScalingActivityTimes.SetDistributionType(value);
                }
            }
        }
        
    }
}
