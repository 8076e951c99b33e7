/*
 * Edits a ChangeList in a dialog. The constructor copies the list into a grid of date and value.
 * The checkbox and cell handlers set Dirty and call the dirty callback. On OK, a dirty form is
 * checked with Verify and written back by SaveData. The form's height follows the grid. LoadData
 * adds the grid's growth to the panel and the form, and SetSize rebuilds both heights from the
 * grid's bottom after rows are added or removed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Input;
using SyvoLia.Baseclasses;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Dialog that edits a ChangeList as grid rows of date plus value. Row 0 of the grid is the
	/// header, so data rows start at 1.
	/// </summary>
	public class TimePerformanceForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox checkBoxEnable;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private NETFlexGrid.NETFlexGrid netFlexGridTimes;
		private ExtendedPanel.ExtendedPanel panelMain;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// LoadData, Verify and SaveData all branch on this value to choose between one integer per
		/// row and an area string per row.
		/// </summary>
		public DataTypeEnum DataType;
		private int ExtraHeight;
		private bool EnableEvents= true;
		/// <summary>
		/// buttonOK_Click verifies and saves only when this is true, so OK on an unchanged dialog
		/// leaves the ChangeList as it was.
		/// </summary>
		public bool Dirty= false;
		private ChangeList ChangesList;
		private DirtyDelegate DirtyCallback;

		public enum DataTypeEnum
		{
			SingleIntegers,
			MultiIntegers
		};

		public TimePerformanceForm(ChangeList cl, DataTypeEnum dataType, DirtyDelegate callback)
		{
			InitializeComponent();

			ChangesList= cl;
			// Must be set before LoadData, which formats column 1 according to DataType.
			DataType= dataType;
			switch (dataType)
			{
				case DataTypeEnum.MultiIntegers:
					// Only MultiIntegers changes the NewValue column's type and caption;
					// SingleIntegers keeps the column as set up in InitializeComponent.
					netFlexGridTimes.Cols["NewValue"].DataType = typeof(int[]);
					netFlexGridTimes.Cols["NewValue"].Caption = "New value";
					break;
				case DataTypeEnum.SingleIntegers: 
					break;
			}
			LoadData(cl);
			DirtyCallback = callback;
			BackColor = DataStorage.Instance.BackgroundColor;
			panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
			// Taken after LoadData has grown the form and the panel by the same amount, so it is
			// the fixed space outside the panel that SetSize adds back.
			ExtraHeight = Height - panelMain.Height;
		}

		private void LoadData(ChangeList cl)
		{
			// Keeps the cell and checkbox handlers from marking the form dirty while it is being
			// filled.
			EnableEvents= false;
			checkBoxEnable.Checked= cl.Enable;
			C1.Win.C1FlexGrid.Row row= null;
			// Taken before any row is added, so gridDiff below measures only the growth caused by
			// the loaded rows.
			int oldHeight= netFlexGridTimes.Height;
			for (int i= 0; i < cl.Count; ++i)
			{
				row= netFlexGridTimes.Rows.Add();		
				row[0]= cl[i].DateChange;
				switch (DataType)
				{
					case DataTypeEnum.MultiIntegers:
						object area= cl[i].NewValue;
						if (area != null)
						{
							int[] i1= (int[])area;
							// The int array is shown as text here; SaveData turns the text back
							// into an array with BuildAreaArray.
							row[1]= DataStorage.BuildAreaString(i1);
						}
						else
						{
							// A null value is shown as "All".
							row[1]= "All";
						}
						break;
					case DataTypeEnum.SingleIntegers: 
						row[1]= Convert.ToInt32(cl[i].NewValue);
						break;
				}
			}
			// Fits the grid to its last row plus 5 pixels. With an empty list the last row is the
			// header.
			netFlexGridTimes.SetMaximumSize(
				new Size(netFlexGridTimes.Width, 
				netFlexGridTimes.Rows[netFlexGridTimes.Rows.Count-1].Bottom+ 5));
			netFlexGridTimes.OnRowColChanged();
			// For example, a grid that grows from 21 to 55 pixels makes both the panel and the
			// form 34 pixels taller.
			int gridDiff= netFlexGridTimes.Height - oldHeight;
			// The panel and the form grow by the same amount the grid did.
			panelMain.Height+= gridDiff;
			Height+= gridDiff;
			EnableEvents= true;
		}

		public bool Verify(out string error)
		{
			error = "";
			DateTime dt;
			// Starting at MinValue means the first row always passes. Equal dates count as in
			// order.
			DateTime minDate = DateTime.MinValue;
			int i;
			int value = 0;

			// Starts at 1 to skip the header row. Each date is compared only with the row before
			// it: for 5 Jan, 3 Jan, 4 Jan, only the second row fails, because minDate then becomes
			// 3 Jan.
			for ( i= 1 ; i < netFlexGridTimes.Rows.Count; ++i)
			{
				dt= Convert.ToDateTime(netFlexGridTimes[i, 0]);
				if (dt < minDate)
				{
					// A message is added for each failing row, so the same text can appear more
					// than once.
					error+= "Dates for performance must come in order!\n";
				}
				minDate= dt;
				// Area rows get only the date check; the 1 to 100 range applies to single
				// integers.
				if (DataType == DataTypeEnum.MultiIntegers)
					continue;
				value= Convert.ToInt32(netFlexGridTimes[i, 1]);
				// Both bounds are inclusive, so 1 and 100 pass while 0 and 101 fail.
				if (value < 1 || value > 100)	
				{
					error+= "Performance affect must be between 1 and 100%\n";
				}
			}
			if (error == "")
				return true;
			return false;
		}

		public void SaveData()
		{
			ChangeItem item = null;
			DateTime dt;
			int value= 0;
			string area= null;
			// The list is rebuilt from scratch in grid order.
			ChangesList.Clear();
			for (int i= 1; i < netFlexGridTimes.Rows.Count; ++i)
			{
				dt= Convert.ToDateTime(netFlexGridTimes[i, 0]);
				switch (DataType)
				{
					case DataTypeEnum.MultiIntegers: 
						area= Convert.ToString(netFlexGridTimes[i, 1]);
						int[] areaArray= DataStorage.BuildAreaArray(area);
						item = new ChangeItem(dt, areaArray);
						break;
					case DataTypeEnum.SingleIntegers:
						value= Convert.ToInt32(netFlexGridTimes[i, 1]);
						item = new ChangeItem(dt, value);
						break;
				}
				ChangesList.Add(item);
			}
			// The enable flag is saved together with the rows, so it takes effect only through OK.
			ChangesList.Enable= checkBoxEnable.Checked;
		}

		/// <summary>
		/// Unlike LoadData, which adds a difference, this sets absolute heights, so it works after
		/// rows are removed as well as added.
		/// </summary>
		private void SetSize()
		{
			netFlexGridTimes.SetMaximumSize(
				new Size(netFlexGridTimes.Width, 
					netFlexGridTimes.Rows[netFlexGridTimes.Rows.Count-1].Bottom+ 5));
			netFlexGridTimes.OnRowColChanged();
			// For example, a grid bottom of 90 gives a panel 98 pixels high, and the form then
			// adds back the fixed ExtraHeight.
			panelMain.Height= netFlexGridTimes.Bottom+8;
			Height= panelMain.Height + ExtraHeight;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimePerformanceForm));
			this.checkBoxEnable = new System.Windows.Forms.CheckBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.netFlexGridTimes = new NETFlexGrid.NETFlexGrid();
			this.panelMain = new ExtendedPanel.ExtendedPanel();
			this.buttonNew = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridTimes)).BeginInit();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkBoxEnable
			// 
			this.checkBoxEnable.AutoSize = true;
			this.checkBoxEnable.Location = new System.Drawing.Point(12, 12);
			this.checkBoxEnable.Name = "checkBoxEnable";
			this.checkBoxEnable.Size = new System.Drawing.Size(59, 17);
			this.checkBoxEnable.TabIndex = 0;
			this.checkBoxEnable.Text = "Enable";
			this.checkBoxEnable.UseVisualStyleBackColor = true;
			this.checkBoxEnable.CheckedChanged += new System.EventHandler(this.checkBoxEnable_CheckedChanged);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(55, 87);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(147, 87);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// netFlexGridTimes
			// 
			this.netFlexGridTimes.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridTimes.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridTimes.AutoAdjustSize = false;
			this.netFlexGridTimes.ColumnInfo = resources.GetString("netFlexGridTimes.ColumnInfo");
			this.netFlexGridTimes.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.netFlexGridTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridTimes.Location = new System.Drawing.Point(12, 35);
			this.netFlexGridTimes.Name = "netFlexGridTimes";
			this.netFlexGridTimes.Rows.Count = 1;
			this.netFlexGridTimes.Rows.DefaultSize = 17;
			this.netFlexGridTimes.Size = new System.Drawing.Size(223, 21);
			this.netFlexGridTimes.StyleInfo = resources.GetString("netFlexGridTimes.StyleInfo");
			this.netFlexGridTimes.TabIndex = 5;
			this.netFlexGridTimes.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridTimes_OwnerDrawCell);
			this.netFlexGridTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridTimes_CellChanged);
			// 
			// panelMain
			// 
			this.panelMain.BorderColor = System.Drawing.Color.Gray;
			this.panelMain.CaptionColorOne = System.Drawing.Color.White;
			this.panelMain.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.panelMain.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelMain.CaptionTextColor = System.Drawing.Color.Black;
			this.panelMain.Controls.Add(this.netFlexGridTimes);
			this.panelMain.Controls.Add(this.checkBoxEnable);
			this.panelMain.Controls.Add(this.buttonNew);
			this.panelMain.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelMain.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelMain.Location = new System.Drawing.Point(8, 12);
			this.panelMain.Name = "panelMain";
			this.panelMain.ShowCaption = false;
			this.panelMain.Size = new System.Drawing.Size(289, 69);
			this.panelMain.TabIndex = 12;
			// 
			// buttonNew
			// 
			this.buttonNew.Location = new System.Drawing.Point(241, 34);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(45, 23);
			this.buttonNew.TabIndex = 6;
			this.buttonNew.Text = "New";
			this.buttonNew.UseVisualStyleBackColor = true;
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "delete.ico");
			this.imageList1.Images.SetKeyName(1, "Settings.ico");
			// 
			// TimePerformanceForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(309, 116);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "TimePerformanceForm";
			this.Text = "Time Performance";
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridTimes)).EndInit();
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void checkBoxEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			// While LoadData fills the form, EnableEvents is false, so setting the checkbox there
			// does not count as an edit.
			if (EnableEvents)
			{
				if (DirtyCallback != null)
					DirtyCallback();
				Dirty= true;
			}
		}

		private void netFlexGridTimes_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Changes to row 0, the header, never mark the form dirty.
			if (EnableEvents && e.Row > 0)
			{
				if (DirtyCallback != null)
					DirtyCallback();
				Dirty= true;
			}
		}

		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			C1.Win.C1FlexGrid.Row row= netFlexGridTimes.Rows.Add();
			row[0]= DateTime.Today;
			// A new row defaults to today and 100, a value that passes Verify's range check.
			row[1]= 100;
			SetSize();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// When nothing changed, the button's DialogResult.OK closes the dialog without calling
			// Verify or SaveData.
			if (Dirty)
			{
				string err= "";
				if (! Verify(out err))
				{
					MessageBox.Show("Error in form: " + err, 
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// Setting None keeps the dialog open so the user can correct the rows.
					DialogResult= DialogResult.None;
				}
				else
					SaveData();
			}
		}

		private void netFlexGridTimes_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
		{
			// Column 2 shows a remove button for each data row.
			if (e.Row > 0 && e.Col == 2)
			{
				Button button= null;
				// The normal cell is drawn first, and the button is then placed over it.
				e.DrawCell();
				// The button is kept in the row's UserData, so each row creates it only once.
				if (netFlexGridTimes.Rows[e.Row].UserData != null)
					button= (Button)netFlexGridTimes.Rows[e.Row].UserData;
				if (button == null)
				{
					button= new Button();
					button.Text= "";
					button.Image= imageList1.Images[0];
					netFlexGridTimes.Rows[e.Row].UserData= button;
					((C1.Win.C1FlexGrid.C1FlexGrid)sender).Controls.Add(button);
					button.BackColor= SystemColors.Control;
					button.Click += new System.EventHandler(RemoveButton_Click);
				}
				Rectangle rect= ((C1.Win.C1FlexGrid.C1FlexGrid)sender).GetCellRect(e.Row, e.Col, false);
				button.Location= new Point(rect.Left,rect.Top);
				// The button covers the left half of the cell.
				button.Size= new Size(rect.Width/2, rect.Height);
				// The row index is refreshed on every draw, so it follows the row after earlier
				// rows are removed.
				button.Tag = new Point(2, e.Row);
				e.Handled= true;
			}       	
		}

		private void RemoveButton_Click(object sender, EventArgs e)
		{
			Button button= (Button)sender;
			Point point= (Point)button.Tag;
			// point.Y is the grid row index, so the first data row is shown to the user as row 1.
			string msg= string.Format("Do you want to remove the time at row {0}?", point.Y);
			DialogResult res= MessageBox.Show(msg, "Remove performance time", MessageBoxButtons.YesNo, 
				MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if (res == DialogResult.Yes)
			{
				netFlexGridTimes.Rows.Remove(point.Y);
				SetSize();
				// Marks the form dirty so that OK saves the shorter list; the DirtyCallback is not
				// called here.
				Dirty= true;
			}
		}
	}
}
