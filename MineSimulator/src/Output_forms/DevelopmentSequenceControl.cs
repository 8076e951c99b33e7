/*
 * Shows simulation results for development sections in a SequenceControlFrame, either as a time
 * sequence or as statistics, with filter controls around it. Initialize fills the vehicle group
 * combo and hooks the context menu commands. LoadData then rebuilds the activity-type legend and
 * the section list from the loaded results and gives the frame its date range, objects and filter.
 * The section combo, the two vehicle combos, the legend checkboxes and the mode tabs each push
 * their current selection into the frame. The legend state lives in ShowActivityType, which is
 * indexed in step with UniqueTypes, FilterControls and each checkbox's Tag. ExportData has the
 * frame copy its data to the clipboard and pastes it into an Excel sheet named after the base
 * form.
 */
namespace MineSimulator.Output_forms
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.C1Excel;
    using C1.Win.C1Command;
    using SyvoLia.Baseclasses;
    using MineSimulator.Forms;
    using SimDataStorage;

    /// <summary>
    /// Filters are applied by the frame; this control keeps only the combo selections and the
    /// legend state that it resends on each change.
    /// </summary>
    public class DevelopmentSequenceControl : SubFormBaseControl
    {
        /// <summary>
        /// Pairs a legend checkbox with its caption label, so that PrintLegend can remove or move
        /// both together.
        /// </summary>
        public class FilterControlInfo
        {
            /// <summary>
            /// Declared as Control but always filled with a CheckBox, whose Tag holds the row index
            /// into ShowActivityType.
            /// </summary>
            public Control theCheckbox = null;    // filter object
            public Label theLabel = null;
        }

        private System.ComponentModel.IContainer components = null;
        private ExtendedPanel.ExtendedPanel extendedPanel1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBoxSections;
        private System.Windows.Forms.Label labelFilterSections;
        private ExtendedPanel.ExtendedPanel extendedPanelVehicleFilter;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxVehicleGroup;
        private System.Windows.Forms.Label labelFilterVehicles;
        private System.Windows.Forms.ComboBox comboBoxSingleVehicle;
        private System.Windows.Forms.Label label2;
        private Dotnetrix.Controls.TabControlEX tabControlModes;
        private Dotnetrix.Controls.TabPageEX tabPageSequence;
        private Dotnetrix.Controls.TabPageEX tabPageStatistics;
        private SequenceControlFrame sequenceControl;
        private System.Windows.Forms.Button buttonIncTimeScale;
        private System.Windows.Forms.Button buttonDecTimeScale;
        private System.Windows.Forms.Label labelLegendAndFilterCaption;
        private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        private C1.Win.C1Command.C1ContextMenu c1ContextMenuGrid;
        private C1.Win.C1Command.C1CommandLink clCollapseAll;
        private C1.Win.C1Command.C1Command cCollapseAll;
        private C1.Win.C1Command.C1CommandLink clExpandAll;
        private C1.Win.C1Command.C1Command cExpandAll;

        /// <summary>
        /// One entry per legend row, in UniqueTypes order. PrintLegend(true) rebuilds the list, and
        /// PrintLegend(false) only moves its controls.
        /// </summary>
        private List<FilterControlInfo> FilterControls = new List<FilterControlInfo>();
        /// <summary>
        /// The activity types the legend was last built for. Each rebuild compares against them to
        /// decide whether the user's show/hide choices are kept.
        /// </summary>
        private ActivityTypeInfo[] UniqueTypes = null;
        /// <summary>
        /// Colour pool for location activities and for types not found in ActivityTypeEnum, picked
        /// by index modulo its length.
        /// </summary>
        private Color[] UserColors = new Color[]{Color.Gainsboro, Color.Honeydew, Color.Indigo, Color.LawnGreen, Color.LightSalmon};

        /// <summary>
        /// Holds a show flag, caption and colour per activity type, indexed like UniqueTypes. The
        /// whole array goes to the frame through SetFilter after every change.
        /// </summary>
        private SimDataStorage.ActivityTypeFilterInfo[] ShowActivityType = null;

        public DevelopmentSequenceControl()
        {
            InitializeComponent();
        }

        public override void Initialize(SubScreenBase baseForm)
        {
            base.Initialize(baseForm);

            // Tabs and frame captions take the program-wide frame colour rather than the
            // designer's SystemColors.Control.
            this.tabControlModes.BackColor = DataStorage.Instance.FrameBackgroundColor;
            this.sequenceControl.CaptionBackColor = DataStorage.Instance.FrameBackgroundColor;

            int i;

            // The program's types run from 0 (All) to ContinuousMiner without gaps, because each
            // index is cast back to VehicleTypeEnum; the names after them are no type of this program.
            for (i = 0; i <= (int)SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.ContinuousMiner; i++)
            {
                // first filter combo
                this.comboBoxVehicleGroup.Items.Add(new TypeInfo((SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum)i));
            }

            // Index 0 is the All type, because the loop starts at 0. Selecting it fires
            // comboBoxVehicleGroup_SelectedIndexChanged, which disables the single-vehicle combo
            // and sets the frame's vehicle filter to All.
            this.comboBoxVehicleGroup.SelectedIndex = 0;

            // Both commands share one handler, which tells them apart by the calling link.
            this.cCollapseAll.Click += new C1.Win.C1Command.ClickEventHandler(this.MenuCommand_Click);
            this.cExpandAll.Click += new C1.Win.C1Command.ClickEventHandler(this.MenuCommand_Click);
            // Gives the frame a ten-day range starting now. LoadData replaces it with the
            // simulation's dates once results with settings exist.
            this.sequenceControl.SetDates(DateTime.Now, DateTime.Now.AddDays(10));
        }

        // will be called from multiple and when closing shuttled off baseform
        public override void Clear()
        {
        }

        /// <summary>
        /// Does nothing until a model with results is loaded. Each call rebuilds the legend, the
        /// section combo and the frame's object list from those results.
        /// </summary>
        public override void LoadData(int startPeriod, int endPeriod)
        {
            // model loaded and available?			
            if (this.ModelData != null && this.ModelData.Results != null)
            {
                // -1 selects every report period: with 12 ReportPeriods the range becomes 0 to 11.
                if (startPeriod == -1)
                {
                    endPeriod = ModelData.Results.ReportPeriods - 1;
                    startPeriod = 0;
                }

                // Printing stays off while objects and legend are rebuilt, and is turned back on
                // only when settings are present to give the frame its dates.
                this.sequenceControl.EnablePrinting = false;

                SectionInfo secInfo = null;

                // store current selection
                if (this.comboBoxSections.SelectedIndex > 0)
                {
                    secInfo = (SectionInfo)this.comboBoxSections.Items[this.comboBoxSections.SelectedIndex];
                }

                // Clearing the items drops the selection. SetObjects then re-adds the entry with
                // no section at index 0, ahead of the real sections.
                this.comboBoxSections.Items.Clear();

                // First rebuilds the legend checkboxes and sends the activity filter to the frame,
                // then fills the section combo and the frame's object list.
                this.PrintLegend(true);
				this.SetObjects();

                // Index 0 always exists after SetObjects. Selecting it fires
                // comboBoxSections_SelectedIndexChanged, which passes that entry's SectionID to
                // the frame.
                this.comboBoxSections.SelectedIndex = 0;

                if (this.ModelData.Results != null && this.ModelData.Results.Settings != null)
                {
                    DateTime endDate = ModelData.Results.Settings.SimEndDate;

                    // An end date not after the start would give an empty or reversed window. When
                    // start and end are equal, for example, the frame shows two days from the
                    // start.
                    if (endDate <= ModelData.Results.Settings.SimStartDate)
                    {
                        endDate = ModelData.Results.Settings.SimStartDate.AddDays(2);
                    }

                    this.sequenceControl.SetDates(this.ModelData.Results.Settings.SimStartDate, endDate);
                    this.sequenceControl.SetCaptions();
                    // Re-applies the frame's own row height once the new dates and captions are
                    // set.
                    this.sequenceControl.SetHeight(sequenceControl.ItemHeight);

                    this.sequenceControl.EnablePrinting = true;
                }

                // The currency comes from ModelData.Settings, not from Results.Settings.
                this.RefreshCaptions();
            }
        }

        /// <summary>
        /// Export the result data for this particular view 
        /// </summary>
        /// <param name="exportInfo">format and layout description</param>
        /// <param name="fileName">fully qualified name of the export file name</param>
        /// <param name="fileObject">structured object like an Excel Range or Document</param>
        /// <param name="error">string containing any error occured when exporting</param>
        /// <returns></returns>
        public override bool ExportData(ExportToExcelInfo exportInfo, string fileName, object fileObject, out string error)
        {
            // Starts empty and decides the result: the method returns true exactly when no error
            // text was set. Export types other than ExportResultsToExcel write nothing and return
            // true.
            error = "";

            switch (exportInfo.ExportType)
            {
                case ExportToExcelInfo.ExportTypeEnum.ExportResultsToExcel:

                    Point endClipboardDataPos = new Point();
                    // For this export type the caller passes the workbook. Any other object makes
                    // the cast throw InvalidCastException.
                    C1XLBook currentBook = (C1XLBook)fileObject;
                    XLSheet xlSheet = null;
                    XLStyle styleData = null;
                    XLStyle styleDataText = null;
                    XLCellRange xlCellRange;

                    // Each view writes to a sheet named after its base form and reuses that sheet
                    // if an earlier export already created it.
                    if (currentBook.Sheets.Contains(this.BaseForm.FormName))
                    {
                        xlSheet = currentBook.Sheets[this.BaseForm.FormName];
                    }
                    else
                    {
                        xlSheet = currentBook.Sheets.Add(this.BaseForm.FormName);
                    }
					
                    styleData = new XLStyle(xlSheet.Book);
                    // "P1" shows a percentage with one decimal. Only the rates column gets this
                    // style, further down.
                    styleData.Format = XLStyle.FormatDotNetToXL("P1");
                    styleData.BackColor = exportInfo.BackColor;
					styleDataText = new XLStyle(xlSheet.Book);
                    styleDataText.BackColor = exportInfo.BackColor;

					// If the frame cannot copy its data, error holds the reason, the sheet stays
					// as created and the method returns false.
					if (this.sequenceControl.CopyDataToClipboard(exportInfo, out error))
					{
						// Pasting starts at row 1, column 0, which leaves row 0 for the caption.
						// The returned point holds the last pasted column in X and the last row in
						// Y.
						endClipboardDataPos = BaseForm.PasteData(xlSheet, 1, 0, null, true);		
          
						// mark part containing rates i another style and with decimal rounding			
						xlCellRange = new XLCellRange(xlSheet, 1, endClipboardDataPos.Y, 0, endClipboardDataPos.X);
                        // The text style covers the whole pasted block, rows 1 to Y and columns 0
                        // to X. It is set first so that the rate column's style below overrides
                        // it.
                        xlCellRange.Style = styleDataText; 
						//there have to be an own styles only for text

						xlCellRange = new XLCellRange(xlSheet, 2, endClipboardDataPos.Y, 1, 1);
						// Rows start at 2 to skip the pasted header row at row 1. Only column 1 is
						// treated as rates and gets the percent style, and ModifyExcelNumbers is
						// given the factor 0.01 for this range.
						xlCellRange.Style = styleData;
						BaseForm.ModifyExcelNumbers(xlSheet, xlCellRange, 0.01);
						
						// caption2print is in 0..1 row 
						xlCellRange = new XLCellRange(xlSheet, 0, 0, 0, endClipboardDataPos.X);
                        // Row 0 is merged across all pasted columns so that the caption spans the
                        // table.
                        xlSheet.MergedCells.Add(xlCellRange);
                        xlCellRange.Style = exportInfo.StyleCaption;	// some parameters like back color are already set
						xlSheet[0, 0].Value = "New setup";

                        // The base form sizes columns 0 to X, and only those, to their content.
                        BaseForm.AutoSizeColumns(xlSheet, 0, endClipboardDataPos.X);	// do not shrink to much
                    }
                	break;
            }

            if (string.IsNullOrEmpty(error))
            {
                return true;
            }

            return false;
        }

        public override void RefreshCaptions()
        {
            // Called at the end of LoadData, after the frame has its objects and dates.
            this.sequenceControl.Currency = ModelData.Settings.Currency;
        }

        /// <summary>
        /// draw captions, checkboxes and so on for the legend
        /// </summary>
        private void PrintLegend(bool createNew)
        {
            // Vertical gap between legend rows. With the 14 px checkbox height each row takes 19
            // px.
            const int distanceV = 5;
			int boxLeft = this.labelLegendAndFilterCaption.Left;
			int boxTop = 0;
			int boxHeight = 0;
            int boxWidth  = 0;
            int i = 0;
            int lineHeight = 0;
            System.Drawing.Graphics gr = null;

            // true rebuilds every legend control from the results. false only moves the existing
            // controls, as on resize.
            if (createNew)
            {
                // clear in any case
                for (i = 0; i < this.FilterControls.Count; i++)
                {
                    // Old controls must leave the Controls collection before the list is cleared,
                    // or they would stay on screen without being tracked.
                    this.Controls.Remove(this.FilterControls[i].theCheckbox);
                    this.Controls.Remove(this.FilterControls[i].theLabel);
                }

                this.FilterControls.Clear();
                CheckBox checkbox = null;
                Label checkboxLabel = null;

                // The position of an activity type in this array, not its numeric value, selects
                // its colour in DataStorage.ActivityColors.
                int[] totalActivityTypes = (int[])Enum.GetValues(typeof(SyvoLia.Baseclasses.ActivityTypeEnum));

                // Used only to measure caption text in the control's current font.
                gr = this.CreateGraphics();
                Size size = new Size();

                if (this.ModelData.Results != null && this.ModelData.Results.Settings != null)
                {
                    ActivityTypeInfo[] layoutActivityTypes = null;

                    if (this.ModelData.Results.Layout != null && this.ModelData.Results.Layout.UniqueActivityTypesPerformed != null)
                    {
                        // A separate array is taken, so UniqueTypes can keep an earlier layout's
                        // list for the comparison below.
                        layoutActivityTypes = new ActivityTypeInfo[this.ModelData.Results.Layout.UniqueActivityTypesPerformed.Count];
                        this.ModelData.Results.Layout.UniqueActivityTypesPerformed.CopyTo(layoutActivityTypes);
                    }

                    if (layoutActivityTypes != null && layoutActivityTypes.Length > 0)
                    {
                        ModelData.Results.Layout.UniqueActivityTypesPerformed.Sort();

                        // This sample checkbox provides the 14 px row height used to centre the
                        // whole legend before the real rows exist.
                        checkbox = new CheckBox();
                        checkbox.Height = 14;

                        checkboxLabel = new Label();
                        checkboxLabel.Text = "Test";
                        size = gr.MeasureString("Test", checkbox.Font).ToSize();
                        size.Height += 2;
                        checkboxLabel.ClientSize = size;

                        // For example, 4 activity types give 4 * (14 + 5) = 76 px.
                        int totalheight = layoutActivityTypes.Length * (checkbox.Height + distanceV);

                        // Centres the legend block on the frame. With the frame at Y 105, height
                        // 354 and 76 px of rows: 105 + 177 - 38 - 16 (caption height) - 5 = 223.
                        this.labelLegendAndFilterCaption.Location = new Point(this.labelLegendAndFilterCaption.Location.X,
                            (this.sequenceControl.Location.Y + this.sequenceControl.Height / 2) - (totalheight/2) - this.labelLegendAndFilterCaption.Height - 5);

                        // The first row starts distanceV below the caption.
                        boxTop = this.labelLegendAndFilterCaption.Height + this.labelLegendAndFilterCaption.Location.Y + distanceV;
						boxLeft = this.labelLegendAndFilterCaption.Left;

                        bool newAssign = false;
                        // The show/hide state is rebuilt only when the number or order of activity
                        // types changes. Otherwise the user's checkbox choices survive a reload.
                        if (this.UniqueTypes == null || this.ShowActivityType == null)
                        {
                            newAssign = true;
                        }
                        else if (layoutActivityTypes.Length != this.UniqueTypes.Length)
                        {
                            newAssign = true;
                        }
                        else
                        {
                            // Compares position by position, so the same types in a different
                            // order also count as a change.
                            for (int k = 0; k < layoutActivityTypes.Length; k++)
                            {
                                if (layoutActivityTypes[k].ActivityType != this.UniqueTypes[k].ActivityType)
                                {
                                    newAssign = true;
                                }
                            }
                        }

                        // A rebuild throws away the user's earlier show/hide choices and takes
                        // each new entry's defaults.
                        if (newAssign && layoutActivityTypes.Length > 0)
                        {
                            this.UniqueTypes = layoutActivityTypes;
                            this.ShowActivityType = new ActivityTypeFilterInfo[layoutActivityTypes.Length];

                            String caption = null;

                            for (i = 0; i < this.UniqueTypes.Length; i++)
                            {
                                int j = 0;
                                Color theColor = Color.LightSalmon;
                                caption = this.UniqueTypes[i].ActivityName;

                                // IndexOf returns -1 when the type is not a value of
                                // ActivityTypeEnum.
                                int idx = Array.IndexOf(totalActivityTypes, layoutActivityTypes[i].ActivityType);

                                // Location activities and unknown types take a colour from
                                // UserColors. Every other type uses the colour at its enum
                                // position.
                                if (layoutActivityTypes[i].ActivityType != ActivityTypeEnum.ActivityTypeLocation && idx >= 0)
                                {
                                    theColor = DataStorage.ActivityColors[idx];
                                }
                                else
                                {
                                    theColor = this.UserColors[j % this.UserColors.Length];
                                }

                                this.ShowActivityType[i] = new ActivityTypeFilterInfo(this.UniqueTypes[i].ActivityType, caption, theColor);
                            }
                        }

                        // create labels and checkboxes
                        if (this.ShowActivityType != null)
                        {
                            // UniqueTypes and layoutActivityTypes match in length and order here:
                            // either one was just assigned to the other, or the comparison above
                            // found them equal.
                            for (i = 0; i < this.UniqueTypes.Length; i++)
                            {
                                checkbox = new CheckBox();
                                checkboxLabel = new Label();
                                checkboxLabel.Text = layoutActivityTypes[i].ActivityName;
                                // The label's Tag points to its checkbox and the checkbox's Tag
                                // holds the row index. filterCaption_Clicked and
                                // filter_CheckedChanged depend on these.
                                checkboxLabel.Tag = checkbox;
                                checkbox.Tag = i;
                                checkboxLabel.BackColor = this.ShowActivityType[i].ActivityColor;

                                size = gr.MeasureString(layoutActivityTypes[i].ActivityName, checkbox.Font).ToSize();
                                // Two extra pixels each way keep the measured text from being
                                // clipped.
                                size.Width += 2;
                                size.Height += 2;
                                checkbox.Height = 14;   // default
                                checkbox.Width = checkbox.Height;
                                checkboxLabel.ClientSize = size;

                                // store the max height for each entry
                                boxHeight = checkbox.Height;

                                checkbox.Location = new Point(boxLeft, boxTop);
                                // The label starts 15 px right, just past the 14 px square
                                // checkbox.
                                checkboxLabel.Location = new Point(boxLeft + 15, boxTop);

                                // The state is restored before CheckedChanged is attached, so
                                // building the legend never runs filter_CheckedChanged.
                                checkbox.Checked = this.ShowActivityType[i].Show;
                                checkbox.CheckedChanged += new EventHandler(this.filter_CheckedChanged); // there is no anonymous event handler allowed or at least very difficult

                                checkboxLabel.Click += new EventHandler(this.filterCaption_Clicked);

                                if (checkbox.Width > boxWidth)
                                {
                                    boxWidth = checkbox.Width;
                                }

                                // =============================
                                // add checkbox to member and the controls collection
                                FilterControlInfo filterInfo = new FilterControlInfo();
                                filterInfo.theCheckbox = checkbox;
                                filterInfo.theLabel = checkboxLabel;
                                this.FilterControls.Add(filterInfo);

                                // Both are added straight to this control, so their positions are
                                // in its client coordinates and ShowLegend must toggle them one by
                                // one.
                                this.Controls.Add(checkbox);
                                this.Controls.Add(checkboxLabel);

                                // next row
                                boxTop += boxHeight + distanceV;
                            }
                        }

                        // Reached only when the layout reports at least one activity type.
                        // Otherwise the old controls are removed and no filter is sent.
                        this.sequenceControl.SetFilter(ShowActivityType);
                        return;
                    }
                }
            }
            else
            {
                // Uses the fixed 14 px checkbox height. With no UniqueTypes the height is 0 and
                // the caption is centred by itself.
                if (this.UniqueTypes != null)
                {
                    lineHeight = this.UniqueTypes.Length * (14 + distanceV);
                }

                this.labelLegendAndFilterCaption.Location = new Point(this.labelLegendAndFilterCaption.Location.X,
                    this.sequenceControl.Location.Y + this.sequenceControl.Height / 2 - lineHeight / 2 - this.labelLegendAndFilterCaption.Height - 5);

                boxTop = this.labelLegendAndFilterCaption.Height + this.labelLegendAndFilterCaption.Location.Y + distanceV;
                boxLeft = this.labelLegendAndFilterCaption.Left;

                foreach (FilterControlInfo fc in this.FilterControls)
                {
                    boxHeight = fc.theCheckbox.Height;

                    fc.theCheckbox.Location = new Point(boxLeft, boxTop);
                    fc.theLabel.Location = new Point(boxLeft + 15, boxTop + 1);

                    boxTop += boxHeight + distanceV;
                }
            }
        }

        private void ShowLegend(bool show)
        {
            FilterControlInfo fc = null;

            // The caption's visibility serves as the legend's state flag, so repeated calls with
            // the same value change nothing.
            if (this.labelLegendAndFilterCaption.Visible == show)
            {
                return;
            }

            for (int i = 0; i < this.FilterControls.Count; i++)
            {
                fc = this.FilterControls[i];
                fc.theCheckbox.Visible = show;
                fc.theLabel.Visible = show;
            }

            this.labelLegendAndFilterCaption.Visible = show;

            if (show == false) // increase width of sequence control
            {
                // Without the legend, the frame extends to 8 px from the right edge. At width 936
                // and Left 27 that gives 936 - 8 - 27 = 901 px.
                this.sequenceControl.Width = this.ClientSize.Width - 8 - this.sequenceControl.Left;
            }
            else
            {
                // With the legend, the frame stops 8 px left of the caption. With the caption at
                // 829: 829 - 8 - 27 = 794 px.
                this.sequenceControl.Width = this.labelLegendAndFilterCaption.Left - 8 - this.sequenceControl.Left;
            }
        }

        /// <summary>
        /// collect all decent sections, also sections with zero items for combo filter
        /// </summary>
        private void SetObjects()
        {
            // Builds one top-level entry per listed section, and the frame displays and prints
            // this list.
            ObjectInfoList localObjectList = new ObjectInfoList();
            EntryInfo entry = null;
            EntryInfo subentry = null;

            // Index 0 stands for no section. LoadData selects it after each rebuild.
            this.comboBoxSections.Items.Add(new SectionInfo(null));	// add an empty location

            if (this.ModelData.Results != null && this.ModelData.Results.Layout != null)
            {
                List<SectionData> secArray = this.ModelData.Results.Layout.GetSectionList();
                // Sections are listed by name, so combo order and frame row order agree.
                secArray.Sort(SortSections);

                List<SectionData> subsecArray = null;
                SectionData sec = null;
                SectionData subsec = null;

                for (int i = 0; i < secArray.Count; i++)
                {
                    sec = secArray[i];

                    // Only development sections that have sequence statistics go into the combo
                    // and the frame. All others are left out of both.
                    if (sec.DevelopmentSection && sec.DoesSequenceStatisticExist) 
                    {
                        this.comboBoxSections.Items.Add(new SectionInfo(secArray[i]));

                        int j;
                        int nCollapsedChid = 0;

                        // A section with one segment becomes a single top-level row for that
                        // segment, keyed by the section ID.
                        if (sec.SegmentCount == 1)
                        {
                            // special case for non segmented sections
                            entry = new EntryInfo(((SectionData)sec.GetSegments()[0]).ID, sec.ID, sec.GetSegments()[0]);
                            entry.LevelOverride = 0;
                        }
                        else
                        {
                            // A segmented section gets a parent row with an empty ID and one child
                            // per segment that has statistics. Segments without statistics are
                            // skipped.
                            entry = new EntryInfo(Guid.Empty, sec.ID, sec);
                            subsecArray = sec.GetSegmentList();

                            for (j = 0; j < sec.SegmentCount; j++)
                            {
                                subsec = subsecArray[j];

                                if (subsec.DoesSequenceStatisticExist)
                                {
                                    subentry = new EntryInfo(subsec.ID, sec.ID, subsec);
                                    entry.Add(subentry);
                                    nCollapsedChid++;
                                }
                            }
                        }

                        localObjectList.Add(entry);
                    }
                }

                this.sequenceControl.SetObjects2Print(ModelData, localObjectList, true);
            }
            else
            {
                // Without a layout the frame is cleared and given a null object list, and the
                // combo holds only the entry with no section.
                this.sequenceControl.Clear();
                sequenceControl.SetObjects2Print(ModelData, null, true);
            }
        }

        /// <summary>
        /// Sorts the layoutsections according to the name. Used in SetObjects().
        /// </summary>
        /// <param name="sec1"></param>
        /// <param name="sec2"></param>
        /// <returns></returns>
        public int SortSections(SyvoLia.Baseclasses.SectionData sec1, SyvoLia.Baseclasses.SectionData sec2)
        {
            // Uses string.CompareTo, which compares by the current culture.
            return sec1.Name.CompareTo(sec2.Name);
        }

        /// <summary>
        /// Sorts the locations according to the name.
        /// </summary>
        /// <param name="loc1"></param>
        /// <param name="loc2"></param>
        /// <returns></returns>
        public int SortLocation(SyvoLia.Baseclasses.LocationData loc1, SyvoLia.Baseclasses.LocationData loc2)
        {
            return loc1.Name.CompareTo(loc2.Name);
        }

        /// <summary>
        /// Setting the colour also applies it to the frame and the tab control, so they match this
        /// control.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                this.sequenceControl.BackColor = value;
                this.tabControlModes.BackColor = value;
            }
        }

        /// <summary>
        /// set the section filter
        /// </summary>
        private void comboBoxSections_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every entry, including the one with no section at index 0, passes its SectionID to
            // the frame as the filter.
            SimDataStorage.SectionInfo section = (SimDataStorage.SectionInfo)this.comboBoxSections.Items[this.comboBoxSections.SelectedIndex];
            this.sequenceControl.FilterID = section.SectionID;
        }	

        /// <summary>
        /// Set the filter for the vehicle group or the single vehicle
        /// </summary>
        private void comboBoxVehicleGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // -1 occurs while the combo has no selection. Nothing changes then.
            if (this.comboBoxVehicleGroup.SelectedIndex >= 0)
            {
                TypeInfo type = (TypeInfo)this.comboBoxVehicleGroup.Items[this.comboBoxVehicleGroup.SelectedIndex];

                // all vehicles or a single vehicle?
                if (type.Type == MineVehicle.VehicleTypeEnum.All)
                {
                    // Showing all vehicles makes a single-vehicle choice meaningless. The combo is
                    // reset to its first entry, which has no vehicle.
                    this.comboBoxSingleVehicle.Enabled = false;
                    if (this.comboBoxSingleVehicle.Items.Count > 0)
                    {
                        this.comboBoxSingleVehicle.SelectedIndex = 0;
                    }

                    this.sequenceControl.SetVehicleFilter(type.Type, Guid.Empty);
                }
                else
                {
                    this.comboBoxSingleVehicle.Enabled = true;
                    // The list is rebuilt with the entry for no vehicle first, then each result
                    // vehicle whose Type equals the chosen group.
                    this.comboBoxSingleVehicle.Items.Clear();

                    VehicleInfo info = null;

                    info = new VehicleInfo(null, null);
                    this.comboBoxSingleVehicle.Items.Add(info);

                    if (this.ModelData.Results != null && this.ModelData.Results.Vehicles != null)
                    {
                        for (int i = 0; i < this.ModelData.Results.Vehicles.Count; i++)
                        {
                            if (this.ModelData.Results.Vehicles[i].Type == type.Type)
                            {
                                info = new VehicleInfo(this.ModelData.Results.Vehicles[i], null);
                                this.comboBoxSingleVehicle.Items.Add(info);
                            }
                        }
                    }

                    // After Clear the index is -1, so this change fires
                    // comboBoxSingleVehicle_SelectedIndexChanged, which applies the group filter.
                    this.comboBoxSingleVehicle.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Depending on the selected objects in the combobox, all or a single vehicle is set in the filter options
        /// </summary>
        private void comboBoxSingleVehicle_SelectedIndexChanged(object sender, EventArgs e)
        {
            VehicleInfo info = null;

            info = (VehicleInfo)this.comboBoxSingleVehicle.Items[this.comboBoxSingleVehicle.SelectedIndex];

            // The empty entry filters by the chosen group. A concrete vehicle filters by its ID
            // with type All, so the group itself no longer restricts the view.
            if (info.theVehicle == null)
            {
                // no selection
                TypeInfo type = (TypeInfo)this.comboBoxVehicleGroup.Items[this.comboBoxVehicleGroup.SelectedIndex];
                this.sequenceControl.SetVehicleFilter(type.Type, Guid.Empty);
            }
            else
            {
                this.sequenceControl.SetVehicleFilter(MineVehicle.VehicleTypeEnum.All, info.theVehicle.ID);
            }
        }

        /// <summary>
        /// shift between avaliable modes
        /// </summary>
        private void tabControlModes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The tab index is cast directly to ModeEnum. Tab 0 (Sequence) and tab 1 (Statistics)
            // must stay in the enum's order.
            this.sequenceControl.Mode = (SequenceControlFrame.ModeEnum) ((TabControl)sender).SelectedIndex;

            if (this.sequenceControl.Mode == SequenceControlFrame.ModeEnum.Statistics)
            {
                // In Statistics mode the time scale buttons, the vehicle filter and the legend are
                // hidden, and ShowLegend widens the frame.
                this.buttonDecTimeScale.Visible = this.buttonIncTimeScale.Visible = false;
                this.extendedPanelVehicleFilter.Visible = false;
                this.ShowLegend(false);
            }
            else
            {
                this.buttonDecTimeScale.Visible = this.buttonIncTimeScale.Visible = true;
                this.extendedPanelVehicleFilter.Visible = true;
                this.ShowLegend(true);
            }
        }

        private void buttonIncTimeScale_Click(object sender, EventArgs e)
        {
            // The frame interprets the value: 2 here, -0.5 from the other button.
            this.sequenceControl.AdjustTimeLength(2);
        }

        private void buttonDecTimeScale_Click(object sender, EventArgs e)
        {
            this.sequenceControl.AdjustTimeLength(-0.5);
        }

        private void DevelopmentSequenceControl_Resize(object sender, EventArgs e)
        {
            // A resize only moves the existing legend controls back to the centre of the frame's
            // new height.
            this.PrintLegend(false);
        }

        private void MenuCommand_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            // The two commands are told apart by their calling link.
            if (e.CallerLink == this.clCollapseAll)
            {
                this.sequenceControl.CollapseAll();
            }
            else if (e.CallerLink == this.clExpandAll)
            {
                this.sequenceControl.ExpandAll();
            }
        }

        private void filter_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkbox = (CheckBox)sender;
            // The index set in PrintLegend selects one flag. The whole array is then resent so
            // that the frame redraws with it.
            int tag = (int)checkbox.Tag;

            this.ShowActivityType[tag].Show = checkbox.Checked;
            this.sequenceControl.SetFilter(this.ShowActivityType);
        }

        private void filterCaption_Clicked(object sender, EventArgs e)
        {
            // Toggling the checkbox fires filter_CheckedChanged, so clicking a caption works like
            // clicking its box.
            CheckBox checkbox = (CheckBox)((Label)sender).Tag;
            checkbox.Checked = !(checkbox.Checked);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container before the base class disposes the child
            // controls.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. The combo, tab, button and Resize events are wired here;
        /// Initialize wires the context menu commands.
        /// </summary>
        private void InitializeComponent()
        {
            this.extendedPanel1 = new ExtendedPanel.ExtendedPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxSections = new System.Windows.Forms.ComboBox();
            this.labelFilterSections = new System.Windows.Forms.Label();
            this.extendedPanelVehicleFilter = new ExtendedPanel.ExtendedPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxVehicleGroup = new System.Windows.Forms.ComboBox();
            this.labelFilterVehicles = new System.Windows.Forms.Label();
            this.comboBoxSingleVehicle = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tabControlModes = new Dotnetrix.Controls.TabControlEX();
            this.tabPageSequence = new Dotnetrix.Controls.TabPageEX();
            this.tabPageStatistics = new Dotnetrix.Controls.TabPageEX();
            this.sequenceControl = new SequenceControlFrame();
            this.buttonIncTimeScale = new System.Windows.Forms.Button();
            this.buttonDecTimeScale = new System.Windows.Forms.Button();
            this.labelLegendAndFilterCaption = new System.Windows.Forms.Label();
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.c1ContextMenuGrid = new C1.Win.C1Command.C1ContextMenu();
            this.clCollapseAll = new C1.Win.C1Command.C1CommandLink();
            this.cCollapseAll = new C1.Win.C1Command.C1Command();
            this.clExpandAll = new C1.Win.C1Command.C1CommandLink();
            this.cExpandAll = new C1.Win.C1Command.C1Command();
            this.extendedPanel1.SuspendLayout();
            this.extendedPanelVehicleFilter.SuspendLayout();
            this.tabControlModes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.SuspendLayout();
            // 
            // extendedPanel1
            // 
            this.extendedPanel1.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanel1.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanel1.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            this.extendedPanel1.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanel1.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanel1.Controls.Add(this.label4);
            this.extendedPanel1.Controls.Add(this.comboBoxSections);
            this.extendedPanel1.Controls.Add(this.labelFilterSections);
            this.extendedPanel1.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanel1.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanel1.Location = new System.Drawing.Point(3, 3);
            this.extendedPanel1.Name = "extendedPanel1";
            this.extendedPanel1.ShowCaption = false;
            this.extendedPanel1.Size = new System.Drawing.Size(168, 96);
            this.extendedPanel1.TabIndex = 5;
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
            // extendedPanelVehicleFilter
            // 
            this.extendedPanelVehicleFilter.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelVehicleFilter.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelVehicleFilter.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            this.extendedPanelVehicleFilter.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelVehicleFilter.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelVehicleFilter.Controls.Add(this.label1);
            this.extendedPanelVehicleFilter.Controls.Add(this.comboBoxVehicleGroup);
            this.extendedPanelVehicleFilter.Controls.Add(this.labelFilterVehicles);
            this.extendedPanelVehicleFilter.Controls.Add(this.comboBoxSingleVehicle);
            this.extendedPanelVehicleFilter.Controls.Add(this.label2);
            this.extendedPanelVehicleFilter.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelVehicleFilter.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelVehicleFilter.Location = new System.Drawing.Point(177, 3);
            this.extendedPanelVehicleFilter.Name = "extendedPanelVehicleFilter";
            this.extendedPanelVehicleFilter.ShowCaption = false;
            this.extendedPanelVehicleFilter.Size = new System.Drawing.Size(312, 96);
            this.extendedPanelVehicleFilter.TabIndex = 6;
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
            // tabControlModes
            // 
            this.tabControlModes.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tabControlModes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tabControlModes.BackColor = System.Drawing.SystemColors.Control;
            this.tabControlModes.Controls.Add(this.tabPageSequence);
            this.tabControlModes.Controls.Add(this.tabPageStatistics);
            this.tabControlModes.Location = new System.Drawing.Point(3, 105);
            this.tabControlModes.Multiline = true;
            this.tabControlModes.Name = "tabControlModes";
            this.tabControlModes.SelectedIndex = 0;
            this.tabControlModes.Size = new System.Drawing.Size(24, 221);
            this.tabControlModes.TabIndex = 7;
            this.tabControlModes.SelectedIndexChanged += new System.EventHandler(this.tabControlModes_SelectedIndexChanged);
            // 
            // tabPageSequence
            // 
            this.tabPageSequence.Location = new System.Drawing.Point(27, 4);
            this.tabPageSequence.Name = "tabPageSequence";
            this.tabPageSequence.Size = new System.Drawing.Size(0, 213);
            this.tabPageSequence.TabIndex = 0;
            this.tabPageSequence.Text = "Sequence";
            // 
            // tabPageStatistics
            // 
            this.tabPageStatistics.Location = new System.Drawing.Point(27, 4);
            this.tabPageStatistics.Name = "tabPageStatistics";
            this.tabPageStatistics.Size = new System.Drawing.Size(-7, 213);
            this.tabPageStatistics.TabIndex = 1;
            this.tabPageStatistics.Text = "Statistics";
            // 
            // sequenceControl
            // 
            this.sequenceControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sequenceControl.BackColor = System.Drawing.Color.White;
            this.sequenceControl.CaptionBackColor = System.Drawing.SystemColors.Control;
            this.sequenceControl.Currency = "SEK";
            this.sequenceControl.EnablePrinting = true;
            this.sequenceControl.FilterID = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.sequenceControl.Layout2Print = null;
            this.sequenceControl.Location = new System.Drawing.Point(27, 105);
            this.sequenceControl.Mode = SequenceControlFrame.ModeEnum.Sequence;
            this.sequenceControl.Name = "sequenceControl";
            this.sequenceControl.Size = new System.Drawing.Size(796, 354);
            this.sequenceControl.TabIndex = 8;
            // 
            // buttonIncTimeScale
            // 
            this.buttonIncTimeScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonIncTimeScale.Location = new System.Drawing.Point(775, 86);
            this.buttonIncTimeScale.Name = "buttonIncTimeScale";
            this.buttonIncTimeScale.Size = new System.Drawing.Size(24, 23);
            this.buttonIncTimeScale.TabIndex = 9;
            this.buttonIncTimeScale.Text = "-";
            this.buttonIncTimeScale.Click += new System.EventHandler(this.buttonIncTimeScale_Click);
            // 
            // buttonDecTimeScale
            // 
            this.buttonDecTimeScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDecTimeScale.Location = new System.Drawing.Point(799, 86);
            this.buttonDecTimeScale.Name = "buttonDecTimeScale";
            this.buttonDecTimeScale.Size = new System.Drawing.Size(24, 23);
            this.buttonDecTimeScale.TabIndex = 10;
            this.buttonDecTimeScale.Text = "+";
            this.buttonDecTimeScale.Click += new System.EventHandler(this.buttonDecTimeScale_Click);
            // 
            // labelLegendAndFilterCaption
            // 
            this.labelLegendAndFilterCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLegendAndFilterCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLegendAndFilterCaption.Location = new System.Drawing.Point(829, 122);
            this.labelLegendAndFilterCaption.Name = "labelLegendAndFilterCaption";
            this.labelLegendAndFilterCaption.Size = new System.Drawing.Size(104, 16);
            this.labelLegendAndFilterCaption.TabIndex = 11;
            this.labelLegendAndFilterCaption.Text = "Legend and filter";
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.Add(this.c1ContextMenuGrid);
            this.c1CommandHolder1.Commands.Add(this.cCollapseAll);
            this.c1CommandHolder1.Commands.Add(this.cExpandAll);
            this.c1CommandHolder1.Owner = this;
            // 
            // c1ContextMenuGrid
            // 
            this.c1ContextMenuGrid.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.clCollapseAll,
            this.clExpandAll});
            this.c1ContextMenuGrid.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.c1ContextMenuGrid.Name = "c1ContextMenuGrid";
            this.c1ContextMenuGrid.ShortcutText = "";
            this.c1ContextMenuGrid.VisualStyleBase = (C1.Win.C1Command.VisualStyle)11;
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
            // DevelopmentSequenceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelLegendAndFilterCaption);
            this.Controls.Add(this.buttonIncTimeScale);
            this.Controls.Add(this.buttonDecTimeScale);
            this.Controls.Add(this.tabControlModes);
            this.Controls.Add(this.sequenceControl);
            this.Controls.Add(this.extendedPanelVehicleFilter);
            this.Controls.Add(this.extendedPanel1);
            this.Name = "DevelopmentSequenceControl";
            this.Size = new System.Drawing.Size(936, 462);
            this.Resize += new System.EventHandler(this.DevelopmentSequenceControl_Resize);
            this.extendedPanel1.ResumeLayout(false);
            this.extendedPanelVehicleFilter.ResumeLayout(false);
            this.tabControlModes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
