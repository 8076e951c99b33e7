/*
 * Edits one loader vehicle in a panel of stacked sections. The constructor stores the vehicle and
 * its callbacks, and the Load event runs LoadData to fill every control from the vehicle. SaveData
 * checks the load and dump grid and then writes the control values back. While LoadData fills the
 * controls, EnableDirtyFlag is off, so the shared change handlers call DirtyCallback only for
 * edits made afterwards. All sections are docked to the top, and Init, LoadData,
 * ShowAdvancedControls and the allowed activities handler each add or subtract section heights
 * from the box height by hand. Several edit buttons open dialogs whose confirmed result is stored
 * on the vehicle at once, without waiting for SaveData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using SyvoLia.Baseclasses;
using MineSimulator.Dialog_boxes;


using NETFlexGrid;

using C1.Win.C1FlexGrid;
using static SyvoLia.Baseclasses.Activity;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
    /// A special form for the Small loader vehicle. Used in Road and Bench faces.
	/// </summary>
    public class PropertySmallLoaderVehicle : PropertyBox
	{
		/// <summary>
		/// The vehicle being edited. SaveData writes into it, and the resource pool, time
		/// performance, availability and work rule buttons write into it as soon as their dialogs
		/// are confirmed with changes.
		/// </summary>
		private GraphicLoaderVehicle ThisVehicle;
        /// <summary>
        /// Called as is by the preventive maintenance button; this panel edits no maintenance data
        /// itself.
        /// </summary>
        private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
		/// <summary>
		/// Reports the vehicle as modified. The change handlers call it only while EnableDirtyFlag
		/// is true, and some dialog handlers call it directly.
		/// </summary>
		private DirtyDelegate DirtyCallback;

		/// <summary>
		/// Colour picked in the colour dialog, held here until SaveData copies it to the vehicle.
		/// </summary>
		private System.Drawing.Color VehicleColor;

        /// <summary>
        /// Gate for the change handlers. LoadData turns it off while it fills the controls and
        /// turns it on again at its end.
        /// </summary>
        private bool EnableDirtyFlag = true;

		/// <summary>
		/// Constructor
		/// </summary>
        public PropertySmallLoaderVehicle(GraphicLoaderVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();

			// The callbacks are stored before the Load event, because LoadData passes
			// DirtyCallback on to the allowed activities control.
			DirtyCallback = dirtyCallback;
            PMCallback = pmCallback;
			// Init works from global settings only, so it can run before ThisVehicle is assigned.
			Init();

            // Replaces the designer caption. In a label, the doubled ampersand shows a single
            // ampersand instead of marking a mnemonic.
            labelActivityTimes.Text = "Load&&dump times (sec/bucket)";

			//Fyller innehållet
			ThisVehicle = veh;
            // Tooltips are set only once per shared ToolTip. If this control already has a tooltip
            // text, the setup is skipped.
            if (toolTip != null && toolTip.GetToolTip(this) == "")
            {
                SetToolTips(toolTip);
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are disposed only when disposing is true, and the base call runs in
			// both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Adjusts the layout from global settings: it hides the resource section when there are no
        /// resource pools, puts the unit texts into the capacity and cleaning captions, and hides
        /// the work rules section unless TESTNEWSHIFT is set.
        /// </summary>
        private void Init()
        {
            // No resource pool for SMP 
            if (DataStorage.Instance.ResourcePools == null)
            {
                panelResource.Visible = false;
                // The box height is tracked by hand, because every panel is docked to the top.
                // Each hidden panel's height must be taken off, or a gap is left at the bottom.
                this.Height -= panelResource.Height;
            }
            // The unit text in the caption comes from the same settings that LoadData and SaveData
            // use to convert the capacity, so the caption and the value agree.
            labelTrammingCapacity.Text = string.Format(DataStorageResource.PropertySmallLoader_Capacity_Text, DataStorage.Instance.Settings.SmallWeightString);
            labelCleaningCaption.Text = string.Format(DataStorageResource.Label_CleaningActivityTimes_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);

            if (!DataStorage.Instance.TESTNEWSHIFT)
            {
                panelWorkRules.Visible = false;
            }
        }

        /// <summary>
        /// Returns false with the grid error text when the load and dump grid fails its check.
        /// Otherwise it writes the controls back into ThisVehicle and clears ModifiedNotSaved. When
        /// LoadData never ran, nothing is written and the result is true.
        /// </summary>
        public override bool SaveData(out string error)
		{
			error = "";
			
			if (DataLoaded)
			{
                string _error = "";
                // Only the load and dump grid is checked. An error stops the save before any value
                // is written, so the vehicle is never partly updated.
                if (!DataStorage.Instance.VerifyActivityTable(netFlexGridLoadDumpTimes, false, out _error))
                {
                    error += _error + "\n";
                }
                if (error != "")
                {
                    return false;
                }

                // VehicleColor differs from the vehicle's colour only after a confirmed colour
                // dialog; otherwise the same value is written back.
                ThisVehicle.VehicleColor = VehicleColor;

                ThisVehicle.UseFillFactor = checkBoxUseFillFactor.Checked;

                // The field shows the scoop capacity in the chosen small weight unit, while the
                // vehicle keeps kilos as an int. The cast drops any fraction.
                ThisVehicle.TrammingCapacity = (int)DataStorage.Instance.Settings.Convert2KilosFromSmallWeight(Convert.ToDouble(textBoxTrammingCapacity.Value));
		
				//Allowed activities
                ThisVehicle.AllowedActivities = allowedActivitiesControl1.AllowedActivities;

                // Preferred Activity
                ActivityTypeInfo info = null;
                // Needs a selected item. FillPreferredActivityList always ends with index 0 or
                // higher whenever the list has items, and it always adds tramming first.
                info = (ActivityTypeInfo)comboBoxPreferredActivity.Items[comboBoxPreferredActivity.SelectedIndex];
                ThisVehicle.PreferredActivity = ((ActivityTypeInfo)info).ActivityType;

                ThisVehicle.PrioritizeFaces = checkBoxPrioritizeLoadingAtFace.Checked;
                ThisVehicle.PrioritiseAreas = checkBoxPrioritiseAreas.Checked;

                //Cleaning activity times
                DataStorage.Instance.SaveActivityTable(this.netFlexGridCleaningActivityTimes, ActivityTimeTypeEnum.TimeClass, 60, null);

				//Load&dump activity times
                DataStorage.Instance.SaveActivityTable(this.netFlexGridLoadDumpTimes, ActivityTimeTypeEnum.Default, 1, null);

                //Activity times
                DataStorage.Instance.SaveActivityTable(this.netFlexGridActivityTimes, ActivityTimeTypeEnum.Default, 60, null);

                // Convert.ToInt32 rounds to the nearest whole number, with halves going to the
                // even number: 2.5 hours gives 2 and 3.5 gives 4. The capacity cast above drops
                // the fraction instead.
                ThisVehicle.VehicleHours = Convert.ToInt32(textBoxVehicleHours.Value);

                // The designer limits this field to 1 to 100 and gives it double data, so the same
                // rounding applies: 99.5 is stored as 100.
                ThisVehicle.GeneralAvailability = Convert.ToInt32(textBoxGeneralAvailability.Value);

                ThisVehicle.LTSettings.Enable = checkBoxEnableLTStatistics.Checked;
                // Turning statistics on also turns on the dump and hauled amounts. Turning them
                // off leaves those two flags as they were.
                if (checkBoxEnableLTStatistics.Checked)
                {
                    ThisVehicle.LTSettings.DumpAmount = true;
                    ThisVehicle.LTSettings.HauledAmount = true;
                }

				// The start date is written even when UseStartDate is off, so the picked date is
				// kept for the next load.
				ThisVehicle.UseStartDate = checkBoxUseStartDate.Checked;
				ThisVehicle.StartDate = dateTimePickerStartDate.Value;

				ThisVehicle.UseEndDate = checkBoxUseEndDate.Checked;
				// The end date is stored one day past the picked day, so the whole picked day
				// counts as inside the period. LoadData subtracts the day again, and the two steps
				// must stay paired or the date drifts by a day on every load and save.
				ThisVehicle.EndDate = dateTimePickerEndDate.Value.AddDays(1);

				// Reached only after every write; the error path returns earlier and leaves this
				// flag as it was.
				ThisVehicle.ModifiedNotSaved = false;
			}
			// Also true when DataLoaded is false, because no control holds vehicle data then.
			return true;
		}

		/// <summary>
		/// Verify the inforamtion
		/// </summary>
		/// <param name="error"></param>
		/// <returns></returns>
        public override bool Verify(out string error)
		{
            error = "";

            // Before LoadData the grid holds no vehicle data, so an unloaded panel returns true.
            if (DataLoaded)
            {
                // This is the same check SaveData runs first, so a panel that passes here also
                // passes that step of SaveData.
                DataStorage.Instance.VerifyActivityTable(this.netFlexGridLoadDumpTimes, false, out error);
            }
			if (error != "")
			{
				return false;
			}
			return true;
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="veh"></param>
        private void LoadData(GraphicLoaderVehicle veh)
        {
            // Fills every control from veh and fits the section heights to the content. Setting
            // DataLoaded first tells SaveData and Verify that the controls now hold vehicle data.
            DataLoaded = true;
            // Filling the controls below raises their change events. With this flag off, those
            // events do not report the vehicle as modified just because the panel was opened; it
            // is set back to true at the end of this method.
            EnableDirtyFlag = false;

            // First hide parts that is not to be used, and set proper heights

            // Backfill panel is no longer used
            panelBackfill.Visible = false;
            // The backfill panel is hidden and its height taken off on every load. This relies on
            // LoadData running once, from the Load event.
            this.Height -= panelBackfill.Height;

            //Ger input verdierna
            textBoxTrammingCapacity.Value = DataStorage.Instance.Settings.Convert2SmallWeightFromKilos(veh.TrammingCapacity);

            checkBoxUseFillFactor.Checked = veh.UseFillFactor;

            // The colour is copied into the pending field, so SaveData writes back the same value
            // when the colour dialog is not used.
            VehicleColor = veh.VehicleColor;
            // Draws the colour swatch on the button from the stored vehicle colour.
            DrawButtonIcon(buttonColor, veh.VehicleColor);

            //Load/dump times för SMP
            DistributionInfoList info = null;
            // The load times come first. The variable info is then reused for the two dump rows
            // below.
            info = veh.LoadTimes;

            int j = 0;
            
            // This local named Height hides the control's Height property for the rest of the
            // method. That is why the box itself is always written as this.Height below.
            int Height = allowedActivitiesControl1.Height;
            // DirtyCallback is handed to the control as is, so EnableDirtyFlag has no effect on
            // anything that control reports.
            allowedActivitiesControl1.LoadData(DirtyCallback, veh.PossibleActivities, veh.AllowedActivities);
            // The allowed activities control can change its own height while loading. The
            // difference is added to the activity panel and to the whole property box so the
            // docked panels below are not overlapped.
            Height = allowedActivitiesControl1.Height - Height;

            // Example: if the control grows from 21 to 42 pixels, the difference of 21 is added to
            // both the activity section and the box. If the control shrinks, the difference is
            // negative and both get smaller.
            this.panelActivity.Height += Height;
            this.Height += Height;

            // Called directly because loading the control does not raise the event here. It shows
            // or hides the time panels for the current allowed activities and fills the preferred
            // activity list; without it the combo box would be empty and SaveData would index with
            // -1.
            allowedActivitiesControl1_AllowedActivitiesChangedEvent(allowedActivitiesControl1.AllowedActivities);
            

            //lägger till kolumnerna
            string[] caption = DataStorage.Instance.ValueCaptions;
            // Column 0 holds the row caption, so the grid needs one column more than there are
            // value captions. The captions go into columns 1 and up.
            this.netFlexGridLoadDumpTimes.Cols.Count = caption.Length + 1;
			// Example: three value captions give four columns. The captions go into columns 1 to 3
			// at 40 pixels each, the same widths the designer sets.
			for (j = 0; j < caption.Length; j++)
			{
				this.netFlexGridLoadDumpTimes.Cols[j + 1].Caption = caption[j];
				this.netFlexGridLoadDumpTimes.Cols[j + 1].Width = 40;
			}
            // The first table call is the only one with the fourth argument true, and the next two
            // calls pass false. The order Load, Dump, Dump truck fixes the row order in the grid.
            DataStorage.Instance.CreateActivityTimeTable(netFlexGridLoadDumpTimes, info, ActivityTimeTypeEnum.Default, true, 1, false, "Load time");

            // The dump rows use the same grid, time type and factor 1 as the load rows. SaveData
            // writes this grid back with the Default type and factor 1, and the two sides must
            // agree.
            info = veh.DumpTimes;
            DataStorage.Instance.CreateActivityTimeTable(netFlexGridLoadDumpTimes, info, ActivityTimeTypeEnum.Default, false, 1, false, "Dump time");

            info = veh.DumpTimes2Truck;
            DataStorage.Instance.CreateActivityTimeTable(netFlexGridLoadDumpTimes, info, ActivityTimeTypeEnum.Default, false, 1, false, "Dump truck");

            this.netFlexGridLoadDumpTimes.OnRowColChanged();

            //Activity times
            Height = this.netFlexGridActivityTimes.Height;
            // This grid is built with the Default type and factor 60, which matches its
            // SaveActivityTable call in SaveData.
            DataStorage.Instance.CreateActivityTimeTable(netFlexGridActivityTimes, veh.ActivityTimes, ActivityTimeTypeEnum.Default, true, 60, false, null);
            // This is the height the grid needs to show every row, minus its current height. The
            // panel and the box grow by this amount. Example: 3 rows of 17 pixels shown in a 24
            // pixel grid gives 51 - 24 = 27.
            Height = this.netFlexGridActivityTimes.Rows[0].HeightDisplay * this.netFlexGridActivityTimes.Rows.Count - Height;
            // The extra 4 pixels in each direction leave room for the grid border.
            netFlexGridActivityTimes.SetMaximumSize(new Size(this.netFlexGridActivityTimes.Width + 4, this.netFlexGridActivityTimes.Height + Height + 4));

            // The section and the box grow by the same amount, so the sections docked below move
            // down instead of being covered.
            this.panelActivityTimes3.Height += Height;
            this.Height += Height;

            this.netFlexGridActivityTimes.OnRowColChanged();


            // Cleaning activity times
            Height = this.netFlexGridCleaningActivityTimes.Height;
            // Cleaning times use the TimeClass type and factor 60, matching their save call. The
            // height fitting below is the same as for the activity grid.
            DataStorage.Instance.CreateActivityTimeTable(netFlexGridCleaningActivityTimes, veh.CleaningActivityTimes, ActivityTimeTypeEnum.TimeClass, true, 60, false, null);
            Height = this.netFlexGridCleaningActivityTimes.Rows[0].HeightDisplay * this.netFlexGridCleaningActivityTimes.Rows.Count - Height;
            netFlexGridCleaningActivityTimes.SetMaximumSize(new Size(this.netFlexGridCleaningActivityTimes.Width + 4, this.netFlexGridCleaningActivityTimes.Height + Height + 4));

            this.panelCleaningTimes.Height += Height;
            this.Height += Height;
            
            this.netFlexGridCleaningActivityTimes.OnRowColChanged();

            // These three calls set labels and button colours from the vehicle. The same methods
            // run again after their dialogs change the vehicle.
            SetResourcePoolInfo();
            SetTimePerformance();
            SetGeneralAvailability();

			string tmpString = "";
            tmpString = string.Format("Activity_{0}_Name", ActivityTypeEnum.Tramming);
			tmpString = DataStorage.LanguageResource.GetString(tmpString);
            // Vehicle hours and availability are shown as stored. SaveData rounds them back to
            // whole numbers.
            this.textBoxVehicleHours.Value = veh.VehicleHours;
            this.textBoxGeneralAvailability.Value = veh.GeneralAvailability;
            // The check box shows only Enable. The dump and hauled amount flags have no control
            // here.
            this.checkBoxEnableLTStatistics.Checked = veh.LTSettings.Enable;
			
			this.checkBoxPrioritizeLoadingAtFace.Checked = veh.PrioritizeFaces;
            this.checkBoxPrioritiseAreas.Checked = veh.PrioritiseAreas;

            // ThisVehicle is read here while the lines above read veh. From the Load event both
            // are the vehicle set in the constructor.
            checkBoxUseStartDate.Checked = ThisVehicle.UseStartDate;
            // Setting the start picker runs its handler, which may push the end picker up to the
            // start. The end value set below then applies, and if it is earlier than the start,
            // the end handler pulls the start back to it.
            dateTimePickerStartDate.Value = ThisVehicle.StartDate;

            checkBoxUseEndDate.Checked = ThisVehicle.UseEndDate;
            // The picker shows the last included day, while EndDate is stored one day later as an
            // exclusive bound; SaveData adds the day back. Example: stored 2024-03-11 00:00 shows
            // as 2024-03-10, and saving without a change gives 2024-03-11 again.
            dateTimePickerEndDate.Value = ThisVehicle.EndDate.AddDays(-1);

            // Sets the work rules label from the vehicle.
            CheckWorkRules();
			// Only from here on do control changes reach DirtyCallback. Any early return added
			// above this line would leave the panel unable to report edits.
			this.EnableDirtyFlag = true;
		}

        #region Toolbox

        /// <summary>
        /// Changes only the label text. A null pool list and an empty one give the same text.
        /// </summary>
        private void SetResourcePoolInfo()
        {
            if (ThisVehicle.ResourcePools != null && ThisVehicle.ResourcePools.Count > 0)
            {
                labelResourceInfo.Text = "Resource pool used";
            }
            else
            {
                labelResourceInfo.Text = "No resource pool used";
            }

        }

        /// <summary>
        /// Gives this control its own text as well, which is the value the constructor checks to
        /// skip a second setup on the same shared tooltip.
        /// </summary>
        protected void SetToolTips(ToolTip toolTip)
        {
            toolTip.SetToolTip(this, "Loader properties");
            toolTip.SetToolTip(netFlexGridActivityTimes, "The time to load one scoop, and to dump into location or truck. Note! Only the actual loading and dumping, not any tramming or turn around.");
            toolTip.SetToolTip(comboBoxPreferredActivity, "The preferred activity to choose, if there are several available to choose from.");
            toolTip.SetToolTip(textBoxGeneralAvailability, "The amount of the scheduled time the vehicle is within the development process. The other time can be with activities not within the development process.");
            toolTip.SetToolTip(textBoxTrammingCapacity, "The capacity of the scoop");
            toolTip.SetToolTip(checkBoxEnableLTStatistics, "This enables fine-graded statistics for the loading and transport.");
            toolTip.SetToolTip(checkBoxUseFillFactor, "If unchecked, it will always load 100% of its capacity, otherwise it will use the fill factor of the rock it loads.");
            toolTip.SetToolTip(textBoxVehicleHours, "Vehicle's engine hour at start of simulation. This controls which PM and availability numbers to use.");
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="col"></param>
        private void DrawButtonIcon(Button btn, System.Drawing.Color col)
        {
            // The swatch is 16 by 16 pixels, filled from 0,0 with width and height 15.
            System.Drawing.Bitmap smallBmp = new System.Drawing.Bitmap(16, 16);
            System.Drawing.Graphics gSmall = System.Drawing.Graphics.FromImage(smallBmp);

            // The brush is disposed after the fill, while the bitmap stays in use as the button
            // image.
            using (System.Drawing.Brush dBrush = new System.Drawing.SolidBrush(col))
            {
                gSmall.FillRectangle(dBrush, 0, 0, 15, 15);
            }
            btn.Image = smallBmp;
            // Refresh repaints the button at once with the new swatch.
            btn.Refresh();
        }

        /// <summary>
        /// Returns true only when the dialog is confirmed, and then writes the new colour back
        /// through ref. The colour reaches the vehicle only on SaveData.
        /// </summary>
        private bool ChangeColor(ref System.Drawing.Color col)
        {
            ColorDialog dlg = new ColorDialog();
            // The dialog opens at the current colour, so confirming it without a change gives back
            // the same value.
            dlg.Color = col;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                col = dlg.Color;
                // Null arguments are enough here, because the handler only checks EnableDirtyFlag
                // before calling DirtyCallback.
                ControlValueChanged(null, null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the preferred activities possible for the vehicle to have selected.
        /// </summary>
        private void FillPreferredActivityList()
        {
            // Keeps the current choice across a refill. It falls back to the vehicle's stored
            // value when nothing is selected yet, as on the first fill.
            List<ActivityTypeEnum> allowedActivities = allowedActivitiesControl1.AllowedActivities;
            ActivityTypeEnum currentSetting;
            // Store previous selection
            if (comboBoxPreferredActivity.SelectedIndex >= 0)
            {
                currentSetting = ((ActivityTypeInfo)comboBoxPreferredActivity.Items[comboBoxPreferredActivity.SelectedIndex]).ActivityType;
            }
            else
            {
                currentSetting = ThisVehicle.PreferredActivity;
            }
            // Clearing the items sets the selection back to -1, which is why the current choice is
            // read first.
            comboBoxPreferredActivity.Items.Clear();

            string tmpString = "";

            // Selecting tramming is allowed always
            tmpString = string.Format("Activity_{0}_Name", ActivityTypeEnum.Tramming);
            tmpString = DataStorage.LanguageResource.GetString(tmpString);
            // Tramming is always the first item, so index 0 is a valid fallback.
            comboBoxPreferredActivity.Items.Add(new ActivityTypeInfo(ActivityTypeEnum.Tramming, Guid.Empty, tmpString));
            // This compares the vehicle's stored value, not currentSetting. When another activity
            // was picked and is still allowed, the loop below moves the selection on to it.
            if (ThisVehicle.PreferredActivity == ActivityTypeEnum.Tramming)
            {
                comboBoxPreferredActivity.SelectedIndex = 0;
            }

            // Sort activities in a correct sorting order.
            List<ActivityTypeEnum> addActivities = new List<ActivityTypeEnum>();

            if (allowedActivities != null)
            {
                // Add back activity types to be selected
                for (int i = 0; i < allowedActivities.Count; i++)
                {
                    // Example: the allowed list Tramming, Dump, Loading with Loading chosen before
                    // gives the items Tramming, Dump, Loading and selects index 2.
                    switch (allowedActivities[i])
                    {
                        case ActivityTypeEnum.Tramming:
                            break;
                        case ActivityTypeEnum.Loading:
                            addActivities.Add(ActivityTypeEnum.Loading);
                            break;
                        case ActivityTypeEnum.Dump:
                            addActivities.Add(ActivityTypeEnum.Dump);
                            break;
                        case ActivityTypeEnum.FaceCleaning:                                                       
                            addActivities.Add(ActivityTypeEnum.FaceCleaning);
                            break;
                        default:
                            // Only tramming, loading, dump and face cleaning are accepted. Any
                            // other allowed activity throws here.
                            throw new Exception(string.Format("The activity {0} isn't supported for the loader vehicle!", allowedActivities[i]));
                    }
                }
            }
            else
            {
                // A null allowed list means everything possible is allowed, and then the possible
                // activities are listed without the check above.
                addActivities.AddRange(ThisVehicle.PossibleActivities);
            }

            // Sort activities
            for (int i = 0; i < addActivities.Count; i++)
            {
                // For bolt drilling the resource key is built from a literal name. Every other
                // activity uses its enum name.
                if (addActivities[i] == ActivityTypeEnum.BoltDrilling)
                {
                    tmpString = DataStorage.LanguageResource.GetString(string.Format("Activity_{0}_Name", "BoltDrilling"));
                }
                else
                {
                    tmpString = DataStorage.LanguageResource.GetString(string.Format("Activity_{0}_Name", addActivities[i]));
                }
                comboBoxPreferredActivity.Items.Add(new ActivityTypeInfo((ActivityTypeEnum)addActivities[i], Guid.Empty, tmpString));
                // Return preferred setting
                if (currentSetting == addActivities[i])
                {
                    // Each selection change raises SelectedIndexChanged and so reaches
                    // ControlValueChanged. During LoadData the flag keeps this from marking the
                    // vehicle modified.
                    comboBoxPreferredActivity.SelectedIndex = comboBoxPreferredActivity.Items.Count - 1;
                }
            }
            // When the previous choice is no longer allowed, the selection falls back to tramming.
            if (comboBoxPreferredActivity.SelectedIndex < 0)
            {
                comboBoxPreferredActivity.SelectedIndex = 0;
            }

        }

        #endregion
        #region Properties

        /// <summary>
        /// Shows or hides the advanced section, and also the resource section when resource pools
        /// exist, and adjusts the box height to match.
        /// </summary>
        public override bool ShowAdvancedControls
        {
            get
            {
                return base.ShowAdvancedControls;
            }
            set
            {
                // Height changes only when the state really changes, so setting the same value
                // twice does not grow or shrink the box twice.
                if (value != showAdvancedControls)
                {
                    // Example with the designer sizes: the advanced section's 136 plus the
                    // resource section's 56 gives 192 pixels added or removed. Without resource
                    // pools only 136 is used, since Init already hid that section and took its
                    // height off.
                    int heightChange = this.panelAdvanced.Height;
                    
                    // No resource pool for SMP
                    if (DataStorage.Instance.ResourcePools != null)
                    {
                        heightChange += this.panelResource.Height;
                        this.panelResource.Visible = value;
                    }
                    
                    this.panelAdvanced.Visible = value;
                    
                    if (value)
                    {
                        this.Height += heightChange;
                    }
                    else
                    {
                        this.Height -= heightChange;
                    }
                    // The base value is updated last, so the comparison above sees the old state
                    // on the next call.
                    base.ShowAdvancedControls = value;
                }
            }
        }

        #endregion
        #region Events

        /// <summary>
        /// Shared handler for the value and check changes of most inputs. It calls DirtyCallback
        /// only once loading has finished.
        /// </summary>
        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        /// <summary>
        /// Passes the click on to the callback given in the constructor.
        /// </summary>
        private void buttonEditPM_Click(object sender, System.EventArgs e)
        {
            PMCallback();
        }

        /// <summary>
        /// Grid version of the same gate. It is wired to AfterEdit and CellChanged of the load and
        /// dump grid and the activity grid, and to CellChanged of the cleaning grid.
        /// </summary>
        private void GridValueChanged(object sender, RowColEventArgs e)
        {
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void buttonEditTimeAffection_Click(object sender, System.EventArgs e)
        {
            // The form receives the vehicle itself. This handler reports a change only when the
            // result is OK and the form is dirty.
            TimeAffectionForm form = new TimeAffectionForm(ThisVehicle);
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (form.Dirty)
                {
                    DirtyCallback();
                }
            }
        }

        private void checkBoxUseStartDate_CheckedChanged(object sender, System.EventArgs e)
        {
            // The label and the picker follow the check box, both on user clicks and when LoadData
            // sets it.
            labelStartDate.Enabled = dateTimePickerStartDate.Enabled = checkBoxUseStartDate.Checked;
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void checkBoxUseEndDate_CheckedChanged(object sender, System.EventArgs e)
        {
            // Same as for the start date: the label and the picker follow the check box.
            labelEndDate.Enabled = dateTimePickerEndDate.Enabled = checkBoxUseEndDate.Checked;
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void dateTimePickerStartDate_ValueChanged(object sender, System.EventArgs e)
        {
            // The two pickers keep start no later than end by moving the other picker. That
            // picker's own handler then runs, and it finds the order already right.
            if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
            {
                dateTimePickerEndDate.Value = dateTimePickerStartDate.Value;
            }
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void dateTimePickerEndDate_ValueChanged(object sender, System.EventArgs e)
        {
            // Mirror of the start handler: an end date earlier than the start pulls the start back
            // to it, and the start handler then finds the two in order.
            if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
            {
                dateTimePickerStartDate.Value = dateTimePickerEndDate.Value;
            }
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void checkBoxCheckBackfillAfterDump_CheckedChanged(object sender, System.EventArgs e)
        {
            if (EnableDirtyFlag)
            {
                DirtyCallback();
            }
        }

        private void buttonResourcePools_Click_1(object sender, EventArgs e)
        {
            // The form receives the current list. On a confirmed change its ConfiguredList
            // replaces the vehicle's list at once, before SaveData.
            ResourcePoolsForm frm = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, ThisVehicle.ResourcePools);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (frm.Dirty)
                {
                    // The pool list is replaced here, and the vehicle is reported as modified.
                    ThisVehicle.ResourcePools = frm.ConfiguredList;
                    DirtyCallback();
                    SetResourcePoolInfo();
                }
            }
        }

        private void buttonColor_Click(object sender, System.EventArgs e)
        {
            // ChangeColor updates VehicleColor through ref only when the dialog returns OK, so on
            // cancel both the field and the swatch stay as they were.
            if (ChangeColor(ref VehicleColor))
            {
                DrawButtonIcon((Button)sender, VehicleColor);
                ControlValueChanged(sender, e);
            }
        }

        private void PropertySmallLoaderVehicle_Load(object sender, System.EventArgs e)
        {
            // ThisVehicle is already set by the constructor here. All loading and height fitting
            // wait for this event.
            LoadData(ThisVehicle);
        }
              
        #endregion

        #region Designer generated code

        public C1.Win.C1Input.C1NumericEdit textBoxTrammingCapacity;
        private Label labelTrammingCapacity;
        private Label labelAllowedActivity;
        private Label labelPreferredActivity;
        public ComboBox comboBoxPreferredActivity;
        private Panel panelTop;
        private Panel panelActivity;
        private Panel panelActivityTimes1;
        private Label labelActivityTimes;
        private Panel panelActivityTimes3;
        private Label labelActivityTimesFaceCleaning;
        public NETFlexGrid.NETFlexGrid netFlexGridActivityTimes;
        public NETFlexGrid.NETFlexGrid netFlexGridLoadDumpTimes;
        private CheckBox checkBoxUseFillFactor;
        private Panel panelDates;
        private DateTimePicker dateTimePickerEndDate;
        private Label labelEndDate;
        private CheckBox checkBoxUseEndDate;
        private DateTimePicker dateTimePickerStartDate;
        private Label labelStartDate;
        private CheckBox checkBoxUseStartDate;
        private Panel panelPrioritizeLoading;
        private CheckBox checkBoxPrioritizeLoadingAtFace;
        private Panel panelResource;
        private Label labelResourceInfo;
        private Button buttonResourcePools;
        private Label labelResourcePool;
        private Panel panelTimePerformance;
        private Label labelPerformanceInfo;
        private Button buttonEditTimePerformance;
        private Label labelTimePerformanceCaption;
        private CheckBox checkBoxPrioritiseAreas;
        private Panel panelCleaningTimes;
        private Label labelCleaningCaption;
        public NETFlexGrid.NETFlexGrid netFlexGridCleaningActivityTimes;
        private Panel panelAdvanced;
        private Button buttonGeneralAvailability;
        private CheckBox checkBoxEnableLTStatistics;
        private C1.Win.C1Input.C1NumericEdit textBoxGeneralAvailability;
        private Label labelGeneralVehicleAvailability;
        private Button buttonEditTimeAffection;
        private Label label2;
        private Label label3;
        private C1.Win.C1Input.C1NumericEdit textBoxVehicleHours;
        private Button buttonEditPM;
        private Label label1;
        private Panel panelBackfill;
        private Label labelCheckBackfill;
        private Label labelPercentageBackfill;
        private C1.Win.C1Input.C1NumericEdit textBoxBackfillCheckPercentage;
        private SimDataStorage.Controls.AllowedActivitiesControl allowedActivitiesControl1;
        private Button buttonColor;
        private Panel panelWorkRules;
        private Label labelWorkRulesInfo;
        private Button buttonEditWorkRules;
        private Label labelWorkRules;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds the control tree and wires the events. The twelve sections are added in reverse
		/// order, with panelTop last. With top docking, panelTop therefore ends up first and
		/// panelWorkRules last, which matches the designer locations from 0 down to 791.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallLoaderVehicle));
            this.textBoxTrammingCapacity = new C1.Win.C1Input.C1NumericEdit();
            this.labelTrammingCapacity = new System.Windows.Forms.Label();
            this.labelAllowedActivity = new System.Windows.Forms.Label();
            this.labelPreferredActivity = new System.Windows.Forms.Label();
            this.comboBoxPreferredActivity = new System.Windows.Forms.ComboBox();
            this.panelTop = new System.Windows.Forms.Panel();
            this.buttonColor = new System.Windows.Forms.Button();
            this.checkBoxUseFillFactor = new System.Windows.Forms.CheckBox();
            this.panelActivity = new System.Windows.Forms.Panel();
            this.allowedActivitiesControl1 = new SimDataStorage.Controls.AllowedActivitiesControl();
            this.panelActivityTimes1 = new System.Windows.Forms.Panel();
            this.labelActivityTimes = new System.Windows.Forms.Label();
            this.netFlexGridLoadDumpTimes = new NETFlexGrid.NETFlexGrid();
            this.panelActivityTimes3 = new System.Windows.Forms.Panel();
            this.labelActivityTimesFaceCleaning = new System.Windows.Forms.Label();
            this.netFlexGridActivityTimes = new NETFlexGrid.NETFlexGrid();
            this.panelDates = new System.Windows.Forms.Panel();
            this.dateTimePickerEndDate = new System.Windows.Forms.DateTimePicker();
            this.labelEndDate = new System.Windows.Forms.Label();
            this.checkBoxUseEndDate = new System.Windows.Forms.CheckBox();
            this.dateTimePickerStartDate = new System.Windows.Forms.DateTimePicker();
            this.labelStartDate = new System.Windows.Forms.Label();
            this.checkBoxUseStartDate = new System.Windows.Forms.CheckBox();
            this.panelPrioritizeLoading = new System.Windows.Forms.Panel();
            this.checkBoxPrioritiseAreas = new System.Windows.Forms.CheckBox();
            this.checkBoxPrioritizeLoadingAtFace = new System.Windows.Forms.CheckBox();
            this.panelResource = new System.Windows.Forms.Panel();
            this.labelResourceInfo = new System.Windows.Forms.Label();
            this.buttonResourcePools = new System.Windows.Forms.Button();
            this.labelResourcePool = new System.Windows.Forms.Label();
            this.panelTimePerformance = new System.Windows.Forms.Panel();
            this.labelPerformanceInfo = new System.Windows.Forms.Label();
            this.buttonEditTimePerformance = new System.Windows.Forms.Button();
            this.labelTimePerformanceCaption = new System.Windows.Forms.Label();
            this.panelCleaningTimes = new System.Windows.Forms.Panel();
            this.labelCleaningCaption = new System.Windows.Forms.Label();
            this.netFlexGridCleaningActivityTimes = new NETFlexGrid.NETFlexGrid();
            this.panelAdvanced = new System.Windows.Forms.Panel();
            this.buttonGeneralAvailability = new System.Windows.Forms.Button();
            this.checkBoxEnableLTStatistics = new System.Windows.Forms.CheckBox();
            this.textBoxGeneralAvailability = new C1.Win.C1Input.C1NumericEdit();
            this.labelGeneralVehicleAvailability = new System.Windows.Forms.Label();
            this.buttonEditTimeAffection = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxVehicleHours = new C1.Win.C1Input.C1NumericEdit();
            this.buttonEditPM = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.panelBackfill = new System.Windows.Forms.Panel();
            this.textBoxBackfillCheckPercentage = new C1.Win.C1Input.C1NumericEdit();
            this.labelPercentageBackfill = new System.Windows.Forms.Label();
            this.labelCheckBackfill = new System.Windows.Forms.Label();
            this.panelWorkRules = new System.Windows.Forms.Panel();
            this.labelWorkRulesInfo = new System.Windows.Forms.Label();
            this.buttonEditWorkRules = new System.Windows.Forms.Button();
            this.labelWorkRules = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTrammingCapacity)).BeginInit();
            this.panelTop.SuspendLayout();
            this.panelActivity.SuspendLayout();
            this.panelActivityTimes1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridLoadDumpTimes)).BeginInit();
            this.panelActivityTimes3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            this.panelDates.SuspendLayout();
            this.panelPrioritizeLoading.SuspendLayout();
            this.panelResource.SuspendLayout();
            this.panelTimePerformance.SuspendLayout();
            this.panelCleaningTimes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridCleaningActivityTimes)).BeginInit();
            this.panelAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).BeginInit();
            this.panelBackfill.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBackfillCheckPercentage)).BeginInit();
            this.panelWorkRules.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxTrammingCapacity
            // 
            this.textBoxTrammingCapacity.Location = new System.Drawing.Point(152, 8);
            this.textBoxTrammingCapacity.Name = "textBoxTrammingCapacity";
            this.textBoxTrammingCapacity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            1,
                            0,
                            0,
                            0}), null, true, true)});
            this.textBoxTrammingCapacity.Size = new System.Drawing.Size(72, 20);
            this.textBoxTrammingCapacity.TabIndex = 0;
            this.textBoxTrammingCapacity.Tag = null;
            this.textBoxTrammingCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxTrammingCapacity.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelTrammingCapacity
            // 
            this.labelTrammingCapacity.Location = new System.Drawing.Point(0, 8);
            this.labelTrammingCapacity.Name = "labelTrammingCapacity";
            this.labelTrammingCapacity.Size = new System.Drawing.Size(160, 16);
            this.labelTrammingCapacity.TabIndex = 0;
            this.labelTrammingCapacity.Text = "Tramming capacity (kg):";
            // 
            // labelAllowedActivity
            // 
            this.labelAllowedActivity.Location = new System.Drawing.Point(0, 8);
            this.labelAllowedActivity.Name = "labelAllowedActivity";
            this.labelAllowedActivity.Size = new System.Drawing.Size(96, 16);
            this.labelAllowedActivity.TabIndex = 0;
            this.labelAllowedActivity.Text = "Allowed activity:";
            // 
            // labelPreferredActivity
            // 
            this.labelPreferredActivity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelPreferredActivity.Location = new System.Drawing.Point(0, 56);
            this.labelPreferredActivity.Name = "labelPreferredActivity";
            this.labelPreferredActivity.Size = new System.Drawing.Size(96, 16);
            this.labelPreferredActivity.TabIndex = 0;
            this.labelPreferredActivity.Text = "Preferred activity:";
            // 
            // comboBoxPreferredActivity
            // 
            this.comboBoxPreferredActivity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBoxPreferredActivity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPreferredActivity.Location = new System.Drawing.Point(96, 51);
            this.comboBoxPreferredActivity.Name = "comboBoxPreferredActivity";
            this.comboBoxPreferredActivity.Size = new System.Drawing.Size(128, 21);
            this.comboBoxPreferredActivity.TabIndex = 1;
            this.comboBoxPreferredActivity.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.buttonColor);
            this.panelTop.Controls.Add(this.checkBoxUseFillFactor);
            this.panelTop.Controls.Add(this.textBoxTrammingCapacity);
            this.panelTop.Controls.Add(this.labelTrammingCapacity);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(232, 56);
            this.panelTop.TabIndex = 7;
            // 
            // buttonColor
            // 
            this.buttonColor.Location = new System.Drawing.Point(200, 30);
            this.buttonColor.Name = "buttonColor";
            this.buttonColor.Size = new System.Drawing.Size(24, 23);
            this.buttonColor.TabIndex = 45;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // checkBoxUseFillFactor
            // 
            this.checkBoxUseFillFactor.Location = new System.Drawing.Point(0, 32);
            this.checkBoxUseFillFactor.Name = "checkBoxUseFillFactor";
            this.checkBoxUseFillFactor.Size = new System.Drawing.Size(176, 16);
            this.checkBoxUseFillFactor.TabIndex = 1;
            this.checkBoxUseFillFactor.Text = "Use fill factor";
            this.checkBoxUseFillFactor.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panelActivity
            // 
            this.panelActivity.Controls.Add(this.allowedActivitiesControl1);
            this.panelActivity.Controls.Add(this.labelAllowedActivity);
            this.panelActivity.Controls.Add(this.comboBoxPreferredActivity);
            this.panelActivity.Controls.Add(this.labelPreferredActivity);
            this.panelActivity.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelActivity.Location = new System.Drawing.Point(0, 56);
            this.panelActivity.Name = "panelActivity";
            this.panelActivity.Size = new System.Drawing.Size(232, 80);
            this.panelActivity.TabIndex = 11;
            // 
            // allowedActivitiesControl1
            // 
            this.allowedActivitiesControl1.Location = new System.Drawing.Point(6, 27);
            this.allowedActivitiesControl1.Name = "allowedActivitiesControl1";
            this.allowedActivitiesControl1.Size = new System.Drawing.Size(215, 21);
            this.allowedActivitiesControl1.TabIndex = 3;
            this.allowedActivitiesControl1.AllowedActivitiesChangedEvent += new SimDataStorage.Controls.AllowedActivitiesControl.AllowedActivitiesChangedDelegate(this.allowedActivitiesControl1_AllowedActivitiesChangedEvent);
            // 
            // panelActivityTimes1
            // 
            this.panelActivityTimes1.Controls.Add(this.labelActivityTimes);
            this.panelActivityTimes1.Controls.Add(this.netFlexGridLoadDumpTimes);
            this.panelActivityTimes1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelActivityTimes1.Location = new System.Drawing.Point(0, 136);
            this.panelActivityTimes1.Name = "panelActivityTimes1";
            this.panelActivityTimes1.Size = new System.Drawing.Size(232, 104);
            this.panelActivityTimes1.TabIndex = 13;
            // 
            // labelActivityTimes
            // 
            this.labelActivityTimes.Location = new System.Drawing.Point(0, 8);
            this.labelActivityTimes.Name = "labelActivityTimes";
            this.labelActivityTimes.Size = new System.Drawing.Size(208, 16);
            this.labelActivityTimes.TabIndex = 0;
            this.labelActivityTimes.Text = "Load&&dump times (sec):";
            // 
            // netFlexGridLoadDumpTimes
            // 
            this.netFlexGridLoadDumpTimes.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridLoadDumpTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridLoadDumpTimes.AutoAdjustSize = false;
            this.netFlexGridLoadDumpTimes.AutoClipboard = true;
            this.netFlexGridLoadDumpTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridLoadDumpTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridLoadDumpTimes.ListenCopyEvents = true;
            this.netFlexGridLoadDumpTimes.Location = new System.Drawing.Point(0, 24);
            this.netFlexGridLoadDumpTimes.Name = "netFlexGridLoadDumpTimes";
            this.netFlexGridLoadDumpTimes.Rows.Count = 4;
            this.netFlexGridLoadDumpTimes.Rows.DefaultSize = 17;
            this.netFlexGridLoadDumpTimes.Size = new System.Drawing.Size(221, 72);
            this.netFlexGridLoadDumpTimes.StyleInfo = resources.GetString("netFlexGridLoadDumpTimes.StyleInfo");
            this.netFlexGridLoadDumpTimes.TabIndex = 0;
            this.netFlexGridLoadDumpTimes.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
            this.netFlexGridLoadDumpTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
            // 
            // panelActivityTimes3
            // 
            this.panelActivityTimes3.Controls.Add(this.labelActivityTimesFaceCleaning);
            this.panelActivityTimes3.Controls.Add(this.netFlexGridActivityTimes);
            this.panelActivityTimes3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelActivityTimes3.Location = new System.Drawing.Point(0, 240);
            this.panelActivityTimes3.Name = "panelActivityTimes3";
            this.panelActivityTimes3.Size = new System.Drawing.Size(232, 56);
            this.panelActivityTimes3.TabIndex = 15;
            // 
            // labelActivityTimesFaceCleaning
            // 
            this.labelActivityTimesFaceCleaning.Location = new System.Drawing.Point(0, 8);
            this.labelActivityTimesFaceCleaning.Name = "labelActivityTimesFaceCleaning";
            this.labelActivityTimesFaceCleaning.Size = new System.Drawing.Size(208, 16);
            this.labelActivityTimesFaceCleaning.TabIndex = 5;
            this.labelActivityTimesFaceCleaning.Text = "Activity times Face cleaning (min):";
            // 
            // netFlexGridActivityTimes
            // 
            this.netFlexGridActivityTimes.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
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
            // panelDates
            // 
            this.panelDates.Controls.Add(this.dateTimePickerEndDate);
            this.panelDates.Controls.Add(this.labelEndDate);
            this.panelDates.Controls.Add(this.checkBoxUseEndDate);
            this.panelDates.Controls.Add(this.dateTimePickerStartDate);
            this.panelDates.Controls.Add(this.labelStartDate);
            this.panelDates.Controls.Add(this.checkBoxUseStartDate);
            this.panelDates.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDates.Location = new System.Drawing.Point(0, 353);
            this.panelDates.Name = "panelDates";
            this.panelDates.Size = new System.Drawing.Size(232, 94);
            this.panelDates.TabIndex = 18;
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
            // panelPrioritizeLoading
            // 
            this.panelPrioritizeLoading.Controls.Add(this.checkBoxPrioritiseAreas);
            this.panelPrioritizeLoading.Controls.Add(this.checkBoxPrioritizeLoadingAtFace);
            this.panelPrioritizeLoading.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPrioritizeLoading.Location = new System.Drawing.Point(0, 447);
            this.panelPrioritizeLoading.Name = "panelPrioritizeLoading";
            this.panelPrioritizeLoading.Size = new System.Drawing.Size(232, 55);
            this.panelPrioritizeLoading.TabIndex = 20;
            // 
            // checkBoxPrioritiseAreas
            // 
            this.checkBoxPrioritiseAreas.Location = new System.Drawing.Point(3, 33);
            this.checkBoxPrioritiseAreas.Name = "checkBoxPrioritiseAreas";
            this.checkBoxPrioritiseAreas.Size = new System.Drawing.Size(205, 19);
            this.checkBoxPrioritiseAreas.TabIndex = 1;
            this.checkBoxPrioritiseAreas.Text = "Prioritise areas according to order";
            this.checkBoxPrioritiseAreas.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxPrioritizeLoadingAtFace
            // 
            this.checkBoxPrioritizeLoadingAtFace.Location = new System.Drawing.Point(3, 6);
            this.checkBoxPrioritizeLoadingAtFace.Name = "checkBoxPrioritizeLoadingAtFace";
            this.checkBoxPrioritizeLoadingAtFace.Size = new System.Drawing.Size(176, 16);
            this.checkBoxPrioritizeLoadingAtFace.TabIndex = 1;
            this.checkBoxPrioritizeLoadingAtFace.Text = "Prioritize loading at face";
            this.checkBoxPrioritizeLoadingAtFace.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panelResource
            // 
            this.panelResource.Controls.Add(this.labelResourceInfo);
            this.panelResource.Controls.Add(this.buttonResourcePools);
            this.panelResource.Controls.Add(this.labelResourcePool);
            this.panelResource.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelResource.Location = new System.Drawing.Point(0, 502);
            this.panelResource.Name = "panelResource";
            this.panelResource.Size = new System.Drawing.Size(232, 56);
            this.panelResource.TabIndex = 21;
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
            this.buttonResourcePools.Click += new System.EventHandler(this.buttonResourcePools_Click_1);
            // 
            // labelResourcePool
            // 
            this.labelResourcePool.Location = new System.Drawing.Point(0, 11);
            this.labelResourcePool.Name = "labelResourcePool";
            this.labelResourcePool.Size = new System.Drawing.Size(136, 16);
            this.labelResourcePool.TabIndex = 9;
            this.labelResourcePool.Text = "Resource pool:";
            // 
            // panelTimePerformance
            // 
            this.panelTimePerformance.Controls.Add(this.labelPerformanceInfo);
            this.panelTimePerformance.Controls.Add(this.buttonEditTimePerformance);
            this.panelTimePerformance.Controls.Add(this.labelTimePerformanceCaption);
            this.panelTimePerformance.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTimePerformance.Location = new System.Drawing.Point(0, 735);
            this.panelTimePerformance.Name = "panelTimePerformance";
            this.panelTimePerformance.Size = new System.Drawing.Size(232, 56);
            this.panelTimePerformance.TabIndex = 22;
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
            // panelCleaningTimes
            // 
            this.panelCleaningTimes.Controls.Add(this.labelCleaningCaption);
            this.panelCleaningTimes.Controls.Add(this.netFlexGridCleaningActivityTimes);
            this.panelCleaningTimes.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCleaningTimes.Location = new System.Drawing.Point(0, 296);
            this.panelCleaningTimes.Name = "panelCleaningTimes";
            this.panelCleaningTimes.Size = new System.Drawing.Size(232, 57);
            this.panelCleaningTimes.TabIndex = 23;
            // 
            // labelCleaningCaption
            // 
            this.labelCleaningCaption.Location = new System.Drawing.Point(0, 8);
            this.labelCleaningCaption.Name = "labelCleaningCaption";
            this.labelCleaningCaption.Size = new System.Drawing.Size(221, 16);
            this.labelCleaningCaption.TabIndex = 5;
            this.labelCleaningCaption.Text = "Activity times cleaning (min/length meter):";
            // 
            // netFlexGridCleaningActivityTimes
            // 
            this.netFlexGridCleaningActivityTimes.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridCleaningActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridCleaningActivityTimes.AutoAdjustSize = false;
            this.netFlexGridCleaningActivityTimes.AutoClipboard = true;
            this.netFlexGridCleaningActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridCleaningActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridCleaningActivityTimes.ListenCopyEvents = true;
            this.netFlexGridCleaningActivityTimes.Location = new System.Drawing.Point(0, 24);
            this.netFlexGridCleaningActivityTimes.Name = "netFlexGridCleaningActivityTimes";
            this.netFlexGridCleaningActivityTimes.Rows.Count = 2;
            this.netFlexGridCleaningActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridCleaningActivityTimes.Size = new System.Drawing.Size(224, 24);
            this.netFlexGridCleaningActivityTimes.StyleInfo = resources.GetString("netFlexGridCleaningActivityTimes.StyleInfo");
            this.netFlexGridCleaningActivityTimes.TabIndex = 0;
            this.netFlexGridCleaningActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
            // 
            // panelAdvanced
            // 
            this.panelAdvanced.Controls.Add(this.buttonGeneralAvailability);
            this.panelAdvanced.Controls.Add(this.checkBoxEnableLTStatistics);
            this.panelAdvanced.Controls.Add(this.textBoxGeneralAvailability);
            this.panelAdvanced.Controls.Add(this.labelGeneralVehicleAvailability);
            this.panelAdvanced.Controls.Add(this.buttonEditTimeAffection);
            this.panelAdvanced.Controls.Add(this.label2);
            this.panelAdvanced.Controls.Add(this.label3);
            this.panelAdvanced.Controls.Add(this.textBoxVehicleHours);
            this.panelAdvanced.Controls.Add(this.buttonEditPM);
            this.panelAdvanced.Controls.Add(this.label1);
            this.panelAdvanced.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAdvanced.Location = new System.Drawing.Point(0, 599);
            this.panelAdvanced.Name = "panelAdvanced";
            this.panelAdvanced.Size = new System.Drawing.Size(232, 136);
            this.panelAdvanced.TabIndex = 24;
            // 
            // buttonGeneralAvailability
            // 
            this.buttonGeneralAvailability.Location = new System.Drawing.Point(206, 87);
            this.buttonGeneralAvailability.Name = "buttonGeneralAvailability";
            this.buttonGeneralAvailability.Size = new System.Drawing.Size(23, 20);
            this.buttonGeneralAvailability.TabIndex = 17;
            this.buttonGeneralAvailability.Text = "...";
            this.buttonGeneralAvailability.UseVisualStyleBackColor = true;
            this.buttonGeneralAvailability.Click += new System.EventHandler(this.buttonGeneralAvailability_Click);
            // 
            // checkBoxEnableLTStatistics
            // 
            this.checkBoxEnableLTStatistics.Location = new System.Drawing.Point(0, 112);
            this.checkBoxEnableLTStatistics.Name = "checkBoxEnableLTStatistics";
            this.checkBoxEnableLTStatistics.Size = new System.Drawing.Size(176, 16);
            this.checkBoxEnableLTStatistics.TabIndex = 4;
            this.checkBoxEnableLTStatistics.Text = "Enable L&&T statistics";
            this.checkBoxEnableLTStatistics.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxGeneralAvailability
            // 
            this.textBoxGeneralAvailability.CustomFormat = "##0";
            this.textBoxGeneralAvailability.DataType = typeof(double);
            this.textBoxGeneralAvailability.ErrorInfo.CanLoseFocus = true;
            this.textBoxGeneralAvailability.ErrorInfo.ShowErrorMessage = false;
            this.textBoxGeneralAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxGeneralAvailability.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxGeneralAvailability.Location = new System.Drawing.Point(136, 87);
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
            this.labelGeneralVehicleAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGeneralVehicleAvailability.Location = new System.Drawing.Point(0, 91);
            this.labelGeneralVehicleAvailability.Name = "labelGeneralVehicleAvailability";
            this.labelGeneralVehicleAvailability.Size = new System.Drawing.Size(160, 16);
            this.labelGeneralVehicleAvailability.TabIndex = 16;
            this.labelGeneralVehicleAvailability.Text = "Availability for development:";
            // 
            // buttonEditTimeAffection
            // 
            this.buttonEditTimeAffection.Location = new System.Drawing.Point(160, 35);
            this.buttonEditTimeAffection.Name = "buttonEditTimeAffection";
            this.buttonEditTimeAffection.Size = new System.Drawing.Size(64, 23);
            this.buttonEditTimeAffection.TabIndex = 1;
            this.buttonEditTimeAffection.Text = "Edit...";
            this.buttonEditTimeAffection.Click += new System.EventHandler(this.buttonEditTimeAffection_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(136, 16);
            this.label2.TabIndex = 13;
            this.label2.Text = "Impact of machine wear:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 16);
            this.label3.TabIndex = 12;
            this.label3.Text = "Vehicle hours:";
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
            this.buttonEditPM.Location = new System.Drawing.Point(160, 8);
            this.buttonEditPM.Name = "buttonEditPM";
            this.buttonEditPM.Size = new System.Drawing.Size(64, 23);
            this.buttonEditPM.TabIndex = 0;
            this.buttonEditPM.Text = "Edit...";
            this.buttonEditPM.Click += new System.EventHandler(this.buttonEditPM_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Preventive maintenance:";
            // 
            // panelBackfill
            // 
            this.panelBackfill.Controls.Add(this.textBoxBackfillCheckPercentage);
            this.panelBackfill.Controls.Add(this.labelPercentageBackfill);
            this.panelBackfill.Controls.Add(this.labelCheckBackfill);
            this.panelBackfill.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBackfill.Location = new System.Drawing.Point(0, 558);
            this.panelBackfill.Name = "panelBackfill";
            this.panelBackfill.Size = new System.Drawing.Size(232, 41);
            this.panelBackfill.TabIndex = 25;
            // 
            // textBoxBackfillCheckPercentage
            // 
            this.textBoxBackfillCheckPercentage.CustomFormat = "##0";
            this.textBoxBackfillCheckPercentage.DataType = typeof(double);
            this.textBoxBackfillCheckPercentage.ErrorInfo.CanLoseFocus = true;
            this.textBoxBackfillCheckPercentage.ErrorInfo.ShowErrorMessage = false;
            this.textBoxBackfillCheckPercentage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxBackfillCheckPercentage.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxBackfillCheckPercentage.Location = new System.Drawing.Point(160, 18);
            this.textBoxBackfillCheckPercentage.Name = "textBoxBackfillCheckPercentage";
            this.textBoxBackfillCheckPercentage.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, 100, true, true)});
            this.textBoxBackfillCheckPercentage.Size = new System.Drawing.Size(64, 20);
            this.textBoxBackfillCheckPercentage.TabIndex = 3;
            this.textBoxBackfillCheckPercentage.Tag = null;
            this.textBoxBackfillCheckPercentage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxBackfillCheckPercentage.Value = 0;
            this.textBoxBackfillCheckPercentage.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxBackfillCheckPercentage.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelPercentageBackfill
            // 
            this.labelPercentageBackfill.AutoSize = true;
            this.labelPercentageBackfill.Location = new System.Drawing.Point(3, 21);
            this.labelPercentageBackfill.Name = "labelPercentageBackfill";
            this.labelPercentageBackfill.Size = new System.Drawing.Size(110, 13);
            this.labelPercentageBackfill.TabIndex = 11;
            this.labelPercentageBackfill.Text = "Percentage to check:";
            // 
            // labelCheckBackfill
            // 
            this.labelCheckBackfill.AutoSize = true;
            this.labelCheckBackfill.Location = new System.Drawing.Point(3, 3);
            this.labelCheckBackfill.Name = "labelCheckBackfill";
            this.labelCheckBackfill.Size = new System.Drawing.Size(208, 13);
            this.labelCheckBackfill.TabIndex = 11;
            this.labelCheckBackfill.Text = "Check backfill work after dump to recipient";
            // 
            // panelWorkRules
            // 
            this.panelWorkRules.Controls.Add(this.labelWorkRulesInfo);
            this.panelWorkRules.Controls.Add(this.buttonEditWorkRules);
            this.panelWorkRules.Controls.Add(this.labelWorkRules);
            this.panelWorkRules.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelWorkRules.Location = new System.Drawing.Point(0, 791);
            this.panelWorkRules.Name = "panelWorkRules";
            this.panelWorkRules.Size = new System.Drawing.Size(232, 51);
            this.panelWorkRules.TabIndex = 26;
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
            // PropertySmallLoaderVehicle
            // 
            this.Controls.Add(this.panelWorkRules);
            this.Controls.Add(this.panelTimePerformance);
            this.Controls.Add(this.panelAdvanced);
            this.Controls.Add(this.panelBackfill);
            this.Controls.Add(this.panelResource);
            this.Controls.Add(this.panelPrioritizeLoading);
            this.Controls.Add(this.panelDates);
            this.Controls.Add(this.panelCleaningTimes);
            this.Controls.Add(this.panelActivityTimes3);
            this.Controls.Add(this.panelActivityTimes1);
            this.Controls.Add(this.panelActivity);
            this.Controls.Add(this.panelTop);
            this.Name = "PropertySmallLoaderVehicle";
            this.Size = new System.Drawing.Size(232, 845);
            this.Load += new System.EventHandler(this.PropertySmallLoaderVehicle_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTrammingCapacity)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelActivity.ResumeLayout(false);
            this.panelActivityTimes1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridLoadDumpTimes)).EndInit();
            this.panelActivityTimes3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
            this.panelDates.ResumeLayout(false);
            this.panelDates.PerformLayout();
            this.panelPrioritizeLoading.ResumeLayout(false);
            this.panelResource.ResumeLayout(false);
            this.panelTimePerformance.ResumeLayout(false);
            this.panelCleaningTimes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridCleaningActivityTimes)).EndInit();
            this.panelAdvanced.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).EndInit();
            this.panelBackfill.ResumeLayout(false);
            this.panelBackfill.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBackfillCheckPercentage)).EndInit();
            this.panelWorkRules.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        #region Events

        /// <summary>
        /// Does the same as buttonResourcePools_Click_1 except for the call to DirtyCallback.
        /// </summary>
        private void buttonResourcePools_Click(object sender, EventArgs e)
        {
            ResourcePoolsForm frm = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, ThisVehicle.ResourcePools);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (frm.Dirty)
                {
                    ThisVehicle.ResourcePools = frm.ConfiguredList;
                    SetResourcePoolInfo();
                }
            }
        }

        private void buttonEditTimePerformance_Click(object sender, EventArgs e)
        {
            // An existing list is edited in place by the form, even if the dialog is cancelled.
            ChangeList tpChange = ThisVehicle.TimePerformance;
            if (tpChange == null)
            {
                tpChange = new ChangeList();
            }
            // The form edits tpChange in place, so a list made new here is stored only when the
            // dialog returns OK with changes.
            TimePerformanceForm frm = new TimePerformanceForm(tpChange, TimePerformanceForm.DataTypeEnum.SingleIntegers, new DirtyDelegate(DirtyCallback));

            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (frm.Dirty)
                {
                    ThisVehicle.TimePerformance = tpChange;
                    // Sets the label and the button colour from the newly stored list.
                    SetTimePerformance();
                }
            }
        }

        private void SetTimePerformance()
        {
            // A list counts as configured only when it exists, is enabled and has at least one
            // entry. Otherwise the button gets the default control colour back.
            if (ThisVehicle.TimePerformance != null && ThisVehicle.TimePerformance.Enable && ThisVehicle.TimePerformance.Count > 0)
            {
                labelPerformanceInfo.Text = "Time performance configured";
                buttonEditTimePerformance.BackColor = Color.LightGreen;

            }
            else
            {
                labelPerformanceInfo.Text = "No time performance";
                buttonEditTimePerformance.BackColor = Color.FromKnownColor(KnownColor.Control);
            }
        }

        private void buttonGeneralAvailability_Click(object sender, System.EventArgs e)
        {
            // A missing changer is replaced by a new one only for the form to edit.
            GeneralAvailabilityChanger gaChange = ThisVehicle.AdvancedGeneralAvailability;
            if (gaChange == null)
            {
                // Same pattern as time performance: a new changer is kept only when the form is
                // confirmed with changes.
                gaChange = new GeneralAvailabilityChanger();
            }
            GeneralAvailabilityForm form = new GeneralAvailabilityForm(gaChange, new DirtyDelegate(DirtyCallback));
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (form.Dirty)
                {
                    ThisVehicle.AdvancedGeneralAvailability = gaChange;
                    SetGeneralAvailability();
                }
            }
        }

        /// <summary>
        /// Same rule as SetTimePerformance, but only the button colour changes, since there is no
        /// label for availability.
        /// </summary>
        private void SetGeneralAvailability()
        {
            if (ThisVehicle.AdvancedGeneralAvailability != null && ThisVehicle.AdvancedGeneralAvailability.Enable && ThisVehicle.AdvancedGeneralAvailability.Count > 0)
            {
                buttonGeneralAvailability.BackColor = Color.LightGreen;
            }
            else
            {
                buttonGeneralAvailability.BackColor = Color.FromKnownColor(KnownColor.Control);
            }
        }

        private void buttonEditWorkRules_Click(object sender, EventArgs e)
        {
            // The form receives the current rules, and on a confirmed change its WorkRules replace
            // them.
            WorkConstraintForm frm = new WorkConstraintForm(ThisVehicle.WorkRules);
            // Unlike the other edit dialogs, this one reports the vehicle as modified itself after
            // storing the rules.
            if (frm.ShowDialog() == DialogResult.OK && frm.Dirty)
            {
                ThisVehicle.WorkRules = frm.WorkRules;
                DirtyCallback();
                CheckWorkRules();
            }
        }

        /// <summary>
        /// Only Enabled is checked. There is no count check as there is for time performance and
        /// availability.
        /// </summary>
        private void CheckWorkRules()
        {
            if (ThisVehicle.WorkRules != null && ThisVehicle.WorkRules.Enabled)
            {
                labelWorkRulesInfo.Text = "Work rule exist";
            }
            else
            {
                labelWorkRulesInfo.Text = "No work rules exists";
            }
        }

        /// <summary>
        /// Runs from the control's change event and once directly from LoadData. For each possible
        /// activity it shows or hides the matching time section and adjusts the box height, and
        /// then it refills the preferred activity list.
        /// </summary>
        private void allowedActivitiesControl1_AllowedActivitiesChangedEvent(List<ActivityTypeEnum> allowedActivities)
        {
            bool include = true;
            for (int i = 0; i < ThisVehicle.PossibleActivities.Length; i++)
            {
                // A null list counts as every activity allowed, which matches
                // FillPreferredActivityList.
                if (allowedActivities == null || allowedActivities.Contains(ThisVehicle.PossibleActivities[i]))
                {
                    include = true;
                }
                else
                {
                    include = false;
                }

                switch (ThisVehicle.PossibleActivities[i])
                {
                    case ActivityTypeEnum.Tramming:
                        break;
                    case ActivityTypeEnum.Loading:
                        // Height is adjusted only when visibility really changes, so calling this
                        // again with the same list leaves the size unchanged.
                        if (!panelActivityTimes1.Visible && include != false)
                        {
                            // Example: removing Loading from the allowed list hides the load and
                            // dump section and shrinks the box by its 104 pixels. Adding Loading
                            // back grows the box by the same amount.
                            this.Height += panelActivityTimes1.Height;
                        }
                        else if (panelActivityTimes1.Visible && !include)
                        {
                            this.Height -= panelActivityTimes1.Height;
                        }
                        panelActivityTimes1.Visible = include;
                        break;
                    case ActivityTypeEnum.FaceCleaning:
                        if (!panelCleaningTimes.Visible && include != false)
                        {
                            this.Height += panelCleaningTimes.Height;
                        }
                        else if (panelCleaningTimes.Visible && !include)
                        {
                            this.Height -= panelCleaningTimes.Height;
                        }
                        panelCleaningTimes.Visible = include;
                        break;
                    // Here dump toggles panelActivityTimes3, and loading toggles the load and dump
                    // panel.
                    case ActivityTypeEnum.Dump:
                        if (!panelActivityTimes3.Visible && include != false)
                        {
                            this.Height += panelActivityTimes3.Height;
                        }
                        else if (panelActivityTimes3.Visible && !include)
                        {
                            this.Height -= panelActivityTimes3.Height;
                        }
                        panelActivityTimes3.Visible = include;
                        break;
                    // Activities other than these four leave every section as it is.
                    default:
                        break;
                }
            }

            // The list is refilled after the sections, so the combo box offers only what is
            // allowed now.
            FillPreferredActivityList();
        }

        #endregion

    }
}
