/*
 * A Windows Forms user control that edits one activity: whether it needs a vehicle, its activity
 * times, drill length, interval, extra time or backfill method, loading and transport, and a
 * per-turn split for production cycles. LoadData stores the activity as a clone, or stores a list
 * for the Load handler to clone from. Once the Load event sets LoadComplete, PrintData fills the
 * controls, and the ActivityTypeToShow and ShowMode setters pick the visible panels. Change
 * handlers set Dirty, which notifies DirtyChanged subscribers only while EnableEvents is true.
 * SaveData checks the grids and writes the values into the clone or a caller's activity, exposed
 * as ModifiedActivity.
 */
#pragma warning disable IDE1006
#pragma warning disable CA1416

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using C1.Win.C1SuperTooltip;
using SyvoLia.Baseclasses;
using SimDataStorage;
using NETFlexGrid;
using ExtendedPanel;

namespace MineSimulator.ActivityProperties
{
    /// <summary>
    /// Summary description for ActivityControl.
    /// </summary>
    public class ActivityControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Subscribers are kept in ds. The setter of Dirty raises this only while EnableEvents is
        /// true.
        /// </summary>
        public event DirtyDelegate DirtyChanged
        {
            // Delegate.Combine builds a new multicast delegate and ds is replaced with it, so
            // handlers run in the order they were added, and a handler added twice runs twice.
            add { ds = (DirtyDelegate)System.Delegate.Combine(ds, value); }
            // Delegate.Remove takes out the last matching handler and returns null once none
            // remain, which is why the Dirty setter checks ds for null before invoking it.
            remove { ds = (DirtyDelegate)System.Delegate.Remove(ds, value); }
        }
        /// <summary>
        /// Backing delegate for DirtyChanged; the Dirty setter invokes it directly with no
        /// arguments.
        /// </summary>
        private DirtyDelegate ds;

        /// <summary>
        /// Assigned at the end of every SaveData call, successful or not, and null before the first
        /// call. After a successful save with a separate saveTo it is saveTo itself; after a failed
        /// check it is still the working clone.
        /// </summary>
        public Activity ModifiedActivity;

        /// <summary>
        /// Read by PrintData to choose the loading and transport mode and passed on to the loading
        /// and transport control; null is allowed and selects the single loading unit mode.
        /// </summary>
        private LocationData TheLocation = null;
        /// <summary>
        /// Recomputed by each LoadData call. It switches on the per-turn grid, the per-turn check
        /// in SaveData, and different rules for creating missing activity times.
        /// </summary>
        private bool IsProduction = false;
        /// <summary>
        /// This is false while data is loaded into the controls, so change handlers neither notify
        /// subscribers nor re-enter themselves.
        /// </summary>
        private bool EnableEvents = false;
        /// <summary>
        /// Working activity that the handlers edit. The single-activity LoadData sets a clone, the
        /// list overload leaves it unchanged, the Load handler fills it from the list only when it
        /// is null, and SaveData may repoint it at the caller's saveTo.
        /// </summary>
        private Activity TheActivity = null;
        /// <summary>
        /// Only its first item is ever read, in ActivityControl_Load, so an empty list throws there
        /// when no working activity exists yet.
        /// </summary>
        private List<Activity> ActivityList = null;
        /// <summary>
        /// Supplies the global per-turn split that LoadAmountPerTurn falls back to and that
        /// SaveAmountPerTurn compares against. A null cycle makes IsProduction false, so those
        /// production-only paths are not reached with it null.
        /// </summary>
        private ActivityCycle TheActivityCycle = null;
        /// <summary>
        /// Local part of the Dirty property. The getter ORs in the loading and transport control's
        /// own flag, so clearing this field alone may not make Dirty false.
        /// </summary>
        private bool dirty = false;
        /// <summary>
        /// Passed to the times grid builders. It also chooses the display option for the loading
        /// and transport child and the list constructor in the checkbox handler. Changing it after
        /// loading rebuilds nothing.
        /// </summary>
        private bool globalEdit = false;

        /// <summary>
        /// The LoadingTransportMode setter forwards only changed values to the child, so this
        /// starting value reaches the child only if PrintData later assigns a different one.
        /// </summary>
        private LoadingTransportModeEnum loadingTransportMode = LoadingTransportModeEnum.LocationsCanAddRocktypes;

        /// <summary>
        /// Starts as undefined so the first real type assigned in PrintData differs from it and the
        /// ActivityTypeToShow setter runs its full layout.
        /// </summary>
        private ActivityTypeEnum activityTypeToShow = ActivityTypeEnum.undefined;

        /// <summary>
        /// ShowMode reapplies its visibility rules every time it is set, even to the same value;
        /// the type setter and ShowRoundInterval also read this field.
        /// </summary>
        private ShowModeEnum showMode = ShowModeEnum.Normal;

        /// <summary>
        /// When true, the ActivityTypeToShow and ShowMode setters store their values but skip every
        /// layout step; ShowNothing replays the layout when it turns false again.
        /// </summary>
        private bool showNothing = false;

        /// <summary>
        /// Set once, in the Load handler. Setters that run earlier still change panel visibility,
        /// but the control's height is not fitted to them until then.
        /// </summary>
        private bool LoadComplete = false;
        /// <summary>
        /// Compared and refreshed in the Resize handler; the constructor seeds it with the designed
        /// width.
        /// </summary>
        private int CurrentWidth = 0;

        /// <summary>
        /// Backing value of RoundCornersForPanels; PrintData sets the property to false for
        /// production activities other than scaling aid prime.
        /// </summary>
        private bool roundCornersForPanels = true;
        /// <summary>
        /// Applied only through the PanelColor setter, so this default is not pushed into the
        /// extended panels until the property is assigned.
        /// </summary>
        private Color panelColor = Color.FromKnownColor(KnownColor.Control);

        /// <summary>
        /// Backing value of RoundedCorners; the setter turns false into rectangular corners on six
        /// of the extended panels, and the per-turn panel keeps its designed style.
        /// </summary>
        private bool roundedCorners = true;

        /// <summary>
        /// Activity times list currently shown in the grid. PrintData and the vehicle-need handlers
        /// refresh it, and the don't-need-vehicle handler hands it to ShowHideAndAdjustHeight when
        /// hiding the grid.
        /// </summary>
        private DistributionInfoList ActivityTimesUsed = null;

        /// <summary>
        /// Tracks whether the interval panel's height is counted in the control's height.
        /// ShowRoundInterval adds or removes that height only when this changes, and the interval
        /// combo handler grows the control only while it is true.
        /// </summary>
        private bool showRoundInterval = true;

        /// <summary>
        /// Set by both LoadData overloads. Unit strings, unit conversions, default distribution
        /// types and face profiles all come from here, so no handler that uses them may run before
        /// LoadData.
        /// </summary>
        protected ModelDataHolder ModelData;

        /// <summary>
        /// A value of -1 or 0 means there is no height limit.
        /// </summary>
        private int maximumHeight = -1;

        /// <summary>
        /// A value of -1 or 0 means the loading and transport panel has no height cap.
        /// </summary>
        private int maximumHeightOnLoadingTransportPanel = -1;

        #endregion Fields

        #region Control Declarations

        private CheckBox checkBoxExtra;

        /// <summary>
        /// Holds the don't-need-vehicle checkbox and radio button. ShowMode hides it in
        /// without-vehicle mode and moves sub-panel 2 up by its height.
        /// </summary>
        private Panel panelDontNeedVehicleSub1;

        /// <summary>
        /// Anchored on all four sides, so it already follows its parent's height; the parent walks
        /// in SetHeight and ShowHideAndAdjustHeight skip it for that reason.
        /// </summary>
        private Panel panelDontNeedVehicleSub2;

        private Label labelNoEditing;
        private Panel panelExtraCheckbox;
        private ExtendedPanel.ExtendedPanel extendedPanelExtraCheckbox;
        private Panel panelLoadingTransport;
        private ExtendedPanel.ExtendedPanel extendedPanelLoadingTransport;
        private Panel panelDontNeedVehicle;
        private ExtendedPanel.ExtendedPanel extendedPanelDontNeedVehicle;
        private CheckBox checkBoxActivityDontNeedVehicle;
        /// <summary>
        /// Designed with only the header row. A row count of 1 is how ShowHideAndAdjustHeight knows
        /// the table still has to be built.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGridActivityTimes2;
        private Label labelTime2;
        private C1NumericEdit textBoxDrillLength;
        private Label labelDrillLength;
        private RadioButton radioButtonDontNeedVehicle;
        private CheckBox checkBoxTimePerDistance2;
        private Panel panelRound;
        private ExtendedPanel.ExtendedPanel extendedpanelRound;
        private Panel panelExtraTime;
        private ExtendedPanel.ExtendedPanel extendedPanelExtraTime;
        private Label labelExtraTime;
        private C1NumericEdit textBoxExtraTime;
        /// <summary>
        /// Anchored on all sides inside panelNeedVehicle, so the parent walks skip it and let it
        /// follow its parent.
        /// </summary>
        private ExtendedPanel.ExtendedPanel extendedPanelNeedVehicle;
        private Panel panelNeedVehicle;
        private RadioButton radioButtonNeedVehicle;
        private ComboBox comboBoxIntervalType;
        private Label labelIntervalType;
        /// <summary>
        /// Interval editor currently hosted in the interval panel. Each change of interval type
        /// removes it and swaps its height for the new editor's height.
        /// </summary>
        private Control ShownIntervalControl;
        private ComboBox comboBoxExtraValue;
        private Panel panelAmountPerTurn;
        private ExtendedPanel.ExtendedPanel extendedPanelAmountPerTurn;
        private Label labelAmountPerTurnCation;
        /// <summary>
        /// Per-turn split grid: column 1 holds integer percentages and column 2 hosts owner-drawn
        /// remove buttons as child controls. Its Tag is set once it is edited, which is what makes
        /// SaveData verify the split.
        /// </summary>
        private NETFlexGrid.NETFlexGrid netFlexGridAmountPerTurn;
        /// <summary>
        /// Supplies the remove button image, taken from index 0.
        /// </summary>
        private ImageList imageList1;
        private Button buttonReset;
        private IContainer components;
        private C1SuperTooltip c1SuperTooltip1;
        /// <summary>
        /// Child editor for loading and transport. Its DirtyChanged event feeds DirtyCallback, and
        /// its SizeChanged event resizes the panels around it.
        /// </summary>
        private LoadingTransportControl loadingTransportControl1;

