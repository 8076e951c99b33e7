/*
 * Edits a list of rock profiles. A sorted list box on the left holds the profiles, and the editors
 * on the right show the selected one: rock type, bucket and box fill factors, density, overbreak
 * distribution, max drill length and a grid of per-activity factors. The constructor runs Init to
 * build the labels and grid rows, then LoadData clones the model's profile list and selects the
 * first entry. Any control change marks the current profile dirty, and SaveRockProfile copies the
 * editors back into the profile at SelectedRockIndex. That happens on a selection change, before
 * New or Rename, and in Verify. SaveData then passes the cloned profile and sub-type lists to the
 * caller's callback.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using CodeSupport;
using ExtendedPanel;
using SimCore;

namespace MineSimulator.Forms
{
    /// <summary>
    /// A sub-screen of type FormTypeEnum.RockProfiles. It overrides LoadData, Verify, SaveData,
    /// Dirty and ControlValueChanged from SubScreenBase.
    /// </summary>
    public class RockProfileForm : MineSimulator.Forms.SubScreenBase
	{
        /// <summary>
        /// A clone of the sub-type list given to the constructor. The sub-types dialog can replace
        /// it, and SaveData passes it to the callback.
        /// </summary>
        private SyvoLia.Baseclasses.RockSubTypeList SubTypes = null;
        /// <summary>
        /// A clone of ModelDataHolder.DefinedRockProperties that the list box items wrap. It is
        /// null when the model has no list, and buttonNew_Click then creates an empty one.
        /// </summary>
        private RockProfileList RockProfiles = null;
        /// <summary>
        /// The backing field for CurrentRockDirty. Read it only through the property, which also
        /// reports the overbreak control's flag.
        /// </summary>
        private bool currentRockDirty = false;
        private System.Windows.Forms.ErrorProvider errorProviderFillFactor;
        private System.Windows.Forms.Label labelSubType;
        private System.Windows.Forms.ComboBox comboBoxSubType;
        private System.Windows.Forms.Button buttonSubTypes;
        private C1.Win.C1Input.C1NumericEdit textBoxFillFactorBox;
        private System.Windows.Forms.Label labelFillFactorBox;
        private System.Windows.Forms.TextBox textBoxMaxDrillLength;
        private System.Windows.Forms.Label labelMaxDrillLength;
        private MineSimulator.Controls.DistributionControl overBreakControl;

        /// <summary>
        /// A format string whose {0} is the profile name. Init sets it and PrintRockProperties
        /// applies it to the group box title.
        /// </summary>
        private string RockPropertiesCaption = "";

        public delegate void SaveRockProfileDelegate(RockProfileList list, RockSubTypeList rockTypes);
        /// <summary>
        /// Set once in the constructor and called only from SaveData.
        /// </summary>
        private SaveRockProfileDelegate SaveRockProfileCallback;

		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonRename;
		private System.Windows.Forms.Label labelInfotext;
		private System.Windows.Forms.GroupBox groupBoxProperties;
		private System.Windows.Forms.ListBox listBoxRockProfiles;
		private System.Windows.Forms.Label labelRockProfileName;
		private System.Windows.Forms.Label labelRockProfiles;
        private NETFlexGrid.NETFlexGrid netFlexGridAffection;
        private System.Windows.Forms.Label labelAffectionCaption;
        private System.Windows.Forms.Label labelRockProfileNameCaption;
        private System.Windows.Forms.Label labelRocktype;
        private System.Windows.Forms.ComboBox comboBoxRocktype;
        private System.Windows.Forms.Label labelFillfactorBucket;
        private C1.Win.C1Input.C1NumericEdit textBoxFillFactorBucket;
        private System.Windows.Forms.Label labelDensity;
        private C1.Win.C1Input.C1NumericEdit textBoxDensity;
        private System.Windows.Forms.Button buttonUseAsDefault;
        private ExtendedPanel.ExtendedPanel panelControls;

        /// <summary>
        /// -1 means no profile is selected. SaveRockProfile writes to the profile at this index.
        /// </summary>
        private int SelectedRockIndex = -1;
        /// <summary>
        /// While false, SaveRockProfile does nothing. The selection handler clears it only while it
        /// puts the selection back after a failed save, so the event that reset raises can't try
        /// the same save again.
        /// </summary>
        private bool ShallSaveRockProfile = true;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        public RockProfileForm(ModelDataHolder modelData, SaveRockProfileDelegate callback, RockSubTypeList subTypes)
            : base(FormTypeEnum.RockProfiles)
        {
            // Must run first, because Init and LoadData set properties on the controls it creates.
            InitializeComponent();

            // SaveData calls the callback without checking it, so it is required here.
            if (null == callback)
            {
                throw new Exception("The save callback for the rock profile form cannot be null!");
            }
            this.SaveRockProfileCallback = callback;

            // Init reads ModelData.Settings, so ModelData must be set before it runs.
            this.ModelData = modelData;

            // Init builds the grid rows that LoadData's first selection prints into.
            this.Init();
            this.LoadData(modelData);

            if (null != subTypes)
            {
                // SubTypes stays null when none is passed, and that null is what the callback
                // receives.
                this.SubTypes = (SyvoLia.Baseclasses.RockSubTypeList)SyvoLia.Baseclasses.Cloner.Clone(subTypes);
            }
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns errorProviderFillFactor, so disposing it also releases the error
			// provider.
			if( disposing )
			{
				if (components != null)
				{
                    components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RockProfileForm));
            this.buttonUseAsDefault = new System.Windows.Forms.Button();
            this.listBoxRockProfiles = new System.Windows.Forms.ListBox();
            this.groupBoxProperties = new System.Windows.Forms.GroupBox();
            this.overBreakControl = new MineSimulator.Controls.DistributionControl();
            this.textBoxMaxDrillLength = new System.Windows.Forms.TextBox();
            this.labelFillFactorBox = new System.Windows.Forms.Label();
            this.buttonSubTypes = new System.Windows.Forms.Button();
            this.textBoxFillFactorBox = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxFillFactorBucket = new C1.Win.C1Input.C1NumericEdit();
            this.errorProviderFillFactor = new System.Windows.Forms.ErrorProvider(this.components);
            this.labelFillfactorBucket = new System.Windows.Forms.Label();
            this.labelRocktype = new System.Windows.Forms.Label();
            this.comboBoxRocktype = new System.Windows.Forms.ComboBox();
            this.labelAffectionCaption = new System.Windows.Forms.Label();
            this.netFlexGridAffection = new NETFlexGrid.NETFlexGrid();
            this.labelRockProfileName = new System.Windows.Forms.Label();
            this.labelRockProfileNameCaption = new System.Windows.Forms.Label();
            this.labelInfotext = new System.Windows.Forms.Label();
            this.textBoxDensity = new C1.Win.C1Input.C1NumericEdit();
            this.labelMaxDrillLength = new System.Windows.Forms.Label();
            this.labelSubType = new System.Windows.Forms.Label();
            this.comboBoxSubType = new System.Windows.Forms.ComboBox();
            this.labelDensity = new System.Windows.Forms.Label();
            this.buttonNew = new System.Windows.Forms.Button();
            this.buttonRename = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.labelRockProfiles = new System.Windows.Forms.Label();
            this.panelControls = new ExtendedPanel.ExtendedPanel();
            this.groupBoxProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFillFactorBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFillFactorBucket)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderFillFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridAffection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDensity)).BeginInit();
            this.panelControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonUseAsDefault
            // 
            this.buttonUseAsDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonUseAsDefault.BackColor = System.Drawing.Color.Transparent;
            this.buttonUseAsDefault.Enabled = false;
            this.buttonUseAsDefault.Location = new System.Drawing.Point(80, 288);
            this.buttonUseAsDefault.Name = "buttonUseAsDefault";
            this.buttonUseAsDefault.Size = new System.Drawing.Size(120, 23);
            this.buttonUseAsDefault.TabIndex = 4;
            this.buttonUseAsDefault.Text = "Use as default";
            this.buttonUseAsDefault.UseVisualStyleBackColor = false;
            this.buttonUseAsDefault.Click += new System.EventHandler(this.buttonUseAsDefault_Click);
            // 
            // listBoxRockProfiles
            // 
            this.listBoxRockProfiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxRockProfiles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxRockProfiles.Location = new System.Drawing.Point(80, 40);
            this.listBoxRockProfiles.Name = "listBoxRockProfiles";
            this.listBoxRockProfiles.Size = new System.Drawing.Size(120, 225);
            this.listBoxRockProfiles.Sorted = true;
            this.listBoxRockProfiles.TabIndex = 3;
            this.listBoxRockProfiles.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxFaceProfiles_DrawItem);
            this.listBoxRockProfiles.SelectedIndexChanged += new System.EventHandler(this.listBoxRockProfiles_SelectedIndexChanged);
            // 
            // groupBoxProperties
            // 
            this.groupBoxProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxProperties.Controls.Add(this.overBreakControl);
            this.groupBoxProperties.Controls.Add(this.textBoxMaxDrillLength);
            this.groupBoxProperties.Controls.Add(this.labelFillFactorBox);
            this.groupBoxProperties.Controls.Add(this.buttonSubTypes);
            this.groupBoxProperties.Controls.Add(this.textBoxFillFactorBox);
            this.groupBoxProperties.Controls.Add(this.textBoxFillFactorBucket);
            this.groupBoxProperties.Controls.Add(this.labelFillfactorBucket);
            this.groupBoxProperties.Controls.Add(this.labelRocktype);
            this.groupBoxProperties.Controls.Add(this.comboBoxRocktype);
            this.groupBoxProperties.Controls.Add(this.labelAffectionCaption);
            this.groupBoxProperties.Controls.Add(this.netFlexGridAffection);
            this.groupBoxProperties.Controls.Add(this.labelRockProfileName);
            this.groupBoxProperties.Controls.Add(this.labelRockProfileNameCaption);
            this.groupBoxProperties.Controls.Add(this.labelInfotext);
            this.groupBoxProperties.Controls.Add(this.textBoxDensity);
            this.groupBoxProperties.Controls.Add(this.labelMaxDrillLength);
            this.groupBoxProperties.Controls.Add(this.labelSubType);
            this.groupBoxProperties.Controls.Add(this.comboBoxSubType);
            this.groupBoxProperties.Controls.Add(this.labelDensity);
            this.groupBoxProperties.Location = new System.Drawing.Point(208, 32);
            this.groupBoxProperties.Name = "groupBoxProperties";
            this.groupBoxProperties.Size = new System.Drawing.Size(472, 288);
            this.groupBoxProperties.TabIndex = 4;
            this.groupBoxProperties.TabStop = false;
            this.groupBoxProperties.Text = "Rock profile properties";
            // 
            // overBreakControl
            // 
            this.overBreakControl.Distribution = null;
            this.overBreakControl.Location = new System.Drawing.Point(6, 168);
            this.overBreakControl.Name = "overBreakControl";
            this.overBreakControl.Size = new System.Drawing.Size(230, 62);
            this.overBreakControl.TabIndex = 9;
            this.overBreakControl.Title = "Overbreak (%)";
            // 
            // textBoxMaxDrillLength
            // 
            this.textBoxMaxDrillLength.Location = new System.Drawing.Point(144, 142);
            this.textBoxMaxDrillLength.Name = "textBoxMaxDrillLength";
            this.textBoxMaxDrillLength.Size = new System.Drawing.Size(96, 20);
            this.textBoxMaxDrillLength.TabIndex = 8;
            this.textBoxMaxDrillLength.TextChanged += new System.EventHandler(this.textBoxMaxDrillLength_TextChanged);
            this.textBoxMaxDrillLength.Leave += new System.EventHandler(this.textBoxMaxDrillLength_Leave);
            // 
            // labelFillFactorBox
            // 
            this.labelFillFactorBox.Location = new System.Drawing.Point(8, 93);
            this.labelFillFactorBox.Name = "labelFillFactorBox";
            this.labelFillFactorBox.Size = new System.Drawing.Size(98, 18);
            this.labelFillFactorBox.TabIndex = 7;
            this.labelFillFactorBox.Text = "Fill factor (box):";
            // 
            // buttonSubTypes
            // 
            this.buttonSubTypes.Location = new System.Drawing.Point(11, 227);
            this.buttonSubTypes.Name = "buttonSubTypes";
            this.buttonSubTypes.Size = new System.Drawing.Size(75, 23);
            this.buttonSubTypes.TabIndex = 6;
            this.buttonSubTypes.Text = "Sub types...";
            this.buttonSubTypes.UseVisualStyleBackColor = true;
            this.buttonSubTypes.Visible = false;
            this.buttonSubTypes.Click += new System.EventHandler(this.buttonSubTypes_Click);
            // 
            // textBoxFillFactorBox
            // 
            this.textBoxFillFactorBox.CustomFormat = "##0.# \'%\'";
            this.textBoxFillFactorBox.DataType = typeof(double);
            this.textBoxFillFactorBox.ErrorInfo.CanLoseFocus = true;
            this.textBoxFillFactorBox.ErrorInfo.ErrorMessage = "Fill factor must be between 1 and 100%";
            this.textBoxFillFactorBox.ErrorInfo.ShowErrorMessage = false;
            this.textBoxFillFactorBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFillFactorBox.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxFillFactorBox.Location = new System.Drawing.Point(144, 90);
            this.textBoxFillFactorBox.Name = "textBoxFillFactorBox";
            this.textBoxFillFactorBox.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((object)(1D)), ((object)(100D)), true, true)});
            this.textBoxFillFactorBox.Size = new System.Drawing.Size(96, 21);
            this.textBoxFillFactorBox.TabIndex = 1;
            this.textBoxFillFactorBox.Tag = null;
            this.textBoxFillFactorBox.Value = 0D;
            this.textBoxFillFactorBox.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxFillFactorBox.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxFillFactorBucket
            // 
            this.textBoxFillFactorBucket.CustomFormat = "##0.# \'%\'";
            this.textBoxFillFactorBucket.DataType = typeof(double);
            this.textBoxFillFactorBucket.ErrorInfo.CanLoseFocus = true;
            this.textBoxFillFactorBucket.ErrorInfo.ErrorMessage = "Fill factor must be between 1 and 100%";
            this.textBoxFillFactorBucket.ErrorInfo.ErrorProvider = this.errorProviderFillFactor;
            this.textBoxFillFactorBucket.ErrorInfo.ShowErrorMessage = false;
            this.textBoxFillFactorBucket.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFillFactorBucket.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxFillFactorBucket.Location = new System.Drawing.Point(144, 69);
            this.textBoxFillFactorBucket.Name = "textBoxFillFactorBucket";
            this.textBoxFillFactorBucket.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((object)(1D)), ((object)(100D)), true, true)});
            this.textBoxFillFactorBucket.Size = new System.Drawing.Size(96, 21);
            this.textBoxFillFactorBucket.TabIndex = 1;
            this.textBoxFillFactorBucket.Tag = null;
            this.textBoxFillFactorBucket.Value = 0D;
            this.textBoxFillFactorBucket.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxFillFactorBucket.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // errorProviderFillFactor
            // 
            this.errorProviderFillFactor.ContainerControl = this;
            // 
            // labelFillfactorBucket
            // 
            this.labelFillfactorBucket.Location = new System.Drawing.Point(8, 72);
            this.labelFillfactorBucket.Name = "labelFillfactorBucket";
            this.labelFillfactorBucket.Size = new System.Drawing.Size(98, 18);
            this.labelFillfactorBucket.TabIndex = 2;
            this.labelFillfactorBucket.Text = "Fill factor (bucket):";
            // 
            // labelRocktype
            // 
            this.labelRocktype.Location = new System.Drawing.Point(8, 48);
            this.labelRocktype.Name = "labelRocktype";
            this.labelRocktype.Size = new System.Drawing.Size(88, 16);
            this.labelRocktype.TabIndex = 2;
            this.labelRocktype.Text = "Type";
            // 
            // comboBoxRocktype
            // 
            this.comboBoxRocktype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRocktype.Location = new System.Drawing.Point(144, 43);
            this.comboBoxRocktype.Name = "comboBoxRocktype";
            this.comboBoxRocktype.Size = new System.Drawing.Size(96, 21);
            this.comboBoxRocktype.TabIndex = 0;
            this.comboBoxRocktype.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelAffectionCaption
            // 
            this.labelAffectionCaption.Location = new System.Drawing.Point(250, 23);
            this.labelAffectionCaption.Name = "labelAffectionCaption";
            this.labelAffectionCaption.Size = new System.Drawing.Size(216, 16);
            this.labelAffectionCaption.TabIndex = 2;
            this.labelAffectionCaption.Text = "Rock properties impact on activity time:";
            // 
            // netFlexGridAffection
            // 
            this.netFlexGridAffection.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridAffection.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridAffection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.netFlexGridAffection.AutoAdjustSize = false;
            this.netFlexGridAffection.AutoClipboard = true;
            this.netFlexGridAffection.ColumnInfo = "2,1,0,0,0,85,Columns:0{Width:130;}\t1{Width:58;Name:\"Affection\";Caption:\"Factor\";" +
                "Style:\"Format:\"\"N2\"\";DataType:System.Double;\";}\t";
            this.netFlexGridAffection.EnableContextMenu = true;
            this.netFlexGridAffection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridAffection.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridAffection.Location = new System.Drawing.Point(250, 39);
            this.netFlexGridAffection.Name = "netFlexGridAffection";
            this.netFlexGridAffection.Rows.Count = 10;
            this.netFlexGridAffection.Rows.DefaultSize = 19;
            this.netFlexGridAffection.Size = new System.Drawing.Size(216, 240);
            this.netFlexGridAffection.StyleInfo = resources.GetString("netFlexGridAffection.StyleInfo");
            this.netFlexGridAffection.TabIndex = 5;
            this.netFlexGridAffection.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridAffection_AfterEdit);
            this.netFlexGridAffection.Resize += new System.EventHandler(this.netFlexGridAffection_Resize);
            // 
            // labelRockProfileName
            // 
            this.labelRockProfileName.Location = new System.Drawing.Point(144, 24);
            this.labelRockProfileName.Name = "labelRockProfileName";
            this.labelRockProfileName.Size = new System.Drawing.Size(100, 16);
            this.labelRockProfileName.TabIndex = 2;
            this.labelRockProfileName.Text = "Rock profile name";
            // 
            // labelRockProfileNameCaption
            // 
            this.labelRockProfileNameCaption.Location = new System.Drawing.Point(8, 24);
            this.labelRockProfileNameCaption.Name = "labelRockProfileNameCaption";
            this.labelRockProfileNameCaption.Size = new System.Drawing.Size(88, 16);
            this.labelRockProfileNameCaption.TabIndex = 2;
            this.labelRockProfileNameCaption.Text = "Name:";
            // 
            // labelInfotext
            // 
            this.labelInfotext.Location = new System.Drawing.Point(48, 16);
            this.labelInfotext.Name = "labelInfotext";
            this.labelInfotext.Size = new System.Drawing.Size(200, 64);
            this.labelInfotext.TabIndex = 2;
            this.labelInfotext.Text = "No rock profile selected";
            this.labelInfotext.Visible = false;
            // 
            // textBoxDensity
            // 
            this.textBoxDensity.DataType = typeof(double);
            this.textBoxDensity.ErrorInfo.CanLoseFocus = true;
            this.textBoxDensity.ErrorInfo.ShowErrorMessage = false;
            this.textBoxDensity.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxDensity.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxDensity.Location = new System.Drawing.Point(144, 117);
            this.textBoxDensity.Name = "textBoxDensity";
            this.textBoxDensity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((object)(0D)), null, false, true)});
            this.textBoxDensity.Size = new System.Drawing.Size(96, 21);
            this.textBoxDensity.TabIndex = 2;
            this.textBoxDensity.Tag = null;
            this.textBoxDensity.Value = 0D;
            this.textBoxDensity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxDensity.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelMaxDrillLength
            // 
            this.labelMaxDrillLength.Location = new System.Drawing.Point(8, 145);
            this.labelMaxDrillLength.Name = "labelMaxDrillLength";
            this.labelMaxDrillLength.Size = new System.Drawing.Size(130, 17);
            this.labelMaxDrillLength.TabIndex = 2;
            this.labelMaxDrillLength.Text = "Max drill length:";
            // 
            // labelSubType
            // 
            this.labelSubType.Location = new System.Drawing.Point(8, 253);
            this.labelSubType.Name = "labelSubType";
            this.labelSubType.Size = new System.Drawing.Size(88, 16);
            this.labelSubType.TabIndex = 2;
            this.labelSubType.Text = "Sub type:";
            this.labelSubType.Visible = false;
            // 
            // comboBoxSubType
            // 
            this.comboBoxSubType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSubType.Items.AddRange(new object[] {
            "Olivin",
            "Kvartsit",
            "Kalk"});
            this.comboBoxSubType.Location = new System.Drawing.Point(144, 250);
            this.comboBoxSubType.Name = "comboBoxSubType";
            this.comboBoxSubType.Size = new System.Drawing.Size(96, 21);
            this.comboBoxSubType.TabIndex = 4;
            this.comboBoxSubType.Visible = false;
            this.comboBoxSubType.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelDensity
            // 
            this.labelDensity.Location = new System.Drawing.Point(8, 122);
            this.labelDensity.Name = "labelDensity";
            this.labelDensity.Size = new System.Drawing.Size(111, 21);
            this.labelDensity.TabIndex = 2;
            this.labelDensity.Text = "Density:";
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new System.Drawing.Point(8, 40);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(64, 23);
            this.buttonNew.TabIndex = 0;
            this.buttonNew.Text = "New";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // buttonRename
            // 
            this.buttonRename.Enabled = false;
            this.buttonRename.Location = new System.Drawing.Point(8, 72);
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.Size = new System.Drawing.Size(64, 23);
            this.buttonRename.TabIndex = 1;
            this.buttonRename.Text = "Rename...";
            this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Location = new System.Drawing.Point(8, 104);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(64, 23);
            this.buttonRemove.TabIndex = 2;
            this.buttonRemove.Text = "Remove...";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // labelRockProfiles
            // 
            this.labelRockProfiles.Location = new System.Drawing.Point(80, 16);
            this.labelRockProfiles.Name = "labelRockProfiles";
            this.labelRockProfiles.Size = new System.Drawing.Size(100, 16);
            this.labelRockProfiles.TabIndex = 2;
            this.labelRockProfiles.Text = "Rock properties";
            // 
            // panelControls
            // 
            this.panelControls.BorderColor = System.Drawing.Color.Gray;
            this.panelControls.CaptionColorOne = System.Drawing.Color.White;
            this.panelControls.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelControls.CaptionTextColor = System.Drawing.Color.Black;
            this.panelControls.Controls.Add(this.buttonUseAsDefault);
            this.panelControls.Controls.Add(this.buttonRename);
            this.panelControls.Controls.Add(this.listBoxRockProfiles);
            this.panelControls.Controls.Add(this.buttonRemove);
            this.panelControls.Controls.Add(this.labelRockProfiles);
            this.panelControls.Controls.Add(this.groupBoxProperties);
            this.panelControls.Controls.Add(this.buttonNew);
            this.panelControls.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelControls.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelControls.Location = new System.Drawing.Point(8, 8);
            this.panelControls.Name = "panelControls";
            this.panelControls.ShowCaption = false;
            this.panelControls.Size = new System.Drawing.Size(688, 328);
            this.panelControls.TabIndex = 1;
            // 
            // RockProfileForm
            // 
            this.Controls.Add(this.panelControls);
            this.Name = "RockProfileForm";
            this.Size = new System.Drawing.Size(705, 344);
            this.groupBoxProperties.ResumeLayout(false);
            this.groupBoxProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFillFactorBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFillFactorBucket)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderFillFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridAffection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDensity)).EndInit();
            this.panelControls.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        private void Init()
        {
            // With this feature on, the screen is view-only: profiles can't be created, renamed or
            // removed, and every editor is disabled.
            if (CodeUtil.HasFeature(Feature.FeatureEnum.ExcellOnReport))
            {
                this.buttonNew.Visible = this.buttonRemove.Visible = this.buttonRename.Visible = false;
                this.comboBoxRocktype.Enabled = this.comboBoxSubType.Enabled = false;
                this.textBoxDensity.Enabled =
                    this.textBoxFillFactorBucket.Enabled = this.textBoxFillFactorBox.Enabled =
                    this.overBreakControl.Enabled = false;
                this.netFlexGridAffection.AllowEditing = false;
                this.textBoxMaxDrillLength.Enabled = false;
                buttonUseAsDefault.Visible = false;
            }
            formName = MineSim.RockProfileForm_MainCaption_Text;

            this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            this.panelControls.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
            RockPropertiesCaption = MineSim.RockProfileForm_RockPropertiesCaption_Text;

            // The editors stay hidden until a profile is selected, and labelInfotext shows in
            // their place.
            ShowPropertyControls(false);
            // The label text takes the model's density unit, which is the unit textBoxDensity
            // displays and edits.
            this.labelDensity.Text = String.Format(MineSim.RockProfileForm_Density_Text, ModelData.Settings.SmallDensityUnitString);
            // Type
            this.comboBoxRocktype.Items.Add(MineSim.General_OreWord_Text);
            // Ore is added first and Waste second, so they sit at combo indexes 0 and 1.
            this.comboBoxRocktype.Items.Add(MineSim.General_WasteWord_Text);

            // Affection
            ActivityTypeEnum[] activityArray = ((ActivityTypeEnum[])Enum.GetValues(typeof(ActivityTypeEnum))).Distinct().ToArray();
            int userDefinedActivities = 0;
            if (null != ModelDataHolder.UserDefinedActivities)
            {
                userDefinedActivities = ModelDataHolder.UserDefinedActivities.Count;
            }

            // Row 0 is the caption row. The enum's None and UserDefined get no row, and each
            // user-defined activity gets its own row. With 8 enum values and 3 user-defined
            // activities that is 1 + 6 + 3 = 10 rows.
            this.netFlexGridAffection.Rows.Count = activityArray.Length + userDefinedActivities - 1;
            // Sorting enum values orders them by underlying number. PrintRockProperties later
            // rewrites every row caption in its own order.
            Array.Sort(activityArray);
            int i;
            int j = 1;
            for (i = 0; i < activityArray.GetLength(0); i++)
            {
                // None and UserDefined have no row of their own. User-defined activities are
                // listed one by one after the loop.
                if ((activityArray[i] != ActivityTypeEnum.None) && (activityArray[i] != ActivityTypeEnum.User))
                {
                    netFlexGridAffection.Rows[j++].Caption = MainForm.rm.GetString(string.Format("Activity_{0}_Name", activityArray[i]));
                }
            }
            if (null != ModelDataHolder.UserDefinedActivities)
            {
                for (i = 0; i < ModelDataHolder.UserDefinedActivities.Count; i++)
                {
                    netFlexGridAffection.Rows[j++].Caption = ModelDataHolder.UserDefinedActivities[i].ActivityName;
                }
            }
            netFlexGridAffection.OnRowColChanged(0);

            this.labelMaxDrillLength.Text = String.Format(MineSim.Label_MaxDrillLength_Text, ModelData.Settings.SmallDistanceUnitString);
            this.toolTip.SetToolTip(this.textBoxMaxDrillLength, MineSim.Label_MaxDrillLength_Tooltip);
        }

        public override void LoadData(ModelDataHolder modelData)
        {
            GridFillInfo.DefaultDistribution = DistributionInfo.DistributionEnum.LogNormal;
 
            base.LoadData(modelData);

            if (null != ModelDataHolder.DefinedRockProperties)
            {
                // Works on a clone, so edits reach the model only when SaveData passes the list to
                // the callback.
                this.RockProfiles = (SyvoLia.Baseclasses.RockProfileList)SyvoLia.Baseclasses.Cloner.Clone(ModelDataHolder.DefinedRockProperties);
                this.FillRockProfileList(this.RockProfiles);
            }
            else
            {
                this.RockProfiles = null;

                this.listBoxRockProfiles.Items.Clear();
            }

            // Setting CurrentRockDirty to false doesn't touch dirty, so dirty is cleared
            // separately. A new load therefore starts with both flags clear.
            this.CurrentRockDirty = false;
            this.dirty = false;

            // Selecting a row raises SelectedIndexChanged, which shows that profile.
            if (this.listBoxRockProfiles.Items.Count > 0)
            {
                // Setting index 0 triggers the selection handler, which calls PrintRockProperties
                // for the first profile in sorted order.
                this.listBoxRockProfiles.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Commits the edits on screen before base verification. Any exception makes this return
        /// false and leaves Error empty.
        /// </summary>
        public override bool Verify(out string Error)
        {
            Error = "";

            try
            {
                if (this.CurrentRockDirty)
                {
                    // Writes the on-screen values into the profile at SelectedRockIndex. A row
                    // that won't convert, or a row with no matching entry, throws here.
                    this.SaveRockProfile();
                }
            }
            catch
            {
                return false;
            }

            // Reached only when nothing was pending or the save succeeded. The base check then
            // fills Error.
            return base.Verify(out Error);
        }

        public override void SaveData()
        {
            // The base save runs before the callback receives the lists.
            base.SaveData();

            // Hands the edited clones to the caller, which decides how to store them.
            this.SaveRockProfileCallback(this.RockProfiles, this.SubTypes);
        }

        private void ShowPropertyControls(bool show)
        {
            // Only the property editors are toggled. The sub-type label, combo and button keep the
            // hidden state the designer gave them.
            this.labelRockProfileNameCaption.Visible = show;
            this.labelRockProfileName.Visible = show;
            this.labelAffectionCaption.Visible = show;
            this.netFlexGridAffection.Visible = show;
            this.labelRocktype.Visible = show;
            this.comboBoxRocktype.Visible = show;
            this.labelFillfactorBucket.Visible = show;
            this.textBoxFillFactorBucket.Visible = show;
            this.labelDensity.Visible = show;
            this.textBoxDensity.Visible = show;
            this.overBreakControl.Visible = show;
            this.textBoxFillFactorBox.Visible = show;
            this.labelMaxDrillLength.Visible = show;
            this.textBoxMaxDrillLength.Visible = show;

            // The "no rock profile selected" text is shown exactly when the editors are hidden.
            this.labelInfotext.Visible = !show;
        }

        private void FillRockProfileList(RockProfileList list)
        {
            // The list box is sorted, so its item order can differ from RockProfiles. Every index
            // in this form refers to list box order.
            this.listBoxRockProfiles.Items.Clear();

            RockProfileInfo info = null;
            for (int i = 0; i < list.Count; i++)
            {
                // Each item is a RockProfileInfo around the profile. The rest of the form reaches
                // the profile through its Rock property.
                info = new RockProfileInfo(list[i]);
                this.listBoxRockProfiles.Items.Add(info);
            }
        }


        private void SaveRockProfile()
        {
            if (this.ShallSaveRockProfile)
            {
                // Writes to the profile at SelectedRockIndex, not the current list selection.
                // Callers invoke this before SelectedRockIndex moves to a new selection.
                RockProfile rock = ((RockProfileInfo)this.listBoxRockProfiles.Items[this.SelectedRockIndex]).Rock;

                // The combo index is cast straight to RockTypeEnum, so the item order set in Init
                // defines the stored type. A profile loaded as Dump is shown at index 1 and is
                // written back as (RockTypeEnum)1.
                rock.Rocktype = (RockTypeEnum)comboBoxRocktype.SelectedIndex;
                // Convert.ToInt32 rounds half to even, so 72.5 is stored as 72 and 73.5 as 74.
                rock.SetFillFactor(true, Convert.ToInt32(this.textBoxFillFactorBucket.Value));
                // The flag true means the bucket factor and false the box factor, the same mapping
                // PrintRockProperties uses to fill the two editors.
                rock.SetFillFactor(false, Convert.ToInt32(this.textBoxFillFactorBox.Value));
                // Density is stored in kg/m³ as an int and is never 0. For example, an input that
                // converts to 0.4 kg/m³ truncates to 0 and is stored as 1.
                int tempDensity = (int)this.ModelData.Settings.Convert2KiloPerCubicMeterFromDensity(Convert.ToDouble(this.textBoxDensity.Value));
                if (tempDensity == 0)
                    rock.Density = 1;
                else
                    rock.Density = tempDensity;
                string Error;
                // The overbreak distribution is only copied when its control saves successfully.
                // On failure the control stays dirty, and because CurrentRockDirty includes it,
                // the profile still counts as unsaved.
                if (this.overBreakControl.Dirty)
                {
                    // The form is marked dirty before the overbreak save is tried, so it stays
                    // dirty even when that save fails.
                    this.dirty = true;
                    if (this.overBreakControl.SaveData(out Error))
                    {
                        rock.OverBreak = this.overBreakControl.TheDistribution;
                        this.overBreakControl.Dirty = false;
                    }
                }
                // Stored as the combo index, which is -1 when no item is selected.
                rock.SubType = this.comboBoxSubType.SelectedIndex;

                AffectionInfo affection = null;
                // Each grid row maps to an Affection entry by reference through UserData, which
                // PrintRockProperties sets. If no entry matches, i reaches Count and the indexer
                // throws. A cell that won't convert to double also throws. Callers catch both and
                // keep the profile selected.
                for (int row = 1; row < netFlexGridAffection.Rows.Count; row++)
                {
                    affection = (AffectionInfo)netFlexGridAffection.Rows[row].UserData;

                    int i;
                    // The loop compares by reference and stops at the entry whose object is the
                    // one stored in the row's UserData.
                    for (i = 0; i < rock.Affection.Length && rock.Affection[i] != affection; i++) ;

                    // The grid shows 1 + stored value, so a factor of 1.25 is stored as 0.25 and a
                    // factor of 1.00 as 0.
                    rock.Affection[i].AffectionValue = Convert.ToDouble(netFlexGridAffection[row, "Affection"]) - 1.0;

                }

                // This clears only the backing flag. The property still reads true while the
                // overbreak control is dirty.
                this.CurrentRockDirty = false;
                this.dirty = true;
            }
        }

        private void PrintRockProperties(RockProfile rock)
        {
            // Loading values into the controls fires ControlValueChanged, which marks the form
            // dirty. The state captured here is restored at the end, so merely viewing a profile
            // never leaves the form dirty.
            bool dirtyState = this.dirty;

            // RockPropertiesCaption comes from Init, and {0} becomes the profile name.
            this.groupBoxProperties.Text = String.Format(RockPropertiesCaption, rock.Name);
            this.labelRockProfileName.Text = rock.Name;
            // Dump has no entry of its own and is shown as the second entry. Every other type is
            // used directly as the index, so it must fall within the two entries.
            if(rock.Rocktype==RockTypeEnum.Dump)
            {
                comboBoxRocktype.SelectedIndex = 1;
            }
            else
            {
                comboBoxRocktype.SelectedIndex = (int)rock.Rocktype;
            }
            
            // true gives the bucket factor, shown as a percentage through the control's custom
            // format.
            this.textBoxFillFactorBucket.Value = rock.GetFillFactor(true);
            this.textBoxFillFactorBox.Value = rock.GetFillFactor(false);
            // The stored density in kg/m³ is converted to the model's display unit.
            // SaveRockProfile converts it back and truncates it to int.
            this.textBoxDensity.Value = this.ModelData.Settings.Convert2DensityFromKiloPerCubicMeter(rock.Density);
            this.overBreakControl.LoadData(rock.OverBreak, this.ModelData, 1, "Overbreak", "0.0%");
            // The sub-type combo is filled by the designer with three items, and the stored index
            // selects one of them.
            this.comboBoxSubType.SelectedIndex = rock.SubType;

            //добавить новые активности в список физических активностей, если их там нет
            ActivityTypeEnum[] tempArray = ((ActivityTypeEnum[])Enum.GetValues(typeof(ActivityTypeEnum))).Distinct().ToArray();
            int userDefinedActivities = 0;
            if (null != ModelDataHolder.UserDefinedActivities)
            {
                userDefinedActivities = ModelDataHolder.UserDefinedActivities.Count;
            }
            // The enum length minus 2 leaves out None and UserDefined. Missing entries are only
            // searched for when the rock holds fewer entries than expected activities. Added
            // entries get value 0, which shows as factor 1.00.
            if (tempArray.Length + userDefinedActivities - 2 > rock.Affection.Length)
            {
                int i;
                int j;
                for (j = 0; j < tempArray.Length; j++)
                {
                    if ((tempArray[j] != ActivityTypeEnum.None) && (tempArray[j] != ActivityTypeEnum.User))
                    {
                        // When no entry has this activity type, i ends equal to Affection.Length,
                        // which the next check treats as missing.
                        for (i = 0; i < rock.Affection.Length && rock.Affection[i].ActivityType != tempArray[j]; i++) ;

                        if (i >= rock.Affection.Length)
                        {
                            rock.AddAffection(tempArray[j], Guid.Empty);
                            this.CurrentRockDirty = true;
                        }
                    }
                }
                // The loop condition rechecks UserDefinedActivities for null, so a model without
                // user activities skips this pass.
                for (j = 0; null != ModelDataHolder.UserDefinedActivities && j < ModelDataHolder.UserDefinedActivities.Count; j++)
                {
                    // User-defined activities share one ActivityType, so they are matched by
                    // ActivityTypeID as well.
                    for (i = 0; i < rock.Affection.Length && (rock.Affection[i].ActivityType != ModelDataHolder.UserDefinedActivities[j].Type || rock.Affection[i].ActivityTypeID != ModelDataHolder.UserDefinedActivities[j].ActivityTypeID); i++) ;

                    if (i >= rock.Affection.Length)
                    {
                        rock.AddAffection(ModelDataHolder.UserDefinedActivities[j].Type, ModelDataHolder.UserDefinedActivities[j].ActivityTypeID);
                        this.CurrentRockDirty = true;
                    }
                }
            }
            // Built-in activities sort by enum name and user-defined ones by ActivityName. The
            // grid rows below follow this order, not the order Init used.
            Array.Sort(rock.Affection, new Comparison<AffectionInfo>(AffectionComparerForNames));
            // The comparer returns 0 when a user-defined activity can't be resolved, so the first
            // sort can't be relied on. Unresolvable entries are removed and the list is sorted
            // again.
            if (AffectionSortError)
            {
                AffectionSortError = false;
                Cleanup(rock);
                Array.Sort(rock.Affection, new Comparison<AffectionInfo>(AffectionComparerForNames));
            }
            // Affection index i is shown in grid row i + 1, because row 0 is the caption row.
            for (int i = 0; i < rock.Affection.Length; i++)
            {
                if (rock.Affection[i].ActivityType == ActivityTypeEnum.User)
                {
                    // A User entry takes its caption from the matching user-defined activity's
                    // name, so the name a user sees follows that activity.
                    this.netFlexGridAffection.Rows[i + 1].Caption = ModelDataHolder.UserDefinedActivities.FindActivity(rock.Affection[i].ActivityType, rock.Affection[i].ActivityTypeID).ActivityName;
                }
                else
                {
                    this.netFlexGridAffection.Rows[i + 1].Caption = MainForm.rm.GetString(string.Format("Activity_{0}_Name", rock.Affection[i].ActivityType));
                }
                this.netFlexGridAffection.Rows[i + 1].UserData = rock.Affection[i];
                this.netFlexGridAffection[i + 1, "Affection"] = 1.0 + rock.Affection[i].AffectionValue;
            }

            // A MaxDrillLength of 0 means unlimited.
            if (rock.MaxDrillLength == 0)
            {
                // Shows the unlimited word. textBoxMaxDrillLength_Leave can't parse it and stores
                // 0 again.
                this.textBoxMaxDrillLength.Text = MineSim.General_UnlimitedWord_Text;
            }
            else
            {
                // Converted from meters to the small distance unit. ToString uses the current
                // culture, the same culture Double.TryParse uses when the text is read back.
                this.textBoxMaxDrillLength.Text = this.ModelData.Settings.Convert2SmallDistanceFromMeters(rock.MaxDrillLength).ToString();
            }

            // Viewing leaves the profile clean. Form dirtiness is restored from dirtyState just
            // below.
            this.CurrentRockDirty = false;
            if (!dirtyState)
            {
                this.dirty = false;
            }
        }

        /// <summary>
        /// Removes entries with a non-empty ActivityTypeID that no longer match a user-defined
        /// activity. The i-- makes the loop check the element that moved into the freed slot.
        /// </summary>
        private void Cleanup(RockProfile rock)
        {
            Activity activity = null;
            for (int i = 0; i < rock.Affection.Length; i++)
            {
                if (rock.Affection[i].ActivityTypeID != Guid.Empty)
                {
                    activity = ModelDataHolder.UserDefinedActivities.FindActivity(rock.Affection[i].ActivityType, rock.Affection[i].ActivityTypeID);
                    if (null == activity)
                    {
                        // Both arguments read element i, because the post-decrement takes effect
                        // only after the second read. The loop's i++ then brings i back to the
                        // same index, which now holds the next element.
                        rock.RemoveAffection(rock.Affection[i].ActivityType, rock.Affection[i--].ActivityTypeID);
                    }
                }
            }
        }

        /// <summary>
        /// This flag is static, so it is shared by every instance. It is reset before Cleanup runs.
        /// </summary>
        private static bool AffectionSortError = false;
        /// <summary>
        /// Sort order is by name. User entries use their activity's ActivityName and built-in
        /// entries use the enum member name, compared with String.Compare. User and built-in
        /// entries therefore mix alphabetically instead of forming two groups.
        /// </summary>
        private static int AffectionComparerForNames(AffectionInfo ai1, AffectionInfo ai2)
        {
            try
            {
                string name1;
                if (ai1.ActivityType == ActivityTypeEnum.User)
                {
                    name1 = ModelDataHolder.UserDefinedActivities.FindActivity(ai1.ActivityType, ai1.ActivityTypeID).ActivityName;
                }
                else
                {
                    name1 = Enum.GetName(typeof(ActivityTypeEnum), ai1.ActivityType);
                }
                string name2;
                if (ai2.ActivityType == ActivityTypeEnum.User)
                {
                    name2 = ModelDataHolder.UserDefinedActivities.FindActivity(ai2.ActivityType, ai2.ActivityTypeID).ActivityName;
                }
                else
                {
                    name2 = Enum.GetName(typeof(ActivityTypeEnum), ai2.ActivityType);
                }
                return String.Compare(name1, name2);
            }
            catch
            {
                // Records that an activity could not be resolved. PrintRockProperties reads this
                // static flag right after the sort.
                AffectionSortError = true;
            }
            // Treating the failed pair as equal lets the sort finish.
            return 0;
        }

        #region Properties

        /// <summary>
        /// Overbreak edits don't pass through ControlValueChanged, so the control's own flag is
        /// included here.
        /// </summary>
        public override bool Dirty
        {
            get
            {
                // Base dirtiness comes from ControlValueChanged and explicit sets. The overbreak
                // control tracks its own edits.
                return base.Dirty || this.overBreakControl.Dirty;
            }
            set
            {
                // Only the base flag is set. A dirty overbreak control still makes the getter
                // return true after Dirty is set to false.
                base.Dirty = value;
            }
        }

        /// <summary>
        /// Setting this to true also marks the form dirty, but setting it to false leaves the
        /// form's dirty flag alone. It also reads true while the overbreak control is dirty.
        /// </summary>
        private bool CurrentRockDirty
        {
            get
            {
                return this.currentRockDirty || this.overBreakControl.Dirty;
            }
            set
            {
                if (value)
                {
                    this.dirty = true;
                }
                this.currentRockDirty = value;
            }
        }

        #endregion

        #region Control Event Handlers

        /// <summary>
        /// The edits on screen belong to SelectedRockIndex. They must be saved before that index is
        /// moved to the new selection at the end of this handler.
        /// </summary>
        private void listBoxRockProfiles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A negative SelectedIndex, for example after the last profile is removed, hides the
            // editors and disables Use as default.
            bool show = (this.listBoxRockProfiles.SelectedIndex >= 0);
            this.buttonUseAsDefault.Enabled = show;
            ShowPropertyControls(show);
            if (this.listBoxRockProfiles.SelectedIndex >= 0)
            {
                // When the list is put back at 959 or 978, SelectedIndex equals SelectedRockIndex
                // again. This check then skips saving and printing, and only the buttons are
                // updated.
                if (this.listBoxRockProfiles.SelectedIndex != this.SelectedRockIndex)
                {
                    try
                    {
                        if (this.CurrentRockDirty)
                        {
                            this.SaveRockProfile();
                        }
                    }
                    catch
                    {
                        // If saving fails, the selection goes back to the profile whose values
                        // didn't save, and SelectedRockIndex keeps pointing at it. Saving is
                        // switched off while the index is reset.
                        this.ShallSaveRockProfile = false;

                        listBoxRockProfiles.SelectedIndex = this.SelectedRockIndex;

                        this.ShallSaveRockProfile = true;

                        return; //сначала нужно ввести корректные данные в ячейках эффекция
                    }

                    // Read after the save, so the profile that is printed is the one the user
                    // selected.
                    RockProfile rockToPrint = ((RockProfileInfo)this.listBoxRockProfiles.Items[this.listBoxRockProfiles.SelectedIndex]).Rock;

                    // If the overbreak control is still dirty after saving, the newly selected
                    // profile is not printed and the selection goes back to the unsaved profile.
                    if (!this.CurrentRockDirty)
                    {
                        this.PrintRockProperties(rockToPrint);
                    }
                    else
                    {
                        this.ShallSaveRockProfile = false;

                        listBoxRockProfiles.SelectedIndex = this.SelectedRockIndex;

                        this.ShallSaveRockProfile = true;

                        return;
                    }
                }
            }

            // Updated only when the switch succeeded or nothing is selected, where it becomes -1.
            this.SelectedRockIndex = this.listBoxRockProfiles.SelectedIndex;

            // Rename and Remove need a selected profile, so they follow the same flag as the
            // editors.
            buttonRemove.Enabled = buttonRename.Enabled = show;
        }

        #region Creation, deletion and renaming event handlers

        private void buttonNew_Click(object sender, System.EventArgs e)
        {
            // The new profile is built with the current user-defined activities, and its default
            // name prefills the dialog.
            RockProfile newProfile = new RockProfile(Guid.Empty, ModelDataHolder.UserDefinedActivities);
            bool nameAccepted = true;
            DialogResult dr = DialogResult.Cancel;
            InputForm inputform = new InputForm(newProfile.Name, "Enter a new name for the rock profile.", "Rock profile name", InputForm.InputModeEnum.Normal);
            // The dialog is shown again after each invalid name. The loop ends on OK with a name
            // CheckString accepts, or on any other result, which leaves dr not OK.
            do
            {
                nameAccepted = true;
                dr = inputform.ShowDialog(this);
                if (dr == DialogResult.OK)
                {
                    if (!CHelper.Instance.CheckString(inputform.Answer))
                    {
                        MessageBox.Show(string.Format("The name {0} isn't a valid rock property name!", inputform.Answer), "Name error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        nameAccepted = false;
                    }

                }
            } while (nameAccepted == false);
            if (dr == DialogResult.OK)
            {
                // Captured before Add, because adding to the sorted list can shift the selection.
                int oldIndex = this.listBoxRockProfiles.SelectedIndex;
                newProfile.Name = inputform.Answer;
                if (null == this.RockProfiles)
                {
                    this.RockProfiles = new RockProfileList();
                }
                this.RockProfiles.Add(newProfile);
                SyvoLia.Baseclasses.RockProfileInfo newinfo = new SyvoLia.Baseclasses.RockProfileInfo(newProfile);
                // Pending edits of the previous profile are saved first: under Mono, adding to the
                // sorted list raises SelectedIndexChanged with -1, which drops the previous index.
                if (this.CurrentRockDirty)
                {
                    this.SaveRockProfile();
                }
                this.listBoxRockProfiles.Items.Add(newinfo);
                // The list is sorted, so the new profile's position is looked up: Mono's Add gives
                // back the first item that Equals it (any profile of the same rock type and subtype).
                int newIndex = this.listBoxRockProfiles.Items.Cast<object>().TakeWhile(item => item != newinfo).Count();
                // If that equals the old selection, setting SelectedIndex may raise no change, so
                // the profile is printed directly.
                if (oldIndex != newIndex)
                {
                    this.listBoxRockProfiles.SelectedIndex = newIndex;
                }
                else
                {
                    this.listBoxRockProfiles.SelectedIndex = newIndex;
                    this.PrintRockProperties(newProfile);
                }
                // Adding a profile changes the list even when nothing else was edited.
                this.dirty = true;
            }
        }

        private void buttonRename_Click(object sender, System.EventArgs e)
        {
            // Rename is enabled only while a profile is selected, so SelectedIndex is a valid
            // index here.
            SyvoLia.Baseclasses.RockProfileInfo info = (SyvoLia.Baseclasses.RockProfileInfo)this.listBoxRockProfiles.Items[this.listBoxRockProfiles.SelectedIndex];
            // PrintRockProperties reloads every control from the profile, so pending edits are
            // saved first.
            if (this.CurrentRockDirty)
            {
                this.SaveRockProfile();
            }
            InputForm input = new InputForm(info.Name, "Enter a new name for the rock profile.", "Rock profile name", InputForm.InputModeEnum.Normal);
            if (input.ShowDialog(this) == DialogResult.OK)
            {
                if (!CHelper.Instance.CheckString(input.Answer))
                {
                    MessageBox.Show(string.Format("The name {0} isn't a valid rock profile name!", input.Answer), "Name error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    info.Name = input.Answer;
                    // Repaints the owner-drawn items so the list shows the new name.
                    this.listBoxRockProfiles.Refresh();
                    // Reprints so the group box caption and name label show the new name.
                    this.PrintRockProperties(info.Rock);
                    this.dirty = true;
                }
            }
        }

        private void buttonRemove_Click(object sender, System.EventArgs e)
        {
            int oldIndex = this.listBoxRockProfiles.SelectedIndex;
            SyvoLia.Baseclasses.RockProfileInfo info = (SyvoLia.Baseclasses.RockProfileInfo)this.listBoxRockProfiles.Items[this.listBoxRockProfiles.SelectedIndex];
            string Error = string.Format("Do you want to remove the rock profile {0}?\nThis will affect all simulation which uses this rock profile!", info.Name);
            if (MessageBox.Show(Error, "Remove rock property", MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
            {
                // The profile is removed from the cloned list. The model changes only through
                // SaveData's callback.
                this.RockProfiles.Remove(info.Rock);
                // Both flags are cleared so that a selection change caused by the removal can't
                // save the removed profile's values into the profile at SelectedRockIndex.
                this.CurrentRockDirty = false;
                // CurrentRockDirty also reads the overbreak control's flag, so that flag is
                // cleared too.
                this.overBreakControl.Dirty = false;
                this.listBoxRockProfiles.Items.RemoveAt(this.listBoxRockProfiles.SelectedIndex);
                // The selection stays at the same position, or moves up one when the last item was
                // removed. Removing index 2 of 3 selects index 1. Removing the only profile sets
                // -1, which hides the property controls.
                if (this.listBoxRockProfiles.Items.Count > oldIndex)
                {
                    this.listBoxRockProfiles.SelectedIndex = oldIndex;
                }
                else
                {
                    this.listBoxRockProfiles.SelectedIndex = oldIndex - 1;
                }
                this.dirty = true;
            }
        }

        #endregion

        #region Draw event handlers Animation

        private void listBoxFaceProfiles_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            Font fontBold = new Font(e.Font.FontFamily, e.Font.SizeInPoints, e.Font.Style | FontStyle.Bold);
            // The background and focus rectangle are drawn before the text, so the text sits on
            // top of the selection highlight.
            e.DrawBackground();
            e.DrawFocusRectangle();
            SyvoLia.Baseclasses.RockProfileInfo info;
            Rectangle bounds = e.Bounds;
            // Created for each item with the item's foreground color, and released in finally.
            SolidBrush myBrush = new SolidBrush(e.ForeColor);
            try
            {
                info = (SyvoLia.Baseclasses.RockProfileInfo)this.listBoxRockProfiles.Items[e.Index];
                // If RockProfiles is null, this throws and the item is drawn from ToString in the
                // regular font. The default profile is drawn in bold.
                if (info.Rock.GUID.Equals(RockProfiles.UseAsDefaultGUID))
                {
                    e.Graphics.DrawString(info.Name, fontBold, myBrush, bounds.Left, bounds.Top);
                }
                else
                {
                    e.Graphics.DrawString(info.Name, e.Font, myBrush, bounds.Left, bounds.Top);
                }
            }
            catch
            {
                // e.Index is -1 when the list has no items.
                if (e.Index != -1)
                {
                    e.Graphics.DrawString(this.listBoxRockProfiles.Items[e.Index].ToString(), e.Font, myBrush, bounds.Left, bounds.Top);
                }
                else
                {
                    e.Graphics.DrawString(this.Text, e.Font, myBrush, bounds.Left, bounds.Top);
                }
            }
            finally
            {
                myBrush.Dispose();
            }
        }

        #endregion

        private void buttonSubTypes_Click(object sender, System.EventArgs e)
        {
            // The dialog starts from the current sub-type list, which may be null when the
            // constructor received none.
            RockSubTypeForm form = new RockSubTypeForm(this.SubTypes);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // The list is replaced only when the dialog reports changes, so a dialog closed
                // with OK but no edits leaves dirty alone.
                if (form.Dirty)
                {
                    this.SubTypes = form.ModifiedList;

                    this.dirty = true;
                }
            }
        }

        private void netFlexGridAffection_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            double affectionValue = 0;
            // The cell holds the factor, which is 1 plus the stored value. A factor of 0 stores
            // -1.0, which is -100%, so any factor below 0 is below that limit.
            affectionValue = Convert.ToDouble(netFlexGridAffection[e.Row, e.Col]);

            if (affectionValue < 0.0)
            {
                MessageBox.Show("Affection value must be -100% or above!");
                e.Cancel = true;
                // Returning here skips the write-back and leaves CurrentRockDirty unchanged.
                return;
            }

            // The cell is set to the converted double, so later reads in SaveRockProfile convert a
            // double.
            netFlexGridAffection[e.Row, e.Col] = affectionValue;            

            // Leaving the profile, or Verify, writes the grid back through SaveRockProfile.
            this.CurrentRockDirty = true;
        }

        private void netFlexGridAffection_Resize(object sender, System.EventArgs e)
        {
            // Makes the same call on the grid as the end of Init, each time the grid is resized.
            this.netFlexGridAffection.OnRowColChanged(0);
        }
        #endregion

        protected override void ControlValueChanged()
        {
            // Every editor wired to ControlValueChanged comes here. The property setter also marks
            // the form dirty.
            this.CurrentRockDirty = true;
        }

        private void buttonUseAsDefault_Click(object sender, System.EventArgs e)
        {
            RockProfileInfo info = null;
            // The button is enabled only while a profile is selected, so the index is valid.
            info = (RockProfileInfo)this.listBoxRockProfiles.Items[this.listBoxRockProfiles.SelectedIndex];

            // The form is only marked dirty when the default actually changes. Invalidate redraws
            // the bold entry.
            if (!this.RockProfiles.UseAsDefaultGUID.Equals(info.Rock.GUID))
            {
                this.dirty = true;
            }

            // The default is stored on the list as a GUID, and listBoxFaceProfiles_DrawItem draws
            // that profile in bold.
            RockProfiles.UseAsDefaultGUID = info.Rock.GUID;
            listBoxRockProfiles.Invalidate();
        }

        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            // Adapts the designer's event signature to the override above.
            ControlValueChanged();
        }

        private void textBoxMaxDrillLength_TextChanged(object sender, EventArgs e)
        {
            // The value itself is written on Leave. This only marks the profile dirty.
            ControlValueChanged(sender, e);
        }

        /// <summary>
        /// The value is written straight to the rock, not through SaveRockProfile. Any text that
        /// doesn't parse, including the unlimited word, stores 0, which means unlimited. Parsing
        /// uses the current culture, and the value is converted from the small distance unit to
        /// meters.
        /// </summary>
        private void textBoxMaxDrillLength_Leave(object sender, EventArgs e)
        {
            double val = 0;
            // Uses SelectedRockIndex, the profile whose values are on screen, rather than the
            // list's current selection.
            RockProfile rock = ((RockProfileInfo)this.listBoxRockProfiles.Items[this.SelectedRockIndex]).Rock;
            if (Double.TryParse(this.textBoxMaxDrillLength.Text, out val))
            {
                // A value typed in the small distance unit is stored in meters. A typed 0 also
                // parses and stores 0.
                rock.MaxDrillLength = this.ModelData.Settings.Convert2MetersFromSmallDistance(val);
            }
            else
            {
                rock.MaxDrillLength = 0;
                // Setting the text fires TextChanged, which marks the profile dirty.
                this.textBoxMaxDrillLength.Text = MineSim.General_UnlimitedWord_Text;
            }
        }
    }
}
