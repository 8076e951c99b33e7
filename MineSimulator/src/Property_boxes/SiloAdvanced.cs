/*
 * Edits the rock-clearing settings shared by one or more silo locations in a single tab. The
 * constructor casts the given locations to SiloLocationData, and LoadData fills the controls from
 * them. A control's Tag serves as an "edited" flag: ControlValueChanged sets it, and LoadData
 * clears it. SaveData writes only the tagged controls' values to every location, converting hours
 * shown to the user into stored seconds. Paste loads the copied values into the controls and tags
 * all three so the next save applies them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using System.Drawing;

namespace MineSimulator.Property_boxes
{
    public partial class SiloAdvanced: PropertyTab
    {
        /// <summary>
        /// Locations edited together; SaveData and Paste read index 0, so the list is expected to
        /// hold at least one entry.
        /// </summary>
        private List<SiloLocationData> LocationList;
        private Color ColorDifferent = SimDataStorage.DataStorage.ColorDifferent;

        public SiloAdvanced(List<LocationData> locList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.Dependency1, modelData)
        {
            InitializeComponent();
            Init();
            // Each LocationData must actually be a SiloLocationData, or the cast in LocConverter
            // throws.
            LocationList = locList.ConvertAll<SiloLocationData>(LocConverter);
            LoadData(LocationList, false);
        }

        private void Init()
        {
            this.Caption = MineSim.LoadingBayAdvanced_Caption;
            this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            this.panelMain.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
            toolTip1.SetToolTip(textBoxTimesBetweenChecks, MineSim.LoadingBayAdvanced_textBoxTimesBetweenChecks_Tooltip_Text);
            this.Visible = true;
        }

        public override bool SaveData(out string error)
        {
            error = "";
            List<SiloLocationData> allLocations = new List<SiloLocationData>();
            allLocations.AddRange(LocationList.GetRange(0, LocationList.Count));
            // A clone of the first location is placed at index 0 and receives the same values as
            // the real entries.
            allLocations.Insert(0, (SiloLocationData)LocationList[0].Clone());
            try
            {
                foreach (var locData in allLocations)
                {
                    // A null Tag means the user left that control unchanged, so each location
                    // keeps its own value, even where the locations differ.
                    if (checkBoxAllowRockToBeRemoved.Tag != null)
                    {
                        locData.AllowUntouchedRockToBeCleared = checkBoxAllowRockToBeRemoved.Checked;
                    }

                    if (textBoxTimeUntilClear.Tag != null)
                    {
                        // The control shows hours and storage holds seconds, for example 2 h
                        // becomes 7200.
                        locData.TimeBetweenCheckToClearRock = (uint)Convert.ToUInt32(textBoxTimeUntilClear.Value) * 3600; // Convert time to seconds
                    }

                    if (textBoxTimesBetweenChecks.Tag != null)
                    {
                        locData.NumberOfFetchesBetweenCheckToAllowHalfLoads = Convert.ToInt16(textBoxTimesBetweenChecks.Value);
                    }
                }
            }
            catch (Exception err)
            {
                error = err.Message;
                return false;
            }
            // Any conversion failure is caught above and reported through error instead of being
            // thrown.
            return true;
        }

        public override void Paste(Object dataObject)
        {
            SiloLocationData data = (SiloLocationData)dataObject;
            SiloLocationData tmpSiloLocationData = (SiloLocationData)LocationList[0].Clone();
            tmpSiloLocationData.AllowUntouchedRockToBeCleared = data.AllowUntouchedRockToBeCleared;
            tmpSiloLocationData.TimeBetweenCheckToClearRock = data.TimeBetweenCheckToClearRock;
            tmpSiloLocationData.NumberOfFetchesBetweenCheckToAllowHalfLoads = data.NumberOfFetchesBetweenCheckToAllowHalfLoads;
            List<SiloLocationData> list = new List<SiloLocationData>();
            list.Add(tmpSiloLocationData);
            // LoadData clears all Tags, so the flags are set only after it has run.
            this.LoadData(list, true);
            checkBoxAllowRockToBeRemoved.Tag = 1;
            textBoxTimesBetweenChecks.Tag = 1;
            textBoxTimeUntilClear.Tag = 1;
            dirty = true;
        }

        private void LoadData(List<SiloLocationData> locList, bool paste)
        {
            SiloLocationData locDataFirst = null;
            SiloLocationData locData = null;
            for (int i = 0; i < locList.Count; i++)
            {
                locData = locList[i];

                // locDataFirst is still null while i is 0, so the first location always fills the
                // controls, and later ones only colour a control when their value differs from it.
                if (locDataFirst != null && locDataFirst.AllowUntouchedRockToBeCleared != locData.AllowUntouchedRockToBeCleared)
                {
                    checkBoxAllowRockToBeRemoved.BackColor = ColorDifferent;
                }
                else
                {
                    checkBoxAllowRockToBeRemoved.Checked = locData.AllowUntouchedRockToBeCleared;
                }

                if (locDataFirst != null && locDataFirst.TimeBetweenCheckToClearRock != locData.TimeBetweenCheckToClearRock)
                {
                    textBoxTimeUntilClear.BackColor = ColorDifferent;
                }
                else
                {
                    // 7200 seconds is shown as 2 hours.
                    textBoxTimeUntilClear.Value = locData.TimeBetweenCheckToClearRock / 3600; // Convert to hours before presenting to user
                }

                if (locDataFirst != null && locDataFirst.NumberOfFetchesBetweenCheckToAllowHalfLoads != locData.NumberOfFetchesBetweenCheckToAllowHalfLoads)
                {
                    textBoxTimesBetweenChecks.BackColor = ColorDifferent;
                }
                else
                {
                    textBoxTimesBetweenChecks.Value = locData.NumberOfFetchesBetweenCheckToAllowHalfLoads;
                }

                if (i == 0)
                {
                    locDataFirst = locData;
                }
            }
            // Setting Checked or Value above can fire ControlValueChanged, so the dirty flag and
            // Tags set while loading are cleared here.
            this.dirty = false;
            ResetTAG(this.Controls);
        }

        private void ResetTAG(Control.ControlCollection ctr)
        {
            foreach (Control con in ctr)
            {
                // Only leaf controls get their Tag cleared; containers are only descended into.
                if (con.Controls.Count > 0)
                    ResetTAG(con.Controls);
                else
                    con.Tag = null;
            }
        }

        private static SiloLocationData LocConverter(LocationData loc)
        {
            return (SiloLocationData)loc;
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            // Tagging the sender marks it for SaveData; nothing is marked while EnableEvents is
            // false.
            if (EnableEvents)
            {
                ((Control)sender).Tag = 1;
                dirty = true;
            }
        }
    }
}
