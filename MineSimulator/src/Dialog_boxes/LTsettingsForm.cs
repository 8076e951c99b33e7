/*
 * Edits a loading-and-transport record for one location. The constructor fills the combo boxes
 * according to the transport method and the owner's type, then LoadData selects the entries that
 * match the stored values and clears Dirty. Every control's change handler sets Dirty again, and
 * the OK click calls SaveData only when Dirty is set, writing straight into the same
 * LoadingTransportInfo object the caller passed. Truck fields are read and written only for truck
 * transport. The destination area search is loaded and saved only in Advanced display mode, and it
 * is hidden in Simple mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Input;
using C1.Win.C1SuperTooltip;
using DriveDevelopment;
using SimDataStorage;
using SyvoLia.Baseclasses;

namespace MineSimulator.Dialog_boxes
{
    /// <summary>
    /// Summary description for LTsettingsForm.
    /// </summary>
    public class LTsettingsForm : Form
    {
        /// <summary>
        /// The record being edited; SaveData writes into this object rather than a copy, so changes
        /// reach the caller directly.
        /// </summary>
        SyvoLia.Baseclasses.LoadingTransportInfo LTInfo = null;
        SyvoLia.Baseclasses.ModelDataHolder ModelData = null;
        /// <summary>
        /// Starts true, but LoadData sets it false at the end of the constructor; after that the
        /// change handlers set it, and buttonOK_Click reads it to decide whether to save.
        /// </summary>
        public bool Dirty = true;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label labelMaximumLocationsToCheck;
        private C1NumericEdit textBoxMaximumToCheck;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelTruckLoadingLocation;
        private ComboBox comboBoxTruckLoadingLocation;
        private C1SuperTooltip c1SuperTooltip1;
        private GroupBox groupBoxTruckHaulageSettings;
        private ComboBox comboBoxLoaderToTruckWorkMode;
        private Label labelLoaderToTruckWorkMode;
        private C1NumericEdit textBoxMaximumTrucks;
        private Label labelMaximumTrucks;
        private ComboBox comboBoxDestinationAreaSetting;
        private TextBox textBoxMineAreas;
        private CheckBox checkBoxUseDestinationTruckSetting;
        private Panel panelDestinationArea;
        private CheckBox checkBoxUseDefaultMaximumTrucks;

        /// <summary>
        /// Object used to wark with mine areas for next destination search
        /// </summary>
        public class DestinationMineAreaForLoadingInfo
        {
            /// <summary>
            /// Type of search - can be same mine area as loader, any or specified in the list
            /// </summary>
            public DestinationAreaLoadingSearchOptionEnum DestinationMineAreaSearchOption;

            /// <summary>
            /// Wraps one search option so it can be a combo box item; LoadData and SaveData read
            /// the option back from the selected item.
            /// </summary>
            public DestinationMineAreaForLoadingInfo(DestinationAreaLoadingSearchOptionEnum searchType)
            {
                DestinationMineAreaSearchOption = searchType;
            }

            /// <summary>
            /// The combo box shows each item through ToString, so this text is what the user sees
            /// for each option.
            /// </summary>
            public override string ToString()
            {
                switch (DestinationMineAreaSearchOption)
                {
                    case DestinationAreaLoadingSearchOptionEnum.Any:
                        return "Destination can be in any mine area";

                    case DestinationAreaLoadingSearchOptionEnum.SameAsLocation:
                        return @"Destination can be in the same mine area as this location";

                    case DestinationAreaLoadingSearchOptionEnum.SpecificAreas:
                        return @"Destination can be in any of the specified mine areas";
                }

                // Options not listed here get no description text.
                return null;
            }
        }

        /// <summary>
        /// ltInfo is edited in place when OK is pressed with changes. The caller keeps the same
        /// object.
        /// </summary>
        public LTsettingsForm(SyvoLia.Baseclasses.ModelDataHolder modelData, LocationData owner, SyvoLia.Baseclasses.LoadingTransportInfo ltInfo)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Both fields are set before Init, because Init reads LTInfo.TransportMethod and
            // ModelData.Layout.
            LTInfo = ltInfo;
            ModelData = modelData;

            // Init must run before LoadData, because LoadData picks selections by searching the
            // items that Init added to each combo box.
            Init(owner);

            this.LoadData(ltInfo);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LTsettingsForm));
            this.labelMaximumLocationsToCheck = new System.Windows.Forms.Label();
            this.textBoxMaximumToCheck = new C1.Win.C1Input.C1NumericEdit();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelTruckLoadingLocation = new System.Windows.Forms.Label();
            this.comboBoxTruckLoadingLocation = new System.Windows.Forms.ComboBox();
            this.c1SuperTooltip1 = new C1.Win.C1SuperTooltip.C1SuperTooltip(this.components);
            this.groupBoxTruckHaulageSettings = new System.Windows.Forms.GroupBox();
            this.textBoxMaximumTrucks = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxUseDefaultMaximumTrucks = new System.Windows.Forms.CheckBox();
            this.comboBoxLoaderToTruckWorkMode = new System.Windows.Forms.ComboBox();
            this.labelMaximumTrucks = new System.Windows.Forms.Label();
            this.labelLoaderToTruckWorkMode = new System.Windows.Forms.Label();
            this.comboBoxDestinationAreaSetting = new System.Windows.Forms.ComboBox();
            this.textBoxMineAreas = new System.Windows.Forms.TextBox();
            this.checkBoxUseDestinationTruckSetting = new System.Windows.Forms.CheckBox();
            this.panelDestinationArea = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaximumToCheck)).BeginInit();
            this.groupBoxTruckHaulageSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaximumTrucks)).BeginInit();
            this.panelDestinationArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelMaximumLocationsToCheck
            // 
            this.labelMaximumLocationsToCheck.AutoSize = true;
            this.labelMaximumLocationsToCheck.Location = new System.Drawing.Point(12, 39);
            this.labelMaximumLocationsToCheck.Name = "labelMaximumLocationsToCheck";
            this.labelMaximumLocationsToCheck.Size = new System.Drawing.Size(189, 13);
            this.labelMaximumLocationsToCheck.TabIndex = 1;
            this.labelMaximumLocationsToCheck.Text = "Maximum destinations to check (0=all):";
            // 
            // textBoxMaximumToCheck
            // 
            this.textBoxMaximumToCheck.DataType = typeof(byte);
            this.textBoxMaximumToCheck.ImagePadding = new System.Windows.Forms.Padding(0);
            this.textBoxMaximumToCheck.Location = new System.Drawing.Point(225, 34);
            this.textBoxMaximumToCheck.Name = "textBoxMaximumToCheck";
            this.textBoxMaximumToCheck.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0L, 255L, true, true)});
            this.textBoxMaximumToCheck.Size = new System.Drawing.Size(73, 18);
            this.textBoxMaximumToCheck.TabIndex = 2;
            this.textBoxMaximumToCheck.Tag = null;
            this.textBoxMaximumToCheck.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Up;
            this.textBoxMaximumToCheck.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(124, 230);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(223, 230);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // labelTruckLoadingLocation
            // 
            this.labelTruckLoadingLocation.AutoSize = true;
            this.labelTruckLoadingLocation.Location = new System.Drawing.Point(10, 22);
            this.labelTruckLoadingLocation.Name = "labelTruckLoadingLocation";
            this.labelTruckLoadingLocation.Size = new System.Drawing.Size(115, 13);
            this.labelTruckLoadingLocation.TabIndex = 4;
            this.labelTruckLoadingLocation.Text = "Truck loading location:";
            // 
            // comboBoxTruckLoadingLocation
            // 
            this.comboBoxTruckLoadingLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxTruckLoadingLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTruckLoadingLocation.FormattingEnabled = true;
            this.comboBoxTruckLoadingLocation.Location = new System.Drawing.Point(145, 19);
            this.comboBoxTruckLoadingLocation.Name = "comboBoxTruckLoadingLocation";
            this.comboBoxTruckLoadingLocation.Size = new System.Drawing.Size(252, 21);
            this.comboBoxTruckLoadingLocation.TabIndex = 5;
            this.comboBoxTruckLoadingLocation.SelectedIndexChanged += new System.EventHandler(this.comboBoxTruckLoadingLocation_SelectedIndexChanged);
            // 
            // c1SuperTooltip1
            // 
            this.c1SuperTooltip1.Font = new System.Drawing.Font("Tahoma", 8F);
            // 
            // groupBoxTruckHaulageSettings
            // 
            this.groupBoxTruckHaulageSettings.Controls.Add(this.textBoxMaximumTrucks);
            this.groupBoxTruckHaulageSettings.Controls.Add(this.checkBoxUseDefaultMaximumTrucks);
            this.groupBoxTruckHaulageSettings.Controls.Add(this.comboBoxLoaderToTruckWorkMode);
            this.groupBoxTruckHaulageSettings.Controls.Add(this.labelMaximumTrucks);
            this.groupBoxTruckHaulageSettings.Controls.Add(this.labelLoaderToTruckWorkMode);
            this.groupBoxTruckHaulageSettings.Controls.Add(this.comboBoxTruckLoadingLocation);
            this.groupBoxTruckHaulageSettings.Controls.Add(this.labelTruckLoadingLocation);
            this.groupBoxTruckHaulageSettings.Location = new System.Drawing.Point(12, 89);
            this.groupBoxTruckHaulageSettings.Name = "groupBoxTruckHaulageSettings";
            this.groupBoxTruckHaulageSettings.Size = new System.Drawing.Size(403, 135);
            this.groupBoxTruckHaulageSettings.TabIndex = 6;
            this.groupBoxTruckHaulageSettings.TabStop = false;
            this.groupBoxTruckHaulageSettings.Text = "Truck haul properties";
            // 
            // textBoxMaximumTrucks
            // 
            this.textBoxMaximumTrucks.DataType = typeof(byte);
            this.textBoxMaximumTrucks.ImagePadding = new System.Windows.Forms.Padding(0);
            this.textBoxMaximumTrucks.Location = new System.Drawing.Point(319, 98);
            this.textBoxMaximumTrucks.Name = "textBoxMaximumTrucks";
            this.textBoxMaximumTrucks.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0L, 255L, true, true)});
            this.textBoxMaximumTrucks.Size = new System.Drawing.Size(73, 18);
            this.textBoxMaximumTrucks.TabIndex = 8;
            this.textBoxMaximumTrucks.Tag = null;
            this.textBoxMaximumTrucks.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Up;
            this.textBoxMaximumTrucks.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxUseDefaultMaximumTrucks
            // 
            this.checkBoxUseDefaultMaximumTrucks.AutoSize = true;
            this.checkBoxUseDefaultMaximumTrucks.Location = new System.Drawing.Point(3, 81);
            this.checkBoxUseDefaultMaximumTrucks.Name = "checkBoxUseDefaultMaximumTrucks";
            this.checkBoxUseDefaultMaximumTrucks.Size = new System.Drawing.Size(198, 17);
            this.checkBoxUseDefaultMaximumTrucks.TabIndex = 11;
            this.checkBoxUseDefaultMaximumTrucks.Text = "Use default Maximum allowed trucks";
            this.checkBoxUseDefaultMaximumTrucks.UseVisualStyleBackColor = true;
            this.checkBoxUseDefaultMaximumTrucks.CheckedChanged += new System.EventHandler(this.checkBoxUseDefaultMaximumTrucks_CheckedChanged);
            // 
            // comboBoxLoaderToTruckWorkMode
            // 
            this.comboBoxLoaderToTruckWorkMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxLoaderToTruckWorkMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLoaderToTruckWorkMode.FormattingEnabled = true;
            this.comboBoxLoaderToTruckWorkMode.Location = new System.Drawing.Point(145, 46);
            this.comboBoxLoaderToTruckWorkMode.Name = "comboBoxLoaderToTruckWorkMode";
            this.comboBoxLoaderToTruckWorkMode.Size = new System.Drawing.Size(252, 21);
            this.comboBoxLoaderToTruckWorkMode.TabIndex = 7;
            this.comboBoxLoaderToTruckWorkMode.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelMaximumTrucks
            // 
            this.labelMaximumTrucks.AutoSize = true;
            this.labelMaximumTrucks.Location = new System.Drawing.Point(10, 101);
            this.labelMaximumTrucks.Name = "labelMaximumTrucks";
            this.labelMaximumTrucks.Size = new System.Drawing.Size(245, 13);
            this.labelMaximumTrucks.TabIndex = 7;
            this.labelMaximumTrucks.Text = "Maximum allowed number of trucks (0=use default)";
            // 
            // labelLoaderToTruckWorkMode
            // 
            this.labelLoaderToTruckWorkMode.AutoSize = true;
            this.labelLoaderToTruckWorkMode.Location = new System.Drawing.Point(10, 49);
            this.labelLoaderToTruckWorkMode.Name = "labelLoaderToTruckWorkMode";
            this.labelLoaderToTruckWorkMode.Size = new System.Drawing.Size(134, 13);
            this.labelLoaderToTruckWorkMode.TabIndex = 6;
            this.labelLoaderToTruckWorkMode.Text = "Loader to truck work mode";
            // 
            // comboBoxDestinationAreaSetting
            // 
            this.comboBoxDestinationAreaSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxDestinationAreaSetting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDestinationAreaSetting.FormattingEnabled = true;
            this.comboBoxDestinationAreaSetting.Location = new System.Drawing.Point(3, 3);
            this.comboBoxDestinationAreaSetting.Name = "comboBoxDestinationAreaSetting";
            this.comboBoxDestinationAreaSetting.Size = new System.Drawing.Size(307, 21);
            this.comboBoxDestinationAreaSetting.TabIndex = 9;
            this.comboBoxDestinationAreaSetting.SelectedIndexChanged += new System.EventHandler(this.comboBoxDestinationAreaSetting_SelectedIndexChanged);
            // 
            // textBoxMineAreas
            // 
            this.textBoxMineAreas.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMineAreas.Location = new System.Drawing.Point(318, 3);
            this.textBoxMineAreas.Name = "textBoxMineAreas";
            this.textBoxMineAreas.Size = new System.Drawing.Size(93, 20);
            this.textBoxMineAreas.TabIndex = 10;
            this.textBoxMineAreas.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxUseDestinationTruckSetting
            // 
            this.checkBoxUseDestinationTruckSetting.AutoSize = true;
            this.checkBoxUseDestinationTruckSetting.Location = new System.Drawing.Point(15, 66);
            this.checkBoxUseDestinationTruckSetting.Name = "checkBoxUseDestinationTruckSetting";
            this.checkBoxUseDestinationTruckSetting.Size = new System.Drawing.Size(226, 17);
            this.checkBoxUseDestinationTruckSetting.TabIndex = 11;
            this.checkBoxUseDestinationTruckSetting.Text = "Use destination truck haul properties, if set";
            this.checkBoxUseDestinationTruckSetting.UseVisualStyleBackColor = true;
            this.checkBoxUseDestinationTruckSetting.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panelDestinationArea
            // 
            this.panelDestinationArea.Controls.Add(this.comboBoxDestinationAreaSetting);
            this.panelDestinationArea.Controls.Add(this.textBoxMineAreas);
            this.panelDestinationArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDestinationArea.Location = new System.Drawing.Point(0, 0);
            this.panelDestinationArea.Name = "panelDestinationArea";
            this.panelDestinationArea.Size = new System.Drawing.Size(416, 24);
            this.panelDestinationArea.TabIndex = 12;
            // 
            // LTsettingsForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(416, 265);
            this.Controls.Add(this.panelDestinationArea);
            this.Controls.Add(this.checkBoxUseDestinationTruckSetting);
            this.Controls.Add(this.groupBoxTruckHaulageSettings);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxMaximumToCheck);
            this.Controls.Add(this.labelMaximumLocationsToCheck);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LTsettingsForm";
            this.Text = "Destination properties";
            this.Load += new System.EventHandler(this.LTsettingsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaximumToCheck)).EndInit();
            this.groupBoxTruckHaulageSettings.ResumeLayout(false);
            this.groupBoxTruckHaulageSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaximumTrucks)).EndInit();
            this.panelDestinationArea.ResumeLayout(false);
            this.panelDestinationArea.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Create dropdown list sources
        /// </summary>
        /// <param name="ownerLoc">Loader using this destination</param>
        private void Init(LocationData ownerLoc)
        {
            // Truck transport gets the loading-location and work-mode lists; LoadData and SaveData
            // use the same test, so they read those lists only when they were filled here.
            if (LTInfo.TransportMethod == TransportMethodEnum.Truck)
            {
                // This default entry is index 0. LoadData falls back to it when the stored truck
                // loading location matches no listed entry.
                comboBoxTruckLoadingLocation.Items.Add(new LocationInfo(DestinationEnum.None, MineSim.General_DefaultWord));

                List<LocationData> searchLocations = ModelData.Layout.FindLocations(LocationEnum.Recipient);

                // The nearest-crusher options and the individual crushers are offered only when
                // the layout search returns a list. Otherwise the default entry is the only
                // choice.
                if (null != searchLocations)
                {
                    // These two entries carry only a destination type; LoadData picks an entry
                    // only when both its DestinationType and its LocID equal the stored ones.
                    comboBoxTruckLoadingLocation.Items.Add(new LocationInfo(DestinationEnum.TruckSelectNearestCrusher, null));
                    comboBoxTruckLoadingLocation.Items.Add(new LocationInfo(DestinationEnum.TruckSelectNearestToCrusherRepair, null));

                    foreach (LocationData l in searchLocations)
                    {
                        // Each recipient location becomes its own entry after the default entry
                        // and the two nearest-choice entries, so a specific location's index is at
                        // least 3.
                        comboBoxTruckLoadingLocation.Items.Add(new LocationInfo(l));
                    }
                }

                // One-truck mode is added first so that it sits at index 0, the entry LoadData
                // falls back to when the stored mode is not listed.
                comboBoxLoaderToTruckWorkMode.Items.Add(new LoaderToTruckWorkModeInfo(LoaderToTruckWorkModeEnum.WorkWithOneTruck));

                // The two- and three-truck modes are offered only to a dump owner. Any other owner
                // with one of those stored falls back to one-truck mode on load, and OK then saves
                // one-truck mode.
                if (null!= ownerLoc && ownerLoc is LoadingBayLocationData)
                {
                    comboBoxLoaderToTruckWorkMode.Items.Add(new LoaderToTruckWorkModeInfo(LoaderToTruckWorkModeEnum.WorkWithTwoTrucksFromDump));
                    comboBoxLoaderToTruckWorkMode.Items.Add(new LoaderToTruckWorkModeInfo(LoaderToTruckWorkModeEnum.WorkWithThreeTrucksFromDump));
                }
            }
            else
            {
                // For non-truck transport the truck combo boxes stay empty, and LoadData and
                // SaveData skip all truck fields.
                groupBoxTruckHaulageSettings.Enabled = false;
            }

            // Destination mine area search
            comboBoxDestinationAreaSetting.Items.Add(new DestinationMineAreaForLoadingInfo(DestinationAreaLoadingSearchOptionEnum.Any));
            // Any stays at index 0. The three options are added for every transport method,
            // although only Advanced mode loads and saves them.
            comboBoxDestinationAreaSetting.Items.Add(new DestinationMineAreaForLoadingInfo(DestinationAreaLoadingSearchOptionEnum.SameAsLocation));
            comboBoxDestinationAreaSetting.Items.Add(new DestinationMineAreaForLoadingInfo(DestinationAreaLoadingSearchOptionEnum.SpecificAreas));
       }
    
        /// <summary>
        /// Load all values and positions to controls
        /// </summary>
        /// <param name="ltInfo">Data to load</param>
        private void LoadData(LoadingTransportInfo ltInfo)
        {
            // Area search settings are loaded and saved only in Advanced mode. In other modes the
            // stored option and area set are left as they were.
            if (null != ModelData && ModelData.Settings.LoadingTransportDetailsShown == LoadingTransportDetailsShownEnum.Advanced)
            {
                // Selects the entry whose option equals the stored one. Setting SelectedIndex
                // raises comboBoxDestinationAreaSetting_SelectedIndexChanged, which shows or hides
                // the area box and may fill it with the all word before the text is set below.
                for (int i = 0; i < comboBoxDestinationAreaSetting.Items.Count; i++)
                {
                    if (((DestinationMineAreaForLoadingInfo)comboBoxDestinationAreaSetting.Items[i]).DestinationMineAreaSearchOption == ltInfo.DestinationSearchOption)
                    {
                        comboBoxDestinationAreaSetting.SelectedIndex = i;
                        break;
                    }
                }

                // mine areas
                if (ltInfo.DestinationSearchOption == DestinationAreaLoadingSearchOptionEnum.SpecificAreas)
                {
                    // A null area set is shown as the "all" word, the same form SaveData turns
                    // back into null.
                    string mineAreas = null == ltInfo.DestinationMineAreas ? null : DataStorage.BuildAreaString(ltInfo.DestinationMineAreas.ToArray());

                    if (null == mineAreas)
                    {
                        textBoxMineAreas.Text = MineSim.General_AllWord_Text;
                    }
                    else
                    {
                        // This overwrites any all word that the selection handler put into the
                        // empty box a moment earlier.
                        textBoxMineAreas.Text = mineAreas;
                    }
                }
            }

            checkBoxUseDestinationTruckSetting.Checked = ltInfo.DoUseDestinationTruckHaulSettings;

            textBoxMaximumToCheck.Value = ltInfo.MaximumNumberOfLocationsToCheck;

            if (LTInfo.TransportMethod == TransportMethodEnum.Truck)
            {
                // Searches the entries Init added. A match needs both the type and the id, so an
                // entry with the right type but another id is passed over.
                for (int i = 0; i < comboBoxTruckLoadingLocation.Items.Count; i++)
                {
                    LocationInfo li = (LocationInfo)comboBoxTruckLoadingLocation.Items[i];

                    // An entry matches only if both its destination type and its location id equal
                    // the stored ones.
                    if ((li.DestinationType == LTInfo.TruckLoadingLocationType) && (li.LocID == LTInfo.TruckLoadingLocation))
                    {
                        comboBoxTruckLoadingLocation.SelectedIndex = i;
                        break;
                    }
                }

                // When nothing matched, SelectedIndex is still -1, so the default entry at index 0
                // is chosen. For example, a stored id that FindLocations did not return ends on
                // the default, and so does a stored nearest-crusher choice when the layout search
                // returned null.
                if (comboBoxTruckLoadingLocation.SelectedIndex < 0)
                {
                    comboBoxTruckLoadingLocation.SelectedIndex = 0;
                }

                for (int i = 0; i < comboBoxLoaderToTruckWorkMode.Items.Count; i++)
                {
                    LoaderToTruckWorkModeInfo li = (LoaderToTruckWorkModeInfo)comboBoxLoaderToTruckWorkMode.Items[i];

                    if (li.LoaderToTruckWorkMode == LTInfo.LoaderToTruckWorkMode)
                    {
                        comboBoxLoaderToTruckWorkMode.SelectedIndex = i;
                        break;
                    }
                }

                if (comboBoxLoaderToTruckWorkMode.SelectedIndex < 0)
                {
                    comboBoxLoaderToTruckWorkMode.SelectedIndex = 0;
                }

                // If the checkbox stays unchecked, no CheckedChanged fires, so the label and the
                // field keep their designer default of enabled.
                textBoxMaximumTrucks.Value = LTInfo.MaximumNumberOfTrucks;
                // A stored maximum of 0 also means default, matching the label "0=use default".
                // Value is set before Checked, so the checkbox handler then disables the numeric
                // field.
                checkBoxUseDefaultMaximumTrucks.Checked = LTInfo.UseDefaultMaximumNumberOfTrucks || LTInfo.MaximumNumberOfTrucks == 0;
            }

            // Assigning the controls above raises their change handlers, which set Dirty. Clearing
            // it only after every assignment means that opening the dialog and pressing OK without
            // edits does not write back.
            Dirty = false;
        }

        /// <summary>
        /// Saves all data to respective variables.
        /// </summary>
        private void SaveData()
        {
            // This is the same mode test as in LoadData, so the area option and the area set are
            // written only when they were also loaded.
            if (null != ModelData && ModelData.Settings.LoadingTransportDetailsShown == LoadingTransportDetailsShownEnum.Advanced)
            {
                DestinationMineAreaForLoadingInfo foundInfo = (DestinationMineAreaForLoadingInfo)comboBoxDestinationAreaSetting.SelectedItem;

                LTInfo.DestinationSearchOption = foundInfo.DestinationMineAreaSearchOption;

                // mine areas
                if (foundInfo.DestinationMineAreaSearchOption == DestinationAreaLoadingSearchOptionEnum.SpecificAreas)
                {
                    // The text may be the all word put there by LoadData or by the selection
                    // handler; it goes to BuildAreaArray like any other text.
                    string currentAreaFilter = textBoxMineAreas.Text;

                    if (!string.IsNullOrEmpty(currentAreaFilter))
                    {
                        int[] values = DataStorage.BuildAreaArray(currentAreaFilter);

                        // Text that yields no area array is treated as "all areas". The box is
                        // rewritten to say so, and the stored set becomes null.
                        if (null == values)
                        {
                            textBoxMineAreas.Text = MineSim.General_AllWord_Text;
                        }

                        // Copying through a HashSet drops repeated ids, so area values 3, 3 and 5
                        // are stored as the two ids 3 and 5.
                        LTInfo.DestinationMineAreas = null == values ? null : new HashSet<int>(values).ToList();
                    }
                    else
                    {
                        // Empty text also stores null, which means no area restriction.
                        LTInfo.DestinationMineAreas = null;
                    }
                }
            }

            // These two fields are written in every display mode and for every transport method.
            LTInfo.DoUseDestinationTruckHaulSettings = checkBoxUseDestinationTruckSetting.Checked;
            // The numeric edit is limited to 0..255, so the value fits a byte. A value of 0 means
            // all destinations are checked.
            LTInfo.MaximumNumberOfLocationsToCheck = Convert.ToByte(textBoxMaximumToCheck.Value);

            if (LTInfo.TransportMethod == TransportMethodEnum.Truck)
            {
                // A selection always exists here for truck transport, since Init always adds the
                // default entry and LoadData selects index 0 when nothing matched.
                LocationInfo li = (LocationInfo)comboBoxTruckLoadingLocation.SelectedItem;

                // The type and the id are written as a pair, matching how LoadData finds the entry
                // again.
                LTInfo.TruckLoadingLocationType = li.DestinationType;
                LTInfo.TruckLoadingLocation = li.LocID;

                // The work-mode list always holds the one-truck entry, and LoadData falls back to
                // it, so a mode is always selected here.
                LoaderToTruckWorkModeInfo li2 = (LoaderToTruckWorkModeInfo)comboBoxLoaderToTruckWorkMode.SelectedItem;

                LTInfo.LoaderToTruckWorkMode = li2.LoaderToTruckWorkMode;
                // The field keeps its value even while the default checkbox disables it, so a
                // number typed earlier is still saved.
                LTInfo.MaximumNumberOfTrucks = Convert.ToInt32(textBoxMaximumTrucks.Value);
                // Saving 0 trucks always turns the default on, even with the box unchecked.
                LTInfo.UseDefaultMaximumNumberOfTrucks = checkBoxUseDefaultMaximumTrucks.Checked || LTInfo.MaximumNumberOfTrucks == 0;
            }
        }

        /// <summary>
        /// Shared handler for the numeric edits, the work-mode combo, the area text box and the
        /// destination-setting checkbox; the other handlers call it or set Dirty directly.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        /// <summary>
        /// The button's DialogResult closes the form after this handler. LTInfo is written only if
        /// some control changed since loading, so Cancel always leaves it untouched.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // A dialog opened and confirmed without edits skips SaveData, so even derived
            // rewrites, such as turning on the default when the truck maximum is 0, do not happen.
            if (Dirty)
            {
                SaveData();
            }
        }

        /// <summary>
        /// Only marks the form dirty; SaveData reads the chosen location.
        /// </summary>
        private void comboBoxTruckLoadingLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlValueChanged(sender, e);
        }

        /// <summary>
        /// Runs when the form is first shown, after the constructor's Init and LoadData.
        /// </summary>
        private void LTsettingsForm_Load(object sender, EventArgs e)
        {
            // Simple mode hides the area search row entirely.
            if (null != ModelData && ModelData.Settings.LoadingTransportDetailsShown == LoadingTransportDetailsShownEnum.Simple)
            {
                // Hiding the panel hides both the area combo and the area text box. Since Simple
                // is not Advanced, LoadData and SaveData also skip their values.
                panelDestinationArea.Visible = false;
            }

            // The designer's label text is replaced by a resource string, and a tooltip holding a
            // second resource string is attached to the label.
            labelTruckLoadingLocation.Text = MineSim.LTSettingsForm_TruckLoadingLocation_Text;
            c1SuperTooltip1.SetToolTip(labelTruckLoadingLocation, MineSim.LTSettingsForm_TruckLoadingLocation_Tooltip_Text);
        }

        private void comboBoxDestinationAreaSetting_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when the selection is cleared, and SelectedItem would then be
            // null, so the cast is skipped.
            if (comboBoxDestinationAreaSetting.SelectedIndex >= 0)
            {
                DestinationMineAreaForLoadingInfo foundInfo = (DestinationMineAreaForLoadingInfo)comboBoxDestinationAreaSetting.SelectedItem;

                // The area text box is shown only for specific areas. Filling an empty box with
                // the "all" word also raises TextChanged, which marks the form dirty.
                textBoxMineAreas.Visible = foundInfo.DestinationMineAreaSearchOption == DestinationAreaLoadingSearchOptionEnum.SpecificAreas;
                if (string.IsNullOrEmpty(textBoxMineAreas.Text))
                {
                    textBoxMineAreas.Text = MineSim.General_AllWord_Text; // indicate, all is allowed
                }
            }

            // Dirty is set even when LoadData makes the selection; LoadData clears it afterwards.
            Dirty = true;
        }

        private void checkBoxUseDefaultMaximumTrucks_CheckedChanged(object sender, EventArgs e)
        {
            // Using the default disables both the label and the numeric field; unchecking the box
            // enables them again for a custom maximum.
            labelMaximumTrucks.Enabled = textBoxMaximumTrucks.Enabled = !checkBoxUseDefaultMaximumTrucks.Checked;

            ControlValueChanged(sender, e);
        }
    }
}
