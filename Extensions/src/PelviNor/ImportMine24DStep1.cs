/*
 * Relies on the base class for the file and unit rows and for their loading, saving and file
 * check, and adds one check box kept in step with ReadDependencies.
 */
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// The only step of the Mine2-4D import: the file, its length unit and whether its task dependencies are read.
	/// </summary>
	public class ImportMine24DStep1 : ImportStepControl
	{
		private CheckBox checkBoxDependencies;

		public ImportMine24DStep1()
		{
			InitializeComponent();
		}

		public override void LoadData()
		{
			base.LoadData();
			checkBoxDependencies.Checked = Data.ReadDependencies;
		}

		public override void SaveData()
		{
			base.SaveData();
			Data.ReadDependencies = checkBoxDependencies.Checked;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.textBoxFile = AddFileRow("Drawing file:", 6);
			this.comboBoxUnits = AddUnitsRow(34);
			this.checkBoxDependencies = new CheckBox();
			this.checkBoxDependencies.AutoSize = true;
			this.checkBoxDependencies.Location = new System.Drawing.Point(6, 62);
			this.checkBoxDependencies.Text = "Read task dependencies";
			this.Controls.Add(this.checkBoxDependencies);
			this.Name = "ImportMine24DStep1";
			this.Size = new System.Drawing.Size(448, 88);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
