/*
 * Edits the tramming capacity, fill factor and face priority that are shared by the loaders among
 * the host's vehicles. PrintData copies the first loader's values into the controls and colours a
 * control with MainForm.ColorDifferent when loaders disagree. SaveData writes each control whose
 * Tag is non-null back to every loader. Capacity is shown in the model's small weight unit but
 * stored in kilos, and all three controls report edits through OnControlValueChanged.
 */
using MineSimulator;
using MineSimulator.Controls;
namespace MineSimulator.Vehicle_Property_controls
{
	using SyvoLia.Baseclasses;
	using System;
	using System.ComponentModel;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using C1.Win.C1FlexGrid.Util;	

    /// <summary>
    /// Vehicle properties of loader used in MineSim
    /// </summary>
    public partial class LoaderPropertyControl : VehiclePropertyPageBaseControl
	{
		#region Construction and initializaion
		public LoaderPropertyControl()
		{
			//
			// Required för Windows Form Designer-stöd
			//
			InitializeComponent();
		}

		/// <summary>
		/// Only this overload marks the page as vehicle-specific; the parameterless constructor
		/// does not set PageType.
		/// </summary>
		public LoaderPropertyControl(string tabName): base(tabName)
		{
			PageType = PageTypeEnum.VehicleSpecific;
			InitializeComponent();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Fill all data fields with existing data in ModelData
		/// </summary>
		public override void PrintData()
		{
			// Suspend event handling while data is set into controls
			EnableEvents = false;  

			// firstTruck is set to each loader in turn, so every loader is compared with the
			// previous loader rather than the first; with capacities 10, 10, 12 only the last
			// comparison differs and the box is coloured.
			LoaderVehicle firstTruck = null, vehicle;
			ResetBackgroundColor(null);

			// Fill common data using first vehicle as reference 
			for (int i = 0; i < HostControl.Vehicles.Count; i++)
			{
				// Vehicles of other types are skipped, so if there are no loaders the controls
				// keep whatever values they already had.
				if (HostControl.Vehicles[i].Type == MineVehicle.VehicleTypeEnum.Loader)
				{
					vehicle = (LoaderVehicle)HostControl.Vehicles[i];
					if (firstTruck == null)
					{
						textBoxTrammingCapacity.Value = HostControl.ModelData.Settings.Convert2SmallWeightFromKilos(vehicle.TrammingCapacity);
					}
					else if (firstTruck.TrammingCapacity != vehicle.TrammingCapacity)
					{
						textBoxTrammingCapacity.BackColor = 
							MainForm.ColorDifferent;
					}

					if (firstTruck == null)
					{
						checkBoxUseFillFactor.Checked = 
							vehicle.UseFillFactor;
					}
					else if (firstTruck.UseFillFactor != 
						vehicle.UseFillFactor)
					{
						checkBoxUseFillFactor.BackColor = 
							MainForm.ColorDifferent;
					}
					if (firstTruck == null)
					{
						checkBoxPrioritizeWorkAtFace.Checked = 
							vehicle.PrioritizeFaces;
					}
					else if (firstTruck.PrioritizeFaces != 
						vehicle.PrioritizeFaces)
					{
						checkBoxPrioritizeWorkAtFace.BackColor = 
							MainForm.ColorDifferent;
					}
					firstTruck = vehicle;
				}
				
			}

			// Reset data_Tag
			ResetTAG(this.Controls);  

			// Resume event handling 
			EnableEvents = true; 
		}

		/// <summary>
		/// Save data in control i modeldata
		/// </summary>
		public override void SaveData()
		{
			base.SaveData();

			if (LoadComplete)
			{
				LoaderVehicle vehicle = null;
				for (int i = 0; i < HostControl.Vehicles.Count; i++)
				{
					if (HostControl.Vehicles[i].Type == MineVehicle.VehicleTypeEnum.Loader)
					{
						vehicle = (LoaderVehicle)HostControl.Vehicles[i];
						// A property is written only when its control's Tag is non-null, and the
						// same value then goes to every loader.
						if (textBoxTrammingCapacity.Tag != null)
						{
							// The cast to int truncates the kilo value, so a converted 1500.7 kg
							// is stored as 1500.
							vehicle.TrammingCapacity = 
								(int)HostControl.ModelData.Settings.
								Convert2KilosFromSmallWeight(
								Convert.ToDouble(textBoxTrammingCapacity.Value));
						}
						if (checkBoxUseFillFactor.Tag != null)
						{
							vehicle.UseFillFactor = checkBoxUseFillFactor.Checked;
						}
						if (checkBoxPrioritizeWorkAtFace.Tag != null)
						{
							vehicle.PrioritizeFaces = checkBoxPrioritizeWorkAtFace.Checked;
						}
					}
				}
			}
		}

		/// <summary>
		/// Clear all NumericEditBox'es and reset Tag field to default (null). 
		/// </summary>
		public override void Clear()
		{
			base.Clear();
		}

		private void SetHeight()
		{
		}

		#endregion
		#region EventHandling
		protected override void OnLoaded(object sender, EventArgs e)
		{
			base.OnLoaded(sender, e);
            // The label is rebuilt with the model's weight unit string, matching the unit
            // conversion done in PrintData and SaveData.
            labelTrammingCapacity.Text = string.Format(MineSim.TruckProperty_TrammingCapacity_Text,
                HostControl.ModelData.Settings.SmallWeightString);
		}

		private void VehicleGeneralPropertyControl_Resize(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The designer wires the capacity box's TextChanged and both check boxes' CheckedChanged
		/// here, so the base ControlValueChanged handles all three edits.
		/// </summary>
		private void OnControlValueChanged(object sender, System.EventArgs e)
		{
			ControlValueChanged(sender, e);
		}
		#endregion
	}
}
