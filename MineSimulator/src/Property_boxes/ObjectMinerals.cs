/*
 * Shows the mineral amounts of one or more locations in a property tab and writes edits back into
 * them. The constructor builds the controls, sets the caption, hides the tab and then loads the
 * list. LoadData fills the MineralsControl from the first location and colours the grid when a
 * later location's amounts differ from it. SaveData copies the control's amounts into the
 * locations only when the control reports edits. SetTabState switches between the grid panel and a
 * hint label depending on whether ore rock exists.
 */
namespace MineSimulator.Property_boxes
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using SyvoLia.Baseclasses;
    using SyvoLia;
    using SimDataStorage;
    public class ObjectMinerals : PropertyTab
    {
        /// <summary>
        /// Locations edited together; entry 0 is the reference for comparison, cloning and pasting,
        /// so SaveData and Paste need a non-empty list.
        /// </summary>
        private List<LocationData> LocationList;
        private IContainer components;
        private ImageList imageList1;
        private Label labelInfo;
        private MineralsControl minerals;
        /// <summary>
        /// Grid background used when the selected locations do not share the same mineral amounts.
        /// </summary>
        private Color ColorDifferent = DataStorage.ColorDifferent;
        private Dictionary<Guid, string> MineralsTable = new Dictionary<Guid, string>();

        public ObjectMinerals(List<LocationData> locList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.Minerals, modelData)
        {
            InitializeComponent();
            Init();

            LocationList = locList;
            LoadData(LocationList, false);
        }

        private void Init()
        {
            Caption = MineSim.Mineral_Text;
            Visible = false;
        }

        public override bool SaveData(out String error)
        {
            error = "";
            List<LocationData> locationList = new List<LocationData>();
            // Works on a new list holding a clone of the first location in front of the original
            // entries, so with two locations the loop runs three times.
            locationList.AddRange(LocationList.GetRange(0, LocationList.Count));
            locationList.Insert(0, (LocationData)LocationList[0].Clone());

            LocationData actLoc = null;
            try
            {
                for (int i = 0; i < locationList.Count; i++)
                {
                    actLoc = locationList[i];
                    // When the control is unchanged, each location keeps its own amounts, which
                    // matters when they differed; otherwise every entry gets the result of its own
                    // SaveData call.
                    if (minerals.Dirty)
                    {
                        actLoc.MineralAmounts = minerals.SaveData(out string err);
                        if (err != "")
                        {
                            // Errors are collected but still return true; only an exception makes
                            // the method return false.
                            error = error + String.Format("Error when saving mineral info: {0}\n", err);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception message replaces any text collected so far.
                error = e.Message;
                return false;
            }
            return true;
        }

        public override void Paste(Object dataObject)
        {
            LocationData loc = (LocationData)dataObject;
            // All data comes from a clone of the first location; only the two visibility flags
            // come from the pasted object, and the cast throws if it is not a LocationData.
            LocationData newLoc = (LocationData)LocationList[0].Clone();
            newLoc.Visible = loc.Visible;
            newLoc.VisibleByUser = loc.VisibleByUser;
            List<LocationData> locList = new List<LocationData>();
            locList.Add(newLoc);
            LoadData(locList, true);
            // Set after LoadData because LoadData ends by clearing dirty.
            dirty = true;
        }

        public override void SetTabState(TabStateEnum state)
        {
            switch (state)
            {
                case TabStateEnum.OreRockExist:
                    panelMain.Visible = true; // Show minerals
                    labelInfo.Visible = false;
                    break;
                case TabStateEnum.OreRockNonExisting:
                    panelMain.Visible = false;
                    labelInfo.Visible = true;
                    break;
                default:
                    break;
            }
        }

        // Read file data into Control
        private void LoadData(List<LocationData> locList, Boolean paste)
        {
            LocationData prev = null;
            LocationData act = null;
            for (int i = 0; i < locList.Count; i++)
            {
                act = locList[i];
                // prev is fixed to the first entry, so with locations A, B, C both B and C are
                // compared with A; the grid is loaded only for A, and once coloured it is not
                // reset here.
                if (prev != null && !prev.MineralAmounts.IsEqual(act.MineralAmounts))
                {
                    minerals.GridBackColor = ColorDifferent;
                }
                else
                {
                    if (prev == null)
                        minerals.LoadData(ModelData.Settings, act.MineralAmounts, false);
                }
                if (i == 0)
                    prev = act;
            }
            // Clears the flags so that loading itself does not count as a user edit.
            dirty = false;
            ResetTAG(Controls);
        }

        private void ResetTAG(ControlCollection ctr)
        {
            // Descends into containers without clearing their own Tag; only leaf controls are
            // reset.
            foreach (Control c in ctr)
            {
                if (c.Controls.Count > 0)
                {
                    ResetTAG(c.Controls);
                    continue;
                }
                c.Tag = null;
            }
        }

        private static LocationData LocConverter(LocationData loc)
        {
            return loc;
        }

        /// <summary>
        /// dirty handling to make sure that the user will be informed about 
        /// not saved settings
        /// </summary>
        public override Boolean Dirty
        {
            get
            {
                // Unsaved state from the grid control or from this tab's own flag both count.
                return minerals.Dirty | dirty;
            }
        }


        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            // Tag 1 marks the control as edited until the next ResetTAG.
            if (EnableEvents)
            {
                ((Control)sender).Tag = 1;
                dirty = true;
            }
        }

        private void netFlexGridMinerals_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (EnableEvents)
                ControlValueChanged(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ObjectMinerals));
            imageList1 = new ImageList(components);
            labelInfo = new Label();
            minerals = new MineralsControl();
            panelMain.SuspendLayout();
            SuspendLayout();
            // 
            // panelMain
            // 
            panelMain.Controls.Add(minerals);
            panelMain.Size = new Size(441, 275);
            // 
            // imageList1
            // 
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "delete.ico");
            imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // labelInfo
            // 
            labelInfo.AutoSize = true;
            labelInfo.Location = new Point(125, 173);
            labelInfo.Name = "labelInfo";
            labelInfo.Size = new Size(225, 13);
            labelInfo.TabIndex = 4;
            labelInfo.Text = "No ore exist. Select ore if minerals shall be set!";
            // 
            // minerals
            // 
            minerals.BackColor = Color.White;
            minerals.Dock = DockStyle.Fill;
            minerals.GridBackColor = Color.White;
            minerals.Location = new Point(0, 0);
            minerals.Name = "minerals";
            minerals.Size = new Size(441, 275);
            minerals.TabIndex = 3;
            // 
            // ObjectMinerals
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(labelInfo);
            Name = "ObjectMinerals";
            Controls.SetChildIndex(panelMain, 0);
            Controls.SetChildIndex(labelInfo, 0);
            panelMain.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
