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

	partial class LoaderPropertyControl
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
        private System.Windows.Forms.CheckBox checkBoxPrioritizeWorkAtFace;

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
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxTrammingCapacity = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxUseFillFactor = new System.Windows.Forms.CheckBox();
            this.labelTrammingCapacity = new System.Windows.Forms.Label();
            this.checkBoxPrioritizeWorkAtFace = new System.Windows.Forms.CheckBox();
            this.panelLeft.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTrammingCapacity)).BeginInit();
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
            this.panel1.Controls.Add(this.checkBoxPrioritizeWorkAtFace);
            this.panel1.Controls.Add(this.textBoxTrammingCapacity);
            this.panel1.Controls.Add(this.checkBoxUseFillFactor);
            this.panel1.Controls.Add(this.labelTrammingCapacity);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(496, 79);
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
            // checkBoxPrioritizeWorkAtFace
            // 
            this.checkBoxPrioritizeWorkAtFace.Location = new System.Drawing.Point(3, 51);
            this.checkBoxPrioritizeWorkAtFace.Name = "checkBoxPrioritizeWorkAtFace";
            this.checkBoxPrioritizeWorkAtFace.Size = new System.Drawing.Size(388, 16);
            this.checkBoxPrioritizeWorkAtFace.TabIndex = 5;
            this.checkBoxPrioritizeWorkAtFace.Text = "Prioritize work at face (abort non-prioritized work when face available)";
            this.checkBoxPrioritizeWorkAtFace.CheckedChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // LoaderPropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelLeft);
            this.Name = "LoaderPropertyControl";
            this.Size = new System.Drawing.Size(496, 244);
            this.Resize += new System.EventHandler(this.VehicleGeneralPropertyControl_Resize);
            this.panelLeft.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTrammingCapacity)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		#endregion

	}
}
