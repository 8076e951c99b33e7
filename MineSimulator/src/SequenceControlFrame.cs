/*
 * Pairs a tree grid of sections or locations, with statistics columns, with a SequenceControl
 * timeline drawn beside it, and keeps the two in step. SetObjects2Print computes costs into the
 * entry list, builds grid rows (with sub-rows in section mode), fills their cells through
 * LoadData, and then hands the same list to the timeline. Date, zoom and filter calls are
 * forwarded to the timeline, and SetHscrollbar maps its visible window onto a horizontal scrollbar
 * counted in whole hours. Grid scrolling and collapsing set the timeline's vertical offset and
 * trigger redraws. A unit-system change on the model re-captions the columns and recomputes the
 * distance cells.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using log4net; 

using SyvoLia.Baseclasses;
using SimDataStorage;

using C1.Win.C1FlexGrid;
using C1.C1Excel;

namespace MineSimulator
{
	/// <summary>
	/// Summary description for SequenceControl.
	/// </summary>
	public class SequenceControlFrame : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Sequence shows the timeline beside the grid; Statistics hides the timeline and the
		/// horizontal scrollbar so the grid has the whole panel, as the Mode setter does.
		/// </summary>
		public enum ModeEnum{
			Sequence		= 0,
			Statistics		= 1
		}
		/// <summary>
		/// Incremented once per top-level row added by SetObjects2Print and not reset between
		/// calls.
		/// </summary>
		private int index = 0;
		private ModeEnum mode = ModeEnum.Sequence;
		private Color captionBackColor = Color.FromKnownColor(KnownColor.Control);
		private System.Windows.Forms.Panel panelTree;
		private System.Windows.Forms.Panel panelTreeBottom;
		private NETFlexGrid.NETFlexGrid netFlexGridSections;
		private SequenceControl sequenceControl1;
		/// <summary>
		/// Grid width captured in the constructor; it is restored to column 0 when Mode switches
		/// back to Sequence.
		/// </summary>
		private int DefaultGridWidth;
		private string currency = "SEK";


		/// <summary>
		/// The last non-null list given to SetObjects2Print; a later call that passes null reuses
		/// it, and Clear drops it.
		/// </summary>
		private ObjectInfoList ObjectsToPrint;
		protected ModelDataHolder ModelData;

		/// <summary>
		/// True in section mode, where entries hold Section/SectionData objects and may have
		/// sub-entries; false in location mode, where entries hold LocationData. It picks the
		/// column-0 caption and the branches LoadData and SetObjects2Print take.
		/// </summary>
		private bool Sections = true;

		/// <summary>
		/// Set while CollapseAll or ExpandAll runs, so the AfterCollapse handler skips its per-row
		/// refresh and a single refresh is done at the end.
		/// </summary>
		private bool Suspended;
		private System.Windows.Forms.HScrollBar hScrollBar1;
		/// <summary>
		/// Work time per ID, filled by CalculateCostAndTime and read back by CalculateCosts to
		/// share operator cost.
		/// </summary>
		WorkAtLocationList WorkTimeList = new WorkAtLocationList();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SequenceControlFrame()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The timeline's row height is taken from the grid header row so that its rows line up
			// with the grid rows; 16 is used when the grid has no rows.
			if(netFlexGridSections.Rows.Count>0)
			{
				sequenceControl1.SetHeight(netFlexGridSections.Rows[0].HeightDisplay); //Header is always the first
			}
			else
			{
				sequenceControl1.SetHeight(16);
			}

			DefaultGridWidth = netFlexGridSections.Width;

			// The bottom panel takes up whatever height the timeline's rows do not need, so the
			// grid area ends where the timeline content ends.
			panelTreeBottom.Height = panelTree.Height - sequenceControl1.TotalPrintHeight;
			// The designer sets Rows.Count to 1, so row 0 exists here; the timeline starts drawing
			// below the header height.
			sequenceControl1.StartY = netFlexGridSections.Rows[0].HeightDisplay;

			sequenceControl1_Resize(null, null);
			netFlexGridSections.AutoSizeCols();
			// After autosizing, column 0 is widened to the full panel width.
			netFlexGridSections.Cols[0].WidthDisplay = panelTree.Width;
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SequenceControlFrame));
			this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
			this.panelTree = new System.Windows.Forms.Panel();
			this.netFlexGridSections = new NETFlexGrid.NETFlexGrid();
			this.panelTreeBottom = new System.Windows.Forms.Panel();
			this.sequenceControl1 = new MineSimulator.SequenceControl();
			this.panelTree.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridSections)).BeginInit();
			this.SuspendLayout();
			// 
			// hScrollBar1
			// 
			this.hScrollBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.hScrollBar1.Location = new System.Drawing.Point(0, 319);
			this.hScrollBar1.Name = "hScrollBar1";
			this.hScrollBar1.Size = new System.Drawing.Size(512, 17);
			this.hScrollBar1.TabIndex = 2;
			this.hScrollBar1.Visible = false;
			this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);
			// 
			// panelTree
			// 
			this.panelTree.Controls.Add(this.netFlexGridSections);
			this.panelTree.Controls.Add(this.panelTreeBottom);
			this.panelTree.Dock = DockStyle.Fill;
			this.panelTree.Location = new System.Drawing.Point(0, 0);
			this.panelTree.Name = "panelTree";
			this.panelTree.Size = new System.Drawing.Size(512, 319);
			this.panelTree.TabIndex = 14;
			// 
			// netFlexGridSections
			// 
			this.netFlexGridSections.AllowEditing = false;
			this.netFlexGridSections.AllowToolTip = AllowDraggingEnum.None;
			this.netFlexGridSections.AutoAdjustSize = false;
			this.netFlexGridSections.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
			this.netFlexGridSections.ColumnInfo = resources.GetString("netFlexGridSections.ColumnInfo");
			this.netFlexGridSections.Dock = DockStyle.Fill;
			this.netFlexGridSections.ExtendLastCol = true;
			this.netFlexGridSections.KeyActionTab = KeyActionEnum.MoveAcrossOut;
			this.netFlexGridSections.Location = new System.Drawing.Point(0, 0);
			this.netFlexGridSections.Name = "netFlexGridSections";
			this.netFlexGridSections.Rows.Count = 1;
			this.netFlexGridSections.Rows.DefaultSize = 17;
			this.netFlexGridSections.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.netFlexGridSections.Size = new System.Drawing.Size(512, 271);
			this.netFlexGridSections.StyleInfo = resources.GetString("netFlexGridSections.StyleInfo");
			this.netFlexGridSections.TabIndex = 13;
			this.netFlexGridSections.Tree.Column = 0;
			this.netFlexGridSections.AfterScroll += new C1.Win.C1FlexGrid.RangeEventHandler(this.netFlexGridSections_AfterScroll);
			this.netFlexGridSections.BeforeCollapse += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridSections_BeforeCollapse);
			this.netFlexGridSections.AfterCollapse += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridSections_AfterCollapse);
			// 
			// panelTreeBottom
			// 
			this.panelTreeBottom.Dock = DockStyle.Bottom;
			this.panelTreeBottom.Location = new System.Drawing.Point(0, 271);
			this.panelTreeBottom.Name = "panelTreeBottom";
			this.panelTreeBottom.Size = new System.Drawing.Size(512, 48);
			this.panelTreeBottom.TabIndex = 12;
			// 
			// sequenceControl1
			// 
			this.sequenceControl1.BackColor = System.Drawing.Color.White;
			this.sequenceControl1.CaptionBackColor = System.Drawing.SystemColors.Control;
			this.sequenceControl1.EnablePrinting = true;
			this.sequenceControl1.FilterSectionID = System.Guid.Empty;
			this.sequenceControl1.Layout2Print = null;
			this.sequenceControl1.Location = new System.Drawing.Point(144, 0);
			this.sequenceControl1.Name = "sequenceControl1";
			this.sequenceControl1.ScrolledYPos = 0;
			this.sequenceControl1.Size = new System.Drawing.Size(352, 319);
			this.sequenceControl1.StartY = 0;
			this.sequenceControl1.TabIndex = 16;
			this.sequenceControl1.TimeStep = System.TimeSpan.Parse("1.00:00:00");
			this.sequenceControl1.Resize += new System.EventHandler(this.sequenceControl1_Resize);
			// 
			// SequenceControlFrame
			// 
			this.Controls.Add(this.sequenceControl1);
			this.Controls.Add(this.panelTree);
			this.Controls.Add(this.hScrollBar1);
			this.Name = "SequenceControlFrame";
			this.Size = new System.Drawing.Size(512, 336);
			this.Resize += new System.EventHandler(this.SequenceControlFrame_Resize);
			this.panelTree.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridSections)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Initializes the grid
        /// </summary>
        private void Init()
        {
            // Sets the header cell and the column captions. Captions that include a distance unit
            // or a currency read them from ModelData.Settings, so this must run after ModelData is
            // assigned. An exception on any line is caught and ignored, which leaves the remaining
            // captions unchanged.
            netFlexGridSections[0, 0] = "Sections";
            try
            {
                netFlexGridSections.Cols["Utilization"].Caption = MineSim.SequenceStatistics_ColUtilization_Text;
                netFlexGridSections.Cols["MetersLeft"].Caption = string.Format(MineSim.SequenceStatistics_ColMetersLeft_Text, ModelData.Settings.SmallDistanceUnitString);
                netFlexGridSections.Cols["Done"].Caption = string.Format(MineSim.SequenceStatistics_ColDone_Text, ModelData.Settings.SmallDistanceUnitString);
                netFlexGridSections.Cols["AverageCycleTime"].Caption = MineSim.SequenceStatistics_ColAverageCycleTime_Text;
                netFlexGridSections.Cols["CostPerMeter"].Caption = string.Format(MineSim.SequenceStatistics_ColCostPerDistance_Text, ModelData.Settings.SmallDistanceUnitString, ModelData.Settings.Currency);
            }
            catch(Exception e)
            {
            }
        }

		#region public methods
		/// <summary>
		/// Only the remembered list is dropped; grid rows stay until the next SetObjects2Print.
		/// </summary>
		public void Clear()
		{
			ObjectsToPrint = null;
		}



        /// <summary>
        /// The unit-change handler is removed from the previous model before it is added to the new
        /// one, so it stays attached once. Passing the same model again gives -= followed by +=,
        /// which still leaves a single subscription. modelData must not be null, because its event
        /// is subscribed directly.
        /// </summary>
        public void SetObjects2Print(ModelDataHolder modelData, ObjectInfoList pi, bool sections)
        {
        	if(ModelData != null)
        	{
        		ModelData.AfterUnitSystemChangedEvent -= new SyvoLia.Baseclasses.ModelDataHolder.UnitSystemDelegate(this.GlobalSettings_AfterUnitSystemChangedEvent);
        	}
        	ModelData = modelData;
        	ModelData.AfterUnitSystemChangedEvent += new SyvoLia.Baseclasses.ModelDataHolder.UnitSystemDelegate(this.GlobalSettings_AfterUnitSystemChangedEvent);
            this.Sections = sections;
            Init();
            if (sections)
                netFlexGridSections.Cols[0].Caption = MineSim.General_Sections_Text;
            else
                netFlexGridSections.Cols[0].Caption = MineSim.General_Locations_Text;

            // With no list given and none remembered, only the captions are refreshed and the grid
            // is left as it is.
            if (pi == null && ObjectsToPrint == null)
                return;
            if (pi == null)
                pi = ObjectsToPrint;
            else
                ObjectsToPrint = pi;

            // An empty list returns before the old rows are deleted, so the grid keeps its
            // previous contents.
            if (pi.Count == 0)
                return;

            // Costs are added onto each entry's existing TotalCost before the rows are built, so
            // LoadData reads totals that include this pass.
            CalculateCosts(pi);

            // Only the fixed header row is kept.
            netFlexGridSections.Rows.Count = 1; //Delete all rows

            Row row = null, sub_node = null;
            EntryInfo ei = null;
            EntryInfo ei2 = null;
            object lastObject = null;
            EntryInfo lastei2 = null;
            Row lastRow = null;
            try
            {
                // In section mode, LoadData for a top-level row is deferred until the next
                // top-level row begins, and for the last one until after the loop, because the
                // group branch aggregates the rows below it, which exist only once its sub-rows
                // are added. Example: for A with two subs followed by B, the first pass adds A, A1
                // and A2 (loading A1 and A2), the second loads A and then adds B, and the call
                // after the loop loads B.
                for (int i = 0; i < pi.Count; i++)
                {
                    ei = pi[i];
                    if (lastObject != null)
                        LoadData(lastRow, lastei2);

                    lastRow = row = netFlexGridSections.Rows.Add();
                    this.index++;
                    row.UserData = ei;

                    lastObject = ei.Object;
                    lastei2 = ei;

                    row.IsNode = true;
                    row.Node.Level = 0;
                    if (Sections)
                    {
                        // The name is read through the Section cast and the area through the
                        // SectionData cast of the same object.
                        row[0] = string.Format("{0} ({1})", ((Section)ei.Object).Name, ((SectionData)ei.Object).Area);
                        for (int j = 0; j < ei.SubCount; j++)
                        {
                            sub_node = netFlexGridSections.Rows.Add();
                            ei2 = ei.GetSubEntry(j);
                            // A sub-entry whose object is not a Section gets no caption text but
                            // still gets its data and node settings.
                            if (ei2.Object is Section)
                                sub_node[0] = string.Format("{0} ({1})", ((Section)ei2.Object).Name, ((SectionData)ei2.Object).Area);
                            sub_node.UserData = ei2;
                            sub_node.IsNode = true;
                            // A LevelOverride of zero or more places the sub-row at that tree
                            // level, otherwise it sits at level 1 under its parent; LoadData also
                            // gives override rows the subtotal style.
                            if (ei2.LevelOverride >= 0)
                                sub_node.Node.Level = ei2.LevelOverride;
                            else
                                sub_node.Node.Level = 1;
                            LoadData(sub_node, ei2);
                        }
                    }
                    else
                    {
                        row[0] = string.Format("{0} ({1})", ((LocationData)ei.Object).Name, ((LocationData)ei.Object).Area);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception ends the row loop; rows added so far remain, and the last started
                // top-level row is still loaded below.
                Console.WriteLine(e.Message);
            }
            if (lastObject != null)
                LoadData(lastRow, lastei2);

            // The tree is shown down to node level 2.
            netFlexGridSections.Tree.Show((short)2);

            try
            {
                // The timeline receives the same list and mode so that its rows correspond to the
                // grid rows.
                sequenceControl1.SetObjects2Print(ModelData, pi, sections);
                SetVScrollbar();
                sequenceControl1.Refresh();
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }

            // Data columns 1 to the last are autosized with 2 pixels of extra space; column 0
            // keeps its width.
            netFlexGridSections.AutoSizeCols(1, netFlexGridSections.Cols.Count - 1, 2);
            // Re-running the resize logic lets the timeline width account for a grid vertical
            // scrollbar that the new rows may need.
            SequenceControlFrame_Resize(null, null);
            CreateSummaryRow();
        }

		public void SetDates(DateTime start, DateTime end)
		{
			sequenceControl1.SetDates(start, end);
			// The scrollbar is recomputed because the full range and the visible range may both
			// have changed.
			SetHscrollbar();
		}
		
		#region Dates
		public DateTime StartDate
		{
			get { return sequenceControl1.StartDate;}
		}

		public DateTime EndDate
		{
			get { return sequenceControl1.EndDate;}
		}

		public DateTime VisibleStartDate
		{
			get { return sequenceControl1.VisibleStartDate;}
		}

		public DateTime VisibleEndDate
		{
			get { return sequenceControl1.VisibleEndDate;}
		}
		#endregion
		/// <summary>
		/// Scales the visible window by (1 + factor) while keeping its start fixed: new end =
		/// visible end + factor × visible length. Example: a 10-day window with factor 0.5 ends 15
		/// days after its start, and with factor -0.5 after 5 days. A result longer than the whole
		/// range shows everything. A new end past EndDate shifts the window back to end there, and
		/// because its length is at most the full range, the start stays at or after StartDate.
		/// Otherwise the window is kept at 24 hours or more.
		/// </summary>
		public void AdjustTimeLength(double factor)
		{
			TimeSpan visiblespan = VisibleEndDate-VisibleStartDate;
			DateTime vittigttest = VisibleEndDate;
			DateTime newvixiblend = vittigttest.AddHours(factor*visiblespan.TotalHours);
			vittigttest = VisibleStartDate;
			TimeSpan tp = (newvixiblend -vittigttest);
			if(tp.TotalHours>(EndDate-StartDate).TotalHours)
			{
				//Just show the whole map..
				sequenceControl1.SetVisibleDates(StartDate, EndDate);
			}
			else
			{
				//Move it forward if after end date;
				if(newvixiblend>EndDate)
				{
					visiblespan = newvixiblend-EndDate;
					sequenceControl1.SetVisibleDates(VisibleStartDate.AddHours(-visiblespan.TotalHours), EndDate);
				}
				else
				{
					visiblespan = newvixiblend-VisibleStartDate;
					if(visiblespan.TotalDays<1.0)
					{//Always show at least 24 hours
						sequenceControl1.SetVisibleDates(VisibleStartDate, VisibleStartDate.AddDays(1.0));
					}
					else
						sequenceControl1.SetVisibleDates(VisibleStartDate, newvixiblend);
				}
			}
			// Every path changes the visible dates, so the scrollbar is resynced afterwards.
			SetHscrollbar();

		}
		public void SetVisibleDates(DateTime start, DateTime end)
		{
			sequenceControl1.SetVisibleDates(start, end);
			SetHscrollbar();
		}

		public void SetFilter(ActivityTypeFilterInfo[] filter)
		{
			sequenceControl1.SetFilter(filter);
		}

		public void SetHeight(int Y)
		{
			sequenceControl1.SetHeight(Y);
		}


		public void SetVehicleFilter(MineVehicle.VehicleTypeEnum	type, Guid vehID)
		{
			sequenceControl1.SetVehicleFilter(type, vehID);
		}
		
		/// <summary>
		/// Setting the same mode again does nothing.
		/// </summary>
		public ModeEnum Mode
		{		
			get	{return mode;}
			set	
			{
                
                if (mode != value)
                {
					mode = value;
                    switch (mode)
                    {
						case ModeEnum.Sequence:
							// Returning to Sequence recomputes the scrollbar, which the Statistics
							// mode had hidden.
							SetHscrollbar();
							netFlexGridSections.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
							netFlexGridSections.Cols[0].Width = this.DefaultGridWidth;
                            sequenceControl1.Visible = true;
							// The height is taken from the timeline's print height and its StartY,
							// so the grid's visible row area matches the timeline's height.
							panelTreeBottom.Height = panelTree.Height - sequenceControl1.TotalPrintHeight - sequenceControl1.StartY;
							panelTreeBottom.Dock = DockStyle.Bottom;
							break;
						case ModeEnum.Statistics:
							sequenceControl1.Visible = false;
							hScrollBar1.Visible = false;
							panelTreeBottom.Dock = DockStyle.None;
							panelTreeBottom.Height = 0;
							// Only column 0 is autosized here.
							netFlexGridSections.AutoSizeCols(0,0,2);//Don't use size of header
							break;
					}
				}
			}
		}

		public bool EnablePrinting
		{
			get {return sequenceControl1.EnablePrinting; }
			set	{sequenceControl1.EnablePrinting = value; }
		}

		public LayoutData Layout2Print
		{
			get {return sequenceControl1.Layout2Print; }
			set	{sequenceControl1.Layout2Print = value; }
		}

		/// <summary>
		/// Row 0 is made visible while its HeightDisplay is read and then restored, so the value
		/// does not depend on whether the header is currently shown.
		/// </summary>
		public int ItemHeight
		{
			get 
			{
				bool 	vis = netFlexGridSections.Rows[0].Visible;
				netFlexGridSections.Rows[0].Visible = true;
				int 	i =  netFlexGridSections.Rows[0].HeightDisplay;
				netFlexGridSections.Rows[0].Visible = vis;
				return i;
			}
		}

		/// <summary>
		/// Guid.Empty shows every data row; any other value shows only the rows whose entry BigID
		/// equals it and hides the rest. The visibility is copied onto the entries, and shown
		/// entries are also marked expanded. Row 0, the header, is skipped. When a filter is
		/// applied, the timeline is scrolled back to the top. Setting the current value again does
		/// nothing.
		/// </summary>
		public Guid FilterID
		{
			get {return sequenceControl1.FilterSectionID;}
			set 
			{
				try
				{
					if(sequenceControl1.FilterSectionID != value)
					{
						sequenceControl1.FilterSectionID = value;
						EntryInfo	ei = null;
						for(int i=1; i<netFlexGridSections.Rows.Count; i++)
						{
							ei = (EntryInfo)netFlexGridSections.Rows[i].UserData;
							if(value == Guid.Empty || value == ei.BigID)
							{
								netFlexGridSections.Rows[i].Visible = true;
								ei.Visible = true;
								ei.Expanded = true;
							}
							else
							{
								netFlexGridSections.Rows[i].Visible = false;
								ei.Visible = false;
							}
						}
						if(value != Guid.Empty)
							sequenceControl1.ScrolledYPos = 0;
					}
				}
				catch(Exception e)
				{
					Console.WriteLine(e.Message);
				}
			}
		}

		public Color CaptionBackColor
		{
			get {	return captionBackColor;		}		
			set 
			{
				captionBackColor = value;
				netFlexGridSections.Styles.Fixed.BackColor = value;
				sequenceControl1.CaptionBackColor = value;
			}
		}

		/// <summary>
		/// With no model data the caption uses "m" and this value; once model data is set, both the
		/// unit and the currency come from its settings instead of this value.
		/// </summary>
		public string Currency
		{
			get {return currency;}
			set 
			{
				currency = value;
				if(ModelData == null)
					netFlexGridSections.Cols["CostPerMeter"].Caption = string.Format(MineSim.SequenceStatistics_ColCostPerDistance_Text, "m", currency);
				else
					netFlexGridSections.Cols["CostPerMeter"].Caption = string.Format(MineSim.SequenceStatistics_ColCostPerDistance_Text, ModelData.Settings.SmallDistanceUnitString, ModelData.Settings.Currency);
			}
		}

		/// <summary>
		/// Needs ModelData to be set, since the caption includes its small-distance unit.
		/// </summary>
		public void SetCaptions()
		{
			netFlexGridSections.Cols["MetersLeft"].Caption = string.Format(MineSim.SequenceForm_StatisticsGrid_MetersLeft_Text, ModelData.Settings.SmallDistanceUnitString);
		}

		/// <summary>
		/// Appends a tree node row that holds text only, with no UserData attached.
		/// </summary>
		public void Add(string text, int level)
		{
			Row	r = netFlexGridSections.Rows.Add();
			r.IsNode=true;
			r.Node.Level = level;
			r[0] = text;
		}

		/// <summary>
		/// Every non-fixed row is collapsed while Suspended is set, so the AfterCollapse handler
		/// does not refresh once per row; the timeline is refreshed once at the end, with its
		/// layout suspended in between.
		/// </summary>
		public void CollapseAll()
		{
			sequenceControl1.SuspendLayout();
			Suspended = true;

			int first = netFlexGridSections.Rows.Fixed;
			while(first < netFlexGridSections.Rows.Count)
			{
				netFlexGridSections.Rows[first++].Node.Collapsed = true;
			}
			Suspended = false;
			SetVScrollbar();
			sequenceControl1.Refresh();
			sequenceControl1.ResumeLayout();
		}

		/// <summary>
		/// This is the mirror of CollapseAll and has the same single refresh at the end.
		/// </summary>
		public void ExpandAll()
		{
			sequenceControl1.SuspendLayout();
			Suspended = true;
			int first = netFlexGridSections.Rows.Fixed;
			while(first < netFlexGridSections.Rows.Count)
			{
				netFlexGridSections.Rows[first++].Node.Collapsed = false;
			}
			Suspended = false;
			SetVScrollbar();
			sequenceControl1.Refresh();
			sequenceControl1.ResumeLayout();
		}

        /// <summary>
        /// Copies data to the clipboard. 
        /// </summary>
		public  bool CopyDataToClipboard(ExportToExcelInfo exportInfo, out string error)
		{
			error = "";
            string	ret;
			int		i;
            string clipboardError;
            switch (exportInfo.ExportType)
            {
                case ExportToExcelInfo.ExportTypeEnum.ExportResultsToExcel:
			    {
				    ret = null;
				    //Select all in visible rows
				    netFlexGridSections.Tree.Show((short)0);
				    netFlexGridSections.SelectionMode = SelectionModeEnum.ListBox;
				    netFlexGridSections.Selection.Clear(ClearFlags.All);
				    for(i = netFlexGridSections.Rows.Fixed; i < netFlexGridSections.Rows.Count; i++)
				    {
					    if (netFlexGridSections.Rows[i].IsVisible)
						    netFlexGridSections.Rows[i].Selected = true;
				    }

				    if(!netFlexGridSections.CopyWithHeaders(out ret))
				    {
                        clipboardError = ClipboardUtil.GetOpenClipboardWindowText();
                        error += string.Format("Clipboard error:{0}. Lock from:{1}\n", ret, clipboardError == null ? "None" : clipboardError);
				    }
				    break;
			    }
			    default:
			    {
				    break;
			    }
            }

            if (String.IsNullOrEmpty(error))
                return true;
            return false;
		}

		#endregion

		#region private methods
		/// <summary>
		/// Does nothing when there are no results or no vehicle list. In the first pass, each entry
		/// with a SmallID, or otherwise each of its sub-entries, gets vehicle costs through
		/// CalculateCostAndTime, and the work seconds are summed. The summed operator cost of all
		/// vehicles is then shared out by work share and scaled by the distance factor. Example:
		/// operator cost 1000, total work 400 h and an entry with 100 h gives 250 × factor added to
		/// that entry's TotalCost.
		/// </summary>
		private void CalculateCosts(ObjectInfoList pi)
		{
			VehicleList vehicles = null;
			
			if(ModelData.Results!=null)
				vehicles = ModelData.Results.Vehicles;

			if(vehicles != null)
			{
				double 			totalWork=0d, operatorCost	=	0d;
				int				i, j, k=0;

				LayoutData   	layout = ModelData.Results.Layout;

				WorkAtLocationInfo	workLoc = null;

				MineVehicle			mv = null;
				
				// Cleared so that work registered by an earlier call does not take part in this
				// share-out.
				WorkTimeList.Clear();

				for(i=0; i<pi.Count; i++)
				{
					if(pi[i].SmallID != Guid.Empty)
					{
						totalWork += CalculateCostAndTime(pi[i]);
					}
					else
					{
						for(j=0; j<pi[i].SubCount; j++)
						{
							totalWork += CalculateCostAndTime(pi[i].GetSubEntry(j));
						}
					}
				}

				for(k=0; k<vehicles.Count; k++)
				{
					mv = vehicles[k];
					// Operator cost is summed over all vehicles, whether or not they worked at any
					// of the listed IDs.
					operatorCost += mv.OutputCost.OperatorCost;
				}

				double	wt = 0.0;
				for(i=0; i<pi.Count; i++)
				{
					wt = 0.0;
					// The top-level share is kept in wt and added after its sub-entries; no
					// matching record leaves wt at 0.
					workLoc = WorkTimeList.Find(pi[i].SmallID, WorkAtLocationInfo.WorkTypeEnum.LoadingAndHauling); 
					if(workLoc!=null)
					{
						wt = operatorCost*(workLoc.WorkTime/totalWork);
					}
					for(j=0; j<pi[i].SubCount; j++)
					{
						workLoc = WorkTimeList.Find(pi[i].GetSubEntry(j).SmallID, WorkAtLocationInfo.WorkTypeEnum.LoadingAndHauling); 
						if(workLoc!=null)
							pi[i].GetSubEntry(j).TotalCost += (operatorCost*(workLoc.WorkTime/totalWork))*ModelData.Settings.FactorCostPerMeterToCostPerDistance;
					}

					pi[i].TotalCost += wt*ModelData.Settings.FactorCostPerMeterToCostPerDistance;
				}
			}
		}

		/// <summary>
		/// Scrollbar units are whole hours counted from StartDate. When the visible window covers
		/// the full range, the bar is hidden and the timeline takes the full height. Otherwise
		/// Maximum is the total hours, LargeChange is the visible hours (1 when under an hour), and
		/// SmallChange is a tenth of that.
		/// </summary>
		private void SetHscrollbar()
		{
			
			if(sequenceControl1.VisibleEndDate != sequenceControl1.EndDate || sequenceControl1.VisibleStartDate != sequenceControl1.StartDate)
			{
				hScrollBar1.Visible = true;
				TimeSpan		ts = sequenceControl1.VisibleEndDate - sequenceControl1.VisibleStartDate;
				TimeSpan		diff = sequenceControl1.EndDate - sequenceControl1.StartDate;
				double			visible = ts.TotalHours;


				hScrollBar1.Maximum = (int)diff.TotalHours;
				
				if(ts.TotalHours <1)
				{
					hScrollBar1.LargeChange = 1;
					hScrollBar1.SmallChange = 1;
				}
				else
				{
					hScrollBar1.LargeChange = (int)ts.TotalHours;
					hScrollBar1.SmallChange = (int)(ts.TotalHours/10);
				}


				// A visible length with a fractional hour has its end cut back to a whole number
				// of hours. Example: 10.5 h visible steps nextdate up to start + 10 h, because
				// start + 11 h is not below start + 10.5 h.
				double			mod = ts.TotalHours%1.0;

				DateTime nextdate = VisibleStartDate;

				if(mod != 0.0)
				{
					while(nextdate.AddHours(1) < (VisibleStartDate.AddHours(visible)))
					{
						nextdate = nextdate.AddHours(1);
					}
					sequenceControl1.SetVisibleDates(VisibleStartDate, nextdate);
				}
				ts = VisibleStartDate-StartDate;
				// The thumb position is the visible start's offset from StartDate in hours,
				// truncated.
				hScrollBar1.Value = (int)ts.TotalHours;

				// The timeline stops at the top of the scrollbar when the bar is shown.
				sequenceControl1.Height = hScrollBar1.Top - sequenceControl1.Top;
			}
			else
			{
				hScrollBar1.Visible = false;
				sequenceControl1.Height = this.Height-sequenceControl1.Top;
			}
			
		}

		void SetVScrollbar()
		{
		}

		/// <summary>
		/// A null entry leaves the row empty. Entries with a SmallID are leaves, and their object
		/// must implement ISequenceStatistics; nothing is filled unless it reports that statistics
		/// exist. In section mode a leaf gets utilization, distances, dates, cycle times and cost
		/// per distance. Entries without a SmallID are groups: in section mode they aggregate their
		/// child rows, and in location mode they read LocationData directly.
		/// </summary>
		private void LoadData(Row row, EntryInfo ei)
		{
			if(ei==null)
				return;

			#region Section statistics
			if(ei.SmallID != Guid.Empty)//Section
			{
				ISequenceStatistics stat = (ISequenceStatistics)ei.Object;
				if(stat.DoesSequenceStatisticExist)
				{
					if(Sections)
					{
						SectionData			gs = (SectionData)stat;
						SectionData			section;
						double				averageCycleTime=0.0;
						double				costPerTon;
						SequenceObject		so, prev=null;
						ActivityTypeEnum	cyclesearchtype=ActivityTypeEnum.All;
						Guid				cyclesearchtypeid = Guid.Empty;
						ActivityCycle		cycle;
						bool				found=false;
						double				distPerAct = 0.0;
						double				cycleTime;
						double				totTime;
						int					countegit;
						int					j;

						#region Utilization
						if(gs.StartedTime != gs.FinishTime)
							row["Utilization"] = gs.StatisticsSequence.Utilization;
						else//This is of some reason possible - if you create a work section but use stay action on it you have the same start and end date - then it is not possible to calculate utilization
							row["Utilization"] = (int)0;
						#endregion

						#region MetersLeft And Done
						// Remaining and done distances go through PrintInfo, which
						// UpdateUnitSystem also calls.
						PrintInfo(gs, row, 1);
						#endregion

						#region StartDate And EndDate
						// Times are seconds from the simulation start, and a negative time leaves
						// the cell empty. Example: a StartedTime of 86400 shows the date one day
						// after SimStartDate.
						if(gs.StartedTime>=0)
							row["Start date"] = ModelData.Results.Settings.SimStartDate.AddSeconds(gs.StartedTime).ToShortDateString();
						if(gs.FinishTime>=0)
							row["End date"] = ModelData.Results.Settings.SimStartDate.AddSeconds(gs.FinishTime).ToShortDateString();
						#endregion

						#region CycleTime
						if(gs.TotalActivityCyclesDone>0)
						{
							averageCycleTime=0.0;
							// Seconds per cycle are shown in hours. Example: 36000 s over 5 cycles
							// gives 7200 s, shown as "2.00".
							averageCycleTime = gs.TotalActivityCycleTimeDone/gs.TotalActivityCyclesDone;
							
							row["AverageCycleTime"] = string.Format("{0:#0.00}", averageCycleTime/3600);
						}
						#endregion
						#region CostPerMeter
						// Computed only when some length is done, which keeps the division below
						// non-zero. The value is the section's material cost times the distance
						// factor plus the entry's TotalCost per done length in small units.
						// Example: TotalCost 50000 over 100 units adds 500.
						if(gs.ProductionLengthDone >0.0)
						{
							try
							{
								section = ModelData.Results.Layout.FindSection(ei.BigID);

								costPerTon = section.MaterialCosts.TotalCost*ModelData.Settings.FactorCostPerMeterToCostPerDistance;

								costPerTon += ei.TotalCost/ModelData.Settings.Convert2SmallDistanceFromMeters(gs.ProductionLengthDone) ; //Already converted into money

								row["CostPerMeter"] = string.Format("{0:#,#0}", costPerTon);
						#endregion
						#region CycleTime - Calculate cycletime for the biggest activity only
								// The cycle time is measured for a single activity: the first
								// non-Wait activity in the section's cycle that qualifies.
								// EveryMeter qualifies when its interval fits within the distance
								// done per cycle. The percent type qualifies when it also has a
								// chance of 100. The mother types need a chance of 100. Any other
								// interval type qualifies directly. Example: 120 done over 40
								// cycles gives 3 per cycle, so an EveryMeter interval of 2
								// qualifies and one of 5 does not.
								so = gs.StatisticsSequence.GetFirst();
								prev = null;
								cyclesearchtype = ActivityTypeEnum.All;
								cyclesearchtypeid = Guid.Empty;
								cycle = section.ActivityCycle;
								found=false;
								distPerAct = gs.ProductionLengthDone/(double)gs.TotalActivityCyclesDone;
								for(j=0; j<cycle.Count && !found; j++)
								{
									if(cycle[j].Type != ActivityTypeEnum.Wait)
									{
										switch(cycle[j].IntervalType)
										{
											case Activity.IntervalTypeEnum.EveryMeter:
											{
												if(cycle[j].Interval <= distPerAct)
													found = true;
												break;
											}
											case Activity.IntervalTypeEnum.EveryPercentOfSectionLength:
											{
												if(cycle[j].Interval <= distPerAct && cycle[j].Chans2PerformActivity == 100)
													found = true;
												break;
											}
											case Activity.IntervalTypeEnum.EveryMeterMotherAndDaughter:
											case Activity.IntervalTypeEnum.EveryMeterMotherAndIAS:
											{
												if(cycle[j].Chans2PerformActivity == 100)
													found = true;
												break;
											}
											default:
											{
												found = true;
												break;
											}
										}
									}
								}//for(j=0; j<cycle.Count && !found; j++)
								
								if(found)
								{
									// The for loop increments j once more before its !found
									// condition stops it, so it is stepped back to the matching
									// activity.
									j--;
									cyclesearchtype = cycle[j].Type;
									// Transportation activities are told apart by their type ID,
									// so the ID is matched as well as the type.
									if(cyclesearchtype == ActivityTypeEnum.Transportation)
										cyclesearchtypeid = cycle[j].ActivityTypeID;

									// Sequence objects before the first one that matches the
									// chosen activity are skipped.
									while(so != null &&
										(so.Type != ActivityTypeEnum.Transportation && so.Type != cyclesearchtype || 
										(so.Type == ActivityTypeEnum.Transportation && so.TypeID != cyclesearchtypeid)))
										so = gs.StatisticsSequence.GetNext();

									if(so!=null)
									{
										totTime = 0.0;
										cycleTime = 0.0;
										countegit = 0;
										bool holdSo=false;
										// Each outer pass sums durations from a matching object
										// onward. Once a non-matching object appears, or a
										// same-type object follows one whose ActivityCompleted
										// lies between 1 and 9, holdSo stays set and the pass ends
										// at the next matching object, which starts the next
										// cycle. Consecutive matching objects that do not meet
										// that completion test are merged into one cycle.
										while(so != null)
										{
											cycleTime = 0.0;
											holdSo = false;
											while(true)
											{
												cycleTime += so.EndTime-so.StartTime;
												prev = so;
												so = gs.StatisticsSequence.GetNext();
												if(so!=null)
												{
													if(so.Type != ActivityTypeEnum.Transportation && so.Type != cyclesearchtype ||
														(so.Type == ActivityTypeEnum.Transportation && so.TypeID != cyclesearchtypeid || 
														 prev.Type == so.Type && prev.ActivityCompleted>0 && prev.ActivityCompleted<10))
														// prev.ActivityCompleted>0 && prev.ActivityCompleted<10 : we don't want Idle and startup state we calculate
														//startup state sometimes - we really don't want unknown states ever
														holdSo = true;
												}

												if(so==null)
													break;
												if(holdSo) // we want to add the next transport and material load, material unload and idle states first
												{
													if(so.Type == ActivityTypeEnum.Transportation || so.Type == cyclesearchtype)
													{
														if(so.Type != ActivityTypeEnum.Transportation || (so.Type == ActivityTypeEnum.Transportation && so.TypeID == cyclesearchtypeid))
															break;
													}
											
												}
											}

											// A pass is counted only if it stopped on a matching
											// object, so a trailing cycle that runs to the end of
											// the sequence is left out of the average.
											if(so!=null)
											{
												if(so.Type != ActivityTypeEnum.Transportation && so.Type == cyclesearchtype ||
													so.Type == ActivityTypeEnum.Transportation && so.TypeID == cyclesearchtypeid)
												{
													totTime += cycleTime;
													countegit++;
												}
											}
										}

										if(countegit>0)
											row["CycleTime"] = string.Format("{0:#0.00}", totTime/3600/countegit);
									}
								}// if(found)
							}
							catch(Exception e)
							{
								Console.WriteLine(e.Message);
							}
						}
						#endregion
					}

					if(ei.LevelOverride >= 0)
					{
						// Rows placed with a LevelOverride get the subtotal style.
						row.Style = netFlexGridSections.Styles[CellStyleEnum.Subtotal0];
					}
				}
			}
				#endregion
				#region Groups
			else//Groups
			{
				// A group row is forced to be a level-0 node, and its children are the rows after
				// it up to the next row at level 0. The aggregate range starts at the group row
				// itself, which is still empty when it is first loaded. Example: a group at row 3
				// followed by rows 4 to 6 and a level-0 row at 7 gives a range of 3 to 6.
				row.IsNode = true;
				row.Node.Level = 0;
				row.UserData = ei;

				int parentlevel = row.Node.Level;
				int parentindex = row.SafeIndex;
				int childindex = 0;

				if(Sections)
				{
					int i=parentindex+1;
					while(i < netFlexGridSections.Rows.Count && netFlexGridSections.Rows[i].Node.Level != parentlevel)
					{
						i++;
					}
					childindex = i-1;
					//UTILIZATION
					int c = netFlexGridSections.Cols["Utilization"].SafeIndex;
					double	d = netFlexGridSections.Aggregate(AggregateEnum.Average, parentindex, c, childindex, c );
					row["Utilization"] = d;

					//Meters left
					c = netFlexGridSections.Cols["MetersLeft"].SafeIndex;
					d = netFlexGridSections.Aggregate(AggregateEnum.Sum, parentindex, c, childindex, c );
					// A zero total leaves the cell empty instead of showing 0.
					if(d == 0)
						row[c] = null;
					else
						row[c] = string.Format("{0:#,##0}",d);
					//Done
					c = netFlexGridSections.Cols["Done"].SafeIndex;
					d = netFlexGridSections.Aggregate(AggregateEnum.Sum, parentindex, c, childindex, c );
					if(d == 0)
						row[c] = null;
					else
						row[c] = string.Format("{0:#,##0}",d);
					//AverageCycleTime
					c = netFlexGridSections.Cols["AverageCycleTime"].SafeIndex;
					d = netFlexGridSections.Aggregate(AggregateEnum.Average, parentindex, c, childindex, c );
					row[c] = string.Format("{0:#0.00}",d);
					//CycleTime
					c = netFlexGridSections.Cols["CycleTime"].SafeIndex;
					d = netFlexGridSections.Aggregate(AggregateEnum.Average, parentindex, c, childindex, c );
					row[c] = string.Format("{0:#0.00}",d);
					//CostPerMeter
					c = netFlexGridSections.Cols["CostPerMeter"].SafeIndex;
					d = netFlexGridSections.Aggregate(AggregateEnum.Average, parentindex, c, childindex, c );
					row["CostPerMeter"] = string.Format("{0:#,#0}",d);

					// The group shows the earliest child start date. A child with no end date
					// clears GotEndDates for good, so the group shows an end date only when every
					// child has one, and then it is the latest of them.
					DateTime	startdate = DateTime.MaxValue;
					DateTime	enddate = DateTime.MinValue;
					object		enddateObject=null;
					object		startdateObject=null;
					bool		GotEndDates = true;
					for(i=parentindex+1; i<=childindex; i++)
					{
						startdateObject = netFlexGridSections[i, "Start date"];
						enddateObject = netFlexGridSections[i, "End date"];
						
						if(startdateObject!=null && Convert.ToDateTime(startdateObject) < startdate)
							startdate = Convert.ToDateTime(startdateObject);

						if(enddateObject!=null && GotEndDates != false)
						{
							if(Convert.ToDateTime(enddateObject) > enddate)
								enddate = Convert.ToDateTime(enddateObject);
						}
						else
						{
							if(enddateObject == null || row["Done"] == null)
								GotEndDates = false;
						}
					}
					c = netFlexGridSections.Cols["Start date"].SafeIndex;
					if(startdate!=DateTime.MaxValue)
						row["Start date"] = startdate;
					if(enddate!=DateTime.MinValue)
						if(GotEndDates)
						row["End date"] = enddate;

					row.Style = netFlexGridSections.Styles[CellStyleEnum.Subtotal0];
				}
				else
				{
					// A location group takes its utilization and dates from its own LocationData;
					// a missing StatisticsSequence gives 0 utilization.
					LocationData	gs = (LocationData)(ISequenceStatistics)ei.Object;
					if(gs.StatisticsSequence != null)
						row["Utilization"] = gs.StatisticsSequence.Utilization;
					else
						row["Utilization"] = (int)0;

					if(gs.StartedTime>=0)
						row["Start date"] = ModelData.Results.Settings.SimStartDate.AddSeconds(gs.StartedTime).ToShortDateString();
					if(gs.FinishTime>=0)
						row["End date"] = ModelData.Results.Settings.SimStartDate.AddSeconds(gs.FinishTime).ToShortDateString();
				}
			}
			#endregion
		}

		private void CreateSummaryRow()
		{
			//Only calculate if there are any rows in grid - Crashed if Count = 1
			if(netFlexGridSections.Rows.Count > 1)
			{
				// The guard needs at least one data row, since the range starts at row 1.
				netFlexGridSections.Aggregate(AggregateEnum.Average, 1, 1, netFlexGridSections.Rows.Count-1, 1 );
			}
		}

		/// <summary>
		/// Registers a work record for the entry's SmallID and then adds, for every vehicle with
		/// LoadingAndHauling time there, that time together with its hourly costs (non-maintenance
		/// plus maintenance) times the hours. Times are in seconds. Example: 7200 s at 300 + 50 per
		/// hour gives 700. The cost is scaled by the distance factor and added to TotalCost. The
		/// return value is the work seconds of all vehicles, which CalculateCosts uses as weights.
		/// ModelData.Results must be set.
		/// </summary>
		private double CalculateCostAndTime(EntryInfo ei)
		{
			int			i = 0;
			VehicleList	vehicles = ModelData.Results.Vehicles;

			WorkAtLocationInfo	workLoc = null;

			MineVehicle			mv = null;
			
			VehicleCost			vc = null;

			workLoc = new WorkAtLocationInfo(ei.SmallID, 0, WorkAtLocationInfo.WorkTypeEnum.LoadingAndHauling);
			WorkTimeList.Add(workLoc);

			double				cost = 0d;
			double				time = 0d;
			
			for(i=0; i<vehicles.Count; i++)
			{
				mv = vehicles[i];
				vc = (VehicleCost)mv.Costs.FindCost(null, false); 
				time = mv.StatisticsPeriodicWorkTimeAtSections.GetTotalTimeAtSegment(ei.SmallID, WorkAtLocationInfo.WorkTypeEnum.LoadingAndHauling);
				
				if(time>0)
				{
					workLoc.WorkTime += time;
					cost += (vc.SumHourCostsNoMaintenance*time/3600);
					cost += (vc.MaintenanceCost*time/3600);
				}
			}
			
			cost *= ModelData.Settings.FactorCostPerMeterToCostPerDistance;
			ei.TotalCost += cost;
			return workLoc.WorkTime;
		}

		/// <summary>
		/// Only what == 1 is handled. For an unfinished section, the distance left is its length
		/// minus every periodic length done. Example: length 200 with periods of 30 and 20 shows
		/// 150 m converted to the small unit. A finished section leaves the cell as it was. The
		/// done length is written only when it is greater than zero.
		/// </summary>
		private void PrintInfo(SectionData gs, Row row, int what)
		{
			switch(what)
			{
				case 1:
				{
					if(!gs.SectionDone)
					{
						double distLeft = gs.Length;

						if(gs.StatisticPeriodicLengthDone!=null)
						{
							for(int i=0;i<gs.StatisticPeriodicLengthDone.Count; i++)
							{
								distLeft -= gs.StatisticPeriodicLengthDone[i].Value;
							}
						}
						row["MetersLeft"] = ModelData.Settings.Convert2SmallDistanceFromMeters(distLeft);
					}
					if(gs.ProductionLengthDone >0)
					{
						row["Done"] = ModelData.Settings.Convert2SmallDistanceFromMeters(gs.ProductionLengthDone);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Rows are walked from the bottom up, so each group row, which comes before its children,
		/// is re-summed only after the children's distance cells hold values in the new unit. Leaf
		/// rows re-run PrintInfo. Only the remaining and done distance columns are recomputed here.
		/// </summary>
		private void UpdateUnitSystem()
		{
			EntryInfo			ei = null;
			double util=0.0;
			for(int i=netFlexGridSections.Rows.Count-1; i>=netFlexGridSections.Rows.Fixed; i--)
			{
				ei = (EntryInfo)netFlexGridSections.Rows[i].UserData;
				if(ei.SmallID != Guid.Empty)
					PrintInfo((SectionData)ei.Object, netFlexGridSections.Rows[i], 1);
				else
				{
					Row row = netFlexGridSections.Rows[i];
					
					int parentlevel = row.Node.Level;
					int parentindex = row.SafeIndex;
					int childindex = 0;

					int i2=parentindex+1;
					while(i2 < netFlexGridSections.Rows.Count && netFlexGridSections.Rows[i2].Node.Level != parentlevel)
					{
						i2++;
					}
					childindex = i2-1;

					//Meters left
					int c = netFlexGridSections.Cols["MetersLeft"].SafeIndex;
					// The group's old total is cleared first, as its row lies in the summed range.
					row[c] = null;
					util = netFlexGridSections.Aggregate(AggregateEnum.Sum, parentindex, c, childindex, c );
					if(util == 0)
						row[c] = null;
					else
						row[c] = string.Format("{0:#,##0}",util);
					
					//Done
					c = netFlexGridSections.Cols["Done"].SafeIndex;
					row[c] = null;
					util = netFlexGridSections.Aggregate(AggregateEnum.Sum, parentindex, c, childindex, c );
					if(util == 0)
						row[c] = null;
					else
						row[c] = string.Format("{0:#,##0}",util);
				}
			}
		}
		#endregion

		#region overrides
		#region Colors
		/// <summary>
		/// Also sets the grid's fixed-cell color that CaptionBackColor uses, so whichever of the
		/// two is set last decides it.
		/// </summary>
		public override Color BackColor 
		{
			get { return base.BackColor;}
			set 
			{
				base.BackColor = value;
				sequenceControl1.BackColor = value;
				netFlexGridSections.Styles.EmptyArea.BackColor = value;
				netFlexGridSections.Styles.Fixed.BackColor = value;
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// The timeline fills the client area to the right of and below its top-left corner. It is
		/// narrowed by the system scrollbar width when the last grid row extends past the grid's
		/// scrollable area, so the grid's own vertical scrollbar on the right edge stays uncovered.
		/// It is made shorter by the horizontal bar when that bar is visible.
		/// </summary>
		private void SequenceControlFrame_Resize(object sender, System.EventArgs e)
		{
			Size size = this.ClientSize;
			
			size.Height-= sequenceControl1.Top;
			
			size.Width -= sequenceControl1.Left;
			if(netFlexGridSections.ScrollableRectangle.Height < netFlexGridSections.Rows[netFlexGridSections.Rows.Count-1].Bottom)
				size.Width -= SystemInformation.VerticalScrollBarWidth;

			if(hScrollBar1.Visible)
				size.Height -= hScrollBar1.Height;
			sequenceControl1.Size = size;
			// The bottom panel is resized so the grid's row area matches the timeline's new
			// height.
			panelTreeBottom.Height = panelTree.Height - sequenceControl1.TotalPrintHeight - sequenceControl1.StartY;
		}

		/// <summary>
		/// The scroll value is hours from StartDate, and the current visible length is kept.
		/// Example: a value of 48 with 24 h visible shows StartDate + 48 h to StartDate + 72 h.
		/// </summary>
		private void hScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			TimeSpan	span = VisibleEndDate-VisibleStartDate;
			double		diff = span.TotalHours;
			sequenceControl1.SetVisibleDates(StartDate.AddHours(e.NewValue), StartDate.AddHours(e.NewValue+diff));
		}

		/// <summary>
		/// A negative row index is ignored. The entry's Expanded flag is updated before the
		/// timeline redraws. While Suspended is set, the caller does a single refresh instead.
		/// </summary>
		private void netFlexGridSections_AfterCollapse(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if(e.Row>=0)
			{
				EntryInfo			ei = (EntryInfo)netFlexGridSections.Rows[e.Row].UserData;
				ei.Expanded = netFlexGridSections.Rows[e.Row].Node.Expanded;
				if(!Suspended)
				{
					SetVScrollbar();
					sequenceControl1.Refresh();
				}
			}
		}

		private void netFlexGridSections_BeforeCollapse(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
		}

		private void netFlexGridSections_RowColChange(object sender, System.EventArgs e)
		{
		}


		/// <summary>
		/// The timeline offset is the top row's pixel Top minus the header height, adjusted by the
		/// difference when the top row's cell is not header height. Example: a Top of 170 with a
		/// 17-pixel header gives 153.
		/// </summary>
		private void netFlexGridSections_AfterScroll(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			if(netFlexGridSections.TopRow >= 0)
			{
				int sin = netFlexGridSections.Rows[netFlexGridSections.TopRow].Top;
				sin = sin-ItemHeight;
			
				Rectangle	recti = netFlexGridSections.GetCellRect(netFlexGridSections.TopRow,0);
				if(recti.Height != ItemHeight)
					sin += (ItemHeight-recti.Height);

				sequenceControl1.ScrolledYPos = sin;
			}
		}

		private void sequenceControl1_Resize(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Init re-captions the columns with the new unit and UpdateUnitSystem then re-converts the
		/// distance cells. The handler is attached only by SetObjects2Print, so ModelData is set
		/// whenever it runs.
		/// </summary>
		private void GlobalSettings_AfterUnitSystemChangedEvent()
		{
			Init();
			UpdateUnitSystem();
		}
	}

}
