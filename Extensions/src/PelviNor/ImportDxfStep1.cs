namespace PelviNor
{
	/// <summary>
	/// First step of the AutoCAD dxf import: the file to read and its length unit. The layers are chosen in ImportDxfStep2.
	/// </summary>
	public class ImportDxfStep1 : ImportStepControl
	{
		public ImportDxfStep1()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.textBoxFile = AddFileRow("Drawing file:", 6);
			this.comboBoxUnits = AddUnitsRow(34);
			this.Name = "ImportDxfStep1";
			this.Size = new System.Drawing.Size(448, 64);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
