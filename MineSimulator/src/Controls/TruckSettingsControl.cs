/*
 * Settings page that copies the truck settings of the shared model data into its checkboxes,
 * numeric boxes and slider, and writes them back in SaveData. The model-data constructor fills the
 * controls and then sets EnableEvents. The slider works in steps of ten percent, so stored values
 * are divided by 10 on load and multiplied by 10 on save. Each checkbox greys out the input it
 * overrides.
 */
#region

using SyvoLia.Baseclasses;

#endregion

namespace MineSimulator.Controls
{
	public partial class TruckSettingsControl : OptionPropertyPage
	{
		#region
		public TruckSettingsControl(SyvoLia.Baseclasses.ModelDataHolder modelData)
			: base(modelData, "Truck settings")
		{
			InitializeComponent();
			LoadData();
		}
		/// <summary>
		/// Builds the controls only: ModelData is null and nothing is loaded.
		/// </summary>
		public TruckSettingsControl()
			: base (null, "Truck settings")
		{
			InitializeComponent();
		}

		private void LoadData()
		{
			checkBoxUnlimitedTrucksPerLocation.Checked = ModelData.Settings.TruckSettings.AllowUnlimitedTrucksPerLocation;
			textBoxMaximumTrucksToAssign.Value = ModelData.Settings.TruckSettings.MaximumTrucksToAssign;
			checkBoxTruckSwitchIsInstant.Checked = ModelData.Settings.TruckSettings.AllowInstantTruckSwitching;
			textBoxTimeForTruckSwitch.Value = ModelData.Settings.TruckSettings.TimeToSwitchTrucksInSeconds;
			// Integer division, so a stored 25 shows as 2 and is saved back as 20. The slider
			// range of -10..50 covers -100% to 500%, and TrackBar throws for values outside it.
			trackBarTruckNeedsAdjust.Value = ModelData.Settings.TruckSettings.TruckNeedsAdjustment / 10;
			// Called by hand because setting Value in code does not raise Scroll, and the label
			// would otherwise keep its "+ 0%" text.
			trackBarTruckNeedsAdjust_Scroll(null, null);
			textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.Value = ModelData.Settings.TruckSettings.TimePeneltyWhenMultipleLoadersDumpIntoSameTruck;
			EnableEvents = true;
		}

		#endregion
 
		#region OptionsPage Implementation
 
		public override bool SaveData(out string error)
		{
			error = "";
			ModelData.Settings.TruckSettings.AllowUnlimitedTrucksPerLocation = checkBoxUnlimitedTrucksPerLocation.Checked;
			ModelData.Settings.TruckSettings.MaximumTrucksToAssign = System.Convert.ToInt32(textBoxMaximumTrucksToAssign.Value);
			ModelData.Settings.TruckSettings.AllowInstantTruckSwitching = checkBoxTruckSwitchIsInstant.Checked;
			ModelData.Settings.TruckSettings.TimeToSwitchTrucksInSeconds = System.Convert.ToInt32(textBoxTimeForTruckSwitch.Value);
			// Inverse of the load step: slider 3 becomes 30.
			ModelData.Settings.TruckSettings.TruckNeedsAdjustment = System.Convert.ToInt32(trackBarTruckNeedsAdjust.Value) * 10;
			ModelData.Settings.TruckSettings.TimePeneltyWhenMultipleLoadersDumpIntoSameTruck = System.Convert.ToInt32(textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.Value);
			if (error == "")
				return true;
			return false;
		}
 
		#endregion

		#region Gui Delegates
 
		private void checkBoxUnlimitedTrucksPerLocation_CheckedChanged(object sender, System.EventArgs e)
		{
			OnControlValueChanged(sender, e);
			// Disabling leaves the box's value in place, and SaveData still stores it.
			labelMaximumTrucksPerSpotOrLocation.Enabled = textBoxMaximumTrucksToAssign.Enabled = !checkBoxUnlimitedTrucksPerLocation.Checked;
		}

		private void checkBoxTruckSwitchIsInstant_CheckedChanged(object sender, System.EventArgs e)
		{
			OnControlValueChanged(sender, e);
			labelTimeForTruckSwitch.Enabled = textBoxTimeForTruckSwitch.Enabled = !checkBoxTruckSwitchIsInstant.Checked;
		}
		private void trackBarTruckNeedsAdjust_Scroll(object sender, System.EventArgs e)
		{
			OnControlValueChanged(sender, e);
			// Slider value -4 gives the text "default + -40%".
			int adjust = trackBarTruckNeedsAdjust.Value * 10;
			string text = string.Format("Maximum allowed trucks at each location = default + {0}%", adjust);
			labelTruckNeedsInfo.Text = text;
		}
 
		#endregion
 
		#region Event Handlers
 
		protected override void OnControlValueChanged(object sender, System.EventArgs e)
		{
			base.OnControlValueChanged(sender, e);
		}
 
		#endregion
	}
}
