/*
 * Maps the type names found in older binary-serialized data to the types that exist now, so that
 * old saves can still be read. A type name comes in with any assembly qualification after its
 * first comma, which is cut off before lookup. The bare name is then looked up in three tables
 * that run side by side: Current holds the old names, New holds the replacement full names, and
 * OldTypesToWorkWith supplies the assembly for each replacement, all at the same index. Generic
 * List names are handled by a second set of three tables that rewrite the element type inside the
 * brackets. The method finally asks Type.GetType for the rewritten name and assembly, and returns
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using log4net;
using SimCore;
using SyvoLia;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    public partial class DataStorage : ISimStat, IDisposable
    {
        /// <summary>
        /// Gets its result in three steps. First the incoming typeName is cut at its first comma,
        /// so "SyvoLia.Availability, SyvoLia, Version=..." becomes "SyvoLia.Availability". Next, a
        /// direct table hit replaces both the name and the assembly; otherwise a name that starts
        /// with System.Collections.Generic.List has its element type rewritten. Last, the name and
        /// assembly are joined into an assembly-qualified name and resolved. A name found in
        /// neither table keeps its own assembly and passes through unchanged, so it resolves to the
        /// type it already names.
        /// </summary>
        public Type BindToTypeVersion1To2(String assemblyName, String typeName)
        {
            // For each assemblyName/typeName that you want to deserialize to a different type,
            // set typeToDeserialize to the desired type.

            // The reason this code compares assembly and type names with constants is that 
            // the type may have been serialized with an older version of the assembly.

            typeName = typeName.IndexOf(',') > 0 ? typeName.Substring(0, typeName.IndexOf(',')) : typeName;

            // Nothing sets this before the final resolution step, so the table branches only
            // change typeName and assemblyName.
            Type typeToDeserialize = null;

            // Holds the lookup keys, matched exactly and case-sensitively against the bare type
            // name, so only the spelling listed here hits. The trailing numbers are labels, not
            // positions. Unlabeled entries such as SyvoLia.StartState and
            // MineralInfo+MeasurementTypeEnum shift every later position, and label 230 is
            // skipped. To line an entry up with New and OldTypesToWorkWith, count entries rather
            // than reading the labels. Any insertion or removal here must be made at the same
            // position in both of the other arrays.
            string[] Current = new string[]
                                   {
                                       "SyvoLia.Availability", //0
                                       "SyvoLia.PMSchedule", //1
                                       "SimCore.CPM", //2
                                       "SimCore.CPMBase", //3
                                       "SimCore.CPMBase+PMTypeEnum", //4
                                       "SyvoLia.GeneralAvailabilityChanger", //5
                                       "SyvoLia.GeneralAvailabilityItem", //6
                                       "SyvoLia.ReportLengthEnum", //7
                                       "SimDataStorage.GraphicDistributionInfo", //8
                                       "SyvoLia.ShiftSchedule", //9
                                       "SyvoLia.ShiftScheduleList", //10
                                       "SimDataStorage.GraphicShiftSchedule", //11
                                       "SimDataStorage.GraphicShiftScheduleList", //12
                                       "SyvoLia.ShiftTimeTypeEnum", //13
                                       "SyvoLia.ShiftTypeEnum", //14
                                       "SyvoLia.TimeAffection", //15
                                       "SyvoLia.WorkConstraints", //16
                                       "SyvoLia.MineralAmount", //17
                                       "SyvoLia.TimeSchedule", //18
                                       "SyvoLia.ChangeList", //19
                                       "SyvoLia.ChangeItem", //20
                                       "SyvoLia.ObjectTypeEnum", //21
                                       "SyvoLia.RockTypeEnum", //22
                                       "SyvoLia.DistributionInfoList", //23
                                       "Activity", //24
                                       "SyvoLia.AdvancedBoltActivity", //25
                                       "SyvoLia.Baseclasses.AdvancedCableBoltActivity", //26
                                       "SyvoLia.AdvancedDrillActivity", //27
                                       "SyvoLia.AdvancedGroutingActivity", //28
                                       "SyvoLia.AdvancedLongHoleActivity", //29
                                       "SyvoLia.ActivityCycle", //30
                                       "SimDataStorage.Activity", //31
                                       "SimDataStorage.AdvancedDrillActivity", //32
                                       "SimDataStorage.AdvancedBoltActivity", //33
                                       "SimDataStorage.AdvancedCableBoltActivity", //34
                                       "SimDataStorage.AdvancedGroutingActivity", //35
                                       "SimDataStorage.AdvancedLongHoleActivity", //36
                                       "SimDataStorage.ActivityList", //37
                                       "ActivityTypeEnum", //38
                                       "Activity.IntervalTypeEnum", //39
                                       "SyvoLia.FaceProfile", //40
                                       "SyvoLia.DestinationEnum", //41
                                       "SimDataStorage.FaceProfile", //42
                                       "SimDataStorage.FaceProfileList", //43
                                       "SimDataStorage.ActivityList.ActivityListTypeEnum", //44
                                       "SyvoLia.Activity+ActivityTypeEnum", //45
                                       "SimDataStorage.GraphicActivity", //46
                                       "SyvoLia.RockProfile", //47
                                       "SyvoLia.RockSubType", //48
                                       "SyvoLia.AffectionInfo", //49
                                       "SimDataStorage.RockProfile", //50
                                       "SimDataStorage.GraphicRockSubType", //51
                                       "SimDataStorage.RockSubTypeList", //52
                                       "SyvoLia.MineVehicle+VehicleTypeEnum", //53
                                       "SyvoLia.WorkAtLocationInfo", //54
                                       "SyvoLia.WorkAtLocationList", //55
                                       "SyvoLia.ActivityTypeInfo", //56
                                       "SyvoLia.SequenceObject", //57
                                       "SyvoLia.SequenceStatistic", //58
                                       "SyvoLia.PenetrationRateInfoList", //59
                                       "SyvoLia.PenetrationRateInfo", //60
                                       "SyvoLia.BoltTimeDataList", //61
                                       "SyvoLia.BoltTimeData", //62
                                       "SyvoLia.ActivityFeaturesEnum", //63
                                       "SyvoLia.LTStatisticSettings", //64
                                       "SyvoLia.LTStatistic", //65
                                       "SyvoLia.LocationLoadInfoPerPeriod", //66
                                       "SyvoLia.LocationLoadInfo", //67
                                       "SyvoLia.FunctionInfo+SubTypeEnum", //68
                                       "SyvoLia.FunctionInfo", //69
                                       "SyvoLia.FunctionInfoDrilling", //70
                                       "SyvoLia.FunctionInfoCharging", //71
                                       "SyvoLia.FunctionInfoBolting", //72
                                       "SyvoLia.FunctionInfoCableBolting", //73
                                       "SyvoLia.FunctionInfoScaling", //74
                                       "SyvoLia.FunctionInfoFaceScaling", //75
                                       "SyvoLia.FunctionInfoShotcrete", //76
                                       "SyvoLia.FunctionInfoOther", //77
                                       "SyvoLia.MineVehicle", //78
                                       "SyvoLia.VehicleList", //79
                                       "SyvoLia.AdvancedDrillrigVehicle", //80
                                       "SyvoLia.AdvancedLongHoleVehicle", //81
                                       "SyvoLia.AdvancedBoltVehicle", //82
                                       "SyvoLia.AdvancedCableBoltVehicle", //83
                                       "SyvoLia.DrillrigVehicle", //84
                                       "SyvoLia.Load4BlastVehicle", //85
                                       "SyvoLia.ShotcreteVehicle", //86
                                       "SyvoLia.ConcreteVehicle", //87
                                       "SyvoLia.BoltVehicle", //88
                                       "SyvoLia.CableBoltVehicle", //89
                                       "SyvoLia.ScalerVehicle", //90
                                       "SyvoLia.LoaderVehicle", //91
                                       "SyvoLia.TruckVehicle", //92
                                       "SyvoLia.TrainVehicle", //93
                                       "SyvoLia.OtherVehicle", //94
                                       "SyvoLia.WaterVehicle", //95
                                       "SyvoLia.MultiFunctionalVehicle", //96
                                       "SyvoLia.LongHoleVehicle", //97
                                       "SyvoLia.ContinuousMinerVehicle", //98
                                       "SimCore.CVehicleBase+VehicleSubStateEnum", //99
                                       "SyvoLia.WorkAtSectionList", //100
                                       "SyvoLia.WorkAtSectionInfo", //101
                                       "SimCore.ObjectStateEnum", //102
                                       "SyvoLia.LoaderVehicle+FeatureEnum", //103
                                       "SimDataStorage.VehicleList", //104
                                       "SimDataStorage.MineVehicle", //105
                                       "SimDataStorage.AdvancedGraphicDrillrigVehicle", //106
                                       "SimDataStorage.AdvancedGraphicLongHoleVehicle", //107
                                       "SimDataStorage.AdvancedGraphicBoltVehicle", //108
                                       "SimDataStorage.AdvancedGraphicCableBoltVehicle", //109
                                       "SimDataStorage.GraphicDrillRig", //110
                                       "SimDataStorage.GraphicLoader4Blast", //111
                                       "SimDataStorage.GraphicShotcreteVehicle", //112
                                       "SimDataStorage.GraphicConcreteVehicle", //113
                                       "SimDataStorage.GraphicBoltVehicle", //114
                                       "SimDataStorage.GraphicCableBoltVehicle", //115
                                       "SimDataStorage.GraphicScalerVehicle", //116
                                       "SimDataStorage.GraphicLoaderVehicle", //117
                                       "SimDataStorage.GraphicTruckVehicle", //118
                                       "SimDataStorage.GraphicTrainVehicle", //119
                                       "SimDataStorage.GraphicOtherVehicle", //120
                                       "SimDataStorage.GraphicWaterVehicle", //121
                                       "SimDataStorage.GraphicMultiFunctionalVehicle", //122
                                       "SimDataStorage.GraphicLongHoleVehicle", //123
                                       "SimDataStorage.GraphicContinuousMinerVehicle", //124
                                       "SimDataStorage.ResourcePoolInformationList", //125
                                       "SimDataStorage.ResourcePoolInformation", //126
                                       "SimDataStorage.VehicleCostList", //127
                                       "SimDataStorage.VehicleCost", //128
                                       "SimDataStorage.GraphicFunctionInfoDrilling", //129
                                       "SimDataStorage.GraphicFunctionInfoCharging", //130
                                       "SimDataStorage.GraphicFunctionInfoBolting", //131
                                       "SimDataStorage.GraphicFunctionInfoCableBolting", //132
                                       "SimDataStorage.GraphicFunctionInfoScaling", //133
                                       "SimDataStorage.GraphicFunctionInfoFaceScaling", //134
                                       "SimDataStorage.GraphicFunctionInfoShotcrete", //135
                                       "SimDataStorage.GraphicFunctionInfoOther", //136
                                       "SimDataStorage.GraphicFunctionInfo", //137
                                       "SimDataStorage.CostInformationList", //138
                                       "SimDataStorage.CostInformation", //139
                                       "SimDataStorage.VehicleOutputCostInfo", //140
                                       "SimDataStorage.GraphicMaterialInfo", //141
                                       "SyvoLia.MaterialInfo", //142
                                       "SimDataStorage.GraphicDrillMaterialInfo", //143
                                       "SimDataStorage.GraphicBoltMaterialInfo", //144
                                       "SimDataStorage.GraphicCementMaterialInfo", //145
                                       "SimDataStorage.GraphicMaterialRodInfo", //146
                                       "SimDataStorage.OperatorCost", //147
                                       "SimDataStorage.OperatorCostList", //148
                                       "SimDataStorage.MineVehicle+ExceptionPerformType", //149
                                       "SimDataStorage.GraphicShiftExceptionsList", //150
                                       "SimDataStorage.GraphicShiftExceptions", //151
                                       "SyvoLia.ShiftScheduleExceptionsList", //152
                                       "SyvoLia.ShiftScheduleExceptions", //153
                                       "SyvoLia.ShiftExceptionItem", //154
                                       "SyvoLia.ShiftExceptionItem+ExceptionTypeEnum", //155
                                       "SimDataStorage.GraphicBoltTimeData", //156
                                       "SimDataStorage.GraphicPenetrationRateInfo", //157
                                       "SimDataStorage.GraphicMaterialList", //158
                                       "SimDataStorage.GraphicFunctionList", //159
                                       "SimDataStorage.GraphicMineralAmountList", //160
                                       "SimDataStorage.GraphicCementInfo", //161
                                       "SimDataStorage.DependentObject", //162
                                       "SimDataStorage.DependentObjectList", //163
                                       "SimDataStorage.TriggerTypeEnum", //164
                                       "SimDataStorage.TriggerOnEnum", //165
                                       "SyvoLia.StatisticsList", //166
                                       "SyvoLia.StatisticInfo", //167
                                       "SyvoLia.InfoList", //168
                                       "SyvoLia.Info", //169
                                       "SyvoLia.ValueInfo", //170
                                       "SyvoLia.DirectionEnum", //171
                                       "SyvoLia.StartState",
                                       "SyvoLia.AmountInfo", //172
                                       "SimDataStorage.LocationEnum", //173
                                       "SimDataStorage.LocationTypeEnum", //174
                                       "SyvoLia.ExceptionInfo", //175
                                       "SyvoLia.ExceptionInfoList", //176
                                       "SimDataStorage.GraphicProductionPlan", //177
                                       "SyvoLia.ProductionPeriod", //178
                                       "SimDataStorage.GraphicIntervalInfo", //179
                                       "SimDataStorage.GraphicRockTypeInfo", //180
                                       "SyvoLia.RockAmountSettings", //181
                                       "SyvoLia.RockProfileInfoList", //182
                                       "SyvoLia.RockProfileInfo", //183
                                       "SimDataStorage.GraphicProductionPlan+ActionAtEndOfPlanEnum", //184
                                       "SimDataStorage.ProductionTypeEnum", //185
                                       "SimDataStorage.GrActivityCycleInformation", //186
                                       "SimDataStorage.ActivityCycleList", //187
                                       "SyvoLia.BackfillMethodEnum", //188
                                       "SimDataStorage.IProduction", //189
                                       "SimDataStorage.ProductionVCR", //190
                                       "SimDataStorage.ProductionBackfill", //191
                                       "SimDataStorage.DependentTypeEnum", //192
                                       "SyvoLia.GeneralSettings", //193
                                       "SimDataStorage.GeneralSettings", //194
                                       "SyvoLia.BlastInfo", //195
                                       "SyvoLia.BlastInfoList", //196
                                       "SimDataStorage.GraphicBlastInfo", //197
                                       "SyvoLia.AreaInfo", //198
                                       "SimDataStorage.MineralInfo", //199
                                       "SimDataStorage.MineralInfo+MeasurementTypeEnum",
                                       "SimDataStorage.GeneralSettings+UnitEnum", //200
                                       "SimDataStorage.GraphicMineralList", //201
                                       "SimDataStorage.GeneralSettings+WorkModeEnum", //202
                                       "SimDataStorage.MineralStatInfo", //203
                                       "SimDataStorage.DrillPatternList", //204
                                       "SimDataStorage.DrillPattern", //205
                                       "SimDataStorage.GlobalBoulderInfo", //206
                                       "SimDataStorage.TypeEnum", //207
                                       "SimDataStorage.MineralInfoForLocation", //208
                                       "SimDataStorage.GraphicBackfillPlantLocation+AutoFillModeEnum", //209
                                       "SimDataStorage.GraphicBackfillPlantLocation", //210
                                       "SimDataStorage.GraphicBackfillRecipientLocation", //211
                                       "SimDataStorage.GraphicMasterLocation", //212
                                       "SimDataStorage.GraphicSlaveLocation", //213
                                       "SimDataStorage.GraphicLoadingBayLocation", //214
                                       "SimDataStorage.AdvancedGraphicSection", //215
                                       "SyvoLia.MaterialStatistics", //216
                                       "SyvoLia.MaterialStatisticsList", //217
                                       "SimDataStorage.GraphicConveyorLocation", //218
                                       "SimDataStorage.GraphicSiloLocation", //219
                                       "SimDataStorage.GraphicMeetingLocation", //220
                                       "SimDataStorage.GraphicBTP", //221
                                       "SimDataStorage.GraphicRecipientLocation", //222
                                       "SimDataStorage.GraphicTopTransferPass", //223
                                       "SimDataStorage.GraphicConveyorInfo", //224
                                       "SimDataStorage.GraphicTransferPassInfo", //225
                                       "SimDataStorage.GraphicCementStation", //226
                                       "SimDataStorage.SpecialPassLocationData", //227
                                       "SimDataStorage.ProcessLocationData", //228
                                       "SimDataStorage.GraphicLoadingBay2Location", //229
                                       "SimDataStorage.RockTypePart", //231
                                       "SyvoLia.AutomaticEmptyObject", //232
                                       "SimDataStorage.GraphicProductionLocation", //233
                                       "SimDataStorage.GraphicProductionPlanLocation", //234
                                       "SimDataStorage.GraphicTentLocation", //235
                                       "SimDataStorage.GraphicConveyorLocation+ModeEnum",
                                       "SimDataStorage.GraphicLayout", //236
                                       "SimDataStorage.GraphicSection", //237
                                       "SimDataStorage.GraphicRecipientLocation+AllowEnum",
                                       "SimDataStorage.GraphicBackfillPlantLocation+AutoFillModeEnum",
                                       "DriveDevelopment.DevelopmentSection", //238
                                       "SimDataStorage.GraphicFaceProfileList", //239
                                       "SimDataStorage.GraphicFaceProfile", //240
                                       "SimDataStorage.GraphicRockProfileList", //241
                                       "SimDataStorage.GraphicRockProfile", //242
                                       "SimDataStorage.GraphicVehicleList", //243
                                       "SimDataStorage.GlobalSettings", //244
                                       "SimDataStorage.GlobalSettings+UnitEnum", //245
                                       "SimDataStorage.GlobalSettings+WorkModeEnum", //246
                                       "PelviNor.SaveInfo", //247
                                       "PelviNor.SaveInfo+SaveTypeEnum", //248
                                       "PelviNor.ElementList", //249
                                       "PelviNor.SceneGraph", //250
                                       "PelviNor.Graph", //251
                                       "DriveDevelopment.DevelopmentSection", //252
                                       "PelviNor.Section", //253
                                       "PelviNor.Route", //254
                                       "PelviNor.Layer", //255
                                       "PelviNor.MovingObject", //256
                                       "PelviNor.SceneElement", //257
                                       "PelviNor.VectorSpace", //258
                                       "PelviNor.VectorTransforms", //259
                                       "PelviNor.SectionType", //260
                                       "PelviNor.Face", //261
                                       "PelviNor.Vertex", //262
                                       "PelviNor.Edge", //263
                                       "PelviNor.Graphics", //264
                                       "PelviNor.SectionGraphics", //265
                                       "PelviNor.DisplayGraphics", //266
                                       "PelviNor.DrawingGraphics", //267
                                       "PelviNor.ColouredGraphics", //268
                                       "PelviNor.Extrusion", //269
                                       "PelviNor.HorisontalExtrusion", //270
                                       "PelviNor.ObjectGraphics", //271
                                       "PelviNor.Line", //272
                                       "SimdataStorage.GraphicResourcePool", //273
                                       "SimdataStorage.GraphicResourcePoolList", //274
                                       "SimdataStorage.GraphicResourceInfo", //275
                                       "SyvoLia.ResourceInfo", //276
                                       "SyvoLia.ActivityInfo", //277
                                       "SyvoLia.ResourceInfo+ShiftModeEnum", //278
                                       "SyvoLia.ResourcePool+ShiftModeEnum", //279
                                       "SyvoLia.ActivityInfo", //280
                                       "SyvoLia.Activity+ActivityTimeTypeEnum", //281
                                       "SyvoLia.Baseclasses.Activity+TransportMethodEnum", //282
                                       "SyvoLia.Baseclasses.ActivityCycleList", //286
                                       "SyvoLia.Baseclasses.ActivityCycle", //287
                                       "SyvoLia.Baseclasses.Activity", //285
                                       "SyvoLia.Baseclasses.Activity+TransportMethodEnum", //283
                                       "SyvoLia.Baseclasses.Activity+ActivityTypeEnum" //284
                                   };
            // Replacement names, where position i is the new name for Current[i]. Several old
            // names collapse onto one new type. For example, Current[9] "SyvoLia.ShiftSchedule"
            // and Current[11] "SimDataStorage.GraphicShiftSchedule" both become
            // "SyvoLia.Baseclasses.Shift". Old activity and activity-cycle names are sent to the
            // OldFormat holder types rather than to the current classes. Some entries, such as
            // "SimDataStorage.OldShiftScheduleList" and the Old...Vehicle names, point at types in
            // this namespace.
            string[] New = new string[]
                                   {
                                       "SyvoLia.Baseclasses.Availability",
                                       "SyvoLia.Baseclasses.PMScheduleMulti",
                                       "SyvoLia.Baseclasses.PreventiveMaintenanceSchedule",
                                       "SyvoLia.Baseclasses.PreventiveMaintenanceBase",
                                       "SyvoLia.Baseclasses.PreventiveMaintenanceBase+PMTypeEnum",
                                       "SyvoLia.Baseclasses.GeneralAvailabilityChanger",
                                       "SyvoLia.Baseclasses.GeneralAvailabilityItem",
                                       "SyvoLia.Baseclasses.ReportLengthEnum",
                                       "SyvoLia.Baseclasses.DistributionInfo",
                                       "SyvoLia.Baseclasses.Shift",
                                       "SyvoLia.Baseclasses.ShiftList",
                                       "SyvoLia.Baseclasses.Shift",
                                       "SimDataStorage.OldShiftScheduleList",
                                       "SyvoLia.Baseclasses.ShiftTimeTypeEnum",
                                       "SyvoLia.Baseclasses.ShiftTypeEnum",
                                       "SyvoLia.Baseclasses.TimeAffection",
                                       "SyvoLia.Baseclasses.WorkConstraints",
                                       "SyvoLia.Baseclasses.MineralAmount",
                                       "SyvoLia.Baseclasses.TimeSchedule",
                                       "SyvoLia.Baseclasses.ChangeList",
                                       "SyvoLia.Baseclasses.ChangeItem",
                                       "SyvoLia.Baseclasses.ObjectTypeEnum",
                                       "SyvoLia.Baseclasses.RockTypeEnum",
                                       "SyvoLia.Baseclasses.DistributionInfoList",
                                       "SyvoLia.Baseclasses.OldFormat.ActivityOldFormat",
                                       "SyvoLia.Baseclasses.AdvancedBoltActivity",
                                       "SyvoLia.Baseclasses.AdvancedCableBoltActivity",
                                       "SyvoLia.Baseclasses.AdvancedDrillActivity",
                                       "SyvoLia.Baseclasses.AdvancedGroutingActivity",
                                       "SyvoLia.Baseclasses.AdvancedLongHoleActivity",
                                       "SyvoLia.Baseclasses.OldFormat.ActivityCycleOldFormat",
                                       "SyvoLia.Baseclasses.OldFormat.ActivityOldFormat",
                                       "SyvoLia.Baseclasses.AdvancedDrillActivity",
                                       "SyvoLia.Baseclasses.AdvancedBoltActivity",
                                       "SyvoLia.Baseclasses.AdvancedCableBoltActivity",
                                       "SyvoLia.Baseclasses.AdvancedGroutingActivity",
                                       "SyvoLia.Baseclasses.AdvancedLongHoleActivity",
                                       "SyvoLia.Baseclasses.OldFormat.ActivityCycleOldFormat",
                                       "SyvoLia.Baseclasses.ActivityTypeEnum",
                                       "SyvoLia.Baseclasses.Activity.IntervalTypeEnum",
                                       "SyvoLia.Baseclasses.FaceProfile",
                                       "SyvoLia.Baseclasses.DestinationEnum",
                                       "SyvoLia.Baseclasses.FaceProfile",
                                       "SyvoLia.Baseclasses.DestinationEnum",
                                       "SyvoLia.Baseclasses.ActivityCycle.ActivityListTypeEnum",
                                       "SyvoLia.Baseclasses.ActivityTypeEnum",
                                       "SyvoLia.Baseclasses.OldFormat.ActivityOldFormat",
                                       "SyvoLia.Baseclasses.RockProfile",
                                       "SyvoLia.Baseclasses.RockSubType",
                                       "SyvoLia.Baseclasses.AffectionInfo",
                                       "SyvoLia.Baseclasses.RockProfile",
                                       "SyvoLia.Baseclasses.RockSubType",
                                       "SyvoLia.Baseclasses.RockSubTypeList",
                                       "SyvoLia.Baseclasses.MineVehicle+VehicleTypeEnum",
                                       "SyvoLia.Baseclasses.WorkAtLocationInfo",
                                       "SyvoLia.Baseclasses.WorkAtLocationList",
                                       "SyvoLia.Baseclasses.ActivityTypeInfo",
                                       "SyvoLia.Baseclasses.SequenceObject",
                                       "SyvoLia.Baseclasses.SequenceStatistic",
                                       "SyvoLia.Baseclasses.PenetrationRateInfoList",
                                       "SyvoLia.Baseclasses.PenetrationRateInfo",
                                       "SyvoLia.Baseclasses.BoltTimeDataList",
                                       "SyvoLia.Baseclasses.BoltTimeData",
                                       "SyvoLia.Baseclasses.ActivityFeaturesEnum",
                                       "SyvoLia.Baseclasses.LTStatisticSettings",
                                       "SyvoLia.Baseclasses.LTStatistic",
                                       "SyvoLia.Baseclasses.LocationLoadInfoPerPeriod",
                                       "SyvoLia.Baseclasses.LocationLoadInfo",
                                       "SyvoLia.Baseclasses.FunctionInfo+SubTypeEnum",
                                       "SyvoLia.Baseclasses.FunctionInfo",
                                       "SyvoLia.Baseclasses.FunctionInfoDrilling",
                                       "SyvoLia.Baseclasses.FunctionInfoCharging",
                                       "SyvoLia.Baseclasses.FunctionInfoBolting",
                                       "SyvoLia.Baseclasses.FunctionInfoCableBolting",
                                       "SyvoLia.Baseclasses.FunctionInfoScaling",
                                       "SyvoLia.Baseclasses.FunctionInfoFaceScaling",
                                       "SyvoLia.Baseclasses.FunctionInfoShotcrete",
                                       "SyvoLia.Baseclasses.FunctionInfoOther",
                                       "SyvoLia.Baseclasses.MineVehicle",
                                       "SyvoLia.Baseclasses.VehicleList",
                                       "SyvoLia.Baseclasses.AdvancedDrillrigVehicle",
                                       "SyvoLia.Baseclasses.AdvancedLongHoleVehicle",
                                       "SyvoLia.Baseclasses.AdvancedBoltVehicle",
                                       "SyvoLia.Baseclasses.AdvancedCableBoltVehicle",
                                       "SyvoLia.Baseclasses.DrillrigVehicle",
                                       "SyvoLia.Baseclasses.Load4BlastVehicle",
                                       "SyvoLia.Baseclasses.ShotcreteVehicle",
                                       "SyvoLia.Baseclasses.ConcreteVehicle",
                                       "SyvoLia.Baseclasses.BoltVehicle",
                                       "SyvoLia.Baseclasses.CableBoltVehicle",
                                       "SyvoLia.Baseclasses.ScalerVehicle",
                                       "SyvoLia.Baseclasses.LoaderVehicle",
                                       "SyvoLia.Baseclasses.TruckVehicle",
                                       "SyvoLia.Baseclasses.TrainVehicle",
                                       "SyvoLia.Baseclasses.OtherVehicle",
                                       "SyvoLia.Baseclasses.WaterVehicle",
                                       "SyvoLia.Baseclasses.MultiFunctionalVehicle",
                                       "SyvoLia.Baseclasses.LongHoleVehicle",
                                       "SyvoLia.Baseclasses.ContinuousMinerVehicle",
                                       "SyvoLia.Baseclasses.MineVehicle+VehicleSubStateEnum",
                                       "SyvoLia.Baseclasses.WorkAtSectionList",
                                       "SyvoLia.Baseclasses.WorkAtSectionInfo",
                                       "SyvoLia.Baseclasses.ObjectStateEnum",
                                       "SyvoLia.Baseclasses.LoaderVehicle+FeatureEnum",
                                       "SyvoLia.Baseclasses.VehicleList",
                                       "SyvoLia.Baseclasses.MineVehicle",
                                       "SyvoLia.Baseclasses.AdvancedDrillrigVehicle",
                                       "SyvoLia.Baseclasses.AdvancedLongHoleVehicle",
                                       "SyvoLia.Baseclasses.AdvancedBoltVehicle",
                                       "SyvoLia.Baseclasses.AdvancedCableBoltVehicle",
                                       "SimDataStorage.OldDrillrig",
                                       "SimDataStorage.OldLoader4Blast",
                                       "SimDataStorage.OldShotcreteVehicle",
                                       "SimDataStorage.OldConcreteVehicle",
                                       "SimDataStorage.OldBoltVehicle",
                                       "SimDataStorage.OldCableBoltVehicle",
                                       "SimDataStorage.OldScalerVehicle",
                                       "SimDataStorage.OldLoaderVehicle",
                                       "SimDataStorage.OldTruckVehicle",
                                       "SimDataStorage.OldTrainVehicle",
                                       "SimDataStorage.OldOtherVehicle",
                                       "SimDataStorage.OldWaterVehicle",
                                       "SimDataStorage.OldMultiFunctionalVehicle",
                                       "SimDataStorage.OldLongHoleVehicle",
                                       "SimDataStorage.OldContinuousMinerVehicle",
                                       "SyvoLia.Baseclasses.ResourcePoolInformationList",
                                       "SyvoLia.Baseclasses.ResourcePoolInformation",
                                       "SyvoLia.Baseclasses.VehicleCostList",
                                       "SyvoLia.Baseclasses.VehicleCost",
                                       "SyvoLia.Baseclasses.FunctionInfoDrilling",
                                       "SyvoLia.Baseclasses.FunctionInfoCharging",
                                       "SyvoLia.Baseclasses.FunctionInfoBolting",
                                       "SyvoLia.Baseclasses.FunctionInfoCableBolting",
                                       "SyvoLia.Baseclasses.FunctionInfoScaling",
                                       "SyvoLia.Baseclasses.FunctionInfoFaceScaling",
                                       "SyvoLia.Baseclasses.FunctionInfoShotcrete",
                                       "SyvoLia.Baseclasses.FunctionInfoOther",
                                       "SyvoLia.Baseclasses.FunctionInfo",
                                       "SyvoLia.Baseclasses.CostInformationList",
                                       "SyvoLia.Baseclasses.CostInformation",
                                       "SyvoLia.Baseclasses.VehicleOutputCostInfo",
                                       "SyvoLia.Baseclasses.MaterialInfo",
                                       "SyvoLia.Baseclasses.MaterialInfo",
                                       "SyvoLia.Baseclasses.MaterialDrillInfo",
                                       "SyvoLia.Baseclasses.MaterialBoltInfo",
                                       "SyvoLia.Baseclasses.MaterialCementInfo",
                                       "SyvoLia.Baseclasses.MaterialRodInfo",
                                       "SyvoLia.Baseclasses.OperatorCost",
                                       "SyvoLia.Baseclasses.OperatorCostList",
                                       "SyvoLia.Baseclasses.ShiftExceptionItem+ExceptionTypeEnum",
                                       "SyvoLia.Baseclasses.ShiftExceptionsList",
                                       "SyvoLia.Baseclasses.ShiftExceptions",
                                       "SyvoLia.Baseclasses.ShiftExceptionsList",
                                       "SyvoLia.Baseclasses.ShiftExceptions",
                                       "SyvoLia.Baseclasses.ShiftExceptionItem",
                                       "SyvoLia.Baseclasses.ShiftExceptionItem+ExceptionTypeEnum",
                                       "SyvoLia.Baseclasses.BoltTimeData",
                                       "SyvoLia.Baseclasses.PenetrationRateInfo",
                                       "SyvoLia.Baseclasses.MaterialList",
                                       "SyvoLia.Baseclasses.FunctionList",
                                       "SyvoLia.Baseclasses.MineralAmountList",
                                       "SyvoLia.Baseclasses.CementInfo",
                                       "SyvoLia.Baseclasses.DependentObject",
                                       "SyvoLia.Baseclasses.DependentObjectList",
                                       "SyvoLia.Baseclasses.TriggerTypeEnum",
                                       "SyvoLia.Baseclasses.TriggerOnEnum",
                                       "SyvoLia.Baseclasses.StatisticsList",
                                       "SyvoLia.Baseclasses.StatisticInfo",
                                       "SyvoLia.Baseclasses.InfoList",
                                       "SyvoLia.Baseclasses.Info",
                                       "SyvoLia.Baseclasses.ValueInfo",
                                       "SyvoLia.Baseclasses.DirectionEnum",
                                       "SyvoLia.Baseclasses.StartState",
                                       "SyvoLia.Baseclasses.AmountInfo",
                                       "SyvoLia.Baseclasses.LocationEnum",
                                       "SyvoLia.Baseclasses.LocationTypeEnum",
                                       "SyvoLia.Baseclasses.ExceptionInfo",
                                       "SyvoLia.Baseclasses.OldFormat.ExceptionInfoListOldFormat",
                                       "SyvoLia.Baseclasses.ProductionPlanData",
                                       "SyvoLia.Baseclasses.ProductionPeriod",
                                       "SyvoLia.Baseclasses.IntervalInfo",
                                       "SyvoLia.Baseclasses.RockTypeInfo",
                                       "SyvoLia.Baseclasses.RockAmountSettings",
                                       "SyvoLia.Baseclasses.RockProfileInfoList",
                                       "SyvoLia.Baseclasses.RockProfileInfo",
                                       "SyvoLia.Baseclasses.ProductionPlanData+ActionAtEndOfPlanEnum",
                                       "SyvoLia.Baseclasses.ProductionTypeEnum",
                                       "SyvoLia.Baseclasses.ActivityCycleInformation",
                                       "SyvoLia.Baseclasses.OldFormat.ActivityCycleListOldFormat",
                                       "SyvoLia.Baseclasses.BackfillMethodEnum",
                                       "SyvoLia.Baseclasses.IProduction",
                                       "SyvoLia.Baseclasses.ProductionVCR",
                                       "SyvoLia.Baseclasses.ProductionBackfill",
                                       "SyvoLia.Baseclasses.ObjectTypeEnum",
                                       "SyvoLia.Baseclasses.GeneralSettings",
                                       "SyvoLia.Baseclasses.GeneralSettings",
                                       "SyvoLia.Baseclasses.BlastInfo",
                                       "SyvoLia.Baseclasses.BlastInfoList",
                                       "SyvoLia.Baseclasses.BlastInfo",
                                       "SyvoLia.Baseclasses.AreaInfo",
                                       "SyvoLia.Baseclasses.MineralInfo",
                                       "SyvoLia.Baseclasses.MineralInfo+MeasurementTypeEnum",
                                       "SyvoLia.Baseclasses.GeneralSettings+UnitEnum",
                                       "SyvoLia.Baseclasses.MineralList",
                                       "SyvoLia.Baseclasses.WorkModeEnum",
                                       "SyvoLia.Baseclasses.MineralStatInfo",
                                       "SyvoLia.Baseclasses.DrillPatternList",
                                       "SyvoLia.Baseclasses.DrillPattern",
                                       "SyvoLia.Baseclasses.GlobalBoulderInfo",
                                       "SyvoLia.Baseclasses.TypeEnum",
                                       "SyvoLia.Baseclasses.MineralInfoForLocation",
                                       "SyvoLia.Baseclasses.BackfillPlantLocationData+AutoFillModeEnum",
                                       "SyvoLia.Baseclasses.BackfillPlantLocationData",
                                       "SyvoLia.Baseclasses.BackfillRecipientLocationData",
                                       "SyvoLia.Baseclasses.MasterLocationData",
                                       "SyvoLia.Baseclasses.SlaveLocationData",
                                       "SyvoLia.Baseclasses.LoadingBayLocationData",
                                       "SyvoLia.Baseclasses.SectionData",
                                       "SyvoLia.Baseclasses.MaterialStatistics",
                                       "SyvoLia.Baseclasses.MaterialStatisticsList",
                                       "SyvoLia.Baseclasses.ConveyorLocationData",
                                       "SyvoLia.Baseclasses.SiloLocationData",
                                       "SyvoLia.Baseclasses.LocationData",
                                       "SyvoLia.Baseclasses.LocationData",
                                       "SyvoLia.Baseclasses.RecipientLocationData",
                                       "SyvoLia.Baseclasses.TopTransferPassData",
                                       "SyvoLia.Baseclasses.ConveyorInfo",
                                       "SyvoLia.Baseclasses.TransferPassInfo",
                                       "SyvoLia.Baseclasses.CementStationData",
                                       "SyvoLia.Baseclasses.SpecialPassLocationData",
                                       "SyvoLia.Baseclasses.ProcessLocationData",
                                       "SyvoLia.Baseclasses.LoadingBay2LocationData",
                                       "SyvoLia.Baseclasses.RockTypeInfo",
                                       "SyvoLia.Baseclasses.AutomaticEmptyObject",
                                       "SyvoLia.Baseclasses.ProductionLocationData",
                                       "SyvoLia.Baseclasses.ProductionPlanLocationData",
                                       "SyvoLia.Baseclasses.TentLocationData",
                                       "SyvoLia.Baseclasses.ConveyorLocationData+ModeEnum",
                                       "SyvoLia.Baseclasses.LayoutData",
                                       "SyvoLia.Baseclasses.SectionData",
                                       "SyvoLia.Baseclasses.RecipientLocationData+AllowEnum",
                                       "SyvoLia.Baseclasses.BackfillPlantLocationData+AutoFillModeEnum",
                                       "DriveDevelopment.DevelopmentSection",
                                       "SyvoLia.Baseclasses.FaceProfileList",
                                       "SyvoLia.Baseclasses.FaceProfile",
                                       "SyvoLia.Baseclasses.RockProfileList",
                                       "SyvoLia.Baseclasses.RockProfile",
                                       "SimDataStorage.OldGraphicVehicleList",
                                       "SyvoLia.Baseclasses.GeneralSettings",
                                       "SyvoLia.Baseclasses.GeneralSettings+UnitEnum",
                                       "SyvoLia.Baseclasses.WorkModeEnum",
                                       "PelviNor.SaveInfo",
                                       "PelviNor.SaveInfo+SaveTypeEnum",
                                       "SyvoLia.Baseclasses.ElementList",
                                       "PelviNor.SceneGraph",
                                       "SyvoLia.Baseclasses.Graph",
                                       "DriveDevelopment.DevelopmentSection",
                                       "SyvoLia.Baseclasses.Section",
                                       "PelviNor.Route",
                                       "SyvoLia.Baseclasses.Layer",
                                       "SyvoLia.Baseclasses.MovingObject",
                                       "SyvoLia.Baseclasses.SceneElement",
                                       "SyvoLia.Baseclasses.VectorSpace",
                                       "SyvoLia.Baseclasses.VectorTransforms",
                                       "SyvoLia.Baseclasses.SectionType",
                                       "SyvoLia.Baseclasses.Face",
                                       "SyvoLia.Baseclasses.Vertex",
                                       "SyvoLia.Baseclasses.Edge",
                                       "SyvoLia.Baseclasses.Graphics",
                                       "SyvoLia.Baseclasses.SectionGraphics",
                                       "SyvoLia.Baseclasses.DisplayGraphics",
                                       "SyvoLia.Baseclasses.DrawingGraphics",
                                       "SyvoLia.Baseclasses.ColouredGraphics",
                                       "SyvoLia.Baseclasses.Extrusion",
                                       "SyvoLia.Baseclasses.HorisontalExtrusion",
                                       "SyvoLia.Baseclasses.ObjectGraphics",
                                       "SyvoLia.Baseclasses.Line",
                                       "SyvoLia.Baseclasses.ResourcePoolData",
                                       "SyvoLia.Baseclasses.ResourcePoolDataList",
                                       "SyvoLia.Baseclasses.ResourceInfoData",
                                       "SyvoLia.Baseclasses.ResourceInfoData",
                                       "SyvoLia.Baseclasses.ActivityInfo",
                                       "SyvoLia.Baseclasses.ResourceInfoData+ShiftModeEnum",
                                       "SyvoLia.Baseclasses.ResourcePoolData+ShiftModeEnum",
                                       "SyvoLia.Baseclasses.ActivityTypeInfo",
                                       "SyvoLia.Baseclasses.Activity+ActivityTimeTypeEnum",
                                       "SyvoLia.Baseclasses.TransportMethodEnum",
                                       "SyvoLia.Baseclasses.OldFormat.ActivityCycleListOldFormat",
                                       "SyvoLia.Baseclasses.OldFormat.ActivityCycleOldFormat",
                                       "SyvoLia.Baseclasses.OldFormat.ActivityOldFormat",
                                       "SyvoLia.Baseclasses.TransportMethodEnum",
                                       "SyvoLia.Baseclasses.ActivityTypeEnum"
                                   };

            // These types are used only for their assembly, through Assembly.GetAssembly below.
            // What each entry must get right is which assembly defines the type that New names at
            // the same index; the Type object itself is never returned. For example, index 0 uses
            // typeof(SyvoLia.Baseclasses.Availability) to supply the assembly for New[0]
            // "SyvoLia.Baseclasses.Availability".
            Type[] OldTypesToWorkWith = new Type[]
                                            {
                                                typeof (SyvoLia.Baseclasses.Availability), //0
                                                typeof (SyvoLia.Baseclasses.PMScheduleMulti), //1
                                                typeof (SyvoLia.Baseclasses.PreventiveMaintenanceSchedule), //2
                                                typeof (SyvoLia.Baseclasses.PreventiveMaintenanceBase), //3
                                                typeof (SyvoLia.Baseclasses.PreventiveMaintenanceBase.PMTypeEnum), //4
                                                typeof (SyvoLia.Baseclasses.GeneralAvailabilityChanger), //5
                                                typeof (SyvoLia.Baseclasses.GeneralAvailabilityItem), //6
                                                typeof (SyvoLia.Baseclasses.ReportLengthEnum), //7
                                                typeof (SyvoLia.Baseclasses.DistributionInfo), //8
                                                typeof (SyvoLia.Baseclasses.Shift), //9
                                                typeof (SyvoLia.Baseclasses.ShiftList), //10
                                                typeof (SyvoLia.Baseclasses.Shift), //11
                                                typeof (OldShiftScheduleList), //12
                                                typeof (SyvoLia.Baseclasses.ShiftTimeTypeEnum), //13
                                                typeof (SyvoLia.Baseclasses.ShiftTypeEnum), //14
                                                typeof (SyvoLia.Baseclasses.TimeAffection), //15
                                                typeof (SyvoLia.Baseclasses.WorkConstraints), //16
                                                typeof (SyvoLia.Baseclasses.MineralAmount), //17
                                                typeof (SyvoLia.Baseclasses.TimeSchedule), //18
                                                typeof (SyvoLia.Baseclasses.ChangeList), //19
                                                typeof (SyvoLia.Baseclasses.ChangeItem), //20
                                                typeof (SyvoLia.Baseclasses.ObjectTypeEnum), //21
                                                typeof (SyvoLia.Baseclasses.RockTypeEnum), //22
                                                typeof (SyvoLia.Baseclasses.DistributionInfoList), //23
                                                typeof (SyvoLia.Baseclasses.Activity), //24
                                                typeof (SyvoLia.Baseclasses.AdvancedBoltActivity), //25
                                                typeof (SyvoLia.Baseclasses.AdvancedCableBoltActivity), //26
                                                typeof (SyvoLia.Baseclasses.AdvancedDrillActivity), //27
                                                typeof (SyvoLia.Baseclasses.AdvancedGroutingActivity), //28
                                                typeof (SyvoLia.Baseclasses.AdvancedLongHoleActivity), //29
                                                typeof (SyvoLia.Baseclasses.ActivityCycle), //30
                                                typeof (SyvoLia.Baseclasses.Activity), //31
                                                typeof (SyvoLia.Baseclasses.AdvancedDrillActivity), //32
                                                typeof (SyvoLia.Baseclasses.AdvancedBoltActivity), //33
                                                typeof (SyvoLia.Baseclasses.AdvancedCableBoltActivity), //34
                                                typeof (SyvoLia.Baseclasses.AdvancedGroutingActivity), //35
                                                typeof (SyvoLia.Baseclasses.AdvancedLongHoleActivity), //36
                                                typeof (SyvoLia.Baseclasses.ActivityCycle), //37
                                                typeof (SyvoLia.Baseclasses.ActivityTypeEnum), //38
                                                typeof (SyvoLia.Baseclasses.Activity.IntervalTypeEnum), //39
                                                typeof (SyvoLia.Baseclasses.FaceProfile), //40
                                                typeof (SyvoLia.Baseclasses.DestinationEnum), //41
                                                typeof (SyvoLia.Baseclasses.FaceProfile), //42
                                                typeof (SyvoLia.Baseclasses.DestinationEnum), //43
                                                typeof (SyvoLia.Baseclasses.ActivityCycle.ActivityListTypeEnum), //44
                                                typeof (SyvoLia.Baseclasses.ActivityTypeEnum), //45
                                                typeof (SyvoLia.Baseclasses.Activity), //46
                                                typeof (SyvoLia.Baseclasses.RockProfile), //47
                                                typeof (SyvoLia.Baseclasses.RockSubType), //48
                                                typeof (SyvoLia.Baseclasses.AffectionInfo), //49
                                                typeof (SyvoLia.Baseclasses.RockProfile), //50
                                                typeof (SyvoLia.Baseclasses.RockSubType), //51
                                                typeof (SyvoLia.Baseclasses.RockSubTypeList), //52
                                                typeof (SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum), //53
                                                typeof (SyvoLia.Baseclasses.WorkAtLocationInfo), //54
                                                typeof (SyvoLia.Baseclasses.WorkAtLocationList), //55
                                                typeof (SyvoLia.Baseclasses.ActivityTypeInfo), //56
                                                typeof (SyvoLia.Baseclasses.SequenceObject), //57
                                                typeof (SyvoLia.Baseclasses.SequenceStatistic), //58
                                                typeof (SyvoLia.Baseclasses.PenetrationRateInfoList), //59
                                                typeof (SyvoLia.Baseclasses.PenetrationRateInfo), //60
                                                typeof (SyvoLia.Baseclasses.BoltTimeDataList), //61
                                                typeof (SyvoLia.Baseclasses.BoltTimeData), //62
                                                typeof (SyvoLia.Baseclasses.ActivityFeaturesEnum), //63
                                                typeof (SyvoLia.Baseclasses.LTStatisticSettings), //64
                                                typeof (SyvoLia.Baseclasses.LTStatistic), //65
                                                typeof (SyvoLia.Baseclasses.LocationLoadInfoPerPeriod), //66
                                                typeof (SyvoLia.Baseclasses.LocationLoadInfo), //67
                                                typeof (SyvoLia.Baseclasses.FunctionInfo.SubTypeEnum), //68
                                                typeof (SyvoLia.Baseclasses.FunctionInfo), //69
                                                typeof (SyvoLia.Baseclasses.FunctionInfoDrilling), //70
                                                typeof (SyvoLia.Baseclasses.FunctionInfoCharging), //71
                                                typeof (SyvoLia.Baseclasses.FunctionInfoBolting), //72
                                                typeof (SyvoLia.Baseclasses.FunctionInfoCableBolting), //73
                                                typeof (SyvoLia.Baseclasses.FunctionInfoScaling), //74
                                                typeof (SyvoLia.Baseclasses.FunctionInfoFaceScaling), //75
                                                typeof (SyvoLia.Baseclasses.FunctionInfoShotcrete), //76
                                                typeof (SyvoLia.Baseclasses.FunctionInfoOther), //77
                                                typeof (SyvoLia.Baseclasses.MineVehicle), //78
                                                typeof (SyvoLia.Baseclasses.VehicleList), //79
                                                typeof (SyvoLia.Baseclasses.AdvancedDrillrigVehicle), //80
                                                typeof (SyvoLia.Baseclasses.AdvancedLongHoleVehicle), //81
                                                typeof (SyvoLia.Baseclasses.AdvancedBoltVehicle), //82
                                                typeof (SyvoLia.Baseclasses.AdvancedCableBoltVehicle), //83
                                                typeof (SyvoLia.Baseclasses.DrillrigVehicle), //84
                                                typeof (SyvoLia.Baseclasses.Load4BlastVehicle), //85
                                                typeof (SyvoLia.Baseclasses.ShotcreteVehicle), //86
                                                typeof (SyvoLia.Baseclasses.ConcreteVehicle), //87
                                                typeof (SyvoLia.Baseclasses.BoltVehicle), //88
                                                typeof (SyvoLia.Baseclasses.CableBoltVehicle), //89
                                                typeof (SyvoLia.Baseclasses.ScalerVehicle), //90
                                                typeof (SyvoLia.Baseclasses.LoaderVehicle), //91
                                                typeof (SyvoLia.Baseclasses.TruckVehicle), //92
                                                typeof (SyvoLia.Baseclasses.TrainVehicle), //93
                                                typeof (SyvoLia.Baseclasses.OtherVehicle), //94
                                                typeof (SyvoLia.Baseclasses.WaterVehicle), //95
                                                typeof (SyvoLia.Baseclasses.MultiFunctionalVehicle), //96
                                                typeof (SyvoLia.Baseclasses.LongHoleVehicle), //97
                                                typeof (SyvoLia.Baseclasses.ContinuousMinerVehicle), //98
                                                typeof (SyvoLia.Baseclasses.VehicleSubStateEnum), //99
                                                typeof (SyvoLia.Baseclasses.WorkAtLocationList), //100
                                                typeof (SyvoLia.Baseclasses.WorkAtLocationInfo), //101
                                                typeof (SyvoLia.Baseclasses.ObjectStateEnum), //102
                                                typeof (SyvoLia.Baseclasses.LoaderVehicle.FeatureEnum), //103
                                                typeof (SyvoLia.Baseclasses.VehicleList), //104
                                                typeof (SyvoLia.Baseclasses.MineVehicle), //105
                                                typeof (SyvoLia.Baseclasses.AdvancedDrillrigVehicle), //106
                                                typeof (SyvoLia.Baseclasses.AdvancedLongHoleVehicle), //107
                                                typeof (SyvoLia.Baseclasses.AdvancedBoltVehicle), //108
                                                typeof (SyvoLia.Baseclasses.AdvancedCableBoltVehicle), //109
                                                typeof (OldDrillrig), //110
                                                typeof (OldLoader4Blast), //111
                                                typeof (OldShotcreteVehicle), //112
                                                typeof (OldConcreteVehicle), //113
                                                typeof (OldBoltVehicle), //114
                                                typeof (OldCableBoltVehicle), //115
                                                typeof (OldScalerVehicle), //116
                                                typeof (OldLoaderVehicle), //117
                                                typeof (OldTruckVehicle), //118
                                                typeof (OldTrainVehicle), //119
                                                typeof (OldOtherVehicle), //120
                                                typeof (OldWaterVehicle), //121
                                                typeof (OldMultiFunctionalVehicle), //122
                                                typeof (OldLongHoleVehicle), //123
                                                typeof (OldContinuousMinerVehicle), //124
                                                typeof (SyvoLia.Baseclasses.ResourcePoolInformationList), //125
                                                typeof (SyvoLia.Baseclasses.ResourcePoolInformation), //126
                                                typeof (SyvoLia.Baseclasses.VehicleCostList), //127
                                                typeof (SyvoLia.Baseclasses.VehicleCost), //128
                                                typeof (SyvoLia.Baseclasses.FunctionInfoDrilling), //129
                                                typeof (SyvoLia.Baseclasses.FunctionInfoCharging), //130
                                                typeof (SyvoLia.Baseclasses.FunctionInfoBolting), //131
                                                typeof (SyvoLia.Baseclasses.FunctionInfoCableBolting), //132
                                                typeof (SyvoLia.Baseclasses.FunctionInfoScaling), //133
                                                typeof (SyvoLia.Baseclasses.FunctionInfoFaceScaling), //134
                                                typeof (SyvoLia.Baseclasses.FunctionInfoShotcrete), //135
                                                typeof (SyvoLia.Baseclasses.FunctionInfoOther), //136
                                                typeof (SyvoLia.Baseclasses.FunctionInfo), //137
                                                typeof (SyvoLia.Baseclasses.CostInformationList), //138
                                                typeof (SyvoLia.Baseclasses.CostInformation), //139
                                                typeof (SyvoLia.Baseclasses.VehicleOutputCostInfo), //140
                                                typeof (SyvoLia.Baseclasses.MaterialList), //141
                                                typeof (SyvoLia.Baseclasses.MaterialInfo), //142
                                                typeof (SyvoLia.Baseclasses.MaterialDrillInfo), //143
                                                typeof (SyvoLia.Baseclasses.MaterialInfo), //144
                                                typeof (SyvoLia.Baseclasses.MaterialInfo), //145
                                                typeof (SyvoLia.Baseclasses.OperatorCost), //147
                                                typeof (SyvoLia.Baseclasses.OperatorCostList), //148
                                                typeof (SyvoLia.Baseclasses.ShiftExceptionItem.ExceptionTypeEnum), //149
                                                typeof (SyvoLia.Baseclasses.ShiftExceptionsList), //150
                                                typeof (SyvoLia.Baseclasses.ShiftExceptions), //151
                                                typeof (SyvoLia.Baseclasses.ShiftExceptionsList), //152
                                                typeof (SyvoLia.Baseclasses.ShiftExceptions), //153
                                                typeof (SyvoLia.Baseclasses.ShiftExceptionItem), //154
                                                typeof (SyvoLia.Baseclasses.ShiftExceptionItem.ExceptionTypeEnum), //155
                                                typeof (SyvoLia.Baseclasses.BoltTimeData), //156
                                                typeof (SyvoLia.Baseclasses.PenetrationRateInfo), //157
                                                typeof (SyvoLia.Baseclasses.MaterialInfo),
                                                typeof (SyvoLia.Baseclasses.MaterialList), //158
                                                typeof (SyvoLia.Baseclasses.FunctionList), //159
                                                typeof (SyvoLia.Baseclasses.MineralAmountList), //160
                                                typeof (SyvoLia.Baseclasses.CementInfo), //161
                                                typeof (SyvoLia.Baseclasses.DependentObject), //162
                                                typeof (SyvoLia.Baseclasses.DependentObjectList), //163
                                                typeof (SyvoLia.Baseclasses.LinkActionTypeEnum), //164
                                                typeof (SyvoLia.Baseclasses.TriggerOnEnum), //165
                                                typeof (SyvoLia.Baseclasses.StatisticsList), //166
                                                typeof (SyvoLia.Baseclasses.StatisticInfo), //167
                                                typeof (SyvoLia.Baseclasses.InfoList), //168
                                                typeof (SyvoLia.Baseclasses.Info), //169
                                                typeof (SyvoLia.Baseclasses.ValueInfo), //170
                                                typeof (SyvoLia.Baseclasses.DirectionEnum), //171
                                                typeof (SyvoLia.Baseclasses.StartState),
                                                typeof (SyvoLia.Baseclasses.AmountInfo), //172
                                                typeof (SyvoLia.Baseclasses.LocationEnum), //173
                                                typeof (SyvoLia.Baseclasses.LocationTypeEnum), //174
                                                typeof (SyvoLia.Baseclasses.ExceptionInfo), //175
                                                typeof (SyvoLia.Baseclasses.ExceptionInfoList), //176
                                                typeof (SyvoLia.Baseclasses.ProductionPlanData), //177
                                                typeof (SyvoLia.Baseclasses.ProductionPeriod), //178
                                                typeof (SyvoLia.Baseclasses.IntervalInfo), //179
                                                typeof (SyvoLia.Baseclasses.RockTypeInfo), //180
                                                typeof (SyvoLia.Baseclasses.RockAmountSettings), //181
                                                typeof (SyvoLia.Baseclasses.RockProfileInfoList), //182
                                                typeof (SyvoLia.Baseclasses.RockProfileInfo), //183
                                                typeof (SyvoLia.Baseclasses.ProductionPlanData.ActionAtEndOfPlanEnum), //184
                                                typeof (SyvoLia.Baseclasses.ProductionTypeEnum), //185
                                                typeof (SyvoLia.Baseclasses.ActivityCycleInformation), //186
                                                typeof (SyvoLia.Baseclasses.ActivityCycleList), //187
                                                typeof (SyvoLia.Baseclasses.BackfillMethodEnum), //188
                                                typeof (SyvoLia.Baseclasses.IProduction), //189
                                                typeof (SyvoLia.Baseclasses.ProductionVCR), //190
                                                typeof (SyvoLia.Baseclasses.ProductionBackfill), //191
                                                typeof (SyvoLia.Baseclasses.ObjectTypeEnum), //192
                                                typeof (SyvoLia.Baseclasses.GeneralSettings), //193
                                                typeof (SyvoLia.Baseclasses.GeneralSettings), //194
                                                typeof (SyvoLia.Baseclasses.BlastInfo), //195
                                                typeof (SyvoLia.Baseclasses.BlastInfoList), //196
                                                typeof (SyvoLia.Baseclasses.BlastInfo), //197
                                                typeof (SyvoLia.Baseclasses.AreaInfo), //198
                                                typeof (SyvoLia.Baseclasses.MineralInfo), //199
                                                typeof (SyvoLia.Baseclasses.MineralInfo.MeasurementTypeEnum),
                                                typeof (SyvoLia.Baseclasses.GeneralSettings.UnitEnum), //200
                                                typeof (SyvoLia.Baseclasses.MineralList), //201
                                                typeof (SyvoLia.Baseclasses.WorkModeEnum), //202
                                                typeof (SyvoLia.Baseclasses.MineralStatInfo), //203
                                                typeof (SyvoLia.Baseclasses.DrillPatternList), //204
                                                typeof (SyvoLia.Baseclasses.DrillPattern), //205
                                                typeof (SyvoLia.Baseclasses.GlobalBoulderInfo), //206
                                                typeof (SyvoLia.Baseclasses.TypeEnum), //207
                                                typeof (SyvoLia.Baseclasses.MineralInfoForLocation), //208
                                                typeof (SyvoLia.Baseclasses.BackfillPlantLocationData.AutoFillModeEnum), //209
                                                typeof (SyvoLia.Baseclasses.BackfillPlantLocationData), //210
                                                typeof (SyvoLia.Baseclasses.BackfillRecipientLocationData), //211
                                                typeof (SyvoLia.Baseclasses.MasterLocationData), //212
                                                typeof (SyvoLia.Baseclasses.SlaveLocationData), //213
                                                typeof (SyvoLia.Baseclasses.LoadingBayLocationData), //214
                                                typeof (SyvoLia.Baseclasses.SectionData), //215
                                                typeof (SyvoLia.Baseclasses.MaterialStatistics), //216
                                                typeof (SyvoLia.Baseclasses.MaterialStatisticsList), //217
                                                typeof (SyvoLia.Baseclasses.ConveyorLocationData), //218
                                                typeof (SyvoLia.Baseclasses.SiloLocationData), //219
                                                typeof (SyvoLia.Baseclasses.LocationData), //220
                                                typeof (SyvoLia.Baseclasses.LocationData), //221
                                                typeof (SyvoLia.Baseclasses.RecipientLocationData), //222
                                                typeof (SyvoLia.Baseclasses.TopTransferPassData), //223
                                                typeof (SyvoLia.Baseclasses.ConveyorInfo), //224
                                                typeof (SyvoLia.Baseclasses.TransferPassInfo), //225
                                                typeof (SyvoLia.Baseclasses.CementStationData), //226
                                                typeof (SyvoLia.Baseclasses.SpecialPassLocationData), //227
                                                typeof (SyvoLia.Baseclasses.ProcessLocationData), //228
                                                typeof (SyvoLia.Baseclasses.LoadingBay2LocationData), //229
                                                typeof (SyvoLia.Baseclasses.RockTypeInfo), //231
                                                typeof (SyvoLia.Baseclasses.AutomaticEmptyObject), //232
                                                typeof (SyvoLia.Baseclasses.ProductionLocationData), //233
                                                typeof (SyvoLia.Baseclasses.ProductionPlanLocationData), //234
                                                typeof (SyvoLia.Baseclasses.TentLocationData), //235
                                                typeof (SyvoLia.Baseclasses.ConveyorLocationData.ModeEnum),
                                                typeof (SyvoLia.Baseclasses.LayoutData), //236
                                                typeof (SyvoLia.Baseclasses.SectionData), //237
                                                typeof (SyvoLia.Baseclasses.RecipientLocationData.AllowEnum),
                                                typeof (SyvoLia.Baseclasses.BackfillPlantLocationData.AutoFillModeEnum),
                                                typeof (DriveDevelopment.DevelopmentSection), //238
                                                typeof (SyvoLia.Baseclasses.FaceProfileList), //239
                                                typeof (SyvoLia.Baseclasses.FaceProfile), //240
                                                typeof (SyvoLia.Baseclasses.RockProfileList), //241
                                                typeof (SyvoLia.Baseclasses.RockProfile), //242
                                                typeof (OldGraphicVehicleList), //243
                                                typeof (SyvoLia.Baseclasses.GeneralSettings), //244
                                                typeof (SyvoLia.Baseclasses.GeneralSettings.UnitEnum), //245
                                                typeof (SyvoLia.Baseclasses.WorkModeEnum), //246
                                                typeof (PelviNor.SaveInfo), //247
                                                typeof (PelviNor.SaveInfo.SaveTypeEnum), //248
                                                typeof (SyvoLia.Baseclasses.ElementList), //249
                                                typeof (PelviNor.SceneGraph), //250
                                                typeof (SyvoLia.Baseclasses.Graph), //251
                                                typeof (DriveDevelopment.DevelopmentSection), //252
                                                typeof (SyvoLia.Baseclasses.Section), //253
                                                typeof (PelviNor.Route), //254
                                                typeof (SyvoLia.Baseclasses.Layer), //255
                                                typeof (SyvoLia.Baseclasses.MovingObject), //256
                                                typeof (SyvoLia.Baseclasses.SceneElement), //257
                                                typeof (SyvoLia.Baseclasses.VectorSpace), //258
                                                typeof (SyvoLia.Baseclasses.VectorTransforms), //259
                                                typeof (SyvoLia.Baseclasses.SectionType), //260
                                                typeof (SyvoLia.Baseclasses.Face), //261
                                                typeof (SyvoLia.Baseclasses.Vertex), //262
                                                typeof (SyvoLia.Baseclasses.Edge), //263
                                                typeof (SyvoLia.Baseclasses.Graphics), //264
                                                typeof (SyvoLia.Baseclasses.SectionGraphics), //265
                                                typeof (SyvoLia.Baseclasses.DisplayGraphics), //266
                                                typeof (SyvoLia.Baseclasses.DrawingGraphics), //267
                                                typeof (SyvoLia.Baseclasses.ColouredGraphics), //268
                                                typeof (SyvoLia.Baseclasses.Extrusion), //269
                                                typeof (SyvoLia.Baseclasses.HorisontalExtrusion), //270
                                                typeof (SyvoLia.Baseclasses.ObjectGraphics), //271
                                                typeof (SyvoLia.Baseclasses.Line), //272
                                                typeof (SyvoLia.Baseclasses.ResourcePoolData), //273
                                                typeof (SyvoLia.Baseclasses.ResourcePoolDataList), //274
                                                typeof (SyvoLia.Baseclasses.ResourceInfoData), //275
                                                typeof (SyvoLia.Baseclasses.ResourceInfoData), //276
                                                typeof (SyvoLia.Baseclasses.ActivityTypeInfo), //277
                                                typeof (SyvoLia.Baseclasses.ResourceInfoData.ShiftModeEnum), //278
                                                typeof (SyvoLia.Baseclasses.ResourcePoolData.ShiftModeEnum), //279
                                                typeof (SyvoLia.Baseclasses.ActivityTypeInfo), //280
                                                typeof (SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum), //281
                                                typeof (SyvoLia.Baseclasses.TransportMethodEnum), //282
                                                typeof (SyvoLia.Baseclasses.ActivityCycleList), //286
                                                typeof (SyvoLia.Baseclasses.ActivityCycle), //287
                                                typeof (SyvoLia.Baseclasses.Activity), //285
                                                typeof (SyvoLia.Baseclasses.TransportMethodEnum), //283
                                                typeof (SyvoLia.Baseclasses.ActivityTypeEnum) //284
                                            };

            // Array.IndexOf returns the first match, or -1 when the name is absent. A name listed
            // twice in Current, such as "DriveDevelopment.DevelopmentSection", therefore always
            // maps through its first position.
            int Index = Array.IndexOf(Current, typeName);
            // A direct hit takes priority over the generic-list rewrite, so a list name is only
            // rewritten when the whole bare name is not in Current.
            if (Index >= 0)
            {
                // Replaces the old name with its current full name. For example,
                // "SyvoLia.Availability" at index 0 becomes "SyvoLia.Baseclasses.Availability".
                typeName = New[Index];
                // Uses the full display name of the assembly that defines the reference type at
                // the same index. The final Type.GetType call then looks for the new name in that
                // assembly rather than in the one recorded in the data.
                assemblyName = System.Reflection.Assembly.GetAssembly(OldTypesToWorkWith[Index]).FullName;
            }
            else if (typeName.Length > 30 && typeName.Substring(0, 31) == "System.Collections.Generic.List")
            {
                // Old element type names, searched as substrings anywhere in the truncated list
                // name, so they also match inside nested lists. Because of the earlier comma cut,
                // a name like "System.Collections.Generic.List`1[[SyvoLia.GeneralAvailabilityItem,
                // SyvoLia, ...]]" arrives here as
                // "System.Collections.Generic.List`1[[SyvoLia.GeneralAvailabilityItem". The
                // comments give the matching positions in Current for reference only.
                string[] ListTypes = new string[]
                                         {
                                             "SyvoLia.GeneralAvailabilityItem", //6
                                             "SimDataStorage.GraphicMineralAmount", //17
                                             "SimDataStorage.GraphicRockTypeInfo", //180
                                             "SimDataStorage.GraphicIntervalInfo", //179
                                             "SimDataStorage.GrActivityCycleInformation", //186
                                             "SimDataStorage.IProduction", //189
                                             "SyvoLia.Activity+ActivityTypeEnum", //45
                                             "PelviNor.MovingObject", //256,
                                             "SyvoLia.Baseclasses.Activity+ActivityTypeEnum" //284
                                         };

                // Replacement element names, where position i replaces ListTypes[i]. The same
                // assembly name is appended to each of them in the Format call below.
                string[] NewAssemblyTypes = new string[]
                                                {
                                                    "SyvoLia.Baseclasses.GeneralAvailabilityItem",
                                                    "SyvoLia.Baseclasses.MineralAmount",
                                                    "SyvoLia.Baseclasses.RockTypeInfo",
                                                    "SyvoLia.Baseclasses.IntervalInfo",
                                                    "SyvoLia.Baseclasses.ActivityCycleInformation",
                                                    "SyvoLia.Baseclasses.IProduction",
                                                    "SyvoLia.Baseclasses.ActivityTypeEnum",
                                                    "SyvoLia.Baseclasses.MovingObject",
                                                    "SyvoLia.Baseclasses.ActivityTypeEnum"
                                                };

                // As with OldTypesToWorkWith, these supply only an assembly. For a constructed
                // List<T> entry, GetAssembly returns the assembly that defines List<T> itself, not
                // the one that defines the element type. For such lists the outer type is resolved
                // from that assembly, while the element is qualified separately inside the
                // brackets.
                Type[] ListOld = new Type[]
                                     {
                                         typeof (List<SyvoLia.Baseclasses.GeneralAvailabilityItem>), //6
                                         typeof (SyvoLia.Baseclasses.MineralAmountList), //17
                                         typeof (List<SyvoLia.Baseclasses.RockTypeInfo>), //180
                                         typeof (List<SyvoLia.Baseclasses.IntervalInfo>), //179
                                         typeof (List<SyvoLia.Baseclasses.ActivityCycleInformation>), //186
                                         typeof (List<SyvoLia.Baseclasses.IProduction>), //189
                                         typeof (List<SyvoLia.Baseclasses.ActivityTypeEnum>), //45
                                         typeof (List<SyvoLia.Baseclasses.MovingObject>), //256
                                         typeof (List<SyvoLia.Baseclasses.ActivityTypeEnum>) //284
                                     };

                // The first ListTypes entry found in the name wins and the loop stops. The order
                // of entries therefore matters when one old element name could appear inside
                // another list name.
                for (int i = 0; i < ListTypes.Length; i++)
                {
                    // Plain substring search. "SyvoLia.Activity+ActivityTypeEnum" does not match
                    // inside "SyvoLia.Baseclasses.Activity+ActivityTypeEnum", which is why both
                    // spellings are listed.
                    int Index2 = typeName.IndexOf(ListTypes[i]);
                    // A hit at position 0 would mean the element name starts the whole string.
                    // That cannot happen here, because the name already begins with
                    // System.Collections.Generic.List.
                    if (Index2 > 0)
                    {
                        // Keeps everything before the element name, replaces the element, and
                        // closes the brackets with the element's assembly. Worked through:
                        // "System.Collections.Generic.List`1[[SyvoLia.GeneralAvailabilityItem" has
                        // the element at position 35. It becomes
                        // "System.Collections.Generic.List`1[[SyvoLia.Baseclasses.GeneralAvailabilityItem,SyvoLia.Baseclasses]]".
                        // Anything after the old element name is dropped, which is harmless
                        // because the comma cut has already removed it.
                        typeName = String.Format("{0}{1},{2}]]", typeName.Substring(0, Index2), NewAssemblyTypes[i],
                                                 "SyvoLia.Baseclasses");
                        // The prefix "System.Collections.Generic.List`1[[" is exactly 35
                        // characters, so a position above 35 means the element sits inside a
                        // further generic, such as a list of lists. A second "]]" then closes the
                        // outer argument. At exactly 35, one pair of brackets is enough.
                        if (Index2 > 35)
                            typeName += "]]"; // For at løse kædede lister.

                        // The assembly of the outer type comes from ListOld at the matched
                        // position, replacing the assembly recorded in the data.
                        assemblyName = System.Reflection.Assembly.GetAssembly(ListOld[i]).FullName;
                        // Stops after the first rewrite so the already rewritten name is not
                        // searched again.
                        break;
                    }
                }
            }

            // Reached for direct hits, list rewrites and names that matched nothing alike. Each
            // case is resolved the same way from the current typeName and assemblyName.
            if (typeToDeserialize == null)
            {
                // Builds an assembly-qualified name such as "SyvoLia.Baseclasses.Availability,
                // <assembly full name>". This overload of Type.GetType returns null instead of
                // throwing when the type or assembly cannot be found.
                typeToDeserialize =
                    System.Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
            }

            // May be null when the rewritten name does not resolve, so callers must allow for a
            // missing type.
            return typeToDeserialize;
        }
    }
}