        #endregion Control Declarations
        public ActivityControl()
        {
            this.InitializeComponent();

            // Initial value for the width check in the Resize handler.
            CurrentWidth = this.Width;

            // With SupportsTransparentBackColor set, Windows Forms accepts a BackColor whose alpha
            // is below 255 instead of throwing.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// Colors the control and its outer panels from the shared data storage and sets the drill
        /// length caption for the given type. ModelData must be set first, because the caption is
        /// formatted with its small distance unit.
        /// </summary>
        private void Init(ActivityTypeEnum type)
        {
            // The BackColor override copies this color into all seven outer panels. Six of them
            // are then recolored with the frame color below, so only the per-turn panel keeps the
            // background color.
            this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            this.panelDontNeedVehicle.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
            this.panelExtraCheckbox.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
            this.panelExtraTime.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
            this.panelLoadingTransport.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
            this.panelNeedVehicle.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
            this.panelRound.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;


            // Continuous drilling labels the length as an advance length; other types label it as
            // a boom length.
            if (type == ActivityTypeEnum.ContinuousDrill)
            {
                labelDrillLength.Text = string.Format(MineSim.Label_ContinuousMiningAdvanceLength, ModelData.Settings.SmallDistanceUnitString);
            }
            else
            {
                labelDrillLength.Text = string.Format(MineSim.Label_BoomLength_Text, ModelData.Settings.SmallDistanceUnitString);
            }
        }

        /// <summary>
        /// Prepares the control to edit a copy of one activity; nothing reaches the caller's object
        /// until SaveData writes into a saveTo. If the Load event has already run, the controls are
        /// filled at once.
        /// </summary>
        public void LoadData(ActivityCycle al, Activity act, LocationData loc, ModelDataHolder modelData)
        {
            this.ModelData = modelData;
            // Events stay off so filling the controls notifies no subscriber. PrintData turns them
            // back on and clears the dirty flag the fill leaves behind. Before Load they stay off
            // until the Load handler's PrintData call.
            this.EnableEvents = false;

            // The activity is cloned so edits leave the caller's object untouched until SaveData.
            TheActivity = (Activity)Cloner.Clone(act);
            // The cycle's list type decides production mode a few lines down, and the cycle is
            // kept for the per-turn split.
            TheActivityCycle = al;
            TheLocation = loc;
            // A null cycle always counts as non-production.
            IsProduction = (al != null && al.ActivityListType == ActivityCycle.ActivityListTypeEnum.production);

            // The caption and tooltip use the boom length texts for every type; the
            // ActivityTypeToShow setter later decides whether the label is visible at all.
            labelDrillLength.Text = string.Format(MineSim.BoomLengthProperty_Text, this.ModelData.Settings.SmallDistanceUnitString);
            this.c1SuperTooltip1.SetToolTip(labelDrillLength, MineSim.BoomLengthProperty_Tooltip_Text);

            // Returns immediately before the Load event; after it, every control is filled from
            // the clone just made.
            this.PrintData();
        }

        /// <summary>
        /// Prepares the control for a list of activities, of which only the first is edited. A
        /// working activity left by an earlier call is kept, because the Load handler clones from
        /// the list only when TheActivity is null.
        /// </summary>
        public void LoadData(ActivityCycle al, List<Activity> actList, LocationData loc, ModelDataHolder modelData)
        {
            this.ModelData = modelData;
            this.EnableEvents = false;

            // The list is only stored. The Load handler edits a clone of its first item.
            ActivityList = actList;
            TheActivityCycle = al;
            TheLocation = loc;
            IsProduction = (al != null && al.ActivityListType == ActivityCycle.ActivityListTypeEnum.production);

            labelDrillLength.Text = string.Format(MineSim.BoomLengthProperty_Text, this.ModelData.Settings.SmallDistanceUnitString);
            this.c1SuperTooltip1.SetToolTip(labelDrillLength, MineSim.BoomLengthProperty_Tooltip_Text);

            // Before Load this does nothing. After Load it shows whatever working activity already
            // exists, since this overload sets none.
            this.PrintData();
        }

        /// <summary>
        /// Save data to activity. If saveTo is specified the data will also be copied there.
        /// </summary>
        /// <param name="saveTo"></param>
        public bool SaveData(Activity saveTo, out string error)
        {
            // Returns true when nothing was dirty or when every check passed. On failure, error
            // holds a message for each failed check of that pass, and that pass writes nothing.
            bool saved = true;
            // Becomes true once the values sit in the final target: there is no saveTo, or
            // TheActivity already is saveTo. A false saved also ends the loop.
            bool internalTable = false;
            error = "";
            // Receives each verifier's message before it is appended to error.
            string verifyError = "";

            NETFlexGrid.NETFlexGrid gridActTimes;

            gridActTimes = this.netFlexGridActivityTimes2;

            // A clean control skips every check and write, so saveTo stays untouched even when one
            // is given.
            if (this.Dirty)
            {
                // The first pass writes the edits into the clone. If saveTo is a different object,
                // the clone's fields are copied to it and TheActivity becomes saveTo, so a second
                // pass writes the grid values straight into saveTo. The loop ends once TheActivity
                // is the target or a check fails.
                while (!internalTable && saved != false)
                {
                    // Read again on each pass, because on the second pass TheActivity is saveTo.
                    DistributionInfoList distInfoList = TheActivity.ActivityTimes;

                    // A null times list skips this check entirely.
                    if (distInfoList != null && !GridUtil.VerifyActivityTable(gridActTimes, distInfoList.UseFaceProfiles, out verifyError))
                    {
                        // Messages accumulate, so the times check and the per-turn check can both
                        // report in one call.
                        error += "Activity times table has some invalid value:\n" + verifyError + "\n";
                        saved = false;
                    }

                    // The per-turn split is checked only after the grid was touched.
                    // ControlValueChanged and buttonReset_Click mark that by setting the grid's
                    // Tag.
                    if (IsProduction && this.netFlexGridAmountPerTurn.Tag != null &&
                        !(VerifyAmountPerTurn(out verifyError)))
                    {
                        error += verifyError;
                        saved = false;
                    }

                    // Everything below writes into TheActivity, which is the clone on the first
                    // pass and saveTo on the second.
                    if (saved)
                    {
                        // Should vehicle be activated.

                        bool areVehiclesNeeded = true;

                        // This tests the shown type rather than TheActivity.Type; PrintData sets
                        // the shown type from the loaded activity's type.
                        if (activityTypeToShow == ActivityTypeEnum.LoadingTransport ||
                            activityTypeToShow == ActivityTypeEnum.LoadingBackfill)
                        {
                            // For these two types the radio button is hidden, and the checkbox
                            // decides whether a vehicle is needed.
                            areVehiclesNeeded = !this.checkBoxActivityDontNeedVehicle.Checked;
                        }
                        else
                        {
                            // For every other type the need-vehicle radio decides; the radio
                            // handlers keep the two radios opposite.
                            areVehiclesNeeded = this.radioButtonNeedVehicle.Checked;
                        }

                        TheActivity.AreVehiclesNeeded = areVehiclesNeeded;

                        // Other types keep the basis already on the activity, which the
                        // per-distance checkbox handler updates as the box changes.
                        if (TheActivity.Type == ActivityTypeEnum.ScalingWork ||
                            TheActivity.Type == ActivityTypeEnum.Compacting)
                        {
                            if (TheActivity.Type == ActivityTypeEnum.Compacting)
                            {
                                TheActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.PerResidueLength;
                            }
                            else if (this.checkBoxTimePerDistance2.Checked)
                            {
                                TheActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.PerDistance;
                            }
                            else
                            {
                                TheActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.PerActivity;
                            }
                        }

                        if (TheActivity.Type == ActivityTypeEnum.LoadingBackfill)
                        {
                            // The combo holds BackfillMethodInfo items only after PrintData has
                            // filled it for a LoadingBackfill activity.
                            TheActivity.Value = (int)((BackfillMethodInfo)comboBoxExtraValue.SelectedItem).Method;
                        }

                        // The grid is saved with the time basis chosen just above. The 60 matches
                        // the value passed when PrintData and ShowHideAndAdjustHeight built the
                        // table.
                        GridUtil.SaveActivityTable(ModelData.Settings, netFlexGridActivityTimes2,
                            TheActivity.ActivityTimeBasis, 60, null);

                        // The box value is scaled by 60 when stored. Example: 2.5 becomes 150.
                        TheActivity.ExtraTime = System.Convert.ToDouble(this.textBoxExtraTime.Value) * 60;

                        // Only face and continuous drilling store a drill length; for other types
                        // the hidden box is ignored.
                        if (TheActivity.Type == ActivityTypeEnum.Face ||
                            TheActivity.Type == ActivityTypeEnum.ContinuousDrill)
                        {
                            // The box is in the model's small distance unit and is stored in
                            // meters.
                            TheActivity.DrillLengthWithoutVehicle = ModelData.Settings.Convert2MetersFromSmallDistance(System.Convert.ToDouble(this.textBoxDrillLength.Value));
                        }

                        // Truck loading is the only type with its own save step here.
                        switch (TheActivity.Type)
                        {
                            case ActivityTypeEnum.LoadingTransport:
                                // The child's data is saved and its list cloned into LTInfo only
                                // when the child reports changes; otherwise LTInfo keeps its
                                // loaded value.
                                if (loadingTransportControl1.Dirty)
                                {
                                    // Its out parameter replaces error. This point is reached only
                                    // when every check in this pass passed, so error is still
                                    // empty here.
                                    loadingTransportControl1.SaveData(out error);
                                    TheActivity.LTInfo = (LoadingTransportInfoList)Cloner.Clone(loadingTransportControl1.LtList);
                                }
                                break;
                        }

                        // Runs on every pass and rebuilds AmountPerTurnInPercent from the grid,
                        // possibly as null.
                        if (IsProduction)
                            this.SaveAmountPerTurn(TheActivity);

                        // With no saveTo, the working clone is the final target and the loop ends
                        // after one pass.
                        if (saveTo != null)
                        {
                            if (TheActivity != saveTo)
                            {
                                // These six fields are copied by hand. The fields set directly in
                                // this block reach saveTo because the second pass writes them
                                // again.
                                saveTo.ActivityTimes = TheActivity.ActivityTimes;
                                saveTo.Interval = TheActivity.Interval;
                                saveTo.Chans2PerformActivity = TheActivity.Chans2PerformActivity;
                                saveTo.AlwaysDoUndoneLength = TheActivity.AlwaysDoUndoneLength;
                                saveTo.IntervalType = TheActivity.IntervalType;
                                saveTo.LTInfo = TheActivity.LTInfo;
                                // The per-turn split from the first pass is kept across the
                                // switch, so saveTo carries it even if the second pass leaves it
                                // unchanged.
                                int[] permitTemp = TheActivity.AmountPerTurnInPercent;
                                // From here TheActivity is the caller's object. The next pass
                                // repeats the checks and writes against it, and then the
                                // equal-reference branch ends the loop.
                                TheActivity = saveTo;
                                TheActivity.AmountPerTurnInPercent = permitTemp;
                            }
                            else
                            {
                                internalTable = true;
                            }
                        }
                        else
                        {
                            internalTable = true;
                        }
                    }
                }
            }

            // This is the activity that holds the saved values: saveTo when one was given,
            // otherwise the working clone. When nothing was dirty it is the unchanged clone.
            ModifiedActivity = TheActivity;

            return saved;
        }

        #region Streaming

        /// <summary>
        /// Has the Comparison&lt;LocationInfo&gt; shape, so it can be passed to
        /// List&lt;LocationInfo&gt;.Sort to order locations by name.
        /// </summary>
        public static int LocInfoComparer(LocationInfo loc1, LocationInfo loc2)
        {
            // This compares names with string.CompareTo, which is culture-sensitive. A null Name
            // on the first item throws.
            return loc1.Name.CompareTo(loc2.Name);
        }

        #endregion

        #region LoadingTransport

        /// <summary>
        /// Passes the mode to the loading and transport child control. Any size change the child
        /// makes reaches the panels through loadingTransportControl1_SizeChanged.
        /// </summary>
        private void SetLoadingAndTransportMode(LoadingTransportModeEnum mode)
        {
            int preHeight = this.extendedPanelLoadingTransport.Height;

            this.loadingTransportControl1.LoadingTransportMode = mode;

            preHeight -= this.extendedPanelLoadingTransport.Height;

            preHeight = -preHeight;
        }

        #endregion LoadingTransport

        /// <summary>
        /// Fills the controls from the working activity and lays them out. The order matters. The
        /// shown type is set first, so its setter builds the panels and interval choices. The
        /// vehicle state then decides the times grid, and the per-type sections follow. Selecting
        /// the interval type last builds its editor. Events stay off until the end.
        /// </summary>
        private void PrintData()
        {
            // Before the Load event this does nothing. LoadData only stores its arguments, and
            // ActivityControl_Load calls this again once LoadComplete is set.
            if (TheActivity != null && LoadComplete)
            {
                if (showMode == ShowModeEnum.DestinationsOnly)
                {
                    this.panelRound.Visible = false;
                }

                // The times grid starts hidden and its height is taken off the panel. The height
                // is added back below when the grid is built.
                this.netFlexGridActivityTimes2.Visible = false;
                this.panelDontNeedVehicle.Height -= this.netFlexGridActivityTimes2.Height;

                // This runs the type setter's layout, whose time label code reads TheActivity, so
                // the working activity must be set by now.
                ActivityTypeToShow = TheActivity.Type;

                int preHeight = 0;

                // Only the two loading types choose a mode; any other type keeps the current one.
                switch (TheActivity.Type)
                {
                    case ActivityTypeEnum.LoadingTransport:
                        // With no location, the single loading unit mode is used.
                        if (TheLocation != null)
                        {
                            // Rock types can be added only when the location allows receiving the
                            // rock type at index 2.
                            if (TheLocation.AllowedRockTypeToRecieve[2])
                            {
                                LoadingTransportMode = LoadingTransportModeEnum.MixedLoadingAndTransport;
                            }
                            else
                            {
                                LoadingTransportMode = LoadingTransportModeEnum.OneLoadingUnitAndTransportEfficiency;
                            }
                        }
                        else
                        {
                            LoadingTransportMode = LoadingTransportModeEnum.OneLoadingUnitAndTransportEfficiency;
                        }
                        break;
                    case ActivityTypeEnum.LoadingBackfill:
                        // Backfill loading uses the mode that hides loading time.
                        LoadingTransportMode = LoadingTransportModeEnum.DontShowLoadingTime;
                        break;
                }

                // Setting these raises CheckedChanged only when the value changes. The handlers
                // mark the flag but notify nobody, because events are off.
                if (TheActivity.AreVehiclesNeeded)
                {
                    this.checkBoxActivityDontNeedVehicle.Checked = false;
                    this.radioButtonNeedVehicle.Checked = true;
                }
                else
                {
                    this.checkBoxActivityDontNeedVehicle.Checked = true;
                    this.radioButtonDontNeedVehicle.Checked = true;
                }

                // Set before the direct handler call below, whose chain may pass it along when
                // hiding the grid.
                ActivityTimesUsed = TheActivity.ActivityTimes;

                // This is called directly because CheckedChanged fires only on a change, and the
                // panel state must match the loaded activity either way.
                radioButtonNeedVehicle_CheckedChanged(radioButtonNeedVehicle, null);

                // When no vehicle is needed, the table is built here from the activity's times,
                // whatever the handlers already did.
                if (!TheActivity.AreVehiclesNeeded)
                {
                    preHeight = this.netFlexGridActivityTimes2.Height;

                    // The same arguments as in ShowHideAndAdjustHeight are used, so both paths
                    // build the table the same way.
                    SyvoLia.Baseclasses.GridUtil.CreateActivityTimeTable(ModelData, netFlexGridActivityTimes2, ActivityTimesUsed,
                        TheActivity.ActivityTimeBasis, true, 60, globalEdit, null);

                    // resize

                    if (ActivityTimesUsed == null)
                    {
                        preHeight = -preHeight;
                    }
                    else
                    {
                        // The grid is capped to fit all rows. Example: 3 rows at 19 px give a
                        // maximum height of 67.
                        this.netFlexGridActivityTimes2.SetMaximumSize(new Size(this.netFlexGridActivityTimes2.Width + 4, this.netFlexGridActivityTimes2.Rows[0].HeightDisplay * this.netFlexGridActivityTimes2.Rows.Count + 10));
                        // The grid's height is read after this call, so the panel follows whatever
                        // size the grid settles on.
                        this.netFlexGridActivityTimes2.OnRowColChanged(0);

                        // The panel grows by the grid's net height change.
                        preHeight = this.netFlexGridActivityTimes2.Height - preHeight;

                        this.panelDontNeedVehicle.Height += preHeight;
                    }


                    if (TheActivity.Type == ActivityTypeEnum.ScalingWork)
                    {
                        this.checkBoxTimePerDistance2.Checked = (TheActivity.ActivityTimeBasis ==
                            Activity.ActivityTimeTypeEnum.PerDistance);
                        this.checkBoxTimePerDistance2_CheckedChanged(null, null);
                    }
                }

                if (TheActivity.Type == ActivityTypeEnum.Face ||
                    TheActivity.Type == ActivityTypeEnum.ContinuousDrill)
                {
                    // A zero or negative stored length shows the default face drill length,
                    // converted to the small distance unit.
                    if (TheActivity.DrillLengthWithoutVehicle > 0)
                    {
                        this.textBoxDrillLength.Value = ModelData.Settings.Convert2SmallDistanceFromMeters(TheActivity.DrillLengthWithoutVehicle);
                    }
                    else
                    {
                        this.textBoxDrillLength.Value = ModelData.Settings.Convert2SmallDistanceFromMeters(Activity.DefaultFaceDrillLength);
                    }
                }

                if (TheActivity.Type == ActivityTypeEnum.LoadingTransport)
                {
                    // Runs after the mode has been chosen above, because FillLoadingTransport
                    // passes that mode to the child.
                    FillLoadingTransport();
                }

                if (IsProduction)
                {
                    // Only these five types show the split.
                    if (TheActivity.Type == ActivityTypeEnum.ScalingWork ||
                        TheActivity.Type == ActivityTypeEnum.FaceTimeNonDrill ||
                        TheActivity.Type == ActivityTypeEnum.RoofSupport ||
                        TheActivity.Type == ActivityTypeEnum.FaceOverride ||
                        TheActivity.Type == ActivityTypeEnum.VentilationWaitingTime)
                    {
                        this.panelAmountPerTurn.Visible = true;

                        // The per-turn panel was hidden at design time, so the control grows by
                        // its height when the panel is shown.
                        this.Height += this.panelAmountPerTurn.Height;

                        // A null stored split shows the cycle's split with the global caption.
                        this.LoadAmountPerTurn(TheActivityCycle, TheActivity.AmountPerTurnInPercent);
                    }
                }
                
                // Selecting the matching item raises SelectedIndexChanged, which builds the
                // matching interval editor and stores the type. With no match, the combo keeps its
                // current selection.
                for (int i = 0; i < this.comboBoxIntervalType.Items.Count; i++)
                {
                    if (((IntervalTypeInfo)this.comboBoxIntervalType.Items[i]).IntervalType == TheActivity.IntervalType)
                    {
                        this.comboBoxIntervalType.SelectedIndex = i;
                        break;
                    }
                }

                if (IsProduction)
                {
                    // In production, the extra time panel is kept only for ventilation waiting,
                    // overriding what the type setter chose.
                    if (TheActivity.Type != ActivityTypeEnum.VentilationWaitingTime)
                    {
                        this.panelExtraTime.Visible = false;
                    }

                    // The property setter hides the interval panel, so production activities other
                    // than scaling aid prime show no interval settings.
                    if (TheActivity.Type != ActivityTypeEnum.ScalingAidPrime)
                    {
                        this.RoundCornersForPanels = false;
                    }

                    // A production activity with no times gets an empty per-activity list that
                    // uses the model's default distribution type.
                    if (TheActivity.ActivityTimes == null)
                    {
                        // This runs after the controls were filled, so a grid built above for this
                        // activity saw the null list.
                        TheActivity.ActivityTimes = new DistributionInfoList(ValueBasisEnum.PerActivity);
                        TheActivity.ActivityTimeType = (DistributionInfo.DistributionEnum)ModelData.Settings.WorkTimeDistributionType;
                    }
                }

                // Backfill loading reuses the extra time panel: the number box is hidden and a
                // combo of backfill methods is shown in its place.
                if (TheActivity.Type == ActivityTypeEnum.LoadingBackfill)
                {
                    labelExtraTime.Text = "Backfill method:";
                    panelExtraTime.Visible = true;
                    textBoxExtraTime.Visible = false;
                    comboBoxExtraValue.Visible = true;

                    List<BackfillMethodInfo> value = new List<BackfillMethodInfo>();

                    int i = 0;
                    int setIndex = 0;
                    // The combo lists every backfill method, with captions from the resource key
                    // BackfillMethod_<name>. If the stored Value matches none, the first method is
                    // selected.
                    foreach (BackfillMethodEnum method in Enum.GetValues(typeof(BackfillMethodEnum)))
                    {
                        value.Add(new BackfillMethodInfo(method, SimDataStorage.DataStorage.LanguageResource.GetString(string.Format("BackfillMethod_{0}", method))));

                        if (TheActivity.Value == (int)method)
                        {
                            setIndex = i;
                        }
                        i++;
                    }

                    // DisplayMember is set before binding, so the items show their method name
                    // from the start.
                    comboBoxExtraValue.DisplayMember = "MethodName";

                    // Binding and then selecting raise SelectedIndexChanged, which marks the
                    // control dirty; the flag is cleared a few lines down.
                    comboBoxExtraValue.DataSource = value;

                    // SaveData reads this selection back as the activity's Value.
                    comboBoxExtraValue.SelectedIndex = setIndex;
                }

                // The box shows the stored extra time divided by 60, so a stored 150 appears as
                // 2.5. SaveData multiplies by 60 again.
                this.textBoxExtraTime.Value = (TheActivity.ExtraTime / 60);

                // Filling the controls above ran their change handlers, so the flag is cleared
                // once loading is done.
                this.dirty = false;

                // From here on, change handlers notify DirtyChanged subscribers.
                this.EnableEvents = true;

                SetHeight();
            }
        }

        private bool ShallActivateVehicleNeeded()
        {
            // Only truck loading returns true.
            switch (TheActivity.Type)
            {
                case ActivityTypeEnum.LoadingTransport:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sizes the control to its lowest visible panel. When a positive maximum is exceeded and
        /// the activity times grid is showing, the overflow is taken out of the grid and its
        /// ancestors. When the grid is hidden, the control gets the full height even above the
        /// maximum.
        /// </summary>
        public void SetHeight()
        {
            if (LoadComplete)
            {
                // calculate new height based on the lowest control in the dialog 

                int calculatedHeight = 0;

                // Every direct child is cast to Panel, so adding a non-Panel child to this control
                // would throw here and in the Resize handler.
                foreach (Panel ctrl in this.Controls)
                {
                    // Only visible panels count; with none visible, the height becomes 0.
                    if (ctrl.Visible && ctrl.Bottom > calculatedHeight)
                    {
                        calculatedHeight = ctrl.Bottom;
                    }
                }

                // A maximum of 0 or less means no cap.
                if (maximumHeight > 0 && calculatedHeight > maximumHeight)
                {
                    NETFlexGrid.NETFlexGrid grid1 = null;

                    if (netFlexGridActivityTimes2.Visible == true)
                    {
                        grid1 = netFlexGridActivityTimes2;
                    }
                    else
                    {
                        grid1 = null;
                    }

                    bool stopAtMine = false;

                    if (grid1 != null)
                    {
                        // diff is how far the lowest panel reaches past the maximum.
                        int diff = calculatedHeight - maximumHeight;

                        Control ctrl = grid1;

                        // This walks from the grid up through its parents, shrinking each one by
                        // the overflow, and includes this control itself before stopping. The
                        // skipped panels are anchored Top and Bottom, so they already follow their
                        // parent's height.
                        while (ctrl != null)
                        {
                            if (ctrl != panelDontNeedVehicleSub2 &&
                                ctrl != extendedPanelDontNeedVehicle &&
                                ctrl != extendedPanelNeedVehicle)
                            {
                                // Each resized ancestor, this control included, loses the same
                                // overflow, so they stay in line with the shrunken grid.
                                ctrl.Height -= diff;
                            }

                            ctrl = ctrl.Parent;

                            if (stopAtMine) { ctrl = null; }
                            // The stop flag is raised on reaching this control, so this control is
                            // resized too and the walk then ends instead of climbing into the
                            // form.
                            if (this == ctrl) { stopAtMine = true; }
                        }

                        // The grid's maximum is refitted to its parent's client width minus 16 and
                        // to its new height, so it keeps the trimmed size.
                        grid1.SetMaximumSize(new Size(((NETFlexGrid.NETFlexGrid)grid1).Parent.ClientSize.Width - 16, ((NETFlexGrid.NETFlexGrid)grid1).Height));
                        grid1.OnRowColChanged(0);

                        // The 8 pixels are extra margin. Example: lowest panel bottom 700 and
                        // maximum 600 give diff 100 and a final height of 592.
                        calculatedHeight -= diff + 8;
                    }
                }

                this.Height = calculatedHeight;
            }
        }

        /// <summary>
        /// Enable/disable all controls on specified control.
        /// </summary>
        /// <param name="main"></param>
        /// <param name="enable"></param>
        private void SetEnable(Control main, bool enable)
        {
            // Containers are recursed into and left enabled; only controls with no children are
            // switched. A container's own Enabled state is never changed here.
            foreach (Control ctrl in main.Controls)
            {
                if (ctrl.Controls.Count > 0)
                {
                    SetEnable(ctrl, enable);
                }
                else
                {
                    ctrl.Enabled = enable;
                }
            }
        }

        /// <summary>
        /// Callback to controls that tells that dirty has changed.
        /// </summary>
        private void DirtyCallback()
        {
            // Handed to each interval editor and subscribed to the loading and transport child, so
            // their edits go through Dirty and notify subscribers while events are on.
            this.Dirty = true;
        }

        /// <summary>
        /// Resets the tag for given control collection
        /// </summary>
        /// <param name="ctr"></param>
        private void ResetTAG(Control.ControlCollection ctr)
        {
            foreach (Control ctrl in ctr)
            {
                // The amount-per-turn grid is treated as a leaf. Its children are the remove
                // buttons, and their Tag holds the cell position that the click handler reads.
                if (ctrl.Controls.Count > 0 && ctrl != this.netFlexGridAmountPerTurn)
                {
                    ResetTAG(ctrl.Controls);
                }
                else
                {
                    // For the per-turn grid this clears the edit mark that makes SaveData verify
                    // the split.
                    ctrl.Tag = null;
                }
            }
        }

        /// <summary>
        /// Load amount per turn data from activity cycle to amount per turn grid
        /// </summary>
        /// <param name="al"></param>
        /// <param name="amountPerTurn"></param>
        private void LoadAmountPerTurn(ActivityCycle al, int[] amountPerTurn)
        {
            // The caller's event state is saved here and restored at the end, so this can run both
            // during loading and from the reset button.
            bool startEnabled = this.EnableEvents;

            this.EnableEvents = false;

            // The grid is capped at 200 by 75, so further turns scroll instead of growing the
            // panel.
            this.netFlexGridAmountPerTurn.SetMaximumSize(new System.Drawing.Size(200, 75));

            // The grid's height before filling, used afterward to resize the panel and the
            // control.
            int preHeight = this.netFlexGridAmountPerTurn.Height;

            // A null split means the activity inherits the cycle's global split, and the caption
            // says so.
            if (amountPerTurn == null)
            {
                labelAmountPerTurnCation.Text = MineSim.ActivityControl_AmountPerTurn_Global_Text;
                // The cycle is read without a null check. Both callers reach here only in
                // production, and IsProduction is false for a null cycle.
                amountPerTurn = al.AmountPerTurnInPercent;
            }
            else
            {
                labelAmountPerTurnCation.Text = MineSim.ActivityControl_AmountPerTurn_Text;
            }

            if (amountPerTurn != null)
            {
                // One header row plus one row per stored value.
                this.netFlexGridAmountPerTurn.Rows.Count = amountPerTurn.Length + 1;

                // start adding data to the grid
                int sum = 0;
                // Row 0 is the header, so value i goes to row i + 1.
                for (int i = 0; i < amountPerTurn.Length; i++)
                {
                    PrintAmountPerTurnRow(amountPerTurn[i], this.netFlexGridAmountPerTurn.Rows[i + 1]);

                    sum += amountPerTurn[i];
                }

                // An unfinished split gets an empty row for the rest. Example: {60, 30} fills rows
                // 1 and 2, and row 3 is left empty.
                if (sum < 100)
                {
                    // This is the trailing empty row that RecalculateAmountPerTurn and
                    // SaveAmountPerTurn expect below an unfinished split.
                    this.netFlexGridAmountPerTurn.Rows.Add();
                }
            }
            else
            {
                // When neither the activity nor the cycle has a split, one turn of 100 percent is
                // shown.
                this.netFlexGridAmountPerTurn.Rows.Count = this.netFlexGridAmountPerTurn.Rows.Fixed + 1;

                PrintAmountPerTurnRow(100,
                    this.netFlexGridAmountPerTurn.Rows[1]);
            }

            // Captions are renumbered after the row count is final, as Turn 1, Turn 2 and so on.
            PrintAmountPerTurnCaptions();

            this.netFlexGridAmountPerTurn.OnRowColChanged(0);

            // The panel and the control follow the grid's net height change.
            preHeight = this.netFlexGridAmountPerTurn.Height - preHeight;

            this.panelAmountPerTurn.Height += preHeight;
            this.Height += preHeight;

            // Restores the state saved at the start rather than forcing events on.
            this.EnableEvents = startEnabled;
        }

        /// <summary>
        /// Save amount per turn information from the amount per turn grid
        /// </summary>
        /// <param name="act"></param>
        private void SaveAmountPerTurn(Activity act)
        {
            // Count number of items

            int count = this.netFlexGridAmountPerTurn.Rows.Count - 1;

            // The count excludes the header row and an empty trailing row. Example: 4 rows with
            // the last one empty gives 2 values.
            if (this.netFlexGridAmountPerTurn[this.netFlexGridAmountPerTurn.Rows.Count - 1, 1] == null)
                count--;

            // The split is rebuilt from the grid on every call. Column 1 of rows 1 to count holds
            // the values, and an empty cell converts to 0.
            act.AmountPerTurnInPercent = new int[count];

            // Only an empty split, or a single-turn split of exactly 100, can be reduced to null
            // below; any longer split is stored as entered.
            int sum = 0;

            for (int i = 0; i < count; i++)
            {
                act.AmountPerTurnInPercent[i] = System.Convert.ToInt32(this.netFlexGridAmountPerTurn[i + 1, 1]);
                sum += act.AmountPerTurnInPercent[i];
            }

         
                // No rows stores null, meaning the activity uses the cycle's split.
                if (count == 0)
                {
                    act.AmountPerTurnInPercent = null;
                    return;
                }
                // Check if equal to 100 and equal to global values 

                if (sum == 100 && count == 1)
                {
                    // A single turn of 100 percent stores null when the cycle has no split, which
                    // matches what LoadAmountPerTurn shows for an empty split.
                    if (TheActivityCycle.AmountPerTurnInPercent == null)
                    {
                        act.AmountPerTurnInPercent = null;
                        return;
                    }

                    bool equalToGlobals = false;

                    // The arrays must be the same length; with one activity value, this means the
                    // cycle also has one turn.
                    if (TheActivityCycle.AmountPerTurnInPercent.Length == act.AmountPerTurnInPercent.Length)
                    {
                        equalToGlobals = true;

                        // Each cycle value is looked for anywhere in the activity's array, so
                        // order is not compared.
                        for (int i = 0; equalToGlobals && i < TheActivityCycle.AmountPerTurnInPercent.Length; i++)
                        {
                            int j = 0;

                            // This is a linear search for the global value in the activity's
                            // array. The body is empty on purpose, and j ends at the array length
                            // when the value is not found.
                            for (; j < act.AmountPerTurnInPercent.Length && act.AmountPerTurnInPercent[j] != TheActivityCycle.AmountPerTurnInPercent[i]; j++) ;

                            if (j >= act.AmountPerTurnInPercent.Length)
                            {
                                equalToGlobals = false;
                                break;
                            }
                        }
                    }

                    // Example: a cycle split of {100} and a single 100 in the grid store null. A
                    // cycle split of {50, 50} keeps the activity's {100}, because the lengths
                    // differ.
                    if (equalToGlobals)
                    {
                        act.AmountPerTurnInPercent = null;
                        return;
                    }
                }
            
        }

        /// <summary>
        /// Verify the amount per turn table
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        private bool VerifyAmountPerTurn(out string error)
        {
            // Returns true only when the data rows add up to exactly 100; error is then empty.
            error = "";
            int sum = 0;

            // Empty cells count as 0, because Convert.ToInt32 of null returns 0. Example: 60 + 40
            // passes, while 60 + 30 gives 90 and fails.
            for (int i = this.netFlexGridAmountPerTurn.Rows.Fixed; i < this.netFlexGridAmountPerTurn.Rows.Count; i++)
            {
                sum += System.Convert.ToInt32(netFlexGridAmountPerTurn[i, 1]);
            }

            if (sum != 100)
            {
                error = "The amount per turn doesn't add up to 100. All numbers added must become 100!\n";
            }

            if (error == "")
                return true;

            return false;
        }

        /// <summary>
        /// Set captions on amount per turn table
        /// </summary>
        private void PrintAmountPerTurnCaptions()
        {
            // Row 0 is the header, so row i is turn i.
            for (int i = 1; i < this.netFlexGridAmountPerTurn.Rows.Count; i++)
            {
                this.netFlexGridAmountPerTurn.Rows[i].Caption = string.Format("Turn {0}", i);
            }
        }

        /// <summary>
        /// Print row to the amount per turn table
        /// </summary>
        /// <param name="amountPerTurn"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private void PrintAmountPerTurnRow(int amountPerTurn, Row row)
        {
            // The RowInfo, which later holds the row's remove button, is created only once per
            // row; later calls only rewrite the value.
            if (row.UserData == null)
            {
                RowInfo ri = new RowInfo(amountPerTurn);

                row.UserData = ri;
            }

            // Column 1 holds the percentage; column 2 is the owner-drawn remove button.
            row[1] = amountPerTurn;
        }

        /// <summary>
        /// Remove row from amount per turn table
        /// </summary>
        /// <param name="row"></param>
        private void RemoveAmountPerTurnRow(int row)
        {
            // Removes a per-turn row, its remove button and the height it took, then renumbers the
            // captions.
            int preHeight = this.netFlexGridAmountPerTurn.Height;
            // The RowInfo is read before removal, because the button to drop is stored in it.
            RowInfo ri = (RowInfo)this.netFlexGridAmountPerTurn.Rows[row].UserData;

            this.netFlexGridAmountPerTurn.Rows.Remove(row);
            // The remove button is a child control of the grid, so it has to be removed together
            // with its row.
            this.netFlexGridAmountPerTurn.Controls.Remove(ri.RemoveButton);

            // Recalculating may add or drop the trailing empty row, so the height is measured only
            // after it.
            this.RecalculateAmountPerTurn();
            // Called from the cell-changed handler while events are off, this only sets the flag;
            // from the remove button it also notifies subscribers.
            this.Dirty = true;

            // The panel and the control shrink by the height the grid lost.
            preHeight = this.netFlexGridAmountPerTurn.Height - preHeight;

            this.panelAmountPerTurn.Height += preHeight;
            this.Height += preHeight;

            this.PrintAmountPerTurnCaptions();
        }

        /// <summary>
        /// Recalculate amount per turn in the table
        /// </summary>
        /// <returns></returns>
        private int RecalculateAmountPerTurn()
        {
            // Sums the non-empty percentage cells, keeps exactly one trailing empty row while the
            // sum is under 100, and returns the sum.
            int value = 0;

            for (int i = 1; i < this.netFlexGridAmountPerTurn.Rows.Count; i++)
            {
                // Empty cells are skipped; a value that cannot convert throws here, and the
                // cell-changed handler catches that.
                if (this.netFlexGridAmountPerTurn[i, 1] != null)
                {
                    value += System.Convert.ToInt32(this.netFlexGridAmountPerTurn[i, 1]);
                }
            }

            // Below 100 there is exactly one empty trailing row for the remainder. At 100 or more
            // that empty row is removed. Example: 60 and 30 total 90, so an empty row 3 is added.
            if (value < 100)
            {
                // A row is added only when the last row holds a value, so repeated calls never
                // stack empty rows.
                if (this.netFlexGridAmountPerTurn[this.netFlexGridAmountPerTurn.Rows.Count - 1, 1] != null)
                {
                    this.netFlexGridAmountPerTurn.Rows.Add();
                }
            }
            else
            {
                // At 100 or more, an empty last row is dropped. A last row with a value is kept
                // even above 100, and VerifyAmountPerTurn rejects that sum.
                if (this.netFlexGridAmountPerTurn[this.netFlexGridAmountPerTurn.Rows.Count - 1, 1] == null)
                {
                    this.netFlexGridAmountPerTurn.Rows.Remove(this.netFlexGridAmountPerTurn.Rows.Count - 1);
                }
            }

            this.PrintAmountPerTurnCaptions();

            this.netFlexGridAmountPerTurn.OnRowColChanged(0);

            return value;
        }

        /// <summary>
        /// Fill loading and transport time
        /// </summary>
        private void FillLoadingTransport()
        {
            // In global edit mode the loading and transport control is loaded without destinations
            // instead of with all of them.
            this.loadingTransportControl1.LoadData(ModelData, globalEdit ? LoadingTransportControl.DisplayOptionEnum.NoDestination : LoadingTransportControl.DisplayOptionEnum.All, this.TheLocation,
                TheActivity, LoadingTransportMode);
        }

        /// <summary>
        /// Shows or hides an activity times grid and carries the height change through its
        /// ancestors. A null activityTimes first refreshes the list, time basis and label from the
        /// activity and checkbox. The table is built only when first shown, and heights move only
        /// when visibility actually changes.
        /// </summary>
        private void ShowHideAndAdjustHeight(DistributionInfoList activityTimes, bool show, NETFlexGrid.NETFlexGrid grid, Control container)
        {
            // Events are switched off here and restored at the end, so the checkbox handler call
            // below notifies no subscriber.
            bool start = EnableEvents;

            if (EnableEvents)
            {
                EnableEvents = false;
            }

            if (activityTimes == null)
            {
                activityTimes = TheActivity.ActivityTimes;

                // A production activity that uses face profiles is given a fresh list without them.
                if (IsProduction && activityTimes != null && activityTimes.UseFaceProfiles)
                {
                    TheActivity.ActivityTimes = new DistributionInfoList(TheActivity.ActivityTimeBasis);

                    activityTimes = TheActivity.ActivityTimes;
                }

                // The basis follows the per-distance checkbox, and the handler call keeps the time
                // label in step.
                TheActivity.ActivityTimeBasis = this.checkBoxTimePerDistance2.Checked ? Activity.ActivityTimeTypeEnum.PerDistance :
                    Activity.ActivityTimeTypeEnum.PerActivity;

                checkBoxTimePerDistance2_CheckedChanged(checkBoxTimePerDistance2, null);
            }

            // Starting height, used to measure how much the grid grows when its table is built.
            int height = grid.Height;

            // A single row means only the header exists, so the table is built here the first time
            // the grid is shown.
            if (show && activityTimes != null && grid.Rows.Count == 1)
            {
                if (grid.Visible == false)
                {
                    // While the grid is hidden it takes up no space, so the whole new grid height
                    // counts as growth.
                    height = 0;
                }

                SyvoLia.Baseclasses.GridUtil.CreateActivityTimeTable(ModelData, grid, activityTimes,
                    TheActivity.ActivityTimeBasis, true, 60, globalEdit, null);

                grid.SetMaximumSize(new Size(grid.Width, 1000));
                grid.OnRowColChanged(0);
                // height now holds the growth the ancestors must absorb. Example: a hidden grid
                // that ends up 86 pixels tall gives 86.
                height = grid.Height - height;

                // The grid is hidden again so the visibility check below runs and applies the
                // height change.
                grid.Visible = false;
            }

            // Nothing is resized when visibility already matches the request, so repeated calls do
            // not stack height changes.
            if (grid.Visible != show)
            {
                grid.Visible = show;

                Control ctrl = container;

                bool stopAtMine = false;

                // This uses the same parent walk as SetHeight. Every ancestor up to and including
                // this control grows or shrinks by the grid's height change, except the panels
                // anchored Top and Bottom, which follow their parent.
                while (ctrl != null)
                {
                    if (ctrl != panelDontNeedVehicleSub2 &&
                        ctrl != extendedPanelDontNeedVehicle &&
                        ctrl != extendedPanelNeedVehicle)
                    {
                        // When hiding, height is still the grid's current height, so the ancestors
                        // shrink by exactly what the grid took.
                        if (show)
                        {
                            ctrl.Height += height;
                        }
                        else
                        {
                            ctrl.Height -= height;
                        }
                    }

                    ctrl = ctrl.Parent;

                    if (stopAtMine) { ctrl = null; }
                    if (this == ctrl) { stopAtMine = true; }
                }
            }

            if (start)
            {
                EnableEvents = true;
            }
        }

        #region Handle properties

        /// <summary>
        /// Loading and transport mode.
        /// </summary>
        public LoadingTransportModeEnum LoadingTransportMode
        {
            get
            {
                return this.loadingTransportMode;
            }

            set
            {
                // Only a changed value is forwarded to the child control.
                if (this.loadingTransportMode != value)
                {
                    this.loadingTransportMode = value;
                    this.SetLoadingAndTransportMode(value);
                }
            }
        }

        /// <summary>
        /// Is dirty?
        /// </summary>
        public bool Dirty
        {
            get
            {
                bool dirty = this.dirty;

                // Unsaved changes in the loading and transport control also count as dirty.
                dirty |= this.loadingTransportControl1.Dirty;

                return dirty;
            }

            set
            {
                this.dirty = value;

                // The flag is always set, but subscribers are told only while events are enabled.
                // This keeps change events quiet during loading.
                if (this.EnableEvents && ds != null)
                {
                    // Subscribers get no arguments and must read Dirty themselves.
                    ds();
                }
            }
        }

        public ActivityTypeEnum ActivityTypeToShow
        {
            get
            {
                return activityTypeToShow;
            }

            set
            {
                // An unchanged type skips the whole layout; only the SetHeight call at the end
                // runs.
                if (value != this.activityTypeToShow)
                {
                    this.activityTypeToShow = value;

                    // With showNothing on, the new type is still stored, so ShowNothing can replay
                    // the layout for it later.
                    if (this.showNothing)
                    {
                        return;
                    }

                    // Every type starts from the same base: the extra-checkbox panel hidden and
                    // the don't-need-vehicle panel shown.
                    this.panelExtraCheckbox.Visible = false;
                    this.panelDontNeedVehicle.Visible = true;

                    //INTERVAL type items setup
                    bool acceptRoundInterval = false;

                    // These twelve types also get the probability-to-be-performed choice.
                    switch (value)
                    {
                        case ActivityTypeEnum.WaitForRockAddition:
                        case ActivityTypeEnum.DowntimeType1:
                        case ActivityTypeEnum.DowntimeType2:
                        case ActivityTypeEnum.DowntimeType3:
                        case ActivityTypeEnum.DowntimeType4:
                        case ActivityTypeEnum.DowntimeType5:
                        case ActivityTypeEnum.Compacting:
                        case ActivityTypeEnum.FaceTimeNonDrill:
                        case ActivityTypeEnum.ScalingWork:
                        case ActivityTypeEnum.ScalingAidPrime:
                        case ActivityTypeEnum.UserDefined1:
                        case ActivityTypeEnum.UserDefined2:
                            acceptRoundInterval = true;
                            break;
                    }

                    if (acceptRoundInterval)
                    {
                        // The combo is refilled on every type change, so a previous selection is
                        // lost.
                        this.comboBoxIntervalType.Items.Clear();

                        switch (activityTypeToShow)
                        {
                            // Scaling aid prime offers only the round interval and the probability
                            // choice. All other types that accept round intervals get all five
                            // choices.
                            case ActivityTypeEnum.ScalingAidPrime:
                                {
                                    this.comboBoxIntervalType.Items.Add(new IntervalTypeInfo(Activity.IntervalTypeEnum.Regular, "Round interval"));
                                }
                                break;
                            default:
                                this.comboBoxIntervalType.Items.Add(new IntervalTypeInfo(Activity.IntervalTypeEnum.Regular, "Round interval"));
                                this.comboBoxIntervalType.Items.Add(new IntervalTypeInfo(Activity.IntervalTypeEnum.IntervalWithProbability, "Round interval w probability"));
                                this.comboBoxIntervalType.Items.Add(new IntervalTypeInfo(Activity.IntervalTypeEnum.MeterInterval, "Meter interval"));
                                this.comboBoxIntervalType.Items.Add(new IntervalTypeInfo(Activity.IntervalTypeEnum.MeterIntervalWithProbability, "Meter interval w probability"));
                                break;
                        }

                        // This choice is offered only to the types listed in the switch above.
                        this.comboBoxIntervalType.Items.Add(new IntervalTypeInfo(Activity.IntervalTypeEnum.ProbabilityToBePerformed, "Probability to be performed"));
                    }
                    else
                    {
                        // Types outside the list get only the four round and meter choices.
                        this.comboBoxIntervalType.Items.Clear();

                        this.comboBoxIntervalType.Items.Add(new IntervalTypeInfo(Activity.IntervalTypeEnum.Regular, "Round interval"));
                        this.comboBoxIntervalType.Items.Add(new IntervalTypeInfo(Activity.IntervalTypeEnum.IntervalWithProbability, "Round interval w probability"));
                        this.comboBoxIntervalType.Items.Add(new IntervalTypeInfo(Activity.IntervalTypeEnum.MeterInterval, "Meter interval"));
                        this.comboBoxIntervalType.Items.Add(new IntervalTypeInfo(Activity.IntervalTypeEnum.MeterIntervalWithProbability, "Meter interval w probability"));
                    }

                    // Only face and continuous drilling show the drill length row.
                    bool showDrillLength = activityTypeToShow == ActivityTypeEnum.Face ||
                        activityTypeToShow == ActivityTypeEnum.ContinuousDrill;

                    // The drill length row is 24 pixels. Testing the label's current visibility
                    // makes the shift happen only once for each change between showing and hiding
                    // it.
                    if (!showDrillLength && this.labelDrillLength.Visible)
                    {
                        this.panelDontNeedVehicle.Height -= 24;
                        this.checkBoxTimePerDistance2.Top -= 24;
                        this.labelTime2.Top -= 24;
                        this.netFlexGridActivityTimes2.Top -= 24;
                    }
                    else if (showDrillLength && !this.labelDrillLength.Visible)
                    {
                        this.panelDontNeedVehicle.Height += 24;
                        this.checkBoxTimePerDistance2.Top += 24;
                        this.labelTime2.Top += 24;
                        this.netFlexGridActivityTimes2.Top += 24;
                    }

                    // Visibility is set after the shift, because the checks above read the label's
                    // old visibility.
                    this.labelDrillLength.Visible = this.textBoxDrillLength.Visible = showDrillLength;

                    // ShowRoundInterval changes the control's height only when its value changes.
                    if (this.showMode != ShowModeEnum.DestinationsOnly)
                    {
                        this.ShowRoundInterval = true;
                    }
                    else
                    {
                        this.ShowRoundInterval = false;
                    }

                    // TheActivity is null when the type is set before any activity is loaded, and
                    // the label is then left as it is.
                    if (TheActivity != null)
                    {
                        // The time label is set from the loaded activity's basis, before the
                        // type-specific texts below can replace it.
                        switch (TheActivity.ActivityTimeBasis)
                        {
                            case Activity.ActivityTimeTypeEnum.PerDistance:
                                if (TheActivity.Type == ActivityTypeEnum.LoadingBackfill)
                                {
                                    this.labelTime2.Text = MineSim.Label_TimePerTon_Text;
                                }
                                else
                                {
                                    this.labelTime2.Text = string.Format(MineSim.Label_MinutesPerDistance_Text, ModelData.Settings.SmallDistanceUnitString);
                                }
                                break;
                            case Activity.ActivityTimeTypeEnum.PerActivity:
                                this.labelTime2.Text = MineSim.Label_Time_Text;
                                break;
                        }
                    }
                    // The need-vehicle panel is shown here only in normal mode. In other modes it
                    // keeps its current state unless ShowMode changes it.
                    switch (this.activityTypeToShow)
                    {
                        case ActivityTypeEnum.Face:
                        case ActivityTypeEnum.ContinuousDrill:
                            if (this.showMode == ShowModeEnum.Normal)
                            {
                                this.panelNeedVehicle.Visible = true;
                            }

                            this.panelExtraCheckbox.Visible = false;
                            this.panelLoadingTransport.Visible = false;
                            this.panelExtraTime.Visible = false;
                            this.panelRound.Visible = false;
                            break;

                        case ActivityTypeEnum.VentilationWaitingTime:
                            if (this.showMode == ShowModeEnum.Normal)
                            {
                                this.panelNeedVehicle.Visible = true;
                            }
                            this.panelExtraCheckbox.Visible = false;
                            this.panelLoadingTransport.Visible = false;
                            this.panelExtraTime.Visible = true;
                            // For ventilation waiting, the extra time box holds the ventilation
                            // time, and the times grid is labelled as preparation time.
                            this.labelExtraTime.Text = "Ventilation time (min)";
                            this.labelTime2.Text = "Preparation time (s):";
                            break;

                        case ActivityTypeEnum.WaitForRockAddition:
                            if (this.showMode == ShowModeEnum.Normal)
                            {
                                this.panelNeedVehicle.Visible = true;
                            }
                            this.panelLoadingTransport.Visible = false;
                            this.panelExtraTime.Visible = false;
                            break;

                        case ActivityTypeEnum.DowntimeType4:
                            if (this.showMode == ShowModeEnum.Normal)
                            {
                                this.panelNeedVehicle.Visible = true;
                            }
                            this.panelExtraCheckbox.Visible = false;
                            this.panelLoadingTransport.Visible = false;
                            this.panelExtraTime.Visible = false;
                            break;

                        case ActivityTypeEnum.LoadingTransport:
                        case ActivityTypeEnum.LoadingBackfill:
                            // The radio button is hidden for these types; the checkbox decides
                            // instead.
                            this.radioButtonDontNeedVehicle.Visible = false;

                            // In without-vehicle mode the destinations panel and the checkbox are
                            // hidden.
                            if (this.showMode == ShowModeEnum.OnlyWithoutVehicle)
                            {
                                this.checkBoxActivityDontNeedVehicle.Visible = false;
                                this.panelLoadingTransport.Visible = false;
                            }
                            else
                            {
                                this.checkBoxActivityDontNeedVehicle.Visible = true;
                                this.panelLoadingTransport.Visible = true;
                            }

                            // Hidden here for both loading types. In normal mode, ShowMode shows
                            // it again for backfill loading, because it keeps it hidden only for
                            // truck loading.
                            this.panelNeedVehicle.Visible = false;
                            this.panelExtraCheckbox.Visible = false;
                            this.panelExtraTime.Visible = false;
                            break;

                        case ActivityTypeEnum.DowntimeType1:
                        case ActivityTypeEnum.DowntimeType2:
                            if (this.showMode == ShowModeEnum.Normal)
                            {
                                this.panelNeedVehicle.Visible = true;
                            }
                            this.panelLoadingTransport.Visible = false;
                            this.panelExtraTime.Visible = true;
                            // Downtime types 1 and 2 and compacting use the extra time box as a
                            // cure time.
                            this.labelExtraTime.Text = "Cure time (min)";
                            break;

                            case ActivityTypeEnum.Compacting:
                            if (this.showMode == ShowModeEnum.Normal)
                            {
                                this.panelNeedVehicle.Visible = true;
                            }
                            this.panelExtraCheckbox.Visible = false;
                            this.panelLoadingTransport.Visible = false;
                            this.panelExtraTime.Visible = true;
                            this.labelExtraTime.Text = "Cure time (min)";
                            break;

                        case ActivityTypeEnum.FaceTimeNonDrill:
                        case ActivityTypeEnum.ScalingWork:
                            if (this.showMode == ShowModeEnum.Normal)
                            {
                                this.panelNeedVehicle.Visible = true;
                            }
                            this.panelExtraCheckbox.Visible = false;
                            this.panelLoadingTransport.Visible = false;
                            this.panelExtraTime.Visible = true;
                            // For these two types, the extra time box holds a minimum distance
                            // from the face.
                            this.labelExtraTime.Text = "Min distance from face (m):";
                            break;

                        // Any other type, such as downtime types 3 and 5, user-defined types, roof
                        // support or scaling aid prime, gets the extra time, extra checkbox and
                        // loading panels hidden.
                        default:
                            if (this.showMode == ShowModeEnum.Normal)
                            {
                                this.panelNeedVehicle.Visible = true;
                            }
                            this.panelExtraCheckbox.Visible = false;
                            this.panelLoadingTransport.Visible = false;
                            this.panelExtraTime.Visible = false;
                            break;
                    }

                    // The show mode is applied again so that its visibility rules win over the
                    // type-specific settings above.
                    this.ShowMode = this.showMode;
                }

                // Runs even when the type did not change.
                SetHeight();
            }
        }

        public bool RoundCornersForPanels
        {
            get
            {
                return this.roundCornersForPanels;
            }

            set
            {
                this.roundCornersForPanels = value;

                // This setter only shows or hides the interval panel and then re-lays out the
                // control.
                this.panelRound.Visible = value;

                this.SetHeight();
            }
        }

        public bool GlobalEdit
        {
            get
            {
                return this.globalEdit;
            }

            set
            {
                // Only stored. It affects grids and the loading and transport data built after it
                // is set, not ones already showing.
                this.globalEdit = value;
            }
        }

        public Color PanelColor
        {
            get
            {
                return this.panelColor;
            }

            set
            {
                this.panelColor = value;

                // Only the inner extended panels take this color. The outer panels follow
                // BackColor.
                this.extendedPanelDontNeedVehicle.BackColor = value;
                this.extendedPanelExtraCheckbox.BackColor = value;
                this.extendedPanelExtraTime.BackColor = value;
                this.extendedPanelLoadingTransport.BackColor = value;
                this.extendedPanelNeedVehicle.BackColor = value;
                this.extendedpanelRound.BackColor = value;
                this.extendedPanelAmountPerTurn.BackColor = value;
            }
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }

            set
            {
                // The outer panels are given the same color so no gap shows between them.
                base.BackColor = value;
                this.panelDontNeedVehicle.BackColor = value;
                this.panelExtraCheckbox.BackColor = value;
                this.panelExtraTime.BackColor = value;
                this.panelLoadingTransport.BackColor = value;
                this.panelNeedVehicle.BackColor = value;
                this.panelRound.BackColor = value;
                this.panelAmountPerTurn.BackColor = value;
            }
        }

        public Activity ShownActivity
        {
            get
            {
                // Some edits are written to it as they happen: the vehicle need, time basis,
                // interval type and transport method. Grid values and the extra time reach it only
                // in SaveData.
                return this.TheActivity;
            }
        }

        public ShowModeEnum ShowMode
        {
            get
            {
                return showMode;
            }
            set
            {
                // The mode is stored first, so the type setter and later calls see it even when
                // showNothing stops the layout.
                showMode = value;

                if (showNothing)
                {
                    return;
                }

                // The need-vehicle panel is never shown for truck loading.
                if (ActivityTypeToShow == ActivityTypeEnum.LoadingTransport)
                {
                    // Applied in every mode before the switch.
                    panelNeedVehicle.Visible = false;
                }

                switch (this.showMode)
                {
                    case ShowModeEnum.Normal:
                        panelDontNeedVehicle.Visible = true;
                        if (ActivityTypeToShow != ActivityTypeEnum.LoadingTransport)
                        {
                            panelNeedVehicle.Visible = true;
                        }
                        panelRound.Visible = true;

                        // The Visible guard makes the sub-panel shift happen once. Example: a 24
                        // px sub-panel moves sub-panel 2 from top 1 to top 25 and shrinks it from
                        // 124 to 100.
                        if (!panelDontNeedVehicleSub1.Visible)
                        {
                            panelDontNeedVehicleSub1.Visible = true;
                            panelDontNeedVehicle.Height += panelDontNeedVehicleSub1.Height;
                            panelDontNeedVehicleSub2.Height -= panelDontNeedVehicleSub1.Height;
                            panelDontNeedVehicleSub2.Top += panelDontNeedVehicleSub1.Height;
                        }

                        if (ActivityTypeToShow == ActivityTypeEnum.LoadingTransport)
                        {
                            this.panelLoadingTransport.Visible = true;
                        }

                        break;
                    case ShowModeEnum.OnlyWithoutVehicle:
                        panelDontNeedVehicle.Visible = true;
                        panelRound.Visible = true;

                        // Hiding the first sub-panel moves sub-panel 2 up into its place and grows
                        // it by the same height.
                        if (panelDontNeedVehicleSub1.Visible)
                        {
                            panelDontNeedVehicleSub1.Visible = false;
                            panelDontNeedVehicle.Height -= panelDontNeedVehicleSub1.Height;
                            panelDontNeedVehicleSub2.Height += panelDontNeedVehicleSub1.Height;
                            panelDontNeedVehicleSub2.Top -= panelDontNeedVehicleSub1.Height;
                        }

                        if (ActivityTypeToShow == ActivityTypeEnum.LoadingTransport)
                        {
                            this.panelLoadingTransport.Visible = true;
                        }
                        else
                        {
                            this.panelLoadingTransport.Visible = false;
                        }

                        break;
                    // Destinations-only mode changes the layout only for truck loading. Other
                    // types keep their current panels.
                    case ShowModeEnum.DestinationsOnly:
                        if (ActivityTypeToShow == ActivityTypeEnum.LoadingTransport)
                        {
                            panelNeedVehicle.Visible = false;
                            panelDontNeedVehicle.Visible = false;
                            panelRound.Visible = false;
                            this.panelLoadingTransport.Visible = true;
                        }
                        break;
                }

                // Skipped when showNothing returned early above.
                SetHeight();
            }
        }

        public bool ShowNothing
        {
            get
            {
                return showNothing;
            }
            set
            {
                if (showNothing != value)
                {
                    showNothing = value;

                    if (this.showNothing)
                    {
                        // Every direct child is hidden, and then only the extra-checkbox panel is
                        // shown again.
                        foreach (Control ctrl in this.Controls)
                        {
                            ctrl.Visible = false;
                        }

                        // The extra-checkbox panel shows the no-editing label; the extra checkbox
                        // in it is designed hidden.
                        this.panelExtraCheckbox.Visible = true;
                    }
                    else
                    {
                        // The type setter returns early when the value is unchanged, so passing
                        // through undefined forces the full layout to run again.
                        ActivityTypeEnum temp = ActivityTypeToShow;
                        ActivityTypeToShow = ActivityTypeEnum.undefined;
                        ActivityTypeToShow = temp;
                    }

                    this.SetHeight();
                }
            }
        }

        public bool RoundedCorners
        {
            get
            {
                return this.roundedCorners;
            }

            set
            {
                this.roundedCorners = value;

                // Six extended panels get the style; the per-turn panel keeps its own.
                CornerStyle c = CornerStyle.Rounded;

                if (!this.roundedCorners)
                {
                    c = CornerStyle.Rectangle;
                }

                this.extendedPanelDontNeedVehicle.CornerStyle = c;
                this.extendedPanelExtraCheckbox.CornerStyle = c;
                this.extendedPanelExtraTime.CornerStyle = c;
                this.extendedPanelLoadingTransport.CornerStyle = c;
                this.extendedPanelNeedVehicle.CornerStyle = c;
                this.extendedpanelRound.CornerStyle = c;
            }
        }

        public bool ShowRoundInterval
        {
            get { return this.showRoundInterval; }
            set
            {
                if (this.showRoundInterval != value)
                {
                    // For truck loading in destinations-only mode the interval panel can be hidden
                    // but never shown again.
                    if (this.activityTypeToShow == ActivityTypeEnum.LoadingTransport && this.showMode == ShowModeEnum.DestinationsOnly)
                    {
                        if (value) return;
                    }

                    this.panelRound.Visible = value;

                    // The control grows or shrinks by the panel's height, for example ±39 for a 39
                    // px panel.
                    int adjustment = value ? panelRound.Height : -(panelRound.Height);

                    // The control's height is changed here directly; SetHeight is not called.
                    this.Height += adjustment;

                    this.showRoundInterval = value;
                }
            }
        }

        public int MaximumHeight
        {
            get { return this.maximumHeight; }
            set
            {
                if (value != this.maximumHeight)
                {
                    this.maximumHeight = value;

                    // The loading and transport panel is recalculated only for truck loading,
                    // because only that type shows it.
                    if (ActivityTypeToShow == ActivityTypeEnum.LoadingTransport)
                    {
                        // The size handler is reused to refit the loading panel to the new limit.
                        this.loadingTransportControl1_SizeChanged(this.panelLoadingTransport, null);
                    }

                    // SetHeight then applies the new maximum to the whole control.
                    this.SetHeight();
                }
            }
        }

        public int MaximumHeightOnLoadingTransportPanel
        {
            get { return this.maximumHeightOnLoadingTransportPanel; }
            set
            {
                if (value != this.maximumHeightOnLoadingTransportPanel)
                {
                    this.maximumHeightOnLoadingTransportPanel = value;

                    if (ActivityTypeToShow == ActivityTypeEnum.LoadingTransport)
                    {
                        this.loadingTransportControl1_SizeChanged(this.panelLoadingTransport, null);
                    }

                    this.SetHeight();
                }
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Handles both checking and unchecking of the need-vehicle radio. Checking sets the
        /// activity's vehicle need at once. Unchecking disables and collapses the need-vehicle
        /// panel for types other than truck loading. Either way, the other radio is set to the
        /// opposite state and Dirty is raised.
        /// </summary>
        private void radioButtonNeedVehicle_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonNeedVehicle.Checked)
            {
                // Choosing the radio updates the working activity at once, not only when saving.
                this.TheActivity.AreVehiclesNeeded = true;

                if (TheActivity.Type == ActivityTypeEnum.LoadingTransport)
                {
                    // Truck loading keeps its destinations editable in both states.
                    this.extendedPanelLoadingTransport.Enabled = true;
                }
            }
            else
            {
                if (TheActivity.Type == ActivityTypeEnum.LoadingTransport)
                {
                    this.extendedPanelLoadingTransport.Enabled = true;
                }
                else
                {

                    // Everything in the need-vehicle panel except the radio button is disabled.
                    // The panel then shrinks to end 8 pixels below that button.
                    foreach (Control ctrl in this.extendedPanelNeedVehicle.Controls)
                    {
                        ctrl.Enabled = false;
                    }

                    this.radioButtonNeedVehicle.Enabled = true;

                    int height = this.extendedPanelNeedVehicle.Height;

                    // height is how far the inner panel reaches more than 8 pixels below the
                    // radio. With the designed sizes it is 31 − (24 + 8) = −1, so the outer panel
                    // grows by one pixel.
                    height -= this.radioButtonNeedVehicle.Bottom + 8;

                    this.panelNeedVehicle.Height -= height;
                }
                // The don't-need-vehicle panel is enabled as a whole; the other radio's handler
                // switches its inner controls.
                this.panelDontNeedVehicle.Enabled = true;

                this.SetHeight();
            }

            // The two radio buttons sit in different containers, so Windows Forms does not group
            // them. Each handler sets the opposite state on the other button by hand.
            this.radioButtonDontNeedVehicle.Checked = !this.radioButtonNeedVehicle.Checked;

            // With events off during loading, this only sets the flag.
            this.Dirty = true;
        }

        /// <summary>
        /// Mirror of the need-vehicle handler. Checking enables the times section, gives a missing
        /// times list the model's defaults and shows the grid. Unchecking disables the section
        /// except the toggles and hides the grid.
        /// </summary>
        private void radioButtonDontNeedVehicle_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonDontNeedVehicle.Checked)
            {
                // Choosing the radio updates the working activity at once, not only when saving.
                this.TheActivity.AreVehiclesNeeded = false;

                this.SetEnable(this.extendedPanelDontNeedVehicle, true);

                // A missing times list gets the model's default distribution type and the active
                // face profiles.
                if (this.TheActivity.ActivityTimes == null)
                {
                    this.TheActivity.ActivityTimeType = (DistributionInfo.DistributionEnum)ModelData.Settings.WorkTimeDistributionType;
                    this.TheActivity.SetActiveFaceProfiles(ModelData.ActiveFaceProfiles);

                    this.ActivityTimesUsed = TheActivity.ActivityTimes;
                }

                // The times grid is built and shown only when it is not already visible.
                if (netFlexGridActivityTimes2.Visible == false)
                {
                    // Passing null makes ShowHideAndAdjustHeight take the list from the activity
                    // and refresh the time basis first.
                    this.ShowHideAndAdjustHeight(null, true, this.netFlexGridActivityTimes2, this.panelDontNeedVehicle);
                }
            }
            else
            {
                // SetEnable only changes leaf controls. The toggle in the first sub-panel is
                // switched back on so the user can leave this state.
                this.SetEnable(this.extendedPanelDontNeedVehicle, false);
                this.panelDontNeedVehicleSub1.Enabled = true;
                this.radioButtonDontNeedVehicle.Enabled = true;

                if (this.netFlexGridActivityTimes2.Visible == true)
                {
                    // Passing the shown list skips the activity refresh that a null argument would
                    // trigger.
                    this.ShowHideAndAdjustHeight(ActivityTimesUsed, false, this.netFlexGridActivityTimes2, this.panelDontNeedVehicle);

                }

                this.SetHeight();
            }

            // This keeps the need-vehicle radio the inverse of this one, because they are not in
            // one group.
            this.radioButtonNeedVehicle.Checked = !this.radioButtonDontNeedVehicle.Checked;

            this.Dirty = true;
        }

