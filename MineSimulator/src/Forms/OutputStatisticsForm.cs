/*
 * Hosts three development-statistics views in one panel and shows whichever one the combo box
 * selects, creating each view the first time it is picked. Init fills the combo box, and its
 * SelectedIndexChanged handler drives the StatisticsType setter, which hides the previous view and
 * places the chosen one below the caption label. LoadData resets every view created so far and
 * subscribes to unit-system and currency change events on ModelData. ProcessDataRequired passes
 * each period batch to all existing views, clearing them first when a new layout starts.
 */
using System;
using System.Windows.Forms;

using ExtendedPanel;
using SyvoLia.Baseclasses;
using SimDataStorage;
using System.Drawing;

namespace MineSimulator.Forms
{
	public class OutputStatisticsForm : SubScreenBase
	{
		/// <summary>
		/// None is the default value of the statisticsType field, so the first real selection
		/// always differs and the setter acts on it.
		/// </summary>
		private enum StatisticsTypeEnum
		{
			None,
			DevelopmentLength,
			DevelopmentPerSectionPerPeriod,
			DevelopmentHaulageDistancesPerSectionPerPeriod
		}

		#region StatisticsTypeInfo
		
		private class StatisticsTypeInfo
		{
			public StatisticsTypeEnum StatType;

			public StatisticsTypeInfo(StatisticsTypeEnum type)
			{
				this.StatType = type;
			}

			/// <summary>
			/// The combo box shows this text for each item; None returns null.
			/// </summary>
			public override string ToString()
			{
				switch (this.StatType)
				{
					case StatisticsTypeEnum.DevelopmentLength:
						return MineSim.DevelopmentLengthStatistics_Text; //"Utvecklingssträcka per sektion";
					case StatisticsTypeEnum.DevelopmentPerSectionPerPeriod:
						return MineSim.DevelopmentLengthAndAmountPerSectionStatistics_Text; //Sektionsutveckling per period"
					case StatisticsTypeEnum.DevelopmentHaulageDistancesPerSectionPerPeriod:
						return MineSim.HaulDistancesPerSectionStatistics_Text;
				}

				return null;
			}
		}

		#endregion

		private DevelopmentOverviewStatisticsControl DevelopmentOverviewControl;
		private DevelopmentPerSectionStatisticsControl DevelopmentPerSectionControl;
		private DevelopmentHaulageDistancesPerSectionStatisticsControl DevelopmentHaulageDistancesPerSectionControl;
		private System.Windows.Forms.ComboBox comboBoxStatisticsType;

		private StatisticsTypeEnum statisticsType;
		private ExtendedPanel.ExtendedPanel panelMain2;
		private System.Windows.Forms.Label labelTotalPeriodicStatisticsCaption;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// ModelData is set before LoadData so that LoadData's unsubscribe step runs against the
		/// same holder it then subscribes to. Init runs first because its default selection creates
		/// the overview view, which LoadData then resets.
		/// </summary>
		public OutputStatisticsForm(ModelDataHolder modelData)
			: base(FormTypeEnum.OutputStatistics)
		{
			InitializeComponent();

			this.ModelData = modelData;
			this.subScreenType = SubScreenTypeEnum.Out; //Mine out del
			this.mode = SubScreenModeEnum.TabPage;

			this.Init();
			this.LoadData(modelData);
		}

		private void GlobalSettings_CurrencyChangedEvent()
		{
			this.SetCostCaptions();
		}

		/// <summary>
		/// Disposes the designer container when disposing is true, then lets the base class release
		/// its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void Init()
		{
			this.formName = MineSim.OutputPeriodicStatisticsForm_Text; //"Periodisk produktionsstatistik";

			this.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelMain2.BackColor = DataStorage.Instance.FrameBackgroundColor; 

			// The guard stops Init, which also runs after every unit-system change, from adding
			// the three entries again.
			if (this.comboBoxStatisticsType.Items.Count == 0)
			{
				this.comboBoxStatisticsType.Items.Add(new StatisticsTypeInfo(StatisticsTypeEnum.DevelopmentLength));
				this.comboBoxStatisticsType.Items.Add(new StatisticsTypeInfo(StatisticsTypeEnum.DevelopmentPerSectionPerPeriod));
				this.comboBoxStatisticsType.Items.Add(new StatisticsTypeInfo(StatisticsTypeEnum.DevelopmentHaulageDistancesPerSectionPerPeriod));
			}

			// Selecting index 0 raises SelectedIndexChanged, so on first use the
			// development-length view is created and shown.
			this.comboBoxStatisticsType.SelectedIndex = 0; //Default...
		}


