/*
 * Shows one check-box row per edge of a supplied list, labelled with the edge's end handles and
 * rounded length, and reports back which rows are checked. A caller fills the list with
 * setDuplicateLines and later reads the check marks with getDuplicateLines; the two are tied only
 * by row order, which follows the edge order with any vertex entries left out. The OK and Cancel
 * buttons route to Accept and Cancel. The list's check and selection events route to private
 * stubs, so the check marks live only in the list view itself.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using ExtendedPanel;
using C1.Win.C1Command;

namespace Extensions
{
	/// <summary>
	/// Settings control listing the lines that can be duplicated.
	/// </summary>
	public class DuplicateControl : SettingsControl, DualBackgroundControl
	{
		private Button buttonAccept;
		private Button buttonCancel;
		private ListView listViewKeyPoints;
		private ExtendedPanel.ExtendedPanel extendedPanelDuplicate;
		private Label labelDuplicateTitle;
		private Label labelDuplicateText;
		private Container components = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		public DuplicateControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Gets and sets panel BackColor.
		/// </summary>
		public Color PanelBackColor
		{
			get { return extendedPanelDuplicate.BackColor;  }
			set { 
					extendedPanelDuplicate.BackColor = value;
					// The list has no border, so giving it the panel's colour keeps the two in one
					// colour.
					this.listViewKeyPoints.BackColor = value;
				}
		}

		/// <summary>
		/// Gets and sets panel corners RoundStyle.
		/// </summary>
		public CornerStyle PanelCornerStyle
		{
			get { return this.extendedPanelDuplicate.CornerStyle; }
			set { this.extendedPanelDuplicate.CornerStyle = value; }
		}

		#region DualBackgroundControl Members

		/// <summary>
		/// Not in use.
		/// </summary>
		public override void Accept()
		{			
		}

		/// <summary>
		/// Cancels editting.
		/// </summary>
		public override void Cancel()
		{
			// Cancel calls IsEnabled; it does not restore the check boxes.
			this.IsEnabled();
		}

		/// <summary>
		/// Updates lines selected to dupplicate.
		/// </summary>
		/// <returns></returns>
		public bool[] getDuplicateLines()
		{
			// There is one entry per list row, in row order, so index i matches the i-th
			// non-vertex entry given to setDuplicateLines, not the i-th entry of that list; an
			// empty list gives an empty array.
			int kps = this.listViewKeyPoints.Items.Count;
			bool[] dupplicateLines = new bool[kps];
			for(int line=0; line<kps; line++)
			{
				dupplicateLines[line] = this.listViewKeyPoints.Items[line].Checked;
			}
			return dupplicateLines;
		}

		/// <summary>
		/// Updates lines do dupplicate.
		/// </summary>
		/// <param name="edges">Next level visible lines in 3D scene.</param>
		public void setDuplicateLines(System.Collections.ArrayList edges)
		{
			// Clearing drops the previous rows, so check marks from an earlier call are lost.
			this.listViewKeyPoints.Clear();
			int kps = edges.Count;
			SyvoLia.Baseclasses.VectorTransforms vt = new SyvoLia.Baseclasses.VectorTransforms();
			for(int k=0; k<kps; k++)
			{
				// Vertices are skipped, so row indices shift: for entries [edge, vertex, edge] the
				// rows are 0 and 1, for entries 0 and 2.
				if(edges[k] is SyvoLia.Baseclasses.Vertex) continue;
				SyvoLia.Baseclasses.Edge line = (SyvoLia.Baseclasses.Edge)edges[k];
				double distance = vt.Round(line.Length,4);
				// The row text takes the form "A -> B, 12.5m", built from the two end handles and
				// the length after vt.Round with 4.
				string line_text = line.begin.handle + " -> " + line.end.handle + ", " + distance + "m";
				ListViewItem item = new ListViewItem(line_text);
				this.listViewKeyPoints.Items.Add(item);
			}
		}

		/// <summary>
		/// Not in use.
		/// </summary>
		/// <param name="line_index"></param>
		/// <param name="selected"></param>
		private void checkLine(int line_index, bool selected)
		{
		}
		
		/// <summary>
		/// Not in use.
		/// </summary>
		private void clearSelected()
		{
		}

		/// <summary>
		/// Not in use.
		/// </summary>
		public override void Close()
		{
		}

		/// <summary>
		/// Not in use.
		/// </summary>
		private void resume()
		{
		}

		/// <summary>
		/// Not in use.
		/// </summary>
		/// <param name="selected">Line index to dupplicate/no dupplicate.</param>
		private void selectLine(int selected)
		{
		}

		/// <summary>
		/// Not in use.
		/// </summary>
		private void update()
		{
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on explicit disposal; base.Dispose runs in
			// both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonAccept = new System.Windows.Forms.Button();
			this.extendedPanelDuplicate = new ExtendedPanel.ExtendedPanel();
			this.labelDuplicateText = new System.Windows.Forms.Label();
			this.listViewKeyPoints = new System.Windows.Forms.ListView();
			this.labelDuplicateTitle = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.extendedPanelDuplicate.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonAccept
			// 
			this.buttonAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonAccept.Location = new System.Drawing.Point(128, 280);
			this.buttonAccept.Name = "buttonAccept";
			this.buttonAccept.TabIndex = 19;
			this.buttonAccept.Text = "OK";
			this.buttonAccept.Click += new System.EventHandler(this.accept);
			// 
			// extendedPanelDuplicate
			// 
			this.extendedPanelDuplicate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.extendedPanelDuplicate.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelDuplicate.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelDuplicate.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.extendedPanelDuplicate.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.extendedPanelDuplicate.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelDuplicate.Controls.Add(this.labelDuplicateText);
			this.extendedPanelDuplicate.Controls.Add(this.listViewKeyPoints);
			this.extendedPanelDuplicate.Controls.Add(this.labelDuplicateTitle);
			this.extendedPanelDuplicate.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelDuplicate.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelDuplicate.Location = new System.Drawing.Point(16, 16);
			this.extendedPanelDuplicate.Name = "extendedPanelDuplicate";
			this.extendedPanelDuplicate.ShowCaption = false;
			this.extendedPanelDuplicate.Size = new System.Drawing.Size(264, 256);
			this.extendedPanelDuplicate.TabIndex = 20;
			// 
			// labelDuplicateText
			// 
			this.labelDuplicateText.Location = new System.Drawing.Point(24, 40);
			this.labelDuplicateText.Name = "labelDuplicateText";
			this.labelDuplicateText.Size = new System.Drawing.Size(232, 16);
			this.labelDuplicateText.TabIndex = 24;
			this.labelDuplicateText.Text = "Select lines to remove.";
			// 
			// listViewKeyPoints
			// 
			this.listViewKeyPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listViewKeyPoints.BackColor = System.Drawing.SystemColors.Control;
			this.listViewKeyPoints.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listViewKeyPoints.CheckBoxes = true;
			this.listViewKeyPoints.Location = new System.Drawing.Point(16, 64);
			this.listViewKeyPoints.MultiSelect = false;
			this.listViewKeyPoints.Name = "listViewKeyPoints";
			this.listViewKeyPoints.Size = new System.Drawing.Size(240, 184);
			this.listViewKeyPoints.TabIndex = 23;
			this.listViewKeyPoints.View = System.Windows.Forms.View.List;
			this.listViewKeyPoints.SelectedIndexChanged += new System.EventHandler(this.selectLine);
			this.listViewKeyPoints.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkLine);
			// 
			// labelDuplicateTitle
			// 
			this.labelDuplicateTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelDuplicateTitle.Location = new System.Drawing.Point(16, 16);
			this.labelDuplicateTitle.Name = "labelDuplicateTitle";
			this.labelDuplicateTitle.TabIndex = 20;
			this.labelDuplicateTitle.Text = "Duplicate lines";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(208, 280);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 21;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.cancel);
			// 
			// DuplicateControl
			// 
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.extendedPanelDuplicate);
			this.Controls.Add(this.buttonAccept);
			this.Name = "DuplicateControl";
			this.Size = new System.Drawing.Size(296, 312);
			this.extendedPanelDuplicate.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handling

		private void accept(object sender, EventArgs e)
		{
			// The button also carries DialogResult.OK, which a hosting form can read after the
			// click.
			this.Accept();
		}

		private void cancel(object sender, EventArgs e)
		{
			// The button also carries DialogResult.Cancel for a hosting form.
			this.Cancel();
		}

		private void clearSelected(object sender, EventArgs e)
		{
			this.clearSelected();
		}
		
		/// <summary>
		/// Not in use.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void checkLine(object sender, ItemCheckEventArgs e)
		{
			// ItemCheck fires before the item's Checked value changes, so e.NewValue is the state
			// about to be applied, not the current one.
			this.checkLine(e.Index, (e.NewValue == CheckState.Checked));
		}

		/// <summary>
		/// Not in use (selection does nothing).
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void selectLine(object sender, EventArgs e)
		{
			// With MultiSelect off there is at most one selected index; -1 stands for no
			// selection.
			if(this.listViewKeyPoints.SelectedIndices.Count>0)
				this.selectLine(this.listViewKeyPoints.SelectedIndices[0]);
			else
				this.selectLine(-1);
		}

		/// <summary>
		/// Not in use.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void resume(object sender, System.EventArgs e)
		{
			this.resume();
		}

		#endregion		
	}
}
