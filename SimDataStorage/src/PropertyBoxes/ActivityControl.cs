/*
 * Edits one activity of a mining activity cycle through a stack of top-docked panels: vehicle use,
 * time tables, drill length, interval type, extra time or backfill method, loading and transport
 * routing, and in production the amount per turn. LoadData clones the given activity and fills the
 * controls with EnableEvents off. After that, the handlers change the clone and set m_Dirty.
 * SaveData validates and, when dirty, writes the edits onto the target activity and publishes it
 * as ModifiedActivity. Panels are laid out by adding and removing pixel heights, and SetHeight
 * fits the control to the lowest visible panel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

using SyvoLia.Baseclasses;
using SimDataStorage.Controls;
using PelviNor;


using C1.Win.C1FlexGrid;
using static SyvoLia.Baseclasses.Activity;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// TheActivity, m_Dirty and EnableEvents are shared by all handlers, and the handlers read
	/// TheActivity, so LoadData must run before any user input or SaveData. Layout setters work
	/// with relative pixel shifts and guard on their stored flag. A flag written straight to its
	/// field would therefore no longer match the panels, and later shifts would go the wrong way.
	/// </summary>
	public class ActivityControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// This does the same as the OnlyWithoutVehicles setter, and also calls Print.
        /// </summary>
        private void Test(bool val)
        {
            // A value equal to the stored flag changes nothing. This keeps the paired height
            // shifts below balanced: each shrink by the strip's height is matched by exactly one
            // grow when the flag is cleared again.
            if (val != onlyWithoutVehicles)
            {
                onlyWithoutVehicles = val;
                if (showNothing) return;
                panelDontNeedVehicleSub1.Visible = !val;
                if (onlyWithoutVehicles)
                {
                    // Sub2 takes over the hidden strip's space; the else branch reverses it
                    // exactly.
                    panelDontNeedVehicle.Height -= panelDontNeedVehicleSub1.Height;
                    panelDontNeedVehicleSub2.Height += panelDontNeedVehicleSub1.Height;
                    panelDontNeedVehicleSub2.Top -= panelDontNeedVehicleSub1.Height;
                }
                else
                {
                    panelDontNeedVehicle.Height += panelDontNeedVehicleSub1.Height;
                    panelDontNeedVehicleSub2.Height -= panelDontNeedVehicleSub1.Height;
                    panelDontNeedVehicleSub2.Top += panelDontNeedVehicleSub1.Height;
                }
                // Turn off panel that only needs to be shown if vehicle was needed
                if (CurrentType == ActivityTypeEnum.LoadTransport)
                {
                    // For LoadTransport the vehicle panel stays hidden in both states. Its routing
                    // panel takes that place and is shown only while vehicle use is allowed.
                    panelNeedVehicle.Visible = false;
                    if (onlyWithoutVehicles)
                        panelLoadingTransport.Visible = false;
                    else
                        panelLoadingTransport.Visible = true;
                }
                else
                    panelNeedVehicle.Visible = !val;

                SetHeight();
                Print();
            }
        }
        
		/// <summary>
		/// Owner window passed to LoadData. buttonReset_Click uses it as the parent of its
		/// confirmation prompt.
		/// </summary>
		private System.Windows.Forms.IWin32Window WndHandle;

        private int DefaultWidth;

        /// <summary>
        /// Starting at Unknown makes the first assignment of any other type to CurrentType differ
        /// from the stored value, so the full layout pass runs for it. ShowNothing uses the same
        /// value to force a rebuild.
        /// </summary>
        private ActivityTypeEnum m_CurrentType = ActivityTypeEnum.Unknown;
        /// <summary>
        /// True matches the designer, where panelRound is visible. CurrentType reads it to pick
        /// panelRound as the default bottom panel.
        /// </summary>
        private bool m_ShowRound = true;
        private bool ShowTimeType = true;
        /// <summary>
        /// True means the 24-pixel drill-length row is currently reserved above the no-vehicle time
        /// table, as it is in the designer. CurrentType removes the row for other types and records
        /// the new state here.
        /// </summary>
        private bool ShowDefaultDrillLength = true;
        private Color panelColor = Color.FromKnownColor(KnownColor.Control);
        private bool roundedCorners = true;

        /// <summary>
        /// Filled by SaveData. It is the edited clone when nothing was written to a target, or the
        /// target activity itself once the edits have been moved onto it.
        /// </summary>
        public IActivity ModifiedActivity = null;
        
		/// <summary>
		/// While this is false, the grid mirroring, the amount-per-turn cell handler and
		/// ControlValueChanged do nothing, and choosing a vehicle does not clear the time checkbox.
		/// LoadData and the grid loaders turn it off, so filling controls is not taken as editing.
		/// </summary>
		private bool EnableEvents = false;

        // Reference to the loaded activity for reading data
		private IActivity TheActivity = null;
        // The activity cycle the loaded activity belongs to
        private ActivityList TheActivityCycle = null;

        /// <summary>
        /// Set by nearly every handler and by SetDirty. While it is false, SaveData writes nothing
        /// and returns true. LoadData clears it last, after its own control updates have set it.
        /// </summary>
        private bool m_Dirty = false;
        /// <summary>
        /// When true, no single location is being edited. The destination boxes are disabled and
        /// not read, the allowed-vehicles button stays hidden, and a time list created by the
        /// no-vehicle checkbox is built with its true flag.
        /// </summary>
        private bool globalEdit = false;
        /// <summary>
        /// Change this through OnlyWithoutVehicles, which shifts the no-vehicle panels. While it is
        /// set, SaveData reads neither destinations nor loading methods.
        /// </summary>
        private bool onlyWithoutVehicles = false;
        /// <summary>
        /// While true, every direct child panel except the extra-checkbox panel is hidden. The type
        /// and vehicle setters then store their value without touching the layout.
        /// </summary>
        private bool showNothing = false;
        /// <summary>
        /// Both start true to match the designer, where the ore/waste and backfill blocks are
        /// shown. The setters shift the routing panel only when the value changes.
        /// </summary>
        private bool showLTOreWaste = true;
        private bool showLTBackfill = true;

		private System.Windows.Forms.Label labelArea;
		private System.Windows.Forms.ComboBox comboBoxIntervalType;
		private System.Windows.Forms.Label labelIntervalType;
		private System.Windows.Forms.Panel BottomPanel;
        private Panel panelOreWaste;
        private Panel panelBackfill;
        private ComboBox comboBoxBackfillDestination2;
        private Label labelBackfillDestination;
        private Label labelBackfillMethod;
        private ComboBox comboBoxBackfillDestination1;
        private ComboBox comboBoxBackfillLoadingMethod1;
        private Label labelAlt1Backfill;
        private ComboBox comboBoxBackfillLoadingMethod2;
        private Label labelAlt2Backfill;
		/// <summary>
		/// The interval editor currently placed in extendedpanelRound, or null before the first
		/// interval type is chosen. When it is replaced, its height is subtracted from the panel
		/// before the new editor's height is added.
		/// </summary>
		private Control ShownIntervalControl;
        private System.Windows.Forms.ComboBox comboBoxExtraValue;
        private Panel panelAmountPerTurn;
        private ExtendedPanel.ExtendedPanel extendedPanelAmountPerTurn;
        private Label labelAmountPerTurnCation;
        private NETFlexGrid.NETFlexGrid netFlexGridAmountPerTurn;
        private ImageList imageList1;
        private Button buttonReset;
        private Button buttonLTPropAlt1Ore;
        private Button buttonLTPropAlt2Waste;
        private Button buttonLTPropAlt1Waste;
        private Button buttonLTPropAlt2Ore;
        private Button buttonLTPropAlt2Backfill;
        private Button buttonLTPropAlt1Backfill;
        /// <summary>
        /// Set by LoadData. True makes the control use ActivityTimesForProduction instead of
        /// ActivityTimes, and turns on saving and checking of the amount per turn.
        /// </summary>
        private bool Production = false;
		private System.Windows.Forms.CheckBox checkBoxExtra;
        private Panel panelDontNeedVehicleSub1;
        private Panel panelDontNeedVehicleSub2;
        private Label labelNoEditing;
        private ComboBox comboBoxOreDestination1;
        private ComboBox comboBoxOreLoadingMethod1;
        private Label labelAlt1OreLoading;
        private Label labelAlt1WasteLoading;
        private Label labelAlt2OreLoading;
        private ComboBox comboBoxOreDestination2;
        private ComboBox comboBoxOreLoadingMethod2;
        private ComboBox comboBoxWasteLoadingMethod1;
        private ComboBox comboBoxWasteDestination1;
        private ComboBox comboBoxWasteLoadingMethod2;
        private ComboBox comboBoxWasteDestination2;
        private Label labelAlt2WasteLoading;
        private Panel panelExtraCheckbox;
        private ExtendedPanel.ExtendedPanel extendedPanelExtraCheckbox;
        private Panel panelLoadingTransport;
        private ExtendedPanel.ExtendedPanel extendedPanelLoadingTransport;
        private Label labelWasteLoading;
        private Label labelWasteDestination;
        private Label labelOreLoading;
        private Label labelOreDestination;
        private Panel panelDontNeedVehicle;
        private ExtendedPanel.ExtendedPanel extendedPanelDontNeedVehicle;
        private CheckBox checkBoxActivityDontNeedVehicle;
        private NETFlexGrid.NETFlexGrid netFlexGridActivityTimes2;
        private Label labelTime2;
        private C1.Win.C1Input.C1NumericEdit textBoxDrillLength;
        private Label labelDrillLength;
        private RadioButton radioButtonDontNeedVehicle;
        private CheckBox checkBoxTimePerDistance2;
        private Panel panelRound;
        private ExtendedPanel.ExtendedPanel extendedpanelRound;
        private Panel panelExtraTime;
        private ExtendedPanel.ExtendedPanel extendedPanelExtraTime;
        private Label labelExtraTime;
        private C1.Win.C1Input.C1NumericEdit textBoxExtraTime;
        private CheckBox checkBoxTimePerDistance1;
        private ExtendedPanel.ExtendedPanel extendedPanelNeedVehicle;
        private Panel panelNeedVehicle;
        private NETFlexGrid.NETFlexGrid netFlexGridActivityTimes;
        private Button buttonAllowedVehicles;
        private Label labelTime;
        private CheckBox checkBoxActivityDecidesTime;
        private RadioButton radioButtonNeedVehicle;

		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// This constructor leaves TheActivity null, so LoadData must be called before the control
        /// is used or saved. Init is not run on this path, so the colors and the drill-length label
        /// keep their designer values.
        /// </summary>
        public ActivityControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // The designer width is kept as DefaultWidth.
            DefaultWidth = Width;

			// Lets BackColor be set to a transparent color, which a UserControl otherwise rejects.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		/// <summary>
		/// Builds the control for one activity outside production. The activity passed as ga is
		/// cloned in LoadData, so it only changes through a later SaveData.
		/// </summary>
		public ActivityControl(System.Windows.Forms.IWin32Window wndHandle, ActivityList al, GraphicActivity ga, BaseGraphicLocation loc, bool globalEdit)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            DefaultWidth = Width;

            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			// GlobalEdit must be set before Init and LoadData, because it decides button
			// visibility and how the tables are built.
			GlobalEdit = globalEdit;

			// Init runs first, because it sets the panel colors and the length label before
			// LoadData lays out the panels.
			Init(ga.Type);
			// The last argument is production false, so this path edits ActivityTimes and never
			// shows the amount-per-turn panel.
			LoadData(wndHandle, al, ga, loc, globalEdit, false);
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns imageList1, so the remove-button images are released here. Child
			// controls are disposed through base.Dispose.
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
		/// BackColor goes through the override below, which also paints the seven outer panels. Six
		/// of them are then set to the frame color, which leaves panelAmountPerTurn with the
		/// background color. The order of these lines decides each panel's final color.
		/// </summary>
		private void Init(ActivityTypeEnum type)
		{
			BackColor = DataStorage.Instance.BackgroundColor;
			panelDontNeedVehicle.BackColor = DataStorage.Instance.FrameBackgroundColor;
			panelExtraCheckbox.BackColor = DataStorage.Instance.FrameBackgroundColor;
			panelExtraTime.BackColor = DataStorage.Instance.FrameBackgroundColor;
			panelLoadingTransport.BackColor = DataStorage.Instance.FrameBackgroundColor;
			panelNeedVehicle.BackColor = DataStorage.Instance.FrameBackgroundColor;
			panelRound.BackColor = DataStorage.Instance.FrameBackgroundColor;

			// The length label names advance for continuous miners and boom length for others,
			// with the configured unit.
			if (type == ActivityTypeEnum.ContinuousMiner)
				labelDrillLength.Text = string.Format(DataStorageResource.Label_ContinuousMiningAdvanceLength, DataStorage.Instance.Settings.SmallDistanceUnitString);
			else
				labelDrillLength.Text = string.Format(DataStorageResource.Label_BoomLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
		}

		/// <summary>
		/// Order matters. The clone is made first because the handlers fired by the control updates
		/// below write into TheActivity. The type layout runs before the grids are sized, and the
		/// time tables are built before the interval editor and routing are filled.
		/// </summary>
		public void LoadData(IWin32Window wndHandle, ActivityList al, IActivity ga, BaseGraphicLocation loc, bool globalEdit, bool production)
		{
			WndHandle = wndHandle;

			// Events stay off while the controls are filled, so the loading does not count as a
			// user edit. At the end m_Dirty is cleared and events are turned on.
			EnableEvents = false;
			// The setter decides the allowed-vehicles button from the previous type. CurrentType
			// below decides it again for the loaded type.
			GlobalEdit = globalEdit;
			Production = production;
			// Editing works on a clone. The passed activity only changes in SaveData.
			TheActivity = ga.Clone();

			TheActivityCycle = al;

            #region Check data
            // The type-specific layout runs only when the type differs from the previous one. For
            // the same type, only the height is recomputed.
            CurrentType = TheActivity.Type;
            
            // Backfill routing is shown only if the location accepts backfill or is a backfill
            // plant.
            if (loc != null)
                ShowLTBackfill = loc.AllowedRockTypeToRecieve[(int)RockTypeEnum.Backfill] || loc is GraphicBackfillPlantLocation;
            else
                ShowLTBackfill = false;

			// A change here fires the checkbox handler, which enables or disables the vehicle time
			// grid and its label to match the loaded flag.
			checkBoxActivityDecidesTime.Checked = TheActivity.UseActivityTime;
			if (production)
            {
                // In production the extra-time panel is kept only for VentFan, where it holds the
                // ventilation time. The interval panel is kept only for Hoist.
                if (TheActivity.Type != ActivityTypeEnum.VentFan)
                    panelExtraTime.Visible = false;
                if (TheActivity.Type != ActivityTypeEnum.Hoist)
                    ShowRound = false;

				// A production list is created on demand and given the configured distribution
				// type.
				if (TheActivity.ActivityTimesForProduction == null)
				{
					TheActivity.ActivityTimesForProduction = new DistributionInfoList(false);
					TheActivity.ActivityTimeType = (SyvoLia.Baseclasses.DistributionInfo.DistributionEnum)DataStorage.Instance.Settings.WorkTimeDistributionType;
				}

                if (TheActivity.Type == ActivityTypeEnum.Bolter ||
                    TheActivity.Type == ActivityTypeEnum.Drill ||
                    TheActivity.Type == ActivityTypeEnum.RoadHeader ||
                    TheActivity.Type == ActivityTypeEnum.Charge ||
                    TheActivity.Type == ActivityTypeEnum.VentFan)
                {
                    // Bolter, Drill, RoadHeader, Charge and VentFan get the amount-per-turn panel
                    // in production. VentFan keeps its extra-time panel as the bottom one.
                    panelAmountPerTurn.Visible = true;
                    if (TheActivity.Type == ActivityTypeEnum.VentFan)
                        BottomPanel = panelExtraTime;
                    else
                        BottomPanel = panelAmountPerTurn;
                    // The amount-per-turn panel adds to the control height before the grid is
                    // sized.
                    Height += panelAmountPerTurn.Height;
                    // A null array here makes LoadAmountPerTurn show the cycle's values under the
                    // global caption instead of local values.
                    LoadAmountPerTurn(al, TheActivity.AmountPerTurnInPercent);
                }
			}
            
            // Set if we need vehicle to do this activity
            if (TheActivity.VehicleNeeded)
            {
                // Setting a radio button fires its handler, which writes VehicleNeeded back,
                // enables the matching panel, and sets the other radio, which may fire that
                // handler too. With EnableEvents off, the vehicle radio keeps the loaded time flag
                // instead of clearing it.
                checkBoxActivityDontNeedVehicle.Checked = false;
                radioButtonNeedVehicle.Checked = true;
            }
            else
            {
                // Checking the box fires its handler. Outside production it creates an empty time
                // list when the activity has none. In production it rebuilds the grid from the
                // production list.
                checkBoxActivityDontNeedVehicle.Checked = true;
                radioButtonDontNeedVehicle.Checked = true;
            }

            // Set home long the drill is
            if (TheActivity.Type == ActivityTypeEnum.FaceDrill || TheActivity.Type == ActivityTypeEnum.ContinuousMiner)
            {
                // A length of 0 or less counts as unset and shows the default face drill length.
                if (TheActivity.DrillLengthWithoutVehicle > 0)
                    textBoxDrillLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(TheActivity.DrillLengthWithoutVehicle);
                else textBoxDrillLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(SyvoLia.Baseclasses.Activity.DefaultFaceDrillLength);
            }

            // Set whether we need to compare activity times with percent of face length
            if (TheActivity.ActivityTimePerDistance == ActivityTimeTypeEnum.TimePerDistance)
                checkBoxTimePerDistance1.Checked = true;
            else
                checkBoxTimePerDistance1.Checked = false;

            // These are called directly with nulls, so the time labels match the loaded
            // per-distance setting even when Checked did not change. They also set m_Dirty, which
            // is cleared at the end.
            checkBoxTimePerDistance1_CheckedChanged(null, null);
            checkBoxTimePerDistance2_CheckedChanged(null, null);

			// Holds a grid height first, and then the height change to pass on to the enclosing
			// panel.
			int rowHeight;
			// Defaults to the ordinary time list. Both branches below switch to the production
			// list when editing production.
			DistributionInfoList dil = TheActivity.ActivityTimes;


            if(TheActivity.Type == ActivityTypeEnum.Backfill)
            {
                // Backfill reuses the extra-time panel: the numeric box is hidden, the method
                // combo is shown, and this panel becomes the bottom one.
                labelExtraTime.Text = "Backfill method:";
				panelExtraTime.Visible = true;
				textBoxExtraTime.Visible = false;
				comboBoxExtraValue.Visible = true;
                BottomPanel = panelExtraTime;
                List<BackfillMethodInfo> methodList = new List<BackfillMethodInfo>();
                int index = 0;
                int selectIndex = 0;
                // Each backfill method is shown by its resource text "BackfillMethod_<name>". The
                // stored Value picks the entry, and an unknown value falls back to the first
                // method.
                foreach(BackfillMethodEnum method in Enum.GetValues(typeof(BackfillMethodEnum)))
                {
                    methodList.Add(new BackfillMethodInfo(method, DataStorage.LanguageResource.GetString(string.Format("BackfillMethod_{0}", method))));
                    if (TheActivity.Value == (int)method)
                        selectIndex = index;
                    index++;
                }
                // Binding through DataSource shows each entry by its MethodName member. SaveData
                // reads the chosen method back from SelectedItem.
                comboBoxExtraValue.DataSource = methodList;
                comboBoxExtraValue.DisplayMember = "MethodName";
                comboBoxExtraValue.SelectedIndex = selectIndex;
            }

            // Drill, Bolter and Hoist show their table in the vehicle panel's grid. Every other
            // type fills the no-vehicle grid and, when it has a list, copies that grid's shape
            // into the vehicle grid.
            if (TheActivity.Type == ActivityTypeEnum.Drill || TheActivity.Type == ActivityTypeEnum.Bolter || TheActivity.Type == ActivityTypeEnum.Hoist)
			{
                if (production) dil = TheActivity.ActivityTimesForProduction;
                
                rowHeight = netFlexGridActivityTimes.Height;

				// These three types keep their table in the vehicle panel's grid. The width gets
				// +4 and the height covers all rows plus 10, so the whole table shows without a
				// scrollbar.
				DataStorage.Instance.CreateActivityTimeTable(netFlexGridActivityTimes, dil, TheActivity.ActivityTimePerDistance, true, 60, globalEdit, null);
    			netFlexGridActivityTimes.SetMaximumSize(new Size(netFlexGridActivityTimes.Width + 4, netFlexGridActivityTimes.Rows[0].HeightDisplay * netFlexGridActivityTimes.Rows.Count + 10));
				netFlexGridActivityTimes.OnRowColChanged();

				// The table height change is passed on to the enclosing panel. For example, a grid
				// growing from 24 to 92 pixels adds 68 to panelNeedVehicle.
				rowHeight = netFlexGridActivityTimes.Height - rowHeight;
                panelNeedVehicle.Height += rowHeight;
			}
			else
			{
				rowHeight = netFlexGridActivityTimes2.Height;

                if (production) dil = TheActivity.ActivityTimesForProduction;

                DataStorage.Instance.CreateActivityTimeTable(netFlexGridActivityTimes2, dil, TheActivity.ActivityTimePerDistance, true, 60, globalEdit, null);				
                // Without a time list the grid is emptied, and the panel shrinks by the former
                // height.
                if (dil == null)
                    rowHeight = -rowHeight;
                else
                {
                    netFlexGridActivityTimes2.SetMaximumSize(new Size(netFlexGridActivityTimes2.Width + 4, netFlexGridActivityTimes2.Rows[0].HeightDisplay * netFlexGridActivityTimes2.Rows.Count + 10));
                    netFlexGridActivityTimes2.OnRowColChanged();

                    rowHeight = netFlexGridActivityTimes2.Height - rowHeight;

				    // The first grid is given the same shape and row data, so Grid_CellChanged can
				    // mirror edits between the two.
				    netFlexGridActivityTimes.Rows.Count = netFlexGridActivityTimes2.Rows.Count;
				    netFlexGridActivityTimes.Cols.Count = netFlexGridActivityTimes2.Cols.Count;

    				panelDontNeedVehicle.Height += rowHeight;

					for (int row = netFlexGridActivityTimes2.Rows.Fixed ; row < netFlexGridActivityTimes2.Rows.Count ; row++)
						netFlexGridActivityTimes.Rows[row].UserData = netFlexGridActivityTimes2.Rows[row].UserData;

                }
			}

			// The second grid is built again here for every type, so the no-vehicle table always
			// shows the same list as the vehicle table.
			rowHeight = netFlexGridActivityTimes2.Height;
			DataStorage.Instance.CreateActivityTimeTable(netFlexGridActivityTimes2, dil, TheActivity.ActivityTimePerDistance, true, 60, globalEdit, null);			
			// Here the height limit is the grid's height after rebuilding, plus its earlier
			// height, plus 4. This is not the row-based limit used above.
			netFlexGridActivityTimes2.SetMaximumSize(new Size(netFlexGridActivityTimes2.Width + 4, netFlexGridActivityTimes2.Height + rowHeight + 4));
			netFlexGridActivityTimes2.OnRowColChanged();

			rowHeight = netFlexGridActivityTimes2.Height - rowHeight;

			// This delta is applied for every type, including Drill, Bolter and Hoist, whose main
			// table lives in the vehicle panel.
			panelDontNeedVehicle.Height += rowHeight;


			// Set interval type settings
			for (int index = 0 ; index < comboBoxIntervalType.Items.Count ; index++)
			{
				// Selecting an entry fires comboBoxIntervalType_SelectedIndexChanged. That handler
				// places the matching interval editor, grows panelRound and the control, and
				// writes the type back. If the stored type is not among the entries CurrentType
				// offered, nothing is selected and no editor appears.
				if (((IntervalTypeInfo)comboBoxIntervalType.Items[index]).IntervalType == TheActivity.IntervalType)
				{
					comboBoxIntervalType.SelectedIndex = index;
					break;
				}
			}

			// Make sure to hide or show appropriate panels
			radioButtonNeedVehicle_CheckedChanged(radioButtonNeedVehicle, null);

			// Set interval
			textBoxExtraTime.Value = TheActivity.ExtraTime / 60;

            #region Set Location Transport Information
            // Only LoadTransport has routing to fill. Every other type leaves the routing boxes
            // empty.
            switch (TheActivity.Type)
            {
                case ActivityTypeEnum.LoadTransport:
                    // The method boxes are filled before the destinations, because both branches
                    // below select methods by index among these items.
                    FillTransportMethods(loc);

                    if (!globalEdit)
                    {
                        List<BaseGraphicLocation> locations = DataStorage.Instance.Layout.GetDestinations(false);
                        
                        // The current location is removed from the list, so material is never sent
                        // back to where it was loaded. Only the first entry with the same ID is
                        // removed.
                        if (loc != null && locations != null) // Just make sure we don't transport back to our current location
                        {
                            int index = 0;
                            // Example: with destinations A, B and C and loc equal to B by ID, the
                            // scan stops at index 1 and B is removed. If loc is absent, the scan
                            // ends at Count and nothing is removed.
                            for (; index < locations.Count && locations[index].ID != loc.ID; index++) ;
                            if (index < locations.Count)
                                locations.RemoveAt(index);
                        }
                        
                        // Filling runs when there are destinations, or when backfill must be
                        // offered even without them.
                        if (locations != null || showLTBackfill)
                        {
                            // These two flags record which special destination entries are offered
                            // after the real locations.
                            bool loadingBays = false;
                            bool recipients = false;
                            // An ArrayList is used so it can be sorted with LocInfoSorter. Loading
                            // bays also go into loadingBayList, which keeps layout order for the
                            // backfill boxes.
                            ArrayList list = new ArrayList();
                            List<LocationInfo> loadingBayList = new List<LocationInfo>();

                            if (locations != null)
                            {
                                for (int index = 0; index < locations.Count; index++)
                                {
                                    if (locations[index].Type == LocationTypeEnum.LoadingBay)
                                    {
                                        loadingBays = true;
                                        loadingBayList.Add(new LocationInfo(locations[index], DestinationEnum.Destination));
                                    }
                                    else if (locations[index] is GraphicRecipientLocation)
                                    {
                                        recipients = true;
                                    }
                                    // Every destination, bays and recipients included, is offered
                                    // to the ore and waste boxes.
                                    list.Add(new LocationInfo(locations[index], DestinationEnum.Destination));
                                }
                            }
                            // Sorting happens after all entries are added, so the real locations
                            // appear alphabetically. The backfill boxes keep their bays in layout
                            // order.
                            list.Sort(new LocInfoSorter());

                            int locIndex;

                            // Set destinations and loading methods
                            ComboBox[] locations1 = null;
                            // locations2 is only read when locations1 is set. A hidden rock type
                            // therefore never uses the method boxes left over from the previous
                            // rock type.
                            ComboBox[] locations2 = null;
                            // ltIndex is used both as a RockTypeEnum value and as the second
                            // LTInfo index, so 0, 1 and 2 must stay ore, waste and backfill.
                            for (int ltIndex = 0; ltIndex < 3; ltIndex++)
                            {
                                switch ((RockTypeEnum)ltIndex)
                                {
                                    case RockTypeEnum.Ore:
                                        if (showLTOreWaste)
                                        {
                                            locations1 = new ComboBox[] { comboBoxOreDestination1, comboBoxOreDestination2 };
                                            locations2 = new ComboBox[] { comboBoxOreLoadingMethod1, comboBoxOreLoadingMethod2 };
                                        }
                                        else
                                        {
                                            locations1 = null;
                                        }
                                        break;
                                    case RockTypeEnum.Waste:
                                        if (showLTOreWaste)
                                        {
                                            locations1 = new ComboBox[] { comboBoxWasteDestination1, comboBoxWasteDestination2 };
                                            locations2 = new ComboBox[] { comboBoxWasteLoadingMethod1, comboBoxWasteLoadingMethod2 };
                                        }
                                        else
                                        {
                                            locations1 = null;
                                        }
                                        break;
                                    case RockTypeEnum.Backfill:
                                        if (showLTBackfill)
                                        {
                                            locations1 = new ComboBox[] { comboBoxBackfillDestination1, comboBoxBackfillDestination2 };
                                            locations2 = new ComboBox[] { comboBoxBackfillLoadingMethod1, comboBoxBackfillLoadingMethod2 };
                                        }
                                        else
                                        {
                                            locations1 = null;
                                        }
                                        break;
                                }

                                // A null locations1 means this rock type's block is hidden, and
                                // neither its destinations nor its methods are filled.
                                if (locations1 != null)
                                {
                                    // Ore and waste offer all sorted destinations plus special
                                    // entries. Backfill offers only the backfill area and the
                                    // loading bays.
                                    if (ltIndex != (int)RockTypeEnum.Backfill)
                                    {
                                        locations1[0].Items.AddRange(list.ToArray());
                                        if (TheActivity.LTInfo[0, ltIndex].TransportDestinationID > 0)
                                        {
                                            // IndexOf returns -1 when the stored ID has no
                                            // matching entry, and a SelectedIndex of -1 leaves the
                                            // box empty.
                                            locIndex = list.IndexOf(TheActivity.LTInfo[0, ltIndex].TransportDestinationID);
                                            locations1[0].SelectedIndex = locIndex;
                                        }
                                        // Alternative 2 gets its own copy of the same sorted list
                                        // and is matched the same way as alternative 1.
                                        locations1[1].Items.AddRange(list.ToArray());
                                        if (TheActivity.LTInfo[1, ltIndex].TransportDestinationID > 0)
                                        {
                                            locIndex = list.IndexOf(TheActivity.LTInfo[1, ltIndex].TransportDestinationID);
                                            locations1[1].SelectedIndex = locIndex;
                                        }

                                        // The special entries are appended after the real
                                        // locations, so when the stored ID equals that entry's
                                        // code, the one just added (Count - 1) is selected.
                                        if (loadingBays)
                                        {
                                            locations1[0].Items.Add(new LocationInfo(null, DestinationEnum.LoadingBay_Materials));
                                            if (TheActivity.LTInfo[0, ltIndex].TransportDestinationID != -1 && TheActivity.LTInfo[0, ltIndex].TransportDestinationID != 0 && TheActivity.LTInfo[0, ltIndex].TransportDestinationID == (int)DestinationEnum.LoadingBay_Materials)
                                                locations1[0].SelectedIndex = locations1[0].Items.Count - 1;
                                            locations1[1].Items.Add(new LocationInfo(null, DestinationEnum.LoadingBay_Materials));
                                            if (TheActivity.LTInfo[1, ltIndex].TransportDestinationID != -1 && TheActivity.LTInfo[1, ltIndex].TransportDestinationID != 0 && TheActivity.LTInfo[1, ltIndex].TransportDestinationID == (int)DestinationEnum.LoadingBay_Materials)
                                                locations1[1].SelectedIndex = locations1[1].Items.Count - 1;
                                        }
                                        // Waste appears when there are loading bays or recipient
                                        // locations, and Backfill only with recipients. The
                                        // special entries therefore follow the real locations in
                                        // the order bay materials, waste, backfill.
                                        if (loadingBays || recipients)
                                        {
                                            locations1[0].Items.Add(new LocationInfo(null, DestinationEnum.Waste));
                                            if (TheActivity.LTInfo[0, ltIndex].TransportDestinationID != -1 && TheActivity.LTInfo[0, ltIndex].TransportDestinationID != 0 && TheActivity.LTInfo[0, ltIndex].TransportDestinationID == (int)DestinationEnum.Waste)
                                                locations1[0].SelectedIndex = locations1[0].Items.Count - 1;
                                            locations1[1].Items.Add(new LocationInfo(null, DestinationEnum.Waste));
                                            if (TheActivity.LTInfo[1, ltIndex].TransportDestinationID != -1 && TheActivity.LTInfo[1, ltIndex].TransportDestinationID != 0 && TheActivity.LTInfo[1, ltIndex].TransportDestinationID == (int)DestinationEnum.Waste)
                                                locations1[1].SelectedIndex = locations1[1].Items.Count - 1;
                                        }
                                        if (recipients)
                                        {
                                            locations1[0].Items.Add(new LocationInfo(null, DestinationEnum.Backfill));
                                            if (TheActivity.LTInfo[0, ltIndex].TransportDestinationID != -1 && TheActivity.LTInfo[0, ltIndex].TransportDestinationID != 0 && TheActivity.LTInfo[0, ltIndex].TransportDestinationID == (int)DestinationEnum.Backfill)
                                                locations1[0].SelectedIndex = locations1[0].Items.Count - 1;
                                            locations1[1].Items.Add(new LocationInfo(null, DestinationEnum.Backfill));
                                            if (TheActivity.LTInfo[1, ltIndex].TransportDestinationID != -1 && TheActivity.LTInfo[1, ltIndex].TransportDestinationID != 0 && TheActivity.LTInfo[1, ltIndex].TransportDestinationID == (int)DestinationEnum.Backfill)
                                                locations1[1].SelectedIndex = locations1[1].Items.Count - 1;
                                        }
                                    }
                                    else
                                    {
                                        // In the backfill box, "backfill area" comes first and the
                                        // loading bays follow, so a bay found at position n sits
                                        // at item n + 1.
                                        locIndex = -1;
                                        locations1[0].Items.Add(new LocationInfo(null, DestinationEnum.BackfillArea));
                                        if (TheActivity.LTInfo[0, ltIndex].TransportDestinationID != -1 && TheActivity.LTInfo[0, ltIndex].TransportDestinationID != 0 && TheActivity.LTInfo[0, ltIndex].TransportDestinationID == (int)DestinationEnum.BackfillArea)
                                            locations1[0].SelectedIndex = locations1[0].Items.Count - 1;
                                        locations1[1].Items.Add(new LocationInfo(null, DestinationEnum.BackfillArea));
                                        if (TheActivity.LTInfo[1, ltIndex].TransportDestinationID != -1 && TheActivity.LTInfo[1, ltIndex].TransportDestinationID != 0 && TheActivity.LTInfo[1, ltIndex].TransportDestinationID == (int)DestinationEnum.BackfillArea)
                                            locations1[1].SelectedIndex = locations1[1].Items.Count - 1;

                                        locations1[0].Items.AddRange(loadingBayList.ToArray());
                                        if (TheActivity.LTInfo[0, ltIndex].TransportDestinationID > 0)
                                        {
                                            for (locIndex = 0; locIndex < loadingBayList.Count && loadingBayList[locIndex].LocID != TheActivity.LTInfo[0, ltIndex].TransportDestinationID; locIndex++);
                                            // If no bay matches, locIndex equals the bay count and
                                            // the box is left empty.
                                            if (locIndex < loadingBayList.Count)
                                                locations1[0].SelectedIndex = locIndex + 1;
                                        }
                                        locations1[1].Items.AddRange(loadingBayList.ToArray());
                                        if (TheActivity.LTInfo[1, ltIndex].TransportDestinationID > 0)
                                        {
                                            for (locIndex = 0; locIndex < loadingBayList.Count && loadingBayList[locIndex].LocID != TheActivity.LTInfo[1, ltIndex].TransportDestinationID; locIndex++);
                                            if (locIndex < loadingBayList.Count)
                                                locations1[1].SelectedIndex = locIndex + 1;
                                        }

                                        if (loadingBays)
                                        {
                                            locations1[0].Items.Add(new LocationInfo(null, DestinationEnum.LoadingBay_Materials));
                                            if (TheActivity.LTInfo[0, ltIndex].TransportDestinationID != -1 && TheActivity.LTInfo[0, ltIndex].TransportDestinationID != 0 && TheActivity.LTInfo[0, ltIndex].TransportDestinationID == (int)DestinationEnum.LoadingBay_Materials)
                                                locations1[0].SelectedIndex = locations1[0].Items.Count - 1;
                                            locations1[1].Items.Add(new LocationInfo(null, DestinationEnum.LoadingBay_Materials));
                                            if (TheActivity.LTInfo[1, ltIndex].TransportDestinationID != -1 && TheActivity.LTInfo[1, ltIndex].TransportDestinationID != 0 && TheActivity.LTInfo[1, ltIndex].TransportDestinationID == (int)DestinationEnum.LoadingBay_Materials)
                                                locations1[1].SelectedIndex = locations1[1].Items.Count - 1;
                                        }
                                    }

                                    // Set transport methods
                                    TransportTypeInfo ttype = null;
                                    // Both alternatives are matched in one pass over the first
                                    // method box. This works because all six boxes share the same
                                    // items from FillTransportMethods, so an index valid in one is
                                    // valid in the other.
                                    for (int index = 0; index < locations2[0].Items.Count; index++)
                                    {
                                        ttype = (TransportTypeInfo)locations2[0].Items[index];
                                        if (TheActivity.LTInfo[0, ltIndex].TransportMethod == ttype.Type)
                                            locations2[0].SelectedIndex = index;
                                        if (TheActivity.LTInfo[1, ltIndex].TransportMethod == ttype.Type)
                                            locations2[1].SelectedIndex = index;
                                    }
                                    // A method that is not offered falls back to the first entry.
                                    // It is written back, so the activity and the box agree.
                                    if (locations2[0].SelectedIndex < 0)
                                    {
                                        locations2[0].SelectedIndex = 0;
                                        TheActivity.LTInfo[0, ltIndex].TransportMethod = ((TransportTypeInfo)locations2[0].Items[0]).Type;
                                    }
                                    if (locations2[1].SelectedIndex < 0)
                                    {
                                        locations2[1].SelectedIndex = 0;
                                        TheActivity.LTInfo[1, ltIndex].TransportMethod = ((TransportTypeInfo)locations2[1].Items[0]).Type;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Global edit sets only the loading methods. The destinations stay as
                        // stored in LTInfo.
                        ComboBox[] locations = null;

                        // In global edit there is no single location to route from, so only the
                        // loading methods are editable.
                        comboBoxOreDestination1.Enabled = false;
                        comboBoxWasteDestination1.Enabled = false;
                        comboBoxOreDestination2.Enabled = false;
                        comboBoxWasteDestination2.Enabled = false;

                        comboBoxBackfillDestination1.Enabled = false;
                        comboBoxBackfillDestination2.Enabled = false;

                        // All three rock types are handled here whatever ShowLTOreWaste and
                        // ShowLTBackfill say, unlike the per-location branch.
                        for (int ltIndex = 0; ltIndex < 3; ltIndex++)
                        {
                            switch ((RockTypeEnum)ltIndex)
                            {
                                case RockTypeEnum.Ore:
                                    locations = new ComboBox[] { comboBoxOreLoadingMethod1, comboBoxOreLoadingMethod2 };
                                    break;
                                case RockTypeEnum.Waste:
                                    locations = new ComboBox[] { comboBoxWasteLoadingMethod1, comboBoxWasteLoadingMethod2 };
                                    break;
                                case RockTypeEnum.Backfill:
                                    locations = new ComboBox[] { comboBoxBackfillLoadingMethod1, comboBoxBackfillLoadingMethod2 };
                                    break;
                            }

                            TransportTypeInfo ttype = null;
                            for (int index = 0; index < locations[0].Items.Count; index++)
                            {
                                ttype = (TransportTypeInfo)locations[0].Items[index];
                                if (TheActivity.LTInfo[0, ltIndex].TransportMethod == ttype.Type)
                                    locations[0].SelectedIndex = index;
                                if (TheActivity.LTInfo[1, ltIndex].TransportMethod == ttype.Type)
                                    locations[1].SelectedIndex = index;
                            }
                            if (locations[0].SelectedIndex < 0)
                            {
                                locations[0].SelectedIndex = 0;
                                TheActivity.LTInfo[0, ltIndex].TransportMethod = ((TransportTypeInfo)locations[0].Items[0]).Type;
                            }
                            if (locations[1].SelectedIndex < 0)
                            {
                                locations[1].SelectedIndex = 0;
                                TheActivity.LTInfo[1, ltIndex].TransportMethod = ((TransportTypeInfo)locations[1].Items[0]).Type;
                            }
                        }
                    }
#endregion
                    break;
            }
            #endregion

			m_Dirty = false;

			EnableEvents = true;
            // So far the panels have only been shifted by deltas. This sets the control height
            // from the lowest visible panel.
            SetHeight();
        }

		/// <summary>
		/// Returns true with an empty error when nothing needs saving or all checks pass. Otherwise
		/// error collects one line per failure. Without changes, saveTo is left as it was. A null
		/// saveTo keeps the edits in the clone, which callers read through ModifiedActivity.
		/// </summary>
		public bool SaveData(IActivity saveTo, out string error)
		{
            bool stat = true;
			bool sameSave = false;
			error = "";
			string firsterror = "";

			// This is the grid checked before saving: the vehicle grid for Drill and Bolter, and
			// the no-vehicle grid for every other type.
			NETFlexGrid.NETFlexGrid grid = null;

			if (TheActivity.Type == ActivityTypeEnum.Drill || TheActivity.Type == ActivityTypeEnum.Bolter)
				grid = netFlexGridActivityTimes;
			else
				grid = netFlexGridActivityTimes2;

			if (m_Dirty)
			{
				// The loop can run twice. On the first pass the edits go into the clone, and the
				// shared fields are copied to saveTo. TheActivity then becomes saveTo, and the
				// second pass writes the grid and combo values straight into saveTo and sets
				// sameSave. Any validation failure sets stat to false and ends the loop.
				while (!sameSave && stat != false)
				{
					DistributionInfoList dil = TheActivity.ActivityTimes;
					if (Production)
						dil = TheActivity.ActivityTimesForProduction;
					// Production edits are checked against the production time list. A null list
					// is skipped, so activities without a table can still be saved.
					if (dil != null && !DataStorage.Instance.VerifyActivityTable(grid, dil.UseFaceProfiles, out firsterror))
					{
						error += string.Format("Activity times table has some invalid value:\n{0}\n", firsterror);
						stat = false;
					}

					// Tag is only non-null after the amount-per-turn grid was touched or reset. An
					// untouched grid is not checked against the 100 total.
					if (Production && netFlexGridAmountPerTurn.Tag != null && !VerifyAmountPerTurn(out firsterror))
					{
						error += firsterror;
						stat = false;
					}

					if (stat)
					{
						// useTime is true when a vehicle is chosen. It decides VehicleNeeded and
						// where UseActivityTime comes from.
						bool useTime = true;
						// LoadTransport uses the checkbox rather than the radio pair, because its
						// "don't need vehicle" radio button is hidden.
						if (m_CurrentType == ActivityTypeEnum.LoadTransport)
							useTime = !checkBoxActivityDontNeedVehicle.Checked;
						else
							useTime = radioButtonNeedVehicle.Checked;

						if (useTime)
						{
							// We need a vehicle to perform this activity and it has a time
							TheActivity.VehicleNeeded = true;
							TheActivity.UseActivityTime = checkBoxActivityDecidesTime.Checked;
						}
						else
						{
							// We don't need a vehicle to perform this. The activity decides time
							TheActivity.VehicleNeeded = false;
							// Without a vehicle there is nothing else to supply a duration, so the
							// activity's own time must always be used.
							TheActivity.UseActivityTime = true;
						}

                        // Survey is always saved as a share of length, whatever the per-meter
                        // checkbox shows.
                        if (TheActivity.Type == ActivityTypeEnum.Survey)
                            TheActivity.ActivityTimePerDistance = ActivityTimeTypeEnum.PercentOfLength;
                        else if (checkBoxTimePerDistance1.Checked)
                            TheActivity.ActivityTimePerDistance = ActivityTimeTypeEnum.TimePerDistance;
                        else
                            TheActivity.ActivityTimePerDistance = ActivityTimeTypeEnum.Time;

                        // Set backfill method for performer
                        if (TheActivity.Type == ActivityTypeEnum.Backfill)
                            TheActivity.Value = (int)((BackfillMethodInfo)comboBoxExtraValue.SelectedItem).Method;
                        // Save the active activity table
                        if (TheActivity.Type == ActivityTypeEnum.Drill || TheActivity.Type == ActivityTypeEnum.Bolter)
							DataStorage.Instance.SaveActivityTable(netFlexGridActivityTimes, TheActivity.ActivityTimePerDistance, 60, null);
						else
							DataStorage.Instance.SaveActivityTable(netFlexGridActivityTimes2, TheActivity.ActivityTimePerDistance, 60, null);
						
						
						// The box shows minutes and the activity stores seconds. For example, 5
						// becomes 300.
						TheActivity.ExtraTime = Convert.ToDouble(textBoxExtraTime.Value) * 60;

						// The box shows the configured small distance unit and the activity stores
						// meters, so the value is converted back the opposite way LoadData
						// converted it out.
						if (TheActivity.Type == ActivityTypeEnum.FaceDrill || TheActivity.Type == ActivityTypeEnum.ContinuousMiner)
							TheActivity.DrillLengthWithoutVehicle = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxDrillLength.Value));

                        #region Save touch locations

                        switch (TheActivity.Type)
                        {
                            case ActivityTypeEnum.LoadTransport:
                                LocationInfo transLoc = null;
                                // Destinations are only read in per-location editing with
                                // vehicles. In global edit the destination boxes are disabled and
                                // were never filled.
                                if (!GlobalEdit && !onlyWithoutVehicles)
                                {
                                    ComboBox[] locations = null;
                                    for (int ltIndex = 0; ltIndex < 3; ltIndex++)
                                    {
                                        switch ((RockTypeEnum)ltIndex)
                                        {
                                            case RockTypeEnum.Ore:
                                                if (showLTOreWaste)
                                                    locations = new ComboBox[] { comboBoxOreDestination1, comboBoxOreDestination2 };
                                                else
                                                    locations = null;
                                                break;
                                            case RockTypeEnum.Waste:
                                                if (showLTOreWaste)
                                                    locations = new ComboBox[] { comboBoxWasteDestination1, comboBoxWasteDestination2 };
                                                else
                                                    locations = null;
                                                break;
                                            case RockTypeEnum.Backfill:
                                                if (showLTBackfill)
                                                    locations = new ComboBox[] { comboBoxBackfillDestination1, comboBoxBackfillDestination2 };
                                                else
                                                    locations = null;
                                                break;
                                        }

                                        if (locations != null)
                                        {
                                            // Alternative 1 must have a destination for each shown
                                            // rock type. Alternative 2 is optional.
                                            if (locations[0].SelectedIndex < 0)
                                            {
                                                error += string.Format("Activity doesn't have any destination for {0} transport!\n", (RockTypeEnum)ltIndex);
                                                stat = false;
                                            }
                                            else
                                            {
                                                transLoc = (LocationInfo)locations[0].Items[locations[0].SelectedIndex];
                                                TheActivity.LTInfo[0, ltIndex].TransportDestinationID = transLoc.LocID;
                                            }
                                            if (locations[1].SelectedIndex < 0)
                                            {
                                                // An empty alternative 2 is only cleared to 0 once
                                                // an error has already occurred. Otherwise its
                                                // stored ID is left as it was.
                                                if (!stat)
                                                    TheActivity.LTInfo[1, ltIndex].TransportDestinationID = 0;
                                            }
                                            else
                                            {
                                                transLoc = (LocationInfo)locations[1].Items[locations[1].SelectedIndex];
                                                TheActivity.LTInfo[1, ltIndex].TransportDestinationID = transLoc.LocID;
                                            }
                                        }
                                    }
                                }

                                // Reading SelectedIndex assumes LoadData already forced every
                                // method box to a valid index. A value of -1 here would throw.
                                if (!onlyWithoutVehicles && stat)
                                {
                                    if (showLTOreWaste)
                                    {
                                        TheActivity.LTInfo[0, (int)RockTypeEnum.Ore].TransportMethod = ((TransportTypeInfo)comboBoxOreLoadingMethod1.Items[comboBoxOreLoadingMethod1.SelectedIndex]).Type;
                                        TheActivity.LTInfo[0, (int)RockTypeEnum.Waste].TransportMethod = ((TransportTypeInfo)comboBoxWasteLoadingMethod1.Items[comboBoxWasteLoadingMethod1.SelectedIndex]).Type;

                                        TheActivity.LTInfo[1, (int)RockTypeEnum.Ore].TransportMethod = ((TransportTypeInfo)comboBoxOreLoadingMethod2.Items[comboBoxOreLoadingMethod2.SelectedIndex]).Type;
                                        TheActivity.LTInfo[1, (int)RockTypeEnum.Waste].TransportMethod = ((TransportTypeInfo)comboBoxWasteLoadingMethod2.Items[comboBoxWasteLoadingMethod2.SelectedIndex]).Type;
                                    }
                                    if (showLTBackfill)
                                    {
                                        TheActivity.LTInfo[0, (int)RockTypeEnum.Backfill].TransportMethod = ((TransportTypeInfo)comboBoxBackfillLoadingMethod1.Items[comboBoxBackfillLoadingMethod1.SelectedIndex]).Type;
                                        TheActivity.LTInfo[1, (int)RockTypeEnum.Backfill].TransportMethod = ((TransportTypeInfo)comboBoxBackfillLoadingMethod2.Items[comboBoxBackfillLoadingMethod2.SelectedIndex]).Type;
                                    }
                                }
                                break;
                        }
                        #endregion
					
						// The amount per turn is written into the current TheActivity before the
						// copy below. That copy then carries it onto saveTo by hand.
						if (Production)
							SaveAmountPerTurn(TheActivity);

						if (saveTo != null)
						{
							if (TheActivity != saveTo)
							{
								// Only these fields and the amount-per-turn array are moved onto
								// saveTo on the first pass. VehicleNeeded, UseActivityTime, the
								// time type, extra time, drill length and backfill method reach
								// saveTo through the second pass.
								saveTo.AllowedPerformerIDs = TheActivity.AllowedPerformerIDs;
								saveTo.ActivityTimes = TheActivity.ActivityTimes;
                                saveTo.ActivityTimesForProduction = TheActivity.ActivityTimesForProduction;
								saveTo.Interval = TheActivity.Interval;
								saveTo.Chans2PerformActivity = TheActivity.Chans2PerformActivity;
								saveTo.AlwaysDoUndoneLength = TheActivity.AlwaysDoUndoneLength;
                                saveTo.IntervalType = TheActivity.IntervalType;
                                saveTo.LTInfo = TheActivity.LTInfo;

                                // The amount-per-turn array is carried over by hand, because it is
                                // not among the fields copied onto saveTo above.
                                int[] tmp = TheActivity.AmountPerTurnInPercent;
								TheActivity = saveTo;
                                TheActivity.AmountPerTurnInPercent = tmp;
							}
							else sameSave = true;
						}
						else sameSave = true;
					}
				}
			}
			// When nothing was dirty, this call left TheActivity unchanged, so it may still be the
			// clone made in LoadData.
			ModifiedActivity = TheActivity;
            return stat;
		}

		/// <summary>
		/// Lets an enclosing form make the next SaveData write, for changes made outside these
		/// controls.
		/// </summary>
		public void SetDirty()
		{
			m_Dirty = true;
		}

        /// <summary>
        /// True only for LoadTransport. It reads TheActivity, so it needs LoadData first.
        /// </summary>
        private bool ShallActivateVehicleNeeded()
        {
            if (TheActivity.Type == ActivityTypeEnum.LoadTransport)
                return true;
            return false;
        }

        /// <summary>
        /// Only enables controls. The disabling counterpart is the radio handler's no-vehicle
        /// branch. The time grid, label, per-distance box and vehicles button are enabled only
        /// while the activity defines its own time.
        /// </summary>
        private void EnableVehicleControls()
        {
            // Drill, Bolter and Hoist keep "activity decides time" locked.
            if (TheActivity.Type != ActivityTypeEnum.Drill && TheActivity.Type != ActivityTypeEnum.Bolter && TheActivity.Type != ActivityTypeEnum.Hoist)
                checkBoxActivityDecidesTime.Enabled = true;

            if (checkBoxActivityDecidesTime.Checked)
            {
                labelTime.Enabled = true;
                netFlexGridActivityTimes.Enabled = true;
                checkBoxTimePerDistance1.Enabled = true;
                buttonAllowedVehicles.Enabled = true;
            }
        }

        public bool Dirty
        {
            get
            {
                return m_Dirty;
            }
        }

        /// <summary>
        /// The setter rebuilds the panel layout for a type: which panels show, which interval types
        /// are offered, the drill-length row and the bottom panel. It ends with SetHeight.
        /// </summary>
        public ActivityTypeEnum CurrentType
        {
            get
            {
                return m_CurrentType;
            }
            // The setter does nothing when the type is unchanged. Layout is adjusted by relative
            // offsets, so each shift below must be undone by its opposite on a later change of
            // type.
            set
            {                
                if (value != m_CurrentType)
                {
                    m_CurrentType = value;
                    if (showNothing) return;
                    
                    // Every type starts from this base state, with the extra-checkbox panel hidden
                    // and the no-vehicle panel shown, and the switches further down adjust it.
                    panelExtraCheckbox.Visible = false;
                    panelDontNeedVehicle.Visible = true;

                    // Same rule as in the GlobalEdit setter. It is repeated here because either
                    // value can change first.
                    if ((m_CurrentType == ActivityTypeEnum.Drill || m_CurrentType == ActivityTypeEnum.Bolter) && !GlobalEdit)
                        buttonAllowedVehicles.Visible = true;
                    else
                        buttonAllowedVehicles.Visible = false;

                    // Check if we need to add more controls for some activities
                    int delta = 0;
                    switch (value)
                    {
                        case ActivityTypeEnum.Drill:
                        case ActivityTypeEnum.Bolter:
                            // Visibility of checkBoxTimePerDistance1 records whether the extra
                            // time rows are currently laid out, so the 24-pixel shift is applied
                            // only once.
                            if (!checkBoxTimePerDistance1.Visible)
                            {
                                checkBoxTimePerDistance1.Visible = checkBoxActivityDecidesTime.Visible = labelTime.Visible = netFlexGridActivityTimes.Visible = true;
                                // In the designer layout the grid ends at 117 and the radio button
                                // at 24, so the vehicle panel grows by 93 pixels.
                                delta = netFlexGridActivityTimes.Bottom - radioButtonNeedVehicle.Bottom;
                                panelNeedVehicle.Height += delta;
                                checkBoxTimePerDistance2.Visible = true;
                                panelDontNeedVehicle.Height += 24;
                                labelTime2.Top += 24;
                                netFlexGridActivityTimes2.Top += 24;
                            }
                            break;
                        case ActivityTypeEnum.Hoist:
                            // Hoist uses the time checkbox's visibility as its marker. It shows
                            // the table without the per-distance box and locks the checkbox.
                            if (!checkBoxActivityDecidesTime.Visible)
                            {
                                checkBoxActivityDecidesTime.Visible = labelTime.Visible = netFlexGridActivityTimes.Visible = true;
                                checkBoxActivityDecidesTime.Enabled = false;
                                delta = netFlexGridActivityTimes.Bottom - radioButtonNeedVehicle.Bottom;
                                panelNeedVehicle.Height += delta;
                                labelTime2.Top += 24;
                            }
                            break;
						// This undoes the Drill/Bolter expansion when switching to another type.
						default:
							// Only the Drill and Bolter expansion is undone here. It is detected
							// by the per-distance checkbox being visible.
							if (checkBoxTimePerDistance1.Visible)
							{
								checkBoxTimePerDistance1.Visible = checkBoxActivityDecidesTime.Visible = labelTime.Visible = netFlexGridActivityTimes.Visible = false;
								delta = netFlexGridActivityTimes.Bottom - radioButtonNeedVehicle.Bottom;
								panelNeedVehicle.Height -= delta;
								checkBoxTimePerDistance2.Visible = false;
								panelDontNeedVehicle.Height -= 24;
								labelTime2.Top -= 24;
								netFlexGridActivityTimes2.Top -= 24;
							}
							break;
                    }

                    // Check whether the activity may be performed by probability
                    bool blogic = false;
                    // Clearing the interval items below drops the current selection, so LoadData
                    // selects the stored interval type again after setting the type.
                    switch (value)
                    {
                        case ActivityTypeEnum.Survey:
                        case ActivityTypeEnum.Scale:
                        case ActivityTypeEnum.PrimaryCrusher:
                        case ActivityTypeEnum.SandWetter:
                        case ActivityTypeEnum.Drill:
                        case ActivityTypeEnum.Bolter:
                        case ActivityTypeEnum.ProcessOre:
                        case ActivityTypeEnum.DosingStation:
                        case ActivityTypeEnum.WaterPump:
                        case ActivityTypeEnum.Hoist:
                            blogic = true;
                            break;
                    }
                    if (blogic)
                    {
                        // Hoist only offers round intervals. Drill and Bolter only offer
                        // meter-based ones. The types listed above also get the pure probability
                        // option.
                        comboBoxIntervalType.Items.Clear();
                        if ((m_CurrentType == ActivityTypeEnum.Drill || m_CurrentType == ActivityTypeEnum.Bolter))
                        {
                            comboBoxIntervalType.Items.Add(new IntervalTypeInfo(IntervalTypeEnum.MeterInterval, "Meter interval"));
                            comboBoxIntervalType.Items.Add(new IntervalTypeInfo(IntervalTypeEnum.MeterIntervalWithProbability, "Meter interval w probability"));
                        }
						else if (m_CurrentType == ActivityTypeEnum.Hoist)
						{
							comboBoxIntervalType.Items.Add(new IntervalTypeInfo(IntervalTypeEnum.RoundInterval, "Round interval"));
						}
                        else
                        {
                            comboBoxIntervalType.Items.Add(new IntervalTypeInfo(IntervalTypeEnum.RoundInterval, "Round interval"));
                            comboBoxIntervalType.Items.Add(new IntervalTypeInfo(IntervalTypeEnum.RoundIntervalWithProbability, "Round interval w probability"));
                            comboBoxIntervalType.Items.Add(new IntervalTypeInfo(IntervalTypeEnum.MeterInterval, "Meter interval"));
                            comboBoxIntervalType.Items.Add(new IntervalTypeInfo(IntervalTypeEnum.MeterIntervalWithProbability, "Meter interval w probability"));
                        }
                        // Every type in the probability list ends with this entry, so Hoist offers
                        // two choices and Drill and Bolter three.
                        comboBoxIntervalType.Items.Add(new IntervalTypeInfo(IntervalTypeEnum.ProbabilityInterval, "Probability to be performed"));
					}
                    else
                    {
                        // Types outside the probability list get the four round and meter entries
                        // and no probability entry.
                        comboBoxIntervalType.Items.Clear();
                        if ((m_CurrentType == ActivityTypeEnum.Drill || m_CurrentType == ActivityTypeEnum.Bolter))
                        {
                            comboBoxIntervalType.Items.Add(new IntervalTypeInfo(IntervalTypeEnum.MeterInterval, "Meter interval"));
                            comboBoxIntervalType.Items.Add(new IntervalTypeInfo(IntervalTypeEnum.MeterIntervalWithProbability, "Meter interval w probability"));
                        }
                        else
                        {
                            comboBoxIntervalType.Items.Add(new IntervalTypeInfo(IntervalTypeEnum.RoundInterval, "Round interval"));
                            comboBoxIntervalType.Items.Add(new IntervalTypeInfo(IntervalTypeEnum.RoundIntervalWithProbability, "Round interval w probability"));
                            comboBoxIntervalType.Items.Add(new IntervalTypeInfo(IntervalTypeEnum.MeterInterval, "Meter interval"));
                            comboBoxIntervalType.Items.Add(new IntervalTypeInfo(IntervalTypeEnum.MeterIntervalWithProbability, "Meter interval w probability"));
                        }
                    }

                    // Drill and Bolter haven't yet implemented an option to add time by there interval type
                    if (m_CurrentType == ActivityTypeEnum.Drill || m_CurrentType == ActivityTypeEnum.Bolter || m_CurrentType == ActivityTypeEnum.Hoist)
                    {
                        checkBoxActivityDecidesTime.Enabled = false;
                    }
                    else
                    {
                        checkBoxActivityDecidesTime.Enabled = true;
                    }

					// ShowDefaultDrillLength records whether the 24-pixel drill-length row is
					// currently reserved, so the row is removed or added only when that changes.
					bool drill = m_CurrentType == ActivityTypeEnum.FaceDrill || m_CurrentType == ActivityTypeEnum.ContinuousMiner;

                    // Example: switching from FaceDrill to Drill shrinks the no-vehicle panel by
                    // 24 and moves the per-distance box, label and grid up by 24. Switching back
                    // reverses this.
                    if (!drill && ShowDefaultDrillLength)
                    {
                        panelDontNeedVehicle.Height -= 24;
                        checkBoxTimePerDistance2.Top -= 24;
                        labelTime2.Top -= 24;
                        netFlexGridActivityTimes2.Top -= 24;
                    }
                    else if (drill && !ShowDefaultDrillLength)
                    {
                        panelDontNeedVehicle.Height += 24;
                        checkBoxTimePerDistance2.Top += 24;
                        labelTime2.Top += 24;
                        netFlexGridActivityTimes2.Top += 24;
                    }
					
					// The row's controls are shown only for FaceDrill and ContinuousMiner,
					// matching the space reserved above.
					labelDrillLength.Visible = textBoxDrillLength.Visible = drill;
					ShowDefaultDrillLength = drill;

                    // This is the default bottom panel. The type switch below can override it.
                    if (m_ShowRound) BottomPanel = panelRound;
                    else BottomPanel = panelDontNeedVehicle;

                    // This is the per-type panel choice. The vehicle panel is switched on only
                    // while vehicle use is allowed, and each type that shows the extra-time panel
                    // also makes it the bottom panel.
                    switch (m_CurrentType)
                    {
                        case ActivityTypeEnum.FaceDrill:
                        case ActivityTypeEnum.ContinuousMiner:
							if (!onlyWithoutVehicles)
								panelNeedVehicle.Visible = true;
							panelExtraCheckbox.Visible = false;
							panelLoadingTransport.Visible = false;
							panelExtraTime.Visible = false;
							panelRound.Visible = false;
							BottomPanel = panelDontNeedVehicle;
							break;
						// VentFan reuses the extra-time panel for the ventilation time.
						case ActivityTypeEnum.VentFan:
							if (!onlyWithoutVehicles)
								panelNeedVehicle.Visible = true;
							panelExtraCheckbox.Visible = false;
							panelLoadingTransport.Visible = false;
							panelExtraTime.Visible = true;
                            BottomPanel = panelExtraTime;
                            labelExtraTime.Text = "Ventilation time (min)";
                            labelTime.Text = "Preparation time (s):";
                            labelTime2.Text = "Preparation time (s):";
							break;
                        case ActivityTypeEnum.PrimaryCrusher:
							if (!onlyWithoutVehicles)
								panelNeedVehicle.Visible = true;
							panelLoadingTransport.Visible = false;
							panelExtraTime.Visible = false;
							break;
						case ActivityTypeEnum.DosingStation:
							if (!onlyWithoutVehicles)
								panelNeedVehicle.Visible = true;
							panelExtraCheckbox.Visible = false;
							panelLoadingTransport.Visible = false;
							panelExtraTime.Visible = false;
							break;
						// LoadTransport uses the checkbox instead of the radio pair, and routing
						// replaces the vehicle panel.
						case ActivityTypeEnum.LoadTransport:
							radioButtonDontNeedVehicle.Visible = false;
							if (onlyWithoutVehicles)
							{
								checkBoxActivityDontNeedVehicle.Visible = false;
								panelLoadingTransport.Visible = false;
							}
							else
							{
								checkBoxActivityDontNeedVehicle.Visible = true;
								panelLoadingTransport.Visible = true;
							}
							panelNeedVehicle.Visible = false;
							panelExtraCheckbox.Visible = false;
							panelExtraTime.Visible = false;
							break;
						// Sand wetter and ore processing use the extra-time panel as a cure time.
						// Their extra-checkbox panel stays hidden from the base state above.
						case ActivityTypeEnum.SandWetter:
						case ActivityTypeEnum.ProcessOre:
							if (!onlyWithoutVehicles)
								panelNeedVehicle.Visible = true;
							panelLoadingTransport.Visible = false;
							panelExtraTime.Visible = true;
							BottomPanel = panelExtraTime;
							labelExtraTime.Text = "Cure time (min)";
							break;
						case ActivityTypeEnum.Survey:
							if (!onlyWithoutVehicles)
								panelNeedVehicle.Visible = true;
							panelExtraCheckbox.Visible = false;
							panelLoadingTransport.Visible = false;
							panelExtraTime.Visible = true;
							BottomPanel = panelExtraTime;
							labelExtraTime.Text = "Cure time (min)";
							break;
                        // For Drill and Bolter the extra-time box holds a minimum distance from
                        // the face. The value goes through the same divide-by-60 on load and
                        // multiply-by-60 on save as the times.
                        case ActivityTypeEnum.Bolter:
                        case ActivityTypeEnum.Drill:
						    if (!onlyWithoutVehicles)
    						    panelNeedVehicle.Visible = true;
						    panelExtraCheckbox.Visible = false;
						    panelLoadingTransport.Visible = false;
						    panelExtraTime.Visible = true;
                            labelExtraTime.Text = "Min distance from face (m):";
							BottomPanel = panelExtraTime;
						    break;
						// Any other type shows only the vehicle panel (when allowed) and the
						// no-vehicle panel. The bottom panel stays at the default chosen above.
						default:
							if (!onlyWithoutVehicles)
								panelNeedVehicle.Visible = true;
							panelExtraCheckbox.Visible = false;
							panelLoadingTransport.Visible = false;
							panelExtraTime.Visible = false;
							break;
					}
				}
				// The height is recomputed even when the type did not change.
				SetHeight();
			}
		}

		/// <summary>
		/// Hiding the interval panel makes the no-vehicle panel the last one.
		/// </summary>
		public bool ShowRound
		{
			get
			{
				return m_ShowRound;
			}
			// The setter does not compare with the stored value, so it always resets the bottom
			// panel and recomputes the height.
			set
			{
				m_ShowRound = value;
				panelRound.Visible = value;
				if (m_ShowRound)
					BottomPanel = panelRound;
				else
					BottomPanel = panelDontNeedVehicle;
				SetHeight();
			}
		}

		public bool GlobalEdit
		{
			get
			{
				return globalEdit;
			}
			set
			{
				globalEdit = value;
				// The allowed-vehicles choice only applies per location, for Drill and Bolter.
				if ((m_CurrentType == ActivityTypeEnum.Drill || m_CurrentType == ActivityTypeEnum.Bolter) && !GlobalEdit)
					buttonAllowedVehicles.Visible = true;
				else
					buttonAllowedVehicles.Visible = false;
			}
		}

		/// <summary>
		/// Applies to the inner captioned panels, including the amount-per-turn one. BackColor
		/// covers the outer panels.
		/// </summary>
		public Color PanelColor
		{
			get
			{
				return panelColor;
			}
			set
			{
				panelColor = value;
				extendedPanelDontNeedVehicle.BackColor = panelColor;
				extendedPanelExtraCheckbox.BackColor = panelColor;
				extendedPanelExtraTime.BackColor = panelColor;
				extendedPanelLoadingTransport.BackColor = panelColor;
				extendedPanelNeedVehicle.BackColor = panelColor;
				extendedpanelRound.BackColor = panelColor;
                extendedPanelAmountPerTurn.BackColor = panelColor;
            }
		}

		/// <summary>
		/// Overridden so the outer panels follow the control color. Init relies on this and then
		/// repaints six of them with the frame color.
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
				panelDontNeedVehicle.BackColor = value;
				panelExtraCheckbox.BackColor = value;
				panelExtraTime.BackColor = value;
				panelLoadingTransport.BackColor = value;
				panelNeedVehicle.BackColor = value;
				panelRound.BackColor = value;
                panelAmountPerTurn.BackColor = value;
            }
		}

		/// <summary>
		/// When only vehicle-free work is allowed, the top strip with the vehicle choice is hidden.
		/// Sub2 moves up and grows by the strip's height, and the outer panel shrinks by it. For
		/// example, a 24-pixel strip moves Sub2 from top 25 to 1.
		/// </summary>
		public bool OnlyWithoutVehicles
		{
			get
			{
				return onlyWithoutVehicles;
			}
			set
			{
				if (value != onlyWithoutVehicles)
				{
					onlyWithoutVehicles = value;
                    // The flag is still stored while nothing is shown. The layout is applied later
                    // through the CurrentType rebuild.
                    if (showNothing) return;

					panelDontNeedVehicleSub1.Visible = !value;
					if (onlyWithoutVehicles)
					{
						panelDontNeedVehicle.Height -= panelDontNeedVehicleSub1.Height;
						panelDontNeedVehicleSub2.Height += panelDontNeedVehicleSub1.Height;
						panelDontNeedVehicleSub2.Top -= panelDontNeedVehicleSub1.Height;
					}
					else
					{
						panelDontNeedVehicle.Height += panelDontNeedVehicleSub1.Height;
						panelDontNeedVehicleSub2.Height -= panelDontNeedVehicleSub1.Height;
						panelDontNeedVehicleSub2.Top += panelDontNeedVehicleSub1.Height;
					}
					// Turn off panel that only needs to be shown if vehicle was needed
					if (CurrentType == ActivityTypeEnum.LoadTransport)
					{
						// The vehicle panel is hidden here in both states. The routing panel
						// follows the flag instead.
						panelNeedVehicle.Visible = false;
						if (onlyWithoutVehicles)
							panelLoadingTransport.Visible = false;
						else
							panelLoadingTransport.Visible = true;
					}
					else
						panelNeedVehicle.Visible = !value;
					
					SetHeight();
				}
			}
		}

        /// <summary>
        /// While hidden, only the extra-checkbox panel remains.
        /// </summary>
        public bool ShowNothing
        {
            get
            {
                return showNothing;
            }
            set
            {
                // Only a change does anything, and both directions end with SetHeight.
                if (showNothing != value)
                {
                    showNothing = value;

                    if (showNothing)
                    {
                        // Every direct child panel is hidden, including the amount-per-turn and
                        // routing panels, before the extra-checkbox panel is shown alone.
                        foreach (Control ctrl in Controls)
                            ctrl.Visible = false;
                        panelExtraCheckbox.Visible = true;
                        BottomPanel = panelExtraCheckbox;
                    }
                    else
                    {
                        ActivityTypeEnum actType = CurrentType;
                        // The type is set to Unknown and back, because the CurrentType setter does
                        // nothing for an unchanged value; this forces the full panel layout to be
                        // rebuilt.
                        CurrentType = ActivityTypeEnum.Unknown;
                        CurrentType = actType;
                    }
                    SetHeight();
                }
            }
        }

		public bool RoundedCorners
		{
			get
			{
				return roundedCorners;
			}
			set
			{
				// Rounded is the default. False switches the six captioned panels to standard
				// corners.
				roundedCorners = value;
				ExtendedPanel.CornerStyle style = ExtendedPanel.CornerStyle.RoundedCorners;
				if (!roundedCorners)
					style = ExtendedPanel.CornerStyle.StandardCorners;
				extendedPanelDontNeedVehicle.CornerStyle = style;
				extendedPanelExtraCheckbox.CornerStyle = style;
				extendedPanelExtraTime.CornerStyle = style;
				extendedPanelLoadingTransport.CornerStyle = style;
				extendedPanelNeedVehicle.CornerStyle = style;
				extendedpanelRound.CornerStyle = style;
			}
		}

        /// <summary>
        /// Hiding ore/waste moves the backfill block up by the ore/waste height and shrinks the
        /// routing panel by it. The control's own Height changes only for LoadTransport, where the
        /// routing panel is shown.
        /// </summary>
        public bool ShowLTOreWaste
        {
            get
            {
                return showLTOreWaste;
            }
            set
            {
                if (showLTOreWaste != value)
                {
                    if (CurrentType == ActivityTypeEnum.LoadTransport)
                    {
                        panelOreWaste.Visible = value;
                        // With the designer height of 130, hiding moves panelBackfill from top 134
                        // to 4 and shrinks the routing panel from 223 to 93. Showing adds the 130
                        // back.
                        int delta = -panelOreWaste.Height;

                        if (value) delta = panelOreWaste.Height;
                        panelBackfill.Top += delta;
                        panelLoadingTransport.Height += delta;
                        extendedPanelLoadingTransport.Height += delta;
                        Height += delta;
                    }
                    else
                    {
                        panelOreWaste.Visible = value;
                        int delta = -panelOreWaste.Height;
                        if (value) delta = panelOreWaste.Height;
                        panelBackfill.Top += delta;
                        panelLoadingTransport.Height += delta;
                        extendedPanelLoadingTransport.Height += delta;
                    }
                    showLTOreWaste = value;
                }
            }
        }

        /// <summary>
        /// Same as ShowLTOreWaste, for the backfill block at the bottom of the routing panel.
        /// </summary>
        public bool ShowLTBackfill
        {
            get
            {
                return showLTBackfill;
            }
            set
            {
                if (showLTBackfill != value)
                {
                    if (CurrentType == ActivityTypeEnum.LoadTransport)
                    {
                        panelBackfill.Visible = value;
                        // With the designer height of 71, hiding shrinks the routing panel from
                        // 223 to 152. Nothing moves, because this block is the last one.
                        int delta = -panelBackfill.Height;
                        if (value) delta = panelBackfill.Height;
                        panelLoadingTransport.Height += delta;
                        extendedPanelLoadingTransport.Height += delta;
                        Height += delta;
                    }
                    else
                    {
                        panelBackfill.Visible = value;
                        int delta = -panelBackfill.Height;
                        if (value) delta = panelBackfill.Height;
                        panelLoadingTransport.Height += delta;
                        extendedPanelLoadingTransport.Height += delta;
                    }
                    showLTBackfill = value;
                }
            }
        }

        #region Event functions
        /// <summary>
        /// The two radio buttons set each other. WinForms only raises CheckedChanged on a real
        /// change, so the mutual updates stop after one round.
        /// </summary>
        private void radioButtonNeedVehicle_CheckedChanged(object sender, System.EventArgs e)
        {
            // Runs for user clicks, for LoadData's Checked changes and its direct call, and when
            // the other radio handler sets this button. For LoadTransport the routing panel stays
            // enabled in both states.
            if (radioButtonNeedVehicle.Checked)
            {
                // VehicleNeeded is written into the clone at once. SaveData sets it again later
                // from the radio or checkbox state.
                TheActivity.VehicleNeeded = true;
                if (TheActivity.Type == ActivityTypeEnum.LoadTransport)
                {
                    extendedPanelLoadingTransport.Enabled = true;
                }
                else
                {
                    // For types other than Drill, Bolter and Hoist, the user choosing a vehicle turns off
                    // "activity decides time", so the vehicle decides the duration. LoadData keeps the loaded flag.
                    if (EnableEvents && (TheActivity.Type != ActivityTypeEnum.Bolter && TheActivity.Type != ActivityTypeEnum.Drill && TheActivity.Type != ActivityTypeEnum.Hoist))
                        checkBoxActivityDecidesTime.Checked = TheActivity.UseActivityTime = false;
                    // For other types the vehicle controls are enabled again, following the
                    // current state of the time checkbox.
                    EnableVehicleControls();
                }
            }
            else
            {
                if (TheActivity.Type == ActivityTypeEnum.LoadTransport)
                {
                    extendedPanelLoadingTransport.Enabled = true;
                }
                else
                {
                    // Everything in the vehicle panel is disabled except its own radio button, so
                    // it can still be chosen.
                    foreach (Control ctrl in extendedPanelNeedVehicle.Controls)
                        ctrl.Enabled = false;
                    radioButtonNeedVehicle.Enabled = true;
                }

                // The no-vehicle panel itself is enabled. Its contents are switched by the other
                // radio handler through SetEnable.
                panelDontNeedVehicle.Enabled = true;
            }

            radioButtonDontNeedVehicle.Checked = !radioButtonNeedVehicle.Checked;

            m_Dirty = true;
        }

        /// <summary>
        /// Mirror of the vehicle handler for the no-vehicle side: it enables or disables the time
        /// table panel and keeps the two radios opposite.
        /// </summary>
        private void radioButtonDontNeedVehicle_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButtonDontNeedVehicle.Checked)
            {
                TheActivity.VehicleNeeded = false;
                
                SetEnable(extendedPanelDontNeedVehicle, true);
                
                // A missing time list gets the configured distribution and active face profiles
                // before the grid is shown.
                if (TheActivity.ActivityTimes == null)
                {
                    TheActivity.ActivityTimeType = (SyvoLia.Baseclasses.DistributionInfo.DistributionEnum)DataStorage.Instance.Settings.WorkTimeDistributionType;
                    TheActivity.SetActiveFaceProfiles(DataStorage.Instance.ActiveFaceProfiles);
                    // The time list itself is not created here. ShowActivityGrid rebuilds the grid
                    // from whatever list the activity holds.
                    ShowActivityGrid();
                }
            }
            else
            {
                // The strip with the toggle stays enabled, so the choice can be reversed.
                SetEnable(extendedPanelDontNeedVehicle, false);
                panelDontNeedVehicleSub1.Enabled = true;
                radioButtonDontNeedVehicle.Enabled = true;
            }

            radioButtonNeedVehicle.Checked = !radioButtonDontNeedVehicle.Checked;

            m_Dirty = true;
        }

        /// <summary>
        /// Only the vehicle grid and its label follow this box. When a vehicle is chosen, SaveData
        /// copies the box's state into UseActivityTime.
        /// </summary>
        private void checkBoxActivityDecidesTime_CheckedChanged(object sender, System.EventArgs e)
        {
            bool check = checkBoxActivityDecidesTime.Checked;
            labelTime.Enabled = check;
            netFlexGridActivityTimes.Enabled = check;

            m_Dirty = true;
        }
    
        private void checkBoxExtraScaling_CheckedChanged(object sender, System.EventArgs e)
        {
            m_Dirty = true;
        }

        private void netFlexGridActivityTimes_AfterEdit(object sender, RowColEventArgs e)
        {
        }

        private void buttonAllowedVehicles_Click(object sender, System.EventArgs e)
        {
            // The dialog works on the clone, so its changes reach the stored activity only through
            // SaveData. A dialog that reports no change leaves m_Dirty as it was.
            AllowedVehicles form = new AllowedVehicles(TheActivity);

            if (form.ShowDialog() == DialogResult.OK)
            {
                if (form.Dirty)
                    m_Dirty = true;
            }
        }

        /// <summary>
        /// The LoadTransport counterpart of the no-vehicle radio button. Checked enables the time
        /// panel, unchecked disables it, and the strip holding this box stays enabled.
        /// </summary>
        private void checkBoxActivityDontNeedVehicle_CheckedChanged(object sender, System.EventArgs e)
        {
            bool check = checkBoxActivityDontNeedVehicle.Checked;

            SetEnable(extendedPanelDontNeedVehicle, check);
            
            // Outside production a missing list is created. It is global in global edit and local
            // otherwise.
            if (TheActivity.ActivityTimes == null && !Production)
            {
                if (GlobalEdit)
                    TheActivity.ActivityTimes = new DistributionInfoList(true);
                else
                    TheActivity.ActivityTimes = new DistributionInfoList(false);
                TheActivity.ActivityTimeType = (SyvoLia.Baseclasses.DistributionInfo.DistributionEnum)DataStorage.Instance.Settings.WorkTimeDistributionType;
                TheActivity.SetActiveFaceProfiles(DataStorage.Instance.ActiveFaceProfiles);
                ShowActivityGrid();
            }
            else if (Production)
            {
                // In production the list is not created here. The distribution type is reset and
                // the grid is rebuilt from the production list.
                TheActivity.ActivityTimeType = (SyvoLia.Baseclasses.DistributionInfo.DistributionEnum)DataStorage.Instance.Settings.WorkTimeDistributionType;
                ShowActivityGrid();
            }
            panelDontNeedVehicleSub1.Enabled = true;
            checkBoxActivityDontNeedVehicle.Enabled = true;

            m_Dirty = true;
        }

        /// <summary>
        /// Writes the time type into the clone and relabels the vehicle grid. SaveData sets the
        /// type again from this box, except for Survey.
        /// </summary>
        private void checkBoxTimePerDistance1_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBoxTimePerDistance1.Checked)
                TheActivity.ActivityTimePerDistance = ActivityTimeTypeEnum.TimePerDistance;
            else
                TheActivity.ActivityTimePerDistance = ActivityTimeTypeEnum.Time;

            // The two per-distance checkboxes are kept equal. Setting the other one fires its
            // handler once, and it stops because the value no longer changes.
            checkBoxTimePerDistance2.Checked = checkBoxTimePerDistance1.Checked;

            switch (TheActivity.ActivityTimePerDistance)
            {
                case ActivityTimeTypeEnum.TimePerDistance:
                    labelTime.Text = string.Format(DataStorageResource.Label_MinutesPerDistance_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
                    break;
                case ActivityTimeTypeEnum.Time:
                    labelTime.Text = DataStorageResource.Label_Time_Text;
                    break;
            }

            m_Dirty = true;
        }
        /// <summary>
        /// Keeps the no-vehicle label in step with the time type. The vehicle-side label is updated
        /// by the first handler when this one copies the state over.
        /// </summary>
        private void checkBoxTimePerDistance2_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBoxTimePerDistance2.Checked)
                TheActivity.ActivityTimePerDistance = ActivityTimeTypeEnum.TimePerDistance;
            else
                TheActivity.ActivityTimePerDistance = ActivityTimeTypeEnum.Time;

            checkBoxTimePerDistance1.Checked = checkBoxTimePerDistance2.Checked;

            switch (TheActivity.ActivityTimePerDistance)
            {
                case ActivityTimeTypeEnum.TimePerDistance:
                    labelTime2.Text = string.Format(DataStorageResource.Label_MinutesPerDistance_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
                    break;
                case ActivityTimeTypeEnum.Time:
                    labelTime2.Text = DataStorageResource.Label_Time_Text;
                    break;
            }

            m_Dirty = true;
        }

        /// <summary>
        /// The two time grids mirror each other cell by cell. EnableEvents is turned off around the
        /// copy, so the write into the other grid does not fire this handler back and loop. Row 0
        /// and column 0 are headers and are ignored.
        /// </summary>
        private void Grid_CellChanged(object sender, RowColEventArgs e)
        {
            if (EnableEvents && e.Row > 0 && e.Col > 0)
            {
                if (sender == netFlexGridActivityTimes)
                {
                    EnableEvents = false;
                    netFlexGridActivityTimes2[e.Row, e.Col] = netFlexGridActivityTimes[e.Row, e.Col];
                    EnableEvents = true;
                }
                else
                {
                    EnableEvents = false;
                    netFlexGridActivityTimes[e.Row, e.Col] = netFlexGridActivityTimes2[e.Row, e.Col];
                    EnableEvents = true;
                }
                m_Dirty = true;
            }
        }

        private void OnCheckedSameArea(object sender, System.EventArgs e)
        {
            m_Dirty = true;
        }

        private void textBoxExtraTime_ValueChanged(object sender, System.EventArgs e)
        {
            m_Dirty = true;
        }

        private void comboBoxDestination_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            m_Dirty = true;
        }

        private void comboBoxLoadingMethod_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            m_Dirty = true;
        }

        private void textBoxDrillLength_ValueChanged(object sender, System.EventArgs e)
        {
            m_Dirty = true;
        }

        /// <summary>
        /// Replaces the interval editor with one for the chosen type, and resizes panelRound and
        /// the control by the difference in height.
        /// </summary>
        private void comboBoxIntervalType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (comboBoxIntervalType.SelectedIndex < 0)
                return;

            // The first interval editor adds its height plus a 4-pixel gap. Later changes swap
            // heights. For example, replacing a 60-pixel editor with an 80-pixel one grows the
            // panel by 20.
            int delta = 4;

            if (ShownIntervalControl != null)
            {
                delta = -ShownIntervalControl.Height;
                extendedpanelRound.Controls.Remove(ShownIntervalControl);
            }
            IntervalTypeInfo info = (IntervalTypeInfo)comboBoxIntervalType.Items[comboBoxIntervalType.SelectedIndex];

            switch (info.IntervalType)
            {
                case IntervalTypeEnum.RoundInterval:
                    // Each editor receives the clone and DirtyCallback, so its edits change
                    // TheActivity and mark the control dirty.
                    ShownIntervalControl = new SimDataStorage.Controls.ActivityRoundInterval(TheActivity, new PropertyBoxes.DirtyDelegate(DirtyCallback));
                    break;
                case IntervalTypeEnum.MeterInterval:
                    ShownIntervalControl = new SimDataStorage.Controls.ActivityMeterInterval(TheActivity, new PropertyBoxes.DirtyDelegate(DirtyCallback));
                    break;
                case IntervalTypeEnum.ProbabilityInterval:
					ShownIntervalControl = new SimDataStorage.Controls.ActivityProbabilityInterval(TheActivity, new PropertyBoxes.DirtyDelegate(DirtyCallback));
                    break;
                case IntervalTypeEnum.RoundIntervalWithProbability:
					ShownIntervalControl = new SimDataStorage.Controls.ActivityIntervalWithProbability(TheActivity, info.IntervalType, new PropertyBoxes.DirtyDelegate(DirtyCallback));
                    break;
                case IntervalTypeEnum.MeterIntervalWithProbability:
					ShownIntervalControl = new SimDataStorage.Controls.ActivityIntervalWithProbability(TheActivity, info.IntervalType, new PropertyBoxes.DirtyDelegate(DirtyCallback));
                    break;
                default:
                    // An interval type without an editor is rejected.
                    throw new Exception("Not supported interval type!");
            }
            // The chosen type is written into the clone at once. SaveData copies IntervalType onto
            // the target.
            TheActivity.IntervalType = info.IntervalType;
            delta += ShownIntervalControl.Height;
            // The editor is placed 4 pixels below the combo. With the designer values, top 4 plus
            // height 21 plus 4 puts it at y 29.
            ShownIntervalControl.Location = new Point(1, comboBoxIntervalType.Top + comboBoxIntervalType.Height + 4);
			extendedpanelRound.Controls.Add(ShownIntervalControl);

			// The panel and the control grow by the same delta, so the panels below keep their
			// distance.
			panelRound.Height += delta;
			Height += delta;

            m_Dirty = true;
        }

        private void ActivityControl_Resize(object sender, EventArgs e)
        {
            // Every direct child is cast to Panel, so only panels may be added to this control.
            foreach (Panel panel in Controls)
                panel.Width = Width;
        }

        private void panelNeedVehicle_VisibleChanged(object sender, EventArgs e)
        {
        }

        private void OnControlValueChanged(object sender, EventArgs e)
        {
            m_Dirty = true;
        }

        /// <summary>
        /// Handles an edit in the amount-per-turn grid. It stores or drops the row, keeps the blank
        /// input row in step, resizes the panel and the control, and marks the grid as changed so
        /// SaveData checks the total.
        /// </summary>
        private void netFlexGridAmountPerTurn_CellChanged(object sender, RowColEventArgs e)
        {
            if (EnableEvents && e.Row > 0 && e.Col > 0)
            {
                EnableEvents = false;
                try
                {
                    int rowHeight = netFlexGridAmountPerTurn.Height;
                    // An entry that cannot be converted throws, and is handled in the catch below.
                    int amount = Convert.ToInt32(netFlexGridAmountPerTurn[e.Row, e.Col]);
                    // Recalculating first adds or removes the blank input row, so the row count
                    // checked next already reflects the new total.
                    int total = RecalculateAmountPerTurn();
                    // A 0 typed into the last row when the others already make 100 means "no
                    // further turn", so the row is dropped instead of stored.
                    if (amount == 0 && e.Row == netFlexGridAmountPerTurn.Rows.Count - 1 && total == 100)
                        RemoveAmountPerTurnRow(e.Row);
                    else
                        PrintAmountPerTurnRow(amount, netFlexGridAmountPerTurn.Rows[e.Row]);

                    // Rows may have been added or removed, so the panel and the control grow or
                    // shrink by the grid's height change.
                    rowHeight = netFlexGridAmountPerTurn.Height - rowHeight;
                    panelAmountPerTurn.Height += rowHeight;
                    Height += rowHeight;
                    // Any edit makes the values local to this activity, so the caption switches
                    // away from the global wording.
                    labelAmountPerTurnCation.Text = DataStorageResource.ActivityControl_AmountPerTurn_Text;
                }
                catch
                {
                    // If the value is unreadable, the row is removed. The last row is kept, so
                    // there is always a row to type into.
                    if (e.Row != netFlexGridAmountPerTurn.Rows.Count - 1)
                        RemoveAmountPerTurnRow(e.Row);
                }
                // Events are turned back on before ControlValueChanged, which does nothing while
                // they are off and would otherwise not set the grid's Tag.
                EnableEvents = true;
                ControlValueChanged(sender, e);
                m_Dirty = true;
            }
        }

        /// <summary>
        /// A row's remove button deletes the row it was last drawn on, read from the Tag point set
        /// during painting.
        /// </summary>
        private void cellButton_Click(object sender, EventArgs e)
        {
            int row = ((Point)((Button)sender).Tag).Y;
            RemoveAmountPerTurnRow(row);
        }

        /// <summary>
        /// Column 2 hosts a real Button per row, created once and kept in the row's RowInfo. It is
        /// moved onto the cell rectangle on every paint, so it follows scrolling and row removal.
        /// </summary>
        private void netFlexGridAmountPerTurn_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            // Row 0 is the header and is left to the grid's own drawing.
            if (e.Row > 0)
            {
                if (e.Col == 2)
                {
                    e.DrawCell();
                    Button button = null;
                    RowInfo info = (RowInfo)netFlexGridAmountPerTurn.Rows[e.Row].UserData;
                    if (info != null)
                    {
                        // The button is created on the first paint of a row that has RowInfo, and
                        // is kept there afterwards.
                        if (info.RemoveButton == null)
                        {
                            button = info.RemoveButton = new Button();
                            info.RemoveButton.Text = "";
                            info.RemoveButton.BackColor = SystemColors.Control;
                            info.RemoveButton.Image = imageList1.Images[0];
                            info.RemoveButton.Click += new EventHandler(cellButton_Click);
                            netFlexGridAmountPerTurn.Controls.Add(info.RemoveButton);
                        }
                        else
                            button = info.RemoveButton;

                        Rectangle rect = ((C1FlexGrid)sender).GetCellRect(e.Row, e.Col, false);
                        button.Location = new Point(rect.Left, rect.Top);
                        button.Size = new Size(rect.Width, rect.Height);
                        // Tag holds (column, row), and cellButton_Click reads the row from Y. It
                        // is refreshed on each draw, because rows shift after a removal.
                        button.Tag = new Point(e.Col, e.Row);
                    }
                    e.Handled = true;
                    return;
                }
                e.DrawCell();
            }
        }

        private void netFlexGridAmountPerTurn_Scrolled(object sender, ScrollEventArgs e)
        {
            // A repaint is forced so the hosted remove buttons are moved with the scrolled cells.
            netFlexGridAmountPerTurn.Refresh();
        }

        /// <summary>
        /// A Tag of 1 marks a control as changed by the user. SaveData tests the amount-per-turn
        /// grid's Tag to decide whether to check the 100 total.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (EnableEvents)
            {
                ((Control)sender).Tag = 1;
                m_Dirty = true;
            }
        }

        /// <summary>
        /// After a Yes, the amount per turn returns to the cycle values. No is the default button.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            DialogResult result;
            // Without an owner window the prompt is shown unowned.
            if (WndHandle == null)
                result = MessageBox.Show("This will reset amount per turn back to global values. Do you wish to continue?", "Reset", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
            else
                result = MessageBox.Show(WndHandle, "This will reset amount per turn back to global values. Do you wish to continue?", "Reset", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);

            if (result == DialogResult.Yes)
            {
                // Clearing the array reloads the cycle values and marks the grid as changed, so
                // the reset is saved.
                TheActivity.AmountPerTurnInPercent = null;
                // The grid is reloaded from the cycle, and its height change is passed on inside
                // LoadAmountPerTurn.
                LoadAmountPerTurn(TheActivityCycle, null);
                m_Dirty = true;
                ControlValueChanged(netFlexGridAmountPerTurn, null);
            }
        }
        #endregion
        #region Functions to help class
        /// <summary>
        /// The height is the bottom of the lowest visible panel plus an 8-pixel margin. For
        /// example, a last bottom of 666 gives 674.
        /// </summary>
        public void SetHeight()
		{
			// Every direct child is cast to Panel. Hidden panels do not count even when they sit
			// lower.
			int height = 0;
			foreach (Panel panel in Controls)
			{
				if (panel.Visible && panel.Bottom > height)
					height = panel.Bottom;
			}
			Height = height + 8;
		}

		/// <summary>
		/// Only leaf controls are toggled, and containers are recursed into, so a container keeps
		/// its own Enabled state.
		/// </summary>
		private void SetEnable(Control main, bool enable)
		{
			// Example: disabling extendedPanelDontNeedVehicle disables the checkbox and the radio
			// in the top strip, while both strips themselves stay enabled.
			foreach (Control ctrl in main.Controls)
			{
				if (ctrl.Controls.Count > 0)
				{
					SetEnable(ctrl, enable);
				}
				else
					ctrl.Enabled = enable;
			}
		}

		/// <summary>
		/// Sorts the destination list alphabetically by display name.
		/// </summary>
		private class LocInfoSorter : IComparer
		{
			#region IComparer Members

			/// <summary>
			/// Entries compare by display name with String.CompareTo, which is culture-sensitive,
			/// so the order follows the current culture.
			/// </summary>
			public int Compare(object x, object y)
			{
				return ((LocationInfo)x).Name.CompareTo(((LocationInfo)y).Name);
			}

			#endregion
		}
        
        #region Functions to help class with activity specific stuff
        /// <summary>
        /// The location's allowed methods are used, or LHD and truck when none are given. The same
        /// TransportTypeInfo instance is put in all six boxes, so selections compare by reference.
        /// </summary>
        private void FillTransportMethods(BaseGraphicLocation loc)
        {
            // Uses the location's own transport methods when it lists any.
            TransportMethodEnum[] types = null;
			if (loc != null)
				types = loc.AllowedTransportMethods;
            // A missing location, or a location without a method list, falls back to LHD and
            // truck.
            if (types == null)
                types = new TransportMethodEnum[] { TransportMethodEnum.LHD, TransportMethodEnum.Truck };
            TransportTypeInfo transInfo = null;
            for (int index = 0; index < types.Length; index++)
            {
                transInfo = new TransportTypeInfo(types[index]);
                comboBoxOreLoadingMethod1.Items.Add(transInfo);
                comboBoxOreLoadingMethod2.Items.Add(transInfo);
                comboBoxWasteLoadingMethod1.Items.Add(transInfo);
                comboBoxWasteLoadingMethod2.Items.Add(transInfo);
                comboBoxBackfillLoadingMethod1.Items.Add(transInfo);
                comboBoxBackfillLoadingMethod2.Items.Add(transInfo);
            }
        }

        /// <summary>
        /// Item for the loading-method boxes. LoadData and SaveData compare its Type, and the box
        /// shows its resource name.
        /// </summary>
        private class TransportTypeInfo
        {
            public TransportMethodEnum Type;
            public string Name = "";

            public TransportTypeInfo(TransportMethodEnum type)
            {
                Type = type;
                // The name is looked up under the resource key "Transport_<method>_Name".
                Name = string.Format("Transport_{0}_Name", type);
                Name = DataStorage.LanguageResource.GetString(Name);
            }

            public override string ToString()
            {
                return Name;
            }
        }
        #endregion

		/// <summary>
		/// Item for the interval combo. LoadData matches entries by IntervalType, and the selection
		/// handler reads it back from the selected item.
		/// </summary>
		private struct IntervalTypeInfo
		{
			public IntervalTypeEnum IntervalType;
			public string Name;

			public IntervalTypeInfo(IntervalTypeEnum intervalType, string name)
			{
				IntervalType = intervalType;
				Name = name;
			}

			public override string ToString()
			{
				return Name;
			}
		}

		#region Floating UI
		private delegate void TestDelegate(bool val);
		#endregion

        #region Amount per turn
        /// <summary>
        /// Passed to each interval editor, which calls it when its own values change.
        /// </summary>
        private void DirtyCallback()
        {
            m_Dirty = true;
        }

        /// <summary>
        /// Clears change marks on leaf controls. The amount-per-turn grid is treated as a leaf, so
        /// its hosted buttons are skipped.
        /// </summary>
        private void ResetTAG(Control.ControlCollection ctr)
        {
            // Walks the whole control tree below ctr. It clears Tag on every control without
            // children and on the amount-per-turn grid.
            foreach (Control c in ctr)
            {
                if (c.Controls.Count > 0 && c != netFlexGridAmountPerTurn)
                    ResetTAG(c.Controls);
                else
                    c.Tag = null;
            }
        }

		/// <summary>
		/// EnableEvents is saved and turned off, so filling cells does not trigger the cell-changed
		/// handler. The previous value is restored at the end, so a call made during LoadData does
		/// not turn events on early.
		/// </summary>
		private void LoadAmountPerTurn(ActivityList al, int[] amountPerTurn)
		{
            bool tmp = EnableEvents;
            
            EnableEvents = false;
            // The grid's size is capped at 200 by 75 before filling. The height it then reaches
            // decides the panel's growth below.
            netFlexGridAmountPerTurn.SetMaximumSize(new Size(200, 75));

            int rowHeight = netFlexGridAmountPerTurn.Height;

			// A null array means the activity follows the cycle, so the cycle's values are shown
			// with the "global" caption.
			if (amountPerTurn == null)
			{
				labelAmountPerTurnCation.Text = DataStorageResource.ActivityControl_AmountPerTurn_Global_Text;
                // A null local array requires al to be non-null here. The cycle's array may itself
                // be null, which leads to the single row of 100 below.
                amountPerTurn = al.AmountPerTurnInPercent;
			}
			else
			{
				labelAmountPerTurnCation.Text = DataStorageResource.ActivityControl_AmountPerTurn_Text;
			}
			
            if (amountPerTurn != null)
			{
                // One header row plus one row per stored turn. For example, [60, 40] gives three
                // rows and a total of 100, so no blank row is added.
                netFlexGridAmountPerTurn.Rows.Count = amountPerTurn.Length + 1;
				int total = 0;
				for (int index = 0; index < amountPerTurn.Length; index++)
				{
					PrintAmountPerTurnRow(amountPerTurn[index], netFlexGridAmountPerTurn.Rows[index + 1]);
					total += amountPerTurn[index];
				}

				// A blank row is offered when the stored values do not yet reach 100.
				if (total < 100)
				{
					netFlexGridAmountPerTurn.Rows.Add();
				}
			}
			else
			{
                // With neither local nor cycle values, one row of 100 is shown, meaning everything
                // in the first turn.
                netFlexGridAmountPerTurn.Rows.Count = netFlexGridAmountPerTurn.Rows.Fixed + 1;
				PrintAmountPerTurnRow(100, netFlexGridAmountPerTurn.Rows[1]);
			}
			// Captions are written after the rows exist, numbering them from Turn 1 upward.
			PrintAmountPerTurnCaptions();
			netFlexGridAmountPerTurn.OnRowColChanged();

            // The grid height change is passed on to the panel and the control, so the panels
            // below keep their position.
            rowHeight = netFlexGridAmountPerTurn.Height - rowHeight;
			panelAmountPerTurn.Height += rowHeight;

			Height += rowHeight;

            EnableEvents = tmp;
        }

		/// <summary>
		/// Reads the grid into act.AmountPerTurnInPercent, then replaces it with null when the rows
		/// add nothing over the cycle. Empty cells convert to 0.
		/// </summary>
		private void SaveAmountPerTurn(IActivity act)
		{
            // One row is the fixed header, and a trailing empty row (the "add" row) is not
            // counted. For example, header + 60 + 40 gives count 2, while header + 60 + 40 + blank
            // also gives count 2.
            int count = netFlexGridAmountPerTurn.Rows.Count - 1;
            if (netFlexGridAmountPerTurn[netFlexGridAmountPerTurn.Rows.Count - 1, 1] == null)
                count--;
			act.AmountPerTurnInPercent = new int[count];
			int total = 0;
			for (int index = 0; index < count; index++)
			{
				// For example, rows of 70 and 30 store [70, 30] with a total of 100. Because count
				// is 2, that array is kept.
				act.AmountPerTurnInPercent[index] = Convert.ToInt32(netFlexGridAmountPerTurn[index + 1, 1]);
				total += act.AmountPerTurnInPercent[index];
			}
            // No rows at all is stored as null.
            if (count == 0)
            {
                act.AmountPerTurnInPercent = null;
                return;
            }
            // A single 100% row means "whole amount in one turn". It is stored as null when it
            // adds nothing over the cycle setting: either the cycle has no setting, or the cycle
            // holds the same values.
            if (total == 100 && count == 1)
            {
				if (TheActivityCycle.AmountPerTurnInPercent == null)
				{
					act.AmountPerTurnInPercent = null;
					return;
				}
                // same starts false, so arrays of different lengths always keep the local values.
                bool same = false;

                if (TheActivityCycle.AmountPerTurnInPercent.Length == act.AmountPerTurnInPercent.Length)
                {
                    same = true;
                    for (int globalIndex = 0; same && globalIndex < TheActivityCycle.AmountPerTurnInPercent.Length; globalIndex++)
                    {
                        int index;
                        // Each global value only needs to appear somewhere in the local array.
                        // Order is not compared, and duplicates are not counted.
                        for (index = 0; index < act.AmountPerTurnInPercent.Length && act.AmountPerTurnInPercent[index] != TheActivityCycle.AmountPerTurnInPercent[globalIndex]; index++) ;
                        if (index >= act.AmountPerTurnInPercent.Length)
                        {
                            same = false;
                            break;
                        }
                    }
                }
                if (same)
                    act.AmountPerTurnInPercent = null;
            }
		}

		/// <summary>
		/// Convert.ToInt32 turns an empty cell (null) into 0, so a blank trailing row does not
		/// change the sum. For example, 60 + 30 + blank = 90 is rejected, while 60 + 40 passes.
		/// </summary>
		private bool VerifyAmountPerTurn(out string error)
		{
			error = "";
			int total = 0;
			// Rows.Fixed skips the header, so every data row, including a blank input row, is
			// summed.
			for (int row = netFlexGridAmountPerTurn.Rows.Fixed; row < netFlexGridAmountPerTurn.Rows.Count ; row++)	
				total += Convert.ToInt32(netFlexGridAmountPerTurn[row, 1]);
			if (total != 100)
				error = "The amount per turn doesn't add up to 100. All numbers added must become 100!\n";
			if (error == "") return true;
			return false;
		}

		private void PrintAmountPerTurnCaptions()
		{
			for (int index = 1; index < netFlexGridAmountPerTurn.Rows.Count; index++)
			{
				// Example: a grid with a header and three rows gets Turn 1, Turn 2 and Turn 3.
				netFlexGridAmountPerTurn.Rows[index].Caption = string.Format("Turn {0}", index);
			}
		}

		/// <summary>
		/// RowInfo is created only once per row, so an existing remove button is kept.
		/// </summary>
		private void PrintAmountPerTurnRow(int amountPerTurn, Row row)
		{
            if (row.UserData == null)
            {
                RowInfo info = new RowInfo(amountPerTurn);
                row.UserData = info;
            }

            // The value is written into column 1 even when RowInfo already existed.
            row[1] = amountPerTurn;
		}

		/// <summary>
		/// The row's remove button lives in the grid's Controls, so it is taken out together with
		/// the row; otherwise it would remain drawn on top. The captions are renumbered afterwards,
		/// so the turns stay "Turn 1..n".
		/// </summary>
		private void RemoveAmountPerTurnRow(int row)
		{
			int rowHeight = netFlexGridAmountPerTurn.Height;

            // The row's RowInfo is read before the row is removed, because the button reference
            // lives in it.
            RowInfo info = (RowInfo)netFlexGridAmountPerTurn.Rows[row].UserData;

			netFlexGridAmountPerTurn.Rows.Remove(row);
			netFlexGridAmountPerTurn.Controls.Remove(info.RemoveButton);
			// Recalculating may add a blank row when the total drops below 100, or remove one when
			// it reaches 100.
			RecalculateAmountPerTurn();
            m_Dirty = true;

			rowHeight = netFlexGridAmountPerTurn.Height - rowHeight;
			panelAmountPerTurn.Height += rowHeight;
			Height += rowHeight;
			PrintAmountPerTurnCaptions();
		}

		/// <summary>
		/// This keeps exactly one blank row for new input while the total is under 100, and drops
		/// that row once 100 is reached. For example, with a single row of 60 a blank row is added;
		/// typing 40 into it makes the total 100, and no further row appears. It returns the total
		/// so callers can test for 100.
		/// </summary>
		private int RecalculateAmountPerTurn()
		{
			int total = 0;
			for (int index = 1; index < netFlexGridAmountPerTurn.Rows.Count; index++)
			{
				// Blank cells are skipped. Any other value must convert to an integer or the call
				// throws; when the cell-changed handler is the caller, it catches this.
				if (netFlexGridAmountPerTurn[index, 1] != null)
					total += Convert.ToInt32(netFlexGridAmountPerTurn[index, 1]);
			}
			if (total < 100)
			{
				if (netFlexGridAmountPerTurn[netFlexGridAmountPerTurn.Rows.Count - 1, 1] != null)
				{
					netFlexGridAmountPerTurn.Rows.Add();
				}
			}
			else if (netFlexGridAmountPerTurn[netFlexGridAmountPerTurn.Rows.Count - 1, 1] == null)
			{
				netFlexGridAmountPerTurn.Rows.Remove(netFlexGridAmountPerTurn.Rows.Count - 1);
			}
			PrintAmountPerTurnCaptions();
			netFlexGridAmountPerTurn.OnRowColChanged();

			return total;
		}
		#endregion

        #region Some more stuff
        /// <summary>
        /// Rebuilds the time table for the current list after the no-vehicle choice changes, and
        /// passes the height change on to the panel and the control.
        /// </summary>
        private void ShowActivityGrid()
        {
            int rowHeight = 0;
            bool tmp = EnableEvents;
            EnableEvents = false;
            
			DistributionInfoList dil = TheActivity.ActivityTimes;

            // Drill and Bolter rebuild the vehicle grid. Every other type rebuilds the no-vehicle
            // grid and copies its shape into the vehicle grid.
            if (TheActivity.Type == ActivityTypeEnum.Drill || TheActivity.Type == ActivityTypeEnum.Bolter)
            {
                if (Production)
                    dil = TheActivity.ActivityTimesForProduction;
                
                rowHeight = netFlexGridActivityTimes.Height;

                DataStorage.Instance.CreateActivityTimeTable(netFlexGridActivityTimes, dil, TheActivity.ActivityTimePerDistance, true, 60, globalEdit, null);
                netFlexGridActivityTimes.SetMaximumSize(new Size(netFlexGridActivityTimes.Width + 4, netFlexGridActivityTimes.Height + rowHeight + 4));
                netFlexGridActivityTimes.OnRowColChanged();
                
                rowHeight = netFlexGridActivityTimes.Height - rowHeight;
                panelNeedVehicle.Height += rowHeight;
            }
            else
            {
                rowHeight = netFlexGridActivityTimes2.Height;

                if (Production)
                    dil = TheActivity.ActivityTimesForProduction;
                
                DataStorage.Instance.CreateActivityTimeTable(netFlexGridActivityTimes2, dil, TheActivity.ActivityTimePerDistance, true, 60, globalEdit, null);
                // Without a list the grid is emptied, and the panel shrinks by the old grid
                // height.
                if (dil == null)
                    rowHeight = -rowHeight;
                else
                {
                    // The no-vehicle grid is capped at 1000 pixels high here, far above the
                    // row-based cap LoadData uses.
                    netFlexGridActivityTimes2.SetMaximumSize(new Size(netFlexGridActivityTimes2.Width, 1000));

                    netFlexGridActivityTimes2.OnRowColChanged();
                    rowHeight = netFlexGridActivityTimes2.Height - rowHeight;

                    // Row and column counts and row UserData are copied into the first grid, so
                    // the mirroring in Grid_CellChanged finds the same cells in both.
                    netFlexGridActivityTimes.Rows.Count = netFlexGridActivityTimes2.Rows.Count;
                    netFlexGridActivityTimes.Cols.Count = netFlexGridActivityTimes2.Cols.Count;

                    for (int row = netFlexGridActivityTimes2.Rows.Fixed; row < netFlexGridActivityTimes2.Rows.Count; row++)
                        netFlexGridActivityTimes.Rows[row].UserData = netFlexGridActivityTimes2.Rows[row].UserData;
                }
                panelDontNeedVehicle.Height += rowHeight;
            }
            
			// The control height follows the panel change by the same delta.
			Height += rowHeight;

			// Events are only re-enabled if they were on when this was entered.
			if (tmp)
				EnableEvents = true;
        }
		#endregion

        #endregion

        /// <summary>
        /// Designer-built layout. The seven outer panels are docked to the top and added in reverse
        /// order, which gives the stack their locations show: vehicle at 0, routing at 135,
        /// no-vehicle at 358, amount per turn at 494, interval at 579, extra time at 618 and extra
        /// checkbox at 666. The layout code elsewhere shifts heights relative to these values.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityControl));
            netFlexGridActivityTimes = new NETFlexGrid.NETFlexGrid();
            labelTime = new System.Windows.Forms.Label();
            checkBoxActivityDecidesTime = new System.Windows.Forms.CheckBox();
            radioButtonNeedVehicle = new System.Windows.Forms.RadioButton();
            extendedPanelNeedVehicle = new ExtendedPanel.ExtendedPanel();
            buttonAllowedVehicles = new System.Windows.Forms.Button();
            checkBoxTimePerDistance1 = new System.Windows.Forms.CheckBox();
            panelNeedVehicle = new System.Windows.Forms.Panel();
            panelLoadingTransport = new System.Windows.Forms.Panel();
            extendedPanelLoadingTransport = new ExtendedPanel.ExtendedPanel();
            panelOreWaste = new System.Windows.Forms.Panel();
            buttonLTPropAlt2Waste = new System.Windows.Forms.Button();
            buttonLTPropAlt1Waste = new System.Windows.Forms.Button();
            buttonLTPropAlt2Ore = new System.Windows.Forms.Button();
            buttonLTPropAlt1Ore = new System.Windows.Forms.Button();
            labelOreLoading = new System.Windows.Forms.Label();
            labelOreDestination = new System.Windows.Forms.Label();
            labelArea = new System.Windows.Forms.Label();
            labelWasteDestination = new System.Windows.Forms.Label();
            labelWasteLoading = new System.Windows.Forms.Label();
            comboBoxOreLoadingMethod1 = new System.Windows.Forms.ComboBox();
            comboBoxOreDestination1 = new System.Windows.Forms.ComboBox();
            comboBoxWasteDestination1 = new System.Windows.Forms.ComboBox();
            comboBoxWasteLoadingMethod1 = new System.Windows.Forms.ComboBox();
            comboBoxWasteLoadingMethod2 = new System.Windows.Forms.ComboBox();
            comboBoxWasteDestination2 = new System.Windows.Forms.ComboBox();
            comboBoxOreDestination2 = new System.Windows.Forms.ComboBox();
            comboBoxOreLoadingMethod2 = new System.Windows.Forms.ComboBox();
            labelAlt2WasteLoading = new System.Windows.Forms.Label();
            labelAlt1OreLoading = new System.Windows.Forms.Label();
            labelAlt1WasteLoading = new System.Windows.Forms.Label();
            labelAlt2OreLoading = new System.Windows.Forms.Label();
            panelBackfill = new System.Windows.Forms.Panel();
            buttonLTPropAlt2Backfill = new System.Windows.Forms.Button();
            buttonLTPropAlt1Backfill = new System.Windows.Forms.Button();
            comboBoxBackfillDestination2 = new System.Windows.Forms.ComboBox();
            labelBackfillDestination = new System.Windows.Forms.Label();
            labelBackfillMethod = new System.Windows.Forms.Label();
            comboBoxBackfillDestination1 = new System.Windows.Forms.ComboBox();
            comboBoxBackfillLoadingMethod1 = new System.Windows.Forms.ComboBox();
            comboBoxBackfillLoadingMethod2 = new System.Windows.Forms.ComboBox();
            labelAlt1Backfill = new System.Windows.Forms.Label();
            labelAlt2Backfill = new System.Windows.Forms.Label();
            panelDontNeedVehicle = new System.Windows.Forms.Panel();
            extendedPanelDontNeedVehicle = new ExtendedPanel.ExtendedPanel();
            panelDontNeedVehicleSub2 = new System.Windows.Forms.Panel();
            checkBoxTimePerDistance2 = new System.Windows.Forms.CheckBox();
            labelDrillLength = new System.Windows.Forms.Label();
            netFlexGridActivityTimes2 = new NETFlexGrid.NETFlexGrid();
            labelTime2 = new System.Windows.Forms.Label();
            textBoxDrillLength = new C1.Win.C1Input.C1NumericEdit();
            panelDontNeedVehicleSub1 = new System.Windows.Forms.Panel();
            checkBoxActivityDontNeedVehicle = new System.Windows.Forms.CheckBox();
            radioButtonDontNeedVehicle = new System.Windows.Forms.RadioButton();
            panelRound = new System.Windows.Forms.Panel();
            extendedpanelRound = new ExtendedPanel.ExtendedPanel();
            comboBoxIntervalType = new System.Windows.Forms.ComboBox();
            labelIntervalType = new System.Windows.Forms.Label();
            panelExtraTime = new System.Windows.Forms.Panel();
            extendedPanelExtraTime = new ExtendedPanel.ExtendedPanel();
            textBoxExtraTime = new C1.Win.C1Input.C1NumericEdit();
            comboBoxExtraValue = new System.Windows.Forms.ComboBox();
            labelExtraTime = new System.Windows.Forms.Label();
            panelExtraCheckbox = new System.Windows.Forms.Panel();
            extendedPanelExtraCheckbox = new ExtendedPanel.ExtendedPanel();
            labelNoEditing = new System.Windows.Forms.Label();
            checkBoxExtra = new System.Windows.Forms.CheckBox();
            panelAmountPerTurn = new System.Windows.Forms.Panel();
            extendedPanelAmountPerTurn = new ExtendedPanel.ExtendedPanel();
            buttonReset = new System.Windows.Forms.Button();
            netFlexGridAmountPerTurn = new NETFlexGrid.NETFlexGrid();
            labelAmountPerTurnCation = new System.Windows.Forms.Label();
            imageList1 = new System.Windows.Forms.ImageList(components);
            ((System.ComponentModel.ISupportInitialize)(netFlexGridActivityTimes)).BeginInit();
            extendedPanelNeedVehicle.SuspendLayout();
            panelNeedVehicle.SuspendLayout();
            panelLoadingTransport.SuspendLayout();
            extendedPanelLoadingTransport.SuspendLayout();
            panelOreWaste.SuspendLayout();
            panelBackfill.SuspendLayout();
            panelDontNeedVehicle.SuspendLayout();
            extendedPanelDontNeedVehicle.SuspendLayout();
            panelDontNeedVehicleSub2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(netFlexGridActivityTimes2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(textBoxDrillLength)).BeginInit();
            panelDontNeedVehicleSub1.SuspendLayout();
            panelRound.SuspendLayout();
            extendedpanelRound.SuspendLayout();
            panelExtraTime.SuspendLayout();
            extendedPanelExtraTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(textBoxExtraTime)).BeginInit();
            panelExtraCheckbox.SuspendLayout();
            extendedPanelExtraCheckbox.SuspendLayout();
            panelAmountPerTurn.SuspendLayout();
            extendedPanelAmountPerTurn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(netFlexGridAmountPerTurn)).BeginInit();
            SuspendLayout();

            netFlexGridActivityTimes.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            netFlexGridActivityTimes.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            netFlexGridActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            netFlexGridActivityTimes.AutoAdjustSize = false;
            netFlexGridActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:74;}\t1{Width:56;}\t2{Width:56;}\t3{Width:56;}\t";
            netFlexGridActivityTimes.Enabled = false;
            netFlexGridActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            netFlexGridActivityTimes.ListenCopyEvents = true;
            netFlexGridActivityTimes.Location = new System.Drawing.Point(16, 93);
            netFlexGridActivityTimes.Name = "netFlexGridActivityTimes";
            netFlexGridActivityTimes.Rows.Count = 1;
            netFlexGridActivityTimes.Rows.DefaultSize = 17;
            netFlexGridActivityTimes.Size = new System.Drawing.Size(248, 24);
            netFlexGridActivityTimes.StyleInfo = resources.GetString("netFlexGridActivityTimes.StyleInfo");
            netFlexGridActivityTimes.TabIndex = 4;
            netFlexGridActivityTimes.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(netFlexGridActivityTimes_AfterEdit);
            netFlexGridActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(Grid_CellChanged);

            labelTime.Enabled = false;
            labelTime.Location = new System.Drawing.Point(16, 77);
            labelTime.Name = "labelTime";
            labelTime.Size = new System.Drawing.Size(136, 16);
            labelTime.TabIndex = 1;
            labelTime.Text = "Time (min) / length meter";

            checkBoxActivityDecidesTime.Enabled = false;
            checkBoxActivityDecidesTime.Location = new System.Drawing.Point(8, 37);
            checkBoxActivityDecidesTime.Name = "checkBoxActivityDecidesTime";
            checkBoxActivityDecidesTime.Size = new System.Drawing.Size(200, 16);
            checkBoxActivityDecidesTime.TabIndex = 0;
            checkBoxActivityDecidesTime.Text = "Activity defines time for completion";
            checkBoxActivityDecidesTime.CheckedChanged += new System.EventHandler(checkBoxActivityDecidesTime_CheckedChanged);

            radioButtonNeedVehicle.Location = new System.Drawing.Point(8, 8);
            radioButtonNeedVehicle.Name = "radioButtonNeedVehicle";
            radioButtonNeedVehicle.Size = new System.Drawing.Size(136, 16);
            radioButtonNeedVehicle.TabIndex = 0;
            radioButtonNeedVehicle.Text = "Activity needs vehicle";
            radioButtonNeedVehicle.CheckedChanged += new System.EventHandler(radioButtonNeedVehicle_CheckedChanged);

            extendedPanelNeedVehicle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            extendedPanelNeedVehicle.BorderColor = System.Drawing.Color.Gray;
            extendedPanelNeedVehicle.CaptionColorOne = System.Drawing.Color.White;
            extendedPanelNeedVehicle.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            extendedPanelNeedVehicle.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            extendedPanelNeedVehicle.CaptionTextColor = System.Drawing.Color.Black;
            extendedPanelNeedVehicle.Controls.Add(buttonAllowedVehicles);
            extendedPanelNeedVehicle.Controls.Add(netFlexGridActivityTimes);
            extendedPanelNeedVehicle.Controls.Add(radioButtonNeedVehicle);
            extendedPanelNeedVehicle.Controls.Add(labelTime);
            extendedPanelNeedVehicle.Controls.Add(checkBoxActivityDecidesTime);
            extendedPanelNeedVehicle.Controls.Add(checkBoxTimePerDistance1);
            extendedPanelNeedVehicle.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            extendedPanelNeedVehicle.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            extendedPanelNeedVehicle.Location = new System.Drawing.Point(8, 8);
            extendedPanelNeedVehicle.Name = "extendedPanelNeedVehicle";
            extendedPanelNeedVehicle.ShowCaption = false;
            extendedPanelNeedVehicle.Size = new System.Drawing.Size(272, 121);
            extendedPanelNeedVehicle.TabIndex = 11;

            buttonAllowedVehicles.Enabled = false;
            buttonAllowedVehicles.Location = new System.Drawing.Point(166, 8);
            buttonAllowedVehicles.Name = "buttonAllowedVehicles";
            buttonAllowedVehicles.Size = new System.Drawing.Size(75, 23);
            buttonAllowedVehicles.TabIndex = 2;
            buttonAllowedVehicles.Text = "Vehicles...";
            buttonAllowedVehicles.Visible = false;
            buttonAllowedVehicles.Click += new System.EventHandler(buttonAllowedVehicles_Click);

            checkBoxTimePerDistance1.Enabled = false;
            checkBoxTimePerDistance1.Location = new System.Drawing.Point(16, 61);
            checkBoxTimePerDistance1.Name = "checkBoxTimePerDistance1";
            checkBoxTimePerDistance1.Size = new System.Drawing.Size(208, 16);
            checkBoxTimePerDistance1.TabIndex = 3;
            checkBoxTimePerDistance1.Text = "Activity time is per meter";
            checkBoxTimePerDistance1.CheckedChanged += new System.EventHandler(checkBoxTimePerDistance1_CheckedChanged);

            panelNeedVehicle.Controls.Add(extendedPanelNeedVehicle);
            panelNeedVehicle.Dock = System.Windows.Forms.DockStyle.Top;
            panelNeedVehicle.Location = new System.Drawing.Point(0, 0);
            panelNeedVehicle.Name = "panelNeedVehicle";
            panelNeedVehicle.Size = new System.Drawing.Size(288, 135);
            panelNeedVehicle.TabIndex = 12;
            panelNeedVehicle.VisibleChanged += new System.EventHandler(panelNeedVehicle_VisibleChanged);

            panelLoadingTransport.Controls.Add(extendedPanelLoadingTransport);
            panelLoadingTransport.Dock = System.Windows.Forms.DockStyle.Top;
            panelLoadingTransport.Location = new System.Drawing.Point(0, 135);
            panelLoadingTransport.Name = "panelLoadingTransport";
            panelLoadingTransport.Size = new System.Drawing.Size(288, 223);
            panelLoadingTransport.TabIndex = 14;

            extendedPanelLoadingTransport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            extendedPanelLoadingTransport.BorderColor = System.Drawing.Color.Gray;
            extendedPanelLoadingTransport.CaptionColorOne = System.Drawing.Color.White;
            extendedPanelLoadingTransport.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            extendedPanelLoadingTransport.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            extendedPanelLoadingTransport.CaptionTextColor = System.Drawing.Color.Black;
            extendedPanelLoadingTransport.Controls.Add(panelOreWaste);
            extendedPanelLoadingTransport.Controls.Add(panelBackfill);
            extendedPanelLoadingTransport.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            extendedPanelLoadingTransport.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            extendedPanelLoadingTransport.Location = new System.Drawing.Point(8, 8);
            extendedPanelLoadingTransport.Name = "extendedPanelLoadingTransport";
            extendedPanelLoadingTransport.ShowCaption = false;
            extendedPanelLoadingTransport.Size = new System.Drawing.Size(272, 213);
            extendedPanelLoadingTransport.TabIndex = 11;

            panelOreWaste.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelOreWaste.Controls.Add(buttonLTPropAlt2Waste);
            panelOreWaste.Controls.Add(buttonLTPropAlt1Waste);
            panelOreWaste.Controls.Add(buttonLTPropAlt2Ore);
            panelOreWaste.Controls.Add(buttonLTPropAlt1Ore);
            panelOreWaste.Controls.Add(labelOreLoading);
            panelOreWaste.Controls.Add(labelOreDestination);
            panelOreWaste.Controls.Add(labelArea);
            panelOreWaste.Controls.Add(labelWasteDestination);
            panelOreWaste.Controls.Add(labelWasteLoading);
            panelOreWaste.Controls.Add(comboBoxOreLoadingMethod1);
            panelOreWaste.Controls.Add(comboBoxOreDestination1);
            panelOreWaste.Controls.Add(comboBoxWasteDestination1);
            panelOreWaste.Controls.Add(comboBoxWasteLoadingMethod1);
            panelOreWaste.Controls.Add(comboBoxWasteLoadingMethod2);
            panelOreWaste.Controls.Add(comboBoxWasteDestination2);
            panelOreWaste.Controls.Add(comboBoxOreDestination2);
            panelOreWaste.Controls.Add(comboBoxOreLoadingMethod2);
            panelOreWaste.Controls.Add(labelAlt2WasteLoading);
            panelOreWaste.Controls.Add(labelAlt1OreLoading);
            panelOreWaste.Controls.Add(labelAlt1WasteLoading);
            panelOreWaste.Controls.Add(labelAlt2OreLoading);
            panelOreWaste.Location = new System.Drawing.Point(1, 3);
            panelOreWaste.Name = "panelOreWaste";
            panelOreWaste.Size = new System.Drawing.Size(269, 130);
            panelOreWaste.TabIndex = 12;
            panelOreWaste.Resize += new System.EventHandler(panelOreWaste_Resize);

            buttonLTPropAlt2Waste.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonLTPropAlt2Waste.Location = new System.Drawing.Point(256, 103);
            buttonLTPropAlt2Waste.Name = "buttonLTPropAlt2Waste";
            buttonLTPropAlt2Waste.Size = new System.Drawing.Size(13, 21);
            buttonLTPropAlt2Waste.TabIndex = 15;
            buttonLTPropAlt2Waste.Text = ">";
            buttonLTPropAlt2Waste.UseVisualStyleBackColor = true;
            buttonLTPropAlt2Waste.Click += new System.EventHandler(LTProperties_Click);

            buttonLTPropAlt1Waste.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonLTPropAlt1Waste.Location = new System.Drawing.Point(256, 80);
            buttonLTPropAlt1Waste.Name = "buttonLTPropAlt1Waste";
            buttonLTPropAlt1Waste.Size = new System.Drawing.Size(13, 21);
            buttonLTPropAlt1Waste.TabIndex = 14;
            buttonLTPropAlt1Waste.Text = ">";
            buttonLTPropAlt1Waste.UseVisualStyleBackColor = true;
            buttonLTPropAlt1Waste.Click += new System.EventHandler(LTProperties_Click);

            buttonLTPropAlt2Ore.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonLTPropAlt2Ore.Location = new System.Drawing.Point(255, 40);
            buttonLTPropAlt2Ore.Name = "buttonLTPropAlt2Ore";
            buttonLTPropAlt2Ore.Size = new System.Drawing.Size(13, 21);
            buttonLTPropAlt2Ore.TabIndex = 13;
            buttonLTPropAlt2Ore.Text = ">";
            buttonLTPropAlt2Ore.UseVisualStyleBackColor = true;
            buttonLTPropAlt2Ore.Click += new System.EventHandler(LTProperties_Click);

            buttonLTPropAlt1Ore.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonLTPropAlt1Ore.Location = new System.Drawing.Point(255, 16);
            buttonLTPropAlt1Ore.Name = "buttonLTPropAlt1Ore";
            buttonLTPropAlt1Ore.Size = new System.Drawing.Size(13, 21);
            buttonLTPropAlt1Ore.TabIndex = 12;
            buttonLTPropAlt1Ore.Text = ">";
            buttonLTPropAlt1Ore.UseVisualStyleBackColor = true;
            buttonLTPropAlt1Ore.Click += new System.EventHandler(LTProperties_Click);

            labelOreLoading.Enabled = false;
            labelOreLoading.Location = new System.Drawing.Point(31, 0);
            labelOreLoading.Name = "labelOreLoading";
            labelOreLoading.Size = new System.Drawing.Size(72, 16);
            labelOreLoading.TabIndex = 1;
            labelOreLoading.Text = "Ore loading:";

            labelOreDestination.Enabled = false;
            labelOreDestination.Location = new System.Drawing.Point(135, 0);
            labelOreDestination.Name = "labelOreDestination";
            labelOreDestination.Size = new System.Drawing.Size(104, 16);
            labelOreDestination.TabIndex = 1;
            labelOreDestination.Text = "Ore destination:";

            labelArea.Enabled = false;
            labelArea.Location = new System.Drawing.Point(241, 0);
            labelArea.Name = "labelArea";
            labelArea.Size = new System.Drawing.Size(28, 15);
            labelArea.TabIndex = 1;
            labelArea.Text = "area";

            labelWasteDestination.Enabled = false;
            labelWasteDestination.Location = new System.Drawing.Point(135, 64);
            labelWasteDestination.Name = "labelWasteDestination";
            labelWasteDestination.Size = new System.Drawing.Size(115, 16);
            labelWasteDestination.TabIndex = 1;
            labelWasteDestination.Text = "Waste destination:";

            labelWasteLoading.Enabled = false;
            labelWasteLoading.Location = new System.Drawing.Point(31, 64);
            labelWasteLoading.Name = "labelWasteLoading";
            labelWasteLoading.Size = new System.Drawing.Size(88, 16);
            labelWasteLoading.TabIndex = 1;
            labelWasteLoading.Text = "Waste loading:";

            comboBoxOreLoadingMethod1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxOreLoadingMethod1.Location = new System.Drawing.Point(31, 16);
            comboBoxOreLoadingMethod1.Name = "comboBoxOreLoadingMethod1";
            comboBoxOreLoadingMethod1.Size = new System.Drawing.Size(104, 21);
            comboBoxOreLoadingMethod1.TabIndex = 0;
            comboBoxOreLoadingMethod1.SelectedIndexChanged += new System.EventHandler(comboBoxLoadingMethod_SelectedIndexChanged);

            comboBoxOreDestination1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxOreDestination1.Location = new System.Drawing.Point(135, 16);
            comboBoxOreDestination1.Name = "comboBoxOreDestination1";
            comboBoxOreDestination1.Size = new System.Drawing.Size(119, 21);
            comboBoxOreDestination1.TabIndex = 1;
            comboBoxOreDestination1.SelectedIndexChanged += new System.EventHandler(comboBoxDestination_SelectedIndexChanged);

            comboBoxWasteDestination1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxWasteDestination1.Location = new System.Drawing.Point(135, 80);
            comboBoxWasteDestination1.Name = "comboBoxWasteDestination1";
            comboBoxWasteDestination1.Size = new System.Drawing.Size(119, 21);
            comboBoxWasteDestination1.TabIndex = 5;
            comboBoxWasteDestination1.SelectedIndexChanged += new System.EventHandler(comboBoxDestination_SelectedIndexChanged);

            comboBoxWasteLoadingMethod1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxWasteLoadingMethod1.Location = new System.Drawing.Point(31, 80);
            comboBoxWasteLoadingMethod1.Name = "comboBoxWasteLoadingMethod1";
            comboBoxWasteLoadingMethod1.Size = new System.Drawing.Size(104, 21);
            comboBoxWasteLoadingMethod1.TabIndex = 4;
            comboBoxWasteLoadingMethod1.SelectedIndexChanged += new System.EventHandler(comboBoxLoadingMethod_SelectedIndexChanged);

            comboBoxWasteLoadingMethod2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxWasteLoadingMethod2.Location = new System.Drawing.Point(31, 104);
            comboBoxWasteLoadingMethod2.Name = "comboBoxWasteLoadingMethod2";
            comboBoxWasteLoadingMethod2.Size = new System.Drawing.Size(104, 21);
            comboBoxWasteLoadingMethod2.TabIndex = 6;
            comboBoxWasteLoadingMethod2.SelectedIndexChanged += new System.EventHandler(comboBoxLoadingMethod_SelectedIndexChanged);

            comboBoxWasteDestination2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxWasteDestination2.Location = new System.Drawing.Point(135, 104);
            comboBoxWasteDestination2.Name = "comboBoxWasteDestination2";
            comboBoxWasteDestination2.Size = new System.Drawing.Size(119, 21);
            comboBoxWasteDestination2.TabIndex = 7;
            comboBoxWasteDestination2.SelectedIndexChanged += new System.EventHandler(comboBoxDestination_SelectedIndexChanged);

            comboBoxOreDestination2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxOreDestination2.Location = new System.Drawing.Point(135, 40);
            comboBoxOreDestination2.Name = "comboBoxOreDestination2";
            comboBoxOreDestination2.Size = new System.Drawing.Size(119, 21);
            comboBoxOreDestination2.TabIndex = 3;
            comboBoxOreDestination2.SelectedIndexChanged += new System.EventHandler(comboBoxDestination_SelectedIndexChanged);

            comboBoxOreLoadingMethod2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxOreLoadingMethod2.Location = new System.Drawing.Point(31, 40);
            comboBoxOreLoadingMethod2.Name = "comboBoxOreLoadingMethod2";
            comboBoxOreLoadingMethod2.Size = new System.Drawing.Size(104, 21);
            comboBoxOreLoadingMethod2.TabIndex = 2;
            comboBoxOreLoadingMethod2.SelectedIndexChanged += new System.EventHandler(comboBoxLoadingMethod_SelectedIndexChanged);

            labelAlt2WasteLoading.Enabled = false;
            labelAlt2WasteLoading.Location = new System.Drawing.Point(2, 110);
            labelAlt2WasteLoading.Name = "labelAlt2WasteLoading";
            labelAlt2WasteLoading.Size = new System.Drawing.Size(32, 16);
            labelAlt2WasteLoading.TabIndex = 10;
            labelAlt2WasteLoading.Text = "Alt 2:";

            labelAlt1OreLoading.Enabled = false;
            labelAlt1OreLoading.Location = new System.Drawing.Point(2, 16);
            labelAlt1OreLoading.Name = "labelAlt1OreLoading";
            labelAlt1OreLoading.Size = new System.Drawing.Size(32, 16);
            labelAlt1OreLoading.TabIndex = 3;
            labelAlt1OreLoading.Text = "Alt 1:";

            labelAlt1WasteLoading.Enabled = false;
            labelAlt1WasteLoading.Location = new System.Drawing.Point(2, 88);
            labelAlt1WasteLoading.Name = "labelAlt1WasteLoading";
            labelAlt1WasteLoading.Size = new System.Drawing.Size(32, 16);
            labelAlt1WasteLoading.TabIndex = 4;
            labelAlt1WasteLoading.Text = "Alt 1:";

            labelAlt2OreLoading.Enabled = false;
            labelAlt2OreLoading.Location = new System.Drawing.Point(2, 43);
            labelAlt2OreLoading.Name = "labelAlt2OreLoading";
            labelAlt2OreLoading.Size = new System.Drawing.Size(32, 16);
            labelAlt2OreLoading.TabIndex = 5;
            labelAlt2OreLoading.Text = "Alt 2:";

            panelBackfill.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelBackfill.Controls.Add(buttonLTPropAlt2Backfill);
            panelBackfill.Controls.Add(buttonLTPropAlt1Backfill);
            panelBackfill.Controls.Add(comboBoxBackfillDestination2);
            panelBackfill.Controls.Add(labelBackfillDestination);
            panelBackfill.Controls.Add(labelBackfillMethod);
            panelBackfill.Controls.Add(comboBoxBackfillDestination1);
            panelBackfill.Controls.Add(comboBoxBackfillLoadingMethod1);
            panelBackfill.Controls.Add(comboBoxBackfillLoadingMethod2);
            panelBackfill.Controls.Add(labelAlt1Backfill);
            panelBackfill.Controls.Add(labelAlt2Backfill);
            panelBackfill.Location = new System.Drawing.Point(1, 134);
            panelBackfill.Name = "panelBackfill";
            panelBackfill.Size = new System.Drawing.Size(269, 71);
            panelBackfill.TabIndex = 12;

            buttonLTPropAlt2Backfill.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonLTPropAlt2Backfill.Location = new System.Drawing.Point(255, 43);
            buttonLTPropAlt2Backfill.Name = "buttonLTPropAlt2Backfill";
            buttonLTPropAlt2Backfill.Size = new System.Drawing.Size(13, 21);
            buttonLTPropAlt2Backfill.TabIndex = 17;
            buttonLTPropAlt2Backfill.Text = ">";
            buttonLTPropAlt2Backfill.UseVisualStyleBackColor = true;
            buttonLTPropAlt2Backfill.Click += new System.EventHandler(LTProperties_Click);

            buttonLTPropAlt1Backfill.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonLTPropAlt1Backfill.Location = new System.Drawing.Point(256, 19);
            buttonLTPropAlt1Backfill.Name = "buttonLTPropAlt1Backfill";
            buttonLTPropAlt1Backfill.Size = new System.Drawing.Size(13, 21);
            buttonLTPropAlt1Backfill.TabIndex = 16;
            buttonLTPropAlt1Backfill.Text = ">";
            buttonLTPropAlt1Backfill.UseVisualStyleBackColor = true;
            buttonLTPropAlt1Backfill.Click += new System.EventHandler(LTProperties_Click);

            comboBoxBackfillDestination2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxBackfillDestination2.Location = new System.Drawing.Point(135, 44);
            comboBoxBackfillDestination2.Name = "comboBoxBackfillDestination2";
            comboBoxBackfillDestination2.Size = new System.Drawing.Size(119, 21);
            comboBoxBackfillDestination2.TabIndex = 7;
            comboBoxBackfillDestination2.SelectedIndexChanged += new System.EventHandler(comboBoxDestination_SelectedIndexChanged);

            labelBackfillDestination.Enabled = false;
            labelBackfillDestination.Location = new System.Drawing.Point(135, 4);
            labelBackfillDestination.Name = "labelBackfillDestination";
            labelBackfillDestination.Size = new System.Drawing.Size(115, 16);
            labelBackfillDestination.TabIndex = 1;
            labelBackfillDestination.Text = "Backfill destination:";

            labelBackfillMethod.Enabled = false;
            labelBackfillMethod.Location = new System.Drawing.Point(31, 4);
            labelBackfillMethod.Name = "labelBackfillMethod";
            labelBackfillMethod.Size = new System.Drawing.Size(88, 16);
            labelBackfillMethod.TabIndex = 1;
            labelBackfillMethod.Text = "Backfill loading:";

            comboBoxBackfillDestination1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxBackfillDestination1.Location = new System.Drawing.Point(135, 20);
            comboBoxBackfillDestination1.Name = "comboBoxBackfillDestination1";
            comboBoxBackfillDestination1.Size = new System.Drawing.Size(119, 21);
            comboBoxBackfillDestination1.TabIndex = 5;
            comboBoxBackfillDestination1.SelectedIndexChanged += new System.EventHandler(comboBoxDestination_SelectedIndexChanged);

            comboBoxBackfillLoadingMethod1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxBackfillLoadingMethod1.Location = new System.Drawing.Point(31, 20);
            comboBoxBackfillLoadingMethod1.Name = "comboBoxBackfillLoadingMethod1";
            comboBoxBackfillLoadingMethod1.Size = new System.Drawing.Size(104, 21);
            comboBoxBackfillLoadingMethod1.TabIndex = 4;
            comboBoxBackfillLoadingMethod1.SelectedIndexChanged += new System.EventHandler(comboBoxLoadingMethod_SelectedIndexChanged);

            comboBoxBackfillLoadingMethod2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxBackfillLoadingMethod2.Location = new System.Drawing.Point(31, 44);
            comboBoxBackfillLoadingMethod2.Name = "comboBoxBackfillLoadingMethod2";
            comboBoxBackfillLoadingMethod2.Size = new System.Drawing.Size(104, 21);
            comboBoxBackfillLoadingMethod2.TabIndex = 6;
            comboBoxBackfillLoadingMethod2.SelectedIndexChanged += new System.EventHandler(comboBoxLoadingMethod_SelectedIndexChanged);

            labelAlt1Backfill.Enabled = false;
            labelAlt1Backfill.Location = new System.Drawing.Point(2, 28);
            labelAlt1Backfill.Name = "labelAlt1Backfill";
            labelAlt1Backfill.Size = new System.Drawing.Size(32, 16);
            labelAlt1Backfill.TabIndex = 4;
            labelAlt1Backfill.Text = "Alt 1:";

            labelAlt2Backfill.Enabled = false;
            labelAlt2Backfill.Location = new System.Drawing.Point(2, 50);
            labelAlt2Backfill.Name = "labelAlt2Backfill";
            labelAlt2Backfill.Size = new System.Drawing.Size(32, 16);
            labelAlt2Backfill.TabIndex = 10;
            labelAlt2Backfill.Text = "Alt 2:";

            panelDontNeedVehicle.Controls.Add(extendedPanelDontNeedVehicle);
            panelDontNeedVehicle.Dock = System.Windows.Forms.DockStyle.Top;
            panelDontNeedVehicle.Location = new System.Drawing.Point(0, 358);
            panelDontNeedVehicle.Name = "panelDontNeedVehicle";
            panelDontNeedVehicle.Size = new System.Drawing.Size(288, 136);
            panelDontNeedVehicle.TabIndex = 15;

            extendedPanelDontNeedVehicle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            extendedPanelDontNeedVehicle.BorderColor = System.Drawing.Color.Gray;
            extendedPanelDontNeedVehicle.CaptionColorOne = System.Drawing.Color.White;
            extendedPanelDontNeedVehicle.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            extendedPanelDontNeedVehicle.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            extendedPanelDontNeedVehicle.CaptionTextColor = System.Drawing.Color.Black;
            extendedPanelDontNeedVehicle.Controls.Add(panelDontNeedVehicleSub2);
            extendedPanelDontNeedVehicle.Controls.Add(panelDontNeedVehicleSub1);
            extendedPanelDontNeedVehicle.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            extendedPanelDontNeedVehicle.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            extendedPanelDontNeedVehicle.Location = new System.Drawing.Point(8, 8);
            extendedPanelDontNeedVehicle.Name = "extendedPanelDontNeedVehicle";
            extendedPanelDontNeedVehicle.ShowCaption = false;
            extendedPanelDontNeedVehicle.Size = new System.Drawing.Size(272, 128);
            extendedPanelDontNeedVehicle.TabIndex = 11;

            panelDontNeedVehicleSub2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelDontNeedVehicleSub2.Controls.Add(checkBoxTimePerDistance2);
            panelDontNeedVehicleSub2.Controls.Add(labelDrillLength);
            panelDontNeedVehicleSub2.Controls.Add(netFlexGridActivityTimes2);
            panelDontNeedVehicleSub2.Controls.Add(labelTime2);
            panelDontNeedVehicleSub2.Controls.Add(textBoxDrillLength);
            panelDontNeedVehicleSub2.Location = new System.Drawing.Point(1, 25);
            panelDontNeedVehicleSub2.Name = "panelDontNeedVehicleSub2";
            panelDontNeedVehicleSub2.Size = new System.Drawing.Size(270, 100);
            panelDontNeedVehicleSub2.TabIndex = 13;

            checkBoxTimePerDistance2.Enabled = false;
            checkBoxTimePerDistance2.Location = new System.Drawing.Point(8, 32);
            checkBoxTimePerDistance2.Name = "checkBoxTimePerDistance2";
            checkBoxTimePerDistance2.Size = new System.Drawing.Size(208, 16);
            checkBoxTimePerDistance2.TabIndex = 1;
            checkBoxTimePerDistance2.Text = "Activity time is per meter";
            checkBoxTimePerDistance2.CheckedChanged += new System.EventHandler(checkBoxTimePerDistance2_CheckedChanged);

            labelDrillLength.Enabled = false;
            labelDrillLength.Location = new System.Drawing.Point(8, 8);
            labelDrillLength.Name = "labelDrillLength";
            labelDrillLength.Size = new System.Drawing.Size(136, 16);
            labelDrillLength.TabIndex = 1;
            labelDrillLength.Text = "Drill length";

            netFlexGridActivityTimes2.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            netFlexGridActivityTimes2.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            netFlexGridActivityTimes2.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            netFlexGridActivityTimes2.AutoAdjustSize = false;
            netFlexGridActivityTimes2.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:74;}\t1{Width:56;}\t2{Width:56;}\t3{Width:56;}\t";
            netFlexGridActivityTimes2.Enabled = false;
            netFlexGridActivityTimes2.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            netFlexGridActivityTimes2.ListenCopyEvents = true;
            netFlexGridActivityTimes2.Location = new System.Drawing.Point(8, 72);
            netFlexGridActivityTimes2.Name = "netFlexGridActivityTimes2";
            netFlexGridActivityTimes2.Rows.Count = 1;
            netFlexGridActivityTimes2.Rows.DefaultSize = 17;
            netFlexGridActivityTimes2.Size = new System.Drawing.Size(255, 24);
            netFlexGridActivityTimes2.StyleInfo = resources.GetString("netFlexGridActivityTimes2.StyleInfo");
            netFlexGridActivityTimes2.TabIndex = 2;
            netFlexGridActivityTimes2.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(netFlexGridActivityTimes_AfterEdit);
            netFlexGridActivityTimes2.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(Grid_CellChanged);

            labelTime2.Enabled = false;
            labelTime2.Location = new System.Drawing.Point(8, 56);
            labelTime2.Name = "labelTime2";
            labelTime2.Size = new System.Drawing.Size(136, 16);
            labelTime2.TabIndex = 1;
            labelTime2.Text = "Time (min) / length meter";

            textBoxDrillLength.Enabled = false;
            textBoxDrillLength.Location = new System.Drawing.Point(160, 8);
            textBoxDrillLength.Name = "textBoxDrillLength";
            textBoxDrillLength.NumericInput = false;
            textBoxDrillLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 1, 0, 0, -2147483648 }), new decimal(new int[] { 1, 0, 0, -2147483648 }), true, true),
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 0, 0, 0, 0 }), null, false, true)});
            textBoxDrillLength.Size = new System.Drawing.Size(72, 20);
            textBoxDrillLength.TabIndex = 0;
            textBoxDrillLength.Tag = null;
            textBoxDrillLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            textBoxDrillLength.ValueChanged += new System.EventHandler(textBoxDrillLength_ValueChanged);

            panelDontNeedVehicleSub1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelDontNeedVehicleSub1.Controls.Add(checkBoxActivityDontNeedVehicle);
            panelDontNeedVehicleSub1.Controls.Add(radioButtonDontNeedVehicle);
            panelDontNeedVehicleSub1.Location = new System.Drawing.Point(1, 1);
            panelDontNeedVehicleSub1.Name = "panelDontNeedVehicleSub1";
            panelDontNeedVehicleSub1.Size = new System.Drawing.Size(270, 24);
            panelDontNeedVehicleSub1.TabIndex = 12;

            checkBoxActivityDontNeedVehicle.Location = new System.Drawing.Point(8, 8);
            checkBoxActivityDontNeedVehicle.Name = "checkBoxActivityDontNeedVehicle";
            checkBoxActivityDontNeedVehicle.Size = new System.Drawing.Size(208, 16);
            checkBoxActivityDontNeedVehicle.TabIndex = 0;
            checkBoxActivityDontNeedVehicle.Text = "Activity don't need vehicle";
            checkBoxActivityDontNeedVehicle.Visible = false;
            checkBoxActivityDontNeedVehicle.CheckedChanged += new System.EventHandler(checkBoxActivityDontNeedVehicle_CheckedChanged);

            radioButtonDontNeedVehicle.Location = new System.Drawing.Point(8, 8);
            radioButtonDontNeedVehicle.Name = "radioButtonDontNeedVehicle";
            radioButtonDontNeedVehicle.Size = new System.Drawing.Size(160, 16);
            radioButtonDontNeedVehicle.TabIndex = 10;
            radioButtonDontNeedVehicle.Text = "Activity don't need vehicle";
            radioButtonDontNeedVehicle.CheckedChanged += new System.EventHandler(radioButtonDontNeedVehicle_CheckedChanged);

            panelRound.Controls.Add(extendedpanelRound);
            panelRound.Dock = System.Windows.Forms.DockStyle.Top;
            panelRound.Location = new System.Drawing.Point(0, 579);
            panelRound.Name = "panelRound";
            panelRound.Size = new System.Drawing.Size(288, 39);
            panelRound.TabIndex = 16;

            extendedpanelRound.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            extendedpanelRound.BorderColor = System.Drawing.Color.Gray;
            extendedpanelRound.CaptionColorOne = System.Drawing.Color.White;
            extendedpanelRound.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            extendedpanelRound.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            extendedpanelRound.CaptionTextColor = System.Drawing.Color.Black;
            extendedpanelRound.Controls.Add(comboBoxIntervalType);
            extendedpanelRound.Controls.Add(labelIntervalType);
            extendedpanelRound.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            extendedpanelRound.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            extendedpanelRound.Location = new System.Drawing.Point(8, 8);
            extendedpanelRound.Name = "extendedpanelRound";
            extendedpanelRound.ShowCaption = false;
            extendedpanelRound.Size = new System.Drawing.Size(272, 31);
            extendedpanelRound.TabIndex = 11;

            comboBoxIntervalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxIntervalType.FormattingEnabled = true;
            comboBoxIntervalType.Location = new System.Drawing.Point(87, 4);
            comboBoxIntervalType.Name = "comboBoxIntervalType";
            comboBoxIntervalType.Size = new System.Drawing.Size(177, 21);
            comboBoxIntervalType.TabIndex = 5;
            comboBoxIntervalType.SelectedIndexChanged += new System.EventHandler(comboBoxIntervalType_SelectedIndexChanged);

            labelIntervalType.Location = new System.Drawing.Point(5, 7);
            labelIntervalType.Name = "labelIntervalType";
            labelIntervalType.Size = new System.Drawing.Size(168, 16);
            labelIntervalType.TabIndex = 6;
            labelIntervalType.Text = "Interval type:";

            panelExtraTime.Controls.Add(extendedPanelExtraTime);
            panelExtraTime.Dock = System.Windows.Forms.DockStyle.Top;
            panelExtraTime.Location = new System.Drawing.Point(0, 618);
            panelExtraTime.Name = "panelExtraTime";
            panelExtraTime.Size = new System.Drawing.Size(288, 48);
            panelExtraTime.TabIndex = 17;

            extendedPanelExtraTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            extendedPanelExtraTime.BorderColor = System.Drawing.Color.Gray;
            extendedPanelExtraTime.CaptionColorOne = System.Drawing.Color.White;
            extendedPanelExtraTime.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            extendedPanelExtraTime.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            extendedPanelExtraTime.CaptionTextColor = System.Drawing.Color.Black;
            extendedPanelExtraTime.Controls.Add(textBoxExtraTime);
            extendedPanelExtraTime.Controls.Add(comboBoxExtraValue);
            extendedPanelExtraTime.Controls.Add(labelExtraTime);
            extendedPanelExtraTime.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            extendedPanelExtraTime.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            extendedPanelExtraTime.Location = new System.Drawing.Point(8, 8);
            extendedPanelExtraTime.Name = "extendedPanelExtraTime";
            extendedPanelExtraTime.ShowCaption = false;
            extendedPanelExtraTime.Size = new System.Drawing.Size(272, 40);
            extendedPanelExtraTime.TabIndex = 11;

            textBoxExtraTime.Location = new System.Drawing.Point(160, 10);
            textBoxExtraTime.Name = "textBoxExtraTime";
            textBoxExtraTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 0, 0, 0, 0 }), null, true, true)});
            textBoxExtraTime.Size = new System.Drawing.Size(56, 20);
            textBoxExtraTime.TabIndex = 0;
            textBoxExtraTime.Tag = null;
            textBoxExtraTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            textBoxExtraTime.ValueChanged += new System.EventHandler(textBoxExtraTime_ValueChanged);

            comboBoxExtraValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxExtraValue.FormattingEnabled = true;
            comboBoxExtraValue.Location = new System.Drawing.Point(143, 10);
            comboBoxExtraValue.Name = "comboBoxExtraValue";
            comboBoxExtraValue.Size = new System.Drawing.Size(121, 21);
            comboBoxExtraValue.TabIndex = 2;
            comboBoxExtraValue.Visible = false;
            comboBoxExtraValue.SelectedIndexChanged += new System.EventHandler(OnControlValueChanged);

            labelExtraTime.Location = new System.Drawing.Point(8, 13);
            labelExtraTime.Name = "labelExtraTime";
            labelExtraTime.Size = new System.Drawing.Size(152, 16);
            labelExtraTime.TabIndex = 1;
            labelExtraTime.Text = "Extra time (min):";

            panelExtraCheckbox.Controls.Add(extendedPanelExtraCheckbox);
            panelExtraCheckbox.Dock = System.Windows.Forms.DockStyle.Top;
            panelExtraCheckbox.Location = new System.Drawing.Point(0, 666);
            panelExtraCheckbox.Name = "panelExtraCheckbox";
            panelExtraCheckbox.Size = new System.Drawing.Size(288, 48);
            panelExtraCheckbox.TabIndex = 18;

            extendedPanelExtraCheckbox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            extendedPanelExtraCheckbox.BorderColor = System.Drawing.Color.Gray;
            extendedPanelExtraCheckbox.CaptionColorOne = System.Drawing.Color.White;
            extendedPanelExtraCheckbox.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            extendedPanelExtraCheckbox.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            extendedPanelExtraCheckbox.CaptionTextColor = System.Drawing.Color.Black;
            extendedPanelExtraCheckbox.Controls.Add(labelNoEditing);
            extendedPanelExtraCheckbox.Controls.Add(checkBoxExtra);
            extendedPanelExtraCheckbox.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            extendedPanelExtraCheckbox.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            extendedPanelExtraCheckbox.Location = new System.Drawing.Point(8, 8);
            extendedPanelExtraCheckbox.Name = "extendedPanelExtraCheckbox";
            extendedPanelExtraCheckbox.ShowCaption = false;
            extendedPanelExtraCheckbox.Size = new System.Drawing.Size(272, 40);
            extendedPanelExtraCheckbox.TabIndex = 11;

            labelNoEditing.Enabled = false;
            labelNoEditing.Location = new System.Drawing.Point(8, 12);
            labelNoEditing.Name = "labelNoEditing";
            labelNoEditing.Size = new System.Drawing.Size(232, 16);
            labelNoEditing.TabIndex = 0;
            labelNoEditing.Text = "Cannot be edited here";

            checkBoxExtra.Enabled = false;
            checkBoxExtra.Location = new System.Drawing.Point(8, 12);
            checkBoxExtra.Name = "checkBoxExtra";
            checkBoxExtra.Size = new System.Drawing.Size(208, 16);
            checkBoxExtra.TabIndex = 12;
            checkBoxExtra.Text = "Extra scaling";
            checkBoxExtra.Visible = false;
            checkBoxExtra.CheckedChanged += new System.EventHandler(checkBoxExtraScaling_CheckedChanged);

            panelAmountPerTurn.Controls.Add(extendedPanelAmountPerTurn);
            panelAmountPerTurn.Dock = System.Windows.Forms.DockStyle.Top;
            panelAmountPerTurn.Location = new System.Drawing.Point(0, 494);
            panelAmountPerTurn.Name = "panelAmountPerTurn";
            panelAmountPerTurn.Size = new System.Drawing.Size(288, 85);
            panelAmountPerTurn.TabIndex = 19;
            panelAmountPerTurn.Visible = false;

            extendedPanelAmountPerTurn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            extendedPanelAmountPerTurn.BorderColor = System.Drawing.Color.Gray;
            extendedPanelAmountPerTurn.CaptionColorOne = System.Drawing.Color.White;
            extendedPanelAmountPerTurn.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            extendedPanelAmountPerTurn.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            extendedPanelAmountPerTurn.CaptionTextColor = System.Drawing.Color.Black;
            extendedPanelAmountPerTurn.Controls.Add(buttonReset);
            extendedPanelAmountPerTurn.Controls.Add(netFlexGridAmountPerTurn);
            extendedPanelAmountPerTurn.Controls.Add(labelAmountPerTurnCation);
            extendedPanelAmountPerTurn.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            extendedPanelAmountPerTurn.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            extendedPanelAmountPerTurn.Location = new System.Drawing.Point(8, 8);
            extendedPanelAmountPerTurn.Name = "extendedPanelAmountPerTurn";
            extendedPanelAmountPerTurn.ShowCaption = false;
            extendedPanelAmountPerTurn.Size = new System.Drawing.Size(272, 71);
            extendedPanelAmountPerTurn.TabIndex = 11;

            buttonReset.Location = new System.Drawing.Point(218, 29);
            buttonReset.Name = "buttonReset";
            buttonReset.Size = new System.Drawing.Size(52, 23);
            buttonReset.TabIndex = 65;
            buttonReset.Text = "Reset";
            buttonReset.UseVisualStyleBackColor = true;
            buttonReset.Click += new System.EventHandler(buttonReset_Click);

            netFlexGridAmountPerTurn.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            netFlexGridAmountPerTurn.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            netFlexGridAmountPerTurn.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            netFlexGridAmountPerTurn.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            netFlexGridAmountPerTurn.AutoAdjustSize = false;
            netFlexGridAmountPerTurn.ColumnInfo = "3,1,0,0,0,85,Columns:0{Width:66;Caption:\"Step\";}\t1{Caption:\"Percentage\";Style:\"DataType:System.Int32;TextAlign:RightCenter;\";}\t2{Width:25;Name:\"Remove\";}\t";
            netFlexGridAmountPerTurn.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            netFlexGridAmountPerTurn.ListenCopyEvents = true;
            netFlexGridAmountPerTurn.Location = new System.Drawing.Point(6, 29);
            netFlexGridAmountPerTurn.Name = "netFlexGridAmountPerTurn";
            netFlexGridAmountPerTurn.Rows.Count = 2;
            netFlexGridAmountPerTurn.Rows.DefaultSize = 17;
            netFlexGridAmountPerTurn.Size = new System.Drawing.Size(211, 38);
            netFlexGridAmountPerTurn.StyleInfo = resources.GetString("netFlexGridAmountPerTurn.StyleInfo");
            netFlexGridAmountPerTurn.TabIndex = 64;
            netFlexGridAmountPerTurn.Scrolled += new System.Windows.Forms.ScrollEventHandler(netFlexGridAmountPerTurn_Scrolled);
            netFlexGridAmountPerTurn.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(netFlexGridAmountPerTurn_OwnerDrawCell);
            netFlexGridAmountPerTurn.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(netFlexGridAmountPerTurn_CellChanged);

            labelAmountPerTurnCation.Enabled = false;
            labelAmountPerTurnCation.Location = new System.Drawing.Point(5, 10);
            labelAmountPerTurnCation.Name = "labelAmountPerTurnCation";
            labelAmountPerTurnCation.Size = new System.Drawing.Size(250, 16);
            labelAmountPerTurnCation.TabIndex = 1;
            labelAmountPerTurnCation.Text = "Amount per turn (in percent)";

            imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            imageList1.TransparentColor = System.Drawing.Color.Transparent;
            imageList1.Images.SetKeyName(0, "delete.ico");

            Controls.Add(panelExtraCheckbox);
            Controls.Add(panelExtraTime);
            Controls.Add(panelRound);
            Controls.Add(panelAmountPerTurn);
            Controls.Add(panelDontNeedVehicle);
            Controls.Add(panelLoadingTransport);
            Controls.Add(panelNeedVehicle);
            MinimumSize = new System.Drawing.Size(288, 0);
            Name = "ActivityControl";
            Size = new System.Drawing.Size(288, 717);
            Load += new System.EventHandler(ActivityControl_Load);
            Resize += new System.EventHandler(ActivityControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(netFlexGridActivityTimes)).EndInit();
            extendedPanelNeedVehicle.ResumeLayout(false);
            panelNeedVehicle.ResumeLayout(false);
            panelLoadingTransport.ResumeLayout(false);
            extendedPanelLoadingTransport.ResumeLayout(false);
            panelOreWaste.ResumeLayout(false);
            panelBackfill.ResumeLayout(false);
            panelDontNeedVehicle.ResumeLayout(false);
            extendedPanelDontNeedVehicle.ResumeLayout(false);
            panelDontNeedVehicleSub2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(netFlexGridActivityTimes2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(textBoxDrillLength)).EndInit();
            panelDontNeedVehicleSub1.ResumeLayout(false);
            panelRound.ResumeLayout(false);
            extendedpanelRound.ResumeLayout(false);
            panelExtraTime.ResumeLayout(false);
            extendedPanelExtraTime.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(textBoxExtraTime)).EndInit();
            panelExtraCheckbox.ResumeLayout(false);
            extendedPanelExtraCheckbox.ResumeLayout(false);
            panelAmountPerTurn.ResumeLayout(false);
            extendedPanelAmountPerTurn.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(netFlexGridAmountPerTurn)).EndInit();
            ResumeLayout(false);
        }

        public void Print()
        {
        }

        void panelOreWaste_Resize(object sender, EventArgs e)
        {
            // The destination column starts at half the panel width. For example, 269 gives (269 -
            // 2) / 2 = 133. Destination boxes end 2 pixels before the property buttons, and
            // loading-method boxes fill up to 1 pixel before the destinations.
            int width = panelOreWaste.Width;
            width -= 2;
            width /= 2;

            labelOreDestination.Left = width;
            labelWasteDestination.Left = width;
            comboBoxOreDestination1.Left = width;
            comboBoxOreDestination2.Left = width;
            // With the designer values the ore alt-1 button starts at 255, so a destination box
            // starting at 133 is 255 - 133 - 2 = 120 wide. Every destination box uses that
            // button's position.
            comboBoxOreDestination1.Width = buttonLTPropAlt1Ore.Left - width - 2;
            comboBoxOreDestination2.Width = buttonLTPropAlt1Ore.Left - width - 2;

            comboBoxWasteDestination1.Left = width;
            comboBoxWasteDestination2.Left = width;
            comboBoxWasteDestination1.Width = buttonLTPropAlt1Ore.Left - width - 2;
            comboBoxWasteDestination2.Width = buttonLTPropAlt1Ore.Left - width - 2;

            comboBoxBackfillDestination1.Left = width;
            comboBoxBackfillDestination2.Left = width;
            comboBoxBackfillDestination1.Width = buttonLTPropAlt1Ore.Left - width - 2;
            comboBoxBackfillDestination2.Width = buttonLTPropAlt1Ore.Left - width - 2;

            // All six loading-method boxes take their width from the ore boxes' left edges. With
            // the destination at 133 and the method box at 31, this gives 133 - 31 - 1 = 101.
            comboBoxOreLoadingMethod1.Width = comboBoxOreDestination1.Left - comboBoxOreLoadingMethod1.Left - 1;
            comboBoxOreLoadingMethod2.Width = comboBoxOreDestination1.Left - comboBoxOreLoadingMethod1.Left - 1;
            comboBoxWasteLoadingMethod1.Width = comboBoxOreDestination1.Left - comboBoxOreLoadingMethod1.Left - 1;
            comboBoxWasteLoadingMethod2.Width = comboBoxOreDestination1.Left - comboBoxOreLoadingMethod1.Left - 1;
            comboBoxBackfillLoadingMethod1.Width = comboBoxOreDestination1.Left - comboBoxOreLoadingMethod1.Left - 1;
            comboBoxBackfillLoadingMethod2.Width = comboBoxOreDestination1.Left - comboBoxOreLoadingMethod1.Left - 1;

        }

        private void ActivityControl_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the loading and transport settings for one alternative and rock type. All six
        /// arrow buttons share this handler.
        /// </summary>
        void LTProperties_Click(object sender, EventArgs e)
        {
            Button[] buttons = new Button[] { buttonLTPropAlt1Ore, buttonLTPropAlt2Ore, buttonLTPropAlt1Waste, buttonLTPropAlt2Waste, buttonLTPropAlt1Backfill, buttonLTPropAlt2Backfill };

            // The button order here fixes the mapping to LTInfo: index % 2 is the alternative (0
            // or 1) and index / 2 is the rock type (0 ore, 1 waste, 2 backfill). For example,
            // buttonLTPropAlt2Waste is at index 3, so it opens LTInfo[1, 1]. Reordering the array,
            // or the rock type values, sends each button to a different slot.
            int index = Array.IndexOf<object>(buttons, sender);

            // The dialog gets the clone's LTInfo entry, so its changes are saved only through
            // SaveData.
            LTsettingsForm form = new LTsettingsForm(TheActivity.LTInfo[index % 2, index / 2]);

            // A changed dialog marks its button with Tag 1 and the control as dirty. A cancelled
            // or unchanged dialog marks nothing.
            if (form.ShowDialog() == DialogResult.OK && form.Dirty)
            {
                ((Button)sender).Tag = 1;
                m_Dirty = true;
            }

        }
    }
}
