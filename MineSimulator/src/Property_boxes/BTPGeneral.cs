/*
 * Shows one set of general loading-bay settings for one or more locations at once and writes the
 * edited values back to all of them. The constructor casts each location to BTPData, and LoadData
 * fills the controls from the first location, colouring a control where a later location differs
 * from the first. A non-null Tag on a leaf control marks it as edited: ControlValueChanged sets it
 * while EnableEvents is on, LoadData clears it through ResetTAG, and SaveData writes only tagged
 * or dirty fields into every location. Paste loads copied values and tags the affected fields so
 * the next SaveData applies them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.Property_boxes
{
    public partial class BTPGeneral : PropertyTab
    {
        #region Fields

        /// <summary>
        /// Holds the locations being edited, in the order given; index 0 is the baseline that
        /// LoadData compares the others with.
        /// </summary>
        private readonly List<BTPData> LocationList;

        /// <summary>
        /// Background colour used to flag a control whose locations hold differing values.
        /// </summary>
        private Color ColorDifferent = DataStorage.ColorDifferent;

        #endregion

        #region Constructors

        /// <summary>
        /// Init runs before LocationList is assigned and LoadData runs last, so the controls are
        /// styled before values are loaded and edit marks are cleared.
        /// </summary>
        public BTPGeneral(List<LocationData> locList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.General, modelData)
        {
            InitializeComponent();

            Init();
            this.LocationList = locList.ConvertAll(LocConverter);
            LoadData(this.LocationList, false);
        }

        #endregion

        #region Methods

        private void Init()
        {
            this.Caption = MineSim.LoadingBayAdvanced_Caption;

            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
            this.Visible = true;
        }

        /// <summary>
        /// Copies every edited field to each location, and returns false with error set if the
        /// availability control reports an error or any step throws.
        /// </summary>
        public override bool SaveData(out string error)
        {
            error = "";

            List<BTPData> locList = new List<BTPData>();
            // GetRange over the full count copies the list's element references, so writes to the
            // entries after the inserted clone reach the same objects that LocationList holds.
            locList.AddRange(this.LocationList.GetRange(0, this.LocationList.Count));
            // First store all changes to be made to all locations
            locList.Insert(0, (BTPData)this.LocationList[0].Clone());

            BTPData loc = null;

            try
            {
                // The availability control saves first so that its SavedData is ready for the loop
                // below; an error it reports stops all writes.
                if (this.availabilityForLocationControl1.Dirty)
                {
                    this.availabilityForLocationControl1.SaveData(out error);
                }

                if (this.receiveConfigurationControl1.Dirty)
                {
                    // The receive control is tracked by its Dirty flag, so it is tagged here to
                    // let the loop use the same Tag check as the other fields.
                    this.receiveConfigurationControl1.Tag = 1;
                }

                if (this.loadingTransportCollectControl1.Dirty)
                {
                    this.loadingTransportCollectControl1.SaveData();
                }

                if (string.IsNullOrEmpty(error))
                {
                    // Each field is written only when its control is tagged or dirty, so fields
                    // the user left alone keep each location's own value, even where the locations
                    // differed.
                    for (int i = 0; i < locList.Count; i++)
                    {
                        loc = locList[i];
                        
                        if (this.textBoxMineArea.Tag != null)
                        {
                            loc.Area = Convert.ToInt32(this.textBoxMineArea.Value);
                        }

                        if (this.availabilityForLocationControl1.Dirty)
                        {
                            if (this.availabilityForLocationControl1.SavedData == null)
                            {
                                loc.AvailabilityDataTonnes = null;
                            }
                            else
                            {
                                loc.AvailabilityDataTonnes = (AvailabilityDataForLocation)Cloner.Clone(this.availabilityForLocationControl1.SavedData);
                            }
                        }

                        if (comboBoxShiftSchedule.Tag != null)
                        {
                            // Reads the currently selected item; with no selection the index is
                            // -1, the indexer throws, and the catch turns that into a false
                            // return.
                            ShiftScheduleInfo ssi = (ShiftScheduleInfo)comboBoxShiftSchedule.Items[comboBoxShiftSchedule.SelectedIndex];

                            loc.ShiftScheduleGUID = ssi.GUID;
                        }

                        if (this.textBoxExtraLoadingTime.Tag != null)
                        {
                            loc.ExtraLoadingTimeInSeconds = Convert.ToInt32(this.textBoxExtraLoadingTime.Value);
                        }

                        if (this.receiveConfigurationControl1.Tag != null)
                        {
                            loc.ReceiveSettings.ReceiveConfigurations = (ReceiveConfigurationList)Cloner.Clone(this.receiveConfigurationControl1.ReceiveSettings.ReceiveConfigurations);
                            loc.ReceiveSettings.ReceiveMode = this.receiveConfigurationControl1.ReceiveSettings.ReceiveMode;
                        }

                        if (this.loadingTransportCollectControl1.Dirty)
                        {
                            loc.LTSettings = (LTStatisticSettings)Cloner.Clone(this.loadingTransportCollectControl1.SavedData);
                        }
                    }                    
                }
                else
                {
                    // Rethrown so that the single catch below handles reported and unexpected
                    // errors the same way.
                    throw new Exception(error);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts from a clone of the first location so that fields not pasted keep its values,
        /// then takes the availability, L/T settings and shift schedule from the copied object.
        /// </summary>
        public override void Paste(object dataObject)
        {
            BTPData copiedObject = (BTPData)dataObject;
            BTPData currObject = (BTPData)this.LocationList[0].Clone();

            currObject.AvailabilityDataTonnes = (AvailabilityDataForLocation)Cloner.Clone(copiedObject.AvailabilityDataTonnes);
            currObject.LTSettings = (LTStatisticSettings)Cloner.Clone(copiedObject.LTSettings);
            currObject.ShiftScheduleGUID = copiedObject.ShiftScheduleGUID;

            List<BTPData> locList = new List<BTPData>();
            locList.Add(currObject);
            LoadData(locList, true);

            // These marks must come after LoadData, because LoadData resets dirty and clears tags
            // through ResetTAG; they make SaveData write the three pasted fields to every
            // location.
            this.availabilityForLocationControl1.Dirty = true;
            this.loadingTransportCollectControl1.Dirty = true;
            this.comboBoxShiftSchedule.Tag = 1;

            this.dirty = true;
        }

        /// <summary>
        /// Fills the controls from locList with events turned off, so that ControlValueChanged tags
        /// nothing while values are being loaded.
        /// </summary>
        private void LoadData(List<BTPData> locList, bool paste)
        {
            BTPData first = null, loc = null;

            this.EnableEvents = false;
            this.availabilityForLocationControl1.Init(this.ModelData);

            for(int i = 0; i < locList.Count; i++)
            {
                loc = locList[i];

                #region Mine area

                // For example, areas 3, 3 and 5 load 3 twice, and the third only colours the box,
                // which keeps showing 3.
                if (first != null && first.Area != loc.Area)
                {
                    this.textBoxMineArea.BackColor = ColorDifferent;
                }
                else
                {
                    this.textBoxMineArea.Value = loc.Area;
                }

                #endregion

                #region Availability

                // A null availability on this location counts as different unless the first
                // location's is null too; otherwise IsEqual decides.
                if (first != null &&
                    ((loc.AvailabilityDataTonnes == null && first.AvailabilityDataTonnes != loc.AvailabilityDataTonnes) ||
                    (loc.AvailabilityDataTonnes != null && !loc.AvailabilityDataTonnes.IsEqual(first.AvailabilityDataTonnes))))
                {
                    this.availabilityForLocationControl1.BackColor = ColorDifferent;
                }
                else
                {
                    this.availabilityForLocationControl1.LoadData(loc.AvailabilityDataTonnes);
                }                

                #endregion

                #region Shift

                if (first != null && !first.ShiftScheduleGUID.Equals(loc.ShiftScheduleGUID))
                {
                    this.comboBoxShiftSchedule.BackColor = ColorDifferent;
                }
                else
                {
                    // Only the first location selects a combo item, found by GUID; if no item
                    // matches, the selection is left as it was.
                    if (first == null)
                    {
                        for (int j = 0; j < this.comboBoxShiftSchedule.Items.Count; j++)
                        {
                            ShiftScheduleInfo ssi = (ShiftScheduleInfo)this.comboBoxShiftSchedule.Items[j];

                            if (ssi.GUID.Equals(loc.ShiftScheduleGUID))
                            {
                                this.comboBoxShiftSchedule.SelectedIndex = j;
                                break;
                            }
                        }
                    }
                }

                #endregion

                #region Extra loading time / fill

                if (first != null && first.ExtraLoadingTimeInSeconds != loc.ExtraLoadingTimeInSeconds)
                {
                    textBoxExtraLoadingTime.BackColor = ColorDifferent;
                }
                else
                {
                    if (first == null)
                    {
                        this.textBoxExtraLoadingTime.Value = loc.ExtraLoadingTimeInSeconds;
                    }
                }

                #endregion

                #region Receive configuration

                // A null receive configuration on the first location is compared by reference;
                // otherwise Equals decides.
                if (first != null &&
                    ((first.ReceiveSettings.ReceiveConfigurations == null &&
                    first.ReceiveSettings.ReceiveConfigurations != loc.ReceiveSettings.ReceiveConfigurations) ||
                    (first.ReceiveSettings.ReceiveConfigurations != null &&
                    !first.ReceiveSettings.ReceiveConfigurations.Equals(loc.ReceiveSettings.ReceiveConfigurations))))
                {
                    this.receiveConfigurationControl1.BackColor = ColorDifferent;
                }
                else
                {
                    if (first == null)
                    {
                        this.receiveConfigurationControl1.LoadData(this.ModelData, loc.ReceiveSettings);
                    }
                }

                #endregion

                #region L/T settings

                // Matching L/T settings are reloaded for every location, as area and availability
                // are, while shift, extra time and receive settings load only from the first.
                if (first != null && !first.LTSettings.IsEqual(loc.LTSettings))
                {
                    this.loadingTransportCollectControl1.BackColor = ColorDifferent;
                }
                else
                {
                    this.loadingTransportCollectControl1.LoadData(loc.LTSettings);
                }

                #endregion

                // first is set only after index 0 is processed, so every check above loads the
                // first location's values and uses them as the baseline for the rest.
                if (i == 0)
                {
                    first = loc;
                }
            }

            this.dirty = false;
            this.EnableEvents = true;

            // Clears the edit marks last so that the values just loaded do not count as user
            // edits.
            this.ResetTAG(this.Controls);
        }

        /// <summary>
        /// Recurses into containers and clears Tag only on controls without children, so a
        /// container keeps its own Tag.
        /// </summary>
        private void ResetTAG(Control.ControlCollection ctr)
        {
            foreach (Control obj in ctr)
            {
                if (obj.Controls.Count > 0)
                    ResetTAG(obj.Controls);
                else
                    obj.Tag = null;
            }
        }

        private static BTPData LocConverter(LocationData loc)
        {
            return (BTPData)loc;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Also reports edits held inside the three composite controls; the setter changes only the
        /// base flag, so the getter can stay true after it is set to false.
        /// </summary>
        public override bool Dirty
        {
            get
            {
                return base.Dirty ||
                    this.availabilityForLocationControl1.Dirty ||
                    this.receiveConfigurationControl1.Dirty ||
                    this.loadingTransportCollectControl1.Dirty;
            }
            set
            {
                base.Dirty = value;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Wired to TextChanged of the numeric edit boxes; the Tag it sets is what SaveData checks
        /// before writing that field.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (this.EnableEvents)
            {
                ((Control)sender).Tag = 1;
                this.dirty = true;
            }
        }

        #endregion        
    }
}
