/*
 * Shows each vehicle of type Other in a grid with an Allowed check box and writes the checked
 * vehicles back to the activity on OK. The constructor builds the controls, applies the
 * DataStorage colours and icon, then LoadData fills one row per vehicle from the activity's
 * AllowedPerformerIDs. Grid edits set the dirty flag through AfterEdit. Only buttonOK_Click
 * changes the activity; Cancel has no handler, so it leaves AllowedPerformerIDs untouched.
 */
namespace MineSimulator.ActivityProperties
{
    using C1.Win.C1FlexGrid;
    using NETFlexGrid;
    using SimDataStorage;
    using SyvoLia.Baseclasses;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog that chooses which vehicles of type Other may perform an activity.
    /// </summary>
    public class AllowedVehicles : Form
    {
        /// <summary>
        /// OK assigns AllowedPerformerIDs on this same object, so the caller sees the change
        /// without reading anything back.
        /// </summary>
        private Activity TheActivity;
        private Label labelInfo;
        private ExtendedPanel.ExtendedPanel panelAllowedVehicles;
        /// <summary>
        /// Set by the grid's AfterEdit handler and exposed through Dirty; the constructor clears it
        /// after loading.
        /// </summary>
        private bool dirty;
        protected ModelDataHolder ModelData;
        private NETFlexGrid netFlexGridAllowedVehicles;
        private Label labelDescription;
        private Label labelCaption;
        private Button buttonOK;
        private Button buttonCancel;
        private Container components;

        public AllowedVehicles(Activity act, ModelDataHolder modelData)
        {
            // Must come first, because Init and LoadData use the grid, labels and panel created
            // here.
            this.InitializeComponent();
            this.ModelData = modelData;
            this.TheActivity = act;
            this.Init();
            this.LoadData();
            // Cleared after loading so that filling the grid does not count as a user edit.
            this.dirty = false;
        }

