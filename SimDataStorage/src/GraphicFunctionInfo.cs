using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// A class containing information about a singular function.
    /// </summary>
    [Serializable]
    public class GraphicFunctionInfoDrilling : FunctionInfoDrilling, ISerializable, IGraphicFunctionInfo
    {
        #region constructors and destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public GraphicFunctionInfoDrilling()
        {
        }
        #endregion


        #region "ISerializable"

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected GraphicFunctionInfoDrilling(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Streams written before the version field existed have no gfidVer entry. In that case
            // the failed lookup is swallowed and the stream is read as version 0.
            int fiVer = 0;
            try
            {
                fiVer = info.GetInt32("gfidVer");
            }
            catch { }

            // Versions 0 and 1 store nothing beyond the base class. Any higher version is
            // rejected, so files written by newer code fail to load.
            switch (fiVer)
            {
                case 0:
                case 1:
                    {
                        break;
                    }

                default:
                    {
                        throw new Exception("Not supported version for multi functional list class!");
                    }
            }
        }
        /// <summary>
        /// Serializes this instance into the provided <see cref="SerializationInfo"/>.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The version key must be unique in the hierarchy, because the base class writes into
            // the same SerializationInfo.
            info.AddValue("gfidVer", 1); // version
        }

        #endregion

        #region IGraphicFunctionInfo Members

        /// <summary>
        /// Function for changing the face profile of a given function info.
        /// </summary>
        /// <param name="faceObj">face profile object - a boolean value if it is true, int if it is false which is the index of face profile that needs to be removed.</param>
        /// <param name="add">true if we are about to add a new face profile and false if we are removing one.</param>
        /// <param name="actIndex">activity index</param>
        /// <param name="di">distribution info for face profile</param>
        public void ChangeFaceProfiles(object faceObj, bool add, int actIndex, DistributionInfo di)
        {
            // When add is true, faceObj must be a GraphicFaceProfile. When add is false, it must
            // be a boxed int. Any other type throws InvalidCastException.
            if (add)
            {
                GraphicFaceProfile fp = (GraphicFaceProfile)faceObj;
                // The slot for the activity is created on demand, because ActivityTimes entries
                // may be null. actIndex must be within the bounds of ActivityTimes.
                if (ActivityTimes[actIndex] == null)
                    ActivityTimes[actIndex] = new DistributionInfoList();
                ActivityTimes[actIndex].Add(fp.ID, fp.GUID, di);
            }
            else
            {
                int index = (int)faceObj;
                // Removing from an activity that has no list does nothing.
                if (ActivityTimes[actIndex] != null)
                    ActivityTimes[actIndex].Remove4Face(index);
            }
        }

        /// <summary>
        /// Will update face profile info
        /// </summary>
        /// <param name="faceID">face id</param>
        /// <param name="faceGuid">face guid</param>
        /// <param name="updateGuid">if true we are updating the guid and if false we are updating the index.</param>
        public void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            // This re-links face references by ID or by GUID. updateGuid chooses which key is
            // matched and which value is overwritten.
            if (ActivityTimes != null)
            {
                for (int i = 0; i < ActivityTimes.Length; i++)
                {
                    // Activity slots that are still null are skipped, as in ChangeFaceProfiles.
                    if (ActivityTimes[i] == null)
                        continue;
                    DistributionInfoList.FaceInfo[] fis = ActivityTimes[i].GetAllFaceProfileInfos();

                    for (int j = 0; j < fis.Length; j++)
                    {
                        // Only the GUID of entries whose ID matches is changed.
                        if (updateGuid)
                        {
                            if (fis[j].ID == faceID)
                                fis[j].GUID = faceGuid;
                        }
                        else
                        {
                            // Only the ID of entries whose GUID matches is changed.
                            if (fis[j].GUID.Equals(faceGuid))
                                fis[j].ID = faceID;
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A class containing information about a singular function.
    /// </summary>
    [Serializable]
    public class GraphicFunctionInfoCharging : FunctionInfoCharging, ISerializable, IGraphicFunctionInfo
    {
        #region constructors and destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public GraphicFunctionInfoCharging()
            : base()
        {
        }
        #endregion

        #region "ISerializable"

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected GraphicFunctionInfoCharging(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A missing gficVer key is treated as version 0.
            int fiVer = 0;
            try
            {
                fiVer = info.GetInt32("gficVer");
            }
            catch { }

            // Only versions 0 and 1 are accepted.
            switch (fiVer)
            {
                case 0:
                case 1:
                    {
                        break;
                    }

                default:
                    {
                        throw new Exception("Not supported version for multi functional list class!");
                    }
            }
        }
        /// <summary>
        /// Serializes this instance into the provided <see cref="SerializationInfo"/>.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // This key is read back by the serialization constructor above.
            info.AddValue("gficVer", 1); // version
        }

        #endregion


        #region IGraphicFunctionInfo Members

        /// <summary>
        /// Function for changing the face profile of a given function info.
        /// </summary>
        /// <param name="faceObj">face profile object - a boolean value if it is true, int if it is false which is the index of face profile that needs to be removed.</param>
        /// <param name="add">true if we are about to add a new face profile and false if we are removing one.</param>
        /// <param name="actIndex">activity index</param>
        /// <param name="di">distribution info for face profile</param>
        public void ChangeFaceProfiles(object faceObj, bool add, int actIndex, DistributionInfo di)
        {
            if (add)
            {
                // When add is true, faceObj must be a GraphicFaceProfile. Otherwise it must be a
                // boxed int index.
                GraphicFaceProfile fp = (GraphicFaceProfile)faceObj;
                // The DistributionInfoList for this activity is created lazily.
                if (ActivityTimes[actIndex] == null)
                    ActivityTimes[actIndex] = new DistributionInfoList();
                ActivityTimes[actIndex].Add(fp.ID, fp.GUID, di);
            }
            else
            {
                int index = (int)faceObj;
                if (ActivityTimes[actIndex] != null)
                    ActivityTimes[actIndex].Remove4Face(index);
            }
        }

        /// <summary>
        /// Will update face profile info
        /// </summary>
        /// <param name="faceID">face id</param>
        /// <param name="faceGuid">face guid</param>
        /// <param name="updateGuid">if true we are updating the guid and if false we are updating the index.</param>
        public void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            if (ActivityTimes != null)
            {
                for (int i = 0; i < ActivityTimes.Length; i++)
                {
                    // Activity slots that are still null are skipped.
                    if (ActivityTimes[i] == null)
                        continue;
                    DistributionInfoList.FaceInfo[] fis = ActivityTimes[i].GetAllFaceProfileInfos();

                    for (int j = 0; j < fis.Length; j++)
                    {
                        if (updateGuid)
                        {
                            if (fis[j].ID == faceID)
                                fis[j].GUID = faceGuid;
                        }
                        else
                        {
                            if (fis[j].GUID.Equals(faceGuid))
                                fis[j].ID = faceID;
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A class containing information about a singular function.
    /// </summary>
    [Serializable]
    public class GraphicFunctionInfoBolting : FunctionInfoBolting, ISerializable, IGraphicFunctionInfo
    {
        #region constructors and destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="subType">subType of the function activity</param>
        public GraphicFunctionInfoBolting(SubTypeEnum subType)
            : base(subType)
        {
        }
        #endregion

        #region "ISerializable"

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected GraphicFunctionInfoBolting(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A missing gfibVer key is treated as version 0.
            int fiVer = 0;
            try
            {
                fiVer = info.GetInt32("gfibVer");
            }
            catch { }

            // Only versions 0 and 1 are accepted.
            switch (fiVer)
            {
                case 0:
                case 1:
                    {
                        break;
                    }

                default:
                    {
                        throw new Exception("Not supported version for multi functional list class!");
                    }
            }
        }
        /// <summary>
        /// Serializes this instance into the provided <see cref="SerializationInfo"/>.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // This key is read back by the serialization constructor above.
            info.AddValue("gfibVer", 1); // version
        }

        #endregion

        #region IGraphicFunctionInfo Members

        /// <summary>
        /// Function for changing the face profile of a given function info.
        /// </summary>
        /// <param name="faceObj">face profile object - a boolean value if it is true, int if it is false which is the index of face profile that needs to be removed.</param>
        /// <param name="add">true if we are about to add a new face profile and false if we are removing one.</param>
        /// <param name="actIndex">activity index</param>
        /// <param name="di">distribution info for face profile</param>
        public void ChangeFaceProfiles(object faceObj, bool add, int actIndex, DistributionInfo di)
        {
            if (add)
            {
                // When add is true, faceObj must be a GraphicFaceProfile. Otherwise it must be a
                // boxed int index.
                GraphicFaceProfile fp = (GraphicFaceProfile)faceObj;
                // The DistributionInfoList for this activity is created lazily.
                if (ActivityTimes[actIndex] == null)
                    ActivityTimes[actIndex] = new DistributionInfoList();
                ActivityTimes[actIndex].Add(fp.ID, fp.GUID, di);
            }
            else
            {
                int index = (int)faceObj;
                if (ActivityTimes[actIndex] != null)
                    ActivityTimes[actIndex].Remove4Face(index);
            }
        }

        /// <summary>
        /// Will update face profile info
        /// </summary>
        /// <param name="faceID">face id</param>
        /// <param name="faceGuid">face guid</param>
        /// <param name="updateGuid">if true we are updating the guid and if false we are updating the index.</param>
        public void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            if (ActivityTimes != null)
            {
                for (int i = 0; i < ActivityTimes.Length; i++)
                {
                    // Activity slots that are still null are skipped.
                    if (ActivityTimes[i] == null)
                        continue;
                    DistributionInfoList.FaceInfo[] fis = ActivityTimes[i].GetAllFaceProfileInfos();

                    for (int j = 0; j < fis.Length; j++)
                    {
                        if (updateGuid)
                        {
                            if (fis[j].ID == faceID)
                                fis[j].GUID = faceGuid;
                        }
                        else
                        {
                            if (fis[j].GUID.Equals(faceGuid))
                                fis[j].ID = faceID;
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A class containing information about a singular function.
    /// </summary>
    [Serializable]
    public class GraphicFunctionInfoCableBolting : FunctionInfoCableBolting, ISerializable, IGraphicFunctionInfo
    {
        #region constructors and destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public GraphicFunctionInfoCableBolting()
            : base()
        {
        }
        #endregion

        #region "ISerializable"

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected GraphicFunctionInfoCableBolting(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A missing gficbVer key is treated as version 0.
            int fiVer = 0;
            try
            {
                fiVer = info.GetInt32("gficbVer");
            }
            catch { }

            // Only versions 0 and 1 are accepted.
            switch (fiVer)
            {
                case 0:
                case 1:
                    {
                        break;
                    }

                default:
                    {
                        throw new Exception("Not supported version for multi functional list class!");
                    }
            }
        }
        /// <summary>
        /// Serializes this instance into the provided <see cref="SerializationInfo"/>.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // This key is read back by the serialization constructor above.
            info.AddValue("gficbVer", 1); // version
        }

        #endregion

        #region IGraphicFunctionInfo Members

        /// <summary>
        /// Function for changing the face profile of a given function info.
        /// </summary>
        /// <param name="faceObj">face profile object - a boolean value if it is true, int if it is false which is the index of face profile that needs to be removed.</param>
        /// <param name="add">true if we are about to add a new face profile and false if we are removing one.</param>
        /// <param name="actIndex">activity index</param>
        /// <param name="di">distribution info for face profile</param>
        public void ChangeFaceProfiles(object faceObj, bool add, int actIndex, DistributionInfo di)
        {
            if (add)
            {
                // When add is true, faceObj must be a GraphicFaceProfile. Otherwise it must be a
                // boxed int index.
                GraphicFaceProfile fp = (GraphicFaceProfile)faceObj;
                // The DistributionInfoList for this activity is created lazily.
                if (ActivityTimes[actIndex] == null)
                    ActivityTimes[actIndex] = new DistributionInfoList();
                ActivityTimes[actIndex].Add(fp.ID, fp.GUID, di);
            }
            else
            {
                int index = (int)faceObj;
                if (ActivityTimes[actIndex] != null)
                    ActivityTimes[actIndex].Remove4Face(index);
            }
        }

        /// <summary>
        /// Will update face profile info
        /// </summary>
        /// <param name="faceID">face id</param>
        /// <param name="faceGuid">face guid</param>
        /// <param name="updateGuid">if true we are updating the guid and if false we are updating the index.</param>
        public void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            if (ActivityTimes != null)
            {
                for (int i = 0; i < ActivityTimes.Length; i++)
                {
                    // Activity slots that are still null are skipped.
                    if (ActivityTimes[i] == null)
                        continue;
                    DistributionInfoList.FaceInfo[] fis = ActivityTimes[i].GetAllFaceProfileInfos();

                    for (int j = 0; j < fis.Length; j++)
                    {
                        if (updateGuid)
                        {
                            if (fis[j].ID == faceID)
                                fis[j].GUID = faceGuid;
                        }
                        else
                        {
                            if (fis[j].GUID.Equals(faceGuid))
                                fis[j].ID = faceID;
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A class containing information about a singular function.
    /// </summary>
    [Serializable]
    public class GraphicFunctionInfoScaling : FunctionInfoScaling, ISerializable, IGraphicFunctionInfo
    {
        #region constructors and destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public GraphicFunctionInfoScaling()
            : base()
        {
        }
        #endregion

        #region "ISerializable"

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected GraphicFunctionInfoScaling(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A missing gfisVer key is treated as version 0.
            int fiVer = 0;
            try
            {
                fiVer = info.GetInt32("gfisVer");
            }
            catch { }

            // Only versions 0 and 1 are accepted.
            switch (fiVer)
            {
                case 0:
                case 1:
                    {
                        break;
                    }

                default:
                    {
                        throw new Exception("Not supported version for multi functional list class!");
                    }
            }
        }
        /// <summary>
        /// Serializes this instance into the provided <see cref="SerializationInfo"/>.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // This key is read back by the serialization constructor above.
            info.AddValue("gfisVer", 1); // version
        }

        #endregion

        #region IGraphicFunctionInfo Members

        /// <summary>
        /// Function for changing the face profile of a given function info.
        /// </summary>
        /// <param name="faceObj">face profile object - a boolean value if it is true, int if it is false which is the index of face profile that needs to be removed.</param>
        /// <param name="add">true if we are about to add a new face profile and false if we are removing one.</param>
        /// <param name="actIndex">activity index</param>
        /// <param name="di">distribution info for face profile</param>
        public void ChangeFaceProfiles(object faceObj, bool add, int actIndex, DistributionInfo di)
        {
            if (add)
            {
                // When add is true, faceObj must be a GraphicFaceProfile. Otherwise it must be a
                // boxed int index.
                GraphicFaceProfile fp = (GraphicFaceProfile)faceObj;
                // The DistributionInfoList for this activity is created lazily.
                if (ActivityTimes[actIndex] == null)
                    ActivityTimes[actIndex] = new DistributionInfoList();
                ActivityTimes[actIndex].Add(fp.ID, fp.GUID, di);
            }
            else
            {
                int index = (int)faceObj;
                if (ActivityTimes[actIndex] != null)
                    ActivityTimes[actIndex].Remove4Face(index);
            }
        }

        /// <summary>
        /// Will update face profile info
        /// </summary>
        /// <param name="faceID">face id</param>
        /// <param name="faceGuid">face guid</param>
        /// <param name="updateGuid">if true we are updating the guid and if false we are updating the index.</param>
        public void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            if (ActivityTimes != null)
            {
                for (int i = 0; i < ActivityTimes.Length; i++)
                {
                    // Activity slots that are still null are skipped.
                    if (ActivityTimes[i] == null)
                        continue;
                    DistributionInfoList.FaceInfo[] fis = ActivityTimes[i].GetAllFaceProfileInfos();

                    for (int j = 0; j < fis.Length; j++)
                    {
                        if (updateGuid)
                        {
                            if (fis[j].ID == faceID)
                                fis[j].GUID = faceGuid;
                        }
                        else
                        {
                            if (fis[j].GUID.Equals(faceGuid))
                                fis[j].ID = faceID;
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A class containing information about a singular function.
    /// </summary>
    [Serializable]
    public class GraphicFunctionInfoFaceScaling : FunctionInfoFaceScaling, ISerializable, IGraphicFunctionInfo
    {
        #region constructors and destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public GraphicFunctionInfoFaceScaling()
            : base()
        {
        }
        #endregion

        #region "ISerializable"

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected GraphicFunctionInfoFaceScaling(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A missing gfifsVer key is treated as version 0.
            int fiVer = 0;
            try
            {
                fiVer = info.GetInt32("gfifsVer");
            }
            catch { }

            // Only versions 0 and 1 are accepted.
            switch (fiVer)
            {
                case 0:
                case 1:
                    {
                        break;
                    }

                default:
                    {
                        throw new Exception("Not supported version for multi functional list class!");
                    }
            }
        }
        /// <summary>
        /// Serializes this instance into the provided <see cref="SerializationInfo"/>.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // This key is read back by the serialization constructor above.
            info.AddValue("gfifsVer", 1); // version
        }

        #endregion

        #region IGraphicFunctionInfo Members

        /// <summary>
        /// Function for changing the face profile of a given function info.
        /// </summary>
        /// <param name="faceObj">face profile object - a boolean value if it is true, int if it is false which is the index of face profile that needs to be removed.</param>
        /// <param name="add">true if we are about to add a new face profile and false if we are removing one.</param>
        /// <param name="actIndex">activity index</param>
        /// <param name="di">distribution info for face profile</param>
        public void ChangeFaceProfiles(object faceObj, bool add, int actIndex, DistributionInfo di)
        {
            if (add)
            {
                // When add is true, faceObj must be a GraphicFaceProfile. Otherwise it must be a
                // boxed int index.
                GraphicFaceProfile fp = (GraphicFaceProfile)faceObj;
                // The DistributionInfoList for this activity is created lazily.
                if (ActivityTimes[actIndex] == null)
                    ActivityTimes[actIndex] = new DistributionInfoList();
                ActivityTimes[actIndex].Add(fp.ID, fp.GUID, di);
            }
            else
            {
                int index = (int)faceObj;
                if (ActivityTimes[actIndex] != null)
                    ActivityTimes[actIndex].Remove4Face(index);
            }
        }

        /// <summary>
        /// Will update face profile info
        /// </summary>
        /// <param name="faceID">face id</param>
        /// <param name="faceGuid">face guid</param>
        /// <param name="updateGuid">if true we are updating the guid and if false we are updating the index.</param>
        public void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            if (ActivityTimes != null)
            {
                for (int i = 0; i < ActivityTimes.Length; i++)
                {
                    // Activity slots that are still null are skipped.
                    if (ActivityTimes[i] == null)
                        continue;
                    DistributionInfoList.FaceInfo[] fis = ActivityTimes[i].GetAllFaceProfileInfos();

                    for (int j = 0; j < fis.Length; j++)
                    {
                        if (updateGuid)
                        {
                            if (fis[j].ID == faceID)
                                fis[j].GUID = faceGuid;
                        }
                        else
                        {
                            if (fis[j].GUID.Equals(faceGuid))
                                fis[j].ID = faceID;
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A class containing information about a singular function.
    /// </summary>
    [Serializable]
    public class GraphicFunctionInfoShotcrete : FunctionInfoShotcrete, ISerializable, IGraphicFunctionInfo
    {
        #region constructors and destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="subType">subType of the function activity</param>
        public GraphicFunctionInfoShotcrete(SubTypeEnum subType)
            : base(subType)
        {
        }
        #endregion

        #region "ISerializable"

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected GraphicFunctionInfoShotcrete(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A missing gfiscVer key is treated as version 0.
            int fiVer = 0;
            try
            {
                fiVer = info.GetInt32("gfiscVer");
            }
            catch { }

            // Only versions 0 and 1 are accepted.
            switch (fiVer)
            {
                case 0:
                case 1:
                    {
                        break;
                    }

                default:
                    {
                        throw new Exception("Not supported version for multi functional list class!");
                    }
            }
        }
        /// <summary>
        /// Serializes this instance into the provided <see cref="SerializationInfo"/>.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // This key is read back by the serialization constructor above.
            info.AddValue("gfiscVer", 1); // version
        }

        #endregion

        #region IGraphicFunctionInfo Members

        /// <summary>
        /// Function for changing the face profile of a given function info.
        /// </summary>
        /// <param name="faceObj">face profile object - a boolean value if it is true, int if it is false which is the index of face profile that needs to be removed.</param>
        /// <param name="add">true if we are about to add a new face profile and false if we are removing one.</param>
        /// <param name="actIndex">activity index</param>
        /// <param name="di">distribution info for face profile</param>
        public void ChangeFaceProfiles(object faceObj, bool add, int actIndex, DistributionInfo di)
        {
            if (add)
            {
                // When add is true, faceObj must be a GraphicFaceProfile. Otherwise it must be a
                // boxed int index.
                GraphicFaceProfile fp = (GraphicFaceProfile)faceObj;
                // The DistributionInfoList for this activity is created lazily.
                if (ActivityTimes[actIndex] == null)
                    ActivityTimes[actIndex] = new DistributionInfoList();
                ActivityTimes[actIndex].Add(fp.ID, fp.GUID, di);
            }
            else
            {
                int index = (int)faceObj;
                if (ActivityTimes[actIndex] != null)
                    ActivityTimes[actIndex].Remove4Face(index);
            }
        }

        /// <summary>
        /// Will update face profile info
        /// </summary>
        /// <param name="faceID">face id</param>
        /// <param name="faceGuid">face guid</param>
        /// <param name="updateGuid">if true we are updating the guid and if false we are updating the index.</param>
        public void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            if (ActivityTimes != null)
            {
                for (int i = 0; i < ActivityTimes.Length; i++)
                {
                    // Activity slots that are still null are skipped.
                    if (ActivityTimes[i] == null)
                        continue;
                    DistributionInfoList.FaceInfo[] fis = ActivityTimes[i].GetAllFaceProfileInfos();

                    for (int j = 0; j < fis.Length; j++)
                    {
                        if (updateGuid)
                        {
                            if (fis[j].ID == faceID)
                                fis[j].GUID = faceGuid;
                        }
                        else
                        {
                            if (fis[j].GUID.Equals(faceGuid))
                                fis[j].ID = faceID;
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A class containing information about a singular function.
    /// </summary>
    [Serializable]
    public class GraphicFunctionInfoOther : FunctionInfoOther, ISerializable, IGraphicFunctionInfo
    {
        #region constructors and destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public GraphicFunctionInfoOther(Guid typeID, string typeName)
            : base(typeID, typeName)
        {
        }
        #endregion

        #region "ISerializable"

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected GraphicFunctionInfoOther(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A missing gfioVer key is treated as version 0.
            int fiVer = 0;
            try
            {
                fiVer = info.GetInt32("gfioVer");
            }
            catch { }

            // Only versions 0 and 1 are accepted.
            switch (fiVer)
            {
                case 0:
                case 1:
                    {
                        break;
                    }

                default:
                    {
                        throw new Exception("Not supported version for multi functional list class!");
                    }
            }
        }
        /// <summary>
        /// Serializes this instance into the provided <see cref="SerializationInfo"/>.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // This key is read back by the serialization constructor above.
            info.AddValue("gfioVer", 1); // version
        }

        #endregion

        #region IGraphicFunctionInfo Members

        /// <summary>
        /// Function for changing the face profile of a given function info.
        /// </summary>
        /// <param name="faceObj">face profile object - a boolean value if it is true, int if it is false which is the index of face profile that needs to be removed.</param>
        /// <param name="add">true if we are about to add a new face profile and false if we are removing one.</param>
        /// <param name="actIndex">activity index</param>
        /// <param name="di">distribution info for face profile</param>
        public void ChangeFaceProfiles(object faceObj, bool add, int actIndex, DistributionInfo di)
        {
            if (add)
            {
                // When add is true, faceObj must be a GraphicFaceProfile. Otherwise it must be a
                // boxed int index.
                GraphicFaceProfile fp = (GraphicFaceProfile)faceObj;
                // The DistributionInfoList for this activity is created lazily.
                if (ActivityTimes[actIndex] == null)
                    ActivityTimes[actIndex] = new DistributionInfoList();
                ActivityTimes[actIndex].Add(fp.ID, fp.GUID, di);
            }
            else
            {
                int index = (int)faceObj;
                if (ActivityTimes[actIndex] != null)
                    ActivityTimes[actIndex].Remove4Face(index);
            }
        }

        /// <summary>
        /// Will update face profile info
        /// </summary>
        /// <param name="faceID">face id</param>
        /// <param name="faceGuid">face guid</param>
        /// <param name="updateGuid">if true we are updating the guid and if false we are updating the index.</param>
        public void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            if (ActivityTimes != null)
            {
                for (int i = 0; i < ActivityTimes.Length; i++)
                {
                    // Activity slots that are still null are skipped.
                    if (ActivityTimes[i] == null)
                        continue;
                    DistributionInfoList.FaceInfo[] fis = ActivityTimes[i].GetAllFaceProfileInfos();

                    for (int j = 0; j < fis.Length; j++)
                    {
                        if (updateGuid)
                        {
                            if (fis[j].ID == faceID)
                                fis[j].GUID = faceGuid;
                        }
                        else
                        {
                            if (fis[j].GUID.Equals(faceGuid))
                                fis[j].ID = faceID;
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A class containing information about a singular function.
    /// </summary>
    [Serializable]
    public class GraphicFunctionInfo : FunctionInfo, ISerializable, IGraphicFunctionInfo
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public GraphicFunctionInfo(FunctionInfo fi)
            : base(fi.FunctionType, fi.SubFunctions)
        {
            // These are reference assignments, so collections such as ActivityTimes are shared
            // with fi. Editing face profiles here also changes fi.
            ActivityTimes = fi.ActivityTimes;
            ActivityTimeType = fi.ActivityTimeType;
            MobilizationTimes = fi.MobilizationTimes;
            Name = fi.Name;
            ProductionActivityTimes = fi.ProductionActivityTimes;
            ProductionActivityTimeType = fi.ProductionActivityTimeType;
            TypeID = fi.TypeID;
        }

        #region constructors and destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public GraphicFunctionInfo(ActivityTypeEnum functionType, SubTypeEnum subType)
            :
            base(functionType, subType)
        {
        }
        #endregion

        #region "ISerializable"

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected GraphicFunctionInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A missing gfiVer key is treated as version 0.
            int fiVer = 0;
            try
            {
                fiVer = info.GetInt32("gfiVer");
            }
            catch { }

            // Only versions 0 and 1 are accepted.
            switch (fiVer)
            {
                case 0:
                case 1:
                    {
                        break;
                    }

                default:
                    {
                        throw new Exception("Not supported version for multi functional list class!");
                    }
            }
        }
        /// <summary>
        /// Serializes this instance into the provided <see cref="SerializationInfo"/>.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // This key is read back by the serialization constructor above.
            info.AddValue("gfiVer", 1); // version
        }

        #endregion

        #region IGraphicFunctionInfo Members

        /// <summary>
        /// Function for changing the face profile of a given function info.
        /// </summary>
        /// <param name="faceObj">face profile object - a boolean value if it is true, int if it is false which is the index of face profile that needs to be removed.</param>
        /// <param name="add">true if we are about to add a new face profile and false if we are removing one.</param>
        /// <param name="actIndex">activity index</param>
        /// <param name="di">distribution info for face profile</param>
        public void ChangeFaceProfiles(object faceObj, bool add, int actIndex, DistributionInfo di)
        {
            if (add)
            {
                // When add is true, faceObj must be a GraphicFaceProfile. Otherwise it must be a
                // boxed int index.
                GraphicFaceProfile fp = (GraphicFaceProfile)faceObj;
                // The DistributionInfoList for this activity is created lazily.
                if (ActivityTimes[actIndex] == null)
                    ActivityTimes[actIndex] = new DistributionInfoList();
                ActivityTimes[actIndex].Add(fp.ID, fp.GUID, di);
            }
            else
            {
                int index = (int)faceObj;
                if (ActivityTimes[actIndex] != null)
                    ActivityTimes[actIndex].Remove4Face(index);
            }
        }

        /// <summary>
        /// Will update face profile info
        /// </summary>
        /// <param name="faceID">face id</param>
        /// <param name="faceGuid">face guid</param>
        /// <param name="updateGuid">if true we are updating the guid and if false we are updating the index.</param>
        public void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            if (ActivityTimes != null)
            {
                for (int i = 0; i < ActivityTimes.Length; i++)
                {
                    // Activity slots that are still null are skipped.
                    if (ActivityTimes[i] == null)
                        continue;
                    DistributionInfoList.FaceInfo[] fis = ActivityTimes[i].GetAllFaceProfileInfos();

                    for (int j = 0; j < fis.Length; j++)
                    {
                        if (updateGuid)
                        {
                            if (fis[j].ID == faceID)
                                fis[j].GUID = faceGuid;
                        }
                        else
                        {
                            if (fis[j].GUID.Equals(faceGuid))
                                fis[j].ID = faceID;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
