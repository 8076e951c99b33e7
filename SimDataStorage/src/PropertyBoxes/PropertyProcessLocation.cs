/*
 * Edits a process location in a dialog by working on a clone and writing the edited values back to
 * the passed-in object only when a save succeeds. The constructor clones the location, then Init
 * builds the destination combo list and unit labels, and LoadData fills the controls. Events from
 * the two rock amount controls rebuild the capacity grid and resize the output-location ID array
 * and grid. Edits in both grids write straight into the clone. OK, or Yes on the Cancel prompt,
 * runs SaveData, which fills the clone and then the original. Layout keeps panelOther below the
 * taller rock control and grows panelCommon and the form with the taller grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimCore;
using SimBasics;
using C1.Win.C1Input;
using NETFlexGrid;
using SimDataStorage.Controls;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Property dialog for a process location.
	/// </summary>
	public class PropertyProcessLocation : System.Windows.Forms.Form
	{
		private const int MaximumHeight = 500;
		private NETFlexGrid.NETFlexGrid netFlexGridInputMaximumCapacities;
		private System.Windows.Forms.Label labelInputMaxCapacity;
		private System.Windows.Forms.Label labelOutputLocations;
		private NETFlexGrid.NETFlexGrid netFlexGridOutputLocations;
		private ExtendedPanel.ExtendedPanel panelCommon;
		private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelMineArea;
        private SimDataStorage.Controls.RockAmountControl rockAmountInput;
        private System.Windows.Forms.Label labelInputSide;
        private SimDataStorage.Controls.RockAmountControl rockAmountOutput;
        private System.Windows.Forms.Label labelOutputSide;
		private C1.Win.C1Input.C1NumericEdit textBoxInOutTonFactor;
		private System.Windows.Forms.Label labelInputFactor;
		private System.Windows.Forms.Label labelOutText;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel panelOther;

		/// <summary>
		/// Set by value-change handlers, grid edits and the rock controls' own Dirty flags. It is
		/// cleared at the end of LoadData. SaveData reads it through Dirty to decide whether
		/// DirtyCallback runs.
		/// </summary>
		private bool dirty;
		/// <summary>
		/// May be null; it is invoked only after a successful save while Dirty is true.
		/// </summary>
		private DirtyDelegate DirtyCallback;

		// minimum height for the first column
		private int MinLeftHeight;
		// The panel first column containing the rock grids would like to be bigger than this empty space.
		private int ExtraHeight;

		/// <summary>
		/// Every handler edits TheLocation. OriginalLocation is written only in SaveData's second
		/// pass and is left out of the destination combo list.
		/// </summary>
		GraphicProcessLocation TheLocation;
		GraphicProcessLocation OriginalLocation;
		/// <summary>
		/// Cleared while PrintMaximumAmountTable refills its grid, so the CellChanged events raised
		/// by those writes neither rewrite capacities nor mark the dialog dirty.
		/// </summary>
		private bool EnableDirtyFlag = true;
		/// <summary>
		/// Pipe-separated entries of the form "description&lt;TAB&gt;[ID]".
		/// netFlexGridOutputLocations_CellChanged parses the ID back out from between the brackets.
		/// </summary>
		string LocationsComboString;

		/// <summary>
		/// Always takes a clone of the location and each time when OK is clicked, transfers the values
		/// back to the original.
		/// </summary>
		public PropertyProcessLocation( GraphicProcessLocation loc, DirtyDelegate dirtyCallback )
		{

			InitializeComponent();
			DirtyCallback = dirtyCallback;
			
			TheLocation = (GraphicProcessLocation) loc.Clone();
			// Must be assigned before Init, which compares each destination against it to leave
			// this location out of its own list.
			OriginalLocation = loc;

			Init();
			LoadData( TheLocation );
		}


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


		private void Init()
		{
			// we've got own colour scheme
			BackColor = DataStorage.Instance.BackgroundColor;
			panelCommon.BackColor = DataStorage.Instance.FrameBackgroundColor;

			// The 8-pixel margin below panelOther sets the panel height. ExtraHeight is the rest
			// of the form height, held fixed so SetHeight can grow the form by exactly as much as
			// the panel.
			MinLeftHeight = panelOther.Bottom+8;
			ExtraHeight = Height - MinLeftHeight;

			List<BaseGraphicLocation> dests = DataStorage.Instance.Layout.GetDestinations( false );
			for( int ip = 0; ip < dests.Count; ip++ )
			{
				if( dests[ ip ] != OriginalLocation )
				{
					// For example, a destination described as Crusher with ID 7 adds
					// "Crusher\t[7]|".
					LocationsComboString += string.Format( "{0}\t[{1}]|", dests[ ip ].description, dests[ ip ].ID );
				}
			}
			// remove last line sep.
			if( !string.IsNullOrEmpty( LocationsComboString ) )
			{
				// Drops the trailing pipe. With no other destinations the string stays null, and
				// the combo list is set to null.
				LocationsComboString = LocationsComboString.Substring( 0, LocationsComboString.Length - 1 );
			}
			netFlexGridOutputLocations.Cols[ 1 ].ComboList = LocationsComboString;

			labelInputFactor.Text = string.Format( "One (1) {0} in gives", DataStorage.Instance.Settings.TonString );
			labelOutText.Text = string.Format( "{0} out", DataStorage.Instance.Settings.TonString );

			if( DataStorage.DialogIcon != null )
			{
				this.Icon = DataStorage.DialogIcon;
			}
		}


		private void LoadData( GraphicProcessLocation loc )
		{
			// Reads TheLocation rather than loc; the constructor passes the same object.
			textBoxName.Text = TheLocation.description;
			textBoxMineArea.Value = loc.Area;

			rockAmountInput.LoadData( loc.InputRock );
			rockAmountOutput.LoadData( loc.OutputRock );
			textBoxInOutTonFactor.Value = loc.InOutFactor;
			
			// dirty is reset last because setting the control values above fires
			// ControlValueChanged.
			SetHeight();
			dirty = false;
		}

		// saves the changes to both of objects
		private bool SaveData( out string error )
		{
			// Runs two passes: pass 0 writes the clone and pass 1 writes the original. Any
			// exception, including the empty-name check or a failed conversion, returns false with
			// its message in error.
			error = "";
			GraphicProcessLocation usedObject = TheLocation;
			try
			{
				for( int i = 0; i < 2; i++ )
				{
					if( i == 1 )
                    {
						usedObject = OriginalLocation;
					}

					if( !CHelper.Instance.CheckString( textBoxName.Text ) )
					{
						// Current location name is empty!
						//  Name must be specified!
						throw new Exception( "Location name is invalid!" );
					}
					else
					{
						usedObject.description = textBoxName.Text;
					}

					// Convert.ToInt32 rounds a fractional value to the nearest integer.
					usedObject.Area		= Convert.ToInt32( textBoxMineArea.Value );

					/* Why input and output rock values are here ?
					 * This block is added to be able to save user changes to the first control in the case controls order changed.
					 * User does changes in the dialog box number of input loc1,2 output loc1,2
					 * he wants to save but number of inputs are not correct. error message displayed since
					 * the control for inputs may not be first one. if it is the second one, first one is updated and user
					 * trying to save data again so this time error corrected. OutputLocationIDs must be updated
					 * this contradicts with the one below so both added in the same std output location passes.
					 */
					if( usedObject != TheLocation )
					{
						// Only the original needs these, since the clone already holds them. These
						// are reference assignments from the clone.
						usedObject.InputRock	  = TheLocation.InputRock;
						usedObject.OutputRock   = TheLocation.OutputRock;
						usedObject.OutputLocationIDs = TheLocation.OutputLocationIDs;
					}
					 
                    usedObject.InOutFactor = Convert.ToDouble(textBoxInOutTonFactor.Value);
				}
			}
			catch( Exception e )
			{
				error = e.Message;
				return false;
			}
			if( Dirty && DirtyCallback != null )
			{
				DirtyCallback();
			}
			return true;
		}

		private void SetHeight()
		{
			// panelCommon takes exactly MinLeftHeight, and the form adds the fixed ExtraHeight
			// below it.
			panelCommon.Height = MinLeftHeight;
			Height = MinLeftHeight + ExtraHeight;
		}
		
		private void PrintMaximumAmountTable()
		{
			EnableDirtyFlag = false;

			C1.Win.C1FlexGrid.Row row = null;
			// Keeps only the header row, row 0, so pass i lands in grid row i+1.
			netFlexGridInputMaximumCapacities.Rows.Count = 1; //Strip off old rows
			
			// Rock type names are bound to the existing objects
			// do not change them.
			for (int i = 0; i < TheLocation.InputRock.NumberOfRockTypes; i++)
			{
                //Print all Rock types in location.
				row = netFlexGridInputMaximumCapacities.Rows.Add();
				row[0] = string.Format( "Pass {0}", ( i + 1 ) );

				// Capacities are kept in kilos and shown in tonnes. A negative value is shown
				// unconverted, and the cell handler stores it back unconverted as well.
				if( TheLocation.InputRock.GetMaxCapacity(i) < 0 )
				{
					row[1] = TheLocation.InputRock.GetMaxCapacity( i );
				}
				else
				{
					row[1] = DataStorage.Instance.Settings.Convert2TonneFromKilos(TheLocation.InputRock.GetMaxCapacity(i));
				}
			}
				
			// oldheight becomes the grid's growth after the resize. If that growth is, say, 34
			// pixels and this grid is the taller of the two, panelOther grows by 34 and the panel
			// and form follow.
			int oldheight = netFlexGridInputMaximumCapacities.Height;
			// Resize to maximum possible height
			netFlexGridInputMaximumCapacities.SetMaximumSize(new Size(netFlexGridInputMaximumCapacities.Width,
				netFlexGridInputMaximumCapacities.Rows[netFlexGridInputMaximumCapacities.Rows.Count-1].Bottom+6));
			netFlexGridInputMaximumCapacities.OnRowColChanged();

			oldheight = netFlexGridInputMaximumCapacities.Height - oldheight;
			if( netFlexGridInputMaximumCapacities.Height > netFlexGridOutputLocations.Height )
			{
				panelOther.Height += oldheight;
				MinLeftHeight = panelOther.Bottom + 8;
				SetHeight();
			}

			EnableDirtyFlag = true;
		}

		private void PrintOutputLocations()
		{
			C1.Win.C1FlexGrid.Row row = null;
			netFlexGridOutputLocations.Rows.Count = 1; //Strip off old rows

			// Rock type names are bound to the existing objects
			// do not change them.
			for (int i = 0; i < TheLocation.OutputLocationIDs.Length; i++)
			{
				// Print all Locations which are not sink.
				row = netFlexGridOutputLocations.Rows.Add();
				// Row labels come from the output control's rock names, one row per entry in
				// OutputLocationIDs.
				row[0] = string.Format( "Pass {0}", rockAmountOutput.GetRockName( i ) );
                // An ID of 0 or less means no destination and shows as an empty cell. Other IDs
                // use the combo entry format so the cell matches a list item.
                if( TheLocation.OutputLocationIDs[ i ] <= 0 )
				{
					row[1] = null;
				}
				else
				{
					row[1] = string.Format( "{0}\t[{1}]", DataStorage.Instance.Layout.FindLocation( TheLocation.OutputLocationIDs[i] ).description, TheLocation.OutputLocationIDs[ i ] );
				}
			}

			// to see the max height of the grid.
			int oldheight = netFlexGridOutputLocations.Height;

			// Resize to maximum possible height
			netFlexGridOutputLocations.SetMaximumSize(new Size(netFlexGridOutputLocations.Width,
				netFlexGridOutputLocations.Rows[netFlexGridOutputLocations.Rows.Count-1].Bottom+6));
			netFlexGridOutputLocations.OnRowColChanged();

			// to see the effect on the height
			oldheight = netFlexGridOutputLocations.Height - oldheight;
			// Only the taller grid drives panelOther's height.
			if( netFlexGridInputMaximumCapacities.Height < netFlexGridOutputLocations.Height )
			{
				panelOther.Height += oldheight;
				MinLeftHeight = panelOther.Bottom + 8;
				SetHeight();
			}
		}

		private void ControlValueChanged(object sender, EventArgs e)
		{
			dirty = true;
		}

		private void IDOK_Click(object sender, EventArgs e)
		{
			// Edits inside the rock controls are tracked by those controls, so their flags are
			// merged in here.
			if( rockAmountInput.Dirty || rockAmountOutput.Dirty )
			{
				dirty = true;
			}
					
			string error = "";
			if( !SaveData( out error ) )
			{
				MessageBox.Show( string.Format( "Error in values:{0}.", error ), "Loading bay error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// buttonOK's DialogResult is OK, so the form would close. Setting None keeps the
				// dialog open after a failed save.
				DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// Yes saves, and the dialog closes only if the save succeeds. No closes, leaving the
		/// original untouched. Cancel keeps the dialog open.
		/// </summary>
		private void IDCancel_Click(object sender, EventArgs e)
		{
			if( rockAmountInput.Dirty || rockAmountOutput.Dirty )
			{
				dirty = true;
			}
					
			if( dirty )
			{
				DialogResult res = MessageBox.Show( DataStorageResource.General_SaveDataQuery_Text,
					DataStorageResource.General_SaveDataQuery_Caption_Text,
					System.Windows.Forms.MessageBoxButtons.YesNoCancel, 
					System.Windows.Forms.MessageBoxIcon.Question );

				string error = "";
				switch( res )
				{
					case DialogResult.Yes:
						if( !SaveData( out error ) )
						{
							MessageBox.Show( string.Format( "Error in values:{0}.", error ), "Location error", MessageBoxButtons.OK, MessageBoxIcon.Error );
							DialogResult = DialogResult.None;
						}
						break;
					case DialogResult.Cancel:
						DialogResult = DialogResult.None;
						break;
				}
			}
		}

		private void rockAmount_Resize(object sender, EventArgs e)
		{
			// Places panelOther directly below whichever rock control reaches lower, then
			// recomputes the heights from its new bottom.
			if( rockAmountInput.Bottom > rockAmountOutput.Bottom )
			{
				 panelOther.Top = rockAmountInput.Bottom;
			}
			else
			{
				 panelOther.Top = rockAmountOutput.Bottom;
			}

			// Set Related Heights
			MinLeftHeight = panelOther.Bottom + 8;
			SetHeight();
		}

		/// <summary>
		/// The count argument is unused; the table reads NumberOfRockTypes from the clone.
		/// </summary>
		private void rockAmountInput_RockTypeCountChangedEvent(int count)
		{
			// Arrange rock tables sizes
			PrintMaximumAmountTable();
		}

		private void netFlexGridInputMaximumCapacities_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Row 0 is the header and column 0 holds labels, so grid row r edits pass r-1. Input
			// that does not convert is swallowed, leaving the capacity unchanged.
			if( EnableDirtyFlag && e.Row > 0 && e.Col > 0 )
			{
				try
				{
					int newcapacity = Convert.ToInt32( netFlexGridInputMaximumCapacities[ e.Row,e.Col ] );
					if( newcapacity < 0 )
					{
						TheLocation.InputRock.SetMaxCapacity ( e.Row - 1, newcapacity );
					}
					else
					{
						// Tonnes entered by the user are converted to kilos and truncated to int.
						TheLocation.InputRock.SetMaxCapacity ( e.Row - 1, (int) DataStorage.Instance.Settings.Convert2KilosFromTonnes( newcapacity ) );
					}
					dirty = true;
				}
				catch
				{

				}
			}
		}

		private void rockAmountOutput_RockTypeCountChangedEvent(int count)
		{
			// Resizes the array and keeps its leading entries. For example, [4,9] becomes [4,9,0]
			// for count 3 and [4] for count 1. A new slot holds 0, meaning no destination.
			if( TheLocation.OutputLocationIDs == null )
			{
				TheLocation.OutputLocationIDs = new int[ count ];
			}
			else
			{
				int [] newarray = new int[ count ];
				if( count > TheLocation.OutputLocationIDs.Length )
				{
					Array.Copy( TheLocation.OutputLocationIDs, 0, newarray, 0, TheLocation.OutputLocationIDs.Length );
				}
				else
				{
					Array.Copy( TheLocation.OutputLocationIDs, 0, newarray, 0, newarray.Length );
				}
					
				TheLocation.OutputLocationIDs = newarray;
			}

			// Arrange location tables sizes
			PrintOutputLocations();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( PropertyProcessLocation ) );
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelCommon = new ExtendedPanel.ExtendedPanel();
			this.panelOther = new System.Windows.Forms.Panel();
			this.labelOutputLocations = new System.Windows.Forms.Label();
			this.netFlexGridOutputLocations = new NETFlexGrid.NETFlexGrid();
			this.labelInputMaxCapacity = new System.Windows.Forms.Label();
			this.netFlexGridInputMaximumCapacities = new NETFlexGrid.NETFlexGrid();
			this.labelInputFactor = new System.Windows.Forms.Label();
			this.labelOutText = new System.Windows.Forms.Label();
			this.labelOutputSide = new System.Windows.Forms.Label();
			this.labelInputSide = new System.Windows.Forms.Label();
			this.rockAmountInput = new SimDataStorage.Controls.RockAmountControl();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelMineArea = new System.Windows.Forms.Label();
			this.rockAmountOutput = new SimDataStorage.Controls.RockAmountControl();
			this.textBoxInOutTonFactor = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
			this.panelCommon.SuspendLayout();
			this.panelOther.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize) ( this.netFlexGridOutputLocations ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.netFlexGridInputMaximumCapacities ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.textBoxInOutTonFactor ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.textBoxMineArea ) ).BeginInit();
			this.SuspendLayout();
			this.buttonOK.Anchor = ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) );
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point( 136, 256 );
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size( 75, 23 );
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler( this.IDOK_Click );
			this.buttonCancel.Anchor = ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) );
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point( 216, 256 );
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size( 75, 23 );
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler( this.IDCancel_Click );
			this.panelCommon.BorderColor = System.Drawing.Color.Gray;
			this.panelCommon.CaptionColorOne = System.Drawing.Color.White;
			this.panelCommon.CaptionColorTwo = System.Drawing.Color.FromArgb( ( (int) ( ( (byte) ( 155 ) ) ) ), ( (int) ( ( (byte) ( 255 ) ) ) ), ( (int) ( ( (byte) ( 165 ) ) ) ), ( (int) ( ( (byte) ( 0 ) ) ) ) );
			this.panelCommon.CaptionFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte) ( 0 ) ) );
			this.panelCommon.CaptionTextColor = System.Drawing.Color.Black;
			this.panelCommon.Controls.Add( this.panelOther );
			this.panelCommon.Controls.Add( this.labelOutputSide );
			this.panelCommon.Controls.Add( this.labelInputSide );
			this.panelCommon.Controls.Add( this.rockAmountInput );
			this.panelCommon.Controls.Add( this.textBoxMineArea );
			this.panelCommon.Controls.Add( this.labelName );
			this.panelCommon.Controls.Add( this.textBoxName );
			this.panelCommon.Controls.Add( this.labelMineArea );
			this.panelCommon.Controls.Add( this.rockAmountOutput );
			this.panelCommon.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelCommon.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelCommon.Location = new System.Drawing.Point( 8, 8 );
			this.panelCommon.Name = "panelCommon";
			this.panelCommon.ShowCaption = false;
			this.panelCommon.Size = new System.Drawing.Size( 440, 240 );
			this.panelCommon.TabIndex = 16;
			this.panelOther.Controls.Add( this.labelOutputLocations );
			this.panelOther.Controls.Add( this.netFlexGridOutputLocations );
			this.panelOther.Controls.Add( this.labelInputMaxCapacity );
			this.panelOther.Controls.Add( this.netFlexGridInputMaximumCapacities );
			this.panelOther.Controls.Add( this.labelInputFactor );
			this.panelOther.Controls.Add( this.textBoxInOutTonFactor );
			this.panelOther.Controls.Add( this.labelOutText );
			this.panelOther.Location = new System.Drawing.Point( 8, 160 );
			this.panelOther.Name = "panelOther";
			this.panelOther.Size = new System.Drawing.Size( 424, 72 );
			this.panelOther.TabIndex = 9;
			this.labelOutputLocations.Location = new System.Drawing.Point( 216, 32 );
			this.labelOutputLocations.Name = "labelOutputLocations";
			this.labelOutputLocations.Size = new System.Drawing.Size( 168, 16 );
			this.labelOutputLocations.TabIndex = 14;
			this.labelOutputLocations.Text = "Input maximum capacities:";
			this.netFlexGridOutputLocations.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridOutputLocations.AutoAdjustSize = false;
			this.netFlexGridOutputLocations.ColumnInfo = "2,1,0,0,0,85,Columns:0{Width:94;Name:\"InputName\";Caption:\"Pass\";}\t1{Width:102;Name:\"Location\";Caption:\"Location\";Style:\"DataType:System.String;TextAlign:Le" +
	"ftCenter;\";}\t";
			this.netFlexGridOutputLocations.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridOutputLocations.Location = new System.Drawing.Point( 216, 48 );
			this.netFlexGridOutputLocations.Name = "netFlexGridOutputLocations";
			this.netFlexGridOutputLocations.Rows.Count = 1;
			this.netFlexGridOutputLocations.Rows.DefaultSize = 17;
			this.netFlexGridOutputLocations.Size = new System.Drawing.Size( 200, 21 );
			this.netFlexGridOutputLocations.StyleInfo = resources.GetString( "netFlexGridOutputLocations.StyleInfo" );
			this.netFlexGridOutputLocations.TabIndex = 2;
			this.netFlexGridOutputLocations.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler( this.netFlexGridOutputLocations_CellChanged );
			this.labelInputMaxCapacity.Location = new System.Drawing.Point( 8, 32 );
			this.labelInputMaxCapacity.Name = "labelInputMaxCapacity";
			this.labelInputMaxCapacity.Size = new System.Drawing.Size( 168, 16 );
			this.labelInputMaxCapacity.TabIndex = 12;
			this.labelInputMaxCapacity.Text = "Input maximum capacities:";
			this.netFlexGridInputMaximumCapacities.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridInputMaximumCapacities.AutoAdjustSize = false;
			this.netFlexGridInputMaximumCapacities.ColumnInfo = "2,1,0,0,0,85,Columns:0{Width:67;Name:\"InputName\";Caption:\"Pass\";}\t1{Width:75;Name:\"" +
	"Capacity\";Caption:\"Capacity (t)\";Style:\"DataType:System.Int32;TextAlign:RightCen" +
	"ter;\";}\t";
			this.netFlexGridInputMaximumCapacities.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridInputMaximumCapacities.Location = new System.Drawing.Point( 8, 48 );
			this.netFlexGridInputMaximumCapacities.Name = "netFlexGridInputMaximumCapacities";
			this.netFlexGridInputMaximumCapacities.Rows.Count = 1;
			this.netFlexGridInputMaximumCapacities.Rows.DefaultSize = 17;
			this.netFlexGridInputMaximumCapacities.Size = new System.Drawing.Size( 184, 21 );
			this.netFlexGridInputMaximumCapacities.StyleInfo = resources.GetString( "netFlexGridInputMaximumCapacities.StyleInfo" );
			this.netFlexGridInputMaximumCapacities.TabIndex = 1;
			this.netFlexGridInputMaximumCapacities.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler( this.netFlexGridInputMaximumCapacities_CellChanged );
			this.labelInputFactor.Location = new System.Drawing.Point( 8, 11 );
			this.labelInputFactor.Name = "labelInputFactor";
			this.labelInputFactor.Size = new System.Drawing.Size( 120, 16 );
			this.labelInputFactor.TabIndex = 7;
			this.labelInputFactor.Text = "One (1) t in gives";
			this.labelOutText.Location = new System.Drawing.Point( 192, 11 );
			this.labelOutText.Name = "labelOutText";
			this.labelOutText.Size = new System.Drawing.Size( 64, 16 );
			this.labelOutText.TabIndex = 8;
			this.labelOutText.Text = "t out.";
			this.labelOutputSide.Location = new System.Drawing.Point( 224, 72 );
			this.labelOutputSide.Name = "labelOutputSide";
			this.labelOutputSide.Size = new System.Drawing.Size( 104, 16 );
			this.labelOutputSide.TabIndex = 5;
			this.labelOutputSide.Text = "Output rock types:";
			this.labelInputSide.Location = new System.Drawing.Point( 8, 72 );
			this.labelInputSide.Name = "labelInputSide";
			this.labelInputSide.Size = new System.Drawing.Size( 104, 16 );
			this.labelInputSide.TabIndex = 4;
			this.labelInputSide.Text = "Input rock types:";
			this.rockAmountInput.Location = new System.Drawing.Point( 8, 96 );
			this.rockAmountInput.Name = "rockAmountInput";
			this.rockAmountInput.Size = new System.Drawing.Size( 192, 64 );
			this.rockAmountInput.TabIndex = 2;
			this.rockAmountInput.UseAsRequestControl = false;
			this.rockAmountInput.RockTypeCountChangedEvent += new SimDataStorage.Controls.RockAmountControl.RockTypeCountChangedDelegate( this.rockAmountInput_RockTypeCountChangedEvent );
			this.rockAmountInput.Resize += new System.EventHandler( this.rockAmount_Resize );
			this.labelName.Location = new System.Drawing.Point( 16, 16 );
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size( 56, 16 );
			this.labelName.TabIndex = 2;
			this.labelName.Text = "Name:";
			this.textBoxName.Location = new System.Drawing.Point( 80, 13 );
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size( 120, 20 );
			this.textBoxName.TabIndex = 0;
			this.textBoxName.TextChanged += new System.EventHandler( this.ControlValueChanged );
			this.labelMineArea.Location = new System.Drawing.Point( 16, 43 );
			this.labelMineArea.Name = "labelMineArea";
			this.labelMineArea.Size = new System.Drawing.Size( 96, 16 );
			this.labelMineArea.TabIndex = 2;
			this.labelMineArea.Text = "Mine area:";
			this.rockAmountOutput.Location = new System.Drawing.Point( 224, 96 );
			this.rockAmountOutput.Name = "rockAmountOutput";
			this.rockAmountOutput.Size = new System.Drawing.Size( 192, 64 );
			this.rockAmountOutput.TabIndex = 3;
			this.rockAmountOutput.UseAsRequestControl = false;
			this.rockAmountOutput.RockTypeCountChangedEvent += new SimDataStorage.Controls.RockAmountControl.RockTypeCountChangedDelegate( this.rockAmountOutput_RockTypeCountChangedEvent );
			this.rockAmountOutput.Resize += new System.EventHandler( this.rockAmount_Resize );
			this.textBoxInOutTonFactor.DataType = typeof( double );
			this.textBoxInOutTonFactor.Increment = 0.01D;
			this.textBoxInOutTonFactor.Location = new System.Drawing.Point( 128, 8 );
			this.textBoxInOutTonFactor.Name = "textBoxInOutTonFactor";
			this.textBoxInOutTonFactor.PostValidation.Intervals.AddRange( new C1.Win.C1Input.ValueInterval[] { new C1.Win.C1Input.ValueInterval( 0, 10, false, true )} );
			this.textBoxInOutTonFactor.Size = new System.Drawing.Size( 64, 20 );
			this.textBoxInOutTonFactor.TabIndex = 0;
			this.textBoxInOutTonFactor.Tag = null;
			this.textBoxInOutTonFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxInOutTonFactor.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxInOutTonFactor.ValueChanged += new System.EventHandler( this.ControlValueChanged );
			this.textBoxMineArea.DataType = typeof( int );
			this.textBoxMineArea.Location = new System.Drawing.Point( 144, 40 );
			this.textBoxMineArea.Name = "textBoxMineArea";
			this.textBoxMineArea.Size = new System.Drawing.Size( 56, 20 );
			this.textBoxMineArea.TabIndex = 1;
			this.textBoxMineArea.Tag = null;
			this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxMineArea.ValueChanged += new System.EventHandler( this.ControlValueChanged );
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.ClientSize = new System.Drawing.Size( 458, 288 );
			this.Controls.Add( this.panelCommon );
			this.Controls.Add( this.buttonOK );
			this.Controls.Add( this.buttonCancel );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "PropertyProcessLocation";
			this.Text = "Production Plan";
			this.panelCommon.ResumeLayout( false );
			this.panelCommon.PerformLayout();
			this.panelOther.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize) ( this.netFlexGridOutputLocations ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.netFlexGridInputMaximumCapacities ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.textBoxInOutTonFactor ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.textBoxMineArea ) ).EndInit();
			this.ResumeLayout( false );
		}
		#endregion

		/// <summary>
		/// True once any edit has been seen since LoadData.
		/// </summary>
		public bool Dirty
		{
			get
			{
				return this.dirty;
			}
		}

		private void netFlexGridOutputLocations_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if( EnableDirtyFlag && e.Row > 0 && e.Col > 0 )
			{
				try
				{
					// For "Crusher\t[7]", '[' is at index 8, and Substring(9, 11-8-2) takes "7"
					// without the closing bracket. Text without '[' leaves the ID unchanged but
					// still marks the dialog dirty. Conversion errors are swallowed.
					string selected = Convert.ToString( netFlexGridOutputLocations[ e.Row,e.Col ] );                    

					int index = selected.IndexOf('[');
					if(index >= 0)
                    {
						selected = selected.Substring(index+1, selected.Length - index - 2);
						int id = Convert.ToInt32( selected );
						TheLocation.OutputLocationIDs[ e.Row - 1 ] = id;
					}

					dirty = true;
				}
				catch
				{

				}
			}
		}
	}
}
