/*
 * Edits the production activity cycles attached to the VCR production module of one or more
 * locations, together with each cycle's drill length, tonnage, rock to produce and percentage per
 * turn. Loading finds or creates a VCR module per location and fills the cycle grid from the first
 * location's module. It tints the grid when a later location's cycles differ. Each data row
 * carries a RowInfo whose TheObject is the ActivityCycleInformation being edited, and two lists
 * parallel to the data rows hold per-cycle and per-activity dirty flags, so any row insert,
 * removal or move must update them in step. Edited controls are marked by a non-null Tag; a row
 * change or SaveData copies only tagged values into the shown cycle, and SaveData then writes
 * cycles back into each location's module.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using C1.Win.C1FlexGrid;
using System.Collections;
using SyvoLia.Baseclasses;
using NETFlexGrid;
#endregion
namespace MineSimulator.Property_boxes
{
	/// <summary>
	/// Property tab for the activity cycles of a VCR production module.
	/// </summary>
	public class VCRData : PropertyTab
	{
        /// <summary>
        /// Locations being edited. LoadData gives each of them a VCR module if it lacks one, and
        /// SaveData writes the cycles back into those modules.
        /// </summary>
        private List<MasterLocationData> LocationList;
        /// <summary>
        /// Cycle whose values fill the properties group box. It is set on each row change and
        /// receives the saved control values, and it is null while the trailing blank row is
        /// selected.
        /// </summary>
        private ActivityCycleInformation CurrentCycleInformation;

        /// <summary>
        /// Background for the cycle grid when the loaded locations do not share the same cycle
        /// list.
        /// </summary>
        private Color ColorDifferent = SimDataStorage.DataStorage.ColorDifferent;

        /// <summary>
        /// Maps a cycle GUID to a name and serves as the DataMap of the cycle column, so cells
        /// store a GUID but show a name and offer a drop-down. It holds the defined production
        /// cycles plus entries marked local only for cycles found just on a module.
        /// </summary>
        private SortedList ActivityCyclesMap = new SortedList();
        /// <summary>
        /// One bool array per grid data row, indexed by row minus Rows.Fixed and sized to the
        /// activity count of that row's cycle. The array of the shown cycle is handed to the base
        /// tab as ActivityDirtyFlags.
        /// </summary>
        private List<bool[]> ActivityDirtyFlagsList = new List<bool[]>();
        /// <summary>
        /// One flag per grid data row, at the same index as ActivityDirtyFlagsList. It turns true
        /// once a row's cycle is newly picked or replaced, and any true entry stops
        /// CheckAndSaveCyclesToModule from patching single activities.
        /// </summary>
        private List<bool> ActivityCycleDirtyList = new List<bool>();

        /// <summary>
        /// Grid row whose information is shown. A value of -1 forces the next row-change event to
        /// reprint even when the same row is still selected.
        /// </summary>
        private int CurrentSelectedCycle = -1;
        /// <summary>
        /// Set by any tracked control edit. A row change or SaveData then saves the shown cycle's
        /// values before moving on, and a successful SaveCycleInformation with setDirty clears it.
        /// </summary>
        private bool CurrentCycleDirty = false;
        /// <summary>
        /// Kept off while LoadData fills the grid, so the row-change handler neither saves nor
        /// reprints half-built rows.
        /// </summary>
        private bool EnableRowUpdate = true;

        /// <summary>
        /// Placeholder profile placed first in the rock combo. It is selected when a cycle's rock
        /// is not found in the combo's list.
        /// </summary>
        private RockProfile NoneRock = null;

		private System.ComponentModel.IContainer components;
        private C1.Win.C1Input.C1NumericEdit textBoxBurden;
        private System.Windows.Forms.Label labelBurden;
        private C1.Win.C1Input.C1NumericEdit textBoxLength;
        private System.Windows.Forms.Label labelLength;
        private C1.Win.C1Input.C1NumericEdit textBoxDrillLength;
        private System.Windows.Forms.Label labelDrillLength;
        private C1.Win.C1Input.C1NumericEdit textBoxTotalTon;
        private System.Windows.Forms.Label labelTotalTon;
        /// <summary>
        /// Percentage grid: a fixed header row, one row per turn with the percent in column 1 and a
        /// remove button over column 2, plus an empty trailing row while the total stays under 100.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGridAmountPerTurn;
        private Label labelAmountPerTurn;
        /// <summary>
        /// Cycle grid: a fixed header row, then one row per cycle with the GUID in column 0 and
        /// remove and edit buttons over columns 1 and 2, then a trailing empty row where a new
        /// cycle is picked.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGridActivityCycles;
        private Label labelActivityCycles;
        private ImageList imageList1;
        private GroupBox groupBoxCycleProperties;
        private Label labelInfo;
        private Label labelNumberOfSetups;
        private ComboBox comboBoxRockType;
        private Label labelRockType;
        private Button buttonMoveUp;
        private Button buttonMoveDown;

        /// <summary>
        /// Constructor for this property tab
        /// </summary>
        /// <param name="locList">The current location list</param>
        /// <param name="modelData">The model data</param>
        public VCRData(List<LocationData> locList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.VCR, modelData)
        {
            // The controls must exist before Init sets the grid's data map and the rock combo's
            // source.
            InitializeComponent();

            Init();

            // ConvertAll applies the cast to each entry and builds a new list, which LoadData then
            // fills and SaveData later walks.
            LocationList = locList.ConvertAll<MasterLocationData>(LocConverter);
            LoadData(LocationList, false);
        }

        /// <summary>
        /// Initialisation code
        /// </summary>
        private void Init()
        {
            NoneRock = new RockProfile(Guid.Empty, (ActivityCycle)null);
            NoneRock.Name = MineSim.General_NoneWord;
            NoneRock.Rocktype = (RockTypeEnum)(-1);

            this.Caption = MainForm.rm.GetString("VCRProperties_Data_Caption");
            this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            this.panelMain.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;

            this.Visible = false;

            // Column 0 holds GUIDs; the data map set below turns them into cycle names for display
            // and choice.
            netFlexGridActivityCycles.Cols[0].DataType = typeof(Guid);
            // Only cycles of the production list type are offered in the drop-down.
            for (int i = 0; i < ModelDataHolder.DefinedActivityCycles.Count; i++)
            {
                if (ModelDataHolder.DefinedActivityCycles[i].ActivityListType == ActivityCycle.ActivityListTypeEnum.Production)
                    ActivityCyclesMap.Add(ModelDataHolder.DefinedActivityCycles[i].GUID, ModelDataHolder.DefinedActivityCycles[i].Name);
            }
            netFlexGridActivityCycles.Cols[0].DataMap = ActivityCyclesMap;
            // Tells the user why the drop-down is empty.
            if (ActivityCyclesMap.Count == 0)
                labelInfo.Text += "\nNo activity cycles for production are defined!";

            // The placeholder is inserted into a cloned list rather than into
            // DefinedRockProperties itself, and the clone becomes the combo's data source.
            RockProfileList rp = (RockProfileList)Cloner.Clone(ModelDataHolder.DefinedRockProperties);
            rp.Insert(0, NoneRock);
            comboBoxRockType.DataSource = rp;
            comboBoxRockType.DisplayMember = "Name";
        }

        #region PropertyTab overrides
        /// <summary>
        /// Save data from controls to an instance of the product
        /// </summary>
        /// <param name="error">Error message which if some data could not be inserted correct</param>
        /// <returns>True on success</returns>
        public override bool SaveData(out string error)
        {
            // An empty error string goes with a true result.
            error = "";

            // Unsaved edits of the shown cycle are written into its ActivityCycleInformation
            // first, so the loop below copies current values.
            if (CurrentCycleDirty)
            {
                if (!SaveCycleInformation(CurrentCycleInformation, true))
                {
                    // On failure the grid selects the cycle being edited again so the user can
                    // correct it.
                    this.netFlexGridActivityCycles.Row = CurrentSelectedCycle;
                    error = "Could not save the current selected activity cycle!\n";
                    return false;
                }
            }

            // Working list holding every location in LocationList, with a clone of the first
            // location placed in front of them.
            List<MasterLocationData> newList = new List<MasterLocationData>();
            newList.AddRange(LocationList.GetRange(0, LocationList.Count));
            newList.Insert(0, (MasterLocationData)LocationList[0].Clone());

            MasterLocationData loc = null;
            ProductionVCR vcr = null;
            int q;
            try
            {
                // For each location the VCR module is found by scanning ProductionModules for the
                // VCR type; q ends at Count when no module matches.
                for (int i = 0; i < newList.Count; i++)
                {
                    loc = newList[i];

                    for (q = 0; q < loc.ProductionModules.Count; q++)
                    {
                        if (loc.ProductionModules[q].ProductionType == ProductionTypeEnum.VCR)
                            break;
                    }
                    if (q < loc.ProductionModules.Count)
                        vcr = (ProductionVCR)loc.ProductionModules[q];

                    // The cycle grid's Tag is set only when rows were added, removed, moved or
                    // their cycle changed, so an untouched list is not rebuilt.
                    if (this.netFlexGridActivityCycles.Tag != null)
                        SaveActivityCycles(vcr);

                    // Activity-level edits are copied into the module afterwards, but only when no
                    // row's cycle was picked or replaced.
                    CheckAndSaveCyclesToModule(vcr);
                }
            }
            catch (Exception ex)
            {
                // Any exception while writing ends the save, and its message is returned as the
                // error.
                error = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Paste data from clipboard
        /// </summary>
        /// <param name="dataObject">The data</param>
        public override void Paste(object dataObject)
        {
        }

        public override void Initialize()
        {
            // After base initialisation the Minerals tab is enabled or disabled to match the rock
            // choices of the cycles.
            base.Initialize();

            CheckAndSetRockTypeControls();
        }
        #endregion

        #region Helping methods
        /// <summary>
        /// Load data and print them
        /// </summary>
        private void LoadData(List<MasterLocationData> locList, bool paste)
        {
            netFlexGridAmountPerTurn.OnRowColChanged(0);

            MasterLocationData loc = null;
            int q;
            ProductionVCR vcr = null;
            ProductionVCR onlyOneVcr = null;
            // Row-change handling stays off until every location has been processed.
            this.EnableRowUpdate = false;
            for (int i = 0; i < locList.Count; i++)
            {
                loc = locList[i];

                for (q = 0; q < loc.ProductionModules.Count; q++)
                {
                    if (loc.ProductionModules[q].ProductionType == ProductionTypeEnum.VCR)
                        break;
                }
                // A location without a VCR module gets a new empty one, so later code can expect
                // one on every loaded location.
                if (q >= loc.ProductionModules.Count)
                {
                    vcr = new ProductionVCR();
                    loc.ProductionModules.Add(vcr);
                }
                else
                    vcr = (ProductionVCR)loc.ProductionModules[q];

                // Only the first location's cycles fill the grid. A later location whose Cycles
                // compare unequal with != tints the grid with ColorDifferent and adds no rows; for
                // example three locations where only the third has its own list show the first
                // list in a tinted grid.
                if (onlyOneVcr != null && onlyOneVcr.Cycles != vcr.Cycles)
                    this.netFlexGridActivityCycles.BackColor = ColorDifferent;
                else if (onlyOneVcr == null)
                    FillActivityCycles(vcr);

                if (i == 0)
                    onlyOneVcr = vcr;
            }

            // Filling the controls fired change events, so the dirty state and the control tags
            // are cleared afterwards.
            dirty = false;
            this.CurrentCycleDirty = false;
            this.EnableRowUpdate = true;
            ResetTAG(this.Controls);
            // Selecting the first data row shows its properties, now that EnableRowUpdate is on
            // again.
            this.netFlexGridActivityCycles.Row = 1;
        }


        /// <summary>
        /// Resets the tag property to null for all controls which may be indirectly 
        /// changed when fill data into the controls.
        /// </summary>
        /// <param name="ctr">ControlCollection</param>
        private void ResetTAG(Control.ControlCollection ctr)
        {
            // Containers are only recursed into and their own Tag is left as it is; just controls
            // without children get their Tag cleared.
            foreach (Control control in ctr)
            {
                if (control.Controls.Count > 0)
                    ResetTAG(control.Controls);
                else
                    control.Tag = null;
            }
        }

        /// <summary>
        /// Converts a LocationData object to a MasterLocationData object
        /// </summary>
        /// <param name="loc">The LocationData object</param>
        /// <returns>The same object as a MasterLocationData</returns>
        private static MasterLocationData LocConverter(LocationData loc)
        {
            return (MasterLocationData)loc;
        }

        #region Amount per turn
        /// <summary>
        /// Fill the amount per turn
        /// </summary>
        /// <param name="aci">The ActivityCycleInformation</param>
        private void FillAmountPerTurn(ActivityCycleInformation aci)
        {
            // Events stay off while rows are written, so CellChanged does not recalculate or tag
            // the grid in the middle of the fill.
            EnableEvents = false;
            // A null array stands for a single turn of 100 percent; SaveAmountPerTurn writes null
            // for exactly that case.
            if (aci.Cycle.AmountPerTurnInPercent != null)
            {
                // One fixed row plus one row per turn.
                this.netFlexGridAmountPerTurn.Rows.Count = aci.Cycle.AmountPerTurnInPercent.Length + 1;

                int summary = 0;
                for (int i = 0; i < aci.Cycle.AmountPerTurnInPercent.Length; i++)
                {
                    this.PrintAmountPerTurnRow(aci.Cycle.AmountPerTurnInPercent[i], this.netFlexGridAmountPerTurn.Rows[i + 1]);
                    summary += aci.Cycle.AmountPerTurnInPercent[i];
                }

                // Below 100 percent an empty row is added for the next turn; for example {40, 30}
                // gives Turn 1, Turn 2 and an empty Turn 3.
                if (summary < 100)
                    this.netFlexGridAmountPerTurn.Rows.Add();
            }
            else
            {
                this.netFlexGridAmountPerTurn.Rows.Count = this.netFlexGridAmountPerTurn.Rows.Fixed + 1;
                PrintAmountPerTurnRow(100, this.netFlexGridAmountPerTurn.Rows[1]);
            }
            this.PrintAmountPerTurnCaptions();
            netFlexGridAmountPerTurn.OnRowColChanged(0);
            EnableEvents = true;
        }

        /// <summary>
        /// Prints a row in the amount per turn
        /// </summary>
        /// <param name="amountPerTurn">the value</param>
        /// <param name="row">the row where to place the value</param>
        private void PrintAmountPerTurnRow(int amountPerTurn, C1.Win.C1FlexGrid.Row row)
        {
            // The RowInfo is made once per row, and the owner-draw handler hangs the row's remove
            // button on it; later calls only update the value in column 1.
            if (row.UserData == null)
            {
                SimDataStorage.RowInfo newOne = new SimDataStorage.RowInfo(amountPerTurn);
                row.UserData = newOne;
            }
            row[1] = amountPerTurn;
        }

        /// <summary>
        /// Remove a row in the amount per turn
        /// </summary>
        /// <param name="row">The row to remove</param>
        private void RemoveAmountPerTurnRow(int row)
        {
            // The RowInfo is read before removal, because its button is a child of the grid's
            // Controls and must be removed separately.
            SimDataStorage.RowInfo rinfo = (SimDataStorage.RowInfo)this.netFlexGridAmountPerTurn.Rows[row].UserData;
            this.netFlexGridAmountPerTurn.Rows.Remove(row);
            this.netFlexGridAmountPerTurn.Controls.Remove(rinfo.RemoveButton);
            // Recalculation may add or drop the trailing empty row and renumbers the captions.
            RecalculateAmountPerTurn();
            // Marks both grids as changed.
            ControlValueChanged(netFlexGridAmountPerTurn, null);
            // Tagging the cycle grid as well makes SaveData rebuild the module's cycle list, so
            // the new percentages reach the module.
            ControlValueChanged(netFlexGridActivityCycles, null);
        }

        /// <summary>
        /// Sums the percentages of all data rows and keeps the trailing empty row in step: it is
        /// added when the total is below 100 and the last row has a value, and removed when the
        /// total reaches 100 and the last row is empty. Returns the total; for example rows 60, 40
        /// and an empty row give 100, and the empty row is dropped.
        /// </summary>
        private int RecalculateAmountPerTurn()
        {
            int summary = 0;
            for (int i = 1; i < netFlexGridAmountPerTurn.Rows.Count; i++)
            {
                // Empty cells count as zero.
                if (netFlexGridAmountPerTurn[i, 1] != null)
                    summary += Convert.ToInt32(netFlexGridAmountPerTurn[i, 1]);
            }
            if (summary < 100)
            {
                if (netFlexGridAmountPerTurn[netFlexGridAmountPerTurn.Rows.Count - 1, 1] != null)
                    netFlexGridAmountPerTurn.Rows.Add();
            }
            else
            {
                if (netFlexGridAmountPerTurn[netFlexGridAmountPerTurn.Rows.Count - 1, 1] == null)
                    netFlexGridAmountPerTurn.Rows.Remove(netFlexGridAmountPerTurn.Rows.Count - 1);
            }
            PrintAmountPerTurnCaptions();
            netFlexGridAmountPerTurn.OnRowColChanged(0);
            return summary;
        }

        /// <summary>
        /// Prints the captions for the rows in the amount per turn netflexgrid
        /// </summary>
        private void PrintAmountPerTurnCaptions()
        {
            // Captions are rebuilt from row positions, so they stay numbered from Turn 1 upward
            // after a row is removed.
            for (int i = 1; i < this.netFlexGridAmountPerTurn.Rows.Count; i++)
            {
                this.netFlexGridAmountPerTurn.Rows[i].Caption = string.Format("Turn {0}", i);
            }
        }

        /// <summary>
        /// Saves amount per turns into the ActivityCycleInformation
        /// </summary>
        /// <param name="aci">The ActivityCycleInformation</param>
        private void SaveAmountPerTurn(ActivityCycleInformation aci)
        {
            // The turns are the data rows, less the trailing row when its cell is empty; for
            // example header, 40, 30 and an empty row give Rows.Count 4, count 2 and the array
            // {40, 30}.
            int count = this.netFlexGridAmountPerTurn.Rows.Count - 1;
            if (netFlexGridAmountPerTurn[this.netFlexGridAmountPerTurn.Rows.Count - 1, 1] == null)
                --count;
            aci.Cycle.AmountPerTurnInPercent = new int[count];

            int summary = 0;
            for (int i = 0; i < count; i++)
            {
                aci.Cycle.AmountPerTurnInPercent[i] = Convert.ToInt32(netFlexGridAmountPerTurn[i + 1, 1]);

                summary += aci.Cycle.AmountPerTurnInPercent[i];
            }

            // A single row of 100 percent is stored as null, the same form FillAmountPerTurn shows
            // as one 100 percent row.
            if (summary == 100 && count == 1)
                aci.Cycle.AmountPerTurnInPercent = null;
        }
        #endregion

        #region Activity Cycles
        /// <summary>
        /// Fill the VCR with its activity cycles
        /// </summary>
        /// <param name="vcr">The VCR</param>
        private void FillActivityCycles(ProductionVCR vcr)
        {
            // Adds one grid row per cycle of the module, each before the trailing blank row, plus
            // a matching entry in both parallel lists.
            for (int i = 0; i < vcr.Cycles.Count; i++)
            {
                // Dirty is cleared on load, so only edits made in this tab mark a cycle for
                // CheckAndSaveCyclesToModule.
                vcr.Cycles[i].Dirty = false;
                // A module cycle missing from the defined list still gets a map entry, so its GUID
                // shows as its name marked local only instead of a bare value.
                if (!this.ActivityCyclesMap.Contains(vcr.Cycles[i].Cycle.GUID))
                    this.ActivityCyclesMap.Add(vcr.Cycles[i].Cycle.GUID, vcr.Cycles[i].Cycle.Name + " local only");
                PrintOneActivityCycle(vcr.Cycles[i].Cycle, vcr.Cycles[i]);
                this.ActivityDirtyFlagsList.Add(new bool[vcr.Cycles[i].Cycle.Count]);
                this.ActivityCycleDirtyList.Add(false);
            }
            this.netFlexGridActivityCycles.OnRowColChanged(0);
        }

        /// <summary>
        /// Prints one activity cycle
        /// </summary>
        /// <param name="al">The ActivityCycle, which holds a number of activities</param>
        /// <param name="aci">The ActivityCycleInformation, which contains meta information about the cycle</param>
        private void PrintOneActivityCycle(ActivityCycle al, ActivityCycleInformation aci)
        {
            EnableEvents = false;
            // Inserts before the last row, so the empty row for picking a new cycle stays at the
            // bottom.
            C1.Win.C1FlexGrid.Row row = this.netFlexGridActivityCycles.Rows.Insert(this.netFlexGridActivityCycles.Rows.Count - 1);

            row[0] = al.GUID;
            // The RowInfo wraps aci; all later code reads the cycle back through TheObject.
            SimDataStorage.RowInfo newOne = new SimDataStorage.RowInfo(aci);
            row.UserData = newOne;
            EnableEvents = true;
        }

        /// <summary>
        /// Saves the activity cycles into the VCR
        /// </summary>
        /// <param name="vcr">The VCR</param>
        private void SaveActivityCycles(ProductionVCR vcr)
        {
            // Counts data rows only, leaving out the header and the trailing empty row.
            int rows = this.netFlexGridActivityCycles.Rows.Count - 2;
            // The module's list is rebuilt in grid order from clones of each row's information, so
            // the moves done with the up and down buttons become the saved order.
            vcr.Cycles.Clear();

            SimDataStorage.RowInfo ri = null;
            ActivityCycleInformation aci = null;
            for (int q = 0; q < rows; q++)
            {
                ri = (SimDataStorage.RowInfo)this.netFlexGridActivityCycles.Rows[q + 1].UserData;
                aci = (ActivityCycleInformation)ri.TheObject;
                vcr.Cycles.Add((ActivityCycleInformation)Cloner.Clone(aci));
                // Each cloned cycle is given a new instance ID.
                vcr.Cycles[vcr.Cycles.Count - 1].Cycle.GenerateNewUniqueInstanceID();
            }
        }
        #endregion

        /// <summary>
        /// Finds a cycle among the grid rows by GUID, for local-only cycles that the defined list
        /// lacks. Returns the first match, or null when no row matches.
        /// </summary>
        private ActivityCycle FindCycleInGrid(Guid id)
        {
            SimDataStorage.RowInfo ri = null;
            for (int i = this.netFlexGridActivityCycles.Rows.Fixed; i < this.netFlexGridActivityCycles.Rows.Count; i++)
            {
                ri = (SimDataStorage.RowInfo)this.netFlexGridActivityCycles.Rows[i].UserData;
                if (ri != null && ((ActivityCycleInformation)ri.TheObject).Cycle.GUID.Equals(id))
                    return ((ActivityCycleInformation)ri.TheObject).Cycle;
            }
            return null;
        }

        /// <summary>
        /// Copies the values of controls whose Tag is set into aci, converting from display units
        /// to meters and kilos. With setDirty each copied field raises aci.Dirty and
        /// CurrentCycleDirty is cleared at the end; without it the values are copied quietly, as
        /// done live from the turn grid and when copying into a module.
        /// </summary>
        private bool SaveCycleInformation(ActivityCycleInformation aci, bool setDirty)
        {
            if (this.textBoxDrillLength.Tag != null)
            {
                aci.TotalDrillMeters = ModelData.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxDrillLength.Value));
                if (setDirty)
                    aci.Dirty = true;
            }
            if (this.textBoxTotalTon.Tag != null)
            {
                // Tonnes are converted to kilos and rounded to a whole number before the cast to
                // long.
                aci.TotalProductionKilos = (long)Math.Round(this.ModelData.Settings.Convert2KilosFromTonnes(Convert.ToDouble(this.textBoxTotalTon.Value)), 0);
                if (setDirty)
                    aci.Dirty = true;
            }
            if (this.netFlexGridAmountPerTurn.Tag != null)
            {
                SaveAmountPerTurn(aci);
                if (setDirty)
                    aci.Dirty = true;
            }
            if (textBoxLength.Tag != null)
            {
                // Length and burden are rounded to two decimals after conversion; for example a
                // result of 3.14159 m is stored as 3.14.
                aci.TotalProductionLength = Math.Round(ModelData.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxLength.Value)), 2);
                if (setDirty)
                    aci.Dirty = true;
            }
            if (textBoxBurden.Tag != null)
            {
                aci.Burden = Math.Round(ModelData.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxBurden.Value)), 2);
                if (setDirty)
                    aci.Dirty = true;
            }
            if (comboBoxRockType.Tag != null)
            {
                RockProfile rock = (RockProfile)comboBoxRockType.SelectedItem;
                aci.RockToProduce = rock.GUID;
                if (setDirty)
                    aci.Dirty = true;
            }
            if (setDirty)
                CurrentCycleDirty = false;
            return true;
        }

        /// <summary>
        /// Shows aci in the properties group box, or disables the box when aci is null, which
        /// happens for the blank row.
        /// </summary>
        private void PrintCycleInformation(ActivityCycleInformation aci)
        {
            if (aci == null)
            {
                groupBoxCycleProperties.Enabled = false;
                return;
            }

            // Events are off, so filling the boxes neither tags them nor marks the cycle dirty.
            EnableEvents = false;

            groupBoxCycleProperties.Enabled = true;
            groupBoxCycleProperties.Text = string.Format("{0} properties", aci.Cycle.Name);

            this.textBoxDrillLength.Value = Math.Round(this.ModelData.Settings.Convert2SmallDistanceFromMeters(aci.TotalDrillMeters), 2);
            this.textBoxTotalTon.Value = ModelData.Settings.Convert2TonneFromKilos((double)aci.TotalProductionKilos);
            textBoxLength.Value = ModelData.Settings.Convert2SmallDistanceFromMeters(aci.TotalProductionLength);
            textBoxBurden.Value = ModelData.Settings.Convert2SmallDistanceFromMeters(aci.Burden);
            // A rock GUID not found in the combo's list is shown as the placeholder.
            RockProfile rock = ((RockProfileList)comboBoxRockType.DataSource).FindProfile(aci.RockToProduce);
            if (rock == null)
                comboBoxRockType.SelectedItem = this.NoneRock;
            else
                comboBoxRockType.SelectedItem = rock;

            this.FillAmountPerTurn(aci);

            // These three tags are cleared explicitly, so the values just shown are not taken as
            // user edits.
            this.textBoxDrillLength.Tag = null;
            this.textBoxTotalTon.Tag = null;
            this.netFlexGridAmountPerTurn.Tag = null;

            EnableEvents = true;

            // Drill length and tonnage can be edited only when the cycle contains a drilling
            // activity.
            if (aci.Cycle.FindActivity(ActivityTypeEnum.Drilling) == null)
            {
                this.textBoxDrillLength.Enabled = false;
                this.textBoxTotalTon.Enabled = false;
            }
            else
            {
                this.textBoxDrillLength.Enabled = true;
                this.textBoxTotalTon.Enabled = true;
            }
        }

        /// <summary>
        /// Copies per-activity edits from the grid rows into the module's cycles, matching rows and
        /// module cycles by index. It runs only when no row's cycle was picked or replaced; in that
        /// case the grid's Tag is set and SaveActivityCycles has already rebuilt the whole list.
        /// </summary>
        private void CheckAndSaveCyclesToModule(IProduction module)
        {
            bool allFalse = true;
            for (int i = 0; i < this.ActivityCycleDirtyList.Count; i++)
            {
                if (this.ActivityCycleDirtyList[i] == true)
                {
                    allFalse = false;
                    break;
                }
            }

            if (allFalse)
            {
                SimDataStorage.RowInfo ri = null;
                ActivityCycleInformation aci = null;
                Activity refAct = null;
                for (int i = 0; i < this.ActivityDirtyFlagsList.Count; i++)
                {
                    // Rows beyond the module's cycle count are skipped.
                    if (module.Cycles != null && module.Cycles.Count > i)
                    {
                        ri = (SimDataStorage.RowInfo)this.netFlexGridActivityCycles.Rows[i + this.netFlexGridActivityCycles.Rows.Fixed].UserData;
                        aci = (ActivityCycleInformation)ri.TheObject;

                        for (int q = 0; q < this.ActivityDirtyFlagsList[i].Length; q++)
                        {
                            if (this.ActivityDirtyFlagsList[i][q] == true)
                            {
                                // An activity is copied only when the cycle GUIDs match, the
                                // module has an activity at that index with the same Type and
                                // ActivityTypeID, and its ID equals Guid.Empty or the edited
                                // activity's ID.
                                if (module.Cycles[i].Cycle.GUID.Equals(aci.Cycle.GUID))
                                {
                                    if (module.Cycles[i].Cycle.Activities.Count > q && (refAct = (Activity)module.Cycles[i].Cycle.Activities[q]).Type == aci.Cycle[q].Type && refAct.ActivityTypeID == aci.Cycle[q].ActivityTypeID)
                                    {
                                        if (refAct.ID.Equals(Guid.Empty) || refAct.ID.Equals(aci.Cycle[q].ID))
                                            module.Cycles[i].Cycle.Activities[q] = (Activity)Cloner.Clone(aci.Cycle[q]);
                                    }
                                }
                            }
                        }

                        // For a cycle marked Dirty, SaveCycleInformation applies the currently
                        // tagged control values to the module's cycle at the same index, without
                        // raising Dirty again.
                        if (aci.Dirty)
                        {
                            if (aci.Cycle.GUID.Equals(module.Cycles[i].Cycle.GUID))
                                SaveCycleInformation(module.Cycles[i], false);
                        }
                    }
                }
            }
        }

        private void SaveCurrentActivityCycleInformation()
        {
            // Live save from the turn grid; with setDirty false, CurrentCycleDirty stays set for
            // the next row change or SaveData.
            SaveCycleInformation(CurrentCycleInformation, false);
        }

        private void CheckAndSetRockTypeControls()
        {
            // The Minerals tab is enabled only while DoesAnyOreRockExist finds an ore rock.
            if (PropertyForm != null)
                PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Minerals, DoesAnyOreRockExist ? TabStateEnum.Enable : TabStateEnum.Disable);
        }

        /// <summary>
        /// True when the combo's current choice is ore rock, which is checked first because it may
        /// not be saved yet. Otherwise true when any grid row's saved rock resolves to an ore rock
        /// profile in DefinedRockProperties.
        /// </summary>
        private bool DoesAnyOreRockExist
        {
            get
            {
                SimDataStorage.RowInfo ri = null;
                ActivityCycleInformation aci = null;
                RockProfile rp = null;

                if (CurrentCycleInformation != null)
                {
                    rp = (RockProfile)comboBoxRockType.SelectedItem;
                    if (rp != null && rp.Rocktype == RockTypeEnum.Orerock)
                        return true;
                }

                for (int i = this.netFlexGridActivityCycles.Rows.Fixed; i < this.netFlexGridActivityCycles.Rows.Count; i++)
                {
                    ri = (SimDataStorage.RowInfo)this.netFlexGridActivityCycles.Rows[i].UserData;
                    if (ri != null)
                    {
                        aci = (ActivityCycleInformation)ri.TheObject;
                        if (!aci.RockToProduce.Equals(Guid.Empty))
                        {
                            rp = ModelDataHolder.DefinedRockProperties.FindProfile(aci.RockToProduce);
                            if (rp != null && rp.Rocktype == RockTypeEnum.Orerock)
                                return true;
                        }
                    }
                }

                return false;
            }
        }
        #endregion

        #region GUI events
        /// <summary>
        /// One or more value in this property tab has changed
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the arguments</param>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            // Events are off while code fills controls, so only user edits change the state here.
            if (EnableEvents)
            {
                // Marks the shown cycle as edited, tags the sender so SaveCycleInformation and
                // SaveData pick it up, and flags the whole tab as changed.
                this.CurrentCycleDirty = true;

                ((Control)sender).Tag = 1;
                dirty = true;
            }
        }

        private void netFlexGridAmountPerTurn_CellChanged(object sender, RowColEventArgs e)
        {
            // The header row and column 0, the step caption, are ignored.
            if (EnableEvents && e.Row > 0 && e.Col > 0)
            {
                // Events are off because recalculating and removing rows change the grid, which
                // would call this handler again.
                EnableEvents = false;
                try
                {
                    int value = Convert.ToInt32(netFlexGridAmountPerTurn[e.Row, e.Col]);
                    int summary = RecalculateAmountPerTurn();
                    // Setting the last row to 0 while the total already stands at 100 drops that
                    // row.
                    if (value == 0 && e.Row == netFlexGridAmountPerTurn.Rows.Count - 1 && summary == 100)
                        RemoveAmountPerTurnRow(e.Row);
                    else
                    {
                        PrintAmountPerTurnRow(value, netFlexGridAmountPerTurn.Rows[e.Row]);
                        netFlexGridAmountPerTurn.Refresh();
                    }
                }
                catch
                {
                    // A value that cannot be converted removes its row, unless it is the trailing
                    // empty row.
                    if (e.Row != netFlexGridAmountPerTurn.Rows.Count - 1)
                        RemoveAmountPerTurnRow(e.Row);
                }
                // The values are copied into the shown cycle at once, before the grid is tagged
                // below.
                SaveCurrentActivityCycleInformation();
                EnableEvents = true;
                // Tagging happens after events are back on; with them off ControlValueChanged
                // would ignore the call.
                ControlValueChanged(sender, e);
            }
        }

        /// <summary>
        /// Draws column 2 normally, then, the first time the row is drawn, creates the row's edit
        /// button over column 2 and its remove button over column 1. Only rows with a RowInfo get
        /// buttons, so the blank row has none; each button's Tag holds the row number in Y.
        /// </summary>
        private void netFlexGridActivityCycles_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row > 0)
            {
                switch (e.Col)
                {
                    case 2:
                        e.DrawCell();

                        Rectangle r;
                        SimDataStorage.RowInfo ri = (SimDataStorage.RowInfo)this.netFlexGridActivityCycles.Rows[e.Row].UserData;

                        if (ri != null && ri.EditButton == null)
                        {
                            r = ((C1FlexGrid)sender).GetCellRect(e.Row, 2, false);
                            ri.EditButton = new Button();
                            ri.EditButton.Size = new Size(r.Width, r.Height);
                            ri.EditButton.Location = new Point(r.Left, r.Top);
                            ri.EditButton.Tag = new Point(e.Col, e.Row);
                            ri.EditButton.Click += new EventHandler(EditButton_Click);
                            ri.EditButton.Image = imageList1.Images[1];
                            ((C1FlexGrid)sender).Controls.Add(ri.EditButton);

                            r = ((C1FlexGrid)sender).GetCellRect(e.Row, 1, false);
                            ri.RemoveButton = new Button();
                            ri.RemoveButton.Size = new Size(r.Width, r.Height);
                            ri.RemoveButton.Location = new Point(r.Left, r.Top);
                            ri.RemoveButton.Tag = new Point(e.Col, e.Row);
                            ri.RemoveButton.Click += new EventHandler(RemoveButton_Click);
                            ri.RemoveButton.Image = imageList1.Images[0];
                            ((C1FlexGrid)sender).Controls.Add(ri.RemoveButton);
                        }

                        // Handled tells the grid the cell has already been drawn.
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes the row, its two buttons and its entries in both
        /// parallel lists.
        /// </summary>
        private void RemoveButton_Click(object sender, EventArgs e)
        {
            Point p = (Point)((Button)sender).Tag;
            SimDataStorage.RowInfo ri = (SimDataStorage.RowInfo)this.netFlexGridActivityCycles.Rows[p.Y].UserData;
            ActivityCycleInformation aci = (ActivityCycleInformation)ri.TheObject;
            if (MessageBox.Show(string.Format("Do you want to remove the activity cycle {0}?", aci.Cycle.Name), "Remove activity cycle", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The activity cycle view is cleared when it shows the cycle being removed.
                if (CurrentShownActivityCycle == aci.Cycle)
                {
                    CurrentShownActivityCycle = null;
                    PropertyForm.ShowActivityCycle(CurrentShownActivityCycle);
                }
                // The buttons are child controls placed in pixels, so the buttons of later rows
                // are moved up by the removed row's height.
                int height = this.netFlexGridActivityCycles.Rows[p.Y].HeightDisplay;
                SimDataStorage.RowInfo following = null;
                for (int i = p.Y + 1; i < this.netFlexGridActivityCycles.Rows.Count; i++)
                {
                    following = (SimDataStorage.RowInfo)this.netFlexGridActivityCycles.Rows[i].UserData;
                    if (following != null)
                    {
                        following.EditButton.Top -= height;
                        following.RemoveButton.Top -= height;
                    }
                }

                this.netFlexGridActivityCycles.Rows.Remove(p.Y);
                this.netFlexGridActivityCycles.Controls.Remove(ri.RemoveButton);
                this.netFlexGridActivityCycles.Controls.Remove(ri.EditButton);
                // Both parallel lists use row minus Rows.Fixed as index; for example row 3 with
                // one fixed row removes entry 2.
                this.ActivityDirtyFlagsList.RemoveAt(p.Y - this.netFlexGridActivityCycles.Rows.Fixed);
                this.ActivityCycleDirtyList.RemoveAt(p.Y - this.netFlexGridActivityCycles.Rows.Fixed);
                this.netFlexGridActivityCycles.OnRowColChanged(0);

                // Change IDs
                for (int i = 1; i < this.netFlexGridActivityCycles.Rows.Count; i++)
                {
                    // Button tags are renumbered so each again holds its own row number after the
                    // removal.
                    ri = (SimDataStorage.RowInfo)this.netFlexGridActivityCycles.Rows[i].UserData;
                    if (ri != null)
                    {
                        ri.EditButton.Tag = new Point(0, i);
                        ri.RemoveButton.Tag = new Point(0, i);
                    }
                }
                // Tags the grid so SaveData rebuilds the module's cycle list.
                this.ControlValueChanged(this.netFlexGridActivityCycles, null);
            }
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            // Opens the row's cycle in the activity cycle view together with its activity dirty
            // flags, and makes the view visible if it is hidden.
            Point p = (Point)((Button)sender).Tag;
            SimDataStorage.RowInfo ri = (SimDataStorage.RowInfo)this.netFlexGridActivityCycles.Rows[p.Y].UserData;
            ActivityCycleInformation aci = (ActivityCycleInformation)ri.TheObject;

            ActivityDirtyFlags = this.ActivityDirtyFlagsList[p.Y - this.netFlexGridActivityCycles.Rows.Fixed];

            CurrentShownActivityCycle = aci.Cycle;
            PropertyForm.ShowActivityCycle(CurrentShownActivityCycle);

            if (!PropertyForm.ActivityCycleVisible)
                PropertyForm.ActivityCycleVisible = true;
        }

        private void netFlexGridActivityCycles_CellChanged(object sender, RowColEventArgs e)
        {
            if (EnableEvents && e.Row > 0)
            {
                // Events are off because this handler writes back to cells and adds rows.
                EnableEvents = false;

                SimDataStorage.RowInfo ri = (SimDataStorage.RowInfo)this.netFlexGridActivityCycles.Rows[e.Row].UserData;
                Guid actID;
                ActivityCycle al;
                ActivityCycleInformation aci;
                int q;
                switch (e.Col)
                {
                    // Column 0 holds the chosen cycle GUID.
                    case 0:
                        al = null;
                        // No RowInfo means the user picked a cycle in the trailing blank row.
                        if (ri == null)
                        {
                            actID = (Guid)this.netFlexGridActivityCycles[e.Row, e.Col];
                            // Looks in the defined cycles first, then among the cycles already in
                            // the grid for local-only ones; an unknown id clears the cell.
                            al = ModelDataHolder.DefinedActivityCycles.FindCycle(actID);
                            if (al == null)
                                al = FindCycleInGrid(actID);
                            if (al == null)
                            {
                                this.netFlexGridActivityCycles[e.Row, e.Col] = null;
                                break;
                            }
                            // The row gets its own clone of the cycle, wrapped in a new
                            // ActivityCycleInformation.
                            al = al.Clone(Guid.Empty);
                            aci = new ActivityCycleInformation(al);
                            ri = new SimDataStorage.RowInfo(aci);
                            this.netFlexGridActivityCycles.Rows[e.Row].UserData = ri;

                            // A new blank row keeps one free row at the bottom, and both parallel
                            // lists grow to match, with the cycle flagged as replaced.
                            this.netFlexGridActivityCycles.Rows.Add();
                            this.netFlexGridActivityCycles.OnRowColChanged(0);
                            this.ActivityDirtyFlagsList.Add(new bool[al.Count]);
                            this.ActivityCycleDirtyList.Add(true);

                            // Setting -1 forces the row-change handler to print the new row even
                            // when it is already selected.
                            this.CurrentSelectedCycle = -1;
                            this.netFlexGridActivityCycles_RowColChange(null, null);

                            CheckAndSetRockTypeControls();
                        }
                        else
                        {
                            // Picking a different cycle in an existing row replaces that row's
                            // cycle in place.
                            actID = (Guid)this.netFlexGridActivityCycles[e.Row, e.Col];
                            al = ModelDataHolder.DefinedActivityCycles.FindCycle(actID);
                            if (al == null)
                                al = FindCycleInGrid(actID);
                            aci = (ActivityCycleInformation)ri.TheObject;
                            if (al == null)
                            {
                                // An unknown id restores the previous cycle's GUID in the cell.
                                this.netFlexGridActivityCycles[e.Row, e.Col] = aci.Cycle.GUID;
                                break;
                            }
                            al = al.Clone(Guid.Empty);
                            this.ActivityDirtyFlagsList[e.Row - this.netFlexGridActivityCycles.Rows.Fixed] = new bool[al.Count];
                            this.ActivityCycleDirtyList[e.Row - this.netFlexGridActivityCycles.Rows.Fixed] = true;
                            // The turn percentages of the old cycle are carried over to the new
                            // one.
                            al.AmountPerTurnInPercent = aci.Cycle.AmountPerTurnInPercent;
                            aci.Cycle = al;
                            this.PropertyForm.ShowActivityCycle(al);
                        }
                        // Drilling and loading activities are timed per kilogram and move
                        // activities by time, whatever the source cycle held.
                        if (al != null)
                        {
                            for (q = 0; q < al.Count; q++)
                            {
                                if (al[q].Type == ActivityTypeEnum.Drilling || al[q].Type == ActivityTypeEnum.LHDLoad)
                                {
                                    al[q].ActivityTimeBasis = Activity.ActivityTimeTypeEnum.Kg;
                                }

                                if (al[q].Type == ActivityTypeEnum.Move || al[q].Type == ActivityTypeEnum.VCRMove)
                                {
                                    al[q].ActivityTimeBasis = Activity.ActivityTimeTypeEnum.Time;
                                }
                            }
                        }
                        break;
                }
                EnableEvents = true;
                ControlValueChanged(sender, e);
            }
        }

        private void netFlexGridActivityCycles_RowColChange(object sender, EventArgs e)
        {
            // Does nothing while EnableRowUpdate is off, on the header row, or when the selected
            // row has not changed.
            if (EnableRowUpdate)
            {
                if (this.netFlexGridActivityCycles.Row > 0 && this.netFlexGridActivityCycles.Row != this.CurrentSelectedCycle)
                {
                    // Pending edits of the previous cycle are saved before its controls are
                    // overwritten.
                    if (CurrentCycleDirty)
                    {
                        // Save the informaion
                        if (!SaveCycleInformation(CurrentCycleInformation, true))
                        {
                            this.netFlexGridActivityCycles.Row = CurrentSelectedCycle;
                            return;
                        }
                    }
                    SimDataStorage.RowInfo ri = (SimDataStorage.RowInfo)this.netFlexGridActivityCycles.Rows[this.netFlexGridActivityCycles.Row].UserData;
                    // A null RowInfo is the blank row, which disables the properties box.
                    if (ri != null)
                    {
                        ActivityCycleInformation aci = (ActivityCycleInformation)ri.TheObject;
                        this.CurrentCycleInformation = aci;
                        PrintCycleInformation(aci);
                        // The activity view and the dirty flags are passed on only when
                        // PropertyForm is set.
                        if (PropertyForm != null)
                        {
                            CurrentShownActivityCycle = aci.Cycle;
                            ActivityDirtyFlags = ActivityDirtyFlagsList[this.netFlexGridActivityCycles.Row - this.netFlexGridActivityCycles.Rows.Fixed];
                            PropertyForm.ShowActivityCycle(CurrentShownActivityCycle);
                        }
                    }
                    else
                    {
                        this.CurrentCycleInformation = null;
                        PrintCycleInformation(null);
                    }
                    // Remembered so a repeated event for the same row does nothing.
                    this.CurrentSelectedCycle = this.netFlexGridActivityCycles.Row;
                }
            }
        }

        private void OnSetupsChanged(object sender, System.EventArgs e)
        {
        }

        private void buttonMoveUp_Click(object sender, EventArgs e)
        {
            // Not allowed for the first data row or the blank row.
            if (netFlexGridActivityCycles.Row > 1 && netFlexGridActivityCycles.Row != netFlexGridActivityCycles.Rows.Count - 1)
            {
                // Example: with one fixed row, selected row 3 has index 2; grid row 3 moves to 2,
                // a copy of list entry 2 goes in at 1, and the old entry, now at 3, is removed.
                int realIndex = netFlexGridActivityCycles.Row - netFlexGridActivityCycles.Rows.Fixed;
                netFlexGridActivityCycles.Rows.Move(
                    realIndex + netFlexGridActivityCycles.Rows.Fixed,
                    realIndex - 1 + netFlexGridActivityCycles.Rows.Fixed);
                this.ActivityCycleDirtyList.Insert(realIndex - 1, this.ActivityCycleDirtyList[realIndex]);
                this.ActivityCycleDirtyList.RemoveAt(realIndex + 1);
                this.ActivityDirtyFlagsList.Insert(realIndex - 1, this.ActivityDirtyFlagsList[realIndex]);
                this.ActivityDirtyFlagsList.RemoveAt(realIndex + 1);
                ControlValueChanged(sender, e);
            }
        }

        private void buttonMoveDown_Click(object sender, EventArgs e)
        {
            // The row must be a data row with another data row below it, not the blank row.
            if (netFlexGridActivityCycles.Row > 0 && netFlexGridActivityCycles.Row < netFlexGridActivityCycles.Rows.Count - 2)
            {
                // Example: at index 0 with entries [A, B, C], A is inserted at 2 giving [A, B, A,
                // C], then entry 0 is removed giving [B, A, C].
                int realIndex = netFlexGridActivityCycles.Row - netFlexGridActivityCycles.Rows.Fixed;
                netFlexGridActivityCycles.Rows.Move(
                    realIndex + netFlexGridActivityCycles.Rows.Fixed,
                    realIndex + 1 + netFlexGridActivityCycles.Rows.Fixed);
                this.ActivityCycleDirtyList.Insert(realIndex + 2, this.ActivityCycleDirtyList[realIndex]);
                this.ActivityCycleDirtyList.RemoveAt(realIndex);
                this.ActivityDirtyFlagsList.Insert(realIndex + 2, this.ActivityDirtyFlagsList[realIndex]);
                this.ActivityDirtyFlagsList.RemoveAt(realIndex);
                ControlValueChanged(sender, e);
            }
        }

        /// <summary>
        /// Creates the remove button of a turn row once, then on each draw of that cell places it
        /// over column 2 again so it follows scrolling and removed rows. Its Tag is refreshed with
        /// the current row number.
        /// </summary>
        private void netFlexGridAmountPerTurn_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row > 0)
            {
                switch (e.Col)
                {
                    case 2:
                        e.DrawCell();

                        Button removeButton = null;

                        SimDataStorage.RowInfo ri = (SimDataStorage.RowInfo)this.netFlexGridAmountPerTurn.Rows[e.Row].UserData;

                        if (ri != null)
                        {
                            if (ri.RemoveButton == null)
                            {
                                removeButton = ri.RemoveButton = new Button();
                                ri.RemoveButton.Text = "";
                                ri.RemoveButton.BackColor = SystemColors.Control;
                                ri.RemoveButton.Image = imageList1.Images[0];
                                ri.RemoveButton.Click += new EventHandler(cellButton_Click);

                                this.netFlexGridAmountPerTurn.Controls.Add(ri.RemoveButton);
                            }
                            else
                                removeButton = ri.RemoveButton;

                            Rectangle r = ((C1FlexGrid)sender).GetCellRect(e.Row, e.Col, false);
                            removeButton.Location = new Point(r.Left, r.Top);
                            removeButton.Size = new Size(r.Width, r.Height);
                            removeButton.Tag = new Point(e.Col, e.Row);
                        }
                        e.Handled = true;
                        break;
                    default:
                        // Other columns keep the grid's normal drawing.
                        e.DrawCell();
                        break;
                }
            }
        }

        private void cellButton_Click(object sender, EventArgs e)
        {
            // The row number comes from the Tag that owner drawing last set on this button.
            int row = ((Point)((Button)sender).Tag).Y;

            RemoveAmountPerTurnRow(row);
        }
        #endregion

        private void netFlexGridAmountPerTurn_Scrolled(object sender, ScrollEventArgs e)
        {
            // Redraws after scrolling, so owner drawing moves the remove buttons along with their
            // rows.
            this.netFlexGridAmountPerTurn.Refresh();
        }

        private void comboBoxRockType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The tag is set only while events are on, but the Minerals tab state is updated on
            // every selection change, including those made while a cycle is printed.
            ControlValueChanged(sender, e);
            CheckAndSetRockTypeControls();
        }

        #region Disposing
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components owns the image list created in InitializeComponent.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VCRData));
            this.textBoxLength = new C1.Win.C1Input.C1NumericEdit();
            this.labelLength = new System.Windows.Forms.Label();
            this.textBoxBurden = new C1.Win.C1Input.C1NumericEdit();
            this.labelBurden = new System.Windows.Forms.Label();
            this.textBoxDrillLength = new C1.Win.C1Input.C1NumericEdit();
            this.labelDrillLength = new System.Windows.Forms.Label();
            this.netFlexGridAmountPerTurn = new NETFlexGrid.NETFlexGrid();
            this.textBoxTotalTon = new C1.Win.C1Input.C1NumericEdit();
            this.labelTotalTon = new System.Windows.Forms.Label();
            this.labelAmountPerTurn = new System.Windows.Forms.Label();
            this.netFlexGridActivityCycles = new NETFlexGrid.NETFlexGrid();
            this.labelActivityCycles = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.groupBoxCycleProperties = new System.Windows.Forms.GroupBox();
            this.labelNumberOfSetups = new System.Windows.Forms.Label();
            this.comboBoxRockType = new System.Windows.Forms.ComboBox();
            this.labelRockType = new System.Windows.Forms.Label();
            this.labelInfo = new System.Windows.Forms.Label();
            this.buttonMoveUp = new System.Windows.Forms.Button();
            this.buttonMoveDown = new System.Windows.Forms.Button();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBurden)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDrillLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridAmountPerTurn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTotalTon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityCycles)).BeginInit();
            this.groupBoxCycleProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.groupBoxCycleProperties);
            this.panelMain.Controls.Add(this.buttonMoveDown);
            this.panelMain.Controls.Add(this.labelInfo);
            this.panelMain.Controls.Add(this.buttonMoveUp);
            this.panelMain.Controls.Add(this.labelActivityCycles);
            this.panelMain.Controls.Add(this.netFlexGridActivityCycles);
            // 
            // textBoxLength
            // 
            this.textBoxLength.DataType = typeof(double);
            this.textBoxLength.Location = new System.Drawing.Point(139, 80);
            this.textBoxLength.Name = "textBoxLength";
            this.textBoxLength.Size = new System.Drawing.Size(56, 20);
            this.textBoxLength.TabIndex = 58;
            this.textBoxLength.Tag = null;
            this.textBoxLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxLength.Visible = false;
            this.textBoxLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxLength.ValueChanged += new System.EventHandler(this.OnSetupsChanged);
            // 
            // labelLength
            // 
            this.labelLength.Location = new System.Drawing.Point(15, 83);
            this.labelLength.Name = "labelLength";
            this.labelLength.Size = new System.Drawing.Size(137, 15);
            this.labelLength.TabIndex = 57;
            this.labelLength.Text = "Production area length";
            this.labelLength.Visible = false;
            // 
            // textBoxBurden
            // 
            this.textBoxBurden.DataType = typeof(int);
            this.textBoxBurden.Location = new System.Drawing.Point(139, 105);
            this.textBoxBurden.Name = "textBoxBurden";
            this.textBoxBurden.Size = new System.Drawing.Size(56, 20);
            this.textBoxBurden.TabIndex = 60;
            this.textBoxBurden.Tag = null;
            this.textBoxBurden.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxBurden.Visible = false;
            this.textBoxBurden.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxBurden.ValueChanged += new System.EventHandler(this.OnSetupsChanged);
            // 
            // labelBurden
            // 
            this.labelBurden.Location = new System.Drawing.Point(15, 108);
            this.labelBurden.Name = "labelBurden";
            this.labelBurden.Size = new System.Drawing.Size(96, 16);
            this.labelBurden.TabIndex = 59;
            this.labelBurden.Text = "Burden:";
            this.labelBurden.Visible = false;
            // 
            // textBoxDrillLength
            // 
            this.textBoxDrillLength.DataType = typeof(int);
            this.textBoxDrillLength.Location = new System.Drawing.Point(139, 19);
            this.textBoxDrillLength.Name = "textBoxDrillLength";
            this.textBoxDrillLength.Size = new System.Drawing.Size(56, 20);
            this.textBoxDrillLength.TabIndex = 62;
            this.textBoxDrillLength.Tag = null;
            this.textBoxDrillLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxDrillLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxDrillLength.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelDrillLength
            // 
            this.labelDrillLength.Location = new System.Drawing.Point(15, 22);
            this.labelDrillLength.Name = "labelDrillLength";
            this.labelDrillLength.Size = new System.Drawing.Size(137, 15);
            this.labelDrillLength.TabIndex = 61;
            this.labelDrillLength.Text = "Total drill length";
            // 
            // netFlexGridAmountPerTurn
            // 
            this.netFlexGridAmountPerTurn.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridAmountPerTurn.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridAmountPerTurn.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridAmountPerTurn.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridAmountPerTurn.AutoAdjustSize = false;
            this.netFlexGridAmountPerTurn.AutoClipboard = true;
            this.netFlexGridAmountPerTurn.ColumnInfo = "3,1,0,0,0,85,Columns:0{Width:66;Caption:\"Step\";}\t1{Width:74;Caption:\"Percentage" +
    "\";Style:\"DataType:System.Int32;TextAlign:RightCenter;\";}\t2{Width:25;Name:\"Remo" +
    "ve\";}\t";
            this.netFlexGridAmountPerTurn.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.netFlexGridAmountPerTurn.EnableContextMenu = true;
            this.netFlexGridAmountPerTurn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridAmountPerTurn.Location = new System.Drawing.Point(225, 80);
            this.netFlexGridAmountPerTurn.Name = "netFlexGridAmountPerTurn";
            this.netFlexGridAmountPerTurn.Rows.Count = 2;
            this.netFlexGridAmountPerTurn.Rows.DefaultSize = 19;
            this.netFlexGridAmountPerTurn.Size = new System.Drawing.Size(195, 67);
            this.netFlexGridAmountPerTurn.StyleInfo = resources.GetString("netFlexGridAmountPerTurn.StyleInfo");
            this.netFlexGridAmountPerTurn.TabIndex = 63;
            this.netFlexGridAmountPerTurn.Scrolled += new System.Windows.Forms.ScrollEventHandler(this.netFlexGridAmountPerTurn_Scrolled);
            this.netFlexGridAmountPerTurn.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridAmountPerTurn_CellChanged);
            this.netFlexGridAmountPerTurn.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridAmountPerTurn_OwnerDrawCell);
            // 
            // textBoxTotalTon
            // 
            this.textBoxTotalTon.DataType = typeof(int);
            this.textBoxTotalTon.Location = new System.Drawing.Point(139, 44);
            this.textBoxTotalTon.Name = "textBoxTotalTon";
            this.textBoxTotalTon.Size = new System.Drawing.Size(56, 20);
            this.textBoxTotalTon.TabIndex = 65;
            this.textBoxTotalTon.Tag = null;
            this.textBoxTotalTon.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxTotalTon.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxTotalTon.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelTotalTon
            // 
            this.labelTotalTon.Location = new System.Drawing.Point(15, 47);
            this.labelTotalTon.Name = "labelTotalTon";
            this.labelTotalTon.Size = new System.Drawing.Size(137, 15);
            this.labelTotalTon.TabIndex = 64;
            this.labelTotalTon.Text = "Total production (ton):";
            // 
            // labelAmountPerTurn
            // 
            this.labelAmountPerTurn.Location = new System.Drawing.Point(222, 61);
            this.labelAmountPerTurn.Name = "labelAmountPerTurn";
            this.labelAmountPerTurn.Size = new System.Drawing.Size(162, 16);
            this.labelAmountPerTurn.TabIndex = 66;
            this.labelAmountPerTurn.Text = "Amount per turn (in percent)";
            // 
            // netFlexGridActivityCycles
            // 
            this.netFlexGridActivityCycles.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivityCycles.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridActivityCycles.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridActivityCycles.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivityCycles.AutoAdjustSize = false;
            this.netFlexGridActivityCycles.AutoClipboard = true;
            this.netFlexGridActivityCycles.ColumnInfo = "3,0,0,0,0,85,Columns:0{Width:140;Name:\"ActivityCycle\";Caption:\"Activity cycle\";" +
    "}\t1{Width:24;Name:\"Remove\";Style:\"TextAlign:RightCenter;\";}\t2{Width:24;Name:\"" +
    "Show\";}\t";
            this.netFlexGridActivityCycles.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.netFlexGridActivityCycles.EnableContextMenu = true;
            this.netFlexGridActivityCycles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridActivityCycles.Location = new System.Drawing.Point(28, 32);
            this.netFlexGridActivityCycles.Name = "netFlexGridActivityCycles";
            this.netFlexGridActivityCycles.Rows.Count = 2;
            this.netFlexGridActivityCycles.Rows.DefaultSize = 19;
            this.netFlexGridActivityCycles.Size = new System.Drawing.Size(214, 84);
            this.netFlexGridActivityCycles.StyleInfo = resources.GetString("netFlexGridActivityCycles.StyleInfo");
            this.netFlexGridActivityCycles.TabIndex = 67;
            this.netFlexGridActivityCycles.RowColChange += new System.EventHandler(this.netFlexGridActivityCycles_RowColChange);
            this.netFlexGridActivityCycles.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridActivityCycles_CellChanged);
            this.netFlexGridActivityCycles.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridActivityCycles_OwnerDrawCell);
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
            this.groupBoxCycleProperties.Controls.Add(this.labelNumberOfSetups);
            this.groupBoxCycleProperties.Controls.Add(this.comboBoxRockType);
            this.groupBoxCycleProperties.Controls.Add(this.labelAmountPerTurn);
            this.groupBoxCycleProperties.Controls.Add(this.netFlexGridAmountPerTurn);
            this.groupBoxCycleProperties.Controls.Add(this.textBoxTotalTon);
            this.groupBoxCycleProperties.Controls.Add(this.labelRockType);
            this.groupBoxCycleProperties.Controls.Add(this.textBoxDrillLength);
            this.groupBoxCycleProperties.Controls.Add(this.textBoxBurden);
            this.groupBoxCycleProperties.Controls.Add(this.textBoxLength);
            this.groupBoxCycleProperties.Controls.Add(this.labelDrillLength);
            this.groupBoxCycleProperties.Controls.Add(this.labelBurden);
            this.groupBoxCycleProperties.Controls.Add(this.labelLength);
            this.groupBoxCycleProperties.Controls.Add(this.labelTotalTon);
            this.groupBoxCycleProperties.Enabled = false;
            this.groupBoxCycleProperties.Location = new System.Drawing.Point(13, 122);
            this.groupBoxCycleProperties.Name = "groupBoxCycleProperties";
            this.groupBoxCycleProperties.Size = new System.Drawing.Size(426, 153);
            this.groupBoxCycleProperties.TabIndex = 69;
            this.groupBoxCycleProperties.TabStop = false;
            this.groupBoxCycleProperties.Text = "groupBox1";
            // 
            // labelNumberOfSetups
            // 
            this.labelNumberOfSetups.Location = new System.Drawing.Point(15, 131);
            this.labelNumberOfSetups.Name = "labelNumberOfSetups";
            this.labelNumberOfSetups.Size = new System.Drawing.Size(96, 16);
            this.labelNumberOfSetups.TabIndex = 67;
            this.labelNumberOfSetups.Text = "Setups:";
            this.labelNumberOfSetups.Visible = false;
            // 
            // comboBoxRockType
            // 
            this.comboBoxRockType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRockType.FormattingEnabled = true;
            this.comboBoxRockType.Location = new System.Drawing.Point(225, 37);
            this.comboBoxRockType.Name = "comboBoxRockType";
            this.comboBoxRockType.Size = new System.Drawing.Size(166, 21);
            this.comboBoxRockType.TabIndex = 71;
            this.comboBoxRockType.SelectedIndexChanged += new System.EventHandler(this.comboBoxRockType_SelectedIndexChanged);
            // 
            // labelRockType
            // 
            this.labelRockType.Location = new System.Drawing.Point(222, 19);
            this.labelRockType.Name = "labelRockType";
            this.labelRockType.Size = new System.Drawing.Size(137, 15);
            this.labelRockType.TabIndex = 61;
            this.labelRockType.Text = "Rock to produce";
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(291, 32);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(148, 43);
            this.labelInfo.TabIndex = 70;
            this.labelInfo.Text = "Select an activity cycle to view its properties below";
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonMoveUp.Image")));
            this.buttonMoveUp.Location = new System.Drawing.Point(248, 52);
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.Size = new System.Drawing.Size(23, 23);
            this.buttonMoveUp.TabIndex = 71;
            this.buttonMoveUp.UseVisualStyleBackColor = true;
            this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonMoveDown.Image")));
            this.buttonMoveDown.Location = new System.Drawing.Point(248, 81);
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.Size = new System.Drawing.Size(23, 23);
            this.buttonMoveDown.TabIndex = 72;
            this.buttonMoveDown.UseVisualStyleBackColor = true;
            this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
            // 
            // VCRData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VCRData";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBurden)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDrillLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridAmountPerTurn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTotalTon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityCycles)).EndInit();
            this.groupBoxCycleProperties.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
