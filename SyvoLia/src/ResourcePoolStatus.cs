/*
 * Keeps the run-time status of every resource in a pool, one ResourceStatus per resource in pool
 * order. Each resource carries three marks: BookedForID, set by CheckAndBookAvailableResources and
 * cleared wholesale by UnbookResources, plus UsedByID and ReservedForID. ReserveResource and
 * ReleaseResource change those two through ResourceStatus. A resource suits an activity when the
 * activity is null or a Move, the resource lists no possible activities, or an entry matches the
 * activity type and, if it names one, the ActivityTypeID.
 */
using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class ResourcePoolStatus : List<ResourceStatus> {
        public ResourcePoolData ThePool;
        /// <summary>
        /// Set by ReleaseResource when a released resource's next event calls for an earlier
        /// wakeup; nothing here clears it.
        /// </summary>
        public bool NewTimeSet = false;
        /// <summary>
        /// Wakeup time that released resources' next events are compared against; a negative value
        /// means none is set.
        /// </summary>
        internal double WakeupTime = -1;

        public ResourcePoolStatus(ResourcePoolData pool) {
            ThePool = pool;
            for (int index = 0; index < pool.Resources.Count; ++index)
                this.Add(new ResourceStatus(pool.Resources[index]));
        }

        public void ReleaseResourcesUsedBy(Guid userID) {
            for (int i = 0; i < Count; ++i) {
                // A resource the user either uses or has reserved is released with false.
                if (this[i].UsedByID == userID || this[i].ReservedForID == userID) {
                    this[i].ReleaseResource(false);
                }
            }
        }

        public void CollectStatistics() {
            for (int i = 0; i < Count; ++i) {
                this[i].CollectStatistics();
            }
        }

        /// <summary>
        /// Books up to requiredResources resources that are unbooked, available, not used or
        /// reserved by anyone else, and able to perform act; returns how many were booked. If too
        /// few are found, those found stay booked until UnbookResources.
        /// </summary>
        public int CheckAndBookAvailableResources(Activity act, IResourceUser resourceUser, int requiredResources) {
            int required = requiredResources;
            for (int i = 0; i < Count && required > 0; ++i) {
                if (this[i].BookedForID == Guid.Empty && this[i].Available) {
                    if (this[i].UsedByID == Guid.Empty || this[i].UsedByID == resourceUser.ID) {
                        if (this[i].ReservedForID == Guid.Empty || this[i].ReservedForID == resourceUser.ID) {
                            if (CanResourcePerformActivity(this[i].TheResource, act)) {
                                this[i].BookedForID = resourceUser.ID;
                                --required;
                            }
                        }
                    }
                }
            }
            return requiredResources - required;
        }

        public void UnbookResources() {
            for (int i = 0; i < Count; ++i) {
                this[i].BookedForID = Guid.Empty;
            }
        }

        /// <summary>
        /// Finds available resources that are not in use and not reserved for another user.
        /// It returns how many of required plus desired are still missing. Reservation only happens
        /// when all required resources were found and checkOnly is false.
        /// </summary>
        public int ReserveResource(Activity act, IResourceUser resourceUser, int requiredResources, int desiredResources, bool useDirectly, bool checkOnly) {
            // Example: required 2 and desired 1 start at 3. Two suitable resources leave 1, which
            // is within desired, so both are reserved; one leaves 2 and nothing is reserved.
            List<int> listOfResourceIndices = new List<int>();
            int resourcesLeft = requiredResources + desiredResources;

            //Release other resources; a check only counts the ones the user holds as free and keeps them
            if (!checkOnly)
                ReleaseResourcesUsedBy(resourceUser.ID);

            for (int i = 0; i < Count && resourcesLeft > 0; ++i) {
                if (this[i].Available && (this[i].UsedByID == Guid.Empty || (checkOnly && this[i].UsedByID == resourceUser.ID))) {
                    if (this[i].ReservedForID == Guid.Empty || this[i].ReservedForID == resourceUser.ID) {
                        // Same activity match as CanResourcePerformActivity.
                        if (act != null && act.Type != ActivityTypeEnum.Move && this[i].TheResource.PossibleActivities != null) {
                            int activityIndex = 0;
                            while (activityIndex < this[i].TheResource.PossibleActivities.Count &&
                                (this[i].TheResource.PossibleActivities[activityIndex].ActivityType != act.Type ||
                                (this[i].TheResource.PossibleActivities[activityIndex].ActivityTypeID != Guid.Empty && this[i].TheResource.PossibleActivities[activityIndex].ActivityTypeID != act.ActivityTypeID)))
                                ++activityIndex;

                            if (activityIndex < this[i].TheResource.PossibleActivities.Count) {
                                listOfResourceIndices.Add(i);
                                --resourcesLeft;
                            }
                        } else {
                            listOfResourceIndices.Add(i);
                            --resourcesLeft;
                        }
                    }
                }
            }

            // All or nothing: nothing is reserved unless at least every required resource was
            // found.
            if (listOfResourceIndices.Count > 0 && resourcesLeft <= desiredResources && !checkOnly) {
                for (int i = 0; i < listOfResourceIndices.Count; ++i) {
                    // With useDirectly the user's ID goes in the first argument of
                    // ResourceStatus.ReserveResource, otherwise in the second.
                    if (useDirectly) {
                        this[listOfResourceIndices[i]].ReserveResource(resourceUser.ID, Guid.Empty);
                    } else {
                        this[listOfResourceIndices[i]].ReserveResource(Guid.Empty, resourceUser.ID);
                    }
                }
            }
            return resourcesLeft;
        }

        /// <summary>
        /// Frees every resource the user uses (skipped when releaseReservedOnly) or has reserved.
        /// The result is !useLater for any match, and becomes true when a freed resource's next
        /// event is the first or comes before WakeupTime; each match resets it to !useLater before
        /// that check.
        /// </summary>
        public bool ReleaseResource(IResourceUser resourceUser, bool useLater, bool releaseReservedOnly) {
            bool startWakeTimer = false;
            for (int i = 0; i < Count; ++i) {
                if ((!releaseReservedOnly && this[i].UsedByID == resourceUser.ID) || this[i].ReservedForID == resourceUser.ID) {
                    startWakeTimer = !useLater;
                    if (this[i].ReleaseResource(useLater)) {
                        // Example: WakeupTime 500, now 100, next event in 200; 300 is before 500,
                        // so an earlier wakeup is needed.
                        if (WakeupTime < 0 || (this[i].TimeUntilNextEvent > 0 && Simulator.Instance.CurrentSimulationTime + this[i].TimeUntilNextEvent < WakeupTime)) {
                            NewTimeSet = true;
                            startWakeTimer = true;
                        }
                    }
                }
            }
            return startWakeTimer;
        }

        /// <summary>
        /// True when act is null or a Move, the resource lists no activities, or an entry matches
        /// act's type and its ActivityTypeID is empty or equal to act's.
        /// </summary>
        private bool CanResourcePerformActivity(ResourceInfoData resource, Activity act) {
            if (act != null && act.Type != ActivityTypeEnum.Move && resource.PossibleActivities != null) {
                int activityIndex = 0;
                while (activityIndex < resource.PossibleActivities.Count &&
                    (resource.PossibleActivities[activityIndex].ActivityType != act.Type ||
                    (resource.PossibleActivities[activityIndex].ActivityTypeID != Guid.Empty && resource.PossibleActivities[activityIndex].ActivityTypeID != act.ActivityTypeID)))
                    ++activityIndex;

                if (activityIndex < resource.PossibleActivities.Count) {
                    return true;
                }
            } else
                return true;

            return false;
        }
    }
}
