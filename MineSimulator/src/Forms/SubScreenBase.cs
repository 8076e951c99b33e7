/*
 * Base user control for the simulator's sub screens, holding the shared model data, the dirty
 * flag, control locking, report-period bookkeeping and helpers for grids, charts and Excel sheets.
 * LoadData seeds the period counters from the results, NewReportData advances them as periods
 * arrive, and ProcessDataRequired marks received periods as processed, so hidden screens catch up
 * later through CheckAndProcessUnprocessedData. Edits mark the screen dirty only while
 * EnableEvents is true, and the OK and Cancel handlers use Verify, SaveData and CancelData to
 * decide whether the hosting form may close.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;
using C1.Win.C1FlexGrid;
using C1.Win.C1Chart;
using C1.Win.C1SuperTooltip;
using C1.C1Excel;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
	public class SubScreenBase : System.Windows.Forms.UserControl
	{
        public delegate void UpdateStatusBarDelegate(UpdateEnum what, string text);
        public UpdateStatusBarDelegate UpdateStatusBar;

        /// <summary>
        /// Static, so one callback is shared by every sub screen; SelectSectionInLayoutViewer and
        /// UpdateLayoutViewer do nothing while these are null.
        /// </summary>
        public static SelectSectionInLayoutViewerDelegate SelectSectionInLayoutViewerCallback;
        public static LayoutModifiedDelegate LayoutModifiedCallback;

        public delegate void LayoutModifiedDelegate();
        public delegate void SelectSectionInLayoutViewerDelegate(SectionData sec, bool zoomTo);

        public enum SubScreenTypeEnum {In, Out};
        public enum SubScreenModeEnum {TabPage, Single};
        public enum FormTypeEnum {None, Machines, ActivityCycles, FaceProfiles, ShiftSchedules, VehicleCosts, 
                                  VehicleResource, RockProfiles, OperatorCosts, Materials, Operators, Planning, 
                                  SimStat, LTStatistics, GeneralSettings, OutputSequence, OutputVehicleCosts, MaterialCosts, Fleet,
                                  OutputLocStatistics, OutputActivities, OutputOperators, Summary, OutputStatistics, OutputProductionLocStatistics, OutputSequenceLocationForm, OutputConveyorStatistics, MineralForm, OutputMineralForm, OutputProductionStatistics,
                                  LightVehicleDisturbance,  OutputTimeStatistics, OutputVehicleStatistics, Attributes, ControllerObjects, Production, OutputProduction, OutputLayoutStatistics, PrecheckConfigurations, TroubleShootForm, LocationStateStatisticsForm, LTStatistics2};

        public FormTypeEnum FormType;

        /// <summary>
        /// Set only by ControlValueChanged while EnableEvents is true, cleared by SaveData; the
        /// Dirty setter can clear it but never set it.
        /// </summary>
        protected bool dirty = false;
		protected SubScreenModeEnum mode = SubScreenModeEnum.Single;
		protected ErrorProvider errorProvider;
        protected SubScreenTypeEnum subScreenType = SubScreenTypeEnum.In;
		/// <summary>
		/// Starts false; LockInterface and EnableControls set it back to true after toggling
		/// controls.
		/// </summary>
		protected bool EnableEvents = false;
		private System.ComponentModel.IContainer components;
		protected string formName = "";
        protected string helpUrl = "";
        /// <summary>
        /// Empty means the screen is treated as one object and its direct children are toggled
        /// together; otherwise only listed controls are toggled, found by walking nested
        /// containers.
        /// </summary>
        protected ArrayList LockableControls = new ArrayList();
		protected bool AllowSaveWithError = true;
        internal ModelDataHolder ModelData;
        protected LockTypeEnum LockType = LockTypeEnum.None;
        /// <summary>
        /// -1 means no result data yet; otherwise the first period not yet processed. Example:
        /// results with 5 periods give 5 here and 4 in LastReceivedPeriodData, so nothing is
        /// pending until period 5 arrives.
        /// </summary>
        protected int UnprocessedDataFromPeriod = -1;
        protected int LastReceivedPeriodData = -1;
        /// <summary>
        /// Guards only NewReportData; CheckAndProcessUnprocessedData reads the same counters
        /// without it.
        /// </summary>
        object LockObject = new object();
        /// <summary>
        /// Number of periods CreatePeriodRows adds rows for.
        /// </summary>
        internal int ReportPeriodsAvailable = 0;
        /// <summary>
        /// Keeps every chart x-axis caption so AdjustChartAxisLabels can rebuild a thinned label
        /// set.
        /// </summary>
        List<string> labelXAxis = new List<string>(50);

        protected C1.Win.C1SuperTooltip.C1SuperTooltip toolTip;
        /// <summary>
        /// True only while LoadForm runs ProcessDataRequired, which also stops LoadForm from
        /// re-entering itself.
        /// </summary>
        protected bool LoadComplete = false;


		public SubScreenBase()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            FormType = FormTypeEnum.None;
		}


        public SubScreenBase(FormTypeEnum type)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			FormType = type;
		}


        protected delegate void LoadDelegate(ModelDataHolder modelData);
        public virtual void LoadData(ModelDataHolder modelData) 
		{
			ModelData = modelData;
			// Without results the counters become -1, -1 and 0; with N periods they become N, N-1
			// and N, meaning all loaded periods count as processed.
			UnprocessedDataFromPeriod = (modelData.Results == null ? -1 : modelData.Results.ReportPeriods);
			LastReceivedPeriodData = (modelData.Results == null ? -1 : modelData.Results.ReportPeriods-1);
			ReportPeriodsAvailable = (modelData.Results == null ? 0 : ModelData.Results.ReportPeriods);
		}

		/// <summary>
		/// The base version only clears the dirty flag.
		/// </summary>
		public virtual void SaveData()
		{
			dirty = false;
		}

		/// <summary>
		/// The base version always succeeds with an empty error; both button handlers call it
		/// before SaveData.
		/// </summary>
		public virtual bool Verify(out string error)
		{
			error = "";

			return true;
		}

        public virtual void CancelData()
        {
        }

        public virtual void KeyDownPressed(KeyEventArgs e)
        {
        }

        public virtual void LockInterface(LockTypeEnum lockType)
        {
            LockType = lockType;
            
            // Only In screens are toggled here; Out screens with no lockable controls are left as
            // they are.
            if (LockableControls==null || LockableControls.Count==0)
            {
                // We assume this is a single-object sub screen
                if (SubScreenType==SubScreenTypeEnum.In)
                {
                    // Turned off so that ControlValueChanged ignores changes raised while controls
                    // are being toggled.
                    EnableEvents = false;
                    switch (lockType)
                    {
                        case LockTypeEnum.None:
                            EnableControls(this);
                            break;
                        default:
                            DisableControls(this);
                            break;
                    }
                    EnableEvents = true;
                }
            }
            else
            {
                // With a non-empty list, DisableControls walks the tree and disables only the
                // listed controls.
                DisableControls(this);
            }
        }

        /// <summary>
        /// Also resets LockType to None; with lockable controls it recurses into containers not in
        /// the list, and when the list is empty it enables the direct children of an In screen.
        /// </summary>
        private void EnableControls(Control parent)
        {
            LockType = LockTypeEnum.None;
            EnableEvents = false;
            if (LockableControls == null || LockableControls.Count == 0)
            {
                if (SubScreenType == SubScreenTypeEnum.In)
                {
                    foreach (Control ctrl in this.Controls)
                        ctrl.Enabled = true;
                }
            }
            else
            {
                if (parent == null)
                    parent = this;

                foreach (Control ctrl in parent.Controls)
                {
                    if (LockableControls.Contains(ctrl))
                        ctrl.Enabled = true;
                    else 
                    {
                        if (ctrl.Controls.Count > 0)
                            EnableControls(ctrl);
                    }
                }
            }
            EnableEvents = true;
        }

        public virtual void NewReportData(int period)
        {
            // The first period after a no-data state starts pending work at period 0; while
            // hidden, only the last received period is recorded.
            lock (LockObject)
            {
                if (UnprocessedDataFromPeriod == -1)
                    UnprocessedDataFromPeriod = 0;

                LastReceivedPeriodData = period;

                if (Visible)
                {
                    // Example: 5 periods processed, period 5 arrives while visible: 6 periods
                    // become available and ProcessDataRequired moves the pending start to 6.
                    ReportPeriodsAvailable = period+1;
                    ProcessDataRequired();
                }

            }
        }

        public void CheckAndProcessUnprocessedData()
        {
            if (this.Visible)
            {
                // Example: pending start 5, periods 5 and 6 arrived while hidden: 5 <= 6, so 7
                // periods become available and all are processed at once.
                if (UnprocessedDataFromPeriod != -1 && UnprocessedDataFromPeriod <= LastReceivedPeriodData)
                {
                    ReportPeriodsAvailable = LastReceivedPeriodData + 1;
                    ProcessDataRequired();
                }
            }
        }

        /// <summary>
        /// The base version exports nothing and reports success.
        /// </summary>
        public virtual bool ExportData(ExportToExcelInfo exportInfo, string fileName, object fileObject, out string error)
        {
            error = "";
            return true;
        }

        /// <summary>
        /// LoadComplete is true only for the duration of this call, letting overrides of
        /// ProcessDataRequired tell a form load apart from new report data.
        /// </summary>
        public void LoadForm()
        {
            if (LoadComplete == false)
            {
                LoadComplete = true;
                ProcessDataRequired();
                LoadComplete = false;
            }
        }

        public virtual void OnFormClosing()
        {
        }

        public virtual void BeginUpdate()
        {
        }

        public virtual void EndUpdate()
        {
        }

        protected void SelectSectionInLayoutViewer(SectionData sec, bool zoomTo)
        {
            if (SelectSectionInLayoutViewerCallback != null)
                SelectSectionInLayoutViewerCallback(sec, zoomTo);
        }

        protected void UpdateLayoutViewer()
        {
            if (LayoutModifiedCallback != null)
                LayoutModifiedCallback();
        }

        /// <summary>
        /// For each node row at the given level, writes into the node row the column sums over the
        /// node's cell range. Columns run from colStart up to but excluding colEnd, or up to the
        /// range's c2 when colEnd is -1. Example: colStart 2, colEnd 5 fills columns 2, 3 and 4.
        /// </summary>
        internal void AddSubtotals(C1.Win.C1FlexGrid.C1FlexGrid grid, int level, int colStart, int colEnd)
        {
            for (int i = grid.Rows.Fixed; i < grid.Rows.Count; i++)
            {
                if (grid.Rows[i].IsNode)
                {
                    Node nod = grid.Rows[i].Node;
                    if (nod.Level == level)
                    {
                        CellRange cellRange = nod.GetCellRange();
                        for (int j = colStart; j < (colEnd == -1 ? cellRange.c2 : colEnd); j++)
                        {
                            double value = grid.Aggregate(AggregateEnum.Sum, cellRange.r1, j, cellRange.r2, j, AggregateFlags.None);
                            grid[i, j] = value;
                        }
                    }
                }
            }
        }

        internal void InitializeSubFormControl(SubFormBaseControl ctrl, Control parentControl)
        {
            ctrl.Initialize(this);
            // The sub control is tied to this screen first, then loaded, then anchored on all
            // sides so it resizes with its parent.
            ctrl.LoadData(-1, 0);
        
            ctrl.Anchor = ( AnchorStyles.Top | 
                            AnchorStyles.Bottom | 
                            AnchorStyles.Left | 
                            AnchorStyles.Right);

            parentControl.Controls.Add(ctrl);
        }

        internal void CreatePeriodRows(C1.Win.C1FlexGrid.C1FlexGrid grid, C1Chart chart)
        {
            // Removes every row beyond the first two before rebuilding one row per available
            // period.
            grid.Rows.Count = 2;

            if (ModelData.Results != null && ModelData.Results.Settings != null)
            {
                // Chart labels and the stored captions are cleared together so their indexes stay
                // aligned with the periods.
                if (chart != null)
                {
                    chart.ChartArea.AxisX.ValueLabels.Clear();
                    labelXAxis.Clear();
                }
                
                for (int i=0;i<ReportPeriodsAvailable;i++)
                {
                    AddPeriod(grid, chart, true, i, 1);
                }
            }
        }

        /// <summary>
        /// Treats 1.5 times the width of a four-digit text as the room each label needs, then shows
        /// every factor-th caption and blanks the rest. Example: width 600 and text width 25 give
        /// 16 labels; with 40 captions the factor is 2, so every second label stays. If none fit,
        /// the factor equals the count and only the first caption is shown.
        /// </summary>
        internal void AdjustChartAxisLabels(C1Chart chart)
        {
            double chartWidth = chart.ChartArea.Size.Width;
            System.Drawing.Graphics gr = chart.CreateGraphics();

            SizeF holdText = gr.MeasureString("2002", chart.Font);
            int labelsCanBeShown = (int)(chartWidth / (holdText.Width*1.5f));
            int noOfLabels = chart.ChartArea.AxisX.ValueLabels.Count;
            if (labelsCanBeShown < noOfLabels)
            {
                int factor = noOfLabels;
                if (labelsCanBeShown > 0)
                    factor = noOfLabels / labelsCanBeShown;
                if (factor < 1)
                    factor = 1;
                
                chart.ChartArea.AxisX.ValueLabels.Clear();
                
                for (int i = 0; i < labelXAxis.Count; i++)
                {
                    if (i % factor == 0)
                        chart.ChartArea.AxisX.ValueLabels.Add(i + 1, labelXAxis[i]);
                    else
                        chart.ChartArea.AxisX.ValueLabels.Add(i + 1, "");
                }
            }
        }

        /// <summary>
        /// Adds count rows, or columns when datesInRows is false, captioned with the period's start
        /// date and tagged with the period index in UserData. Returns the last one added, or null
        /// when there are no results or no grid. The chart gets the same caption at position period
        /// + 1.
        /// </summary>
        internal object AddPeriod(C1.Win.C1FlexGrid.C1FlexGrid grid, C1Chart chart, bool datesInRows, int period, int count)
        {
            Row row = null;
            Column col = null;

            if (ModelData.Results != null && ModelData.Results.Settings != null)
            {
                DateTime start = ModelData.Results.PeriodStartDates[period];
                string dateCaption = null;
                
                dateCaption = DateUtil.GetPeriodCaption(ModelData.Results.ReportLength, start); 
                
            	if (grid!=null)
                {
                    for (; count > 0; count--)
                    {
                        if (datesInRows)
                        {
                            row = grid.Rows.Add();
                            row.Caption = dateCaption;
                            row.UserData = period;
                        }
                        else
                        {
                            col = grid.Cols.Add();
                            col.Caption = dateCaption;
                            col.UserData = period;
                        }
                    }
                }
                
                if (chart != null)
                {
                    labelXAxis.Add(dateCaption);
                    chart.ChartArea.AxisX.ValueLabels.Add(period + 1, dateCaption);
                }
                
                // Columns are auto-sized once, when the first period is added.
                if (period == 0 && grid!=null)
                    grid.AutoSizeCols();
            }
            
            if (datesInRows) 
            { 
                return row;
            }
            
            return col;
        }

        /// <summary>
        /// Marks the screen dirty only while events are enabled, so loading and locking do not
        /// count as edits.
        /// </summary>
        protected virtual void ControlValueChanged()
		{
			if (EnableEvents)
				dirty = true;
		}

        protected virtual void ProcessDataRequired()
        {
            // The base version marks every received period as processed.
            UnprocessedDataFromPeriod = LastReceivedPeriodData+1;
        }

        /// <summary>
        /// With an empty list each direct child is disabled without recursion; otherwise listed
        /// controls are disabled and other containers are searched. An exception from one control
        /// is ignored and the loop continues.
        /// </summary>
        protected void DisableControls(Control parent)
        {
            foreach (Control ctrl in parent.Controls)
            {
                try
                {
                    if (LockableControls == null || LockableControls.Count == 0 || LockableControls.Contains(ctrl))
                        ctrl.Enabled = false;
                    else
                    {
                        if (ctrl.Controls.Count > 0)
                            DisableControls(ctrl);
                    }
                }
                catch
                {
                }
            }
        }

		/// <summary>
		/// Pastes tab-separated clipboard text into the sheet from startRow and startCol. Lines
		/// made only of tabs or newlines are skipped without using a sheet row. Fields that parse
		/// as decimals after trimming trailing '%' and spaces are stored as numbers, so "12%"
		/// becomes 12; others are stored as text. Returns the last column and row written. Example:
		/// two lines of three fields at row 3, column 1 return (3, 4).
		/// </summary>
		internal Point PasteData(XLSheet sheet, int startRow, int startCol, XLStyle style, bool hasHeader)
		{
			int col = 0, row = startRow;
			string clipText = System.Windows.Forms.Clipboard.GetText();
			string[] rows = clipText.Split(new char[]{'\r'});
			string[] cols = null;
			string str = null;
			decimal dval = 0;

			for (int i=0;i<rows.Length;i++)
			{
				col = startCol;
				cols = rows[i].Split(new char[]{'\t'});
				if (rows[i].TrimEnd(new char[]{'\t','\n'}).Length==0)
					continue;

				for (int j=0;j<cols.Length;j++)
				{
					try
					{
						str = cols[j];
					
						// Each formula is cleared before the cell gets its pasted value.
						sheet[row, col].Formula = "";
						if (decimal.TryParse(str.TrimEnd(new char[]{'%',' '}), out dval))
							sheet[row, col].Value = dval;
						else
							sheet[row, col].Value = str;
						if (style!=null)
							sheet[row, col].Style = style;
					}
					catch (Exception ex)
					{
						Console.WriteLine(ex.Message);
					}

					col++;
				}
				row++;
			}

			return new Point(col-1, row-1);
		}

		/// <summary>
		/// Scales, in place, each value in the inclusive range whose text parses as a double; such
		/// values are stored back as doubles.
		/// </summary>
		internal void ModifyExcelNumbers(XLSheet sheet, XLCellRange rng, double factor)
		{
			double dVal = 0;
			for (int c = rng.ColumnFrom; c <= rng.ColumnTo; c++)
			{
				for (int r = rng.RowFrom; r <= rng.RowTo; r++)
				{
					object val = sheet[r, c].Value;
					if ( val != null && double.TryParse(val.ToString(), out dVal) )
						sheet[r, c].Value = dVal * factor;
				}
			}
		}

		/// <summary>
		/// col2 is exclusive. Each value is formatted with its cell style's Excel format converted
		/// to .NET and measured with two extra characters of padding. The widest result is stored
		/// in twips, and columns with no values keep their width.
		/// </summary>
		internal void AutoSizeColumns(XLSheet sheet, int col1, int col2)
		{
			using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
			{
				for (int c = col1; c < col2; c++)
				{
					int maxWidth = -1;

					for (int r = 0; r < sheet.Rows.Count; r++)
					{
						object val = sheet[r, c].Value;
						if (val!=null)
						{
							string str = val.ToString();
							XLStyle style = sheet[r, c].Style;
							if (style!=null && style.Format.Length>0 && val is IFormattable)
							{
								string formatString = XLStyle.FormatXLToDotNet(style.Format);
								str = ((IFormattable)val).ToString(formatString, CultureInfo.CurrentCulture);
							}

							System.Drawing.Font font = sheet.Book.DefaultFont;
							if (style!=null && style.Font != null)
								font = style.Font;

							Size sz = Size.Ceiling(gr.MeasureString(str+"XX", font));
							if (sz.Width > maxWidth)
								maxWidth = sz.Width;
						}
					}

					if (maxWidth > -1)
						sheet.Columns[c].Width = (int)C1XLBook.PixelsToTwips(maxWidth);
				}
			}
		}

		protected void RemoveMergedCellsWithinRange(XLSheet sheet, XLCellRange range)
		{
			XLCellRange mergedRange = null;

			bool merged = false;
			for (int i = 0; i < sheet.MergedCells.Count; i++)
			{
				mergedRange = sheet.MergedCells[i];

				merged = range.Contains(mergedRange);
				if (merged)
				{
					// Decrementing i after removal keeps the next merged range, which shifts into
					// slot i, from being skipped.
					sheet.MergedCells.RemoveAt(i--);
				}
			}
		}

		/// <summary>
		/// Both row and column bounds are inclusive.
		/// </summary>
		protected void ClearFormulas(XLSheet sheet, XLCellRange range)
		{
			for (int i=range.RowFrom;i<=range.RowTo;i++)
			{
				for (int j=range.ColumnFrom;j<=range.ColumnTo;j++)
				{
					sheet[i, j].Formula = "";
				}
			}
		}

		#region Event handlers

		/// <summary>
		/// Acts only when the screen is dirty. If Verify fails and saving with errors is allowed,
		/// Yes falls through to SaveData, No returns without saving, and Cancel keeps the dialog
		/// open. If saving with errors is not allowed, OK keeps the dialog open.
		/// </summary>
		public virtual void buttonOK_Click(object sender, System.EventArgs e)
		{
			string error = "";
			if (Dirty)
			{
				if (!Verify(out error))
				{
					DialogResult r;
					if (AllowSaveWithError)
						r = MessageBox.Show(String.Format("Error in form:{0}\nDo you want to save anyway? (No=quits without saving)",error), "Error", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Error);
					else
						r = MessageBox.Show(String.Format("Error in form:{0}", error), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					Control c = (System.Windows.Forms.Button)sender;
					switch(r)
					{
						case DialogResult.No:
							return;
						case DialogResult.OK:
						case DialogResult.Cancel:
							// Walks up from the button to the hosting Form; setting its
							// DialogResult to None stops the form from closing.
							do
							{
								c = c.Parent;
							}
							while (!(c is Form));

							((Form)c).DialogResult = DialogResult.None;
							return;
					}
				}
				SaveData();
			}

		}

		/// <summary>
		/// Reads the dirty field directly rather than the virtual Dirty property. Yes verifies and
		/// saves, keeping the form open if Verify fails; No calls CancelData; Cancel keeps the form
		/// open.
		/// </summary>
		public void buttonCancel_Click(object sender, System.EventArgs e)
		{
			if(dirty)
			{
				// Ask for save
				DialogResult r = MessageBox.Show(MineSim.General_SaveDataQuery_Text, MineSim.General_SaveDataQuery_Caption_Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				Control c = (System.Windows.Forms.Button)sender;
				do
				{
					c = c.Parent;
				}
				while (!(c is Form));

                string error = "";
				switch(r)
				{
					case DialogResult.Yes:
                        if (Verify(out error) == false)
                        { 
                            MessageBox.Show(String.Format("Error in form:{0}", error), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ((Form)c).DialogResult = DialogResult.None;
                            return;
                        }
                        
                        SaveData();
                        break;

					case DialogResult.No:
						CancelData();
                        break;
			
					case DialogResult.Cancel:
                        ((Form)c).DialogResult = DialogResult.None;
                        break;
				}
			}
		}

		#endregion

		#region Properties

		public virtual bool Dirty
		{
			get { return dirty; }
			// Only false is accepted, so outside code can clear the flag but not raise it.
			set
			{
				if (!value)
					dirty = value;
			}
		}

        public SubScreenTypeEnum SubScreenType
		{
			get { return subScreenType; }
		}

        public SubScreenModeEnum Mode
		{
			get { return mode; }
		}

		public string FormName
		{
			get { return formName; }
		}

        public string HelpUrl
        {
            get { return helpUrl; }
		}

        public Guid ModelID
        {
            // Guid.Empty stands for a screen with no model loaded.
            get 
            {
                if (ModelData != null)
                    return ModelData.ModelID;
                else
                    return Guid.Empty;
            }
		}
		#endregion

        private void SubScreenBase_VisibleChanged(object sender, System.EventArgs e)
        {
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new C1.Win.C1SuperTooltip.C1SuperTooltip(this.components);
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 15000;
            this.toolTip.Font = new System.Drawing.Font("Tahoma", 8F);
            // 
            // SubScreenBase
            // 
            this.Name = "SubScreenBase";
            this.VisibleChanged += new System.EventHandler(this.SubScreenBase_VisibleChanged);
            this.ResumeLayout(false);
        }
	}
}
