/*
 * Shows and edits one AdvancedGraphicDrillRig: boom length, automatic positioning, operator count,
 * mobilization and demobilization times, and a penetration rate for each used drill bit. The
 * constructor builds the controls, stores the callbacks, relabels the controls in Init, and then
 * calls LoadData. LoadData fills the controls while EnableDirtyFlag is off. After that, user edits
 * go through handlers that report to DirtyCallback only while that flag is on. Grid edits are
 * checked and written straight into the vehicle, or rolled back from it when rejected. SaveData
 * writes the remaining fields.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.C1Input; 
using C1.Win.C1FlexGrid;

using NETFlexGrid;

using SimDataStorage;

using SyvoLia.Baseclasses;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Property box for small advanced drillrig.
	/// </summary>
	public class PropertySmallAdvancedDrillrig : PropertyBox
	{
        /// <summary>
        /// Called with no arguments by buttonEditPM_Click.
        /// </summary>
        private GraphicVehicle.ShowPMPropertiesDelegate PMCallback;
        /// <summary>
        /// Called with no arguments whenever an edit is reported while EnableDirtyFlag is true.
        /// </summary>
        private DirtyDelegate DirtyCallback;

        private System.Windows.Forms.Label labelMobilization;

		/// <summary>
		/// Both grid CellChanged handlers ignore changes entirely while this is false, so code that
		/// writes cells itself turns it off first.
		/// </summary>
		private bool EnableDirtyFlag=true;
		private System.Windows.Forms.CheckBox checkBoxAutomatic;
		private System.Windows.Forms.Label labelNumberOfOperators;
		private System.Windows.Forms.Label labelPenetrationRate;
        private NETFlexGrid.NETFlexGrid netFlexGridPenetrationRate;
		private System.Windows.Forms.ToolTip toolTip;

		/// <summary>
		/// Current vehicle.
		/// </summary>
		private AdvancedGraphicDrillRig ThisVehicle;
        private NETFlexGrid.NETFlexGrid netFlexGridMobilization;
		public C1.Win.C1Input.C1NumericEdit textBoxNumberOfOperators;
        private Panel panelTop;
		private Label labelBoomLength;
		public C1.Win.C1Input.C1NumericEdit textBoxBoomLength;
        private IContainer components;

		/// <summary>
		/// Constructor.
		/// </summary>
		public PropertySmallAdvancedDrillrig(AdvancedGraphicDrillRig veh,DirtyDelegate dirtyCallback,ToolTip toolTip,		GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
		{
			//
			// Required for Windows Form Designer support
			//

            InitializeComponent();

			DirtyCallback=dirtyCallback;
			PMCallback=pmCallback;
			
			// Init changes captions on controls that InitializeComponent creates, so it must run
			// after that call.
			Init();

			// ThisVehicle must be assigned before LoadData, because FillPenetrationRates reads
			// ThisVehicle rather than the parameter.
			ThisVehicle = veh;
			LoadData(veh);

			// Tooltips are registered only when the shared ToolTip has no text for this control
			// yet.
			if(toolTip!=null && toolTip.GetToolTip(this)=="")
			{
				SetToolTips(toolTip);
			}
	
		}

        /// <summary>
        /// components owns the toolTip field, which was created with this container, so disposing
        /// it here also releases that ToolTip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Init, save and load

        /// <summary>
        /// Function for initialisation.
        /// </summary>
        private void Init()
        {
            // "Drill length"
			labelBoomLength.Text=String.Format(DataStorageResource.Label_BoomLength_Text,
				DataStorage.Instance.Settings.SmallDistanceUnitString);

            // Row 0 is the header of this 3-row grid. Rows 1 and 2 map to MobilizationTimes[0] and
            // MobilizationTimes[3] in LoadData and in the cell handler.
            netFlexGridMobilization.Rows[1].Caption= DataStorageResource.Label_Prepare_Text;
            netFlexGridMobilization.Rows[2].Caption= DataStorageResource.Label_Demobilize_Text;
        }

        /// <summary>
        /// Function for data save.
        /// </summary>		
		public override bool SaveData(out string error)
        {
            error = "";
			// Nothing is written before LoadData has run. Mobilization times and penetration rates
			// are not saved here because cell edits already write them straight into the vehicle.
			// The result is always true with an empty error.
			if (DataLoaded)
			{
				// The box shows the small distance unit, while the vehicle stores meters.
				ThisVehicle.BoomLength = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(
					Convert.ToDouble(textBoxBoomLength.Value));

				ThisVehicle.AutomaticPositioning=checkBoxAutomatic.Checked;
				ThisVehicle.Operators = Convert.ToInt32(textBoxNumberOfOperators.Value);
				// This is reached only when DataLoaded is true, so the unsaved marker is cleared
				// only after the fields above have been written.
				ThisVehicle.ModifiedNotSaved = false;
			}
            return true;
        }

        /// <summary>
        /// Function for data load.
        /// </summary>
        /// <param name="veh">Vehicle object.</param>
		private void LoadData(AdvancedGraphicDrillRig veh)
		{
			// SaveData writes nothing back until this is set.
			DataLoaded=true;
			// Dirty reporting is off while controls are filled, so loading does not mark the
			// vehicle as changed.
			EnableDirtyFlag=false;

			// The vehicle stores meters and SaveData applies the inverse conversion. The boom
			// length controls are hidden by the designer but are still loaded and saved.
			textBoxBoomLength.Value=DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(veh.BoomLength);

			// If the value differs, this fires checkBoxAutomatic_CheckedChanged, which updates the
			// operator controls' Enabled state. Its dirty report is suppressed here.
			checkBoxAutomatic.Checked=veh.AutomaticPositioning;
			textBoxNumberOfOperators.Value=veh.Operators;

			// Setup times...
			netFlexGridMobilization[1,1] = veh.MobilizationTimes[0] / 60;
			netFlexGridMobilization[2,1] = veh.MobilizationTimes[3] / 60;
     		
			// This runs with EnableDirtyFlag still off, so the cell writes made while rows are
			// added are not taken as user edits.
			FillPenetrationRates();

			EnableDirtyFlag=true;
		}

		/// <summary>
		/// Function for filling the penetration rate grid.
		/// </summary>
		private void FillPenetrationRates()
		{
			// Only drill bits listed in GraphicLayout.UniqueConsumablesUsed get a row. When that
			// list is null, the grid keeps only its header.
			if (ThisVehicle.PenetrationRates.Count>0)
			{

				Row row = null;
				PenetrationRateInfo pairing = null;
				GraphicMaterialInfo material =null;

				for(int i=0;i<ThisVehicle.PenetrationRates.Count;i++)
				{
					pairing = (PenetrationRateInfo)ThisVehicle.PenetrationRates[i];
					if (GraphicLayout.UniqueConsumablesUsed!=null && GraphicLayout.UniqueConsumablesUsed.Contains(pairing.DrillBitID))
					{
						row = netFlexGridPenetrationRate.Rows.Add();
						material = DataStorage.Instance.DefinedMaterials.FindMaterial(pairing.DrillBitID);
						// UserData keeps the PenetrationRateInfo so that cell edits can write back
						// to it.
						row.UserData = pairing;
						// Cells are addressed by the column Names set in ColumnInfo, so renaming
						// those columns breaks these writes.
						row["DrillBit"] = material.Name;
						// The grid shows DrillRate times 60, so 0.05 shows as 3.00.
						row["PenetrationRate"] = pairing.DrillRate*60;
					}
				}
			}
			
			// The grid height is fitted to its last row plus 6. The change in height is then added
			// to the panel and the control. With no data rows the last row is the header.
			int deltaH = netFlexGridPenetrationRate.Height;
			// If only the header row of default size 18 exists, the bound is 24, which matches the
			// designer height of the grid.
			netFlexGridPenetrationRate.SetMaximumSize(new Size(netFlexGridPenetrationRate.Width,netFlexGridPenetrationRate.Rows[netFlexGridPenetrationRate.Rows.Count - 1].Bottom + 6));
			netFlexGridPenetrationRate.OnRowColChanged();

			deltaH = netFlexGridPenetrationRate.Height-deltaH;
			// Both grow by the same amount, so the top-docked panel still fills the control.
			panelTop.Height += deltaH;
			Height += deltaH;
		}

        #endregion

		/// <summary>
		/// Function for initializing tooltip.
		/// </summary>
		/// <param name="toolTip">Tooltip.</param>
		protected void SetToolTips(ToolTip toolTip)
		{
			toolTip.SetToolTip(this, "Drill rig properties");
			// This uses the same formatted text as the boom length label in Init.
			toolTip.SetToolTip(textBoxBoomLength,String.Format(DataStorageResource.Label_BoomLength_Text,
				DataStorage.Instance.Settings.SmallDistanceUnitString));
			toolTip.SetToolTip(checkBoxAutomatic,DataStorageResource.checkBoxAutomaticPositioning_Tooltip_Text);
			toolTip.SetToolTip(textBoxNumberOfOperators,DataStorageResource.Label_NumberOfOperators_Text);
			toolTip.SetToolTip(netFlexGridMobilization,DataStorageResource.netFlexGridMobilization_Tooltip_Text);
			toolTip.SetToolTip(netFlexGridPenetrationRate,DataStorageResource.netFlexGridPenetrationRate_Tooltip_Text);
		}

        /// <summary>
        /// This is the shared ValueChanged handler of both numeric edits. The check box and grid
        /// handlers also call it after an edit is accepted.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
			if (EnableDirtyFlag)
			{
				DirtyCallback(); 
			} 
        }

        /// <summary>
        /// Holds no state of its own and only forwards to the stored callback.
        /// </summary>
        private void buttonEditPM_Click(object sender, EventArgs e)
        {
		
			PMCallback();		
		}

		/// <summary>
		/// Same gate as ControlValueChanged, but with the grid event signature.
		/// </summary>
		private void GridValueChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (EnableDirtyFlag)
			{
				DirtyCallback(); 
			}
		}

		private void buttonEditTimeAffection_Click(object sender, EventArgs e)
		{
			// The dialog gets the vehicle itself rather than a copy of its values.
			TimeAffectionForm form = new TimeAffectionForm(ThisVehicle);

			// The vehicle is reported dirty only when the dialog returns OK and reports a change.
			if (form.ShowDialog()==DialogResult.OK)
			{
				if (form.Dirty)
				{
					DirtyCallback(); 
				}
			}
		}


		/// <summary>
		/// An accepted entry is stored times 60, so 30 in row 1 becomes 1800 in
		/// MobilizationTimes[0]. Any other value row goes to index 3.
		/// </summary>
		private void netFlexGridMobilization_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Row 0 is the header and column 0 holds captions, so only value cells are handled.
			if (e.Col>0 && e.Row>0)
			{
				if (EnableDirtyFlag)
				{
					// Non-numeric or negative input lands in the catch, which puts the previous
					// stored value back. Dirty reporting is off meanwhile, so rewriting the cell
					// is not taken as a new edit.
					try
					{
						// The Value column has DataType Int32, so the cell normally already holds
						// an integer.
						int time = Convert.ToInt32(netFlexGridMobilization[e.Row,e.Col]);
                        if (time < 0)
                            throw new Exception("Cannot be below 0!");
						if (e.Row==1)
							ThisVehicle.MobilizationTimes[0] = time * 60;
						else
							ThisVehicle.MobilizationTimes[3] = time * 60;
						// Dirty is reported only after the vehicle has been updated.
						ControlValueChanged(sender,null);
					}
					catch 
					{
					    EnableDirtyFlag=false;
						if (e.Row==1)
							netFlexGridMobilization[e.Row,e.Col] = ThisVehicle.MobilizationTimes[0] / 60;
						else
							netFlexGridMobilization[e.Row,e.Col] = ThisVehicle.MobilizationTimes[3] / 60;
					    EnableDirtyFlag=true;
					}
				} 
			}
		}

		private void checkBoxAutomatic_CheckedChanged(object sender, EventArgs e)
		{
			// The operator count applies only without automatic positioning. The check box starts
			// checked, so these controls start disabled.
			labelNumberOfOperators.Enabled=
				textBoxNumberOfOperators.Enabled=
				!checkBoxAutomatic.Checked;

			// This goes through the same gate, so the toggle made while loading is not reported.
			ControlValueChanged(sender,null);
		}

		private void netFlexGridPenetrationRate_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (EnableDirtyFlag)
			{
				if (e.Row > 0 && e.Col > 0)
				{
					// FillPenetrationRates sets UserData on every data row it adds, so this is the
					// PenetrationRateInfo that the row shows.
					PenetrationRateInfo pairing = (PenetrationRateInfo)netFlexGridPenetrationRate.Rows[e.Row].UserData;
				
					try
					{
						// Non-numeric text throws here and falls into the catch, which leaves
						// DrillRate unchanged.
						double val = Convert.ToDouble(netFlexGridPenetrationRate[e.Row,e.Col]);
                        if (val < 0)
                            throw new Exception("Cannot be below 0!");
						// The entered rate is divided by 60 before storing, so 3 becomes 0.05.
						pairing.DrillRate = val/60;
						ControlValueChanged(sender,null);
					}
					catch 
					{
						EnableDirtyFlag=false;
						// This puts back the last accepted rate in the same times-60 form that
						// FillPenetrationRates shows.
						netFlexGridPenetrationRate[e.Row,e.Col] = pairing.DrillRate*60;
						EnableDirtyFlag=true;
					}
				} 
			}
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Form Designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySmallAdvancedDrillrig));
			this.labelBoomLength = new System.Windows.Forms.Label();
			this.textBoxBoomLength = new C1.Win.C1Input.C1NumericEdit();
			this.panelTop = new System.Windows.Forms.Panel();
			this.netFlexGridMobilization = new NETFlexGrid.NETFlexGrid();
			this.labelMobilization = new System.Windows.Forms.Label();
			this.labelPenetrationRate = new System.Windows.Forms.Label();
			this.netFlexGridPenetrationRate = new NETFlexGrid.NETFlexGrid();
			this.textBoxNumberOfOperators = new C1.Win.C1Input.C1NumericEdit();
			this.labelNumberOfOperators = new System.Windows.Forms.Label();
			this.checkBoxAutomatic = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.textBoxBoomLength)).BeginInit();
			this.panelTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxNumberOfOperators)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).BeginInit();
			this.SuspendLayout();
			// 
			// labelBoomLength
			// 
			this.labelBoomLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelBoomLength.Location = new System.Drawing.Point(0, 11);
			this.labelBoomLength.Name = "labelBoomLength";
			this.labelBoomLength.Size = new System.Drawing.Size(136, 16);
			this.labelBoomLength.TabIndex = 0;
			this.labelBoomLength.Text = "Drill length(m):";
			this.labelBoomLength.Visible = false;
			// 
			// textBoxBoomLength
			// 
			this.textBoxBoomLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxBoomLength.Location = new System.Drawing.Point(136, 8);
			this.textBoxBoomLength.Name = "textBoxBoomLength";
			this.textBoxBoomLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxBoomLength.Size = new System.Drawing.Size(64, 21);
			this.textBoxBoomLength.TabIndex = 1;
			this.textBoxBoomLength.Tag = null;
			this.textBoxBoomLength.Visible = false;
			this.textBoxBoomLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxBoomLength.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.labelPenetrationRate);
			this.panelTop.Controls.Add(this.netFlexGridPenetrationRate);
			this.panelTop.Controls.Add(this.textBoxNumberOfOperators);
			this.panelTop.Controls.Add(this.labelNumberOfOperators);
			this.panelTop.Controls.Add(this.checkBoxAutomatic);
			this.panelTop.Controls.Add(this.netFlexGridMobilization);
			this.panelTop.Controls.Add(this.labelMobilization);
			this.panelTop.Controls.Add(this.textBoxBoomLength);
			this.panelTop.Controls.Add(this.labelBoomLength);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(232, 184);
			this.panelTop.TabIndex = 5;
			// 
			// netFlexGridMobilization
			// 
			this.netFlexGridMobilization.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.netFlexGridMobilization.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridMobilization.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridMobilization.AutoAdjustSize = false;
			this.netFlexGridMobilization.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:163;Name:\"Type\";Caption:\"Data\";}\t1{Width:65;Name:\"Va" +
				"lue\";Caption:\"Time\";Style:\"DataType:System.Int32;TextAlign:RightCenter;ImageAlig" +
				"n:CenterCenter;\";}\t";
			this.netFlexGridMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.netFlexGridMobilization.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.netFlexGridMobilization.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridMobilization.Location = new System.Drawing.Point(0, 72);
			this.netFlexGridMobilization.Name = "netFlexGridMobilization";
			this.netFlexGridMobilization.Rows.Count = 3;
			this.netFlexGridMobilization.Rows.DefaultSize = 18;
			this.netFlexGridMobilization.Size = new System.Drawing.Size(232, 58);
			this.netFlexGridMobilization.StyleInfo = resources.GetString("netFlexGridMobilization.StyleInfo");
			this.netFlexGridMobilization.TabIndex = 3;
			this.netFlexGridMobilization.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMobilization_CellChanged);
			// 
			// labelMobilization
			// 
			this.labelMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMobilization.Location = new System.Drawing.Point(0, 56);
			this.labelMobilization.Name = "labelMobilization";
			this.labelMobilization.Size = new System.Drawing.Size(136, 16);
			this.labelMobilization.TabIndex = 17;
			this.labelMobilization.Text = "Mob / demobilization";
			// 
			// labelPenetrationRate
			// 
			this.labelPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelPenetrationRate.Location = new System.Drawing.Point(0, 136);
			this.labelPenetrationRate.Name = "labelPenetrationRate";
			this.labelPenetrationRate.Size = new System.Drawing.Size(100, 16);
			this.labelPenetrationRate.TabIndex = 23;
			this.labelPenetrationRate.Text = "Penetration rates";
			// 
			// netFlexGridPenetrationRate
			// 
			this.netFlexGridPenetrationRate.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.netFlexGridPenetrationRate.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridPenetrationRate.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridPenetrationRate.AutoAdjustSize = false;
			this.netFlexGridPenetrationRate.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:98;Name:\"DrillBit\";Caption:\"Drill bit\";}\t1{Width:83;" +
				"Name:\"PenetrationRate\";Caption:\"Rate (m/min)\";Style:\"Format:\"\"F2\"\";DataType:S" +
				"ystem.Double;\";}\t";
			this.netFlexGridPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.netFlexGridPenetrationRate.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.netFlexGridPenetrationRate.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridPenetrationRate.Location = new System.Drawing.Point(0, 152);
			this.netFlexGridPenetrationRate.Name = "netFlexGridPenetrationRate";
			this.netFlexGridPenetrationRate.Rows.Count = 1;
			this.netFlexGridPenetrationRate.Rows.DefaultSize = 18;
			this.netFlexGridPenetrationRate.Size = new System.Drawing.Size(216, 24);
			this.netFlexGridPenetrationRate.StyleInfo = resources.GetString("netFlexGridPenetrationRate.StyleInfo");
			this.netFlexGridPenetrationRate.TabIndex = 4;
			this.netFlexGridPenetrationRate.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridPenetrationRate_CellChanged);
			// 
			// textBoxNumberOfOperators
			// 
			this.textBoxNumberOfOperators.Enabled = false;
			this.textBoxNumberOfOperators.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxNumberOfOperators.Location = new System.Drawing.Point(136, 24);
			this.textBoxNumberOfOperators.Name = "textBoxNumberOfOperators";
			this.textBoxNumberOfOperators.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxNumberOfOperators.Size = new System.Drawing.Size(64, 21);
			this.textBoxNumberOfOperators.TabIndex = 2;
			this.textBoxNumberOfOperators.Tag = null;
			this.textBoxNumberOfOperators.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxNumberOfOperators.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelNumberOfOperators
			// 
			this.labelNumberOfOperators.Enabled = false;
			this.labelNumberOfOperators.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelNumberOfOperators.Location = new System.Drawing.Point(16, 28);
			this.labelNumberOfOperators.Name = "labelNumberOfOperators";
			this.labelNumberOfOperators.Size = new System.Drawing.Size(136, 16);
			this.labelNumberOfOperators.TabIndex = 19;
			this.labelNumberOfOperators.Text = "Operators:";
			// 
			// checkBoxAutomatic
			// 
			this.checkBoxAutomatic.Checked = true;
			this.checkBoxAutomatic.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxAutomatic.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.checkBoxAutomatic.Location = new System.Drawing.Point(0, 8);
			this.checkBoxAutomatic.Name = "checkBoxAutomatic";
			this.checkBoxAutomatic.Size = new System.Drawing.Size(120, 16);
			this.checkBoxAutomatic.TabIndex = 0;
			this.checkBoxAutomatic.Text = "Automatic booms";
			this.checkBoxAutomatic.CheckedChanged += new System.EventHandler(this.checkBoxAutomatic_CheckedChanged);
			// 
			// PropertySmallAdvancedDrillrig
			// 
			this.Controls.Add(this.panelTop);
			this.Name = "PropertySmallAdvancedDrillrig";
			this.Size = new System.Drawing.Size(232, 184);
			((System.ComponentModel.ISupportInitialize)(this.textBoxBoomLength)).EndInit();
			this.panelTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxNumberOfOperators)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).EndInit();
			this.ResumeLayout(false);

        }
        #endregion
	}
}
