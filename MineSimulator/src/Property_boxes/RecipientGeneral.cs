/*
 * Shows and edits the general settings of one or more recipient locations at a time, such as start
 * delay, start date, dump spots, shift schedule, buffer capacity and crusher speed. The
 * constructor fills the schedule list, then LoadData copies the first location's values into the
 * controls and colours any control whose value differs among the locations. Edits pass through
 * ControlValueChanged, which sets the edited control's Tag to 1 and marks the tab dirty. SaveData
 * then writes only the tagged controls' values into every location. Paste loads a single merged
 * copy and tags every control, so the next save writes all fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyvoLia.Baseclasses;

namespace MineSimulator.Property_boxes
{
	public partial class RecipientGeneral : PropertyTab
	{
	    /// <summary>
	    /// The locations being edited together; index 0 is the reference whose values fill the
	    /// controls.
	    /// </summary>
	    private List<RecipientLocationData> LocationList;
        private Color ColorDifferent = SimDataStorage.DataStorage.ColorDifferent;

	    public RecipientGeneral( List<LocationData> locList, ModelDataHolder modelData ) : base(PropertyTabTypeEnum.Recipient_General, modelData)
        {
            InitializeComponent();
            Init();
            // LocConverter casts each entry, so any LocationData that is not a
            // RecipientLocationData throws an InvalidCastException here.
            LocationList = locList.ConvertAll<RecipientLocationData>(LocConverter);
            LoadData(LocationList, false);
        }

	    private void Init()
        {
            Caption = MineSim.LoadingBayGeneral_Caption;
            BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            panelMain.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
            // Index 0 of the combo is a "none" entry built with a null schedule; the defined
            // schedules follow in their stored order, which LoadData relies on when it searches by
            // GUID.
            comboBoxShiftSchedule.Items.Add( new ShiftScheduleInfo( null, MineSim.General_NoneWord ) );
            for ( int i = 0; i < ModelDataHolder.DefinedShiftSchedules.Count; i++ )
            {
                comboBoxShiftSchedule.Items.Add( new ShiftScheduleInfo( ModelDataHolder.DefinedShiftSchedules[i], null ) );
            }
            Visible = true;

            toolTip1.SetToolTip( textBoxTimeUntilOperational, MineSim.RecipientGeneral_textBoxTimeUntilOperational_Tooltip );
            toolTip1.SetToolTip( dateTimePickerAvailableAtDate, MineSim.RecipientGeneral_dateTimePickerAvailableAtDate_Tooltip );
            toolTip1.SetToolTip( textBoxDumpSpots, MineSim.RecipientGeneral_textBoxDumpSpots_Tooltip );
            toolTip1.SetToolTip( comboBoxShiftSchedule, MineSim.RecipientGeneral_comboBoxShiftSchedule_Tooltip );
            toolTip1.SetToolTip( checkBoxUnlimitedcapacity, MineSim.RecipientGeneral_checkBoxUnlimitedcapacity_Tooltip );
            toolTip1.SetToolTip( textBoxBufferCapacity, MineSim.RecipientGeneral_textBoxBufferCapacity_Tooltip );
            toolTip1.SetToolTip( textBoxCrusherSpeedPerHour, MineSim.RecipientGeneral_textBoxCapacityPerHour_Tooltip );
        }
        #region " Implementation of PropertyTab "

        public override bool SaveData(out String error)
        {
            error = "";
            // A clone of the first location is inserted at index 0 ahead of all originals, so the
            // loop below also writes into that copy.
            List<RecipientLocationData> locList = new List<RecipientLocationData>();
            locList.AddRange(LocationList.GetRange(0, LocationList.Count));
            locList.Insert(0, (RecipientLocationData)LocationList[0].Clone());

            RecipientLocationData loc = null;
            try
            {
                // Only controls with a non-null Tag were edited since the last load or paste.
                // Untouched fields therefore keep each location's own value, even when the
                // locations differ.
                for (int i = 0; i < locList.Count; i++)
                {
                    loc = locList[i];

                    if (textBoxTimeUntilOperational.Tag != null)
                        loc.TimeUntilOperational = Convert.ToDouble(textBoxTimeUntilOperational.Value) * 3600;
                    if (dateTimePickerAvailableAtDate.Tag != null)
                        loc.AvailableDate = Convert.ToDateTime(dateTimePickerAvailableAtDate.Value);
                    if (textBoxDumpSpots.Tag != null)
                    {
                        int dumpSpots = -1;
                        // Text that does not parse, such as the "unlimited" word that
                        // textBoxDumpSpots_Leave puts in, is stored as -1, the value LoadData
                        // shows as unlimited.
                        if (Int32.TryParse(textBoxDumpSpots.Text, out dumpSpots))
                        {
                            loc.DumpLocations = dumpSpots;
                        }
                        else
                        {
                            loc.DumpLocations = -1;
                        }
                    }
                    if (comboBoxShiftSchedule.Tag != null)
                    {
                        // A SelectedIndex of -1 throws here, and the catch below turns that into a
                        // false result.
                        ShiftScheduleInfo scheduleInfo = (ShiftScheduleInfo)comboBoxShiftSchedule.Items[comboBoxShiftSchedule.SelectedIndex];
                        loc.ShiftScheduleGUID = scheduleInfo.GUID;
                    }
                    if (checkBoxUnlimitedcapacity.Tag != null)
                        loc.UnlimitedCapacity = checkBoxUnlimitedcapacity.Checked;
                    if (textBoxBufferCapacity.Tag != null)
                        loc.MaximumCapacityKilo = (long)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToInt32(textBoxBufferCapacity.Value));
                    if (checkBoxUnlimitedCrusherSpeed.Tag != null)
                        loc.UnlimitedCrusherSpeed = checkBoxUnlimitedCrusherSpeed.Checked;
                    if (textBoxCrusherSpeedPerHour.Tag != null)
                        loc.CrusherSpeedPerHour = (int)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToInt32(textBoxCrusherSpeedPerHour.Value));
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
            return true;
        }

        public override void Paste(Object dataObject)
        {
            RecipientLocationData src = (RecipientLocationData)dataObject;
            // The pasted values are copied onto a clone of the first location, so the fields not
            // copied here keep that location's values.
            RecipientLocationData dest = (RecipientLocationData)LocationList[0].Clone();

            dest.TimeUntilOperational = src.TimeUntilOperational;
            dest.AvailableDate = src.AvailableDate;
            dest.DumpLocations = src.DumpLocations;
            dest.AllowedRockTypeToRecieve = src.AllowedRockTypeToRecieve;
            dest.ShiftScheduleGUID = src.ShiftScheduleGUID;
            dest.UnlimitedCapacity = src.UnlimitedCapacity;
            dest.MaximumCapacityKilo = src.MaximumCapacityKilo;
            dest.UnlimitedCrusherSpeed = src.UnlimitedCrusherSpeed;
            dest.CrusherSpeedPerHour = src.CrusherSpeedPerHour;
            dest.Visible = src.Visible;
            dest.VisibleByUser = src.VisibleByUser;

            List<RecipientLocationData> tmpLoc = new List<RecipientLocationData>();
            tmpLoc.Add(dest);
            // LoadData ends by clearing every Tag, so the tags must be set after this call.
            LoadData(tmpLoc, true);

            // Tagging every control makes the next SaveData write every pasted field into all
            // edited locations.
            textBoxTimeUntilOperational.Tag = 1;
            dateTimePickerAvailableAtDate.Tag = 1;
            textBoxDumpSpots.Tag = 1;
            comboBoxShiftSchedule.Tag = 1;
            checkBoxUnlimitedcapacity.Tag = 1;
            textBoxBufferCapacity.Tag = 1;
            checkBoxUnlimitedCrusherSpeed.Tag = 1;
            textBoxCrusherSpeedPerHour.Tag = 1;
            dirty = true;
        }

	    private void LoadData(List<RecipientLocationData> locList, bool paste)
        {
            RecipientLocationData firstLoc = null;
            RecipientLocationData loc = null;

            // While EnableEvents is false, ControlValueChanged ignores the changes made by filling
            // the controls, so loading tags nothing and leaves the tab clean. The checkbox
            // handlers still enable or disable their fields.
            EnableEvents = false;
            // initialize GUI with data
            for (int i = 0; i < locList.Count; i++)
            {
                loc = locList[i];
                if (firstLoc != null && firstLoc.TimeUntilOperational != loc.TimeUntilOperational)
                {
                    textBoxTimeUntilOperational.BackColor = ColorDifferent;
                }
                else
                {
                    // Unlike most fields, this one has a plain else, so every matching location
                    // writes the same value again.
                    textBoxTimeUntilOperational.Value = loc.TimeUntilOperational / 3600d;
                }

                if (firstLoc != null && firstLoc.AvailableDate != loc.AvailableDate)
                {
                    dateTimePickerAvailableAtDate.BackColor = ColorDifferent;
                }
                else if (firstLoc == null)
                {
                    if (loc.AvailableDate == DateTime.MinValue)
                    {
                        // DateTime.MinValue is below the earliest date the picker accepts, so it
                        // is shown as the picker's MinDate.
                        dateTimePickerAvailableAtDate.Value = dateTimePickerAvailableAtDate.MinDate;
                    }
                    else
                    {
                        dateTimePickerAvailableAtDate.Value = loc.AvailableDate;
                    }
                }

                if (firstLoc != null && firstLoc.DumpLocations != loc.DumpLocations)
                {
                    textBoxDumpSpots.BackColor = ColorDifferent;
                }
                else if (firstLoc == null)
                {
                    // A negative count means unlimited and is shown as the localized word, not a
                    // number.
                    if (loc.DumpLocations < 0)
                        textBoxDumpSpots.Text = MineSim.General_UnlimitedWord_Text;
                    else
                        textBoxDumpSpots.Text = loc.DumpLocations.ToString();
                }

                if (firstLoc != null && firstLoc.ShiftScheduleGUID != loc.ShiftScheduleGUID)
                {
                    comboBoxShiftSchedule.BackColor = ColorDifferent;
                }
                else if (firstLoc == null)
                {
                    // If no entry matches the GUID, the selection is left as it was.
                    for (int j = 0; j < comboBoxShiftSchedule.Items.Count; j++)
                    {
                        if (((ShiftScheduleInfo)comboBoxShiftSchedule.Items[j]).GUID.Equals(loc.ShiftScheduleGUID))
                        {
                            comboBoxShiftSchedule.SelectedIndex = j;
                            break;
                        }
                    }
                }

                if (firstLoc != null && firstLoc.UnlimitedCapacity != loc.UnlimitedCapacity)
                {
                    checkBoxUnlimitedcapacity.BackColor = ColorDifferent;
                }
                else if (firstLoc == null)
                {
                    checkBoxUnlimitedcapacity.Checked = loc.UnlimitedCapacity;
                }

                if (firstLoc != null && firstLoc.MaximumCapacityKilo != loc.MaximumCapacityKilo)
                {
                    textBoxBufferCapacity.BackColor = ColorDifferent;
                }
                else
                {
                    // A negative capacity is replaced by 10000 kilos inside the location object
                    // itself before it is converted for display. Because of the plain else, this
                    // runs for each location that matches the first.
                    if (loc.MaximumCapacityKilo < 0)
                        loc.MaximumCapacityKilo = 10000;
                    textBoxBufferCapacity.Value = ModelData.Settings.Convert2TonneFromKilos(loc.MaximumCapacityKilo);
                }

                if (firstLoc != null && firstLoc.UnlimitedCrusherSpeed != loc.UnlimitedCrusherSpeed)
                {
                    checkBoxUnlimitedCrusherSpeed.BackColor = ColorDifferent;
                }
                else if (firstLoc == null)
                {
                    checkBoxUnlimitedCrusherSpeed.Checked = loc.UnlimitedCrusherSpeed;
                }

                if (firstLoc != null && firstLoc.CrusherSpeedPerHour != loc.CrusherSpeedPerHour)
                {
                    textBoxCrusherSpeedPerHour.BackColor = ColorDifferent;
                }
                else if (firstLoc == null)
                {
                    textBoxCrusherSpeedPerHour.Value = ModelData.Settings.Convert2TonneFromKilos(loc.CrusherSpeedPerHour);
                }

                if (i == 0)
                {
                    firstLoc = loc;
                }
            }
            dirty = false;
            EnableEvents = true;
            // The clearing comes last, so no tags are left over from the load itself.
            ResetTAG( Controls );
        }

        /// <summary>
        /// Recursively clears Tag on leaf controls only. A container with children, such as
        /// panelMain, keeps its own Tag; only its children are cleared.
        /// </summary>
        private void ResetTAG(Control.ControlCollection ctr)
        {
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

        private static RecipientLocationData LocConverter(LocationData loc)
        {
            return (RecipientLocationData)loc;
        }

	    public override bool Dirty
        {
            get
            {
                return base.Dirty;
            }
            set
            {
                base.Dirty = value;
            }
        }
	    #endregion

        /// <summary>
        /// Fired by the value-change events hooked up in InitializeComponent; the Tag set here is
        /// what SaveData checks before writing a field.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (EnableEvents)
            {
                ((Control)sender).Tag = 1;
                dirty = true;
            }
        }

        private void textBoxDumpSpots_Leave(object sender, EventArgs e)
        {
            int i = - 1;
            // Unparsable or negative input is shown as the "unlimited" word, which SaveData stores
            // as -1. Zero and positive numbers stay as typed.
            if (!Int32.TryParse(textBoxDumpSpots.Text, out i))
            {
                textBoxDumpSpots.Text = MineSim.General_UnlimitedWord_Text;
            }
            else if (i < 0)
            {
                textBoxDumpSpots.Text = MineSim.General_UnlimitedWord_Text;
            }
            // Runs even when the text did not change, so leaving the box marks dump spots as
            // edited once events are enabled.
            ControlValueChanged(sender, e);
        }

        private void checkBoxUnlimitedcapacity_CheckedChanged(object sender, EventArgs e)
        {
            // A checked box means unlimited capacity, so the tonnage label and field are disabled.
            bool flag = !checkBoxUnlimitedcapacity.Checked;
            labelBufferCapacity.Enabled = flag;
            textBoxBufferCapacity.Enabled = flag;
            ControlValueChanged(sender, e);
            // When limits are switched back on with an empty field, it gets a default of 1000 in
            // the control's tonne units, so SaveData's Convert.ToInt32 has a value to read.
            if (!checkBoxUnlimitedcapacity.Checked && textBoxBufferCapacity.Value == DBNull.Value)
                textBoxBufferCapacity.Value = 1000;
        }

        private void dateTimePickerAvailableAtDate_ValueChanged(object sender, EventArgs e)
        {
            ControlValueChanged(sender, e);
        }

        private void checkBoxUnlimitedCrusherSpeed_CheckedChanged(object sender, EventArgs e)
        {
            // Unlimited speed disables the speed label and field. Their value is kept and, if
            // tagged, is still saved.
            labelCapacityPerHour.Enabled = textBoxCrusherSpeedPerHour.Enabled = !checkBoxUnlimitedCrusherSpeed.Checked;
            ControlValueChanged(sender, e);
        }
	}
}
