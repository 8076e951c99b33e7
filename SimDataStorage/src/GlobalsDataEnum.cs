/*
 * Numbers the global libraries, and each library has several aliases that share its value. Because
 * the aliases are equal, a switch can use only one spelling of each library as a case label.
 * Enum.Parse accepts any spelling, but ToString on a shared value returns one of its names, and
 * which one is not specified.
 */
namespace SimDataStorage
{
    /// <summary>
    /// The global libraries that are saved, exported and imported one by one. Callers spell the
    /// members in several ways; each spelling has the value of its library.
    /// </summary>
    public enum GlobalsDataEnum
    {
        /// <summary>
        /// All is 0, which is the default value of the enum.
        /// </summary>
        All, ALL = All,
        /// <summary>
        /// Every alias has the value 1. Implicit numbering continues from the member just before,
        /// even when that member is an alias, so Materials becomes 2.
        /// </summary>
        Vehicles, VEHICLE_TYPE = Vehicles, VehicleList = Vehicles, eVehicleList = Vehicles, eVehicle = Vehicles, AssetCosts = Vehicles,
        Materials, Material = Materials, MATERIAL = Materials, eMaterialList = Materials, eMaterialInfo = Materials,
        Minerals, MINERAL = Minerals, MineralList = Minerals, eMineralList = Minerals, eMinerals = Minerals,
        FaceProfiles, FACE_PROFILE = FaceProfiles, eFaceProfiles = FaceProfiles,
        RockProperties, ROCK_PROPERTIES = RockProperties, Profiles = RockProperties, eRockProfiles = RockProperties,
        RockSubTypes, RockTypes = RockSubTypes, Rockgrades = RockSubTypes, eRockSubTypes = RockSubTypes,
        ShiftSchedules, ShiftSchedule = ShiftSchedules, SHIFT_SCHEDULE = ShiftSchedules, ShiftScheduleTemplates = ShiftSchedules, eShiftSchedules = ShiftSchedules, eShifts = ShiftSchedules,
        ShiftExceptions, SHIFT_EXCEPTION = ShiftExceptions, ShiftScheduleException = ShiftExceptions, ShiftScheduleExceptions = ShiftExceptions, eShiftExceptions = ShiftExceptions,
        OperatorCosts, OperatorCost = OperatorCosts, OPERATOR_COST = OperatorCosts, eOperatorCosts = OperatorCosts, eOperatorCost = OperatorCosts,
        ActivityCycles, ACTIVITY_CYCLE = ActivityCycles, eActivityCycle = ActivityCycles,
        ActivityPrecheckInfos, ACTIVITY_PRECHECK_CONFIGURATION = ActivityPrecheckInfos, Configurations = ActivityPrecheckInfos, Prechecks = ActivityPrecheckInfos, AttributePrecheckList = ActivityPrecheckInfos, eActivityPrecheck = ActivityPrecheckInfos, eActivityPrecheckConfiguration = ActivityPrecheckInfos,
        Attributes, ATTRIBUTE = Attributes, AttributeList = Attributes, eAttribute = Attributes, eAttributes = Attributes,
        DrillPatterns, Drillpatterns = DrillPatterns, eDrillPatterns = DrillPatterns,
        LightVehicleDisturbances, LightVehicleDisturbance = LightVehicleDisturbances, LIGHT_VEHICLE_DISTURBANCE_CONFIGURATION = LightVehicleDisturbances, LVDConfiguration = LightVehicleDisturbances, eLightVehicleDisturbances = LightVehicleDisturbances, eLightVehicleDisturbancesList = LightVehicleDisturbances,
        UserDefinedActivities, Tasks = UserDefinedActivities, eSpotAndDumpActivities = UserDefinedActivities,
        /// <summary>
        /// These three members have no aliases and are numbered 16, 17 and 18. Adding a member
        /// above them changes the number of every later member, so any value kept as a number would
        /// then stand for a different library.
        /// </summary>
        Layout2014Vertex, Layout2014Edges, Layout2014EdgesAndVertices
    }
}
