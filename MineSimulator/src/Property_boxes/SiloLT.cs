/*
 * Edits the loading-and-transport activity of one or more silo locations in a property tab. The
 * constructor casts every location to SiloLocationData, then LoadData pushes the activity into an
 * ActivityControl and colours it when locations differ from the first. The Tag of the activity
 * control acts as the change marker: Paste sets it, SaveData sets it when the control reports
 * edits, and ResetTAG clears leaf tags after loading. SaveData then writes the control's values
 * into each location's activity. The copy button serializes the first location to the clipboard,
 * but only when nothing is unsaved.
 */
namespace MineSimulator.Property_boxes
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Windows.Forms;
    using MineSimulator.ActivityProperties;
    using SyvoLia;
    using SyvoLia.Baseclasses;
    using SimDataStorage;

    public class SiloLT : PropertyTab
    {
        /// <summary>
        /// Entry 0 is the reference for comparison, cloning, pasting and copying.
        /// </summary>
        private List<SiloLocationData> LocationList;
        private IContainer components;
        private ImageList imageList1;
        private Label label1;
        private CheckBox checkBoxDevelopment;
        private ActivityControl activityLoadAndTransport;
        private Panel panel1;
        private Color ColorDifferent = DataStorage.ColorDifferent;

        public SiloLT(List<LocationData> locList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.Production, modelData)
        {
            InitializeComponent();
            Init();

            // The cast in LocConverter throws when an entry is not a SiloLocationData.
            LocationList = locList.ConvertAll<SiloLocationData>(LocConverter);
            LoadData(LocationList, false);
        }

        private void Init()
        {
            Caption = MineSim.LoadingAndTransportCaption;
            BackColor = DataStorage.Instance.BackgroundColor;
            panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
            this.Visible = true;
        }

        public override Boolean SaveData(out String error)
        {
            error = "";
            List<SiloLocationData> locationList = new List<SiloLocationData>();
            locationList.AddRange(LocationList.GetRange(0, LocationList.Count));
            // Same working list as the minerals tab: a clone of the first location in front of the
            // originals.
            locationList.Insert(0, (SiloLocationData)LocationList[0].Clone());

            SiloLocationData actLoc = null;

            // The control's own dirty flag is turned into the Tag marker so the loop below decides
            // by Tag alone.
            if (activityLoadAndTransport.Dirty)
                activityLoadAndTransport.Tag = 1;

            try
            {
                for (int i = 0; i < locationList.Count; i++)
                {
                    actLoc = locationList[i];
                    // Each location's existing activity object is passed in and filled; the first
                    // failure throws, so locations before it are already written and the method
                    // returns false.
                    if( activityLoadAndTransport.Tag != null)
                        if (!activityLoadAndTransport.SaveData(actLoc.LoadingAndTransportActivity, out String errLT))
                        {
                            error = error + errLT;
                            throw new Exception(error);
                        }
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
            SiloLocationData loc = (SiloLocationData)dataObject;
            SiloLocationData newLoc = (SiloLocationData)LocationList[0].Clone();
            // Unlike the minerals tab, the activity itself is taken from the pasted object.
            newLoc.SetLTActivity(loc.LoadingAndTransportActivity);
            newLoc.Visible = loc.Visible;
            newLoc.VisibleByUser = loc.VisibleByUser;
            List<SiloLocationData> locList = new List<SiloLocationData>();
            locList.Add(newLoc);
            LoadData(locList, true);
            // Set after LoadData, which finishes by clearing dirty and leaf tags, so the next
            // SaveData writes the pasted activity back.
            activityLoadAndTransport.Tag = 1;
            dirty = true;
        }

        // Read file data into Control
        private void LoadData(List<SiloLocationData> locList, Boolean paste)
        {
            SiloLocationData prev = null;
            SiloLocationData act = null;
            for (int i = 0; i < locList.Count; i++)
            {
                act = locList[i];
                // Each entry is compared with the first using the != operator of the activity
                // type; on a difference the control keeps the values already loaded and only its
                // colour changes.
                if (prev != null && prev.LoadingAndTransportActivity != act.LoadingAndTransportActivity)
                {
                    activityLoadAndTransport.BackColor = ColorDifferent;
                }
                else
                {
                    int x = activityLoadAndTransport.Height;
                    // Called for the first entry and again for every later entry whose activity
                    // compares equal, so two matching locations load the control twice.
                    activityLoadAndTransport.LoadData(null, act.LoadingAndTransportActivity, act, ModelData);
                    x = activityLoadAndTransport.Height - x;
                }
                if (i == 0)
                    prev = act;
            }
            dirty = false;
            ResetTAG(Controls);
        }

        private void ResetTAG(ControlCollection ctr)
        {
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

        // Its a required delegate
        private static SiloLocationData LocConverter(LocationData loc)
        {
            return (SiloLocationData)loc;
        }

        /// <summary>
        /// dirty handling to make sure that the user will be informed about 
        /// not saved settings
        /// </summary>
        public override Boolean Dirty
        {
            get
            {
                // Combines the activity control's edits with the base class's dirty state.
                return activityLoadAndTransport.Dirty | base.Dirty;
            }
        }


        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (EnableEvents)
            {
                ((Control)sender).Tag = 1;
                dirty = true;
            }
        }

        private void checkBoxDevelopment_CheckedChanged(object sender, EventArgs e)
        {
            ControlValueChanged(sender, e);

        }

        private void checkBoxUnlimitedCapacity_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void buttonCopy_Click(object sender, EventArgs e)
        {
            // Copying is refused while edits are pending, so the clipboard only receives stored
            // data.
            if (Dirty)
            {
                // The copy function only works on saved data
                MessageBox.Show("The copy function is only working on saved data. " +
                                "Reopen this dialog and click this button again!");
                return;
            }

            MemoryStream stream = null;
            BinaryFormatter bf = new BinaryFormatter();
            try
            {
                Byte[] arr = null;

                stream = new MemoryStream();
                // GetBuffer returns the stream's internal array, which can be longer than the
                // serialized bytes; that whole array is put on the clipboard under the format name
                // LoadingBay.
                bf.Serialize(stream, LocationList[0]);
                arr = stream.GetBuffer();
                stream.Close();
                Clipboard.SetData("LoadingBay", arr);
            }
            catch (Exception)
            {
                // Failures are swallowed after closing the stream, so the user gets no message and
                // the clipboard is left as it was.
                if (stream != null && stream.CanRead)
                {
                    stream.Close();
                }
            }
        }

        private void buttonPaste_Click(object sender, EventArgs e)
        {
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LoadingBayLT));
            imageList1 = new ImageList(components);
            label1 = new Label();
            checkBoxDevelopment = new CheckBox();
            panel1 = new Panel();
            activityLoadAndTransport = new ActivityControl();
            panelMain.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // panelMain
            // 
            panelMain.Controls.Add(panel1);
            // 
            // imageList1
            // 
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "delete.ico");
            imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // label1
            // 
            label1.Location = new Point(13, 0);
            label1.Name = "label1";
            label1.Size = new Size(200, 16);
            label1.TabIndex = 2;
            label1.Text = "Loading and transport parameters";
            // 
            // checkBoxDevelopment
            // 
            checkBoxDevelopment.Enabled = false;
            checkBoxDevelopment.Location = new Point(173, 0);
            checkBoxDevelopment.Name = "checkBoxDevelopment";
            checkBoxDevelopment.Size = new Size(120, 24);
            checkBoxDevelopment.TabIndex = 1;
            checkBoxDevelopment.Text = "Shall be developed";
            checkBoxDevelopment.Visible = false;
            // 
            // panel1
            // 
            panel1.AutoScroll = true;
            panel1.Controls.Add(label1);
            panel1.Controls.Add(activityLoadAndTransport);
            panel1.Controls.Add(checkBoxDevelopment);
            panel1.Location = new Point(3, 3);
            panel1.Name = "panel1";
            panel1.Size = new Size(436, 276);
            panel1.TabIndex = 3;
            // 
            // activityLoadAndTransport
            // 
            activityLoadAndTransport.BackColor = Color.Transparent;
            activityLoadAndTransport.ActivityTypeToShow = ActivityTypeEnum.LoadingTransport;
            activityLoadAndTransport.GlobalEdit = false;
            activityLoadAndTransport.Location = new Point(6, 16);
            activityLoadAndTransport.MinimumSize = new Size(288, 0);
            activityLoadAndTransport.Name = "activityLoadAndTransport";
            activityLoadAndTransport.PanelColor = SystemColors.Control;
            activityLoadAndTransport.RoundedCorners = true;
            activityLoadAndTransport.ShowNothing = false;
            activityLoadAndTransport.Size = new Size(402, 290);
            activityLoadAndTransport.TabIndex = 0;
            // 
            // SiloLT
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "LoadingBayLT";
            panelMain.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