        private void checkBoxExtraScaling_CheckedChanged(object sender, EventArgs e)
        {
            this.Dirty = true;
        }

        /// <summary>
        /// Used by the two loading types, where this checkbox replaces the radio buttons. Checked
        /// enables the times section and shows the grid; unchecked disables the section and hides
        /// the grid. Outside production, a missing list is created first.
        /// </summary>
        private void checkBoxActivityDontNeedVehicle_CheckedChanged(object sender, EventArgs e)
        {
            bool enable = this.checkBoxActivityDontNeedVehicle.Checked;

            this.SetEnable(this.extendedPanelDontNeedVehicle, enable);

            // Outside a production cycle, a missing times list is created with the activity's
            // current time basis and the model's defaults.
            if (this.TheActivity.ActivityTimes == null && !IsProduction)
            {
                // Create activity time type if activity is not production cycle.
                if (GlobalEdit)
                {
                    this.TheActivity.ActivityTimes = new DistributionInfoList(TheActivity.ActivityTimeBasis, true);
                }
                else
                {
                    this.TheActivity.ActivityTimes = new DistributionInfoList(TheActivity.ActivityTimeBasis);
                }
                this.TheActivity.ActivityTimeType = (DistributionInfo.DistributionEnum)ModelData.Settings.WorkTimeDistributionType;
                this.TheActivity.SetActiveFaceProfiles(ModelData.ActiveFaceProfiles);

                this.ActivityTimesUsed = TheActivity.ActivityTimes;
            }
            else if (this.IsProduction)
            {
                // In production a missing list stays null, and ShowHideAndAdjustHeight then skips
                // building the table.
                this.TheActivity.ActivityTimeType = (DistributionInfo.DistributionEnum)ModelData.Settings.WorkTimeDistributionType;
                this.ActivityTimesUsed = TheActivity.ActivityTimes;
                // In production the existing list is kept, and the time basis is taken from the
                // per-distance checkbox again.
                this.TheActivity.ActivityTimeBasis = this.checkBoxTimePerDistance2.Checked ? Activity.ActivityTimeTypeEnum.PerDistance :
                    Activity.ActivityTimeTypeEnum.PerActivity;

                this.checkBoxTimePerDistance2_CheckedChanged(this.checkBoxTimePerDistance2, null);
            }

            // The times grid follows the checkbox, and the panel heights are adjusted to match.
            this.ShowHideAndAdjustHeight(null, this.checkBoxActivityDontNeedVehicle.Checked, this.netFlexGridActivityTimes2, this.panelDontNeedVehicle);

            // When unchecked, SetEnable above disabled every leaf, so the checkbox and its
            // sub-panel are switched back on to let the user check it again.
            this.panelDontNeedVehicleSub1.Enabled = true;
            this.checkBoxActivityDontNeedVehicle.Enabled = true;

            this.SetHeight();

            this.Dirty = true;
        }

