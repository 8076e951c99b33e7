namespace PelviNor
{
	/// <summary>
	/// The only step of the static structure import: the file whose object model is placed in the drawing.
	/// </summary>
	public class ImportStaticStructureStep1 : ImportStepControl
	{
		public ImportStaticStructureStep1()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.textBoxFile = AddFileRow("Structure file:", 6);
			this.Name = "ImportStaticStructureStep1";
			this.Size = new System.Drawing.Size(448, 36);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
