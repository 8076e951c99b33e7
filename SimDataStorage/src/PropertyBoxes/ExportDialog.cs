/*
 * Collects export settings: which saved simulations to export and which kinds of defined items to
 * include. The constructor stores the current simulation and flag bits. Init then builds the
 * ordered Options array and picks the starting radio button, and FillTable lists saved simulations
 * in the grid. After the dialog closes, the caller reads SelectedSimulations and SelectedOptions.
 * The Export button keeps the dialog open while nothing is chosen, and ShowExportOptions can hide
 * the item panel and shrink the form to match.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using NETFlexGrid;


namespace SimDataStorage.PropertyBoxes {
    /// <summary>
    /// Export options dialog: which saved simulations to export (none, the current one, or ones
    /// ticked in the grid) and which kinds of defined items to include.
    /// </summary>
    public class ExportDialog : System.Windows.Forms.Form {
        /// <summary>
        /// Starts true to match the designer, where panelExportGlobals is visible.
        /// </summary>
        private bool showExportOptions = true;

        /// <summary>
        /// Nine slots, filled in Init; SelectedOptions and the OK check both walk it by index and
        /// skip null slots.
        /// </summary>
        private System.Windows.Forms.CheckBox[] Options;
        private System.Windows.Forms.RadioButton radioButtonNoSimulation;
        /// <summary>
        /// Returned as the only entry of SelectedSimulations when "Current simulation" is chosen;
        /// when it is null, that choice is disabled.
        /// </summary>
        private SimBasics.History CurrentSimulation;
        /// <summary>
        /// Bit flags from the caller; only bit 0x2 is tested here, in Init.
        /// </summary>
        private int ExportFlags;

        #region Windows Form Designer.

        private System.Windows.Forms.CheckBox checkBoxDefinedLightVehicleDisturbances;
        private System.Windows.Forms.Panel panelExportGlobals;
        private System.Windows.Forms.Panel panelSimulations;
        private ExtendedPanel.ExtendedPanel panelMain;
        private System.Windows.Forms.Label labelCaption;
        private System.Windows.Forms.CheckBox checkBoxExportAllDefinedItems;
        private System.Windows.Forms.Label labelDefinedItems;
        private System.Windows.Forms.RadioButton radioButtonCurrentSimulation;
        private System.Windows.Forms.CheckBox checkBoxDefinedVehicles;
        private System.Windows.Forms.CheckBox checkBoxDefinedShiftSchedules;
        private System.Windows.Forms.CheckBox checkBoxDefinedRockProperties;
        private System.Windows.Forms.CheckBox checkBoxDefinedFaceProfiles;
        private System.Windows.Forms.CheckBox checkBoxDefinedActivityCycles;
        private System.Windows.Forms.CheckBox checkBoxDefinedOperatorCosts;
        private System.Windows.Forms.Label labelSimulations;
        private System.Windows.Forms.RadioButton radioButtonSelectedSimulations;
        /// <summary>
        /// Saved simulations, one row per History, with a tick column at index 0 that
        /// SelectedSimulations and the OK check read.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGridSimulations;

        private System.Windows.Forms.Button buttonOK;
        /// <summary>
        /// Select all and Select none act on the item check boxes through CheckOptions, not on the
        /// grid.
        /// </summary>
        private System.Windows.Forms.Button buttonSelectAll;
        private System.Windows.Forms.Button buttonSelectNone;
        private System.Windows.Forms.Button buttonCancel;

        private System.ComponentModel.IContainer components = null;

        #endregion Designer

        /// <summary>
        /// The flags must be stored before Init reads them, and Init must pick a radio button
        /// before the grid is filled.
        /// </summary>
        public ExportDialog(SimBasics.History currentSim, SimBasics.HistoryList list, int exportFlags) {
            InitializeComponent();

            this.CurrentSimulation = currentSim;
            this.ExportFlags = exportFlags;
            Init(currentSim != null);
            // The designer grid has one header row, so rows added here start at index 1, which the
            // selection loops rely on.
            FillTable(list);
        }

        protected override void Dispose( bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Init(bool currentSimExist) {
            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;

            // Callers read SelectedOptions by position, so this order is a contract. Slots 6 and 7
            // have no check box; SelectedOptions fills them from slots 3 and 4.
            Options = new CheckBox[] {
                checkBoxDefinedActivityCycles,
                checkBoxDefinedFaceProfiles,
                checkBoxDefinedOperatorCosts,
                checkBoxDefinedRockProperties,
                checkBoxDefinedShiftSchedules,
                checkBoxDefinedVehicles,
                null,
                null,
                checkBoxDefinedLightVehicleDisturbances
            };

            // Without a current simulation its radio button stays disabled, so SelectedSimulations
            // never returns an array holding null.
            if(!currentSimExist) {
                radioButtonCurrentSimulation.Enabled = false;
                radioButtonSelectedSimulations.Checked = true;
            }
            else
                radioButtonCurrentSimulation.Checked = true;

            if(DataStorage.DialogIcon != null)
                this.Icon = DataStorage.DialogIcon;

            // Bit 0x2 forces the grid choice and hides "No simulation", so a simulation must then
            // be chosen.
            if((this.ExportFlags != 0) && ((this.ExportFlags & 0x2) != 0)) {
                // This runs after the current-simulation choice, so it overrides it; checking one
                // radio button clears the others in the same panel.
                this.radioButtonSelectedSimulations.Checked = true;
                this.radioButtonNoSimulation.Visible = false;
            }
        }

        /// <summary>
        /// Used by Select all and Select none to set six of the item check boxes to one value.
        /// </summary>
        private void CheckOptions(bool check) {
            checkBoxDefinedActivityCycles.Checked = check;
            checkBoxDefinedFaceProfiles.Checked = check;
            checkBoxDefinedOperatorCosts.Checked = check;
            checkBoxDefinedRockProperties.Checked = check;
            checkBoxDefinedShiftSchedules.Checked = check;
            checkBoxDefinedVehicles.Checked = check;
        }

        /// <summary>
        /// Example: a list whose SaveIDs are 5, -1 and 8 gives two rows, for the first and third
        /// entries, in list order.
        /// </summary>
        private void FillTable(SimBasics.HistoryList list) {
            Row row = null;
            // Rows with a negative SaveID are not listed. UserData keeps the History so
            // SelectedSimulations can return it.
            for (int i = 0; i < list.Count; i++)
                if(list[i].SaveID >= 0) {
                    row = netFlexGridSimulations.Rows.Add();
                    row["SimulationName"] = list[i].Savename;
                    row["Mine"] = list[i].Mine;
                    row["Modified"] = list[i].LastModified;
                    row.UserData = list[i];
                }
        }

        #region Properties

        /// <summary>
        /// Returns null for "No simulation" and also when no grid row is ticked, never an empty
        /// array.
        /// </summary>
        public SimBasics.History[] SelectedSimulations {
            get {
                if(this.radioButtonNoSimulation.Checked)
                    return null;
                if(this.radioButtonCurrentSimulation.Checked)
                    return new SimBasics.History[] { CurrentSimulation };

                // Row 0 is the grid header and column 0 holds the tick. A first pass counts the
                // ticks to size the array, and a second pass fills it. An empty cell converts to
                // false.
                int i = 1;
                int count = 0;
                for(; i < netFlexGridSimulations.Rows.Count; i++)
                    if(System.Convert.ToBoolean(netFlexGridSimulations[i, 0]))
                        count++;

                // Example: with four data rows of which rows 2 and 4 are ticked, the first pass
                // counts 2 and the second fills the array with those two Histories in grid order.
                SimBasics.History[] list = null;
                if(count > 0) {
                    list = new SimBasics.History[count];
                    i = 1;
                    count = 0;
                    for(; i < netFlexGridSimulations.Rows.Count; i++)
                        if(System.Convert.ToBoolean(netFlexGridSimulations[i, 0]))
                            list[count++] = (SimBasics.History)netFlexGridSimulations.Rows[i].UserData;
                }
                return list;
            }
        }

        /// <summary>
        /// Returns one bool per Options slot, nine in all. With "export all" ticked, every slot is
        /// true whatever the individual boxes say; otherwise null slots start false. Example:
        /// ticking only rock properties gives true in slots 3 and 6 and false elsewhere.
        /// </summary>
        public bool[] SelectedOptions {
            get {
                bool[] options = new bool[Options.Length];

                int i;
                if(checkBoxExportAllDefinedItems.Checked) {
                    for(i = 0; i < Options.Length; i++)
                        options[i] = true;
                    return options;
                }

                for(i = 0; i < Options.Length; i++) {
                    if(Options[i] != null)
                        options[i] = Options[i].Checked;
                }
                // Rock properties (slot 3) also sets slot 6, and shift schedules (slot 4) also
                // sets slot 7.
                if(options[3])
                    options[6] = true;
                if(options[4])
                    options[7] = true;

                return options;
            }
        }

        public bool ShowExportOptions {
            get { return this.showExportOptions; }
            set {
                // Acts only on a change, so setting the same value twice does not shift the layout
                // twice. With the designer height of 242, hiding moves the simulations panel from
                // Top 273 to 31 and shrinks the main panel and the form by 242.
                if(value != this.showExportOptions) {
                    this.showExportOptions = value;
                    this.panelExportGlobals.Visible = this.showExportOptions;
                    int d = this.panelExportGlobals.Height;
                    if(!this.showExportOptions)
                        d = -d;
                    this.panelSimulations.Location = new Point(this.panelExportGlobals.Left, this.panelSimulations.Top + d);
                    this.panelMain.Height += d;
                    this.Height += d;
                }
            }
        }

        #endregion

        /// <summary>
        /// While "export all" is ticked, the individual item boxes are disabled, since
        /// SelectedOptions then ignores them.
        /// </summary>
        private void checkBoxExportAllDefinedItems_CheckedChanged(object sender, System.EventArgs e) {
            bool en = !checkBoxExportAllDefinedItems.Checked;
            checkBoxDefinedActivityCycles.Enabled = en;
            checkBoxDefinedFaceProfiles.Enabled = en;
            checkBoxDefinedRockProperties.Enabled = en;
            checkBoxDefinedShiftSchedules.Enabled = en;
            checkBoxDefinedVehicles.Enabled = en;
            checkBoxDefinedOperatorCosts.Enabled = en;
        }

        private void buttonSelectAll_Click(object sender, System.EventArgs e) {
            CheckOptions(true);
        }

        private void buttonSelectNone_Click(object sender, System.EventArgs e) {
            CheckOptions(false);
        }

        /// <summary>
        /// The grid's cells can be edited only while "Selected simulations" is chosen; picking
        /// another choice makes it read-only again.
        /// </summary>
        private void radioButtonSelectedSimulations_CheckedChanged(object sender, System.EventArgs e) {
            netFlexGridSimulations.AllowEditing = this.radioButtonSelectedSimulations.Checked;
        }

        /// <summary>
        /// Decides whether Export may close the dialog: the current simulation alone is enough;
        /// otherwise it needs at least one item option or, for "Selected simulations", one ticked
        /// grid row. Example: "No simulation" with no item ticked keeps the dialog open; "Selected
        /// simulations" with no item but one ticked row closes it.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e) {
            bool at_least_one_chosen = false;
            if(this.radioButtonCurrentSimulation.Checked) {
                at_least_one_chosen = true;
            }
            else {
                // With "export all" ticked, the individual boxes are not inspected and the items
                // count as chosen.
                if(!checkBoxExportAllDefinedItems.Checked) {
                    for(int i = 0; i < Options.Length; i++)
                        if(Options[i] != null && Options[i].Checked) {
                            at_least_one_chosen = true;
                            break;
                        }
                }
                else
                    at_least_one_chosen = true;

                // The grid is checked only for the "Selected simulations" choice.
                if(!at_least_one_chosen && this.radioButtonSelectedSimulations.Checked) {
                    for(int i = 1; i < netFlexGridSimulations.Rows.Count; i++)
                        if(netFlexGridSimulations[i, 0] != null && (bool)netFlexGridSimulations[i, 0]) {
                            at_least_one_chosen = true;
                            break;
                        }
                }
            }

            // The OK button's DialogResult is already applied when Click runs; resetting it to
            // None keeps the dialog open.
            if(!at_least_one_chosen)
                this.DialogResult = System.Windows.Forms.DialogResult.None;
        }

        /// <summary>
        /// The Export and Cancel buttons carry DialogResult values and are anchored to the bottom,
        /// so they stay below the panels when ShowExportOptions changes the form's height.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimDataStorage.PropertyBoxes.ExportDialog));
            this.panelMain = new ExtendedPanel.ExtendedPanel();
            this.panelExportGlobals = new System.Windows.Forms.Panel();
            this.checkBoxDefinedLightVehicleDisturbances = new System.Windows.Forms.CheckBox();
            this.labelDefinedItems = new System.Windows.Forms.Label();
            this.checkBoxDefinedOperatorCosts = new System.Windows.Forms.CheckBox();
            this.checkBoxDefinedActivityCycles = new System.Windows.Forms.CheckBox();
            this.checkBoxDefinedFaceProfiles = new System.Windows.Forms.CheckBox();
            this.checkBoxExportAllDefinedItems = new System.Windows.Forms.CheckBox();
            this.checkBoxDefinedRockProperties = new System.Windows.Forms.CheckBox();
            this.checkBoxDefinedShiftSchedules = new System.Windows.Forms.CheckBox();
            this.checkBoxDefinedVehicles = new System.Windows.Forms.CheckBox();
            this.panelSimulations = new System.Windows.Forms.Panel();
            this.labelSimulations = new System.Windows.Forms.Label();
            this.radioButtonNoSimulation = new System.Windows.Forms.RadioButton();
            this.buttonSelectNone = new System.Windows.Forms.Button();
            this.netFlexGridSimulations = new NETFlexGrid.NETFlexGrid();
            this.buttonSelectAll = new System.Windows.Forms.Button();
            this.radioButtonCurrentSimulation = new System.Windows.Forms.RadioButton();
            this.radioButtonSelectedSimulations = new System.Windows.Forms.RadioButton();
            this.labelCaption = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelMain.SuspendLayout();
            this.panelExportGlobals.SuspendLayout();
            this.panelSimulations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridSimulations)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.BorderColor = System.Drawing.Color.Gray;
            this.panelMain.CaptionColorOne = System.Drawing.Color.White;
            this.panelMain.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelMain.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelMain.CaptionTextColor = System.Drawing.Color.Black;
            this.panelMain.Controls.Add(this.panelExportGlobals);
            this.panelMain.Controls.Add(this.panelSimulations);
            this.panelMain.Controls.Add(this.labelCaption);
            this.panelMain.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelMain.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelMain.Location = new System.Drawing.Point(8, 8);
            this.panelMain.Name = "panelMain";
            this.panelMain.ShowCaption = false;
            this.panelMain.Size = new System.Drawing.Size(386, 475);
            this.panelMain.TabIndex = 0;
            // 
            // panelExportGlobals
            // 
            this.panelExportGlobals.Controls.Add(this.checkBoxDefinedLightVehicleDisturbances);
            this.panelExportGlobals.Controls.Add(this.labelDefinedItems);
            this.panelExportGlobals.Controls.Add(this.checkBoxDefinedOperatorCosts);
            this.panelExportGlobals.Controls.Add(this.checkBoxDefinedActivityCycles);
            this.panelExportGlobals.Controls.Add(this.checkBoxDefinedFaceProfiles);
            this.panelExportGlobals.Controls.Add(this.checkBoxExportAllDefinedItems);
            this.panelExportGlobals.Controls.Add(this.checkBoxDefinedRockProperties);
            this.panelExportGlobals.Controls.Add(this.checkBoxDefinedShiftSchedules);
            this.panelExportGlobals.Controls.Add(this.checkBoxDefinedVehicles);
            this.panelExportGlobals.Location = new System.Drawing.Point(16, 35);
            this.panelExportGlobals.Name = "panelExportGlobals";
            this.panelExportGlobals.Size = new System.Drawing.Size(367, 242);
            this.panelExportGlobals.TabIndex = 13;
            // 
            // checkBoxDefinedLightVehicleDisturbances
            // 
            this.checkBoxDefinedLightVehicleDisturbances.Location = new System.Drawing.Point(3, 210);
            this.checkBoxDefinedLightVehicleDisturbances.Name = "checkBoxDefinedLightVehicleDisturbances";
            this.checkBoxDefinedLightVehicleDisturbances.Size = new System.Drawing.Size(234, 21);
            this.checkBoxDefinedLightVehicleDisturbances.TabIndex = 8;
            this.checkBoxDefinedLightVehicleDisturbances.Text = "Defined light vehicle disturbances";
            // 
            // labelDefinedItems
            // 
            this.labelDefinedItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDefinedItems.Location = new System.Drawing.Point(3, 42);
            this.labelDefinedItems.Name = "labelDefinedItems";
            this.labelDefinedItems.Size = new System.Drawing.Size(100, 16);
            this.labelDefinedItems.TabIndex = 7;
            this.labelDefinedItems.Text = "Defined Items";
            // 
            // checkBoxDefinedOperatorCosts
            // 
            this.checkBoxDefinedOperatorCosts.Location = new System.Drawing.Point(3, 186);
            this.checkBoxDefinedOperatorCosts.Name = "checkBoxDefinedOperatorCosts";
            this.checkBoxDefinedOperatorCosts.Size = new System.Drawing.Size(176, 16);
            this.checkBoxDefinedOperatorCosts.TabIndex = 6;
            this.checkBoxDefinedOperatorCosts.Text = "Defined operator costs";
            // 
            // checkBoxDefinedActivityCycles
            // 
            this.checkBoxDefinedActivityCycles.Location = new System.Drawing.Point(3, 162);
            this.checkBoxDefinedActivityCycles.Name = "checkBoxDefinedActivityCycles";
            this.checkBoxDefinedActivityCycles.Size = new System.Drawing.Size(176, 16);
            this.checkBoxDefinedActivityCycles.TabIndex = 5;
            this.checkBoxDefinedActivityCycles.Text = "Defined activity cycles";
            // 
            // checkBoxDefinedFaceProfiles
            // 
            this.checkBoxDefinedFaceProfiles.Location = new System.Drawing.Point(3, 138);
            this.checkBoxDefinedFaceProfiles.Name = "checkBoxDefinedFaceProfiles";
            this.checkBoxDefinedFaceProfiles.Size = new System.Drawing.Size(176, 16);
            this.checkBoxDefinedFaceProfiles.TabIndex = 4;
            this.checkBoxDefinedFaceProfiles.Text = "Defined face profiles";
            // 
            // checkBoxExportAllDefinedItems
            // 
            this.checkBoxExportAllDefinedItems.Location = new System.Drawing.Point(3, 7);
            this.checkBoxExportAllDefinedItems.Name = "checkBoxExportAllDefinedItems";
            this.checkBoxExportAllDefinedItems.Size = new System.Drawing.Size(361, 32);
            this.checkBoxExportAllDefinedItems.TabIndex = 0;
            this.checkBoxExportAllDefinedItems.Text = "Export all defined items selected below (not only those in a simulation)";
            this.checkBoxExportAllDefinedItems.CheckedChanged += new System.EventHandler(this.checkBoxExportAllDefinedItems_CheckedChanged);
            // 
            // checkBoxDefinedRockProperties
            // 
            this.checkBoxDefinedRockProperties.Location = new System.Drawing.Point(3, 114);
            this.checkBoxDefinedRockProperties.Name = "checkBoxDefinedRockProperties";
            this.checkBoxDefinedRockProperties.Size = new System.Drawing.Size(176, 16);
            this.checkBoxDefinedRockProperties.TabIndex = 3;
            this.checkBoxDefinedRockProperties.Text = "Defined rock properties";
            // 
            // checkBoxDefinedShiftSchedules
            // 
            this.checkBoxDefinedShiftSchedules.Location = new System.Drawing.Point(3, 90);
            this.checkBoxDefinedShiftSchedules.Name = "checkBoxDefinedShiftSchedules";
            this.checkBoxDefinedShiftSchedules.Size = new System.Drawing.Size(176, 16);
            this.checkBoxDefinedShiftSchedules.TabIndex = 2;
            this.checkBoxDefinedShiftSchedules.Text = "Defined shift schedules";
            // 
            // checkBoxDefinedVehicles
            // 
            this.checkBoxDefinedVehicles.Location = new System.Drawing.Point(3, 66);
            this.checkBoxDefinedVehicles.Name = "checkBoxDefinedVehicles";
            this.checkBoxDefinedVehicles.Size = new System.Drawing.Size(176, 16);
            this.checkBoxDefinedVehicles.TabIndex = 1;
            this.checkBoxDefinedVehicles.Text = "Defined vehicles";
            // 
            // panelSimulations
            // 
            this.panelSimulations.Controls.Add(this.labelSimulations);
            this.panelSimulations.Controls.Add(this.radioButtonNoSimulation);
            this.panelSimulations.Controls.Add(this.buttonSelectNone);
            this.panelSimulations.Controls.Add(this.netFlexGridSimulations);
            this.panelSimulations.Controls.Add(this.buttonSelectAll);
            this.panelSimulations.Controls.Add(this.radioButtonCurrentSimulation);
            this.panelSimulations.Controls.Add(this.radioButtonSelectedSimulations);
            this.panelSimulations.Location = new System.Drawing.Point(16, 273);
            this.panelSimulations.Name = "panelSimulations";
            this.panelSimulations.Size = new System.Drawing.Size(364, 199);
            this.panelSimulations.TabIndex = 14;
            // 
            // labelSimulations
            // 
            this.labelSimulations.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSimulations.Location = new System.Drawing.Point(3, 7);
            this.labelSimulations.Name = "labelSimulations";
            this.labelSimulations.Size = new System.Drawing.Size(112, 16);
            this.labelSimulations.TabIndex = 7;
            this.labelSimulations.Text = "Simulation items";
            // 
            // radioButtonNoSimulation
            // 
            this.radioButtonNoSimulation.Location = new System.Drawing.Point(3, 31);
            this.radioButtonNoSimulation.Name = "radioButtonNoSimulation";
            this.radioButtonNoSimulation.Size = new System.Drawing.Size(144, 16);
            this.radioButtonNoSimulation.TabIndex = 7;
            this.radioButtonNoSimulation.Text = "No simulation";
            // 
            // buttonSelectNone
            // 
            this.buttonSelectNone.Location = new System.Drawing.Point(286, 72);
            this.buttonSelectNone.Name = "buttonSelectNone";
            this.buttonSelectNone.Size = new System.Drawing.Size(75, 23);
            this.buttonSelectNone.TabIndex = 11;
            this.buttonSelectNone.Text = "Select none";
            this.buttonSelectNone.Click += new System.EventHandler(this.buttonSelectNone_Click);
            // 
            // netFlexGridSimulations
            // 
            this.netFlexGridSimulations.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridSimulations.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridSimulations.AutoAdjustSize = false;
            this.netFlexGridSimulations.AutoClipboard = true;
            this.netFlexGridSimulations.ColumnInfo = resources.GetString("netFlexGridSimulations.ColumnInfo");
            this.netFlexGridSimulations.EnableContextMenu = true;
            this.netFlexGridSimulations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridSimulations.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridSimulations.Location = new System.Drawing.Point(3, 103);
            this.netFlexGridSimulations.Name = "netFlexGridSimulations";
            this.netFlexGridSimulations.Rows.Count = 1;
            this.netFlexGridSimulations.Rows.DefaultSize = 19;
            this.netFlexGridSimulations.Size = new System.Drawing.Size(358, 93);
            this.netFlexGridSimulations.StyleInfo = resources.GetString("netFlexGridSimulations.StyleInfo");
            this.netFlexGridSimulations.TabIndex = 12;
            // 
            // buttonSelectAll
            // 
            this.buttonSelectAll.Location = new System.Drawing.Point(286, 48);
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.Size = new System.Drawing.Size(75, 23);
            this.buttonSelectAll.TabIndex = 10;
            this.buttonSelectAll.Text = "Select all";
            this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // radioButtonCurrentSimulation
            // 
            this.radioButtonCurrentSimulation.Location = new System.Drawing.Point(3, 55);
            this.radioButtonCurrentSimulation.Name = "radioButtonCurrentSimulation";
            this.radioButtonCurrentSimulation.Size = new System.Drawing.Size(144, 16);
            this.radioButtonCurrentSimulation.TabIndex = 8;
            this.radioButtonCurrentSimulation.Text = "Current simulation";
            // 
            // radioButtonSelectedSimulations
            // 
            this.radioButtonSelectedSimulations.Location = new System.Drawing.Point(3, 79);
            this.radioButtonSelectedSimulations.Name = "radioButtonSelectedSimulations";
            this.radioButtonSelectedSimulations.Size = new System.Drawing.Size(176, 16);
            this.radioButtonSelectedSimulations.TabIndex = 9;
            this.radioButtonSelectedSimulations.Text = "Selected simulations";
            this.radioButtonSelectedSimulations.CheckedChanged += new System.EventHandler(this.radioButtonSelectedSimulations_CheckedChanged);
            // 
            // labelCaption
            // 
            this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCaption.Location = new System.Drawing.Point(16, 16);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(184, 16);
            this.labelCaption.TabIndex = 5;
            this.labelCaption.Text = "Export options";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(128, 489);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "Export";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(216, 489);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            // 
            // ExportDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(406, 519);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ExportDialog";
            this.Text = "Export";
            this.panelMain.ResumeLayout(false);
            this.panelExportGlobals.ResumeLayout(false);
            this.panelSimulations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridSimulations)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
