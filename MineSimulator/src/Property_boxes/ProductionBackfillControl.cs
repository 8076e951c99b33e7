/*
 * Edits the backfill production settings of one or more mine locations in one property tab: a
 * total amount in tonnes and a grid of production activity cycles. The constructor converts the
 * locations and calls LoadData, which makes sure each location has a backfill module, shows the
 * first location's values and colours a control when a later location differs. Each grid data row
 * keeps a RowInfo in UserData that wraps an ActivityCycleInformation. Two dirty lists follow the
 * data rows at index row minus Rows.Fixed. ControlValueChanged tags edited controls, and SaveData
 * copies only those tagged values back to every location.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using NETFlexGrid;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Cloner = SyvoLia.Baseclasses.Cloner;

namespace MineSimulator.Property_boxes
{
	/// <summary>
	/// Summary description for BackfillControl.
	/// </summary>
	public class ProductionBackfillControl : PropertyTab
	{
		/// <summary>
		/// Background colour that marks a control whose value differs between the selected
		/// locations.
		/// </summary>
		Color ColorDifferent = DataStorage.ColorDifferent;
		/// <summary>
		/// Locations edited together; the first one supplies the values that are shown.
		/// </summary>
		private List<MasterLocationData>  LocationList;

 
 

		/// <summary>
		/// Maps the GUID of each production activity cycle to its name; it is used as the grid
		/// column's DataMap.
		/// </summary>
		SortedList ActivityCyclesMap = new SortedList();
		/// <summary>
		/// One activity dirty-flag array per grid data row, kept in grid order at index row minus
		/// Rows.Fixed; each array has one entry per activity of that row's cycle.
		/// </summary>
		List<bool[]> ActivityDirtyFlagsList = new List<bool[]>();
		/// <summary>
		/// Parallel to ActivityDirtyFlagsList: one entry per grid data row, true once that row's
		/// cycle was added or replaced in this tab.
		/// </summary>
		List<bool>  CycleInformationDirtyList = new List<bool>();

		//Holds the current selected activity cycle
		ActivityCycleInformation CurrentCycleInformation;
		/// <summary>
		/// Grid row whose cycle is shown in the properties group; -1 means none, so the next
		/// RowColChange always loads a row.
		/// </summary>
		int												CurrentSelectedCycle = -1;
		/// <summary>
		/// While false, netFlexGridActivityCycles_RowColChange does nothing; LoadData turns it off
		/// while it fills the grid.
		/// </summary>
		bool											EnableRowUpdate = true;
		/// <summary>
		/// Set by ControlValueChanged; a pending amount edit must be written into
		/// CurrentCycleInformation before another row is shown or data is saved.
		/// </summary>
		bool											CurrentCycleDirty;
		// The grid's columns and the image list's images, in the order the designer sets them.
		private static class ColIndex { public const int cACTCYCLES_ACTCYCLE = 0, cACTCYCLES_REMOVE = 1, cACTCYCLES_SHOW = 2; }
		/// <summary>
		/// Order matches the imageList1 keys set in InitializeComponent: index 0 is the delete icon
		/// and index 1 is the properties icon.
		/// </summary>
		private enum ImageListIndex { Remove, Edit }
		#region -- Designer Local Variables --
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private C1.Win.C1Input.C1NumericEdit textBoxAmount;
		private System.Windows.Forms.Label labelTotalAmount;
		private NETFlexGrid.NETFlexGrid netFlexGridActivityCycles;
		private System.Windows.Forms.Label labelActivityCycles;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.GroupBox groupBoxCycleProperties;
		private System.Windows.Forms.Label labelInfo;
		#endregion -- Designer Local Variables --
		#region -- Constructors --
        /// <summary>
        /// The order matters: Init must build ActivityCyclesMap before LoadData adds rows that show
        /// cycle names through it.
        /// </summary>
        public ProductionBackfillControl(List<LocationData> locList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.Backfill, modelData)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Init();

		    // Each element must be a MasterLocationData, because LocConverter casts it.
		    LocationList = locList.ConvertAll(LocConverter);
            LoadData(LocationList, false);
		}
		#endregion -- Constructors --


		private void Init()
		{
			Caption															= MineSim.BackfillProperties_Caption;
			BackColor														= DataStorage.Instance.BackgroundColor;
			panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
			Visible															= false;
		
			// Cells in the cycle column store GUIDs. The DataMap set below shows them as cycle
			// names and limits the choices to production cycles.
			netFlexGridActivityCycles.Cols[ColIndex.cACTCYCLES_ACTCYCLE].DataType = typeof(Guid);  

			for(int i=0; i<ModelDataHolder.DefinedActivityCycles.Count; i++)
			{
				// Only cycles of the Production list type are offered, so other defined cycles
				// cannot be picked in this tab.
				if(ModelDataHolder.DefinedActivityCycles[i].ActivityListType == ActivityCycle.ActivityListTypeEnum.Production)
				{
					ActivityCyclesMap.Add(ModelDataHolder.DefinedActivityCycles[i].GUID, 
						ModelDataHolder.DefinedActivityCycles[i].Name);
				}
			}

			netFlexGridActivityCycles.Cols[ColIndex.cACTCYCLES_ACTCYCLE].DataMap = ActivityCyclesMap;

			// When no production cycle exists, the grid has nothing to choose from, and the info
			// label tells the user why.
			if(ActivityCyclesMap.Count == 0)
			{
				labelInfo.Text				+= "\nNo activity cycles for production are defined!";
			}
		}

		//Saves all information
		public override bool SaveData(out string error)
		{
			error																= "";

			// A pending amount edit is moved into the selected cycle first; if that fails, the
			// grid selection returns to that cycle and nothing else is saved.
			if(CurrentCycleDirty)
				if(!SaveCurrentCycleInformation())
				{
					netFlexGridActivityCycles.Row								= CurrentSelectedCycle;
					error														= "Could not save the current selected activity cycle!\n";
					return false;
				}

			// The target list is a Clone of the first location at index 0, followed by every entry
			// of LocationList.
			List<MasterLocationData> locations=new List<MasterLocationData>();
			locations.AddRange(LocationList.GetRange(0,LocationList.Count));
			locations.Insert(0,(MasterLocationData) LocationList[0].Clone());

			MasterLocationData loc=null;
			ProductionBackfill pbf=null;
 
			try
			{
				for (int il=0;il<locations.Count;il++)
				{
 
					loc=locations[il] ;

					// Finds the backfill module by its ProductionType. LoadData adds one to each
					// loaded location, so the search finds a module for those entries.
					int i=0;
					while (i<loc.ProductionModules.Count
						&&loc.ProductionModules[i].ProductionType!=ProductionTypeEnum.Backfill
						) 
						i++;
					if (i<loc.ProductionModules.Count)
					{
						pbf=(ProductionBackfill) loc.ProductionModules[i];
					}
 
					// Only controls the user changed carry a non-null Tag, set by
					// ControlValueChanged. Fields left untouched keep each location's own value,
					// even when the locations differ.
					if (netFlexGridActivityCycles.Tag!=null)
					{
						SaveActivityCycles(pbf);
					}
					if (textBoxAmount.Tag!=null)
					{
						// The box shows tonnes and the module stores kilos, so the value is
						// converted on the way back.
						pbf.TotalAmountInKilos		= ModelData.Settings.Convert2KilosFromTonnes(Convert.ToDouble(textBoxAmount.Value));
					}

				}//for
			}
			catch(Exception ex)
			{
				// Any exception becomes the error text and the method returns false; modules
				// updated before the failure keep their new values.
				error															= ex.Message;
				return false;
			}
			return true;
		}

		public override void Paste(object dataObject)
		{
		}


		//Loads all the data of this location
		private void LoadData(List<MasterLocationData> locList, bool paste)
		{	
			//Note only reads the first one to find out about the dependancies		
			MasterLocationData loc = null;
		    // Stays null on the first pass, so the first location's values are shown; from then on
		    // it is that location's backfill module, and later locations are compared with it.
		    ProductionBackfill firstLoc=null;
            MasterLocationData another = null;
			
			int k;
			
			//in order not to scan the controls with the useless nontag values
			EnableRowUpdate = false;
            for (int il = 0; il < locList.Count; il++)
		    {

                loc = locList[il];
			
			    k=0;
                while (k < loc.ProductionModules.Count && loc.ProductionModules[k].ProductionType != ProductionTypeEnum.Backfill) k++;
			    ProductionBackfill pbf = null;
			    // A location without a backfill module gets a new one here, so later code can
			    // assume the module exists.
			    if (k >= loc.ProductionModules.Count)
			    {
				    pbf = new ProductionBackfill();
				    loc.ProductionModules.Add(pbf);
			    }
			    else
			    {
				    pbf = (ProductionBackfill)loc.ProductionModules[k];
                }

			    // A later location with a different amount only colours the box; the box keeps
			    // showing the first location's value.
			    if ((firstLoc!=null) && firstLoc.TotalAmountInKilos != pbf.TotalAmountInKilos)
                {
				    textBoxAmount.BackColor	= ColorDifferent;
			    }
                else if (firstLoc==null)
			        textBoxAmount.Value		= Math.Round(ModelData.Settings.Convert2TonneFromKilos(pbf.TotalAmountInKilos), 1);

			    // Cycles are compared with != only against the first location. The grid lists only
			    // the first location's cycles.
			    if ((firstLoc!=null) && firstLoc.Cycles != pbf.Cycles)
                {
				    netFlexGridActivityCycles.BackColor = ColorDifferent;
			    }
                else if (firstLoc==null)
				    FillActivityCycles(pbf);

			    if (il == 0)
			    {
				    another = loc;
				    k = 0;
				    while (k < another.ProductionModules.Count && another.ProductionModules[k].ProductionType != ProductionTypeEnum.Backfill) 
					    k++;
				    if (k < another.ProductionModules.Count)
				    {
					    firstLoc = (ProductionBackfill)another.ProductionModules[k];
				    }
			    }
            }//for
			
			// Setting textBoxAmount.Value above raised ValueChanged while events were enabled,
			// which tagged the box and set dirty. Both are cleared here, so only later user edits
			// count as changes.
			dirty							= false;
			EnableRowUpdate					= true;

			//Removes unneccessary tags
			ResetTAG(this.Controls);

			// Setting Row to the first data row, with row updates enabled again and
			// CurrentSelectedCycle no longer matching, lets netFlexGridActivityCycles_RowColChange
			// load that row's cycle into the properties group.
			netFlexGridActivityCycles.Row	= 1; //Cheat to get latest available cycle information
		}

		//Removes the tags from the controls
		private void ResetTAG(Control.ControlCollection ctr)
		{
			// Recurses into containers. Only controls without child controls get their Tag
			// cleared, and that Tag is the change marker SaveData checks.
			foreach(Control ctrc in ctr)
			{
				if(ctrc.Controls.Count>0)
				{
					ResetTAG(ctrc.Controls);
				}
				else
				{
					ctrc.Tag				= null;
				}
			}
		}
	    private static MasterLocationData LocConverter(LocationData loc)
	    {
            return (MasterLocationData)loc;
	    }
       
		
		//Activity cycle information
		private void FillActivityCycles(IProduction vcr)
		{
			// Every cycle gets one grid row, one activity flag array sized to its activity count
			// and one false info flag, so both dirty lists stay aligned with the data rows.
			for(int i=0; i<vcr.Cycles.Count; i++)
			{
				//NOTE! We do not want to save or wipe out the selected cycles in the other sources - only 
				//when they are applied in the model
				vcr.Cycles[i].Dirty			= false;
				PrintOneActivityCycle(vcr.Cycles[i].Cycle, vcr.Cycles[i]);
				ActivityDirtyFlagsList.Add(new bool[vcr.Cycles[i].Cycle.Count]);
				CycleInformationDirtyList.Add(false);
			}

			netFlexGridActivityCycles.OnRowColChanged(0);
		}
		private void PrintOneActivityCycle(ActivityCycle al, ActivityCycleInformation aci)
		{
			EnableEvents				= false;			
			// Inserts before the last row, so the last row stays as the empty entry row. Example:
			// with the header at row 0 and the blank row at row 1, the first cycle goes to row 1
			// and the blank row moves to row 2.
			Row r						= netFlexGridActivityCycles.Rows.Insert(netFlexGridActivityCycles.Rows.Count-1);
			// Events are off while the row is filled, so netFlexGridActivityCycles_CellChanged
			// does not treat the row as a new user entry.
			r[ColIndex.cACTCYCLES_ACTCYCLE]	= al.GUID;
			RowInfo ri					= new RowInfo(aci);
			r.UserData					= ri;
			EnableEvents				= true;
		}

		private void SaveActivityCycles(IProduction vcr)
		{
			// Row 0 is the header and the last row is the empty entry row. With 5 rows, rows 1 to
			// 3 are copied.
			int rows					= netFlexGridActivityCycles.Rows.Count-2;//NOTE Skipping the first and last rows...
			// The module's cycle list is replaced by the grid's rows. Each location gets its own
			// Cloner.Clone result with a new instance ID.
			vcr.Cycles.Clear();

			RowInfo ri						= null;
			ActivityCycleInformation aci	= null;
			for(int i=0; i<rows; i++)
			{
				ri							= (RowInfo)netFlexGridActivityCycles.Rows[i+1].UserData;
				aci							= (ActivityCycleInformation)ri.TheObject;
				vcr.Cycles.Add((ActivityCycleInformation)Cloner.Clone(aci));
				vcr.Cycles[vcr.Cycles.Count-1].Cycle.GenerateNewUniqueInstanceID();
			}
		}

		//We need to save the current cycle that is shown whenever we try to change the selection 
		//to another cycle, because the CellChanged event is before the  RowChanged event and will 
		//thereby re-write over the old cycle that is now selected again, thus we'll lose this
		//information.
		private bool SaveCurrentCycleInformation()
		{
			if(textBoxAmount.Tag!=null)
			{
		        // The value is rounded to two decimals and then cast to int, so
		        // TotalProductionKilos holds a whole number.
		        CurrentCycleInformation.TotalProductionKilos	=(int)Math.Round(ModelData.Settings.Convert2KilosFromTonnes(Convert.ToDouble(textBoxAmount.Value)),2);
			}
			CurrentCycleDirty												= false;
			return true;
		}
		private void PrintCycleInformation(ActivityCycleInformation aci)
		{
			// A null cycle means the empty entry row is selected, so the properties group is
			// disabled.
			if(aci==null)//no data available
			{
				groupBoxCycleProperties.Enabled								= false;
				return;
			}
			EnableEvents													= false;
			groupBoxCycleProperties.Enabled								= true;
			groupBoxCycleProperties.Text									= String.Format("{0} properties", aci.Cycle.Name);

	        textBoxAmount.Value										= ModelData.Settings.Convert2TonneFromKilos(aci.TotalProductionKilos);
			// Events are off, so no Tag was set; clearing it drops any tag left from another
			// cycle, and the shown value is not treated as a user change.
			textBoxAmount.Tag											= null;

			// The amount can only be edited when the cycle contains a Backfill activity.
			if(aci.Cycle.FindActivity(ActivityTypeEnum.Backfill)==null)
			{
				textBoxAmount.Enabled									= false;
			}
			else
			{
				textBoxAmount.Enabled									= true;
			}
			EnableEvents												= true;
		}

		private void ControlValueChanged(object sender, EventArgs e)
		{
			// Programmatic updates run with EnableEvents false and are ignored. Only user changes
			// mark the control's Tag, set dirty and set CurrentCycleDirty.
			if(EnableEvents)
			{
				CurrentCycleDirty										= true;
				((Control)sender).Tag									= 1;
				dirty													= true;
			}
		}

		#region -- Grid Controlling --
		private void netFlexGridActivityCycles_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			// Only data rows in the Show column are owner-drawn here. The Edit and Remove buttons
			// for a row are created once, the first time that cell is painted.
			if(e.Row >0 && e.Col > ColIndex.cACTCYCLES_REMOVE)
			{
				e.DrawCell();

				RowInfo ri																= (RowInfo)netFlexGridActivityCycles.Rows[e.Row].UserData;
				if(ri!=null && ri.EditButton == null)
				{
					Rectangle rect														= netFlexGridActivityCycles.GetCellRect(e.Row, ColIndex.cACTCYCLES_SHOW, false);
					ri.EditButton														= new Button();
					ri.EditButton.Size													= new Size(rect.Width, rect.Height);
					ri.EditButton.Location												= new Point(rect.Left, rect.Top);
					// The button's Tag holds the cell position; the click handlers read the row
					// from its Y value.
					ri.EditButton.Tag													= new Point(e.Col, e.Row);
					ri.EditButton.Click													+= new EventHandler(EditButton_Click);
					ri.EditButton.Image													= imageList1.Images[(int)ImageListIndex.Edit];
					netFlexGridActivityCycles.Controls.Add(ri.EditButton);

					rect																= netFlexGridActivityCycles.GetCellRect(e.Row, ColIndex.cACTCYCLES_REMOVE, false);
					ri.RemoveButton														= new Button();
					ri.RemoveButton.Size												= new Size(rect.Width, rect.Height);
					ri.RemoveButton.Location											= new Point(rect.Left, rect.Top);
					ri.RemoveButton.Tag													= new Point(e.Col, e.Row);
					ri.RemoveButton.Click												+= new EventHandler(RemoveButton_Click);
					ri.RemoveButton.Image												= imageList1.Images[(int)ImageListIndex.Remove];
					netFlexGridActivityCycles.Controls.Add(ri.RemoveButton);
				}

				e.Handled																= true;
			}
		}
		#region -- Remove, Edit, Insert Button Events --
		private void RemoveButton_Click(object sender, EventArgs e)
		{
			Point pt														= (Point)((Button)sender).Tag;
			RowInfo ri														= (RowInfo)netFlexGridActivityCycles.Rows[pt.Y].UserData;
			ActivityCycleInformation aci									= (ActivityCycleInformation)ri.TheObject;

			if(MessageBox.Show(String.Format("Do you want to remove the activity cycle {0}?", aci.Cycle.Name), "Remove activity cycle",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question)==DialogResult.Yes)
			{
				// If the removed cycle is open in the activity cycle view, the view is cleared
				// first.
				if(CurrentShownActivityCycle==aci.Cycle)
				{
					CurrentShownActivityCycle								= null;
					PropertyForm.ShowActivityCycle(CurrentShownActivityCycle);
				}

				//NOTE! Remaming buttons too!
				int rowRemovedHeight										= netFlexGridActivityCycles.Rows[pt.Y].HeightDisplay;
				RowInfo rinfo												= null;
				for(int i=pt.Y+1; i<netFlexGridActivityCycles.Rows.Count; i++)
				{
					rinfo													= (RowInfo)netFlexGridActivityCycles.Rows[i].UserData;
					if(rinfo!=null)
					{
						rinfo.EditButton.Top								-= rowRemovedHeight;
						rinfo.RemoveButton.Top								-= rowRemovedHeight;
					}
				}
				netFlexGridActivityCycles.Rows.Remove(pt.Y);
				netFlexGridActivityCycles.Controls.Remove(ri.RemoveButton);
				netFlexGridActivityCycles.Controls.Remove(ri.EditButton);
				// The dirty lists are indexed from the first data row. With one fixed row,
				// removing grid row 3 removes list entry 2.
				ActivityDirtyFlagsList.RemoveAt(pt.Y - netFlexGridActivityCycles.Rows.Fixed);
				CycleInformationDirtyList.RemoveAt(pt.Y - netFlexGridActivityCycles.Rows.Fixed);

				netFlexGridActivityCycles.OnRowColChanged(0);
				//Resetting tags
				for(int i=1; i<netFlexGridActivityCycles.Rows.Count; i++)
				{
					ri														= (RowInfo)netFlexGridActivityCycles.Rows[i].UserData;
					if(ri!=null)
					{
						ri.EditButton.Tag									= new Point(ColIndex.cACTCYCLES_ACTCYCLE, i);
						ri.RemoveButton.Tag									= new Point(ColIndex.cACTCYCLES_ACTCYCLE, i);
					}
				}
				// Passing the grid as sender tags it, so SaveData rewrites the cycle lists of all
				// locations.
				ControlValueChanged(netFlexGridActivityCycles, null);
			}
		}

		private void EditButton_Click(object sender, EventArgs e)
		{
			Point pt																	= (Point)((Button)sender).Tag;
			RowInfo ri																	= (RowInfo)netFlexGridActivityCycles.Rows[pt.Y].UserData;
			ActivityCycleInformation aci												= (ActivityCycleInformation)ri.TheObject;

			// The activity cycle view gets this row's activity dirty flags before the cycle is
			// shown.
			ActivityDirtyFlags															= ActivityDirtyFlagsList[pt.Y - netFlexGridActivityCycles.Rows.Fixed];

			// Clicking Edit again on the cycle already shown hides it; otherwise this row's cycle
			// replaces the one shown.
			if(CurrentShownActivityCycle==aci.Cycle)
			{
				CurrentShownActivityCycle												= null;
			}
			else
			{
				CurrentShownActivityCycle												= aci.Cycle;
			}
			PropertyForm.ShowActivityCycle(CurrentShownActivityCycle);

			if(!PropertyForm.ActivityCycleVisible)
			{
				PropertyForm.ActivityCycleVisible = true;
			}
		}
		#endregion -- Remove, Edit, Insert Button Events --

		private void netFlexGridActivityCycles_CellChanged(object sender, RowColEventArgs e)
		{
			if(EnableEvents && e.Row>0)
			{
				// The steps below change grid cells and rows, so events stay off to keep this
				// handler from running again for its own changes.
				EnableEvents															= false; //NOTE! UN-Enabling all events here!

				RowInfo ri																= (RowInfo)netFlexGridActivityCycles.Rows[e.Row].UserData;

				if(e.Col == ColIndex.cACTCYCLES_ACTCYCLE)
				{
					Guid thisId;
					ActivityCycle act															= null;
					// A row without RowInfo is the empty entry row, so picking a cycle there adds
					// a new cycle.
					if(ri==null) //New row
					{
						thisId																	= (Guid)netFlexGridActivityCycles[e.Row, e.Col];
						act																		= ModelDataHolder.DefinedActivityCycles.FindCycle(thisId);//NOTE! To my understanding findCycle doesn't return the cycle but returns a refernece to the cycle...the clone will ensure that that means
						act																		= act.Clone(Guid.Empty);
						ActivityCycleInformation aci											= new ActivityCycleInformation(act);
						ri																		= new RowInfo(aci);
						netFlexGridActivityCycles.Rows[e.Row].UserData							= ri;
						
						// A new empty entry row is appended, and matching entries are added to
						// both dirty lists; the new cycle's info flag starts as true.
						netFlexGridActivityCycles.Rows.Add();

						netFlexGridActivityCycles.OnRowColChanged(0);
						ActivityDirtyFlagsList.Add(new bool[act.Count]);
						CycleInformationDirtyList.Add(true);
						// Resetting the selection forces the RowColChange call below to load the
						// new row, even when it is already the current row.
						CurrentSelectedCycle													= -1;

						netFlexGridActivityCycles_RowColChange(sender, e);
					}
					else
					{
						thisId																	= (Guid)netFlexGridActivityCycles[e.Row, e.Col];
						act																		= ModelDataHolder.DefinedActivityCycles.FindCycle(thisId);
						act																		= act.Clone(Guid.Empty);
						ActivityCycleInformation aci											= (ActivityCycleInformation)ri.TheObject;

						// The chosen cycle may have a different number of activities, so this
						// row's flag array is replaced with one of the new size.
						ActivityDirtyFlagsList[e.Row-netFlexGridActivityCycles.Rows.Fixed]		= new bool[act.Count];
						CycleInformationDirtyList[e.Row-netFlexGridActivityCycles.Rows.Fixed]	= true;
						aci.Cycle																= act;

						PropertyForm.ShowActivityCycle(act);
					}

					if(act!=null)
					{
						int nr																	= act.Count;
						for(int i=0; i<nr; i++)
						{
							// Loading-transport and tip activities are timed by distance, and load
							// and unload activities by time.
							if(act[i].Type == ActivityTypeEnum.LoadingTransport ||
								act[i].Type==ActivityTypeEnum.Tip)
							{
								act[i].ActivityTimeBasis										= Activity.ActivityTimeTypeEnum.Distance;
							}
							if(act[i].Type == ActivityTypeEnum.Load ||
								act[i].Type == ActivityTypeEnum.Unload)
							{
								act[i].ActivityTimeBasis										= Activity.ActivityTimeTypeEnum.Time;
							}
						}
					}
				}
				EnableEvents															= true;
				// Called after events are back on, so the grid gets tagged and the change reaches
				// SaveData.
				ControlValueChanged(sender, e);
			}
		}

		private void netFlexGridActivityCycles_RowColChange(object sender, EventArgs e)
		{
			// Runs only for a data row that differs from the one already shown, and only outside
			// LoadData.
			if(EnableRowUpdate && netFlexGridActivityCycles.Row > 0 &&
				netFlexGridActivityCycles.Row != CurrentSelectedCycle)
			{
				// The pending amount edit is saved before the switch; after a failure the grid
				// returns to the old row and the new one is not shown.
				if(CurrentCycleDirty)
				{
					if(!SaveCurrentCycleInformation())
					{
						netFlexGridActivityCycles.Row										= CurrentSelectedCycle;
						return;
					}
				}

				RowInfo ri																	= (RowInfo)netFlexGridActivityCycles.Rows[netFlexGridActivityCycles.Row].UserData;
				if(ri!=null)
				{
					ActivityCycleInformation aci											= (ActivityCycleInformation)ri.TheObject;
					CurrentCycleInformation													= aci;
					PrintCycleInformation(aci);
				}
				else
				{
					CurrentCycleInformation													= null;
					PrintCycleInformation(null);
				}
				// Recorded last, so CurrentSelectedCycle always names the row whose cycle is
				// shown.
				CurrentSelectedCycle														= netFlexGridActivityCycles.Row;
			}
		}
		#endregion -- Grid Controlling --
		#region -- Designer Generated --
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container holds imageList1, so disposing it releases the images used
			// on the Edit and Remove buttons.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region -- Component Designer generated code --
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductionBackfillControl));
            this.textBoxAmount = new C1.Win.C1Input.C1NumericEdit();
            this.labelTotalAmount = new System.Windows.Forms.Label();
            this.netFlexGridActivityCycles = new NETFlexGrid.NETFlexGrid();
            this.labelActivityCycles = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.groupBoxCycleProperties = new System.Windows.Forms.GroupBox();
            this.labelInfo = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityCycles)).BeginInit();
            this.groupBoxCycleProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.labelInfo);
            this.panelMain.Controls.Add(this.groupBoxCycleProperties);
            this.panelMain.Controls.Add(this.labelActivityCycles);
            this.panelMain.Controls.Add(this.netFlexGridActivityCycles);
            // 
            // textBoxAmount
            // 
            this.textBoxAmount.DataType = typeof(int);
            this.textBoxAmount.Location = new System.Drawing.Point(139, 19);
            this.textBoxAmount.Name = "textBoxAmount";
            this.textBoxAmount.Size = new System.Drawing.Size(56, 20);
            this.textBoxAmount.TabIndex = 62;
            this.textBoxAmount.Tag = null;
            this.textBoxAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxAmount.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxAmount.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelTotalAmount
            // 
            this.labelTotalAmount.Location = new System.Drawing.Point(15, 22);
            this.labelTotalAmount.Name = "labelTotalAmount";
            this.labelTotalAmount.Size = new System.Drawing.Size(137, 15);
            this.labelTotalAmount.TabIndex = 61;
            this.labelTotalAmount.Text = "Total amount (ton):";
            // 
            // netFlexGridActivityCycles
            // 
            this.netFlexGridActivityCycles.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivityCycles.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridActivityCycles.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridActivityCycles.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivityCycles.AutoAdjustSize = false;
            this.netFlexGridActivityCycles.ColumnInfo = "3,0,0,0,0,85,Columns:0{Width:140;Name:\"ActivityCycle\";Caption:\"Activity cycle\";}\t1" +
                "{Width:24;Name:\"Remove\";Style:\"TextAlign:RightCenter;\";}\t2{Width:24;Name:\"Show\";" +
                "}\t";
            this.netFlexGridActivityCycles.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.netFlexGridActivityCycles.Location = new System.Drawing.Point(28, 32);
            this.netFlexGridActivityCycles.Name = "netFlexGridActivityCycles";
            this.netFlexGridActivityCycles.Rows.Count = 2;
            this.netFlexGridActivityCycles.Rows.DefaultSize = 17;
            this.netFlexGridActivityCycles.Size = new System.Drawing.Size(230, 84);
            this.netFlexGridActivityCycles.StyleInfo = resources.GetString("netFlexGridActivityCycles.StyleInfo");
            this.netFlexGridActivityCycles.TabIndex = 67;
            this.netFlexGridActivityCycles.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridActivityCycles_OwnerDrawCell);
            this.netFlexGridActivityCycles.RowColChange += new System.EventHandler(this.netFlexGridActivityCycles_RowColChange);
            this.netFlexGridActivityCycles.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridActivityCycles_CellChanged);
            // 
            // labelActivityCycles
            // 
            this.labelActivityCycles.Location = new System.Drawing.Point(28, 13);
            this.labelActivityCycles.Name = "labelActivityCycles";
            this.labelActivityCycles.Size = new System.Drawing.Size(115, 16);
            this.labelActivityCycles.TabIndex = 68;
            this.labelActivityCycles.Text = "Activity cycles:";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // groupBoxCycleProperties
            // 
            this.groupBoxCycleProperties.Controls.Add(this.textBoxAmount);
            this.groupBoxCycleProperties.Controls.Add(this.labelTotalAmount);
            this.groupBoxCycleProperties.Enabled = false;
            this.groupBoxCycleProperties.Location = new System.Drawing.Point(13, 122);
            this.groupBoxCycleProperties.Name = "groupBoxCycleProperties";
            this.groupBoxCycleProperties.Size = new System.Drawing.Size(426, 153);
            this.groupBoxCycleProperties.TabIndex = 69;
            this.groupBoxCycleProperties.TabStop = false;
            this.groupBoxCycleProperties.Text = "groupBox1";
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(264, 32);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(175, 43);
            this.labelInfo.TabIndex = 70;
            this.labelInfo.Text = "Select an activity cycle to view its properties below";
            // 
            // ProductionBackfillControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ProductionBackfillControl";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityCycles)).EndInit();
            this.groupBoxCycleProperties.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		#endregion -- Designer Generated --
	}
}
