/*
 * Edits one advanced bolting vehicle in a user control. The constructor builds the controls, sets
 * tooltips and captions, and then copies the vehicle's fields into five text boxes, a type label
 * and five grids. Edited values go back to the vehicle in two ways. The grid handlers check each
 * edited cell and restore the stored value when it is negative or cannot be parsed; the bolt,
 * penetration-rate, cement and mobilisation handlers also write accepted values straight into the
 * vehicle. SaveData copies every control back onto the vehicle when the owner asks for it. The
 * EnableEvents flag is shared by LoadData and the two CellChanged handlers.
 */
namespace SimDataStorage.PropertyBoxes
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;

	/// <summary>
	/// Property panel for an advanced bolting vehicle. Grid values are shown in minutes or m/min
	/// but kept on the vehicle in seconds or m/s, so every load and save path converts by 60.
	/// </summary>
	public class PropertyAllAdvancedBolter : System.Windows.Forms.UserControl
	{

		/// <summary>
		/// Set once Init has attached the tooltips, so any later Init call only refreshes the speed
		/// label and the mobilisation captions.
		/// </summary>
		bool initialized;
		/// <summary>
		/// Called by ControlValueChanged after every accepted edit without a null check, so it must
		/// be supplied.
		/// </summary>
		DirtyDelegate			DirtyCallback;
		/// <summary>
		/// The vehicle being edited. The fill methods read from it, and SaveData and the edit
		/// handlers write into its fields and into the objects stored in its collections.
		/// </summary>
		AdvancedGraphicBoltVehicle	ThisVehicle;
		private System.Windows.Forms.Label labelTimeVariation;
		private C1.Win.C1Input.C1NumericEdit textBoxTimeVariation;
		private System.Windows.Forms.Label labelBoltsInCarousel;
		private C1.Win.C1Input.C1NumericEdit textBoxBoltsInCarousel;
		/// <summary>
		/// Invoked with a null sender and the new make text whenever the make box changes to a
		/// non-empty value.
		/// </summary>
		GraphicVehicle.NameChangeDelegate	NameChangeCallback;

		/// <summary>
		/// This order must match CementData indices 0..2. Entries 0 and 2 are converted between
		/// minutes and seconds; entry 1 is copied unchanged.
		/// </summary>
		string[]			CementDataNames = 
			new string[] {"Mix time (min/batch)",
							  "Capacity/batch (kilo)",
							  "Clean time (min)"
						  };

		/// <summary>
		/// These names are indexed by grid row position, not by time type. FillTimeDataTable maps
		/// each row to its storage slot.
		/// </summary>
		string[]			TimeDataNames =
			new string[] {"Positioning to hole (s/hole)",
							  "Hole drilling",
							  "Retract rock drill (s)",
							  "Bit change (s)",
							  "Refill bolt carousel (s)"
						  };

		/// <summary>
		/// Name a goes in grid row a+1 and labels TimeData[a] of every bolt. The grid has 14 rows:
		/// one header row plus these 13 names.
		/// </summary>
		string[]			BoltTimeDataNames =
			new string[] {"Flush injection tube(s)",
							  "Index to injection point (s)",
							  "Extend nozzle to hole (s)",
							  "Load shooting dev (s)",
							  "Shoot cartridge (s)",
							  "Inj. cement (s/m)",
							  "Extract nozzle from hole (s)",
							  "Index turret to index pos (s)",
							  "Insertion of bolt and rotate/bend (s/m)",
							  "Insertion of bolt and hammer (s/m)",
							  "Wait for resin / pump swellex (s)",
							  "Extract bolt installation tool (s)",
							  "Bolt from carrier into turret (s)"
						  };

		/// <summary>
		/// Cleared while code writes grid cells itself. Only the CellChanged handlers test it,
		/// because CellChanged also fires for cells set in code.
		/// </summary>
		bool				EnableEvents = true;
		private NETFlexGrid.NETFlexGrid netFlexGridCementData;
		private System.Windows.Forms.Label labelCementData;
		private NETFlexGrid.NETFlexGrid netFlexGridBoltTimeData;
		private System.Windows.Forms.Label labelBoltTimeData;
		private NETFlexGrid.NETFlexGrid netFlexGridMachineTimeData;
		private System.Windows.Forms.Label labelTimeData;
		private System.Windows.Forms.Label labelPenetrationRate;
		private NETFlexGrid.NETFlexGrid netFlexGridPenetrationRate;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelSpeed;
		private System.Windows.Forms.Label labelType;
		private System.Windows.Forms.Label labelMake;
		private System.Windows.Forms.Label labelWorkSpan;
		private C1.Win.C1Input.C1NumericEdit textBoxWorkSpan;
		private NETFlexGrid.NETFlexGrid netFlexGridMobilization;
		private System.Windows.Forms.Label labelMobilization;
		private System.Windows.Forms.Panel panelTextbox;
		private System.Windows.Forms.TextBox textBoxMake;
		private System.Windows.Forms.Label labelVehicleType;
		private C1.Win.C1Input.C1NumericEdit textBoxSpeed;
		private System.ComponentModel.Container components;


		// -----------------------------------------------------------------
		public PropertyAllAdvancedBolter(AdvancedGraphicBoltVehicle veh, ToolTip toolTip, DirtyDelegate dirtyCallback, GraphicVehicle.NameChangeDelegate nameChangeCallback) 

		{
			InitializeComponent();
			// Both callbacks are stored before LoadData runs, because setting the text boxes there
			// can raise their change events, and those events call both callbacks.
			DirtyCallback = dirtyCallback;
			NameChangeCallback = nameChangeCallback; 
			ThisVehicle = veh;
			// InitializeComponent has to run first, since Init and LoadData both use the controls
			// it creates.
			Init(toolTip);
			LoadData(veh);
		}
		// -----------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			// Only the explicit dispose path releases the designer container; a finalizer call
			// goes straight to the base class.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
#region class methods
		// -----------------------------------------------------------------
		private void Init(ToolTip toolTip)
		{
			if(!initialized)
			{
				toolTip.SetToolTip(textBoxMake,DataStorageResource.textBoxMake_Tooltip_Text);
				toolTip.SetToolTip(textBoxSpeed,DataStorageResource.textBoxSpeed_Tooltip_Text);
				toolTip.SetToolTip(textBoxWorkSpan,DataStorageResource.textBoxWorkSpan_Tooltip_Text);
				toolTip.SetToolTip(textBoxTimeVariation,DataStorageResource.textBoxTimeVariation_Tooltip_Text);
				toolTip.SetToolTip(netFlexGridMobilization,DataStorageResource.netFlexGridMobilization_Tooltip_Text);
				toolTip.SetToolTip(netFlexGridBoltTimeData,DataStorageResource.netFlexGridBoltTimeData_Tooltip_Text);
				toolTip.SetToolTip(netFlexGridCementData,DataStorageResource.netFlexGridCementData_Tooltip_Text);
				toolTip.SetToolTip(netFlexGridMachineTimeData,DataStorageResource.netFlexGridMachineTimeData_Tooltip_Text);
				toolTip.SetToolTip(netFlexGridPenetrationRate,DataStorageResource.netFlexGridPenetrationRate_Tooltip_Text);
				initialized = true;
			}
			// Tooltips are set only once, but the speed label is rebuilt on every call so that it
			// follows the current speed unit setting.
			labelSpeed.Text						= string.Format(DataStorageResource.Label_Speed_Text, DataStorage.Instance.Settings.SpeedUnitString);
			// Only rows 1 and 2 get captions, matching the two mobilisation slots that LoadData
			// fills.
			netFlexGridMobilization.Rows[1].Caption = DataStorageResource.Label_Prepare_Text;
			netFlexGridMobilization.Rows[2].Caption = DataStorageResource.Label_Demobilize_Text;
		}
		// -----------------------------------------------------------------
		public bool SaveData(out string error)
		{
			// Messages are appended to error, and an empty string at the end means the save
			// succeeded.
			error = "";

			// A rejected make leaves the old name in place, but the remaining fields are still
			// written before false is returned.
			if(!SimCore.CHelper.Instance.CheckString(textBoxMake.Text))
				error += "Make/model of bolter vehicle isn't valid!";
			else
				ThisVehicle.Name					= textBoxMake.Text;
			// The text box holds speed in the user's chosen unit, and Settings converts it to
			// metres per second for storage.
			ThisVehicle.SpeedFlatAndDown		= DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeed.Value));
			// One speed entry sets both speeds. LoadData reads SpeedUp back, so the two must stay
			// equal for the value to round-trip.
			ThisVehicle.SpeedUp					= ThisVehicle.SpeedFlatAndDown;
			ThisVehicle.WorkSpanLength		= DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxWorkSpan.Value));
			ThisVehicle.TimeVariationPercent	= Convert.ToDouble(textBoxTimeVariation.Value);
			// The carousel box only accepts values of 1 or more, so the stored maximum is at least
			// 1.
			ThisVehicle.MaxBoltsInCarousel	= Convert.ToInt32(textBoxBoltsInCarousel.Value);

			int		i = 0, j;

			// Machine time data
			i = 0;
			// Row 0 is the header, so rows 1 to 5 hold the five machine time entries.
			for(j = 1; j < netFlexGridMachineTimeData.Rows.Count; j++)
			{
				i = Convert.ToInt32(netFlexGridMachineTimeData.Rows[j].UserData);
				// This skips the "See table" row, whose index equals TimeData.Length and has no
				// slot to write to.
				if(i < ThisVehicle.TimeData.Length)
					ThisVehicle.TimeData[i] = Convert.ToDouble(netFlexGridMachineTimeData[j,1]);
			}

			// Mobilisation times are not copied here, because the mobilisation CellChanged handler
			// writes them as soon as they are edited.
			SaveCementData();

			// Bolter time data
			int							m;
			GraphicBoltTimeData		boltData = null;
			for(i = 0; i < ThisVehicle.BoltData.Count; i++) 
			{
				// Column i+1 holds BoltData[i] in its UserData, and grid row m+1 holds
				// TimeData[m]. Row 0 is the caption row with the material name.
				boltData = (GraphicBoltTimeData)netFlexGridBoltTimeData.Cols[i+1].UserData;
				// Each column has one grid row per TimeData entry. The grid has 13 data rows, so
				// no bolt may have more than 13 entries.
				for(m = 0; m < boltData.TimeData.Length; m++)
				{
					boltData.TimeData[m] = Convert.ToDouble(netFlexGridBoltTimeData[m+1,i+1]);
				}
			}

			// Penetration rates
			SyvoLia.Baseclasses.PenetrationRateInfo		rate = null;
			for(j = 1; j < netFlexGridPenetrationRate.Rows.Count; j++) 
			{
				// The row's UserData is the rate object added by FillPenetrationRates, so this
				// writes straight into the vehicle's PenetrationRates list.
				rate				= (SyvoLia.Baseclasses.PenetrationRateInfo)netFlexGridPenetrationRate.Rows[j].UserData;
				// The grid shows m/min, while DrillRate is stored per second. For example, 1.2
				// m/min is stored as 0.02.
				rate.DrillRate		= Convert.ToDouble(netFlexGridPenetrationRate[j,1])/60;
			}

			if(error != "")
				return false;
			return true;
		}
		// -----------------------------------------------------------------
		private void LoadData(AdvancedGraphicBoltVehicle veh)
		{
			// This stops the CellChanged handlers from treating the programmatic fill as user
			// edits and flagging the data dirty.
			EnableEvents = false;

			textBoxMake.Text					= veh.Name;
			labelVehicleType.Text				= SyvoLia.Baseclasses.MineVehicle.GetTypeName(veh.Type);
			// Only SpeedUp is shown; SaveData writes the same value into both speeds.
			textBoxSpeed.Value					= DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);
			textBoxWorkSpan.Value				= DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(veh.WorkSpanLength);
			textBoxTimeVariation.Value			= veh.TimeVariationPercent;
			textBoxBoltsInCarousel.Value		= veh.MaxBoltsInCarousel;

			// Mobilisation times are stored in seconds and shown as whole minutes. Only slots 0
			// and 3 are edited here; for example, 300 s shows as 5.
			netFlexGridMobilization[1,1]		= veh.MobilizationTimes[0]/60;
			netFlexGridMobilization[2,1]		= veh.MobilizationTimes[3]/60;

			// The fill methods run while EnableEvents is false, because they set cells in the two
			// grids that raise CellChanged.
			FillCementDataTable();

			FillTimeDataTable();

			FillBoltTimeDataTable();

			FillPenetrationRates();

			EnableEvents = true;
		}
		// -----------------------------------------------------------------
		private void FillCementDataTable()
		{
			// The cement grid has four rows, so CementData may have at most three entries, one per
			// name.
			for(int i = 0; i < ThisVehicle.CementData.Length; i++)
				netFlexGridCementData[i+1,0] = CementDataNames[i];
			// Mix time and clean time are stored in seconds and shown in minutes. Capacity is
			// shown as stored.
			netFlexGridCementData[1,1]			= ThisVehicle.CementData[0]/60;
			netFlexGridCementData[2,1]			= ThisVehicle.CementData[1];
			netFlexGridCementData[3,1]			= ThisVehicle.CementData[2]/60;

		}
		// -----------------------------------------------------------------
		private void FillTimeDataTable()
		{
			// Set names first
			int[]			timeTypes = new int[] {1, 4, 2, 0, 3};
			// Each row shows TimeDataNames[i] and the TimeData slot given by timeTypes[i]. A type
			// equal to TimeData.Length has no slot, so that row shows "See table" in the fixed
			// style instead of a value. For example, if TimeData.Length is 4, the "Hole drilling"
			// row (type 4) gets "See table".
			for(int i = 0; i < timeTypes.Length; i++)
			{
				// Column 0 holds the name; the type-to-slot mapping is stored in the row's
				// UserData further down.
				netFlexGridMachineTimeData[i+1,0]		= TimeDataNames[i];
				
				if(timeTypes[i] == ThisVehicle.TimeData.Length)
				{
					netFlexGridMachineTimeData[i+1,1]	= "See table";
					// The fixed style makes the "See table" cell look like a header cell, not an
					// editable value.
					netFlexGridMachineTimeData.SetCellStyle(i+1,1,netFlexGridMachineTimeData.Styles.Fixed);
				}
				else				
					netFlexGridMachineTimeData[i+1,1]	= ThisVehicle.TimeData[timeTypes[i]];
				
				// The row keeps its TimeData index in UserData. SaveData and the reset in
				// CellChanged read it back, so the display order can differ from the storage
				// order.
				netFlexGridMachineTimeData.Rows[i+1].UserData = timeTypes[i];
			}
		}

		// -----------------------------------------------------------------
		private void FillBoltTimeDataTable()
		{
			int						a, i;
			C1.Win.C1FlexGrid.Column	boltCol = null;
			GraphicBoltTimeData		boltTimeData = null;
			GraphicMaterialInfo		materialinfo = null;

			// Cycle through the listed bolts
			for(a = 0; a < ThisVehicle.BoltData.Count; a++) 
			{
				// A new column is appended on every call, so the table is meant to be filled once
				// per control.
				boltTimeData			= (GraphicBoltTimeData)ThisVehicle.BoltData[a];
				// Columns are appended after the fixed name column. Their order follows BoltData,
				// which is the order SaveData relies on.
				boltCol					= netFlexGridBoltTimeData.Cols.Add();
				boltCol.Width			= 55;
				// The column is typed int with format N0, so bolt times show as whole numbers.
				boltCol.DataType		= typeof(int);
				boltCol.Format			= "N0";
				boltCol.UserData		= boltTimeData;
				// The material's Name is used directly, so every BoltID must resolve to a defined
				// material.
				materialinfo			= DataStorage.Instance.DefinedMaterials.FindMaterial(boltTimeData.BoltID);
				boltCol[0]				= materialinfo.Name;
				for(i = 0; i < boltTimeData.TimeData.Length; i++)
				{
					boltCol[i+1]		= boltTimeData.TimeData[i];
				}

			}
			// Fill up with proper names
			for(a = 0; a < BoltTimeDataNames.Length; a++) 
			{
				netFlexGridBoltTimeData[a+1,0]		= BoltTimeDataNames[a];
			}

			// Columns are auto-sized after the names are written, so the name column fits its
			// longest label.
			netFlexGridBoltTimeData.AutoSizeCols();
			netFlexGridBoltTimeData.OnRowColChanged();
		}
		// -----------------------------------------------------------------
		private void SaveCementData()
		{
			// This is the reverse of FillCementDataTable: for example, a mix time of 2.5 min is
			// stored as 150 s, and capacity is stored as entered.
			ThisVehicle.CementData[0]		= Convert.ToDouble(netFlexGridCementData[1,1])*60;
			ThisVehicle.CementData[1]		= Convert.ToDouble(netFlexGridCementData[2,1]);
			ThisVehicle.CementData[2]		= Convert.ToDouble(netFlexGridCementData[3,1])*60;
		}

		// -----------------------------------------------------------------
		private void FillPenetrationRates()
		{
			// With no rates, the grid keeps only its header row, and SaveData's rate loop does
			// nothing.
			if(ThisVehicle.PenetrationRates.Count > 0) 
			{
				C1.Win.C1FlexGrid.Row		row = null;
				SyvoLia.Baseclasses.PenetrationRateInfo	rate = null;
				GraphicMaterialInfo		materialinfo = null;
				int						i;
				for(i = 0; i < ThisVehicle.PenetrationRates.Count; i++) 
				{
					rate					= ((SyvoLia.Baseclasses.PenetrationRateInfo)ThisVehicle.PenetrationRates[i]);
					row						= netFlexGridPenetrationRate.Rows.Add();
					// A drill bit ID that matches no defined material leaves materialinfo null,
					// and reading its Name then throws.
					materialinfo			= DataStorage.Instance.DefinedMaterials.FindMaterial(rate.DrillBitID);
					row.UserData			= rate;
					row["DrillBit"]			= materialinfo.Name;
					// For example, a stored rate of 0.05 m/s is shown as 3 m/min.
					row["PenetrationRate"]	= rate.DrillRate*60;
				}
			}
			netFlexGridPenetrationRate.OnRowColChanged();
		}
