/*
 * Edits a production or request plan in a dialog, working on a clone of the plan passed in. Event
 * handlers write each edit straight into the clone and set Dirty: start and end dates, interval
 * length, weekdays to run, periods, date exceptions, and the always-run and clear-amount flags.
 * Dates are stored with an exclusive end but shown inclusive, so each grid and picker handler
 * shifts the end by one day. enableDirtyFlag keeps handlers from acting while rows are filled from
 * code. The form height comes from two column minimums that SetHeight combines, and OK verifies a
 * dirty clone and hands it back through ModifiedProdPlan.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using SyvoLia.Baseclasses;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Summary description for ProductionPlanForm.
	/// </summary>
	public class ProductionPlanForm: Form
	{
		#region Fields
		/// <summary>
		/// Upper bound in pixels on the column height used by SetHeight.
		/// </summary>
		private const int MaximumHeight = 500;
		/// <summary>
		/// Public so the caller can read it after the dialog closes; set by every editing handler,
		/// and also by OK when the rock control reports changes.
		/// </summary>
		public	bool				Dirty = false;
		/// <summary>
		/// Stays null unless OK closes the dialog; it then refers to the edited clone, not to the
		/// plan passed in.
		/// </summary>
		public	GraphicProductionPlan ModifiedProdPlan;

		private GraphicProductionPlan thePlan;
		/// <summary>
		/// Content height of the left column, set from the production panel's bottom whenever the
		/// rock control resizes.
		/// </summary>
		private int	MinLeftHeight;
		/// <summary>
		/// Content height of the right column; each added date exception raises it by the amount
		/// the exception grid grew.
		/// </summary>
		private int	MinRightHeight;
		/// <summary>
		/// Held so PrintProduction can be given both the previous and the new length when the combo
		/// box changes.
		/// </summary>
		private SyvoLia.Baseclasses.ReportLengthEnum	currentIntervalLength =  SyvoLia.Baseclasses.ReportLengthEnum.EndMonth;
		private System.Windows.Forms.CheckBox checkBoxEasyRock;
		private System.Windows.Forms.Button buttonFullYear;
		private SimDataStorage.Controls.RockAmountControl rockToProduceControl;
		private System.Windows.Forms.CheckBox checkBoxClearAmountEachPeriod;
		private ExtendedPanel.ExtendedPanel panelExceptionData;
		private ExtendedPanel.ExtendedPanel panelProductionData;
		private System.Windows.Forms.Panel panelProduction;
		private System.Windows.Forms.Panel panelExceptions;
		public NETFlexGrid.NETFlexGrid netFlexGridProduction;
		public NETFlexGrid.NETFlexGrid netFlexGridPeriods;
		private System.Windows.Forms.Label labelWeekdays2Run;
		public NETFlexGrid.NETFlexGrid netFlexGridWeekdays2Run;
		private System.Windows.Forms.Label labelDateExceptions;
		public NETFlexGrid.NETFlexGrid netFlexGridDateExceptions;
		private System.Windows.Forms.Button buttonAddException;
		private System.Windows.Forms.Label labelStartdate;
		private System.Windows.Forms.Label labelEnddate;
		private System.Windows.Forms.DateTimePicker dateTimePickerStartdate;
		private System.Windows.Forms.DateTimePicker dateTimePickerEnddate;
		private System.Windows.Forms.Label labelIntervalLength;
		private System.Windows.Forms.ComboBox comboBoxIntervalLength;
		private System.Windows.Forms.Label labelProduction;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.CheckBox checkBoxAlwaysRun;
		private System.Windows.Forms.Label labelPeriods;
		private System.Windows.Forms.Button buttonAddPeriod;
		/// <summary>
		/// False while rows or pickers are filled from code; the grid and picker handlers do
		/// nothing then.
		/// </summary>
		private bool enableDirtyFlag = true;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion
		/// <summary>
		/// Localized words filled by Init, index 0 for ore and 1 for waste.
		/// </summary>
		private string []		rockTypes = new string[2];

		public ProductionPlanForm(GraphicProductionPlan plan, bool useAsRequestPlan)
		{
			InitializeComponent();
			// Init only fills combo items, labels and day names and does not read thePlan, so it
			// can run before the clone exists.
			Init(useAsRequestPlan);
			// The form edits a clone, so Cancel or a failed check leaves the caller's plan
			// untouched; the edited copy is only handed back through ModifiedProdPlan.
			thePlan = plan.Clone();
			LoadData(thePlan);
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

		private void Init(bool useAsRequestPlan)
		{
			this.BackColor = DataStorage.Instance.BackgroundColor;
			panelProductionData.BackColor = DataStorage.Instance.FrameBackgroundColor;
			panelExceptionData.BackColor =  DataStorage.Instance.FrameBackgroundColor;
            if (useAsRequestPlan)
            {
                Text = "Request plan";
                labelProduction.Text = "Request amount";
            }
			rockToProduceControl.UseAsRequestControl = useAsRequestPlan;

			int i;
			string	itemText = "";
			for(i = 0; i < DataStorage.Instance.DefinedRockProfiles.Count; i++)
				itemText += String.Format("{0}\t[{1}]|", DataStorage.Instance.DefinedRockProfiles[i].Name, DataStorage.Instance.DefinedRockProfiles[i].ID);
			if(itemText.Length > 0)
				itemText = itemText.Substring(0, itemText.Length - 1);

			//fill the combobox

			comboBoxIntervalLength.Items.Clear();
			// Enum.GetValues returns the values sorted by their numeric value, so the combo box
			// lists intervals in that order.
			Array lengths = Enum.GetValues(typeof(ReportLengthEnum));
			GeneralItemInfo itemInfo = null;
			for(i = 0; i < lengths.Length; i++)
			{
				// Each interval entry's text comes from the language resource keyed by the enum
				// name. The enum value is kept as the item ID for the selection handler.
				itemText = DataStorage.LanguageResource.GetString(String.Format("ReportName.{0}.Text", lengths.GetValue(i)));
				itemInfo = new GeneralItemInfo(itemText, (int)lengths.GetValue(i));
				comboBoxIntervalLength.Items.Add(itemInfo);
			}
			//Add Day names in first column
			DayOfWeek[] days = {DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday};
			// Grid row 0 is the header, so Monday goes into row 1 and Sunday into row 7, named in
			// the current culture.
			for(i = 0; i < days.Length; i++)
				netFlexGridWeekdays2Run[i + 1, 0] = System.Windows.Forms.Application.CurrentCulture.DateTimeFormat.GetDayName(days[i]);
			rockTypes[0] = DataStorage.LanguageResource.GetString("Label.OreWord.Text");
			rockTypes[1] = DataStorage.LanguageResource.GetString("Label.WasteWord.Text");
		}

		private void LoadData(GraphicProductionPlan plan)
		{

		}

		private bool Verify(out string error)
		{
			error = "";
			// The check is entirely the plan's own Verify, and its error text is passed through
			// unchanged.
			if(!thePlan.Verify(out error))
				return false;
			return true;
		}

		private void PrintProduction(SyvoLia.Baseclasses.ReportLengthEnum oldLength, SyvoLia.Baseclasses.ReportLengthEnum newLength)
		{
		}

		private void PrintPeriods()
		{

		}

		private void PrintPeriodRow(SyvoLia.Baseclasses.ProductionPeriod period)
		{
			Row row = null;
			row = netFlexGridPeriods.Rows.Add();
			row[0] = row.SafeIndex;
			row[1] = period.StartDate;
			// Period and exception end dates are stored exclusive (the day after the last day) but
			// shown inclusive, so the grid shows EndDate minus one day. A plan ending 1 Apr shows
			// 31 Mar.
			row[2] = period.EndDate.AddDays(-1);
			// The row keeps a reference to the period, so netFlexGridPeriods_CellChanged edits
			// that object in place.
			row.UserData = period;
		}

		private void SetHeight()
		{
			// Worked example: left 300 and right 620 give 620, which is capped to 500. The form
			// becomes 580 high, and a panel with Top 8 becomes 500 high.
			int addHeight = MinLeftHeight;
			if(MinLeftHeight < MinRightHeight)
				addHeight = MinRightHeight;
			if(addHeight > MaximumHeight)
				addHeight = MaximumHeight;
			// The taller of the two columns sets the height, capped at MaximumHeight. 80 pixels
			// are added to leave room for the buttons and the frame.
			this.Height = addHeight + 80;
     		panelProductionData.Height = addHeight - panelProductionData.Top + 8;
			panelExceptionData.Height = addHeight - panelExceptionData.Top + 8;
		}

		private void PrintExceptions()
		{
			// Filling rows raises CellChanged. The flag stops those handlers from writing the same
			// values back into the plan or marking the form dirty.
			enableDirtyFlag = false;
			// A plan with no exception list shows no rows.
			if(thePlan.DateExceptions != null)
				for(int i = 0; i < thePlan.DateExceptions.Count; i++)
					PrintExceptionRow(thePlan.DateExceptions[i], null);
			enableDirtyFlag = true;
		}

		private void PrintExceptionRow(SyvoLia.Baseclasses.ExceptionInfo exception, Row row)
		{
			if(row == null)
				row = netFlexGridDateExceptions.Rows.Add();
			row[0] = exception.Startdate;
			// Same exclusive-to-inclusive shift as for periods: a stored Enddate of 1 Apr shows as
			// 31 Mar.
			row[1] = exception.Enddate.AddDays(-1);
			// Keeps the exception with its row for netFlexGridDateExceptions_CellChanged, which
			// edits it in place.
			row.UserData = exception;
		}

		#region Event handlers
		private void buttonAddPeriod_Click(object sender, System.EventArgs e)
		{

		}

		private void buttonAddException_Click(object sender, System.EventArgs e)
		{
			// Rows are inserted while the flag is off, so their CellChanged events are ignored.
			// Dirty is set explicitly at the end instead.
			enableDirtyFlag = false;
			// A new exception covers today only: it starts today with an exclusive end of
			// tomorrow, so it is shown as today to today.
			SyvoLia.Baseclasses.ExceptionInfo info = new SyvoLia.Baseclasses.ExceptionInfo(DateTime.Today, DateTime.Today.AddDays(1));
			// The list is created on the first add, so a plan without exceptions gets one here.
			if(thePlan.DateExceptions == null)
				thePlan.DateExceptions = new ExceptionInfoList();
			int index = thePlan.DateExceptions.Add(info);
			int oldHeight = netFlexGridDateExceptions.Height;
			// Row 0 is the header, so list position n is grid row n + 1. The index returned by Add
			// is used rather than the last row, so grid rows keep the list order.
			PrintExceptionRow(info, netFlexGridDateExceptions.Rows.Insert(index + 1));
			// The grid's maximum size is raised to the last row's bottom plus 4 pixels; the change
			// in Height read next is the amount the panel and form grow by.
			this.netFlexGridDateExceptions.SetMaximumSize(new Size(this.netFlexGridDateExceptions.Width, this.netFlexGridDateExceptions.Rows[this.netFlexGridDateExceptions.Rows.Count - 1].Bottom + 4));
			this.netFlexGridDateExceptions.OnRowColChanged();
			// oldHeight is reused as the height gained by the grid. The panel and the right column
			// minimum grow by that amount before the form is resized.
			oldHeight = this.netFlexGridDateExceptions.Height - oldHeight;
			this.panelExceptions.Height += oldHeight;
			this.MinRightHeight += oldHeight;
			SetHeight();
			enableDirtyFlag = true;
			Dirty = true;
		}
		
		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			this.Dirty = true;
		}

		private void comboBoxIntervalLength_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			GeneralItemInfo itemInfo = null;
			itemInfo = (GeneralItemInfo)comboBoxIntervalLength.Items[comboBoxIntervalLength.SelectedIndex];
			// PrintProduction receives the previous length, so it must run before
			// currentIntervalLength is overwritten.
			PrintProduction(currentIntervalLength, (ReportLengthEnum)itemInfo.ID);
			currentIntervalLength = (ReportLengthEnum)itemInfo.ID;
			// The clone keeps the new length, so it is part of what OK verifies and returns.
			thePlan.IntervalLength = currentIntervalLength;
			SetHeight();
			this.Dirty = true;
		}

		private void netFlexGridProduction_CellChanged(object sender, RowColEventArgs e)
		{

		}
		private void checkBoxAlwaysRun_CheckedChanged(object sender, System.EventArgs e)
		{
			// All three period controls are disabled while Always run is checked and enabled again
			// when it is cleared.
			this.buttonAddPeriod.Enabled =
				this.labelPeriods.Enabled =
				this.netFlexGridPeriods.Enabled = !checkBoxAlwaysRun.Checked;
			thePlan.AlwaysRun = checkBoxAlwaysRun.Checked;
			this.Dirty = true;
		}

		private void netFlexGridPeriods_CellChanged(object sender, RowColEventArgs e)
		{
			if(enableDirtyFlag)
			{
				// Row 0 is the header and column 0 is skipped, so only the start (1) and end (2)
				// cells are handled.
				if(e.Row > 0 && e.Col > 0)
				{
					SyvoLia.Baseclasses.ProductionPeriod period = (SyvoLia.Baseclasses.ProductionPeriod)netFlexGridPeriods.Rows[e.Row].UserData;
					DateTime date;
					switch(e.Col)
					{
						case 1:
							date = Convert.ToDateTime(this.netFlexGridPeriods[e.Row, e.Col]);
							period.StartDate = date;
							// Keeps the period from ending before it starts by writing the grid's
							// end cell, and that write raises this handler again for column 2.
							// Typing a start of 10 Mar with a stored end of 5 Mar sets the end
							// cell to 11 Mar, which then stores an exclusive end of 12 Mar.
							if(period.EndDate < date)
								netFlexGridPeriods[e.Row, 2] = date.AddDays(1);
							break;
						case 2:
							date = Convert.ToDateTime(netFlexGridPeriods[e.Row, e.Col]);
							// Turns the inclusive date typed in the grid back into the exclusive
							// stored end: typing 31 Mar stores 1 Apr.
							period.EndDate = date.AddDays(1);
							// If the new last day is before the start, the start cell is set one
							// day earlier, and the nested event for column 1 stores that start.
							if(period.StartDate > date)
								netFlexGridPeriods[e.Row, 1] = date.AddDays(-1);
							break;
					}
					this.Dirty = true;
				}

			}
		}

		private void dateTimePickerStartdate_ValueChanged(object sender, System.EventArgs e)
		{
			if(enableDirtyFlag)
			{
				DateTime date = Convert.ToDateTime(dateTimePickerStartdate.Value);
				// The picker shows the last day inclusive, so one day is added for the exclusive
				// end passed to SetDates.
				DateTime endDate = Convert.ToDateTime(dateTimePickerEnddate.Value).AddDays(1);
				// If the end now falls before the start, only the end picker is moved. Its own
				// ValueChanged then calls SetDates. With start 10 Mar and end picker 5 Mar:
				// endDate is 6 Mar, the end picker becomes 10 Mar, and that handler calls
				// SetDates(10 Mar, 11 Mar).
				if(endDate < date)
					dateTimePickerEnddate.Value = date;
				else
					if(thePlan.SetDates(date, endDate))
					{
						// Production rows are reprinted with the unchanged interval length, and
						// the form is resized, only when SetDates returns true.
						PrintProduction(currentIntervalLength, currentIntervalLength);
						SetHeight();
					}
				this.Dirty = true;
			}
		}

		private void dateTimePickerEnddate_ValueChanged(object sender, System.EventArgs e)
		{
			if(enableDirtyFlag)
			{
				DateTime date = Convert.ToDateTime(dateTimePickerStartdate.Value);
				DateTime endDate = Convert.ToDateTime(dateTimePickerEnddate.Value).AddDays(1);
				// Moves the start picker back to the inclusive end day. Its ValueChanged handler
				// then calls SetDates with the pair, so the plan is not updated here.
				if(endDate < date)
					dateTimePickerStartdate.Value = endDate.AddDays(-1);
				else
					if(thePlan.SetDates(date, endDate))
					{
						PrintProduction(currentIntervalLength, currentIntervalLength);
						SetHeight();
					}
				this.Dirty = true;
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			//First check for changed amounts
			string error;
			// Amounts edited in the rock control do not raise ControlValueChanged, so its own
			// Dirty flag is checked here before verifying.
			if(rockToProduceControl.Dirty)
				this.Dirty = true;
			// When nothing changed, Verify is skipped and the clone is handed back unchanged.
			if(this.Dirty && !Verify(out error))
			{
				MessageBox.Show(String.Format("Error in form:{0}", error), "Error in form", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				// Setting None cancels the OK button's DialogResult, so the dialog stays open
				// after an error.
				DialogResult = DialogResult.None;
			}
			// The plan is handed back only when the dialog is actually closing with OK.
			if(DialogResult != DialogResult.None)
				ModifiedProdPlan = thePlan;
		}

		private void netFlexGridWeekdays2Run_CellChanged(object sender, RowColEventArgs e)
		{
			if(enableDirtyFlag && e.Row > 0 && e.Col > 0)
			{
				// Grid rows 1 to 7 run Monday to Sunday, so WeekdaysToUse index 0 is Monday. This
				// differs from DayOfWeek, where Sunday is 0.
				thePlan.WeekdaysToUse[e.Row - 1] = Convert.ToBoolean(netFlexGridWeekdays2Run[e.Row, e.Col]);
				this.Dirty = true;
			}
		}

		private void netFlexGridDateExceptions_CellChanged(object sender, RowColEventArgs e)
		{
			// Row 0 is the header; column 0 holds the start and column 1 the shown end, matching
			// PrintExceptionRow.
			if(enableDirtyFlag && e.Row > 0)
			{
				SyvoLia.Baseclasses.ExceptionInfo exception = (SyvoLia.Baseclasses.ExceptionInfo)netFlexGridDateExceptions.Rows[e.Row].UserData;
				switch(e.Col)
				{
					case 0:
						exception.Startdate = Convert.ToDateTime(netFlexGridDateExceptions[e.Row, e.Col]);
						break;
					case 1:
						// The inclusive last day shown is stored as the next day, so 31 Mar is
						// stored as 1 Apr.
						exception.Enddate = Convert.ToDateTime(netFlexGridDateExceptions[e.Row, e.Col]).AddDays(1);
						break;
				}
				this.Dirty = true;
			}
		}


		private void buttonFullYear_Click(object sender, System.EventArgs e)
		{
			// Each assignment that changes a picker raises its ValueChanged. The start is
			// therefore applied first against the old end, and then the end handler calls SetDates
			// with 1 Jan and 1 Jan of the next year.
			this.dateTimePickerStartdate.Value = new DateTime(this.thePlan.Startdate.Year, 1, 1);
			// The picker holds the inclusive last day, so Dec 31 becomes an exclusive end of Jan 1
			// of the next year. Both pickers use the year of the plan's current start.
			this.dateTimePickerEnddate.Value = new DateTime(this.thePlan.Startdate.Year, 12, 31);
		}
		private void rockToProduceControl_Resize(object sender, System.EventArgs e)
		{
			// The production panel is kept directly below the rock control, so its Bottom tracks
			// the rock control's height.
			this.panelProduction.Top = rockToProduceControl.Bottom;
			// The left column minimum follows the bottom of the production panel, which moves down
			// whenever the rock control resizes.
			MinLeftHeight = panelProduction.Bottom;
			SetHeight();
		}
		#endregion

		private void checkBoxClearAmountEachPeriod_CheckedChanged(object sender, System.EventArgs e)
		{
			// Written straight into the clone; like the other edits, it reaches the caller only if
			// OK hands the plan back.
			this.thePlan.ClearRequestAmountEachPeriod = this.checkBoxClearAmountEachPeriod.Checked;
			this.Dirty = true;
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductionPlanForm));
			this.panelProductionData = new ExtendedPanel.ExtendedPanel();
			this.rockToProduceControl = new SimDataStorage.Controls.RockAmountControl();
			this.panelProduction = new System.Windows.Forms.Panel();
			this.checkBoxClearAmountEachPeriod = new System.Windows.Forms.CheckBox();
			this.netFlexGridProduction = new NETFlexGrid.NETFlexGrid();
			this.labelProduction = new System.Windows.Forms.Label();
			this.comboBoxIntervalLength = new System.Windows.Forms.ComboBox();
			this.labelIntervalLength = new System.Windows.Forms.Label();
			this.dateTimePickerStartdate = new System.Windows.Forms.DateTimePicker();
			this.labelEnddate = new System.Windows.Forms.Label();
			this.labelStartdate = new System.Windows.Forms.Label();
			this.dateTimePickerEnddate = new System.Windows.Forms.DateTimePicker();
			this.buttonFullYear = new System.Windows.Forms.Button();
			this.checkBoxEasyRock = new System.Windows.Forms.CheckBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.checkBoxAlwaysRun = new System.Windows.Forms.CheckBox();
			this.panelExceptionData = new ExtendedPanel.ExtendedPanel();
			this.netFlexGridPeriods = new NETFlexGrid.NETFlexGrid();
			this.panelExceptions = new System.Windows.Forms.Panel();
			this.buttonAddException = new System.Windows.Forms.Button();
			this.netFlexGridDateExceptions = new NETFlexGrid.NETFlexGrid();
			this.labelDateExceptions = new System.Windows.Forms.Label();
			this.netFlexGridWeekdays2Run = new NETFlexGrid.NETFlexGrid();
			this.labelWeekdays2Run = new System.Windows.Forms.Label();
			this.buttonAddPeriod = new System.Windows.Forms.Button();
			this.labelPeriods = new System.Windows.Forms.Label();
			this.panelProductionData.SuspendLayout();
			this.panelProduction.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridProduction)).BeginInit();
			this.panelExceptionData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriods)).BeginInit();
			this.panelExceptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridDateExceptions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridWeekdays2Run)).BeginInit();
			this.SuspendLayout();
			// 
			// panelProductionData
			// 
			this.panelProductionData.BorderColor = System.Drawing.Color.Gray;
			this.panelProductionData.CaptionColorOne = System.Drawing.Color.White;
			this.panelProductionData.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.panelProductionData.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelProductionData.CaptionTextColor = System.Drawing.Color.Black;
			this.panelProductionData.Controls.Add(this.rockToProduceControl);
			this.panelProductionData.Controls.Add(this.panelProduction);
			this.panelProductionData.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelProductionData.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelProductionData.Location = new System.Drawing.Point(8, 8);
			this.panelProductionData.Name = "panelProductionData";
			this.panelProductionData.ShowCaption = false;
			this.panelProductionData.Size = new System.Drawing.Size(216, 304);
			this.panelProductionData.TabIndex = 14;
			// 
			// rockToProduceControl
			// 
			this.rockToProduceControl.Location = new System.Drawing.Point(8, 8);
			this.rockToProduceControl.Name = "rockToProduceControl";
			this.rockToProduceControl.Size = new System.Drawing.Size(192, 64);
			this.rockToProduceControl.TabIndex = 0;
			this.rockToProduceControl.UseAsRequestControl = false;
			this.rockToProduceControl.Resize += new System.EventHandler(this.rockToProduceControl_Resize);
			// 
			// panelProduction
			// 
			this.panelProduction.Controls.Add(this.checkBoxClearAmountEachPeriod);
			this.panelProduction.Controls.Add(this.netFlexGridProduction);
			this.panelProduction.Controls.Add(this.labelProduction);
			this.panelProduction.Controls.Add(this.comboBoxIntervalLength);
			this.panelProduction.Controls.Add(this.labelIntervalLength);
			this.panelProduction.Controls.Add(this.dateTimePickerStartdate);
			this.panelProduction.Controls.Add(this.labelEnddate);
			this.panelProduction.Controls.Add(this.labelStartdate);
			this.panelProduction.Controls.Add(this.dateTimePickerEnddate);
			this.panelProduction.Controls.Add(this.buttonFullYear);
			this.panelProduction.Location = new System.Drawing.Point(1, 72);
			this.panelProduction.Name = "panelProduction";
			this.panelProduction.Size = new System.Drawing.Size(208, 144);
			this.panelProduction.TabIndex = 2;
			// 
			// checkBoxClearAmountEachPeriod
			// 
			this.checkBoxClearAmountEachPeriod.Location = new System.Drawing.Point(8, 80);
			this.checkBoxClearAmountEachPeriod.Name = "checkBoxClearAmountEachPeriod";
			this.checkBoxClearAmountEachPeriod.Size = new System.Drawing.Size(192, 16);
			this.checkBoxClearAmountEachPeriod.TabIndex = 3;
			this.checkBoxClearAmountEachPeriod.Text = "Clear current amount each period";
			this.checkBoxClearAmountEachPeriod.CheckedChanged += new System.EventHandler(this.checkBoxClearAmountEachPeriod_CheckedChanged);
			// 
			// netFlexGridProduction
			// 
			this.netFlexGridProduction.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridProduction.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.netFlexGridProduction.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridProduction.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridProduction.AutoAdjustSize = false;
			this.netFlexGridProduction.ColumnInfo = "2,1,0,0,0,85,Columns:0{Width:88;}\t1{Width:66;Name:\"Amount\";Caption:\"Amount (t)\";" +
				"Style:\"DataType:System.Int32;TextAlign:RightCenter;\";}\t";
			this.netFlexGridProduction.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridProduction.Location = new System.Drawing.Point(8, 120);
			this.netFlexGridProduction.Name = "netFlexGridProduction";
			this.netFlexGridProduction.Rows.Count = 1;
			this.netFlexGridProduction.Rows.DefaultSize = 17;
			this.netFlexGridProduction.Size = new System.Drawing.Size(192, 21);
			this.netFlexGridProduction.StyleInfo = resources.GetString("netFlexGridProduction.StyleInfo");
			this.netFlexGridProduction.TabIndex = 4;
			this.netFlexGridProduction.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridProduction_CellChanged);
			// 
			// labelProduction
			// 
			this.labelProduction.Location = new System.Drawing.Point(8, 104);
			this.labelProduction.Name = "labelProduction";
			this.labelProduction.Size = new System.Drawing.Size(96, 16);
			this.labelProduction.TabIndex = 7;
			this.labelProduction.Text = "Production:";
			// 
			// comboBoxIntervalLength
			// 
			this.comboBoxIntervalLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxIntervalLength.Location = new System.Drawing.Point(112, 51);
			this.comboBoxIntervalLength.Name = "comboBoxIntervalLength";
			this.comboBoxIntervalLength.Size = new System.Drawing.Size(96, 21);
			this.comboBoxIntervalLength.TabIndex = 2;
			this.comboBoxIntervalLength.SelectedIndexChanged += new System.EventHandler(this.comboBoxIntervalLength_SelectedIndexChanged);
			// 
			// labelIntervalLength
			// 
			this.labelIntervalLength.Location = new System.Drawing.Point(8, 56);
			this.labelIntervalLength.Name = "labelIntervalLength";
			this.labelIntervalLength.Size = new System.Drawing.Size(96, 16);
			this.labelIntervalLength.TabIndex = 5;
			this.labelIntervalLength.Text = "Interval length:";
			// 
			// dateTimePickerStartdate
			// 
			this.dateTimePickerStartdate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerStartdate.Location = new System.Drawing.Point(128, 5);
			this.dateTimePickerStartdate.Name = "dateTimePickerStartdate";
			this.dateTimePickerStartdate.Size = new System.Drawing.Size(80, 20);
			this.dateTimePickerStartdate.TabIndex = 0;
			this.dateTimePickerStartdate.ValueChanged += new System.EventHandler(this.dateTimePickerStartdate_ValueChanged);
			// 
			// labelEnddate
			// 
			this.labelEnddate.Location = new System.Drawing.Point(8, 32);
			this.labelEnddate.Name = "labelEnddate";
			this.labelEnddate.Size = new System.Drawing.Size(96, 16);
			this.labelEnddate.TabIndex = 3;
			this.labelEnddate.Text = "End date:";
			// 
			// labelStartdate
			// 
			this.labelStartdate.Location = new System.Drawing.Point(8, 8);
			this.labelStartdate.Name = "labelStartdate";
			this.labelStartdate.Size = new System.Drawing.Size(96, 16);
			this.labelStartdate.TabIndex = 2;
			this.labelStartdate.Text = "Start date:";
			// 
			// dateTimePickerEnddate
			// 
			this.dateTimePickerEnddate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerEnddate.Location = new System.Drawing.Point(128, 29);
			this.dateTimePickerEnddate.Name = "dateTimePickerEnddate";
			this.dateTimePickerEnddate.Size = new System.Drawing.Size(80, 20);
			this.dateTimePickerEnddate.TabIndex = 1;
			this.dateTimePickerEnddate.ValueChanged += new System.EventHandler(this.dateTimePickerEnddate_ValueChanged);
			// 
			// buttonFullYear
			// 
			this.buttonFullYear.Location = new System.Drawing.Point(152, 96);
			this.buttonFullYear.Name = "buttonFullYear";
			this.buttonFullYear.Size = new System.Drawing.Size(56, 24);
			this.buttonFullYear.TabIndex = 21;
			this.buttonFullYear.Text = "Full year";
			this.buttonFullYear.Click += new System.EventHandler(this.buttonFullYear_Click);
			// 
			// checkBoxEasyRock
			// 
			this.checkBoxEasyRock.Location = new System.Drawing.Point(8, 8);
			this.checkBoxEasyRock.Name = "checkBoxEasyRock";
			this.checkBoxEasyRock.Size = new System.Drawing.Size(176, 16);
			this.checkBoxEasyRock.TabIndex = 20;
			this.checkBoxEasyRock.Text = "Produce easy rock types";
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(152, 320);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(232, 320);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			// 
			// checkBoxAlwaysRun
			// 
			this.checkBoxAlwaysRun.Location = new System.Drawing.Point(8, 16);
			this.checkBoxAlwaysRun.Name = "checkBoxAlwaysRun";
			this.checkBoxAlwaysRun.Size = new System.Drawing.Size(104, 16);
			this.checkBoxAlwaysRun.TabIndex = 0;
			this.checkBoxAlwaysRun.Text = "Always run";
			this.checkBoxAlwaysRun.CheckedChanged += new System.EventHandler(this.checkBoxAlwaysRun_CheckedChanged);
			// 
			// panelExceptionData
			// 
			this.panelExceptionData.BorderColor = System.Drawing.Color.Gray;
			this.panelExceptionData.CaptionColorOne = System.Drawing.Color.White;
			this.panelExceptionData.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.panelExceptionData.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelExceptionData.CaptionTextColor = System.Drawing.Color.Black;
			this.panelExceptionData.Controls.Add(this.netFlexGridPeriods);
			this.panelExceptionData.Controls.Add(this.panelExceptions);
			this.panelExceptionData.Controls.Add(this.buttonAddPeriod);
			this.panelExceptionData.Controls.Add(this.labelPeriods);
			this.panelExceptionData.Controls.Add(this.checkBoxAlwaysRun);
			this.panelExceptionData.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelExceptionData.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelExceptionData.Location = new System.Drawing.Point(232, 8);
			this.panelExceptionData.Name = "panelExceptionData";
			this.panelExceptionData.ShowCaption = false;
			this.panelExceptionData.Size = new System.Drawing.Size(216, 304);
			this.panelExceptionData.TabIndex = 19;
			// 
			// netFlexGridPeriods
			// 
			this.netFlexGridPeriods.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridPeriods.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.netFlexGridPeriods.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridPeriods.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridPeriods.AutoAdjustSize = false;
			this.netFlexGridPeriods.ColumnInfo = resources.GetString("netFlexGridPeriods.ColumnInfo");
			this.netFlexGridPeriods.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridPeriods.Location = new System.Drawing.Point(8, 56);
			this.netFlexGridPeriods.Name = "netFlexGridPeriods";
			this.netFlexGridPeriods.Rows.Count = 1;
			this.netFlexGridPeriods.Rows.DefaultSize = 17;
			this.netFlexGridPeriods.Size = new System.Drawing.Size(200, 21);
			this.netFlexGridPeriods.StyleInfo = resources.GetString("netFlexGridPeriods.StyleInfo");
			this.netFlexGridPeriods.TabIndex = 1;
			this.netFlexGridPeriods.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridPeriods_CellChanged);
			// 
			// panelExceptions
			// 
			this.panelExceptions.Controls.Add(this.buttonAddException);
			this.panelExceptions.Controls.Add(this.netFlexGridDateExceptions);
			this.panelExceptions.Controls.Add(this.labelDateExceptions);
			this.panelExceptions.Controls.Add(this.netFlexGridWeekdays2Run);
			this.panelExceptions.Controls.Add(this.labelWeekdays2Run);
			this.panelExceptions.Location = new System.Drawing.Point(1, 88);
			this.panelExceptions.Name = "panelExceptions";
			this.panelExceptions.Size = new System.Drawing.Size(212, 208);
			this.panelExceptions.TabIndex = 20;
			// 
			// buttonAddException
			// 
			this.buttonAddException.Location = new System.Drawing.Point(160, 168);
			this.buttonAddException.Name = "buttonAddException";
			this.buttonAddException.Size = new System.Drawing.Size(48, 16);
			this.buttonAddException.TabIndex = 2;
			this.buttonAddException.Text = "Add";
			this.buttonAddException.Click += new System.EventHandler(this.buttonAddException_Click);
			// 
			// netFlexGridDateExceptions
			// 
			this.netFlexGridDateExceptions.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridDateExceptions.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.netFlexGridDateExceptions.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridDateExceptions.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridDateExceptions.AutoAdjustSize = false;
			this.netFlexGridDateExceptions.ColumnInfo = resources.GetString("netFlexGridDateExceptions.ColumnInfo");
			this.netFlexGridDateExceptions.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridDateExceptions.Location = new System.Drawing.Point(8, 184);
			this.netFlexGridDateExceptions.Name = "netFlexGridDateExceptions";
			this.netFlexGridDateExceptions.Rows.Count = 1;
			this.netFlexGridDateExceptions.Rows.DefaultSize = 17;
			this.netFlexGridDateExceptions.Size = new System.Drawing.Size(200, 21);
			this.netFlexGridDateExceptions.StyleInfo = resources.GetString("netFlexGridDateExceptions.StyleInfo");
			this.netFlexGridDateExceptions.TabIndex = 1;
			this.netFlexGridDateExceptions.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridDateExceptions_CellChanged);
			// 
			// labelDateExceptions
			// 
			this.labelDateExceptions.Location = new System.Drawing.Point(8, 168);
			this.labelDateExceptions.Name = "labelDateExceptions";
			this.labelDateExceptions.Size = new System.Drawing.Size(96, 16);
			this.labelDateExceptions.TabIndex = 23;
			this.labelDateExceptions.Text = "Date exceptions:";
			// 
			// netFlexGridWeekdays2Run
			// 
			this.netFlexGridWeekdays2Run.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridWeekdays2Run.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.netFlexGridWeekdays2Run.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridWeekdays2Run.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridWeekdays2Run.AutoAdjustSize = false;
			this.netFlexGridWeekdays2Run.ColumnInfo = resources.GetString("netFlexGridWeekdays2Run.ColumnInfo");
			this.netFlexGridWeekdays2Run.Location = new System.Drawing.Point(8, 24);
			this.netFlexGridWeekdays2Run.Name = "netFlexGridWeekdays2Run";
			this.netFlexGridWeekdays2Run.Rows.Count = 8;
			this.netFlexGridWeekdays2Run.Rows.DefaultSize = 17;
			this.netFlexGridWeekdays2Run.Size = new System.Drawing.Size(118, 140);
			this.netFlexGridWeekdays2Run.StyleInfo = resources.GetString("netFlexGridWeekdays2Run.StyleInfo");
			this.netFlexGridWeekdays2Run.TabIndex = 0;
			this.netFlexGridWeekdays2Run.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridWeekdays2Run_CellChanged);
			// 
			// labelWeekdays2Run
			// 
			this.labelWeekdays2Run.Location = new System.Drawing.Point(8, 8);
			this.labelWeekdays2Run.Name = "labelWeekdays2Run";
			this.labelWeekdays2Run.Size = new System.Drawing.Size(96, 16);
			this.labelWeekdays2Run.TabIndex = 18;
			this.labelWeekdays2Run.Text = "Week days to run:";
			// 
			// buttonAddPeriod
			// 
			this.buttonAddPeriod.Location = new System.Drawing.Point(156, 40);
			this.buttonAddPeriod.Name = "buttonAddPeriod";
			this.buttonAddPeriod.Size = new System.Drawing.Size(48, 16);
			this.buttonAddPeriod.TabIndex = 19;
			this.buttonAddPeriod.Text = "Add";
			this.buttonAddPeriod.Click += new System.EventHandler(this.buttonAddPeriod_Click);
			// 
			// labelPeriods
			// 
			this.labelPeriods.Location = new System.Drawing.Point(8, 40);
			this.labelPeriods.Name = "labelPeriods";
			this.labelPeriods.Size = new System.Drawing.Size(96, 16);
			this.labelPeriods.TabIndex = 17;
			this.labelPeriods.Text = "Periods:";
			// 
			// ProductionPlanForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(458, 352);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.panelProductionData);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.panelExceptionData);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "ProductionPlanForm";
			this.Text = "Production Plan";
			this.panelProductionData.ResumeLayout(false);
			this.panelProduction.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridProduction)).EndInit();
			this.panelExceptionData.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriods)).EndInit();
			this.panelExceptions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridDateExceptions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridWeekdays2Run)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
