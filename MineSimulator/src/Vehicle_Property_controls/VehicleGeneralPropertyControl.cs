/*
 * Property page for the general settings of the vehicles the host control has selected: color,
 * preparation (mobilization) time, allowed development and production activities, and a preferred
 * activity. PrintData fills the controls from the host's vehicles with events turned off. It marks
 * any field whose value differs between vehicles with MainForm.ColorDifferent and loads both
 * activity lists from the first vehicle and the host's work-copy vehicle. SaveData writes a field
 * back only when its Tag is set, and an activity list only when its control is Dirty. The two
 * AllowedActivitiesControl instances raise events whose handlers make the host show or remove
 * activity-time pages and refill the preferred-activity combo box. Clear chooses which panels are
 * visible from the first vehicle's type and supported features.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using C1.Win.C1Input;

namespace MineSimulator.Vehicle_Property_controls
{    
    /// <summary>
    /// Property page showing the general settings of one or more vehicles.
    /// </summary>
    public class VehicleGeneralPropertyControl : VehiclePropertyPageBaseControl
    {
        #region Variables

        /// <summary>
        /// Color picked in the color dialog, seeded from the first vehicle in PrintData; SaveData
        /// copies it to every selected vehicle when buttonColor.Tag is set.
        /// </summary>
        private System.Drawing.Color VehicleColor;        

        /// <summary>
        /// Designer component container; Dispose releases it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.Panel panelAllowedActivitiesDevelopment;
        /// <summary>
        /// Development activity list; InitializeComponent wires its AllowedActivitiesChangedEvent
        /// and ConfiguredUserDefinedActivitiesChangedEvent to the handlers below.
        /// </summary>
        private MineSimulator.Controls.AllowedActivitiesControl allowedActivitiesControlDevelopment;
        /// <summary>
        /// Holds ActivityTypeInfo items rebuilt by FillPreferredActivityList, whose first item is
        /// always NoActivity.
        /// </summary>
        public System.Windows.Forms.ComboBox comboBoxPreferredActivity;
        private System.Windows.Forms.Label labelPreferredActivity;
        private System.Windows.Forms.Label labelAllowedActivity;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Panel panelPreparation;
        private System.Windows.Forms.Button buttonColor;
        /// <summary>
        /// Preparation time shown in minutes; PrintData divides the stored mobilization time by 60
        /// and SaveData multiplies by 60 again.
        /// </summary>
        public C1.Win.C1Input.C1NumericEdit textBoxPrepareTime;
        private System.Windows.Forms.Label labelPrepareTime;
        private System.Windows.Forms.Panel panelPreferredActivity;
        private System.Windows.Forms.Panel panelAllowedActivtiesProduction;
        /// <summary>
        /// Production activity list; it raises ActivityChangedEvent once per changed activity and
        /// resizes its parent panel through allowedActivitiesControlProduction_Resize.
        /// </summary>
        private MineSimulator.Controls.AllowedActivitiesControl allowedActivitiesControlProduction;
        private System.Windows.Forms.Label label1;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new vehicle general properties control.
        /// </summary>
        public VehicleGeneralPropertyControl()
        {
            // Unlike the tabName overload, this constructor leaves PageType unset.
            InitializeComponent();
        }
        /// <summary>
        /// Creates a new vehicle general properties control.
        /// </summary>
        public VehicleGeneralPropertyControl(string tabName) : base(tabName)
        {
            // PageType is set before the layout is built, so the page is known as the General page
            // from the start.
            PageType = PageTypeEnum.General;
            InitializeComponent();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Copies the vehicle/process data from the data structure into the control.
        /// </summary>
        public override void PrintData()
        {
            // Events stay off while every control is filled and are turned back on only after
            // ResetTAG at the end.
            EnableEvents = false;

            // vehicle1 holds the previous vehicle of the loop and vehicle2 the current one.
            // vehicle1 is null only on the first pass, which loads values; later passes only
            // compare with their predecessor.
            MineVehicle vehicle1 = null;
            MineVehicle vehicle2 = null;

            // Clears difference markers left by an earlier selection before new ones are set.
            ResetBackgroundColor(null);     // Set normal background color on all controls

            // The first vehicle's color seeds VehicleColor, so the dialog opens on it; with no
            // vehicles the field keeps its previous value.
            if (HostControl.Vehicles.Count > 0)
                VehicleColor = HostControl.Vehicles[0].VehicleColor;

            // Reset before the reload, so a Dirty flag from an earlier selection does not make
            // SaveData write the lists.
            allowedActivitiesControlDevelopment.Dirty = false;
            allowedActivitiesControlProduction.Dirty = false;

            for (int i = 0; i < HostControl.Vehicles.Count; i++)
            {
                // Example with vehicles A and B of different colors: A draws the button icon, B
                // sets the button's back color to ColorDifferent. Preparation time works the same
                // way, so a stored 1800 for A shows as 30 and a differing B only recolors the box.
                vehicle2 = HostControl.Vehicles[i];

                // Color
                if (vehicle1 == null)
                    DrawButtonIcon(this.buttonColor, vehicle2.VehicleColor);
                else
                    if (vehicle1.VehicleColor != vehicle2.VehicleColor)
                        this.buttonColor.BackColor = MainForm.ColorDifferent;

                // time to prepare the vehicle (mobilization time)
                if (vehicle1 == null)
                    textBoxPrepareTime.Value = vehicle2.GetMobilizationTime(MobilizeEnum.InitializationJobSite) / 60;
                else
                    if (vehicle1.GetMobilizationTime(MobilizeEnum.InitializationJobSite) != vehicle2.GetMobilizationTime(MobilizeEnum.InitializationJobSite))
                        this.textBoxPrepareTime.BackColor = MainForm.ColorDifferent;

                // Activity lists are loaded once, from the first vehicle's possible activities
                // combined with the work copy's allowed and user-defined lists; later vehicles in
                // the selection do not change them.
                if (vehicle1 == null)       // if first vehile
                {
                    // Activities (development)
                    if (vehicle2.PossibleActivities != null || vehicle2.UserDefinedActivities != null)
                    {
                        // The height before LoadData is kept so that the change caused by loading
                        // can be added to the panel.
                        int vShift = this.allowedActivitiesControlDevelopment.Height;
                        this.allowedActivitiesControlDevelopment.LoadData(vehicle2.PossibleActivities, HostControl.WorkCopyVehicle.AllowedActivities, HostControl.WorkCopyVehicle.UserDefinedActivities, ActivityCategoryEnum.Development);
                        // Example: a control 21 high that grows to 101 gives vShift 80, so the
                        // 62-high panel becomes 142.
                        vShift = this.allowedActivitiesControlDevelopment.Height - vShift;                        

                        // Bolt drilling on a DrillBoomer is special in the handlers too, which
                        // skip its activity-time pages.
                        if (vehicle2.Type == MineVehicle.VehicleTypeEnum.DrillBoomer)
                        {
                            this.allowedActivitiesControlDevelopment.SetActivityLabel(ActivityTypeEnum.BoltDrilling, "Bolting (drill phase)");
                        }

                        // The panel is adjusted by the measured change rather than set to an
                        // absolute height.
                        this.panelAllowedActivitiesDevelopment.Height += vShift;
                        // Calling the change handler directly makes the host show time pages for
                        // the loaded allowed list and fills the preferred-activity combo, just as
                        // a user edit would.
                        allowedActivitiesControl1_AllowedActivitiesChangedEvent(this.allowedActivitiesControlDevelopment.AllowedActivities, HostControl.WorkCopyVehicle.UserDefinedActivities, ActivityCategoryEnum.Development);
                    }

                    // Activities (production)
                    if (vehicle2.PossibleProductionActivities != null || vehicle2.ActivityInfoList != null || HostControl.Vehicles[0].SupportedFeatures.HasFlag(SupportedFeaturesEnum.ProductionTimechart))
                    {
                        // The condition also loads the list when only the first vehicle supports
                        // the production time chart, even if both production lists are null.
                        this.allowedActivitiesControlProduction.LoadData(vehicle2.PossibleProductionActivities, HostControl.WorkCopyVehicle.ActivityInfoList, ActivityCategoryEnum.Production, HostControl.WorkCopyVehicle.MasterVehicle);
                        // Height fits the list plus a 2-pixel margin; the handlers called below
                        // and the Resize handler set it again.
                        this.panelAllowedActivtiesProduction.Height = allowedActivitiesControlProduction.Bottom + 2;

                        // Each loaded production activity runs through the per-activity handler,
                        // which shows or removes its time page and resizes the production panel to
                        // what the list displays.
                        List<ActivityInfo> allowedActivities = this.allowedActivitiesControlProduction.AllowedActivitiesNewStructure;
                        if (allowedActivities != null)
                        {
                            for (int i1 = 0; i1 < allowedActivities.Count; i1++)
                            {
                                allowedActivitiesControl_ActivityChangedEvent(allowedActivities[i1], ActivityCategoryEnum.Production);
                            }
                        }
                    }
                }
                // The current vehicle becomes the reference for the next comparison.
                vehicle1 = vehicle2;
            }

            // Runs after every value has been set, so Tags touched while filling, such as the
            // combo box Tag set by FillPreferredActivityList, are covered by it as well.
            ResetTAG(this.Controls);
            EnableEvents = true;
        }

        /// <summary>
        /// Writes edits back to every selected vehicle. A field is written only when its Tag is
        /// set, so untouched fields keep each vehicle's own value even where the vehicles differed.
        /// </summary>
        public override void SaveData()
        {
            // The base save runs first, before this page writes its own fields.
            base.SaveData();

            // Nothing is written until loading is complete; the development Dirty flag is still
            // cleared at the end.
            if (LoadComplete)
            {
                MineVehicle vehicle1 = null;

                for (int i = 0; i < HostControl.Vehicles.Count; i++)
                {
                    // Color and preparation time go to each vehicle whatever its type. Example: 30
                    // minutes is stored as 1800. Convert.ToInt32 rounds a fractional 2.5 to the
                    // even 2, so that value is stored as 120.
                    vehicle1 = HostControl.Vehicles[i];

                    // Color
                    if (buttonColor.Tag != null)
                        vehicle1.VehicleColor = VehicleColor;

                    // time to prepare the vehicle (mobilization time)
                    if (textBoxPrepareTime.Tag != null)
                        vehicle1.SetMobilizationTime(MobilizeEnum.InitializationJobSite, Convert.ToInt32(textBoxPrepareTime.Value) * 60);  // prep time in seconds and not in minutes

                    // The development list, built from the work copy, is written only to vehicles
                    // of the work copy's type; vehicles of other types in a mixed selection keep
                    // their own lists. A null list is written as null.
                    if (allowedActivitiesControlDevelopment.Dirty && vehicle1.Type == HostControl.WorkCopyVehicle.Type)
                    {
                        // Save allowed activities							
                        if (allowedActivitiesControlDevelopment.AllowedActivities == null)
                            vehicle1.AllowedActivities = null;
                        else
                            vehicle1.AllowedActivities = (List<ActivityTypeEnum>)Cloner.Clone(allowedActivitiesControlDevelopment.AllowedActivities);
                        

                        // Save user defined activities
                        if (HostControl.WorkCopyVehicle.UserDefinedActivities == null)
                            vehicle1.UserDefinedActivities = null;
                        else
                            vehicle1.UserDefinedActivities = (List<ActivityInfoForUserActivity>)Cloner.Clone(HostControl.WorkCopyVehicle.UserDefinedActivities);
                    }
                    

                    // The production list uses the same type filter, and a null list clears the
                    // vehicle's ActivityInfoList.
                    if (allowedActivitiesControlProduction.Dirty && vehicle1.Type == HostControl.WorkCopyVehicle.Type)
                    {
                        // Save Production Activities --------------
                        if (allowedActivitiesControlProduction.AllowedActivitiesNewStructure == null)
                        {
                            vehicle1.ActivityInfoList = null;
                        }
                        else
                        {
                            vehicle1.ActivityInfoList = (ActivityInfoList)Cloner.Clone(allowedActivitiesControlProduction.AllowedActivitiesNewStructure); // save as a copy
                        }
                    }
                }
            }
            // Runs whether or not anything was written, so after SaveData the page's Dirty depends
            // only on the base state and the production list.
            allowedActivitiesControlDevelopment.Dirty = false;
        }

        /// <summary>
        /// Clears the vehicle/process data from the control.
        /// </summary>
        public override void Clear()
        {
            // The base Clear runs first, then the development list is emptied. Panel visibility
            // follows from the first vehicle; with no vehicles it stays as it was.
            base.Clear();

            // ---------try to hide controls not used for the current vehicle
            allowedActivitiesControlDevelopment.Clear();

            if (HostControl.Vehicles != null && HostControl.Vehicles.Count > 0)
            {
                // Drillrig hides the development activities, MiningShovel hides the preparation
                // time and color panel, and every other type shows both.
                switch (HostControl.Vehicles[0].Type)
                {
                    case MineVehicle.VehicleTypeEnum.Drillrig:
                        panelAllowedActivitiesDevelopment.Visible = false;
                        panelPreparation.Visible = true;
                        break;
                    case MineVehicle.VehicleTypeEnum.MiningShovel:
                        panelAllowedActivitiesDevelopment.Visible = true;
                        panelPreparation.Visible = false;
                        break;
                    default:
                        panelAllowedActivitiesDevelopment.Visible = true;
                        panelPreparation.Visible = true;
                        break;
                }

                // Production activities
                if (CodeSupport.CodeUtil.HasFeature(CodeSupport.Feature.FeatureEnum.ProductionActivities))
                {
                    // The production panel shows only when the ProductionActivities feature is
                    // present, the first vehicle has production data, and its type is not Hopper,
                    // Sinkingshaft or Windingengine. The designer starts the panel hidden.
                    if (HostControl.Vehicles[0].PossibleProductionActivities != null || HostControl.Vehicles[0].ActivityInfoList != null)
                    {
                        switch(HostControl.Vehicles[0].Type)
                        {
                            case MineVehicle.VehicleTypeEnum.Hopper:
                            case MineVehicle.VehicleTypeEnum.Sinkingshaft:
                            case MineVehicle.VehicleTypeEnum.Windingengine:
                                panelAllowedActivtiesProduction.Visible = false;
                                break;
                            default:
                                panelAllowedActivtiesProduction.Visible = true;
                                break;
                        }
                    }
                    else
                    {
                        panelAllowedActivtiesProduction.Visible = false;
                    }
                }
                else
                {
                    panelAllowedActivtiesProduction.Visible = false;
                }
                // User-defined activities are shown and configurable in both lists only when the
                // first vehicle supports the production time chart.
                SupportedFeaturesEnum supportedFeatures = HostControl.Vehicles[0].SupportedFeatures;

                if(!supportedFeatures.HasFlag(SupportedFeaturesEnum.ProductionTimechart))
                {
                    allowedActivitiesControlDevelopment.AllowConfigureUserDefinedActivties = false;
                    allowedActivitiesControlDevelopment.DisplayUserDefinedActivties = false;
                    allowedActivitiesControlProduction.AllowConfigureUserDefinedActivties = false;
                    allowedActivitiesControlProduction.DisplayUserDefinedActivties = false;
                }
                else
                {
                    allowedActivitiesControlDevelopment.AllowConfigureUserDefinedActivties = true;
                    allowedActivitiesControlDevelopment.DisplayUserDefinedActivties = true;
                    allowedActivitiesControlProduction.AllowConfigureUserDefinedActivties = true;
                    allowedActivitiesControlProduction.DisplayUserDefinedActivties = true;
                }

                // A MiningShovel still displays user-defined development activities without that
                // feature, but it cannot configure them then.
                if (HostControl.Vehicles[0].Type == MineVehicle.VehicleTypeEnum.MiningShovel)
                {
                    allowedActivitiesControlDevelopment.DisplayUserDefinedActivties = true;
                }
            }
        }

        private void SetHeight()
        {
        }

        /// <summary>
        /// Rebuilds the preferred-activity combo from the development list's allowed activities, or
        /// from the work copy's possible activities when that list is null. The previous choice
        /// stays selected if it is still offered.
        /// </summary>
        private void FillPreferredActivityList()
        {
            EnableEvents = false;

            MineVehicle vehicle = HostControl.WorkCopyVehicle;
            List<ActivityTypeEnum> allowedActivities = this.allowedActivitiesControlDevelopment.AllowedActivities;

            ActivityTypeEnum preferredActivity;
            // The selection is read before Items.Clear drops it; with nothing selected, the work
            // copy's stored PreferredActivity is used instead.
            if (this.comboBoxPreferredActivity.SelectedIndex >= 0)
                preferredActivity = ((ActivityTypeInfo)this.comboBoxPreferredActivity.Items[this.comboBoxPreferredActivity.SelectedIndex]).ActivityType;
            else
                preferredActivity = vehicle.PreferredActivity;

            this.comboBoxPreferredActivity.Items.Clear();

            // add None-activity (which is always allowed).
            string actName = "";
            // Display names come from resources under a key built from the enum name, the same
            // scheme every entry below uses.
            actName = string.Format("Activity_{0}_Name", ActivityTypeEnum.NoActivity);
            actName = MainForm.rm.GetString(actName);		
            this.comboBoxPreferredActivity.Items.Add(new ActivityTypeInfo(ActivityTypeEnum.NoActivity, Guid.Empty, actName));
			
			// Select index?
			if (vehicle.PreferredActivity == ActivityTypeEnum.NoActivity)
				this.comboBoxPreferredActivity.SelectedIndex = 0;
						
			// Create list of allowed activites to present in combo-box
			List<ActivityTypeEnum> actList = new List<ActivityTypeEnum>();
			// A null allowed list is treated as all possible activities being allowed, as in the
			// change handler, where null counts as found.
			if (allowedActivities != null)
			{
				actList.AddRange(allowedActivities);
			}
			else if (vehicle.PossibleActivities != null)
			{
				for (int i = 0; i < vehicle.PossibleActivities.Length; i++)
					actList.Add(vehicle.PossibleActivities[i]);
			}
			
			// User entries are left out. Example: allowed [BoltDrilling, User] with preferred
			// BoltDrilling gives the items NoActivity and BoltDrilling, with index 1 selected.
			for (int i=0; i < actList.Count; i++)
			{
				switch(actList[i])
				{
					case ActivityTypeEnum.User:	// don't even bother showing props
						continue;
                    // The fixed string yields the same resource key that the default branch would
                    // build for BoltDrilling.
                    case ActivityTypeEnum.BoltDrilling:	// because there are two on the toolbar-vehicles that have a translation
                        actName = MainForm.rm.GetString(string.Format("Activity_{0}_Name", "BoltDrilling"));
						break;
					default:
						actName = MainForm.rm.GetString(string.Format("Activity_{0}_Name", actList[i]));
						break;
				}

				// Add to combo-box
                comboBoxPreferredActivity.Items.Add(new ActivityTypeInfo(actList[i], Guid.Empty, actName));
			
				// Select index?
				if (preferredActivity == actList[i]) 
					this.comboBoxPreferredActivity.SelectedIndex = comboBoxPreferredActivity.Items.Count-1;
			}

			// make sure something is selected
			if (comboBoxPreferredActivity.SelectedIndex < 0)
			{
				comboBoxPreferredActivity.Tag = 1;		// set tag so that user can't save invalid data
				// Falls back to NoActivity, which is always present at index 0.
				comboBoxPreferredActivity.SelectedIndex = 0;
			}

			EnableEvents = true;
		}
		
		/// <summary>
		/// Draws a color icon on the specified button object. 
		/// </summary>
		/// <param name="btn">The button object to work on.</param>
		/// <param name="col">The icon color to display.</param>
		private void DrawButtonIcon(Button btn, Color col)
		{
			// A 16x16 bitmap gets a 15x15 square of the color at its origin and then becomes the
			// button image.
			Bitmap bmp = new Bitmap(16,16);
			System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);			
            using (Brush brush = new SolidBrush(col))
    			g.FillRectangle(brush, 0,0, 15,15);			

			btn.Image = bmp;
			btn.Refresh();
		}

		/// <summary>
		/// Displays the color selection dialog box. 
		/// </summary>
		/// <param name="col"></param>
		/// <returns></returns>
		private bool ChangeColor(ref Color col)
		{
			// Returns true and changes col only when the user confirms; on cancel, col and the
			// page stay unchanged.
			ColorDialog dlg = new ColorDialog();
			dlg.Color = col;

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				col = dlg.Color;				
				// The change is reported against the color button itself, whatever control raised
				// the click.
				ControlValueChanged(this.buttonColor, null);
				return true;
			}
			return false;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The page counts as dirty when the base state or either activity list has edits, so
		/// unsaved list changes are also caught.
		/// </summary>
		public override bool Dirty
		{
			get { return base.Dirty || this.allowedActivitiesControlDevelopment.Dirty || this.allowedActivitiesControlProduction.Dirty; }
		}
        
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed cleanup on explicit disposal; the base class always runs afterwards.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Event handler

        private void VehicleGeneralPropertyControl_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles a changed activity in the allowed activities control by showing
        /// or removing the activity times of the activity.
        /// </summary>
        /// <param name="activity">The activity changed.</param>
        /// <param name="actCategory">The activity category of the activity changed.</param>
        private void allowedActivitiesControl_ActivityChangedEvent(ActivityInfo activity, ActivityCategoryEnum actCategory)
        {
            // Per-activity handler, wired to the production list in InitializeComponent and called
            // by PrintData for each loaded production activity.
            MineVehicle vehicle = HostControl.WorkCopyVehicle;

            string actName = null;
            Activity activity1 = null;
            if (HostControl != null)
            {
                // Bolt drilling on a DrillBoomer, and any activity on a ResinSprayboomer, change
                // no time pages; the combo box and panel height are still updated below.
                if (vehicle.Type != MineVehicle.VehicleTypeEnum.DrillBoomer
                    || activity.ActivityType != ActivityTypeEnum.BoltDrilling)
                {    // sometimes we don't ask for a activity to be added - mainly autodrill
                    if (vehicle.Type != MineVehicle.VehicleTypeEnum.ResinSprayboomer)
                    {
                        if (activity.Allowed)
                        {
                            // Built-in activities take their resource name, or "Missing" when none
                            // exists; user activities take their name from ModelDataHolder and
                            // stay null when the ID is unknown.
                            if (activity.ActivityType != ActivityTypeEnum.User)
                            {
                                actName = MainForm.rm.GetString(string.Format("Activity_{0}_Name", activity.ActivityType));
                                if (string.IsNullOrEmpty(actName))
                                {
                                    actName = "Missing";
                                }
                            }
                            else
                            {    // lookup user activity
                                activity1 = ModelDataHolder.UserDefinedActivities.FindActivity(ActivityTypeEnum.User, activity.TypeID);
                                if (activity1 != null)
                                {
                                    actName = activity1.ActivityName;
                                }
                            }
                            // Passes the activity's own TimeType, unlike the development handler,
                            // which always uses PlannedHourly for built-in activities.
                            HostControl.ShowActivityTimes(activity.ActivityType, activity.TypeID, actCategory, activity.TimeType, actName);
                        }
                        else
                        {
                            HostControl.RemoveActivityTimes(activity.ActivityType, activity.TypeID, actCategory);
                        }
                    }
                }
            }
		
            // Refilled on every change, although the combo box reads only the development list.
            FillPreferredActivityList();

            // Only the panel of the category that changed is resized to the height the list
            // displays.
            switch (actCategory)
            {
                case ActivityCategoryEnum.Production:
                    this.panelAllowedActivtiesProduction.Height = allowedActivitiesControlProduction.HeightDisplay + allowedActivitiesControlProduction.Top;
                    break;

                case ActivityCategoryEnum.Development:
                    this.panelAllowedActivitiesDevelopment.Height = allowedActivitiesControlDevelopment.HeightDisplay + allowedActivitiesControlDevelopment.Top;
                    break;
            }
        }
		
        /// <summary>
        /// Hanlder for the user control of the activity settings.
        /// </summary>
        /// <param name="allowedActivities">A valid list holding the allowed activities.
        /// Null if there's no allowed activities.</param>
        /// <param name="allowedUserDefinedActivities">A valid list which contains the allowed 
        /// user defined activities.
        /// Null if there's no allowed activities.</param>        
        private void allowedActivitiesControl1_AllowedActivitiesChangedEvent(List<ActivityTypeEnum> allowedActivities, List<ActivityInfoForUserActivity> allowedUserDefinedActivities, ActivityCategoryEnum actCategory)
        {
            // iterate through all possible activities.
            bool foundActivity = true;
            // Walks the work copy's possible activities and shows or removes each one's time page
            // by its membership in allowedActivities; a null allowedActivities means every
            // possible activity is allowed.
            MineVehicle vehicle = HostControl.WorkCopyVehicle;
            string actName = null;

            if (vehicle.PossibleActivities != null)
            {
                for (int i = 0; i < vehicle.PossibleActivities.Length; i++)
                {
                    // Is the activity in the allowed list?
                    if (allowedActivities == null)
                        foundActivity = true;
                    else if (allowedActivities.Contains(vehicle.PossibleActivities[i]))
                        foundActivity = true;
                    else
                        foundActivity = false;

                    // DrillBoomer bolt drilling is skipped entirely, with neither a show nor a
                    // remove.
                    if (vehicle.Type == MineVehicle.VehicleTypeEnum.DrillBoomer
                        && vehicle.PossibleActivities[i] == ActivityTypeEnum.BoltDrilling)
                    {	// sometimes we don't ask for a activity to be added - mainly autodrill
                        continue;
                    }

                    // On a ResinSprayboomer, built-in activities change no pages, but its
                    // user-defined activities below are still handled.
                    if (vehicle.Type != MineVehicle.VehicleTypeEnum.ResinSprayboomer && HostControl != null) // is vehicle in right "mode"
                    {
                        if (foundActivity)
                        {
                            // A built-in User entry is named "Missing" here.
                            if (vehicle.PossibleActivities[i] != ActivityTypeEnum.User)
                                actName = MainForm.rm.GetString(string.Format("Activity_{0}_Name", vehicle.PossibleActivities[i]));
                            else
                                actName = "Missing";
                            // Add production time
                            HostControl.ShowActivityTimes(vehicle.PossibleActivities[i], Guid.Empty, actCategory, ValueBasisEnum.PlannedHourly, actName);
                        }
                        else
                        {
                            HostControl.RemoveActivityTimes(vehicle.PossibleActivities[i], Guid.Empty, actCategory);
                        }
                    }
                }
            }

            // *************************** user defined activities ********************
            if (allowedUserDefinedActivities != null && HostControl != null)
            {
                // The match lambda is created once, but it captures the loop variable ii, so each
                // later Find compares against the current entry.
                Predicate<ActivityInfoForUserActivity> match = null;
                Activity activity = null;
                List<ActivityInfoForUserActivity> vehicleUserDefinedActivties = null;
                // Only Development provides a vehicle list to compare against; for Production the
                // removal pass is skipped.
                switch (actCategory)
                {
                    case ActivityCategoryEnum.Development:
                        vehicleUserDefinedActivties = HostControl.WorkCopyVehicle.UserDefinedActivities;
                        break;
                }

                // first remove by checking what's not in allowed
                if ((this.HostControl.WorkCopyVehicle != null) && vehicleUserDefinedActivties != null)
                {
                    // First pass: user activities on the work copy that are missing from the new
                    // allowed list lose their time pages. Example: work copy {A, B} with allowed
                    // {B} removes A.
                    for (int ii = 0; ii < vehicleUserDefinedActivties.Count; ii++)
                    {
                        // look for a mistmatch
                        if (allowedUserDefinedActivities != null)    // can be null from AutoDrill routine
                        {
                            if (match == null)
                                match = userActivity => userActivity.TypeID == vehicleUserDefinedActivties[ii].TypeID;
                            if (allowedUserDefinedActivities.Find(match) != null)
                                continue;
                        }
                        HostControl.RemoveActivityTimes(ActivityTypeEnum.User, vehicleUserDefinedActivties[ii].TypeID, actCategory);
                    }
                }

                // Second pass over the new list: allowed entries known to ModelDataHolder get a
                // page with their TimeType, unknown ones are skipped, and entries that are not
                // allowed are removed.
                for (int i = 0; i < allowedUserDefinedActivities.Count; i++)
                {
                    // maintain a list of allowed activities in the activty? look it up
                    // to determine if actitvity is in allowed activity list which is it's
                    // work type (but not mobility on which it can be done.
                    if (allowedUserDefinedActivities[i].Allowed)
                    {
                        activity = ModelDataHolder.UserDefinedActivities.FindActivity(ActivityTypeEnum.User, allowedUserDefinedActivities[i].TypeID);
                        if (activity != null)
                        {
                            actName = activity.ActivityName;
                            HostControl.ShowActivityTimes(ActivityTypeEnum.User, 
                                allowedUserDefinedActivities[i].TypeID, 
                                actCategory,
                                allowedUserDefinedActivities[i].TimeType, 
                                actName);
                        }
                    }
                    else
                    {
                        HostControl.RemoveActivityTimes(ActivityTypeEnum.User, allowedUserDefinedActivities[i].TypeID, actCategory);
                    }
                }
            }

            FillPreferredActivityList();

            // The development panel is resized whichever category raised the event.
            this.panelAllowedActivitiesDevelopment.Height = allowedActivitiesControlDevelopment.HeightDisplay + allowedActivitiesControlDevelopment.Top;
        }

        /// <summary>
        /// Handles a new set of configured user activities. When the set is null and the vehicle
        /// allows all user activities by default, the time page of every model-wide user activity
        /// is removed. Otherwise, pages of activities dropped from the set are removed and each
        /// configured one gets a page.
        /// </summary>
        private void allowedActivitiesControl1_ConfiguredUserDefinedActivitiesChangedEvent(List<ActivityInfoForUserActivity> configuredUserDefinedActivities, ActivityCategoryEnum actCategory)
        {            
            MineVehicle vehicle = HostControl.WorkCopyVehicle;
            ActivityInfoForUserActivity userActivityInfo = null;
            if (configuredUserDefinedActivities == null && vehicle.AllowAllUserDefinedActivtitiesIfNoneIsSpecified)
            {
                // An ActivityInfoForUserActivity is built only to get the TypeID of each
                // model-wide user activity.
                for (int i = 0; i < ModelDataHolder.UserDefinedActivities.Count; i++)
                {
                    userActivityInfo = new ActivityInfoForUserActivity(ModelDataHolder.UserDefinedActivities[i].ActivityTypeID);
                    if (HostControl != null)
                    {
                        this.HostControl.RemoveActivityTimes(ActivityTypeEnum.User, userActivityInfo.TypeID, actCategory);
                    }                    
                }
            }
            else
            {

                // Remove any untimed activities defined by the list which
                // exist in this vehicle.
                List<ActivityInfoForUserActivity> vehicleUserDefinedActivties = null;
                switch (actCategory)
                {
                    case ActivityCategoryEnum.Development:
                        vehicleUserDefinedActivties = vehicle.UserDefinedActivities;
                        break;
                }
                if (vehicleUserDefinedActivties != null && HostControl != null)
                {
                    // If the configured user defined activities are null, remove
                    // all existing user activities.
                    List<ActivityInfoForUserActivity> zeroTimeActivityDefinitions;                                        
                    // Except compares entries with the type's default equality; example: vehicle
                    // {A, B} with configured {B} removes A's page. A null set removes every page
                    // on the vehicle.
                    if (configuredUserDefinedActivities != null)
                        zeroTimeActivityDefinitions = vehicleUserDefinedActivties.Except(configuredUserDefinedActivities).ToList();                    
                    else
                        zeroTimeActivityDefinitions = vehicleUserDefinedActivties;

                    for (int i = 0; i < zeroTimeActivityDefinitions.Count; i++)
                    {
                        this.HostControl.RemoveActivityTimes(ActivityTypeEnum.User, 
                            zeroTimeActivityDefinitions[i].TypeID, actCategory);
                    }
                }

                if (configuredUserDefinedActivities != null && HostControl != null)
                {
                    Activity activity = null;
                    // Every configured activity gets a page even when it is not allowed or
                    // unknown, then named "Missing"; only allowed, known ones are also added to
                    // the vehicle with AddAllowedActivity.
                    for (int i = 0; i < configuredUserDefinedActivities.Count; i++)
                    {
                        activity = ModelDataHolder.UserDefinedActivities.FindActivity(ActivityTypeEnum.User, configuredUserDefinedActivities[i].TypeID);
                        if (configuredUserDefinedActivities[i].Allowed)
                        {
                            if (activity != null)
                            {
                                vehicle.AddAllowedActivity(configuredUserDefinedActivities[i]);
                            }
                        }
                        HostControl.ShowActivityTimes(ActivityTypeEnum.User, 
                            configuredUserDefinedActivities[i].TypeID, 
                            actCategory, 
                            configuredUserDefinedActivities[i].TimeType,
                            activity != null ? activity.ActivityName : "Missing");
                    }
                }
            }

            switch (actCategory)
            {
                case ActivityCategoryEnum.Development:
                    // The work copy gets a new list holding the same entries, so it does not share
                    // the control's list object.
                    vehicle.UserDefinedActivities = configuredUserDefinedActivities != null ? new List<ActivityInfoForUserActivity>(configuredUserDefinedActivities) : null;
                    break;
            }

            // Refills the combo box and resizes the development panel after the work copy is
            // updated.
            FillPreferredActivityList();
            this.panelAllowedActivitiesDevelopment.Height = allowedActivitiesControlDevelopment.HeightDisplay + allowedActivitiesControlDevelopment.Top;
        }

        private void allowedActivitiesControl1_ConfiguredUserDefinedActivitiesChangedEvent()
        {

        }
		
		private void allowedActivitiesControl1_AllowedActivitiesChangedEvent()
        {
		}

		private void buttonColor_Click(object sender, System.EventArgs e)
		{
			// Tag is set so that SaveData writes VehicleColor to every selected vehicle.
			if (ChangeColor(ref this.VehicleColor))
			{
				((Button)sender).Tag = 1;								// make sure it's recognized as changed
				DrawButtonIcon((Button)sender, this.VehicleColor);  // show new color in button
				ControlValueChanged(sender, e);
			}
		}
		
		/// <summary>
		/// Shared handler for value edits, such as the preparation time's TextChanged.
		/// </summary>
		private void OnControlValueChanged(object sender, System.EventArgs e)
		{
			ControlValueChanged(sender, e);
		}

        #endregion

        private void allowedActivitiesControlProduction_Resize(object sender, EventArgs e)
        {
            // The parent panel follows the list with an 8-pixel margin; example: Top 33 and height
            // 101 give Bottom 134 and a panel height of 142. The cast requires the parent to be a
            // Panel.
            Control c = (Control)sender;
            Panel p = (Panel)c.Parent;
            p.Height = c.Bottom + 8;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelAllowedActivitiesDevelopment = new System.Windows.Forms.Panel();
            this.allowedActivitiesControlDevelopment = new MineSimulator.Controls.AllowedActivitiesControl();
            this.labelAllowedActivity = new System.Windows.Forms.Label();
            this.comboBoxPreferredActivity = new System.Windows.Forms.ComboBox();
            this.labelPreferredActivity = new System.Windows.Forms.Label();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelPreparation = new System.Windows.Forms.Panel();
            this.buttonColor = new System.Windows.Forms.Button();
            this.textBoxPrepareTime = new C1.Win.C1Input.C1NumericEdit();
            this.labelPrepareTime = new System.Windows.Forms.Label();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelAllowedActivtiesProduction = new System.Windows.Forms.Panel();
            this.allowedActivitiesControlProduction = new MineSimulator.Controls.AllowedActivitiesControl();
            this.label1 = new System.Windows.Forms.Label();
            this.panelPreferredActivity = new System.Windows.Forms.Panel();
            this.panelAllowedActivitiesDevelopment.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelPreparation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            this.panelRight.SuspendLayout();
            this.panelAllowedActivtiesProduction.SuspendLayout();
            this.panelPreferredActivity.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelAllowedActivitiesDevelopment
            // 
            this.panelAllowedActivitiesDevelopment.Controls.Add(this.allowedActivitiesControlDevelopment);
            this.panelAllowedActivitiesDevelopment.Controls.Add(this.labelAllowedActivity);
            this.panelAllowedActivitiesDevelopment.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAllowedActivitiesDevelopment.Location = new System.Drawing.Point(0, 34);
            this.panelAllowedActivitiesDevelopment.Name = "panelAllowedActivitiesDevelopment";
            this.panelAllowedActivitiesDevelopment.Size = new System.Drawing.Size(254, 62);
            this.panelAllowedActivitiesDevelopment.TabIndex = 10;
            // 
            // allowedActivitiesControlDevelopment
            // 
            this.allowedActivitiesControlDevelopment.AllowConfigureUserDefinedActivties = false;
            this.allowedActivitiesControlDevelopment.DisplayUserDefinedActivties = false;
            this.allowedActivitiesControlDevelopment.Location = new System.Drawing.Point(3, 33);
            this.allowedActivitiesControlDevelopment.Name = "allowedActivitiesControlDevelopment";
            this.allowedActivitiesControlDevelopment.ShowAllCheckbox = true;
            this.allowedActivitiesControlDevelopment.Size = new System.Drawing.Size(215, 21);
            this.allowedActivitiesControlDevelopment.TabIndex = 2;
            this.allowedActivitiesControlDevelopment.AllowedActivitiesChangedEvent += new MineSimulator.Controls.AllowedActivitiesControl.AllowedActivitiesChangedDelegate(this.allowedActivitiesControl1_AllowedActivitiesChangedEvent);
            this.allowedActivitiesControlDevelopment.ConfiguredUserDefinedActivitiesChangedEvent += new MineSimulator.Controls.AllowedActivitiesControl.ConfiguredUserDefinedActivitiesChangedDelegate(this.allowedActivitiesControl1_ConfiguredUserDefinedActivitiesChangedEvent);
            // 
            // labelAllowedActivity
            // 
            this.labelAllowedActivity.Location = new System.Drawing.Point(0, 8);
            this.labelAllowedActivity.Name = "labelAllowedActivity";
            this.labelAllowedActivity.Size = new System.Drawing.Size(187, 16);
            this.labelAllowedActivity.TabIndex = 0;
            this.labelAllowedActivity.Text = "Allowed activites (development):";
            // 
            // comboBoxPreferredActivity
            // 
            this.comboBoxPreferredActivity.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxPreferredActivity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPreferredActivity.Location = new System.Drawing.Point(113, 18);
            this.comboBoxPreferredActivity.Name = "comboBoxPreferredActivity";
            this.comboBoxPreferredActivity.Size = new System.Drawing.Size(126, 21);
            this.comboBoxPreferredActivity.TabIndex = 1;
            // 
            // labelPreferredActivity
            // 
            this.labelPreferredActivity.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelPreferredActivity.Location = new System.Drawing.Point(6, 21);
            this.labelPreferredActivity.Name = "labelPreferredActivity";
            this.labelPreferredActivity.Size = new System.Drawing.Size(136, 16);
            this.labelPreferredActivity.TabIndex = 0;
            this.labelPreferredActivity.Text = "Preferred activity:";
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.panelAllowedActivitiesDevelopment);
            this.panelLeft.Controls.Add(this.panelPreparation);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(254, 244);
            this.panelLeft.TabIndex = 11;
            // 
            // panelPreparation
            // 
            this.panelPreparation.Controls.Add(this.buttonColor);
            this.panelPreparation.Controls.Add(this.textBoxPrepareTime);
            this.panelPreparation.Controls.Add(this.labelPrepareTime);
            this.panelPreparation.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPreparation.Location = new System.Drawing.Point(0, 0);
            this.panelPreparation.Name = "panelPreparation";
            this.panelPreparation.Size = new System.Drawing.Size(254, 34);
            this.panelPreparation.TabIndex = 0;
            // 
            // buttonColor
            // 
            this.buttonColor.Location = new System.Drawing.Point(214, 1);
            this.buttonColor.Name = "buttonColor";
            this.buttonColor.Size = new System.Drawing.Size(24, 23);
            this.buttonColor.TabIndex = 48;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // textBoxPrepareTime
            // 
            this.textBoxPrepareTime.Location = new System.Drawing.Point(123, 3);
            this.textBoxPrepareTime.Name = "textBoxPrepareTime";
            this.textBoxPrepareTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        0,
                        0,
                        0,
                        0}), null, true, true)});
            this.textBoxPrepareTime.Size = new System.Drawing.Size(64, 20);
            this.textBoxPrepareTime.TabIndex = 47;
            this.textBoxPrepareTime.Tag = null;
            this.textBoxPrepareTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxPrepareTime.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelPrepareTime
            // 
            this.labelPrepareTime.Location = new System.Drawing.Point(3, 6);
            this.labelPrepareTime.Name = "labelPrepareTime";
            this.labelPrepareTime.Size = new System.Drawing.Size(128, 16);
            this.labelPrepareTime.TabIndex = 46;
            this.labelPrepareTime.Text = "Preparation time(min):";
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.panelAllowedActivtiesProduction);
            this.panelRight.Controls.Add(this.panelPreferredActivity);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(254, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(242, 244);
            this.panelRight.TabIndex = 12;
            // 
            // panelAllowedActivtiesProduction
            // 
            this.panelAllowedActivtiesProduction.Controls.Add(this.allowedActivitiesControlProduction);
            this.panelAllowedActivtiesProduction.Controls.Add(this.label1);
            this.panelAllowedActivtiesProduction.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAllowedActivtiesProduction.Location = new System.Drawing.Point(0, 58);
            this.panelAllowedActivtiesProduction.Name = "panelAllowedActivtiesProduction";
            this.panelAllowedActivtiesProduction.Size = new System.Drawing.Size(242, 62);
            this.panelAllowedActivtiesProduction.TabIndex = 12;
            this.panelAllowedActivtiesProduction.Visible = false;
            // 
            // allowedActivitiesControlProduction
            // 
            this.allowedActivitiesControlProduction.AllowConfigureUserDefinedActivties = false;
            this.allowedActivitiesControlProduction.DisplayUserDefinedActivties = false;
            this.allowedActivitiesControlProduction.Location = new System.Drawing.Point(3, 33);
            this.allowedActivitiesControlProduction.Name = "allowedActivitiesControlProduction";
            this.allowedActivitiesControlProduction.ShowAllCheckbox = true;
            this.allowedActivitiesControlProduction.Size = new System.Drawing.Size(215, 21);
            this.allowedActivitiesControlProduction.TabIndex = 2;
            this.allowedActivitiesControlProduction.ActivityChangedEvent += new MineSimulator.Controls.AllowedActivitiesControl.ActivityChangedDelegate(this.allowedActivitiesControl_ActivityChangedEvent);
            this.allowedActivitiesControlProduction.Resize += new System.EventHandler(this.allowedActivitiesControlProduction_Resize);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(171, 22);
            this.label1.TabIndex = 0;
            this.label1.Text = "Allowed activites (production):";
            // 
            // panelPreferredActivity
            // 
            this.panelPreferredActivity.Controls.Add(this.comboBoxPreferredActivity);
            this.panelPreferredActivity.Controls.Add(this.labelPreferredActivity);
            this.panelPreferredActivity.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPreferredActivity.Location = new System.Drawing.Point(0, 0);
            this.panelPreferredActivity.Name = "panelPreferredActivity";
            this.panelPreferredActivity.Size = new System.Drawing.Size(242, 58);
            this.panelPreferredActivity.TabIndex = 11;
            // 
            // VehicleGeneralPropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.panelLeft);
            this.Name = "VehicleGeneralPropertyControl";
            this.Size = new System.Drawing.Size(496, 244);
            this.Resize += new System.EventHandler(this.VehicleGeneralPropertyControl_Resize);
            this.panelAllowedActivitiesDevelopment.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelPreparation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            this.panelRight.ResumeLayout(false);
            this.panelAllowedActivtiesProduction.ResumeLayout(false);
            this.panelPreferredActivity.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
