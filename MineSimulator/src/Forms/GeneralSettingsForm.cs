/*
 * Builds the general settings tab page of a mine simulation model and keeps it in step with that
 * model. The model constructor first fills every list in Init: units, currencies, distribution
 * types, built-in and plugin work modes, shift schedules and light vehicle disturbances. It then
 * calls LoadData, which picks each entry from ModelData.Settings and from static GeneralSettings
 * members with EnableEvents off, and clears dirty at the end. Most selections reach the model at
 * once, and several raise model events, while the length, seed, meeting and turn-around boxes are
 * copied only in SaveData. LoadData and OnFormClosing swap the event subscriptions, and
 * panelMain_Resize keeps the nine group panels in two equal columns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MineSimulator.Controls;

namespace MineSimulator.Forms
{
	/// <summary>
	/// Settings page whose control handlers write straight into ModelData.Settings. SaveData only
	/// copies the numeric boxes, whose values are not written on change.
	/// </summary>
	public class GeneralSettingsForm : SubScreenBase
	{
		/// <summary>
		/// Stays 0 when the designer constructor skips Init, so panelMain_Resize applies no minimum
		/// then. With SpaceBetween also 0, each panel gets exactly half the client width, and the
		/// right column starts at that half.
		/// </summary>
		private int MinWidth;
		private System.Windows.Forms.Label labelMaximumConcurrentHeadings;
		private int SpaceBetween;
		private System.Windows.Forms.ComboBox comboBoxReportLength;
		private System.Windows.Forms.Label labelReportPeriod;
		private System.Windows.Forms.Label labelReportPeriod2;
		private ExtendedPanel.ExtendedPanel panelReportLength;
		private ExtendedPanel.ExtendedPanel panelAdvanced;
		private System.Windows.Forms.Label labelAdvancedCaption;
		private System.Windows.Forms.Label labelLGSeed;
		private C1.Win.C1Input.C1NumericEdit textBoxLGSeed;
		private System.Windows.Forms.Label labelMCGSeed;
		private C1.Win.C1Input.C1NumericEdit textBoxMCGSeed;
		private System.Windows.Forms.Label labelRandomSeed;
		private System.Windows.Forms.Button buttonEditMaximumConcurrentHeadings;
		private System.Windows.Forms.CheckBox checkBoxSearchForClosestVehicle;
		private System.Windows.Forms.ComboBox comboBoxLightVehicleDisturbance;
		private System.Windows.Forms.Label labeltLightVehicleDisturbance;
		private System.Windows.Forms.Button buttonEditModelOptions;
		private System.Windows.Forms.Label labelModelOptions;
		private System.Windows.Forms.Button buttonGenerateNumbers;
		private Label labelShiftForNonVehicleActivties;
		private ComboBox comboBoxShiftForNonVehicleActivties;
		private Label labelShiftForNonVehicleActivtiesCaption;
		private Panel panelMain;
		string UnlimitedWord;
		private ExtendedPanel.ExtendedPanel panelVehicleLength;
		private ExtendedPanel.ExtendedPanel panelBasicOrAdvanced;
		private ExtendedPanel.ExtendedPanel panelUnits;
		private ExtendedPanel.ExtendedPanel panelWorkMode;
		private ExtendedPanel.ExtendedPanel panelDates;
		private ExtendedPanel.ExtendedPanel panelHaulwaySettings;
		private ExtendedPanel.ExtendedPanel panelBlastTimes;
		private System.Windows.Forms.Label labelLockLength;
		private System.Windows.Forms.Label labelGeneralLength;
		/// <summary>
		/// Shows the length in the small distance unit of the current unit system, while
		/// GeneralLength is kept in meters. The box takes whole numbers only (int) and cannot go
		/// below 0.
		/// </summary>
		private C1.Win.C1Input.C1NumericEdit textBoxGeneralLength;
		private System.Windows.Forms.CheckBox checkBoxSimulateUntilFinished;
		private System.Windows.Forms.Label labelWorkModeCaption;
		private System.Windows.Forms.Label labelWorkMode;
		private System.Windows.Forms.ComboBox comboBoxWorkMode;
		private System.Windows.Forms.Label labelDates;
		private System.Windows.Forms.Label labelSimulateFrom;
		private System.Windows.Forms.DateTimePicker dateTimePickerStart;
		private System.Windows.Forms.DateTimePicker dateTimePickerEnd;
		private System.Windows.Forms.Label labelSimulateTo;
		private System.Windows.Forms.Button buttonEditBlastTimes;
		private System.Windows.Forms.Label labelBlastTimesCaption;
		private System.Windows.Forms.ComboBox comboBoxWorkTimeDistribution;
		private System.Windows.Forms.Label labelWorkTimeDistribution;
		private System.Windows.Forms.CheckBox checkBoxUseAdvancedShiftScheduling;
		private System.Windows.Forms.CheckBox checkBoxUseAdvancedAvailability;
		private System.Windows.Forms.ComboBox comboBoxUnits;
		private System.Windows.Forms.Label labelUnits;
		private System.Windows.Forms.Label labelUnitAndCurrencyCaption;
		private System.Windows.Forms.Label labelHaulway;
		private System.Windows.Forms.Label labelCurrency;
		private System.Windows.Forms.ComboBox comboBoxCurrency;
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// The meeting and turn-around boxes edit static GeneralSettings values, not
		/// ModelData.Settings, so every open model shares them. Both hold int values with a lower
		/// bound of 0 and have no spin buttons.
		/// </summary>
		private C1.Win.C1Input.C1NumericEdit textBoxMeetingTime;
		private C1.Win.C1Input.C1NumericEdit textBoxTurnArounTime;
		private System.Windows.Forms.Label labelTurnAroundTime;
		private System.Windows.Forms.Label labelMeetingTime;
		private System.Windows.Forms.RadioButton radioButtonAdvancedSetup;
		private System.Windows.Forms.RadioButton radioButtonBasicSetup;
		private System.Windows.Forms.Label labelHaulwaySettingsCaption;
		private System.Windows.Forms.Label labelSetupMethod;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Standard Konstructor. Is needed by Design, don`t use!
		/// </summary>
		public GeneralSettingsForm()
		{
			// Leaves ModelData null and skips Init and LoadData, so every list stays empty and no
			// event is subscribed.
			InitializeComponent();
		}
		/// <summary>
		/// ModelData is assigned before Init because Init reads ModelData.Settings for the length
		/// label.
		/// </summary>
		public GeneralSettingsForm(SyvoLia.Baseclasses.ModelDataHolder modelData) : base(FormTypeEnum.GeneralSettings)
		{
			ModelData = modelData;
			InitializeComponent();
			mode = SubScreenModeEnum.TabPage;
			helpUrl = "general.htm";
			// Init has to run before LoadData, because LoadData selects entries by index or by
			// searching the items Init added.
			Init();
			LoadData(modelData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Forms Designer generated code
		/// <summary>
		/// Component Designer generated method. Don`t use
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralSettingsForm));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelHaulway = new System.Windows.Forms.Label();
			this.textBoxMeetingTime = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxTurnArounTime = new C1.Win.C1Input.C1NumericEdit();
			this.labelTurnAroundTime = new System.Windows.Forms.Label();
			this.labelMeetingTime = new System.Windows.Forms.Label();
			this.comboBoxUnits = new System.Windows.Forms.ComboBox();
			this.panelWorkMode = new ExtendedPanel.ExtendedPanel();
			this.buttonEditMaximumConcurrentHeadings = new System.Windows.Forms.Button();
			this.comboBoxWorkMode = new System.Windows.Forms.ComboBox();
			this.labelWorkModeCaption = new System.Windows.Forms.Label();
			this.labelWorkMode = new System.Windows.Forms.Label();
			this.comboBoxWorkTimeDistribution = new System.Windows.Forms.ComboBox();
			this.labelWorkTimeDistribution = new System.Windows.Forms.Label();
			this.checkBoxSearchForClosestVehicle = new System.Windows.Forms.CheckBox();
			this.labelMaximumConcurrentHeadings = new System.Windows.Forms.Label();
			this.panelBlastTimes = new ExtendedPanel.ExtendedPanel();
			this.labelBlastTimesCaption = new System.Windows.Forms.Label();
			this.buttonEditBlastTimes = new System.Windows.Forms.Button();
			this.comboBoxReportLength = new System.Windows.Forms.ComboBox();
			this.panelHaulwaySettings = new ExtendedPanel.ExtendedPanel();
			this.comboBoxShiftForNonVehicleActivties = new System.Windows.Forms.ComboBox();
			this.labelShiftForNonVehicleActivties = new System.Windows.Forms.Label();
			this.labelShiftForNonVehicleActivtiesCaption = new System.Windows.Forms.Label();
			this.buttonEditModelOptions = new System.Windows.Forms.Button();
			this.labelModelOptions = new System.Windows.Forms.Label();
			this.comboBoxLightVehicleDisturbance = new System.Windows.Forms.ComboBox();
			this.labeltLightVehicleDisturbance = new System.Windows.Forms.Label();
			this.labelHaulwaySettingsCaption = new System.Windows.Forms.Label();
			this.panelDates = new ExtendedPanel.ExtendedPanel();
			this.dateTimePickerStart = new System.Windows.Forms.DateTimePicker();
			this.labelDates = new System.Windows.Forms.Label();
			this.labelSimulateFrom = new System.Windows.Forms.Label();
			this.dateTimePickerEnd = new System.Windows.Forms.DateTimePicker();
			this.labelSimulateTo = new System.Windows.Forms.Label();
			this.checkBoxSimulateUntilFinished = new System.Windows.Forms.CheckBox();
			this.panelUnits = new ExtendedPanel.ExtendedPanel();
			this.labelUnits = new System.Windows.Forms.Label();
			this.labelCurrency = new System.Windows.Forms.Label();
			this.comboBoxCurrency = new System.Windows.Forms.ComboBox();
			this.labelUnitAndCurrencyCaption = new System.Windows.Forms.Label();
			this.panelBasicOrAdvanced = new ExtendedPanel.ExtendedPanel();
			this.checkBoxUseAdvancedShiftScheduling = new System.Windows.Forms.CheckBox();
			this.labelSetupMethod = new System.Windows.Forms.Label();
			this.radioButtonAdvancedSetup = new System.Windows.Forms.RadioButton();
			this.radioButtonBasicSetup = new System.Windows.Forms.RadioButton();
			this.checkBoxUseAdvancedAvailability = new System.Windows.Forms.CheckBox();
			this.panelVehicleLength = new ExtendedPanel.ExtendedPanel();
			this.labelLockLength = new System.Windows.Forms.Label();
			this.labelGeneralLength = new System.Windows.Forms.Label();
			this.textBoxGeneralLength = new C1.Win.C1Input.C1NumericEdit();
			this.panelReportLength = new ExtendedPanel.ExtendedPanel();
			this.labelReportPeriod = new System.Windows.Forms.Label();
			this.labelReportPeriod2 = new System.Windows.Forms.Label();
			this.panelAdvanced = new ExtendedPanel.ExtendedPanel();
			this.buttonGenerateNumbers = new System.Windows.Forms.Button();
			this.labelAdvancedCaption = new System.Windows.Forms.Label();
			this.labelRandomSeed = new System.Windows.Forms.Label();
			this.textBoxMCGSeed = new C1.Win.C1Input.C1NumericEdit();
			this.labelMCGSeed = new System.Windows.Forms.Label();
			this.textBoxLGSeed = new C1.Win.C1Input.C1NumericEdit();
			this.labelLGSeed = new System.Windows.Forms.Label();
			this.panelMain = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMeetingTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTurnArounTime)).BeginInit();
			this.panelWorkMode.SuspendLayout();
			this.panelBlastTimes.SuspendLayout();
			this.panelHaulwaySettings.SuspendLayout();
			this.panelDates.SuspendLayout();
			this.panelUnits.SuspendLayout();
			this.panelBasicOrAdvanced.SuspendLayout();
			this.panelVehicleLength.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralLength)).BeginInit();
			this.panelReportLength.SuspendLayout();
			this.panelAdvanced.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMCGSeed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxLGSeed)).BeginInit();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();

			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(264, 152);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 3;
			this.pictureBox1.TabStop = false;

			this.labelHaulway.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelHaulway.Location = new System.Drawing.Point(16, 152);
			this.labelHaulway.Name = "labelHaulway";
			this.labelHaulway.Size = new System.Drawing.Size(240, 40);
			this.labelHaulway.TabIndex = 0;
			this.labelHaulway.Text = "Applies to the whole mine.";

			this.textBoxMeetingTime.DataType = typeof(int);
			this.textBoxMeetingTime.ErrorInfo.CanLoseFocus = true;
			this.textBoxMeetingTime.ErrorInfo.ShowErrorMessage = false;
			this.textBoxMeetingTime.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxMeetingTime.Location = new System.Drawing.Point(256, 232);
			this.textBoxMeetingTime.Name = "textBoxMeetingTime";
			this.textBoxMeetingTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
			this.textBoxMeetingTime.Size = new System.Drawing.Size(56, 21);
			this.textBoxMeetingTime.TabIndex = 6;
			this.textBoxMeetingTime.Tag = null;
			this.textBoxMeetingTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMeetingTime.Value = 10;
			this.textBoxMeetingTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxMeetingTime.TextChanged += new System.EventHandler(this.ControlValueChanged);

			this.textBoxTurnArounTime.DataType = typeof(int);
			this.textBoxTurnArounTime.ErrorInfo.CanLoseFocus = true;
			this.textBoxTurnArounTime.ErrorInfo.ShowErrorMessage = false;
			this.textBoxTurnArounTime.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxTurnArounTime.Location = new System.Drawing.Point(256, 208);
			this.textBoxTurnArounTime.Name = "textBoxTurnArounTime";
			this.textBoxTurnArounTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
			this.textBoxTurnArounTime.Size = new System.Drawing.Size(56, 21);
			this.textBoxTurnArounTime.TabIndex = 5;
			this.textBoxTurnArounTime.Tag = null;
			this.textBoxTurnArounTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxTurnArounTime.Value = 10;
			this.textBoxTurnArounTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxTurnArounTime.TextChanged += new System.EventHandler(this.ControlValueChanged);

			this.labelTurnAroundTime.BackColor = System.Drawing.Color.Transparent;
			this.labelTurnAroundTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTurnAroundTime.Location = new System.Drawing.Point(16, 211);
			this.labelTurnAroundTime.Name = "labelTurnAroundTime";
			this.labelTurnAroundTime.Size = new System.Drawing.Size(200, 16);
			this.labelTurnAroundTime.TabIndex = 2;
			this.labelTurnAroundTime.Text = "Time for turning a vehicle around:";

			this.labelMeetingTime.BackColor = System.Drawing.Color.Transparent;
			this.labelMeetingTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMeetingTime.Location = new System.Drawing.Point(16, 235);
			this.labelMeetingTime.Name = "labelMeetingTime";
			this.labelMeetingTime.Size = new System.Drawing.Size(224, 16);
			this.labelMeetingTime.TabIndex = 2;
			this.labelMeetingTime.Text = "Time for meeting between 2 vehicles:";

			this.comboBoxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxUnits.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboBoxUnits.Location = new System.Drawing.Point(88, 44);
			this.comboBoxUnits.Name = "comboBoxUnits";
			this.comboBoxUnits.Size = new System.Drawing.Size(232, 21);
			this.comboBoxUnits.TabIndex = 0;
			this.comboBoxUnits.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnits_SelectedIndexChanged);

			this.panelWorkMode.BorderColor = System.Drawing.Color.Gray;
			this.panelWorkMode.CaptionColorOne = System.Drawing.Color.White;
			this.panelWorkMode.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
			this.panelWorkMode.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelWorkMode.CaptionTextColor = System.Drawing.Color.Black;
			this.panelWorkMode.Controls.Add(this.buttonEditMaximumConcurrentHeadings);
			this.panelWorkMode.Controls.Add(this.comboBoxWorkMode);
			this.panelWorkMode.Controls.Add(this.labelWorkModeCaption);
			this.panelWorkMode.Controls.Add(this.labelWorkMode);
			this.panelWorkMode.Controls.Add(this.comboBoxWorkTimeDistribution);
			this.panelWorkMode.Controls.Add(this.labelWorkTimeDistribution);
			this.panelWorkMode.Controls.Add(this.checkBoxSearchForClosestVehicle);
			this.panelWorkMode.Controls.Add(this.labelMaximumConcurrentHeadings);
			this.panelWorkMode.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelWorkMode.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelWorkMode.Location = new System.Drawing.Point(14, 405);
			this.panelWorkMode.Name = "panelWorkMode";
			this.panelWorkMode.ShowCaption = false;
			this.panelWorkMode.Size = new System.Drawing.Size(336, 137);
			this.panelWorkMode.TabIndex = 22;

			this.buttonEditMaximumConcurrentHeadings.BackColor = System.Drawing.Color.Transparent;
			this.buttonEditMaximumConcurrentHeadings.Location = new System.Drawing.Point(208, 87);
			this.buttonEditMaximumConcurrentHeadings.Name = "buttonEditMaximumConcurrentHeadings";
			this.buttonEditMaximumConcurrentHeadings.Size = new System.Drawing.Size(104, 21);
			this.buttonEditMaximumConcurrentHeadings.TabIndex = 21;
			this.buttonEditMaximumConcurrentHeadings.Text = "Edit max headings";
			this.buttonEditMaximumConcurrentHeadings.UseVisualStyleBackColor = false;
			this.buttonEditMaximumConcurrentHeadings.Click += new System.EventHandler(this.buttonEditMaximumConcurrentCycles_Click);

			this.comboBoxWorkMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWorkMode.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboBoxWorkMode.Location = new System.Drawing.Point(184, 40);
			this.comboBoxWorkMode.Name = "comboBoxWorkMode";
			this.comboBoxWorkMode.Size = new System.Drawing.Size(128, 21);
			this.comboBoxWorkMode.TabIndex = 0;
			this.comboBoxWorkMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxWorkMode_SelectedIndexChanged);

			this.labelWorkModeCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelWorkModeCaption.Location = new System.Drawing.Point(16, 16);
			this.labelWorkModeCaption.Name = "labelWorkModeCaption";
			this.labelWorkModeCaption.Size = new System.Drawing.Size(296, 16);
			this.labelWorkModeCaption.TabIndex = 20;
			this.labelWorkModeCaption.Text = "Work mode parameters";

			this.labelWorkMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelWorkMode.Location = new System.Drawing.Point(16, 45);
			this.labelWorkMode.Name = "labelWorkMode";
			this.labelWorkMode.Size = new System.Drawing.Size(104, 16);
			this.labelWorkMode.TabIndex = 7;
			this.labelWorkMode.Text = "Work mode:";

			this.comboBoxWorkTimeDistribution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxWorkTimeDistribution.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboBoxWorkTimeDistribution.Location = new System.Drawing.Point(184, 64);
			this.comboBoxWorkTimeDistribution.Name = "comboBoxWorkTimeDistribution";
			this.comboBoxWorkTimeDistribution.Size = new System.Drawing.Size(128, 21);
			this.comboBoxWorkTimeDistribution.TabIndex = 1;
			this.comboBoxWorkTimeDistribution.SelectedIndexChanged += new System.EventHandler(this.comboBoxWorkTimeDistribution_SelectedIndexChanged);

			this.labelWorkTimeDistribution.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelWorkTimeDistribution.Location = new System.Drawing.Point(16, 69);
			this.labelWorkTimeDistribution.Name = "labelWorkTimeDistribution";
			this.labelWorkTimeDistribution.Size = new System.Drawing.Size(136, 16);
			this.labelWorkTimeDistribution.TabIndex = 7;
			this.labelWorkTimeDistribution.Text = "Work time distribution:";

			this.checkBoxSearchForClosestVehicle.Location = new System.Drawing.Point(16, 110);
			this.checkBoxSearchForClosestVehicle.Name = "checkBoxSearchForClosestVehicle";
			this.checkBoxSearchForClosestVehicle.Size = new System.Drawing.Size(200, 21);
			this.checkBoxSearchForClosestVehicle.TabIndex = 2;
			this.checkBoxSearchForClosestVehicle.Text = "Search for closest vehicle";
			this.checkBoxSearchForClosestVehicle.CheckedChanged += new System.EventHandler(this.checkBoxSearchForClosestVehicle_CheckedChanged);

			this.labelMaximumConcurrentHeadings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMaximumConcurrentHeadings.Location = new System.Drawing.Point(16, 91);
			this.labelMaximumConcurrentHeadings.Name = "labelMaximumConcurrentHeadings";
			this.labelMaximumConcurrentHeadings.Size = new System.Drawing.Size(224, 16);
			this.labelMaximumConcurrentHeadings.TabIndex = 7;
			this.labelMaximumConcurrentHeadings.Text = "Maximum concurrent headings:";

			this.panelBlastTimes.BorderColor = System.Drawing.Color.Gray;
			this.panelBlastTimes.CaptionColorOne = System.Drawing.Color.White;
			this.panelBlastTimes.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
			this.panelBlastTimes.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelBlastTimes.CaptionTextColor = System.Drawing.Color.Black;
			this.panelBlastTimes.Controls.Add(this.labelBlastTimesCaption);
			this.panelBlastTimes.Controls.Add(this.buttonEditBlastTimes);
			this.panelBlastTimes.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelBlastTimes.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelBlastTimes.Location = new System.Drawing.Point(358, 301);
			this.panelBlastTimes.Name = "panelBlastTimes";
			this.panelBlastTimes.ShowCaption = false;
			this.panelBlastTimes.Size = new System.Drawing.Size(336, 48);
			this.panelBlastTimes.TabIndex = 22;

			this.labelBlastTimesCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelBlastTimesCaption.Location = new System.Drawing.Point(16, 16);
			this.labelBlastTimesCaption.Name = "labelBlastTimesCaption";
			this.labelBlastTimesCaption.Size = new System.Drawing.Size(176, 20);
			this.labelBlastTimesCaption.TabIndex = 20;
			this.labelBlastTimesCaption.Text = "Blast times";

			this.buttonEditBlastTimes.BackColor = System.Drawing.Color.Transparent;
			this.buttonEditBlastTimes.Location = new System.Drawing.Point(208, 13);
			this.buttonEditBlastTimes.Name = "buttonEditBlastTimes";
			this.buttonEditBlastTimes.Size = new System.Drawing.Size(104, 23);
			this.buttonEditBlastTimes.TabIndex = 0;
			this.buttonEditBlastTimes.Text = "Edit blast times";
			this.buttonEditBlastTimes.UseVisualStyleBackColor = false;
			this.buttonEditBlastTimes.Click += new System.EventHandler(this.buttonEditBlastTimes_Click);

			this.comboBoxReportLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxReportLength.Location = new System.Drawing.Point(128, 34);
			this.comboBoxReportLength.Name = "comboBoxReportLength";
			this.comboBoxReportLength.Size = new System.Drawing.Size(121, 21);
			this.comboBoxReportLength.TabIndex = 0;
			this.comboBoxReportLength.SelectedIndexChanged += new System.EventHandler(this.comboBoxReportLength_SelectedIndexChanged);

			this.panelHaulwaySettings.BorderColor = System.Drawing.Color.Gray;
			this.panelHaulwaySettings.CaptionColorOne = System.Drawing.Color.White;
			this.panelHaulwaySettings.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
			this.panelHaulwaySettings.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelHaulwaySettings.CaptionTextColor = System.Drawing.Color.Black;
			this.panelHaulwaySettings.Controls.Add(this.comboBoxShiftForNonVehicleActivties);
			this.panelHaulwaySettings.Controls.Add(this.labelShiftForNonVehicleActivties);
			this.panelHaulwaySettings.Controls.Add(this.labelShiftForNonVehicleActivtiesCaption);
			this.panelHaulwaySettings.Controls.Add(this.buttonEditModelOptions);
			this.panelHaulwaySettings.Controls.Add(this.labelModelOptions);
			this.panelHaulwaySettings.Controls.Add(this.comboBoxLightVehicleDisturbance);
			this.panelHaulwaySettings.Controls.Add(this.labeltLightVehicleDisturbance);
			this.panelHaulwaySettings.Controls.Add(this.labelHaulway);
			this.panelHaulwaySettings.Controls.Add(this.labelHaulwaySettingsCaption);
			this.panelHaulwaySettings.Controls.Add(this.textBoxTurnArounTime);
			this.panelHaulwaySettings.Controls.Add(this.pictureBox1);
			this.panelHaulwaySettings.Controls.Add(this.labelTurnAroundTime);
			this.panelHaulwaySettings.Controls.Add(this.labelMeetingTime);
			this.panelHaulwaySettings.Controls.Add(this.textBoxMeetingTime);
			this.panelHaulwaySettings.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelHaulwaySettings.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelHaulwaySettings.Location = new System.Drawing.Point(358, 13);
			this.panelHaulwaySettings.Name = "panelHaulwaySettings";
			this.panelHaulwaySettings.ShowCaption = false;
			this.panelHaulwaySettings.Size = new System.Drawing.Size(336, 282);
			this.panelHaulwaySettings.TabIndex = 22;

			this.comboBoxShiftForNonVehicleActivties.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxShiftForNonVehicleActivties.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboBoxShiftForNonVehicleActivties.Location = new System.Drawing.Point(176, 101);
			this.comboBoxShiftForNonVehicleActivties.Name = "comboBoxShiftForNonVehicleActivties";
			this.comboBoxShiftForNonVehicleActivties.Size = new System.Drawing.Size(136, 21);
			this.comboBoxShiftForNonVehicleActivties.TabIndex = 14;
			this.comboBoxShiftForNonVehicleActivties.SelectedIndexChanged += new System.EventHandler(this.comboBoxShiftForNonVehicleActivties_SelectedIndexChanged);

			this.labelShiftForNonVehicleActivties.BackColor = System.Drawing.Color.Transparent;
			this.labelShiftForNonVehicleActivties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelShiftForNonVehicleActivties.Location = new System.Drawing.Point(16, 104);
			this.labelShiftForNonVehicleActivties.Name = "labelShiftForNonVehicleActivties";
			this.labelShiftForNonVehicleActivties.Size = new System.Drawing.Size(224, 16);
			this.labelShiftForNonVehicleActivties.TabIndex = 15;
			this.labelShiftForNonVehicleActivties.Text = "Shift for automatic activties:";

			this.labelShiftForNonVehicleActivtiesCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelShiftForNonVehicleActivtiesCaption.Location = new System.Drawing.Point(16, 72);
			this.labelShiftForNonVehicleActivtiesCaption.Name = "labelShiftForNonVehicleActivtiesCaption";
			this.labelShiftForNonVehicleActivtiesCaption.Size = new System.Drawing.Size(280, 16);
			this.labelShiftForNonVehicleActivtiesCaption.TabIndex = 13;
			this.labelShiftForNonVehicleActivtiesCaption.Text = "Shift settings for non-vehicle activties";

			this.buttonEditModelOptions.Location = new System.Drawing.Point(19, 41);
			this.buttonEditModelOptions.Name = "buttonEditModelOptions";
			this.buttonEditModelOptions.Size = new System.Drawing.Size(159, 23);
			this.buttonEditModelOptions.TabIndex = 12;
			this.buttonEditModelOptions.Text = "Edit ...";
			this.buttonEditModelOptions.UseVisualStyleBackColor = true;
			this.buttonEditModelOptions.Click += new System.EventHandler(this.buttonEditModelOptions_Click);

			this.labelModelOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelModelOptions.Location = new System.Drawing.Point(16, 16);
			this.labelModelOptions.Name = "labelModelOptions";
			this.labelModelOptions.Size = new System.Drawing.Size(176, 16);
			this.labelModelOptions.TabIndex = 11;
			this.labelModelOptions.Text = "Model options";

			this.comboBoxLightVehicleDisturbance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLightVehicleDisturbance.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboBoxLightVehicleDisturbance.Location = new System.Drawing.Point(176, 259);
			this.comboBoxLightVehicleDisturbance.Name = "comboBoxLightVehicleDisturbance";
			this.comboBoxLightVehicleDisturbance.Size = new System.Drawing.Size(136, 21);
			this.comboBoxLightVehicleDisturbance.TabIndex = 8;
			this.comboBoxLightVehicleDisturbance.SelectedIndexChanged += new System.EventHandler(this.comboBoxLightVehicleDisturbance_SelectedIndexChanged);

			this.labeltLightVehicleDisturbance.BackColor = System.Drawing.Color.Transparent;
			this.labeltLightVehicleDisturbance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labeltLightVehicleDisturbance.Location = new System.Drawing.Point(16, 262);
			this.labeltLightVehicleDisturbance.Name = "labeltLightVehicleDisturbance";
			this.labeltLightVehicleDisturbance.Size = new System.Drawing.Size(224, 16);
			this.labeltLightVehicleDisturbance.TabIndex = 7;
			this.labeltLightVehicleDisturbance.Text = "Light vehicle disturbance to use:";

			this.labelHaulwaySettingsCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelHaulwaySettingsCaption.Location = new System.Drawing.Point(16, 128);
			this.labelHaulwaySettingsCaption.Name = "labelHaulwaySettingsCaption";
			this.labelHaulwaySettingsCaption.Size = new System.Drawing.Size(176, 16);
			this.labelHaulwaySettingsCaption.TabIndex = 5;
			this.labelHaulwaySettingsCaption.Text = "Haulway settings";

			this.panelDates.BorderColor = System.Drawing.Color.Gray;
			this.panelDates.CaptionColorOne = System.Drawing.Color.White;
			this.panelDates.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
			this.panelDates.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelDates.CaptionTextColor = System.Drawing.Color.Black;
			this.panelDates.Controls.Add(this.dateTimePickerStart);
			this.panelDates.Controls.Add(this.labelDates);
			this.panelDates.Controls.Add(this.labelSimulateFrom);
			this.panelDates.Controls.Add(this.dateTimePickerEnd);
			this.panelDates.Controls.Add(this.labelSimulateTo);
			this.panelDates.Controls.Add(this.checkBoxSimulateUntilFinished);
			this.panelDates.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelDates.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelDates.Location = new System.Drawing.Point(14, 229);
			this.panelDates.Name = "panelDates";
			this.panelDates.ShowCaption = false;
			this.panelDates.Size = new System.Drawing.Size(336, 96);
			this.panelDates.TabIndex = 22;

			this.dateTimePickerStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerStart.Location = new System.Drawing.Point(112, 40);
			this.dateTimePickerStart.Name = "dateTimePickerStart";
			this.dateTimePickerStart.Size = new System.Drawing.Size(88, 20);
			this.dateTimePickerStart.TabIndex = 0;
			this.dateTimePickerStart.ValueChanged += new System.EventHandler(this.dateTimePickerStart_ValueChanged);

			this.labelDates.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelDates.Location = new System.Drawing.Point(16, 16);
			this.labelDates.Name = "labelDates";
			this.labelDates.Size = new System.Drawing.Size(296, 16);
			this.labelDates.TabIndex = 20;
			this.labelDates.Text = "Simulation dates";

			this.labelSimulateFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelSimulateFrom.Location = new System.Drawing.Point(16, 42);
			this.labelSimulateFrom.Name = "labelSimulateFrom";
			this.labelSimulateFrom.Size = new System.Drawing.Size(104, 16);
			this.labelSimulateFrom.TabIndex = 7;
			this.labelSimulateFrom.Text = "Simulate from:";

			this.dateTimePickerEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerEnd.Location = new System.Drawing.Point(216, 40);
			this.dateTimePickerEnd.Name = "dateTimePickerEnd";
			this.dateTimePickerEnd.Size = new System.Drawing.Size(88, 20);
			this.dateTimePickerEnd.TabIndex = 1;
			this.dateTimePickerEnd.ValueChanged += new System.EventHandler(this.dateTimePickerEnd_ValueChanged);

			this.labelSimulateTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelSimulateTo.Location = new System.Drawing.Point(200, 42);
			this.labelSimulateTo.Name = "labelSimulateTo";
			this.labelSimulateTo.Size = new System.Drawing.Size(16, 16);
			this.labelSimulateTo.TabIndex = 7;
			this.labelSimulateTo.Text = "to";

			this.checkBoxSimulateUntilFinished.Location = new System.Drawing.Point(16, 72);
			this.checkBoxSimulateUntilFinished.Name = "checkBoxSimulateUntilFinished";
			this.checkBoxSimulateUntilFinished.Size = new System.Drawing.Size(200, 21);
			this.checkBoxSimulateUntilFinished.TabIndex = 2;
			this.checkBoxSimulateUntilFinished.Text = "Simulate until finished";
			this.checkBoxSimulateUntilFinished.CheckedChanged += new System.EventHandler(this.checkBoxSimulateUntilFinished_CheckedChanged);

			this.panelUnits.BorderColor = System.Drawing.Color.Gray;
			this.panelUnits.CaptionColorOne = System.Drawing.Color.White;
			this.panelUnits.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
			this.panelUnits.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelUnits.CaptionTextColor = System.Drawing.Color.Black;
			this.panelUnits.Controls.Add(this.labelUnits);
			this.panelUnits.Controls.Add(this.labelCurrency);
			this.panelUnits.Controls.Add(this.comboBoxCurrency);
			this.panelUnits.Controls.Add(this.labelUnitAndCurrencyCaption);
			this.panelUnits.Controls.Add(this.comboBoxUnits);
			this.panelUnits.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelUnits.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelUnits.Location = new System.Drawing.Point(14, 117);
			this.panelUnits.Name = "panelUnits";
			this.panelUnits.ShowCaption = false;
			this.panelUnits.Size = new System.Drawing.Size(336, 104);
			this.panelUnits.TabIndex = 0;

			this.labelUnits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelUnits.Location = new System.Drawing.Point(16, 48);
			this.labelUnits.Name = "labelUnits";
			this.labelUnits.Size = new System.Drawing.Size(56, 16);
			this.labelUnits.TabIndex = 7;
			this.labelUnits.Text = "Units:";

			this.labelCurrency.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelCurrency.Location = new System.Drawing.Point(16, 80);
			this.labelCurrency.Name = "labelCurrency";
			this.labelCurrency.Size = new System.Drawing.Size(72, 16);
			this.labelCurrency.TabIndex = 7;
			this.labelCurrency.Text = "Currency:";

			this.comboBoxCurrency.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboBoxCurrency.Location = new System.Drawing.Point(88, 74);
			this.comboBoxCurrency.Name = "comboBoxCurrency";
			this.comboBoxCurrency.Size = new System.Drawing.Size(232, 21);
			this.comboBoxCurrency.TabIndex = 0;
			this.comboBoxCurrency.SelectedValueChanged += new System.EventHandler(this.ControlValueChanged);
			this.comboBoxCurrency.TextChanged += new System.EventHandler(this.comboBoxCurrency_TextChanged);

			this.labelUnitAndCurrencyCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelUnitAndCurrencyCaption.Location = new System.Drawing.Point(16, 16);
			this.labelUnitAndCurrencyCaption.Name = "labelUnitAndCurrencyCaption";
			this.labelUnitAndCurrencyCaption.Size = new System.Drawing.Size(296, 16);
			this.labelUnitAndCurrencyCaption.TabIndex = 20;
			this.labelUnitAndCurrencyCaption.Text = "Units and currency";

			this.panelBasicOrAdvanced.BackColor = System.Drawing.SystemColors.Control;
			this.panelBasicOrAdvanced.BorderColor = System.Drawing.Color.Gray;
			this.panelBasicOrAdvanced.CaptionColorOne = System.Drawing.Color.White;
			this.panelBasicOrAdvanced.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
			this.panelBasicOrAdvanced.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelBasicOrAdvanced.CaptionTextColor = System.Drawing.Color.Black;
			this.panelBasicOrAdvanced.Controls.Add(this.checkBoxUseAdvancedShiftScheduling);
			this.panelBasicOrAdvanced.Controls.Add(this.labelSetupMethod);
			this.panelBasicOrAdvanced.Controls.Add(this.radioButtonAdvancedSetup);
			this.panelBasicOrAdvanced.Controls.Add(this.radioButtonBasicSetup);
			this.panelBasicOrAdvanced.Controls.Add(this.checkBoxUseAdvancedAvailability);
			this.panelBasicOrAdvanced.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelBasicOrAdvanced.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelBasicOrAdvanced.Location = new System.Drawing.Point(14, 13);
			this.panelBasicOrAdvanced.Name = "panelBasicOrAdvanced";
			this.panelBasicOrAdvanced.ShowCaption = false;
			this.panelBasicOrAdvanced.Size = new System.Drawing.Size(336, 96);
			this.panelBasicOrAdvanced.TabIndex = 21;

			this.checkBoxUseAdvancedShiftScheduling.Location = new System.Drawing.Point(16, 40);
			this.checkBoxUseAdvancedShiftScheduling.Name = "checkBoxUseAdvancedShiftScheduling";
			this.checkBoxUseAdvancedShiftScheduling.Size = new System.Drawing.Size(296, 24);
			this.checkBoxUseAdvancedShiftScheduling.TabIndex = 0;
			this.checkBoxUseAdvancedShiftScheduling.Text = "Use advanced shift schedule setup";
			this.checkBoxUseAdvancedShiftScheduling.CheckedChanged += new System.EventHandler(this.checkBoxUseAdvancedShiftScheduling_CheckedChanged);

			this.labelSetupMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelSetupMethod.Location = new System.Drawing.Point(16, 16);
			this.labelSetupMethod.Name = "labelSetupMethod";
			this.labelSetupMethod.Size = new System.Drawing.Size(296, 16);
			this.labelSetupMethod.TabIndex = 20;
			this.labelSetupMethod.Text = "Setup";

			this.radioButtonAdvancedSetup.Enabled = false;
			this.radioButtonAdvancedSetup.Location = new System.Drawing.Point(16, 120);
			this.radioButtonAdvancedSetup.Name = "radioButtonAdvancedSetup";
			this.radioButtonAdvancedSetup.Size = new System.Drawing.Size(136, 24);
			this.radioButtonAdvancedSetup.TabIndex = 3;
			this.radioButtonAdvancedSetup.Text = "Advanced setup";
			this.radioButtonAdvancedSetup.Visible = false;

			this.radioButtonBasicSetup.Location = new System.Drawing.Point(16, 40);
			this.radioButtonBasicSetup.Name = "radioButtonBasicSetup";
			this.radioButtonBasicSetup.Size = new System.Drawing.Size(104, 24);
			this.radioButtonBasicSetup.TabIndex = 0;
			this.radioButtonBasicSetup.Text = "Basic setup";
			this.radioButtonBasicSetup.Visible = false;
			this.radioButtonBasicSetup.CheckedChanged += new System.EventHandler(this.radioButtonBasicSetup_CheckedChanged);

			this.checkBoxUseAdvancedAvailability.Location = new System.Drawing.Point(16, 64);
			this.checkBoxUseAdvancedAvailability.Name = "checkBoxUseAdvancedAvailability";
			this.checkBoxUseAdvancedAvailability.Size = new System.Drawing.Size(296, 24);
			this.checkBoxUseAdvancedAvailability.TabIndex = 1;
			this.checkBoxUseAdvancedAvailability.Text = "Use advanced availability setup";
			this.checkBoxUseAdvancedAvailability.CheckedChanged += new System.EventHandler(this.checkBoxUseAdvancedAvailability_CheckedChanged);

			this.panelVehicleLength.BorderColor = System.Drawing.Color.Gray;
			this.panelVehicleLength.CaptionColorOne = System.Drawing.Color.White;
			this.panelVehicleLength.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
			this.panelVehicleLength.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelVehicleLength.CaptionTextColor = System.Drawing.Color.Black;
			this.panelVehicleLength.Controls.Add(this.labelLockLength);
			this.panelVehicleLength.Controls.Add(this.labelGeneralLength);
			this.panelVehicleLength.Controls.Add(this.textBoxGeneralLength);
			this.panelVehicleLength.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelVehicleLength.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelVehicleLength.Location = new System.Drawing.Point(358, 357);
			this.panelVehicleLength.Name = "panelVehicleLength";
			this.panelVehicleLength.ShowCaption = false;
			this.panelVehicleLength.Size = new System.Drawing.Size(336, 60);
			this.panelVehicleLength.TabIndex = 22;

			this.labelLockLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelLockLength.Location = new System.Drawing.Point(16, 16);
			this.labelLockLength.Name = "labelLockLength";
			this.labelLockLength.Size = new System.Drawing.Size(296, 16);
			this.labelLockLength.TabIndex = 20;
			this.labelLockLength.Text = "General vehicle length";

			this.labelGeneralLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelGeneralLength.Location = new System.Drawing.Point(16, 40);
			this.labelGeneralLength.Name = "labelGeneralLength";
			this.labelGeneralLength.Size = new System.Drawing.Size(104, 16);
			this.labelGeneralLength.TabIndex = 7;
			this.labelGeneralLength.Text = "Length (m):";

			this.textBoxGeneralLength.DataType = typeof(int);
			this.textBoxGeneralLength.ErrorInfo.CanLoseFocus = true;
			this.textBoxGeneralLength.ErrorInfo.ShowErrorMessage = false;
			this.textBoxGeneralLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxGeneralLength.Location = new System.Drawing.Point(120, 36);
			this.textBoxGeneralLength.Name = "textBoxGeneralLength";
			this.textBoxGeneralLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
			this.textBoxGeneralLength.Size = new System.Drawing.Size(72, 21);
			this.textBoxGeneralLength.TabIndex = 0;
			this.textBoxGeneralLength.Tag = null;
			this.textBoxGeneralLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxGeneralLength.Value = 10;
			this.textBoxGeneralLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxGeneralLength.TextChanged += new System.EventHandler(this.ControlValueChanged);

			this.panelReportLength.BorderColor = System.Drawing.Color.Gray;
			this.panelReportLength.CaptionColorOne = System.Drawing.Color.White;
			this.panelReportLength.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
			this.panelReportLength.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelReportLength.CaptionTextColor = System.Drawing.Color.Black;
			this.panelReportLength.Controls.Add(this.comboBoxReportLength);
			this.panelReportLength.Controls.Add(this.labelReportPeriod);
			this.panelReportLength.Controls.Add(this.labelReportPeriod2);
			this.panelReportLength.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelReportLength.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelReportLength.Location = new System.Drawing.Point(14, 333);
			this.panelReportLength.Name = "panelReportLength";
			this.panelReportLength.ShowCaption = false;
			this.panelReportLength.Size = new System.Drawing.Size(336, 64);
			this.panelReportLength.TabIndex = 23;

			this.labelReportPeriod.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelReportPeriod.Location = new System.Drawing.Point(16, 16);
			this.labelReportPeriod.Name = "labelReportPeriod";
			this.labelReportPeriod.Size = new System.Drawing.Size(296, 16);
			this.labelReportPeriod.TabIndex = 20;
			this.labelReportPeriod.Text = "Report period";

			this.labelReportPeriod2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelReportPeriod2.Location = new System.Drawing.Point(16, 40);
			this.labelReportPeriod2.Name = "labelReportPeriod2";
			this.labelReportPeriod2.Size = new System.Drawing.Size(104, 16);
			this.labelReportPeriod2.TabIndex = 7;
			this.labelReportPeriod2.Text = "Report period";

			this.panelAdvanced.BorderColor = System.Drawing.Color.Gray;
			this.panelAdvanced.CaptionColorOne = System.Drawing.Color.White;
			this.panelAdvanced.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
			this.panelAdvanced.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelAdvanced.CaptionTextColor = System.Drawing.Color.Black;
			this.panelAdvanced.Controls.Add(this.buttonGenerateNumbers);
			this.panelAdvanced.Controls.Add(this.labelAdvancedCaption);
			this.panelAdvanced.Controls.Add(this.labelRandomSeed);
			this.panelAdvanced.Controls.Add(this.textBoxMCGSeed);
			this.panelAdvanced.Controls.Add(this.labelMCGSeed);
			this.panelAdvanced.Controls.Add(this.textBoxLGSeed);
			this.panelAdvanced.Controls.Add(this.labelLGSeed);
			this.panelAdvanced.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelAdvanced.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelAdvanced.Location = new System.Drawing.Point(358, 425);
			this.panelAdvanced.Name = "panelAdvanced";
			this.panelAdvanced.ShowCaption = false;
			this.panelAdvanced.Size = new System.Drawing.Size(336, 117);
			this.panelAdvanced.TabIndex = 22;

			this.buttonGenerateNumbers.Location = new System.Drawing.Point(198, 13);
			this.buttonGenerateNumbers.Name = "buttonGenerateNumbers";
			this.buttonGenerateNumbers.Size = new System.Drawing.Size(114, 23);
			this.buttonGenerateNumbers.TabIndex = 21;
			this.buttonGenerateNumbers.Text = "Generate numbers";
			this.buttonGenerateNumbers.UseVisualStyleBackColor = true;
			this.buttonGenerateNumbers.Click += new System.EventHandler(this.buttonGenerateNumbers_Click);

			this.labelAdvancedCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelAdvancedCaption.Location = new System.Drawing.Point(16, 16);
			this.labelAdvancedCaption.Name = "labelAdvancedCaption";
			this.labelAdvancedCaption.Size = new System.Drawing.Size(296, 16);
			this.labelAdvancedCaption.TabIndex = 20;
			this.labelAdvancedCaption.Text = "Advanced Settings";

			this.labelRandomSeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelRandomSeed.Location = new System.Drawing.Point(16, 36);
			this.labelRandomSeed.Name = "labelRandomSeed";
			this.labelRandomSeed.Size = new System.Drawing.Size(146, 15);
			this.labelRandomSeed.TabIndex = 7;
			this.labelRandomSeed.Text = "Seeds for random numbers:";

			this.textBoxMCGSeed.DataType = typeof(long);
			this.textBoxMCGSeed.ErrorInfo.CanLoseFocus = true;
			this.textBoxMCGSeed.ErrorInfo.ShowErrorMessage = false;
			this.textBoxMCGSeed.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxMCGSeed.Location = new System.Drawing.Point(120, 78);
			this.textBoxMCGSeed.Name = "textBoxMCGSeed";
			this.textBoxMCGSeed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
			this.textBoxMCGSeed.Size = new System.Drawing.Size(120, 21);
			this.textBoxMCGSeed.TabIndex = 1;
			this.textBoxMCGSeed.Tag = null;
			this.textBoxMCGSeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMCGSeed.Value = 0L;
			this.textBoxMCGSeed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxMCGSeed.TextChanged += new System.EventHandler(this.ControlValueChanged);

			this.labelMCGSeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMCGSeed.Location = new System.Drawing.Point(16, 83);
			this.labelMCGSeed.Name = "labelMCGSeed";
			this.labelMCGSeed.Size = new System.Drawing.Size(146, 15);
			this.labelMCGSeed.TabIndex = 7;
			this.labelMCGSeed.Text = "Seed 2 (0=default):";

			this.textBoxLGSeed.DataType = typeof(long);
			this.textBoxLGSeed.ErrorInfo.CanLoseFocus = true;
			this.textBoxLGSeed.ErrorInfo.ShowErrorMessage = false;
			this.textBoxLGSeed.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxLGSeed.Location = new System.Drawing.Point(120, 54);
			this.textBoxLGSeed.Name = "textBoxLGSeed";
			this.textBoxLGSeed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
			this.textBoxLGSeed.Size = new System.Drawing.Size(120, 21);
			this.textBoxLGSeed.TabIndex = 0;
			this.textBoxLGSeed.Tag = null;
			this.textBoxLGSeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxLGSeed.Value = 0L;
			this.textBoxLGSeed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxLGSeed.TextChanged += new System.EventHandler(this.ControlValueChanged);

			this.labelLGSeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelLGSeed.Location = new System.Drawing.Point(16, 59);
			this.labelLGSeed.Name = "labelLGSeed";
			this.labelLGSeed.Size = new System.Drawing.Size(146, 15);
			this.labelLGSeed.TabIndex = 7;
			this.labelLGSeed.Text = "Seed 1 (0=default):";

			this.panelMain.AutoScroll = true;
			this.panelMain.Controls.Add(this.panelBasicOrAdvanced);
			this.panelMain.Controls.Add(this.panelUnits);
			this.panelMain.Controls.Add(this.panelReportLength);
			this.panelMain.Controls.Add(this.panelBlastTimes);
			this.panelMain.Controls.Add(this.panelDates);
			this.panelMain.Controls.Add(this.panelHaulwaySettings);
			this.panelMain.Controls.Add(this.panelWorkMode);
			this.panelMain.Controls.Add(this.panelAdvanced);
			this.panelMain.Controls.Add(this.panelVehicleLength);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(706, 557);
			this.panelMain.TabIndex = 24;
			this.panelMain.Resize += new System.EventHandler(this.panelMain_Resize);

			this.Controls.Add(this.panelMain);
			this.Name = "GeneralSettingsForm";
			this.Size = new System.Drawing.Size(706, 557);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMeetingTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTurnArounTime)).EndInit();
			this.panelWorkMode.ResumeLayout(false);
			this.panelBlastTimes.ResumeLayout(false);
			this.panelHaulwaySettings.ResumeLayout(false);
			this.panelDates.ResumeLayout(false);
			this.panelUnits.ResumeLayout(false);
			this.panelBasicOrAdvanced.ResumeLayout(false);
			this.panelVehicleLength.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxGeneralLength)).EndInit();
			this.panelReportLength.ResumeLayout(false);
			this.panelAdvanced.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxMCGSeed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxLGSeed)).EndInit();
			this.panelMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// initializes all neccessary variables, properties, strings, etc.
		/// </summary>
		private void Init()
		{
			// An exception here is only written to the console and ends the list filling early;
			// the tooltips and the event subscription below still run.
			try {
				// Taken from the layout when Init runs; panelMain_Resize uses them as the smallest
				// panel width and the outer margin.
				this.MinWidth = this.panelBasicOrAdvanced.Width;
				this.SpaceBetween = this.panelBasicOrAdvanced.Location.X;
				this.UnlimitedWord = MineSim.General_UnlimitedWord_Text.ToLower();
				this.formName = MineSim.GlobalForm_Text;
				labelUnits.Text = MineSim.GlobalForm_labelUnits_Text;
				labelWorkTimeDistribution.Text = MineSim.GlobalForm_labelWorkTimeDistribution_Text;
				labelHaulwaySettingsCaption.Text = MineSim.GlobalForm_panelHaulwaySettings_Text;
				labelHaulway.Text = MineSim.GlobalForm_labelHaulway_Text;
				// The label carries the unit name of the current unit system;
				// comboBoxUnits_SelectedIndexChanged rewrites it the same way after a unit change.
				labelGeneralLength.Text = string.Format(MineSim.GlobalForm_labelGeneralLength_Text, ModelData.Settings.SmallDistanceUnitString);
				Array units = Enum.GetValues(typeof(SyvoLia.Baseclasses.GeneralSettings.UnitEnum));
				for (int i = 0; i < units.Length; i++) {
					// Adds one item per UnitEnum value, with its text looked up by position, for
					// example GlobalForm_ComboBoxUnits_Item0 for the first.
					comboBoxUnits.Items.Add(MainForm.rm.GetString(string.Format("GlobalForm_ComboBoxUnits_Item{0}", i)));
				}
				// comboBoxCurrency keeps the default editable drop-down style, so these four
				// entries are only choices and any typed text becomes the currency.
				comboBoxCurrency.Items.Add(MineSim.GlobalForm_ComboBoxCurrency_Item1);
				comboBoxCurrency.Items.Add(MineSim.GlobalForm_ComboBoxCurrency_Item2);
				comboBoxCurrency.Items.Add(MineSim.GlobalForm_ComboBoxCurrency_Item3);
				comboBoxCurrency.Items.Add(MineSim.GlobalForm_ComboBoxCurrency_Item4);
				// Builds the shift list right away from the static DefinedShiftSchedules. Because
				// ModelData is already set, the stored shift is preselected even before LoadData
				// subscribes to later list changes.
				this.ShiftScheduleListChangedEvent(SyvoLia.Baseclasses.ModelDataHolder.DefinedShiftSchedules);
				this.labelTurnAroundTime.Text = MineSim.GlobalForm_labelTurnAroundTime_Text;
				this.labelMeetingTime.Text = MineSim.GlobalForm_labelMeetingTime_Text;
				// populate other work time distribution methods
				this.comboBoxWorkTimeDistribution.Items.Clear();
				// Names come sorted by the enum's values and are read by position i. Each kept
				// name becomes the next item, so item index and position agree only up to the
				// first skipped name.
				string[] sDist = Enum.GetNames(typeof(SyvoLia.Baseclasses.DistributionInfo.DistributionEnum));
				// The program's types run from 0 to UserDefined; Unknown after them is no type.
				for (int i = 0; i <= (int)SyvoLia.Baseclasses.DistributionInfo.DistributionEnum.UserDefined; i++) {
					if (sDist[i] != SyvoLia.Baseclasses.DistributionInfo.DistributionEnum.UserDefined.ToString()) {
						comboBoxWorkTimeDistribution.Items.Add(sDist[i]);
					}
				}
				//look for other work modes in the plugins
				this.comboBoxWorkMode.Items.Clear();
				// The resource key uses the position i, while the item keeps the enum value. Both
				// agree only while WorkModeEnum values run 0, 1, 2… in order. Each value is taken
				// once: the enum's aliases share values.
				int[] values = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Distinct((int[])Enum.GetValues(typeof(SyvoLia.Baseclasses.WorkModeEnum))));
				for (int i = 0; i < values.Length; i++) {
					// These two modes are never offered in the list.
					if ((values[i] != (int)SyvoLia.Baseclasses.WorkModeEnum.HighPriorityHauling)
					   && (values[i] != (int)SyvoLia.Baseclasses.WorkModeEnum.Best4Plugin)) {
						this.comboBoxWorkMode.Items.Add(new WorkModeItem(MainForm.rm.GetString(string.Format("GlobalForm_WorkMode{0}_Text", i)), Guid.Empty, (int)values.GetValue(i)));
					}
				}
				// Plugin work methods follow the built-in modes and are told apart by PluginID;
				// built-in modes carry Guid.Empty.
				if (MainForm.WorkManagerPlugins != null) {
					// Items follow plugin order and then method order. LoadData matches PluginID
					// and ID together, so equal MethodIDs from two plugins still select different
					// entries.
					for (int i = 0; i < MainForm.WorkManagerPlugins.Count; i++) {
						for (int j = 0; j < MainForm.WorkManagerPlugins[i].WorkMethods.Count; j++) {
							this.comboBoxWorkMode.Items.Add(new WorkModeItem(
								MainForm.WorkManagerPlugins[i].WorkMethods[j].Name,
								MainForm.WorkManagerPlugins[i].PluginID,
								MainForm.WorkManagerPlugins[i].WorkMethods[j].MethodID
							));
						}
					}
				}
				// Filled here so that LoadData can find the stored disturbance GUID among the
				// items.
				FillLightVehicleDisturbances();
				// Colors come from the shared DataStorage instance: the page gets BackgroundColor,
				// and each of the nine group panels gets FrameBackgroundColor.
				this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
				this.panelBasicOrAdvanced.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
				this.panelBlastTimes.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
				this.panelReportLength.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
				this.panelDates.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
				this.panelHaulwaySettings.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
				this.panelUnits.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
				this.panelVehicleLength.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
				this.panelWorkMode.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
				this.panelAdvanced.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
			} catch (Exception e) {
				// Nothing is shown to the user; the page keeps whatever items were added before
				// the failure.
				Console.WriteLine("GSF:" + e.Message);
			}
			// Set outside the try, so the tooltips appear even when list filling failed. The
			// meeting and turn-around labels share their tooltip text with the matching boxes.
			toolTip.SetToolTip(radioButtonBasicSetup, MineSim.GlobalForm_radioButtonBasicSetup_Tooltip_Text);
			toolTip.SetToolTip(checkBoxUseAdvancedAvailability, MineSim.GlobalForm_checkBoxUseAdvancedAvailability_Tooltip_Text);
			toolTip.SetToolTip(checkBoxUseAdvancedShiftScheduling, MineSim.GlobalForm_checkBoxUseAdvancedShiftScheduling_Tooltip_Text);
			toolTip.SetToolTip(comboBoxWorkTimeDistribution, MineSim.GlobalForm_comboBoxWorkTimeDistribution_Tooltip_Text);
			toolTip.SetToolTip(comboBoxCurrency, MineSim.GlobalForm_comboBoxCurrency_Tooltip_Text);
			toolTip.SetToolTip(comboBoxUnits, MineSim.GlobalForm_comboBoxUnits_Tooltip_Text);
			toolTip.SetToolTip(dateTimePickerStart, MineSim.GlobalForm_dateTimePickerStart_Tooltip_Text);
			toolTip.SetToolTip(dateTimePickerEnd, MineSim.GlobalForm_dateTimePickerEnd_Tooltip_Text);
			toolTip.SetToolTip(checkBoxSimulateUntilFinished, MineSim.GlobalForm_checkBoxSimulateUntilFinished_Tooltip_Text);
			toolTip.SetToolTip(checkBoxSearchForClosestVehicle, MineSim.GlobalForm_checkBoxSearchForClosestVehicle_Tooltip_Text);
			toolTip.SetToolTip(textBoxGeneralLength, MineSim.GlobalForm_textBoxGeneralLength_Tooltip_Text);
			toolTip.SetToolTip(labelMeetingTime, MineSim.GlobalForm_labelMeetingTime_Tooltip_Text);
			toolTip.SetToolTip(labelTurnAroundTime, MineSim.GlobalForm_labelTurnAroundTime_Tooltip_Text);
			toolTip.SetToolTip(textBoxMeetingTime, MineSim.GlobalForm_labelMeetingTime_Tooltip_Text);
			toolTip.SetToolTip(textBoxTurnArounTime, MineSim.GlobalForm_labelTurnAroundTime_Tooltip_Text);
			toolTip.SetToolTip(comboBoxWorkMode, MineSim.GlobalForm_comboBoxWorkMode_Tooltip_Text);
			toolTip.SetToolTip(comboBoxReportLength, MineSim.GlobalForm_comboBoxReportLength_Tooltip_Text);
			toolTip.SetToolTip(buttonEditMaximumConcurrentHeadings, MineSim.GlobalForm_textBoxMaximumConcurrentFaces_Tooltip_Text);
			toolTip.SetToolTip(comboBoxLightVehicleDisturbance, MineSim.GlobalForm_comboBoxLightVehicleDisturbance_Tooltip_Text);
			toolTip.SetToolTip(textBoxLGSeed, MineSim.GlobalForm_textBoxLGSeed_Tooltip_Text);
			toolTip.SetToolTip(textBoxMCGSeed, MineSim.GlobalForm_textBoxMCGSeed_Tooltip_Text);
			toolTip.SetToolTip(comboBoxShiftForNonVehicleActivties, MineSim.GlobalForm_comboBoxForNonVehicleActivities_Tooltip_Text);
			SyvoLia.Baseclasses.ModelDataHolder.LightVehicleDisturbanceChangedEvent += new SyvoLia.Baseclasses.ModelDataHolder.LightVehicleDisturbanceChangedDelegate(DataStorage_LightVehicleDisturbanceChangedEvent);
		}
		/// <summary>
		/// Binds the page to modelData and recomputes every selection from it.
		/// DataStorage_GlobalSettingsChangedEvent also calls it each time the model reports a
		/// settings change, so a reload can happen while the page is open.
		/// </summary>
		public override void LoadData(SyvoLia.Baseclasses.ModelDataHolder modelData)
		{
			// Detaches from the previous model before base.LoadData replaces it. Otherwise the old
			// model's GlobalSettingsChangedEvent would keep reloading this form, and the static
			// shift-list event would be handled twice. On the first call nothing is attached yet,
			// and removing a handler that was never added does nothing.
			if (ModelData != null) {
				this.UnSubscribeEvents();
			}
			base.LoadData(modelData);
			this.SubscribeEvents();
			// With no settings to show, the controls keep what they displayed before, although the
			// new subscriptions are already in place.
			if ((modelData == null) || (modelData.Settings == null)) {
				return;
			}
			// Only the shared ControlValueChanged(sender, e) handler and the date handlers honour
			// this flag. The other specific handlers still run while the controls are filled and
			// write their values back to ModelData, which is why dirty is cleared at the end.
			this.EnableEvents = false;
			// Both radio buttons are hidden, and only Basic has a handler. They share a panel, so
			// if Basic was checked, checking Advanced clears it; Basic's handler then stores
			// BasicSetup false and disables the two advanced checkboxes.
			if (ModelData.Settings.BasicSetup) {
				this.radioButtonBasicSetup.Checked = true;
			} else {
				this.radioButtonAdvancedSetup.Checked = true;
			}
			// CheckedChanged fires only on a real change. The inverted flags go back to the model,
			// and the shift schedule or availability mode event is raised, only when the box
			// flips.
			this.checkBoxUseAdvancedShiftScheduling.Checked = !ModelData.Settings.UseEasyShiftScheduling;
			this.checkBoxUseAdvancedAvailability.Checked = !ModelData.Settings.UseEasyAvailability;
			// The unit items were added in enum order, so the index equals the UnitEnum value only
			// while that enum runs 0, 1, 2… without gaps.
			this.comboBoxUnits.SelectedIndex = (int)ModelData.Settings.Unit;
			// When the text differs, setting Text raises comboBoxCurrency_TextChanged, which
			// writes the same currency back and raises the currency event.
			this.comboBoxCurrency.Text = ModelData.Settings.Currency;
			// These are static values, so every open model shows the same meeting and turn-around
			// times.
			this.textBoxMeetingTime.Value = SyvoLia.Baseclasses.GeneralSettings.MeetingTime;
			this.textBoxTurnArounTime.Value = SyvoLia.Baseclasses.GeneralSettings.TurnAroundTime;
			// The stored type is used as an index into a list that omits Plugin, so index and
			// DistributionEnum value agree only for names listed before Plugin.
			this.comboBoxWorkTimeDistribution.SelectedIndex = this.ModelData.Settings.WorkTimeDistributionType;
			this.dateTimePickerStart.Value = this.ModelData.Settings.SimStartDate;
			this.dateTimePickerEnd.Value = this.ModelData.Settings.SimEndDate;
			// When the stored flag flips the box, its handler also sets the end picker's Enabled
			// state to match.
			this.checkBoxSimulateUntilFinished.Checked = this.ModelData.Settings.SimulateUntilFinished;

			// set shift schedule for non vehicle activties
			ShiftScheduleInfo shiftScheduleInfo = null;
			bool found = false;

			// Searches the items built by ShiftScheduleListChangedEvent. A selection that changes
			// the index raises the shift handler, which leaves the model alone because the GUID
			// equals the stored one.
			for (int i = 0; i < this.comboBoxShiftForNonVehicleActivties.Items.Count; i++) {
				shiftScheduleInfo = (ShiftScheduleInfo)this.comboBoxShiftForNonVehicleActivties.Items[i];
				if (shiftScheduleInfo.GUID.Equals(ModelData.Settings.ShiftForNonVehicleActivties)) {
					this.comboBoxShiftForNonVehicleActivties.SelectedIndex = i;
					found = true;
					break;
				}
			}

			// A stored shift that is no longer in the list is cleared in the model.
			if (!found) {
				this.ModelData.Settings.ShiftForNonVehicleActivties = Guid.Empty;
			}

			// set work mode
			WorkModeItem item = null;
			for (int i = 0; i < this.comboBoxWorkMode.Items.Count; i++) {
				item = (WorkModeItem)this.comboBoxWorkMode.Items[i];
				// Both the plugin ID and the mode ID must match.
				if (item.PluginID.Equals(ModelData.Settings.WorkModeInfo.PluginID) && (item.ID == ModelData.Settings.WorkModeInfo.WorkMode)) {
					// Setting SelectedIndex raises comboBoxWorkMode_SelectedIndexChanged, which
					// writes the item back to WorkModeInfo.
					this.comboBoxWorkMode.SelectedIndex = i;
					// Stops at the first match, so if two items share a plugin and an ID, the
					// earlier one is selected.
					break;
				}
			}

			// When the stored mode is not in the list, the first entry is selected and, through
			// the change handler, written to the model.
			if (this.comboBoxWorkMode.SelectedIndex < 0) {
				// For a plugin mode whose number WorkModeEnum does not define, ToString puts the
				// bare number in the message.
				MessageBox.Show(string.Format("Work mode {0} is not supported anymore. Setting the work mode back to highest priority!", ((SyvoLia.Baseclasses.WorkModeEnum)ModelData.Settings.WorkModeInfo.WorkMode).ToString()), "Work mode", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				// highest priority hauling is selected
				this.comboBoxWorkMode.SelectedIndex = 0;
			}

			//there is no combobox item with work mode from plugin found -> revert to highest prio value
			if (this.comboBoxWorkMode.SelectedIndex < 0) {
				MessageBox.Show(this, "Work mode error",
				                "Current work mode is taken from a plugin, but the plugin is not found. Reverting back to default value!",
				                MessageBoxButtons.OK, MessageBoxIcon.Error);
				ModelData.Settings.WorkModeInfo = new SyvoLia.Baseclasses.WorkModeInformation { WorkMode = (int)SyvoLia.Baseclasses.WorkModeEnum.Highest };
				for (int i = 0; i < this.comboBoxWorkMode.Items.Count; i++) {
					item = (WorkModeItem)this.comboBoxWorkMode.Items[i];
					if (item.Equals(ModelData.Settings.WorkModeInfo)) {
						this.comboBoxWorkMode.SelectedIndex = i;
						break;
					}
				}
			}
			// Math.Round with 0 digits rounds halves to the even neighbour, so 2.5 shows as 2 and
			// 3.5 as 4.
			this.textBoxGeneralLength.Value = (int)Math.Round(ModelData.Settings.Convert2SmallDistanceFromMeters(SyvoLia.Baseclasses.GeneralSettings.GeneralLength), 0);
			// SearchForBestVehicle is static on GeneralSettings, so it is shared by every model
			// open; ModelData.Settings saves it, and opening a model sets it.
			this.checkBoxSearchForClosestVehicle.Checked = SyvoLia.Baseclasses.GeneralSettings.SearchForBestVehicle;
			// With no matching GUID, the previous selection stays and the model keeps its GUID,
			// unlike the shift search above, which clears it.
			for (int i = 0; i < this.comboBoxLightVehicleDisturbance.Items.Count; i++) {
				if (((SimDataStorage.ListItemInfo)this.comboBoxLightVehicleDisturbance.Items[i]).GUID.Equals(ModelData.Settings.LightVehicleDisturbance)) {
					this.comboBoxLightVehicleDisturbance.SelectedIndex = i;
					break;
				}
			}
			this.checkBoxSearchForClosestVehicle.Checked = SyvoLia.Baseclasses.GeneralSettings.SearchForBestVehicle;
			// The list is rebuilt on every load, so the names and the selection always match the
			// current model.
			this.comboBoxReportLength.Items.Clear();
			// Enum.GetValues returns the values sorted, and item i is built from reportValues[i],
			// so the list index equals the array position.
			SyvoLia.Baseclasses.ReportLengthEnum[] reportValues = (SyvoLia.Baseclasses.ReportLengthEnum[])Enum.GetValues(typeof(SyvoLia.Baseclasses.ReportLengthEnum));
			string name = "";
			// The report periods run from 0 to OneYear; Log10min after them is none of them.
			for (int i = 0; i <= (int)SyvoLia.Baseclasses.ReportLengthEnum.OneYear; i++) {
				// Formatting the enum gives its name, so each report period needs a
				// ReportName_<name>_Text resource.
				name = MainForm.rm.GetString(string.Format("ReportName_{0}_Text", reportValues[i]));
				item = new WorkModeItem(name, Guid.Empty, (int)reportValues[i]);
				this.comboBoxReportLength.Items.Add(item);
				// Setting SelectedIndex raises comboBoxReportLength_SelectedIndexChanged, which
				// writes the same period back to the model.
				if (ModelData.Settings.ReportPeriod == reportValues[i]) {
					// When no period matches, nothing is selected and ReportPeriod stays as
					// stored. Selecting inside the loop works because the item at i has just been
					// added.
					this.comboBoxReportLength.SelectedIndex = i;
				}
			}
			// LCGSeed goes to the LG box and MGSeed to the MCG box; SaveData writes them back the
			// same way.
			this.textBoxLGSeed.Value = this.ModelData.Settings.LCGSeed;
			this.textBoxMCGSeed.Value = this.ModelData.Settings.MGSeed;
			this.EnableEvents = true;
			// Clears the dirty mark set by the change handlers while the stored values were
			// loaded.
			this.dirty = false;
		}

		/// <summary>
		/// Writes data of the form into our internat list of settings
		/// </summary>
		public override void SaveData()
		{
			// Moving focus off the numeric edit boxes lets a value still being typed be validated
			// into Value before it is read below.
			this.panelBasicOrAdvanced.Focus();
			base.SaveData();
			// The box holds the small distance unit of the current unit system, while the model
			// keeps meters; the int cast drops any fraction.
			SyvoLia.Baseclasses.GeneralSettings.GeneralLength = (int)ModelData.Settings.Convert2MetersFromSmallDistance(Convert.ToInt32(this.textBoxGeneralLength.Value));
			// Both seeds are stored as 64-bit values on ModelData.Settings, unlike the length and
			// the two times, which are static.
			ModelData.Settings.MGSeed = Convert.ToInt64(this.textBoxMCGSeed.Value);
			ModelData.Settings.LCGSeed = Convert.ToInt64(this.textBoxLGSeed.Value);
			// Written to static GeneralSettings, so the saved value applies to every open model at
			// once.
			SyvoLia.Baseclasses.GeneralSettings.TurnAroundTime = Convert.ToInt32(this.textBoxTurnArounTime.Value);
			// A turn-around time of 0 is accepted by the box but stored as 1.
			if (SyvoLia.Baseclasses.GeneralSettings.TurnAroundTime == 0) {
				SyvoLia.Baseclasses.GeneralSettings.TurnAroundTime = 1;
			}
			// A meeting time of 0 is kept as entered; only the turn-around time is raised to 1.
			SyvoLia.Baseclasses.GeneralSettings.MeetingTime = Convert.ToInt32(this.textBoxMeetingTime.Value);
		}

		/// <summary>
		/// Locks the controls of the interface against certain actions
		/// </summary>
		public override void LockInterface(LockTypeEnum lockType)
		{
			this.LockType = lockType;
			switch (lockType) {
				case LockTypeEnum.RestrictedChanges:
					// only unlock most controls
					base.LockInterface(LockTypeEnum.None);
					// Restated after the base call, which was passed None, so LockType ends as
					// RestrictedChanges.
					this.LockType = lockType;
					// Under restricted changes, everything except the report period and the
					// simulation dates stays editable.
					this.panelReportLength.Enabled = false;
					this.panelDates.Enabled = false;

					break;
				default:
					// Every lock type other than RestrictedChanges is left entirely to the base
					// class.
					base.LockInterface(lockType);
					break;
			}
		}

		/// <summary>
		/// Called when the form was closed by user
		/// </summary>
		public override void OnFormClosing()
		{
			base.OnFormClosing();
			// Detaches from the model and from the static shift-list event when the page closes.
			this.UnSubscribeEvents();
		}

		/// <summary>
		/// Attaches to the current model's GlobalSettingsChangedEvent and to two static
		/// ModelDataHolder events. The static events hold a reference to this page, so each call
		/// has to be matched by UnSubscribeEvents, as LoadData and OnFormClosing do.
		/// </summary>
		private void SubscribeEvents()
		{
			ModelData.GlobalSettingsChangedEvent += new SyvoLia.Baseclasses.ModelDataHolder.ModelDataContentChangedDelegate(DataStorage_GlobalSettingsChangedEvent);
			// Whenever the static shift list changes, the handler rebuilds the shift items and
			// reselects the model's shift.
			SyvoLia.Baseclasses.ModelDataHolder.ShiftScheduleListChangedEvent += new SyvoLia.Baseclasses.ModelDataHolder.ShiftScheduleListChangedDelegate(this.ShiftScheduleListChangedEvent);
			SyvoLia.Baseclasses.ModelDataHolder.LightVehicleDisturbanceChangedEvent += new SyvoLia.Baseclasses.ModelDataHolder.LightVehicleDisturbanceChangedDelegate(DataStorage_LightVehicleDisturbanceChangedEvent);
		}

		private void UnSubscribeEvents()
		{
			// A new delegate over the same target and method compares equal, so this removes the
			// one added in SubscribeEvents.
			SyvoLia.Baseclasses.ModelDataHolder.ShiftScheduleListChangedEvent -= new SyvoLia.Baseclasses.ModelDataHolder.ShiftScheduleListChangedDelegate(this.ShiftScheduleListChangedEvent);
			SyvoLia.Baseclasses.ModelDataHolder.LightVehicleDisturbanceChangedEvent -= new SyvoLia.Baseclasses.ModelDataHolder.LightVehicleDisturbanceChangedDelegate(DataStorage_LightVehicleDisturbanceChangedEvent);
			ModelData.GlobalSettingsChangedEvent -= new SyvoLia.Baseclasses.ModelDataHolder.ModelDataContentChangedDelegate(DataStorage_GlobalSettingsChangedEvent);
		}

		/// <summary>
		/// Reads the static DefinedLightVehicleDisturbances, not the list handed to the change
		/// event. When that static list is null, only the None entry is present.
		/// </summary>
		private void FillLightVehicleDisturbances()
		{
			// Clearing leaves no selection, so callers have to reselect afterwards.
			this.comboBoxLightVehicleDisturbance.Items.Clear();
			// The None entry, with Guid.Empty, is always first; the refresh handler relies on
			// index 0.
			this.comboBoxLightVehicleDisturbance.Items.Add(new SimDataStorage.ListItemInfo(Guid.Empty, MineSim.General_NoneWord));
			if (SyvoLia.Baseclasses.ModelDataHolder.DefinedLightVehicleDisturbances != null) {
				// Each definition becomes an item with its GUID and name, placed after None in
				// list order.
				for (int i = 0; i < SyvoLia.Baseclasses.ModelDataHolder.DefinedLightVehicleDisturbances.Count; i++) {
					this.comboBoxLightVehicleDisturbance.Items.Add(new SimDataStorage.ListItemInfo(SyvoLia.Baseclasses.ModelDataHolder.DefinedLightVehicleDisturbances[i].GUID, SyvoLia.Baseclasses.ModelDataHolder.DefinedLightVehicleDisturbances[i].Name));
				}
			}
		}

		/// <summary>
		/// Rebuilds the shift list with None first, at index 0, and reselects the model's shift.
		/// Exceptions are swallowed, leaving whatever items were added so far.
		/// </summary>
		private void ShiftScheduleListChangedEvent(SyvoLia.Baseclasses.ShiftList list)
		{
			try {
				// SelectedIndex is -1 after the clear, and the fallback check below relies on
				// that.
				this.comboBoxShiftForNonVehicleActivties.Items.Clear();
				ShiftScheduleInfo scheduleInfo = null;
				int index = 0;

				scheduleInfo = new ShiftScheduleInfo(null, MineSim.General_NoneWord);
				// Items.Add returns the new index, which is always 0 here because the list was
				// just cleared.
				index = this.comboBoxShiftForNonVehicleActivties.Items.Add(scheduleInfo);
				// ModelData is null when the form was built through the designer constructor.
				if (this.ModelData != null) {
					Guid gui = scheduleInfo.GUID;
					if (gui.Equals(ModelData.Settings.ShiftForNonVehicleActivties)) {
						this.comboBoxShiftForNonVehicleActivties.SelectedIndex = index;
					}
				}

				int i = 0;
				if (list != null) {
					for (i = 0; i < list.Count; i++) {
						// Each entry keeps the shift object and its name; the None entry above is
						// built from null.
						scheduleInfo = new ShiftScheduleInfo(list[i], list[i].Name);
						index = this.comboBoxShiftForNonVehicleActivties.Items.Add(scheduleInfo);
						if (this.ModelData != null) {
							if (scheduleInfo.GUID.Equals(ModelData.Settings.ShiftForNonVehicleActivties)) {
								// Every match sets SelectedIndex, so if GUIDs repeat, the last
								// match stays selected. A selection that changes the index raises
								// the shift handler, which writes the model only when the GUID
								// differs, so reselecting the stored shift changes nothing.
								this.comboBoxShiftForNonVehicleActivties.SelectedIndex = index;
							}
						}
					}
					// With no match, the None entry is chosen. When list is null this step is
					// skipped, so only None is present, and it is selected only if its GUID
					// matched.
					if (this.comboBoxShiftForNonVehicleActivties.SelectedIndex < 0) {
						this.comboBoxShiftForNonVehicleActivties.SelectedIndex = 0; //select none
					}
				}
			} catch {
			}
		}

		private void comboBoxUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The index becomes the unit directly, so this relies on the item order filled in
			// Init.
			ModelData.Settings.Unit = (SyvoLia.Baseclasses.GeneralSettings.UnitEnum)this.comboBoxUnits.SelectedIndex;
			// Refreshed because the unit name shown in the length label depends on the new unit.
			this.labelGeneralLength.Text = string.Format(MineSim.GlobalForm_labelGeneralLength_Text, ModelData.Settings.SmallDistanceUnitString);
			// GeneralLength stays in meters in the model, so the box is refilled from there
			// instead of converting the number shown. This keeps repeated unit changes from
			// compounding rounding.
			this.textBoxGeneralLength.Value = (int)Math.Round(ModelData.Settings.Convert2SmallDistanceFromMeters(SyvoLia.Baseclasses.GeneralSettings.GeneralLength), 0);
			this.ControlValueChanged();
			// Raised after the model holds the new unit, so listeners read the new value.
			this.ModelData.TriggerAfterUnitChangedEvent();
		}

		private void comboBoxCurrency_TextChanged(object sender, EventArgs e)
		{
			// Runs on every keystroke in the editable box, so each character typed writes Currency
			// and raises the currency event. Picking a list entry also reaches the guarded
			// ControlValueChanged through SelectedValueChanged.
			ModelData.Settings.Currency = this.comboBoxCurrency.Text;
			this.ModelData.TriggerCurrencyChangedEvent();
			this.ControlValueChanged();
		}

		private void radioButtonBasicSetup_CheckedChanged(object sender, EventArgs e)
		{
			// Fires both when Basic is checked and when checking Advanced clears it.
			this.ControlValueChanged();
			ModelData.Settings.BasicSetup = this.radioButtonBasicSetup.Checked;
			// The two advanced options can be changed only in basic setup.
			this.checkBoxUseAdvancedAvailability.Enabled = ModelData.Settings.BasicSetup;
			this.checkBoxUseAdvancedShiftScheduling.Enabled = ModelData.Settings.BasicSetup;
		}

		private void checkBoxUseAdvancedShiftScheduling_CheckedChanged(object sender, EventArgs e)
		{
			// The model keeps the opposite sense: checked means advanced, stored as
			// UseEasyShiftScheduling false.
			ModelData.Settings.UseEasyShiftScheduling = !((CheckBox)sender).Checked;
			// Raised after the flag is stored, so listeners read the new mode.
			this.ModelData.TriggerShiftScheduleModeEvent();
		}

		private void checkBoxUseAdvancedAvailability_CheckedChanged(object sender, EventArgs e)
		{
			ModelData.Settings.UseEasyAvailability = !((CheckBox)sender).Checked;
			// Uses the same inversion as the shift scheduling box: checked stores
			// UseEasyAvailability false.
			this.ModelData.TriggerAvailabilityModeEvent();
		}

		void DataStorage_GlobalSettingsChangedEvent(SyvoLia.Baseclasses.ModelDataHolder modelData)
		{
			// Reloading detaches and reattaches this handler while the event is being raised. This
			// is allowed because the raise works on a delegate that cannot change underneath it.
			this.LoadData(modelData);
		}

		private void buttonEditBlastTimes_Click(object sender, EventArgs e)
		{
			// The dialog starts from the static BlastTimes. Its result replaces them only on OK;
			// Cancel leaves them as they were.
			var frm = new BlastTimesForm(SyvoLia.Baseclasses.GeneralSettings.BlastTimes);
			if (frm.ShowDialog(this) == DialogResult.OK) {
				SyvoLia.Baseclasses.GeneralSettings.BlastTimes = frm.BlastTimes;
			}
		}

		private void comboBoxWorkTimeDistribution_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedIndex is -1 when no entry is selected, for example after the items are
			// cleared; the stored type stays unchanged then.
			if (comboBoxWorkTimeDistribution.SelectedIndex >= 0) {
				// Writes and raises the mode event only when the value actually changed, so
				// reselecting the same entry has no effect.
				if (ModelData.Settings.WorkTimeDistributionType != comboBoxWorkTimeDistribution.SelectedIndex) {
					// The index itself is stored as the type number, so picking the third entry
					// stores 2.
					this.ModelData.Settings.WorkTimeDistributionType = comboBoxWorkTimeDistribution.SelectedIndex;
					this.ModelData.TriggerWorkTimeDistributionModeEvent();
					this.ControlValueChanged();
				}
			}
		}

		private void dateTimePickerStart_ValueChanged(object sender, EventArgs e)
		{
			// The dates LoadData shows are not written back at midnight (a run of hours would end at its start).
			if (!this.EnableEvents)
				return;
			// Strips the time of day so only the date is stored. For 14:30, TotalHours is 14.5,
			// and subtracting 14.5 hours leaves midnight of the same day.
			DateTime value = dateTimePickerStart.Value.AddHours(-1 * dateTimePickerStart.Value.TimeOfDay.TotalHours);
			ModelData.Settings.SimStartDate = value;
			this.ControlValueChanged();
		}

		private void dateTimePickerEnd_ValueChanged(object sender, EventArgs e)
		{
			if (!this.EnableEvents)
				return;
			// Works like the start date: the end date is stored at midnight of the picked day.
			DateTime value = dateTimePickerEnd.Value.AddHours(-1 * dateTimePickerEnd.Value.TimeOfDay.TotalHours);
			ModelData.Settings.SimEndDate = value;
			this.ControlValueChanged();
		}

		protected override void ControlValueChanged()
		{
			base.ControlValueChanged();
		}

		private void textBoxSpeedDown_ValueChanged(object sender, EventArgs e)
		{
			this.ControlValueChanged();
		}

		private void textBoxTurnArounTime_ValueChanged(object sender, EventArgs e)
		{
			this.ControlValueChanged();
		}

		private void textBoxMeetingTime_ValueChanged(object sender, EventArgs e)
		{
			this.ControlValueChanged();
		}

		private void comboBoxWorkMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Reads the item at SelectedIndex, so this handler relies on an entry being selected
			// whenever the index changes.
			WorkModeItem item = (WorkModeItem)this.comboBoxWorkMode.Items[this.comboBoxWorkMode.SelectedIndex];
			// A new WorkModeInformation is stored each time. IsFromPlugin follows from the
			// PluginID: built-in items carry Guid.Empty and give false, while plugin items give
			// true.
			ModelData.Settings.WorkModeInfo = new SyvoLia.Baseclasses.WorkModeInformation { PluginID = item.PluginID, WorkMode = item.ID, IsFromPlugin = item.PluginID != Guid.Empty };
			this.ControlValueChanged();
		}

		private void checkBoxSimulateUntilFinished_CheckedChanged(object sender, EventArgs e)
		{
			// Also runs during LoadData when the stored flag flips the box, which keeps the end
			// picker in step with the model.
			ModelData.Settings.SimulateUntilFinished = this.checkBoxSimulateUntilFinished.Checked;
			// The end date cannot be edited while simulating until finished.
			this.dateTimePickerEnd.Enabled = !this.checkBoxSimulateUntilFinished.Checked;
			this.ControlValueChanged();
		}

		private void comboBoxReportLength_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The report list reuses WorkModeItem as a name and value pair; ID holds the
			// ReportLengthEnum value.
			WorkModeItem item = (WorkModeItem)this.comboBoxReportLength.Items[this.comboBoxReportLength.SelectedIndex];
			// ID is cast back to ReportLengthEnum. Setting the same period again, as LoadData
			// does, stores an equal value.
			this.ModelData.Settings.ReportPeriod = (SyvoLia.Baseclasses.ReportLengthEnum)item.ID;
		}

		private void comboBoxShiftForNonVehicleActivties_SelectedIndexChanged(object sender, EventArgs e)
		{
			ShiftScheduleInfo info = (ShiftScheduleInfo)this.comboBoxShiftForNonVehicleActivties.SelectedItem;
			Guid data = Guid.Empty;
			if (info != null) {
				// No selection and the None entry both store Guid.Empty. The model is written and
				// the form marked changed only when the value differs.
				if (!info.GUID.Equals(Guid.Empty)) {
					data = info.GUID;
				}
			}

			if (!data.Equals(ModelData.Settings.ShiftForNonVehicleActivties)) {
				ModelData.Settings.ShiftForNonVehicleActivties = data;
				this.ControlValueChanged();
			}
		}

		/// <summary>
		/// Shared handler for the numeric boxes and the currency list; it is ignored while LoadData
		/// fills the controls.
		/// </summary>
		private void ControlValueChanged(object sender, EventArgs e)
		{
			if (this.EnableEvents) {
				this.ControlValueChanged();
			}
		}

		private void buttonEditMaximumConcurrentCycles_Click(object sender, EventArgs e)
		{
			// The dialog starts from the static MaximumConcurrentActivityCyclesPerArea, and its
			// MaxCycles replaces that static value, which every open model shares.
			var frm = new MaximumConcurrentHeadingsForm(SyvoLia.Baseclasses.GeneralSettings.MaximumConcurrentActivityCyclesPerArea);
			// The model is changed only when the dialog is confirmed and reports a change.
			if ((frm.ShowDialog(this) == DialogResult.OK) && frm.Dirty) {
				SyvoLia.Baseclasses.GeneralSettings.MaximumConcurrentActivityCyclesPerArea = frm.MaxCycles;
				// Marks the page changed through Dirty directly rather than through
				// ControlValueChanged.
				this.Dirty = true;
			}
		}

		private void checkBoxSearchForClosestVehicle_CheckedChanged(object sender, EventArgs e)
		{
			// The flag is static, so the change is visible to every open model at once, before any
			// SaveData.
			SyvoLia.Baseclasses.GeneralSettings.SearchForBestVehicle = this.checkBoxSearchForClosestVehicle.Checked;
			ControlValueChanged();
		}

		private void comboBoxLightVehicleDisturbance_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedItem is cast without a check, so the handler relies on an item being
			// selected. Picking the None entry stores Guid.Empty in the model.
			SimDataStorage.ListItemInfo info = (SimDataStorage.ListItemInfo)this.comboBoxLightVehicleDisturbance.SelectedItem;
			ModelData.Settings.LightVehicleDisturbance = info.GUID;
			ControlValueChanged();
		}

		/// <summary>
		/// Handles changes to the static disturbance definitions. The list is rebuilt from those
		/// definitions, and the passed list serves only to check whether the model's GUID still
		/// exists.
		/// </summary>
		private void DataStorage_LightVehicleDisturbanceChangedEvent(System.Collections.Generic.List<SyvoLia.Baseclasses.LightVehicleDisturbanceConfiguration> list)
		{
			// Read before the refill, because clearing the items drops the current selection.
			SimDataStorage.ListItemInfo info = (SimDataStorage.ListItemInfo)this.comboBoxLightVehicleDisturbance.SelectedItem;
			this.FillLightVehicleDisturbances();

			//check if currently selected item still exists
			if (!ModelData.Settings.LightVehicleDisturbance.Equals(Guid.Empty)
				&& (list.Find(lvc => lvc.GUID.Equals(ModelData.Settings.LightVehicleDisturbance)) == null)) {
				//guid got lost
				ModelData.Settings.LightVehicleDisturbance = Guid.Empty;
				// The stored GUID is not in the new list, so the model falls back to the None
				// entry, which FillLightVehicleDisturbances always puts at index 0.
				this.comboBoxLightVehicleDisturbance.SelectedIndex = 0;
				// Marks the page changed, since the model's GUID was just cleared.
				ControlValueChanged();
			} else {
				// Here the stored GUID is either Guid.Empty or still defined, so its item is
				// looked up and selected again after the refill.
				for (int i = 0; i < this.comboBoxLightVehicleDisturbance.Items.Count; i++) {
					if (((SimDataStorage.ListItemInfo)this.comboBoxLightVehicleDisturbance.Items[i]).GUID.Equals(ModelData.Settings.LightVehicleDisturbance)) {
						SimDataStorage.ListItemInfo info2 = (SimDataStorage.ListItemInfo)this.comboBoxLightVehicleDisturbance.Items[i];
						// Reselecting the item raises
						// comboBoxLightVehicleDisturbance_SelectedIndexChanged, which marks the
						// form changed. If the form was clean and the same GUID ends up selected
						// again, dirty is reset, so a list refresh alone does not count as an
						// edit.
						bool tmpDirty = this.dirty;
						this.comboBoxLightVehicleDisturbance.SelectedIndex = i;
						if (tmpDirty || !info2.GUID.Equals(info.GUID)) {
							break;
						} else {
							this.dirty = false;
							break;
						}
					}
				}
			}
		}

		private void buttonFreeAmountMustExist_Click(object sender, EventArgs e)
		{
		}

		private void buttonEditModelOptions_Click(object sender, EventArgs e)
		{
			// Six option pages are added in a fixed order, each built on the current ModelData.
			// The page is marked changed only when the dialog returns OK and reports its own Dirty
			// flag.
			var frm = new MineSimulator.Dialog_boxes.OptionDialog();
			var page = new StatisticsOptionsControl(ModelData);
			frm.AddPage(page);
			var page3 = new AreaAvailabilityOptionsControl(ModelData);
			frm.AddPage(page3);
			var page4 = new LogicOptionsControl(ModelData);
			frm.AddPage(page4);
			var page4_2 = new LogicOptionsControl2(ModelData);
			frm.AddPage(page4_2);
			var page5 = new TruckSettingsControl(ModelData);
			frm.AddPage(page5);
			var page6 = new DefaultHaulwaySettingsOptionsControl(ModelData);
			frm.AddPage(page6);
			if ((frm.ShowDialog(this) == DialogResult.OK) && frm.Dirty) {
				this.Dirty = true;
			}
		}

		private void buttonGenerateNumbers_Click(object sender, EventArgs e)
		{
			// Both seeds are drawn from the same Random instance, so the second number continues
			// the sequence that produced the first.
			var r = new Random();
			// Next(int.MaxValue) returns 0 to 2,147,483,646, within the boxes' lower bound of 0.
			// The values reach the model only in SaveData.
			int number = r.Next(int.MaxValue);
			this.textBoxLGSeed.Value = number;

			number = r.Next(int.MaxValue);
			this.textBoxMCGSeed.Value = number;
		}

		private void panelMain_Resize(object sender, System.EventArgs e)
		{
			// Lays out two columns of equal width. The left column stays at x = SpaceBetween, and
			// the right one starts at twice that plus the width. With SpaceBetween 14 and a client
			// width of 1000, half is 500, width is 500 − 21 = 479, and the right column starts at
			// 507, leaving a 14-pixel gap.
			int halfWidth = this.panelMain.ClientSize.Width / 2;
			int width = halfWidth - ((SpaceBetween) + (SpaceBetween / 2));
			// Panels never shrink below MinWidth; panelMain scrolls instead.
			if (width < MinWidth) width = MinWidth;
			// For example, with SpaceBetween 14 and MinWidth 336, a client width of 600 gives a
			// half of 300 and a width of 279. The width is raised to 336, the right column starts
			// at 28 + 336 = 364, and panelMain scrolls.
			int leftLoc = (SpaceBetween * 2) + width;

			// All nine panels share one width, so both columns stay equal.
			this.panelBasicOrAdvanced.Width = width;
			this.panelUnits.Width = width;
			this.panelWorkMode.Width = width;
			this.panelReportLength.Width = width;
			this.panelDates.Width = width;
			this.panelHaulwaySettings.Width = width;
			this.panelBlastTimes.Width = width;
			this.panelVehicleLength.Width = width;
			this.panelAdvanced.Width = width;

			// Only the four right-column panels move, and only in X; their designer Y positions
			// keep the vertical stacking.
			this.panelBlastTimes.Location = new Point(leftLoc, panelBlastTimes.Location.Y);
			this.panelHaulwaySettings.Location = new Point(leftLoc, panelHaulwaySettings.Location.Y);
			this.panelVehicleLength.Location = new Point(leftLoc, panelVehicleLength.Location.Y);
			this.panelAdvanced.Location = new Point(leftLoc, panelAdvanced.Location.Y);
		}
	}
}
