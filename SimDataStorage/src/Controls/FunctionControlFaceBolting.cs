/*
 * Extends FunctionControl with a second activity-time grid for bolting times, shown in a
 * top-docked panel beneath the base panels. The constructor builds the layout and lets the base
 * load its fields. It then fills the bolting grid, sizes the grid to its rows, and stretches its
 * panel and the whole control by the same amount. Saving and verifying run the base step first,
 * then handle the bolting grid. Edits count as changes only while the base's EnableDirtyFlag is
 * on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using System.Diagnostics;

namespace SimDataStorage.Controls
{
    /// <summary>
    /// Adds a grid of face-bolting times below the drilling times handled by the base control. It
    /// shares the base control's dirty flag and callback.
    /// </summary>
    public class FunctionControlFaceBolting : FunctionControl
    {
        private IContainer components;
        private Panel panelBoltActivityTimes;
        public NETFlexGrid.NETFlexGrid netFlexGridBoltActivityTimes;
        private Label labelBoltActivityTimes;
        private Panel panelCapabilities;
        private ComboBox comboBoxAllowedActivity;
        private Label labelAllowedActivity;
        private ComboBox comboBoxCapabilities;
        private Label labelCapabilities;
        private Label labelBoltingCaption;

        public FunctionControlFaceBolting(FunctionInfo function, ModelDataHolder modelData, bool production, DirtyDelegate callback)
            : base(function, modelData, production, callback)
        {
            // InitializeComponent has to run before either load, since it creates the grid and
            // labels that the loads fill.
            InitializeComponent();
            // The base loads the drilling fields first, then this class fills its bolting grid, so
            // the explicit base call is needed.
            base.LoadData(function);
            LoadData(function);
        }

        public void LoadData(FunctionInfo function)
        {
            // Filling the grid raises CellChanged. With the flag off, loading does not mark the
            // panel as changed.
            EnableDirtyFlag = false;
            // dy starts as the grid's current height, which the designer sets to 21 px.
            int dy = netFlexGridBoltActivityTimes.Height;
            // Index 1 of ActivityTimes holds the bolting set. 60.0 is the time factor passed to
            // the table.
            DataStorage.Instance.CreateActivityTimeTable(this.ModelData, netFlexGridBoltActivityTimes, function.ActivityTimes[1], function.ActivityTimeType, true, 60.0, false, null);
            // Growth is the rows' display height minus the designer height. For example, 4 rows of
            // 17 px minus 21 px gives 47 px more.
            dy = netFlexGridBoltActivityTimes.Rows[0].HeightDisplay * netFlexGridBoltActivityTimes.Rows.Count - dy;
            // The cap is the current width and the grown height, each with 4 px added.
            netFlexGridBoltActivityTimes.SetMaximumSize(new Size(netFlexGridBoltActivityTimes.Width + 4, netFlexGridBoltActivityTimes.Height + dy + 4));
            // Panel and control grow by the same amount, so the top-docked panels below keep their
            // spacing.
            panelBoltActivityTimes.Height += dy; this.Height += dy;
            netFlexGridBoltActivityTimes.OnRowColChanged();
            // Any other time type keeps the designer text for the unit label.
            switch (function.ActivityTimeType)
            {
                case Activity.ActivityTimeTypeEnum.DistanceAndTime: labelBoltActivityTimes.Text = DataStorageResource.Label_Time_Text; break;
                case Activity.ActivityTimeTypeEnum.Distance: labelBoltActivityTimes.Text = string.Format(DataStorageResource.Label_MinutesPerDistance_Text, ModelData.Settings.SmallDistanceUnitString); break;
                case Activity.ActivityTimeTypeEnum.Volume: labelBoltActivityTimes.Text = "Time / m3"; break;
            }
            EnableDirtyFlag = true;
        }
        public override void SaveData()
        {
            base.SaveData();
            // The bolting grid is written back only when something changed. The base save always
            // runs first.
            if (Dirty)
            {
                // Because Dirty is shared with the base, an edit to the drilling fields alone also
                // rewrites this grid. The factor 60 matches the one LoadData used, so saved values
                // are scaled the same way they were loaded.
                DataStorage.Instance.SaveActivityTable(ModelData.Settings, netFlexGridBoltActivityTimes, this.TheFunction.ActivityTimeType, 60, null);
            }
        }

        public override bool Verify(out string error)
        {
            error = "";
            string sError = "";
            // The bolting grid is checked only when the base fields pass, so at most one source of
            // errors is reported.
            if (!base.Verify(out sError))
            {
                // A base message is appended as is, while a grid message gets a trailing newline.
                error = error + sError;
            }
            else
            {
                if (!DataStorage.Instance.VerifyActivityTable(netFlexGridBoltActivityTimes, true, out sError))
                { error += sError + "\n"; }
            }

            // The result depends only on whether any message text was collected.
            if (error != "") { return false; }
            return true;
        }

        private void OnBoltingValuesChanged(object sender, EventArgs e)
        {
            if (EnableDirtyFlag)
            {
                Dirty = true;
                if (DirtyCallback != null) { DirtyCallback(); }
            }
        }

        /// <summary>
        /// Wired to the bolting grid's CellChanged in InitializeComponent. It only ever sets Dirty,
        /// never clears it, and calls the callback on each qualifying edit.
        /// </summary>
        private void netFlexGridBoltActivityTimes_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (EnableDirtyFlag)
            {
                // Row 0 and column 0 are headers, so only edits to data cells count as changes.
                if (e.Col > 0 && e.Row > 0)
                {
                    Dirty = true;
                    if (DirtyCallback != null) { DirtyCallback(); }
                }
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        
        /// <summary>
        /// Besides building this class's panels, it sets the base's two time grids to one 17 px row
        /// in a 21 px frame before base.LoadData runs. Both new panels dock to the top. Moving each
        /// to child index 0 makes the capabilities panel the last one docked, so it sits under the
        /// bolting panel, which sits under the base panels.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionControlFaceBolting));
            this.panelBoltActivityTimes = new System.Windows.Forms.Panel();
            this.labelBoltingCaption = new System.Windows.Forms.Label();
            this.netFlexGridBoltActivityTimes = new NETFlexGrid.NETFlexGrid();
            this.labelBoltActivityTimes = new System.Windows.Forms.Label();
            this.panelCapabilities = new System.Windows.Forms.Panel();
            this.comboBoxAllowedActivity = new System.Windows.Forms.ComboBox();
            this.labelAllowedActivity = new System.Windows.Forms.Label();
            this.comboBoxCapabilities = new System.Windows.Forms.ComboBox();
            this.labelCapabilities = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProductionActivityTimes)).BeginInit();
            this.panelBoltActivityTimes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridBoltActivityTimes)).BeginInit();
            this.panelCapabilities.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxPrepareTime
            // 
            this.textBoxPrepareTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, true, true)});
            // 
            // netFlexGridActivityTimes
            // 
            this.netFlexGridActivityTimes.Rows.Count = 1;
            this.netFlexGridActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridActivityTimes.Size = new System.Drawing.Size(226, 21);
            // 
            // netFlexGridProductionActivityTimes
            // 
            this.netFlexGridProductionActivityTimes.Rows.Count = 1;
            this.netFlexGridProductionActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridProductionActivityTimes.Size = new System.Drawing.Size(226, 21);
            // 
            // panelBoltActivityTimes
            // 
            this.panelBoltActivityTimes.Controls.Add(this.labelBoltingCaption);
            this.panelBoltActivityTimes.Controls.Add(this.netFlexGridBoltActivityTimes);
            this.panelBoltActivityTimes.Controls.Add(this.labelBoltActivityTimes);
            this.panelBoltActivityTimes.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBoltActivityTimes.Location = new System.Drawing.Point(0, 220);
            this.panelBoltActivityTimes.Name = "panelBoltActivityTimes";
            this.panelBoltActivityTimes.Size = new System.Drawing.Size(232, 64);
            this.panelBoltActivityTimes.TabIndex = 12;

            this.labelBoltingCaption.AutoSize = true;
            this.labelBoltingCaption.Location = new System.Drawing.Point(4, 3);
            this.labelBoltingCaption.Name = "labelBoltingCaption";
            this.labelBoltingCaption.Size = new System.Drawing.Size(160, 13);
            this.labelBoltingCaption.TabIndex = 3;
            this.labelBoltingCaption.Text = "Bolting times (above is drill times)";
            // 
            // netFlexGridBoltActivityTimes
            // 
            this.netFlexGridBoltActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridBoltActivityTimes.AutoAdjustSize = false;
            this.netFlexGridBoltActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridBoltActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridBoltActivityTimes.ListenCopyEvents = true;
            this.netFlexGridBoltActivityTimes.Location = new System.Drawing.Point(3, 36);
            this.netFlexGridBoltActivityTimes.Name = "netFlexGridBoltActivityTimes";
            this.netFlexGridBoltActivityTimes.Rows.Count = 1;
            this.netFlexGridBoltActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridBoltActivityTimes.Size = new System.Drawing.Size(226, 21);
            this.netFlexGridBoltActivityTimes.StyleInfo = resources.GetString("netFlexGridBoltActivityTimes.StyleInfo");
            this.netFlexGridBoltActivityTimes.TabIndex = 2;
            this.netFlexGridBoltActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridBoltActivityTimes_CellChanged);
            // 
            // labelBoltActivityTimes
            // 
            this.labelBoltActivityTimes.Location = new System.Drawing.Point(3, 20);
            this.labelBoltActivityTimes.Name = "labelBoltActivityTimes";
            this.labelBoltActivityTimes.Size = new System.Drawing.Size(208, 16);
            this.labelBoltActivityTimes.TabIndex = 1;
            this.labelBoltActivityTimes.Text = "Activity times (min):";
            // 
            // panelCapabilities
            // 
            this.panelCapabilities.Controls.Add(this.comboBoxAllowedActivity);
            this.panelCapabilities.Controls.Add(this.labelAllowedActivity);
            this.panelCapabilities.Controls.Add(this.comboBoxCapabilities);
            this.panelCapabilities.Controls.Add(this.labelCapabilities);
            this.panelCapabilities.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCapabilities.Location = new System.Drawing.Point(0, 284);
            this.panelCapabilities.Name = "panelCapabilities";
            this.panelCapabilities.Size = new System.Drawing.Size(232, 72);
            this.panelCapabilities.TabIndex = 13;
            this.panelCapabilities.Visible = false;
            // 
            // comboBoxAllowedActivity
            // 
            this.comboBoxAllowedActivity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAllowedActivity.Location = new System.Drawing.Point(88, 8);
            this.comboBoxAllowedActivity.Name = "comboBoxAllowedActivity";
            this.comboBoxAllowedActivity.Size = new System.Drawing.Size(136, 21);
            this.comboBoxAllowedActivity.TabIndex = 0;

            // 
            // labelAllowedActivity
            // 
            this.labelAllowedActivity.Location = new System.Drawing.Point(0, 11);
            this.labelAllowedActivity.Name = "labelAllowedActivity";
            this.labelAllowedActivity.Size = new System.Drawing.Size(136, 16);
            this.labelAllowedActivity.TabIndex = 9;
            this.labelAllowedActivity.Text = "Allowed activity:";
            // 
            // comboBoxCapabilities
            // 
            this.comboBoxCapabilities.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCapabilities.Location = new System.Drawing.Point(88, 40);
            this.comboBoxCapabilities.Name = "comboBoxCapabilities";
            this.comboBoxCapabilities.Size = new System.Drawing.Size(136, 21);
            this.comboBoxCapabilities.TabIndex = 1;

            // 
            // labelCapabilities
            // 
            this.labelCapabilities.Location = new System.Drawing.Point(0, 43);
            this.labelCapabilities.Name = "labelCapabilities";
            this.labelCapabilities.Size = new System.Drawing.Size(136, 16);
            this.labelCapabilities.TabIndex = 5;
            this.labelCapabilities.Text = "Capabilities:";
            // 
            // FunctionControlBolting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.panelCapabilities);
            this.Controls.Add(this.panelBoltActivityTimes);
            this.Name = "FunctionControlBolting";
            this.Size = new System.Drawing.Size(232, 285);
            this.Controls.SetChildIndex(this.panelBoltActivityTimes, 0);
            this.Controls.SetChildIndex(this.panelCapabilities, 0);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProductionActivityTimes)).EndInit();
            this.panelBoltActivityTimes.ResumeLayout(false);
            this.panelBoltActivityTimes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridBoltActivityTimes)).EndInit();
            this.panelCapabilities.ResumeLayout(false);
            this.ResumeLayout(false);


        }
    }
}
