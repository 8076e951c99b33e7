/*
 * Supplies the program's display strings and images without any resource data. Each string
 * property passes its own name to a shared NameResourceManager, which turns the name into readable
 * words. Each image property passes its own name to a helper that returns a blank Bitmap, sized
 * from the first digits-x-digits pair in that name or else 16 by 16. MainIcon writes a one-entry
 * ICO file into memory and loads it as an Icon. The only shared state is the static manager
 * instance and the Culture value that Text hands to it. Every property read builds a new string,
 * Bitmap or Icon, so the order of calls does not matter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace MineSimulator
{
	/// <summary>
	/// The strings and images of the main program. No resource file ships with it: a string reads
	/// as its resource name in words, an image is a blank placeholder of the size its name gives.
	/// </summary>
	internal class MineSim
	{
		/// <summary>
		/// One static instance serves both the ResourceManager property and every Text call, so a
		/// string read through either path comes out the same. Its GetString overrides work only
		/// from the name they are given.
		/// </summary>
		private static readonly NameResourceManager resourceManager = new NameResourceManager();

		/// <summary>
		/// Exposed as the base ResourceManager type. GetString calls through it still reach the
		/// NameResourceManager overrides because those methods are virtual. No other
		/// ResourceManager member is overridden here.
		/// </summary>
		internal static ResourceManager ResourceManager { get { return resourceManager; } }

		/// <summary>
		/// Handed to GetString on each Text call. It stays null until some caller sets it.
		/// </summary>
		internal static CultureInfo Culture { get; set; }

		/// <summary>
		/// When the argument is left out, the compiler fills name with the calling property's name.
		/// So General_Yes_Text asks for the key "General_Yes_Text" and gets back "Yes": Text is
		/// stripped, then General is dropped as the prefix. Renaming a property therefore changes
		/// the text it shows.
		/// </summary>
		private static string Text([CallerMemberName] string name = null)
		{
			return resourceManager.GetString(name, Culture);
		}

		/// <summary>
		/// Uses the same caller-name mechanism as Text: the image property's own name decides the
		/// bitmap size. Each call returns a new blank Bitmap, so every caller gets its own object.
		/// </summary>
		private static Bitmap Image([CallerMemberName] string name = null)
		{
			// Finds the first run of digits, a lower-case x, and another run of digits anywhere in
			// the name; no separator is needed. "About_flat_32x32" gives groups 32 and 32, and
			// "StartArrow16x16" gives 16 and 16. The digit runs are greedy, so every digit right
			// after the x belongs to the height.
			Match size = Regex.Match(name, @"(\d+)x(\d+)");
			// Group 1 is the width and group 2 the height. Names with no such pair, such as
			// "Areas", fall back to 16 by 16. int.Parse throws OverflowException if a digit run
			// exceeds the int range.
			return size.Success ? new Bitmap(int.Parse(size.Groups[1].Value), int.Parse(size.Groups[2].Value)) : new Bitmap(16, 16);
		}

		/// <summary>
		/// A blank 16x16 icon (one 32-bit entry).
		/// </summary>
		internal static Icon MainIcon
		{
			// Each read builds a fresh stream and Icon from bytes laid out in the ICO file format.
			// That layout is a 6-byte header, one 16-byte directory entry, then the image at
			// offset 22. The sizes written in the header and entry must agree with the bytes that
			// follow, or the Icon constructor may reject the data.
			get
			{
				MemoryStream stream = new MemoryStream();
				BinaryWriter writer = new BinaryWriter(stream);
				// ICO header: reserved 0, resource type 1 for an icon, and an image count of 1, so
				// exactly one directory entry follows.
				writer.Write((short)0); writer.Write((short)1); writer.Write((short)1);
				// Directory entry: width 16 and height 16 as single bytes. One short 0 then fills
				// both the colour-count byte and the reserved byte. Last come colour planes 1 and
				// 32 bits per pixel.
				writer.Write((byte)16); writer.Write((byte)16); writer.Write((short)0); writer.Write((short)1); writer.Write((short)32);
				// Image byte size, then its offset. The size is the 40-byte BITMAPINFOHEADER plus
				// 16*16*4 = 1024 bytes of 32-bit pixels plus 16*4 = 64 bytes of AND mask, 1128 in
				// all. The offset 22 is the 6-byte header plus the one 16-byte entry, so the image
				// starts right after the directory.
				writer.Write(40 + 16 * 16 * 4 + 16 * 4); writer.Write(22);
				// Start of the BITMAPINFOHEADER: header size 40, width 16, one plane, 32 bits per
				// pixel. The height is 32 because an icon bitmap's height counts the colour image
				// and the AND mask together, twice the 16-pixel icon. These fields fill 16 of the
				// header's 40 bytes.
				writer.Write(40); writer.Write(16); writer.Write(32); writer.Write((short)1); writer.Write((short)32);
				// Zeros for everything else. First, 24 bytes finish the 40-byte header. Then come
				// 1024 pixel bytes and 64 mask bytes: each 16-bit mask row is padded to 4 bytes,
				// for 16 rows. 16 + 24 + 1024 + 64 = 1128, the size given in the directory entry.
				writer.Write(new byte[24 + 16 * 16 * 4 + 16 * 4]);
				// Rewind before handing the stream over. The writes left the position at the end,
				// byte 22 + 1128 = 1150, where the Icon constructor would find nothing to read.
				stream.Position = 0;
				return new Icon(stream);
			}
		}
		/// <summary>
		/// Every string property below has the same body: Text receives the property's name and
		/// returns it in words. Here the name splits into ActivityControl, AmountPerTurn, Global
		/// and Text. Text is stripped as a suffix and ActivityControl is dropped as the prefix, so
		/// the result reads "Amount Per Turn Global".
		/// </summary>
		internal static string ActivityControl_AmountPerTurn_Global_Text { get { return Text(); } }
		internal static string ActivityControl_AmountPerTurn_Text { get { return Text(); } }
		internal static string ActivityForm_UpdateLocalCycles_Tooltip { get { return Text(); } }
		/// <summary>
		/// Only the final part is a suffix here. "AddMachine_ErrorNameRules_Caption" loses Caption,
		/// then its AddMachine prefix, and reads "Error Name Rules".
		/// </summary>
		internal static string AddMachine_ErrorNameRules_Caption { get { return Text(); } }
		internal static string AddMachine_ErrorNameRules_Text { get { return Text(); } }
		internal static string AddMachine_ErrorNotUniqueName_Caption { get { return Text(); } }
		internal static string AddMachine_ErrorNotUniqueName_Text { get { return Text(); } }
		/// <summary>
		/// MainCaption is stripped just like Text. With only AttributeForm left, nothing is
		/// dropped, so a screen's own caption reads "Attribute Form".
		/// </summary>
		internal static string AttributeForm_MainCaption_Text { get { return Text(); } }
		internal static string AutoplaceForm_Distance_Text { get { return Text(); } }
		internal static string AvailibilityForm_availabilityTable_Availability { get { return Text(); } }
		internal static string AvailibilityForm_availabilityTable_MaxOpHours { get { return Text(); } }
		/// <summary>
		/// Upper-case runs are not split, because a space goes only between a lower-case letter and
		/// the capital after it. This name reads "Availability Table MTBF", and the MTTRdev entry
		/// two lines down reads "Availability Table MTTRdev".
		/// </summary>
		internal static string AvailibilityForm_availabilityTable_MTBF { get { return Text(); } }
		internal static string AvailibilityForm_availabilityTable_MTTR { get { return Text(); } }
		internal static string AvailibilityForm_availabilityTable_MTTRdev { get { return Text(); } }
		internal static string AvailibilityForm_checkBoxEnable_Text { get { return Text(); } }
		internal static string AvailibilityForm_Text { get { return Text(); } }
		internal static string BackfillMethod_Caption { get { return Text(); } }
		internal static string BackfillPlant_AutofillSpeed_Text { get { return Text(); } }
		internal static string BackfillProperties_Caption { get { return Text(); } }
		internal static string BlastForm_BlockAreaWhileBlast_Tooltip { get { return Text(); } }
		internal static string BoomLengthProperty_Text { get { return Text(); } }
		internal static string BoomLengthProperty_Tooltip_Text { get { return Text(); } }
		internal static string CementAmount_Text { get { return Text(); } }
		internal static string Conveyor_LengthToEndLocation { get { return Text(); } }
		internal static string Conveyor_Speed { get { return Text(); } }
		internal static string ConveyorProperties_Caption { get { return Text(); } }
		internal static string DevelopmentLengthAndAmountPerSectionStatistics_Text { get { return Text(); } }
		internal static string DevelopmentLengthStatistics_Text { get { return Text(); } }
		internal static string DevelopmentSequence_Text { get { return Text(); } }
		internal static string Dialog_labelDate_Text { get { return Text(); } }
		internal static string Dialog_labelMine_Text { get { return Text(); } }
		internal static string Dialog_labelModified_Text { get { return Text(); } }
		internal static string Dialog_labelName_Text { get { return Text(); } }
		internal static string Dialog_labelSimulationPurpose_Text { get { return Text(); } }
		internal static string Dialog_labelUser_Text { get { return Text(); } }
		internal static string Dialog_tabPageFile_Text { get { return Text(); } }
		internal static string Dialog_tabPageNew_Text { get { return Text(); } }
		internal static string Dialog_tabPageOpen_Text { get { return Text(); } }
		internal static string Dialog_tabPageSave_Text { get { return Text(); } }
		internal static string FaceProfileForm_FacePropertiesCaption_Text { get { return Text(); } }
		internal static string FaceProfileForm_labelArea_Text { get { return Text(); } }
		internal static string FaceProfileForm_labelWidth_Text { get { return Text(); } }
		internal static string FaceProfileForm_MainCaption_Text { get { return Text(); } }
		internal static string FleetForm_buttonAdd_Tooltip_Text { get { return Text(); } }
		internal static string FleetForm_buttonMCost_Tooltip_Text { get { return Text(); } }
		internal static string FleetForm_buttonOCost_Tooltip_Text { get { return Text(); } }
		internal static string FleetForm_buttonRemove_Tooltip_Text { get { return Text(); } }
		internal static string FleetForm_buttonShift_Tooltip_Text { get { return Text(); } }
		internal static string FleetForm_checkBoxAvail_Tooltip_Text { get { return Text(); } }
		internal static string FleetForm_checkBoxPM_Tooltip_Text { get { return Text(); } }
		internal static string FleetForm_GroupBoxShiftInfo_Text { get { return Text(); } }
		internal static string FleetForm_LabelHoursPerShift_Text { get { return Text(); } }
		internal static string FleetForm_labelOptions_Text { get { return Text(); } }
		internal static string FleetForm_LabelShiftsPerWeek_Text { get { return Text(); } }
		internal static string FleetForm_Machinetable_Availability_Text { get { return Text(); } }
		internal static string FleetForm_Machinetable_EasyAvailability_Text { get { return Text(); } }
		internal static string FleetForm_Machinetable_MicroFault_Text { get { return Text(); } }
		internal static string FleetForm_Machinetable_MinePart_Text { get { return Text(); } }
		internal static string FleetForm_Machinetable_OperatorCost_Easy_Text { get { return Text(); } }
		internal static string FleetForm_Machinetable_OperatorCost_Text { get { return Text(); } }
		/// <summary>
		/// Trailing suffixes are stripped one at a time from the end, Text and then Tooltip. Only
		/// the first part is dropped afterwards, so this reads "Machine Table Shift".
		/// </summary>
		internal static string FleetForm_MachineTable_Shift_Tooltip_Text { get { return Text(); } }
		internal static string FleetForm_Machinetable_ShiftAdvanced_Text { get { return Text(); } }
		internal static string FleetForm_MachineTable_ShiftEasy_Text { get { return Text(); } }
		internal static string FleetForm_MachineTable_ShiftUtilization_Tooltip_Text { get { return Text(); } }
		internal static string FleetForm_Machinetable_VehActive_Text { get { return Text(); } }
		internal static string FleetForm_Machinetable_VehName_Text { get { return Text(); } }
		internal static string FleetForm_Machinetable_VehType_Text { get { return Text(); } }
		internal static string FleetForm_MainCaption_Text { get { return Text(); } }
		internal static string FleetForm_textBoxGeneralAvailability_Tooltip_Text { get { return Text(); } }
		internal static string FleetForm_textBoxHoursPerShift_Tooltip_Text { get { return Text(); } }
		internal static string FleetForm_textBoxShiftsPerWeek_Tooltip_Text { get { return Text(); } }
		internal static string General_AllWord_Text { get { return Text(); } }
		internal static string General_Always_Word { get { return Text(); } }
		internal static string General_Availability { get { return Text(); } }
		internal static string General_Cancel_Text { get { return Text(); } }
		internal static string General_DefaultWord { get { return Text(); } }
		internal static string General_FirstWord { get { return Text(); } }
		internal static string General_GramsPerTon_Text { get { return Text(); } }
		internal static string General_Help_Text { get { return Text(); } }
		internal static string General_Locations_Text { get { return Text(); } }
		internal static string General_MineArea { get { return Text(); } }
		/// <summary>
		/// Reads "NO": an all-capital word gets no inner spaces, and its first letter is already
		/// upper case.
		/// </summary>
		internal static string General_NO_Text { get { return Text(); } }
		internal static string General_NoneWord { get { return Text(); } }
		internal static string General_OK_Text { get { return Text(); } }
		internal static string General_OreWord_Text { get { return Text(); } }
		internal static string General_SaveDataQuery_Caption_Text { get { return Text(); } }
		internal static string General_SaveDataQuery_Text { get { return Text(); } }
		internal static string General_SecondaryWord { get { return Text(); } }
		internal static string General_Sections_Text { get { return Text(); } }
		internal static string General_StartActivity { get { return Text(); } }
		internal static string General_StartActivityCycle { get { return Text(); } }
		internal static string General_StartRound { get { return Text(); } }
		internal static string General_TroyOuncePerTon_Text { get { return Text(); } }
		internal static string General_UnlimitedWord_Text { get { return Text(); } }
		internal static string General_WasteWord_Text { get { return Text(); } }
		internal static string General_Yes_Text { get { return Text(); } }
		internal static string GlobalForm_checkBoxSearchForClosestVehicle_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_checkBoxSimulateUntilFinished_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_checkBoxUseAdvancedAvailability_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_checkBoxUseAdvancedShiftScheduling_Tooltip_Text { get { return Text(); } }
		/// <summary>
		/// Suffix matching is by whole part, so Item1 is kept. The name reads "Combo Box Currency
		/// Item1", and Item2 to Item4 differ only in the last digit.
		/// </summary>
		internal static string GlobalForm_ComboBoxCurrency_Item1 { get { return Text(); } }
		internal static string GlobalForm_ComboBoxCurrency_Item2 { get { return Text(); } }
		internal static string GlobalForm_ComboBoxCurrency_Item3 { get { return Text(); } }
		internal static string GlobalForm_ComboBoxCurrency_Item4 { get { return Text(); } }
		internal static string GlobalForm_comboBoxCurrency_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_comboBoxForNonVehicleActivities_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_comboBoxLightVehicleDisturbance_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_comboBoxReportLength_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_comboBoxUnits_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_comboBoxWorkMode_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_comboBoxWorkTimeDistribution_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_dateTimePickerEnd_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_dateTimePickerStart_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_labelGeneralLength_Text { get { return Text(); } }
		internal static string GlobalForm_labelHaulway_Text { get { return Text(); } }
		internal static string GlobalForm_labelMeetingTime_Text { get { return Text(); } }
		internal static string GlobalForm_labelMeetingTime_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_labelTurnAroundTime_Text { get { return Text(); } }
		internal static string GlobalForm_labelTurnAroundTime_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_labelUnits_Text { get { return Text(); } }
		internal static string GlobalForm_labelWorkTimeDistribution_Text { get { return Text(); } }
		internal static string GlobalForm_panelHaulwaySettings_Text { get { return Text(); } }
		internal static string GlobalForm_radioButtonBasicSetup_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_Text { get { return Text(); } }
		internal static string GlobalForm_textBoxGeneralLength_Tooltip_Text { get { return Text(); } }
		/// <summary>
		/// The camel-case split needs a lower-case letter before the capital. So "textBoxLGSeed"
		/// becomes "text Box LGSeed", and after the first letter is capitalised, "Text Box LGSeed".
		/// </summary>
		internal static string GlobalForm_textBoxLGSeed_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_textBoxMaximumConcurrentFaces_Tooltip_Text { get { return Text(); } }
		internal static string GlobalForm_textBoxMCGSeed_Tooltip_Text { get { return Text(); } }
		internal static string HaulageDistanceInfo_Text { get { return Text(); } }
		internal static string HaulDistancesPerSectionStatistics_Text { get { return Text(); } }
		internal static string Label_Acceleration_Text { get { return Text(); } }
		internal static string Label_BoomLength_Text { get { return Text(); } }
		internal static string Label_BucketSize_Text { get { return Text(); } }
		internal static string Label_CapacityPerHour_Text { get { return Text(); } }
		internal static string Label_ContinuousMiningAdvanceLength { get { return Text(); } }
		internal static string Label_Deceleration_Text { get { return Text(); } }
		internal static string Label_MaxDrillLength_Text { get { return Text(); } }
		internal static string Label_MaxDrillLength_Tooltip { get { return Text(); } }
		internal static string Label_MaximumBufferCapacity_Text { get { return Text(); } }
		internal static string Label_MinutesPerDistance_Text { get { return Text(); } }
		internal static string Label_Speed_Text { get { return Text(); } }
		internal static string Label_SpeedFlatAndDown_Text { get { return Text(); } }
		internal static string Label_SpeedFlatAndDownEmpty { get { return Text(); } }
		internal static string Label_SpeedFlatAndDownFull { get { return Text(); } }
		internal static string Label_SpeedUp_Text { get { return Text(); } }
		internal static string Label_SpeedUpEmpty { get { return Text(); } }
		internal static string Label_SpeedUpFull { get { return Text(); } }
		internal static string Label_Time_Text { get { return Text(); } }
		internal static string Label_TimePerTon_Text { get { return Text(); } }
		internal static string Label_TrammingCapacityPerWagon_Text { get { return Text(); } }
		internal static string LightVehicleDisturbanceForm_ConfigurationPropertiesCaption_Text { get { return Text(); } }
		internal static string LightVehicleDisturbanceForm_MainCaption_Text { get { return Text(); } }
		/// <summary>
		/// A single part is neither stripped nor dropped. The "Caption" glued to the end of the
		/// word is still removed by the regular expression, giving "Loading And Transport".
		/// </summary>
		internal static string LoadingAndTransportCaption { get { return Text(); } }
		internal static string LoadingBayAdvanced_Caption { get { return Text(); } }
		internal static string LoadingBayAdvanced_textBoxTimesBetweenChecks_Tooltip_Text { get { return Text(); } }
		internal static string LoadingBayGeneral_Caption { get { return Text(); } }
		internal static string LoadingBayLoad_Caption { get { return Text(); } }
		internal static string LoadingIsDoneAtFace_Text { get { return Text(); } }
		internal static string LocationLoading_Caption { get { return Text(); } }
		internal static string LTSettingsForm_TruckLoadingLocation_Text { get { return Text(); } }
		internal static string LTSettingsForm_TruckLoadingLocation_Tooltip_Text { get { return Text(); } }
		internal static string MachineForm_listBoxVehicles_Tooltip_Text { get { return Text(); } }
		internal static string MainForm_Text_Simple { get { return Text(); } }
		internal static string MaterialCostForm_costTable_ColType_Text { get { return Text(); } }
		internal static string MaterialCostForm_Text { get { return Text(); } }
		internal static string MaterialForm_MainCaption_Text { get { return Text(); } }
		internal static string MaterialForm_PropertiesCaption_Text { get { return Text(); } }
		internal static string MaxAmountPerTurn { get { return Text(); } }
		internal static string MaxLengthPerTurn { get { return Text(); } }
		internal static string MeetingPointGeneral_MineArea_Tooltip_Text { get { return Text(); } }
		internal static string Mineral_Text { get { return Text(); } }
		internal static string MineralAmount_Text { get { return Text(); } }
		/// <summary>
		/// A name ending only in MainCaption keeps its lone first part, so it reads "Mineral Form".
		/// </summary>
		internal static string MineralForm_MainCaption { get { return Text(); } }
		internal static string MineralForm_MeasureUnit_Text { get { return Text(); } }
		internal static string MineralForm_MineralName_Text { get { return Text(); } }
		internal static string MineralForm_ValuePerKilo { get { return Text(); } }
		/// <summary>
		/// Word is not in the suffix list, so it stays: "Objects Word".
		/// </summary>
		internal static string ObjectsWord { get { return Text(); } }
		internal static string OCostForm_CostCaption_Text { get { return Text(); } }
		internal static string OCostForm_CostError_Text { get { return Text(); } }
		internal static string OCostForm_DayCaption_Text { get { return Text(); } }
		internal static string OCostForm_FromCaption_Text { get { return Text(); } }
		internal static string OCostForm_MonFriCaption_Text { get { return Text(); } }
		internal static string OCostForm_SatCaption_Text { get { return Text(); } }
		internal static string OCostForm_SunCaption_Text { get { return Text(); } }
		internal static string OCostForm_ToCaption_Text { get { return Text(); } }
		internal static string OperatorCostForm_MainCaption_Text { get { return Text(); } }
		internal static string OperatorCostForm_OperatorCostPropertiesCaption_Text { get { return Text(); } }
		internal static string OutputConveyorStatisticsForm_Text { get { return Text(); } }
		internal static string OutputLayoutStatisticsForm_Text { get { return Text(); } }
		internal static string OutputLoadingTransportStatisticsForm_Text { get { return Text(); } }
		internal static string OutputLocationSequenceForm_Text { get { return Text(); } }
		internal static string OutputLocationStateStatisticsForm_Text { get { return Text(); } }
		internal static string OutputLocationStatisticsForm_Text { get { return Text(); } }
		internal static string OutputMineralsForm_Chart_Header_Text { get { return Text(); } }
		internal static string OutputOutputMineralsForm_Text { get { return Text(); } }
		internal static string OutputPeriodicStatisticsForm_DevDistance_Text { get { return Text(); } }
		internal static string OutputPeriodicStatisticsForm_Text { get { return Text(); } }
		internal static string OutputPeriodicStatisticsForm_TotalCosts_Text { get { return Text(); } }
		internal static string OutputProduction_MainCaption_Text { get { return Text(); } }
		internal static string OutputProduction_Text { get { return Text(); } }
		internal static string OutputProductionLocationStatisticsForm_DrilledDistance_Text { get { return Text(); } }
		internal static string OutputProductionLocStatisticsForm_Text { get { return Text(); } }
		internal static string OutputProductionPeriodicStatisticsForm_BlastedOre_Text { get { return Text(); } }
		internal static string OutputProductionPeriodicStatisticsForm_BlastedWaste_Text { get { return Text(); } }
		internal static string OutputProductionPeriodicStatisticsForm_Production_Text { get { return Text(); } }
		internal static string OutputProductionPeriodicStatisticsForm_Text { get { return Text(); } }
		internal static string OutputResourceForm_ActivitySwitchTimeCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_AutonomousWorkOutsideShift_Text { get { return Text(); } }
		internal static string OutputResourceForm_BoulderCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_BreaksCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_BrokenEquipmentCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_DestFullTimeCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_DowntimeCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_IdleCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_LoadingHaltedCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_NonAvailableTimeCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_OffshiftCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_OtherTimeCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_PMCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_ResourceChart_Header_Text { get { return Text(); } }
		internal static string OutputResourceForm_ResourceWaitingTimeCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_Tablecol0_Text { get { return Text(); } }
		internal static string OutputResourceForm_tableWaitTimes_Tooltip_Text { get { return Text(); } }
		internal static string OutputResourceForm_Text { get { return Text(); } }
		internal static string OutputResourceForm_TrafficTimeCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_TravelTimeCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_VehicleSpecificTimeCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_WaitForRepairCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_WaitingAtFace_Text { get { return Text(); } }
		internal static string OutputResourceForm_WaitTimeCaption_Text { get { return Text(); } }
		internal static string OutputResourceForm_WorkCaption_Text { get { return Text(); } }
		internal static string OutputSequenceForm_Text { get { return Text(); } }
		internal static string OutputTimeStatisticsForm_Text { get { return Text(); } }
		internal static string OutputTroubleshootForm_Text { get { return Text(); } }
		internal static string OutputVehiclePeriodicStatisticsForm_Text { get { return Text(); } }
		internal static string OutputVehicleResourceForm_Text { get { return Text(); } }
		internal static string PlanningForm_MainCaption_Text { get { return Text(); } }
		internal static string PlanningForm_ObjectGrid_ColName_Text { get { return Text(); } }
		internal static string PlanningForm_PlanningGrid_ColActivity_Text { get { return Text(); } }
		internal static string PlanningForm_PlanningGrid_ColEnd_Text { get { return Text(); } }
		/// <summary>
		/// Name counts as a suffix just like Text. So this entry and the ColLength_Text entry below
		/// both read "Planning Grid Col Length".
		/// </summary>
		internal static string PlanningForm_PlanningGrid_ColLength_Name { get { return Text(); } }
		internal static string PlanningForm_PlanningGrid_ColLength_Text { get { return Text(); } }
		internal static string PlanningForm_PlanningGrid_ColLengthDone_Name { get { return Text(); } }
		internal static string PlanningForm_PlanningGrid_ColLengthDone_Text { get { return Text(); } }
		internal static string PlanningForm_PlanningGrid_ColName_Text { get { return Text(); } }
		internal static string PlanningForm_PlanningGrid_ColPrio_Text { get { return Text(); } }
		internal static string PlanningForm_PlanningGrid_ColRocktype_Text { get { return Text(); } }
		internal static string PlanningForm_PlanningGrid_ColStart_Text { get { return Text(); } }
		internal static string PlanningForm_PlanningGrid_TopGroup_Text { get { return Text(); } }
		internal static string PlanningForm_planningPart2_Tooltip_Text { get { return Text(); } }
		internal static string PlanningForm_tabControlDesignMode_Tooltip_Text { get { return Text(); } }
		internal static string PMSchedule_CalendarString_Text { get { return Text(); } }
		internal static string PMSchedule_checkBoxEnableHours_Text { get { return Text(); } }
		internal static string PMSchedule_checkBoxEnablePM_Text { get { return Text(); } }
		/// <summary>
		/// Lower-case "hourstable" gets no break, and digits never start a new word, so this reads
		/// "Hourstable Col0".
		/// </summary>
		internal static string PMSchedule_hourstable_Col0_Text { get { return Text(); } }
		internal static string PMSchedule_hourstable_Col1_Text { get { return Text(); } }
		internal static string PMSchedule_hourstable_Col2_Text { get { return Text(); } }
		internal static string PMSchedule_pmtable_Col0_Text { get { return Text(); } }
		internal static string PMSchedule_pmtable_Col1_Text { get { return Text(); } }
		internal static string PMSchedule_pmtable_Col2_Text { get { return Text(); } }
		internal static string PMSchedule_pmtable_Day_Text { get { return Text(); } }
		internal static string PMSchedule_pmtable_Duration_Text { get { return Text(); } }
		internal static string PMSchedule_pmtable_Row_Text { get { return Text(); } }
		internal static string PMSchedule_pmtable_StartTime_Text { get { return Text(); } }
		internal static string PMSchedule_pmtable_StartWeek_Text { get { return Text(); } }
		internal static string PMSchedule_TimeString_Text { get { return Text(); } }
		internal static string PrecheckConfigurationForm_MainCaption_Text { get { return Text(); } }
		internal static string PrioritizedFace_Tooltip { get { return Text(); } }
		internal static string ProductionForm_MainCaption_Text { get { return Text(); } }
		internal static string RecipientFlow_Caption { get { return Text(); } }
		internal static string RecipientGeneral_checkBoxUnlimitedcapacity_Tooltip { get { return Text(); } }
		internal static string RecipientGeneral_comboBoxShiftSchedule_Tooltip { get { return Text(); } }
		internal static string RecipientGeneral_dateTimePickerAvailableAtDate_Tooltip { get { return Text(); } }
		internal static string RecipientGeneral_textBoxBufferCapacity_Tooltip { get { return Text(); } }
		internal static string RecipientGeneral_textBoxCapacityPerHour_Tooltip { get { return Text(); } }
		internal static string RecipientGeneral_textBoxDumpSpots_Tooltip { get { return Text(); } }
		internal static string RecipientGeneral_textBoxTimeUntilOperational_Tooltip { get { return Text(); } }
		internal static string RecipientReceive_buttonRequestSchedule_Tooltip { get { return Text(); } }
		internal static string RecipientReceive_netFlexGridAmountPerPeriod_Tooltip { get { return Text(); } }
		internal static string RecipientReceive_radioButtonAllowUnlimitedAmount_Tooltip { get { return Text(); } }
		internal static string RecipientReceive_radioButtonUseEasyRequest_Tooltip { get { return Text(); } }
		internal static string RecipientReceive_radioButtonUseRequestSchedule_Tooltip { get { return Text(); } }
		internal static string RecipientReceive_textBoxAllowAmountPeriod_Tooltip { get { return Text(); } }
		internal static string RecipientReceiveSchema_Caption { get { return Text(); } }
		internal static string RequestSupportForm_IssuerText { get { return Text(); } }
		internal static string ResourceForm_buttonNew_Tooltip_Text { get { return Text(); } }
		internal static string ResourceForm_buttonNewResource_Tooltip_Text { get { return Text(); } }
		internal static string ResourceForm_buttonRemove_Tooltip_Text { get { return Text(); } }
		internal static string ResourceForm_buttonRemoveResource_Tooltip_Text { get { return Text(); } }
		internal static string ResourceForm_buttonRename_Tooltip_Text { get { return Text(); } }
		internal static string ResourceForm_comboBoxShifts_Tooltip_Text { get { return Text(); } }
		internal static string ResourceForm_labelResourcePools_Text { get { return Text(); } }
		internal static string ResourceForm_MainCaption_Text { get { return Text(); } }
		internal static string ResourceForm_netFlexGridResources_Tooltip_Text { get { return Text(); } }
		internal static string RockProfileForm_Density_Text { get { return Text(); } }
		internal static string RockProfileForm_MainCaption_Text { get { return Text(); } }
		internal static string RockProfileForm_RockPropertiesCaption_Text { get { return Text(); } }
		internal static string SectionProperties_Attribute_Caption { get { return Text(); } }
		internal static string SequenceForm_StatisticsGrid_MetersLeft_Text { get { return Text(); } }
		internal static string SequenceStatistics_ColAverageCycleTime_Text { get { return Text(); } }
		internal static string SequenceStatistics_ColCostPerDistance_Text { get { return Text(); } }
		internal static string SequenceStatistics_ColDone_Text { get { return Text(); } }
		internal static string SequenceStatistics_ColMetersLeft_Text { get { return Text(); } }
		internal static string SequenceStatistics_ColUtilization_Text { get { return Text(); } }
		internal static string ShiftForm_MainCaption_Text { get { return Text(); } }
		internal static string ShiftForm_MealbreakLegend_Text { get { return Text(); } }
		internal static string ShiftForm_ShiftendLegend_Text { get { return Text(); } }
		internal static string ShiftForm_ShiftPropertiesCaption_Text { get { return Text(); } }
		internal static string ShiftForm_Start_Text { get { return Text(); } }
		internal static string ShiftForm_Stop_Text { get { return Text(); } }
		internal static string SiloGeneral_Caption { get { return Text(); } }
		/// <summary>
		/// With no screen prefix, the first part is the only one left after stripping. It is kept
		/// and reads "Text Box Diameter".
		/// </summary>
		internal static string textBoxDiameter_Tooltip_Text { get { return Text(); } }
		internal static string textBoxGrindingInterval_Tooltip_Text { get { return Text(); } }
		internal static string textBoxLifeLength_Tooltip_Text { get { return Text(); } }
		internal static string textBoxWC_Tooltip_Text { get { return Text(); } }
		/// <summary>
		/// Here the suffix word comes first. Only trailing parts are stripped, so Tooltip is
		/// removed as the leading prefix instead, leaving "Loading Is Done At Face".
		/// </summary>
		internal static string Tooltip_LoadingIsDoneAtFace { get { return Text(); } }
		internal static string TotalCostForm_Col_DevMeter_Text { get { return Text(); } }
		internal static string TotalCostForm_Graphlabel0_Text { get { return Text(); } }
		internal static string TotalCostForm_Graphlabel1_Text { get { return Text(); } }
		internal static string TotalCostForm_Graphlabel2_Text { get { return Text(); } }
		internal static string TotalCostForm_Graphlabel3_Text { get { return Text(); } }
		internal static string TotalCostForm_GraphYlabel_Text { get { return Text(); } }
		internal static string TotalCostForm_groupBoxCost_Text { get { return Text(); } }
		internal static string TotalCostForm_GroupboxSummary_Text { get { return Text(); } }
		internal static string TotalCostForm_GroupboxVehicleCost_Text { get { return Text(); } }
		internal static string TotalCostForm_labelTotalCost_Text { get { return Text(); } }
		internal static string TotalCostForm_labelTotalCostPerDistanceDoneAllCosts_Text { get { return Text(); } }
		internal static string TotalCostForm_labelTotalDistanceDone_Text { get { return Text(); } }
		internal static string TotalCostForm_labelTotalMaterialCost_Text { get { return Text(); } }
		internal static string TotalCostForm_labelTotalOreHauledFromFaces_Text { get { return Text(); } }
		internal static string TotalCostForm_labelTotalWasteHauledFromFaces_Text { get { return Text(); } }
		internal static string TotalCostForm_labelTravelledDistance_Text { get { return Text(); } }
		internal static string TotalCostForm_radioButtonChart_Text { get { return Text(); } }
		internal static string TotalCostForm_radioButtonTable_Text { get { return Text(); } }
		internal static string TotalCostForm_TableCol0_Text { get { return Text(); } }
		internal static string TotalCostForm_TableCol1_Text { get { return Text(); } }
		internal static string TotalCostForm_TableCol2_Text { get { return Text(); } }
		internal static string TotalCostForm_TableCol3_Text { get { return Text(); } }
		internal static string TotalCostForm_TableCol4_Text { get { return Text(); } }
		internal static string TotalCostForm_TableCol5_Text { get { return Text(); } }
		internal static string TotalCostForm_TableColDetailed_Text { get { return Text(); } }
		internal static string TotalCostForm_Text { get { return Text(); } }
		internal static string TotalCostForm_TotalCostPerVehicleHour_Text { get { return Text(); } }
		internal static string TotalCostForm_TotalVehicleCost_Text { get { return Text(); } }
		internal static string TotalCostForm_TotalVehicleCostExclInvestment_Text { get { return Text(); } }
		internal static string TotalCostForm_TotalVehicleHours_Text { get { return Text(); } }
		internal static string TotalCostOverviewForm_Text { get { return Text(); } }
		internal static string TruckProperty_TrammingCapacity_Text { get { return Text(); } }
		internal static string VehicleCostForm_costTable_ColAnualWriteoff_Text { get { return Text(); } }
		internal static string VehicleCostForm_costTable_ColInvestment_Text { get { return Text(); } }
		internal static string VehicleCostForm_costTable_ColMaintLabour_Text { get { return Text(); } }
		internal static string VehicleCostForm_costTable_ColMaintSum_Text { get { return Text(); } }
		internal static string VehicleCostForm_costTable_ColName_Text { get { return Text(); } }
		internal static string VehicleCostForm_costTable_ColSpareElectric_Text { get { return Text(); } }
		internal static string VehicleCostForm_costTable_ColSpareEquipment_Text { get { return Text(); } }
		internal static string VehicleCostForm_costTable_ColSpareFuel_Text { get { return Text(); } }
		internal static string VehicleCostForm_costTable_ColSpareOther_Text { get { return Text(); } }
		internal static string VehicleCostForm_costTable_ColSpareSum_Text { get { return Text(); } }
		internal static string VehicleCostForm_costTable_ColSpareTires_Text { get { return Text(); } }
		internal static string VehicleCostForm_costTable_ColType_Text { get { return Text(); } }
		internal static string VehicleCostForm_costTable_ColWriteoffPeriod_Text { get { return Text(); } }
		/// <summary>
		/// DescText is not a listed suffix, so it stays and is split at its capital. The name reads
		/// "Cost Table Spareparts Desc Text".
		/// </summary>
		internal static string VehicleCostForm_costTable_Spareparts_DescText { get { return Text(); } }
		internal static string VehicleCostForm_Text { get { return Text(); } }
		internal static string VehicleWorkSequence_Text { get { return Text(); } }
		/// <summary>
		/// Every image property below has the same body: Image receives the property's name and
		/// sizes a blank bitmap from it, here 32 by 32.
		/// </summary>
		internal static Bitmap About_flat_32x32 { get { return Image(); } }
		internal static Bitmap ActivityCycle_flat_32x32 { get { return Image(); } }
		internal static Bitmap Add_16x16 { get { return Image(); } }
		internal static Bitmap Animation_flat_16x16 { get { return Image(); } }
		internal static Bitmap AnimationOff_flat_16x16 { get { return Image(); } }
		internal static Bitmap AnimationOff_flat_32x32 { get { return Image(); } }
		internal static Bitmap AnimationOn_flat_32x32 { get { return Image(); } }
		/// <summary>
		/// The name has no digits-x-digits pair, so this gets the 16 by 16 fallback.
		/// </summary>
		internal static Bitmap Areas { get { return Image(); } }
		internal static Bitmap Attributes_flat_32x32 { get { return Image(); } }
		internal static Bitmap Calculator { get { return Image(); } }
		internal static Bitmap Calendar_flat_32x32 { get { return Image(); } }
		internal static Bitmap Clone_model_flat_16x16 { get { return Image(); } }
		internal static Bitmap Cloone_model_flat_32x32 { get { return Image(); } }
		internal static Bitmap Comments_flat_32x32 { get { return Image(); } }
		internal static Bitmap Compact_database_32x32 { get { return Image(); } }
		internal static Bitmap Controller_objects_flat_16x16 { get { return Image(); } }
		internal static Bitmap Controller_objects_flat_32x32 { get { return Image(); } }
		internal static Bitmap Costs_flat_32x32 { get { return Image(); } }
		internal static Bitmap deleteico { get { return Image(); } }
		internal static Bitmap Detailed_Amount_Statistics_flat_16x16 { get { return Image(); } }
		internal static Bitmap Detailed_Amount_Statistics_flat_32x32 { get { return Image(); } }
		internal static Bitmap Display_option_Active_headings_flat_32x32 { get { return Image(); } }
		internal static Bitmap Display_option_normal_flat_32x32 { get { return Image(); } }
		internal static Bitmap Disturbance_flat_32x32 { get { return Image(); } }
		internal static Bitmap Document { get { return Image(); } }
		internal static Bitmap Export_flat_32x32 { get { return Image(); } }
		internal static Bitmap FaceProfile { get { return Image(); } }
		internal static Bitmap flag { get { return Image(); } }
		internal static Bitmap Help { get { return Image(); } }
		internal static Bitmap Import_flat_32x32 { get { return Image(); } }
		internal static Bitmap Log_settings_flat_32x32 { get { return Image(); } }
		internal static Bitmap LTMethod_Loader { get { return Image(); } }
		internal static Bitmap LTMethod_Loader_to_truck { get { return Image(); } }
		internal static Bitmap LTMethod_Truck { get { return Image(); } }
		internal static Bitmap Magnifyer { get { return Image(); } }
		internal static Bitmap Materials { get { return Image(); } }
		internal static Bitmap Minerals { get { return Image(); } }
		internal static Bitmap pause_16x16 { get { return Image(); } }
		internal static Bitmap pause_32x32 { get { return Image(); } }
		internal static Bitmap pause_multiple_flat_16x16 { get { return Image(); } }
		/// <summary>
		/// The height's digit run takes all three digits after the x, so this bitmap is 32 wide and
		/// 321 high.
		/// </summary>
		internal static Bitmap pause_multiple_flat_32x321 { get { return Image(); } }
		internal static Bitmap pausemultiple { get { return Image(); } }
		internal static Bitmap Phone_flat_32x32 { get { return Image(); } }
		internal static Bitmap Precheck_flat_32x32 { get { return Image(); } }
		internal static Bitmap Properties_flat_32x32 { get { return Image(); } }
		internal static Bitmap RandomStartActivities_flat_16x16 { get { return Image(); } }
		internal static Bitmap RandomStartActivities_flat_32x32 { get { return Image(); } }
		internal static Bitmap Record_off_flat_16x16 { get { return Image(); } }
		internal static Bitmap Record_off_flat_32x32 { get { return Image(); } }
		internal static Bitmap record_on_16x16 { get { return Image(); } }
		internal static Bitmap record_on_32x32 { get { return Image(); } }
		internal static Bitmap Road { get { return Image(); } }
		internal static Bitmap Rock_properties_flat_32x32 { get { return Image(); } }
		internal static Bitmap SaveResult_32x32 { get { return Image(); } }
		internal static Bitmap StartArrow16x16 { get { return Image(); } }
		internal static Bitmap StartArrow32x32 { get { return Image(); } }
		internal static Bitmap startmultiple { get { return Image(); } }
		internal static Bitmap startmultiple_16x16 { get { return Image(); } }
		internal static Bitmap startmultiple_32x32 { get { return Image(); } }
		internal static Bitmap Statistics { get { return Image(); } }
		internal static Bitmap Stop_multiple_flat_16x16 { get { return Image(); } }
		internal static Bitmap Stop_multiple_flat_32x32 { get { return Image(); } }
		internal static Bitmap StopSimulation_16x16 { get { return Image(); } }
		internal static Bitmap StopSimulation_32x32 { get { return Image(); } }
		internal static Bitmap syvolia_symbol_RGB_32x32 { get { return Image(); } }
		internal static Bitmap Use_dev_distances_flat_16x16 { get { return Image(); } }
		internal static Bitmap Use_dev_distances_flat_32x32 { get { return Image(); } }
		internal static Bitmap Vehicle { get { return Image(); } }
		/// <summary>
		/// Like Areas, this name carries no size, so it comes back 16 by 16.
		/// </summary>
		internal static Bitmap Warning { get { return Image(); } }
	}

	/// <summary>
	/// Answers every resource name with the name in words: "Activity_Loading_Name" reads "Loading",
	/// a screen's "FleetForm_MainCaption_Text" reads "Fleet Form".
	/// </summary>
	internal class NameResourceManager : ResourceManager
	{
		/// <summary>
		/// Part names stripped from the end of a resource name. Matching uses ordinary
		/// case-sensitive equality on whole parts, which is why both ToolTip and Tooltip are
		/// listed. A part such as "TOOLTIP" or "DescText" is kept.
		/// </summary>
		private static readonly string[] Suffixes = { "Text", "Name", "Caption", "MainCaption", "ToolTip", "Tooltip" };

		/// <summary>
		/// Forwards with a null culture, so both overloads return the same words for the same name.
		/// </summary>
		public override string GetString(string name)
		{
			return GetString(name, null);
		}

		/// <summary>
		/// Turns an underscore-separated name into words in four steps. It splits the name into
		/// parts, strips trailing suffix parts, and drops the leading part when more remain. It
		/// then spaces the camel-case words and capitalises the first letter. Example:
		/// "FleetForm_buttonAdd_Tooltip_Text" is cut down to FleetForm and buttonAdd. Dropping
		/// FleetForm leaves "buttonAdd", which becomes "Button Add".
		/// </summary>
		public override string GetString(string name, CultureInfo culture)
		{
			// Empty parts are discarded, so "A__B_Text" splits into A and B just like "A_B_Text".
			// An empty name yields no parts and comes back as an empty string. A null name throws
			// NullReferenceException at Split.
			List<string> parts = new List<string>(name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries));
			// The Count > 1 test keeps at least one part, so a name made only of suffixes
			// survives. "Text" stays "Text", and "Caption_Text" loses Text but keeps Caption.
			while (parts.Count > 1 && Array.IndexOf(Suffixes, parts[parts.Count - 1]) >= 0)
			{
				parts.RemoveAt(parts.Count - 1);
			}
			// The first part is treated as a prefix and dropped only when another part remains. So
			// "GlobalForm_Text" keeps GlobalForm and reads "Global Form", while
			// "Activity_Loading_Name" drops Activity and reads "Loading".
			if (parts.Count > 1)
			{
				parts.RemoveAt(0);
			}
			// Parts are joined with single spaces. The first replace removes a "Caption" that ends
			// the string but is not the whole string, since the lookbehind needs one character
			// before it. So "LoadingAndTransportCaption" loses it, while "Caption" alone keeps it.
			// The second replace inserts a space at each lower-to-upper boundary: "ErrorNameRules"
			// becomes "Error Name Rules", while "MTBF" stays whole.
			string words = Regex.Replace(Regex.Replace(string.Join(" ", parts), "(?<=.)Caption$", ""), "(?<=[a-z])(?=[A-Z])", " ");
			// Only the first character is upper-cased and the rest keep their case, so "button
			// Add" becomes "Button Add". The length check keeps an empty result from indexing past
			// its end.
			return words.Length > 0 ? char.ToUpper(words[0]) + words.Substring(1) : words;
		}
	}
}
