/*
 * Edits one RockAmountSettings in one of two grid layouts. The easy layout shows two fixed rows,
 * ore and waste, whose amounts live in RockEasyAmounts. The detailed layout lists RockAmounts,
 * with a rock picker, a relative amount and a remove button on each row. LoadData must run before
 * anything else, because it builds the rock-name map, stores the settings and draws the layout
 * that UseEasyRock selects. Cell edits flow back into the settings through the CellChanged
 * handler, and EnableDirtyFlag mutes that handler while the code writes cells itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using SyvoLia.Baseclasses;
using C1.Win.C1FlexGrid;

namespace MineSimulator.Controls {
	/// <summary>
	/// This class is used to control one information set of the rock amount.
	/// This means the number of different rock types and the relation between them.
	/// </summary>
    public class RockAmountControl : UserControl {
        /// <summary>
        /// Raised after a redraw changes the grid height, with the number of rock rows shown (2 in
        /// the easy layout); adding or removing a single row through the buttons does not raise it.
        /// </summary>
        public delegate void RockTypeCountChangedDelegate(int count);
        public event RockTypeCountChangedDelegate RockTypeCountChangedEvent;

        private const int MaximumHeight = 500;
        public NETFlexGrid.NETFlexGrid netFlexGridRockToProduce;
        private ImageList imageList1;

		/// <summary>
		/// Assigned only in LoadData; nearly every member dereferences it, so LoadData has to come
		/// first.
		/// </summary>
		private RockAmountSettings theSettings;

		private bool dirty;
		/// <summary>
		/// While false, CellChanged ignores edits, so cells written by the code neither mark the
		/// control dirty nor write back into the settings; the checkbox handler also uses it to
		/// tell a user click from a call made by LoadData.
		/// </summary>
		private bool EnableDirtyFlag = true;
        private bool useAsRequestControl;
        /// <summary>
        /// Captions for the two easy-layout rows, index 0 ore and index 1 waste, filled by Init.
        /// </summary>
        private string[] RockTypes = new string[2];
        private CheckBox checkBoxEasyRock;
        private Label labelRockToProduce;
        private Button buttonAddRock;

        private IContainer components;

        public RockAmountControl() {
			InitializeComponent();
		}

        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		/// <summary>
		/// Builds a GUID-to-name map for column 0, so that column stores rock GUIDs but displays
		/// names; a duplicate GUID makes Hashtable.Add throw. It runs on every LoadData and
		/// replaces the previous map.
		/// </summary>
		private void Init() {
            Hashtable ht = new Hashtable();

            for (int i = 0; i < ModelDataHolder.DefinedRockProperties.Count; i++) {
                ht.Add(ModelDataHolder.DefinedRockProperties[i].GUID, ModelDataHolder.DefinedRockProperties[i].Name);
            }
            netFlexGridRockToProduce.Cols[0].DataMap = ht;
            netFlexGridRockToProduce.Cols[0].DataType = typeof(Guid);

            // An ellipsis ComboList makes column 2 show a button-style editor rather than free
            // text.
            netFlexGridRockToProduce.Cols[2].ComboList = "...";

            RockTypes[0] = MineSim.General_OreWord_Text;
            RockTypes[1] = MineSim.General_WasteWord_Text;
		}

		/// <summary>
		/// Load data in the control. Will enable or disable the controls, etc...
		/// </summary>
		/// <param name="settings"></param>
		public void LoadData(RockAmountSettings settings) {
            // The dirty flag is muted so that rendering the stored state is not counted as a user
            // change. Setting Checked raises CheckedChanged only when the value changes, so the
            // explicit call below makes sure the layout is drawn either way.
            EnableDirtyFlag = false;
            Init();

			this.theSettings = settings;

			checkBoxEasyRock.Checked = this.TheSettings.UseEasyRock;
            checkBoxEasyRock_CheckedChanged(null, null);

            EnableDirtyFlag = true;
            dirty = false;
		}

        /// <summary>
        /// Easy layout: 0 maps to the ore word and 1 to the waste word. Detailed layout: the index
        /// is offset past the header row, so index 0 reads the caption of grid row 1.
        /// </summary>
        public string GetRockName(int index) {
            if (TheSettings.UseEasyRock) {
                return RockTypes[index];
            }
            return netFlexGridRockToProduce.Rows[index + 1].Caption;
        }

        private bool Verify(out string error) {
            error = "";
            if (!TheSettings.Verify(out error)) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the detailed layout. The grid height is measured before and after the rows are
        /// written, and the control's Height moves by the same difference, so anything placed below
        /// the grid stays aligned.
        /// </summary>
        private void PrintRockInfo() {
            netFlexGridRockToProduce.Width = Width;
            int HeigthBefore = netFlexGridRockToProduce.Height;

            // The column count tells the layout apart: 2 columns is the easy layout and 3 is the
            // detailed one. The grid always drops back to the header row before the rows are
            // written. Coming from the easy layout, it also unfixes column 0 so rock names become
            // editable, and adds the Edit column again.
            netFlexGridRockToProduce.Rows.Count = 1;
            if (netFlexGridRockToProduce.Cols.Count == 2) {
                netFlexGridRockToProduce.Cols.Fixed = 0;
                buttonAddRock.Visible = true;

                C1.Win.C1FlexGrid.Column c = netFlexGridRockToProduce.Cols.Add();
                c.Caption = "Edit";
                c.WidthDisplay = 40;

                netFlexGridRockToProduce.Width = Width;
                // Column 0 takes whatever width columns 1 and 2 leave, with 4 pixels spare; for
                // example 192 - (35 + 40 + 4) = 113.
                netFlexGridRockToProduce.Cols[0].WidthDisplay = netFlexGridRockToProduce.Width - (netFlexGridRockToProduce.Cols[1].WidthDisplay + netFlexGridRockToProduce.Cols[2].WidthDisplay + 4);
            }

            if (TheSettings.RockAmounts != null) {
                for (int i = 0; i < TheSettings.RockAmounts.Count; i++) {
                    PrintRockInfoRow(TheSettings.RockAmounts[i], null);

                }
            }

            // Recomputed against ClientSize once the rows exist, so column 0 again fills the
            // remaining width, with no spare margin this time.
            netFlexGridRockToProduce.Cols[0].WidthDisplay =
                netFlexGridRockToProduce.ClientSize.Width - netFlexGridRockToProduce.Cols[1].WidthDisplay - netFlexGridRockToProduce.Cols[2].WidthDisplay;

            // The grid's Height is read again right after this call, and the change this call
            // causes is what resizes the whole control.
            netFlexGridRockToProduce.SetMaximumSize(new Size(Width, netFlexGridRockToProduce.Rows[netFlexGridRockToProduce.Rows.Count - 1].Bottom + 4));
            netFlexGridRockToProduce.OnRowColChanged(0);

            int heightChange = netFlexGridRockToProduce.Height - HeigthBefore;
            if (heightChange != 0 && RockTypeCountChangedEvent != null) {
                RockTypeCountChangedEvent(TheSettings.RockAmounts.Count);
            }

            Height += heightChange;
        }

        /// <summary>
        /// Coming from the detailed layout, this cuts the grid to the header plus two rows, drops
        /// the Edit column, fixes column 0 so the ore and waste names cannot be edited, and clears
        /// the leftover cell styles in rows 1 and 2.
        /// </summary>
        private void PrintEasyRockInfo() {
            int HeigthBefore = netFlexGridRockToProduce.Height;

            if (netFlexGridRockToProduce.Cols.Count == 3) {
                netFlexGridRockToProduce.Rows.Count = 3;
                netFlexGridRockToProduce.Cols.Count = 2;
                netFlexGridRockToProduce.GetCellRange(1, 0, 2, 1).Clear(ClearFlags.Style);
                netFlexGridRockToProduce.Cols.Fixed = 1;

                netFlexGridRockToProduce.Cols[0].WidthDisplay = netFlexGridRockToProduce.Width - (netFlexGridRockToProduce.Cols[1].WidthDisplay + 4);
                buttonAddRock.Visible = false;
            }


            // These writes raise CellChanged; both callers mute EnableDirtyFlag first, so the
            // values are not written back into the settings.
            for (int i = 0; i < 2; i++) {
                netFlexGridRockToProduce[i + 1, 0] = RockTypes[i];
                netFlexGridRockToProduce[i + 1, 1] = TheSettings.RockEasyAmounts[i, 0];
            }

            netFlexGridRockToProduce.SetMaximumSize(new Size(netFlexGridRockToProduce.Width, netFlexGridRockToProduce.Rows[netFlexGridRockToProduce.Rows.Count - 1].Bottom + 4));
            netFlexGridRockToProduce.OnRowColChanged(0);


            int heightChange = netFlexGridRockToProduce.Height - HeigthBefore;
            if (heightChange != 0 && RockTypeCountChangedEvent != null) {
                RockTypeCountChangedEvent(2);
            }
            Height += heightChange;
        }

        /// <summary>
        /// A null row appends a new row. Column 0 ends up holding the GUID, because the second
        /// assignment overwrites the name, and the DataMap from Init turns that GUID back into a
        /// name on screen. UserData links the row to its profile; its RemoveButton starts null, so
        /// the button is created when the cell is first drawn.
        /// </summary>
        private void PrintRockInfoRow(RockProfileInfo rpi, Row row) {
            if (row == null) {
                row = netFlexGridRockToProduce.Rows.Add();
            }
            row[0] = rpi.Name;
            row[0] = rpi.Rock.GUID;
            row[1] = rpi.RelativeAmount;
            row.UserData = new RockInfoForRow(rpi);
        }

		/// <summary>
		/// True, if the user has changed information in the control.
		/// </summary>
		/// <value></value>
		public bool Dirty {
			get {
				return dirty;
			}
		}

        public RockAmountSettings TheSettings {
			get {
				return theSettings;
			}
		}

        /// <summary>
        /// Changing this only swaps the label text; the new text carries no trailing colon, unlike
        /// the designer default.
        /// </summary>
        public bool UseAsRequestControl {
            get {
                return useAsRequestControl;
            }
            set {
                if (useAsRequestControl != value) {
                    useAsRequestControl = value;
                    if (useAsRequestControl) {
                        labelRockToProduce.Text = "Rock to request";
                    }
                    else {
                        labelRockToProduce.Text = "Rock to produce";
                    }
                }
            }
        }

        #region Event Handlers
        /// <summary>
        /// Adds a profile for the first defined rock, which throws if none is defined. The row is
        /// appended directly rather than redrawing the whole grid, and the control grows by the
        /// grid's change in height.
        /// </summary>
        private void buttonAddRock_Click(object sender, EventArgs e) {
            EnableDirtyFlag = false;

            RockProfileInfo profile = new RockProfileInfo(ModelDataHolder.DefinedRockProperties[0]);
            this.TheSettings.RockAmounts.Add(profile);
            PrintRockInfoRow(profile, null);
            int HeigthBefore = netFlexGridRockToProduce.Height;

            netFlexGridRockToProduce.SetMaximumSize(new Size(netFlexGridRockToProduce.Width, netFlexGridRockToProduce.Rows[netFlexGridRockToProduce.Rows.Count - 1].Bottom + 4));
            netFlexGridRockToProduce.OnRowColChanged(0);

            int heightChange = netFlexGridRockToProduce.Height - HeigthBefore;
            Height += heightChange;

            EnableDirtyFlag = true;
            dirty = true;
        }

		private void ControlValueChanged( object sender, EventArgs e) {
			dirty = true;
		}

        private void netFlexGridRockToProduce_CellChanged(object sender, RowColEventArgs e) {
            // Skips the header row and any fixed column; in the easy layout column 0 is fixed, so
            // only the amount column gets through.
            if (EnableDirtyFlag == true && e.Row > 0 && e.Col >= netFlexGridRockToProduce.Cols.Fixed) {
                int intvalue;
                if (netFlexGridRockToProduce.Cols.Count == 2) {
                    switch (e.Col) {
                        case 1:
                            try {
                                intvalue = Convert.ToInt32(netFlexGridRockToProduce[e.Row, e.Col]);
                                // Grid row r maps to easy slot r - 1. A value that Convert.ToInt32
                                // rejects is swallowed, the setting keeps its old number, and the
                                // control is still marked dirty below.
                                TheSettings.RockEasyAmounts[e.Row - 1, 0] = intvalue;
                            }
                            catch {

                            }
                            break;
                    }
                }
                else {
                    RockInfoForRow irow = (RockInfoForRow)netFlexGridRockToProduce.Rows[e.Row].UserData;
                    RockProfileInfo rock = irow.RockInfo;
                    int amount = 0;

                    switch (e.Col) {
                        case 0:
                            // Through the DataMap, column 0 yields the chosen rock's GUID, which
                            // is resolved to the matching rock profile.
                            Guid rockguid = (Guid)netFlexGridRockToProduce[e.Row, e.Col];
                            rock.Rock = ModelDataHolder.DefinedRockProperties.FindProfile(rockguid);
                            break;
                        case 1:
                            try {
                                amount = Convert.ToInt32(netFlexGridRockToProduce[e.Row, e.Col]);
                                rock.RelativeAmount = amount;
                            }
                            catch {

                            }
                            break;
                    }

                }
                dirty = true;
            }
        }

        /// <summary>
        /// Reached two ways. A user click (flag true) copies Checked into the settings, mutes the
        /// flag while redrawing, and marks the control dirty. A call from LoadData (flag false)
        /// only redraws from the stored UseEasyRock.
        /// </summary>
        private void checkBoxEasyRock_CheckedChanged(object sender, EventArgs e) {
            bool EnableDirtyFlagValue = EnableDirtyFlag;

            if (EnableDirtyFlagValue == true) {
                EnableDirtyFlag = false;
                TheSettings.UseEasyRock = checkBoxEasyRock.Checked;
            }

            if (TheSettings.UseEasyRock) {
                PrintEasyRockInfo();
            }
            else {
                PrintRockInfo();
            }

            if (EnableDirtyFlagValue == true) {
                dirty = true;
                EnableDirtyFlag = true;
            }
        }
        #endregion
        #region C1FlexGrid handlers
        /// <summary>
        /// Draws a real Button over each Edit cell in the data rows. The easy layout has no column
        /// 2, so this never fires there.
        /// </summary>
        private void netFlexGridRockToProduce_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e) {
            if (e.Row > 0 && e.Col == 2) {
                e.DrawCell();
                Button tmpButton = null;
                RockInfoForRow irow = (RockInfoForRow)netFlexGridRockToProduce.Rows[e.Row].UserData;

                if (irow.RemoveButton == null) {
                    tmpButton = new Button();
                    tmpButton.Text = "";
                    tmpButton.Image = (Image)imageList1.Images[0];
                    irow.RemoveButton = tmpButton;
                    // RockInfoForRow is a struct, so reading UserData unboxes a copy; the copy
                    // holding the new button must be stored back, or a second button would be
                    // created on the next draw.
                    netFlexGridRockToProduce.Rows[e.Row].UserData = irow;
                    ((C1FlexGrid)sender).Controls.Add(tmpButton);
                    tmpButton.BackColor = SystemColors.Control;
                    tmpButton.Click += new EventHandler(CellButton_Click);
                }
                else {
                    tmpButton = ((RockInfoForRow)netFlexGridRockToProduce.Rows[e.Row].UserData).RemoveButton;
                }

                Rectangle r = ((C1FlexGrid)sender).GetCellRect(e.Row, e.Col, false);
                tmpButton.Location = new Point(r.Left, r.Top);
                tmpButton.Size = new Size(r.Width, r.Height);
                // The Tag is refreshed on every draw, so after a row is removed and the rows below
                // shift up, it holds the button's current row.
                tmpButton.Tag = new Point(e.Col, e.Row);
                e.Handled = true;
            }
        }


        /// <summary>
        /// The grid row in Tag.Y is one more than the settings index because of the header row; for
        /// example, grid row 3 removes RockAmounts[2]. On confirmation the control shrinks by the
        /// removed row's height, and Dirty is set whichever answer is given.
        /// </summary>
        private void CellButton_Click(object sender, EventArgs e) {
            Point position = (Point)((Button)sender).Tag;
            RockProfileInfo rock2 = ((RockInfoForRow)netFlexGridRockToProduce.Rows[position.Y].UserData).RockInfo;

            if (MessageBox.Show(string.Format("Do you want to delete rock {0}?", rock2.Name),
                "Delete rock", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
                int rowheight = netFlexGridRockToProduce.Rows[position.Y].HeightDisplay;
                TheSettings.RockAmounts.RemoveAt(position.Y - 1);
                netFlexGridRockToProduce.Rows.Remove(position.Y);
                ((Button)sender).Dispose();

                Height -= rowheight;
            }
            
            dirty = true;
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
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
            this.netFlexGridRockToProduce.ColumnInfo = "3,0,0,0,0,85,Columns:0{Width:80;Caption:\"Rock\";}\t1{Width:35;Caption:\"(%)\";Style:\"" +
                "DataType:System.Int32;TextAlign:RightCenter;\";}\t2{Width:40;Caption:\"Edit\";}\t";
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
    }

    /// <summary>
    /// Pairs a row's rock profile with its lazily created remove button, and is stored boxed in
    /// Row.UserData.
    /// </summary>
    public struct RockInfoForRow {
        public RockProfileInfo RockInfo;
        public Button RemoveButton;

        public RockInfoForRow(RockProfileInfo rpi) {
            RockInfo = rpi;
            RemoveButton = null;
        }
    }
}
