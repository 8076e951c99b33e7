/*
 * Shows and edits the settings shared by the concrete vehicles in HostControl.Vehicles on one
 * property page. PrintData copies the first concrete vehicle's values into the controls,
 * converting litres to cubic metres and seconds to hours. It colours any control whose value
 * differs between vehicles. SaveData converts the values back and writes them to every concrete
 * vehicle, skipping any control whose Tag is null. The unlimited-capacity box switches the two
 * numeric fields and their labels on and off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MineSimulator.Vehicle_Property_controls
{
	public class ConcretePropertyControl : VehiclePropertyPageBaseControl
	{
		private IContainer components;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox checkBoxUnlimitedCapacity;
		private System.Windows.Forms.Label labelTankVolume;
		private System.Windows.Forms.Label labelMaxTimeUntilCleaning;
		private C1.Win.C1Input.C1NumericEdit textBoxTankVolume;
		private C1.Win.C1Input.C1NumericEdit textBoxMaxTimeUntilClean;

		public ConcretePropertyControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The tab-name constructor marks the page as vehicle-specific before the child controls
		/// are built.
		/// </summary>
		public ConcretePropertyControl(string tabName)
			: base(tabName)
		{
			PageType = PageTypeEnum.VehicleSpecific;
			InitializeComponent();
		}

		public override void PrintData()
		{
			//Suppress events
			EnableEvents = false;

			SyvoLia.Baseclasses.ConcreteVehicle veh0 = null;

			//Flag the controls defaults
			ResetBackgroundColor(null);

			// Each concrete vehicle is compared with the one before it, not with the first. The
			// first vehicle fills the controls and any later difference only recolours them. With
			// no concrete vehicle the controls keep whatever values they already held. For
			// example, 8000 litres shows as 8 and 7200 seconds shows as 2.
			for (int i = 0; i < HostControl.Vehicles.Count; i++)
			{
				if (HostControl.Vehicles[i].Type != SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.Concrete) continue;

				// The cast goes through object so the list element can be converted to the
				// concrete vehicle type.
				SyvoLia.Baseclasses.ConcreteVehicle veh = (SyvoLia.Baseclasses.ConcreteVehicle)(object)HostControl.Vehicles[i];

				//Unlimited Capacity
				if (veh0 == null) checkBoxUnlimitedCapacity.Checked = veh.UnlimitedCapacity;
				else if (veh0.UnlimitedCapacity != veh.UnlimitedCapacity) checkBoxUnlimitedCapacity.BackColor = MainForm.ColorDifferent;

				//Tank Volume
				if (veh0 == null) textBoxTankVolume.Value = (double)veh.TankVolumeInLitres / 1000;
				else if (veh0.TankVolumeInLitres != veh.TankVolumeInLitres) textBoxTankVolume.BackColor = MainForm.ColorDifferent;

				//max Time till cleaning
				if (veh0 == null) textBoxMaxTimeUntilClean.Value = (double)veh.MaxTime4Cement / 3600;
				else if (veh0.MaxTime4Cement != veh.MaxTime4Cement) textBoxMaxTimeUntilClean.BackColor = MainForm.ColorDifferent;

				veh0 = veh;
			}

			// Runs once all values are in the controls and while events are still switched off.
			ResetTAG(Controls);

			//Reset events
			EnableEvents = true;
		}

		public override void SaveData()
		{
			base.SaveData();

			// The base save always runs, but no vehicle is changed until the page has finished
			// loading.
			if (LoadComplete == false) return;

			SyvoLia.Baseclasses.ConcreteVehicle veh = null;

			for (int i = 0; i < HostControl.Vehicles.Count; i++)
			{
				if (HostControl.Vehicles[i].Type != SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.Concrete) continue;

				veh = (SyvoLia.Baseclasses.ConcreteVehicle)(object)HostControl.Vehicles[i];

				if (checkBoxUnlimitedCapacity.Tag != null) veh.UnlimitedCapacity = checkBoxUnlimitedCapacity.Checked;
				
				// Cubic metres go back to litres and the int cast drops any fraction, so 8.5
				// becomes 8500 and 8.0005 becomes 8000.
				if (textBoxTankVolume.Tag != null) veh.TankVolumeInLitres = (int)(Convert.ToDouble(textBoxTankVolume.Value) * 1000);

				// Hours go back to seconds the same way, so 1.5 becomes 5400.
				if (textBoxMaxTimeUntilClean.Tag != null) veh.MaxTime4Cement = (int)(Convert.ToDouble(textBoxMaxTimeUntilClean.Value) * 3600);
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
			ControlValueChanged(sender, e);
		}

		private void checkBoxUnlimitedCapacity_CheckedChanged(object sender, EventArgs e)
		{                      
			// The numeric fields and labels are disabled while capacity is unlimited. This is set
			// directly in the handler, so it follows the box even when PrintData changes the
			// checked state.
			labelTankVolume.Enabled=labelMaxTimeUntilCleaning.Enabled=textBoxTankVolume.Enabled=textBoxMaxTimeUntilClean.Enabled = !checkBoxUnlimitedCapacity.Checked;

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
            this.checkBoxUnlimitedCapacity = new System.Windows.Forms.CheckBox();
            this.labelTankVolume = new System.Windows.Forms.Label();
            this.labelMaxTimeUntilCleaning = new System.Windows.Forms.Label();
            this.textBoxTankVolume = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxMaxTimeUntilClean = new C1.Win.C1Input.C1NumericEdit();
            this.panelLeft.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTankVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaxTimeUntilClean)).BeginInit();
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
            this.panel1.Controls.Add(this.textBoxMaxTimeUntilClean);
            this.panel1.Controls.Add(this.textBoxTankVolume);
            this.panel1.Controls.Add(this.labelTankVolume);
            this.panel1.Controls.Add(this.labelMaxTimeUntilCleaning);
            this.panel1.Controls.Add(this.checkBoxUnlimitedCapacity);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(496, 82);
            this.panel1.TabIndex = 5;
            // 
            // checkBoxUnlimitedCapacity
            // 
            this.checkBoxUnlimitedCapacity.Checked = true;
            this.checkBoxUnlimitedCapacity.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUnlimitedCapacity.Location = new System.Drawing.Point(3, 3);
            this.checkBoxUnlimitedCapacity.Name = "checkBoxUnlimitedCapacity";
            this.checkBoxUnlimitedCapacity.Size = new System.Drawing.Size(144, 16);
            this.checkBoxUnlimitedCapacity.TabIndex = 2;
            this.checkBoxUnlimitedCapacity.Text = "Unlimited capacity";
            this.checkBoxUnlimitedCapacity.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedCapacity_CheckedChanged);
            // 
            // labelTankVolume
            // 
            this.labelTankVolume.Enabled = false;
            this.labelTankVolume.Location = new System.Drawing.Point(21, 31);
            this.labelTankVolume.Name = "labelTankVolume";
            this.labelTankVolume.Size = new System.Drawing.Size(136, 16);
            this.labelTankVolume.TabIndex = 4;
            this.labelTankVolume.Text = "Tank volume (m3):";
            // 
            // labelMaxTimeUntilCleaning
            // 
            this.labelMaxTimeUntilCleaning.Enabled = false;
            this.labelMaxTimeUntilCleaning.Location = new System.Drawing.Point(21, 55);
            this.labelMaxTimeUntilCleaning.Name = "labelMaxTimeUntilCleaning";
            this.labelMaxTimeUntilCleaning.Size = new System.Drawing.Size(152, 16);
            this.labelMaxTimeUntilCleaning.TabIndex = 3;
            this.labelMaxTimeUntilCleaning.Text = "Max time until clean tank (h):";
            // 
            // textBoxTankVolume
            // 
            this.textBoxTankVolume.DataType = typeof(double);
            this.textBoxTankVolume.Enabled = false;
            this.textBoxTankVolume.Location = new System.Drawing.Point(203, 28);
            this.textBoxTankVolume.Name = "textBoxTankVolume";
            this.textBoxTankVolume.Size = new System.Drawing.Size(74, 20);
            this.textBoxTankVolume.TabIndex = 5;
            this.textBoxTankVolume.Tag = null;
            this.textBoxTankVolume.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Up;
            this.textBoxTankVolume.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // textBoxMaxTimeUntilClean
            // 
            this.textBoxMaxTimeUntilClean.DataType = typeof(double);
            this.textBoxMaxTimeUntilClean.Enabled = false;
            this.textBoxMaxTimeUntilClean.Location = new System.Drawing.Point(203, 52);
            this.textBoxMaxTimeUntilClean.Name = "textBoxMaxTimeUntilClean";
            this.textBoxMaxTimeUntilClean.Size = new System.Drawing.Size(74, 20);
            this.textBoxMaxTimeUntilClean.TabIndex = 6;
            this.textBoxMaxTimeUntilClean.Tag = null;
            this.textBoxMaxTimeUntilClean.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Up;
            this.textBoxMaxTimeUntilClean.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // ConcretePropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelLeft);
            this.Name = "ConcretePropertyControl";
            this.Size = new System.Drawing.Size(496, 244);
            this.Resize += new System.EventHandler(this.VehicleGeneralPropertyControl_Resize);
            this.panelLeft.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTankVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaxTimeUntilClean)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
