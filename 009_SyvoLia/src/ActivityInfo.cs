using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    ///This is a class for defining Activity types. When defning activity info with activity type Withdraw, there must also be an id 
    ///corresponding to the load type. If activityinfo is None or Any, there is no need to set the ID
    /// </summary>
    [Serializable]
    public class ActivityInfo
    {
        public ActivityTypeEnum Type;
        public int TypeID;
        /// <summary>
        /// TypeID is kept only for User activities; other types leave it at 0, so they compare by
        /// type alone.
        /// </summary>
        public ActivityInfo(Activity act)
        {
            Type = act.Type;
            if (act.Type == ActivityTypeEnum.User)
            {
                TypeID = act.ActivityTypeID;
            }
        }
        public ActivityInfo(ActivityTypeEnum actType, int activityTypeID)
        {
            this.Type = actType;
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
            return (((ActivityInfo)obj).Type == Type && ((ActivityInfo)obj).TypeID == TypeID);
        }
        public override int GetHashCode()
        {
            return (TypeID ^ (int)Type);
        }
    }
}
