/*
 * Lets the user edit the cement tank settings of a shotcrete function, on top of the fields
 * inherited from the base function control. The constructor builds the layout, then loads the base
 * fields and then the tank values. LoadData shows the tank panel only for functions whose
 * SubFunctions is not Unknown. It converts stored litres and seconds into cubic metres and hours
 * for editing, and SaveData converts them back. EnableDirtyFlag is shared by loading and the
 * change handlers, so values set while loading do not mark the form dirty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using SyvoLia.Baseclasses;
namespace SimDataStorage.Controls
{
    /// <summary>
    /// The prepare-time box and both grids set up in InitializeComponent belong to the base
    /// control; this class only adds the tank panel.
    /// </summary>
    public class FunctionControlShotcrete : Controls.FunctionControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelCementProperties;
        private C1.Win.C1Input.C1NumericEdit textBoxMaxTimeUntilClean;
        private System.Windows.Forms.CheckBox checkBoxUnlimitedCapacity;
        private System.Windows.Forms.Label labelTankVolume;
        private System.Windows.Forms.Label labelMaxTimeUntilCleaning;
        private C1.Win.C1Input.C1NumericEdit textBoxTankVolume;

        protected override void Dispose(bool disposing)
        {
            // The container is released only on explicit disposal, and the base then disposes the
            // rest.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCementProperties = new System.Windows.Forms.Panel();
            this.textBoxMaxTimeUntilClean = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxUnlimitedCapacity = new System.Windows.Forms.CheckBox();
            this.labelTankVolume = new System.Windows.Forms.Label();
            this.labelMaxTimeUntilCleaning = new System.Windows.Forms.Label();
            this.textBoxTankVolume = new C1.Win.C1Input.C1NumericEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProductionActivityTimes)).BeginInit();
            this.panelCementProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaxTimeUntilClean)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTankVolume)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxPrepareTime
            // 
            this.textBoxPrepareTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                        new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                                                                  0,
                                                                                  0,
                                                                                  0,
                                                                                  0}), null, true, true),
                        new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                                                                  0,
                                                                                  0,
                                                                                  0,
                                                                                  0}), null, true, true),
                        new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                                                                  0,
                                                                                  0,
                                                                                  0,
                                                                                  0}), null, true, true),
                        new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                                                                  0,
                                                                                  0,
                                                                                  0,
                                                                                  0}), null, true, true),
                        new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                                                                  0,
                                                                                  0,
                                                                                  0,
                                                                                  0}), null, true, true),
                        new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                                                                  0,
                                                                                  0,
                                                                                  0,
                                                                                  0}), null, true, true),
                        new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                                                                  0,
                                                                                  0,
                                                                                  0,
                                                                                  0}), null, true, true),
                        new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                                                                  0,
                                                                                  0,
                                                                                  0,
                                                                                  0}), null, true, true)});
            // 
            // netFlexGridActivityTimes
            // 
            this.netFlexGridActivityTimes.Rows.Count = 1;
            this.netFlexGridActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridActivityTimes.Size = new System.Drawing.Size(226, 21);
            // 
            // netFlexGridProductionActivityTimes
            // 
            this.netFlexGridProductionActivityTimes.Rows.Count = 1;
            this.netFlexGridProductionActivityTimes.Rows.DefaultSize = 17;
            // 
            // panelCementProperties
            // 
            this.panelCementProperties.Controls.Add(this.textBoxMaxTimeUntilClean);
            this.panelCementProperties.Controls.Add(this.checkBoxUnlimitedCapacity);
            this.panelCementProperties.Controls.Add(this.labelTankVolume);
            this.panelCementProperties.Controls.Add(this.labelMaxTimeUntilCleaning);
            this.panelCementProperties.Controls.Add(this.textBoxTankVolume);
            this.panelCementProperties.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCementProperties.Location = new System.Drawing.Point(0, 220);
            this.panelCementProperties.Name = "panelCementProperties";
            this.panelCementProperties.Size = new System.Drawing.Size(232, 80);
            this.panelCementProperties.TabIndex = 13;
            // 
            // textBoxMaxTimeUntilClean
            // 
            this.textBoxMaxTimeUntilClean.DataType = typeof(double);
            this.textBoxMaxTimeUntilClean.Enabled = false;
            this.textBoxMaxTimeUntilClean.Location = new System.Drawing.Point(160, 56);
            this.textBoxMaxTimeUntilClean.Name = "textBoxMaxTimeUntilClean";
            this.textBoxMaxTimeUntilClean.Size = new System.Drawing.Size(64, 20);
            this.textBoxMaxTimeUntilClean.TabIndex = 2;
            this.textBoxMaxTimeUntilClean.Tag = null;
            this.textBoxMaxTimeUntilClean.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxMaxTimeUntilClean.ValueChanged += new System.EventHandler(this.ShotcreteValuesChanged);
            // 
            // checkBoxUnlimitedCapacity
            // 
            this.checkBoxUnlimitedCapacity.Location = new System.Drawing.Point(0, 8);
            this.checkBoxUnlimitedCapacity.Name = "checkBoxUnlimitedCapacity";
            this.checkBoxUnlimitedCapacity.Size = new System.Drawing.Size(136, 16);
            this.checkBoxUnlimitedCapacity.TabIndex = 0;
            this.checkBoxUnlimitedCapacity.Text = "Unlimited capacity";
            this.checkBoxUnlimitedCapacity.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedCapacity_CheckedChanged);
            // 
            // labelTankVolume
            // 
            this.labelTankVolume.Enabled = false;
            this.labelTankVolume.Location = new System.Drawing.Point(16, 35);
            this.labelTankVolume.Name = "labelTankVolume";
            this.labelTankVolume.Size = new System.Drawing.Size(136, 16);
            this.labelTankVolume.TabIndex = 0;
            this.labelTankVolume.Text = "Tank volume (m3):";
            // 
            // labelMaxTimeUntilCleaning
            // 
            this.labelMaxTimeUntilCleaning.Enabled = false;
            this.labelMaxTimeUntilCleaning.Location = new System.Drawing.Point(16, 59);
            this.labelMaxTimeUntilCleaning.Name = "labelMaxTimeUntilCleaning";
            this.labelMaxTimeUntilCleaning.Size = new System.Drawing.Size(152, 16);
            this.labelMaxTimeUntilCleaning.TabIndex = 0;
            this.labelMaxTimeUntilCleaning.Text = "Max time until clean tank (h):";
            // 
            // textBoxTankVolume
            // 
            this.textBoxTankVolume.DataType = typeof(double);
            this.textBoxTankVolume.Enabled = false;
            this.textBoxTankVolume.Location = new System.Drawing.Point(160, 32);
            this.textBoxTankVolume.Name = "textBoxTankVolume";
            this.textBoxTankVolume.Size = new System.Drawing.Size(64, 20);
            this.textBoxTankVolume.TabIndex = 1;
            this.textBoxTankVolume.Tag = null;
            this.textBoxTankVolume.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxTankVolume.ValueChanged += new System.EventHandler(this.ShotcreteValuesChanged);
            // 
            // FunctionControlShotcrete
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.panelCementProperties);
            this.Name = "FunctionControlShotcrete";
            this.Size = new System.Drawing.Size(232, 301);
            this.Controls.SetChildIndex(this.panelCementProperties, 0);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProductionActivityTimes)).EndInit();
            this.panelCementProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaxTimeUntilClean)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTankVolume)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The base load runs before the shotcrete load, which reads TheFunction as
        /// FunctionInfoShotcrete.
        /// </summary>
        public FunctionControlShotcrete(FunctionInfo function, bool production, DirtyDelegate callback)
            : base(function,production,callback)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Both loads run after InitializeComponent because they write into the controls it
            // creates.
            base.LoadData(function);
            this.LoadData(function);
        }

        /// <summary>
        /// Load data from a function.
        /// </summary>
        public void LoadData(FunctionInfo function)
        {
            // Kept false while the loaded values are written to the controls, so the load itself
            // does not mark the form dirty.
            EnableDirtyFlag = false;
            // TheFunction is cast to FunctionInfoShotcrete only in this branch, so Unknown
            // functions never need to be that type.
            if (function.SubFunctions != FunctionInfo.SubTypeEnum.Unknown)
            {
                panelCementProperties.Visible = true;
                // TankVolumeInLitres is stored in litres but edited in cubic metres, so 2500 L
                // shows as 2.5.
                textBoxTankVolume.Value = ((FunctionInfoShotcrete) TheFunction).TankVolumeInLitres / 1000d;
                // MaxTime4Cement is stored in seconds but edited in hours, so 7200 s shows as 2.
                textBoxMaxTimeUntilClean.Value = ((FunctionInfoShotcrete) TheFunction).MaxTime4Cement / 3600d;
                checkBoxUnlimitedCapacity.Checked = ((FunctionInfoShotcrete) TheFunction).UnlimitedCapacity;
                // Setting Checked to the value it already has raises no CheckedChanged, so this
                // call makes the enabled state of the inputs match the loaded flag.
                checkBoxUnlimitedCapacity_CheckedChanged(null, null);
            }
            else
            {
                panelCementProperties.Visible = false;
                // The hidden panel still counts toward Height, so the control is shrunk by the
                // panel's height to avoid a blank band.
                this.Height -= panelCementProperties.Height;
            }
            // The flag is turned back on only after every value has been written, so later edits
            // reach ShotcreteValuesChanged and mark the form dirty.
            EnableDirtyFlag = true;
        }

        /// <summary>
        /// Save data to function
        /// </summary>
        public override void SaveData()
        {
            // The inherited values are saved first. The int casts then truncate, so 2.5005 m3
            // becomes 2500 L and 0.0001 h becomes 0 s.
            base.SaveData();
            // Only subtyped functions show the shotcrete panel; for Unknown its values are never
            // written back.
            if (TheFunction.SubFunctions != FunctionInfo.SubTypeEnum.Unknown)
            {
                ((FunctionInfoShotcrete) TheFunction).TankVolumeInLitres = (int) (Convert.ToDouble(textBoxTankVolume.Value) * 1000);
                ((FunctionInfoShotcrete) TheFunction).MaxTime4Cement = (int) (Convert.ToDouble(textBoxMaxTimeUntilClean.Value) * 3600);
                ((FunctionInfoShotcrete) TheFunction).UnlimitedCapacity = checkBoxUnlimitedCapacity.Checked;
            }
        }

        /// <summary>
        /// set the dirty flag when the shotcrete values are changed
        /// call callback function to mark data as 'dirty' in the form that contains this control
        /// </summary>
        private void ShotcreteValuesChanged(object sender, EventArgs e)
        {
            // While LoadData runs, EnableDirtyFlag is false, so values set by code neither set
            // Dirty nor call the callback.
            if (EnableDirtyFlag)
            {
                Dirty = true;
                // The callback is optional; when it is null, only the local Dirty flag records the
                // change.
                if (DirtyCallback != null)
                    DirtyCallback();
            }
        }

        private void checkBoxUnlimitedCapacity_CheckedChanged(object sender, EventArgs e)
        {
            // Tank volume and clean-time inputs only apply with limited capacity, so they are
            // disabled while Unlimited capacity is checked.
            labelTankVolume.Enabled = labelMaxTimeUntilCleaning.Enabled = textBoxTankVolume.Enabled = textBoxMaxTimeUntilClean.Enabled =
                !checkBoxUnlimitedCapacity.Checked;
            // When LoadData calls this directly the flag is false, so only a toggle made after
            // loading marks the form dirty.
            if (EnableDirtyFlag)
                ShotcreteValuesChanged(null, null);
        }
    }
}
