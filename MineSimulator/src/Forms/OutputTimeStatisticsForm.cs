/*
 * Builds two tables from simulation results. The left table shows vehicle cycle times: either one
 * truck or loader timed from every work location to every destination, or every vehicle timed
 * along one chosen from/to pair. The right table shows either a tree of sections with min/avg/max
 * cycle hours, or a grid of average activity hours per mine area. LoadData and ProcessDataRequired
 * refill the combo lists and location lists, then redraw both tables while EnableEvents is off.
 * Row data of type RowInfoTime carries each section's per-activity TimeInfo list, which the
 * AfterCollapse handler turns into child rows the first time a node is opened.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using SyvoLia.Baseclasses;
using PelviNor;
using LocationTypeEnum = SyvoLia.Baseclasses.BaseLocation.LocationTypeEnum;

using SimDataStorage;

using C1.Win.C1FlexGrid;


namespace MineSimulator.Forms
{
	/// <summary>
	/// Shows vehicle cycle times and cycle or activity time statistics.
	/// </summary>
	public class OutputTimeStatisticsForm : MineSimulator.Forms.SubScreenBase
	{
		private System.Windows.Forms.RadioButton radioButtonListSpecificPath;
		private System.Windows.Forms.RadioButton radioButtonListAllPossibleCycleTimes;
		private System.Windows.Forms.Label labelTo;
		private System.Windows.Forms.ComboBox comboBoxToLocation;
		private System.Windows.Forms.ComboBox comboBoxFromLocation;
		private NETFlexGrid.NETFlexGrid netFlexGridVehicleCycleTimes;
		private System.Windows.Forms.Button buttonUpdateTable;
		private System.Windows.Forms.ComboBox comboBoxVehicles;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Label labelStatisticsTypeCaption;
		private System.Windows.Forms.ComboBox comboBoxStatisticsType;
		private System.Windows.Forms.SplitContainer splitContainer1;
	    private C1.Win.C1Command.C1ContextMenu c1ContextMenuGrid;
	    private C1.Win.C1Command.C1CommandLink clCollapseAll;
	    private C1.Win.C1Command.C1CommandLink clExpandAll;
	    private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
	    private C1.Win.C1Command.C1Command cCollapseAll;
	    private C1.Win.C1Command.C1Command cExpandAll;

        /// <summary>
        /// Backing field for StatisticsType. Its default is CycleTimeStatistics (0), and the setter
        /// only rebuilds columns when the value differs from this field.
        /// </summary>
        private OutputTimeStatisticsForm.StatisticsTypeEnum statisticsType;
        private NETFlexGrid.NETFlexGrid netFlexGridCycleTimeStatistics;
        private System.Windows.Forms.Label labelVehicleCycleTimesStatisticsCaption;
        private System.Windows.Forms.Label labelTimesStatisticsCaption;
        private ExtendedPanel.ExtendedPanel panelTimeStatistics;

        private Size maxSize = Size.Empty;

		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Rows of the per-vehicle grid. Rebuilt by GetWorkAndDestinationLocations; it may share
        /// entries with Destinations.
        /// </summary>
        private List<LocationData> WorkLocations = new List<LocationData>();
        /// <summary>
        /// Columns of the per-vehicle grid: every location whose CanRecieveRock is true.
        /// </summary>
        private List<LocationData> Destinations = new List<LocationData>();		

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="modelData">The model data to show.</param>
        public OutputTimeStatisticsForm( ModelDataHolder modelData ) : base( FormTypeEnum.OutputTimeStatistics )
		{
			// Must run before Init, which reads and styles the designer-created controls.
			InitializeComponent();			
			subScreenType = SubScreenTypeEnum.Out;
			mode = SubScreenModeEnum.TabPage;
			// Init selects statistics type index 0. Because statisticsType already holds 0, the
			// setter body does not run here, so the right grid keeps the columns set in
			// InitializeComponent until the type is changed.
			Init();
			// Runs after Init so the tree style and selected statistics type are in place before
			// the first draw.
			LoadData( modelData );
		}		

		protected override void Dispose( bool disposing )
		{
			if (disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region form load and init

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Init()
		{
			formName = MineSim.OutputTimeStatisticsForm_Text;

            this.BackColor = DataStorage.Instance.BackgroundColor;
            panelTimeStatistics.BackColor = DataStorage.Instance.FrameBackgroundColor;
            splitContainer1.Panel2.BackColor = DataStorage.Instance.FrameBackgroundColor;

            // Show tree style collapse/expand options
            netFlexGridCycleTimeStatistics.Tree.Column = 0;
            // Tree.Show(0) leaves only the top level (section rows) visible.
            netFlexGridCycleTimeStatistics.Tree.Show(0);
            netFlexGridCycleTimeStatistics.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.Lines;
            
            comboBoxStatisticsType.SelectedIndex = 0;
		}
		#endregion

		#region Overrides

		#region LoadData

		/// <summary>
		/// Load new data.
		/// </summary>
		/// <param name="modelData">The model data to show.</param>
		public override void LoadData( SyvoLia.Baseclasses.ModelDataHolder modelData )
		{
			base.LoadData( modelData );
			try
			{
				// Holds back comboBoxVehicles_SelectedIndexChanged, which checks EnableEvents,
				// while the vehicle list is cleared and index 0 is reselected. Without this the
				// table would be redrawn mid-fill.
				EnableEvents = false;

				FillLoadersAndTrucksInComboList();
				// Must precede the vehicle table print, which builds its rows and columns from
				// WorkLocations and Destinations.
				GetWorkAndDestinationLocations();
				FillLocationsInComboList();

				// If the radio button is already checked, setting Checked raises no event, so the
				// table is printed directly. Otherwise checking it raises CheckedChanged, whose
				// handler prints without looking at EnableEvents.
				if ( radioButtonListAllPossibleCycleTimes.Checked == true)
				{										
					PrintVehicleCycleTimeStatistics(null, null);
				}
				else
				{
					radioButtonListAllPossibleCycleTimes.Checked = true;
				}
			
				// Redraws whichever right-hand table the statistics type combo currently selects.
				if (StatisticsType == StatisticsTypeEnum.AverageActivityTimeStatistics)
				{
					PrintAverageActivityTimeStatistics();
				}
				else
				{
					PrintCycleStatistics();
				}

				EnableEvents = true;
			}
			catch(Exception e)
			{				
				Console.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// The model data is out of date. Update that data.
		/// </summary>
		protected override void ProcessDataRequired()
		{	
			try
			{
				// Same refresh sequence as LoadData, run when the model data is out of date.
				EnableEvents = false;	

				FillLoadersAndTrucksInComboList();
				GetWorkAndDestinationLocations();
				FillLocationsInComboList();

				if ( radioButtonListAllPossibleCycleTimes.Checked == true)
				{					
					PrintVehicleCycleTimeStatistics(null, null);
				}
				else
				{
					radioButtonListAllPossibleCycleTimes.Checked = true;
				}
				
				
				switch(StatisticsType)
				{
					case StatisticsTypeEnum.CycleTimeStatistics:
						PrintCycleStatistics();                        
						break;
					
					case StatisticsTypeEnum.AverageActivityTimeStatistics:
						PrintAverageActivityTimeStatistics();
						break;
				}
				
				EnableEvents = true;
			}
			catch(Exception e)
			{				
				Console.WriteLine(e.Message);
			}
			// Runs after the refresh, whether or not the refresh threw.
			base.ProcessDataRequired();
			
		}
		/// <summary>
		/// Loads the vehicle cycle time statistics.
		/// </summary>
		private void PrintVehicleCycleTimeStatistics(LocationData from, LocationData to)
		{			
			// Reset rows and columns
			netFlexGridVehicleCycleTimes.Rows.Count = 2;
			// Both modes start from a reset grid: two rows, one of them fixed, and only the
			// caption column. The specific-path mode uses it as is; the all-times mode raises
			// Fixed to 2.
			netFlexGridVehicleCycleTimes.Rows.Fixed = 1;
			netFlexGridVehicleCycleTimes.Cols.Count = 1;
			int i = 0;

			if (ModelData.Results != null && ModelData.Results.Layout != null)
			{
				int j;
				double time = 0;
				double dist = 0;
				C1.Win.C1FlexGrid.Row row;
				C1.Win.C1FlexGrid.Column col;
				VehicleInfo vi;
				// Null from or to selects the all-times mode: rows are work locations and there is
				// a column pair per destination. Otherwise one column is built for the given pair,
				// with a row per vehicle.
				if (from == null || to == null)
				{
				
					// Row 0 holds destination names and row 1 the "Dist" sub-caption, so data row
					// j sits at grid row j + 2.
					netFlexGridVehicleCycleTimes.Rows.Fixed = 2;
					

					Column cl = null;

					// Index 0 is the "none" entry, whose vehicle is null; choosing it shrinks the
					// grid to its fixed rows and columns.
					if (comboBoxVehicles.SelectedIndex >= 0 )
					{
						vi = (VehicleInfo)comboBoxVehicles.SelectedItem;
						if (vi.theVehicle != null)
						{

							// add rows (one row for each location)
							for (i = 0; i < WorkLocations.Count; i++)
							{
								row = netFlexGridVehicleCycleTimes.Rows.Add();
								row.UserData = WorkLocations[i];
								row.Caption = WorkLocations[i].Name;
							}

							// add cols (one for each unique destination)
							for (i = 0; i < Destinations.Count; i++)
							{
								// Dump time col
								col = netFlexGridVehicleCycleTimes.Cols.Add();
								// Times are shown as a fixed base date at midnight plus the cycle
								// seconds, formatted HH:mm:ss. For example, 3725 s shows 01:02:05;
								// a cycle of a day or more shows only its hour-of-day part.
								col.DataType = typeof(DateTime);
								col.Format = "HH:mm:ss";										
								col.Caption = Destinations[i].Name;

		
								// Distance to dest col
								cl = netFlexGridVehicleCycleTimes.Cols.Add();
								cl.DataType = typeof(double);
								cl.Format = "N2";	
								// Sub-caption in fixed row 1 marks the second column of each
								// destination pair as distance.
								cl[1] = "Dist";							
								cl.Caption = Destinations[i].Name;

								// Get the cycle times from all Locations to destination i
								for ( j = 0; j < WorkLocations.Count; j++)
								{
									// Returns -1 when no route exists. Dist is the summed run
									// distance and stays 0 when there is no route.
									time = GetCycleTimeBetweenLocations(vi.theVehicle, WorkLocations[j], Destinations[i], out dist);

									if (time == -1)
									{
										// No route from this location to desination
										col[j + netFlexGridVehicleCycleTimes.Rows.Fixed] = null;
									} 
									else 
									{
										col[j + netFlexGridVehicleCycleTimes.Rows.Fixed] = (new DateTime(2013, 6, 1, 0, 0, 0)).AddSeconds(time);
									}
									
						
									// Distance is written even when there is no route, so such
									// cells show 0.00.
									cl[j + netFlexGridVehicleCycleTimes.Rows.Fixed] = dist;
								}
							}
						}
						else
						{						
							netFlexGridVehicleCycleTimes.Rows.Count = netFlexGridVehicleCycleTimes.Rows.Fixed;
							netFlexGridVehicleCycleTimes.Cols.Count = netFlexGridVehicleCycleTimes.Cols.Fixed;
						}
					}
				}
				else if (from != null && to != null && from != to)
				{
					// get time from and to spot
					try
					{
					
						col = netFlexGridVehicleCycleTimes.Cols.Add();
						col.Caption = string.Format("{0} - {1}", from.Name, to.Name);
						// Every vehicle in the combo list is timed, not only the selected one; the
						// "none" entry is skipped by its null vehicle.
						for (i = 0; i < comboBoxVehicles.Items.Count; i++)
						{
							vi = (VehicleInfo)comboBoxVehicles.Items[i];
							if (vi.theVehicle != null)
							{
								row = netFlexGridVehicleCycleTimes.Rows.Add();
								// In this mode each row holds one time, so the time format is set
								// per row instead of per column.
								row.DataType = typeof(DateTime);
								row.Format = "HH:mm:ss";
								row.Caption = vi.Name;

								time = GetCycleTimeBetweenLocations(vi.theVehicle, from, to, out dist);

								if (time == -1)
								{
									// No route from this location to desination
									row[1] = null;
								} 
								else 
								{
									row[1] = (new DateTime(2013, 6, 1, 0, 0, 0)).AddSeconds(time);
								}
							}

						}

						netFlexGridVehicleCycleTimes.AutoSizeCols();
					} catch(Exception ee)
					{
						Console.WriteLine(ee.Message);
					}
				}
			}

			netFlexGridVehicleCycleTimes.OnRowColChanged(0);
		}

		private void PrintCycleStatistics()
		{
			// Rebuilds the section tree from the top-level entries of SectionStatisticsList. The
			// sub-entries of each entry become level-1 rows, or the depth given by LevelOverride.
			if (ModelData != null && ModelData.Results != null)
			{
				if (ModelData.Results.SectionStatisticsList != null)
				{
					ObjectInfoList sectionStatisticsList = ModelData.Results.SectionStatisticsList;
					if (sectionStatisticsList != null)
					{
						netFlexGridCycleTimeStatistics.Cols[0].Caption = MineSim.General_Sections_Text;
						// Keeps only the header row. The columns come from the StatisticsType
						// setter or from InitializeComponent.
						netFlexGridCycleTimeStatistics.Rows.Count = 1;
										                
						C1.Win.C1FlexGrid.Row row = null;

						EntryInfo ei;
						EntryInfo subei;
						object lastObject = null;

						ISequenceStatistics item;

						EntryInfo lastEI = null;
						C1.Win.C1FlexGrid.Row lastRow = null;

						try
						{						
							SectionData sec;
							for (int i = 0; i < sectionStatisticsList.Count; i ++)
							{
								ei = sectionStatisticsList[i];
								// Each top-level row is filled only when the next section starts,
								// or after the loop for the last one. By then its own child rows
								// already follow it in the grid.
								if (lastObject != null)
								{
									LoadData(lastRow, lastEI);
								}
								lastRow = netFlexGridCycleTimeStatistics.Rows.Add();								
								lastRow.UserData = new RowInfoTime(ei);
								
								
								lastObject = ei.Object;
								lastEI = ei;
								lastRow.IsNode = true;
								lastRow.Node.Level = 0;
								// The cast assumes every top-level entry object is a SectionData;
								// a failed cast ends the loop in the catch below.
								sec = (SectionData)ei.Object;

								// The text for the node in the first column
								lastRow[0] = string.Format("{0} ({1})", sec.Name, sec.Area);
								if (sec.ActivityCycle != null)
								{
									lastRow["ActivityCycle"] = sec.ActivityCycle.Name;
								}
							
								for (int j = 0; j < ei.SubCount; j ++)
								{
									subei = ei.GetSubEntry(j);
									item = (ISequenceStatistics)subei.Object;
									// Sub-entries without recorded sequence statistics get no row.
									if (item.DoesSequenceStatisticExist == true)
									{
										row = netFlexGridCycleTimeStatistics.Rows.Add();	
										// the text for the node in the first column
										row[0] = string.Format("{0} ({1})", ((Section)subei.Object).Name, ((SectionData)subei.Object).Area);
										row.UserData = new RowInfoTime(subei);

										row.IsNode = true;
										
									
										// A negative LevelOverride means none, and the row
										// defaults to depth 1 under its section.
										if (subei.LevelOverride >= 0)
										{
											row.Node.Level = subei.LevelOverride;
										}
										else
										{
											row.Node.Level = 1;
										}		

										// Filled at once, so any placeholder row LoadData appends
										// lands directly below this row.
										LoadData(row, subei);
									}
								}
							
							
							}
						}
						catch(Exception e)
						{
							Console.WriteLine(e.Message);
						}

						// fill last entry
						if (lastObject != null)
						{
							LoadData(lastRow, lastEI);
						}
					}

					netFlexGridCycleTimeStatistics.AutoSizeCols(2);

					netFlexGridCycleTimeStatistics.OnRowColChanged(0);
				}				
			}
	
		}

		/// <summary>
		/// Sums activity totals from the segments of every development section, grouped by mine
		/// area. It then prints one row per activity and one column per area, holding average hours
		/// per recorded occurrence.
		/// </summary>
		private void PrintAverageActivityTimeStatistics()
		{
			if (ModelData != null && ModelData.Results != null)
			{
				if (ModelData.Results.SectionStatisticsList != null)
				{
                    // Holds the area found for the current segment, reused across the inner loops.
                    AreaInfo area = null; //cache value for searches below
					const int AreaCount = 5;
					List<AreaInfo> areasList = new List<AreaInfo>(AreaCount);

					List<SectionData> list = ModelData.Results.Layout.FindDevelopmentSections();
					List<SectionData> segmentList = null;
					SectionData sec = null;
					InfoList areaInfoList = null;
					ActivityTypeInfo ai = null;
					Info item;

					netFlexGridCycleTimeStatistics.Rows.Count = 1;
					

					if (list != null)
					{
						for (int i = 0; i < list.Count; i ++)
						{

							// The segments of each development section are where the activity
							// totals are read from.
							segmentList = list[i].GetSegmentList();
							for (int j = 0; j < segmentList.Count; j ++)
							{
								sec = segmentList[j];

								if (sec.StatisticsTotalActivityTimes != null)
								{
									for (int k = 0; k < sec.StatisticsTotalActivityTimes.Count; k ++)
									{
										// A new AreaInfo is created the first time an area number
										// appears, with an empty InfoList kept in its Data.
										area = areasList.Find(a => a.MineArea == sec.Area);
										if (area == null)
										{
											area = new AreaInfo(sec.Area);
											areasList.Add(area);
											area.Data = areaInfoList = new InfoList();
										}
										else
										{
											areaInfoList = (InfoList)area.Data;
										}

										// AddValue receives the total for the category/ID pair.
										// The occurrence count is then added to the returned Info,
										// so the value can later be divided by it.
										item = areaInfoList.AddValue(sec.StatisticsTotalActivityTimes[k].Category, sec.StatisticsTotalActivityTimes[k].ID, sec.StatisticsTotalActivityTimes[k].Value);
										item.Count += sec.StatisticsTotalActivityTimes[k].Count;
									}
								}
							}
						}
					}

					// print info
					if (areasList.Count > 0)
					{
                        Column col = null;
						Row row = null;                        
                        Activity act = null;
						string actName = null;
                        List<Info> infoList = null;
                        int insertRowIndex = -1;

                        // sort areas by area ID
						areasList.Sort(delegate (AreaInfo a1, AreaInfo a2) { return a1.MineArea - a2.MineArea; });
						
                        // List each area
						for (int i = 0; i < areasList.Count; i++)
						{
							area = areasList[i];
							areaInfoList = (InfoList)area.Data;							
							
                            // Areas with no activity entries get no column.
                            if (areaInfoList.Count > 0)
                            {                            
                            
                                // sort by activity type and id                            
                                infoList = areaInfoList.GetSortedList();

                                // Create col
                                col = netFlexGridCycleTimeStatistics.Cols.Add();
		                        col.DataType = typeof(double);
		                        col.Format = "N2";		                        
		                        col.Caption = string.Format("Area {0}", area.MineArea);
                                
                                // List every activity in the area (col)
                                for (int j = 0; j < infoList.Count; j ++)
			                    {
                                    item = infoList[j];
				                    insertRowIndex = -1;

                                    ActivityTypeEnum actType = (ActivityTypeEnum)item.Category; //get the activity type
				
				                    row = null; //reset the row we will be looking for
                                    // Rows are kept ordered by ActivityTypeID. The scan from row 1
                                    // (past the header) either finds the row for this type and ID,
                                    // or stops at the first row whose ID compares greater and
                                    // inserts the new row there. If neither happens, the row is
                                    // appended.
                                    for (int k = 1; k < netFlexGridCycleTimeStatistics.Rows.Count; k ++)
					                {
						                ai = (ActivityTypeInfo)netFlexGridCycleTimeStatistics.Rows[k].UserData;
						                if (ai.ActivityType == actType && ai.ActivityTypeID == item.ID) //found the row
						                {
							                row = netFlexGridCycleTimeStatistics.Rows[k];
							                break;
						                }
                                        else if (ai.ActivityTypeID.CompareTo(item.ID) > 0)
						                {
                                            // We passed the spot where the new row should be added, insert the new row here
							                insertRowIndex = k;
							                break;
						                }
					                }

                                    // Create row if it was not found
				                    if (row == null)
				                    {
                                        if (insertRowIndex >= 0)
                                        {
                                            row = netFlexGridCycleTimeStatistics.Rows.Insert(insertRowIndex);
                                        }
                                        else
                                        {
						                    row = netFlexGridCycleTimeStatistics.Rows.Add();
                                        }

						                //set the activity name and the user data
                                        if (actType == ActivityTypeEnum.User)
						                {
							                // User activities are named from the shared
							                // user-defined list; one no longer there is shown as
							                // "Deleted".
							                act = ModelDataHolder.UserDefinedActivities.FindActivity(actType, item.ID);
							                actName = act != null ? act.ActivityName : "Deleted";
						                }
						                else
						                {
							                // Built-in activities take their display name from the
							                // resource key "Activity_<type>_Name".
							                actName = MainForm.rm.GetString(string.Format("Activity_{0}_Name", actType, item.ID));
						                }		

						                // This row data is what the row scan above reads to match
						                // later areas' activities to this row.
						                row.UserData = new ActivityTypeInfo(actType, item.ID);
						                row.Caption = actName;
				                    }

                                    //add the times
				
                                    col[row.SafeIndex] = item.Value / item.Count / 3600;
                                }
                            }
                        }
					}

					netFlexGridCycleTimeStatistics.OnRowColChanged(0);
                }

			}
		}

		/// <summary>
		/// Both lists start with a placeholder whose location is null, so no real location is
		/// preselected. The same LocationInfo object goes into both lists.
		/// </summary>
		private void FillLocationsInComboList()
		{
			comboBoxToLocation.Items.Clear();
			comboBoxFromLocation.Items.Clear();
			// buttonUpdateTable_Click rejects this entry by its null TheLocation.
			comboBoxFromLocation.Items.Add(new LocationInfo((DestinationEnum)(-1), null));
			comboBoxToLocation.Items.Add(new LocationInfo((DestinationEnum)(-1), null));
			
			if (ModelData.Results != null && ModelData.Results.Layout!= null)
			{
				List<LocationData> locations = ModelData.Results.Layout.GetLocations();
				if (locations != null)
				{
					LocationInfo loc = null;
					for(int i = 0; i < locations.Count; i++ ) 
					{
						loc = new LocationInfo(locations[i]);
						comboBoxFromLocation.Items.Add(loc);
						comboBoxToLocation.Items.Add(loc);
					}
				}
			}

			comboBoxToLocation.SelectedIndex = 0;
			comboBoxFromLocation.SelectedIndex = 0;
		}

		/// <summary>
		/// Index 0 is a "none" entry with a null vehicle. Only trucks and loaders follow, since
		/// only they get a dump time in GetCycleTimeBetweenLocations.
		/// </summary>
		private void FillLoadersAndTrucksInComboList()
		{
			comboBoxVehicles.Items.Clear();
			comboBoxVehicles.Items.Add(new VehicleInfo(null, MineSimulator.MineSim.General_NoneWord));
			if (ModelData.Results != null && ModelData.Results.Vehicles != null)
			{
				MineVehicle mv = null;
				for(int i = 0; i < ModelData.Results.Vehicles.Count; i++ ) 
				{
					mv = ModelData.Results.Vehicles[i];
					if (mv.Type == MineVehicle.VehicleTypeEnum.Truck || mv.Type == MineVehicle.VehicleTypeEnum.Loader)
					{
						comboBoxVehicles.Items.Add(new VehicleInfo(mv, null));
					}
				}
			}

			if (comboBoxVehicles.Items.Count > 0)
			{
				// Raises SelectedIndexChanged; both callers have EnableEvents off at this point,
				// so no redraw happens.
				comboBoxVehicles.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Sorts layout locations into the per-vehicle grid's rows and columns. A location can be
		/// both a work location and a destination.
		/// </summary>
		private void GetWorkAndDestinationLocations()
		{
			WorkLocations.Clear();
            Destinations.Clear();
			if (ModelData.Results != null && ModelData.Results.Layout != null)			
			{
				List<LocationData> locations = ModelData.Results.Layout.GetLocations();
				LocationData loc = null;
				for(int i = 0; i < locations.Count; i++ ) 
				{
					loc = locations[i];
					if (loc.Type == LocationTypeEnum.LoaderLocation || loc.Type == LocationTypeEnum.LoadingPoint
                        || loc.Type == LocationTypeEnum.DevelopmentRockLocation || loc.Type == LocationTypeEnum.DumpingLaborLocation
						|| loc.Type == LocationTypeEnum.DevelopmentSectionStartPoint)
					{
						WorkLocations.Add(loc);
					}

                    if(loc.CanRecieveRock == true)
                    {
                        Destinations.Add(loc);
                    }
				}
			}
		}

		/// <summary>
		/// Round-trip time in seconds over the shortest route: out-and-back driving per run of
		/// path, plus the vehicle's dump time and two turnaround times. Returns -1 when there is no
		/// route. A run ends when the section changes, or at a vertex that is the end or a junction
		/// with more than two connections.
		/// </summary>
		private double GetCycleTimeBetweenLocations(MineVehicle veh, LocationData loc1, LocationData loc2, out double dist)
		{
			dist = 0;
			double res = 0;
			Vertex start = loc1.GetSpace().GetPosition();
			Vertex end = loc2.GetSpace().GetPosition();
			Vertex lastVertex = null;
			Edge currEdge = null;
			SectionData currSection;
			SectionData lastSection = null;

			Route r = Route.ShortestPath(start,end);	
			
			if (r != null)
			{
				double totaldist = 0;

                // Path elements are edges or vertices. Element 0 is not examined, and start
                // already holds the starting position.
                for (int i = 1; i < r.Path.Length; i++)
				{
					if (r.Path[i] is Edge)
					{
						currEdge = (Edge)r.Path[i];
						currSection = (SectionData)currEdge.Section;
						// On a section change, the run so far is timed with the previous section's
						// grade rules, from the run start to the last vertex passed.
						if (lastSection != null && currSection.ID != lastSection.ID)
						{
							res += CalculateTravelTimeBackAndForth(veh, totaldist, lastSection, start, lastVertex);
							dist += totaldist;
							totaldist = 0;
							start = lastVertex;
						}

						lastSection = (SectionData)currEdge.Section;
                        // Fixed-length sections scale the drawn edge length to the stated length.
                        // For example, a 50 edge on a section drawn 200 long with Length 100 adds
                        // 25. A fixed section of Length 0 adds nothing.
                        if (lastSection.IsFixedLength == true)
						{
							if (lastSection.Length > 0)
							{
								totaldist += currEdge.Length / lastSection.AbsoluteLength * lastSection.Length;
							}
						}
						else
						{
							totaldist += currEdge.Length;
						}

					} 
					else
					{
						lastVertex = (Vertex)r.Path[i];

						// Reaching the end or a junction closes the run. Clearing lastSection
						// keeps the post-loop step from timing it again.
						if (lastVertex == end || lastVertex.Connections.Count > 2)
						{	
							res += CalculateTravelTimeBackAndForth(veh, totaldist, lastSection, start, lastVertex);
							dist += totaldist;
							totaldist = 0;
							start = lastVertex;
							lastSection = null;
						}
					}	
				}

				// Times any run still open when the path ends, which happens when the last element
				// was an edge.
				if (lastSection != null)
				{
					res += CalculateTravelTimeBackAndForth(veh, totaldist, lastSection, start, lastVertex);
				}

				switch(veh.Type)
				{
					case MineVehicle.VehicleTypeEnum.Truck:
						TruckVehicle truck = (TruckVehicle)veh;
						// The dump time is the main value of the distribution stored under an
						// empty Guid; none found adds nothing.
						DistributionInfo di = truck.DumpTimes.GetDistribution(Guid.Empty);
						if (di != null)
						{
							res += di.MainValue;
						}
						break;
					case MineVehicle.VehicleTypeEnum.Loader:
						LoaderVehicle loader = (LoaderVehicle)veh;
						di = loader.DumpTimes.GetDistribution(Guid.Empty);
						if (di != null)
						{
							res += di.MainValue;
						}

						break;
				}

				// Example: runs taking 120 s and 80 s out and back, a 90 s dump and a 30 s
				// turnaround give 120 + 80 + 90 + 60 = 350.
				res += 2 * GeneralSettings.TurnAroundTime;
			} 
			else 
			{
				res = -1;
			}

			return res;			
		}

		/// <summary>
		/// Time to drive the distance out and back. The outbound leg uses GetSpeedAtGrade with
		/// the grade as found, the return leg with the negated grade; the vehicle's own load picks
		/// its loaded or empty speed.
		/// </summary>
		private double CalculateTravelTimeBackAndForth(MineVehicle veh, double distance, SectionData sec, Vertex start, Vertex end)
		{
			// A section of zero length adds no time.
			if (sec.Length == 0) return 0;
			double angle = 0;
			if (sec.UseUserGrade == false)
			{
				// The grade is the height drop over the horizontal run, derived from the run's
				// straight length. For example, distance 100 and height difference 28 give a
				// horizontal run of sqrt(10000 − 784) = 96 and a grade of 28/96 ≈ 0.29.
				angle = start.Coord[2] - end.Coord[2];
				angle*= GeneralSettings.ZDirection;
				double y = Math.Sqrt(distance * distance - angle * angle);
				angle = angle / y;
			}
			else
			{
				angle = sec.UserGrade;
				// A user grade is stored unsigned and made negative when the run starts higher
				// than it ends.
				if (start.Coord[2] > end.Coord[2]) angle = -angle;
			}

			double timetot = 0;
			double speed = veh.GetSpeedAtGrade(angle);			
			timetot = distance / speed;

			// The return trip drives the same distance on the opposite grade.
			angle = -angle;
			speed = veh.GetSpeedAtGrade(angle);			
			timetot += distance / speed;
						
			return timetot;
		}

		/// <summary>
		/// Fills one row of the section tree. Rows whose entry has an empty SmallID are only marked
		/// as top-level nodes. For section entries, the recorded activity sequence is walked once
		/// to get whole-cycle min/avg/max times and per-activity times. These are stored on the row
		/// data, and a placeholder row is appended for later expansion.
		/// </summary>
		private void LoadData(C1.Win.C1FlexGrid.Row row, EntryInfo ei)
		{
			if (ei == null) return;

			if (ei.SmallID == Guid.Empty)
			{
				row.IsNode = true;
				row.Node.Level = 0;
				row.UserData = new RowInfoTime(ei);
				int col = netFlexGridCycleTimeStatistics.Cols["AverageTime"].SafeIndex;
			}
			else 
			{
				ISequenceStatistics item = (ISequenceStatistics)ei.Object;
				if (item.DoesSequenceStatisticExist == true)
				{
					SectionData sec = (SectionData)item;
					// Sections with no production length get no times and no placeholder.
					if (sec.ProductionLengthDone > 0) 
					{
						//add last and calculated
						try
						{
							//need to find out at what spot in the sequence 
							//one whole cycle has been completed
							SectionData section;
							SequenceObject curremtSequenceObject;
							
							section = ModelData.Results.Layout.FindSection(ei.BigID);
							curremtSequenceObject = sec.StatisticsSequence.GetFirst();

							int foundIndex = -1;
							int i;
							// Average advance per completed activity cycle. For example, 120 m
							// over 40 cycles gives 3 m.
							double meterPerRound = sec.ProductionLengthDone / sec.TotalActivityCyclesDone;

							i = 0;
                            // Finds the first activity in the section's cycle that takes place in
                            // every round: a meter or rounds interval no longer than one round's
                            // advance (rounds also needing a chance of 100), or a time-based
                            // activity with a chance of 100. Other interval types match at once,
                            // and FillingEmptyWork is skipped. foundIndex stays -1 if none
                            // qualifies.
                            while (foundIndex < 0 && i < section.ActivityCycle.Count)
							{
								if (section.ActivityCycle[i].Type == ActivityTypeEnum.FillingEmptyWork)
								{
									i++;
									continue;
								}

								switch (section.ActivityCycle[i].IntervalType)
								{
                                    case Activity.IntervalTypeEnum.Meter:
										if (section.ActivityCycle[i].Interval <= meterPerRound)
										{
											foundIndex = i;
										}
										break;
                                    case Activity.IntervalTypeEnum.Rounds:
										if (section.ActivityCycle[i].Interval <= meterPerRound)
										{
											if (section.ActivityCycle[i].Chans2PerformActivity == 100)
											{
												foundIndex = i;
											}
										}
										break;
                                    case Activity.IntervalTypeEnum.Hour_cycles:
                                    case Activity.IntervalTypeEnum.Time:
										if (section.ActivityCycle[i].Chans2PerformActivity == 100)
										{
											foundIndex = i;
										}
										break;
									default:
										foundIndex = i;
										break;
								} 								
								i++;
							}

							// Filling serves as the "nothing yet" marker for both the cycle's
							// marker activity and the previous activity.
							ActivityTypeEnum currType = ActivityTypeEnum.Filling;
							Guid currTypeID = Guid.Empty;

							ActivityTypeEnum lastActivityType = ActivityTypeEnum.Filling;
							Guid lastActivityTypeID = Guid.Empty;

							// One TimeInfo per distinct activity type and ID, holding the lengths
							// of each unbroken run of that activity.
							List<TimeInfo> traveList = new List<TimeInfo>();
							
							double timeAll = 0;
							double timeWork = 0;
							int c = 0;
							sbyte lastActCompleted = 0;

							TimeInfo lti = null;

							// only looking after time activities done during a complete activity cycle
							TimeInfo itemCycle = new TimeInfo(ActivityTypeEnum.Filling, Guid.Empty);

							// gather all information about every activity of every type
							while (curremtSequenceObject != null)
							{				
								if (foundIndex >= 0 && c >= foundIndex)
								{
									// The first object passed through this branch sets the marker
									// activity from the cycle position found above; user
									// activities are also told apart by their ID.
									if (currType == ActivityTypeEnum.Filling)
									{
										currType = section.ActivityCycle[foundIndex].Type;
										if (currType == ActivityTypeEnum.User)
										{
											currTypeID = section.ActivityCycle[c].ActivityTypeID;
										} 
										else
										{
											currTypeID = Guid.Empty;
										}
									} 
									else
									{
										bool addCycleTime = true;
										// A repeat of the same activity counts as a new cycle
										// start only if ActivityCompleted did not go down. A
										// decrease is treated as the same activity continuing.
										if (curremtSequenceObject.Type == lastActivityType && curremtSequenceObject.TypeID == lastActivityTypeID)
										{
											if (lastActCompleted >= 0 && lastActCompleted <= curremtSequenceObject.ActivityCompleted)
											{
											} 
											else
											{
												addCycleTime = false;
											}
										}

										if (addCycleTime)
										{
											//new cycle time for cycle 
											if (curremtSequenceObject.Type != ActivityTypeEnum.User && (curremtSequenceObject.Type == currType) || 
												(curremtSequenceObject.Type == ActivityTypeEnum.User && curremtSequenceObject.TypeID  == currTypeID))
											{
												// Records the time since the last marker start as
												// one cycle and restarts the count. The current
												// object's time is then added below, so it belongs
												// to the new cycle.
												itemCycle.AddEntry(timeAll);
												
												timeAll = 0;
											}
										}
									}

									timeAll += curremtSequenceObject.EndTime - curremtSequenceObject.StartTime;

									lastActCompleted = curremtSequenceObject.ActivityCompleted;
								}

								// handle averagecycle times
								if (curremtSequenceObject.Type != lastActivityType || curremtSequenceObject.TypeID != lastActivityTypeID)
								{	
									// new activity, store value for last one					
									if (lastActivityType != ActivityTypeEnum.Filling)
									{
										lti = traveList.Find(t => t.ActType == lastActivityType && t.ActTypeID == lastActivityTypeID);
										if (lti == null)
										{
											lti = new TimeInfo(lastActivityType, lastActivityTypeID);
											traveList.Add(lti);
										}
										lti.AddEntry(timeWork);
									}

									//new activity type
									lastActivityType = curremtSequenceObject.Type;
									lastActivityTypeID = curremtSequenceObject.TypeID;
									timeWork = curremtSequenceObject.EndTime - curremtSequenceObject.StartTime;									
								}
								else
								{
									timeWork += curremtSequenceObject.EndTime - curremtSequenceObject.StartTime;
								}

								curremtSequenceObject = sec.StatisticsSequence.GetNext();								
							}

							// check if one/some activities types has been completed at the time of showing statistics,
							// because those will not have recorded the last activity since no new activity has been recorded
							if (lastActCompleted >= 1 && lastActCompleted <= 9)
							{
								if (lastActivityType != ActivityTypeEnum.Filling)
								{
									lti = traveList.Find(t => t.ActType == lastActivityType && t.ActTypeID == lastActivityTypeID);
									if (lti == null)
									{
										lti = new TimeInfo(lastActivityType, lastActivityTypeID);
										traveList.Add(lti);
									}
									lti.AddEntry(timeWork);
								}
							}		

							// MaxTime above 0 means at least one positive cycle was recorded.
							// Times are shown in hours with two decimals, for example 5400 s as
							// "1.50".
							if (itemCycle.MaxTime > 0)
							{
								row["AverageTime"] = string.Format("{0:#0.00}", itemCycle.AverageTime / 3600);
								row["MaxTime"] = string.Format("{0:#0.00}", itemCycle.MaxTime / 3600);
								row["MinTime"] = string.Format("{0:#0.00}", itemCycle.MinTime / 3600);

								if (ei.LevelOverride >= 0)
								{
									row["ActivityCycle"] = section.ActivityCycle.Name;
								}
							}

							((RowInfoTime)row.UserData).TimeInfoList = traveList;
							// Placeholder appended at the grid's end, one level deeper and without
							// row data, so the node shows an expand symbol. Its null UserData is
							// what the expand handler looks for.
							C1.Win.C1FlexGrid.Row lastRow = netFlexGridCycleTimeStatistics.Rows.Add();
							lastRow.IsNode = true;
							lastRow.Node.Level = row.Node.Level + 1;

							row.Node.Expanded = false;
						}
						catch(Exception ex)
						{
							Console.WriteLine(ex.Message);
						}
					}
				}
			}
		}

		#endregion

		#endregion Overrides

		#region properties

		/// <summary>
		/// Gets or sets the type of statistics shown.
		/// </summary>
		/// <value>The type of statistics shown.</value>
		private StatisticsTypeEnum StatisticsType
		{
			get
			{
				return statisticsType;
			}
			set
			{
				// Columns are only rebuilt on a real change, so reselecting the current type does
				// nothing.
				if (value != statisticsType)
				{
					statisticsType = value;
	
					switch (statisticsType)
					{
						case StatisticsTypeEnum.CycleTimeStatistics:
							// Five columns, named so that LoadData and PrintCycleStatistics can
							// write cells by name instead of index.
							netFlexGridCycleTimeStatistics.Cols.Count = 5;
							netFlexGridCycleTimeStatistics.Cols[0].Caption = "Section";
							netFlexGridCycleTimeStatistics.Cols[0].WidthDisplay = 217;
							netFlexGridCycleTimeStatistics.Cols[1].Caption = "Act.cycle";
							netFlexGridCycleTimeStatistics.Cols[1].Name = "ActivityCycle";
							netFlexGridCycleTimeStatistics.Cols[1].DataType = typeof(string);
							netFlexGridCycleTimeStatistics.Cols[2].Caption = "Min. cycle time(h)";
							netFlexGridCycleTimeStatistics.Cols[2].Name = "MinTime";
							netFlexGridCycleTimeStatistics.Cols[3].Caption = "Avg. cycle time(h)";
							netFlexGridCycleTimeStatistics.Cols[3].Name = "AverageTime";							
							netFlexGridCycleTimeStatistics.Cols[4].Caption = "Max cycle time(h)";
							netFlexGridCycleTimeStatistics.Cols[4].Name = "MaxTime";
							labelTimesStatisticsCaption.Text = "Cycle time statistics";

							PrintCycleStatistics();
							break;

						case StatisticsTypeEnum.AverageActivityTimeStatistics:							
							// Only the caption column is kept here;
							// PrintAverageActivityTimeStatistics adds one column per area.
							netFlexGridCycleTimeStatistics.Cols.Count = 1;
							netFlexGridCycleTimeStatistics.Cols[0].Caption = "Activity";							
							labelTimesStatisticsCaption.Text = "Activity time statistics";
							PrintAverageActivityTimeStatistics();
							break;

					}
				}
			}
		}

		#endregion properties

		#region data update

		private void netFlexGridCycleTimeStatistics_RowColChange(object sender, System.EventArgs e)
		{
			NETFlexGrid.NETFlexGrid flex = (NETFlexGrid.NETFlexGrid)sender;
			
			// Activity rows carry a RowInfoTime whose EI is null, so only section rows select a
			// section in the layout viewer.
			if (flex.Row >= 0 && flex.Rows[flex.Row].UserData != null)
			{
				RowInfoTime ri = flex.Rows[flex.Row].UserData as RowInfoTime;
				if (ri != null && ri.EI != null)
				{
					SectionData sec = (SectionData)ri.EI.Object;

					SelectSectionInLayoutViewer(sec, false);
				}
			}
		}

        /// <summary>
        /// Marshals LoadData onto the form's thread through Invoke, passing one null argument. A
        /// failure is only written to the console.
        /// </summary>
        private void DataStorage_NewOutputEvent()
        {
            try
            {
                object[] args = new object[1];
                LoadDelegate ad = LoadData;
                this.Invoke(ad, args);
            }
            catch
            {
                Console.WriteLine("Error in invoke for periodic statistics");
            }    
        }
		#endregion data update

		#region Tree Collapse Events

		/// <summary>
		/// Fills in the activity rows below a section node the first time the node is expanded.
		/// </summary>
		/// <param name="sender">
		/// The object that sent this event.
		/// </param>
		/// <param name="e">
		/// The event arguments for this event.
		/// </param>
		private void netFlexGridCycleTimeStatistics_AfterCollapse(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Raised after both collapse and expand; only an expand whose next row is the
			// null-data placeholder does any work.
			if (e.Row >= 0)
			{
				RowInfoTime ri = (RowInfoTime)netFlexGridCycleTimeStatistics.Rows[e.Row].UserData;
				if (netFlexGridCycleTimeStatistics.Rows[e.Row].Node.Expanded == true)
				{
					object nextData = netFlexGridCycleTimeStatistics.Rows[e.Row + 1].UserData;
					if (nextData == null)
					{
						RowInfoTime ri2 = null;
						string actName = "";
						// Each activity row is inserted right below the node, so the rows appear
						// in the reverse order of TimeInfoList.
						netFlexGridCycleTimeStatistics.Rows.Remove(e.Row + 1);
						C1.Win.C1FlexGrid.Row row = null;
						for (int i = 0; i < ri.TimeInfoList.Count; i++)
						{
							row = netFlexGridCycleTimeStatistics.Rows.Insert(e.Row + 1);
							row.IsNode = true;
							row.Node.Level = netFlexGridCycleTimeStatistics.Rows[e.Row].Node.Level + 1;
							if (ri.TimeInfoList[i].ActType != ActivityTypeEnum.User)
							{
								actName = MainForm.rm.GetString(string.Format("Activity_{0}_Name", ri.TimeInfoList[i].ActType));
							}
							else 
							{
								// User activities are looked up in the shared list first, then in
								// the parent section's own activity cycle, and otherwise shown as
								// "Deleted".
								Activity activity = ModelDataHolder.UserDefinedActivities.FindActivity(ri.TimeInfoList[i].ActType, ri.TimeInfoList[i].ActTypeID);
								if (activity != null)
								{
									actName = activity.ActivityName;
								} 
								else
								{
									SectionData secData = (SectionData)ri.EI.Object;									
									activity = ((SectionData)secData.Parent).ActivityCycle.FindActivity(ri.TimeInfoList[i].ActType, ri.TimeInfoList[i].ActTypeID);

									if (activity != null)
									{
										actName = activity.ActivityName;
									}
									else
									{
										actName = "Deleted";
									}
								}
							}
							
							row[0] = actName;
							row["AverageTime"] = string.Format("{0:#0.00}", ri.TimeInfoList[i].AverageTime/3600);
							row["MaxTime"] = string.Format("{0:#0.00}", ri.TimeInfoList[i].MaxTime/3600);
							row["MinTime"] = string.Format("{0:#0.00}", ri.TimeInfoList[i].MinTime/3600);

							// need to create new user data, not to use the old since cell formating and other view data is stored here
							ri2 = new RowInfoTime(null);
							// The new non-null row data also stops this handler from treating the
							// row as a placeholder later.
							row.UserData = ri2;
						}
					}
				}
				netFlexGridCycleTimeStatistics.OnRowColChanged(0);
			}
		}
		#endregion tree collapse events

		#region vehicle cycle time statistics events

		private void radioButtonListAllPossibleCycleTimes_CheckedChanged(object sender, System.EventArgs e)
		{
			// The vehicle choice only applies to the all-times mode.
			comboBoxVehicles.Enabled = radioButtonListAllPossibleCycleTimes.Checked;
			
			if (radioButtonListAllPossibleCycleTimes.Checked)
			{
				PrintVehicleCycleTimeStatistics(null, null);
			}
		}

		private void radioButtonListSpecificPath_CheckedChanged(object sender, System.EventArgs e)
		{
			// The path controls are enabled only in specific-path mode. That mode does not redraw
			// on its own; it waits for the refresh button.
			buttonUpdateTable.Enabled = comboBoxFromLocation.Enabled = comboBoxToLocation.Enabled = labelTo.Enabled = radioButtonListSpecificPath.Checked;
		}

		private void comboBoxVehicles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Ignored while LoadData or ProcessDataRequired refill the list.
			if (EnableEvents) PrintVehicleCycleTimeStatistics(null, null);
		}

		private void buttonUpdateTable_Click(object sender, System.EventArgs e)
		{
			LocationInfo from = (LocationInfo)comboBoxFromLocation.SelectedItem;
			LocationInfo to = (LocationInfo)comboBoxToLocation.SelectedItem;

			// The placeholder entry at index 0 of each combo has no location.
			if (from.TheLocation == null || to.TheLocation == null)
			{
				MessageBox.Show("A valid from and to-location must be selected!", "Location select", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			PrintVehicleCycleTimeStatistics(from.TheLocation, to.TheLocation);
		}

		#endregion			

		#region comboBoxStatisticsType_SelectedIndexChanged
		private void comboBoxStatisticsType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (comboBoxStatisticsType.SelectedIndex >= 0)
			{
				// The combo index is cast directly to the enum, so the combo items must stay in
				// the enum's order.
				StatisticsTypeEnum t = (StatisticsTypeEnum)comboBoxStatisticsType.SelectedIndex;
				StatisticsType = t;
			}
		}
		#endregion

		#region splitContainer1
		private void splitContainer1_Panel2_Resize(object sender, System.EventArgs e)
		{
			Size size = new Size();
			// Caps the grid at the panel's size minus its own offset and an 8-pixel margin. For
			// example, a panel 437 wide with the grid at left 9 allows a width of 420.
			size.Width = splitContainer1.Panel2.Width - netFlexGridCycleTimeStatistics.Left - 8;
			size.Height = splitContainer1.Panel2.Height - netFlexGridCycleTimeStatistics.Top - 8;
			netFlexGridCycleTimeStatistics.SetMaximumSize(size);

			netFlexGridCycleTimeStatistics.OnRowColChanged(0);
		}
		private void splitContainer1_Panel1_Resize(object sender, System.EventArgs e)
		{
			Size size = new Size();
			size.Width = splitContainer1.Panel1.Width - netFlexGridVehicleCycleTimes.Left - 8;
			size.Height = splitContainer1.Panel1.Height - netFlexGridVehicleCycleTimes.Top - 8;
			netFlexGridVehicleCycleTimes.SetMaximumSize(size);

			netFlexGridVehicleCycleTimes.OnRowColChanged(0);
		}
		#endregion

        private void OutputTimeStatisticsForm_Load(object sender, EventArgs e)
        {

        }

        private void cCollapseAll_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            // Show only the top level of the tree
            netFlexGridCycleTimeStatistics.Tree.Show(0);
        }

        private void cExpandAll_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            // Show the tree down to the first level
            netFlexGridCycleTimeStatistics.Tree.Show(1);
        }

        private void netFlexGridCycleTimeStatistics_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a right-click in the tree column shows the collapse/expand menu. The grid's own
            // context menu is disabled during the call so the two don't both appear.
            if ((netFlexGridCycleTimeStatistics.MouseCol == 0)
                && (e.Button == MouseButtons.Right))
            {
                this.netFlexGridCycleTimeStatistics.EnableContextMenu = false;
                c1ContextMenuGrid.ShowContextMenu(this.netFlexGridCycleTimeStatistics, e.Location);
                this.netFlexGridCycleTimeStatistics.EnableContextMenu = true;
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
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputTimeStatisticsForm));
		    this.panelTimeStatistics = new ExtendedPanel.ExtendedPanel();
		    this.splitContainer1 = new System.Windows.Forms.SplitContainer();
		    this.labelVehicleCycleTimesStatisticsCaption = new System.Windows.Forms.Label();
		    this.buttonUpdateTable = new System.Windows.Forms.Button();
		    this.radioButtonListSpecificPath = new System.Windows.Forms.RadioButton();
		    this.radioButtonListAllPossibleCycleTimes = new System.Windows.Forms.RadioButton();
		    this.comboBoxFromLocation = new System.Windows.Forms.ComboBox();
		    this.comboBoxVehicles = new System.Windows.Forms.ComboBox();
		    this.comboBoxToLocation = new System.Windows.Forms.ComboBox();
		    this.labelTo = new System.Windows.Forms.Label();
		    this.netFlexGridVehicleCycleTimes = new NETFlexGrid.NETFlexGrid();
		    this.labelStatisticsTypeCaption = new System.Windows.Forms.Label();
		    this.comboBoxStatisticsType = new System.Windows.Forms.ComboBox();
		    this.netFlexGridCycleTimeStatistics = new NETFlexGrid.NETFlexGrid();
		    this.labelTimesStatisticsCaption = new System.Windows.Forms.Label();
		    this.splitter1 = new System.Windows.Forms.Splitter();
		    this.c1ContextMenuGrid = new C1.Win.C1Command.C1ContextMenu();
		    this.clCollapseAll = new C1.Win.C1Command.C1CommandLink();
		    this.cCollapseAll = new C1.Win.C1Command.C1Command();
		    this.clExpandAll = new C1.Win.C1Command.C1CommandLink();
		    this.cExpandAll = new C1.Win.C1Command.C1Command();
		    this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
		    this.panelTimeStatistics.SuspendLayout();
		    this.splitContainer1.Panel1.SuspendLayout();
		    this.splitContainer1.Panel2.SuspendLayout();
		    this.splitContainer1.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.netFlexGridVehicleCycleTimes)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.netFlexGridCycleTimeStatistics)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
		    this.SuspendLayout();
		    // 
		    // panelTimeStatistics
		    // 
		    this.panelTimeStatistics.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
		        | System.Windows.Forms.AnchorStyles.Left) 
		        | System.Windows.Forms.AnchorStyles.Right);
		    this.panelTimeStatistics.BorderColor = System.Drawing.Color.Gray;
		    this.panelTimeStatistics.CaptionColorOne = System.Drawing.Color.White;
		    this.panelTimeStatistics.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
		    this.panelTimeStatistics.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.panelTimeStatistics.CaptionTextColor = System.Drawing.Color.Black;
		    this.panelTimeStatistics.Controls.Add(this.splitContainer1);
		    this.panelTimeStatistics.Controls.Add(this.splitter1);
		    this.panelTimeStatistics.DirectionCtrlColor = System.Drawing.Color.DarkGray;
		    this.panelTimeStatistics.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
		    this.panelTimeStatistics.Location = new System.Drawing.Point(16, 16);
		    this.panelTimeStatistics.Name = "panelTimeStatistics";
		    this.panelTimeStatistics.ShowCaption = false;
		    this.panelTimeStatistics.Size = new System.Drawing.Size(896, 440);
		    this.panelTimeStatistics.TabIndex = 15;
		    // 
		    // splitContainer1
		    // 
		    this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		    this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.splitContainer1.Location = new System.Drawing.Point(3, 0);
		    this.splitContainer1.Name = "splitContainer1";
		    // 
		    // splitContainer1.Panel1
		    // 
		    this.splitContainer1.Panel1.Controls.Add(this.labelVehicleCycleTimesStatisticsCaption);
		    this.splitContainer1.Panel1.Controls.Add(this.buttonUpdateTable);
		    this.splitContainer1.Panel1.Controls.Add(this.radioButtonListSpecificPath);
		    this.splitContainer1.Panel1.Controls.Add(this.radioButtonListAllPossibleCycleTimes);
		    this.splitContainer1.Panel1.Controls.Add(this.comboBoxFromLocation);
		    this.splitContainer1.Panel1.Controls.Add(this.comboBoxVehicles);
		    this.splitContainer1.Panel1.Controls.Add(this.comboBoxToLocation);
		    this.splitContainer1.Panel1.Controls.Add(this.labelTo);
		    this.splitContainer1.Panel1.Controls.Add(this.netFlexGridVehicleCycleTimes);
		    this.splitContainer1.Panel1.Resize += new System.EventHandler(this.splitContainer1_Panel1_Resize);
		    // 
		    // splitContainer1.Panel2
		    // 
		    this.splitContainer1.Panel2.Controls.Add(this.labelStatisticsTypeCaption);
		    this.splitContainer1.Panel2.Controls.Add(this.comboBoxStatisticsType);
		    this.splitContainer1.Panel2.Controls.Add(this.netFlexGridCycleTimeStatistics);
		    this.splitContainer1.Panel2.Controls.Add(this.labelTimesStatisticsCaption);
		    this.splitContainer1.Panel2.Resize += new System.EventHandler(this.splitContainer1_Panel2_Resize);
		    this.splitContainer1.Size = new System.Drawing.Size(893, 440);
		    this.splitContainer1.SplitterDistance = 456;
		    this.splitContainer1.TabIndex = 33;
		    // 
		    // labelVehicleCycleTimesStatisticsCaption
		    // 
		    this.labelVehicleCycleTimesStatisticsCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.labelVehicleCycleTimesStatisticsCaption.Location = new System.Drawing.Point(4, 10);
		    this.labelVehicleCycleTimesStatisticsCaption.Name = "labelVehicleCycleTimesStatisticsCaption";
		    this.labelVehicleCycleTimesStatisticsCaption.Size = new System.Drawing.Size(224, 16);
		    this.labelVehicleCycleTimesStatisticsCaption.TabIndex = 15;
		    this.labelVehicleCycleTimesStatisticsCaption.Text = "Vehicle cycle time statistics";
		    // 
		    // buttonUpdateTable
		    // 
		    this.buttonUpdateTable.Enabled = false;
		    this.buttonUpdateTable.Location = new System.Drawing.Point(7, 145);
		    this.buttonUpdateTable.Name = "buttonUpdateTable";
		    this.buttonUpdateTable.Size = new System.Drawing.Size(75, 23);
		    this.buttonUpdateTable.TabIndex = 30;
		    this.buttonUpdateTable.Text = "Refresh table";
		    this.buttonUpdateTable.UseVisualStyleBackColor = true;
		    this.buttonUpdateTable.Click += new System.EventHandler(this.buttonUpdateTable_Click);
		    // 
		    // radioButtonListSpecificPath
		    // 
		    this.radioButtonListSpecificPath.AutoSize = true;
		    this.radioButtonListSpecificPath.Location = new System.Drawing.Point(7, 79);
		    this.radioButtonListSpecificPath.Name = "radioButtonListSpecificPath";
		    this.radioButtonListSpecificPath.Size = new System.Drawing.Size(135, 17);
		    this.radioButtonListSpecificPath.TabIndex = 23;
		    this.radioButtonListSpecificPath.TabStop = true;
		    this.radioButtonListSpecificPath.Text = "List only a specific path";
		    this.radioButtonListSpecificPath.UseVisualStyleBackColor = true;
		    this.radioButtonListSpecificPath.CheckedChanged += new System.EventHandler(this.radioButtonListSpecificPath_CheckedChanged);
		    // 
		    // radioButtonListAllPossibleCycleTimes
		    // 
		    this.radioButtonListAllPossibleCycleTimes.AutoSize = true;
		    this.radioButtonListAllPossibleCycleTimes.Location = new System.Drawing.Point(7, 39);
		    this.radioButtonListAllPossibleCycleTimes.Name = "radioButtonListAllPossibleCycleTimes";
		    this.radioButtonListAllPossibleCycleTimes.Size = new System.Drawing.Size(164, 17);
		    this.radioButtonListAllPossibleCycleTimes.TabIndex = 22;
		    this.radioButtonListAllPossibleCycleTimes.TabStop = true;
		    this.radioButtonListAllPossibleCycleTimes.Text = "List all cycle times for vehicle:";
		    this.radioButtonListAllPossibleCycleTimes.UseVisualStyleBackColor = true;
		    this.radioButtonListAllPossibleCycleTimes.CheckedChanged += new System.EventHandler(this.radioButtonListAllPossibleCycleTimes_CheckedChanged);
		    // 
		    // comboBoxFromLocation
		    // 
		    this.comboBoxFromLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.comboBoxFromLocation.Enabled = false;
		    this.comboBoxFromLocation.FormattingEnabled = true;
		    this.comboBoxFromLocation.Location = new System.Drawing.Point(7, 102);
		    this.comboBoxFromLocation.Name = "comboBoxFromLocation";
		    this.comboBoxFromLocation.Size = new System.Drawing.Size(170, 21);
		    this.comboBoxFromLocation.TabIndex = 24;
		    // 
		    // comboBoxVehicles
		    // 
		    this.comboBoxVehicles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.comboBoxVehicles.FormattingEnabled = true;
		    this.comboBoxVehicles.Location = new System.Drawing.Point(177, 38);
		    this.comboBoxVehicles.Name = "comboBoxVehicles";
		    this.comboBoxVehicles.Size = new System.Drawing.Size(151, 21);
		    this.comboBoxVehicles.TabIndex = 28;
		    this.comboBoxVehicles.SelectedIndexChanged += new System.EventHandler(this.comboBoxVehicles_SelectedIndexChanged);
		    // 
		    // comboBoxToLocation
		    // 
		    this.comboBoxToLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.comboBoxToLocation.Enabled = false;
		    this.comboBoxToLocation.FormattingEnabled = true;
		    this.comboBoxToLocation.Location = new System.Drawing.Point(196, 102);
		    this.comboBoxToLocation.Name = "comboBoxToLocation";
		    this.comboBoxToLocation.Size = new System.Drawing.Size(184, 21);
		    this.comboBoxToLocation.TabIndex = 25;
		    // 
		    // labelTo
		    // 
		    this.labelTo.AutoSize = true;
		    this.labelTo.Enabled = false;
		    this.labelTo.Location = new System.Drawing.Point(183, 107);
		    this.labelTo.Name = "labelTo";
		    this.labelTo.Size = new System.Drawing.Size(16, 13);
		    this.labelTo.TabIndex = 26;
		    this.labelTo.Text = "to";
		    // 
		    // netFlexGridVehicleCycleTimes
		    // 
		    this.netFlexGridVehicleCycleTimes.AllowEditing = false;
		    this.netFlexGridVehicleCycleTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
		    this.netFlexGridVehicleCycleTimes.AutoAdjustSize = false;
		    this.netFlexGridVehicleCycleTimes.AutoClipboard = true;
		    this.netFlexGridVehicleCycleTimes.ColumnInfo = "1,1,0,0,0,85,Columns:0{Width:217;Name:\"Section\";Caption:\"Cycle times\";}\t";
		    this.netFlexGridVehicleCycleTimes.EnableContextMenu = true;
		    this.netFlexGridVehicleCycleTimes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
		    this.netFlexGridVehicleCycleTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
		    this.netFlexGridVehicleCycleTimes.Location = new System.Drawing.Point(7, 174);
		    this.netFlexGridVehicleCycleTimes.Name = "netFlexGridVehicleCycleTimes";
		    this.netFlexGridVehicleCycleTimes.Rows.Count = 1;
		    this.netFlexGridVehicleCycleTimes.Rows.DefaultSize = 19;
		    this.netFlexGridVehicleCycleTimes.Size = new System.Drawing.Size(297, 46);
		    this.netFlexGridVehicleCycleTimes.StyleInfo = resources.GetString("netFlexGridVehicleCycleTimes.StyleInfo");
		    this.netFlexGridVehicleCycleTimes.TabIndex = 27;
		    // 
		    // labelStatisticsTypeCaption
		    // 
		    this.labelStatisticsTypeCaption.AutoSize = true;
		    this.labelStatisticsTypeCaption.Location = new System.Drawing.Point(6, 15);
		    this.labelStatisticsTypeCaption.Name = "labelStatisticsTypeCaption";
		    this.labelStatisticsTypeCaption.Size = new System.Drawing.Size(75, 13);
		    this.labelStatisticsTypeCaption.TabIndex = 29;
		    this.labelStatisticsTypeCaption.Text = "Statistics type:";
		    // 
		    // comboBoxStatisticsType
		    // 
		    this.comboBoxStatisticsType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.comboBoxStatisticsType.FormattingEnabled = true;
		    this.comboBoxStatisticsType.Items.AddRange(new object[] {
		            "Cycle time statistics",
		            "Average activity time"});
		    this.comboBoxStatisticsType.Location = new System.Drawing.Point(87, 10);
		    this.comboBoxStatisticsType.Name = "comboBoxStatisticsType";
		    this.comboBoxStatisticsType.Size = new System.Drawing.Size(151, 21);
		    this.comboBoxStatisticsType.TabIndex = 28;
		    this.comboBoxStatisticsType.SelectedIndexChanged += new System.EventHandler(this.comboBoxStatisticsType_SelectedIndexChanged);
		    // 
		    // netFlexGridCycleTimeStatistics
		    // 
		    this.netFlexGridCycleTimeStatistics.AllowEditing = false;
		    this.netFlexGridCycleTimeStatistics.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
		    this.netFlexGridCycleTimeStatistics.AutoAdjustSize = false;
		    this.netFlexGridCycleTimeStatistics.AutoClipboard = true;
		    this.netFlexGridCycleTimeStatistics.ColumnInfo = resources.GetString("netFlexGridCycleTimeStatistics.ColumnInfo");
		    this.netFlexGridCycleTimeStatistics.EnableContextMenu = true;
		    this.netFlexGridCycleTimeStatistics.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
		    this.netFlexGridCycleTimeStatistics.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
		    this.netFlexGridCycleTimeStatistics.Location = new System.Drawing.Point(9, 64);
		    this.netFlexGridCycleTimeStatistics.Name = "netFlexGridCycleTimeStatistics";
		    this.netFlexGridCycleTimeStatistics.Rows.Count = 1;
		    this.netFlexGridCycleTimeStatistics.Rows.DefaultSize = 19;
		    this.netFlexGridCycleTimeStatistics.Size = new System.Drawing.Size(469, 21);
		    this.netFlexGridCycleTimeStatistics.StyleInfo = resources.GetString("netFlexGridCycleTimeStatistics.StyleInfo");
		    this.netFlexGridCycleTimeStatistics.TabIndex = 1;
		    this.netFlexGridCycleTimeStatistics.RowColChange += new System.EventHandler(this.netFlexGridCycleTimeStatistics_RowColChange);
		    this.netFlexGridCycleTimeStatistics.AfterCollapse += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridCycleTimeStatistics_AfterCollapse);
		    this.netFlexGridCycleTimeStatistics.MouseUp += new System.Windows.Forms.MouseEventHandler(this.netFlexGridCycleTimeStatistics_MouseUp);
		    // 
		    // labelTimesStatisticsCaption
		    // 
		    this.labelTimesStatisticsCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.labelTimesStatisticsCaption.Location = new System.Drawing.Point(9, 40);
		    this.labelTimesStatisticsCaption.Name = "labelTimesStatisticsCaption";
		    this.labelTimesStatisticsCaption.Size = new System.Drawing.Size(176, 16);
		    this.labelTimesStatisticsCaption.TabIndex = 17;
		    this.labelTimesStatisticsCaption.Text = "Cycle time statistics";
		    // 
		    // splitter1
		    // 
		    this.splitter1.Location = new System.Drawing.Point(0, 0);
		    this.splitter1.Name = "splitter1";
		    this.splitter1.Size = new System.Drawing.Size(3, 440);
		    this.splitter1.TabIndex = 32;
		    this.splitter1.TabStop = false;
		    // 
		    // c1ContextMenuGrid
		    // 
		    this.c1ContextMenuGrid.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
		            this.clCollapseAll,
		            this.clExpandAll});
		    this.c1ContextMenuGrid.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
		    this.c1ContextMenuGrid.Name = "c1ContextMenuGrid";
		    this.c1ContextMenuGrid.ShortcutText = "";
		    this.c1ContextMenuGrid.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2003Blue;
		    // 
		    // clCollapseAll
		    // 
		    this.clCollapseAll.Command = this.cCollapseAll;
		    this.clCollapseAll.Text = "Collapse all";
		    // 
		    // cCollapseAll
		    // 
		    this.cCollapseAll.Name = "cCollapseAll";
		    this.cCollapseAll.ShortcutText = "";
		    this.cCollapseAll.Text = "Collapse all";
		    this.cCollapseAll.Click += new C1.Win.C1Command.ClickEventHandler(this.cCollapseAll_Click);
		    // 
		    // clExpandAll
		    // 
		    this.clExpandAll.Command = this.cExpandAll;
		    this.clExpandAll.Text = "Expand all";
		    // 
		    // cExpandAll
		    // 
		    this.cExpandAll.Name = "cExpandAll";
		    this.cExpandAll.ShortcutText = "";
		    this.cExpandAll.Text = "Expand all";
		    this.cExpandAll.Click += new C1.Win.C1Command.ClickEventHandler(this.cExpandAll_Click);
		    // 
		    // c1CommandHolder1
		    // 
		    this.c1CommandHolder1.Commands.Add(this.c1ContextMenuGrid);
		    this.c1CommandHolder1.Commands.Add(this.cCollapseAll);
		    this.c1CommandHolder1.Commands.Add(this.cExpandAll);
		    this.c1CommandHolder1.Owner = this;
		    // 
		    // OutputTimeStatisticsForm
		    // 
		    this.Controls.Add(this.panelTimeStatistics);
		    this.Name = "OutputTimeStatisticsForm";
		    this.Size = new System.Drawing.Size(928, 472);
		    this.Load += new System.EventHandler(this.OutputTimeStatisticsForm_Load);
		    this.panelTimeStatistics.ResumeLayout(false);
		    this.splitContainer1.Panel1.ResumeLayout(false);
		    this.splitContainer1.Panel1.PerformLayout();
		    this.splitContainer1.Panel2.ResumeLayout(false);
		    this.splitContainer1.Panel2.PerformLayout();
		    this.splitContainer1.ResumeLayout(false);
		    ((System.ComponentModel.ISupportInitialize)(this.netFlexGridVehicleCycleTimes)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.netFlexGridCycleTimeStatistics)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
		    this.ResumeLayout(false);
		}
		#endregion
	/// <summary>
	/// Values match the item indexes of comboBoxStatisticsType.
	/// </summary>
	private enum StatisticsTypeEnum
	{
		CycleTimeStatistics = 0,
		AverageActivityTimeStatistics = 1
	}


		#region sorting
		private static Comparison<AreaInfo> hc;
		#endregion sorting

		#region private members

		/// <summary>
		/// Used to show times for statistics
		/// </summary>
		private class TimeInfo
		{
			public ActivityTypeEnum ActType = ActivityTypeEnum.Filling;
			public Guid ActTypeID = Guid.Empty;

			/// <summary>
			/// Starts at MaxValue so the first entry always becomes the minimum; with no entries it
			/// stays MaxValue.
			/// </summary>
			public double MinTime = Double.MaxValue;
			public double MaxTime = 0;
			private double TotalTime = 0;

			private int TotalEntries = 0;

			public TimeInfo(ActivityTypeEnum actType, Guid actTypeID)
			{
				ActType = actType;
				ActTypeID = actTypeID;
			}

			public void AddEntry(double time)
			{
				if (time > MaxTime) MaxTime = time;
				if (time < MinTime) MinTime = time;

				TotalTime += time;
				TotalEntries++;
			}

			public double AverageTime
			{ 
				get
				{
					// With no entries this is 0.0 / 0, which gives NaN.
					return TotalTime / TotalEntries;
				}
			}
		}

		/// <summary>
		/// Row data for the section tree. A null EI marks an activity row built on expansion;
		/// TimeInfoList is set by LoadData for section rows.
		/// </summary>
		private class RowInfoTime
		{
			public EntryInfo EI;
			public List<TimeInfo> TimeInfoList;

			public RowInfoTime(EntryInfo ei)
			{
				EI = ei;
			}
		}

		#endregion private members
	}
}
