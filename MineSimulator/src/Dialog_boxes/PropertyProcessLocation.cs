/*
 * Shows a property dialog for one or more process locations: name, mine area, input and output
 * rock settings, an in/out tonnage factor, per-pass input maximum capacities and per-pass output
 * destinations. The constructor converts the given locations, Init builds the destination list,
 * then LoadData fills the controls from them. Edits raise change handlers that set a control's Tag
 * and the dirty flag. On OK, or on Yes in Cancel's save prompt, SaveData writes back only the
 * fields whose Tag is set. The two grids and the rock controls resize panelOther, and SetHeight
 * then recomputes the form height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using SyvoLia;
using SyvoLia.Baseclasses;
using Cloner = SyvoLia.Baseclasses.Cloner;
using SimCore;
using SimDataStorage;


namespace MineSimulator.Dialog_boxes
{
    public class PropertyProcessLocation : Form
    {
        private const int MaximumHeight = 500;

        /// <summary>
        /// Locations being edited, in the order given; index 0 provides the values loaded into the
        /// controls and is left out of the destination list.
        /// </summary>
        private List<ProcessLocationData> LocationList;
        /// <summary>
        /// Called after a successful save, but only when Dirty is true.
        /// </summary>
        private DirtyDelegate DirtyCallback;
        /// <summary>
        /// Height of panelCommon's content: panelOther's bottom plus an 8-pixel margin. It is
        /// recomputed whenever panelOther moves or grows.
        /// </summary>
        private int MinLeftHeight;
        /// <summary>
        /// Form height beyond MinLeftHeight, captured once in Init; SetHeight adds it back so the
        /// buttons keep their distance below the panel.
        /// </summary>
        private int ExtraHeight;
        private bool dirty;
        /// <summary>
        /// Cleared while grids are filled from code, so the CellChanged handlers ignore those
        /// writes.
        /// </summary>
        private bool EnableDirtyFlag = true;
        /// <summary>
        /// Destination per output pass, indexed like the output grid's data rows; Guid.Empty means
        /// no destination is chosen.
        /// </summary>
        private Guid[] OutputLocationIDs;
        /// <summary>
        /// Settings object taken from rockAmountInput in LoadData; capacity cell edits are written
        /// into it.
        /// </summary>
        private RockAmountSettings MaximumInputCapacitySettings;

        private Color ColorDifferent = DataStorage.ColorDifferent;

        //all locations which are stock piles
        private SortedDictionary<string, string> locations = new SortedDictionary<string, string>();

        // loaded in MainMemory
        protected ModelDataHolder ModelData;

        private System.Windows.Forms.Panel panelOther;
        private NETFlexGrid.NETFlexGrid netFlexGridInputMaximumCapacities;
        private System.Windows.Forms.Label labelInputMaxCapacity;
        private System.Windows.Forms.Label labelOutputLocations;
        private NETFlexGrid.NETFlexGrid netFlexGridOutputLocations;
        private ExtendedPanel.ExtendedPanel panelCommon;
        private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelMineArea;
        private MineSimulator.Controls.RockAmountControl rockAmountInput;
        private System.Windows.Forms.Label labelInputSide;
        private MineSimulator.Controls.RockAmountControl rockAmountOutput;
        private System.Windows.Forms.Label labelOutputSide;
        private C1.Win.C1Input.C1NumericEdit textBoxInOutTonFactor;
        private System.Windows.Forms.Label labelInputFactor;
        private System.Windows.Forms.Label labelOutText;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.Container components = null;


        #region Some main functions

        /// <summary>
        /// ModelData and LocationList must be set before Init, which reads both; LoadData must run
        /// after Init, because it resets the Tags and the height that Init's setup depends on.
        /// </summary>
        public PropertyProcessLocation(List<LocationData> locList, DirtyDelegate dirtyCallback, ModelDataHolder modelData)
        {
            InitializeComponent();

            ModelData = modelData;

            DirtyCallback = dirtyCallback;

            // get basis information for conversion between lists
            LocationList = locList.ConvertAll(LocConverter);

            //init this panel
            Init();

            //load the data
            LoadData(LocationList);

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion


        #region private functions

        /// <summary>
        /// Colors the dialog, captures the height baseline, and builds the DataMap for the
        /// output-location column. Each map key is a three-digit index followed by the location ID;
        /// for example, index 7 gives "007" followed by the ID. The map holds every destination
        /// except LocationList[0], which must exist.
        /// </summary>
        private void Init()
        {

            // set the right colors of the dialog
            this.BackColor = DataStorage.Instance.BackgroundColor;
            panelCommon.BackColor = DataStorage.Instance.FrameBackgroundColor;

            //init some variables
            MinLeftHeight = panelOther.Bottom + 8;
            // The form's height at this point, minus the panel's height, fixes the margin that
            // SetHeight adds back.
            ExtraHeight = this.Height - MinLeftHeight;

            //gives list of all locations
            List<LocationData> locs = ModelData.Layout.GetDestinations(false);
            for (int index = 0; index < locs.Count; index++)
            {
                if (locs[index] != LocationList[0])
                    locations.Add(string.Format("{0:000}{1}", index, locs[index].ID), locs[index].Name);
            }

            netFlexGridOutputLocations.Cols[1].DataType = typeof(string);
            netFlexGridOutputLocations.Cols[1].DataMap = locations;


            // set all side label properly
            labelInputFactor.Text = string.Format("One (1) {0} in gives", ModelData.Settings.TonString);
            labelOutText.Text = string.Format("{0} out", ModelData.Settings.TonString);


            // if the icon file is loaded, then use it for all element
            if (DataStorage.DialogIcon != null)
                this.Icon = DataStorage.DialogIcon;
        }

        /// <summary>
        /// Loads the data into the current window
        /// </summary>
        /// <param name="locList">The list of locations to load</param>
        private void LoadData(List<ProcessLocationData> locList)
        {
            // When several locations are selected, the first one's values fill the controls. A
            // later location whose value differs from the first leaves the control's value alone
            // and colors it ColorDifferent. For example, with names "A", "A", "B", the box shows
            // "A" and turns colored at the third entry. Rock settings and output IDs come only
            // from the first location.
            ProcessLocationData firstLoc = null;
            ProcessLocationData loc = null;

            //load the data
            //if there are several locations, then mark all the different controls
            //this is for showing that the orginal data should not change
            for (int i = 0; i < locList.Count; i++)
            {
                loc = locList[i];

                // load location name
                if (firstLoc != null && firstLoc.Name != loc.Name)
                    textBoxName.BackColor = ColorDifferent;
                else
                    textBoxName.Text = loc.Name;

                if (firstLoc != null && firstLoc.Area != loc.Area)
                    textBoxMineArea.BackColor = ColorDifferent;
                else
                    textBoxMineArea.Value = loc.Area;

                if (firstLoc == null)
                {
                    rockAmountInput.LoadData(loc.InputRock);
                    MaximumInputCapacitySettings = rockAmountInput.TheSettings;

                    if (loc.OutputLocationIDs != null)
                        OutputLocationIDs = (Guid[])loc.OutputLocationIDs.Clone();

                    rockAmountOutput.LoadData(loc.OutputRock);
                }

                if (firstLoc != null && firstLoc.InOutFactor != loc.InOutFactor)
                    textBoxInOutTonFactor.BackColor = ColorDifferent;
                else
                    textBoxInOutTonFactor.Value = loc.InOutFactor;

                if (i == 0)
                    firstLoc = loc;
            }

            // Setting Text and Value above fires the change handlers, so the dirty flag and the
            // Tags are cleared here; otherwise every field would count as edited.
            this.dirty = false;

            //clear all the TAG
            this.ResetTAG(this.Controls);

            //set the correct heights for this window
            SetHeight();
        }

        /// <summary>
        /// Returns false with the exception message in error if a check or a conversion throws. A
        /// field is written only when its control's Tag is set, so fields the user did not touch
        /// keep each location's own value.
        /// </summary>
        private bool SaveData(out string error)
        {
            error = "";

            List<ProcessLocationData> locList = new List<ProcessLocationData>();
            locList.AddRange(LocationList.GetRange(0, LocationList.Count));
            locList.Insert(0, (ProcessLocationData)LocationList[0].Clone());

            ProcessLocationData loc = null;

            try
            {
                // save name
                string newName = "";
                // The name is checked once, before the loop, and only if it was edited.
                if (textBoxName.Tag != null)
                {
                    if (!CHelper.Instance.CheckString(textBoxName.Text))
                        throw new Exception("Location name is invalid!");

                    newName = textBoxName.Text;
                }

                for (int i = 0; i < locList.Count; i++)
                {
                    loc = locList[i];

                    // save location name
                    if (textBoxName.Tag != null)
                    {
                        // A single location gets the typed name. Otherwise each location gets the
                        // typed name plus "-" and its position i in locList, e.g. "Crusher-1" for
                        // i = 1.
                        if (LocationList.Count == 1)
                            loc.Name = newName;
                        else loc.Name = string.Format("{0}-{1}", newName, i);
                    }

                    if (textBoxMineArea.Tag != null)
                        loc.Area = Convert.ToInt32(textBoxMineArea.Value);


                    // A capacity edit marks only the grid's Tag, so it also triggers the copy of
                    // the input rock settings, which contain the capacities.
                    if (rockAmountInput.Dirty || netFlexGridInputMaximumCapacities.Tag != null)
                        loc.InputRock = (RockAmountSettings)Cloner.Clone(rockAmountInput.TheSettings);

                    if (rockAmountOutput.Dirty)
                        loc.OutputRock = (RockAmountSettings)Cloner.Clone(rockAmountOutput.TheSettings);


                    // The output control's Tag is set by
                    // rockAmountOutput_RockTypeCountChangedEvent whenever the output pass count
                    // changes.
                    if (rockAmountOutput.Tag != null)
                        loc.OutputLocationIDs = (Guid[])Cloner.Clone(OutputLocationIDs);


                    if (textBoxInOutTonFactor.Tag != null)
                        loc.InOutFactor = Convert.ToDouble(textBoxInOutTonFactor.Value);
                }
            }
            catch (Exception ex)
            {
                // The caller shows this message and keeps the dialog open.
                error = ex.Message;
                return false;
            }

            // see if the external world knows about the changes
            if (Dirty && DirtyCallback != null)
                DirtyCallback();

            return true;
        }

        /// <summary>
        /// Adjust the height to fit grid
        /// </summary>
        private void SetHeight()
        {
            // so the internal panel will be resized
            panelCommon.Height = MinLeftHeight;
            // The panel shrinks to its minimum first, so the form height is always derived from
            // MinLeftHeight and never from the panel's old size.
            this.Height = MinLeftHeight + ExtraHeight;
        }

        /// <summary>
        /// Prints the Maximum Capacity Table
        /// </summary>
        private void PrintMaximumAmountTable(RockAmountSettings ras)
        {
            // Cleared for the refill so CellChanged does not treat these writes as user edits; it
            // is set again at the end.
            EnableDirtyFlag = false;

            Row row = null;
            // Keeps only the header row, so data row r maps to pass r - 1.
            netFlexGridInputMaximumCapacities.Rows.Count = 1;

            int x = 0;
            for (x = 0; x < ras.NumberOfRockTypes; x++)
            {
                row = netFlexGridInputMaximumCapacities.Rows.Add();

                row[0] = string.Format("Pass {0}", x + 1);

                // Negative capacities are shown as stored; other values are converted from kilos
                // to tonnes for display, matching the "Capacity (t)" caption.
                if(ras.GetMaxCapacity(x) < 0)
                {
                    row[1] = ras.GetMaxCapacity(x);
                }
                else
                {
                    row[1] = ModelData.Settings.Convert2TonneFromKilos(ras.GetMaxCapacity(x));
                }
            }

            // adjust customgrid
            int oldHeight = netFlexGridInputMaximumCapacities.Height;
            // The grid's maximum size is set to the last row's bottom plus 6 pixels, so it shows
            // every row without scrolling.
            netFlexGridInputMaximumCapacities.SetMaximumSize(new Size(
                netFlexGridInputMaximumCapacities.Width,
                netFlexGridInputMaximumCapacities.Rows[netFlexGridInputMaximumCapacities.Rows.Count - 1].Bottom + 6));

            // update the view
            netFlexGridInputMaximumCapacities.OnRowColChanged(0);

            // check the new
            oldHeight = netFlexGridInputMaximumCapacities.Height - oldHeight;

            // check if we have enough space
            if (netFlexGridInputMaximumCapacities.Height > netFlexGridOutputLocations.Height)
            {
                panelOther.Height += oldHeight;
                MinLeftHeight = panelOther.Bottom + 8;

                SetHeight();
            }

            EnableDirtyFlag = true;
        }

        /// <summary>
        /// Prints the Output Locations
        /// </summary>
        private void PrintOutputLocations()
        {
            // OutputLocationIDs must be non-null here; each entry becomes one data row below the
            // header.
            Row row = null;
            netFlexGridOutputLocations.Rows.Count = 1;

            int i = 0;

            for (i = 0; i < OutputLocationIDs.Length; i++)
            {
                row = netFlexGridOutputLocations.Rows.Add();

                row[0] = string.Format("Pass {0}", rockAmountOutput.GetRockName(i));

                // if the id is empty then show an empty field
                if (OutputLocationIDs[i] == Guid.Empty)
                {
                    row[1] = null;
                }
                else
                {
                    // The cell shows the destination's name and its ID in brackets, looked up
                    // through the model layout.
                    row[1] = string.Format("{0}\t[{1}]", ModelData.Layout.FindLocation(OutputLocationIDs[i]).Name, OutputLocationIDs[i]);
                }
            }

            // adjust customgrid
            int oldHeight = netFlexGridOutputLocations.Height;
            netFlexGridOutputLocations.SetMaximumSize(
                new Size(
                    netFlexGridOutputLocations.Width,
                    netFlexGridOutputLocations.Rows[netFlexGridOutputLocations.Rows.Count - 1].Bottom + 6));

            // update the view
            netFlexGridOutputLocations.OnRowColChanged(0);

            // mark down any difference in height
            oldHeight = netFlexGridOutputLocations.Height - oldHeight;

            // see if enough has been filled
            if (netFlexGridInputMaximumCapacities.Height < netFlexGridOutputLocations.Height)
            {
                panelOther.Height += oldHeight;
                MinLeftHeight = panelOther.Bottom + 8;

                SetHeight();
            }
        }

        #endregion


        #region functions

        /// <summary>
        /// Used by List.ConvertAll; a location that is not a ProcessLocationData throws
        /// InvalidCastException when it is cast.
        /// </summary>
        public static ProcessLocationData LocConverter(LocationData loc)
        {
            return (ProcessLocationData)loc;
        }

        #endregion


        #region private helper functions

        // helper function to clear all TAG's
        private void ResetTAG(Control.ControlCollection ctr)
        {
            // Descends into any control that has children and clears the Tag only on leaf
            // controls.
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

        #endregion


        #region Properties

        /// <summary>
        /// True once any tracked field, capacity cell or output destination changes after LoadData;
        /// the OK and Cancel handlers also set it when a rock control reports Dirty.
        /// </summary>
        public bool Dirty
        {
            get
            {
                return dirty;
            }
        }

        #endregion


        #region Events

        /// <summary>
        /// Shared handler for the name, area and factor controls. The Tag marks which fields
        /// SaveData must write.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            // mark the control as changed
            Control c = (Control)sender;
            c.Tag = 1;

            // mark the window as dirty
            dirty = true;
        }

        /// <summary>
        /// The rock controls do not raise ControlValueChanged, so their Dirty state is folded in
        /// before saving. Setting DialogResult to None keeps the form open after a failed save,
        /// overriding the OK result set on the button.
        /// </summary>
        private void IDOK_Click(object sender, EventArgs e)
        {
            if (rockAmountInput.Dirty || rockAmountOutput.Dirty)
                this.dirty = true;

            string error = "";
            if (!SaveData(out error))
            {
                MessageBox.Show(string.Format("Error in values:{0}.", error), "Loading bay error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.None;
            }

        }

        private void IDCancel_Click(object sender, EventArgs e)
        {
            if (rockAmountInput.Dirty || rockAmountOutput.Dirty)
                dirty = true;

            if (dirty)
            {
                // Yes saves and closes, or stays open on error. No falls through with the button's
                // Cancel result and closes without saving. Cancel keeps the dialog open.
                switch (MessageBox.Show(MineSim.General_SaveDataQuery_Text, MineSim.General_SaveDataQuery_Caption_Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        string error = "";
                        if (!SaveData(out error))
                        {
                            MessageBox.Show(string.Format("Error in values:{0}.", error), "Location error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            DialogResult = DialogResult.None;
                        }
                        break;

                    case DialogResult.Cancel:
                        DialogResult = DialogResult.None;
                        break;
                }
            }
        }

        /// <summary>
        /// panelOther is moved to sit below the taller of the two rock controls.
        /// </summary>
        private void rockAmount_Resize(object sender, EventArgs e)
        {
            // adjust the pannel
            if (rockAmountInput.Bottom > rockAmountOutput.Bottom)
                panelOther.Top = rockAmountInput.Bottom;
            else
                panelOther.Top = rockAmountOutput.Bottom;

            MinLeftHeight = panelOther.Bottom + 8;

            // adjust the height
            SetHeight();
        }

        private void rockAmountInput_RockTypeCountChangedEvent(int count)
        {
            PrintMaximumAmountTable(rockAmountInput.TheSettings);
        }

        /// <summary>
        /// Row 0 is the header and column 0 the pass label, so only data cells are handled. A value
        /// in tonnes is converted to kilos before it is stored; a negative value is stored
        /// unchanged. Text that cannot be parsed is ignored, and the dirty flag is left as it was.
        /// </summary>
        private void netFlexGridInputMaximumCapacities_CellChanged(object sender, RowColEventArgs e)
        {
            //check if the row col changed was kicked off by a user. then save the information
            if (EnableDirtyFlag && e.Row > 0 && e.Col > 0)
            {
                try
                {
                    int maxAmount = Convert.ToInt32(netFlexGridInputMaximumCapacities[e.Row, e.Col]);
                    if (maxAmount < 0)
                    {
                        MaximumInputCapacitySettings.SetMaxCapacity(e.Row - 1, maxAmount);
                    }
                    else
                    {
                        MaximumInputCapacitySettings.SetMaxCapacity(e.Row - 1, (int) ModelData.Settings.Convert2KilosFromTonnes(maxAmount));
                    }
                    

                    netFlexGridInputMaximumCapacities.Tag = 1;
                    dirty = true;
                }
                catch
                {
                    //do nothing if an error occured parsing the string
                }
            }
        }

        /// <summary>
        /// Resizes OutputLocationIDs to the new pass count and keeps the leading entries. For
        /// example, going from 3 to 5 passes copies all 3 and leaves the last 2 as Guid.Empty,
        /// while going from 3 to 2 keeps the first 2.
        /// </summary>
        private void rockAmountOutput_RockTypeCountChangedEvent(int count)
        {
            ControlValueChanged(rockAmountOutput, null);

            // readjust the headers
            if (OutputLocationIDs == null)
            {
                OutputLocationIDs = new Guid[count];
            }
            else
            {
                Guid[] temp = new Guid[count];

                // see if to shrink
                if (count > OutputLocationIDs.Length)
                    Array.Copy(OutputLocationIDs, 0, temp, 0, OutputLocationIDs.Length);
                else Array.Copy(OutputLocationIDs, 0, temp, 0, temp.Length);

                OutputLocationIDs = temp;
            }

            PrintOutputLocations();
        }

        /// <summary>
        /// Only data cells are handled, and row r sets the destination for pass r - 1.
        /// </summary>
        private void netFlexGridOutputLocations_CellChanged(object sender, RowColEventArgs e)
        {
            // only if the change is a user change
            if (EnableDirtyFlag && e.Row > 0 && e.Col > 0)
            {
                try
                {
                    string idString = Convert.ToString(netFlexGridOutputLocations[e.Row, e.Col]);

                    // crop the first 3 for the count number
                    idString = idString.Substring(3);

                    Guid id = new Guid(idString);

                    OutputLocationIDs[e.Row - 1] = id;

                    dirty = true;
                }
                catch
                {
                    //do nothing if an error occured parsing the string
                }
            }
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyProcessLocation));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelCommon = new ExtendedPanel.ExtendedPanel();
            this.panelOther = new System.Windows.Forms.Panel();
            this.labelOutputLocations = new System.Windows.Forms.Label();
            this.netFlexGridOutputLocations = new NETFlexGrid.NETFlexGrid();
            this.labelInputMaxCapacity = new System.Windows.Forms.Label();
            this.netFlexGridInputMaximumCapacities = new NETFlexGrid.NETFlexGrid();
            this.labelInputFactor = new System.Windows.Forms.Label();
            this.textBoxInOutTonFactor = new C1.Win.C1Input.C1NumericEdit();
            this.labelOutText = new System.Windows.Forms.Label();
            this.labelOutputSide = new System.Windows.Forms.Label();
            this.labelInputSide = new System.Windows.Forms.Label();
            this.rockAmountInput = new MineSimulator.Controls.RockAmountControl();
            this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelMineArea = new System.Windows.Forms.Label();
            this.rockAmountOutput = new MineSimulator.Controls.RockAmountControl();
            this.panelCommon.SuspendLayout();
            this.panelOther.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridOutputLocations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridInputMaximumCapacities)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxInOutTonFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(136, 256);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.IDOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(216, 256);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.IDCancel_Click);
            // 
            // panelCommon
            // 
            this.panelCommon.BorderColor = System.Drawing.Color.Gray;
            this.panelCommon.CaptionColorOne = System.Drawing.Color.White;
            this.panelCommon.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelCommon.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelCommon.CaptionTextColor = System.Drawing.Color.Black;
            this.panelCommon.Controls.Add(this.panelOther);
            this.panelCommon.Controls.Add(this.labelOutputSide);
            this.panelCommon.Controls.Add(this.labelInputSide);
            this.panelCommon.Controls.Add(this.rockAmountInput);
            this.panelCommon.Controls.Add(this.textBoxMineArea);
            this.panelCommon.Controls.Add(this.labelName);
            this.panelCommon.Controls.Add(this.textBoxName);
            this.panelCommon.Controls.Add(this.labelMineArea);
            this.panelCommon.Controls.Add(this.rockAmountOutput);
            this.panelCommon.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelCommon.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelCommon.Location = new System.Drawing.Point(8, 8);
            this.panelCommon.Name = "panelCommon";
            this.panelCommon.ShowCaption = false;
            this.panelCommon.Size = new System.Drawing.Size(440, 240);
            this.panelCommon.TabIndex = 16;
            // 
            // panelOther
            // 
            this.panelOther.Controls.Add(this.labelOutputLocations);
            this.panelOther.Controls.Add(this.netFlexGridOutputLocations);
            this.panelOther.Controls.Add(this.labelInputMaxCapacity);
            this.panelOther.Controls.Add(this.netFlexGridInputMaximumCapacities);
            this.panelOther.Controls.Add(this.labelInputFactor);
            this.panelOther.Controls.Add(this.textBoxInOutTonFactor);
            this.panelOther.Controls.Add(this.labelOutText);
            this.panelOther.Location = new System.Drawing.Point(8, 160);
            this.panelOther.Name = "panelOther";
            this.panelOther.Size = new System.Drawing.Size(424, 72);
            this.panelOther.TabIndex = 9;
            // 
            // labelOutputLocations
            // 
            this.labelOutputLocations.Location = new System.Drawing.Point(216, 32);
            this.labelOutputLocations.Name = "labelOutputLocations";
            this.labelOutputLocations.Size = new System.Drawing.Size(168, 16);
            this.labelOutputLocations.TabIndex = 14;
            this.labelOutputLocations.Text = "Input maximum capacities:";
            // 
            // netFlexGridOutputLocations
            // 
            this.netFlexGridOutputLocations.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridOutputLocations.AutoAdjustSize = false;
            this.netFlexGridOutputLocations.ColumnInfo = "2,1,0,0,0,85,Columns:0{Width:94;Name:\"InputName\";Caption:\"Pass\";}\t1{Width:" +
                "102;Name:\"Location\";Caption:\"Location\";Style:\"DataType:System.String;TextAlign" +
                ":LeftCenter;\";}\t";
            this.netFlexGridOutputLocations.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridOutputLocations.Location = new System.Drawing.Point(216, 48);
            this.netFlexGridOutputLocations.Name = "netFlexGridOutputLocations";
            this.netFlexGridOutputLocations.Rows.Count = 1;
            this.netFlexGridOutputLocations.Rows.DefaultSize = 17;
            this.netFlexGridOutputLocations.Size = new System.Drawing.Size(200, 21);
            this.netFlexGridOutputLocations.StyleInfo = resources.GetString("netFlexGridOutputLocations.StyleInfo");
            this.netFlexGridOutputLocations.TabIndex = 2;
            this.netFlexGridOutputLocations.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridOutputLocations_CellChanged);
            // 
            // labelInputMaxCapacity
            // 
            this.labelInputMaxCapacity.Location = new System.Drawing.Point(8, 32);
            this.labelInputMaxCapacity.Name = "labelInputMaxCapacity";
            this.labelInputMaxCapacity.Size = new System.Drawing.Size(168, 16);
            this.labelInputMaxCapacity.TabIndex = 12;
            this.labelInputMaxCapacity.Text = "Input maximum capacities:";
            // 
            // netFlexGridInputMaximumCapacities
            // 
            this.netFlexGridInputMaximumCapacities.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridInputMaximumCapacities.AutoAdjustSize = false;
            this.netFlexGridInputMaximumCapacities.ColumnInfo = "2,1,0,0,0,85,Columns:0{Width:67;Name:\"InputName\";Caption:\"Pass\";}\t1{Width:75;" +
                "Name:\"Capacity\";Caption:\"Capacity (t)\";Style:\"DataType:System.Int32;TextAlign:Rig" +
                "htCenter;\";}\t";
            this.netFlexGridInputMaximumCapacities.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridInputMaximumCapacities.Location = new System.Drawing.Point(8, 48);
            this.netFlexGridInputMaximumCapacities.Name = "netFlexGridInputMaximumCapacities";
            this.netFlexGridInputMaximumCapacities.Rows.Count = 1;
            this.netFlexGridInputMaximumCapacities.Rows.DefaultSize = 17;
            this.netFlexGridInputMaximumCapacities.Size = new System.Drawing.Size(184, 21);
            this.netFlexGridInputMaximumCapacities.StyleInfo = resources.GetString("netFlexGridInputMaximumCapacities.StyleInfo");
            this.netFlexGridInputMaximumCapacities.TabIndex = 1;
            this.netFlexGridInputMaximumCapacities.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridInputMaximumCapacities_CellChanged);
            // 
            // labelInputFactor
            // 
            this.labelInputFactor.Location = new System.Drawing.Point(8, 11);
            this.labelInputFactor.Name = "labelInputFactor";
            this.labelInputFactor.Size = new System.Drawing.Size(120, 16);
            this.labelInputFactor.TabIndex = 7;
            this.labelInputFactor.Text = "One (1) t in gives";
            // 
            // textBoxInOutTonFactor
            // 
            this.textBoxInOutTonFactor.DataType = typeof(double);
            this.textBoxInOutTonFactor.Increment = 0.01;
            this.textBoxInOutTonFactor.Location = new System.Drawing.Point(128, 8);
            this.textBoxInOutTonFactor.Name = "textBoxInOutTonFactor";
            this.textBoxInOutTonFactor.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, 10, false, true)});
            this.textBoxInOutTonFactor.Size = new System.Drawing.Size(64, 20);
            this.textBoxInOutTonFactor.TabIndex = 0;
            this.textBoxInOutTonFactor.Tag = null;
            this.textBoxInOutTonFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxInOutTonFactor.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxInOutTonFactor.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelOutText
            // 
            this.labelOutText.Location = new System.Drawing.Point(192, 11);
            this.labelOutText.Name = "labelOutText";
            this.labelOutText.Size = new System.Drawing.Size(64, 16);
            this.labelOutText.TabIndex = 8;
            this.labelOutText.Text = "t out.";
            // 
            // labelOutputSide
            // 
            this.labelOutputSide.Location = new System.Drawing.Point(224, 72);
            this.labelOutputSide.Name = "labelOutputSide";
            this.labelOutputSide.Size = new System.Drawing.Size(104, 16);
            this.labelOutputSide.TabIndex = 5;
            this.labelOutputSide.Text = "Output rock types:";
            // 
            // labelInputSide
            // 
            this.labelInputSide.Location = new System.Drawing.Point(8, 72);
            this.labelInputSide.Name = "labelInputSide";
            this.labelInputSide.Size = new System.Drawing.Size(104, 16);
            this.labelInputSide.TabIndex = 4;
            this.labelInputSide.Text = "Input rock types:";
            // 
            // rockAmountInput
            // 
            this.rockAmountInput.Location = new System.Drawing.Point(8, 96);
            this.rockAmountInput.Name = "rockAmountInput";
            this.rockAmountInput.Size = new System.Drawing.Size(192, 64);
            this.rockAmountInput.TabIndex = 2;
            this.rockAmountInput.UseAsRequestControl = false;
            this.rockAmountInput.RockTypeCountChangedEvent += new MineSimulator.Controls.RockAmountControl.RockTypeCountChangedDelegate(this.rockAmountInput_RockTypeCountChangedEvent);
            this.rockAmountInput.Resize += new System.EventHandler(this.rockAmount_Resize);
            // 
            // textBoxMineArea
            // 
            this.textBoxMineArea.DataType = typeof(int);
            this.textBoxMineArea.Location = new System.Drawing.Point(144, 40);
            this.textBoxMineArea.Name = "textBoxMineArea";
            this.textBoxMineArea.Size = new System.Drawing.Size(56, 20);
            this.textBoxMineArea.TabIndex = 1;
            this.textBoxMineArea.Tag = null;
            this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxMineArea.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(16, 16);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(56, 16);
            this.labelName.TabIndex = 2;
            this.labelName.Text = "Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(80, 13);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(120, 20);
            this.textBoxName.TabIndex = 0;
            this.textBoxName.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelMineArea
            // 
            this.labelMineArea.Location = new System.Drawing.Point(16, 43);
            this.labelMineArea.Name = "labelMineArea";
            this.labelMineArea.Size = new System.Drawing.Size(96, 16);
            this.labelMineArea.TabIndex = 2;
            this.labelMineArea.Text = "Mine area:";
            // 
            // rockAmountOutput
            // 
            this.rockAmountOutput.Location = new System.Drawing.Point(224, 96);
            this.rockAmountOutput.Name = "rockAmountOutput";
            this.rockAmountOutput.Size = new System.Drawing.Size(192, 64);
            this.rockAmountOutput.TabIndex = 3;
            this.rockAmountOutput.UseAsRequestControl = false;
            this.rockAmountOutput.RockTypeCountChangedEvent += new MineSimulator.Controls.RockAmountControl.RockTypeCountChangedDelegate(this.rockAmountOutput_RockTypeCountChangedEvent);
            this.rockAmountOutput.Resize += new System.EventHandler(this.rockAmount_Resize);
            // 
            // PropertyProcessLocation
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(458, 288);
            this.Controls.Add(this.panelCommon);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "PropertyProcessLocation";
            this.Text = "Production Plan";
            this.panelCommon.ResumeLayout(false);
            this.panelCommon.PerformLayout();
            this.panelOther.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridOutputLocations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridInputMaximumCapacities)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxInOutTonFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
