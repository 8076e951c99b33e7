/*
 * Exposes a production's type and activity cycle list, and builds an IProductionModule for it.
 */
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public interface IProduction
    {
        ProductionTypeEnum ProductionType { get; }
        IProductionModule CreateSimProduction();
        List<ActivityCycleInformation> Cycles { get; }
    }
}
