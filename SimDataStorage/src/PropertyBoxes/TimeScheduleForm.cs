/*
 * Provides a dialog that edits a TimeSchedule: its enabled flag, ChansToCancelTurn value, method
 * choice, list of periods, each period's allowed day-and-time entries and the method 2 interval
 * data. LoadData fills the controls from the schedule, and the periods grid keeps each period
 * object in its row's UserData; selecting a row makes that period CurrentPeriod, whose times and,
 * when data is per period, interval data fill the two lower grids. These grids are a working copy
 * that is written back into a period when another period is selected, when the per-period box
 * toggles and, if the dirty flag is set, when OK is clicked. Period count, period cell edits and
 * the per-period flag reach the schedule at once. Each row add or remove measures the change in
 * the grid's last row bottom and shifts or grows the panel, group boxes and form by that amount.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using C1.Win.C1FlexGrid;
using NETFlexGrid;
using C1.Win.C1FlexGrid.Util;
using SimCore;
using ExtendedPanel;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Summary description for TimeScheduleForm.
	/// </summary>
	public class TimeScheduleForm : Form
	{
		private GroupBox groupBoxMethod2;
		private CheckBox checkBoxUseMethod1;
		private Button buttonAddMethod2;
		private Button buttonDeleteMethod2;
		public NETFlexGrid.NETFlexGrid netFlexGridMethod2Data;
		private Label labelCaption;
		private CheckBox checkBoxDataPerPeriod;
		private ExtendedPanel.ExtendedPanel panelCommon;
		private CheckBox checkBoxEnable;
		public NETFlexGrid.NETFlexGrid netFlexGridTimes;
		private Button buttonAdd;
		private Button buttonDelete;
		private Button buttonOK;
		private Button buttonCancel;
		/// <summary>
		/// While false, the cell-change handlers of the periods and interval grids ignore edits;
		/// textBoxPeriods_ValueChanged does not read it and relies on NumberOfPeriods instead.
		/// </summary>
		private bool EnableEvents=true;
		/// <summary>
		/// The schedule passed to the constructor; every save writes into this object itself.
		/// </summary>
		private SyvoLia.Baseclasses.TimeSchedule Schedule;
		/// <summary>
		/// The period whose times fill netFlexGridTimes and into which the grids are saved on the
		/// next switch; null until netFlexGridPeriods_AfterRowColChange first runs with a data row
		/// selected.
		/// </summary>
		private TimeSchedulePeriod CurrentPeriod=null;
		private Label labelCancelChans;
		private C1.Win.C1Input.C1NumericEdit textBoxChansToBeCancelled;
		private C1.Win.C1Input.C1NumericEdit textBoxPeriods;
		private Label labelNumberOfPeriods;
		private Label labelPeriods;
		public NETFlexGrid.NETFlexGrid netFlexGridPeriods;
		private GroupBox groupBoxTimesForPeriod;
		private Button buttonClear;
		/// <summary>
		/// The period count last applied to Schedule; textBoxPeriods_ValueChanged compares the new
		/// box value with it to know how many periods to add or remove.
		/// </summary>
		private int NumberOfPeriods=0;
		/// <summary>
		/// Set by any edit and cleared at the end of LoadData; buttonOK_Click calls SaveData only
		/// when it is true.
		/// </summary>
		private bool dirty=false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds the controls, then fills them from schedule and keeps a reference to it, so saves
		/// go into the caller's object.
		/// </summary>
		public TimeScheduleForm(SyvoLia.Baseclasses.TimeSchedule schedule)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must run before LoadData so the Day column has its combo list.
			Init();
			// LoadData reads the Schedule field as well as the argument, so it must be assigned
			// first.
			Schedule=schedule;
			LoadData(schedule);
		}

		#region Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{

			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Applies the shared colors and dialog icon from DataStorage and gives the Day column of
		/// the times grid its list of weekday names.
		/// </summary>
		private void Init()
		{
			BackColor=DataStorage.Instance.BackgroundColor;
			panelCommon.BackColor=DataStorage.Instance.FrameBackgroundColor;
			string days="";
			// Builds the combo list as the DayOfWeek names joined by "|", Sunday first; the
			// trailing "|" is cut off below.
			for(int i=0;i<7;i++)
			{
				days+=(DayOfWeek)i+"|";
			}
			days=days.Substring(0,days.Length-1);
			// SaveTimes parses these same names back with Enum.Parse, so Day cells must keep
			// exactly this spelling.
			netFlexGridTimes.Cols["Day"].ComboList=days;

			if(DataStorage.DialogIcon!=null)
				this.Icon=DataStorage.DialogIcon;
		}

		#region Methods for loading and saving
		/// <summary>
		/// LoadData
		/// </summary>
		/// <param name="schedule"></param>
		private void LoadData(SyvoLia.Baseclasses.TimeSchedule schedule)
		{
			// Controls are filled in a fixed order, and setting them raises their change events,
			// which is why dirty is reset at the very end.
			checkBoxEnable.Checked=schedule.Enabled;
			// Set before a default period is made, since the new period takes its method from this
			// box.
			if(Schedule.Method==1)
				checkBoxUseMethod1.Checked=true;

			textBoxChansToBeCancelled.Value=schedule.ChansToCancelTurn;
			System.Collections.Generic.List<TimeSchedulePeriod> p=new System.Collections.Generic.List<TimeSchedulePeriod>(schedule.GetAllPeriods());
			// A schedule with no periods gets one at once, so CurrentPeriod and Schedule[0] have
			// something to point at. It is added to the passed schedule before OK or Cancel.
			if(p.Count==0)
			{
				TimeSchedulePeriod period=new TimeSchedulePeriod(checkBoxUseMethod1.Checked);
				schedule.Add(period);
				p=new System.Collections.Generic.List<TimeSchedulePeriod>(schedule.GetAllPeriods());
			}
			PrintPeriods(p);
			EnableEvents=false;
			// NumberOfPeriods is assigned before Value, so textBoxPeriods_ValueChanged sees no
			// difference and neither adds nor removes periods.
			textBoxPeriods.Value=NumberOfPeriods=p.Count;
			EnableEvents=true;
			// Called by hand so that CurrentPeriod is set from the selected row; while
			// CurrentPeriod is null the handler saves nothing.
			netFlexGridPeriods_AfterRowColChange(netFlexGridPeriods,null);
			PrintMethod2Values(CurrentPeriod);
			// If this turns the box on, checkBoxDataPerPeriod_CheckedChanged runs before dirty is
			// reset, saving the shown interval grid into Schedule[0] and then reprinting
			// CurrentPeriod.
			checkBoxDataPerPeriod.Checked=Schedule.UseDataPerPeriod;
			dirty=false;
		}

		/// <summary>
		/// SaveData
		/// </summary>
		private void SaveData()
		{
			// Times are saved first, and SaveTimes needs CurrentPeriod to be set.
			SaveTimes();
			Schedule.Enabled=checkBoxEnable.Checked;
			// The input only accepts 0 to 1, which "P1" shows as a percentage.
			Schedule.ChansToCancelTurn=Convert.ToDouble(textBoxChansToBeCancelled.Value);
			// Checked means method 1 and unchecked means 2, so a stored method other than 1 is
			// saved back as 2.
			if(checkBoxUseMethod1.Checked)
				Schedule.Method=1;
			else
				Schedule.Method=2;
			Schedule.UseDataPerPeriod=checkBoxDataPerPeriod.Checked;
			// Per-period interval data belongs to the current period; shared data is always kept
			// in Schedule[0].
			if(Schedule.UseDataPerPeriod)
			SaveMethod2Data(CurrentPeriod);
			else
				SaveMethod2Data(Schedule[0]);
		}

		/// <summary>
		/// Fills one times-grid row from a struct; used both when refilling from a period and when
		/// Add makes a new row.
		/// </summary>
		private void PrintTime(AllowedTimeStruct time, Row row)
		{
			row[0]=row.SafeIndex;
			row["Day"]=time.Day;
			row["TimeInDay"]=time.TimeInDay;
		}


		/// <summary>
		/// Writes one row per period, storing the period object in the row's UserData so selection
		/// and cell edits reach that same object, then shifts everything below the grid by the
		/// change in height.
		/// </summary>
		private void PrintPeriods(System.Collections.Generic.IList<TimeSchedulePeriod> periods)
		{
			// Height is measured before the rows change. The change in the last row's bottom is
			// then used to move and grow the controls below, the panel and the form; going from 1
			// to 3 rows of 17 gives a delta of 34.
			int height=netFlexGridPeriods.Rows[netFlexGridPeriods.Rows.Count-1].Bottom;
			int index=0;
			for(int i=0;i<periods.Count;i++)
			{
				// Row 0 is the header, so period i sits in row i+1.
				if(netFlexGridPeriods.Rows.Count<=i+1)
					netFlexGridPeriods.Rows.Add();
				netFlexGridPeriods.Rows[i+1].UserData=periods[i];
				netFlexGridPeriods[i+1,"AlwaysRun"]=periods[i].AlwaysRun;
				netFlexGridPeriods[i+1,"StartDate"]=periods[i].StartDate;
				netFlexGridPeriods[i+1,"EndDate"]=periods[i].EndDate;
				index=i+1;
			}
			// Drops leftover rows when there are fewer periods than before.
			netFlexGridPeriods.Rows.Count=index+1;
			int delta=netFlexGridPeriods.Rows[netFlexGridPeriods.Rows.Count-1].Bottom-height;
			// The 10 leaves a margin below the last row.
			netFlexGridPeriods.SetMaximumSize(new System.Drawing.Size(netFlexGridPeriods.Width,height+delta+10));
			panelCommon.Height+=delta;
			// Both group boxes and both check boxes sit below the periods grid, so each moves down
			// by delta.
			groupBoxTimesForPeriod.Location=new Point(groupBoxTimesForPeriod.Left,groupBoxTimesForPeriod.Top+delta);
			groupBoxMethod2.Location=new Point(groupBoxMethod2.Left,groupBoxMethod2.Top+delta);
			checkBoxDataPerPeriod.Location=new Point(checkBoxDataPerPeriod.Left,checkBoxDataPerPeriod.Top+delta);
			checkBoxUseMethod1.Location=new Point(checkBoxUseMethod1.Left,checkBoxUseMethod1.Top+delta);
			netFlexGridPeriods.OnRowColChanged();
			// OK and Cancel are anchored to the bottom, so they follow the form as it grows or
			// shrinks.
			this.Height+=delta;
		}

		/// <summary>
		/// PrintTimes
		/// </summary>
		/// <param name="period"></param>
		private void PrintTimes(TimeSchedulePeriod period)
		{
			// Refills the times grid from period.GetAllTimes and resizes as PrintPeriods does;
			// only groupBoxMethod2 lies below this grid, so it alone is moved while the enclosing
			// groupBoxTimesForPeriod grows.
			Row row=null;
			int height=netFlexGridTimes.Rows[netFlexGridTimes.Rows.Count-1].Bottom;
			System.Collections.Generic.List<AllowedTimeStruct> times=new System.Collections.Generic.List<AllowedTimeStruct>(period.GetAllTimes());

			// One header plus one row per time: three times give four rows, and surplus rows left
			// from the previous period are dropped.
			if(netFlexGridTimes.Rows.Count!=times.Count+1)
				netFlexGridTimes.Rows.Count=times.Count+1;
			for(int i=0;i<times.Count;i++)
			{
				row=netFlexGridTimes.Rows[i+1];
				PrintTime(times[i],row);
			}
			int delta=netFlexGridTimes.Rows[netFlexGridTimes.Rows.Count-1].Bottom-height;
			netFlexGridTimes.SetMaximumSize(new System.Drawing.Size(netFlexGridTimes.Width,height+delta+10));
			panelCommon.Height+=delta;
			groupBoxMethod2.Location=new Point(groupBoxMethod2.Left,groupBoxMethod2.Top+delta);
			netFlexGridTimes.OnRowColChanged();
			groupBoxTimesForPeriod.Height+=delta;
			this.Height+=delta;
		}
		/// <summary>
		/// Refills the interval grid from period.Method2IntervalData, one row per array; period and
		/// that array must be non-null for the List copy. groupBoxMethod2 is lowest in the panel,
		/// so only sizes change, nothing moves.
		/// </summary>
		private void PrintMethod2Values(TimeSchedulePeriod period)
		{
			Row row=null;
			int height=netFlexGridMethod2Data.Rows[netFlexGridMethod2Data.Rows.Count-1].Bottom;
			System.Collections.Generic.List<double[]> values =new System.Collections.Generic.List<double[]>(period.Method2IntervalData);

			if(netFlexGridMethod2Data.Rows.Count!=values.Count+1)
				netFlexGridMethod2Data.Rows.Count=values.Count+1;
			for(int i=0;i<values.Count;i++)
			{
				row=netFlexGridMethod2Data.Rows[i+1];
				PrintMethod2(values[i],row);
			}
			int delta=netFlexGridMethod2Data.Rows[netFlexGridMethod2Data.Rows.Count-1].Bottom-height;
			netFlexGridMethod2Data.SetMaximumSize(new System.Drawing.Size(netFlexGridMethod2Data.Width,height+delta+10));
			panelCommon.Height+=delta;
			netFlexGridMethod2Data.OnRowColChanged();
			groupBoxMethod2.Height+=delta;
			this.Height+=delta;
		}

		private void SaveTimes()
		{
			// The period's times are replaced by the grid rows. Each Day cell must hold a
			// DayOfWeek name, or Enum.Parse throws.
			CurrentPeriod.Clear();
			string day="";
			double timeInDay=0;
			// Row 0 is the header; with only the header row the period ends up with no times.
			for(int i=1;i<netFlexGridTimes.Rows.Count;i++)
			{
				day=Convert.ToString(netFlexGridTimes[i,"Day"]);
				timeInDay=Convert.ToDouble(netFlexGridTimes[i,"TimeInDay"]);
				CurrentPeriod.Add((DayOfWeek)Enum.Parse(typeof(DayOfWeek),day),timeInDay);
			}
		}

		/// <summary>
		/// SaveMethod2Data
		/// </summary>
		/// <param name="period"></param>
		private void SaveMethod2Data(TimeSchedulePeriod period)
		{
			// One array per data row; with only the header, count is 0 and an empty array is
			// stored.
			int count=netFlexGridMethod2Data.Rows.Count-1;
			System.Collections.Generic.List<double[]> values=new System.Collections.Generic.List<double[]>(count);
			for(int i=0;i<count;i++)
			{
				values.Add(new double[4]);
				// The grid shows hours but the period stores seconds, so each cell is multiplied
				// by 3600; 1.5 in a cell is stored as 5400. Row 0 is the header and column 0 the
				// row number, so data starts at row 1, column 1.
				values[i][0]=Convert.ToDouble(netFlexGridMethod2Data[i+1,1])*3600;
				values[i][1]=Convert.ToDouble(netFlexGridMethod2Data[i+1,2])*3600;
				values[i][2]=Convert.ToDouble(netFlexGridMethod2Data[i+1,3])*3600;
				values[i][3]=Convert.ToDouble(netFlexGridMethod2Data[i+1,4])*3600;
			}
			// With a null period the values read above are dropped.
			if(period!=null)
				period.Method2IntervalData=values.ToArray();
		}

		/// <summary>
		/// Shows one stored array in hours, the inverse of SaveMethod2Data. That method reads
		/// columns 1 to 4 by index, so the Min, Average and Max columns must be columns 2, 3 and 4.
		/// </summary>
		private void PrintMethod2(double[] values, Row row)
		{
			// A null array, as buttonAddMethod2_Click passes, shows 1 hour in each column.
			if(values==null)
				values=new double[]{1*3600,1*3600,1*3600,1*3600};
			row[0]=row.SafeIndex;
			row[1]=values[0]/3600;
			row["Min"]=values[1]/3600;
			row["Average"]=values[2]/3600;
			row["Max"]=values[3]/3600;
		}
		#endregion
		#region Methods for event handling
		/// <summary>
		/// Shared handler for checkBoxEnable, checkBoxUseMethod1 and textBoxChansToBeCancelled, and
		/// also called by the interval grid and per-period box handlers.
		/// </summary>
		private void ControlValueChanged (object sender, System.EventArgs e)
		{
			dirty=true;
		}
		#endregion
		#endregion

		#region Methods for event handling
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			// A new time defaults to today's weekday at 12.
			AllowedTimeStruct time=new AllowedTimeStruct(DateTime.Now.DayOfWeek,12);
			int height=netFlexGridTimes.Rows[netFlexGridTimes.Rows.Count-1].Bottom;
			// The row exists only in the grid until SaveTimes copies the grid into CurrentPeriod;
			// the layout then grows the same way PrintTimes does.
			Row row=netFlexGridTimes.Rows.Add();
			PrintTime(time,row);
			int delta=netFlexGridTimes.Rows[netFlexGridTimes.Rows.Count-1].Bottom-height;
			netFlexGridTimes.SetMaximumSize(new System.Drawing.Size(netFlexGridTimes.Width,height+delta+10));
			panelCommon.Height+=delta;
			groupBoxTimesForPeriod.Height+=delta;
			groupBoxMethod2.Top+=delta;
			netFlexGridTimes.OnRowColChanged();
			this.Height+=delta;
			dirty=true;
		}
		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			// The row is removed from the grid only; the period changes when SaveTimes next runs.
			// Delete is enabled only while a data row is selected, so the header is never removed.
			DialogResult result;
			result=MessageBox.Show("Do you want to delete the selected row?","Delete row",MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2);
			if(result==DialogResult.Yes)
			{
				int height=netFlexGridTimes.Rows[netFlexGridTimes.Rows.Count-1].Bottom;
				// Delta comes out negative here, so everything shrinks by one row.
				netFlexGridTimes.Rows.Remove(netFlexGridTimes.Row);
				int delta=netFlexGridTimes.Rows[netFlexGridTimes.Rows.Count-1].Bottom-height;
				panelCommon.Height+=delta;
				netFlexGridTimes.OnRowColChanged();
				groupBoxTimesForPeriod.Height+=delta;
				groupBoxMethod2.Location=new Point(groupBoxMethod2.Left,groupBoxMethod2.Top+delta);
				this.Height+=delta;
				dirty=true;
			}
		}

		private void netFlexGridTimes_CellChanged(object sender, RowColEventArgs e)
		{
			// Changes to the fixed header row or column do not count as edits.
			if(e.Col>=netFlexGridTimes.Cols.Fixed && e.Row>=netFlexGridTimes.Rows.Fixed)
			{
				dirty=true;
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The button's DialogResult closes the dialog either way; nothing is written unless
			// something changed.
			if(dirty)
				SaveData();
		}

		private void netFlexGridTimes_AfterRowColChange(object sender, RangeEventArgs e)
		{
			// Delete is only enabled while a data cell is selected.
			if(netFlexGridTimes.Row>=netFlexGridTimes.Rows.Fixed && netFlexGridTimes.Col>=netFlexGridTimes.Cols.Fixed)
			{
				buttonDelete.Enabled=true;
			}
			else
			{
				buttonDelete.Enabled=false;
			}
		}

		/// <summary>
		/// Adds or removes periods in Schedule as soon as the count box changes; going from 2 to 4
		/// adds two new periods, each taking its method from checkBoxUseMethod1, and PrintPeriods
		/// then redraws and resizes the grid.
		/// </summary>
		private void textBoxPeriods_ValueChanged(object sender, System.EventArgs e)
		{
			// Any exception here is swallowed, and NumberOfPeriods is then not updated.
			try
			{
				int newValue=Convert.ToInt32(textBoxPeriods.Value);
				TimeSchedulePeriod period=null;
				if(newValue!=NumberOfPeriods)
				{
					
					if(NumberOfPeriods<newValue)
					{
						for(int i=NumberOfPeriods;i<newValue;i++)
						{
							period=new TimeSchedulePeriod(checkBoxUseMethod1.Checked);
							Schedule.Add(period);

						}
						PrintPeriods(Schedule.GetAllPeriods());
					}
					else if(NumberOfPeriods>newValue)
					{
						for(int i=newValue;i<NumberOfPeriods;i++)
						{
							// Removing at the same index drops the tail one by one; going from 5
							// to 3 periods removes index 3 twice.
							Schedule.RemoveAt(newValue);
						}
						PrintPeriods(Schedule.GetAllPeriods());
					}
					NumberOfPeriods=newValue;
				}
			}
			catch
			{}
		}

		private void buttonClear_Click(object sender, System.EventArgs e)
		{
			DialogResult result;
			result=MessageBox.Show("Do you want to clear all times during the current period?","Clear times",MessageBoxButtons.YesNo,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button2);
			if(result==DialogResult.Yes)
			{
				dirty=true;
			}
		}

		/// <summary>
		/// Moves CurrentPeriod to the period in the selected row; another cell in the same row, or
		/// the header, changes nothing.
		/// </summary>
		private void netFlexGridPeriods_AfterRowColChange(object sender, RangeEventArgs e)
		{
			if(netFlexGridPeriods.Row>=netFlexGridPeriods.Rows.Fixed)
			{
				// UserData holds the period that PrintPeriods put in the row.
				TimeSchedulePeriod period=(TimeSchedulePeriod)netFlexGridPeriods.Rows[netFlexGridPeriods.Row].UserData;
				if(period!=CurrentPeriod)
				{
					if(CurrentPeriod!=null)
					{
						// The grids still hold the period being left, so they are saved into it
						// before CurrentPeriod moves.
						SaveTimes();
						// Per-period data is saved into the period being left and reloaded from
						// the new one; shared data is saved into Schedule[0] and stays on screen.
						if(checkBoxDataPerPeriod.Checked)
						{
							SaveMethod2Data(CurrentPeriod);
							PrintMethod2Values(period);
						}
						else
							SaveMethod2Data(Schedule[0]);
					}
					else
						PrintMethod2Values(period);
					// CurrentPeriod moves only after the saves above, so they reach the period
					// being left.
					PrintTimes(period);
					CurrentPeriod=period;
				}
			}
		}

		/// <summary>
		/// Writes an edited period cell straight into the period object kept in the row's UserData,
		/// so these edits take effect before OK.
		/// </summary>
		private void netFlexGridPeriods_CellChanged(object sender, RowColEventArgs e)
		{
			// Row 0 is the header. Columns 0, 1 and 2 map to AlwaysRun, StartDate and EndDate.
			if(EnableEvents && e.Row>0)
			{
				TimeSchedulePeriod period=(TimeSchedulePeriod)netFlexGridPeriods.Rows[e.Row].UserData;
				switch(e.Col)
				{
					case 0:
						period.AlwaysRun=Convert.ToBoolean(netFlexGridPeriods[e.Row,e.Col]);
						break;
					case 1:
						period.StartDate=Convert.ToDateTime(netFlexGridPeriods[e.Row,e.Col]);
						break;
					case 2:
						period.EndDate=Convert.ToDateTime(netFlexGridPeriods[e.Row,e.Col]);
						break;
					default:
						break;
				}
				// Set for any data-row edit, including columns past 2 that change no field.
				dirty=true;
			}
		}

		/// <summary>
		/// Wired to CellChanged of netFlexGridMethod2Data; the header row and row-number column are
		/// ignored, and the values themselves are read only by SaveMethod2Data.
		/// </summary>
		private void netFlexGridWaitTimes_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if(EnableEvents && e.Row>0 && e.Col>0)
			{
				ControlValueChanged(sender,null);
			}
		}
		#endregion

		/// <summary>
		/// Appends a row showing 1 hour in each column; the period gets it only when
		/// SaveMethod2Data runs. groupBoxMethod2 is lowest in the panel, so nothing is moved.
		/// </summary>
		private void buttonAddMethod2_Click(object sender, System.EventArgs e)
		{
			int height=netFlexGridMethod2Data.Rows[netFlexGridMethod2Data.Rows.Count-1].Bottom;
			Row row=netFlexGridMethod2Data.Rows.Add();
			PrintMethod2(null,row);
			int delta=netFlexGridMethod2Data.Rows[netFlexGridMethod2Data.Rows.Count-1].Bottom-height;
			netFlexGridMethod2Data.SetMaximumSize(new System.Drawing.Size(netFlexGridMethod2Data.Width,height+delta+10));
			panelCommon.Height+=delta;
			groupBoxMethod2.Height+=delta;
			netFlexGridMethod2Data.OnRowColChanged();
			this.Height+=delta;
			dirty=true;
		}

		/// <summary>
		/// After confirmation, removes the selected interval row from the grid only and shrinks the
		/// layout by the negative delta.
		/// </summary>
		private void buttonDeleteMethod2_Click(object sender, System.EventArgs e)
		{
			DialogResult result;
			result=MessageBox.Show("Do you want to delete the selected row?","Delete row",MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2);
			if(result==DialogResult.Yes)
			{
				int height=netFlexGridMethod2Data.Rows[netFlexGridMethod2Data.Rows.Count-1].Bottom;
				netFlexGridMethod2Data.Rows.Remove(netFlexGridMethod2Data.Row);
				int delta=netFlexGridMethod2Data.Rows[netFlexGridMethod2Data.Rows.Count-1].Bottom-height;
				panelCommon.Height+=delta;
				netFlexGridMethod2Data.OnRowColChanged();
				groupBoxMethod2.Height+=delta;
				this.Height+=delta;
				dirty=true;
			}
		}

		/// <summary>
		/// Delete for intervals is enabled only while a data cell is selected, the same rule as the
		/// times grid.
		/// </summary>
		private void netFlexGridMethod2Data_AfterRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			if(netFlexGridMethod2Data.Row>=netFlexGridMethod2Data.Rows.Fixed && netFlexGridMethod2Data.Col>=netFlexGridMethod2Data.Cols.Fixed)
			{
				buttonDeleteMethod2.Enabled=true;
			}
			else
			{
				buttonDeleteMethod2.Enabled=false;
			}
		}

		private void checkBoxDataPerPeriod_CheckedChanged(object sender, System.EventArgs e)
		{
			// Save before print, since printing overwrites the grid. Turning per-period on stores
			// the shown shared data in Schedule[0]; turning it off stores it in the current
			// period.
			if(checkBoxDataPerPeriod.Checked)
			{
				SaveMethod2Data(Schedule[0]);
				PrintMethod2Values(CurrentPeriod);
			}
			else
			{
				SaveMethod2Data(CurrentPeriod);
				PrintMethod2Values(Schedule[0]);
			}
			// This is written to the schedule right away, not only on OK.
			Schedule.UseDataPerPeriod=checkBoxDataPerPeriod.Checked;
			ControlValueChanged(sender,e);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeScheduleForm));
			this.checkBoxEnable = new System.Windows.Forms.CheckBox();
			this.netFlexGridTimes = new NETFlexGrid.NETFlexGrid();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelCommon = new ExtendedPanel.ExtendedPanel();
			this.checkBoxUseMethod1 = new System.Windows.Forms.CheckBox();
			this.groupBoxMethod2 = new System.Windows.Forms.GroupBox();
			this.buttonAddMethod2 = new System.Windows.Forms.Button();
			this.buttonDeleteMethod2 = new System.Windows.Forms.Button();
			this.netFlexGridMethod2Data = new NETFlexGrid.NETFlexGrid();
			this.labelCaption = new System.Windows.Forms.Label();
			this.groupBoxTimesForPeriod = new System.Windows.Forms.GroupBox();
			this.buttonClear = new System.Windows.Forms.Button();
			this.netFlexGridPeriods = new NETFlexGrid.NETFlexGrid();
			this.labelPeriods = new System.Windows.Forms.Label();
			this.textBoxPeriods = new C1.Win.C1Input.C1NumericEdit();
			this.labelNumberOfPeriods = new System.Windows.Forms.Label();
			this.textBoxChansToBeCancelled = new C1.Win.C1Input.C1NumericEdit();
			this.labelCancelChans = new System.Windows.Forms.Label();
			this.checkBoxDataPerPeriod = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridTimes)).BeginInit();
			this.panelCommon.SuspendLayout();
			this.groupBoxMethod2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridMethod2Data)).BeginInit();
			this.groupBoxTimesForPeriod.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriods)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxPeriods)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxChansToBeCancelled)).BeginInit();
			this.SuspendLayout();
			// 
			// checkBoxEnable
			// 
			this.checkBoxEnable.Location = new System.Drawing.Point(8, 8);
			this.checkBoxEnable.Name = "checkBoxEnable";
			this.checkBoxEnable.Size = new System.Drawing.Size(152, 16);
			this.checkBoxEnable.TabIndex = 0;
			this.checkBoxEnable.Text = "Enable time schedule";
			this.checkBoxEnable.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// netFlexGridTimes
			// 
			this.netFlexGridTimes.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridTimes.AutoAdjustSize = false;
			this.netFlexGridTimes.ColumnInfo = resources.GetString("netFlexGridTimes.ColumnInfo");
			this.netFlexGridTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridTimes.Location = new System.Drawing.Point(8, 40);
			this.netFlexGridTimes.Name = "netFlexGridTimes";
			this.netFlexGridTimes.Rows.Count = 1;
			this.netFlexGridTimes.Rows.DefaultSize = 17;
			this.netFlexGridTimes.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.netFlexGridTimes.Size = new System.Drawing.Size(256, 21);
			this.netFlexGridTimes.StyleInfo = resources.GetString("netFlexGridTimes.StyleInfo");
			this.netFlexGridTimes.TabIndex = 3;
			this.netFlexGridTimes.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.netFlexGridTimes_AfterRowColChange);
			this.netFlexGridTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridTimes_CellChanged);
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(144, 16);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(56, 23);
			this.buttonAdd.TabIndex = 1;
			this.buttonAdd.Text = "Add";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Enabled = false;
			this.buttonDelete.Location = new System.Drawing.Point(208, 16);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(56, 23);
			this.buttonDelete.TabIndex = 2;
			this.buttonDelete.Text = "Delete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(72, 352);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(160, 352);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "Cancel";
			// 
			// panelCommon
			// 
			this.panelCommon.BorderColor = System.Drawing.Color.Gray;
			this.panelCommon.CaptionColorOne = System.Drawing.Color.White;
			this.panelCommon.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.panelCommon.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelCommon.CaptionTextColor = System.Drawing.Color.Black;
			this.panelCommon.Controls.Add(this.checkBoxUseMethod1);
			this.panelCommon.Controls.Add(this.groupBoxMethod2);
			this.panelCommon.Controls.Add(this.groupBoxTimesForPeriod);
			this.panelCommon.Controls.Add(this.netFlexGridPeriods);
			this.panelCommon.Controls.Add(this.labelPeriods);
			this.panelCommon.Controls.Add(this.textBoxPeriods);
			this.panelCommon.Controls.Add(this.labelNumberOfPeriods);
			this.panelCommon.Controls.Add(this.textBoxChansToBeCancelled);
			this.panelCommon.Controls.Add(this.checkBoxEnable);
			this.panelCommon.Controls.Add(this.labelCancelChans);
			this.panelCommon.Controls.Add(this.checkBoxDataPerPeriod);
			this.panelCommon.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelCommon.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelCommon.Location = new System.Drawing.Point(8, 8);
			this.panelCommon.Name = "panelCommon";
			this.panelCommon.ShowCaption = false;
			this.panelCommon.Size = new System.Drawing.Size(296, 336);
			this.panelCommon.TabIndex = 22;
			// 
			// checkBoxUseMethod1
			// 
			this.checkBoxUseMethod1.Location = new System.Drawing.Point(16, 152);
			this.checkBoxUseMethod1.Name = "checkBoxUseMethod1";
			this.checkBoxUseMethod1.Size = new System.Drawing.Size(152, 16);
			this.checkBoxUseMethod1.TabIndex = 5;
			this.checkBoxUseMethod1.Text = "Use method 1";
			this.checkBoxUseMethod1.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// groupBoxMethod2
			// 
			this.groupBoxMethod2.Controls.Add(this.buttonAddMethod2);
			this.groupBoxMethod2.Controls.Add(this.buttonDeleteMethod2);
			this.groupBoxMethod2.Controls.Add(this.netFlexGridMethod2Data);
			this.groupBoxMethod2.Controls.Add(this.labelCaption);
			this.groupBoxMethod2.Location = new System.Drawing.Point(16, 256);
			this.groupBoxMethod2.Name = "groupBoxMethod2";
			this.groupBoxMethod2.Size = new System.Drawing.Size(272, 72);
			this.groupBoxMethod2.TabIndex = 12;
			this.groupBoxMethod2.TabStop = false;
			this.groupBoxMethod2.Text = "Method 2:Time intervals";
			// 
			// buttonAddMethod2
			// 
			this.buttonAddMethod2.Location = new System.Drawing.Point(144, 24);
			this.buttonAddMethod2.Name = "buttonAddMethod2";
			this.buttonAddMethod2.Size = new System.Drawing.Size(56, 23);
			this.buttonAddMethod2.TabIndex = 0;
			this.buttonAddMethod2.Text = "Add";
			this.buttonAddMethod2.Click += new System.EventHandler(this.buttonAddMethod2_Click);
			// 
			// buttonDeleteMethod2
			// 
			this.buttonDeleteMethod2.Enabled = false;
			this.buttonDeleteMethod2.Location = new System.Drawing.Point(208, 24);
			this.buttonDeleteMethod2.Name = "buttonDeleteMethod2";
			this.buttonDeleteMethod2.Size = new System.Drawing.Size(56, 23);
			this.buttonDeleteMethod2.TabIndex = 1;
			this.buttonDeleteMethod2.Text = "Delete";
			this.buttonDeleteMethod2.Click += new System.EventHandler(this.buttonDeleteMethod2_Click);
			// 
			// netFlexGridMethod2Data
			// 
			this.netFlexGridMethod2Data.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridMethod2Data.AutoAdjustSize = false;
			this.netFlexGridMethod2Data.ColumnInfo = resources.GetString("netFlexGridMethod2Data.ColumnInfo");
			this.netFlexGridMethod2Data.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridMethod2Data.Location = new System.Drawing.Point(8, 48);
			this.netFlexGridMethod2Data.Name = "netFlexGridMethod2Data";
			this.netFlexGridMethod2Data.Rows.Count = 1;
			this.netFlexGridMethod2Data.Rows.DefaultSize = 17;
			this.netFlexGridMethod2Data.Size = new System.Drawing.Size(254, 21);
			this.netFlexGridMethod2Data.StyleInfo = resources.GetString("netFlexGridMethod2Data.StyleInfo");
			this.netFlexGridMethod2Data.TabIndex = 2;
			this.netFlexGridMethod2Data.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.netFlexGridMethod2Data_AfterRowColChange);
			this.netFlexGridMethod2Data.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridWaitTimes_CellChanged);
			// 
			// labelCaption
			// 
			this.labelCaption.Location = new System.Drawing.Point(8, 24);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Size = new System.Drawing.Size(144, 16);
			this.labelCaption.TabIndex = 9;
			this.labelCaption.Text = "Interval times";
			// 
			// groupBoxTimesForPeriod
			// 
			this.groupBoxTimesForPeriod.Controls.Add(this.buttonClear);
			this.groupBoxTimesForPeriod.Controls.Add(this.netFlexGridTimes);
			this.groupBoxTimesForPeriod.Controls.Add(this.buttonAdd);
			this.groupBoxTimesForPeriod.Controls.Add(this.buttonDelete);
			this.groupBoxTimesForPeriod.Location = new System.Drawing.Point(16, 184);
			this.groupBoxTimesForPeriod.Name = "groupBoxTimesForPeriod";
			this.groupBoxTimesForPeriod.Size = new System.Drawing.Size(272, 64);
			this.groupBoxTimesForPeriod.TabIndex = 11;
			this.groupBoxTimesForPeriod.TabStop = false;
			this.groupBoxTimesForPeriod.Text = "Method 1:Times for period";
			// 
			// buttonClear
			// 
			this.buttonClear.Location = new System.Drawing.Point(8, 16);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(56, 23);
			this.buttonClear.TabIndex = 0;
			this.buttonClear.Text = "Clear";
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// netFlexGridPeriods
			// 
			this.netFlexGridPeriods.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridPeriods.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridPeriods.AutoAdjustSize = false;
			this.netFlexGridPeriods.ColumnInfo = resources.GetString("netFlexGridPeriods.ColumnInfo");
			this.netFlexGridPeriods.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridPeriods.Location = new System.Drawing.Point(12, 96);
			this.netFlexGridPeriods.Name = "netFlexGridPeriods";
			this.netFlexGridPeriods.Rows.Count = 1;
			this.netFlexGridPeriods.Rows.DefaultSize = 17;
			this.netFlexGridPeriods.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.netFlexGridPeriods.Size = new System.Drawing.Size(256, 21);
			this.netFlexGridPeriods.StyleInfo = resources.GetString("netFlexGridPeriods.StyleInfo");
			this.netFlexGridPeriods.TabIndex = 3;
			this.netFlexGridPeriods.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.netFlexGridPeriods_AfterRowColChange);
			this.netFlexGridPeriods.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridPeriods_CellChanged);
			// 
			// labelPeriods
			// 
			this.labelPeriods.Location = new System.Drawing.Point(8, 80);
			this.labelPeriods.Name = "labelPeriods";
			this.labelPeriods.Size = new System.Drawing.Size(100, 16);
			this.labelPeriods.TabIndex = 9;
			this.labelPeriods.Text = "Times";
			// 
			// textBoxPeriods
			// 
			this.textBoxPeriods.CustomFormat = "P1";
			this.textBoxPeriods.DataType = typeof(int);
			this.textBoxPeriods.Label = this.labelNumberOfPeriods;
			this.textBoxPeriods.Location = new System.Drawing.Point(176, 56);
			this.textBoxPeriods.Name = "textBoxPeriods";
			this.textBoxPeriods.Size = new System.Drawing.Size(88, 20);
			this.textBoxPeriods.TabIndex = 2;
			this.textBoxPeriods.Tag = null;
			this.textBoxPeriods.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxPeriods.ValueChanged += new System.EventHandler(this.textBoxPeriods_ValueChanged);
			// 
			// labelNumberOfPeriods
			// 
			this.labelNumberOfPeriods.Location = new System.Drawing.Point(8, 60);
			this.labelNumberOfPeriods.Name = "labelNumberOfPeriods";
			this.labelNumberOfPeriods.Size = new System.Drawing.Size(144, 16);
			this.labelNumberOfPeriods.TabIndex = 7;
			this.labelNumberOfPeriods.Text = "Periods:";
			// 
			// textBoxChansToBeCancelled
			// 
			this.textBoxChansToBeCancelled.CustomFormat = "P1";
			this.textBoxChansToBeCancelled.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.textBoxChansToBeCancelled.Increment = new decimal(new int[] {
																				 1,
																				 0,
																				 0,
																				 131072});
			this.textBoxChansToBeCancelled.Label = this.labelCancelChans;
			this.textBoxChansToBeCancelled.Location = new System.Drawing.Point(176, 29);
			this.textBoxChansToBeCancelled.Name = "textBoxChansToBeCancelled";
			this.textBoxChansToBeCancelled.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																													 new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
																																												0,
																																												0,
																																												0,
																																												0}), new decimal(new int[] {
																																																			   1,
																																																			   0,
																																																			   0,
																																																			   0}), true, true)});
			this.textBoxChansToBeCancelled.Size = new System.Drawing.Size(88, 20);
			this.textBoxChansToBeCancelled.TabIndex = 1;
			this.textBoxChansToBeCancelled.Tag = null;
			this.textBoxChansToBeCancelled.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxChansToBeCancelled.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelCancelChans
			// 
			this.labelCancelChans.Location = new System.Drawing.Point(8, 32);
			this.labelCancelChans.Name = "labelCancelChans";
			this.labelCancelChans.Size = new System.Drawing.Size(144, 16);
			this.labelCancelChans.TabIndex = 4;
			this.labelCancelChans.Text = "Chans to be cancelled (%):";
			// 
			// checkBoxDataPerPeriod
			// 
			this.checkBoxDataPerPeriod.Location = new System.Drawing.Point(16, 128);
			this.checkBoxDataPerPeriod.Name = "checkBoxDataPerPeriod";
			this.checkBoxDataPerPeriod.Size = new System.Drawing.Size(200, 16);
			this.checkBoxDataPerPeriod.TabIndex = 4;
			this.checkBoxDataPerPeriod.Text = "Use different data per period";
			this.checkBoxDataPerPeriod.CheckedChanged += new System.EventHandler(this.checkBoxDataPerPeriod_CheckedChanged);
			// 
			// TimeScheduleForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(314, 384);
			this.Controls.Add(this.panelCommon);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "TimeScheduleForm";
			this.Text = "Time schedule";
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridTimes)).EndInit();
			this.panelCommon.ResumeLayout(false);
			this.groupBoxMethod2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridMethod2Data)).EndInit();
			this.groupBoxTimesForPeriod.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriods)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxPeriods)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxChansToBeCancelled)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
