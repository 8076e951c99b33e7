/*
 * A WinForms property panel for a multi-functional vehicle. It builds one editor control per
 * vehicle function, then adds fixed panels for maintenance, vehicle hours, availability, resource
 * pools, start and end dates, and time performance. The constructor runs the designer layout, then
 * Init, then LoadData, which fills every control from the vehicle while EnableDirtyFlag is off so
 * that loading raises no dirty notice. After that, user edits call the owner's DirtyCallback, and
 * the edit buttons open dialogs whose result replaces the vehicle's settings only on OK with a
 * reported change. SaveData verifies every function control before it copies anything back, then
 * writes the function data, numeric fields and dates to the vehicle. The form height is adjusted
 * by hand in Init, LoadData and ShowAdvancedControls, so those adjustments must stay in step with
 * the panels they show or hide.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using C1.Win.C1Input;
using C1.Win.C1FlexGrid;

namespace SimDataStorage.PropertyBoxes
{
    public class PropertySmallMultiFunctionalVehicle : PropertyBox
    {
        /// <summary>
        /// The vehicle being edited. LoadData reads its dates from this field, and SaveData and
        /// every dialog handler write back to it.
        /// </summary>
        private GraphicMultiFunctionalVehicle ThisVehicle;
        /// <summary>
        /// Supplied by the owner and invoked as it is by the PM edit button; this panel holds no PM
        /// data of its own.
        /// </summary>
        private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
        /// <summary>
        /// The owner's change notification. It is also handed to every function control and to the
        /// time performance and availability dialogs.
        /// </summary>
        private DirtyDelegate DirtyCallback;


        private Panel panelTimePerformance;
        private System.Windows.Forms.Label labelPerformanceInfo;
        private System.Windows.Forms.Button buttonEditTimePerformance;
        private System.Windows.Forms.Label labelTimePerformanceCaption;
        private System.Windows.Forms.Button buttonGeneralAvailability;
        private C1.Win.C1Input.C1NumericEdit textBoxGeneralAvailability;
        private System.Windows.Forms.Label labelGeneralVehicleAvailability;
        private System.Windows.Forms.Button buttonEditTimeAffection;
        private System.Windows.Forms.Label labelImpactOfMachineWear;
        private System.Windows.Forms.Label labelVehicleHours;
        private C1.Win.C1Input.C1NumericEdit textBoxVehicleHours;
        private System.Windows.Forms.Button buttonEditPM;
        private System.Windows.Forms.Label labelPM;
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
        private System.ComponentModel.Container components;

        /// <summary>
        /// While false, the change handlers in this panel skip DirtyCallback. Function controls
        /// receive DirtyCallback directly, so this private flag does not reach them.
        /// </summary>
        private bool EnableDirtyFlag = true;

        /// <summary>
        /// Holds one entry per vehicle function, in the order of veh.Functions. SaveData and Verify
        /// walk it in that order.
        /// </summary>
        private List<SimDataStorage.Controls.FunctionControl> FCList = new List<SimDataStorage.Controls.FunctionControl>();

        public PropertySmallMultiFunctionalVehicle(GraphicMultiFunctionalVehicle veh, LicenseEnum license, 
            DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
        {
            InitializeComponent();

            DirtyCallback = dirtyCallback;
            PMCallback = pmCallback;
            // Init may shrink the height for a hidden resource panel before LoadData adds the
            // heights of the function controls, so both adjustments build on the designer size.
            Init();
            ThisVehicle = veh;
            LoadData(veh, license);

            // If not already initialized
            if (toolTip != null && toolTip.GetToolTip(this) == "")
            {
                SetToolTips(toolTip);
            }

        }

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
            // Without global resource pools the panel is hidden and its height removed, so the
            // form does not keep empty space.
            if (DataStorage.Instance.ResourcePools == null)
            {
                panelResource.Visible = false;
                // With the designer height of 320 and a 56-high resource panel, the form starts at
                // 264 before the function heights are added.
                this.Height -= panelResource.Height;
            }
        }

        public override bool SaveData(out string error)
        {
            error = "";

            // When no data has been loaded there is nothing to copy, so the call reports success
            // and leaves the vehicle unchanged.
            if (DataLoaded)
            {
                string temp = "";
                for (int i = 0; i < FCList.Count; i++)
                {
                    // Stops at the first function that fails, so error holds only one message and
                    // nothing is written to the vehicle. Every function is verified before any of
                    // them is saved, which keeps a partial save from happening.
                    if (FCList[i].Verify(out temp) == false)
                    {
                        error += temp + "\n";
                        return false;
                    }
                }

                for (int i = 0; i < FCList.Count; i++)
                {
                    FCList[i].SaveData();
                }

                // Convert.ToInt32 rounds to the nearest even integer, so an availability of 72.5
                // becomes 72 and 73.5 becomes 74.
                ThisVehicle.VehicleHours = Convert.ToInt32(textBoxVehicleHours.Value);
                ThisVehicle.GeneralAvailability = Convert.ToInt32(textBoxGeneralAvailability.Value);

                // The dates are stored even when their Use checkbox is cleared, so the picker
                // values survive until the box is checked again.
                ThisVehicle.UseStartDate = checkBoxUseStartDate.Checked;
                ThisVehicle.StartDate = dateTimePickerStartDate.Value;
                ThisVehicle.UseEndDate = checkBoxUseEndDate.Checked;
                // The control displays an inclusive last day while the vehicle stores an exclusive
                // end; saving adds one day, so a picked 10 March is stored as 11 March. LoadData
                // subtracts the same day, and both sides must change together.
                ThisVehicle.EndDate = dateTimePickerEndDate.Value.AddDays(1);
                // Clears the unsaved flag only after every value has been copied to the vehicle.
                ThisVehicle.ModifiedNotSaved = false;
            }
            return true;
        }


        /// <summary>
        /// Verifies if the data of the object is valid.
        /// </summary>
        /// <param name="error">Text with the error that occured.</param>
        /// <returns>True if the data is valid, false otherwise.</returns>
        public bool Verify(out string error)
        {
            error = "";
            string temp = "";
            // Unlike SaveData, this loop keeps going after a failure and collects every message,
            // each followed by a line break. Two failing functions give "a\nb\n", and any
            // collected text makes the result false.
            for (int i = 0; i < FCList.Count; i++)
            {
                if (FCList[i].Verify(out temp) == false)
                {
                    error += temp + "\n";
                }
            }
            if (error != "")
            {
                return false;
            }

            return true;
        }

        private void LoadData(GraphicMultiFunctionalVehicle veh, LicenseEnum license)
        {
            // Marks the panel as loaded so that SaveData will copy its values back to the vehicle.
            DataLoaded = true;
            // Setting the controls below raises ValueChanged and CheckedChanged events; with the
            // flag off, loading does not report the panel as dirty. It must be set back to true at
            // the end of this method.
            EnableDirtyFlag = false;
            SimDataStorage.Controls.FunctionControl fc = null;
            int h = 0;

            // Production is tested as a bit flag, so the license may carry other bits as well.
            // Each function control receives only this yes or no result.
            bool production = ((license & LicenseEnum.Production) == LicenseEnum.Production);
            // Each function control docks to the top, and the form grows by the sum of their
            // heights so the fixed panels stay visible.
            for (int i = 0; i < veh.Functions.Count; i++)
            {
                fc = CreateFunctionControl(veh.Functions[i], production, DirtyCallback);

                fc.Dock = DockStyle.Top;
                FCList.Add(fc);

                // For three function controls of heights 80, 120 and 100, h ends at 300 and the
                // form grows by that amount.
                h += fc.Height;
                this.Controls.Add(fc);
            }

            this.Height += h;
            
            textBoxVehicleHours.Value = veh.VehicleHours;
            textBoxGeneralAvailability.Value = veh.GeneralAvailability;

            // These three helpers only set label text and button colours from the vehicle, so they
            // raise no change events of their own.
            SetResourcePoolInfo();
            SetTimePerformance();
            SetGeneralAvailability();

            // These read ThisVehicle, not veh, so ThisVehicle must be assigned before LoadData is
            // called, as the constructor does.
            checkBoxUseStartDate.Checked = ThisVehicle.UseStartDate;
            // The start is set first, so its ValueChanged can push the end picker forward. The end
            // is set afterwards and can pull the start back: a stored start of 15 March with a
            // stored end of 11 March shows both pickers at 10 March.
            dateTimePickerStartDate.Value = ThisVehicle.StartDate;
            checkBoxUseEndDate.Checked = ThisVehicle.UseEndDate;
            // Reverses the one day added in SaveData so the picker shows the last included day; a
            // stored 11 March appears as 10 March.
            dateTimePickerEndDate.Value = ThisVehicle.EndDate.AddDays(-1);

            EnableDirtyFlag = true;
        }

        private void SetResourcePoolInfo()
        {
            // A null list and an empty list give the same text.
            if (ThisVehicle.ResourcePools != null && ThisVehicle.ResourcePools.Count > 0)
            {
                labelResourceInfo.Text = "Resource pool used";
            }
            else
            {
                labelResourceInfo.Text = "No resource pool used";
            }
        }


        protected void SetToolTips(ToolTip toolTip)
        {
            toolTip.SetToolTip(this, "Water vehicle properties");
            toolTip.SetToolTip(textBoxGeneralAvailability, "The amount of the scheduled time the vehicle is within the " +
                "development process. The other time can be with activities not within the development process.");
            toolTip.SetToolTip(textBoxVehicleHours, "Vehicle's engine hour at start of simulation. This controls which PM and availability numbers to use.");
        }

        private SimDataStorage.Controls.FunctionControl CreateFunctionControl(FunctionInfo function, bool production, 
            DirtyDelegate callback)
        {
            // EnergyAbsorption and WaterSprinkling share FunctionControlOther. Types not listed
            // fall back to the base FunctionControl, which needs its data loaded explicitly.
            switch (function.FunctionType)
            {
                // If function is drilling
                case ActivityTypeEnum.Drilling:
                    return new SimDataStorage.Controls.FunctionControlDrilling(function, production, callback);

                // If function is charging
                case ActivityTypeEnum.Charging:
                    return new SimDataStorage.Controls.FunctionControlCharging(function, production, callback);

                // If function is scaling
                case ActivityTypeEnum.Scaling:
                    return new SimDataStorage.Controls.FunctionControlScaling(function, production, callback);

                // If function is face scaling
                case ActivityTypeEnum.FaceScaling:
                    return new SimDataStorage.Controls.FunctionControlFaceScaling(function, production, callback);

                // If function is shotcreting
                case ActivityTypeEnum.Shotcreting:
                    return new SimDataStorage.Controls.FunctionControlShotcrete(function, production, callback);

                // If function is roofbolting
                case ActivityTypeEnum.RoofBolting:
                    // RoofBolting is the only case that also receives the shared graphic model,
                    // and it uses the face bolting control.
                    return new SimDataStorage.Controls.FunctionControlFaceBolting(function, DataStorage.Instance.GraphicModel, production, callback);

                // if function is cablebolting
                case ActivityTypeEnum.Cablebolting:
                    return new SimDataStorage.Controls.FunctionControlCableBolting(function, production, callback);

                // if function is energy absorption
                case ActivityTypeEnum.EnergyAbsorption:
                    return new SimDataStorage.Controls.FunctionControlOther(function, production, callback);

                // if water sprinkling
                case ActivityTypeEnum.WaterSprinkling:
                    return new SimDataStorage.Controls.FunctionControlOther(function, production, callback);

                // Otherwise use a general function control
                default:
                    SimDataStorage.Controls.FunctionControl fc = new SimDataStorage.Controls.FunctionControl(function, production, callback);
                    fc.LoadData(function);
                    return fc;
                
            }
        }

        /// <summary>
        /// Sets/gets if advanced controls are shown or not.
        /// </summary>
        public override bool ShowAdvancedControls
        {
            get
            {
                return base.ShowAdvancedControls;
            }
            set
            {
                // Repeating the current value is ignored, so the height is never added or
                // subtracted twice.
                if (value != this.showAdvancedControls)
                {
                    // With the designer sizes, h is 112 for the advanced panel plus 56 for the
                    // resource panel, giving 168. When no pools exist it stays at 112.
                    int h = panelAdvanced.Height;

                    // The resource panel counts toward the height only when resource pools exist,
                    // matching Init, which already removed its height otherwise.
                    if (DataStorage.Instance.ResourcePools != null)
                    {
                        h += panelResource.Height;
                        // Unlike panelAdvanced, the resource panel is toggled only when pools
                        // exist, so with no pools it stays hidden as Init left it.
                        panelResource.Visible = value;
                    }

                    panelAdvanced.Visible = value;

                    if (value == true)
                    {
                        this.Height += h;
                    }
                    else
                    {
                        this.Height -= h;
                    }

                    // The base value is updated last, so showAdvancedControls still holds the old
                    // value that the check above compared against.
                    base.ShowAdvancedControls = value;
                }
            }
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            // Wired to the ValueChanged events of both numeric edits in InitializeComponent.
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }
        private void netFlexGridActivityTimes_AfterEdit(object sender, RowColEventArgs e)
        {
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void buttonEditPM_Click(object sender, EventArgs e)
        {
            // This handler raises no dirty notice of its own.
            PMCallback();
        }

        private void buttonEditTimeAffection_Click(object sender, EventArgs e)
        {
            // The dialog receives the whole vehicle. This panel only forwards a dirty notice when
            // the dialog returns OK and reports a change, and it refreshes no label.
            TimeAffectionForm taf = new TimeAffectionForm(ThisVehicle);
            if (taf.ShowDialog() == DialogResult.OK && taf.Dirty == true)
            {
                DirtyCallback();
            }            
        }

        private void checkBoxUseStartDate_CheckedChanged(object sender, EventArgs e)
        {
            // The label and picker follow the checkbox even while loading; only the dirty notice
            // is gated by the flag. The designer leaves both disabled, which matches an unchecked
            // box.
            labelStartDate.Enabled = dateTimePickerStartDate.Enabled = checkBoxUseStartDate.Checked;
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void checkBoxUseEndDate_CheckedChanged(object sender, EventArgs e)
        {
            // Same pattern as the start date, applied to the end date's label and picker.
            labelEndDate.Enabled = dateTimePickerEndDate.Enabled = checkBoxUseEndDate.Checked;
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void dateTimePickerStartDate_ValueChanged(object sender, EventArgs e)
        {
            // Keeps the start no later than the end. Setting the other picker raises its own
            // ValueChanged, which checks the same condition and stops at once because the values
            // are now equal.
            if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
            {
                dateTimePickerEndDate.Value = dateTimePickerStartDate.Value;
            }
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void dateTimePickerEndDate_ValueChanged(object sender, EventArgs e)
        {
            // Mirrors the start handler: moving the end below the start pulls the start down to
            // the same date.
            if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
            {
                dateTimePickerStartDate.Value = dateTimePickerEndDate.Value;
            }
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }


        private void CellChanged(object sender, RowColEventArgs e)
        {
            // Row 0 and column 0 are skipped so that edits to header cells do not mark the data as
            // changed.
            if (EnableDirtyFlag && e.Row > 0 && e.Col > 0)
            {
                // Forwards to ControlValueChanged, which tests EnableDirtyFlag again before
                // calling DirtyCallback.
                ControlValueChanged(sender, e);
            }
        }

        private void buttonResourcePools_Click(object sender, EventArgs e)
        {
            ResourcePoolsForm rpf = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, ThisVehicle.ResourcePools);
            if (rpf.ShowDialog() == DialogResult.OK && rpf.Dirty == true)
            {
                // The list is replaced only when the dialog returns OK and reports a change; a
                // cancelled dialog leaves the vehicle's pools as they were.
                ThisVehicle.ResourcePools = rpf.ConfiguredList;
                // Refreshes the label from the newly assigned list before the owner is told about
                // the change.
                SetResourcePoolInfo();
                DirtyCallback();
            }
        }

        /// <summary>
        /// Designer layout with four panels docked to the top inside a 232 by 320 control. The
        /// availability edit holds a double shown with the format ##0 and is limited by
        /// post-validation to 1 through 100 inclusive; SaveData rounds that double to an integer.
        /// Both date pickers and their labels start disabled until their checkbox is checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelAdvanced = new System.Windows.Forms.Panel();
            this.textBoxGeneralAvailability = new C1.Win.C1Input.C1NumericEdit();
            this.labelGeneralVehicleAvailability = new System.Windows.Forms.Label();
            this.buttonEditTimeAffection = new System.Windows.Forms.Button();
            this.labelImpactOfMachineWear = new System.Windows.Forms.Label();
            this.labelVehicleHours = new System.Windows.Forms.Label();
            this.textBoxVehicleHours = new C1.Win.C1Input.C1NumericEdit();
            this.buttonEditPM = new System.Windows.Forms.Button();
            this.labelPM = new System.Windows.Forms.Label();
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
            this.buttonGeneralAvailability = new System.Windows.Forms.Button();
            this.panelAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).BeginInit();
            this.panelResource.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelTimePerformance.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelAdvanced
            // 
            this.panelAdvanced.Controls.Add(this.buttonGeneralAvailability);
            this.panelAdvanced.Controls.Add(this.textBoxGeneralAvailability);
            this.panelAdvanced.Controls.Add(this.labelGeneralVehicleAvailability);
            this.panelAdvanced.Controls.Add(this.buttonEditTimeAffection);
            this.panelAdvanced.Controls.Add(this.labelImpactOfMachineWear);
            this.panelAdvanced.Controls.Add(this.labelVehicleHours);
            this.panelAdvanced.Controls.Add(this.textBoxVehicleHours);
            this.panelAdvanced.Controls.Add(this.buttonEditPM);
            this.panelAdvanced.Controls.Add(this.labelPM);
            this.panelAdvanced.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAdvanced.Location = new System.Drawing.Point(0, 0);
            this.panelAdvanced.Name = "panelAdvanced";
            this.panelAdvanced.Size = new System.Drawing.Size(232, 112);
            this.panelAdvanced.TabIndex = 17;
            // 
            // textBoxGeneralAvailability
            // 
            this.textBoxGeneralAvailability.CustomFormat = "##0";
            this.textBoxGeneralAvailability.DataType = typeof(double);
            this.textBoxGeneralAvailability.ErrorInfo.CanLoseFocus = true;
            this.textBoxGeneralAvailability.ErrorInfo.ShowErrorMessage = false;
            this.textBoxGeneralAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxGeneralAvailability.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxGeneralAvailability.Location = new System.Drawing.Point(140, 79);
            this.textBoxGeneralAvailability.Name = "textBoxGeneralAvailability";
            this.textBoxGeneralAvailability.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1, 100, true, true)});
            this.textBoxGeneralAvailability.Size = new System.Drawing.Size(64, 20);
            this.textBoxGeneralAvailability.TabIndex = 3;
            this.textBoxGeneralAvailability.Tag = null;
            this.textBoxGeneralAvailability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxGeneralAvailability.Value = 0;
            this.textBoxGeneralAvailability.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxGeneralAvailability.ValueChanged += new System.EventHandler(ControlValueChanged);
            // 
            // labelGeneralVehicleAvailability
            // 
            this.labelGeneralVehicleAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGeneralVehicleAvailability.Location = new System.Drawing.Point(0, 83);
            this.labelGeneralVehicleAvailability.Name = "labelGeneralVehicleAvailability";
            this.labelGeneralVehicleAvailability.Size = new System.Drawing.Size(160, 16);
            this.labelGeneralVehicleAvailability.TabIndex = 16;
            this.labelGeneralVehicleAvailability.Text = "Availability for development:";

            // 
            // buttonEditTimeAffection
            // 
            this.buttonEditTimeAffection.Location = new System.Drawing.Point(160, 32);
            this.buttonEditTimeAffection.Name = "buttonEditTimeAffection";
            this.buttonEditTimeAffection.Size = new System.Drawing.Size(64, 23);
            this.buttonEditTimeAffection.TabIndex = 1;
            this.buttonEditTimeAffection.Text = "Edit...";
            this.buttonEditTimeAffection.Click += new System.EventHandler(this.buttonEditTimeAffection_Click);
            // 
            // labelImpactOfMachineWear
            // 
            this.labelImpactOfMachineWear.Location = new System.Drawing.Point(0, 35);
            this.labelImpactOfMachineWear.Name = "labelImpactOfMachineWear";
            this.labelImpactOfMachineWear.Size = new System.Drawing.Size(136, 16);
            this.labelImpactOfMachineWear.TabIndex = 13;
            this.labelImpactOfMachineWear.Text = "Impact of machine wear:";
            // 
            // labelVehicleHours
            // 
            this.labelVehicleHours.Location = new System.Drawing.Point(0, 61);
            this.labelVehicleHours.Name = "labelVehicleHours";
            this.labelVehicleHours.Size = new System.Drawing.Size(136, 16);
            this.labelVehicleHours.TabIndex = 12;
            this.labelVehicleHours.Text = "Vehicle hours:";
            // 
            // textBoxVehicleHours
            // 
            this.textBoxVehicleHours.Location = new System.Drawing.Point(160, 56);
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
            this.textBoxVehicleHours.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxVehicleHours.ValueChanged += new System.EventHandler(ControlValueChanged);
            // 
            // buttonEditPM
            // 
            this.buttonEditPM.Location = new System.Drawing.Point(160, 4);
            this.buttonEditPM.Name = "buttonEditPM";
            this.buttonEditPM.Size = new System.Drawing.Size(64, 23);
            this.buttonEditPM.TabIndex = 0;
            this.buttonEditPM.Text = "Edit...";
            this.buttonEditPM.Click += new System.EventHandler(this.buttonEditPM_Click);
            // 
            // labelPM
            // 
            this.labelPM.Location = new System.Drawing.Point(0, 8);
            this.labelPM.Name = "labelPM";
            this.labelPM.Size = new System.Drawing.Size(136, 16);
            this.labelPM.TabIndex = 0;
            this.labelPM.Text = "Preventive maintenance:";
            // 
            // panelResource
            // 
            this.panelResource.Controls.Add(this.labelResourceInfo);
            this.panelResource.Controls.Add(this.buttonResourcePools);
            this.panelResource.Controls.Add(this.labelResourcePool);
            this.panelResource.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelResource.Location = new System.Drawing.Point(0, 112);
            this.panelResource.Name = "panelResource";
            this.panelResource.Size = new System.Drawing.Size(232, 56);
            this.panelResource.TabIndex = 18;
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
            this.panel1.Location = new System.Drawing.Point(0, 168);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(232, 94);
            this.panel1.TabIndex = 19;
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
            this.panelTimePerformance.Location = new System.Drawing.Point(0, 262);
            this.panelTimePerformance.Name = "panelTimePerformance";
            this.panelTimePerformance.Size = new System.Drawing.Size(232, 56);
            this.panelTimePerformance.TabIndex = 20;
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
            // buttonGeneralAvailability
            // 
            this.buttonGeneralAvailability.Location = new System.Drawing.Point(206, 79);
            this.buttonGeneralAvailability.Name = "buttonGeneralAvailability";
            this.buttonGeneralAvailability.Size = new System.Drawing.Size(23, 20);
            this.buttonGeneralAvailability.TabIndex = 17;
            this.buttonGeneralAvailability.Text = "...";
            this.buttonGeneralAvailability.UseVisualStyleBackColor = true;
            this.buttonGeneralAvailability.Click += new System.EventHandler(this.buttonGeneralAvailability_Click);
            // 
            // PropertySmallMultiFunctionalVehicle
            // 
            this.Controls.Add(this.panelTimePerformance);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelResource);
            this.Controls.Add(this.panelAdvanced);
            this.Name = "PropertySmallMultiFunctionalVehicle";
            this.Size = new System.Drawing.Size(232, 320);
            this.panelAdvanced.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).EndInit();
            this.panelResource.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelTimePerformance.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void buttonEditTimePerformance_Click(object sender, EventArgs e)
        {
            // When no time performance exists, a new empty list is passed to the form. It is
            // stored on the vehicle only if the user confirms a change, so cancelling never
            // attaches an empty list.
            ChangeList cl = ThisVehicle.TimePerformance;
            if (cl == null)
            {
                cl = new ChangeList();
            }
            // The dialog edits single integer values and is also handed DirtyCallback. Unlike the
            // resource pool handler, this method calls no dirty notice itself after OK.
            TimePerformanceForm tpf = new TimePerformanceForm(cl, TimePerformanceForm.DataTypeEnum.SingleIntegers, 
                new DirtyDelegate(DirtyCallback));
            if (tpf.ShowDialog() == DialogResult.OK && tpf.Dirty == true)
            {
                ThisVehicle.TimePerformance = cl;
                SetTimePerformance();
            }
        }

        private void SetTimePerformance()
        {
            // The button is highlighted only when the list exists, is enabled and holds at least
            // one entry.
            if (ThisVehicle.TimePerformance != null && ThisVehicle.TimePerformance.Enable && 
                ThisVehicle.TimePerformance.Count > 0)
            {
                labelPerformanceInfo.Text = "Time performance configured";
                buttonEditTimePerformance.BackColor = Color.LightGreen;
            }
            else
            {
                labelPerformanceInfo.Text = "No time performance";
                buttonEditTimePerformance.BackColor = SystemColors.Control;
            }
        }

        private void buttonGeneralAvailability_Click(object sender, EventArgs e)
        {
            // Same pattern as time performance: a new changer is kept only after a confirmed
            // change.
            GeneralAvailabilityChanger generalAvailabilityChanger = ThisVehicle.AdvancedGeneralAvailability;
            if (generalAvailabilityChanger == null)
            {
                generalAvailabilityChanger = new GeneralAvailabilityChanger();
            }
            // As with time performance, the dialog is handed DirtyCallback, and this method only
            // stores the changer and refreshes the button.
            GeneralAvailabilityForm gas = new GeneralAvailabilityForm(generalAvailabilityChanger,
                new DirtyDelegate(DirtyCallback));
            if (gas.ShowDialog() == DialogResult.OK && gas.Dirty == true)
            {
                ThisVehicle.AdvancedGeneralAvailability = generalAvailabilityChanger;
                SetGeneralAvailability();
            }
        }

        /// <summary>
        /// Uses the same three-part test as SetTimePerformance but changes only the button colour,
        /// since there is no availability info label to update.
        /// </summary>
        private void SetGeneralAvailability()
        {
            if (ThisVehicle.AdvancedGeneralAvailability != null && ThisVehicle.AdvancedGeneralAvailability.Enable &&
                ThisVehicle.AdvancedGeneralAvailability.Count > 0)
            {                
                buttonGeneralAvailability.BackColor = Color.LightGreen;
            }
            else
            {
                buttonGeneralAvailability.BackColor = SystemColors.Control;
            }
        }
    }
}
