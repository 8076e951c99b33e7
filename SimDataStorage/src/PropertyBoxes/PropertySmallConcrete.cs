/*
 * Edits one concrete vehicle's properties in a WinForms property box. The constructor builds the
 * controls, adjusts the layout for resource pools, then fills the controls from the vehicle while
 * the dirty flag is off. User edits reach the host through DirtyCallback, gated by EnableDirtyFlag
 * so that loading raises no false edits. SaveData converts the editor units back and writes the
 * fields to the vehicle. The resource pool list is the exception: the pools dialog writes it
 * straight away. ShowAdvancedControls grows or shrinks the control by the heights of the panels it
 * shows or hides, matching the shrink made at startup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using C1.Win.C1FlexGrid;
using System.ComponentModel;

using SimBasics;
using SyvoLia.Baseclasses;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Property box for a GraphicConcreteVehicle that overrides SaveData and ShowAdvancedControls
    /// from PropertyBox.
    /// </summary>
    public class PropertySmallConcrete : PropertyBox
    {
        /// <summary>
        /// The vehicle being edited. It is changed only in SaveData and in the resource pool dialog
        /// handler.
        /// </summary>
        private GraphicConcreteVehicle ThisVehicle;

        /// <summary>
        /// Called by the PM edit button, so the host opens the preventive maintenance editor.
        /// </summary>
        private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
        /// <summary>
        /// Tells the host the panel holds unsaved edits. Every handler here goes through it.
        /// </summary>
        private DirtyDelegate DirtyCallback;

        /// <summary>
        /// Working copy of the colour. The colour dialog changes only this field until SaveData
        /// copies it to the vehicle.
        /// </summary>
        private Color VehicleColor;

        private System.Windows.Forms.Button buttonEditPM;
        private C1.Win.C1Input.C1NumericEdit textBoxVehicleHours;
        private C1.Win.C1Input.C1NumericEdit textBoxGeneralAvailability;
        private System.Windows.Forms.Label labelGeneralVehicleAvailability;
        private System.Windows.Forms.Panel panelCementProperties;
        private System.Windows.Forms.Label labelTankVolume;
        private System.Windows.Forms.Label labelMaxTimeUntilCleaning;
        private C1.Win.C1Input.C1NumericEdit textBoxTankVolume;
        private C1.Win.C1Input.C1NumericEdit textBoxMaxTimeUntilClean;
        private System.Windows.Forms.CheckBox checkBoxUnlimitedCapacity;
        public C1.Win.C1Input.C1NumericEdit textBoxPrepareTime;
        private System.Windows.Forms.Label labelPrepareTime;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelPM;
        private System.Windows.Forms.Label labelVehicleHours;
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
        private Button buttonColor;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Gate read by ControlValueChanged and the checkbox and date handlers. LoadData turns it
        /// off while it fills the controls.
        /// </summary>
        private bool EnableDirtyFlag = true;

        /// <summary>
        /// Init runs before ThisVehicle is set, so it must not touch the vehicle. ThisVehicle must
        /// be set before LoadData, which reads the date fields from it.
        /// </summary>
        public PropertySmallConcrete(GraphicConcreteVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip,
            GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
        {
            // Must come first, because Init and LoadData both read and set the designer controls.
            InitializeComponent();
            DirtyCallback = dirtyCallback;
            PMCallback = pmCallback;
            Init();
            // SetResourcePoolInfo, called from LoadData, also reads ThisVehicle, so this
            // assignment has to precede LoadData.
            ThisVehicle = veh;
            LoadData(veh);
            // Tooltips are only added when this control has none yet, so a shared ToolTip is not
            // filled twice.
            if(toolTip != null && toolTip.GetToolTip(this) == "")
                SetToolTips(toolTip);
        }

        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose (disposing);
        }
        /// <summary>
        /// Hides the resource panel and shrinks the control by its height when there are no
        /// resource pools. ShowAdvancedControls relies on this and leaves that height out in the
        /// same case.
        /// </summary>
        private void Init()
        {
            // Replaces the designer's fixed label text with the resource format filled with the
            // settings' cubic unit string.
            labelTankVolume.Text = string.Format(DataStorageResource.ConcreteVehicle_TankVolume_Text, DataStorage.Instance.Settings.CubicString);
            if(DataStorage.Instance.ResourcePools == null)
            {
                panelResource.Visible = false;
                Height -= panelResource.Height;
            }
        }
        /// <summary>
        /// Converts the editor units back to the vehicle's units. The cast truncates: 2.5 m3
        /// becomes 2500 litres, 1.5 h becomes 5400 s, and 15 min becomes 900 s. Nothing is written
        /// unless LoadData has run. It always returns true with an empty error.
        /// </summary>
        public override bool SaveData(out String error)
        {
            // Set before the check, so the out parameter is assigned even when no data was loaded.
            error = "";
            if(DataLoaded)
            {
                ThisVehicle.VehicleColor = VehicleColor;
                // The editor shows minutes, and index 0 holds seconds.
                ThisVehicle.MobilizationTimes[0] = Convert.ToInt32(textBoxPrepareTime.Value) * 60;
                // Convert.ToInt32 on a fractional value rounds to the nearest integer, with halves
                // going to the even one, so it does not truncate like the casts below.
                ThisVehicle.VehicleHours = Convert.ToInt32(textBoxVehicleHours.Value);
                // The editor holds a double that post-validation limits to 1 to 100.
                // Convert.ToInt32 rounds it, so 72.5 is stored as 72 and 73.5 as 74.
                ThisVehicle.GeneralAvailability = Convert.ToInt32(textBoxGeneralAvailability.Value);
                ThisVehicle.TankVolumeInLitres = (int) (Convert.ToDouble(textBoxTankVolume.Value) * 1000);
                ThisVehicle.MaxTime4Cement = (int) (Convert.ToDouble(textBoxMaxTimeUntilClean.Value) * 3600);
                ThisVehicle.UnlimitedCapacity = checkBoxUnlimitedCapacity.Checked;
                ThisVehicle.UseStartDate = checkBoxUseStartDate.Checked;
                // The start date is written even when UseStartDate is off, so a date picked
                // earlier survives unticking the box. The end date works the same way.
                ThisVehicle.StartDate = dateTimePickerStartDate.Value;
                ThisVehicle.UseEndDate = checkBoxUseEndDate.Checked;
                ThisVehicle.EndDate = dateTimePickerEndDate.Value;
                // Clears the unsaved mark only after every field is written back.
                ThisVehicle.ModifiedNotSaved = false;
            }
            return(true);
        }
        /// <summary>
        /// The dirty flag stays off while the controls are filled, so the value-changed handlers
        /// they raise do not report an edit.
        /// </summary>
        private void LoadData(GraphicConcreteVehicle veh)
        {
            // Setting this first lets SaveData write back later. It is only set here, and the
            // constructor always calls this method.
            DataLoaded = true;
            EnableDirtyFlag = false;
            // Copied into the working field so that the colour button edits the copy and not the
            // vehicle.
            VehicleColor = veh.VehicleColor;
            DrawButtonIcon(buttonColor, veh.VehicleColor);
            // Integer division drops leftover seconds: 90 s shows as 1 min, and saving then writes
            // 60 s.
            textBoxPrepareTime.Value = veh.MobilizationTimes[0] / 60; // from secs to minutes
            textBoxVehicleHours.Value = veh.VehicleHours;
            textBoxGeneralAvailability.Value = veh.GeneralAvailability;
            // Dividing by a double keeps the fraction: 2500 litres shows as 2.5.
            textBoxTankVolume.Value = veh.TankVolumeInLitres / 1000d;
            // 5400 s shows as 1.5 h. SaveData multiplies by 3600 to get the seconds back.
            textBoxMaxTimeUntilClean.Value = veh.MaxTime4Cement / 3600d;
            checkBoxUnlimitedCapacity.Checked = veh.UnlimitedCapacity;
            // Called directly because assigning the same Checked value raises no event. Without
            // it, the tank fields would keep their designer enabled state.
            checkBoxUnlimitedCapacity_CheckedChanged(null, null);
            // Reads ThisVehicle rather than the veh argument. The constructor passes the same
            // object for both.
            SetResourcePoolInfo();
            // The start date is set before the end date. A start later than the current end pushes
            // the end forward, and the next line then sets the real end.
            checkBoxUseStartDate.Checked = ThisVehicle.UseStartDate;
            dateTimePickerStartDate.Value = ThisVehicle.StartDate;
            checkBoxUseEndDate.Checked = ThisVehicle.UseEndDate;
            dateTimePickerEndDate.Value = ThisVehicle.EndDate;
            // Re-enabled last, so only changes made by the user after loading mark the panel
            // dirty.
            EnableDirtyFlag = true;
        }
        /// <summary>
        /// Shows whether the vehicle has at least one pool. A null list and an empty list both show
        /// the "no pool" text.
        /// </summary>
        private void SetResourcePoolInfo()
        {
            if(ThisVehicle.ResourcePools != null && ThisVehicle.ResourcePools.Count > 0)
                labelResourceInfo.Text = "Resource pool used";
            else
                labelResourceInfo.Text = "No resource pool used";
        }
        protected void SetToolTips(ToolTip toolTip)
        {
            // Setting text on the control itself makes GetToolTip(this) non-empty, which is what
            // the constructor checks before calling this method.
            toolTip.SetToolTip(this, "Agitator properties");

            toolTip.SetToolTip(checkBoxUnlimitedCapacity, "If checked, the vehicle never has to refill its shotcrete. When unchecked, a shotcrete station must exist in the layout.");
            toolTip.SetToolTip(textBoxMaxTimeUntilClean, "The maximum time the vehicle is allowed to have unused shotcrete until it must be cleaned.");
            toolTip.SetToolTip(textBoxTankVolume, "The volume of the shotcrete tank");
            toolTip.SetToolTip(textBoxGeneralAvailability, "The amount of the scheduled time the vehicle is within the development process. The other time can be with activities not within the development process.");
            toolTip.SetToolTip(textBoxPrepareTime, "Preparation time (and demobilization)");
            toolTip.SetToolTip(textBoxVehicleHours, "Vehicle's engine hour at start of simulation. This controls which PM and availability numbers to use.");
        }
        /// <summary>
        /// Fills 15x15 of the 16x16 bitmap, so the bottom row and right column stay transparent.
        /// </summary>
        private void DrawButtonIcon(Button btn, Color col)
        {
            // The bitmap becomes the button's image, so it is not disposed here.
            Bitmap bmp = new Bitmap(16, 16);
            System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(bmp);
            using (Brush br = new SolidBrush(col))
            {
                gr.FillRectangle(br, 0, 0, 15, 15);
            }
            // Replaces the button's image with the new swatch. Refresh repaints it at once, not on
            // the next paint cycle.
            btn.Image = bmp;
            btn.Refresh();
        }
        /// <summary>
        /// Returns true and updates col only when the dialog is confirmed. Cancelling leaves col
        /// unchanged.
        /// </summary>
        private bool ChangeColor(ref Color col)
        {
            // The dialog opens showing the current colour, so pressing OK without a change returns
            // the same colour and still counts as a change.
            ColorDialog cd = new ColorDialog();
            cd.Color = col;
            if (cd.ShowDialog() == DialogResult.OK)
            {
                col = cd.Color;
                // Raises the dirty callback only when EnableDirtyFlag is on.
                ControlValueChanged(null, null);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Shows or hides the advanced controls
        /// </summary>
        public override bool ShowAdvancedControls
        {
            get 
            {
                // The state is kept by the base class. Only the setter adds the resizing.
                return base.ShowAdvancedControls;
            }
            set 
            {
                // The guard keeps the height from being added or removed twice when the same value
                // is set again.
                if (value != showAdvancedControls)
                {
                    // Starts from the advanced panel height, 96 in the designer. The resource
                    // panel's 56 is added only when pools exist, giving 152. When no pools exist,
                    // Init has already hidden that panel and taken its height off.
                    int allAdvHeight = panelAdvanced.Height;

                    //Setting visibility for the advanced parameters
                    if (DataStorage.Instance.ResourcePools != null)
                    {
                        allAdvHeight += panelResource.Height;
                        // The resource panel is shown and hidden together with the advanced panel,
                        // but only when pools exist. Otherwise it stays hidden, as Init left it.
                        panelResource.Visible = value;
                    }

                    panelAdvanced.Visible = value;

                    // Resizes by the panels' full heights because they are docked to the top and
                    // the control does not grow on its own.
                    if (value)
                    {
                        Height += allAdvHeight;
                    }
                    else
                    {
                        Height -= allAdvHeight;
                    }
                    
                    // Called only after the panels and the height have been changed.
                    base.ShowAdvancedControls = value;
                }
            }
        }

        /// <summary>
        /// Shared handler for the numeric editors' ValueChanged and TextChanged events. It reports
        /// an edit only when EnableDirtyFlag is on, so loading stays silent.
        /// </summary>
        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            if(EnableDirtyFlag)
                DirtyCallback();
        }
        /// <summary>
        /// Marks the panel dirty directly, without checking EnableDirtyFlag.
        /// </summary>
        private void netFlexGridActivityTimes_AfterEdit(object sender, RowColEventArgs e)
        {
            DirtyCallback();
        }

        /// <summary>
        /// Hands preventive maintenance editing to the host through the callback from the
        /// constructor. This panel holds no PM data itself.
        /// </summary>
        private void buttonEditPM_Click(object sender, System.EventArgs e)
        {
            PMCallback();
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonEditPM = new System.Windows.Forms.Button();
            this.labelPM = new System.Windows.Forms.Label();
            this.labelVehicleHours = new System.Windows.Forms.Label();
            this.textBoxVehicleHours = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxGeneralAvailability = new C1.Win.C1Input.C1NumericEdit();
            this.labelGeneralVehicleAvailability = new System.Windows.Forms.Label();
            this.panelAdvanced = new System.Windows.Forms.Panel();
            this.panelCementProperties = new System.Windows.Forms.Panel();
            this.textBoxMaxTimeUntilClean = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxUnlimitedCapacity = new System.Windows.Forms.CheckBox();
            this.labelTankVolume = new System.Windows.Forms.Label();
            this.labelMaxTimeUntilCleaning = new System.Windows.Forms.Label();
            this.textBoxTankVolume = new C1.Win.C1Input.C1NumericEdit();
            this.panelTop = new System.Windows.Forms.Panel();
            this.textBoxPrepareTime = new C1.Win.C1Input.C1NumericEdit();
            this.labelPrepareTime = new System.Windows.Forms.Label();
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
            this.buttonColor = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
            this.panelAdvanced.SuspendLayout();
            this.panelCementProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaxTimeUntilClean)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTankVolume)).BeginInit();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            this.panelResource.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonEditPM
            // 
            this.buttonEditPM.Location = new System.Drawing.Point(160, 8);
            this.buttonEditPM.Name = "buttonEditPM";
            this.buttonEditPM.Size = new System.Drawing.Size(64, 23);
            this.buttonEditPM.TabIndex = 0;
            this.buttonEditPM.Text = "Edit...";
            this.buttonEditPM.Click += new System.EventHandler(this.buttonEditPM_Click);
            // 
            // labelPM
            // 
            this.labelPM.Location = new System.Drawing.Point(0, 11);
            this.labelPM.Name = "labelPM";
            this.labelPM.Size = new System.Drawing.Size(136, 16);
            this.labelPM.TabIndex = 0;
            this.labelPM.Text = "Preventive maintenance:";
            // 
            // labelVehicleHours
            // 
            this.labelVehicleHours.Location = new System.Drawing.Point(0, 43);
            this.labelVehicleHours.Name = "labelVehicleHours";
            this.labelVehicleHours.Size = new System.Drawing.Size(136, 16);
            this.labelVehicleHours.TabIndex = 7;
            this.labelVehicleHours.Text = "Vehicle hours:";
            // 
            // textBoxVehicleHours
            // 
            this.textBoxVehicleHours.Location = new System.Drawing.Point(160, 40);
            this.textBoxVehicleHours.Name = "textBoxVehicleHours";
            this.textBoxVehicleHours.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, true, true)});
            this.textBoxVehicleHours.Size = new System.Drawing.Size(64, 20);
            this.textBoxVehicleHours.TabIndex = 1;
            this.textBoxVehicleHours.Tag = null;
            this.textBoxVehicleHours.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxVehicleHours.ValueChanged += new System.EventHandler(this.textBoxVehicleHours_ValueChanged);
            // 
            // textBoxGeneralAvailability
            // 
            this.textBoxGeneralAvailability.CustomFormat = "##0";
            this.textBoxGeneralAvailability.DataType = typeof(double);
            this.textBoxGeneralAvailability.ErrorInfo.CanLoseFocus = true;
            this.textBoxGeneralAvailability.ErrorInfo.ShowErrorMessage = false;
            this.textBoxGeneralAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxGeneralAvailability.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxGeneralAvailability.Location = new System.Drawing.Point(160, 64);
            this.textBoxGeneralAvailability.Name = "textBoxGeneralAvailability";
            this.textBoxGeneralAvailability.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1, 100, true, true)});
            this.textBoxGeneralAvailability.Size = new System.Drawing.Size(64, 20);
            this.textBoxGeneralAvailability.TabIndex = 2;
            this.textBoxGeneralAvailability.Tag = null;
            this.textBoxGeneralAvailability.TextAlign = HorizontalAlignment.Right;
            this.textBoxGeneralAvailability.Value = 0;
            this.textBoxGeneralAvailability.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxGeneralAvailability.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelGeneralVehicleAvailability
            // 
            this.labelGeneralVehicleAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGeneralVehicleAvailability.Location = new System.Drawing.Point(0, 67);
            this.labelGeneralVehicleAvailability.Name = "labelGeneralVehicleAvailability";
            this.labelGeneralVehicleAvailability.Size = new System.Drawing.Size(160, 16);
            this.labelGeneralVehicleAvailability.TabIndex = 10;
            this.labelGeneralVehicleAvailability.Text = "Availability for development:";
            // 
            // panelAdvanced
            // 
            this.panelAdvanced.Controls.Add(this.labelPM);
            this.panelAdvanced.Controls.Add(this.buttonEditPM);
            this.panelAdvanced.Controls.Add(this.labelGeneralVehicleAvailability);
            this.panelAdvanced.Controls.Add(this.textBoxGeneralAvailability);
            this.panelAdvanced.Controls.Add(this.labelVehicleHours);
            this.panelAdvanced.Controls.Add(this.textBoxVehicleHours);
            this.panelAdvanced.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAdvanced.Location = new System.Drawing.Point(0, 112);
            this.panelAdvanced.Name = "panelAdvanced";
            this.panelAdvanced.Size = new System.Drawing.Size(232, 96);
            this.panelAdvanced.TabIndex = 12;
            // 
            // panelCementProperties
            // 
            this.panelCementProperties.Controls.Add(this.textBoxMaxTimeUntilClean);
            this.panelCementProperties.Controls.Add(this.checkBoxUnlimitedCapacity);
            this.panelCementProperties.Controls.Add(this.labelTankVolume);
            this.panelCementProperties.Controls.Add(this.labelMaxTimeUntilCleaning);
            this.panelCementProperties.Controls.Add(this.textBoxTankVolume);
            this.panelCementProperties.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCementProperties.Location = new System.Drawing.Point(0, 32);
            this.panelCementProperties.Name = "panelCementProperties";
            this.panelCementProperties.Size = new System.Drawing.Size(232, 80);
            this.panelCementProperties.TabIndex = 12;
            // 
            // textBoxMaxTimeUntilClean
            // 
            this.textBoxMaxTimeUntilClean.DataType = typeof(double);
            this.textBoxMaxTimeUntilClean.Enabled = false;
            this.textBoxMaxTimeUntilClean.Location = new System.Drawing.Point(160, 56);
            this.textBoxMaxTimeUntilClean.Name = "textBoxMaxTimeUntilClean";
            this.textBoxMaxTimeUntilClean.Size = new System.Drawing.Size(64, 20);
            this.textBoxMaxTimeUntilClean.TabIndex = 2;
            this.textBoxMaxTimeUntilClean.Tag = null;
            this.textBoxMaxTimeUntilClean.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxMaxTimeUntilClean.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxUnlimitedCapacity
            // 
            this.checkBoxUnlimitedCapacity.Location = new System.Drawing.Point(0, 8);
            this.checkBoxUnlimitedCapacity.Name = "checkBoxUnlimitedCapacity";
            this.checkBoxUnlimitedCapacity.Size = new System.Drawing.Size(136, 16);
            this.checkBoxUnlimitedCapacity.TabIndex = 0;
            this.checkBoxUnlimitedCapacity.Text = "Unlimited capacity";
            this.checkBoxUnlimitedCapacity.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedCapacity_CheckedChanged);
            // 
            // labelTankVolume
            // 
            this.labelTankVolume.Enabled = false;
            this.labelTankVolume.Location = new System.Drawing.Point(16, 35);
            this.labelTankVolume.Name = "labelTankVolume";
            this.labelTankVolume.Size = new System.Drawing.Size(136, 16);
            this.labelTankVolume.TabIndex = 0;
            this.labelTankVolume.Text = "Tank volume (m3):";
            // 
            // labelMaxTimeUntilCleaning
            // 
            this.labelMaxTimeUntilCleaning.Enabled = false;
            this.labelMaxTimeUntilCleaning.Location = new System.Drawing.Point(16, 59);
            this.labelMaxTimeUntilCleaning.Name = "labelMaxTimeUntilCleaning";
            this.labelMaxTimeUntilCleaning.Size = new System.Drawing.Size(152, 16);
            this.labelMaxTimeUntilCleaning.TabIndex = 0;
            this.labelMaxTimeUntilCleaning.Text = "Max time until clean tank (h):";
            // 
            // textBoxTankVolume
            // 
            this.textBoxTankVolume.DataType = typeof(double);
            this.textBoxTankVolume.Enabled = false;
            this.textBoxTankVolume.Location = new System.Drawing.Point(160, 32);
            this.textBoxTankVolume.Name = "textBoxTankVolume";
            this.textBoxTankVolume.Size = new System.Drawing.Size(64, 20);
            this.textBoxTankVolume.TabIndex = 1;
            this.textBoxTankVolume.Tag = null;
            this.textBoxTankVolume.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxTankVolume.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.buttonColor);
            this.panelTop.Controls.Add(this.textBoxPrepareTime);
            this.panelTop.Controls.Add(this.labelPrepareTime);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(232, 32);
            this.panelTop.TabIndex = 13;
            // 
            // textBoxPrepareTime
            // 
            this.textBoxPrepareTime.Location = new System.Drawing.Point(134, 9);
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
            this.textBoxPrepareTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxPrepareTime.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelPrepareTime
            // 
            this.labelPrepareTime.Location = new System.Drawing.Point(0, 11);
            this.labelPrepareTime.Name = "labelPrepareTime";
            this.labelPrepareTime.Size = new System.Drawing.Size(128, 16);
            this.labelPrepareTime.TabIndex = 2;
            this.labelPrepareTime.Text = "Preparation time(min):";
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
            // buttonColor
            // 
            this.buttonColor.Location = new System.Drawing.Point(204, 6);
            this.buttonColor.Name = "buttonColor";
            this.buttonColor.Size = new System.Drawing.Size(24, 23);
            this.buttonColor.TabIndex = 45;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // PropertySmallConcrete
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelResource);
            this.Controls.Add(this.panelAdvanced);
            this.Controls.Add(this.panelCementProperties);
            this.Controls.Add(this.panelTop);
            this.Name = "PropertySmallConcrete";
            this.Size = new System.Drawing.Size(232, 359);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).EndInit();
            this.panelAdvanced.ResumeLayout(false);
            this.panelCementProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaxTimeUntilClean)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTankVolume)).EndInit();
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            this.panelResource.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private void textBoxVehicleHours_ValueChanged(object sender, System.EventArgs e)
        {
            // Forwards to the shared handler, so vehicle hours follow the same dirty gating as the
            // other editors.
            ControlValueChanged(sender, e);
        }
        // Toggle controls
        private void checkBoxUnlimitedCapacity_CheckedChanged(object sender, System.EventArgs e)
        {
            // Unlimited capacity greys out the tank volume and cleaning time. Their values are
            // still saved unchanged.
            labelTankVolume.Enabled 
                = labelMaxTimeUntilCleaning.Enabled
                = textBoxTankVolume.Enabled
                = textBoxMaxTimeUntilClean.Enabled
                = !checkBoxUnlimitedCapacity.Checked;

            // Raises the dirty callback only when not loading, because ControlValueChanged checks
            // EnableDirtyFlag.
            ControlValueChanged(sender, e);
        }
        // Date checkbuttons
        private void checkBoxUseStartDate_CheckedChanged(object sender, System.EventArgs e)
        {
            // The date picker and its label are enabled only while the box is checked. The date is
            // stored either way.
            labelStartDate.Enabled = dateTimePickerStartDate.Enabled = checkBoxUseStartDate.Checked;
            // The same gate as ControlValueChanged, written inline.
            if(EnableDirtyFlag)
                DirtyCallback();
        }
        /// <summary>
        /// The end date counterpart of the start checkbox: it enables the picker and label only
        /// while ticked.
        /// </summary>
        private void checkBoxUseEndDate_CheckedChanged(object sender, System.EventArgs e)
        {
            labelEndDate.Enabled = dateTimePickerEndDate.Enabled = checkBoxUseEndDate.Checked;
            if (EnableDirtyFlag)
                DirtyCallback();
        }

        // Validate date changes
        private void dateTimePickerStartDate_ValueChanged(object sender, EventArgs e)
        {
            // Keeps start no later than end. If start moves to day 10 while end is day 5, end
            // becomes day 10. That raises the end handler, which then finds them equal and changes
            // nothing, so the two handlers do not loop.
            if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
                dateTimePickerEndDate.Value = dateTimePickerStartDate.Value;
            if(EnableDirtyFlag)
                DirtyCallback();
        }

        /// <summary>
        /// Mirrors the start handler: an end date before the start pulls the start back to it.
        /// </summary>
        private void dateTimePickerEndDate_ValueChanged(object sender, EventArgs e)
        {
            // Setting start here raises the start handler. It sees start equal to end and leaves
            // end alone, so the change stops after one step.
            if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
                dateTimePickerStartDate.Value = dateTimePickerEndDate.Value;
            if (EnableDirtyFlag)
                DirtyCallback();
        }

        /// <summary>
        /// The vehicle's pool list is replaced only when the dialog is confirmed and reports a
        /// change. The info label is then refreshed to match.
        /// </summary>
        private void buttonResourcePools_Click(object sender, EventArgs e)
        {
            // The dialog gets the graphic model and the vehicle's current pool list to edit.
            ResourcePoolsForm form = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, ThisVehicle.ResourcePools);
            if (form.ShowDialog() == DialogResult.OK)
            {
                if(form.Dirty)
                {
                    // Replaces the whole list. Cancelling the dialog, or confirming it with no
                    // change, keeps the old list.
                    ThisVehicle.ResourcePools = form.ConfiguredList;
                    DirtyCallback();
                    // Refreshed after the assignment, so the label reflects the new list.
                    SetResourcePoolInfo();
                }
            }
        }

        /// <summary>
        /// The icon is redrawn only when a colour was chosen. The colour reaches the vehicle only
        /// on SaveData.
        /// </summary>
        private void buttonColor_Click(object sender, EventArgs e)
        {
            // Passed by ref, so a confirmed choice updates the VehicleColor field in place before
            // the icon is redrawn.
            if(ChangeColor(ref VehicleColor))
            {
                // The sender is buttonColor, the only control wired to this handler, so the cast
                // holds.
                DrawButtonIcon((Button)sender, VehicleColor);
                ControlValueChanged(sender, e);
            }
        }
	}
}
