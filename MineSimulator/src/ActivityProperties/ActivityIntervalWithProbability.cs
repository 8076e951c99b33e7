/*
 * Edits two numbers of an activity in place: how often it is used and the percent chance that it
 * is performed. The constructor stores the activity and a dirty callback. It then sets the unit
 * caption and the interval's lower bound from the interval type, and loads both values into the
 * editors. Each value change is rounded to an integer, written straight to the activity and
 * reported through the callback.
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
	/// Summary description for ActivityIntervalWithProbability.
	/// </summary>
    public class ActivityIntervalWithProbability : UserControl
    {
        #region Private members

        /// <summary>
        /// The handlers assign to this object itself, so an edit reaches the activity as soon as
        /// the editor's value changes.
        /// </summary>
        private Activity TheActivity;
        /// <summary>
        /// Invoked only after a write to TheActivity succeeds, never after a failed conversion.
        /// </summary>
        private DirtyDelegate DirtyCallback;

        #endregion

        #region MSDN GUI stuff...

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private C1.Win.C1Input.C1NumericEdit textBoxChans;
        private System.Windows.Forms.Label labelChansCaption;
        private System.Windows.Forms.Label labelIntervalCaption2;
        private C1.Win.C1Input.C1NumericEdit textBoxInterval;
        private System.Windows.Forms.Label labelIntervalCaption;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and only the base
            // disposal runs.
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
            this.textBoxChans = new C1.Win.C1Input.C1NumericEdit();
            this.labelChansCaption = new System.Windows.Forms.Label();
            this.labelIntervalCaption2 = new System.Windows.Forms.Label();
            this.textBoxInterval = new C1.Win.C1Input.C1NumericEdit();
            this.labelIntervalCaption = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxChans)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxChans
            // 
            this.textBoxChans.Location = new System.Drawing.Point(164, 31);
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
            this.labelChansCaption.Location = new System.Drawing.Point(4, 35);
            this.labelChansCaption.Name = "labelChansCaption";
            this.labelChansCaption.Size = new System.Drawing.Size(168, 16);
            this.labelChansCaption.TabIndex = 3;
            this.labelChansCaption.Text = "Probability to be performed (%):";
            // 
            // labelIntervalCaption2
            // 
            this.labelIntervalCaption2.Location = new System.Drawing.Point(196, 9);
            this.labelIntervalCaption2.Name = "labelIntervalCaption2";
            this.labelIntervalCaption2.Size = new System.Drawing.Size(48, 16);
            this.labelIntervalCaption2.TabIndex = 9;
            this.labelIntervalCaption2.Text = "cycle";
            // 
            // textBoxInterval
            // 
            this.textBoxInterval.Location = new System.Drawing.Point(139, 5);
            this.textBoxInterval.Name = "textBoxInterval";
            this.textBoxInterval.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                                                       1,
                                                                       0,
                                                                       0,
                                                                       0}), null, true, true)});
            this.textBoxInterval.Size = new System.Drawing.Size(56, 20);
            this.textBoxInterval.TabIndex = 10;
            this.textBoxInterval.Tag = null;
            this.textBoxInterval.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Up;
            this.textBoxInterval.ValueChanged += new System.EventHandler(this.textBoxInterval_ValueChanged);
            // 
            // labelIntervalCaption
            // 
            this.labelIntervalCaption.Location = new System.Drawing.Point(4, 9);
            this.labelIntervalCaption.Name = "labelIntervalCaption";
            this.labelIntervalCaption.Size = new System.Drawing.Size(136, 16);
            this.labelIntervalCaption.TabIndex = 8;
            this.labelIntervalCaption.Text = "This activity is used every";
            // 
            // ActivityIntervalWithProbability
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelIntervalCaption2);
            this.Controls.Add(this.textBoxInterval);
            this.Controls.Add(this.labelIntervalCaption);
            this.Controls.Add(this.textBoxChans);
            this.Controls.Add(this.labelChansCaption);
            this.Name = "ActivityIntervalWithProbability";
            this.Size = new System.Drawing.Size(270, 60);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxChans)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxInterval)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Contructors etc...

        /// <summary>
        /// Leaves TheActivity null, so any edit throws inside the handlers, is swallowed and
        /// changes nothing.
        /// </summary>
        public ActivityIntervalWithProbability()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Round intervals start at 1 and meter intervals at 0. Any other type keeps the designer's
        /// minimum of 1 and the "cycle" caption.
        /// </summary>
        public ActivityIntervalWithProbability(Activity ga, Activity.IntervalTypeEnum type, DirtyDelegate dirtyCallback)
        {
            InitializeComponent();
            TheActivity = ga;
            DirtyCallback = dirtyCallback;
            switch (type)
            {
                case Activity.IntervalTypeEnum.Round:
                    labelIntervalCaption2.Text = "round";
                    // Intervals[0] is the single range added in InitializeComponent. Only its
                    // minimum changes, and the maximum stays open.
                    textBoxInterval.PostValidation.Intervals[0].MinValue = 1;
                    break;
                case Activity.IntervalTypeEnum.Meter:
                    labelIntervalCaption2.Text = "meter";
                    // The designer range includes its lower end, so a meter interval of exactly 0
                    // passes validation.
                    textBoxInterval.PostValidation.Intervals[0].MinValue = 0;
                    break;
            }
            // The change handlers are already attached, so TheActivity and DirtyCallback must be
            // assigned before these values are set.
            textBoxChans.Value = ga.Chans2PerformActivity;
            textBoxInterval.Value = ga.Interval;
        }
        #endregion

        #region Events

        /// <summary>
        /// Writes the probability straight into the activity. The editor limits it to 0..100, and
        /// Convert.ToInt32 rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4. A failed
        /// conversion is swallowed, so the activity keeps its old value and is not marked dirty.
        /// </summary>
        private void textBoxChans_ValueChanged(object sender, System.EventArgs e)
        {
            try 
            {
                // For example, 57.5 in the editor stores 58, because half-way values go to the
                // even neighbour.
                TheActivity.Chans2PerformActivity = Convert.ToInt32(textBoxChans.Value);
                DirtyCallback();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same rounding and swallows failures in the same way. The lower bound comes from
        /// the interval type chosen in the constructor.
        /// </summary>
        private void textBoxInterval_ValueChanged(object sender, System.EventArgs e)
        {
            try 
            {
                // With the Meter type, a value of 0 can reach this line and is stored as an
                // interval of 0.
                TheActivity.Interval = Convert.ToInt32(textBoxInterval.Value);
                DirtyCallback();
            }
            catch
            {
            }
        }

        #endregion
    }
}
