/*
 * Shifts the mechanical availability of the model's vehicles by a whole number of percentage
 * points, either for every vehicle or for one chosen type. The constructor builds the controls,
 * keeps the passed-in ModelDataHolder and fills the type list. The OK handler then asks for
 * confirmation and writes the new values into that holder's vehicles. If the model's
 * UseEasyAvailability setting is on, it shifts and clamps one percentage per vehicle. Otherwise it
 * rewrites MTBF or MTTR on each failure entry so that entry's ready fraction matches the shifted
 * value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SimDataStorage;
using SyvoLia.Baseclasses;

namespace MineSimulator.Dialog_boxes
{
	public class AdjustAvailabilityForm : Form
	{
		/// <summary>
		/// The holder whose Vehicles and Settings the OK handler reads and writes; the form keeps
		/// the reference it was given.
		/// </summary>
		protected ModelDataHolder ModelData;

		private System.ComponentModel.IContainer components;
		private ExtendedPanel.ExtendedPanel panelControls;
		private System.Windows.Forms.Label labelCaption;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelInfo;
		private C1.Win.C1Input.C1NumericEdit textBoxAdjustAmount;
		private System.Windows.Forms.Label labelAdjustAmount;
		private ComboBox comboBoxVehicleTypes;
		private Label labelVehiclesToChange;

		/// <summary>
		/// All comes first so that index 0, the default selection, means every vehicle type.
		/// </summary>
		MineVehicle.VehicleTypeEnum[] types = new MineVehicle.VehicleTypeEnum[] { MineVehicle.VehicleTypeEnum.All, MineVehicle.VehicleTypeEnum.Truck, MineVehicle.VehicleTypeEnum.Crusher, MineVehicle.VehicleTypeEnum.Loader };

		public AdjustAvailabilityForm(ModelDataHolder modelData)
		{
			InitializeComponent();
			
			ModelData = modelData;

			// Init has to run after InitializeComponent, because it sets values on the panel,
			// numeric box and combo box that InitializeComponent creates.
			Init();
		}

		private void Init()
		{
			BackColor = DataStorage.Instance.BackgroundColor;
			panelControls.BackColor = DataStorage.Instance.FrameBackgroundColor;
			textBoxAdjustAmount.Value = 0;

			for (int i = 0; i < types.Length; i++)
			{
				comboBoxVehicleTypes.Items.Add(types[i]);
			}

			// The combo items are the enum values themselves, so the OK handler can cast
			// SelectedItem straight back to the vehicle type.
			comboBoxVehicleTypes.SelectedIndex = 0;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			try
			{
				MineVehicle.VehicleTypeEnum selectedType = (MineVehicle.VehicleTypeEnum)comboBoxVehicleTypes.SelectedItem;
				// The numeric box is typed to int in the designer, and Convert.ToInt32 turns its
				// Value into the signed percentage-point shift, such as -10 or +5.
				int adjust = Convert.ToInt32(textBoxAdjustAmount.Value);

				// A zero adjustment returns without asking and changes nothing.
				if (adjust != 0)
				{
					AvailabilityData availability = null;
					string msg = string.Format("Are you sure you wish to adjust all vehicle availabilities by {0}%", adjust);
					if (MessageBox.Show(msg, "Adjust availabilities", MessageBoxButtons.YesNo, MessageBoxIcon.Hand) ==
						DialogResult.Yes && ModelData.Vehicles != null)
					{
						int value;
						for (int i = 0; i < ModelData.Vehicles.Count; i++)
						{
							// All matches every vehicle; any other entry matches only vehicles of
							// that type.
							if (selectedType == MineVehicle.VehicleTypeEnum.All || 
								ModelData.Vehicles[i].Type == selectedType)
							{
								if (ModelData.Settings.UseEasyAvailability)
								{
									value = ModelData.Vehicles[i].MechanicalAvailability.EasyAvailability + adjust;

									// Easy availability is kept between 1 and 100 percent, so +30
									// on 90 gives 100.
									if (value < 1)
									{
										value = 1;
									}
									else if (value > 100)
									{
										value = 100;
									}
									ModelData.Vehicles[i].MechanicalAvailability.EasyAvailability = value;
								}
								else
								{
									// When easy availability is off, each vehicle holds
									// NumberOfMTBF failure entries, read through the
									// MechanicalAvailability indexer, and each entry is shifted on
									// its own.
									for (int j = 0; j < ModelData.Vehicles[i].MechanicalAvailability.NumberOfMTBF; j++)
									{
										availability = ModelData.Vehicles[i].MechanicalAvailability[j];
										// Entries with empty MTBF data or a zero limit are left
										// unchanged.
										if (!availability.MtbfData.IsEmpty && availability.LimitSeconds != 0)
										{
											// Ready fraction is MTBF / (MTBF + MTTR); for MTBF 900
											// and MTTR 100 this is 0.9.
											double ready = availability.MtbfData.MainValue;
											ready /= (availability.MtbfData.MainValue + availability.MttrSeconds);
											// The adjustment is in percentage points: 0.9 with +5
											// gives 0.95.
											double dValue = ((ready * 100.0) + adjust) / 100.0;
											// Rounding to two places keeps the target at whole
											// percentage points: a ready fraction of 0.9473 with
											// +2 gives 0.9673, which rounds to 0.97.
											dValue = Math.Round(dValue, 2);

											// Keeping the value at 0.01 or above keeps it nonzero
											// for the division below.
											if (dValue < 0.01)
											{
												dValue = 0.01;
											}
											else if (dValue > 1)
											{
												dValue = 1;
											}

											// At 1.0 the value 1 - dValue would be zero, so MTTR
											// is cleared instead of dividing.
											if (dValue == 1.0)
											{
												availability.MttrSeconds = 0;
											}
											else if (availability.MttrSeconds != 0)
											{
												// MTTR is kept and MTBF is recomputed: 0.95 * 100 /
												// 0.05 = 1900, giving 1900 / 2000 = 0.95.
												availability.MtbfData.AdjustValues((int)(dValue * availability.MttrSeconds / (1 - dValue)));
											}
											else
											{
												// MTBF is kept and MTTR is derived from it: (1 -
												// 0.95) * 900 / 0.95 truncates to 47.
												availability.MttrSeconds = (int)((1 - dValue) * availability.MtbfData.MainValue / dValue);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch
			{
				
			}
			
		}

		/// <summary>
		/// Disposes the designer's component container only on an explicit dispose, then lets Form
		/// dispose its child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The OK and Cancel buttons carry DialogResult values, so clicking either one closes the
		/// modal dialog with that result. The numeric box is typed to int and shows only an up
		/// button.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdjustAvailabilityForm));
			this.panelControls = new ExtendedPanel.ExtendedPanel();
			this.labelAdjustAmount = new System.Windows.Forms.Label();
			this.labelInfo = new System.Windows.Forms.Label();
			this.textBoxAdjustAmount = new C1.Win.C1Input.C1NumericEdit();
			this.labelCaption = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.labelVehiclesToChange = new System.Windows.Forms.Label();
			this.comboBoxVehicleTypes = new System.Windows.Forms.ComboBox();
			this.panelControls.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAdjustAmount)).BeginInit();
			this.SuspendLayout();
			// 
			// panelControls
			// 
			this.panelControls.BorderColor = System.Drawing.Color.Gray;
			this.panelControls.CaptionColorOne = System.Drawing.Color.White;
			this.panelControls.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelControls.CaptionTextColor = System.Drawing.Color.Black;
			this.panelControls.Controls.Add(this.comboBoxVehicleTypes);
			this.panelControls.Controls.Add(this.labelVehiclesToChange);
			this.panelControls.Controls.Add(this.labelInfo);
			this.panelControls.Controls.Add(this.labelAdjustAmount);
			this.panelControls.Controls.Add(this.labelCaption);
			this.panelControls.Controls.Add(this.textBoxAdjustAmount);
			this.panelControls.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelControls.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelControls.Location = new System.Drawing.Point(12, 12);
			this.panelControls.Name = "panelControls";
			this.panelControls.ShowCaption = false;
			this.panelControls.Size = new System.Drawing.Size(239, 166);
			this.panelControls.TabIndex = 7;
			// 
			// labelAdjustAmount
			// 
			this.labelAdjustAmount.AutoSize = true;
			this.labelAdjustAmount.Location = new System.Drawing.Point(16, 143);
			this.labelAdjustAmount.Name = "labelAdjustAmount";
			this.labelAdjustAmount.Size = new System.Drawing.Size(109, 13);
			this.labelAdjustAmount.TabIndex = 11;
			this.labelAdjustAmount.Text = "Amount to adjust (+/-)";
			// 
			// labelInfo
			// 
			this.labelInfo.Location = new System.Drawing.Point(16, 39);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(220, 61);
			this.labelInfo.TabIndex = 10;
			this.labelInfo.Text = "This will adjust all availabilities for all existing vehicles in this simulation " +
				"model. It will not adjust the availabilities lower than 1 or higher than 100.";
			// 
			// textBoxAdjustAmount
			// 
			this.textBoxAdjustAmount.DataType = typeof(int);
			this.textBoxAdjustAmount.Location = new System.Drawing.Point(131, 140);
			this.textBoxAdjustAmount.Name = "textBoxAdjustAmount";
			this.textBoxAdjustAmount.Size = new System.Drawing.Size(75, 20);
			this.textBoxAdjustAmount.TabIndex = 9;
			this.textBoxAdjustAmount.Tag = null;
			this.textBoxAdjustAmount.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Up;
			// 
			// labelCaption
			// 
			this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelCaption.Location = new System.Drawing.Point(16, 9);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Size = new System.Drawing.Size(184, 16);
			this.labelCaption.TabIndex = 8;
			this.labelCaption.Text = "Change availability";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(49, 184);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 5;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(137, 184);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "Cancel";
			// 
			// labelVehiclesToChange
			// 
			this.labelVehiclesToChange.AutoSize = true;
			this.labelVehiclesToChange.Location = new System.Drawing.Point(16, 109);
			this.labelVehiclesToChange.Name = "labelVehiclesToChange";
			this.labelVehiclesToChange.Size = new System.Drawing.Size(101, 13);
			this.labelVehiclesToChange.TabIndex = 12;
			this.labelVehiclesToChange.Text = "Vehicles to change:";
			// 
			// comboBoxVehicleTypes
			// 
			this.comboBoxVehicleTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxVehicleTypes.FormattingEnabled = true;
			this.comboBoxVehicleTypes.Location = new System.Drawing.Point(118, 106);
			this.comboBoxVehicleTypes.Name = "comboBoxVehicleTypes";
			this.comboBoxVehicleTypes.Size = new System.Drawing.Size(118, 21);
			this.comboBoxVehicleTypes.TabIndex = 13;
			// 
			// AdjustAvailabilityForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(261, 218);
			this.Controls.Add(this.panelControls);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AdjustAvailabilityForm";
			this.Text = "Adjust Availability";
			this.panelControls.ResumeLayout(false);
			this.panelControls.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAdjustAmount)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
