/*
 * Names an activity type for display; types other than User take the enum name, and sorting
 * compares these names.
 */
using System;
using SimBasics;

namespace SyvoLia.Baseclasses {

	[Serializable]
	public partial class ActivityTypeInfo : IComparable {
		public ActivityTypeEnum ActivityType;
		public Guid ActivityTypeID;
		public string ActivityName;

		public ActivityTypeInfo(ActivityTypeEnum type, Guid activityTypeID, string name) {
			ActivityType = type;
			ActivityTypeID = activityTypeID;
			if (type == ActivityTypeEnum.User) {
				ActivityName = name;
			}
			else {
				ActivityName = type.ToString();
			}
		}

		public override string ToString() {
			return ActivityName;
		}

		public int CompareTo(object obj) {
			// Orders by name with culture-sensitive string comparison; obj must be an
			// ActivityTypeInfo.
			return ActivityName.CompareTo(((ActivityTypeInfo)obj).ActivityName);
		}
	}
}
