/*
 * Serializable value pairing a source location Guid with separate ore and waste cycle times, all
 * three set together by the constructor.
 */
using System;

namespace SimDataStorage
{
    [Serializable]
    public struct CycleTimeInfo
    {
        public Guid SourceLocID;
        public double CycleTimeOre;
        public double CycleTimeWaste;

        public CycleTimeInfo(Guid sourceLocID, double cycleTimeOre, double cycleTimeWaste)
        {
            SourceLocID = sourceLocID;
            CycleTimeOre = cycleTimeOre;
            CycleTimeWaste = cycleTimeWaste;
        }
    }
}
