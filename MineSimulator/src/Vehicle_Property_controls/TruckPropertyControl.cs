/*
 * Edits the settings shared by the trucks among the host's vehicles: tramming capacity, fill
 * factor, backfill check percentage and idle location. Clear rebuilds the idle location list, and
 * PrintData can only select a location that is already in that list. PrintData loads the first
 * truck's values and colours any control with MainForm.ColorDifferent when trucks disagree.
 * SaveData writes each control with a non-null Tag back to all trucks. Capacity is shown in the
 * model's small weight unit and stored in kilos.
 */
using MineSimulator;
using MineSimulator.Controls;
namespace MineSimulator.Vehicle_Property_controls
{
	using SyvoLia.Baseclasses;
	using System;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using C1.Win.C1FlexGrid.Util;	

    /// <summary>
    /// Vehicle properties of dump truck used in MineSim
    /// </summary>
    public partial class TruckPropertyControl : VehiclePropertyPageBaseControl
	{
		#region Construction and initializaion
		public TruckPropertyControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only this overload sets PageType to vehicle-specific; the parameterless constructor
		/// leaves it unset here.
		/// </summary>
		public TruckPropertyControl(string tabName): base(tabName)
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

			// firstTruck is reassigned after each truck, so every truck is compared with the
			// previous one; with idle locations A, A, B only the third comparison differs and the
			// combo box is coloured.
			TruckVehicle firstTruck = null, truck;
			ResetBackgroundColor(null);

			// Fill common data using first vehicle as reference 
			for (int i = 0; i < HostControl.Vehicles.Count; i++)
			{
				if (HostControl.Vehicles[i].Type == MineVehicle.VehicleTypeEnum.Truck)
				{
					truck = (TruckVehicle)HostControl.Vehicles[i];
					if (firstTruck == null)
					{
						textBoxTrammingCapacity.Value = HostControl.ModelData.Settings.Convert2SmallWeightFromKilos(truck.TrammingCapacity);
					}
					else if (firstTruck.TrammingCapacity != truck.TrammingCapacity)
					{
						textBoxTrammingCapacity.BackColor = 
							MainForm.ColorDifferent;
					}

					if (firstTruck == null)
					{
						checkBoxUseFillFactor.Checked = 
							truck.UseFillFactor;
					}
					else if (firstTruck.UseFillFactor != 
						truck.UseFillFactor)
					{
						checkBoxUseFillFactor.BackColor = 
							MainForm.ColorDifferent;
					}
					
					if (firstTruck == null)
					{
						// The designer limits this box to 0 to 100 and formats it as "##0".
						textBoxBackfillCheckPercentage.Value = truck.CheckBackfillAfterDumpPercentage;
					}
					else if (firstTruck.CheckBackfillAfterDumpPercentage != truck.CheckBackfillAfterDumpPercentage)
					{
						textBoxBackfillCheckPercentage.BackColor =
							MainForm.ColorDifferent;
					}

					LocationColumnInfo locationColumnInfo = null;
					if (firstTruck == null)
					{
						// The combo entries are searched for the truck's location ID; if none
						// match, the selection stays as it was. The first entry carries
						// Guid.Empty, so it matches a truck whose IdleLocationID equals
						// Guid.Empty.
						for (int j = 0; j < comboBoxIdleLocation.Items.Count; j++)
						{
							locationColumnInfo = (LocationColumnInfo)comboBoxIdleLocation.Items[j];
							if (locationColumnInfo.LocationID == truck.IdleLocationID)
							{
								comboBoxIdleLocation.SelectedIndex = j;
								break;
							}
						}
					}
					else if (firstTruck.IdleLocationID != truck.IdleLocationID)
					{
						comboBoxIdleLocation.BackColor =
							MainForm.ColorDifferent;
					}

					firstTruck = truck;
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
				TruckVehicle truck = null;
				for (int i = 0; i < HostControl.Vehicles.Count; i++)
				{
					if (HostControl.Vehicles[i].Type == MineVehicle.VehicleTypeEnum.Truck)
					{
						truck = (TruckVehicle)HostControl.Vehicles[i];
						if (textBoxTrammingCapacity.Tag != null)
						{
							// The cast to int truncates the converted kilo value, for example
							// 2400.9 becomes 2400.
							truck.TrammingCapacity = 
								(int)HostControl.ModelData.Settings.
								Convert2KilosFromSmallWeight(
								Convert.ToDouble(textBoxTrammingCapacity.Value));
						}
						if (checkBoxUseFillFactor.Tag != null)
						{
							truck.UseFillFactor = checkBoxUseFillFactor.Checked;
						}
						if (textBoxBackfillCheckPercentage.Tag != null)
						{
							// The value is parsed from the displayed text, so "45" is stored as
							// 45.
							truck.CheckBackfillAfterDumpPercentage = 
								Convert.ToInt32(textBoxBackfillCheckPercentage.Text);
						}
						if (comboBoxIdleLocation.Tag != null)
						{
							// Choosing the first entry stores Guid.Empty as the idle location.
							LocationColumnInfo locationColumnInfo = (LocationColumnInfo)comboBoxIdleLocation.SelectedItem;
							truck.IdleLocationID = locationColumnInfo.LocationID;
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
			// After the base reset, the idle location entries are rebuilt so that PrintData can
			// select from the current layout.
			base.Clear();
			FillIdleLocationList();
		}

		private void SetHeight()
		{
		}

		#endregion
		#region EventHandling
		protected override void OnLoaded(object sender, EventArgs e)
		{
			base.OnLoaded(sender, e);
            labelTrammingCapacity.Text = string.Format(MineSim.TruckProperty_TrammingCapacity_Text,
                HostControl.ModelData.Settings.SmallWeightString);
		}

		private void FillIdleLocationList()
		{
			// Clearing first stops repeated Clear calls from duplicating entries. The "none" entry
			// always comes first, followed by one entry per idle location in list order.
			comboBoxIdleLocation.Items.Clear();
			System.Collections.Generic.List<LocationData> locations =
				HostControl.ModelData.Layout.GetIdleLocations();
			LocationColumnInfo locationColumnInfo = new LocationColumnInfo(Guid.Empty,
				MineSim.General_NoneWord, LocationColumnInfo.InfoTypeEnum.None);
			comboBoxIdleLocation.Items.Add(locationColumnInfo);
			// A null list leaves only the "none" entry.
			if (locations != null)
			{
				for (int i = 0; i < locations.Count; i++)
				{
					locationColumnInfo = 
						new LocationColumnInfo(locations[i].ID, 
						locations[i].Name, LocationColumnInfo.InfoTypeEnum.None);
					comboBoxIdleLocation.Items.Add(locationColumnInfo);
				}
			}
		}
		private void VehicleGeneralPropertyControl_Resize(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The designer wires every editable control here, so the base ControlValueChanged handles
		/// all four kinds of edit.
		/// </summary>
		private void OnControlValueChanged(object sender, System.EventArgs e)
		{
			ControlValueChanged(sender, e);
		}

		private void buttonColor_Click(object sender, System.EventArgs e)
		{
        }
		#endregion
	}
}
