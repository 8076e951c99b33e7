/*
 * Holds an ordered route of locations as an ID list kept in step with a list of the locations, so
 * every insert and removal touches both at the same index. Steps go in at the front or right after
 * a named step. A run of steps is removed by the IDs at its two ends. Positions come from IndexOf,
 * so with a repeated ID the first occurrence decides where inserts and removals land.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class RouteInfo
    {
        /// <summary>
        /// Must keep the same length and order as RouteList; every change is made to both.
        /// </summary>
        private List<Guid> RouteListIDs = new List<Guid>();

        private List<BaseLocation> RouteList = new List<BaseLocation>();


        public RouteInfo(List<BaseLocation> routeSteps)
        {
            if (routeSteps != null)
            {
                // A null list gives an empty route.
                AddRouteSteps(routeSteps, null);
            }
        }

        public RouteInfo(BaseLocation routeStep)
        {
            AddRouteStep(routeStep, null);
        }


        public void AddRouteStep(BaseLocation loc2Add, BaseLocation locBefore)
        {
            // With no locBefore the step goes to the front; e.g. route A,B plus C gives C,A,B.
            if (locBefore == null)
            {
                this.RouteListIDs.Insert(0, loc2Add.ID);
                this.RouteList.Insert(0, loc2Add);
            }
            else
            {
                int index = this.RouteListIDs.IndexOf(locBefore.ID);

                if (index < 0)
                {
                    // Thrown before either list changes, so the route stays as it was.
                    throw new Exception(string.Format("Route step ID {0} does not exist in route when adding new step after this location!", locBefore.ID));
                }
                this.RouteListIDs.Insert(index + 1, loc2Add.ID);
                this.RouteList.Insert(index + 1, loc2Add);
            }
        }


        /// <summary>
        /// Removes the inclusive span between the route positions of the first and last IDs in
        /// locIDs2Remove, whatever lies between them. If they come in reverse order, the caller's
        /// list is reversed in place. E.g. route A,B,C,D with IDs [D,B] removes B,C,D.
        /// </summary>
        public void RemoveRouteSteps(List<Guid> locIDs2Remove)
        {
            int startIndex = RouteListIDs.IndexOf(locIDs2Remove[0]);
            int endIndex = RouteListIDs.IndexOf(locIDs2Remove[locIDs2Remove.Count - 1]);
            if (startIndex > endIndex)
            {
                //mirror...
                locIDs2Remove.Reverse();
                int tmp = startIndex;
                startIndex = endIndex;
                endIndex = tmp;
            }

            this.RouteListIDs.RemoveRange(startIndex, endIndex - startIndex + 1);
            this.RouteList.RemoveRange(startIndex, endIndex - startIndex + 1);
        }
        

        public List<BaseLocation> GetLocations()
        {
            // Returns a copy, so changes to it do not touch the route.
            List<BaseLocation> retList = new List<BaseLocation>(this.RouteList.Count);
            retList.AddRange(this.RouteList);

            return retList;
        }


        public List<Guid> GetLocationIDs()
        {
            // Returns the internal ID list itself, not a copy.
            return this.RouteListIDs;
        }


        public int GetIndex4RouteStep(Guid locID)
        {
            // Gives -1 when the ID is not in the route.
            return this.RouteListIDs.IndexOf(locID);
        }

        public bool IsLocationInRoute(Guid locID)
        {
            if (this.RouteListIDs.IndexOf(locID)>=0)
            {
                return true;
            } 
            return false;
        }

        private void AddRouteSteps(List<BaseLocation> locs2Add, BaseLocation locBefore)
        {
            int i;

            if (locBefore == null)
            {
                // The whole batch goes at the front in its given order; e.g. route X plus A,B
                // gives A,B,X.
                for (i = 0; i < locs2Add.Count;i++ )
                {
                    this.RouteListIDs.Insert(i, locs2Add[i].ID);
                    this.RouteList.Insert(i, locs2Add[i]);
                }
            }
            else
            {
                int index = this.RouteListIDs.IndexOf(locBefore.ID);

                if (index < 0)
                {
                    throw new Exception(string.Format("Route step ID {0} does not exist in route when adding new step after this location!", locBefore.ID));
                }
                // Each step goes one place further right, keeping the batch order after locBefore;
                // e.g. route A,X,B with A as locBefore plus C,D gives A,C,D,X,B.
                for (int a = 0; a < locs2Add.Count; a++)
                {
                    this.RouteListIDs.Insert(index + 1 + a, locs2Add[a].ID);
                    this.RouteList.Insert(index + 1 + a, locs2Add[a]);
                }
            }
        }

        public int RouteLength
        {
            get
            {
                return this.RouteListIDs.Count;
            }
        }
    }
}