        /// <summary>
        /// buttonOK has DialogResult OK, so the form closes after this handler runs. For example,
        /// with three rows and two checked, the two IDs are stored; with all three checked, null is
        /// stored.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // allChecked stays true only while every row is checked; isChecked holds the current
            // row's check state.
            bool allChecked = true;
            bool isChecked = false;
            System.Collections.Generic.List<Guid> checkedIDs = new System.Collections.Generic.List<Guid>();
            // Starts past the fixed header rows, so only vehicle rows are read.
            for (int i = this.netFlexGridAllowedVehicles.Rows.Fixed;
                i < this.netFlexGridAllowedVehicles.Rows.Count;
                i++)
            {
                // The Active column has a Boolean data type, and LoadData sets it to true or false
                // on every row, so the cast has a value to read.
                isChecked = (bool) this.netFlexGridAllowedVehicles[i, "Active"];
                if (isChecked)
                {
                    // Each row's UserData holds the MineVehicle set in LoadData.
                    checkedIDs.Add(((MineVehicle)
                        this.netFlexGridAllowedVehicles.Rows[i].UserData).ID);
                }
                else
                {
                    allChecked = false;
                }
            }
            // When every vehicle is checked the list is stored as null, the same state LoadData
            // reads as all allowed. With no rows at all, null is stored too.
            if (allChecked)
            {
                this.TheActivity.AllowedPerformerIDs = null;
            }
            else
            {
                // Otherwise only the checked IDs are stored; an empty list means no vehicle is
                // allowed.
                this.TheActivity.AllowedPerformerIDs = checkedIDs;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Init()
        {
            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelAllowedVehicles.BackColor = DataStorage.Instance.FrameBackgroundColor;
            if (DataStorage.DialogIcon != null)
            {
                base.Icon = DataStorage.DialogIcon;
            }
        }

        /// <summary>
        /// The grid starts with one row, so rows added by LoadData come after it; labelInfo starts
        /// hidden and only LoadData shows it.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof (AllowedVehicles));
            this.netFlexGridAllowedVehicles = new NETFlexGrid();
            this.labelDescription = new Label();
            this.labelCaption = new Label();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.labelInfo = new Label();
            this.panelAllowedVehicles = new ExtendedPanel.ExtendedPanel();
            this.netFlexGridAllowedVehicles.BeginInit();
            this.panelAllowedVehicles.SuspendLayout();
            base.SuspendLayout();
            this.netFlexGridAllowedVehicles.AllowToolTip = AllowDraggingEnum.None;
            this.netFlexGridAllowedVehicles.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
            this.netFlexGridAllowedVehicles.AutoAdjustSize = false;
            this.netFlexGridAllowedVehicles.ColumnInfo =
                "2,1,0,0,0,85,Columns:0{Width:153;Name:\"Vehicle\";Caption:\"Vehicle\";}\t1{Width:53;Name:\"Active\";Caption:\"Allowed\";Style:\"DataType:System.Boolean;ImageAlign:CenterCenter;\";}\t";
            this.netFlexGridAllowedVehicles.ExtendLastCol = true;
            this.netFlexGridAllowedVehicles.Location = new Point(8, 80);
            this.netFlexGridAllowedVehicles.Name = "netFlexGridAllowedVehicles";
            this.netFlexGridAllowedVehicles.Rows.Count = 1;
            this.netFlexGridAllowedVehicles.Rows.DefaultSize = 0x11;
            this.netFlexGridAllowedVehicles.Size = new Size(240, 0xb8);
            this.netFlexGridAllowedVehicles.StyleInfo = manager.GetString("netFlexGridAllowedVehicles.StyleInfo");
            this.netFlexGridAllowedVehicles.TabIndex = 0;
            this.netFlexGridAllowedVehicles.AfterEdit += new RowColEventHandler(this.netFlexGridAllowedVehicles_AfterEdit);
            this.labelDescription.Location = new Point(8, 9);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new Size(0xb0, 0x18);
            this.labelDescription.TabIndex = 1;
            this.labelDescription.Text = "Check which vehicles are allowed to perform this activity";
            this.labelCaption.Location = new Point(8, 0x38);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new Size(0x50, 0x10);
            this.labelCaption.TabIndex = 1;
            this.labelCaption.Text = "Vehicles:";
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(40, 0x120);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(0x4b, 0x17);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(0x90, 0x120);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(0x4b, 0x17);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.labelInfo.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelInfo.Location = new Point(8, 0x30);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(240, 0x38);
            this.labelInfo.TabIndex = 1;
            this.labelInfo.Text =
                "Only 'other' vehicle types are allowed here. No 'other' vehicles exist in the simulation.";
            this.labelInfo.Visible = false;
            this.panelAllowedVehicles.BorderColor = Color.Gray;
            this.panelAllowedVehicles.CaptionColorOne = Color.White;
            this.panelAllowedVehicles.CaptionColorTwo = Color.FromArgb(0x9b, 0xff, 0xa5, 0);
            this.panelAllowedVehicles.CaptionFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.panelAllowedVehicles.CaptionTextColor = Color.Black;
            this.panelAllowedVehicles.Controls.Add(this.netFlexGridAllowedVehicles);
            this.panelAllowedVehicles.Controls.Add(this.labelCaption);
            this.panelAllowedVehicles.Controls.Add(this.labelInfo);
            this.panelAllowedVehicles.Controls.Add(this.labelDescription);
            this.panelAllowedVehicles.DirectionCtrlColor = Color.DarkGray;
            this.panelAllowedVehicles.DirectionCtrlHoverColor = Color.Orange;
            this.panelAllowedVehicles.Location = new Point(8, 8);
            this.panelAllowedVehicles.Name = "panelAllowedVehicles";
            this.panelAllowedVehicles.ShowCaption = false;
            this.panelAllowedVehicles.Size = new Size(0xfd, 0x110);
            this.panelAllowedVehicles.TabIndex = 15;
            base.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(270, 0x13c);
            base.Controls.Add(this.panelAllowedVehicles);
            base.Controls.Add(this.buttonOK);
            base.Controls.Add(this.buttonCancel);
            base.FormBorderStyle = FormBorderStyle.Fixed3D;
            base.Name = "AllowedVehicles";
            this.Text = "AllowedVehicles";
            this.netFlexGridAllowedVehicles.EndInit();
            this.panelAllowedVehicles.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// One row per vehicle of type Other; other vehicle types are never listed.
        /// </summary>
        private void LoadData()
        {
            // Holds the last row added, so after the loop it also tells whether any row was added.
            Row ro = null;
            for (int i = 0; i < this.ModelData.Vehicles.Count; i++)
            {
                // Rows keep the order of ModelData.Vehicles.
                if (this.ModelData.Vehicles[i].Type == MineVehicle.VehicleTypeEnum.Other)
                {
                    ro = this.netFlexGridAllowedVehicles.Rows.Add();
                    ro["Vehicle"] = this.ModelData.Vehicles[i].Name;
                    // A null list checks every row; otherwise a row is checked only when its ID is
                    // in the list.
                    if ((this.TheActivity.AllowedPerformerIDs == null) ||
                        this.TheActivity.AllowedPerformerIDs.Contains(this.ModelData.Vehicles[i].ID))
                    {
                        ro["Active"] = true;
                    }
                    else
                    {
                        ro["Active"] = false;
                    }
                    // Lets buttonOK_Click get the vehicle's ID back from the row.
                    ro.UserData = this.ModelData.Vehicles[i];
                }
            }
            // ro stays null when no Other vehicle exists, so the grid is hidden and the info label
            // explains why.
            if (ro == null)
            {
                this.netFlexGridAllowedVehicles.Visible = false;
                this.labelCaption.Visible = false;
                this.labelInfo.Visible = true;
            }
            this.netFlexGridAllowedVehicles.OnRowColChanged();
        }

        /// <summary>
        /// Any finished edit of a grid cell counts; a check box toggled back to its old value still
        /// leaves the flag set.
        /// </summary>
        private void netFlexGridAllowedVehicles_AfterEdit(object sender, RowColEventArgs e)
        {
            this.dirty = true;
        }

        /// <summary>
        /// Reports edits made since loading; neither OK nor Cancel resets it.
        /// </summary>
        public bool Dirty
        {
            get
            {
                return this.dirty;
            }
        }
    }
}
