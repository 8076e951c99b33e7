/*
 * Lets the user edit the list of defined minerals in a grid, one row per mineral with columns for
 * name, measure unit and value per kilo. LoadData puts a copy of the model's minerals into a
 * working list, and PrintMineralInfo writes each one into a row. Each row carries a RowInfo
 * holding its MineralInfo and, unless the AlraRa feature is present, a remove button over column
 * 3. Only user edits mark the form dirty, because programmatic cell writes run with EnableEvents
 * off. Verify checks every data row. SaveData rebuilds the working list from the rows and hands it
 * to the save callback.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SimCore;
using SyvoLia;
using SimDataStorage;
using SyvoLia.Baseclasses;
using CodeSupport;

namespace MineSimulator.Forms
{
    public class MineralForm : SubScreenBase
    {
        /// <summary>
        /// Working list: either the clone of ModelDataHolder.DefinedMinerals or a new empty list.
        /// SaveData clears it and refills it from the grid rows before passing it to the callback.
        /// </summary>
        private MineralList TheMineralList;
        NETFlexGrid.NETFlexGrid netFlexGridMinerals;
        /// <summary>
        /// Maps each MeasurementTypeEnum value to its display text. It is used as the DataMap of
        /// column 1, so the grid shows unit text while the cell holds the enum.
        /// </summary>
        System.Collections.Hashtable MeasureUnitTable = new Hashtable();
        System.Windows.Forms.Label labelInfo;

        #region Callback

        public delegate void SaveMineralInformationDelegate(MineralList list);
        /// <summary>
        /// Called at the end of SaveData with the rebuilt list. The constructor rejects null, so
        /// SaveData calls it without a check.
        /// </summary>
        SaveMineralInformationDelegate SaveMineralInformationCallback;

        #endregion

        public MineralForm(MineralList list, ModelDataHolder modelData, SaveMineralInformationDelegate callback)
          : base(FormTypeEnum.MineralForm)
        {
            InitializeComponent();

            // ModelData must be set before Init, because SetUnitSystemData reads
            // ModelData.Settings.Unit to choose the unit text.
            ModelData = modelData;

            // The throw comes after InitializeComponent, so the controls already exist when
            // construction fails.
            if (callback == null)
            {
                throw new Exception("The save callback for the mineral form cannot be null!");
            }

            SaveMineralInformationCallback = callback;

            Init();
            LoadData(modelData);
        }

        #region Component Designer generated code
        private System.Windows.Forms.Label labelMineralProfiles;
        private ExtendedPanel.ExtendedPanel panelControls;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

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

        private void Init()
        {
            // With this feature present the grid is read-only, and PrintMineralInfo also creates
            // no remove buttons.
            if (CodeUtil.HasFeature(Feature.FeatureEnum.AlraRa) == true)
            {
                netFlexGridMinerals.AllowEditing = false;
            }

            formName = MineSim.MineralForm_MainCaption;
            BackColor         = DataStorage.Instance.BackgroundColor;
            panelControls.BackColor = DataStorage.Instance.FrameBackgroundColor;

            // Columns 0 to 2 map to Name, MeasurementType and ValuePerKiloInSetCurrency. Column 3
            // holds only the remove buttons.
            this.netFlexGridMinerals.Cols[0].Caption = MineSim.MineralForm_MineralName_Text;
            this.netFlexGridMinerals.Cols[1].Caption = MineSim.MineralForm_MeasureUnit_Text;
            this.netFlexGridMinerals.Cols[2].Caption = MineSim.MineralForm_ValuePerKilo;

            // Fills MeasureUnitTable before it becomes the DataMap of column 1.
            SetUnitSystemData();
            
			this.netFlexGridMinerals.Cols[1].DataType = typeof(MineralInfo.MeasurementTypeEnum);
			this.netFlexGridMinerals.Cols[1].DataMap = MeasureUnitTable;
        }

        public override void LoadData(ModelDataHolder modelData)
        {
            base.LoadData(modelData);

            // When the model defines minerals, a clone replaces the working list and the grid is
            // refilled. Otherwise the existing working list is shown again, or on first load an
            // empty list is created and the grid is left as is.
            if (ModelDataHolder.DefinedMinerals != null)
            {
                TheMineralList = (MineralList)SyvoLia.Baseclasses.Cloner.Clone(ModelDataHolder.DefinedMinerals);
                FillMineralsList(TheMineralList);
            }
            else
            {
                if (TheMineralList == null)
                {
                    TheMineralList = new MineralList();
                }
                else
                {
                    FillMineralsList(TheMineralList);
                }
            }

            // Loading does not count as an edit, so a later SaveData with no user changes returns
            // at once.
            dirty = false;
        }

        public override bool Verify(out string Error)
        {
            Error = "";

            MineralInfo mineral = null;
            string error;
            object val = null;

            // check rows
            for (int r = netFlexGridMinerals.Rows.Fixed; r < netFlexGridMinerals.Rows.Count-1; r++)
            {
                // The loop runs from the first non-fixed row to Count-2, leaving out the last row,
                // which with AllowAddNew is the grid's new-row placeholder. Rows still marked
                // IsNew are skipped as well.
                if (netFlexGridMinerals.Rows[r].IsNew == false)
                {
                    error = "";
                    if (netFlexGridMinerals.Rows[r].UserData != null)
                    {
                        // For rows with a RowInfo, the checks below write the cell values straight
                        // into that row's mineral object, even before SaveData runs.
                        mineral			= (MineralInfo)((RowInfo)netFlexGridMinerals.Rows[r].UserData).TheObject;
                    }
                    else
                    {
                        // A row without UserData gets a throwaway MineralInfo(-1) that is used
                        // only for checking.
                        mineral = new MineralInfo(-1);
                    }

                    val = netFlexGridMinerals[r, 0];
                    // Checks are nested, so the first bad cell stops the later checks for that
                    // row. Messages use r+1, so grid row 1 is reported as row 2.
                    if (val == null) error += String.Format("At row {0}, the mineral name is invalid", r+1);
                    else
                    {
                        mineral.Name = Convert.ToString(val);

                        val = netFlexGridMinerals[r, 1];
                        if (val == null) error += String.Format("At row {0}, the mineral measure type is invalid", r+1);
                        else
                        {
                            // Column 1 holds an enum value through the DataMap and is converted
                            // via int.
                            mineral.MeasurementType = (MineralInfo.MeasurementTypeEnum)Convert.ToInt32(val);

                            val = netFlexGridMinerals[r, 2];
                            double value;
                            if (val == null || !double.TryParse(Convert.ToString(val), out value)) error += String.Format("At row {0}, the mineral value is invalid", r+1);
                            else
                            {
                                mineral.ValuePerKiloInSetCurrency = Convert.ToDouble(val);
                            }
                        }
                    }

                    // The mineral's own Verify runs only when all three cells were read
                    // successfully.
                    if (error == "")
                    {
                        if (mineral.Verify(out error) == false)
                        {
                            Error += String.Format("At row {0}, the mineral is invalid: {1}", r+1, error);
                        }
                    }
                    else
                    {
                        Error += error;
                    }
                }
            }

            // base.Verify runs only when no row failed, and it then sets Error itself.
            return (Error == "")? base.Verify(out Error) : false;
        }

        public override void SaveData()
        {
            // Without a user edit since the last load, nothing is saved and the callback is not
            // called.
            if (dirty == false) return;
            base.SaveData();

            MineralInfo mineral			= null;

            // The list is rebuilt in grid order from the same MineralInfo instances that the
            // RowInfos hold. Rows without UserData and the last row are skipped.
            TheMineralList.Clear();
			for (int r = netFlexGridMinerals.Rows.Fixed; r < netFlexGridMinerals.Rows.Count-1; r++)
			{
                if (netFlexGridMinerals.Rows[r].UserData != null)
                {
                    mineral			= (MineralInfo)((RowInfo)netFlexGridMinerals.Rows[r].UserData).TheObject;
                    TheMineralList.Add(mineral);

					mineral.Name				= Convert.ToString(netFlexGridMinerals[r,0]);
					mineral.MeasurementType		= (MineralInfo.MeasurementTypeEnum)Convert.ToInt32(netFlexGridMinerals[r,1]);
					mineral.ValuePerKiloInSetCurrency	= Convert.ToDouble(netFlexGridMinerals[r,2]);
                }
			}

            SaveMineralInformationCallback(TheMineralList);
        }

        private void FillMineralsList(MineralList list)
        {
            // One row is left, the fixed header row set up in InitializeComponent. Each mineral is
            // then appended below it.
            netFlexGridMinerals.Rows.Count = 1;

			for (int i = 0; i < list.Count; i++)
			{
				PrintMineralInfo(list[i], null);
			}
        }

        /// <summary>
        /// With row null, a new row is appended. A row without UserData, as passed by BeforeAddRow,
        /// gets a new RowInfo. A row that already has one just has its mineral replaced. Cell
        /// values are then written in all three cases.
        /// </summary>
        private void PrintMineralInfo(MineralInfo mineral, Row row)
        {
            // create new
            if (row == null || row.UserData == null)
            {
                if (row == null)
                    row = netFlexGridMinerals.Rows.Add();

                RowInfo rowInfo         = new RowInfo(mineral);

                // create an X button control            
                if (CodeUtil.HasFeature(Feature.FeatureEnum.AlraRa) == false)
                {
                    rowInfo.RemoveButton = new Button();
                    rowInfo.RemoveButton.Text = "";
                    // The button covers the cell in column 3 of this row. Its Tag stores (column,
                    // row index) so that cellButton_Click can find the row.
                    Rectangle rec = netFlexGridMinerals.GetCellRect(row.SafeIndex, 3, false);
                    rowInfo.RemoveButton.Location = new Point(rec.Left, rec.Top);
                    rowInfo.RemoveButton.BackColor = SystemColors.Control;
                    rowInfo.RemoveButton.Size = new Size(rec.Width, rec.Height);
                    rowInfo.RemoveButton.Tag = new Point(3, row.SafeIndex);
                    rowInfo.RemoveButton.Image = MineSim.deleteico;
                    rowInfo.RemoveButton.Click += new EventHandler(cellButton_Click);
                    netFlexGridMinerals.Controls.Add(rowInfo.RemoveButton);
                }
                
                row.UserData = rowInfo;
            }
            // update row
            else
            {
                RowInfo rowInfo = (RowInfo)row.UserData;
                rowInfo.TheObject = mineral;
            }

            // With events off, CellChanged does not set dirty for these programmatic writes.
            EnableEvents  = false;

            row[0] = mineral.Name;
            row[1] = mineral.MeasurementType;
            row[2] = mineral.ValuePerKiloInSetCurrency;

            EnableEvents  = true;        
        }
        
		private void SetUnitSystemData()
		{
			this.MeasureUnitTable.Clear();
            // InPpm is shown as grams per ton under the metric setting and as troy ounces per ton
            // otherwise. InPct is shown as "%" in both cases.
            if (ModelData.Settings.Unit == SyvoLia.Baseclasses.GeneralSettings.UnitEnum.Metric)
			{
                this.MeasureUnitTable.Add(MineralInfo.MeasurementTypeEnum.InPpm, MineSim.General_GramsPerTon_Text);
			}
			else
			{
                this.MeasureUnitTable.Add(MineralInfo.MeasurementTypeEnum.InPpm, MineSim.General_TroyOuncePerTon_Text);
			}
			this.MeasureUnitTable.Add(MineralInfo.MeasurementTypeEnum.InPct, "%");
		}

        private void netFlexGridMinerals_CellChanged(object sender, RowColEventArgs e)
        {
            // Only changes made while EnableEvents is true, that is by the user, mark the form
            // dirty.
            if (EnableEvents)
            {
                dirty = true;
            }
        }

        private void cellButton_Click(object sender, EventArgs e)
        {
            Button btn          = (Button)sender;
            Point tag           = (Point)btn.Tag;
            
            // The row index comes from the Tag Y value, which is kept current after each removal.
            int row             = tag.Y;

            DialogResult result = MessageBox.Show(String.Format("Are you sure you want to remove the info at row {0}?", row),
				"Remove mineral info", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

            if (result == DialogResult.Yes)
            {
                // UserData is read before Remove so that the row's button can still be taken off
                // the grid afterwards.
                object removedData = netFlexGridMinerals.Rows[row].UserData;
                netFlexGridMinerals.Rows.Remove(row);
                if (removedData != null && ((RowInfo)removedData).RemoveButton != null)
                {
                    netFlexGridMinerals.Controls.Remove(((RowInfo)removedData).RemoveButton);
                }

                // Rows below the removed one move up by one, so each button's Tag and Location are
                // reset to its new index. For example, after removing row 2, the former row 3 gets
                // Tag (3, 2) and the cell rectangle of row 2.
                for (int r = row; r < netFlexGridMinerals.Rows.Count; r++)
                {
                    if (netFlexGridMinerals.Rows[r].UserData != null)
                    {
                        ((RowInfo)netFlexGridMinerals.Rows[r].UserData).RemoveButton.Tag = new Point(3, r);
                        Rectangle rec = netFlexGridMinerals.GetCellRect(r, 3, false);
                        ((RowInfo)netFlexGridMinerals.Rows[r].UserData).RemoveButton.Location = new Point(rec.Left, rec.Top);
                    }
                }

                ControlValueChanged();
            }
        }

        /// <summary>
        /// Creates the panel, labels and grid, allows new rows in the grid, and wires CellChanged,
        /// BeforeAddRow and AfterAddRow.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MineralForm));
            this.labelMineralProfiles = new System.Windows.Forms.Label();
            this.panelControls = new ExtendedPanel.ExtendedPanel();
            this.netFlexGridMinerals = new NETFlexGrid.NETFlexGrid();
            this.labelInfo = new System.Windows.Forms.Label();
            this.panelControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMinerals)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMineralProfiles
            // 
            this.labelMineralProfiles.Location = new System.Drawing.Point(14, 8);
            this.labelMineralProfiles.Name = "labelMineralProfiles";
            this.labelMineralProfiles.Size = new System.Drawing.Size(100, 16);
            this.labelMineralProfiles.TabIndex = 2;
            this.labelMineralProfiles.Text = "Minerals";
            // 
            // panelControls
            // 
            this.panelControls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControls.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(255)))));
            this.panelControls.BorderColor = System.Drawing.Color.Gray;
            this.panelControls.CaptionColorOne = System.Drawing.Color.White;
            this.panelControls.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelControls.CaptionTextColor = System.Drawing.Color.Black;
            this.panelControls.Controls.Add(this.labelInfo);
            this.panelControls.Controls.Add(this.labelMineralProfiles);
            this.panelControls.Controls.Add(this.netFlexGridMinerals);
            this.panelControls.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelControls.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelControls.Location = new System.Drawing.Point(8, 8);
            this.panelControls.Name = "panelControls";
            this.panelControls.ShowCaption = false;
            this.panelControls.Size = new System.Drawing.Size(528, 224);
            this.panelControls.TabIndex = 1;
            // 
            // netFlexGridMinerals
            // 
            this.netFlexGridMinerals.AllowAddNew = true;
            this.netFlexGridMinerals.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridMinerals.AutoAdjustSize = false;
            this.netFlexGridMinerals.AutoClipboard = true;
            this.netFlexGridMinerals.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataAndRowHeaders;
            this.netFlexGridMinerals.ColumnInfo = resources.GetString("netFlexGridMinerals.ColumnInfo");
            this.netFlexGridMinerals.EnableContextMenu = true;
            this.netFlexGridMinerals.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridMinerals.Location = new System.Drawing.Point(17, 27);
            this.netFlexGridMinerals.Name = "netFlexGridMinerals";
            this.netFlexGridMinerals.Rows.Count = 1;
            this.netFlexGridMinerals.Rows.DefaultSize = 17;
            this.netFlexGridMinerals.Size = new System.Drawing.Size(308, 182);
            this.netFlexGridMinerals.TabIndex = 3;
            this.netFlexGridMinerals.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMinerals_CellChanged);
            this.netFlexGridMinerals.BeforeAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMinerals_BeforeAddRow);
            this.netFlexGridMinerals.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMinerals_AfterAddRow);
            // 
            // labelInfo
            // 
            this.labelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelInfo.Location = new System.Drawing.Point(348, 27);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(163, 123);
            this.labelInfo.TabIndex = 4;
            this.labelInfo.Text = "The value per kilo is treated as the price in the current selected currency. This" +
    " value is not converted between currencies when the currency is changed.";
            // 
            // MineralForm
            // 
            this.Controls.Add(this.panelControls);
            this.Name = "MineralForm";
            this.Size = new System.Drawing.Size(544, 240);
            this.panelControls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMinerals)).EndInit();
            this.ResumeLayout(false);

        }

        private void netFlexGridMinerals_AfterAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
        }

        /// <summary>
        /// When the user starts a new row, it gets a fresh MineralInfo(-1), its RowInfo and remove
        /// button, and that mineral's default cell values.
        /// </summary>
        private void netFlexGridMinerals_BeforeAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            PrintMineralInfo(new MineralInfo(-1), netFlexGridMinerals.Rows[e.Row]);    
        }
    }
}
