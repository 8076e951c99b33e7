using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    ///This is a class for defining Activity types. When defning activity info with activity type Withdraw, there must also be an id 
    ///corresponding to the load type. If activityinfo is None or Any, there is no need to set the ID
    /// </summary>
    [Serializable]
    public partial class ActivityInfo
    {
        public ActivityCategoryEnum ActivityCategory;
        public ActivityTypeEnum ActivityType;
        public Guid TypeID;
        public ObjectTypeEnum ObjectType;
        public bool Allowed = true;
        /// <summary>
        /// Times per activity phase, null when the activity's own times are used.
        /// </summary>
        public List<DistributionInfoList> ActivityTimes;
        public ActivityInfo(ActivityCategoryEnum category, ActivityTypeEnum actType, Guid typeID, ObjectTypeEnum objectType)
        {
            ActivityCategory = category;
            ActivityType = actType;
            TypeID = typeID;
            ObjectType = objectType;
        }
        /// <summary>
        /// TypeID is kept only for User activities; other types leave it empty, so they compare by
        /// type alone.
        /// </summary>
        public ActivityInfo(Activity act)
        {
            ActivityType = act.Type;
            if (act.Type == ActivityTypeEnum.User)
            {
                TypeID = act.ActivityTypeID;
            }
        }
        public ActivityInfo(ActivityTypeEnum actType, Guid activityTypeID)
        {
            this.ActivityType = actType;
            if (actType == ActivityTypeEnum.User)
            {
                this.TypeID = activityTypeID;
            }
        }

        /// <summary>
        /// Throws on null or a non-ActivityInfo argument, since the cast is not checked.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (((ActivityInfo)obj).ActivityType == ActivityType && ((ActivityInfo)obj).TypeID == TypeID);
        }
        public override int GetHashCode()
        {
            return (TypeID.GetHashCode() ^ (int)ActivityType);
        }
    }
}
