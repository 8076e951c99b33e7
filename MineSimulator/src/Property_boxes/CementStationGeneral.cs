/*
 * Edits the general settings of one or more cement stations at once. LoadData shows the first
 * station's values and paints any control ColorDifferent when a later station holds a different
 * value; it then clears every control Tag. User edits go through ControlValueChanged, which sets
 * the edited control's Tag and the dirty flag. SaveData writes only the tagged fields to each
 * station, so untouched fields keep each station's own value. Each fill-speed grid row carries a
 * CementFillInfo in UserData and a remove button drawn over column 2. EnableEvents is switched off
 * while code fills controls, so those fills are not counted as edits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SimDataStorage;
using SyvoLia.Baseclasses;

namespace MineSimulator.Property_boxes
{
    /// <summary>
    /// General property tab for cement stations.
    /// </summary>
    public class CementStationGeneral : PropertyTab
    {
        private System.ComponentModel.IContainer components;
        private ImageList imageList1;
        private System.Windows.Forms.DateTimePicker dateTimePickerAvailableAtDate;
        private System.Windows.Forms.Label labelStartNoEarlierThanDate;
        /// <summary>
        /// Stations being edited together; index 0 supplies the displayed values and the template
        /// cloned by SaveData and Paste.
        /// </summary>
        private List<CementStationData> LocationList;
        private Button buttonNew;
        private Label labelFillSpeeds;
        private NETFlexGrid.NETFlexGrid netFlexGridFillTimes;
        /// <summary>
        /// Back colour that marks a control whose value differs between the selected stations.
        /// </summary>
        private Color ColorDifferent = SimDataStorage.DataStorage.ColorDifferent;
        private C1.Win.C1Input.C1TextBox textBoxStartTime;
        private System.Windows.Forms.CheckBox checkBoxUnlimitedCapacity;
        private CheckBox checkBoxAlwaysWorking;
        private Label labelWorkTime;
        /// <summary>
        /// Lookup from cement GUID to display name, used as the DataMap of grid column 0.
        /// </summary>
        private Hashtable CementTypes;
        private Label label1;
        private C1.Win.C1Input.C1TextBox textBoxEndTime;
        private Controls.AvailabilityForLocationControl availabilityForLocationControl1;

        /// <summary>
        /// InitializeComponent must run first, since Init reads the grid and LoadData fills the
        /// controls; LoadData also needs LocationList.
        /// </summary>
        public CementStationGeneral(List<LocationData> locList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.Recipient_General, modelData)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            Init();
            // The cast in LocConverter throws if any entry is not a CementStationData.
            LocationList = locList.ConvertAll(LocConverter);
            LoadData(LocationList, false);
        }

        /// <summary>
        /// Init panel parts
        /// </summary>
        private void Init()
        {
            Caption = MineSim.LoadingBayGeneral_Caption;
            BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            panelMain.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;

            // Guid.Empty is shown as "All"; Hashtable.Add throws on a duplicate key, so a material
            // whose GUID repeats or is Guid.Empty would stop Init.
            CementTypes = new Hashtable();
            CementTypes.Add(Guid.Empty, "All");
            List<MaterialInfo> lm = ModelDataHolder.DefinedMaterials.FindMaterial(MaterialInfo.MaterialType.Cement);
            for (int i = 0; i < lm.Count; i++)
            {
                CementTypes.Add(lm[i].GUID, lm[i].Name);
            }
            // With the DataMap, column 0 stores a Guid but displays the mapped name.
            netFlexGridFillTimes.Cols[0].DataType = typeof(Guid);
            netFlexGridFillTimes.Cols[0].DataMap = CementTypes;

            this.Visible = true;
        }

        #region PropertyTab overrides

        public override bool SaveData(out string error)
        {
            error = "";
            List<CementStationData> cloneLocList = new List<CementStationData>();
            cloneLocList.AddRange(LocationList.GetRange(0, LocationList.Count)); //This makes a new copy of every value in the list - BUT the reference values are the same pointers.
            cloneLocList.Insert(0, (CementStationData)LocationList[0].Clone()); //This insert a new (Cloned) first element - NOT same as first element in LocationList

            CementStationData loc = null;

            try
            {
                // The availability control saves first so that its SavedData is ready for the
                // loop; any error it reports is thrown below and returned through the catch as a
                // false result.
                if (availabilityForLocationControl1.Dirty)
                {
                    availabilityForLocationControl1.SaveData(out error);
                }

                if (string.IsNullOrEmpty(error))
                {
                    // Every entry gets the same edited values: the clone inserted at index 0 and
                    // then each station object taken from LocationList.
                    for (int i = 0; i < cloneLocList.Count; i++)
                    {
                        loc = cloneLocList[i];

                        // A non-null Tag means the user changed this control after the last load;
                        // a null Tag leaves the station's value alone.
                        if (dateTimePickerAvailableAtDate.Tag != null)
                        {
                            loc.AvailableDate = Convert.ToDateTime(dateTimePickerAvailableAtDate.Value);
                        }
                        if (checkBoxUnlimitedCapacity.Tag != null)
                        {
                            loc.UseUnlimitedFillSpeed = checkBoxUnlimitedCapacity.Checked;
                        }
                        if (checkBoxAlwaysWorking.Tag != null)
                        {
                            loc.WorkAlways = checkBoxAlwaysWorking.Checked;
                        }
                        if (textBoxStartTime.Tag != null)
                        {
                            // TimeOfDay.TotalSeconds stores seconds since midnight, so 07:30
                            // becomes 27000.
                            loc.StartTime = Convert.ToDateTime(textBoxStartTime.Value).TimeOfDay.TotalSeconds;
                        }
                        if (textBoxEndTime.Tag != null)
                        {
                            loc.EndTime = Convert.ToDateTime(textBoxEndTime.Value).TimeOfDay.TotalSeconds;
                        }
                        if (availabilityForLocationControl1.Dirty)
                        {
                            // Each station gets the result of its own Cloner.Clone call rather
                            // than the control's SavedData object itself.
                            if (availabilityForLocationControl1.SavedData == null)
                                loc.AvailabilityDataTime = null;
                            else
                                loc.AvailabilityDataTime = (AvailabilityDataForLocation)Cloner.Clone(availabilityForLocationControl1.SavedData);
                        }
                        // The grid is tagged as a whole, so any row edit replaces the station's
                        // entire CementInfo array.
                        if (netFlexGridFillTimes.Tag != null)
                        {
                            SaveCementData(loc);
                        }
                    }
                }
                else
                {
                    throw new Exception(error);
                }
            }
            catch (Exception x)
            {
                error = x.Message;
                return false;
            }

            return true;
        }

        public override void Paste(object dataObject)
        {
            CementStationData LocSMC = (CementStationData)dataObject; //Pasted location object
            // The clone supplies every attribute that is not copied from the pasted object below.
            CementStationData newLocSMC = (CementStationData)LocationList[0].Clone(); //To copy in default attributes

            //Store available Data
            newLocSMC.AvailableDate = LocSMC.AvailableDate;
            newLocSMC.UseUnlimitedFillSpeed = LocSMC.UseUnlimitedFillSpeed;
            newLocSMC.WorkAlways = LocSMC.WorkAlways;
            newLocSMC.StartTime = LocSMC.StartTime;
            newLocSMC.EndTime = LocSMC.EndTime;
            newLocSMC.AvailabilityDataTime = (AvailabilityDataForLocation)Cloner.Clone(LocSMC.AvailabilityDataTime);
            newLocSMC.CementInfo = (CementInfo[])Cloner.Clone(LocSMC.CementInfo);

            // Loading the single pasted station shows its values with no ColorDifferent marks.
            List<CementStationData> cement = new List<CementStationData>();
            cement.Add(newLocSMC);
            LoadData(cement, true);

            // Every pasted field is marked as edited, so SaveData writes all of them to each
            // selected station.
            availabilityForLocationControl1.Dirty = true;
            // LoadData just cleared all Tags and dirty, so these flags must be set after it or the
            // pasted values would not be saved.
            dateTimePickerAvailableAtDate.Tag = 1;
            textBoxEndTime.Tag = 1;
            textBoxStartTime.Tag = 1;
            checkBoxAlwaysWorking.Tag = 1;
            checkBoxUnlimitedCapacity.Tag = 1;
            netFlexGridFillTimes.Tag = 1;

            dirty = true;
        }

        /// <summary>
        /// For each field, the first station sets the control and each later station is compared
        /// against that first one; a mismatch colours the control and keeps the first value
        /// showing.
        /// </summary>
        private void LoadData(List<CementStationData> locList, bool paste)
        {
            CementStationData firstLoc = null;
            CementStationData loc = null;

            // Stops the change handlers from tagging controls while values are set from code.
            this.EnableEvents = false;
            availabilityForLocationControl1.Init(ModelData);

            for (int i = 0; i < locList.Count; i++)
            {
                loc = locList[i];

                //Available date
                if ((firstLoc != null) && (firstLoc.AvailableDate != loc.AvailableDate))
                    dateTimePickerAvailableAtDate.BackColor = ColorDifferent;
                else if (firstLoc == null)
                {
                    // A DateTimePicker rejects values below its MinDate, so an unset date
                    // (DateTime.MinValue) is shown as MinDate.
                    if (loc.AvailableDate == DateTime.MinValue)
                    {
                        dateTimePickerAvailableAtDate.Value = dateTimePickerAvailableAtDate.MinDate;
                    }
                    else
                    {
                        dateTimePickerAvailableAtDate.Value = loc.AvailableDate;
                    }
                }
                //use unlimited capacity
                if ((firstLoc != null) && (firstLoc.UseUnlimitedFillSpeed != loc.UseUnlimitedFillSpeed))
                    checkBoxUnlimitedCapacity.BackColor = ColorDifferent;
                else
                    checkBoxUnlimitedCapacity.Checked = loc.UseUnlimitedFillSpeed;

                //availability data
                if ((firstLoc != null) && (((loc.AvailabilityDataTime == null) && (firstLoc.AvailabilityDataTime != loc.AvailabilityDataTime))
                    || ((loc.AvailabilityDataTime != null) && (!loc.AvailabilityDataTime.IsEqual(firstLoc.AvailabilityDataTime)))))
                {
                    availabilityForLocationControl1.BackColor = ColorDifferent;
                }
                else
                    availabilityForLocationControl1.LoadData(loc.AvailabilityDataTime);

                //Always working checkBox
                if ((firstLoc != null) && (firstLoc.WorkAlways != loc.WorkAlways))
                    checkBoxAlwaysWorking.BackColor = ColorDifferent;
                else
                    checkBoxAlwaysWorking.Checked = loc.WorkAlways;

                //Start time
                if ((firstLoc != null) && (firstLoc.StartTime != loc.StartTime))
                    textBoxStartTime.BackColor = ColorDifferent;
                else
                    //Show start time
                    textBoxStartTime.Value = new DateTime(1, 1, 1,
                        (int)loc.StartTime / 3600, ((int)loc.StartTime % 3600) / 60,
                        ((int)loc.StartTime % 3600) % 60);

                //End time
                if ((firstLoc != null) && (firstLoc.EndTime != loc.EndTime))
                    textBoxEndTime.BackColor = ColorDifferent;
                else
                    //Show end time
                    textBoxEndTime.Value = new DateTime(1, 1, 1,
                        (int)loc.EndTime / 3600, ((int)loc.EndTime % 3600) / 60,
                        ((int)loc.EndTime % 3600) % 60);

                //Cement table
                if ((firstLoc != null) && (firstLoc.CementInfo != loc.CementInfo))
                {
                    netFlexGridFillTimes.BackColor = ColorDifferent;
                }
                else if (firstLoc == null)
                {
                    ClearCementTable();
                    FillCementTable(loc);
                }

                if (i == 0)
                    firstLoc = loc;
            }

            // Any changes raised during loading are cancelled here by clearing dirty and every
            // Tag.
            dirty = false;
            EnableEvents = true;  //Enable control changed events again
            ResetTAG(this.Controls);
        }

        /// <summary>
        /// Only leaf controls and the fill-speed grid are cleared. Other containers keep their own
        /// Tag, which SaveData never reads, and the grid's remove buttons keep their row Tags.
        /// </summary>
        private void ResetTAG(Control.ControlCollection ctr)
        {
            // Controls isn't a IEnumerable, but an ICollection
            foreach (Control ctrl in ctr)
            {
                // The grid is tested before the child check because its remove buttons are child
                // controls; recursing into it would wipe the Point Tags that cellButton_Click
                // reads.
                if (ctrl == netFlexGridFillTimes)
                    ctrl.Tag = null;
                else if (ctrl.Controls.Count > 0)
                    ResetTAG(ctrl.Controls);
                else
                    ctrl.Tag = null;
            }
        }

        #endregion

        //This is the coverter function used to convert LocationDatas to CementStationData types
        private static CementStationData LocConverter(LocationData loc)
        {
            // Throws InvalidCastException when the location is not a cement station.
            return (CementStationData)loc;
        }

        private void ClearCementTable()
        {
            // Walks the data rows from the bottom and detaches each row's remove button, then
            // keeps only header row 0, which has no UserData.
            for (int i = netFlexGridFillTimes.Rows.Count - 1; i > 0; i--)
            {
                CementFillInfo cFI = (CementFillInfo)netFlexGridFillTimes.Rows[i].UserData;
                netFlexGridFillTimes.Controls.Remove((Button)cFI.RemoveButton);
            }
            netFlexGridFillTimes.Rows.Count = 1;
        }

        private void FillCementTable(CementStationData loc)
        {
            if (loc.CementInfo != null)
            {
                for (int i = 0; i < loc.CementInfo.Length; i++)
                {
                    PrintCementInfoRow(loc.CementInfo[i], null);
                }
            }
            else
            {
                netFlexGridFillTimes.OnRowColChanged(0);
            }
        }

        /// <summary>
        /// A null row appends a new row with its own remove button and grows this tab; a given row
        /// only gets its CementInfo swapped. The method always ends with EnableEvents set to true,
        /// whatever it was on entry.
        /// </summary>
        private void PrintCementInfoRow(CementInfo ci, Row row)
        {
            this.EnableEvents = false;
            if (row == null)
            {
                row = netFlexGridFillTimes.Rows.Add();
                int h = netFlexGridFillTimes.Height;

                // Lets the grid grow to just below the new last row, and to the panel width less
                // 16.
                netFlexGridFillTimes.SetMaximumSize(new Size(panelMain.Width - 16, netFlexGridFillTimes.Rows[netFlexGridFillTimes.Rows.Count - 1].Bottom + 10));
                netFlexGridFillTimes.OnRowColChanged(0);

                h = netFlexGridFillTimes.Height - h;

                // The tab grows by as much as the grid did; for example, a grid going from 21 to
                // 40 pixels adds 19 to the tab.
                this.Height += h;

                CementFillInfo cFI = new CementFillInfo(ci);
                cFI.RemoveButton = new Button();
                Button button = (Button)cFI.RemoveButton;
                button.Text = "";

                Rectangle r = netFlexGridFillTimes.GetCellRect(row.SafeIndex, 2, false);

                button.Location = new Point(r.Left, r.Top);
                button.BackColor = SystemColors.Control;
                button.Size = new Size(r.Width, r.Height);
                // The Point keeps column 2 and the row index; cellButton_Click reads the row from
                // Y, so it must be renumbered when rows shift.
                button.Tag = new Point(2, row.SafeIndex);
                button.Image = imageList1.Images[0];
                button.Click += new EventHandler(cellButton_Click);

                netFlexGridFillTimes.Controls.Add(button);
                row.UserData = cFI;
            }
            else
            {
                ((CementFillInfo)row.UserData).CementInfo = ci;
            }

            //fill row with values (all values from ci):
            row[0] = ci.CementGuid;
            // The grid shows FillSpeed times 60; CellChanged divides by 60, so a stored 1.0
            // appears as 60.
            row[1] = (ci.FillSpeed * 60.0);

            this.EnableEvents = true;
        }

        private void SaveCementData(CementStationData loc)
        {
            // A grid holding only the header saves null rather than an empty array.
            if (netFlexGridFillTimes.Rows.Count == 1) //1 header
            {
                loc.CementInfo = null;
                return;
            }

            // One entry per data row, in grid order; a grid with 3 rows gives 2 entries, each a
            // clone of that row's CementInfo.
            loc.CementInfo = new CementInfo[netFlexGridFillTimes.Rows.Count - 1]; //remove 1 for header
            CementFillInfo cFI = null;
            for (int i = 1; i < netFlexGridFillTimes.Rows.Count; i++) //remove header row
            {
                cFI = (CementFillInfo)netFlexGridFillTimes.Rows[i].UserData;
                loc.CementInfo[i - 1] = (CementInfo)Cloner.Clone(cFI.CementInfo);
            }
        }

        #region Private events

        /// <summary>
        /// The availability control keeps its own dirty state, so the tab reports dirty when either
        /// flag is set; the setter only changes the base flag.
        /// </summary>
        public override bool Dirty
        {
            get
            {
                return base.Dirty || availabilityForLocationControl1.Dirty;
            }
            set
            {
                base.Dirty = value;
            }
        }

        /// <summary>
        /// Common changed event, is used by all controls
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            // Changes raised while code fills the controls are ignored.
            if (!EnableEvents) //No casued events - user caused
                return;
            ((Control)sender).Tag = 1;  //Change tag, indicating that the value has changed when saving
            dirty = true;
        }

        private void checkBoxUnlimitedCapacity_CheckedChanged(object sender, EventArgs e)
        {
            // Unlimited fill speed disables the New button and the grid; existing rows are kept
            // and are still saved if the grid is tagged.
            buttonNew.Enabled = netFlexGridFillTimes.Enabled = !checkBoxUnlimitedCapacity.Checked;
            ControlValueChanged(sender, e);
        }

        private void checkBoxAlwaysWorking_CheckedChanged(object sender, EventArgs e)
        {
            labelWorkTime.Enabled = textBoxStartTime.Enabled = textBoxEndTime.Enabled = !checkBoxAlwaysWorking.Checked;
            ControlValueChanged(sender, e);
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            // A new row starts with Guid.Empty, shown as "All", and a fill speed of 1.0, shown as
            // 60.
            CementInfo ci = new CementInfo(Guid.Empty, 1.0);
            PrintCementInfoRow(ci, null);
            // PrintCementInfoRow runs with events disabled, so the grid is tagged here explicitly.
            ControlValueChanged(netFlexGridFillTimes, null);
        }

        private void netFlexGridFillTimes_CellChanged(object sender, RowColEventArgs e)
        {
            // Column 2 holds only the remove buttons, and row 0 is the header.
            if (!EnableEvents || e.Row <= 0 || e.Col > 1) //returns if header row or column 3
                return;

            CementFillInfo cFI = (CementFillInfo)netFlexGridFillTimes.Rows[e.Row].UserData;

            switch (e.Col)
            {
                case 0:
                    try
                    {
                        // A value that is not a Guid fails the cast, and the row is redrawn from
                        // the stored CementInfo.
                        Guid val = (Guid)netFlexGridFillTimes[e.Row, e.Col];
                        cFI.CementInfo.CementGuid = val;
                    }
                    catch
                    {
                        this.EnableEvents = false;
                        PrintCementInfoRow(cFI.CementInfo, netFlexGridFillTimes.Rows[e.Row]);
                        this.EnableEvents = true;
                    }
                    break;
                case 1:
                    try
                    {
                        // The entry is taken as a whole number per 60; for example, 90 stores a
                        // FillSpeed of 1.5. A failed conversion restores the previous displayed
                        // value.
                        int val = Convert.ToInt32(netFlexGridFillTimes[e.Row, e.Col]);
                        cFI.CementInfo.FillSpeed = ((double)val) / 60.0;
                    }
                    catch
                    {
                        this.EnableEvents = false;
                        netFlexGridFillTimes[e.Row, e.Col] = (cFI.CementInfo.FillSpeed * 60.0);
                        this.EnableEvents = true;
                    }
                    break;
            }
            ControlValueChanged(sender, e);
        }

        private void cellButton_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            Point p = (Point)button.Tag;
            int row = p.Y;
            // Tag.Y is the button's current row index, which is kept up to date after each
            // removal.
            CementFillInfo cFI = (CementFillInfo)netFlexGridFillTimes.Rows[row].UserData;
            DialogResult result = MessageBox.Show("Are you sure you want to remove the info at row " + row.ToString() + "?", "Remove cement info",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.Yes)
            {
                int h = netFlexGridFillTimes.Height;
                netFlexGridFillTimes.Rows.Remove(row);
                netFlexGridFillTimes.Controls.Remove(button);

                // Removing a row moves each later row up by one, so every later button gets a new
                // Tag and is moved onto its new cell; removing row 2 of 4 makes row 3 into row 2
                // with Tag (2,2).
                for (int i = row; i < netFlexGridFillTimes.Rows.Count; i++)
                {
                    cFI = (CementFillInfo)netFlexGridFillTimes.Rows[i].UserData;
                    ((Button)cFI.RemoveButton).Tag = new Point(2, i);
                    Rectangle r = netFlexGridFillTimes.GetCellRect(i, 2, false);
                    ((Button)cFI.RemoveButton).Location = new Point(r.Left, r.Top);
                }

                // Marks the grid as edited so that SaveData rewrites the CementInfo array without
                // the removed row.
                ControlValueChanged(netFlexGridFillTimes, e);

                //Fix the height of the grid control
                netFlexGridFillTimes.OnRowColChanged(0);
                h = netFlexGridFillTimes.Height - h;
            }
        }

        private void dateTimePickerAvailableAtDate_ValueChanged(object sender, EventArgs e)
        {
            ControlValueChanged(sender, e);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components owns imageList1, which holds the image used on the remove buttons.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CementStationGeneral));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.dateTimePickerAvailableAtDate = new System.Windows.Forms.DateTimePicker();
            this.labelStartNoEarlierThanDate = new System.Windows.Forms.Label();
            this.buttonNew = new System.Windows.Forms.Button();
            this.labelFillSpeeds = new System.Windows.Forms.Label();
            this.netFlexGridFillTimes = new NETFlexGrid.NETFlexGrid();
            this.textBoxStartTime = new C1.Win.C1Input.C1TextBox();
            this.checkBoxUnlimitedCapacity = new System.Windows.Forms.CheckBox();
            this.checkBoxAlwaysWorking = new System.Windows.Forms.CheckBox();
            this.labelWorkTime = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxEndTime = new C1.Win.C1Input.C1TextBox();
            this.availabilityForLocationControl1 = new MineSimulator.Controls.AvailabilityForLocationControl();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridFillTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxStartTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxEndTime)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.availabilityForLocationControl1);
            this.panelMain.Controls.Add(this.dateTimePickerAvailableAtDate);
            this.panelMain.Controls.Add(this.labelStartNoEarlierThanDate);
            this.panelMain.Controls.Add(this.buttonNew);
            this.panelMain.Controls.Add(this.labelFillSpeeds);
            this.panelMain.Controls.Add(this.netFlexGridFillTimes);
            this.panelMain.Controls.Add(this.textBoxStartTime);
            this.panelMain.Controls.Add(this.checkBoxUnlimitedCapacity);
            this.panelMain.Controls.Add(this.checkBoxAlwaysWorking);
            this.panelMain.Controls.Add(this.labelWorkTime);
            this.panelMain.Controls.Add(this.label1);
            this.panelMain.Controls.Add(this.textBoxEndTime);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // dateTimePickerAvailableAtDate
            // 
            this.dateTimePickerAvailableAtDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerAvailableAtDate.Location = new System.Drawing.Point(158, 12);
            this.dateTimePickerAvailableAtDate.Name = "dateTimePickerAvailableAtDate";
            this.dateTimePickerAvailableAtDate.Size = new System.Drawing.Size(83, 20);
            this.dateTimePickerAvailableAtDate.TabIndex = 0;
            this.dateTimePickerAvailableAtDate.ValueChanged += new System.EventHandler(this.dateTimePickerAvailableAtDate_ValueChanged);
            // 
            // labelStartNoEarlierThanDate
            // 
            this.labelStartNoEarlierThanDate.Location = new System.Drawing.Point(17, 16);
            this.labelStartNoEarlierThanDate.Name = "labelStartNoEarlierThanDate";
            this.labelStartNoEarlierThanDate.Size = new System.Drawing.Size(162, 16);
            this.labelStartNoEarlierThanDate.TabIndex = 38;
            this.labelStartNoEarlierThanDate.Text = "Available at date:";
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new System.Drawing.Point(161, 194);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(64, 21);
            this.buttonNew.TabIndex = 8;
            this.buttonNew.Text = "New";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // labelFillSpeeds
            // 
            this.labelFillSpeeds.Location = new System.Drawing.Point(17, 199);
            this.labelFillSpeeds.Name = "labelFillSpeeds";
            this.labelFillSpeeds.Size = new System.Drawing.Size(104, 16);
            this.labelFillSpeeds.TabIndex = 37;
            this.labelFillSpeeds.Text = "Fill speeds:";
            // 
            // netFlexGridFillTimes
            // 
            this.netFlexGridFillTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridFillTimes.AutoAdjustSize = false;
            this.netFlexGridFillTimes.AutoClipboard = true;
            this.netFlexGridFillTimes.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataAndRowHeaders;
            this.netFlexGridFillTimes.ColumnInfo = resources.GetString("netFlexGridFillTimes.ColumnInfo");
            this.netFlexGridFillTimes.EnableContextMenu = true;
            this.netFlexGridFillTimes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridFillTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridFillTimes.Location = new System.Drawing.Point(17, 215);
            this.netFlexGridFillTimes.Name = "netFlexGridFillTimes";
            this.netFlexGridFillTimes.Rows.Count = 1;
            this.netFlexGridFillTimes.Rows.DefaultSize = 19;
            this.netFlexGridFillTimes.Size = new System.Drawing.Size(224, 21);
            this.netFlexGridFillTimes.StyleInfo = resources.GetString("netFlexGridFillTimes.StyleInfo");
            this.netFlexGridFillTimes.TabIndex = 9;
            this.netFlexGridFillTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridFillTimes_CellChanged);
            // 
            // textBoxStartTime
            // 
            this.textBoxStartTime.CustomFormat = "HH:mm";
            this.textBoxStartTime.DataType = typeof(System.DateTime);
            this.textBoxStartTime.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxStartTime.Location = new System.Drawing.Point(121, 68);
            this.textBoxStartTime.Name = "textBoxStartTime";
            this.textBoxStartTime.Size = new System.Drawing.Size(40, 20);
            this.textBoxStartTime.TabIndex = 2;
            this.textBoxStartTime.Tag = null;
            this.textBoxStartTime.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxUnlimitedCapacity
            // 
            this.checkBoxUnlimitedCapacity.Location = new System.Drawing.Point(17, 175);
            this.checkBoxUnlimitedCapacity.Name = "checkBoxUnlimitedCapacity";
            this.checkBoxUnlimitedCapacity.Size = new System.Drawing.Size(120, 16);
            this.checkBoxUnlimitedCapacity.TabIndex = 7;
            this.checkBoxUnlimitedCapacity.Text = "Unlimited fill speed";
            this.checkBoxUnlimitedCapacity.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedCapacity_CheckedChanged);
            // 
            // checkBoxAlwaysWorking
            // 
            this.checkBoxAlwaysWorking.Location = new System.Drawing.Point(17, 44);
            this.checkBoxAlwaysWorking.Name = "checkBoxAlwaysWorking";
            this.checkBoxAlwaysWorking.Size = new System.Drawing.Size(120, 24);
            this.checkBoxAlwaysWorking.TabIndex = 1;
            this.checkBoxAlwaysWorking.Text = "Work always";
            this.checkBoxAlwaysWorking.CheckedChanged += new System.EventHandler(this.checkBoxAlwaysWorking_CheckedChanged);
            // 
            // labelWorkTime
            // 
            this.labelWorkTime.Location = new System.Drawing.Point(41, 72);
            this.labelWorkTime.Name = "labelWorkTime";
            this.labelWorkTime.Size = new System.Drawing.Size(112, 16);
            this.labelWorkTime.TabIndex = 27;
            this.labelWorkTime.Text = "Work time:";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(161, 68);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(16, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = "-";
            // 
            // textBoxEndTime
            // 
            this.textBoxEndTime.CustomFormat = "HH:mm";
            this.textBoxEndTime.DataType = typeof(System.DateTime);
            this.textBoxEndTime.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
            this.textBoxEndTime.Location = new System.Drawing.Point(177, 68);
            this.textBoxEndTime.Name = "textBoxEndTime";
            this.textBoxEndTime.Size = new System.Drawing.Size(40, 20);
            this.textBoxEndTime.TabIndex = 31;
            this.textBoxEndTime.Tag = null;
            this.textBoxEndTime.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // availabilityForLocationControl1
            // 
            this.availabilityForLocationControl1.EnableCaption = "Use time availability";
            this.availabilityForLocationControl1.Location = new System.Drawing.Point(17, 94);
            this.availabilityForLocationControl1.Name = "availabilityForLocationControl1";
            this.availabilityForLocationControl1.Size = new System.Drawing.Size(216, 77);
            this.availabilityForLocationControl1.TabIndex = 41;
            this.availabilityForLocationControl1.ValueBasisDefaultAsTonnage = false;
            // 
            // CementStationGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CementStationGeneral";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridFillTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxStartTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxEndTime)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
