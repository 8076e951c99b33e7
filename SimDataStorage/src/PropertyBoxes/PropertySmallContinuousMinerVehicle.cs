/*
 * Edits one continuous-miner vehicle in a stack of top-docked panels. Values are copied from the
 * vehicle into numeric boxes, flex grids, radio buttons, date pickers and a colour button, and are
 * written back only when SaveData passes its checks. The constructor runs InitializeComponent,
 * Init and LoadData in that order. LoadData fills five grids through DataStorage.Instance, grows
 * four of them to fit their rows, and then applies the allowed-activities filter, which hides
 * panels and shrinks the control. Most edits reach DirtyCallback through handlers gated by
 * EnableDirtyFlag, which LoadData switches off while it fills controls. The control's Height is
 * adjusted by hand every time a panel is shown, hidden or resized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using C1.Win.C1Input;
using SimDataStorage.Controls;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Property panel that edits one continuous-miner vehicle. Values are copied into controls by
    /// LoadData and written back to the vehicle by SaveData.
    /// </summary>
    public class PropertySmallContinuousMinerVehicle : PropertyBox
    {
        /// <summary>
        /// Called with no arguments when the preventive-maintenance Edit button is clicked. This
        /// class does nothing else with it.
        /// </summary>
        private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
        /// <summary>
        /// Raised on user edits while EnableDirtyFlag is on. It is also passed to the
        /// allowed-activities control and to the time-performance and availability forms, so they
        /// can report changes themselves.
        /// </summary>
        private DirtyDelegate DirtyCallback;
        /// <summary>
        /// This is the vehicle SaveData writes to. The dialog handlers, the summary setters and the
        /// allowed-activities filter also read and write it directly.
        /// </summary>
        private GraphicContinuousMinerVehicle ThisVehicle;
        private System.Windows.Forms.Panel panelLoadActivitySpeed;
        private System.Windows.Forms.Label labelLoadActivitySpeed;
        private NETFlexGrid.NETFlexGrid netFlexGridLoadActivitySpeed;
        /// <summary>
        /// Starts true. LoadData turns it off while it fills the controls, so change events raised
        /// by that code do not call DirtyCallback.
        /// </summary>
        private bool EnableDirtyFlag = true;

        public C1.Win.C1Input.C1NumericEdit textBoxLengthPerTurn;
        private System.Windows.Forms.Label labelLengthPerTurn;
        private System.Windows.Forms.Panel panelShotcreteActivityTimes;
        private System.Windows.Forms.Label labelShotcreting;
        private NETFlexGrid.NETFlexGrid netFlexGridShotcreteActivityTimes;
        public C1.Win.C1Input.C1NumericEdit textBoxAmountPerTurn;
        private System.Windows.Forms.Label labelMaxAmountPerTurn;
        private System.Windows.Forms.RadioButton radioButtonUseLengthPerTurn;
        private System.Windows.Forms.RadioButton radioButtonUseAmountPerTurn;
        private AllowedActivitiesControl allowedActivitiesControl1;
        /// <summary>
        /// A working copy of the vehicle colour that the colour dialog edits. The vehicle receives
        /// it only when SaveData succeeds.
        /// </summary>
        System.Drawing.Color VehicleColor;
        private Button buttonEditTimeAffection;
        private Label labelImpact;
        private Label labelVehicleHours;
        private C1NumericEdit textBoxVehicleHours;
        private C1NumericEdit textBoxGeneralAvailability;
        private Label labelGeneralVehicleAvailability;
        private Panel panelResource;
        private Label labelResourcePool;
        private Label labelResourceInfo;
        private Button buttonResourcePools;
        private Panel panelAdvanced;
        private Panel panel1;
        private Label labelStartDate;
        private CheckBox checkBoxUseStartDate;
        private DateTimePicker dateTimePickerEndDate;
        private Label labelEndDate;
        private CheckBox checkBoxUseEndDate;
        private DateTimePicker dateTimePickerStartDate;
        private Panel panelTimePerformance;
        private Label labelPerformanceInfo;
        private Button buttonEditTimePerformance;
        private Label labelTimePerformanceCaption;
        private Button buttonGeneralAvailability;
        private Panel panelWiringActivityTimes;
        private Label labelWiringActivityTimesCaption;
        private NETFlexGrid.NETFlexGrid netFlexGridWiringActivityTimes;
        /// <summary>
        /// Set by Init to the designer height. LoadData then adds every grid and allowed-activities
        /// growth to it, but hiding panels never lowers it.
        /// </summary>
        int OriginalHeight;
        private Button buttonColor;
        private C1NumericEdit textBoxPrepareTime;
        private Label labelPrepareTime;
        private Panel panelTop;
        private Panel panelCapabilities;
        private Panel panelActivityTimes1;
        private Label labelActivityTimes;
        private NETFlexGrid.NETFlexGrid netFlexGridActivityTimes;
        private Panel panelActivityTimes2;
        private Label labelBoltingTimesCaption;
        private NETFlexGrid.NETFlexGrid netFlexGridBoltingTimes;
        private Button buttonEditPM;
        private Label labelPM;
        private Label labelAllowedActivity;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// This constructor only builds the controls. No vehicle is loaded, so SaveData writes
        /// nothing.
        /// </summary>
        public PropertySmallContinuousMinerVehicle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here. InitializeComponent builds the controls, Init sets captions and the
        /// base height, and LoadData then fills and resizes the controls from the vehicle.
        /// </summary>
        public PropertySmallContinuousMinerVehicle(GraphicContinuousMinerVehicle veh, DirtyDelegate dirtyCallback,
            System.Windows.Forms.ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
        {
            InitializeComponent();
            // The callbacks are stored before LoadData runs, because LoadData hands DirtyCallback
            // to the allowed-activities control.
            DirtyCallback = dirtyCallback;
            PMCallback = pmCallback;
            // Init must run before LoadData so the resource-panel height is removed before the
            // grids add their growth to Height.
            Init();
            // ThisVehicle must be set before LoadData, because LoadData and the allowed-activities
            // handler it calls read ThisVehicle directly rather than the veh argument.
            ThisVehicle = veh;
            LoadData(veh);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here, and only on an explicit dispose rather
            // than from a finalizer.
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
        /// This sets unit-dependent captions and records the starting height before any panel is
        /// resized.
        /// </summary>
        void Init()
        {
            // This overwrites the designer caption of the shotcrete label with a fixed string,
            // before the unit-based captions below are set.
            labelShotcreting.Text = "Shotcreting activity times (min/ m3)";
            // This is captured before the resource panel is hidden, so OriginalHeight still
            // includes that panel's height.
            OriginalHeight = this.Height;

            // Without resource pools the panel is hidden and its height taken off.
            // ShowAdvancedControls makes the same check so the height stays consistent.
            if (DataStorage.Instance.ResourcePools == null)
            {
                panelResource.Visible = 
                    false;
                // The designer puts the resource panel at 56 px, so the control loses 56 px here.
                this.Height -= panelResource.Height;
            }

            // Each resource string has a placeholder that is filled with the user's small distance
            // unit, so the captions follow the unit setting instead of the designer text.
            labelBoltingTimesCaption.Text = String.Format(SimDataStorage.DataStorageResource.Label_BoltingActivityTimes_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
            labelWiringActivityTimesCaption.Text = String.Format(SimDataStorage.DataStorageResource.Label_ScreeningActivityTimes_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);

            // The amount label takes the small weight unit and the length label takes the small
            // distance unit. These are the same units the per-turn conversions in SaveData and
            // LoadData use.
            labelMaxAmountPerTurn.Text = String.Format(DataStorageResource.MaxAmountPerTurn, DataStorage.Instance.Settings.SmallWeightString);
            labelLengthPerTurn.Text = String.Format(DataStorageResource.MaxLengthPerTurn, DataStorage.Instance.Settings.SmallDistanceUnitString);


            labelActivityTimes.Text = SimDataStorage.DataStorageResource.Label_ContinuousMining_ActivityTimes;
        }

        /// <summary>
        /// This returns false with the joined messages in error when a table fails its check.
        /// Otherwise it writes every field back to the vehicle and clears ModifiedNotSaved.
        /// </summary>
        public override bool SaveData(out string error)
        {
            error = "";
            // When no data was loaded, nothing is written and the save reports success.
            if (DataLoaded)
            {
                // The allowed-activities control's Tag is set to 1 only when that control reports
                // itself dirty, and this happens before any table is checked.
                if (allowedActivitiesControl1.Dirty)
                {
                    allowedActivitiesControl1.Tag = 1;
                }
                string err;
                // Each check passes true as its second argument and reuses err. A message is
                // appended only when that table fails, so two failing tables give two lines.
                if (!DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes, true, out err))
                    error += err + "\n";

                if (!DataStorage.Instance.VerifyActivityTable(netFlexGridBoltingTimes, true, out err))
                    error += err + "\n";

                if (!DataStorage.Instance.VerifyActivityTable(netFlexGridWiringActivityTimes, true, out err))
                    error += err + "\n";

                if (!DataStorage.Instance.VerifyActivityTable(netFlexGridShotcreteActivityTimes, true, out err))
                    error += err + "\n";

                // All four tables are checked before anything is written, so a failed save leaves
                // the vehicle unchanged and returns every table's message joined by newlines.
                if (error != "")
                    return false;

                // The working colour from the colour dialog is copied here. Before this line,
                // choosing a colour changes only the button icon.
                ThisVehicle.VehicleColor = VehicleColor;
                // The minutes typed in are stored multiplied by 60, so 5 min is stored as 300.
                // Only index 0 of MobilizationTimes is edited here.
                ThisVehicle.MobilizationTimes[0] = Convert.ToInt32(textBoxPrepareTime.Value) * 60;

                // Only one of amount or length per turn is active, chosen by the radio buttons,
                // but both values are saved.
                ThisVehicle.UseKilosPerTurn = radioButtonUseAmountPerTurn.Checked;
                // Kilos are kept as a whole number. The converted amount is rounded to 0 decimals
                // before the cast.
                ThisVehicle.KilosPerTurn = (int)Math.Round(DataStorage.Instance.Settings.Convert2KilosFromSmallWeight(Convert.ToInt32(textBoxAmountPerTurn.Value)), 0);
                ThisVehicle.LengthPerTurn = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxLengthPerTurn.Value));
                
                // Each time table is saved with the same enum type and factor 60 that LoadData
                // passed to CreateActivityTimeTable, so loading and saving stay symmetric.
                DataStorage.Instance.SaveActivityTable(netFlexGridActivityTimes, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.DevelopmentActivityTimes, 60, null);
                DataStorage.Instance.SaveActivityTable(netFlexGridBoltingTimes, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.DevelopmentActivityTimes, 60, null);
                DataStorage.Instance.SaveActivityTable(netFlexGridWiringActivityTimes, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.DevelopmentActivityTimes, 60, null);
                // The shotcrete grid uses ShotcreteActivityTimes, matching its load in LoadData.
                // The other three time grids share DevelopmentActivityTimes.
                DataStorage.Instance.SaveActivityTable(netFlexGridShotcreteActivityTimes, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.ShotcreteActivityTimes, 60, null);
                // Load speed is scaled by the tonne conversion factor instead of the factor of 60
                // the time tables use. LoadData must use the same factor.
                DataStorage.Instance.SaveActivityTable(netFlexGridLoadActivitySpeed, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.LoadSpeed, DataStorage.Instance.Settings.FactorMetricTonneToTonne, null);

                // This takes the control's current list, so panels hidden by the filter still
                // match what is saved.
                ThisVehicle.AllowedActivities = allowedActivitiesControl1.AllowedActivities;
                // Convert.ToInt32 rounds halves to even. For example, an availability of 98.5 is
                // stored as 98 and 99.5 as 100. The designer limits availability to the range 1 to
                // 100.
                ThisVehicle.VehicleHours = Convert.ToInt32(textBoxVehicleHours.Value);
                ThisVehicle.GeneralAvailability = Convert.ToInt32(textBoxGeneralAvailability.Value);

                // The use flags and the dates are saved independently, so a disabled picker's date
                // is still written.
                ThisVehicle.UseStartDate = checkBoxUseStartDate.Checked;
                ThisVehicle.StartDate = dateTimePickerStartDate.Value;
                
                ThisVehicle.UseEndDate = checkBoxUseEndDate.Checked;
                // The vehicle stores the end date one day after the day shown in the picker, so
                // picking the 10th stores the 11th. LoadData subtracts the same day, and the two
                // lines must change together.
                ThisVehicle.EndDate = dateTimePickerEndDate.Value.AddDays(1);

                // This is reached only after every check passed and every field was written.
                ThisVehicle.ModifiedNotSaved = false;
            }
            // The early return false above is the only failing path. All other paths report
            // success.
            return true;
        }

        /// <summary>
        /// This fills every control from veh and grows each grid and panel to fit the rows it
        /// loaded.
        /// </summary>
        void LoadData(GraphicContinuousMinerVehicle veh)
        {
            // DataLoaded is set first so SaveData will write. The bolt-times early exit below
            // resets it, so a partly filled panel is never saved.
            DataLoaded = true;
            // Filling the controls fires their change events. With the flag off, loading a vehicle
            // does not mark the data dirty. It is turned back on at the end of the method.
            EnableDirtyFlag = false;
            // The colour is copied into the working field and drawn on the button. The vehicle is
            // not touched until SaveData.
            VehicleColor = veh.VehicleColor;
            DrawButtonIcon(buttonColor, veh.VehicleColor);

            // This is the designer height, 24 px. The growth below is measured against it.
            int height = netFlexGridActivityTimes.Height;
            // The factor 60 here must match the one SaveData passes to SaveActivityTable for this
            // grid.
            DataStorage.Instance.CreateActivityTimeTable(netFlexGridActivityTimes, veh.ActivityTimes, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.DevelopmentActivityTimes, true, 60, false, null);
            { // Calculate new size
                // The change in height is rows times displayed row height minus the old grid
                // height. For example, 5 rows of 17 px against 24 px gives 85 - 24 = 61 px, which
                // is added to the panel, the control and OriginalHeight.
                height = netFlexGridActivityTimes.Rows[0].HeightDisplay * netFlexGridActivityTimes.Rows.Count - height;
                // Width keeps its current value and height gains the computed growth, with 4 px
                // added on each axis.
                netFlexGridActivityTimes.SetMaximumSize(new Size(netFlexGridActivityTimes.Width + 4, netFlexGridActivityTimes.Height + height + 4));
                panelActivityTimes1.Height += height;
                // Growth is added to the panel and to the control separately, because the
                // control's Height is not recalculated from its top-docked panels.
                this.Height += height;
                // OriginalHeight follows every resize so it keeps matching the height with all
                // panels shown.
                OriginalHeight += height;
            }
            netFlexGridActivityTimes.OnRowColChanged();

            // By this point only the first grid has been filled and resized. The vehicle is
            // treated as not loaded and the dirty flag is restored before returning.
            if (veh.BoltActivityTimes == null)
            {
                MessageBox.Show("Bolt activity times is null!. Update the program!");
                DataLoaded = false;
                EnableDirtyFlag = true;
                return;
            }

            // The same measure, fill and grow steps as the first grid. For example, 3 rows of 17
            // px give 51 - 24 = 27 px of growth.
            height = netFlexGridBoltingTimes.Height;
            DataStorage.Instance.CreateActivityTimeTable(netFlexGridBoltingTimes, veh.BoltActivityTimes, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.DevelopmentActivityTimes, true, 60, false, null);
            { // Calculate new size
                // Every row is assumed to be as tall as row 0, so taller rows elsewhere are not
                // counted.
                height = netFlexGridBoltingTimes.Rows[0].HeightDisplay * netFlexGridBoltingTimes.Rows.Count - height;
                netFlexGridBoltingTimes.SetMaximumSize(new Size(netFlexGridBoltingTimes.Width + 4, netFlexGridBoltingTimes.Height + height + 4));
                panelActivityTimes2.Height += height;
                this.Height += height;
                OriginalHeight += height;
            }
            netFlexGridBoltingTimes.OnRowColChanged();

            {
                height = netFlexGridWiringActivityTimes.Height;
                // The mesh times from the vehicle fill the screening grid and are saved back as
                // DevelopmentActivityTimes.
                DataStorage.Instance.CreateActivityTimeTable(netFlexGridWiringActivityTimes, veh.MeshActivityTimes, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.DevelopmentActivityTimes, true, 60, false, null);
                // Calculate new size
                height = netFlexGridWiringActivityTimes.Rows[0].HeightDisplay * netFlexGridWiringActivityTimes.Rows.Count - height;
                netFlexGridWiringActivityTimes.SetMaximumSize(new Size(netFlexGridWiringActivityTimes.Width + 4, netFlexGridWiringActivityTimes.Height + height + 4));
                panelWiringActivityTimes.Height += height;
                this.Height += height;
                OriginalHeight += height;
            }
            netFlexGridWiringActivityTimes.OnRowColChanged();

            height = netFlexGridShotcreteActivityTimes.Height;
            // The same steps again for shotcrete, loaded with the ShotcreteActivityTimes type that
            // SaveData also uses.
            DataStorage.Instance.CreateActivityTimeTable(netFlexGridShotcreteActivityTimes, veh.ShotcreteActivityTimes, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.ShotcreteActivityTimes, true, 60, false, null);
            { // Calculate new size
                height = netFlexGridShotcreteActivityTimes.Rows[0].HeightDisplay * netFlexGridShotcreteActivityTimes.Rows.Count - height;
                netFlexGridShotcreteActivityTimes.SetMaximumSize(new Size(netFlexGridShotcreteActivityTimes.Width + 4, netFlexGridShotcreteActivityTimes.Height + height + 4));
                panelShotcreteActivityTimes.Height += height;
                this.Height += height;
                OriginalHeight += height;
            }
            netFlexGridShotcreteActivityTimes.OnRowColChanged();

            SyvoLia.Baseclasses.DistributionInfoList loadSpeedList = veh.LoadActivitySpeed;

            // This table is not resized like the others, so its panel keeps its designer height.
            DataStorage.Instance.CreateActivityTimeTable(netFlexGridLoadActivitySpeed, loadSpeedList, SyvoLia.Baseclasses.Activity.ActivityTimeTypeEnum.LoadSpeed, true, DataStorage.Instance.Settings.FactorMetricTonneToTonne, false, "Load speed");
            netFlexGridLoadActivitySpeed.OnRowColChanged();

            // Integer division back to minutes drops any remainder, so a stored 299 shows as 4.
            textBoxPrepareTime.Value = veh.MobilizationTimes[0] / 60;

            // Only the length button is set. The designer starts with the amount button checked,
            // and checking one radio button in panelTop unchecks the other, so either value ends
            // with exactly one checked. The CheckedChanged handlers then enable the matching box.
            radioButtonUseLengthPerTurn.Checked = !veh.UseKilosPerTurn;
            // This shows the amount rounded to whole small-weight units, matching the integer
            // conversion used when saving.
            textBoxAmountPerTurn.Value = Math.Round(DataStorage.Instance.Settings.Convert2SmallWeightFromKilos(veh.KilosPerTurn), 0);
            // This converts the stored metres into the small distance unit, reversing
            // Convert2MetersFromSmallDistance in SaveData.
            textBoxLengthPerTurn.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(veh.LengthPerTurn);

            { // Calculate new size
                // The control grows with the number of activities it lists. Its height is measured
                // before and after loading, like the grids.
                height = allowedActivitiesControl1.Height;
                allowedActivitiesControl1.LoadData(DirtyCallback, veh.PossibleActivities, veh.AllowedActivities);
                // For example, a control that grows from 21 px to 63 px adds 42 px to the
                // capabilities panel, the control and OriginalHeight.
                height = allowedActivitiesControl1.Height - height;
                panelCapabilities.Height += height;
                this.Height += height;
                OriginalHeight += height;
                // This is called once after loading so the activity panels start shown or hidden
                // to match the vehicle's allowed activities.
                allowedActivitiesControl1_AllowedActivitiesChangedEvent(allowedActivitiesControl1.AllowedActivities);
            }
            // These values are set while the dirty flag is still off, so their ValueChanged events
            // stay silent.
            textBoxVehicleHours.Value = veh.VehicleHours;
            textBoxGeneralAvailability.Value = veh.GeneralAvailability;

            // The three summary displays are refreshed from the vehicle. None of them depends on
            // the grids.
            SetResourcePoolInfo();
            SetTimePerformance();
            SetGeneralAvailability();

            // Setting the checkbox fires its handler, which enables or disables the picker and
            // label to match. The dirty call is suppressed.
            checkBoxUseStartDate.Checked = ThisVehicle.UseStartDate;
            // The start date is set before the end date, so the pickers' ordering handlers settle
            // in order. For example, a start of the 10th with a displayed end of the 7th first
            // pulls the end to the 10th, and setting the 7th then pulls the start back to the 7th.
            dateTimePickerStartDate.Value = ThisVehicle.StartDate;
            checkBoxUseEndDate.Checked = ThisVehicle.UseEndDate;
            // This undoes the extra day added in SaveData, so the picker shows the day the user
            // chose.
            dateTimePickerEndDate.Value = ThisVehicle.EndDate.AddDays(-1);

            // Dirty reporting is switched back on only after the last control is filled.
            EnableDirtyFlag = true;
        }

        protected void SetToolTips(System.Windows.Forms.ToolTip toolTip)
        {
            // This attaches hover text to the whole panel and to the preparation-time,
            // availability and vehicle-hours boxes.
            toolTip.SetToolTip(this, "Bolter properties");
            toolTip.SetToolTip(textBoxGeneralAvailability, "The amount of the scheduled time the vehicle is within the development process. The other time can be with activities not within the development process.");
            toolTip.SetToolTip(textBoxPrepareTime, "Preparation time (and demobilization)");
            toolTip.SetToolTip(textBoxVehicleHours, "Vehicle's engine hour at start of simulation. This controls which PM and availability numbers to use.");
        }

        void SetResourcePoolInfo()
        {
            // A null list and an empty list both count as no pool.
            if (ThisVehicle.ResourcePools != null && ThisVehicle.ResourcePools.Count > 0)
                labelResourceInfo.Text = "Resource pool used";
            else
                labelResourceInfo.Text = "No resource pool used";
        }

        void DrawButtonIcon(Button btn, System.Drawing.Color col)
        {
            // The 16x16 bitmap filled with the colour becomes the button image that shows the
            // vehicle colour.
            Bitmap bm = new Bitmap(16, 16);
            // A 16 by 16 image replaces the button's previous image each time the colour changes.
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bm);
            using (Brush sb = new SolidBrush(col))
            {
                g.FillRectangle(sb, 0, 0, 15, 15);
            }
            btn.Image = bm;
            // Refresh repaints the button at once so the new colour shows before the next paint
            // cycle.
            btn.Refresh();
        }

        /// <summary>
        /// This returns true only when the user confirms the dialog, and in that case col holds the
        /// new colour.
        /// </summary>
        bool ChangeColor(ref System.Drawing.Color col)
        {
            // The dialog opens on the current working colour, so cancelling leaves col unchanged.
            ColorDialog cd = new ColorDialog();
            cd.Color = col;
            if (cd.ShowDialog() == DialogResult.OK)
            {
                col = cd.Color;
                // Dirty is reported here, and buttonColor_Click reports it again after redrawing,
                // so one accepted colour can raise DirtyCallback twice.
                ControlValueChanged(null, null);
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
                // The height changes only on a real toggle, so setting the same value twice does
                // not grow or shrink the control twice.
                if (value != showAdvancedControls)
                {
                    // For example, showing the advanced panel (112 px) with pools present adds 112
                    // + 56 = 168 px, and hiding it takes the same amount off.
                    int height = panelAdvanced.Height;
                    // The resource panel is shown or hidden together with the advanced panel only
                    // when pools exist. Otherwise it stays hidden from Init.
                    if (DataStorage.Instance.ResourcePools != null)
                    {
                        height += panelResource.Height;
                        panelResource.Visible = value;
                    }
                    panelAdvanced.Visible = value;
                    if (value)
                        this.Height += height;
                    else
                        this.Height -= height;
                    // The base setter runs after the resize. The toggle check above compares
                    // against the value it stores.
                    base.ShowAdvancedControls = value;
                }
            }
        }
        #region Event handlers

        /// <summary>
        /// Every edit goes through the flag so programmatic loading stays silent.
        /// </summary>
        private void ControlValueChanged(System.Object sender, System.EventArgs e)
        {
            if (EnableDirtyFlag)
                DirtyCallback();
        }

        private void buttonEditPM_Click(System.Object sender, System.EventArgs e)
        {
            // The PM editor is reached only through this callback, which the caller supplies.
            PMCallback();
        }

        /// <summary>
        /// The activity and bolting grids raise this on both AfterEdit and CellChanged. The other
        /// three grids raise it only on CellChanged.
        /// </summary>
        private void GridValueChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (EnableDirtyFlag)
                DirtyCallback();
        }

        private void buttonEditTimeAffection_Click(object sender, EventArgs e)
        {
            // The form receives the vehicle object itself. This handler only reports dirty and
            // copies nothing back.
            TimeAffectionForm frm = new TimeAffectionForm(ThisVehicle);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (frm.Dirty)
                    DirtyCallback();
            }
        }

        private void buttonResourcePools_Click(object sender, EventArgs e)
        {
            // The pools are written to the vehicle as soon as the form returns with changes, not
            // in SaveData, and the info label is refreshed right after.
            ResourcePoolsForm frm = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, ThisVehicle.ResourcePools);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (frm.Dirty)
                {
                    ThisVehicle.ResourcePools = frm.ConfiguredList;
                    DirtyCallback();
                    SetResourcePoolInfo();
                }
            }
        }

        /// <summary>
        /// The designer starts the checkbox unchecked and the picker disabled, so LoadData setting
        /// Checked brings them into step.
        /// </summary>
        private void checkBoxUseStartDate_CheckedChanged(object sender, EventArgs e)
        {
            // The date picker and its label are enabled only while the checkbox is ticked. The
            // stored date is saved either way.
            this.labelStartDate.Enabled = this.dateTimePickerStartDate.Enabled = checkBoxUseStartDate.Checked;
            if (EnableDirtyFlag)
                DirtyCallback();
        }

        private void checkBoxUseEndDate_CheckedChanged(object sender, EventArgs e)
        {
            // The end-date controls follow the same enable rule as the start-date controls.
            this.labelEndDate.Enabled = this.dateTimePickerEndDate.Enabled = checkBoxUseEndDate.Checked;
            if (EnableDirtyFlag)
                DirtyCallback();
        }

        private void dateTimePickerStartDate_ValueChanged(object sender, EventArgs e)
        {
            // This keeps start no later than end by pulling the end date forward. Setting the end
            // picker fires its own handler, which then finds the dates in order and changes
            // nothing.
            if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
                dateTimePickerEndDate.Value = dateTimePickerStartDate.Value;
            if (EnableDirtyFlag)
                DirtyCallback();
        }

        private void dateTimePickerEndDate_ValueChanged(object sender, EventArgs e)
        {
            // This keeps start no later than end by pulling the start date back to the end date.
            if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
                dateTimePickerStartDate.Value = dateTimePickerEndDate.Value;
            if (EnableDirtyFlag)
                DirtyCallback();
        }

        private void buttonEditTimePerformance_Click(object sender, EventArgs e)
        {
            // The form edits this list in place. A newly made list reaches the vehicle only if the
            // form reports changes.
            ChangeList cl = ThisVehicle.TimePerformance;
            if (cl == null)
                cl = new ChangeList();
            // The form gets DirtyCallback directly, so it can report changes while it is open,
            // regardless of EnableDirtyFlag.
            TimePerformanceForm frm = new TimePerformanceForm(cl, TimePerformanceForm.DataTypeEnum.SingleIntegers, new DirtyDelegate(DirtyCallback));
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (frm.Dirty)
                {
                    // When the vehicle already had a list, this assigns the same list back. A new
                    // list is stored only through this line.
                    ThisVehicle.TimePerformance = cl;
                    SetTimePerformance();
                }
            }
        }

        private void buttonGeneralAvailability_Click(object sender, EventArgs e)
        {
            // The form edits this changer in place. A new one is stored only when the form reports
            // changes.
            GeneralAvailabilityChanger gac = ThisVehicle.AdvancedGeneralAvailability;
            if (gac == null)
                gac = new GeneralAvailabilityChanger();
            // The availability form gets the changer and DirtyCallback, following the same pattern
            // as the time-performance editor.
            GeneralAvailabilityForm frm = new GeneralAvailabilityForm(gac, new DirtyDelegate(DirtyCallback));
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (frm.Dirty)
                {
                    // This stores the changer, which may be a new one, and then recolours the
                    // button to reflect it.
                    ThisVehicle.AdvancedGeneralAvailability = gac;
                    SetGeneralAvailability();
                }
            }
        }

        private void buttonColor_Click(object sender, EventArgs e)
        {
            // VehicleColor is passed by reference, so an accepted dialog writes straight into the
            // field that SaveData later copies.
            if (ChangeColor(ref VehicleColor))
            {
                DrawButtonIcon((Button)sender, VehicleColor);
                ControlValueChanged(sender, e);
            }
        }

        private void radioButtonUseAmountPerTurn_CheckedChanged(object sender, EventArgs e)
        {
            // Only the field for the chosen per-turn mode is enabled.
            labelMaxAmountPerTurn.Enabled = textBoxAmountPerTurn.Enabled = radioButtonUseAmountPerTurn.Checked;
            ControlValueChanged(sender, e);
        }

        private void radioButtonUseLengthPerTurn_CheckedChanged(object sender, EventArgs e)
        {
            labelLengthPerTurn.Enabled = textBoxLengthPerTurn.Enabled = radioButtonUseLengthPerTurn.Checked;
            ControlValueChanged(sender, e);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallContinuousMinerVehicle));
            this.textBoxPrepareTime = new C1.Win.C1Input.C1NumericEdit();
            this.labelPrepareTime = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.textBoxAmountPerTurn = new C1.Win.C1Input.C1NumericEdit();
            this.labelMaxAmountPerTurn = new System.Windows.Forms.Label();
            this.radioButtonUseLengthPerTurn = new System.Windows.Forms.RadioButton();
            this.radioButtonUseAmountPerTurn = new System.Windows.Forms.RadioButton();
            this.textBoxLengthPerTurn = new C1.Win.C1Input.C1NumericEdit();
            this.labelLengthPerTurn = new System.Windows.Forms.Label();
            this.buttonColor = new System.Windows.Forms.Button();
            this.panelCapabilities = new System.Windows.Forms.Panel();
            this.allowedActivitiesControl1 = new SimDataStorage.Controls.AllowedActivitiesControl();
            this.labelAllowedActivity = new System.Windows.Forms.Label();
            this.panelActivityTimes1 = new System.Windows.Forms.Panel();
            this.labelActivityTimes = new System.Windows.Forms.Label();
            this.netFlexGridActivityTimes = new NETFlexGrid.NETFlexGrid();
            this.panelActivityTimes2 = new System.Windows.Forms.Panel();
            this.labelBoltingTimesCaption = new System.Windows.Forms.Label();
            this.netFlexGridBoltingTimes = new NETFlexGrid.NETFlexGrid();
            this.panelAdvanced = new System.Windows.Forms.Panel();
            this.buttonGeneralAvailability = new System.Windows.Forms.Button();
            this.textBoxGeneralAvailability = new C1.Win.C1Input.C1NumericEdit();
            this.labelGeneralVehicleAvailability = new System.Windows.Forms.Label();
            this.buttonEditTimeAffection = new System.Windows.Forms.Button();
            this.labelImpact = new System.Windows.Forms.Label();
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
            this.panelWiringActivityTimes = new System.Windows.Forms.Panel();
            this.labelWiringActivityTimesCaption = new System.Windows.Forms.Label();
            this.netFlexGridWiringActivityTimes = new NETFlexGrid.NETFlexGrid();
            this.panelLoadActivitySpeed = new System.Windows.Forms.Panel();
            this.labelLoadActivitySpeed = new System.Windows.Forms.Label();
            this.netFlexGridLoadActivitySpeed = new NETFlexGrid.NETFlexGrid();
            this.panelShotcreteActivityTimes = new System.Windows.Forms.Panel();
            this.labelShotcreting = new System.Windows.Forms.Label();
            this.netFlexGridShotcreteActivityTimes = new NETFlexGrid.NETFlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAmountPerTurn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLengthPerTurn)).BeginInit();
            this.panelCapabilities.SuspendLayout();
            this.panelActivityTimes1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            this.panelActivityTimes2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridBoltingTimes)).BeginInit();
            this.panelAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).BeginInit();
            this.panelResource.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelTimePerformance.SuspendLayout();
            this.panelWiringActivityTimes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridWiringActivityTimes)).BeginInit();
            this.panelLoadActivitySpeed.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridLoadActivitySpeed)).BeginInit();
            this.panelShotcreteActivityTimes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridShotcreteActivityTimes)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxPrepareTime
            // 
            this.textBoxPrepareTime.Location = new System.Drawing.Point(120, 95);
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
            this.textBoxPrepareTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Down;
            this.textBoxPrepareTime.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelPrepareTime
            // 
            this.labelPrepareTime.Location = new System.Drawing.Point(-1, 98);
            this.labelPrepareTime.Name = "labelPrepareTime";
            this.labelPrepareTime.Size = new System.Drawing.Size(128, 16);
            this.labelPrepareTime.TabIndex = 0;
            this.labelPrepareTime.Text = "Preparation time(min):";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.textBoxAmountPerTurn);
            this.panelTop.Controls.Add(this.labelMaxAmountPerTurn);
            this.panelTop.Controls.Add(this.radioButtonUseLengthPerTurn);
            this.panelTop.Controls.Add(this.radioButtonUseAmountPerTurn);
            this.panelTop.Controls.Add(this.textBoxLengthPerTurn);
            this.panelTop.Controls.Add(this.labelLengthPerTurn);
            this.panelTop.Controls.Add(this.buttonColor);
            this.panelTop.Controls.Add(this.textBoxPrepareTime);
            this.panelTop.Controls.Add(this.labelPrepareTime);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(232, 121);
            this.panelTop.TabIndex = 4;
            // 
            // textBoxAmountPerTurn
            // 
            this.textBoxAmountPerTurn.Location = new System.Drawing.Point(131, 24);
            this.textBoxAmountPerTurn.Name = "textBoxAmountPerTurn";
            this.textBoxAmountPerTurn.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxAmountPerTurn.Size = new System.Drawing.Size(73, 20);
            this.textBoxAmountPerTurn.TabIndex = 50;
            this.textBoxAmountPerTurn.Tag = null;
            this.textBoxAmountPerTurn.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Down;
            this.textBoxAmountPerTurn.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelMaxAmountPerTurn
            // 
            this.labelMaxAmountPerTurn.Location = new System.Drawing.Point(19, 27);
            this.labelMaxAmountPerTurn.Name = "labelMaxAmountPerTurn";
            this.labelMaxAmountPerTurn.Size = new System.Drawing.Size(136, 16);
            this.labelMaxAmountPerTurn.TabIndex = 49;
            this.labelMaxAmountPerTurn.Text = "Amount per turn (kg):";
            // 
            // radioButtonUseLengthPerTurn
            // 
            this.radioButtonUseLengthPerTurn.AutoSize = true;
            this.radioButtonUseLengthPerTurn.Location = new System.Drawing.Point(3, 46);
            this.radioButtonUseLengthPerTurn.Name = "radioButtonUseLengthPerTurn";
            this.radioButtonUseLengthPerTurn.Size = new System.Drawing.Size(137, 17);
            this.radioButtonUseLengthPerTurn.TabIndex = 48;
            this.radioButtonUseLengthPerTurn.Text = "Use max length per turn";
            this.radioButtonUseLengthPerTurn.UseVisualStyleBackColor = true;
            this.radioButtonUseLengthPerTurn.CheckedChanged += new System.EventHandler(this.radioButtonUseLengthPerTurn_CheckedChanged);
            // 
            // radioButtonUseAmountPerTurn
            // 
            this.radioButtonUseAmountPerTurn.AutoSize = true;
            this.radioButtonUseAmountPerTurn.Checked = true;
            this.radioButtonUseAmountPerTurn.Location = new System.Drawing.Point(3, 7);
            this.radioButtonUseAmountPerTurn.Name = "radioButtonUseAmountPerTurn";
            this.radioButtonUseAmountPerTurn.Size = new System.Drawing.Size(143, 17);
            this.radioButtonUseAmountPerTurn.TabIndex = 48;
            this.radioButtonUseAmountPerTurn.TabStop = true;
            this.radioButtonUseAmountPerTurn.Text = "Use max amount per turn";
            this.radioButtonUseAmountPerTurn.UseVisualStyleBackColor = true;
            this.radioButtonUseAmountPerTurn.CheckedChanged += new System.EventHandler(this.radioButtonUseAmountPerTurn_CheckedChanged);
            // 
            // textBoxLengthPerTurn
            // 
            this.textBoxLengthPerTurn.Enabled = false;
            this.textBoxLengthPerTurn.Location = new System.Drawing.Point(131, 63);
            this.textBoxLengthPerTurn.Name = "textBoxLengthPerTurn";
            this.textBoxLengthPerTurn.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxLengthPerTurn.Size = new System.Drawing.Size(73, 20);
            this.textBoxLengthPerTurn.TabIndex = 47;
            this.textBoxLengthPerTurn.Tag = null;
            this.textBoxLengthPerTurn.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Down;
            this.textBoxLengthPerTurn.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelLengthPerTurn
            // 
            this.labelLengthPerTurn.Enabled = false;
            this.labelLengthPerTurn.Location = new System.Drawing.Point(19, 66);
            this.labelLengthPerTurn.Name = "labelLengthPerTurn";
            this.labelLengthPerTurn.Size = new System.Drawing.Size(136, 16);
            this.labelLengthPerTurn.TabIndex = 46;
            this.labelLengthPerTurn.Text = "Length per turn (m):";
            // 
            // buttonColor
            // 
            this.buttonColor.Location = new System.Drawing.Point(200, 4);
            this.buttonColor.Name = "buttonColor";
            this.buttonColor.Size = new System.Drawing.Size(24, 23);
            this.buttonColor.TabIndex = 45;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // panelCapabilities
            // 
            this.panelCapabilities.Controls.Add(this.allowedActivitiesControl1);
            this.panelCapabilities.Controls.Add(this.labelAllowedActivity);
            this.panelCapabilities.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCapabilities.Location = new System.Drawing.Point(0, 121);
            this.panelCapabilities.Name = "panelCapabilities";
            this.panelCapabilities.Size = new System.Drawing.Size(232, 56);
            this.panelCapabilities.TabIndex = 10;
            // 
            // allowedActivitiesControl1
            // 
            this.allowedActivitiesControl1.Location = new System.Drawing.Point(3, 30);
            this.allowedActivitiesControl1.Name = "allowedActivitiesControl1";
            this.allowedActivitiesControl1.Size = new System.Drawing.Size(215, 21);
            this.allowedActivitiesControl1.TabIndex = 10;
            this.allowedActivitiesControl1.AllowedActivitiesChangedEvent += new SimDataStorage.Controls.AllowedActivitiesControl.AllowedActivitiesChangedDelegate(this.allowedActivitiesControl1_AllowedActivitiesChangedEvent);
            // 
            // labelAllowedActivity
            // 
            this.labelAllowedActivity.Location = new System.Drawing.Point(0, 11);
            this.labelAllowedActivity.Name = "labelAllowedActivity";
            this.labelAllowedActivity.Size = new System.Drawing.Size(136, 16);
            this.labelAllowedActivity.TabIndex = 9;
            this.labelAllowedActivity.Text = "Allowed activities:";
            // 
            // panelActivityTimes1
            // 
            this.panelActivityTimes1.Controls.Add(this.labelActivityTimes);
            this.panelActivityTimes1.Controls.Add(this.netFlexGridActivityTimes);
            this.panelActivityTimes1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelActivityTimes1.Location = new System.Drawing.Point(0, 177);
            this.panelActivityTimes1.Name = "panelActivityTimes1";
            this.panelActivityTimes1.Size = new System.Drawing.Size(232, 56);
            this.panelActivityTimes1.TabIndex = 11;
            // 
            // labelActivityTimes
            // 
            this.labelActivityTimes.Location = new System.Drawing.Point(0, 8);
            this.labelActivityTimes.Name = "labelActivityTimes";
            this.labelActivityTimes.Size = new System.Drawing.Size(232, 16);
            this.labelActivityTimes.TabIndex = 0;
            this.labelActivityTimes.Text = "Sheering activity times (min):";
            // 
            // netFlexGridActivityTimes
            // 
            this.netFlexGridActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivityTimes.AutoAdjustSize = false;
            this.netFlexGridActivityTimes.AutoClipboard = true;
            this.netFlexGridActivityTimes.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataOnlyWithHeader;
            this.netFlexGridActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.netFlexGridActivityTimes.ListenCopyEvents = true;
            this.netFlexGridActivityTimes.Location = new System.Drawing.Point(0, 24);
            this.netFlexGridActivityTimes.Name = "netFlexGridActivityTimes";
            this.netFlexGridActivityTimes.Rows.Count = 2;
            this.netFlexGridActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridActivityTimes.Size = new System.Drawing.Size(224, 24);
            this.netFlexGridActivityTimes.StyleInfo = resources.GetString("netFlexGridActivityTimes.StyleInfo");
            this.netFlexGridActivityTimes.TabIndex = 0;
            this.netFlexGridActivityTimes.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
            this.netFlexGridActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
            // 
            // panelActivityTimes2
            // 
            this.panelActivityTimes2.Controls.Add(this.labelBoltingTimesCaption);
            this.panelActivityTimes2.Controls.Add(this.netFlexGridBoltingTimes);
            this.panelActivityTimes2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelActivityTimes2.Location = new System.Drawing.Point(0, 233);
            this.panelActivityTimes2.Name = "panelActivityTimes2";
            this.panelActivityTimes2.Size = new System.Drawing.Size(232, 56);
            this.panelActivityTimes2.TabIndex = 12;
            // 
            // labelBoltingTimesCaption
            // 
            this.labelBoltingTimesCaption.Location = new System.Drawing.Point(0, 8);
            this.labelBoltingTimesCaption.Name = "labelBoltingTimesCaption";
            this.labelBoltingTimesCaption.Size = new System.Drawing.Size(216, 16);
            this.labelBoltingTimesCaption.TabIndex = 0;
            this.labelBoltingTimesCaption.Text = "Bolting activity times (min / length meter):";
            // 
            // netFlexGridBoltingTimes
            // 
            this.netFlexGridBoltingTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridBoltingTimes.AutoAdjustSize = false;
            this.netFlexGridBoltingTimes.AutoClipboard = true;
            this.netFlexGridBoltingTimes.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataOnlyWithHeader;
            this.netFlexGridBoltingTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridBoltingTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.netFlexGridBoltingTimes.ListenCopyEvents = true;
            this.netFlexGridBoltingTimes.Location = new System.Drawing.Point(0, 24);
            this.netFlexGridBoltingTimes.Name = "netFlexGridBoltingTimes";
            this.netFlexGridBoltingTimes.Rows.Count = 2;
            this.netFlexGridBoltingTimes.Rows.DefaultSize = 17;
            this.netFlexGridBoltingTimes.Size = new System.Drawing.Size(224, 24);
            this.netFlexGridBoltingTimes.StyleInfo = resources.GetString("netFlexGridBoltingTimes.StyleInfo");
            this.netFlexGridBoltingTimes.TabIndex = 0;
            this.netFlexGridBoltingTimes.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
            this.netFlexGridBoltingTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
            // 
            // panelAdvanced
            // 
            this.panelAdvanced.Controls.Add(this.buttonGeneralAvailability);
            this.panelAdvanced.Controls.Add(this.textBoxGeneralAvailability);
            this.panelAdvanced.Controls.Add(this.labelGeneralVehicleAvailability);
            this.panelAdvanced.Controls.Add(this.buttonEditTimeAffection);
            this.panelAdvanced.Controls.Add(this.labelImpact);
            this.panelAdvanced.Controls.Add(this.labelVehicleHours);
            this.panelAdvanced.Controls.Add(this.textBoxVehicleHours);
            this.panelAdvanced.Controls.Add(this.buttonEditPM);
            this.panelAdvanced.Controls.Add(this.labelPM);
            this.panelAdvanced.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAdvanced.Location = new System.Drawing.Point(0, 467);
            this.panelAdvanced.Name = "panelAdvanced";
            this.panelAdvanced.Size = new System.Drawing.Size(232, 112);
            this.panelAdvanced.TabIndex = 14;
            // 
            // buttonGeneralAvailability
            // 
            this.buttonGeneralAvailability.Location = new System.Drawing.Point(206, 87);
            this.buttonGeneralAvailability.Name = "buttonGeneralAvailability";
            this.buttonGeneralAvailability.Size = new System.Drawing.Size(23, 20);
            this.buttonGeneralAvailability.TabIndex = 9;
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
            this.textBoxGeneralAvailability.FormatType = C1.Win.C1Input.FormatTypeEnum.Custom;
            this.textBoxGeneralAvailability.Location = new System.Drawing.Point(140, 87);
            this.textBoxGeneralAvailability.Name = "textBoxGeneralAvailability";
            this.textBoxGeneralAvailability.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1, 100, true, true)});
            this.textBoxGeneralAvailability.Size = new System.Drawing.Size(64, 20);
            this.textBoxGeneralAvailability.TabIndex = 3;
            this.textBoxGeneralAvailability.Tag = null;
            this.textBoxGeneralAvailability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxGeneralAvailability.Value = 0;
            this.textBoxGeneralAvailability.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Down;
            this.textBoxGeneralAvailability.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelGeneralVehicleAvailability
            // 
            this.labelGeneralVehicleAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGeneralVehicleAvailability.Location = new System.Drawing.Point(0, 91);
            this.labelGeneralVehicleAvailability.Name = "labelGeneralVehicleAvailability";
            this.labelGeneralVehicleAvailability.Size = new System.Drawing.Size(160, 16);
            this.labelGeneralVehicleAvailability.TabIndex = 8;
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
            // labelImpact
            // 
            this.labelImpact.Location = new System.Drawing.Point(0, 35);
            this.labelImpact.Name = "labelImpact";
            this.labelImpact.Size = new System.Drawing.Size(136, 16);
            this.labelImpact.TabIndex = 5;
            this.labelImpact.Text = "Impact of machine wear:";
            // 
            // labelVehicleHours
            // 
            this.labelVehicleHours.Location = new System.Drawing.Point(0, 64);
            this.labelVehicleHours.Name = "labelVehicleHours";
            this.labelVehicleHours.Size = new System.Drawing.Size(136, 16);
            this.labelVehicleHours.TabIndex = 4;
            this.labelVehicleHours.Text = "Vehicle hours:";
            // 
            // textBoxVehicleHours
            // 
            this.textBoxVehicleHours.Location = new System.Drawing.Point(160, 61);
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
            this.textBoxVehicleHours.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Down;
            this.textBoxVehicleHours.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // buttonEditPM
            // 
            this.buttonEditPM.Location = new System.Drawing.Point(160, 5);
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
            this.panelResource.Location = new System.Drawing.Point(0, 579);
            this.panelResource.Name = "panelResource";
            this.panelResource.Size = new System.Drawing.Size(232, 56);
            this.panelResource.TabIndex = 15;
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
            this.panel1.Location = new System.Drawing.Point(0, 635);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(232, 95);
            this.panel1.TabIndex = 16;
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
            this.panelTimePerformance.Location = new System.Drawing.Point(0, 730);
            this.panelTimePerformance.Name = "panelTimePerformance";
            this.panelTimePerformance.Size = new System.Drawing.Size(232, 56);
            this.panelTimePerformance.TabIndex = 17;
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
            // panelWiringActivityTimes
            // 
            this.panelWiringActivityTimes.Controls.Add(this.labelWiringActivityTimesCaption);
            this.panelWiringActivityTimes.Controls.Add(this.netFlexGridWiringActivityTimes);
            this.panelWiringActivityTimes.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelWiringActivityTimes.Location = new System.Drawing.Point(0, 289);
            this.panelWiringActivityTimes.Name = "panelWiringActivityTimes";
            this.panelWiringActivityTimes.Size = new System.Drawing.Size(232, 56);
            this.panelWiringActivityTimes.TabIndex = 18;
            // 
            // labelWiringActivityTimesCaption
            // 
            this.labelWiringActivityTimesCaption.Location = new System.Drawing.Point(0, 8);
            this.labelWiringActivityTimesCaption.Name = "labelWiringActivityTimesCaption";
            this.labelWiringActivityTimesCaption.Size = new System.Drawing.Size(216, 16);
            this.labelWiringActivityTimesCaption.TabIndex = 0;
            this.labelWiringActivityTimesCaption.Text = "Screening activity times (min / length meter):";
            // 
            // netFlexGridWiringActivityTimes
            // 
            this.netFlexGridWiringActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridWiringActivityTimes.AutoAdjustSize = false;
            this.netFlexGridWiringActivityTimes.AutoClipboard = true;
            this.netFlexGridWiringActivityTimes.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataOnlyWithHeader;
            this.netFlexGridWiringActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridWiringActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.netFlexGridWiringActivityTimes.ListenCopyEvents = true;
            this.netFlexGridWiringActivityTimes.Location = new System.Drawing.Point(0, 24);
            this.netFlexGridWiringActivityTimes.Name = "netFlexGridWiringActivityTimes";
            this.netFlexGridWiringActivityTimes.Rows.Count = 2;
            this.netFlexGridWiringActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridWiringActivityTimes.Size = new System.Drawing.Size(224, 24);
            this.netFlexGridWiringActivityTimes.StyleInfo = resources.GetString("netFlexGridWiringActivityTimes.StyleInfo");
            this.netFlexGridWiringActivityTimes.TabIndex = 0;
            this.netFlexGridWiringActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
            // 
            // panelLoadActivitySpeed
            // 
            this.panelLoadActivitySpeed.Controls.Add(this.labelLoadActivitySpeed);
            this.panelLoadActivitySpeed.Controls.Add(this.netFlexGridLoadActivitySpeed);
            this.panelLoadActivitySpeed.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLoadActivitySpeed.Location = new System.Drawing.Point(0, 401);
            this.panelLoadActivitySpeed.Name = "panelLoadActivitySpeed";
            this.panelLoadActivitySpeed.Size = new System.Drawing.Size(232, 66);
            this.panelLoadActivitySpeed.TabIndex = 19;
            // 
            // labelLoadActivitySpeed
            // 
            this.labelLoadActivitySpeed.Location = new System.Drawing.Point(0, 8);
            this.labelLoadActivitySpeed.Name = "labelLoadActivitySpeed";
            this.labelLoadActivitySpeed.Size = new System.Drawing.Size(232, 16);
            this.labelLoadActivitySpeed.TabIndex = 0;
            this.labelLoadActivitySpeed.Text = "Load speed  (ton / hour):";
            // 
            // netFlexGridLoadActivitySpeed
            // 
            this.netFlexGridLoadActivitySpeed.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridLoadActivitySpeed.AutoAdjustSize = false;
            this.netFlexGridLoadActivitySpeed.AutoClipboard = true;
            this.netFlexGridLoadActivitySpeed.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataOnlyWithHeader;
            this.netFlexGridLoadActivitySpeed.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridLoadActivitySpeed.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.netFlexGridLoadActivitySpeed.ListenCopyEvents = true;
            this.netFlexGridLoadActivitySpeed.Location = new System.Drawing.Point(0, 24);
            this.netFlexGridLoadActivitySpeed.Name = "netFlexGridLoadActivitySpeed";
            this.netFlexGridLoadActivitySpeed.Rows.Count = 2;
            this.netFlexGridLoadActivitySpeed.Rows.DefaultSize = 17;
            this.netFlexGridLoadActivitySpeed.Size = new System.Drawing.Size(224, 38);
            this.netFlexGridLoadActivitySpeed.StyleInfo = resources.GetString("netFlexGridLoadActivitySpeed.StyleInfo");
            this.netFlexGridLoadActivitySpeed.TabIndex = 0;
            this.netFlexGridLoadActivitySpeed.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
            // 
            // panelShotcreteActivityTimes
            // 
            this.panelShotcreteActivityTimes.Controls.Add(this.labelShotcreting);
            this.panelShotcreteActivityTimes.Controls.Add(this.netFlexGridShotcreteActivityTimes);
            this.panelShotcreteActivityTimes.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelShotcreteActivityTimes.Location = new System.Drawing.Point(0, 345);
            this.panelShotcreteActivityTimes.Name = "panelShotcreteActivityTimes";
            this.panelShotcreteActivityTimes.Size = new System.Drawing.Size(232, 56);
            this.panelShotcreteActivityTimes.TabIndex = 20;
            // 
            // labelShotcreting
            // 
            this.labelShotcreting.Location = new System.Drawing.Point(0, 8);
            this.labelShotcreting.Name = "labelShotcreting";
            this.labelShotcreting.Size = new System.Drawing.Size(224, 13);
            this.labelShotcreting.TabIndex = 0;
            this.labelShotcreting.Text = "Shotcreting activity times (min / cubic meter):";
            // 
            // netFlexGridShotcreteActivityTimes
            // 
            this.netFlexGridShotcreteActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridShotcreteActivityTimes.AutoAdjustSize = false;
            this.netFlexGridShotcreteActivityTimes.AutoClipboard = true;
            this.netFlexGridShotcreteActivityTimes.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataOnlyWithHeader;
            this.netFlexGridShotcreteActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridShotcreteActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.netFlexGridShotcreteActivityTimes.ListenCopyEvents = true;
            this.netFlexGridShotcreteActivityTimes.Location = new System.Drawing.Point(0, 24);
            this.netFlexGridShotcreteActivityTimes.Name = "netFlexGridShotcreteActivityTimes";
            this.netFlexGridShotcreteActivityTimes.Rows.Count = 2;
            this.netFlexGridShotcreteActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridShotcreteActivityTimes.Size = new System.Drawing.Size(224, 24);
            this.netFlexGridShotcreteActivityTimes.StyleInfo = resources.GetString("netFlexGridShotcreteActivityTimes.StyleInfo");
            this.netFlexGridShotcreteActivityTimes.TabIndex = 0;
            this.netFlexGridShotcreteActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
            // 
            // PropertySmallContinuousMinerVehicle
            // 
            this.Controls.Add(this.panelTimePerformance);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelResource);
            this.Controls.Add(this.panelAdvanced);
            this.Controls.Add(this.panelShotcreteActivityTimes);
            this.Controls.Add(this.panelWiringActivityTimes);
            this.Controls.Add(this.panelActivityTimes2);
            this.Controls.Add(this.panelLoadActivitySpeed);
            this.Controls.Add(this.panelActivityTimes1);
            this.Controls.Add(this.panelCapabilities);
            this.Controls.Add(this.panelTop);
            this.Name = "PropertySmallContinuousMinerVehicle";
            this.Size = new System.Drawing.Size(232, 786);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAmountPerTurn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLengthPerTurn)).EndInit();
            this.panelCapabilities.ResumeLayout(false);
            this.panelActivityTimes1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
            this.panelActivityTimes2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridBoltingTimes)).EndInit();
            this.panelAdvanced.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).EndInit();
            this.panelResource.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelTimePerformance.ResumeLayout(false);
            this.panelWiringActivityTimes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridWiringActivityTimes)).EndInit();
            this.panelLoadActivitySpeed.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridLoadActivitySpeed)).EndInit();
            this.panelShotcreteActivityTimes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridShotcreteActivityTimes)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void SetTimePerformance()
        {
            // The editor button turns green only when a list exists, is enabled and has at least
            // one entry.
            if (ThisVehicle.TimePerformance != null && ThisVehicle.TimePerformance.Enable && ThisVehicle.TimePerformance.Count > 0)
            {
                // The label and the button colour change together, so the button shows at a glance
                // whether a list is active.
                labelPerformanceInfo.Text = "Time performance configured";
                buttonEditTimePerformance.BackColor = System.Drawing.Color.LightGreen;
            }
            else
            {
                labelPerformanceInfo.Text = "No time performance";
                // This returns the button to the system control colour, so a list that is disabled
                // or emptied looks the same as having none.
                buttonEditTimePerformance.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
            }
        }

        private void SetGeneralAvailability()
        {
            // The same rule applies here: the button turns green only when the changer exists, is
            // enabled and has entries.
            if (ThisVehicle.AdvancedGeneralAvailability != null && ThisVehicle.AdvancedGeneralAvailability.Enable && ThisVehicle.AdvancedGeneralAvailability.Count > 0)
            {
                buttonGeneralAvailability.BackColor = System.Drawing.Color.LightGreen;
            }
            else
            {
                // This branch also covers a changer that exists but is disabled or has no entries.
                buttonGeneralAvailability.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
            }
        }

        /// <summary>
        /// This shows each activity panel only when its activity is allowed. A null list counts
        /// every possible activity as allowed.
        /// </summary>
        private void allowedActivitiesControl1_AllowedActivitiesChangedEvent(List<SyvoLia.Baseclasses.ActivityTypeEnum> allowedActivities)
        {
            // This is recomputed for each possible activity, so its starting value never matters.
            bool visible = true;
            
            // Only activities in PossibleActivities are visited. A panel whose activity is not in
            // that array keeps whatever visibility it has.
            for (int i = 0; i < ThisVehicle.PossibleActivities.Length; i++)
            {
                // For example, with allowed = [Load] and possible = [Load, Drilling], Load stays
                // visible and Drilling's panel is hidden.
                if (allowedActivities == null || allowedActivities.Contains(ThisVehicle.PossibleActivities[i]))
                {
                    visible = true;
                }
                else
                {
                    visible = false;
                }
                SyvoLia.Baseclasses.ActivityTypeEnum a = ThisVehicle.PossibleActivities[i];
                // Activity types without a case below are skipped and change no panel.
                switch (a)
                {
                    // Load controls the load-speed panel. Starting from the designer's visible
                    // state, disallowing Load takes 66 px off Height, and allowing it again adds
                    // the 66 px back.
                    case SyvoLia.Baseclasses.ActivityTypeEnum.Load:
                        // The control height changes only when visibility actually flips, so
                        // calling this again with the same list leaves the height unchanged.
                        if (!panelLoadActivitySpeed.Visible && visible != false)
                            this.Height += panelLoadActivitySpeed.Height;
                        else if (panelLoadActivitySpeed.Visible && !visible)
                            this.Height -= panelLoadActivitySpeed.Height;
                        panelLoadActivitySpeed.Visible = visible;
                        break;
                    // The Drill activity maps to the first activity-times grid.
                    case SyvoLia.Baseclasses.ActivityTypeEnum.Drilling:
                        // The panel height used here already includes the growth from LoadData, so
                        // hiding it removes the full resized height.
                        if (!panelActivityTimes1.Visible && visible != false)
                            this.Height += panelActivityTimes1.Height;
                        else if (panelActivityTimes1.Visible && !visible)
                            this.Height -= panelActivityTimes1.Height;
                        panelActivityTimes1.Visible = visible;
                        break;
                    // The Blast activity maps to the bolting-times panel.
                    case SyvoLia.Baseclasses.ActivityTypeEnum.Blasting:
                        if (!panelActivityTimes2.Visible && visible != false)
                            this.Height += panelActivityTimes2.Height;
                        else if (panelActivityTimes2.Visible && !visible)
                            this.Height -= panelActivityTimes2.Height;
                        panelActivityTimes2.Visible = visible;
                        break;
                    // Wire controls the screening grid's panel, which was filled from the
                    // vehicle's mesh times.
                    case SyvoLia.Baseclasses.ActivityTypeEnum.Wire:
                        if (!panelWiringActivityTimes.Visible && visible != false)
                            this.Height += panelWiringActivityTimes.Height;
                        else if (panelWiringActivityTimes.Visible && !visible)
                            this.Height -= panelWiringActivityTimes.Height;
                        panelWiringActivityTimes.Visible = visible;
                        break;
                    // Shotcreting controls the shotcrete panel, with the same height bookkeeping
                    // as the other cases.
                    case SyvoLia.Baseclasses.ActivityTypeEnum.Shotcreting:
                        if (!panelShotcreteActivityTimes.Visible && visible != false)
                            this.Height += panelShotcreteActivityTimes.Height;
                        else if (panelShotcreteActivityTimes.Visible && !visible)
                            this.Height -= panelShotcreteActivityTimes.Height;
                        panelShotcreteActivityTimes.Visible = visible;
                        break;
                }
            }
        }
    }
}
