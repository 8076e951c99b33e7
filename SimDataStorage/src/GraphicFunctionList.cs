/*
 * Keeps the functions in this list in step with the face profiles, the chosen activity-time
 * distribution type and the set of user-defined activities, and builds the graphic function object
 * for an activity. Each update walks every function and each of its activity-time slots. Profile
 * changes are handed to the function itself through IGraphicFunctionInfo.ChangeFaceProfiles, with
 * the slot index and, when adding, a fresh GraphicDistributionInfo of a slot's distribution type.
 * ChangeFaceProfiles first replaces any plain entry with a GraphicFunctionInfo wrapper;
 * FaceProfileListChange does no wrapping, so its cast throws for a plain entry.
 * CreateDistributionList reads the profiles from the shared DataStorage.Instance.
 */
using System;
using System.Collections.Generic;

namespace SimDataStorage
{
    #region Graphic Function List
    [Serializable]
    public class GraphicFunctionList : SyvoLia.Baseclasses.FunctionList
    {
        #region Public attributes
        /// <summary>
        /// Backs ActivityTimeType; setting the property also pushes the value into the
        /// activity-time slots, while assigning this field directly does not.
        /// </summary>
        private SyvoLia.Baseclasses.DistributionInfo.DistributionEnum activityTimeType;        // Default value is set in settings
        #endregion

        #region Constructor
        // Nothing special here...
        #endregion

        #region Methods

        #region Manage face profiles
        /// <summary>
        /// Called when the face profiles have been changed.
        /// Updates the functions using the changed profile.
        /// </summary>
        public virtual void ChangeFaceProfiles(object faceObj, bool add)
        {
            int c;
            int j;
            SyvoLia.Baseclasses.DistributionInfo.DistributionEnum distType;
            GraphicDistributionInfo gDist = null;

            // Adding needs a GraphicFaceProfile, so the cast throws InvalidCastException for any
            // other object; removal passes faceObj on uncast.
            if (add)
            {
                GraphicFaceProfile profile = (GraphicFaceProfile)faceObj;

                for (c = 0; c < this.Count; c++)
                {
                    // An entry that is not yet graphic is replaced in place by a
                    // GraphicFunctionInfo built from the old entry, before the cast below.
                    if (!(this[c] is IGraphicFunctionInfo))
                    {
                        this[c] = new GraphicFunctionInfo(this[c]);
                    }
                    for (j = 0; j < this[c].ActivityTimes.Length; j++)
                    {
                        // Each slot gets its own new distribution object matching that slot's
                        // current type, e.g. three slots yield three separate
                        // GraphicDistributionInfo instances.
                        distType = this[c].ActivityTimes[j].DistributionType;
                        gDist = new GraphicDistributionInfo(distType);

                        ((IGraphicFunctionInfo)this[c]).ChangeFaceProfiles(profile, add, j, gDist);
                    }
                }
            }
            else
            {
                for (c = 0; c < this.Count; c++)
                {
                    if (!(this[c] is IGraphicFunctionInfo))
                    {
                        this[c] = new GraphicFunctionInfo(this[c]);
                    }
                    // On removal gDist is still null, since only the add branch assigns it, so the
                    // function receives no distribution object.
                    for (j = 0; j < this[c].ActivityTimes.Length; j++)
                    {
                        ((IGraphicFunctionInfo)this[c]).ChangeFaceProfiles(faceObj, add, j, gDist);
                    }
                }
            }
        }


