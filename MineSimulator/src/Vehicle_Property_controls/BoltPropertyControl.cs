/*
 * Edits the bolt feature of the host's BoltDriller vehicles through one drop-down list. PrintData
 * selects the first such vehicle's feature and marks the list with the "different" colour when
 * vehicles disagree. SaveData writes the selected feature back to each BoltDriller, but only when
 * the list's Tag shows a user edit. Clear must add the three items before PrintData runs, because
 * selection is skipped while the list is empty.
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
	/// Summary description for BoltPropertyControl.
	/// </summary>
	public class BoltPropertyControl : VehiclePropertyPageBaseControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelBoltFeature;
		/// <summary>
		/// Item order 0, 1, 2 maps to BoltBoreHole, Bolt and BoreHole in both PrintData and
		/// SaveData, so reordering the items in Clear requires changing both switches.
		/// </summary>
		public System.Windows.Forms.ComboBox comboBoxBoltFeature;

		public BoltPropertyControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public BoltPropertyControl(string tabName) : base(tabName)
		{
			PageType = PageTypeEnum.VehicleSpecific;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public override void PrintData()
		{
			// Events are off so that setting SelectedIndex here does not reach ControlValueChanged
			// and mark the list as edited.
			this.EnableEvents = false;
			BoltVehicle v1 = null;
			BoltVehicle vV = null;
			this.ResetBackgroundColor(null);
			for(int i=0; i<HostControl.Vehicles.Count; i++)
			{
				if(HostControl.Vehicles[i].Type==MineVehicle.VehicleTypeEnum.BoltDriller)
				{
					vV = (BoltVehicle)HostControl.Vehicles[i];
					// Only the first BoltDriller sets the selection, and each later one is
					// compared with the one before it. For example, with Bolt, Bolt, BoreHole,
					// index 1 is selected and the third vehicle marks the colour.
					if(v1==null)
					{
						if(comboBoxBoltFeature.Items.Count > 0)
						{
							// A feature outside these three cases leaves the current selection
							// unchanged.
							switch(vV.BoltFeatures)
							{
								case ActivityFeaturesEnum.BoltBoreHole:
									comboBoxBoltFeature.SelectedIndex = 0;
								break;
								case ActivityFeaturesEnum.Bolt:
									comboBoxBoltFeature.SelectedIndex = 1;
								break;
								case ActivityFeaturesEnum.BoreHole:
									comboBoxBoltFeature.SelectedIndex = 2;
								break;
							}
						}
					}
					else
					{ // check for different values
						if(v1.BoltFeatures!=vV.BoltFeatures){comboBoxBoltFeature.BackColor=MainForm.ColorDifferent;}
					}
					v1 = vV;
				}
			}//for vehicles
			// Tags are cleared after filling, so SaveData writes only what the user changes
			// afterwards.
			this.ResetTAG(this.Controls);
			this.EnableEvents = true;
		}

		public override void SaveData()
		{
			base.SaveData();
			// LoadComplete is set by the base OnLoaded, so saving before the page has loaded does
			// nothing.
			if(LoadComplete)
			{
				BoltVehicle v1 = null;
				for(int i=0; i<HostControl.Vehicles.Count; i++)
				{
					if(HostControl.Vehicles[i].Type==MineVehicle.VehicleTypeEnum.BoltDriller)
					{
						v1 = (BoltVehicle)HostControl.Vehicles[i];
						if(comboBoxBoltFeature.Tag!=null)
						{
							// SelectedIndex -1, meaning no item is selected, matches no case and
							// leaves the vehicles untouched.
							switch(comboBoxBoltFeature.SelectedIndex)
							{
								case 0:
									v1.BoltFeatures = ActivityFeaturesEnum.BoltBoreHole;
								break;
								case 1:
									v1.BoltFeatures = ActivityFeaturesEnum.Bolt;
								break;
								case 2:
									v1.BoltFeatures = ActivityFeaturesEnum.BoreHole;
								break;
							}
						}
					} // if
				} // for
			} // if LoadComplete
		}


		public override void Clear()
		{
			base.Clear();
			// This guard keeps repeated Clear calls from adding the items twice.
			if(this.comboBoxBoltFeature.Items.Count==0)
			{
				this.comboBoxBoltFeature.Items.Add("Bolt drilling and bolting");
				this.comboBoxBoltFeature.Items.Add("Bolting only");
				this.comboBoxBoltFeature.Items.Add("Bolt drilling only");
			}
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

		private void buttonColor_Click(object sender, System.EventArgs e)
		{
		}

		#region Component Designer generated code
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
			this.labelBoltFeature = new System.Windows.Forms.Label();
			this.comboBoxBoltFeature = new System.Windows.Forms.ComboBox();
			this.panelLeft.SuspendLayout();
			this.panel1.SuspendLayout();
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
			this.panel1.Controls.Add(this.comboBoxBoltFeature);
			this.panel1.Controls.Add(this.labelBoltFeature);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(496, 54);
			this.panel1.TabIndex = 5;
			// 
			// labelBoltFeature
			// 
			this.labelBoltFeature.Location = new System.Drawing.Point(3, 10);
			this.labelBoltFeature.Name = "labelBoltFeature";
			this.labelBoltFeature.Size = new System.Drawing.Size(182, 13);
			this.labelBoltFeature.TabIndex = 5;
			this.labelBoltFeature.Text = "Bolt feature: (for bolting only)";
			// 
			// comboBoxBoltFeature
			// 
			this.comboBoxBoltFeature.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxBoltFeature.Location = new System.Drawing.Point(162, 7);
			this.comboBoxBoltFeature.Name = "comboBoxBoltFeature";
			this.comboBoxBoltFeature.Size = new System.Drawing.Size(315, 21);
			this.comboBoxBoltFeature.TabIndex = 6;
			this.comboBoxBoltFeature.SelectedIndexChanged += new System.EventHandler(this.OnControlValueChanged);
			// 
			// BoltPropertyControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelLeft);
			this.Name = "BoltPropertyControl";
			this.Size = new System.Drawing.Size(496, 244);
			this.Resize += new System.EventHandler(this.VehicleGeneralPropertyControl_Resize);
			this.panelLeft.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
