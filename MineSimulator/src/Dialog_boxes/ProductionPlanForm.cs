/*
 * Edits a production or request plan in a four-tab dialog. The constructor sets up captions, combo
 * items and weekday names through Init, and keeps the result of Cloner.Clone as ThePlan. The Load
 * event sizes the periods grid and calls LoadData, which fills every control with EnableDirtyFlag
 * and updateProductionPlan off and then draws the production grid once. After that, each handler
 * writes its control's value straight into ThePlan and usually sets Dirty. Changes to period type,
 * interval, plan dates, period count and rock mode rebuild the production grid through
 * PrintProduction, which uses AddColumn and PrintPeriods. OK verifies ThePlan only when Dirty is
 * set, then hands it out through ModifiedProdPlan.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SimDataStorage;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;

namespace MineSimulator.Dialog_boxes
{
	public class ProductionPlanForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Lower bound, in pixels, for the displayed width of each rock-type column.
		/// </summary>
		private const int MinColWidth = 50;

		private System.Windows.Forms.CheckBox checkBoxProduceAllFirstDay;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPageRockTypes;
		private System.Windows.Forms.TabPage tabPagePeriodInfo;
		private System.Windows.Forms.Panel panelPeriodType;
		private System.Windows.Forms.ComboBox comboBoxPeriodType;
		private System.Windows.Forms.Label labelPeriodType;
		private System.Windows.Forms.Panel panelPeriodWithDates;
		private System.Windows.Forms.Panel panelPeriodWithoutDates;
		private C1.Win.C1Input.C1NumericEdit textBoxPeriods;
		private System.Windows.Forms.Label labelPeriods;
		private System.Windows.Forms.TabPage tabPageExceptions;
		private System.Windows.Forms.TabPage tabPagePlan;

		/// <summary>
		/// Set by almost every handler after an edit, and read by buttonOK_Click to decide whether
		/// the plan is verified. LoadData resets it to false near its end, so events raised while
		/// loading do not count.
		/// </summary>
		public bool Dirty = false;
		/// <summary>
		/// Stays null until OK is accepted. It then refers to ThePlan itself, so the caller
		/// receives the edited object, not a further copy.
		/// </summary>
		public ProductionPlanData ModifiedProdPlan = null;

		private int minHeight = 0;
		/// <summary>
		/// Set in Init. Here it is read only by buttonRemoveRock_Click, to word its confirmation
		/// question.
		/// </summary>
		private bool UseAsRequestPlan = false;

		/// <summary>
		/// Working plan that every handler edits in place. Its end dates are exclusive: they hold
		/// the day after the last day. Every grid and picker shows the inclusive last day instead,
		/// so each read subtracts one day and each write adds it back. A period shown as the 1st to
		/// the 7th is stored with its end on the 8th.
		/// </summary>
		private ProductionPlanData ThePlan;
		/// <summary>
		/// Supplies the tonne and kilo conversions and the ton label. LoadData assigns it again
		/// from its argument.
		/// </summary>
		protected ModelDataHolder ModelData;

		/// <summary>
		/// Kept false during LoadData, so the handlers that fire while controls are being set do
		/// not rebuild the production grid each time. LoadData calls PrintProduction once at the
		/// end.
		/// </summary>
		private bool updateProductionPlan = true;

		private System.Windows.Forms.CheckBox checkBoxEasyRock;
		private System.Windows.Forms.Button buttonFullYear;
		private ReportLengthEnum CurrentIntervalLength = ReportLengthEnum.OneWeek;
		private CheckBox checkBoxClearAmountEachPeriod;
		private Panel panelRockType;
		private RadioButton radioButtonAdvancedRockTypes;
		private RadioButton radioButtonEasyRockType;
		private Label labelPlanDates;
		private Panel panelPeriods;
		private RadioButton radioButtonProduceOnlySetPeriods;
		private RadioButton radioButtonProduceAlways;
		private RadioButton radioButtonProduceAsLastPeriod;
		private RadioButton radioButtonProduceUnlimited;
		private RadioButton radioButtonDoNothing;
		private Button buttonRemoveRock;
		private Button buttonAddRock;
		private Panel panelDates;
		private Panel panelExceptions;
		public NETFlexGrid.NETFlexGrid netFlexGridProduction;
		public NETFlexGrid.NETFlexGrid netFlexGridPeriods;
		private Label labelWeekdays2Run;
		public NETFlexGrid.NETFlexGrid netFlexGridWeekdays2Run;
		private Label labelDateExceptions;
		public NETFlexGrid.NETFlexGrid netFlexGridDateExceptions;
		private Button buttonAddException;
		private Label labelTo;
		private Label labelEndOfPlanAction;
		private DateTimePicker dateTimePickerStartdate;
		private DateTimePicker dateTimePickerEnddate;
		private Label labelIntervalLength;
		private ComboBox comboBoxIntervalLength;
		private Label labelProduction;
		private Button buttonOK;
		private Button buttonCancel;
		private Button buttonAddPeriod;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// While false, the CellChanged, ValueChanged and most CheckedChanged handlers ignore their
		/// events. This lets code fill grids and pickers without writing those values back into
		/// ThePlan or setting Dirty.
		/// </summary>
		private bool EnableDirtyFlag = true;
		private Button button1;
		private Panel panelAtEndOfPlan;
		/// <summary>
		/// Two slots, filled in Init with the ore word and the waste word.
		/// </summary>
		private string[] RockTypes = new string[2];

		/// <summary>
		/// Builds the designer controls only. Init is not run, and ModelData and ThePlan are not
		/// assigned.
		/// </summary>
		public ProductionPlanForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
        }

        public ProductionPlanForm(ModelDataHolder modelData, ProductionPlanData plan, bool useAsRequestPlan)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            ModelData = modelData;
            // Init reads ModelData.Settings, so ModelData must be assigned first. The controls are
            // filled later, from the Load event.
            Init(useAsRequestPlan);
			// Every handler edits the object stored here, not plan. buttonOK_Click later hands
			// this same object back through ModifiedProdPlan.
			ThePlan = (ProductionPlanData)Cloner.Clone(plan);
        }

		/// <summary>
		/// Runs once from the constructor. It sets colors, captions and list items, and never reads
		/// ThePlan, so it can run before ThePlan is assigned.
		/// </summary>
		void Init(bool useAsRequestPlan)
		{
			BackColor = DataStorage.Instance.BackgroundColor;
			tabControl1.BackColor = DataStorage.Instance.FrameBackgroundColor;

			UseAsRequestPlan = useAsRequestPlan;
			if (useAsRequestPlan)
			{
				Text = "Request plan";
                labelProduction.Text = "Request amount";
                radioButtonProduceAlways.Text = "Request during all periods in plan";
                radioButtonProduceOnlySetPeriods.Text = "Request only these periods";
                radioButtonProduceAsLastPeriod.Text = "Request as last period";
                radioButtonProduceUnlimited.Text = "Request unlimited";
				labelProduction.Text = string.Format("Request plan ({0}):", ModelData.Settings.TonString);
            }
			else
			{
				labelProduction.Text = string.Format("Production ({0}):", ModelData.Settings.TonString);
            }

            // Setup the "unlimited" row  
            int row = 1;
			string cap = "Unlimited";
			// Row 1 is the per-rock-type Unlimited checkbox row painted in OwnerDrawCell.
			netFlexGridProduction.Rows[row].Caption = cap;
			
            // Enum.GetValues returns the values sorted by their underlying value. The loop adds
            // the entries at indexes 0 to (int)OneYear of that array. Each item keeps the enum's
            // int as its ID, which LoadData matches against ThePlan.IntervalLength.
            comboBoxIntervalLength.Items.Clear();
			int i;
            var eValues = (ReportLengthEnum[])Enum.GetValues(typeof(ReportLengthEnum));
			GeneralItemInfo item = null;
			string caption = "";
			for (i = 0; i <= (int)ReportLengthEnum.OneYear; i++)
			{
				// The caption comes from the language resource, under a key built from the enum
				// name.
				caption = DataStorage.LanguageResource.GetString("ReportName." + eValues[i].ToString() + ".Text");
				item = new GeneralItemInfo(caption, (int)eValues[i]);
				comboBoxIntervalLength.Items.Add(item);
			}

			// Rows 1 to 7 run Monday to Sunday with localized day names. Row r maps to
			// WeekdaysToUse[r - 1], so index 0 is Monday.
			DayOfWeek[] dayorder ={ DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday };
			for (i = 0; i < dayorder.Length; i++)
				netFlexGridWeekdays2Run[i+1, 0] = Application.CurrentCulture.DateTimeFormat.GetDayName(dayorder[i]);

            RockTypes[0] = MineSim.General_OreWord_Text;
            RockTypes[1] = MineSim.General_WasteWord_Text;

            // RealDates is listed first and PeriodNumbers second. LoadData selects the entry whose
            // PeriodType matches the plan.
            comboBoxPeriodType.Items.Add(new PeriodTypeInfo(PeriodTypeEnum.RealDates));
            comboBoxPeriodType.Items.Add(new PeriodTypeInfo(PeriodTypeEnum.PeriodNumbers));
        }

		/// <summary>
		/// Show a given Production Plan on the form
		/// </summary>
		/// <param name="plan"></param>
		void LoadData(ModelDataHolder modelData, ProductionPlanData plan)
		{
            ModelData = modelData;
			// Both flags stay off until the end of the method. Handlers that check them do nothing
			// while the controls below are filled, and PrintProduction returns at once.
			EnableDirtyFlag = false;
			updateProductionPlan = false;


            netFlexGridWeekdays2Run.OnRowColChanged(0);

			// PeriodType
			foreach (PeriodTypeInfo pt in comboBoxPeriodType.Items)
			{
				if (pt.PeriodType == plan.PeriodType)
				{
					// Selecting the item fires comboBoxPeriodType_SelectedIndexChanged, which does
					// not check EnableDirtyFlag. It shows the date panel or the period-number
					// panel. For period numbers it also checks Produce always and Do nothing, and
					// the Produce always handler then sets ThePlan.AlwaysRun.
					comboBoxPeriodType.SelectedItem = pt;
					break;
				}
			}

			int i;
			if (ThePlan.ProduceEasyRockTypes)
			{
				radioButtonEasyRockType.Checked = true;
			}
			else
				radioButtonAdvancedRockTypes.Checked = true;

			// The start date and the period count are both filled, whichever period type is
			// active, though only one of their panels is visible.
			dateTimePickerStartdate.Value	= ThePlan.Startdate;
            textBoxPeriods.Value = ThePlan.ProductionPeriods;
      
			// NOTE: To make it like this form (17/10-2003) interprets End Date as the last regular day
			dateTimePickerEnddate.Value		= ThePlan.Enddate.AddDays(-1);

			GeneralItemInfo item = null;
			// Selects the interval entry whose ID equals the plan's interval. If none matches, the
			// combo keeps whatever it had before. The combo's handler ignores EnableDirtyFlag: it
			// writes the same interval back, skips the rebuild, and sets Dirty, which is cleared
			// below.
			for (i = 0; i < comboBoxIntervalLength.Items.Count; i++)
			{
				item = (GeneralItemInfo)comboBoxIntervalLength.Items[i];
				if (item.ID == (int)ThePlan.IntervalLength)
				{
					comboBoxIntervalLength.SelectedIndex = i;
					break;
				}
			}

			// The clear-amount handler also ignores the flag and writes the loaded value back into
			// ThePlan. The first-day handler still enables or disables the exception and period
			// panels while loading.
			checkBoxClearAmountEachPeriod.Checked = plan.ClearRequestAmountEachPeriod;
			checkBoxProduceAllFirstDay.Checked = plan.ProductionCreationMethod == ProductionPlanData.PructionCreationEnum.FirstDay;

			// A value not named here leaves all three end-of-plan radios as they were.
			switch (ThePlan.ActionAtEndOfPlan)
			{
				case ProductionPlanData.ActionAtEndOfPlanEnum.DoNothing:
					radioButtonDoNothing.Checked = true;
					break;
				case ProductionPlanData.ActionAtEndOfPlanEnum.ProduceUnlimited:
					radioButtonProduceUnlimited.Checked = true;
					break;
				case ProductionPlanData.ActionAtEndOfPlanEnum.ProduceAsPeriod:
					radioButtonProduceAsLastPeriod.Checked = true;
					break;
			}

			// The Produce always and Produce only handlers do not check EnableDirtyFlag. Whichever
			// button becomes checked at once shows or hides the Add button, enables or disables
			// the periods grid, and writes AlwaysRun.
			radioButtonProduceAlways.Checked = ThePlan.AlwaysRun;
			radioButtonProduceOnlySetPeriods.Checked = !ThePlan.AlwaysRun;

			PrintProduceOnlyThesePeriodsGrid(ThePlan);

			// WeekdaysToUse needs at least seven entries. Entry i goes to grid row i+1, because
			// row 0 is the header.
			for (i = 0; i < 7; i++)
			{
				netFlexGridWeekdays2Run[i+1, 1] = ThePlan.WeekdaysToUse[i];
			}

			// The grid is grown to its last row's bottom plus 4 pixels, and panelExceptions grows
			// by the same amount. This is the same sizing buttonAddException_Click uses after
			// inserting a row.
			int oldHeight, extraHeight; 
			oldHeight = netFlexGridDateExceptions.Height;
			PrintExceptions();
			int newHeight = netFlexGridDateExceptions.Rows[netFlexGridDateExceptions.Rows.Count - 1].Bottom + 4;
			netFlexGridDateExceptions.SetMaximumSize(new Size(netFlexGridDateExceptions.Width, newHeight));
			netFlexGridDateExceptions.OnRowColChanged(0);
			extraHeight = netFlexGridDateExceptions.Height - oldHeight;
			panelExceptions.Height += extraHeight; 

			EnableDirtyFlag = true;

			// The advanced-rock CheckedChanged handler fired while EnableDirtyFlag was false, so
			// it did nothing. It is replayed here, after the flag is back on, to set the fixed
			// rows and show the Add and Remove buttons. It also marks the form dirty, which is why
			// Dirty is reset after it.
			if(!ThePlan.ProduceEasyRockTypes)
				radioButtonAdvancedRockTypes_CheckedChanged(null, null);

			Dirty = false;	
			updateProductionPlan = true;
			PrintProduction(ThePlan);
		}

		/// <summary>
		/// In order to check that data from the form is in a valid state
		/// </summary>
		/// <returns>Will return false if not all visible data is valid</returns>
		bool SaveData(out string error)
		{
            error = "";

			// Grid and picker edits are already in ThePlan, so Verify checks the plan itself, and
			// its message becomes the error shown by buttonOK_Click.
			if ( ! ThePlan.Verify(out error) )
				return false;

            return true;
        }

		/// <summary>
		/// Rebuilds the production grid from the plan. Row 0 holds the rock-type names, row 1 the
		/// Unlimited checkboxes, and rows 2 and up one period each. Column 0 holds the period
		/// captions, and each further column carries its RockTypeInfo in UserData. Each row's
		/// UserData is the zero-based period index that CellChanged uses to address ProductionData.
		/// </summary>
		void PrintProduction(ProductionPlanData plan)
		{
			// A skipped call is not queued. LoadData makes its own call once loading is done.
			if(! updateProductionPlan)
				return;

			// Saves the caller's flag state and restores it on exit instead of forcing it on.
			// Calling this from LoadData or AddColumn therefore does not turn dirty tracking back
			// on early.
			bool dirty = EnableDirtyFlag;
			if(dirty)
				EnableDirtyFlag = false;

			try
			{
                int gridHeight = netFlexGridProduction.Height;
				// Cuts the grid back to the header and Unlimited rows and the caption column, so
				// every rebuild starts without old rock columns or period rows.
				netFlexGridProduction.Rows.Count = 2;
				netFlexGridProduction.Cols.Count = 1;
				Row row = null;
				int prodStartDataRow = 2;	// Leave space for fixed rows
				int j, i, index;
				RockTypeInfo rti;

				// With no rock-type list, the grid keeps only those two rows and the caption
				// column, and PrintPeriods is not called.
				if(plan.RockTypesInProductionPlan != null)
				{
					for(j=0; j < plan.RockTypesInProductionPlan.Count; j++)
						AddColumn(plan.RockTypesInProductionPlan[j]);

					PrintPeriods(plan);

					// Each column's RockTypeInfo was added just above, one column per list entry.
					// IndexOf finds its entry in the plan list, and ProductionData[j] then fills
					// the row that PrintPeriods tagged with period index j.
					for(i = netFlexGridProduction.Cols.Fixed; i < netFlexGridProduction.Cols.Count; i++)
					{
						rti = (RockTypeInfo)netFlexGridProduction.Cols[i].UserData;
						index = plan.RockTypesInProductionPlan.IndexOf(rti);
						if(plan.RockTypesInProductionPlan[index].ProductionData != null)
						{
							for(j = 0; j < plan.RockTypesInProductionPlan[index].ProductionData.Count; j++)
							{
								row = netFlexGridProduction.Rows[j + prodStartDataRow];
								// Amounts are stored in kilos and shown as whole tonnes, so the
								// cast drops any fraction: 2.7 t shows as 2.
								row[i] = (int)ModelData.Settings.Convert2TonneFromKilos(plan.RockTypesInProductionPlan[index].ProductionData[j]);
							}
						}
					}
				}

                // Keeps the grid within the tab page, 8 pixels above its bottom edge.
                int maximumHeight = tabPagePlan.ClientSize.Height - 8 - netFlexGridProduction.Top;
				// Column 0 is skipped. Each rock column is auto-sized with 20 as the second
				// argument and then widened to at least MinColWidth.
				for(j = 1; j < netFlexGridProduction.Cols.Count; j++)
				{
					netFlexGridProduction.AutoSizeCol(j, 20);

					if(netFlexGridProduction.Cols[j].WidthDisplay < MinColWidth)
						netFlexGridProduction.Cols[j].WidthDisplay = MinColWidth;
				}

				// The width cap is the tab page width less the grid's left offset on both sides.
				int maximumWidth = tabPagePlan.Width - netFlexGridProduction.Left*2;
				netFlexGridProduction.SetMaximumSize(new Size(maximumWidth, maximumHeight));

                netFlexGridProduction.OnRowColChanged(0);

            }
            catch (Exception exception)
			{
				// A failure while filling is written to the console and dropped, so the dialog
				// stays usable. The dirty flag is still restored below.
				Console.WriteLine(exception.Message);
			}	

			if(dirty)
				EnableDirtyFlag = true;
		}

		/// <summary>
		/// Adds one row per ProductionPeriods, with a date caption or a numbered caption depending
		/// on PeriodType. A period type not handled by the switch adds no rows.
		/// </summary>
		void PrintPeriods(ProductionPlanData plan)
		{
			// Easy mode has two fixed rows and advanced mode none, but both keep the header and
			// Unlimited rows, so period rows always start at row 2.
			netFlexGridProduction.Rows.Count = plan.ProduceEasyRockTypes ? netFlexGridProduction.Rows.Fixed : 2;

			Row row =null;
			DateTime now;
            int i;
            switch (plan.PeriodType)
			{
				case PeriodTypeEnum.RealDates:
					now = plan.Startdate;
					for (i = 0; i < plan.ProductionPeriods; i++)
					{
						row = netFlexGridProduction.Rows.Add();
						// Captions step forward from the start date by the interval length, one
						// row per production period.
						row[0] = DateUtil.GetPeriodCaption(plan.IntervalLength, now, MainForm.culture);
						row.UserData = i;
						now = DateUtil.GetNextPeriodStartDate(now, plan.IntervalLength); 
					}
					break;
				case PeriodTypeEnum.PeriodNumbers:
					for (i = 0; i < plan.ProductionPeriods; i++)
					{
						row = netFlexGridProduction.Rows.Add();
						// Numbered periods are shown from 1, while UserData stays zero-based.
						row.Caption=string.Format("Period {0}",i+1);
                        row.UserData = i;
					}
					break;			
					
			}
		}

		/// <summary>
		/// Add a row to the Production plan grid - that contains produce-only-these-periods
		/// </summary>
		/// <param name="plan"></param>
		void PrintProduceOnlyThesePeriodsGrid(ProductionPlanData plan)
		{
			// Keeps only the header row. A null or empty list leaves the grid with just that row.
			netFlexGridPeriods.Rows.Count = 1;

			if(plan.ProduceOnlyThesePeriods != null && plan.ProduceOnlyThesePeriods.Count > 0)
			{
				for(int i = 0; i < plan.ProduceOnlyThesePeriods.Count; i++)
				{
					PrintPeriodRowForProductionPeriodGrid(plan.ProduceOnlyThesePeriods[i]);
				}

				netFlexGridPeriods.OnRowColChanged(0);
			}
		}

		/// <summary>
		/// Print one period row used in the 'Produce-only-these-periods'-MineGrid
		/// </summary>
		/// <param name="period"></param>
		void PrintPeriodRowForProductionPeriodGrid(ProductionPeriod period)
		{
			Row row = null;
			row = netFlexGridPeriods.Rows.Add();
			// Shows the grid row number, which counts from 1 below the header row.
			row[0] = row.SafeIndex;
			row[1] = period.StartDate;
			// NOTE: one day is automatically added in form code - so this will display correctly
			row[2] = period.EndDate.AddDays(-1);
			// RowInfo points back at the same ProductionPeriod. netFlexGridPeriods_CellChanged
			// edits it through this link, and the row's remove button uses it to take it out of
			// ProduceOnlyThesePeriods.
			row.UserData = new RowInfo(period);
		}

		/// <summary>
		/// Forces EnableDirtyFlag back on at the end instead of restoring its earlier value. In
		/// LoadData the flag is turned on right after anyway.
		/// </summary>
		void PrintExceptions()
		{
			EnableDirtyFlag = false;
			if(ThePlan.DateExceptions != null)
			{
				for(int i = 0; i < ThePlan.DateExceptions.Count; i++)
				{
					PrintExceptionRow(ThePlan.DateExceptions[i], null);
				}
			}
			EnableDirtyFlag = true;
		}

		/// <summary>
		/// Fills a given row, or appends a new one when row is null. buttonAddException_Click
		/// passes an inserted row so the grid follows the sorted list.
		/// </summary>
		void PrintExceptionRow(ExceptionInfo exception, Row row)
		{
			if(row==null)
				row = netFlexGridDateExceptions.Rows.Add();

			row[0] = exception.Startdate;
			// NOTE: one day is added to all time intervalls - due to the form how the user should see it
			row[1] = exception.Enddate.AddDays(-1);
			// Links the row to its ExceptionInfo, which netFlexGridDateExceptions_CellChanged
			// edits and the remove button takes out of DateExceptions.
			row.UserData = new RowInfo(exception);
		}

		/// <summary>
		/// Adds one rock column whose UserData is rti. Easy mode makes an int column, and advanced
		/// mode an object column whose header row holds a profile name.
		/// </summary>
		void AddColumn(RockTypeInfo rti)
		{
			bool dirty = EnableDirtyFlag;
			if(dirty)
				EnableDirtyFlag = false;

			Column col = netFlexGridProduction.Cols.Add();

			// Easy Rock Types
			if(ThePlan.ProduceEasyRockTypes)
			{
				col.DataType = typeof(int);
				col.UserData = rti;

				col.WidthDisplay = MinColWidth;
               
					// In easy mode, only a RockTypeInfo with an empty Guid gets a caption, taken
					// from its RockType value.
					if (rti.RockTypeGUID.Equals(Guid.Empty))
					{
					col.Caption = rti.RockType.ToString();
					}

			}

			// Advanced Rock Types
			else
			{
				col.DataType = typeof(object);
				col.UserData = rti;

				// Make datamap
				Hashtable map = new Hashtable();
				int j, i;
				for(j = 0; j < ModelDataHolder.DefinedRockProperties.Count; j++)
				{
					for(i = netFlexGridProduction.Cols.Fixed; i < netFlexGridProduction.Cols.Count; i++)
					{
						if(netFlexGridProduction.Cols[i].UserData != null &&
							((RockTypeInfo)netFlexGridProduction.Cols[i].UserData).RockTypeGUID.Equals(ModelDataHolder.DefinedRockProperties[j].GUID))
							break;
					}

					// Was the rock type found (or is it the last col - the one added a few lines above)?
					if(i >= netFlexGridProduction.Cols.Count || col.SafeIndex == netFlexGridProduction.Cols.Count - 1)
						map.Add(ModelDataHolder.DefinedRockProperties[j].GUID, ModelDataHolder.DefinedRockProperties[j].Name);
				}

				// Choose the first rocktype that is not already handled on screen
				if(map.Count > 0 && rti.RockTypeGUID.Equals(Guid.Empty))
				{
					IDictionaryEnumerator ide = map.GetEnumerator();
					ide.MoveNext();
					object o = ide.Value;
					col.Caption = (string)o;
					col[0] = o;
				}

				// choose the right rock type
				if (!rti.RockTypeGUID.Equals(Guid.Empty))
				{
					// The header cell gets the profile name as plain text. This is the same form
					// AfterRowColChange writes back when the cell is left.
					string theRockProfile = ModelDataHolder.DefinedRockProperties.FindProfile(rti.RockTypeGUID).Name;
					netFlexGridProduction[0, col.SafeIndex] = theRockProfile;
				}
				netFlexGridProduction.AutoSizeCol(col.SafeIndex);

				if(col.WidthDisplay < MinColWidth)
					col.WidthDisplay = MinColWidth;
			}

			if(dirty)
				EnableDirtyFlag = true;
		}

		#region Events

			#region Production plan period type

		/// <summary>
		/// Runs even while EnableDirtyFlag is off and does not set Dirty itself. Real dates show
		/// the date pickers and enable the end-of-plan options. Period numbers show the count box,
		/// force Produce always and Do nothing, disable the end-of-plan options and hide the period
		/// list.
		/// </summary>
		private void comboBoxPeriodType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			PeriodTypeEnum pt = ((PeriodTypeInfo)comboBoxPeriodType.SelectedItem).PeriodType;

			ThePlan.PeriodType = pt; 
			switch (pt)
			{
				// Period type = WEEK, MONTH, YEAR ....
				case PeriodTypeEnum.RealDates:
                    panelPeriodWithDates.Visible = true;
					panelPeriodWithoutDates.Visible = false;

					// Shows the stored exclusive end as the last day. If this changes the picker
					// while the flag is on, the end-picker handler applies the plan dates again.
					dateTimePickerEnddate.Value = ThePlan.Enddate.AddDays(-1);
					panelPeriods.Visible = true;
					panelAtEndOfPlan.Enabled = true;
					break;

				// Period type = PERIOD NUMBERS
				case PeriodTypeEnum.PeriodNumbers:
					panelPeriodWithDates.Visible = false;
					panelPeriodWithoutDates.Visible = true;
					
					textBoxPeriods.Value = ThePlan.ProductionPeriods;
					// Checking these fires their handlers. One always sets AlwaysRun to true, and
					// the other sets the end-of-plan action to DoNothing only while
					// EnableDirtyFlag is on.
					radioButtonProduceAlways.Checked = true;
					radioButtonDoNothing.Checked = true;

					// There is only a setting for 'at end of plan' when period type is real dates
					panelAtEndOfPlan.Enabled = false;

					panelPeriods.Visible = false;
					break;
			}

			PrintProduction(ThePlan);
		}

			#endregion 

			#region Production periods

		private void buttonAddPeriod_Click(object sender, System.EventArgs e)
		{
			EnableDirtyFlag = false;
			// The new period runs from today to tomorrow in stored form, so the grid shows today
			// as both its start and its end.
			ProductionPeriod period = new ProductionPeriod(DateTime.Today, DateTime.Today.AddDays(1));
			ThePlan.AddProductionPeriod(period);

			PrintPeriodRowForProductionPeriodGrid(period); 

			// The grid may grow by the room left below panelPeriods on the tab page, on top of its
			// current height.
			int newHeight = tabPagePeriodInfo.ClientSize.Height - panelPeriods.Bottom;
			newHeight += netFlexGridPeriods.Height;

			netFlexGridPeriods.SetMaximumSize(new Size(panelPeriods.ClientSize.Width - netFlexGridPeriods.Left*2, newHeight));
			netFlexGridPeriods.OnRowColChanged(0);

			EnableDirtyFlag = true;
			Dirty = true;
		}

		private void buttonAddException_Click(object sender, System.EventArgs e)
		{
			EnableDirtyFlag = false;

			// Gets the same one-day default as a new period, shown as today to today.
			ExceptionInfo info = new ExceptionInfo(DateTime.Today, DateTime.Today.AddDays(1));

			// Created on first use, since a loaded plan may hold no exception list.
			if(ThePlan.DateExceptions == null)
				ThePlan.DateExceptions = new ExceptionInfoList();

			// AddAndSort returns the position in the sorted list. The grid row is one higher
			// because of the header row.
			int rowNr = ThePlan.DateExceptions.AddAndSort(info);
			int oldHeight = netFlexGridDateExceptions.Height;
			PrintExceptionRow(info, netFlexGridDateExceptions.Rows.Insert(rowNr+1));
			// The grid is sized to its last row plus 4 pixels, and the panel grows by the same
			// amount the grid grew so the grid stays inside it.
			int newHeight = netFlexGridDateExceptions.Rows[netFlexGridDateExceptions.Rows.Count-1].Bottom + 4;
			netFlexGridDateExceptions.SetMaximumSize(new Size(netFlexGridDateExceptions.Width, newHeight));
			netFlexGridDateExceptions.OnRowColChanged(0);
			// From here on, oldHeight holds the growth, not the old height.
			oldHeight = netFlexGridDateExceptions.Height - oldHeight;
			panelExceptions.Height += oldHeight;

			EnableDirtyFlag = true;
			Dirty = true;
		}

			#endregion

		/// <summary>
		/// Sets Dirty without checking EnableDirtyFlag. Callers that need that check make it before
		/// calling.
		/// </summary>
		void ControlValueChanged(object sender, System.EventArgs e)
		{
			Dirty = true;
		}

		/// <summary>
		/// Does not check EnableDirtyFlag. Period captions depend on IntervalLength, so the
		/// production grid is rebuilt; during LoadData that rebuild is skipped, and the Dirty set
		/// here is cleared at the end.
		/// </summary>
		private void comboBoxIntervalLength_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			GeneralItemInfo item = null;
			item = (GeneralItemInfo)comboBoxIntervalLength.Items[comboBoxIntervalLength.SelectedIndex];

			ThePlan.IntervalLength = (ReportLengthEnum)item.ID;
			PrintProduction(ThePlan);
			
			CurrentIntervalLength = (ReportLengthEnum)item.ID;
			Dirty = true;
		}

		private void netFlexGridProduction_CellChanged(object sender, RowColEventArgs e)
		{
			// Column 0 holds the period captions, and edits there are ignored.
			if(EnableDirtyFlag && e.Col > 0)
			{
				if(e.Row > 0)
				{
					int netFlexGridPeriodsCurrentRow = 0;
					// Uses the period index from the row's UserData, not the grid row number.
					netFlexGridPeriodsCurrentRow =(int)netFlexGridProduction.Rows[e.Row].UserData;
					RockTypeInfo rti = (RockTypeInfo)netFlexGridProduction.Cols[e.Col].UserData;
						try
						{
							// A value that Convert.ToInt32 cannot turn into an int throws, and the
							// catch below restores the cell.
							int value = Convert.ToInt32(netFlexGridProduction[e.Row, e.Col]);

						// A rock column with no stored amounts gets its list at its first edit.
						if(rti.ProductionData == null)
							rti.ProductionData = new List<long>(netFlexGridProduction.Rows.Count);

						// Pads ProductionData with zeros up to the edited period. With 3 stored
						// values and period index 5, 1 + 5 - 3 = 3 zeros are added, giving Count
						// 6.
						if(netFlexGridPeriodsCurrentRow >= rti.ProductionData.Count)
							rti.ProductionData.AddRange(new long[1+netFlexGridPeriodsCurrentRow-rti.ProductionData.Count]);

						// Typed values are whole tonnes and are converted back to kilos for
						// storage.
						rti.ProductionData[netFlexGridPeriodsCurrentRow] = (long)ModelData.Settings.Convert2KilosFromTonnes(value);

						Dirty = true;
					}
					catch
					{
						// Puts the last stored amount back, or 0 when none is stored, when the entry
						// cannot be converted to a number.
						if(rti.ProductionData != null && netFlexGridPeriodsCurrentRow < rti.ProductionData.Count)
							netFlexGridProduction[e.Row, e.Col] = ModelData.Settings.Convert2TonneFromKilos(rti.ProductionData[netFlexGridPeriodsCurrentRow]);
						else
							netFlexGridProduction[e.Row, e.Col] = 0;
					}
				}
				else
				{
					// Row 0 is the rock-type header. Its value is the Guid chosen from the DataMap
					// that AfterRowColChange installs.
					netFlexGridProduction.AutoSizeCol(e.Col, 20);
					if(netFlexGridProduction.Cols[e.Col].WidthDisplay < MinColWidth)
						netFlexGridProduction.Cols[e.Col].WidthDisplay = MinColWidth;
					
					RockTypeInfo rti = (RockTypeInfo)netFlexGridProduction.Cols[e.Col].UserData;
					// The header row holds the Guid picked from the DataMap, which becomes this
					// column's rock type in the plan entry shared through UserData.
					rti.RockTypeGUID = (Guid)netFlexGridProduction[e.Row, e.Col];

					netFlexGridProduction.OnRowColChanged(0);
				}
			}
		}

		/// <summary>
		/// Keeps the start no later than the shown end. Writing the other cell re-enters this
		/// handler, which then stores that column's date in the plan.
		/// </summary>
		private void netFlexGridPeriods_CellChanged(object sender, RowColEventArgs e)
		{
			if(EnableDirtyFlag && e.Row > 0 && e.Col > 0)
			{
				ProductionPeriod pp = (ProductionPeriod)((RowInfo)netFlexGridPeriods.Rows[e.Row].UserData).TheObject;
				DateTime date;
				switch (e.Col)
				{
					case 1:
						date = Convert.ToDateTime(netFlexGridPeriods[e.Row, e.Col]);
						pp.StartDate = date;
						// Example: setting the start to the 10th while the stored end is the 8th
						// writes the 11th into the shown end. The re-entry then stores the 12th,
						// so the period shows as the 10th to the 11th.
						if(pp.EndDate < date)
							netFlexGridPeriods[e.Row, 2] = date.AddDays(1);
						break;
					case 2:
						date = Convert.ToDateTime(netFlexGridPeriods[e.Row, e.Col]);
						// The shown end is the last day, so a shown 7th is stored as the 8th.
						pp.EndDate = date.AddDays(1);
						// Example: start on the 10th and shown end changed to the 5th stores an
						// end of the 6th. The start cell is pulled back to the 4th, and the
						// re-entry stores that.
						if(pp.StartDate > date)
							netFlexGridPeriods[e.Row, 1] = date.AddDays(-1);
						break;
				}

				Dirty = true;
			}
		}

		private void dateTimePickerStartdate_ValueChanged(object sender, System.EventArgs e)
		{
			if(EnableDirtyFlag)
			{
				DateTime startDate = Convert.ToDateTime(dateTimePickerStartdate.Value);
				// NOTE: one day is added to dates - due to the GUI-inteface form will interpret the end date as the last day of the plan
				DateTime endDate = Convert.ToDateTime(dateTimePickerEnddate.Value).AddDays(1);

				// A change that leaves no day in the plan is ignored. Equal shown start and end
				// dates still pass, because the stored end is one day later, and this gives a
				// one-day plan. Dirty is set either way.
				if(endDate > startDate)
				{
					// The grid is rebuilt only when SetProductionPeriod returns true.
					if(ThePlan.SetProductionPeriod(startDate, endDate))
					{
						PrintProduction(ThePlan);
					}
				}

				Dirty = true;
			}
		}

		/// <summary>
		/// Same rule as the start picker, applied after the end date changes.
		/// </summary>
		private void dateTimePickerEnddate_ValueChanged(object sender, System.EventArgs e)
		{
			if(EnableDirtyFlag)
			{
				DateTime startDate = Convert.ToDateTime(dateTimePickerStartdate.Value);
				// NOTE: one day is added to dates - due to the GUI-inteface form will interpret the end date as the last day of the plan
				DateTime endDate = Convert.ToDateTime(dateTimePickerEnddate.Value).AddDays(1);

				if(endDate > startDate)
				{
					if(ThePlan.SetProductionPeriod(startDate, endDate))
					{
						PrintProduction(ThePlan);
					}
				}

				Dirty = true;
			}
		}

		/// <summary>
		/// Verification runs only when something changed. On failure, DialogResult None keeps the
		/// dialog open. ModifiedProdPlan is set only when the result is not None and stays null
		/// otherwise.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			string error;
			if (Dirty && (!SaveData(out error)))
			{
				MessageBox.Show(string.Format("Error in form:{0}", error), "Error in form", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				DialogResult = DialogResult.None;
			}

			// The OK button's DialogResult has already set the form's result to OK before Click
			// runs, so only the failure path above turns it to None.
			if(DialogResult != DialogResult.None)
				ModifiedProdPlan = ThePlan;
		}

		private void netFlexGridWeekdays2Run_CellChanged(object sender, RowColEventArgs e)
		{
			if(EnableDirtyFlag && e.Row > 0 && e.Col > 0) 
			{
				// Column 1 holds the run flag for the weekday in that row, and Convert.ToBoolean
				// turns the cell value into it.
				ThePlan.WeekdaysToUse[e.Row - 1] = Convert.ToBoolean(netFlexGridWeekdays2Run[e.Row, e.Col]);
				Dirty = true;
			}
		}

		private void netFlexGridDateExceptions_CellChanged(object sender, RowColEventArgs e)
		{
			if(EnableDirtyFlag && e.Row > 0)
			{
				// The ExceptionInfo is edited in place. The list is not sorted again after a date
				// change.
				RowInfo ri = (RowInfo)netFlexGridDateExceptions.Rows[e.Row].UserData;
				ExceptionInfo ei = (ExceptionInfo)ri.TheObject;

				// start
				if(e.Col == 0)
				{
					ei.Startdate = Convert.ToDateTime(netFlexGridDateExceptions[e.Row, e.Col]);
				}
				// end
				else if(e.Col == 1)
				{
					ei.Enddate = Convert.ToDateTime(netFlexGridDateExceptions[e.Row, e.Col]).AddDays(1);
				}

				Dirty = true;
			}
		}

		/// <summary>
		/// Each assignment raises ValueChanged. The first one may see an end before the new start
		/// and be skipped; the second applies both dates. A shown end of 31 December is stored as 1
		/// January of the next year.
		/// </summary>
		private void buttonFullYear_Click(object sender, System.EventArgs e)
		{
			dateTimePickerStartdate.Value = new DateTime(ThePlan.Startdate.Year, 1,1);
			dateTimePickerEnddate.Value = new DateTime(ThePlan.Startdate.Year,12,31);
		}
		/// <summary>
		/// Writes to ThePlan even while EnableDirtyFlag is off, so during LoadData it writes the
		/// loaded value back and sets Dirty before that is reset.
		/// </summary>
		private void checkBoxClearAmountEachPeriod_CheckedChanged(object sender, EventArgs e)
		{
			ThePlan.ClearRequestAmountEachPeriod = checkBoxClearAmountEachPeriod.Checked;
			Dirty = true;
		}


		/// <summary>
		/// Easy mode fixes rows 0 and 1, so the header and Unlimited rows are not edited as cells,
		/// and hides the Add and Remove rock buttons.
		/// </summary>
		private void radioButtonEasyRockType_CheckedChanged(object sender, EventArgs e)
		{
			if(EnableDirtyFlag && radioButtonEasyRockType.Checked)
			{
				ThePlan.ProduceEasyRockTypes = true;
				netFlexGridProduction.Rows.Fixed = 2;
				buttonAddRock.Visible = buttonRemoveRock.Visible = false;

				PrintProduction(ThePlan);
				ControlValueChanged(sender, e);
			}
		}

		private void radioButtonAdvancedRockTypes_CheckedChanged(object sender, EventArgs e)
		{
			if(EnableDirtyFlag && radioButtonAdvancedRockTypes.Checked)
			{
				ThePlan.ProduceEasyRockTypes = false;
				// Advanced mode unfixes all rows so the header row can be edited as a rock-type
				// drop-down. Row 1 is locked separately, so the Unlimited flags change only by
				// clicking.
				netFlexGridProduction.Rows.Fixed = 0;
				netFlexGridProduction.Rows[1].AllowEditing = false;
				buttonAddRock.Visible = buttonRemoveRock.Visible = true;
				PrintProduction(ThePlan);
				ControlValueChanged(sender, e);
			}
		}

		/// <summary>
		/// This handler and the next do not check EnableDirtyFlag. The periods grid and its Add
		/// button are usable only in the produce-only-these-periods mode.
		/// </summary>
		private void radioButtonProduceAlways_CheckedChanged(object sender, EventArgs e)
		{
			if(radioButtonProduceAlways.Checked)
			{
				ThePlan.AlwaysRun = true;
				buttonAddPeriod.Visible = false;
				netFlexGridPeriods.Enabled = false;
				ControlValueChanged(sender, e);
			}
		}

		private void radioButtonProduceOnlySetPeriods_CheckedChanged(object sender, EventArgs e)
		{
			if(radioButtonProduceOnlySetPeriods.Checked)
			{
				ThePlan.AlwaysRun = false;
				buttonAddPeriod.Visible = true;
				netFlexGridPeriods.Enabled = true;
				ControlValueChanged(sender, e);
			}
		}

		/// <summary>
		/// Adds the first defined rock type not yet in the plan, and does nothing when every
		/// defined type is already used.
		/// </summary>
		private void buttonAddRock_Click(object sender, EventArgs e)
		{
			if(ModelDataHolder.DefinedRockProperties.Count > 0)
			{
				int i;
				for(i = 0; i < ModelDataHolder.DefinedRockProperties.Count; i++)
				{
					int j; 
					for(j = 0; j < ThePlan.RockTypesInProductionPlan.Count; j++)
					{
						if(ThePlan.RockTypesInProductionPlan[j].RockTypeGUID.Equals(ModelDataHolder.DefinedRockProperties[i].GUID))
							break;
					}

					// Is this rock type not added to this plan already, then this may be the next one to add
					if(j >= ThePlan.RockTypesInProductionPlan.Count)
						break;
				}

				// Add a new Rock Type to the plan
				if(i < ModelDataHolder.DefinedRockProperties.Count)
				{
					// AddRockType gets the chosen Guid along with the full definition list, and
					// the rebuild then shows the new column.
					ThePlan.AddRockType(ModelDataHolder.DefinedRockProperties[i].GUID, ModelDataHolder.DefinedRockProperties);
					PrintProduction(ThePlan);
					Dirty = true;
				}
			}
        }
		private void buttonRemoveRock_Click(object sender, EventArgs e)
		{
			// Acts on the grid's current column. netFlexGridProduction_RowColChange enables this
			// button only when that column is not the caption column.
			RockTypeInfo rti = (RockTypeInfo)netFlexGridProduction.Cols[netFlexGridProduction.Col].UserData;

			string rockProfileName = ModelDataHolder.DefinedRockProperties.FindProfile(rti.RockTypeGUID).Name;

			string message;
			if(UseAsRequestPlan)
				message = string.Format("Do you want to remove the {0} rock type from the request plan?", rockProfileName);
			else
				message = string.Format("Do you want to remove the {0} rock type from the production plan?", rockProfileName);

			// The default button is No, so pressing Enter keeps the rock type.
			if(MessageBox.Show(message, "Remove rock type", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				RockTypeInfo contRockType = (RockTypeInfo)netFlexGridProduction.Cols[netFlexGridProduction.Col].UserData;
				ThePlan.RemoveRockType(contRockType.RockTypeGUID);

				// The plan entry is already gone by Guid. The column is removed with the flag off,
				// so grid events raised by the removal do not reach the plan.
				EnableDirtyFlag = false;
				netFlexGridProduction.Cols.Remove(netFlexGridProduction.Col);
				EnableDirtyFlag = true;
				Dirty = true;
			}
		}

		private void netFlexGridProduction_RowColChange(object sender, EventArgs e)
		{
			// Column 0 holds the period captions and cannot be removed.
			if(netFlexGridProduction.Col >= netFlexGridProduction.Cols.Fixed)
			{
				buttonRemoveRock.Enabled = true;
			}
			else 
				buttonRemoveRock.Enabled = false;
		}

		/// <summary>
		/// All three end-of-plan handlers follow one pattern: only the newly checked button writes
		/// its action, and only while EnableDirtyFlag is on.
		/// </summary>
		private void radioButtonDoNothing_CheckedChanged(object sender, EventArgs e)
		{
			if(EnableDirtyFlag && ((RadioButton)sender).Checked)
			{
				ThePlan.ActionAtEndOfPlan = ProductionPlanData.ActionAtEndOfPlanEnum.DoNothing;
				Dirty = true;
			}
		}

		private void radioButtonProduceUnlimited_CheckedChanged(object sender, EventArgs e)
		{
			if(EnableDirtyFlag && ((RadioButton)sender).Checked)
			{
				ThePlan.ActionAtEndOfPlan = ProductionPlanData.ActionAtEndOfPlanEnum.ProduceUnlimited;
				Dirty = true;
			}
		}

		private void radioButtonProduceAsLastPeriod_CheckedChanged(object sender, EventArgs e)
		{
			if(EnableDirtyFlag && ((RadioButton)sender).Checked)
			{
				ThePlan.ActionAtEndOfPlan = ProductionPlanData.ActionAtEndOfPlanEnum.ProduceAsPeriod;
				Dirty = true;
			}
		}

		/// <summary>
		/// In advanced mode the rock-type header cell is a drop-down only while it is current.
		/// Leaving the cell removes its DataMap and writes the profile name as plain text. Entering
		/// it installs a Guid-to-name map holding the column's own type plus every defined type not
		/// yet used by a column, so one type cannot be picked for two columns.
		/// </summary>
		private void netFlexGridProduction_AfterRowColChange(object sender, RangeEventArgs e)
		{
			if(e.NewRange.c1 >= netFlexGridProduction.Cols.Fixed && e.NewRange.r1 >= 0)
			{
				// The old selection was a single header cell of an existing rock column, so it is
				// turned back into plain text.
				if(e.OldRange.r1 == 0 && e.OldRange.r2 == e.OldRange.r1 && e.OldRange.c1 > 0 && e.OldRange.c1 < netFlexGridProduction.Cols.Count && e.OldRange.c1 == e.OldRange.c2) 
				{
					RockTypeInfo rti = (RockTypeInfo)netFlexGridProduction.Cols[e.OldRange.c1].UserData;
					// Remove Datamap - write in the text
					string text = ModelDataHolder.DefinedRockProperties.FindProfile(rti.RockTypeGUID).Name;
					netFlexGridProduction.Cols[e.OldRange.c1].DataMap = null;
					netFlexGridProduction.Cols[e.OldRange.c1].DataType = typeof(object);
					// Kept off while the name is written, otherwise CellChanged would read the
					// text as the Guid of the header cell.
					EnableDirtyFlag = false;
					netFlexGridProduction[e.OldRange.r1, e.OldRange.c1] = text;
					EnableDirtyFlag = true;
				}

				// The new selection is a single header cell in advanced mode, and it becomes a
				// drop-down.
				if(e.NewRange.r1 == 0 && e.NewRange.r2 == e.NewRange.r1 && e.NewRange.c1 > 0 && e.NewRange.c1 == e.NewRange.c2 && ! ThePlan.ProduceEasyRockTypes && netFlexGridProduction.Row == 0 && netFlexGridProduction.Col > 0)
				{
					int col = netFlexGridProduction.Col;
					int row = netFlexGridProduction.Row;

					Hashtable map = new Hashtable();
					RockTypeInfo rockTypeInNorProdPlanShown = (RockTypeInfo)netFlexGridProduction.Cols[col].UserData;
					if(rockTypeInNorProdPlanShown != null)
						map.Add(rockTypeInNorProdPlanShown.RockTypeGUID, netFlexGridProduction[row, col]); // for the current one

					int j, i;
					for(j = 0; j < ModelDataHolder.DefinedRockProperties.Count; j++)
					{
						for(i = netFlexGridProduction.Cols.Fixed; i < netFlexGridProduction.Cols.Count; i++)
						{
							if(netFlexGridProduction.Cols[i].UserData != null &&
								((RockTypeInfo)netFlexGridProduction.Cols[i].UserData).RockTypeGUID.Equals(ModelDataHolder.DefinedRockProperties[j].GUID))
								break;
						}

						// Was the rock type found?
						if(i >= netFlexGridProduction.Cols.Count)
							map.Add(ModelDataHolder.DefinedRockProperties[j].GUID, ModelDataHolder.DefinedRockProperties[j].Name);
					}

					// A Guid data type lets the grid store the picked key. CellChanged then reads
					// that key as the column's new RockTypeGUID.
					netFlexGridProduction.Cols[col].DataType = typeof(Guid);
					netFlexGridProduction.Cols[col].DataMap = map;
				}
			}
        }

		/// <summary>
		/// Row 1 holds no values. Each rock column's Unlimited flag is painted there as a 12x12
		/// checkbox, centred when the cell is wider than 12. In a 60-pixel cell it sits at Left +
		/// 30 - 6 = Left + 24.
		/// </summary>
		private void netFlexGridProduction_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			if(e.Row == 1)
			{
				e.DrawCell();
				Rectangle rect;
				object obj = netFlexGridProduction.Cols[e.Col].UserData;

				if(obj != null)
				{
					RockTypeInfo rti = (RockTypeInfo)obj;
					rect = ((C1FlexGrid)sender).GetCellRect(e.Row, e.Col, false);

					int left = rect.Left;
					if(rect.Width > 12)
						left = rect.Left + rect.Width/2 - 6;

					ControlPaint.DrawCheckBox(e.Graphics, left, rect.Top + 1, 12, 12, rti.Unlimited ? ButtonState.Checked : ButtonState.Normal);
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// A click anywhere in row 1 of a rock column toggles its Unlimited flag, and the repaint
		/// shows the new state.
		/// </summary>
		private void netFlexGridProduction_MouseUp(object sender, MouseEventArgs e)
		{
			// A click in a column with no UserData, such as the caption column, does nothing.
			if(netFlexGridProduction.MouseRow == 1)
			{
				object o = netFlexGridProduction.Cols[netFlexGridProduction.MouseCol].UserData;
				if(o != null)
				{
					RockTypeInfo rti = (RockTypeInfo)o;
					rti.Unlimited = ! rti.Unlimited;
					netFlexGridProduction.Refresh();
					ControlValueChanged(sender,e);
				}
			}
		}

		private void checkBoxProduceAllFirstDay_CheckedChanged(object sender, EventArgs e)
		{
			// Producing everything on the first day makes the exception and period settings
			// irrelevant, so their panels are disabled even while loading.
			panelExceptions.Enabled = panelPeriods.Enabled = ! checkBoxProduceAllFirstDay.Checked;
			if(EnableDirtyFlag)
			{
				ThePlan.ProductionCreationMethod = checkBoxProduceAllFirstDay.Checked ? 
					ProductionPlanData.PructionCreationEnum.FirstDay :
					ProductionPlanData.PructionCreationEnum.Average;

				Dirty = true;
			}
		}

		/// <summary>
		/// Only text that parses as a whole number is applied; partial or empty text leaves the
		/// period count unchanged.
		/// </summary>
		private void textBoxPeriods_TextChanged(object sender, EventArgs e)
		{
			int x;
			if(EnableDirtyFlag && int.TryParse(textBoxPeriods.Text, out x))
			{
				// Unlike most handlers, this one does not set Dirty. The rebuild adds or drops
				// period rows to match the new count.
				ThePlan.ProductionPeriods = x;
				PrintProduction(ThePlan);
			}
		}

		/// <summary>
		/// The remove buttons are real Button controls laid over column 3. Each is created once per
		/// row and kept in the row's RowInfo. Every paint moves the button onto its cell and stores
		/// (column, row) in Tag, which the click handler uses to find the row.
		/// </summary>
		private void netFlexGridPeriods_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			// Cache a reference to the grid.
			NETFlexGrid.NETFlexGrid flex = (NETFlexGrid.NETFlexGrid)sender;

			if(e.Row >= flex.Rows.Fixed && e.Col == 3)
			{
				RowInfo ri = (RowInfo)flex.Rows[e.Row].UserData;

				// Draw the cell background yourself.
				e.DrawCell();

				System.Windows.Forms.Button button = null;
				if(ri.RemoveButton == null)
				{
					button = new System.Windows.Forms.Button();
					button.Text = "";
					button.Image = (System.Drawing.Image)MineSim.deleteico;
					ri.RemoveButton = button;
					// A button whose row is hidden when the button is created is not added to the
					// grid's controls. Later paints only switch its Visible state.
					if(flex.Rows[e.Row].IsVisible)
						flex.Controls.Add(button);
					button.BackColor = SystemColors.Control;
					button.Click += new EventHandler(CellButtonPeriodsToProduce_Click);
				}
				else
				{
					button = ri.RemoveButton;
					if(flex.Rows[e.Row].IsVisible != button.Visible)
						button.Visible = flex.Rows[e.Row].IsVisible;
				}
				if(button.Visible)
				{
					Rectangle cellRect = flex.GetCellRect(e.Row, e.Col, false);

					button.Location = new System.Drawing.Point(cellRect.Left, cellRect.Top);
					button.Size = new System.Drawing.Size(cellRect.Width, cellRect.Height);
					button.Tag = new Point(e.Col, e.Row);
				}
				// Signal that you have drawn the cell yourself.
				e.Handled = true;
			}
		}

		private void CellButtonPeriodsToProduce_Click(object sender, System.EventArgs e)
		{
			// Tag holds the row index recorded at the last paint.
			Point p = (Point)((System.Windows.Forms.Button)sender).Tag;

					// p.Y is the row index recorded at the last paint, which is the row the button
					// covered then.
					RowInfo ri = (RowInfo)netFlexGridPeriods.Rows[p.Y].UserData;

					ProductionPeriod period = (ProductionPeriod)ri.TheObject;
					// The period leaves the plan list, its button leaves the grid, and then the
					// row goes. Rows below move up and get a new Tag at their next paint.
					ThePlan.ProduceOnlyThesePeriods.Remove(period);
					netFlexGridPeriods.Controls.Remove(ri.RemoveButton);
					netFlexGridPeriods.Rows.Remove(p.Y);
					Dirty = true;
        }
		/// <summary>
		/// Same removal for an exception row. The heights of the grid and panelExceptions are left
		/// as they are.
		/// </summary>
		private void CellButtonExceptionPeriods_Click(object sender, System.EventArgs e)
		{
			Point p = (Point)((System.Windows.Forms.Button)sender).Tag;

					RowInfo ri = (RowInfo)netFlexGridDateExceptions.Rows[p.Y].UserData;

					ExceptionInfo exception = (ExceptionInfo)ri.TheObject;
					ThePlan.DateExceptions.Remove(exception);
					netFlexGridDateExceptions.Controls.Remove(ri.RemoveButton);
					netFlexGridDateExceptions.Rows.Remove(p.Y);
					Dirty = true;
		}

		/// <summary>
		/// The periods grid may grow down to the tab page's bottom: its current height plus the
		/// room left below panelPeriods. LoadData then fills all controls.
		/// </summary>
		private void ProductionPlanForm_Load(object sender, System.EventArgs e)
		{
			int newHeight = tabPagePeriodInfo.ClientSize.Height - panelPeriods.Bottom;
			newHeight += netFlexGridPeriods.Height;
			netFlexGridPeriods.SetMaximumSize(new Size(panelPeriods.ClientSize.Width - netFlexGridPeriods.Left*2, newHeight));
			
			LoadData(ModelData, ThePlan);
		}

		private void netFlexGridProduction_AfterScroll(object sender, RangeEventArgs e)
		{
			// Repaints the owner-drawn checkbox row so it matches the scrolled columns.
			netFlexGridProduction.Rows[1].Invalidate();
		}

		/// <summary>
		/// Recomputes the same height cap whenever the tab page changes size.
		/// </summary>
		private void tabPagePeriodInfo_Resize(object sender, EventArgs e)
		{
			int newHeight = tabPagePeriodInfo.ClientSize.Height - panelPeriods.Bottom;
			newHeight += netFlexGridPeriods.Height;
			netFlexGridPeriods.SetMaximumSize(new Size(panelPeriods.ClientSize.Width - netFlexGridPeriods.Left*2,newHeight));
		}

		/// <summary>
		/// Same remove-button scheme as the periods grid, placed over column 2.
		/// </summary>
		private void netFlexGridDateExceptions_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			// Cache a reference to the grid.
			NETFlexGrid.NETFlexGrid flex = (NETFlexGrid.NETFlexGrid)sender;

			if(e.Row >= flex.Rows.Fixed && e.Col == 2)
			{
				RowInfo ri = (RowInfo)flex.Rows[e.Row].UserData;

				// Draw the cell background yourself.
				e.DrawCell();

				System.Windows.Forms.Button button = null;
				if(ri.RemoveButton == null)
				{
					button = new System.Windows.Forms.Button();
					button.Text = "";
					button.Image = (System.Drawing.Image)MineSim.deleteico;
					ri.RemoveButton = button;
					if(flex.Rows[e.Row].IsVisible)
						flex.Controls.Add(button);
					button.BackColor = SystemColors.Control;
					button.Click += new EventHandler(CellButtonExceptionPeriods_Click);
				}
				else
				{
					button = ri.RemoveButton;
					if(flex.Rows[e.Row].IsVisible != button.Visible)
						button.Visible = flex.Rows[e.Row].IsVisible;
				}
				if(button.Visible)
				{
					Rectangle cellRect = flex.GetCellRect(e.Row, e.Col, false);

					button.Location = new System.Drawing.Point(cellRect.Left, cellRect.Top);
					button.Size = new System.Drawing.Size(cellRect.Width, cellRect.Height);
					button.Tag = new Point(e.Col, e.Row);
				}
				// Signal that you have drawn the cell yourself.
				e.Handled = true;
			}
		}

        /// <summary>
        /// button1 is created hidden. It moves the start 40 days later and the stored end 2 days
        /// earlier, and rebuilds the grid when SetProductionPeriod returns true.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (ThePlan.SetProductionPeriod(ThePlan.Startdate.AddDays(40), ThePlan.Enddate.AddDays(-2)))
            {
                PrintProduction(ThePlan);
            }
        }
        #endregion
        /// <summary>
        /// Combo item for a period type; ToString supplies the text shown in the drop-down.
        /// </summary>
        private class PeriodTypeInfo
		{
			public PeriodTypeEnum PeriodType;

			public PeriodTypeInfo(PeriodTypeEnum periodType)
			{
				PeriodType = periodType;
			}

			/// <summary>
			/// Any other period type returns null.
			/// </summary>
			public override string ToString()
			{
				switch (PeriodType)
				{
					case PeriodTypeEnum.RealDates:
						return "Calender periods";
					case PeriodTypeEnum.PeriodNumbers:
						return "Period numbers";
					default:
						return null;
				}
			}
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductionPlanForm));
            this.panelRockType = new System.Windows.Forms.Panel();
            this.radioButtonAdvancedRockTypes = new System.Windows.Forms.RadioButton();
            this.radioButtonEasyRockType = new System.Windows.Forms.RadioButton();
            this.panelDates = new System.Windows.Forms.Panel();
            this.radioButtonProduceAsLastPeriod = new System.Windows.Forms.RadioButton();
            this.radioButtonProduceUnlimited = new System.Windows.Forms.RadioButton();
            this.radioButtonDoNothing = new System.Windows.Forms.RadioButton();
            this.checkBoxProduceAllFirstDay = new System.Windows.Forms.CheckBox();
            this.checkBoxClearAmountEachPeriod = new System.Windows.Forms.CheckBox();
            this.comboBoxIntervalLength = new System.Windows.Forms.ComboBox();
            this.labelIntervalLength = new System.Windows.Forms.Label();
            this.labelEndOfPlanAction = new System.Windows.Forms.Label();
            this.dateTimePickerEnddate = new System.Windows.Forms.DateTimePicker();
            this.buttonFullYear = new System.Windows.Forms.Button();
            this.dateTimePickerStartdate = new System.Windows.Forms.DateTimePicker();
            this.labelPlanDates = new System.Windows.Forms.Label();
            this.labelTo = new System.Windows.Forms.Label();
            this.panelPeriods = new System.Windows.Forms.Panel();
            this.radioButtonProduceOnlySetPeriods = new System.Windows.Forms.RadioButton();
            this.netFlexGridPeriods = new NETFlexGrid.NETFlexGrid();
            this.buttonAddPeriod = new System.Windows.Forms.Button();
            this.radioButtonProduceAlways = new System.Windows.Forms.RadioButton();
            this.netFlexGridProduction = new NETFlexGrid.NETFlexGrid();
            this.labelProduction = new System.Windows.Forms.Label();
            this.checkBoxEasyRock = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelExceptions = new System.Windows.Forms.Panel();
            this.buttonAddException = new System.Windows.Forms.Button();
            this.netFlexGridDateExceptions = new NETFlexGrid.NETFlexGrid();
            this.labelDateExceptions = new System.Windows.Forms.Label();
            this.netFlexGridWeekdays2Run = new NETFlexGrid.NETFlexGrid();
            this.labelWeekdays2Run = new System.Windows.Forms.Label();
            this.buttonRemoveRock = new System.Windows.Forms.Button();
            this.buttonAddRock = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageRockTypes = new System.Windows.Forms.TabPage();
            this.button1 = new System.Windows.Forms.Button();
            this.tabPagePeriodInfo = new System.Windows.Forms.TabPage();
            this.panelPeriodWithoutDates = new System.Windows.Forms.Panel();
            this.textBoxPeriods = new C1.Win.C1Input.C1NumericEdit();
            this.labelPeriods = new System.Windows.Forms.Label();
            this.panelPeriodWithDates = new System.Windows.Forms.Panel();
            this.panelPeriodType = new System.Windows.Forms.Panel();
            this.comboBoxPeriodType = new System.Windows.Forms.ComboBox();
            this.labelPeriodType = new System.Windows.Forms.Label();
            this.tabPageExceptions = new System.Windows.Forms.TabPage();
            this.tabPagePlan = new System.Windows.Forms.TabPage();
            this.panelAtEndOfPlan = new System.Windows.Forms.Panel();
            this.panelRockType.SuspendLayout();
            this.panelDates.SuspendLayout();
            this.panelPeriods.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProduction)).BeginInit();
            this.panelExceptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridDateExceptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridWeekdays2Run)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPageRockTypes.SuspendLayout();
            this.tabPagePeriodInfo.SuspendLayout();
            this.panelPeriodWithoutDates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPeriods)).BeginInit();
            this.panelPeriodWithDates.SuspendLayout();
            this.panelPeriodType.SuspendLayout();
            this.tabPageExceptions.SuspendLayout();
            this.tabPagePlan.SuspendLayout();
            this.panelAtEndOfPlan.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelRockType
            // 
            this.panelRockType.Controls.Add(this.radioButtonAdvancedRockTypes);
            this.panelRockType.Controls.Add(this.radioButtonEasyRockType);
            this.panelRockType.Location = new System.Drawing.Point(6, 8);
            this.panelRockType.Name = "panelRockType";
            this.panelRockType.Size = new System.Drawing.Size(225, 52);
            this.panelRockType.TabIndex = 20;
            // 
            // radioButtonAdvancedRockTypes
            // 
            this.radioButtonAdvancedRockTypes.AutoSize = true;
            this.radioButtonAdvancedRockTypes.Location = new System.Drawing.Point(7, 34);
            this.radioButtonAdvancedRockTypes.Name = "radioButtonAdvancedRockTypes";
            this.radioButtonAdvancedRockTypes.Size = new System.Drawing.Size(147, 17);
            this.radioButtonAdvancedRockTypes.TabIndex = 20;
            this.radioButtonAdvancedRockTypes.TabStop = true;
            this.radioButtonAdvancedRockTypes.Text = "Use advanced rock types";
            this.radioButtonAdvancedRockTypes.UseVisualStyleBackColor = true;
            this.radioButtonAdvancedRockTypes.CheckedChanged += new System.EventHandler(this.radioButtonAdvancedRockTypes_CheckedChanged);
            // 
            // radioButtonEasyRockType
            // 
            this.radioButtonEasyRockType.AutoSize = true;
            this.radioButtonEasyRockType.Location = new System.Drawing.Point(7, 11);
            this.radioButtonEasyRockType.Name = "radioButtonEasyRockType";
            this.radioButtonEasyRockType.Size = new System.Drawing.Size(124, 17);
            this.radioButtonEasyRockType.TabIndex = 20;
            this.radioButtonEasyRockType.TabStop = true;
            this.radioButtonEasyRockType.Text = "Use basic rock types";
            this.radioButtonEasyRockType.UseVisualStyleBackColor = true;
            this.radioButtonEasyRockType.CheckedChanged += new System.EventHandler(this.radioButtonEasyRockType_CheckedChanged);
            // 
            // panelDates
            // 
            this.panelDates.Controls.Add(this.panelAtEndOfPlan);
            this.panelDates.Controls.Add(this.checkBoxProduceAllFirstDay);
            this.panelDates.Controls.Add(this.checkBoxClearAmountEachPeriod);
            this.panelDates.Controls.Add(this.comboBoxIntervalLength);
            this.panelDates.Controls.Add(this.labelIntervalLength);
            this.panelDates.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDates.Location = new System.Drawing.Point(3, 113);
            this.panelDates.Name = "panelDates";
            this.panelDates.Size = new System.Drawing.Size(468, 149);
            this.panelDates.TabIndex = 2;
            // 
            // radioButtonProduceAsLastPeriod
            // 
            this.radioButtonProduceAsLastPeriod.AutoSize = true;
            this.radioButtonProduceAsLastPeriod.Location = new System.Drawing.Point(83, 49);
            this.radioButtonProduceAsLastPeriod.Name = "radioButtonProduceAsLastPeriod";
            this.radioButtonProduceAsLastPeriod.Size = new System.Drawing.Size(130, 17);
            this.radioButtonProduceAsLastPeriod.TabIndex = 20;
            this.radioButtonProduceAsLastPeriod.TabStop = true;
            this.radioButtonProduceAsLastPeriod.Text = "Produce as last period";
            this.radioButtonProduceAsLastPeriod.UseVisualStyleBackColor = true;
            this.radioButtonProduceAsLastPeriod.CheckedChanged += new System.EventHandler(this.radioButtonProduceAsLastPeriod_CheckedChanged);
            // 
            // radioButtonProduceUnlimited
            // 
            this.radioButtonProduceUnlimited.AutoSize = true;
            this.radioButtonProduceUnlimited.Location = new System.Drawing.Point(83, 26);
            this.radioButtonProduceUnlimited.Name = "radioButtonProduceUnlimited";
            this.radioButtonProduceUnlimited.Size = new System.Drawing.Size(109, 17);
            this.radioButtonProduceUnlimited.TabIndex = 20;
            this.radioButtonProduceUnlimited.TabStop = true;
            this.radioButtonProduceUnlimited.Text = "Produce unlimited";
            this.radioButtonProduceUnlimited.UseVisualStyleBackColor = true;
            this.radioButtonProduceUnlimited.CheckedChanged += new System.EventHandler(this.radioButtonProduceUnlimited_CheckedChanged);
            // 
            // radioButtonDoNothing
            // 
            this.radioButtonDoNothing.AutoSize = true;
            this.radioButtonDoNothing.Location = new System.Drawing.Point(83, 3);
            this.radioButtonDoNothing.Name = "radioButtonDoNothing";
            this.radioButtonDoNothing.Size = new System.Drawing.Size(77, 17);
            this.radioButtonDoNothing.TabIndex = 20;
            this.radioButtonDoNothing.TabStop = true;
            this.radioButtonDoNothing.Text = "Do nothing";
            this.radioButtonDoNothing.UseVisualStyleBackColor = true;
            this.radioButtonDoNothing.CheckedChanged += new System.EventHandler(this.radioButtonDoNothing_CheckedChanged);
            // 
            // checkBoxProduceAllFirstDay
            // 
            this.checkBoxProduceAllFirstDay.Location = new System.Drawing.Point(8, 55);
            this.checkBoxProduceAllFirstDay.Name = "checkBoxProduceAllFirstDay";
            this.checkBoxProduceAllFirstDay.Size = new System.Drawing.Size(192, 16);
            this.checkBoxProduceAllFirstDay.TabIndex = 3;
            this.checkBoxProduceAllFirstDay.Text = "Produce all the first day";
            this.checkBoxProduceAllFirstDay.CheckedChanged += new System.EventHandler(this.checkBoxProduceAllFirstDay_CheckedChanged);
            // 
            // checkBoxClearAmountEachPeriod
            // 
            this.checkBoxClearAmountEachPeriod.Location = new System.Drawing.Point(8, 33);
            this.checkBoxClearAmountEachPeriod.Name = "checkBoxClearAmountEachPeriod";
            this.checkBoxClearAmountEachPeriod.Size = new System.Drawing.Size(192, 16);
            this.checkBoxClearAmountEachPeriod.TabIndex = 3;
            this.checkBoxClearAmountEachPeriod.Text = "Clear current amount each period";
            this.checkBoxClearAmountEachPeriod.CheckedChanged += new System.EventHandler(this.checkBoxClearAmountEachPeriod_CheckedChanged);
            // 
            // comboBoxIntervalLength
            // 
            this.comboBoxIntervalLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIntervalLength.Location = new System.Drawing.Point(104, 6);
            this.comboBoxIntervalLength.Name = "comboBoxIntervalLength";
            this.comboBoxIntervalLength.Size = new System.Drawing.Size(96, 21);
            this.comboBoxIntervalLength.TabIndex = 2;
            this.comboBoxIntervalLength.SelectedIndexChanged += new System.EventHandler(this.comboBoxIntervalLength_SelectedIndexChanged);
            // 
            // labelIntervalLength
            // 
            this.labelIntervalLength.Location = new System.Drawing.Point(8, 9);
            this.labelIntervalLength.Name = "labelIntervalLength";
            this.labelIntervalLength.Size = new System.Drawing.Size(96, 16);
            this.labelIntervalLength.TabIndex = 5;
            this.labelIntervalLength.Text = "Interval length:";
            // 
            // labelEndOfPlanAction
            // 
            this.labelEndOfPlanAction.Location = new System.Drawing.Point(1, 3);
            this.labelEndOfPlanAction.Name = "labelEndOfPlanAction";
            this.labelEndOfPlanAction.Size = new System.Drawing.Size(96, 16);
            this.labelEndOfPlanAction.TabIndex = 3;
            this.labelEndOfPlanAction.Text = "At end of plan:";
            // 
            // dateTimePickerEnddate
            // 
            this.dateTimePickerEnddate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerEnddate.Location = new System.Drawing.Point(115, 20);
            this.dateTimePickerEnddate.Name = "dateTimePickerEnddate";
            this.dateTimePickerEnddate.Size = new System.Drawing.Size(80, 20);
            this.dateTimePickerEnddate.TabIndex = 1;
            this.dateTimePickerEnddate.ValueChanged += new System.EventHandler(this.dateTimePickerEnddate_ValueChanged);
            // 
            // buttonFullYear
            // 
            this.buttonFullYear.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonFullYear.Location = new System.Drawing.Point(159, 1);
            this.buttonFullYear.Name = "buttonFullYear";
            this.buttonFullYear.Size = new System.Drawing.Size(56, 16);
            this.buttonFullYear.TabIndex = 21;
            this.buttonFullYear.Text = "Full year";
            this.buttonFullYear.UseCompatibleTextRendering = true;
            this.buttonFullYear.Click += new System.EventHandler(this.buttonFullYear_Click);
            // 
            // dateTimePickerStartdate
            // 
            this.dateTimePickerStartdate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerStartdate.Location = new System.Drawing.Point(6, 20);
            this.dateTimePickerStartdate.Name = "dateTimePickerStartdate";
            this.dateTimePickerStartdate.Size = new System.Drawing.Size(80, 20);
            this.dateTimePickerStartdate.TabIndex = 0;
            this.dateTimePickerStartdate.ValueChanged += new System.EventHandler(this.dateTimePickerStartdate_ValueChanged);
            // 
            // labelPlanDates
            // 
            this.labelPlanDates.Location = new System.Drawing.Point(3, 1);
            this.labelPlanDates.Name = "labelPlanDates";
            this.labelPlanDates.Size = new System.Drawing.Size(175, 16);
            this.labelPlanDates.TabIndex = 2;
            this.labelPlanDates.Text = "Dates for start and end of plan:";
            // 
            // labelTo
            // 
            this.labelTo.Location = new System.Drawing.Point(92, 24);
            this.labelTo.Name = "labelTo";
            this.labelTo.Size = new System.Drawing.Size(28, 15);
            this.labelTo.TabIndex = 2;
            this.labelTo.Text = "to";
            // 
            // panelPeriods
            // 
            this.panelPeriods.AutoSize = true;
            this.panelPeriods.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelPeriods.Controls.Add(this.radioButtonProduceOnlySetPeriods);
            this.panelPeriods.Controls.Add(this.netFlexGridPeriods);
            this.panelPeriods.Controls.Add(this.buttonAddPeriod);
            this.panelPeriods.Controls.Add(this.radioButtonProduceAlways);
            this.panelPeriods.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPeriods.Location = new System.Drawing.Point(3, 262);
            this.panelPeriods.Name = "panelPeriods";
            this.panelPeriods.Size = new System.Drawing.Size(468, 73);
            this.panelPeriods.TabIndex = 20;
            // 
            // radioButtonProduceOnlySetPeriods
            // 
            this.radioButtonProduceOnlySetPeriods.AutoSize = true;
            this.radioButtonProduceOnlySetPeriods.Location = new System.Drawing.Point(8, 26);
            this.radioButtonProduceOnlySetPeriods.Name = "radioButtonProduceOnlySetPeriods";
            this.radioButtonProduceOnlySetPeriods.Size = new System.Drawing.Size(156, 17);
            this.radioButtonProduceOnlySetPeriods.TabIndex = 20;
            this.radioButtonProduceOnlySetPeriods.TabStop = true;
            this.radioButtonProduceOnlySetPeriods.Text = "Produce only these periods:";
            this.radioButtonProduceOnlySetPeriods.UseVisualStyleBackColor = true;
            this.radioButtonProduceOnlySetPeriods.CheckedChanged += new System.EventHandler(this.radioButtonProduceOnlySetPeriods_CheckedChanged);
            // 
            // netFlexGridPeriods
            // 
            this.netFlexGridPeriods.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridPeriods.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridPeriods.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridPeriods.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridPeriods.AutoAdjustSize = false;
            this.netFlexGridPeriods.AutoClipboard = true;
            this.netFlexGridPeriods.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataAndColumnHeaders;
            this.netFlexGridPeriods.ColumnInfo = resources.GetString("netFlexGridPeriods.ColumnInfo");
            this.netFlexGridPeriods.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.netFlexGridPeriods.EnableContextMenu = true;
            this.netFlexGridPeriods.Enabled = false;
            this.netFlexGridPeriods.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridPeriods.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridPeriods.Location = new System.Drawing.Point(20, 49);
            this.netFlexGridPeriods.Name = "netFlexGridPeriods";
            this.netFlexGridPeriods.Rows.Count = 1;
            this.netFlexGridPeriods.Rows.DefaultSize = 19;
            this.netFlexGridPeriods.Size = new System.Drawing.Size(249, 21);
            this.netFlexGridPeriods.StyleInfo = resources.GetString("netFlexGridPeriods.StyleInfo");
            this.netFlexGridPeriods.TabIndex = 1;
            this.netFlexGridPeriods.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridPeriods_CellChanged);
            this.netFlexGridPeriods.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridPeriods_OwnerDrawCell);
            // 
            // buttonAddPeriod
            // 
            this.buttonAddPeriod.Location = new System.Drawing.Point(170, 27);
            this.buttonAddPeriod.Name = "buttonAddPeriod";
            this.buttonAddPeriod.Size = new System.Drawing.Size(48, 16);
            this.buttonAddPeriod.TabIndex = 19;
            this.buttonAddPeriod.Text = "Add";
            this.buttonAddPeriod.UseCompatibleTextRendering = true;
            this.buttonAddPeriod.Visible = false;
            this.buttonAddPeriod.Click += new System.EventHandler(this.buttonAddPeriod_Click);
            // 
            // radioButtonProduceAlways
            // 
            this.radioButtonProduceAlways.AutoSize = true;
            this.radioButtonProduceAlways.Location = new System.Drawing.Point(8, 3);
            this.radioButtonProduceAlways.Name = "radioButtonProduceAlways";
            this.radioButtonProduceAlways.Size = new System.Drawing.Size(181, 17);
            this.radioButtonProduceAlways.TabIndex = 20;
            this.radioButtonProduceAlways.TabStop = true;
            this.radioButtonProduceAlways.Text = "Produce during all periods in plan";
            this.radioButtonProduceAlways.UseVisualStyleBackColor = true;
            this.radioButtonProduceAlways.CheckedChanged += new System.EventHandler(this.radioButtonProduceAlways_CheckedChanged);
            // 
            // netFlexGridProduction
            // 
            this.netFlexGridProduction.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridProduction.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridProduction.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridProduction.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridProduction.AutoAdjustSize = false;
            this.netFlexGridProduction.AutoClipboard = true;
            this.netFlexGridProduction.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataAndColumnHeaders;
            this.netFlexGridProduction.ColumnInfo = "1,1,0,0,0,85,Columns:0{Width:88;}\t";
            this.netFlexGridProduction.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.netFlexGridProduction.EnableContextMenu = true;
            this.netFlexGridProduction.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridProduction.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridProduction.Location = new System.Drawing.Point(6, 32);
            this.netFlexGridProduction.Name = "netFlexGridProduction";
            this.netFlexGridProduction.Rows.Count = 2;
            this.netFlexGridProduction.Rows.DefaultSize = 19;
            this.netFlexGridProduction.Rows.Fixed = 2;
            this.netFlexGridProduction.Size = new System.Drawing.Size(460, 39);
            this.netFlexGridProduction.StyleInfo = resources.GetString("netFlexGridProduction.StyleInfo");
            this.netFlexGridProduction.TabIndex = 4;
            this.netFlexGridProduction.AfterScroll += new C1.Win.C1FlexGrid.RangeEventHandler(this.netFlexGridProduction_AfterScroll);
            this.netFlexGridProduction.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.netFlexGridProduction_AfterRowColChange);
            this.netFlexGridProduction.RowColChange += new System.EventHandler(this.netFlexGridProduction_RowColChange);
            this.netFlexGridProduction.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridProduction_CellChanged);
            this.netFlexGridProduction.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridProduction_OwnerDrawCell);
            this.netFlexGridProduction.MouseUp += new System.Windows.Forms.MouseEventHandler(this.netFlexGridProduction_MouseUp);
            // 
            // labelProduction
            // 
            this.labelProduction.Location = new System.Drawing.Point(3, 13);
            this.labelProduction.Name = "labelProduction";
            this.labelProduction.Size = new System.Drawing.Size(173, 16);
            this.labelProduction.TabIndex = 7;
            this.labelProduction.Text = "Production (t):";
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
            this.buttonOK.Location = new System.Drawing.Point(166, 430);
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
            this.buttonCancel.Location = new System.Drawing.Point(246, 430);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            // 
            // panelExceptions
            // 
            this.panelExceptions.Controls.Add(this.buttonAddException);
            this.panelExceptions.Controls.Add(this.netFlexGridDateExceptions);
            this.panelExceptions.Controls.Add(this.labelDateExceptions);
            this.panelExceptions.Controls.Add(this.netFlexGridWeekdays2Run);
            this.panelExceptions.Controls.Add(this.labelWeekdays2Run);
            this.panelExceptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelExceptions.Location = new System.Drawing.Point(0, 0);
            this.panelExceptions.Name = "panelExceptions";
            this.panelExceptions.Size = new System.Drawing.Size(474, 386);
            this.panelExceptions.TabIndex = 20;
            // 
            // buttonAddException
            // 
            this.buttonAddException.Location = new System.Drawing.Point(160, 193);
            this.buttonAddException.Name = "buttonAddException";
            this.buttonAddException.Size = new System.Drawing.Size(48, 16);
            this.buttonAddException.TabIndex = 2;
            this.buttonAddException.Text = "Add";
            this.buttonAddException.UseCompatibleTextRendering = true;
            this.buttonAddException.Click += new System.EventHandler(this.buttonAddException_Click);
            // 
            // netFlexGridDateExceptions
            // 
            this.netFlexGridDateExceptions.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridDateExceptions.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridDateExceptions.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridDateExceptions.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridDateExceptions.AutoAdjustSize = false;
            this.netFlexGridDateExceptions.AutoClipboard = true;
            this.netFlexGridDateExceptions.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataAndColumnHeaders;
            this.netFlexGridDateExceptions.ColumnInfo = resources.GetString("netFlexGridDateExceptions.ColumnInfo");
            this.netFlexGridDateExceptions.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.netFlexGridDateExceptions.EnableContextMenu = true;
            this.netFlexGridDateExceptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridDateExceptions.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridDateExceptions.Location = new System.Drawing.Point(8, 209);
            this.netFlexGridDateExceptions.Name = "netFlexGridDateExceptions";
            this.netFlexGridDateExceptions.Rows.Count = 1;
            this.netFlexGridDateExceptions.Rows.DefaultSize = 19;
            this.netFlexGridDateExceptions.Size = new System.Drawing.Size(200, 21);
            this.netFlexGridDateExceptions.StyleInfo = resources.GetString("netFlexGridDateExceptions.StyleInfo");
            this.netFlexGridDateExceptions.TabIndex = 1;
            this.netFlexGridDateExceptions.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridDateExceptions_CellChanged);
            this.netFlexGridDateExceptions.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridDateExceptions_OwnerDrawCell);
            // 
            // labelDateExceptions
            // 
            this.labelDateExceptions.Location = new System.Drawing.Point(8, 193);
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
            this.netFlexGridWeekdays2Run.AutoClipboard = true;
            this.netFlexGridWeekdays2Run.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataAndColumnHeaders;
            this.netFlexGridWeekdays2Run.ColumnInfo = resources.GetString("netFlexGridWeekdays2Run.ColumnInfo");
            this.netFlexGridWeekdays2Run.EnableContextMenu = true;
            this.netFlexGridWeekdays2Run.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridWeekdays2Run.Location = new System.Drawing.Point(8, 24);
            this.netFlexGridWeekdays2Run.Name = "netFlexGridWeekdays2Run";
            this.netFlexGridWeekdays2Run.Rows.Count = 8;
            this.netFlexGridWeekdays2Run.Rows.DefaultSize = 19;
            this.netFlexGridWeekdays2Run.Size = new System.Drawing.Size(137, 166);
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
            // buttonRemoveRock
            // 
            this.buttonRemoveRock.Enabled = false;
            this.buttonRemoveRock.Location = new System.Drawing.Point(253, 13);
            this.buttonRemoveRock.Name = "buttonRemoveRock";
            this.buttonRemoveRock.Size = new System.Drawing.Size(61, 17);
            this.buttonRemoveRock.TabIndex = 19;
            this.buttonRemoveRock.Text = "Remove";
            this.buttonRemoveRock.UseCompatibleTextRendering = true;
            this.buttonRemoveRock.Visible = false;
            this.buttonRemoveRock.Click += new System.EventHandler(this.buttonRemoveRock_Click);
            // 
            // buttonAddRock
            // 
            this.buttonAddRock.Location = new System.Drawing.Point(182, 13);
            this.buttonAddRock.Name = "buttonAddRock";
            this.buttonAddRock.Size = new System.Drawing.Size(65, 17);
            this.buttonAddRock.TabIndex = 19;
            this.buttonAddRock.Text = "Add";
            this.buttonAddRock.UseCompatibleTextRendering = true;
            this.buttonAddRock.Visible = false;
            this.buttonAddRock.Click += new System.EventHandler(this.buttonAddRock_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPageRockTypes);
            this.tabControl1.Controls.Add(this.tabPagePeriodInfo);
            this.tabControl1.Controls.Add(this.tabPageExceptions);
            this.tabControl1.Controls.Add(this.tabPagePlan);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(482, 412);
            this.tabControl1.TabIndex = 20;
            // 
            // tabPageRockTypes
            // 
            this.tabPageRockTypes.Controls.Add(this.button1);
            this.tabPageRockTypes.Controls.Add(this.panelRockType);
            this.tabPageRockTypes.Location = new System.Drawing.Point(4, 22);
            this.tabPageRockTypes.Name = "tabPageRockTypes";
            this.tabPageRockTypes.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageRockTypes.Size = new System.Drawing.Size(474, 386);
            this.tabPageRockTypes.TabIndex = 0;
            this.tabPageRockTypes.Text = "Rock types";
            this.tabPageRockTypes.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(312, 124);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 21;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // tabPagePeriodInfo
            // 
            this.tabPagePeriodInfo.Controls.Add(this.panelPeriods);
            this.tabPagePeriodInfo.Controls.Add(this.panelDates);
            this.tabPagePeriodInfo.Controls.Add(this.panelPeriodWithoutDates);
            this.tabPagePeriodInfo.Controls.Add(this.panelPeriodWithDates);
            this.tabPagePeriodInfo.Controls.Add(this.panelPeriodType);
            this.tabPagePeriodInfo.Location = new System.Drawing.Point(4, 22);
            this.tabPagePeriodInfo.Name = "tabPagePeriodInfo";
            this.tabPagePeriodInfo.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePeriodInfo.Size = new System.Drawing.Size(474, 386);
            this.tabPagePeriodInfo.TabIndex = 1;
            this.tabPagePeriodInfo.Text = "Period info";
            this.tabPagePeriodInfo.UseVisualStyleBackColor = true;
            this.tabPagePeriodInfo.Resize += new System.EventHandler(this.tabPagePeriodInfo_Resize);
            // 
            // panelPeriodWithoutDates
            // 
            this.panelPeriodWithoutDates.Controls.Add(this.textBoxPeriods);
            this.panelPeriodWithoutDates.Controls.Add(this.labelPeriods);
            this.panelPeriodWithoutDates.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPeriodWithoutDates.Location = new System.Drawing.Point(3, 87);
            this.panelPeriodWithoutDates.Name = "panelPeriodWithoutDates";
            this.panelPeriodWithoutDates.Size = new System.Drawing.Size(468, 26);
            this.panelPeriodWithoutDates.TabIndex = 21;
            // 
            // textBoxPeriods
            // 
            this.textBoxPeriods.Location = new System.Drawing.Point(56, 1);
            this.textBoxPeriods.Name = "textBoxPeriods";
            this.textBoxPeriods.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((object)(new decimal(new int[] {
                            1,
                            0,
                            0,
                            0}))), null, true, true)});
            this.textBoxPeriods.Size = new System.Drawing.Size(157, 20);
            this.textBoxPeriods.TabIndex = 5;
            this.textBoxPeriods.Tag = null;
            this.textBoxPeriods.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxPeriods.TextChanged += new System.EventHandler(this.textBoxPeriods_TextChanged);
            // 
            // labelPeriods
            // 
            this.labelPeriods.Location = new System.Drawing.Point(3, 4);
            this.labelPeriods.Name = "labelPeriods";
            this.labelPeriods.Size = new System.Drawing.Size(96, 16);
            this.labelPeriods.TabIndex = 4;
            this.labelPeriods.Text = "Periods:";
            // 
            // panelPeriodWithDates
            // 
            this.panelPeriodWithDates.Controls.Add(this.dateTimePickerEnddate);
            this.panelPeriodWithDates.Controls.Add(this.labelPlanDates);
            this.panelPeriodWithDates.Controls.Add(this.labelTo);
            this.panelPeriodWithDates.Controls.Add(this.dateTimePickerStartdate);
            this.panelPeriodWithDates.Controls.Add(this.buttonFullYear);
            this.panelPeriodWithDates.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPeriodWithDates.Location = new System.Drawing.Point(3, 34);
            this.panelPeriodWithDates.Name = "panelPeriodWithDates";
            this.panelPeriodWithDates.Size = new System.Drawing.Size(468, 53);
            this.panelPeriodWithDates.TabIndex = 22;
            // 
            // panelPeriodType
            // 
            this.panelPeriodType.Controls.Add(this.comboBoxPeriodType);
            this.panelPeriodType.Controls.Add(this.labelPeriodType);
            this.panelPeriodType.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPeriodType.Location = new System.Drawing.Point(3, 3);
            this.panelPeriodType.Name = "panelPeriodType";
            this.panelPeriodType.Size = new System.Drawing.Size(468, 31);
            this.panelPeriodType.TabIndex = 23;
            // 
            // comboBoxPeriodType
            // 
            this.comboBoxPeriodType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxPeriodType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPeriodType.FormattingEnabled = true;
            this.comboBoxPeriodType.Location = new System.Drawing.Point(93, 3);
            this.comboBoxPeriodType.Name = "comboBoxPeriodType";
            this.comboBoxPeriodType.Size = new System.Drawing.Size(372, 21);
            this.comboBoxPeriodType.TabIndex = 3;
            this.comboBoxPeriodType.SelectedIndexChanged += new System.EventHandler(this.comboBoxPeriodType_SelectedIndexChanged);
            // 
            // labelPeriodType
            // 
            this.labelPeriodType.Location = new System.Drawing.Point(2, 6);
            this.labelPeriodType.Name = "labelPeriodType";
            this.labelPeriodType.Size = new System.Drawing.Size(96, 16);
            this.labelPeriodType.TabIndex = 4;
            this.labelPeriodType.Text = "Period type:";
            // 
            // tabPageExceptions
            // 
            this.tabPageExceptions.Controls.Add(this.panelExceptions);
            this.tabPageExceptions.Location = new System.Drawing.Point(4, 22);
            this.tabPageExceptions.Name = "tabPageExceptions";
            this.tabPageExceptions.Size = new System.Drawing.Size(474, 386);
            this.tabPageExceptions.TabIndex = 2;
            this.tabPageExceptions.Text = "Exceptions";
            this.tabPageExceptions.UseVisualStyleBackColor = true;
            // 
            // tabPagePlan
            // 
            this.tabPagePlan.Controls.Add(this.labelProduction);
            this.tabPagePlan.Controls.Add(this.netFlexGridProduction);
            this.tabPagePlan.Controls.Add(this.buttonAddRock);
            this.tabPagePlan.Controls.Add(this.buttonRemoveRock);
            this.tabPagePlan.Location = new System.Drawing.Point(4, 22);
            this.tabPagePlan.Name = "tabPagePlan";
            this.tabPagePlan.Size = new System.Drawing.Size(474, 386);
            this.tabPagePlan.TabIndex = 3;
            this.tabPagePlan.Text = "Production plan";
            this.tabPagePlan.UseVisualStyleBackColor = true;
            // 
            // panelAtEndOfPlan
            // 
            this.panelAtEndOfPlan.Controls.Add(this.radioButtonDoNothing);
            this.panelAtEndOfPlan.Controls.Add(this.radioButtonProduceAsLastPeriod);
            this.panelAtEndOfPlan.Controls.Add(this.labelEndOfPlanAction);
            this.panelAtEndOfPlan.Controls.Add(this.radioButtonProduceUnlimited);
            this.panelAtEndOfPlan.Location = new System.Drawing.Point(3, 80);
            this.panelAtEndOfPlan.Name = "panelAtEndOfPlan";
            this.panelAtEndOfPlan.Size = new System.Drawing.Size(248, 69);
            this.panelAtEndOfPlan.TabIndex = 21;
            // 
            // ProductionPlanForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(501, 462);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ProductionPlanForm";
            this.Text = "Production Plan";
            this.Load += new System.EventHandler(this.ProductionPlanForm_Load);
            this.panelRockType.ResumeLayout(false);
            this.panelRockType.PerformLayout();
            this.panelDates.ResumeLayout(false);
            this.panelPeriods.ResumeLayout(false);
            this.panelPeriods.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProduction)).EndInit();
            this.panelExceptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridDateExceptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridWeekdays2Run)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPageRockTypes.ResumeLayout(false);
            this.tabPagePeriodInfo.ResumeLayout(false);
            this.tabPagePeriodInfo.PerformLayout();
            this.panelPeriodWithoutDates.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPeriods)).EndInit();
            this.panelPeriodWithDates.ResumeLayout(false);
            this.panelPeriodType.ResumeLayout(false);
            this.tabPageExceptions.ResumeLayout(false);
            this.tabPagePlan.ResumeLayout(false);
            this.panelAtEndOfPlan.ResumeLayout(false);
            this.panelAtEndOfPlan.PerformLayout();
            this.ResumeLayout(false);

    }

        #endregion

    }
}
