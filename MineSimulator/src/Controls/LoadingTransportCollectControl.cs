/*
 * A WinForms user control for editing an LTStatisticSettings object. It shows one enable check box
 * and, when ShowStatisticTypes is on, a panel with one check box for each allowed statistic type.
 * The ShowStatisticTypes and Allow* setters each rebuild that panel through SetCheckBoxes.
 * LoadData puts the result of Cloner.Clone into SavedData and copies its values onto any boxes
 * that exist, so the boxes show loaded values only when they were built before LoadData. The check
 * box handlers write changes straight into SavedData and set Dirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using System.Xml.Serialization;

namespace MineSimulator.Controls
{
    public class LoadingTransportCollectControl : UserControl
    {
        /// <summary>
        /// Set to true by both CheckedChanged handlers. LoadData clears it only when
        /// SavedData.IsEqual returns true for the settings that were passed in.
        /// </summary>
        public bool Dirty;

        /// <summary>
        /// The object the handlers write into. LoadData replaces it on every call, with a new
        /// default instance when the argument is null.
        /// </summary>
        public LTStatisticSettings SavedData;
        /// <summary>
        /// Null until SetCheckBoxes runs while ShowStatisticTypes reads true. Each box's Tag holds
        /// its StatTypeEnum, which is how LoadData and checkBoxType_CheckedChanged map a box to a
        /// settings field.
        /// </summary>
        private List<CheckBox> allowedStatisticsCheckBoxes;

        /// <summary>
        /// These flags choose which rows SetCheckBoxes builds, feed AnyOptionPossible, and are
        /// copied into SavedData when the panel is hidden.
        /// </summary>
        private bool allowFillGrade = false;
        private bool allowHauledAmount = false;
        private bool allowDumpedAmount = false;
        private bool allowCurrentAmount = false;
        private bool allowReceivedAmount = false;

        private IContainer components = null;
        private CheckBox checkBoxEnable;
        private Panel panelStatisticTypes;

        public LoadingTransportCollectControl()
        {
            InitializeComponent();
        }

        public void LoadData(LTStatisticSettings ltSettings)
        {
            if (ltSettings == null)
                SavedData = new LTStatisticSettings();
            else
                SavedData = (LTStatisticSettings)Cloner.Clone(ltSettings);

            // Changing Checked raises checkBoxEnable_CheckedChanged. That handler enables the
            // panel, sets Dirty, and, while the panel is hidden, overwrites the five type fields
            // with the allow flags.
            checkBoxEnable.Checked = SavedData.Enable;
            if (this.allowedStatisticsCheckBoxes != null)
            {
                LTStatisticSettings.StatTypeEnum type;
                foreach (CheckBox cb in this.allowedStatisticsCheckBoxes)
                {
                    // Setting cb.Checked below raises checkBoxType_CheckedChanged, which writes
                    // the same value back into SavedData and sets Dirty.
                    type = (LTStatisticSettings.StatTypeEnum)cb.Tag;
                    switch (type)
                    {
                        case LTStatisticSettings.StatTypeEnum.CurrentAmount:
                            cb.Checked = SavedData.CurrentAmount;
                            break;
                        case LTStatisticSettings.StatTypeEnum.DumpAmount:
                            cb.Checked = SavedData.DumpAmount;
                            break;
                        case LTStatisticSettings.StatTypeEnum.HauledAmount:
                            cb.Checked = SavedData.HauledAmount;
                            break;
                        case LTStatisticSettings.StatTypeEnum.FillGrade:
                            cb.Checked = SavedData.FillGrade;
                            break;
                        case LTStatisticSettings.StatTypeEnum.ReceivedAmount:
                            cb.Checked = SavedData.ReceivedAmount;
                            break;
                    }
                }
            }

            // With all five allow flags false, the enable box is greyed out. Nothing in this class
            // enables it again.
            if (!AnyOptionPossible)
                checkBoxEnable.Enabled = false;

            // Runs last so it can clear the Dirty flag raised by the handlers above. If the enable
            // handler replaced type fields with allow flags, the comparison fails and Dirty stays
            // true.
            if (SavedData.IsEqual(ltSettings))
                this.Dirty = false;
        }

        public void SaveData()
        {
        }

        /// <summary>
        /// Discards and recreates the type check boxes. New boxes start unchecked and take no
        /// values from SavedData until the next LoadData.
        /// </summary>
        private void SetCheckBoxes()
        {
            if (this.ShowStatisticTypes)
            {
                if (this.allowedStatisticsCheckBoxes == null)
                    this.allowedStatisticsCheckBoxes = new List<CheckBox>();
                else
                {
                    // Unhooked before the list is cleared so that discarded boxes can no longer
                    // write into SavedData.
                    foreach (CheckBox cb0 in this.allowedStatisticsCheckBoxes)
                        cb0.CheckedChanged -= checkBoxType_CheckedChanged;
                    this.allowedStatisticsCheckBoxes.Clear();
                    panelStatisticTypes.Controls.Clear();
                }

                // Row pitch. For example, with the designer height of 17, the pitch is 21 and
                // three allowed types sit at y = 0, 21 and 42 inside the panel.
                int height = checkBoxEnable.Height + 4;
                int y = 0;
                CheckBox cb;

                // Rows appear in this fixed order: current amount, dump amount, hauled amount, fill grade, received amount.
                if (this.allowCurrentAmount)
                {
                    cb = CreateCheckBox(LTStatisticSettings.StatTypeEnum.CurrentAmount);
                    cb.Location = new Point(checkBoxEnable.Left + 4, y);
                    y += height;
                }
                if (this.allowDumpedAmount)
                {
                    cb = CreateCheckBox(LTStatisticSettings.StatTypeEnum.DumpAmount);
                    cb.Location = new Point(checkBoxEnable.Left + 4, y);
                    y += height;
                }
                if (this.allowHauledAmount)
                {
                    cb = CreateCheckBox(LTStatisticSettings.StatTypeEnum.HauledAmount);
                    cb.Location = new Point(checkBoxEnable.Left + 4, y);
                    y += height;
                }
                if (this.allowFillGrade)
                {
                    cb = CreateCheckBox(LTStatisticSettings.StatTypeEnum.FillGrade);
                    cb.Location = new Point(checkBoxEnable.Left + 4, y);
                    y += height;
                }
                if (this.allowReceivedAmount)
                {
                    cb = CreateCheckBox(LTStatisticSettings.StatTypeEnum.ReceivedAmount);
                    cb.Location = new Point(checkBoxEnable.Left + 4, y);
                    y += height;
                }

                // Boxes are added to the panel only after all of them exist, each as wide as the
                // whole control.
                foreach (CheckBox cb1 in allowedStatisticsCheckBoxes)
                {
                    cb1.Width = this.Width;
                    panelStatisticTypes.Controls.Add(cb1);
                }
            }
        }

        /// <summary>
        /// Also appends the new box to allowedStatisticsCheckBoxes, so that list must already
        /// exist. The caller sets the location.
        /// </summary>
        private CheckBox CreateCheckBox(LTStatisticSettings.StatTypeEnum type)
        {
            CheckBox cb = new CheckBox();
            cb.CheckedChanged += checkBoxType_CheckedChanged;
            cb.Tag = type;
            string text = null;

            switch (type)
            {
                case LTStatisticSettings.StatTypeEnum.CurrentAmount:
                    text = "Current amount";
                    break;
                case LTStatisticSettings.StatTypeEnum.DumpAmount:
                    text = "Dump amount";
                    break;
                case LTStatisticSettings.StatTypeEnum.HauledAmount:
                    text = "Hauled amount";
                    break;
                case LTStatisticSettings.StatTypeEnum.FillGrade:
                    text = "Fill grade";
                    break;
                case LTStatisticSettings.StatTypeEnum.ReceivedAmount:
                    text = "Received amount";
                    break;
            }
            cb.Text = text;
            this.allowedStatisticsCheckBoxes.Add(cb);
            return cb;
        }

        /// <summary>
        /// The getter reads Control.Visible, which in WinForms also returns false while a parent is
        /// hidden. In that case SetCheckBoxes builds nothing even right after this setter assigns
        /// true.
        /// </summary>
        public bool ShowStatisticTypes
        {
            get { return this.panelStatisticTypes.Visible; }
            set
            {
                this.panelStatisticTypes.Visible = value;
                this.SetCheckBoxes();
            }
        }

        /// <summary>
        /// Each Allow* setter rebuilds the panel at once, so every change resets the boxes to
        /// unchecked.
        /// </summary>
        public bool AllowFillGrade
        {
            get { return allowFillGrade; }
            set
            {
                allowFillGrade = value;
                SetCheckBoxes();
            }
        }

        public bool AllowHauledAmount
        {
            get { return allowHauledAmount; }
            set
            {
                allowHauledAmount = value;
                SetCheckBoxes();
            }
        }

        public bool AllowDumpedAmount
        {
            get { return allowDumpedAmount; }
            set
            {
                allowDumpedAmount = value;
                SetCheckBoxes();
            }
        }

        public bool AllowCurrentAmount
        {
            get { return allowCurrentAmount; }
            set
            {
                allowCurrentAmount = value;
                SetCheckBoxes();
            }
        }

        public bool AllowReceivedAmount
        {
           get { return allowReceivedAmount; }
           set
           {
               allowReceivedAmount = value;
               SetCheckBoxes();
           }
       }

        /// <summary>
        /// True when at least one statistic type may be offered. LoadData uses it to decide whether
        /// the enable box stays usable.
        /// </summary>
        private bool AnyOptionPossible
        {
            get
            {
                return allowFillGrade || allowDumpedAmount || allowHauledAmount || allowCurrentAmount || allowReceivedAmount;
            }
        }

        /// <summary>
        /// The panel's Enabled state follows the enable box, so type boxes can be changed only
        /// while it is checked.
        /// </summary>
        void checkBoxEnable_CheckedChanged(object sender, EventArgs e)
        {
            SavedData.Enable = panelStatisticTypes.Enabled = checkBoxEnable.Checked;

            //If no statistic types check box is displayed assume that all check boxes are checked
            if (this.Enabled && !this.ShowStatisticTypes)
            {
                // Runs whether the box was checked or cleared. For example, with only fill grade
                // allowed, FillGrade becomes true and the other four fields become false.
                SavedData.FillGrade = allowFillGrade;
                SavedData.DumpAmount = allowDumpedAmount;
                SavedData.HauledAmount = allowHauledAmount;
                SavedData.CurrentAmount = allowCurrentAmount;
                SavedData.ReceivedAmount = allowReceivedAmount;
            }
            Dirty = true;
        }

        /// <summary>
        /// The Tag set in CreateCheckBox selects which SavedData field takes the box's new state.
        /// </summary>
        void checkBoxType_CheckedChanged(object sender, EventArgs e)
        {
            LTStatisticSettings.StatTypeEnum type = (LTStatisticSettings.StatTypeEnum)((CheckBox)sender).Tag;
            bool isCheck = ((CheckBox)sender).Checked;
            switch (type)
            {
                case LTStatisticSettings.StatTypeEnum.CurrentAmount:
                    SavedData.CurrentAmount = isCheck;
                    break;
                case LTStatisticSettings.StatTypeEnum.DumpAmount:
                    SavedData.DumpAmount = isCheck;
                    break;
                case LTStatisticSettings.StatTypeEnum.HauledAmount:
                    SavedData.HauledAmount = isCheck;
                    break;
                case LTStatisticSettings.StatTypeEnum.FillGrade:
                    SavedData.FillGrade = isCheck;
                    break;
                case LTStatisticSettings.StatTypeEnum.ReceivedAmount:
                    SavedData.ReceivedAmount = isCheck;
                    break;
            }
            Dirty = true;
        }

        private void LoadingTransportCollectControl_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer component container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel starts hidden and disabled, so no type boxes exist until ShowStatisticTypes is
        /// set. The boxes stay unusable until the enable box is checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxEnable = new CheckBox();
            this.panelStatisticTypes = new Panel();
            this.SuspendLayout();
            // 
            // checkBoxEnable
            // 
            this.checkBoxEnable.AutoSize = true;
            this.checkBoxEnable.Location = new Point(0, 3);
            this.checkBoxEnable.Name = "checkBoxEnable";
            this.checkBoxEnable.Size = new Size(180, 17);
            this.checkBoxEnable.TabIndex = 0;
            this.checkBoxEnable.Text = "Enable detailed amount statistics";
            this.checkBoxEnable.UseVisualStyleBackColor = true;
            this.checkBoxEnable.CheckedChanged += new EventHandler(this.checkBoxEnable_CheckedChanged);
            // 
            // panelStatisticTypes
            // 
            this.panelStatisticTypes.AutoSize = true;
            this.panelStatisticTypes.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panelStatisticTypes.Enabled = false;
            this.panelStatisticTypes.Location = new Point(0, 23);
            this.panelStatisticTypes.Name = "panelStatisticTypes";
            this.panelStatisticTypes.Size = new Size(0, 0);
            this.panelStatisticTypes.TabIndex = 1;
            this.panelStatisticTypes.Visible = false;
            // 
            // LoadingTransportCollectControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.panelStatisticTypes);
            this.Controls.Add(this.checkBoxEnable);
            this.MinimumSize = new Size(210, 26);
            this.Name = "LoadingTransportCollectControl";
            this.Size = new Size(210, 26);
            this.Resize += new EventHandler(this.LoadingTransportCollectControl_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
