/*
 * Shows and edits the settings of one or more recipient locations in one dialog, writing changes
 * straight into the location objects the caller passed in. The constructor builds the controls,
 * fills the combo boxes in Init, then LoadData shows the first location's values and colours any
 * control whose value differs across the selection. Every edit handler goes through
 * ControlValueChanged, which sets that control's Tag and the dirty flag. SaveData later writes
 * only tagged controls into each location and then calls the dirty callback. OK and Cancel both
 * reach SaveData and keep the form open on failure, and the request schedule is edited in a
 * separate ProductionPlanForm and held in ThePlan until saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;
using SimCore;
using SimDataStorage;
using SyvoLia;
using SyvoLia.Baseclasses;
using Cloner = SyvoLia.Baseclasses.Cloner;

namespace MineSimulator.Dialog_boxes
{
    /// <summary>
    /// Dialogbox to edit recipients
    /// </summary>
    public class PropertyRecipient : Form
    {
        /// <summary>
        /// The list of recipients being edited
        /// </summary>
        private List<RecipientLocationData> LocationList;
        /// <summary>
        /// If dialogbox changed something
        /// </summary>
        private bool dirty;
        /// <summary>
        /// The color signalling different
        /// </summary>
        public Color ColorDifferent = DataStorage.ColorDifferent;

        /// <summary>
        /// Callback to signal dirty
        /// </summary>
        private DirtyDelegate DirtyCallback;

        /// <summary>
        /// Request schedule the dialog will assign: LoadData takes it from the first location, the
        /// Edit button may replace it, and SaveData hands this same object to every location once
        /// the button is tagged.
        /// </summary>
        private ProductionPlanData ThePlan;
        private System.Windows.Forms.DateTimePicker dateTimePickerAvailableAtDate;
        private System.Windows.Forms.Label labelStartNoEarlierThanDate;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox checkBoxUseAvailability;
        private System.Windows.Forms.Label labelTonnageBetweenFailure;
        private System.Windows.Forms.Label labelTimeToRepair;
        /// <summary>
        /// Time to repair in hours; enabled only while the availability check box is checked.
        /// </summary>
        private C1.Win.C1Input.C1NumericEdit textBoxTimeToRepair;
        private C1.Win.C1Input.C1NumericEdit textBoxTonnageBetweenFailure;
        /// <summary>
        /// Items are added in Init in the order All, Ore, Waste, and LoadData and SaveData rely on
        /// those indexes.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxRecieveType;
        private System.Windows.Forms.Label labelRecieveType;
        /// <summary>
        /// Holds only ShiftScheduleInfo items, with the none entry first; selection is matched by
        /// GUID.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxShiftSchedule;
        private System.Windows.Forms.Label labelShift;
        /// <summary>
        /// Plain text box holding either a whole number or the unlimited word; its only tagging
        /// path is the Leave handler.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxDumpSpots;
        /// <summary>
        /// Handle to current data
        /// </summary>
        protected ModelDataHolder ModelData;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private ExtendedPanel.ExtendedPanel panelCommon;
        private System.Windows.Forms.Label labelTimeUntilOperational;
        private C1.Win.C1Input.C1NumericEdit textBoxTimeUntilOperational;
        private System.Windows.Forms.Label labelDumpSpots;
        /// <summary>
        /// Period length in hours; SaveData turns it back into seconds.
        /// </summary>
        private C1.Win.C1Input.C1NumericEdit textBoxAllowAmountPeriod;
        private NETFlexGrid.NETFlexGrid netFlexGridAmountPerPeriod;
        private System.Windows.Forms.Label labelPeriodLength;
        private System.Windows.Forms.Label labelAllowedAmount;
        /// <summary>
        /// The three radio buttons choose one allow-amount mode; their CheckedChanged handlers tag
        /// whichever radio changed state.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButtonAllowUnlimitedAmount;
        private System.Windows.Forms.RadioButton radioButtonUseEasyRequest;
        private System.Windows.Forms.RadioButton radioButtonUseRequestSchedule;
        private System.Windows.Forms.Label labelRequestSchedule;
        private System.Windows.Forms.Button buttonRequestSchedule;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelBufferCapacity;
        private C1.Win.C1Input.C1NumericEdit textBoxBufferCapacity;
        /// <summary>
        /// Text label capacity
        /// </summary>
        public System.Windows.Forms.Label labelCapacityPerHour;
        private C1.Win.C1Input.C1NumericEdit textBoxCapacityPerHour;
        private System.Windows.Forms.CheckBox checkBoxUnlimitedcapacity;
        /// <summary>
        /// This button's DialogResult is OK, so a click closes the form unless IDOK_Click resets
        /// DialogResult.
        /// </summary>
        private System.Windows.Forms.Button IDOK;
        private System.Windows.Forms.Button IDCancel;
        /// <summary>
        /// Handle for Designer
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="locList"></param>
        /// <param name="dirtyCallback"></param>
        /// <param name="modelData"></param>
        public PropertyRecipient(List<LocationData> locList, DirtyDelegate dirtyCallback, ModelDataHolder modelData)
        {
            // Creates and wires all controls; Init and LoadData below use them, so this must run
            // first.
            InitializeComponent();

            this.ModelData = modelData;
            // Called by SaveData only when the dialog recorded an edit; it may be null.
            this.DirtyCallback = dirtyCallback;

            // The cast keeps the caller's objects, so SaveData changes them in place. An element
            // that is not a RecipientLocationData throws InvalidCastException here.
            LocationList = locList.ConvertAll(LocConverter);

            // Init must run before LoadData, because LoadData selects combo box indexes that exist
            // only after Init adds the items.
            Init();

            // With an empty list the load loop does not run and the controls keep their designer
            // defaults.
            LoadData(LocationList);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit dispose and only if one exists; base
            // disposal runs in every case.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Inits controls with default values
        /// </summary>
        private void Init()
        {            
            // Colours come from the shared DataStorage instance, so every dialog using it looks
            // the same.
            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelCommon.BackColor = DataStorage.Instance.FrameBackgroundColor;
            // The weight unit text from the settings is placed into the capacity labels' resource
            // formats.
            this.labelCapacityPerHour.Text = string.Format(MineSim.Label_CapacityPerHour_Text, ModelData.Settings.WeightUnitStringTonne);
            this.labelBufferCapacity.Text = string.Format(MineSim.Label_MaximumBufferCapacity_Text, ModelData.Settings.WeightUnitStringTonne);
            if (DataStorage.DialogIcon != null)
            {
                this.Icon = DataStorage.DialogIcon;
            }

            // The allowed-amount label takes its unit from the settings' TonString.
            this.labelAllowedAmount.Text = string.Format("Allowed amount each period ({0}):", ModelData.Settings.TonString);
            this.labelBufferCapacity.Text = string.Format("Buffer capacity ({0})", ModelData.Settings.TonString);
            this.labelCapacityPerHour.Text = string.Format("Buffer empty speed/hour ({0})", ModelData.Settings.TonString);
            // Item order fixes the meaning of SelectedIndex: 0 is both rock types, 1 is ore only,
            // 2 is waste only.
            this.comboBoxRecieveType.Items.Add(MineSim.General_AllWord_Text);
            this.comboBoxRecieveType.Items.Add(MineSim.General_OreWord_Text);
            this.comboBoxRecieveType.Items.Add(MineSim.General_WasteWord_Text);
            // The first entry wraps no schedule and shows the none word, so a location without a
            // schedule can still be matched by GUID.
            this.comboBoxShiftSchedule.Items.Add(new ShiftScheduleInfo(null, MineSim.General_NoneWord));
            // One entry per defined shift schedule, in list order, after the none entry.
            for (int i = 0; i < ModelDataHolder.DefinedShiftSchedules.Count; i++)
            {
                this.comboBoxShiftSchedule.Items.Add(new ShiftScheduleInfo(ModelDataHolder.DefinedShiftSchedules[i],null));
            }
        }

        /// <summary>
        /// Loads data into controls
        /// </summary>
        private void LoadData(List<RecipientLocationData> locList)
        {
            RecipientLocationData locFirst = null;
            RecipientLocationData loc = null;

            // Each selected location is visited once; with a single location the loop only loads
            // values.
            for (int j = 0; j < locList.Count; j++)
            {
                loc = locList[j];
                // locFirst stays null during the first pass, so that pass loads the values. Later
                // passes compare with the first location and colour the control on any difference.
                // Where the else branch has no locFirst check, later matching locations rewrite
                // the same value.
                if (locFirst != null && locFirst.Name != loc.Name)
                {
                    textBoxName.BackColor = ColorDifferent;
                }
                else
                {
                    textBoxName.Text = loc.Name;
                }
                if (locFirst != null && locFirst.TimeUntilOperational != loc.TimeUntilOperational)
                {
                    this.textBoxTimeUntilOperational.BackColor = ColorDifferent;
                }
                else
                {
                    // Times are kept in seconds and shown in hours, so 5400 s shows as 1.5.
                    this.textBoxTimeUntilOperational.Value = loc.TimeUntilOperational / 3600.0;
                }

                if (locFirst != null && locFirst.AvailableDate != loc.AvailableDate)
                {
                    dateTimePickerAvailableAtDate.BackColor = ColorDifferent;
                }
                else if (locFirst == null)
                {
                    // DateTime.MinValue is shown as the picker's MinDate, because the picker
                    // rejects values below MinDate.
                    if (loc.AvailableDate == DateTime.MinValue)
                    {
                        dateTimePickerAvailableAtDate.Value = dateTimePickerAvailableAtDate.MinDate;
                    }
                    else
                    {
                        dateTimePickerAvailableAtDate.Value = loc.AvailableDate;
                    }
                }

                if (locFirst != null && locFirst.UnlimitedCapacity != loc.UnlimitedCapacity)
                {
                    checkBoxUnlimitedcapacity.BackColor = ColorDifferent;
                }
                else if (locFirst == null)
                {
                    checkBoxUnlimitedcapacity.Checked = loc.UnlimitedCapacity;
                }

                if (locFirst != null && locFirst.DumpLocations != loc.DumpLocations)
                {
                    textBoxDumpSpots.BackColor = ColorDifferent;
                }
                else if (locFirst == null)
                {
                    // A negative count means unlimited dump spots.
                    if (loc.DumpLocations < 0)
                    {
                        textBoxDumpSpots.Text = MineSim.General_UnlimitedWord_Text;
                    }
                    else
                    {
                        textBoxDumpSpots.Text = loc.DumpLocations.ToString();
                    }
                }

                if (locFirst != null && !locFirst.ShiftScheduleGUID.Equals(loc.ShiftScheduleGUID))
                {
                    comboBoxShiftSchedule.BackColor = ColorDifferent;
                }
                else if (locFirst == null)
                {
                    // If no item has the location's GUID, nothing is selected.
                    for (int i = 0;i < comboBoxShiftSchedule.Items.Count;i++)
                    {
                        // Every item is a ShiftScheduleInfo because Init adds nothing else, so
                        // this cast holds.
                        if (((ShiftScheduleInfo)comboBoxShiftSchedule.Items[i]).GUID.Equals(loc.ShiftScheduleGUID))
                        {
                            comboBoxShiftSchedule.SelectedIndex = i;
                            break;
                        }
                    }
                }
                if (locFirst != null)
                {
                    int i = 0;
                    // Assumes every later location's array is at least as long as the first one's.
                    for (i = 0; i < locFirst.AllowedRockTypeToRecieve.Length; i++)
                    {
                        if (locFirst.AllowedRockTypeToRecieve[i] != loc.AllowedRockTypeToRecieve[i])
                        {
                            break;
                        }
                    }

                    if (i < locFirst.AllowedRockTypeToRecieve.Length)
                    {
                        comboBoxRecieveType.BackColor = ColorDifferent;
                    }
                }
                else if(locFirst == null)
                {
                    // Index 0 of the array is ore and index 1 is waste, matching the combo items
                    // All, Ore, Waste. A location that accepts neither is shown as Waste.
                    if (loc.AllowedRockTypeToRecieve[0] && loc.AllowedRockTypeToRecieve[1])
                    {
                        comboBoxRecieveType.SelectedIndex = 0;
                    }
                    else if (loc.AllowedRockTypeToRecieve[0])
                    {
                        comboBoxRecieveType.SelectedIndex = 1;
                    }
                    else
                    {
                        comboBoxRecieveType.SelectedIndex = 2;
                    }
                }

                // Only the capacity is compared. The empty speed is loaded from the same location,
                // so a difference in it alone is not highlighted.
                if (locFirst != null && locFirst.MaximumCapacityKilo != loc.MaximumCapacityKilo)
                {
                    this.textBoxBufferCapacity.BackColor = ColorDifferent;
                }
                else
                {
                    // Stored kilos are shown as tonnes through the settings conversion; the empty
                    // speed is converted the same way.
                    this.textBoxBufferCapacity.Value = ModelData.Settings.Convert2TonneFromKilos(loc.MaximumCapacityKilo);
                    this.textBoxCapacityPerHour.Value = ModelData.Settings.Convert2TonneFromKilos(loc.EmptyKiloSpeedPerHour);
                }

                if (locFirst != null && locFirst.UseAvailability != loc.UseAvailability)
                {
                    this.checkBoxUseAvailability.BackColor = ColorDifferent;
                }
                else if (locFirst == null)
                {
                    this.checkBoxUseAvailability.Checked = loc.UseAvailability;
                }

                if (locFirst != null && locFirst.MeanValueBetweenFailure != loc.MeanValueBetweenFailure)
                {
                    this.textBoxTonnageBetweenFailure.BackColor = ColorDifferent;
                }
                else if (locFirst == null)
                {
                    // Tonnage between failures is stored in kilos and shown in tonnes.
                    this.textBoxTonnageBetweenFailure.Value = ModelData.Settings.Convert2TonneFromKilos(loc.MeanValueBetweenFailure);
                }
                
                if (locFirst != null && locFirst.MeanTimeToRepair != loc.MeanTimeToRepair)
                {
                    this.textBoxTimeToRepair.BackColor = ColorDifferent;
                }
                else if (locFirst == null)
                {
                    // Repair time is stored in seconds and shown in hours, so 7200 shows as 2.
                    this.textBoxTimeToRepair.Value = loc.MeanTimeToRepair / 3600;
                }

                if (locFirst != null && locFirst.AllowAmountMode != loc.AllowAmountMode)
                {
                    radioButtonAllowUnlimitedAmount.BackColor = ColorDifferent;
                    radioButtonUseEasyRequest.BackColor = ColorDifferent;
                    radioButtonUseRequestSchedule.BackColor = ColorDifferent;
                }
                else
                {
                    // A mode outside these three cases leaves every radio button unchecked.
                    switch (loc.AllowAmountMode)
                    {
                        case RecipientLocationData.AllowEnum.UnlimitedAmount:
                            radioButtonAllowUnlimitedAmount.Checked = true;
                            break;
                        case RecipientLocationData.AllowEnum.EasyRequest:
                            radioButtonUseEasyRequest.Checked = true;
                            break;
                        case RecipientLocationData.AllowEnum.RequestSchedule:
                            radioButtonUseRequestSchedule.Checked = true;
                            break;
                    }
                }

                if (locFirst != null && locFirst.AllowedAmountTimePeriod != loc.AllowedAmountTimePeriod)
                {
                    this.textBoxAllowAmountPeriod.BackColor = ColorDifferent;
                }
                else if (locFirst == null)
                {
                    // Period length is stored in seconds and shown in hours, so 3600 shows as 1.
                    this.textBoxAllowAmountPeriod.Value = loc.AllowedAmountTimePeriod / 3600.0;
                }

                // Tables are compared with EqualsTo, not by reference, so equal contents in
                // separate objects are not coloured.
                if (locFirst != null && !locFirst.AllowedAmountPerPeriod.EqualsTo(loc.AllowedAmountPerPeriod))
                {
                    this.netFlexGridAmountPerPeriod.BackColor = ColorDifferent;
                }
                else if (locFirst == null)
                {
                    // The grid is resized to fit the table, and the growth dh is passed on to the
                    // panel, the controls below the grid and the form. For example, a grid 24 high
                    // whose last row ends at 75 gives dh = 51. This runs only for the first
                    // location, so the layout grows once.
                    int dh = netFlexGridAmountPerPeriod.Height;

                    // (int)(1.0 / FactorKilos2Tonnes) is the kilos per tonne; a factor of 0.001
                    // gives 1000.
                    GridUtil.CreateActivityTimeTable(ModelData, netFlexGridAmountPerPeriod, loc.AllowedAmountPerPeriod, Activity.ActivityTimeTypeEnum.Weight, true, (int)(1.0 / ModelData.Settings.FactorKilos2Tonnes), false, "Amount");

                    dh = netFlexGridAmountPerPeriod.Rows[netFlexGridAmountPerPeriod.Rows.Count - 1].Bottom - dh;

                    // The grid's maximum size allows for the growth plus a 4 pixel margin so the
                    // new rows stay visible.
                    netFlexGridAmountPerPeriod.SetMaximumSize(new System.Drawing.Size(netFlexGridAmountPerPeriod.Width, netFlexGridAmountPerPeriod.Height + dh + 4));

                    netFlexGridAmountPerPeriod.OnRowColChanged();

                    // Only controls below the grid move down; controls above it keep their place.
                    panelCommon.Height += dh;
                    labelRequestSchedule.Top += dh;
                    buttonRequestSchedule.Top += dh;
                    radioButtonUseRequestSchedule.Top += dh;
                    this.Height += dh;
                }

                if (locFirst != null && locFirst.RequestSchedule != loc.RequestSchedule)
                {
                    this.buttonRequestSchedule.BackColor = ColorDifferent;
                }
                else if (locFirst == null)
                {
                    // Only the first location's plan is kept; if another location's plan is a
                    // different object the button is coloured instead.
                    ThePlan = loc.RequestSchedule;
                }                

                if (j == 0)
                {
                    locFirst = loc;
                }
            }

            // Loading fired the change handlers, so the dialog is marked unchanged only after all
            // values are in place.
            dirty = false;

            // Setting the loaded values raised the change handlers, which tagged the controls.
            // Clearing the tags here makes SaveData write back only what the user touches later.
            // Without it, the first location's values would be copied onto all selected ones.
            ResetTAG(this.Controls);
        }

        /// <summary>
        /// Fills in control values into locations
        /// </summary>
        /// <returns>False if error</returns>
        private bool SaveData(out string error)
        {
            // Error text starts empty and is appended to when the allowed-amount table fails
            // verification.
            error = "";
            List<RecipientLocationData> traverseList = new List<RecipientLocationData>();
            // GetRange copies references, not objects, so writes in the loop change the caller's
            // locations.
            traverseList.AddRange(LocationList.GetRange(0, LocationList.Count));
            // A clone of the first location is put in front of the real ones, so the loop below
            // runs Count + 1 times and index 0 writes only to that clone. The selected locations
            // sit at indexes 1 to Count.
            traverseList.Insert(0, (RecipientLocationData)LocationList[0].Clone());
            RecipientLocationData loc = null;
            try
            {
                string errorActivity = "";
                string originalName = "";
                DistributionInfoList newActivity = null;
                // The name is checked only when the user edited it; an invalid name throws and is
                // caught below before anything is written.
                if (this.textBoxName.Tag != null)
                {
                    if (!CHelper.Instance.CheckString(this.textBoxName.Text))
                    {
                        throw new Exception("Location name is invalid!");
                    }

                    originalName = textBoxName.Text;
                }

                // Verification runs whether or not the grid was edited; when it fails the loop is
                // skipped and no location is changed.
                if (!GridUtil.VerifyActivityTable(this.netFlexGridAmountPerPeriod, false, out errorActivity))
                {
                    error += string.Format("Allowed amount table has some invalid value:\n{0}\n", errorActivity);
                }
                else
                {
                    if (this.netFlexGridAmountPerPeriod.Tag != null)
                    {
                        // Same kilos-per-tonne factor as LoadData uses to build the table, so
                        // values round-trip in the same unit.
                        GridUtil.SaveActivityTable(ModelData.Settings, this.netFlexGridAmountPerPeriod, Activity.ActivityTimeTypeEnum.Weight, (int)(1.0 / ModelData.Settings.FactorKilos2Tonnes), null);
                        // Read right after the grid save; each location later gets its own clone
                        // of it rather than a shared object.
                        newActivity = LocationList[0].AllowedAmountPerPeriod;
                    }

                    // Runs Count + 1 times because of the clone at index 0, so i is also the
                    // suffix used for names.
                    for (int i=0;i<traverseList.Count;i++)
                    {
                        loc = traverseList[i];

                        int val = -1;

                        if (this.textBoxName.Tag != null)
                        {
                            // With several locations each one gets the typed name plus its loop
                            // index. Because of the clone at index 0, three selected locations
                            // named "Pit" become "Pit-1", "Pit-2" and "Pit-3".
                            if (LocationList.Count == 1)
                                loc.Name = originalName;
                            else
                                loc.Name = string.Format("{0}-{1}", originalName, i);
                        }

                        if (this.textBoxTimeUntilOperational.Tag != null)
                        {
                            // Hours go back to seconds here, so 1.5 h becomes 5400.
                            loc.TimeUntilOperational =  Convert.ToDouble(this.textBoxTimeUntilOperational.Value) * 3600;
                        }

                        if (this.dateTimePickerAvailableAtDate.Tag != null)
                        {
                            // The picker's value is stored as shown, so a location whose date was
                            // MinValue now gets the picker's MinDate once the picker is tagged.
                            loc.AvailableDate = Convert.ToDateTime(dateTimePickerAvailableAtDate.Value);
                        }
                        if (this.textBoxDumpSpots.Tag != null)
                        {
                            val = -1;
                            // Text that is not a whole number, such as the unlimited word, stores
                            // -1, meaning unlimited.
                            if(int.TryParse(this.textBoxDumpSpots.Text,out val))
                            {
                                loc.DumpLocations= val;
                            }
                            else
                            {
                                loc.DumpLocations = -1;
                            }
                        }
                        if (this.comboBoxShiftSchedule.Tag != null)
                        {
                            // Stores the GUID of the selected item, the same key LoadData matches
                            // on, so the none entry round-trips.
                            ShiftScheduleInfo ssi =(ShiftScheduleInfo)comboBoxShiftSchedule.Items[comboBoxShiftSchedule.SelectedIndex];
                            loc.ShiftScheduleGUID = ssi.GUID;
                        }

                        if (this.comboBoxRecieveType.Tag != null)
                        {
                            // Combo index 0 sets both ore and waste, 1 sets ore only, and any
                            // other index sets waste only.
                            if (this.comboBoxRecieveType.SelectedIndex == 0)
                            {
                                loc.AllowedRockTypeToRecieve[0] = loc.AllowedRockTypeToRecieve[1] = true;
                            }
                            else if (this.comboBoxRecieveType.SelectedIndex == 1)
                            {
                                loc.AllowedRockTypeToRecieve[0] = true;
                                loc.AllowedRockTypeToRecieve[1] = false;
                            }
                            else
                            {
                                loc.AllowedRockTypeToRecieve[0] = false;
                                loc.AllowedRockTypeToRecieve[1] = true;
                            }
                        }
                        if (this.checkBoxUseAvailability.Tag != null)
                        {
                            loc.UseAvailability = this.checkBoxUseAvailability.Checked;
                        }
                        if (this.textBoxTonnageBetweenFailure.Tag != null)
                        {
                            // Tonnes entered are stored as kilos through the settings conversion,
                            // truncated to int.
                            loc.MeanValueBetweenFailure = (int)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToDouble(this.textBoxTonnageBetweenFailure.Value));
                        }
                        if (this.textBoxTimeToRepair.Tag != null)
                        {
                            // Hours become whole seconds, so 2 h is stored as 7200.
                            loc.MeanTimeToRepair = (int)(Convert.ToDouble(this.textBoxTimeToRepair.Value)*3600);
                        }

                        if (this.checkBoxUnlimitedcapacity.Tag != null)
                        {
                            loc.UnlimitedCapacity = this.checkBoxUnlimitedcapacity.Checked;
                        }

                        if (this.textBoxBufferCapacity.Tag != null)
                        {
                            // The entered tonnes are first converted to int, then to kilos, then
                            // stored as a long.
                            loc.MaximumCapacityKilo =  (long)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToInt32(this.textBoxBufferCapacity.Value));
                        }

                        if (this.textBoxCapacityPerHour.Tag != null)
                        {
                            // The empty speed follows the same path as the capacity but is stored
                            // as an int.
                            loc.EmptyKiloSpeedPerHour =  (int)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToInt32(this.textBoxCapacityPerHour.Value));
                        }
                        
                       
                        // The period length is written only in the EasyRequest branch, that is,
                        // when that radio is checked and it, the period or the table is tagged.
                        if (this.radioButtonAllowUnlimitedAmount.Tag != null && this.radioButtonAllowUnlimitedAmount.Checked)
                        {
                            loc.AllowAmountMode = RecipientLocationData.AllowEnum.UnlimitedAmount;
                        }
                        else if (this.radioButtonUseEasyRequest.Checked && (this.radioButtonUseEasyRequest.Tag != null || this.textBoxAllowAmountPeriod.Tag != null || this.netFlexGridAmountPerPeriod.Tag != null))
                        {
                            loc.AllowAmountMode = RecipientLocationData.AllowEnum.EasyRequest;
                            // Hours become seconds, so a period of 8 h is stored as 28800.
                            loc.AllowedAmountTimePeriod = (int)(Convert.ToDouble(this.textBoxAllowAmountPeriod.Value) * 3600);

                            if (this.netFlexGridAmountPerPeriod.Tag != null)
                            {
                                // Each location gets a separate clone, so editing one location's
                                // table later cannot change another's.
                                loc.AllowedAmountPerPeriod = (DistributionInfoList)Cloner.Clone(newActivity);
                            }
                        }
                        else if (this.radioButtonUseRequestSchedule.Tag != null)
                        {
                            loc.AllowAmountMode = RecipientLocationData.AllowEnum.RequestSchedule;

                        }

                        if (this.buttonRequestSchedule.Tag != null)
                        {
                            // Every location receives the same ThePlan object.
                            loc.RequestSchedule = ThePlan;
                        }
                    }
                }
            }
            catch (Exception ec)
            {
                // A failure part way through the loop leaves the locations handled before it
                // already changed. The name check throws before the loop, so it changes nothing.
                error = ec.Message;
                return false;
            }

            // The caller is told of changes only if the dialog recorded an edit.
            if(Dirty && this.DirtyCallback != null)
            {
                // The caller is notified after all locations are written, so it sees the finished
                // state.
                this.DirtyCallback();
            }

            // Reached when no exception was thrown.
            return true;
        }

        /// <summary>
        /// Resets all tags.
        /// </summary>
        /// <param name="ctr"></param>
        private void ResetTAG(Control.ControlCollection ctr)
        {
            // Only leaf controls are cleared; containers are walked into but keep their own Tag.
            foreach (Control child in ctr)
            {
                // Containers are walked into so controls inside panelCommon and panel1 are
                // reached.
                if (child.Controls.Count > 0)
                {
                    this.ResetTAG(child.Controls);
                }
                else
                {
                    child.Tag = null;
                }
            }
        }

        /// <summary>
        /// Converts from Locationdata to RecipientLocationData
        /// </summary>
        /// <param name="loc"></param>
        /// <returns></returns>
        private static RecipientLocationData LocConverter(LocationData loc)
        {
            // Used with ConvertAll; the cast returns the same object, not a copy.
            return (RecipientLocationData)loc;
        }

        /// <summary>
        /// If something has been changed.
        /// </summary>
        public bool Dirty
        {
            get
            {
                // True after any tagged edit or a changed request schedule; LoadData resets it to
                // false.
                return this.dirty;
            }
        }

        /// <summary>
        /// If user presses ok - then checking input data
        /// </summary>
        private void IDOK_Click(object sender, System.EventArgs e)
        {
            string error = "";
            // Saving happens here, before the form closes through the button's DialogResult.
            if (!SaveData(out error))
            {
                MessageBox.Show(string.Format("Error in values:{0}.", error), "Loading bay error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Keeps the dialog open, since the OK button's DialogResult would otherwise close
                // it.
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// If user presses cancel we check if it is ok if data has been changed
        /// </summary>
        private void IDCancel_Click(object sender, System.EventArgs e)
        {
            // When nothing was edited no question is asked and the button's Cancel result closes
            // the form.
            if (dirty)
            {
                // Yes saves and closes unless saving fails, Cancel keeps the dialog open, and No
                // closes without saving.
                DialogResult result = MessageBox.Show(MineSim.General_SaveDataQuery_Text, MineSim.General_SaveDataQuery_Caption_Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (result)
                {
                    case DialogResult.Yes:
                        // Choosing Yes saves exactly as OK does.
                        string err = "";
                        if (!SaveData(out err))
                        {
                            MessageBox.Show(string.Format("Error in values:{0}.", err), "Location error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            DialogResult = DialogResult.None;
                        }

                        break;

                    case DialogResult.Cancel:
                        DialogResult = DialogResult.None;
                        break;
                    case DialogResult.No:
                        // No closes with the Cancel result and leaves the locations unchanged.
                        break;
                }
            }
        }

        /// <summary>
        /// Track control value change.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            ((Control)sender).Tag = 1;
            // The Tag set just above is what SaveData checks for each control. A non-null Tag
            // means that control's value is written to every selected location.
            dirty = true;
        }

        private void checkBoxDevelopment_CheckedChanged(object sender, EventArgs e)
        {
            // Only tags the sender and marks the dialog dirty.
            ControlValueChanged(sender, e);

        }

        private void checkBoxUnlimitedcapacity_CheckedChanged(object sender, EventArgs e)
        {
            // Checking unlimited capacity disables the buffer fields, and unchecking enables them.
            bool val = !checkBoxUnlimitedcapacity.Checked;
            this.labelBufferCapacity.Enabled = val;
            this.labelCapacityPerHour.Enabled = val;
            this.textBoxBufferCapacity.Enabled = val;
            this.textBoxCapacityPerHour.Enabled = val;
            // The check box itself is tagged, so UnlimitedCapacity is written to every selected
            // location.
            ControlValueChanged(sender, e);

            // Unchecking unlimited capacity while the buffer field is empty fills in 1000 and 100.
            // These assignments raise TextChanged, which tags both fields so they are saved.
            if (!checkBoxUnlimitedcapacity.Checked && this.textBoxBufferCapacity.Value == DBNull.Value)
            {
                // Only the buffer field's emptiness is tested; the speed field is overwritten with
                // 100 even if it held a value.
                this.textBoxBufferCapacity.Value = 1000;
                this.textBoxCapacityPerHour.Value = 100;
            }
        }

        private void netFlexGridAmountPerPeriod_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Row 0 and column 0 are ignored; only cells past them mark the grid as edited.
            if (e.Row > 0 && e.Col > 0)
            {
                // The sender is the grid, so the grid's Tag is what SaveData checks before saving
                // the table.
                ControlValueChanged(sender, null);
            }
        }

        private void buttonRequestSchedule_Click(object sender, System.EventArgs e)
        {
            // If no plan has been chosen yet, the first location's schedule is edited, or a new
            // plan when it has none. ThePlan is replaced only when the editor returns OK and
            // reports changes.
            if (ThePlan == null && LocationList[0].RequestSchedule == null)
            {
                ThePlan = new ProductionPlanData();
            }
            else if (ThePlan == null)
            {
                ThePlan = LocationList[0].RequestSchedule;
            }

            ProductionPlanForm p = null;

            // The editor works on ThePlan as prepared above, which is the first location's plan
            // until the user picks another.
            p = new ProductionPlanForm(ModelData, ThePlan, true);

            if (p.ShowDialog(this) == DialogResult.OK)
            {
                if (p.Dirty)
                {
                    ThePlan = p.ModifiedProdPlan;
                    // A button has no value-changed event, so its Tag is set here to make SaveData
                    // assign ThePlan.
                    this.buttonRequestSchedule.Tag = 1;
                    dirty = true;
                }

            }
        }

        private void radioButtonUseEasyRequest_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both when the radio becomes checked and when it is cleared, so
            // either change tags it.
            ControlValueChanged(sender, e);

            // The period box, the table and their labels are usable only while this mode is
            // chosen.
            this.labelAllowedAmount.Enabled = this.labelPeriodLength.Enabled = this.netFlexGridAmountPerPeriod.Enabled = this.textBoxAllowAmountPeriod.Enabled = radioButtonUseEasyRequest.Checked;
        }

        private void radioButtonUseRequestSchedule_CheckedChanged(object sender, EventArgs e)
        {
            ControlValueChanged(sender, e);

            // The schedule label and Edit button are usable only while this mode is chosen.
            this.labelRequestSchedule.Enabled = this.buttonRequestSchedule.Enabled = radioButtonUseRequestSchedule.Checked;
        }

        private void dateTimePickerAvailableAtDate_ValueChanged(object sender, EventArgs e)
        {
            // Setting the date in LoadData also reaches here; those tags are cleared by ResetTAG.
            ControlValueChanged(sender, e);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyRecipient));
            this.IDOK = new System.Windows.Forms.Button();
            this.IDCancel = new System.Windows.Forms.Button();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelBufferCapacity = new System.Windows.Forms.Label();
            this.textBoxBufferCapacity = new C1.Win.C1Input.C1NumericEdit();
            this.labelCapacityPerHour = new System.Windows.Forms.Label();
            this.textBoxCapacityPerHour = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxUnlimitedcapacity = new System.Windows.Forms.CheckBox();
            this.panelCommon = new ExtendedPanel.ExtendedPanel();
            this.comboBoxShiftSchedule = new System.Windows.Forms.ComboBox();
            this.labelShift = new System.Windows.Forms.Label();
            this.comboBoxRecieveType = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBoxUseAvailability = new System.Windows.Forms.CheckBox();
            this.labelTimeToRepair = new System.Windows.Forms.Label();
            this.labelTonnageBetweenFailure = new System.Windows.Forms.Label();
            this.textBoxTimeToRepair = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxTonnageBetweenFailure = new C1.Win.C1Input.C1NumericEdit();
            this.dateTimePickerAvailableAtDate = new System.Windows.Forms.DateTimePicker();
            this.labelStartNoEarlierThanDate = new System.Windows.Forms.Label();
            this.labelRecieveType = new System.Windows.Forms.Label();
            this.labelDumpSpots = new System.Windows.Forms.Label();
            this.buttonRequestSchedule = new System.Windows.Forms.Button();
            this.radioButtonAllowUnlimitedAmount = new System.Windows.Forms.RadioButton();
            this.labelAllowedAmount = new System.Windows.Forms.Label();
            this.labelPeriodLength = new System.Windows.Forms.Label();
            this.textBoxAllowAmountPeriod = new C1.Win.C1Input.C1NumericEdit();
            this.netFlexGridAmountPerPeriod = new NETFlexGrid.NETFlexGrid();
            this.textBoxTimeUntilOperational = new C1.Win.C1Input.C1NumericEdit();
            this.labelTimeUntilOperational = new System.Windows.Forms.Label();
            this.labelRequestSchedule = new System.Windows.Forms.Label();
            this.radioButtonUseRequestSchedule = new System.Windows.Forms.RadioButton();
            this.radioButtonUseEasyRequest = new System.Windows.Forms.RadioButton();
            this.textBoxDumpSpots = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBufferCapacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacityPerHour)).BeginInit();
            this.panelCommon.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeToRepair)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTonnageBetweenFailure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAllowAmountPeriod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridAmountPerPeriod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeUntilOperational)).BeginInit();
            this.SuspendLayout();
            // 
            // IDOK
            // 
            this.IDOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.IDOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.IDOK.Location = new System.Drawing.Point(64, 517);
            this.IDOK.Name = "IDOK";
            this.IDOK.Size = new System.Drawing.Size(75, 23);
            this.IDOK.TabIndex = 0;
            this.IDOK.Text = "OK";
            this.IDOK.Click += new System.EventHandler(this.IDOK_Click);
            // 
            // IDCancel
            // 
            this.IDCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.IDCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.IDCancel.Location = new System.Drawing.Point(168, 517);
            this.IDCancel.Name = "IDCancel";
            this.IDCancel.Size = new System.Drawing.Size(75, 23);
            this.IDCancel.TabIndex = 1;
            this.IDCancel.Text = "Cancel";
            this.IDCancel.Click += new System.EventHandler(this.IDCancel_Click);
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(16, 16);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(56, 16);
            this.labelName.TabIndex = 2;
            this.labelName.Text = "Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(75, 16);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(200, 20);
            this.textBoxName.TabIndex = 0;
            this.textBoxName.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelBufferCapacity
            // 
            this.labelBufferCapacity.Location = new System.Drawing.Point(35, 290);
            this.labelBufferCapacity.Name = "labelBufferCapacity";
            this.labelBufferCapacity.Size = new System.Drawing.Size(128, 16);
            this.labelBufferCapacity.TabIndex = 2;
            this.labelBufferCapacity.Text = "Buffer capacity (t):";
            // 
            // textBoxBufferCapacity
            // 
            this.textBoxBufferCapacity.DataType = typeof(int);
            this.textBoxBufferCapacity.Location = new System.Drawing.Point(211, 287);
            this.textBoxBufferCapacity.Name = "textBoxBufferCapacity";
            this.textBoxBufferCapacity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
            this.textBoxBufferCapacity.Size = new System.Drawing.Size(64, 20);
            this.textBoxBufferCapacity.TabIndex = 4;
            this.textBoxBufferCapacity.Tag = null;
            this.textBoxBufferCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxBufferCapacity.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelCapacityPerHour
            // 
            this.labelCapacityPerHour.Location = new System.Drawing.Point(35, 314);
            this.labelCapacityPerHour.Name = "labelCapacityPerHour";
            this.labelCapacityPerHour.Size = new System.Drawing.Size(176, 16);
            this.labelCapacityPerHour.TabIndex = 2;
            this.labelCapacityPerHour.Text = "Buffer empty speed/hour (t):";
            // 
            // textBoxCapacityPerHour
            // 
            this.textBoxCapacityPerHour.Location = new System.Drawing.Point(211, 311);
            this.textBoxCapacityPerHour.Name = "textBoxCapacityPerHour";
            this.textBoxCapacityPerHour.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            1,
                            0,
                            0,
                            0}), null, true, true)});
            this.textBoxCapacityPerHour.Size = new System.Drawing.Size(64, 20);
            this.textBoxCapacityPerHour.TabIndex = 5;
            this.textBoxCapacityPerHour.Tag = null;
            this.textBoxCapacityPerHour.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxCapacityPerHour.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxUnlimitedcapacity
            // 
            this.checkBoxUnlimitedcapacity.Location = new System.Drawing.Point(19, 271);
            this.checkBoxUnlimitedcapacity.Name = "checkBoxUnlimitedcapacity";
            this.checkBoxUnlimitedcapacity.Size = new System.Drawing.Size(168, 16);
            this.checkBoxUnlimitedcapacity.TabIndex = 3;
            this.checkBoxUnlimitedcapacity.Text = "Unlimited buffer capacity";
            this.checkBoxUnlimitedcapacity.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedcapacity_CheckedChanged);
            // 
            // panelCommon
            // 
            this.panelCommon.BorderColor = System.Drawing.Color.Gray;
            this.panelCommon.CaptionColorOne = System.Drawing.Color.White;
            this.panelCommon.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelCommon.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelCommon.CaptionTextColor = System.Drawing.Color.Black;
            this.panelCommon.Controls.Add(this.textBoxDumpSpots);
            this.panelCommon.Controls.Add(this.comboBoxShiftSchedule);
            this.panelCommon.Controls.Add(this.labelShift);
            this.panelCommon.Controls.Add(this.comboBoxRecieveType);
            this.panelCommon.Controls.Add(this.panel1);
            this.panelCommon.Controls.Add(this.dateTimePickerAvailableAtDate);
            this.panelCommon.Controls.Add(this.labelStartNoEarlierThanDate);
            this.panelCommon.Controls.Add(this.labelRecieveType);
            this.panelCommon.Controls.Add(this.labelDumpSpots);
            this.panelCommon.Controls.Add(this.buttonRequestSchedule);
            this.panelCommon.Controls.Add(this.radioButtonAllowUnlimitedAmount);
            this.panelCommon.Controls.Add(this.labelAllowedAmount);
            this.panelCommon.Controls.Add(this.labelPeriodLength);
            this.panelCommon.Controls.Add(this.textBoxAllowAmountPeriod);
            this.panelCommon.Controls.Add(this.netFlexGridAmountPerPeriod);
            this.panelCommon.Controls.Add(this.textBoxTimeUntilOperational);
            this.panelCommon.Controls.Add(this.labelTimeUntilOperational);
            this.panelCommon.Controls.Add(this.labelName);
            this.panelCommon.Controls.Add(this.textBoxName);
            this.panelCommon.Controls.Add(this.textBoxBufferCapacity);
            this.panelCommon.Controls.Add(this.checkBoxUnlimitedcapacity);
            this.panelCommon.Controls.Add(this.labelBufferCapacity);
            this.panelCommon.Controls.Add(this.labelRequestSchedule);
            this.panelCommon.Controls.Add(this.radioButtonUseRequestSchedule);
            this.panelCommon.Controls.Add(this.textBoxCapacityPerHour);
            this.panelCommon.Controls.Add(this.labelCapacityPerHour);
            this.panelCommon.Controls.Add(this.radioButtonUseEasyRequest);
            this.panelCommon.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelCommon.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelCommon.Location = new System.Drawing.Point(8, 8);
            this.panelCommon.Name = "panelCommon";
            this.panelCommon.ShowCaption = false;
            this.panelCommon.Size = new System.Drawing.Size(288, 493);
            this.panelCommon.TabIndex = 8;
            // 
            // comboBoxShiftSchedule
            // 
            this.comboBoxShiftSchedule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxShiftSchedule.FormattingEnabled = true;
            this.comboBoxShiftSchedule.Location = new System.Drawing.Point(154, 153);
            this.comboBoxShiftSchedule.Name = "comboBoxShiftSchedule";
            this.comboBoxShiftSchedule.Size = new System.Drawing.Size(121, 21);
            this.comboBoxShiftSchedule.TabIndex = 23;
            this.comboBoxShiftSchedule.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelShift
            // 
            this.labelShift.Location = new System.Drawing.Point(16, 156);
            this.labelShift.Name = "labelShift";
            this.labelShift.Size = new System.Drawing.Size(152, 16);
            this.labelShift.TabIndex = 22;
            this.labelShift.Text = "Shift schedule:";
            // 
            // comboBoxRecieveType
            // 
            this.comboBoxRecieveType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRecieveType.FormattingEnabled = true;
            this.comboBoxRecieveType.Location = new System.Drawing.Point(154, 126);
            this.comboBoxRecieveType.Name = "comboBoxRecieveType";
            this.comboBoxRecieveType.Size = new System.Drawing.Size(121, 21);
            this.comboBoxRecieveType.TabIndex = 21;
            this.comboBoxRecieveType.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.checkBoxUseAvailability);
            this.panel1.Controls.Add(this.labelTimeToRepair);
            this.panel1.Controls.Add(this.labelTonnageBetweenFailure);
            this.panel1.Controls.Add(this.textBoxTimeToRepair);
            this.panel1.Controls.Add(this.textBoxTonnageBetweenFailure);
            this.panel1.Location = new System.Drawing.Point(19, 186);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(263, 79);
            this.panel1.TabIndex = 20;
            // 
            // checkBoxUseAvailability
            // 
            this.checkBoxUseAvailability.AutoSize = true;
            this.checkBoxUseAvailability.Location = new System.Drawing.Point(3, 3);
            this.checkBoxUseAvailability.Name = "checkBoxUseAvailability";
            this.checkBoxUseAvailability.Size = new System.Drawing.Size(96, 17);
            this.checkBoxUseAvailability.TabIndex = 0;
            this.checkBoxUseAvailability.Text = "Use availability";
            this.checkBoxUseAvailability.UseVisualStyleBackColor = true;
            this.checkBoxUseAvailability.CheckedChanged += new System.EventHandler(this.checkBoxUseAvailability_CheckedChanged);
            // 
            // labelTimeToRepair
            // 
            this.labelTimeToRepair.Location = new System.Drawing.Point(13, 49);
            this.labelTimeToRepair.Name = "labelTimeToRepair";
            this.labelTimeToRepair.Size = new System.Drawing.Size(152, 16);
            this.labelTimeToRepair.TabIndex = 10;
            this.labelTimeToRepair.Text = "Time to rpair(h):";
            // 
            // labelTonnageBetweenFailure
            // 
            this.labelTonnageBetweenFailure.Location = new System.Drawing.Point(13, 23);
            this.labelTonnageBetweenFailure.Name = "labelTonnageBetweenFailure";
            this.labelTonnageBetweenFailure.Size = new System.Drawing.Size(152, 16);
            this.labelTonnageBetweenFailure.TabIndex = 10;
            this.labelTonnageBetweenFailure.Text = "Tonnage between failure:";
            // 
            // textBoxTimeToRepair
            // 
            this.textBoxTimeToRepair.DataType = typeof(int);
            this.textBoxTimeToRepair.Enabled = false;
            this.textBoxTimeToRepair.Location = new System.Drawing.Point(192, 46);
            this.textBoxTimeToRepair.Name = "textBoxTimeToRepair";
            this.textBoxTimeToRepair.Size = new System.Drawing.Size(64, 20);
            this.textBoxTimeToRepair.TabIndex = 2;
            this.textBoxTimeToRepair.Tag = null;
            this.textBoxTimeToRepair.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxTimeToRepair.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxTonnageBetweenFailure
            // 
            this.textBoxTonnageBetweenFailure.DataType = typeof(int);
            this.textBoxTonnageBetweenFailure.Enabled = false;
            this.textBoxTonnageBetweenFailure.Location = new System.Drawing.Point(192, 20);
            this.textBoxTonnageBetweenFailure.Name = "textBoxTonnageBetweenFailure";
            this.textBoxTonnageBetweenFailure.Size = new System.Drawing.Size(64, 20);
            this.textBoxTonnageBetweenFailure.TabIndex = 2;
            this.textBoxTonnageBetweenFailure.Tag = null;
            this.textBoxTonnageBetweenFailure.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxTonnageBetweenFailure.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // dateTimePickerAvailableAtDate
            // 
            this.dateTimePickerAvailableAtDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerAvailableAtDate.Location = new System.Drawing.Point(192, 71);
            this.dateTimePickerAvailableAtDate.Name = "dateTimePickerAvailableAtDate";
            this.dateTimePickerAvailableAtDate.Size = new System.Drawing.Size(83, 20);
            this.dateTimePickerAvailableAtDate.TabIndex = 19;
            this.dateTimePickerAvailableAtDate.ValueChanged += new System.EventHandler(this.dateTimePickerAvailableAtDate_ValueChanged);
            // 
            // labelStartNoEarlierThanDate
            // 
            this.labelStartNoEarlierThanDate.Location = new System.Drawing.Point(16, 75);
            this.labelStartNoEarlierThanDate.Name = "labelStartNoEarlierThanDate";
            this.labelStartNoEarlierThanDate.Size = new System.Drawing.Size(162, 16);
            this.labelStartNoEarlierThanDate.TabIndex = 18;
            this.labelStartNoEarlierThanDate.Text = "Start no earlier than:";
            // 
            // labelRecieveType
            // 
            this.labelRecieveType.Location = new System.Drawing.Point(16, 129);
            this.labelRecieveType.Name = "labelRecieveType";
            this.labelRecieveType.Size = new System.Drawing.Size(152, 16);
            this.labelRecieveType.TabIndex = 10;
            this.labelRecieveType.Text = "Allowed to receive:";
            // 
            // labelDumpSpots
            // 
            this.labelDumpSpots.Location = new System.Drawing.Point(16, 100);
            this.labelDumpSpots.Name = "labelDumpSpots";
            this.labelDumpSpots.Size = new System.Drawing.Size(152, 16);
            this.labelDumpSpots.TabIndex = 10;
            this.labelDumpSpots.Text = "Dump spots:";
            // 
            // buttonRequestSchedule
            // 
            this.buttonRequestSchedule.Enabled = false;
            this.buttonRequestSchedule.Location = new System.Drawing.Point(203, 464);
            this.buttonRequestSchedule.Name = "buttonRequestSchedule";
            this.buttonRequestSchedule.Size = new System.Drawing.Size(75, 23);
            this.buttonRequestSchedule.TabIndex = 11;
            this.buttonRequestSchedule.Text = "Edit...";
            this.buttonRequestSchedule.Click += new System.EventHandler(this.buttonRequestSchedule_Click);
            // 
            // radioButtonAllowUnlimitedAmount
            // 
            this.radioButtonAllowUnlimitedAmount.Location = new System.Drawing.Point(19, 335);
            this.radioButtonAllowUnlimitedAmount.Name = "radioButtonAllowUnlimitedAmount";
            this.radioButtonAllowUnlimitedAmount.Size = new System.Drawing.Size(168, 16);
            this.radioButtonAllowUnlimitedAmount.TabIndex = 6;
            this.radioButtonAllowUnlimitedAmount.Text = "Allow unlimited amount";
            this.radioButtonAllowUnlimitedAmount.CheckedChanged += new System.EventHandler(this.radioButtonAllowUnlimitedAmount_CheckedChanged);
            // 
            // labelAllowedAmount
            // 
            this.labelAllowedAmount.Location = new System.Drawing.Point(35, 399);
            this.labelAllowedAmount.Name = "labelAllowedAmount";
            this.labelAllowedAmount.Size = new System.Drawing.Size(176, 16);
            this.labelAllowedAmount.TabIndex = 15;
            this.labelAllowedAmount.Text = "Allowed amount each period (t):";
            // 
            // labelPeriodLength
            // 
            this.labelPeriodLength.Location = new System.Drawing.Point(35, 379);
            this.labelPeriodLength.Name = "labelPeriodLength";
            this.labelPeriodLength.Size = new System.Drawing.Size(128, 16);
            this.labelPeriodLength.TabIndex = 13;
            this.labelPeriodLength.Text = "Period length (h):";
            // 
            // textBoxAllowAmountPeriod
            // 
            this.textBoxAllowAmountPeriod.DataType = typeof(int);
            this.textBoxAllowAmountPeriod.Enabled = false;
            this.textBoxAllowAmountPeriod.Location = new System.Drawing.Point(211, 375);
            this.textBoxAllowAmountPeriod.Name = "textBoxAllowAmountPeriod";
            this.textBoxAllowAmountPeriod.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
            this.textBoxAllowAmountPeriod.Size = new System.Drawing.Size(64, 20);
            this.textBoxAllowAmountPeriod.TabIndex = 8;
            this.textBoxAllowAmountPeriod.Tag = null;
            this.textBoxAllowAmountPeriod.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxAllowAmountPeriod.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // netFlexGridAmountPerPeriod
            // 
            this.netFlexGridAmountPerPeriod.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridAmountPerPeriod.AutoAdjustSize = false;
            this.netFlexGridAmountPerPeriod.AutoClipboard = true;
            this.netFlexGridAmountPerPeriod.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataAndRowHeaders;
            this.netFlexGridAmountPerPeriod.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:74;}\t1{Width:56;}\t2{Width:56;}\t3{Width:56;}\t";
            this.netFlexGridAmountPerPeriod.Enabled = false;
            this.netFlexGridAmountPerPeriod.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridAmountPerPeriod.Location = new System.Drawing.Point(35, 415);
            this.netFlexGridAmountPerPeriod.Name = "netFlexGridAmountPerPeriod";
            this.netFlexGridAmountPerPeriod.Rows.Count = 1;
            this.netFlexGridAmountPerPeriod.Rows.DefaultSize = 17;
            this.netFlexGridAmountPerPeriod.Size = new System.Drawing.Size(248, 24);
            this.netFlexGridAmountPerPeriod.StyleInfo = resources.GetString("netFlexGridAmountPerPeriod.StyleInfo");
            this.netFlexGridAmountPerPeriod.TabIndex = 9;
            this.netFlexGridAmountPerPeriod.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridAmountPerPeriod_CellChanged);
            // 
            // textBoxTimeUntilOperational
            // 
            this.textBoxTimeUntilOperational.DataType = typeof(double);
            this.textBoxTimeUntilOperational.Location = new System.Drawing.Point(211, 45);
            this.textBoxTimeUntilOperational.Name = "textBoxTimeUntilOperational";
            this.textBoxTimeUntilOperational.Size = new System.Drawing.Size(64, 20);
            this.textBoxTimeUntilOperational.TabIndex = 1;
            this.textBoxTimeUntilOperational.Tag = null;
            this.textBoxTimeUntilOperational.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxTimeUntilOperational.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelTimeUntilOperational
            // 
            this.labelTimeUntilOperational.Location = new System.Drawing.Point(16, 48);
            this.labelTimeUntilOperational.Name = "labelTimeUntilOperational";
            this.labelTimeUntilOperational.Size = new System.Drawing.Size(152, 16);
            this.labelTimeUntilOperational.TabIndex = 8;
            this.labelTimeUntilOperational.Text = "Time until operational (h):";
            // 
            // labelRequestSchedule
            // 
            this.labelRequestSchedule.Enabled = false;
            this.labelRequestSchedule.Location = new System.Drawing.Point(35, 468);
            this.labelRequestSchedule.Name = "labelRequestSchedule";
            this.labelRequestSchedule.Size = new System.Drawing.Size(128, 16);
            this.labelRequestSchedule.TabIndex = 13;
            this.labelRequestSchedule.Text = "Request schedule:";
            // 
            // radioButtonUseRequestSchedule
            // 
            this.radioButtonUseRequestSchedule.Location = new System.Drawing.Point(19, 447);
            this.radioButtonUseRequestSchedule.Name = "radioButtonUseRequestSchedule";
            this.radioButtonUseRequestSchedule.Size = new System.Drawing.Size(168, 16);
            this.radioButtonUseRequestSchedule.TabIndex = 10;
            this.radioButtonUseRequestSchedule.Text = "Use request schedule";
            this.radioButtonUseRequestSchedule.CheckedChanged += new System.EventHandler(this.radioButtonUseRequestSchedule_CheckedChanged);
            // 
            // radioButtonUseEasyRequest
            // 
            this.radioButtonUseEasyRequest.Location = new System.Drawing.Point(19, 359);
            this.radioButtonUseEasyRequest.Name = "radioButtonUseEasyRequest";
            this.radioButtonUseEasyRequest.Size = new System.Drawing.Size(168, 16);
            this.radioButtonUseEasyRequest.TabIndex = 7;
            this.radioButtonUseEasyRequest.Text = "Allow amount according to:";
            this.radioButtonUseEasyRequest.CheckedChanged += new System.EventHandler(this.radioButtonUseEasyRequest_CheckedChanged);
            // 
            // textBoxDumpSpots
            // 
            this.textBoxDumpSpots.Location = new System.Drawing.Point(192, 97);
            this.textBoxDumpSpots.Name = "textBoxDumpSpots";
            this.textBoxDumpSpots.Size = new System.Drawing.Size(83, 20);
            this.textBoxDumpSpots.TabIndex = 24;
            this.textBoxDumpSpots.Leave += new System.EventHandler(this.textBoxDumpSpots_Leave);
            // 
            // PropertyRecipient
            // 
            this.AcceptButton = this.IDOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.IDCancel;
            this.ClientSize = new System.Drawing.Size(302, 547);
            this.Controls.Add(this.panelCommon);
            this.Controls.Add(this.IDOK);
            this.Controls.Add(this.IDCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "PropertyRecipient";
            this.Text = "Properties for Recipient";
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBufferCapacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacityPerHour)).EndInit();
            this.panelCommon.ResumeLayout(false);
            this.panelCommon.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeToRepair)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTonnageBetweenFailure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAllowAmountPeriod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridAmountPerPeriod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeUntilOperational)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Fires on check and uncheck alike, so the check box is tagged on any change.
        /// </summary>
        private void checkBoxUseAvailability_CheckedChanged(object sender, EventArgs e)
        {
            // The failure values can be edited only while availability is used.
            this.textBoxTimeToRepair.Enabled = this.textBoxTonnageBetweenFailure.Enabled = checkBoxUseAvailability.Checked;
            ControlValueChanged(sender, e);
        }

        private void radioButtonAllowUnlimitedAmount_CheckedChanged(object sender, EventArgs e)
        {
            // Only tags the radio and marks the dialog dirty; its mode is written by SaveData.
            ControlValueChanged(sender, e);
        }

        private void textBoxDumpSpots_Leave(object sender, EventArgs e)
        {
            // Read before the text is rewritten below, because setting Text clears Modified;
            // otherwise a user edit would be lost.
            bool edited = this.textBoxDumpSpots.Modified;
            int val = -1;
            // Non-numbers and negative numbers are both shown as the unlimited word, which
            // SaveData stores as -1.
            if (!int.TryParse(this.textBoxDumpSpots.Text,out val))
            {
                // For example "abc" and "-3" both become the unlimited word, while "4" is left as
                // typed.
                textBoxDumpSpots.Text = MineSim.General_UnlimitedWord_Text;
            }
            else
            {
                if (val < 0)
                {
                    textBoxDumpSpots.Text = MineSim.General_UnlimitedWord_Text;
                }
            }
            // The box is marked as edited only when the user changed its text.
            if (edited)
            {
                // Tagging here is what makes SaveData write the dump spot count, since this text
                // box has no change handler.
                ControlValueChanged(sender, e);
            }
        }
    }
}
