/*
 * Edits three rock-clearing settings on a property tab, for one or more locations at once. The
 * constructor builds the controls, then LoadData fills them from the locations and tints any field
 * whose value differs between them with ColorDifferent. Each control's Tag works as an edited
 * flag: ControlValueChanged sets it to 1, and ResetTAG clears it after every load. As a result,
 * SaveData writes only the fields the user touched or Paste filled. Paste copies the three
 * settings from another location into the controls as if the user had typed them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator.Property_boxes
{

    public class LocationAdvanced : PropertyTab
    {
        /// <summary>
        /// Locations edited together; the first entry supplies the values LoadData compares against
        /// and the template that Paste clones.
        /// </summary>
        private List<LocationData> LocationList;
        private Color ColorDifferent = SimDataStorage.DataStorage.ColorDifferent;
        private C1.Win.C1Input.C1NumericEdit textBoxTimeUntilClear;


        private System.ComponentModel.IContainer components;
        private ImageList imageList1;
        private CheckBox checkBoxAllowRockToBeRemoved;
        private Label labelInfo;
        private GroupBox groupBoxAdvanced;
        private Label labelTimeUntilClear;
        private Label labelTurn;
        private C1.Win.C1Input.C1NumericEdit textBoxTimesBetweenChecks;
        private Label labelTimesBetweenChecks;


        /// <summary>
        /// InitializeComponent must run before Init, which sets a tooltip on a control it creates.
        /// LoadData comes last so the Tags it resets discard the value changes it causes.
        /// </summary>
        public LocationAdvanced(List<LocationData> locList, ModelDataHolder modelData) : base(PropertyTabTypeEnum.Dependency1, modelData)
		{
			this.InitializeComponent();
            this.Init();

            this.LocationList = locList;
            this.LoadData(this.LocationList,false);
		}


        void Init()
        {
            this.Caption = MineSim.LoadingBayAdvanced_Caption;
            this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            this.panelMain.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;

            this.toolTip1.SetToolTip(this.textBoxTimesBetweenChecks, MineSim.LoadingBayAdvanced_textBoxTimesBetweenChecks_Tooltip_Text);

            this.Visible = true;
        }


        public override bool SaveData(out string error)
        {
            error = "";

            // Copies the list and adds a clone of the first location at index 0, so the loop
            // visits that clone plus every listed entry.
            List<LocationData> list = new List<LocationData>();
            list.AddRange(LocationList.GetRange(0, LocationList.Count));
            list.Insert(0, (LocationData)LocationList[0].Clone());

            LocationData loc = null;
            try 
            {
                for (int i = 0; i < list.Count; i++)
                {
                    loc = list[i];

                    if (this.checkBoxAllowRockToBeRemoved.Tag != null)
                        loc.AllowUntouchedRockToBeCleared = this.checkBoxAllowRockToBeRemoved.Checked;

                    // The box holds whole hours and the field stores seconds, so 3 becomes 10800.
                    if (this.textBoxTimeUntilClear.Tag != null)
                        loc.TimeBetweenCheckToClearRock = Convert.ToUInt32(this.textBoxTimeUntilClear.Value) * 3600;

                    // A count outside Int16's range makes Convert throw OverflowException; the
                    // catch turns it into a false result with the message in error.
                    if (this.textBoxTimesBetweenChecks.Tag != null)
                        loc.NumberOfFetchesBetweenCheckToAllowHalfLoads = Convert.ToInt16(this.textBoxTimesBetweenChecks.Value);  
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }

            return true;
        }

        public override void Paste(object dataObject)
        {
            // dataObject must be a LocationData or this cast throws.
            LocationData loc = (LocationData)dataObject;

            // Starts from a clone of the first location so that only the three pasted fields come
            // from the source.
            LocationData newData = (LocationData)LocationList[0].Clone();

            newData.AllowUntouchedRockToBeCleared = loc.AllowUntouchedRockToBeCleared;
            newData.TimeBetweenCheckToClearRock = loc.TimeBetweenCheckToClearRock;
            newData.NumberOfFetchesBetweenCheckToAllowHalfLoads = loc.NumberOfFetchesBetweenCheckToAllowHalfLoads;

            List<LocationData> list = new List<LocationData>();
            list.Add(newData);
            LoadData(list,true);

            // LoadData has just cleared every Tag, so the fields are flagged again here; without
            // this SaveData would skip the pasted values.
            checkBoxAllowRockToBeRemoved.Tag = 1;
            this.textBoxTimesBetweenChecks.Tag = 1;
            this.textBoxTimeUntilClear.Tag = 1;

            this.dirty = true;
        }

        private void LoadData(List<LocationData> locList, bool paste)
        {
            LocationData oldLoc = null;
            LocationData loc = null;
            for (int i = 0; i < locList.Count; i++)
            {
                loc = locList[i];

                // oldLoc is set only at index 0, so each later location is compared with the
                // first; on a mismatch the control keeps the first location's value and is tinted
                // instead.
                if (oldLoc != null && oldLoc.AllowUntouchedRockToBeCleared !=
                    loc.AllowUntouchedRockToBeCleared)
                    this.checkBoxAllowRockToBeRemoved.BackColor = ColorDifferent;
                else
                    this.checkBoxAllowRockToBeRemoved.Checked = loc.AllowUntouchedRockToBeCleared;

                // Stored seconds are shown as hours. For example, locations at 7200, 7200 and
                // 10800 show 2, and the box is tinted by the third.
                if (oldLoc != null && oldLoc.TimeBetweenCheckToClearRock !=
                    loc.TimeBetweenCheckToClearRock)
                    this.textBoxTimeUntilClear.BackColor = ColorDifferent;
                else
                    this.textBoxTimeUntilClear.Value = (loc.TimeBetweenCheckToClearRock / 3600);

                if (oldLoc != null && oldLoc.NumberOfFetchesBetweenCheckToAllowHalfLoads !=
                    loc.NumberOfFetchesBetweenCheckToAllowHalfLoads)
                    this.textBoxTimesBetweenChecks.BackColor = ColorDifferent;
                else
                    this.textBoxTimesBetweenChecks.Value = loc.NumberOfFetchesBetweenCheckToAllowHalfLoads;

                if (i == 0)
                    oldLoc = loc;
            }

            this.dirty = false;
            // Setting values above can raise ValueChanged and set Tags; clearing them here, along
            // with dirty, keeps a plain load from counting as an edit.
            this.ResetTAG(this.Controls);
        }

        private void ResetTAG(Control.ControlCollection ctr)
        {
            foreach (Control c in ctr)
            {
                // Containers are recursed into and keep their own Tag; only controls without
                // children are cleared.
                if (c.Controls.Count > 0)
                {
                    this.ResetTAG(c.Controls);
                    continue;
                }

                c.Tag = null;
            }
        }
        #region event handlers


        /// <summary>
        /// Controller for the event all the controls call when their value
        /// has changed. This function uses the inherited function from parent class
        /// to mark the control as changed
        /// <param name="sender">The control sending this event</param>
        /// <param name="e">Specifies the event being called</param>
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            // While EnableEvents is false, changes made in code leave the edited flag and dirty
            // state alone.
            if (this.EnableEvents)
            {
                ((Control)sender).Tag = 1;
                this.dirty = true;
            }
        }

   
        private void checkBoxAllowRockToBeRemoved_CheckedChanged(object sender, EventArgs e)
        {
            // The two number boxes and their labels are usable only while clearing is allowed,
            // which matches their disabled start in the designer.
            this.labelTimesBetweenChecks.Enabled = this.labelTimeUntilClear.Enabled =
                        this.labelTurn.Enabled = this.textBoxTimeUntilClear.Enabled =
                        this.textBoxTimesBetweenChecks.Enabled = 
                        this.checkBoxAllowRockToBeRemoved.Checked;

            // Also flags the checkbox itself as edited, so its state is saved.
            this.ControlValueChanged(sender, e);
        }
        #endregion


        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the ImageList created in InitializeComponent, so disposing it
            // releases that list.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationAdvanced));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.checkBoxAllowRockToBeRemoved = new System.Windows.Forms.CheckBox();
            this.textBoxTimeUntilClear = new C1.Win.C1Input.C1NumericEdit();
            this.labelInfo = new System.Windows.Forms.Label();
            this.groupBoxAdvanced = new System.Windows.Forms.GroupBox();
            this.labelTurn = new System.Windows.Forms.Label();
            this.textBoxTimesBetweenChecks = new C1.Win.C1Input.C1NumericEdit();
            this.labelTimesBetweenChecks = new System.Windows.Forms.Label();
            this.labelTimeUntilClear = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeUntilClear)).BeginInit();
            this.groupBoxAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimesBetweenChecks)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.groupBoxAdvanced);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // checkBoxAllowRockToBeRemoved
            // 
            this.checkBoxAllowRockToBeRemoved.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBoxAllowRockToBeRemoved.Location = new System.Drawing.Point(9, 56);
            this.checkBoxAllowRockToBeRemoved.Name = "checkBoxAllowRockToBeRemoved";
            this.checkBoxAllowRockToBeRemoved.Size = new System.Drawing.Size(284, 20);
            this.checkBoxAllowRockToBeRemoved.TabIndex = 1;
            this.checkBoxAllowRockToBeRemoved.Text = "Allow any rock to be removed after a set time";
            this.checkBoxAllowRockToBeRemoved.CheckedChanged += new System.EventHandler(this.checkBoxAllowRockToBeRemoved_CheckedChanged);
            // 
            // textBoxTimeUntilClear
            // 
            this.textBoxTimeUntilClear.DataType = typeof(int);
            this.textBoxTimeUntilClear.Enabled = false;
            this.textBoxTimeUntilClear.Location = new System.Drawing.Point(257, 76);
            this.textBoxTimeUntilClear.Name = "textBoxTimeUntilClear";
            this.textBoxTimeUntilClear.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
            this.textBoxTimeUntilClear.Size = new System.Drawing.Size(59, 20);
            this.textBoxTimeUntilClear.TabIndex = 10;
            this.textBoxTimeUntilClear.Tag = null;
            this.textBoxTimeUntilClear.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxTimeUntilClear.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Down;
            this.textBoxTimeUntilClear.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelInfo
            // 
            this.labelInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelInfo.Location = new System.Drawing.Point(6, 18);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(394, 35);
            this.labelInfo.TabIndex = 9;
            this.labelInfo.Text = "These settings control when any untouched rock at this location is allowed to be " +
    "transported away, even if it will not fill up a vehicle";
            // 
            // groupBoxAdvanced
            // 
            this.groupBoxAdvanced.Controls.Add(this.labelTurn);
            this.groupBoxAdvanced.Controls.Add(this.textBoxTimesBetweenChecks);
            this.groupBoxAdvanced.Controls.Add(this.labelTimesBetweenChecks);
            this.groupBoxAdvanced.Controls.Add(this.textBoxTimeUntilClear);
            this.groupBoxAdvanced.Controls.Add(this.labelTimeUntilClear);
            this.groupBoxAdvanced.Controls.Add(this.labelInfo);
            this.groupBoxAdvanced.Controls.Add(this.checkBoxAllowRockToBeRemoved);
            this.groupBoxAdvanced.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.groupBoxAdvanced.Location = new System.Drawing.Point(13, 15);
            this.groupBoxAdvanced.Name = "groupBoxAdvanced";
            this.groupBoxAdvanced.Size = new System.Drawing.Size(406, 135);
            this.groupBoxAdvanced.TabIndex = 13;
            this.groupBoxAdvanced.TabStop = false;
            this.groupBoxAdvanced.Text = "Advanced rock control";
            // 
            // labelTurn
            // 
            this.labelTurn.Enabled = false;
            this.labelTurn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelTurn.Location = new System.Drawing.Point(230, 105);
            this.labelTurn.Name = "labelTurn";
            this.labelTurn.Size = new System.Drawing.Size(30, 17);
            this.labelTurn.TabIndex = 11;
            this.labelTurn.Text = "turn";
            // 
            // textBoxTimesBetweenChecks
            // 
            this.textBoxTimesBetweenChecks.DataType = typeof(int);
            this.textBoxTimesBetweenChecks.Enabled = false;
            this.textBoxTimesBetweenChecks.Location = new System.Drawing.Point(165, 102);
            this.textBoxTimesBetweenChecks.Name = "textBoxTimesBetweenChecks";
            this.textBoxTimesBetweenChecks.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
            this.textBoxTimesBetweenChecks.Size = new System.Drawing.Size(59, 20);
            this.textBoxTimesBetweenChecks.TabIndex = 10;
            this.textBoxTimesBetweenChecks.Tag = null;
            this.textBoxTimesBetweenChecks.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxTimesBetweenChecks.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Down;
            this.textBoxTimesBetweenChecks.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelTimesBetweenChecks
            // 
            this.labelTimesBetweenChecks.Enabled = false;
            this.labelTimesBetweenChecks.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelTimesBetweenChecks.Location = new System.Drawing.Point(32, 105);
            this.labelTimesBetweenChecks.Name = "labelTimesBetweenChecks";
            this.labelTimesBetweenChecks.Size = new System.Drawing.Size(140, 17);
            this.labelTimesBetweenChecks.TabIndex = 10;
            this.labelTimesBetweenChecks.Text = "Check to clear after every";
            // 
            // labelTimeUntilClear
            // 
            this.labelTimeUntilClear.Enabled = false;
            this.labelTimeUntilClear.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelTimeUntilClear.Location = new System.Drawing.Point(32, 79);
            this.labelTimeUntilClear.Name = "labelTimeUntilClear";
            this.labelTimeUntilClear.Size = new System.Drawing.Size(228, 17);
            this.labelTimeUntilClear.TabIndex = 10;
            this.labelTimeUntilClear.Text = "Untouched rock can be moved after time (h):";
            // 
            // LoadingBayAdvanced
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LoadingBayAdvanced";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeUntilClear)).EndInit();
            this.groupBoxAdvanced.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimesBetweenChecks)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
