/*
 * Implements a modal property dialog for one tent location. The constructor fills the rock type
 * list, colours and unit labels, then loads the location's values into the controls, keeping a
 * clone as a working copy. Each editable control's change event sets a shared dirty flag, which is
 * cleared once loading finishes. The OK and Cancel handlers call SaveData, which writes the
 * control values into the clone and then into the passed-in location, converting tonnes to kilos
 * and hours to seconds. After a successful save, the caller's callback runs only if this form's
 * own flag is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SimCore;
using SyvoLia.Baseclasses;
using C1.Win.C1Input;
using ExtendedPanel;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Properties for tent locations
	/// </summary>
	public class PropertyTentLocation : System.Windows.Forms.Form
	{
		/// <summary>
		/// Working copy cloned from the location passed in; SaveData writes it and OriginalLocation
		/// with the same values.
		/// </summary>
		private GraphicTentLocation TheLocation;
		/// <summary>
		/// The object passed to the constructor. The second pass of SaveData writes here, so the
		/// caller's own instance carries the edited values after a successful save.
		/// </summary>
		private GraphicTentLocation OriginalLocation;
        /// <summary>
        /// Set by ControlValueChanged and cleared only at the end of LoadData. After a save it
        /// stays true, so a later Cancel still asks whether to save.
        /// </summary>
        bool m_Dirty = false;
        private C1.Win.C1Input.C1NumericEdit textBoxTriggerLevel;
        private System.Windows.Forms.Label labelTriggerLevel;
        private C1.Win.C1Input.C1NumericEdit textBoxMaxCapacity;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelStartAmount;
        private C1.Win.C1Input.C1NumericEdit textBoxStartAmount;
        private C1.Win.C1Input.C1NumericEdit textBoxMTBF;
        private System.Windows.Forms.Label labelMTBF;
        private System.Windows.Forms.Label labelMTTR;
        private C1.Win.C1Input.C1NumericEdit textBoxMTTR;
        private System.Windows.Forms.Label label3;
        private C1.Win.C1Input.C1NumericEdit textBoxMTTRdev;
        private System.Windows.Forms.DateTimePicker dateTimePickerTransportStartDate;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox checkBoxAlwaysTransport;
        private System.Windows.Forms.DateTimePicker dateTimePickerTransportEndDate;
        private System.Windows.Forms.Label labelControlObject;
        private System.Windows.Forms.ComboBox comboBoxControlObject;
        private C1.Win.C1Input.C1NumericEdit textBoxMaxPriority;
        private System.Windows.Forms.CheckBox checkBoxEnableLTStatistics;
        private System.Windows.Forms.Label labelMaxPrio;
        private System.Windows.Forms.Label labelRockType;
        private System.Windows.Forms.ComboBox comboBoxRockType;
        /// <summary>
        /// May be null. It is called at most once per successful SaveData, and only when Dirty is
        /// true.
        /// </summary>
        DirtyDelegate DirtyCallback = null;
        private System.Windows.Forms.Label labelName;
	    private System.Windows.Forms.TextBox textBoxName;
	    private System.Windows.Forms.Label label1;
	    /// <summary>
	    /// Edits the location's loading and transport activity. Its own Dirty flag is read only by
	    /// the Cancel handler, never by Dirty or SaveData.
	    /// </summary>
	    private ActivityControl activityLoadAndTransport;
        private ExtendedPanel.ExtendedPanel panelCommon;
        private ExtendedPanel.ExtendedPanel panelLoadingTransport;
        private System.Windows.Forms.Label labelMineArea;
        private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
        private System.Windows.Forms.Button IDOK;
        private System.Windows.Forms.Button IDCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds the dialog for one location. Init must run before LoadData, because LoadData
		/// expects the rock type list and colours to be set up first.
		/// </summary>
		public PropertyTentLocation(GraphicTentLocation loc, DirtyDelegate dirtyCallback)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            DirtyCallback = dirtyCallback;
			// Replaced by a clone inside LoadData, so after construction TheLocation no longer
			// refers to loc.
			TheLocation = loc;

            Init();
            LoadData(loc);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// True when called through Dispose(). On the finalizer path only the base class
			// cleanup runs, and the designer components are left alone.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        /// <summary>
        /// Fills the lists and labels that do not depend on a particular location. It reads
        /// everything from DataStorage.Instance, so that singleton must already be populated.
        /// </summary>
        private void Init()
        {
            // Colours come from the shared data storage so every property dialog looks the same.
            BackColor = DataStorage.Instance.BackgroundColor;
            panelCommon.BackColor = DataStorage.Instance.FrameBackgroundColor;
            panelLoadingTransport.BackColor = DataStorage.Instance.FrameBackgroundColor;
            activityLoadAndTransport.PanelColor = DataStorage.Instance.FrameBackgroundColor;

            // The first rock type entry is the "none" choice. Profiles with an Unknown rock type
            // are never listed.
            this.comboBoxRockType.Items.Add( new RockProfileInfo(DataStorageResource.General_NoneWord_Text) );
            // Every defined profile is visited. Only the Unknown type is filtered out, so the
            // combo holds the "none" entry plus one entry per known profile.
            for( int i = 0; i < DataStorage.Instance.DefinedRockProfiles.Count; i++)
            {
                if (DataStorage.Instance.DefinedRockProfiles[i].Rocktype != RockTypeEnum.Unknown)
                {
                    comboBoxRockType.Items.Add(new RockProfileInfo(DataStorage.Instance.DefinedRockProfiles[i]));
                }
            }

            // The label units follow the ton setting. The stored values are kilos and are
            // converted on load and save.
            label2.Text = String.Format("Max capacity ({0})", DataStorage.Instance.Settings.TonString);
            labelStartAmount.Text = String.Format("Start amount ({0})", DataStorage.Instance.Settings.TonString);
            // When no shared icon is set, the form keeps its default icon.
            if (DataStorage.DialogIcon != null)
				Icon = DataStorage.DialogIcon;
        }
        /// <summary>
        /// Shows the location's values. The display reads from loc, the original, while TheLocation
        /// becomes a fresh clone.
        /// </summary>
        private void LoadData(GraphicTentLocation loc)
        {
            OriginalLocation = loc;

			// The cast assumes Clone returns a GraphicTentLocation. Any other type throws
			// InvalidCastException here, inside the constructor.
			TheLocation = (GraphicTentLocation)loc.Clone();

			// Default control values to display
			textBoxName.Text = TheLocation.description;
            // Times are stored in seconds and shown in hours. If SECONDS_IN_AN_HOUR is 3600, an
            // MTBF of 7200 s shows as 2.
            textBoxMineArea.Value = loc.Area;
            textBoxTriggerLevel.Value = loc.TriggerFillLevel;
			// The control shows tonnes. SaveData converts the value back as an int, so a
			// fractional tonne shown here is lost on save.
			textBoxMaxCapacity.Value = SimDataStorage.DataStorage.Instance.Settings.Convert2TonneFromKilos(loc.MaximumCapacityKilo);
            textBoxStartAmount.Value = DataStorage.Instance.Settings.Convert2TonneFromKilos(loc.StartAmountInKilos);
			// The designer limits MTBF to -1 and above, and MTTR and its deviation to 0 and above.
			textBoxMTBF.Value = loc.MTBFInSeconds/ Constants.SECONDS_IN_AN_HOUR;
			textBoxMTTR.Value = loc.MTTRInSeconds/ Constants.SECONDS_IN_AN_HOUR;
			// The deviation is also shown in hours, although its label names no unit.
			textBoxMTTRdev.Value = loc.MTTRDeviation / Constants.SECONDS_IN_AN_HOUR;
			// The designer default is checked. Setting false here fires
			// checkBoxAlwaysTransport_CheckedChanged, which enables the date pickers and sets
			// m_Dirty; the flag is reset below.
			checkBoxAlwaysTransport.Checked = loc.AlwaysTransport;
            // An unset transport date (DateTime.MinValue) is replaced with the current time on the
            // original location itself, before anything is saved. This keeps a usable value in the
            // picker.
            if (loc.TransportDates[0] == DateTime.MinValue)
                loc.TransportDates[0] = System.DateTime.Now;
            if (loc.TransportDates[1] == DateTime.MinValue)
                loc.TransportDates[1] = System.DateTime.Now;

            dateTimePickerTransportStartDate.Value = loc.TransportDates[0];
            dateTimePickerTransportEndDate.Value = loc.TransportDates[1];
            textBoxMaxPriority.Value = loc.MaxPriority;
            int i = 0;
            for( i = 0; i < comboBoxRockType.Items.Count; i++ )
            {
                RockProfileInfo rock = (RockProfileInfo) comboBoxRockType.Items[i];
            }

            // Index 0 is the "no control object" entry, so defined object i sits at combo index i
            // + 1.
            this.comboBoxControlObject.Items.Add(new ControlObjectInfo(null));
			if (loc.ControlObjectID < 0)
				comboBoxControlObject.SelectedIndex = 0;
            // When no controller objects are defined, the combo holds only the "none" entry.
            if (DataStorage.Instance.DefinedControllerObjects != null)
            {
                IControlObject defenition = null;
                for (i = 0; i < DataStorage.Instance.DefinedControllerObjects.Count; i++)
                {
                    defenition = (IControlObject)(DataStorage.Instance.DefinedControllerObjects[i]);
                    comboBoxControlObject.Items.Add(new ControlObjectInfo(defenition));
                    // For example, a matching object at i = 2 selects combo index 3. The resulting
                    // SelectedIndexChanged sets m_Dirty, which is cleared at the end of this
                    // method.
                    if (defenition.ID == loc.ControlObjectID)
                        comboBoxControlObject.SelectedIndex = i + 1;
                }
            }

            // Statistics
            this.checkBoxEnableLTStatistics.Checked = loc.EnableLoadingTransportFrequentyStatistics;

            // The activity control can change its own height when loaded. The difference is added
            // to the panel and the form so the buttons below stay visible.
            int activityheight = activityLoadAndTransport.Height; // Remember size before setting new ktivity
            // Loading and transport control
            activityLoadAndTransport.LoadData(null, null, loc.LoadingAndTransportActivity, loc, false, false);
            // For example, a height of 240 before loading and 280 after gives 40, which is added
            // to both the panel and the form.
            activityheight = activityLoadAndTransport.Height - activityheight; // Remember size after setting new activity -> Get Control difference
            this.panelLoadingTransport.Height += activityheight;
            this.Height += activityheight;

			// Filling the controls fires ValueChanged, which sets m_Dirty. It is cleared here so a
			// freshly opened dialog counts as unchanged.
			m_Dirty = false;

        }
        /// <summary>
        /// Writes the control values first to the working copy and then to the original. If
        /// validation throws on the first pass, the original is left untouched. A failure on the
        /// second pass leaves the copy already written. Returns false with the message in error.
        /// </summary>
        private bool SaveData(out string error)
        {
            error = "";
            // Starts at the working copy, so a failure on the first pass leaves OriginalLocation
            // unchanged.
            GraphicTentLocation saveLoc = TheLocation;

            try
            {
                String lError = "";

                // Pass 0 writes TheLocation and pass 1 writes OriginalLocation.
                for (int i = 0; i < 2; i++)
                {
                    if (i == 1)
                        saveLoc = OriginalLocation;

                    // Both passes read the same text, so in practice this can only fail on the
                    // first pass.
                    if (!CHelper.Instance.CheckString(textBoxName.Text))
                        throw new Exception("Location name is invalid!");

                    saveLoc.description = textBoxName.Text;
                    // Convert.ToInt32 rounds a fractional value to the nearest integer. An
                    // exception from it is reported through the catch block like any validation
                    // error.
                    saveLoc.Area = Convert.ToInt32(textBoxMineArea.Value);
                    saveLoc.TriggerFillLevel = Convert.ToInt32(textBoxTriggerLevel.Value);


                    // Tonnes are taken as an int and converted to kilos, so capacity and start
                    // amount are kept as whole tonnes.
                    saveLoc.MaximumCapacityKilo = (long)DataStorage.Instance.Settings.Convert2KilosFromTonnes(Convert.ToInt32(textBoxMaxCapacity.Value));
                    saveLoc.StartAmountInKilos = (long)DataStorage.Instance.Settings.Convert2KilosFromTonnes(Convert.ToInt32(textBoxStartAmount.Value));

                    // Hours are converted back to seconds. For example, 2 h becomes 2 *
                    // SECONDS_IN_AN_HOUR.
                    saveLoc.MTBFInSeconds = Convert.ToInt32(textBoxMTBF.Value) * Constants.SECONDS_IN_AN_HOUR;
                    saveLoc.MTTRInSeconds = Convert.ToInt32(textBoxMTTR.Value)* Constants.SECONDS_IN_AN_HOUR;
                    saveLoc.MTTRDeviation = Convert.ToInt32(textBoxMTTRdev.Value)* Constants.SECONDS_IN_AN_HOUR;

                    saveLoc.AlwaysTransport = checkBoxAlwaysTransport.Checked;
                    // The dates are written even when transport is always on. The pickers are then
                    // disabled but still hold their values.
                    saveLoc.TransportDates[0] = dateTimePickerTransportStartDate.Value;
                    saveLoc.TransportDates[1] = dateTimePickerTransportEndDate.Value;
                    saveLoc.MaxPriority = Convert.ToInt32(textBoxMaxPriority.Value);

                    saveLoc.EnableLoadingTransportFrequentyStatistics = this.checkBoxEnableLTStatistics.Checked;

                    // The activity control adds its own error text. The exception carries that
                    // text to the catch block.
                    if (!activityLoadAndTransport.SaveData(saveLoc.LoadingAndTransportActivity, out lError))
                    {
                        // error is still empty at this point, so the thrown message is exactly the
                        // activity control's text.
                        error += lError;
                        throw new Exception(error);
                    }

                    // The selected index maps back to the entry added in LoadData. Entry 0 yields
                    // the ID for "none".
                    ControlObjectInfo controlObjectinfo = (ControlObjectInfo)this.comboBoxControlObject.Items[this.comboBoxControlObject.SelectedIndex];
                    saveLoc.ControlObjectID = controlObjectinfo.ID;
                }
            }
            catch (Exception e)
            {
                // Every exception becomes a plain message, which the callers show in a message
                // box.
                error = e.Message;
                return false;
            }

            // Only this form's own dirty flag triggers the callback. Changes made only in the
            // activity control do not trigger it.
            if (Dirty && DirtyCallback != null)
                DirtyCallback();

            return true;
        }

        /// <summary>
        /// Read-only to callers. It covers this form's controls only, not the activity control.
        /// </summary>
        public bool Dirty
        { 
            get{return m_Dirty;} 
        }

        /// <summary>
        /// The button has DialogResult.OK, so the form closes unless the result is reset to None
        /// after a failed save.
        /// </summary>
        private void IDOK_Click(object sender, System.EventArgs e) // OK button handling
        {
            String error = "";
            if (!SaveData(out error))
            {
                // For example, an invalid name shows "Error in values:Location name is invalid!.".
                MessageBox.Show(String.Format("Error in values:{0}.", error), "Loading bay error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Asks about saving only when this form or the activity control has changed. Answering No
        /// closes the dialog without saving. Cancel, or a failed save after Yes, sets
        /// DialogResult.None so the dialog stays open.
        /// </summary>
        private void IDCancel_Click(object sender, System.EventArgs e)
        {
            // Cancel button handling
            if (activityLoadAndTransport.Dirty || m_Dirty)
            {
                // There is no case for No, so the Cancel result set by the button stands and the
                // form closes without saving.
                DialogResult res = MessageBox.Show(DataStorageResource.General_SaveDataQuery_Text, DataStorageResource.General_SaveDataQuery_Caption_Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                switch (res)
                {
                    case DialogResult.Yes:
                        // Check data first
                        String error = "";
                        // On success nothing changes DialogResult, so the form closes with Cancel
                        // even though both objects were updated.
                        if (!SaveData(out error))
                        {
                            MessageBox.Show(String.Format("Error in values:{0}.", error), "Location error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            this.DialogResult = DialogResult.None;
                        }
                        break;

                    case DialogResult.Cancel:
                        this.DialogResult = DialogResult.None;
                        break;
                }
            }
        }


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.IDOK = new System.Windows.Forms.Button();
            this.IDCancel = new System.Windows.Forms.Button();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.activityLoadAndTransport = new SimDataStorage.PropertyBoxes.ActivityControl();
            this.label1 = new System.Windows.Forms.Label();
            this.panelCommon = new ExtendedPanel.ExtendedPanel();
            this.comboBoxRockType = new System.Windows.Forms.ComboBox();
            this.labelRockType = new System.Windows.Forms.Label();
            this.checkBoxEnableLTStatistics = new System.Windows.Forms.CheckBox();
            this.labelMaxPrio = new System.Windows.Forms.Label();
            this.textBoxMaxPriority = new C1.Win.C1Input.C1NumericEdit();
            this.comboBoxControlObject = new System.Windows.Forms.ComboBox();
            this.dateTimePickerTransportStartDate = new System.Windows.Forms.DateTimePicker();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.checkBoxAlwaysTransport = new System.Windows.Forms.CheckBox();
            this.dateTimePickerTransportEndDate = new System.Windows.Forms.DateTimePicker();
            this.textBoxMaxCapacity = new C1.Win.C1Input.C1NumericEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
            this.labelMineArea = new System.Windows.Forms.Label();
            this.textBoxTriggerLevel = new C1.Win.C1Input.C1NumericEdit();
            this.labelTriggerLevel = new System.Windows.Forms.Label();
            this.labelStartAmount = new System.Windows.Forms.Label();
            this.textBoxStartAmount = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxMTBF = new C1.Win.C1Input.C1NumericEdit();
            this.labelMTBF = new System.Windows.Forms.Label();
            this.labelMTTR = new System.Windows.Forms.Label();
            this.textBoxMTTR = new C1.Win.C1Input.C1NumericEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxMTTRdev = new C1.Win.C1Input.C1NumericEdit();
            this.labelControlObject = new System.Windows.Forms.Label();
            this.panelLoadingTransport = new ExtendedPanel.ExtendedPanel();
            this.panelCommon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaxPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaxCapacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTriggerLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxStartAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMTBF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMTTR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMTTRdev)).BeginInit();
            this.panelLoadingTransport.SuspendLayout();
            this.SuspendLayout();
            // 
            // IDOK
            // 
            this.IDOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.IDOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.IDOK.Location = new System.Drawing.Point(64, 648);
            this.IDOK.Name = "IDOK";
            this.IDOK.TabIndex = 1;
            this.IDOK.Text = "OK";
            this.IDOK.Click += new System.EventHandler(this.IDOK_Click);
            // 
            // IDCancel
            // 
            this.IDCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.IDCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.IDCancel.Location = new System.Drawing.Point(168, 648);
            this.IDCancel.Name = "IDCancel";
            this.IDCancel.TabIndex = 2;
            this.IDCancel.Text = "Cancel";
            this.IDCancel.Click += new System.EventHandler(this.IDCancel_Click);
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(16, 16);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(56, 16);
            this.labelName.TabIndex = 2;
            this.labelName.Text = "Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(96, 13);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(136, 20);
            this.textBoxName.TabIndex = 0;
            this.textBoxName.Text = "";
            // 
            // activityLoadAndTransport
            // 
            this.activityLoadAndTransport.BackColor = System.Drawing.Color.Transparent;
            this.activityLoadAndTransport.CurrentType = SyvoLia.Baseclasses.ActivityTypeEnum.LoadAndTransport;
            this.activityLoadAndTransport.GlobalEdit = false;
            this.activityLoadAndTransport.Location = new System.Drawing.Point(1, 24);
            this.activityLoadAndTransport.Name = "activityLoadAndTransport";
            this.activityLoadAndTransport.OnlyWithoutVehicles = false;
            this.activityLoadAndTransport.PanelColor = System.Drawing.SystemColors.Control;
            this.activityLoadAndTransport.RoundedCorners = true;
            this.activityLoadAndTransport.ShowNothing = false;
            this.activityLoadAndTransport.ShowRound = false;
            this.activityLoadAndTransport.Size = new System.Drawing.Size(280, 240);
            this.activityLoadAndTransport.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Loading and transport parameters";
            // 
            // panelCommon
            // 
            this.panelCommon.BorderColor = System.Drawing.Color.Gray;
            this.panelCommon.CaptionColorOne = System.Drawing.Color.White;
            this.panelCommon.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
            this.panelCommon.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.panelCommon.CaptionTextColor = System.Drawing.Color.Black;
            this.panelCommon.Controls.Add(this.comboBoxRockType);
            this.panelCommon.Controls.Add(this.labelRockType);
            this.panelCommon.Controls.Add(this.checkBoxEnableLTStatistics);
            this.panelCommon.Controls.Add(this.labelMaxPrio);
            this.panelCommon.Controls.Add(this.textBoxMaxPriority);
            this.panelCommon.Controls.Add(this.comboBoxControlObject);
            this.panelCommon.Controls.Add(this.dateTimePickerTransportStartDate);
            this.panelCommon.Controls.Add(this.label8);
            this.panelCommon.Controls.Add(this.label9);
            this.panelCommon.Controls.Add(this.checkBoxAlwaysTransport);
            this.panelCommon.Controls.Add(this.dateTimePickerTransportEndDate);
            this.panelCommon.Controls.Add(this.textBoxMaxCapacity);
            this.panelCommon.Controls.Add(this.label2);
            this.panelCommon.Controls.Add(this.textBoxMineArea);
            this.panelCommon.Controls.Add(this.labelName);
            this.panelCommon.Controls.Add(this.textBoxName);
            this.panelCommon.Controls.Add(this.labelMineArea);
            this.panelCommon.Controls.Add(this.textBoxTriggerLevel);
            this.panelCommon.Controls.Add(this.labelTriggerLevel);
            this.panelCommon.Controls.Add(this.labelStartAmount);
            this.panelCommon.Controls.Add(this.textBoxStartAmount);
            this.panelCommon.Controls.Add(this.textBoxMTBF);
            this.panelCommon.Controls.Add(this.labelMTBF);
            this.panelCommon.Controls.Add(this.labelMTTR);
            this.panelCommon.Controls.Add(this.textBoxMTTR);
            this.panelCommon.Controls.Add(this.label3);
            this.panelCommon.Controls.Add(this.textBoxMTTRdev);
            this.panelCommon.Controls.Add(this.labelControlObject);
            this.panelCommon.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelCommon.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelCommon.Location = new System.Drawing.Point(8, 8);
            this.panelCommon.Name = "panelCommon";
            this.panelCommon.ShowCaption = false;
            this.panelCommon.Size = new System.Drawing.Size(288, 360);
            this.panelCommon.TabIndex = 0;
            // 
            // comboBoxRockType
            // 
            this.comboBoxRockType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRockType.Location = new System.Drawing.Point(136, 256);
            this.comboBoxRockType.Name = "comboBoxRockType";
            this.comboBoxRockType.Size = new System.Drawing.Size(121, 21);
            this.comboBoxRockType.TabIndex = 11;
            // 
            // labelRockType
            // 
            this.labelRockType.Location = new System.Drawing.Point(16, 260);
            this.labelRockType.Name = "labelRockType";
            this.labelRockType.Size = new System.Drawing.Size(128, 16);
            this.labelRockType.TabIndex = 38;
            this.labelRockType.Text = "Allowed rock type:";
            // 
            // checkBoxEnableLTStatistics
            // 
            this.checkBoxEnableLTStatistics.Checked = true;
            this.checkBoxEnableLTStatistics.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxEnableLTStatistics.Location = new System.Drawing.Point(16, 336);
            this.checkBoxEnableLTStatistics.Name = "checkBoxEnableLTStatistics";
            this.checkBoxEnableLTStatistics.Size = new System.Drawing.Size(216, 16);
            this.checkBoxEnableLTStatistics.TabIndex = 14;
            this.checkBoxEnableLTStatistics.Text = "Enable L&&T statistics";
            this.checkBoxEnableLTStatistics.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelMaxPrio
            // 
            this.labelMaxPrio.Location = new System.Drawing.Point(16, 308);
            this.labelMaxPrio.Name = "labelMaxPrio";
            this.labelMaxPrio.Size = new System.Drawing.Size(128, 16);
            this.labelMaxPrio.TabIndex = 35;
            this.labelMaxPrio.Text = "Maximum prio:";
            // 
            // textBoxMaxPriority
            // 
            this.textBoxMaxPriority.DataType = typeof(int);
            this.textBoxMaxPriority.Location = new System.Drawing.Point(152, 304);
            this.textBoxMaxPriority.Name = "textBoxMaxPriority";
            this.textBoxMaxPriority.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                             new C1.Win.C1Input.ValueInterval(((System.Int64)(0)), null, true, true)});
            this.textBoxMaxPriority.Size = new System.Drawing.Size(80, 20);
            this.textBoxMaxPriority.TabIndex = 13;
            this.textBoxMaxPriority.Tag = null;
            this.textBoxMaxPriority.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMaxPriority.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxMaxPriority.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // comboBoxControlObject
            // 
            this.comboBoxControlObject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxControlObject.Location = new System.Drawing.Point(136, 280);
            this.comboBoxControlObject.Name = "comboBoxControlObject";
            this.comboBoxControlObject.Size = new System.Drawing.Size(121, 21);
            this.comboBoxControlObject.TabIndex = 12;
            this.comboBoxControlObject.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // dateTimePickerTransportStartDate
            // 
            this.dateTimePickerTransportStartDate.CustomFormat = "dd-MMM";
            this.dateTimePickerTransportStartDate.Enabled = false;
            this.dateTimePickerTransportStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerTransportStartDate.Location = new System.Drawing.Point(80, 232);
            this.dateTimePickerTransportStartDate.Name = "dateTimePickerTransportStartDate";
            this.dateTimePickerTransportStartDate.ShowUpDown = true;
            this.dateTimePickerTransportStartDate.Size = new System.Drawing.Size(72, 20);
            this.dateTimePickerTransportStartDate.TabIndex = 9;
            this.dateTimePickerTransportStartDate.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(152, 235);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(24, 16);
            this.label8.TabIndex = 32;
            this.label8.Text = "-";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(32, 235);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(64, 16);
            this.label9.TabIndex = 31;
            this.label9.Text = "Between:";
            // 
            // checkBoxAlwaysTransport
            // 
            this.checkBoxAlwaysTransport.Checked = true;
            this.checkBoxAlwaysTransport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAlwaysTransport.Location = new System.Drawing.Point(16, 208);
            this.checkBoxAlwaysTransport.Name = "checkBoxAlwaysTransport";
            this.checkBoxAlwaysTransport.Size = new System.Drawing.Size(216, 16);
            this.checkBoxAlwaysTransport.TabIndex = 8;
            this.checkBoxAlwaysTransport.Text = "Transport always";
            this.checkBoxAlwaysTransport.CheckedChanged += new System.EventHandler(this.checkBoxAlwaysTransport_CheckedChanged);
            // 
            // dateTimePickerTransportEndDate
            // 
            this.dateTimePickerTransportEndDate.CustomFormat = "dd-MMM";
            this.dateTimePickerTransportEndDate.Enabled = false;
            this.dateTimePickerTransportEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerTransportEndDate.Location = new System.Drawing.Point(184, 232);
            this.dateTimePickerTransportEndDate.Name = "dateTimePickerTransportEndDate";
            this.dateTimePickerTransportEndDate.ShowUpDown = true;
            this.dateTimePickerTransportEndDate.Size = new System.Drawing.Size(72, 20);
            this.dateTimePickerTransportEndDate.TabIndex = 10;
            this.dateTimePickerTransportEndDate.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxMaxCapacity
            // 
            this.textBoxMaxCapacity.DataType = typeof(int);
            this.textBoxMaxCapacity.Location = new System.Drawing.Point(152, 88);
            this.textBoxMaxCapacity.Name = "textBoxMaxCapacity";
            this.textBoxMaxCapacity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                             new C1.Win.C1Input.ValueInterval(((System.Int64)(1)), null, true, true)});
            this.textBoxMaxCapacity.Size = new System.Drawing.Size(80, 20);
            this.textBoxMaxCapacity.TabIndex = 3;
            this.textBoxMaxCapacity.Tag = null;
            this.textBoxMaxCapacity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMaxCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxMaxCapacity.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(128, 16);
            this.label2.TabIndex = 9;
            this.label2.Text = "Max capacity (t):";
            // 
            // textBoxMineArea
            // 
            this.textBoxMineArea.DataType = typeof(int);
            this.textBoxMineArea.Location = new System.Drawing.Point(176, 40);
            this.textBoxMineArea.Name = "textBoxMineArea";
            this.textBoxMineArea.Size = new System.Drawing.Size(56, 20);
            this.textBoxMineArea.TabIndex = 1;
            this.textBoxMineArea.Tag = null;
            this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxMineArea.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelMineArea
            // 
            this.labelMineArea.Location = new System.Drawing.Point(16, 43);
            this.labelMineArea.Name = "labelMineArea";
            this.labelMineArea.Size = new System.Drawing.Size(96, 16);
            this.labelMineArea.TabIndex = 2;
            this.labelMineArea.Text = "Mine area:";
            // 
            // textBoxTriggerLevel
            // 
            this.textBoxTriggerLevel.DataType = typeof(int);
            this.textBoxTriggerLevel.Location = new System.Drawing.Point(176, 64);
            this.textBoxTriggerLevel.Name = "textBoxTriggerLevel";
            this.textBoxTriggerLevel.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                              new C1.Win.C1Input.ValueInterval(((System.Int64)(1)), null, true, true)});
            this.textBoxTriggerLevel.Size = new System.Drawing.Size(56, 20);
            this.textBoxTriggerLevel.TabIndex = 2;
            this.textBoxTriggerLevel.Tag = null;
            this.textBoxTriggerLevel.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxTriggerLevel.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxTriggerLevel.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelTriggerLevel
            // 
            this.labelTriggerLevel.Location = new System.Drawing.Point(16, 69);
            this.labelTriggerLevel.Name = "labelTriggerLevel";
            this.labelTriggerLevel.Size = new System.Drawing.Size(128, 16);
            this.labelTriggerLevel.TabIndex = 2;
            this.labelTriggerLevel.Text = "Trigger level (%):";
            // 
            // labelStartAmount
            // 
            this.labelStartAmount.Location = new System.Drawing.Point(16, 117);
            this.labelStartAmount.Name = "labelStartAmount";
            this.labelStartAmount.Size = new System.Drawing.Size(128, 16);
            this.labelStartAmount.TabIndex = 9;
            this.labelStartAmount.Text = "Start amount (ton):";
            // 
            // textBoxStartAmount
            // 
            this.textBoxStartAmount.DataType = typeof(int);
            this.textBoxStartAmount.Location = new System.Drawing.Point(152, 112);
            this.textBoxStartAmount.Name = "textBoxStartAmount";
            this.textBoxStartAmount.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                             new C1.Win.C1Input.ValueInterval(((System.Int64)(1)), null, true, true)});
            this.textBoxStartAmount.Size = new System.Drawing.Size(80, 20);
            this.textBoxStartAmount.TabIndex = 4;
            this.textBoxStartAmount.Tag = null;
            this.textBoxStartAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxStartAmount.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxStartAmount.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxMTBF
            // 
            this.textBoxMTBF.DataType = typeof(int);
            this.textBoxMTBF.Location = new System.Drawing.Point(152, 136);
            this.textBoxMTBF.Name = "textBoxMTBF";
            this.textBoxMTBF.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                      new C1.Win.C1Input.ValueInterval(((System.Int64)(-1)), null, true, true)});
            this.textBoxMTBF.Size = new System.Drawing.Size(80, 20);
            this.textBoxMTBF.TabIndex = 5;
            this.textBoxMTBF.Tag = null;
            this.textBoxMTBF.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMTBF.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxMTBF.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelMTBF
            // 
            this.labelMTBF.Location = new System.Drawing.Point(16, 139);
            this.labelMTBF.Name = "labelMTBF";
            this.labelMTBF.Size = new System.Drawing.Size(136, 16);
            this.labelMTBF.TabIndex = 9;
            this.labelMTBF.Text = "Time between failure (h):";
            // 
            // labelMTTR
            // 
            this.labelMTTR.Location = new System.Drawing.Point(16, 163);
            this.labelMTTR.Name = "labelMTTR";
            this.labelMTTR.Size = new System.Drawing.Size(128, 16);
            this.labelMTTR.TabIndex = 9;
            this.labelMTTR.Text = "Time between repair (h):";
            // 
            // textBoxMTTR
            // 
            this.textBoxMTTR.DataType = typeof(int);
            this.textBoxMTTR.Location = new System.Drawing.Point(152, 160);
            this.textBoxMTTR.Name = "textBoxMTTR";
            this.textBoxMTTR.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                      new C1.Win.C1Input.ValueInterval(((System.Int64)(0)), null, true, true)});
            this.textBoxMTTR.Size = new System.Drawing.Size(80, 20);
            this.textBoxMTTR.TabIndex = 6;
            this.textBoxMTTR.Tag = null;
            this.textBoxMTTR.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMTTR.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxMTTR.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 187);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 16);
            this.label3.TabIndex = 9;
            this.label3.Text = "Time between repair dev:";
            // 
            // textBoxMTTRdev
            // 
            this.textBoxMTTRdev.DataType = typeof(int);
            this.textBoxMTTRdev.Location = new System.Drawing.Point(152, 184);
            this.textBoxMTTRdev.Name = "textBoxMTTRdev";
            this.textBoxMTTRdev.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                         new C1.Win.C1Input.ValueInterval(((System.Int64)(0)), null, true, true)});
            this.textBoxMTTRdev.Size = new System.Drawing.Size(80, 20);
            this.textBoxMTTRdev.TabIndex = 7;
            this.textBoxMTTRdev.Tag = null;
            this.textBoxMTTRdev.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMTTRdev.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxMTTRdev.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelControlObject
            // 
            this.labelControlObject.Location = new System.Drawing.Point(16, 284);
            this.labelControlObject.Name = "labelControlObject";
            this.labelControlObject.Size = new System.Drawing.Size(136, 16);
            this.labelControlObject.TabIndex = 9;
            this.labelControlObject.Text = "Use max load amount:";
            // 
            // panelLoadingTransport
            // 
            this.panelLoadingTransport.BorderColor = System.Drawing.Color.Gray;
            this.panelLoadingTransport.CaptionColorOne = System.Drawing.Color.White;
            this.panelLoadingTransport.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
            this.panelLoadingTransport.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.panelLoadingTransport.CaptionTextColor = System.Drawing.Color.Black;
            this.panelLoadingTransport.Controls.Add(this.label1);
            this.panelLoadingTransport.Controls.Add(this.activityLoadAndTransport);
            this.panelLoadingTransport.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelLoadingTransport.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelLoadingTransport.Location = new System.Drawing.Point(8, 376);
            this.panelLoadingTransport.Name = "panelLoadingTransport";
            this.panelLoadingTransport.ShowCaption = false;
            this.panelLoadingTransport.Size = new System.Drawing.Size(288, 264);
            this.panelLoadingTransport.TabIndex = 8;
            // 
            // PropertyTentLocation
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(302, 676);
            this.Controls.Add(this.panelCommon);
            this.Controls.Add(this.IDOK);
            this.Controls.Add(this.IDCancel);
            this.Controls.Add(this.panelLoadingTransport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "PropertyTentLocation";
            this.Text = "Properties for Tent location";
            this.panelCommon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaxPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaxCapacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTriggerLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxStartAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMTBF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMTTR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMTTRdev)).EndInit();
            this.panelLoadingTransport.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Shared handler for the editable controls. Any change marks the form as dirty.
        /// </summary>
        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            // No code path sets this back to false except LoadData.
            m_Dirty = true;
        }

        /// <summary>
        /// Also fires during LoadData when the stored value differs from the designer default, so
        /// the pickers' enabled state always follows the loaded checkbox.
        /// </summary>
        private void checkBoxAlwaysTransport_CheckedChanged(object sender, System.EventArgs e)
        {
            // The transport date range applies only when transport is not always on, so the
            // pickers are enabled only when the box is cleared.
            dateTimePickerTransportStartDate.Enabled = dateTimePickerTransportEndDate.Enabled = !checkBoxAlwaysTransport.Checked;

            // Toggling the checkbox is itself an edit, so it marks the form dirty as the other
            // controls do.
            ControlValueChanged(sender, e);
        }

    }
}
