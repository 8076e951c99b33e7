/*
 * Provides a WinForms user control for editing one FunctionInfo: a preparation time in minutes, a
 * main activity-time grid, and a production activity-time grid for some activity types. The
 * constructor stores the function, the production flag and a change callback. LoadData fills the
 * controls from a function and grows or shrinks the panels and the control to fit the grids. User
 * edits then set Dirty and call DirtyCallback. Verify checks both grids, and SaveData writes back
 * to TheFunction, the object given to the constructor, not the one passed to LoadData.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using SyvoLia.Baseclasses;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;


namespace SimDataStorage.Controls
{
    /// <summary>
    /// Edits the preparation and activity times of one FunctionInfo. Dirty is set only by user
    /// edits after LoadData, and SaveData writes back only when it is set.
    /// </summary>
    public class FunctionControl : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set only by the constructors. LoadData combines it with the function type to decide
        /// whether the production panel is shown and loaded.
        /// </summary>
        private bool Production = false;

        /// <summary>
        /// All four change handlers set this to true once EnableDirtyFlag is on. Nothing in this
        /// class sets it back to false, so after one edit every later SaveData call writes back.
        /// </summary>
        public bool Dirty = false;

        /// <summary>
        /// False while LoadData fills the controls, so programmatic value changes neither mark the
        /// control dirty nor call DirtyCallback.
        /// </summary>
        protected bool EnableDirtyFlag = false;

        private System.Windows.Forms.Panel panelCaption;
        private System.Windows.Forms.Label labelCaption;
        private System.Windows.Forms.Panel panelPreparationTime;
        public C1.Win.C1Input.C1NumericEdit textBoxPrepareTime;
        private System.Windows.Forms.Label labelPrepareTime;
        private System.Windows.Forms.Panel panelMain;
        /// <summary>
        /// InitializeComponent sets this grid to 2 rows and 24 px high. LoadData refills it through
        /// CreateActivityTimeTable and then resizes it to fit the rows it ends up with.
        /// </summary>
        public NETFlexGrid.NETFlexGrid netFlexGridActivityTimes;
        private System.Windows.Forms.Label labelActivityTimes;
        private System.Windows.Forms.CheckBox checkBoxTimePerDistance1;
        private System.Windows.Forms.Panel panelProductionTimes;
        private System.Windows.Forms.CheckBox checkBoxProductionActivityTimePerMeter;
        /// <summary>
        /// InitializeComponent sets this grid to 1 row. Its contents are loaded and saved with
        /// scale 1, while the main grid uses 60.
        /// </summary>
        public NETFlexGrid.NETFlexGrid netFlexGridProductionActivityTimes;
        private System.Windows.Forms.Label labelProductionActivityTimesCaption;

        /// <summary>
        /// SaveData writes to this object, and so does the checkbox handler. That handler changes
        /// ActivityTimeType as soon as the user toggles the box, so the model changes even if
        /// SaveData never runs.
        /// </summary>
        public FunctionInfo TheFunction;
        /// <summary>
        /// May be null. Every handler checks it before calling it.
        /// </summary>
        protected DirtyDelegate DirtyCallback;


        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionControl));
            this.panelCaption = new System.Windows.Forms.Panel();
            this.labelCaption = new System.Windows.Forms.Label();
            this.panelPreparationTime = new System.Windows.Forms.Panel();
            this.textBoxPrepareTime = new C1.Win.C1Input.C1NumericEdit();
            this.labelPrepareTime = new System.Windows.Forms.Label();
            this.panelMain = new System.Windows.Forms.Panel();
            this.checkBoxTimePerDistance1 = new System.Windows.Forms.CheckBox();
            this.netFlexGridActivityTimes = new NETFlexGrid.NETFlexGrid();
            this.labelActivityTimes = new System.Windows.Forms.Label();
            this.panelProductionTimes = new System.Windows.Forms.Panel();
            this.checkBoxProductionActivityTimePerMeter = new System.Windows.Forms.CheckBox();
            this.netFlexGridProductionActivityTimes = new NETFlexGrid.NETFlexGrid();
            this.labelProductionActivityTimesCaption = new System.Windows.Forms.Label();
            this.panelCaption.SuspendLayout();
            this.panelPreparationTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            this.panelProductionTimes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProductionActivityTimes)).BeginInit();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.Controls.Add(this.labelCaption);
            this.panelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCaption.Location = new System.Drawing.Point(0, 0);
            this.panelCaption.Name = "panelCaption";
            this.panelCaption.Size = new System.Drawing.Size(230, 28);
            this.panelCaption.TabIndex = 6;
            // 
            // labelCaption
            // 
            this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCaption.Location = new System.Drawing.Point(1, 6);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(226, 19);
            this.labelCaption.TabIndex = 2;
            this.labelCaption.Text = "Caption";
            // 
            // panelPreparationTime
            // 
            this.panelPreparationTime.Controls.Add(this.textBoxPrepareTime);
            this.panelPreparationTime.Controls.Add(this.labelPrepareTime);
            this.panelPreparationTime.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPreparationTime.Location = new System.Drawing.Point(0, 28);
            this.panelPreparationTime.Name = "panelPreparationTime";
            this.panelPreparationTime.Size = new System.Drawing.Size(230, 28);
            this.panelPreparationTime.TabIndex = 7;
            // 
            // textBoxPrepareTime
            // 
            this.textBoxPrepareTime.Location = new System.Drawing.Point(122, 3);
            this.textBoxPrepareTime.Name = "textBoxPrepareTime";
            this.textBoxPrepareTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, true, true)});
            this.textBoxPrepareTime.Size = new System.Drawing.Size(64, 20);
            this.textBoxPrepareTime.TabIndex = 3;
            this.textBoxPrepareTime.Tag = null;
            this.textBoxPrepareTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxPrepareTime.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // labelPrepareTime
            // 
            this.labelPrepareTime.Location = new System.Drawing.Point(1, 6);
            this.labelPrepareTime.Name = "labelPrepareTime";
            this.labelPrepareTime.Size = new System.Drawing.Size(128, 16);
            this.labelPrepareTime.TabIndex = 2;
            this.labelPrepareTime.Text = "Preparation time(min):";
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.checkBoxTimePerDistance1);
            this.panelMain.Controls.Add(this.netFlexGridActivityTimes);
            this.panelMain.Controls.Add(this.labelActivityTimes);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMain.Location = new System.Drawing.Point(0, 138);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(230, 82);
            this.panelMain.TabIndex = 8;
            // 
            // checkBoxTimePerDistance1
            // 
            this.checkBoxTimePerDistance1.Location = new System.Drawing.Point(4, 6);
            this.checkBoxTimePerDistance1.Name = "checkBoxTimePerDistance1";
            this.checkBoxTimePerDistance1.Size = new System.Drawing.Size(208, 16);
            this.checkBoxTimePerDistance1.TabIndex = 4;
            this.checkBoxTimePerDistance1.Text = "Activity time is per meter";
            this.checkBoxTimePerDistance1.CheckedChanged += new System.EventHandler(this.checkBoxTimePerDistance1_CheckedChanged);
            // 
            // netFlexGridActivityTimes
            // 
            this.netFlexGridActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivityTimes.AutoAdjustSize = false;
            this.netFlexGridActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridActivityTimes.ListenCopyEvents = true;
            this.netFlexGridActivityTimes.Location = new System.Drawing.Point(3, 48);
            this.netFlexGridActivityTimes.Name = "netFlexGridActivityTimes";
            this.netFlexGridActivityTimes.Rows.Count = 2;
            this.netFlexGridActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridActivityTimes.Size = new System.Drawing.Size(224, 24);
            this.netFlexGridActivityTimes.StyleInfo = resources.GetString("netFlexGridActivityTimes.StyleInfo");
            this.netFlexGridActivityTimes.TabIndex = 2;
            this.netFlexGridActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.OnCellChanged);
            // 
            // labelActivityTimes
            // 
            this.labelActivityTimes.Location = new System.Drawing.Point(4, 29);
            this.labelActivityTimes.Name = "labelActivityTimes";
            this.labelActivityTimes.Size = new System.Drawing.Size(208, 16);
            this.labelActivityTimes.TabIndex = 1;
            this.labelActivityTimes.Text = "Activity times (min):";
            // 
            // panelProductionTimes
            // 
            this.panelProductionTimes.Controls.Add(this.checkBoxProductionActivityTimePerMeter);
            this.panelProductionTimes.Controls.Add(this.netFlexGridProductionActivityTimes);
            this.panelProductionTimes.Controls.Add(this.labelProductionActivityTimesCaption);
            this.panelProductionTimes.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelProductionTimes.Location = new System.Drawing.Point(0, 56);
            this.panelProductionTimes.Name = "panelProductionTimes";
            this.panelProductionTimes.Size = new System.Drawing.Size(230, 82);
            this.panelProductionTimes.TabIndex = 9;
            // 
            // checkBoxProductionActivityTimePerMeter
            // 
            this.checkBoxProductionActivityTimePerMeter.Location = new System.Drawing.Point(4, 6);
            this.checkBoxProductionActivityTimePerMeter.Name = "checkBoxProductionActivityTimePerMeter";
            this.checkBoxProductionActivityTimePerMeter.Size = new System.Drawing.Size(208, 16);
            this.checkBoxProductionActivityTimePerMeter.TabIndex = 4;
            this.checkBoxProductionActivityTimePerMeter.Text = "Activity time is per drill meter";
            this.checkBoxProductionActivityTimePerMeter.Visible = false;
            // 
            // netFlexGridProductionActivityTimes
            // 
            this.netFlexGridProductionActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridProductionActivityTimes.AutoAdjustSize = false;
            this.netFlexGridProductionActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:80;}\t1{Width:40;}\t2{Width:40;}\t3{Width:40;}\t";
            this.netFlexGridProductionActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridProductionActivityTimes.ListenCopyEvents = true;
            this.netFlexGridProductionActivityTimes.Location = new System.Drawing.Point(3, 48);
            this.netFlexGridProductionActivityTimes.Name = "netFlexGridProductionActivityTimes";
            this.netFlexGridProductionActivityTimes.Rows.Count = 1;
            this.netFlexGridProductionActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridProductionActivityTimes.Size = new System.Drawing.Size(224, 21);
            this.netFlexGridProductionActivityTimes.StyleInfo = resources.GetString("netFlexGridProductionActivityTimes.StyleInfo");
            this.netFlexGridProductionActivityTimes.TabIndex = 2;
            this.netFlexGridProductionActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridProductionActivityTimes_CellChanged);
            // 
            // labelProductionActivityTimesCaption
            // 
            this.labelProductionActivityTimesCaption.Location = new System.Drawing.Point(4, 29);
            this.labelProductionActivityTimesCaption.Name = "labelProductionActivityTimesCaption";
            this.labelProductionActivityTimesCaption.Size = new System.Drawing.Size(208, 16);
            this.labelProductionActivityTimesCaption.TabIndex = 1;
            this.labelProductionActivityTimesCaption.Text = "Production activity times (min):";
            // 
            // FunctionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelProductionTimes);
            this.Controls.Add(this.panelPreparationTime);
            this.Controls.Add(this.panelCaption);
            this.Name = "FunctionControl";
            this.Size = new System.Drawing.Size(230, 221);
            this.panelCaption.ResumeLayout(false);
            this.panelPreparationTime.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
            this.panelProductionTimes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProductionActivityTimes)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Leaves TheFunction and DirtyCallback null and Production false. TheFunction must be
        /// assigned before SaveData runs with Dirty set.
        /// </summary>
        public FunctionControl()
        {
            InitializeComponent();
        }

        public FunctionControl(FunctionInfo function, bool production, DirtyDelegate callback)
        {
            
            Production = production;
            InitializeComponent();
            TheFunction = function;
            DirtyCallback = callback;
        }

        /// <summary>
        /// The model whose settings and face profiles a subclass's grids read.
        /// </summary>
        protected ModelDataHolder ModelData;

        /// <summary>
        /// Chains to the three-argument constructor first, so the function, flag and callback are
        /// stored before ModelData is.
        /// </summary>
        public FunctionControl(FunctionInfo function, ModelDataHolder modelData, bool production, DirtyDelegate callback)
            : this(function, production, callback)
        {
            ModelData = modelData;
        }

        /// <summary>
        /// Heights are adjusted relative to their current values, so a second call shrinks and
        /// grows the layout again.
        /// </summary>
        public void LoadData(FunctionInfo function)
        {
            // This is set back to true only on the last line of the method. If a call in between
            // throws, it stays false and later user edits are never counted as dirty.
            EnableDirtyFlag = false;

            // The types that get a production grid. Any other FunctionType hides that panel even
            // when Production is true.
            ActivityTypeEnum[] productionActivityTypes = { ActivityTypeEnum.Drilling, ActivityTypeEnum.LHD, ActivityTypeEnum.Bolting };

            // The production panel shows only for production work on Drill, LHD or Bolt; when
            // hidden, its height is taken off the control.
            if (!Production || Array.IndexOf(productionActivityTypes, function.FunctionType) < 0)
            {
                panelProductionTimes.Visible = false;
                Height -= panelProductionTimes.Height;
            }
            // The per-meter checkbox shows only for Initialize; hiding it moves the label and grid
            // up by its 16 px height.
            if (function.FunctionType != ActivityTypeEnum.Initialize)
            {
                // The resource key is built from the enum name. For example, Drilling gives
                // "Activity_Drilling_Name", followed by " properties".
                labelCaption.Text = DataStorage.LanguageResource.GetString("Activity_" + function.FunctionType + "_Name") + " properties";

                checkBoxTimePerDistance1.Visible = false;
                labelActivityTimes.Top -= 16;
                netFlexGridActivityTimes.Top -= 16;
                panelMain.Height -= 16;
                Height -= 16;
            }
            else
            {
                // Initialize is captioned with the function's own Name rather than a resource
                // string.
                labelCaption.Text = function.Name + " properties";
            }


            
            // CheckedChanged does nothing here, so the stored ActivityTimeType is kept; the
            // label is set below.
            if (function.ActivityTimeType == Activity.ActivityTimeTypeEnum.PerActivity)
            {
                // EnableDirtyFlag is false here, so the CheckedChanged handler returns at once and
                // neither the model nor Dirty changes.
                checkBoxTimePerDistance1.Checked = false;
            }
            else
            {
                // TimePerVolume also ticks the box. If the control later becomes dirty, SaveData
                // stores TimePerDistance for any function that is not Idle.
                checkBoxTimePerDistance1.Checked = true;
            }
            
            // Stored in seconds, shown in minutes: 1800 becomes 30. SaveData multiplies by 60
            // again.
            textBoxPrepareTime.Value = function.MobilizationTimes[0] / 60;

            // activity times
            int diff = netFlexGridActivityTimes.Height; 
            // The scale 60 must match the one passed to SaveActivityTable, as must 1 for the
            // production grid.
            DataStorage.Instance.CreateActivityTimeTable(netFlexGridActivityTimes, function.ActivityTimes[0], function.ActivityTimeType, true, 60, false, null);
            // Growth needed to show every row: with 3 rows of 17 px and a 24 px grid, diff is 51 -
            // 24 = 27, added to the panel and the control.
            diff = netFlexGridActivityTimes.Rows[0].HeightDisplay * netFlexGridActivityTimes.Rows.Count - diff;
            // The extra 4 px on each side gives the grid room for its border beyond the row area.
            netFlexGridActivityTimes.SetMaximumSize(new System.Drawing.Size(netFlexGridActivityTimes.Width + 4, netFlexGridActivityTimes.Height + diff + 4));
            panelMain.Height += diff;
            Height += diff;
            netFlexGridActivityTimes.OnRowColChanged();

            // production activity times
            if (Production && Array.IndexOf(productionActivityTypes, function.FunctionType) >= 0)
            {
                // Production times use the seconds label, matching scale 1. A type with no case
                // here keeps the designer caption.
                switch(function.ProductionActivityTimeType)
                {
                    case Activity.ActivityTimeTypeEnum.PerActivity:
                        labelProductionActivityTimesCaption.Text = DataStorageResource.Label_Time_Text; break;
                    case Activity.ActivityTimeTypeEnum.TimePerDistance:
                        labelProductionActivityTimesCaption.Text = String.Format(DataStorageResource.Label_Production_SecondsPerDistance_Text, DataStorage.Instance.Settings.SmallDistanceUnitString); break;
                    case Activity.ActivityTimeTypeEnum.TimePerVolume:
                        labelProductionActivityTimesCaption.Text = "Time / m3"; break;
                }
                // Gives a missing list one entry so index 0 exists; this changes the passed
                // function even if nothing is saved.
                if (function.ProductionActivityTimes == null)
                {
                    function.ProductionActivityTimes = new List<DistributionInfoList>();
                    function.ProductionActivityTimes.Add(new DistributionInfoList(false));
                }
                // The production grid is resized the same way as the main grid, with its own
                // height difference added to its panel and to the control.
                diff = netFlexGridProductionActivityTimes.Height;
                DataStorage.Instance.CreateActivityTimeTable(netFlexGridProductionActivityTimes, function.ProductionActivityTimes[0], function.ProductionActivityTimeType, true, 1, false, null);
                diff = netFlexGridProductionActivityTimes.Rows[0].HeightDisplay * netFlexGridProductionActivityTimes.Rows.Count - diff;
                netFlexGridProductionActivityTimes.SetMaximumSize(new System.Drawing.Size(netFlexGridProductionActivityTimes.Width + 4, netFlexGridProductionActivityTimes.Height + diff + 4));
                panelProductionTimes.Height += diff;
                Height += diff;
                netFlexGridProductionActivityTimes.OnRowColChanged();
            }

            // This label is set after the grid is built. Any type outside these three cases keeps
            // the designer text.
            switch (function.ActivityTimeType)
            {
                case Activity.ActivityTimeTypeEnum.PerActivity:
                    labelActivityTimes.Text = DataStorageResource.Label_Time_Text; break;
                case Activity.ActivityTimeTypeEnum.TimePerDistance:
                    labelActivityTimes.Text = String.Format(DataStorageResource.Label_MinutesPerDistance_Text, DataStorage.Instance.Settings.SmallDistanceUnitString); break;
                case Activity.ActivityTimeTypeEnum.TimePerVolume:
                    labelActivityTimes.Text = "Time / m3"; break;
            }
            
            EnableDirtyFlag = true;
        }

        /// <summary>
        /// Both grids are checked, the production grid even when hidden; every message is kept, one
        /// per line, and any message means failure.
        /// </summary>
        public virtual bool Verify(out string error)
        {
            error = "";
            string errorToAdd;
            if (!DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes, true, out errorToAdd))
                error = error + errorToAdd + "\n";
            if (!DataStorage.Instance.VerifyActivityTable(netFlexGridProductionActivityTimes, true, out errorToAdd))
                error = error + errorToAdd + "\n";
            // Any message, even one from the hidden production grid, makes the result false. The
            // message text keeps its trailing newline.
            if (error != "") return false;
            return true;
        }

        /// <summary>
        /// Does nothing unless Dirty is set. It does not call Verify, so the grids are saved as
        /// they are.
        /// </summary>
        public virtual void SaveData()
        {
            if (Dirty)
            {
                // Convert.ToInt32 rounds the decimal to a whole minute, halves to even, so 2.5 is
                // saved as 120 seconds.
                TheFunction.MobilizationTimes[0] = Convert.ToInt32(textBoxPrepareTime.Value) * 60;

                // Idle keeps its stored time type whatever the checkbox shows.
                if (TheFunction.FunctionType != ActivityTypeEnum.Idle)
                {
                    if (checkBoxTimePerDistance1.Checked == true)
                        TheFunction.ActivityTimeType = Activity.ActivityTimeTypeEnum.TimePerDistance;
                    else
                        TheFunction.ActivityTimeType = Activity.ActivityTimeTypeEnum.PerActivity;
                }
                // The time type decided just above is passed in, so the grid is read under the
                // checkbox's current state. The scale 60 matches the one used in LoadData.
                DataStorage.Instance.SaveActivityTable(netFlexGridActivityTimes, TheFunction.ActivityTimeType, 60, null);
                // False whenever the production panel was hidden in LoadData, since a control is
                // not visible while its parent is hidden.
                if (netFlexGridProductionActivityTimes.Visible)
                {
                    DataStorage.Instance.SaveActivityTable(netFlexGridProductionActivityTimes, TheFunction.ProductionActivityTimeType, 1, null);
                }
            }
        }

        /// <summary>
        /// Wired to the preparation-time box. It is protected, so a subclass can attach it to its
        /// own controls.
        /// </summary>
        protected void OnValueChanged(object sender, System.EventArgs e)
        {
            if (EnableDirtyFlag)
            {
                Dirty = true;
                if (DirtyCallback != null) DirtyCallback();
            }

        }

        private void OnCellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Edits in row 0 or column 0 are not counted; the production grid handler has no such
            // filter.
            if (EnableDirtyFlag && e.Col > 0 && e.Row > 0)
            {
                Dirty = true;
                if (DirtyCallback != null) DirtyCallback();
            }

        }


        /// <summary>
        /// The early return keeps LoadData's programmatic Checked assignments from overwriting the
        /// stored type.
        /// </summary>
        private void checkBoxTimePerDistance1_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!EnableDirtyFlag) return;
            if (checkBoxTimePerDistance1.Checked == true)
            {
                TheFunction.ActivityTimeType = Activity.ActivityTimeTypeEnum.TimePerDistance;
            }
            else
            {
                TheFunction.ActivityTimeType = Activity.ActivityTimeTypeEnum.PerActivity;
            }
            // The checkbox only ever produces these two values, so there is no TimePerVolume case.
            switch ((int)TheFunction.ActivityTimeType)
            {
                case (int)Activity.ActivityTimeTypeEnum.TimePerDistance:
                    labelActivityTimes.Text = String.Format(DataStorageResource.Label_MinutesPerDistance_Text, DataStorage.Instance.Settings.SmallDistanceUnitString); break;
                case (int)Activity.ActivityTimeTypeEnum.PerActivity:
                    labelActivityTimes.Text = DataStorageResource.Label_Time_Text; break;
            }
            if (EnableDirtyFlag)
            {
                Dirty = true;
                if (DirtyCallback != null) DirtyCallback();
            }
        }

        /// <summary>
        /// Marks the control dirty for any cell change, including row 0 and column 0.
        /// </summary>
        private void netFlexGridProductionActivityTimes_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (EnableDirtyFlag)
            {
                Dirty = true;
                if (DirtyCallback != null) DirtyCallback();
            }
        }


    }
}
