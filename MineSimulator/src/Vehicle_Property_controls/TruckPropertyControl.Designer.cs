using MineSimulator;
using MineSimulator.Controls;
namespace MineSimulator.Vehicle_Property_controls
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using C1.Win.C1FlexGrid;
	using C1.Win.C1Input;
	using C1.Win.C1SuperTooltip;
	using C1.Win.C1FlexGrid.Util;

	partial class TruckPropertyControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Component Designer generated code
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.CheckBox checkBoxUseFillFactor;
        private System.Windows.Forms.Label labelTrammingCapacity;
        public C1NumericEdit textBoxTrammingCapacity;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelBackfill;
        private System.Windows.Forms.Label labelCheckBackfill;
        private System.Windows.Forms.Label labelPercentageBackfill;
        private C1.Win.C1Input.C1NumericEdit textBoxBackfillCheckPercentage;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label labelIdleLocation;
        private System.Windows.Forms.ComboBox comboBoxIdleLocation;
        private System.Windows.Forms.Label labelInfo;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Kod genererad av Windows Form Designer

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.comboBoxIdleLocation = new System.Windows.Forms.ComboBox();
            this.labelIdleLocation = new System.Windows.Forms.Label();
            this.panelBackfill = new System.Windows.Forms.Panel();
            this.textBoxBackfillCheckPercentage = new C1.Win.C1Input.C1NumericEdit();
            this.labelPercentageBackfill = new System.Windows.Forms.Label();
            this.labelCheckBackfill = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxTrammingCapacity = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxUseFillFactor = new System.Windows.Forms.CheckBox();
            this.labelTrammingCapacity = new System.Windows.Forms.Label();
            this.labelInfo = new System.Windows.Forms.Label();
            this.panelLeft.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panelBackfill.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBackfillCheckPercentage)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTrammingCapacity)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.panel3);
            this.panelLeft.Controls.Add(this.panelBackfill);
            this.panelLeft.Controls.Add(this.panel1);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(496, 244);
            this.panelLeft.TabIndex = 11;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.comboBoxIdleLocation);
            this.panel3.Controls.Add(this.labelIdleLocation);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 107);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(496, 38);
            this.panel3.TabIndex = 7;
            // 
            // comboBoxIdleLocation
            // 
            this.comboBoxIdleLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIdleLocation.Location = new System.Drawing.Point(117, 10);
            this.comboBoxIdleLocation.Name = "comboBoxIdleLocation";
            this.comboBoxIdleLocation.Size = new System.Drawing.Size(121, 21);
            this.comboBoxIdleLocation.TabIndex = 22;
            this.comboBoxIdleLocation.SelectedIndexChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelIdleLocation
            // 
            this.labelIdleLocation.Location = new System.Drawing.Point(3, 13);
            this.labelIdleLocation.Name = "labelIdleLocation";
            this.labelIdleLocation.Size = new System.Drawing.Size(136, 16);
            this.labelIdleLocation.TabIndex = 21;
            this.labelIdleLocation.Text = "Idle location:";
            // 
            // panelBackfill
            // 
            this.panelBackfill.Controls.Add(this.textBoxBackfillCheckPercentage);
            this.panelBackfill.Controls.Add(this.labelPercentageBackfill);
            this.panelBackfill.Controls.Add(this.labelCheckBackfill);
            this.panelBackfill.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBackfill.Location = new System.Drawing.Point(0, 54);
            this.panelBackfill.Name = "panelBackfill";
            this.panelBackfill.Size = new System.Drawing.Size(496, 53);
            this.panelBackfill.TabIndex = 6;
            this.panelBackfill.Visible = false;
            // 
            // textBoxBackfillCheckPercentage
            // 
            this.textBoxBackfillCheckPercentage.CustomFormat = "##0";
            this.textBoxBackfillCheckPercentage.DataType = typeof(double);
            this.textBoxBackfillCheckPercentage.ErrorInfo.CanLoseFocus = true;
            this.textBoxBackfillCheckPercentage.ErrorInfo.ShowErrorMessage = false;
            this.textBoxBackfillCheckPercentage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxBackfillCheckPercentage.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxBackfillCheckPercentage.Location = new System.Drawing.Point(166, 23);
            this.textBoxBackfillCheckPercentage.Name = "textBoxBackfillCheckPercentage";
            this.textBoxBackfillCheckPercentage.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0d, 100d, true, true)});
            this.textBoxBackfillCheckPercentage.Size = new System.Drawing.Size(72, 20);
            this.textBoxBackfillCheckPercentage.TabIndex = 14;
            this.textBoxBackfillCheckPercentage.Tag = null;
            this.textBoxBackfillCheckPercentage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxBackfillCheckPercentage.Value = 0d;
            this.textBoxBackfillCheckPercentage.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxBackfillCheckPercentage.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelPercentageBackfill
            // 
            this.labelPercentageBackfill.AutoSize = true;
            this.labelPercentageBackfill.Location = new System.Drawing.Point(3, 26);
            this.labelPercentageBackfill.Name = "labelPercentageBackfill";
            this.labelPercentageBackfill.Size = new System.Drawing.Size(110, 13);
            this.labelPercentageBackfill.TabIndex = 13;
            this.labelPercentageBackfill.Text = "Percentage to check:";
            // 
            // labelCheckBackfill
            // 
            this.labelCheckBackfill.AutoSize = true;
            this.labelCheckBackfill.Location = new System.Drawing.Point(3, 3);
            this.labelCheckBackfill.Name = "labelCheckBackfill";
            this.labelCheckBackfill.Size = new System.Drawing.Size(208, 13);
            this.labelCheckBackfill.TabIndex = 12;
            this.labelCheckBackfill.Text = "Check backfill work after dump to recipient";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelInfo);
            this.panel1.Controls.Add(this.textBoxTrammingCapacity);
            this.panel1.Controls.Add(this.checkBoxUseFillFactor);
            this.panel1.Controls.Add(this.labelTrammingCapacity);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(496, 54);
            this.panel1.TabIndex = 5;
            // 
            // textBoxTrammingCapacity
            // 
            this.textBoxTrammingCapacity.Location = new System.Drawing.Point(166, 3);
            this.textBoxTrammingCapacity.Name = "textBoxTrammingCapacity";
            this.textBoxTrammingCapacity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        1,
                        0,
                        0,
                        0}), null, true, true)});
            this.textBoxTrammingCapacity.Size = new System.Drawing.Size(72, 20);
            this.textBoxTrammingCapacity.TabIndex = 4;
            this.textBoxTrammingCapacity.Tag = null;
            this.textBoxTrammingCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxTrammingCapacity.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // checkBoxUseFillFactor
            // 
            this.checkBoxUseFillFactor.Location = new System.Drawing.Point(3, 29);
            this.checkBoxUseFillFactor.Name = "checkBoxUseFillFactor";
            this.checkBoxUseFillFactor.Size = new System.Drawing.Size(176, 16);
            this.checkBoxUseFillFactor.TabIndex = 2;
            this.checkBoxUseFillFactor.Text = "Use fill factor";
            this.checkBoxUseFillFactor.CheckedChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelTrammingCapacity
            // 
            this.labelTrammingCapacity.Location = new System.Drawing.Point(0, 6);
            this.labelTrammingCapacity.Name = "labelTrammingCapacity";
            this.labelTrammingCapacity.Size = new System.Drawing.Size(160, 16);
            this.labelTrammingCapacity.TabIndex = 3;
            this.labelTrammingCapacity.Text = "Tramming capacity (kg):";
            // 
            // labelInfo
            // 
            this.labelInfo.ForeColor = System.Drawing.Color.Red;
            this.labelInfo.Location = new System.Drawing.Point(255, 7);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(238, 44);
            this.labelInfo.TabIndex = 5;
            this.labelInfo.Text = "Note! Load times for a truck when no loader is used is set in each location\'s pro" +
                "perties";
            // 
            // TruckPropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelLeft);
            this.Name = "TruckPropertyControl";
            this.Size = new System.Drawing.Size(496, 244);
            this.Resize += new System.EventHandler(this.VehicleGeneralPropertyControl_Resize);
            this.panelLeft.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panelBackfill.ResumeLayout(false);
            this.panelBackfill.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBackfillCheckPercentage)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTrammingCapacity)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		#endregion

	}
}
