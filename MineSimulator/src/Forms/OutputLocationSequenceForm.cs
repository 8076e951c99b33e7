/*
 * Shows simulation results as a per-location activity sequence, with an activity-type legend that
 * doubles as a filter, plus location and vehicle filters. After the designer builds the controls,
 * Init applies colours and fills the vehicle-type list. LoadData or ProcessDataRequired then
 * rebuild everything from ModelData: PrintLegend creates one checkbox and coloured caption per
 * activity type, SetObjects fills the location list and hands the locations to sequenceControl,
 * and the simulated date range and currency are applied. Printing on sequenceControl is switched
 * off while this rebuild runs. Checkbox Tags index into ShowActivityType, which is resent as the
 * activity filter on every toggle, while the location and vehicle combo boxes set FilterID and
 * call SetVehicleFilter. Switching tabs changes the control's mode and hides or shows the legend,
 * resizing the control to match.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Graphics = System.Drawing.Graphics;
using System.Windows.Forms;

using C1.Win.C1Command;

using Dotnetrix.Controls;

using SyvoLia.Baseclasses;
using System.Collections.Generic;
using SimDataStorage;

namespace MineSimulator.Forms
{
	/// <summary>
	/// Summary description for LocationSequenceForm.
	/// </summary>
	public class OutputLocationSequenceForm : MineSimulator.Forms.SubScreenBase
	{
		/// <summary>
		/// Pairs each legend checkbox with its caption label so both can be moved, shown or removed
		/// together.
		/// </summary>
		public class FilterControlInfo
		{
			/// <summary>
			/// Typed as Control, so code that needs CheckBox members must cast; this form only
			/// moves, hides and removes it through this field.
			/// </summary>
			public System.Windows.Forms.Control theCheckbox;
			public System.Windows.Forms.Label theLabel;
        }

        /// <summary>
        /// Every legend pair currently on extendedPanelCommon, in row order; PrintLegend removes
        /// them all before a rebuild and walks them in order when repositioning, and ShowLegend
        /// toggles their visibility.
        /// </summary>
        List<FilterControlInfo> FilterControls = new List<FilterControlInfo>();

        private System.Windows.Forms.Button buttonDecTimeScale;
		private System.Windows.Forms.Button buttonIncTimeScale;
		private Dotnetrix.Controls.TabControlEX tabControlModes;
		private Dotnetrix.Controls.TabPageEX tabPageSequence;
		private Dotnetrix.Controls.TabPageEX tabPageStatistics;
		private C1ContextMenu c1ContextMenuGrid;
		private C1CommandHolder c1CommandHolder1;
		private C1CommandLink clCollapseAll;
		private C1Command cCollapseAll;
		private C1Command cExpandAll;
        private C1CommandLink clExpandAll;
		private ExtendedPanel.ExtendedPanel extendedPanelCommon;
		private System.Windows.Forms.Panel panelVehicleFilter;
		private System.Windows.Forms.Label label3;
		private ExtendedPanel.ExtendedPanel extendedPanelVehicleFilter;
        private SequenceControlFrame sequenceControl;
		private ExtendedPanel.ExtendedPanel extendedPanel1;
		private System.Windows.Forms.Label labelLocations;
		private System.Windows.Forms.ComboBox comboBoxLocations;
		private System.Windows.Forms.Label labelFilterLocations;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.Label labelFilterVehicles;
		private System.Windows.Forms.ComboBox comboBoxVehicleGroup;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxSingleVehicle;
		private System.Windows.Forms.Panel panelMain2;
		private System.Windows.Forms.Label labelSequenceCaption;
		private System.Windows.Forms.Label labelLegendAndFilterCaption;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Fallback palette for activity types with no entry in DataStorage.ActivityColors; it is
        /// reused in order, so a sixth such type gets Gainsboro again.
        /// </summary>
        private Color[] UserColors = { Color.Gainsboro, Color.Honeydew, Color.Indigo, Color.LawnGreen, Color.LightSalmon };
        /// <summary>
        /// One entry per unique activity type, parallel to UniqueTypes; each checkbox Tag indexes
        /// into it, and the whole array is the filter handed to sequenceControl.
        /// </summary>
        private ActivityTypeFilterInfo[] ShowActivityType;
        /// <summary>
        /// Source for the single-vehicle combo, matched by type against the chosen group; while it
        /// is null the combo holds only the whole-group entry.
        /// </summary>
        private VehicleList VehList;
        /// <summary>
        /// Types used for the last legend build, compared position by position with a fresh copy to
        /// decide whether colours and show flags must be rebuilt.
        /// </summary>
        private ActivityTypeInfo[] UniqueTypes;

        #region Constructor and initialization

        /// <summary>
        /// InitializeComponent must run first, since Init and LoadData both reach into the controls
        /// it creates.
        /// </summary>
        public OutputLocationSequenceForm(ModelDataHolder modelData) : base(FormTypeEnum.OutputSequenceLocationForm)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			subScreenType = SubScreenTypeEnum.Out;
			mode = SubScreenModeEnum.TabPage;

			Init();
			LoadData(modelData);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The colour order matters: setting BackColor also recolours tabControlModes, so the frame
		/// colour has to be applied after it.
		/// </summary>
		private void Init()
		{
			formName = MineSim.OutputLocationSequenceForm_Text;
            // Through the BackColor override this also gives sequenceControl the screen colour;
            // only its caption gets the frame colour below.
            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelMain2.BackColor = DataStorage.Instance.BackgroundColor;

            // Set colors for tabcontrol, section headers and location sequence control
            tabControlModes.BackColor = DataStorage.Instance.FrameBackgroundColor;
            extendedPanelCommon.BackColor = DataStorage.Instance.FrameBackgroundColor;
            sequenceControl.CaptionBackColor = DataStorage.Instance.FrameBackgroundColor;
			
			// The program's types run from 0 to ContinuousMiner, since each index is cast
			// straight to the enum; the names after them are no type of this program.
			int count = (int)MineVehicle.VehicleTypeEnum.ContinuousMiner + 1;

			for(int i=0;i<count;i++)
			{
				// Each entry wraps one enum value, so list position i holds type i and index 0 is
				// the first enum value.
				comboBoxVehicleGroup.Items.Add(new TypeInfo((MineVehicle.VehicleTypeEnum)i));
			}

			// This fires comboBoxVehicleGroup_SelectedIndexChanged, which fills the single-vehicle
			// list before any data is loaded.
			comboBoxVehicleGroup.SelectedIndex = 0;

			// Both commands share one handler, which tells them apart by the menu link that raised
			// the click.
			this.cCollapseAll.Click += new ClickEventHandler(MenuCommand_Click);
			this.cExpandAll.Click += new ClickEventHandler(MenuCommand_Click);

            // Placeholder ten-day window until LoadData supplies the simulated period.
            sequenceControl.SetDates(DateTime.Now, DateTime.Now.AddDays(10));
        }

		/// <summary>
        /// Load new modelData into the SubScreen.
        /// </summary>
        public override void LoadData(ModelDataHolder modelData)
		{
            // Unhook from the previous model before base.LoadData replaces it, so currency events
            // are neither doubled nor delivered from a stale model.
            if (ModelData != null)
				ModelData.CurrencyChangedEvent -= new ModelDataHolder.CurrencyDelegate(GlobalSettings_CurrencyChangedEvent);
			
			base.LoadData (modelData);
			
			// Subscribing to the new model routes its currency changes to SetCostCaptions.
			ModelData.CurrencyChangedEvent += new ModelDataHolder.CurrencyDelegate(GlobalSettings_CurrencyChangedEvent);

			// Drawing is held off while the legend, locations and dates are rebuilt, and is
			// re-enabled at the end.
			sequenceControl.EnablePrinting = false;

			// SetObjects always adds the Empty entry first, so index 0 exists when it is selected
			// below even if no location qualifies.
			this.comboBoxLocations.Items.Clear();

			// The legend and its activity filter are sent before the location objects are handed
			// to the control.
			PrintLegend(true);
			SetObjects();

			// Trigger PrintEvent to redraw event and crossings arrays
			this.comboBoxLocations.SelectedIndex = 0;

			if (ModelData.Results != null)
			{
				if (ModelData.Results.Settings != null)
				{
					// If the end date is not after the start, the window falls back to two days.
					// For example, start = end = day 0 gives a window of day 0 to day 2.
					DateTime start = new DateTime(ModelData.Results.Settings.SimEndDate.Ticks);
					if (start <= ModelData.Results.Settings.SimStartDate)
						start = ModelData.Results.Settings.SimStartDate.AddDays(2);

					sequenceControl.SetDates(ModelData.Results.Settings.SimStartDate, start);

                    sequenceControl.SetCaptions();
				}
			}

            sequenceControl.SetHeight(sequenceControl.ItemHeight);

            sequenceControl.EnablePrinting = true;

            // Runs last so the currency reaches the control after the rebuild; it needs
            // ModelData.Settings to be non-null.
            SetCostCaptions();
		}

		/// <summary>
		/// Same rebuild as LoadData, but SetHeight and re-enabling printing only happen when the
		/// results carry settings. Without settings, printing stays off.
		/// </summary>
		protected override void ProcessDataRequired()
        {
            // The base processing runs first, so the rebuild below reads the model as the base
            // leaves it.
            base.ProcessDataRequired();
            sequenceControl.EnablePrinting = false;

			this.comboBoxLocations.Items.Clear();

			this.PrintLegend(true);
			this.SetObjects();

			// Trigger PrintEvent to redraw event and crossings arrays
			this.comboBoxLocations.SelectedIndex = 0;

			if (ModelData.Results != null)
			{
				if (ModelData.Results.Settings != null)
				{
					// Same end-of-window clamp as in LoadData: an end date not after the start
					// becomes start plus two days.
					DateTime start = new DateTime(ModelData.Results.Settings.SimEndDate.Ticks);
					if (start <= ModelData.Results.Settings.SimStartDate)
						start = ModelData.Results.Settings.SimStartDate.AddDays(2);

                    sequenceControl.SetDates(ModelData.Results.Settings.SimStartDate, start);

                    sequenceControl.SetCaptions();

                    sequenceControl.SetHeight(sequenceControl.ItemHeight);

                    sequenceControl.EnablePrinting = true;
				}
			}

            SetCostCaptions();
		}

		/// <summary>
		/// Culture-sensitive ordering by name; a null Name throws.
		/// </summary>
		private static int SortLocations(SyvoLia.Baseclasses.LocationData loc1, SyvoLia.Baseclasses.LocationData loc2)
		{
			return loc1.Name.CompareTo(loc2.Name);
		}

		#endregion //Constructor and initialization
		#region Private methods

		/// <summary>
		/// With createNew, the legend is rebuilt from the model's unique activity types; otherwise
		/// the existing controls are only repositioned.
		/// </summary>
		private void PrintLegend(bool createNew)
		{
			// Legend rows start at the caption's left edge; each checkbox goes at x and its
			// caption 15 px to the right.
			int x = labelLegendAndFilterCaption.Left;
			int y = 0;
            // Gap between rows, so each row takes its 14 px checkbox height plus 5.
            const int yIncrement = 5;
			int height = 0;

			System.Windows.Forms.CheckBox filter;
			System.Windows.Forms.Label filterCaption;

			if (createNew)
			{
				// Remove previous controls
				for (int index = 0; index < FilterControls.Count; index++)
				{
					// Old pairs are detached from the panel before the list is cleared, so a
					// rebuild never stacks a second legend over the first.
					this.extendedPanelCommon.Controls.Remove(FilterControls[index].theCheckbox);
					this.extendedPanelCommon.Controls.Remove(FilterControls[index].theLabel);
				}

				// Clear list!
				FilterControls.Clear();
				
				filter = null;
				filterCaption = null;
				int maxWidth = 0;
				// Colours in DataStorage.ActivityColors are looked up by an activity type's
				// position in this array, which Enum.GetValues returns sorted by value.
				int[] actTypes = (int[]) System.Enum.GetValues(typeof (ActivityTypeEnum));
				Graphics gr = this.extendedPanelCommon.CreateGraphics();
				Size max = Size.Empty;

				if (ModelData.Results != null)
				{
					if (ModelData.Results.Layout != null)
					{
						if (ModelData.Results.Layout.UniqueActivityTypesPerformed != null)
						{
							ActivityTypeInfo[] unqTypes = null;

							if (ModelData.Results.Layout != null)
							{
								unqTypes = new ActivityTypeInfo[ModelData.Results.Layout.UniqueActivityTypesPerformed.Count];
								ModelData.Results.Layout.UniqueActivityTypesPerformed.CopyTo(unqTypes);
							}

							if (unqTypes != null)
							{
								if (unqTypes.Length > 0)
								{
									// The sort works in place on the layout's list and comes after
									// the copy above, so it sets the order seen by the next
									// rebuild's copy rather than this one.
									ModelData.Results.Layout.UniqueActivityTypesPerformed.Sort();
									filter = new System.Windows.Forms.CheckBox();
									filter.Height = 14;
									filterCaption = new System.Windows.Forms.Label();
									filterCaption.Text = "Test";
									max = gr.MeasureString(filterCaption.Text, filter.Font).ToSize();
									max.Height += 2;
									filterCaption.ClientSize = max;

									int height1Items = (unqTypes.Length * (filter.Height + yIncrement));

									// The legend block is centred vertically on the sequence
									// control. For example, with the control at Y=152 and height
									// 304 (centre 304), four types give 4*(14+5)=76. The caption
									// then goes to 304-38-16-5=245.
									labelLegendAndFilterCaption.Location = new Point(labelLegendAndFilterCaption.Location.X, (sequenceControl.Location.Y + (sequenceControl.Height / 2)) - (height1Items / 2) - labelLegendAndFilterCaption.Height - 5);

                                    // The first row starts one gap below the caption; for example,
                                    // a caption at 245 with height 16 puts the first row at
                                    // 245+16+5=266.
                                    int origY = labelLegendAndFilterCaption.Height + labelLegendAndFilterCaption.Location.Y + yIncrement;

                                    y = origY;
									// Colours and show flags are rebuilt only when there are none
									// yet or the types changed. Otherwise the old
									// ShowActivityType array is kept, so checkbox states survive a
									// reload.
									bool createNewUserColors = false;
									if (UniqueTypes == null || ShowActivityType == null)
										createNewUserColors = true;
									else
									{
										// A length change alone forces a rebuild; otherwise the
										// loop compares types at equal positions and stops at the
										// first difference.
										if (unqTypes.Length != UniqueTypes.Length)
											createNewUserColors = true;
										for (int i=0;!createNewUserColors && i<unqTypes.Length;i++)
											if (unqTypes[i].ActivityType != UniqueTypes[i].ActivityType)
												createNewUserColors = true;
									}
                    
									if (createNewUserColors && unqTypes.Length > 0)
									{
										UniqueTypes = unqTypes;

										ShowActivityType = new ActivityTypeFilterInfo[unqTypes.Length];

										string text = null;
										int userIndex = 0;
										for (int i=0;i<UniqueTypes.Length;i++)
										{
											System.Drawing.Color theColor = Color.LightSalmon;
											text = UniqueTypes[i].ActivityName;
											// Position of the type among the sorted enum values,
											// or -1 when the value is not defined in the enum.
											int icactTypeIndex = Array.IndexOf(actTypes, (int) unqTypes[i].ActivityType);

											// DeleteActivity and types not found in the enum take
											// the next fallback colour.
											if (unqTypes[i].ActivityType != ActivityTypeEnum.DeleteActivity && icactTypeIndex >= 0)
											{
												theColor = DataStorage.ActivityColors[icactTypeIndex];
											}
											else
											{
												// Take from available user colors
												theColor = this.UserColors[userIndex++ % this.UserColors.Length];
											}

											ShowActivityType[i] = new ActivityTypeFilterInfo(UniqueTypes[i].ActivityType, text, theColor);
										}
									}

									if (ShowActivityType != null)
									{
										// UniqueTypes and unqTypes have the same length and types
										// here, since any difference rebuilt UniqueTypes above, so
										// indexing unqTypes by i is in range.
										for (int i=0;i<UniqueTypes.Length;i++)
										{
												filter = new System.Windows.Forms.CheckBox();
												filterCaption = new System.Windows.Forms.Label();
												filterCaption.Text = unqTypes[i].ActivityName;
												// The caption holds its checkbox so a click on the
												// text can toggle it.
												filterCaption.Tag = filter;
												// The tag is the index into ShowActivityType that
												// filter_CheckedChanged uses.
												filter.Tag = i;

												// The caption's background is the type's colour, so
												// each label also serves as the legend swatch.
												filterCaption.BackColor = ShowActivityType[i].ActivityColor;

												// Each caption is sized to its own text plus 2 px
												// each way.
												max = gr.MeasureString(unqTypes[i].ActivityName, filter.Font).ToSize();
												max.Width += 2;
												max.Height += 2;

												filter.Height = 14;
												// The checkbox is a 14 px square, the same 14 the
												// reposition branch assumes.
												filter.Width = filter.Height;

												filterCaption.ClientSize = max;

												height = filter.Height;

												filter.Location = new Point(x, y);
												filterCaption.Location =  new Point(x + 15, y);

												// Checked is set before the handler is attached, so
												// restoring the saved state does not resend the
												// filter for each row.
												filter.Checked = ShowActivityType[i].Show;
												filter.CheckedChanged += new System.EventHandler(this.filter_CheckedChanged);
    
												filterCaption.Click += new EventHandler(filterCaption_Clicked);

												if (filter.Width > maxWidth)
													maxWidth = filter.Width;

												FilterControlInfo fcInfo = new FilterControlInfo();
												fcInfo.theCheckbox = filter;
												fcInfo.theLabel = filterCaption;

												this.FilterControls.Add(fcInfo);

												this.extendedPanelCommon.Controls.Add(filter);
												this.extendedPanelCommon.Controls.Add(filterCaption);

												// Rows are stacked every 19 px: 14 for the checkbox
												// plus the 5 px gap.
												y += height + yIncrement;
										}
									}
								
									// The return skips the repositioning branch; with no results,
									// the legend is simply left empty and no filter is sent.
									this.sequenceControl.SetFilter(ShowActivityType);
									return;
								}
							}
						}
					}
				}
			}	
			else
			{
                // 14 matches the checkbox height used when the controls were created. With no
                // types yet, the caption is centred on its own.
                int height1Items = 0;

                // With UniqueTypes null the block height is 0, so the caption alone is centred on
                // the sequence control.
                if (UniqueTypes != null)
                    height1Items = (UniqueTypes.Length * (14 + yIncrement));

                labelLegendAndFilterCaption.Location = new Point(labelLegendAndFilterCaption.Location.X, (sequenceControl.Location.Y + (sequenceControl.Height / 2)) - (height1Items / 2) - labelLegendAndFilterCaption.Height - 5);
								
				int origY = labelLegendAndFilterCaption.Height + labelLegendAndFilterCaption.Location.Y + yIncrement;

				y = origY;

				// Rows are moved in the order they were added, which is the order of
				// ShowActivityType.
				foreach (FilterControlInfo fci in FilterControls)
				{
					height = fci.theCheckbox.Height;

					fci.theCheckbox.Location = new Point(x, y);
					// Captions go 1 px lower here than when first created at the same y.
					fci.theLabel.Location = new Point(x + 15, y + 1);

					y += height + yIncrement;
				}
            }
        }

		/// <summary>
		/// Index 0 of the location list is always the Empty entry, followed by name-sorted
		/// locations that have at least one statistics entry. Only those locations are passed to
		/// the control.
		/// </summary>
		private void SetObjects()
		{
			// Collects one entry per shown location for the sequence control, in the same order as
			// the combo entries after Empty.
			ObjectInfoList objects = new ObjectInfoList();
			EntryInfo entry = null;
			LocationInfo vehicleItem;

			// The Empty entry carries no location and always sits at index 0.
			vehicleItem = new LocationInfo(DestinationEnum.Empty, null);
			this.comboBoxLocations.Items.Add(vehicleItem);

			// Locations
			LocationData locData;
			
			if (ModelData.Results != null)
			{
				if (ModelData.Results.Layout != null)
				{
					List<LocationData> locs = ModelData.Results.Layout.GetLocations();
					// Sorts the list returned by GetLocations in place, by name.
					locs.Sort(SortLocations);

					for (int i = 0; i < locs.Count; i++)
					{
						locData = locs[i];

						// Locations with a null or empty StatisticsSequence are left out of both
						// the combo and the objects, so combo index i+1 and objects index i refer
						// to the same location.
						if (locData.StatisticsSequence != null) 
						{
							if (locData.StatisticsSequence.Count > 0)
							{
								vehicleItem = new LocationInfo(locData);
								this.comboBoxLocations.Items.Add(vehicleItem);

								entry = new EntryInfo(Guid.Empty, locData.ID, locData);
								entry.LevelOverride = 0;

								objects.Add(entry);
							}
						}
					}

					this.sequenceControl.SetObjects2Print(ModelData, objects, false);
							
					// The return skips the clearing path below, which is meant only for a missing
					// layout.
					return;
				}
			}

			// Without a layout, the control is cleared and given no objects.
			this.sequenceControl.Clear();
			this.sequenceControl.SetObjects2Print(ModelData, null, false);
		}

        private void ShowLegend(bool show)
        {
            FilterControlInfo fci = null;
            
            // Nothing to do if the legend is already in the requested state; this keeps the width
            // from being recomputed twice.
            if (this.labelLegendAndFilterCaption.Visible == show)
                return;

            for (int i = 0; i < FilterControls.Count; i++)
            {
                fci = FilterControls[i];

                fci.theCheckbox.Visible = show;
                fci.theLabel.Visible = show;
            }

            // The caption's visibility is the state flag checked at the start of the next call.
            this.labelLegendAndFilterCaption.Visible = show;

            // When hidden, the sequence control widens to the panel edge less an 8 px gap;
            // otherwise it stops 8 px short of the legend.
            if (!show)
                sequenceControl.Width = this.extendedPanelCommon.ClientSize.Width - 8 - sequenceControl.Left;
            else
                sequenceControl.Width = labelLegendAndFilterCaption.Left - 8 - sequenceControl.Left;
        }

        private void SetCostCaptions()
        {
            // Called after each load or rebuild and on every currency change; ModelData.Settings
            // must be non-null or this throws.
            sequenceControl.Currency = ModelData.Settings.Currency;
        }

		#endregion
		#region Overridden methods and properties

        /// <summary>
        /// Get/Set the background color for the screen
        /// </summary>
        public override System.Drawing.Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;

                // The sequence control's body follows the screen colour, while Init sets only its
                // caption to the frame colour.
                sequenceControl.BackColor = value;
                tabControlModes.BackColor = value;
            }
        }

		/// <summary>
		/// Event handling that sets correct currency symbol
		/// </summary>
		private void GlobalSettings_CurrencyChangedEvent()
		{
			SetCostCaptions();
		}

		#endregion //Overriden or new methods and properties
		#region Event handling
	
		#region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonDecTimeScale = new System.Windows.Forms.Button();
            this.buttonIncTimeScale = new System.Windows.Forms.Button();
            this.labelSequenceCaption = new System.Windows.Forms.Label();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.panelMain2 = new System.Windows.Forms.Panel();
            this.extendedPanelCommon = new ExtendedPanel.ExtendedPanel();
            this.tabControlModes = new Dotnetrix.Controls.TabControlEX();
            this.tabPageSequence = new Dotnetrix.Controls.TabPageEX();
            this.tabPageStatistics = new Dotnetrix.Controls.TabPageEX();
            this.sequenceControl = new MineSimulator.SequenceControlFrame();
            this.extendedPanelVehicleFilter = new ExtendedPanel.ExtendedPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxVehicleGroup = new System.Windows.Forms.ComboBox();
            this.labelFilterVehicles = new System.Windows.Forms.Label();
            this.comboBoxSingleVehicle = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.labelLegendAndFilterCaption = new System.Windows.Forms.Label();
            this.extendedPanel1 = new ExtendedPanel.ExtendedPanel();
            this.labelLocations = new System.Windows.Forms.Label();
            this.comboBoxLocations = new System.Windows.Forms.ComboBox();
            this.labelFilterLocations = new System.Windows.Forms.Label();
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
            this.tabControlModes.SuspendLayout();
            this.extendedPanelVehicleFilter.SuspendLayout();
            this.extendedPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonDecTimeScale
            // 
            this.buttonDecTimeScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDecTimeScale.Location = new System.Drawing.Point(664, 128);
            this.buttonDecTimeScale.Name = "buttonDecTimeScale";
            this.buttonDecTimeScale.Size = new System.Drawing.Size(24, 23);
            this.buttonDecTimeScale.TabIndex = 3;
            this.buttonDecTimeScale.Text = "+";
            this.buttonDecTimeScale.Click += new System.EventHandler(this.buttonDecTimeScale_Click);
            // 
            // buttonIncTimeScale
            // 
            this.buttonIncTimeScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonIncTimeScale.Location = new System.Drawing.Point(640, 128);
            this.buttonIncTimeScale.Name = "buttonIncTimeScale";
            this.buttonIncTimeScale.Size = new System.Drawing.Size(24, 23);
            this.buttonIncTimeScale.TabIndex = 2;
            this.buttonIncTimeScale.Text = "-";
            this.buttonIncTimeScale.Click += new System.EventHandler(this.buttonIncTimeScale_Click);
            // 
            // labelSequenceCaption
            // 
            this.labelSequenceCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSequenceCaption.Location = new System.Drawing.Point(16, 16);
            this.labelSequenceCaption.Name = "labelSequenceCaption";
            this.labelSequenceCaption.Size = new System.Drawing.Size(112, 16);
            this.labelSequenceCaption.TabIndex = 1;
            this.labelSequenceCaption.Text = "Activity sequence";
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
            this.panelMain2.Padding = new System.Windows.Forms.Padding(15);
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
            this.extendedPanelCommon.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
            this.extendedPanelCommon.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.extendedPanelCommon.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelCommon.Controls.Add(this.tabControlModes);
            this.extendedPanelCommon.Controls.Add(this.sequenceControl);
            this.extendedPanelCommon.Controls.Add(this.extendedPanelVehicleFilter);
            this.extendedPanelCommon.Controls.Add(this.buttonIncTimeScale);
            this.extendedPanelCommon.Controls.Add(this.buttonDecTimeScale);
            this.extendedPanelCommon.Controls.Add(this.labelSequenceCaption);
            this.extendedPanelCommon.Controls.Add(this.labelLegendAndFilterCaption);
            this.extendedPanelCommon.Controls.Add(this.extendedPanel1);
            this.extendedPanelCommon.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelCommon.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelCommon.Location = new System.Drawing.Point(16, 16);
            this.extendedPanelCommon.Name = "extendedPanelCommon";
            this.extendedPanelCommon.ShowCaption = false;
            this.extendedPanelCommon.Size = new System.Drawing.Size(832, 464);
            this.extendedPanelCommon.TabIndex = 15;
            this.extendedPanelCommon.Resize += new System.EventHandler(this.extendedPanel2_Resize);
            // 
            // tabControlModes
            // 
            this.tabControlModes.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tabControlModes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tabControlModes.BackColor = System.Drawing.SystemColors.Control;
            this.tabControlModes.Controls.Add(this.tabPageSequence);
            this.tabControlModes.Controls.Add(this.tabPageStatistics);
            this.tabControlModes.Location = new System.Drawing.Point(16, 152);
            this.tabControlModes.Multiline = true;
            this.tabControlModes.Name = "tabControlModes";
            this.tabControlModes.SelectedIndex = 0;
            this.tabControlModes.Size = new System.Drawing.Size(24, 312);
            this.tabControlModes.TabIndex = 0;
            this.tabControlModes.SelectedIndexChanged += new System.EventHandler(this.tabControlModes_SelectedIndexChanged);
            // 
            // tabPageSequence
            // 
            this.tabPageSequence.Location = new System.Drawing.Point(27, 4);
            this.tabPageSequence.Name = "tabPageSequence";
            this.tabPageSequence.Size = new System.Drawing.Size(0, 304);
            this.tabPageSequence.TabIndex = 0;
            this.tabPageSequence.Text = "Sequence";
            // 
            // tabPageStatistics
            // 
            this.tabPageStatistics.Location = new System.Drawing.Point(27, 4);
            this.tabPageStatistics.Name = "tabPageStatistics";
            this.tabPageStatistics.Size = new System.Drawing.Size(-7, 304);
            this.tabPageStatistics.TabIndex = 1;
            this.tabPageStatistics.Text = "Statistics";
            // 
            // sequenceControl
            // 
            this.sequenceControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sequenceControl.BackColor = System.Drawing.Color.White;
            this.c1CommandHolder1.SetC1ContextMenu(this.sequenceControl, this.c1ContextMenuGrid);
            this.sequenceControl.CaptionBackColor = System.Drawing.SystemColors.Control;
            this.sequenceControl.Currency = "SEK";
            this.sequenceControl.EnablePrinting = true;
            this.sequenceControl.FilterID = System.Guid.Empty;
            this.sequenceControl.Layout2Print = null;
            this.sequenceControl.Location = new System.Drawing.Point(40, 152);
            this.sequenceControl.Mode = MineSimulator.SequenceControlFrame.ModeEnum.Sequence;
            this.sequenceControl.Name = "sequenceControl";
            this.sequenceControl.Size = new System.Drawing.Size(648, 304);
            this.sequenceControl.TabIndex = 1;
            // 
            // extendedPanelVehicleFilter
            // 
            this.extendedPanelVehicleFilter.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelVehicleFilter.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelVehicleFilter.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
            this.extendedPanelVehicleFilter.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.extendedPanelVehicleFilter.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelVehicleFilter.Controls.Add(this.label1);
            this.extendedPanelVehicleFilter.Controls.Add(this.comboBoxVehicleGroup);
            this.extendedPanelVehicleFilter.Controls.Add(this.labelFilterVehicles);
            this.extendedPanelVehicleFilter.Controls.Add(this.comboBoxSingleVehicle);
            this.extendedPanelVehicleFilter.Controls.Add(this.label2);
            this.extendedPanelVehicleFilter.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelVehicleFilter.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelVehicleFilter.Location = new System.Drawing.Point(192, 40);
            this.extendedPanelVehicleFilter.Name = "extendedPanelVehicleFilter";
            this.extendedPanelVehicleFilter.ShowCaption = false;
            this.extendedPanelVehicleFilter.Size = new System.Drawing.Size(312, 96);
            this.extendedPanelVehicleFilter.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.TabIndex = 5;
            this.label1.Text = "Vehicle group";
            // 
            // comboBoxVehicleGroup
            // 
            this.comboBoxVehicleGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVehicleGroup.Location = new System.Drawing.Point(16, 64);
            this.comboBoxVehicleGroup.Name = "comboBoxVehicleGroup";
            this.comboBoxVehicleGroup.Size = new System.Drawing.Size(136, 21);
            this.comboBoxVehicleGroup.TabIndex = 0;
            this.comboBoxVehicleGroup.SelectedIndexChanged += new System.EventHandler(this.comboBoxVehicleGroup_SelectedIndexChanged);
            // 
            // labelFilterVehicles
            // 
            this.labelFilterVehicles.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelFilterVehicles.Location = new System.Drawing.Point(16, 16);
            this.labelFilterVehicles.Name = "labelFilterVehicles";
            this.labelFilterVehicles.Size = new System.Drawing.Size(168, 16);
            this.labelFilterVehicles.TabIndex = 1;
            this.labelFilterVehicles.Text = "Filter vehicles";
            // 
            // comboBoxSingleVehicle
            // 
            this.comboBoxSingleVehicle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSingleVehicle.Location = new System.Drawing.Point(160, 64);
            this.comboBoxSingleVehicle.Name = "comboBoxSingleVehicle";
            this.comboBoxSingleVehicle.Size = new System.Drawing.Size(136, 21);
            this.comboBoxSingleVehicle.TabIndex = 1;
            this.comboBoxSingleVehicle.SelectedIndexChanged += new System.EventHandler(this.comboBoxSingleVehicle_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(160, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 16);
            this.label2.TabIndex = 5;
            this.label2.Text = "Single vehicle";
            // 
            // labelLegendAndFilterCaption
            // 
            this.labelLegendAndFilterCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLegendAndFilterCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLegendAndFilterCaption.Location = new System.Drawing.Point(696, 176);
            this.labelLegendAndFilterCaption.Name = "labelLegendAndFilterCaption";
            this.labelLegendAndFilterCaption.Size = new System.Drawing.Size(104, 16);
            this.labelLegendAndFilterCaption.TabIndex = 1;
            this.labelLegendAndFilterCaption.Text = "Legend and filter";
            // 
            // extendedPanel1
            // 
            this.extendedPanel1.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanel1.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanel1.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
            this.extendedPanel1.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.extendedPanel1.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanel1.Controls.Add(this.labelLocations);
            this.extendedPanel1.Controls.Add(this.comboBoxLocations);
            this.extendedPanel1.Controls.Add(this.labelFilterLocations);
            this.extendedPanel1.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanel1.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanel1.Location = new System.Drawing.Point(16, 40);
            this.extendedPanel1.Name = "extendedPanel1";
            this.extendedPanel1.ShowCaption = false;
            this.extendedPanel1.Size = new System.Drawing.Size(168, 96);
            this.extendedPanel1.TabIndex = 4;
            // 
            // labelLocations
            // 
            this.labelLocations.Location = new System.Drawing.Point(16, 48);
            this.labelLocations.Name = "labelLocations";
            this.labelLocations.Size = new System.Drawing.Size(100, 16);
            this.labelLocations.TabIndex = 5;
            this.labelLocations.Text = "Location:";
            // 
            // comboBoxLocations
            // 
            this.comboBoxLocations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLocations.Location = new System.Drawing.Point(16, 64);
            this.comboBoxLocations.Name = "comboBoxLocations";
            this.comboBoxLocations.Size = new System.Drawing.Size(136, 21);
            this.comboBoxLocations.TabIndex = 0;
            this.comboBoxLocations.SelectedIndexChanged += new System.EventHandler(this.comboBoxLocations_SelectedIndexChanged);
            // 
            // labelFilterLocations
            // 
            this.labelFilterLocations.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelFilterLocations.Location = new System.Drawing.Point(16, 16);
            this.labelFilterLocations.Name = "labelFilterLocations";
            this.labelFilterLocations.Size = new System.Drawing.Size(104, 16);
            this.labelFilterLocations.TabIndex = 1;
            this.labelFilterLocations.Text = "Filter locations";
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
            this.clExpandAll});
            this.c1ContextMenuGrid.Name = "c1ContextMenuGrid";
            this.c1ContextMenuGrid.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2003;
            // 
            // clCollapseAll
            // 
            this.clCollapseAll.Command = this.cCollapseAll;
            this.clCollapseAll.Text = "Collapse all";
            // 
            // cCollapseAll
            // 
            this.cCollapseAll.Name = "cCollapseAll";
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
            this.cExpandAll.Text = "Expand all";
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.Add(this.c1ContextMenuGrid);
            this.c1CommandHolder1.Commands.Add(this.cCollapseAll);
            this.c1CommandHolder1.Commands.Add(this.cExpandAll);
            this.c1CommandHolder1.Owner = this;
            // 
            // OutputLocationSequenceForm
            // 
            this.Controls.Add(this.panelMain2);
            this.Name = "OutputLocationSequenceForm";
            this.Size = new System.Drawing.Size(864, 488);
            this.panelMain2.ResumeLayout(false);
            this.extendedPanelCommon.ResumeLayout(false);
            this.tabControlModes.ResumeLayout(false);
            this.extendedPanelVehicleFilter.ResumeLayout(false);
            this.extendedPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
		/// <summary>
		/// The link that raised the click decides the action; a click from any other link does
		/// nothing.
		/// </summary>
		private void MenuCommand_Click(object sender, ClickEventArgs e)
		{
			if (e.CallerLink == this.clCollapseAll)
			{
				this.sequenceControl.CollapseAll();
			}
			else if (e.CallerLink == this.clExpandAll)
			{
				this.sequenceControl.ExpandAll();
			}
		}
        void filter_CheckedChanged(object sender, System.EventArgs e)
        {
            System.Windows.Forms.CheckBox filter = (System.Windows.Forms.CheckBox)sender;

            // The tag was set to the type's index when the legend was built.
            int index = (int)filter.Tag;

            // The shared array is changed in place, so the flag survives a later PrintLegend
            // rebuild that keeps the array.
            this.ShowActivityType[index].Show = filter.Checked;

            // The whole array is resent on each toggle.
            this.sequenceControl.SetFilter(this.ShowActivityType);
        }
    
		void filterCaption_Clicked(object sender, System.EventArgs e)
		{
			// The caption's Tag holds its own checkbox, set when the legend was built.
			System.Windows.Forms.CheckBox filter = (System.Windows.Forms.CheckBox) ((System.Windows.Forms.Label) sender).Tag;

			// Toggling the checkbox raises filter_CheckedChanged, which updates the filter.
			filter.Checked = !filter.Checked;
		}

		/// <summary>
		/// This handler belongs to the button labelled "-" and passes a factor of 2.0; the "+"
		/// button passes -0.5.
		/// </summary>
		private void buttonIncTimeScale_Click(object sender, System.EventArgs e)
		{
			sequenceControl.AdjustTimeLength(2.0);
		}

		private void buttonDecTimeScale_Click(object sender, System.EventArgs e)
		{
			sequenceControl.AdjustTimeLength(-0.5);
		}

		private void tabControlModes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // The tab order must match ModeEnum: Sequence first, then Statistics.
            sequenceControl.Mode = (SequenceControlFrame.ModeEnum) tabControlModes.SelectedIndex;

			// Statistics mode hides the zoom buttons, the vehicle filter and the legend.
			if (sequenceControl.Mode == SequenceControlFrame.ModeEnum.Statistics)
			{
				this.buttonDecTimeScale.Visible = this.buttonIncTimeScale.Visible = false;
                this.extendedPanelVehicleFilter.Visible = false;
                // Hiding the legend widens sequenceControl to the panel edge.
                this.ShowLegend(false);
            }
            else
            {
                this.buttonDecTimeScale.Visible = this.buttonIncTimeScale.Visible = true;
                this.extendedPanelVehicleFilter.Visible = true;

                // Showing the legend narrows sequenceControl to stop short of the legend column.
                this.ShowLegend(true);
            }
			
		}

		private void comboBoxVehicleGroup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 while nothing is selected, so the handler does nothing then.
			if (this.comboBoxVehicleGroup.SelectedIndex >= 0)
			{
				TypeInfo vehType = (TypeInfo) this.comboBoxVehicleGroup.Items[this.comboBoxVehicleGroup.SelectedIndex];

				// For All, the single-vehicle list is disabled and reset to its first entry
				// without being refilled, and the filter covers the whole type.
				if (vehType.Type == MineVehicle.VehicleTypeEnum.All)
				{
					this.comboBoxSingleVehicle.Enabled = false;

					// The list is empty only before any other group has been chosen, since every
					// other group refills it with at least one entry.
					if (this.comboBoxSingleVehicle.Items.Count > 0)
						this.comboBoxSingleVehicle.SelectedIndex = 0;

					this.sequenceControl.SetVehicleFilter(vehType.Type, System.Guid.Empty);
					return;
				}

				this.comboBoxSingleVehicle.Items.Clear();
				
                this.comboBoxSingleVehicle.Enabled = true;

				VehicleInfo info = null;
                // A VehicleInfo with a null vehicle is the first entry and stands for the whole
                // group. If VehList is null, it is the only entry.
                info = new VehicleInfo(null);
                this.comboBoxSingleVehicle.Items.Add(info);

				if (VehList != null)
				{
					
					for (int i = 0; i < VehList.Count; i++)
					{
						// Only vehicles of the chosen type are offered, after the whole-group
						// entry.
						if (VehList[i].Type == vehType.Type)
						{
							info = new VehicleInfo(VehList[i]);
							this.comboBoxSingleVehicle.Items.Add(info);
						}
					}
				}

				// After Clear the index is -1, so this always raises
				// comboBoxSingleVehicle_SelectedIndexChanged.
				this.comboBoxSingleVehicle.SelectedIndex = 0;
			}
		}

		private void comboBoxSingleVehicle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SimDataStorage.VehicleInfo info = null;
			
            // SelectedIndex must be 0 or more here, or the indexer throws.
            info = (SimDataStorage.VehicleInfo) this.comboBoxSingleVehicle.Items[this.comboBoxSingleVehicle.SelectedIndex];

			// A null vehicle is the whole-group entry, so the filter uses the type chosen in the
			// group combo with no vehicle ID.
			if (info.theVehicle == null)
			{
				TypeInfo vehType = (TypeInfo) this.comboBoxVehicleGroup.Items[this.comboBoxVehicleGroup.SelectedIndex];
                this.sequenceControl.SetVehicleFilter(vehType.Type, System.Guid.Empty);
			}
			else
			{
				// A single vehicle is filtered by its ID alone, with the type set to All.
				this.sequenceControl.SetVehicleFilter(MineVehicle.VehicleTypeEnum.All, info.theVehicle.ID);
			}
		}

		/// <summary>
		/// Resizing only moves the existing legend controls; it never rebuilds them.
		/// </summary>
		private void extendedPanel2_Resize(object sender, System.EventArgs e)
		{
			PrintLegend(false);
		}

		private void comboBoxLocations_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LocationInfo locInfo;
			// Items.Clear leaves the index at -1, so the SelectedIndex = 0 in LoadData always
			// fires this handler with the Empty entry.
			locInfo = (LocationInfo) this.comboBoxLocations.Items[this.comboBoxLocations.SelectedIndex];

			// The Empty entry was built with a null location, so choosing it sets FilterID from
			// that entry's LocID.
			this.sequenceControl.FilterID = locInfo.LocID;
		}
		#endregion //Event handling
	}
}
