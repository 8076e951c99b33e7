/*
 * Lets the user edit a preventive maintenance schedule made of several parts, one part per
 * operational-hour range, through two grids. The hours grid holds one upper limit per part, with
 * an Edit button in each row. The PM grid shows up to MAX_PM maintenance entries, but only for the
 * part at CurrentPMScheduleIndex. The constructor works on a clone of the input, and Init builds
 * the localized words and weekday names before LoadData fills the grids. Switching parts always
 * writes the PM grid back with SavePMSchedule before LoadPMSchedule refills it. OK and Cancel
 * save, push the hour limits, and run Verify; PMSchedule is set to null when the user declines to
 * save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator
{
	/// <summary>
	/// A form for PM schedules given a specified trucktype
	/// </summary>
	public class PMScheduleForm : System.Windows.Forms.Form {
		/// <summary>
		/// Rows below the header in each grid. The designer gives both grids 5 rows, one of them
		/// fixed, which leaves four data rows.
		/// </summary>
		const int MAX_PM = 4;
        /// <summary>
        /// Filled from resources in Init. The same strings go into the Basis combo list and are
        /// compared with cell text to decide a row's PM type, so both uses must see identical text.
        /// </summary>
        private string CalendarWord = "";
        private string TimeWord = "";
        private string NoneWord = "";
        private string UnlimitedWord = "";
        /// <summary>
        /// Index 0 is Monday and index 6 is Sunday, named in Settings.Culture; ComboWeekDays joins
        /// them with '|' for the StartDay combo.
        /// </summary>
        private string[] WeekDayNames = new string[7];
        private string ComboWeekDays   = "";
        /// <summary>
        /// Calendar interval labels: the name at index j stands for PeriodLength j + 1.
        /// </summary>
        private string[] WeekIntervalNames = new string[4];
        /// <summary>
        /// The working copy that every edit writes into.
        /// </summary>
        public PMScheduleMulti PMSchedule;    
        private bool dirty = false; 

        /// <summary>
        /// Stored as UserData on each hours-grid data row; its EditButton is created lazily, the
        /// first time the row is drawn or printed.
        /// </summary>
        public class HourLimitInfo {
            public Button EditButton;
        }	


		private System.Windows.Forms.Label labelCaption;
		private ExtendedPanel.ExtendedPanel panelControls;
		/// <summary>
		/// Zero-based index of the part currently shown in pmTable; it starts at 0.
		/// </summary>
		private int CurrentPMScheduleIndex;
        protected GeneralSettings Settings;
        private System.Windows.Forms.Label labelPMCaption;
        private System.Windows.Forms.CheckBox checkBoxEnablePM;
        private System.Windows.Forms.CheckBox checkBoxEnableHours;
        private NETFlexGrid.NETFlexGrid pmTable;
        private NETFlexGrid.NETFlexGrid hoursTable;
        private System.Windows.Forms.Button OK;
        public System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Panel panelMiddle;
        private System.Windows.Forms.Panel panelHours;
        private System.Windows.Forms.Panel panelPM;
        private System.ComponentModel.IContainer components;
        

		/// <summary>
		/// Order matters here: the grids must exist before Init touches them, and Init must run
		/// before LoadData because LoadData needs the words and the HourLimitInfo objects.
		/// </summary>
		public PMScheduleForm(PMScheduleMulti pmSchedule, GeneralSettings settings) {
			InitializeComponent();
            Settings = settings;
			// A null argument gives an empty new schedule; otherwise the form works on the result
			// of Cloner.Clone, not on pmSchedule itself.
			if (pmSchedule != null) {
				PMSchedule = (PMScheduleMulti)SyvoLia.Baseclasses.Cloner.Clone(pmSchedule);
			} else {
				PMSchedule = new PMScheduleMulti();
			}
			Init();
			this.Text += string.Format("Preventive maintenance schedule");
			LoadData(PMSchedule);                
            // LoadData sets checkbox Checked values, which fires the CheckedChanged handlers that
            // set dirty, so the flag is reset only after loading.
            dirty = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		
		private void Init() {
			this.BackColor = DataStorage.Instance.BackgroundColor;
			panelControls.BackColor = DataStorage.Instance.FrameBackgroundColor;
			hoursTable.Rows[0].Height = 30;
			hoursTable[0, 0] = MineSim.PMSchedule_hourstable_Col0_Text;
			hoursTable[0, 1] = MineSim.PMSchedule_hourstable_Col1_Text;
			hoursTable[0, 2] = MineSim.PMSchedule_hourstable_Col2_Text;
			hoursTable.OnRowColChanged(0);
			checkBoxEnablePM.Text = MineSim.PMSchedule_checkBoxEnablePM_Text;
			checkBoxEnableHours.Text = MineSim.PMSchedule_checkBoxEnableHours_Text;
            CalendarWord = MineSim.PMSchedule_CalendarString_Text;
            TimeWord = MineSim.PMSchedule_TimeString_Text;
            NoneWord = MineSim.General_NoneWord;
            UnlimitedWord = MineSim.General_UnlimitedWord_Text;


			pmTable[0, 0] = MineSim.PMSchedule_pmtable_Col0_Text;
			pmTable[0, 1] = MineSim.PMSchedule_pmtable_Col1_Text;
			pmTable[0, 2] = MineSim.PMSchedule_pmtable_Col2_Text;
			pmTable[0, 3] = MineSim.PMSchedule_pmtable_StartWeek_Text;
			pmTable[0, 4] = MineSim.PMSchedule_pmtable_Day_Text;
			pmTable[0, 5] = MineSim.PMSchedule_pmtable_StartTime_Text;
			pmTable[0, 6] = MineSim.PMSchedule_pmtable_Duration_Text;

            
			// Row captions are offset by Rows.Fixed, so part 1 is labelled on grid row 1.
			for (int i = 0; i < MAX_PM; i++) {
				hoursTable[i + hoursTable.Rows.Fixed, 0] = string.Format(MineSim.PMSchedule_pmtable_Row_Text, i + 1);
				pmTable[i + pmTable.Rows.Fixed, 0] = string.Format(MineSim.PMSchedule_pmtable_Row_Text, i + 1);
			}
            
			// Gives the Basis column a fixed three-choice combo; the next lines start every data
			// row as None.
			pmTable.Cols[1].ComboList = string.Format("{0}|{1}|{2}", CalendarWord, TimeWord, NoneWord);
			pmTable[1, 1] = NoneWord;
			pmTable[2, 1] = NoneWord;
			pmTable[3, 1] = NoneWord;
			pmTable[4, 1] = NoneWord;
			pmTable.OnRowColChanged(0);
		    
            // panelHours starts hidden, so the form shrinks by its height here.
            // checkBoxEnableHours_CheckedChanged adds the same height back when the box is
            // checked.
            panelMiddle.Height = panelMiddle.Height - panelHours.Height;
            panelControls.Height -= panelHours.Height;
            Height -= panelHours.Height;
            pmTable.Rows[0].Height = 30;
            pmTable.OnRowColChanged(0);
            // The "Week days" will be displayed in the culture of the settings.
            DateTime d = DateTime.Now;
            // Steps forward to the next Monday so that seven consecutive days produce Monday
            // through Sunday. For example, a Wednesday advances five days.
            while (d.DayOfWeek != DayOfWeek.Monday) {
                d = d.AddDays(1);
            }
            for (int i = 0; i < 7; i++) {
                WeekDayNames[i] = d.ToString("dddd", Settings.Culture);
                ComboWeekDays += WeekDayNames[i];
                if (i != 6) {
                    ComboWeekDays += "|";
                }
                d = d.AddDays(1);
            }
            
            // Resource keys end in 0 to 3, one for each of the four interval names.
            for (int i = 0; i < WeekIntervalNames.Length; i++) {
                WeekIntervalNames[i] = MainForm.rm.GetString(String.Format("PMSchedule_WeekIntervalName{0}_Text", i));
            }

            // Attach userdata object to each hour limit
            for (int i = 0; i < hoursTable.Rows.Count - 1; i++) {
                hoursTable.Rows[i+1].UserData = new HourLimitInfo();
            }
		}
		
		/// <summary>
		/// Mirrors the schedule's flags onto the controls; the hour limits are printed only in
		/// multi-part mode, and the first part is always shown.
		/// </summary>
		private void LoadData(PMScheduleMulti pm) {
            hoursTable.Enabled          = pm.Enable;
            pmTable.Enabled             = pm.Enable;
			checkBoxEnableHours.Enabled = pm.Enable;
			checkBoxEnableHours.Checked = pm.EnableDifferentPMs;
			checkBoxEnablePM.Checked    = pm.Enable;
			if (pm.EnableDifferentPMs) {
				PrintUpperLimitInformation();
			}
			LoadPMSchedule(0);
		}
		
		/// <summary>
		/// Fills pmTable with the part at pmIndex and sets the caption to that part's hour range.
		/// An index with no part throws.
		/// </summary>
		private void LoadPMSchedule(int pmIndex) {
			PreventiveMaintenanceSchedule schedule = PMSchedule[pmIndex];
            if (schedule == null)
            {
                throw new Exception(string.Format("Cannot display PM schedule number {0}. Maximum {1} PM schedules are allowed!", pmIndex+1, MAX_PM));
            }
			// The table is cleared only when switching to another part, so leftover rows from the
			// previous part do not show.
			if (CurrentPMScheduleIndex != pmIndex) {
				ClearPMTable();
			}
			CurrentPMScheduleIndex = pmIndex;
			object obj;
			int startHour = 0;

			// The range starts at the previous row's limit. Part 0 starts at 0.
			if (pmIndex > 0) {
				obj = hoursTable[hoursTable.Rows.Fixed + pmIndex-1, 1];
				if (obj != null) { 
					startHour = Convert.ToInt32(obj);
				}
			}
			obj = hoursTable[pmIndex + hoursTable.Rows.Fixed, 1];
			// A stop value that does not parse, such as the unlimited word or an empty cell, stays
			// -1 and is shown as unlimited. With limits 500 and 1000, part 1 reads "PM Schedule
			// 500 - 1000".
			int stopHour = -1;
			try {
				stopHour = Convert.ToInt32(obj);
			} catch {}

			if (PMSchedule.EnableDifferentPMs) {
				if (stopHour < 0) {              
					labelPMCaption.Text = "PM Schedule " + startHour + " - unlimited";
				} else {
					labelPMCaption.Text = "PM Schedule " + startHour + " - " + stopHour;
				}
			}
			else {
				labelPMCaption.Text = "PM Schedule";
			}
			if (schedule != null) {
				int fix = pmTable.Rows.Fixed;
				PreventiveMaintenanceBase pm = null;
				// Entry i goes to grid row fix + i. SetCalendar and SetTime set the row's editable
				// cells first, then the stored values overwrite their defaults.
				for (int i = 0; i < schedule.NumberOfBasePM; i++) {                    
					pm = schedule.GetPM(i, false);
					switch (pm.Type) {
						case PreventiveMaintenanceBase.PMTypeEnum.Calendar:
							SetCalendar(fix + i); 
							pmTable[fix + i, "Basis"]     = CalendarWord;
							// StartWeek 0 is shown as an empty cell; SavePMSchedule turns an empty
							// cell back into 0.
							if (pm.StartWeek == 0) {
                                pmTable[fix + i, "StartWeek"] = null; // to get empty cell
							} else {
                                pmTable[fix + i, "StartWeek"] = pm.StartWeek;
							}

                            // DayOfWeek counts Sunday as 0 and Monday as 1, while WeekDayNames
                            // starts at Monday. So Sunday maps to index 6 and any other day maps
                            // to its value minus 1.
                            if ((int)pm.StartDay == 0) {
                                pmTable[fix + i, "StartDay"] = WeekDayNames[6];
                            }
                            else {
                                pmTable[fix + i, "StartDay"] = WeekDayNames[(int)pm.StartDay - 1];
                            }

                           // PeriodLength must be 1 to 4 to index the four names.
                           pmTable[fix + i, "Interval"]  = WeekIntervalNames[pm.PeriodLength - 1];
							// StartTime is in decimal hours, so 7.5 becomes "07:30".
							pmTable[fix + i, "StartTime"] = string.Format("{0:00}:{1:00}", (int)(pm.StartTime), (int)(Math.Round((pm.StartTime % 1) * 60)));
							// Duration is stored in seconds and shown in hours: 5400 becomes 1.5.
							pmTable[fix + i, "Duration"]  = string.Format("{0}", (double)pm.TimeToPerformInSeconds/3600.0);
							break;
						case PreventiveMaintenanceBase.PMTypeEnum.Time:
							SetTime(fix + i); 
							pmTable[fix + i, "Basis"]    = TimeWord;
							pmTable[fix + i, "Interval"] = String.Format("{0}", pm.PeriodLength);
							pmTable[fix + i, "Duration"] = String.Format("{0}", (double)pm.TimeToPerformInSeconds/3600.0);
							break;
						case PreventiveMaintenanceBase.PMTypeEnum.None:
							SetNone(fix + i); 
							pmTable[fix + i, "Basis"]    = NoneWord;
							break;
					}
					// Keeping the object on the row lets SavePMSchedule write the edits back into
					// the same entry.
					pmTable.Rows[i + fix].UserData = pm;
				}
			} else {
				for (int i = pmTable.Rows.Fixed; i < pmTable.Rows.Count; i++) {
					SetNone(i);
				}
			}
		}
		/// <summary>
		/// Unlocks columns 2 to 6 and puts in defaults: the first interval name and Monday.
		/// </summary>
		private void SetCalendar(int row) {
            pmTable[row, 1] = CalendarWord;
            CellRange range = pmTable.GetCellRange(row, 2, row, 6);
            pmTable.RemoveUneditableCell(range);
            pmTable[row, 2] = WeekIntervalNames[0];
            pmTable[row, 4] = WeekDayNames[0];       
		}	
	
		/// <summary>
		/// A time-based entry needs only the interval (column 2) and the duration (column 6). Start
		/// week, day and time (columns 3 to 5) are cleared and locked.
		/// </summary>
		private void SetTime(int row) {
            pmTable[row, 1] = TimeWord;
            pmTable[row, 2] = "";
            pmTable[row, 3] = "";
            pmTable[row, 4] = "";
            pmTable[row, 5] = "";
            CellRange range = pmTable.GetCellRange(row, 2);
            pmTable.RemoveUneditableCell(range);
            range = pmTable.GetCellRange(row, 6);
            pmTable.RemoveUneditableCell(range);
            range = pmTable.GetCellRange(row, 3, row, 5);
            pmTable.AddUneditableCells(range);
		}
		
		/// <summary>
		/// A None entry has no parameters, so columns 2 to 6 are cleared and locked.
		/// </summary>
		private void SetNone(int row) {
            pmTable[row, 1] = NoneWord;
            pmTable[row, 2] = "";
            pmTable[row, 3] = "";
            pmTable[row, 4] = "";
            pmTable[row, 5] = "";
            pmTable[row, 6] = "";
            CellRange range = pmTable.GetCellRange(row, 2, row, 6);
            pmTable.AddUneditableCells(range);
		}

		/// <summary>
		/// Writes each pmTable row into the part at CurrentPMScheduleIndex. Bad input throws an
		/// Exception whose message callers show to the user. Rows before the failing one have
		/// already been updated by then.
		/// </summary>
		private void SavePMSchedule(int pmIndex) {
			PreventiveMaintenanceSchedule schedule = PMSchedule[CurrentPMScheduleIndex];
			PreventiveMaintenanceBase pm = null;
			double t = 0;
			for (int i = pmTable.Rows.Fixed; i < pmTable.Rows.Count; i++) {
				pm = (PreventiveMaintenanceBase)pmTable.Rows[i].UserData;
				// A row without an entry gets a new one, stored at slot row minus Rows.Fixed.
				if (pm == null) {
					pm = new PreventiveMaintenanceBase();
					schedule.SetPM(pm, i - pmTable.Rows.Fixed);
				}
				string basis = (string)pmTable[i, "Basis"];
				if (basis == CalendarWord) {
					pm.Type = PreventiveMaintenanceBase.PMTypeEnum.Calendar;	
					object obj = pmTable[i, "Interval"];

                    // Find Interval
					int j = 0;
					// Linear search for the displayed name. For example, the third name gives
					// PeriodLength 3.
					for (; j < WeekIntervalNames.Length && WeekIntervalNames[j] != (string)obj; j++);
					pm.PeriodLength = j + 1;
                    
                    // Find StartWeek
					obj = pmTable[i, "StartWeek"];
					// A null cell leaves StartWeek unchanged, and an empty string means 0.
					if (obj != null) {
						string s = Convert.ToString(obj);
						if (s == null || s == "") {
 							pm.StartWeek = 0;
						} else {
							pm.StartWeek = Convert.ToInt32(s);
						}
					}
                 
                    // Set Startday
					obj = pmTable[i, "Startday"];
					j = 0;
					for (; j < WeekDayNames.Length && WeekDayNames[j] != (string)obj; j++);
					if (j == 6) { j = -1; } // the list starts on Monday, so j=6 is Sunday, which is 0 in DayOfWeek
					pm.StartDay = (DayOfWeek)(j + 1);
					
					obj = pmTable[i, "Starttime"];
					// GetTimeFromString returns -1 for text it rejects.
					t = GetTimeFromString((string) obj);
					if (t < 0) {
						throw new Exception(string.Format("Start time on row {0} is invalid!", i+1));
					}
					pm.StartTime = t;

                    // duration
					obj = pmTable[i, "Duration"];
					if (obj == null || Convert.ToDouble(obj) == 0) {
						throw new Exception("Duration cannot be empty!");
					}
					// Hours become whole seconds, truncated: 1.25 gives 4500.
					pm.TimeToPerformInSeconds = (int)(Convert.ToDouble(obj) * 3600);
				} else if (basis == TimeWord) {
					pm.Type = PreventiveMaintenanceBase.PMTypeEnum.Time;

                    // interval
					object obj = pmTable[i, "Interval"];
					// The cell is cast to string, so a time-based interval is expected to be typed
					// text. A non-numeric value makes Convert.ToInt32 throw, and callers show that
					// message too.
					if (obj == null || (string)obj == "") {
						throw new Exception("Interval cannot be 0!");
					}

					pm.PeriodLength = Convert.ToInt32(obj);
					obj = pmTable[i, "Duration"];
					if (obj == null || Convert.ToDouble(obj) == 0) {
						throw new Exception("Duration cannot be empty!");
					}
					pm.TimeToPerformInSeconds = (int)(Convert.ToDouble(obj) * 3600);
				} else {
					// Any other basis, None included, marks the entry as None and leaves its other
					// fields as they were.
					pm.Type = PreventiveMaintenanceBase.PMTypeEnum.None;
				}
			}
		}

		/// <summary>
		/// timeString should have either the format hh:mmh:m, where h:2 d:0:59, 
		/// or a decimal number with hours.
		/// </summary>
		/// <param name="timeString"></param>
		/// <returns></returns>
		private double GetTimeFromString(string timeString) {
			// Tries three parses in turn: a whole number of hours, then decimal hours, then "h:m".
			// For example, "7", "7.5" and "7:30" give 7.0, 7.5 and 7.5. The numeric parses follow
			// the current culture.
			int hour = 0;
			int min = 0;
			try {
			  
                int hour2 = int.Parse(timeString, System.Globalization.NumberStyles.Any);
				hour = hour2;            
			} catch (Exception) {
				try {
					double time = double.Parse(timeString, System.Globalization.NumberStyles.Any);
					hour = (int)time;
					// The minute fraction is truncated, so 7.99 gives 7 hours 59 minutes.
					min = (int)((time % 1) * 60);
				} catch {
					try {
						int colon = timeString.IndexOf(":");
						if (colon > 0) {
							hour = int.Parse(timeString.Substring(0, colon), System.Globalization.NumberStyles.Any);
							if (colon < this.Text.Length - 1) {
								min = int.Parse(timeString.Substring(colon + 1));
							}
						}
					} catch {}
				}
			}
			
			// Check time
			if ((min >= 0 && min < 60 && hour >= 0 && hour < 24)
				|| (min == 0 && hour == 24)) { 
				// Accepts 0:00 to 23:59, plus exactly 24:00. Anything else, such as "-1" or "25",
				// returns -1.
				return (double)hour + (double)min / 60;
			}

			return -1;
		}
        
		/// <summary>
		/// Walks the parts in order and shows each upper limit in whole hours until it reaches the
		/// first negative limit, which is shown as the unlimited word. Rows after that one are
		/// blanked, locked, and have their Edit button disabled. For example, limits 1800000 s and
		/// -1 show "500", then unlimited, then two empty rows.
		/// </summary>
		private void PrintUpperLimitInformation() {
			bool finished = false;
			HourLimitInfo hli = null;
			PreventiveMaintenanceSchedule pms = null;
			for (int i = 0; i < PMSchedule.Count; i++) {
				pms = PMSchedule[i];
				hli = (HourLimitInfo)hoursTable.Rows[i+1].UserData;
				if (finished) {
					CellRange range = pmTable.GetCellRange(i + hoursTable.Rows.Fixed, 1);
					hoursTable.AddUneditableCells(range);
					hoursTable[i + hoursTable.Rows.Fixed, 1] = "";
					if (hli.EditButton == null) {
						CreateEditButton(hli, i+1);
					}
					hli.EditButton.Enabled = false;
				} else {
					CellRange range = pmTable.GetCellRange(i + hoursTable.Rows.Fixed, 1);
					hoursTable.RemoveUneditableCell(range);
					if (pms.PMUpperLimit < 0) {
                        hoursTable[i + hoursTable.Rows.Fixed, 1] = UnlimitedWord;
                        finished = true; // do not print anything more below
					} else {
                        
						hoursTable[i + hoursTable.Rows.Fixed, 1] = string.Format("{0:#0}", (double)pms.PMUpperLimit / 3600.0);						
					}
					
					if (hli.EditButton == null) {
						CreateEditButton(hli, i+1);
					}
					hli.EditButton.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Places a child button over the column-2 cell of the given row. Its Tag holds (column,
		/// row), which CellButton_Click uses to find the part.
		/// </summary>
		private void CreateEditButton(HourLimitInfo hli, int row) {
			hli.EditButton = new Button();
			hli.EditButton.Text = "Edit...";
            Rectangle r = hoursTable.GetCellRect(row, 2, false);
			hli.EditButton.Location = new Point(r.Left, r.Top);
			hli.EditButton.BackColor = SystemColors.Control;
			hli.EditButton.Size = new Size(r.Width, r.Height);
			hli.EditButton.Tag = new Point(2, row);
			hli.EditButton.Click += new EventHandler(CellButton_Click);
			hoursTable.Controls.Add(hli.EditButton);
		}

		/// <summary>
		/// Resets rows 1 to Count-1 to None and drops their entries. SavePMSchedule then creates
		/// fresh entries for rows the newly shown part does not fill.
		/// </summary>
		private void ClearPMTable() {
			for (int i = 0; i < pmTable.Rows.Count-1; i++) {
				SetNone(i + 1);
                pmTable[1 + i, "Basis"] = NoneWord;
                pmTable.Rows[1 + i].UserData = null;
			}
		}
		#endregion

		#region Event Handlers

        /// <summary>
        /// True once a checkbox or a pmTable cell has been changed after construction; Cancel_Click
        /// asks about saving only in that case.
        /// </summary>
        public bool Dirty {
            get {
                return dirty;
            }
        }

		/// <summary>
		/// Shows or hides the hours panel and grows or shrinks the form by the panel's height,
		/// matching the initial shrink in Init. It then reloads part 0 so the caption fits the new
		/// mode.
		/// </summary>
		private void checkBoxEnableHours_CheckedChanged(object sender, System.EventArgs e) {
            dirty = true;
			PMSchedule.EnableDifferentPMs = checkBoxEnableHours.Checked;
			if (checkBoxEnableHours.Checked) {
				panelMiddle.Height = panelMiddle.Height + panelHours.Height;
				panelControls.Height += panelHours.Height;
				Height += panelHours.Height;
				panelHours.Visible = true;
				PrintUpperLimitInformation();
			} else {
				panelMiddle.Height = panelMiddle.Height - panelHours.Height;
				panelControls.Height -= panelHours.Height;
				Height -= panelHours.Height;
				panelHours.Visible = false;

			}
			LoadPMSchedule(0);
		}

		/// <summary>
		/// Turning PM off disables both grids and the multi-part checkbox, but keeps their
		/// contents.
		/// </summary>
		private void checkBoxEnablePM_CheckedChanged(object sender, System.EventArgs e) {
            dirty = true;
			PMSchedule.Enable = checkBoxEnablePM.Checked;
            hoursTable.Enabled          = PMSchedule.Enable;
            pmTable.Enabled             = PMSchedule.Enable;
			checkBoxEnableHours.Enabled = PMSchedule.Enable;

		}

		/// <summary>
		/// Column 2 of each data row is drawn normally, then covered by its Edit button, created
		/// here on first draw.
		/// </summary>
		private void hoursTable_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e) {
			// For drawing the buttons in the hourlimits table
			if (e.Col == 2 && e.Row > 0) {
				e.DrawCell();
				HourLimitInfo hli = (HourLimitInfo)hoursTable.Rows[e.Row].UserData;
				if (hli.EditButton == null) {
					CreateEditButton(hli, e.Row);
				}
				e.Handled = true;
			}
		}

		/// <summary>
		/// The button's row minus Rows.Fixed gives the part index, so row 3 gives part 2. The
		/// current part is saved first; if saving fails, the message is shown and the view stays.
		/// Clicking the current part's own button does nothing.
		/// </summary>
		private void CellButton_Click(object sender, System.EventArgs e) {
			Point p = (Point)((Button)sender).Tag;
			p.Y -= hoursTable.Rows.Fixed;
			if (p.Y != CurrentPMScheduleIndex) {
				try {
					SavePMSchedule(CurrentPMScheduleIndex);
				} catch (Exception ex) {
					MessageBox.Show(ex.Message);
					return;
				}
				LoadPMSchedule(p.Y);
			}
		}

		/// <summary>
		/// Converts the entered hours and passes them to SetUpperLimit. Text that is not a number
		/// becomes -1, which reads as unlimited. If the schedule rejects the value, the cell is set
		/// back to the stored PMUpperLimit.
		/// </summary>
		private void hoursTable_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e) {
			object obj;
            
            // the row number in the hour table is one more than in the hourlimit list (for the fist limit)
            int index = e.Row - hoursTable.Rows.Fixed; // index in the PMSchedule and hourlimit array

            // UPDATE Hour limits
            obj = hoursTable[e.Row, 1];
    
            if (obj != null) { 
                int number = -1;
                try {
                    number = Convert.ToInt32(obj);
                    if (number > 596523) {
                        throw new Exception(string.Format("The upper limit value is too high. Maximum allowed value is:{0}", 596523));
                    }
                } catch {}
                
                try {
                    PreventiveMaintenanceSchedule current = PMSchedule[index];
                    // Always implemented (whether EnableDifferentPMs is on or off)
                    PMSchedule.SetUpperLimit(index, number); 

                } catch {
                    // restore the previous value if not accepted
                    hoursTable[e.Row, 1] = PMSchedule[index].PMUpperLimit;
                }
            }    
           

			// UPDATE Current PM label
			if ((index == CurrentPMScheduleIndex || index == CurrentPMScheduleIndex - 1)) {
				int startHour = 0;
				if (CurrentPMScheduleIndex > 0) {
					obj = hoursTable[hoursTable.Rows.Fixed + CurrentPMScheduleIndex - 1, 1];
					if (obj != null) { 
						startHour = Convert.ToInt32(obj);
					}
				}
				obj = hoursTable[CurrentPMScheduleIndex + hoursTable.Rows.Fixed, 1];
				int stopHour = Convert.ToInt32(obj);
				labelPMCaption.Text = "PM Schedule " + startHour + " - " + stopHour;
			}
            
			PrintUpperLimitInformation();
		}

		/// <summary>
		/// A Basis change re-lays-out the row through SetCalendar, SetTime or SetNone. A start-time
		/// edit is normalized to hh:mm, so "7.5" becomes "07:30".
		/// </summary>
		private void pmTable_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e) {
            dirty = true;
            if (e.Col == 1) { // Removed or added some PM in the list
                if (pmTable.GetDataDisplay(e.Row, e.Col) == CalendarWord) {
                    SetCalendar(e.Row);
                } else if (pmTable.GetDataDisplay(e.Row, e.Col) == TimeWord) {
                    SetTime(e.Row);
                } else if (pmTable.GetDataDisplay(e.Row, e.Col) == NoneWord) {
                    SetNone(e.Row);
                }
                return;
            }

            if (e.Col == 5) { // start time
                double t;
                object obj = pmTable[e.Row, e.Col];
                if (obj != null) { 
                    t = GetTimeFromString((string)obj);
                    pmTable[e.Row, e.Col] = string.Format("{0:00}:{1:00}", (int)t, (int)Math.Round((t%1)*60));            
                }                
            }  
        }

        /// <summary>
        /// ComboList is set for the whole grid just before the editor opens. Calendar rows get the
        /// four interval names in column 2, other rows get free text there, and column 4 gets the
        /// weekdays. Column 1 keeps its own column-level list.
        /// </summary>
        private void pmTable_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e) {
            // Tell what possible values in different cells
            if (e.Col == 2) { // Interval
                if (pmTable.GetDataDisplay(e.Row, 1) == CalendarWord) {
                    pmTable.ComboList = string.Format("{0}|{1}|{2}|{3}",WeekIntervalNames[0], WeekIntervalNames[1], WeekIntervalNames[2], WeekIntervalNames[3]);
                } else {
                    pmTable.ComboList = "";
                }
            } else if (e.Col == 4) { // Startday
                pmTable.ComboList = ComboWeekDays;
            } else if (e.Col != 1) {
                pmTable.ComboList = "";
            }
        }

        /// <summary>
        /// Normalize orders the selection corners before the loops. Cells are cleared only in rows
        /// that have no row-level combo list.
        /// </summary>
        private void pmTable_KeyUp(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Delete) {
                // Pressing the delete-key only clears cells that aren't a combocells
                C1.Win.C1FlexGrid.CellRange range = pmTable.Selection;
                range.Normalize();
                for (int r = range.r1; r < range.r2; r++) {
                    for (int c = range.c1; c < range.c2; c++) {
                        if (pmTable.Rows[r].ComboList == null) {
                            pmTable[r, c] = null;
                        }
                    }
                }
            }
        }
                
		/// <summary>
		/// The OK button already carries DialogResult.OK, so setting DialogResult to None is what
		/// keeps the dialog open. The steps are: save the grid, push each hour limit (non-numeric
		/// becomes -1), then verify if PM is enabled. Answering No still closes the dialog, but
		/// leaves PMSchedule null. Cancel stays open, and any exception is shown and also keeps the
		/// dialog open.
		/// </summary>
		private void OK_Click(object sender, System.EventArgs e) {
			// Check pm data!
			try {
				SavePMSchedule(CurrentPMScheduleIndex);
	            object obj;
                int number = 0;
                int i = 0;			
				for (i = 0; i < PMSchedule.Count; i++) {
					obj = hoursTable[hoursTable.Rows.Fixed + i, 1];
                    if (obj != null) { 
                        try {
                            number = Convert.ToInt32(obj);
                        } catch {
                            number = -1;
                        }
                     
                        try {
                            PMSchedule.SetUpperLimit(i, (double)number);
                        } catch {
                            hoursTable[hoursTable.Rows.Fixed + i, 1] = (object)PMSchedule[i].PMUpperLimit;
                        }
                    }
				}
				if (PMSchedule.Enable) {
					string errors = "";
					bool correct = PMSchedule.Verify(out errors);
					if (!correct) {
						DialogResult result = MessageBox.Show(string.Format("Error in PM schedules:{0}!\nDo you want to save anyway?", errors), "PM Schedule error", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Error);
						switch (result) {
							case DialogResult.Yes:
								break;
							case DialogResult.No:
								PMSchedule = null;
								break;						
							case DialogResult.Cancel:
								this.DialogResult = DialogResult.None;
								break;						
						
						}
					}
				}	
			} catch (Exception ex) {
				MessageBox.Show(ex.Message);
				this.DialogResult = DialogResult.None;			
			}
		}

        /// <summary>
        /// With no changes, the dialog closes with Cancel and nothing is asked. Otherwise Yes saves
        /// and switches the result to OK, then verifies whether or not PM is enabled. No closes
        /// with PMSchedule null, and Cancel keeps the dialog open.
        /// </summary>
        private void Cancel_Click(object sender, System.EventArgs e) {
            if (dirty) {
                DialogResult result = MessageBox.Show(string.Format("The PM schedule data isn't saved yet. Do you want to save it?"), "PM Schedule", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (result) {
                    case DialogResult.Yes:
                        try {
                            SavePMSchedule(CurrentPMScheduleIndex);
                        } catch (Exception ex) {
                            MessageBox.Show(ex.Message);
                            this.DialogResult = DialogResult.None;
                            break;
                        }
                        // As with OK, the caller takes the saved schedule.
                        this.DialogResult = DialogResult.OK;
                        string errors = "";
                        if (!PMSchedule.Verify(out errors)) {
                            result = MessageBox.Show(string.Format("Error in PM schedules:{0}!\nDo you want to save anyway?", errors), "PM Schedule error", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Error);
                            switch (result) {
                                case DialogResult.Yes:
                                    break;
                                case DialogResult.No:
                                    PMSchedule = null;
                                    break;						
                                case DialogResult.Cancel:
                                    this.DialogResult = DialogResult.None;
                                    break;
                            } 
                        }
                        break;
                    case DialogResult.No:
                        PMSchedule = null;
                        break;
                    case DialogResult.Cancel:
                        this.DialogResult = DialogResult.None;
                        break;
                }
            }
        }

		/// <summary>
		/// Builds the layout. hoursTable uses OwnerDraw so that hoursTable_OwnerDrawCell can place
		/// the Edit buttons, and panelHours starts hidden to match the shrink done in Init.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PMScheduleForm));
            this.checkBoxEnablePM = new System.Windows.Forms.CheckBox();
            this.checkBoxEnableHours = new System.Windows.Forms.CheckBox();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.panelHours = new System.Windows.Forms.Panel();
            this.hoursTable = new NETFlexGrid.NETFlexGrid();
            this.panelPM = new System.Windows.Forms.Panel();
            this.labelPMCaption = new System.Windows.Forms.Label();
            this.pmTable = new NETFlexGrid.NETFlexGrid();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.labelCaption = new System.Windows.Forms.Label();
            this.panelControls = new ExtendedPanel.ExtendedPanel();
            this.panelMiddle.SuspendLayout();
            this.panelHours.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hoursTable)).BeginInit();
            this.panelPM.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pmTable)).BeginInit();
            this.panelControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxEnablePM
            // 
            this.checkBoxEnablePM.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.checkBoxEnablePM.Location = new System.Drawing.Point(16, 40);
            this.checkBoxEnablePM.Name = "checkBoxEnablePM";
            this.checkBoxEnablePM.Size = new System.Drawing.Size(360, 24);
            this.checkBoxEnablePM.TabIndex = 0;
            this.checkBoxEnablePM.Text = "Enable preventive maintenance";
            this.checkBoxEnablePM.CheckedChanged += new System.EventHandler(this.checkBoxEnablePM_CheckedChanged);
            // 
            // checkBoxEnableHours
            // 
            this.checkBoxEnableHours.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.checkBoxEnableHours.Location = new System.Drawing.Point(16, 64);
            this.checkBoxEnableHours.Name = "checkBoxEnableHours";
            this.checkBoxEnableHours.Size = new System.Drawing.Size(360, 24);
            this.checkBoxEnableHours.TabIndex = 1;
            this.checkBoxEnableHours.Text = "Enable operational hours- based maintenance";
            this.checkBoxEnableHours.CheckedChanged += new System.EventHandler(this.checkBoxEnableHours_CheckedChanged);
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.panelHours);
            this.panelMiddle.Controls.Add(this.panelPM);
            this.panelMiddle.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.panelMiddle.Location = new System.Drawing.Point(8, 96);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Size = new System.Drawing.Size(480, 304);
            this.panelMiddle.TabIndex = 2;
            // 
            // panelHours
            // 
            this.panelHours.Controls.Add(this.hoursTable);
            this.panelHours.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHours.Location = new System.Drawing.Point(0, 0);
            this.panelHours.Name = "panelHours";
            this.panelHours.Size = new System.Drawing.Size(480, 136);
            this.panelHours.TabIndex = 2;
            this.panelHours.Visible = false;
            // 
            // hoursTable
            // 
            this.hoursTable.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.hoursTable.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.hoursTable.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.hoursTable.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.hoursTable.AutoAdjustSize = false;
            this.hoursTable.AutoClipboard = true;
            this.hoursTable.ColumnInfo = "3,1,0,0,0,90,Columns:";
            this.hoursTable.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.hoursTable.EnableContextMenu = true;
            this.hoursTable.Enabled = false;
            this.hoursTable.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.hoursTable.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.hoursTable.Location = new System.Drawing.Point(8, 8);
            this.hoursTable.Name = "hoursTable";
            this.hoursTable.Rows.Count = 5;
            this.hoursTable.Rows.DefaultSize = 20;
            this.hoursTable.Size = new System.Drawing.Size(287, 122);
            this.hoursTable.StyleInfo = resources.GetString("hoursTable.StyleInfo");
            this.hoursTable.TabIndex = 0;
            this.hoursTable.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.hoursTable_OwnerDrawCell);
            this.hoursTable.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.hoursTable_AfterEdit);
            // 
            // panelPM
            // 
            this.panelPM.Controls.Add(this.labelPMCaption);
            this.panelPM.Controls.Add(this.pmTable);
            this.panelPM.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelPM.Location = new System.Drawing.Point(0, 136);
            this.panelPM.Name = "panelPM";
            this.panelPM.Size = new System.Drawing.Size(480, 168);
            this.panelPM.TabIndex = 7;
            // 
            // labelPMCaption
            // 
            this.labelPMCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
            this.labelPMCaption.Location = new System.Drawing.Point(5, 3);
            this.labelPMCaption.Name = "labelPMCaption";
            this.labelPMCaption.Size = new System.Drawing.Size(384, 16);
            this.labelPMCaption.TabIndex = 1;
            this.labelPMCaption.Text = "PM schedule";
            // 
            // pmTable
            // 
            this.pmTable.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.pmTable.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.pmTable.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.pmTable.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.pmTable.AutoAdjustSize = false;
            this.pmTable.AutoClipboard = true;
            this.pmTable.ColumnInfo = resources.GetString("pmTable.ColumnInfo");
            this.pmTable.EnableContextMenu = true;
            this.pmTable.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.pmTable.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.pmTable.Location = new System.Drawing.Point(8, 22);
            this.pmTable.Name = "pmTable";
            this.pmTable.Rows.Count = 5;
            this.pmTable.Rows.DefaultSize = 20;
            this.pmTable.Size = new System.Drawing.Size(456, 143);
            this.pmTable.StyleInfo = resources.GetString("pmTable.StyleInfo");
            this.pmTable.TabIndex = 0;
            this.pmTable.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.pmTable_BeforeEdit);
            this.pmTable.KeyUp += new System.Windows.Forms.KeyEventHandler(this.pmTable_KeyUp);
            this.pmTable.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.pmTable_AfterEdit);
            // 
            // OK
            // 
            this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.OK.BackColor = System.Drawing.Color.Transparent;
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Location = new System.Drawing.Point(120, 424);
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
            this.Cancel.Location = new System.Drawing.Point(232, 424);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(88, 24);
            this.Cancel.TabIndex = 1;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = false;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // labelCaption
            // 
            this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.labelCaption.Location = new System.Drawing.Point(16, 16);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(184, 16);
            this.labelCaption.TabIndex = 8;
            this.labelCaption.Text = "Preventive Maintenance";
            // 
            // panelControls
            // 
            this.panelControls.BorderColor = System.Drawing.Color.Gray;
            this.panelControls.CaptionColorOne = System.Drawing.Color.White;
            this.panelControls.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.panelControls.CaptionTextColor = System.Drawing.Color.Black;
            this.panelControls.Controls.Add(this.labelCaption);
            this.panelControls.Controls.Add(this.checkBoxEnableHours);
            this.panelControls.Controls.Add(this.checkBoxEnablePM);
            this.panelControls.Controls.Add(this.panelMiddle);
            this.panelControls.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelControls.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelControls.Location = new System.Drawing.Point(8, 8);
            this.panelControls.Name = "panelControls";
            this.panelControls.ShowCaption = false;
            this.panelControls.Size = new System.Drawing.Size(496, 408);
            this.panelControls.TabIndex = 9;
            // 
            // PMScheduleForm
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(514, 456);
            this.Controls.Add(this.panelControls);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PMScheduleForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PM Scheduling for ";
            this.panelMiddle.ResumeLayout(false);
            this.panelHours.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.hoursTable)).EndInit();
            this.panelPM.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pmTable)).EndInit();
            this.panelControls.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion    
	}
}
