/*
 * Shows and edits the unlimited-capacity flag and fill time of the water vehicles in the host's
 * current selection. PrintData loads the controls from the first water vehicle and colors a
 * control when a later vehicle's value differs. SaveData calls the base first and then, once
 * LoadComplete is true, writes every control whose Tag is set to each water vehicle. The fill time
 * can be edited only while unlimited capacity is unchecked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Input;

namespace MineSimulator.Vehicle_Property_controls
{
	/// <summary>
	/// Property page for water vehicles.
	/// </summary>
	public class WaterVehiclePropertyControl : MineSimulator.Vehicle_Property_controls.VehiclePropertyPageBaseControl
	{
		private System.Windows.Forms.Panel panelLeft;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox checkBoxUnlimitedCapacity;
		private System.Windows.Forms.Label labelFillTime;
		private C1.Win.C1Input.C1NumericEdit textBoxFillTime;

		public WaterVehiclePropertyControl() 
		{
			InitializeComponent();
		}

		public WaterVehiclePropertyControl(string tabName) : base(tabName)
		{
			// Only this constructor marks the page as vehicle specific; the parameterless one does
			// not set PageType.
			PageType = VehiclePropertyPageBaseControl.PageTypeEnum.VehicleSpecific;

			InitializeComponent();
		}

		public override void PrintData()
		{
			// Events stay off while the controls are filled, and come back on only after ResetTAG
			// has run over the controls.
			EnableEvents = false;
			SyvoLia.Baseclasses.WaterVehicle firstVehicle = null;
			SyvoLia.Baseclasses.WaterVehicle vehicle = null;

			ResetBackgroundColor(null);

			for (int index = 0; index < HostControl.Vehicles.Count; index++)
			{
				// Non-water vehicles in the selection are skipped, both here and on save.
				if (HostControl.Vehicles[index].Type == SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.WaterVehicle)
				{
					vehicle = (SyvoLia.Baseclasses.WaterVehicle) HostControl.Vehicles[index];

					// Only the first water vehicle fills the controls; later ones only flag
					// differing values.
					if (firstVehicle == null)
					{
						checkBoxUnlimitedCapacity.Checked = vehicle.UnlimitedWaterCapacity;
					}
					else if (firstVehicle.UnlimitedWaterCapacity != vehicle.UnlimitedWaterCapacity)
					{
						checkBoxUnlimitedCapacity.BackColor = MainForm.ColorDifferent;
					}

					if (firstVehicle == null)
					{
						// Shown in minutes while stored in seconds; SaveData multiplies back by
						// 60.
						textBoxFillTime.Value = vehicle.FillTimeInSeconds / 60d;
					}
					else if (firstVehicle.FillTimeInSeconds != vehicle.FillTimeInSeconds)
					{
						textBoxFillTime.BackColor = MainForm.ColorDifferent;
					}

					// After the first pass this holds the previous water vehicle, so each vehicle
					// is compared with the one before it, not with the first.
					firstVehicle = vehicle;
				}
			}

			ResetTAG(Controls);

			EnableEvents = true;
		}

		public override void SaveData()
		{
			// The base save runs before the LoadComplete check, so it runs even while loading.
			base.SaveData();

			// Nothing is written to the vehicles before loading has completed.
			if (LoadComplete)
			{
				SyvoLia.Baseclasses.WaterVehicle vehicle = null;

				for (int index = 0; index < HostControl.Vehicles.Count; index++)
				{
					if (HostControl.Vehicles[index].Type == SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.WaterVehicle)
					{
						vehicle = (SyvoLia.Baseclasses.WaterVehicle) HostControl.Vehicles[index];

						// Only controls whose Tag is set are written, and then to every selected
						// water vehicle, so differing values left untouched stay per vehicle.
						if (checkBoxUnlimitedCapacity.Tag != null)
						{
							vehicle.UnlimitedWaterCapacity = checkBoxUnlimitedCapacity.Checked;
						}

						// Convert.ToInt32 rounds halves to the even number, so a result of exactly
						// 2.5 seconds is stored as 2.
						if (textBoxFillTime.Tag != null)
						{
							// Minutes are converted to seconds first, then rounded to whole seconds:
							// 2.5 is stored as 150 seconds.
							vehicle.FillTimeInSeconds = Convert.ToInt32(Convert.ToDouble(textBoxFillTime.Value) * 60);
						}
					}
				}
			}
		}

		public override void Clear()
		{
			base.Clear ();

		}


		private void SetHeight()
		{
	
		}


		protected override void OnLoaded(System.Object sender, System.EventArgs e)
		{
			base.OnLoaded (sender, e);
		}


		private void VehicleGeneralPropertyControl_Resize(object sender, System.EventArgs e)
		{
		
		}


		private void OnControlValueChanged(object sender, System.EventArgs e)
		{
			// The fill time box's TextChanged is wired here, so each edit goes through the shared
			// ControlValueChanged.
			ControlValueChanged(sender, e);
		}

		private void checkBoxUnlimitedCapacity_CheckedChanged(object sender, System.EventArgs e)
		{
			// The designer starts the box checked with the fill time label and box disabled, which
			// matches this rule.
			ControlValueChanged(sender, e);
			// Fill time can only be edited when capacity is limited.
			labelFillTime.Enabled = textBoxFillTime.Enabled = !checkBoxUnlimitedCapacity.Checked;
		}


		protected override void Dispose( bool disposing )
		{
			// The designer components are released only on an explicit dispose, while the base
			// dispose runs in both cases.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Auto Generated Region
		/// <summary>
		/// The fill time box takes doubles, its only validation interval starts at 0 inclusive with
		/// no upper bound, and it starts with a null Tag.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelLeft = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.checkBoxUnlimitedCapacity = new System.Windows.Forms.CheckBox();
			this.labelFillTime = new System.Windows.Forms.Label();
			this.textBoxFillTime = new C1.Win.C1Input.C1NumericEdit();
			this.panelLeft.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxFillTime)).BeginInit();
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
			this.panel1.Controls.Add(this.textBoxFillTime);
			this.panel1.Controls.Add(this.labelFillTime);
			this.panel1.Controls.Add(this.checkBoxUnlimitedCapacity);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(496, 60);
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
			// labelFillTime
			// 
			this.labelFillTime.Enabled = false;
			this.labelFillTime.Location = new System.Drawing.Point(24, 34);
			this.labelFillTime.Name = "labelFillTime";
			this.labelFillTime.Size = new System.Drawing.Size(136, 16);
			this.labelFillTime.TabIndex = 3;
			this.labelFillTime.Text = "Fill time (min):";
			// 
			// textBoxFillTime
			// 
			this.textBoxFillTime.DataType = typeof(double);
			this.textBoxFillTime.Enabled = false;
			this.textBoxFillTime.Location = new System.Drawing.Point(142, 31);
			this.textBoxFillTime.Name = "textBoxFillTime";
			this.textBoxFillTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																										   new C1.Win.C1Input.ValueInterval(0, null, true, true)});
			this.textBoxFillTime.Size = new System.Drawing.Size(92, 20);
			this.textBoxFillTime.TabIndex = 4;
			this.textBoxFillTime.Tag = null;
			this.textBoxFillTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
			this.textBoxFillTime.TextChanged += new System.EventHandler(this.OnControlValueChanged);
			// 
			// WaterVehiclePropertyControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelLeft);
			this.Name = "WaterVehiclePropertyControl";
			this.Size = new System.Drawing.Size(496, 244);
			this.Resize += new System.EventHandler(this.VehicleGeneralPropertyControl_Resize);
			this.panelLeft.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxFillTime)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion	
	}
}
