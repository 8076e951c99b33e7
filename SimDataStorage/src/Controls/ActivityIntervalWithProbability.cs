/*
 * Binds two numeric edits to an activity: one for its interval, whose unit caption and lower bound
 * the constructor sets from the interval type, and one for its percentage chance of being
 * performed. Each edit's handler converts the new value to int, assigns it and only then reports
 * the change, so a failed conversion changes nothing. The constructor stores the activity and
 * callback before loading the edits, because loading fires those handlers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using static SyvoLia.Baseclasses.Activity;

namespace SimDataStorage.Controls
{
	/// <summary>
	/// Edits an activity's interval and its probability of being performed, writing each change
	/// straight into the activity and calling the dirty callback.
	/// </summary>
	public class ActivityIntervalWithProbability : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Edited in place: each handler assigns to this instance directly, so the caller sees
        /// every accepted change at once.
        /// </summary>
        private IActivity TheActivity;
        private DirtyDelegate DirtyCallback;

        /// <summary>
        /// Parameterless constructor for the designer; the activity and callback stay null, so the
        /// value handlers fail and are swallowed by their catch blocks.
        /// </summary>
        public ActivityIntervalWithProbability(
            )
        {
            InitializeComponent();
        }

		public ActivityIntervalWithProbability(
            IActivity ga,
            IntervalTypeEnum type,
            DirtyDelegate dirtyCallback)
		{
			InitializeComponent();

            TheActivity = ga;
            DirtyCallback = dirtyCallback;

            // Any other interval type matches no case and keeps the designer defaults, the caption
            // "round" and minimum 1.
            switch (type)
            {
                case IntervalTypeEnum.MATCH:
                    labelIntervalCaption2.Text = "round";
                    // For MATCH the interval is counted in rounds and must be at least 1; for
                    // DISTANCE it is in meters and 0 is allowed.
                    textBoxInterval.PostValidation.Intervals[0].MinValue = 1;
                    break;

                case IntervalTypeEnum.DISTANCE:
                    labelIntervalCaption2.Text = "meter";
                    textBoxInterval.PostValidation.Intervals[0].MinValue = 0;
                    break;
            }

            // Setting these values fires the ValueChanged handlers, which write the same values
            // back and call the dirty callback once per field during construction.
            textBoxChans.Value = ga.Chans2PerformActivity;
            textBoxInterval.Value = ga.Interval;
        }

        private void textBoxChans_ValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The probability is a percentage, validated to 0..100. If the value cannot be
                // converted, for example after the clear button, the exception is ignored and the
                // activity keeps its previous value.
                int test = Convert.ToInt32(textBoxChans.Value);
                TheActivity.Chans2PerformActivity = test;
                // Convert.ToInt32 rounds a fractional value to the nearest integer with ties to
                // even, so 2.5 stores 2 and 3.5 stores 4; the callback runs only after the
                // assignment succeeds.
                DirtyCallback();
            }
            catch
            {
            }
        }

        private void textBoxInterval_ValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Same rounding as the probability; on failure Interval and the dirty state stay
                // untouched.
                int test = Convert.ToInt32(textBoxInterval.Value);
                TheActivity.Interval = test;
                DirtyCallback();
            }
            catch
            {
            }
        }
 		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Contained components are released only on an explicit Dispose, not on the finalizer
			// path where disposing is false.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}	

        /// <summary>
        /// Creates and places the five controls and wires both ValueChanged handlers; the interval
        /// edit starts at minimum 1 with no maximum until the constructor adjusts the minimum.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxChans = new C1.Win.C1Input.C1NumericEdit();
            this.labelChansCaption = new System.Windows.Forms.Label();
            this.labelIntervalCaption2 = new System.Windows.Forms.Label();
            this.textBoxInterval = new C1.Win.C1Input.C1NumericEdit();
            this.labelIntervalCaption = new System.Windows.Forms.Label();
            ( (System.ComponentModel.ISupportInitialize)( this.textBoxChans ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.textBoxInterval ) ).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxChans
            // 
            this.textBoxChans.Location = new System.Drawing.Point( 164, 31 );
            this.textBoxChans.Name = "textBoxChans";
            this.textBoxChans.PostValidation.Intervals.AddRange( new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0m, 100m, true, true)} );
            this.textBoxChans.Size = new System.Drawing.Size( 56, 20 );
            this.textBoxChans.TabIndex = 4;
            this.textBoxChans.Tag = null;
            this.textBoxChans.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Clear;
            this.textBoxChans.ValueChanged += new System.EventHandler( this.textBoxChans_ValueChanged );
            // 
            // labelChansCaption
            // 
            this.labelChansCaption.Location = new System.Drawing.Point( 4, 35 );
            this.labelChansCaption.Name = "labelChansCaption";
            this.labelChansCaption.Size = new System.Drawing.Size( 168, 16 );
            this.labelChansCaption.TabIndex = 3;
            this.labelChansCaption.Text = "Probability to be performed (%):";
            // 
            // labelIntervalCaption2
            // 
            this.labelIntervalCaption2.Location = new System.Drawing.Point( 196, 9 );
            this.labelIntervalCaption2.Name = "labelIntervalCaption2";
            this.labelIntervalCaption2.Size = new System.Drawing.Size( 48, 16 );
            this.labelIntervalCaption2.TabIndex = 9;
            this.labelIntervalCaption2.Text = "round";
            // 
            // textBoxInterval
            // 
            this.textBoxInterval.Location = new System.Drawing.Point( 139, 5 );
            this.textBoxInterval.Name = "textBoxInterval";
            this.textBoxInterval.PostValidation.Intervals.AddRange( new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1m, null, true, true)} );
            this.textBoxInterval.Size = new System.Drawing.Size( 56, 20 );
            this.textBoxInterval.TabIndex = 10;
            this.textBoxInterval.Tag = null;
            this.textBoxInterval.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Clear;
            this.textBoxInterval.ValueChanged += new System.EventHandler( this.textBoxInterval_ValueChanged );
            // 
            // labelIntervalCaption
            // 
            this.labelIntervalCaption.Location = new System.Drawing.Point( 4, 9 );
            this.labelIntervalCaption.Name = "labelIntervalCaption";
            this.labelIntervalCaption.Size = new System.Drawing.Size( 136, 16 );
            this.labelIntervalCaption.TabIndex = 8;
            this.labelIntervalCaption.Text = "This activity is used every";
            // 
            // ActivityIntervalWithProbability
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.labelIntervalCaption2 );
            this.Controls.Add( this.textBoxInterval );
            this.Controls.Add( this.labelIntervalCaption );
            this.Controls.Add( this.textBoxChans );
            this.Controls.Add( this.labelChansCaption );
            this.Name = "ActivityIntervalWithProbability";
            this.Size = new System.Drawing.Size( 270, 60 );
            ( (System.ComponentModel.ISupportInitialize)( this.textBoxChans ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.textBoxInterval ) ).EndInit();
            this.ResumeLayout( false );

        }
		#endregion

        /// <summary>
        /// Never assigned in InitializeComponent, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private C1.Win.C1Input.C1NumericEdit textBoxChans;
        private System.Windows.Forms.Label labelChansCaption;
        private System.Windows.Forms.Label labelIntervalCaption2;
        private C1.Win.C1Input.C1NumericEdit textBoxInterval;
        private System.Windows.Forms.Label labelIntervalCaption;
	}
}
