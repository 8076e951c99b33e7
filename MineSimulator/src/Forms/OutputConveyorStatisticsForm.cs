/*
 * Shows periodic statistics in a grid for the location type picked in the combo box, either
 * conveyors or workshops. Each report period gets a row and each location gets one or more
 * columns. Rows 0 and 1 are fixed header rows holding the location name and the measure name, and
 * the value for period p goes in row p + Rows.Fixed. The constructor calls Init and then LoadData,
 * which rebuilds the period rows and location columns and appends a "Total" row.
 * ProcessDataRequired appends newly arrived periods, and a combo selection rebuilds the columns
 * through the LocationTypeToShowStatisticsFor setter, with all of these paths sharing LocList.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using SimDataStorage;
using ExtendedPanel;
using C1.Win.C1FlexGrid;
using NETFlexGrid;

namespace MineSimulator.Forms {
    public partial class OutputConveyorStatisticsForm : SubScreenBase {
        /// <summary>
        /// Combo box item that pairs a location type with its display text; ToString returns Name,
        /// so the combo box shows that text.
        /// </summary>
        private class LocationTypeInfo {
            public LocationTypeEnum LocationType;
            public string Name = "";
            public LocationTypeInfo(LocationTypeEnum locType, string name) { this.LocationType = locType; this.Name = name; }
            public override string ToString() { return Name; }
        }
        /// <summary>
        /// Backing field for LocationTypeToShowStatisticsFor; it holds the enum's default value
        /// until a combo selection changes it, so the first LoadData uses that default.
        /// </summary>
        private LocationTypeEnum locationTypeToShowStatisticsFor;
        /// <summary>
        /// Locations whose columns are printed; refreshed by LoadData, by ProcessDataRequired when
        /// start &lt;= 0, and by the type setter, and null when there are no results or the type is
        /// unmapped.
        /// </summary>
        private List<LocationData> LocList;
        /// <summary>
        /// Column kinds that FindOrInsertColumnForConveyor inserts for one conveyor, in this
        /// left-to-right order.
        /// </summary>
        private enum ColumnTypeEnum { StopTime, AvgVehicleWaitTime, MaxVehicleWaitTime }
        /// <summary>
        /// Keeps a running maximum, sum and count of times, e.g. entries 2 and 4 give MaxTime 4 and
        /// AverageTime 3.
        /// </summary>
        private class TimeInfo {
            private double TotalTime = 0;
            private int TotalEntries = 0;
            public double MaxTime = 0;
            public ActivityTypeEnum ActType = ActivityTypeEnum.None;
            public int ActTypeID = -1;

            public TimeInfo(ActivityTypeEnum actType, int actTypeID) { this.ActType = actType; this.ActTypeID = actTypeID; }
            public void AddEntry(double time) {
                if(time > MaxTime) MaxTime = time;
                TotalTime += time;
                TotalEntries++;
            }
            /// <summary>
            /// With no entries this is 0.0 / 0, which in double arithmetic gives NaN rather than
            /// throwing.
            /// </summary>
            public double AverageTime { get { return TotalTime / TotalEntries; } }
        }
        /// <summary>
        /// Pairs an EntryInfo with a list of TimeInfo; the constructor leaves TimeInfoList null
        /// until it is assigned.
        /// </summary>
        private class RowInfoTime {
            public EntryInfo EI;
            public List<TimeInfo> TimeInfoList;

            public RowInfoTime(EntryInfo ei) {
                this.EI = ei;
            }
        }

        /// <summary>
        /// Set by Init to the grid's designer size.
        /// </summary>
        Size maxSize = Size.Empty;

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first so Init can style the controls, and Init fills the
        /// combo box before LoadData selects its first item.
        /// </summary>
        public OutputConveyorStatisticsForm(ModelDataHolder modelData)
            : base(FormTypeEnum.OutputConveyorStatistics) {
            InitializeComponent();

            this.subScreenType = SubScreenTypeEnum.Out;
            this.mode = SubScreenModeEnum.TabPage;

            Init();

            LoadData(modelData);
        }

        #endregion

        #region Initializers

        /// <summary>
        /// Can run more than once because the unit-system handler calls it again; the combo items
        /// are added only while the list is empty, so repeat calls do not duplicate them.
        /// </summary>
        private void Init() {
            formName = MineSim.OutputConveyorStatisticsForm_Text;
            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelMain2.BackColor = DataStorage.Instance.FrameBackgroundColor;

            maxSize = this.netFlexGridPeriodicStatistics.Size;
            CellStyle cs = netFlexGridPeriodicStatistics.Styles[CellStyleEnum.GrandTotal];
            cs.BackColor = Color.Black;
            cs.ForeColor = Color.White;

            cs = netFlexGridPeriodicStatistics.Styles[CellStyleEnum.Subtotal0];
            cs.BackColor = Color.Gold;
            cs.ForeColor = Color.Black;

            cs = netFlexGridPeriodicStatistics.Styles[CellStyleEnum.Subtotal1];
            cs.BackColor = Color.Khaki;
            cs.ForeColor = Color.Black;

            cs = netFlexGridPeriodicStatistics.Styles[CellStyleEnum.Subtotal2];
            cs.BackColor = Color.LightGoldenrodYellow;
            cs.ForeColor = Color.Black;

            // Free merging on header row 0 lets adjacent cells with the same location name merge
            // into one heading over that location's columns.
            netFlexGridPeriodicStatistics.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Free;
            netFlexGridPeriodicStatistics.Rows[0].AllowMerging = true;

            if(this.comboBoxLocationType.Items.Count == 0) {
                LocationTypeInfo lti = new LocationTypeInfo(LocationTypeEnum.Conveyor, "Conveyors");
                this.comboBoxLocationType.Items.Add(lti);

                lti = new LocationTypeInfo(LocationTypeEnum.Workshop, "Workshops");
                this.comboBoxLocationType.Items.Add(lti);
            }
        }

        #endregion

        #region LoadData

        /// <summary>
        /// Unhooking before base.LoadData and rehooking after means each call leaves exactly one
        /// subscription on the current model, not one extra per reload.
        /// </summary>
        public override void LoadData(ModelDataHolder modelData) {
            if(this.ModelData != null) this.ModelData.AfterUnitSystemChangedEvent -= GlobalSettings_AfterUnitSystemChangedEvent;
            base.LoadData(modelData);
            this.ModelData.AfterUnitSystemChangedEvent += GlobalSettings_AfterUnitSystemChangedEvent;

            try {
                // Keeps only the two header rows so CreatePeriodRows can append period rows
                // starting at index 2.
                netFlexGridPeriodicStatistics.Rows.Count = 2;

                CreatePeriodRows();

                LocList = GetLocationsForType(locationTypeToShowStatisticsFor);

                PrintPeriodicStatistics();

                // A total is only built when at least one period row exists; Subtotal sums each
                // non-fixed column, and the move assumes the grand-total row lands at index 2,
                // just below the headers, then shifts it to the bottom.
                if(netFlexGridPeriodicStatistics.Rows.Count > 2) {
                    for(int i = 1 ; i < netFlexGridPeriodicStatistics.Cols.Count ; i++) {
                        netFlexGridPeriodicStatistics.Subtotal(AggregateEnum.Sum, -1, -1, i, "Total");
                    }

                    this.netFlexGridPeriodicStatistics.Rows.Move(2, netFlexGridPeriodicStatistics.Rows.Count - 1);
                    this.netFlexGridPeriodicStatistics.Rows[netFlexGridPeriodicStatistics.Rows.Count - 1].Caption = "Total";
                }

                netFlexGridPeriodicStatistics.AutoSizeCols();
                netFlexGridPeriodicStatistics.OnRowColChanged(0);
                panelMain_Resize(null, null);

                // Selecting index 0 raises SelectedIndexChanged, which reaches the type setter;
                // the setter rebuilds only when the type actually changes.
                if(comboBoxLocationType.SelectedIndex < 0) comboBoxLocationType.SelectedIndex = 0;
            } catch(Exception ex) { }
        }
        /// <summary>
        /// Appends rows for periods from UnprocessedDataFromPeriod through LastReceivedPeriodData
        /// inclusive, then reprints every column. For example start 3 and last 5 add periods 3, 4
        /// and 5 at grid rows 5, 6 and 7. Any exception is swallowed, and base.ProcessDataRequired
        /// still runs afterwards.
        /// </summary>
        protected override void ProcessDataRequired() {
            try {
                int last = LastReceivedPeriodData;
                int start = UnprocessedDataFromPeriod;

                // A start of zero or less means processing begins from the first period, so the
                // location list is fetched again.
                if(start <= 0) LocList = GetLocationsForType(locationTypeToShowStatisticsFor);

                // Removes the Total row so new period rows follow the existing periods.
                netFlexGridPeriodicStatistics.Subtotal(AggregateEnum.Clear);

                int firstIndex = -1;
                for(int period = start ; period <= last ; period++) {
                    int index = AddPeriod(period);
                    if(firstIndex == -1) firstIndex = index;
                }


                // PrintPeriodicStatistics drops and rebuilds all location columns, so the values
                // for the new rows are filled in together with the old ones before the total row
                // is re-added.
                PrintPeriodicStatistics();
                AddTotalRow();
                panelMain_Resize(null, null);
            } catch(Exception ex) { }

            base.ProcessDataRequired();
        }

        #endregion

        #region Private virtual methods

        /// <summary>
        /// Appends one row captioned from the period's start date and ReportLength, and returns its
        /// index, or -1 when there are no results or settings. A period outside PeriodStartDates
        /// throws.
        /// </summary>
        private int AddPeriod(int period) {
            if(this.ModelData.Results != null && this.ModelData.Results.Settings != null) {
                DateTime startDate = this.ModelData.Results.PeriodStartDates[period];
                string periodCaption;

                C1.Win.C1FlexGrid.Row row = null;
                row = this.netFlexGridPeriodicStatistics.Rows.Add();
                periodCaption = DateUtil.GetPeriodCaption(this.ModelData.Results.ReportLength, startDate, MainForm.culture);
                row.Caption = periodCaption;

                return row.SafeIndex;
            }
            return -1;
        }

        /// <summary>
        /// Resets the grid to its header rows and adds ReportPeriods rows, so period p sits at row
        /// p + 2.
        /// </summary>
        private void CreatePeriodRows() {
            netFlexGridPeriodicStatistics.Rows.Count = 2;

            if(this.ModelData.Results != null && this.ModelData.Results.Settings != null) {
                DateTime startDate = ModelData.Results.Settings.SimStartDate;

                for(int period = 0 ; period < ModelData.Results.ReportPeriods ; period++) {
                    AddPeriod(period);
                }
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Does the same total-row work as LoadData, and only when rows beyond the two headers
        /// exist.
        /// </summary>
        private void AddTotalRow() {
            if(netFlexGridPeriodicStatistics.Rows.Count > 2) {
                for(int i = 1 ; i < netFlexGridPeriodicStatistics.Cols.Count ; i++) {
                    netFlexGridPeriodicStatistics.Subtotal(AggregateEnum.Sum, -1, -1, i, "Total");
                }
                this.netFlexGridPeriodicStatistics.Rows.Move(2, netFlexGridPeriodicStatistics.Rows.Count - 1);
                this.netFlexGridPeriodicStatistics.Rows[netFlexGridPeriodicStatistics.Rows.Count - 1].Caption = "Total";
            }
        }

        /// <summary>
        /// Drops every column but the first, then adds columns per location. Workshops get travel
        /// time to the location, converted from seconds to hours, and conveyors get stop time in
        /// hours plus optional average and maximum vehicle wait in minutes. Any exception is
        /// written to the console and stops the fill.
        /// </summary>
        private void PrintPeriodicStatistics() {
            try {
                this.netFlexGridPeriodicStatistics.Cols.Count = 1;
                netFlexGridPeriodicStatistics.Rows[0].AllowMerging = true;

                // Returning here leaves the grid and label visibility as they were before the
                // call.
                if(this.ModelData.Results == null || this.ModelData.Results.Layout == null) return;

                int r, rCnt, i, iCnt;

                Column c;
                LocationData loc = null;
                ValueInfo timeValueInfo = null;
                if(LocList != null) {
                    int row = 0;

                    rCnt = LocList.Count;
                    for(r = 0 ; r < rCnt ; r++) {
                        loc = LocList[r];

                        // Only workshops and conveyor systems get columns; any other location type
                        // adds nothing.
                        switch(loc.LocationSpecificType) {
                            case LocationEnum.Workshop:
                                WorkshopData wd = (WorkshopData)loc;

                                c = this.netFlexGridPeriodicStatistics.Cols.Add();
                                c[0] = loc.Name;
                                c[1] = "Travel to loc (h)";


                                if(wd.StatisticsTravelTimeToLoc != null && wd.StatisticsTravelTimeToLoc.Count > 0) {
                                    iCnt = wd.StatisticsTravelTimeToLoc.Count;
                                    for(i = 0 ; i < iCnt ; i++) {
                                        timeValueInfo = wd.StatisticsTravelTimeToLoc[i];

                                        // The period index maps straight to a row, e.g. period 0
                                        // with 5400 s goes to row 2 as 1.5 h. A period with no row
                                        // throws, which the catch handles.
                                        row = timeValueInfo.Period + this.netFlexGridPeriodicStatistics.Rows.Fixed;
                                        c[row] = Math.Round(timeValueInfo.Value / 3600.0, 1);
                                    }
                                }
                                break;
                            case LocationEnum.ConveyorSystem:
                                ConveyorLocationData cd = (ConveyorLocationData)loc;

                                c = this.netFlexGridPeriodicStatistics.Cols.Add();
                                c[0] = loc.Name;
                                c[1] = "Stop time(h)";

                                if(cd.StatisticsStopTime != null && cd.StatisticsStopTime.Count > 0) {
                                    iCnt = cd.StatisticsStopTime.Count;
                                    for(i = 0 ; i < iCnt ; i++) {
                                        timeValueInfo = cd.StatisticsStopTime[i];

                                        row = timeValueInfo.Period + this.netFlexGridPeriodicStatistics.Rows.Fixed;
                                        c[row] = Math.Round(timeValueInfo.Value / 3600.0, 1);
                                    }
                                }

                                // If the conveyor has periodic statistics for vehicle wait time, add columns for that
                                if(cd.StatisticsPeriodicAverageVehicleWaitTime != null && cd.StatisticsPeriodicAverageVehicleWaitTime.Count > 0) {
                                    c = this.netFlexGridPeriodicStatistics.Cols.Add();
                                    c.Format = "N1";

                                    c[0] = loc.Name;
                                    c[1] = "Avg veh. wait time(min)";

                                    iCnt = cd.StatisticsPeriodicAverageVehicleWaitTime.Count;
                                    for(i = 0 ; i < iCnt ; i++) {
                                        timeValueInfo = cd.StatisticsPeriodicAverageVehicleWaitTime[i];

                                        row = timeValueInfo.Period + this.netFlexGridPeriodicStatistics.Rows.Fixed;
                                        // Seconds become minutes rounded to one decimal, e.g. 90 s
                                        // shows as 1.5.
                                        c[row] = Math.Round(timeValueInfo.Value / 60.0, 1);
                                    }
                                }

                                // If the conveyor has periodic statistics for max vehicle wait time, add columns for that
                                if(cd.StatisticsPeriodicMaxVehicleWaitTimeInSeconds != null && cd.StatisticsPeriodicMaxVehicleWaitTimeInSeconds.Count > 0) {
                                    c = this.netFlexGridPeriodicStatistics.Cols.Add();
                                    c.Format = "N1";

                                    c[0] = loc.Name;
                                    c[1] = "Max veh. wait time(min)";

                                    iCnt = cd.StatisticsPeriodicMaxVehicleWaitTimeInSeconds.Count;
                                    for(i = 0 ; i < iCnt ; i++) {
                                        timeValueInfo = cd.StatisticsPeriodicMaxVehicleWaitTimeInSeconds[i];

                                        row = timeValueInfo.Period + this.netFlexGridPeriodicStatistics.Rows.Fixed;
                                        c[row] = Math.Round(timeValueInfo.Value / 60.0, 1);
                                    }
                                }
                                break;
                        }
                    }
                }
                netFlexGridPeriodicStatistics.AutoSizeCols();
                netFlexGridPeriodicStatistics.OnRowColChanged(0);

                // More than one column means at least one location column was added, so the grid
                // is shown; otherwise the "no statistics" label replaces it.
                if(this.netFlexGridPeriodicStatistics.Cols.Count > 1) {
                    this.netFlexGridPeriodicStatistics.Visible = true;
                    this.labelInfo.Visible = false;
                } else {
                    this.netFlexGridPeriodicStatistics.Visible = false;
                    this.labelInfo.Visible = true;
                }
            } catch(Exception e) {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Scans the non-fixed columns and requires each one to hold a ColumnInfo in UserData. It
        /// returns the first column whose ObjectID matches loc.ID. The scan stops at the first
        /// column whose name sorts after loc.Name, and new columns are inserted there to keep name
        /// order. For example, with columns "A" and "C", location "B" is inserted at the position
        /// of "C".
        /// </summary>
        private C1.Win.C1FlexGrid.Column FindOrInsertColumnForConveyor(LocationData loc) {
            int c, cCnt;
            ColumnInfo ci = null;
            C1.Win.C1FlexGrid.Column c1Col = null;
            C1.Win.C1FlexGrid.Column resultCol = null;

            cCnt = this.netFlexGridPeriodicStatistics.Cols.Count;
            for(c = this.netFlexGridPeriodicStatistics.Cols.Fixed ; c < cCnt ; c++) {
                ci = (ColumnInfo)this.netFlexGridPeriodicStatistics.Cols[c].UserData;

                if(ci.ObjectID == loc.ID) {
                    resultCol = this.netFlexGridPeriodicStatistics.Cols[c];
                    break;
                } else if(ci.Name.CompareTo(loc.Name) > 0) break;
            }

            // The list always starts with StopTime, so at least one column is inserted at
            // positions c, c+1 and so on, and the first of them is returned.
            if(resultCol == null) {
                int col;
                List<ColumnTypeEnum> types = new List<ColumnTypeEnum>();
                types.Add(ColumnTypeEnum.StopTime);
                // A location that is not a ConveyorLocationData makes this cast throw
                // InvalidCastException.
                ConveyorLocationData cd = (ConveyorLocationData)loc;
                if(cd.StatisticsPeriodicAverageVehicleWaitTime != null && cd.StatisticsPeriodicAverageVehicleWaitTime.Count > 0) {
                    types.Add(ColumnTypeEnum.AvgVehicleWaitTime);
                }
                if(cd.StatisticsPeriodicMaxVehicleWaitTimeInSeconds != null && cd.StatisticsPeriodicMaxVehicleWaitTimeInSeconds.Count > 0) {
                    types.Add(ColumnTypeEnum.MaxVehicleWaitTime);
                }
                if(types.Count > 0) {
                    C1.Win.C1FlexGrid.Column c2Col = null;

                    cCnt = types.Count;
                    for(col = 0 ; col < cCnt ; col++) {
                        c2Col = this.netFlexGridPeriodicStatistics.Cols.Insert(c + col);
                        c2Col.UserData = new ColumnInfo(loc.ID, loc.Name);
                        c2Col.Caption = loc.Name;
                        c2Col.DataType = typeof(Int32);

                        switch(types[col]) {
                            case ColumnTypeEnum.StopTime:
                                c2Col[1] = "Stop time(h)";
                                break;
                            case ColumnTypeEnum.AvgVehicleWaitTime:
                                c2Col[1] = "Avg veh. wait time(min)";
                                c2Col.Format = "N1";
                                break;
                            case ColumnTypeEnum.MaxVehicleWaitTime:
                                c2Col[1] = "Max veh. wait time(min)";
                                c2Col.Format = "N1";
                                break;
                        }
                        if(col == 0) resultCol = c2Col;
                    }
                }
            }
            return resultCol;
        }

        /// <summary>
        /// Maps the combo's type to the layout's location kind; returns null when there are no
        /// results or settings, or for any other type.
        /// </summary>
        private List<LocationData> GetLocationsForType(LocationTypeEnum locType) {
            List<LocationData> list = null;

            if(this.ModelData.Results != null && this.ModelData.Results.Settings != null) {
                switch(locType) {
                    case LocationTypeEnum.Workshop:
                        list = this.ModelData.Results.Layout.FindLocations(LocationEnum.Workshop);
                        break;
                    case LocationTypeEnum.Conveyor:
                        list = this.ModelData.Results.Layout.FindLocations(LocationEnum.ConveyorSystem);
                        break;
                    default:
                        list = null;
                        break;
                }
            }
            return list;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter does nothing when the value is unchanged. Otherwise it clears the location
        /// columns and totals and reloads the list. A null list leaves visibility untouched, and an
        /// empty one shows the label.
        /// </summary>
        private LocationTypeEnum LocationTypeToShowStatisticsFor {
            get { return locationTypeToShowStatisticsFor; }
            set {
                if(this.locationTypeToShowStatisticsFor != value) {
                    this.locationTypeToShowStatisticsFor = value;
                    netFlexGridPeriodicStatistics.Cols.Count = netFlexGridPeriodicStatistics.Cols.Fixed;
                    netFlexGridPeriodicStatistics.Subtotal(AggregateEnum.Clear);

                    LocList = GetLocationsForType(locationTypeToShowStatisticsFor);
                    if(LocList != null) {
                        this.netFlexGridPeriodicStatistics.Visible = LocList.Count > 0;
                        this.labelInfo.Visible = LocList.Count == 0;
                        if(LocList.Count > 0) {
                            // Sorting by the default comparer orders the columns; List.Sort throws
                            // if LocationData has no default comparison.
                            LocList.Sort();

                            PrintPeriodicStatistics();
                            AddTotalRow();
                        }
                    }
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Runs LoadData on the UI thread through a synchronous Invoke, passing a one-element
        /// argument array whose element is null as modelData; a failure is only printed.
        /// </summary>
        private void DataStorage_NewOutputEvent() {
            try {
                object[] args = new object[1];

                LoadDelegate load = new LoadDelegate(LoadData);
                this.Invoke(load, args);
            } catch { Console.WriteLine("Error in invoke for periodic statistics"); }
        }
        /// <summary>
        /// Reapplies styling and reloads so displayed values are rebuilt after a unit-system
        /// change.
        /// </summary>
        private void GlobalSettings_AfterUnitSystemChangedEvent() {
            Init();

            LoadData(ModelData);
        }

        #endregion

        #region Control events

        /// <summary>
        /// Width is the client width minus twice the grid's left offset, e.g. 840 - 2*16 = 808.
        /// Height is the panel height minus the grid top minus 8, e.g. 440 - 57 - 8 = 375. The size
        /// is applied only when the height is positive.
        /// </summary>
        private void panelMain_Resize(object sender, EventArgs e) {
            Size newSize = this.ClientSize;

            newSize.Width -= 2 * netFlexGridPeriodicStatistics.Left;
            newSize.Height = panelMain2.Height - netFlexGridPeriodicStatistics.Top - 8;
            if(newSize.Height > 0) {
                this.netFlexGridPeriodicStatistics.SetMaximumSize(newSize);
                this.netFlexGridPeriodicStatistics.OnRowColChanged(0);
            }

            this.netFlexGridPeriodicStatistics.OnRowColChanged(0);
        }
        private void panelBottom_Resize(object sender, EventArgs e) {
        }
        /// <summary>
        /// Returns unless columns 1 to 3 exist, so their names can be read safely.
        /// </summary>
        private void netFlexGridPeriodicStatistics_AfterDragColumn(object sender, DragRowColEventArgs e) {
            if(netFlexGridPeriodicStatistics.Cols.Count < 4) return;
            string str = string.Format("{0}, {1}, {2}", netFlexGridPeriodicStatistics.Cols[1].Name, netFlexGridPeriodicStatistics.Cols[2].Name, netFlexGridPeriodicStatistics.Cols[3].Name);
        }
        /// <summary>
        /// SelectedItem is always a LocationTypeInfo, because Init only adds those; no selection
        /// hides the grid and shows the info label.
        /// </summary>
        private void comboBoxLocationType_SelectedIndexChanged(object sender, EventArgs e) {
            if(comboBoxLocationType.SelectedIndex >= 0) {
                LocationTypeInfo lti = (LocationTypeInfo)comboBoxLocationType.SelectedItem;
                this.LocationTypeToShowStatisticsFor = lti.LocationType;
            } else {
                netFlexGridPeriodicStatistics.Visible = false;
                labelInfo.Visible = true;
            }
        }

        #endregion
    }
}
