/*
 * Edits the general settings of one or more loading bay locations in a single property tab. The
 * constructor casts the given locations, and LoadData shows them with events off, colouring with
 * ColorDifferent any control whose value differs from the first location's. Each user edit sets
 * the edited control's Tag to 1 and the dirty flag through ControlValueChanged, and LoadData
 * clears the Tags again with ResetTAG. SaveData writes only the tagged fields, plus the transport
 * statistics when their control is Dirty, into every location, so untouched mixed values stay as
 * they are per location. Paste loads one location's values and tags every field so the next save
 * applies all of them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Input;
using C1.Win.C1Command;

using SyvoLia.Baseclasses;

using SimLink;
using System.Collections.Generic;

using SimDataStorage;
using MineSimulator.Controls;

namespace MineSimulator.Property_boxes
{
    /// <summary>
    /// Property tab with the general settings of loading bays.
    /// </summary>
    public partial class LoadingBayGeneral : PropertyTab
    {
        /// <summary>
        /// Holds the same location objects the caller passed in, because ConvertAll with a cast
        /// copies references, so SaveData changes those objects in place.
        /// </summary>
        private List<LoadingBayLocationData> LocationList;

        #region Constructor

        public LoadingBayGeneral(List<LocationData> locList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.General, modelData)
        {
            InitializeComponent();
            Init();

            // LocConverter is a direct cast, so any location that is not a LoadingBayLocationData
            // throws InvalidCastException here.
            LocationList = locList.ConvertAll<LoadingBayLocationData>(LocConverter);
            LoadData(LocationList, false);
        }
        #endregion

        private void Init()
        {
            Caption = MineSim.LoadingBayGeneral_Caption;
            this.BackColor = DataStorage.Instance.BackgroundColor;
            panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
            this.Visible = true;

        }

        /// <summary>
        /// When tab is to be saved, this function is called from the parent form.
        /// </summary>
        /// <returns>true if OK, else false</returns>
        public override bool SaveData(out string error)
        {
            error = "";
            List<LoadingBayLocationData> locList = new List<LoadingBayLocationData>();
            // GetRange copies references, not locations, so the writes to l below change the
            // objects held by LocationList.
            locList.AddRange(LocationList.GetRange(0, LocationList.Count));

            // The list ends up with a clone of the first location at index 0 followed by every
            // original location, and all of them receive the edited values. An empty LocationList
            // throws here, before the try block, so that failure is not returned through error.
            locList.Insert(0, (LoadingBayLocationData)LocationList[0].Clone());

            LoadingBayLocationData l = null;
            try
            {

                // Pushes the transport control's edits into SavedData first, because the loop
                // copies SavedData into each location.
                if (loadingTransportCollectControl1.Dirty)
                    loadingTransportCollectControl1.SaveData();

                for (int i = 0; i < locList.Count; i++)
                {
                    l = locList[i] as LoadingBayLocationData;

                    // A non-null Tag means the user changed this control since the last LoadData;
                    // untouched controls leave each location's own value, which keeps the values
                    // the tab showed as different.
                    if (checkBoxUnlimitedCapacity.Tag != null)
                        l.UnlimitedCapacity = checkBoxUnlimitedCapacity.Checked;

                    // An empty box (DBNull) makes Convert.ToInt32 throw InvalidCastException,
                    // which the catch turns into a false return with its message.
                    if (textBoxCapacity.Tag != null)
                        l.MaximumCapacityKilo = (long)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToInt32(textBoxCapacity.Value));

                    if (textBoxMineArea.Tag != null)
                        l.Area = Convert.ToInt32(textBoxMineArea.Value);

                    if (textBoxAmountAtStart.Tag != null)
                    {
                        // A location with no start record gets a new one so the entered amount has
                        // somewhere to go.
                        if (l.RockAtStart == null)
                            l.RockAtStart = new RockAtStartInfo(0, null);

                        l.RockAtStart.AmountAtStartInKilos =
                            (long)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToInt32(textBoxAmountAtStart.Value));

                        // Capacity is written above, before this clamp, so the check uses the new
                        // capacity. Example: MaximumCapacityKilo 500000 and an entered amount of
                        // 800000 kilos leave AmountAtStartInKilos at 500000; a capacity of 0 skips
                        // the clamp. The else branch applies the same clamp when only the capacity
                        // was edited.
                        if (l.RockAtStart.AmountAtStartInKilos > l.MaximumCapacityKilo && l.MaximumCapacityKilo > 0)
                            l.RockAtStart.AmountAtStartInKilos = l.MaximumCapacityKilo;

                    }
                    else
                        if (l.RockAtStart != null && l.RockAtStart.AmountAtStartInKilos > l.MaximumCapacityKilo && l.MaximumCapacityKilo > 0)
                        l.RockAtStart.AmountAtStartInKilos = l.MaximumCapacityKilo;

                    // Each location gets its own Cloner.Clone result instead of the SavedData
                    // object itself.
                    if (loadingTransportCollectControl1.Dirty)
                        l.LTSettings = (LTStatisticSettings)Cloner.Clone(loadingTransportCollectControl1.SavedData);


                    if ( checkBoxCheckForNewWorkWhenDone.Tag != null)
                        l.CheckForNewWorkWhenDone = this.checkBoxCheckForNewWorkWhenDone.Checked;

                }
            }
            catch (Exception e)
            {
                // Any exception ends the save, but locations already updated before it keep their
                // new values.
                error = e.Message;
                return false;
            }

            return true;
        }
        #region Paste

        public override void Paste(object dataObject)
        {
            // The cast throws InvalidCastException if the pasted object is not a
            // LoadingBayLocationData.
            LoadingBayLocationData data = (LoadingBayLocationData)dataObject;

            // Start from a copy of the first location and take over the pasted values.
            LoadingBayLocationData loc = (LoadingBayLocationData)LocationList[0].Clone();
            loc.Name = data.Name;
            loc.UnlimitedCapacity = data.UnlimitedCapacity;
            loc.MaximumCapacityKilo = data.MaximumCapacityKilo;
            loc.Area = data.Area;
            loc.LTSettings = (LTStatisticSettings)Cloner.Clone(data.LTSettings);
            loc.CheckForNewWorkWhenDone = data.CheckForNewWorkWhenDone;
            loc.RockAtStart = (RockAtStartInfo)Cloner.Clone(data.RockAtStart);
            loc.Visible = data.Visible;
            loc.VisibleByUser = data.VisibleByUser;


            // Loading this single location shows the pasted values with no ColorDifferent marks,
            // since there is nothing to compare against.
            List<LoadingBayLocationData> list = new List<LoadingBayLocationData>();
            list.Add(loc);
            LoadData(list, true);

            // These Tags are set after LoadData because LoadData ends by clearing every Tag;
            // marking all fields makes the next SaveData copy every pasted value into all
            // locations.
            checkBoxUnlimitedCapacity.Tag = 1;
            textBoxCapacity.Tag = 1;
            textBoxMineArea.Tag = 1;
            loadingTransportCollectControl1.Dirty = true;
            checkBoxCheckForNewWorkWhenDone.Tag = 1;
            textBoxAmountAtStart.Tag = 1;

            dirty = true;
        }

        #endregion

        #region LoadData

        private void LoadData(List<LoadingBayLocationData> locList, bool paste)
        {

            LoadingBayLocationData prevLoc = null;
            LoadingBayLocationData l = null;

            // With events off, ControlValueChanged does not tag controls while values are set from
            // code; checkBoxUnlimitedCapacity_CheckedChanged still enables or disables the
            // capacity box and may put 1000 in it.
            EnableEvents = false;

            for (int i = 0; i < locList.Count; i++)
            {
                l = locList[i] as LoadingBayLocationData;

                // The check box is set before the capacity box, so a 1000 default written by its
                // handler is then replaced by the loaded capacity.
                if (prevLoc != null && prevLoc.UnlimitedCapacity != l.UnlimitedCapacity)
                    checkBoxUnlimitedCapacity.BackColor = ColorDifferent;
                else
                    checkBoxUnlimitedCapacity.Checked = l.UnlimitedCapacity;


                if (prevLoc != null && prevLoc.MaximumCapacityKilo != l.MaximumCapacityKilo)
                    textBoxCapacity.BackColor = ColorDifferent;
                else
                   textBoxCapacity.Value = ModelData.Settings.Convert2TonneFromKilos(l.MaximumCapacityKilo);

                if (prevLoc != null && prevLoc.Area != l.Area)
                    textBoxMineArea.BackColor = ColorDifferent;
                else
                    textBoxMineArea.Value = l.Area;

                if (prevLoc != null && !prevLoc.LTSettings.IsEqual (l.LTSettings) )
                    loadingTransportCollectControl1.BackColor = ColorDifferent;
                else
                    loadingTransportCollectControl1.LoadData(l.LTSettings);

                if (prevLoc != null && prevLoc.CheckForNewWorkWhenDone != l.CheckForNewWorkWhenDone)
                    checkBoxCheckForNewWorkWhenDone.BackColor = ColorDifferent;
                else
                    checkBoxCheckForNewWorkWhenDone.Checked = l.CheckForNewWorkWhenDone;

                // Start amounts differ when exactly one record is null or both exist with
                // different kilos; a missing record shows as 0.
                if (prevLoc != null &&
                    ((prevLoc.RockAtStart == null && l.RockAtStart != null) ||
                     (prevLoc.RockAtStart != null && l.RockAtStart == null) ||
                     (prevLoc.RockAtStart != null && l.RockAtStart != null &&
                         prevLoc.RockAtStart.AmountAtStartInKilos != l.RockAtStart.AmountAtStartInKilos)))
                    textBoxAmountAtStart.BackColor = ColorDifferent;
                else
                    if (l.RockAtStart == null)
                        textBoxAmountAtStart.Value = 0;
                    else
                        textBoxAmountAtStart.Value = ModelData.Settings.Convert2TonneFromKilos(l.RockAtStart.AmountAtStartInKilos);

                // prevLoc is fixed to the first location, so every later location is compared with
                // it and a mismatched control keeps the first location's value. Example: areas 3,
                // 3, 5 leave 3 in the area box, coloured ColorDifferent.
                if (i == 0)
                    prevLoc = l;
            }

            dirty = false;
            EnableEvents = true;

            // Clears the Tags after the values are in place so nothing loaded counts as a user
            // edit.
            ResetTAG(this.Controls);
        }

        /// <summary>
        /// Walks the control tree and clears Tag only on controls with no children; a container
        /// such as panelMain keeps its own Tag.
        /// </summary>
        private void ResetTAG(Control.ControlCollection ctr)
        {
            foreach (Control l in ctr)
            {
                if (l.Controls.Count > 0)
                    ResetTAG(l.Controls);
                else
                    l.Tag = null;
            }
        }



        #endregion


        private static LoadingBayLocationData LocConverter(LocationData loc)
        {
            return (LoadingBayLocationData)loc;
        }



        #region Value events

        /// <summary>
        /// Event function for the text editing controls. We need this to recognize if something
        /// has been changed in the dialog. This is stored in Tag.
        /// </summary>
        private void ControlValueChanged(System.Object sender, System.EventArgs e)
        {
            // The EnableEvents check stops LoadData's own assignments from being taken as user
            // edits.
            if (EnableEvents)
            {
                ((Control)sender).Tag = 1;
                dirty = true;
            }
        }

        /// <summary>
        /// Forwards to the common change handler with no extra handling.
        /// </summary>
        private void checkBoxDevelopment_CheckedChanged(object sender, System.EventArgs e)
        {
            ControlValueChanged(sender, e);
        }

        private void checkBoxUnlimitedCapacity_CheckedChanged(object sender, System.EventArgs e)
        {
            // Unlimited capacity disables the capacity box and its label; this line runs even
            // while EnableEvents is off.
            labelCapacity.Enabled = textBoxCapacity.Enabled = !checkBoxUnlimitedCapacity.Checked;

            // Switching to limited with an empty or non-positive capacity puts 1000 in the box,
            // which in turn runs textBoxCapacity_ValueChanged.
            if (!checkBoxUnlimitedCapacity.Checked && (textBoxCapacity.Value == System.DBNull.Value || Convert.ToInt32(textBoxCapacity.Value) <= 0))
                textBoxCapacity.Value = 1000;

            ControlValueChanged(sender, e);
        }

        private void textBoxCapacity_ValueChanged(System.Object sender, System.EventArgs e)
        {
            if (EnableEvents)
            {
                // An empty amount box counts as 0, which skips the clamp below.
                double amount = textBoxAmountAtStart.Value == System.DBNull.Value ? 0 : Convert.ToDouble(textBoxAmountAtStart.Value);

                if (amount !=0 && textBoxCapacity.Value != System.DBNull.Value)
                {
                    int capacity = Convert.ToInt32(textBoxCapacity.Value);

                    // Example: amount 800 and capacity changed to 500 set the amount box to 500
                    // and tag it for saving. A capacity of 0 pulls any positive amount to 0 here,
                    // while SaveData skips its clamp when capacity is 0.
                    if (amount > capacity)
                    {
                        textBoxAmountAtStart.Value = capacity;
                        textBoxAmountAtStart.Tag = 1;
                    }
                }

                ControlValueChanged(sender, e);
            }
        }

        #endregion

    }
}
