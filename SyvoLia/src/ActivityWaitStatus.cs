/*
 * Records the waits an object went through. Each entry is either a timed wait for an activity at a
 * spot or a note that it waited on a master object. Only the timed entries count toward
 * TotalWaitTime. CompareTo orders instances by that total, so a sorted list of statuses runs from
 * least to most waiting.
 */
using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public struct ActivityWaitStatus : IComparable
    {
        public int MineArea;

        public Guid ObjectID;

        /// <summary>
        /// Being a struct, every copy shares this one list reference, so entries added through one
        /// copy show in all of them; default(ActivityWaitStatus) leaves it null.
        /// </summary>
        private List<WaitInfo> WaitList;


        public ActivityWaitStatus(double waitTime, int area, Activity act, string atSpot)
        {
            // This constructor is keyed by area, so ObjectID stays empty and the first timed entry
            // goes in at once.
            ObjectID = Guid.Empty;

            WaitList = new List<WaitInfo>();

            WaitList.Add(new WaitInfo(atSpot, waitTime, act.Type));

            MineArea = area;
        }

        /// <summary>
        /// atSpot is not stored here; the list starts empty and MineArea is 0.
        /// </summary>
        public ActivityWaitStatus(string atSpot, Guid ID)
        {
            MineArea = 0;
            ObjectID = ID;

            WaitList = new List<WaitInfo>();
        }

        public void AddWaitTime(double waitTime, Activity act, string atSpot)
        {
            WaitList.Add(new WaitInfo(atSpot, waitTime, act.Type));
        }

        public void AddWaitingForMaster(Guid masterID, string atSpot, string waitInfo)
        {
            WaitList.Add(new WaitInfo(atSpot, masterID, waitInfo));
        }

        public List<WaitInfo> GetWaitingInfo()
        {
            // Returns the live list, not a copy, so changes made by the caller alter
            // TotalWaitTime.
            return this.WaitList;
        }

        public double TotalWaitTime
        {
            get
            {
                double total = 0.0;
                // Master-wait entries keep WaitTime at its default of zero, so only timed entries
                // raise the sum; e.g. entries 2.5, a master wait and 4.0 give 6.5.
                for (int i = 0; i < this.WaitList.Count; i++)
                {
                    total += this.WaitList[i].WaitTime;
                }
                return total;
            }
        }


        
        public int CompareTo(object obj)
        {
            double myTime = TotalWaitTime;

            // obj is unboxed without a check, so null or any other type throws on the cast.
            return myTime.CompareTo(((ActivityWaitStatus)obj).TotalWaitTime);
        }


        /// <summary>
        /// One wait entry; the constructor used decides whether WaitTime and ActType, or MasterID
        /// and Info, are filled.
        /// </summary>
        public class WaitInfo
        {
            public string AtSpot;
            public double WaitTime;
            public ActivityTypeEnum ActType = ActivityTypeEnum.None;
            public string Info;
            public Guid MasterID = System.Guid.Empty;


            public WaitInfo(string spot, double time, ActivityTypeEnum act)
            {
                this.AtSpot = spot;
                this.WaitTime = time;
                this.ActType = act;
            }

            public WaitInfo(string spot,  Guid masterID, string waitInfo)
            {
                this.AtSpot = spot;
                this.MasterID = masterID;
                this.Info = waitInfo;
            }
        }
    }
}
