/*
 * Shows one grid row per vehicle of the model, with investment, writeoff and hourly cost columns,
 * writes each typed value back into that vehicle's VehicleCost and refreshes the derived sum
 * cells. The constructor sets up the headers and column rules through Init and then calls
 * LoadData. LoadData moves the model event subscriptions, refreshes the currency headers and
 * rebuilds the rows through PrintData, which fills rows only once the Load handler has set
 * LoadComplete. Each row keeps its vehicle in UserData, and the edit, remove and rename paths find
 * rows through it. EnableEvents gates the CellChanged write-back, so fills done by code and sum
 * updates do not feed back into the model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using SyvoLia.Baseclasses;
using System.ComponentModel;
using C1.Win.C1FlexGrid;
using SyvoLia;

namespace MineSimulator.Forms
{
	/// <summary>
	///
	/// The form shows the cost data for each vehicle and calculates the derived cost sums.
	///
	/// </summary>
	public class VehicleCostForm : SubScreenBase
	{
        /// <summary>
        /// Vehicles shown in the grid, set by LoadData from the holder passed in and walked in
        /// order by PrintData.
        /// </summary>
        private SyvoLia.Baseclasses.VehicleList VehList;
        NETFlexGrid.NETFlexGrid netFlexGridCosts;
        private ExtendedPanel.ExtendedPanel panelVehicleCosts;
        private Label labelVehicleCostsCaption;
        private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Last maximum grid size worked out by the panel resize handler.
		/// </summary>
		Size maxSize = Size.Empty;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="modelData"></param>
		public VehicleCostForm(ModelDataHolder modelData)
			:
			base(FormTypeEnum.VehicleCosts)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// ModelData has to be set before Init, because InitCurrency reads
			// ModelData.Settings.Currency for the header texts.
			ModelData = modelData;
			mode = SubScreenModeEnum.TabPage;
			Init();
			LoadData(modelData);
		}

        /// <summary>
        /// Only the added and removed handlers are detached here, and only while components is not
        /// null; OnFormClosing detaches all five model handlers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (disposing)
            {
                if (components != null)
                {
                    this.ModelData.VehicleAddedEvent -= list_VehicleAddedEvent;
                    this.ModelData.VehicleRemovedEvent -= list_VehicleRemovedEvent;
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		private void Init()
		{
			// Names the screen and applies the shared background colours, then prepares the two
			// header rows and the column rules the edit handlers depend on.
			formName = MineSim.VehicleCostForm_Text;
			BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
			panelVehicleCosts.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
			// A named style copied from the fixed style, with text running downward, used for the
			// tall column captions in header row 1.
			CellStyle cellStyleVertical = this.netFlexGridCosts.Styles.Add("FixedVerticalText", netFlexGridCosts.Styles.Fixed);
			cellStyleVertical.TextDirection = TextDirectionEnum.Down;
			// Spill merging on row 0 lets the single spare-parts caption written by InitCurrency
			// run across the neighbouring empty header cells.
			this.netFlexGridCosts.AllowMerging = AllowMergingEnum.Spill;
			this.netFlexGridCosts.Rows[0].AllowMerging = true;

			// The 80-pixel height gives the downward captions room to be read.
			netFlexGridCosts.Rows[1].Height = 80;
			netFlexGridCosts[1, "Type"] = MineSim.VehicleCostForm_costTable_ColType_Text;
			netFlexGridCosts[1, "VehicleName"] = MineSim.VehicleCostForm_costTable_ColName_Text;
			netFlexGridCosts[1, "WriteoffPeriod"] = MineSim.VehicleCostForm_costTable_ColWriteoffPeriod_Text;
			netFlexGridCosts[1, "AnnualWriteoff"] = MineSim.VehicleCostForm_costTable_ColAnualWriteoff_Text;
			netFlexGridCosts[1, "Equipment"] = MineSim.VehicleCostForm_costTable_ColSpareEquipment_Text;
			netFlexGridCosts[1, "Fuel"] = MineSim.VehicleCostForm_costTable_ColSpareFuel_Text;
			netFlexGridCosts[1, "Tires"] = MineSim.VehicleCostForm_costTable_ColSpareTires_Text;
			netFlexGridCosts[1, "Electric"] = MineSim.VehicleCostForm_costTable_ColSpareElectric_Text;
			netFlexGridCosts[1, "Other"] = MineSim.VehicleCostForm_costTable_ColSpareOther_Text;
			netFlexGridCosts[1, "SumSpare"] = MineSim.VehicleCostForm_costTable_ColSpareSum_Text;
			netFlexGridCosts[1, "MaintLabour"] = MineSim.VehicleCostForm_costTable_ColMaintLabour_Text;
			netFlexGridCosts[1, "SumMaintCosts"] = MineSim.VehicleCostForm_costTable_ColMaintSum_Text;

			// Header cells of row 1 in columns 3 to 12 get vertical text; the cells before column
			// 3 keep the plain fixed style.
			CellRange range = this.netFlexGridCosts.GetCellRange(1, 5, 1, 12);
			range.Style = cellStyleVertical;
			range = this.netFlexGridCosts.GetCellRange(1, 3, 1, 4);
			range.Style = cellStyleVertical;
			
			// Every non-fixed column is typed int, so the (int) casts in the edit handlers expect
			// boxed ints in these cells.
			for (int col = this.netFlexGridCosts.Cols.Fixed; col < this.netFlexGridCosts.Cols.Count; col++)
			{
				netFlexGridCosts.Cols[col].DataType = ((int)0).GetType();
			}
			// The three sum columns look like header cells and reject editing; only code writes
			// them, and cut and paste skip them through the AllowEditing check.
			this.netFlexGridCosts.Cols["AnnualWriteoff"].Style = this.netFlexGridCosts.Styles.Fixed;
			this.netFlexGridCosts.Cols["AnnualWriteoff"].AllowEditing = false;
			this.netFlexGridCosts.Cols["SumSpare"].Style = this.netFlexGridCosts.Styles.Fixed;
			this.netFlexGridCosts.Cols["SumSpare"].AllowEditing = false;
			this.netFlexGridCosts.Cols["SumMaintCosts"].Style = this.netFlexGridCosts.Styles.Fixed;
			this.netFlexGridCosts.Cols["SumMaintCosts"].AllowEditing = false;

			InitCurrency();

		}

		/// <summary>
		/// Writes the current currency into the investment caption and into the spare-parts caption
		/// on row 0, columns 5 to 9; Init, LoadData and the currency-changed event each call it, so
		/// the captions follow the setting.
		/// </summary>
		private void InitCurrency()
		{
			netFlexGridCosts[1, "InvCost"] = string.Format(MineSim.VehicleCostForm_costTable_ColInvestment_Text, ModelData.Settings.Currency);

			CellRange range = netFlexGridCosts.GetCellRange(0, 5, 0, 9);
			range.Data = string.Format(MineSim.VehicleCostForm_costTable_Spareparts_DescText, ModelData.Settings.Currency);
		}


		public override void LoadData(ModelDataHolder modelData)
		{
			// Handlers are removed from the holder in use before base.LoadData runs, and then
			// added again, so switching holders leaves no handler on the old one and none twice on
			// the new one.
			if (ModelData != null)
			{
				UnSubscribeEvents();
			}
			base.LoadData(modelData);
			SubscribeEvents();
			InitCurrency();


			// The list comes from the holder passed in, and PrintData rebuilds every row from it.
			VehList = modelData.Vehicles;
			PrintData();
			
			
		}

		public override void SaveData()
		{
			base.SaveData();
			int oldRow = this.netFlexGridCosts.Row;
			this.netFlexGridCosts.Row = 0;
			this.netFlexGridCosts.Row = oldRow;

		}

		/// <summary>
		/// Ctrl+C copies through the grid directly; Ctrl+X and Ctrl+V go through cut and paste so
		/// the changed cells are also written to the vehicles, and each of the three is marked
		/// handled.
		/// </summary>
		public override void KeyDownPressed(KeyEventArgs e)
		{
			if (e.Control)
			{
				if ((e.KeyCode == Keys.C))
				{
                    netFlexGridCosts.Copy();
					e.Handled = true;
				}
				if (e.KeyCode == Keys.X)
				{
					cut();
					e.Handled = true;
				}
				if (e.KeyCode == Keys.V)
				{
					paste();
					e.Handled = true;
				}

			}
		}


		/// <summary>
		/// Detaches all five model handlers so a closed form gets no further vehicle or currency
		/// updates.
		/// </summary>
		public override void OnFormClosing()
		{
			base.OnFormClosing();
			UnSubscribeEvents();
		}

		private void SubscribeEvents()
		{
			ModelData.VehiclesChangedEvent += modelData_VehiclesChangedEvent;
			ModelData.CurrencyChangedEvent += GlobalSettings_CurrencyChangedEvent;
			ModelData.VehicleAddedEvent += list_VehicleAddedEvent;
			ModelData.VehicleRemovedEvent += list_VehicleRemovedEvent;
			ModelData.VehicleChangedNameEvent += Vehicle_ChangeNameEvent;
		}

		private void UnSubscribeEvents()
		{
			ModelData.VehiclesChangedEvent -= modelData_VehiclesChangedEvent;
			ModelData.CurrencyChangedEvent -= GlobalSettings_CurrencyChangedEvent;
			ModelData.VehicleAddedEvent -= list_VehicleAddedEvent;
			ModelData.VehicleRemovedEvent -= list_VehicleRemovedEvent;
			ModelData.VehicleChangedNameEvent -= Vehicle_ChangeNameEvent;
		}

		/// <summary>
		/// Appends one row for the vehicle and fills it from the vehicle's VehicleCost, the derived
		/// sums included.
		/// </summary>
		private void AddVehicle(MineVehicle veh)
		{
			int row = 0;

			this.netFlexGridCosts.Rows.Add();
			row = this.netFlexGridCosts.Rows.Count - 1;
			// The cost is looked up under a null key; when there is none, a new VehicleCost(-1) is
			// stored under that same key, so later FindCost calls from the edit handlers find this
			// object.
			VehicleCost cost = (VehicleCost)veh.Costs.FindCost(null, false);
			if (cost == null)
			{
				//use empty cost if none found
				cost = new VehicleCost(-1);
				veh.Costs.SetCost(null, cost);	
			}
			// The row keeps a reference to its vehicle; the edit handlers, VehicleRemoved and the
			// rename handler map rows back to vehicles through it.
			this.netFlexGridCosts.Rows[row].UserData = veh;
			this.netFlexGridCosts[row, "Type"] = MineVehicle.GetTypeName(veh.Type);
			this.netFlexGridCosts[row, "VehicleName"] = veh.Name;
			this.netFlexGridCosts[row, "InvCost"] = cost.InvestmentCost;
			this.netFlexGridCosts[row, "WriteoffPeriod"]  = cost.WriteoffPeriod;
			this.netFlexGridCosts[row, "AnnualWriteoff"] = cost.AnnualWriteoff;
			this.netFlexGridCosts[row, "Equipment"] = cost.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Equipment);
			this.netFlexGridCosts[row, "Fuel"] = cost.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Fuel);
			this.netFlexGridCosts[row, "Tires"] = cost.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Tires);
			this.netFlexGridCosts[row, "Electric"] = cost.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Electric);
			this.netFlexGridCosts[row, "Other"] = cost.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Other);
			this.netFlexGridCosts[row, "SumSpare"] = cost.SumHourCostsNoMaintenance;
			this.netFlexGridCosts[row, "MaintLabour"] = cost.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.MaintenanceLabour);
			this.netFlexGridCosts[row, "SumMaintCosts"] = cost.MaintenanceCost;

			// Only single adds with events on resize here; during a full rebuild with events off
			// PrintData resizes once after the loop. Example: columns 0 and 1 grow from 60+100 to
			// 70+120 pixels, so a 758-pixel grid gets a maximum width of 758+190-160 = 788, and
			// its height is capped at panel height minus grid top minus 8.
			if (EnableEvents)
			{
				int oldSize = this.netFlexGridCosts.Cols[0].WidthDisplay + this.netFlexGridCosts.Cols[1].WidthDisplay;
				this.netFlexGridCosts.AutoSizeCol(0);
				this.netFlexGridCosts.AutoSizeCol(1);

				this.netFlexGridCosts.SetMaximumSize(new Size(netFlexGridCosts.Width + this.netFlexGridCosts.Cols[0].WidthDisplay + this.netFlexGridCosts.Cols[1].WidthDisplay - oldSize,  panelVehicleCosts.Height - netFlexGridCosts.Top-8));
				this.netFlexGridCosts.OnRowColChanged(0);
			}
		}

        private void PrintData()
        {
			// Nothing is drawn until a vehicle list is set and LoadComplete is true, which the
			// Load handler sets.
			if (VehList != null && LoadComplete)
			{
				// Cutting back to the fixed header rows removes every vehicle row, so each call
				// rebuilds from VehList in list order; an empty list leaves only the two header
				// rows.
				this.netFlexGridCosts.Rows.Count = this.netFlexGridCosts.Rows.Fixed;
				foreach (MineVehicle veh in VehList)
				{
					AddVehicle(veh);
				}

                this.netFlexGridCosts.AutoSizeCol(0);
                this.netFlexGridCosts.AutoSizeCol(1);
				this.netFlexGridCosts.OnRowColChanged(0);
				
			}
        }

		/// <summary>
		/// Removes the first row whose UserData equals the vehicle under ==; when no row matches,
		/// nothing changes.
		/// </summary>
		private void VehicleRemoved(MineVehicle veh)
		{
			MineVehicle vh = null;
			for (int row = this.netFlexGridCosts.Rows.Fixed; row < this.netFlexGridCosts.Rows.Count; row++)
			{
				vh = (MineVehicle)this.netFlexGridCosts.Rows[row].UserData;
				if (veh == vh)
				{
					this.netFlexGridCosts.Rows.Remove(row);
					return;
				}
			}
		}

        #region Eventhandlers VehicleCostForm

        /// <summary>
        /// Called by paste and cut for each editable cell they change. It writes the cell value
        /// into the row's VehicleCost and rewrites the sum cell that depends on it, for example
        /// InvCost or WriteoffPeriod refreshes AnnualWriteoff. Of the two write-back paths, only
        /// this one sets dirty.
        /// </summary>
        private void costTable_AfterEdit(object sender, RowColEventArgs e)
        {

            MineVehicle vh = (MineVehicle)this.netFlexGridCosts.Rows[e.Row].UserData;
            VehicleCost cc = (VehicleCost)vh.Costs.FindCost(null, false);

            try
            {
                switch (((NETFlexGrid.NETFlexGrid)sender).Cols[e.Col].Name)
                {
                    case "InvCost":
                        // The (int) cast throws when the cell does not hold a boxed int, for
                        // example when it is empty, and control then goes to the catch block
                        // below.
                        cc.InvestmentCost = (int)this.netFlexGridCosts[e.Row, e.Col];
                        this.netFlexGridCosts[e.Row, "AnnualWriteoff"] = cc.AnnualWriteoff;
                        break;
                    case "WriteoffPeriod":
                        cc.WriteoffPeriod = (int)this.netFlexGridCosts[e.Row, e.Col];
                        this.netFlexGridCosts[e.Row, "AnnualWriteoff"] = cc.AnnualWriteoff;
                        break;
                    case "Equipment":
                        cc.SetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Equipment, (int)this.netFlexGridCosts[e.Row, e.Col]);
                        this.netFlexGridCosts[e.Row, "SumSpare"] = cc.SumHourCostsNoMaintenance;
                        break;
                    case "Fuel":
						cc.SetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Fuel, (int)this.netFlexGridCosts[e.Row, e.Col]);
                        this.netFlexGridCosts[e.Row, "SumSpare"] = cc.SumHourCostsNoMaintenance;
                        break;
                    case "Tires":
						cc.SetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Tires, (int)this.netFlexGridCosts[e.Row, e.Col]);
                        this.netFlexGridCosts[e.Row, "SumSpare"] = cc.SumHourCostsNoMaintenance;
                        break;
                    case "Electric":
						cc.SetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Electric, (int)this.netFlexGridCosts[e.Row, e.Col]);
                        this.netFlexGridCosts[e.Row, "SumSpare"] = cc.SumHourCostsNoMaintenance;
                        break;
                    case "Other":
						cc.SetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Other, (int)this.netFlexGridCosts[e.Row, e.Col]);
                        this.netFlexGridCosts[e.Row, "SumSpare"] = cc.SumHourCostsNoMaintenance;
                        break;
                    case "MaintLabour":
						cc.SetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.MaintenanceLabour, (int)this.netFlexGridCosts[e.Row, e.Col]);
                        this.netFlexGridCosts[e.Row, "SumMaintCosts"] = cc.MaintenanceCost;
                        break;
                }
                dirty = true;
            }

            catch (Exception)
            {
                // After the message, the cell gets the value still stored in the cost object, so
                // the grid shows the model value again instead of the rejected input.
                MessageDialog.Show(this, "Unacceptable value cost value", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                double resetValue = 0.0;
				switch (((NETFlexGrid.NETFlexGrid)sender).Cols[e.Col].Name)
				{
					case "InvCost":
						resetValue = cc.InvestmentCost;
						break;
					case "WriteoffPeriod":
						resetValue = cc.WriteoffPeriod;
						break;
					case "Equipment":
						resetValue = cc.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Equipment);
						break;
					case "Fuel":
						resetValue = cc.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Fuel);
						break;
					case "Tires":
						resetValue = cc.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Tires);
						break;
					case "Electric":
						resetValue = cc.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Electric);
						break;
					case "Other":
						resetValue = cc.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Other);
						break;
					case "MaintLabour":
						resetValue = cc.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.MaintenanceLabour);
						break;
				}
				this.netFlexGridCosts[e.Row, ((NETFlexGrid.NETFlexGrid)sender).Cols[e.Col].Name] = resetValue;
            }

        }
		#endregion
        #region Eventhandlers Model
        /// <summary>
        /// Full rebuild with events off, so AddVehicle skips its per-row resizing and CellChanged
        /// ignores the cells written during the fill.
        /// </summary>
        void modelData_VehiclesChangedEvent(SyvoLia.Baseclasses.ModelDataHolder modelData)
		{
			EnableEvents = false;
			LoadData(modelData);
			EnableEvents = true;
		}


		#region Vehicle Update Event Handlers

		/// <summary>
		/// Signature shared by AddVehicle and VehicleRemoved, so either can be handed to Invoke
		/// with the vehicle as its only argument.
		/// </summary>
		public delegate void VehiclesChangedDelegate(MineVehicle veh);

		void list_VehicleAddedEvent(MineVehicle veh)
		{
			try
			{
                Object[] args = { veh };
				VehiclesChangedDelegate changeVehicle = AddVehicle;
				// Invoke runs AddVehicle on the thread that owns the form's handle and blocks
				// until it is done, so the grid is changed only on that thread, whichever thread
				// raises the model event.
				Invoke(changeVehicle, args);
			}
			catch
			{
			}
		}



		void list_VehicleRemovedEvent(MineVehicle veh)
		{
			try
			{
                Object[] args = { veh };
				VehiclesChangedDelegate changeVehicle = VehicleRemoved;
				// Same marshalling as the add handler, with VehicleRemoved as the target.
				Invoke(changeVehicle, args);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Changes only the name cell of the first row linked to the vehicle; unlike add and
		/// remove, this runs on the thread that raised the event.
		/// </summary>
		private void Vehicle_ChangeNameEvent(MineVehicle veh, string newName)
		{
			MineVehicle vh = null;
			for (int row = this.netFlexGridCosts.Rows.Fixed; row < this.netFlexGridCosts.Rows.Count; row++)
			{
				vh = (MineVehicle)this.netFlexGridCosts.Rows[row].UserData;
				if (vh == veh)
				{
					this.netFlexGridCosts[row, "VehicleName"] = newName;
					return;
				}
			}
		}

		#endregion//Vehicle Update Event Handlers

        #endregion
        #region Eventhandlers BaseControls

        /// <summary>
        /// Keeps the grid's left margin on the right and at the bottom as well. Example: grid at
        /// (16, 40) in a panel 848 wide and 336 high gives a maximum size of 816 by 336-40-16 =
        /// 280.
        /// </summary>
        private void panelVehicleCosts_Resize(object sender, EventArgs e)
		{
			int border;

			Point p = this.netFlexGridCosts.Location;
			border = p.X;
			maxSize = new Size(panelVehicleCosts.ClientSize.Width-2*border, panelVehicleCosts.Height - this.netFlexGridCosts.Location.Y - border);
			this.netFlexGridCosts.SetMaximumSize(maxSize);
			this.netFlexGridCosts.OnRowColChanged(0);
		}
        /// <summary>
        /// Refreshes only the two captions that contain the currency; the cost values stay as they
        /// are.
        /// </summary>
        private void GlobalSettings_CurrencyChangedEvent()
		{
			InitCurrency();
        }

        private void netFlexGridCosts_CellChanged(object sender, RowColEventArgs e)
        {
			// Header cells are skipped, which covers the captions written in Init, and so is
			// everything written while EnableEvents is false.
			if (EnableEvents && e.Col >= this.netFlexGridCosts.Cols.Fixed && e.Row >= this.netFlexGridCosts.Rows.Fixed)
			{
				MineVehicle vh = (MineVehicle)this.netFlexGridCosts.Rows[e.Row].UserData;
				VehicleCost cc = (VehicleCost)vh.Costs.FindCost(null, false);

				try
				{
					switch (((NETFlexGrid.NETFlexGrid)sender).Cols[e.Col].Name)
					{
						case "InvCost":
							cc.InvestmentCost = (int)this.netFlexGridCosts[e.Row, e.Col];
							// Events are switched off around the write to the sum cell, so that
							// write's own CellChanged returns at once instead of running this
							// switch again.
							EnableEvents = false;
							this.netFlexGridCosts[e.Row, "AnnualWriteoff"] = cc.AnnualWriteoff;
							EnableEvents = true;
							break;
						case "WriteoffPeriod":
							cc.WriteoffPeriod = (int)this.netFlexGridCosts[e.Row, e.Col];
							EnableEvents = false;
							this.netFlexGridCosts[e.Row, "AnnualWriteoff"] = cc.AnnualWriteoff;
							EnableEvents = true;
							break;
						case "Equipment":
							cc.SetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Equipment, (int)this.netFlexGridCosts[e.Row, e.Col]);
							EnableEvents = false;
							this.netFlexGridCosts[e.Row, "SumSpare"] = cc.SumHourCostsNoMaintenance;
							EnableEvents = true;
							break;
						case "Fuel":
							cc.SetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Fuel, (int)this.netFlexGridCosts[e.Row, e.Col]);
							EnableEvents = false;
							this.netFlexGridCosts[e.Row, "SumSpare"] = cc.SumHourCostsNoMaintenance;
							EnableEvents = true;
							break;
						case "Tires":
							cc.SetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Tires, (int)this.netFlexGridCosts[e.Row, e.Col]);
							EnableEvents = false;
							this.netFlexGridCosts[e.Row, "SumSpare"] = cc.SumHourCostsNoMaintenance;
							EnableEvents = true;
							break;
						case "Electric":
							cc.SetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Electric, (int)this.netFlexGridCosts[e.Row, e.Col]);
							EnableEvents = false;
							this.netFlexGridCosts[e.Row, "SumSpare"] = cc.SumHourCostsNoMaintenance;
							EnableEvents = true;
							break;
						case "Other":
							cc.SetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Other, (int)this.netFlexGridCosts[e.Row, e.Col]);
							EnableEvents = false;
							this.netFlexGridCosts[e.Row, "SumSpare"] = cc.SumHourCostsNoMaintenance;
							EnableEvents = true;
							break;
						case "MaintLabour":
							cc.SetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.MaintenanceLabour, (int)this.netFlexGridCosts[e.Row, e.Col]);
							EnableEvents = false;
							this.netFlexGridCosts[e.Row, "SumMaintCosts"] = cc.MaintenanceCost;
							EnableEvents = true;
							break;
					}
				}

				catch (Exception)
				{
					// As in the AfterEdit path, the cell is given the value still held by the cost
					// object after the failed cast or setter.
					MessageDialog.Show(this, "Unacceptable value cost value", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    double resetValue = 0.0;
                    switch (((NETFlexGrid.NETFlexGrid)sender).Cols[e.Col].Name)
                    {
                        case "InvCost":
                            resetValue = cc.InvestmentCost;
                            break;
                        case "WriteoffPeriod":
                            resetValue = cc.WriteoffPeriod;
                            break;
                        case "Equipment":
                            resetValue = cc.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Equipment);
                            break;
                        case "Fuel":
                            resetValue = cc.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Fuel);
                            break;
                        case "Tires":
                            resetValue = cc.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Tires);
                            break;
                        case "Electric":
                            resetValue = cc.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Electric);
                            break;
                        case "Other":
                            resetValue = cc.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.Other);
                            break;
                        case "MaintLabour":
                            resetValue = cc.GetHourCost(VehicleCost.CostGroupEnum.Spareparts, VehicleCost.CostTypeEnum.MaintenanceLabour);
                            break;
                    }
                    this.netFlexGridCosts[e.Row, ((NETFlexGrid.NETFlexGrid)sender).Cols[e.Col].Name] = resetValue;
				}
			}
        }
		#endregion


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VehicleCostForm));
            this.netFlexGridCosts = new NETFlexGrid.NETFlexGrid();
            this.labelVehicleCostsCaption = new System.Windows.Forms.Label();
            this.panelVehicleCosts = new ExtendedPanel.ExtendedPanel();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridCosts)).BeginInit();
            this.panelVehicleCosts.SuspendLayout();
            this.SuspendLayout();
            // 
            // netFlexGridCosts
            // 
            this.netFlexGridCosts.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridCosts.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridCosts.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridCosts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.netFlexGridCosts.AutoAdjustSize = false;
            this.netFlexGridCosts.AutoClipboard = true;
            this.netFlexGridCosts.ColumnInfo = resources.GetString("netFlexGridCosts.ColumnInfo");
            this.netFlexGridCosts.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.netFlexGridCosts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridCosts.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridCosts.Location = new System.Drawing.Point(16, 40);
            this.netFlexGridCosts.Name = "netFlexGridCosts";
            this.netFlexGridCosts.Rows.Count = 2;
            this.netFlexGridCosts.Rows.DefaultSize = 19;
            this.netFlexGridCosts.Rows.Fixed = 2;
            this.netFlexGridCosts.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.netFlexGridCosts.Size = new System.Drawing.Size(758, 281);
            this.netFlexGridCosts.StyleInfo = resources.GetString("netFlexGridCosts.StyleInfo");
            this.netFlexGridCosts.TabIndex = 3;
            this.netFlexGridCosts.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridCosts_CellChanged);
            // 
            // labelVehicleCostsCaption
            // 
            this.labelVehicleCostsCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVehicleCostsCaption.Location = new System.Drawing.Point(16, 16);
            this.labelVehicleCostsCaption.Name = "labelVehicleCostsCaption";
            this.labelVehicleCostsCaption.Size = new System.Drawing.Size(100, 16);
            this.labelVehicleCostsCaption.TabIndex = 0;
            this.labelVehicleCostsCaption.Text = "Vehicle costs";
            // 
            // panelVehicleCosts
            // 
            this.panelVehicleCosts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelVehicleCosts.BackColor = System.Drawing.SystemColors.Control;
            this.panelVehicleCosts.BorderColor = System.Drawing.Color.Gray;
            this.panelVehicleCosts.CaptionColorOne = System.Drawing.Color.White;
            this.panelVehicleCosts.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelVehicleCosts.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelVehicleCosts.CaptionTextColor = System.Drawing.Color.Black;
            this.panelVehicleCosts.Controls.Add(this.labelVehicleCostsCaption);
            this.panelVehicleCosts.Controls.Add(this.netFlexGridCosts);
            this.panelVehicleCosts.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelVehicleCosts.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelVehicleCosts.Location = new System.Drawing.Point(16, 16);
            this.panelVehicleCosts.Name = "panelVehicleCosts";
            this.panelVehicleCosts.ShowCaption = false;
            this.panelVehicleCosts.Size = new System.Drawing.Size(848, 336);
            this.panelVehicleCosts.TabIndex = 10;
            this.panelVehicleCosts.Resize += new System.EventHandler(this.panelVehicleCosts_Resize);
            // 
            // VehicleCostForm
            // 
            this.Controls.Add(this.panelVehicleCosts);
            this.Name = "VehicleCostForm";
            this.Size = new System.Drawing.Size(880, 368);
            this.Load += new System.EventHandler(this.VehicleCostForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridCosts)).EndInit();
            this.panelVehicleCosts.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Pastes the clipboard block at the current cell, then runs AfterEdit on every editable
        /// cell of a block that starts at the current Row and Col and is sized by
        /// CutCopyPasteAffectedCols and CutCopyPasteAffectedRows. This way each pasted value also
        /// reaches the vehicle's costs.
        /// </summary>
        private void paste()
        {
            try
            {
                this.netFlexGridCosts.Paste();
                int row = this.netFlexGridCosts.Row;
                int col = this.netFlexGridCosts.Col;

                for (int i = col; i < col + this.netFlexGridCosts.CutCopyPasteAffectedCols; i++)
                {
                    for (int j = row; j < row + this.netFlexGridCosts.CutCopyPasteAffectedRows; j++)
                    {
                        this.netFlexGridCosts.GetCellRange(j, i);
                        if (this.netFlexGridCosts.Rows[j].AllowEditing && this.netFlexGridCosts.Cols[i].AllowEditing)
                        {
                            this.costTable_AfterEdit(this.netFlexGridCosts, new RowColEventArgs(j, i));
                        }
                    }
                }
            }
            catch (Exception) { }
        }
        private void cut()
        {
            try
            {
				// Events are off during Cut, so clearing the cells does not trigger the
				// CellChanged write-back with empty values.
				EnableEvents = false;
                this.netFlexGridCosts.Cut();
				EnableEvents = true;
                int row = this.netFlexGridCosts.Selection.r1;
                int col = this.netFlexGridCosts.Selection.c1;
                for (int i = col; i <= this.netFlexGridCosts.Selection.c2; i++)
                {
                    for (int j = row; j <= this.netFlexGridCosts.Selection.r2; j++)
                    {
                        if (this.netFlexGridCosts.Rows[j].AllowEditing && this.netFlexGridCosts.Cols[i].AllowEditing) 
                        {
							// Editable cells in column index 3 get 1 and every other editable cell
							// gets 0. Example: a selection over columns 3 to 5 of row 2 sets
							// [2,3]=1, [2,4]=0 and [2,5]=0, then pushes each value to the vehicle
							// through AfterEdit.
							if (i == 3)
							{
								this.netFlexGridCosts[j, i] = 1;
							}
							else
							{
								this.netFlexGridCosts[j, i] = 0;
							}
                            this.costTable_AfterEdit(this.netFlexGridCosts, new RowColEventArgs(j, i));
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        private void VehicleCostForm_Load(object sender, EventArgs e)
        {
            // LoadComplete opens PrintData, so this is the first call that actually fills the
            // rows; the LoadData called by the constructor only prepared the list and the
            // subscriptions.
            LoadComplete = true;
			PrintData();
			// The first fill runs with events off; from here on a typed cost reaches the vehicle.
			EnableEvents = true;
        }
    }

}
