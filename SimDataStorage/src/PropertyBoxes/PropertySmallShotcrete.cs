/*
 * Edits one shotcrete vehicle in a property box: its colour, preparation time, activity-time grid,
 * engine hours, availability, optional start and end dates, resource pools and time-performance
 * schedule. The constructor fills the controls from the vehicle through LoadData while dirty
 * tracking is off, and afterwards the edit handlers report changes through the host's dirty
 * delegate. Colour, times, hours and dates stay in the controls until SaveData writes them back,
 * and only after the activity grid passes verification. The resource pool, time performance and
 * general availability dialogs instead attach their results to the vehicle as soon as they close
 * with OK and a change. The box's Height is changed at runtime as panels are hidden, the grid
 * grows or advanced controls are toggled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;
using SyvoLia.Baseclasses;
using System.Collections.Generic;
using static SyvoLia.Baseclasses.Activity;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Summary description for PropertySmallShotcrete.
    /// </summary>
    public class PropertySmallShotcrete : PropertyBox
    {
        /// <summary>
        /// The vehicle being edited. It is assigned after Init, so Init must not read it.
        /// </summary>
        private GraphicShotcreteVehicle ThisVehicle;
        /// <summary>
        /// Called by the preventive maintenance Edit button. That handler does not mark the box
        /// dirty itself.
        /// </summary>
        private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
        /// <summary>
        /// Invoked without a null check by every handler that reports a change, so the host must
        /// supply a delegate.
        /// </summary>
        private DirtyDelegate DirtyCallback;
        /// <summary>
        /// Only the value-change and grid handlers consult this flag. It is false only while
        /// LoadData fills the controls; the dialog handlers call DirtyCallback directly.
        /// </summary>
        private bool EnableDirtyFlag = true;
        /// <summary>
        /// Holds the activity times between LoadData, which builds the table from the vehicle, and
        /// SaveData, which writes it back.
        /// </summary>
        public NETFlexGrid.NETFlexGrid netFlexGridActivityTimes;
        public C1.Win.C1Input.C1NumericEdit textBoxPrepareTime;
        private System.Windows.Forms.Label labelPrepareTime;
        private System.Windows.Forms.Button buttonEditPM;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelActivityTimes;
        private System.Windows.Forms.Panel panelPreparation;
        private System.Windows.Forms.Panel panelActivityTimes;
        private System.Windows.Forms.Button buttonEditTimeAffection;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private C1.Win.C1Input.C1NumericEdit textBoxVehicleHours;
        private C1.Win.C1Input.C1NumericEdit textBoxGeneralAvailability;
        private System.Windows.Forms.Label labelGeneralVehicleAvailability;
        private System.Windows.Forms.Panel panelResource;
        private System.Windows.Forms.Label labelResourceInfo;
        private System.Windows.Forms.Button buttonResourcePools;
        private System.Windows.Forms.Label labelResourcePool;
        private System.Windows.Forms.Panel panelAdvanced;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DateTimePicker dateTimePickerEndDate;
        private System.Windows.Forms.Label labelEndDate;
        private System.Windows.Forms.CheckBox checkBoxUseEndDate;
        private System.Windows.Forms.DateTimePicker dateTimePickerStartDate;
        private System.Windows.Forms.Label labelStartDate;
        private System.Windows.Forms.CheckBox checkBoxUseStartDate;
        private System.Windows.Forms.Panel panelTimePerformance;
        private System.Windows.Forms.Label labelPerformanceInfo;
        private System.Windows.Forms.Button buttonEditTimePerformance;
        private System.Windows.Forms.Label labelTimePerformanceCaption;
        private Button buttonGeneralAvailability;
        private Button buttonColor;
        private System.ComponentModel.Container components;
        /// <summary>
        /// Pending colour for the vehicle. It is first read from the vehicle in LoadData and then
        /// changed by the colour button.
        /// </summary>
        private Color VehicleColor;


        /// <summary>
        /// Init runs before LoadData, so the panel height is settled before the activity grid adds
        /// its own height delta.
        /// </summary>
        public PropertySmallShotcrete(GraphicShotcreteVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
        {
            // Must run first, since Init and LoadData both touch the controls it creates.
            InitializeComponent();

            DirtyCallback = dirtyCallback;
            PMCallback = pmCallback;
            Init();
            // Assigned before LoadData because the Set helpers and the date lines read ThisVehicle
            // rather than the veh argument.
            this.ThisVehicle = veh;
            LoadData(veh);

            // Tool tips are set only once per control; a box that already has a tip keeps it.
            if(toolTip!=null && toolTip.GetToolTip(this) == "")
            {
                SetToolTips(toolTip);
            }
        }

        /// <summary>
        /// InitializeComponent never assigns components, so the null check keeps disposal from
        /// throwing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components!=null)
                {
                    components.Dispose();
                }
            }

            base.Dispose (disposing);
        }

        /// <summary>
        /// Without a global resource pool list the resource panel is hidden, and its height is
        /// taken off the box so the docked panels close up.
        /// </summary>
        private void Init()
        {
            if(DataStorage.Instance.ResourcePools == null)
            {
                panelResource.Visible = false;
                // With the designer size of 416 and a 56 pixel resource panel, the box starts at
                // 360.
                this.Height -= panelResource.Height;
            }
        }

        /// <summary>
        /// Returns true without writing anything when no data was loaded, and returns false with
        /// the verification messages when the activity table is invalid.
        /// </summary>
        public override bool SaveData(out string error)
        {
            error = "";

            // DataLoaded is set by LoadData, which the constructor calls, so for a constructed box
            // this branch runs.
            if(DataLoaded)
            {
                string errors;
                // Nothing is written to the vehicle unless the activity table passes verification,
                // so a failed save leaves the vehicle untouched.
                if (!DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes, true, out errors))
                    error += errors + "\n";
                
                if(error != "")
                    return false;

                ThisVehicle.VehicleColor = VehicleColor;

                // mobilization time
                ThisVehicle.MobilizationTimes[0] = Convert.ToInt32(textBoxPrepareTime.Value) * 60;                     // Convert to seconds

                // activity times
                DataStorage.Instance.SaveActivityTable(netFlexGridActivityTimes,
                    ActivityTimeTypeEnum.LengthCovered, 60.0, null);

                //vehicle hours
                ThisVehicle.VehicleHours = Convert.ToInt32(textBoxVehicleHours.Value);

                // general availability
                ThisVehicle.GeneralAvailability = Convert.ToInt32(((C1NumericEdit)textBoxGeneralAvailability).Value);

                // The dates are written even when their check box is cleared, so a later reload
                // shows the same picker values.
                ThisVehicle.UseStartDate = checkBoxUseStartDate.Checked;
                ThisVehicle.StartDate = dateTimePickerStartDate.Value;
                ThisVehicle.UseEndDate = checkBoxUseEndDate.Checked;
                // The picker shows the last day the vehicle may work, but the vehicle stores the
                // day after it. So a shown end of the 10th is saved as the 11th. LoadData
                // subtracts the same day, and the two must stay paired or the end date drifts by a
                // day on every save.
                ThisVehicle.EndDate = dateTimePickerEndDate.Value.AddDays(1);

                // ModifiedNotSaved flag
                ThisVehicle.ModifiedNotSaved = false;
            }

            // Also reached when no data was loaded, in which case the vehicle is not touched.
            return true;
        }

        /// <summary>
        /// Runs the same grid check as SaveData but writes nothing. The error text is what
        /// VerifyActivityTable returns, without the newline that SaveData appends. An unloaded box
        /// always verifies.
        /// </summary>
        public override bool Verify(out string error)
        {
            error = "";

            if(DataLoaded)
            {
                DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes, true, out error);
            }

            if(error != "")
                return false;

            return true;
        }

        private void LoadData(GraphicShotcreteVehicle veh)
        {
            // Set first so that SaveData and Verify act on this box from now on.
            DataLoaded = true;
            // Stops the change handlers from marking the document dirty while the controls are
            // filled from the vehicle. It is switched back on at the end, so an exception before
            // then leaves dirty tracking off for this box.
            EnableDirtyFlag = false;

            this.VehicleColor = veh.VehicleColor;
            DrawButtonIcon(this.buttonColor, veh.VehicleColor);

            // Mobilization time is stored in seconds and shown in minutes. Integer division drops
            // leftover seconds, so 150 s shows as 2 min.
            textBoxPrepareTime.Value = veh.MobilizationTimes[0] / 60;
            
            // Read before the table is rebuilt, while the grid still has its designer height of
            // 24.
            int oldHeight = netFlexGridActivityTimes.Height;
            // SaveData passes the same LengthCovered type and 60.0 argument to SaveActivityTable.
            // The two calls must be kept in step.
            DataStorage.Instance.CreateActivityTimeTable(netFlexGridActivityTimes,
                veh.ActivityTimes, ActivityTimeTypeEnum.LengthCovered,
                true, 60.0, false, null);
            // Turns the grid's height change into a delta: rows times the displayed row height,
            // minus the designer height read before the table was built. For example, 6 rows of 17
            // pixels against the 24 pixel design height gives a delta of 78. The panel and the
            // whole box then grow by that delta.
            oldHeight = netFlexGridActivityTimes.Rows[0].HeightDisplay * netFlexGridActivityTimes.Rows.Count - oldHeight;
            // Caps the grid at its current size grown by the delta, with 4 pixels to spare each
            // way.
            this.netFlexGridActivityTimes.SetMaximumSize(new Size(netFlexGridActivityTimes.Width + 4, netFlexGridActivityTimes.Height + oldHeight + 4));
            this.panelActivityTimes.Height += oldHeight;
            this.Height += oldHeight;
            this.netFlexGridActivityTimes.OnRowColChanged();

            // These assignments raise ValueChanged, which reaches ControlValueChanged. This is why
            // the dirty flag is off here.
            textBoxVehicleHours.Value = veh.VehicleHours;
            textBoxGeneralAvailability.Value = veh.GeneralAvailability;

            SetResourcePoolInfo();
            SetTimePerformance();
            SetGeneralAvailability();


            // Setting Checked raises CheckedChanged, which enables the label and picker to match.
            // The designer starts them disabled.
            checkBoxUseStartDate.Checked = ThisVehicle.UseStartDate;
            dateTimePickerStartDate.Value = ThisVehicle.StartDate;
            checkBoxUseEndDate.Checked = ThisVehicle.UseEndDate;
            // Reverses the extra day added in SaveData, so the picker shows the inclusive last
            // day.
            dateTimePickerEndDate.Value = ThisVehicle.EndDate.AddDays(-1);

            EnableDirtyFlag = true;
        }

        private void SetResourcePoolInfo()
        {
            // A null list and an empty list both count as no pool.
            if(ThisVehicle.ResourcePools != null && ThisVehicle.ResourcePools.Count > 0)
            {
                this.labelResourceInfo.Text = "Resource pool used";
            }
            else
            {
                this.labelResourceInfo.Text = "No resource pool used";
            }

        }

        /// <summary>
        /// The tip set on the box itself is the one the constructor tests, so after this call a
        /// later box sharing the ToolTip skips the whole method.
        /// </summary>
        protected void SetToolTips(ToolTip toolTip)
        {
            toolTip.SetToolTip(this, "Shotcrete properties");

            toolTip.SetToolTip(netFlexGridActivityTimes, "The work time to shotcrete (for all available face profiles)");
            toolTip.SetToolTip(textBoxGeneralAvailability, "The amount of the scheduled time the vehicle is within the development process. The other time can be with activities not within the development process.");
            toolTip.SetToolTip(textBoxPrepareTime, "Preparation time (and demobilization)");
            toolTip.SetToolTip(this.textBoxVehicleHours, "Vehicle's engine hour at start of simulation. This controls which PM and availability numbers to use.");
        }

        private void DrawButtonIcon(Button btn, Color col)
        {
            // Draws a 16x16 swatch of the colour as the button image. The fill covers 15x15,
            // leaving a one pixel edge.
            Bitmap img = new Bitmap(16, 16);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(img);

            using(Brush br = new SolidBrush(col))
            {
                graphics.FillRectangle(br, 0, 0, 15, 15);
            }
            
            // Each call builds a new bitmap and replaces the image. Refresh repaints the button at
            // once.
            btn.Image = img;
            btn.Refresh();
        }

        /// <summary>
        /// Returns true only when the user confirmed a colour. The new colour is kept in the panel
        /// field until SaveData copies it to the vehicle.
        /// </summary>
        private bool ChangeColor(ref Color col)
        {
            // The dialog opens on the current colour, so confirming without picking keeps it.
            ColorDialog diag = new ColorDialog();
            diag.Color = col;

            // On Cancel, col is left as it was and nothing is marked dirty.
            if(diag.ShowDialog() == DialogResult.OK)
            {
                col = diag.Color;
                // Marks the box dirty the same way as the other edit handlers. ControlValueChanged
                // ignores its arguments, so nulls are accepted.
                this.ControlValueChanged(null, null);
                return true;
            }

            return false;
        }

        public override bool ShowAdvancedControls
        {
            get
            {
                return base.ShowAdvancedControls;
            }
            set
            {
                // The resource panel's height counts toward the toggle only when global pools
                // exist. Init has already removed its height in the other case, so the two places
                // must agree.
                if(value != showAdvancedControls)
                {
                    // The equality test above keeps repeated sets with the same value from adding
                    // or removing height twice. With global pools the change is 112 + 56 = 168
                    // pixels; without them it is 112.
                    int addHeight = this.panelAdvanced.Height;
                    if(DataStorage.Instance.ResourcePools != null)
                    {
                        addHeight += panelResource.Height;
                        this.panelResource.Visible = value;
                    }

                    this.panelAdvanced.Visible = value;

                    if(value)
                    {
                        this.Height += addHeight;
                    }
                    else
                    {
                        this.Height -= addHeight;
                    }

                    // The base setter runs after the panels and height are adjusted.
                    base.ShowAdvancedControls = value;
                }
            }
        }

        /// <summary>
        /// Shared by the ValueChanged events of the three numeric edits.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            if(EnableDirtyFlag)
                DirtyCallback();
        }

        /// <summary>
        /// Wired to both AfterEdit and CellChanged, so cell writes made while LoadData builds the
        /// table also arrive here. The flag keeps them from marking the box dirty.
        /// </summary>
        private void netFlexGridActivityTimes_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if(EnableDirtyFlag)
                DirtyCallback();
        }

        /// <summary>
        /// Preventive maintenance editing is left entirely to the host through this callback.
        /// </summary>
        private void buttonEditPM_Click(object sender, EventArgs e)
        {
            PMCallback();
        }

        private void checkBoxUseStartDate_CheckedChanged(object sender, EventArgs e)
        {
            // The chained assignment makes the label and the picker follow the check box together.
            this.labelStartDate.Enabled = this.dateTimePickerStartDate.Enabled = this.checkBoxUseStartDate.Checked;

            if(EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void checkBoxUseEndDate_CheckedChanged(object sender, EventArgs e)
        {
            this.labelEndDate.Enabled = this.dateTimePickerEndDate.Enabled = this.checkBoxUseEndDate.Checked;

            if(EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void dateTimePickerStartDate_ValueChanged(object sender, EventArgs e)
        {
            // Keeps start no later than end by moving the end picker. This raises the end picker's
            // own handler, which finds the order valid and only fires the dirty callback.
            if(dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
            {
                dateTimePickerEndDate.Value = dateTimePickerStartDate.Value;
            }

            if(EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void dateTimePickerEndDate_ValueChanged(object sender, EventArgs e)
        {
            // The mirror rule: an earlier end drags the start picker back to the same value.
            if(dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
            {
                dateTimePickerStartDate.Value = dateTimePickerEndDate.Value;
            }

            if(EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void buttonEditTimeAffection_Click(object sender, EventArgs e)
        {
            TimeAffectionForm form = new TimeAffectionForm(ThisVehicle);
            // The form gets the vehicle itself. The box is marked dirty only when the dialog ends
            // with OK and the form reports a change.
            if(form.ShowDialog() == DialogResult.OK && form.Dirty)
            {
                DirtyCallback();
            }
        }

        private void buttonResourcePools_Click(object sender, EventArgs e)
        {
            // Resource pool edits are applied to the vehicle right away, not in SaveData. The
            // dirty callback is called here.
            ResourcePoolsForm form = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, ThisVehicle.ResourcePools);
            if(form.ShowDialog() == DialogResult.OK && form.Dirty)
            {
                // The old list is replaced by the form's configured list, then the info label is
                // refreshed to match.
                ThisVehicle.ResourcePools = form.ConfiguredList;
                DirtyCallback();
                SetResourcePoolInfo();
            }
        }

        private void buttonColor_Click(object sender, EventArgs e)
        {
            // The field is passed by ref, so a confirmed dialog writes straight into VehicleColor.
            if(ChangeColor(ref this.VehicleColor))
            {
                // Only buttonColor's Click is wired to this handler, so sender is that button.
                DrawButtonIcon((Button) sender, this.VehicleColor);
                ControlValueChanged(sender, e);
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallShotcrete));
            this.netFlexGridActivityTimes = new NETFlexGrid.NETFlexGrid();
            this.textBoxPrepareTime = new C1.Win.C1Input.C1NumericEdit();
            this.labelPrepareTime = new System.Windows.Forms.Label();
            this.buttonEditPM = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.labelActivityTimes = new System.Windows.Forms.Label();
            this.panelPreparation = new System.Windows.Forms.Panel();
            this.buttonColor = new System.Windows.Forms.Button();
            this.panelActivityTimes = new System.Windows.Forms.Panel();
            this.panelAdvanced = new System.Windows.Forms.Panel();
            this.buttonGeneralAvailability = new System.Windows.Forms.Button();
            this.textBoxGeneralAvailability = new C1.Win.C1Input.C1NumericEdit();
            this.labelGeneralVehicleAvailability = new System.Windows.Forms.Label();
            this.buttonEditTimeAffection = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxVehicleHours = new C1.Win.C1Input.C1NumericEdit();
            this.panelResource = new System.Windows.Forms.Panel();
            this.labelResourceInfo = new System.Windows.Forms.Label();
            this.buttonResourcePools = new System.Windows.Forms.Button();
            this.labelResourcePool = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dateTimePickerEndDate = new System.Windows.Forms.DateTimePicker();
            this.labelEndDate = new System.Windows.Forms.Label();
            this.checkBoxUseEndDate = new System.Windows.Forms.CheckBox();
            this.dateTimePickerStartDate = new System.Windows.Forms.DateTimePicker();
            this.labelStartDate = new System.Windows.Forms.Label();
            this.checkBoxUseStartDate = new System.Windows.Forms.CheckBox();
            this.panelTimePerformance = new System.Windows.Forms.Panel();
            this.labelPerformanceInfo = new System.Windows.Forms.Label();
            this.buttonEditTimePerformance = new System.Windows.Forms.Button();
            this.labelTimePerformanceCaption = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            this.panelPreparation.SuspendLayout();
            this.panelActivityTimes.SuspendLayout();
            this.panelAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).BeginInit();
            this.panelResource.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelTimePerformance.SuspendLayout();
            this.SuspendLayout();
            // 
            // netFlexGridActivityTimes
            // 
            this.netFlexGridActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivityTimes.AutoAdjustSize = false;
            this.netFlexGridActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridActivityTimes.Location = new System.Drawing.Point(0, 24);
            this.netFlexGridActivityTimes.Name = "netFlexGridActivityTimes";
            this.netFlexGridActivityTimes.Rows.Count = 2;
            this.netFlexGridActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridActivityTimes.Size = new System.Drawing.Size(224, 24);
            this.netFlexGridActivityTimes.StyleInfo = resources.GetString("netFlexGridActivityTimes.StyleInfo");
            this.netFlexGridActivityTimes.TabIndex = 0;
            this.netFlexGridActivityTimes.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridActivityTimes_AfterEdit);
            this.netFlexGridActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridActivityTimes_AfterEdit);
            // 
            // textBoxPrepareTime
            // 
            this.textBoxPrepareTime.Location = new System.Drawing.Point(137, 8);
            this.textBoxPrepareTime.Name = "textBoxPrepareTime";
            this.textBoxPrepareTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, true, true)});
            this.textBoxPrepareTime.Size = new System.Drawing.Size(64, 20);
            this.textBoxPrepareTime.TabIndex = 0;
            this.textBoxPrepareTime.Tag = null;
            this.textBoxPrepareTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Default;
            this.textBoxPrepareTime.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelPrepareTime
            // 
            this.labelPrepareTime.Location = new System.Drawing.Point(0, 11);
            this.labelPrepareTime.Name = "labelPrepareTime";
            this.labelPrepareTime.Size = new System.Drawing.Size(128, 16);
            this.labelPrepareTime.TabIndex = 0;
            this.labelPrepareTime.Text = "Preparation time(min):";
            // 
            // buttonEditPM
            // 
            this.buttonEditPM.Location = new System.Drawing.Point(152, 3);
            this.buttonEditPM.Name = "buttonEditPM";
            this.buttonEditPM.Size = new System.Drawing.Size(64, 23);
            this.buttonEditPM.TabIndex = 0;
            this.buttonEditPM.Text = "Edit...";
            this.buttonEditPM.Click += new System.EventHandler(this.buttonEditPM_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Preventive maintenance:";
            // 
            // labelActivityTimes
            // 
            this.labelActivityTimes.Location = new System.Drawing.Point(0, 8);
            this.labelActivityTimes.Name = "labelActivityTimes";
            this.labelActivityTimes.Size = new System.Drawing.Size(176, 16);
            this.labelActivityTimes.TabIndex = 0;
            this.labelActivityTimes.Text = "Activity times (min/ m3):";
            // 
            // panelPreparation
            // 
            this.panelPreparation.Controls.Add(this.buttonColor);
            this.panelPreparation.Controls.Add(this.labelPrepareTime);
            this.panelPreparation.Controls.Add(this.textBoxPrepareTime);
            this.panelPreparation.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPreparation.Location = new System.Drawing.Point(0, 0);
            this.panelPreparation.Name = "panelPreparation";
            this.panelPreparation.Size = new System.Drawing.Size(232, 40);
            this.panelPreparation.TabIndex = 4;
            // 
            // buttonColor
            // 
            this.buttonColor.Location = new System.Drawing.Point(206, 6);
            this.buttonColor.Name = "buttonColor";
            this.buttonColor.Size = new System.Drawing.Size(24, 23);
            this.buttonColor.TabIndex = 45;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // panelActivityTimes
            // 
            this.panelActivityTimes.Controls.Add(this.netFlexGridActivityTimes);
            this.panelActivityTimes.Controls.Add(this.labelActivityTimes);
            this.panelActivityTimes.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelActivityTimes.Location = new System.Drawing.Point(0, 40);
            this.panelActivityTimes.Name = "panelActivityTimes";
            this.panelActivityTimes.Size = new System.Drawing.Size(232, 56);
            this.panelActivityTimes.TabIndex = 5;
            // 
            // panelAdvanced
            // 
            this.panelAdvanced.Controls.Add(this.buttonGeneralAvailability);
            this.panelAdvanced.Controls.Add(this.textBoxGeneralAvailability);
            this.panelAdvanced.Controls.Add(this.labelGeneralVehicleAvailability);
            this.panelAdvanced.Controls.Add(this.buttonEditTimeAffection);
            this.panelAdvanced.Controls.Add(this.label2);
            this.panelAdvanced.Controls.Add(this.label3);
            this.panelAdvanced.Controls.Add(this.textBoxVehicleHours);
            this.panelAdvanced.Controls.Add(this.label1);
            this.panelAdvanced.Controls.Add(this.buttonEditPM);
            this.panelAdvanced.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAdvanced.Location = new System.Drawing.Point(0, 96);
            this.panelAdvanced.Name = "panelAdvanced";
            this.panelAdvanced.Size = new System.Drawing.Size(232, 112);
            this.panelAdvanced.TabIndex = 6;
            // 
            // buttonGeneralAvailability
            // 
            this.buttonGeneralAvailability.Location = new System.Drawing.Point(206, 86);
            this.buttonGeneralAvailability.Name = "buttonGeneralAvailability";
            this.buttonGeneralAvailability.Size = new System.Drawing.Size(23, 20);
            this.buttonGeneralAvailability.TabIndex = 17;
            this.buttonGeneralAvailability.Text = "...";
            this.buttonGeneralAvailability.UseVisualStyleBackColor = true;
            this.buttonGeneralAvailability.Click += new System.EventHandler(this.buttonGeneralAvailability_Click);
            // 
            // textBoxGeneralAvailability
            // 
            this.textBoxGeneralAvailability.CustomFormat = "##0";
            this.textBoxGeneralAvailability.DataType = typeof(double);
            this.textBoxGeneralAvailability.ErrorInfo.CanLoseFocus = true;
            this.textBoxGeneralAvailability.ErrorInfo.ShowErrorMessage = false;
            this.textBoxGeneralAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxGeneralAvailability.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxGeneralAvailability.Location = new System.Drawing.Point(136, 86);
            this.textBoxGeneralAvailability.Name = "textBoxGeneralAvailability";
            this.textBoxGeneralAvailability.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1, 100, true, true)});
            this.textBoxGeneralAvailability.Size = new System.Drawing.Size(64, 20);
            this.textBoxGeneralAvailability.TabIndex = 3;
            this.textBoxGeneralAvailability.Tag = null;
            this.textBoxGeneralAvailability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxGeneralAvailability.Value = 0;
            this.textBoxGeneralAvailability.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Default;
            this.textBoxGeneralAvailability.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelGeneralVehicleAvailability
            // 
            this.labelGeneralVehicleAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGeneralVehicleAvailability.Location = new System.Drawing.Point(0, 88);
            this.labelGeneralVehicleAvailability.Name = "labelGeneralVehicleAvailability";
            this.labelGeneralVehicleAvailability.Size = new System.Drawing.Size(160, 40);
            this.labelGeneralVehicleAvailability.TabIndex = 16;
            this.labelGeneralVehicleAvailability.Text = "Availability for development:";
            // 
            // buttonEditTimeAffection
            // 
            this.buttonEditTimeAffection.Location = new System.Drawing.Point(152, 32);
            this.buttonEditTimeAffection.Name = "buttonEditTimeAffection";
            this.buttonEditTimeAffection.Size = new System.Drawing.Size(64, 23);
            this.buttonEditTimeAffection.TabIndex = 1;
            this.buttonEditTimeAffection.Text = "Edit...";
            this.buttonEditTimeAffection.Click += new System.EventHandler(this.buttonEditTimeAffection_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(136, 16);
            this.label2.TabIndex = 13;
            this.label2.Text = "Impact of machine wear:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 16);
            this.label3.TabIndex = 12;
            this.label3.Text = "Vehicle hours:";
            // 
            // textBoxVehicleHours
            // 
            this.textBoxVehicleHours.Location = new System.Drawing.Point(152, 64);
            this.textBoxVehicleHours.Name = "textBoxVehicleHours";
            this.textBoxVehicleHours.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, true, true)});
            this.textBoxVehicleHours.Size = new System.Drawing.Size(64, 20);
            this.textBoxVehicleHours.TabIndex = 2;
            this.textBoxVehicleHours.Tag = null;
            this.textBoxVehicleHours.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Default;
            this.textBoxVehicleHours.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panelResource
            // 
            this.panelResource.Controls.Add(this.labelResourceInfo);
            this.panelResource.Controls.Add(this.buttonResourcePools);
            this.panelResource.Controls.Add(this.labelResourcePool);
            this.panelResource.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelResource.Location = new System.Drawing.Point(0, 208);
            this.panelResource.Name = "panelResource";
            this.panelResource.Size = new System.Drawing.Size(232, 56);
            this.panelResource.TabIndex = 16;
            // 
            // labelResourceInfo
            // 
            this.labelResourceInfo.Location = new System.Drawing.Point(0, 32);
            this.labelResourceInfo.Name = "labelResourceInfo";
            this.labelResourceInfo.Size = new System.Drawing.Size(224, 16);
            this.labelResourceInfo.TabIndex = 11;
            this.labelResourceInfo.Text = "No resource used";
            // 
            // buttonResourcePools
            // 
            this.buttonResourcePools.Location = new System.Drawing.Point(160, 8);
            this.buttonResourcePools.Name = "buttonResourcePools";
            this.buttonResourcePools.Size = new System.Drawing.Size(64, 23);
            this.buttonResourcePools.TabIndex = 0;
            this.buttonResourcePools.Text = "Edit...";
            this.buttonResourcePools.Click += new System.EventHandler(this.buttonResourcePools_Click);
            // 
            // labelResourcePool
            // 
            this.labelResourcePool.Location = new System.Drawing.Point(0, 11);
            this.labelResourcePool.Name = "labelResourcePool";
            this.labelResourcePool.Size = new System.Drawing.Size(136, 16);
            this.labelResourcePool.TabIndex = 9;
            this.labelResourcePool.Text = "Resource pool:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dateTimePickerEndDate);
            this.panel1.Controls.Add(this.labelEndDate);
            this.panel1.Controls.Add(this.checkBoxUseEndDate);
            this.panel1.Controls.Add(this.dateTimePickerStartDate);
            this.panel1.Controls.Add(this.labelStartDate);
            this.panel1.Controls.Add(this.checkBoxUseStartDate);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 264);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(232, 94);
            this.panel1.TabIndex = 17;
            // 
            // dateTimePickerEndDate
            // 
            this.dateTimePickerEndDate.Enabled = false;
            this.dateTimePickerEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerEndDate.Location = new System.Drawing.Point(131, 68);
            this.dateTimePickerEndDate.Name = "dateTimePickerEndDate";
            this.dateTimePickerEndDate.Size = new System.Drawing.Size(91, 20);
            this.dateTimePickerEndDate.TabIndex = 9;
            this.dateTimePickerEndDate.ValueChanged += new System.EventHandler(this.dateTimePickerEndDate_ValueChanged);
            // 
            // labelEndDate
            // 
            this.labelEndDate.Enabled = false;
            this.labelEndDate.Location = new System.Drawing.Point(19, 68);
            this.labelEndDate.Name = "labelEndDate";
            this.labelEndDate.Size = new System.Drawing.Size(85, 17);
            this.labelEndDate.TabIndex = 8;
            this.labelEndDate.Text = "End date:";
            // 
            // checkBoxUseEndDate
            // 
            this.checkBoxUseEndDate.AutoSize = true;
            this.checkBoxUseEndDate.Location = new System.Drawing.Point(3, 48);
            this.checkBoxUseEndDate.Name = "checkBoxUseEndDate";
            this.checkBoxUseEndDate.Size = new System.Drawing.Size(90, 17);
            this.checkBoxUseEndDate.TabIndex = 7;
            this.checkBoxUseEndDate.Text = "Use end date";
            this.checkBoxUseEndDate.UseVisualStyleBackColor = true;
            this.checkBoxUseEndDate.CheckedChanged += new System.EventHandler(this.checkBoxUseEndDate_CheckedChanged);
            // 
            // dateTimePickerStartDate
            // 
            this.dateTimePickerStartDate.Enabled = false;
            this.dateTimePickerStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerStartDate.Location = new System.Drawing.Point(131, 26);
            this.dateTimePickerStartDate.Name = "dateTimePickerStartDate";
            this.dateTimePickerStartDate.Size = new System.Drawing.Size(91, 20);
            this.dateTimePickerStartDate.TabIndex = 6;
            this.dateTimePickerStartDate.ValueChanged += new System.EventHandler(this.dateTimePickerStartDate_ValueChanged);
            // 
            // labelStartDate
            // 
            this.labelStartDate.Enabled = false;
            this.labelStartDate.Location = new System.Drawing.Point(19, 26);
            this.labelStartDate.Name = "labelStartDate";
            this.labelStartDate.Size = new System.Drawing.Size(85, 17);
            this.labelStartDate.TabIndex = 5;
            this.labelStartDate.Text = "Start date:";
            // 
            // checkBoxUseStartDate
            // 
            this.checkBoxUseStartDate.AutoSize = true;
            this.checkBoxUseStartDate.Location = new System.Drawing.Point(3, 6);
            this.checkBoxUseStartDate.Name = "checkBoxUseStartDate";
            this.checkBoxUseStartDate.Size = new System.Drawing.Size(92, 17);
            this.checkBoxUseStartDate.TabIndex = 0;
            this.checkBoxUseStartDate.Text = "Use start date";
            this.checkBoxUseStartDate.UseVisualStyleBackColor = true;
            this.checkBoxUseStartDate.CheckedChanged += new System.EventHandler(this.checkBoxUseStartDate_CheckedChanged);
            // 
            // panelTimePerformance
            // 
            this.panelTimePerformance.Controls.Add(this.labelPerformanceInfo);
            this.panelTimePerformance.Controls.Add(this.buttonEditTimePerformance);
            this.panelTimePerformance.Controls.Add(this.labelTimePerformanceCaption);
            this.panelTimePerformance.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTimePerformance.Location = new System.Drawing.Point(0, 358);
            this.panelTimePerformance.Name = "panelTimePerformance";
            this.panelTimePerformance.Size = new System.Drawing.Size(232, 56);
            this.panelTimePerformance.TabIndex = 18;
            // 
            // labelPerformanceInfo
            // 
            this.labelPerformanceInfo.Location = new System.Drawing.Point(0, 32);
            this.labelPerformanceInfo.Name = "labelPerformanceInfo";
            this.labelPerformanceInfo.Size = new System.Drawing.Size(224, 16);
            this.labelPerformanceInfo.TabIndex = 11;
            this.labelPerformanceInfo.Text = "No time performance exist";
            // 
            // buttonEditTimePerformance
            // 
            this.buttonEditTimePerformance.Location = new System.Drawing.Point(160, 8);
            this.buttonEditTimePerformance.Name = "buttonEditTimePerformance";
            this.buttonEditTimePerformance.Size = new System.Drawing.Size(64, 23);
            this.buttonEditTimePerformance.TabIndex = 0;
            this.buttonEditTimePerformance.Text = "Edit...";
            this.buttonEditTimePerformance.Click += new System.EventHandler(this.buttonEditTimePerformance_Click);
            // 
            // labelTimePerformanceCaption
            // 
            this.labelTimePerformanceCaption.Location = new System.Drawing.Point(0, 11);
            this.labelTimePerformanceCaption.Name = "labelTimePerformanceCaption";
            this.labelTimePerformanceCaption.Size = new System.Drawing.Size(136, 16);
            this.labelTimePerformanceCaption.TabIndex = 9;
            this.labelTimePerformanceCaption.Text = "Time performance:";
            // 
            // PropertySmallShotcrete
            // 
            this.Controls.Add(this.panelTimePerformance);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelResource);
            this.Controls.Add(this.panelAdvanced);
            this.Controls.Add(this.panelActivityTimes);
            this.Controls.Add(this.panelPreparation);
            this.Name = "PropertySmallShotcrete";
            this.Size = new System.Drawing.Size(232, 416);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            this.panelPreparation.ResumeLayout(false);
            this.panelActivityTimes.ResumeLayout(false);
            this.panelAdvanced.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).EndInit();
            this.panelResource.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelTimePerformance.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void buttonEditTimePerformance_Click(object sender, EventArgs e)
        {
            // The list is handed to the form and edited in place. A new list is attached to the
            // vehicle only when the dialog ends with OK and reports a change.
            ChangeList changeList = this.ThisVehicle.TimePerformance;
            // A vehicle with no schedule gets a new empty list, which is attached only if the
            // dialog below confirms a change.
            if(changeList == null)
                changeList = new ChangeList();

            // The form receives the dirty callback and marks the box dirty itself. This handler
            // does not call it.
            TimePerformanceForm form = new TimePerformanceForm(changeList, TimePerformanceForm.DataTypeEnum.SingleIntegers, new DirtyDelegate(DirtyCallback));
            if(form.ShowDialog() == DialogResult.OK && form.Dirty)
            {
                this.ThisVehicle.TimePerformance = changeList;
                this.SetTimePerformance();
            }
        }

        private void SetTimePerformance()
        {
            // A list that exists but is disabled or empty counts as not configured.
            if(this.ThisVehicle.TimePerformance != null && this.ThisVehicle.TimePerformance.Enable && this.ThisVehicle.TimePerformance.Count > 0)
            {
                this.labelPerformanceInfo.Text = "Time performance configured";
                // The green face signals a configured schedule. SetGeneralAvailability applies the
                // same test to its own button.
                this.buttonEditTimePerformance.BackColor = Color.LightGreen;
            }
            else
            {
                this.labelPerformanceInfo.Text = "No time performance";
                // Restores the default button face, so the colour also clears when a schedule is
                // disabled or emptied.
                this.buttonEditTimePerformance.BackColor = Color.FromKnownColor(KnownColor.Control);
            }
        }

        private void buttonGeneralAvailability_Click(object sender, EventArgs e)
        {
            // Follows the same pattern as time performance: a fresh changer stays detached unless
            // the dialog is confirmed with changes.
            GeneralAvailabilityChanger changeList = ThisVehicle.AdvancedGeneralAvailability;
            if(changeList == null)
                changeList = new GeneralAvailabilityChanger();

            // As with time performance, the form gets the dirty callback and reports changes
            // itself.
            GeneralAvailabilityForm form = new GeneralAvailabilityForm(changeList, new DirtyDelegate(DirtyCallback));
            if(form.ShowDialog() == DialogResult.OK && form.Dirty)
            {
                this.ThisVehicle.AdvancedGeneralAvailability = changeList;
                // Repaints the button so its colour reflects the schedule just attached.
                this.SetGeneralAvailability();
            }
        }

        private void SetGeneralAvailability()
        {
            // The button is green only when an enabled, non-empty availability schedule is
            // attached.
            if(this.ThisVehicle.AdvancedGeneralAvailability != null && this.ThisVehicle.AdvancedGeneralAvailability.Enable && this.ThisVehicle.AdvancedGeneralAvailability.Count > 0)
            {
                this.buttonGeneralAvailability.BackColor = Color.LightGreen;
            }
            else
            {
                this.buttonGeneralAvailability.BackColor = Color.FromKnownColor(KnownColor.Control);
            }
        }
    }
}
