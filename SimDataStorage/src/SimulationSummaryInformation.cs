using System;
using System.Collections.Generic;
using System.Linq;

namespace SimDataStorage
{
    /// <summary>
    /// This structure holds the updated information when the simulator is IDLE and user is working with a scenario
    /// or when a simulation has been done and it holds all the totals after the simulation.
    /// </summary>
    public class SimulationSummaryInformation
    {
        public double TotalDrilledMeters;
        public double TotalProducedKilos;
        public int TotalPatternsDone;
        public double TotalHours;
        public double TotalShifts;
        public double TotalYears;
        public double TotalDays;
        public double TotalCost;
        public double TotalInvestmentCost;
        public double TotalVehicleCost;
        public int TotalBolts;
        public int TotalFaces;

        /// <summary>
        /// Cost for the different materials
        /// </summary>
        public List<MaterialCostInfo> TotalMaterialCosts = new List<MaterialCostInfo>();

        /// <summary>
        /// Search in the TotalMaterialCosts list and find the Cost for the specified material.
        /// Returns MaterialInfo.Empty if not found
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public MaterialCostInfo FindMaterialCost(Guid guid)
        {
            // Linear search for the first entry with the given guid; on duplicates the earlier one
            // wins.
            int idx = 0;
            for (; idx < TotalMaterialCosts.Count; idx++)
            {
                Guid listGuid = TotalMaterialCosts[idx].MaterialGuid; //storing the result so it only picks it up once.
                if (listGuid.Equals(guid)) break;
            }

            if (idx < TotalMaterialCosts.Count) return TotalMaterialCosts[idx];
            // Not-found returns a value with Guid.Empty and cost 0, so callers compare
            // MaterialGuid against Guid.Empty rather than null.
            return MaterialCostInfo.Empty;
        }
    }

    /// <summary>
    /// This structure holds the cost for a specific material.
    /// </summary>
    public struct MaterialCostInfo
    {
        public Guid MaterialGuid;
        public double TotalCost;

        public MaterialCostInfo(Guid guid)
        {
            MaterialGuid = guid;
            TotalCost = 0.0;
        }

        /// <summary>
        /// A static mutable field: since the struct is copied on return, callers cannot change it
        /// through FindMaterialCost.
        /// </summary>
        public static MaterialCostInfo Empty = new MaterialCostInfo(Guid.Empty);
    }
}
