#region Imports
    using System;

    using SyvoLia;
    using SyvoLia.Baseclasses;
#endregion

namespace SimDataStorage
{
    /// <summary>
    /// The single model the older Graphic* classes, their property boxes and controls read through
    /// DataStorage.Instance: the model lists are the ModelDataHolder's, the settings a GlobalSettings,
    /// the output dates those of the simulator's last run.
    /// </summary>
    public partial class DataStorage
    {
        private ModelDataHolder m_GraphicModel;

        /// <summary>
        /// True shows the vehicles' work rules panels (a trial of the new shift handling, as TESTNEWDBSTRUCTURE); off.
        /// </summary>
        public readonly bool TESTNEWSHIFT = false;

        /// <summary>
        /// The model whose settings, active face profiles and resource pools the older classes read (made on first use).
        /// </summary>
        public ModelDataHolder GraphicModel
        {
            get
            {
                if (m_GraphicModel == null)
                    m_GraphicModel = new ModelDataHolder { Settings = new GlobalSettings(), ActiveFaceProfiles = new GraphicFaceProfileList() };
                return m_GraphicModel;
            }
        }

        public GlobalSettings Settings
        {
            get { return (GlobalSettings)GraphicModel.Settings; }
        }

        public GraphicFaceProfileList ActiveFaceProfiles
        {
            get { return (GraphicFaceProfileList)GraphicModel.ActiveFaceProfiles; }
        }

        public GraphicMaterialList DefinedMaterials = new GraphicMaterialList();

        public GraphicFaceProfileList DefinedFaceProfiles = new GraphicFaceProfileList();

        public GraphicDrillPatternList DefinedDrillPatterns = new GraphicDrillPatternList();

        public ResourcePoolDataList ResourcePools
        {
            get { return GraphicModel.ResourcePools; }
        }

        public OperatorCostList DefinedOperatorCosts
        {
            get { return ModelDataHolder.DefinedOperatorCosts; }
        }

        public VehicleList SimulationVehicles
        {
            get { return ModelDataHolder.DefinedVehicles; }
        }

        public double GetSimulatedYears()
        {
            return GraphicModel.GetSimulatedYears();
        }

        public RockProfileList DefinedRockProfiles
        {
            get { return ModelDataHolder.DefinedRockProperties; }
        }

        public delegate void ShiftScheduleListChangedDelegate(GraphicShiftScheduleList list);

        /// <summary>
        /// Raised when DefinedShiftSchedules is given a new list.
        /// </summary>
        public static event ShiftScheduleListChangedDelegate ShiftScheduleListChangedEvent;

        private GraphicShiftScheduleList m_DefinedShiftSchedules = new GraphicShiftScheduleList();

        public GraphicShiftScheduleList DefinedShiftSchedules
        {
            get { return m_DefinedShiftSchedules; }
            set
            {
                m_DefinedShiftSchedules = value;
                if (ShiftScheduleListChangedEvent != null)
                    ShiftScheduleListChangedEvent(value);
            }
        }

        public GraphicShiftList DefinedShifts = new GraphicShiftList();

        public GraphicShiftExceptionsList ShiftExceptionsList = new GraphicShiftExceptionsList();

        /// <summary>
        /// Start of the simulation whose output is shown: the simulator's start date.
        /// </summary>
        public DateTime OutputSimulationStartDate
        {
            get { return Simulator.Instance.SimulationStartDate; }
        }

        /// <summary>
        /// End of the simulation whose output is shown: the simulator's end date.
        /// </summary>
        public DateTime OutputSimulationEndDate
        {
            get { return Simulator.Instance.SimulationEndDate; }
        }

        /// <summary>
        /// Length of the report periods of the output: the settings' report period.
        /// </summary>
        public ReportLengthEnum OutputReportLength
        {
            get { return Settings.ReportPeriod; }
        }

