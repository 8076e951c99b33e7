/*
 * Shows and edits the load settings of one or more loading bay locations on a single property tab.
 * The constructor builds the controls, fills the receive-mode list from the enum, casts the given
 * locations and calls LoadData. LoadData shows each value the locations share and tints a control
 * with the "different" colour where they disagree. Change handlers mark an edited control by
 * setting its Tag to 1 and set the dirty flag; LoadData clears those tags afterwards, so only
 * later user edits count when SaveData writes the tagged values into every location.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using C1.Win.C1Input;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;

using SyvoLia.Baseclasses;
using SimDataStorage;



namespace MineSimulator.Property_boxes
{
    /// <summary>
    /// Property tab for the load settings of loading bay locations.
    /// </summary>
    public class LoadingBayLoad : MineSimulator.Property_boxes.PropertyTab
    {
        /// <summary>
        /// List of location details
        /// </summary>
        private List<LoadingBayLocationData> LocationList = null;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
    
        /// <summary>
        /// Background colour for a control whose value is not the same across all loaded locations;
        /// such a control keeps the value it was last given.
        /// </summary>
        private System.Drawing.Color ColorDifferent = DataStorage.ColorDifferent;
        private System.Windows.Forms.ImageList imageList1;
        private CheckBox checkBoxPrioritize;
        private CheckBox checkBoxAllowBackfill;
        private CheckBox checkBoxLoadingDoneAtLocation;
        private C1NumericEdit textBoxOnlyFromArea;
        private DateTimePicker dateTimePickerDisableDate;
        private Label labelDisableDate;
        private CheckBox checkBoxUseDisableDate;
        private ComboBox comboBoxReceiveMode;
        private Label labelReceiveMode;
        private Label labelAllowedArea;
        
        /// <summary>
        /// Creates the property tab for the given locations
        /// </summary>
        public LoadingBayLoad(List<LocationData> locList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.Development, modelData)
        {
            InitializeComponent();           
                	
            Init();
            // Each item must really be a LoadingBayLocationData, otherwise the cast in
            // LocConverter throws and the tab is not built.
            LocationList = locList.ConvertAll<LoadingBayLocationData>(LocConverter);
            // Runs after Init so the combo box already holds its items and LoadData can select the
            // matching receive mode.
            LoadData(LocationList, false);
		}

        /// <summary>
        /// Initializes the property tab
        /// </summary>
        private  void Init()
        {
            Caption = MineSim.LoadingBayLoad_Caption;
            BackColor =  DataStorage.Instance.BackgroundColor;
            panelMain.BackColor =  DataStorage.Instance.FrameBackgroundColor;

            FillLists();
            Visible = true;
        }

        /// <summary>
        /// Since the data is stored
        /// temporarily untill the user
        /// accepts them, we need to
        /// specifically store them back
        /// </summary>
        /// <param name="error">The errormessage, set on exit, if any</param>
        /// <returns>True if the data was stored</returns>
		public override bool SaveData(out string error)
		{
			error = "";

            // First copy all data over in a safe list of location details
            List<LoadingBayLocationData> copyList = new List<LoadingBayLocationData>();
            // A shallow copy: the list holds the same location objects, so writes in the loop
            // below change the loaded locations themselves.
            copyList.AddRange(LocationList.GetRange(0, LocationList.Count));
            // Insert a clone of the first element, so make sure that
            // settings are not destroyed.
            copyList.Insert(0, (LoadingBayLocationData)LocationList[0].Clone());


            LoadingBayLocationData data = null;
            try
            {
                for (int i = 0; i < copyList.Count; i++)
                {
                    data = copyList[i];

                    // A non-null Tag means the user changed this control after LoadData, so only
                    // edited fields are written; a field left untouched keeps each location's own
                    // value, even where the locations differed.
                    if (checkBoxPrioritize.Tag != null)
                        data.PrioritizedLocation = checkBoxPrioritize.Checked;
                    if (checkBoxAllowBackfill.Tag != null)
                        data.AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill] = checkBoxAllowBackfill.Checked;
                    if (checkBoxLoadingDoneAtLocation.Tag != null)
                        data.LoadingToTruckIsDoneAtLocation = checkBoxLoadingDoneAtLocation.Checked;
                    if (comboBoxReceiveMode.Tag != null)
                    {
                        // SelectedItem is cast without a null check, so a tagged combo box is
                        // assumed to have a selection.
                        ReceiveModeInfo info = (ReceiveModeInfo)comboBoxReceiveMode.SelectedItem;
                        data.ReceiveMode = info.Mode;
                    }
                    // The value is stored as an int, e.g. an entry of 3 gives
                    // AllowRockOnlyFromArea = 3.
                    if (textBoxOnlyFromArea.Tag != null)
                        data.AllowRockOnlyFromArea = Convert.ToInt32(textBoxOnlyFromArea.Value);
                    if (checkBoxUseDisableDate.Tag != null)
                        data.UseDisableDate = checkBoxUseDisableDate.Checked;
                    if (dateTimePickerDisableDate.Tag != null)
                        data.DisableDate = Convert.ToDateTime(dateTimePickerDisableDate.Value);
                }
            }
            catch (Exception ex)
            {
                // Locations handled before the exception keep the values already written to them.
                error = ex.Message;
                return false;
            }

            return true;
        }


        public override void Paste(object dataObject)
		{
			// Only raises the dirty flag; nothing is read from the passed object.
			dirty = true;
		}


        /// <summary>
        /// Called with paste false from the constructor; the paste flag is not read here.
        /// </summary>
        private void LoadData(List<LoadingBayLocationData> locList, bool paste)
        {
            LoadingBayLocationData testLoc = null;
            LoadingBayLocationData data = null;
            for (int i = 0; i < locList.Count; i++)
            {

                data = locList[i];


                // testLoc is null on the first pass, so the first location's values fill the
                // controls; later locations are compared with the first and only tint a control
                // when they differ.
                if (testLoc != null && testLoc.PrioritizedLocation != data.PrioritizedLocation)
                    checkBoxPrioritize.BackColor = ColorDifferent;
                else
                    checkBoxPrioritize.Checked = data.PrioritizedLocation;
                if (testLoc != null && testLoc.AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill] != data.AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill])
                    checkBoxAllowBackfill.BackColor = ColorDifferent;
                else
                    checkBoxAllowBackfill.Checked = data.AllowedRockTypeToRecieve[(int)RockTypeEnum.BackFill];
                if (testLoc != null && testLoc.LoadingToTruckIsDoneAtLocation != data.LoadingToTruckIsDoneAtLocation)
                    checkBoxLoadingDoneAtLocation.BackColor = ColorDifferent;
                else
                    checkBoxLoadingDoneAtLocation.Checked = data.LoadingToTruckIsDoneAtLocation;
                if (testLoc != null && testLoc.ReceiveMode != data.ReceiveMode)
                    comboBoxReceiveMode.BackColor = ColorDifferent;
                else
                {
                    // Selects the item whose Mode matches; if none matches, the previous selection
                    // stays.
                    for (int j = 0; j < comboBoxReceiveMode.Items.Count; ++j)
                    {
                        if (((ReceiveModeInfo)comboBoxReceiveMode.Items[j]).Mode == data.ReceiveMode)
                        {
                            comboBoxReceiveMode.SelectedIndex = j;
                            break;
                        }
                    }
                }
                if (testLoc != null && testLoc.AllowRockOnlyFromArea != data.AllowRockOnlyFromArea)
                    textBoxOnlyFromArea.BackColor = ColorDifferent;
                else 
                    if (data.AllowRockOnlyFromArea < 0)
                        textBoxOnlyFromArea.Value = 1;
                    else
                        textBoxOnlyFromArea.Value = data.AllowRockOnlyFromArea;
                if (testLoc != null && testLoc.UseDisableDate != data.UseDisableDate)
                    checkBoxUseDisableDate.BackColor = ColorDifferent;
                else
                    checkBoxUseDisableDate.Checked = data.UseDisableDate;
                if (testLoc != null && testLoc.DisableDate != data.DisableDate)
                    dateTimePickerDisableDate.BackColor = ColorDifferent;
                else
                    if (data.DisableDate > dateTimePickerDisableDate.MaxDate)
                        dateTimePickerDisableDate.Value = dateTimePickerDisableDate.MaxDate;
                    else
                        dateTimePickerDisableDate.Value = data.DisableDate;
                // Only the first location becomes the reference, so every comparison is against
                // location 0.
                if (i == 0)
                    testLoc = data;
            }
            // Setting the control values above fired the change handlers, which may have marked
            // the tab dirty and tagged controls; both are undone here.
            dirty = false;

            // clear any tag-settings from the controls
            // to avoid recording changes, that are not made
            // actually made
            ResetTAG(this.Controls);
        }

        /// <summary>
        /// Recurses through nested containers and clears the Tag only on leaf controls, which are
        /// the ones the change handlers tag.
        /// </summary>
        private void ResetTAG( Control.ControlCollection ctr)
        {
            foreach (Control control in ctr)
            {
                if (control.Controls.Count == 0)
                    control.Tag = null;
                else
                    ResetTAG(control.Controls);
            }
        }

        private static LoadingBayLocationData LocConverter(LocationData loc)
        {
            // A plain reference cast: it throws InvalidCastException for a location of another
            // type.
            return (LoadingBayLocationData)loc;
        }

        /// <summary>
        /// Helper method: Popultes the combobox with recieve modes
        /// </summary>
        private void FillLists()
        {
           
            // Casting to int[] relies on the enum's underlying type being int; items are added in
            // enum order.
            int[] modes = (int[])Enum.GetValues(typeof(ReceiveSettingEnum));
            string languageItem = null;
            for (int i = 0; i < modes.Length; i++)
            {
                // The display text comes from the resource entry named after the enum value, e.g.
                // "ReceiveMode_FreeAccess_Text".
                languageItem = MainForm.rm.GetString(string.Format("ReceiveMode_{0}_Text", ((ReceiveSettingEnum)modes[i]).ToString()));
                comboBoxReceiveMode.Items.Add(new ReceiveModeInfo(languageItem, (ReceiveSettingEnum)modes[i]));
            }
        }

        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            // While EnableEvents is false, changes are neither tagged nor counted as dirty.
            if (EnableEvents)
            {
                ((Control)sender).Tag = 1;
                this.dirty = true;
            }
        }

        private void checkBoxDevelopment_CheckedChanged(object sender, System.EventArgs e)
        {
            ControlValueChanged(sender, e);
        }



        private void checkBoxUseDisableDate_CheckedChanged(object sender, EventArgs e)
        {
            // The label and the date picker are usable only while the checkbox is ticked.
            labelDisableDate.Enabled = dateTimePickerDisableDate.Enabled = checkBoxUseDisableDate.Checked;
            ControlValueChanged(sender, e);
        }

        private void comboBoxReceiveMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReceiveModeInfo info = null;

            if (comboBoxReceiveMode.SelectedIndex >= 0)
            {
                info = (ReceiveModeInfo)comboBoxReceiveMode.SelectedItem;
                // FreeAccess disables the area field and the three listed modes enable it; any
                // other mode leaves the current enabled state as it is.
                switch (info.Mode)
                {
                    case ReceiveSettingEnum.FreeAccess:
                        labelAllowedArea.Enabled = textBoxOnlyFromArea.Enabled = false;
                        break;
                    case ReceiveSettingEnum.BenchForStockpile:
                    case ReceiveSettingEnum.AreaForDomino:
                    case ReceiveSettingEnum.AreaStockpile:
                        labelAllowedArea.Enabled = textBoxOnlyFromArea.Enabled = true;
                        break;
                }

            }
            else
                labelAllowedArea.Enabled = textBoxOnlyFromArea.Enabled = false;

            ControlValueChanged(sender, e);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The backfill checkbox is created hidden yet is still loaded and saved like the others;
        /// the area field accepts only values from 0 upward.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadingBayLoad));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.checkBoxPrioritize = new System.Windows.Forms.CheckBox();
            this.checkBoxAllowBackfill = new System.Windows.Forms.CheckBox();
            this.checkBoxLoadingDoneAtLocation = new System.Windows.Forms.CheckBox();
            this.textBoxOnlyFromArea = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxUseDisableDate = new System.Windows.Forms.CheckBox();
            this.labelDisableDate = new System.Windows.Forms.Label();
            this.dateTimePickerDisableDate = new System.Windows.Forms.DateTimePicker();
            this.labelReceiveMode = new System.Windows.Forms.Label();
            this.comboBoxReceiveMode = new System.Windows.Forms.ComboBox();
            this.labelAllowedArea = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxOnlyFromArea)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.textBoxOnlyFromArea);
            this.panelMain.Controls.Add(this.labelAllowedArea);
            this.panelMain.Controls.Add(this.comboBoxReceiveMode);
            this.panelMain.Controls.Add(this.labelReceiveMode);
            this.panelMain.Controls.Add(this.dateTimePickerDisableDate);
            this.panelMain.Controls.Add(this.labelDisableDate);
            this.panelMain.Controls.Add(this.checkBoxUseDisableDate);
            this.panelMain.Controls.Add(this.checkBoxPrioritize);
            this.panelMain.Controls.Add(this.checkBoxLoadingDoneAtLocation);
            this.panelMain.Controls.Add(this.checkBoxAllowBackfill);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // checkBoxPrioritize
            // 
            this.checkBoxPrioritize.Location = new System.Drawing.Point(13, 14);
            this.checkBoxPrioritize.Name = "checkBoxPrioritize";
            this.checkBoxPrioritize.Size = new System.Drawing.Size(120, 20);
            this.checkBoxPrioritize.TabIndex = 1;
            this.checkBoxPrioritize.Text = "Prioritize location";
            this.checkBoxPrioritize.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxAllowBackfill
            // 
            this.checkBoxAllowBackfill.Location = new System.Drawing.Point(13, 40);
            this.checkBoxAllowBackfill.Name = "checkBoxAllowBackfill";
            this.checkBoxAllowBackfill.Size = new System.Drawing.Size(232, 24);
            this.checkBoxAllowBackfill.TabIndex = 1;
            this.checkBoxAllowBackfill.Text = "Allow backfill";
            this.checkBoxAllowBackfill.Visible = false;
            this.checkBoxAllowBackfill.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxLoadingDoneAtLocation
            // 
            this.checkBoxLoadingDoneAtLocation.Location = new System.Drawing.Point(13, 66);
            this.checkBoxLoadingDoneAtLocation.Name = "checkBoxLoadingDoneAtLocation";
            this.checkBoxLoadingDoneAtLocation.Size = new System.Drawing.Size(232, 24);
            this.checkBoxLoadingDoneAtLocation.TabIndex = 1;
            this.checkBoxLoadingDoneAtLocation.Text = "Loading is done at location";
            this.checkBoxLoadingDoneAtLocation.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxOnlyFromArea
            // 
            this.textBoxOnlyFromArea.AcceptsEscape = false;
            this.textBoxOnlyFromArea.DataType = typeof(int);
            this.textBoxOnlyFromArea.Enabled = false;
            this.textBoxOnlyFromArea.Location = new System.Drawing.Point(227, 114);
            this.textBoxOnlyFromArea.Name = "textBoxOnlyFromArea";
            this.textBoxOnlyFromArea.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
            this.textBoxOnlyFromArea.Size = new System.Drawing.Size(59, 20);
            this.textBoxOnlyFromArea.TabIndex = 11;
            this.textBoxOnlyFromArea.Tag = null;
            this.textBoxOnlyFromArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxOnlyFromArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxOnlyFromArea.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxUseDisableDate
            // 
            this.checkBoxUseDisableDate.Location = new System.Drawing.Point(12, 210);
            this.checkBoxUseDisableDate.Name = "checkBoxUseDisableDate";
            this.checkBoxUseDisableDate.Size = new System.Drawing.Size(229, 20);
            this.checkBoxUseDisableDate.TabIndex = 13;
            this.checkBoxUseDisableDate.Text = "Disable this at date:";
            this.checkBoxUseDisableDate.CheckedChanged += new System.EventHandler(this.checkBoxUseDisableDate_CheckedChanged);
            // 
            // labelDisableDate
            // 
            this.labelDisableDate.Enabled = false;
            this.labelDisableDate.Location = new System.Drawing.Point(37, 233);
            this.labelDisableDate.Name = "labelDisableDate";
            this.labelDisableDate.Size = new System.Drawing.Size(96, 16);
            this.labelDisableDate.TabIndex = 14;
            this.labelDisableDate.Text = "Disable date:";
            // 
            // dateTimePickerDisableDate
            // 
            this.dateTimePickerDisableDate.Enabled = false;
            this.dateTimePickerDisableDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerDisableDate.Location = new System.Drawing.Point(149, 229);
            this.dateTimePickerDisableDate.Name = "dateTimePickerDisableDate";
            this.dateTimePickerDisableDate.Size = new System.Drawing.Size(111, 20);
            this.dateTimePickerDisableDate.TabIndex = 15;
            this.dateTimePickerDisableDate.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelReceiveMode
            // 
            this.labelReceiveMode.Location = new System.Drawing.Point(10, 95);
            this.labelReceiveMode.Name = "labelReceiveMode";
            this.labelReceiveMode.Size = new System.Drawing.Size(96, 16);
            this.labelReceiveMode.TabIndex = 16;
            this.labelReceiveMode.Text = "Receive mode:";
            // 
            // comboBoxReceiveMode
            // 
            this.comboBoxReceiveMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReceiveMode.FormattingEnabled = true;
            this.comboBoxReceiveMode.Location = new System.Drawing.Point(112, 92);
            this.comboBoxReceiveMode.Name = "comboBoxReceiveMode";
            this.comboBoxReceiveMode.Size = new System.Drawing.Size(290, 21);
            this.comboBoxReceiveMode.TabIndex = 17;
            this.comboBoxReceiveMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxReceiveMode_SelectedIndexChanged);
            // 
            // labelAllowedArea
            // 
            this.labelAllowedArea.Enabled = false;
            this.labelAllowedArea.Location = new System.Drawing.Point(37, 117);
            this.labelAllowedArea.Name = "labelAllowedArea";
            this.labelAllowedArea.Size = new System.Drawing.Size(184, 17);
            this.labelAllowedArea.TabIndex = 18;
            this.labelAllowedArea.Text = "Allowed area to receive rock from:";
            // 
            // LoadingBayLoad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LoadingBayLoad";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxOnlyFromArea)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Pairs a localized display name with its receive mode for the combo box.
        /// </summary>
        private class ReceiveModeInfo
        {
            public string Name;
            public ReceiveSettingEnum Mode;

            public ReceiveModeInfo(string name, ReceiveSettingEnum mode)
            {
                Name = name;
                Mode = mode;
            }

            /// <summary>
            /// The combo box shows items through ToString, so it displays the localized name.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        #endregion
    }
}
