using System;

namespace SyvoLia.Baseclasses
{
    public partial class FunctionList
    {
        /// <summary>
        /// A new function of the class that performs the activity type; not added to the list.
        /// </summary>
        public FunctionInfo CreateFunction(ActivityTypeEnum actType, Guid typeID, string name, FunctionInfo.SubTypeEnum subType)
        {
            switch (actType)
            {
                case ActivityTypeEnum.Drilling: return new FunctionInfoDrilling();
                case ActivityTypeEnum.LoadingBlast: return new FunctionInfoCharging();
                case ActivityTypeEnum.Bolting: return new FunctionInfoBolting(subType);
                case ActivityTypeEnum.Cablebolting: return new FunctionInfoCableBolting();
                case ActivityTypeEnum.Shotcreting: return new FunctionInfoShotcrete(subType);
                case ActivityTypeEnum.Scaling: return new FunctionInfoScaling();
                case ActivityTypeEnum.FaceScaling: return new FunctionInfoFaceScaling();
                case ActivityTypeEnum.User: return new FunctionInfoOther(typeID, name);
                default: return new FunctionInfo(actType, subType);
            }
        }

        /// <summary>
        /// Gives every time list of every function that uses face profiles a time per face profile
        /// it does not have yet.
        /// </summary>
        public void CreateDistributionList(FaceProfileList faceProfiles)
        {
            foreach (FunctionInfo function in this)
                foreach (DistributionInfoList times in function.ActivityTimes)
                    if (times.UseFaceProfiles)
                        foreach (FaceProfile face in faceProfiles)
                            if (!times.FaceProfileExist(face.ID))
                                times.Add(face.ID, face.GUID, new DistributionInfo(DistributionInfo.DistributionEnum.Constant));
        }
    }
}
