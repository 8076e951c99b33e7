/*
 * Edits the mineral amounts of a mine section in a grid. Each row holds a mineral (stored as a
 * GUID, shown as a name), an amount, a unit and a remove button. LoadData fills rows through
 * PrintMineralItem, which keeps each MineralAmount in the row's RowInfo and shows weight-per-ton
 * amounts converted through Settings. CellChanged writes user edits back into that object.
 * SaveData later reads all rows into a new MineralAmountList and converts weights back to kilos
 * per ton. EnableEvents is switched off while the code writes cells itself, and LoadData must run
 * before editing because every conversion uses the Settings it stores.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using SimDataStorage;
using SyvoLia.Baseclasses;
using C1.Win.C1FlexGrid;

namespace MineSimulator.Property_boxes
{
    public class MineralsControl : UserControl
    {
        /// <summary>
        /// The values double as grid column indexes (0 mineral, 1 amount, 2 unit, 3 remove button),
        /// and CellChanged casts the column number straight to this enum.
        /// </summary>
        private enum RowIndexEnum { MineralType, Amount, MeasureUnit, RemoveButton }
        private ImageList imageList1;
        private System.ComponentModel.IContainer components;
        private Label labelMinerals;
        private Panel panel1;
        private NETFlexGrid.NETFlexGrid netFlexGridMinerals;
        protected GeneralSettings Settings;
        /// <summary>
        /// While false, CellChanged and ControlValueChanged ignore grid changes; it is cleared
        /// around every block where the code itself writes cells.
        /// </summary>
        public bool EnableEvents = true;
        /// <summary>
        /// Set by a user edit or a row removal and cleared by LoadData; SectionMinerals reads it to
        /// decide whether to save.
        /// </summary>
        public bool Dirty;
        /// <summary>
        /// Maps mineral GUID to display name and is the data map of column 0, so those cells hold a
        /// Guid but show the name; it is filled only in Init.
        /// </summary>
        private Dictionary<Guid, string> MineralsTable = new Dictionary<Guid, string>();
        #region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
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
        #endregion

        /// <summary>
        /// Init runs after InitializeComponent because it configures grid columns that
        /// InitializeComponent creates.
        /// </summary>
        public MineralsControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            Init();

        }
        private void Init()
        {
            EnableEvents = false;
            BackColor = DataStorage.Instance.BackgroundColor;
            netFlexGridMinerals.Cols[0].DataType = typeof(Guid);
            netFlexGridMinerals.Cols[0].DataMap = MineralsTable;
            // captions  
            netFlexGridMinerals.Cols[0].Caption = MineSim.Mineral_Text;
            netFlexGridMinerals.Cols[1].Caption = MineSim.MineralAmount_Text;
            netFlexGridMinerals.Cols[2].Caption = MineSim.MineralForm_MeasureUnit_Text;

            // Dictionary.Add throws on a repeated key, so the GUIDs in DefinedMinerals must be
            // distinct when the control is built.
            if (ModelDataHolder.DefinedMinerals != null)
            {
                for (int i = 0; i < ModelDataHolder.DefinedMinerals.Count; i++)
                {
                    MineralsTable.Add(ModelDataHolder.DefinedMinerals[i].GUID, ModelDataHolder.DefinedMinerals[i].Name);
                }
            }
            netFlexGridMinerals.ShowButtons = ShowButtonsEnum.Always;

            EnableEvents = true;
        }
        /// <summary>
        /// Returns null both on failure, with error set, and when no rows were saved. Rows are read
        /// only when the grid Tag is set, which ControlValueChanged does after a cell edit and a
        /// removed row does too.
        /// Otherwise the result is null.
        /// </summary>
        public MineralAmountList SaveData(out string error)
        {
            error = "";

            MineralAmountList newMineralAmounts = new MineralAmountList();

            try
            {
                string err;

                if (netFlexGridMinerals.Tag != null && !SaveMinerals(newMineralAmounts, out err))
                {
                    error += err;
                    throw new Exception(error);
                }

            }
            catch (Exception ex)
            {
                error = ex.Message;
                return null;
            }


            // An empty list becomes null, so callers store no list instead of an empty one.
            if (newMineralAmounts.Count == 0)
            {
                newMineralAmounts = null;
            }
            return newMineralAmounts;
        }

        /// <summary>
        /// Each amount is appended as a new row; rows already in the grid are not cleared first.
        /// </summary>
        public void LoadData(GeneralSettings settings, MineralAmountList mineralAmounts, bool paste)
        {

            Settings = settings;
            // Without this, the cell writes in PrintMineralItem would run CellChanged and mark the
            // control dirty during a load.
            EnableEvents = false;


            if (mineralAmounts != null)
            {
                for (int i = 0; i < mineralAmounts.Count; i++)
                {
                    PrintMineralItem(mineralAmounts[i],null);
                }

            }


            EnableEvents = true;

            Dirty = false;
        }

        /// <summary>
        /// Walks the data rows and reuses the MineralAmount kept in each row's RowInfo, or makes a
        /// new one from the column 0 GUID. It sets the object's Amount from column 1 and adds it to
        /// the list, so the returned list holds the same objects the rows keep. Example: a Percent
        /// mineral with 2.5 in the cell is stored as 2.5; a WeightPerTon value is passed through
        /// Convert2MineralKilosPerTonFromMineralWeight.
        /// </summary>
        private bool SaveMinerals(MineralAmountList mineralAmounts, out string error)
        {
            error = "";

            MineralAmount ma = null;
            object mineralAmountObj = null;
            Guid mineralId;
            double mineralAmount=0;
            
            

            // Rows.Count - 1 leaves out the last row, which in a grid with AllowAddNew set is the
            // empty row for adding entries.
            for (int r = netFlexGridMinerals.Rows.Fixed; r < netFlexGridMinerals.Rows.Count - 1; r++)
            {

                // Every saved row needs a mineral in column 0; unboxing an empty cell to Guid
                // throws, and SaveData reports that as an error.
                mineralId = (Guid)netFlexGridMinerals[r, 0];
                if ((((RowInfo)netFlexGridMinerals.Rows[r].UserData).TheObject == null))
                {
                    ma = new MineralAmount(mineralId, 0);
                }
                else
                {
                    ma = (MineralAmount)((RowInfo)netFlexGridMinerals.Rows[r].UserData).TheObject;
                }

                mineralAmountObj = netFlexGridMinerals[r, 1];
                if (mineralAmountObj == null)
                {
                    mineralAmount = 0;
                }
                else
                {

                    MineralInfo mi = ModelDataHolder.DefinedMinerals.Find(ma.MineralID);
                    switch (mi.MeasurementType)
                    {
                        case MineralInfo.MeasurementTypeEnum.Percent:
                            {
                                mineralAmount = Convert.ToDouble(mineralAmountObj);
                                break;
                            }
                        case MineralInfo.MeasurementTypeEnum.WeightPerTon:
                            {
                                // The grid shows grams or troy ounces per ton, so the value is
                                // turned back into the kilos per ton that MineralAmount stores.
                                mineralAmount = Settings.Convert2MineralKilosPerTonFromMineralWeight(Convert.ToDouble(mineralAmountObj));
                                break;
                            }
                    }
                }

                ma.Amount = mineralAmount;

                mineralAmounts.Add(ma);
            }

            return true;
        }

        /// <summary>
        /// Works in two modes. A null row, or one without UserData, gets a new RowInfo and a remove
        /// button; a row that already has one just gets its object replaced. It then writes the
        /// mineral, amount and unit cells. An empty GUID writes no cells, and a missing
        /// DefinedMinerals list removes the row.
        /// </summary>
        private void PrintMineralItem(MineralAmount ma, Row row)
        {
            if (ma != null)
            {
                if ((row == null) || (row.UserData == null))
                {
                    // new
                    if (row == null)
                    {
                        row = netFlexGridMinerals.Rows.Add();
                    }
                    RowInfo ri = new RowInfo(ma);
                    ri.RemoveButton = new Button();
                    ri.RemoveButton.Text = "";
                    // The button is a child control of the grid laid over the cell rectangle, not
                    // part of the cell. Its Location therefore has to be reset whenever rows
                    // shift, as cellButton_Click does.
                    Rectangle rect = netFlexGridMinerals.GetCellRect(row.SafeIndex, (int)RowIndexEnum.RemoveButton, false);
                    ri.RemoveButton.Location = new Point(rect.Left, rect.Top);
                    ri.RemoveButton.BackColor = SystemColors.Control;
                    ri.RemoveButton.Size = new Size(rect.Width, rect.Height);
                    // The Point stores (column, row); cellButton_Click reads Y to find which row
                    // to remove.
                    ri.RemoveButton.Tag = new Point((int)RowIndexEnum.RemoveButton, row.SafeIndex);
                    ri.RemoveButton.Image = MineSim.deleteico;
                    ri.RemoveButton.Click += new EventHandler(cellButton_Click);
                    netFlexGridMinerals.Controls.Add(ri.RemoveButton);

                    // UserData is set last, so any later call for this row takes the update
                    // branch.
                    row.UserData = ri;
                }
                else
                {
                    // update
                    RowInfo ri = (RowInfo)row.UserData;
                    ri.TheObject = ma;
                }
                MineralInfo mi = null;
                if (ma.MineralID.Equals(Guid.Empty))
                {
                    // no define mineral with empty guid, so no print.
                }
                else if (ModelDataHolder.DefinedMinerals != null)
                {
                    row[0] = ma.MineralID;
                    mi = ModelDataHolder.DefinedMinerals.Find(ma.MineralID);
                    if (mi != null)
                    {
                        switch (mi.MeasurementType)
                        {
                            case MineralInfo.MeasurementTypeEnum.WeightPerTon:
                                {
                                    // The stored kilos per ton are converted for display, and the
                                    // unit cell shows grams per ton when Settings.Unit is Metric,
                                    // otherwise troy ounces per ton.
                                    row[1] = Settings.Convert2MineralWeightFromMineralKilosPerTon(ma.Amount);
                                    if (Settings.Unit == GeneralSettings.UnitEnum.Metric)
                                        row[2] = MineSim.General_GramsPerTon_Text;
                                    else
                                        row[2] = MineSim.General_TroyOuncePerTon_Text;
                                    break;
                                }
                            case MineralInfo.MeasurementTypeEnum.Percent:
                                {
                                    row[1] = ma.Amount;
                                    row[2] = "%";
                                    break;
                                }
                        }
                    }
                }
                else
                {
                    netFlexGridMinerals.Rows.Remove(row);
                }
            }
        }

        /// <summary>
        /// Passes straight through to the grid; SectionMinerals sets it to ColorDifferent when
        /// sections disagree.
        /// </summary>
        public Color GridBackColor
        {
            get
            {
                return netFlexGridMinerals.BackColor;
            }
            set
            {
                netFlexGridMinerals.BackColor = value;
            }
        }


        /// <summary>
        /// The sender is the grid when this is called from CellChanged, so setting its Tag makes
        /// SaveData read the rows.
        /// </summary>
        private void ControlValueChanged(object sender, System.EventArgs e)
        {

            if (EnableEvents)
            {
                ((Control)sender).Tag = 1;

                Dirty = true;
            }
        }


        /// <summary>
        /// Events are off while PrintMineralItem rewrites the row, because its cell writes would
        /// otherwise re-enter this handler. Rows without UserData are skipped.
        /// </summary>
        private void netFlexGridMinerals_CellChanged(object sender, RowColEventArgs e)
        {
            if (EnableEvents)
            {
                if (netFlexGridMinerals.Rows[e.Row].UserData != null)
                {
                    EnableEvents = false;
                    RowInfo ri = (RowInfo)netFlexGridMinerals.Rows[e.Row].UserData;
                    MineralAmount ma = null;
                    if (ri.TheObject == null)
                    {
                        ma = new MineralAmount(Guid.Empty, 0);
                    }
                    else
                    {
                        ma = (MineralAmount)ri.TheObject;
                    }

                    // Only the mineral and amount columns change the object; for any other column
                    // the row is just reprinted.
                    switch ((RowIndexEnum)e.Col)
                    {
                        case RowIndexEnum.MineralType:
                            {
                                // Once the mineral changes, PrintMineralItem refreshes the amount
                                // and unit cells for the new mineral's measurement type, for
                                // example setting the unit to "%".
                                ma.MineralID = (Guid)netFlexGridMinerals[e.Row, e.Col];
                                break;
                            }
                        case RowIndexEnum.Amount:
                            {
                                // Taken only once the row's mineral is in DefinedMinerals. For
                                // weights, the entered value is converted back to kilos per ton.
                                MineralInfo mi = ModelDataHolder.DefinedMinerals.Find(ma.MineralID);
                                if (mi != null)
                                {
                                    switch (mi.MeasurementType)
                                    {
                                        case MineralInfo.MeasurementTypeEnum.Percent:
                                            {
                                                ma.Amount = (double)netFlexGridMinerals[e.Row, e.Col];
                                                break;
                                            }
                                        case MineralInfo.MeasurementTypeEnum.WeightPerTon:
                                            {
                                                ma.Amount = Settings.Convert2MineralKilosPerTonFromMineralWeight((double)netFlexGridMinerals[e.Row, e.Col]);
                                                break;
                                            }
                                    }
                                }
                                break;
                            }
                    }
                    PrintMineralItem(ma, netFlexGridMinerals.Rows[e.Row]);

                    EnableEvents = true;
                    // Called after events are back on, since ControlValueChanged does nothing
                    // while EnableEvents is false.
                    ControlValueChanged(sender, e);
                }
            }

        }

        private void cellButton_Click(object sender, EventArgs e)
        {
            // This row index is correct only because the loop below renumbers the remaining
            // buttons after each removal.
            int row = ((Point)((Button)sender).Tag).Y;

            MineralAmount ma = (MineralAmount)((RowInfo)netFlexGridMinerals.Rows[row].UserData).TheObject;

            if (MessageBox.Show(String.Format("Are you sure you want to remove the info at row {0}?", row), "Remove mineral info", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Rows below shift up by one, so their button Tags are renumbered from the removed
                // index and the buttons moved with their rows. Example: removing row 2 makes the old row 3 into row 2, and its Tag
                // becomes (RemoveButton, 2).
                netFlexGridMinerals.Rows.Remove(row);
                // The button belongs to the grid's Controls rather than to the row, so it must be
                // removed and disposed separately.
                netFlexGridMinerals.Controls.Remove((Button)sender);
                ((Button)sender).Dispose();

                // also update buton tags if deleted not last row.
                for (int i = row; i < netFlexGridMinerals.Rows.Count; i++)
                {
                    if (netFlexGridMinerals.Rows[i].UserData != null)
                    {
                        ((RowInfo)netFlexGridMinerals.Rows[i].UserData).RemoveButton.Tag = new Point((int)RowIndexEnum.RemoveButton, i);
                        Rectangle rect = netFlexGridMinerals.GetCellRect(i, (int)RowIndexEnum.RemoveButton, false);
                        ((RowInfo)netFlexGridMinerals.Rows[i].UserData).RemoveButton.Location = new Point(rect.Left, rect.Top);
                    }
                }
                // ControlValueChanged is not called here, so the Tag and Dirty are set directly so
                // that SaveData reads the remaining rows.
                netFlexGridMinerals.Tag = 1;
                Dirty = true;
            }
        }

        /// <summary>
        /// Gives each row added by the user a RowInfo and remove button before editing starts, so
        /// CellChanged finds UserData on it. The empty GUID makes PrintMineralItem write no cells.
        /// </summary>
        private void netFlexGridMinerals_BeforeAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            PrintMineralItem(new MineralAmount(Guid.Empty, 0), netFlexGridMinerals.Rows[e.Row]);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MineralsControl));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.labelMinerals = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.netFlexGridMinerals = new NETFlexGrid.NETFlexGrid();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMinerals)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // labelMinerals
            // 
            this.labelMinerals.Location = new System.Drawing.Point(12, 0);
            this.labelMinerals.Name = "labelMinerals";
            this.labelMinerals.Size = new System.Drawing.Size(200, 16);
            this.labelMinerals.TabIndex = 2;
            this.labelMinerals.Text = "Minerals";
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.netFlexGridMinerals);
            this.panel1.Controls.Add(this.labelMinerals);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(424, 268);
            this.panel1.TabIndex = 3;
            // 
            // netFlexGridMinerals
            // 
            this.netFlexGridMinerals.AllowAddNew = true;
            this.netFlexGridMinerals.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridMinerals.AutoAdjustSize = false;
            this.netFlexGridMinerals.AutoClipboard = true;
            this.netFlexGridMinerals.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataAndRowHeaders;
            this.netFlexGridMinerals.ColumnInfo = resources.GetString("netFlexGridMinerals.ColumnInfo");
            this.netFlexGridMinerals.Location = new System.Drawing.Point(15, 19);
            this.netFlexGridMinerals.Name = "netFlexGridMinerals";
            this.netFlexGridMinerals.Rows.Count = 1;
            this.netFlexGridMinerals.Rows.DefaultSize = 17;
            this.netFlexGridMinerals.Size = new System.Drawing.Size(321, 246);
            this.netFlexGridMinerals.TabIndex = 3;
            this.netFlexGridMinerals.BeforeAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMinerals_BeforeAddRow);
            this.netFlexGridMinerals.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMinerals_CellChanged);
            // 
            // MineralsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "MineralsControl";
            this.Size = new System.Drawing.Size(429, 274);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMinerals)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