		public override void LoadData(ModelDataHolder modelData)
		{
			#region Handle events

			// Handlers are removed before base.LoadData and added after it, so repeated calls
			// leave exactly one subscription on the current holder.
			if (this.ModelData != null)
			{
				ModelData.AfterUnitSystemChangedEvent -= new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
				ModelData.CurrencyChangedEvent -= new ModelDataHolder.CurrencyDelegate(GlobalSettings_CurrencyChangedEvent);
			}

			base.LoadData(modelData);

			this.ModelData.AfterUnitSystemChangedEvent += new ModelDataHolder.UnitSystemDelegate(GlobalSettings_AfterUnitSystemChangedEvent);
			this.ModelData.CurrencyChangedEvent += new ModelDataHolder.CurrencyDelegate(GlobalSettings_CurrencyChangedEvent);

			#endregion

			// Each created view is cleared, then loaded with -1 in the slot where
			// ProcessDataRequired passes the unprocessed period, a value that ProcessDataRequired
			// also treats as a fresh start.
			try
			{
				//Nollställer och förbereder för laddning från punkt...
				if (DevelopmentOverviewControl != null)
				{
					DevelopmentOverviewControl.Clear();
					DevelopmentOverviewControl.LoadData(-1, 0);
				}
				if (DevelopmentPerSectionControl != null)
				{
					DevelopmentPerSectionControl.Clear();
					DevelopmentPerSectionControl.LoadData(-1, 0);
				}

				if (DevelopmentHaulageDistancesPerSectionControl != null)
				{
					DevelopmentHaulageDistancesPerSectionControl.Clear();
					DevelopmentHaulageDistancesPerSectionControl.LoadData(-1, 0);
				}
			}
			catch (Exception ex)
			{
				// Exception details overwrite a fixed file path, and any failure while writing is
				// swallowed so LoadData still goes on to refresh captions.
				try
				{
					System.IO.StreamWriter sw = new System.IO.StreamWriter("c:\\fel.txt", false);

					sw.WriteLine(ex.Source);
					sw.WriteLine(ex.InnerException != null ? ex.InnerException.Message : "");
					sw.WriteLine(ex.Message);
					sw.WriteLine(ex.TargetSite);
					sw.WriteLine(ex.StackTrace);

					sw.Close();
				}
				catch
				{
				}
			}

			this.SetCostCaptions();
		}

		/// <summary>
		/// Only the overview view is exported; if it has not been created yet, the method returns
		/// true with an empty error.
		/// </summary>
		public override bool ExportData(ExportToExcelInfo exportInfo, string fileName, object fileObject, out string error)
		{
			error = "";

            if (DevelopmentOverviewControl != null && !DevelopmentOverviewControl.ExportData(exportInfo, fileName, fileObject, out error))
            {
                return false;
            }

			//Nu så klart
			return true;
		}

