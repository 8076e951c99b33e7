/*
 * Lets the user pick days of the week with seven check boxes, acting as an editor for a
 * List<DayOfWeek>. The list comes in through the constructor or the Weekdays setter, and
 * PrintWeekdays writes it onto the boxes and labels them with the current culture's day names.
 * C1EditorGetValue builds a new list from whichever boxes are checked. The Weekdays getter returns
 * the stored list, not the boxes' state, so edits are read back only through C1EditorGetValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Globalization;
using SyvoLia.Baseclasses;

namespace MineSimulator
{
    public class WeekdaysControl : UserControl
    {
        /// <summary>
        /// Update the private data when the properties are set.
        /// Make sure the UI matches private data when UI is shown.       
        /// </summary>
        private List<DayOfWeek> weekdays;
        private IWindowsFormsEditorService EditorService;
        private CheckBox[] daysCheckboxes;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox checkBoxDay1;
        private System.Windows.Forms.CheckBox checkBoxDay2;
        private System.Windows.Forms.CheckBox checkBoxDay3;
        private System.Windows.Forms.CheckBox checkBoxDay4;
        private System.Windows.Forms.CheckBox checkBoxDay5;
        private System.Windows.Forms.CheckBox checkBoxDay6;
        private System.Windows.Forms.CheckBox checkBoxDay7;

        #region Designer code
        public WeekdaysControl()
        {
            InitializeComponent();

            // Boxes are ordered Sunday first, checkBoxDay7 and then 1 to 6, to match both
            // DayOfWeek values and DateTimeFormat.DayNames, which start at Sunday; index 0 is
            // Sunday, index 1 Monday and so on.
            daysCheckboxes = new CheckBox[] { checkBoxDay7, checkBoxDay1, checkBoxDay2, checkBoxDay3, checkBoxDay4,
                                     checkBoxDay5, checkBoxDay6 };
        }
        #endregion

        /// <summary>
        /// The given list reaches the boxes only once PrintWeekdays runs, through
        /// C1EditorInitialize or the Weekdays setter; until then the boxes keep their designer
        /// state.
        /// </summary>
        public WeekdaysControl(List<DayOfWeek> weekdays, IWindowsFormsEditorService editorService)
        {
            InitializeComponent();

            this.weekdays = weekdays;
            this.EditorService = editorService;

            daysCheckboxes = new CheckBox[] { checkBoxDay7, checkBoxDay1, checkBoxDay2, checkBoxDay3, checkBoxDay4,
                                     checkBoxDay5, checkBoxDay6 };
        }

        public List<DayOfWeek> Weekdays
        {
            get
            {
                return weekdays;
            }
            set
            {
                weekdays = value;
                // Setting the list refreshes the boxes and their labels at once.
                PrintWeekdays();
            }
        }

        #region Editor Members

        /// <summary>
        /// Returns the weekdays whose check boxes are checked.
        /// </summary>
        /// <returns>List of the selected weekdays.</returns>
        public object C1EditorGetValue()
        {
            List<DayOfWeek> days = new List<DayOfWeek>();
            // Enum.GetValues returns DayOfWeek sorted by value, Sunday to Saturday, so daysals[i]
            // is the day of daysCheckboxes[i]; for example, a checked checkBoxDay1 at index 1 adds
            // Monday.
            DayOfWeek[] daysals = (DayOfWeek[])Enum.GetValues(typeof(DayOfWeek));

            for (int i = 0; i < daysCheckboxes.Length; i++)
            {
                if (daysCheckboxes[i].Checked)
                {
                    days.Add(daysals[i]);
                }
            }

            // A new list is built on each call; with no box checked it is empty, which
            // PrintWeekdays would show back with all seven days checked.
            return days;
        }

        /// <summary>
        /// Initializes the appearance of the control from the given attributes
        /// and shows the weekdays.
        /// </summary>
        /// <param name="value">Initial value.</param>
        /// <param name="attributes">Editor attributes.</param>
        public void C1EditorInitialize(object value, IDictionary attributes)
        {
            this.BorderStyle = BorderStyle.None;
            this.AutoSize = false;
            // The attributes must hold Font, BackColor and ForeColor entries of those types; a
            // missing or wrongly typed color entry makes its cast throw.
            this.Font = (Font)attributes["Font"];
            this.BackColor = (Color)attributes["BackColor"];
            this.ForeColor = (Color)attributes["ForeColor"];

            PrintWeekdays();
        }

        private void PrintWeekdays()
        {
            // The designer's box texts are replaced with the current culture's names, and DayNames
            // starts at Sunday like the box order.
            string[] names = CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
            DayOfWeek[] daysals = (DayOfWeek[])Enum.GetValues(typeof(DayOfWeek));

            for (int i = 0; i < daysCheckboxes.Length; i++)
            {
                daysCheckboxes[i].Text = names[i];
                // A null or empty list checks all seven days. Every box is set here, checked
                // or cleared, so the boxes always match the current list.
                daysCheckboxes[i].Checked = weekdays == null || weekdays.Count == 0 || weekdays.Contains(daysals[i]);
            }
        } 
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.checkBoxDay1 = new System.Windows.Forms.CheckBox();
            this.checkBoxDay2 = new System.Windows.Forms.CheckBox();
            this.checkBoxDay3 = new System.Windows.Forms.CheckBox();
            this.checkBoxDay4 = new System.Windows.Forms.CheckBox();
            this.checkBoxDay5 = new System.Windows.Forms.CheckBox();
            this.checkBoxDay6 = new System.Windows.Forms.CheckBox();
            this.checkBoxDay7 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // checkBoxDay1
            // 
            this.checkBoxDay1.AutoSize = true;
            this.checkBoxDay1.Location = new System.Drawing.Point(3, 3);
            this.checkBoxDay1.Name = "checkBoxDay1";
            this.checkBoxDay1.Size = new System.Drawing.Size(65, 17);
            this.checkBoxDay1.TabIndex = 1;
            this.checkBoxDay1.Text = "Måndag";
            this.checkBoxDay1.UseVisualStyleBackColor = true;
            // 
            // checkBoxDay2
            // 
            this.checkBoxDay2.AutoSize = true;
            this.checkBoxDay2.Location = new System.Drawing.Point(3, 26);
            this.checkBoxDay2.Name = "checkBoxDay2";
            this.checkBoxDay2.Size = new System.Drawing.Size(58, 17);
            this.checkBoxDay2.TabIndex = 2;
            this.checkBoxDay2.Text = "Tisdag";
            this.checkBoxDay2.UseVisualStyleBackColor = true;
            // 
            // checkBoxDay3
            // 
            this.checkBoxDay3.AutoSize = true;
            this.checkBoxDay3.Location = new System.Drawing.Point(3, 49);
            this.checkBoxDay3.Name = "checkBoxDay3";
            this.checkBoxDay3.Size = new System.Drawing.Size(63, 17);
            this.checkBoxDay3.TabIndex = 3;
            this.checkBoxDay3.Text = "Onsdag";
            this.checkBoxDay3.UseVisualStyleBackColor = true;
            // 
            // checkBoxDay4
            // 
            this.checkBoxDay4.AutoSize = true;
            this.checkBoxDay4.Location = new System.Drawing.Point(3, 72);
            this.checkBoxDay4.Name = "checkBoxDay4";
            this.checkBoxDay4.Size = new System.Drawing.Size(65, 17);
            this.checkBoxDay4.TabIndex = 4;
            this.checkBoxDay4.Text = "Torsdag";
            this.checkBoxDay4.UseVisualStyleBackColor = true;
            // 
            // checkBoxDay5
            // 
            this.checkBoxDay5.AutoSize = true;
            this.checkBoxDay5.Location = new System.Drawing.Point(3, 95);
            this.checkBoxDay5.Name = "checkBoxDay5";
            this.checkBoxDay5.Size = new System.Drawing.Size(59, 17);
            this.checkBoxDay5.TabIndex = 5;
            this.checkBoxDay5.Text = "Fredag";
            this.checkBoxDay5.UseVisualStyleBackColor = true;
            // 
            // checkBoxDay6
            // 
            this.checkBoxDay6.AutoSize = true;
            this.checkBoxDay6.Location = new System.Drawing.Point(3, 118);
            this.checkBoxDay6.Name = "checkBoxDay6";
            this.checkBoxDay6.Size = new System.Drawing.Size(59, 17);
            this.checkBoxDay6.TabIndex = 6;
            this.checkBoxDay6.Text = "Lördag";
            this.checkBoxDay6.UseVisualStyleBackColor = true;
            // 
            // checkBoxDay7
            // 
            this.checkBoxDay7.AutoSize = true;
            this.checkBoxDay7.Location = new System.Drawing.Point(3, 141);
            this.checkBoxDay7.Name = "checkBoxDay7";
            this.checkBoxDay7.Size = new System.Drawing.Size(63, 17);
            this.checkBoxDay7.TabIndex = 7;
            this.checkBoxDay7.Text = "Söndag";
            this.checkBoxDay7.UseVisualStyleBackColor = true;
            // 
            // WeekdaysControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxDay7);
            this.Controls.Add(this.checkBoxDay6);
            this.Controls.Add(this.checkBoxDay5);
            this.Controls.Add(this.checkBoxDay4);
            this.Controls.Add(this.checkBoxDay3);
            this.Controls.Add(this.checkBoxDay2);
            this.Controls.Add(this.checkBoxDay1);
            this.Name = "WeekdaysControl";
            this.Size = new System.Drawing.Size(71, 163);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