        /// <summary>
        /// Seconds that take the end of a first report period back to the calendar boundary of the
        /// report length (Monday, the 1st of the month or of the quarter, 1 January); a day is not moved.
        /// </summary>
        public double AdjustReportDate(DateTime periodEnd)
        {
            DateTime boundary = periodEnd;
            switch (OutputReportLength)
            {
                case ReportLengthEnum.OneWeek:
                    while (boundary.DayOfWeek != DayOfWeek.Monday) boundary = boundary.AddDays(-1);
                    break;
                case ReportLengthEnum.OneMonth:
                    boundary = boundary.AddDays(-(boundary.Day - 1));
                    break;
                case ReportLengthEnum.ThreeMonth:
                    boundary = boundary.AddDays(-(boundary.Day - 1));
                    while (boundary.Month % 3 != 1) boundary = boundary.AddMonths(-1);
                    break;
                case ReportLengthEnum.OneYear:
                    boundary = boundary.AddDays(-(boundary.DayOfYear - 1));
                    break;
            }
            return (boundary - periodEnd).TotalSeconds;
        }

        public void CreateActivityTimeTable(NETFlexGrid.NETFlexGrid nfg, DistributionInfoList list, Activity.ActivityTimeTypeEnum timeType, bool createNewTable, double timeFactor, bool showAll, string rowCaption)
        {
            GridUtil.CreateActivityTimeTable(GraphicModel, nfg, list, timeType, createNewTable, timeFactor, showAll, rowCaption);
        }

        public void CreateActivityTimeTable(ModelDataHolder modelData, NETFlexGrid.NETFlexGrid nfg, DistributionInfoList list, Activity.ActivityTimeTypeEnum timeType, bool createNewTable, double timeFactor, bool showAll, string rowCaption)
        {
            GridUtil.CreateActivityTimeTable(modelData, nfg, list, timeType, createNewTable, timeFactor, showAll, rowCaption);
        }

        public bool VerifyActivityTable(NETFlexGrid.NETFlexGrid nfg, bool useFaceProfile, out string error)
        {
            return GridUtil.VerifyActivityTable(nfg, useFaceProfile, out error);
        }

        public void SaveActivityTable(NETFlexGrid.NETFlexGrid nfg, Activity.ActivityTimeTypeEnum timeType, double timeFactor, DistributionInfoList copyTo)
        {
            GridUtil.SaveActivityTable(Settings, nfg, timeType, timeFactor, copyTo);
        }

        public void SaveActivityTable(GeneralSettings settings, NETFlexGrid.NETFlexGrid nfg, Activity.ActivityTimeTypeEnum timeType, double timeFactor, DistributionInfoList copyTo)
        {
            GridUtil.SaveActivityTable(settings, nfg, timeType, timeFactor, copyTo);
        }

        /// <summary>
        /// The captions of the value columns of a distribution of the settings' work time type.
        /// </summary>
        public string[] ValueCaptions
        {
            get { return GridUtil.ValueCaptions(Settings, Guid.Empty); }
        }

        /// <summary>
        /// The model's layout (its locations and sections).
        /// </summary>
        public LayoutData Layout
        {
            get { return GraphicModel.Layout; }
        }

        public ControllerObjectList DefinedControllerObjects
        {
            get { return GraphicModel.ControllerObjects; }
        }

        public delegate void DefinedUserActivitiesChangedDelegate(ActivityList list);

        /// <summary>
        /// Raised when UserDefinedActivities is given a new list.
        /// </summary>
        public static event DefinedUserActivitiesChangedDelegate DefinedUserActivitiesChangedEvent;

        private ActivityList m_UserDefinedActivities = new ActivityList();

        /// <summary>
        /// The user-defined activities the older rock profiles and multi-functional vehicles offer.
        /// </summary>
        public ActivityList UserDefinedActivities
        {
            get { return m_UserDefinedActivities; }
            set
            {
                m_UserDefinedActivities = value;
                if (DefinedUserActivitiesChangedEvent != null)
                    DefinedUserActivitiesChangedEvent(value);
            }
        }
    }
}