		/// <summary>
		/// When UnprocessedDataFromPeriod is zero or below, every view is cleared before loading.
		/// Views are then loaded from that period with LastReceivedPeriodData as the second
		/// argument. Errors are written to the console and base.ProcessDataRequired still runs.
		/// </summary>
		protected override void ProcessDataRequired()
		{
			try
			{
				int minPeriodicResultNum = this.LastReceivedPeriodData;
				int iUnprocessedDataFromPeriod = this.UnprocessedDataFromPeriod;

				if (iUnprocessedDataFromPeriod <= 0)
				{ //Detta är första gången ny layout processas
					if (DevelopmentOverviewControl != null)
					{
						DevelopmentOverviewControl.Clear();
					}
					if (DevelopmentPerSectionControl != null)
					{
						DevelopmentPerSectionControl.Clear();
					}

					if (DevelopmentHaulageDistancesPerSectionControl != null)
					{
						DevelopmentHaulageDistancesPerSectionControl.Clear();
					}
				}

				//Ok, gjort. Hämta data i DataStorage
				if (DevelopmentOverviewControl != null)
				{
					DevelopmentOverviewControl.LoadData(iUnprocessedDataFromPeriod, minPeriodicResultNum);
				}
				if (DevelopmentPerSectionControl != null)
				{
					DevelopmentPerSectionControl.LoadData(iUnprocessedDataFromPeriod, minPeriodicResultNum);
				}
				if (DevelopmentHaulageDistancesPerSectionControl != null)
				{
					DevelopmentHaulageDistancesPerSectionControl.LoadData(iUnprocessedDataFromPeriod, minPeriodicResultNum);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}

			base.ProcessDataRequired();
		}


		/// <summary>
		/// The sign of the Area difference gives ascending order: Area 5 against 3 returns 2, so
		/// ai1 sorts after ai2.
		/// </summary>
		private int AreaComparer(AreaInfoForStatistics ai1, AreaInfoForStatistics ai2)
		{
			return ai1.Area - ai2.Area;
		}

		/// <summary>
		/// Refreshes captions on the overview and per-section views if they exist; it runs after
		/// loading and whenever the currency changes.
		/// </summary>
		private void SetCostCaptions()
		{
			if (DevelopmentOverviewControl != null)
			{
				DevelopmentOverviewControl.RefreshCaptions();
			}
			if (DevelopmentPerSectionControl != null)
			{
				DevelopmentPerSectionControl.RefreshCaptions();
			}
		}

		#region StatisticsType

		/// <summary>
		/// Setting a new value hides the previous view, creates the new one on first use inside
		/// panelMain2, then shows and sizes it. Setting the current value does nothing.
		/// </summary>
		private StatisticsTypeEnum StatisticsType
		{
			get { return statisticsType; }
			set
			{
				if (value != statisticsType)
				{
					SubFormBaseControl control = null;
					switch (statisticsType)
					{
						case StatisticsTypeEnum.DevelopmentLength:
							if (DevelopmentOverviewControl != null)
							{
								DevelopmentOverviewControl.Visible = false;
							}
							break;
						case StatisticsTypeEnum.DevelopmentPerSectionPerPeriod:
							if (DevelopmentPerSectionControl != null)
							{
								DevelopmentPerSectionControl.Visible = false;
							}
							break;
						case StatisticsTypeEnum.DevelopmentHaulageDistancesPerSectionPerPeriod:
							if (DevelopmentHaulageDistancesPerSectionControl != null)
							{
								DevelopmentHaulageDistancesPerSectionControl.Visible = false;
							}
							break;
					}

					statisticsType = value;
					switch (statisticsType)
					{
						case StatisticsTypeEnum.DevelopmentLength:
							if (DevelopmentOverviewControl == null)
							{
								DevelopmentOverviewControl = new DevelopmentOverviewStatisticsControl();
								InitializeSubFormControl(DevelopmentOverviewControl, panelMain2);
							}
							DevelopmentOverviewControl.Visible = true;
							control = DevelopmentOverviewControl;
							break;
						case StatisticsTypeEnum.DevelopmentPerSectionPerPeriod:
							if (DevelopmentPerSectionControl == null)
							{
								DevelopmentPerSectionControl = new DevelopmentPerSectionStatisticsControl();
								InitializeSubFormControl(DevelopmentPerSectionControl, panelMain2);
							}
							DevelopmentPerSectionControl.Visible = true;
							control = DevelopmentPerSectionControl;
							break;
						case StatisticsTypeEnum.DevelopmentHaulageDistancesPerSectionPerPeriod:
							if (DevelopmentHaulageDistancesPerSectionControl == null)
							{
								DevelopmentHaulageDistancesPerSectionControl = new DevelopmentHaulageDistancesPerSectionStatisticsControl();
								InitializeSubFormControl(DevelopmentHaulageDistancesPerSectionControl, panelMain2);
							}
							DevelopmentHaulageDistancesPerSectionControl.Visible = true;
							control = DevelopmentHaulageDistancesPerSectionControl;
							break;
					}

					if (control != null)
					{
						// The view starts 8 pixels below the caption label and fills the panel,
						// with 4 pixels of margin on the right and 6 at the bottom. With the label
						// at (16,16) and 16 high, the top is 40; a 1000 by 488 client area would
						// give a size of 980 by 442.
						control.Location = new Point(this.labelTotalPeriodicStatisticsCaption.Left, this.labelTotalPeriodicStatisticsCaption.Bottom + 8);
						control.Size = new Size(panelMain2.ClientSize.Width - control.Left - 4, panelMain2.ClientSize.Height - control.Top - 6);
					}
				}
			}
		}

		#endregion

		private void comboBoxStatisticsType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Every item is added as a StatisticsTypeInfo, so the cast holds while an item is
			// selected.
			StatisticsTypeInfo sti = (StatisticsTypeInfo)this.comboBoxStatisticsType.SelectedItem;
			this.StatisticsType = sti.StatType;
		}


