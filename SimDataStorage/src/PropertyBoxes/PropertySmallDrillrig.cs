/*
 * Builds a WinForms property panel that shows and edits one drill rig vehicle, copying its values
 * into controls and writing them back. The constructor stores the dirty and preventive maintenance
 * callbacks, adjusts the layout in Init, then LoadData fills the controls with EnableDirtyFlag
 * off, so loading does not report edits. Later user edits go through handlers that call
 * DirtyCallback, and several buttons open modal dialogs that write their results straight onto the
 * vehicle. SaveData validates the three activity time grids before copying anything back. Most
 * sections resize the panel by changing Height by the same amount that a child panel or grid
 * grows, shrinks, appears or disappears.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Data;
using System.Drawing;
using System.ComponentModel;

using System.Text;
using log4net;
using SyvoLia.Baseclasses;
using MineSimulator.Dialog_boxes;
using static SyvoLia.Baseclasses.Activity;


namespace SimDataStorage.PropertyBoxes {
	/// <summary>
	/// Property box for a small drill rig.
	/// </summary>
	public class PropertySmallDrillrig : PropertyBox {
		/// <summary>
		/// Invoked by the Edit button in the advanced panel; the panel hands preventive maintenance
		/// editing over to the caller.
		/// </summary>
		private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
		/// <summary>
		/// Called whenever a user edit should mark the vehicle as modified; it is also passed on to
		/// the allowed activities control and the time performance and availability dialogs.
		/// </summary>
		private DirtyDelegate DirtyCallback;
		private System.Windows.Forms.Label labelBoltDrillingTimes;
		private System.Windows.Forms.Button buttonEditTimeAffection;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		public C1.Win.C1Input.C1NumericEdit textBoxVehicleHours;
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
		private System.Windows.Forms.Button buttonGeneralAvailability;
		private System.Windows.Forms.Button buttonColor;
		/// <summary>
		/// Vehicle being edited. It is the same object passed to LoadData, and the dialog handlers
		/// write to it directly rather than waiting for SaveData.
		/// </summary>
		private GraphicDrillRig ThisVehicle;
		private System.Windows.Forms.Panel panelWorkRules;
		private System.Windows.Forms.Label labelWorkRulesInfo;
		private System.Windows.Forms.Button buttonEditWorkRules;
		private System.Windows.Forms.Label labelWorkRules;
		private SimDataStorage.Controls.AllowedActivitiesControl allowedActivitiesControl1;
		private System.Windows.Forms.Panel panelActivityTimesGrouting;
		public NETFlexGrid.NETFlexGrid netFlexGridGroutingActivityTimes;
		private System.Windows.Forms.Label labelGroutingTimes;
		/// <summary>
		/// Working copy of the colour. The colour button changes only this copy, and SaveData
		/// copies it to the vehicle.
		/// </summary>
		private System.Drawing.Color VehicleColor;
		private Panel panelTop;
		private Label labelAllowedActivity;
		private Panel panelActivity;
		private Panel panelActivityTimes1;
		private Label labelActivityTimes;
		public NETFlexGrid.NETFlexGrid netFlexGridActivityTimes;
		private Panel panelActivityTimes2;
		public NETFlexGrid.NETFlexGrid netFlexGridBoltActivityTimes;
		private Button buttonEditPM;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelBoomLength;
		public C1.Win.C1Input.C1NumericEdit textBoxBoomLength;
		public C1.Win.C1Input.C1NumericEdit textBoxPrepareTime;
		private Label labelPrepareTime;
		private Label labelPreferredActivity;
		public System.Windows.Forms.ComboBox comboBoxPreferredActivity;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// While false, value change handlers skip DirtyCallback. LoadData clears it so that
		/// filling the controls programmatically does not mark the vehicle dirty.
		/// </summary>
		bool EnableDirtyFlag = true;
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="veh"></param>
		public PropertySmallDrillrig(GraphicDrillRig veh, DirtyDelegate dirtyCallback, System.Windows.Forms.ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The callbacks are stored before LoadData, because loading passes DirtyCallback to
			// the allowed activities control.
			DirtyCallback = dirtyCallback;
			PMCallback = pmCallback;

			Init();

			// Must be set before LoadData, which reads ThisVehicle through SetResourcePoolInfo,
			// the allowed activities handler and the date pickers.
			ThisVehicle=veh;

			LoadData(veh);

			// Tooltips are added only when this control has no tooltip text yet.
			if (toolTip != null && toolTip.GetToolTip(this) == "")
				SetToolTips(toolTip);
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Disposes the designer component container only on an explicit dispose, not during
			// finalization.
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void Init() {

			// The label text is a format string that receives the unit name, so the label matches
			// the unit used when converting boom length.
			labelBoomLength.Text = string.Format(DataStorageResource.Label_BoomLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);

			// We can only use the advance controls in mine3d
			if (DataStorage.Instance.ResourcePools == null) {
				// Without resource pools the resource panel is hidden and its height is removed
				// once here, so ShowAdvancedControls leaves it alone later.
				panelResource.Visible = false;

				this.Height-=panelResource.Height;
			}

			labelBoltDrillingTimes.Text = string.Format(DataStorageResource.Label_BoltDrillingActivityTimes_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);

			// The work rules panel is shown only when the TESTNEWSHIFT setting is on.
			if (!DataStorage.Instance.TESTNEWSHIFT)
				panelWorkRules.Visible = false;
		}

		/// <summary>
		/// Save the properties data
		/// </summary>
		public override bool SaveData(out string error) {
			error = "";
			// When no data was loaded, nothing is checked or written and the result is still true.
			if (DataLoaded) {
				string err;
				// All three grids are checked first, and the messages are joined with newlines, so
				// one failure stops the whole save before any value reaches the vehicle.
				if (!DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes, true, out err))
					error += err + "\n";
				if (!DataStorage.Instance.VerifyActivityTable(netFlexGridBoltActivityTimes, true, out err))
					error += err + "\n";
				if (!DataStorage.Instance.VerifyActivityTable(netFlexGridGroutingActivityTimes, true, out err))
					error += err + "\n";
				if (error != "")
					return false;

				ThisVehicle.VehicleColor = VehicleColor;
				// The box shows the user's small distance unit, so the value is converted back to
				// meters, the unit LoadData converted from.
				ThisVehicle.BoomLength = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxBoomLength.Value));
				// The box holds minutes, while the vehicle stores seconds. For example, 5 becomes
				// 300.
				ThisVehicle.MobilizationTimes[0] = Convert.ToInt32(textBoxPrepareTime.Value)*60; // change to seconds

				// The factor 60 matches the one used when LoadData created each table.
				DataStorage.Instance.SaveActivityTable(netFlexGridActivityTimes, Activity.ActivityTimeTypeEnum.FaceActivityTime, 60, null);
				DataStorage.Instance.SaveActivityTable(netFlexGridBoltActivityTimes, Activity.ActivityTimeTypeEnum.BoltActivityTime, 60, null);
				DataStorage.Instance.SaveActivityTable(netFlexGridGroutingActivityTimes, Activity.ActivityTimeTypeEnum.FaceActivityTime, 60, null);

				// FillPreferredActivityList always leaves an item selected, falling back to index
				// 0, so the index is valid here.
				ActivityTypeInfo ati = (ActivityTypeInfo)comboBoxPreferredActivity.Items[comboBoxPreferredActivity.SelectedIndex];
				ThisVehicle.PreferredActivity = ati.ActivityType;
				ThisVehicle.AllowedActivities = allowedActivitiesControl1.AllowedActivities;
				ThisVehicle.VehicleHours = Convert.ToInt32(textBoxVehicleHours.Value);
				ThisVehicle.GeneralAvailability=Convert.ToInt32(textBoxGeneralAvailability.Value);
				ThisVehicle.UseStartDate=checkBoxUseStartDate.Checked;
				ThisVehicle.StartDate=dateTimePickerStartDate.Value;
				ThisVehicle.UseEndDate=checkBoxUseEndDate.Checked;
				// The picker shows the last included day, but the vehicle stores the day after it.
				// Picking the 10th stores the 11th, and LoadData subtracts the day again.
				ThisVehicle.EndDate=dateTimePickerEndDate.Value.AddDays(1);
				ThisVehicle.ModifiedNotSaved=false;
			}
			return true;
		}

		public override bool Verify(out string error) {
			error = "";
			// Checks only the face and bolt drilling grids. As in SaveData, an unloaded panel
			// passes.
			if (DataLoaded) {
				string err;
				if (!DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes, true, out err))
					error += err + "\n";
				if (!DataStorage.Instance.VerifyActivityTable(netFlexGridBoltActivityTimes, true, out err))
					error += err + "\n";
			}
			if (error != "")
				return false;
			return true;
		}

		/// <summary>
		/// Load data into the controls
		/// </summary>
		/// <param name="veh"></param>
		private void LoadData(GraphicDrillRig veh) {
			// Set before filling the controls. It is cleared again only on the early return when
			// the bolt times are missing.
			DataLoaded = true;
			EnableDirtyFlag = false;
			this.VehicleColor = veh.VehicleColor;
			DrawButtonIcon(buttonColor, veh.VehicleColor);

			this.textBoxBoomLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(veh.BoomLength);
			// Records the designer height so that only the extra height the filled grid needs is
			// added.
			int addHeight= this.netFlexGridActivityTimes.Height;
			DataStorage.Instance.CreateActivityTimeTable(netFlexGridActivityTimes, veh.ActivityTimes, Activity.ActivityTimeTypeEnum.FaceActivityTime, true, 60, false, null);
			// Needed height = row display height × row count. With 5 rows of 17 pixels and a grid
			// 24 pixels high, 85 − 24 = 61 pixels are added to the grid, its panel and this
			// control.
			addHeight=this.netFlexGridActivityTimes.Rows[0].HeightDisplay*this.netFlexGridActivityTimes.Rows.Count-addHeight;
			// The 4 extra pixels in each direction leave room for the grid border.
			netFlexGridActivityTimes.SetMaximumSize(new Size(this.netFlexGridActivityTimes.Width+4, this.netFlexGridActivityTimes.Height+addHeight+4));
			panelActivityTimes1.Height+=addHeight;
			this.Height+=addHeight;
			netFlexGridActivityTimes.OnRowColChanged();

			// Without bolt times, the rest of the load is skipped after a message box. DataLoaded
			// is then false, so SaveData and Verify do nothing for this panel.
			if (veh.BoltActivityTimes == null) {
				MessageBox.Show("Bolt activity times is null!. Update the program!");
				DataLoaded = false;
				EnableDirtyFlag = true;
				return;
			}

			// The same sizing as for the face drilling grid: table height minus designer height.
			addHeight= this.netFlexGridBoltActivityTimes.Height;
			DataStorage.Instance.CreateActivityTimeTable(netFlexGridBoltActivityTimes, veh.BoltActivityTimes, Activity.ActivityTimeTypeEnum.BoltActivityTime, true, 60, false, null);
			addHeight=this.netFlexGridBoltActivityTimes.Rows[0].HeightDisplay*this.netFlexGridBoltActivityTimes.Rows.Count-addHeight;
			netFlexGridBoltActivityTimes.SetMaximumSize(new Size(this.netFlexGridBoltActivityTimes.Width+4, this.netFlexGridBoltActivityTimes.Height+addHeight+4));
			panelActivityTimes2.Height+=addHeight;
			this.Height+=addHeight;
			netFlexGridBoltActivityTimes.OnRowColChanged();
		
			if (veh.GroutingActivityTimes == null)
				// creates activity times table for grouting and drilling
				// otherwise the tables will be empty
				ThisVehicle.ActivityTimeType = veh.ActivityTimeType;

			// The grouting grid is sized only when grouting times exist, but its row and column
			// state is refreshed in both cases.
			if (veh.GroutingActivityTimes != null) {
				addHeight = this.netFlexGridGroutingActivityTimes.Height;
				DataStorage.Instance.CreateActivityTimeTable(netFlexGridGroutingActivityTimes, veh.GroutingActivityTimes, Activity.ActivityTimeTypeEnum.FaceActivityTime, true, 60, false, null);
				addHeight = this.netFlexGridGroutingActivityTimes.Rows[0].HeightDisplay*this.netFlexGridGroutingActivityTimes.Rows.Count-addHeight;
				netFlexGridGroutingActivityTimes.SetMaximumSize(new Size(this.netFlexGridGroutingActivityTimes.Width+4, this.netFlexGridGroutingActivityTimes.Height+addHeight+4));
				panelActivityTimesGrouting.Height+=addHeight;
				this.Height+=addHeight;
			}
			netFlexGridGroutingActivityTimes.OnRowColChanged();

			// Converts the stored seconds into minutes for display, so 300 becomes 5.
			textBoxPrepareTime.Value = veh.MobilizationTimes[0]/60;
	
			// The allowed activities control can change its own height when loaded, so the
			// difference is carried over to its panel and to this control.
			addHeight = allowedActivitiesControl1.Height;
			allowedActivitiesControl1.LoadData(DirtyCallback, veh.PossibleActivities, veh.AllowedActivities);

			addHeight = allowedActivitiesControl1.Height - addHeight;
			panelActivity.Height+=addHeight;
			this.Height+=addHeight;

			// Called by hand so that panel visibility and the preferred activity list match the
			// loaded activities. Nothing else raises this during loading.
			allowedActivitiesControl1_AllowedActivitiesChangedEvent(allowedActivitiesControl1.AllowedActivities);

			this.textBoxVehicleHours.Value = veh.VehicleHours;
			this.textBoxGeneralAvailability.Value=veh.GeneralAvailability;
			SetResourcePoolInfo();

			// Time performance
			SetTimePerformance();
			// Colours the availability button to show whether an advanced schedule is active.
			SetGeneralAvailability();

			// Start and end date
			this.checkBoxUseStartDate.Checked = ThisVehicle.UseStartDate;
			// Setting the pickers fires their value handlers, which keep the start no later than
			// the end. EnableDirtyFlag is still off, so no dirty report follows.
			this.dateTimePickerStartDate.Value = ThisVehicle.StartDate;
			this.checkBoxUseEndDate.Checked = ThisVehicle.UseEndDate;
			this.dateTimePickerEndDate.Value = ThisVehicle.EndDate.AddDays(-1);
			
			CheckWorkRules();

			EnableDirtyFlag=true;
		}

		/// <summary>
		/// Set resource pool info
		/// </summary>
		private void SetResourcePoolInfo() {
			// A null pool list and an empty pool list both count as no resource pool.
			if (ThisVehicle.ResourcePools != null && ThisVehicle.ResourcePools.Count > 0) {
				labelResourceInfo.Text = "Resource pool used";
			} else {
				labelResourceInfo.Text = "No resource pool used";
			}

		}

		/// <summary>
		/// Rebuilds the preferred activity combo box from the allowed activities and keeps the
		/// current choice when it is still offered.
		/// </summary>
		private void FillPreferredActivityList() {
			// fill activity combobox
			System.Collections.Generic.List<ActivityTypeEnum> aa = allowedActivitiesControl1.AllowedActivities;

			ActivityTypeEnum oldValue;
			// The current selection wins. The vehicle's stored preference is used only when
			// nothing is selected, as on first load.
			if (comboBoxPreferredActivity.SelectedIndex >= 0) {
				ActivityTypeInfo ati = (ActivityTypeInfo)comboBoxPreferredActivity.Items[comboBoxPreferredActivity.SelectedIndex];
				oldValue = ati.ActivityType;
			} else {
				oldValue = ThisVehicle.PreferredActivity;
			}
			
			comboBoxPreferredActivity.Items.Clear();

			string text="";

			text = string.Format("Activity_{0}_Name", ActivityTypeEnum.MachineIdle);
			text = DataStorage.LanguageResource.GetString(text);
			comboBoxPreferredActivity.Items.Add(new ActivityTypeInfo(ActivityTypeEnum.MachineIdle, Guid.Empty, text));
			// Idle is always item 0 and is selected here if it is the vehicle's stored preference.
			// A later match in the loop below can still replace that selection.
			if (ThisVehicle.PreferredActivity == ActivityTypeEnum.MachineIdle)
				comboBoxPreferredActivity.SelectedIndex = 0;

			System.Collections.Generic.List<ActivityTypeEnum> lst = new List<ActivityTypeEnum>();			

			// A null list means that no restriction was chosen, so face and bolt drilling are both
			// offered. Unsupported activities in a non-null list throw.
			if (aa != null) {
				for (int i = 0; i < aa.Count; i++) {
					switch (aa[i]) {
						case ActivityTypeEnum.MachineIdle:
							break;
						case ActivityTypeEnum.FaceDrilling:
							lst.Add(ActivityTypeEnum.FaceDrilling);
							break;
						case ActivityTypeEnum.BoltDrilling:
							lst.Add(ActivityTypeEnum.BoltDrilling);
							break;
						case ActivityTypeEnum.FaceDrillingAndRockReinforcement:
							lst.Add(ActivityTypeEnum.FaceDrillingAndRockReinforcement);
							break;
						default:
							// ActivityTypeEnum.RockreinfoceMent and ActivityTypeEnum.GroutingAndCuring
							throw new Exception(string.Format("The activity {0} isn't supported for the drillrig vehicle!", aa[i]));
					} // switch
				} // for all the alloewd activities

			} else {
				// All the possible activities, Note!: needs to be updated if there are more possible activites and others than ActivityTypeEnum.Tramming are possible for start
				lst.Add(ActivityTypeEnum.FaceDrilling);
				lst.Add(ActivityTypeEnum.BoltDrilling);
			}

			// Each entry whose value matches the earlier choice becomes the selection. For
			// example, with allowed [BoltDrilling, FaceDrilling] and a previous choice of
			// FaceDrilling, the items are Idle, Bolt, Face and index 2 is selected.
			for (int i = 0; i < lst.Count; i++) {
				if (lst[i] == ActivityTypeEnum.BoltDrilling) {
					text=DataStorage.LanguageResource.GetString(string.Format("Activity_{0}_Name", "BoltDrilling"));
				} else {
					text=DataStorage.LanguageResource.GetString(string.Format("Activity_{0}_Name", lst[i]));
				}
				comboBoxPreferredActivity.Items.Add(new ActivityTypeInfo(lst[i], Guid.Empty, text));
				if (oldValue == lst[i])
					comboBoxPreferredActivity.SelectedIndex = comboBoxPreferredActivity.Items.Count-1;
			}
		
			// If the earlier choice is no longer offered, Idle at index 0 is selected, so SaveData
			// always finds a selected item.
			if (comboBoxPreferredActivity.SelectedIndex < 0)
				comboBoxPreferredActivity.SelectedIndex = 0;
		}

		protected void SetToolTips(ToolTip toolTip) {
			toolTip.SetToolTip(this, "Drill rig properties");
			toolTip.SetToolTip(textBoxBoomLength, "Average drill length for the vehicle");
			toolTip.SetToolTip(netFlexGridActivityTimes, "The work time to drill at one face (for all available face profiles)");
			toolTip.SetToolTip(this.netFlexGridBoltActivityTimes, "The work time to bolt drill at one face (for all available face profiles)");
			toolTip.SetToolTip(this.allowedActivitiesControl1, "The allowed activities for the drill rig.");
			toolTip.SetToolTip(this.comboBoxPreferredActivity, "The preferred activity if the vehicle can choose between several activities.");
			toolTip.SetToolTip(this.textBoxGeneralAvailability, "The amount of the scheduled time the vehicle is within the development process. The other time can be with activities not within the development process.");
			toolTip.SetToolTip(this.textBoxPrepareTime, "Preparation time (and demobilization)");
			toolTip.SetToolTip(this.textBoxVehicleHours, "Vehicle's engine hour at start of simulation. This controls which PM and availability numbers to use.");
		}

		/// <summary>
		/// Draw an image with specified color and assign it to the given button
		/// </summary>
		/// <param name="btn">The button</param>
		/// <param name="col">The color</param>
		private void DrawButtonIcon(Button btn, Color col) {
			// Draws a 16×16 swatch. The 15×15 fill starts at the origin.
			Bitmap bmp = new Bitmap(16,16);
			System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
			using (Brush b = new SolidBrush(col))
				g.FillRectangle(b, 0, 0, 15, 15 );

			btn.Image = bmp;
			btn.Refresh();
		}

		/// <summary>
		/// Change the color and updates it
		/// </summary>
		/// <param name="col"></param>
		/// <returns></returns>
		private bool ChangeColor(ref System.Drawing.Color col) {
			// col is passed by reference, so the caller's field changes only when the dialog
			// returns OK, and the change is then reported through ControlValueChanged.
			ColorDialog dlg = new ColorDialog();
			dlg.Color=col;
			if (dlg.ShowDialog() == DialogResult.OK) {
				col = dlg.Color;
				ControlValueChanged(null, null);

				return true;
			}
			return false;
		}

		public override bool ShowAdvancedControls {
			get {
				return base.ShowAdvancedControls;
			}
			set {
				// Acts only on a real change, so Height is never adjusted twice for the same
				// state.
				if (value != showAdvancedControls) {
					int addHeight = panelAdvanced.Height;

					// We can only use the advance controls in mine3d
					if (DataStorage.Instance.ResourcePools != null) {
						addHeight+=panelResource.Height;
						panelResource.Visible=value;
					}

					panelAdvanced.Visible=value;						

					if (value)
						this.Height+=addHeight;
					else
						this.Height-=addHeight;

					base.ShowAdvancedControls = value;
				}
			}
		} // ShowAdvancedControls

		#region Eventhandlers Panel 

		/// <summary>
		/// A value has been changed, mark the data as dirty
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ControlValueChanged(object sender, System.EventArgs e) {
			// Shared handler for the numeric boxes, the combo box and the colour change.
			if (EnableDirtyFlag)
				DirtyCallback();
		}

		#endregion

		#region Panel Common

		private void buttonEditPM_Click(object sender, System.EventArgs e) {
			// The panel does not edit preventive maintenance itself. The caller's callback handles
			// it.
			PMCallback();
		}
		#endregion

		#region Panel Face time

		/// <summary>
		/// Connected to grid edit and cell change events, and it follows the same EnableDirtyFlag
		/// rule as ControlValueChanged.
		/// </summary>
		private void GridValueChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e) {
			if (EnableDirtyFlag)
				DirtyCallback();
		}

		#endregion

		private void buttonEditTimeAffection_Click(object sender, System.EventArgs e) {
			// The dialog works on the vehicle directly. This panel only reports dirty state when
			// the dialog says something changed.
			TimeAffectionForm frm = new TimeAffectionForm(ThisVehicle);
			if (frm.ShowDialog() == DialogResult.OK)
				if (frm.Dirty)
					DirtyCallback();
		}

		private void buttonResourcePools_Click(object sender, System.EventArgs e) {
			// Only an OK result with changes replaces the vehicle's pool list and updates the
			// summary label.
			ResourcePoolsForm frm = new ResourcePoolsForm(DataStorage.Instance.GraphicModel, ThisVehicle.ResourcePools);
			if (frm.ShowDialog() == DialogResult.OK) {
				if (frm.Dirty) {
					ThisVehicle.ResourcePools = frm.ConfiguredList;
					DirtyCallback();
					SetResourcePoolInfo();
				}
			}
		}

		// Start and End date

		private void checkBoxUseStartDate_CheckedChanged(object sender, System.EventArgs e) {
			// The label and the picker are enabled only while their check box is ticked.
			labelStartDate.Enabled=dateTimePickerStartDate.Enabled=checkBoxUseStartDate.Checked;
			if (EnableDirtyFlag)
				DirtyCallback();
		}

		private void checkBoxUseEndDate_CheckedChanged(object sender, System.EventArgs e) {
			labelEndDate.Enabled=dateTimePickerEndDate.Enabled=checkBoxUseEndDate.Checked;
			if (EnableDirtyFlag)
				DirtyCallback();
		}

		private void dateTimePickerStartDate_ValueChanged(object sender, System.EventArgs e) {
			// Keeps start ≤ end by moving the end picker forward. That change fires the end
			// handler, whose check then fails, so the pickers do not keep triggering each other.
			if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
				dateTimePickerEndDate.Value = dateTimePickerStartDate.Value;
			if (EnableDirtyFlag)
				DirtyCallback();
		}

		private void dateTimePickerEndDate_ValueChanged(object sender, System.EventArgs e) {
			// Mirrors the start handler by pulling the start back to the end.
			if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value)
				dateTimePickerStartDate.Value = dateTimePickerEndDate.Value;
			if (EnableDirtyFlag)
				DirtyCallback();
		}

		#region Panel Appearance

		private void buttonColor_Click(object sender, System.EventArgs e) {
			// The icon is redrawn only when a new colour was accepted in the dialog.
			if (ChangeColor(ref VehicleColor)) {
				DrawButtonIcon((Button)sender, VehicleColor);
				this.ControlValueChanged(sender, e);
			}
		}
		#endregion

		#region Time performance

		private void buttonEditTimePerformance_Click(object sender, System.EventArgs e) {
			// A missing list is replaced by a new empty one. It is stored on the vehicle only if
			// the dialog returns OK and reports changes.
			SyvoLia.Baseclasses.ChangeList dataList = ThisVehicle.TimePerformance;
			if (dataList == null)
				dataList=new SyvoLia.Baseclasses.ChangeList();

			// The dirty callback goes to the form itself, so edits inside the form can report
			// changes.
			TimePerformanceForm frm = new TimePerformanceForm(dataList, TimePerformanceForm.DataTypeEnum.SingleIntegers, new DirtyDelegate(this.DirtyCallback));
			if (frm.ShowDialog() == DialogResult.OK)
				if (frm.Dirty) {
					ThisVehicle.TimePerformance = dataList;
					SetTimePerformance();
				}
		}

		private void SetTimePerformance() {
			// Configured means a list that exists, is enabled and has at least one entry. The
			// button turns light green in that case.
			if (ThisVehicle.TimePerformance != null && ThisVehicle.TimePerformance.Enable && ThisVehicle.TimePerformance.Count > 0) {
				labelPerformanceInfo.Text = "Time performance configured";
				buttonEditTimePerformance.BackColor=Color.LightGreen;
			} else {
				labelPerformanceInfo.Text = "No time performance";
				buttonEditTimePerformance.BackColor = Color.FromKnownColor(KnownColor.Control);
			}
		}
		#endregion

		#region Advanced general availability
		private void buttonGeneralAvailability_Click(object sender, System.EventArgs e) {
			// Follows the same pattern as time performance: a new object if none exists, stored
			// back only on OK with changes.
			SyvoLia.Baseclasses.GeneralAvailabilityChanger dataList = ThisVehicle.AdvancedGeneralAvailability;
			if (dataList == null)
				dataList=new SyvoLia.Baseclasses.GeneralAvailabilityChanger();

			GeneralAvailabilityForm frm = new GeneralAvailabilityForm(dataList, new DirtyDelegate(this.DirtyCallback));
			if (frm.ShowDialog() == DialogResult.OK)
				if (frm.Dirty) {
					ThisVehicle.AdvancedGeneralAvailability = dataList;
					SetGeneralAvailability();
				}
		}

		private void SetGeneralAvailability() {
			// The same three conditions as time performance decide whether the button is
			// highlighted.
			if (ThisVehicle.AdvancedGeneralAvailability != null && ThisVehicle.AdvancedGeneralAvailability.Enable && ThisVehicle.AdvancedGeneralAvailability.Count > 0) {
				buttonGeneralAvailability.BackColor=Color.LightGreen;
			} else {
				buttonGeneralAvailability.BackColor = Color.FromKnownColor(KnownColor.Control);
			}
		}
		#endregion

		#region Designer
		/// <summary>
		/// Builds the designer layout. Every section panel is docked to the top and added to this
		/// control in reverse order, so panelTop ends up first. The numeric boxes check their
		/// ranges after input: boom length above 0, preparation time and vehicle hours at 0 or
		/// more, availability from 1 to 100. Grid cell change events, and for the face and bolt
		/// grids also after-edit events, go to GridValueChanged.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallDrillrig));
			this.labelBoomLength = new System.Windows.Forms.Label();
			this.textBoxBoomLength = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxPrepareTime = new C1.Win.C1Input.C1NumericEdit();
			this.labelPrepareTime = new System.Windows.Forms.Label();
			this.labelPreferredActivity = new System.Windows.Forms.Label();
			this.comboBoxPreferredActivity = new System.Windows.Forms.ComboBox();
			this.panelTop = new System.Windows.Forms.Panel();
			this.buttonColor = new System.Windows.Forms.Button();
			this.labelAllowedActivity = new System.Windows.Forms.Label();
			this.panelActivity = new System.Windows.Forms.Panel();
			this.allowedActivitiesControl1 = new SimDataStorage.Controls.AllowedActivitiesControl();
			this.panelActivityTimes1 = new System.Windows.Forms.Panel();
			this.labelActivityTimes = new System.Windows.Forms.Label();
			this.netFlexGridActivityTimes = new NETFlexGrid.NETFlexGrid();
			this.panelActivityTimes2 = new System.Windows.Forms.Panel();
			this.netFlexGridBoltActivityTimes = new NETFlexGrid.NETFlexGrid();
			this.labelBoltDrillingTimes = new System.Windows.Forms.Label();
			this.panelAdvanced = new System.Windows.Forms.Panel();
			this.buttonGeneralAvailability = new System.Windows.Forms.Button();
			this.textBoxGeneralAvailability = new C1.Win.C1Input.C1NumericEdit();
			this.labelGeneralVehicleAvailability = new System.Windows.Forms.Label();
			this.buttonEditPM = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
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
			this.panelWorkRules = new System.Windows.Forms.Panel();
			this.labelWorkRulesInfo = new System.Windows.Forms.Label();
			this.buttonEditWorkRules = new System.Windows.Forms.Button();
			this.labelWorkRules = new System.Windows.Forms.Label();
			this.panelActivityTimesGrouting = new System.Windows.Forms.Panel();
			this.netFlexGridGroutingActivityTimes = new NETFlexGrid.NETFlexGrid();
			this.labelGroutingTimes = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.textBoxBoomLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
			this.panelTop.SuspendLayout();
			this.panelActivity.SuspendLayout();
			this.panelActivityTimes1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
			this.panelActivityTimes2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridBoltActivityTimes)).BeginInit();
			this.panelAdvanced.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).BeginInit();
			this.panelResource.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panelTimePerformance.SuspendLayout();
			this.panelWorkRules.SuspendLayout();
			this.panelActivityTimesGrouting.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridGroutingActivityTimes)).BeginInit();
			this.SuspendLayout();
			// 
			// labelBoomLength
			// 
			this.labelBoomLength.Location = new System.Drawing.Point(0, 11);
			this.labelBoomLength.Name = "labelBoomLength";
			this.labelBoomLength.Size = new System.Drawing.Size(136, 16);
			this.labelBoomLength.TabIndex = 0;
			this.labelBoomLength.Text = "Boom length(m):";
			// 
			// textBoxBoomLength
			// 
			this.textBoxBoomLength.Location = new System.Drawing.Point(120, 8);
			this.textBoxBoomLength.Name = "textBoxBoomLength";
			this.textBoxBoomLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
			this.textBoxBoomLength.Size = new System.Drawing.Size(64, 20);
			this.textBoxBoomLength.TabIndex = 0;
			this.textBoxBoomLength.Tag = null;
			this.textBoxBoomLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxBoomLength.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxPrepareTime
			// 
			this.textBoxPrepareTime.Location = new System.Drawing.Point(120, 32);
			this.textBoxPrepareTime.Name = "textBoxPrepareTime";
			this.textBoxPrepareTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, true, true)});
			this.textBoxPrepareTime.Size = new System.Drawing.Size(64, 20);
			this.textBoxPrepareTime.TabIndex = 1;
			this.textBoxPrepareTime.Tag = null;
			this.textBoxPrepareTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxPrepareTime.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelPrepareTime
			// 
			this.labelPrepareTime.Location = new System.Drawing.Point(0, 35);
			this.labelPrepareTime.Name = "labelPrepareTime";
			this.labelPrepareTime.Size = new System.Drawing.Size(128, 16);
			this.labelPrepareTime.TabIndex = 0;
			this.labelPrepareTime.Text = "Preparation time(min):";
			// 
			// labelPreferredActivity
			// 
			this.labelPreferredActivity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelPreferredActivity.Location = new System.Drawing.Point(0, 63);
			this.labelPreferredActivity.Name = "labelPreferredActivity";
			this.labelPreferredActivity.Size = new System.Drawing.Size(136, 16);
			this.labelPreferredActivity.TabIndex = 0;
			this.labelPreferredActivity.Text = "Preferred activity:";
			// 
			// comboBoxPreferredActivity
			// 
			this.comboBoxPreferredActivity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.comboBoxPreferredActivity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPreferredActivity.Location = new System.Drawing.Point(112, 60);
			this.comboBoxPreferredActivity.Name = "comboBoxPreferredActivity";
			this.comboBoxPreferredActivity.Size = new System.Drawing.Size(104, 21);
			this.comboBoxPreferredActivity.TabIndex = 1;
			this.comboBoxPreferredActivity.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.buttonColor);
			this.panelTop.Controls.Add(this.textBoxBoomLength);
			this.panelTop.Controls.Add(this.labelBoomLength);
			this.panelTop.Controls.Add(this.textBoxPrepareTime);
			this.panelTop.Controls.Add(this.labelPrepareTime);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(232, 56);
			this.panelTop.TabIndex = 5;
			// 
			// buttonColor
			// 
			this.buttonColor.Location = new System.Drawing.Point(200, 6);
			this.buttonColor.Name = "buttonColor";
			this.buttonColor.Size = new System.Drawing.Size(24, 23);
			this.buttonColor.TabIndex = 45;
			this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
			// 
			// labelAllowedActivity
			// 
			this.labelAllowedActivity.Location = new System.Drawing.Point(0, 8);
			this.labelAllowedActivity.Name = "labelAllowedActivity";
			this.labelAllowedActivity.Size = new System.Drawing.Size(136, 16);
			this.labelAllowedActivity.TabIndex = 0;
			this.labelAllowedActivity.Text = "Allowed activity:";
			// 
			// panelActivity
			// 
			this.panelActivity.Controls.Add(this.allowedActivitiesControl1);
			this.panelActivity.Controls.Add(this.comboBoxPreferredActivity);
			this.panelActivity.Controls.Add(this.labelPreferredActivity);
			this.panelActivity.Controls.Add(this.labelAllowedActivity);
			this.panelActivity.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelActivity.Location = new System.Drawing.Point(0, 56);
			this.panelActivity.Name = "panelActivity";
			this.panelActivity.Size = new System.Drawing.Size(232, 91);
			this.panelActivity.TabIndex = 9;
			// 
			// allowedActivitiesControl1
			// 
			this.allowedActivitiesControl1.Location = new System.Drawing.Point(3, 33);
			this.allowedActivitiesControl1.Name = "allowedActivitiesControl1";
			this.allowedActivitiesControl1.Size = new System.Drawing.Size(215, 21);
			this.allowedActivitiesControl1.TabIndex = 2;
			this.allowedActivitiesControl1.AllowedActivitiesChangedEvent += new SimDataStorage.Controls.AllowedActivitiesControl.AllowedActivitiesChangedDelegate(this.allowedActivitiesControl1_AllowedActivitiesChangedEvent);
			// 
			// panelActivityTimes1
			// 
			this.panelActivityTimes1.Controls.Add(this.labelActivityTimes);
			this.panelActivityTimes1.Controls.Add(this.netFlexGridActivityTimes);
			this.panelActivityTimes1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelActivityTimes1.Location = new System.Drawing.Point(0, 147);
			this.panelActivityTimes1.Name = "panelActivityTimes1";
			this.panelActivityTimes1.Size = new System.Drawing.Size(232, 56);
			this.panelActivityTimes1.TabIndex = 12;
			// 
			// labelActivityTimes
			// 
			this.labelActivityTimes.Location = new System.Drawing.Point(0, 8);
			this.labelActivityTimes.Name = "labelActivityTimes";
			this.labelActivityTimes.Size = new System.Drawing.Size(208, 16);
			this.labelActivityTimes.TabIndex = 0;
			this.labelActivityTimes.Text = "Face drilling times (min):";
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
			this.panelActivityTimes2.Controls.Add(this.netFlexGridBoltActivityTimes);
			this.panelActivityTimes2.Controls.Add(this.labelBoltDrillingTimes);
			this.panelActivityTimes2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelActivityTimes2.Location = new System.Drawing.Point(0, 203);
			this.panelActivityTimes2.Name = "panelActivityTimes2";
			this.panelActivityTimes2.Size = new System.Drawing.Size(232, 56);
			this.panelActivityTimes2.TabIndex = 13;
			// 
			// netFlexGridBoltActivityTimes
			// 
			this.netFlexGridBoltActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridBoltActivityTimes.AutoAdjustSize = false;
			this.netFlexGridBoltActivityTimes.AutoClipboard = true;
			this.netFlexGridBoltActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
			this.netFlexGridBoltActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridBoltActivityTimes.ListenCopyEvents = true;
			this.netFlexGridBoltActivityTimes.Location = new System.Drawing.Point(0, 24);
			this.netFlexGridBoltActivityTimes.Name = "netFlexGridBoltActivityTimes";
			this.netFlexGridBoltActivityTimes.Rows.Count = 2;
			this.netFlexGridBoltActivityTimes.Rows.DefaultSize = 17;
			this.netFlexGridBoltActivityTimes.Size = new System.Drawing.Size(224, 24);
			this.netFlexGridBoltActivityTimes.StyleInfo = resources.GetString("netFlexGridBoltActivityTimes.StyleInfo");
			this.netFlexGridBoltActivityTimes.TabIndex = 0;
			this.netFlexGridBoltActivityTimes.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
			this.netFlexGridBoltActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
			// 
			// labelBoltDrillingTimes
			// 
			this.labelBoltDrillingTimes.Location = new System.Drawing.Point(0, 8);
			this.labelBoltDrillingTimes.Name = "labelBoltDrillingTimes";
			this.labelBoltDrillingTimes.Size = new System.Drawing.Size(208, 16);
			this.labelBoltDrillingTimes.TabIndex = 0;
			this.labelBoltDrillingTimes.Text = "Bolt drilling times (min/length meter):";
			// 
			// panelAdvanced
			// 
			this.panelAdvanced.Controls.Add(this.buttonGeneralAvailability);
			this.panelAdvanced.Controls.Add(this.textBoxGeneralAvailability);
			this.panelAdvanced.Controls.Add(this.labelGeneralVehicleAvailability);
			this.panelAdvanced.Controls.Add(this.buttonEditPM);
			this.panelAdvanced.Controls.Add(this.label1);
			this.panelAdvanced.Controls.Add(this.buttonEditTimeAffection);
			this.panelAdvanced.Controls.Add(this.label2);
			this.panelAdvanced.Controls.Add(this.label3);
			this.panelAdvanced.Controls.Add(this.textBoxVehicleHours);
			this.panelAdvanced.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelAdvanced.Location = new System.Drawing.Point(0, 315);
			this.panelAdvanced.Name = "panelAdvanced";
			this.panelAdvanced.Size = new System.Drawing.Size(232, 120);
			this.panelAdvanced.TabIndex = 14;
			// 
			// buttonGeneralAvailability
			// 
			this.buttonGeneralAvailability.Location = new System.Drawing.Point(206, 94);
			this.buttonGeneralAvailability.Name = "buttonGeneralAvailability";
			this.buttonGeneralAvailability.Size = new System.Drawing.Size(23, 20);
			this.buttonGeneralAvailability.TabIndex = 11;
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
			this.textBoxGeneralAvailability.Location = new System.Drawing.Point(136, 95);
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
			this.labelGeneralVehicleAvailability.Location = new System.Drawing.Point(0, 99);
			this.labelGeneralVehicleAvailability.Name = "labelGeneralVehicleAvailability";
			this.labelGeneralVehicleAvailability.Size = new System.Drawing.Size(160, 16);
			this.labelGeneralVehicleAvailability.TabIndex = 10;
			this.labelGeneralVehicleAvailability.Text = "Availability for development:";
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
			// buttonEditTimeAffection
			// 
			this.buttonEditTimeAffection.Location = new System.Drawing.Point(160, 40);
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
			this.label2.TabIndex = 0;
			this.label2.Text = "Impact of machine wear:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(0, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(136, 16);
			this.label3.TabIndex = 0;
			this.label3.Text = "Vehicle hours:";
			// 
			// textBoxVehicleHours
			// 
			this.textBoxVehicleHours.Location = new System.Drawing.Point(160, 69);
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
			// panelResource
			// 
			this.panelResource.Controls.Add(this.labelResourceInfo);
			this.panelResource.Controls.Add(this.buttonResourcePools);
			this.panelResource.Controls.Add(this.labelResourcePool);
			this.panelResource.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelResource.Location = new System.Drawing.Point(0, 435);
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
			this.panel1.Location = new System.Drawing.Point(0, 491);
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
			this.panelTimePerformance.Location = new System.Drawing.Point(0, 585);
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
			// panelWorkRules
			// 
			this.panelWorkRules.Controls.Add(this.labelWorkRulesInfo);
			this.panelWorkRules.Controls.Add(this.buttonEditWorkRules);
			this.panelWorkRules.Controls.Add(this.labelWorkRules);
			this.panelWorkRules.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelWorkRules.Location = new System.Drawing.Point(0, 641);
			this.panelWorkRules.Name = "panelWorkRules";
			this.panelWorkRules.Size = new System.Drawing.Size(232, 51);
			this.panelWorkRules.TabIndex = 19;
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
			// panelActivityTimesGrouting
			// 
			this.panelActivityTimesGrouting.Controls.Add(this.netFlexGridGroutingActivityTimes);
			this.panelActivityTimesGrouting.Controls.Add(this.labelGroutingTimes);
			this.panelActivityTimesGrouting.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelActivityTimesGrouting.Location = new System.Drawing.Point(0, 259);
			this.panelActivityTimesGrouting.Name = "panelActivityTimesGrouting";
			this.panelActivityTimesGrouting.Size = new System.Drawing.Size(232, 56);
			this.panelActivityTimesGrouting.TabIndex = 20;
			// 
			// netFlexGridGroutingActivityTimes
			// 
			this.netFlexGridGroutingActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridGroutingActivityTimes.AutoAdjustSize = false;
			this.netFlexGridGroutingActivityTimes.AutoClipboard = true;
			this.netFlexGridGroutingActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
			this.netFlexGridGroutingActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridGroutingActivityTimes.ListenCopyEvents = true;
			this.netFlexGridGroutingActivityTimes.Location = new System.Drawing.Point(0, 24);
			this.netFlexGridGroutingActivityTimes.Name = "netFlexGridGroutingActivityTimes";
			this.netFlexGridGroutingActivityTimes.Rows.Count = 2;
			this.netFlexGridGroutingActivityTimes.Rows.DefaultSize = 17;
			this.netFlexGridGroutingActivityTimes.Size = new System.Drawing.Size(224, 24);
			this.netFlexGridGroutingActivityTimes.StyleInfo = resources.GetString("netFlexGridGroutingActivityTimes.StyleInfo");
			this.netFlexGridGroutingActivityTimes.TabIndex = 0;
			this.netFlexGridGroutingActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.GridValueChanged);
			// 
			// labelGroutingTimes
			// 
			this.labelGroutingTimes.Location = new System.Drawing.Point(0, 8);
			this.labelGroutingTimes.Name = "labelGroutingTimes";
			this.labelGroutingTimes.Size = new System.Drawing.Size(208, 16);
			this.labelGroutingTimes.TabIndex = 0;
			this.labelGroutingTimes.Text = "Grouting times (min):";
			// 
			// PropertySmallDrillrig
			// 
			this.Controls.Add(this.panelWorkRules);
			this.Controls.Add(this.panelTimePerformance);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panelResource);
			this.Controls.Add(this.panelAdvanced);
			this.Controls.Add(this.panelActivityTimesGrouting);
			this.Controls.Add(this.panelActivityTimes2);
			this.Controls.Add(this.panelActivityTimes1);
			this.Controls.Add(this.panelActivity);
			this.Controls.Add(this.panelTop);
			this.Name = "PropertySmallDrillrig";
			this.Size = new System.Drawing.Size(232, 693);
			((System.ComponentModel.ISupportInitialize)(this.textBoxBoomLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
			this.panelTop.ResumeLayout(false);
			this.panelActivity.ResumeLayout(false);
			this.panelActivityTimes1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
			this.panelActivityTimes2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridBoltActivityTimes)).EndInit();
			this.panelAdvanced.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralAvailability)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxVehicleHours)).EndInit();
			this.panelResource.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panelTimePerformance.ResumeLayout(false);
			this.panelWorkRules.ResumeLayout(false);
			this.panelActivityTimesGrouting.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridGroutingActivityTimes)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonEditWorkRules_Click(object sender, System.EventArgs e) {
			// The dialog starts from the vehicle's current rules, and its result replaces them
			// only on OK with changes.
			WorkConstraintForm dlg = new WorkConstraintForm(ThisVehicle.WorkRules);
			if (dlg.ShowDialog()==DialogResult.OK)
				if (dlg.Dirty) {
					ThisVehicle.WorkRules=dlg.WorkRules;
					this.DirtyCallback();
					CheckWorkRules();
				}
		}

		private void CheckWorkRules() {
			// Only the Enabled flag decides the label. Rules that exist but are disabled count as
			// none.
			if (ThisVehicle.WorkRules != null && ThisVehicle.WorkRules.Enabled)
				labelWorkRulesInfo.Text="Work rule exist";
			else
				labelWorkRulesInfo.Text="No work rules exists";
		}

		/// <summary>
		/// Called when the allowed activities has been changed
		/// </summary>
		private void allowedActivitiesControl1_AllowedActivitiesChangedEvent(List<ActivityTypeEnum> allowedActivities) {
			// Activity combobox
			bool allowedSet=true;
			// For each possible activity, its time panel is shown when it is allowed or when no
			// allowed list exists. Height changes only when visibility actually changes, so a
			// repeated event does not add or remove the same height twice.
			for (int i = 0; i < ThisVehicle.PossibleActivities.Length; i++) {
				// Any allowed activities choosen or not choosen any
				if (allowedActivities == null || allowedActivities.Contains(ThisVehicle.PossibleActivities[i]))
					allowedSet=true;
				else
					allowedSet = false;

				// Activities without a panel here fall through without effect.
				switch (ThisVehicle.PossibleActivities[i]) {
					case ActivityTypeEnum.FaceDrilling:
						if (!panelActivityTimes1.Visible && allowedSet!=false)
							this.Height+=panelActivityTimes1.Height;
						else if(panelActivityTimes1.Visible && !allowedSet)
							this.Height-=panelActivityTimes1.Height;
						panelActivityTimes1.Visible=allowedSet;
						break;
					case ActivityTypeEnum.BoltDrilling:
						if (!panelActivityTimes2.Visible && allowedSet!=false)
							this.Height+=panelActivityTimes2.Height;
						else if(panelActivityTimes2.Visible && !allowedSet)
							this.Height-=panelActivityTimes2.Height;
						panelActivityTimes2.Visible=allowedSet;
						break;
					case ActivityTypeEnum.FaceDrillingAndRockReinforcement:
						if (!panelActivityTimesGrouting.Visible && allowedSet!=false)
							this.Height+=panelActivityTimesGrouting.Height;
						else if(panelActivityTimesGrouting.Visible && !allowedSet)
							this.Height-=panelActivityTimesGrouting.Height;
						panelActivityTimesGrouting.Visible=allowedSet;
						break;
				}
			} // for

			// Runs after the panels are updated, so the preferred activity list follows the same
			// allowed set.
			FillPreferredActivityList();
		}
	}
}
