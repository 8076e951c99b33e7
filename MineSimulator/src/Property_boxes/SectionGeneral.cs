using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SimDataStorage;
using SyvoLia.Baseclasses;

namespace MineSimulator.Property_boxes
{
	/// <summary>
	/// Property tab for the general road settings of sections: rolling resistance, speed limits, lanes and mine area.
	/// </summary>
	public class SectionGeneral : PropertyTab
	{
		private List<SectionData> SectionList;
		private Color ColorDifferent = DataStorage.ColorDifferent;
		private NumericUpDown textBoxRollingResistance, textBoxSpeedLimitUp, textBoxSpeedLimitDown, textBoxMineArea;
		private CheckBox checkBoxDoubleLanes;

		/// <summary>
		/// The objects defined in the layout, as the planning form gives them.
		/// </summary>
		public ArrayList DefinedLocations;

		public SectionGeneral(List<SectionData> secList, ModelDataHolder modelData, LockTypeEnum lockType)
			: base(PropertyTabTypeEnum.General, modelData)
		{
			SectionList = secList;
			Caption = "General";
			textBoxRollingResistance = AddNumeric("Rolling resistance (%):", 10, 2);
			textBoxSpeedLimitUp = AddNumeric("Speed limit up and flat:", 36, 1);
			textBoxSpeedLimitDown = AddNumeric("Speed limit down:", 62, 1);
			textBoxMineArea = AddNumeric(MineSim.General_MineArea, 88, 0);
			checkBoxDoubleLanes = new CheckBox();
			checkBoxDoubleLanes.Text = "Double lanes";
			checkBoxDoubleLanes.Location = new Point(16, 114);
			checkBoxDoubleLanes.CheckedChanged += new EventHandler(ControlValueChanged);
			panelMain.Controls.Add(checkBoxDoubleLanes);
			// Locked models show the values but take no changes.
			panelMain.Enabled = lockType == LockTypeEnum.None;
			LoadData();
		}

		private NumericUpDown AddNumeric(string text, int top, int decimals)
		{
			Label label = new Label();
			label.Text = text;
			label.Location = new Point(16, top + 3);
			label.Size = new Size(180, 16);
			NumericUpDown box = new NumericUpDown();
			box.DecimalPlaces = decimals;
			box.Maximum = 1000000;
			box.Location = new Point(200, top);
			box.Size = new Size(80, 20);
			box.ValueChanged += new EventHandler(ControlValueChanged);
			panelMain.Controls.Add(label);
			panelMain.Controls.Add(box);
			return box;
		}

		/// <summary>
		/// Shows the development page when the first selected section is a development section.
		/// </summary>
		public override void Initialize()
		{
			if (SectionList[0].DevelopmentSection)
				PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Development, TabStateEnum.Show);
		}

		/// <summary>
		/// Shows the first section's values; a value the selected sections do not share is coloured.
		/// </summary>
		private void LoadData()
		{
			EnableEvents = false;
			SectionData first = SectionList[0];
			textBoxRollingResistance.Value = (decimal)first.RollingResistance;
			textBoxSpeedLimitUp.Value = (decimal)first.SpeedLimitUp;
			textBoxSpeedLimitDown.Value = (decimal)first.SpeedLimitDown;
			textBoxMineArea.Value = first.Area;
			checkBoxDoubleLanes.Checked = first.DoubleLanes;
			foreach (SectionData sec in SectionList)
			{
				if (sec.RollingResistance != first.RollingResistance) textBoxRollingResistance.BackColor = ColorDifferent;
				if (sec.SpeedLimitUp != first.SpeedLimitUp) textBoxSpeedLimitUp.BackColor = ColorDifferent;
				if (sec.SpeedLimitDown != first.SpeedLimitDown) textBoxSpeedLimitDown.BackColor = ColorDifferent;
				if (sec.Area != first.Area) textBoxMineArea.BackColor = ColorDifferent;
				if (sec.DoubleLanes != first.DoubleLanes) checkBoxDoubleLanes.BackColor = ColorDifferent;
			}
			EnableEvents = true;
		}

		/// <summary>
		/// Writes only the edited values (tagged controls) to every selected section.
		/// </summary>
		public override bool SaveData(out string error)
		{
			error = "";
			try
			{
				foreach (SectionData sec in SectionList)
				{
					// The section's setters reject values out of range.
					if (textBoxRollingResistance.Tag != null) sec.RollingResistance = (double)textBoxRollingResistance.Value;
					if (textBoxSpeedLimitUp.Tag != null) sec.SpeedLimitUp = (double)textBoxSpeedLimitUp.Value;
					if (textBoxSpeedLimitDown.Tag != null) sec.SpeedLimitDown = (double)textBoxSpeedLimitDown.Value;
					if (textBoxMineArea.Tag != null) sec.Area = (int)textBoxMineArea.Value;
					if (checkBoxDoubleLanes.Tag != null) sec.DoubleLanes = checkBoxDoubleLanes.Checked;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				return false;
			}
			return true;
		}

		private void ControlValueChanged(object sender, EventArgs e)
		{
			if (EnableEvents)
			{
				((Control)sender).Tag = 1;
				((Control)sender).BackColor = SystemColors.Window;
				dirty = true;
			}
		}
	}
}
