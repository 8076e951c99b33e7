#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Drawing;

using System.Drawing.Design;

using NETFlexGrid;

using SyvoLia.Baseclasses;

#endregion Using directives

namespace MineSimulator.Controls
{
    /// <summary>
    /// A control that contains flowlayout panel containing panels hosting grids and other controls regarding 
    /// an activityInfo object. Theese include Initialize time (preparation), DrillLenth (time per meter), FunctionTimes (different cm per time), ActivityTimes (on/off)
    /// </summary>
    public partial class ActivityTimesControl : System.Windows.Forms.UserControl
    {

        /// <summary>
        /// Max grid height
        /// </summary>
        const int MaxGridHeight = 300;

        /// <summary>Set when data in the control has been changed</summary>
        public bool Dirty = false;

        /// <summary> Extra Color grids for FunctionTimes(D,r,E,T and Cycle times for VA, WA, LF)</summary>
        List<Panel> extraGrids = null;
        /// <summary>
        /// Panel determines the mode to operate in the control
        /// </summary>
        enum ModeEnum
        {
            ActivityTimesOnly = 0, 
            ActivityWithTimeType = 1, 
            ActivityWithPreparation = 2, 
            Full = 3
        }

        /// <summary>
        /// Eventhandler to invoke in client for changing control size
        /// </summary>
        public delegate void SizeChangedDelegate(object sender, EventArgs e);
        /// <summary>
        /// Eventhandler for SizeChangedDelegate
        /// </summary>
        public event SizeChangedDelegate SizeChangedEvent = null;

        /// <summary>
        /// The control is in <paramref name="Mode"/> mode
        /// </summary>
        private ModeEnum Mode;

        /// <summary>
        /// The selected MineVehicle
        /// </summary>
        MineVehicle TheVehicle;
        /// <summary>
        /// The currently handled Activity
        /// </summary>
        ActivityTypeInfoForPresentation actInfo;

        /// <summary>
        /// The model datas
        /// </summary>
        ModelDataHolder ModelData;

        /// <summary>
        /// Used to prohibit event handling in code.
        /// </summary>
        private bool EnableEvents = false;

        Dictionary<NETFlexGrid.NETFlexGrid, Size> gridSizes = new Dictionary<NETFlexGrid.NETFlexGrid, Size>();

        #region Class methods

        /// <summary>
        /// Public constructor.
        /// </summary>
        public ActivityTimesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this to suspend drawing and processing events.
        /// </summary>
        public void BeginUpdate()
        {
            SuspendLayout();
            netFlexGridTimes.BeginUpdate();
            if (extraGrids != null)
            {
                for (int i = 0; i < extraGrids.Count; i++)
                {
                    // Index 0 is the main grid, so extra grids start at 1. Every index here
                    // already exists, so no grid is created.
                    GetGrid(i + 1).BeginUpdate();
                }
            }

        }

        /// <summary>
        /// Call this to resume drawing and processing events.
        /// </summary>
        public void EndUpdate()
        {
            ResumeLayout();
            netFlexGridTimes.EndUpdate();
            if (extraGrids != null)
            {
                for (int i = 0; i < extraGrids.Count; i++)
                {
                    GetGrid(i + 1).EndUpdate();
                }
            }

        }

        /// <summary>
        /// Call this to setup the data to be used upon printing.
        /// </summary>
        /// <param name="modelData"></param>
        /// <param name="veh"></param>
        /// <param name="actInfo"></param>
        public void LoadData(ModelDataHolder modelData, MineVehicle veh, ActivityTypeInfoForPresentation actInfo)
        {
            // LoadData only picks the mode and stores references; nothing is shown until the Load
            // event. A Function of type Drilling gives Full, any other Function gives
            // ActivityWithPreparation, and no Function with a Drilling activity gives
            // ActivityWithTimeType.
            Mode = ModeEnum.ActivityTimesOnly;

            if (actInfo.Function != null)
            {
                if (actInfo.Function.FunctionType == ActivityTypeEnum.Drilling)
                    Mode = ModeEnum.Full;
                else
                    Mode = ModeEnum.ActivityWithPreparation;
            }
            else if (actInfo.ActivityType == ActivityTypeEnum.Drilling)
                Mode = ModeEnum.ActivityWithTimeType;

            this.actInfo = actInfo;
            this.TheVehicle = veh;
            this.ModelData = modelData;
        }

