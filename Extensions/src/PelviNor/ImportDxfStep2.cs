/*
 * Lists the import's layers as checked items, together with three section options, and writes the
 * ticks and options back into the same ImportData, setting StepCount to 2.
 */
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// Second step of the AutoCAD dxf import: the layers read in step 1 to take in, and how they become sections.
	/// </summary>
	public class ImportDxfStep2 : ImportStepControl
	{
		private CheckedListBox checkedListBoxLayers;
		private CheckBox checkBoxSectionByLayer;
		private CheckBox checkBoxAutoAttach;
		private CheckBox checkBoxMergeSections;

		public ImportDxfStep2()
		{
			InitializeComponent();
		}

		public override void LoadData()
		{
			ImportData data = Data;
			checkedListBoxLayers.Items.Clear();
			if (data.LayerList != null)
				for (int i = 0; i < data.LayerList.Length; i++)
					checkedListBoxLayers.Items.Add(data.LayerList[i].Name, data.LayerList[i].Enabled);
			checkBoxSectionByLayer.Checked = data.SectionByLayer;
			checkBoxAutoAttach.Checked = data.AutoAttach;
			checkBoxMergeSections.Checked = data.MergeSections;
		}

		public override void SaveData()
		{
			ImportData data = Data;
			// Ticks are read by list position, so they line up with LayerList only while the list
			// keeps the order in which LoadData added the layers.
			bool[] enabled = new bool[checkedListBoxLayers.Items.Count];
			for (int i = 0; i < enabled.Length; i++)
				enabled[i] = checkedListBoxLayers.GetItemChecked(i);
			ImportOption.Update(data.LayerList, enabled);
			// With no layer chosen the list is emptied, and the import applies nothing.
			if (!ImportOption.IsEnabled(data.LayerList))
				data.LayerList = new ImportOption[0];
			data.SectionByLayer = checkBoxSectionByLayer.Checked;
			data.AutoAttach = checkBoxAutoAttach.Checked;
			data.MergeSections = checkBoxMergeSections.Checked;
			data.StepCount = 2;
		}

		public override int VerifyData(out string error)
		{
			error = "";
			// An empty list means LoadData found no layers, so the step cannot go on; a list with
			// layers but no ticks still passes here, and SaveData handles that case.
			if (checkedListBoxLayers.Items.Count == 0)
				error += "The file has no layers to import!\n";
			return string.IsNullOrEmpty(error) ? 1 : -1;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.checkedListBoxLayers = new CheckedListBox();
			this.checkedListBoxLayers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.checkedListBoxLayers.CheckOnClick = true;
			this.checkedListBoxLayers.Location = new System.Drawing.Point(6, 6);
			this.checkedListBoxLayers.Size = new System.Drawing.Size(436, 214);
			this.Controls.Add(this.checkedListBoxLayers);
			this.checkBoxSectionByLayer = new CheckBox();
			this.checkBoxSectionByLayer.AutoSize = true;
			this.checkBoxSectionByLayer.Location = new System.Drawing.Point(6, 226);
			this.checkBoxSectionByLayer.Text = "One section per layer";
			this.Controls.Add(this.checkBoxSectionByLayer);
			this.checkBoxAutoAttach = new CheckBox();
			this.checkBoxAutoAttach.AutoSize = true;
			this.checkBoxAutoAttach.Location = new System.Drawing.Point(6, 250);
			this.checkBoxAutoAttach.Text = "Attach sections to each other";
			this.Controls.Add(this.checkBoxAutoAttach);
			this.checkBoxMergeSections = new CheckBox();
			this.checkBoxMergeSections.AutoSize = true;
			this.checkBoxMergeSections.Location = new System.Drawing.Point(6, 274);
			this.checkBoxMergeSections.Text = "Merge with the sections in the drawing";
			this.Controls.Add(this.checkBoxMergeSections);
			this.Name = "ImportDxfStep2";
			this.Size = new System.Drawing.Size(448, 300);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
