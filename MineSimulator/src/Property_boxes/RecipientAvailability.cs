/*
 * Edits the availability settings (tonnage and time between failure) and the screen properties of
 * one or more selected recipient locations. The constructor casts the incoming locations, then
 * LoadData fills three child controls from them. It compares every location with the first and
 * colours a control when they disagree. User edits set a control's Tag and the tab's dirty flag
 * through ControlValueChanged, while Paste loads a single pasted copy and marks the controls
 * dirty. SaveData asks each dirty child control to save and copies its result into every location
 * in the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.Property_boxes
{
    public partial class RecipientAvailability : PropertyTab
    {
        /// <summary>
        /// The selected locations being edited; SaveData writes its changes into these same
        /// objects.
        /// </summary>
        private List<RecipientLocationData> LocationList;
        
        private System.Drawing.Color ColorDifferent = DataStorage.ColorDifferent;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="locList">Lista vald.</param>
        public RecipientAvailability(List<LocationData> locList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.Dependency2, modelData)
        {
            InitializeComponent();
            this.Init();

            // Each element is cast through LocConverter, so every entry must already be a
            // RecipientLocationData or the cast throws.
            LocationList = locList.ConvertAll<RecipientLocationData>(LocConverter);

            // Loading ends by clearing dirty and the leaf Tags, so a freshly built tab starts
            // clean.
            LoadData(LocationList, false);
        }

        private void Init()
        {
            this.Caption = MineSim.General_Availability;
            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
            Visible = true;
        }

        /// <summary>
        /// Sparar ny eller ändrad data
        /// </summary>
        /// <returns>Rätt vid lyckad koppling annars falskt</returns>
        public override bool SaveData(out string error)
        {
            // Starts empty so that when no child control is dirty, the error checks below pass and
            // the save succeeds.
            error = "";
            List<RecipientLocationData> SaveList = new List<RecipientLocationData>();

            // GetRange copies the references, so the loop below writes straight into the location
            // objects the tab was built with.
            SaveList.AddRange(LocationList.GetRange(0, LocationList.Count));   // Copy to new list
            SaveList.Insert(0, (RecipientLocationData)LocationList[0].Clone());             // Take first to top again
            RecipientLocationData loc = null;

            try
            {
                // Each control is asked to save only when dirty, and the first control that
                // reports an error stops the save.
                if (availabilityForTonnage.Dirty)
                    availabilityForTonnage.SaveData(out error);
                if (!string.IsNullOrEmpty(error))
                    return false;
                if (availabilityForTimeBetweenFailure.Dirty)
                    availabilityForTimeBetweenFailure.SaveData(out error);
                if (!string.IsNullOrEmpty(error))
                    return false;
                if (screenPropertiesControl1.Dirty)
                    screenPropertiesControl1.SaveData(out error);
                if (!string.IsNullOrEmpty(error))
                    return false;

                // For each location, a dirty control replaces the matching field with null when
                // the control saved nothing, otherwise with the result of a separate Cloner.Clone
                // call. Fields of clean controls are left untouched, so values that differ between
                // locations survive the save.
                for (int i = 0; i < SaveList.Count; i++)
                {
                    loc = SaveList[i];

                    if (availabilityForTonnage.Dirty)
                    {
                        if (availabilityForTonnage.SavedData == null)
                            loc.AvailabilityDataTonnes = null;
                        else
                            loc.AvailabilityDataTonnes = (AvailabilityDataForLocation)Cloner.Clone(availabilityForTonnage.SavedData);

                    }
                    if (availabilityForTimeBetweenFailure.Dirty)
                    {
                        if (availabilityForTimeBetweenFailure.SavedData == null)
                            loc.AvailabilityDataTime = null;
                        else
                            loc.AvailabilityDataTime = (AvailabilityDataForLocation)Cloner.Clone(availabilityForTimeBetweenFailure.SavedData);

                    }
                    if (screenPropertiesControl1.Dirty)
                    {
                        if (screenPropertiesControl1.SavedData == null)
                            loc.Screen = null;
                        else
                            loc.Screen = (ScreenProperty )Cloner.Clone(screenPropertiesControl1.SavedData);

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from a cast or a clone, becomes the error text and
                // a failed save.
                error = ex.Message;
                return false;
            }
            return true;
        }

        public override void Paste(object dataObject)
        {
            // The cast throws if the object is not a RecipientLocationData.
            RecipientLocationData pLoc = (RecipientLocationData)dataObject; // pasted loc

            // Clone the current location and copy the pasted availability into it
            RecipientLocationData cloneLoc = (RecipientLocationData)LocationList[0].Clone();

            // Only the two availability settings come from the pasted location; the screen
            // settings stay those of the first selected location.
            cloneLoc.AvailabilityDataTonnes = (AvailabilityDataForLocation)Cloner.Clone(pLoc.AvailabilityDataTonnes); ;
            cloneLoc.AvailabilityDataTime = (AvailabilityDataForLocation)Cloner.Clone(pLoc.AvailabilityDataTime);

            List<RecipientLocationData> pastedList = new List<RecipientLocationData>();
            pastedList.Add(cloneLoc ); // create a list with one

            LoadData(pastedList, true); // Load in data

            // These flags must be set after LoadData, which ends by clearing dirty and every leaf
            // Tag. Marking both availability controls dirty makes SaveData write the pasted values
            // to all selected locations.
            availabilityForTonnage.Dirty = true;
            availabilityForTimeBetweenFailure.Dirty = true;
            screenPropertiesControl1.Tag = 1;
            dirty = true;
        }


        /// <summary>
        /// Rutin för att ladda in all data i fälten till ett eller flera objekt. Om de är olika blir fältet rödmarkerat.
        /// </summary>
        /// <param name="locList">Lista med laddas in</param>
        private void LoadData(List<RecipientLocationData> locList, bool paste)
        {
            RecipientLocationData lastLoc = null;
            RecipientLocationData loc = null;
            // Events are off while values are pushed into the controls, so ControlValueChanged
            // does not tag them or mark the tab dirty during the load.
            EnableEvents = false;
            availabilityForTonnage.Init(ModelData);
            availabilityForTimeBetweenFailure.Init(ModelData);
            screenPropertiesControl1.Init(ModelData);
            // The screen control is always loaded from the first location's screen, or from a new
            // ScreenProperty when that is null. An empty list throws here.
            ScreenProperty sProp = locList[0].Screen != null ? locList[0].Screen : new ScreenProperty();
            for (int i = 0; i < locList.Count; i++)
            {
                loc = locList[i];

                // A value counts as different when it is null while the first location's is not,
                // or when it is non-null and not IsEqual to it; two nulls count as equal. Example:
                // tonnage values A, A, B load A at index 0 and again at index 1; B then differs
                // from A and only colours the control, so A stays displayed.
                if (lastLoc != null && (loc.AvailabilityDataTonnes == null && lastLoc.AvailabilityDataTonnes != loc.AvailabilityDataTonnes ||
                    loc.AvailabilityDataTonnes != null && !loc.AvailabilityDataTonnes.IsEqual(lastLoc.AvailabilityDataTonnes)))
                    availabilityForTonnage.BackColor = ColorDifferent;
                else
                    availabilityForTonnage.LoadData(loc.AvailabilityDataTonnes);

                if (lastLoc != null && (loc.AvailabilityDataTime == null && lastLoc.AvailabilityDataTime != loc.AvailabilityDataTime ||
                    loc.AvailabilityDataTime != null && !loc.AvailabilityDataTime.IsEqual(lastLoc.AvailabilityDataTime)))
                    availabilityForTimeBetweenFailure.BackColor = ColorDifferent;
                else
                    availabilityForTimeBetweenFailure.LoadData(loc.AvailabilityDataTime);

                if (lastLoc != null && (loc.Screen == null && lastLoc.Screen != loc.Screen ||
                    loc.Screen != null && !loc.Screen.IsEqual(lastLoc.Screen)))
                    screenPropertiesControl1.BackColor = ColorDifferent;
                else
                    screenPropertiesControl1.LoadData( sProp );

                // lastLoc is set only on the first pass, so every later location is compared with
                // the first rather than with its neighbour.
                if (i == 0)
                    lastLoc = loc;
            }
            dirty = false;
            EnableEvents = true;
            ResetTAG(Controls);
        }

        /// <summary>
        /// Walks the control tree recursively. Only controls with no children have their Tag set to
        /// null; container Tags are left as they are.
        /// </summary>
        private void ResetTAG(Control.ControlCollection ctr)
        {
            foreach (Control control in ctr)
            {
                if (control.Controls.Count > 0)
                    ResetTAG(control.Controls);
                else
                    control.Tag = null;
            }
        }

        private static RecipientLocationData LocConverter(LocationData loc)
        {
            return (RecipientLocationData)loc;
        }

        /// <summary>
        /// True when the tab itself or any of the three child controls has unsaved changes.
        /// </summary>
        public override bool Dirty
        {
            get
            {
                return base.Dirty ||
                    availabilityForTonnage.Dirty ||
                    availabilityForTimeBetweenFailure.Dirty ||
                    screenPropertiesControl1.Dirty;
            }
            // The setter reaches only the base flag, so setting false does not clear the child
            // controls' own Dirty flags.
            set
            {
                base.Dirty = value;
            }
        }

        #region EventBlock

        private void ControlValueChanged(object sender, EventArgs e)
        {
            // Outside LoadData, a change tags the sending control with 1 and marks the tab dirty.
            if (EnableEvents)
            {
                ((Control)sender).Tag = 1;
                dirty = true;
            }
        }

        #endregion
    }
}