        /// <summary>
        /// Sets the activity's time basis from the checkbox and relabels the times grid. PrintData,
        /// ShowHideAndAdjustHeight and the checkbox handler also call it directly with null
        /// arguments to refresh the label.
        /// </summary>
        private void checkBoxTimePerDistance2_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxTimePerDistance2.Checked)
            {
                this.TheActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.PerDistance;
            }
            else
            {
                this.TheActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.PerActivity;
            }

            // The time label follows the basis. For backfill loading, per distance is shown as
            // time per ton.
            switch (TheActivity.ActivityTimeBasis)
            {
                case Activity.ActivityTimeTypeEnum.PerDistance:
                    if (TheActivity.Type == ActivityTypeEnum.LoadingBackfill)
                    {
                        this.labelTime2.Text = MineSim.Label_TimePerTon_Text;
                    }
                    else
                    {
                        this.labelTime2.Text = string.Format(MineSim.Label_MinutesPerDistance_Text, ModelData.Settings.SmallDistanceUnitString);
                    }

                    break;
                case Activity.ActivityTimeTypeEnum.PerActivity:
                    this.labelTime2.Text = MineSim.Label_Time_Text;
                    break;
            }

            // Direct calls during loading also land here; with events off they only set the flag.
            this.Dirty = true;
        }

        private void Grid_CellChanged(object sender, RowColEventArgs e)
        {
            // Edits in the header row or header column are ignored.
            if (this.EnableEvents && e.Row > 0 && e.Col > 0)
            {
                this.Dirty = true;
            }
        }

        private void OnCheckedSameArea(object sender, System.EventArgs e)
        {
            this.Dirty = true;
        }

        private void textBoxExtraTime_ValueChanged(object sender, System.EventArgs e)
        {
            this.Dirty = true;
        }

        #region Loading And Transport time
        private void comboBoxDestination_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Dirty = true;
        }
        #endregion Loading And Transport time

        /// <summary>
        /// Ignored while loading. The selection is written into TheActivity at once, not at save
        /// time; the combo must carry a MethodInfo in its Tag and TransportTypeInfo items.
        /// </summary>
        private void comboBoxLoadingMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (EnableEvents)
            {
                ComboBox combo = (ComboBox)sender;
                MethodInfo mi = (MethodInfo)combo.Tag;
                TransportTypeInfo tmi = (TransportTypeInfo)combo.Items[combo.SelectedIndex];

                // The combo's Tag holds the alternative and rock type that select the loading and
                // transport entry.
                this.TheActivity.LTInfo[mi.Alternative, mi.RockType].TransportMethod = tmi.Type;

                this.Dirty = true;
            }
        }

        private void textBoxDrillLength_ValueChanged(object sender, EventArgs e)
        {
            this.Dirty = true;
        }

        /// <summary>
        /// Replaces the interval editor with one for the chosen type and moves the height
        /// difference into the interval panel. The new editor works on TheActivity directly and
        /// reports changes through DirtyCallback.
        /// </summary>
        private void comboBoxIntervalType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is −1 after the type setter clears the items. Nothing is rebuilt then,
            // and the previous editor stays.
            if (this.comboBoxIntervalType.SelectedIndex < 0)
            {
                return;
            }

            // The 4 is extra spacing added the first time. After that, the old interval control's
            // height is taken away. Example: replacing a 60 px control with an 80 px one grows the
            // panel by 20, and a first 80 px control grows it by 84.
            int preSize = 4;

            if (this.ShownIntervalControl != null)
            {
                preSize = -(this.ShownIntervalControl.Height);

                this.extendedpanelRound.Controls.Remove(this.ShownIntervalControl);
            }

            IntervalTypeInfo iti = (IntervalTypeInfo)this.comboBoxIntervalType.Items[this.comboBoxIntervalType.SelectedIndex];

            switch (iti.IntervalType)
            {
                case Activity.IntervalTypeEnum.Regular:
                    this.ShownIntervalControl = new ActivityRoundInterval(this.TheActivity, new DirtyDelegate(this.DirtyCallback));
                    break;
                case Activity.IntervalTypeEnum.MeterInterval:
                    this.ShownIntervalControl = new ActivityMeterInterval(this.TheActivity, new DirtyDelegate(this.DirtyCallback));
                    break;
                case Activity.IntervalTypeEnum.ProbabilityToBePerformed:
                    this.ShownIntervalControl = new ActivityProbabilityInterval(this.TheActivity, new DirtyDelegate(this.DirtyCallback));
                    break;
                case Activity.IntervalTypeEnum.IntervalWithProbability:
                    this.ShownIntervalControl = new ActivityIntervalWithProbability(this.TheActivity, iti.IntervalType, new DirtyDelegate(this.DirtyCallback));
                    break;
                case Activity.IntervalTypeEnum.MeterIntervalWithProbability:
                    this.ShownIntervalControl = new ActivityIntervalWithProbability(this.TheActivity, iti.IntervalType, new DirtyDelegate(this.DirtyCallback));
                    break;
                default:
                    // Any other interval type throws, so every item added to the combo must be one
                    // of these five.
                    throw new Exception("Not supported interval type!");
            }

            // The type is stored on the activity now, and SaveData copies it to saveTo.
            TheActivity.IntervalType = iti.IntervalType;
            preSize += ShownIntervalControl.Height;

            // The interval control is placed 4 pixels below the combo box.
            this.ShownIntervalControl.Location = new Point(1, comboBoxIntervalType.Top + comboBoxIntervalType.Height + 4);
            this.extendedpanelRound.Controls.Add(ShownIntervalControl);

            // Example: a 39 pixel panel with a first 80 pixel editor becomes 123.
            this.panelRound.Height += preSize;

            // The whole control grows only while the interval panel is shown. The panel itself
            // always tracks the change.
            if (showRoundInterval)
            {
                this.Height += preSize;
            }

            // Also runs during loading, where the flag is set but subscribers are not told.
            this.Dirty = true;
        }

        #endregion Events

        /// <summary>
        /// Stretches every direct child panel to the control's width; every direct child must be a
        /// panel, or the cast in the loop throws.
        /// </summary>
        private void ActivityControl_Resize(object sender, EventArgs e)
        {
            foreach (Panel pnl in this.Controls)
            {
                // Every direct child panel is stretched to the control's width.
                pnl.Width = this.Width;

                if (this.Width != CurrentWidth)
                {
                    CurrentWidth = this.Width;
                }
            }
        }

        private void panelNeedVehicle_VisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shared handler that only marks the control dirty; comboBoxExtraValue's handler forwards
        /// here.
        /// </summary>
        private void OnControlValueChanged(object sender, EventArgs e)
        {
            this.Dirty = true;
        }

        /// <summary>
        /// Handles an edited percentage cell. The value is read and the trailing empty row
        /// recalculated. The row is then removed or rewritten, and the panel and control follow the
        /// grid's height.
        /// </summary>
        private void netFlexGridAmountPerTurn_CellChanged(object sender, RowColEventArgs e)
        {
            if (this.EnableEvents && e.Row > 0 && e.Col > 0)
            {
                // Events are off while rows are added or removed here, so the changes this handler
                // makes do not re-enter it.
                this.EnableEvents = false;

                try
                {
                    int preHeight = this.netFlexGridAmountPerTurn.Height;

                    // Convert.ToInt32 throws on text that is not a whole number, which sends
                    // control to the catch block.
                    int value = System.Convert.ToInt32(this.netFlexGridAmountPerTurn[e.Row, e.Col]);

                    // The sum includes the edited cell, so a value that completes 100 drops the
                    // trailing empty row here.
                    int sum = RecalculateAmountPerTurn();

                    // Setting the trailing row to 0 when the other rows already total 100 removes
                    // that row instead of keeping a 0 percent turn.
                    if (value == 0 &&
                        e.Row == this.netFlexGridAmountPerTurn.Rows.Count - 1 &&
                        sum == 100)
                    {
                        // Example: rows of 60 and 40 plus a trailing row set to 0 total 100, so
                        // that row is removed.
                        RemoveAmountPerTurnRow(e.Row);
                    }
                    else
                    {
                        // This also gives a new row its RowInfo, which the owner-draw code needs
                        // before it can place a remove button.
                        PrintAmountPerTurnRow(value, this.netFlexGridAmountPerTurn.Rows[e.Row]);
                    }

                    // Adding or removing rows changes the grid height, so the panel and the
                    // control follow it.
                    preHeight = this.netFlexGridAmountPerTurn.Height - preHeight;

                    this.panelAmountPerTurn.Height += preHeight;
                    this.Height += preHeight;

                    // Any edit switches the caption from the global text to the activity's own
                    // split text.
                    this.labelAmountPerTurnCation.Text = MineSim.ActivityControl_AmountPerTurn_Text;
                }
                catch
                {
                    // The catch handles text that does not convert to an integer. A bad row is
                    // removed, except the trailing empty row, which is always kept.
                    if (e.Row != this.netFlexGridAmountPerTurn.Rows.Count - 1)
                    {
                        this.RemoveAmountPerTurnRow(e.Row);
                    }
                }

                // Turned back on unconditionally, since this handler runs only while events are
                // on.
                this.EnableEvents = true;

                // This marks the grid as edited so SaveData verifies the split.
                this.ControlValueChanged(sender, e);

                this.Dirty = true;
            }
        }

        /// <summary>
        /// The removal does not pass through the cell-changed handler, so events stay on and Dirty
        /// notifies subscribers.
        /// </summary>
        private void cellButton_Click(object sender, System.EventArgs e)
        {
            int row = ((Point)((Button)sender).Tag).Y;

            this.RemoveAmountPerTurnRow(row);
        }

        /// <summary>
        /// Paints the percentage grid and places each data row's remove button over its column 2
        /// cell; the header row is left to default painting.
        /// </summary>
        private void netFlexGridAmountPerTurn_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row > 0)
            {
                switch (e.Col)
                {
                    case 2:
                        // The cell background is drawn first, and the button is then laid over it.
                        e.DrawCell();

                        Button cellButton = null;

                        RowInfo ri = (RowInfo)this.netFlexGridAmountPerTurn.Rows[e.Row].UserData;

                        // Rows without a RowInfo get no button, such as a trailing empty row added
                        // by Rows.Add.
                        if (ri != null)
                        {
                            // Each data row gets one remove button. It is created on the first
                            // paint, stored in the row's RowInfo and hosted on the grid as a child
                            // control.
                            if (ri.RemoveButton == null)
                            {
                                cellButton = ri.RemoveButton = new Button();

                                ri.RemoveButton.Text = "";
                                ri.RemoveButton.BackColor = SystemColors.Control;
                                ri.RemoveButton.Image = this.imageList1.Images[0];
                                ri.RemoveButton.Click += new EventHandler(cellButton_Click);
                                this.netFlexGridAmountPerTurn.Controls.Add(ri.RemoveButton);
                            }
                            else
                            {
                                cellButton = ri.RemoveButton;
                            }

                            Rectangle rc =
                                ((NETFlexGrid.NETFlexGrid)sender).GetCellRect(e.Row, e.Col, false);

                            cellButton.Location = new Point(rc.Left, rc.Top);
                            cellButton.Size = new Size(rc.Width, rc.Height);

                            // The Tag holds (column, row). cellButton_Click reads Y as the row to
                            // remove, so the Tag is refreshed on every paint after rows shift.
                            cellButton.Tag = new Point(e.Col, e.Row);
                        }

                        // Handled stops the grid from painting the cell again.
                        e.Handled = true;
                        break;

                    default:
                        e.DrawCell();
                        break;
                }
            }
        }

        private void netFlexGridAmountPerTurn_Scrolled(object sender, ScrollEventArgs e)
        {
            // The remove buttons are child controls placed at cell positions during painting, so
            // after a scroll the grid is repainted to move them with the cells.
            this.netFlexGridAmountPerTurn.Refresh();
        }

        /// <summary>
        /// Marks the sender as edited by setting its Tag to 1, and raises Dirty, but only while
        /// events are on; during loading it does nothing.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (this.EnableEvents)
            {
                ((Control)sender).Tag = 1;

                this.Dirty = true;
            }
        }

        /// <summary>
        /// Asks for confirmation, then clears the activity's split and reloads the grid from the
        /// cycle.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            // No is the default button, so pressing Enter cancels.
            DialogResult dr = MessageBox.Show("This will reset amount per turn back to global values. Do you wish to continue?", "Reset", MessageBoxButtons.YesNo,
                MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);

            if (dr == DialogResult.Yes)
            {
                // Clearing the activity's split makes LoadAmountPerTurn show the cycle's global
                // values.
                this.TheActivity.AmountPerTurnInPercent = null;
                // LoadAmountPerTurn also resizes the panel and the control to the reloaded grid.
                this.LoadAmountPerTurn(TheActivityCycle, null);
                // With events on, subscribers are told about the reset.
                this.Dirty = true;
                // This marks the grid as edited so the reset split is verified and saved like any
                // other edit.
                ControlValueChanged(this.netFlexGridAmountPerTurn, null);
            }
        }

        private void ActivityControl_Load(object sender, EventArgs e)
        {
            // An activity already set by the single-activity LoadData takes priority over the
            // list.
            if (this.TheActivity == null && this.ActivityList != null)
            {
                // In list mode the first activity's clone is what gets edited and saved.
                this.TheActivity = (Activity)Cloner.Clone(this.ActivityList[0]);
            }

            // The flag is set before printing because PrintData and SetHeight do nothing until it
            // is true.
            this.LoadComplete = true;

            this.PrintData();
        }

        private void comboBoxExtraValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnControlValueChanged(sender, e);
        }

        /// <summary>
        /// Refits the loading and transport panels around the child control after it resizes; the
        /// two maximum height setters reuse it.
        /// </summary>
        private void loadingTransportControl1_SizeChanged(object sender, EventArgs e)
        {
            // panelTop is the inner panel's top plus 2 pixels; with the designed top of 8 it is
            // 10.
            int panelTop = this.extendedPanelLoadingTransport.Top + 2;
            // The height is the child's height plus its top offset counted twice, as top and
            // bottom margin. Example: 117 + 2×3 = 123. With panelTop 10 that makes 133, which is
            // capped to 100 when the maximum is 100.
            int height = loadingTransportControl1.Height + (loadingTransportControl1.Top * 2);

            // The outer panel scrolls automatically, so content beyond the cap stays reachable.
            this.panelLoadingTransport.Height =
                this.maximumHeightOnLoadingTransportPanel > 0 && height + panelTop > this.maximumHeightOnLoadingTransportPanel ?
                this.maximumHeightOnLoadingTransportPanel : height + panelTop;

            // The inner panel always gets the full height, so when the outer panel is capped the
            // content reaches past it and the outer panel scrolls.
            this.extendedPanelLoadingTransport.Height = height;

            this.SetHeight();
        }

        private void extendedPanelLoadingTransport_Resize(object sender, EventArgs e)
        {
            // The child is only ever narrowed here, never widened, so it stays inside the panel's
            // client area.
            if (this.loadingTransportControl1.Width > this.extendedPanelLoadingTransport.ClientSize.Width)
            {
                this.loadingTransportControl1.Width = this.extendedPanelLoadingTransport.ClientSize.Width;
            }
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // The designer container owns the image list and the tooltip, so they are disposed
            // with it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout: seven outer panels docked to the top, each holding an
        /// extended panel with the actual controls, plus the image list and tooltip owned by
        /// components. Docked controls added later are placed first, so panelNeedVehicle, added
        /// last, sits at the top.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityControl));
            this.radioButtonNeedVehicle = new System.Windows.Forms.RadioButton();
            this.extendedPanelNeedVehicle = new ExtendedPanel.ExtendedPanel();
            this.panelNeedVehicle = new System.Windows.Forms.Panel();
            this.panelLoadingTransport = new System.Windows.Forms.Panel();
            this.extendedPanelLoadingTransport = new ExtendedPanel.ExtendedPanel();
            this.loadingTransportControl1 = new LoadingTransportControl();
            this.panelDontNeedVehicle = new System.Windows.Forms.Panel();
            this.extendedPanelDontNeedVehicle = new ExtendedPanel.ExtendedPanel();
            this.panelDontNeedVehicleSub2 = new System.Windows.Forms.Panel();
            this.checkBoxTimePerDistance2 = new System.Windows.Forms.CheckBox();
            this.labelDrillLength = new System.Windows.Forms.Label();
            this.netFlexGridActivityTimes2 = new NETFlexGrid.NETFlexGrid();
            this.labelTime2 = new System.Windows.Forms.Label();
            this.textBoxDrillLength = new C1.Win.C1Input.C1NumericEdit();
            this.panelDontNeedVehicleSub1 = new System.Windows.Forms.Panel();
            this.checkBoxActivityDontNeedVehicle = new System.Windows.Forms.CheckBox();
            this.radioButtonDontNeedVehicle = new System.Windows.Forms.RadioButton();
            this.panelRound = new System.Windows.Forms.Panel();
            this.extendedpanelRound = new ExtendedPanel.ExtendedPanel();
            this.comboBoxIntervalType = new System.Windows.Forms.ComboBox();
            this.labelIntervalType = new System.Windows.Forms.Label();
            this.panelExtraTime = new System.Windows.Forms.Panel();
            this.extendedPanelExtraTime = new ExtendedPanel.ExtendedPanel();
            this.comboBoxExtraValue = new System.Windows.Forms.ComboBox();
            this.textBoxExtraTime = new C1.Win.C1Input.C1NumericEdit();
            this.labelExtraTime = new System.Windows.Forms.Label();
            this.panelExtraCheckbox = new System.Windows.Forms.Panel();
            this.extendedPanelExtraCheckbox = new ExtendedPanel.ExtendedPanel();
            this.labelNoEditing = new System.Windows.Forms.Label();
            this.checkBoxExtra = new System.Windows.Forms.CheckBox();
            this.panelAmountPerTurn = new System.Windows.Forms.Panel();
            this.extendedPanelAmountPerTurn = new ExtendedPanel.ExtendedPanel();
            this.buttonReset = new System.Windows.Forms.Button();
            this.netFlexGridAmountPerTurn = new NETFlexGrid.NETFlexGrid();
            this.labelAmountPerTurnCation = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.c1SuperTooltip1 = new C1.Win.C1SuperTooltip.C1SuperTooltip(this.components);
            this.extendedPanelNeedVehicle.SuspendLayout();
            this.panelNeedVehicle.SuspendLayout();
            this.panelLoadingTransport.SuspendLayout();
            this.extendedPanelLoadingTransport.SuspendLayout();
            this.panelDontNeedVehicle.SuspendLayout();
            this.extendedPanelDontNeedVehicle.SuspendLayout();
            this.panelDontNeedVehicleSub2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDrillLength)).BeginInit();
            this.panelDontNeedVehicleSub1.SuspendLayout();
            this.panelRound.SuspendLayout();
            this.extendedpanelRound.SuspendLayout();
            this.panelExtraTime.SuspendLayout();
            this.extendedPanelExtraTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxExtraTime)).BeginInit();
            this.panelExtraCheckbox.SuspendLayout();
            this.extendedPanelExtraCheckbox.SuspendLayout();
            this.panelAmountPerTurn.SuspendLayout();
            this.extendedPanelAmountPerTurn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridAmountPerTurn)).BeginInit();
            this.SuspendLayout();

            this.radioButtonNeedVehicle.Location = new System.Drawing.Point(8, 8);
            this.radioButtonNeedVehicle.Name = "radioButtonNeedVehicle";
            this.radioButtonNeedVehicle.Size = new System.Drawing.Size(136, 16);
            this.radioButtonNeedVehicle.TabIndex = 0;
            this.radioButtonNeedVehicle.Text = "Activity needs vehicle";
            this.radioButtonNeedVehicle.CheckedChanged += new System.EventHandler(this.radioButtonNeedVehicle_CheckedChanged);

            this.extendedPanelNeedVehicle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedPanelNeedVehicle.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelNeedVehicle.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelNeedVehicle.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            this.extendedPanelNeedVehicle.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelNeedVehicle.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelNeedVehicle.Controls.Add(this.radioButtonNeedVehicle);
            this.extendedPanelNeedVehicle.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelNeedVehicle.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelNeedVehicle.Location = new System.Drawing.Point(8, 8);
            this.extendedPanelNeedVehicle.Name = "extendedPanelNeedVehicle";
            this.extendedPanelNeedVehicle.ShowCaption = false;
            this.extendedPanelNeedVehicle.Size = new System.Drawing.Size(272, 31);
            this.extendedPanelNeedVehicle.TabIndex = 11;

            this.panelNeedVehicle.Controls.Add(this.extendedPanelNeedVehicle);
            this.panelNeedVehicle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelNeedVehicle.Location = new System.Drawing.Point(0, 0);
            this.panelNeedVehicle.Name = "panelNeedVehicle";
            this.panelNeedVehicle.Size = new System.Drawing.Size(288, 45);
            this.panelNeedVehicle.TabIndex = 12;
            this.panelNeedVehicle.VisibleChanged += new System.EventHandler(this.panelNeedVehicle_VisibleChanged);

            this.panelLoadingTransport.AutoScroll = true;
            this.panelLoadingTransport.Controls.Add(this.extendedPanelLoadingTransport);
            this.panelLoadingTransport.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLoadingTransport.Location = new System.Drawing.Point(0, 45);
            this.panelLoadingTransport.Name = "panelLoadingTransport";
            this.panelLoadingTransport.Size = new System.Drawing.Size(288, 134);
            this.panelLoadingTransport.TabIndex = 14;

            this.extendedPanelLoadingTransport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedPanelLoadingTransport.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelLoadingTransport.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelLoadingTransport.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            this.extendedPanelLoadingTransport.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelLoadingTransport.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelLoadingTransport.Controls.Add(this.loadingTransportControl1);
            this.extendedPanelLoadingTransport.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelLoadingTransport.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelLoadingTransport.Location = new System.Drawing.Point(8, 8);
            this.extendedPanelLoadingTransport.Name = "extendedPanelLoadingTransport";
            this.extendedPanelLoadingTransport.ShowCaption = false;
            this.extendedPanelLoadingTransport.Size = new System.Drawing.Size(270, 123);
            this.extendedPanelLoadingTransport.TabIndex = 11;
            this.extendedPanelLoadingTransport.Resize += new System.EventHandler(this.extendedPanelLoadingTransport_Resize);

            this.loadingTransportControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.loadingTransportControl1.AutoSize = true;
            this.loadingTransportControl1.Dirty = false;
            this.loadingTransportControl1.LoadingTransportMode = LoadingTransportModeEnum.None;
            this.loadingTransportControl1.Location = new System.Drawing.Point(1, 3);
            this.loadingTransportControl1.Name = "loadingTransportControl1";
            this.loadingTransportControl1.Size = new System.Drawing.Size(266, 117);
            this.loadingTransportControl1.TabIndex = 0;
            this.loadingTransportControl1.DirtyChanged += new DirtyDelegate(this.DirtyCallback);
            this.loadingTransportControl1.SizeChanged += new System.EventHandler(this.loadingTransportControl1_SizeChanged);

            this.panelDontNeedVehicle.Controls.Add(this.extendedPanelDontNeedVehicle);
            this.panelDontNeedVehicle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDontNeedVehicle.Location = new System.Drawing.Point(0, 179);
            this.panelDontNeedVehicle.Name = "panelDontNeedVehicle";
            this.panelDontNeedVehicle.Size = new System.Drawing.Size(288, 136);
            this.panelDontNeedVehicle.TabIndex = 15;

            this.extendedPanelDontNeedVehicle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedPanelDontNeedVehicle.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelDontNeedVehicle.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelDontNeedVehicle.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            this.extendedPanelDontNeedVehicle.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelDontNeedVehicle.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelDontNeedVehicle.Controls.Add(this.panelDontNeedVehicleSub2);
            this.extendedPanelDontNeedVehicle.Controls.Add(this.panelDontNeedVehicleSub1);
            this.extendedPanelDontNeedVehicle.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelDontNeedVehicle.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelDontNeedVehicle.Location = new System.Drawing.Point(8, 8);
            this.extendedPanelDontNeedVehicle.Name = "extendedPanelDontNeedVehicle";
            this.extendedPanelDontNeedVehicle.ShowCaption = false;
            this.extendedPanelDontNeedVehicle.Size = new System.Drawing.Size(272, 128);
            this.extendedPanelDontNeedVehicle.TabIndex = 11;

            this.panelDontNeedVehicleSub2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDontNeedVehicleSub2.Controls.Add(this.checkBoxTimePerDistance2);
            this.panelDontNeedVehicleSub2.Controls.Add(this.labelDrillLength);
            this.panelDontNeedVehicleSub2.Controls.Add(this.netFlexGridActivityTimes2);
            this.panelDontNeedVehicleSub2.Controls.Add(this.labelTime2);
            this.panelDontNeedVehicleSub2.Controls.Add(this.textBoxDrillLength);
            this.panelDontNeedVehicleSub2.Location = new System.Drawing.Point(1, 25);
            this.panelDontNeedVehicleSub2.Name = "panelDontNeedVehicleSub2";
            this.panelDontNeedVehicleSub2.Size = new System.Drawing.Size(270, 100);
            this.panelDontNeedVehicleSub2.TabIndex = 13;

            this.checkBoxTimePerDistance2.Enabled = false;
            this.checkBoxTimePerDistance2.Location = new System.Drawing.Point(8, 32);
            this.checkBoxTimePerDistance2.Name = "checkBoxTimePerDistance2";
            this.checkBoxTimePerDistance2.Size = new System.Drawing.Size(208, 16);
            this.checkBoxTimePerDistance2.TabIndex = 1;
            this.checkBoxTimePerDistance2.Text = "Activity time is per meter";
            this.checkBoxTimePerDistance2.CheckedChanged += new System.EventHandler(this.checkBoxTimePerDistance2_CheckedChanged);

            this.labelDrillLength.Enabled = false;
            this.labelDrillLength.Location = new System.Drawing.Point(8, 8);
            this.labelDrillLength.Name = "labelDrillLength";
            this.labelDrillLength.Size = new System.Drawing.Size(136, 16);
            this.labelDrillLength.TabIndex = 1;
            this.labelDrillLength.Text = "Drill length";

            this.netFlexGridActivityTimes2.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivityTimes2.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridActivityTimes2.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivityTimes2.AutoAdjustSize = false;
            this.netFlexGridActivityTimes2.AutoClipboard = true;
            this.netFlexGridActivityTimes2.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:74;}\t1{Width:56;}\t2{Width:56;}\t3{Width:56;}\t";
            this.netFlexGridActivityTimes2.EnableContextMenu = true;
            this.netFlexGridActivityTimes2.Enabled = false;
            this.netFlexGridActivityTimes2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridActivityTimes2.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridActivityTimes2.Location = new System.Drawing.Point(8, 72);
            this.netFlexGridActivityTimes2.Name = "netFlexGridActivityTimes2";
            this.netFlexGridActivityTimes2.Rows.Count = 1;
            this.netFlexGridActivityTimes2.Rows.DefaultSize = 19;
            this.netFlexGridActivityTimes2.Size = new System.Drawing.Size(255, 24);
            this.netFlexGridActivityTimes2.StyleInfo = resources.GetString("netFlexGridActivityTimes2.StyleInfo");
            this.netFlexGridActivityTimes2.TabIndex = 2;
            this.netFlexGridActivityTimes2.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.Grid_CellChanged);

            this.labelTime2.Enabled = false;
            this.labelTime2.Location = new System.Drawing.Point(8, 56);
            this.labelTime2.Name = "labelTime2";
            this.labelTime2.Size = new System.Drawing.Size(263, 13);
            this.labelTime2.TabIndex = 1;
            this.labelTime2.Text = "Time (min) / length meter";

            this.textBoxDrillLength.Enabled = false;
            this.textBoxDrillLength.ImagePadding = new System.Windows.Forms.Padding(0);
            this.textBoxDrillLength.Location = new System.Drawing.Point(191, 8);
            this.textBoxDrillLength.Name = "textBoxDrillLength";
            this.textBoxDrillLength.NumericInput = false;
            this.textBoxDrillLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 1, 0, 0, -2147483648 }), new decimal(new int[] { 1, 0, 0, -2147483648 }), true, true),
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 0, 0, 0, 0 }), null, false, true)});
            this.textBoxDrillLength.Size = new System.Drawing.Size(72, 18);
            this.textBoxDrillLength.TabIndex = 0;
            this.textBoxDrillLength.Tag = null;
            this.textBoxDrillLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxDrillLength.ValueChanged += new System.EventHandler(this.textBoxDrillLength_ValueChanged);

            this.panelDontNeedVehicleSub1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDontNeedVehicleSub1.Controls.Add(this.checkBoxActivityDontNeedVehicle);
            this.panelDontNeedVehicleSub1.Controls.Add(this.radioButtonDontNeedVehicle);
            this.panelDontNeedVehicleSub1.Location = new System.Drawing.Point(1, 1);
            this.panelDontNeedVehicleSub1.Name = "panelDontNeedVehicleSub1";
            this.panelDontNeedVehicleSub1.Size = new System.Drawing.Size(270, 24);
            this.panelDontNeedVehicleSub1.TabIndex = 12;

            this.checkBoxActivityDontNeedVehicle.Location = new System.Drawing.Point(8, 8);
            this.checkBoxActivityDontNeedVehicle.Name = "checkBoxActivityDontNeedVehicle";
            this.checkBoxActivityDontNeedVehicle.Size = new System.Drawing.Size(208, 16);
            this.checkBoxActivityDontNeedVehicle.TabIndex = 0;
            this.checkBoxActivityDontNeedVehicle.Text = "Activity don't need vehicle";
            this.checkBoxActivityDontNeedVehicle.Visible = false;
            this.checkBoxActivityDontNeedVehicle.CheckedChanged += new System.EventHandler(this.checkBoxActivityDontNeedVehicle_CheckedChanged);

            this.radioButtonDontNeedVehicle.Location = new System.Drawing.Point(8, 8);
            this.radioButtonDontNeedVehicle.Name = "radioButtonDontNeedVehicle";
            this.radioButtonDontNeedVehicle.Size = new System.Drawing.Size(160, 16);
            this.radioButtonDontNeedVehicle.TabIndex = 10;
            this.radioButtonDontNeedVehicle.Text = "Activity don't need vehicle";
            this.radioButtonDontNeedVehicle.CheckedChanged += new System.EventHandler(this.radioButtonDontNeedVehicle_CheckedChanged);

            this.panelRound.BackColor = System.Drawing.SystemColors.Control;
            this.panelRound.Controls.Add(this.extendedpanelRound);
            this.panelRound.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelRound.Location = new System.Drawing.Point(0, 400);
            this.panelRound.Name = "panelRound";
            this.panelRound.Size = new System.Drawing.Size(288, 39);
            this.panelRound.TabIndex = 16;

            this.extendedpanelRound.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedpanelRound.BorderColor = System.Drawing.Color.Gray;
            this.extendedpanelRound.CaptionColorOne = System.Drawing.Color.White;
            this.extendedpanelRound.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            this.extendedpanelRound.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedpanelRound.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedpanelRound.Controls.Add(this.comboBoxIntervalType);
            this.extendedpanelRound.Controls.Add(this.labelIntervalType);
            this.extendedpanelRound.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedpanelRound.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedpanelRound.Location = new System.Drawing.Point(8, 8);
            this.extendedpanelRound.Name = "extendedpanelRound";
            this.extendedpanelRound.ShowCaption = false;
            this.extendedpanelRound.Size = new System.Drawing.Size(272, 31);
            this.extendedpanelRound.TabIndex = 11;

            this.comboBoxIntervalType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxIntervalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIntervalType.FormattingEnabled = true;
            this.comboBoxIntervalType.Location = new System.Drawing.Point(87, 4);
            this.comboBoxIntervalType.Name = "comboBoxIntervalType";
            this.comboBoxIntervalType.Size = new System.Drawing.Size(177, 21);
            this.comboBoxIntervalType.TabIndex = 5;
            this.comboBoxIntervalType.SelectedIndexChanged += new System.EventHandler(this.comboBoxIntervalType_SelectedIndexChanged);

            this.labelIntervalType.Location = new System.Drawing.Point(5, 7);
            this.labelIntervalType.Name = "labelIntervalType";
            this.labelIntervalType.Size = new System.Drawing.Size(168, 16);
            this.labelIntervalType.TabIndex = 6;
            this.labelIntervalType.Text = "Interval type:";

            this.panelExtraTime.BackColor = System.Drawing.SystemColors.Control;
            this.panelExtraTime.Controls.Add(this.extendedPanelExtraTime);
            this.panelExtraTime.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelExtraTime.Location = new System.Drawing.Point(0, 439);
            this.panelExtraTime.Name = "panelExtraTime";
            this.panelExtraTime.Size = new System.Drawing.Size(288, 48);
            this.panelExtraTime.TabIndex = 17;

            this.extendedPanelExtraTime.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedPanelExtraTime.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelExtraTime.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelExtraTime.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            this.extendedPanelExtraTime.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelExtraTime.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelExtraTime.Controls.Add(this.comboBoxExtraValue);
            this.extendedPanelExtraTime.Controls.Add(this.textBoxExtraTime);
            this.extendedPanelExtraTime.Controls.Add(this.labelExtraTime);
            this.extendedPanelExtraTime.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelExtraTime.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelExtraTime.Location = new System.Drawing.Point(8, 8);
            this.extendedPanelExtraTime.Name = "extendedPanelExtraTime";
            this.extendedPanelExtraTime.ShowCaption = false;
            this.extendedPanelExtraTime.Size = new System.Drawing.Size(272, 40);
            this.extendedPanelExtraTime.TabIndex = 11;

            this.comboBoxExtraValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxExtraValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExtraValue.FormattingEnabled = true;
            this.comboBoxExtraValue.Location = new System.Drawing.Point(143, 10);
            this.comboBoxExtraValue.Name = "comboBoxExtraValue";
            this.comboBoxExtraValue.Size = new System.Drawing.Size(121, 21);
            this.comboBoxExtraValue.TabIndex = 2;
            this.comboBoxExtraValue.Visible = false;
            this.comboBoxExtraValue.SelectedIndexChanged += new System.EventHandler(this.comboBoxExtraValue_SelectedIndexChanged);

            this.textBoxExtraTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxExtraTime.ImagePadding = new System.Windows.Forms.Padding(0);
            this.textBoxExtraTime.Location = new System.Drawing.Point(208, 10);
            this.textBoxExtraTime.Name = "textBoxExtraTime";
            this.textBoxExtraTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 0, 0, 0, 0 }), null, true, true)});
            this.textBoxExtraTime.Size = new System.Drawing.Size(56, 18);
            this.textBoxExtraTime.TabIndex = 0;
            this.textBoxExtraTime.Tag = null;
            this.textBoxExtraTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxExtraTime.ValueChanged += new System.EventHandler(this.textBoxExtraTime_ValueChanged);

            this.labelExtraTime.Location = new System.Drawing.Point(8, 13);
            this.labelExtraTime.Name = "labelExtraTime";
            this.labelExtraTime.Size = new System.Drawing.Size(152, 16);
            this.labelExtraTime.TabIndex = 1;
            this.labelExtraTime.Text = "Extra time (min):";

            this.panelExtraCheckbox.BackColor = System.Drawing.SystemColors.Control;
            this.panelExtraCheckbox.Controls.Add(this.extendedPanelExtraCheckbox);
            this.panelExtraCheckbox.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelExtraCheckbox.Location = new System.Drawing.Point(0, 487);
            this.panelExtraCheckbox.Name = "panelExtraCheckbox";
            this.panelExtraCheckbox.Size = new System.Drawing.Size(288, 48);
            this.panelExtraCheckbox.TabIndex = 18;

            this.extendedPanelExtraCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedPanelExtraCheckbox.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelExtraCheckbox.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelExtraCheckbox.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            this.extendedPanelExtraCheckbox.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelExtraCheckbox.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelExtraCheckbox.Controls.Add(this.labelNoEditing);
            this.extendedPanelExtraCheckbox.Controls.Add(this.checkBoxExtra);
            this.extendedPanelExtraCheckbox.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelExtraCheckbox.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelExtraCheckbox.Location = new System.Drawing.Point(8, 8);
            this.extendedPanelExtraCheckbox.Name = "extendedPanelExtraCheckbox";
            this.extendedPanelExtraCheckbox.ShowCaption = false;
            this.extendedPanelExtraCheckbox.Size = new System.Drawing.Size(272, 40);
            this.extendedPanelExtraCheckbox.TabIndex = 11;

            this.labelNoEditing.Enabled = false;
            this.labelNoEditing.Location = new System.Drawing.Point(8, 12);
            this.labelNoEditing.Name = "labelNoEditing";
            this.labelNoEditing.Size = new System.Drawing.Size(232, 16);
            this.labelNoEditing.TabIndex = 0;
            this.labelNoEditing.Text = "Cannot be edited here";

            this.checkBoxExtra.Enabled = false;
            this.checkBoxExtra.Location = new System.Drawing.Point(8, 12);
            this.checkBoxExtra.Name = "checkBoxExtra";
            this.checkBoxExtra.Size = new System.Drawing.Size(208, 16);
            this.checkBoxExtra.TabIndex = 12;
            this.checkBoxExtra.Text = "Extra scaling";
            this.checkBoxExtra.Visible = false;
            this.checkBoxExtra.CheckedChanged += new System.EventHandler(this.checkBoxExtraScaling_CheckedChanged);

            this.panelAmountPerTurn.BackColor = System.Drawing.SystemColors.Control;
            this.panelAmountPerTurn.Controls.Add(this.extendedPanelAmountPerTurn);
            this.panelAmountPerTurn.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAmountPerTurn.Location = new System.Drawing.Point(0, 315);
            this.panelAmountPerTurn.Name = "panelAmountPerTurn";
            this.panelAmountPerTurn.Size = new System.Drawing.Size(288, 85);
            this.panelAmountPerTurn.TabIndex = 19;
            this.panelAmountPerTurn.Visible = false;

            this.extendedPanelAmountPerTurn.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedPanelAmountPerTurn.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelAmountPerTurn.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelAmountPerTurn.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            this.extendedPanelAmountPerTurn.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelAmountPerTurn.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelAmountPerTurn.Controls.Add(this.buttonReset);
            this.extendedPanelAmountPerTurn.Controls.Add(this.netFlexGridAmountPerTurn);
            this.extendedPanelAmountPerTurn.Controls.Add(this.labelAmountPerTurnCation);
            this.extendedPanelAmountPerTurn.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelAmountPerTurn.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelAmountPerTurn.Location = new System.Drawing.Point(8, 8);
            this.extendedPanelAmountPerTurn.Name = "extendedPanelAmountPerTurn";
            this.extendedPanelAmountPerTurn.ShowCaption = false;
            this.extendedPanelAmountPerTurn.Size = new System.Drawing.Size(272, 71);
            this.extendedPanelAmountPerTurn.TabIndex = 11;

            this.buttonReset.Location = new System.Drawing.Point(218, 29);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(52, 23);
            this.buttonReset.TabIndex = 65;
            this.buttonReset.Text = "Reset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);

            this.netFlexGridAmountPerTurn.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridAmountPerTurn.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridAmountPerTurn.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridAmountPerTurn.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridAmountPerTurn.AutoAdjustSize = false;
            this.netFlexGridAmountPerTurn.AutoClipboard = true;
            this.netFlexGridAmountPerTurn.ColumnInfo = "3,1,0,0,0,85,Columns:0{Width:66;Caption:\"Step\";}\t1{Caption:\"Percentage\";Style:\"DataType:System.Int32;TextAlign:RightCenter;\";}\t2{Width:25;Name:\"Remove\";}\t";
            this.netFlexGridAmountPerTurn.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.netFlexGridAmountPerTurn.EnableContextMenu = true;
            this.netFlexGridAmountPerTurn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridAmountPerTurn.Location = new System.Drawing.Point(6, 29);
            this.netFlexGridAmountPerTurn.Name = "netFlexGridAmountPerTurn";
            this.netFlexGridAmountPerTurn.Rows.Count = 2;
            this.netFlexGridAmountPerTurn.Rows.DefaultSize = 19;
            this.netFlexGridAmountPerTurn.Size = new System.Drawing.Size(211, 38);
            this.netFlexGridAmountPerTurn.StyleInfo = resources.GetString("netFlexGridAmountPerTurn.StyleInfo");
            this.netFlexGridAmountPerTurn.TabIndex = 64;
            this.netFlexGridAmountPerTurn.Scrolled += new System.Windows.Forms.ScrollEventHandler(this.netFlexGridAmountPerTurn_Scrolled);
            this.netFlexGridAmountPerTurn.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridAmountPerTurn_CellChanged);
            this.netFlexGridAmountPerTurn.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridAmountPerTurn_OwnerDrawCell);

            this.labelAmountPerTurnCation.Enabled = false;
            this.labelAmountPerTurnCation.Location = new System.Drawing.Point(5, 10);
            this.labelAmountPerTurnCation.Name = "labelAmountPerTurnCation";
            this.labelAmountPerTurnCation.Size = new System.Drawing.Size(250, 16);
            this.labelAmountPerTurnCation.TabIndex = 1;
            this.labelAmountPerTurnCation.Text = "Amount per turn (in percent)";

            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");

            this.c1SuperTooltip1.Font = new System.Drawing.Font("Tahoma", 8F);

            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panelExtraCheckbox);
            this.Controls.Add(this.panelExtraTime);
            this.Controls.Add(this.panelRound);
            this.Controls.Add(this.panelAmountPerTurn);
            this.Controls.Add(this.panelDontNeedVehicle);
            this.Controls.Add(this.panelLoadingTransport);
            this.Controls.Add(this.panelNeedVehicle);
            this.MinimumSize = new System.Drawing.Size(288, 0);
            this.Name = "ActivityControl";
            this.Size = new System.Drawing.Size(288, 638);
            this.Load += new System.EventHandler(this.ActivityControl_Load);
            this.Resize += new System.EventHandler(this.ActivityControl_Resize);
            this.extendedPanelNeedVehicle.ResumeLayout(false);
            this.panelNeedVehicle.ResumeLayout(false);
            this.panelLoadingTransport.ResumeLayout(false);
            this.extendedPanelLoadingTransport.ResumeLayout(false);
            this.extendedPanelLoadingTransport.PerformLayout();
            this.panelDontNeedVehicle.ResumeLayout(false);
            this.extendedPanelDontNeedVehicle.ResumeLayout(false);
            this.panelDontNeedVehicleSub2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDrillLength)).EndInit();
            this.panelDontNeedVehicleSub1.ResumeLayout(false);
            this.panelRound.ResumeLayout(false);
            this.extendedpanelRound.ResumeLayout(false);
            this.panelExtraTime.ResumeLayout(false);
            this.extendedPanelExtraTime.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxExtraTime)).EndInit();
            this.panelExtraCheckbox.ResumeLayout(false);
            this.extendedPanelExtraCheckbox.ResumeLayout(false);
            this.panelAmountPerTurn.ResumeLayout(false);
            this.extendedPanelAmountPerTurn.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridAmountPerTurn)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Helper types
        /// <summary>
        /// Stored in a loading method combo's Tag, to find the entry in the activity's loading and
        /// transport data by alternative and rock type.
        /// </summary>
        private class MethodInfo
        {
            public MethodInfo(RockTypeEnum rockType, int alternative)
            {
                this.RockType = rockType;
                this.Alternative = alternative;
            }

            public RockTypeEnum RockType;
            public int Alternative;
        }

        /// <summary>
        /// Combo item for a transport method; its display text comes from the language resource.
        /// </summary>
        private class TransportTypeInfo
        {
            public TransportTypeInfo(TransportMethodEnum type)
            {
                Type = type;
                // The display name is looked up in the language resource under the key
                // Transport_<method>_Name.
                Name = "Transport_" + type + "_Name";
                Name = SimDataStorage.DataStorage.LanguageResource.GetString(Name);
            }

            public TransportMethodEnum Type;
            public string Name = "";

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Combo item for an interval type. Being a struct, it is boxed when added, and handlers
        /// read it back with an unboxing cast.
        /// </summary>
        private struct IntervalTypeInfo
        {
            public Activity.IntervalTypeEnum IntervalType;
            public string Name;

            public IntervalTypeInfo(Activity.IntervalTypeEnum intervalType, string name)
            {
                this.IntervalType = intervalType;
                this.Name = name;
            }

            /// <summary>
            /// The combo box shows this text for each interval choice.
            /// </summary>
            public override string ToString()
            {
                return this.Name;
            }
        }
        #endregion

        #region Instance
        /// <summary>
        /// Normal shows everything for the type. OnlyWithoutVehicle hides the vehicle toggles, and
        /// for types other than truck loading it also hides the loading panel. DestinationsOnly
        /// shows only the loading panel for truck loading.
        /// </summary>
        public enum ShowModeEnum
        {
            Normal,
            OnlyWithoutVehicle,
            DestinationsOnly

        }
        #endregion
    }
}
