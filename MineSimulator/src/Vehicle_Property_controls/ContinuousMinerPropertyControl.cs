/*
 * Shows and edits the settings shared by the continuous miners in HostControl.Vehicles:
 * work-until-completed, buffer capacity and maximum cut length. PrintData loads the first miner's
 * values into the controls, converting kilograms and metres into the model's display units through
 * HostControl.ModelData.Settings. It marks controls whose values differ between miners with
 * MainForm.ColorDifferent. SaveData converts the entered values back to kilograms and metres and
 * writes them to every miner, touching only controls whose Tag is non-null. The numeric boxes and
 * the checkbox all report edits through ControlValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MineSimulator.Vehicle_Property_controls
{
    public class ContinuousMinerPropertyControl : VehiclePropertyPageBaseControl
    {
        private IContainer components;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelBufferCapacity;
        public C1.Win.C1Input.C1NumericEdit textBoxBufferCapacity;
        private System.Windows.Forms.CheckBox checkBoxWorkUntilComplete;
        private System.Windows.Forms.Label labelMaxCutLength;
        public C1.Win.C1Input.C1NumericEdit textBoxMaxCutLength;

        public ContinuousMinerPropertyControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The tab-name constructor marks the page as vehicle-specific before the child controls
        /// are built.
        /// </summary>
        public ContinuousMinerPropertyControl(string tabName)
            : base(tabName)
        {
            PageType = PageTypeEnum.VehicleSpecific;
            InitializeComponent();
        }

        public override void PrintData()
        {
            //Suppress events
            EnableEvents = false;

            SyvoLia.Baseclasses.ContinuousMinerVehicle veh0 = null;

            //Flag the controls defaults
            ResetBackgroundColor(null);

            // Each miner is compared with the previous one, so the first miner fills the controls
            // and later differences only recolour them. Miners with differing cut lengths leave
            // the first one's value shown, with a coloured box. If there are no miners, the
            // controls keep their earlier values.
            for (int i = 0; i < HostControl.Vehicles.Count; i++)
            {
                if (HostControl.Vehicles[i].Type != SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.ContinuousMiner) continue;

                SyvoLia.Baseclasses.ContinuousMinerVehicle veh = (SyvoLia.Baseclasses.ContinuousMinerVehicle)(object)HostControl.Vehicles[i];

                //work until completed
                if (veh0 == null) checkBoxWorkUntilComplete.Checked = veh.WorkUntilCompleted;
                else if (veh0.WorkUntilCompleted != veh.WorkUntilCompleted) checkBoxWorkUntilComplete.BackColor = MainForm.ColorDifferent;
                //Max bunker capacity
                if (veh0 == null) textBoxBufferCapacity.Value = Math.Round(HostControl.ModelData.Settings.Convert2SmallWeightFromKilos((double)veh.BufferCapacityInKilos), 0);
                else if (veh0.BufferCapacityInKilos != veh.BufferCapacityInKilos) textBoxBufferCapacity.BackColor = MainForm.ColorDifferent;

                //Max Cut Length
                if (veh0 == null) textBoxMaxCutLength.Value = HostControl.ModelData.Settings.Convert2SmallDistanceFromMeters(veh.MaxCutLengthInMeters);
                else if (veh0.MaxCutLengthInMeters != veh.MaxCutLengthInMeters) textBoxMaxCutLength.BackColor = MainForm.ColorDifferent;

                veh0 = veh;
            }

            // Called after every control has been filled and before events are switched back on.
            ResetTAG(Controls);

            //Reset events
            EnableEvents = true;
        }

        public override void SaveData()
        {
            base.SaveData();

            // The base save always runs, but vehicles are only written once the page has finished
            // loading.
            if (LoadComplete == false) return;

            SyvoLia.Baseclasses.ContinuousMinerVehicle veh = null;

            for (int i = 0; i < HostControl.Vehicles.Count; i++)
            {
                if (HostControl.Vehicles[i].Type != SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.ContinuousMiner) continue;

                // The cast through object lets the list element be converted to the miner type.
                veh = (SyvoLia.Baseclasses.ContinuousMinerVehicle)(object)HostControl.Vehicles[i];

                //work until completed                
                if (checkBoxWorkUntilComplete.Tag != null) veh.WorkUntilCompleted = checkBoxWorkUntilComplete.Checked;
                //Max Cut Length
                if (textBoxMaxCutLength.Tag != null) veh.MaxCutLengthInMeters = HostControl.ModelData.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxMaxCutLength.Value));

                //Bunker capacity 
                if (textBoxBufferCapacity.Tag != null) veh.BufferCapacityInKilos = (int)Math.Round(HostControl.ModelData.Settings.Convert2KilosFromSmallWeight((double)Convert.ToInt32(textBoxBufferCapacity.Value)));        
            }
        }

        public override void Clear()
        {
            base.Clear();
        }

        void SetHeight()
        {
        }

        protected override void OnLoaded(object sender, EventArgs e)
        {
            base.OnLoaded(sender, e);
        }

        private void VehicleGeneralPropertyControl_Resize(object sender, EventArgs e)
        {
        }

        private void OnControlValueChanged(object sender, EventArgs e)
        {
            // The checkbox's CheckedChanged and both numeric boxes' TextChanged are wired to this
            // handler.
            ControlValueChanged(sender, e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelBufferCapacity = new System.Windows.Forms.Label();
            this.textBoxBufferCapacity = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxWorkUntilComplete = new System.Windows.Forms.CheckBox();
            this.labelMaxCutLength = new System.Windows.Forms.Label();
            this.textBoxMaxCutLength = new C1.Win.C1Input.C1NumericEdit();
            this.panelLeft.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBufferCapacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaxCutLength)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.panel1);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(496, 244);
            this.panelLeft.TabIndex = 11;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBoxMaxCutLength);
            this.panel1.Controls.Add(this.labelMaxCutLength);
            this.panel1.Controls.Add(this.checkBoxWorkUntilComplete);
            this.panel1.Controls.Add(this.textBoxBufferCapacity);
            this.panel1.Controls.Add(this.labelBufferCapacity);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(496, 83);
            this.panel1.TabIndex = 5;
            // 
            // labelBufferCapacity
            // 
            this.labelBufferCapacity.Location = new System.Drawing.Point(3, 9);
            this.labelBufferCapacity.Name = "labelBufferCapacity";
            this.labelBufferCapacity.Size = new System.Drawing.Size(136, 16);
            this.labelBufferCapacity.TabIndex = 52;
            this.labelBufferCapacity.Text = "Buffer capacity (kg):";
            // 
            // textBoxBufferCapacity
            // 
            this.textBoxBufferCapacity.Location = new System.Drawing.Point(145, 6);
            this.textBoxBufferCapacity.Name = "textBoxBufferCapacity";
            this.textBoxBufferCapacity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxBufferCapacity.Size = new System.Drawing.Size(89, 20);
            this.textBoxBufferCapacity.TabIndex = 53;
            this.textBoxBufferCapacity.Tag = null;
            this.textBoxBufferCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Up;
            this.textBoxBufferCapacity.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // checkBoxWorkUntilComplete
            // 
            this.checkBoxWorkUntilComplete.AutoSize = true;
            this.checkBoxWorkUntilComplete.Location = new System.Drawing.Point(6, 28);
            this.checkBoxWorkUntilComplete.Name = "checkBoxWorkUntilComplete";
            this.checkBoxWorkUntilComplete.Size = new System.Drawing.Size(126, 17);
            this.checkBoxWorkUntilComplete.TabIndex = 54;
            this.checkBoxWorkUntilComplete.Text = "Work until completed";
            this.checkBoxWorkUntilComplete.UseVisualStyleBackColor = true;
            this.checkBoxWorkUntilComplete.CheckedChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelMaxCutLength
            // 
            this.labelMaxCutLength.Location = new System.Drawing.Point(3, 59);
            this.labelMaxCutLength.Name = "labelMaxCutLength";
            this.labelMaxCutLength.Size = new System.Drawing.Size(136, 16);
            this.labelMaxCutLength.TabIndex = 55;
            this.labelMaxCutLength.Text = "Max cut length(m):";
            // 
            // textBoxMaxCutLength
            // 
            this.textBoxMaxCutLength.Location = new System.Drawing.Point(170, 56);
            this.textBoxMaxCutLength.Name = "textBoxMaxCutLength";
            this.textBoxMaxCutLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxMaxCutLength.Size = new System.Drawing.Size(64, 20);
            this.textBoxMaxCutLength.TabIndex = 56;
            this.textBoxMaxCutLength.Tag = null;
            this.textBoxMaxCutLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Up;
            this.textBoxMaxCutLength.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // ContinuousMinerPropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelLeft);
            this.Name = "ContinuousMinerPropertyControl";
            this.Size = new System.Drawing.Size(496, 244);
            this.Resize += new System.EventHandler(this.VehicleGeneralPropertyControl_Resize);
            this.panelLeft.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBufferCapacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaxCutLength)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
