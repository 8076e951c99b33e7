/*
 * A WinForms user control that edits a RockAmountSettings object in one of two modes: a fixed
 * two-row easy table of ore and waste percentages, or a list of rock profiles with relative
 * amounts that rows can be added to and deleted from. LoadData must run first; it builds the
 * rock-name map, stores the settings and redraws through the checkbox handler, which picks
 * PrintEasyRockInfo or PrintRockInfo. Grid edits write straight back into the settings and mark
 * the control dirty, except while EnableDirtyFlag is off during loading or redrawing. In list mode
 * each grid row keeps a RockInfoForRow in its UserData, and the control resizes itself as the grid
 * grows or shrinks.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using C1.Win.C1FlexGrid;

namespace SimDataStorage.Controls
{

	/// <summary>
	/// Summary description for RockAmountControl.
	/// </summary>
	public class RockAmountControl : UserControl
	{
        private const int MaximumHeight = 500;

        public delegate void RockTypeCountChangedDelegate(int count);

        /// <summary>
        /// Backing delegate for RockTypeCountChangedEvent. The two print methods call it when the
        /// grid height changed, passing the number of rock rows shown, which is always 2 in easy
        /// mode.
        /// </summary>
        private RockTypeCountChangedDelegate rockTypeCountChanged;

        public event RockTypeCountChangedDelegate RockTypeCountChangedEvent
        {
            add
            {
                rockTypeCountChanged += value;
            }
            remove
            {
                rockTypeCountChanged -= value;
            }
        }


        private SyvoLia.Baseclasses.RockAmountSettings theSettings;
		private bool EnableDirtyFlag = true;           // prevents dirty flag to be set if LoadData is executed
		/// <summary>
		/// Set by edits, additions, deletions and mode changes; only LoadData resets it.
		/// </summary>
		private bool dirty = false;
		
		/// <summary>
		/// Two localized words filled by Init: index 0 is the ore word and index 1 the waste word.
		/// They label the easy-mode rows and are what GetRockName returns in that mode.
		/// </summary>
		private string[] RockTypes = new string[2];
        private System.Windows.Forms.ImageList imageList1;
        private bool useAsRequestControl;
        private System.Windows.Forms.CheckBox checkBoxEasyRock;
        public NETFlexGrid.NETFlexGrid netFlexGridRockToProduce;
        private System.Windows.Forms.Label labelRockToProduce;
        private System.Windows.Forms.Button buttonAddRock;
        private System.ComponentModel.IContainer components;
		
		public RockAmountControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RockAmountControl));
			this.checkBoxEasyRock = new System.Windows.Forms.CheckBox();
			this.netFlexGridRockToProduce = new NETFlexGrid.NETFlexGrid();
			this.buttonAddRock = new System.Windows.Forms.Button();
			this.labelRockToProduce = new System.Windows.Forms.Label();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridRockToProduce)).BeginInit();
			this.SuspendLayout();
			// 
			// checkBoxEasyRock
			// 
			this.checkBoxEasyRock.Location = new System.Drawing.Point(0, 0);
			this.checkBoxEasyRock.Name = "checkBoxEasyRock";
			this.checkBoxEasyRock.Size = new System.Drawing.Size(176, 16);
			this.checkBoxEasyRock.TabIndex = 0;
			this.checkBoxEasyRock.Text = "Produce easy rock types";
			this.checkBoxEasyRock.CheckedChanged += new System.EventHandler(this.checkBoxEasyRock_CheckedChanged);
			// 
			// netFlexGridRockToProduce
			// 
			this.netFlexGridRockToProduce.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridRockToProduce.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.netFlexGridRockToProduce.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridRockToProduce.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridRockToProduce.AutoAdjustSize = false;
			this.netFlexGridRockToProduce.ColumnInfo = "3,0,0,0,0,85,Columns:0{Width:80;Caption:\"Rock\";}\t1{Width:35;Caption:\"(%)\";Style:\"DataType:System.Int32;TextAlign:RightCenter;\";}\t2{Width:40;Caption:\"Edit\";}\t";
			this.netFlexGridRockToProduce.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.netFlexGridRockToProduce.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridRockToProduce.Location = new System.Drawing.Point(0, 40);
			this.netFlexGridRockToProduce.Name = "netFlexGridRockToProduce";
			this.netFlexGridRockToProduce.Rows.Count = 1;
			this.netFlexGridRockToProduce.Rows.DefaultSize = 17;
			this.netFlexGridRockToProduce.Size = new System.Drawing.Size(192, 21);
			this.netFlexGridRockToProduce.StyleInfo = resources.GetString("netFlexGridRockToProduce.StyleInfo");
			this.netFlexGridRockToProduce.TabIndex = 2;
			this.netFlexGridRockToProduce.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridRockToProduce_OwnerDrawCell);
			this.netFlexGridRockToProduce.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridRockToProduce_CellChanged);
			// 
			// buttonAddRock
			// 
			this.buttonAddRock.Location = new System.Drawing.Point(121, 24);
			this.buttonAddRock.Name = "buttonAddRock";
			this.buttonAddRock.Size = new System.Drawing.Size(48, 16);
			this.buttonAddRock.TabIndex = 1;
			this.buttonAddRock.Text = "Add";
			this.buttonAddRock.Click += new System.EventHandler(this.buttonAddRock_Click);
			// 
			// labelRockToProduce
			// 
			this.labelRockToProduce.Location = new System.Drawing.Point(0, 24);
			this.labelRockToProduce.Name = "labelRockToProduce";
			this.labelRockToProduce.Size = new System.Drawing.Size(96, 16);
			this.labelRockToProduce.TabIndex = 1;
			this.labelRockToProduce.Text = "Rock to produce:";
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "delete.ico");
			this.imageList1.Images.SetKeyName(1, "Settings.ico");
			// 
			// RockAmountControl
			// 
			this.Controls.Add(this.buttonAddRock);
			this.Controls.Add(this.labelRockToProduce);
			this.Controls.Add(this.checkBoxEasyRock);
			this.Controls.Add(this.netFlexGridRockToProduce);
			this.Name = "RockAmountControl";
			this.Size = new System.Drawing.Size(192, 64);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridRockToProduce)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		#region Data Handling

		#region Load Data
		
		/// <summary>
		/// Runs on every LoadData so the column 0 map reflects the currently defined profiles. The
		/// cell stores a profile GUID, while the map makes the grid show and pick by name.
		/// </summary>
		private void Init()
		{
			Hashtable datamap = new Hashtable();
			int loop;
			
			for(loop = 0; loop < DataStorage.Instance.DefinedRockProfiles.Count; loop++)
			{
				// Hashtable.Add throws if two defined profiles share a GUID.
				datamap.Add(DataStorage.Instance.DefinedRockProfiles[loop].GUID, DataStorage.Instance.DefinedRockProfiles[loop].Name);
			}
			
			netFlexGridRockToProduce.Cols[0].DataMap = datamap;
			netFlexGridRockToProduce.Cols[0].DataType = typeof(Guid);
			// The "..." combo list makes the Edit column cells show an ellipsis button instead of
			// a text editor.
			netFlexGridRockToProduce.Cols[2].ComboList = "...";
			
			RockTypes[0] = DataStorage.LanguageResource.GetString("Label.OreWord.Text");
			RockTypes[1] = DataStorage.LanguageResource.GetString("Label.WasteWord.Text");
		}
		
		/// <summary>
		/// Loads data from settings.
		/// </summary>
		/// <param name="settings"></param>
		public void LoadData(RockAmountSettings settings)
		{
			// Turned off so that setting Checked and redrawing below neither write to the settings
			// nor count as user changes.
			EnableDirtyFlag = false;
			
			Init();
			theSettings = settings;
            this.checkBoxEasyRock.Checked = this.TheSettings.UseEasyRock;
			// Called explicitly because assigning Checked its current value raises no
			// CheckedChanged, and the grid would then stay empty. With the flag off, the handler
			// only redraws.
			checkBoxEasyRock_CheckedChanged(null, null);

            EnableDirtyFlag = true;
            dirty = false;
		}

		#endregion

		/// <summary>
		/// Takes a zero-based rock index. In easy mode, 0 gives the ore word and 1 the waste word.
		/// Otherwise it reads the displayed text of grid row index + 1, skipping the header, so
		/// index 2 reads row 3 and returns the mapped profile name.
		/// </summary>
		public string GetRockName(int index)
		{
            if (this.TheSettings.UseEasyRock)
            {
                return this.RockTypes[index];
            }

            return this.netFlexGridRockToProduce.GetDataDisplay(index + 1, 0);
		}
        
		
		/// <summary>
		/// Verifies all items.
		/// </summary>
		/// <param name="error"></param>
		/// <returns></returns>
		private bool Verify(out string error)
		{
            // Starts empty; RockAmountSettings.Verify fills it when the settings are rejected.
            error = "";

            if (!this.TheSettings.Verify(ref error))
			{
				return false;
			}
            
			return true;

		}
		
		#region Print RockInfo
		
		private void PrintRockInfo()
		{
            netFlexGridRockToProduce.Width = this.Width;

			int oldheight = netFlexGridRockToProduce.Height;
			
			// Two columns means the grid was last in easy mode. This restores the Edit column,
			// unfixes column 0 so rocks can be chosen, shows the Add button and gives column 0 the
			// width that is left.
			if(netFlexGridRockToProduce.Cols.Count == 2)
			{
				netFlexGridRockToProduce.Rows.Count = 1;
				netFlexGridRockToProduce.Cols.Fixed = 0;
				buttonAddRock.Visible = true;
				// add edit column
				Column editcol = netFlexGridRockToProduce.Cols.Add();
				editcol.Caption = "Edit";
				editcol.WidthDisplay = 40;
                netFlexGridRockToProduce.Width = this.Width;
                netFlexGridRockToProduce.Cols[0].WidthDisplay = netFlexGridRockToProduce.Width - (netFlexGridRockToProduce.Cols[1].WidthDisplay + netFlexGridRockToProduce.Cols[2].WidthDisplay + 4);
            }

            // Disposes each row's delete button before the rows are cut back, because those
            // buttons are child controls of the grid and are not removed with the rows.
            for (int r = 1; r < netFlexGridRockToProduce.Rows.Count; r++)
            {
                RemoveRowButton(netFlexGridRockToProduce.Rows[r]);
            }
            // Only the header row is kept. Rows are then re-added in list order, so grid row r
            // always shows RockAmounts[r - 1], which the delete handler relies on.
            netFlexGridRockToProduce.Rows.Count = 1;

            if (this.TheSettings.RockAmounts != null)
			{
                for (int loop = 0; loop < this.TheSettings.RockAmounts.Count; loop++)
				{
					PrintRockInfoRow(this.TheSettings.RockAmounts[loop], null);
				}
			}
			
			#region Correct Width
			// Uses ClientSize rather than Width, so the grid border is excluded from the column
			// widths.
			netFlexGridRockToProduce.Cols[0].WidthDisplay = netFlexGridRockToProduce.ClientSize.Width
                - netFlexGridRockToProduce.Cols[1].WidthDisplay - netFlexGridRockToProduce.Cols[2].WidthDisplay;
			#endregion

            // Caps the grid at the bottom of its last row plus 4 pixels.
            this.netFlexGridRockToProduce.SetMaximumSize(new Size(this.Width, this.netFlexGridRockToProduce.Rows[this.netFlexGridRockToProduce.Rows.Count - 1].Bottom + 4));
            this.netFlexGridRockToProduce.OnRowColChanged();
			// If the grid went from 21 to 55 pixels, the difference is 34 and the control grows by
			// the same 34.
			int difference = netFlexGridRockToProduce.Height - oldheight;

            if (difference != 0)
            {
                if(this.rockTypeCountChanged != null)
                {
                    this.rockTypeCountChanged(this.TheSettings.RockAmounts.Count);
                }
            }
            
			this.Height += difference;
		}

		private void PrintEasyRockInfo()
		{
			int oldheight = this.netFlexGridRockToProduce.Height;
			if(this.netFlexGridRockToProduce.Cols.Count == 3)
			{
				this.netFlexGridRockToProduce.Rows.Count = 3;
				this.netFlexGridRockToProduce.Cols.Count = 2;
				// The range covers both data rows in both columns; it removes list-mode cell
				// styles.
				this.netFlexGridRockToProduce.GetCellRange(1, 0, 2, 1).Clear(ClearFlags.Style);
				// Fixing column 0 makes the ore and waste names read-only; only the percent column
				// stays editable.
				this.netFlexGridRockToProduce.Cols.Fixed = 1;
                this.netFlexGridRockToProduce.Cols[0].WidthDisplay = this.netFlexGridRockToProduce.Width - (netFlexGridRockToProduce.Cols[1].WidthDisplay + 4);

                this.buttonAddRock.Visible = false;
            }
            
			for(int loop = 0; loop < 2; loop++)
			{
                this.netFlexGridRockToProduce[loop + 1, 0] = this.RockTypes[loop];
                // Only column 0 of RockEasyAmounts is shown. CellChanged writes back to the same
                // element.
                this.netFlexGridRockToProduce[loop + 1, 1] = this.TheSettings.RockEasyAmounts[loop, 0];
			}

            this.netFlexGridRockToProduce.SetMaximumSize(new Size(this.netFlexGridRockToProduce.Width, this.netFlexGridRockToProduce.Rows[this.netFlexGridRockToProduce.Rows.Count - 1].Bottom + 4));
            this.netFlexGridRockToProduce.OnRowColChanged();
			int difference = this.netFlexGridRockToProduce.Height - oldheight;
            if (difference != 0)
            {
                if (this.rockTypeCountChanged != null)
                {
                    this.rockTypeCountChanged(2);
                }
            }

			this.Height += difference;
		}

		private void PrintRockInfoRow(RockProfileInfo rpi, Row row)
		{
			if(row == null)
			{
                row = this.netFlexGridRockToProduce.Rows.Add();
			}

			row[0] = rpi.Name;
            // This second assignment is the one that sticks, so column 0 holds the rock's GUID,
            // and Init's data map displays it as the name. The cast requires rpi.Rock to be a
            // GraphicRockProfile.
            row[0] = ((GraphicRockProfile) rpi.Rock).GUID;
			row[1] = rpi.RelativeAmount;
			
			// Links the row to its settings entry. RemoveButton stays null until the row's Edit
			// cell is first drawn.
			row.UserData = new RockInfoForRow(rpi);
		}

		private void RemoveRowButton(Row row)
		{
			// The type check skips rows without a RockInfoForRow, such as the easy-mode rows.
			if (row.UserData is RockInfoForRow && ((RockInfoForRow)row.UserData).RemoveButton != null)
			{
				((RockInfoForRow)row.UserData).RemoveButton.Dispose();
			}
		}

		#endregion

        /// <summary>
        /// Gets a flag that indicates if dialog contents has been changed.
        /// </summary>
        public bool Dirty
        {
            get { return dirty; }
        }

        /// <summary>
        /// Gets the settings that are currently displayed in this dialog.
        /// </summary>
        public RockAmountSettings TheSettings
        {
            get { return this.theSettings; }
        }
     
        /// <summary>
        /// Gets or sets whether dialog works as request (request.Rock) or production (rock.RockProduction) dialog.
        /// </summary>
        public bool UseAsRequestControl
        {
            get { return useAsRequestControl; }
            set
            {
                // The label is only rewritten when the value actually changes.
                if (useAsRequestControl != value)
                {
                    useAsRequestControl = value;
                    if (useAsRequestControl)
                    {
                        this.labelRockToProduce.Text = "Rock to request";
                    }
                    else
                    {
                        this.labelRockToProduce.Text = "Rock to produce";
                    }
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
		/// Adds new rock to the list.
		/// </summary>
		private void buttonAddRock_Click(object sender, System.EventArgs e)
		{
            // Off while the new row is filled, so that CellChanged does not record it. Dirty is
            // set explicitly at the end instead.
            this.EnableDirtyFlag = false;
            // A new entry always starts as the first defined profile, so at least one profile must
            // be defined.
            SyvoLia.Baseclasses.RockProfileInfo rpi = new RockProfileInfo((RockProfile)DataStorage.Instance.DefinedRockProfiles[0]);
            // The entry is appended to the settings and to the grid in the same order, keeping
            // grid row = list index + 1. Unlike PrintRockInfo, this path does not raise
            // RockTypeCountChangedEvent.
            this.TheSettings.RockAmounts.Add(rpi);
            this.PrintRockInfoRow(rpi, null);
            int oldheight = this.netFlexGridRockToProduce.Height;
            
            this.netFlexGridRockToProduce.SetMaximumSize(new Size(this.netFlexGridRockToProduce.Width, this.netFlexGridRockToProduce.Rows[this.netFlexGridRockToProduce.Rows.Count - 1].Bottom + 4));
            this.netFlexGridRockToProduce.OnRowColChanged();
            
			int difference = this.netFlexGridRockToProduce.Height - oldheight;
			this.Height += difference;
			EnableDirtyFlag = true;
			dirty = true;
		}

        private void ControlValueChanged(object sender, EventArgs e)
		{
			dirty = true;
		}

		private void netFlexGridRockToProduce_CellChanged(object sender, RowColEventArgs e)
		{
			// Ignores the header row, fixed columns and any change made while the flag is off,
			// such as changes from redraws and from LoadData.
			if(EnableDirtyFlag && e.Row > 0 && e.Col >= this.netFlexGridRockToProduce.Cols.Fixed)
			{
			    // The column count identifies the mode: 2 columns means easy mode, 3 means list
			    // mode.
			    if(this.netFlexGridRockToProduce.Cols.Count == 2)
				{
					// easy rock
					switch(e.Col)
					{
						case 1:
							// If the conversion fails, the exception is swallowed and the settings
							// keep the old amount, but dirty is still set below.
							try
							{
								int amt = Convert.ToInt32(this.netFlexGridRockToProduce[e.Row, e.Col]);
                                // Grid row 1 writes RockEasyAmounts[0, 0] and row 2 writes [1, 0].
                                TheSettings.RockEasyAmounts[e.Row - 1, 0] = amt;
							}
                            catch { }
                            
							
							break;
					}
                    
				}
				else
				{
					// normal rock
					RockProfileInfo rpi = ((RockInfoForRow) this.netFlexGridRockToProduce.Rows[e.Row].UserData).RockInfo;
					int amt;
					
					switch(e.Col)
					{
						case 0:
						{
							Guid rockguid = (Guid) this.netFlexGridRockToProduce[e.Row, e.Col];
                            // Column 0 holds a GUID through the data map, so the profile is looked
                            // up by that GUID rather than by its displayed name.
                            rpi.Rock = DataStorage.Instance.DefinedRockProfiles.FindProfile(rockguid);
							break;
						}
						case 1:
							amt = 0;
							try
							{
								amt = Convert.ToInt32(this.netFlexGridRockToProduce[e.Row, e.Col]);
								rpi.RelativeAmount = amt;
							}
							catch{}
							break;
					}
				}
				dirty = true;
			}
		}

		private void checkBoxEasyRock_CheckedChanged(object sender, EventArgs e)
		{
			// Captures the flag so a call from LoadData, where it is off, only redraws. A user
			// toggle also stores the mode in the settings and marks the control dirty. The flag
			// stays off during the redraw so that grid writes are not echoed back.
			bool enabledirty = EnableDirtyFlag;
			
			if(enabledirty)
			{
				EnableDirtyFlag = false;
                this.TheSettings.UseEasyRock = this.checkBoxEasyRock.Checked;
			}

            // The mode is read from the settings, not from the checkbox.
            if (this.TheSettings.UseEasyRock)
			{
				PrintEasyRockInfo();
			}
			else
			{
				PrintRockInfo();
			}

			if(enabledirty)
			{
				dirty = true;
				EnableDirtyFlag = true;
			}
		}

		private void netFlexGridRockToProduce_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
		{
			// For Edit cells in data rows, the cell is drawn normally and a real Button is laid
			// over it. Each row's button is created once and reused on later draws.
			if(e.Row > 0 && e.Col == 2)
			{
				e.DrawCell();
				Button button = null;
				RockInfoForRow rifr = (RockInfoForRow)this.netFlexGridRockToProduce.Rows[e.Row].UserData;
				
				if(rifr.RemoveButton == null)
				{
					button = new Button();
					button.Text = "";
					button.Image = imageList1.Images[0];
					
					rifr.RemoveButton = button;
					// RockInfoForRow is a struct, so UserData holds a boxed copy. Storing it back
					// is what keeps the new button for later draws and for RemoveRowButton.
					this.netFlexGridRockToProduce.Rows[e.Row].UserData = rifr;

					((C1FlexGrid)sender).Controls.Add(button);
					button.BackColor = SystemColors.Control;
					button.Click += new EventHandler(CellButton_Click);
				}
				else
				{
					button = ((RockInfoForRow)this.netFlexGridRockToProduce.Rows[e.Row].UserData).RemoveButton;
				}
				
				Rectangle r = ((C1FlexGrid)sender).GetCellRect(e.Row, e.Col, false);
				button.Location = new Point(r.Left, r.Top);
				button.Size = new Size(r.Width, r.Height);
				// The (column, row) pair lets the click handler find its row. It is refreshed on
				// every draw, so it follows rows that shift up after a deletion.
				button.Tag = new Point(e.Col, e.Row);
				// Marks the cell as fully drawn, so the grid does no default drawing over it.
				e.Handled = true;
			}
		}

		private void CellButton_Click(object sender, System.EventArgs e)
		{
			Point p = (Point) ((Button) sender).Tag;
			RockProfileInfo rpi = ((RockInfoForRow) this.netFlexGridRockToProduce.Rows[p.Y].UserData).RockInfo;
			if(MessageBox.Show("Do you want to delete rock " + rpi.Name + "?", "Delete rock", MessageBoxButtons.YesNo,
				MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
                int cellheight = this.netFlexGridRockToProduce.Rows[p.Y].HeightDisplay;
                // p.Y - 1 because grid row 0 is the header.
                this.TheSettings.RockAmounts.RemoveAt(p.Y - 1);
                RemoveRowButton(this.netFlexGridRockToProduce.Rows[p.Y]);
                this.netFlexGridRockToProduce.Rows.Remove(p.Y);
                // The control shrinks by the removed row's height; no RockTypeCountChangedEvent is
                // raised here.
                this.Height -= cellheight;
			}

			dirty = true;
		}
        
		#endregion
	}

	/// <summary>
	/// This struct is used to store all information associated with row in NETFlexGrid.
	/// </summary>
	public struct RockInfoForRow
	{
		/// <summary>
		/// The settings entry this row edits. CellChanged changes its Rock and RelativeAmount in
		/// place.
		/// </summary>
		public RockProfileInfo RockInfo;
		
		/// <summary>
		/// The row's delete button. It is null until the Edit cell is first drawn and is disposed
		/// by RemoveRowButton.
		/// </summary>
		public Button RemoveButton;

        public RockInfoForRow(RockProfileInfo rpi)
		{
			this.RockInfo = rpi;
			this.RemoveButton = null;
		}
	}
}
