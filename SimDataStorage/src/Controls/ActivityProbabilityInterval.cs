/*
 * A user control that edits two settings of an IActivity: a whole-number percentage chance of
 * being performed, which the numeric box's post-validation keeps between 0 and 100, and whether
 * missed rounds are done. The two-argument constructor loads both values into the controls. Each
 * change handler then writes the edited value back to the activity and calls the dirty callback.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SimBasics;

namespace SimDataStorage.Controls
{
	public class ActivityProbabilityInterval : System.Windows.Forms.UserControl
	{
		IActivity TheActivity;
		DirtyDelegate DirtyCallback;
		private System.Windows.Forms.CheckBox checkBoxDoMissingRounds;
		private C1.Win.C1Input.C1NumericEdit textBoxChans;
		private System.Windows.Forms.Label labelChansCaption;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ActivityProbabilityInterval()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// The fields are set before the controls are filled, so any change event raised here
		/// already writes to the activity and signals dirty.
		/// </summary>
		public ActivityProbabilityInterval(IActivity ga, DirtyDelegate dirtyCallback) : this()
		{
			TheActivity = ga;
			DirtyCallback = dirtyCallback;
			textBoxChans.Value = ga.Chans2PerformActivity;
			checkBoxDoMissingRounds.Checked = ga.AlwaysDoUndoneLength;
		}

		private void textBoxChans_ValueChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Convert.ToInt32 rounds a decimal to the nearest integer, with halves going to
				// even, so 12.5 gives 12. If the conversion throws, the write and the dirty call
				// are skipped.
				int dChans = Convert.ToInt32(textBoxChans.Value);
				TheActivity.Chans2PerformActivity = dChans;
				DirtyCallback();
			}
			catch
			{
			}
		}

		private void checkBoxDoMissingRounds_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				TheActivity.AlwaysDoUndoneLength = checkBoxDoMissingRounds.Checked;
				DirtyCallback();
			}
			catch
			{
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.checkBoxDoMissingRounds.Text = "Do missed rounds";
			this.checkBoxDoMissingRounds.CheckedChanged += new System.EventHandler(this.checkBoxDoMissingRounds_CheckedChanged);
			// 
			// textBoxChans
			// 
			this.textBoxChans.Location = new System.Drawing.Point(163, 7);
			this.textBoxChans.Name = "textBoxChans";
			this.textBoxChans.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																									   new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), new decimal(new int[] {100, 0, 0, 0}), true, true)});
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
	}
}