#endregion
#region eventhandling
		// -----------------------------------------------------------------
		private void ControlValueChanged(object sender, EventArgs e)
		{
			// An empty make is not passed on as a name change, though the data is still flagged as
			// dirty.
			if(sender == textBoxMake && textBoxMake.Text.Length > 0)
			{
				// This textbox contains the vehicle Name.
				NameChangeCallback(null,textBoxMake.Text);
			}
			
			// Every change marks the data dirty, including text box events raised while LoadData
			// fills the form.
			DirtyCallback();
		}
		// -----------------------------------------------------------------
		private void netFlexGridMachineTimeData_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Row 0 and column 0 hold captions and names, so only value cells are checked.
			if(EnableEvents && e.Row > 0 && e.Col > 0) 
			{
				try 
				{
					// This handler only checks the value; the vehicle gets machine times when
					// SaveData runs. "See table" text fails the parse and is restored by the catch
					// block.
					double tmp = Convert.ToDouble(netFlexGridMachineTimeData[e.Row,e.Col]);
					if(tmp < 0)
						throw new Exception("Cannot be below 0!");
					ControlValueChanged(sender,null);
				}
				catch 
				{
					// Reset to original value
					EnableEvents = false;
					// The row's UserData holds the TimeData slot, or TimeData.Length for the "See
					// table" row.
					int i = Convert.ToInt32(netFlexGridMachineTimeData.Rows[e.Row].UserData);
					if(i < ThisVehicle.TimeData.Length)
						netFlexGridMachineTimeData[e.Row,e.Col] = ThisVehicle.TimeData[i];
					else
						netFlexGridMachineTimeData[e.Row,e.Col] = "See table";
					EnableEvents = true;
				}
			}
		}
		// -----------------------------------------------------------------
		private void netFlexGridBoltTimeData_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			GraphicBoltTimeData boltData = 
				(GraphicBoltTimeData)netFlexGridBoltTimeData.Cols[e.Col].UserData;
			try 
			{
				// Text that cannot be parsed throws here and takes the same reset path as a
				// negative value.
				double tmp = Convert.ToDouble(netFlexGridBoltTimeData[e.Row,e.Col]);
				if(tmp < 0)
					throw new Exception("Cannot be below 0!");
				// Grid row e.Row maps to TimeData[e.Row-1] because row 0 is the header. The value
				// is written straight to the bolt record, so SaveData only re-copies it.
				boltData.TimeData[e.Row-1] = tmp;
				ControlValueChanged(sender,null);
			}
			catch 
			{
				// The cell is restored from the bolt record, which still holds the last accepted
				// value.
				netFlexGridBoltTimeData[e.Row,e.Col] = boltData.TimeData[e.Row-1];
			}
		}
		// -----------------------------------------------------------------
		private void netFlexGridCementData_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			try 
			{
				// Only the edited cell is checked before all three are saved; SaveCementData
				// parses the other two again.
				double tmp = Convert.ToDouble(netFlexGridCementData[e.Row,e.Col]);
				if(tmp < 0)
					throw new Exception("Cannot be below 0!");
				// This re-reads all three cells, not just the edited one. Any invalid cell sends
				// the whole table back to the stored values.
				SaveCementData();
				ControlValueChanged(sender,null);
			}
			catch 
			{
				// Reset to proper value				
				FillCementDataTable();
			}
		}
		// -----------------------------------------------------------------
		private void netFlexGridPenetrationRate_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			SyvoLia.Baseclasses.PenetrationRateInfo info = (SyvoLia.Baseclasses.PenetrationRateInfo)netFlexGridPenetrationRate.Rows[e.Row].UserData;
			try 
			{
				double tmp = Convert.ToDouble(netFlexGridPenetrationRate[e.Row,e.Col]);
				if(tmp < 0)
					throw new Exception("Cannot be below 0!");
				// For example, an entry of 3 m/min is stored as 0.05 m/s.
				info.DrillRate = tmp/60;
				ControlValueChanged(sender,null);
			}
			catch 
			{
				// Reset to proper value				
				netFlexGridPenetrationRate[e.Row,e.Col] = info.DrillRate*60;
			}
		}
		// -----------------------------------------------------------------
		private void netFlexGridMobilization_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if(e.Col > 0 && e.Row > 0 && EnableEvents) 
			{
				try 
				{
					// The cell is read as an integer number of minutes and saved back in seconds.
					// For example, 5 becomes 300.
					int tmp = Convert.ToInt32(netFlexGridMobilization[e.Row,e.Col]);
					if(tmp < 0)
						throw new Exception("Cannot be below 0!");
					// The grid has only rows 1 and 2 below the header, so any row other than 1 is
					// the demobilise row, slot 3.
					if(e.Row == 1)
						ThisVehicle.MobilizationTimes[0] = tmp*60;
					else
						ThisVehicle.MobilizationTimes[3] = tmp*60;
					ControlValueChanged(sender,null);
				}
				catch 
				{
					// Reset to proper value				
					EnableEvents = false;
					// Events are off while the cell is restored, so the reset does not call this
					// handler again.
					if(e.Row == 1)
						netFlexGridMobilization[e.Row,e.Col] = ThisVehicle.MobilizationTimes[0]/60;
					else
						netFlexGridMobilization[e.Row,e.Col] = ThisVehicle.MobilizationTimes[3]/60;
					EnableEvents = true;
				}
			}
		}
