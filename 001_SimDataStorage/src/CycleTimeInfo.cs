using System;

namespace SimDataStorage
{
    /// <summary>
    /// Ore and waste cycle times for a single source location id.
    /// </summary>
    [Serializable]
    public struct CycleTimeInfo
    {
        public int SourceLocID;
        public double CycleTimeOre;
        public double CycleTimeWaste;

        public CycleTimeInfo(int sourceLocID, double cycleTimeOre, double cycleTimeWaste)
        {
            SourceLocID = sourceLocID;
            CycleTimeOre = cycleTimeOre;
            CycleTimeWaste = cycleTimeWaste;
        }
    }
}