        /// <summary>
        /// Called to save the updated data.
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public bool SaveData(out string error)
        {
            error = "";

            GridUtil.SaveGrid(netFlexGridTimes, null);

            if (extraGrids != null)
                for (int i = 0; i < extraGrids.Count; i++)
                    GridUtil.SaveGrid(GetGrid(i + 1), null);

            switch (Mode)
            {
                // Structure points
                case ModeEnum.ActivityWithPreparation:
                    // In this mode LoadData guarantees a Function. Convert.ToInt32 rounds the
                    // decimal minutes to the nearest whole number (midpoints to even) before
                    // storing seconds, so 5 minutes becomes 300.
                    actInfo.Function.MobilizationTimes[0] = Convert.ToInt32(textBoxPrepareTime.Value) * 60;// Minutes to seconds

                    // The boom length is written under the same condition that SetMode uses to
                    // show panelDrillLength and PrintData uses to load it; keep all three in step.
                    if (actInfo.Function != null && actInfo.ActivityType == default(ActivityTypeEnum))
                        ((FunctionInfoDrilling)actInfo.Function).DrillLength = ModelData.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxBoomLength.Value));
                    break;

                // Edit only ValueBasis
                case ModeEnum.ActivityWithTimeType:
                    // With a Function, the per-meter choice is stored as its ActivityTimeType.
                    // Without one, it is stored as the ValueBasis of the first ActivityTimes
                    // entry. YMovesVeh is never changed.
                    if (actInfo.Function != null)
                    {
                        if (actInfo.Function.FunctionType != ActivityTypeEnum.YMovesVeh)// YMoves is always time per move
                        {
                            if (checkBoxActivityTimePerMeter.Checked)
                                actInfo.Function.ActivityTimeType = Activity.ActivityTimeTypeEnum.TimePerDistance;
                            else
                                actInfo.Function.ActivityTimeType = Activity.ActivityTimeTypeEnum.TimePerActionCount;
                        }
                    }
                    else
                    {
                        if (actInfo.ActivityType != ActivityTypeEnum.YMovesVeh)// YMoves is always time per move
                        {
                            if (checkBoxActivityTimePerMeter.Checked)
                                actInfo.ActivityTimes[0].ValueBasis = ValueBasisEnum.PerDistance;
                            else
                                actInfo.ActivityTimes[0].ValueBasis = ValueBasisEnum.Static;
                        }
                    }
                    break;

                // Save both
                case ModeEnum.Full:
                    actInfo.Function.MobilizationTimes[0] = Convert.ToInt32(textBoxPrepareTime.Value) * 60;// Minutes to seconds
                    // The per-meter choice is saved when the Function type is Drilling, the same
                    // condition PrintData in Full mode uses to load it.
                    if (actInfo.Function.FunctionType == ActivityTypeEnum.Drilling && actInfo.Function.FunctionType != ActivityTypeEnum.YMovesVeh)
                    {
                        if (checkBoxActivityTimePerMeter.Checked)
                            actInfo.Function.ActivityTimeType = Activity.ActivityTimeTypeEnum.TimePerDistance;
                        else
                            actInfo.Function.ActivityTimeType = Activity.ActivityTimeTypeEnum.TimePerActionCount;
                    }

