/*
 * Lets the user edit a list of blast times, each with a time and its mine areas, plus one flag
 * that bars work in an area while it is blasted. The constructor clones the caller's list and
 * shows one grid row per clone, with the BlastInfo object kept in the row's UserData. Add, Delete
 * and grid edits change those rows and objects, and each one sets Dirty. OK rebuilds BlastTimes
 * from the grid rows in their order. Cancel, or any close without OK, leaves BlastTimes null.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

using SyvoLia.Baseclasses;
using SyvoLia.Core;
using SimStat;
using SimDataStorage;

namespace MineSimulator
{
	/// <summary>
	/// A form containing dialog for defining blast times
	/// </summary>
	public class BlastTimesForm : Form
	{
		/// <summary>
		/// Used only to show a tooltip on the prohibit-work checkbox.
		/// </summary>
		private C1.Win.C1SuperTooltip.C1SuperTooltip tooltip1;
        /// <summary>
        /// While the dialog is open this holds the cloned list. OK replaces it with a new list
        /// built from the grid rows.
        /// </summary>
        public SyvoLia.Baseclasses.BlastInfoList BlastTimes;
		/// <summary>
		/// Set by Add, Delete, any grid edit and the checkbox. It is cleared once loading ends.
		/// </summary>
		public bool Dirty;
		
		/// <summary>
		/// Read BlastTimes after the dialog closes. On OK it holds the rebuilt list, and on Cancel
		/// it is null.
		/// </summary>
		public BlastTimesForm(SyvoLia.Baseclasses.BlastInfoList blastTimes)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Both colours come from the shared DataStorage instance.
			BackColor = DataStorage.Instance.BackgroundColor;
			panelControls.BackColor = DataStorage.Instance.FrameBackgroundColor;
			
			// LoadData uses the grid and checkbox, so it must run after InitializeComponent has
			// created them.
			LoadData(blastTimes);
			// Closing the dialog in any way other than OK counts as cancel.
			this.FormClosed += delegate { if (this.DialogResult != DialogResult.OK) this.BlastTimes = null; };

			
			tooltip1.SetToolTip(checkBoxProhibitWorkDuringBlast, MineSim.BlastForm_BlockAreaWhileBlast_Tooltip);
			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing components also disposes tooltip1, because tooltip1 was created in that
			// container.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		private void LoadData(SyvoLia.Baseclasses.BlastInfoList blastTimes)
		{
            // Grid rows hold these clones, so edits never touch the caller's list, and Cancel
            // leaves that list as it was.
            this.BlastTimes = (SyvoLia.Baseclasses.BlastInfoList)SyvoLia.Baseclasses.Cloner.Clone(blastTimes);
			// The flag is read from the caller's list, which holds the same value as the clone.
			this.checkBoxProhibitWorkDuringBlast.Checked = blastTimes.ProhibitWorkInAreaWhenBlasting;
			for(int i = 0; i < this.BlastTimes.Count; i++)
			{
				AddBlastInfo(this.BlastTimes[i]);
			}

			this.netFlexGridBlastTimes.OnRowColChanged(0);
            // Setting the checkbox above can raise CheckedChanged and mark the form dirty, so the
            // flag is cleared only after loading.
            this.Dirty = false;

		}

		private void AddBlastInfo(SyvoLia.Baseclasses.BlastInfo bi)
		{
			// New rows go after caption row 0, so three blasts fill rows 1 to 3.
			Row row = this.netFlexGridBlastTimes.Rows.Add();
			row["Time"] = bi.ToString();
			row["MineArea"] = bi.MineAreas2String();

			// The row keeps its BlastInfo so edits and OK write back to the same object.
			row.UserData = bi;
			this.netFlexGridBlastTimes.OnRowColChanged(0);
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			SyvoLia.Baseclasses.BlastInfo bi;
			// The input dialog opens in time mode with 12:00 as its default answer.
			InputForm opensite = new InputForm("12:00", "Enter a blast time to add", "New blast time", MineSimulator.InputForm.InputModeEnum.Time);
			string strTime;
			if(opensite.ShowDialog(this) == DialogResult.OK)
			{
				strTime = opensite.Answer;
				// A new blast starts with no mine areas, which the user fills in on the grid.
				bi = new SyvoLia.Baseclasses.BlastInfo(strTime, null);
				this.AddBlastInfo(bi);
                this.Dirty = true;
			}
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			// String.Format shows the selected row's BlastInfo through its ToString.
			if(MessageBox.Show(String.Format("Do you want to delete the blast time {0}?", (SyvoLia.Baseclasses.BlastInfo)this.netFlexGridBlastTimes.Rows[this.netFlexGridBlastTimes.Row].UserData), 
				"Delete blast time", 
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Warning) ==  DialogResult.Yes)
			{
	
				// The removed BlastInfo is left out of the result because OK rebuilds the list
				// only from the remaining rows.
				this.netFlexGridBlastTimes.Rows.Remove(this.netFlexGridBlastTimes.Row);			
                this.Dirty = true;
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
            // The rebuilt list holds the edited clones, not the caller's original objects.
            BlastTimes = new SyvoLia.Baseclasses.BlastInfoList();
            SyvoLia.Baseclasses.BlastInfo bi = null;

			this.BlastTimes.ProhibitWorkInAreaWhenBlasting = this.checkBoxProhibitWorkDuringBlast.Checked;

			double dTime;
			// Row 0 is the caption row. The list is rebuilt from the grid, so deleted rows drop
			// out and grid order becomes list order.
			for(int i = 1; i < this.netFlexGridBlastTimes.Rows.Count; i++)
			{
				bi = (SyvoLia.Baseclasses.BlastInfo)this.netFlexGridBlastTimes.Rows[i].UserData;
				// The Time text is parsed again here, so the list matches whatever text the cell
				// holds when OK is pressed.
				dTime = bi.ConvertTimeString2Double(Convert.ToString(netFlexGridBlastTimes[i, "Time"]));
				// A negative result means the text did not parse, and the earlier time is kept.
				if(dTime >= 0)
					bi.Time = dTime;
				
				// Unlike the time, the mine areas text is applied without any validity check.
				bi.MineAreas = bi.ConvertMineAreas2Values(Convert.ToString(netFlexGridBlastTimes[i, "MineArea"]));
				
				BlastTimes.Add(bi);
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Null tells the caller the dialog was cancelled.
			this.BlastTimes = null;
		}

		private void netFlexGridBlastTimes_AfterRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			// Only a data row, index 1 or above, may be deleted.
			this.buttonDelete.Enabled = (netFlexGridBlastTimes.Row > 0 ? true: false);
		}

		private void netFlexGridBlastTimes_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// e.Row is a grid row index, and AddBlastInfo set that row's BlastInfo as its
			// UserData.
			SyvoLia.Baseclasses.BlastInfo bi = (SyvoLia.Baseclasses.BlastInfo)netFlexGridBlastTimes.Rows[e.Row].UserData;
			switch(netFlexGridBlastTimes.Cols[e.Col].Name)
			{
				case "Time":
					double dTime = bi.ConvertTimeString2Double(Convert.ToString(netFlexGridBlastTimes[e.Row, "Time"]));
					// Unparsable input is replaced by the last valid time. Valid input is written
					// back in the form BlastInfo prints.
					if(dTime < 0)
					{
						netFlexGridBlastTimes[e.Row, "Time"] = bi.ToString();
					}
					else
					{
						bi.Time = dTime;
						netFlexGridBlastTimes[e.Row, "Time"] = bi.ToString();
					}
					break;
				case "MineArea":
					// The parsed areas are shown again in their normalised text form.
					bi.MineAreas = bi.ConvertMineAreas2Values(Convert.ToString(netFlexGridBlastTimes[e.Row, "MineArea"]));
					netFlexGridBlastTimes[e.Row, "MineArea"] = bi.MineAreas2String();
					break;
			}
			// Dirty is set after every edit, even when the value did not change.
			this.Dirty = true;
		}

		private void checkBoxProhibitWorkDuringBlast_CheckedChanged(object sender, System.EventArgs e)
		{
            this.Dirty = true;
		}

		#region Windows Form Designer generated code
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonDelete;
		/// <summary>
		/// The grid has two columns, named Time and MineArea. The code reads and writes cells by
		/// these names.
		/// </summary>
		private NETFlexGrid.NETFlexGrid netFlexGridBlastTimes;
		private System.Windows.Forms.Label labelCaption;
		private ExtendedPanel.ExtendedPanel panelControls;
		private System.Windows.Forms.CheckBox checkBoxProhibitWorkDuringBlast;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlastTimesForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.panelControls = new ExtendedPanel.ExtendedPanel();
            this.checkBoxProhibitWorkDuringBlast = new System.Windows.Forms.CheckBox();
            this.labelCaption = new System.Windows.Forms.Label();
            this.netFlexGridBlastTimes = new NETFlexGrid.NETFlexGrid();
            this.tooltip1 = new C1.Win.C1SuperTooltip.C1SuperTooltip(this.components);
            this.panelControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridBlastTimes)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(27, 171);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(115, 171);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(196, 42);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(56, 23);
            this.buttonAdd.TabIndex = 1;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Enabled = false;
            this.buttonDelete.Location = new System.Drawing.Point(196, 74);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(56, 23);
            this.buttonDelete.TabIndex = 2;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // panelControls
            // 
            this.panelControls.BorderColor = System.Drawing.Color.Gray;
            this.panelControls.CaptionColorOne = System.Drawing.Color.White;
            this.panelControls.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelControls.CaptionTextColor = System.Drawing.Color.Black;
            this.panelControls.Controls.Add(this.checkBoxProhibitWorkDuringBlast);
            this.panelControls.Controls.Add(this.labelCaption);
            this.panelControls.Controls.Add(this.netFlexGridBlastTimes);
            this.panelControls.Controls.Add(this.buttonAdd);
            this.panelControls.Controls.Add(this.buttonDelete);
            this.panelControls.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelControls.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelControls.Location = new System.Drawing.Point(8, 8);
            this.panelControls.Name = "panelControls";
            this.panelControls.ShowCaption = false;
            this.panelControls.Size = new System.Drawing.Size(255, 157);
            this.panelControls.TabIndex = 4;
            // 
            // checkBoxProhibitWorkDuringBlast
            // 
            this.checkBoxProhibitWorkDuringBlast.AutoSize = true;
            this.checkBoxProhibitWorkDuringBlast.Location = new System.Drawing.Point(19, 6);
            this.checkBoxProhibitWorkDuringBlast.Name = "checkBoxProhibitWorkDuringBlast";
            this.checkBoxProhibitWorkDuringBlast.Size = new System.Drawing.Size(224, 17);
            this.checkBoxProhibitWorkDuringBlast.TabIndex = 9;
            this.checkBoxProhibitWorkDuringBlast.Text = "Prohibit work in area during blast and vent";
            this.checkBoxProhibitWorkDuringBlast.UseVisualStyleBackColor = true;
            this.checkBoxProhibitWorkDuringBlast.CheckedChanged += new System.EventHandler(this.checkBoxProhibitWorkDuringBlast_CheckedChanged);
            // 
            // labelCaption
            // 
            this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCaption.Location = new System.Drawing.Point(16, 26);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(184, 16);
            this.labelCaption.TabIndex = 8;
            this.labelCaption.Text = "Blast times";
            // 
            // netFlexGridBlastTimes
            // 
            this.netFlexGridBlastTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridBlastTimes.AutoAdjustSize = false;
            this.netFlexGridBlastTimes.AutoClipboard = true;
            this.netFlexGridBlastTimes.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:56;Name:\"Time\";Caption:\"Time\";Style:\"TextAlign:Right" +
                "Center;\";}\t1{Width:92;Name:\"MineArea\";Caption:\"Mine areas\";}\t";
            this.netFlexGridBlastTimes.EnableContextMenu = true;
            this.netFlexGridBlastTimes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridBlastTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridBlastTimes.Location = new System.Drawing.Point(16, 42);
            this.netFlexGridBlastTimes.Name = "netFlexGridBlastTimes";
            this.netFlexGridBlastTimes.Rows.Count = 1;
            this.netFlexGridBlastTimes.Rows.DefaultSize = 19;
            this.netFlexGridBlastTimes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.netFlexGridBlastTimes.Size = new System.Drawing.Size(174, 104);
            this.netFlexGridBlastTimes.StyleInfo = resources.GetString("netFlexGridBlastTimes.StyleInfo");
            this.netFlexGridBlastTimes.TabIndex = 0;
            this.netFlexGridBlastTimes.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.netFlexGridBlastTimes_AfterRowColChange);
            this.netFlexGridBlastTimes.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridBlastTimes_AfterEdit);
            this.netFlexGridBlastTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridBlastTimes_CellChanged);
            // 
            // tooltip1
            // 
            this.tooltip1.Font = new System.Drawing.Font("Tahoma", 8F);
            // 
            // BlastTimesForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(275, 206);
            this.Controls.Add(this.panelControls);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BlastTimesForm";
            this.Text = "Blast times";
            this.panelControls.ResumeLayout(false);
            this.panelControls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridBlastTimes)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        private void netFlexGridBlastTimes_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {

        }
	}
}
