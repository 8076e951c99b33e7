/*
 * Edits one special pass location in a modal form. The constructor loads the controls from a clone
 * of the location with events switched off. After that, edits set a dirty flag, and the pass
 * count, period count and fill-order cells also change the clone at once and rebuild their grids.
 * OK, or Yes on the cancel prompt, runs SaveData, which checks the input and writes every control
 * value first into the clone and then into the original location. The fill-rate, pass-data and
 * automatic-amount grids are grown to fit their rows, and the panels and the form are resized by
 * the same deltas. EnableEvents and m_Dirty are the shared state that keeps loading from counting
 * as an edit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using PelviNor;
using SyvoLia.Baseclasses;
using NETFlexGrid;
using static SyvoLia.Baseclasses.Activity;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Summary description for Properties for special pass locations.
	/// </summary>
	public class PropertySpecialPass : System.Windows.Forms.Form
	{
		/// <summary>
		/// Working copy of the location. The constructor sets it to loc, and LoadData then replaces
		/// it with a clone. The pass-count, fill-order and period-count handlers write into it
		/// directly, so those edits reach the caller's object only through SaveData.
		/// </summary>
		GraphicSpecialPassLocation TheLocation = null;
		/// <summary>
		/// The object handed to the constructor. SaveData writes into it on its second pass.
		/// </summary>
		GraphicSpecialPassLocation OriginalLocation = null;
		/// <summary>
		/// Set by ControlValueChanged and cleared at the end of LoadData. It is read through Dirty
		/// and by the cancel prompt.
		/// </summary>
		bool m_Dirty = false;
		/// <summary>
		/// Checked by the grid CellChanged handlers and the pass and period handlers.
		/// ControlValueChanged does not check it, so controls wired straight to it still set
		/// m_Dirty while loading, which is why LoadData clears the flag last.
		/// </summary>
		bool EnableEvents = true;
		/// <summary>
		/// The period count last applied to TheLocation.AutomaticEmptyList. It is compared with the
		/// field's new value to decide between adding and removing periods.
		/// </summary>
		int NumberOfAmountPeriods;
		/// <summary>
		/// May be null. SaveData calls it only after a successful save while Dirty is set.
		/// </summary>
		DirtyDelegate DirtyCallback;
		/// <summary>
		/// Lower bound for panelCommon's height. LoadData sets it, and FillPassData adds every grid
		/// height change to it, both growth and shrinkage.
		/// </summary>
		private int MinimumCommonHeight = 0;
		private System.Windows.Forms.ComboBox comboBoxExtraBufferLocation;
		private System.Windows.Forms.Label labelExtraBufferLocation;
		private System.Windows.Forms.CheckBox checkBoxCompleteAutomaticEmpty;
		/// <summary>
		/// Init sets its ValueFactor to the kilos-to-tonnes factor. Its Dirty flag decides whether
		/// SaveData copies the schedule.
		/// </summary>
		private TimeScheduleControl timeScheduleControl1;
		private C1.Win.C1Input.C1NumericEdit textBoxUserPriority;
		private System.Windows.Forms.Label labelUserPriority;
		private C1.Win.C1Input.C1NumericEdit textBoxAutomaticPeriods;
		private System.Windows.Forms.Label labelMinimumAmountToFill;
		private C1.Win.C1Input.C1NumericEdit textBoxMinimumAmountToFill;
		private System.Windows.Forms.Label labelLoadingTransportCaption;
		private System.Windows.Forms.Label labelTransportCaption2;
		private System.Windows.Forms.Label labelTransportCaption1;
		private System.Windows.Forms.Label labelTopProduction;
		private System.Windows.Forms.Label labelTopProductionDuration;
		private System.Windows.Forms.Label labelNumberOfPasses;
		private System.Windows.Forms.Label labelCapacityPerPass;
		private System.Windows.Forms.Label labelFillRate;
		private System.Windows.Forms.Label labelAverageTimeBetweenTopProduction;
		private System.Windows.Forms.Label labelExtraLoadingTime;
		private C1.Win.C1Input.C1NumericEdit textBoxExtraLoadingTime;
		private System.Windows.Forms.Label label1;
		private C1.Win.C1Input.C1NumericEdit textBoxMaxDatePrio;
		private System.Windows.Forms.Label label4;
		private C1.Win.C1Input.C1NumericEdit textBoxMaxPriority;
		private System.Windows.Forms.CheckBox checkBoxEnableLTStatistics;
		private System.Windows.Forms.Label labelAmountAtStart;
		private C1.Win.C1Input.C1NumericEdit textBoxAmountAtStart;
		/// <summary>
		/// Lower bound for panelAutomatic's height. It is taken in LoadData before the first
		/// PrintAutomaticAmounts, which then adds each change in grid height.
		/// </summary>
		int MinimumAutomaticHeight = 0;
        private C1.Win.C1Input.C1NumericEdit textBoxNumberOfPasses;
        /// <summary>
        /// Row 0 is the header. Cells are addressed by the column captions PassNumber, FillOrder
        /// and Dependencies.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGridPassData;
        private C1.Win.C1Input.C1NumericEdit textBoxCapacity;
        private NETFlexGrid.NETFlexGrid netFlexGridFillRate;
        private System.Windows.Forms.Label labelPassData;
        private System.Windows.Forms.Label labelAvailability;
        private C1.Win.C1Input.C1NumericEdit textBoxAvailability;
        private C1.Win.C1Input.C1NumericEdit textBoxAverageTimeBetweenTop;
        private C1.Win.C1Input.C1NumericEdit textBoxTopProduction;
        private C1.Win.C1Input.C1NumericEdit textBoxTopProductionDuration;
		private System.Windows.Forms.CheckBox checkBoxMaintainAverageProduction;
        private C1.Win.C1Input.C1NumericEdit textBoxProductionInterval;
		private System.Windows.Forms.Label labelProductionInterval;
		private System.Windows.Forms.Label labelRockToProduce;
		private System.Windows.Forms.ComboBox comboBoxRockToProduce;
		private System.Windows.Forms.CheckBox checkBoxAlwaysProduce;
		private System.Windows.Forms.DateTimePicker dateTimePickerStartDate;
		private System.Windows.Forms.DateTimePicker dateTimePickerEndDate;
		private System.Windows.Forms.Label labelLine;
		private System.Windows.Forms.Label labelBetween;
		private System.Windows.Forms.CheckBox checkBoxAlwaysTransport;
		private System.Windows.Forms.DateTimePicker dateTimePickerTransportStartDate;
		private System.Windows.Forms.DateTimePicker dateTimePickerTransportEndDate;
		private ExtendedPanel.ExtendedPanel panelAutomatic;
		private C1.Win.C1Input.C1NumericEdit textBoxAutomaticChans;
		private System.Windows.Forms.Label labelAutomaticChans;
		private System.Windows.Forms.Label labelAutomaticTime;
		private C1.Win.C1Input.C1NumericEdit textBoxAutomaticTime;
        /// <summary>
        /// Row i + 1 holds item i of TheLocation.AutomaticEmptyList, in the sorted order. Columns
        /// are addressed as AlwaysUse, StartDate, EndDate and Amount.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGridAutomaticAmount;
        private System.Windows.Forms.Label labelAutomaticPeriods;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		/// <summary>
		/// Holds its own copy of the loading and transport activity and its own Dirty flag.
		/// SaveData asks it to write into each target location's LoadingAndTransportActivity.
		/// </summary>
		private ActivityControl activityLoadAndTransport;
		private ExtendedPanel.ExtendedPanel panelCommon;
		private ExtendedPanel.ExtendedPanel panelLoadingTransport;
		private System.Windows.Forms.Label labelMineArea;
		private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
		/// <summary>
		/// The designer sets DialogResult.OK on this button, so the form closes after the click
		/// unless IDOK_Click sets None.
		/// </summary>
		private System.Windows.Forms.Button IDOK;
		private System.Windows.Forms.Button IDCancel;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Orders automatic-empty periods by month, then day, and ignores the year, so 15 March
        /// sorts before 1 June whatever years the dates carry.
        /// </summary>
        class AutomaticEmptySorter : IComparer
        {
            #region IComparer Members

            /// <summary>
            /// Casts without a type check, so the list must hold only AutomaticEmptyObject items.
            /// When the months are equal the days decide: 20 April against 5 April returns 20 - 5 =
            /// 15, which puts x after y. Equal month and day returns 0.
            /// </summary>
            public int Compare(object x, object y)
            {
                AutomaticEmptyObject ax = (AutomaticEmptyObject)x;
                AutomaticEmptyObject ay = (AutomaticEmptyObject)y;
                if (ax.StartDuringYear.Month == ay.StartDuringYear.Month)
                    return ax.StartDuringYear.Day - ay.StartDuringYear.Day;
                else
                    return ax.StartDuringYear.Month - ay.StartDuringYear.Month;
	        }
	        #endregion
        }

		/// <summary>
		/// Loads a location into the form. After construction, loc itself is changed only through
		/// SaveData, apart from the date defaults LoadData writes into it.
		/// </summary>
		public PropertySpecialPass(GraphicSpecialPassLocation loc, DirtyDelegate dirtyCallback)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Events stay off while the controls are loaded, so the ValueChanged handlers neither
			// mark the dialog dirty nor rebuild the grids from half-loaded data.
			EnableEvents = false;
			DirtyCallback = dirtyCallback;

			TheLocation = loc;
			// Init runs first, so the unit captions and the schedule control's ValueFactor are set
			// before LoadData fills any values.
			Init();
			LoadData(loc);
			EnableEvents = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is disposed only on an explicit Dispose, not from the finalizer path
			// where disposing is false.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Initialize graphics
		/// </summary>
		private void Init()
		{
			// Colours, unit text and icon come from DataStorage.Instance when the form opens. The
			// formatted captions replace the designer's fixed "(t)" labels.
			this.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelCommon.BackColor = DataStorage.Instance.FrameBackgroundColor;
			this.panelAutomatic.BackColor = DataStorage.Instance.FrameBackgroundColor;
			this.panelLoadingTransport.BackColor = DataStorage.Instance.FrameBackgroundColor;
			activityLoadAndTransport.PanelColor = DataStorage.Instance.FrameBackgroundColor;
			timeScheduleControl1.ValueFactor = DataStorage.Instance.Settings.FactorKilos2Tonnes;
			this.labelMinimumAmountToFill.Text = string.Format("Min allowed amount ({0})", DataStorage.Instance.Settings.TonString);
			this.labelTopProduction.Text = string.Format("Top production ({0})", DataStorage.Instance.Settings.TonString);
			this.labelCapacityPerPass.Text = string.Format("Capacity/pass ({0})", DataStorage.Instance.Settings.TonString);
			this.labelFillRate.Text = string.Format("Fill rate ({0}/h)", DataStorage.Instance.Settings.TonString);
			this.labelAmountAtStart.Text = string.Format("Amount at start ({0})", DataStorage.Instance.Settings.TonString);
			// With no DialogIcon the form keeps its default icon.
			if (DataStorage.DialogIcon != null)
				Icon = DataStorage.DialogIcon;
		}

		/// <summary>
		/// Edits go into a clone (TheLocation), and loc is kept as OriginalLocation; SaveData later
		/// writes the form values into both.
		/// </summary>
		private void LoadData(GraphicSpecialPassLocation loc)
		{
			OriginalLocation = loc;
			TheLocation = (GraphicSpecialPassLocation)loc.Clone();
			this.textBoxName.Text = TheLocation.description;
			// From here on many values are read from loc rather than the clone. They are equal,
			// since the clone was just taken.
			this.textBoxMineArea.Value = loc.Area;
			this.textBoxUserPriority.Value = loc.UserPriority;
			this.textBoxNumberOfPasses.Value = loc.NumberOfPasses;
			// Stored in kilos and shown in tonnes through the settings' conversion.
			this.textBoxCapacity.Value = DataStorage.Instance.Settings.Convert2TonneFromKilos(loc.MaximumCapacityKilo);
			this.textBoxAvailability.Value = loc.Availability;
			this.textBoxTopProduction.Value = DataStorage.Instance.Settings.Convert2TonneFromKilos(loc.TopFillrate);
			// Seconds to hours as a double, so 5400 s shows as 1.5.
			this.textBoxTopProductionDuration.Value = loc.TopFillRateDurationSeconds / 3600.0;
			this.textBoxAverageTimeBetweenTop.Value = loc.AverageTimeBetweenTopFill / 3600.0;
			// Seconds to minutes, so 900 s shows as 15.
			this.textBoxProductionInterval.Value = loc.ProductionIntervalInSeconds / 60;
			this.checkBoxAlwaysProduce.Checked = loc.AlwaysProduce;
			// An unset date (DateTime.MinValue) is shown as today in the picker.
			if (loc.ProduceDates[0] == DateTime.MinValue)
				loc.ProduceDates[0] = DateTime.Now;
			if (loc.ProduceDates[1] == DateTime.MinValue)
				loc.ProduceDates[1] = DateTime.Now;
			this.dateTimePickerStartDate.Value = loc.ProduceDates[0];
			this.dateTimePickerEndDate.Value = loc.ProduceDates[1];
			this.checkBoxAlwaysTransport.Checked = loc.AlwaysTransport;
			if (loc.TransportDates[0] == DateTime.MinValue)
				loc.TransportDates[0] = DateTime.Now;
			if (loc.TransportDates[1] == DateTime.MinValue)
				loc.TransportDates[1] = DateTime.Now;
			this.dateTimePickerTransportStartDate.Value = loc.TransportDates[0];
			this.dateTimePickerTransportEndDate.Value = loc.TransportDates[1];
			// Reads TheLocation, so it has to run after the clone is made.
			FillRockToProduce();
			this.checkBoxMaintainAverageProduction.Checked = loc.MaintainAverageProduction;
			this.textBoxMinimumAmountToFill.Value = DataStorage.Instance.Settings.Convert2TonneFromKilos(loc.MinimumAllowedAmountToLoad);
			// Load values into the Value net fill rate
			int deltaHeight = (int)netFlexGridFillRate.Height;  // for adjust height in the form
			// Fill-rate values are shown in tonnes per hour with a factor of 1000 from the stored
			// kilos per hour.
			DataStorage.Instance.CreateActivityTimeTable(netFlexGridFillRate, loc.FillRateInKilosPerHour, ActivityTimeTypeEnum.TonnesPerHour, true, 1000.0, false, null);
			// Growth needed so every row shows: row height times row count minus current height.
			// With 17 px rows, 5 rows and a 24 px grid, it is 85 - 24 = 61 px. The labels, panels
			// and form below are pushed down by the same amount.
			deltaHeight = (int)(netFlexGridFillRate.Rows[0].HeightDisplay * netFlexGridFillRate.Rows.Count - deltaHeight);
			// The grid's size limit is raised to its new height plus a 4 px margin.
			netFlexGridFillRate.SetMaximumSize(new System.Drawing.Size(netFlexGridFillRate.Width + 4, netFlexGridFillRate.Height + deltaHeight + 4));
			netFlexGridFillRate.OnRowColChanged();  // For VScrollBar update
			this.labelPassData.Top += deltaHeight;
			this.netFlexGridPassData.Top += deltaHeight;
			this.panelCommon.Height += deltaHeight;
			// Lower bound for the common panel; FillPassData and PrintAutomaticAmounts grow from
			// it.
			MinimumCommonHeight = this.panelCommon.Height;
			// The loading and transport panel and the form grow by the same delta as the common
			// panel.
			panelLoadingTransport.Height += deltaHeight;
			this.Height += deltaHeight;
			// Load values into pass data net fill
			activityLoadAndTransport.LoadData(null, null, loc.LoadingAndTransportActivity, loc, false, false);
			// The designer leaves this grid with one header row, so on this first call
			// previousNumberOfRows is 1 and every pass from i = 0 is filled.
			FillPassData();
			// Shown in seconds with no conversion, and saved back the same way.
			this.textBoxExtraLoadingTime.Value = TheLocation.ExtraLoadingTimeInSeconds;
			// Load automatic values into
			MinimumAutomaticHeight = panelAutomatic.Height;
			AutomaticEmptyObject aeo = null;
			// A location with no automatic-empty list gets one default period: 6 h between
			// empties, 1000 kilos, 100 % chans.
			if (TheLocation.AutomaticEmptyList == null)
			{
				TheLocation.AutomaticEmptyList = new ArrayList();
				aeo = new AutomaticEmptyObject(6.0 * 3600.0, 1000.0);
				aeo.ChansToAutomaticEmpty = 100;
				TheLocation.AutomaticEmptyList.Add(aeo);
			}
			// Must match the list length; textBoxAutomaticPeriods_ValueChanged uses it to know
			// whether rows are added or removed.
			NumberOfAmountPeriods = TheLocation.AutomaticEmptyList.Count;
			// Sorts the list in place and fills the grid. The grid starts with only the header
			// row, so every period adds a row.
			PrintAutomaticAmounts();

			// Already false when called from the constructor. It stays off while the automatic
			// fields are set, so setting textBoxAutomaticPeriods below does not add or remove
			// periods through its handler.
			EnableEvents = false;

			timeScheduleControl1.LoadData(TheLocation.AutomaticEmptyTimeSchedule);
			// Chans and time are shown from the first period only; SaveAutomaticAmounts writes the
			// same two values into every period.
			if (TheLocation.AutomaticEmptyList.Count > 0)
				aeo = (AutomaticEmptyObject)TheLocation.AutomaticEmptyList[0];
			else
			{
				// Reached when the list exists but is empty. These defaults only fill the fields
				// and are not added to the list.
				aeo = new AutomaticEmptyObject(6.0 * 3600.0, 1000.0);
				aeo.ChansToAutomaticEmpty = 100;
			}
			checkBoxCompleteAutomaticEmpty.Checked = loc.MustCompleteAutomaticEmpty;
			textBoxAutomaticChans.Value = aeo.ChansToAutomaticEmpty;
			// Seconds to hours, so 21600 s shows as 6.
			textBoxAutomaticTime.Value = aeo.TimeBetweenAutomaticEmpty / 3600.0;
			// Matches NumberOfAmountPeriods set above, so both agree before events are turned back
			// on.
			textBoxAutomaticPeriods.Value = TheLocation.AutomaticEmptyList.Count;
			// Reads TheLocation.ExtraBufferLocationID, so it also depends on the clone.
			FillExtraBufferLocations();
			this.textBoxMaxDatePrio.Value = TheLocation.MaxDatePriority;
			this.textBoxMaxPriority.Value = TheLocation.MaxPriority;
			this.checkBoxEnableLTStatistics.Checked = TheLocation.EnableLoadingTransportFrequentyStatistics;
			this.textBoxAmountAtStart.Value = DataStorage.Instance.Settings.Convert2TonneFromKilos(TheLocation.AmountAtStartInKilos);

			EnableEvents = true;
			// Setting the controls above may have raised ValueChanged, so the dirty flag is
			// cleared last.
			m_Dirty = false;
		}

		/// <summary>
		/// Writes the form values into TheLocation and then into OriginalLocation (i == 0, then i
		/// == 1). Any failure is turned into the message returned in error, and the method returns
		/// false.
		/// </summary>
		private bool SaveData(out string error)
		{
			error = "";
			// The first pass writes into the clone. The loop then switches loc to
			// OriginalLocation.
			GraphicSpecialPassLocation loc = TheLocation;
			try
			{
				string errorString = "";

				// Do both original and theLocation
				for (int i = 0; i < 2; i++)
				{
					if (i == 1)
						loc = OriginalLocation;
					if (!SimCore.CHelper.Instance.CheckString(this.textBoxName.Text))
						throw new Exception("Location name is invalid!");

					// On failure the table's own message is added to error before throwing. The
					// catch then returns that text.
					if (!DataStorage.Instance.VerifyActivityTable(netFlexGridFillRate, false, out errorString))
					{
						error += string.Format("Fill rate table has some invalid value:\n{0}\n", errorString);
						throw new Exception(error);
					}
					// Takes no location argument. The factor 1000 matches the one used when
					// LoadData built the grid.
					DataStorage.Instance.SaveActivityTable(netFlexGridFillRate, ActivityTimeTypeEnum.TonnesPerHour, 1000.0, null);
					// Convert.ToInt32 throws when a field value does not convert, and the catch
					// below turns that into the returned message.
					loc.Area = Convert.ToInt32(this.textBoxMineArea.Value);
					loc.UserPriority = Convert.ToInt32(this.textBoxUserPriority.Value);
					loc.NumberOfPasses = Convert.ToInt32(this.textBoxNumberOfPasses.Value);
					// Tonnes in the field become kilos in the location, the inverse of the
					// conversion in LoadData.
					loc.MaximumCapacityKilo = (long)DataStorage.Instance.Settings.Convert2KilosFromTonnes(Convert.ToInt32(this.textBoxCapacity.Value));
					loc.Availability = Convert.ToInt32(this.textBoxAvailability.Value);
					loc.TopFillrate = (int)DataStorage.Instance.Settings.Convert2KilosFromTonnes(Convert.ToInt32(this.textBoxTopProduction.Value));
					// Hours to seconds, e.g. 1.5 h becomes 5400 s.
					loc.TopFillRateDurationSeconds = (int)(Convert.ToDouble(this.textBoxTopProductionDuration.Value) * 3600.0);
					// The field is whole hours here, so 2 h becomes 7200 s.
					loc.AverageTimeBetweenTopFill = Convert.ToInt32(this.textBoxAverageTimeBetweenTop.Value) * 3600;
					// The field is in minutes, so 15 min becomes 900 s.
					loc.ProductionIntervalInSeconds = Convert.ToInt32(this.textBoxProductionInterval.Value) * 60;
					// A negative index means nothing is selected in the combo box.
					if (comboBoxRockToProduce.SelectedIndex < 0)
						loc.RockToProduce = null;
					else
					{
						RockProfileInfo rp = (RockProfileInfo)comboBoxRockToProduce.Items[comboBoxRockToProduce.SelectedIndex];
						loc.RockToProduce = rp.Rock;
					}
					loc.AlwaysProduce = this.checkBoxAlwaysProduce.Checked;
					// The dates are saved even while AlwaysProduce is checked and the pickers are
					// disabled.
					loc.ProduceDates[0] = this.dateTimePickerStartDate.Value;
					loc.ProduceDates[1] = this.dateTimePickerEndDate.Value;
					loc.AlwaysTransport = this.checkBoxAlwaysTransport.Checked;
					loc.TransportDates[0] = this.dateTimePickerTransportStartDate.Value;
					loc.TransportDates[1] = this.dateTimePickerTransportEndDate.Value;
					loc.MaintainAverageProduction = this.checkBoxMaintainAverageProduction.Checked;
					loc.MinimumAllowedAmountToLoad = DataStorage.Instance.Settings.Convert2KilosFromTonnes(Convert.ToInt32(this.textBoxMinimumAmountToFill.Value));

					// Each pass gives the activity control a different target: the clone's
					// activity first, then the original's.
					if (!activityLoadAndTransport.SaveData(loc.LoadingAndTransportActivity, out errorString))
					{
						error += errorString;
						throw new Exception(error);
					}

					loc.description = textBoxName.Text;
					// Reads loc.NumberOfPasses, set from the field above. The grid rows match it
					// because textBoxNumberOfPasses_ValueChanged resizes the grid on each change.
					if (!SavePassData(loc, out errorString))
					{
						error += errorString;
						throw new Exception(error);
					}

					// Builds a new list for each target, so the clone and the original do not
					// share the period list.
					SaveAutomaticAmounts(loc);

					// The schedule is copied only when the control was edited; otherwise loc keeps
					// its own schedule.
					if (timeScheduleControl1.Dirty)
						loc.AutomaticEmptyTimeSchedule = TheLocation.AutomaticEmptyTimeSchedule;
					loc.MustCompleteAutomaticEmpty = this.checkBoxCompleteAutomaticEmpty.Checked;
					// The list always has the "none" entry at index 0, added by
					// FillExtraBufferLocations.
					LocationInfo li = (LocationInfo)comboBoxExtraBufferLocation.Items[comboBoxExtraBufferLocation.SelectedIndex];
					loc.ExtraBufferLocationID = li.LocID;
					loc.ExtraLoadingTimeInSeconds = Convert.ToInt32(this.textBoxExtraLoadingTime.Value);
					loc.MaxDatePriority = Convert.ToInt32(this.textBoxMaxDatePrio.Value);
					loc.MaxPriority = Convert.ToInt32(this.textBoxMaxPriority.Value);
					loc.EnableLoadingTransportFrequentyStatistics = this.checkBoxEnableLTStatistics.Checked;
					loc.AmountAtStartInKilos = (long)DataStorage.Instance.Settings.Convert2KilosFromTonnes(Convert.ToInt32(this.textBoxAmountAtStart.Value));
				}
			}
			catch(Exception ex)
			{
				// A failure on the second pass leaves TheLocation fully written and
				// OriginalLocation partly written. The message replaces whatever error held.
				error = ex.Message;
				return false;
			}
			// Call the DirtyCallback which should reset the graphics
			if (Dirty && DirtyCallback != null)
				DirtyCallback();
			return true;
		}

		/// <summary>
		/// Grid row 0 is the header, so pass i lives in row i + 1.
		/// </summary>
		private void FillPassData()
		{
			int deltaHeight = (int)netFlexGridPassData.Height;  // for adjust height in the form
			int previousNumberOfRows = netFlexGridPassData.Rows.Count;
			// One extra row for the header.
			netFlexGridPassData.Rows.Count = TheLocation.NumberOfPasses + 1;
			// Create fill order
			int[] fillOrder = TheLocation.GetFillOrder();
			// Starts at the first row that did not exist before, so rows the user already edited
			// keep their values. Going from 3 to 5 passes (4 rows before) fills i = 3 and 4. When
			// passes shrink, the loop does nothing, and Rows.Count only trims rows.
			for (int i = previousNumberOfRows - 1; i < TheLocation.NumberOfPasses; i++)
			{
				netFlexGridPassData[i + 1, "PassNumber"] = i + 1;
				netFlexGridPassData[i + 1, "FillOrder"] = fillOrder[i];
				// No dependencies gives null, which leaves the cell empty.
				netFlexGridPassData[i + 1, "Dependencies"] = CreateDependencyString(TheLocation.GetDependencies(i));
			}
			// Growth is taken from the bottom of the last row, so shrinking the pass count gives a
			// negative delta.
			deltaHeight = (int)(netFlexGridPassData.Rows[netFlexGridPassData.Rows.Count - 1].Bottom - deltaHeight + 1);
			// Example: five 17 px rows end at 85 and the grid is 21 px high, so the delta is 85 -
			// 21 + 1 = 65.
			netFlexGridPassData.SetMaximumSize(new System.Drawing.Size(netFlexGridPassData.Width + 5, netFlexGridPassData.Height + deltaHeight + 5));
			netFlexGridPassData.OnRowColChanged(); // For update VScrool
			// Accumulates over calls, so the minimum follows both growth and shrinkage of the
			// grid.
			MinimumCommonHeight += deltaHeight;
			if (this.panelCommon.Height < MinimumCommonHeight)
			{
				// The form first grows by the panel's shortfall, so the panel can reach its new
				// minimum.
				this.Height += MinimumCommonHeight - this.panelCommon.Height;
				this.panelCommon.Height = MinimumCommonHeight;
				// Keeps the automatic panel's bottom aligned with the common panel.
				this.panelAutomatic.Height = this.panelCommon.Bottom - this.panelAutomatic.Top;	// To be equal size of the panels
			}
			// The form height changes by deltaHeight on every call, whether or not the panel was
			// stretched above.
			this.Height += deltaHeight;
			return;
		}

		/// <summary>
		/// Reads the fill order and the dependencies of each pass back from the grid rows
		/// 1..NumberOfPasses.
		/// </summary>
		private bool SavePassData(GraphicSpecialPassLocation loc, out string error)
		{
			error = "";
			int[] fillOrder = new int[loc.NumberOfPasses];
			// An empty grid cell yields null, which is stored as "no dependencies".
			object dependencyText = null;	// Have to be object since value can be null
			for (int j = 0; j < loc.NumberOfPasses; j++)
			{
				// A null cell converts to 0. Text that does not convert throws, and the exception
				// reaches SaveData's catch.
				fillOrder[j] = Convert.ToInt32(netFlexGridPassData[j + 1, "FillOrder"]);
				dependencyText = netFlexGridPassData[j + 1, "Dependencies"];
				if (dependencyText == null)
					loc.SetDependencies(j, null);
				else
					loc.SetDependencies(j, CreateDependencyArray((string)dependencyText));
			}
			if (error != "")
				return false;
			// The whole order is replaced at once, after every row has been read.
			loc.SetFillOrder(fillOrder);
			return true;
		}

		/// <summary>
		/// Dependencies are stored zero-based and shown one-based, so [0, 2] becomes "1,3". The
		/// trailing comma is cut off at the end.
		/// </summary>
		private string CreateDependencyString(ArrayList dependencies)
		{
			if (dependencies == null)
				return null;
			string retVal = "";
			// Each entry is cast to int, so the list must hold boxed ints.
			for (int j = 0; j < dependencies.Count; j++)
			{
				retVal += string.Format("{0},", (int)dependencies[j] + 1);
			}
			retVal = retVal.Substring(0, retVal.Length - 1);
			return retVal;
		}

		/// <summary>
		/// The inverse of CreateDependencyString: "2,x,4" gives [1, 3]. Parts that do not parse are
		/// skipped, and a text with no valid number gives null.
		/// </summary>
		private ArrayList CreateDependencyArray(string text)
		{
			if (text == null)
				return null;
			string[] textArray = text.Split(',');
			ArrayList dependency = new ArrayList();
			int number;
			for (int i = 0; i < textArray.Length; i++)
			{
				try
				{
					// An empty part such as the middle of "1,,3" throws and is skipped, so that
					// text gives [0, 2].
					number = Convert.ToInt32(textArray[i]);
					dependency.Add(number-1);
				}
				catch
				{
				}
			}
			// Returns null rather than an empty list, the same value SavePassData stores for an
			// empty cell.
			if (dependency.Count == 0)
				return null;
			return dependency;
		}

		/// <summary>
		/// The "none" entry is always at index 0. Waste rock profiles are not offered.
		/// </summary>
		private void FillRockToProduce()
		{
			int index;
			// The "none" entry is built from the resource word only.
			RockProfileInfo rpi = new RockProfileInfo(DataStorageResource.General_NoneWord_Text);
			comboBoxRockToProduce.Items.Add(rpi);
			if (TheLocation.RockToProduce == null)
				comboBoxRockToProduce.SelectedIndex = 0;
			for (int i = 0; i < DataStorage.Instance.DefinedRockProfiles.Count; i++)
			{
				if (DataStorage.Instance.DefinedRockProfiles[i].Rocktype != RockTypeEnum.Waste)
				{
					// Items.Add returns the new item's index, so the selection matches the combo
					// box position whatever profiles were skipped.
					index = comboBoxRockToProduce.Items.Add(new RockProfileInfo(DataStorage.Instance.DefinedRockProfiles[i]));
					if (TheLocation.RockToProduce != null && TheLocation.RockToProduce.ID == DataStorage.Instance.DefinedRockProfiles[i].ID)
						comboBoxRockToProduce.SelectedIndex = index;
				}
			}
		}

		/// <summary>
		/// Writes TheLocation.AutomaticEmptyList into the automatic-amount grid, one row per
		/// period, then resizes the grid, the panel and the form.
		/// </summary>
		private void PrintAutomaticAmounts()
		{
			// The list is sorted in place, so the grid rows and the list stay in the same order
			// for SaveAutomaticAmounts.
			int deltaHeight = (int)netFlexGridAutomaticAmount.Height;  // for adjust height in the form
			if (TheLocation.AutomaticEmptyList != null)
			{
                // Sort the list based upon human knowledge...
                TheLocation.AutomaticEmptyList.Sort(new AutomaticEmptySorter());

				AutomaticEmptyObject aeo = null;
				int i;
				for (i = 0; i < TheLocation.AutomaticEmptyList.Count; i++)
				{
					// Adds a row only when the grid does not have one for this period yet.
					if (netFlexGridAutomaticAmount.Rows.Count <= i + 1)
						netFlexGridAutomaticAmount.Rows.Add();
					aeo = (AutomaticEmptyObject)TheLocation.AutomaticEmptyList[i];
					netFlexGridAutomaticAmount[i + 1, "AlwaysUse"] = aeo.AlwaysWork; // "Sat-Sun +-2 wk"
					netFlexGridAutomaticAmount[i + 1, "StartDate"] = aeo.StartDuringYear;
					netFlexGridAutomaticAmount[i + 1, "EndDate"] = aeo.EndDuringYear;
					// Stored in kilos and shown in tonnes.
					netFlexGridAutomaticAmount[i + 1, "Amount"] = DataStorage.Instance.Settings.Convert2TonneFromKilos(aeo.AutomaticEmptyAmountInKilos);
				}
				// Trims the grid rows left over when the list got shorter.
				if (i + 1 < netFlexGridAutomaticAmount.Rows.Count)
					netFlexGridAutomaticAmount.Rows.Count = i + 1;
			}
			// Example: three 17 px rows and a 21 px grid give 51 - 21 = 30.
			deltaHeight = (int)(netFlexGridAutomaticAmount.Rows[0].HeightDisplay * netFlexGridAutomaticAmount.Rows.Count - deltaHeight);
			// The automatic panel's minimum grows with the grid. The common panel is then
			// stretched to keep both bottoms equal.
			MinimumAutomaticHeight += deltaHeight;
			netFlexGridAutomaticAmount.SetMaximumSize(new System.Drawing.Size(netFlexGridAutomaticAmount.Width + 4, netFlexGridAutomaticAmount.Height + deltaHeight + 4));
			netFlexGridAutomaticAmount.OnRowColChanged();  // For VScrollBar update
			// The panel only grows here. If it is already at least the minimum, neither the panel
			// nor the form changes.
			if (this.panelAutomatic.Height < MinimumAutomaticHeight)
			{
				this.Height += MinimumAutomaticHeight - this.panelAutomatic.Height;
				this.panelAutomatic.Height = MinimumAutomaticHeight;
				this.panelCommon.Height = this.panelAutomatic.Bottom - this.panelCommon.Top;	// To be equal size of the panels
			}
		}

		/// <summary>
		/// Rebuilds the list from the grid rows. Chans and time between empties come from the
		/// shared fields, so each row keeps only its own amount and dates.
		/// </summary>
		private void SaveAutomaticAmounts(GraphicSpecialPassLocation loc)
		{
			AutomaticEmptyObject aeo = null;
			loc.AutomaticEmptyList = new ArrayList();
			double n1, n2;
			// A single chans value and a single time value are read once and given to every
			// period.
			int chans = Convert.ToInt32(textBoxAutomaticChans.Value);
			// Whole hours to seconds, e.g. 6 h becomes 21600 s.
			n1 = Convert.ToInt32(textBoxAutomaticTime.Value) * 3600;
			// Starts at 1 to skip the header. With zero periods the result is an empty list, not
			// null.
			for (int j = 1; j < netFlexGridAutomaticAmount.Rows.Count; j++)
			{
				// Tonnes to kilos. A null cell converts to 0.
				n2 = DataStorage.Instance.Settings.Convert2KilosFromTonnes(Convert.ToDouble(netFlexGridAutomaticAmount[j, "Amount"]));
				aeo = new AutomaticEmptyObject(n1, n2);
				aeo.AlwaysWork = Convert.ToBoolean(netFlexGridAutomaticAmount[j, "AlwaysUse"]);
				// Convert.ToDateTime on a null cell gives DateTime.MinValue.
				aeo.StartDuringYear = Convert.ToDateTime(netFlexGridAutomaticAmount[j, "StartDate"]);
				aeo.EndDuringYear = Convert.ToDateTime(netFlexGridAutomaticAmount[j, "EndDate"]);
				aeo.ChansToAutomaticEmpty = chans;
				loc.AutomaticEmptyList.Add(aeo);
			}
		}

		private void FillExtraBufferLocations()
		{
			// A null result leaves only the "none" entry.
			List<BaseGraphicLocation> buffers = DataStorage.Instance.Layout.GetDestinations(false);
			comboBoxExtraBufferLocation.Items.Add(new LocationInfo(null, DestinationEnum.Buffer));
			if (TheLocation.ExtraBufferLocationID < 0)
				comboBoxExtraBufferLocation.SelectedIndex = 0;
			if (buffers != null)
			{
				for (int i = 0; i < buffers.Count; i++)
				{
					comboBoxExtraBufferLocation.Items.Add(new LocationInfo(buffers[i], DestinationEnum.Buffer));
					if (TheLocation.ExtraBufferLocationID == buffers[i].ID)
						comboBoxExtraBufferLocation.SelectedIndex = i + 1;
				}
			}
		}

		/// <summary>
		/// Returns only this form's flag.
		/// </summary>
		public bool Dirty 
		{ 
			get { return m_Dirty; }
		}	// Used to call back that we have a change that should be redone

		/// <summary>
		/// Saves, or keeps the form open and shows the message when SaveData fails.
		/// </summary>
		private void IDOK_Click(object sender, System.EventArgs e)
		{
			string error;
			if (!SaveData(out error))
			{
				MessageBox.Show("Error in values:" + error + ".", "Loading bay error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				// None keeps the dialog open so the user can correct the values.
				this.DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// Asks before closing only if something changed. Yes saves, No closes without saving,
		/// Cancel keeps the form open.
		/// </summary>
		private void IDCancel_Click(object sender, System.EventArgs e)
		{
			string error;
			// activityLoadAndTransport keeps its own dirty flag, so both flags are checked before
			// asking the user.
			if (activityLoadAndTransport.Dirty || m_Dirty)
			{
				DialogResult dlgret = MessageBox.Show(DataStorageResource.General_SaveDataQuery_Text,
					DataStorageResource.General_SaveDataQuery_Caption_Text,
					MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Question);
				switch (dlgret)
				{
				case DialogResult.Yes:
					error = "";
					// After a successful save the form still closes with the button's Cancel
					// result. The values are already in OriginalLocation.
					if (!SaveData(out error))
					{
						MessageBox.Show("Error in values:" + error + ".", 
							"Location error",
							MessageBoxButtons.OK,
							MessageBoxIcon.Stop);
						this.DialogResult = DialogResult.None;
					}
					break;
				case DialogResult.Cancel:
					this.DialogResult = DialogResult.None;
					break;
					// DialogResult.No - just close
				}
			}
		}
		/// <summary>
		/// Sets the flag without checking EnableEvents.
		/// </summary>
		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			m_Dirty = true;
		}

		private void netFlexGridPassData_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (EnableEvents)
			{
				ControlValueChanged(sender, null);
				int newValue;
				// Chooses by column caption, not column index.
				switch (netFlexGridPassData.Cols[e.Col].Caption)
				{
					// The fill order goes straight into TheLocation. A value that does not convert
					// is replaced with the stored one.
					case "FillOrder":
						try
						{
							newValue = Convert.ToInt32(netFlexGridPassData[e.Row, e.Col]);
							// Grid row r holds pass r - 1 because of the header row.
							TheLocation.FillOrder[e.Row - 1] = newValue;

						}
						catch
						{
							netFlexGridPassData[e.Row, e.Col] = TheLocation.FillOrder[e.Row - 1];
						}
						break;
					// Dependency edits stay in the grid until SavePassData reads them at save
					// time.
					case "Dependencies":
						break;
				}
			}
		}

		private void textBoxNumberOfPasses_ValueChanged(object sender, System.EventArgs e)
		{
			if (EnableEvents)
			{
				ControlValueChanged(sender, e);
				// TheLocation must hold the new count before FillPassData sizes the grid from it.
				TheLocation.NumberOfPasses = Convert.ToInt32(this.textBoxNumberOfPasses.Value);
				FillPassData();
			}
		}

		/// <summary>
		/// Edits to the header row (row 0) do not mark the form dirty.
		/// </summary>
		private void netFlexGridAutomaticAmount_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (EnableEvents)
			{
				if (e.Row > 0)
					ControlValueChanged(sender, null); 
			}
		}

		/// <summary>
		/// Adds default periods (1000 kilos, the current time and chans) or removes them from the
		/// end to match the new count. If anything fails, the field is reset to the last good
		/// count.
		/// </summary>
		private void textBoxAutomaticPeriods_ValueChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (EnableEvents)
				{
					int newPeriods = Convert.ToInt32(this.textBoxAutomaticPeriods.Value);
					// The grid is resized first, and PrintAutomaticAmounts then fills the new rows
					// from the list.
					this.netFlexGridAutomaticAmount.Rows.Count = newPeriods + 1;
					AutomaticEmptyObject aeo = null;
					if (newPeriods > NumberOfAmountPeriods)
					{
						// Hours to seconds, so 6 becomes 21600. New periods start at 1000 kilos.
						int timeOfEmpty = Convert.ToInt32(this.textBoxAutomaticTime.Value) * 3600;
						int chans = Convert.ToInt32(this.textBoxAutomaticChans.Value);
						// Going from 2 to 4 periods adds items 2 and 3.
						for (int i = NumberOfAmountPeriods; i < newPeriods; i++)
						{
							aeo = new AutomaticEmptyObject(timeOfEmpty, 1000);
							aeo.ChansToAutomaticEmpty = chans;
							TheLocation.AutomaticEmptyList.Add(aeo);
						}
						PrintAutomaticAmounts();
					}
					else if (newPeriods < NumberOfAmountPeriods)
					{
						for (int i = newPeriods; i < NumberOfAmountPeriods; i++)
						{
							// Removing at the same index each time drops the tail: going from 5 to
							// 3 removes items 3 and 4.
							TheLocation.AutomaticEmptyList.RemoveAt(newPeriods);
						}
						PrintAutomaticAmounts();
					}
					// Updated only after the list was changed without error. With an equal count
					// neither branch runs, and the form is still marked dirty.
					NumberOfAmountPeriods = newPeriods;
					ControlValueChanged(sender, e);
				}
			}
			
			catch
			{
				// If this assignment raises ValueChanged again, the count equals
				// NumberOfAmountPeriods, so neither branch runs.
				this.textBoxAutomaticPeriods.Value = NumberOfAmountPeriods;
			}
		}

		/// <summary>
		/// Not guarded by EnableEvents, so loading the checkbox in LoadData also sets whether the
		/// pickers are enabled. The dirty flag it sets there is cleared at the end of LoadData.
		/// </summary>
		private void checkBoxAlwaysProduce_CheckedChanged(object sender, System.EventArgs e)
		{
			this.dateTimePickerStartDate.Enabled = this.dateTimePickerEndDate.Enabled = !checkBoxAlwaysProduce.Checked;
			ControlValueChanged(sender, e);
		}

		/// <summary>
		/// Works like the produce checkbox, for the transport dates.
		/// </summary>
		private void checkBoxAlwaysTransport_CheckedChanged(object sender, System.EventArgs e)
		{
			this.dateTimePickerTransportStartDate.Enabled = this.dateTimePickerTransportEndDate.Enabled = !checkBoxAlwaysTransport.Checked;
			ControlValueChanged(sender, e);
		}


		/// <summary>
		/// Sets the starting sizes that LoadData's height deltas work from. Each grid starts with
		/// one 17 px row, at a height of 24 or 21 px.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySpecialPass));
			this.IDOK = new System.Windows.Forms.Button();
			this.IDCancel = new System.Windows.Forms.Button();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.activityLoadAndTransport = new SimDataStorage.PropertyBoxes.ActivityControl();
			this.labelLoadingTransportCaption = new System.Windows.Forms.Label();
			this.panelCommon = new ExtendedPanel.ExtendedPanel();
			this.labelExtraLoadingTime = new System.Windows.Forms.Label();
			this.textBoxExtraLoadingTime = new C1.Win.C1Input.C1NumericEdit();
			this.labelMinimumAmountToFill = new System.Windows.Forms.Label();
			this.textBoxMinimumAmountToFill = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxUserPriority = new C1.Win.C1Input.C1NumericEdit();
			this.labelUserPriority = new System.Windows.Forms.Label();
			this.comboBoxExtraBufferLocation = new System.Windows.Forms.ComboBox();
			this.labelExtraBufferLocation = new System.Windows.Forms.Label();
			this.dateTimePickerTransportStartDate = new System.Windows.Forms.DateTimePicker();
			this.labelTransportCaption2 = new System.Windows.Forms.Label();
			this.labelTransportCaption1 = new System.Windows.Forms.Label();
			this.checkBoxAlwaysTransport = new System.Windows.Forms.CheckBox();
			this.dateTimePickerTransportEndDate = new System.Windows.Forms.DateTimePicker();
			this.dateTimePickerStartDate = new System.Windows.Forms.DateTimePicker();
			this.comboBoxRockToProduce = new System.Windows.Forms.ComboBox();
			this.labelRockToProduce = new System.Windows.Forms.Label();
			this.textBoxProductionInterval = new C1.Win.C1Input.C1NumericEdit();
			this.labelProductionInterval = new System.Windows.Forms.Label();
			this.checkBoxMaintainAverageProduction = new System.Windows.Forms.CheckBox();
			this.textBoxAverageTimeBetweenTop = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxTopProduction = new C1.Win.C1Input.C1NumericEdit();
			this.labelTopProduction = new System.Windows.Forms.Label();
			this.labelTopProductionDuration = new System.Windows.Forms.Label();
			this.textBoxTopProductionDuration = new C1.Win.C1Input.C1NumericEdit();
			this.labelAvailability = new System.Windows.Forms.Label();
			this.textBoxAvailability = new C1.Win.C1Input.C1NumericEdit();
			this.netFlexGridFillRate = new NETFlexGrid.NETFlexGrid();
			this.netFlexGridPassData = new NETFlexGrid.NETFlexGrid();
			this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
			this.labelMineArea = new System.Windows.Forms.Label();
			this.textBoxNumberOfPasses = new C1.Win.C1Input.C1NumericEdit();
			this.labelNumberOfPasses = new System.Windows.Forms.Label();
			this.labelPassData = new System.Windows.Forms.Label();
			this.labelCapacityPerPass = new System.Windows.Forms.Label();
			this.textBoxCapacity = new C1.Win.C1Input.C1NumericEdit();
			this.labelFillRate = new System.Windows.Forms.Label();
			this.labelAverageTimeBetweenTopProduction = new System.Windows.Forms.Label();
			this.labelLine = new System.Windows.Forms.Label();
			this.labelBetween = new System.Windows.Forms.Label();
			this.checkBoxAlwaysProduce = new System.Windows.Forms.CheckBox();
			this.dateTimePickerEndDate = new System.Windows.Forms.DateTimePicker();
			this.panelLoadingTransport = new ExtendedPanel.ExtendedPanel();
			this.timeScheduleControl1 = new SimDataStorage.PropertyBoxes.TimeScheduleControl();
			this.panelAutomatic = new ExtendedPanel.ExtendedPanel();
			this.labelAmountAtStart = new System.Windows.Forms.Label();
			this.textBoxAmountAtStart = new C1.Win.C1Input.C1NumericEdit();
			this.checkBoxEnableLTStatistics = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxMaxPriority = new C1.Win.C1Input.C1NumericEdit();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxMaxDatePrio = new C1.Win.C1Input.C1NumericEdit();
			this.checkBoxCompleteAutomaticEmpty = new System.Windows.Forms.CheckBox();
			this.netFlexGridAutomaticAmount = new NETFlexGrid.NETFlexGrid();
			this.textBoxAutomaticTime = new C1.Win.C1Input.C1NumericEdit();
			this.labelAutomaticPeriods = new System.Windows.Forms.Label();
			this.textBoxAutomaticChans = new C1.Win.C1Input.C1NumericEdit();
			this.labelAutomaticChans = new System.Windows.Forms.Label();
			this.labelAutomaticTime = new System.Windows.Forms.Label();
			this.textBoxAutomaticPeriods = new C1.Win.C1Input.C1NumericEdit();
			this.panelCommon.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxExtraLoadingTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMinimumAmountToFill)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxUserPriority)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxProductionInterval)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAverageTimeBetweenTop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTopProduction)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTopProductionDuration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAvailability)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridFillRate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridPassData)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxNumberOfPasses)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxCapacity)).BeginInit();
			this.panelLoadingTransport.SuspendLayout();
			this.panelAutomatic.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAmountAtStart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMaxPriority)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMaxDatePrio)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridAutomaticAmount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAutomaticTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAutomaticChans)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAutomaticPeriods)).BeginInit();
			this.SuspendLayout();
			// 
			// IDOK
			// 
			this.IDOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.IDOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.IDOK.Location = new System.Drawing.Point(208, 600);
			this.IDOK.Name = "IDOK";
			this.IDOK.Size = new System.Drawing.Size(75, 23);
			this.IDOK.TabIndex = 0;
			this.IDOK.Text = "OK";
			this.IDOK.Click += new System.EventHandler(this.IDOK_Click);
			// 
			// IDCancel
			// 
			this.IDCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.IDCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.IDCancel.Location = new System.Drawing.Point(312, 600);
			this.IDCancel.Name = "IDCancel";
			this.IDCancel.Size = new System.Drawing.Size(75, 23);
			this.IDCancel.TabIndex = 1;
			this.IDCancel.Text = "Cancel";
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(16, 16);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(56, 16);
			this.labelName.TabIndex = 2;
			this.labelName.Text = "Name:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(96, 13);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(168, 20);
			this.textBoxName.TabIndex = 0;
			// 
			// activityLoadAndTransport
			// 
			this.activityLoadAndTransport.BackColor = System.Drawing.Color.Transparent;
			this.activityLoadAndTransport.CurrentType = SyvoLia.Baseclasses.ActivityTypeEnum.LoadAndTransport;
			this.activityLoadAndTransport.GlobalEdit = false;
			this.activityLoadAndTransport.Location = new System.Drawing.Point(1, 24);
			this.activityLoadAndTransport.Name = "activityLoadAndTransport";
			this.activityLoadAndTransport.OnlyWithoutVehicles = false;
			this.activityLoadAndTransport.PanelColor = System.Drawing.SystemColors.Control;
			this.activityLoadAndTransport.RoundedCorners = true;
			this.activityLoadAndTransport.ShowLTBackfill = true;
			this.activityLoadAndTransport.ShowLTOreWaste = true;
			this.activityLoadAndTransport.ShowNothing = false;
			this.activityLoadAndTransport.ShowRound = false;
			this.activityLoadAndTransport.Size = new System.Drawing.Size(280, 304);
			this.activityLoadAndTransport.TabIndex = 0;
			// 
			// labelLoadingTransportCaption
			// 
			this.labelLoadingTransportCaption.Location = new System.Drawing.Point(8, 8);
			this.labelLoadingTransportCaption.Name = "labelLoadingTransportCaption";
			this.labelLoadingTransportCaption.Size = new System.Drawing.Size(200, 16);
			this.labelLoadingTransportCaption.TabIndex = 2;
			this.labelLoadingTransportCaption.Text = "Loading and transport parameters";
			// 
			// panelCommon
			// 
			this.panelCommon.BorderColor = System.Drawing.Color.Gray;
			this.panelCommon.CaptionColorOne = System.Drawing.Color.White;
			this.panelCommon.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.panelCommon.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelCommon.CaptionTextColor = System.Drawing.Color.Black;
			this.panelCommon.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.labelExtraLoadingTime,
																					  this.textBoxExtraLoadingTime,
																					  this.labelMinimumAmountToFill,
																					  this.textBoxMinimumAmountToFill,
																					  this.textBoxUserPriority,
																					  this.labelUserPriority,
																					  this.comboBoxExtraBufferLocation,
																					  this.labelExtraBufferLocation,
																					  this.dateTimePickerTransportStartDate,
																					  this.labelTransportCaption2,
																					  this.labelTransportCaption1,
																					  this.checkBoxAlwaysTransport,
																					  this.dateTimePickerTransportEndDate,
																					  this.dateTimePickerStartDate,
																					  this.comboBoxRockToProduce,
																					  this.labelRockToProduce,
																					  this.textBoxProductionInterval,
																					  this.labelProductionInterval,
																					  this.checkBoxMaintainAverageProduction,
																					  this.textBoxAverageTimeBetweenTop,
																					  this.textBoxTopProduction,
																					  this.labelTopProduction,
																					  this.labelTopProductionDuration,
																					  this.textBoxTopProductionDuration,
																					  this.labelAvailability,
																					  this.textBoxAvailability,
																					  this.netFlexGridFillRate,
																					  this.netFlexGridPassData,
																					  this.textBoxMineArea,
																					  this.labelName,
																					  this.textBoxName,
																					  this.labelMineArea,
																					  this.textBoxNumberOfPasses,
																					  this.labelNumberOfPasses,
																					  this.labelPassData,
																					  this.labelCapacityPerPass,
																					  this.textBoxCapacity,
																					  this.labelFillRate,
																					  this.labelAverageTimeBetweenTopProduction,
																					  this.labelLine,
																					  this.labelBetween,
																					  this.checkBoxAlwaysProduce,
																					  this.dateTimePickerEndDate});
			this.panelCommon.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelCommon.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelCommon.Location = new System.Drawing.Point(8, 8);
			this.panelCommon.Name = "panelCommon";
			this.panelCommon.ShowCaption = false;
			this.panelCommon.Size = new System.Drawing.Size(288, 584);
			this.panelCommon.TabIndex = 0;
			// 
			// labelExtraLoadingTime
			// 
			this.labelExtraLoadingTime.Location = new System.Drawing.Point(16, 332);
			this.labelExtraLoadingTime.Name = "labelExtraLoadingTime";
			this.labelExtraLoadingTime.Size = new System.Drawing.Size(144, 16);
			this.labelExtraLoadingTime.TabIndex = 34;
			this.labelExtraLoadingTime.Text = "Extra loading time (s):";
			// 
			// textBoxExtraLoadingTime
			// 
			this.textBoxExtraLoadingTime.DataType = typeof(int);
			this.textBoxExtraLoadingTime.Location = new System.Drawing.Point(192, 328);
			this.textBoxExtraLoadingTime.Name = "textBoxExtraLoadingTime";
			this.textBoxExtraLoadingTime.Size = new System.Drawing.Size(72, 20);
			this.textBoxExtraLoadingTime.TabIndex = 13;
			this.textBoxExtraLoadingTime.Tag = null;
			this.textBoxExtraLoadingTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxExtraLoadingTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxExtraLoadingTime.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelMinimumAmountToFill
			// 
			this.labelMinimumAmountToFill.Location = new System.Drawing.Point(16, 309);
			this.labelMinimumAmountToFill.Name = "labelMinimumAmountToFill";
			this.labelMinimumAmountToFill.Size = new System.Drawing.Size(144, 16);
			this.labelMinimumAmountToFill.TabIndex = 32;
			this.labelMinimumAmountToFill.Text = "Min allowed amount (t):";
			// 
			// textBoxMinimumAmountToFill
			// 
			this.textBoxMinimumAmountToFill.DataType = typeof(int);
			this.textBoxMinimumAmountToFill.Location = new System.Drawing.Point(192, 304);
			this.textBoxMinimumAmountToFill.Name = "textBoxMinimumAmountToFill";
			this.textBoxMinimumAmountToFill.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																													  new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
			this.textBoxMinimumAmountToFill.Size = new System.Drawing.Size(72, 20);
			this.textBoxMinimumAmountToFill.TabIndex = 12;
			this.textBoxMinimumAmountToFill.Tag = null;
			this.textBoxMinimumAmountToFill.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMinimumAmountToFill.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxMinimumAmountToFill.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxUserPriority
			// 
			this.textBoxUserPriority.DataType = typeof(int);
			this.textBoxUserPriority.Location = new System.Drawing.Point(200, 64);
			this.textBoxUserPriority.Name = "textBoxUserPriority";
			this.textBoxUserPriority.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
			this.textBoxUserPriority.Size = new System.Drawing.Size(64, 20);
			this.textBoxUserPriority.TabIndex = 2;
			this.textBoxUserPriority.Tag = null;
			this.textBoxUserPriority.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxUserPriority.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxUserPriority.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelUserPriority
			// 
			this.labelUserPriority.Location = new System.Drawing.Point(16, 68);
			this.labelUserPriority.Name = "labelUserPriority";
			this.labelUserPriority.Size = new System.Drawing.Size(128, 16);
			this.labelUserPriority.TabIndex = 30;
			this.labelUserPriority.Text = "Priority:";
			// 
			// comboBoxExtraBufferLocation
			// 
			this.comboBoxExtraBufferLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxExtraBufferLocation.Location = new System.Drawing.Point(144, 280);
			this.comboBoxExtraBufferLocation.Name = "comboBoxExtraBufferLocation";
			this.comboBoxExtraBufferLocation.Size = new System.Drawing.Size(120, 21);
			this.comboBoxExtraBufferLocation.TabIndex = 11;
			this.comboBoxExtraBufferLocation.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelExtraBufferLocation
			// 
			this.labelExtraBufferLocation.Location = new System.Drawing.Point(16, 284);
			this.labelExtraBufferLocation.Name = "labelExtraBufferLocation";
			this.labelExtraBufferLocation.Size = new System.Drawing.Size(176, 16);
			this.labelExtraBufferLocation.TabIndex = 29;
			this.labelExtraBufferLocation.Text = "Extra buffer location:";
			this.labelExtraBufferLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dateTimePickerTransportStartDate
			// 
			this.dateTimePickerTransportStartDate.CustomFormat = "dd-MMM";
			this.dateTimePickerTransportStartDate.Enabled = false;
			this.dateTimePickerTransportStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePickerTransportStartDate.Location = new System.Drawing.Point(80, 432);
			this.dateTimePickerTransportStartDate.Name = "dateTimePickerTransportStartDate";
			this.dateTimePickerTransportStartDate.ShowUpDown = true;
			this.dateTimePickerTransportStartDate.Size = new System.Drawing.Size(72, 20);
			this.dateTimePickerTransportStartDate.TabIndex = 18;
			// 
			// labelTransportCaption2
			// 
			this.labelTransportCaption2.Location = new System.Drawing.Point(152, 432);
			this.labelTransportCaption2.Name = "labelTransportCaption2";
			this.labelTransportCaption2.Size = new System.Drawing.Size(24, 16);
			this.labelTransportCaption2.TabIndex = 27;
			this.labelTransportCaption2.Text = "-";
			this.labelTransportCaption2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelTransportCaption1
			// 
			this.labelTransportCaption1.Location = new System.Drawing.Point(32, 436);
			this.labelTransportCaption1.Name = "labelTransportCaption1";
			this.labelTransportCaption1.Size = new System.Drawing.Size(64, 16);
			this.labelTransportCaption1.TabIndex = 26;
			this.labelTransportCaption1.Text = "Between:";
			// 
			// checkBoxAlwaysTransport
			// 
			this.checkBoxAlwaysTransport.Checked = true;
			this.checkBoxAlwaysTransport.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxAlwaysTransport.Location = new System.Drawing.Point(16, 408);
			this.checkBoxAlwaysTransport.Name = "checkBoxAlwaysTransport";
			this.checkBoxAlwaysTransport.Size = new System.Drawing.Size(216, 16);
			this.checkBoxAlwaysTransport.TabIndex = 17;
			this.checkBoxAlwaysTransport.Text = "Transport always";
			this.checkBoxAlwaysTransport.CheckedChanged += new System.EventHandler(this.checkBoxAlwaysTransport_CheckedChanged);
			// 
			// dateTimePickerTransportEndDate
			// 
			this.dateTimePickerTransportEndDate.CustomFormat = "dd-MMM";
			this.dateTimePickerTransportEndDate.Enabled = false;
			this.dateTimePickerTransportEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePickerTransportEndDate.Location = new System.Drawing.Point(184, 432);
			this.dateTimePickerTransportEndDate.Name = "dateTimePickerTransportEndDate";
			this.dateTimePickerTransportEndDate.ShowUpDown = true;
			this.dateTimePickerTransportEndDate.Size = new System.Drawing.Size(72, 20);
			this.dateTimePickerTransportEndDate.TabIndex = 19;
			// 
			// dateTimePickerStartDate
			// 
			this.dateTimePickerStartDate.CustomFormat = "dd-MMM";
			this.dateTimePickerStartDate.Enabled = false;
			this.dateTimePickerStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePickerStartDate.Location = new System.Drawing.Point(80, 384);
			this.dateTimePickerStartDate.Name = "dateTimePickerStartDate";
			this.dateTimePickerStartDate.ShowUpDown = true;
			this.dateTimePickerStartDate.Size = new System.Drawing.Size(72, 20);
			this.dateTimePickerStartDate.TabIndex = 15;
			this.dateTimePickerStartDate.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// comboBoxRockToProduce
			// 
			this.comboBoxRockToProduce.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRockToProduce.Location = new System.Drawing.Point(144, 256);
			this.comboBoxRockToProduce.Name = "comboBoxRockToProduce";
			this.comboBoxRockToProduce.Size = new System.Drawing.Size(120, 21);
			this.comboBoxRockToProduce.TabIndex = 10;
			this.comboBoxRockToProduce.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelRockToProduce
			// 
			this.labelRockToProduce.Location = new System.Drawing.Point(16, 260);
			this.labelRockToProduce.Name = "labelRockToProduce";
			this.labelRockToProduce.Size = new System.Drawing.Size(176, 16);
			this.labelRockToProduce.TabIndex = 22;
			this.labelRockToProduce.Text = "Rock to produce:";
			this.labelRockToProduce.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxProductionInterval
			// 
			this.textBoxProductionInterval.DataType = typeof(int);
			this.textBoxProductionInterval.Location = new System.Drawing.Point(200, 232);
			this.textBoxProductionInterval.Name = "textBoxProductionInterval";
			this.textBoxProductionInterval.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																													new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
			this.textBoxProductionInterval.Size = new System.Drawing.Size(64, 20);
			this.textBoxProductionInterval.TabIndex = 9;
			this.textBoxProductionInterval.Tag = null;
			this.textBoxProductionInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxProductionInterval.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxProductionInterval.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelProductionInterval
			// 
			this.labelProductionInterval.Location = new System.Drawing.Point(16, 236);
			this.labelProductionInterval.Name = "labelProductionInterval";
			this.labelProductionInterval.Size = new System.Drawing.Size(176, 16);
			this.labelProductionInterval.TabIndex = 20;
			this.labelProductionInterval.Text = "Time between fills (min):";
			// 
			// checkBoxMaintainAverageProduction
			// 
			this.checkBoxMaintainAverageProduction.Location = new System.Drawing.Point(16, 464);
			this.checkBoxMaintainAverageProduction.Name = "checkBoxMaintainAverageProduction";
			this.checkBoxMaintainAverageProduction.Size = new System.Drawing.Size(216, 16);
			this.checkBoxMaintainAverageProduction.TabIndex = 20;
			this.checkBoxMaintainAverageProduction.Text = "Maintain average production";
			this.checkBoxMaintainAverageProduction.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxAverageTimeBetweenTop
			// 
			this.textBoxAverageTimeBetweenTop.DataType = typeof(int);
			this.textBoxAverageTimeBetweenTop.Location = new System.Drawing.Point(200, 208);
			this.textBoxAverageTimeBetweenTop.Name = "textBoxAverageTimeBetweenTop";
			this.textBoxAverageTimeBetweenTop.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																													  new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
			this.textBoxAverageTimeBetweenTop.Size = new System.Drawing.Size(64, 20);
			this.textBoxAverageTimeBetweenTop.TabIndex = 8;
			this.textBoxAverageTimeBetweenTop.Tag = null;
			this.textBoxAverageTimeBetweenTop.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxAverageTimeBetweenTop.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxAverageTimeBetweenTop.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxTopProduction
			// 
			this.textBoxTopProduction.DataType = typeof(int);
			this.textBoxTopProduction.Location = new System.Drawing.Point(200, 160);
			this.textBoxTopProduction.Name = "textBoxTopProduction";
			this.textBoxTopProduction.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
			this.textBoxTopProduction.Size = new System.Drawing.Size(64, 20);
			this.textBoxTopProduction.TabIndex = 6;
			this.textBoxTopProduction.Tag = null;
			this.textBoxTopProduction.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxTopProduction.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxTopProduction.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelTopProduction
			// 
			this.labelTopProduction.Location = new System.Drawing.Point(16, 164);
			this.labelTopProduction.Name = "labelTopProduction";
			this.labelTopProduction.Size = new System.Drawing.Size(128, 16);
			this.labelTopProduction.TabIndex = 13;
			this.labelTopProduction.Text = "Top production (t):";
			// 
			// labelTopProductionDuration
			// 
			this.labelTopProductionDuration.Location = new System.Drawing.Point(16, 188);
			this.labelTopProductionDuration.Name = "labelTopProductionDuration";
			this.labelTopProductionDuration.Size = new System.Drawing.Size(128, 16);
			this.labelTopProductionDuration.TabIndex = 14;
			this.labelTopProductionDuration.Text = "Top prod duration(h):";
			// 
			// textBoxTopProductionDuration
			// 
			this.textBoxTopProductionDuration.DataType = typeof(double);
			this.textBoxTopProductionDuration.Location = new System.Drawing.Point(200, 184);
			this.textBoxTopProductionDuration.Name = "textBoxTopProductionDuration";
			this.textBoxTopProductionDuration.Size = new System.Drawing.Size(64, 20);
			this.textBoxTopProductionDuration.TabIndex = 7;
			this.textBoxTopProductionDuration.Tag = null;
			this.textBoxTopProductionDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxTopProductionDuration.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxTopProductionDuration.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelAvailability
			// 
			this.labelAvailability.Location = new System.Drawing.Point(16, 140);
			this.labelAvailability.Name = "labelAvailability";
			this.labelAvailability.Size = new System.Drawing.Size(128, 16);
			this.labelAvailability.TabIndex = 11;
			this.labelAvailability.Text = "Availability (%)";
			// 
			// textBoxAvailability
			// 
			this.textBoxAvailability.DataType = typeof(int);
			this.textBoxAvailability.Location = new System.Drawing.Point(200, 136);
			this.textBoxAvailability.Name = "textBoxAvailability";
			this.textBoxAvailability.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												new C1.Win.C1Input.ValueInterval(1L, 100L, true, true)});
			this.textBoxAvailability.Size = new System.Drawing.Size(64, 20);
			this.textBoxAvailability.TabIndex = 5;
			this.textBoxAvailability.Tag = null;
			this.textBoxAvailability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxAvailability.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxAvailability.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// netFlexGridFillRate
			// 
			this.netFlexGridFillRate.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridFillRate.AutoAdjustSize = false;
			this.netFlexGridFillRate.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:74;}\t1{Width:56;}\t2{Width:56;}\t3{Width:56;}\t";
			this.netFlexGridFillRate.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridFillRate.Location = new System.Drawing.Point(16, 504);
			this.netFlexGridFillRate.Name = "netFlexGridFillRate";
			this.netFlexGridFillRate.Rows.Count = 1;
			this.netFlexGridFillRate.Rows.DefaultSize = 17;
			this.netFlexGridFillRate.Size = new System.Drawing.Size(248, 24);
			this.netFlexGridFillRate.StyleInfo = resources.GetString("netFlexGridFillRate.StyleInfo");
			this.netFlexGridFillRate.TabIndex = 21;
			// 
			// netFlexGridPassData
			// 
			this.netFlexGridPassData.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.netFlexGridPassData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridPassData.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridPassData.AutoAdjustSize = false;
			this.netFlexGridPassData.ColumnInfo = resources.GetString("netFlexGridPassData.ColumnInfo");
			this.netFlexGridPassData.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridPassData.Location = new System.Drawing.Point(16, 552);
			this.netFlexGridPassData.Name = "netFlexGridPassData";
			this.netFlexGridPassData.Rows.Count = 1;
			this.netFlexGridPassData.Rows.DefaultSize = 17;
			this.netFlexGridPassData.Size = new System.Drawing.Size(232, 21);
			this.netFlexGridPassData.StyleInfo = resources.GetString("netFlexGridPassData.StyleInfo");
			this.netFlexGridPassData.TabIndex = 22;
			this.netFlexGridPassData.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridPassData_CellChanged);
			// 
			// textBoxMineArea
			// 
			this.textBoxMineArea.DataType = typeof(int);
			this.textBoxMineArea.Location = new System.Drawing.Point(200, 40);
			this.textBoxMineArea.Name = "textBoxMineArea";
			this.textBoxMineArea.Size = new System.Drawing.Size(64, 20);
			this.textBoxMineArea.TabIndex = 1;
			this.textBoxMineArea.Tag = null;
			this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxMineArea.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelMineArea
			// 
			this.labelMineArea.Location = new System.Drawing.Point(16, 43);
			this.labelMineArea.Name = "labelMineArea";
			this.labelMineArea.Size = new System.Drawing.Size(96, 16);
			this.labelMineArea.TabIndex = 2;
			this.labelMineArea.Text = "Mine area:";
			// 
			// textBoxNumberOfPasses
			// 
			this.textBoxNumberOfPasses.DataType = typeof(int);
			this.textBoxNumberOfPasses.Location = new System.Drawing.Point(200, 88);
			this.textBoxNumberOfPasses.Name = "textBoxNumberOfPasses";
			this.textBoxNumberOfPasses.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												 new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
			this.textBoxNumberOfPasses.Size = new System.Drawing.Size(64, 20);
			this.textBoxNumberOfPasses.TabIndex = 3;
			this.textBoxNumberOfPasses.Tag = null;
			this.textBoxNumberOfPasses.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxNumberOfPasses.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxNumberOfPasses.ValueChanged += new System.EventHandler(this.textBoxNumberOfPasses_ValueChanged);
			// 
			// labelNumberOfPasses
			// 
			this.labelNumberOfPasses.Location = new System.Drawing.Point(16, 93);
			this.labelNumberOfPasses.Name = "labelNumberOfPasses";
			this.labelNumberOfPasses.Size = new System.Drawing.Size(128, 16);
			this.labelNumberOfPasses.TabIndex = 2;
			this.labelNumberOfPasses.Text = "Number of passes:";
			// 
			// labelPassData
			// 
			this.labelPassData.Location = new System.Drawing.Point(16, 536);
			this.labelPassData.Name = "labelPassData";
			this.labelPassData.Size = new System.Drawing.Size(96, 16);
			this.labelPassData.TabIndex = 2;
			this.labelPassData.Text = "Pass data:";
			// 
			// labelCapacityPerPass
			// 
			this.labelCapacityPerPass.Location = new System.Drawing.Point(16, 117);
			this.labelCapacityPerPass.Name = "labelCapacityPerPass";
			this.labelCapacityPerPass.Size = new System.Drawing.Size(128, 16);
			this.labelCapacityPerPass.TabIndex = 2;
			this.labelCapacityPerPass.Text = "Capacity/pass (t)";
			// 
			// textBoxCapacity
			// 
			this.textBoxCapacity.DataType = typeof(int);
			this.textBoxCapacity.Location = new System.Drawing.Point(184, 112);
			this.textBoxCapacity.Name = "textBoxCapacity";
			this.textBoxCapacity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											  new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
			this.textBoxCapacity.Size = new System.Drawing.Size(80, 20);
			this.textBoxCapacity.TabIndex = 4;
			this.textBoxCapacity.Tag = null;
			this.textBoxCapacity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxCapacity.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelFillRate
			// 
			this.labelFillRate.Location = new System.Drawing.Point(16, 488);
			this.labelFillRate.Name = "labelFillRate";
			this.labelFillRate.Size = new System.Drawing.Size(128, 16);
			this.labelFillRate.TabIndex = 2;
			this.labelFillRate.Text = "Fill rate (t/h):";
			// 
			// labelAverageTimeBetweenTopProduction
			// 
			this.labelAverageTimeBetweenTopProduction.Location = new System.Drawing.Point(16, 212);
			this.labelAverageTimeBetweenTopProduction.Name = "labelAverageTimeBetweenTopProduction";
			this.labelAverageTimeBetweenTopProduction.Size = new System.Drawing.Size(176, 16);
			this.labelAverageTimeBetweenTopProduction.TabIndex = 17;
			this.labelAverageTimeBetweenTopProduction.Text = "Avg time between top prod (h):";
			// 
			// labelLine
			// 
			this.labelLine.Location = new System.Drawing.Point(152, 384);
			this.labelLine.Name = "labelLine";
			this.labelLine.Size = new System.Drawing.Size(24, 16);
			this.labelLine.TabIndex = 22;
			this.labelLine.Text = "-";
			this.labelLine.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelBetween
			// 
			this.labelBetween.Location = new System.Drawing.Point(32, 388);
			this.labelBetween.Name = "labelBetween";
			this.labelBetween.Size = new System.Drawing.Size(56, 16);
			this.labelBetween.TabIndex = 20;
			this.labelBetween.Text = "Between:";
			// 
			// checkBoxAlwaysProduce
			// 
			this.checkBoxAlwaysProduce.Checked = true;
			this.checkBoxAlwaysProduce.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxAlwaysProduce.Location = new System.Drawing.Point(16, 360);
			this.checkBoxAlwaysProduce.Name = "checkBoxAlwaysProduce";
			this.checkBoxAlwaysProduce.Size = new System.Drawing.Size(216, 16);
			this.checkBoxAlwaysProduce.TabIndex = 14;
			this.checkBoxAlwaysProduce.Text = "Produce always";
			this.checkBoxAlwaysProduce.CheckedChanged += new System.EventHandler(this.checkBoxAlwaysProduce_CheckedChanged);
			// 
			// dateTimePickerEndDate
			// 
			this.dateTimePickerEndDate.CustomFormat = "dd-MMM";
			this.dateTimePickerEndDate.Enabled = false;
			this.dateTimePickerEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePickerEndDate.Location = new System.Drawing.Point(184, 384);
			this.dateTimePickerEndDate.Name = "dateTimePickerEndDate";
			this.dateTimePickerEndDate.ShowUpDown = true;
			this.dateTimePickerEndDate.Size = new System.Drawing.Size(72, 20);
			this.dateTimePickerEndDate.TabIndex = 16;
			this.dateTimePickerEndDate.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// panelLoadingTransport
			// 
			this.panelLoadingTransport.BorderColor = System.Drawing.Color.Gray;
			this.panelLoadingTransport.CaptionColorOne = System.Drawing.Color.White;
			this.panelLoadingTransport.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.panelLoadingTransport.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelLoadingTransport.CaptionTextColor = System.Drawing.Color.Black;
			this.panelLoadingTransport.Controls.AddRange(new System.Windows.Forms.Control[] {
																								this.labelLoadingTransportCaption,
																								this.activityLoadAndTransport});
			this.panelLoadingTransport.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelLoadingTransport.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelLoadingTransport.Location = new System.Drawing.Point(304, 8);
			this.panelLoadingTransport.Name = "panelLoadingTransport";
			this.panelLoadingTransport.ShowCaption = false;
			this.panelLoadingTransport.Size = new System.Drawing.Size(288, 328);
			this.panelLoadingTransport.TabIndex = 8;
			// 
			// timeScheduleControl1
			// 
			this.timeScheduleControl1.ChansIs2Succeed = true;
			this.timeScheduleControl1.ChansLabel = "Chans for automatic empty (%):";
			this.timeScheduleControl1.Location = new System.Drawing.Point(616, 240);
			this.timeScheduleControl1.Name = "timeScheduleControl1";
			this.timeScheduleControl1.Size = new System.Drawing.Size(240, 169);
			this.timeScheduleControl1.TabIndex = 0;
			this.timeScheduleControl1.UsePeriodOnly = false;
			this.timeScheduleControl1.UseValueWithPeriod = true;
			this.timeScheduleControl1.ValueCaption = "Amount";
			this.timeScheduleControl1.ValueFactor = 1;
			// 
			// panelAutomatic
			// 
			this.panelAutomatic.BorderColor = System.Drawing.Color.Gray;
			this.panelAutomatic.CaptionColorOne = System.Drawing.Color.White;
			this.panelAutomatic.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.panelAutomatic.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelAutomatic.CaptionTextColor = System.Drawing.Color.Black;
			this.panelAutomatic.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.labelAmountAtStart,
																						 this.textBoxAmountAtStart,
																						 this.checkBoxEnableLTStatistics,
																						 this.label4,
																						 this.textBoxMaxPriority,
																						 this.label1,
																						 this.textBoxMaxDatePrio,
																						 this.checkBoxCompleteAutomaticEmpty,
																						 this.netFlexGridAutomaticAmount,
																						 this.textBoxAutomaticTime,
																						 this.labelAutomaticPeriods,
																						 this.textBoxAutomaticChans,
																						 this.labelAutomaticChans,
																						 this.labelAutomaticTime,
																						 this.textBoxAutomaticPeriods});
			this.panelAutomatic.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelAutomatic.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelAutomatic.Location = new System.Drawing.Point(304, 344);
			this.panelAutomatic.Name = "panelAutomatic";
			this.panelAutomatic.ShowCaption = false;
			this.panelAutomatic.Size = new System.Drawing.Size(288, 248);
			this.panelAutomatic.TabIndex = 28;
			// 
			// labelAmountAtStart
			// 
			this.labelAmountAtStart.Location = new System.Drawing.Point(16, 160);
			this.labelAmountAtStart.Name = "labelAmountAtStart";
			this.labelAmountAtStart.Size = new System.Drawing.Size(144, 16);
			this.labelAmountAtStart.TabIndex = 41;
			this.labelAmountAtStart.Text = "Amount at start (t):";
			// 
			// textBoxAmountAtStart
			// 
			this.textBoxAmountAtStart.DataType = typeof(int);
			this.textBoxAmountAtStart.Location = new System.Drawing.Point(192, 157);
			this.textBoxAmountAtStart.Name = "textBoxAmountAtStart";
			this.textBoxAmountAtStart.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
			this.textBoxAmountAtStart.Size = new System.Drawing.Size(72, 20);
			this.textBoxAmountAtStart.TabIndex = 5;
			this.textBoxAmountAtStart.Tag = null;
			this.textBoxAmountAtStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxAmountAtStart.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxAmountAtStart.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// checkBoxEnableLTStatistics
			// 
			this.checkBoxEnableLTStatistics.Location = new System.Drawing.Point(16, 224);
			this.checkBoxEnableLTStatistics.Name = "checkBoxEnableLTStatistics";
			this.checkBoxEnableLTStatistics.Size = new System.Drawing.Size(176, 16);
			this.checkBoxEnableLTStatistics.TabIndex = 8;
			this.checkBoxEnableLTStatistics.Text = "Enable L&&T statistics";
			this.checkBoxEnableLTStatistics.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 208);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(128, 16);
			this.label4.TabIndex = 39;
			this.label4.Text = "Maximum prio:";
			// 
			// textBoxMaxPriority
			// 
			this.textBoxMaxPriority.DataType = typeof(int);
			this.textBoxMaxPriority.Location = new System.Drawing.Point(192, 204);
			this.textBoxMaxPriority.Name = "textBoxMaxPriority";
			this.textBoxMaxPriority.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											 new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
			this.textBoxMaxPriority.Size = new System.Drawing.Size(72, 20);
			this.textBoxMaxPriority.TabIndex = 7;
			this.textBoxMaxPriority.Tag = null;
			this.textBoxMaxPriority.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMaxPriority.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxMaxPriority.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 184);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(144, 16);
			this.label1.TabIndex = 36;
			this.label1.Text = "Max date priority (%):";
			// 
			// textBoxMaxDatePrio
			// 
			this.textBoxMaxDatePrio.DataType = typeof(int);
			this.textBoxMaxDatePrio.Location = new System.Drawing.Point(192, 180);
			this.textBoxMaxDatePrio.Name = "textBoxMaxDatePrio";
			this.textBoxMaxDatePrio.Size = new System.Drawing.Size(72, 20);
			this.textBoxMaxDatePrio.TabIndex = 6;
			this.textBoxMaxDatePrio.Tag = null;
			this.textBoxMaxDatePrio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMaxDatePrio.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxMaxDatePrio.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// checkBoxCompleteAutomaticEmpty
			// 
			this.checkBoxCompleteAutomaticEmpty.Checked = true;
			this.checkBoxCompleteAutomaticEmpty.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxCompleteAutomaticEmpty.Location = new System.Drawing.Point(16, 34);
			this.checkBoxCompleteAutomaticEmpty.Name = "checkBoxCompleteAutomaticEmpty";
			this.checkBoxCompleteAutomaticEmpty.Size = new System.Drawing.Size(216, 16);
			this.checkBoxCompleteAutomaticEmpty.TabIndex = 1;
			this.checkBoxCompleteAutomaticEmpty.Text = "Complete full automatic empty";
			this.checkBoxCompleteAutomaticEmpty.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// netFlexGridAutomaticAmount
			// 
			this.netFlexGridAutomaticAmount.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridAutomaticAmount.AutoAdjustSize = false;
			this.netFlexGridAutomaticAmount.ColumnInfo = resources.GetString("netFlexGridAutomaticAmount.ColumnInfo");
			this.netFlexGridAutomaticAmount.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridAutomaticAmount.Location = new System.Drawing.Point(16, 104);
			this.netFlexGridAutomaticAmount.Name = "netFlexGridAutomaticAmount";
			this.netFlexGridAutomaticAmount.Rows.Count = 1;
			this.netFlexGridAutomaticAmount.Rows.DefaultSize = 17;
			this.netFlexGridAutomaticAmount.Size = new System.Drawing.Size(260, 21);
			this.netFlexGridAutomaticAmount.StyleInfo = resources.GetString("netFlexGridAutomaticAmount.StyleInfo");
			this.netFlexGridAutomaticAmount.TabIndex = 4;
			this.netFlexGridAutomaticAmount.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridAutomaticAmount_CellChanged);
			// 
			// textBoxAutomaticTime
			// 
			this.textBoxAutomaticTime.DataType = typeof(int);
			this.textBoxAutomaticTime.Location = new System.Drawing.Point(200, 56);
			this.textBoxAutomaticTime.Name = "textBoxAutomaticTime";
			this.textBoxAutomaticTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
			this.textBoxAutomaticTime.Size = new System.Drawing.Size(56, 20);
			this.textBoxAutomaticTime.TabIndex = 2;
			this.textBoxAutomaticTime.Tag = null;
			this.textBoxAutomaticTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxAutomaticTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxAutomaticTime.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelAutomaticPeriods
			// 
			this.labelAutomaticPeriods.Location = new System.Drawing.Point(16, 83);
			this.labelAutomaticPeriods.Name = "labelAutomaticPeriods";
			this.labelAutomaticPeriods.Size = new System.Drawing.Size(152, 16);
			this.labelAutomaticPeriods.TabIndex = 11;
			this.labelAutomaticPeriods.Text = "Automatic periods:";
			// 
			// textBoxAutomaticChans
			// 
			this.textBoxAutomaticChans.DataType = typeof(int);
			this.textBoxAutomaticChans.Location = new System.Drawing.Point(200, 8);
			this.textBoxAutomaticChans.Name = "textBoxAutomaticChans";
			this.textBoxAutomaticChans.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												new C1.Win.C1Input.ValueInterval(0L, 100L, true, true)});
			this.textBoxAutomaticChans.Size = new System.Drawing.Size(56, 20);
			this.textBoxAutomaticChans.TabIndex = 0;
			this.textBoxAutomaticChans.Tag = null;
			this.textBoxAutomaticChans.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxAutomaticChans.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxAutomaticChans.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelAutomaticChans
			// 
			this.labelAutomaticChans.Location = new System.Drawing.Point(16, 12);
			this.labelAutomaticChans.Name = "labelAutomaticChans";
			this.labelAutomaticChans.Size = new System.Drawing.Size(168, 16);
			this.labelAutomaticChans.TabIndex = 2;
			this.labelAutomaticChans.Text = "Chans for automatic empty (%):";
			// 
			// labelAutomaticTime
			// 
			this.labelAutomaticTime.Location = new System.Drawing.Point(16, 59);
			this.labelAutomaticTime.Name = "labelAutomaticTime";
			this.labelAutomaticTime.Size = new System.Drawing.Size(192, 16);
			this.labelAutomaticTime.TabIndex = 2;
			this.labelAutomaticTime.Text = "Time between automatic empty (h):";
			// 
			// textBoxAutomaticPeriods
			// 
			this.textBoxAutomaticPeriods.DataType = typeof(int);
			this.textBoxAutomaticPeriods.Location = new System.Drawing.Point(200, 82);
			this.textBoxAutomaticPeriods.Name = "textBoxAutomaticPeriods";
			this.textBoxAutomaticPeriods.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												  new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
			this.textBoxAutomaticPeriods.Size = new System.Drawing.Size(56, 20);
			this.textBoxAutomaticPeriods.TabIndex = 3;
			this.textBoxAutomaticPeriods.Tag = null;
			this.textBoxAutomaticPeriods.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxAutomaticPeriods.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxAutomaticPeriods.ValueChanged += new System.EventHandler(this.textBoxAutomaticPeriods_ValueChanged);
			// 
			// PropertySpecialPass
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(870, 628);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panelAutomatic,
																		  this.panelCommon,
																		  this.IDOK,
																		  this.IDCancel,
																		  this.panelLoadingTransport,
																		  this.timeScheduleControl1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Name = "PropertySpecialPass";
			this.Text = "Properties for Special pass location";
			this.panelCommon.ResumeLayout(false);
			this.panelCommon.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxExtraLoadingTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMinimumAmountToFill)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxUserPriority)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxProductionInterval)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAverageTimeBetweenTop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTopProduction)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTopProductionDuration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAvailability)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridFillRate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridPassData)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxNumberOfPasses)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxCapacity)).EndInit();
			this.panelLoadingTransport.ResumeLayout(false);
			this.panelAutomatic.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxAmountAtStart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMaxPriority)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMaxDatePrio)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridAutomaticAmount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAutomaticTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAutomaticChans)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAutomaticPeriods)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