                    if (actInfo.Function != null && actInfo.ActivityType == default(ActivityTypeEnum))
                        ((FunctionInfoDrilling)actInfo.Function).DrillLength = ModelData.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxBoomLength.Value));
                    break;

                case ModeEnum.ActivityTimesOnly:
                    break;
            }

            if (String.IsNullOrEmpty(error))
                return true;

            return false;
        }

        /// <summary>
        /// This is called to adjust all gridpanel sizes to the maximum allowed values.
        /// </summary>
        public void ReadjustGridSizes()
        {
            NETFlexGrid.NETFlexGrid grid = null;

            // Covers the main grid at index 0 plus each extra grid.
            for (int i = 0; i < (1 + (extraGrids == null ? 0 : extraGrids.Count)); i++)
            {
                grid = GetGrid(i);
                if (grid != null)
                    AdjustGridPanelSize(grid, MaxGridHeight);
            }
        }

        /// <summary>
        /// The control is complex and can have different graphical design depending on the provided ModeEnum
        /// <param name="mode">determines the graphic look of the control</param>
        /// </summary>
        private void SetMode(ModeEnum mode)
        {
            switch (mode)
            {
                case ModeEnum.ActivityTimesOnly:
                    // SetMode only hides panels; the others keep their designer visibility.
                    // panelDrillLength is hidden in every mode and shown again only under the
                    // condition below.
                    panelDrillLength.Visible = panelPreparationTime.Visible = panelValueBasis.Visible = false;
                    break;
                case ModeEnum.ActivityWithPreparation:
                    panelDrillLength.Visible = panelValueBasis.Visible = false;
                    break;
                case ModeEnum.ActivityWithTimeType:
                    panelDrillLength.Visible = panelPreparationTime.Visible = false;
                    break;
                case ModeEnum.Full:
                    panelDrillLength.Visible = false;
                    break;
            }

            if (actInfo.Function != null && actInfo.ActivityType == default(ActivityTypeEnum))
                panelDrillLength.Visible = true;
        }

        private void AdjustSize()
        {
            // Send size changed event to client
            if (SizeChangedEvent != null)
                SizeChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Prints the data to the control.
        /// </summary>
        private void PrintData()
        {
            // Programmatic value changes below must not set Dirty. The checkbox handler still
            // runs, though: if Checked changes, it overwrites the caption built in
            // PrintActivityTimes.
            EnableEvents = false; //Esthetic
            BeginUpdate();

            PrintActivityTimes(actInfo);

            switch (Mode)
            {
                case ModeEnum.ActivityWithTimeType:
                    if (actInfo.Function != null)
                    {
                        if (actInfo.Function.ActivityTimeType == Activity.ActivityTimeTypeEnum.TimePerActionCount)
                            checkBoxActivityTimePerMeter.Checked = false;
                        else
                            checkBoxActivityTimePerMeter.Checked = true;
                    }
                    else
                    {
                        if (actInfo.ActivityTimes[0].ValueBasis == ValueBasisEnum.Static)
                            checkBoxActivityTimePerMeter.Checked = false;
                        else
                            checkBoxActivityTimePerMeter.Checked = true;
                    }

                    break;
                case ModeEnum.ActivityWithPreparation:
                    // Stored seconds are shown as minutes, so 300 shows as 5. Without a Function
                    // the field shows 0.
                    textBoxPrepareTime.Value = actInfo.Function != null ? actInfo.Function.MobilizationTimes[0] / 60 : 0;// seconds to minutes
                    if (actInfo.Function != null && actInfo.ActivityType == default(ActivityTypeEnum))
                        textBoxBoomLength.Value = ModelData.Settings.Convert2SmallDistanceFromMeters(((FunctionInfoDrilling)actInfo.Function).DrillLength);
                    break;
                case ModeEnum.Full:
                    textBoxPrepareTime.Value = actInfo.Function != null ? actInfo.Function.MobilizationTimes[0] / 60 : 0;// seconds to minutes
                    if (actInfo.Function.FunctionType == ActivityTypeEnum.Drilling)
                    {
                        if (actInfo.Function.ActivityTimeType == Activity.ActivityTimeTypeEnum.TimePerActionCount)
                            checkBoxActivityTimePerMeter.Checked = false;
                        else
                            checkBoxActivityTimePerMeter.Checked = true;
                    }

                    if (actInfo.Function != null && actInfo.ActivityType == default(ActivityTypeEnum))
                        textBoxBoomLength.Value = ModelData.Settings.Convert2SmallDistanceFromMeters(((FunctionInfoDrilling)actInfo.Function).DrillLength);
                    break;
                case ModeEnum.ActivityTimesOnly:
                    break;
            }

            EndUpdate();
            EnableEvents = true;
        }

        string timeString = "";

        /// <summary>
        /// Method printing all the Gridgroups (If more than one they exist in Panel->flowlayout-> grid )
        /// </summary>
        /// <param name="actInfo"></param>
        private void PrintActivityTimes(ActivityTypeInfoForPresentation actInfo)
        {
            // Get a factor to divide all time values with (switch beteen milliseconds, seconds, minutes, hours)
            double factor = TheVehicle.GetFactorForPrintingActivityTimes(ModelData.Settings, actInfo.ActivityType, actInfo.ActivityTypeID);

            // Asses if activityTimes should be aside by side or vertically (Adjusted with grid save/load method)
            bool fillInSingleRow = false;
            // A single entry always gets its own grid. The single-row choice is only asked for
            // when there are several entries.
            if (actInfo.ActivityTimes.Count > 1)
                fillInSingleRow = TheVehicle.ShallPrintInSameGrid(actInfo.ActivityType);

            // External informations about grid Title
            List<string> gridTitles = null;
            // ActivityTimes must hold at least one entry. When titles are fetched, the list needs
            // one entry per ActivityTimes index. With face profiles no titles are fetched and each
            // grid gets an empty title.
            if (!actInfo.ActivityTimes[0].UseFaceProfiles)// Changing this so FunctionTimes Get titlePerDistance etc 
                gridTitles = TheVehicle.GetGuiCaptions(GuiStringTypeEnum.ActivityTimeTitle, actInfo, 0);


            // set up a timingstring
            timeString = "min";
            // The factor divides the time values. Only 1 gives "sec" and only 3600 gives "hr";
            // every other factor is labelled "min".
            if (factor == 1)
                timeString = "sec";
            else if (factor == 3600)
                timeString = "hr";

            // Labels for grids
            labelActivityTimesCaption.Text = ConstructGridTitle(1);

            GridFillInfo gridFillInfo = null;
            NETFlexGrid.NETFlexGrid grid = null;

            EnableEvents = false;
            // In single-row mode every entry is filled into netFlexGridTimes. Otherwise entry i
            // goes into GetGrid(i), which creates extra panels on demand.
            for (int i = 0; i < actInfo.ActivityTimes.Count; i++)
            {
                // Take grids in order
                if (i == 0)
                {
                    grid = netFlexGridTimes;
                }
                if (i > 0)
                {
                    if (!fillInSingleRow)
                    {// Add a new grid 
                        grid = GetGrid(i);
                    }
                }

                gridFillInfo = new GridFillInfo(ModelData, actInfo.ActivityTimes[i], factor, fillInSingleRow);
                GridUtil.FillGrid(gridFillInfo, grid, false, gridTitles == null ? "" : gridTitles[i]);

                grid.AutoSizeCol(0);

                AdjustGridPanelSize(grid, MaxGridHeight);
            }

            EnableEvents = true;

        }

        /// <summary>
        /// Adjust a given grid so that its width 
        /// </summary>
        /// <param name="grid"></param>
        private void AdjustGridPanelSize(NETFlexGrid.NETFlexGrid grid, int maxHeight)
        {
            if (grid != null)
            {
                // The previous state is restored only if it was true, so a caller that disabled
                // events keeps them disabled.
                bool oldEnableEvent = EnableEvents;
                EnableEvents = false;


                Panel panel = (Panel)grid.Parent;
                // For example, with displayWidth 200 and grid.Left 12 the grid may be 184 wide. If
                // the last column ends at 250, then 250 + 10 + 12 > 200, so displayWidth grows to
                // 250 + 20 + 12 = 282 and the width limit becomes 282 - 4 - 12 = 266.
                int finalWidth = displayWidth - grid.Left - 4;

                // A maxHeight of -1 means no practical height limit, so 32767 is used.
                Size gridMaxSize = new Size(finalWidth, maxHeight == -1 ? 32767 : maxHeight);

                // If this grid will be wider than already existing space store new size
                if (grid.Cols[grid.Cols.Count - 1].Right + 10 + grid.Left > displayWidth)
                {
                    displayWidth = grid.Cols[grid.Cols.Count - 1].Right + 20 + grid.Left;
                    gridMaxSize = new Size(displayWidth - 4 - grid.Left, maxHeight == -1 ? 32767 : maxHeight);
                }

                grid.SetMaximumSize(gridMaxSize);

                grid.OnRowColChanged(0);

                // Place current (maximum) sizes in a diction
                if (!gridSizes.ContainsKey(grid))
                    gridSizes.Add(grid, grid.Size);
                else
                    gridSizes[grid] = grid.Size;

                if (oldEnableEvent)
                    EnableEvents = true;
            }
        }

        private void AddGrid()
        {
            Panel newPanel = new Panel();

            // statistics control don't flicker if all these are set. (Note! panel auto size must be set !!!!
            newPanel.AutoSize = true;
            // AutoSize with GrowAndShrink lets the panel follow its grid's size inside the flow
            // layout.
            newPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            Label newLabel = new Label();
            newLabel.Location = labelActivityTimesCaption.Location;
            newLabel.Text = ConstructGridTitle(2);
            newLabel.Width = newPanel.ClientSize.Width - newLabel.Left - 4;
            newLabel.Anchor |= AnchorStyles.Right;

            // The label must be added before the grid. GetGrid and panelTimes_Resize read each
            // extra panel's grid as Controls[1].
            newPanel.Controls.Add(newLabel);

            // NB ! saving the typegrid will force edit mode on composboxes :( so the save of updatedatatypes will fail for first two controls ->
            NETFlexGrid.NETFlexGrid newGrid = new NETFlexGrid.NETFlexGrid();
            // This is a 1x1 placeholder; FillGrid sets the real rows and columns.
            newGrid.Rows.Count = newGrid.Cols.Count = 1;
            // Copying the first column width and location from the main grid keeps extra grids
            // aligned with it.
            newGrid.Cols[0].WidthDisplay = netFlexGridTimes.Cols[0].WidthDisplay;
            newGrid.Location = netFlexGridTimes.Location;

            // Extra grids share the main grid's handlers, so their edits set Dirty and their
            // row-height changes trigger a resize.
            newGrid.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(netFlexGridTimes_CellChanged);
            newGrid.GridChanged += new C1.Win.C1FlexGrid.GridChangedEventHandler(netFlexGridTimes_GridChanged);

            newPanel.Controls.Add(newGrid);//Put the filled grid in panel for adding to flowlayoutpanel

            if (extraGrids == null)
                extraGrids = new List<Panel>();

            extraGrids.Add(newPanel);

            flowLayoutPanel1.Controls.Add(newPanel);
        }

        /// <summary>
        /// Given the output from this method grids can have different captions
        /// </summary>
        /// <param name="activityPhase"></param>
        /// <returns></returns>
        private string ConstructGridTitle(int activityPhase)
        {
            // GetGuiCaptions must return at least one entry. Phase 1 titles the main grid and
            // phase 2 titles every extra grid.
            string title = TheVehicle.GetGuiCaptions(GuiStringTypeEnum.ActivityTimeGroupTitle, actInfo, activityPhase)[0];


            // Only the Hauling and Scooping categories get a unit suffix. Tonnes always reads
            // "(ton/h)" whatever timeString is.
            switch (actInfo.ActivityCategory)
            {
                case ActivityCategoryEnum.Hauling: // Activity captions
                    switch (actInfo.ValueBasis)
                    {
                        case ValueBasisEnum.Static:
                            title += string.Format(" ({0})", timeString);
                            break;
                        case ValueBasisEnum.PerVolume:
                            title += string.Format(" ({0}/{1}3)", timeString, ModelData.Settings.SmallDistanceUnitString);
                            break;
                        case ValueBasisEnum.PerDistance:
                            title += string.Format(" ({0}/{1})", timeString, "length " + ModelData.Settings.SmallDistanceUnitString);
                            break;
                        case ValueBasisEnum.Tonnes:
                            title += string.Format(" ({0}/{1})", "ton", "h");
                            break;
                        default:
                            break;
                    }
                    break;
                case ActivityCategoryEnum.Scooping: // Function captions
                    switch (actInfo.ValueBasis)
                    {
                        case ValueBasisEnum.Static:
                            title += string.Format(" ({0})", timeString);
                            break;
                        case ValueBasisEnum.PerVolume:
                            title += string.Format(" ({0}/{1}3)", timeString, ModelData.Settings.SmallDistanceUnitString);
                            break;
                        case ValueBasisEnum.PerDistance:
                            title += string.Format(" ({0}/{1})", timeString, "length " + ModelData.Settings.SmallDistanceUnitString);
                            break;
                        case ValueBasisEnum.Tonnes:
                            title += string.Format(" ({0}/{1})", "ton", "h");
                            break;
                    }
                    break;
            }

            return title;
        }

        /// <summary>
        /// Index 0 is netFlexGridTimes, and index n is the grid in extraGrids[n - 1]. Missing
        /// panels are created in order until the index exists, so with one extra grid, GetGrid(3)
        /// adds two panels.
        /// </summary>
        private NETFlexGrid.NETFlexGrid GetGrid(int index)
        {
            if (index == 0)
                return this.netFlexGridTimes;

            //Do if not assigned create a new
            if (extraGrids != null && extraGrids.Count >= index)
                return (NETFlexGrid.NETFlexGrid)extraGrids[index - 1].Controls[1];

            do
            {// Create at least one more grid 
                AddGrid();
            }
            while (extraGrids.Count < index);

            return (NETFlexGrid.NETFlexGrid)extraGrids[index - 1].Controls[1];
        }

        #endregion Class methods

        #region Class properties

        /// <summary>
        /// A non-null extraGrids always holds at least one panel, because AddGrid adds one right
        /// after creating the list.
        /// </summary>
        public int DisplayHeight
        {
            get
            {
                if (extraGrids != null)
                    return this.extraGrids[extraGrids.Count - 1].Bottom;
                else
                    return this.panelTimes.Bottom;
            }
        }

        /// <summary>
        /// Starts at 200 and only ever grows, in AdjustGridPanelSize and in panelTimes_Resize.
        /// </summary>
        int displayWidth = 200;
        public int DisplayWidth
        {
            get
            {
                return this.displayWidth;
            }
        }

        #endregion Class properties

        #region Event handlers

        /// <summary>
        /// LoadData must have run before Load, because SetMode and PrintData read actInfo,
        /// TheVehicle and ModelData.
        /// </summary>
        private void ActivityTimesControl_Load(object sender, EventArgs e)
        {
            SetMode(Mode);
            PrintData();
            AdjustSize();
        }


        int RowHeight = -1;

        /// <summary>
        /// If sorting in grid update rowheight etc.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void netFlexGridTimes_GridChanged(object sender, C1.Win.C1FlexGrid.GridChangedEventArgs e)
        {
            // RowHeight is one field shared by every grid using this handler. The first event only
            // records the height; a later different height of row 0 resizes the sender with no
            // height limit and notifies the client.
            int newRowHeight = ((NETFlexGrid.NETFlexGrid)sender).Rows[0].HeightDisplay;
            if (RowHeight < 0)
                RowHeight = newRowHeight;
            else if (RowHeight != newRowHeight)
            {
                if (EnableEvents)
                {
                    AdjustGridPanelSize((NETFlexGrid.NETFlexGrid)sender, -1);// take largest size according to adjusted maxWidth
                    AdjustSize();
                }
            }

            // The height is recorded even while events are disabled, so a change made during
            // PrintData is not acted on later.
            RowHeight = newRowHeight;
        }

        private void netFlexGridTimes_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            OnControlValueChanged(sender, e);
        }

        /// <summary>
        /// Set Dirty if EnableEvents value is true.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnControlValueChanged(object sender, EventArgs e)
        {
            // This control only sets Dirty; it never resets it.
            if (EnableEvents)
                Dirty = true;
        }

        private void checkBoxActivityTimePerMeter_CheckedChanged(object sender, EventArgs e)
        {
            // This runs even while EnableEvents is false, so loading a checkbox value replaces the
            // caption built by ConstructGridTitle.
            if (checkBoxActivityTimePerMeter.Checked)
                labelActivityTimesCaption.Text = String.Format(MineSim.Label_MinutesPerDistance_Text, ModelData.Settings.SmallDistanceUnitString);
            else
                labelActivityTimesCaption.Text = MineSim.Label_Time_Text;

            OnControlValueChanged(sender, e);
        }

        private void panelTimes_Resize(object sender, EventArgs e)
        {
            // The control width becomes displayWidth only when it is wider. Each grid is then put
            // back to the size last stored in gridSizes.
            if (EnableEvents)
            {
                // Adjust the main displaywidth -> becomes the width of this object
                if (this.Width > displayWidth)
                    this.displayWidth = this.Width;

                // the very first time the main grid is not on place. Use this trigger to set max width in the first grid
                if (gridSizes.ContainsKey(netFlexGridTimes))
                    if (netFlexGridTimes.Size != (Size)gridSizes[netFlexGridTimes])
                        netFlexGridTimes.Size = gridSizes[netFlexGridTimes];

                // Adjust all grids

                if (extraGrids != null && extraGrids.Count > 0)
                {
                    for (int i = 0; i < extraGrids.Count; i++)
                    {
                        if (gridSizes.ContainsKey((NETFlexGrid.NETFlexGrid)extraGrids[i].Controls[1]))
                            if (extraGrids[i].Controls[1].Size != (Size)gridSizes[(NETFlexGrid.NETFlexGrid)extraGrids[i].Controls[1]])
                                extraGrids[i].Controls[1].Size = (Size)gridSizes[(NETFlexGrid.NETFlexGrid)extraGrids[i].Controls[1]];
                    }
                }
            }
        }
        #endregion Event handlers

        private void flowLayoutPanel1_Resize(object sender, EventArgs e)
        {
        }

    }
}
