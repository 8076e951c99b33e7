/*
 * An options page that copies simulation logic settings from the shared model data into its
 * controls and writes them back on save. The constructor builds the controls, then LoadData fills
 * the lock mode list, sets each control from the settings and selects the matching lock mode. Only
 * after that does it turn on EnableEvents. The trackbar, the three checkboxes and the combo box
 * all route their changes to OnControlValueChanged, and the trackbar handler also refreshes a
 * label describing the chosen level. SaveData reads every control back into the same settings
 * object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator.Controls
{
    public class LogicOptionsControl : OptionPropertyPage
    {
        private System.ComponentModel.IContainer components;
        private GroupBox groupBoxCMWorkOptions;
        private TrackBar trackBarWorkOptionWhenAlone;
        private Label labelWorkOptionWhenAloneInfo;
        private Label labelWorkOptionCurrentState;
        private GroupBox groupBoxIdleOption;
        private Label labelIdleOption;
        private CheckBox checkBoxPerformIdleAtCurrentLocation;
        private GroupBox groupBoxTestDevelopmentMode;
        private CheckBox checkBoxTestDevelopmentSequence;
        private GroupBox groupBoxWorkParameters;
        private ComboBox comboBoxLockMode;
        private Label labelLockMode;
        private CheckBox checkBoxSearchShortestDistanceWithinSamePriority;

        public LogicOptionsControl(ModelDataHolder modelData)
            : base(modelData, "Sim. logic")
        {
            InitializeComponent();
            Image = MineSim.Calculator;
            // LoadData must run after InitializeComponent, because it fills and sets the controls
            // created there.
            LoadData();
        }

        private void StatisticsOptionsControl_Load(object sender, EventArgs e)
        {
        }

        private void LoadData()
        {
            // The order of these items is the order the search loop below walks to find the stored
            // lock mode.
            comboBoxLockMode.Items.Add(new LockModeInfo("Release always", GeneralSettings.LocationLockModeEnum.NoLock));
            comboBoxLockMode.Items.Add(new LockModeInfo("Release not during breaks", GeneralSettings.LocationLockModeEnum.OnlyWhenNotOnBreak));
            // The stored enum value becomes the trackbar position directly, so it must lie in 0 to
            // 2, the range set in InitializeComponent; TrackBar throws on a value outside it.
            trackBarWorkOptionWhenAlone.Value = (int)ModelData.Settings.WorkSimplificationLevelForCM;
            // Setting Value in code does not raise Scroll, so the handler is called directly to
            // fill the description label; the null sender and args are passed on to
            // OnControlValueChanged.
            trackBarWorkOptionWhenAlone_Scroll(null, null);
            checkBoxPerformIdleAtCurrentLocation.Checked = ModelData.Settings.PerformIdleAtCurrentLocation;
            checkBoxTestDevelopmentSequence.Checked = ModelData.Settings.TestDevelopmentSequence;
            checkBoxSearchShortestDistanceWithinSamePriority.Checked = ModelData.Settings.FindWorkWithShortestDistanceWithinSamePriority;
            // If no item matches the stored mode, the loop ends without setting SelectedIndex.
            for (int index = 0; index < comboBoxLockMode.Items.Count; index++)
                if (((LockModeInfo)comboBoxLockMode.Items[index]).LockMode == ModelData.Settings.LocationLockMode)
                {
                    comboBoxLockMode.SelectedIndex = index;
                    break;
                }
            // EnableEvents is set only once every control holds its loaded value, so the change
            // events raised while loading happen while it is still unset.
            EnableEvents = true;
        }

        public override bool SaveData(out string error)
        {
            // Nothing below assigns error, so this method returns true.
            error = "";
            // The trackbar position maps back to the enum by the same direct cast used when
            // loading, e.g. position 1 becomes enum value 1.
            ModelData.Settings.WorkSimplificationLevelForCM = (WorkSimplificationLevelForCMEnum)trackBarWorkOptionWhenAlone.Value;
            ModelData.Settings.PerformIdleAtCurrentLocation = checkBoxPerformIdleAtCurrentLocation.Checked;
            ModelData.Settings.TestDevelopmentSequence = checkBoxTestDevelopmentSequence.Checked;
            ModelData.Settings.LocationLockMode = ((LockModeInfo)comboBoxLockMode.SelectedItem).LockMode;
            ModelData.Settings.FindWorkWithShortestDistanceWithinSamePriority = checkBoxSearchShortestDistanceWithinSamePriority.Checked;
            if (error == "")
                return true;
            else
                return false;
        }

        private void trackBarWorkOptionWhenAlone_Scroll(object sender, EventArgs e)
        {
            // The change notification goes out before the label text is updated.
            OnControlValueChanged(sender, e);
            string text = "";
            switch (trackBarWorkOptionWhenAlone.Value)
            {
                // The cases cover positions 0 to 2, the trackbar's full range, so text is always
                // replaced.
                case 0:
                    text = "Cuts until buffer is full";
                    break;
                case 1:
                    text = "Cuts a typical truck load before Loading and transport get started";
                    break;
                case 2:
                    text = "Cuts the full length which is configured for the CM before Loading and transport is started";
                    break;
            }
            labelWorkOptionCurrentState.Text = text;
        }

        protected override void OnControlValueChanged(object sender, EventArgs e)
        {
            base.OnControlValueChanged(sender, e);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.groupBoxCMWorkOptions = new System.Windows.Forms.GroupBox();
            this.labelWorkOptionCurrentState = new System.Windows.Forms.Label();
            this.trackBarWorkOptionWhenAlone = new System.Windows.Forms.TrackBar();
            this.labelWorkOptionWhenAloneInfo = new System.Windows.Forms.Label();
            this.groupBoxIdleOption = new System.Windows.Forms.GroupBox();
            this.labelIdleOption = new System.Windows.Forms.Label();
            this.checkBoxPerformIdleAtCurrentLocation = new System.Windows.Forms.CheckBox();
            this.groupBoxTestDevelopmentMode = new System.Windows.Forms.GroupBox();
            this.checkBoxTestDevelopmentSequence = new System.Windows.Forms.CheckBox();
            this.groupBoxWorkParameters = new System.Windows.Forms.GroupBox();
            this.comboBoxLockMode = new System.Windows.Forms.ComboBox();
            this.labelLockMode = new System.Windows.Forms.Label();
            this.checkBoxSearchShortestDistanceWithinSamePriority = new System.Windows.Forms.CheckBox();
            this.groupBoxCMWorkOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarWorkOptionWhenAlone)).BeginInit();
            this.groupBoxIdleOption.SuspendLayout();
            this.groupBoxTestDevelopmentMode.SuspendLayout();
            this.groupBoxWorkParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxCMWorkOptions
            // 
            this.groupBoxCMWorkOptions.Controls.Add(this.labelWorkOptionCurrentState);
            this.groupBoxCMWorkOptions.Controls.Add(this.trackBarWorkOptionWhenAlone);
            this.groupBoxCMWorkOptions.Controls.Add(this.labelWorkOptionWhenAloneInfo);
            this.groupBoxCMWorkOptions.Location = new System.Drawing.Point(12, 13);
            this.groupBoxCMWorkOptions.Name = "groupBoxCMWorkOptions";
            this.groupBoxCMWorkOptions.Size = new System.Drawing.Size(373, 141);
            this.groupBoxCMWorkOptions.TabIndex = 0;
            this.groupBoxCMWorkOptions.TabStop = false;
            this.groupBoxCMWorkOptions.Text = "Continuous miner work options";
            // 
            // labelWorkOptionCurrentState
            // 
            this.labelWorkOptionCurrentState.Location = new System.Drawing.Point(67, 105);
            this.labelWorkOptionCurrentState.Name = "labelWorkOptionCurrentState";
            this.labelWorkOptionCurrentState.Size = new System.Drawing.Size(232, 36);
            this.labelWorkOptionCurrentState.TabIndex = 2;
            this.labelWorkOptionCurrentState.Text = "work option";
            this.labelWorkOptionCurrentState.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // trackBarWorkOptionWhenAlone
            // 
            this.trackBarWorkOptionWhenAlone.Location = new System.Drawing.Point(70, 75);
            this.trackBarWorkOptionWhenAlone.Maximum = 2;
            this.trackBarWorkOptionWhenAlone.Name = "trackBarWorkOptionWhenAlone";
            this.trackBarWorkOptionWhenAlone.Size = new System.Drawing.Size(229, 45);
            this.trackBarWorkOptionWhenAlone.TabIndex = 0;
            this.trackBarWorkOptionWhenAlone.Scroll += new System.EventHandler(this.trackBarWorkOptionWhenAlone_Scroll);
            // 
            // labelWorkOptionWhenAloneInfo
            // 
            this.labelWorkOptionWhenAloneInfo.Location = new System.Drawing.Point(15, 26);
            this.labelWorkOptionWhenAloneInfo.Name = "labelWorkOptionWhenAloneInfo";
            this.labelWorkOptionWhenAloneInfo.Size = new System.Drawing.Size(352, 46);
            this.labelWorkOptionWhenAloneInfo.TabIndex = 1;
            this.labelWorkOptionWhenAloneInfo.Text = "Work option when the continuous miner works alone (Loading and transport is automa" +
    "ted):. This will affect simulation speed and also when the cutted amount reaches" +
    " its destination";
            // 
            // groupBoxIdleOption
            // 
            this.groupBoxIdleOption.Controls.Add(this.labelIdleOption);
            this.groupBoxIdleOption.Controls.Add(this.checkBoxPerformIdleAtCurrentLocation);
            this.groupBoxIdleOption.Location = new System.Drawing.Point(12, 160);
            this.groupBoxIdleOption.Name = "groupBoxIdleOption";
            this.groupBoxIdleOption.Size = new System.Drawing.Size(373, 103);
            this.groupBoxIdleOption.TabIndex = 3;
            this.groupBoxIdleOption.TabStop = false;
            this.groupBoxIdleOption.Text = "Continuous miner work options";
            // 
            // labelIdleOption
            // 
            this.labelIdleOption.Location = new System.Drawing.Point(15, 48);
            this.labelIdleOption.Name = "labelIdleOption";
            this.labelIdleOption.Size = new System.Drawing.Size(352, 46);
            this.labelIdleOption.TabIndex = 3;
            this.labelIdleOption.Text = "When a vehicle is idle, it travels to a nearby location, which is not an active w" +
    "ork location, if that location is close enough. This option controls if the vehi" +
    "cle shall travel or not.";
            // 
            // checkBoxPerformIdleAtCurrentLocation
            // 
            this.checkBoxPerformIdleAtCurrentLocation.AutoSize = true;
            this.checkBoxPerformIdleAtCurrentLocation.Location = new System.Drawing.Point(18, 28);
            this.checkBoxPerformIdleAtCurrentLocation.Name = "checkBoxPerformIdleAtCurrentLocation";
            this.checkBoxPerformIdleAtCurrentLocation.Size = new System.Drawing.Size(188, 17);
            this.checkBoxPerformIdleAtCurrentLocation.TabIndex = 0;
            this.checkBoxPerformIdleAtCurrentLocation.Text = "When idle, do it at current location";
            this.checkBoxPerformIdleAtCurrentLocation.UseVisualStyleBackColor = true;
            this.checkBoxPerformIdleAtCurrentLocation.CheckedChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // groupBoxTestDevelopmentMode
            // 
            this.groupBoxTestDevelopmentMode.Controls.Add(this.checkBoxTestDevelopmentSequence);
            this.groupBoxTestDevelopmentMode.Location = new System.Drawing.Point(12, 269);
            this.groupBoxTestDevelopmentMode.Name = "groupBoxTestDevelopmentMode";
            this.groupBoxTestDevelopmentMode.Size = new System.Drawing.Size(373, 49);
            this.groupBoxTestDevelopmentMode.TabIndex = 4;
            this.groupBoxTestDevelopmentMode.TabStop = false;
            this.groupBoxTestDevelopmentMode.Text = "Test mode";
            // 
            // checkBoxTestDevelopmentSequence
            // 
            this.checkBoxTestDevelopmentSequence.AutoSize = true;
            this.checkBoxTestDevelopmentSequence.Location = new System.Drawing.Point(18, 28);
            this.checkBoxTestDevelopmentSequence.Name = "checkBoxTestDevelopmentSequence";
            this.checkBoxTestDevelopmentSequence.Size = new System.Drawing.Size(161, 17);
            this.checkBoxTestDevelopmentSequence.TabIndex = 0;
            this.checkBoxTestDevelopmentSequence.Text = "Test development sequence";
            this.checkBoxTestDevelopmentSequence.UseVisualStyleBackColor = true;
            this.checkBoxTestDevelopmentSequence.CheckedChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // groupBoxWorkParameters
            // 
            this.groupBoxWorkParameters.Controls.Add(this.checkBoxSearchShortestDistanceWithinSamePriority);
            this.groupBoxWorkParameters.Controls.Add(this.comboBoxLockMode);
            this.groupBoxWorkParameters.Controls.Add(this.labelLockMode);
            this.groupBoxWorkParameters.Location = new System.Drawing.Point(12, 324);
            this.groupBoxWorkParameters.Name = "groupBoxWorkParameters";
            this.groupBoxWorkParameters.Size = new System.Drawing.Size(373, 70);
            this.groupBoxWorkParameters.TabIndex = 5;
            this.groupBoxWorkParameters.TabStop = false;
            this.groupBoxWorkParameters.Text = "Work options";
            // 
            // comboBoxLockMode
            // 
            this.comboBoxLockMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLockMode.FormattingEnabled = true;
            this.comboBoxLockMode.Location = new System.Drawing.Point(181, 13);
            this.comboBoxLockMode.Name = "comboBoxLockMode";
            this.comboBoxLockMode.Size = new System.Drawing.Size(186, 21);
            this.comboBoxLockMode.TabIndex = 1;
            this.comboBoxLockMode.SelectedIndexChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelLockMode
            // 
            this.labelLockMode.AutoSize = true;
            this.labelLockMode.Location = new System.Drawing.Point(15, 16);
            this.labelLockMode.Name = "labelLockMode";
            this.labelLockMode.Size = new System.Drawing.Size(160, 13);
            this.labelLockMode.TabIndex = 0;
            this.labelLockMode.Text = "Location lock mode for vehicles:";
            // 
            // checkBoxSearchShortestDistanceWithinSamePriority
            // 
            this.checkBoxSearchShortestDistanceWithinSamePriority.AutoSize = true;
            this.checkBoxSearchShortestDistanceWithinSamePriority.Location = new System.Drawing.Point(18, 47);
            this.checkBoxSearchShortestDistanceWithinSamePriority.Name = "checkBoxSearchShortestDistanceWithinSamePriority";
            this.checkBoxSearchShortestDistanceWithinSamePriority.Size = new System.Drawing.Size(234, 17);
            this.checkBoxSearchShortestDistanceWithinSamePriority.TabIndex = 2;
            this.checkBoxSearchShortestDistanceWithinSamePriority.Text = "Search shortest distance within same priority";
            this.checkBoxSearchShortestDistanceWithinSamePriority.UseVisualStyleBackColor = true;
            this.checkBoxSearchShortestDistanceWithinSamePriority.CheckedChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // LogicOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxWorkParameters);
            this.Controls.Add(this.groupBoxTestDevelopmentMode);
            this.Controls.Add(this.groupBoxIdleOption);
            this.Controls.Add(this.groupBoxCMWorkOptions);
            this.Name = "LogicOptionsControl";
            this.Size = new System.Drawing.Size(402, 403);
            this.Load += new System.EventHandler(this.StatisticsOptionsControl_Load);
            this.groupBoxCMWorkOptions.ResumeLayout(false);
            this.groupBoxCMWorkOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarWorkOptionWhenAlone)).EndInit();
            this.groupBoxIdleOption.ResumeLayout(false);
            this.groupBoxIdleOption.PerformLayout();
            this.groupBoxTestDevelopmentMode.ResumeLayout(false);
            this.groupBoxTestDevelopmentMode.PerformLayout();
            this.groupBoxWorkParameters.ResumeLayout(false);
            this.groupBoxWorkParameters.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Combo box item pairing a display name with a lock mode; ToString supplies the text the
        /// combo box shows.
        /// </summary>
        private class LockModeInfo
        {
            public string Name;
            public GeneralSettings.LocationLockModeEnum LockMode;

            public LockModeInfo(string name, GeneralSettings.LocationLockModeEnum lockMode)
            {
                Name = name;
                LockMode = lockMode;
            }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
