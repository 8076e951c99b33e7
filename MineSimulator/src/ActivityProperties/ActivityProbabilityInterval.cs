/*
 * Edits two settings of an activity: the percent chance that it is performed, and whether missed
 * cycles are done. The two-argument constructor copies Chans2PerformActivity and
 * AlwaysDoUndoneLength into a numeric entry, validated against a range of 0 to 100, and into a
 * checkbox. Each later change is written straight back to that same activity object and reported
 * through the dirty callback. Both handlers swallow exceptions, so a failed write also skips the
 * callback.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.ActivityProperties
{
	/// <summary>
	/// Lets the user set the probability of performing an activity.
	/// </summary>
    public class ActivityProbabilityInterval : UserControl
    {
        #region Private members

        private Activity TheActivity;
        private DirtyDelegate DirtyCallback;

        #endregion

        #region MSDN GUI stuff...

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox checkBoxDoMissingRounds;
        private C1.Win.C1Input.C1NumericEdit textBoxChans;
        private System.Windows.Forms.Label labelChansCaption;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxDoMissingRounds = new System.Windows.Forms.CheckBox();
            this.textBoxChans = new C1.Win.C1Input.C1NumericEdit();
            this.labelChansCaption = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxChans)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxDoMissingRounds
            // 
            this.checkBoxDoMissingRounds.Location = new System.Drawing.Point(3, 34);
            this.checkBoxDoMissingRounds.Name = "checkBoxDoMissingRounds";
            this.checkBoxDoMissingRounds.Size = new System.Drawing.Size(176, 16);
            this.checkBoxDoMissingRounds.TabIndex = 5;
            this.checkBoxDoMissingRounds.Text = "Do missed cycles";
            this.checkBoxDoMissingRounds.CheckedChanged += new System.EventHandler(this.checkBoxDoMissingRounds_CheckedChanged);
            // 
            // textBoxChans
            // 
            this.textBoxChans.Location = new System.Drawing.Point(163, 7);
            this.textBoxChans.Name = "textBoxChans";
            this.textBoxChans.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                                                       0,
                                                                       0,
                                                                       0,
                                                                       0}), new decimal(new int[] {
                                                                                                      100,
                                                                                                      0,
                                                                                                      0,
                                                                                                      0}), true, true)});
            this.textBoxChans.Size = new System.Drawing.Size(56, 20);
            this.textBoxChans.TabIndex = 4;
            this.textBoxChans.Tag = null;
            this.textBoxChans.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Up;
            this.textBoxChans.ValueChanged += new System.EventHandler(this.textBoxChans_ValueChanged);
            // 
            // labelChansCaption
            // 
            this.labelChansCaption.Location = new System.Drawing.Point(3, 10);
            this.labelChansCaption.Name = "labelChansCaption";
            this.labelChansCaption.Size = new System.Drawing.Size(168, 16);
            this.labelChansCaption.TabIndex = 3;
            this.labelChansCaption.Text = "Probability to be performed (%):";
            // 
            // ActivityProbabilityInterval
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxDoMissingRounds);
            this.Controls.Add(this.textBoxChans);
            this.Controls.Add(this.labelChansCaption);
            this.Name = "ActivityProbabilityInterval";
            this.Size = new System.Drawing.Size(270, 57);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxChans)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Contructors etc...

        /// <summary>
        /// With no activity stored, any change throws inside the handlers and is caught silently.
        /// </summary>
        public ActivityProbabilityInterval()
        {
            InitializeComponent();
        }

        public ActivityProbabilityInterval(Activity ga, DirtyDelegate dirtyCallback)
        {
            InitializeComponent();
            TheActivity = ga;
            DirtyCallback = dirtyCallback;
            // The fields are assigned before these two lines, so any change events they raise
            // already reach the activity and the callback.
            textBoxChans.Value = ga.Chans2PerformActivity;
            checkBoxDoMissingRounds.Checked = ga.AlwaysDoUndoneLength;
        }
        #endregion

        #region Events

        private void textBoxChans_ValueChanged(object sender, System.EventArgs e)
        {
            try 
            {
                // A decimal percent is rounded half to even, so 12.5 stores 12 and 13.5 stores 14.
                TheActivity.Chans2PerformActivity = Convert.ToInt32(textBoxChans.Value);
                DirtyCallback();
            }
            catch
            {
            }
        }

        private void checkBoxDoMissingRounds_CheckedChanged(object sender, System.EventArgs e)
        {
            try 
            {
                // The checkbox state is copied directly. Only an exception from the setter or the
                // callback would be swallowed here.
                TheActivity.AlwaysDoUndoneLength = checkBoxDoMissingRounds.Checked;
                DirtyCallback();
            }
            catch
            {
            }
        }

        #endregion
    }
}
