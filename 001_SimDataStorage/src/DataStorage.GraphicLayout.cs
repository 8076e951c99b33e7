#region Imports
    using System;
    using System.Collections;

    using SyvoLia;
    using SyvoLia.Baseclasses;
#endregion

namespace SimDataStorage
{
    /// <summary>
    /// The members of the older single-model DataStorage that only its layout, section, location
    /// and activity model read (out of the build with them).
    /// </summary>
    public partial class DataStorage
    {
        public delegate void RockProfileListChangedDelegate(GraphicRockProfileList list);
        public delegate void DefinedUserActivitiesChangedDelegate(ActivityList list);
        public delegate void ResourcePoolListChangedDelegate(GraphicResourcePoolList list);

        /// <summary>
        /// Raised when DefinedRockProfiles is given a new list.
        /// </summary>
        public static event RockProfileListChangedDelegate RockProfileListChangedEvent;
        /// <summary>
        /// Raised when DefinedUserActivities is given a new list.
        /// </summary>
        public static event DefinedUserActivitiesChangedDelegate DefinedUserActivitiesChangedEvent;
        /// <summary>
        /// Raised when GraphicResourcePools is given a new list.
        /// </summary>
        public static event ResourcePoolListChangedDelegate ResourcePoolListChangedEvent;

        private ActivityList m_DefinedUserActivities = new ActivityList();
        private GraphicResourcePoolList m_GraphicResourcePools = new GraphicResourcePoolList();

        public ActivityList DefinedUserActivities
        {
            get { return m_DefinedUserActivities; }
            set { m_DefinedUserActivities = value; if (DefinedUserActivitiesChangedEvent != null) DefinedUserActivitiesChangedEvent(value); }
        }

        /// <summary>
        /// The older resource pools (GraphicResourcePool); ResourcePools holds the model's current ones.
        /// </summary>
        public GraphicResourcePoolList GraphicResourcePools
        {
            get { return m_GraphicResourcePools; }
            set { m_GraphicResourcePools = value; if (ResourcePoolListChangedEvent != null) ResourcePoolListChangedEvent(value); }
        }

        public ActivityCycleList DefinedActivityCycles
        {
            get { return ModelDataHolder.DefinedActivityCycles; }
        }

        public ActivityCycle UserDefinedActivities
        {
            get { return ModelDataHolder.UserDefinedActivities; }
        }

        public MineralList DefinedMinerals
        {
            get { return ModelDataHolder.DefinedMinerals; }
        }

        public ControllerObjectList DefinedControllerObjects
        {
            get { return GraphicModel.ControllerObjects; }
        }

        /// <summary>
        /// The settings of the simulation whose output is shown: the model's settings.
        /// </summary>
        public GlobalSettings OutputSettings
        {
            get { return Settings; }
        }

        /// <summary>
        /// The captions of the value columns of a distribution of the settings' work time type.
        /// </summary>
        public string[] ValueCaptions
        {
            get { return GridUtil.ValueCaptions(Settings, Guid.Empty); }
        }

        /// <summary>
        /// Start and end of the output report period with the given index.
        /// </summary>
        public DateTime[] GetPeriodDates(int period)
        {
            return DateUtil.GetPeriodDates(OutputSimulationStartDate, period, OutputReportLength);
        }

        /// <summary>
        /// The older graphic layout of the model, its simulation copy and the output's; none until one is set.
        /// </summary>
        public GraphicLayout Layout;
        public GraphicLayout SimLayout;
        public GraphicLayout OutputLayout;
        public GraphicVehicleList OutputVehicleList;

        /// <summary>
        /// What the older layout keeps while it builds its simulation layout: the graph and sections it
        /// started from and the map of simulation locations to scene points.
        /// </summary>
        public GraphList OriginalGraphList;
        public ArrayList TempGraphicSections;
        public LookupTable LocationTable;

        /// <summary>
        /// True when the model is run in easy mode (no layout checks); set by whoever starts it.
        /// </summary>
        public bool RunInEasyMode;
    }
}
