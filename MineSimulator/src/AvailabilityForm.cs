/*
 * A modal editor for a working copy of an Availability record. The copy is a deep clone of the
 * caller's data, or a new record when none is given. A grid shows up to four breakdown stages, one
 * per entry, with the hour limit, MTBF, MTTR, MTTR deviation and a computed availability
 * percentage, plus an optional repair-shift choice. Cell edits are checked and written into the
 * copy as they happen, and OK runs SaveData to re-read the whole grid before the form closes.
 * Values are stored in seconds and shown in hours. EnableDirtyFlag is switched off around
 * programmatic grid changes so that the edit handlers ignore them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SimDataStorage;
using SyvoLia.Baseclasses;
using ExtendedPanel;
using NETFlexGrid;

namespace MineSimulator
{
	public class AvailabilityForm : Form
	{
		/// <summary>
		/// Working copy that the grid edits; callers read it back after OK.
		/// </summary>
		public Availability AvailabilityInfo;
	    /// <summary>
	    /// Set by user edits and reset at the end of LoadData; exposed read-only through Dirty.
	    /// </summary>
	    private bool dirty;
        protected ModelDataHolder ModelData;
	    private Panel panelInfo;
	    private Label labelInfo;
		private string OwnerName;
		private Panel panelAvailabilityData;
		private Panel panelShift;
	    private ComboBox comboBoxShift;
	    private CheckBox checkBoxUseRepairShiftForm;
	    private Label labelShift;
	    private Panel panelCaption;
	    private Label labelCaption;
		/// <summary>
		/// Lower-cased localized word typed or shown for an unlimited limit; matching uses its
		/// first letter.
		/// </summary>
		private string unlimitedWord = MineSim.General_UnlimitedWord_Text.ToLower();
        private ExtendedPanel.ExtendedPanel panelControls;
        public Button OK;
		public Button Cancel;
		private CheckBox checkBoxEnable;
		/// <summary>
		/// When false, the grid and control handlers skip validation and dirty tracking, so code
		/// can fill cells without triggering them.
		/// </summary>
		private bool EnableDirtyFlag = true;
		private NETFlexGrid.NETFlexGrid availabilityTable;
		/// <summary>
		/// Read only in the Load handler, so assigning it after Init in the constructor still takes
		/// effect.
		/// </summary>
		private bool ShowShiftData = true;
		private IContainer components;

		public AvailabilityForm(Availability avData, string ownerName, ModelDataHolder modelData, bool showShiftData) : base()
		{
			InitializeComponent();
			OwnerName = ownerName;
			ModelData = modelData;
			if (avData != null)
			{
			    // Edits go to a clone, so Cancel leaves the caller's object untouched.
			    AvailabilityInfo = (Availability) Cloner.Clone(avData);
			}
			else
			{
			    AvailabilityInfo = new Availability();
			    AvailabilityInfo.UseEasyAvailability = false;
			}

			Init();
			ShowShiftData = showShiftData;
		}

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

		
		/// <summary>
		/// Sets captions, headers and colours, and fills the shift list with the flag off. Loading
		/// values waits for the Load event.
		/// </summary>
		private void Init()
		{
			EnableDirtyFlag = false;

			Text = string.Format(MineSim.AvailibilityForm_Text, OwnerName);
		    BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            panelControls.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;



			checkBoxEnable.Text = MineSim.AvailibilityForm_checkBoxEnable_Text;
			availabilityTable.Rows[0].Height = 30;
			availabilityTable[0, 0] = MineSim.AvailibilityForm_availabilityTable_MaxOpHours;
			availabilityTable[0, 1] = MineSim.AvailibilityForm_availabilityTable_MTBF;
			availabilityTable[0, 2] = MineSim.AvailibilityForm_availabilityTable_MTTR;
			availabilityTable[0, 3] = MineSim.AvailibilityForm_availabilityTable_MTTRdev;
			availabilityTable[0, 4] = MineSim.AvailibilityForm_availabilityTable_Availability;
			// Column 4 holds the computed availability, so it is styled as fixed and made
			// read-only.
			availabilityTable.Cols[4].Style = availabilityTable.Styles.Fixed;
			availabilityTable.Cols[4].AllowEditing = false;
		    OK.Text = MineSim.General_OK_Text;
		    Cancel.Text = MineSim.General_Cancel_Text;

			availabilityTable.OnRowColChanged(0);
            FillShiftList();

			EnableDirtyFlag = true;
			
		}

		/// <summary>
		/// Copies the stored entries into the grid and selects the saved shift, then clears dirty,
		/// since the steps before it set the flag.
		/// </summary>
		private void LoadData()
		{
			EnableDirtyFlag = false;
			for (int i = 0; i < AvailabilityInfo.NumberOfMTBF; i++) PrintMtbfData(i);
			checkBoxEnable.Checked = AvailabilityInfo.EnableAdvancedAvailability;
			CalculateAvailability();

            if (ShowShiftData)
            {
                // If no item carries the stored GUID, the selection is left unchanged.
                for (int i = 0; i < comboBoxShift.Items.Count; i++)
                {
                    if (((ShiftScheduleInfo) comboBoxShift.Items[i]).GUID.Equals(AvailabilityInfo.ShiftGuid))
                    {
                        comboBoxShift.SelectedIndex = i;
                        break;
                    }
                }

                checkBoxUseRepairShiftForm.Checked = AvailabilityInfo.UseShiftForRepair;
            }

			// Called directly because setting Checked to its current value raises no event, yet
			// the grid's enabled state and the default seeding still have to run.
			checkBoxEnable_CheckedChanged(checkBoxEnable, new EventArgs());
			EnableDirtyFlag = true;
		    dirty = false;
		}

		/// <summary>
		/// Re-reads every grid row into AvailabilityInfo and checks its limit ordering. Returns
		/// false with a message in error on the first failing row, then stores the shift choice.
		/// </summary>
		private bool SaveData(out string error)
		{
			error = "";
			double value = 0;
			bool ok = true;
			bool allEmpty = false;
			int endRow = -1;
			AvailabilityData row = null;

			// Grid row r maps to entry r-1, because row 0 is the header. The scan stops once ok
			// turns false.
			for (int r = 1; ok && r < availabilityTable.Rows.Count; r++)
			{
				allEmpty = true;
				row = AvailabilityInfo[r-1];
				if(row == null)
				{
					// A new entry starts with limit -1, meaning unlimited.
					row = new AvailabilityData(-1,0,0,0);
				}

				for (int c = 0; error == "" && c < 4; c++)
				{
					string str = "";
					try
					{
						value=-1;
						str = Convert.ToString(availabilityTable[r, c]);
						if (str != "")
						{
							allEmpty = false;
							value = Convert.ToDouble(str);
						}
						else
						{
							// An empty cell stops reading the rest of this row, so the later
							// fields keep their earlier values.
							break;
						}

					}
					catch
					{
						// Text that will not convert, such as the unlimited word, becomes -1. For
						// the limit that means unlimited; for the other columns it fails their
						// range check.
						value = -1;
					}

					try
					{
						switch (c)
						{
							case 0:
								#region Limit
								if (value < -1)
								{
									throw new Exception("Value not valid for limit.");
								}
								if (ok)
								{
									if (value > 0)
									{
										// The value is cast to int before scaling, so whole hours
										// are kept: 10.7 gives 10 * 3600 = 36000.
										row.LimitSeconds = (int)value * 3600;
									}
									else
									{
										// Zero and -1 both store -1, meaning unlimited.
										row.LimitSeconds = -1;
									}
								}
								else
								{
									row.LimitSeconds = 0;
								}
								break;
								#endregion

							case 3:
                                #region deviation
                                if (value < 0)
								{
									throw new Exception("Value must be 0 or above for mttr deviation!");
								}
								// Hours become whole seconds: 0.5 gives 1800.
								row.MttrDeviation = (int)(value*3600);
								break;
                                #endregion

							case 1:
							case 2:
								#region MTBF and MTTR
								if (value < 0)
								{
									throw new Exception("Value must be positive for mtbf and mttr.");
								}
								if (c == 1)
								{
									// MTBF lives in the first slot of MtbfData's value list.
									row.MtbfData.ValueList[0] = (int)(value*3600);
								}
								else
								{
									row.MttrSeconds = (int)(value*3600);
								}
								break;
							#endregion

						}
					}
					catch (Exception exc)
					{
						error = string.Format("Error at row {0}: {1}", r, exc.Message);
						ok = false;
					}
					if (ok)
					{
						if (allEmpty)
						{
							endRow = r;
						}
						else
						{
							if (endRow >= 0 && r != endRow)
							{
								error += string.Format("Row {0} was empty. It is not allowed to have empty rows before a row with data.\n", endRow);
							}
							else
							{
								endRow = -1;
							}
						}
					}
				}

				// Every data row after the first needs a stored predecessor that is not unlimited,
				// and a strictly larger limit unless this row is unlimited. For example, a
				// previous limit of 36000 s requires at least 11 hours here.
				if (!allEmpty && r > 1)
				{
					try
					{
						AvailabilityData prev = null;
						// The predecessor was written back on the earlier pass, so this check sees
						// its freshly parsed values.
						prev = AvailabilityInfo[r-2];
						

						if (prev == null)
						{
							throw new Exception("Preceiding row is empty. This is not allowed!");
						}
						if (prev.LimitSeconds < 0)
						{
							throw new Exception("Unable to set limit. Preceding limit is unlimited, no further limits can be entered");
						}

						/* -1 är ok - betyder obegränsat */
						if (row.LimitSeconds >= 0 && row.LimitSeconds <= prev.LimitSeconds)
						{
							throw new Exception("Unable to set limit. Limit must be larger than preceding limit");
						}
					}
					catch (Exception exc)
					{
						error = string.Format("Error at row {0}: {1}", r, exc.Message);
						return false;
					}
				}

				if (ok && !allEmpty)
				{
					// Only non-empty rows are written back; empty rows leave their entry as it
					// was.
					AvailabilityInfo[r-1] = row;
				}
				if(allEmpty)
				{
					// An empty row resets error and ok, so the scan carries on past it.
					error = "";
					ok = true;
				}
			}


			// Saved even when the shift check below fails.
			AvailabilityInfo.EnableAdvancedAvailability = checkBoxEnable.Checked;

            if (ShowShiftData)
            {
                
                ShiftScheduleInfo shiftSchedule = (ShiftScheduleInfo) comboBoxShift.SelectedItem;

                // SelectedItem is null only when nothing is selected. The none entry at index 0
                // counts as no schedule only while repair shifts are in use.
                if (shiftSchedule == null || (comboBoxShift.SelectedIndex == 0 && checkBoxUseRepairShiftForm.Checked))
                {
                    if (checkBoxUseRepairShiftForm.Checked)
                    {
                        error += "No shift schedule is specified!\n";
                        ok = false;
                    }
                }
                else
                {
                    AvailabilityInfo.ShiftGuid = shiftSchedule.GUID;
                    AvailabilityInfo.UseShiftForRepair = checkBoxUseRepairShiftForm.Checked;
                }
            }
            

			return ok;
		}

		/// <summary>
		/// Availability per row is MTBF / (MTBF + MTTR), shown as a percentage with one decimal: 32
		/// and 8 hours give 0.8, shown as "80.0". Any conversion error blanks the cell.
		/// </summary>
		private void CalculateAvailability()
		{
			double mtbf;
			double mttr;

			for (int r = availabilityTable.Rows.Fixed; r < availabilityTable.Rows.Count; r++)
			{
				try
				{
					mtbf = Convert.ToDouble(availabilityTable[r, 1]);
					mttr = Convert.ToDouble(availabilityTable[r, 2]);
					mtbf = mtbf/(mtbf+mttr);
					availabilityTable[r, 4] = string.Format("{0:#.0}", mtbf*100);
				}
				catch (Exception) 
				{
					availabilityTable[r, 4] = "";
				}
			}
		}

		/// <summary>
		/// Writes entry index into grid row index+1, converting seconds to hours. An index past the
		/// last entry clears that grid row instead. A limit of 0 leaves the cell untouched.
		/// </summary>
		private void PrintMtbfData(int index)
		{
			AvailabilityData avd = null;
			if (AvailabilityInfo.NumberOfMTBF <= index)
			{
				EnableDirtyFlag = false;
				availabilityTable.Rows[availabilityTable.Rows.Fixed+index].Clear(ClearFlags.Style);
				availabilityTable.Rows[availabilityTable.Rows.Fixed+index].Clear(ClearFlags.UserData | ClearFlags.Content);
				EnableDirtyFlag = true;
			}
			else
			{
				avd = AvailabilityInfo[index];
				if (avd.LimitSeconds > 0)
				{
					// Integer division, so 36000 s shows as 10.
					availabilityTable[availabilityTable.Rows.Fixed+index, 0] = avd.LimitSeconds/3600;
				}
				else if (avd.LimitSeconds < 0)
				{
					availabilityTable[availabilityTable.Rows.Fixed+index, 0] = "Unlimited";
				}
				if (avd.MtbfData.ValueList[0] >= 0)
				{
					availabilityTable[availabilityTable.Rows.Fixed+index, availabilityTable.Cols.Fixed+1] = avd.MtbfData.ValueList[0]/3600.0;
				}
				if (avd.MttrSeconds >= 0)
				{
					availabilityTable[availabilityTable.Rows.Fixed+index, availabilityTable.Cols.Fixed+2] = avd.MttrSeconds/3600.0;
				}
				if (avd.MttrDeviation >= 0)
				{
					availabilityTable[availabilityTable.Rows.Fixed+index, availabilityTable.Cols.Fixed+3] = Convert.ToDouble(avd.MttrDeviation)/3600.0;
				}
			}
		}

        /// <summary>
        /// Index 0 is always the none entry, followed by the defined schedules in order; SaveData's
        /// index-0 check depends on this layout.
        /// </summary>
        private void FillShiftList()
        {
            comboBoxShift.Items.Add( new ShiftScheduleInfo(null, MineSim.General_NoneWord));
            for (int i = 0; i < ModelDataHolder.DefinedShiftSchedules.Count; i++)
            {

                comboBoxShift.Items.Add( new ShiftScheduleInfo( ModelDataHolder.DefinedShiftSchedules[i], null));
            }
        }

		#region Properties...
		/// <summary>
		/// True once the user has changed a value since LoadData.
		/// </summary>
		public bool Dirty
		{
			get
			{
				return dirty;
			}
		}
		#endregion
		#region File Menu...

		// OK button

		private void OK_Click(object sender, EventArgs e)
		{
			// Invalid data keeps the dialog open.
			string error = "";
			if (!SaveData(out error))
			{
				MessageBox.Show("Error in form: "+error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// The OK button's DialogResult would otherwise close the form, so it is cleared
				// here.
				this.DialogResult = DialogResult.None;
			}
			else
			{
				this.Close();
			}
		}
		#endregion
		#region event handelers for grid

		// Event handler for grid edit.  Before editing, store what was in the cell, if erroneous
		// input, restore that value
		
		private void availibiltyTable_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
		{
			// Checks one cell edit against the editor text and stores it straight into the
			// matching entry. On any exception it shows the message and puts the previous cell
			// text back into the editor.
			int limit;
			string stringValue = "";

			if(EnableDirtyFlag)
			{
				AvailabilityData row = null;
				
				// Creates a missing entry with limit 0, which the next row's check reports as not
				// set.
				row = AvailabilityInfo[e.Row-1];
				if(row == null) 
				{
					row = new AvailabilityData(0, 0, 0, 0);
					AvailabilityInfo[e.Row-1] = row;
				}

				if (availabilityTable[e.Row, e.Col] != null) 
				{
					stringValue = Convert.ToString(availabilityTable[e.Row, e.Col]);
				}

				try
				{
					switch (e.Col)
					{
						case 0:

							#region Limit

							string str = "";
							try
							{
								if (availabilityTable.Editor != null)
								{
									str = availabilityTable.Editor.Text;
								}
							}
							catch
							{
								str = "";
							}
                            // Dont check valid edits if field is cleared
                            if (str == "")
                            {
                                // This check comes first because indexing the first character of
                                // an empty string would throw.
                                CalculateAvailability();
                                break;
                            }
							// Any text starting with the unlimited word's first letter counts as
							// unlimited, and the editor text is replaced by the full word.
							if (str.ToLower()[0] == unlimitedWord[0] ||
								str.ToLower() == unlimitedWord)
							{
								limit = (-1);
								availabilityTable.Editor.Text = unlimitedWord;
							}
							else
							{
								// Non-numeric text throws here and is handled by the outer catch.
								limit = int.Parse(availabilityTable.Editor.Text);
							} 
							// Limit to the above must be greater than limit
							if (limit < -1) 
							{
								throw new System.Exception("Value not valid for limit.");
							}
							// Rows after the first are checked against the previous stored entry:
							// it must be neither unlimited nor zero, and it must be smaller.
							if (e.Row > 1) 
							{
								// Dont allow Unlimited as preceding limit
								if (Convert.ToString(availabilityTable[e.Row-1,0]) == unlimitedWord)
								{
									throw new System.Exception("Cant set a preceeding limit to Unlimited.");
								}
								AvailabilityData prev = null;
								prev = AvailabilityInfo[e.Row-2];
								if (prev.LimitSeconds < 0)
								{
									throw new System.Exception("Unable to set limit. Preceding limit is unlimited, no further limits can be entered");
								}
								if (limit >=0 && prev.LimitSeconds == 0)
								{
									throw new System.Exception("Unable to set limit. Preceding limit is not set. First set that limit!");
								}
								/* -1 är ok - betyder obegränsat */
								if (limit >= 0 && limit*3600 <= prev.LimitSeconds)
								{
									throw new System.Exception("Unable to set limit. Limit must be larger than preceding limit");
								}
							}
							// Unlimited stores -1 * 3600 = -3600, which is still negative and so
							// still reads as unlimited everywhere else.
							row.LimitSeconds = limit*3600;
							break;
							#endregion

						case 3:
                            #region Deviation
                            if (availabilityTable[e.Row, e.Col] == null)
							{
								CalculateAvailability();
								break;
							}
							// AllowDecimalPoint permits no sign, so "-1" fails to parse and is
							// rejected in the catch before the range check runs.
							double deviation = double.Parse(availabilityTable.Editor.Text, NumberStyles.AllowDecimalPoint);
							if (deviation < 0)
							{
								throw new System.Exception("Value must be positive.");
							}
							row.MttrDeviation = (int)(deviation*3600.0);
							break;
                        #endregion

						case 1:
						case 2:
							#region MTBF and MTTR
							if (availabilityTable[e.Row, e.Col] == null)
							{
								CalculateAvailability();
								break;
							}
							double value = double.Parse(availabilityTable.Editor.Text);
							if (value < 0)
							{
								throw new System.Exception("Value must be positive.");
							}
							if (e.Col == 1)
							{
								// For example, 2.5 hours stores 9000 seconds.
								row.MtbfData.ValueList[0] = (int)(value*3600.0);
							}
							else
							{
								row.MttrSeconds = (int)(value*3600.0);
							}
							break;
						#endregion

					}
				}
				catch (Exception exc)
				{
					MessageDialog.Show(this, "Error.  "+exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					availabilityTable.Editor.Text = stringValue;
				}
			}
		}

		#endregion
		#region Event handlers for Availability check box

        /// <summary>
        /// Enables the grid, creating the first entry if needed. If that entry has no MTBF and MTTR
        /// yet, it is seeded with 32 h MTBF, 8 h MTTR, 1 h deviation and no limit, giving 80.0%
        /// availability.
        /// </summary>
        private void checkBoxEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Set whatever the state of EnableDirtyFlag; LoadData clears it afterwards.
            dirty = true;
            if (checkBoxEnable.Checked)
            {
                availabilityTable.Enabled = true;
                AvailabilityData row = null;
                row = AvailabilityInfo[0];
                if (row == null)
                {
                    row = new AvailabilityData(-1, 0, 0, 0);
                    AvailabilityInfo[0] = row;
                }
                if (row.MtbfData.IsEmpty && row.MttrSeconds == 0)
                {
					// 32 timmar
                    row.MtbfData.ValueList[0] = 115200;
					// 8 timmar
                    row.MttrSeconds = 8 * 3600;
					// 1 timmar
                    row.MttrDeviation = 3600;
                    row.LimitSeconds = -1;
                    PrintMtbfData(0);
                    CalculateAvailability();
                }
            }
            else
            {
                availabilityTable.Enabled = false;
            }
        }

		#endregion

		#region event handelrs for grid

		// Event handler for grid key up event.  The control V, paste event is intercepted and
		// the availability is recalculated after the paste.
		
		private void availabilityTable_KeyUp(object sender, KeyEventArgs e)
		{
			// The paste is done here so the availability column can be recomputed right after it.
			if (e.Control && e.KeyCode == Keys.V)
			{
				availabilityTable.Paste();
				CalculateAvailability();
			}
				// If delete pressed on the limit column.  Delete the row and shuffle up other
				// entries.
			else if (e.KeyCode == Keys.Delete && availabilityTable.Col == 0)
			{
				// Grid row to entry index: row 3 is entry 2.
				int rowIndex = (availabilityTable.Row)-1;
				AvailabilityInfo.RemoveAt(rowIndex);
				int i = 0;
				for (i = rowIndex; i < AvailabilityInfo.NumberOfMTBF; i++) PrintMtbfData(i);
				// One extra call with i equal to the new count clears the grid row left empty by
				// the shift up.
				PrintMtbfData(i);
				CalculateAvailability();
			}
		}

		// Event handler to recalculate availibility for each row when an mtbf or an
		// mttr is changed.

		private void availabilityTable_CellChanged(object sender, RowColEventArgs e)
		{
			// Reacts only to user changes in data rows and the four editable columns.
			if (EnableDirtyFlag && e.Row > 0 && e.Col < 4)
			{
				switch (e.Col)
				{
					case 0:
						#region Limit
						try
						{
							string str = Convert.ToString(availabilityTable[e.Row, e.Col]);
							// A non-integer or negative limit is shown as the unlimited word. The
							// flag is turned off around the write so this handler does not run
							// again for it.
							int convInt = Convert.ToInt32(str);
							if (convInt < 0)
							{
								EnableDirtyFlag = false;
								availabilityTable[e.Row, e.Col] = unlimitedWord;
								EnableDirtyFlag = true;
							}
						}
						catch 
						{
							EnableDirtyFlag = false;
							availabilityTable[e.Row, e.Col] = unlimitedWord;
							EnableDirtyFlag = true;
						}
						break;
						#endregion
				}
				CalculateAvailability();
				dirty = true;
			}
		}

		#endregion

		/// <summary>
		/// Runs after construction, so the shift list is already filled when LoadData selects from
		/// it.
		/// </summary>
		private void AvailabilityForm_Load(object sender, EventArgs e)
		{
			availabilityTable.OnRowColChanged(0);

		    if (!ShowShiftData)
		    {
		        panelShift.Visible = false;

                // Hiding the shift panel shrinks the form by its height, and the controls panel is
                // cut to end at the grid panel.
                Height -= panelShift.Height;
                panelControls.Height = panelAvailabilityData.Bottom;
		    }


            LoadData(); 
		}

	    private void checkBoxUseRepairShiftForm_CheckedChanged(object sender, EventArgs e)
	    {
	        // The label and combo are enabled only while repair shifts are in use.
	        labelShift.Enabled = comboBoxShift.Enabled = checkBoxUseRepairShiftForm.Checked;
	        OnControlValueChanged(sender, e);
	    }

        private void OnControlValueChanged(object sender, EventArgs e)
        {
            // Programmatic changes made with the flag off do not count as user edits.
            if (EnableDirtyFlag)
            {
                dirty = true;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvailabilityForm));
			this.availabilityTable = new NETFlexGrid.NETFlexGrid();
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			this.checkBoxEnable = new System.Windows.Forms.CheckBox();
			this.panelControls = new ExtendedPanel.ExtendedPanel();
			this.panelAvailabilityData = new System.Windows.Forms.Panel();
			this.panelShift = new System.Windows.Forms.Panel();
			this.comboBoxShift = new System.Windows.Forms.ComboBox();
			this.checkBoxUseRepairShiftForm = new System.Windows.Forms.CheckBox();
			this.labelShift = new System.Windows.Forms.Label();
			this.panelCaption = new System.Windows.Forms.Panel();
			this.labelCaption = new System.Windows.Forms.Label();
			this.panelInfo = new System.Windows.Forms.Panel();
			this.labelInfo = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.availabilityTable)).BeginInit();
			this.panelControls.SuspendLayout();
			this.panelAvailabilityData.SuspendLayout();
			this.panelShift.SuspendLayout();
			this.panelCaption.SuspendLayout();
			this.panelInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// availabilityTable
			// 
			this.availabilityTable.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.availabilityTable.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.availabilityTable.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.availabilityTable.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.availabilityTable.AutoAdjustSize = false;
			this.availabilityTable.AutoClipboard = true;
			this.availabilityTable.ColumnInfo = resources.GetString("availabilityTable.ColumnInfo");
			this.availabilityTable.EnableContextMenu = true;
			this.availabilityTable.Enabled = false;
			this.availabilityTable.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.availabilityTable.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.availabilityTable.Location = new System.Drawing.Point(5, 2);
			this.availabilityTable.Name = "availabilityTable";
			this.availabilityTable.Rows.Count = 5;
			this.availabilityTable.Rows.DefaultSize = 20;
			this.availabilityTable.Size = new System.Drawing.Size(342, 120);
			this.availabilityTable.StyleInfo = resources.GetString("availabilityTable.StyleInfo");
			this.availabilityTable.TabIndex = 1;
			this.availabilityTable.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.availibiltyTable_ValidateEdit);
			this.availabilityTable.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.availabilityTable_CellChanged);
			this.availabilityTable.KeyUp += new System.Windows.Forms.KeyEventHandler(this.availabilityTable_KeyUp);
			// 
			// OK
			// 
			this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.OK.BackColor = System.Drawing.Color.Transparent;
			this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.OK.Location = new System.Drawing.Point(72, 302);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(88, 24);
			this.OK.TabIndex = 0;
			this.OK.Text = "OK";
			this.OK.UseVisualStyleBackColor = false;
			this.OK.Click += new System.EventHandler(this.OK_Click);
			// 
			// Cancel
			// 
			this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.Cancel.BackColor = System.Drawing.Color.Transparent;
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Cancel.Location = new System.Drawing.Point(192, 302);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(88, 24);
			this.Cancel.TabIndex = 1;
			this.Cancel.Text = "Cancel";
			this.Cancel.UseVisualStyleBackColor = false;
			// 
			// checkBoxEnable
			// 
			this.checkBoxEnable.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxEnable.Checked = true;
			this.checkBoxEnable.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxEnable.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxEnable.Location = new System.Drawing.Point(12, 28);
			this.checkBoxEnable.Name = "checkBoxEnable";
			this.checkBoxEnable.Size = new System.Drawing.Size(260, 16);
			this.checkBoxEnable.TabIndex = 0;
			this.checkBoxEnable.Text = "Enable vehicle availabilities";
			this.checkBoxEnable.CheckedChanged += new System.EventHandler(this.checkBoxEnable_CheckedChanged);
			// 
			// panelControls
			// 
            this.panelControls.BorderColor = System.Drawing.Color.Gray;
            this.panelControls.CaptionColorOne = System.Drawing.Color.White;
            this.panelControls.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.panelControls.CaptionTextColor = System.Drawing.Color.Black;
            this.panelControls.Controls.Add(this.panelInfo);
            this.panelControls.Controls.Add(this.panelAvailabilityData);
            this.panelControls.Controls.Add(this.panelShift);
            this.panelControls.Controls.Add(this.panelCaption);
            this.panelControls.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelControls.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelControls.Location = new System.Drawing.Point(8, 8);
            this.panelControls.Name = "panelControls";
            this.panelControls.ShowCaption = false;
            this.panelControls.Size = new System.Drawing.Size(352, 288);
            this.panelControls.TabIndex = 7;
            // 
            // panelAvailabilityData
            // 
            this.panelAvailabilityData.Controls.Add(this.availabilityTable);
            this.panelAvailabilityData.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAvailabilityData.Location = new System.Drawing.Point(0, 110);
            this.panelAvailabilityData.Name = "panelAvailabilityData";
            this.panelAvailabilityData.Size = new System.Drawing.Size(352, 125);
            this.panelAvailabilityData.TabIndex = 10;
            // 
            // panelShift
            // 
            this.panelShift.Controls.Add(this.comboBoxShift);
            this.panelShift.Controls.Add(this.checkBoxUseRepairShiftForm);
            this.panelShift.Controls.Add(this.labelShift);
            this.panelShift.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelShift.Location = new System.Drawing.Point(0, 50);
            this.panelShift.Name = "panelShift";
            this.panelShift.Size = new System.Drawing.Size(352, 60);
            this.panelShift.TabIndex = 9;
            // 
            // comboBoxShift
            // 
            this.comboBoxShift.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxShift.Enabled = false;
            this.comboBoxShift.FormattingEnabled = true;
            this.comboBoxShift.Location = new System.Drawing.Point(99, 31);
            this.comboBoxShift.Name = "comboBoxShift";
            this.comboBoxShift.Size = new System.Drawing.Size(173, 21);
            this.comboBoxShift.TabIndex = 9;
            this.comboBoxShift.SelectedIndexChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // checkBoxUseRepairShiftForm
            // 
            this.checkBoxUseRepairShiftForm.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxUseRepairShiftForm.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.checkBoxUseRepairShiftForm.Location = new System.Drawing.Point(15, 6);
            this.checkBoxUseRepairShiftForm.Name = "checkBoxUseRepairShiftForm";
            this.checkBoxUseRepairShiftForm.Size = new System.Drawing.Size(257, 16);
            this.checkBoxUseRepairShiftForm.TabIndex = 8;
            this.checkBoxUseRepairShiftForm.Text = "Use repair shift";
            this.checkBoxUseRepairShiftForm.CheckedChanged += new System.EventHandler(this.checkBoxUseRepairShiftForm_CheckedChanged);
            // 
            // labelShift
            // 
            this.labelShift.AutoSize = true;
            this.labelShift.Enabled = false;
            this.labelShift.Location = new System.Drawing.Point(28, 34);
            this.labelShift.Name = "labelShift";
            this.labelShift.Size = new System.Drawing.Size(38, 13);
            this.labelShift.TabIndex = 0;
            this.labelShift.Text = "Shift:";
            // 
            // panelCaption
            // 
            this.panelCaption.Controls.Add(this.labelCaption);
            this.panelCaption.Controls.Add(this.checkBoxEnable);
            this.panelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCaption.Location = new System.Drawing.Point(0, 0);
            this.panelCaption.Name = "panelCaption";
            this.panelCaption.Size = new System.Drawing.Size(352, 50);
            this.panelCaption.TabIndex = 8;
            // 
            // labelCaption
            // 
            this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelCaption.Location = new System.Drawing.Point(12, 4);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(184, 16);
            this.labelCaption.TabIndex = 7;
            this.labelCaption.Text = "Availability";
            // 
            // panelInfo
            // 
            this.panelInfo.Controls.Add(this.labelInfo);
            this.panelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelInfo.Location = new System.Drawing.Point(0, 235);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Size = new System.Drawing.Size(352, 50);
            this.panelInfo.TabIndex = 11;
            // 
            // labelInfo
            // 
            this.labelInfo.Enabled = false;
            this.labelInfo.Location = new System.Drawing.Point(9, 3);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(338, 32);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.Text = "To remove a row in the table, focus on first column on the row to remove and click" +
                " delete.";
            // 
            // AvailabilityForm
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(367, 331);
            this.Controls.Add(this.panelControls);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AvailabilityForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Availibility Vehicle ";
            this.Load += new System.EventHandler(this.AvailabilityForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.availabilityTable)).EndInit();
            this.panelControls.ResumeLayout(false);
            this.panelAvailabilityData.ResumeLayout(false);
            this.panelShift.ResumeLayout(false);
            this.panelShift.PerformLayout();
            this.panelCaption.ResumeLayout(false);
            this.panelInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