		/// <summary>
		/// Control.Invoke runs LoadData on the control's UI thread; the one-element array supplies
		/// null as the modelData argument. If Invoke throws, for example before the window handle
		/// exists, the message goes to the console.
		/// </summary>
		private void DataStorage_NewOutputEvent()
		{
			try
			{
				Object[] arr = new Object[1];

				LoadDelegate d = new LoadDelegate(this.LoadData);

				this.Invoke(d, arr);
			}
			catch
			{
				Console.WriteLine("Error in invoke for periodic statistics");
			}
		}

		/// <summary>
		/// Init re-applies colours and the default selection, then LoadData resets the views and
		/// refreshes captions for the new unit system.
		/// </summary>
		private void GlobalSettings_AfterUnitSystemChangedEvent()
		{
			this.Init();
			this.LoadData(ModelData);
		}

		private void InitializeComponent()
		{
			this.labelTotalPeriodicStatisticsCaption = new System.Windows.Forms.Label();
			this.panelMain2 = new ExtendedPanel.ExtendedPanel();
			this.comboBoxStatisticsType = new System.Windows.Forms.ComboBox();
			this.panelMain2.SuspendLayout();
			this.SuspendLayout();
			//
			// labelTotalPeriodicStatisticsCaption
			//
			this.labelTotalPeriodicStatisticsCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTotalPeriodicStatisticsCaption.Location = new System.Drawing.Point(16, 16);
			this.labelTotalPeriodicStatisticsCaption.Name = "labelTotalPeriodicStatisticsCaption";
			this.labelTotalPeriodicStatisticsCaption.Size = new System.Drawing.Size(176, 16);
			this.labelTotalPeriodicStatisticsCaption.TabIndex = 12;
			this.labelTotalPeriodicStatisticsCaption.Text = "Periodic statistics";
			//
			// panelMain2
			//
			this.panelMain2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.panelMain2.BorderColor = System.Drawing.Color.Gray;
			this.panelMain2.CaptionColorOne = System.Drawing.Color.White;
			this.panelMain2.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.panelMain2.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelMain2.CaptionTextColor = System.Drawing.Color.Black;
			this.panelMain2.Controls.Add(this.comboBoxStatisticsType);
			this.panelMain2.Controls.Add(this.labelTotalPeriodicStatisticsCaption);
			this.panelMain2.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelMain2.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelMain2.Location = new System.Drawing.Point(16, 16);
			this.panelMain2.Name = "panelMain2";
			this.panelMain2.ShowCaption = false;
			this.panelMain2.Size = new System.Drawing.Size(1000, 488);
			this.panelMain2.TabIndex = 15;
			//
			// comboBoxStatisticsType
			//
			this.comboBoxStatisticsType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxStatisticsType.FormattingEnabled = true;
			this.comboBoxStatisticsType.Location = new System.Drawing.Point(198, 11);
			this.comboBoxStatisticsType.Name = "comboBoxStatisticsType";
			this.comboBoxStatisticsType.Size = new System.Drawing.Size(418, 21);
			this.comboBoxStatisticsType.TabIndex = 19;
			this.comboBoxStatisticsType.SelectedIndexChanged += new System.EventHandler(this.comboBoxStatisticsType_SelectedIndexChanged);
			//
			// OutputStatisticsForm
			//
			this.Controls.Add(this.panelMain2);
			this.Name = "OutputStatisticsForm";
			this.Size = new System.Drawing.Size(1024, 520);
			this.panelMain2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
