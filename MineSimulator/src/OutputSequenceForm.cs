/*
 * Shows simulation results as an activity sequence chart for mine sections, with a legend that
 * also works as an activity-type filter and combo boxes that filter by section and vehicle. The
 * constructor builds the controls, Init styles them and fills the vehicle-group list, and then
 * LoadData runs. LoadData and ProcessDataRequired each rebuild the section list, the legend and
 * the chart rows from ModelData.Results and set the time axis. The legend state is held in
 * UniqueTypes and ShowActivityType, whose array is handed to sequenceControl through SetFilter and
 * changed in place by the checkbox handlers. The other handlers pass tab, vehicle, section and
 * zoom choices on to sequenceControl, and ExportData pastes the chart's clipboard copy into an
 * Excel sheet.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimDataStorage;
using SimCore;
using System.IO;
using System.Collections.Generic;

namespace MineSimulator
{
	/// <summary>
	/// A sub-screen that leaves all drawing of the sequence to sequenceControl. This class only
	/// builds that control's inputs (rows, dates, filters, currency) and reacts to the user's
	/// filter choices.
	/// </summary>
	public class OutputSequenceForm : MineSimulator.SubScreenBase
	{
		/// <summary>
		/// These are fallback legend colours for activity types that have no usable entry in
		/// DataStorage.ActivityColors. The index used is taken modulo the array length, so it can
		/// never run past the five entries.
		/// </summary>
		private Color[] UserColors = { Color.Gainsboro, Color.Honeydew, Color.Indigo, Color.LawnGreen, Color.LightSalmon};

		/// <summary>
		/// Holds one filter entry per unique activity type, in the same order as UniqueTypes. Its
		/// Show flags are what the legend checkboxes edit and what sequenceControl receives through
		/// SetFilter.
		/// </summary>
		ActivityTypeFilterInfo[] ShowActivityType = null;
		/// <summary>
		/// Holds the activity types the current legend was built from. A later rebuild compares
		/// against it to decide whether the user's Show choices can be kept.
		/// </summary>
		ActivityTypeInfo[] UniqueTypes = null;

		private System.Windows.Forms.Button buttonDecTimeScale;
        private System.Windows.Forms.Button buttonIncTimeScale;
	    private Dotnetrix.Controls.TabControlEX tabControlModes;
		private Dotnetrix.Controls.TabPageEX tabPageSequence;
		private Dotnetrix.Controls.TabPageEX tabPageStatistics;
		private C1.Win.C1Command.C1ContextMenu c1ContextMenuGrid;
		private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		private C1.Win.C1Command.C1CommandLink clCollapseAll;
		private C1.Win.C1Command.C1Command cCollapseAll;
		private C1.Win.C1Command.C1Command cExpandAll;
		private C1.Win.C1Command.C1CommandLink clExpandAll;
		private ExtendedPanel.ExtendedPanel extendedPanelCommon;
		private Panel panelVehicleFilter;
		private Label label3;
		private ExtendedPanel.ExtendedPanel extendedPanelVehicleFilter;
		private SequenceControlFrame sequenceControl;
		private ExtendedPanel.ExtendedPanel extendedPanel1;
		private Label label4;
		private ComboBox comboBoxSections;
		private Label labelFilterSections;
		private RadioButton radioButton1;
		private Label labelFilterVehicles;
		private ComboBox comboBoxVehicleGroup;
		private Label label1;
		private Label label2;
		private ComboBox comboBoxSingleVehicle;
		private Panel panelMain2;
		private Label labelSequenceCaption;
		private Label labelLegendAndFilterCaption;



        /// <summary>
        ///  IContainer object
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Pairs a legend checkbox with its coloured caption label, so that both can be moved,
		/// hidden or removed together.
		/// </summary>
		public class FilterControlInfo
		{
			public Control theCheckbox;
			public Label theLabel;
		}

		/// <summary>
		/// Holds every legend control currently on extendedPanelCommon, in legend order.
		/// PrintLegend fills and repositions it, and ShowLegend hides and shows it.
		/// </summary>
		List<FilterControlInfo> FilterControls = new List<FilterControlInfo>();

		/// <summary>
		/// InitializeComponent has to run first, because Init and LoadData both read and set
		/// properties on the controls it creates.
		/// </summary>
		public OutputSequenceForm(ModelDataHolder modelData) 
			: base(FormTypeEnum.OutputSequence)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            
            // These base-class fields mark this sub-screen as an output screen that is hosted as a
            // tab page.
            subScreenType = SubScreenTypeEnum.Out;
			mode = SubScreenModeEnum.TabPage;

			Init();
			LoadData(modelData);
		}



		/// <summary>
		/// Applies the shared colour scheme, fills the vehicle-group combo box with one entry per
		/// VehicleTypeEnum value, and hooks both context-menu commands to a single handler.
		/// </summary>
		private void Init()
		{
			this.formName = MineSim.OutputSequenceForm_Text;

			this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
			this.panelMain2.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
			// This assignment runs after the BackColor setter on the line above, which had already
			// recoloured the tab control. The tab strip therefore ends up with the frame colour
			// rather than the background colour.
			tabControlModes.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
			extendedPanelCommon.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
			sequenceControl.CaptionBackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;

			// Each index from 0 to the value count is cast to VehicleTypeEnum. This assumes the
			// enum values run contiguously from 0.
			int length = Enum.GetValues(typeof(MineVehicle.VehicleTypeEnum)).Length;
			for(int i = 0;	i < length;	i ++)
			{
				comboBoxVehicleGroup.Items.Add(new TypeInfo((MineVehicle.VehicleTypeEnum)i));
			}
			// Moving the selection from none to index 0 raises
			// comboBoxVehicleGroup_SelectedIndexChanged, which applies the vehicle filter for the
			// first type in the list.
			comboBoxVehicleGroup.SelectedIndex = 0;
		
			// Both commands share MenuCommand_Click, which tells them apart by the link that
			// raised the click.
			cCollapseAll.Click += new C1.Win.C1Command.ClickEventHandler(MenuCommand_Click);
			cExpandAll.Click += new C1.Win.C1Command.ClickEventHandler(MenuCommand_Click);

			// These are placeholder dates shown until LoadData sets the simulation period.
			sequenceControl.SetDates(System.DateTime.Now, System.DateTime.Now.AddDays(10.0));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components are released only on an explicit Dispose, not on the
			// finalizer path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        

		/*	Currency & Settings::CurrencyChangedEvent:	
		 *	prints the new currency by calling SetCostCaptions().
		 * */

        public override void LoadData(ModelDataHolder modelData)
        {
            // Detach from the previous model before base.LoadData replaces it. Otherwise repeated
            // loads would stack handlers and keep the old model calling back.
            if (ModelData != null)
            {
                ModelData.CurrencyChangedEvent -= GlobalSettings_CurrencyChangedEvent;
            }

            // The currency handler is attached only after the base class has taken the new model.
            // It therefore subscribes on ModelData as that call left it.
            base.LoadData(modelData);
            ModelData.CurrencyChangedEvent += GlobalSettings_CurrencyChangedEvent;

            // Printing stays off unless result settings are present. Only the branch below turns
            // it back on.
            sequenceControl.EnablePrinting = false;
            if (comboBoxSections.SelectedIndex > 0)
            {
                SectionInfo info = (SectionInfo)comboBoxSections.Items[comboBoxSections.SelectedIndex];
            }

            // SetObjects always adds the "all sections" entry first, so index 0 exists when it is
            // selected below.
            comboBoxSections.Items.Clear();

            // The legend is rebuilt before the chart rows are set. The SetFilter call inside
            // PrintLegend gives sequenceControl the activity filter before its objects arrive.
            PrintLegend(true);
            SetObjects();

            // Setting the index raises comboBoxSections_SelectedIndexChanged, so the chart's
            // FilterID is reset to the all-sections entry after every load.
            comboBoxSections.SelectedIndex = 0;

            if (ModelData.Results != null && ModelData.Results.Settings != null)
            {
                DateTime dt = ModelData.Results.Settings.SimEndDate;
                // An end date not after the start would give an empty or negative time axis. In
                // that case the axis becomes start to start + 2 days.
                if (dt <= ModelData.Results.Settings.SimStartDate)
                {
                    dt = ModelData.Results.Settings.SimStartDate.AddDays(2.0);
                }
                sequenceControl.SetDates(ModelData.Results.Settings.SimStartDate, dt);
                // Captions and row height are set only once the dates are known, so they match the
                // new time axis.
                sequenceControl.SetCaptions();
                sequenceControl.SetHeight(sequenceControl.ItemHeight);
                sequenceControl.EnablePrinting = true;
            }

            // Pushes the model's current currency to the chart.
            // GlobalSettings_CurrencyChangedEvent repeats the same call on any later change.
            SetCostCaptions();
        }

        /// <summary>
        /// Only the results-to-Excel export type is handled. For it, fileObject must be a C1XLBook.
        /// The sheet named after formName is reused if it already exists, so exporting twice does
        /// not add a second sheet.
        /// </summary>
        public override bool ExportData(ExportToExcelInfo exportInfo, string fileName, object fileObject, out string error)
		{
            error = "";

			switch(exportInfo.ExportType)
			{
				case ExportToExcelInfo.ExportTypeEnum.ExportResultsToExcel:
				{
					C1.C1Excel.C1XLBook book = (C1.C1Excel.C1XLBook)fileObject;

					C1.C1Excel.XLSheet sheet = null;
					if(book.Sheets.Contains(formName))
					{
						sheet = book.Sheets[formName];
					}
					else
					{
						sheet = book.Sheets.Add(formName);
					}

					C1.C1Excel.XLStyle styleNumber = new C1.C1Excel.XLStyle(sheet.Book);
					// The "P1" format shows a value as a percentage with one decimal place, so
					// 0.125 displays as 12.5%.
					styleNumber.Format = C1.C1Excel.XLStyle.FormatDotNetToXL("P1");
					styleNumber.BackColor = exportInfo.BackColor;
					
					C1.C1Excel.XLStyle styleColor = new C1.C1Excel.XLStyle(sheet.Book);
					styleColor.BackColor = exportInfo.BackColor;

					//start printing
					if(sequenceControl.CopyDataToClipboard(exportInfo, out error) == true)
					{
						// The caption goes in row 0 and the data is pasted from row 1, column 0.
						// pasteSize gives the last row (Y) and last column (X) used.
						Point pasteSize = this.PasteData(sheet, 1, 0, null, true);
						C1.C1Excel.XLCellRange outSub = null;
						// The background style spans rows 1 to pasteSize.Y and columns 0 to
						// pasteSize.X, which is the whole pasted block. The caption row is styled
						// separately below.
						outSub = new C1.C1Excel.XLCellRange(sheet, 1, pasteSize.Y, 0, pasteSize.X);
						outSub.Style = styleColor;
						// The percent style ("P1", one decimal) covers column 1 only, from row 2
						// down to the last pasted row.
						outSub = new C1.C1Excel.XLCellRange(sheet, 2, pasteSize.Y, 1, 1);
						outSub.Style = styleNumber;
						// The factor 0.01 is applied to the same column-1 range that has just been
						// given the percent style.
						this.ModifyExcelNumbers(sheet, outSub, 0.01);

						//caption
						outSub = new C1.C1Excel.XLCellRange(sheet, 0, 0, 0, pasteSize.X);
						// The caption row is merged across every pasted column before its style
						// and text are set, so the text spans the whole table width.
						sheet.MergedCells.Add(outSub);
						outSub.Style = exportInfo.StyleCaption;
						sheet[0, 0].Value = "New setup";
						// Columns are sized only after both the data and the caption are in place,
						// so the widths take all the cell contents into account.
						AutoSizeColumns(sheet, 0, pasteSize.X);
					}
				}
					break;
			
			}

			// Success is judged only by an empty error. An unhandled export type therefore also
			// returns true.
			if(string.IsNullOrEmpty(error))
			{
				return true;
			}
			return false;
		}


		// ****************************************************************
		protected override void ProcessDataRequired()
		{
			// The base class does its own processing first. The sequence view is then rebuilt from
			// the current ModelData.
			base.ProcessDataRequired ();

			// This is the same rebuild as in LoadData. Keep the two in step.
			if(comboBoxSections.SelectedIndex > 0)
			{
				SectionInfo info = (SectionInfo)comboBoxSections.Items[comboBoxSections.SelectedIndex];
			}

			comboBoxSections.Items.Clear();

			PrintLegend(true);
			SetObjects();

			comboBoxSections.SelectedIndex = 0;

			if(ModelData.Results != null && ModelData.Results.Settings != null)
			{
				DateTime dt = ModelData.Results.Settings.SimEndDate;
				if(dt <= ModelData.Results.Settings.SimStartDate)
				{
					dt = ModelData.Results.Settings.SimStartDate.AddDays(2.0);
				}
				sequenceControl.SetDates(ModelData.Results.Settings.SimStartDate, dt);
				sequenceControl.SetCaptions();
				sequenceControl.SetHeight(sequenceControl.ItemHeight);
				sequenceControl.EnablePrinting = true;
			}
		}


		/// <summary>
		/// With createNew true, the legend checkboxes and labels are rebuilt from the results. With
		/// false, the existing controls are only moved to stay centred beside the sequence control,
		/// as happens on resize.
		/// </summary>
		private void PrintLegend(bool createNew)
		{
			// rightMargin also serves as the vertical gap between legend rows and as the gap
			// between the caption and the first row.
			const int rightMargin = 5;

			// Every legend checkbox starts at the caption's left edge, and its label sits 15 px
			// further right.
			int left = labelLegendAndFilterCaption.Left;
			int top;
			int height = 0;

			int w = 0;
			int i;

            if (createNew == true)
            {
                // The previous legend controls are taken off the panel first, so that rebuilding
                // does not stack a second set.
                for (i = 0; i < FilterControls.Count; ++i)
                {
                    extendedPanelCommon.Controls.Remove(FilterControls[i].theCheckbox);
                    extendedPanelCommon.Controls.Remove(FilterControls[i].theLabel);
                }
                FilterControls.Clear();

                Control cb = null;
                Label lb = null;

                ActivityTypeEnum[] array = (ActivityTypeEnum[])Enum.GetValues(typeof(ActivityTypeEnum));
                // This Graphics object is used only to measure label text, so that each label is
                // sized to fit its activity name.
                Graphics g = extendedPanelCommon.CreateGraphics();

                Size stringSize = Size.Empty;

                // Without results or settings, the old controls have already been removed above,
                // so the legend is left empty. SetFilter is not called in that case, and
                // sequenceControl keeps whatever filter it had.
                if (ModelData.Results != null && ModelData.Results.Settings != null)
                {
                    ActivityTypeInfo[] InfoTypes = null;
                    if (ModelData.Results.Layout != null && ModelData.Results.Layout.UniqueActivityTypesPerformed != null)
                    {
                        InfoTypes = new ActivityTypeInfo[ModelData.Results.Layout.UniqueActivityTypesPerformed.Count];
                        ModelData.Results.Layout.UniqueActivityTypesPerformed.CopyTo(InfoTypes);
                    }

                    if (InfoTypes != null && InfoTypes.Length > 0)
                    {
                        ModelData.Results.Layout.UniqueActivityTypesPerformed.Sort();


                        // This first checkbox and label only measure a sample string. Both
                        // variables are reassigned in the loop below, so neither is ever added to
                        // the panel.
                        cb = new CheckBox();
                        cb.Height = 14;

                        lb = new Label();
                        lb.Text = "Test";

                        SizeF size = g.MeasureString("Test", cb.Font);
                        stringSize = size.ToSize();
                        stringSize.Height += 2;

                        lb.ClientSize = stringSize;


                        // Each type takes one 14 px row plus the 5 px gap. For three types that is
                        // 3 * 19 = 57 px.
                        height = InfoTypes.Length * (cb.Height + rightMargin);

                        // Centres the legend block on the sequence control. For example, with the
                        // control at Y 152 and height 304, and four types giving height 4 * (14 +
                        // 5) = 76, the caption goes to 152 + 152 - 38 - 16 - 5 = 245.
                        labelLegendAndFilterCaption.Location = new System.Drawing.Point(labelLegendAndFilterCaption.Location.X,
                              sequenceControl.Location.Y + (sequenceControl.Height / 2) - (height / 2) -
                              labelLegendAndFilterCaption.Height - 5);

                        int top2;

                        top2 = labelLegendAndFilterCaption.Height + labelLegendAndFilterCaption.Location.Y + rightMargin;
                        top = top2;
                        bool createNewFilter = false;
                        // The filter array is rebuilt only on first use or when the unique
                        // activity types change. With the same types the existing array is
                        // kept, so the user's Show choices survive a reload.
                        if (UniqueTypes == null || ShowActivityType == null)
                        {
                            createNewFilter = true;
                        }
                        else if (InfoTypes.Length != UniqueTypes.Length)
                        {
                            createNewFilter = true;
                        }
                        else
                        {
                            for (i = 0; i < InfoTypes.Length; i++)
                            {
                                // The comparison goes position by position, so the same types in a
                                // different order also count as a change and reset the filter.
                                if (InfoTypes[i].ActivityType != UniqueTypes[i].ActivityType ||
                                    InfoTypes[i].ActivityName != UniqueTypes[i].ActivityName)
                                {
                                    createNewFilter = true;
                                }
                            }
                        }
                        if (createNewFilter == true && InfoTypes.Length > 0)
                        {
                            // When the filter is rebuilt, the user's previous Show choices are
                            // dropped along with the old array.
                            UniqueTypes = InfoTypes;

                            ShowActivityType = new ActivityTypeFilterInfo[InfoTypes.Length];

                            int num = 0;
                            string name = null;
                            for (i = 0; i < UniqueTypes.Length; i++)
                            {
                                num = 0;
                                Color c = Color.LightSalmon;
                                name = UniqueTypes[i].ActivityName;

                                // The colour index is the position of the type in the array from
                                // Enum.GetValues, not its numeric value. NoType, or a value not
                                // found in that array, takes a colour from UserColors instead.
                                int index = Array.IndexOf(array, InfoTypes[i].ActivityType);
                                if (InfoTypes[i].ActivityType != ActivityTypeEnum.NoType && index >= 0)
                                {
                                    c = DataStorage.ActivityColors[(int)index];
                                }
                                else
                                {
                                    c = UserColors[num % UserColors.Length];
                                }
                                ShowActivityType[i] = new ActivityTypeFilterInfo(UniqueTypes[i].ActivityType, name, c);
                            }
                        }

                        // This runs both after a fresh array is built and when the old one is
                        // kept. Either way, a new checkbox and label pair is made for each type,
                        // since the previous controls were removed at the start.
                        if (ShowActivityType != null)
                        {
                            for (i = 0; i < UniqueTypes.Length; i++)
                            {
                                cb = new CheckBox();
                                lb = new Label();
                                lb.Text = InfoTypes[i].ActivityName;
                                lb.Tag = cb;
                                // The checkbox Tag is its index into ShowActivityType, which
                                // filter_CheckedChanged reads back. The label Tag holds the
                                // checkbox, so clicking the label toggles it.
                                cb.Tag = i;

                                lb.BackColor = ShowActivityType[i].ActivityColor;

                                // Each label is sized to its name plus 2 px in each direction, so
                                // longer activity names give wider coloured labels.
                                stringSize = g.MeasureString(InfoTypes[i].ActivityName, cb.Font).ToSize();
                                stringSize.Width += 2;
                                stringSize.Height += 2;

                                cb.Height = 14;
                                // The checkbox is a 14 by 14 square. Its height is the row height
                                // used both here and in the resize branch.
                                cb.Width = cb.Height;

                                lb.ClientSize = stringSize;

                                height = cb.Height;

                                // Checked is assigned before CheckedChanged is hooked. Restoring
                                // the saved state therefore does not call filter_CheckedChanged
                                // once per box.
                                cb.Location = new System.Drawing.Point(left, top);
                                lb.Location = new System.Drawing.Point(left + 15, top);

                                ((CheckBox)cb).Checked = ShowActivityType[i].Show;
                                ((CheckBox)cb).CheckedChanged += new System.EventHandler(this.filter_CheckedChanged);

                                lb.Click += new System.EventHandler(this.filterCaption_Clicked);

                                if (cb.Width > w)
                                {
                                    w = cb.Width;
                                }

                                FilterControlInfo info = new FilterControlInfo();
                                info.theCheckbox = cb;
                                info.theLabel = lb;
                                FilterControls.Add(info);

                                extendedPanelCommon.Controls.Add(cb);
                                extendedPanelCommon.Controls.Add(lb);

                                // Rows step down by 14 + 5 = 19 px. With the first row at Y 200,
                                // the third row sits at Y 238.
                                top = top + height + rightMargin;
                            }
                        }

                        // The same array instance is handed over each time. filter_CheckedChanged
                        // changes Show in place and passes it again.
                        sequenceControl.SetFilter(ShowActivityType);
                    }
                }
            }
            else
            {
                // The resize path finds the block height from the stored UniqueTypes count, not
                // from the controls. With no types, the height is 0 and only the caption is
                // centred.
                int height2 = 0;

                if (UniqueTypes != null)
                {
                    // 14 is the checkbox height used when the legend is built. Keep the two in
                    // step, or the repositioned legend will not be centred the same way.
                    height2 = UniqueTypes.Length * (14 + rightMargin);
                }

                labelLegendAndFilterCaption.Location = new System.Drawing.Point(labelLegendAndFilterCaption.Location.X,
                      sequenceControl.Location.Y + (sequenceControl.Height / 2) - (height2 / 2) -
                      labelLegendAndFilterCaption.Height - 5);

                int top2, height3, tempTop;
                int left3 = labelLegendAndFilterCaption.Left;

                top2 = labelLegendAndFilterCaption.Height + labelLegendAndFilterCaption.Location.Y + rightMargin;
                tempTop = top2;

                foreach (FilterControlInfo info in FilterControls)
                {
                    height3 = info.theCheckbox.Height;

                    info.theCheckbox.Location = new System.Drawing.Point(left3, tempTop);
                    // Labels are placed 1 px lower here than when the legend is built, where they
                    // share the checkbox's top.
                    info.theLabel.Location = new System.Drawing.Point(left3 + 15, tempTop + 1);

                    tempTop = tempTop + height3 + rightMargin;
                }
            }
        }

		/// <summary>
		/// Fills comboBoxSections and builds the tree of chart rows for sequenceControl. It only
		/// appends to the combo box, so callers must clear comboBoxSections first, as LoadData and
		/// ProcessDataRequired do.
		/// </summary>
		private void SetObjects()
		{
			ObjectInfoList list = new ObjectInfoList();
			EntryInfo entry = null;
			EntryInfo subEntry = null;

			// Index 0 is the "all sections" entry with a null section.
			// comboBoxSections_SelectedIndexChanged passes its SectionID to the control as the
			// filter.
			comboBoxSections.Items.Add(new SectionInfo(null));

			if(ModelData.Results != null && ModelData.Results.Layout != null)
			{
				List<SectionData> listTemp = ModelData.Results.Layout.GetSectionList();
    
                // The order comes from the culture-sensitive string comparison in SortSections. A
                // null Name throws there.
                listTemp.Sort(SortSections);

                List<SectionData> segList = null;
				SectionData item = null;
				SectionData segment = null;

				for(int i = 0;	i < listTemp.Count;	i ++)
				{
					item = listTemp[i];

					// Only development sections that have sequence statistics are listed, both in
					// the combo box and in the chart.
					if(item.DevelopmentSection == true && item.DoesSequenceStatisticExist == true)
					{
						comboBoxSections.Items.Add(new SectionInfo(listTemp[i]));
						int addedCount = 0;
						// A single-segment section is shown as one flat row built from its
						// segment, with level 0. Otherwise a parent row with ID -1 holds one child
						// per segment that has statistics.
						if(item.SegmentCount == 1)
						{
							// A single-segment development section is cast to SegmentedSection
							// here. Its row takes the first segment's ID and data, with the
							// section's ID as the second argument, the same as child rows.
							entry = new EntryInfo(((SegmentedSection)item).GetSegments()[0].ID, item.ID, ((SegmentedSection)item).GetSegments()[0]);
							entry.LevelOverride = 0;
						}
						else
						{
							// The parent row gets -1 as its first argument, because it has no
							// single segment of its own. Its children carry the segment IDs.
							entry = new EntryInfo(-1, item.ID, item);
							segList = item.GetSegmentList();

							for(int j = 0;	j < item.SegmentCount;	j ++)
							{
								segment = segList[j];
								// Segments without sequence statistics are skipped, so a parent
								// row can end up with fewer children than SegmentCount, or with
								// none.
								if(segment.DoesSequenceStatisticExist == false)
								{
									continue;
								}
								subEntry = new EntryInfo(segment.ID, item.ID, segment);
								entry.Add(subEntry);
								addedCount ++;
							}
						}

						list.Add(entry);
					}
				}

				// If no section qualifies, the list passed here is empty but not null.
				sequenceControl.SetObjects2Print(ModelData, list, true);
			}
			else
			{
				// Without results, the chart is cleared first and then given a null list of
				// objects.
				sequenceControl.Clear();
				sequenceControl.SetObjects2Print(ModelData, null, true);
			}
		}

		/// <summary>
		/// Hides or shows the whole legend and resizes the chart to take up or give back the freed
		/// space.
		/// </summary>
		private void ShowLegend(bool show)
		{

			FilterControlInfo info = null;

			// Returns early when already in the requested state, so the width is not recalculated
			// twice.
			if(labelLegendAndFilterCaption.Visible == show)
				return;

			for(int i = 0;	i < FilterControls.Count;	i ++)
			{
				info = FilterControls[i];
				info.theCheckbox.Visible = show;
				info.theLabel.Visible = show;
			}
			labelLegendAndFilterCaption.Visible = show;

			// The chart keeps an 8 px gap, either to the panel edge when the legend is hidden or
			// to the legend caption when it is shown.
			if(show == false)
			{
				// With a panel client width of 832 and the chart's Left at 40, the chart grows to
				// 832 - 8 - 40 = 784 px.
				sequenceControl.Width = this.extendedPanelCommon.ClientSize.Width - 8 -  sequenceControl.Left;
			}
			else
			{
				// With the caption at X 696, the chart width becomes 696 - 8 - 40 = 648 px, the
				// same as its designer width.
				sequenceControl.Width = this.labelLegendAndFilterCaption.Left - 8 -  sequenceControl.Left;
			}
		}

        /// <summary>
        /// This is a Comparison delegate for List.Sort that orders sections by Name using
        /// string.CompareTo.
        /// </summary>
        public int SortSections(SectionData sec1, SectionData sec2)
        {
            return sec1.Name.CompareTo(sec2.Name);
        }

        /// <summary>
        /// Gives locations the same by-name ordering.
        /// </summary>
        public int SortLocation(LocationData loc1, LocationData loc2)
        {
            return loc1.Name.CompareTo(loc2.Name);
        }

		/// <summary>
		/// Reads ModelData.Settings, so ModelData must already be set when this runs. LoadData and
		/// the currency event are the two callers.
		/// </summary>
		private void SetCostCaptions()
		{
			this.sequenceControl.Currency = this.ModelData.Settings.Currency;
		}


		/// <summary>
		/// Setting the colour also recolours the chart and the tab strip, so a single assignment in
		/// Init reaches all three.
		/// </summary>
		public override System.Drawing.Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				sequenceControl.BackColor = value;
                tabControlModes.BackColor = value;
			}
		}

        #region Events
        /// <summary>
        /// Raised by the model that LoadData last subscribed to, and re-applies that model's
        /// currency to the chart.
        /// </summary>
        private void GlobalSettings_CurrencyChangedEvent()
        {
            SetCostCaptions();
        }

        private void DataStorage_NewOutputEvent()
		{
		}

		/// <summary>
		/// The casts assume sender is a legend checkbox whose Tag holds its index from PrintLegend.
		/// The shared array is edited and then handed to the chart again as a whole.
		/// </summary>
		private void filter_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckBox cb = (CheckBox)sender;
			int index = (int)cb.Tag;
			ShowActivityType[index].Show = cb.Checked;
			sequenceControl.SetFilter(ShowActivityType);
		}

		/// <summary>
		/// Flipping Checked raises CheckedChanged, so a click on a label also ends in
		/// filter_CheckedChanged and updates the chart filter.
		/// </summary>
		private void filterCaption_Clicked(object sender, System.EventArgs e)
		{
			Label cb = (Label)sender;
			CheckBox cb2 = (CheckBox)(cb.Tag);
			cb2.Checked = ! cb2.Checked; 
		}

		/// <summary>
		/// The two zoom buttons pass different amounts to AdjustTimeLength: +2.0 here and -0.5 in
		/// the other handler.
		/// </summary>
		private void buttonIncTimeScale_Click(object sender, System.EventArgs e)
		{
			sequenceControl.AdjustTimeLength(+2.0);
		}

		private void buttonDecTimeScale_Click(object sender, System.EventArgs e)
		{
			sequenceControl.AdjustTimeLength(-0.5);
		}

		private void tabControlModes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The tab index is cast straight to ModeEnum, so the tab page order must match the
			// enum order (Sequence first, Statistics second).
			this.sequenceControl.Mode = (SequenceControlFrame.ModeEnum)((TabControl)sender).SelectedIndex;
			if(sequenceControl.Mode == SequenceControlFrame.ModeEnum.Statistics)
			{
				// In Statistics mode the zoom buttons, the vehicle filter and the legend are
				// hidden, and ShowLegend widens the chart to the panel edge.
				this.buttonDecTimeScale.Visible = buttonIncTimeScale.Visible = false;
				this.extendedPanelVehicleFilter.Visible = false;
				ShowLegend(false);
			}
			else
			{
				this.buttonDecTimeScale.Visible = buttonIncTimeScale.Visible = true;
				this.extendedPanelVehicleFilter.Visible = true;
				ShowLegend(true);
			}
		}

		/// <summary>
		/// Rebuilds the single-vehicle list for the chosen group, or turns off vehicle filtering
		/// when the group is NoType.
		/// </summary>
		private void comboBoxVehicleGroup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(comboBoxVehicleGroup.SelectedIndex >= 0)
			{
				TypeInfo info = (TypeInfo)comboBoxVehicleGroup.Items[comboBoxVehicleGroup.SelectedIndex];

				// NoType means no vehicle filter. The single-vehicle list is disabled and reset to
				// its first entry, if there is one.
				if(info.Type == MineVehicle.VehicleTypeEnum.NoType)
				{
					comboBoxSingleVehicle.Enabled = false;
					// The count check keeps SelectedIndex = 0 from being set on a list that was
					// never filled.
					if(comboBoxSingleVehicle.Items.Count > 0)
					{
						comboBoxSingleVehicle.SelectedIndex = 0;
					}
					sequenceControl.SetVehicleFilter(info.Type, -1);
				}
				else
				{
					VehicleInfo vehicleInfo = null;
					comboBoxSingleVehicle.Enabled = true;
					// Rebuilt with a null-vehicle entry at index 0, meaning the whole group.
					// Selecting it below raises comboBoxSingleVehicle_SelectedIndexChanged, which
					// applies the group filter.
					comboBoxSingleVehicle.Items.Clear();
					vehicleInfo = new VehicleInfo(null, null);
					comboBoxSingleVehicle.Items.Add(vehicleInfo);

					if(ModelData.Results != null && ModelData.Results.Vehicles != null)
					{
						for(int i = 0;	i < ModelData.Results.Vehicles.Count;	i ++)
						{
							// Only vehicles of the chosen type are listed, in the order they
							// appear in ModelData.Results.Vehicles.
							if(ModelData.Results.Vehicles[i].Type == info.Type)
							{
								vehicleInfo = new VehicleInfo(ModelData.Results.Vehicles[i], null);
								comboBoxSingleVehicle.Items.Add(vehicleInfo);
							}
						}
					}
					comboBoxSingleVehicle.SelectedIndex = 0;
				}
			}
		}

		private void comboBoxSingleVehicle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			VehicleInfo vehicleInfo = null;
			vehicleInfo = (VehicleInfo)comboBoxSingleVehicle.Items[comboBoxSingleVehicle.SelectedIndex];

			// A null vehicle filters by group. A chosen vehicle filters by its ID, with the type
			// set to NoType.
			if(vehicleInfo.theVehicle == null)
			{
				// The group type is read from the other combo box's current selection.
				TypeInfo info = (TypeInfo)comboBoxVehicleGroup.Items[comboBoxVehicleGroup.SelectedIndex];
				sequenceControl.SetVehicleFilter(info.Type, -1);
			}
			else
			{
				// When a vehicle is chosen, the type argument is NoType and the vehicle's ID alone
				// carries the filter.
				sequenceControl.SetVehicleFilter(MineVehicle.VehicleTypeEnum.NoType, vehicleInfo.theVehicle.ID);
			}
		}

		/// <summary>
		/// Runs on every resize of extendedPanelCommon. It only moves the existing legend controls
		/// and creates none.
		/// </summary>
		private void extendedPanel2_Resize(object sender, System.EventArgs e)
		{
			PrintLegend(false);		
		}

		/// <summary>
		/// Whatever SectionID the selected entry reports becomes the chart's FilterID.
		/// </summary>
		private void comboBoxSections_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SectionInfo section = (SectionInfo)this.comboBoxSections.Items[comboBoxSections.SelectedIndex];
			this.sequenceControl.FilterID = section.SectionID;
		}

		/// <summary>
		/// Creates and lays out the controls. The tab pages are added Sequence first, matching the
		/// ModeEnum cast in tabControlModes_SelectedIndexChanged, and c1CommandHolder1 attaches the
		/// Collapse all and Expand all menu to sequenceControl.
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
			this.label4 = new System.Windows.Forms.Label();
			this.comboBoxSections = new System.Windows.Forms.ComboBox();
			this.labelFilterSections = new System.Windows.Forms.Label();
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
			this.radioButton1.TabIndex = 0;
			// 
			// panelMain2
			// 
			this.panelMain2.Controls.Add(this.extendedPanelCommon);
			this.panelMain2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain2.DockPadding.All = 15;
			this.panelMain2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelMain2.Location = new System.Drawing.Point(0, 0);
			this.panelMain2.Name = "panelMain2";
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
			this.sequenceControl.EnablePrinting = true;
			this.sequenceControl.FilterID = -1;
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
			this.labelFilterVehicles.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
			this.extendedPanel1.Controls.Add(this.label4);
			this.extendedPanel1.Controls.Add(this.comboBoxSections);
			this.extendedPanel1.Controls.Add(this.labelFilterSections);
			this.extendedPanel1.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanel1.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanel1.Location = new System.Drawing.Point(16, 40);
			this.extendedPanel1.Name = "extendedPanel1";
			this.extendedPanel1.ShowCaption = false;
			this.extendedPanel1.Size = new System.Drawing.Size(168, 96);
			this.extendedPanel1.TabIndex = 4;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 48);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 16);
			this.label4.TabIndex = 5;
			this.label4.Text = "Section:";
			// 
			// comboBoxSections
			// 
			this.comboBoxSections.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSections.Location = new System.Drawing.Point(16, 64);
			this.comboBoxSections.Name = "comboBoxSections";
			this.comboBoxSections.Size = new System.Drawing.Size(136, 21);
			this.comboBoxSections.TabIndex = 0;
			this.comboBoxSections.SelectedIndexChanged += new System.EventHandler(this.comboBoxSections_SelectedIndexChanged);
			// 
			// labelFilterSections
			// 
			this.labelFilterSections.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelFilterSections.Location = new System.Drawing.Point(16, 16);
			this.labelFilterSections.Name = "labelFilterSections";
			this.labelFilterSections.Size = new System.Drawing.Size(104, 16);
			this.labelFilterSections.TabIndex = 1;
			this.labelFilterSections.Text = "Filter sections";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(0, 0);
			this.label3.Name = "label3";
			this.label3.TabIndex = 0;
			// 
			// panelVehicleFilter
			// 
			this.panelVehicleFilter.Location = new System.Drawing.Point(0, 0);
			this.panelVehicleFilter.Name = "panelVehicleFilter";
			this.panelVehicleFilter.TabIndex = 0;
			// 
			// c1ContextMenuGrid
			// 
			this.c1ContextMenuGrid.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
																								   this.clCollapseAll,
																								   this.clExpandAll});
			this.c1ContextMenuGrid.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.c1ContextMenuGrid.Name = "c1ContextMenuGrid";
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
			this.c1CommandHolder1.Commands.AddRange(new C1.Win.C1Command.C1Command[] {
																						 this.c1ContextMenuGrid,
																						 this.cCollapseAll,
																						 this.cExpandAll});
			this.c1CommandHolder1.Owner = this;
			// 
			// OutputSequenceForm
			// 
			this.Controls.Add(this.panelMain2);
			this.Name = "OutputSequenceForm";
			this.Size = new System.Drawing.Size(864, 488);
			this.panelMain2.ResumeLayout(false);
			this.extendedPanelCommon.ResumeLayout(false);
			this.tabControlModes.ResumeLayout(false);
			this.extendedPanelVehicleFilter.ResumeLayout(false);
			this.extendedPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion Events

		/// <summary>
		/// Ctrl+P asks for a segment name and writes that segment's statistics sequence to a text
		/// file. Any other key that is not handled goes to the base class.
		/// </summary>
		public override void KeyDownPressed(System.Windows.Forms.KeyEventArgs e)
		{
			if(e.Control == true && e.KeyCode == Keys.P)
			{
				InputForm form = new InputForm("", "Ange sektionsnamn:", "Namn", InputForm.InputModeEnum.Normal);
				if(form.ShowDialog(this) == DialogResult.OK)
				{
					// The text is split at the last " - ", and the part before it is taken as the
					// section name. For example, "A1 - 2" looks up section "A1" and then a segment
					// named "A1 - 2". pos > 0 requires a non-empty section name.
					int pos = form.Answer.LastIndexOf(" - ");
					if(pos > 0)
					{
						string s = form.Answer.Substring(0, pos);
						// The part of the entry before the separator is looked up as a section. If
						// no section is found, nothing further happens.
						SectionData section = this.ModelData.Results.Layout.FindSection(s);
						if(section != null)
						{
							SectionData subsection = null;
							List<SectionData> segList = section.GetSegmentList();

							for(int i = 0;	i < section.SegmentCount;	i ++)
							{
								subsection = segList[i];
								// The search stops at the first segment whose name equals the full
								// entered text.
								if(subsection.Name == form.Answer)
								{
									break;
								}
							}

							section = subsection;
							// Only a segment that has a statistics sequence is written out.
							if(section != null && section.StatisticsSequence != null)
							{
								SequenceObject obj = null;


								// The file is opened with append set to false, so each export
								// replaces the previous contents.
								StreamWriter sw = new StreamWriter(@"c:\seq.txt", false);
								for(int i = 0;	i < section.StatisticsSequence.Count;	i ++)
								{
									obj = section.StatisticsSequence[i];

									// Each line holds the type, start time and end time separated
									// by tabs, using their default string formatting.
									s = string.Format("{0}\t{1}\t{2}", obj.Type, obj.StartTime, obj.EndTime);
									sw.WriteLine(s);
								}
								sw.Close();
							}

						}
					}
				}
				// Ctrl+P is marked handled whatever the dialog result, so the base class never
				// receives it.
				e.Handled = true;
			}
			
			if(e.Handled == false)
			{
				base.KeyDownPressed (e);
			}
		}

		private void MenuCommand_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			// Both menu commands share this handler and are told apart by the link that raised
			// them.
			if(e.CallerLink == clCollapseAll)
			{
				// Both calls act on sequenceControl only. This form keeps no expand state of its
				// own.
				this.sequenceControl.CollapseAll();
			}
			else if(e.CallerLink == clExpandAll)
			{
				this.sequenceControl.ExpandAll();
			}
		}


	}
}
