/*
 * Edits one advanced drill rig in a property panel. The constructor builds the controls, then Init
 * sets tooltips and unit-dependent captions, then LoadData fills the text boxes and three grids
 * from the vehicle while EnableEvents is off. After that, user edits go through
 * ControlValueChanged, which reports a name change and marks the vehicle dirty. Penetration rate
 * and mobilization edits are written to the vehicle as soon as they are accepted. Text boxes,
 * check boxes and machine time data reach the vehicle only when SaveData is called. Display units
 * differ from stored ones: user length and speed units against metres, rates per minute against
 * per second, and mobilization minutes against seconds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SimCore;
using SyvoLia.Baseclasses;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Property box for an advanced drill rig.
    /// </summary>
	public class PropertyAllAdvancedDrillrig : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Set once the tooltips are registered, so a later call to Init only refreshes the unit
        /// captions and does not register the tooltips again.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Called after every accepted user edit, whether from a box, a check box or a grid.
        /// </summary>
        private DirtyDelegate DirtyCallback;
        /// <summary>
        /// The single vehicle that every load, save and grid handler reads or writes; the fill
        /// methods use this field, not the LoadData parameter.
        /// </summary>
        private AdvancedGraphicDrillRig ThisVehicle;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelNumberOfBooms;
        private System.Windows.Forms.Label labelBoomLength;
        private System.Windows.Forms.Label labelSpeed;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelMake;
        private System.Windows.Forms.CheckBox checkBoxAutomaticPositioning;
        private System.Windows.Forms.Label labelAutomaticPositioning;
        private System.Windows.Forms.Label labelAutomaticRodHandling;
        private System.Windows.Forms.CheckBox checkBoxAutomaticRodHandling;
        private C1.Win.C1Input.C1NumericEdit textBoxDeadLength;
        private System.Windows.Forms.Label labelDeadLength;
        private System.Windows.Forms.Label labelTimeVariation;
        private C1.Win.C1Input.C1NumericEdit textBoxTimeVariation;
        /// <summary>
        /// Called with a null sender and the new make text whenever a non-empty make is typed.
        /// </summary>
        private GraphicVehicle.NameChangeDelegate NameChangeCallback;
        private System.Windows.Forms.Label labelTimeData;
        private NETFlexGrid.NETFlexGrid netFlexGridMachineTimeData;
        private System.Windows.Forms.Label labelPenetrationRate;
        private NETFlexGrid.NETFlexGrid netFlexGridPenetrationRate;
        private NETFlexGrid.NETFlexGrid netFlexGridMobilization;
        private System.Windows.Forms.Label labelMobilization;
        private System.Windows.Forms.Panel panelTextbox;
        private System.Windows.Forms.TextBox textBoxMake;
        private C1.Win.C1Input.C1NumericEdit textBoxBoomLength;
        private System.Windows.Forms.Label labelVehicleType;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeed;
        private C1.Win.C1Input.C1NumericEdit textBoxNumberOfBooms;
        /// <summary>
        /// Captions in display order, indexed by grid row minus one; it runs parallel to the slot
        /// array in FillTimeDataTable, and its five entries fill data rows 1 to 5 of the six-row
        /// grid.
        /// </summary>
        private string[] TimeDataNames = new string[] {"Positioning to hole (s/hole)", "Drilling", "Retract rock drill (s/rod)", 
                                                          "Rod handling (s/joint)", "Bit change (s)"};
        /// <summary>
        /// False only while code writes to the controls, which is during LoadData and while a grid
        /// handler restores a rejected cell.
        /// </summary>
        private bool EnableEvents = true;
        #region Constructor
        /// <summary>
        /// Sets up a PropertyAllAdvancedDrillrig
        /// </summary>
        public PropertyAllAdvancedDrillrig(AdvancedGraphicDrillRig veh, ToolTip toolTip, DirtyDelegate dirtyCallback, GraphicVehicle.NameChangeDelegate nameChangeCallback)
        {  
            // The controls must exist before Init and LoadData touch them.
            InitializeComponent();
            DirtyCallback = dirtyCallback;
            NameChangeCallback = nameChangeCallback;
            // Must be set before LoadData, because FillTimeDataTable and FillPenetrationRates read
            // ThisVehicle rather than their caller's argument.
            ThisVehicle = veh;
            Init(toolTip);
            LoadData(veh);
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Disposes the designer container only on explicit disposal, then lets the base class
        /// dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Init user controls
        /// </summary>
        private void Init(ToolTip toolTip)
        {
            // Tooltips
            if (!initialized)
            {
                // Tooltip texts come from the resource table, so they can be changed without
                // touching this code.
                toolTip.SetToolTip(textBoxMake, DataStorageResource.textBoxMake_Tooltip_Text);
                toolTip.SetToolTip(textBoxSpeed, DataStorageResource.textBoxSpeed_Tooltip_Text);
                toolTip.SetToolTip(textBoxTimeVariation, DataStorageResource.textBoxTimeVariation_Tooltip_Text);
                toolTip.SetToolTip(netFlexGridMobilization, DataStorageResource.netFlexGridMobilization_Tooltip_Text);
                toolTip.SetToolTip(textBoxBoomLength, DataStorageResource.textBoxBoomLength_Tooltip_Text);
                toolTip.SetToolTip(textBoxDeadLength, DataStorageResource.textBoxDeadLength_Tooltip_Text);
                toolTip.SetToolTip(textBoxNumberOfBooms, DataStorageResource.textBoxNumberOfBooms_Tooltip_Text);
                toolTip.SetToolTip(checkBoxAutomaticPositioning, DataStorageResource.checkBoxAutomaticPositioning_Tooltip_Text);
                toolTip.SetToolTip(checkBoxAutomaticRodHandling, DataStorageResource.checkBoxAutomaticRodHandling_Tooltip_Text);
                toolTip.SetToolTip(netFlexGridMachineTimeData, DataStorageResource.netFlexGridMachineTimeData_Tooltip_Text);
                toolTip.SetToolTip(netFlexGridPenetrationRate, DataStorageResource.netFlexGridPenetrationRate_Tooltip_Text);
                initialized = true;
            }
            // Dynamic strings
            labelSpeed.Text = String.Format(DataStorageResource.Label_Speed_Text,        DataStorage.Instance.Settings.SpeedUnitString);
            labelBoomLength.Text = String.Format(DataStorageResource.Label_RodLength_Text,  DataStorage.Instance.Settings.SmallDistanceUnitString);
            labelDeadLength.Text = String.Format(DataStorageResource.Label_DeadLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
            labelNumberOfBooms.Text = String.Format(DataStorageResource.Label_Booms_Text,   DataStorage.Instance.Settings.SmallDistanceUnitString);
            // Row 0 is the header; the two data rows are prepare and demobilize.
            netFlexGridMobilization.Rows[1].Caption = DataStorageResource.Label_Prepare_Text;
            netFlexGridMobilization.Rows[2].Caption = DataStorageResource.Label_Demobilize_Text;
        }
        /// <summary>
        /// Stores the valid gui values in the vehicle
        /// </summary>
        public bool SaveData(out string error)
        {
            // Only the make check adds to this text; numeric fields are not checked here beyond
            // what their conversions do.
            error = "";
            if (!CHelper.Instance.CheckString(textBoxMake.Text))
            {
                error += "Make/model of drill rig isn't valid!";
            }
            else
                ThisVehicle.Name = textBoxMake.Text;
            ThisVehicle.Booms            = Convert.ToInt32(textBoxNumberOfBooms.Value);
            // Lengths are entered in the user's small-distance unit and stored in metres; LoadData
            // applies the opposite conversion.
            ThisVehicle.BoomLength       = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxBoomLength.Value));
            ThisVehicle.DrillSlack       = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxDeadLength.Value));
            // The box holds the user's speed unit; the vehicle stores metres per second.
            ThisVehicle.SpeedFlatAndDown = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeed.Value));
            // One speed box drives both speeds, so uphill speed is always saved equal to flat and
            // downhill speed.
            ThisVehicle.SpeedUp = ThisVehicle.SpeedFlatAndDown;
            ThisVehicle.AutomaticPositioning = checkBoxAutomaticPositioning.Checked;
            ThisVehicle.AutomaticRodHandling = checkBoxAutomaticRodHandling.Checked;
            // Stored as entered, with no unit conversion.
            ThisVehicle.TimeVariationPercent = Convert.ToDouble(textBoxTimeVariation.Value);
            // Time data in grid
            int type = 0;
            // Row 0 is the header, so data rows start at 1.
            for (int i = 1; i < netFlexGridMachineTimeData.Rows.Count; i++)
            {
                // The slot number that FillTimeDataTable put on the row, not the row index.
                type = Convert.ToInt32(netFlexGridMachineTimeData.Rows[i].UserData);
                // A slot equal to TimeData.Length is the "See table" row, whose text must not be
                // converted or written back.
                if (type < ThisVehicle.TimeData.Length)
                    ThisVehicle.TimeData[type] = Convert.ToDouble(netFlexGridMachineTimeData[i, 1]);
            }
            // No new rate objects are made; each one is fetched from its grid row and changed in
            // place.
            PenetrationRateInfo tempRate = null;
            // Rates
            for (int i = 1; i < netFlexGridPenetrationRate.Rows.Count; i++)
            {
                // UserData is the vehicle's own PenetrationRateInfo, so this writes straight into
                // the vehicle's rate list.
                tempRate               = (PenetrationRateInfo)netFlexGridPenetrationRate.Rows[i].UserData;
                // The grid shows metres per minute and the vehicle stores metres per second, e.g.
                // 1.2 m/min is stored as 0.02.
                tempRate.DrillRate = Convert.ToDouble(netFlexGridPenetrationRate[i, 1]) / 60;
            }
            // An invalid make still lets every other field be saved; only the result and the error
            // text report it.
            if (error != "")
                return false;

            return true;
        }
        /// <summary>
        /// Loads in the gui values from the specified vehicle
        /// </summary>
        private void LoadData(AdvancedGraphicDrillRig veh)
        {
            // Grid handlers ignore changes while this is false, so filling the controls does not
            // run their validation or mark the vehicle dirty.
            EnableEvents = false;
            // The fields are filled before the grids; events stay off for all of them.
            textBoxMake.Text = veh.Name;
            labelVehicleType.Text = MineVehicle.GetTypeName(veh.Type);
            textBoxNumberOfBooms.Value = veh.Booms;
            textBoxBoomLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(veh.BoomLength);
            textBoxDeadLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(veh.DrillSlack);
            // Only SpeedUp is shown; since SaveData writes one value to both speeds, they agree
            // after any save.
            textBoxSpeed.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);
            checkBoxAutomaticPositioning.Checked = veh.AutomaticPositioning;
            checkBoxAutomaticRodHandling.Checked = veh.AutomaticRodHandling;
            // The percent box shows the stored value unchanged.
            textBoxTimeVariation.Value = veh.TimeVariationPercent;
            // Time data in grid
            FillTimeDataTable();
            // Penetration rates
            FillPenetrationRates();
            // Mobilization times
            netFlexGridMobilization[1, 1] = (veh.MobilizationTimes[0] / 60);
            netFlexGridMobilization[2, 1] = (veh.MobilizationTimes[3] / 60);
            // Turned back on last, so only edits made after loading reach the handlers.
            EnableEvents = true;
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Writes caption, value and slot for each of the five data rows. It is also the only place
        /// where a row's slot is set, which SaveData and the time grid handler rely on.
        /// </summary>
        private void FillTimeDataTable()
        {
            // Display order differs from storage order: grid row i+1 shows TimeData[rows[i]], so
            // "Drilling" in row 2 reads slot 4. A slot equal to TimeData.Length has no single
            // value and shows "See table" in the fixed style instead.
            int[] rows = { 1, 4, 3, 2, 0 };
            for (int i = 0; i < rows.Length; i++)
            {
                // The caption comes from TimeDataNames by display position, not by slot.
                netFlexGridMachineTimeData[i + 1, 0] = TimeDataNames[i];
                if (rows[i] == ThisVehicle.TimeData.Length)
                {
                    netFlexGridMachineTimeData[i + 1, 1] = "See table";
                    // The fixed style makes the placeholder look like a header cell rather than an
                    // editable value.
                    netFlexGridMachineTimeData.SetCellStyle(i + 1, 1, netFlexGridMachineTimeData.Styles.Fixed);
                }
                else
                    netFlexGridMachineTimeData[i + 1, 1] = ThisVehicle.TimeData[rows[i]];
                // The TimeData slot is kept on the row so saving and restoring can find it
                // whatever the display order.
                netFlexGridMachineTimeData.Rows[i + 1].UserData = rows[i];
            }
        }

        /// <summary>
        /// Adds one grid row per stored rate beneath the single header row, so data rows run from 1
        /// to the rate count. Calling it again would add a second set of rows, because existing
        /// rows are not cleared.
        /// </summary>
        private void FillPenetrationRates()
        {
            if (ThisVehicle.PenetrationRates.Count > 0)
            {
                Row row = null;
                PenetrationRateInfo rate = null;
                GraphicMaterialInfo mat = null;
                for (int i = 0; i < ThisVehicle.PenetrationRates.Count; i++)
                {
                    rate = (PenetrationRateInfo)ThisVehicle.PenetrationRates[i];
                    // Fills in the rows
                    row = netFlexGridPenetrationRate.Rows.Add();
                    // The drill bit's display name is looked up by the rate's DrillBitID in the
                    // defined materials.
                    mat = (GraphicMaterialInfo)DataStorage.Instance.DefinedMaterials.FindMaterial(rate.DrillBitID);
                    // The row keeps the rate object so edits and saving can write back to it.
                    row.UserData = rate;
                    row["DrillBit"] = mat.Name;
                    // The stored rate is per second; the grid column is per minute.
                    row["PenetrationRate"] = rate.DrillRate * 60;
                }
            }
            netFlexGridPenetrationRate.OnRowColChanged(); 
        }
        #endregion
        #region Events
        /// <summary>
        /// Changes to properties dirty
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            // Only a non-empty make is passed on as the new name, though any user change still
            // marks the vehicle dirty. Changes made while loading are ignored.
            if (!EnableEvents)
                return;
            // Comparing the sender by reference limits the name callback to the make box; grid
            // handlers pass their grid as sender, so they only mark the vehicle dirty.
            if (sender == textBoxMake && textBoxMake.Text.Length > 0)
                NameChangeCallback(null, textBoxMake.Text);
            DirtyCallback();
        }

        /// <summary>
        /// Validates a time cell but does not write it to the vehicle; SaveData copies the grid
        /// later. The header row and caption column are skipped.
        /// </summary>
        private void netFlexGridMachineTimeData_CellChanged(object sender, RowColEventArgs e)
        {
            // Check which data that have changed in this object
            if (EnableEvents && e.Row > 0 && e.Col > 0)
            {
                try
                {
                    // Text that cannot be read as a number throws here and is handled the same way
                    // as a negative value.
                    double time = Convert.ToDouble(netFlexGridMachineTimeData[e.Row, e.Col]);
                    // A negative or non-numeric entry goes to the catch, which puts back the
                    // stored value.
                    if (time < 0)
                        throw new Exception("Cannot be below 0!");
                    ControlValueChanged(sender, null);
                }
                catch
                {
                    // Events are off while the stored value is restored so that write does not
                    // fire this handler again.
                    EnableEvents = false;
                    // The row's slot decides whether a number or the placeholder text is written
                    // back.
                    int type = Convert.ToInt32(netFlexGridMachineTimeData.Rows[e.Row].UserData);
                    // The restored value comes from the vehicle, so a rejected edit reverts to the
                    // last saved value, not the last typed one.
                    if (type < ThisVehicle.TimeData.Length)
                        netFlexGridMachineTimeData[e.Row, e.Col] = ThisVehicle.TimeData[type];
                    else
                        netFlexGridMachineTimeData[e.Row, e.Col] = "See table";
                    EnableEvents = true;
                }
            }
        }

        /// <summary>
        /// Validates and applies an edited rate at once. A rejected entry shows the vehicle's
        /// current rate again.
        /// </summary>
        private void netFlexGridPenetrationRate_AfterEdit(object sender, RowColEventArgs e)
        {
            // The rate is taken before the try so the catch can restore it.
            PenetrationRateInfo info = (PenetrationRateInfo)netFlexGridPenetrationRate.Rows[e.Row].UserData;
            try
            {
                double rate = Convert.ToDouble(netFlexGridPenetrationRate[e.Row, e.Col]);
                // Zero is accepted; only values below zero are refused.
                if (rate < 0)
                    throw new Exception("Cannot be below 0!");
                // Penetration edits are applied to the vehicle at once, before SaveData runs.
                info.DrillRate = rate / 60;
                ControlValueChanged(sender, null);
            }
            catch
            {
                // Restores the stored per-second rate as metres per minute.
                netFlexGridPenetrationRate[e.Row, e.Col] = info.DrillRate * 60;
            }
        }

        /// <summary>
        /// Validates an edited mobilization cell and, if the value is valid, stores it on the
        /// vehicle in seconds at once.
        /// </summary>
        private void netFlexGridMobilization_CellChanged(object sender, RowColEventArgs e)
        {
            if (e.Col > 0 && e.Row > 0 && EnableEvents)
            {
                try
                {
                    // The column is typed Int32, so mobilization times are whole minutes.
                    int minutes = Convert.ToInt32(netFlexGridMobilization[e.Row, e.Col]);
                    if (minutes < 0)
                        throw new Exception("Cannot be below 0!");
                    // Row 1 is mobilization (index 0) and any other data row is demobilization
                    // (index 3).
                    if (e.Row == 1)
                        ThisVehicle.MobilizationTimes[0] = minutes * 60;
                    else
                        ThisVehicle.MobilizationTimes[3] = minutes * 60;
                    ControlValueChanged(sender, null);
                }
                catch
                {
                    // Events are off while the old value is written back so the restore does not
                    // run this handler again.
                    EnableEvents = false;
                    // The row decides which stored slot, 0 or 3, is shown again in minutes.
                    if (e.Row == 1)
                        netFlexGridMobilization[e.Row, e.Col] = ThisVehicle.MobilizationTimes[0] / 60;
                    else
                        netFlexGridMobilization[e.Row, e.Col] = ThisVehicle.MobilizationTimes[3] / 60;
                    EnableEvents = true;
                }
            }
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyAllAdvancedDrillrig));
            this.panelTextbox = new System.Windows.Forms.Panel();
            this.textBoxTimeVariation = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxAutomaticRodHandling = new System.Windows.Forms.CheckBox();
            this.checkBoxAutomaticPositioning = new System.Windows.Forms.CheckBox();
            this.textBoxDeadLength = new C1.Win.C1Input.C1NumericEdit();
            this.labelVehicleType = new System.Windows.Forms.Label();
            this.textBoxBoomLength = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxMake = new System.Windows.Forms.TextBox();
            this.textBoxSpeed = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxNumberOfBooms = new C1.Win.C1Input.C1NumericEdit();
            this.labelTimeData = new System.Windows.Forms.Label();
            this.netFlexGridMachineTimeData = new NETFlexGrid.NETFlexGrid();
            this.labelPenetrationRate = new System.Windows.Forms.Label();
            this.netFlexGridPenetrationRate = new NETFlexGrid.NETFlexGrid();
            this.netFlexGridMobilization = new NETFlexGrid.NETFlexGrid();
            this.labelMobilization = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelTimeVariation = new System.Windows.Forms.Label();
            this.labelAutomaticRodHandling = new System.Windows.Forms.Label();
            this.labelAutomaticPositioning = new System.Windows.Forms.Label();
            this.labelNumberOfBooms = new System.Windows.Forms.Label();
            this.labelDeadLength = new System.Windows.Forms.Label();
            this.labelBoomLength = new System.Windows.Forms.Label();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelMake = new System.Windows.Forms.Label();
            this.panelTextbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeVariation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeadLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBoomLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxNumberOfBooms)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMachineTimeData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTextbox
            // 
            this.panelTextbox.Controls.Add(this.textBoxTimeVariation);
            this.panelTextbox.Controls.Add(this.checkBoxAutomaticRodHandling);
            this.panelTextbox.Controls.Add(this.checkBoxAutomaticPositioning);
            this.panelTextbox.Controls.Add(this.textBoxDeadLength);
            this.panelTextbox.Controls.Add(this.labelVehicleType);
            this.panelTextbox.Controls.Add(this.textBoxBoomLength);
            this.panelTextbox.Controls.Add(this.textBoxMake);
            this.panelTextbox.Controls.Add(this.textBoxSpeed);
            this.panelTextbox.Controls.Add(this.textBoxNumberOfBooms);
            this.panelTextbox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelTextbox.Location = new System.Drawing.Point(120, 0);
            this.panelTextbox.Name = "panelTextbox";
            this.panelTextbox.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.panelTextbox.Size = new System.Drawing.Size(125, 232);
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
            this.textBoxTimeVariation.Location = new System.Drawing.Point(0, 203);
            this.textBoxTimeVariation.Name = "textBoxTimeVariation";
            this.textBoxTimeVariation.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                    0,
                    0,
                    0,
                    0}), null, true, true)});
            this.textBoxTimeVariation.Size = new System.Drawing.Size(77, 21);
            this.textBoxTimeVariation.TabIndex = 7;
            this.textBoxTimeVariation.Tag = null;
            this.textBoxTimeVariation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxTimeVariation.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxTimeVariation.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxAutomaticRodHandling
            // 
            this.checkBoxAutomaticRodHandling.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxAutomaticRodHandling.Location = new System.Drawing.Point(0, 181);
            this.checkBoxAutomaticRodHandling.Name = "checkBoxAutomaticRodHandling";
            this.checkBoxAutomaticRodHandling.Size = new System.Drawing.Size(24, 16);
            this.checkBoxAutomaticRodHandling.TabIndex = 6;
            this.checkBoxAutomaticRodHandling.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxAutomaticPositioning
            // 
            this.checkBoxAutomaticPositioning.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxAutomaticPositioning.Location = new System.Drawing.Point(0, 158);
            this.checkBoxAutomaticPositioning.Name = "checkBoxAutomaticPositioning";
            this.checkBoxAutomaticPositioning.Size = new System.Drawing.Size(24, 16);
            this.checkBoxAutomaticPositioning.TabIndex = 5;
            this.checkBoxAutomaticPositioning.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxDeadLength
            // 
            this.textBoxDeadLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxDeadLength.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxDeadLength.Location = new System.Drawing.Point(0, 100);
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
            this.labelVehicleType.Size = new System.Drawing.Size(125, 19);
            this.labelVehicleType.TabIndex = 12;
            this.labelVehicleType.Text = "Type";
            // 
            // textBoxBoomLength
            // 
            this.textBoxBoomLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxBoomLength.Location = new System.Drawing.Point(0, 74);
            this.textBoxBoomLength.Name = "textBoxBoomLength";
            this.textBoxBoomLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                    0,
                    0,
                    0,
                    0}), null, false, true)});
            this.textBoxBoomLength.Size = new System.Drawing.Size(77, 21);
            this.textBoxBoomLength.TabIndex = 2;
            this.textBoxBoomLength.Tag = null;
            this.textBoxBoomLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxBoomLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxBoomLength.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxMake
            // 
            this.textBoxMake.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMake.Location = new System.Drawing.Point(0, 0);
            this.textBoxMake.Name = "textBoxMake";
            this.textBoxMake.Size = new System.Drawing.Size(115, 21);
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
            // textBoxNumberOfBooms
            // 
            this.textBoxNumberOfBooms.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxNumberOfBooms.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxNumberOfBooms.Location = new System.Drawing.Point(0, 128);
            this.textBoxNumberOfBooms.Name = "textBoxNumberOfBooms";
            this.textBoxNumberOfBooms.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                    0,
                    0,
                    0,
                    0}), null, false, true)});
            this.textBoxNumberOfBooms.Size = new System.Drawing.Size(77, 21);
            this.textBoxNumberOfBooms.TabIndex = 4;
            this.textBoxNumberOfBooms.Tag = null;
            this.textBoxNumberOfBooms.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxNumberOfBooms.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxNumberOfBooms.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelTimeData
            // 
            this.labelTimeData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTimeData.Location = new System.Drawing.Point(256, 0);
            this.labelTimeData.Name = "labelTimeData";
            this.labelTimeData.Size = new System.Drawing.Size(145, 13);
            this.labelTimeData.TabIndex = 5;
            this.labelTimeData.Text = "Machine time data";
            // 
            // netFlexGridMachineTimeData
            // 
            this.netFlexGridMachineTimeData.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridMachineTimeData.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridMachineTimeData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridMachineTimeData.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridMachineTimeData.AutoAdjustSize = false;
            this.netFlexGridMachineTimeData.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:182;Name:\"TimeType\";Caption:\"Time data\";}\t1{Width:62" +
                ";Name:\"Time\";Caption:\"Time\";}\t";
            this.netFlexGridMachineTimeData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridMachineTimeData.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.netFlexGridMachineTimeData.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridMachineTimeData.Location = new System.Drawing.Point(256, 16);
            this.netFlexGridMachineTimeData.Name = "netFlexGridMachineTimeData";
            this.netFlexGridMachineTimeData.Rows.Count = 6;
            this.netFlexGridMachineTimeData.Rows.DefaultSize = 18;
            this.netFlexGridMachineTimeData.Size = new System.Drawing.Size(248, 112);
            this.netFlexGridMachineTimeData.StyleInfo = resources.GetString("netFlexGridMachineTimeData.StyleInfo");
            this.netFlexGridMachineTimeData.TabIndex = 1;
            this.netFlexGridMachineTimeData.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMachineTimeData_CellChanged);
            // 
            // labelPenetrationRate
            // 
            this.labelPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPenetrationRate.Location = new System.Drawing.Point(256, 128);
            this.labelPenetrationRate.Name = "labelPenetrationRate";
            this.labelPenetrationRate.Size = new System.Drawing.Size(100, 16);
            this.labelPenetrationRate.TabIndex = 17;
            this.labelPenetrationRate.Text = "Penetration rates";
            // 
            // netFlexGridPenetrationRate
            // 
            this.netFlexGridPenetrationRate.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridPenetrationRate.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridPenetrationRate.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridPenetrationRate.AutoAdjustSize = false;
            this.netFlexGridPenetrationRate.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:98;Name:\"DrillBit\";Caption:\"Drill bit\";}\t1{Width" +
                ":83;Name:\"PenetrationRate\";Caption:\"Rate (m/min)\";}\t";
            this.netFlexGridPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridPenetrationRate.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.netFlexGridPenetrationRate.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridPenetrationRate.Location = new System.Drawing.Point(256, 144);
            this.netFlexGridPenetrationRate.Name = "netFlexGridPenetrationRate";
            this.netFlexGridPenetrationRate.Rows.Count = 1;
            this.netFlexGridPenetrationRate.Rows.DefaultSize = 18;
            this.netFlexGridPenetrationRate.Size = new System.Drawing.Size(208, 168);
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
            this.netFlexGridMobilization.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:162;Name:\"Type\";Caption:\"Data\";}\t1{Width:82;Name:\"Val" +
                "ue\";Caption:\"Time\";Style:\"DataType:System.Int32;TextAlign:RightCenter;ImageAli" +
                "gn:CenterCenter;\";}\t";
            this.netFlexGridMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridMobilization.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.netFlexGridMobilization.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridMobilization.Location = new System.Drawing.Point(0, 248);
            this.netFlexGridMobilization.Name = "netFlexGridMobilization";
            this.netFlexGridMobilization.Rows.Count = 3;
            this.netFlexGridMobilization.Rows.DefaultSize = 18;
            this.netFlexGridMobilization.Size = new System.Drawing.Size(248, 58);
            this.netFlexGridMobilization.StyleInfo = resources.GetString("netFlexGridMobilization.StyleInfo");
            this.netFlexGridMobilization.TabIndex = 0;
            this.netFlexGridMobilization.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMobilization_CellChanged);
            // 
            // labelMobilization
            // 
            this.labelMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMobilization.Location = new System.Drawing.Point(0, 232);
            this.labelMobilization.Name = "labelMobilization";
            this.labelMobilization.Size = new System.Drawing.Size(136, 16);
            this.labelMobilization.TabIndex = 19;
            this.labelMobilization.Text = "Mob / demobilization";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelTimeVariation);
            this.panel1.Controls.Add(this.labelAutomaticRodHandling);
            this.panel1.Controls.Add(this.labelAutomaticPositioning);
            this.panel1.Controls.Add(this.labelNumberOfBooms);
            this.panel1.Controls.Add(this.labelDeadLength);
            this.panel1.Controls.Add(this.labelBoomLength);
            this.panel1.Controls.Add(this.labelSpeed);
            this.panel1.Controls.Add(this.labelType);
            this.panel1.Controls.Add(this.labelMake);
            this.panel1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(120, 232);
            this.panel1.TabIndex = 20;
            // 
            // labelTimeVariation
            // 
            this.labelTimeVariation.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTimeVariation.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTimeVariation.Location = new System.Drawing.Point(0, 207);
            this.labelTimeVariation.Name = "labelTimeVariation";
            this.labelTimeVariation.Size = new System.Drawing.Size(120, 26);
            this.labelTimeVariation.TabIndex = 28;
            this.labelTimeVariation.Text = "Time variation (%):";
            // 
            // labelAutomaticRodHandling
            // 
            this.labelAutomaticRodHandling.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAutomaticRodHandling.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAutomaticRodHandling.Location = new System.Drawing.Point(0, 181);
            this.labelAutomaticRodHandling.Name = "labelAutomaticRodHandling";
            this.labelAutomaticRodHandling.Size = new System.Drawing.Size(120, 26);
            this.labelAutomaticRodHandling.TabIndex = 25;
            this.labelAutomaticRodHandling.Text = "Auto rod handling:";
            // 
            // labelAutomaticPositioning
            // 
            this.labelAutomaticPositioning.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAutomaticPositioning.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAutomaticPositioning.Location = new System.Drawing.Point(0, 155);
            this.labelAutomaticPositioning.Name = "labelAutomaticPositioning";
            this.labelAutomaticPositioning.Size = new System.Drawing.Size(120, 26);
            this.labelAutomaticPositioning.TabIndex = 24;
            this.labelAutomaticPositioning.Text = "Auto positioning:";
            // 
            // labelNumberOfBooms
            // 
            this.labelNumberOfBooms.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelNumberOfBooms.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelNumberOfBooms.Location = new System.Drawing.Point(0, 129);
            this.labelNumberOfBooms.Name = "labelNumberOfBooms";
            this.labelNumberOfBooms.Size = new System.Drawing.Size(120, 26);
            this.labelNumberOfBooms.TabIndex = 23;
            this.labelNumberOfBooms.Text = "Booms:";
            // 
            // labelDeadLength
            // 
            this.labelDeadLength.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeadLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDeadLength.Location = new System.Drawing.Point(0, 103);
            this.labelDeadLength.Name = "labelDeadLength";
            this.labelDeadLength.Size = new System.Drawing.Size(120, 26);
            this.labelDeadLength.TabIndex = 22;
            this.labelDeadLength.Text = "Dead length (m)";
            // 
            // labelBoomLength
            // 
            this.labelBoomLength.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBoomLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBoomLength.Location = new System.Drawing.Point(0, 77);
            this.labelBoomLength.Name = "labelBoomLength";
            this.labelBoomLength.Size = new System.Drawing.Size(120, 26);
            this.labelBoomLength.TabIndex = 21;
            this.labelBoomLength.Text = "Rod length (m)";
            // 
            // labelSpeed
            // 
            this.labelSpeed.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeed.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSpeed.Location = new System.Drawing.Point(0, 51);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(120, 26);
            this.labelSpeed.TabIndex = 20;
            this.labelSpeed.Text = "Speed:";
            // 
            // labelType
            // 
            this.labelType.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelType.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelType.Location = new System.Drawing.Point(0, 25);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(120, 26);
            this.labelType.TabIndex = 19;
            this.labelType.Text = "Type:";
            // 
            // labelMake
            // 
            this.labelMake.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMake.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMake.Location = new System.Drawing.Point(0, 0);
            this.labelMake.Name = "labelMake";
            this.labelMake.Size = new System.Drawing.Size(120, 25);
            this.labelMake.TabIndex = 18;
            this.labelMake.Text = "Make:";
            // 
            // PropertyAllAdvancedDrillrig
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.netFlexGridMobilization);
            this.Controls.Add(this.labelMobilization);
            this.Controls.Add(this.labelPenetrationRate);
            this.Controls.Add(this.netFlexGridPenetrationRate);
            this.Controls.Add(this.netFlexGridMachineTimeData);
            this.Controls.Add(this.labelTimeData);
            this.Controls.Add(this.panelTextbox);
            this.Name = "PropertyAllAdvancedDrillrig";
            this.Size = new System.Drawing.Size(512, 320);
            this.panelTextbox.ResumeLayout(false);
            this.panelTextbox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeVariation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeadLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBoomLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxNumberOfBooms)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMachineTimeData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
