/*
 * Provides an editor for the shotcrete types and amounts used at a section, backed by a grid with
 * one row per CementInfo. LoadData fills the grid. Cell edits are parsed back into each row's
 * CementInfo held in the row's RowInfo UserData, and SaveData collects those objects in row order.
 * The enableEvents flag is shared by every path that writes cells, so writes made by the code
 * itself are not treated as user edits. Load relies on ModelData already being set by LoadData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SimDataStorage;
using C1.Win.C1FlexGrid;

namespace MineSimulator.Controls
{
    public partial class ShotcreteAmount : UserControl
    {
        /// <summary>
        /// Stays false until LoadData finishes and is turned off while the code writes cells
        /// itself, so CellChanged and Dirty react only to user edits.
        /// </summary>
        private bool enableEvents = false;
        protected SyvoLia.Baseclasses.ModelDataHolder ModelData;
        /// <summary>
        /// Set to true by OnControlValueChanged, but only while enableEvents is true; nothing in
        /// this class resets it.
        /// </summary>
        public bool Dirty = false;
        /// <summary>
        /// Maps each shotcrete Guid to its display name; it becomes the data map of column 0.
        /// </summary>
        Dictionary<Guid, string> cementTypes;
        /// <summary>
        /// Holds the most recent help popup; frm_LostFocus closes whichever form is stored here.
        /// </summary>
        private Form frm;

        public ShotcreteAmount()
        {
            InitializeComponent();
            init();
        }

        private void init()
        {
        }

        /// <summary>
        /// Clears the grid back to its single header row, then appends one row per entry. With a
        /// null array it only refreshes the grid through OnRowColChanged(0). Events are enabled
        /// only at the end, so loading never sets Dirty.
        /// </summary>
        public void LoadData(SyvoLia.Baseclasses.ModelDataHolder modelData, SyvoLia.Baseclasses.CementInfo[] cementInformation)
        {
            this.ModelData = modelData;
            netFlexGridCement.Rows.Count = 1;
            
            if (cementInformation != null)
                for (int i = 0; i < cementInformation.Length; ++i)
                    printCementInfoRow(cementInformation[i], null);
            else
                netFlexGridCement.OnRowColChanged(0);

            this.enableEvents = true;
        }

        /// <summary>
        /// Row 0 is the header, so data row i goes to index i - 1, and a grid with only the header
        /// yields a null array. Values come from the RowInfo objects already updated by
        /// CellChanged, not from the cell text. error is never filled, so this always returns true.
        /// </summary>
        public bool SaveData(out SyvoLia.Baseclasses.CementInfo[] cementData, out String error)
        {
            error = "";
            if (netFlexGridCement.Rows.Count == 1)
                cementData = null;
            else
            {
                cementData = new SyvoLia.Baseclasses.CementInfo[netFlexGridCement.Rows.Count - 1];
                CementFillInfo tbInfo = null;
                for (int i = 1; i < netFlexGridCement.Rows.Count; ++i)
                {
                    tbInfo = ((RowInfo)netFlexGridCement.Rows[i].UserData).CementInfo;
                    cementData[i - 1] = tbInfo.CementInfo;
                }
            }

            return string.IsNullOrEmpty(error);
        }

        /// <summary>
        /// With a null row it appends a grid row and builds its remove button; otherwise it reuses
        /// that row's RowInfo. In both cases it writes the three cells. It sets enableEvents to
        /// true on exit whatever it was on entry.
        /// </summary>
        private void printCementInfoRow(SyvoLia.Baseclasses.CementInfo ci, Row row)
        {
            enableEvents = false;
            RowInfo ri;

            if (row == null)
            {
                int oldHeight = netFlexGridCement.Height;
                row = netFlexGridCement.Rows.Add();
                // Limits the grid height to the control's free space or the last row's bottom plus
                // 10, whichever is smaller. For example, with ClientSize.Height 101 and Top 27 the
                // free space is 70; if the last row ends at 38, the height becomes 48.
                int newHeight = this.ClientSize.Height - netFlexGridCement.Top - 4;
                if (newHeight > (netFlexGridCement.Rows[netFlexGridCement.Rows.Count - 1].Bottom + 10))
                    newHeight = netFlexGridCement.Rows[netFlexGridCement.Rows.Count - 1].Bottom + 10;
                netFlexGridCement.SetMaximumSize(new Size(this.Width - 16, newHeight));
                this.netFlexGridCement.OnRowColChanged(0);
                oldHeight = this.netFlexGridCement.Height - oldHeight;
                ri = new RowInfo(new CementFillInfo(ci));
                ri.RemoveButton = new Button();
                ri.RemoveButton.Text = "";
                // The button is laid over the column 3 cell. Its Tag holds (column, row), which
                // cellButton_Click uses to find the row, so the tag must be renumbered whenever
                // rows above it are removed.
                Rectangle r = netFlexGridCement.GetCellRect(row.SafeIndex, 3, false);
                ri.RemoveButton.Location = new Point(r.Left, r.Top);
                ri.RemoveButton.BackColor = SystemColors.Control;
                ri.RemoveButton.Size = new Size(r.Width, r.Height);
                ri.RemoveButton.Tag = new Point(3, row.SafeIndex);
                ri.RemoveButton.Image = this.imageList1.Images[0];
                ri.RemoveButton.Click += new EventHandler(cellButton_Click);
                this.netFlexGridCement.Controls.Add(ri.RemoveButton);
                row.UserData = ri;
            }
            else
            {
                ri = (RowInfo)((Row)row).UserData;
                ri.TheObject = ci;
            }

            row[0] = ci.CementGuid;
            row[1] = ci.Chans2Use;
            // Shown in the model's volume-per-distance units, rounded to 2 decimals; CellChanged
            // converts edits back to litres per meter.
            row[2] = Math.Round(ModelData.Settings.Convert2BigVolumePerSmallDistanceFromLitresPerMeter(ci.LitresPerMeter), 2);

            this.OnControlValueChanged(netFlexGridCement, null);
            this.enableEvents = true;
        }

        private void OnControlValueChanged(object sender, EventArgs e)
        {
            if (enableEvents)
                Dirty = true;
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            SyvoLia.Baseclasses.CementInfo ci = new SyvoLia.Baseclasses.CementInfo(Guid.Empty, 1d);
            printCementInfoRow(ci, null);
            OnControlValueChanged(sender, e);
        }

        /// <summary>
        /// Ignores the header row and any writes made while enableEvents is false. When an edit
        /// cannot be parsed, the value stored in CementInfo is written back with events off.
        /// </summary>
        private void netFlexGridCement_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (enableEvents)
                if (e.Row > 0)
                {
                    CementFillInfo tbInfo = ((RowInfo)netFlexGridCement.Rows[e.Row].UserData).CementInfo;
                    switch (e.Col)
                    {
                        case 0: // Type
                            try
                            {
                                // The cast throws when the cell does not hold a Guid. The whole
                                // row is then rewritten from the stored info, and
                                // printCementInfoRow itself turns events back on.
                                Guid cementGuid = (Guid)netFlexGridCement[e.Row, e.Col];
                                tbInfo.CementInfo.CementGuid = cementGuid;
                            }
                            catch
                            {
                                this.enableEvents = false;
                                printCementInfoRow(tbInfo.CementInfo, netFlexGridCement.Rows[e.Row]);
                                this.enableEvents = true;
                            }
                            break;
                        case 1: // Chans to use
                            try
                            {
                                int chans2Use = Convert.ToInt32(netFlexGridCement[e.Row, e.Col]);
                                tbInfo.CementInfo.Chans2Use = chans2Use;
                            }
                            catch
                            {
                                this.enableEvents = false;
                                netFlexGridCement[e.Row, e.Col] = tbInfo.CementInfo.Chans2Use;
                                this.enableEvents = true;
                            }
                            break;
                        case 2: // Amount per meter
                            try
                            {
                                // After conversion to litres per meter, the int cast truncates the
                                // value, so 12.9 is stored as 12.
                                double maxNoBolts = Convert.ToDouble(netFlexGridCement[e.Row, e.Col]);
                                maxNoBolts = ModelData.Settings.Convert2LitresPerMeterFromBigVolumePerSmallDistance(maxNoBolts);
                                tbInfo.CementInfo.LitresPerMeter = (int)maxNoBolts;
                            }
                            catch
                            {
                                this.enableEvents = false;
                                netFlexGridCement[e.Row, e.Col] = tbInfo.CementInfo.LitresPerMeter * ModelData.Settings.FactorKilos2Tonnes;
                                this.enableEvents = true;
                            }
                            break;
                    }                    
                    OnControlValueChanged(sender, null);
                }
        }

        private void pictureBoxHelp_Click(object sender, EventArgs e)
        {
            // Opens a borderless yellow popup at the mouse position. It closes when it loses focus
            // or when its label is clicked.
            this.frm = new Form();
            this.frm.FormBorderStyle = FormBorderStyle.None;
            this.frm.BackColor = Color.LightYellow;
            this.frm.StartPosition = FormStartPosition.Manual;
            Label lb = new Label();
            lb.Dock = DockStyle.Fill;
            lb.Text = "Specify the type of shotcrete to be used and the application percentage.\n" + 
                      "When only one shotcrete type exist, the application should be 100%\n" +
                      "If several shotcrete types exist, only one is selected each time shotcrete shall be performed\n" +
                      "Specify the amount of shotcrete it requires per meter of developed drift.";
            this.frm.Controls.Add(lb);
            this.frm.LostFocus += new EventHandler(frm_LostFocus);
            lb.Click += new EventHandler(frm_LostFocus);
            this.frm.Size = lb.Size;
            this.frm.Height = 110;
            Point gg = Control.MousePosition;
            frm.Location = gg;
            frm.Show();    
        }

        private void cellButton_Click(object sender, EventArgs e)
        {
            // The Y of the Tag is the grid row index that was set when the button was created or
            // last renumbered.
            int r = ((Point)((Button)sender).Tag).Y;
            SimDataStorage.CementFillInfo cement = ((SimDataStorage.RowInfo)(this.netFlexGridCement.Rows[r].UserData)).CementInfo;
            int oldHeight = netFlexGridCement.Height;
            netFlexGridCement.Rows.Remove(r);
            this.netFlexGridCement.Controls.Remove((Button)sender);
            ((Button)sender).Dispose();
            // Rows below the removed one move up by one. Removing row 2 of rows 1 to 4 moves old
            // rows 3 and 4 to indices 2 and 3, and their tags become (3,2) and (3,3).
            for (int i = r; i < netFlexGridCement.Rows.Count; ++i)
                ((SimDataStorage.RowInfo)this.netFlexGridCement.Rows[i].UserData).RemoveButton.Tag = new Point(3, i);
            OnControlValueChanged(netFlexGridCement, e);
            netFlexGridCement.OnRowColChanged(0);
            oldHeight = netFlexGridCement.Height - oldHeight;
        }

        private void frm_LostFocus(object sender, EventArgs e)
        {
            frm.Close();
        }

        /// <summary>
        /// Builds the label text from the model's unit strings. It also fills the column 0 map,
        /// with Guid.Empty shown as "Any" first and then each defined shotcrete material. Any
        /// exception is swallowed, for example a duplicate GUID in Add, and the steps after the
        /// failing one are then skipped.
        /// </summary>
        private void ShotcreteAmount_Load(object sender, EventArgs e)
        {
            try
            {
                this.labelCementAmount.Text = string.Format(MineSim.CementAmount_Text, ModelData.Settings.CubicString, ModelData.Settings.SmallDistanceUnitString);
                this.cementTypes = new Dictionary<Guid, string>();
                this.cementTypes.Add(Guid.Empty, "Any");
                List<SyvoLia.Baseclasses.MaterialInfo> cements = SyvoLia.Baseclasses.ModelDataHolder.DefinedMaterials.FindMaterial(SyvoLia.Baseclasses.MaterialInfo.MaterialType.Shotcrete);
                for (int i = 0; i < cements.Count; ++i)
                    this.cementTypes.Add(cements[i].GUID, cements[i].Name);
                this.netFlexGridCement.Cols[0].DataMap = this.cementTypes;
                this.netFlexGridCement.Cols[0].DataType = typeof(Guid);
                this.toolTip1.SetToolTip(this.buttonNew, "Creates a new shotcrete type to use at the section. Several cement types can be selected.");
                this.toolTip1.SetToolTip(this.netFlexGridCement, "All possible shotcrete types that can be used. Select the application percent for the possibility to use a certain shotcrete type.");
            }
            catch 
            { }
        }
    }
}
