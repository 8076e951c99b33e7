using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    [Serializable]
    public class GlobalBoulderData
    {
        public bool FixAutomatically = false;
        public bool Enabled = false;

        /// <summary>
        /// Return a new clone of this GlobalBoulderData.
        /// </summary>
        /// <returns></returns>
        public virtual GlobalBoulderData Clone()
        {
            // Deep copy through the shared cloner, which relies on the Serializable attribute on
            // this class.
            return (GlobalBoulderData)SyvoLia.Baseclasses.Cloner.Clone(this);
        }

        /// <summary>
        /// Find the GlobalBoulderInfo for the specified location type
        /// </summary>
        /// <param name="locType"></param>
        /// <returns></returns>
        public GlobalBoulderInfo FindInfo(LocationEnum locType)
        {
            int idx = 0;
            // Returns the first info for the location; SetBoulderData adds at most one per
            // location, so there are no duplicates through it.
            for (; (idx < BoulderDataList.Count) && (BoulderDataList[idx].LocationType != locType); idx++) ;
            if (idx < BoulderDataList.Count)
                return BoulderDataList[idx];

            return null;
        }

        /// <summary>
        /// Set new Boulder data for the specified location and rock type
        /// </summary>
        /// <param name="locType"></param>
        /// <param name="rockType"></param>
        /// <param name="data"></param>
        public void SetBoulderData(LocationEnum locType, RockTypeEnum rockType, int[] data)
        {
            // Data is locked while the simulator is running.
            if (SyvoLia.Baseclasses.Simulator.Instance.IsInRunMode)
                throw new Exception("New boulder data cannot be set! Simulation has started!");

            // Each array holds frequency then two handling times; for example {5, 30, 60} means
            // frequency 5 and handling times of 30 and 60 seconds.
            if (data.Length != 3)
                throw new Exception("When setting new boulder data for chutes, there must be threee values!");

            GlobalBoulderInfo gbi = FindInfo(locType);
            if (gbi == null) //Add a new info
            {
                gbi = new GlobalBoulderInfo(locType);
                BoulderDataList.Add(gbi);
            }

            // Values are copied into the info's own arrays, so the caller may reuse its array;
            // other rock types are ignored, leaving the new info's arrays as they are.
            switch (rockType)
            {
                case RockTypeEnum.OreRock:
                    Array.Copy(data, gbi.OreData, 3);
                    break;
                case RockTypeEnum.WasteRock:
                    Array.Copy(data, gbi.WasteData, 3);
                    break;
            }
        }

        /// <summary>
        /// This method returns the boulder data for the specified location and rock type
        /// </summary>
        /// <param name="locType"></param>
        /// <param name="rockType"></param>
        /// <returns></returns>
        public int[] GetBoulderData(LocationEnum locType, RockTypeEnum rockType)
        {
            GlobalBoulderInfo gbi = FindInfo(locType);
            if (gbi != null)
            {
                switch(rockType)
                {
                    // The stored array itself is returned, so changes by the caller alter the
                    // settings without the run-mode check.
                    case RockTypeEnum.OreRock: return gbi.OreData; //ok. Rock handling time in s.
                    case RockTypeEnum.WasteRock: return gbi.WasteData; //ok. Rock handling time in s
                }
            }
            // Null when the location has no entry or the rock type is neither ore nor waste.
            return null;
        }

        /// <summary>
        /// This method verifies the data
        /// </summary>
        /// <param name="Error"></param>
        /// <returns></returns>
        public bool Verify(out string Error)
        {
            Error = "";
            // Collects every problem, one line per location and check, rather than stopping at the
            // first.
            for(int i = 0; i<BoulderDataList.Count; i++)
            {
                GlobalBoulderInfo gbi = BoulderDataList[i];
                if(gbi.OreData[0] < 0 || gbi.WasteData[0] < 0)
                    Error += string.Format("Boulder frequency for {0} cannot be a negative number!\n", gbi.LocationType);

                if(gbi.OreData[1] < 0 || gbi.OreData[2] < 0 || gbi.WasteData[1] < 0 || gbi.WasteData[2] < 0)
                    Error += string.Format("Boulder handling time for {0} cannot be a negative number!\n", gbi.LocationType);
            }

            if (Error != "")
                return false;

            return true;
        }

        //The data
        public List<GlobalBoulderInfo> BoulderDataList = new List<GlobalBoulderInfo>();
    }
}
