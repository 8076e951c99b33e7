/*
 * Lists, in a grid, the development sections that are still in progress in the model's simulation
 * results. For each one it shows the current activity and how long that activity has waited up to
 * simulation end. For loading transport steps it also shows why the rock found no destination. The
 * constructor builds the controls, applies colors through Init and then calls LoadData. LoadData
 * resets the grid, and CalculateResults filters and sorts the sections, handing each to
 * PrintSectionData for one row. Row 1 can also show per-column checkboxes, which are drawn and
 * toggled through each column's UserData.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using NETFlexGrid;
using System.Drawing;
using System.Linq;
using System.IO;
using SimLink;
using SimStat;
using System.Text;
using SyvoLia.Baseclasses;
using ExtendedPanel;

#endregion

namespace MineSimulator.Forms
{
    /// <summary>
    /// A sub-screen registered as FormTypeEnum.TroubleShootForm, running in Out, Single mode.
    /// </summary>
    public class TroubleShootForm : SubScreenBase
    {

        #region Member variables

        #region UI elements

        /// <summary>
        /// Holds a header row plus one row per listed section, with cells addressed by the column
        /// keys Section, Activity, WaitTime and Cause. The columns come from the ColumnInfo
        /// resource string.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGridActivities;
        private ExtendedPanel.ExtendedPanel panelMain2;
        private System.Windows.Forms.Label labelTotalPeriodicStatisticsCaption;
        /// <summary>
        /// Container created in InitializeComponent and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion

        #endregion

        #region Constructor & Destructor

        public TroubleShootForm(ModelDataHolder modelData)
            : base(FormTypeEnum.TroubleShootForm)
        {
            // InitializeComponent must run first because Init and LoadData use the grid and panel
            // it creates.
            InitializeComponent();

            // ModelData must be assigned before LoadData, because CalculateResults and
            // PrintSectionData read ModelData.Results through it.
            ModelData = modelData;
            subScreenType = SubScreenTypeEnum.Out;
            mode = SubScreenModeEnum.Single;

            Init();

            LoadData(modelData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        private void Init()
        { 
            // Colors come from the shared DataStorage instance, so calling Init again picks up any
            // changed colors.
            this.formName = MineSim.OutputTroubleshootForm_Text;
            this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            this.panelMain2.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
        }

        public override void LoadData(ModelDataHolder modelData)
        {
            // The base class receives the model data before the grid is rebuilt.
            base.LoadData(modelData);
            try
            {
                // Keeping only the header row clears rows from an earlier load, so a reload does
                // not append duplicates.
                netFlexGridActivities.Rows.Count = 1;
                // Calculate the results
                CalculateResults();
                // Auto size all columns
                netFlexGridActivities.AutoSizeCol(0);
                netFlexGridActivities.OnRowColChanged(0);
            }
            catch(Exception e) {
                // Any failure while writing the exception details is swallowed, so LoadData does
                // not throw from here.
                try
                {
                    // Error details go to a fixed file that is overwritten on each failure, since
                    // append is false. When there is no inner exception, its line is left blank.
                    StreamWriter sw = new StreamWriter("c:\\fel.txt", false);
                    sw.WriteLine(e.Source);
                    sw.WriteLine(e.InnerException != null ? e.InnerException.Message : null);
                    sw.WriteLine(e.Message);
                    sw.WriteLine(e.TargetSite);
                    sw.WriteLine(e.StackTrace);
                    sw.Close();
                }
                catch { }
            }
        }

        /// <summary>
        /// Adds nothing beyond the base behavior.
        /// </summary>
        protected override void ProcessDataRequired()
        {
            base.ProcessDataRequired();
        }

        private void CalculateResults()
        {
            LayoutData layout = null;
            // When there are no results or no layout, nothing is added, and the grid keeps only
            // its header row.
            if (ModelData.Results != null)
            {
                layout = ModelData.Results.Layout;
            }
            if (layout != null)
            {
                List<SectionData> sections = layout.FindDevelopmentSubSections();
                if (sections != null)
                {
                    // Only sections that have started (StartedTime not negative), have been
                    // developed and are not done are listed. Sorting by name keeps the row order
                    // stable between reloads.
                    sections = sections.Where(o => o.StartedTime >= 0 && o.HasBeenDeveloped && !o.SectionDone).ToList();
                    sections.Sort((sec1, sec2) => sec1.Name.CompareTo(sec2.Name));
                    for (int index = 0; index < sections.Count; index++)
                    {
                        if (!sections[index].SectionDone)
                        {
                            PrintSectionData(sections[index]);
                        }
                    }
                }
            }
        }

        private void PrintSectionData(SectionData sec)
        {
            // Write periodic statistics
            Row row = netFlexGridActivities.Rows.Add();
            // The cycle used for lookup includes modifications, and the activity is chosen by the
            // section's current statistics index.
            Activity activity = null;

            row["Section"] = sec.Name;
            // ActivityIndex points into the modified activity cycle, so it must be within that
            // list's range.
            activity = sec.ActivityCycleWithModifications[sec.StatisticsActivityStatus.ActivityIndex];
            row["Activity"] = activity.ActivityName;
            // Wait time runs from the moment the current activity was activated (simulation start
            // plus ActivatedTime seconds) to simulation end. With ActivatedTime 90000 s (25 h) and
            // a 72 h run, the wait is 47 h.
            TimeSpan timeTotal = ModelData.Results.Settings.SimEndDate - ModelData.Results.Settings.SimStartDate.AddSeconds(sec.StatisticsActivityStatus.ActivatedTime);
            // Days are truncated to whole days and the rest shown as hours and minutes, so 47 h 10
            // min prints as "01d.23:10".
            row["WaitTime"] = string.Format("{0:00}d.{1:00}:{2:00}", (int)timeTotal.TotalDays, timeTotal.Hours % 24, timeTotal.Minutes);
            // Only transport steps get a cause. For other activities, and when a destination
            // accepting the rock was found, the Cause cell stays empty.
            if (sec.StatisticsActivityStatus.ActivityType == ActivityTypeEnum.LoadingTransport) {
                // The cause stays null for DestinationFoundAndSuchProfile and for any other
                // status, which leaves the Cause cell empty.
                String cause = null;
                switch (sec.StatisticsActivityStatus.LastDestinationStatus)
                {
                    case TransportDestinationFoundStatusEnum.NoDestinationFound:
                        cause = String.Format("No valid destination found!");
                        break;
                    case TransportDestinationFoundStatusEnum.DestinationFoundButNoSuchRockType:
                        // The rock profile is looked up by the section's RockPropertyGUID in the
                        // static defined-rock list, so the message can name the rock type.
                        SyvoLia.Baseclasses.RockProfile rock = SyvoLia.Baseclasses.ModelDataHolder.DefinedRockProperties.FindProfile(sec.RockPropertyGUID);
                        cause = String.Format("Destination found, but no destination could accept rock type {0}", rock.Rocktype);
                        break;
                    case TransportDestinationFoundStatusEnum.DestinationFoundAndSuchProfile:
                        // do nothing!
                        break;
                    default:
                        break;
                }
                row["Cause"] = cause;
            }
        }

        private void DataStorage_NewOutputEvent()
        {
            try
            {
                // A one-element array supplies LoadData's single argument, which is left null.
                object[] objArray = new object[1];
                SubScreenBase.LoadDelegate method = new SubScreenBase.LoadDelegate(this.LoadData);
                // Invoke runs LoadData on the UI thread. The one-element array supplies its single
                // argument, left null.
                this.Invoke(method, objArray);
            }
            catch
            {
                // Any exception from Invoke is caught and only written to the console, so the
                // event source does not see it.
                Console.WriteLine("Error in invoke for periodic statistics");
            }
        }

        private void GlobalSettings_AfterUnitSystemChangedEvent()
        {
            // Reapplies the colors and rebuilds all rows after a unit system change.
            Init();
            LoadData(this.ModelData);
        }

        private void netFlexGridPeriodicStatistics_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            // Row 1 holds a checkbox for each column whose UserData is a ColumnInfo. It is drawn
            // 12x12 and centered when the cell is wider than 12, otherwise at the left edge.
            if (e.Row == 1)
            {
                // The default cell content is painted first, and the checkbox is drawn on top of
                // it.
                e.DrawCell();
                object userData = this.netFlexGridActivities.Cols[e.Col].UserData;
                if (userData != null)
                {
                    ColumnInfo info = (ColumnInfo)userData;
                    Rectangle cellRect = ((C1FlexGrid)sender).GetCellRect(e.Row, e.Col, false);
                    int x = cellRect.Left;
                    if (cellRect.Width > 12)
                    {
                        // For a cell with Left 100 and Width 60, x is 100 + 30 - 6 = 124. The
                        // 12-pixel box then spans 124 to 136, centered on 130.
                        x = (cellRect.Left + (cellRect.Width / 2)) - 6;
                    }
                    // Top + 1 leaves a one-pixel margin above the box. A column with Active true
                    // draws as checked.
                    ControlPaint.DrawCheckBox(e.Graphics, x, cellRect.Top + 1, 12, 12, info.Active ? ButtonState.Checked : ButtonState.Normal);
                    // Marks the cell as fully drawn, so the grid does not paint over the checkbox.
                    e.Handled = true;
                }
            }
        }

        private void netFlexGridPeriodicStatistics_MouseUp(object sender, MouseEventArgs e)
        {
            // A click in row 1 toggles that column's flag, and Refresh repaints the checkbox to
            // match.
            if (this.netFlexGridActivities.MouseRow == 1)
            {
                // MouseCol picks the column under the pointer. Columns without UserData are
                // ignored.
                object userData = this.netFlexGridActivities.Cols[this.netFlexGridActivities.MouseCol].UserData;
                if (userData != null)
                {
                    ColumnInfo info = (ColumnInfo)userData;
                    info.Active = !info.Active;
                    this.netFlexGridActivities.Refresh();
                }
            }
        }

        /// <summary>
        /// Builds the panel, caption label and grid. BeginInit and SuspendLayout here are paired
        /// with EndInit and ResumeLayout at the end, so the settings are applied as one batch.
        /// OwnerDraw mode makes the grid raise OwnerDrawCell, and AllowEditing false keeps the
        /// cells read-only.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TroubleShootForm));
            this.netFlexGridActivities = new NETFlexGrid.NETFlexGrid();
            this.labelTotalPeriodicStatisticsCaption = new System.Windows.Forms.Label();
            this.panelMain2 = new ExtendedPanel.ExtendedPanel();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivities)).BeginInit();
            this.panelMain2.SuspendLayout();
            this.SuspendLayout();
            // 
            // netFlexGridActivities
            // 
            this.netFlexGridActivities.AllowEditing = false;
            this.netFlexGridActivities.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivities.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.netFlexGridActivities.AutoAdjustSize = false;
            this.netFlexGridActivities.AutoClipboard = true;
            this.netFlexGridActivities.ColumnInfo = resources.GetString("netFlexGridActivities.ColumnInfo");
            this.netFlexGridActivities.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.netFlexGridActivities.EnableContextMenu = true;
            this.netFlexGridActivities.ExtendLastCol = true;
            this.netFlexGridActivities.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridActivities.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridActivities.Location = new System.Drawing.Point(16, 40);
            this.netFlexGridActivities.Name = "netFlexGridActivities";
            this.netFlexGridActivities.Rows.Count = 1;
            this.netFlexGridActivities.Rows.DefaultSize = 19;
            this.netFlexGridActivities.Size = new System.Drawing.Size(959, 436);
            this.netFlexGridActivities.StyleInfo = resources.GetString("netFlexGridActivities.StyleInfo");
            this.netFlexGridActivities.TabIndex = 13;
            this.netFlexGridActivities.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridPeriodicStatistics_OwnerDrawCell);
            this.netFlexGridActivities.MouseUp += new System.Windows.Forms.MouseEventHandler(this.netFlexGridPeriodicStatistics_MouseUp);
            // 
            // labelTotalPeriodicStatisticsCaption
            // 
            this.labelTotalPeriodicStatisticsCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTotalPeriodicStatisticsCaption.Location = new System.Drawing.Point(16, 16);
            this.labelTotalPeriodicStatisticsCaption.Name = "labelTotalPeriodicStatisticsCaption";
            this.labelTotalPeriodicStatisticsCaption.Size = new System.Drawing.Size(176, 16);
            this.labelTotalPeriodicStatisticsCaption.TabIndex = 12;
            this.labelTotalPeriodicStatisticsCaption.Text = "Ongoing activities";
            // 
            // panelMain2
            // 
            this.panelMain2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panelMain2.BorderColor = System.Drawing.Color.Gray;
            this.panelMain2.CaptionColorOne = System.Drawing.Color.White;
            this.panelMain2.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelMain2.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelMain2.CaptionTextColor = System.Drawing.Color.Black;
            this.panelMain2.Controls.Add(this.labelTotalPeriodicStatisticsCaption);
            this.panelMain2.Controls.Add(this.netFlexGridActivities);
            this.panelMain2.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelMain2.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelMain2.Location = new System.Drawing.Point(16, 16);
            this.panelMain2.Name = "panelMain2";
            this.panelMain2.ShowCaption = false;
            this.panelMain2.Size = new System.Drawing.Size(1000, 488);
            this.panelMain2.TabIndex = 15;
            // 
            // TroubleShootForm
            // 
            this.Controls.Add(this.panelMain2);
            this.Name = "TroubleShootForm";
            this.Size = new System.Drawing.Size(1024, 520);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivities)).EndInit();
            this.panelMain2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
