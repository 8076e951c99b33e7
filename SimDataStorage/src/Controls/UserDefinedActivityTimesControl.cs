/*
 * Builds an editor panel for one user-defined activity's time table: a caption, a per-meter
 * checkbox and a flex grid. The constructor stores the activity, model data and callback, creates
 * the controls, then fills them through LoadData. Edits to the checkbox or grid set Dirty, which
 * reports to the callback once loading has finished. The owner then calls Verify and SaveData,
 * which hand the grid back to DataStorage for checking and writing.
 */
using System;
using System.Text;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;

namespace SimDataStorage.Controls
{
    public class UserDefinedActivityTimesControl : UserControl
    {
        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        NETFlexGrid.NETFlexGrid netFlexGridActivityTimes;
        private Label labelTime;
        private CheckBox checkBoxTimePerDistance1;
        private Label labelCaption;
        private Boolean dirty = false;
        /// <summary>
        /// Stays false until LoadData finishes, so changes made while filling the controls do not
        /// mark the control dirty.
        /// </summary>
        private Boolean EnableEvents = false;
        private ActivityInfoForUserActivity ActInfo;
        private DirtyDelegate Callback = null;
        protected ModelDataHolder ModelData;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserDefinedActivityTimesControl));
            this.netFlexGridActivityTimes = new NETFlexGrid.NETFlexGrid();
            this.labelTime = new System.Windows.Forms.Label();
            this.checkBoxTimePerDistance1 = new System.Windows.Forms.CheckBox();
            this.labelCaption = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            this.SuspendLayout();
            // 
            // netFlexGridActivityTimes
            // 
            this.netFlexGridActivityTimes.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivityTimes.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridActivityTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridActivityTimes.AutoAdjustSize = false;
            this.netFlexGridActivityTimes.AutoClipboard = true;
            this.netFlexGridActivityTimes.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:74;}\t1{Width:48;}\t2{Width:48;}\t3{Width:48;}\t";
            this.netFlexGridActivityTimes.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridActivityTimes.ListenCopyEvents = true;
            this.netFlexGridActivityTimes.Location = new System.Drawing.Point(0, 61);
            this.netFlexGridActivityTimes.Name = "netFlexGridActivityTimes";
            this.netFlexGridActivityTimes.Rows.Count = 1;
            this.netFlexGridActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridActivityTimes.Size = new System.Drawing.Size(222, 21);
            this.netFlexGridActivityTimes.StyleInfo = resources.GetString("netFlexGridActivityTimes.StyleInfo");
            this.netFlexGridActivityTimes.TabIndex = 7;
            this.netFlexGridActivityTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridActivityTimes_CellChanged);
            // 
            // labelTime
            // 
            this.labelTime.Enabled = false;
            this.labelTime.Location = new System.Drawing.Point(0, 45);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(136, 16);
            this.labelTime.TabIndex = 5;
            this.labelTime.Text = "Time (min) / length meter";
            // 
            // checkBoxTimePerDistance1
            // 
            this.checkBoxTimePerDistance1.Location = new System.Drawing.Point(0, 29);
            this.checkBoxTimePerDistance1.Name = "checkBoxTimePerDistance1";
            this.checkBoxTimePerDistance1.Size = new System.Drawing.Size(208, 16);
            this.checkBoxTimePerDistance1.TabIndex = 6;
            this.checkBoxTimePerDistance1.Text = "Activity time is per meter";
            this.checkBoxTimePerDistance1.CheckedChanged += new System.EventHandler(this.checkBoxTimePerDistance1_CheckedChanged);
            // 
            // labelCaption
            // 
            this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(226, 19);
            this.labelCaption.TabIndex = 8;
            this.labelCaption.Text = "Caption";
            // 
            // UserDefinedActivityTimesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelCaption);
            this.Controls.Add(this.netFlexGridActivityTimes);
            this.Controls.Add(this.labelTime);
            this.Controls.Add(this.checkBoxTimePerDistance1);
            this.Name = "UserDefinedActivityTimesControl";
            this.Size = new System.Drawing.Size(232, 88);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        public UserDefinedActivityTimesControl(ActivityInfoForUserActivity actInfo, double timeFactor, ModelDataHolder modelData, DirtyDelegate callback)
        {
            ModelData = modelData;
            ActInfo = actInfo;
            Callback = callback;

            // The child controls must exist before LoadData fills them, and LoadData reads
            // ModelData, so the fields are assigned first.
            InitializeComponent();
            LoadData(actInfo, timeFactor);
        }

        private void LoadData(ActivityInfoForUserActivity actInfo, double timeFactor)
        {
            // The cost activity takes its caption from the language resource. Every other type is
            // looked up by TypeID among the user-defined productivity activities. (Type ids are Guids:
            // the cost activity is the user-defined activity of that type and id.)
            if (ModelDataHolder.UserDefinedActivities.FindActivity(ActivityTypeEnum.UserDefinedCost, actInfo.TypeID) != null)
            {
                labelCaption.Text = DataStorage.LanguageResource.GetString("Activity_" + ActivityTypeEnum.UserDefinedCost + "_Name");
            }
            else
            {
                Activity UserDefinedActInfo = ModelDataHolder.UserDefinedActivities.FindActivity(ActivityTypeEnum.UserDefinedProductivity, actInfo.TypeID);
                labelCaption.Text = UserDefinedActInfo.ActivityName;
            }
            checkBoxTimePerDistance1.Checked = (actInfo.TimeType == Activity.ActivityTimeTypeEnum.Distance);

            // Stores the grid's designer height, 21, so the control can grow by however much the
            // filled table needs.
            int dy = netFlexGridActivityTimes.Height;
            DataStorage.Instance.CreateActivityTimeTable(this.ModelData, netFlexGridActivityTimes, actInfo.ActivityTimes, actInfo.TimeType, true, timeFactor, false, null);
            // Example: four rows at a display height of 17 give 68, so dy is 68 - 21 = 47 and the
            // control grows by 47 pixels.
            dy = netFlexGridActivityTimes.Rows[0].HeightDisplay * netFlexGridActivityTimes.Rows.Count - dy;
            netFlexGridActivityTimes.SetMaximumSize(new Size(netFlexGridActivityTimes.Width + 4, netFlexGridActivityTimes.Height + dy + 4));
            this.Height += dy;
            netFlexGridActivityTimes.OnRowColChanged();
            EnableEvents = true;
        }


        /// <summary>
        /// Writes are ignored until EnableEvents is set; after that, every write calls the
        /// callback, even if the value is unchanged.
        /// </summary>
        public bool Dirty
        {
            get { return dirty; }
            set
            {
                if (EnableEvents)
                {
                    dirty = value;
                    if (Callback != null) { Callback(); }
                }
            }
        }

        /// <summary>
        /// Writes the chosen time type to the activity info, then saves the grid with the same
        /// type: checked means Distance, unchecked means DistanceAndTime.
        /// </summary>
        public bool SaveData(out string error)
        {
            error = "";
            this.ActInfo.TimeType = (checkBoxTimePerDistance1.Checked) ? Activity.ActivityTimeTypeEnum.Distance : Activity.ActivityTimeTypeEnum.DistanceAndTime;
            DataStorage.Instance.SaveActivityTable(this.ModelData.Settings, netFlexGridActivityTimes, (checkBoxTimePerDistance1.Checked) ? Activity.ActivityTimeTypeEnum.Distance : Activity.ActivityTimeTypeEnum.DistanceAndTime, 60d, null);
            if (error == "") { return true; }
            return false;
        }

        /// <summary>
        /// Returns true only when VerifyActivityTable leaves the error text empty; the face-profile
        /// flag comes from the activity's time table.
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";
            DataStorage.Instance.VerifyActivityTable(netFlexGridActivityTimes, this.ActInfo.ActivityTimes.UseFaceProfiles, out error);
            if (error == "") { return true; }
            return false;
        }

        /// <summary>
        /// Checked shows minutes per distance in the model's small distance unit; unchecked shows
        /// the plain time label.
        /// </summary>
        private void checkBoxTimePerDistance1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxTimePerDistance1.Checked)
            {
                labelTime.Text = string.Format(DataStorageResource.Label_MinutesPerDistance_Text, ModelData.Settings.SmallDistanceUnitString);
            }
            else
            {
                labelTime.Text = DataStorageResource.Label_Time_Text;
            }
            Dirty = true;
        }

        /// <summary>
        /// Any cell edit marks the control dirty; the edited values are read only when SaveData
        /// runs.
        /// </summary>
        private void netFlexGridActivityTimes_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            Dirty = true;
        }

    }
}
