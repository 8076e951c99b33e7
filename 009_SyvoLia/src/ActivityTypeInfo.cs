using System;
using SimBasics;

namespace SyvoLia.Baseclasses {

	[Serializable]
	public struct ActivityTypeInfo : IComparable {
		public Activity.ActivityTypeEnum ActivityType;
		public int ActivityTypeID;
		public string ActivityName;

		public ActivityTypeInfo(Activity.ActivityTypeEnum type, int activityTypeID, string name) {
			ActivityType = type;
			ActivityTypeID = activityTypeID;
			if (type == Activity.ActivityTypeEnum.User) {
				ActivityName = name;
			}
			else {
				ActivityName = type.ToString();
			}
		}

		public int CompareTo(object obj) {
			return ActivityName.CompareTo(((ActivityTypeInfo)obj).ActivityName);
		}
	}
}
