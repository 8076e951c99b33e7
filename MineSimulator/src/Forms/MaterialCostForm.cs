/*
 * Shows an editable table of material costs with one row per transport material and one column per
 * layout section, each cell holding that section's stored cost per meter scaled into cost per
 * displayed distance unit. The constructor builds the controls, Init fills the material rows, and
 * LoadData adds a column per section and subscribes to model and layout events. Those events then
 * keep rows, columns, cell values and the caption in step, while CellChanged writes user edits
 * back into the section's material cost. Each row's UserData holds its MaterialInfo and each
 * column's UserData holds its SectionData, which is how a cell is mapped back to model objects.
 * The shared EnableEvents flag is cleared whenever the code fills cells itself, so those writes
 * are not taken for user edits.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using PelviNor;

namespace MineSimulator.Forms
{
	public class MaterialCostForm : SubScreenBase
	{
		private SyvoLia.Baseclasses.LayoutData TheLayout;

		/// <summary>
		/// Recomputed on every panel resize and handed to the grid as its maximum size.
		/// </summary>
		private System.Drawing.Size maxSize = System.Drawing.Size.Empty;

		#region WinForms

		private NETFlexGrid.NETFlexGrid netFlexGridCosts;
		private System.Windows.Forms.Label labelMaterialCostsCaption;
		private ExtendedPanel.ExtendedPanel panelMaterialCosts;
		private System.ComponentModel.IContainer components;

		#endregion

		/// <summary>
		/// ModelData is assigned before Init because Init's cost refresh reads ModelData.Settings;
		/// events stay disabled through Init and LoadData so that filling cells does not store
		/// costs or mark the form dirty.
		/// </summary>
		public MaterialCostForm(ModelDataHolder modelData)
			: base(FormTypeEnum.MaterialCosts)
		{
			InitializeComponent();

			#region Initialize windows callbacks

			ModelData = modelData;

			mode = SubScreenModeEnum.TabPage;

			EnableEvents = false;
			Init();
			LoadData(modelData);
			EnableEvents = true;

			#endregion
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void Init()
		{
			formName = MineSim.MaterialCostForm_Text;
			
			BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
			panelMaterialCosts.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;

			// Sets the header text of the fixed "Type" column that holds the material names.
			netFlexGridCosts[0, "Type"] = MineSim.MaterialCostForm_costTable_ColType_Text;

			// Rows are built here, before LoadData adds section columns, so that PrintSectionCosts
			// finds the material rows to fill.
			MaterialsChanged(ModelDataHolder.DefinedMaterials);
			GlobalSettings_CurrencyChangedEvent();
		}

		/// <inheritdoc />
		public override void LoadData(ModelDataHolder modelData)
		{
			// Handlers are detached while ModelData still refers to the previously loaded model,
			// so a reload does not leave the old model calling into this form.
			if (ModelData != null)
			{
				UnSubscribeEvents();
			}

			base.LoadData(modelData);

			SubscribeEvents();

			EnableEvents = false;

			SetCurrencyStrings();

			TheLayout = modelData.Layout;

			// Drops every section column and keeps only the fixed ones, so reloading rebuilds the
			// columns instead of appending duplicates.
			netFlexGridCosts.Cols.Count = netFlexGridCosts.Cols.Fixed;
			if (ModelData.Layout != null)
			{
				ArrayList sections = ModelData.Layout.GetSections();

				SectionData section = null;

				for (int i = 0; i < sections.Count; i++)
				{
					section = (SectionData) sections[i];
					// Passing false skips per-column autosizing while columns are added in bulk.
					AddSection(section, false);
				}
			}

			// enable cell editing
			netFlexGridCosts.OnRowColChanged(0);

			EnableEvents = true;
			dirty = false;
		}

		/// <inheritdoc />
		public override void SaveData()
		{
			base.SaveData();

			// Moves the cursor row to 0 and back, so the selection ends where it started.
			int iRow = netFlexGridCosts.Row;
			netFlexGridCosts.Row = 0;
			netFlexGridCosts.Row = iRow;
			dirty = false;
		}

		public override void OnFormClosing()
		{
			base.OnFormClosing();
			// Detaches from model and layout events so they no longer reach the closed form.
			UnSubscribeEvents();
		}

		private void SubscribeEvents()
		{
			ModelDataHolder.MaterialListChangedEvent +=
				DataStorage_MaterialListChangedEvent;
			ModelData.AfterUnitSystemChangedEvent += GlobalSettings_AfterUnitSystemChangedEvent;
			ModelData.CurrencyChangedEvent += GlobalSettings_CurrencyChangedEvent;
			if (ModelData.Layout != null)
			{
				ModelData.Layout.sectionAdded += Layout_sectionAdded;
				ModelData.Layout.sectionRemoved += Layout_sectionRemoved;
				ModelData.Layout.sectionModified += layout_sectionModified;
			}
		}

		private void UnSubscribeEvents()
		{
			ModelDataHolder.MaterialListChangedEvent -=
				DataStorage_MaterialListChangedEvent;
			ModelData.AfterUnitSystemChangedEvent -= GlobalSettings_AfterUnitSystemChangedEvent;
			ModelData.CurrencyChangedEvent -= GlobalSettings_CurrencyChangedEvent;
			if (ModelData.Layout != null)
			{
				ModelData.Layout.sectionAdded -= Layout_sectionAdded;
				ModelData.Layout.sectionRemoved -= Layout_sectionRemoved;
				ModelData.Layout.sectionModified -= layout_sectionModified;
			}
		}


		/// <summary>
		/// Add a section to the cost table as a new column.
		/// </summary>
		/// <param name="sec">The section which should be added.</param>
		private void AddSection(SectionData sec, bool updateVisual)
		{
			int sectionPlacement = 0;

			// The new column is always appended last; with one fixed column and two section
			// columns already present, Count becomes 4 and the section lands in column 3.
			netFlexGridCosts.Cols.Add();
			sectionPlacement = netFlexGridCosts.Cols.Count - 1;

			netFlexGridCosts.Cols[sectionPlacement].UserData = sec;

			netFlexGridCosts.Cols[sectionPlacement].Caption = sec.Name;

			//digits
			netFlexGridCosts.Cols[sectionPlacement].Format = "N1";

			if (updateVisual)
			{
				netFlexGridCosts.AutoSizeCols(sectionPlacement);
				netFlexGridCosts.OnRowColChanged(0);
			}
			PrintSectionCosts(sec, sectionPlacement);
		}

		/// <summary>
		/// Removes a section from the cost table.
		/// </summary>
		/// <param name="sec">The section which should be removed.</param>
		private void RemoveSection(SectionData sec)
		{
			SectionData tempSec = null;

			// Matches by section ID rather than by reference, removes only the first matching
			// column and stops; if none matches, the grid is unchanged.
			for (int i = netFlexGridCosts.Cols.Fixed; i < netFlexGridCosts.Cols.Count; i++)
			{
				tempSec = (SectionData) netFlexGridCosts.Cols[i].UserData;
				if (tempSec.ID == sec.ID)
				{
					netFlexGridCosts.Cols.Remove(i);
					return;
				}
			}
		}

		/// <summary>
		/// Prints the cost of materials for one section into one column
		/// </summary>
		/// <param name="sec">The section to print</param>
		/// <param name="col">The column the print should be printed into</param>
		private void PrintSectionCosts(SectionData sec, int col)
		{
			MaterialInfo tempMat = null;
			double tempVal = 0;
			// Stored costs are per meter; with a factor of 0.3048 a stored cost of 100 is shown as
			// 30.48.
			double factorM = ModelData.Settings.FactorCostPerMeterToCostPerDistance;
			for (int row = netFlexGridCosts.Rows.Fixed; row < netFlexGridCosts.Rows.Count; row++)
			{
				tempMat = (MaterialInfo) netFlexGridCosts.Rows[row].UserData;
				// The row's material is looked up by GUID in this section's own cost list, since
				// each section keeps its own cost per material.
				tempMat = sec.MaterialCosts.FindMaterial(tempMat.GUID);
				if (tempMat != null)
				{
					tempVal = Convert.ToDouble(tempMat.Cost.FindCost(null, true));

					netFlexGridCosts[row, col] = tempVal*factorM;
				}
				else
				{
					// A material the section has no entry for is shown as zero.
					netFlexGridCosts[row, col] = "0";
				}
			}
		}

		/// <summary>
		/// Updates the rows of the cost table according to the current materials.
		/// </summary>
		/// <param name="list">The material list containing all the currently defined materials.</param>
		private void MaterialsChanged(MaterialList list)
		{
			try
			{
				if (ModelDataHolder.DefinedMaterials != null)
				{
					int i = 0, row;
					for (; i < list.Count; i++)
					{
						// Only transport materials get rows; an existing row is found by GUID,
						// otherwise a new row is appended.
						if (list[i].Type == MaterialInfo.MaterialType.transportMaterial)
						{
							//is there already a row
							for (row = netFlexGridCosts.Rows.Fixed; row < netFlexGridCosts.Rows.Count; row++)
							{
								if (((MaterialInfo) netFlexGridCosts.Rows[row].UserData).GUID ==
								    list[i].GUID) break;
							}
							//it isn't
							if (row >= netFlexGridCosts.Rows.Count ||
							    row < netFlexGridCosts.Rows.Fixed)
							{
								C1.Win.C1FlexGrid.Row newRow = netFlexGridCosts.Rows.Add();
								newRow.UserData = list[i];
								newRow.Caption = list[i].Name;
							}
							else
							{
								// The row keeps its position but now points at the current
								// MaterialInfo instance with that GUID.
								netFlexGridCosts.Rows[row].UserData = list[i];
							}
						}
					}
					//Check if there are rows which should be removed
					for (row = netFlexGridCosts.Rows.Fixed;
					     row < netFlexGridCosts.Rows.Count;
					     row++)
					{
						// The removal pass compares against every material in the list, not only
						// transport materials.
						for (i = 0;
						     i < list.Count &&
						     ((MaterialInfo) netFlexGridCosts.Rows[row].UserData).GUID !=
						     list[i].GUID;
						     i++) ;
						if (i >= list.Count)
						{
							// Decrementing after the removal makes the next iteration look at the
							// row that shifted up into this index.
							netFlexGridCosts.Rows.Remove(row--);
						}
					}
				}

				netFlexGridCosts.AutoSizeCols();
				netFlexGridCosts.OnRowColChanged(0);
				// Refills every section column so new rows get their costs.
				UpdateCostTable();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs through costs and sets values in them accordingly.
		/// </summary>
		private void UpdateCostTable()
		{
			SectionData tempData = null;

			// Cleared so the cells written by PrintSectionCosts are not handled as user edits in
			// CellChanged.
			EnableEvents = false;

			for (int col = netFlexGridCosts.Cols.Fixed; col < netFlexGridCosts.Cols.Count; col++)
			{
				tempData = (SectionData) netFlexGridCosts.Cols[col].UserData;

				PrintSectionCosts(tempData, col);
			}

			EnableEvents = true;
		}

		private void SetCurrencyStrings()
		{
			// With currency "EUR" and unit "m" the caption reads "Material cost (EUR/m drift)".
			labelMaterialCostsCaption.Text = string.Format("Material cost ({0}/{1} drift)",
				ModelData.Settings.Currency,
				ModelData.Settings.SmallDistanceUnitString);
		}

		private void costTable_KeyUp(object sender, KeyEventArgs e)
		{
			int row = netFlexGridCosts.Row;
			int col = netFlexGridCosts.Col;

		}

		private void panelVehicleCosts_Resize(object sender, EventArgs e)
		{
			int tempX;

			Point tempPos = netFlexGridCosts.Location;
			tempX = tempPos.X;

			// The grid's left offset is reused as the right and bottom margin; with X = 16 and a
			// panel width of 848 the maximum width is 816.
			maxSize = new Size(panelMaterialCosts.ClientSize.Width - tempX*2,
				panelMaterialCosts.Height - netFlexGridCosts.Location.Y - tempX);

			netFlexGridCosts.SetMaximumSize(maxSize);

			netFlexGridCosts.OnRowColChanged(0);
		}


		#region Event callback methods

		private void DataStorage_MaterialListChangedEvent(MaterialList list)
		{
			// The dirty flag is saved and restored because rebuilding rows from a new material
			// list is not a user edit.
			bool dirt = dirty;
			MaterialsChanged(list);
			dirty = dirt;
		}

		private void Layout_sectionAdded(SceneEvent action)
		{
			AddSection((SectionData) action.Subject, true);
		}

		private void Layout_sectionRemoved(SceneEvent action)
		{
			RemoveSection((SectionData) action.Subject);
		}

		private void layout_sectionModified(SceneEvent action)
		{
			// Need to update tempData, in case name of section has been changed
			// section count remains the same, simply set new name.
			// no row update necessary, since costs have not changed
			SectionData tempData = null;
			SectionData sec = (SectionData) action.Subject;

			for (int col = netFlexGridCosts.Cols.Fixed;
			     col < netFlexGridCosts.Cols.Count;
			     col++)
			{
				tempData = (SectionData) netFlexGridCosts.Cols[col].UserData;
				if (tempData.ID == sec.ID)
				{
					netFlexGridCosts.Cols[col].UserData = sec;
					netFlexGridCosts.Cols[col].Caption = sec.Name;
					// Only this column is autosized, to fit a possibly renamed caption.
					netFlexGridCosts.AutoSizeCols(col, col, 0);
					netFlexGridCosts.OnRowColChanged(0);
					return;
				}
			}
		}

		private void netFlexGridCosts_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Edits to header cells and changes made while EnableEvents is false are ignored.
			if (EnableEvents && (e.Row >= netFlexGridCosts.Rows.Fixed) && e.Col >= netFlexGridCosts.Cols.Fixed)
			{
				// Disable events, so the costtable is not updated automatically
				EnableEvents = false;

				MaterialInfo mat = (MaterialInfo) netFlexGridCosts.Rows[e.Row].UserData;
				SectionData sec = (SectionData) netFlexGridCosts.Cols[e.Col].UserData;

				// If the section has no entry for this material, mat is null; the resulting
				// exception lands in the catch, whose null check then leaves the cell as typed.
				mat = sec.MaterialCosts.FindMaterial(mat.GUID);

				// Try to convert the cell value to double; if that fails,
				// restore the cell from the stored cost.
				try
				{
					double val = Convert.ToDouble(netFlexGridCosts[e.Row, e.Col]);

					//convert back to costperMeter
					val *= ModelData.Settings.FactorCostPerDistanceToCostPerMeter;
					mat.Cost.SetCost(null, val);
				}
				catch
				{
					if (mat != null)
					{
						// Text that cannot be converted to a number is replaced by the stored
						// cost, scaled for display.
						double val = Convert.ToDouble(mat.Cost.FindCost(null, true));
						netFlexGridCosts[e.Row, e.Col] =
							val*ModelData.Settings.FactorCostPerMeterToCostPerDistance;
					}
				}

				// The form is marked dirty even when the cell was only restored.
				dirty = true;
				EnableEvents = true;
			}
		}

		private void GlobalSettings_CurrencyChangedEvent()
		{
			SetCurrencyStrings();

		}

		private void GlobalSettings_AfterUnitSystemChangedEvent()
		{
			// update the distance unit dependet output in the user interface
			labelMaterialCostsCaption.Text = string.Format("Material cost ({0}/{1} drift)",
				ModelData.Settings.Currency,
				ModelData.Settings.SmallDistanceUnitString);

			SectionData tempData = null;

			// Run through complete cost table and print the single data again.
			for (int col = 1; col < netFlexGridCosts.Cols.Count; col++)
			{
				tempData = (SectionData) netFlexGridCosts.Cols[col].UserData;
				PrintSectionCosts(tempData, col);
			}
		}

		#endregion


		#region Windows Form Designer generated code

		/// <summary>
		/// Builds the grid, caption label and panel, and wires the grid's CellChanged and the
		/// panel's Resize handlers used above.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MaterialCostForm));
			netFlexGridCosts = new NETFlexGrid.NETFlexGrid();
			labelMaterialCostsCaption = new System.Windows.Forms.Label();
			panelMaterialCosts = new ExtendedPanel.ExtendedPanel();
			((System.ComponentModel.ISupportInitialize)(netFlexGridCosts)).BeginInit();
			panelMaterialCosts.SuspendLayout();
			SuspendLayout();
			// 
			// netFlexGridCosts
			// 
			netFlexGridCosts.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			netFlexGridCosts.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			netFlexGridCosts.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			netFlexGridCosts.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right;
			netFlexGridCosts.AutoAdjustSize = false;
			netFlexGridCosts.ColumnInfo = "1,1,0,0,0,85,Columns:0{Width:67;Name:\"Type\";Style:\"DataType:System.String;TextAlign" +
				":LeftCenter;\";}\t";
			netFlexGridCosts.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			netFlexGridCosts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			netFlexGridCosts.Location = new System.Drawing.Point(16, 40);
			netFlexGridCosts.Name = "netFlexGridCosts";
			netFlexGridCosts.Rows.Count = 1;
			netFlexGridCosts.Rows.DefaultSize = 17;
			netFlexGridCosts.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
			netFlexGridCosts.Size = new System.Drawing.Size(816, 288);
			netFlexGridCosts.StyleInfo = resources.GetString("netFlexGridCosts.StyleInfo");
			netFlexGridCosts.TabIndex = 3;
			netFlexGridCosts.CellChanged += netFlexGridCosts_CellChanged;
			// 
			// labelMaterialCostsCaption
			// 
			labelMaterialCostsCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			labelMaterialCostsCaption.Location = new System.Drawing.Point(16, 16);
			labelMaterialCostsCaption.Name = "labelMaterialCostsCaption";
			labelMaterialCostsCaption.Size = new System.Drawing.Size(239, 21);
			labelMaterialCostsCaption.TabIndex = 0;
			labelMaterialCostsCaption.Text = "Material costs";
			// 
			// panelMaterialCosts
			// 
			panelMaterialCosts.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right;
			panelMaterialCosts.BackColor = System.Drawing.Color.FromArgb(212, 212, 255);
			panelMaterialCosts.BorderColor = System.Drawing.Color.Gray;
			panelMaterialCosts.CaptionColorOne = System.Drawing.Color.White;
			panelMaterialCosts.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
			panelMaterialCosts.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			panelMaterialCosts.CaptionTextColor = System.Drawing.Color.Black;
			panelMaterialCosts.Controls.Add(labelMaterialCostsCaption);
			panelMaterialCosts.Controls.Add(netFlexGridCosts);
			panelMaterialCosts.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			panelMaterialCosts.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			panelMaterialCosts.Location = new System.Drawing.Point(16, 16);
			panelMaterialCosts.Name = "panelMaterialCosts";
			panelMaterialCosts.ShowCaption = false;
			panelMaterialCosts.Size = new System.Drawing.Size(848, 336);
			panelMaterialCosts.TabIndex = 10;
			panelMaterialCosts.Resize += panelVehicleCosts_Resize;
			// 
			// MaterialCostForm
			// 
			Controls.Add(panelMaterialCosts);
			Name = "MaterialCostForm";
			Size = new System.Drawing.Size(880, 368);
			((System.ComponentModel.ISupportInitialize)(netFlexGridCosts)).EndInit();
			panelMaterialCosts.ResumeLayout(false);
			ResumeLayout(false);

		}

		#endregion
	}


}
