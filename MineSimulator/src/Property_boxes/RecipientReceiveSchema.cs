/*
 * Edits the receive settings of one or more recipient locations as a property tab. Each location
 * gets one of four amount modes: unlimited with an allowed rock type, an amount per period with a
 * period length and an amount grid, a request schedule, or a receive configuration list. The Load
 * event fills the rock type box and calls LoadData. LoadData shows the first location's values,
 * marks with ColorDifferent any control where a later location differs, and then clears every
 * control Tag. User edits set a control's Tag and dirty, and SaveData writes only tagged values
 * back into the same location objects. The two edit buttons keep the dialog result in fields until
 * saving, and Paste loads one merged location and tags every control so that all its values are
 * saved.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.Property_boxes
{
	public class RecipientReceiveSchema : PropertyTab
	{
		/// <summary>
		/// Entry 0 is the reference location. SaveData, Paste and both edit buttons read it, so the
		/// list must hold at least one location.
		/// </summary>
		List<RecipientLocationData> LocationList;		

		/// <summary>
		/// Filled from the first location in LoadData or from the schedule dialog. SaveData assigns
		/// this same object to every location, and only when buttonRequestSchedule is tagged.
		/// </summary>
		private ProductionPlanData ThePlan = null;

		/// <summary>
		/// Set to the first location's amount list when the grid is built. SaveData gives a clone
		/// of it to each location saved in per-period mode.
		/// </summary>
		private DistributionInfoList AmountPerPeriodTable = null;

        /// <summary>
        /// Stays null until the configurations dialog returns a change or Paste sets it. In
        /// SaveData a null or empty list is written as null.
        /// </summary>
        private ReceiveConfigurationList ReceiveConfigurationList;

		/// <summary>
		/// Background used to flag a control whose value is not the same for every selected
		/// location.
		/// </summary>
		private System.Drawing.Color ColorDifferent = DataStorage.ColorDifferent;


		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Button buttonRequestSchedule;
		private System.Windows.Forms.RadioButton radioButtonAllowUnlimitedAmount;
		private System.Windows.Forms.Label labelAllowedAmount;
		private System.Windows.Forms.Label labelPeriodLength;
		private C1.Win.C1Input.C1NumericEdit textBoxAllowAmountPeriod;
		private NETFlexGrid.NETFlexGrid netFlexGridAmountPerPeriod;
		private System.Windows.Forms.Label labelRequestSchedule;
		private System.Windows.Forms.RadioButton radioButtonUseRequestSchedule;
		private System.Windows.Forms.RadioButton radioButtonUseEasyRequest;
        private System.Windows.Forms.Button buttonEditReceiveConfigurations;
        /// <summary>
        /// The designer hides this radio button and its edit button, so the user cannot pick the
        /// mode in this tab. LoadData still checks it for a location already in ActiveConfiguration
        /// mode, and Paste still tags it.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButtonUseReceiveConfigurations;
        private System.Windows.Forms.ComboBox comboBoxAllowedRockTypeInUnlimitedMode;
        private System.Windows.Forms.Label labelAllowedRockTypeInUnlimitedMode;

		public RecipientReceiveSchema(List<LocationData> locList, ModelDataHolder modelData)
			: base(PropertyTabTypeEnum.Recipient_General, modelData)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Init runs before LocationList is filled. LoadData runs later, from the Load event.
			Init();
			// ConvertAll builds a new list but casts each item without copying it. SaveData
			// therefore changes the caller's location objects in place.
			LocationList = locList.ConvertAll<RecipientLocationData>(LocConverter);
		}

		/// <summary>
		/// Sets only cosmetics: the caption, the colors and the tooltips. No data is read here.
		/// </summary>
		private void Init()
		{
			this.Caption = MineSim.RecipientReceiveSchema_Caption;
			this.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
			this.Visible = true;

			toolTip1.SetToolTip(this.radioButtonAllowUnlimitedAmount, MineSim.RecipientReceive_radioButtonAllowUnlimitedAmount_Tooltip);
			toolTip1.SetToolTip(this.radioButtonUseEasyRequest, MineSim.RecipientReceive_radioButtonUseEasyRequest_Tooltip);
			toolTip1.SetToolTip(this.radioButtonUseRequestSchedule, MineSim.RecipientReceive_radioButtonUseRequestSchedule_Tooltip);
			toolTip1.SetToolTip(this.textBoxAllowAmountPeriod, MineSim.RecipientReceive_textBoxAllowAmountPeriod_Tooltip);
			toolTip1.SetToolTip(this.netFlexGridAmountPerPeriod, MineSim.RecipientReceive_netFlexGridAmountPerPeriod_Tooltip);
			toolTip1.SetToolTip(this.buttonRequestSchedule, MineSim.RecipientReceive_buttonRequestSchedule_Tooltip);
		}

		/// <summary>
		/// Applies the tagged settings to each location in this order: rock type, amount mode,
		/// request schedule, configuration list. It returns true on success. It returns false with
		/// the exception message in error if any step throws.
		/// </summary>
		public override bool SaveData(out string error)
		{
			error = "";

			// The list holds a clone of the first location, followed by every location in
			// LocationList. The settings are applied to each entry.
			List<RecipientLocationData> locs = new List<RecipientLocationData>();
			locs.AddRange(LocationList.GetRange(0, LocationList.Count));
			locs.Insert(0, (RecipientLocationData)LocationList[0].Clone());

			RecipientLocationData loc = null;
			DistributionInfoList di = null;

			try
			{
				// The grid is read once, before the loop, so every location gets the same amounts.
				if (netFlexGridAmountPerPeriod.Tag != null)			
				{
					// Writes the edited grid back. The amount column is scaled by the integer
					// value of 1 / FactorKilos2Tonnes. With a factor of 0.001 that gives 1000, so
					// 5 t entered in the grid becomes 5000 in the model.
					GridUtil.SaveActivityTable(ModelData.Settings, this.netFlexGridAmountPerPeriod, Activity.ActivityTimeTypeEnum.Hour, (int)(1 / ModelData.Settings.FactorKilos2Tonnes), null);
					// This is read after the grid is saved, from the table the grid was built
					// from. Each location then gets its own clone below, so no two locations
					// share one list.
					di = AmountPerPeriodTable;
				}

				for (int n = 0; n < locs.Count; n++)
				{
					loc = locs[n];

					// Locations without ReceiveSettings get a new object, so the receive mode can
					// always be set below.
					if (loc.ReceiveSettings == null)
					{
						loc.ReceiveSettings = new ReceiveSettings();
					}

					// A non-null Tag means the user touched that control after loading. Untouched
					// controls are not written, so values that differ between the selected
					// locations keep their own settings.
					if (comboBoxAllowedRockTypeInUnlimitedMode.Tag != null)
					{
						// If nothing is selected, rti is null and the access below throws. The
						// catch then turns that into a false result.
						RockTypeInfo rti = (RockTypeInfo)comboBoxAllowedRockTypeInUnlimitedMode.SelectedItem;
						loc.AllowedRockTypeInUnlimitedMode = rti.RockType;
					}
					// Switching modes fires CheckedChanged on both radio buttons, so both get
					// tagged. For example, going from unlimited to request schedule tags both. The
					// unlimited one is no longer checked, so the chain falls through to the
					// schedule branch.
					if (radioButtonAllowUnlimitedAmount.Tag != null && radioButtonAllowUnlimitedAmount.Checked)
					{
						loc.AllowAmountMode = RecipientLocationData.AllowEnum.UnlimitedAmount;

						loc.ReceiveSettings.ReceiveMode = ReceiveModeEnum.Always;
					}
					else if (radioButtonUseEasyRequest.Tag != null && radioButtonUseEasyRequest.Checked)
					{
						loc.AllowAmountMode = RecipientLocationData.AllowEnum.FixedAmountPeriod;
						// The period box holds whole hours and the model holds seconds. For
						// example, 8 h is stored as 28800.
						loc.AllowedAmountTimePeriod = (int)(Convert.ToDouble(this.textBoxAllowAmountPeriod.Value) * 3600);
						
						if (netFlexGridAmountPerPeriod.Tag != null)						
						{
							// In per-period mode with an untouched grid, each location keeps its
							// own amount list. Only the period length and the mode are written.
							loc.AllowedAmountPerPeriod = (DistributionInfoList)Cloner.Clone(di);
						}

						loc.ReceiveSettings.ReceiveMode = ReceiveModeEnum.EasyRequest;
					}
					else if (radioButtonUseRequestSchedule.Tag != null && radioButtonUseRequestSchedule.Checked)
					{
						loc.AllowAmountMode = RecipientLocationData.AllowEnum.ProductionPlan;

						loc.ReceiveSettings.ReceiveMode = ReceiveModeEnum.RequestSchedule;
					}
                    else if (radioButtonUseReceiveConfigurations.Tag != null)
                    {
                        loc.AllowAmountMode = RecipientLocationData.AllowEnum.ActiveConfiguration;

                        loc.ReceiveSettings.ReceiveMode = ReceiveModeEnum.ReceiveConfigurations;
                    }

					if (buttonRequestSchedule.Tag != null)
					{
						loc.RequestSchedule = ThePlan;
					}

                    if (buttonEditReceiveConfigurations.Tag != null)
                    {
                        // An empty configuration list is stored as null rather than as an empty
                        // list.
                        if (ReceiveConfigurationList == null || ReceiveConfigurationList.IsEmpty)
                        {
                            loc.ReceiveSettings.ReceiveConfigurations = null;
                        }
                        else
                        {
                            // Every location gets this same list instance.
                            loc.ReceiveSettings.ReceiveConfigurations = ReceiveConfigurationList;
                        }
                    }
				}
			}
			catch (Exception ex)
			{
				error = ex.Message;
				return false;
			}

			return true;
		}

		/// <summary>
		/// dataObject must be a RecipientLocationData, and the cast throws otherwise. The rock type
		/// is not copied, and its combo box is not tagged below, so after a paste SaveData leaves
		/// each location's rock type unchanged.
		/// </summary>
		public override void Paste(object dataObject)
		{
			RecipientLocationData loc = (RecipientLocationData)dataObject;
			// The first location is cloned, so only the receive-related fields are replaced by the
			// pasted data. The other fields keep the first location's values.
			RecipientLocationData locTarget = (RecipientLocationData)LocationList[0].Clone();

			locTarget.AllowAmountMode = loc.AllowAmountMode;
			// The amount list and the settings are taken by reference, not cloned. LoadData then
			// makes the pasted list the grid's source table.
			locTarget.AllowedAmountPerPeriod = loc.AllowedAmountPerPeriod;
			locTarget.AllowedAmountTimePeriod = loc.AllowedAmountTimePeriod;
			locTarget.RequestSchedule = loc.RequestSchedule;
			locTarget.ReceiveSettings = loc.ReceiveSettings;
			locTarget.Visible = loc.Visible;
			locTarget.VisibleByUser = loc.VisibleByUser;

			List<RecipientLocationData> locList = new List<RecipientLocationData>();
			locList.Add(locTarget);

			// The pasted configuration list is kept directly. Its button is tagged below, so
			// SaveData writes it.
			this.ReceiveConfigurationList = loc.ReceiveSettings != null ? loc.ReceiveSettings.ReceiveConfigurations : null;

			// LoadData clears all Tags, so they are set afterwards.
			LoadData(locList, true);

			// Set tags to indicate that user has specifically set these values
			this.radioButtonAllowUnlimitedAmount.Tag = 1;
			this.radioButtonUseEasyRequest.Tag = 1;
			this.radioButtonUseRequestSchedule.Tag = 1;
            this.radioButtonUseReceiveConfigurations.Tag = 1;
            this.textBoxAllowAmountPeriod.Tag = 1;
			this.buttonRequestSchedule.Tag = 1;
			this.netFlexGridAmountPerPeriod.Tag = 1;
            this.buttonEditReceiveConfigurations.Tag = 1;

			// Set after LoadData, which clears dirty, so the tab reports the paste as an unsaved
			// change.
			dirty = true;
		}

		/// <summary>
		/// Shows the values of a location list. The first pass fills every control from locList[0].
		/// Each later pass only compares with that first location and colors a control when they
		/// differ. For example, with A in unlimited mode and B in request-schedule mode, the
		/// unlimited radio button stays checked and all four radio buttons turn ColorDifferent.
		/// </summary>
		private void LoadData(List<RecipientLocationData> locList, bool paste)
		{
			RecipientLocationData locFirst = null;
			RecipientLocationData loc = null;

			// Events are turned off so that setting controls from the data does not set Tags or
			// dirty.
			this.EnableEvents = false;

			for (int n = 0; n < locList.Count; n++)
			{
				loc = locList[n];

				// The first location fills the controls. Each later location only marks a control
				// with ColorDifferent when its value differs from the first location's.
				if (locFirst != null && locFirst.AllowAmountMode != loc.AllowAmountMode)
				{
					this.radioButtonAllowUnlimitedAmount.BackColor = ColorDifferent;
					this.radioButtonUseEasyRequest.BackColor = ColorDifferent;
					this.radioButtonUseRequestSchedule.BackColor = ColorDifferent;
                    this.radioButtonUseReceiveConfigurations.BackColor = ColorDifferent;
				}
				else
				{
					// This also runs again for a later location whose mode matches, and it
					// re-checks the radio button already set.
					switch (loc.AllowAmountMode)
					{
						case RecipientLocationData.AllowEnum.UnlimitedAmount:
							this.radioButtonAllowUnlimitedAmount.Checked = true;
							break;

						case RecipientLocationData.AllowEnum.FixedAmountPeriod:
							this.radioButtonUseEasyRequest.Checked = true;
							break;

						case RecipientLocationData.AllowEnum.ProductionPlan:
							this.radioButtonUseRequestSchedule.Checked = true;
							break;
                        case RecipientLocationData.AllowEnum.ActiveConfiguration:
                            this.radioButtonUseReceiveConfigurations.Checked = true;
                            break;
					}
				}

				if (locFirst != null && locFirst.AllowedAmountTimePeriod != loc.AllowedAmountTimePeriod)
				{
					this.textBoxAllowAmountPeriod.BackColor = ColorDifferent;
				}
				else if (locFirst == null)
				{
					// Integer division from seconds back to hours, so 5400 s shows as 1 h.
					this.textBoxAllowAmountPeriod.Value = loc.AllowedAmountTimePeriod / 3600;
				}

				// EqualsTo is called on the first location's list, so that list is compared with
				// each later one.
				if (locFirst != null && !locFirst.AllowedAmountPerPeriod.EqualsTo(loc.AllowedAmountPerPeriod))
				{
					this.netFlexGridAmountPerPeriod.BackColor = ColorDifferent;
				}
				else if (locFirst == null)				
				{
					// The grid grows to fit its rows. h becomes the extra height, which pushes the
					// controls below it down and enlarges the tab by the same amount.
					int h = netFlexGridAmountPerPeriod.Height;

					AmountPerPeriodTable = loc.AllowedAmountPerPeriod;

					GridUtil.CreateActivityTimeTable(ModelData,
						this.netFlexGridAmountPerPeriod,
						loc.AllowedAmountPerPeriod,
						Activity.ActivityTimeTypeEnum.Hour,
						true,
                        (int)(1/ModelData.Settings.FactorKilos2Tonnes),
						false, "Amount");

					// For example, if the grid was 24 high and its last row now ends at 76, then h
					// is 52. The controls below move down by 52 and the tab grows by 52.
					h = this.netFlexGridAmountPerPeriod.Rows[this.netFlexGridAmountPerPeriod.Rows.Count - 1].Bottom - h;

					// The height is not set here. Only the maximum is raised, to the old height
					// plus h plus 4.
					this.netFlexGridAmountPerPeriod.SetMaximumSize(new Size(this.netFlexGridAmountPerPeriod.Width, this.netFlexGridAmountPerPeriod.Height + h + 4));
					this.netFlexGridAmountPerPeriod.OnRowColChanged(0);

					this.labelRequestSchedule.Top += h;
					this.buttonRequestSchedule.Top += h;
					this.radioButtonUseRequestSchedule.Top += h;
                    this.buttonEditReceiveConfigurations.Top += h;
                    this.radioButtonUseReceiveConfigurations.Top += h;
					this.Height += h;
				}

				if (locFirst != null && locFirst.AllowedRockTypeInUnlimitedMode != loc.AllowedRockTypeInUnlimitedMode)
				{
					this.comboBoxAllowedRockTypeInUnlimitedMode.BackColor = ColorDifferent;
				}
				else if (locFirst == null)
				{
					// Matches on RockType against the items added in the Load handler. If no item
					// matches, the selection stays as it was.
					foreach (RockTypeInfo i in comboBoxAllowedRockTypeInUnlimitedMode.Items)
					{
						if (i.RockType == loc.AllowedRockTypeInUnlimitedMode)
						{
							comboBoxAllowedRockTypeInUnlimitedMode.SelectedItem = i;
							break;
						}
					}
				}

				if (locFirst != null && locFirst.RequestSchedule != loc.RequestSchedule)
				{
					buttonRequestSchedule.BackColor = ColorDifferent;
				}
				else if (locFirst == null)
				{
					// Only the first location's schedule is kept. Later schedules are compared
					// with it but never stored.
					ThePlan = loc.RequestSchedule;
				}

				// locFirst stays null during the first pass, and that pass is what loads the
				// control values.
				if (n == 0) locFirst = loc;
			}

			// dirty is cleared because loading values is not an edit.
			this.dirty = false;
			EnableEvents = true;
			// Tags are cleared after loading, so only later edits count as user changes when
			// saving.
			ResetTAG(this.Controls);
		}

		/// <summary>
		/// Only leaf controls get their Tag cleared. Controls that contain other controls keep
		/// theirs.
		/// </summary>
		private void ResetTAG(Control.ControlCollection ctr)
		{
			// Recurses through containers such as panelMain. Every input of this tab sits inside
			// one, and only the inputs themselves get Tag = null.
			foreach (Control c in ctr)
			{
				if (c.Controls.Count > 0)
				{
					ResetTAG(c.Controls);
				}
				else
				{
					c.Tag = null;
				}
			}
			
			return;
		}

		/// <summary>
		/// This throws InvalidCastException if any location passed in is not a
		/// RecipientLocationData.
		/// </summary>
		static RecipientLocationData LocConverter(LocationData loc)
		{
			return (RecipientLocationData) loc;
		}

		/// <summary>
		/// Shared change handler. Tag = 1 tells SaveData to write this control's value to every
		/// location. The event arguments are not read, so callers may pass null.
		/// </summary>
		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			// Only user edits mark a control. Changes made while EnableEvents is false are
			// ignored.
			if (this.EnableEvents)
			{
				((Control)sender).Tag = 1;
				dirty = true;
			}
		}

		private void netFlexGridAmountPerPeriod_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Row 0 and column 0 are headers, so changes there are not treated as edits.
			if (e.Row > 0 && e.Col > 0) ControlValueChanged(sender, null);
		}

		/// <summary>
		/// Opens the schedule dialog on ThePlan. The selected location's schedule stays untouched
		/// until SaveData assigns the result.
		/// </summary>
		private void buttonRequestSchedule_Click(object sender, System.EventArgs e)
		{
			// If no schedule has been edited in this tab, the first location's schedule is used. A
			// new empty plan is created only when that is also null.
			if (ThePlan == null && LocationList[0].RequestSchedule == null)
			{
				ThePlan = new ProductionPlanData();
			}
			else if (ThePlan == null)
			{
				ThePlan = LocationList[0].RequestSchedule;
			}

			MineSimulator.Dialog_boxes.ProductionPlanForm f = null;
			f = new MineSimulator.Dialog_boxes.ProductionPlanForm(ModelData, ThePlan, true);

			if (f.ShowDialog(this) == DialogResult.OK)
			{
				// The plan is only adopted when the dialog reports a change. Cancelling, or OK
				// with no change, leaves ThePlan as it was.
				if (f.Dirty)
				{
					// The dialog's modified plan replaces ThePlan. Tag and dirty make SaveData
					// write it.
					this.ThePlan = f.ModifiedProdPlan;
					this.buttonRequestSchedule.Tag = 1;
					this.dirty = true;
				}
			}
		}

		private void radioButtonUseEasyRequest_CheckedChanged(object sender, System.EventArgs e)
		{
			// The handler runs for the button being unchecked and the one being checked, so both
			// get tagged.
			this.ControlValueChanged(sender, e);
			// The period box, the grid and their labels are only usable in the per-period amount
			// mode.
			this.labelAllowedAmount.Enabled = labelPeriodLength.Enabled =  netFlexGridAmountPerPeriod.Enabled = textBoxAllowAmountPeriod.Enabled = radioButtonUseEasyRequest.Checked;
		}

		private void radioButtonUseRequestSchedule_CheckedChanged(object sender, System.EventArgs e)
		{
			this.ControlValueChanged(sender, e);
			// The schedule button can only be used while the request-schedule mode is selected.
			labelRequestSchedule.Enabled = buttonRequestSchedule.Enabled = radioButtonUseRequestSchedule.Checked;
		}

        private void buttonEditReceiveConfigurations_Click(object sender, EventArgs e)
        {
            // A list edited earlier in this tab takes precedence over the first location's stored
            // list.
            ReceiveConfigurationList rl = this.ReceiveConfigurationList;
            if (rl == null)
            {
                if (LocationList[0].ReceiveSettings.ReceiveConfigurations != null)
                {
                    rl = LocationList[0].ReceiveSettings.ReceiveConfigurations;
                }
                else
                {
                    rl = new ReceiveConfigurationList(false);
                }
            }

            Dialog_boxes.ReceiveConfigurationsForm f = new MineSimulator.Dialog_boxes.ReceiveConfigurationsForm(ModelData);

            // The dialog starts from rl, which may be the first location's own list. Any change is
            // kept only if the dialog returns OK and reports Dirty.
            f.LoadData(rl);

            if (f.ShowDialog() == DialogResult.OK)
            {
                if (f.Dirty)
                {
                    dirty = true;
                    this.buttonEditReceiveConfigurations.Tag = 1;
                    // Nothing is saved until SaveData runs with this button tagged.
                    this.ReceiveConfigurationList = f.Configurations;
                }
            }
        }

        private void radioButtonUseReceiveConfigurations_CheckedChanged(object sender, EventArgs e)
        {
            // The edit button follows the radio button's checked state.
            this.buttonEditReceiveConfigurations.Enabled = radioButtonUseReceiveConfigurations.Checked;

            this.ControlValueChanged(sender, e);
        }

        private void comboBoxAllowedRockTypeInUnlimitedMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only reached as a user edit when EnableEvents is true. Selection made by LoadData
            // does not tag the box.
            this.ControlValueChanged(sender, e);
        }

        private void radioButtonAllowUnlimitedAmount_CheckedChanged(object sender, EventArgs e)
        {
            // The rock type choice only applies in unlimited mode.
            this.labelAllowedRockTypeInUnlimitedMode.Enabled = this.comboBoxAllowedRockTypeInUnlimitedMode.Enabled = this.radioButtonAllowUnlimitedAmount.Checked;
            // Enabling runs before tagging, so the rock type controls follow the radio button even
            // while events are off during LoadData.
            this.ControlValueChanged(sender, e);
        }

        private void RecipientReceiveSchema_Load(object sender, EventArgs e)
        {
            // Items must exist before LoadData so that the stored rock type can be matched and
            // selected.
            this.comboBoxAllowedRockTypeInUnlimitedMode.Items.Add(new RockTypeInfo(RockTypeEnum.All));
            this.comboBoxAllowedRockTypeInUnlimitedMode.Items.Add(new RockTypeInfo(RockTypeEnum.Product));
            this.comboBoxAllowedRockTypeInUnlimitedMode.Items.Add(new RockTypeInfo(RockTypeEnum.Waste));

            // Loads every location given to the constructor. The controls show the first location,
            // and differences are colored.
            this.LoadData(this.LocationList, false);
        }

        #region Designer generated code

		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipientReceiveSchema));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.buttonRequestSchedule = new System.Windows.Forms.Button();
			this.radioButtonAllowUnlimitedAmount = new System.Windows.Forms.RadioButton();
			this.labelAllowedAmount = new System.Windows.Forms.Label();
			this.labelPeriodLength = new System.Windows.Forms.Label();
			this.textBoxAllowAmountPeriod = new C1.Win.C1Input.C1NumericEdit();
			this.netFlexGridAmountPerPeriod = new NETFlexGrid.NETFlexGrid();
			this.labelRequestSchedule = new System.Windows.Forms.Label();
			this.radioButtonUseRequestSchedule = new System.Windows.Forms.RadioButton();
			this.radioButtonUseEasyRequest = new System.Windows.Forms.RadioButton();
            this.radioButtonUseReceiveConfigurations = new System.Windows.Forms.RadioButton();
            this.buttonEditReceiveConfigurations = new System.Windows.Forms.Button();
            this.labelAllowedRockTypeInUnlimitedMode = new System.Windows.Forms.Label();
            this.comboBoxAllowedRockTypeInUnlimitedMode = new System.Windows.Forms.ComboBox();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAllowAmountPeriod)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridAmountPerPeriod)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.comboBoxAllowedRockTypeInUnlimitedMode);
            this.panelMain.Controls.Add(this.labelAllowedRockTypeInUnlimitedMode);
            this.panelMain.Controls.Add(this.buttonEditReceiveConfigurations);
            this.panelMain.Controls.Add(this.radioButtonUseReceiveConfigurations);
			this.panelMain.Controls.Add(this.buttonRequestSchedule);
			this.panelMain.Controls.Add(this.radioButtonAllowUnlimitedAmount);
			this.panelMain.Controls.Add(this.labelAllowedAmount);
			this.panelMain.Controls.Add(this.labelPeriodLength);
			this.panelMain.Controls.Add(this.textBoxAllowAmountPeriod);
			this.panelMain.Controls.Add(this.netFlexGridAmountPerPeriod);
			this.panelMain.Controls.Add(this.labelRequestSchedule);
			this.panelMain.Controls.Add(this.radioButtonUseRequestSchedule);
			this.panelMain.Controls.Add(this.radioButtonUseEasyRequest);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "delete.ico");
			this.imageList1.Images.SetKeyName(1, "Properties.ico");
			// 
			// buttonRequestSchedule
			// 
			this.buttonRequestSchedule.Enabled = false;
			this.buttonRequestSchedule.Location = new System.Drawing.Point(198, 159);
			this.buttonRequestSchedule.Name = "buttonRequestSchedule";
			this.buttonRequestSchedule.Size = new System.Drawing.Size(75, 23);
			this.buttonRequestSchedule.TabIndex = 5;
			this.buttonRequestSchedule.Text = "Edit...";
			this.buttonRequestSchedule.Click += new System.EventHandler(this.buttonRequestSchedule_Click);
			// 
			// radioButtonAllowUnlimitedAmount
			// 
			this.radioButtonAllowUnlimitedAmount.Location = new System.Drawing.Point(14, 13);
			this.radioButtonAllowUnlimitedAmount.Name = "radioButtonAllowUnlimitedAmount";
			this.radioButtonAllowUnlimitedAmount.Size = new System.Drawing.Size(168, 16);
			this.radioButtonAllowUnlimitedAmount.TabIndex = 0;
			this.radioButtonAllowUnlimitedAmount.Text = "Allow unlimited amount";
            this.radioButtonAllowUnlimitedAmount.CheckedChanged += new System.EventHandler(this.radioButtonAllowUnlimitedAmount_CheckedChanged);
			// 
			// labelAllowedAmount
			// 
			this.labelAllowedAmount.Location = new System.Drawing.Point(30, 94);
			this.labelAllowedAmount.Name = "labelAllowedAmount";
			this.labelAllowedAmount.Size = new System.Drawing.Size(176, 16);
			this.labelAllowedAmount.TabIndex = 24;
			this.labelAllowedAmount.Text = "Allowed amount each period (t):";
			// 
			// labelPeriodLength
			// 
			this.labelPeriodLength.Location = new System.Drawing.Point(30, 74);
			this.labelPeriodLength.Name = "labelPeriodLength";
			this.labelPeriodLength.Size = new System.Drawing.Size(128, 16);
			this.labelPeriodLength.TabIndex = 22;
			this.labelPeriodLength.Text = "Period length (h):";
			// 
			// textBoxAllowAmountPeriod
			// 
			this.textBoxAllowAmountPeriod.DataType = typeof(int);
			this.textBoxAllowAmountPeriod.Enabled = false;
			this.textBoxAllowAmountPeriod.Location = new System.Drawing.Point(206, 70);
			this.textBoxAllowAmountPeriod.Name = "textBoxAllowAmountPeriod";
			this.textBoxAllowAmountPeriod.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((long)(1)), null, true, true)});
			this.textBoxAllowAmountPeriod.Size = new System.Drawing.Size(64, 20);
			this.textBoxAllowAmountPeriod.TabIndex = 3;
			this.textBoxAllowAmountPeriod.Tag = null;
			this.textBoxAllowAmountPeriod.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxAllowAmountPeriod.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// netFlexGridAmountPerPeriod
			// 
			this.netFlexGridAmountPerPeriod.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridAmountPerPeriod.AutoAdjustSize = false;
			this.netFlexGridAmountPerPeriod.AutoClipboard = true;
			this.netFlexGridAmountPerPeriod.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataAndColumnHeaders;
			this.netFlexGridAmountPerPeriod.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:74;}\t1{Width:56;}\t2{Width:56;}\t3{Width:56;}\t";
			this.netFlexGridAmountPerPeriod.EnableContextMenu = true;
			this.netFlexGridAmountPerPeriod.Enabled = false;
			this.netFlexGridAmountPerPeriod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.netFlexGridAmountPerPeriod.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
			this.netFlexGridAmountPerPeriod.Location = new System.Drawing.Point(30, 110);
			this.netFlexGridAmountPerPeriod.Name = "netFlexGridAmountPerPeriod";
			this.netFlexGridAmountPerPeriod.Rows.Count = 1;
			this.netFlexGridAmountPerPeriod.Rows.DefaultSize = 19;
			this.netFlexGridAmountPerPeriod.Size = new System.Drawing.Size(248, 24);
			this.netFlexGridAmountPerPeriod.StyleInfo = resources.GetString("netFlexGridAmountPerPeriod.StyleInfo");
			this.netFlexGridAmountPerPeriod.TabIndex = 4;
			this.netFlexGridAmountPerPeriod.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridAmountPerPeriod_CellChanged);
			// 
			// labelRequestSchedule
			// 
			this.labelRequestSchedule.Enabled = false;
			this.labelRequestSchedule.Location = new System.Drawing.Point(30, 163);
			this.labelRequestSchedule.Name = "labelRequestSchedule";
			this.labelRequestSchedule.Size = new System.Drawing.Size(128, 16);
			this.labelRequestSchedule.TabIndex = 23;
			this.labelRequestSchedule.Text = "Request schedule:";
			// 
			// radioButtonUseRequestSchedule
			// 
			this.radioButtonUseRequestSchedule.Location = new System.Drawing.Point(14, 142);
			this.radioButtonUseRequestSchedule.Name = "radioButtonUseRequestSchedule";
			this.radioButtonUseRequestSchedule.Size = new System.Drawing.Size(168, 16);
			this.radioButtonUseRequestSchedule.TabIndex = 2;
			this.radioButtonUseRequestSchedule.Text = "Use request schedule";
            this.radioButtonUseRequestSchedule.CheckedChanged += new System.EventHandler(this.radioButtonUseRequestSchedule_CheckedChanged);
			// 
			// radioButtonUseEasyRequest
			// 
			this.radioButtonUseEasyRequest.Location = new System.Drawing.Point(14, 54);
			this.radioButtonUseEasyRequest.Name = "radioButtonUseEasyRequest";
			this.radioButtonUseEasyRequest.Size = new System.Drawing.Size(168, 16);
			this.radioButtonUseEasyRequest.TabIndex = 1;
			this.radioButtonUseEasyRequest.Text = "Allow amount according to:";
            this.radioButtonUseEasyRequest.CheckedChanged += new System.EventHandler(this.radioButtonUseEasyRequest_CheckedChanged);

            // 
            // radioButtonUseReceiveConfigurations
            // 
            this.radioButtonUseReceiveConfigurations.Location = new System.Drawing.Point(14, 182);
            this.radioButtonUseReceiveConfigurations.Name = "radioButtonUseReceiveConfigurations";
            this.radioButtonUseReceiveConfigurations.Size = new System.Drawing.Size(168, 16);
            this.radioButtonUseReceiveConfigurations.TabIndex = 25;
            this.radioButtonUseReceiveConfigurations.Text = "Use receive configurations";
            this.radioButtonUseReceiveConfigurations.Visible = false;
            this.radioButtonUseReceiveConfigurations.CheckedChanged += new System.EventHandler(this.radioButtonUseReceiveConfigurations_CheckedChanged);
			// 
            // buttonEditReceiveConfigurations
            // 
            this.buttonEditReceiveConfigurations.Enabled = false;
            this.buttonEditReceiveConfigurations.Location = new System.Drawing.Point(33, 204);
            this.buttonEditReceiveConfigurations.Name = "buttonEditReceiveConfigurations";
            this.buttonEditReceiveConfigurations.Size = new System.Drawing.Size(75, 23);
            this.buttonEditReceiveConfigurations.TabIndex = 26;
            this.buttonEditReceiveConfigurations.Text = "Edit...";
            this.buttonEditReceiveConfigurations.Visible = false;
            this.buttonEditReceiveConfigurations.Click += new System.EventHandler(this.buttonEditReceiveConfigurations_Click);
			// 
            // labelAllowedRockTypeInUnlimitedMode
            // 
            this.labelAllowedRockTypeInUnlimitedMode.Location = new System.Drawing.Point(30, 32);
            this.labelAllowedRockTypeInUnlimitedMode.Name = "labelAllowedRockTypeInUnlimitedMode";
            this.labelAllowedRockTypeInUnlimitedMode.Size = new System.Drawing.Size(128, 16);
            this.labelAllowedRockTypeInUnlimitedMode.TabIndex = 27;
            this.labelAllowedRockTypeInUnlimitedMode.Text = "Allowed rock type:";
            // 
            // comboBoxAllowedRockTypeInUnlimitedMode
            // 
            this.comboBoxAllowedRockTypeInUnlimitedMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAllowedRockTypeInUnlimitedMode.FormattingEnabled = true;
            this.comboBoxAllowedRockTypeInUnlimitedMode.Location = new System.Drawing.Point(135, 29);
            this.comboBoxAllowedRockTypeInUnlimitedMode.Name = "comboBoxAllowedRockTypeInUnlimitedMode";
            this.comboBoxAllowedRockTypeInUnlimitedMode.Size = new System.Drawing.Size(186, 21);
            this.comboBoxAllowedRockTypeInUnlimitedMode.TabIndex = 28;
            this.comboBoxAllowedRockTypeInUnlimitedMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxAllowedRockTypeInUnlimitedMode_SelectedIndexChanged);
            // 
			// RecipientReceiveSchema
			// 

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "RecipientReceiveSchema";
            this.Load += new System.EventHandler(this.RecipientReceiveSchema_Load);
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxAllowAmountPeriod)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridAmountPerPeriod)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
