/*
 * Hosts the output sequence views of the mine simulation as a tab-page sub-screen. A combo box
 * picks between a development sequence view and a vehicle work sequence view, and the
 * StatisticsType setter creates, shows and hides them. Load, processing, export and
 * currency-change calls coming from the base and the model holder are passed on only to views that
 * already exist. The constructor order matters: controls are built, the first combo item is
 * selected so the development view exists, and then data is loaded into it. Ctrl+P writes one
 * segment's sequence entries to a text file.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ExtendedPanel;
using SimDataStorage;
using SyvoLia.Baseclasses;
using MineSimulator.Forms;
using System.IO;

namespace MineSimulator.Output_forms
{
	/// <summary>
	/// Shows one sequence view at a time, picked in the combo box. Views are created on first pick
	/// and later only hidden, so switching back keeps their data.
	/// </summary>
	public class OutputSequenceForm : MineSimulator.Forms.SubScreenBase
	{
		/// <summary>
		/// None is the field's default value; it is never listed, but it makes the first selection
		/// count as a change.
		/// </summary>
		private enum StatisticsTypeEnum
		{
			None,
			DevelopmentSequence,
			VehicleWorkSequence
		}

		#region StatisticsTypeInfo

		/// <summary>
		/// Combo box item whose ToString gives the displayed text.
		/// </summary>
		private class StatisticsTypeInfo
		{
			public StatisticsTypeEnum StatType;

			public StatisticsTypeInfo(StatisticsTypeEnum type)
			{
				this.StatType = type;
			}

			public override string ToString()
			{
				switch (this.StatType)
				{
					case StatisticsTypeEnum.DevelopmentSequence:
						return MineSim.DevelopmentSequence_Text; //"Sektionsutveckling per period";
					case StatisticsTypeEnum.VehicleWorkSequence:
						return MineSim.VehicleWorkSequence_Text; //"Fordonstidsträckning";
				}

				// Reached only for None, which is never added to the combo box.
				return null;
			}
		}

		#endregion

		private StatisticsTypeEnum statisticsType;
		private System.Windows.Forms.ComboBox comboBoxStatisticsType;
		/// <summary>
		/// Each view stays null until it is picked in the combo box, which is why every use checks
		/// for null.
		/// </summary>
		private DevelopmentSequenceControl DevelopmentSequence;
		private VehicleWorkSequenceControl VehicleWorkSequence;
		private C1.Win.C1Command.C1ContextMenu c1ContextMenuGrid;
		private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		private C1.Win.C1Command.C1CommandLink clCollapseAll;
		private C1.Win.C1Command.C1Command cCollapseAll;
		private C1.Win.C1Command.C1Command cExpandAll;
		private C1.Win.C1Command.C1CommandLink clExpandAll;
		private ExtendedPanel.ExtendedPanel extendedPanelCommon;
		private System.Windows.Forms.Panel panelVehicleFilter;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.Panel panelMain2;
		private System.Windows.Forms.Label labelSequenceCaption;
		private System.ComponentModel.IContainer components;

		public OutputSequenceForm(ModelDataHolder modelData)
			: base(FormTypeEnum.OutputSequence)
		{
			InitializeComponent();

			this.subScreenType = SubScreenTypeEnum.Out; //Mine out del
			this.mode = SubScreenModeEnum.TabPage;

			// Set before LoadData, so LoadData's detach step runs against this same holder first;
			// removing a handler that was never added leaves the event unchanged.
			this.ModelData = modelData;

			this.Init();
			this.LoadData(modelData);
		}

		private void Init()
		{
			this.formName = MineSim.OutputSequenceForm_Text; //"Aktivitetssekvens";

			// Colours come from the shared DataStorage instance.
			this.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelMain2.BackColor = DataStorage.Instance.BackgroundColor;
			this.extendedPanelCommon.BackColor = DataStorage.Instance.FrameBackgroundColor;

			this.comboBoxStatisticsType.Items.Add(new StatisticsTypeInfo(StatisticsTypeEnum.DevelopmentSequence));
			this.comboBoxStatisticsType.Items.Add(new StatisticsTypeInfo(StatisticsTypeEnum.VehicleWorkSequence));

			// This fires SelectedIndexChanged, which creates the development view, so the items
			// must be added first. The LoadData call in the constructor then finds that view.
			this.comboBoxStatisticsType.SelectedIndex = 0; //Default...
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		public override void LoadData(ModelDataHolder modelData)
		{
			// Detach before base.LoadData swaps the holder, so an old holder stops calling this
			// form and the same holder keeps only one handler.
			if (this.ModelData != null)
			{
				ModelData.CurrencyChangedEvent -= new ModelDataHolder.CurrencyDelegate(GlobalSettings_CurrencyChangedEvent);
			}

			base.LoadData(modelData);

			// Attached to the holder now in ModelData, so currency changes refresh the captions of
			// the views that exist.
			this.ModelData.CurrencyChangedEvent += new ModelDataHolder.CurrencyDelegate(GlobalSettings_CurrencyChangedEvent);

			//Nollställer och förbereder för laddning från punkt...
			if (DevelopmentSequence != null)
			{
				// -1 is a start period that ProcessDataRequired also treats as a fresh layout.
				DevelopmentSequence.Clear();
				// Only the development view is reset here; the vehicle view keeps its rows.
				DevelopmentSequence.LoadData(-1, 0);
			}
		}

		/// <summary>
		/// Only the development view is exported, and a failure passes its error text back.
		/// </summary>
		public override bool ExportData(ExportToExcelInfo exportInfo, string fileName, object fileObject, out string error)
		{
			error = "";

			// Returns true with an empty error when the development view was never created.
			if (DevelopmentSequence != null && !DevelopmentSequence.ExportData(exportInfo, fileName, fileObject, out error))
			{
				return false;
			}

			//Nu so klart, sista Ok
			return true;
		}


		protected override void ProcessDataRequired()
		{
			base.ProcessDataRequired();
			
			// Both values are read from the base after its own processing and handed unchanged to
			// each existing view.
			int minPeriodicResultNum = this.LastReceivedPeriodData;
			int iUnprocessedDataFromPeriod = this.UnprocessedDataFromPeriod;

			// Zero or less marks a new layout. Both views are cleared first so its rows are not
			// added to the old ones.
			if (iUnprocessedDataFromPeriod <= 0)
			{ //Detta är första gången ny layout processas
				if (DevelopmentSequence != null)
				{
					DevelopmentSequence.Clear();
				}

				if (VehicleWorkSequence != null)
				{
					VehicleWorkSequence.Clear();
				}
			}

			//Ok, gjort. Hämta data i DataStorage
			if (DevelopmentSequence != null)
			{
				DevelopmentSequence.LoadData(iUnprocessedDataFromPeriod, minPeriodicResultNum);
			}
			if (VehicleWorkSequence != null)
			{
				VehicleWorkSequence.LoadData(iUnprocessedDataFromPeriod, minPeriodicResultNum);
			}
		}



		/// <summary>
		/// Views not yet created are skipped.
		/// </summary>
		private void SetCostCaptions()
		{
			if (DevelopmentSequence != null)
			{
				DevelopmentSequence.RefreshCaptions();
			}
			if (VehicleWorkSequence != null)
			{
				VehicleWorkSequence.RefreshCaptions();
			}
		}

		public override Color BackColor
		{
			get { return base.BackColor; }
			// In Init this runs before any view exists, so at that point the colour is set only on
			// the form.
			set
			{
				base.BackColor = value;
				if (this.DevelopmentSequence != null)
				{
					DevelopmentSequence.BackColor = value;
				}
			}
		}

		#region StatisticsType

		/// <summary>
		/// Setting the current value does nothing. The old view is hidden, not disposed.
		/// </summary>
		private StatisticsTypeEnum StatisticsType
		{
			get { return statisticsType; }
			set
			{
				if (value != statisticsType)
				{
					SubFormBaseControl control = null;
					// This switch uses the old value to hide whichever view is currently shown.
					switch (statisticsType)
					{
						case StatisticsTypeEnum.DevelopmentSequence:
							if (DevelopmentSequence != null)
							{
								DevelopmentSequence.Visible = false;
							}
							break;
						case StatisticsTypeEnum.VehicleWorkSequence:
							if (VehicleWorkSequence != null)
							{
								VehicleWorkSequence.Visible = false;
							}
							break;
					}

					statisticsType = value;
					switch (statisticsType)
					{
						case StatisticsTypeEnum.DevelopmentSequence:
							if (DevelopmentSequence == null)
							{
								DevelopmentSequence = new DevelopmentSequenceControl();
								InitializeSubFormControl(DevelopmentSequence, extendedPanelCommon);
							}
							DevelopmentSequence.Visible = true;
							control = DevelopmentSequence;
							break;
						case StatisticsTypeEnum.VehicleWorkSequence:
							if (VehicleWorkSequence == null)
							{
								VehicleWorkSequence = new VehicleWorkSequenceControl();
								InitializeSubFormControl(VehicleWorkSequence, extendedPanelCommon);
							}
							VehicleWorkSequence.Visible = true;
							control = VehicleWorkSequence;
							break;
					}

					// control stays null only when None is set, which leaves no view shown.
					if (control != null)
					{
						// With the caption at top 16 and 21 high, the view starts at 45. An 832 x
						// 464 client area gives it 812 x 413.
						control.Location = new Point(this.labelSequenceCaption.Left, this.labelSequenceCaption.Bottom + 8);
						control.Size = new Size(extendedPanelCommon.ClientSize.Width - control.Left - 4, extendedPanelCommon.ClientSize.Height - control.Top - 6);
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Handler for ModelDataHolder.CurrencyChangedEvent, attached in LoadData.
		/// </summary>
		private void GlobalSettings_CurrencyChangedEvent()
		{
			this.SetCostCaptions();
		}

		/// <summary>
		/// Wired to the panel's Resize event in InitializeComponent; it does nothing.
		/// </summary>
		private void extendedPanel2_Resize(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Builds the layout: panelMain2 fills the form and holds extendedPanelCommon, which is
		/// anchored on all sides and holds the caption and the combo box. SelectedIndexChanged is
		/// wired here, which is what lets Init's selection reach the StatisticsType setter.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelSequenceCaption = new System.Windows.Forms.Label();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.panelMain2 = new System.Windows.Forms.Panel();
			this.extendedPanelCommon = new ExtendedPanel.ExtendedPanel();
			this.comboBoxStatisticsType = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.panelVehicleFilter = new System.Windows.Forms.Panel();

			this.c1ContextMenuGrid = new C1.Win.C1Command.C1ContextMenu();
			this.clCollapseAll = new C1.Win.C1Command.C1CommandLink();
			this.cCollapseAll = new C1.Win.C1Command.C1Command();
			this.clExpandAll = new C1.Win.C1Command.C1CommandLink();
			this.cExpandAll = new C1.Win.C1Command.C1Command();
			this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
			this.panelMain2.SuspendLayout();
			this.extendedPanelCommon.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.SuspendLayout();

			//
			// labelSequenceCaption
			//
			this.labelSequenceCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelSequenceCaption.Location = new System.Drawing.Point(16, 16);
			this.labelSequenceCaption.Name = "labelSequenceCaption";
			this.labelSequenceCaption.Size = new System.Drawing.Size(135, 21);
			this.labelSequenceCaption.TabIndex = 1;
			this.labelSequenceCaption.Text = "Activity sequence";   // "Activity sequence"
			//
			// radioButton1
			//
			this.radioButton1.Location = new System.Drawing.Point(0, 0);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(104, 24);
			this.radioButton1.TabIndex = 0;
			//
			// panelMain2
			//
			this.panelMain2.Controls.Add(this.extendedPanelCommon);
			this.panelMain2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelMain2.Location = new System.Drawing.Point(0, 0);
			this.panelMain2.Name = "panelMain2";
			this.panelMain2.Padding = new System.Windows.Forms.Padding(15, 15, 15, 15);
			this.panelMain2.Size = new System.Drawing.Size(864, 488);
			this.panelMain2.TabIndex = 0;
			//
			// extendedPanelCommon
			//
			this.extendedPanelCommon.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.extendedPanelCommon.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelCommon.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelCommon.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanelCommon.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanelCommon.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelCommon.Controls.Add(this.comboBoxStatisticsType);
			this.extendedPanelCommon.Controls.Add(this.labelSequenceCaption);
			this.extendedPanelCommon.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelCommon.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelCommon.Location = new System.Drawing.Point(16, 16);
			this.extendedPanelCommon.Name = "extendedPanelCommon";
			this.extendedPanelCommon.ShowCaption = false;
			this.extendedPanelCommon.Size = new System.Drawing.Size(832, 464);
			this.extendedPanelCommon.TabIndex = 15;
			this.extendedPanelCommon.Resize += new System.EventHandler(this.extendedPanel2_Resize);
			//
			// comboBoxStatisticsType
			//
			this.comboBoxStatisticsType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxStatisticsType.FormattingEnabled = true;
			this.comboBoxStatisticsType.Location = new System.Drawing.Point(157, 16);
			this.comboBoxStatisticsType.Name = "comboBoxStatisticsType";
			this.comboBoxStatisticsType.Size = new System.Drawing.Size(266, 21);
			this.comboBoxStatisticsType.TabIndex = 5;
			this.comboBoxStatisticsType.SelectedIndexChanged += new System.EventHandler(this.comboBoxStatisticsType_SelectedIndexChanged);
			//
			// label3
			//
			this.label3.Location = new System.Drawing.Point(0, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 23);
			this.label3.TabIndex = 0;
			//
			// panelVehicleFilter
			//
			this.panelVehicleFilter.Location = new System.Drawing.Point(0, 0);
			this.panelVehicleFilter.Name = "panelVehicleFilter";
			this.panelVehicleFilter.Size = new System.Drawing.Size(200, 100);
			this.panelVehicleFilter.TabIndex = 0;
			//
			// c1ContextMenuGrid
			// 
			this.c1ContextMenuGrid.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
				this.clCollapseAll,
				this.clExpandAll
				});
			this.c1ContextMenuGrid.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.c1ContextMenuGrid.Name = "c1ContextMenuGrid";
			this.c1ContextMenuGrid.ShortcutText = "";
			this.c1ContextMenuGrid.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
			//
			// clCollapseAll
			// 
			this.clCollapseAll.Command = this.cCollapseAll;
			this.clCollapseAll.Text = "Collapse all";
			//
			// cCollapseAll
			// 
			this.cCollapseAll.Name = "cCollapseAll";
			this.cCollapseAll.ShortcutText = "";
			this.cCollapseAll.Text = "Collapse all";
			//
			// clExpandAll
			// 
			this.clExpandAll.Command = this.cExpandAll;
			this.clExpandAll.Text = "Expand all";
			//
			// cExpandAll
			// 
			this.cExpandAll.Name = "cExpandAll";
			this.cExpandAll.ShortcutText = "";
			this.cExpandAll.Text = "Expand all";
			//
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Commands.Add(this.c1ContextMenuGrid);
			this.c1CommandHolder1.Commands.Add(this.cCollapseAll);
			this.c1CommandHolder1.Commands.Add(this.cExpandAll);
			this.c1CommandHolder1.Owner = this;
			//
			// OutputSequenceForm
			//
			this.Controls.Add(this.panelMain2);
			this.Name = "OutputSequenceForm";
			this.Size = new System.Drawing.Size(864, 488);
			this.panelMain2.ResumeLayout(false);
			this.extendedPanelCommon.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Ctrl+P writes one tab-separated Type, StartTime and EndTime line for each sequence entry
		/// of a named segment. The file is overwritten each time.
		/// </summary>
		public override void KeyDownPressed(KeyEventArgs e)
		{

			if (e.Control && e.KeyCode == Keys.P)
			{
				InputForm form = new InputForm("", 
					"Ange sektionsnamn:", 
					"Namn", 
					InputForm.InputModeEnum.Normal);
				
				
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					//Namnet kurade av " - "
					int index = form.Answer.LastIndexOf(" - ");
					// The section is the text before the last " - ", so "A - B - 2" looks up
					// section "A - B".
					if (index > 0)
					{
						// index > 0 also rejects an answer that starts with the separator, which
						// would otherwise give an empty section name.
						string name = form.Answer.Substring(0, index);
						SectionData sd = this.ModelData.Results.Layout.FindSection(name);
						if (sd != null)
						{
							SectionData sd1 = null;
							// If no name matches, sd1 ends as the last segment checked. With no
							// segments it stays null and nothing is written.
							for (int i = 0; i < sd.SegmentCount; i++)
							{
								// Segments are matched on the full answer text, including the part
								// after the separator.
								sd1 = sd.GetSegmentList()[i];
								if (sd1.Name == form.Answer)
								{
									break;
								}
							}

							sd = sd1;

							if (sd != null && sd.StatisticsSequence != null)
							{
								SequenceObject so = null;
								// The path is fixed, and false means any earlier content is
								// replaced.
								StreamWriter sw = new StreamWriter("c:\\seq.txt", false);

								for (int i = 0; i < sd.StatisticsSequence.Count; i++)
								{
									so = (SequenceObject)sd.StatisticsSequence[i];
									// name is reused to hold the output line.
									name = string.Format("{0}\t{1}\t{2}", so.Type, so.StartTime, so.EndTime);
									sw.WriteLine(name);
								}

								sw.Close();
							}
						}
					}
				}

				// This is set even when the dialog is cancelled, so the base never sees Ctrl+P.
				e.Handled = true;
			}

			// Keys other than Ctrl+P go to the base handler.
			if (!e.Handled)
			{
				base.KeyDownPressed(e);
			}
		}

		private void comboBoxStatisticsType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Every item added in Init is a StatisticsTypeInfo, so the cast matches each listed
			// item.
			StatisticsTypeInfo sti = (StatisticsTypeInfo)this.comboBoxStatisticsType.SelectedItem;
			this.StatisticsType = sti.StatType;
		}
	}
}
