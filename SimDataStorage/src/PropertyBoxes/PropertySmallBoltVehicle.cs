/*
 * Provides a WinForms property panel that edits a single bolt vehicle. The constructor fills the
 * controls from the vehicle, and SaveData writes the edited values back after checking the three
 * activity-time grids. Every edit reports through the caller's dirty callback, which stays silent
 * while EnableDirtyFlag is off during loading. Each grid grows to fit its rows, and the box grows
 * with it: Init records OriginalHeight, LoadData adds each grid's growth, and the capability
 * handler sets Height from OriginalHeight minus the panels it hides. The allowed-activity combo
 * rebuilds the capability combo through FillFeaturesList, and the chosen capability decides which
 * time panels are visible. Buttons open dialogs for wear, resource pools, time performance,
 * general availability and work rules, while the PM button hands off to the caller's callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Resources;

using SyvoLia;
using SyvoLia.Baseclasses;
using MineSimulator.Dialog_boxes;
using C1.Win.C1Input;
using C1.Win.C1Command;
using static SyvoLia.Baseclasses.Activity;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Summary description for PropertySmallBoltVehicle.
    /// </summary>
    public class PropertySmallBoltVehicle : PropertyBox
    {
        /// <summary>
        /// Supplied by the caller and invoked with no arguments when the PM edit button is clicked.
        /// This box shows no PM dialog of its own and does not mark itself dirty for it.
        /// </summary>
        GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
        /// <summary>
        /// Caller's callback that marks the edited model as modified. Dialog handlers call it
        /// directly, while control handlers call it only when EnableDirtyFlag is on. It is invoked
        /// without a null check, so it must be supplied.
        /// </summary>
        DirtyDelegate DirtyCallback;
        /// <summary>
        /// Flag that tell whether the dirty flag should be enabled
        /// </summary>
        private bool EnableDirtyFlag = true;
        /// <summary>
        /// The vehicle being edited. SaveData and most dialog handlers write into this object in
        /// place, so changes made through a confirmed dialog reach the vehicle before SaveData
        /// runs.
        /// </summary>
        private GraphicBoltVehicle ThisVehicle;
		private System.Windows.Forms.Button buttonEditTimeAffection;
		private System.Windows.Forms.Label labelImpact;
		private System.Windows.Forms.Label labelVehicleHours;
		private C1.Win.C1Input.C1NumericEdit textBoxVehicleHours;
		private C1.Win.C1Input.C1NumericEdit textBoxGeneralAvailability;
		private System.Windows.Forms.Label labelGeneralVehicleAvailability;
		private System.Windows.Forms.Panel panelResource;
		private System.Windows.Forms.Label labelResourcePool;
        private System.Windows.Forms.Label labelResourceInfo;
		private System.Windows.Forms.Button buttonResourcePools;
		private System.Windows.Forms.Panel panelAdvanced;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelStartDate;
		private System.Windows.Forms.CheckBox checkBoxUseStartDate;
		private System.Windows.Forms.DateTimePicker dateTimePickerEndDate;
		private System.Windows.Forms.Label labelEndDate;
		private System.Windows.Forms.CheckBox checkBoxUseEndDate;
		private System.Windows.Forms.DateTimePicker dateTimePickerStartDate;
		private System.Windows.Forms.Panel panelTimePerformance;
		private System.Windows.Forms.Label labelPerformanceInfo;
		private System.Windows.Forms.Button buttonEditTimePerformance;
		private System.Windows.Forms.Label labelTimePerformanceCaption;
		private System.Windows.Forms.Button buttonGeneralAvailability;
		private System.Windows.Forms.Panel panelWiringActivityTimes;
		private System.Windows.Forms.Label labelWiringActivityTimesCaption;
		private NETFlexGrid.NETFlexGrid netFlexGridWiringActivityTimes;

        /// <summary>
        /// Box height with every time panel shown. It starts as the designer height and grows by
        /// each grid's row growth in LoadData. It is the base from which the capability handler
        /// computes Height.
        /// </summary>
        private int OriginalHeight;
        private System.Windows.Forms.Button buttonColor;

		private System.Windows.Forms.Panel panelWorkRules;
		private System.Windows.Forms.Label labelWorkRulesInfo;
		private System.Windows.Forms.Button buttonEditWorkRules;
		private System.Windows.Forms.Label labelWorkRules;
        /// <summary>
        /// Working copy of the vehicle color. The color button edits this field, and the vehicle
        /// receives it only in SaveData.
        /// </summary>
        private Color VehicleColor;
        private C1.Win.C1Input.C1NumericEdit textBoxPrepareTime;
        private System.Windows.Forms.Label labelPrepareTime;
        private Panel panelTop;
        private ComboBox comboBoxCapabilities;
        private Label labelCapabilities;
        private Panel panelCapabilities;
        private Panel panelActivityTimes1;
        private Label labelActivityTimes;
        private NETFlexGrid.NETFlexGrid netFlexGridActivityTimes;
        private Panel panelActivityTimes2;
        private Label labelBoltingTimesCaption;
        private NETFlexGrid.NETFlexGrid netFlexGridBoltingTimes;
        private Button buttonEditPM;
        private Label labelPM;
        private ComboBox comboBoxAllowedActivity;
        private Label labelAllowedActivity;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Builds the designer controls, adapts the layout, then loads veh into the controls. If
        /// the vehicle has no bolting times, loading stops early and the box keeps most of its
        /// designer values.
        /// </summary>
        public PropertySmallBoltVehicle(GraphicBoltVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
        {
            ///
            /// Required for Windows Form Designer support
            ///
            InitializeComponent();

            /// Set dirty flag callback function
            this.DirtyCallback = dirtyCallback;

            /// Set show PM properties callback function
            this.PMCallback = pmCallback;

            // Init must run before LoadData. LoadData adds the grid growth on top of the
            // OriginalHeight recorded here.
            Init();

            /// Set current vehicle
            ThisVehicle = veh;
            // ThisVehicle is set before loading because LoadData and its helpers read it directly.
            LoadData(veh);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on an explicit dispose, and the call then
			// passes on to the base class either way.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void Init()
        {
            // The height is captured before the resource panel is removed, so OriginalHeight still
            // counts that panel.
            OriginalHeight = this.Height;
            // ShowAdvancedControls tests the same condition, so it never adds this hidden panel's
            // height back when advanced controls are toggled.
            if (DataStorage.Instance.ResourcePools == null)
            {
                /// Hide the resource control box
                this.panelResource.Visible = false;
                /// Make the property box smaller
                this.Height -= this.panelResource.Height;
            }            
            // The captions take the small distance unit from the settings, so the per-length times
            // read in the user's unit.
            labelActivityTimes.Text = String.Format(DataStorageResource.Label_BoltDrillingActivityTimes_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
            labelBoltingTimesCaption.Text = String.Format(DataStorageResource.Label_BoltingActivityTimes_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
            labelWiringActivityTimesCaption.Text = String.Format(DataStorageResource.Label_ScreeningActivityTimes_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);

            // The work rules panel is shown only when this setting is on.
            if (!DataStorage.Instance.TESTNEWSHIFT)
            {
                // Only visibility changes here, and Height is left as it was.
                this.panelWorkRules.Visible = false;
            }
        }

        #region Public interface

        /// <summary>
        /// Colect save information. Control data is NOT deleted
        /// </summary>
        /// <param name="error">A error string describing the error</param>
        /// <returns>true if saving is ok</returns>
        public override bool SaveData(out string error)
        {
            // Starting from an empty string lets the check below treat any appended text as a
            // failure.
            error = "";

            // If no data has been loaded, nothing is written and the save counts as successful.
            if (DataLoaded)
            {
                /// Verify input data
                string msg;
                
                // All three tables are checked before anything is written. A failed check leaves the
                // vehicle unchanged, and all messages are returned together, one per line.
                if (!DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes, true, out msg))
                {
                    error += msg + "\n";
                }
                if (!DataStorage.Instance.VerifyActivityTable(netFlexGridBoltingTimes, true, out msg))
                {
                    error += msg + "\n";
                }
                if (!DataStorage.Instance.VerifyActivityTable(netFlexGridWiringActivityTimes, true, out msg))
                {
                    error += msg + "\n";
                }

                // Any verification message aborts the save.
                if (error != "")
                {
                    return false;
                }

                /// Set vehicle color
                ThisVehicle.VehicleColor = this.VehicleColor;

                /// Set startup time
                ThisVehicle.MobilizationTimes[0] = Convert.ToInt32(this.textBoxPrepareTime.Value) * 60;

                /// Save activity times
                DataStorage.Instance.SaveActivityTable(
                    netFlexGridActivityTimes, 
                    ActivityTimeTypeEnum.AbsoluteTime,
                    60.0f, null);
                // These tables are saved with the same AbsoluteTime type and 60.0f argument that
                // LoadData used to build them, so the grids are read back the same way they were
                // filled. The preparation time just above follows the same pairing: minutes are
                // multiplied by 60 here, and LoadData divides by 60 with integer division, so 5
                // minutes are stored as 300 and a stored 330 loads as 5.
                DataStorage.Instance.SaveActivityTable(
                    netFlexGridBoltingTimes,
                    ActivityTimeTypeEnum.AbsoluteTime,
                    60.0f, null);
                DataStorage.Instance.SaveActivityTable(
                    netFlexGridWiringActivityTimes,
                    ActivityTimeTypeEnum.AbsoluteTime,
                    60.0f, null);

                /// Set activity types
                FeatureInfo currFeature = (FeatureInfo)comboBoxCapabilities.Items[comboBoxCapabilities.SelectedIndex];
                // FillFeaturesList ends with an entry selected, and this cast relies on that
                // index.
                ThisVehicle.ActivityFeatures = currFeature.FeatureType;
                // Only the ActivityType of the chosen item is written. Its display name is used
                // for the combo text alone.
                ActivityTypeInfo act = (ActivityTypeInfo)comboBoxAllowedActivity.Items[comboBoxAllowedActivity.SelectedIndex];
                // "Activity" is stored as null, meaning no restriction. Any other choice is stored
                // as a single-entry list.
                if (act.ActivityType == ActivityTypeEnum.Activity)
                {
                    ThisVehicle.AllowedActivities = null;
                }
                else
                {
                    List<ActivityTypeEnum> actTypeList = new List<ActivityTypeEnum>();
                    actTypeList.Add(act.ActivityType);
                    ThisVehicle.AllowedActivities = actTypeList;
                }

                /// Advanced data
                ThisVehicle.VehicleHours = Convert.ToInt32(textBoxVehicleHours.Value);
                // Convert.ToInt32 rounds to the nearest integer, sending halves to the even
                // neighbour, so 72.5 is stored as 72 and 73.5 as 74. The availability editor
                // limits its value to 1 through 100.
                ThisVehicle.GeneralAvailability = Convert.ToInt32(textBoxGeneralAvailability.Value);
                // Each flag is saved separately from its date, so a date is kept even while its
                // checkbox is off.
                ThisVehicle.UseStartDate = checkBoxUseStartDate.Checked;
                ThisVehicle.StartDate = dateTimePickerStartDate.Value;
                ThisVehicle.UseEndDate = checkBoxUseEndDate.Checked;
                // The picker shows the last day included, but the vehicle stores the first day
                // excluded. A picker date of the 10th is stored as the 11th. LoadData undoes this
                // by subtracting one day, so the two must stay paired.
                ThisVehicle.EndDate = dateTimePickerEndDate.Value.AddDays(1);

                /// Clear the modified and not saved flag (used to force newly configured vehicles to be sent using update)
                ThisVehicle.ModifiedNotSaved = false;
            }

            // This line is reached both after a full save and when nothing was loaded.
            return true;
        }

        /// <summary>
        /// Load the data
        /// </summary>
        private void LoadData(GraphicBoltVehicle veh)
        {
            // The early return for missing bolting times clears this again, which makes a later
            // SaveData write nothing.
            DataLoaded = true;
            // Filling the controls fires their change events. This keeps those events from marking
            // the vehicle dirty while it loads, and the flag is turned back on at the end.
            EnableDirtyFlag = false;

            // The field copy is what the color button later edits. The icon is drawn from the
            // vehicle's value, which is the same color at this point.
            VehicleColor = veh.VehicleColor;
            DrawButtonIcon(buttonColor, veh.VehicleColor);
            
            // Holds the grid's designer height (24) before the table is built. The same variable
            // is reused below for the growth.
            int dy = this.netFlexGridActivityTimes.Height;
            // The row count read just below comes from this call, which builds the rows from
            // veh.ActivityTimes.
            DataStorage.Instance.CreateActivityTimeTable(
                netFlexGridActivityTimes,
                veh.ActivityTimes,
                ActivityTimeTypeEnum.AbsoluteTime, true, 60.0f, false, null);
            // dy is the height the grid gains once its rows are built. With 5 rows of 17 px it is
            // 5 * 17 - 24 = 61. The panel, the box and OriginalHeight all grow by this amount.
            dy = this.netFlexGridActivityTimes.Rows[0].HeightDisplay * this.netFlexGridActivityTimes.Rows.Count - dy;
            // The extra 4 px leaves room for the grid border so the last row is not clipped.
            this.netFlexGridActivityTimes.SetMaximumSize(new Size(netFlexGridActivityTimes.Width + 4, netFlexGridActivityTimes.Height + dy + 4));
            this.panelActivityTimes1.Height += dy;
            this.Height += dy;
            // OriginalHeight must include every time table at full height. The capability handler
            // subtracts hidden panels from it rather than from the current Height.
            OriginalHeight += dy;
            this.netFlexGridActivityTimes.OnRowColChanged();

            // If this check fails, only the first grid has been built and sized. Both flags are
            // restored so that later edits report normally but SaveData writes nothing.
            if (veh.BoltActivityTimes == null)
            {
                MessageBox.Show("Bolt activity times is null!. Update the program!");
                DataLoaded = false;
                EnableDirtyFlag = true;
                return;
            }
            /// Bolting times
            dy = this.netFlexGridBoltingTimes.Height;
            // The bolting grid goes through the same measure, build, resize and grow steps as the
            // first grid, and its growth adds to its own panel.
            DataStorage.Instance.CreateActivityTimeTable(
                netFlexGridBoltingTimes,
                veh.BoltActivityTimes,
                ActivityTimeTypeEnum.AbsoluteTime, true, 60.0f, false, null);
            dy = this.netFlexGridBoltingTimes.Rows[0].HeightDisplay * this.netFlexGridBoltingTimes.Rows.Count - dy;
            this.netFlexGridBoltingTimes.SetMaximumSize(new Size(netFlexGridBoltingTimes.Width + 4, netFlexGridBoltingTimes.Height + dy + 4));
            this.panelActivityTimes2.Height += dy;
            this.Height += dy;
            OriginalHeight += dy;
            this.netFlexGridBoltingTimes.OnRowColChanged();

            /// Wiring times
            dy = this.netFlexGridWiringActivityTimes.Height;
            // The screening grid follows the same steps. Its growth is also added to
            // OriginalHeight, so all three grids count toward the full height.
            DataStorage.Instance.CreateActivityTimeTable(
                netFlexGridWiringActivityTimes,
                veh.WiringActivityTimes,
                ActivityTimeTypeEnum.AbsoluteTime, true, 60.0f, false, null);
            dy = this.netFlexGridWiringActivityTimes.Rows[0].HeightDisplay * this.netFlexGridWiringActivityTimes.Rows.Count - dy;
            this.netFlexGridWiringActivityTimes.SetMaximumSize(new Size(netFlexGridWiringActivityTimes.Width + 4, netFlexGridBoltingTimes.Height + dy + 4));
            this.panelWiringActivityTimes.Height += dy;
            this.Height += dy;
            OriginalHeight += dy;
            this.netFlexGridWiringActivityTimes.OnRowColChanged();

            /// Preparation times (in minutes)
            textBoxPrepareTime.Value = veh.MobilizationTimes[0] / 60;

            /// Allowed activity. There is always an allowed activity of "Activity"
            String name = String.Format("Activity_{0}_Name", ActivityTypeEnum.Activity);
            // The caption is looked up in the language resources under a key built from the enum
            // name.
            name = DataStorage.LanguageResource.GetString(name);
            // "Activity" is always item 0 and stands for "any activity". A null AllowedActivities
            // selects it, and SaveData turns it back into null, so the two sides round-trip.
            this.comboBoxAllowedActivity.Items.Add(new ActivityTypeInfo(ActivityTypeEnum.Activity, Guid.Empty, name));
            if (veh.AllowedActivities == null)
            {
                // Setting SelectedIndex raises the allowed-activity change event. That fills the
                // capabilities list, which in turn picks which time panels are shown.
                this.comboBoxAllowedActivity.SelectedIndex = 0;
            }
            // Items follow the fixed item 0 in PossibleActivities order, so combo index i + 1
            // holds PossibleActivities[i].
            for (int i = 0; i < veh.PossibleActivities.Length; i++)
            {
                name = String.Format("Activity_{0}_Name", veh.PossibleActivities[i]);
                name = DataStorage.LanguageResource.GetString(name);
                /// Second argument in constructor is not used for this
                this.comboBoxAllowedActivity.Items.Add(new ActivityTypeInfo(veh.PossibleActivities[i], Guid.Empty, name));
                // Only the first entry of AllowedActivities is matched. A list that holds a type
                // absent from PossibleActivities leaves "Activity" selected only if the list was
                // null. Otherwise nothing is selected here.
                if (veh.AllowedActivities != null && veh.AllowedActivities[0] == veh.PossibleActivities[i])
                {
                    /// There is only 1 allowed activity, but use as i it was allowed activity
                    this.comboBoxAllowedActivity.SelectedIndex = this.comboBoxAllowedActivity.Items.Count - 1;
                }
            }

            /// Advanced data
            textBoxVehicleHours.Value = veh.VehicleHours;
            textBoxGeneralAvailability.Value = veh.GeneralAvailability;

            // Each helper refreshes a label or button color from the vehicle's current objects.
            // The matching dialog handlers call them again after a confirmed edit.
            SetResourcePoolInfo();
            SetTimePerformance();
            SetGeneralAvailability();

            /// Developnemt time
            this.checkBoxUseStartDate.Checked = ThisVehicle.UseStartDate;
            // The checkboxes are set before the pickers so that their handlers enable the pickers
            // first. The picker handlers then keep start no later than end, and because end is set
            // last it wins. A stored start of the 20th with a stored end of the 15th shows end as
            // the 14th and pulls start back to the 14th.
            this.dateTimePickerStartDate.Value = ThisVehicle.StartDate;
            this.checkBoxUseEndDate.Checked = ThisVehicle.UseEndDate;
            // This is the inverse of the one-day shift in SaveData. A stored end date of the 11th
            // shows as the 10th in the picker.
            this.dateTimePickerEndDate.Value = ThisVehicle.EndDate.AddDays(-1);

            // The work rules label is refreshed even when Init has hidden the panel.
            CheckWorkRules();

            EnableDirtyFlag = true;
        }

        /// <summary>
        /// This function is used to update the features list
        /// </summary>
        /// <param name="actType">The selected allowed activity</param>
        private void FillFeaturesList(ActivityTypeEnum actType)
        {
            /// Fill feature list but uses previous list
            ActivityFeaturesEnum[] featureList = null;
            // Each allowed activity offers its own subset of capabilities. Any other activity type
            // throws, so PossibleActivities must hold only these three types.
            switch (actType)
            {
                case ActivityTypeEnum.ActivityBoltDrilling:
                    featureList = new ActivityFeaturesEnum[3] {
                        ActivityFeaturesEnum.DrillBoltWiring,
                        ActivityFeaturesEnum.DrillBolt,
                        ActivityFeaturesEnum.Wiring};
                    break;

                case ActivityTypeEnum.Activity:
                    // With no restriction, all four capabilities are offered. Bolting is offered
                    // only here and for ActivityBoltWiring.
                    featureList = new ActivityFeaturesEnum[4] {
                        ActivityFeaturesEnum.DrillBoltWiring, 
                        ActivityFeaturesEnum.DrillBolt,
                        ActivityFeaturesEnum.Wiring, 
                        ActivityFeaturesEnum.Bolting };
                    break;

                case ActivityTypeEnum.ActivityBoltWiring:
                    featureList = new ActivityFeaturesEnum[2] { ActivityFeaturesEnum.DrillBoltWiring, 
                        ActivityFeaturesEnum.Bolting };
                    break;

                default:
                    throw new Exception(String.Format("The activity {0} isn't supported for the bolt drilling vehicle!", 
                        actType));
            }

            /// Save previous selected text
            String text = "";
            FeatureInfo prevFeature = null;
            // The current choice is read before Clear, because Clear resets SelectedIndex to -1.
            if (comboBoxCapabilities.SelectedIndex >= 0)
            {
                prevFeature = (FeatureInfo)comboBoxCapabilities.Items[comboBoxCapabilities.SelectedIndex];
            }
  
            /// Add new features
            comboBoxCapabilities.Items.Clear();
            for (int i = 0; i < featureList.Length; i++)
            {
                // The captions come from language resources under keys built from the feature enum
                // names.
                text = DataStorage.LanguageResource.GetString(String.Format("BoltFeature_{0}_Name", featureList[i]));
                comboBoxCapabilities.Items.Add(new FeatureInfo(featureList[i], text));
            }

            /// Set the same feature as prevous selected one (if exist and exist within new list)
            FeatureInfo currFeature = null;
            // The selection is kept if it is still offered. Without a previous selection, the
            // vehicle's stored feature is used. If neither is in the new list, the first entry is
            // used.
            ActivityFeaturesEnum currFeatureType = ThisVehicle.ActivityFeatures;
            if (prevFeature != null)
            {
                /// Feature  = last set feature
                currFeatureType = prevFeature.FeatureType;
            }
            // The first matching entry wins. For example, DrillBolt selected under no restriction,
            // then a switch to ActivityBoltWiring, gives the list {DrillBoltWiring, Bolting}. No
            // entry matches, so index 0 (DrillBoltWiring) is selected below. Each assignment to
            // SelectedIndex runs the capability handler, which then picks the visible time panels.
            for (int i = 0; i < comboBoxCapabilities.Items.Count; i++)
            {
                currFeature = (FeatureInfo)comboBoxCapabilities.Items[i];
                if (currFeatureType == currFeature.FeatureType)
                {
                    comboBoxCapabilities.SelectedIndex = i;
                    break;
                }
            }
            // Every list above is non-empty, so index 0 always exists.
            if (comboBoxCapabilities.SelectedIndex < 0)
            {
                /// Not found select first index
                comboBoxCapabilities.SelectedIndex = 0;
            }
        }

        #endregion

        /// <summary>
        /// Registers fixed English hover texts on the given ToolTip for the box itself and five of
        /// its input controls.
        /// </summary>
        protected void SetToolTips(ToolTip toolTip)
        {
            toolTip.SetToolTip(this, "Bolter properties");

            toolTip.SetToolTip(this.comboBoxAllowedActivity, "The allowed activity for the bolter. If only bolting, another vehicle must perform the bolt drilling.");
            toolTip.SetToolTip(this.comboBoxCapabilities, "The parts that this vehicle has the capability to manage.");
            toolTip.SetToolTip(this.textBoxGeneralAvailability, @"The amount of the scheduled time the vehicle is within the development process. The other time can be with activities not within the development process.");
            toolTip.SetToolTip(this.textBoxPrepareTime, "Preparation time (and demobilization)");
            toolTip.SetToolTip(this.textBoxVehicleHours, "Vehicle's engine hour at start of simulation. This controls which PM and availability numbers to use.");            
        }

        /// <summary>
        /// A null pool list and an empty list both read as no pool in use.
        /// </summary>
        private void SetResourcePoolInfo()
        {
            if (ThisVehicle.ResourcePools != null && ThisVehicle.ResourcePools.Count > 0)
            {
                this.labelResourceInfo.Text = "Resource pool used";
            }
            else
            {
                this.labelResourceInfo.Text = "No resource pool used";
            }
        }

        /// <summary>
        /// Wrtee color in button icon
        /// </summary>
        /// <param name="btn">The button</param>
        /// <param name="col">The color icon</param>
        private void DrawButtonIcon(Button btn, System.Drawing.Color col)
        {
            // The bitmap is 16 by 16 and the fill covers pixels 0 to 14.
            Bitmap bmp = new Bitmap(16, 16);
            System.Drawing.Graphics grp = System.Drawing.Graphics.FromImage(bmp);
            using (Brush brush = new SolidBrush(col))
            {
                grp.FillRectangle(brush, 0, 0, 15, 15);
            }
            // The new bitmap replaces the button's previous icon, and Refresh repaints the button
            // right away.
            btn.Image = bmp;
            btn.Refresh();
        }

        /// <summary>
        /// Edit the color of the machine
        /// </summary>
        /// <param name="col">The color</param>
        /// <returns>True if the col param was changed</returns>
        private bool ChangeColor(ref System.Drawing.Color col)
        {
            // The dialog opens at the current color. col is written only on OK, and on cancel it
            // keeps its value and false is returned. Because col is passed by ref, the OK path
            // writes straight into the field that buttonColor_Click passes in.
            ColorDialog box = new ColorDialog();
            box.Color = col;
            if (box.ShowDialog() == DialogResult.OK)
            {
                col = box.Color;

                /// Some changes have been done
                ControlValueChanged(null, null);

                return true;
            }
            return false;
        }

        #region Properties

        public override bool ShowAdvancedControls
        {
            get
            {
                return base.ShowAdvancedControls;
            }
            set
            {
                // Nothing changes when the value is the same, so the height is never adjusted
                // twice.
                if (value != this.showAdvancedControls)
                {
                    // dy is the advanced panel's height (112 in the designer). When pools exist,
                    // the resource panel's 56 is added, so each toggle moves Height by 168.
                    // Without pools it moves by 112.
                    int dy = this.panelAdvanced.Height;
                    // The resource panel takes part only when resource pools exist. This matches
                    // Init, which hides it otherwise.
                    if (DataStorage.Instance.ResourcePools != null)
                    {
                        dy += this.panelResource.Height;
                        this.panelResource.Visible = value;
                    }
                    this.panelAdvanced.Visible = value;
                    if (value == true)
                    {
                        this.Height += dy;
                    }
                    else
                    {
                        this.Height -= dy;
                    }

                    base.ShowAdvancedControls = value;
                }
            }
        }

        #endregion
        
        #region Control eventhandlers

        /// <summary>
        /// All change events pass through this flag, so loading never raises the dirty callback.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        /// <summary>
        /// The PM edit is handed entirely to the caller, and nothing here calls the dirty callback.
        /// </summary>
        private void buttonEditPM_Click(object sender, EventArgs e)
        {
            PMCallback();
        }

        /// <summary>
        /// Grid edit events route here and pass the same EnableDirtyFlag check as
        /// ControlValueChanged, so building the tables in LoadData stays silent.
        /// </summary>
        private void GridValueChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void comboBoxCapabilities_SelectedIndexChanged(object sender, EventArgs e)
        {
            /// Set appropriate value
            ControlValueChanged(sender, e);

            /// Enable appropriate panels
            FeatureInfo currFeature = (FeatureInfo)this.comboBoxCapabilities.Items[comboBoxCapabilities.SelectedIndex];
            // This assumes an allowed activity is already selected. LoadData adds the allowed
            // activities before any capability can be chosen.
            ActivityTypeInfo allowedActivity = (ActivityTypeInfo)this.comboBoxAllowedActivity.Items[comboBoxAllowedActivity.SelectedIndex];
            // Each case pairs the capability with the allowed activity to decide which of the
            // three time panels show. Every branch that changes Height assigns it from
            // OriginalHeight rather than adjusting the current value, so repeated selections do
            // not drift.
            switch (currFeature.FeatureType)
            {
                case ActivityFeaturesEnum.DrillBolt:
										if (allowedActivity.ActivityType == ActivityTypeEnum.ActivityBoltWiring)
										{
											this.panelActivityTimes1.Visible = false;
											this.panelActivityTimes2.Visible = false;
											this.panelWiringActivityTimes.Visible = true;
											// The box shrinks by the heights of the hidden panels,
											// measured from the full height in OriginalHeight.
											this.Height = OriginalHeight - (this.panelActivityTimes1.Height + this.panelActivityTimes2.Height);
										}
										else
										{
											this.panelActivityTimes1.Visible = false;
											this.panelActivityTimes2.Visible = true;
											this.panelWiringActivityTimes.Visible = false;
											// With OriginalHeight 700 and both hidden panels at
											// 117 px after a growth of 61, Height becomes 700 -
											// (117 + 117) = 466.
											this.Height = OriginalHeight - (this.panelActivityTimes1.Height + this.panelWiringActivityTimes.Height);
										}
                    break;

								case ActivityFeaturesEnum.Wiring:
									if (allowedActivity.ActivityType == ActivityTypeEnum.ActivityBoltDrilling ||
										allowedActivity.ActivityType == ActivityTypeEnum.Activity)
									{
										this.panelActivityTimes1.Visible = true;
										this.panelActivityTimes2.Visible = true;
										this.panelWiringActivityTimes.Visible = false;
										this.Height = OriginalHeight;
									}
									else
									{
										this.panelActivityTimes1.Visible = false;
										this.panelActivityTimes2.Visible = false;
										this.panelWiringActivityTimes.Visible = false;
										this.Height = OriginalHeight - (this.panelActivityTimes1.Height + this.panelActivityTimes2.Height);
									}
									break;

                // An allowed activity other than the three tested here leaves panel visibility and
                // Height as they were.
                case ActivityFeaturesEnum.DrillBoltWiring:
                    if (allowedActivity.ActivityType == ActivityTypeEnum.Activity)
                    {
											this.panelActivityTimes1.Visible = true;
											this.panelActivityTimes2.Visible = true;
											this.panelWiringActivityTimes.Visible = true;
											this.Height = OriginalHeight;
                    }
										else if (allowedActivity.ActivityType == ActivityTypeEnum.ActivityBoltWiring)
										{
											this.panelActivityTimes1.Visible = false;
											this.panelActivityTimes2.Visible = false;
											this.panelWiringActivityTimes.Visible = true;
											this.Height = OriginalHeight - (this.panelActivityTimes1.Height + this.panelActivityTimes2.Height);
										}
										else if (allowedActivity.ActivityType == ActivityTypeEnum.ActivityBoltDrilling)
										{
											this.panelActivityTimes1.Visible = true;
											this.panelActivityTimes2.Visible = true;
											this.panelWiringActivityTimes.Visible = false;
											this.Height = OriginalHeight;
										}
										break;

								case ActivityFeaturesEnum.Bolting:
									if (allowedActivity.ActivityType == ActivityTypeEnum.Activity)
									{
										this.panelActivityTimes1.Visible = false;
										this.panelActivityTimes2.Visible = false;
										this.panelWiringActivityTimes.Visible = true;
										this.Height = OriginalHeight;
									}
									else if (allowedActivity.ActivityType == ActivityTypeEnum.ActivityBoltWiring)
									{
										this.panelActivityTimes1.Visible = false;
										this.panelActivityTimes2.Visible = false;
										this.panelWiringActivityTimes.Visible = true;
										this.Height = OriginalHeight - (this.panelActivityTimes1.Height + this.panelActivityTimes2.Height);
									}
									else if (allowedActivity.ActivityType == ActivityTypeEnum.ActivityBoltDrilling)
									{
										this.panelActivityTimes1.Visible = false;
										this.panelActivityTimes2.Visible = false;
										this.panelWiringActivityTimes.Visible = false;
										this.Height = OriginalHeight;
									}
                    break;

                // Only the four features FillFeaturesList can add are handled.
                default:
                    throw new Exception(String.Format("Activity feature cannot be {0} in property box!",
                        currFeature.FeatureType));
            }
        }

        private void comboBoxAllowedActivity_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the activity rebuilds the capability list before the change is reported.
            // The rebuild may also switch the visible time panels.
            ActivityTypeInfo currActivity = (ActivityTypeInfo)this.comboBoxAllowedActivity.Items[comboBoxAllowedActivity.SelectedIndex];

            /// Update features
            FillFeaturesList(currActivity.ActivityType);

            /// Set modified
            ControlValueChanged(sender, e);
        }

        /// <summary>
        /// The form is handed the vehicle itself. This handler reads no result back and only
        /// reports a confirmed change through the dirty callback.
        /// </summary>
        private void buttonEditTimeAffection_Click(object sender, EventArgs e)
        {
            TimeAffectionForm form = new TimeAffectionForm(ThisVehicle);
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (form.Dirty)
                {
                    DirtyCallback();
                }
            }
        }
		
        private void buttonResourcePools_Click(object sender, EventArgs e)
        {
            ResourcePoolsForm form = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, ThisVehicle.ResourcePools);
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (form.Dirty)
                {
                    // The pool list is replaced only when the dialog is confirmed and something
                    // changed.
                    ThisVehicle.ResourcePools = form.ConfiguredList;
                    DirtyCallback();

                    // The label is refreshed after the new list is attached, so it reflects the
                    // edit. An empty list, for example, shows "No resource pool used".
                    SetResourcePoolInfo();
                }
            }
        }

        private void checkBoxUseStartDate_CheckedChanged(object sender, EventArgs e)
        {
            // The label and the picker are enabled only while the date is in use.
            labelStartDate.Enabled = dateTimePickerStartDate.Enabled = checkBoxUseStartDate.Checked;
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void checkBoxUseEndDate_CheckedChanged(object sender, EventArgs e)
        {
            // This also runs when LoadData sets Checked to true, which is how the picker and its
            // label become enabled for a vehicle that uses an end date.
            labelEndDate.Enabled = dateTimePickerEndDate.Enabled = checkBoxUseEndDate.Checked;
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void dateTimePickerStartDate_ValueChanged(object sender, EventArgs e)
        {
            // This keeps start no later than end. Moving the end picker fires its own handler,
            // which finds the values equal and stops there.
            if(dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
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
            // This is the mirror of the start-date rule, so end never precedes start.
            if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
            {
                // For example, with start on the 12th and end moved to the 9th, start becomes the
                // 9th. Its handler then finds the values equal and changes nothing more, and each
                // handler calls the dirty callback once.
                dateTimePickerStartDate.Value = dateTimePickerEndDate.Value;
            }
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void buttonEditTimePerformance_Click(object sender, EventArgs e)
        {
            // The form edits the list in place. A new list is attached to the vehicle only when
            // the dialog returns OK with changes, and otherwise it is dropped.
            ChangeList list = ThisVehicle.TimePerformance;
            if (list == null)
            {
                /// Create it
                list = new ChangeList();
            }

            // The form is given both the list and the dirty callback wrapped in a new delegate.
            TimePerformanceForm frm = new TimePerformanceForm(list, 
                TimePerformanceForm.DataTypeEnum.SingleIntegers, new DirtyDelegate(DirtyCallback));
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (frm.Dirty)
                {
                    ThisVehicle.TimePerformance = list;
                    // The refresh runs after the list is attached, so SetTimePerformance reads the
                    // edited list rather than the previous one.
                    SetTimePerformance();
                }
            }
        }

        private void buttonGeneralAvailability_Click(object sender, EventArgs e)
        {
            // This follows the same pattern as the time performance list. A new changer is kept
            // only on OK with changes.
            GeneralAvailabilityChanger list = ThisVehicle.AdvancedGeneralAvailability;
            if (list == null)
            {
                /// Create it
                list = new GeneralAvailabilityChanger();
            }

            // As with time performance, the form receives the list and the dirty callback.
            GeneralAvailabilityForm frm = new GeneralAvailabilityForm(list, new DirtyDelegate(DirtyCallback));
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (frm.Dirty)
                {
                    ThisVehicle.AdvancedGeneralAvailability = list;
                    SetGeneralAvailability();
                }
            }
        }

        /// <summary>
        /// ChangeColor updates VehicleColor through the ref parameter. The icon is then redrawn on
        /// the sender, which is buttonColor.
        /// </summary>
        private void buttonColor_Click(object sender, EventArgs e)
        {
            if (ChangeColor(ref VehicleColor))
            {
                DrawButtonIcon((Button)sender, VehicleColor);
                /// Some changes have been done
                ControlValueChanged(sender, e);
            }
        }
        #endregion

		/// <summary>
		/// Builds the designer layout. Every panel docks to the top and is added to Controls in
		/// reverse order, so from the top down they stack as panelTop, capabilities, the three time
		/// panels, advanced, resource, dates, time performance and work rules, matching their
		/// Location values. The event hookups here send every control edit to the dirty handlers.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallBoltVehicle));
            this.textBoxPrepareTime = new C1.Win.C1Input.C1NumericEdit();
            this.labelPrepareTime = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.buttonColor = new System.Windows.Forms.Button();
            this.comboBoxCapabilities = new System.Windows.Forms.ComboBox();
            this.labelCapabilities = new System.Windows.Forms.Label();
            this.panelCapabilities = new System.Windows.Forms.Panel();
            this.comboBoxAllowedActivity = new System.Windows.Forms.ComboBox();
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
            this.panelWorkRules = new System.Windows.Forms.Panel();
            this.labelWorkRulesInfo = new System.Windows.Forms.Label();
            this.buttonEditWorkRules = new System.Windows.Forms.Button();
            this.labelWorkRules = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            this.panelTop.SuspendLayout();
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
            this.panelWorkRules.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxPrepareTime
            // 
            this.textBoxPrepareTime.Location = new System.Drawing.Point(121, 4);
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
            this.labelPrepareTime.Location = new System.Drawing.Point(0, 8);
            this.labelPrepareTime.Name = "labelPrepareTime";
            this.labelPrepareTime.Size = new System.Drawing.Size(128, 16);
            this.labelPrepareTime.TabIndex = 0;
            this.labelPrepareTime.Text = "Preparation time(min):";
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
            this.panelTop.TabIndex = 4;
            // 
            // buttonColor
            // 
            this.buttonColor.Location = new System.Drawing.Point(200, 4);
            this.buttonColor.Name = "buttonColor";
            this.buttonColor.Size = new System.Drawing.Size(24, 23);
            this.buttonColor.TabIndex = 45;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // comboBoxCapabilities
            // 
            this.comboBoxCapabilities.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCapabilities.Location = new System.Drawing.Point(88, 40);
            this.comboBoxCapabilities.Name = "comboBoxCapabilities";
            this.comboBoxCapabilities.Size = new System.Drawing.Size(136, 21);
            this.comboBoxCapabilities.TabIndex = 1;
            this.comboBoxCapabilities.SelectedIndexChanged += new System.EventHandler(this.comboBoxCapabilities_SelectedIndexChanged);
            // 
            // labelCapabilities
            // 
            this.labelCapabilities.Location = new System.Drawing.Point(0, 43);
            this.labelCapabilities.Name = "labelCapabilities";
            this.labelCapabilities.Size = new System.Drawing.Size(136, 16);
            this.labelCapabilities.TabIndex = 5;
            this.labelCapabilities.Text = "Capabilities:";
            // 
            // panelCapabilities
            // 
            this.panelCapabilities.Controls.Add(this.comboBoxAllowedActivity);
            this.panelCapabilities.Controls.Add(this.labelAllowedActivity);
            this.panelCapabilities.Controls.Add(this.comboBoxCapabilities);
            this.panelCapabilities.Controls.Add(this.labelCapabilities);
            this.panelCapabilities.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCapabilities.Location = new System.Drawing.Point(0, 32);
            this.panelCapabilities.Name = "panelCapabilities";
            this.panelCapabilities.Size = new System.Drawing.Size(232, 72);
            this.panelCapabilities.TabIndex = 10;
            // 
            // comboBoxAllowedActivity
            // 
            this.comboBoxAllowedActivity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAllowedActivity.Location = new System.Drawing.Point(88, 8);
            this.comboBoxAllowedActivity.Name = "comboBoxAllowedActivity";
            this.comboBoxAllowedActivity.Size = new System.Drawing.Size(136, 21);
            this.comboBoxAllowedActivity.TabIndex = 0;
            this.comboBoxAllowedActivity.SelectedIndexChanged += new System.EventHandler(this.comboBoxAllowedActivity_SelectedIndexChanged);
            // 
            // labelAllowedActivity
            // 
            this.labelAllowedActivity.Location = new System.Drawing.Point(0, 11);
            this.labelAllowedActivity.Name = "labelAllowedActivity";
            this.labelAllowedActivity.Size = new System.Drawing.Size(136, 16);
            this.labelAllowedActivity.TabIndex = 9;
            this.labelAllowedActivity.Text = "Allowed activity:";
            // 
            // panelActivityTimes1
            // 
            this.panelActivityTimes1.Controls.Add(this.labelActivityTimes);
            this.panelActivityTimes1.Controls.Add(this.netFlexGridActivityTimes);
            this.panelActivityTimes1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelActivityTimes1.Location = new System.Drawing.Point(0, 104);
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
            this.labelActivityTimes.Text = "Bolt drilling activity times (min / length meter):";
            // 
            // netFlexGridActivityTimes
            // 
            this.netFlexGridActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivityTimes.AutoAdjustSize = false;
            this.netFlexGridActivityTimes.AutoClipboard = true;
            this.netFlexGridActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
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
            this.panelActivityTimes2.Location = new System.Drawing.Point(0, 160);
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
            this.netFlexGridBoltingTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridBoltingTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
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
            this.panelAdvanced.Location = new System.Drawing.Point(0, 272);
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
            this.textBoxGeneralAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.textBoxGeneralAvailability.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxGeneralAvailability.Location = new System.Drawing.Point(140, 87);
            this.textBoxGeneralAvailability.Name = "textBoxGeneralAvailability";
            this.textBoxGeneralAvailability.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1, 100, true, true)});
            this.textBoxGeneralAvailability.Size = new System.Drawing.Size(64, 20);
            this.textBoxGeneralAvailability.TabIndex = 3;
            this.textBoxGeneralAvailability.Tag = null;
            this.textBoxGeneralAvailability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxGeneralAvailability.Value = 0;
            this.textBoxGeneralAvailability.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxGeneralAvailability.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelGeneralVehicleAvailability
            // 
            this.labelGeneralVehicleAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
            this.textBoxVehicleHours.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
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
            this.panelResource.Location = new System.Drawing.Point(0, 384);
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
            this.panel1.Location = new System.Drawing.Point(0, 440);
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
            this.panelTimePerformance.Location = new System.Drawing.Point(0, 535);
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
            this.panelWiringActivityTimes.Location = new System.Drawing.Point(0, 216);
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
            this.netFlexGridWiringActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridWiringActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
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
            // panelWorkRules
            // 
            this.panelWorkRules.Controls.Add(this.labelWorkRulesInfo);
            this.panelWorkRules.Controls.Add(this.buttonEditWorkRules);
            this.panelWorkRules.Controls.Add(this.labelWorkRules);
            this.panelWorkRules.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelWorkRules.Location = new System.Drawing.Point(0, 591);
            this.panelWorkRules.Name = "panelWorkRules";
            this.panelWorkRules.Size = new System.Drawing.Size(232, 51);
            this.panelWorkRules.TabIndex = 20;
            // 
            // labelWorkRulesInfo
            // 
            this.labelWorkRulesInfo.Location = new System.Drawing.Point(0, 32);
            this.labelWorkRulesInfo.Name = "labelWorkRulesInfo";
            this.labelWorkRulesInfo.Size = new System.Drawing.Size(224, 16);
            this.labelWorkRulesInfo.TabIndex = 11;
            this.labelWorkRulesInfo.Text = "No work rules exists";
            // 
            // buttonEditWorkRules
            // 
            this.buttonEditWorkRules.Location = new System.Drawing.Point(160, 8);
            this.buttonEditWorkRules.Name = "buttonEditWorkRules";
            this.buttonEditWorkRules.Size = new System.Drawing.Size(64, 23);
            this.buttonEditWorkRules.TabIndex = 0;
            this.buttonEditWorkRules.Text = "Edit...";
            this.buttonEditWorkRules.Click += new System.EventHandler(this.buttonEditWorkRules_Click);
            // 
            // labelWorkRules
            // 
            this.labelWorkRules.Location = new System.Drawing.Point(0, 11);
            this.labelWorkRules.Name = "labelWorkRules";
            this.labelWorkRules.Size = new System.Drawing.Size(136, 16);
            this.labelWorkRules.TabIndex = 9;
            this.labelWorkRules.Text = "Work rules:";
            // 
            // PropertySmallBoltVehicle
            // 
            this.Controls.Add(this.panelWorkRules);
            this.Controls.Add(this.panelTimePerformance);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelResource);
            this.Controls.Add(this.panelAdvanced);
            this.Controls.Add(this.panelWiringActivityTimes);
            this.Controls.Add(this.panelActivityTimes2);
            this.Controls.Add(this.panelActivityTimes1);
            this.Controls.Add(this.panelCapabilities);
            this.Controls.Add(this.panelTop);
            this.Name = "PropertySmallBoltVehicle";
            this.Size = new System.Drawing.Size(232, 648);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            this.panelTop.ResumeLayout(false);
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
            this.panelWorkRules.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        private void SetTimePerformance()
        {
            // "Configured" needs a list that is non-null, enabled and non-empty. An empty or
            // disabled list counts as none.
            if (ThisVehicle.TimePerformance != null &&
                ThisVehicle.TimePerformance.Enable == true &&
                ThisVehicle.TimePerformance.Count > 0)
            {
                labelPerformanceInfo.Text = "Time performance configured";
                // Green marks a configured list, and SystemColors.Control restores the default
                // button look.
                buttonEditTimePerformance.BackColor = Color.LightGreen;
            }
            else
            {
                labelPerformanceInfo.Text = "No time performance";
                buttonEditTimePerformance.BackColor = SystemColors.Control;
            }
        }

        private void SetGeneralAvailability()
        {
            // The button is highlighted only for an enabled, non-empty changer.
            if (ThisVehicle.AdvancedGeneralAvailability != null &&
                ThisVehicle.AdvancedGeneralAvailability.Enable == true &&
                ThisVehicle.AdvancedGeneralAvailability.Count > 0)
            {
                buttonGeneralAvailability.BackColor = Color.LightGreen;
            }
            else
            {
                buttonGeneralAvailability.BackColor = SystemColors.Control;
            }
        }

		private void buttonEditWorkRules_Click(object sender, System.EventArgs e)
		{
			// The vehicle's current rules are passed as they are, null included. CheckWorkRules
			// treats a null value as no rules.
			WorkConstraintForm form = new WorkConstraintForm(ThisVehicle.WorkRules);
			if (form.ShowDialog() == DialogResult.OK)
			{
				if (form.Dirty)
				{
					// The rules are replaced and marked dirty only on OK with changes, and then
					// the info label is refreshed.
					ThisVehicle.WorkRules = form.WorkRules;
					DirtyCallback();

					CheckWorkRules();
				}
			}
		}
		
		private void CheckWorkRules()
		{
			// Rules that exist but are disabled are reported as none.
			if(ThisVehicle.WorkRules != null && ThisVehicle.WorkRules.Enabled)
			{
				labelWorkRulesInfo.Text = "Work rule exist";
			}
			else
			{
				labelWorkRulesInfo.Text = "No work rules exists";
			}
		}
    }
}