#endregion
		/// <summary>
		/// Builds the layout and wires the events. The make and speed boxes use TextChanged, and
		/// the other two numeric boxes use ValueChanged. The machine time and mobilisation grids
		/// use CellChanged; the bolt, cement and penetration-rate grids use AfterEdit. Each grid's
		/// row count here has to match the name arrays and captions that the fill methods write: 4
		/// cement rows, 6 machine rows, 14 bolt rows and 3 mobilisation rows. The penetration-rate
		/// grid starts with only its header row.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyAllAdvancedBolter));
			this.panelTextbox = new System.Windows.Forms.Panel();
			this.textBoxBoltsInCarousel = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxTimeVariation = new C1.Win.C1Input.C1NumericEdit();
			this.labelVehicleType = new System.Windows.Forms.Label();
			this.textBoxMake = new System.Windows.Forms.TextBox();
			this.textBoxSpeed = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxWorkSpan = new C1.Win.C1Input.C1NumericEdit();
			this.netFlexGridCementData = new NETFlexGrid.NETFlexGrid();
			this.labelCementData = new System.Windows.Forms.Label();
			this.netFlexGridBoltTimeData = new NETFlexGrid.NETFlexGrid();
			this.labelBoltTimeData = new System.Windows.Forms.Label();
			this.netFlexGridMachineTimeData = new NETFlexGrid.NETFlexGrid();
			this.labelTimeData = new System.Windows.Forms.Label();
			this.labelPenetrationRate = new System.Windows.Forms.Label();
			this.netFlexGridPenetrationRate = new NETFlexGrid.NETFlexGrid();
			this.panel1 = new System.Windows.Forms.Panel();
			this.labelBoltsInCarousel = new System.Windows.Forms.Label();
			this.labelTimeVariation = new System.Windows.Forms.Label();
			this.labelWorkSpan = new System.Windows.Forms.Label();
			this.labelSpeed = new System.Windows.Forms.Label();
			this.labelType = new System.Windows.Forms.Label();
			this.labelMake = new System.Windows.Forms.Label();
			this.netFlexGridMobilization = new NETFlexGrid.NETFlexGrid();
			this.labelMobilization = new System.Windows.Forms.Label();
			this.panelTextbox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxBoltsInCarousel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTimeVariation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxWorkSpan)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridCementData)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridBoltTimeData)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridMachineTimeData)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).BeginInit();
			this.SuspendLayout();
			// 
			// panelTextbox
			// 
			this.panelTextbox.Controls.Add(this.textBoxBoltsInCarousel);
			this.panelTextbox.Controls.Add(this.textBoxTimeVariation);
			this.panelTextbox.Controls.Add(this.labelVehicleType);
			this.panelTextbox.Controls.Add(this.textBoxMake);
			this.panelTextbox.Controls.Add(this.textBoxSpeed);
			this.panelTextbox.Controls.Add(this.textBoxWorkSpan);
			this.panelTextbox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelTextbox.Location = new System.Drawing.Point(128, 0);
			this.panelTextbox.Name = "panelTextbox";
			this.panelTextbox.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
			this.panelTextbox.Size = new System.Drawing.Size(120, 160);
			this.panelTextbox.TabIndex = 4;
			// 
			// textBoxBoltsInCarousel
			// 
			this.textBoxBoltsInCarousel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxBoltsInCarousel.Location = new System.Drawing.Point(0, 125);
			this.textBoxBoltsInCarousel.Name = "textBoxBoltsInCarousel";
			this.textBoxBoltsInCarousel.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											  new C1.Win.C1Input.ValueInterval(new decimal(new int[] {1, 0, 0, 0}), null, true, true)});
			this.textBoxBoltsInCarousel.Size = new System.Drawing.Size(77, 21);
			this.textBoxBoltsInCarousel.TabIndex = 5;
			this.textBoxBoltsInCarousel.Tag = null;
			this.textBoxBoltsInCarousel.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxBoltsInCarousel.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxBoltsInCarousel.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxTimeVariation
			// 
			this.textBoxTimeVariation.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxTimeVariation.FormatType = C1.Win.C1Input.FormatTypeEnum.Percent;
			this.textBoxTimeVariation.Increment = new decimal(new int[] {1, 0, 0, 131072});
			this.textBoxTimeVariation.Location = new System.Drawing.Point(0, 99);
			this.textBoxTimeVariation.Name = "textBoxTimeVariation";
			this.textBoxTimeVariation.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											   new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true)});
			this.textBoxTimeVariation.Size = new System.Drawing.Size(77, 21);
			this.textBoxTimeVariation.TabIndex = 4;
			this.textBoxTimeVariation.Tag = null;
			this.textBoxTimeVariation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxTimeVariation.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxTimeVariation.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelVehicleType
			// 
			this.labelVehicleType.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelVehicleType.Location = new System.Drawing.Point(0, 24);
			this.labelVehicleType.Name = "labelVehicleType";
			this.labelVehicleType.Size = new System.Drawing.Size(120, 19);
			this.labelVehicleType.TabIndex = 1;
			this.labelVehicleType.Text = "Type";
			// 
			// textBoxMake
			// 
			this.textBoxMake.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxMake.Location = new System.Drawing.Point(0, 0);
			this.textBoxMake.Name = "textBoxMake";
			this.textBoxMake.Size = new System.Drawing.Size(115, 21);
			this.textBoxMake.TabIndex = 0;
			this.textBoxMake.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxSpeed
			// 
			this.textBoxSpeed.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxSpeed.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
			this.textBoxSpeed.Location = new System.Drawing.Point(0, 48);
			this.textBoxSpeed.Name = "textBoxSpeed";
			this.textBoxSpeed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																										new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxSpeed.Size = new System.Drawing.Size(77, 21);
			this.textBoxSpeed.TabIndex = 2;
			this.textBoxSpeed.Tag = null;
			this.textBoxSpeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxSpeed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxSpeed.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxWorkSpan
			// 
			this.textBoxWorkSpan.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxWorkSpan.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
			this.textBoxWorkSpan.Location = new System.Drawing.Point(0, 72);
			this.textBoxWorkSpan.Name = "textBoxWorkSpan";
			this.textBoxWorkSpan.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																										new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true)});
			this.textBoxWorkSpan.Size = new System.Drawing.Size(77, 21);
			this.textBoxWorkSpan.TabIndex = 3;
			this.textBoxWorkSpan.Tag = null;
			this.textBoxWorkSpan.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxWorkSpan.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxWorkSpan.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// netFlexGridCementData
			// 
			this.netFlexGridCementData.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.netFlexGridCementData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridCementData.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridCementData.AutoAdjustSize = false;
			this.netFlexGridCementData.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:162;Name:\"Type\";Caption:\"Data\";}\t1{Width:90;Name:" +
				"\"Value\";Caption:\"Value\";Style:\"DataType:System.Double;\";}\t";
			this.netFlexGridCementData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.netFlexGridCementData.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.netFlexGridCementData.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridCementData.Location = new System.Drawing.Point(0, 248);
			this.netFlexGridCementData.Name = "netFlexGridCementData";
			this.netFlexGridCementData.Rows.Count = 4;
			this.netFlexGridCementData.Rows.DefaultSize = 18;
			this.netFlexGridCementData.Size = new System.Drawing.Size(256, 76);
			this.netFlexGridCementData.StyleInfo = resources.GetString("netFlexGridCementData.StyleInfo");
			this.netFlexGridCementData.TabIndex = 1;
			this.netFlexGridCementData.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridCementData_AfterEdit);
			// 
			// labelCementData
			// 
			this.labelCementData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelCementData.Location = new System.Drawing.Point(0, 232);
			this.labelCementData.Name = "labelCementData";
			this.labelCementData.Size = new System.Drawing.Size(100, 16);
			this.labelCementData.TabIndex = 9;
			this.labelCementData.Text = "Cement data";
			// 
			// netFlexGridBoltTimeData
			// 
			this.netFlexGridBoltTimeData.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.netFlexGridBoltTimeData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridBoltTimeData.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridBoltTimeData.AutoAdjustSize = false;
			this.netFlexGridBoltTimeData.ColumnInfo = "1,1,0,0,0,90,Columns:0{Width:153;Name:\"TimeType\";Caption:\"Time data\";}\t";
			this.netFlexGridBoltTimeData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.netFlexGridBoltTimeData.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.netFlexGridBoltTimeData.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridBoltTimeData.Location = new System.Drawing.Point(264, 152);
			this.netFlexGridBoltTimeData.Name = "netFlexGridBoltTimeData";
			this.netFlexGridBoltTimeData.Rows.Count = 14;
			this.netFlexGridBoltTimeData.Rows.DefaultSize = 18;
			this.netFlexGridBoltTimeData.Size = new System.Drawing.Size(344, 288);
			this.netFlexGridBoltTimeData.StyleInfo = resources.GetString("netFlexGridBoltTimeData.StyleInfo");
			this.netFlexGridBoltTimeData.TabIndex = 4;
			this.netFlexGridBoltTimeData.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridBoltTimeData_AfterEdit);
			// 
			// labelBoltTimeData
			// 
			this.labelBoltTimeData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelBoltTimeData.Location = new System.Drawing.Point(264, 136);
			this.labelBoltTimeData.Name = "labelBoltTimeData";
			this.labelBoltTimeData.Size = new System.Drawing.Size(100, 16);
			this.labelBoltTimeData.TabIndex = 15;
			this.labelBoltTimeData.Text = "Bolt time data";
			// 
			// netFlexGridMachineTimeData
			// 
			this.netFlexGridMachineTimeData.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.netFlexGridMachineTimeData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridMachineTimeData.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridMachineTimeData.AutoAdjustSize = false;
			this.netFlexGridMachineTimeData.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:161;Name:\"TimeType\";Caption:\"Time data\";}\t1{Width:75" +
				";Name:\"Time\";Caption:\"Time\";}\t";
			this.netFlexGridMachineTimeData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.netFlexGridMachineTimeData.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.netFlexGridMachineTimeData.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridMachineTimeData.Location = new System.Drawing.Point(264, 16);
			this.netFlexGridMachineTimeData.Name = "netFlexGridMachineTimeData";
			this.netFlexGridMachineTimeData.Rows.Count = 6;
			this.netFlexGridMachineTimeData.Rows.DefaultSize = 18;
			this.netFlexGridMachineTimeData.Size = new System.Drawing.Size(240, 112);
			this.netFlexGridMachineTimeData.StyleInfo = resources.GetString("netFlexGridMachineTimeData.StyleInfo");
			this.netFlexGridMachineTimeData.TabIndex = 3;
			this.netFlexGridMachineTimeData.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMachineTimeData_CellChanged);
			// 
			// labelTimeData
			// 
			this.labelTimeData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTimeData.Location = new System.Drawing.Point(264, 0);
			this.labelTimeData.Name = "labelTimeData";
			this.labelTimeData.Size = new System.Drawing.Size(144, 16);
			this.labelTimeData.TabIndex = 17;
			this.labelTimeData.Text = "Machine time data";
			// 
			// labelPenetrationRate
			// 
			this.labelPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelPenetrationRate.Location = new System.Drawing.Point(0, 328);
			this.labelPenetrationRate.Name = "labelPenetrationRate";
			this.labelPenetrationRate.Size = new System.Drawing.Size(100, 16);
			this.labelPenetrationRate.TabIndex = 19;
			this.labelPenetrationRate.Text = "Penetration rates";
			// 
			// netFlexGridPenetrationRate
			// 
			this.netFlexGridPenetrationRate.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.netFlexGridPenetrationRate.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridPenetrationRate.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridPenetrationRate.AutoAdjustSize = false;
			this.netFlexGridPenetrationRate.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:98;Name:\"DrillBit\";Caption:\"Drill bit\";}\t1{Width:8" +
				"5;Name:\"PenetrationRate\";Caption:\"Rate (m/min)\";}\t";
			this.netFlexGridPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.netFlexGridPenetrationRate.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.netFlexGridPenetrationRate.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridPenetrationRate.Location = new System.Drawing.Point(0, 344);
			this.netFlexGridPenetrationRate.Name = "netFlexGridPenetrationRate";
			this.netFlexGridPenetrationRate.Rows.Count = 1;
			this.netFlexGridPenetrationRate.Rows.DefaultSize = 18;
			this.netFlexGridPenetrationRate.Size = new System.Drawing.Size(216, 96);
			this.netFlexGridPenetrationRate.StyleInfo = resources.GetString("netFlexGridPenetrationRate.StyleInfo");
			this.netFlexGridPenetrationRate.TabIndex = 2;
			this.netFlexGridPenetrationRate.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridPenetrationRate_AfterEdit);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.labelBoltsInCarousel);
			this.panel1.Controls.Add(this.labelTimeVariation);
			this.panel1.Controls.Add(this.labelWorkSpan);
			this.panel1.Controls.Add(this.labelSpeed);
			this.panel1.Controls.Add(this.labelType);
			this.panel1.Controls.Add(this.labelMake);
			this.panel1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(128, 160);
			this.panel1.TabIndex = 20;
			// 
			// labelBoltsInCarousel
			// 
			this.labelBoltsInCarousel.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBoltsInCarousel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelBoltsInCarousel.Location = new System.Drawing.Point(0, 129);
			this.labelBoltsInCarousel.Name = "labelBoltsInCarousel";
			this.labelBoltsInCarousel.Size = new System.Drawing.Size(128, 26);
			this.labelBoltsInCarousel.TabIndex = 19;
			this.labelBoltsInCarousel.Text = "Bolts in carousel:";
			// 
			// labelTimeVariation
			// 
			this.labelTimeVariation.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelTimeVariation.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTimeVariation.Location = new System.Drawing.Point(0, 103);
			this.labelTimeVariation.Name = "labelTimeVariation";
			this.labelTimeVariation.Size = new System.Drawing.Size(128, 26);
			this.labelTimeVariation.TabIndex = 18;
			this.labelTimeVariation.Text = "Time variation (%):";
			// 
			// labelWorkSpan
			// 
			this.labelWorkSpan.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelWorkSpan.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelWorkSpan.Location = new System.Drawing.Point(0, 77);
			this.labelWorkSpan.Name = "labelWorkSpan";
			this.labelWorkSpan.Size = new System.Drawing.Size(128, 26);
			this.labelWorkSpan.TabIndex = 17;
			this.labelWorkSpan.Text = "Work span (m):";
			// 
			// labelSpeed
			// 
			this.labelSpeed.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelSpeed.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSpeed.Location = new System.Drawing.Point(0, 51);
			this.labelSpeed.Name = "labelSpeed";
			this.labelSpeed.Size = new System.Drawing.Size(128, 26);
			this.labelSpeed.TabIndex = 15;
			this.labelSpeed.Text = "Speed:";
			// 
			// labelType
			// 
			this.labelType.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelType.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelType.Location = new System.Drawing.Point(0, 25);
			this.labelType.Name = "labelType";
			this.labelType.Size = new System.Drawing.Size(128, 26);
			this.labelType.TabIndex = 14;
			this.labelType.Text = "Type:";
			// 
			// labelMake
			// 
			this.labelMake.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelMake.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMake.Location = new System.Drawing.Point(0, 0);
			this.labelMake.Name = "labelMake";
			this.labelMake.Size = new System.Drawing.Size(128, 25);
			this.labelMake.TabIndex = 13;
			this.labelMake.Text = "Make:";
			// 
			// netFlexGridMobilization
			// 
			this.netFlexGridMobilization.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.netFlexGridMobilization.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridMobilization.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridMobilization.AutoAdjustSize = false;
			this.netFlexGridMobilization.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:162;Name:\"Type\";Caption:\"Data\";}\t1{Name:\"Value\";Ca" +
				"ption:\"Time\";Style:\"DataType:System.Int32;TextAlign:RightCenter;ImageAlign:Cent" +
				"erCenter;\";}\t";
			this.netFlexGridMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.netFlexGridMobilization.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.netFlexGridMobilization.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridMobilization.Location = new System.Drawing.Point(0, 176);
			this.netFlexGridMobilization.Name = "netFlexGridMobilization";
			this.netFlexGridMobilization.Rows.Count = 3;
			this.netFlexGridMobilization.Rows.DefaultSize = 18;
			this.netFlexGridMobilization.Size = new System.Drawing.Size(256, 58);
			this.netFlexGridMobilization.StyleInfo = resources.GetString("netFlexGridMobilization.StyleInfo");
			this.netFlexGridMobilization.TabIndex = 0;
			this.netFlexGridMobilization.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMobilization_CellChanged);
			// 
			// labelMobilization
			// 
			this.labelMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMobilization.Location = new System.Drawing.Point(0, 160);
			this.labelMobilization.Name = "labelMobilization";
			this.labelMobilization.Size = new System.Drawing.Size(136, 16);
			this.labelMobilization.TabIndex = 22;
			this.labelMobilization.Text = "Mob / demobilization";
			// 
			// PropertyAllAdvancedBolter
			// 
			this.Controls.Add(this.netFlexGridMobilization);
			this.Controls.Add(this.labelMobilization);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.labelPenetrationRate);
			this.Controls.Add(this.netFlexGridPenetrationRate);
			this.Controls.Add(this.netFlexGridMachineTimeData);
			this.Controls.Add(this.labelTimeData);
			this.Controls.Add(this.netFlexGridBoltTimeData);
			this.Controls.Add(this.labelBoltTimeData);
			this.Controls.Add(this.netFlexGridCementData);
			this.Controls.Add(this.labelCementData);
			this.Controls.Add(this.panelTextbox);
			this.Name = "PropertyAllAdvancedBolter";
			this.Size = new System.Drawing.Size(608, 464);
			this.panelTextbox.ResumeLayout(false);
			this.panelTextbox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxBoltsInCarousel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTimeVariation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxWorkSpan)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridCementData)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridBoltTimeData)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridMachineTimeData)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
