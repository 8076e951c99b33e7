/*
 * Edits a GraphicLoadAmountControlObject in a dialog: the allowed amount for each period in a
 * grid, and the period length in hours. The constructor fills the grid from the object's
 * AllowedAmount through DataStorage. It then grows the grid and form to fit the rows and converts
 * the stored seconds to hours. Any later edit sets the dirty flag, while EnableDirtyFlag keeps
 * grid events from doing so during loading. OK verifies and saves only when dirty, writing
 * straight into the passed object; a failed check shows the error and keeps the dialog open.
 */
using System;
using NETFlexGrid;
using static SyvoLia.Baseclasses.Activity;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Summary description for LoadAmountProperties.
	/// </summary>
	public class LoadAmountProperties : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelActivityTimes;
		private System.Windows.Forms.Label labelPeriodLength;
		private C1.Win.C1Input.C1NumericEdit textBoxPeriodLength;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Cleared at the end of LoadData and set by any later edit; buttonOK_Click verifies and
		/// saves only while it is true.
		/// </summary>
		private bool dirty;
		private bool EnableDirtyFlag = true;
		/// <summary>
		/// The object passed to the constructor; SaveData writes the period length into it
		/// directly, so a successful save changes the caller's object.
		/// </summary>
		private GraphicLoadAmountControlObject TheObject;

		private NETFlexGrid.NETFlexGrid netFlexGridActivityTimes;
		private System.ComponentModel.Container components;

		public LoadAmountProperties(GraphicLoadAmountControlObject obj)
		{
			InitializeComponent();
			if(DataStorage.DialogIcon != null)
			{
				this.Icon = DataStorage.DialogIcon;	// dialog box icon
			}
			// Replaces the designer text so the unit shown comes from the settings' ton string.
			labelActivityTimes.Text = string.Format("Allowed amount each period: ({0})",DataStorage.Instance.Settings.TonString); 
			TheObject = obj;
			LoadData(obj);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void LoadData(GraphicLoadAmountControlObject obj)
		{
			// Filling the grid raises CellChanged; the flag keeps that from marking the dialog
			// dirty.
			EnableDirtyFlag = false;
			int diffHeight = netFlexGridActivityTimes.Height;
			DataStorage.Instance.CreateActivityTimeTable(netFlexGridActivityTimes,
				obj.AllowedAmount,
				ActivityTimeTypeEnum.TimeOnly,
				true,1000,false,"Amount");
			// The grid is grown to fit every row without scrolling: with rows 17 high, 4 rows need
			// 68 px against the designed 24, so the grid and form grow by 44.
			diffHeight = netFlexGridActivityTimes.Rows[0].HeightDisplay*netFlexGridActivityTimes.Rows.Count - diffHeight;
			netFlexGridActivityTimes.SetMaximumSize(new System.Drawing.Size(netFlexGridActivityTimes.Width+4,netFlexGridActivityTimes.Height+diffHeight+4));
			Height += diffHeight;
			netFlexGridActivityTimes.OnRowColChanged();

			// Seconds are shown as hours, e.g. 5400 s shows as 1.5.
			textBoxPeriodLength.Value = obj.PeriodLengthInSeconds/3600d;

			dirty = false;
			EnableDirtyFlag = true;
		}

		private bool SaveData(out string error)
		{
			// Errors are appended with a trailing newline; with only the grid check, error ends up
			// either empty or that one message plus a newline.
			error = "";
			string localError = "";
			// The grid is verified before anything is written, so a failed check leaves TheObject
			// unchanged.
			if(!DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes,false,out localError))
				error += localError + "\n";  
			if(error != "")
				return false;

			// The hour value is scaled before rounding, so 1.5 h is stored as 5400 seconds;
			// fractional hours are kept.
			TheObject.PeriodLengthInSeconds = Convert.ToInt32(Convert.ToDouble(textBoxPeriodLength.Value)*3600);
			// The grid is saved only after the period length is written, and neither step runs
			// when the check fails.
			DataStorage.Instance.SaveActivityTable(netFlexGridActivityTimes,ActivityTimeTypeEnum.TimeOnly,1000,null);
			return true;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadAmountProperties));
			this.netFlexGridActivityTimes = new NETFlexGrid.NETFlexGrid();
			this.labelActivityTimes = new System.Windows.Forms.Label();
			this.labelPeriodLength = new System.Windows.Forms.Label();
			this.textBoxPeriodLength = new C1.Win.C1Input.C1NumericEdit();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxPeriodLength)).BeginInit();
			this.SuspendLayout();
			// 
			// netFlexGridActivityTimes
			// 
			this.netFlexGridActivityTimes.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridActivityTimes.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridActivityTimes.AutoAdjustSize = false;
			this.netFlexGridActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
			this.netFlexGridActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridActivityTimes.Location = new System.Drawing.Point(8, 56);
			this.netFlexGridActivityTimes.Name = "netFlexGridActivityTimes";
			this.netFlexGridActivityTimes.Rows.Count = 2;
			this.netFlexGridActivityTimes.Rows.DefaultSize = 17;
			this.netFlexGridActivityTimes.Size = new System.Drawing.Size(224, 24);
			this.netFlexGridActivityTimes.StyleInfo = resources.GetString("netFlexGridActivityTimes.StyleInfo");
			this.netFlexGridActivityTimes.TabIndex = 3;
			this.netFlexGridActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridActivityTimes_CellChanged);
			// 
			// labelActivityTimes
			// 
			this.labelActivityTimes.Location = new System.Drawing.Point(8, 40);
			this.labelActivityTimes.Name = "labelActivityTimes";
			this.labelActivityTimes.Size = new System.Drawing.Size(200, 16);
			this.labelActivityTimes.TabIndex = 4;
			this.labelActivityTimes.Text = "Allowed amount each period: (t):";
			// 
			// labelPeriodLength
			// 
			this.labelPeriodLength.Location = new System.Drawing.Point(8, 13);
			this.labelPeriodLength.Name = "labelPeriodLength";
			this.labelPeriodLength.Size = new System.Drawing.Size(104, 16);
			this.labelPeriodLength.TabIndex = 4;
			this.labelPeriodLength.Text = "Period length (h):";
			// 
			// textBoxPeriodLength
			// 
			this.textBoxPeriodLength.Location = new System.Drawing.Point(145, 8);
			this.textBoxPeriodLength.Name = "textBoxPeriodLength";
			this.textBoxPeriodLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											  new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
																																									0,
																																									0,
																																									0,
																																									0}), null, false, true)});
			this.textBoxPeriodLength.Size = new System.Drawing.Size(64, 20);
			this.textBoxPeriodLength.TabIndex = 7;
			this.textBoxPeriodLength.Tag = null;
			this.textBoxPeriodLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxPeriodLength.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(40, 88);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 8;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(128, 88);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 8;
			this.buttonCancel.Text = "Cancel";
			// 
			// LoadAmountProperties
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(242, 120);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxPeriodLength);
			this.Controls.Add(this.labelActivityTimes);
			this.Controls.Add(this.netFlexGridActivityTimes);
			this.Controls.Add(this.labelPeriodLength);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "LoadAmountProperties";
			this.Text = "Load amount properties";
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxPeriodLength)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private void ControlValueChanged(object sender, EventArgs e)
		{
			dirty = true;
		}

		private void netFlexGridActivityTimes_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Grid edits share the dirty handling of the period length box.
			if(EnableDirtyFlag)
				this.ControlValueChanged(sender,null);
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			string error = "";
			// Unchanged data is never verified or saved, so OK then acts like Cancel.
			if(dirty)
			{
				if(!SaveData(out error))
				{
					System.Windows.Forms.MessageBox.Show(error,"Error in form",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Hand);
					// Clearing DialogResult keeps the dialog open after a failed save; the OK
					// button's own DialogResult would otherwise close it with the grid and period
					// length half applied.
					this.DialogResult = System.Windows.Forms.DialogResult.None;
				}
			}
		}

	}
}