        /// <summary>
        /// Reconciles every activity-time slot with the given profile list in two passes: IDs the
        /// list no longer contains are removed, then active profiles the slot lacks are added. A
        /// slot whose GetFaceProfiles returns null is skipped entirely, so nothing is added to it.
        /// Example: slot IDs {3, 7}, list holds active 3 and 5 but no 7; 7 is removed, the IDs are
        /// refetched as {3}, then 5 is added at this slot.
        /// </summary>
        public virtual void FaceProfileListChange(GraphicFaceProfileList list)
        {
            int d;
            int j;
            int[] profIDs = null;
            SyvoLia.Baseclasses.DistributionInfo.DistributionEnum distType;
            GraphicDistributionInfo gDist = null;

            for (j = 0; j < this.Count; j++)
            {
                for (d = 0; d < this[j].ActivityTimes.Length; d++)
                {
                    // First iterate through the already used functions
                    profIDs = this[j].ActivityTimes[d].GetFaceProfiles();
                    if (profIDs != null)
                    {
                        int k;
                        int i;
                        int pos;
                        bool doGet = false;

                        for (k = 0; k < profIDs.Length; k++)
                        {
                            // FindProfile reports a negative pos when the ID is absent from the
                            // list.
                            list.FindProfile(profIDs[k], out pos);
                            if (pos < 0)
                            {
                                this[j].ActivityTimes[d].Remove4Face(profIDs[k]);
                                doGet = true;
                            }
                        }
                        // Update the list of profile ids
                        if (doGet)
                        {
                            profIDs = this[j].ActivityTimes[d].GetFaceProfiles();
                        }

                        // Second iterate through all face profiles and add the new ones(if any)
                        for (k = 0; k < list.Count; k++)
                        {
                            // Only active profiles are added.
                            if (list[k].Active)
                            {
                                // Check if the face profile is in use?
                                i = 0;
                                if (profIDs != null)
                                {
                                    // Linear search; i ends equal to profIDs.Length when the ID is
                                    // not found.
                                    for (i = 0; i < profIDs.Length && profIDs[i] != list[k].ID; i++)
                                        ;
                                }
                                if (profIDs == null || i >= profIDs.Length)
                                {
                                    // The distribution type comes from slot 0, while the profile
                                    // is added at slot d.
                                    distType = this[j].ActivityTimes[0].DistributionType;
                                    gDist = new GraphicDistributionInfo(distType);

                                    ((IGraphicFunctionInfo)this[j]).ChangeFaceProfiles(list[k], true, d, gDist);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Update distribution types
        /// <summary>
        /// Reading returns the stored value only; setting stores it and calls SetDistributionType
        /// on every non-null slot of every function currently in the list.
        /// </summary>
        public SyvoLia.Baseclasses.DistributionInfo.DistributionEnum ActivityTimeType
        {
            get { return activityTimeType; }
            set
            {
                activityTimeType = value;

                for (int i = 0; i < this.Count; i++)
                {
                    for (int j = 0; j < this[i].ActivityTimes.Length; j++)
                    {
                        // Null slots are skipped.
                        if (this[i].ActivityTimes[j] != null)
                            this[i].ActivityTimes[j].SetDistributionType(value);
                    }
                }
            }
        }

        /// <summary>
        /// For every slot flagged UseFaceProfiles, adds one entry per profile in
        /// DataStorage.Instance.DefinedFaceProfiles, keyed by the profile's ID and GUID, each with
        /// a new GraphicDistributionInfo of the slot's current type; e.g. two defined profiles and
        /// three flagged slots give six Add calls. Slots not flagged get nothing.
        /// </summary>
        public void CreateDistributionList()
        {
            GraphicDistributionInfo newInfo = null;

            for (int i = 0; i < this.Count; i++)
            {
                for (int j = 0; j < this[i].ActivityTimes.Length; j++)
                {
                    if (this[i].ActivityTimes[j].UseFaceProfiles)
                    {
                        for (int k = 0; k < DataStorage.Instance.DefinedFaceProfiles.Count; k++)
                        {
                            newInfo = new GraphicDistributionInfo(this[i].ActivityTimes[j].DistributionType);
                            this[i].ActivityTimes[j].Add(DataStorage.Instance.DefinedFaceProfiles[k].ID,
                                                            DataStorage.Instance.DefinedFaceProfiles[k].GUID, newInfo);
                        }
                    }
                }
            }
        }
        #endregion // Update distribution types

        #region Defined activities
        /// <summary>
        /// Removes each user-defined function whose activity no longer exists in the given
        /// ActivityList, matched by TypeID under ActivityTypeEnum.User; removal goes through
        /// RemoveFunction by type and ID.
        /// </summary>
        public void DefinedActivitiesChanged(ActivityList list)
        {
            List<SyvoLia.Baseclasses.FunctionInfo> userDefinedFuncs = GetUserDefinedFunctions();

            for (int i = 0; i < userDefinedFuncs.Count; i++)
            {
                if (list.FindActivity(SyvoLia.Baseclasses.ActivityTypeEnum.User, userDefinedFuncs[i].TypeID) == null)
                {
                    // The function is removed! Remove it from the list
                    RemoveFunction(SyvoLia.Baseclasses.ActivityTypeEnum.User, userDefinedFuncs[i].TypeID);
                }
            }
        }

        /// <summary>
        /// Maps the activity's type to the matching graphic function class; the new function is
        /// returned, not added to this list. subType is passed on only for Shotcreting, Bolting and
        /// unmatched types; Other gets an empty Guid and a null name, while User carries the
        /// activity's own type ID and name.
        /// </summary>
        public SyvoLia.Baseclasses.FunctionInfo CreateFunction(SyvoLia.Baseclasses.Activity act, SyvoLia.Baseclasses.FunctionInfo.SubTypeEnum subType)
        {
            
            switch (act.Type)
            {
                case SyvoLia.Baseclasses.ActivityTypeEnum.Drilling:
                    return new GraphicFunctionInfoDrilling();
                case SyvoLia.Baseclasses.ActivityTypeEnum.Charging:
                    return new GraphicFunctionInfoCharging();
                case SyvoLia.Baseclasses.ActivityTypeEnum.Scaling:
                    return new GraphicFunctionInfoScaling();
                case SyvoLia.Baseclasses.ActivityTypeEnum.FaceScaling:
                    return new GraphicFunctionInfoFaceScaling();
                case SyvoLia.Baseclasses.ActivityTypeEnum.Shotcreting:
                    return new GraphicFunctionInfoShotcrete(subType);
                case SyvoLia.Baseclasses.ActivityTypeEnum.Bolting:
                    return new GraphicFunctionInfoBolting(subType);
                case SyvoLia.Baseclasses.ActivityTypeEnum.Cablebolting:
                    return new GraphicFunctionInfoCableBolting();
                case SyvoLia.Baseclasses.ActivityTypeEnum.Other:
                    return new GraphicFunctionInfoOther(Guid.Empty, null);
                case SyvoLia.Baseclasses.ActivityTypeEnum.User:
                    return new GraphicFunctionInfoOther(act.ActivityTypeID, act.ActivityName);
                default:
                    return new GraphicFunctionInfo(act.Type, subType);
            }
        }
        #endregion

        #endregion
    }
    #endregion
}
