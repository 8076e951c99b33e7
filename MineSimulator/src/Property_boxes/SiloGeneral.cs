/*
 * Lets the user view and edit the general settings of one or more silo locations at once. The
 * constructor converts the incoming list, Init builds the list of destinations, and LoadData fills
 * the controls from the first silo and colours any control whose value differs in a later silo.
 * While events are enabled, each user edit goes through ControlValueChanged, which tags the
 * control and sets dirty. SaveData then writes only the tagged fields into every silo. Paste loads
 * merged values and tags the pasted fields, and Initialize must run once a PropertyForm exists so
 * the Production tab can be shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia;
using SyvoLia.Baseclasses;
using SimDataStorage;
using System.Linq;
using MineSimulator.Controls;

namespace MineSimulator.Property_boxes
{
    /// <summary>
    /// A General property tab for silos; its controls live in panelMain and are created by
    /// InitializeComponent.
    /// </summary>
    public class SiloGeneral : PropertyTab
    {
        /// <summary>
        /// Index 0 is the reference silo for LoadData and the source of the clones made in SaveData
        /// and Paste, so an empty list makes those methods throw when they index it.
        /// </summary>
        private List<SiloLocationData> LocationList;
        /// <summary>
        /// Read once per instance when the tab is built; LoadData uses it to mark controls whose
        /// value is not shared by all selected silos.
        /// </summary>
        private Color ColorDifferent = DataStorage.ColorDifferent;
        /// <summary>
        /// Kept parallel to the combo box items, so an entry found here can be assigned directly as
        /// the combo's SelectedItem.
        /// </summary>
        private List<LocationInfo> possibleDestinations;

        #region properties

        /// <summary>
        /// The tab also counts as dirty when the statistics sub-control has unsaved changes.
        /// </summary>
        public override bool Dirty
        {
            get
            {
                // Setting Dirty does not reach the sub-control, so it can still report dirty after
                // Dirty is set to false.
                return base.Dirty || loadingTransportCollectControl1.Dirty;
            }
            set
            {
                // Only the tab's own flag is written; the sub-control keeps its own Dirty state.
                base.Dirty = value;
            }
        }
        #endregion properties

        /// <summary>
        /// Every element of locList must be a SiloLocationData, or the conversion throws before any
        /// control is filled.
        /// </summary>
        public SiloGeneral(List<LocationData> locList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.General, modelData)
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
            // The list is converted once here. All later reads and writes use LocationList.
            LocationList = locList.ConvertAll<SiloLocationData>(LocConverter);
            // Init must run before LoadData, because LoadData looks up the selected destination in
            // possibleDestinations, which Init fills.
            this.Init();
            // paste is false here, so this is a plain load of the real silos rather than pasted
            // values.
            LoadData(LocationList, false);
        }

        /// <summary>
        /// Initialiser of tabpage
        /// </summary>
        private void Init()
        {
            Caption = MineSim.SiloGeneral_Caption;
            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
            // Starts from every location in the layout; the filters below narrow it to valid
            // destinations.
            List<LocationData> locations = ModelData.Layout.GetLocations();
            // The silos being edited, and locations that cannot receive rock, are left out of the
            // destination list.
            locations = locations.Except(LocationList.ConvertAll(s => (LocationData)s)).ToList();
            // Only locations whose CanRecieveRock is true remain as choices.
            locations = locations.Where(o => o.CanRecieveRock).ToList();
            // Sorting by Name puts the combo entries after NotSet in alphabetical order.
            locations = locations.OrderBy(o => o.Name).ToList();
            // The NotSet entry comes first, and possibleDestinations lists the same entries in the
            // same order as the combo box items. LoadData finds the selected entry by LocID in
            // this list.
            possibleDestinations = new List<LocationInfo>((new LocationInfo[] { new LocationInfo(DestinationEnum.NotSet, null) }));
            comboBoxLoadingTransportConnection.Items.Add(possibleDestinations[0]);
            LocationInfo locInfo = null;
            // Each remaining location gets one LocationInfo that is added both to the list and to
            // the combo, which keeps their indexes aligned.
            for (int i = 0; i < locations.Count; i++)
            {
                locInfo = new LocationInfo(locations[i]);
                possibleDestinations.Add(locInfo);
                comboBoxLoadingTransportConnection.Items.Add(locInfo);
            }
            this.Visible = true;
        }

        /// <summary>
        /// This runs after construction, when PropertyForm is available to show the Production tab.
        /// </summary>
        public override void Initialize()
        {
            // The base call runs first; the Production tab check then relies on PropertyForm being
            // set.
            base.Initialize();
            // Fixes up the Production tab for a checkbox that LoadData may already have checked
            // while no PropertyForm was available.
            CheckDirectlyConnectedSetting();
        }

        /// <summary>
        /// Save all changed data to the locations
        /// </summary>
        /// <param name="error">Error message</param>
        /// <returns></returns>
        public override bool SaveData(out string error)
        {
            // An empty error string goes with a true return; a false return carries the exception
            // message.
            error = "";
            List<SiloLocationData> locList = new List<SiloLocationData>();
            // The first location is cloned and put in front, so the loop below writes every edited
            // field into that clone as well as into each location in LocationList.
            locList.AddRange(LocationList.GetRange(0, LocationList.Count));
            // For a selection of silos A and B, the list becomes [copy of A, A, B], so the loop
            // runs three times.
            locList.Insert(0, (SiloLocationData)LocationList[0].Clone());

            SiloLocationData location = null;
            // Holds the LocID of the chosen combo entry once the destination field is tagged.
            Guid destinationID = Guid.Empty;
            // Any exception in the loop, such as a failed conversion of a tagged box, ends the
            // save with false; fields already written to earlier silos in the list stay written.
            try
            {
                if (loadingTransportCollectControl1.Dirty)
                {
                    loadingTransportCollectControl1.SaveData();
                }

                for (int ind = 0; ind < locList.Count; ind++)
                {
                    location = locList[ind];
                    // A non-null Tag means the control was edited since the last LoadData or
                    // Paste. Only those fields are written, so silos that differ in an untouched
                    // field keep their own values when several are edited at once.
                    if (textBoxTimeUntilOperational.Tag != null)
                    {
                        // Only the Guid.Empty entry of StartDelay is read or created here.
                        DistributionInfo d = location.StartDelay.GetDistribution(Guid.Empty);
                        if (d == null)
                        {
                            // A missing entry is created with the delay's current distribution
                            // type and added before its first value is set.
                            d = new DistributionInfo(location.StartDelay.DistributionType);
                            location.StartDelay.AddToList(d);
                        }
                        // The box is in hours and the distribution stores seconds, e.g. 2.5 h
                        // becomes 9000.
                        d.ValueList[0] = Convert.ToDouble(textBoxTimeUntilOperational.Value) * 3600;
                    }

                    if (dateTimePickerAvailableAtDate.Tag != null)
                    {
                        // The picker value is stored as shown; LoadData maps a stored
                        // DateTime.MinValue to the picker's MinDate on the way in.
                        location.AvailableDate = Convert.ToDateTime(dateTimePickerAvailableAtDate.Value);
                    }

                    if (checkBoxUnlimitedCapacity.Tag != null)
                    {
                        // Only the flag is written; the stored capacity is kept when unlimited is
                        // switched on.
                        location.UnlimitedCapacity = checkBoxUnlimitedCapacity.Checked;
                    }

                    if (textBoxCapacity.Tag != null)
                    {
                        // The box holds tonnes and the location stores kilos.
                        location.MaximumCapacityKilo = (long)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToInt32(textBoxCapacity.Value));
                    }

                    if (checkBoxLimitedEmptySpeed.Tag != null)
                    {
                        location.LimitedEmptySpeed = checkBoxLimitedEmptySpeed.Checked;
                    }

                    if (textBoxEmptySpeed.Tag != null)
                    {
                        // The kilo value is rounded to the nearest whole kilo before it is
                        // truncated to int.
                        location.EmptySpeedKilosPerHour = (int)Math.Round(ModelData.Settings.Convert2KilosFromTonnes(Convert.ToDouble(textBoxEmptySpeed.Value)), 0);
                    }

                    // The area box has int as its data type, so this stores the whole number
                    // shown.
                    if (textBoxMineArea.Tag != null)
                    {
                        location.Area = Convert.ToInt32(textBoxMineArea.Value);
                    }

                    if (textBoxAmountAtStart.Tag != null)
                    {
                        // Tonnes are converted to kilos before the clamp compares against the kilo
                        // capacity.
                        location.AmountAtStart = (long)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToInt32(textBoxAmountAtStart.Value));
                        // Start amount is clamped to capacity, e.g. 800 t with a 500 t capacity
                        // saves as 500 t. A capacity of zero or less never clamps.
                        if ((location.AmountAtStart > location.MaximumCapacityKilo) && (location.MaximumCapacityKilo > 0))
                        {
                            location.AmountAtStart = location.MaximumCapacityKilo;
                        }
                    }
                    else if (location.AmountAtStart > location.MaximumCapacityKilo && (location.MaximumCapacityKilo > 0))
                    {
                        // Reached when the start amount was not edited, so a capacity lowered in
                        // this same save still clamps the stored start amount.
                        location.AmountAtStart = location.MaximumCapacityKilo;
                    }

                    if (loadingTransportCollectControl1.Dirty)
                    {
                        // Each silo gets its own clone of the saved settings instead of sharing
                        // one object.
                        location.LTSettings = (LTStatisticSettings)Cloner.Clone(loadingTransportCollectControl1.SavedData);
                    }

                    if (checkBoxCheckForNewWorkWhenDone.Tag != null)
                    {
                        // Written as the checkbox's plain checked state for every silo in the
                        // list.
                        location.CheckForNewWorkWhenDone = checkBoxCheckForNewWorkWhenDone.Checked;
                    }

                    if (comboBoxLoadingTransportConnection.Tag != null)
                    {
                        // Choosing a destination turns off vehicle use and points every LTInfo
                        // entry at that location. The Production tab is flagged dirty because it
                        // depends on this.
                        LocationInfo sel = (LocationInfo)comboBoxLoadingTransportConnection.SelectedItem;
                        // The ID comes from whichever entry is selected, including the NotSet
                        // entry, while the type below is set to Location in both cases.
                        destinationID = sel.LocID;
                        location.LoadingAndTransportActivity.AreVehiclesNeeded = false;
                        // Every LTInfo entry is changed, not only the first Ore entry that
                        // LoadData reads to show the selection.
                        for (int ind1 = 0; ind1 < location.LoadingAndTransportActivity.LTInfo.Count; ind1++)
                        {
                            location.LoadingAndTransportActivity.LTInfo[ind1].TransportDestinationID = destinationID;
                            location.LoadingAndTransportActivity.LTInfo[ind1].TransportDestinationType = DestinationEnum.Location;
                        }
                        // The Production tab is only flagged when the tab is attached to a
                        // PropertyForm.
                        if (PropertyForm != null)
                        {
                            PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Production, TabStateEnum.SetDirty);
                        }
                    }

                    if (checkBoxConnectDirectlyToLocation.Tag != null)
                    {
                        // The flag alone is saved here; its effect on other tabs is applied by the
                        // checkbox handler while editing.
                        location.ConnectDirectlyToEndLocation = checkBoxConnectDirectlyToLocation.Checked;
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message is passed back; the exception itself is not rethrown.
                error = e.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// When the tab is pasted. Sets all the data conserning the tab.
        /// </summary>
        /// <param name="dataObject">Properties that are to be pasted</param>
        public override void Paste(object dataObject)
        {
            // The cast throws if the pasted object is not a SiloLocationData, before any control
            // is changed.
            SiloLocationData pasteData = (SiloLocationData)dataObject;
            // The first location is cloned as the base, so fields that are not pasted keep their
            // current values and the edited location itself is not changed here.
            SiloLocationData loc = (SiloLocationData)LocationList[0].Clone();
            loc.Name = pasteData.Name;
            loc.UnlimitedCapacity = pasteData.UnlimitedCapacity;
            loc.MaximumCapacityKilo = pasteData.MaximumCapacityKilo;
            loc.Area = pasteData.Area;
            // A cloned copy is used so later edits do not change the pasted object's settings.
            loc.LTSettings = (LTStatisticSettings)Cloner.Clone(pasteData.LTSettings);
            loc.CheckForNewWorkWhenDone = pasteData.CheckForNewWorkWhenDone;
            loc.AmountAtStart = pasteData.AmountAtStart;
            loc.ConnectDirectlyToEndLocation = pasteData.ConnectDirectlyToEndLocation;
            loc.Visible = pasteData.Visible;
            loc.VisibleByUser = pasteData.VisibleByUser;
            List<SiloLocationData> locationList = new List<SiloLocationData>();
            locationList.Add(loc);
            // With a single location there is nothing to compare, so every control takes the
            // clone's value on the first pass.
            LoadData(locationList, true);

            // These tags are set after LoadData because LoadData clears every tag. They mark
            // exactly the pasted fields to be written by SaveData.
            checkBoxUnlimitedCapacity.Tag = 1;
            textBoxCapacity.Tag = 1;
            textBoxMineArea.Tag = 1;
            // Marking the sub-control dirty makes SaveData call its SaveData and copy SavedData
            // into every silo.
            loadingTransportCollectControl1.Dirty = true;
            checkBoxCheckForNewWorkWhenDone.Tag = 1;
            textBoxAmountAtStart.Tag = 1;
            checkBoxConnectDirectlyToLocation.Tag = 1;
            // Set through the field, so the tab counts as changed even though the tags were set
            // while events were enabled.
            dirty = true;
        }

        /// <summary>
        /// Activated on every new selected object.
        /// Set all control settings to default.
        /// </summary>
        /// <param name="locList">List of locations</param>
        /// <param name="paste">Used when data is pasted</param>
        private void LoadData(List<SiloLocationData> locList, bool paste)
        {
            // Stays null during the first pass, which is why the first silo fills every control.
            SiloLocationData mainDataHolder = null;
            SiloLocationData location = null;
            // Events are suppressed so that filling the controls does not tag them or set dirty.
            EnableEvents = false;
            // Each field is checked on its own, so one differing field colours only its control
            // and does not affect the others.
            for (int ind = 0; ind < locList.Count; ind++)
            {
                location = locList[ind];
                // The first location is the reference, and each later one is compared with it. A
                // control whose value differs across the selection is coloured and keeps the first
                // location's value.
                if ((mainDataHolder != null) && !mainDataHolder.StartDelay.EqualsTo(location.StartDelay))
                {
                    textBoxTimeUntilOperational.BackColor = ColorDifferent;
                }
                else
                {
                    // This changes the loaded data itself, forcing the start delay to a
                    // Constant type; a silo with no Guid.Empty entry of it shows no time.
                    if (location.StartDelay.DistributionType != DistributionInfo.DistributionEnum.Constant)
                    {
                        location.StartDelay.DistributionType = DistributionInfo.DistributionEnum.Constant;
                    }
                    DistributionInfo d = location.StartDelay.GetDistribution(Guid.Empty);
                    if (d != null)
                        textBoxTimeUntilOperational.Value = d.ValueList[0] / 3600;
                }

                // The date, unlimited-capacity, direct-connection and destination controls are
                // filled only from the first silo; the other fields are reloaded from each later
                // silo that matches.
                if ((mainDataHolder != null) && (mainDataHolder.AvailableDate != location.AvailableDate))
                {
                    dateTimePickerAvailableAtDate.BackColor = ColorDifferent;
                }
                else if (mainDataHolder == null)
                {
                    // DateTime.MinValue means no date is set. The picker cannot show it, so its
                    // own minimum date is used.
                    if (location.AvailableDate == DateTime.MinValue)
                    {
                        // Saving an untouched picker does not write this value, because the
                        // picker's tag is cleared after loading.
                        dateTimePickerAvailableAtDate.Value = dateTimePickerAvailableAtDate.MinDate;
                    }
                    else
                    {
                        dateTimePickerAvailableAtDate.Value = location.AvailableDate;
                    }
                }


                if ((mainDataHolder != null) && (mainDataHolder.UnlimitedCapacity != location.UnlimitedCapacity))
                {
                    checkBoxUnlimitedCapacity.BackColor = ColorDifferent;
                }
                else if (mainDataHolder == null)
                {
                    checkBoxUnlimitedCapacity.Checked = location.UnlimitedCapacity;
                }

                // The comparison uses the reference silo's capacity after any negative value in it
                // has already been replaced below.
                if ((mainDataHolder != null) && (mainDataHolder.MaximumCapacityKilo != location.MaximumCapacityKilo))
                {
                    textBoxCapacity.BackColor = ColorDifferent;
                }
                else
                {
                    // A negative capacity is replaced in the data with 100000 kilos before it is
                    // shown.
                    if (location.MaximumCapacityKilo < 0)
                    {
                        // The replacement changes the loaded silo object itself, not only the
                        // shown value.
                        location.MaximumCapacityKilo = 100000;
                    }
                    // Kilos are shown as tonnes, the unit that SaveData converts back from.
                    textBoxCapacity.Value = ModelData.Settings.Convert2TonneFromKilos(location.MaximumCapacityKilo);
                }

                if ((mainDataHolder != null) && (mainDataHolder.LimitedEmptySpeed != location.LimitedEmptySpeed))
                {
                    checkBoxLimitedEmptySpeed.BackColor = ColorDifferent;
                }
                else
                {
                    checkBoxLimitedEmptySpeed.Checked = location.LimitedEmptySpeed;
                }

                if ((mainDataHolder != null) && (mainDataHolder.EmptySpeedKilosPerHour != location.EmptySpeedKilosPerHour))
                {
                    textBoxEmptySpeed.BackColor = ColorDifferent;
                }
                else
                {
                    // Shown in tonnes per hour and rounded to two decimals for display only.
                    textBoxEmptySpeed.Value = Math.Round(ModelData.Settings.Convert2TonneFromKilos(location.EmptySpeedKilosPerHour), 2);
                }

                if ((mainDataHolder != null) && (mainDataHolder.Area != location.Area))
                {
                    textBoxMineArea.BackColor = ColorDifferent;
                }
                else
                {
                    textBoxMineArea.Value = location.Area;
                }
                // The whole settings object is compared with IsEqual, so one differing value
                // colours the sub-control.
                if ((mainDataHolder != null) && (!mainDataHolder.LTSettings.IsEqual(location.LTSettings)))
                {
                    loadingTransportCollectControl1.BackColor = ColorDifferent;
                }
                else
                {
                    // The sub-control is filled directly from this silo's settings object.
                    loadingTransportCollectControl1.LoadData(location.LTSettings);
                }

                if ((mainDataHolder != null) && (mainDataHolder.CheckForNewWorkWhenDone != location.CheckForNewWorkWhenDone))
                {
                    checkBoxCheckForNewWorkWhenDone.BackColor = ColorDifferent;
                }
                else
                {
                    checkBoxCheckForNewWorkWhenDone.Checked = location.CheckForNewWorkWhenDone;
                }

                if ((mainDataHolder != null) && (mainDataHolder.AmountAtStart != location.AmountAtStart))
                {
                    textBoxAmountAtStart.BackColor = ColorDifferent;
                }
                else
                {
                    // Shown in tonnes; a value above capacity is left as stored until the next
                    // save clamps it.
                    textBoxAmountAtStart.Value = ModelData.Settings.Convert2TonneFromKilos(location.AmountAtStart);
                }

                if ((mainDataHolder != null) && (mainDataHolder.ConnectDirectlyToEndLocation != location.ConnectDirectlyToEndLocation))
                {
                    checkBoxConnectDirectlyToLocation.BackColor = ColorDifferent;
                }
                else if (mainDataHolder == null)
                {
                    checkBoxConnectDirectlyToLocation.Checked = location.ConnectDirectlyToEndLocation;
                }

                // Only the first Ore entry of LTInfo decides whether the destination counts as
                // different.
                if ((mainDataHolder != null) && (mainDataHolder.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore] != location.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore]))
                {
                    comboBoxLoadingTransportConnection.BackColor = ColorDifferent;
                }
                else if (mainDataHolder == null)
                {
                    // Any destination type other than Location maps to Guid.Empty. If no entry in
                    // possibleDestinations has a matching LocID, Find returns null and the combo
                    // box shows no selection.
                    Guid destinationID = (location.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportDestinationType != DestinationEnum.Location) ? Guid.Empty : location.LoadingAndTransportActivity.LTInfo[0, RockTypeEnum.Ore].TransportDestinationID;
                    comboBoxLoadingTransportConnection.SelectedItem = possibleDestinations.Find(o => o.LocID == destinationID);
                }

                // The reference is set after the comparisons, so the first silo is never compared
                // with itself.
                if (ind == 0)
                {
                    mainDataHolder = location;
                }
            }
            // Set through the field so the reload itself does not count as an unsaved change.
            dirty = false;
            EnableEvents = true;
            // Tags are cleared only after loading, so SaveData starts with no field marked as
            // edited.
            ResetTAG(this.Controls);
        }

        /// <summary>
        /// Only leaf controls have their Tag cleared. Containers are recursed into and keep their
        /// own Tag.
        /// </summary>
        private void ResetTAG(Control.ControlCollection ctr)
        {
            // The edit controls sit inside panelMain, so recursion is needed to reach their tags.
            foreach (Control c in ctr)
            {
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
        /// The cast throws InvalidCastException if any location in the list is not a
        /// SiloLocationData.
        /// </summary>
        private static SiloLocationData LocConverter(LocationData loc)
        {
            return (SiloLocationData)loc;
        }

        private void CheckDirectlyConnectedSetting()
        {
            // The Production tab is only shown here, never hidden. Hiding happens only through the
            // checkbox handler.
            if (checkBoxConnectDirectlyToLocation.Checked && (this.PropertyForm != null))
             {
                 // The condition above is already true here, so this always passes Show.
                 this.PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Production, checkBoxConnectDirectlyToLocation.Checked ? TabStateEnum.Show : TabStateEnum.Hide);
             }
        }

        #region  Designer generated code 


        /// <summary>
        /// Handlers reach this even while LoadData fills the controls; EnableEvents is false then,
        /// so nothing is tagged.
        /// </summary>
        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            // Any edit made while events are enabled tags the sender, which marks that field for
            // SaveData.
            if (EnableEvents)
            {
                ((Control)sender).Tag = 1;
                // Any non-null tag marks the field, and the value 1 has no further meaning.
                dirty = true;
            }
        }


        private void checkBoxDevelopment_CheckedChanged(object sender, System.EventArgs e)
        {
            ControlValueChanged(sender, e);
        }

        private void checkBoxUnlimitedCapacity_CheckedChanged(object sender, System.EventArgs e)
        {
            // When the checkbox is cleared and the capacity box is empty or at most zero, it is
            // filled with 100000. This value is in the box's unit, tonnes.
            labelCapacity.Enabled = textBoxCapacity.Enabled = !checkBoxUnlimitedCapacity.Checked;
            // This runs even when events are disabled, so loading an unchecked silo with an empty
            // or non-positive box also fills in the default.
            if (!checkBoxUnlimitedCapacity.Checked)
            {
                if ((textBoxCapacity.Value == DBNull.Value) || (Convert.ToInt32(textBoxCapacity.Value) <= 0))
                {
                    // Setting the value raises the capacity handler, which tags the capacity box
                    // as well when events are enabled.
                    textBoxCapacity.Value = 100000;
                }
            }
            // Tags this checkbox so SaveData writes the new flag.
            ControlValueChanged(sender, e);
        }

        private void textBoxCapacity_ValueChanged(object sender, EventArgs e)
        {
            // Both boxes are in tonnes. A start amount above the new capacity is lowered to it,
            // e.g. capacity 300 with 450 at start gives 300, and it is tagged so that it is saved.
            if (EnableEvents)
            {
                // The start amount is read in tonnes, the same unit as the capacity box.
                double amountAtStart = Convert.ToDouble(textBoxAmountAtStart.Value);
                // A start amount of zero is never adjusted.
                if (amountAtStart != 0)
                {
                    // Convert.ToInt32 rounds a fractional capacity to the nearest whole number
                    // before the comparison.
                    int capacity = Convert.ToInt32(textBoxCapacity.Value);
                    if (amountAtStart > capacity)
                    {
                        textBoxAmountAtStart.Value = capacity;
                        textBoxAmountAtStart.Tag = 1;
                    }
                }
                // Tags the capacity box itself, so both boxes are saved together.
                ControlValueChanged(sender, e);
            }
        }

        private void checkBoxLimitedEmptySpeed_CheckedChanged(object sender, System.EventArgs e)
        {
            // The empty speed box is enabled only when both the direct connection and the limited
            // speed checkboxes are checked.
            textBoxEmptySpeed.Enabled = checkBoxConnectDirectlyToLocation.Checked && checkBoxLimitedEmptySpeed.Checked;
            // Tags the checkbox so SaveData writes the limited-speed flag.
            ControlValueChanged(sender, e);
        }

        private void comboBoxLoadingTransportConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tags the combo so SaveData rewrites every LTInfo destination for each silo.
            ControlValueChanged(sender, e);
        }

        private void checkBoxConnectDirectlyToLocation_CheckedChanged(object sender, EventArgs e)
        {
            // The destination and speed limit controls only apply to a direct connection, so they
            // are enabled or disabled together with it. The Production tab is shown or hidden to
            // match.
            checkBoxLimitedEmptySpeed.Enabled = labelLoadingTransportConnection.Enabled = comboBoxLoadingTransportConnection.Enabled = checkBoxConnectDirectlyToLocation.Checked;
            // The speed box also depends on its own checkbox, so it is not just copied from the
            // direct-connection state.
            textBoxEmptySpeed.Enabled = checkBoxConnectDirectlyToLocation.Checked && checkBoxLimitedEmptySpeed.Checked;
            // The enabling above and this tab change run even while events are disabled; only the
            // tag in ControlValueChanged is skipped then.
            if (this.PropertyForm != null)
            {
                this.PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Production, checkBoxConnectDirectlyToLocation.Checked ? TabStateEnum.Show : TabStateEnum.Hide);
            }
            // Tags the checkbox so SaveData writes ConnectDirectlyToEndLocation.
            ControlValueChanged(sender, e);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit dispose; base cleanup runs in both
            // cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private ImageList imageList1;
        /// <summary>
        /// Container that owns imageList1, so disposing it releases the image list.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Value in tonnes; the tab converts it to and from kilos.
        /// </summary>
        private C1.Win.C1Input.C1NumericEdit textBoxCapacity;
        private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
        private Label labelCapacity;
        private CheckBox checkBoxUnlimitedCapacity;
        private Label labelMineArea;
        private CheckBox checkBoxCheckForNewWorkWhenDone;
        private Label labelAmountAtStart;
        private C1.Win.C1Input.C1NumericEdit textBoxAmountAtStart;
        private CheckBox checkBoxLimitedEmptySpeed;
        private C1.Win.C1Input.C1NumericEdit textBoxEmptySpeed;
        private DateTimePicker dateTimePickerAvailableAtDate;
        private Label labelStartDateWhenAvailableAtStart;
        /// <summary>
        /// Value in hours; the tab converts it to and from seconds.
        /// </summary>
        private C1.Win.C1Input.C1NumericEdit textBoxTimeUntilOperational;
        private Label labelTimeUntilOperational;
        /// <summary>
        /// Tracks its own edits through Dirty instead of a tag, and no change handler on this tab
        /// is wired to it.
        /// </summary>
        private MineSimulator.Controls.LoadingTransportCollectControl loadingTransportCollectControl1;
        private Label labelLoadingTransportConnection;
        private ComboBox comboBoxLoadingTransportConnection;
        private CheckBox checkBoxConnectDirectlyToLocation;
        /// <summary>
        /// Most inputs are wired to ControlValueChanged; capacity, the three checkboxes for
        /// unlimited capacity, limited speed and direct connection, and the destination combo have
        /// their own handlers that end by calling it. The speed and delay boxes use TextChanged
        /// rather than ValueChanged, so every keystroke tags them. The destination combo, its label
        /// and the speed controls start disabled until the direct-connection handler enables them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SiloGeneral));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.textBoxCapacity = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
            this.labelCapacity = new System.Windows.Forms.Label();
            this.checkBoxUnlimitedCapacity = new System.Windows.Forms.CheckBox();
            this.labelMineArea = new System.Windows.Forms.Label();
            this.checkBoxCheckForNewWorkWhenDone = new System.Windows.Forms.CheckBox();
            this.labelAmountAtStart = new System.Windows.Forms.Label();
            this.textBoxAmountAtStart = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxLimitedEmptySpeed = new System.Windows.Forms.CheckBox();
            this.textBoxEmptySpeed = new C1.Win.C1Input.C1NumericEdit();
            this.dateTimePickerAvailableAtDate = new System.Windows.Forms.DateTimePicker();
            this.labelStartDateWhenAvailableAtStart = new System.Windows.Forms.Label();
            this.textBoxTimeUntilOperational = new C1.Win.C1Input.C1NumericEdit();
            this.labelTimeUntilOperational = new System.Windows.Forms.Label();
            this.loadingTransportCollectControl1 = new MineSimulator.Controls.LoadingTransportCollectControl();
            this.comboBoxLoadingTransportConnection = new System.Windows.Forms.ComboBox();
            this.labelLoadingTransportConnection = new System.Windows.Forms.Label();
            this.checkBoxConnectDirectlyToLocation = new System.Windows.Forms.CheckBox();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAmountAtStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxEmptySpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeUntilOperational)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.textBoxEmptySpeed);
            this.panelMain.Controls.Add(this.checkBoxConnectDirectlyToLocation);
            this.panelMain.Controls.Add(this.labelLoadingTransportConnection);
            this.panelMain.Controls.Add(this.comboBoxLoadingTransportConnection);
            this.panelMain.Controls.Add(this.loadingTransportCollectControl1);
            this.panelMain.Controls.Add(this.dateTimePickerAvailableAtDate);
            this.panelMain.Controls.Add(this.labelStartDateWhenAvailableAtStart);
            this.panelMain.Controls.Add(this.textBoxTimeUntilOperational);
            this.panelMain.Controls.Add(this.labelTimeUntilOperational);
            this.panelMain.Controls.Add(this.checkBoxLimitedEmptySpeed);
            this.panelMain.Controls.Add(this.checkBoxUnlimitedCapacity);
            this.panelMain.Controls.Add(this.labelAmountAtStart);
            this.panelMain.Controls.Add(this.textBoxAmountAtStart);
            this.panelMain.Controls.Add(this.labelCapacity);
            this.panelMain.Controls.Add(this.textBoxCapacity);
            this.panelMain.Controls.Add(this.checkBoxCheckForNewWorkWhenDone);
            this.panelMain.Controls.Add(this.textBoxMineArea);
            this.panelMain.Controls.Add(this.labelMineArea);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // textBoxCapacity
            // 
            this.textBoxCapacity.Location = new System.Drawing.Point(183, 74);
            this.textBoxCapacity.Name = "textBoxCapacity";
            this.textBoxCapacity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        0,
                        0,
                        0,
                        0}), null, true, true)});
            this.textBoxCapacity.Size = new System.Drawing.Size(80, 20);
            this.textBoxCapacity.TabIndex = 2;
            this.textBoxCapacity.Tag = null;
            this.textBoxCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxCapacity.ValueChanged += new System.EventHandler(this.textBoxCapacity_ValueChanged);
            // 
            // textBoxMineArea
            // 
            this.textBoxMineArea.DataType = typeof(int);
            this.textBoxMineArea.Location = new System.Drawing.Point(362, 13);
            this.textBoxMineArea.Name = "textBoxMineArea";
            this.textBoxMineArea.Size = new System.Drawing.Size(56, 20);
            this.textBoxMineArea.TabIndex = 3;
            this.textBoxMineArea.Tag = null;
            this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxMineArea.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelCapacity
            // 
            this.labelCapacity.Location = new System.Drawing.Point(40, 77);
            this.labelCapacity.Name = "labelCapacity";
            this.labelCapacity.Size = new System.Drawing.Size(96, 16);
            this.labelCapacity.TabIndex = 2;
            this.labelCapacity.Text = "Capacity (t):";
            // 
            // checkBoxUnlimitedCapacity
            // 
            this.checkBoxUnlimitedCapacity.Location = new System.Drawing.Point(16, 53);
            this.checkBoxUnlimitedCapacity.Name = "checkBoxUnlimitedCapacity";
            this.checkBoxUnlimitedCapacity.Size = new System.Drawing.Size(120, 24);
            this.checkBoxUnlimitedCapacity.TabIndex = 1;
            this.checkBoxUnlimitedCapacity.Text = "Unlimited capacity";
            this.checkBoxUnlimitedCapacity.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedCapacity_CheckedChanged);
            // 
            // labelMineArea
            // 
            this.labelMineArea.Location = new System.Drawing.Point(269, 17);
            this.labelMineArea.Name = "labelMineArea";
            this.labelMineArea.Size = new System.Drawing.Size(96, 16);
            this.labelMineArea.TabIndex = 2;
            this.labelMineArea.Text = "Mine area:";
            // 
            // checkBoxCheckForNewWorkWhenDone
            // 
            this.checkBoxCheckForNewWorkWhenDone.Location = new System.Drawing.Point(16, 157);
            this.checkBoxCheckForNewWorkWhenDone.Name = "checkBoxCheckForNewWorkWhenDone";
            this.checkBoxCheckForNewWorkWhenDone.Size = new System.Drawing.Size(232, 24);
            this.checkBoxCheckForNewWorkWhenDone.TabIndex = 1;
            this.checkBoxCheckForNewWorkWhenDone.Text = "Always look for new work when done";
            this.checkBoxCheckForNewWorkWhenDone.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelAmountAtStart
            // 
            this.labelAmountAtStart.Location = new System.Drawing.Point(13, 106);
            this.labelAmountAtStart.Name = "labelAmountAtStart";
            this.labelAmountAtStart.Size = new System.Drawing.Size(111, 17);
            this.labelAmountAtStart.TabIndex = 2;
            this.labelAmountAtStart.Text = "Amount at start (ton)";
            // 
            // textBoxAmountAtStart
            // 
            this.textBoxAmountAtStart.CustomFormat = "P0";
            this.textBoxAmountAtStart.DataType = typeof(double);
            this.textBoxAmountAtStart.DisplayFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)(216));
            this.textBoxAmountAtStart.EditFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)(216));
            this.textBoxAmountAtStart.Location = new System.Drawing.Point(183, 103);
            this.textBoxAmountAtStart.Name = "textBoxAmountAtStart";
            this.textBoxAmountAtStart.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0D, null, true, true)});
            this.textBoxAmountAtStart.Size = new System.Drawing.Size(80, 20);
            this.textBoxAmountAtStart.TabIndex = 2;
            this.textBoxAmountAtStart.Tag = null;
            this.textBoxAmountAtStart.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxAmountAtStart.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxLimitedEmptySpeed
            // 
            this.checkBoxLimitedEmptySpeed.Enabled = false;
            this.checkBoxLimitedEmptySpeed.Location = new System.Drawing.Point(34, 208);
            this.checkBoxLimitedEmptySpeed.Name = "checkBoxLimitedEmptySpeed";
            this.checkBoxLimitedEmptySpeed.Size = new System.Drawing.Size(172, 21);
            this.checkBoxLimitedEmptySpeed.TabIndex = 5;
            this.checkBoxLimitedEmptySpeed.Text = "Limited empty speed (t/h):";
            this.checkBoxLimitedEmptySpeed.CheckedChanged += new System.EventHandler(this.checkBoxLimitedEmptySpeed_CheckedChanged);
            // 
            // textBoxEmptySpeed
            // 
            this.textBoxEmptySpeed.Enabled = false;
            this.textBoxEmptySpeed.Location = new System.Drawing.Point(196, 208);
            this.textBoxEmptySpeed.Name = "textBoxEmptySpeed";
            this.textBoxEmptySpeed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(null, null, true, true)});
            this.textBoxEmptySpeed.Size = new System.Drawing.Size(80, 20);
            this.textBoxEmptySpeed.TabIndex = 6;
            this.textBoxEmptySpeed.Tag = null;
            this.textBoxEmptySpeed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxEmptySpeed.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // dateTimePickerAvailableAtDate
            // 
            this.dateTimePickerAvailableAtDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerAvailableAtDate.Location = new System.Drawing.Point(180, 34);
            this.dateTimePickerAvailableAtDate.Name = "dateTimePickerAvailableAtDate";
            this.dateTimePickerAvailableAtDate.Size = new System.Drawing.Size(83, 20);
            this.dateTimePickerAvailableAtDate.TabIndex = 23;
            this.dateTimePickerAvailableAtDate.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelStartDateWhenAvailableAtStart
            // 
            this.labelStartDateWhenAvailableAtStart.Location = new System.Drawing.Point(26, 38);
            this.labelStartDateWhenAvailableAtStart.Name = "labelStartDateWhenAvailableAtStart";
            this.labelStartDateWhenAvailableAtStart.Size = new System.Drawing.Size(162, 16);
            this.labelStartDateWhenAvailableAtStart.TabIndex = 22;
            this.labelStartDateWhenAvailableAtStart.Text = "If available at start - available at:";
            // 
            // textBoxTimeUntilOperational
            // 
            this.textBoxTimeUntilOperational.DataType = typeof(double);
            this.textBoxTimeUntilOperational.Location = new System.Drawing.Point(156, 13);
            this.textBoxTimeUntilOperational.Name = "textBoxTimeUntilOperational";
            this.textBoxTimeUntilOperational.Size = new System.Drawing.Size(64, 20);
            this.textBoxTimeUntilOperational.TabIndex = 20;
            this.textBoxTimeUntilOperational.Tag = null;
            this.textBoxTimeUntilOperational.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxTimeUntilOperational.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelTimeUntilOperational
            // 
            this.labelTimeUntilOperational.Location = new System.Drawing.Point(13, 17);
            this.labelTimeUntilOperational.Name = "labelTimeUntilOperational";
            this.labelTimeUntilOperational.Size = new System.Drawing.Size(152, 16);
            this.labelTimeUntilOperational.TabIndex = 21;
            this.labelTimeUntilOperational.Text = "Time until operational (h):";
            // 
            // loadingTransportCollectControl1
            // 
            this.loadingTransportCollectControl1.AllowCurrentAmount = true;
            this.loadingTransportCollectControl1.AllowDumpedAmount = false;
            this.loadingTransportCollectControl1.AllowFillGrade = true;
            this.loadingTransportCollectControl1.AllowHauledAmount = false;
            this.loadingTransportCollectControl1.Location = new System.Drawing.Point(16, 129);
            this.loadingTransportCollectControl1.Name = "loadingTransportCollectControl1";
            this.loadingTransportCollectControl1.Size = new System.Drawing.Size(190, 22);
            this.loadingTransportCollectControl1.TabIndex = 25;
            // 
            // comboBoxLoadingTransportConnection
            // 
            this.comboBoxLoadingTransportConnection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLoadingTransportConnection.Enabled = false;
            this.comboBoxLoadingTransportConnection.FormattingEnabled = true;
            this.comboBoxLoadingTransportConnection.Location = new System.Drawing.Point(156, 229);
            this.comboBoxLoadingTransportConnection.Name = "comboBoxLoadingTransportConnection";
            this.comboBoxLoadingTransportConnection.Size = new System.Drawing.Size(279, 21);
            this.comboBoxLoadingTransportConnection.TabIndex = 26;
            this.comboBoxLoadingTransportConnection.SelectedIndexChanged += new System.EventHandler(this.comboBoxLoadingTransportConnection_SelectedIndexChanged);
            // 
            // labelLoadingTransportConnection
            // 
            this.labelLoadingTransportConnection.Enabled = false;
            this.labelLoadingTransportConnection.Location = new System.Drawing.Point(31, 232);
            this.labelLoadingTransportConnection.Name = "labelLoadingTransportConnection";
            this.labelLoadingTransportConnection.Size = new System.Drawing.Size(123, 24);
            this.labelLoadingTransportConnection.TabIndex = 27;
            this.labelLoadingTransportConnection.Text = "Rock is transported to:";
            // 
            // checkBoxConnectDirectlyToLocation
            // 
            this.checkBoxConnectDirectlyToLocation.Location = new System.Drawing.Point(16, 187);
            this.checkBoxConnectDirectlyToLocation.Name = "checkBoxConnectDirectlyToLocation";
            this.checkBoxConnectDirectlyToLocation.Size = new System.Drawing.Size(325, 24);
            this.checkBoxConnectDirectlyToLocation.TabIndex = 28;
            this.checkBoxConnectDirectlyToLocation.Text = "Connect directly to location (do not use any vehicle)";
            this.checkBoxConnectDirectlyToLocation.CheckedChanged += new System.EventHandler(this.checkBoxConnectDirectlyToLocation_CheckedChanged);
            // 
            // SiloGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SiloGeneral";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAmountAtStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxEmptySpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeUntilOperational)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
