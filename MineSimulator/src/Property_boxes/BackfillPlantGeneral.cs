/*
 * Shows and edits the general settings of one or more backfill plants on a single property tab.
 * The constructor builds the controls, fills the rock and fill-mode combos in Init, and then
 * LoadData copies the locations' values into the controls, comparing each later plant with the
 * first. Edits raise ControlValueChanged, which sets the control's Tag and the dirty flag.
 * SaveData then copies only the tagged controls into every location. Paste loads a single merged
 * location and tags every field, so the next save spreads the pasted values to all plants.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ExtendedPanel;

using SimDataStorage;
using SyvoLia.Baseclasses;

namespace MineSimulator.Property_boxes
{
	/// <summary>
	/// Property tab for one or more backfill plants. A field is written back on save only if its
	/// control's Tag is non-null, meaning it was edited or pasted.
	/// </summary>
	public class BackfillPlantGeneral : PropertyTab
	{
		/// <summary>
		/// Back colour given to a control whose value is not the same across all loaded locations.
		/// It is read once, when the tab is created.
		/// </summary>
		Color ColorDifferent = DataStorage.ColorDifferent;
		/// <summary>
		/// The cast in LocConverter returns the same objects the caller passed in, so SaveData
		/// changes the caller's locations directly. SaveData and Paste read element 0, so the list
		/// needs at least one location.
		/// </summary>
		private List<BackfillPlantLocationData> LocationList;
		/// <summary>
		/// Data source of the rock combo. LoadData picks the selection from this list by GUID, so
		/// the list must be filled before any load.
		/// </summary>
		private List<RockProfileInformation> RockList = new List<RockProfileInformation>();

		/// <summary>
		/// Every LocationData in the list must be a BackfillPlantLocationData, or the cast in
		/// LocConverter throws.
		/// </summary>
		public BackfillPlantGeneral(List<LocationData> locList, ModelDataHolder modelData)
			: base(PropertyTabTypeEnum.Recipient_General, modelData)
		{
			// Must run before Init, because Init fills controls that this call creates.
			InitializeComponent();
			// Init must come before LoadData. LoadData selects an item from RockList and sets
			// SelectedIndex on the mode combo, and both need the items to exist first.
			Init();

			LocationList = locList.ConvertAll(loc => LocConverter(loc));
			LoadData(LocationList, false);
		}

		private void Init()
		{
			Caption = MineSim.LoadingBayGeneral_Caption;

			BackColor = DataStorage.Instance.BackgroundColor;
			panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;

			// The designer label text is replaced by the resource text. That text is filled with
			// the model's small weight unit and the hour unit, so the label matches the unit used
			// by the autofill speed conversions.
			labelAutofillSpeed.Text = string.Format(MineSim.BackfillPlant_AutofillSpeed_Text, ModelData.Settings.SmallWeightString, "h");

			// Entry 0 is the "all" item. A plant whose BackfillToProduceGUID is Guid.Empty, or
			// names no listed rock, shows this entry.
			RockList.Add(new RockProfileInformation(MineSim.General_AllWord_Text));

			// Rocks are added in DefinedRockProperties order, so DefinedRockProperties[i] is
			// RockList[i + 1].
			for (int i = 0; i < ModelDataHolder.DefinedRockProperties.Count; i++)
			{
				RockList.Add(new RockProfileInformation(ModelDataHolder.DefinedRockProperties[i]));
			}

			// The list is bound before any load so that LoadData can set SelectedItem to one of
			// its own elements. DisplayMember makes the combo show each entry's Name.
			comboBoxRockTypes.DataSource = RockList;
			comboBoxRockTypes.DisplayMember = "Name";

			// Mode items are added in Enum.GetValues order, so the combo index is used as the enum
			// value when loading and saving.
			Array modes = Enum.GetValues(typeof(BackfillPlantLocationData.AutoFillModeEnum));
			ListItemInfo item = null;

			for (int i = 0; i < modes.Length; i++)
			{
				// Each item stores the enum's integer value as its ID. Its text comes from the
				// resource key built from the member name; for example, the None member reads
				// AutoFillMode_None_Text.
				item = new ListItemInfo((int)modes.GetValue(i), MainForm.rm.GetString(string.Format("AutoFillMode_{0}_Text", (BackfillPlantLocationData.AutoFillModeEnum)modes.GetValue(i))));

				comboBoxAutoFillMode.Items.Add(item);
			}

			Visible = true;
		}

		/// <summary>
		/// Writes each tagged control's value into every location. Returns false with the exception
		/// message on the first failed conversion. Locations handled before the failure keep the
		/// values already written.
		/// </summary>
		public override bool SaveData(out string error)
		{
			// Stays empty when the method returns true.
			error = "";

			// The loop runs over a clone of the first location followed by the same objects held
			// in LocationList. With two plants it runs three times, and the clone at index 0 gets
			// the same edits as the others.
			List<BackfillPlantLocationData> locList = new List<BackfillPlantLocationData>();
			locList.AddRange(LocationList.GetRange(0, LocationList.Count));
			locList.Insert(0, (BackfillPlantLocationData)LocationList[0].Clone());

			BackfillPlantLocationData loc = null;
			LocationLoadingParametersInfo locLoadingParas = null;

			try
			{
				for (int n = 0; n < locList.Count; n++)
				{
					loc = locList[n];

					// Existing loading parameters are changed in place, so the location's own set
					// receives the edits.
					if (loc.LocationLoadingParameters != null)
						locLoadingParas = loc.LocationLoadingParameters;
					else
					{
						// A location with no loading parameters gets a new set with a constant
						// load speed of 100000. It is attached to the location at the end of the
						// loop.
						locLoadingParas = new LocationLoadingParametersInfo();

						// The LoadSpeed is checked because the new set may have no distribution
						// yet, and ValueList[0] is written on the next line.
						if (locLoadingParas.LoadSpeed == null)
							locLoadingParas.LoadSpeed = new DistributionInfo(DistributionInfo.DistributionEnum.Constant);

						locLoadingParas.LoadSpeed.ValueList[0] = 100000;
					}

					// A null Tag means the control was not touched. Such fields keep each plant's
					// own value, even when the control shows the first plant's value.
					if (textBoxMineArea.Tag != null)
						loc.Area = Convert.ToInt32(textBoxMineArea.Value);

					// A failed Convert here or in any later field jumps to the catch, which ends
					// the whole save at this location.
					if (textBoxAvailability.Tag != null)
						loc.Availability = Convert.ToInt32(textBoxAvailability.Value);

					if (textBoxMaxLoadingSpots.Tag != null)
						locLoadingParas.LoadSpots = Convert.ToInt32(textBoxMaxLoadingSpots.Value);

					if (checkBoxUnlimitedLoadingSpots.Tag != null)
						locLoadingParas.UnlimitedLoadSpots = checkBoxUnlimitedLoadingSpots.Checked;

					// Choosing entry 0 writes the GUID of the "all" entry.
					if (comboBoxRockTypes.Tag != null)
						loc.BackfillToProduceGUID = ((RockProfileInformation)comboBoxRockTypes.SelectedItem).GUID;

					if (checkBoxUnlimitedProduction.Tag != null)
						loc.UnlimitedProduction = checkBoxUnlimitedProduction.Checked;

					if (textBoxProducedAmount.Tag != null)
						loc.AmountPerTimeInKilos = ModelData.Settings.Convert2KilosFromTonnes(Convert.ToDouble(textBoxProducedAmount.Value));

					// The control holds hours and the model holds seconds. For example, 2 h is
					// stored as 7200 s.
					if (textBoxTimeBetweenProduction.Tag != null)
						loc.TimeBetweenAmountInSeconds = (int)(Convert.ToDouble(textBoxTimeBetweenProduction.Value) * 3600);

					// The combo position is cast straight to the enum. This only holds while Init
					// adds the items in enum order.
					if (comboBoxAutoFillMode.Tag != null)
						loc.AutoFillMode = (BackfillPlantLocationData.AutoFillModeEnum)comboBoxAutoFillMode.SelectedIndex;

					// The speed is entered in the model's small weight unit and stored as whole
					// kilos.
					if (textBoxAutofillSpeed.Tag != null)
						loc.AutomaticPasteFillSpeed = (int)Math.Round(ModelData.Settings.Convert2KilosFromSmallWeight(Convert.ToDouble(textBoxAutofillSpeed.Value)));

					// This attaches a newly created set. For an existing set it assigns the same
					// object again.
					loc.LocationLoadingParameters = locLoadingParas;
				}
			}
			catch (Exception e)
			{
				// The message of whatever conversion or cast failed is returned to the caller.
				error = e.Message;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds a copy of the first location carrying the pasted values and shows it. Every field
		/// is then tagged, so the next save applies all pasted values to all selected plants.
		/// </summary>
		public override void Paste(object dataObject)
		{
			// The pasted object must be a BackfillPlantLocationData, or this cast throws.
			BackfillPlantLocationData copiedLoc = (BackfillPlantLocationData)dataObject;
			// Cloning the first plant gives its values to any field that is not copied below.
			BackfillPlantLocationData loc = (BackfillPlantLocationData)LocationList[0].Clone();

			loc.Area = copiedLoc.Area;
			loc.Availability = copiedLoc.Availability;
			loc.LoadingSpots = copiedLoc.LoadingSpots;
			loc.LocationLoadingParameters = copiedLoc.LocationLoadingParameters;
			loc.BackfillToProduceGUID = copiedLoc.BackfillToProduceGUID;
			loc.UnlimitedProduction = copiedLoc.UnlimitedProduction;
			loc.AmountPerTimeInKilos = copiedLoc.AmountPerTimeInKilos;
			loc.TimeBetweenAmountInSeconds = copiedLoc.TimeBetweenAmountInSeconds;
			loc.AutoFillMode = copiedLoc.AutoFillMode;
			loc.AutomaticPasteFillSpeed = copiedLoc.AutomaticPasteFillSpeed;

			List<BackfillPlantLocationData> locList = new List<BackfillPlantLocationData>();
			locList.Add(loc);

			// With a single location nothing is compared, so every control takes the pasted value.
			LoadData(locList, true);

			// This must come after LoadData, because LoadData clears every Tag through ResetTAG.
			textBoxAutofillSpeed.Tag = 1;
			textBoxAvailability.Tag = 1;
			textBoxMaxLoadingSpots.Tag = 1;
			textBoxMineArea.Tag = 1;
			textBoxProducedAmount.Tag = 1;
			textBoxTimeBetweenProduction.Tag = 1;
			checkBoxUnlimitedLoadingSpots.Tag = 1;
			checkBoxUnlimitedProduction.Tag = 1;
			comboBoxAutoFillMode.Tag = 1;
			comboBoxRockTypes.Tag = 1;

			// Set here because LoadData ends by clearing dirty, and the pasted values are still
			// unsaved.
			dirty = true;
		}

		/// <summary>
		/// Fills the controls from the list. Each later location is compared with the first one
		/// only. A field that differs gets the ColorDifferent back colour and keeps the first
		/// location's value. EnableEvents is off while loading, so the setters do not tag controls
		/// or mark the tab dirty.
		/// </summary>
		private void LoadData(List<BackfillPlantLocationData> locList, bool paste)
		{
			// Null only during the first pass, so the first location always goes to the else
			// branches and fills the controls.
			BackfillPlantLocationData locPre = null;
			BackfillPlantLocationData loc = null;

			// Off while loading, so ControlValueChanged ignores the change events the value
			// setters raise.
			EnableEvents = false;

			LocationLoadingParametersInfo locLoadingParas = null;

			for (int n = 0; n < locList.Count; n++)
			{
				loc = locList[n];

				if (loc.LocationLoadingParameters != null)
					locLoadingParas = loc.LocationLoadingParameters;
				else
				{
					// A location without parameters is shown with the defaults of a new
					// LocationLoadingParametersInfo.
					locLoadingParas = new LocationLoadingParametersInfo();
					dirty = true;
				}

				if (locPre != null && locPre.Area != loc.Area)
					textBoxMineArea.BackColor = ColorDifferent;
				else
					textBoxMineArea.Value = loc.Area;

				if (locPre != null && locPre.Availability != loc.Availability)
					textBoxAvailability.BackColor = ColorDifferent;
				else
					textBoxAvailability.Value = loc.Availability;

				// A later location is compared with the first location's stored parameters. If the
				// first location has none, the field is coloured as different.
				if (locPre != null && (locPre.LocationLoadingParameters == null || locPre.LocationLoadingParameters.LoadSpots != locLoadingParas.LoadSpots))
					textBoxMaxLoadingSpots.BackColor = ColorDifferent;
				else
					textBoxMaxLoadingSpots.Value = locLoadingParas.LoadSpots;

				if (locPre != null && (locPre.LocationLoadingParameters == null || locPre.LocationLoadingParameters.UnlimitedLoadSpots != locLoadingParas.UnlimitedLoadSpots))
					checkBoxUnlimitedLoadingSpots.BackColor = ColorDifferent;
				else
					checkBoxUnlimitedLoadingSpots.Checked = locLoadingParas.UnlimitedLoadSpots;

				// The rock selection is set only from the first location. Later locations can only
				// colour the combo.
				if (locPre != null && locPre.BackfillToProduceGUID.Equals(loc.BackfillToProduceGUID) == false)
					comboBoxRockTypes.BackColor = ColorDifferent;
				else if (locPre == null)
				{
					// The "all" entry is the default when the GUID is empty or is not found in
					// RockList.
					RockProfileInformation rockProfile = RockList[0];

					if (!loc.BackfillToProduceGUID.Equals(Guid.Empty))
					{
						// The result of this lookup is not used. The selection comes from the
						// RockList search below.
						ModelDataHolder.DefinedRockProperties.FindProfile(loc.BackfillToProduceGUID);
						int i = 0;

						// This is a linear search from index 0. For example, if the GUID matches
						// RockList[3], i stops at 3. If nothing matches, i ends equal to Count and
						// the default is kept.
						while (i < RockList.Count && !RockList[i].GUID.Equals(loc.BackfillToProduceGUID))
							i++;

						if (i < RockList.Count)
							rockProfile = RockList[i];
					}

					// The SelectedIndexChanged raised here is ignored, because EnableEvents is
					// off.
					comboBoxRockTypes.SelectedItem = rockProfile;
				}

				if (locPre != null && locPre.UnlimitedProduction != loc.UnlimitedProduction)
					checkBoxUnlimitedProduction.BackColor = ColorDifferent;
				else
					checkBoxUnlimitedProduction.Checked = loc.UnlimitedProduction;

				if (locPre != null && locPre.AmountPerTimeInKilos != loc.AmountPerTimeInKilos)
					textBoxProducedAmount.BackColor = ColorDifferent;
				else
					textBoxProducedAmount.Value = (int)ModelData.Settings.Convert2TonneFromKilos(loc.AmountPerTimeInKilos);

				// Integer division drops part hours. For example, 5400 s is shown as 1 h.
				if (locPre != null && locPre.TimeBetweenAmountInSeconds != loc.TimeBetweenAmountInSeconds)
					textBoxTimeBetweenProduction.BackColor = ColorDifferent;
				else
					textBoxTimeBetweenProduction.Value = loc.TimeBetweenAmountInSeconds / 3600;

				if (locPre != null && locPre.AutoFillMode != loc.AutoFillMode)
					comboBoxAutoFillMode.BackColor = ColorDifferent;
				else
					comboBoxAutoFillMode.SelectedIndex = (int)loc.AutoFillMode;

				if (locPre != null && locPre.AutomaticPasteFillSpeed != loc.AutomaticPasteFillSpeed)
					textBoxAutofillSpeed.BackColor = ColorDifferent;
				else
					textBoxAutofillSpeed.Value = (int)Math.Round(ModelData.Settings.Convert2SmallWeightFromKilos(loc.AutomaticPasteFillSpeed), 0);

				// locPre stays fixed on the first location, so all comparisons are against it
				// rather than the previous item.
				if (n == 0)
					locPre = loc;
			}

			// Loading always leaves the tab clean. Paste sets dirty again afterwards.
			dirty = false;
			// Turned back on before ResetTAG, so only later user edits tag controls.
			EnableEvents = true;
			// Clears any Tag set during loading, so the next save writes only fields edited
			// afterwards.
			ResetTAG(Controls);
		}

        /// <summary>
        /// Reset all controls' tag to null.
        /// </summary>
		private void ResetTAG(Control.ControlCollection ctr)
		{
			// Only leaf controls are cleared. Containers such as panelAutofill keep their Tag, but
			// SaveData does not read it.
			foreach (Control item in ctr)
			{
				// Recurses into containers so that controls inside panelMain and panelAutofill are
				// reached.
				if (item.Controls.Count > 0)
					ResetTAG(item.Controls);
				else
					item.Tag = null;
			}
		}

        private static BackfillPlantLocationData LocConverter(LocationData loc)
		{
			// Any LocationData that is not a BackfillPlantLocationData throws InvalidCastException
			// here, and that aborts the constructor.
			return (BackfillPlantLocationData)loc;
		}

		#region Form Event Handlers -----------------------------------------------------------

        /// <summary>
        /// Something on properties was changed, mark the control as changed and set the tab "dirty = true".
        /// </summary>
		private void ControlValueChanged(object sender, EventArgs e)
		{
			// Changes made while LoadData runs are ignored, so filling the controls does not count
			// as an edit.
			if (EnableEvents)
			{
				((Control)sender).Tag = 1;
				// Tells the tab there are unsaved changes. SaveData then writes only the controls
				// tagged here.
				dirty = true;
			}
		}

		/// <summary>
		/// Forwards to the shared handler, so this box is tagged like every other field.
		/// </summary>
		private void textBoxMaxLoadingSpots_ValueChanged(object sender, EventArgs e)
		{
			ControlValueChanged(sender, e);
		}

		private void comboBoxAutoFillMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Reads the mode from the item's ID rather than its position. The speed box is enabled
			// only for modes other than None.
			ListItemInfo item = (ListItemInfo)comboBoxAutoFillMode.Items[comboBoxAutoFillMode.SelectedIndex];
			BackfillPlantLocationData.AutoFillModeEnum mode = (BackfillPlantLocationData.AutoFillModeEnum)item.ID;

			// The speed box is enabled for every mode other than None.
			textBoxAutofillSpeed.Enabled = (mode != BackfillPlantLocationData.AutoFillModeEnum.None);
			ControlValueChanged(sender, e);
		}

		private void checkBoxUnlimitedProduction_CheckedChanged(object sender, EventArgs e)
		{
			// The amount and interval are irrelevant when production is unlimited, so they are
			// disabled. Their tagged values are still saved.
			labelProductionAmount.Enabled = labelTimeBetweenProduction.Enabled = textBoxProducedAmount.Enabled = textBoxTimeBetweenProduction.Enabled = !checkBoxUnlimitedProduction.Checked;
			ControlValueChanged(sender, e);
		}

		private void checkBoxUnlimitedLoadingSpots_CheckedChanged(object sender, EventArgs e)
		{
			// The spot count is disabled when loading spots are unlimited.
			textBoxMaxLoadingSpots.Enabled = !checkBoxUnlimitedLoadingSpots.Checked;
			ControlValueChanged(sender, e);
		}
		

		#endregion  Form Event Handlers #######################################################

		#region Windows Forms designer code --------------------------------------------------

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components holds the image list created in InitializeComponent, so disposing it
			// releases that list's resources.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackfillPlantGeneral));
			imageList1 = new ImageList(components);
			this.checkBoxUnlimitedProduction = new System.Windows.Forms.CheckBox();
			this.textBoxTimeBetweenProduction = new C1.Win.C1Input.C1NumericEdit();
			this.labelTimeBetweenProduction = new System.Windows.Forms.Label();
			this.textBoxProducedAmount = new C1.Win.C1Input.C1NumericEdit();
			this.checkBoxUnlimitedLoadingSpots = new System.Windows.Forms.CheckBox();
			this.labelProductionAmount = new System.Windows.Forms.Label();
			this.comboBoxRockTypes = new System.Windows.Forms.ComboBox();
			this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
			this.labelRockType = new System.Windows.Forms.Label();
			this.textBoxAvailability = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxMaxLoadingSpots = new C1.Win.C1Input.C1NumericEdit();
			this.labelMineArea = new System.Windows.Forms.Label();
			this.labelAvailability = new System.Windows.Forms.Label();
			this.labelMaxLoadingSpots = new System.Windows.Forms.Label();
			this.panelAutofill = new ExtendedPanel.ExtendedPanel();
			this.comboBoxAutoFillMode = new System.Windows.Forms.ComboBox();
			this.labelAutoFillMode = new System.Windows.Forms.Label();
			this.labelAutofillSpeed = new System.Windows.Forms.Label();
			this.textBoxAutofillSpeed = new C1.Win.C1Input.C1NumericEdit();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTimeBetweenProduction)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxProducedAmount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAvailability)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMaxLoadingSpots)).BeginInit();
			this.panelAutofill.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAutofillSpeed)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.panelAutofill);
			this.panelMain.Controls.Add(this.checkBoxUnlimitedProduction);
			this.panelMain.Controls.Add(this.textBoxTimeBetweenProduction);
			this.panelMain.Controls.Add(this.labelTimeBetweenProduction);
			this.panelMain.Controls.Add(this.textBoxProducedAmount);
			this.panelMain.Controls.Add(this.checkBoxUnlimitedLoadingSpots);
			this.panelMain.Controls.Add(this.labelProductionAmount);
			this.panelMain.Controls.Add(this.comboBoxRockTypes);
			this.panelMain.Controls.Add(this.textBoxMineArea);
			this.panelMain.Controls.Add(this.labelRockType);
			this.panelMain.Controls.Add(this.textBoxAvailability);
			this.panelMain.Controls.Add(this.textBoxMaxLoadingSpots);
			this.panelMain.Controls.Add(this.labelMineArea);
			this.panelMain.Controls.Add(this.labelAvailability);
			this.panelMain.Controls.Add(this.labelMaxLoadingSpots);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "delete.ico");
			this.imageList1.Images.SetKeyName(1, "Properties.ico");
			//
			// checkBoxUnlimitedProduction
			//
			this.checkBoxUnlimitedProduction.Location = new System.Drawing.Point(19, 124);
			this.checkBoxUnlimitedProduction.Name = "checkBoxUnlimitedProduction";
			this.checkBoxUnlimitedProduction.Size = new System.Drawing.Size(136, 16);
			this.checkBoxUnlimitedProduction.TabIndex = 5;
			this.checkBoxUnlimitedProduction.Text = "Unlimited production";
			this.checkBoxUnlimitedProduction.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedProduction_CheckedChanged);
			//
			// textBoxTimeBetweenProduction
			//
			this.textBoxTimeBetweenProduction.DataType = typeof(int);
			this.textBoxTimeBetweenProduction.Location = new System.Drawing.Point(187, 164);
			this.textBoxTimeBetweenProduction.Name = "textBoxTimeBetweenProduction";
			this.textBoxTimeBetweenProduction.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
			this.textBoxTimeBetweenProduction.Size = new System.Drawing.Size(88, 20);
			this.textBoxTimeBetweenProduction.TabIndex = 7;
			this.textBoxTimeBetweenProduction.Tag = null;
			this.textBoxTimeBetweenProduction.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxTimeBetweenProduction.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxTimeBetweenProduction.TextChanged += new System.EventHandler(this.ControlValueChanged);
			//
			// labelTimeBetweenProduction
			//
			this.labelTimeBetweenProduction.Location = new System.Drawing.Point(35, 168);
			this.labelTimeBetweenProduction.Name = "labelTimeBetweenProduction";
			this.labelTimeBetweenProduction.Size = new System.Drawing.Size(152, 16);
			this.labelTimeBetweenProduction.TabIndex = 32;
			this.labelTimeBetweenProduction.Text = "Time between production (h):";
			//
			// textBoxProducedAmount
			//
			this.textBoxProducedAmount.DataType = typeof(int);
			this.textBoxProducedAmount.Location = new System.Drawing.Point(187, 140);
			this.textBoxProducedAmount.Name = "textBoxProducedAmount";
			this.textBoxProducedAmount.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
			this.textBoxProducedAmount.Size = new System.Drawing.Size(88, 20);
			this.textBoxProducedAmount.TabIndex = 6;
			this.textBoxProducedAmount.Tag = null;
			this.textBoxProducedAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxProducedAmount.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxProducedAmount.TextChanged += new System.EventHandler(this.ControlValueChanged);
			//
			// checkBoxUnlimitedLoadingSpots
			//
			this.checkBoxUnlimitedLoadingSpots.AutoSize = true;
			this.checkBoxUnlimitedLoadingSpots.Location = new System.Drawing.Point(130, 74);
			this.checkBoxUnlimitedLoadingSpots.Name = "checkBoxUnlimitedLoadingSpots";
			this.checkBoxUnlimitedLoadingSpots.Size = new System.Drawing.Size(69, 17);
			this.checkBoxUnlimitedLoadingSpots.TabIndex = 2;
			this.checkBoxUnlimitedLoadingSpots.Text = "Unlimited";
			this.checkBoxUnlimitedLoadingSpots.UseVisualStyleBackColor = true;
			this.checkBoxUnlimitedLoadingSpots.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedLoadingSpots_CheckedChanged);
			//
			// labelProductionAmount
			//
			this.labelProductionAmount.Location = new System.Drawing.Point(35, 145);
			this.labelProductionAmount.Name = "labelProductionAmount";
			this.labelProductionAmount.Size = new System.Drawing.Size(144, 16);
			this.labelProductionAmount.TabIndex = 31;
			this.labelProductionAmount.Text = "Production amount:";
			//
			// comboBoxRockTypes
			//
			this.comboBoxRockTypes.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxRockTypes.Location = new System.Drawing.Point(152, 97);
			this.comboBoxRockTypes.Name = "comboBoxRockTypes";
			this.comboBoxRockTypes.Size = new System.Drawing.Size(121, 21);
			this.comboBoxRockTypes.TabIndex = 4;
			this.comboBoxRockTypes.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
			//
			// textBoxMineArea
			//
			this.textBoxMineArea.DataType = typeof(int);
			this.textBoxMineArea.Location = new System.Drawing.Point(217, 16);
			this.textBoxMineArea.Name = "textBoxMineArea";
			this.textBoxMineArea.Size = new System.Drawing.Size(56, 20);
			this.textBoxMineArea.TabIndex = 0;
			this.textBoxMineArea.Tag = null;
			this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxMineArea.TextChanged += new System.EventHandler(this.ControlValueChanged);
			//
			// labelRockType
			//
			this.labelRockType.Location = new System.Drawing.Point(16, 100);
			this.labelRockType.Name = "labelRockType";
			this.labelRockType.Size = new System.Drawing.Size(96, 16);
			this.labelRockType.TabIndex = 25;
			this.labelRockType.Text = "Rock type:";
			//
			// textBoxAvailability
			//
			this.textBoxAvailability.DataType = typeof(int);
			this.textBoxAvailability.Location = new System.Drawing.Point(217, 42);
			this.textBoxAvailability.Name = "textBoxAvailability";
			this.textBoxAvailability.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(0L, 100L, false, true)});
			this.textBoxAvailability.Size = new System.Drawing.Size(56, 20);
			this.textBoxAvailability.TabIndex = 1;
			this.textBoxAvailability.Tag = null;
			this.textBoxAvailability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxAvailability.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxAvailability.TextChanged += new System.EventHandler(this.ControlValueChanged);
			//
			// textBoxMaxLoadingSpots
			//
			this.textBoxMaxLoadingSpots.DataType = typeof(int);
			this.textBoxMaxLoadingSpots.Location = new System.Drawing.Point(205, 71);
			this.textBoxMaxLoadingSpots.Name = "textBoxMaxLoadingSpots";
			this.textBoxMaxLoadingSpots.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
			this.textBoxMaxLoadingSpots.Size = new System.Drawing.Size(68, 20);
			this.textBoxMaxLoadingSpots.TabIndex = 3;
			this.textBoxMaxLoadingSpots.Tag = null;
			this.textBoxMaxLoadingSpots.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMaxLoadingSpots.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxMaxLoadingSpots.TextChanged += new System.EventHandler(this.textBoxMaxLoadingSpots_ValueChanged);
			//
			// labelMineArea
			//
			this.labelMineArea.Location = new System.Drawing.Point(17, 20);
			this.labelMineArea.Name = "labelMineArea";
			this.labelMineArea.Size = new System.Drawing.Size(96, 16);
			this.labelMineArea.TabIndex = 23;
			this.labelMineArea.Text = "Mine area:";
			//
			// labelAvailability
			//
			this.labelAvailability.Location = new System.Drawing.Point(17, 46);
			this.labelAvailability.Name = "labelAvailability";
			this.labelAvailability.Size = new System.Drawing.Size(96, 16);
			this.labelAvailability.TabIndex = 24;
			this.labelAvailability.Text = "Availability:";
			//
			// labelMaxLoadingSpots
			//
			this.labelMaxLoadingSpots.Location = new System.Drawing.Point(16, 75);
			this.labelMaxLoadingSpots.Name = "labelMaxLoadingSpots";
			this.labelMaxLoadingSpots.Size = new System.Drawing.Size(108, 16);
			this.labelMaxLoadingSpots.TabIndex = 22;
			this.labelMaxLoadingSpots.Text = "Max loading spots:";
			//
			// panelAutofill
			//
			this.panelAutofill.BorderColor = System.Drawing.Color.Gray;
			this.panelAutofill.CaptionColorOne = System.Drawing.Color.White;
			this.panelAutofill.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.panelAutofill.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelAutofill.CaptionTextColor = System.Drawing.Color.Black;
			this.panelAutofill.Controls.Add(this.comboBoxAutoFillMode);
			this.panelAutofill.Controls.Add(this.labelAutoFillMode);
			this.panelAutofill.Controls.Add(this.labelAutofillSpeed);
			this.panelAutofill.Controls.Add(this.textBoxAutofillSpeed);
			this.panelAutofill.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelAutofill.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelAutofill.Location = new System.Drawing.Point(19, 199);
			this.panelAutofill.Name = "panelAutofill";
			this.panelAutofill.ShowCaption = false;
			this.panelAutofill.Size = new System.Drawing.Size(406, 71);
			this.panelAutofill.TabIndex = 33;
			//
			// comboBoxAutoFillMode
			//
			this.comboBoxAutoFillMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAutoFillMode.FormattingEnabled = true;
			this.comboBoxAutoFillMode.Location = new System.Drawing.Point(110, 9);
			this.comboBoxAutoFillMode.Name = "comboBoxAutoFillMode";
			this.comboBoxAutoFillMode.Size = new System.Drawing.Size(164, 21);
			this.comboBoxAutoFillMode.TabIndex = 0;
			this.comboBoxAutoFillMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxAutoFillMode_SelectedIndexChanged);
			//
			// labelAutoFillMode
			//
			this.labelAutoFillMode.Location = new System.Drawing.Point(8, 12);
			this.labelAutoFillMode.Name = "labelAutoFillMode";
			this.labelAutoFillMode.Size = new System.Drawing.Size(144, 16);
			this.labelAutoFillMode.TabIndex = 19;
			this.labelAutoFillMode.Text = "Automatic fill mode:";
			//
			// labelAutofillSpeed
			//
			this.labelAutofillSpeed.Location = new System.Drawing.Point(34, 34);
			this.labelAutofillSpeed.Name = "labelAutofillSpeed";
			this.labelAutofillSpeed.Size = new System.Drawing.Size(144, 16);
			this.labelAutofillSpeed.TabIndex = 17;
			this.labelAutofillSpeed.Text = "Autofill speed (kg/min):";
			//
			// textBoxAutofillSpeed
			//
			this.textBoxAutofillSpeed.DataType = typeof(int);
			this.textBoxAutofillSpeed.Location = new System.Drawing.Point(186, 31);
			this.textBoxAutofillSpeed.Name = "textBoxAutofillSpeed";
			this.textBoxAutofillSpeed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
			this.textBoxAutofillSpeed.Size = new System.Drawing.Size(88, 20);
			this.textBoxAutofillSpeed.TabIndex = 1;
			this.textBoxAutofillSpeed.Tag = null;
			this.textBoxAutofillSpeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxAutofillSpeed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxAutofillSpeed.TextChanged += new System.EventHandler(this.ControlValueChanged);
			//
			// BackfillPlantGeneral
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "BackfillPlantGeneral";
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTimeBetweenProduction)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxProducedAmount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAvailability)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMaxLoadingSpots)).EndInit();
			this.panelAutofill.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxAutofillSpeed)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private ImageList imageList1;
		private CheckBox checkBoxUnlimitedProduction;
		private C1.Win.C1Input.C1NumericEdit textBoxTimeBetweenProduction;
		private Label labelTimeBetweenProduction;
		private C1.Win.C1Input.C1NumericEdit textBoxProducedAmount;
		private CheckBox checkBoxUnlimitedLoadingSpots;
		private Label labelProductionAmount;
		private ComboBox comboBoxRockTypes;
		private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
		private Label labelRockType;
		private C1.Win.C1Input.C1NumericEdit textBoxAvailability;
		private C1.Win.C1Input.C1NumericEdit textBoxMaxLoadingSpots;
		private Label labelMineArea;
		private Label labelAvailability;
		private Label labelMaxLoadingSpots;
		private ExtendedPanel.ExtendedPanel panelAutofill;
		private ComboBox comboBoxAutoFillMode;
		private Label labelAutoFillMode;
		private Label labelAutofillSpeed;
		private C1.Win.C1Input.C1NumericEdit textBoxAutofillSpeed;
		#endregion
	}
}
