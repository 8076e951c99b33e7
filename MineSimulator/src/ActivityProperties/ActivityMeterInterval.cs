/*
 * Binds a numeric entry to an activity's Interval, which the captions present as a distance in
 * meters. The two-argument constructor shows the current value and keeps the activity and a dirty
 * callback. Each later change of the entry writes the rounded value back into that same activity
 * object and calls the callback, so the owner can see that there are unsaved edits.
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
	/// Summary description for ActivityMeterInterval.
	/// </summary>
    public class ActivityMeterInterval : UserControl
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
        private System.Windows.Forms.Label labelIntervalCaption2;
        private C1.Win.C1Input.C1NumericEdit textBoxInterval;
        private System.Windows.Forms.Label labelIntervalCaption;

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
            this.labelIntervalCaption2 = new System.Windows.Forms.Label();
            this.textBoxInterval = new C1.Win.C1Input.C1NumericEdit();
            this.labelIntervalCaption = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // labelIntervalCaption2
            // 
            this.labelIntervalCaption2.Location = new System.Drawing.Point(195, 9);
            this.labelIntervalCaption2.Name = "labelIntervalCaption2";
            this.labelIntervalCaption2.Size = new System.Drawing.Size(48, 16);
            this.labelIntervalCaption2.TabIndex = 6;
            this.labelIntervalCaption2.Text = "meter";
            // 
            // textBoxInterval
            // 
            this.textBoxInterval.Location = new System.Drawing.Point(139, 5);
            this.textBoxInterval.Name = "textBoxInterval";
            this.textBoxInterval.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                                                       0,
                                                                       0,
                                                                       0,
                                                                       0}), null, false, true)});
            this.textBoxInterval.Size = new System.Drawing.Size(56, 20);
            this.textBoxInterval.TabIndex = 7;
            this.textBoxInterval.Tag = null;
            this.textBoxInterval.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Up;
            this.textBoxInterval.ValueChanged += new System.EventHandler(this.textBoxInterval_ValueChanged);
            // 
            // labelIntervalCaption
            // 
            this.labelIntervalCaption.Location = new System.Drawing.Point(3, 9);
            this.labelIntervalCaption.Name = "labelIntervalCaption";
            this.labelIntervalCaption.Size = new System.Drawing.Size(136, 16);
            this.labelIntervalCaption.TabIndex = 5;
            this.labelIntervalCaption.Text = "This activity is used every";
            // 
            // ActivityMeterInterval
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelIntervalCaption2);
            this.Controls.Add(this.textBoxInterval);
            this.Controls.Add(this.labelIntervalCaption);
            this.Name = "ActivityMeterInterval";
            this.Size = new System.Drawing.Size(270, 32);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxInterval)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Contructors etc...

        /// <summary>
        /// This constructor leaves TheActivity and DirtyCallback null, so a value change then
        /// throws inside the handler and is swallowed by its empty catch.
        /// </summary>
        public ActivityMeterInterval()
        {
            InitializeComponent();
        }

        public ActivityMeterInterval(Activity ga, DirtyDelegate dirtyCallback)
        {
            InitializeComponent();
            TheActivity = ga;
            DirtyCallback = dirtyCallback;
            // The activity and callback are stored first, so a ValueChanged raised by this
            // assignment already has both to work with.
            textBoxInterval.Value = ga.Interval;
        }
        #endregion

        #region Events

        private void textBoxInterval_ValueChanged(object sender, System.EventArgs e)
        {
            try 
            {
                // Convert.ToInt32 rounds a decimal half to even, so 2.5 stores 2 and 3.5 stores 4.
                // A failing conversion skips both the write and DirtyCallback.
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
