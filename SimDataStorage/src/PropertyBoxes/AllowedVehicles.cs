/*
 * Lets the user tick which vehicles of type Other may perform one activity. The constructor fills
 * a two-column grid of vehicle names and Allowed check boxes from
 * DataStorage.Instance.SimulationVehicles. It ticks each row whose vehicle ID is in the activity's
 * AllowedPerformerIDs, or every row when that list is null. The OK handler writes the ticks back
 * into the activity passed to the constructor: null when every row is ticked, or the list of
 * ticked IDs otherwise. Cancel writes nothing, and Dirty reports whether the user edited a cell.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using C1.Win.C1FlexGrid;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Summary description for AllowedVehicles.
    /// </summary>
    public class AllowedVehicles : System.Windows.Forms.Form
    {
        /// <summary>
        /// The activity passed in; the OK handler replaces its AllowedPerformerIDs directly.
        /// </summary>
        private IActivity TheActivity;
        private System.Windows.Forms.Label labelInfo;
        private ExtendedPanel.ExtendedPanel panelAllowedVehicles;
        /// <summary>
        /// Set by the grid's AfterEdit handler and cleared at the end of the constructor.
        /// </summary>
        private bool dirty = false;
        private NETFlexGrid.NETFlexGrid netFlexGridAllowedVehicles;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelCaption;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Init and LoadData run in the constructor, so the grid is filled before the form is
        /// shown.
        /// </summary>
        public AllowedVehicles(IActivity act)
        {
            InitializeComponent();
            TheActivity = act;
            Init();
            LoadData();

            // Filling the grid during LoadData can raise grid events, so dirty is cleared
            // afterwards to report only the user's own edits.
            dirty = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Colours come from DataStorage.Instance, and the icon from DataStorage.DialogIcon when
        /// one is set.
        /// </summary>
        private void Init()
        {
            this.BackColor = DataStorage.Instance.BackgroundColor;
            panelAllowedVehicles.BackColor = DataStorage.Instance.FrameBackgroundColor;

            if (DataStorage.DialogIcon != null)
            {
                this.Icon = DataStorage.DialogIcon;
            }
        }
        private void LoadData()
        {
            // r holds the last row added and only serves to tell whether any row was added.
            Row r = null;
            for (int i = 0; i < DataStorage.Instance.SimulationVehicles.Count; i++)
            {
                // Only vehicles of type Other get a row; all other types are left out of the grid
                // and are never written to the allowed list.
                if (DataStorage.Instance.SimulationVehicles[i].Type == SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.Other)
                {
                    r = netFlexGridAllowedVehicles.Rows.Add();
                    r["Vehicle"] = DataStorage.Instance.SimulationVehicles[i].Name;
                    // A null AllowedPerformerIDs means every vehicle may perform the activity, so
                    // each row starts ticked in that case.
                    if (TheActivity.AllowedPerformerIDs == null || TheActivity.AllowedPerformerIDs.Contains(
                        DataStorage.Instance.SimulationVehicles[i].ID))
                    {
                        r["Active"] = true;
                    }
                    else
                    {
                        r["Active"] = false;
                    }
                    // The vehicle object itself rides on the row, so OK can read its ID without
                    // matching names.
                    r.UserData = DataStorage.Instance.SimulationVehicles[i];

                }
            }
            // r is still null only when no Other vehicle was added, so the grid is hidden and the
            // explanatory label is shown instead.
            if (r == null)
            {
                netFlexGridAllowedVehicles.Visible = false;
                labelCaption.Visible = false;
                labelInfo.Visible = true;
            }
            netFlexGridAllowedVehicles.OnRowColChanged();
        }


        #region Properties
        public bool Dirty
        {
            get { return dirty; }
        }
        #endregion

        /// <summary>
        /// Example: three rows with vehicles 4 and 7 ticked and one unticked store the list {4, 7};
        /// with all three ticked, null is stored. With no rows at all the loop never runs, so null
        /// is stored as well.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // If every row stays ticked, the list is stored as null rather than as a full list of
            // IDs, which keeps the meaning "all vehicles".
            bool allVehiclesAreAllowed = true;
            bool active = false;
            System.Collections.Generic.List<int> allowedIDs = new System.Collections.Generic.List<int>();
            // Data rows start after the fixed header rows, so the loop begins at Rows.Fixed and
            // not at zero.
            for (int i = netFlexGridAllowedVehicles.Rows.Fixed; i < netFlexGridAllowedVehicles.Rows.Count; i++)
            {
                // The cast relies on every Active cell holding a bool, which LoadData sets for
                // each row it adds.
                active = (bool)netFlexGridAllowedVehicles[i, "Active"];
                if (active)
                {
                    // UserData holds the vehicle set in LoadData and is cast to GraphicVehicle
                    // here to read its ID.
                    allowedIDs.Add(((GraphicVehicle)netFlexGridAllowedVehicles.Rows[i].UserData).ID);
                }
                else
                {
                    allVehiclesAreAllowed = false;
                }
            }
            if (allVehiclesAreAllowed)
            {
                TheActivity.AllowedPerformerIDs = null;
            }
            else
            {
                // With no rows ticked this stores an empty list, so no vehicle may perform the
                // activity; that is different from null.
                TheActivity.AllowedPerformerIDs = allowedIDs;
            }
        }

        /// <summary>
        /// Any committed edit sets the flag, so ticking a box and unticking it again still counts
        /// as a change.
        /// </summary>
        private void netFlexGridAllowedVehicles_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            dirty = true;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AllowedVehicles));
            this.netFlexGridAllowedVehicles = new NETFlexGrid.NETFlexGrid();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelCaption = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelInfo = new System.Windows.Forms.Label();
            this.panelAllowedVehicles = new ExtendedPanel.ExtendedPanel();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridAllowedVehicles)).BeginInit();
            this.panelAllowedVehicles.SuspendLayout();
            this.SuspendLayout();
            // 
            // netFlexGridAllowedVehicles
            // 
            this.netFlexGridAllowedVehicles.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridAllowedVehicles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.netFlexGridAllowedVehicles.AutoAdjustSize = false;
            this.netFlexGridAllowedVehicles.ColumnInfo = @"2,1,0,0,0,85,Columns:0{Width:153;Name:""Vehicle"";Caption:""Vehicle"";}	1{Width:53;Name:""Active"";Caption:""Allowed"";Style:""DataType:System.Boolean;ImageAlign:CenterCenter;"";}	";
            this.netFlexGridAllowedVehicles.ExtendLastCol = true;
            this.netFlexGridAllowedVehicles.Location = new System.Drawing.Point(8, 80);
            this.netFlexGridAllowedVehicles.Name = "netFlexGridAllowedVehicles";
            this.netFlexGridAllowedVehicles.Rows.Count = 1;
            this.netFlexGridAllowedVehicles.Rows.DefaultSize = 17;
            this.netFlexGridAllowedVehicles.Size = new System.Drawing.Size(240, 184);
            this.netFlexGridAllowedVehicles.StyleInfo = ((string)(resources.GetObject("netFlexGridAllowedVehicles.StyleInfo")));
            this.netFlexGridAllowedVehicles.TabIndex = 0;
            this.netFlexGridAllowedVehicles.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridAllowedVehicles_AfterEdit);
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(8, 9);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(176, 24);
            this.labelDescription.TabIndex = 1;
            this.labelDescription.Text = "Check which vehicles are allowed to perform this activity";
            // 
            // labelCaption
            // 
            this.labelCaption.Location = new System.Drawing.Point(8, 56);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(80, 16);
            this.labelCaption.TabIndex = 1;
            this.labelCaption.Text = "Vehicles:";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(40, 288);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(144, 288);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // labelInfo
            // 
            this.labelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelInfo.Location = new System.Drawing.Point(8, 48);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(240, 56);
            this.labelInfo.TabIndex = 1;
            this.labelInfo.Text = "Only \'other\' vehicle types are allowed here. No \'other\' vehicles exist in the sim" +
                "ulation.";
            this.labelInfo.Visible = false;
            // 
            // panelAllowedVehicles
            // 
            this.panelAllowedVehicles.BorderColor = System.Drawing.Color.Gray;
            this.panelAllowedVehicles.CaptionColorOne = System.Drawing.Color.White;
            this.panelAllowedVehicles.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
            this.panelAllowedVehicles.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.panelAllowedVehicles.CaptionTextColor = System.Drawing.Color.Black;
            this.panelAllowedVehicles.Controls.Add(this.netFlexGridAllowedVehicles);
            this.panelAllowedVehicles.Controls.Add(this.labelCaption);
            this.panelAllowedVehicles.Controls.Add(this.labelInfo);
            this.panelAllowedVehicles.Controls.Add(this.labelDescription);
            this.panelAllowedVehicles.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelAllowedVehicles.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelAllowedVehicles.Location = new System.Drawing.Point(8, 8);
            this.panelAllowedVehicles.Name = "panelAllowedVehicles";
            this.panelAllowedVehicles.ShowCaption = false;
            this.panelAllowedVehicles.Size = new System.Drawing.Size(253, 272);
            this.panelAllowedVehicles.TabIndex = 15;
            // 
            // AllowedVehicles
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(270, 316);
            this.Controls.Add(this.panelAllowedVehicles);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "AllowedVehicles";
            this.Text = "AllowedVehicles";
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridAllowedVehicles)).EndInit();
            this.panelAllowedVehicles.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


    }
}
