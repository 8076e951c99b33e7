/*
 * Edits the charge capacity and fill-up time of the host's Loader4Blast vehicles, where a capacity
 * of -1 means unlimited and is shown as a checked box. PrintData loads the first such vehicle into
 * the check box and two numeric fields and marks fields whose values differ between consecutive
 * vehicles. Time is shown as the stored value divided by 60. SaveData writes back only fields
 * whose Tag is set, multiplying the time by 60. The check box handler disables both fields while
 * capacity is unlimited.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using C1.Win.C1Input;
using C1.Win.C1SuperTooltip;

namespace MineSimulator.Vehicle_Property_controls
{
	/// <summary>
	/// Summary description for ChargerPropertyControl.
	/// </summary>
	public class ChargerPropertyControl : VehiclePropertyPageBaseControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.Panel panel1;

		/// <summary>
		/// When checked, this stands for a stored capacity of -1.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBoxUnlimitedCapacity;
		private System.Windows.Forms.Label labelCapacity;
		private System.Windows.Forms.Label labelTimeToFill;
		public C1.Win.C1Input.C1NumericEdit textBoxCapacity;
		public C1.Win.C1Input.C1NumericEdit textBoxTimeToFill;

		public ChargerPropertyControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public ChargerPropertyControl(string tabName) : base(tabName)
		{
			PageType = PageTypeEnum.VehicleSpecific;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public override void PrintData()
		{
			this.EnableEvents = false;
			Load4BlastVehicle v1 = null;
			Load4BlastVehicle vV = null;
			this.ResetBackgroundColor(null);
			for(int i=0; i<HostControl.Vehicles.Count; i++)
			{
				if(HostControl.Vehicles[i].Type==MineVehicle.VehicleTypeEnum.Loader4Blast)
				{
					vV = (Load4BlastVehicle)HostControl.Vehicles[i];
					if(v1==null)
					{
						if(vV.Capacity == -1)
						{
							this.checkBoxUnlimitedCapacity.Checked = true;
						}
						else
						{
							this.checkBoxUnlimitedCapacity.Checked = false;
						}
					}
					else
					{ // check for different values
						// Capacities are compared, not the unlimited state, so two limited
						// vehicles such as 10 and 20 also mark the check box.
						if(v1.Capacity!=vV.Capacity){checkBoxUnlimitedCapacity.BackColor=MainForm.ColorDifferent;}
					}

					// This must follow the check box step, because changing Checked runs the
					// handler, which resets the capacity field to 1; the real capacity is then
					// written over it.
					if(v1==null)
					{
						if(vV.Capacity == -1)
						{
							// -1 is not shown; the field holds 1 as a placeholder while it is
							// disabled.
							this.textBoxCapacity.Value = 1;
						}
						else
						{
							this.textBoxCapacity.Value = vV.Capacity;
						}
					}
					else
					{ // check for different values
						if(v1.Capacity!=vV.Capacity){this.textBoxCapacity.BackColor=MainForm.ColorDifferent;}
					}

					if(v1==null)
					{
						// For example, a stored 300 shows as 5.
						this.textBoxTimeToFill.Value = vV.TimeToFill/60;
					}
					else
					{ // check for different values
						if(v1.TimeToFill!=vV.TimeToFill){this.textBoxTimeToFill.BackColor=MainForm.ColorDifferent;}
					}

					v1 = vV;
				}
			}//for vehicles
			// Tags are cleared after loading, so later user edits alone decide what SaveData
			// writes.
			this.ResetTAG(this.Controls);
			this.EnableEvents = true;
		}

		public override void SaveData()
		{
			base.SaveData();
			if(LoadComplete)
			{
				Load4BlastVehicle v1 = null;
				for(int i=0; i<HostControl.Vehicles.Count; i++)
				{
					if(HostControl.Vehicles[i].Type==MineVehicle.VehicleTypeEnum.Loader4Blast)
					{
						v1 = (Load4BlastVehicle)HostControl.Vehicles[i];
						// A set Tag on the check box lets its state decide whether the capacity
						// field is written.
						if(this.checkBoxUnlimitedCapacity.Tag!=null)
						{
							if(this.checkBoxUnlimitedCapacity.Checked)
							{
								v1.Capacity = -1;
								// Clearing the capacity field's Tag stops the next block from
								// overwriting the -1 with the field's text.
								this.textBoxCapacity.Tag = null;
							}
							else
							{
								// Setting the Tag forces the capacity field's value to be written
								// even if the field itself was not edited.
								this.textBoxCapacity.Tag = 1;
							}
						}
						if(this.textBoxCapacity.Tag!=null)
						{
							// Text that Convert.ToInt32 cannot parse throws here.
							v1.Capacity = System.Convert.ToInt32(this.textBoxCapacity.Text);
						}
						if(this.textBoxTimeToFill.Tag!=null)
						{
							// For example, 5 in the field is stored as 300.
							v1.TimeToFill = System.Convert.ToInt32(this.textBoxTimeToFill.Text)*60;
						}
					} // if
				} // for
			} // if LoadComplete
		}


		public override void Clear()
		{
			base.Clear();
		}

		private void SetHeight()
		{
		}

		protected override void OnLoaded(object sender, System.EventArgs e)
		{
			base.OnLoaded(sender, e);
		}

		private void VehicleGeneralPropertyControl_Resize(object sender, System.EventArgs e)
		{
		}

		private void OnControlValueChanged(object sender, System.EventArgs e)
		{
			this.ControlValueChanged(sender, e);
		}
		#region Component Designer generated code

		private void checkBoxUnlimitedCapacity_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				bool check = this.checkBoxUnlimitedCapacity.Checked;
				// Setting Value raises the capacity field's TextChanged event, so with events
				// enabled, toggling the box also tags that field for saving.
				if(check) { this.textBoxCapacity.Value = 1;};
				this.textBoxCapacity.Enabled = !check;
				this.textBoxTimeToFill.Enabled = !check;
				this.labelCapacity.Enabled = !check;
				this.labelTimeToFill.Enabled = !check;
				if(!check){this.textBoxCapacity.Value = 1;}
			}
			catch(System.Exception ex)
			{
				// Any exception is only written to the console, and the remaining steps are
				// skipped.
				System.Console.WriteLine(ex.Message);
			}
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelLeft = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.checkBoxUnlimitedCapacity = new System.Windows.Forms.CheckBox();
			this.labelCapacity = new System.Windows.Forms.Label();
			this.labelTimeToFill = new System.Windows.Forms.Label();
			this.textBoxCapacity = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxTimeToFill = new C1.Win.C1Input.C1NumericEdit();
			this.panelLeft.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxCapacity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTimeToFill)).BeginInit();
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
			this.panel1.Controls.Add(this.textBoxTimeToFill);
			this.panel1.Controls.Add(this.textBoxCapacity);
			this.panel1.Controls.Add(this.labelCapacity);
			this.panel1.Controls.Add(this.labelTimeToFill);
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
			// labelCapacity
			// 
			this.labelCapacity.Enabled = false;
			this.labelCapacity.Location = new System.Drawing.Point(27, 31);
			this.labelCapacity.Name = "labelCapacity";
			this.labelCapacity.Size = new System.Drawing.Size(120, 16);
			this.labelCapacity.TabIndex = 5;
			this.labelCapacity.Text = "Capacity (charges):";
			// 
			// labelTimeToFill
			// 
			this.labelTimeToFill.Enabled = false;
			this.labelTimeToFill.Location = new System.Drawing.Point(27, 55);
			this.labelTimeToFill.Name = "labelTimeToFill";
			this.labelTimeToFill.Size = new System.Drawing.Size(120, 16);
			this.labelTimeToFill.TabIndex = 4;
			this.labelTimeToFill.Text = "Fillup time(min):";
			// 
			// textBoxCapacity
			// 
			this.textBoxCapacity.DataType = typeof(int);
			this.textBoxCapacity.Enabled = false;
			this.textBoxCapacity.Location = new System.Drawing.Point(141, 28);
			this.textBoxCapacity.Name = "textBoxCapacity";
			this.textBoxCapacity.Size = new System.Drawing.Size(75, 20);
			this.textBoxCapacity.TabIndex = 6;
			this.textBoxCapacity.Tag = null;
			this.textBoxCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxCapacity.TextChanged += new System.EventHandler(this.OnControlValueChanged);
			// 
			// textBoxTimeToFill
			// 
			this.textBoxTimeToFill.DataType = typeof(int);
			this.textBoxTimeToFill.Enabled = false;
			this.textBoxTimeToFill.Location = new System.Drawing.Point(141, 51);
			this.textBoxTimeToFill.Name = "textBoxTimeToFill";
			this.textBoxTimeToFill.Size = new System.Drawing.Size(75, 20);
			this.textBoxTimeToFill.TabIndex = 7;
			this.textBoxTimeToFill.Tag = null;
			this.textBoxTimeToFill.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxTimeToFill.TextChanged += new System.EventHandler(this.OnControlValueChanged);
			// 
			// ChargerPropertyControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelLeft);
			this.Name = "ChargerPropertyControl";
			this.Size = new System.Drawing.Size(496, 244);
			this.Resize += new System.EventHandler(this.VehicleGeneralPropertyControl_Resize);
			this.panelLeft.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxCapacity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTimeToFill)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
