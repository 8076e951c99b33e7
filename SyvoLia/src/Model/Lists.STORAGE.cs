using System;
using System.Collections.Generic;
using System.Linq;

namespace SyvoLia.Baseclasses
{
    public partial class MaterialList
    {
        public MaterialInfo FindMaterial(Guid guid)
        {
            return Find(m => m.GUID.Equals(guid));
        }

        /// <summary>
        /// Ids of the given materials that this list holds already.
        /// </summary>
        public List<Guid> FindExisting(MaterialList other)
        {
            return other.Select(m => m.GUID).Where(g => FindMaterial(g) != null).ToList();
        }

        /// <summary>
        /// Materials carry no prices of their own; the costs are on the vehicles.
        /// </summary>
        public void ConvertCosts(double factor, string oldCurrency, string newCurrency)
        {
        }
    }

    public partial class DrillPatternList
    {
        public DrillPattern FindDrillPattern(Guid guid)
        {
            return Find(d => d.GUID.Equals(guid));
        }
    }

    public partial class ActivityCycleList
    {
        /// <summary>
        /// The cycle new sections get.
        /// </summary>
        public Guid DefaultGuidForNewSections = Guid.Empty;

        public ActivityCycle FindCycle(Guid guid)
        {
            return Find(c => c.GUID.Equals(guid));
        }

        public List<Guid> FindExisting(ActivityCycleList other)
        {
            return other.Select(c => c.GUID).Where(g => FindCycle(g) != null).ToList();
        }
    }

    public partial class ShiftExceptionsList
    {
        public List<Guid> FindExisting(ShiftExceptionsList other)
        {
            return other.Select(e => e.GUID).Where(g => FindExceptions(g) != null).ToList();
        }
    }

    public partial class ActivityPrecheckInfoList
    {
        public Guid Guid
        {
            get { return ID; }
        }
    }

    public partial class LightVehicleDisturbanceConfiguration
    {
        /// <summary>
        /// Id that stands for the default configuration.
        /// </summary>
        public static readonly Guid DefaultValueGuid = new Guid("7d0e5b3a-4c1f-4f5e-9a51-2f6c0e1d8b40");

        public Guid Guid
        {
            get { return GUID; }
        }
    }

    public partial class ModelDataHolder
    {
        public enum ModelDataStateEnum { Nothing, Reading, Writing }

        [NonSerialized]
        public ModelDataStateEnum ModelDataState = ModelDataStateEnum.Nothing;
        public ControllerObjectList ControllerObjects = new ControllerObjectList();
        public LoadingTransportStatCollectorInfo LoadingTransportStatInfo = new LoadingTransportStatCollectorInfo();

        /// <summary>
        /// Drops from the sections the light vehicle disturbance configurations the list no longer holds.
        /// </summary>
        public void UpdateLightVehicleDisturbanceInfo(LightVehicleDisturbanceConfigurationList list)
        {
            foreach (SectionData s in Layout.Sections)
                if (!s.LightVehicleDisturbanceConfiguration.Equals(Guid.Empty) && list.Find(c => c.GUID.Equals(s.LightVehicleDisturbanceConfiguration)) == null)
                    s.LightVehicleDisturbanceConfiguration = Guid.Empty;
        }

        /// <summary>
        /// Length of the simulated time in years.
        /// </summary>
        public double GetSimulatedYears()
        {
            return (Settings.SimEndDate - Settings.SimStartDate).TotalDays / 365.0;
        }
    }
}
