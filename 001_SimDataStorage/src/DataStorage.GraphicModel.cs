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
        /// The model whose settings and active face profiles the older classes read (made on first use).
        /// </summary>
        private ModelDataHolder GraphicModel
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
    }
}
