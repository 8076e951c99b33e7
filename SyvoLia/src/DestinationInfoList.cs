/*
 * Keeps destinations in a list ordered by ascending distance, alongside a dictionary keyed by
 * destination ID, so lookups by location take one hash lookup while indexing and iteration follow
 * list order. The Insert overloads find the sorted slot for a new entry, or merge into the
 * existing entry for that location and re-sort it when its distance changes. The IList Insert,
 * Add, Remove, RemoveAt and Clear members update both structures together. A cached longest known
 * distance grows on insertion and is recomputed from the last known-distance entry after removals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyvoLia.Baseclasses
{
    using SyvoLia.Baseclasses;
    using SimCore;

    public class DestinationInfoList : IList<DestinationInfo>
    {
        /// <summary>
        /// The LIst of destinations
        /// </summary>
        private List<DestinationInfo> theList = new List<DestinationInfo>();
        /// <summary>
        /// A dictionary with all the destinatoins
        /// </summary>
        private Dictionary<Guid, DestinationInfo> destinationList = new Dictionary<Guid, DestinationInfo>();
        /// <summary>
        /// Largest distance seen on insertion; removals reset it from the last known-distance
        /// entry, and an empty result or Clear leaves 0.
        /// </summary>
        private double longestKnownDistance;
        /// <summary>
        /// Holds -1 until the DestinationInfo overload of Insert places an entry at a sorted slot,
        /// then the simulation time of the latest such insertion.
        /// </summary>
        public double ttt = -1;

        /// <summary>
        /// Finds the destination
        /// </summary>
        /// <param name="locId"></param>
        /// <returns></returns>
        public DestinationInfo Find(Guid locId)
        {
            if (destinationList.ContainsKey(locId) == true)
            {
                return destinationList[locId];
            }

            return null;
        }

        /// <summary>
        /// Like Find, but also returns null when the entry exists with an unknown distance.
        /// </summary>
        public DestinationInfo FindWithKnownDistance(Guid locId)
        {
            if (destinationList.ContainsKey(locId) == true
                && destinationList[locId].DestinationInfoType != DestinationInfo.DestinationInfoTypeEnum.NotKnownDistance)
            {
                return destinationList[locId];
            }

            return null;
        }

        private static Predicate<DestinationInfo> dn;
        private static Predicate<DestinationInfo> dp;


        /// <summary>
        /// Fnds the index for a specific destination
        /// </summary>
        /// <param name="locId"></param>
        /// <returns></returns>
        public int FindIndex(Guid locId)
        {
            // Linear scan of the ordered list that returns -1 when no entry has that ID; the
            // result is a position in distance order.
            return theList.FindIndex(
                delegate(DestinationInfo d)
                {
                    return d.Destination.ID == locId;
                });

        }


        /// <summary>
        /// For every entry, copies the state stored under sourceAlt to destAlt for the given rock
        /// type; other alternatives and rock types are untouched.
        /// </summary>
        public void AssignStateFromAlternative(RockTypeEnum rockType, int sourceAlt, int destAlt)
        {
            for (int i = 0; i < this.Count; i++)
            {
                DestinationInfo.StateEnum srcState = this[i].GetState(rockType, sourceAlt);
                this[i].SetState(rockType, destAlt, srcState);
            }
        }


        /// <summary>
        /// The longest known distance
        /// </summary>
        /// <returns></returns>
        public double GetLongestKnownDistance()
        {
            return this.longestKnownDistance;
        }

        /// <summary>
        /// Adds a new entry at its sorted position, or overwrites distance and state of the
        /// existing entry for that location in place; dist raises the cached longest distance
        /// whatever the state.
        /// </summary>
        public void Insert(MineLocation dest, double dist, RockTypeEnum rockType, int alternative, DestinationInfo.StateEnum testedState)
        {
            if (dist > this.longestKnownDistance)
            {
                this.longestKnownDistance = dist;
            }

            DestinationInfo dOld = GetDestination(dest);
            if (dOld == null)
            {
                DestinationInfo dNew = new DestinationInfo(dest, dist, rockType, alternative, testedState);
                // An empty list takes the entry through Add, which appends.
                if (this.Count == 0)
                {
                    this.Add(dNew);
                    return;
                }
                else
                {
                    // Known entries go before entries of equal distance and unknown ones after:
                    // with distances 10, 20, 20, 30, a new known 20 stops at index 1 while a new
                    // unknown 20 walks on to index 3.
                    int ind = 0;
                    while (ind < this.Count &&
                        (this[ind].Distance < dNew.Distance ||
                        (this[ind].Distance == dNew.Distance && dNew.DestinationInfoType == DestinationInfo.DestinationInfoTypeEnum.NotKnownDistance)))
                    {
                        ind++;
                    }
                    // The IList Insert also registers the ID in the dictionary; the null check
                    // above keeps that dictionary Add from meeting a duplicate key.
                    this.Insert(ind, dNew);
                    return;
                }

            }

            dOld.Distance = dist;
            dOld.SetState(rockType, alternative, testedState);

        }


        /// <summary>
        /// Inserts di itself at its sorted position, or merges it into the existing entry for that
        /// location; only known distances can raise the cached longest distance.
        /// </summary>
        public void Insert(DestinationInfo di, RockTypeEnum rockType, int alternative)
        {
            DestinationInfo dOld = GetDestination(di.Destination);
            if ((di.DestinationInfoType == DestinationInfo.DestinationInfoTypeEnum.KnownDistance)
                && di.Distance > this.longestKnownDistance)
            {
                this.longestKnownDistance = di.Distance;
            }

            if (dOld == null)
            {
                if (this.Count == 0)
                {
                    this.Add(di);
                    return;
                }
                else
                {
                    int ind = 0;
                    while (ind < this.Count &&
                        (this[ind].Distance < di.Distance ||
                        (this[ind].Distance == di.Distance && di.DestinationInfoType == DestinationInfo.DestinationInfoTypeEnum.NotKnownDistance)))
                    {
                        ind++;
                    }
                    ttt = Simulator.Instance.CurrentSimulationTime;
                    this.Insert(ind, di);
                    return;
                }

            }

            // An entry with an unknown distance adopts the incoming destination and type, so it
            // can turn into a known one.
            if (dOld.DestinationInfoType == DestinationInfo.DestinationInfoTypeEnum.NotKnownDistance)
            {
                // Changes in known distance is necessary
                if (di.DestinationInfoType != DestinationInfo.DestinationInfoTypeEnum.NotKnownDistance
                    || dOld.Destination.ID != di.Destination.ID)
                {
                    dOld.Destination = di.Destination;
                    dOld.DestinationInfoType = di.DestinationInfoType;
                }
                dOld.SetState(rockType, alternative, di.GetState(rockType, alternative));

                // A changed distance breaks the sort order, so the entry is removed and
                // reinserted; the recursive call then finds no existing entry and takes the sorted
                // path, and the removal recomputes the longest known distance first.
                if (dOld.Distance != di.Distance)
                {
                    dOld.Distance = di.Distance;
                    di = dOld;
                    this.Remove(dOld);
                    this.Insert(di, rockType, alternative);
                    return;
                }
            }
            else
            {
                // A destination with a known distance takes the new distance and state, and is
                // moved in the list when its distance changes to keep the sort order.
                dOld.SetState(rockType, alternative, di.GetState(rockType, alternative));
                if (dOld.Distance != di.Distance)
                {
                    dOld.Distance = di.Distance;
                    this.Remove(dOld);
                    this.Insert(dOld, rockType, alternative);
                }
            }
        }

        public bool Contains(MineLocation dest)
        {
            return destinationList.ContainsKey(dest.ID);
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException when dest is not in the collection.
        /// </summary>
        public void SetVehicleNeeds(MineLocation dest, int transportAlternative, RockInfo rock, int vehicles)
        {
            DestinationInfo di = destinationList[dest.ID];
            di.SetSlaveVehiclesNeeded(rock.RockType, transportAlternative, vehicles);
        }

        /// <summary>
        /// Resets vehicle needs on each entry in list order.
        /// </summary>
        public void ResetAllVehicleNeeds()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].ResetVehicleNeeds();
            }
        }

        private DestinationInfo GetDestination(MineLocation dest)
        {
            if (destinationList.ContainsKey(dest.ID) == true)
            {
                return destinationList[dest.ID];
            }
            return null;
        }


        #region IList<DestinationInfo> Members

        public int IndexOf(DestinationInfo item)
        {
            return theList.IndexOf(item);
        }

        public void Insert(int index, DestinationInfo item)
        {
            theList.Insert(index, item);
            // Dictionary.Add throws ArgumentException on an ID already present, so callers check
            // for an existing entry first.
            destinationList.Add(item.Destination.ID, item);
        }

        public void RemoveAt(int index)
        {
            DestinationInfo dInfo  = theList[index];
            theList.RemoveAt(index);
            destinationList.Remove(dInfo.Destination.ID);

            // The list is ascending by distance, so the last known-distance entry holds the
            // largest one; finding none gives 0.
            dInfo = theList.FindLast(
                delegate(DestinationInfo d)
                {
                    return d.DestinationInfoType == DestinationInfo.DestinationInfoTypeEnum.KnownDistance;
                });

            this.longestKnownDistance = dInfo == null ? 0 : dInfo.Distance;

        }

        public DestinationInfo this[int index]
        {
            get
            {
                return theList[index];
            }
            set
            {
                theList[index] = value;
            }
        }

        #endregion

        #region ICollection<DestinationInfo> Members

        /// <summary>
        /// A location already present is not added again; only the state for the item's own rock
        /// type and alternative is copied onto the existing entry. New items are appended at the
        /// end, not at a sorted slot.
        /// </summary>
        public void Add(DestinationInfo item)
        {
            if (destinationList.ContainsKey(item.Destination.ID) == true)
            {
                // Reset the tested states
                destinationList[item.Destination.ID].SetState(item.RockType, item.Alternative,
                    item.GetState(item.RockType, item.Alternative));

                return;
            }

            theList.Add(item);
            destinationList.Add(item.Destination.ID, item);
        }

        public bool Contains(DestinationInfo item)
        {
            return theList.Contains(item);
        }


        public void CopyTo(DestinationInfo[] array, int arrayIndex)
        {
            theList.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return theList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(DestinationInfo item)
        {
            bool retVal = theList.Remove(item);

            // Only removing a known-distance entry can change the longest known distance.
            if (retVal == true && item.DestinationInfoType == DestinationInfo.DestinationInfoTypeEnum.KnownDistance)
            {
                DestinationInfo dInfo = theList.FindLast(
                    delegate(DestinationInfo d)
                    {
                        return d.DestinationInfoType == DestinationInfo.DestinationInfoTypeEnum.KnownDistance;
                    });
                this.longestKnownDistance = dInfo == null ? 0 : dInfo.Distance;
            }
            
            destinationList.Remove(item.Destination.ID);
            
            return retVal;
        }

        public void Clear()
        {
            theList.Clear();
            destinationList.Clear();
            // Zero is what GetLongestKnownDistance reports for an empty collection.
            longestKnownDistance = 0;
            return;
        }

        #endregion

        #region IEnumerable<DestinationInfo> Members

        /// <summary>
        /// Enumerates the ordered list, so iteration follows list order.
        /// </summary>
        public IEnumerator<DestinationInfo> GetEnumerator()
        {
            return this.theList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.theList.GetEnumerator();
        }

        #endregion

    }
}
