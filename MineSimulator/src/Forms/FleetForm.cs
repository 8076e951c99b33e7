/*
 * Shows the simulation fleet as a grid with one row per vehicle, and edits the vehicles through
 * that grid, a property panel and a few fleet-wide settings. Each data row's UserData holds a
 * UserDataInfo that links the row to its MineVehicle and to any Button laid over its availability
 * cells. LoadData subscribes to model events, applies the shift and availability modes, and
 * rebuilds the rows with PrintVehicleInformation; machineTable_CellChanged writes cell edits back
 * to the vehicles. Selecting rows feeds VehiclePropertyControl, which gets a cached page for each
 * vehicle type. Programmatic grid writes run with EnableEvents off so they do not loop back
 * through CellChanged. Column layout and splitter width are stored through SettingsRepository.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using MineSimulator.Forms;
using MineSimulator.Vehicle_Property_controls;

using SimDataStorage;
using SyvoLia;
using SyvoLia.Baseclasses;
using SyvoLia.Core.Settings;

namespace MineSimulator.Forms
{
    /// <summary>
    /// Subscreen for Fleet-form operations
    /// </summary>
    public class FleetForm : SubScreenBase
    {
        private const bool UseMicroFaults = true;
        /// <summary>
        /// Column indexes that OwnerDrawCell, CellButton_Click and AdjustButtonsInGrid use to find
        /// the availability and micro-availability cells. They must match the column layout loaded
        /// from the resource ColumnInfo, because each button's Tag stores one of these values and
        /// the click handler dispatches on it.
        /// </summary>
        private const int AvailabilityColumnIndex = 6;
        private const int MicroAvailabilityColumnIndex = 7;
        /// <summary>
        /// Minimum width given to the right-hand split panel when the split container is wide
        /// enough to hold it next to Panel1MinSize; see FleetForm_Load and
        /// splitContainer1_Panel1_Resize.
        /// </summary>
        private const int MineWidthForProperties = 270;
        private ToolStripMenuItem toolStripMenuItemCopyVehicle;
        private ToolStripMenuItem toolStripMenuItemPasteVehicle;
        private SplitContainer splitContainer1;
        private CheckBox checkBoxIncludeMicroAvailabilities;

        /// <summary>
        /// Class to hold data in the table’s user-data
        /// </summary>
        public class UserDataInfo
        {
            /// <summary>
            /// The Vehicle
            /// </summary>
            public MineVehicle Vehicle;
            /// <summary>
            /// Button to edit the availability
            /// </summary>
            public Button AvailableButton;
            /// <summary>
            /// Button to edit the micro-availability
            /// </summary>
            public Button MicroAvailableButton;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="veh">the vehicle</param>
            public UserDataInfo(MineVehicle veh)
            {
                Vehicle = veh;
            }
        }

        /// <summary>
        /// Chooses which column group the three-argument PrintVehicleInformation rewrites for one
        /// row.
        /// </summary>
        enum PrintEnum { OperatorCost, ShiftInfo, MineArea, Availability, MicroAvailability };

        /// <summary>
        /// Set by ShowVehicleProperties when exactly one vehicle is shown. With several rows
        /// selected, selectedVehicles moves it to the front of the list, and the Panel1 paint
        /// handler draws its connector with a thicker pen.
        /// </summary>
        private MineVehicle firstSelectedVehicle = null;

        /// <summary>
        /// Delegate to open Shifts-form
        /// </summary>
        public delegate void OpenShiftsDelegate();

        /// <summary>
        /// Delegate to open OperatorCost-form
        /// </summary>
        public delegate void OpenOperatorCostsDelegate();

        /// <summary>
        /// Function to open Shifts-form
        /// </summary>
        public OpenShiftsDelegate OpenShiftsFunction = null;

        /// <summary>
        /// Function to open OperatorCost-form
        /// </summary>
        public OpenOperatorCostsDelegate OpenOperatorCostsFunction = null;

        /// <summary>
        /// Snapshot of the selection taken in BeforeRowColChange. It is cleared when the model's
        /// vehicle list changes or when no data row is current.
        /// </summary>
        private VehicleList selectedVehiclesBeforeChanged = null;
        /// <summary>
        /// Width of VehiclePropertyControl when it was first created, used to widen the group box
        /// the first time the control is placed in the panel.
        /// </summary>
        private int VehiclePropertiesWidth = 0;
        /// <summary>
        /// Grid row under the last right-click, set in machineTable_MouseUp and read by
        /// OnDuplicateVehicle.
        /// </summary>
        private int ClickedRow;
        /// <summary>
        /// Vehicle-specific property pages, one per vehicle type, created when first needed and
        /// reused whenever another vehicle of the same type is shown.
        /// </summary>
        Dictionary<MineVehicle.VehicleTypeEnum, VehiclePropertyPageBaseControl> PropertyPagesForVehicles = null;
        /// <summary>
        /// Tab that was active in the property control, so the same tab stays selected when the
        /// control is reloaded for a different selection.
        /// </summary>
        VehiclePropertyPageBaseControl.PageTypeEnum propertyPageDisplayed = VehiclePropertyPageBaseControl.PageTypeEnum.General;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonShift;
        private System.Windows.Forms.Button buttonOCost;
        private System.Windows.Forms.Button buttonMCost;
        private System.Windows.Forms.CheckBox checkBoxAvail;
        private System.Windows.Forms.CheckBox checkBoxPM;
        private System.Windows.Forms.Label labelHoursPerShift;
        private System.Windows.Forms.Label labelShiftsPerWeek;
        private C1.Win.C1Input.C1NumericEdit textBoxHoursPerShift;
        private C1.Win.C1Input.C1NumericEdit textBoxShiftsPerWeek;
        private System.Windows.Forms.Label labelVehiclesCaption;
        private Label labelVehicleOptionalCaption;
        private Label labelShiftScheduleInfoCaption;
        private Label labelOtherVehicleInfo;
        private NETFlexGrid.NETFlexGrid machineTable;
        private GroupBox groupBoxVehicleProperties;
        private Panel panelVehicleProperties;
        /// <summary>
        /// The model's simulation vehicle list. Grid rows are filled from it in list order, and
        /// several handlers assume that vehicle i sits at grid row i + 1.
        /// </summary>
        SyvoLia.Baseclasses.VehicleList Vehicles;
        MainForm.ShowScreenDelegate ShowScreen;
        VehiclePropertyControl VehiclePropertyControl;
        /// <summary>
        /// DataMap for the Shift column in advanced shift mode. It is ordered by ShiftComparer and
        /// holds NullShift followed by every defined schedule. The same instance is cleared and
        /// refilled, so the column keeps pointing at it.
        /// </summary>
        private System.Collections.Generic.SortedList<Shift, string> ShiftHashTable = null;
        /// <summary>
        /// DataMap for the OperatorCost column in advanced mode, keyed by cost GUID. Guid.Empty
        /// maps to NoneString. It is refilled in place, like ShiftHashTable.
        /// </summary>
        private System.Collections.Hashtable CostHashTable = null;
        /// <summary>
        /// Text used for the "none" entries of both maps. Init loads it from resources before the
        /// maps are built.
        /// </summary>
        private string NoneString = "";

        /// <summary>
        /// Starts as View; Init adds Edit when feature 30 is present.
        /// </summary>
        LicenseEnum License;
        /// <summary>
        /// Placeholder Shift with an empty GUID. The Shift column shows it when a vehicle has no
        /// schedule, or when its schedule no longer exists.
        /// </summary>
        Shift NullShift;
        private ExtendedPanel.ExtendedPanel panelVehicles;
        private ExtendedPanel.ExtendedPanel panelVehicleOptional;
        private ExtendedPanel.ExtendedPanel panelShiftScheduleInfo;
        private ExtendedPanel.ExtendedPanel extendedAllVehicleSettings;
        /// <summary>
        /// Current display modes. The constructor sets them first, then ChangeShiftMode and
        /// ChangeAvailabilityMode replace them with the model settings.
        /// </summary>
        bool UseEasyShifts = true;
        bool UseEasyAvailability = true;
        private Label labelGeneralVehicleAvailability;
        private C1.Win.C1Input.C1NumericEdit textBoxGeneralAvailability;
        private ContextMenuStrip contextMenuVehicleTable;
        private ToolStripMenuItem duplicateVehicleToolStripMenuItem;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Constructor
        /// </summary>
        public FleetForm()
        {
            // Builds only the controls. No model data is attached, so Init and LoadData do not run
            // on this path.
            InitializeComponent();
            return;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="modelData">database handler object</param>
        /// <param name="useEasyShift">if the easy shift scheduling should be used</param>
        /// <param name="useEasyAvailability">if the easy availability mechanism should be used</param>
        /// <param name="showScreen">delegate to the method that activates a MainFrom form</param>
        public FleetForm(SyvoLia.Baseclasses.ModelDataHolder modelData, bool useEasyShift, bool useEasyAvailability, MainForm.ShowScreenDelegate showScreen)
            : base(SubScreenBase.FormTypeEnum.Fleet)
        {
            // Controls must exist before any of the fields below are used by Init or LoadData.
            this.InitializeComponent();
            this.helpUrl = "fleet.htm";
            this.mode = SubScreenBase.SubScreenModeEnum.TabPage;
            // ModelData and UseEasyShifts are set before Init because InitCurrency, called from
            // Init, reads ModelData.Settings.Currency when easy shifts are on.
            this.ModelData = modelData;

            this.UseEasyShifts = useEasyShift;
            this.UseEasyAvailability = useEasyAvailability;
            this.ShowScreen = showScreen;
            // Init runs with events off and sets NoneString before it builds the shift and cost
            // maps that LoadData's mode switches attach to the columns.
            Init();

            // Fills the grid. Because ModelData is already set here, LoadData first detaches
            // handlers that were never attached on this path.
            this.LoadData(modelData);
            return;
        }

        /// <summary>
        /// Release resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void Init()
        {
            // Keeps header and cell writes during setup from reaching machineTable_CellChanged.
            base.EnableEvents = false;
            this.formName = MineSim.FleetForm_MainCaption_Text;

            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelVehicles.BackColor = DataStorage.Instance.FrameBackgroundColor;
            this.groupBoxVehicleProperties.BackColor = DataStorage.Instance.FrameBackgroundColor;

            // In view-only mode the add and remove buttons are hidden. machineTable_MouseUp also
            // suppresses the context menu in this mode.
            if (CodeSupport.CodeUtil.HasFeature(CodeSupport.Feature.FeatureEnum.VIEW_ONLY))
            {
                buttonAdd.Visible = buttonRemove.Visible = false;
            }

            // License starts as View, and Edit is OR-ed in below only when feature 30 is present.
            License = LicenseEnum.View;
            if (CodeSupport.CodeUtil.HasFeature(30))
            {
                License |= LicenseEnum.Edit;
            }

            // Must come before CreateShiftHashTable and CreateCostComboString, which both read
            // NoneString. Without it the none entries would show an empty string, and NullShift
            // would be named just "<>".
            NoneString = MineSim.General_NoneWord;

            machineTable.Rows[0].Height = 30;

            // The header caption depends on the availability mode. ChangeAvailabilityMode sets it
            // again later from the model settings.
            if (UseEasyAvailability)
            {
                machineTable[0, "Availability"] = MineSim.FleetForm_Machinetable_EasyAvailability_Text;
            }
            else
            {
                machineTable[0, "Availability"] = MineSim.FleetForm_Machinetable_Availability_Text;
            }

            // Builds the shift and cost maps now so they exist when ChangeShiftMode assigns them
            // as column DataMaps during LoadData.
            CreateShiftHashTable();

            CreateCostComboString();

            machineTable.OnRowColChanged(0);

            this.labelShiftScheduleInfoCaption.Text = MineSim.FleetForm_GroupBoxShiftInfo_Text;
            this.labelHoursPerShift.Text = MineSim.FleetForm_LabelHoursPerShift_Text;
            this.labelShiftsPerWeek.Text = MineSim.FleetForm_LabelShiftsPerWeek_Text;

            this.toolTip.SetToolTip(this.buttonAdd, MineSim.FleetForm_buttonAdd_Tooltip_Text);
            this.toolTip.SetToolTip(this.buttonRemove, MineSim.FleetForm_buttonRemove_Tooltip_Text);

            this.toolTip.SetToolTip(this.buttonMCost, MineSim.FleetForm_buttonMCost_Tooltip_Text);
            this.toolTip.SetToolTip(this.buttonOCost, MineSim.FleetForm_buttonOCost_Tooltip_Text);
            this.toolTip.SetToolTip(this.buttonShift, MineSim.FleetForm_buttonShift_Tooltip_Text);

            this.toolTip.SetToolTip(this.checkBoxAvail, MineSim.FleetForm_checkBoxAvail_Tooltip_Text);
            this.toolTip.SetToolTip(this.checkBoxPM, MineSim.FleetForm_checkBoxPM_Tooltip_Text);

            this.toolTip.SetToolTip(this.textBoxShiftsPerWeek, MineSim.FleetForm_textBoxShiftsPerWeek_Tooltip_Text);
            this.toolTip.SetToolTip(this.textBoxHoursPerShift, MineSim.FleetForm_textBoxHoursPerShift_Tooltip_Text);

            // Enables header tooltips for columns; ChangeShiftMode sets the Shift column's tooltip
            // text.
            this.machineTable.AllowToolTip = AllowDraggingEnum.Columns;


            labelVehicleOptionalCaption.Text = MineSim.FleetForm_labelOptions_Text;

            textBoxGeneralAvailability.Text = MineSim.FleetForm_textBoxGeneralAvailability_Tooltip_Text;

            // Puts the currency into the OperatorCost header when easy shift scheduling is on.
            InitCurrency();


            // Scrolled is subscribed in code; MachineTable_Scrolled moves the overlay buttons with
            // the rows.
            machineTable.Scrolled += MachineTable_Scrolled;

            base.EnableEvents = true;
        }

        /// <summary>
        /// Only easy shift mode shows a per-row operator cost amount, so only that header carries
        /// the currency. In advanced mode ChangeShiftMode writes a plain caption. This runs from
        /// Init and again on every currency change event.
        /// </summary>
        void InitCurrency()
        {
            if (!this.UseEasyShifts)
            {
                return;
            }

            machineTable[0, "OperatorCost"] =
                String.Format(MineSim.FleetForm_Machinetable_OperatorCost_Easy_Text, ModelData.Settings.Currency);
        }

        /// <summary>
        /// Fill the form with data from the database-module
        /// </summary>
        /// <param name="modelData">database handler object</param>
        public override void LoadData(SyvoLia.Baseclasses.ModelDataHolder modelData)
        {
            // Handlers are detached before the base call and attached again after it. That keeps a
            // single subscription per handler when LoadData runs again from
            // DBEvents_SimVehiclesChangedEvent.
            if (ModelData != null)
            {
                UnSubscribeEvents();
            }

            base.LoadData(modelData);
            SubscribeEvents();

            // Everything below writes cells and checkboxes programmatically, so CellChanged must
            // not treat those writes as user edits.
            base.EnableEvents = false;

            // Assigned before the mode switches and FillVehicles, which read it.
            Vehicles = modelData.Vehicles;

            // The mode switches reset column DataMaps, DataTypes and captions. Their row loops
            // refresh the rows still in the grid, which FillVehicles then rebuilds from the list.
            ChangeAvailabilityMode(ModelData.Settings.UseEasyAvailability);
            ChangeShiftMode(ModelData.Settings.UseEasyShiftScheduling);

            FillVehicles();


            // Hours per shift and shifts per week belong only to the easy shift mode; in advanced
            // mode these boxes are hidden.
            if (UseEasyShifts)
            {
                textBoxHoursPerShift.Value = Vehicles.HoursPerShift;
                textBoxShiftsPerWeek.Value = Vehicles.ShiftsPerWeek;
            }

            // Setting Checked raises the CheckedChanged handlers. They write the same values back
            // to Vehicles and refresh the availability column.
            checkBoxAvail.Checked = Vehicles.AvailabilityEnabled;
            checkBoxIncludeMicroAvailabilities.Checked = Vehicles.MicroAvailabilityEnabled;
            checkBoxPM.Checked = Vehicles.PMEnabled;

            SortGrid();

            textBoxGeneralAvailability.Value = Vehicles.GeneralAvailability;

            // Runs after the checkboxes are set, because it enables cells and buttons from
            // Vehicles.AvailabilityEnabled and MicroAvailabilityEnabled.
            SetAvailabilityColumn();

            base.EnableEvents = true;

            // Cleared last, so changes flagged while the form was being filled do not count as
            // user edits.
            base.dirty = false;
        }

        /// <summary>
        /// Save all data held on the form to the database-module
        /// </summary>
        public override void SaveData()
        {
            base.SaveData();

            // All vehicle properties
            if (this.selectedVehicles != null)
            {
                string verifyString = "";
                // Moving focus to a grid-side button takes it off whatever editor in the property
                // panel had it, so that editor's Leave handling runs before Verify reads the
                // values.
                buttonAdd.Focus();
                if (VehiclePropertyControl != null)
                {
                    // If the property pages fail verification, the message is shown, dirty stays
                    // set and nothing is saved. The user then has to correct the values.
                    if (!this.VehiclePropertyControl.Verify(out verifyString))
                    {
                        MessageBox.Show(verifyString, "Vehicle properties", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.dirty = true;
                        return;
                    }
                    else
                    {
                        this.VehiclePropertyControl.SaveData();
                    }
                }
            }
        }

        /// <summary>
        /// Clean up
        /// </summary>
        public override void OnFormClosing()
        {
            // ModelDataHolder's list-changed events are static, so they hold references to this
            // form's handlers until the handlers are removed here.
            base.OnFormClosing();
            UnSubscribeEvents();
        }

        private void SubscribeEvents()
        {
            // The first three events are static on ModelDataHolder and shared by all holders; the
            // rest belong to the current ModelData instance.
            SyvoLia.Baseclasses.ModelDataHolder.ShiftScheduleListChangedEvent += ShiftScheduleListChangedEvent;
            SyvoLia.Baseclasses.ModelDataHolder.OperatorCostListChangedEvent += DataStorage_OperatorCostListChangedEvent;
            SyvoLia.Baseclasses.ModelDataHolder.FaceProfileListChangedEvent += ModelDataHolder_FaceProfileListChangedEvent;
            ModelData.VehiclesChangedEvent += DBEvents_SimVehiclesChangedEvent;
            ModelData.ShiftScheduleModeEvent += GlobalSettings_ShiftScheduleModeEvent;
            ModelData.AvailabilityModeEvent += GlobalSettings_AvailabilityModeEvent;
            ModelData.AfterUnitSystemChangedEvent += GlobalSettings_AfterUnitSystemChangedEvent;
            ModelData.WorkTimeTypeChangedEvent += GlobalSettings_WorkTimeTypeChangedEvent;
            ModelData.CurrencyChangedEvent += GlobalSettings_CurrencyChangedEvent;
        }

        /// <summary>
        /// Must detach from the same ModelData instance that SubscribeEvents attached to; LoadData
        /// calls this before base.LoadData for that reason.
        /// </summary>
        private void UnSubscribeEvents()
        {
            SyvoLia.Baseclasses.ModelDataHolder.ShiftScheduleListChangedEvent -= ShiftScheduleListChangedEvent;
            SyvoLia.Baseclasses.ModelDataHolder.OperatorCostListChangedEvent -= DataStorage_OperatorCostListChangedEvent;
            SyvoLia.Baseclasses.ModelDataHolder.FaceProfileListChangedEvent -= ModelDataHolder_FaceProfileListChangedEvent;
            ModelData.VehiclesChangedEvent -= DBEvents_SimVehiclesChangedEvent;
            ModelData.ShiftScheduleModeEvent -= GlobalSettings_ShiftScheduleModeEvent;
            ModelData.AvailabilityModeEvent -= GlobalSettings_AvailabilityModeEvent;
            ModelData.AfterUnitSystemChangedEvent -= GlobalSettings_AfterUnitSystemChangedEvent;
            ModelData.WorkTimeTypeChangedEvent -= GlobalSettings_WorkTimeTypeChangedEvent;
            ModelData.CurrencyChangedEvent -= GlobalSettings_CurrencyChangedEvent;
        }

        /// <summary>
        /// Selects exactly the data rows whose vehicle is in vehList and clears selection on every
        /// other row. It starts at Rows.Fixed to skip the header, and every data row needs a
        /// UserDataInfo, or the cast result is null and the loop throws.
        /// </summary>
        private void SetSelection(VehicleList vehList)
        {
            UserDataInfo udi = null;

            for (int i = machineTable.Rows.Fixed; i < machineTable.Rows.Count; i++)
            {
                udi = (UserDataInfo)machineTable.Rows[i].UserData;
                if (vehList.Contains(udi.Vehicle))
                {
                    machineTable.Rows[i].Selected = true;
                }
                else
                {
                    machineTable.Rows[i].Selected = false;
                }
            }
            return;
        }

        /// <summary>
        /// Adds a copy of veh to the fleet and the grid under a unique numbered name. The copy gets
        /// a new identifier, DBID 0 and the model's work time distribution type. When cloneVehicle
        /// is true, a trailing "-number" is first stripped from the source name, so duplicating
        /// "Truck-3" numbers from "Truck" rather than producing "Truck-3-1".
        /// </summary>
        private void AddVehicle(MineVehicle veh, bool cloneVehicle)
        {
            // The entry state is kept only to decide whether the list's general availability is
            // copied onto the new vehicle. Events are switched back on unconditionally at the end.
            bool eventsWereEnabled = EnableEvents;
            base.EnableEvents = false;

            int i;
            int j = 0;

            // The list receives the object returned by Clone, not the defined vehicle or clipboard
            // item that was passed in.
            veh = veh.Clone();
            veh.GenerateNewUniqueIdentifier();
            veh.DBID = 0;
            veh.ActivityTimeType = (DistributionInfo.DistributionEnum)ModelData.Settings.WorkTimeDistributionType;
            int hyphenIndex;
            
            if (cloneVehicle)
            {
                // Only a suffix that parses as an int is removed. "Truck-A" keeps its name, and
                // "Truck-12" becomes "Truck".
                hyphenIndex = veh.Name.LastIndexOf('-');
                if (hyphenIndex >= 0)
                {
                    string ending = veh.Name.Substring(hyphenIndex + 1);
                    int n = 0;
                    if (int.TryParse(ending, out n))
                    {
                        veh.Name = veh.Name.Substring(0, hyphenIndex);
                    }
                }
            }

            // Finds the highest number already used after "name-". For example, if the list holds
            // "Truck", "Truck-1" and "Truck-3", j ends at 3 and the new name is "Truck-4". Names
            // that start with the base but have a non-numeric tail, such as "Trucker", make
            // Convert throw, and the empty catch skips them.
            for (j = 0, i = 0; i < Vehicles.Count; i++)
            {
                hyphenIndex = Vehicles[i].Name.IndexOf(veh.Name);
                if ((hyphenIndex == 0) && (Vehicles[i].Name.Length > veh.Name.Length))
                {
                    try
                    {
                        hyphenIndex = Convert.ToInt32(Vehicles[i].Name.Substring(veh.Name.Length + 1, Vehicles[i].Name.Length - veh.Name.Length - 1));
                        if (hyphenIndex > j)
                        {
                            j = hyphenIndex;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // With no numbered match j is still 0, so the first copy is named "name-1".
            j++;  // the new number
            veh.Name = veh.Name + "-" + j.ToString();

            // Update tho vehicles face-profiles
            veh.FaceProfileListChange(ModelDataHolder.DefinedFaceProfiles);
            // A null active list means every defined profile is active.
            veh.ChangeActiveFaceProfiles(ModelData.ActiveFaceProfiles ?? ModelDataHolder.DefinedFaceProfiles);

            // The vehicle is in the list before the row is printed. PrintVehicleInformation reads
            // MechanicalAvailability, which is therefore guaranteed non-null just below.
            Vehicles.Add(veh);

            if (veh.MechanicalAvailability == null)
            {
                veh.MechanicalAvailability = new Availability();
            }

            if (eventsWereEnabled)
            {
                veh.GeneralAvailability = Vehicles.GeneralAvailability;
            }

            // Row -1 makes PrintVehicleInformation append a new grid row for this vehicle.
            PrintVehicleInformation(veh, -1);

            SortGrid();
            // When nothing is selected, row 1 becomes current, which lets the selection handlers
            // show a vehicle.
            if (this.selectedVehicles == null)
            {
                machineTable.Row = 1;
            }
            SetAvailabilityColumn();

            dirty = true;
            base.EnableEvents = true;

            // Listeners are told about the vehicle only after it is in both the list and the grid.
            ModelData.TriggerVehicleAddedEvent(veh);
        }

        /// <summary>
        /// Writes one vehicle into a grid row; a negative row appends a new one first. An existing
        /// UserDataInfo is reused, so the row keeps its overlay buttons. The Active checkbox in
        /// column 1, the type caption and the name are written here, and each column group is
        /// written by the three-argument overload. It leaves EnableEvents true on return, whatever
        /// it was on entry.
        /// </summary>
        private void PrintVehicleInformation(MineVehicle veh, int row)
        {
            base.EnableEvents = false;
            if (row < 0)
            {
                machineTable.Rows.Add();
                row = machineTable.Rows.Count - 1;
            }

            // UserData is null on a newly added row, and set on rows being reprinted.
            UserDataInfo udi = (UserDataInfo)machineTable.Rows[row].UserData;

            if (udi == null)
            {
                machineTable.Rows[row].UserData = new UserDataInfo(veh);
            }
            else
            {
                udi.Vehicle = veh;
            }

            CellRange checkBoxCellRange = machineTable.GetCellRange(row, 1);

            if (veh.IsActive)
            {
                checkBoxCellRange.Checkbox = CheckEnum.Checked;
            }
            else
            {
                checkBoxCellRange.Checkbox = CheckEnum.Unchecked;
            }

            // The caption is the type name plus the matching defined vehicle's name, for example
            // "Truck (Big hauler)". If no defined vehicle has this TypeGUID, "Not found" is shown
            // in the brackets.
            MineVehicle matchingDefinedVehicle = ModelDataHolder.DefinedVehicles.FindVehicleWithTypeGuid(veh.TypeGUID);
            machineTable[row, "Type"] = MineVehicle.GetTypeName(veh.Type) + " (" +
                                        (matchingDefinedVehicle == null ? "Not found" : matchingDefinedVehicle.Name) + ")";
            machineTable[row, "VehicleName"] = veh.Name;

            PrintVehicleInformation(veh, row, PrintEnum.MineArea);
            PrintVehicleInformation(veh, row, PrintEnum.ShiftInfo);

            PrintVehicleInformation(veh, row, PrintEnum.OperatorCost);
            PrintVehicleInformation(veh, row, PrintEnum.Availability);
            PrintVehicleInformation(veh, row, PrintEnum.MicroAvailability);
            base.EnableEvents = true;
            return;
        }

        /// <summary>
        /// Refreshes a single column group for a row. In advanced modes, a GUID that no longer
        /// matches a defined cost or shift schedule is reset to Guid.Empty on the vehicle and marks
        /// the form dirty. The grid then shows the "none" entry instead of a dangling reference.
        /// </summary>
        private void PrintVehicleInformation(MineVehicle veh, int row, PrintEnum what)
        {
            switch (what)
            {
                case PrintEnum.OperatorCost:
                    // Easy mode stores a plain integer amount per vehicle; advanced mode stores a
                    // GUID that the column's CostHashTable DataMap turns into a name.
                    if (UseEasyShifts)
                    {
                        this.machineTable[row, "OperatorCost"] = veh.OperatorCostEasy;
                        return;
                    }
                    OperatorCost matchingOperatorCost;

                    if (veh.OperatorCostGUID.Equals(Guid.Empty))
                    {
                        this.machineTable[row, "OperatorCost"] = Guid.Empty;
                        break;
                    }
                    matchingOperatorCost = ModelDataHolder.DefinedOperatorCosts.FindOperatorCost(veh.OperatorCostGUID);
                    if (matchingOperatorCost == null)
                    {
                        veh.OperatorCostGUID = Guid.Empty;
                        this.machineTable[row, "OperatorCost"] = Guid.Empty;
                        dirty = true;
                        break;
                    }
                    this.machineTable[row, "OperatorCost"] = veh.OperatorCostGUID;
                    break;
                case PrintEnum.ShiftInfo:
                    // Column 4 gets the "Resource" style when the vehicle has resource pools, and
                    // the default style otherwise.
                    CellRange range = this.machineTable.GetCellRange(row, 4);

                    if ((veh.ResourcePools!=null) && (veh.ResourcePools.Count > 0))
                    {
                        range.Style = machineTable.Styles["Resource"];
                    }
                    else
                    {
                        range.Style = null;
                    }

                    if (this.UseEasyShifts)
                    {
                        // In easy mode the cell holds the utilization as text, which
                        // machineTable_CellChanged parses back into an int.
                        this.machineTable[row, "Shift"] = veh.ShiftUtilization.ToString();
                        break;
                    }

                    if (veh.ShiftScheduleGUID.Equals(System.Guid.Empty))
                    {
                        // In advanced mode the cell value must be a Shift object, because
                        // ShiftHashTable is keyed by Shift; NullShift stands for "no schedule".
                        this.machineTable[row, "Shift"] = NullShift;
                        break;
                    }
                    Shift matchingShift = ModelDataHolder.DefinedShiftSchedules.FindShift(veh.ShiftScheduleGUID);
                    if (matchingShift == null)
                    {
                        this.machineTable[row, "Shift"] = NullShift;
                        veh.ShiftScheduleGUID = Guid.Empty;
                        dirty = true;
                        break;
                    }
                    this.machineTable[row, "Shift"] = matchingShift;
                    break;
                case PrintEnum.MineArea:
                    string areaString = DataStorage.BuildAreaString(veh.AllowedMineAreas);
                    if (areaString == null)
                    {
                        // If the list of elements is an empty array, the displayed string will be null
                        this.machineTable[row, "MinePart"] = MineSim.General_AllWord_Text;
                        break;
                    }
                    this.machineTable[row, "MinePart"] = areaString;
                    break;

                case PrintEnum.Availability:
                    // Easy mode shows the EasyAvailability number as text. Advanced mode keeps no
                    // cell text and only recolors the overlay button, which OwnerDrawCell creates
                    // when the cell paints.
                    if (UseEasyAvailability)
                    {
                        machineTable[row, "Availability"] = veh.MechanicalAvailability.EasyAvailability.ToString();
                    }
                    else
                    {
                        UserDataInfo udi = (UserDataInfo)machineTable.Rows[row].UserData;
                        if (udi.AvailableButton != null)
                        {
                            SetButtonColors(row, udi);
                        }
                    }
                    break;
                case PrintEnum.MicroAvailability:
                    UserDataInfo microUdi = (UserDataInfo)machineTable.Rows[row].UserData;
                    if (microUdi.MicroAvailableButton != null)
                    {
                        SetButtonColors(row, microUdi);
                    }
                    break;
                default:
                    break;

            }

            return;
        }

        private void SortGrid()
        {
        }

        /// <summary>
        /// Switches the Shift and OperatorCost columns between easy mode (int cells, no DataMap)
        /// and advanced mode (Shift and Guid cells mapped through ShiftHashTable and
        /// CostHashTable). It then reprints every row so the cell values match the new DataType,
        /// and shows either the shift schedule button or the hours and shifts boxes.
        /// </summary>
        private void ChangeShiftMode(bool UseEasyShiftScheduling)
        {
            this.UseEasyShifts = UseEasyShiftScheduling;

            if (!UseEasyShifts)
            {
                machineTable[0, "Shift"] = MineSim.FleetForm_Machinetable_ShiftAdvanced_Text;
                machineTable.Cols["Shift"].DataMap = ShiftHashTable;
                machineTable.Cols["Shift"].DataType = typeof(Shift);

                machineTable.Cols["OperatorCost"].DataMap = CostHashTable;
                machineTable.Cols["OperatorCost"].DataType = typeof(System.Guid);
                machineTable[0, "OperatorCost"] = MineSim.FleetForm_Machinetable_OperatorCost_Text;

                // Tooltip for each Column-header is set before the grid is populated
                machineTable.SetTooltip(MineSim.FleetForm_MachineTable_Shift_Tooltip_Text,
                                        machineTable.Cols["Shift"].SafeIndex,
                                        false);

            }
            else
            {
                // use easy input screens
                machineTable[0, "Shift"] = MineSim.FleetForm_MachineTable_ShiftEasy_Text;

                machineTable.Cols["Shift"].DataMap = null;
                machineTable.Cols["Shift"].DataType = typeof(int);

                machineTable.Cols["OperatorCost"].DataMap = null;
                machineTable.Cols["OperatorCost"].DataType = typeof(int);
                machineTable[0, "OperatorCost"] = String.Format(MineSim.FleetForm_Machinetable_OperatorCost_Easy_Text,
                    ModelData.Settings.Currency);

                // Tooltip for each Column-header is set before the grid is populated
                machineTable.SetTooltip(MineSim.FleetForm_MachineTable_ShiftUtilization_Tooltip_Text,
                                        machineTable.Cols["Shift"].SafeIndex,
                                        false);
            }

            UserDataInfo udi = null;

            // Starts at 1 and so assumes a single fixed header row.
            for (int i = 1; i < machineTable.Rows.Count; i++)
            {
                udi = (UserDataInfo)machineTable.Rows[i].UserData;
                PrintVehicleInformation(udi.Vehicle, i);
            }

            buttonShift.Visible = !UseEasyShiftScheduling;
            labelHoursPerShift.Visible = UseEasyShiftScheduling;
            labelShiftsPerWeek.Visible = UseEasyShiftScheduling;
            textBoxHoursPerShift.Visible = UseEasyShiftScheduling;
            textBoxShiftsPerWeek.Visible = UseEasyShiftScheduling;
        }

        /// <summary>
        /// In easy mode each row's availability button is taken off the grid and forgotten, so
        /// OwnerDrawCell cannot reuse it. Switching to advanced creates no buttons here; they
        /// appear as the cells are painted. Micro-availability buttons are left alone in both
        /// modes.
        /// </summary>
        private void ChangeAvailabilityMode(bool useEasyAvailability)
        {
            this.UseEasyAvailability = useEasyAvailability;

            if (!this.UseEasyAvailability)
            {
                machineTable[0, "Availability"] = MineSim.FleetForm_Machinetable_Availability_Text;
            }
            else
            {
                machineTable[0, "Availability"] = MineSim.FleetForm_Machinetable_EasyAvailability_Text;
            }

            UserDataInfo udi = null;

            for (int i = 1; i < machineTable.Rows.Count; i++)
            {
                udi = (UserDataInfo)machineTable.Rows[i].UserData;
                if (UseEasyAvailability)
                {
                    machineTable.Controls.Remove(udi.AvailableButton);
                    udi.AvailableButton = null;
                }
                PrintVehicleInformation(udi.Vehicle, i);
            }
        }

        /// <summary>
        /// Removes the vehicle's row, its overlay buttons and the vehicle itself. A row index of 0
        /// means no row was found, because row 0 is the header. The vehicle is removed from the
        /// list and the removal event is raised even when no row matched.
        /// </summary>
        private void RemoveMachine(MineVehicle veh)
        {
            int n = 0;
            for (int i = 1; i < machineTable.Rows.Count; i++)
            {
                if (((UserDataInfo)machineTable.Rows[i].UserData).Vehicle == veh)
                {
                    n = i;
                    break;
                }
            }

            if (n != 0)
            {
                UserDataInfo removedUdi = (UserDataInfo)machineTable.Rows[n].UserData;
                if (removedUdi.AvailableButton != null)
                {
                    machineTable.Controls.Remove(removedUdi.AvailableButton);
                }
                if (removedUdi.MicroAvailableButton != null)
                {
                    machineTable.Controls.Remove(removedUdi.MicroAvailableButton);
                }
                machineTable.Rows.Remove(n);
            }
            Vehicles.Remove(veh);

            ModelData.TriggerVehicleRemovedEvent(veh);

            DataStorage.Instance.RefreshSimStat();

            dirty = true;
        }

        /// <summary>
        /// Returns the data row holding veh by reference, or -1. A row whose UserData is missing
        /// throws inside the loop, and the catch turns that into -1.
        /// </summary>
        private int FindRow(MineVehicle veh)
        {
            UserDataInfo udi = null;

            try
            {
                for (int i = 1; i < machineTable.Rows.Count; i++)
                {
                    udi = (UserDataInfo)machineTable.Rows[i].UserData;
                    if (udi.Vehicle == veh)
                    {
                        return i;
                    }
                }
            }
            catch
            {
            }
            return -1;
        }

        /// <summary>
        /// Rebuilds every data row from Vehicles. The old overlay buttons are removed from the
        /// grid's Controls first, because dropping the rows alone would leave them on the grid.
        /// </summary>
        private void FillVehicles()
        {
            machineTable.SuspendLayout();

            // Remove any buttons
            UserDataInfo udi = null;

            for (int i = machineTable.Rows.Fixed; i < machineTable.Rows.Count; i++)
            {
                udi = (UserDataInfo)machineTable.Rows[i].UserData;
                if (udi.AvailableButton != null)
                {
                    machineTable.Controls.Remove(udi.AvailableButton);
                }
                if (udi.MicroAvailableButton != null)
                {
                    machineTable.Controls.Remove(udi.MicroAvailableButton);
                }
            }

            // Leaves only the header row.
            machineTable.Rows.Count = 1;
            if (Vehicles != null)
            {
                foreach (MineVehicle veh in Vehicles)
                {
                    PrintVehicleInformation(veh, -1);
                }
                SortGrid();
            }

            if (machineTable.Rows.Count > 1)
            {
                // If row 1 was already current, moving to 0 first makes the assignment to 1 a real
                // row change.
                if (machineTable.Row == 1)
                {
                    machineTable.Row = 0;
                }
                machineTable.Row = 1;
            }
            machineTable.ResumeLayout();
            return;
        }

        /// <summary>
        /// Shows the property pages for the given vehicles. The control and its common pages are
        /// built once, and a fifth page is added only when feature 30 is present. For a single
        /// vehicle, the type-specific page is swapped in at index 0 from the cache. With several
        /// vehicles, the page from the last single selection stays, and the list order (first
        /// selected vehicle first) decides which vehicle's values are shown.
        /// </summary>
        private void ShowVehicleProperties(VehicleList vehList, bool forceRepaint)
        {
            if (vehList.Count == 1)
            {
                this.firstSelectedVehicle = vehList[0];
            }

            // The current tab is saved before pages are removed or inserted, and restored after
            // the swap.
            if (VehiclePropertyControl != null)
            {
                this.propertyPageDisplayed = VehiclePropertyControl.SelectedTabType;
            }

            if (VehiclePropertyControl == null)
            {
                List<VehiclePropertyPageBaseControl> pageList = new List<VehiclePropertyPageBaseControl>(5);
                VehiclePropertyControl = new VehiclePropertyControl(ModelData);

                VehicleGeneralPropertyControl generalPageControl = new VehicleGeneralPropertyControl("General");
                pageList.Add(generalPageControl);

                VehicleActivityTimesPropertyControl timePageControl =
                    new VehicleActivityTimesPropertyControl("Times");
                pageList.Add(timePageControl);

                VehicleAdvancedPropertyControl advancedPageControl = new VehicleAdvancedPropertyControl("Advanced");
                pageList.Add(advancedPageControl);

                VehicleSpecialPropertyControl onDemandPageControl = new VehicleSpecialPropertyControl("Special");
                pageList.Add(onDemandPageControl);

                if (CodeSupport.CodeUtil.HasFeature(30))
                {
                    VehicleActivityTimesProductionPropertyControl timePageProductionControl =
                        new VehicleActivityTimesProductionPropertyControl("Times (prod.)");
                    pageList.Add(timePageProductionControl);
                }

                VehiclePropertyControl.AddPages(pageList);

                VehiclePropertyControl.Dock = DockStyle.Fill;
                this.VehiclePropertiesWidth = VehiclePropertyControl.Width;
            }

            // Should we reload the machine-specific page?
            if (vehList.Count == 1)
            {
                VehiclePropertyPageBaseControl machineSpecificPage = null;
                if (PropertyPagesForVehicles == null)
                {
                    PropertyPagesForVehicles = new Dictionary<MineVehicle.VehicleTypeEnum,
                        VehiclePropertyPageBaseControl>();
                }
                if (PropertyPagesForVehicles.ContainsKey(firstSelectedVehicle.Type))
                {
                    machineSpecificPage = PropertyPagesForVehicles[firstSelectedVehicle.Type];
                }
                else
                {
                    // Types without a case here get no specific page. The old specific page is
                    // still removed below, so only the common pages remain.
                    switch (firstSelectedVehicle.Type)
                    {
                        case (MineVehicle.VehicleTypeEnum.Drillrig):
                            machineSpecificPage = new DrillrigPropertyControl("Drill");
                            break;
                        case (MineVehicle.VehicleTypeEnum.Truck):
                            machineSpecificPage = new TruckPropertyControl("Truck");
                            break;
                        case (MineVehicle.VehicleTypeEnum.Loader):
                            machineSpecificPage = new LoaderPropertyControl("Loader");
                            break;
                        case (MineVehicle.VehicleTypeEnum.Loader4Blast):
                            machineSpecificPage = new ChargerPropertyControl("Charger");
                            break;
                        case (MineVehicle.VehicleTypeEnum.Concrete):
                            machineSpecificPage = new ConcretePropertyControl("Concreter");
                            break;

                        case (MineVehicle.VehicleTypeEnum.BoltDriller):
                            machineSpecificPage = new BoltPropertyControl("Bolt");
                            break;
                        case (MineVehicle.VehicleTypeEnum.WaterVehicle):
                            machineSpecificPage = new WaterVehiclePropertyControl("Water");
                            break;
                        case (MineVehicle.VehicleTypeEnum.ContinuousMiner):
                            machineSpecificPage = new ContinuousMinerPropertyControl("CM");
                            break;
                    }
                    if (machineSpecificPage != null)
                    {
                        PropertyPagesForVehicles.Add(firstSelectedVehicle.Type, machineSpecificPage);
                    }
                }

                // Removing first keeps at most one vehicle-specific page in the control.
                VehiclePropertyControl.RemovePage(VehiclePropertyPageBaseControl.PageTypeEnum.VehicleSpecific);

                if (machineSpecificPage != null)
                {
                    VehiclePropertyControl.InsertPage(0, machineSpecificPage);
                }
            }
            VehiclePropertyControl.SelectedTabType = this.propertyPageDisplayed;

            // The control receives a List<MineVehicle> copied from the VehicleList.
            VehiclePropertyControl.LoadData(System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<MineVehicle>(vehList)));

            // The control is added only when the panel is empty. That happens the first time, and
            // again after machineTable_SelChange removed it because no data row was current. The
            // group box is widened leftward so its right edge stays put; for example, a right edge
            // at 600 and a control 250 wide give left 326 and width 274.
            if (this.panelVehicleProperties.Controls.Count == 0)
            {
                this.groupBoxVehicleProperties.Location = new Point(
                    this.groupBoxVehicleProperties.Right - this.VehiclePropertiesWidth - 24,
                    this.groupBoxVehicleProperties.Top);
                this.groupBoxVehicleProperties.Width = this.VehiclePropertiesWidth + 24;
                this.panelVehicleProperties.Controls.Add(VehiclePropertyControl);
            }
            groupBoxVehicleProperties.Text = String.Format("Properties");
        }

        /// <summary>
        /// Opens the PM schedule editor for the current row's vehicle. The schedule is replaced
        /// only on OK with changes, and the return value tells whether it was.
        /// </summary>
        private bool ShowPMDialog()
        {
            MineVehicle veh = ((UserDataInfo)machineTable.Rows[machineTable.Row].UserData).Vehicle;
            PMScheduleForm PMf = new PMScheduleForm(veh.PMscheduleData, ModelData.Settings);

            if (PMf.ShowDialog(this) == DialogResult.OK)
            {
                if (PMf.Dirty)
                {
                    veh.PMscheduleData = PMf.PMSchedule;
                }
                return PMf.Dirty;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Refills CostHashTable in place, because the OperatorCost column may already hold this
        /// instance as its DataMap. Hashtable.Add throws on a repeated key, so two defined costs
        /// with the same GUID, or one with Guid.Empty, would abort the rebuild.
        /// </summary>
        private void CreateCostComboString()
        {
            if (CostHashTable == null)
            {
                CostHashTable = new System.Collections.Hashtable();
            }
            else
            {
                CostHashTable.Clear();
            }

            CostHashTable.Add(System.Guid.Empty, NoneString);

            for (int i = 0; i < ModelDataHolder.DefinedOperatorCosts.Count; i++)
            {
                CostHashTable.Add(ModelDataHolder.DefinedOperatorCosts[i].GUID, ModelDataHolder.DefinedOperatorCosts[i].Name);
            }

        }

        /// <summary>
        /// Refills ShiftHashTable in place for the same reason as the cost map. NullShift is
        /// recreated with an empty GUID and the name NoneString in angle brackets, and goes in
        /// first. SortedList.Add throws if a defined shift compares equal to an entry already
        /// there, meaning the same name and the same GUID.
        /// </summary>
        private void CreateShiftHashTable()
        {
            if (ShiftHashTable == null)
            {
                ShiftHashTable = new System.Collections.Generic.SortedList<Shift, string>(new MineSimulator.Forms.FleetForm.ShiftComparer());
            }
            else
            {
                ShiftHashTable.Clear();
            }

            NullShift = new Shift(ShiftTypeEnum.NotDefinedShift, System.Guid.Empty);
            NullShift.SetGuid(System.Guid.Empty);
            NullShift.Name = "<" + NoneString + ">";

            ShiftHashTable.Add(NullShift, NullShift.Name);

            if (ModelDataHolder.DefinedShiftSchedules != null)
            {
                for (int i = 0; i < ModelDataHolder.DefinedShiftSchedules.Count; i++)
                {
                    ShiftHashTable.Add(((Shift)ModelDataHolder.DefinedShiftSchedules[i]), ((Shift)ModelDataHolder.DefinedShiftSchedules[i]).Name);
                }
            }
        }

        /// <summary>
        /// Easy mode: the availability column is editable only while availabilities are enabled,
        /// and shows the "Frozen" style otherwise. The style is set only when data rows exist,
        /// since the range would otherwise run from Rows.Fixed down to the header row. Advanced
        /// mode: the overlay buttons are enabled from the same flag instead. In both modes, micro
        /// buttons follow MicroAvailabilityEnabled.
        /// </summary>
        private void SetAvailabilityColumn()
        {
            if (this.UseEasyAvailability)
            {
                int fCol = machineTable.Cols["Availability"].SafeIndex;
                CellRange range = machineTable.GetCellRange(machineTable.Rows.Fixed, fCol,
                                                            machineTable.Rows.Count - 1, fCol);

                machineTable.Cols[fCol].AllowEditing = Vehicles.AvailabilityEnabled;
                if (machineTable.Rows.Count > machineTable.Rows.Fixed)
                {
                    if (!Vehicles.AvailabilityEnabled)
                    {
                        range.Style = machineTable.Styles["Frozen"];
                    }
                    else
                    {
                        range.Style = null;
                    }
                }
                UserDataInfo udi = null;
                for (int i = machineTable.Rows.Fixed; i < machineTable.Rows.Count; i++)
                {
                    udi = (UserDataInfo)machineTable.Rows[i].UserData;
                    if (udi.MicroAvailableButton != null)
                    {
                        udi.MicroAvailableButton.Enabled = Vehicles.MicroAvailabilityEnabled;
                    }
                }
            }
            else
            {
                // Iterate over buttons
                UserDataInfo udi = null;
                for (int i = machineTable.Rows.Fixed; i < machineTable.Rows.Count; i++)
                {
                    udi = (UserDataInfo)machineTable.Rows[i].UserData;
                    if (udi.AvailableButton != null)
                    {
                        udi.AvailableButton.Enabled = Vehicles.AvailabilityEnabled;
                    }

                    if (udi.MicroAvailableButton != null)
                    {
                        udi.MicroAvailableButton.Enabled = Vehicles.MicroAvailabilityEnabled;
                    }
                }

            }
        }

        /// <summary>
        /// For each selected vehicle that still has a row, the property pages are reloaded and the
        /// row is reprinted. ShowVehicleProperties gets the whole selection on every pass, so it
        /// runs once per selected vehicle found in the grid.
        /// </summary>
        private void RefreshSelectedVehicles()
        {
            int n = -1;

            if (this.selectedVehicles != null)
            {
                VehicleList vl = this.selectedVehicles;
                for (int i = 0; i < vl.Count; i++)
                {
                    n = FindRow(vl[i]);

                    if (n >= 0)
                    {
                        // Update all vehicle properties
                        ShowVehicleProperties(vl, true);

                        // Update selected vehicle in table
                        PrintVehicleInformation(vl[i], n);
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Paints a row's buttons light green when the matching availability has advanced
        /// availability enabled, and in the default control color otherwise. row is used only when
        /// udi is null.
        /// </summary>
        private void SetButtonColors(int row, UserDataInfo udi)
        {
            if (udi == null)
            {
                udi = (UserDataInfo)machineTable.Rows[row].UserData;
            }

            if (udi != null)
            {
                if (udi.AvailableButton != null)
                {
                    if ((udi.Vehicle.MechanicalAvailability != null) &&
                        (udi.Vehicle.MechanicalAvailability.EnableAdvancedAvailability))
                    {
                        udi.AvailableButton.BackColor = Color.LightGreen;
                    }
                    else
                    {
                        udi.AvailableButton.BackColor = System.Drawing.SystemColors.Control;
                    }
                }

                if (udi.MicroAvailableButton != null)
                {
                    if ((udi.Vehicle.MicroAvailability != null) &&
                        (udi.Vehicle.MicroAvailability.EnableAdvancedAvailability))
                    {
                        udi.MicroAvailableButton.BackColor = Color.LightGreen;
                    }
                    else
                    {
                        udi.MicroAvailableButton.BackColor = System.Drawing.SystemColors.Control;
                    }
                }
            }
        }

        /// <summary>
        /// Built fresh from the grid's selected rows on every read, so repeated reads rescan the
        /// grid. It returns null rather than an empty list. With several rows selected,
        /// firstSelectedVehicle is moved to the front: [A, B, C] with C first selected becomes [C,
        /// A, B, C] after the insert and [C, A, B] after RemoveAt(3). An exception stops the scan
        /// and returns whatever was collected.
        /// </summary>
        private VehicleList selectedVehicles
        {
            get
            {
                VehicleList vl = new VehicleList();
                UserDataInfo udi = null;

                try
                {
                    for (int i = machineTable.Rows.Fixed; i < machineTable.Rows.Count; i++)
                    {
                        if (machineTable.Rows[i].Selected)
                        {
                            udi = (UserDataInfo)machineTable.Rows[i].UserData;
                            vl.Add(udi.Vehicle);
                        }
                    }

                    // If we have multiple selections, put "firstSelectedVehicle" at the from of the list, so it will be this vehicle that the user
                    // sees the properties of when selecting more than one
                    if (vl.Count > 1)
                    {
                        int firstSelected = vl.IndexOf(firstSelectedVehicle);
                        if (firstSelected > 0) // No use if it is already at the front, or not in the list
                        {
                            vl.Insert(0, firstSelectedVehicle);
                            vl.RemoveAt(firstSelected + 1);
                        }
                    }
                }
                catch
                {
                }

                if (vl.Count != 0)
                {
                    return vl;
                }
                else
                {
                    return null;
                }
            }
        }

        #region UI Interactions

        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            // Make sure there is anything to add!

            if (ModelDataHolder.DefinedVehicles == null || ModelDataHolder.DefinedVehicles.Count == 0)
            {
                MessageBox.Show("No vehicles exist. Add vehicles in SETUP-MACHINES and try again!",
                "No vehicles", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Each chosen defined vehicle is added Quantity times, and every call numbers its
            // copy. Three of "Truck" with none in the fleet give Truck-1, Truck-2 and Truck-3.
            AddVehicles newMachines = new AddVehicles(ModelDataHolder.DefinedVehicles);
            if (newMachines.ShowDialog(this) == DialogResult.OK)
            {
                if (newMachines.VehiclesSelected != null)
                {
                    MineVehicle veh = null;
                    int j = 0;
                    for (int i = 0; i < newMachines.VehiclesSelected.Count; i++)
                    {
                        for (j = 0; j < (newMachines.VehiclesSelected[i].Quantity); j++)
                        {
                            veh = newMachines.VehiclesSelected[i].veh;
                            AddVehicle(veh, false);
                        }
                    }

                    DataStorage.Instance.RefreshSimStat();
                }
            }
        }

        private void buttonRemove_Click(object sender, System.EventArgs e)
        {
            if (this.selectedVehicles != null && this.selectedVehicles.Count > 0)
            {
                string warning = String.Format("Are you sure you want to delete the selected vehicles from the list of simulation vehicles?");

                if (MessageBox.Show(warning, "Remove vehicles", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The selection is read once before removing; removing rows changes the
                    // selection that the property would otherwise rescan.
                    VehicleList vl = this.selectedVehicles;
                    for (int i = 0; i < vl.Count; i++)
                    {
                        RemoveMachine(vl[i]);
                        this.dirty = true;
                    }
                }
            }
        }

        private void buttonMCost_Click(object sender, System.EventArgs e)
        {
            // Choose the Vehicle Cost form
            if (this.ShowScreen != null)
            {
                this.ShowScreen(MineSim.VehicleCostForm_Text);
            }
        }

        private void buttonShift_Click(object sender, System.EventArgs e)
        {
            if (OpenShiftsFunction != null)
            {
                OpenShiftsFunction();
            }
        }

        private void buttonOCost_Click(object sender, System.EventArgs e)
        {
            if (OpenOperatorCostsFunction != null)
            {
                OpenOperatorCostsFunction();
            }
        }

        /// <summary>
        /// Ctrl+C, Ctrl+X and Ctrl+V are flagged as handled; all other keys pass through.
        /// </summary>
        private void machineTable_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.C)
                {
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.X)
                {
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.V)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Hours and shifts are converted in separate try blocks, so bad text in one box does not
        /// stop the other from being stored. Text that fails to convert leaves the list's previous
        /// value unchanged.
        /// </summary>
        private void textBoxShift_Leave(object sender, EventArgs e)
        {
            try
            {
                double hoursPerShift = Convert.ToDouble(textBoxHoursPerShift.Text);
                this.Vehicles.HoursPerShift = hoursPerShift;
            }
            catch
            {
            }
            try
            {
                int shiftsPerWeek = Convert.ToInt32(textBoxShiftsPerWeek.Text);
                this.Vehicles.ShiftsPerWeek = shiftsPerWeek;

            }
            catch
            {
            }
        }

        private void machineTable_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void machineTable_MouseHover(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Lays Buttons over the availability cells. In advanced availability mode, column 6 gets a
        /// button that opens the availability editor. Column 7 gets the micro-availability button
        /// in either mode. Each button is created on first paint, placed on the cell rectangle and
        /// tagged with (column, row) for CellButton_Click. e.Handled stops the grid from drawing
        /// its own content over the cell.
        /// </summary>
        private void machineTable_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
        {
            if (e.Row > 0)
            {
                Button button = null;
                Rectangle r;

                UserDataInfo udi = null;
                udi = (UserDataInfo)machineTable.Rows[e.Row].UserData;
                C1.Win.C1FlexGrid.C1FlexGrid sendingTable = (C1FlexGrid)sender;
                switch (e.Col)
                {
                    case AvailabilityColumnIndex:
                        // In easy mode the grid draws the availability text itself, so the cell is
                        // left unhandled.
                        if (!UseEasyAvailability)
                        {
                            e.DrawCell();
                            if (udi.AvailableButton == null)
                            {
                                button = new Button();
                                if (!Vehicles.AvailabilityEnabled)
                                {
                                    button.Enabled = false;
                                }
                                button.Text = "Edit...";
                                udi.AvailableButton = button;
                                // A button created for a row hidden by the filter is not added to
                                // the grid's Controls.
                                if (sendingTable.Rows[e.Row].IsVisible)
                                {
                                    sendingTable.Controls.Add(button);
                                }
                                button.BackColor = System.Drawing.SystemColors.Control;
                                button.Click += new System.EventHandler(this.CellButton_Click);
                                SetButtonColors(e.Row, udi);
                            }
                            else
                            {
                                button = udi.AvailableButton;
                                if (sendingTable.Rows[e.Row].IsVisible != button.Visible)
                                {
                                    button.Visible = sendingTable.Rows[e.Row].IsVisible;
                                }
                            }
                            if (button.Visible)
                            {
                                r = sendingTable.GetCellRect(e.Row, e.Col, false);
                                button.Location = new Point(r.Left, r.Top);
                                button.Size = new Size(r.Width, r.Height);

                                // The tag is rewritten on every paint, so it tracks the row's
                                // current index after rows above it are removed.
                                button.Tag = new Point(e.Col, e.Row);

                            }
                            e.Handled = true;
                        }
                        return;
                    case MicroAvailabilityColumnIndex:
                        e.DrawCell();
                        if (udi.MicroAvailableButton == null)
                        {
                            button = new Button();
                            if (!Vehicles.MicroAvailabilityEnabled)
                            {
                                button.Enabled = false;
                            }
                            button.Text = "Edit...";
                            udi.MicroAvailableButton = button;
                            sendingTable.Controls.Add(button);
                            button.BackColor = System.Drawing.SystemColors.Control;
                            button.Click += new System.EventHandler(this.CellButton_Click);
                            SetButtonColors(e.Row, udi);
                        }
                        else
                        {
                            button = udi.MicroAvailableButton;
                        }
                        r = sendingTable.GetCellRect(e.Row, e.Col, false);

                        button.Location = new Point(r.Left, r.Top);
                        button.Size = new Size(r.Width, r.Height);

                        button.Tag = new Point(e.Col, e.Row);

                        e.Handled = true;
                        break;
                }
            }
        }

        #endregion UI Interactions

        #region Eventhandlers
        /// <summary>
        /// The MachineList has changed in the database. Update the display and selectedMachine
        /// </summary>
        /// <param name="modelData">database handler object</param>
        private void DBEvents_SimVehiclesChangedEvent(SyvoLia.Baseclasses.ModelDataHolder modelData)
        {
            this.selectedVehiclesBeforeChanged = null;
            // Invoke runs LoadData on the form's UI thread and waits for it, because the event may
            // be raised on another thread. The whole grid is rebuilt from the new list.
            this.Invoke(new LoadDelegate(LoadData), modelData);
        }

        /// <summary>
        /// Handles the event when easy shift scheduling mode is changed
        /// </summary>
        /// <param name="UseEasyShiftScheduling">if true the easy mode is set, otherwise the advanced mode</param>
        private void GlobalSettings_ShiftScheduleModeEvent(bool UseEasyShiftScheduling)
        {
            ChangeShiftMode(UseEasyShiftScheduling);
        }

        /// <summary>
        /// Handles the event when the easy availability mode is changed
        /// </summary>
        /// <param name="useEasyAvailability">if true the easy mode is set, otherwise the advanced mode</param>
        private void GlobalSettings_AvailabilityModeEvent(bool useEasyAvailability)
        {
            ChangeAvailabilityMode(useEasyAvailability);
            // Enables or disables the new cells and buttons from the current availability flags,
            // as LoadData does after its mode switch.
            this.SetAvailabilityColumn();
        }

        /// <summary>
        /// The button's Tag gives the column (X) and the grid row (Y). The availability editor
        /// opens on the mechanical or the micro availability; the last argument is false or true
        /// accordingly. The vehicle's data is replaced, the button recolored and the form marked
        /// dirty only when the dialog returns OK and reports changes.
        /// </summary>
        private void CellButton_Click(object sender, System.EventArgs e)
        {
            var button = (Button)sender;

            Point p = (Point)button.Tag;
            UserDataInfo udi = (UserDataInfo)machineTable.Rows[p.Y].UserData;
            switch (p.X)
            {
                case AvailabilityColumnIndex:
                    MineVehicle veh = udi.Vehicle;
                    AvailabilityForm availabilityForm = new AvailabilityForm(veh.MechanicalAvailability, veh.Name,
                                                    ModelData, false);
                    if (availabilityForm.ShowDialog(this) == DialogResult.OK)
                    {
                        if (availabilityForm.Dirty)
                        {
                            veh.MechanicalAvailability = availabilityForm.AvailabilityInfo;

                            SetButtonColors(p.Y, udi);
                            dirty = true;
                        }
                    }
                    break;

                case MicroAvailabilityColumnIndex:
                    veh = ((UserDataInfo)machineTable.Rows[p.Y].UserData).Vehicle;
                    AvailabilityForm microAvailabilityForm = new AvailabilityForm(veh.MicroAvailability, veh.Name,
                        ModelData, true);
                    if (microAvailabilityForm.ShowDialog(this) == DialogResult.OK)
                    {
                        if (microAvailabilityForm.Dirty)
                        {
                            veh.MicroAvailability = microAvailabilityForm.AvailabilityInfo;
                            SetButtonColors(p.Y, udi);
                            dirty = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The database handler has changed it's shift schedule list. Check any relations.
        /// </summary>
        /// <param name="list"></param>
        private void ShiftScheduleListChangedEvent(ShiftList list)
        {
            try
            {
                // Rebuilding in place keeps the Shift column's DataMap pointing at this instance.
                CreateShiftHashTable();
                if (!UseEasyShifts)
                {
                    // Update the combocells before I update the titlecolumn, else i will reset the datamap
                    if (machineTable.Cols[machineTable.Col].Name == "Shift")
                    {
                        int tempRow = machineTable.Row;
                        machineTable.Row = 0;
                        machineTable.Row = tempRow;
                    }

                    // Vehicle i is written to grid row i + 1, which holds while grid rows are in
                    // list order.
                    for (int i = 0; i < Vehicles.Count; i++)
                    {
                        PrintVehicleInformation(Vehicles[i], i + 1);
                    }
                    machineTable.Refresh();
                }

                // The property pages also hold shift lists, so they are notified separately.
                if (this.VehiclePropertyControl != null)
                {
                    this.VehiclePropertyControl.ShiftListChanged(list);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets every vehicle's activity time type from the new setting index, cast to
        /// DistributionInfo.DistributionEnum, then reloads the property pages so the displayed
        /// times match.
        /// </summary>
        private void GlobalSettings_WorkTimeTypeChangedEvent(int newIndex)
        {
            MineVehicle vehicle = null;

            for (int i = 0; i < Vehicles.Count; i++)
            {
                vehicle = Vehicles[i];
                vehicle.ActivityTimeType = (DistributionInfo.DistributionEnum)newIndex;
            }


            if (selectedVehicles != null)
            {
                ShowVehicleProperties(selectedVehicles, true);
            }
        }

        private void ModelDataHolder_FaceProfileListChangedEvent(FaceProfileList list)
        {
            RefreshSelectedVehicles();
        }

        private void OperatorCost_OperatorCostNameChangedEvent(OperatorCost oc)
        {
            // Reprints each row so cost names come from the renamed entries, assuming grid rows
            // follow list order.
            for (int i = 0; i < Vehicles.Count; i++)
            {
                PrintVehicleInformation(Vehicles[i], i + 1);
            }
        }

        private void DataStorage_OperatorCostListChangedEvent(OperatorCostList list)
        {
            // Rebuilt before the rows are reprinted, so every row is printed against the current
            // cost map. A GUID no longer defined is reset to Guid.Empty by
            // PrintVehicleInformation.
            CreateCostComboString();
            try
            {
                // If the current cell is in the OperatorCost column, the row is moved away and
                // back before the reprint, as the shift handler does.
                if (machineTable.Cols[machineTable.Col].Name == "OperatorCost")
                {
                    int tempRow = machineTable.Row;
                    machineTable.Row = 0;
                    machineTable.Row = tempRow;
                }
                for (int i = 0; i < Vehicles.Count; i++)
                {
                    PrintVehicleInformation(Vehicles[i], i + 1);
                }
            }
            catch
            {
            }
        }

        #endregion Eventhandlers

        private void machineTable_BeforeSort(object sender, C1.Win.C1FlexGrid.SortColEventArgs e)
        {
            return;
        }

        private void GlobalSettings_AfterUnitSystemChangedEvent()
        {
            RefreshSelectedVehicles();
        }

        #region Panel overrides
        /// <summary>
        /// Stretches the split container to 6 pixels above the bottom panels, with equal margins on
        /// both sides. With the optional panel's top at 336, the container's top at 3, a client
        /// width of 912 and a left of 8, it becomes 327 high and 896 wide.
        /// </summary>
        private void panelVehicles_Resize(object sender, EventArgs e)
        {
            if (panelVehicleOptional.Top > 0)
            {
                splitContainer1.Height = panelVehicleOptional.Top - 6 - splitContainer1.Top;
                splitContainer1.Width = panelVehicles.ClientSize.Width - splitContainer1.Left * 2;
            }
        }
        #endregion

        #region Machine_table overrides
        /// <summary>
        /// Scrolling moves the overlay buttons vertically by the new scroll value. Buttons whose
        /// row would sit above the header's bottom edge are hidden. The strip right of the grid is
        /// invalidated so the selection connectors are repainted.
        /// </summary>
        private void MachineTable_Scrolled(object sender, ScrollEventArgs e)
        {
            splitContainer1.Panel1.Invalidate(new Rectangle(machineTable.Right, machineTable.Top, splitContainer1.Panel1.Width - 2, machineTable.Bottom), false);

            UserDataInfo udi = null;

            machineTable.SuspendLayout();
            int y = 0;
            for (int i = 1; i < machineTable.Rows.Count; i++)
            {
                udi = (UserDataInfo)machineTable.Rows[i].UserData;
                if (udi != null)
                {
                    y = machineTable.Rows[i].Top - e.NewValue;
                    if (y < machineTable.Rows[0].Bottom)
                    {
                        // Availability buttons are hidden here only in advanced mode, while micro
                        // buttons are hidden in both modes.
                        if (!UseEasyAvailability && (udi.AvailableButton != null))
                        {
                            udi.AvailableButton.Visible = false;
                        }
                        if (udi.MicroAvailableButton != null)
                        {
                            udi.MicroAvailableButton.Visible = false;
                        }
                    }
                    else
                    {
                        if (udi.AvailableButton != null)
                        {
                            udi.AvailableButton.Visible = true;
                            udi.AvailableButton.Location = new Point(udi.AvailableButton.Left, y);
                        }
                        if (udi.MicroAvailableButton != null)
                        {
                            udi.MicroAvailableButton.Visible = true;
                            udi.MicroAvailableButton.Location = new Point(udi.MicroAvailableButton.Left, y);
                        }

                    }
                }
            }

            machineTable.ResumeLayout();

            Console.WriteLine(e.NewValue);
        }

        private void textBoxGeneralAvailability_TextChanged(object sender, EventArgs e)
        {
            ControlValueChanged();
        }

        private void GlobalSettings_CurrencyChangedEvent()
        {
            InitCurrency();
        }

        private void machineTable_AfterScroll(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            AdjustButtonsInGrid(e);
        }

        /// <summary>
        /// Convert.ToInt32 rounds the numeric value, so 84.5 becomes 84 and 85.5 becomes 86. The
        /// user is asked only when the rounded value differs from the list's general availability
        /// while events are on; No is the default button. On Yes, the value is copied to every
        /// vehicle in the fleet. On No or on a conversion error, the box shows the list's value
        /// again.
        /// </summary>
        private void textBoxGeneralAvailability_Leave(object sender, EventArgs e)
        {
            try
            {
                double availability = Convert.ToInt32(textBoxGeneralAvailability.Value);
                if (ModelDataHolder.DefinedVehicles!=null && EnableEvents && (availability != this.Vehicles.GeneralAvailability))
                {
                    if (MessageBox.Show("This will change the general availability for all vehicles! Do you want to continue?",
                        "General availability", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        this.Vehicles.GeneralAvailability = Convert.ToInt32(textBoxGeneralAvailability.Value);
                        for (int i = 0; i < Vehicles.Count; i++)
                        {
                            Vehicles[i].GeneralAvailability = Vehicles.GeneralAvailability;
                        }
                        // Update all vehicle properties
                        if (selectedVehicles != null)
                        {
                            ShowVehicleProperties(selectedVehicles, true);
                        }
                    }
                    else
                    {
                        textBoxGeneralAvailability.Value = Vehicles.GeneralAvailability;
                    }
                }
            }
            catch
            {
                textBoxGeneralAvailability.Value = this.Vehicles.GeneralAvailability;
            }
        }

        /// <summary>
        /// The flag goes to the list first, because SetAvailabilityColumn reads it to enable or
        /// freeze the cells and buttons.
        /// </summary>
        private void checkBoxAvail_CheckedChanged(object sender, EventArgs e)
        {
            this.Vehicles.AvailabilityEnabled = this.checkBoxAvail.Checked;
            this.ControlValueChanged();
            this.SetAvailabilityColumn();
        }

        private void checkBoxPM_CheckedChanged(object sender, EventArgs e)
        {
            this.Vehicles.PMEnabled = this.checkBoxPM.Checked;
            this.ControlValueChanged();
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            this.ControlValueChanged();
        }

        /// <summary>
        /// Data cells whose style equals the fixed header style cannot be edited; the edit is
        /// cancelled before an editor opens.
        /// </summary>
        private void machineTable_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            CellStyle cs = machineTable.GetCellStyle(e.Row, e.Col);

            if ((e.Row >= machineTable.Rows.Fixed) &&
                (e.Col >= machineTable.Cols.Fixed) &&
                (cs != null) && (cs.Equals(machineTable.Styles.Fixed)))
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Writes a user edit from one data cell back into the row's vehicle, chosen by column
        /// name. Events stay off while it runs, so cells restored after a rejected edit do not come
        /// back through here. Any handled column marks the form dirty.
        /// </summary>
        private void machineTable_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (EnableEvents)
            {
                if ((e.Row > 0) && (e.Col >= machineTable.Cols.Fixed))
                {

                    MineVehicle veh = ((UserDataInfo)machineTable.Rows[e.Row].UserData).Vehicle;

                    String def = MineSim.General_AllWord_Text;
                    string s = "";

                    base.EnableEvents = false;

                    switch (machineTable.Cols[e.Col].Name)
                    {
                        case ("VehicleName"):
                            s = Convert.ToString(machineTable[e.Row, e.Col]);
                            try
                            {
                                // The Name setter may throw; the message is shown and the cell is
                                // restored to the vehicle's current name.
                                veh.Name = s;
                                ModelData.TriggerVehicleChangedNameEvent(veh, s);
                                dirty = true;
                            }
                            catch (Exception err)
                            {
                                MessageBox.Show(err.Message);
                                machineTable[e.Row, e.Col] = veh.Name;
                            }
                            e.Cancel = true;
                            break;
                        case ("Active"):
                            try
                            {
                                veh.IsActive = Convert.ToBoolean(machineTable[e.Row, "Active"]);
                                DataStorage.Instance.RefreshSimStat();
                                dirty = true;
                            }
                            catch
                            {
                            }
                            break;
                        case ("MinePart"):
                            string wanted = (string)machineTable[e.Row, "MinePart"];
                            // BuildAreaArray returning null means no area list, and the cell then
                            // shows the "all" word, matching how PrintVehicleInformation displays
                            // a null area string.
                            int[] areaIDs = DataStorage.BuildAreaArray(wanted);

                            if (areaIDs == null)
                            {
                                veh.AllowedMineAreas = null;
                                // If the list of elements is an empty array, the displayed string will be null
                                machineTable[e.Row, "MinePart"] = def;
                            }
                            veh.AllowedMineAreas = areaIDs;
                            break;
                        case ("Shift"):
                            try
                            {
                                if (UseEasyShifts)
                                {
                                    s = Convert.ToString(machineTable[e.Row, "Shift"]);
                                    // Easy mode parses the cell text as an int utilization.
                                    // Advanced mode reads the Shift object chosen through the
                                    // DataMap. Either failure reprints the column from the
                                    // vehicle.
                                    veh.ShiftUtilization = int.Parse(s, NumberStyles.Any);
                                }
                                else
                                {
                                    Shift shift = (Shift)machineTable[e.Row, "Shift"];
                                    veh.ShiftScheduleGUID = shift.GUID;
                                    dirty = true;
                                }
                            }
                            catch
                            {
                                PrintVehicleInformation(veh, e.Row, PrintEnum.ShiftInfo);
                            }
                            break;
                        case ("OperatorCost"):
                            try
                            {
                                if (UseEasyShifts)
                                {
                                    int ti;
                                    try
                                    {
                                        ti = Convert.ToInt32(machineTable[e.Row, "OperatorCost"]);
                                        veh.OperatorCostEasy = ti;
                                    }
                                    catch
                                    {
                                        machineTable[e.Row, "OperatorCost"] = veh.OperatorCostEasy;
                                    }
                                }
                                else
                                {
                                    // The cell holds a GUID from CostHashTable. Text that is not a
                                    // valid GUID makes the Guid constructor throw, and the catch
                                    // reprints the cost.
                                    s = Convert.ToString(machineTable[e.Row, "OperatorCost"]);
                                    new Guid(s);
                                    veh.OperatorCostGUID = new Guid(s);
                                }
                            }
                            catch
                            {
                                PrintVehicleInformation(veh, e.Row, PrintEnum.OperatorCost);
                            }
                            break;
                        case ("Availability"):
                            // Checks the model setting rather than the local flag; in advanced
                            // mode the cell is only a host for the edit button.
                            if (!ModelData.Settings.UseEasyAvailability)
                            {
                                break;
                            }
                            try
                            {
                                s = (string)machineTable[e.Row, "Availability"];
                                veh.MechanicalAvailability.EasyAvailability = int.Parse(s, NumberStyles.Any);

                            }
                            catch
                            {
                                machineTable[e.Row, "Availability"] = veh.MechanicalAvailability.EasyAvailability.ToString();
                            }
                            break;
                    }
                    dirty = true;
                    base.EnableEvents = true;
                }
            }
            return;
        }
        /// <summary>
        /// The column layout is stored only after loading has finished and while events are on, so
        /// layout changes made during setup do not overwrite the stored string.
        /// </summary>
        private void machineTable_AfterResizeColumn(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            machineTable.OnRowColChanged(0);
            splitContainer1.Panel1.Invalidate(new Rectangle(machineTable.Right, machineTable.Top, splitContainer1.Panel1.Width - 2, machineTable.Bottom), false);
            if (this.LoadComplete && this.EnableEvents)
            {
                string colInfo = machineTable.Cols.BuildString(false);
                SettingsRepository.Write("FleetForm", "MachineColumnInfo", colInfo);
            }
        }
        #endregion

        private void OnDuplicateVehicle(object sender, EventArgs e)
        {
            // Uses the row saved by the right-click. The duplicate keeps the base name with the
            // next free number.
            UserDataInfo udi = (UserDataInfo)machineTable.Rows[ClickedRow].UserData;
            MineVehicle veh = udi.Vehicle;
            AddVehicle(veh, true);
            DataStorage.Instance.RefreshSimStat();
        }

        private void OnCopyVehicle(object sender, EventArgs e)
        {
            // Every row from r1 to r2 of the grid's Selection range goes to the clipboard under
            // the "MineVehicles" format.
            CellRange cr = machineTable.Selection;
            UserDataInfo udi = null;
            List<MineVehicle> list = new List<MineVehicle>();
            for (int i = cr.r1; i <= cr.r2; i++)
            {
                udi = (UserDataInfo)machineTable.Rows[i].UserData;
                if (udi.Vehicle != null)
                {
                    list.Add(udi.Vehicle);
                }
            }
            Clipboard.SetData("MineVehicles", list);
        }

        private void OnPasteVehicle(object sender, EventArgs e)
        {
            if (Clipboard.ContainsData("MineVehicles"))
            {
                // The as-cast gives null if the clipboard data is not a List<MineVehicle>. Each
                // vehicle is added through AddVehicle as a numbered clone.
                List<MineVehicle> list = Clipboard.GetData("MineVehicles") as List<MineVehicle>;
                for (int i = 0; i < list.Count; i++)
                {
                    AddVehicle(list[i], true);
                }
                DataStorage.Instance.RefreshSimStat();
            }
        }

        private void OnMenuOpening(object sender, CancelEventArgs e)
        {
            // The paste item starts hidden and is made visible once the clipboard holds vehicle
            // data. It is not hidden again here.
            if (Clipboard.ContainsData("MineVehicles"))
            {
                toolStripMenuItemPasteVehicle.Visible = true;
            }
        }

        private void machineTable_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (!CodeSupport.CodeUtil.HasFeature(CodeSupport.Feature.FeatureEnum.VIEW_ONLY))
                {
                    // The menu opens only over data rows, never over the header.
                    ClickedRow = machineTable.GetRowAtPoint(e.Location);
                    if (ClickedRow >= machineTable.Rows.Fixed)
                    {
                        contextMenuVehicleTable.Show(machineTable.PointToScreen(e.Location));
                    }
                }
            }
        }

        /// <summary>
        /// Finishes layout once the form loads: it rebuilds the maps, adds the "MicroFault" column
        /// with the availability column's width, sizes the split panels, and restores the saved
        /// splitter and column layout. Setting LoadComplete at the end turns on layout saving in
        /// the resize handlers.
        /// </summary>
        private void FleetForm_Load(object sender, EventArgs e)
        {
            CreateCostComboString();

            CreateShiftHashTable();

            Column vehFilterCol = machineTable.Cols.Add();
            vehFilterCol.Name = "MicroFault";
            vehFilterCol.WidthDisplay = machineTable.Cols["Availability"].WidthDisplay;
            machineTable[0, "MicroFault"] = MineSim.FleetForm_Machinetable_MicroFault_Text;

            // With the designer width of 896 and the SplitContainer default Panel1MinSize of 25,
            // 896 > 295, so the right panel's minimum becomes 270. A narrower container gives the
            // right panel everything beyond Panel1MinSize.
            if (splitContainer1.Width > MineWidthForProperties + splitContainer1.Panel1MinSize)
            {
                splitContainer1.Panel2MinSize = MineWidthForProperties;
            }
            else
            {
                splitContainer1.Panel2MinSize = splitContainer1.Width - (splitContainer1.Panel1MinSize);
            }

            // -1 means nothing is stored. A stored width is clamped so the right panel keeps its
            // minimum; for example, 700 in an 896-wide container with a 270 minimum gives a
            // splitter distance of 626.
            int leftWidth = (int)SettingsRepository.Read("FleetForm", "PanelLeftWidth", -1);

            if ((leftWidth > 0) && (leftWidth > splitContainer1.Panel1MinSize))
            {
                if (leftWidth > splitContainer1.Width - splitContainer1.Panel2MinSize)
                {
                    splitContainer1.SplitterDistance = splitContainer1.Width - splitContainer1.Panel2MinSize;
                }
                else
                {
                    splitContainer1.SplitterDistance = leftWidth;
                }
            }

            string colInfo = (string)SettingsRepository.Read("FleetForm", "MachineColumnInfo", null);
            if (colInfo != null)
            {
                // Parsing the stored layout resets column setup, so both modes are reapplied
                // afterwards to restore DataMaps, DataTypes and captions.
                machineTable.Cols.ParseString(this.machineTable, colInfo);
                ChangeAvailabilityMode(ModelData.Settings.UseEasyAvailability);
                ChangeShiftMode(ModelData.Settings.UseEasyShiftScheduling);

                machineTable.OnRowColChanged(0);
            }

            machineTable[0, "Type"] = MineSim.FleetForm_Machinetable_VehType_Text;
            machineTable[0, "Active"] = MineSim.FleetForm_Machinetable_VehActive_Text;
            machineTable[0, "VehicleName"] = MineSim.FleetForm_Machinetable_VehName_Text;
            machineTable[0, "MinePart"] = MineSim.FleetForm_Machinetable_MinePart_Text;

            LoadComplete = true;

        }

        /// <summary>
        /// Draws a connector from the grid's right edge to the panel's right edge for each selected
        /// row whose midpoint lies below the header and above the grid's bottom. The first selected
        /// vehicle gets a 3-pixel gray line and the others a 2-pixel green one, each with a gray
        /// dot at the grid edge.
        /// </summary>
        private void splitContainer1_Panel1_Paint(object sender, PaintEventArgs e)
        {
            if (this.selectedVehicles != null)
            {
                try
                {
                    System.Drawing.Graphics g = e.Graphics;
                    Brush b = new SolidBrush(Color.Gray);
                    Brush b2 = new SolidBrush(Color.PaleGreen);
                    Pen p = null;
                    UserDataInfo udi = null;

                    for (int i = machineTable.Rows.Fixed; i < machineTable.Rows.Count; i++)
                    {
                        if (machineTable.Rows[i].Selected)
                        {
                            // y is the row's vertical middle in panel coordinates. A row at top 38
                            // in a grid at top 82, scrolled by -19, with height 19, gives 38 + 82
                            // - 19 + 9 = 110.
                            int y = machineTable.Rows[i].Top + machineTable.Top +
                                            machineTable.ScrollPosition.Y;

                            int rowHeight = machineTable.Rows[i].HeightDisplay;
                            y += rowHeight / 2;

                            if (y > machineTable.Top + machineTable.Rows[0].HeightDisplay && y < machineTable.Bottom)
                            {
                                udi = (UserDataInfo)machineTable.Rows[i].UserData;

                                if (udi.Vehicle == firstSelectedVehicle)
                                {
                                    p = new Pen(b, 3);
                                }
                                else
                                {
                                    p = new Pen(b2, 2);
                                }
                                g.DrawLine(p, machineTable.Right + 5, y, splitContainer1.Panel1.Width - 2, y);
                                g.FillEllipse(b, machineTable.Right + 2, y - 5, 10, 10);
                            }
                        }
                    }
                }
                catch (Exception x)
                {
                    Console.WriteLine(x.Message);
                }
            }
        }

        /// <summary>
        /// The grid may grow to the panel width less 30 pixels and twice its left margin, and down
        /// to 8 pixels above the shift info panel. With a 622-pixel panel and a left of 5 that is
        /// 582 wide. The left width is saved only after loading, and the right panel's minimum is
        /// raised to 270 once there is room.
        /// </summary>
        private void splitContainer1_Panel1_Resize(object sender, EventArgs e)
        {
            int leftBorder = machineTable.Location.X;
            Size newSize = new Size(splitContainer1.Panel1.ClientSize.Width -
                30 - leftBorder * 2, panelShiftScheduleInfo.Location.Y - machineTable.Location.Y - 8);
            machineTable.SetMaximumSize(newSize);
            machineTable.OnRowColChanged(0);

            if (this.LoadComplete && this.EnableEvents && splitContainer1.Panel1.Width > 0 && splitContainer1.Panel1.Width > splitContainer1.Panel1MinSize)
            {
                if (splitContainer1.Width > splitContainer1.Panel1MinSize + splitContainer1.Panel2MinSize &&
                    splitContainer1.Panel2MinSize < MineWidthForProperties)
                {
                    splitContainer1.Panel2MinSize = MineWidthForProperties;
                }

                SettingsRepository.Write("FleetForm", "PanelLeftWidth", splitContainer1.Panel1.Width);
            }
        }

        #region machineTable eventhandlers

        /// <summary>
        /// Pending property edits are verified and saved before the current row changes. Invalid
        /// values cancel the move, so the user stays on the vehicle with the bad values.
        /// </summary>
        private void machineTable_BeforeRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            if (this.VehiclePropertyControl != null && this.VehiclePropertyControl.Dirty)
            {
                string verifyString = "";
                if (!this.VehiclePropertyControl.Verify(out verifyString))
                {
                    MessageBox.Show(verifyString, "Vehicle properties", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                }
                else
                {
                    this.VehiclePropertyControl.SaveData();
                }
            }
            this.selectedVehiclesBeforeChanged = this.selectedVehicles;
        }

        private void machineTable_SelChange(object sender, EventArgs e)
        {
            if (base.EnableEvents)
            {
                // Row 0 is the header; with it current, the property control is removed and the
                // remove button is disabled.
                if (machineTable.Row > 0)
                {
                    if (this.selectedVehicles != null && this.selectedVehicles.Count > 0)
                    {
                        ShowVehicleProperties(this.selectedVehicles, false);
                    }
                }
                else
                {
                    if (VehiclePropertyControl != null)
                    {
                        this.panelVehicleProperties.Controls.Remove(VehiclePropertyControl);
                    }
                    this.groupBoxVehicleProperties.Text = "No vehicle selected";
                    this.selectedVehiclesBeforeChanged = null;
                    buttonRemove.Enabled = false;
                }

                splitContainer1.Panel1.Invalidate(new Rectangle(machineTable.Right, machineTable.Top, splitContainer1.Panel1.Width - 2, machineTable.Bottom), false);

                if (this.selectedVehicles != null && this.selectedVehicles.Count > 0)
                {
                    buttonRemove.Enabled = true;
                }
                else
                {
                    buttonRemove.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Filtering hides rows, so each row's overlay buttons are shown or hidden to match its
        /// visibility. Availability buttons are handled only in advanced mode.
        /// </summary>
        private void machineTable_AfterFilter(object sender, EventArgs e)
        {

            NETFlexGrid.NETFlexGrid flex = (NETFlexGrid.NETFlexGrid)sender;
            for (int i = flex.Rows.Fixed; i < flex.Rows.Count; i++)
            {
                Button button = null;
                UserDataInfo udi = null;
                udi = (UserDataInfo)flex.Rows[i].UserData;

                if (!UseEasyAvailability)
                {
                    if (udi.AvailableButton != null)
                    {
                        button = udi.AvailableButton;
                        if (flex.Rows[i].IsVisible != button.Visible)
                        {
                            button.Visible = flex.Rows[i].IsVisible;
                        }
                    }
                }
                if (udi.MicroAvailableButton != null)
                {
                    button = udi.MicroAvailableButton;
                    if (flex.Rows[i].IsVisible != button.Visible)
                    {
                        button.Visible = flex.Rows[i].IsVisible;
                    }
                }
            }
        }
        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Designer layout. machineTable's ColumnInfo and StyleInfo come from the resources and
        /// define the named columns ("Shift", "OperatorCost", "Availability" and others), the
        /// styles such as "Frozen" and "Resource", and the positions behind the column index
        /// constants.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MineSimulator.Forms.FleetForm));
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonMCost = new System.Windows.Forms.Button();
            this.buttonOCost = new System.Windows.Forms.Button();
            this.buttonShift = new System.Windows.Forms.Button();
            this.checkBoxPM = new System.Windows.Forms.CheckBox();
            this.checkBoxAvail = new System.Windows.Forms.CheckBox();
            this.textBoxHoursPerShift = new C1.Win.C1Input.C1NumericEdit();
            this.labelHoursPerShift = new System.Windows.Forms.Label();
            this.labelShiftsPerWeek = new System.Windows.Forms.Label();
            this.textBoxShiftsPerWeek = new C1.Win.C1Input.C1NumericEdit();
            this.groupBoxVehicleProperties = new System.Windows.Forms.GroupBox();
            this.panelVehicleProperties = new System.Windows.Forms.Panel();
            this.machineTable = new NETFlexGrid.NETFlexGrid();
            this.labelVehiclesCaption = new System.Windows.Forms.Label();
            this.labelVehicleOptionalCaption = new System.Windows.Forms.Label();
            this.labelShiftScheduleInfoCaption = new System.Windows.Forms.Label();
            this.labelOtherVehicleInfo = new System.Windows.Forms.Label();
            this.panelVehicles = new ExtendedPanel.ExtendedPanel();
            this.panelVehicleOptional = new ExtendedPanel.ExtendedPanel();
            this.panelShiftScheduleInfo = new ExtendedPanel.ExtendedPanel();
            this.extendedAllVehicleSettings = new ExtendedPanel.ExtendedPanel();
            this.textBoxGeneralAvailability = new C1.Win.C1Input.C1NumericEdit();
            this.labelGeneralVehicleAvailability = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.contextMenuVehicleTable = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.duplicateVehicleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCopyVehicle = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPasteVehicle = new System.Windows.Forms.ToolStripMenuItem();
            this.checkBoxIncludeMicroAvailabilities = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxHoursPerShift)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxShiftsPerWeek)).BeginInit();
            this.groupBoxVehicleProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.machineTable)).BeginInit();
            this.panelVehicles.SuspendLayout();
            this.panelVehicleOptional.SuspendLayout();
            this.panelShiftScheduleInfo.SuspendLayout();
            this.extendedAllVehicleSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuVehicleTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonRemove
            // 
            this.buttonRemove.BackColor = System.Drawing.Color.Transparent;
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonRemove.Location = new System.Drawing.Point(109, 42);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(96, 24);
            this.buttonRemove.TabIndex = 1;
            this.buttonRemove.Text = "Remove...";
            this.buttonRemove.UseVisualStyleBackColor = false;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.BackColor = System.Drawing.Color.Transparent;
            this.buttonAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonAdd.Location = new System.Drawing.Point(5, 42);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(96, 24);
            this.buttonAdd.TabIndex = 0;
            this.buttonAdd.Text = "Add...";
            this.buttonAdd.UseVisualStyleBackColor = false;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonMCost
            // 
            this.buttonMCost.BackColor = System.Drawing.Color.Transparent;
            this.buttonMCost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonMCost.Location = new System.Drawing.Point(24, 72);
            this.buttonMCost.Name = "buttonMCost";
            this.buttonMCost.Size = new System.Drawing.Size(160, 24);
            this.buttonMCost.TabIndex = 1;
            this.buttonMCost.Text = "Vehicle costs";
            this.buttonMCost.UseVisualStyleBackColor = false;
            this.buttonMCost.Click += new System.EventHandler(this.buttonMCost_Click);
            // 
            // buttonOCost
            // 
            this.buttonOCost.BackColor = System.Drawing.Color.Transparent;
            this.buttonOCost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonOCost.Location = new System.Drawing.Point(24, 40);
            this.buttonOCost.Name = "buttonOCost";
            this.buttonOCost.Size = new System.Drawing.Size(160, 24);
            this.buttonOCost.TabIndex = 0;
            this.buttonOCost.Text = "Operator costs";
            this.buttonOCost.UseVisualStyleBackColor = false;
            this.buttonOCost.Click += new System.EventHandler(this.buttonOCost_Click);
            // 
            // buttonShift
            // 
            this.buttonShift.BackColor = System.Drawing.Color.Transparent;
            this.buttonShift.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonShift.Location = new System.Drawing.Point(32, 40);
            this.buttonShift.Name = "buttonShift";
            this.buttonShift.Size = new System.Drawing.Size(160, 24);
            this.buttonShift.TabIndex = 0;
            this.buttonShift.Text = "Shift schedules";
            this.buttonShift.UseVisualStyleBackColor = false;
            this.buttonShift.Click += new System.EventHandler(this.buttonShift_Click);
            // 
            // checkBoxPM
            // 
            this.checkBoxPM.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxPM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxPM.Location = new System.Drawing.Point(16, 66);
            this.checkBoxPM.Name = "checkBoxPM";
            this.checkBoxPM.Size = new System.Drawing.Size(192, 24);
            this.checkBoxPM.TabIndex = 1;
            this.checkBoxPM.Text = "Include PM scheduling";
            this.checkBoxPM.CheckedChanged += new System.EventHandler(this.checkBoxPM_CheckedChanged);
            // 
            // checkBoxAvail
            // 
            this.checkBoxAvail.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxAvail.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxAvail.Location = new System.Drawing.Point(16, 34);
            this.checkBoxAvail.Name = "checkBoxAvail";
            this.checkBoxAvail.Size = new System.Drawing.Size(192, 16);
            this.checkBoxAvail.TabIndex = 0;
            this.checkBoxAvail.Text = "Include availabilities";
            this.checkBoxAvail.CheckedChanged += new System.EventHandler(this.checkBoxAvail_CheckedChanged);
            // 
            // textBoxHoursPerShift
            // 
            this.textBoxHoursPerShift.CustomFormat = "#0.#";
            this.textBoxHoursPerShift.DataType = typeof(double);
            this.textBoxHoursPerShift.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxHoursPerShift.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxHoursPerShift.Location = new System.Drawing.Point(152, 32);
            this.textBoxHoursPerShift.Name = "textBoxHoursPerShift";
            this.textBoxHoursPerShift.ErrorInfo.CanLoseFocus = true;
            this.textBoxHoursPerShift.ErrorInfo.ShowErrorMessage = false;
            this.textBoxHoursPerShift.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0d, 99.9, true, true)});
            this.textBoxHoursPerShift.Size = new System.Drawing.Size(56, 20);
            this.textBoxHoursPerShift.TabIndex = 1;
            this.textBoxHoursPerShift.Tag = null;
            this.textBoxHoursPerShift.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxHoursPerShift.Value = 0d;
            this.textBoxHoursPerShift.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxHoursPerShift.Leave += new System.EventHandler(this.textBoxShift_Leave);
            // 
            // labelHoursPerShift
            // 
            this.labelHoursPerShift.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHoursPerShift.Location = new System.Drawing.Point(16, 40);
            this.labelHoursPerShift.Name = "labelHoursPerShift";
            this.labelHoursPerShift.Size = new System.Drawing.Size(96, 16);
            this.labelHoursPerShift.TabIndex = 0;
            this.labelHoursPerShift.Text = "Hours / Shift:";
            // 
            // labelShiftsPerWeek
            // 
            this.labelShiftsPerWeek.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelShiftsPerWeek.Location = new System.Drawing.Point(16, 64);
            this.labelShiftsPerWeek.Name = "labelShiftsPerWeek";
            this.labelShiftsPerWeek.Size = new System.Drawing.Size(96, 16);
            this.labelShiftsPerWeek.TabIndex = 0;
            this.labelShiftsPerWeek.Text = "Shifts / Wk:";
            // 
            // textBoxShiftsPerWeek
            // 
            this.textBoxShiftsPerWeek.CustomFormat = "#0";
            this.textBoxShiftsPerWeek.DataType = typeof(int);
            this.textBoxShiftsPerWeek.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxShiftsPerWeek.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxShiftsPerWeek.Location = new System.Drawing.Point(152, 56);
            this.textBoxShiftsPerWeek.Name = "textBoxShiftsPerWeek";
            this.textBoxShiftsPerWeek.ErrorInfo.CanLoseFocus = true;
            this.textBoxShiftsPerWeek.ErrorInfo.ShowErrorMessage = false;
            this.textBoxShiftsPerWeek.Size = new System.Drawing.Size(56, 20);
            this.textBoxShiftsPerWeek.TabIndex = 2;
            this.textBoxShiftsPerWeek.Tag = null;
            this.textBoxShiftsPerWeek.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxShiftsPerWeek.Value = 0;
            this.textBoxShiftsPerWeek.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxShiftsPerWeek.Leave += new System.EventHandler(this.textBoxShift_Leave);
            // 
            // groupBoxVehicleProperties
            // 
            this.groupBoxVehicleProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.groupBoxVehicleProperties.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxVehicleProperties.Controls.Add(this.panelVehicleProperties);
            this.groupBoxVehicleProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxVehicleProperties.ForeColor = System.Drawing.Color.Black;
            this.groupBoxVehicleProperties.Location = new System.Drawing.Point(7, 10);
            this.groupBoxVehicleProperties.Name = "groupBoxVehicleProperties";
            this.groupBoxVehicleProperties.Size = new System.Drawing.Size(256, 310);
            this.groupBoxVehicleProperties.TabIndex = 4;
            this.groupBoxVehicleProperties.TabStop = false;
            this.groupBoxVehicleProperties.Text = "Test";
            this.groupBoxVehicleProperties.Resize += new System.EventHandler(this.groupBoxVehicleProperties_Resize);
            // 
            // panelVehicleProperties
            // 
            this.panelVehicleProperties.AutoScroll = true;
            this.panelVehicleProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelVehicleProperties.Location = new System.Drawing.Point(3, 16);
            this.panelVehicleProperties.Name = "panelVehicleProperties";
            this.panelVehicleProperties.Size = new System.Drawing.Size(250, 291);
            this.panelVehicleProperties.TabIndex = 0;
            // 
            // machineTable
            // 
            this.machineTable.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.machineTable.AllowFiltering = true;
            this.machineTable.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.Columns;
            this.machineTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.machineTable.AutoAdjustSize = false;
            this.machineTable.AutoClipboard = true;
            this.machineTable.ColumnInfo = resources.GetString("machineTable.ColumnInfo");
            this.machineTable.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.machineTable.EnableContextMenu = false;
            this.machineTable.ExtendLastCol = true;
            this.machineTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.machineTable.Location = new System.Drawing.Point(5, 82);
            this.machineTable.Name = "machineTable";
            this.machineTable.Rows.Count = 1;
            this.machineTable.Rows.DefaultSize = 19;
            this.machineTable.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.machineTable.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.WhenEditing;
            this.machineTable.Size = new System.Drawing.Size(610, 243);
            this.machineTable.StyleInfo = resources.GetString("machineTable.StyleInfo");
            this.machineTable.TabIndex = 2;
            this.machineTable.BeforeSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.machineTable_BeforeSort);
            this.machineTable.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.machineTable_AfterResizeColumn);
            this.machineTable.AfterScroll += new C1.Win.C1FlexGrid.RangeEventHandler(this.machineTable_AfterScroll);
            this.machineTable.BeforeRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.machineTable_BeforeRowColChange);
            this.machineTable.SelChange += new System.EventHandler(this.machineTable_SelChange);
            this.machineTable.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.machineTable_BeforeEdit);
            this.machineTable.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.machineTable_CellChanged);
            this.machineTable.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.machineTable_OwnerDrawCell);
            this.machineTable.AfterFilter += new System.EventHandler(this.machineTable_AfterFilter);
            this.machineTable.MouseHover += new System.EventHandler(this.machineTable_MouseHover);
            this.machineTable.MouseMove += new System.Windows.Forms.MouseEventHandler(this.machineTable_MouseMove);
            this.machineTable.MouseUp += new System.Windows.Forms.MouseEventHandler(this.machineTable_MouseUp);
            // 
            // labelVehiclesCaption
            // 
            this.labelVehiclesCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVehiclesCaption.Location = new System.Drawing.Point(13, 10);
            this.labelVehiclesCaption.Name = "labelVehiclesCaption";
            this.labelVehiclesCaption.Size = new System.Drawing.Size(100, 16);
            this.labelVehiclesCaption.TabIndex = 0;
            this.labelVehiclesCaption.Text = "Vehicles";
            // 
            // labelVehicleOptionalCaption
            // 
            this.labelVehicleOptionalCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVehicleOptionalCaption.Location = new System.Drawing.Point(16, 16);
            this.labelVehicleOptionalCaption.Name = "labelVehicleOptionalCaption";
            this.labelVehicleOptionalCaption.Size = new System.Drawing.Size(184, 16);
            this.labelVehicleOptionalCaption.TabIndex = 3;
            this.labelVehicleOptionalCaption.Text = "Costs";
            // 
            // labelShiftScheduleInfoCaption
            // 
            this.labelShiftScheduleInfoCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelShiftScheduleInfoCaption.Location = new System.Drawing.Point(16, 16);
            this.labelShiftScheduleInfoCaption.Name = "labelShiftScheduleInfoCaption";
            this.labelShiftScheduleInfoCaption.Size = new System.Drawing.Size(184, 16);
            this.labelShiftScheduleInfoCaption.TabIndex = 3;
            this.labelShiftScheduleInfoCaption.Text = "Shift schedule info";
            // 
            // labelOtherVehicleInfo
            // 
            this.labelOtherVehicleInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelOtherVehicleInfo.Location = new System.Drawing.Point(16, 16);
            this.labelOtherVehicleInfo.Name = "labelOtherVehicleInfo";
            this.labelOtherVehicleInfo.Size = new System.Drawing.Size(152, 16);
            this.labelOtherVehicleInfo.TabIndex = 3;
            this.labelOtherVehicleInfo.Text = "All vehicle settings";
            // 
            // panelVehicles
            // 
            this.panelVehicles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelVehicles.BackColor = System.Drawing.SystemColors.Control;
            this.panelVehicles.BorderColor = System.Drawing.Color.Gray;
            this.panelVehicles.CaptionColorOne = System.Drawing.Color.White;
            this.panelVehicles.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelVehicles.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelVehicles.CaptionTextColor = System.Drawing.Color.Black;
            this.panelVehicles.Controls.Add(this.panelVehicleOptional);
            this.panelVehicles.Controls.Add(this.panelShiftScheduleInfo);
            this.panelVehicles.Controls.Add(this.extendedAllVehicleSettings);
            this.panelVehicles.Controls.Add(this.splitContainer1);
            this.panelVehicles.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelVehicles.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelVehicles.Location = new System.Drawing.Point(16, 16);
            this.panelVehicles.Name = "panelVehicles";
            this.panelVehicles.ShowCaption = false;
            this.panelVehicles.Size = new System.Drawing.Size(912, 456);
            this.panelVehicles.TabIndex = 15;
            this.panelVehicles.Resize += new System.EventHandler(this.panelVehicles_Resize);
            // 
            // panelVehicleOptional
            // 
            this.panelVehicleOptional.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelVehicleOptional.BorderColor = System.Drawing.Color.Gray;
            this.panelVehicleOptional.CaptionColorOne = System.Drawing.Color.White;
            this.panelVehicleOptional.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelVehicleOptional.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelVehicleOptional.CaptionTextColor = System.Drawing.Color.Black;
            this.panelVehicleOptional.Controls.Add(this.buttonMCost);
            this.panelVehicleOptional.Controls.Add(this.labelVehicleOptionalCaption);
            this.panelVehicleOptional.Controls.Add(this.buttonOCost);
            this.panelVehicleOptional.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelVehicleOptional.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelVehicleOptional.Location = new System.Drawing.Point(8, 336);
            this.panelVehicleOptional.Name = "panelVehicleOptional";
            this.panelVehicleOptional.ShowCaption = false;
            this.panelVehicleOptional.Size = new System.Drawing.Size(216, 112);
            this.panelVehicleOptional.TabIndex = 16;
            // 
            // panelShiftScheduleInfo
            // 
            this.panelShiftScheduleInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelShiftScheduleInfo.BorderColor = System.Drawing.Color.Gray;
            this.panelShiftScheduleInfo.CaptionColorOne = System.Drawing.Color.White;
            this.panelShiftScheduleInfo.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelShiftScheduleInfo.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelShiftScheduleInfo.CaptionTextColor = System.Drawing.Color.Black;
            this.panelShiftScheduleInfo.Controls.Add(this.labelShiftsPerWeek);
            this.panelShiftScheduleInfo.Controls.Add(this.textBoxShiftsPerWeek);
            this.panelShiftScheduleInfo.Controls.Add(this.labelHoursPerShift);
            this.panelShiftScheduleInfo.Controls.Add(this.labelShiftScheduleInfoCaption);
            this.panelShiftScheduleInfo.Controls.Add(this.textBoxHoursPerShift);
            this.panelShiftScheduleInfo.Controls.Add(this.buttonShift);
            this.panelShiftScheduleInfo.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelShiftScheduleInfo.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelShiftScheduleInfo.Location = new System.Drawing.Point(232, 336);
            this.panelShiftScheduleInfo.Name = "panelShiftScheduleInfo";
            this.panelShiftScheduleInfo.ShowCaption = false;
            this.panelShiftScheduleInfo.Size = new System.Drawing.Size(216, 112);
            this.panelShiftScheduleInfo.TabIndex = 16;
            // 
            // extendedAllVehicleSettings
            // 
            this.extendedAllVehicleSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedAllVehicleSettings.BorderColor = System.Drawing.Color.Gray;
            this.extendedAllVehicleSettings.CaptionColorOne = System.Drawing.Color.White;
            this.extendedAllVehicleSettings.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedAllVehicleSettings.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedAllVehicleSettings.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedAllVehicleSettings.Controls.Add(this.checkBoxIncludeMicroAvailabilities);
            this.extendedAllVehicleSettings.Controls.Add(this.textBoxGeneralAvailability);
            this.extendedAllVehicleSettings.Controls.Add(this.checkBoxPM);
            this.extendedAllVehicleSettings.Controls.Add(this.checkBoxAvail);
            this.extendedAllVehicleSettings.Controls.Add(this.labelOtherVehicleInfo);
            this.extendedAllVehicleSettings.Controls.Add(this.labelGeneralVehicleAvailability);
            this.extendedAllVehicleSettings.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedAllVehicleSettings.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedAllVehicleSettings.Location = new System.Drawing.Point(456, 336);
            this.extendedAllVehicleSettings.Name = "extendedAllVehicleSettings";
            this.extendedAllVehicleSettings.ShowCaption = false;
            this.extendedAllVehicleSettings.Size = new System.Drawing.Size(448, 112);
            this.extendedAllVehicleSettings.TabIndex = 16;
            // 
            // textBoxGeneralAvailability
            // 
            this.textBoxGeneralAvailability.CustomFormat = "##0";
            this.textBoxGeneralAvailability.DataType = typeof(double);
            this.textBoxGeneralAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxGeneralAvailability.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxGeneralAvailability.Location = new System.Drawing.Point(192, 87);
            this.textBoxGeneralAvailability.Name = "textBoxGeneralAvailability";
            this.textBoxGeneralAvailability.ErrorInfo.CanLoseFocus = true;
            this.textBoxGeneralAvailability.ErrorInfo.ShowErrorMessage = false;
            this.textBoxGeneralAvailability.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1d, 100d, true, true)});
            this.textBoxGeneralAvailability.Size = new System.Drawing.Size(56, 20);
            this.textBoxGeneralAvailability.TabIndex = 2;
            this.textBoxGeneralAvailability.Tag = null;
            this.textBoxGeneralAvailability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxGeneralAvailability.Value = 0d;
            this.textBoxGeneralAvailability.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxGeneralAvailability.TextChanged += new System.EventHandler(this.textBoxGeneralAvailability_TextChanged);
            this.textBoxGeneralAvailability.Leave += new System.EventHandler(this.textBoxGeneralAvailability_Leave);
            // 
            // labelGeneralVehicleAvailability
            // 
            this.labelGeneralVehicleAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGeneralVehicleAvailability.Location = new System.Drawing.Point(16, 90);
            this.labelGeneralVehicleAvailability.Name = "labelGeneralVehicleAvailability";
            this.labelGeneralVehicleAvailability.Size = new System.Drawing.Size(184, 16);
            this.labelGeneralVehicleAvailability.TabIndex = 0;
            this.labelGeneralVehicleAvailability.Text = "Availability for development:";
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(8, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.labelVehiclesCaption);
            this.splitContainer1.Panel1.Controls.Add(this.machineTable);
            this.splitContainer1.Panel1.Controls.Add(this.buttonAdd);
            this.splitContainer1.Panel1.Controls.Add(this.buttonRemove);
            this.splitContainer1.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel1_Paint);
            this.splitContainer1.Panel1.Resize += new System.EventHandler(this.splitContainer1_Panel1_Resize);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBoxVehicleProperties);
            this.splitContainer1.Size = new System.Drawing.Size(896, 327);
            this.splitContainer1.SplitterDistance = 622;
            this.splitContainer1.TabIndex = 18;
            // 
            // contextMenuVehicleTable
            // 
            this.contextMenuVehicleTable.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.duplicateVehicleToolStripMenuItem,
            this.toolStripMenuItemCopyVehicle,
            this.toolStripMenuItemPasteVehicle});
            this.contextMenuVehicleTable.Name = "contextMenuVehicleTable";
            this.contextMenuVehicleTable.Size = new System.Drawing.Size(165, 70);
            this.contextMenuVehicleTable.Opening += new System.ComponentModel.CancelEventHandler(this.OnMenuOpening);
            // 
            // duplicateVehicleToolStripMenuItem
            // 
            this.duplicateVehicleToolStripMenuItem.Name = "duplicateVehicleToolStripMenuItem";
            this.duplicateVehicleToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.duplicateVehicleToolStripMenuItem.Text = "Duplicate vehicle";
            this.duplicateVehicleToolStripMenuItem.Click += new System.EventHandler(this.OnDuplicateVehicle);
            // 
            // toolStripMenuItemCopyVehicle
            // 
            this.toolStripMenuItemCopyVehicle.Name = "toolStripMenuItemCopyVehicle";
            this.toolStripMenuItemCopyVehicle.Size = new System.Drawing.Size(164, 22);
            this.toolStripMenuItemCopyVehicle.Text = "Copy vehicle";
            this.toolStripMenuItemCopyVehicle.Click += new System.EventHandler(this.OnCopyVehicle);
            // 
            // toolStripMenuItemPasteVehicle
            // 
            this.toolStripMenuItemPasteVehicle.Name = "toolStripMenuItemPasteVehicle";
            this.toolStripMenuItemPasteVehicle.Size = new System.Drawing.Size(164, 22);
            this.toolStripMenuItemPasteVehicle.Text = "Paste";
            this.toolStripMenuItemPasteVehicle.Visible = false;
            this.toolStripMenuItemPasteVehicle.Click += new System.EventHandler(this.OnPasteVehicle);
            // 
            // checkBoxIncludeMicroAvailabilities
            // 
            this.checkBoxIncludeMicroAvailabilities.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxIncludeMicroAvailabilities.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxIncludeMicroAvailabilities.Location = new System.Drawing.Point(16, 50);
            this.checkBoxIncludeMicroAvailabilities.Name = "checkBoxIncludeMicroAvailabilities";
            this.checkBoxIncludeMicroAvailabilities.Size = new System.Drawing.Size(192, 16);
            this.checkBoxIncludeMicroAvailabilities.TabIndex = 4;
            this.checkBoxIncludeMicroAvailabilities.Text = "Include micro availabilities";
            this.checkBoxIncludeMicroAvailabilities.CheckedChanged += new System.EventHandler(this.checkBoxIncludeMicroAvailabilities_CheckedChanged);
            // 
            // FleetForm
            // 
            this.Controls.Add(this.panelVehicles);
            this.Name = "FleetForm";
            this.Size = new System.Drawing.Size(944, 488);
            this.Load += new System.EventHandler(this.FleetForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxHoursPerShift)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxShiftsPerWeek)).EndInit();
            this.groupBoxVehicleProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.machineTable)).EndInit();
            this.panelVehicles.ResumeLayout(false);
            this.panelVehicleOptional.ResumeLayout(false);
            this.panelShiftScheduleInfo.ResumeLayout(false);
            this.extendedAllVehicleSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuVehicleTable.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void groupBoxVehicleProperties_Resize(object sender, EventArgs e)
        {
            return;
        }

        /// <summary>
        /// Runs after the grid scrolls. A row's buttons are shown only when the row lies in the
        /// visible range and that range includes column 6 (availability) or column 7 (micro). Shown
        /// buttons are moved onto their cell rectangles. The flags are cleared for rows outside the
        /// range; availability buttons are touched only in advanced mode.
        /// </summary>
        private void AdjustButtonsInGrid(C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            splitContainer1.Panel1.Invalidate(new Rectangle(machineTable.Right, machineTable.Top, splitContainer1.Panel1.Width - 2, machineTable.Bottom), false);

            UserDataInfo udi = null;

            machineTable.SuspendLayout();
            bool beingScrolled = false;
            bool beingScrolled2 = false;
            for (int i = 1; i < machineTable.Rows.Count; i++)
            {
                udi = (UserDataInfo)machineTable.Rows[i].UserData;
                if (udi != null)
                {
                    if (e.NewRange.ContainsRow(i))
                    {
                        if (e.NewRange.ContainsCol(6))
                        {
                            beingScrolled = true;
                        }
                        if (e.NewRange.ContainsCol(7))
                        {
                            beingScrolled2 = true;
                        }
                    }
                    else
                    {
                        beingScrolled = beingScrolled2 = false;
                    }

                    if (!UseEasyAvailability)
                    {
                        if (udi.AvailableButton != null)
                        {
                            udi.AvailableButton.Visible = beingScrolled;
                        }
                    }

                    if (udi.MicroAvailableButton != null)
                    {
                        udi.MicroAvailableButton.Visible = beingScrolled2;
                    }
                }
                if (beingScrolled && (udi.AvailableButton != null))
                {
                    var r = machineTable.GetCellRect(i, 6, false); //Availability column
                    udi.AvailableButton.Location = new Point(r.Left, r.Top);
                }
                if (beingScrolled2 && (udi.MicroAvailableButton != null))
                {
                    var r = machineTable.GetCellRect(i, 7, false); //Micro column
                    udi.MicroAvailableButton.Location = new Point(r.Left, r.Top);
                }

            }

            machineTable.ResumeLayout();
            return;
        }

        /// <summary>
        /// The flag goes to the list first, because SetAvailabilityColumn reads it to enable or
        /// disable the micro buttons.
        /// </summary>
        private void checkBoxIncludeMicroAvailabilities_CheckedChanged(object sender, EventArgs e)
        {
            this.Vehicles.MicroAvailabilityEnabled = this.checkBoxIncludeMicroAvailabilities.Checked;
            this.ControlValueChanged();
            this.SetAvailabilityColumn();
        }
        #endregion
        #region Own datatyped columns

        /// <summary>
        /// Orders shifts by Name, then by GUID, so ShiftHashTable lists them alphabetically and
        /// keeps two shifts with the same name as separate entries. A null Name on s1 throws.
        /// </summary>
        public class ShiftComparer : IComparer<Shift>
        {

            #region IComparer<Shift> Members

            public int Compare(Shift s1, Shift s2)
            {
                int retVal = s1.Name.CompareTo(s2.Name);
                if (0 == retVal)
                {
                    return s1.GUID.CompareTo(s2.GUID);
                }
                else
                {
                    return retVal;
                }
            }

            #endregion
        }
        #endregion
    }
}
