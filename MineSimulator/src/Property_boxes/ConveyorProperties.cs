/*
 * Presents a property panel in which one or several conveyor locations are viewed and edited
 * together. The constructor casts the selected locations, and LoadData fills the controls from the
 * first one while coloring each field in which a later location differs. User edits reach
 * ControlValueChanged, which sets the control's Tag and the dirty flag. SaveData then writes only
 * the marked fields into each selected location, picking start or end fields by that location's
 * mode. Paste loads a merged copy and marks the copied fields, so a following SaveData spreads
 * them over the whole selection. The location type handler switches between the start and end
 * groups and refills their target lists.
 */
using C1.Win.C1Input;
using SimDataStorage;
using SyvoLia.Baseclasses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MineSimulator.Property_boxes
{
    /// <summary>
    /// ModelData, panelMain, Caption, EnableEvents, dirty and the base Dirty are used here without
    /// being declared in this class, so they come from PropertyTab. The constructor passes the
    /// Development tab type and the model to it.
    /// </summary>
    public class ConveyorProperties : PropertyTab
    {
        /// <summary>
        /// These are the selected locations. SaveData writes into these objects, and Paste does not
        /// replace them.
        /// </summary>
        private List<ConveyorLocationData> LocationList;
        /// <summary>
        /// Container created in InitializeComponent that owns imageList1. Dispose releases it.
        /// </summary>
        private IContainer components;
        private ImageList imageList1;
        private Label labelLocationType;
        private ComboBox comboBoxLocationType;
        private GroupBox groupBoxStartProperties;
        private Label labelEndLocation;
        private ComboBox comboBoxEndLocation;
        private Label labelLengthToEndLocation;
        /// <summary>
        /// Holds the length in the model's small distance unit. SaveData converts it to meters, and
        /// LoadData converts it back.
        /// </summary>
        private C1NumericEdit textBoxLengthToEndLocation;
        private GroupBox groupBoxEndLocation;
        private Label labelTransferLocation;
        private ComboBox comboBoxTransferLocation;
        /// <summary>
        /// Holds an end location's speed in the unit named by labelConveyorSpeed. LoadData shows it
        /// rounded to a whole number, while SaveData converts the field value with its fraction
        /// kept.
        /// </summary>
        private C1NumericEdit textBoxSpeed;
        private Label labelConveyorSpeed;
        /// <summary>
        /// Item 0 is the none entry, followed by one item per defined shift schedule, as built in
        /// Init.
        /// </summary>
        private ComboBox comboBoxShiftSchedule;
        private Label labelShift;
        private Panel panelTonnageAvailability;
        private RadioButton radioButtonCapacityMethod1;
        private RadioButton radioButtonCapacityMethod2;
        private CheckBox checkBoxUnlimitedCapacityMethod1;
        private Label labelCapacityMethod1;
        private C1NumericEdit textBoxCapacityMethod1;
        private Label labelCapacityTonPerHour;
        /// <summary>
        /// Method 2 capacity in tonnes per hour. SaveData converts it to kilos per second.
        /// </summary>
        private C1NumericEdit textBoxCapacityTonPerHour;
        private CheckBox checkBoxUnlimitedCapacityStartLocation;
        private Label labelCapacityStartLocation;
        /// <summary>
        /// Bin capacity of a start location in tonnes. It is disabled while the start location's
        /// unlimited checkbox is checked.
        /// </summary>
        private C1NumericEdit textBoxCapacityStartLocation;
        private Label labelCapacityInfo;
        private CheckBox checkBoxUnlimitedCapacityMethod2;
        /// <summary>
        /// This is the background color for a field whose value differs across the selected
        /// locations.
        /// </summary>
        private Color ColorDifferent = global::SimDataStorage.DataStorage.ColorDifferent;
        /// <summary>
        /// Public, unlike the other controls. The start location checkbox handler enables and
        /// disables it together with the empty speed field.
        /// </summary>
        public System.Windows.Forms.Label labelCapacityPerHour;
        /// <summary>
        /// Empty speed of a start location in tonnes per hour. SaveData reads its Text, not its
        /// Value.
        /// </summary>
        private C1NumericEdit textBoxEmptySpeedPerHour;
        /// <summary>
        /// Edits tonnage availability. Its Dirty flag and SavedData feed both SaveData and the
        /// Dirty property.
        /// </summary>
        private MineSimulator.Controls.AvailabilityForLocationControl availabilityForLocationControl1;
        private System.Windows.Forms.Panel panelTimeAvailability;
        /// <summary>
        /// Same kind of control for time availability, set up with ValueBasisDefaultAsTonnage
        /// false.
        /// </summary>
        private MineSimulator.Controls.AvailabilityForLocationControl availabilityForLocationTime;

        // Constructor.
        public ConveyorProperties(List<LocationData> locList, ModelDataHolder modelData) : base(PropertyTabTypeEnum.Development, modelData)
        {
            // InitializeComponent must run first because Init and LoadData use the controls it
            // creates.
            InitializeComponent();
            // Init fills the shift combo before LoadData, which searches that combo for the stored
            // schedule.
            Init();

            // The list must not be empty, since LoadData and SaveData read its first element.
            this.LocationList = locList.ConvertAll<ConveyorLocationData>(LocConverter);
            // false marks an ordinary load rather than a paste. LoadData runs with events off, so
            // the initial values are not marked as edits.
            this.LoadData(this.LocationList, false);
        }

        /// <summary>
        /// Sets captions, colors and the shift list once. The shift entries are added without
        /// clearing, so a second call would list them twice.
        /// </summary>
        private void Init()
        {
            this.Caption = MineSim.ConveyorProperties_Caption;
            // The distance labels carry the unit string from the model settings, matching the
            // conversions used when loading and saving.
            this.labelLengthToEndLocation.Text = string.Format(MineSim.Conveyor_LengthToEndLocation, ModelData.Settings.SmallDistanceUnitString);
            // The speed label uses the same small distance unit string as the length label.
            this.labelConveyorSpeed.Text = string.Format(MineSim.Conveyor_Speed, ModelData.Settings.SmallDistanceUnitString);

            // The panel and its inner frame take their colors from the shared DataStorage
            // instance.
            this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            this.panelMain.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;

            // Fill ComboBox for shifts
            this.comboBoxShiftSchedule.Items.Add(new ShiftScheduleInfo(null, MineSim.General_NoneWord));
            // Index 0 is the none entry with a null schedule, and the defined schedules follow in
            // their stored order.
            for (int i = 0; i < ModelDataHolder.DefinedShiftSchedules.Count; i++)
            {
                // Each item wraps the schedule itself with no text, the reverse of the none entry
                // above.
                this.comboBoxShiftSchedule.Items.Add(new ShiftScheduleInfo(ModelDataHolder.DefinedShiftSchedules[i], null));
            }
            // The panel is made visible only after its captions and lists are ready.
            this.Visible = true;
        }

        // Save data.
        public override bool SaveData(out string error)
        {
            // error starts empty, so the checks below see no error unless an availability
            // control's SaveData supplies one.
            error = "";
            // The working list holds a clone of the first location at index 0, followed by the
            // selected objects themselves, so a selection of three gives four entries. The loop
            // writes into every entry, and the clone is held only by this local list.
            List<ConveyorLocationData> LocDataList = new List<ConveyorLocationData>();
            LocDataList.AddRange(LocationList.GetRange(0, LocationList.Count));
            LocDataList.Insert(0, (ConveyorLocationData) LocationList[0].Clone()); 
            ConveyorLocationData SingleLoc = null;

            // Any exception raised inside, such as a failed conversion or an out-of-range combo
            // index, becomes a false return with its message in error.
            try
            {
                // The availability controls save before the loop because the loop copies their
                // SavedData. An error text left here stops the save through the throw below.
                if(availabilityForLocationControl1.Dirty) availabilityForLocationControl1.SaveData(out error);
                // The time control is saved only if the tonnage control left no error, so the
                // first error text is the one reported.
                if(availabilityForLocationTime.Dirty && String.IsNullOrEmpty(error)) availabilityForLocationTime.SaveData(out error);

                if (String.IsNullOrEmpty(error))
                {
              
                    for (int i = 0; i < LocDataList.Count; i++)
                    {
                        SingleLoc = LocDataList[i];
                        // A Tag set by ControlValueChanged or Paste marks a field as edited. Only
                        // edited fields are written, so values that differ across a
                        // multi-selection stay untouched unless the user changes them.
                        if (comboBoxLocationType.Tag != null)
                        {
                            // The chosen mode comes from the combo's selected item. With nothing
                            // selected, Items[-1] throws and the save ends with false.
                            ConveyorLocationData.ModeEnum newMode = ((LocationModeInfo)comboBoxLocationType.Items[comboBoxLocationType.SelectedIndex]).Mode;
                            switch (SingleLoc.LocationMode)
                            {
                                case ConveyorLocationData.ModeEnum.CONVEYORENDLOCATION:
                                    {
                                        // An end location that still has start locations assigned
                                        // keeps its end mode. The inner break leaves the switch
                                        // before the assignment, which matches the choices
                                        // FillLocationMode offers.
                                        if(newMode != ConveyorLocationData.ModeEnum.CONVEYORENDLOCATION)
                                        {
                                            // For example, an end location with one assigned start
                                            // location stays an end location when NONE or START is
                                            // chosen, while one with no assignments takes the new
                                            // mode.
                                            if (SingleLoc.GetAssignedStartLocations(ModelData.Layout).Count != 0)
                                                break;
                                        }
                                        // Reached when END is chosen again, or when no start
                                        // locations are assigned.
                                        SingleLoc.LocationMode = newMode;
                                        break;
                                    }
                                default:
                                    // Locations in any other mode take the chosen mode without a
                                    // check.
                                    SingleLoc.LocationMode = newMode;
                                    break;
                            }
                        }
                        // This tests the mode after the change above, so a location kept as an end
                        // location receives the end fields even when another mode was chosen.
                        if (SingleLoc.LocationMode == ConveyorLocationData.ModeEnum.CONVEYORSTARTLOCATION) // Start location
                        {
                            if (comboBoxEndLocation.Tag != null)
                            {
                                // The selected item wraps a location listed by FillEndLocations,
                                // and its ID becomes this start location's target.
                                LocationInfo LocInfo = (LocationInfo)comboBoxEndLocation.Items[comboBoxEndLocation.SelectedIndex];
                                SingleLoc.EndLocationID = LocInfo.LocID;
                                // The cast holds because FillEndLocations casts each candidate to
                                // ConveyorLocationData before listing it.
                                ConveyorLocationData loc = (ConveyorLocationData)LocInfo.TheLocation;
                                // Choosing a target here also turns that target into an end
                                // location.
                                loc.LocationMode = ConveyorLocationData.ModeEnum.CONVEYORENDLOCATION;
                            }
                            if (checkBoxUnlimitedCapacityStartLocation.Tag != null)
                            {
                                // The checkbox state is copied as it is. After a Paste the box
                                // holds the pasted value and is marked even though the user never
                                // clicked it.
                                SingleLoc.UnlimitedCapacity = checkBoxUnlimitedCapacityStartLocation.Checked;
                            }
                            if (textBoxCapacityStartLocation.Tag != null)
                            {
                                // Convert.ToInt32 rounds to whole tonnes with ties to even, so 2.5
                                // becomes 2. An empty field (DBNull) throws here, and SaveData
                                // returns false with that message while the locations already
                                // processed keep their edits.
                                SingleLoc.MaximumCapacityKilo = (long)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToInt32(textBoxCapacityStartLocation.Value));
                            }
                            if (textBoxEmptySpeedPerHour.Tag != null)
                            {
                                // This reads Text rather than Value, so the string is parsed with
                                // the current culture. Empty text throws and ends the save with
                                // false.
                                SingleLoc.EmptySpeedInKilosPerHour = ModelData.Settings.Convert2KilosFromTonnes(Convert.ToDouble(textBoxEmptySpeedPerHour.Text));
                            }
                            if (textBoxLengthToEndLocation.Tag != null)
                            {
                                    // The cast truncates toward zero, so 12.9 meters are stored as
                                    // 12.
                                    SingleLoc.LengthToEndLocationInMeters = (int) ModelData.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxLengthToEndLocation.Value));
                            }
                        }
                        else if (SingleLoc.LocationMode == ConveyorLocationData.ModeEnum.CONVEYORENDLOCATION)  // End location
                        {
                            if (comboBoxTransferLocation.Tag != null)
                            {
                                SingleLoc.EndLocationID = Guid.Empty; // This is not an end location in the usul sense. Its just a transfer point.
                                // A transfer target must be selected. FillEndLocations leaves the
                                // selection unset when no listed location matches the stored ID,
                                // and then this index throws.
                                LocationInfo LocInfo = (LocationInfo)comboBoxTransferLocation.Items[comboBoxTransferLocation.SelectedIndex];
                                SingleLoc.SetTransferToLocationID(ModelData.Layout, LocInfo.LocID);
                            }
                            if (textBoxSpeed.Tag != null)
                            {
                                // The speed field is converted with its fraction kept. Only
                                // LoadData rounds it for display.
                                SingleLoc.SpeedInMetersPerSecond = ModelData.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxSpeed.Value));
                            }
                            if (radioButtonCapacityMethod2.Tag != null)
                            {
                                // Only method 2's radio state is stored. Method 1 is its
                                // complement, as LoadData sets both radios from this one flag.
                                SingleLoc.UseCapacityMethod2 = radioButtonCapacityMethod2.Checked;
                            }
                            if (checkBoxUnlimitedCapacityMethod1.Tag != null)
                            {
                                SingleLoc.UnlimitedCapacityMethod1 = checkBoxUnlimitedCapacityMethod1.Checked;
                            }
                            if (textBoxCapacityMethod1.Tag != null)
                            {
                                // This uses the same rounding as the start capacity, so 3.5 t
                                // becomes 4.
                                SingleLoc.CapacityInKilosMethod1 = (long)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToInt32(textBoxCapacityMethod1.Value));
                            }
                            if (textBoxCapacityTonPerHour.Tag != null)
                            {
                                // Convert.ToInt32 rounds the tonnes per hour first, so 120.5 t/h
                                // is saved as 120 t/h converted to kilos per second.
                                SingleLoc.CapacityKilosPerSecond = ModelData.Settings.Convert2KilosPerSecondFromTonePerHour(Convert.ToInt32(textBoxCapacityTonPerHour.Value));
                            }
                            if (checkBoxUnlimitedCapacityMethod2.Tag != null)
                            {
                                SingleLoc.UnlimitedCapacityMethod2 = checkBoxUnlimitedCapacityMethod2.Checked;
                            }
                        }
                        // The shift schedule is written for every mode, although LoadData selects
                        // it only for end locations.
                        if (comboBoxShiftSchedule.Tag != null)
                        {
                            // Index 0 is the none entry built in Init, so choosing none stores
                            // that entry's GUID.
                            ShiftScheduleInfo s = (ShiftScheduleInfo)comboBoxShiftSchedule.Items[comboBoxShiftSchedule.SelectedIndex];
                            SingleLoc.ShiftScheduleGUID = s.GUID;
                        }
                        // Each location receives its own Cloner.Clone result of the control's
                        // data. A null SavedData clears the location's data.
                        if (availabilityForLocationControl1.Dirty)
                        {
                            if (availabilityForLocationControl1.SavedData == null)
                                SingleLoc.AvailabilityDataTonnes = null;
                            else
                                SingleLoc.AvailabilityDataTonnes = (AvailabilityDataForLocation)SyvoLia.Baseclasses.Cloner.Clone(availabilityForLocationControl1.SavedData);
                        }
                        if (availabilityForLocationTime.Dirty)
                        {
                            if (availabilityForLocationTime.SavedData == null)
                                SingleLoc.AvailabilityDataTime = null;
                            else
                                SingleLoc.AvailabilityDataTime = (AvailabilityDataForLocation)SyvoLia.Baseclasses.Cloner.Clone(availabilityForLocationTime.SavedData);
                        }
                    }
                }
                else
                {
                    // The catch below turns this into a false return that carries the error text.
                    throw new Exception(error);
                }
                // Reached only when every entry was written without an exception.
                return true;
            }
            catch (Exception e)
            {
                // Both the error thrown above and any conversion failure arrive here. The caller
                // gets false and the message.
                error = e.Message;
                return false;
            }
        }

        public override void Paste(object dataObject)
        {
            // The pasted object must be a ConveyorLocationData. Any other type throws
            // InvalidCastException before anything changes.
            ConveyorLocationData LocationToPaste = (ConveyorLocationData)dataObject;
            // The pasted values go onto a clone of the first selected location, so fields not
            // copied below keep that location's values. LocationList itself is left unchanged.
            ConveyorLocationData newLoc = (ConveyorLocationData)LocationList[0].Clone();

            // Speed and empty speed are not copied, and their fields are not marked below, so a
            // paste leaves those values on the selected locations as they were.
            newLoc.LengthToEndLocationInMeters = LocationToPaste.LengthToEndLocationInMeters;
            newLoc.EndLocationID = LocationToPaste.EndLocationID;
            newLoc.LocationMode = LocationToPaste.LocationMode;
            // The transfer target is set through SetTransferToLocationID with the layout, as
            // SaveData does, rather than by plain assignment.
            newLoc.SetTransferToLocationID(ModelData.Layout, LocationToPaste.TransferToLocationID);
            newLoc.ShiftScheduleGUID = LocationToPaste.ShiftScheduleGUID;
            // Cloning gives the merged location its own availability objects, separate from those
            // of the pasted location.
            newLoc.AvailabilityDataTonnes = (AvailabilityDataForLocation)SyvoLia.Baseclasses.Cloner.Clone(LocationToPaste.AvailabilityDataTonnes);
            newLoc.AvailabilityDataTime = (AvailabilityDataForLocation)SyvoLia.Baseclasses.Cloner.Clone(LocationToPaste.AvailabilityDataTime);
            // Area, Visible and VisibleByUser are copied onto the merged clone but have no control
            // here, so SaveData does not pass them on.
            newLoc.Area = LocationToPaste.Area;
            newLoc.CapacityKilosPerSecond = LocationToPaste.CapacityKilosPerSecond;
            newLoc.UseCapacityMethod2 = LocationToPaste.UseCapacityMethod2;
            newLoc.CapacityInKilosMethod1 = LocationToPaste.CapacityInKilosMethod1;
            newLoc.UnlimitedCapacityMethod1 = LocationToPaste.UnlimitedCapacityMethod1;
            newLoc.UnlimitedCapacityMethod2 = LocationToPaste.UnlimitedCapacityMethod2;
            newLoc.UnlimitedCapacity = LocationToPaste.UnlimitedCapacity;
            newLoc.MaximumCapacityKilo = LocationToPaste.MaximumCapacityKilo;
            newLoc.Visible = LocationToPaste.Visible;
            newLoc.VisibleByUser = LocationToPaste.VisibleByUser;

            List<ConveyorLocationData> LocDataList = new List<ConveyorLocationData>();
            LocDataList.Add(newLoc);
            // LoadData fills the controls from the merged location alone, so no field is compared
            // with another location.
            LoadData(LocDataList, true);
            // These tags are set after LoadData because LoadData ends with ResetTAG, which would
            // clear them. With the pasted fields tagged, SaveData writes them to every selected
            // location.
            textBoxLengthToEndLocation.Tag = 1;
            // Marking the end and transfer combos makes SaveData write the pasted targets. The end
            // combo's mark also makes each start location turn its target into an end location.
            comboBoxEndLocation.Tag = 1;
            comboBoxLocationType.Tag = 1;
            comboBoxShiftSchedule.Tag = 1;
            comboBoxTransferLocation.Tag = 1;
            // Marking both availability controls makes SaveData copy their data to every selected
            // location.
            availabilityForLocationControl1.Dirty = true;
            availabilityForLocationTime.Dirty = true;
            checkBoxUnlimitedCapacityMethod1.Tag  = 1;
            checkBoxUnlimitedCapacityMethod2.Tag  = 1;
            textBoxCapacityMethod1.Tag  = 1;
            textBoxCapacityTonPerHour.Tag  = 1;
            radioButtonCapacityMethod1.Tag  = 1;
            radioButtonCapacityMethod2.Tag  = 1;
            checkBoxUnlimitedCapacityStartLocation.Tag  = 1;
            textBoxCapacityStartLocation.Tag  = 1;
            // This marks the panel as changed so the pasted values count as pending edits.
            dirty = true;
        }

        // Load data.
        private void LoadData(List<ConveyorLocationData> locList, bool paste)
        {
            ConveyorLocationData firstLoc = null;
            ConveyorLocationData currentLoc = null;
            // With events off, the programmatic changes below neither tag controls nor set dirty.
            // Handlers that do layout work, such as the location type handler, still run.
            EnableEvents = false;    

            // The mode items must exist before the loop selects one, and they are built from the
            // first location only.
            this.FillLocationMode(locList[0]);
            // Both availability controls receive the model before any LoadData call on them in the
            // loop.
            availabilityForLocationControl1.Init(ModelData);
            availabilityForLocationTime.Init(ModelData);

            for (int i = 0; i < locList.Count; i++)
            {
                currentLoc = locList[i];
                // When modes differ, the combo keeps the first location's selection and is
                // colored.
                if (firstLoc != null && firstLoc.LocationMode != currentLoc.LocationMode)
                {
                    // The colored combo still shows the first location's mode. SaveData leaves
                    // each location's mode alone unless the user picks one.
                    comboBoxLocationType.BackColor = ColorDifferent;
                }
                else
                {
                    int j = 0;
                    // The empty loop leaves j at the matching item. Every location's mode must be
                    // among the items FillLocationMode added, because an unmatched mode leaves j
                    // at Items.Count and that index throws.
                    for (; j < comboBoxLocationType.Items.Count && ((LocationModeInfo)comboBoxLocationType.Items[j]).Mode != currentLoc.LocationMode; j++);
                    // Changing SelectedIndex raises the type handler, which shows the matching
                    // group and refills its target list from LocationList.
                    comboBoxLocationType.SelectedIndex = j;
                }
                switch (currentLoc.LocationMode)
                {
                    case ConveyorLocationData.ModeEnum.CONVEYORSTARTLOCATION: // Start location.
                        if (firstLoc != null && firstLoc.LengthToEndLocationInMeters != currentLoc.LengthToEndLocationInMeters)
                        {
                            textBoxLengthToEndLocation.BackColor = ColorDifferent;
                        }
                        else if(firstLoc == null)
                        {
                            // The cast drops the fraction of the converted length, so 12.7 units
                            // show as 12.
                            textBoxLengthToEndLocation.Value = (int)ModelData.Settings.Convert2SmallDistanceFromMeters(currentLoc.LengthToEndLocationInMeters);
                        }

                        if (firstLoc != null && firstLoc.EndLocationID != currentLoc.EndLocationID)
                        {
                            comboBoxEndLocation.BackColor = ColorDifferent;
                        }
                        else if (firstLoc == null)
                        {
                            // This runs after the type handler has filled the list from
                            // LocationList, so the selection made here from locList[0] is the one
                            // that stays. During a paste that is the pasted end location.
                            FillEndLocations(locList, true);
                        }

                        if (firstLoc != null && firstLoc.UnlimitedCapacity != currentLoc.UnlimitedCapacity)
                        {
                            checkBoxUnlimitedCapacityStartLocation.BackColor = ColorDifferent;
                        }
                        else if (firstLoc == null)
                        {
                            // If this changes the checkbox, its handler may put 1000 into an empty
                            // capacity field. The capacity step below then overwrites the field
                            // with the stored value.
                            checkBoxUnlimitedCapacityStartLocation.Checked = currentLoc.UnlimitedCapacity;
                        }

                        if (firstLoc != null && firstLoc.MaximumCapacityKilo != currentLoc.MaximumCapacityKilo)
                        {
                            textBoxCapacityStartLocation.BackColor = ColorDifferent;
                        }
                        else if (firstLoc == null)
                        {
                            // A negative capacity is replaced with 1000 kilos on the data object
                            // itself, not only in the field, and only for the first location.
                            if (currentLoc.MaximumCapacityKilo < 0)
                                currentLoc.MaximumCapacityKilo = 1000;

                            textBoxCapacityStartLocation.Value = ModelData.Settings.Convert2TonneFromKilos(currentLoc.MaximumCapacityKilo);
                        }

                        if (firstLoc != null && firstLoc.EmptySpeedInKilosPerHour != currentLoc.EmptySpeedInKilosPerHour)
                        {
                            textBoxEmptySpeedPerHour.BackColor = ColorDifferent;
                        }
                        else if (firstLoc == null)
                        {
                            // The empty speed goes through the same tonne conversion that SaveData
                            // reverses.
                            textBoxEmptySpeedPerHour.Value = ModelData.Settings.Convert2TonneFromKilos(currentLoc.EmptySpeedInKilosPerHour);
                        }
                        break;
                    case ConveyorLocationData.ModeEnum.CONVEYORENDLOCATION: // End location.
                        if (firstLoc != null && firstLoc.SpeedInMetersPerSecond != currentLoc.SpeedInMetersPerSecond)
                        {
                            textBoxSpeed.BackColor = ColorDifferent;
                        }
                        else
                        {
                            // Math.Round with zero digits rounds ties to even, so 2.5 shows as 2
                            // and 3.5 as 4.
                            textBoxSpeed.Value = (int)Math.Round(ModelData.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(currentLoc.SpeedInMetersPerSecond), 0);
                        }

                        if (firstLoc != null && firstLoc.TransferToLocationID != currentLoc.TransferToLocationID)
                        {
                            comboBoxTransferLocation.BackColor = ColorDifferent;
                        }
                        else if (firstLoc == null)
                        {
                            // As with the end list, this refill replaces the one made by the type
                            // handler and selects locList[0]'s transfer target.
                            FillEndLocations(locList, false);
                        }

                        if (firstLoc != null && firstLoc.UnlimitedCapacityMethod1 != currentLoc.UnlimitedCapacityMethod1)
                        {
                            checkBoxUnlimitedCapacityMethod1.BackColor = ColorDifferent;
                        }
                        else if (firstLoc == null)
                        {
                            // A change here runs the method 1 checkbox handler, which can put 1000
                            // into an empty capacity field before the next step writes the stored
                            // capacity.
                            checkBoxUnlimitedCapacityMethod1.Checked = currentLoc.UnlimitedCapacityMethod1;
                        }

                        if (firstLoc == null)
                        {
                            textBoxCapacityMethod1.Value = ModelData.Settings.Convert2TonneFromKilos(currentLoc.CapacityInKilosMethod1);
                        }
                        else if (firstLoc.CapacityInKilosMethod1 != currentLoc.CapacityInKilosMethod1)
                        {
                            textBoxCapacityMethod1.BackColor = ColorDifferent;
                        }

                        if (firstLoc == null)
                        {
                            // Setting either radio runs its handler even with events off, so the
                            // enabled state of the method 1 and method 2 fields follows the loaded
                            // flag.
                            radioButtonCapacityMethod1.Checked = !currentLoc.UseCapacityMethod2;
                        }
                        else if (firstLoc.UseCapacityMethod2 != currentLoc.UseCapacityMethod2)
                        {
                            // Mixed flags color both radios, because both checks compare the same
                            // UseCapacityMethod2 value.
                            radioButtonCapacityMethod1.BackColor = ColorDifferent;
                        }

                        if (firstLoc == null)
                        {
                            radioButtonCapacityMethod2.Checked = currentLoc.UseCapacityMethod2;
                        }
                        else if (firstLoc.UseCapacityMethod2 != currentLoc.UseCapacityMethod2)
                        {
                            radioButtonCapacityMethod2.BackColor = ColorDifferent;
                        }

                        if (firstLoc == null)
                        {
                            // The value is rounded to whole tonnes per hour, with ties to even.
                            textBoxCapacityTonPerHour.Value = Math.Round(ModelData.Settings.Convert2TonPerHourFromKilosPerSecond(currentLoc.CapacityKilosPerSecond), 0);
                        }
                        else if (firstLoc.CapacityKilosPerSecond != currentLoc.CapacityKilosPerSecond)
                        {
                            textBoxCapacityTonPerHour.BackColor = ColorDifferent;
                        }

                        if (firstLoc == null)
                        {
                            checkBoxUnlimitedCapacityMethod2.Checked = currentLoc.UnlimitedCapacityMethod2;
                        }
                        else if (firstLoc.UnlimitedCapacityMethod2 != currentLoc.UnlimitedCapacityMethod2)
                        {
                            checkBoxUnlimitedCapacityMethod2.BackColor = ColorDifferent;
                        }

                        if (firstLoc != null && firstLoc.ShiftScheduleGUID != currentLoc.ShiftScheduleGUID)
                        {
                            comboBoxShiftSchedule.BackColor = ColorDifferent;
                        }
                        else if (firstLoc == null)
                        {
                            // The first schedule whose GUID matches is selected. With no match,
                            // the combo keeps its previous selection.
                            for (int j = 0; j < comboBoxShiftSchedule.Items.Count; j++)
                            {
                                if (((ShiftScheduleInfo)comboBoxShiftSchedule.Items[j]).GUID == currentLoc.ShiftScheduleGUID)
                                {
                                    comboBoxShiftSchedule.SelectedIndex = j;
                                    break;
                                }
                            }
                        }

                        break;
                }
                // Null on one side and data on the other counts as different. When they match, the
                // control is reloaded, so it ends up holding the data of the last matching
                // location.
                if (firstLoc != null && (
                    (currentLoc.AvailabilityDataTonnes == null && firstLoc.AvailabilityDataTonnes != currentLoc.AvailabilityDataTonnes)
                    || (currentLoc.AvailabilityDataTonnes != null && !currentLoc.AvailabilityDataTonnes.IsEqual(firstLoc.AvailabilityDataTonnes))
                    ))
                    availabilityForLocationControl1.BackColor = ColorDifferent;
                else
                    availabilityForLocationControl1.LoadData(currentLoc.AvailabilityDataTonnes);

                // Time availability is compared and loaded the same way as tonnage availability.
                if (firstLoc != null && (
                    (currentLoc.AvailabilityDataTime == null && firstLoc.AvailabilityDataTime != currentLoc.AvailabilityDataTime)
                    || (currentLoc.AvailabilityDataTime != null && !currentLoc.AvailabilityDataTime.IsEqual(firstLoc.AvailabilityDataTime))
                    ))
                    availabilityForLocationTime.BackColor = ColorDifferent;
                else
                    availabilityForLocationTime.LoadData(currentLoc.AvailabilityDataTime);


                // firstLoc is set only after the first pass. The first location fills the
                // controls, and each later one is compared with it and colors a differing field
                // instead of overwriting it.
                if (i == 0)
                {
                    firstLoc = currentLoc;
                }
            }

            // dirty is cleared after loading so the panel starts unchanged. ResetTAG runs last to
            // drop any marks.
            dirty = false;
            this.EnableEvents = true;
            ResetTAG(this.Controls);
        }

        // Reset tags.
        private void ResetTAG(ControlCollection ctr)
        {
            // Only controls without children have their Tag cleared. A container's own Tag is left
            // as it is.
            foreach (Control c in ctr)
            {
                // Group boxes and panels are walked recursively, so input controls are reached at
                // any depth.
                if (c.Controls.Count > 0)
                {
                    ResetTAG(c.Controls);
                }
                else
                {
                    c.Tag = null;
                }
            }
        }

        /// <summary>
        /// A plain cast, so the list built in the constructor holds the same objects the caller
        /// passed, and SaveData's writes reach them.
        /// </summary>
        private static ConveyorLocationData LocConverter(LocationData loc)
        {
            // A location that is not a ConveyorLocationData throws InvalidCastException here.
            return (ConveyorLocationData)loc;
        }

        // Fill end locations.
        private void FillEndLocations(List<ConveyorLocationData> locList, bool endLocations)
        {
            // num is the index the next added item will get in the combo.
            int num = 0;

            if (endLocations)
            {
                // Candidates for a start location's target are conveyor locations only.
                List<SyvoLia.Baseclasses.LocationData> locs = ModelData.Layout.FindLocations(SyvoLia.Baseclasses.LocationEnum.CONVEYORS);
                // Sort uses LocationData's own ordering.
                locs.Sort();
                comboBoxEndLocation.Items.Clear();
                for (int i = 0; i < locs.Count; i++)
                {
                    // Locations in the current selection are skipped, so none can be chosen as its
                    // own end location.
                    if (locList.Find(l => l.ID == locs[i].ID) != null)
                        continue;

                    if(((ConveyorLocationData) locs[i]).LocationMode != ConveyorLocationData.ModeEnum.CONVEYORSTARTLOCATION &&
                        ((ConveyorLocationData)locs[i]).LocationMode != ConveyorLocationData.ModeEnum.CONVEYORSTARTLOCATION )
                    {
                        // LocationInfo wraps the location so SaveData can read both its ID and the
                        // object.
                        comboBoxEndLocation.Items.Add(new LocationInfo(locs[i]));
                        // num counts only the added items, so it matches the combo index even
                        // after skips. With no match, the selection stays unset after Clear.
                        if (locList[0].EndLocationID == locs[i].ID)
                        {
                            comboBoxEndLocation.SelectedIndex = num;
                        }
                        num++;
                    }
                }
                // The start branch ends here and leaves the transfer combo untouched.
                return;
            }
            // Transfer targets can be conveyors, hoppers or stockpiles, and the selected locations
            // are again excluded.
            List<SyvoLia.Baseclasses.LocationData> locs2 = ModelData.Layout.FindLocations( SyvoLia.Baseclasses.LocationEnum.CONVEYORS);
            locs2.AddRange(ModelData.Layout.FindLocations(SyvoLia.Baseclasses.LocationEnum.HOPPERS));
            locs2.AddRange(ModelData.Layout.FindLocations(SyvoLia.Baseclasses.LocationEnum.STOCKPILES));
            // The three lists are merged before sorting, so conveyors, hoppers and stockpiles
            // appear in a single sorted order.
            locs2.Sort();
            comboBoxTransferLocation.Items.Clear();
            num = 0;
            for (int i = 0; i < locs2.Count; i++)
            {
                if (locList.Find(l => l.ID == locs2[i].ID) != null)
                    continue;

                comboBoxTransferLocation.Items.Add(new LocationInfo(locs2[i]));
                // Unlike the end list, every remaining location is listed whatever its mode, and
                // the one matching the first location's transfer ID is selected.
                if (locList[0].TransferToLocationID == locs2[i].ID)
                {
                    comboBoxTransferLocation.SelectedIndex = num;
                }
                num++;
            }
        }

        // Fill location mode.
        private void FillLocationMode(ConveyorLocationData loc)
        {
            // Only the first location's state decides which modes are offered. NONE is left out
            // for an end location with assigned start locations, START is left out whenever start
            // locations are assigned, and END is always offered. Items are added without clearing
            // existing ones.
            bool flag = true;
            // Assigned start locations are looked up in the layout, and their count drives both
            // exclusions below.
            List<ConveyorInfo> assignedStartLocations = loc.GetAssignedStartLocations(ModelData.Layout);
            // For example, an end location with two start locations assigned is offered only END,
            // while a location with no assignments is offered all three modes.
            if (loc.LocationMode == SyvoLia.Baseclasses.ConveyorLocationData.ModeEnum.CONVEYORENDLOCATION && assignedStartLocations.Count > 0)
            {
                flag = false;
            }

            if (flag == true)
            {
                comboBoxLocationType.Items.Add(new LocationModeInfo(SyvoLia.Baseclasses.ConveyorLocationData.ModeEnum.NONE));
            }
            if (assignedStartLocations.Count == 0)
            {
                comboBoxLocationType.Items.Add(new LocationModeInfo(SyvoLia.Baseclasses.ConveyorLocationData.ModeEnum.CONVEYORSTARTLOCATION));
            }
            comboBoxLocationType.Items.Add(new LocationModeInfo(SyvoLia.Baseclasses.ConveyorLocationData.ModeEnum.CONVEYORENDLOCATION));
        }

        /// <summary>
        /// A combo item wrapping a mode. ToString supplies the display text and returns null for
        /// any other mode.
        /// </summary>
        private class LocationModeInfo
        {
            /// <summary>
            /// The mode this item stands for. The type handler and SaveData read it back from the
            /// selected item.
            /// </summary>
            public SyvoLia.Baseclasses.ConveyorLocationData.ModeEnum Mode;

            public LocationModeInfo(SyvoLia.Baseclasses.ConveyorLocationData.ModeEnum mode)
            {
                Mode = mode;
            }

            // To string method.
            public override string ToString()
            {
                switch (Mode)
                {
                    case SyvoLia.Baseclasses.ConveyorLocationData.ModeEnum.NONE:
                        return MineSim.General_NoneWord;
                    case SyvoLia.Baseclasses.ConveyorLocationData.ModeEnum.CONVEYORSTARTLOCATION:
                        return "Start location";
                    case SyvoLia.Baseclasses.ConveyorLocationData.ModeEnum.CONVEYORENDLOCATION:
                        return "End location";
                }
                return null;
            }
        }

        /// <summary>
        /// Get changes.
        /// </summary>
        public override  bool Dirty
        {            
            get
            {
                // Edits in the availability controls do not pass through ControlValueChanged, so
                // their own flags count too. Setting Dirty to false clears only the base flag, so
                // the getter can still return true.
                return base.Dirty || availabilityForLocationControl1.Dirty || availabilityForLocationTime.Dirty;
            }
            set
            {
                base.Dirty = value;
            }
        }

        // Controls value changed event.
        private void ControlValueChanged(object sender, EventArgs e)
        {
            // Tag = 1 marks the control for SaveData. While EnableEvents is off, as during
            // LoadData, nothing is marked.
            if (this.EnableEvents)
            {
                ((Control)sender).Tag = 1;

                dirty = true;
            }
        }

        private void checkBoxDevelopment_CheckedChanged(object sender, EventArgs e)
        {

        }

        // Combobox location type.
        private void comboBoxLocationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This runs even while EnableEvents is off. Loading a location therefore also sets
            // group visibility and refills the target list from LocationList rather than from the
            // list being loaded.
            switch (((LocationModeInfo)comboBoxLocationType.Items[comboBoxLocationType.SelectedIndex]).Mode)
            {
                // NONE hides both groups. Their controls keep their values, but SaveData writes
                // neither group's fields for a NONE location.
                case ConveyorLocationData.ModeEnum.NONE:
                    this.groupBoxStartProperties.Visible = false;
                    this.groupBoxEndLocation.Visible = false;
                    break;
                case ConveyorLocationData.ModeEnum.CONVEYORSTARTLOCATION:
                    this.groupBoxStartProperties.Visible = true;
                    this.groupBoxEndLocation.Visible = false;
                    // The target list is rebuilt on every switch to START. Clear drops any earlier
                    // selection, which is restored only when LocationList's first location matches
                    // a listed item.
                    FillEndLocations(LocationList, true);
                    break;
                case ConveyorLocationData.ModeEnum.CONVEYORENDLOCATION:
                    this.groupBoxStartProperties.Visible = false;
                    this.groupBoxEndLocation.Visible = true;
                    FillEndLocations(LocationList, false);
                    break;
            }
            // The mark is set after the groups change. While events are off, it is not set at all.
            ControlValueChanged(sender, e);
        }

        // Radio button capacity method 1.
        private void radioButtonCapacityMethod1_CheckedChanged(object sender, EventArgs e)
        {
            // Method 1's unlimited checkbox can be used only while method 1 is chosen.
            this.checkBoxUnlimitedCapacityMethod1.Enabled = this.radioButtonCapacityMethod1.Checked;
            // The capacity field is editable only when method 1 is chosen and unlimited capacity
            // is off.
            this.labelCapacityMethod1.Enabled = this.textBoxCapacityMethod1.Enabled = this.radioButtonCapacityMethod1.Checked && !this.checkBoxUnlimitedCapacityMethod1.Checked;
            ControlValueChanged(sender, e);
        }

        // Radio button capacity method 2.
        private void radioButtonCapacityMethod2_CheckedChanged(object sender, EventArgs e)
        {
            // Checking method 2 unchecks method 1 in the same group box. Both radio handlers then
            // run, and method 1's handler disables its own fields.
            this.labelCapacityTonPerHour.Enabled = this.textBoxCapacityTonPerHour.Enabled = 
                this.checkBoxUnlimitedCapacityMethod2.Enabled = this.radioButtonCapacityMethod2.Checked;
            ControlValueChanged(sender, e);
        }

        private void checkBoxUnlimitedCapacity_CheckedChanged(object sender, EventArgs e)
        {
            // When unlimited is turned off and the field is empty or not positive, it is set to
            // 1000 tonnes. The new value updates the text and raises TextChanged, so with events
            // on the default is tagged and saved.
            this.labelCapacityMethod1.Enabled = this.textBoxCapacityMethod1.Enabled = !this.checkBoxUnlimitedCapacityMethod1.Checked;
            if (!this.checkBoxUnlimitedCapacityMethod1.Checked)
            {
                // DBNull is tested first because Convert.ToInt32 throws on DBNull, and || skips
                // the conversion in that case.
                if (this.textBoxCapacityMethod1.Value == DBNull.Value || Convert.ToInt32(this.textBoxCapacityMethod1.Value) <= 0)
                {
                    textBoxCapacityMethod1.Value = 1000;
                }
            }
            ControlValueChanged(sender, e);
        }

        private void checkBoxUnlimitedCapacityStartLocation_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking unlimited enables the capacity and empty speed fields with their labels.
            // Checking it disables all four.
            this.labelCapacityStartLocation.Enabled = this.textBoxCapacityStartLocation.Enabled = 
                this.textBoxEmptySpeedPerHour.Enabled = this.labelCapacityPerHour.Enabled = !this.checkBoxUnlimitedCapacityStartLocation.Checked;
            if (!this.checkBoxUnlimitedCapacityStartLocation.Checked)
            {
                // As for method 1, an empty or non-positive bin capacity becomes 1000 once the bin
                // is no longer unlimited.
                if (this.textBoxCapacityStartLocation.Value == DBNull.Value || Convert.ToInt32(this.textBoxCapacityStartLocation.Value) <= 0)
                {
                    textBoxCapacityStartLocation.Value = 1000;
                }
            }
            ControlValueChanged(sender, e);
        }

        private void checkBoxUnlimitedCapacityMethod2_CheckedChanged(object sender, EventArgs e)
        {
             // Only marks the checkbox. No field is enabled or disabled by it.
             ControlValueChanged(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            // Releasing components disposes the image list it owns. Child controls are disposed by
            // the base Dispose.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Windows generated code.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MineSimulator.Property_boxes.ConveyorProperties));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.comboBoxLocationType = new System.Windows.Forms.ComboBox();
            this.labelLocationType = new System.Windows.Forms.Label();
            this.groupBoxStartProperties = new System.Windows.Forms.GroupBox();
            this.textBoxEmptySpeedPerHour = new C1.Win.C1Input.C1NumericEdit();
            this.labelCapacityPerHour = new System.Windows.Forms.Label();
            this.labelCapacityInfo = new System.Windows.Forms.Label();
            this.checkBoxUnlimitedCapacityStartLocation = new System.Windows.Forms.CheckBox();
            this.labelCapacityStartLocation = new System.Windows.Forms.Label();
            this.textBoxCapacityStartLocation = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxLengthToEndLocation = new C1.Win.C1Input.C1NumericEdit();
            this.labelLengthToEndLocation = new System.Windows.Forms.Label();
            this.labelEndLocation = new System.Windows.Forms.Label();
            this.comboBoxEndLocation = new System.Windows.Forms.ComboBox();
            this.groupBoxEndLocation = new System.Windows.Forms.GroupBox();
            this.textBoxCapacityMethod1 = new C1.Win.C1Input.C1NumericEdit();
            this.panelTimeAvailability = new System.Windows.Forms.Panel();
            this.availabilityForLocationTime = new MineSimulator.Controls.AvailabilityForLocationControl();
            this.checkBoxUnlimitedCapacityMethod2 = new System.Windows.Forms.CheckBox();
            this.panelTonnageAvailability = new System.Windows.Forms.Panel();
            this.availabilityForLocationControl1 = new MineSimulator.Controls.AvailabilityForLocationControl();
            this.labelCapacityTonPerHour = new System.Windows.Forms.Label();
            this.textBoxCapacityTonPerHour = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxUnlimitedCapacityMethod1 = new System.Windows.Forms.CheckBox();
            this.labelCapacityMethod1 = new System.Windows.Forms.Label();
            this.radioButtonCapacityMethod2 = new System.Windows.Forms.RadioButton();
            this.radioButtonCapacityMethod1 = new System.Windows.Forms.RadioButton();
            this.comboBoxShiftSchedule = new System.Windows.Forms.ComboBox();
            this.labelShift = new System.Windows.Forms.Label();
            this.textBoxSpeed = new C1.Win.C1Input.C1NumericEdit();
            this.labelConveyorSpeed = new System.Windows.Forms.Label();
            this.labelTransferLocation = new System.Windows.Forms.Label();
            this.comboBoxTransferLocation = new System.Windows.Forms.ComboBox();
            this.panelMain.SuspendLayout();
            this.groupBoxStartProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxEmptySpeedPerHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacityStartLocation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLengthToEndLocation)).BeginInit();
            this.groupBoxEndLocation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacityMethod1)).BeginInit();
            this.panelTimeAvailability.SuspendLayout();
            this.panelTonnageAvailability.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacityTonPerHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeed)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.labelLocationType);
            this.panelMain.Controls.Add(this.comboBoxLocationType);
            this.panelMain.Controls.Add(this.groupBoxStartProperties);
            this.panelMain.Controls.Add(this.groupBoxEndLocation);
            this.panelMain.Size = new System.Drawing.Size(490, 282);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // comboBoxLocationType
            // 
            this.comboBoxLocationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLocationType.FormattingEnabled = true;
            this.comboBoxLocationType.Location = new System.Drawing.Point(115, 14);
            this.comboBoxLocationType.Name = "comboBoxLocationType";
            this.comboBoxLocationType.Size = new System.Drawing.Size(145, 21);
            this.comboBoxLocationType.TabIndex = 5;
            this.comboBoxLocationType.SelectedIndexChanged += new System.EventHandler(this.comboBoxLocationType_SelectedIndexChanged);
            // 
            // labelLocationType
            // 
            this.labelLocationType.Location = new System.Drawing.Point(13, 17);
            this.labelLocationType.Name = "labelLocationType";
            this.labelLocationType.Size = new System.Drawing.Size(96, 16);
            this.labelLocationType.TabIndex = 6;
            this.labelLocationType.Text = "Location type:";
            // 
            // groupBoxStartProperties
            // 
            this.groupBoxStartProperties.Controls.Add(this.textBoxEmptySpeedPerHour);
            this.groupBoxStartProperties.Controls.Add(this.labelCapacityPerHour);
            this.groupBoxStartProperties.Controls.Add(this.labelCapacityInfo);
            this.groupBoxStartProperties.Controls.Add(this.checkBoxUnlimitedCapacityStartLocation);
            this.groupBoxStartProperties.Controls.Add(this.labelCapacityStartLocation);
            this.groupBoxStartProperties.Controls.Add(this.textBoxCapacityStartLocation);
            this.groupBoxStartProperties.Controls.Add(this.textBoxLengthToEndLocation);
            this.groupBoxStartProperties.Controls.Add(this.labelLengthToEndLocation);
            this.groupBoxStartProperties.Controls.Add(this.labelEndLocation);
            this.groupBoxStartProperties.Controls.Add(this.comboBoxEndLocation);
            this.groupBoxStartProperties.Location = new System.Drawing.Point(16, 41);
            this.groupBoxStartProperties.Name = "groupBoxStartProperties";
            this.groupBoxStartProperties.Size = new System.Drawing.Size(450, 167);
            this.groupBoxStartProperties.TabIndex = 7;
            this.groupBoxStartProperties.TabStop = false;
            this.groupBoxStartProperties.Text = "Start location";
            this.groupBoxStartProperties.Visible = false;
            // 
            // textBoxEmptySpeedPerHour
            // 
            this.textBoxEmptySpeedPerHour.Location = new System.Drawing.Point(180, 132);
            this.textBoxEmptySpeedPerHour.Name = "textBoxEmptySpeedPerHour";
            this.textBoxEmptySpeedPerHour.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        1,
                        0,
                        0,
                        0}), null, true, true)});
            this.textBoxEmptySpeedPerHour.Size = new System.Drawing.Size(64, 20);
            this.textBoxEmptySpeedPerHour.TabIndex = 36;
            this.textBoxEmptySpeedPerHour.Tag = null;
            this.textBoxEmptySpeedPerHour.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxEmptySpeedPerHour.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelCapacityPerHour
            // 
            this.labelCapacityPerHour.Location = new System.Drawing.Point(24, 135);
            this.labelCapacityPerHour.Name = "labelCapacityPerHour";
            this.labelCapacityPerHour.Size = new System.Drawing.Size(176, 16);
            this.labelCapacityPerHour.TabIndex = 37;
            this.labelCapacityPerHour.Text = "Buffer empty speed/hour (t):";
            // 
            // labelCapacityInfo
            // 
            this.labelCapacityInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCapacityInfo.Location = new System.Drawing.Point(259, 99);
            this.labelCapacityInfo.Name = "labelCapacityInfo";
            this.labelCapacityInfo.Size = new System.Drawing.Size(170, 27);
            this.labelCapacityInfo.TabIndex = 14;
            this.labelCapacityInfo.Text = "This is the capcity of the bin at that location. ";
            // 
            // checkBoxUnlimitedCapacityStartLocation
            // 
            this.checkBoxUnlimitedCapacityStartLocation.Location = new System.Drawing.Point(0, 85);
            this.checkBoxUnlimitedCapacityStartLocation.Name = "checkBoxUnlimitedCapacityStartLocation";
            this.checkBoxUnlimitedCapacityStartLocation.Size = new System.Drawing.Size(120, 24);
            this.checkBoxUnlimitedCapacityStartLocation.TabIndex = 11;
            this.checkBoxUnlimitedCapacityStartLocation.Text = "Unlimited capacity";
            this.checkBoxUnlimitedCapacityStartLocation.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedCapacityStartLocation_CheckedChanged);
            // 
            // labelCapacityStartLocation
            // 
            this.labelCapacityStartLocation.Location = new System.Drawing.Point(24, 109);
            this.labelCapacityStartLocation.Name = "labelCapacityStartLocation";
            this.labelCapacityStartLocation.Size = new System.Drawing.Size(96, 16);
            this.labelCapacityStartLocation.TabIndex = 13;
            this.labelCapacityStartLocation.Text = "Capacity (t):";
            // 
            // textBoxCapacityStartLocation
            // 
            this.textBoxCapacityStartLocation.Location = new System.Drawing.Point(167, 106);
            this.textBoxCapacityStartLocation.Name = "textBoxCapacityStartLocation";
            this.textBoxCapacityStartLocation.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        0,
                        0,
                        0,
                        0}), null, true, true)});
            this.textBoxCapacityStartLocation.Size = new System.Drawing.Size(80, 20);
            this.textBoxCapacityStartLocation.TabIndex = 12;
            this.textBoxCapacityStartLocation.Tag = null;
            this.textBoxCapacityStartLocation.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxCapacityStartLocation.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxLengthToEndLocation
            // 
            this.textBoxLengthToEndLocation.Location = new System.Drawing.Point(164, 46);
            this.textBoxLengthToEndLocation.Name = "textBoxLengthToEndLocation";
            this.textBoxLengthToEndLocation.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        0,
                        0,
                        0,
                        0}), null, true, true)});
            this.textBoxLengthToEndLocation.Size = new System.Drawing.Size(80, 20);
            this.textBoxLengthToEndLocation.TabIndex = 10;
            this.textBoxLengthToEndLocation.Tag = null;
            this.textBoxLengthToEndLocation.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxLengthToEndLocation.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelLengthToEndLocation
            // 
            this.labelLengthToEndLocation.Location = new System.Drawing.Point(-3, 50);
            this.labelLengthToEndLocation.Name = "labelLengthToEndLocation";
            this.labelLengthToEndLocation.Size = new System.Drawing.Size(161, 16);
            this.labelLengthToEndLocation.TabIndex = 9;
            this.labelLengthToEndLocation.Text = "Length to end location:";
            // 
            // labelEndLocation
            // 
            this.labelEndLocation.Location = new System.Drawing.Point(-3, 24);
            this.labelEndLocation.Name = "labelEndLocation";
            this.labelEndLocation.Size = new System.Drawing.Size(96, 16);
            this.labelEndLocation.TabIndex = 8;
            this.labelEndLocation.Text = "End location";
            // 
            // comboBoxEndLocation
            // 
            this.comboBoxEndLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEndLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEndLocation.FormattingEnabled = true;
            this.comboBoxEndLocation.Items.AddRange(new object[] {
            "None",
            "Start",
            "End"});
            this.comboBoxEndLocation.Location = new System.Drawing.Point(123, 19);
            this.comboBoxEndLocation.Name = "comboBoxEndLocation";
            this.comboBoxEndLocation.Size = new System.Drawing.Size(321, 21);
            this.comboBoxEndLocation.TabIndex = 6;
            this.comboBoxEndLocation.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // groupBoxEndLocation
            // 
            this.groupBoxEndLocation.Controls.Add(this.textBoxCapacityMethod1);
            this.groupBoxEndLocation.Controls.Add(this.panelTimeAvailability);
            this.groupBoxEndLocation.Controls.Add(this.checkBoxUnlimitedCapacityMethod2);
            this.groupBoxEndLocation.Controls.Add(this.panelTonnageAvailability);
            this.groupBoxEndLocation.Controls.Add(this.labelCapacityTonPerHour);
            this.groupBoxEndLocation.Controls.Add(this.textBoxCapacityTonPerHour);
            this.groupBoxEndLocation.Controls.Add(this.checkBoxUnlimitedCapacityMethod1);
            this.groupBoxEndLocation.Controls.Add(this.labelCapacityMethod1);
            this.groupBoxEndLocation.Controls.Add(this.radioButtonCapacityMethod2);
            this.groupBoxEndLocation.Controls.Add(this.radioButtonCapacityMethod1);
            this.groupBoxEndLocation.Controls.Add(this.comboBoxShiftSchedule);
            this.groupBoxEndLocation.Controls.Add(this.labelShift);
            this.groupBoxEndLocation.Controls.Add(this.textBoxSpeed);
            this.groupBoxEndLocation.Controls.Add(this.labelConveyorSpeed);
            this.groupBoxEndLocation.Controls.Add(this.labelTransferLocation);
            this.groupBoxEndLocation.Controls.Add(this.comboBoxTransferLocation);
            this.groupBoxEndLocation.Location = new System.Drawing.Point(16, 41);
            this.groupBoxEndLocation.Name = "groupBoxEndLocation";
            this.groupBoxEndLocation.Size = new System.Drawing.Size(471, 237);
            this.groupBoxEndLocation.TabIndex = 7;
            this.groupBoxEndLocation.TabStop = false;
            this.groupBoxEndLocation.Text = "End location";
            this.groupBoxEndLocation.Visible = false;
            // 
            // textBoxCapacityMethod1
            // 
            this.textBoxCapacityMethod1.Location = new System.Drawing.Point(180, 144);
            this.textBoxCapacityMethod1.Name = "textBoxCapacityMethod1";
            this.textBoxCapacityMethod1.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        0,
                        0,
                        0,
                        0}), null, true, true)});
            this.textBoxCapacityMethod1.Size = new System.Drawing.Size(64, 20);
            this.textBoxCapacityMethod1.TabIndex = 30;
            this.textBoxCapacityMethod1.Tag = null;
            this.textBoxCapacityMethod1.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxCapacityMethod1.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panelTimeAvailability
            // 
            this.panelTimeAvailability.Controls.Add(this.availabilityForLocationTime);
            this.panelTimeAvailability.Location = new System.Drawing.Point(250, 145);
            this.panelTimeAvailability.Name = "panelTimeAvailability";
            this.panelTimeAvailability.Size = new System.Drawing.Size(218, 86);
            this.panelTimeAvailability.TabIndex = 35;
            availabilityForLocationTime.EnableCaption = "Use time availability";
            // 
            // availabilityForLocationTime
            // 
            this.availabilityForLocationTime.Location = new System.Drawing.Point(1, 3);
            this.availabilityForLocationTime.Name = "availabilityForLocationTime";
            this.availabilityForLocationTime.Size = new System.Drawing.Size(216, 83);
            this.availabilityForLocationTime.TabIndex = 0;
            this.availabilityForLocationTime.ValueBasisDefaultAsTonnage = false;
            // 
            // checkBoxUnlimitedCapacityMethod2
            // 
            this.checkBoxUnlimitedCapacityMethod2.Location = new System.Drawing.Point(27, 207);
            this.checkBoxUnlimitedCapacityMethod2.Name = "checkBoxUnlimitedCapacityMethod2";
            this.checkBoxUnlimitedCapacityMethod2.Size = new System.Drawing.Size(120, 24);
            this.checkBoxUnlimitedCapacityMethod2.TabIndex = 34;
            this.checkBoxUnlimitedCapacityMethod2.Text = "Unlimited capacity";
            this.checkBoxUnlimitedCapacityMethod2.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedCapacityMethod2_CheckedChanged);
            // 
            // panelTonnageAvailability
            // 
            this.panelTonnageAvailability.Controls.Add(this.availabilityForLocationControl1);
            this.panelTonnageAvailability.Location = new System.Drawing.Point(250, 50);
            this.panelTonnageAvailability.Name = "panelTonnageAvailability";
            this.panelTonnageAvailability.Size = new System.Drawing.Size(218, 86);
            this.panelTonnageAvailability.TabIndex = 21;
            availabilityForLocationControl1.EnableCaption = "Use tonnage availability";
            // 
            // availabilityForLocationControl1
            // 
            this.availabilityForLocationControl1.Location = new System.Drawing.Point(1, 3);
            this.availabilityForLocationControl1.Name = "availabilityForLocationControl1";
            this.availabilityForLocationControl1.Size = new System.Drawing.Size(216, 83);
            this.availabilityForLocationControl1.TabIndex = 0;
            this.availabilityForLocationControl1.ValueBasisDefaultAsTonnage = true;
            // 
            // labelCapacityTonPerHour
            // 
            this.labelCapacityTonPerHour.Enabled = false;
            this.labelCapacityTonPerHour.Location = new System.Drawing.Point(13, 190);
            this.labelCapacityTonPerHour.Name = "labelCapacityTonPerHour";
            this.labelCapacityTonPerHour.Size = new System.Drawing.Size(96, 16);
            this.labelCapacityTonPerHour.TabIndex = 33;
            this.labelCapacityTonPerHour.Text = "Capacity (t/h):";
            // 
            // textBoxCapacityTonPerHour
            // 
            this.textBoxCapacityTonPerHour.Enabled = false;
            this.textBoxCapacityTonPerHour.Location = new System.Drawing.Point(164, 187);
            this.textBoxCapacityTonPerHour.Name = "textBoxCapacityTonPerHour";
            this.textBoxCapacityTonPerHour.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        0,
                        0,
                        0,
                        0}), null, false, true)});
            this.textBoxCapacityTonPerHour.Size = new System.Drawing.Size(80, 20);
            this.textBoxCapacityTonPerHour.TabIndex = 32;
            this.textBoxCapacityTonPerHour.Tag = null;
            this.textBoxCapacityTonPerHour.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxCapacityTonPerHour.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxUnlimitedCapacityMethod1
            // 
            this.checkBoxUnlimitedCapacityMethod1.Location = new System.Drawing.Point(16, 120);
            this.checkBoxUnlimitedCapacityMethod1.Name = "checkBoxUnlimitedCapacityMethod1";
            this.checkBoxUnlimitedCapacityMethod1.Size = new System.Drawing.Size(120, 24);
            this.checkBoxUnlimitedCapacityMethod1.TabIndex = 29;
            this.checkBoxUnlimitedCapacityMethod1.Text = "Unlimited capacity";
            this.checkBoxUnlimitedCapacityMethod1.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedCapacity_CheckedChanged);
            // 
            // labelCapacityMethod1
            // 
            this.labelCapacityMethod1.Location = new System.Drawing.Point(24, 147);
            this.labelCapacityMethod1.Name = "labelCapacityMethod1";
            this.labelCapacityMethod1.Size = new System.Drawing.Size(163, 17);
            this.labelCapacityMethod1.TabIndex = 31;
            this.labelCapacityMethod1.Text = "Capacity, whole conveyor (t):";
            // 
            // radioButtonCapacityMethod2
            // 
            this.radioButtonCapacityMethod2.AutoSize = true;
            this.radioButtonCapacityMethod2.Location = new System.Drawing.Point(0, 170);
            this.radioButtonCapacityMethod2.Name = "radioButtonCapacityMethod2";
            this.radioButtonCapacityMethod2.Size = new System.Drawing.Size(119, 17);
            this.radioButtonCapacityMethod2.TabIndex = 26;
            this.radioButtonCapacityMethod2.Text = "Capacity - method 2";
            this.radioButtonCapacityMethod2.UseVisualStyleBackColor = true;
            this.radioButtonCapacityMethod2.CheckedChanged += new System.EventHandler(this.radioButtonCapacityMethod2_CheckedChanged);
            // 
            // radioButtonCapacityMethod1
            // 
            this.radioButtonCapacityMethod1.AutoSize = true;
            this.radioButtonCapacityMethod1.Checked = true;
            this.radioButtonCapacityMethod1.Location = new System.Drawing.Point(0, 101);
            this.radioButtonCapacityMethod1.Name = "radioButtonCapacityMethod1";
            this.radioButtonCapacityMethod1.Size = new System.Drawing.Size(119, 17);
            this.radioButtonCapacityMethod1.TabIndex = 8;
            this.radioButtonCapacityMethod1.TabStop = true;
            this.radioButtonCapacityMethod1.Text = "Capacity - method 1";
            this.radioButtonCapacityMethod1.UseVisualStyleBackColor = true;
            this.radioButtonCapacityMethod1.CheckedChanged += new System.EventHandler(this.radioButtonCapacityMethod1_CheckedChanged);
            // 
            // comboBoxShiftSchedule
            // 
            this.comboBoxShiftSchedule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxShiftSchedule.FormattingEnabled = true;
            this.comboBoxShiftSchedule.Location = new System.Drawing.Point(99, 76);
            this.comboBoxShiftSchedule.Name = "comboBoxShiftSchedule";
            this.comboBoxShiftSchedule.Size = new System.Drawing.Size(145, 21);
            this.comboBoxShiftSchedule.TabIndex = 25;
            this.comboBoxShiftSchedule.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelShift
            // 
            this.labelShift.Location = new System.Drawing.Point(-3, 79);
            this.labelShift.Name = "labelShift";
            this.labelShift.Size = new System.Drawing.Size(152, 16);
            this.labelShift.TabIndex = 24;
            this.labelShift.Text = "Shift schedule:";
            // 
            // textBoxSpeed
            // 
            this.textBoxSpeed.DataType = typeof(double);
            this.textBoxSpeed.Location = new System.Drawing.Point(188, 50);
            this.textBoxSpeed.Name = "textBoxSpeed";
            this.textBoxSpeed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0D, null, false, true)});
            this.textBoxSpeed.Size = new System.Drawing.Size(56, 20);
            this.textBoxSpeed.TabIndex = 10;
            this.textBoxSpeed.Tag = null;
            this.textBoxSpeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeed.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelConveyorSpeed
            // 
            this.labelConveyorSpeed.Location = new System.Drawing.Point(-3, 53);
            this.labelConveyorSpeed.Name = "labelConveyorSpeed";
            this.labelConveyorSpeed.Size = new System.Drawing.Size(170, 17);
            this.labelConveyorSpeed.TabIndex = 9;
            this.labelConveyorSpeed.Text = "Speed:";
            // 
            // labelTransferLocation
            // 
            this.labelTransferLocation.Location = new System.Drawing.Point(-3, 24);
            this.labelTransferLocation.Name = "labelTransferLocation";
            this.labelTransferLocation.Size = new System.Drawing.Size(96, 16);
            this.labelTransferLocation.TabIndex = 8;
            this.labelTransferLocation.Text = "Transfer rock to:";
            // 
            // comboBoxTransferLocation
            // 
            this.comboBoxTransferLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxTransferLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTransferLocation.FormattingEnabled = true;
            this.comboBoxTransferLocation.Items.AddRange(new object[] {
            "None",
            "Start",
            "End"});
            this.comboBoxTransferLocation.Location = new System.Drawing.Point(99, 19);
            this.comboBoxTransferLocation.Name = "comboBoxTransferLocation";
            this.comboBoxTransferLocation.Size = new System.Drawing.Size(369, 21);
            this.comboBoxTransferLocation.TabIndex = 6;
            this.comboBoxTransferLocation.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // ConveyorProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ConveyorProperties";
            this.Size = new System.Drawing.Size(508, 300);
            this.panelMain.ResumeLayout(false);
            this.groupBoxStartProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxEmptySpeedPerHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacityStartLocation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLengthToEndLocation)).EndInit();
            this.groupBoxEndLocation.ResumeLayout(false);
            this.groupBoxEndLocation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacityMethod1)).EndInit();
            this.panelTimeAvailability.ResumeLayout(false);
            this.panelTonnageAvailability.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacityTonPerHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeed)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
