using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class ProductionPlanData
    {
        public void AddProductionPeriod(ProductionPeriod period)
        {
            if (ProduceOnlyThesePeriods == null)
                ProduceOnlyThesePeriods = new List<ProductionPeriod>();
            ProduceOnlyThesePeriods.Add(period);
        }

        /// <summary>
        /// A plan that does not always run needs at least one period; date exceptions must not overlap.
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";
            if (!AlwaysRun && (ProduceOnlyThesePeriods == null || ProduceOnlyThesePeriods.Count == 0))
                error += "When always run is not set, at least 1 period must exist!\n";
            string derror;
            if (DateExceptions != null && !DateExceptions.Verify(out derror))
                error += derror;
            return error == "";
        }

        /// <summary>
        /// Adds the rock profile once; its amounts start empty.
        /// </summary>
        public void AddRockType(Guid rockGUID, RockProfileList profiles)
        {
            if (RockTypesInProductionPlan == null)
                RockTypesInProductionPlan = new List<RockTypeInfo>();
            if (RockTypesInProductionPlan.Exists(r => r.RockTypeGUID == rockGUID))
                return;
            RockTypeInfo rti = new RockTypeInfo(profiles.FindProfile(rockGUID));
            rti.RockTypeGUID = rockGUID;
            RockTypesInProductionPlan.Add(rti);
        }

        public void RemoveRockType(Guid rockGUID)
        {
            if (RockTypesInProductionPlan != null)
                RockTypesInProductionPlan.RemoveAll(r => r.RockTypeGUID == rockGUID);
        }

        /// <summary>
        /// Sets the plan's start and end dates; true when they changed.
        /// </summary>
        public bool SetProductionPeriod(DateTime start, DateTime end)
        {
            bool changed = start != Startdate || end != Enddate;
            Startdate = start;
            Enddate = end;
            return changed;
        }
    }
}
