/*
 * Shows one advanced long-hole rig's settings in a panel and writes edits back into that vehicle.
 * The constructor builds the controls, sets tooltips and unit captions in Init, and then LoadData
 * fills the text boxes, the rod-length combo and three grids from the vehicle. Penetration-rate
 * and mobilization edits are validated and applied to the vehicle at once. Machine-time edits are
 * only validated until SaveData copies them, along with the text fields and the rod length. The
 * EnableEvents flag is shared by LoadData and the grid handlers, and each grid row's UserData
 * links it to a TimeData index or a rate object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using SimCore;
using SyvoLia.Baseclasses;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Settings panel for one advanced long-hole rig. Edits go straight into the vehicle's objects,
    /// and SaveData writes the remaining fields.
    /// </summary>
    public class PropertyAllAdvancedLongHole : UserControl
    {
        #region Fields (18) 

        /// <summary>
        /// Row captions for the machine time grid, in display order. They line up with the lookup
        /// table in FillTimeDataTable, not with TimeData's own order.
        /// </summary>
        private string[] TimeDataNames = new string[] { "Positioning to hole (s/hole)",
        "Collaring (s/hole)", "Drilling",
        "Set casing (s/hole)", "Rod coupling (s/joint)",
        "Rod uncoupling (s/joint)", "Bit change (s)"};
        /// <summary>
        /// Set by Init once the tooltips are attached, so a later Init call only refreshes the unit
        /// captions.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Called by ControlValueChanged on every accepted change without a null check, so the
        /// constructor must be given a non-null delegate.
        /// </summary>
        private DirtyDelegate DirtyCallback;
        private Panel panel1;
        private Label labelMaximumRodLength;
        private Label labelSpeed;
        private Label labelType;
        private Label labelMake;
        private Label labelWorkSpan;
        private C1.Win.C1Input.C1NumericEdit textBoxWorkSpan;
        private C1.Win.C1Input.C1NumericEdit textBoxDeadLength;
        private Label labelDeadLength;
        private Label labelTimeVariation;
        private C1.Win.C1Input.C1NumericEdit textBoxTimeVariation;
        private ComboBox comboBoxMaximumRodLength;
        /// <summary>
        /// Invoked with a null first argument and the new make text whenever the make box becomes
        /// non-empty.
        /// </summary>
        private GraphicVehicle.NameChangeDelegate NameChangeCallback;
        /// <summary>
        /// Starts true so that user edits reach the CellChanged handlers. It is cleared while
        /// LoadData fills the grids and while a rejected cell is written back.
        /// </summary>
        private bool EnableEvents = true;
        /// <summary>
        /// The object being edited. The fill methods, the grid handlers and SaveData all read or
        /// write this vehicle directly.
        /// </summary>
        private AdvancedGraphicLongHoleVehicle ThisVehicle;
        private Label labelPenetrationRate;
        /// <summary>
        /// Each data row's UserData holds the vehicle's PenetrationRateInfo for that row.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGridPenetrationRate;
        private NETFlexGrid.NETFlexGrid netFlexGridMobilization;
        private Label labelMobilization;
        /// <summary>
        /// Has eight rows in the designer: one header and one row for each of the seven
        /// TimeDataNames captions.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGridMachineTimeData;
        private Label labelTimeData;
        private Panel panelTextbox;
        private TextBox textBoxMake;
        private Label labelVehicleType;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeed;
        private IContainer components;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// ThisVehicle must be set before LoadData, because FillTimeDataTable and
        /// FillPenetrationRates read it rather than the parameter.
        /// </summary>
        public PropertyAllAdvancedLongHole(AdvancedGraphicLongHoleVehicle veh, System.Windows.Forms.ToolTip toolTip,
            DirtyDelegate dirtyCallback, GraphicVehicle.NameChangeDelegate nameChangeCallback)
        {
            // Must come first, because Init and LoadData assign to controls that are only created
            // here.
            this.InitializeComponent();

            this.DirtyCallback = dirtyCallback;
            this.NameChangeCallback = nameChangeCallback;

            this.ThisVehicle = veh;

            // Captions are formatted with the current unit strings, which match the units LoadData
            // converts values into.
            this.Init(toolTip);
            this.LoadData(veh);

        }

        #endregion Constructors 

        #region Methods (11) 



        // Protected Methods (1) 

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        { 
            // Owned components are released only on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        // Private Methods (10) 

        private void Init(System.Windows.Forms.ToolTip toolTip)
        {
            // Tooltips are attached only once. The unit labels below are refreshed on every call,
            // so they follow the current unit settings.
            if (!this.initialized)
            {
                //labelMake
                toolTip.SetToolTip(this.textBoxMake, DataStorageResource.textBoxMake_Tooltip_Text);
                //labelSpeed
                toolTip.SetToolTip(this.textBoxSpeed, DataStorageResource.textBoxSpeed_Tooltip_Text);
                //labelWorkSpan
                toolTip.SetToolTip(this.textBoxWorkSpan, DataStorageResource.textBoxWorkSpan_Tooltip_Text);
                //labelTimeVariation
                toolTip.SetToolTip(this.textBoxTimeVariation, DataStorageResource.textBoxTimeVariation_Tooltip_Text);
                //labelPutDemobilizingTime
                toolTip.SetToolTip(this.netFlexGridMobilization, DataStorageResource.netFlexGridMobilization_Tooltip_Text);
                //labelMaximumRodLength
                toolTip.SetToolTip(this.comboBoxMaximumRodLength, DataStorageResource.textBoxMaximumRodLength_Tooltip_Text);
                //labelDeadLength
                toolTip.SetToolTip(this.textBoxDeadLength, DataStorageResource.textBoxDeadLength_Tooltip_Text);
                //labelTimeData
                toolTip.SetToolTip(this.netFlexGridMachineTimeData, DataStorageResource.netFlexGridMachineTimeData_Tooltip_Text);

                toolTip.SetToolTip(this.netFlexGridPenetrationRate, DataStorageResource.netFlexGridPenetrationRate_Tooltip_Text);
                this.initialized = true;
            }

            // Each resource string has a placeholder for the unit, so the label shows whatever
            // unit the settings currently use.
            labelSpeed.Text = string.Format(DataStorageResource.Label_Speed_Text, DataStorage.Instance.Settings.SpeedUnitString);
            labelMaximumRodLength.Text = string.Format(DataStorageResource.Label_MaximumRodLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
            labelDeadLength.Text = string.Format(DataStorageResource.Label_DeadLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);

            // Row 0 is the header. Rows 1 and 2 match the mobilization handler, which maps row 1
            // to MobilizationTimes[0] and row 2 to MobilizationTimes[3].
            this.netFlexGridMobilization.Rows[1].Caption = DataStorageResource.Label_Prepare_Text;
            this.netFlexGridMobilization.Rows[2].Caption = DataStorageResource.Label_Demobilize_Text;
        }

        /// <summary>
        /// An invalid make only adds to the error and keeps the old name. Every other field is
        /// still written, so a false return does not mean nothing changed.
        /// </summary>
        public bool SaveData(out string error)
        {
            // Messages accumulate here, and the final check treats any non-empty text as failure.
            error = "";
            if (!SimCore.CHelper.Instance.CheckString(this.textBoxMake.Text))
            {
                error += "Make/model of long hole rig isn't valid!";
            }
            else
            {
                this.ThisVehicle.Name = this.textBoxMake.Text;
            }
            // Combo index maps to metres. The combo shows millimetres, so "1525" at index 1 is
            // stored as 1.525. The two arrays must stay in the same order.
            double[] tmpRodLength = new double[] { 1.22, 1.525, 1.83 };
            // The index is always 0 to 2: LoadData always selects one item, and the DropDownList
            // style lets the user pick only a listed item.
            ThisVehicle.MaximumRodLength = tmpRodLength[this.comboBoxMaximumRodLength.SelectedIndex];

            // Converts from the user's small-distance unit to metres, the reverse of the
            // conversion in LoadData.
            this.ThisVehicle.DrillSlack = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(this.textBoxDeadLength.Value));
            this.ThisVehicle.SpeedFlatAndDown = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(this.textBoxSpeed.Value));
            // One speed field drives both travel directions, so uphill speed always equals flat
            // and downhill speed here.
            this.ThisVehicle.SpeedUp = this.ThisVehicle.SpeedFlatAndDown;
            this.ThisVehicle.WorkSpanLength = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(this.textBoxWorkSpan.Value));
            // Stored as the control's value with no unit conversion. LoadData puts it back
            // unchanged.
            this.ThisVehicle.TimeVariationPercent = Convert.ToDouble(this.textBoxTimeVariation.Value);

            int TimeIndex = 0;
            // Row 0 is the header. Each row's UserData holds its TimeData index. The "See table"
            // row carries an index equal to TimeData.Length, and this check keeps it from being
            // written.
            for (int i = 1; i < this.netFlexGridMachineTimeData.Rows.Count; i++)
            {
                // These indices were set by FillTimeDataTable.
                TimeIndex = Convert.ToInt32(this.netFlexGridMachineTimeData.Rows[i].UserData);
                if (TimeIndex < ThisVehicle.TimeData.Length)
                {
                    // Cells reaching here hold numbers, because the CellChanged handler puts back
                    // the stored value for any entry that is not numeric or is negative.
                    this.ThisVehicle.TimeData[TimeIndex] = Convert.ToDouble(this.netFlexGridMachineTimeData[i, 1]);
                }
            }

            PenetrationRateInfo pri = null;
            for (int i = 1; i < this.netFlexGridPenetrationRate.Rows.Count; i++)
            {
                // The cast yields the vehicle's own object, so this assignment changes the vehicle
                // without any further copy.
                pri = (PenetrationRateInfo)this.netFlexGridPenetrationRate.Rows[i].UserData;
                // The grid shows metres per minute and DrillRate is per second. For example, 1.2
                // m/min is stored as 0.02.
                pri.DrillRate = Convert.ToDouble(this.netFlexGridPenetrationRate[i, 1]) / 60.0;
            }

            // Even on failure, every field except the name has already been written above.
            if (error != "")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the scalar fields from veh. FillTimeDataTable and FillPenetrationRates use
        /// ThisVehicle instead, which the constructor sets to the same object.
        /// </summary>
        private void LoadData(AdvancedGraphicLongHoleVehicle veh)
        {
            // Stops the grid CellChanged handlers from reacting while values are filled in. The
            // text and combo handlers do not check this flag.
            this.EnableEvents = false;

            // Changing the text fires TextChanged, so loading itself calls the name and dirty
            // callbacks.
            this.textBoxMake.Text = veh.Name;
            // Shown as a read-only label, and SaveData never writes the type back.
            this.labelVehicleType.Text = MineVehicle.GetTypeName(veh.Type);
            // Exact double comparison against the combo values. Any other stored length selects
            // index 2, and the next save turns it into 1.83.
            if (veh.MaximumRodLength == 1.22)
            {
                this.comboBoxMaximumRodLength.SelectedIndex = 0;
            }
            else if (veh.MaximumRodLength == 1.525)
            {
                this.comboBoxMaximumRodLength.SelectedIndex = 1;
            }
            else
            {
                this.comboBoxMaximumRodLength.SelectedIndex = 2;
            }
            this.textBoxDeadLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(veh.DrillSlack);
            // Loaded from SpeedUp. SaveData writes the one speed value to both SpeedUp and
            // SpeedFlatAndDown, so after a save they agree.
            this.textBoxSpeed.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);
            this.textBoxWorkSpan.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(veh.WorkSpanLength);
            this.textBoxTimeVariation.Value = veh.TimeVariationPercent;

            // Runs while EnableEvents is false, so the cells it writes are not validated or
            // reported as user edits.
            FillTimeDataTable();

            // Appends rows, so it is safe only because LoadData runs once per panel, from the
            // constructor.
            FillPenetrationRates();

            //Mobilization and demobilization

            //locally
            this.netFlexGridMobilization[1, 1] = veh.MobilizationTimes[0] / 60;

            //service station
            this.netFlexGridMobilization[2, 1] = veh.MobilizationTimes[3] / 60;

            // Re-enabled only after every grid is filled. The mobilization cells above show
            // minutes: a stored 300 seconds displays as 5, the reverse of the handler's multiply
            // by 60.
            this.EnableEvents = true;
        }

        /// <summary>
        /// Writes the caption and value for grid rows 1 to 7, taking each row's TimeData index from
        /// a fixed lookup.
        /// </summary>
        private void FillTimeDataTable()
        {
            // lookup[i] is the TimeData index shown in grid row i + 1. For example, the "Drilling"
            // caption reads index 6.
            int[] lookup = new int[] { 1, 2, 6, 3, 4, 5, 0 };
            int index = 0;
            // The lookup has seven entries, matching both TimeDataNames and the seven data rows of
            // the grid.
            for (int i = 0; i < lookup.Length; i++)
            {
                index = lookup[i];

                this.netFlexGridMachineTimeData[i + 1, 0] = this.TimeDataNames[i];
                // An index equal to the array length has no stored value. The cell shows "See
                // table" with the fixed style, because the drilling time depends on the per-bit
                // rates.
                if (index == this.ThisVehicle.TimeData.Length)
                {
                    // With six TimeData entries (indices 0 to 5), the lookup value 6 lands here,
                    // which is the Drilling row.
                    this.netFlexGridMachineTimeData[i + 1, 1] = "See table";
                    this.netFlexGridMachineTimeData.SetCellStyle(i + 1, 1, this.netFlexGridMachineTimeData.Styles.Fixed);
                }
                else
                {
                    // Any other index must be below the array length for this read to succeed.
                    this.netFlexGridMachineTimeData[i + 1, 1] = this.ThisVehicle.TimeData[index];
                }
                // SaveData and the revert path in CellChanged depend on this index stored on each
                // row.
                this.netFlexGridMachineTimeData.Rows[i + 1].UserData = lookup[i];
            }
        }

        /// <summary>
        /// Adds one grid row per rate in the vehicle's PenetrationRates and stores the rate object
        /// on the row.
        /// </summary>
        private void FillPenetrationRates()
        {
            // Rows are appended after the single header row. Calling this twice would duplicate
            // them.
            if (this.ThisVehicle.PenetrationRates.Count > 0)
            {
                Row rd = null;
                PenetrationRateInfo pri = null;
                GraphicMaterialInfo gmi = null;
                for (int i = 0; i < this.ThisVehicle.PenetrationRates.Count; i++)
                {
                    pri = this.ThisVehicle.PenetrationRates[i];
                    // Each new row is appended after the header row, which is the only row the
                    // designer creates.
                    rd = this.netFlexGridPenetrationRate.Rows.Add();
                    // Each rate is labelled by looking up its drill bit among the defined
                    // materials.
                    gmi = DataStorage.Instance.DefinedMaterials.FindMaterial(pri.DrillBitID);
                    // The row keeps the PenetrationRateInfo itself, so edits and SaveData write
                    // into the vehicle's own rate objects.
                    rd.UserData = pri;
                    // The DrillBit column shows the name of the material found for the bit ID.
                    rd["DrillBit"] = gmi.Name;
                    // Shown per minute. For example, a stored 0.05 per second displays as 3.
                    rd["PenetrationRate"] = pri.DrillRate * 60;
                }
            }
            // Runs whether or not any rows were added.
            this.netFlexGridPenetrationRate.OnRowColChanged();
        }
        /// <summary>
        /// The text boxes, the numeric edits and the combo use this handler directly. The grid
        /// handlers call it with the grid as sender, so a grid edit never triggers the name
        /// callback.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            // The name callback fires only for a non-empty make. The dirty flag is raised for
            // every change.
            if (sender == this.textBoxMake && this.textBoxMake.Text.Length > 0)
            {
                this.NameChangeCallback(null, this.textBoxMake.Text);
            }

            this.DirtyCallback();
        }

        /// <summary>
        /// Uses AfterEdit rather than CellChanged, so the write-back in catch does not re-enter
        /// this handler.
        /// </summary>
        private void netFlexGridPenetrationRate_AfterEdit(object sender, RowColEventArgs e)
        {
            // Read before the try block so that catch can restore the cell from the same object.
            PenetrationRateInfo pri = (PenetrationRateInfo)this.netFlexGridPenetrationRate.Rows[e.Row].UserData;
            try
            {
                // Text that is not a number makes Convert throw, which leads to the same restore
                // path as a negative value.
                double newValue = Convert.ToDouble(this.netFlexGridPenetrationRate[e.Row, e.Col]);
                if (newValue < 0)
                {
                    // A negative or unparsable entry lands in catch, which puts the last stored
                    // rate back into the cell.
                    throw new Exception("Cannot be below 0!");
                }
                // For example, an entry of 3 m/min is stored as 0.05.
                pri.DrillRate = newValue / 60;
                this.ControlValueChanged(sender, null);
            }
            catch
            {
                this.netFlexGridPenetrationRate[e.Row, e.Col] = pri.DrillRate * 60;
            }
        }

        private void netFlexGridMobilization_CellChanged(object sender, RowColEventArgs e)
        {
            // Column 0 and row 0 hold captions and headers, so only value cells are handled.
            if (e.Col > 0 && e.Row > 0 && this.EnableEvents)
            {
                try
                {
                    // The value column is typed Int32 in the designer, so minutes are whole
                    // numbers.
                    int newValue = Convert.ToInt32(this.netFlexGridMobilization[e.Row, e.Col]);
                    if (newValue < 0)
                    {
                        throw new Exception("Cannot be below 0!");
                    }

                    // The grid has three rows, so any row here other than 1 is row 2, the
                    // service-station entry.
                    if (e.Row == 1)
                    {
                        // Minutes entered are stored as seconds. For example, 5 becomes 300.
                        this.ThisVehicle.MobilizationTimes[0] = newValue * 60;
                    }
                    else
                    {
                        this.ThisVehicle.MobilizationTimes[3] = newValue * 60;
                    }
                    this.ControlValueChanged(sender, null);
                }
                catch
                {
                    // Events are suspended while the stored value is written back, so that write
                    // does not re-enter this handler.
                    this.EnableEvents = false;
                    // Shows the stored seconds divided by 60, the same minutes LoadData displayed.
                    if (e.Row == 1)
                    {
                        this.netFlexGridMobilization[e.Row, e.Col] = this.ThisVehicle.MobilizationTimes[0] / 60;
                    }
                    else
                    {
                        this.netFlexGridMobilization[e.Row, e.Col] = this.ThisVehicle.MobilizationTimes[3] / 60;
                    }
                    // Restored only after the write-back, so later user edits are handled again.
                    this.EnableEvents = true;
                }
            }
        }

        /// <summary>
        /// This only validates the cell and marks the panel dirty. TimeData itself is updated in
        /// SaveData.
        /// </summary>
        private void netFlexGridMachineTimeData_CellChanged(object sender, RowColEventArgs e)
        {
            // Skips the header row and the caption column, and ignores the writes made by LoadData
            // and by the revert below.
            if (this.EnableEvents && e.Row > 0 && e.Col > 0)
            {
                try
                {
                    // A non-numeric entry, including text typed over a number, throws here and
                    // goes to the revert path.
                    double newValue = Convert.ToDouble(this.netFlexGridMachineTimeData[e.Row, e.Col]);
                    if (newValue < 0)
                    {
                        throw new Exception("Cannot be below 0!");
                    }
                    // The accepted number stays only in the cell, and SaveData reads it from
                    // there.
                    this.ControlValueChanged(sender, null);
                }
                catch
                {
                    this.EnableEvents = false;
                    // The row's UserData index gives the stored value to restore after a rejected
                    // entry.
                    int index = Convert.ToInt32(this.netFlexGridMachineTimeData.Rows[e.Row].UserData);
                    if (index < this.ThisVehicle.TimeData.Length)
                    {
                        this.netFlexGridMachineTimeData[e.Row, e.Col] = this.ThisVehicle.TimeData[index];
                    }
                    else
                    {
                        // A rejected entry on the Drilling row brings back its "See table" marker
                        // instead of a number.
                        this.netFlexGridMachineTimeData[e.Row, e.Col] = "See table";
                    }
                    this.EnableEvents = true;
                }
            }
        }
        #endregion Methods

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates and lays out the controls and wires the handlers. The make and speed boxes
        /// report on TextChanged and the other numeric boxes on ValueChanged. The combo reports on
        /// SelectedIndexChanged, the time and mobilization grids on CellChanged, and the
        /// penetration grid on AfterEdit. Each numeric box gets a post-validation interval starting
        /// at 0. That bound is included for the other three boxes and excluded for speed.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyAllAdvancedLongHole));
            this.panelTextbox = new System.Windows.Forms.Panel();
            this.textBoxTimeVariation = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxWorkSpan = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxDeadLength = new C1.Win.C1Input.C1NumericEdit();
            this.labelVehicleType = new System.Windows.Forms.Label();
            this.textBoxMake = new System.Windows.Forms.TextBox();
            this.textBoxSpeed = new C1.Win.C1Input.C1NumericEdit();
            this.comboBoxMaximumRodLength = new System.Windows.Forms.ComboBox();
            this.netFlexGridMachineTimeData = new NETFlexGrid.NETFlexGrid();
            this.labelTimeData = new System.Windows.Forms.Label();
            this.labelPenetrationRate = new System.Windows.Forms.Label();
            this.netFlexGridPenetrationRate = new NETFlexGrid.NETFlexGrid();
            this.netFlexGridMobilization = new NETFlexGrid.NETFlexGrid();
            this.labelMobilization = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelTimeVariation = new System.Windows.Forms.Label();
            this.labelWorkSpan = new System.Windows.Forms.Label();
            this.labelDeadLength = new System.Windows.Forms.Label();
            this.labelMaximumRodLength = new System.Windows.Forms.Label();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelMake = new System.Windows.Forms.Label();
            this.panelTextbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeVariation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxWorkSpan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeadLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMachineTimeData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTextbox
            // 
            this.panelTextbox.Controls.Add(this.textBoxTimeVariation);
            this.panelTextbox.Controls.Add(this.textBoxWorkSpan);
            this.panelTextbox.Controls.Add(this.textBoxDeadLength);
            this.panelTextbox.Controls.Add(this.labelVehicleType);
            this.panelTextbox.Controls.Add(this.textBoxMake);
            this.panelTextbox.Controls.Add(this.textBoxSpeed);
            this.panelTextbox.Controls.Add(this.comboBoxMaximumRodLength);
            this.panelTextbox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelTextbox.Location = new System.Drawing.Point(160, 0);
            this.panelTextbox.Name = "panelTextbox";
            this.panelTextbox.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.panelTextbox.Size = new System.Drawing.Size(120, 176);
            this.panelTextbox.TabIndex = 4;
            // 
            // textBoxTimeVariation
            // 
            this.textBoxTimeVariation.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxTimeVariation.FormatType = C1.Win.C1Input.FormatTypeEnum.Percent;
            this.textBoxTimeVariation.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.textBoxTimeVariation.Location = new System.Drawing.Point(0, 153);
            this.textBoxTimeVariation.Name = "textBoxTimeVariation";
            this.textBoxTimeVariation.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, true, true)});
            this.textBoxTimeVariation.Size = new System.Drawing.Size(77, 21);
            this.textBoxTimeVariation.TabIndex = 5;
            this.textBoxTimeVariation.Tag = null;
            this.textBoxTimeVariation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxTimeVariation.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxTimeVariation.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxWorkSpan
            // 
            this.textBoxWorkSpan.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxWorkSpan.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxWorkSpan.Location = new System.Drawing.Point(0, 124);
            this.textBoxWorkSpan.Name = "textBoxWorkSpan";
            this.textBoxWorkSpan.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, true, true)});
            this.textBoxWorkSpan.Size = new System.Drawing.Size(77, 21);
            this.textBoxWorkSpan.TabIndex = 4;
            this.textBoxWorkSpan.Tag = null;
            this.textBoxWorkSpan.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxWorkSpan.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxWorkSpan.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxDeadLength
            // 
            this.textBoxDeadLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxDeadLength.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxDeadLength.Location = new System.Drawing.Point(0, 98);
            this.textBoxDeadLength.Name = "textBoxDeadLength";
            this.textBoxDeadLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, true, true)});
            this.textBoxDeadLength.Size = new System.Drawing.Size(77, 21);
            this.textBoxDeadLength.TabIndex = 3;
            this.textBoxDeadLength.Tag = null;
            this.textBoxDeadLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxDeadLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxDeadLength.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelVehicleType
            // 
            this.labelVehicleType.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVehicleType.Location = new System.Drawing.Point(0, 24);
            this.labelVehicleType.Name = "labelVehicleType";
            this.labelVehicleType.Size = new System.Drawing.Size(112, 19);
            this.labelVehicleType.TabIndex = 12;
            this.labelVehicleType.Text = "Type";
            // 
            // textBoxMake
            // 
            this.textBoxMake.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMake.Location = new System.Drawing.Point(0, 0);
            this.textBoxMake.Name = "textBoxMake";
            this.textBoxMake.Size = new System.Drawing.Size(112, 21);
            this.textBoxMake.TabIndex = 0;
            this.textBoxMake.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeed
            // 
            this.textBoxSpeed.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxSpeed.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeed.Location = new System.Drawing.Point(0, 48);
            this.textBoxSpeed.Name = "textBoxSpeed";
            this.textBoxSpeed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxSpeed.Size = new System.Drawing.Size(77, 21);
            this.textBoxSpeed.TabIndex = 1;
            this.textBoxSpeed.Tag = null;
            this.textBoxSpeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeed.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // comboBoxMaximumRodLength
            // 
            this.comboBoxMaximumRodLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaximumRodLength.Items.AddRange(new object[] {
            "1220",
            "1525",
            "1830"});
            this.comboBoxMaximumRodLength.Location = new System.Drawing.Point(0, 72);
            this.comboBoxMaximumRodLength.Name = "comboBoxMaximumRodLength";
            this.comboBoxMaximumRodLength.Size = new System.Drawing.Size(80, 21);
            this.comboBoxMaximumRodLength.TabIndex = 2;
            this.comboBoxMaximumRodLength.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // netFlexGridMachineTimeData
            // 
            this.netFlexGridMachineTimeData.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridMachineTimeData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridMachineTimeData.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridMachineTimeData.AutoAdjustSize = false;
            this.netFlexGridMachineTimeData.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:161;Name:\"TimeType\";Caption:\"Time data\";}\t1{Width:" +
                "75;Name:\"Time\";Caption:\"Time\";}\t";
            this.netFlexGridMachineTimeData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridMachineTimeData.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.netFlexGridMachineTimeData.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridMachineTimeData.Location = new System.Drawing.Point(280, 16);
            this.netFlexGridMachineTimeData.Name = "netFlexGridMachineTimeData";
            this.netFlexGridMachineTimeData.Rows.Count = 8;
            this.netFlexGridMachineTimeData.Rows.DefaultSize = 18;
            this.netFlexGridMachineTimeData.Size = new System.Drawing.Size(240, 148);
            this.netFlexGridMachineTimeData.StyleInfo = resources.GetString("netFlexGridMachineTimeData.StyleInfo");
            this.netFlexGridMachineTimeData.TabIndex = 1;
            this.netFlexGridMachineTimeData.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMachineTimeData_CellChanged);
            // 
            // labelTimeData
            // 
            this.labelTimeData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTimeData.Location = new System.Drawing.Point(280, 0);
            this.labelTimeData.Name = "labelTimeData";
            this.labelTimeData.Size = new System.Drawing.Size(120, 16);
            this.labelTimeData.TabIndex = 7;
            this.labelTimeData.Text = "Machine time data";
            // 
            // labelPenetrationRate
            // 
            this.labelPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPenetrationRate.Location = new System.Drawing.Point(280, 168);
            this.labelPenetrationRate.Name = "labelPenetrationRate";
            this.labelPenetrationRate.Size = new System.Drawing.Size(100, 16);
            this.labelPenetrationRate.TabIndex = 7;
            this.labelPenetrationRate.Text = "Penetration rates";
            // 
            // netFlexGridPenetrationRate
            // 
            this.netFlexGridPenetrationRate.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridPenetrationRate.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridPenetrationRate.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridPenetrationRate.AutoAdjustSize = false;
            this.netFlexGridPenetrationRate.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:98;Name:\"DrillBit\";Caption:\"Drill bit\";}\t1{Width:" +
                "83;Name:\"PenetrationRate\";Caption:\"Rate (m/min)\";}\t";
            this.netFlexGridPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridPenetrationRate.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.netFlexGridPenetrationRate.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridPenetrationRate.Location = new System.Drawing.Point(280, 184);
            this.netFlexGridPenetrationRate.Name = "netFlexGridPenetrationRate";
            this.netFlexGridPenetrationRate.Rows.Count = 1;
            this.netFlexGridPenetrationRate.Rows.DefaultSize = 18;
            this.netFlexGridPenetrationRate.Size = new System.Drawing.Size(216, 128);
            this.netFlexGridPenetrationRate.StyleInfo = resources.GetString("netFlexGridPenetrationRate.StyleInfo");
            this.netFlexGridPenetrationRate.TabIndex = 2;
            this.netFlexGridPenetrationRate.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridPenetrationRate_AfterEdit);
            // 
            // netFlexGridMobilization
            // 
            this.netFlexGridMobilization.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridMobilization.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridMobilization.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridMobilization.AutoAdjustSize = false;
            this.netFlexGridMobilization.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:162;Name:\"Type\";Caption:\"Data\";}\t1{Name:\"Value\";Caption" +
                ":\"Time\";Style:\"DataType:System.Int32;TextAlign:RightCenter;ImageAlign:CenterCenter;\";}\t";
            this.netFlexGridMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridMobilization.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.netFlexGridMobilization.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridMobilization.Location = new System.Drawing.Point(0, 192);
            this.netFlexGridMobilization.Name = "netFlexGridMobilization";
            this.netFlexGridMobilization.Rows.Count = 3;
            this.netFlexGridMobilization.Rows.DefaultSize = 18;
            this.netFlexGridMobilization.Size = new System.Drawing.Size(256, 58);
            this.netFlexGridMobilization.StyleInfo = resources.GetString("netFlexGridMobilization.StyleInfo");
            this.netFlexGridMobilization.TabIndex = 0;
            this.netFlexGridMobilization.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMobilization_CellChanged);
            // 
            // labelMobilization
            // 
            this.labelMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMobilization.Location = new System.Drawing.Point(0, 176);
            this.labelMobilization.Name = "labelMobilization";
            this.labelMobilization.Size = new System.Drawing.Size(136, 16);
            this.labelMobilization.TabIndex = 24;
            this.labelMobilization.Text = "Mob / demobilization";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelTimeVariation);
            this.panel1.Controls.Add(this.labelWorkSpan);
            this.panel1.Controls.Add(this.labelDeadLength);
            this.panel1.Controls.Add(this.labelMaximumRodLength);
            this.panel1.Controls.Add(this.labelSpeed);
            this.panel1.Controls.Add(this.labelType);
            this.panel1.Controls.Add(this.labelMake);
            this.panel1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(160, 176);
            this.panel1.TabIndex = 25;
            // 
            // labelTimeVariation
            // 
            this.labelTimeVariation.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTimeVariation.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTimeVariation.Location = new System.Drawing.Point(0, 155);
            this.labelTimeVariation.Name = "labelTimeVariation";
            this.labelTimeVariation.Size = new System.Drawing.Size(160, 26);
            this.labelTimeVariation.TabIndex = 29;
            this.labelTimeVariation.Text = "Time variation (%):";
            // 
            // labelWorkSpan
            // 
            this.labelWorkSpan.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelWorkSpan.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWorkSpan.Location = new System.Drawing.Point(0, 129);
            this.labelWorkSpan.Name = "labelWorkSpan";
            this.labelWorkSpan.Size = new System.Drawing.Size(160, 26);
            this.labelWorkSpan.TabIndex = 24;
            this.labelWorkSpan.Text = "Work span (m):";
            // 
            // labelDeadLength
            // 
            this.labelDeadLength.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeadLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDeadLength.Location = new System.Drawing.Point(0, 103);
            this.labelDeadLength.Name = "labelDeadLength";
            this.labelDeadLength.Size = new System.Drawing.Size(160, 26);
            this.labelDeadLength.TabIndex = 23;
            this.labelDeadLength.Text = "Dead length (m)";
            // 
            // labelMaximumRodLength
            // 
            this.labelMaximumRodLength.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMaximumRodLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMaximumRodLength.Location = new System.Drawing.Point(0, 77);
            this.labelMaximumRodLength.Name = "labelMaximumRodLength";
            this.labelMaximumRodLength.Size = new System.Drawing.Size(160, 26);
            this.labelMaximumRodLength.TabIndex = 22;
            this.labelMaximumRodLength.Text = "Rod length (mm):";
            // 
            // labelSpeed
            // 
            this.labelSpeed.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeed.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSpeed.Location = new System.Drawing.Point(0, 51);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(160, 26);
            this.labelSpeed.TabIndex = 21;
            this.labelSpeed.Text = "Speed:";
            // 
            // labelType
            // 
            this.labelType.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelType.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelType.Location = new System.Drawing.Point(0, 25);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(160, 26);
            this.labelType.TabIndex = 20;
            this.labelType.Text = "Type:";
            // 
            // labelMake
            // 
            this.labelMake.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMake.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMake.Location = new System.Drawing.Point(0, 0);
            this.labelMake.Name = "labelMake";
            this.labelMake.Size = new System.Drawing.Size(160, 25);
            this.labelMake.TabIndex = 19;
            this.labelMake.Text = "Make:";
            // 
            // PropertyAllAdvancedLongHole
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.netFlexGridMobilization);
            this.Controls.Add(this.labelMobilization);
            this.Controls.Add(this.netFlexGridMachineTimeData);
            this.Controls.Add(this.labelTimeData);
            this.Controls.Add(this.panelTextbox);
            this.Controls.Add(this.labelPenetrationRate);
            this.Controls.Add(this.netFlexGridPenetrationRate);
            this.Name = "PropertyAllAdvancedLongHole";
            this.Size = new System.Drawing.Size(528, 320);
            this.panelTextbox.ResumeLayout(false);
            this.panelTextbox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeVariation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxWorkSpan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeadLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMachineTimeData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
