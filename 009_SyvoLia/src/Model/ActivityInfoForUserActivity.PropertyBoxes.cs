using System;

namespace SyvoLia.Baseclasses
{
    public partial class ActivityInfoForUserActivity
    {
        public ActivityInfoForUserActivity(Guid typeID) : this(typeID, true)
        {
        }

        public ActivityInfoForUserActivity(Guid typeID, bool allowed)
        {
            TypeID = typeID;
            Allowed = allowed;
        }
    }
}
