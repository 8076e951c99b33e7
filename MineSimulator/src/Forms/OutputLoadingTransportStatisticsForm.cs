/*
 * Hosts a tab page that shows one of four loading and transport statistics views, picked from a
 * drop-down list. Each view is created only when it is first selected, placed inside the main
 * panel below the caption, and afterwards hidden or shown as the selection changes. LoadData
 * re-subscribes to the model's unit-system event and reloads every view created so far.
 * ProcessDataRequired passes the current period range to those views and clears them first when
 * the range starts at or below zero. Two small holder classes for operator costs and
 * vehicle/location pairs are also defined here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimDataStorage;
using C1.Win.C1FlexGrid;
using MineSimulator.Output_forms;

namespace MineSimulator.Forms
{
	/// <summary>
	/// Sub-screen of form type LTStatistics, shown as an output tab page; the selected statistics
	/// type decides which child view is visible.
	/// </summary>
	public class OutputLoadingTransportStatisticsForm : SubScreenBase
	{
		// Helper classes in the Form!
		private class StatisticsTypeInfo
		{
			/// <summary>
			/// Statistics type that this combo box entry stands for; the selection handler reads it
			/// to switch views.
			/// </summary>
			public StatisticsTypeEnum Type;

			public StatisticsTypeInfo(StatisticsTypeEnum type)
			{
				Type = type;
			}

			/// <summary>
			/// Supplies the text shown in the combo box; None and any unlisted value throw, so only
			/// the four listed types may be added as items.
			/// </summary>
			public override string ToString()
			{
				switch (Type)
				{
					case StatisticsTypeEnum.VehicleAmounts:
						return "Vehicle amount statistics";
					case StatisticsTypeEnum.DetailedLTStatistics:
						return "Detailed Loading & Transport statistics";
					case StatisticsTypeEnum.Cost:
						return "Cost statistics";
					case StatisticsTypeEnum.HauledAmountPerSection:
						return "Hauled amounts per section";
					default:
						throw new Exception("Not a supported statistics type!");
				}
			}
		}

		System.Drawing.Size maxSize = System.Drawing.Size.Empty;

		/// <summary>
		/// Each view stays null until its type is first selected, and every method here skips null
		/// views.
		/// </summary>
		Output_forms.VehicleHauledAmountsControl VehicleHauledAmounts;
		OutputCostPerLocationControl CostsForLocations;
		OutputDetailedLTStatisticsControl LoadingTransportDetailedStatistics;
		HauledRockPerSectionStatisticsControl HauledAmountPerSection;

		/// <summary>
		/// None is the starting value, so the first selection always differs from it and creates a
		/// view.
		/// </summary>
		private enum StatisticsTypeEnum { None, VehicleAmounts, DetailedLTStatistics, Cost, HauledAmountPerSection }
		StatisticsTypeEnum statisticsType = StatisticsTypeEnum.None;

		private System.Windows.Forms.Label labelStatisticsType;
		private System.Windows.Forms.ComboBox comboBoxStatisticsType;
		private System.Windows.Forms.Label labelVehicleStatisticsCaption;
		private ExtendedPanel.ExtendedPanel panelMain2;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// InitializeComponent must run before Init because Init fills the combo box. Setting
		/// SelectedIndex there fires the selection handler, which creates the vehicle amounts view
		/// before LoadData reloads it. ModelData is assigned first, so LoadData's event removal
		/// runs on an object where the handler is not yet registered, and removing it does nothing.
		/// </summary>
		public OutputLoadingTransportStatisticsForm( SyvoLia.Baseclasses.ModelDataHolder modelData )
            : base( FormTypeEnum.LTStatistics )
		{
			InitializeComponent();

			subScreenType = SubScreenTypeEnum.Out;
			mode = SubScreenModeEnum.TabPage;

			this.ModelData = modelData;
			this.Init();
			this.LoadData( modelData );
		}		// End of method	OutputLoadingTransportStatisticsForm

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.labelVehicleStatisticsCaption = new System.Windows.Forms.Label();
			this.panelMain2 = new ExtendedPanel.ExtendedPanel();
			this.labelStatisticsType = new System.Windows.Forms.Label();
			this.comboBoxStatisticsType = new System.Windows.Forms.ComboBox();
			this.panelMain2.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelVehicleStatisticsCaption
			// 
			this.labelVehicleStatisticsCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelVehicleStatisticsCaption.Location = new System.Drawing.Point(16, 16);
			this.labelVehicleStatisticsCaption.Name = "labelVehicleStatisticsCaption";
			this.labelVehicleStatisticsCaption.Size = new System.Drawing.Size(280, 16);
			this.labelVehicleStatisticsCaption.TabIndex = 12;
			this.labelVehicleStatisticsCaption.Text = "Loading and Transport statistics";
			// 
			// panelMain2
			// 
			this.panelMain2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelMain2.BorderColor = System.Drawing.Color.Gray;
			this.panelMain2.CaptionColorOne = System.Drawing.Color.White;
			this.panelMain2.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
			this.panelMain2.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelMain2.CaptionTextColor = System.Drawing.Color.Black;
			this.panelMain2.Controls.Add(this.labelStatisticsType);
			this.panelMain2.Controls.Add(this.comboBoxStatisticsType);
			this.panelMain2.Controls.Add(this.labelVehicleStatisticsCaption);
			this.panelMain2.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelMain2.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelMain2.Location = new System.Drawing.Point(16, 16);
			this.panelMain2.Name = "panelMain2";
			this.panelMain2.ShowCaption = false;
			this.panelMain2.Size = new System.Drawing.Size(1000, 488);
			this.panelMain2.TabIndex = 15;
			// 
			// labelStatisticsType
			// 
			this.labelStatisticsType.AutoSize = true;
			this.labelStatisticsType.Location = new System.Drawing.Point(302, 17);
			this.labelStatisticsType.Name = "labelStatisticsType";
			this.labelStatisticsType.Size = new System.Drawing.Size(75, 13);
			this.labelStatisticsType.TabIndex = 25;
			this.labelStatisticsType.Text = "Statistics type:";
			// 
			// comboBoxStatisticsType
			// 
			this.comboBoxStatisticsType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxStatisticsType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxStatisticsType.FormattingEnabled = true;
			this.comboBoxStatisticsType.Location = new System.Drawing.Point(383, 14);
			this.comboBoxStatisticsType.Name = "comboBoxStatisticsType";
			this.comboBoxStatisticsType.Size = new System.Drawing.Size(601, 21);
			this.comboBoxStatisticsType.TabIndex = 24;
			this.comboBoxStatisticsType.SelectedIndexChanged += new System.EventHandler(this.comboBoxStatisticsType_SelectedIndexChanged);
			// 
			// OutputLoadingTransportStatisticsForm
			// 
			this.Controls.Add(this.panelMain2);
			this.Name = "OutputLoadingTransportStatisticsForm";
			this.Size = new System.Drawing.Size(1024, 520);
			this.Load += new System.EventHandler(this.OutputLoadingTransportStatisticsForm_Load);
			this.panelMain2.ResumeLayout(false);
			this.panelMain2.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The item-count guard keeps entries from being duplicated when the unit-system handler
		/// calls Init again. SelectedIndex is reset only on the first fill, so a later call leaves
		/// the user's choice in place.
		/// </summary>
		void Init()
		{						
			formName = MineSim.OutputLoadingTransportStatisticsForm_Text;

			this.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelMain2.BackColor = DataStorage.Instance.FrameBackgroundColor;
			
			if (comboBoxStatisticsType.Items.Count == 0)
			{
			comboBoxStatisticsType.Items.Add( new StatisticsTypeInfo( StatisticsTypeEnum.VehicleAmounts ) );
            comboBoxStatisticsType.Items.Add(new StatisticsTypeInfo(StatisticsTypeEnum.DetailedLTStatistics));
			comboBoxStatisticsType.Items.Add( new StatisticsTypeInfo( StatisticsTypeEnum.Cost ) );
			comboBoxStatisticsType.Items.Add( new StatisticsTypeInfo( StatisticsTypeEnum.HauledAmountPerSection ) );
			comboBoxStatisticsType.SelectedIndex = 0;
			}
		}		// End of method	Init

		/// <summary>
		/// The handler is removed from the old ModelData before base.LoadData replaces it, then
		/// added to the new one. This keeps exactly one subscription when the model changes.
		/// </summary>
		public override void LoadData( ModelDataHolder modelData )
		{
			// Deregister old ModelData events
			if( this.ModelData != null )
				this.ModelData.AfterUnitSystemChangedEvent -= new ModelDataHolder.UnitSystemDelegate( GlobalSettings_AfterUnitSystemChangedEvent );

			// Load the new model data
			base.LoadData( modelData );

			// Register events for new ModelData
			this.ModelData.AfterUnitSystemChangedEvent += new ModelDataHolder.UnitSystemDelegate( GlobalSettings_AfterUnitSystemChangedEvent);
								
			// Each view created so far is cleared and reloaded with start -1 and last 0; views not
			// created yet are skipped.
			try
			{
				if (VehicleHauledAmounts != null)
				{
					VehicleHauledAmounts.Clear();
					VehicleHauledAmounts.LoadData(-1, 0);
				}

				if (CostsForLocations != null)
				{
					CostsForLocations.Clear();
					CostsForLocations.LoadData(-1, 0);
				}

				if (LoadingTransportDetailedStatistics != null)
				{
					LoadingTransportDetailedStatistics.Clear();
					LoadingTransportDetailedStatistics.LoadData(-1, 0);
				}

				if (HauledAmountPerSection != null)
				{
					HauledAmountPerSection.Clear();
					HauledAmountPerSection.LoadData(-1, 0);
				}
			}
			catch (Exception ex)
			{
				// The exception details are written to a fixed file that is overwritten on each
				// failure. Any error while writing is swallowed, so LoadData never throws from
				// here.
				try
				{
					System.IO.StreamWriter Error = new System.IO.StreamWriter("c:\\fel.txt", false);
					Error.WriteLine(ex.Source);
					if (ex.InnerException != null)
						Error.WriteLine(ex.InnerException.Message);
					Error.WriteLine(ex.Message);
					Error.WriteLine(ex.TargetSite);
					Error.WriteLine(ex.StackTrace);
					Error.Close();
				}
				catch { }
			}

		}		// End of method	LoadData

		/// <summary>
		/// Both period values are read once into locals so all four views receive the same pair.
		/// For example, unprocessed 0 and last 5 clears every view and then loads (0, 5).
		/// Unprocessed 3 and last 5 loads (3, 5) without clearing.
		/// </summary>
		protected override void ProcessDataRequired()
		{
			try
			{
				int lastReceivedPeriodData = LastReceivedPeriodData;
				int unprocessedDataFromPeriod = UnprocessedDataFromPeriod;

				if (unprocessedDataFromPeriod <= 0)
				{
					if (VehicleHauledAmounts != null)
						VehicleHauledAmounts.Clear();

					if (CostsForLocations != null)
						CostsForLocations.Clear();

					if (LoadingTransportDetailedStatistics != null)
						LoadingTransportDetailedStatistics.Clear();

					if (HauledAmountPerSection != null)
						HauledAmountPerSection.Clear();
				}

				if (VehicleHauledAmounts != null)
					VehicleHauledAmounts.LoadData(unprocessedDataFromPeriod, lastReceivedPeriodData);

				if (CostsForLocations != null)
					CostsForLocations.LoadData(unprocessedDataFromPeriod, lastReceivedPeriodData);

				if (LoadingTransportDetailedStatistics != null)
					LoadingTransportDetailedStatistics.LoadData(unprocessedDataFromPeriod, lastReceivedPeriodData);

				if (HauledAmountPerSection != null)
					HauledAmountPerSection.LoadData(unprocessedDataFromPeriod, lastReceivedPeriodData);
			}
			catch (Exception ex)
			{
				try
				{
					System.IO.StreamWriter Error = new System.IO.StreamWriter("c:\\fel.txt", false);
					Error.WriteLine(ex.Source);
					if (ex.InnerException != null)
						Error.WriteLine(ex.InnerException.Message);
					Error.WriteLine(ex.Message);
					Error.WriteLine(ex.TargetSite);
					Error.WriteLine(ex.StackTrace);
					Error.Close();
				}
				catch { }
			}

			// The base call runs even when a view threw, because the exception is caught above.
			base.ProcessDataRequired();
		}		// End of method ProcessDataRequired
		
		/// <summary>
		/// Setting the same value does nothing. A new value hides the old view, then creates the
		/// new one if needed and shows it.
		/// </summary>
		StatisticsTypeEnum StatisticsType
		{
			get { return this.statisticsType; }
			set
			{				
				if (this.statisticsType != value)
				{
					SubFormBaseControl newCtrl = null;

					// Hides the view of the type being left; None has no view to hide.
					switch (this.statisticsType)
					{
						case StatisticsTypeEnum.VehicleAmounts:
							if (VehicleHauledAmounts != null)
								VehicleHauledAmounts.Visible = false;
							break;						
						case StatisticsTypeEnum.DetailedLTStatistics:
							if (LoadingTransportDetailedStatistics != null)
								LoadingTransportDetailedStatistics.Visible = false;
							break;
						case StatisticsTypeEnum.Cost:
							if (CostsForLocations != null)
								CostsForLocations.Visible = false;
							break;
						case StatisticsTypeEnum.HauledAmountPerSection:
							if (HauledAmountPerSection != null)
								HauledAmountPerSection.Visible = false;
							break;
						default:
							break;
					}

					this.statisticsType = value;
					this.statisticsType = value;

					// A view is built once, registered through InitializeSubFormControl with
					// panelMain2, and reused on every later selection.
					switch (this.statisticsType)
					{
						case StatisticsTypeEnum.VehicleAmounts:
							if (VehicleHauledAmounts == null)
							{
								VehicleHauledAmounts = new Output_forms.VehicleHauledAmountsControl();
								this.InitializeSubFormControl( VehicleHauledAmounts, this.panelMain2 );
							}
							VehicleHauledAmounts.Visible = true;
							newCtrl = VehicleHauledAmounts;
							break;						
						case StatisticsTypeEnum.DetailedLTStatistics:
							if (LoadingTransportDetailedStatistics == null)
							{
								LoadingTransportDetailedStatistics = new OutputDetailedLTStatisticsControl();
								this.InitializeSubFormControl( LoadingTransportDetailedStatistics, this.panelMain2 );
							}
							LoadingTransportDetailedStatistics.Visible = true;
							newCtrl = LoadingTransportDetailedStatistics;
							break;
						case StatisticsTypeEnum.Cost:
							if (CostsForLocations == null)
							{
								CostsForLocations = new OutputCostPerLocationControl();
								this.InitializeSubFormControl( CostsForLocations, this.panelMain2 );
							}
							CostsForLocations.Visible = true;
							newCtrl = CostsForLocations;
							break;
						case StatisticsTypeEnum.HauledAmountPerSection:
							if (HauledAmountPerSection == null)
							{
								HauledAmountPerSection = new HauledRockPerSectionStatisticsControl();
								this.InitializeSubFormControl( HauledAmountPerSection, this.panelMain2 );
							}
							HauledAmountPerSection.Visible = true;
							newCtrl = HauledAmountPerSection;
							break;
						default:
							break;
					}
					// The view is placed 8 pixels below the caption and filled to the panel. With
					// the caption at (16,16) and height 16, the top is 40. The width is 1000 -
					// 2*16 = 968 and the height is 488 - 8 - 40 = 440.
					if (newCtrl != null)
					{
						newCtrl.Location = new System.Drawing.Point( labelVehicleStatisticsCaption.Left, labelVehicleStatisticsCaption.Bottom + 8 );
						newCtrl.Size = new Size( panelMain2.Width - newCtrl.Left * 2, panelMain2.Height - 8 - newCtrl.Top );
					}
				}
			}
		}

		/// <summary>
		/// Calls LoadData on the control's thread through Invoke with a one-element argument array
		/// whose element is null. Any failure only prints a console message.
		/// </summary>
		private void DataStorage_NewOutputEvent()
		{
			try
			{
				object[] param = new object[1];
								
				LoadDelegate del = new LoadDelegate( this.LoadData );

				this.Invoke( del, param );
			}
			catch 
			{
				Console.WriteLine( "Error in invoke for periodic statistics" );
			}
		}

		/// <summary>
		/// After a unit change the combo box is checked again and every created view is reloaded,
		/// so values are shown in the new units.
		/// </summary>
		private void GlobalSettings_AfterUnitSystemChangedEvent()
		{
			Init();
			LoadData( this.ModelData );
		}
		
		private void OutputLoadingTransportStatisticsForm_Load(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// SelectedItem is null when nothing is selected, and then the current view stays
		/// unchanged.
		/// </summary>
		private void comboBoxStatisticsType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			StatisticsTypeInfo statInfo = (StatisticsTypeInfo)comboBoxStatisticsType.SelectedItem;
			if (statInfo != null)
				StatisticsType = statInfo.Type;
		}

	}	// End of CLASS

    // Helper classes in the Form!
	public class OperatorCostInfo
	{
		/// <summary>
		/// Wraps an OperatorCost so that a list shows its Name. The Name setter writes through to
		/// the wrapped cost, and ID exposes the cost's GUID.
		/// </summary>
		public SyvoLia.Baseclasses.OperatorCost Cost;

        public OperatorCostInfo(SyvoLia.Baseclasses.OperatorCost oc)
		{ 
			this.Cost = oc;
		}

		public override string ToString() 
		{ 
			return this.Cost.Name; 
		}
		
		public string Name
		{
            get { return this.Cost.Name; }
			set { this.Cost.Name = value; }
		}

		public Guid ID
		{
			get { return this.Cost.GUID; }
		}
	}

	/// <summary>
	/// Pairs a vehicle GUID with a location GUID. UsedColor is not set by the constructor and stays
	/// Color.Empty until it is assigned.
	/// </summary>
	public class VehiclePerLocationInfo
	{
        public VehiclePerLocationInfo(System.Guid vehID, System.Guid locID)
		{
			this.VehicleID = vehID;
			this.LocationID = locID;
		}

        public System.Guid VehicleID;
        public System.Guid LocationID;
		public System.Drawing.Color UsedColor;
	}
}		// End of NAMESPACE
