/*
 * Adds a GUID and an import state to a rock profile and keeps the profile's per-activity
 * affections in step with the user-defined activities. The main constructor seeds one affection
 * per current user activity and subscribes to the change event; its handler adds affections for
 * new activities and drops user affections whose activity is gone. Serialization writes version 1
 * keys, and reading also accepts the older unversioned keys.
 */
using System;
using SyvoLia.Baseclasses;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace SimDataStorage
{
    [Serializable]
    public class GraphicRockProfile : RockProfile
    {
        /// <summary>
        /// Within a project use to find duplicates and to stop importing rocktypes from same database twice
        /// </summary>
        public ImportStates ImportState;

        private System.Guid guid = Guid.Empty;

        public GraphicRockProfile(int id, System.Guid guidID)
            : base(id)
        {
            // An empty GUID is replaced by a fresh one, so a profile built here gets its own
            // identifier.
            if (guidID != Guid.Empty)
            {
                this.guid = guidID;
            }
            else
            {
                this.guid = System.Guid.NewGuid();
            }

            ActivityList userDefinedActivities = DataStorage.Instance.UserDefinedActivities;
            if (userDefinedActivities != null)
            {
                for (int i = 0; i < userDefinedActivities.Count; i++)
                {
                    this.AddAffection(userDefinedActivities[i].Type, userDefinedActivities[i].ActivityTypeID);
                }
            }

            // Only this constructor subscribes, so profiles made by the other two constructors do
            // not follow later activity changes.
            DataStorage.DefinedUserActivitiesChangedEvent += new DataStorage.DefinedUserActivitiesChangedDelegate(DataStorage_DefinedUserActivitiesChangedEvent);
        }
        /// <summary>
        /// Gives ID -1 and an empty GUID.
        /// </summary>
        public GraphicRockProfile()
            : base(-1)
        {
            this.Name = DataStorageResource.General_NoneWord_Text;
        }

        protected GraphicRockProfile(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // A missing "grpV" leaves version 0, which selects the older key names; an unknown
            // version leaves the GUID empty and ImportState at its default.
            int version = 0;
            try
            {
                version = info.GetInt32("grpV");
            }
            catch
            {
            }

            switch (version)
            {
                case 0:
                    this.guid = (System.Guid)info.GetValue("guid", typeof(System.Guid));
                    this.ImportState = (ImportStates)info.GetValue("ImportState", typeof(ImportStates));
                    break;
                case 1:
                    this.guid = (System.Guid)info.GetValue("grpGUID", typeof(System.Guid));
					this.ImportState = (ImportStates)info.GetValue("grpIS", typeof(ImportStates));
                    break;
                default:
                    break;
            }
        }
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("grpV", 1);
            info.AddValue("grpGUID", this.guid);
            info.AddValue("grpIS", this.ImportState);
        }

        public void GenerateNewGuid()
        {
            this.guid = System.Guid.NewGuid();
        }

        #region Properties

        /// <summary>
        /// The global unique identifier.
        /// </summary>
        public System.Guid GUID
        {
            get
            {
                return this.guid;
            }
        }

		/// <summary>
		/// Works in two passes: it adds an affection for each listed activity not yet present, then
		/// removes User affections with no matching activity in the list. A null list changes
		/// nothing.
		/// </summary>
		private void DataStorage_DefinedUserActivitiesChangedEvent(ActivityList list)
		{
			if (list == null) return;

			for (int i = 0; i < list.Count; i++)
			{
				if (this.GetAffection(list[i].Type, list[i].ActivityTypeID) == null)
				{
					this.AddAffection(list[i].Type, list[i].ActivityTypeID);
				}
			}

			for (int i = 0; i < this.Affection.Length; i++)
			{
				if (this.Affection[i].ActivityType == ActivityTypeEnum.User)
				{
					if (list.FindActivity(this.Affection[i].ActivityType,this.Affection[i].ActivityTypeID) == null)
					{
						this.RemoveAffection(this.Affection[i].ActivityType,this.Affection[i].ActivityTypeID);
						// Steps back so the entry that moves into this slot after a removal is
						// also checked; Affection.Length is reread on each pass.
						i--;
					}
				}
			}
		}
        #endregion

    }
}
