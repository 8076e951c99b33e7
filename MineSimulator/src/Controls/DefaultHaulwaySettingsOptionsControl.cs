/*
 * Edits the defaults for new haulway sections: rolling resistance, up and down speed limits,
 * double lanes and the vehicle meeting mode. The constructor builds the controls, fills the
 * meeting-mode list from MeetingModeEnum, then copies the stored values in, showing rolling
 * resistance in percent and speeds in the display unit from ModelData.Settings. SaveData undoes
 * those conversions and writes back only when the page is dirty. Four values live in the static
 * GeneralSettings, while the meeting mode lives in ModelData.Settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1Input;
using SyvoLia.Baseclasses;

namespace MineSimulator.Controls
{
    /// <summary>
    /// Options page for the haulway defaults that newly created sections start with. Loads them
    /// from ModelData.Settings on construction and writes them back in SaveData.
    /// </summary>
    public class DefaultHaulwaySettingsOptionsControl : OptionPropertyPage
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxDefaultHaulwaySettings;
        private System.Windows.Forms.Label labelHaulway;
        private System.Windows.Forms.Label labelDefaultSpeedLimitDown;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// textBoxSpeedUp and textBoxSpeedDown are set up in InitializeComponent as int editors
        /// with a four-digit mask and a lower bound of 1 with no upper bound.
        /// </summary>
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedUp;
        /// <summary>
        /// Holds a double in percent, validated to the range 0 through 99.9 and shown with at most
        /// one decimal and a percent sign.
        /// </summary>
        private C1.Win.C1Input.C1NumericEdit textBoxRolling;
        private System.Windows.Forms.CheckBox checkBoxDoubleLanes;
        private System.Windows.Forms.Label labelDefaultSpeedLimitUp;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedDown;
        private System.Windows.Forms.Label labelRolling;
        private System.Windows.Forms.ComboBox comboBoxMeetingModeForVehicles;
        private System.Windows.Forms.Label labelDefaultMeetingModeForVehicles;

        public DefaultHaulwaySettingsOptionsControl(ModelDataHolder modelData)
            : base(modelData, "Haulway settings")
        {
            InitializeComponent();
            this.Image = MineSim.Road;
            // Init must run before LoadData, because LoadData sets SelectedIndex and the combo box
            // has no items until Init adds them.
            Init();
            LoadData();
        }

        private void Init()
        {
            // Initialize this with the values in the enum
            var modeNames = Enum.GetNames(typeof(MeetingModeEnum));
            // Items are added in enum name order, so each combo index equals the MeetingModeEnum
            // value; LoadData and SaveData cast between the two on that basis.
            for (int i = 0; i < modeNames.Length; i++)
            {
                this.comboBoxMeetingModeForVehicles.Items.Add(
                    MainForm.rm.GetString(string.Format("MeetingModeForVehicles_{0}", modeNames[i])));
            }
        }

        private void LoadData()
        {
            // Stored as a fraction but shown in percent, e.g. 0.025 shows as 2.5 %.
            this.textBoxRolling.Value = GeneralSettings.DefaultRollingResistance * 100;
            // The box holds an int, so the display-unit speed is rounded to a whole number here.
            this.textBoxSpeedUp.Value = (int)Math.Round(this.ModelData.Settings.ConvertFromMetersPerSecond(GeneralSettings.DefaultSpeedLimitUp));
            this.textBoxSpeedDown.Value = (int)Math.Round(this.ModelData.Settings.ConvertFromMetersPerSecond(GeneralSettings.DefaultSpeedLimitDown));
            // Setting Checked to true raises CheckedChanged, so a stored true also disables the
            // meeting-mode combo during loading; a stored false leaves it enabled.
            this.checkBoxDoubleLanes.Checked = GeneralSettings.DefaultDoubleLanes;
            // The cast needs MeetingModeEnum values to run 0, 1, 2 and so on without gaps, so that
            // each value matches one combo index.
            this.comboBoxMeetingModeForVehicles.SelectedIndex = (int)this.ModelData.Settings.DefaultMeetingModeForVehicles;

            // Events are enabled only after loading, so filling the controls does not count as a
            // user change.
            this.EnableEvents = true;
        }

        /// <summary>
        /// Converts each control back to storage units. For example, 2.5 in the rolling box is
        /// stored as 0.025, and a speed whose conversion gives 8.3333 is stored as 8.33.
        /// </summary>
        public override bool SaveData(out string error)
        {
            error = "";
            // When nothing was changed, no setting is written.
            if (this.Dirty)   // save only if something has changed by the user
            {
                // rolling
                double rolling = Convert.ToDouble(this.textBoxRolling.Value);
                rolling /= 100;   // units are in percent
                if (GeneralSettings.DefaultRollingResistance != rolling)
                {
                    GeneralSettings.DefaultRollingResistance = rolling;
                }
                // speed up
                double speed_up = Convert.ToDouble(this.textBoxSpeedUp.Value);
                // Rounded to two decimals so a value that round-trips through the display unit
                // compares equal to the stored one.
                speed_up = Math.Round(this.ModelData.Settings.Convert2MetersPerSecond(speed_up), 2);
                if (GeneralSettings.DefaultSpeedLimitUp != speed_up)
                {
                    GeneralSettings.DefaultSpeedLimitUp = speed_up;
                }
                // speed down
                double speed_down = Convert.ToDouble(this.textBoxSpeedDown.Value);
                speed_down = Math.Round(this.ModelData.Settings.Convert2MetersPerSecond(speed_down), 2);
                if (GeneralSettings.DefaultSpeedLimitDown != speed_down)
                {
                    GeneralSettings.DefaultSpeedLimitDown = speed_down;
                }
                // default double lanes
                GeneralSettings.DefaultDoubleLanes = this.checkBoxDoubleLanes.Checked;
                // default meeting mode for vehicles
                this.ModelData.Settings.DefaultMeetingModeForVehicles = (MeetingModeEnum)this.comboBoxMeetingModeForVehicles.SelectedIndex;
            }
            if (error == "")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Wired to the double-lanes box in InitializeComponent; it updates the combo first and
        /// then passes the change on like any other control.
        /// </summary>
        private void checkBoxDoubleLanes_CheckedChanged(object sender, EventArgs e)
        {
            // Meeting mode is disabled while double lanes is checked.
            this.comboBoxMeetingModeForVehicles.Enabled = !this.checkBoxDoubleLanes.Checked;
            OnControlValueChanged(sender, e);
        }

        private void checkBoxAllowVehiclesToMeet_CheckedChanged(object sender, EventArgs e)
        {
            OnControlValueChanged(sender, e);
        }

        /// <summary>
        /// The meeting-mode combo's SelectedIndexChanged is wired straight to this method, while
        /// the double-lanes box reaches it through its own handler.
        /// </summary>
        protected override void OnControlValueChanged(object sender, EventArgs e)
        {
            base.OnControlValueChanged(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls; the initial Values set here are replaced by LoadData
        /// when the constructor runs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultHaulwaySettingsOptionsControl));
            this.groupBoxDefaultHaulwaySettings = new System.Windows.Forms.GroupBox();
            this.comboBoxMeetingModeForVehicles = new System.Windows.Forms.ComboBox();
            this.labelDefaultMeetingModeForVehicles = new System.Windows.Forms.Label();
            this.labelHaulway = new System.Windows.Forms.Label();
            this.labelDefaultSpeedLimitDown = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.textBoxSpeedUp = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxRolling = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxDoubleLanes = new System.Windows.Forms.CheckBox();
            this.labelDefaultSpeedLimitUp = new System.Windows.Forms.Label();
            this.textBoxSpeedDown = new C1.Win.C1Input.C1NumericEdit();
            this.labelRolling = new System.Windows.Forms.Label();
            this.groupBoxDefaultHaulwaySettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxRolling)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedDown)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxDefaultHaulwaySettings
            // 
            this.groupBoxDefaultHaulwaySettings.Controls.Add(this.comboBoxMeetingModeForVehicles);
            this.groupBoxDefaultHaulwaySettings.Controls.Add(this.labelDefaultMeetingModeForVehicles);
            this.groupBoxDefaultHaulwaySettings.Controls.Add(this.labelHaulway);
            this.groupBoxDefaultHaulwaySettings.Controls.Add(this.labelDefaultSpeedLimitDown);
            this.groupBoxDefaultHaulwaySettings.Controls.Add(this.pictureBox1);
            this.groupBoxDefaultHaulwaySettings.Controls.Add(this.textBoxSpeedUp);
            this.groupBoxDefaultHaulwaySettings.Controls.Add(this.textBoxRolling);
            this.groupBoxDefaultHaulwaySettings.Controls.Add(this.checkBoxDoubleLanes);
            this.groupBoxDefaultHaulwaySettings.Controls.Add(this.labelDefaultSpeedLimitUp);
            this.groupBoxDefaultHaulwaySettings.Controls.Add(this.textBoxSpeedDown);
            this.groupBoxDefaultHaulwaySettings.Controls.Add(this.labelRolling);
            this.groupBoxDefaultHaulwaySettings.Location = new System.Drawing.Point(12, 13);
            this.groupBoxDefaultHaulwaySettings.Name = "groupBoxDefaultHaulwaySettings";
            this.groupBoxDefaultHaulwaySettings.Size = new System.Drawing.Size(373, 200);
            this.groupBoxDefaultHaulwaySettings.TabIndex = 0;
            this.groupBoxDefaultHaulwaySettings.TabStop = false;
            this.groupBoxDefaultHaulwaySettings.Text = "Default haulway settings";
            // 
            // comboBoxMeetingModeForVehicles
            // 
            this.comboBoxMeetingModeForVehicles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMeetingModeForVehicles.FormattingEnabled = true;
            this.comboBoxMeetingModeForVehicles.Location = new System.Drawing.Point(218, 176);
            this.comboBoxMeetingModeForVehicles.Name = "comboBoxMeetingModeForVehicles";
            this.comboBoxMeetingModeForVehicles.Size = new System.Drawing.Size(149, 21);
            this.comboBoxMeetingModeForVehicles.TabIndex = 28;
            this.comboBoxMeetingModeForVehicles.SelectedIndexChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelDefaultMeetingModeForVehicles
            // 
            this.labelDefaultMeetingModeForVehicles.BackColor = System.Drawing.Color.Transparent;
            this.labelDefaultMeetingModeForVehicles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDefaultMeetingModeForVehicles.Location = new System.Drawing.Point(6, 181);
            this.labelDefaultMeetingModeForVehicles.Name = "labelDefaultMeetingModeForVehicles";
            this.labelDefaultMeetingModeForVehicles.Size = new System.Drawing.Size(200, 16);
            this.labelDefaultMeetingModeForVehicles.TabIndex = 27;
            this.labelDefaultMeetingModeForVehicles.Text = "Default meeting mode for vehicles";
            // 
            // labelHaulway
            // 
            this.labelHaulway.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHaulway.Location = new System.Drawing.Point(6, 27);
            this.labelHaulway.Name = "labelHaulway";
            this.labelHaulway.Size = new System.Drawing.Size(240, 40);
            this.labelHaulway.TabIndex = 17;
            this.labelHaulway.Text = "Applies to newly created sections, either imported or drawn. These can be overrid" +
    "den in any haulway section by specifying local settings in Mine layout.";
            // 
            // labelDefaultSpeedLimitDown
            // 
            this.labelDefaultSpeedLimitDown.BackColor = System.Drawing.Color.Transparent;
            this.labelDefaultSpeedLimitDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDefaultSpeedLimitDown.Location = new System.Drawing.Point(6, 124);
            this.labelDefaultSpeedLimitDown.Name = "labelDefaultSpeedLimitDown";
            this.labelDefaultSpeedLimitDown.Size = new System.Drawing.Size(200, 16);
            this.labelDefaultSpeedLimitDown.TabIndex = 23;
            this.labelDefaultSpeedLimitDown.Text = "Default speed limit down";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(254, 27);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 24;
            this.pictureBox1.TabStop = false;
            // 
            // textBoxSpeedUp
            // 
            this.textBoxSpeedUp.DataType = typeof(int);
            this.textBoxSpeedUp.EditMask = "####";
            this.textBoxSpeedUp.ErrorInfo.CanLoseFocus = true;
            this.textBoxSpeedUp.ErrorInfo.ShowErrorMessage = false;
            this.textBoxSpeedUp.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxSpeedUp.Location = new System.Drawing.Point(218, 96);
            this.textBoxSpeedUp.Name = "textBoxSpeedUp";
            this.textBoxSpeedUp.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((long)(1)), null, true, true)});
            this.textBoxSpeedUp.Size = new System.Drawing.Size(56, 21);
            this.textBoxSpeedUp.TabIndex = 20;
            this.textBoxSpeedUp.Tag = null;
            this.textBoxSpeedUp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedUp.Value = 10;
            this.textBoxSpeedUp.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // textBoxRolling
            // 
            this.textBoxRolling.CustomFormat = "#0.# \'%\'";
            this.textBoxRolling.DataType = typeof(double);
            this.textBoxRolling.ErrorInfo.CanLoseFocus = true;
            this.textBoxRolling.ErrorInfo.ShowErrorMessage = false;
            this.textBoxRolling.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxRolling.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxRolling.Location = new System.Drawing.Point(218, 70);
            this.textBoxRolling.Name = "textBoxRolling";
            this.textBoxRolling.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((double)(0)), 99.9, true, true)});
            this.textBoxRolling.Size = new System.Drawing.Size(56, 21);
            this.textBoxRolling.TabIndex = 18;
            this.textBoxRolling.Tag = null;
            this.textBoxRolling.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxRolling.Value = ((double)(0));
            this.textBoxRolling.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            // 
            // checkBoxDoubleLanes
            // 
            this.checkBoxDoubleLanes.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxDoubleLanes.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxDoubleLanes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxDoubleLanes.Location = new System.Drawing.Point(6, 147);
            this.checkBoxDoubleLanes.Name = "checkBoxDoubleLanes";
            this.checkBoxDoubleLanes.Size = new System.Drawing.Size(228, 24);
            this.checkBoxDoubleLanes.TabIndex = 25;
            this.checkBoxDoubleLanes.Text = "Default double lanes";
            this.checkBoxDoubleLanes.UseVisualStyleBackColor = false;
            this.checkBoxDoubleLanes.CheckedChanged += new System.EventHandler(this.checkBoxDoubleLanes_CheckedChanged);
            // 
            // labelDefaultSpeedLimitUp
            // 
            this.labelDefaultSpeedLimitUp.BackColor = System.Drawing.Color.Transparent;
            this.labelDefaultSpeedLimitUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDefaultSpeedLimitUp.Location = new System.Drawing.Point(6, 99);
            this.labelDefaultSpeedLimitUp.Name = "labelDefaultSpeedLimitUp";
            this.labelDefaultSpeedLimitUp.Size = new System.Drawing.Size(240, 16);
            this.labelDefaultSpeedLimitUp.TabIndex = 21;
            this.labelDefaultSpeedLimitUp.Text = "Default speed limit up";
            // 
            // textBoxSpeedDown
            // 
            this.textBoxSpeedDown.DataType = typeof(int);
            this.textBoxSpeedDown.EditMask = "####";
            this.textBoxSpeedDown.ErrorInfo.CanLoseFocus = true;
            this.textBoxSpeedDown.ErrorInfo.ShowErrorMessage = false;
            this.textBoxSpeedDown.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxSpeedDown.Location = new System.Drawing.Point(218, 122);
            this.textBoxSpeedDown.Name = "textBoxSpeedDown";
            this.textBoxSpeedDown.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((long)(1)), null, true, true)});
            this.textBoxSpeedDown.Size = new System.Drawing.Size(56, 21);
            this.textBoxSpeedDown.TabIndex = 22;
            this.textBoxSpeedDown.Tag = null;
            this.textBoxSpeedDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedDown.Value = 10;
            this.textBoxSpeedDown.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // labelRolling
            // 
            this.labelRolling.BackColor = System.Drawing.Color.Transparent;
            this.labelRolling.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRolling.Location = new System.Drawing.Point(6, 75);
            this.labelRolling.Name = "labelRolling";
            this.labelRolling.Size = new System.Drawing.Size(200, 16);
            this.labelRolling.TabIndex = 19;
            this.labelRolling.Text = "Default rolling resistance";
            // 
            // DefaultHaulwaySettingsOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxDefaultHaulwaySettings);
            this.Name = "DefaultHaulwaySettingsOptionsControl";
            this.Size = new System.Drawing.Size(402, 221);
            this.groupBoxDefaultHaulwaySettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxRolling)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedDown)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
