/*
 * Edits a time-dependent factor on a clone of the TimeAffection passed in; the caller reads the
 * result from TimeAffectionData and Dirty. Easy mode holds one factor per period. Advanced mode is
 * a grid of rows, each with an upper limit in hours and a factor, ending in an unlimited row. The
 * constructor order matters: InitializeComponent creates the controls, Init sets colours and the
 * unlimited word, and LoadData fills the controls. Their change handlers then write each edit
 * straight into the clone, storing times in seconds and factors as offsets from 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;


// ----------------------------------------------------------------------
namespace MineSimulator.Dialog_boxes
{
public class TimeAffectionForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Set in Init; it is both shown in column 0 of the unlimited row and compared against text
	/// typed there.
	/// </summary>
	private string unlimitedWord = "";
	public SyvoLia.Baseclasses.TimeAffection TimeAffectionData;

	/// <summary>
	/// Set by every change handler through ControlValueChanged and cleared at the end of LoadData.
	/// </summary>
	private bool dirty = false;

	private NETFlexGrid.NETFlexGrid netFlexGridAdvancedValues;
	private ExtendedPanel.ExtendedPanel panelEasy;
	private ExtendedPanel.ExtendedPanel panelAdvanced;
	private System.Windows.Forms.CheckBox checkBoxEnable;
	private System.Windows.Forms.RadioButton radioButtonEasyAffection;
	private System.Windows.Forms.RadioButton radioButtonAdvancedAffection;
	private System.Windows.Forms.Label labelEasyAffection;
	private System.Windows.Forms.Label labelEasyPeriod;
	private C1.Win.C1Input.C1NumericEdit textBoxEasyAffection;
	private C1.Win.C1Input.C1NumericEdit textBoxEasyPeriod;
	private System.Windows.Forms.Button buttonOK;
	private System.Windows.Forms.Button buttonCancel;
	private System.ComponentModel.Container components = null;

	
// ----------------------------------------------------------------------
	public TimeAffectionForm(SyvoLia.Baseclasses.TimeAffection timeAffectionData)
	{
		InitializeComponent();
		Init();
		LoadData(timeAffectionData);
	}
	
// ----------------------------------------------------------------------
	protected override void Dispose( bool disposing )
	{
		if(disposing)
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}
	
// ----------------------------------------------------------------------
	#region Windows Form Designer generated code
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeAffectionForm));
		this.checkBoxEnable = new System.Windows.Forms.CheckBox();
		this.textBoxEasyAffection = new C1.Win.C1Input.C1NumericEdit();
		this.labelEasyAffection = new System.Windows.Forms.Label();
		this.labelEasyPeriod = new System.Windows.Forms.Label();
		this.textBoxEasyPeriod = new C1.Win.C1Input.C1NumericEdit();
		this.radioButtonEasyAffection = new System.Windows.Forms.RadioButton();
		this.radioButtonAdvancedAffection = new System.Windows.Forms.RadioButton();
		this.netFlexGridAdvancedValues = new NETFlexGrid.NETFlexGrid();
		this.buttonOK = new System.Windows.Forms.Button();
		this.buttonCancel = new System.Windows.Forms.Button();
		this.panelEasy = new ExtendedPanel.ExtendedPanel();
		this.panelAdvanced = new ExtendedPanel.ExtendedPanel();
		((System.ComponentModel.ISupportInitialize)(this.textBoxEasyAffection)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.textBoxEasyPeriod)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.netFlexGridAdvancedValues)).BeginInit();
		this.panelEasy.SuspendLayout();
		this.panelAdvanced.SuspendLayout();
		this.SuspendLayout();
		// 
		// checkBoxEnable
		// 
		this.checkBoxEnable.Location = new System.Drawing.Point(8, 16);
		this.checkBoxEnable.Name = "checkBoxEnable";
		this.checkBoxEnable.Size = new System.Drawing.Size(176, 24);
		this.checkBoxEnable.TabIndex = 0;
		this.checkBoxEnable.Text = "Enabled";
		this.checkBoxEnable.CheckedChanged += new System.EventHandler(this.checkBoxEnable_CheckedChanged);
		// 
		// textBoxEasyAffection
		// 
		this.textBoxEasyAffection.CustomFormat = "N2";
		this.textBoxEasyAffection.DisplayFormat.Inherit = C1.Win.C1Input.FormatInfoInheritFlags.None;
		this.textBoxEasyAffection.EditFormat.Inherit = C1.Win.C1Input.FormatInfoInheritFlags.None;
		this.textBoxEasyAffection.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
		this.textBoxEasyAffection.Location = new System.Drawing.Point(136, 29);
		this.textBoxEasyAffection.Name = "textBoxEasyAffection";
		this.textBoxEasyAffection.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 0, 0, 0, 0 }), null, true, true)});
		this.textBoxEasyAffection.Size = new System.Drawing.Size(80, 20);
		this.textBoxEasyAffection.TabIndex = 1;
		this.textBoxEasyAffection.Tag = null;
		this.textBoxEasyAffection.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
		this.textBoxEasyAffection.ValueChanged += new System.EventHandler(this.textBoxEasyAffection_ValueChanged);
		// 
		// labelEasyAffection
		// 
		this.labelEasyAffection.Location = new System.Drawing.Point(8, 32);
		this.labelEasyAffection.Name = "labelEasyAffection";
		this.labelEasyAffection.Size = new System.Drawing.Size(120, 16);
		this.labelEasyAffection.TabIndex = 0;
		this.labelEasyAffection.Text = "Factor / period:";
		// 
		// labelEasyPeriod
		// 
		this.labelEasyPeriod.Location = new System.Drawing.Point(8, 56);
		this.labelEasyPeriod.Name = "labelEasyPeriod";
		this.labelEasyPeriod.Size = new System.Drawing.Size(100, 16);
		this.labelEasyPeriod.TabIndex = 0;
		this.labelEasyPeriod.Text = "Period (h):";
		// 
		// textBoxEasyPeriod
		// 
		this.textBoxEasyPeriod.Location = new System.Drawing.Point(136, 53);
		this.textBoxEasyPeriod.Name = "textBoxEasyPeriod";
		this.textBoxEasyPeriod.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 1, 0, 0, 0 }), null, true, true)});
		this.textBoxEasyPeriod.Size = new System.Drawing.Size(80, 20);
		this.textBoxEasyPeriod.TabIndex = 2;
		this.textBoxEasyPeriod.Tag = null;
		this.textBoxEasyPeriod.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
		this.textBoxEasyPeriod.ValueChanged += new System.EventHandler(this.textBoxEasyPeriod_ValueChanged);
		// 
		// radioButtonEasyAffection
		// 
		this.radioButtonEasyAffection.Location = new System.Drawing.Point(8, 8);
		this.radioButtonEasyAffection.Name = "radioButtonEasyAffection";
		this.radioButtonEasyAffection.Size = new System.Drawing.Size(104, 16);
		this.radioButtonEasyAffection.TabIndex = 0;
		this.radioButtonEasyAffection.Text = "Easy affection";
		this.radioButtonEasyAffection.CheckedChanged += new System.EventHandler(this.radioButtonEasyAffection_CheckedChanged);
		// 
		// radioButtonAdvancedAffection
		// 
		this.radioButtonAdvancedAffection.Location = new System.Drawing.Point(8, 8);
		this.radioButtonAdvancedAffection.Name = "radioButtonAdvancedAffection";
		this.radioButtonAdvancedAffection.Size = new System.Drawing.Size(120, 16);
		this.radioButtonAdvancedAffection.TabIndex = 0;
		this.radioButtonAdvancedAffection.Text = "Advanced affection";
		this.radioButtonAdvancedAffection.CheckedChanged += new System.EventHandler(this.radioButtonAdvancedAffection_CheckedChanged);
		// 
		// netFlexGridAdvancedValues
		// 
		this.netFlexGridAdvancedValues.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
		this.netFlexGridAdvancedValues.AutoAdjustSize = false;
		this.netFlexGridAdvancedValues.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:75;Name:\"MaximumLimit\";Caption:\"Max limit (h)\";}\t1{Width:72;Name:\"Affection\";Caption:\"Factor\";Style:\"Format:\"\"N2\"\";DataType:System.Double;\";}\t";
		this.netFlexGridAdvancedValues.Enabled = false;
		this.netFlexGridAdvancedValues.Location = new System.Drawing.Point(8, 32);
		this.netFlexGridAdvancedValues.Name = "netFlexGridAdvancedValues";
		this.netFlexGridAdvancedValues.Rows.Count = 7;
		this.netFlexGridAdvancedValues.Rows.DefaultSize = 17;
		this.netFlexGridAdvancedValues.Size = new System.Drawing.Size(184, 128);
		this.netFlexGridAdvancedValues.StyleInfo = resources.GetString("netFlexGridAdvancedValues.StyleInfo");
		this.netFlexGridAdvancedValues.TabIndex = 1;
		this.netFlexGridAdvancedValues.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridAdvancedValues_AfterEdit);
		// 
		// buttonOK
		// 
		this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.buttonOK.Location = new System.Drawing.Point(24, 312);
		this.buttonOK.Name = "buttonOK";
		this.buttonOK.Size = new System.Drawing.Size(75, 23);
		this.buttonOK.TabIndex = 1;
		this.buttonOK.Text = "OK";
		this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
		// 
		// buttonCancel
		// 
		this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.buttonCancel.Location = new System.Drawing.Point(136, 312);
		this.buttonCancel.Name = "buttonCancel";
		this.buttonCancel.Size = new System.Drawing.Size(75, 23);
		this.buttonCancel.TabIndex = 2;
		this.buttonCancel.Text = "Cancel";
		// 
		// panelEasy
		// 
		this.panelEasy.BorderColor = System.Drawing.Color.Gray;
		this.panelEasy.CaptionColorOne = System.Drawing.Color.White;
		this.panelEasy.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
		this.panelEasy.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.panelEasy.CaptionTextColor = System.Drawing.Color.Black;
		this.panelEasy.Controls.Add(this.radioButtonEasyAffection);
		this.panelEasy.Controls.Add(this.textBoxEasyPeriod);
		this.panelEasy.Controls.Add(this.textBoxEasyAffection);
		this.panelEasy.Controls.Add(this.labelEasyAffection);
		this.panelEasy.Controls.Add(this.labelEasyPeriod);
		this.panelEasy.DirectionCtrlColor = System.Drawing.Color.DarkGray;
		this.panelEasy.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
		this.panelEasy.Location = new System.Drawing.Point(8, 48);
		this.panelEasy.Name = "panelEasy";
		this.panelEasy.ShowCaption = false;
		this.panelEasy.Size = new System.Drawing.Size(224, 80);
		this.panelEasy.TabIndex = 4;
		// 
		// panelAdvanced
		// 
		this.panelAdvanced.BorderColor = System.Drawing.Color.Gray;
		this.panelAdvanced.CaptionColorOne = System.Drawing.Color.White;
		this.panelAdvanced.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
		this.panelAdvanced.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.panelAdvanced.CaptionTextColor = System.Drawing.Color.Black;
		this.panelAdvanced.Controls.Add(this.netFlexGridAdvancedValues);
		this.panelAdvanced.Controls.Add(this.radioButtonAdvancedAffection);
		this.panelAdvanced.DirectionCtrlColor = System.Drawing.Color.DarkGray;
		this.panelAdvanced.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
		this.panelAdvanced.Location = new System.Drawing.Point(8, 136);
		this.panelAdvanced.Name = "panelAdvanced";
		this.panelAdvanced.ShowCaption = false;
		this.panelAdvanced.Size = new System.Drawing.Size(224, 168);
		this.panelAdvanced.TabIndex = 4;
		// 
		// TimeAffectionForm
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(238, 342);
		this.Controls.Add(this.panelAdvanced);
		this.Controls.Add(this.panelEasy);
		this.Controls.Add(this.buttonOK);
		this.Controls.Add(this.checkBoxEnable);
		this.Controls.Add(this.buttonCancel);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "TimeAffectionForm";
		this.Text = "Impact of machine wear";
		((System.ComponentModel.ISupportInitialize)(this.textBoxEasyAffection)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.textBoxEasyPeriod)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.netFlexGridAdvancedValues)).EndInit();
		this.panelEasy.ResumeLayout(false);
		this.panelAdvanced.ResumeLayout(false);
		this.ResumeLayout(false);
	}
	#endregion

// ----------------------------------------------------------------------
	#region Methods
	private void Init()
	{
		this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
		this.panelEasy.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
		this.panelAdvanced.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;

		this.netFlexGridAdvancedValues.OnRowColChanged( 0 );

		unlimitedWord = MineSim.General_UnlimitedWord_Text;

		if( SimDataStorage.DataStorage.DialogIcon != null )
		{
			this.Icon = SimDataStorage.DataStorage.DialogIcon;
		}
	}

	private void LoadData( SyvoLia.Baseclasses.TimeAffection timeAffectionData )
	{
		// All edits go to this clone; the caller's object is not touched here.
		TimeAffectionData = (SyvoLia.Baseclasses.TimeAffection)SyvoLia.Baseclasses.Cloner.Clone(timeAffectionData);

		checkBoxEnable.Checked = TimeAffectionData.Enabled;
		radioButtonEasyAffection.Checked = TimeAffectionData.UseEasyAffection;
		radioButtonAdvancedAffection.Checked = !TimeAffectionData.UseEasyAffection;
		// Called directly so both panels get their enabled state even when setting Checked raised
		// no event.
		this.radioButtonEasyAffection_CheckedChanged( null, null );

		// The period is stored in seconds and shown in hours, e.g. 7200 shows as 2.
		textBoxEasyPeriod.Value = TimeAffectionData.EasyTimePeriod / 3600d;
		// The factor is stored as an offset from 1, e.g. 0.05 shows as 1.05.
		textBoxEasyAffection.Value = TimeAffectionData.EasyAffection + 1d;

		FillAdvancedTable();

		// Setting the controls above fires their change handlers, so dirty is cleared only after
		// loading.
		dirty = false;
	}

	private void SaveData()
	{
	}


	private void FillAdvancedTable()
	{
		// Each row holds a limit in seconds in column 0, negative for unlimited, and a factor
		// offset in column 1.
		double[,] data = TimeAffectionData.GetAffectionValues();

		bool succes = false;
		int row = 0;
		// Grid row 0 is the header, so data row i goes to grid row i + 1. Filling stops after the
		// unlimited row or at the end of the data. Three rows with the third unlimited give row =
		// 3 and Rows.Count = 4.
		for( ; !succes && row < data.GetLength(0) ; succes = FillRow( row + 1, data), row++ );

		// Replaces the designer's count of seven, so the grid holds exactly the header plus the
		// filled rows.
		this.netFlexGridAdvancedValues.Rows.Count = row + 1;
		this.netFlexGridAdvancedValues.OnRowColChanged( 0 );
	}


	/// <summary>
	/// Copies data row row - 1 into grid row row and returns true when that row is the unlimited
	/// one. Used both to fill the grid and to put back a row after a refused edit.
	/// </summary>
	private bool FillRow(int row, double[,] data)
	{
		this.netFlexGridAdvancedValues[row, 1] = 1 + data[row - 1, 1];

		// A negative limit marks the unlimited row, which is always the last; any grid rows below
		// it are cut off.
		if( data[row - 1, 0] < 0 )
		{
			this.netFlexGridAdvancedValues[row, 0] = unlimitedWord;
			this.netFlexGridAdvancedValues.Rows.Count = row + 1;
			this.netFlexGridAdvancedValues.OnRowColChanged( 0 );

			return true;
		}
		else
		{
			// Seconds are shown as hours, e.g. 5400 shows as 1.5.
			this.netFlexGridAdvancedValues[row, 0] = data[row - 1, 0] / 3600;
		}

		return false;
	}
	#endregion



// ----------------------------------------------------------------------
	#region Properties

	public bool Dirty
	{
		get{ return dirty; }
	}
	#endregion

// ----------------------------------------------------------------------
	#region Eventhandlers

	private void ControlValueChanged(object sender, System.EventArgs e)
	{
		dirty = true;
	}

	private void radioButtonEasyAffection_CheckedChanged(object sender, System.EventArgs e)
	{
		bool enabled = this.radioButtonEasyAffection.Checked;

		foreach(Control control in this.panelEasy.Controls)
		{
			control.Enabled = enabled;
		}
		// The loop above also disables this button; it stays enabled so the user can switch back
		// to easy mode.
		this.radioButtonEasyAffection.Enabled = true;
		// The two radio buttons sit in different panels, so Windows Forms does not group them and
		// the code keeps them exclusive.
		this.radioButtonAdvancedAffection.Checked = !enabled;
		TimeAffectionData.UseEasyAffection = enabled;

		ControlValueChanged(sender, e);
	}


	private void netFlexGridAdvancedValues_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
	{
		string buf = Convert.ToString( this.netFlexGridAdvancedValues[ e.Row, e.Col ] );
		// Read again on each edit; the branches below write into this array, and FillRow restores
		// refused cells from it.
		double[,] data = TimeAffectionData.GetAffectionValues();

		try
		{
			switch( e.Col )
			{
				// A blank or unparseable entry puts the row back to its value from data.
				case 0:
					if( buf == null || buf.Length == 0 )
					{
						FillRow( e.Row, data );
					}
					else if( buf.ToLower() == unlimitedWord || buf.ToLower()[0] == unlimitedWord[0] )
					{
						// A typed word whose first letter matches the unlimited word also counts;
						// the row becomes the last one and any rows below it are dropped.
						this.netFlexGridAdvancedValues[ e.Row, e.Col ] = unlimitedWord;
						data[ e.Row - 1, e.Col ] = -1;
						this.netFlexGridAdvancedValues.Rows.Count = e.Row + 1;
						this.netFlexGridAdvancedValues.OnRowColChanged( 0 );
					}
					else
					{
						// Text that is not a number throws here, and the catch puts the row back.
						double val = Convert.ToDouble( buf );
						// A negative number is treated like the unlimited word.
						if( val < 0 )
						{
							this.netFlexGridAdvancedValues[ e.Row, e.Col ] = unlimitedWord;
							data[ e.Row - 1, e.Col ] = -1;
							this.netFlexGridAdvancedValues.Rows.Count = e.Row + 1;
							this.netFlexGridAdvancedValues.OnRowColChanged( 0 );
						}
						else
						{
							// A limit below the previous row's limit is put back to its value from
							// data.
							if( e.Row > 1 && data[ e.Row - 2, e.Col ] > ( val * 3600 ) )
							{
								FillRow( e.Row, data );
							}
							// A number in the last row turns it into a limited row and adds a new
							// unlimited row, only while data has room.
							else if( e.Row == this.netFlexGridAdvancedValues.Rows.Count - 1 && e.Row < data.GetLength(0) )
							{
								// Example: with four grid rows and five data rows, typing 3 in
								// grid row 3 stores 10800 in data row 2, marks data row 3
								// unlimited, grows the grid to five rows and shows the new last
								// row as unlimited.
								data[ e.Row - 1, e.Col ] = val * 3600;
								data[ e.Row, e.Col ] = -1;
								this.netFlexGridAdvancedValues.Rows.Count ++;
								FillRow( e.Row + 1, data );
							}
							else if( e.Row < this.netFlexGridAdvancedValues.Rows.Count - 1 )
							{
								// A middle row only takes the new limit, converted to seconds.
								data[ e.Row - 1, e.Col ] = val * 3600;
							}
						}
					}
					break;
				case 1:
					if( buf == null || buf.Length == 0 )
					{
						FillRow( e.Row, data );
					}
					else 
					{
						double val = Convert.ToDouble( buf );
						// Writes the parsed number back so the cell holds a double; a negative
						// value is then overwritten by FillRow.
						this.netFlexGridAdvancedValues[ e.Row, e.Col ] = val;
						if( val < 0 )
						{
							FillRow( e.Row, data );
						}
						else
						{
							// The factor is entered with 1 added, so 1.10 is stored as 0.10.
							data[ e.Row - 1, e.Col ] = (double)( val - 1 );
						}
					}
					break;
			}
			// Reached only when nothing threw, so a refused entry does not set dirty.
			ControlValueChanged(sender, e);
		}
		catch
		{
			FillRow( e.Row, data );
			return;
		}
	}


	private void buttonOK_Click(object sender, System.EventArgs e)
	{
		SaveData();
	}

	private void checkBoxEnable_CheckedChanged(object sender, System.EventArgs e)
	{
		// Like the other handlers, this writes straight into the clone.
		TimeAffectionData.Enabled = checkBoxEnable.Checked;
		ControlValueChanged(sender, e);
	}

	private void textBoxEasyAffection_ValueChanged(object sender, System.EventArgs e)
	{
		// The box shows the factor with 1 added, so 1.20 is stored as 0.20.
		TimeAffectionData.EasyAffection = Convert.ToDouble( textBoxEasyAffection.Value ) - 1;
		ControlValueChanged(sender, e);
	}

	private void textBoxEasyPeriod_ValueChanged(object sender, System.EventArgs e)
	{
		// Convert.ToInt32 rounds to whole hours before the value is turned into seconds, e.g. 2 h
		// becomes 7200.
		TimeAffectionData.EasyTimePeriod = Convert.ToInt32( textBoxEasyPeriod.Value ) * 3600;
		ControlValueChanged(sender, e);
	}

	private void radioButtonAdvancedAffection_CheckedChanged(object sender, System.EventArgs e)
	{
		bool enabled = this.radioButtonAdvancedAffection.Checked;

		foreach(Control control in this.panelAdvanced.Controls)
		{
			control.Enabled = enabled;
		}
		this.radioButtonAdvancedAffection.Enabled = true;
		// Setting this fires the easy handler only when the value changes, and that handler
		// records UseEasyAffection. Its own write back to this button then matches the current
		// value and raises no further event, so the two handlers don't call each other endlessly.
		this.radioButtonEasyAffection.Checked = !enabled;

		ControlValueChanged(sender, e);
	}

	#endregion
}
}
