using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// This object is used to store driving times dependent by rock types. Since
    /// not always every rock type will appear, we must not store/allocate spoace
    /// for all rock types possible all the time.
    /// </summary>
    public class TransportDataPerRockType
    {
        public TransportDataForRockType this[RockTypeEnum rockType]
        {
            get
            {
                // Throws KeyNotFoundException for a rock type that has never been set. Entries are
                // created only by the setter.
                return TransportData[rockType];
            }
            set
            {
                // The placeholder added here is replaced right away by value, so it only allocates
                // a RockInfoList that is then discarded. Plain assignment through the dictionary
                // indexer would add the key by itself.
                if (!TransportData.ContainsKey(rockType))
                {
                    TransportData.Add(rockType, new TransportDataForRockType(rockType, true));
                }
                TransportData[rockType] = value;
            }
        }
        private Dictionary<RockTypeEnum, TransportDataForRockType> TransportData = new Dictionary<RockTypeEnum, TransportDataForRockType>();

    }
    /// <summary>
    /// This object stores additional information about the driving of a vehicle. Since not every hybrid machine
    /// can process every rock type we need here obbjects that stores this information.
    /// </summary>
    public class TransportDataForRockType
    {
        /// <summary>
        /// Rock type e.g. MIXED1.
        /// </summary>
        public RockTypeEnum RockType;
        /// <summary>
        /// Shows for the current rock type in this instance where the transportation goes. (to a completely different location as the bunkers route goes.)
        /// </summary>
        public MineLocation TransportDestination;
        /// <summary>
        /// Indicates if for the current rock type this vehicle is loaded or not.
        /// </summary>
        public bool Empty;
        /// <summary>
        /// Indicates how much of which rock types the vehicle is loaded with.
        /// </summary>
        public RockInfoList RockInfoList;

        public TransportDataForRockType(RockTypeEnum rockType, bool useStorage)
        {
            RockType = rockType;
            // With useStorage false, RockInfoList stays null and callers must check it before use.
            if (useStorage)
            {
                RockInfoList = new RockInfoList();
            }
        }
    }
}
