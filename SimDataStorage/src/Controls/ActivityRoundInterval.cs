/*
 * A settings panel that edits an activity's round interval and its flag for doing missed rounds.
 * Each edit is written straight back to the IActivity, and then the dirty callback is invoked. The
 * two-argument constructor loads the current values; the parameterless one leaves the activity and
 * callback null.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

#endregion

namespace SimDataStorage.Controls
{
	public class ActivityRoundInterval : UserControl
	{
		#region Variable Definitions

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelIntervalCaption2;
		/// <summary>
		/// The designer setup limits post-validation to values of 1 or more, with no upper bound.
		/// </summary>
		private C1.Win.C1Input.C1NumericEdit textBoxInterval;
		private System.Windows.Forms.Label labelIntervalCaption;

		IActivity TheActivity;
		DirtyDelegate DirtyCallback;
		private System.Windows.Forms.CheckBox checkBoxDoMissingRounds;

		#endregion

		#region Constructors
		/// <summary>
		/// This default constructor is required by Visual Studio's design support.
		/// </summary>
		public ActivityRoundInterval()
		{
			InitializeComponent();
		}

		public ActivityRoundInterval(IActivity ga, DirtyDelegate dirtyCallback)
		{
			InitializeComponent();

			TheActivity = ga;
			DirtyCallback = dirtyCallback;

			textBoxInterval.Value = ga.Interval;
			checkBoxDoMissingRounds.Checked = ga.AlwaysDoUndoneLength;
		}
		#endregion

		#region Event Handlers

		private void textBoxInterval_ValueChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Convert.ToInt32 rounds a decimal to the nearest integer, with ties going to
				// even, so 2.5 becomes 2. If the conversion or the write throws, the empty catch
				// swallows it and DirtyCallback is skipped.
				int val = System.Convert.ToInt32( textBoxInterval.Value );
				TheActivity.Interval = val;
				DirtyCallback();
			} catch { }

		}

		private void checkBoxDoMissingRounds_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				TheActivity.AlwaysDoUndoneLength = checkBoxDoMissingRounds.Checked;
				DirtyCallback();
			} catch { }

		}

		#endregion

		#region END OF CLASS
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
			this.labelIntervalCaption2 = new System.Windows.Forms.Label();
			this.textBoxInterval = new C1.Win.C1Input.C1NumericEdit();
			this.labelIntervalCaption = new System.Windows.Forms.Label();
			this.checkBoxDoMissingRounds = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.textBoxInterval)).BeginInit();
			this.SuspendLayout();
			// 
			// labelIntervalCaption2
			// 
			this.labelIntervalCaption2.Location = new System.Drawing.Point(195, 9);
			this.labelIntervalCaption2.Name = "labelIntervalCaption2";
			this.labelIntervalCaption2.Size = new System.Drawing.Size(48, 16);
			this.labelIntervalCaption2.TabIndex = 6;
			this.labelIntervalCaption2.Text = "round";
			// 
			// textBoxInterval
			// 
			this.textBoxInterval.Location = new System.Drawing.Point(139, 5);
			this.textBoxInterval.Name = "textBoxInterval";
			this.textBoxInterval.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																										   new C1.Win.C1Input.ValueInterval(((decimal)(1)), null, true, true)});
			this.textBoxInterval.Size = new System.Drawing.Size(56, 20);
			this.textBoxInterval.TabIndex = 7;
			this.textBoxInterval.Tag = null;
			this.textBoxInterval.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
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
			// checkBoxDoMissingRounds
			// 
			this.checkBoxDoMissingRounds.Location = new System.Drawing.Point(6, 31);
			this.checkBoxDoMissingRounds.Name = "checkBoxDoMissingRounds";
			this.checkBoxDoMissingRounds.Size = new System.Drawing.Size(176, 16);
			this.checkBoxDoMissingRounds.TabIndex = 8;
			this.checkBoxDoMissingRounds.Text = "Do missed rounds";
			this.checkBoxDoMissingRounds.CheckedChanged += new System.EventHandler(this.checkBoxDoMissingRounds_CheckedChanged);
			// 
			// ActivityRoundInterval
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.checkBoxDoMissingRounds);
			this.Controls.Add(this.labelIntervalCaption2);
			this.Controls.Add(this.textBoxInterval);
			this.Controls.Add(this.labelIntervalCaption);
			this.Name = "ActivityRoundInterval";
			this.Size = new System.Drawing.Size(270, 55);
			((System.ComponentModel.ISupportInitialize)(this.textBoxInterval)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

	}
}
