/*
 * Shows and edits one loading transport alternative: the transport method, the destination and,
 * when the model settings ask for it, how the destination mine area is searched. LoadData only
 * stores the transport info, destinations and model data, and the Load handler later fills the
 * combo boxes from these and selects the stored values, so LoadData has to run before the control
 * loads. Edits go through ControlValueChanged, which marks the control dirty only after Load has
 * set enableEvents. SaveData writes the selections back and returns false with a message when
 * destinations are listed but none is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SimDataStorage;
using SyvoLia.Baseclasses;
using System.Diagnostics;
using MineSimulator.Dialog_boxes;

namespace MineSimulator.ActivityProperties
{
    /// <summary>
    /// User control for showing settings for loading transport activities, one transport alternative
    /// </summary>
    public partial class LoadingTransportAlternativeControl : UserControl
    {
        #region Class for transport method and image

        /// <summary>
        /// Class for holding transport method and the corresponding image
        /// </summary>
        private class TransportMethodInfo
        {
            #region Public fields

            /// <summary>
            /// Used to match the stored transport method when Load picks the preselected combo
            /// item, and copied into the saved data by SaveData.
            /// </summary>
            public TransportMethodEnum Type;
            public string Name = "";
            /// <summary>
            /// Drawn in place of text by the owner-drawn method combo box, and its size sets the
            /// item size in MeasureItem.
            /// </summary>
            public Bitmap Image = null;

            #endregion

            #region Private variables

            /// <summary>
            /// Set by comboBoxMethod_MeasureItem the first time this item is measured, so the image
            /// size is applied only on that first measurement.
            /// </summary>
            public bool SizeCalculated = false;

            #endregion
        
            #region Constructor

            /// <summary>
            /// Name is built from the enum value. For example, Loader gives
            /// "Transport_Loader_Name". Only Loader, Loader2Truck and Truck get an image, and Image
            /// stays null for any other value.
            /// </summary>
            public TransportMethodInfo(TransportMethodEnum type)
            {
                Type = type;
                Name = string.Format("Transport_{0}_Name", type);
                switch (Type)
                {
                    case TransportMethodEnum.Loader:
                        Image = new Bitmap(MineSim.LTMethod_Loader);
                        break;
                    case TransportMethodEnum.Loader2Truck:
                        Image = new Bitmap(MineSim.LTMethod_Loader_to_truck);
                        break;
                    case TransportMethodEnum.Truck:
                        Image = new Bitmap(MineSim.LTMethod_Truck);
                        break;
                }
            }
            #endregion

            #region Public methods

            /// <summary>
            /// Returns the name key, for example "Transport_Loader_Name", and not a translated
            /// text; the method combo box draws the image instead of this text.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }

            #endregion
        }

        #endregion

        #region Class for destination mine area search option

        /// <summary>
        /// Class for holding a destination mine area search option and its description
        /// </summary>
        public class DestinationMineAreaForLoadingInfo
        {
            public DestinationAreaLoadingSearchOptionEnum DestinationMineAreaSearchOption;

            public DestinationMineAreaForLoadingInfo(DestinationAreaLoadingSearchOptionEnum searchType)
            {
                DestinationMineAreaSearchOption = searchType;
            }

            /// <summary>
            /// Gives the text shown for each entry of the destination area combo box; any value
            /// other than the three listed options gives null.
            /// </summary>
            public override string ToString()
            {
                switch (DestinationMineAreaSearchOption)
                {
                    case DestinationAreaLoadingSearchOptionEnum.SearchAllMineAreas:
                        return "Destination can be in any mine area";
                    case DestinationAreaLoadingSearchOptionEnum.SearchSameMineAreAsSource:
                        return "Destination can be in the same mine area as this location";
                    case DestinationAreaLoadingSearchOptionEnum.SearchSpecificMineAreas:
                        return "Destination can be in any of the specified mine areas";
                    default:
                        return null;
                }
            }
        }

        #endregion

        #region Delegate

        /// <summary>
        /// Signature of RemovedEvent; the sender passed is this control.
        /// </summary>
        public delegate void RemovedDelegate(object sender, EventArgs e);

        #endregion

        #region Events

        /// <summary>
        /// Event for when the Remove button has been clicked
        /// </summary>
        public event RemovedDelegate RemovedEvent;

        /// <summary>
        /// Event for when any of the values have been changed in the user control
        /// </summary>
        public event DirtyDelegate DirtyChanged;

        #endregion

        #region Private variables

        /// <summary>
        /// Methods offered in the method combo box, one entry each in array order; left null by the
        /// parameterless constructor, in which case Load adds no methods.
        /// </summary>
        private TransportMethodEnum[] allowedMethods = null;

        #endregion

        #region Constructor

        public LoadingTransportAlternativeControl()
        {
            InitializeComponent();
        }

        public LoadingTransportAlternativeControl(TransportMethodEnum[] allowedMethods, int alt) :
            this()
        {
            this.allowedMethods = allowedMethods;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Load data to the user control
        /// </summary>
        /// <param name="modelData">The model data, if it is available</param>
        /// <param name="ltInfo">The transport data</param>
        /// <param name="destinations">The destinations to populate transport destination combobox with</param>
        public void LoadData(ModelDataHolder modelData, LoadingTransportInfo ltInfo, List<LocationData> destinations)
        {
            // These fields are only read later by the Load handler, which fills and preselects the
            // combo boxes; nothing is filled here.
            LtInfo = ltInfo;
            // The alternative number is zero-based, so 0 is shown as "Alt 1".
            labelAlt1OreLoading.Text = string.Format("Alt {0}", LtInfo.Alternative + 1);
            Destinations = destinations;
            ModelData = modelData;
            // Cleared straight on the field, so no DirtyChanged event is raised.
            dirty = false;
        }

        /// <summary>
        /// Save data
        /// </summary>
        /// <param name="error">Potential error</param>
        /// <returns>Whether saving was successful or not</returns>
        public bool SaveData(out string error)
        {
            error = null;

            // Expects a method to be selected, since its Type is read on the next lines.
            TransportMethodInfo info = (TransportMethodInfo)comboBoxMethod.SelectedItem;

            SavedData = LtInfo;

            SavedData.TransportMethod = info.Type;

            // With an empty destination list no error is reported and the stored destination stays
            // as it was; the error is only raised when destinations are listed but none is
            // selected.
            if (comboBoxDestination.Items.Count > 0)
            {
                LocationInfo info2 = (LocationInfo)comboBoxDestination.SelectedItem;
                if (info2 == null)
                {
                    // Errors are appended with a newline, and any text in error makes the method
                    // return false.
                    error += string.Format("Activity doesn't have any destination for {0} transport!\n", LtInfo.RockType);
                }
                else
                {
                    // For the special nearest-stockpile or recipient rows, DestinationType carries
                    // the choice and LocID comes from a LocationInfo built with null location
                    // data.
                    SavedData.TransportDestinationType = info2.DestinationType;
                    SavedData.TransportDestinationID = info2.LocID;
                }
            }

            // The area search settings are saved only when model data was given and the settings
            // show destination area details; otherwise they are left as loaded.
            if (ModelData != null)
            {
                switch (ModelData.Settings.LoadingTransportDetailsShown)
                {
                    case LoadingTransportDetailsShownEnum.Destination_Area:

                        DestinationMineAreaForLoadingInfo info3 = (DestinationMineAreaForLoadingInfo)comboBoxDestinationAreaSetting.SelectedItem;
                        // Unlike the method and destination, the search option and mine areas are
                        // written to LtInfo.
                        LtInfo.DestinationSearchOption = info3.DestinationMineAreaSearchOption;


                        if (info3.DestinationMineAreaSearchOption == DestinationAreaLoadingSearchOptionEnum.SearchSpecificMineAreas)
                        {
                            string mineAreasText = textBoxMineAreas.Text;
                            if (!String.IsNullOrEmpty(mineAreasText))
                            {
                                // A null result from the parser means the text could not be read
                                // as areas; the box is then reset to the "all" word and no area
                                // list is stored.
                                int[] areas = DataStorage.BuildAreaArray(mineAreasText);
                                if (areas == null)
                                {
                                    textBoxMineAreas.Text = MineSim.General_AllWord_Text;
                                    LtInfo.DestinationMineAreas = null;
                                }
                                else
                                {
                                    // Passing the areas through a HashSet drops repeats, so a
                                    // parsed array of 3, 3 and 5 is stored with 3 and 5 once each.
                                    LtInfo.DestinationMineAreas = new HashSet<int>(areas).ToList();
                                }
                            }
                            else
                            {
                                // Empty text is stored as a null list, the same result as text the
                                // parser rejects.
                                LtInfo.DestinationMineAreas = null;
                            }
                        }

                        break;
                }
            }

            return (string.IsNullOrEmpty(error));
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Whether the control has been edited or not
        /// </summary>
        public bool Dirty
        {
            get
            {
                return dirty;
            }
            // The setter raises DirtyChanged only once Load has finished and a listener is
            // attached; setting the same value again still raises it.
            set
            {
                dirty = value;
                if (enableEvents && DirtyChanged != null)
                {
                    DirtyChanged();
                }
            }
        }

        /// <summary>
        /// Alternative number, zero-based
        /// </summary>
        public int Alternative
        {
            get
            {
                return LtInfo.Alternative;
            }
            // Updates the label together with the stored number so they stay in step, for example
            // value 2 shows "Alt 3".
            set
            {
                LtInfo.Alternative = value;
                labelAlt1OreLoading.Text = string.Format("Alt {0}", LtInfo.Alternative + 1);
            }
        }

        /// <summary>
        /// Whether remove button is visible or not
        /// </summary>
        public bool AllowDelete
        {
            get
            {
                return (panelRemove.Visible);
            }
            set
            {
                // Only the panel holding the remove button is toggled; it starts hidden in the
                // designer.
                panelRemove.Visible = value;
            }
        }

        #endregion

        #region Private help methods

        /// <summary>
        /// Fill destination combobox
        /// </summary>
        /// <param name="locList">The list of possible destinations</param>
        private void FillDestinations(List<LocationData> locList)
        {
            // Rows are added after any items already in the combo box; Load is the only caller
            // shown.
            comboBoxDestination.SuspendLayout();
            if (locList != null)
            {
                // Check if list contains any stockpiles, and if so, add a special row
                // for stockpile as destination

                bool anyStockpiles = false;
                bool anyRecipientLocations = false;
                List<LocationInfo> locationList = new List<LocationInfo>();

                if (locList != null)
                {
                    // Silo locations count as stockpiles and enable the nearest-stockpile row.
                    anyStockpiles = locList.Any(o => o is SiloLocationData);
                    // Recipient locations and top transfer passes enable the nearest-recipient
                    // row.
                    anyRecipientLocations = locList.Any(o => o is RecipientLocationData || o is TopTransferPassData); // if any crushers, waste pockets or transferpasses
                }

                int preSelectedIndex = 0;
                // Add all destinations
                for (int j = 0; j < locList.Count; j++)
                {
                    locationList.Add(new LocationInfo(locList[j]));
                }

                // Concrete locations come first in list order, so their combo index equals their
                // index in locList.
                comboBoxDestination.Items.AddRange(locationList.ToArray());
                if (LtInfo.TransportDestinationType == DestinationEnum.Location)   // Location (not special destinations)
                {
                    // FindIndex gives -1 when the stored ID is not in the list, which leaves the
                    // destination combo box with no selection.
                    preSelectedIndex = locationList.FindIndex(li => li.LocID == LtInfo.TransportDestinationID);
                    comboBoxDestination.SelectedIndex = preSelectedIndex;
                }

                // Special rows follow in a fixed order: nearest stockpile, nearest stockpile or
                // recipient, nearest recipient. With three locations and one silo, index 3 is
                // nearest stockpile and index 4 is nearest stockpile or recipient.
                if (anyStockpiles)     // If list contains any stockpiles, add the special row, by which the simulator will search for nearest stockpile
                {
                    comboBoxDestination.Items.Add(new LocationInfo(DestinationEnum.AnyNearestStockpile, null));
                    if (LtInfo.TransportDestinationType == DestinationEnum.AnyNearestStockpile)
                    {
                        // Selecting Count - 1 right after the add picks the row just added,
                        // because it is the last item at that moment.
                        comboBoxDestination.SelectedIndex = comboBoxDestination.Items.Count - 1;
                    }
                }

                if (anyStockpiles || anyRecipientLocations) // Add nearest stockpile or crusher
                {
                    comboBoxDestination.Items.Add(new LocationInfo(DestinationEnum.AnyNearestStockpileOrRecipentLocation, null));
                    if (LtInfo.TransportDestinationType == DestinationEnum.AnyNearestStockpileOrRecipentLocation)
                    {
                        comboBoxDestination.SelectedIndex = comboBoxDestination.Items.Count - 1;
                    }
                }

                if (anyRecipientLocations)          // Add nearest crusher/waste pocket/transferpass
                {
                    comboBoxDestination.Items.Add(new LocationInfo(DestinationEnum.AnyNearestRecipientLocation, null));
                    if (LtInfo.TransportDestinationType == DestinationEnum.AnyNearestRecipientLocation)
                    {
                        comboBoxDestination.SelectedIndex = comboBoxDestination.Items.Count - 1;
                    }
                }
            }
            comboBoxDestination.ResumeLayout();
        }


        #endregion

        #region Events

        /// <summary>
        /// Generic event for any changes
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            // Before Load sets enableEvents, selections made while filling the controls do not
            // mark the control dirty.
            if (enableEvents)
            {
                Dirty = true;
            }
        }

        /// <summary>
        /// Method for drawing method combobox items
        /// </summary>
        private void comboBoxMethod_DrawItem(object sender, DrawItemEventArgs e)
        {

            // Draw the background of the ListBox control for each item.
            e.DrawBackground();

            // Index is negative when there is no item to draw, for example for an empty selection,
            // so only the background is drawn.
            if (e.Index >= 0)
            {
                TransportMethodInfo info = (TransportMethodInfo)comboBoxMethod.Items[e.Index];
                Rectangle rect = e.Bounds;
                // The image is never stretched wider than itself: with 108-pixel bounds and an
                // 80-pixel image the width becomes 80, and 76 after the 2-pixel inset on each
                // side.
                if (info.Image.Width < rect.Width)
                {
                    rect.Width = info.Image.Width;
                }
                // Draw two pixels inside the bounds, to get some extra space
                rect.Inflate(-2, -2);
                e.Graphics.DrawImage(info.Image, rect);
            }
        }

        /// <summary>
        /// Load event
        /// </summary>
        private void LoadingTransportAlternativeControl_Load(object sender, EventArgs e)
        {
            try
            {
                if (allowedMethods != null)
                {
                    // Each allowed method becomes one combo item with its image, in array order.
                    for (int j = 0; j < allowedMethods.Length; j++)
                    {
                        comboBoxMethod.Items.Add(new TransportMethodInfo(allowedMethods[j]));
                    }
                }
                // The three area search options are offered only when the model settings show
                // destination area details; otherwise the area combo box stays empty.
                if (ModelData != null)
                {
                    switch (ModelData.Settings.LoadingTransportDetailsShown)
                    {
                        case LoadingTransportDetailsShownEnum.Destination_Area:
                            // Add DestinationMineAreaForLoadingInfo to combobox
                            comboBoxDestinationAreaSetting.Items.Add(new DestinationMineAreaForLoadingInfo(DestinationAreaLoadingSearchOptionEnum.SearchAllMineAreas));
                            comboBoxDestinationAreaSetting.Items.Add(new DestinationMineAreaForLoadingInfo(DestinationAreaLoadingSearchOptionEnum.SearchSameMineAreAsSource));
                            comboBoxDestinationAreaSetting.Items.Add(new DestinationMineAreaForLoadingInfo(DestinationAreaLoadingSearchOptionEnum.SearchSpecificMineAreas));
                            break;
                    }
                }

                // Runs after the method list is built and before the method is selected; any
                // selection set here fires handlers, but enableEvents is still false so nothing is
                // marked dirty.
                FillDestinations(Destinations);

                // Select predefined method
                foreach (TransportMethodInfo tmi in comboBoxMethod.Items)
                {
                    // The first item whose type equals the stored method is selected; if none
                    // matches, the method combo box stays unselected.
                    if (tmi.Type == LtInfo.TransportMethod)
                    {
                        comboBoxMethod.SelectedItem = tmi;
                        break;
                    }
                }

                string text;
                // ModelData is read here without a null check; any exception in this block ends in
                // the empty catch below, so the rest of the preselection is skipped.
                switch (ModelData.Settings.LoadingTransportDetailsShown)
                {
                    case LoadingTransportDetailsShownEnum.Destination_Area:
                        for (int j = 0; j < comboBoxDestinationAreaSetting.Items.Count; j++)
                        {
                            // Selecting the matching option fires its handler, which shows or
                            // hides the mine areas text box.
                            if (((DestinationMineAreaForLoadingInfo)(comboBoxDestinationAreaSetting.Items[j])).DestinationMineAreaSearchOption == LtInfo.DestinationSearchOption)
                            {
                                comboBoxDestinationAreaSetting.SelectedIndex = j;
                                break;
                            }
                        }

                        if (LtInfo.DestinationSearchOption == DestinationAreaLoadingSearchOptionEnum.SearchSpecificMineAreas)
                        {
                            // A null area list, or areas the string builder returns null for, is
                            // shown as the "all" word.
                            text = LtInfo.DestinationMineAreas == null ? null : DataStorage.BuildAreaString(LtInfo.DestinationMineAreas.ToArray());

                            if (text == null)
                            {
                                textBoxMineAreas.Text = MineSim.General_AllWord_Text;
                            }
                            else
                            {
                                textBoxMineAreas.Text = text;
                            }
                        }

                        break;
                }
            }
            catch { }   // Error while creating form

            // Set after the try block, so events are turned on and dirty is cleared whether or not
            // loading threw.
            enableEvents = true;
            dirty = false;
        }

        /// <summary>
        /// Destination mine area setting was changed
        /// </summary>
        private void comboBoxDestinationAreaSetting_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A negative index means no option is selected, in which case visibility and text are
            // left alone.
            if (comboBoxDestinationAreaSetting.SelectedIndex >= 0)
            {
                DestinationMineAreaForLoadingInfo dmfl = (DestinationMineAreaForLoadingInfo)comboBoxDestinationAreaSetting.SelectedItem;
                switch (dmfl.DestinationMineAreaSearchOption)
                {
                    case DestinationAreaLoadingSearchOptionEnum.SearchSpecificMineAreas:
                        // The mine areas box is shown only for the specific-areas option and
                        // hidden for all others.
                        textBoxMineAreas.Visible = true;
                        break;
                    default:
                        textBoxMineAreas.Visible = false;
                        break;
                }
                if (String.IsNullOrEmpty(textBoxMineAreas.Text))
                {
                    // Filling an empty box with the "all" word fires TextChanged, which goes
                    // through ControlValueChanged.
                    textBoxMineAreas.Text = MineSim.General_AllWord_Text;
                }
            }
            ControlValueChanged(sender, e);
        }

        /// <summary>
        /// Destination was changed
        /// </summary>
        private void comboBoxDestination_SelectedIndexChanged(object sender, EventArgs e)
        {
            LocationInfo info = (LocationInfo)comboBoxDestination.SelectedItem;
            // A concrete location disables the area settings panel; special nearest-destination
            // rows, or no selection, enable it.
            if (info != null && info.DestinationType == DestinationEnum.Location)
            {
                panelDestinationArea.Enabled = false;
            }
            else
            {
                panelDestinationArea.Enabled = true;
            }

            ControlValueChanged(sender, e);
        }

        /// <summary>
        /// Method was changed
        /// </summary>
        private void comboBoxMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlValueChanged(sender, e);
        }

        /// <summary>
        /// Mine areas text was changed
        /// </summary>
        private void textBoxMineAreas_TextChanged(object sender, EventArgs e)
        {
            ControlValueChanged(sender, e);
        }

        /// <summary>
        /// Method that calculates drop down items height
        /// </summary>
        private void comboBoxMethod_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // With the combo box owner-drawn at variable height, each item's size comes from its
            // image.
            TransportMethodInfo info = (TransportMethodInfo)comboBoxMethod.Items[e.Index];
            if (!info.SizeCalculated)
            {
                info.SizeCalculated = true;
                // Adds 4 pixels of height and 2 of width around the image, so a 40-pixel-high
                // image gives a 44-pixel item.
                e.ItemHeight = 4 + info.Image.Height;
                e.ItemWidth = 2 + info.Image.Width;
            }
        }

        /// <summary>
        /// More options button was clicked.
        /// Open LTSettingsForm for TransportActivities (that supports it)
        /// </summary>
        private void buttonMoreOptions_Click(object sender, EventArgs e)
        {
            // The settings form is given LtInfo, so its method is set to the currently selected
            // one for the dialog and restored to the previous value afterwards.
            TransportMethodInfo info = (TransportMethodInfo)comboBoxMethod.SelectedItem;

            TransportMethodEnum oldType = LtInfo.TransportMethod;
            LtInfo.TransportMethod = info.Type;

            // No location data is passed to the settings form.
            LTsettingsForm form = new LTsettingsForm(ModelData, null, LtInfo);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // Dirty is set only when the dialog ends with OK and reports changes; the button's
                // Tag is set to 1 at the same time.
                if (form.Dirty)
                {
                    ((Button)sender).Tag = 1;
                    Dirty = true;
                }
            }

            // The restore runs whatever the dialog result, so only SaveData stores the method
            // choice.
            LtInfo.TransportMethod = oldType;
        }

        /// <summary>
        /// Remove button was clicked
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // The control does not remove itself; after the user confirms, it raises RemovedEvent
            // and leaves removal to the listener.
            if (MessageBox.Show(this, "Do you want to remove this transport alternative?", "Remove option", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (RemovedEvent != null)
                {
                    RemovedEvent(this, new EventArgs());
                }
            }
        }

        #endregion

        #region Public fields

        /// <summary>
        /// The transport data
        /// </summary>
        public LoadingTransportInfo SavedData;

        #endregion

        #region Private variables

        /// <summary>
        /// False until Load finishes, which keeps the fill-in selections made during Load from
        /// setting Dirty or raising DirtyChanged.
        /// </summary>
        private bool enableEvents = false;
        private bool dirty = false;

        /// <summary>
        /// May be null; SaveData then skips the area settings.
        /// </summary>
        protected ModelDataHolder ModelData = null;
        private List<LocationData> Destinations = null;
        /// <summary>
        /// Set by LoadData and read by Load, SaveData, the Alternative property and the settings
        /// dialog, so it must be set before the control loads.
        /// </summary>
        public LoadingTransportInfo LtInfo;

        #endregion
    }
}
