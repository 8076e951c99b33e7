namespace MineSimulator.Controls
{
	partial class TruckSettingsControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.groupBoxTruckRules = new System.Windows.Forms.GroupBox();
			this.labelTruckNeedsInfo = new System.Windows.Forms.Label();
			this.trackBarTruckNeedsAdjust = new System.Windows.Forms.TrackBar();
			this.labelTimeForTruckSwitch = new System.Windows.Forms.Label();
			this.textBoxTimeForTruckSwitch = new C1.Win.C1Input.C1NumericEdit();
			this.checkBoxTruckSwitchIsInstant = new System.Windows.Forms.CheckBox();
			this.labelMaximumTrucksPerSpotOrLocation = new System.Windows.Forms.Label();
			this.textBoxMaximumTrucksToAssign = new C1.Win.C1Input.C1NumericEdit();
			this.checkBoxUnlimitedTrucksPerLocation = new System.Windows.Forms.CheckBox();
			this.labelTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed = new System.Windows.Forms.Label();
			this.textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed = new C1.Win.C1Input.C1NumericEdit();
			this.groupBoxTruckRules.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarTruckNeedsAdjust)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTimeForTruckSwitch)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMaximumTrucksToAssign)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxTruckRules
			// 
			this.groupBoxTruckRules.Controls.Add(this.labelTruckNeedsInfo);
			this.groupBoxTruckRules.Controls.Add(this.trackBarTruckNeedsAdjust);
			this.groupBoxTruckRules.Controls.Add(this.labelTimeForTruckSwitch);
			this.groupBoxTruckRules.Controls.Add(this.textBoxTimeForTruckSwitch);
			this.groupBoxTruckRules.Controls.Add(this.checkBoxTruckSwitchIsInstant);
			this.groupBoxTruckRules.Controls.Add(this.labelMaximumTrucksPerSpotOrLocation);
			this.groupBoxTruckRules.Controls.Add(this.textBoxMaximumTrucksToAssign);
			this.groupBoxTruckRules.Controls.Add(this.checkBoxUnlimitedTrucksPerLocation);
			this.groupBoxTruckRules.Location = new System.Drawing.Point(12, 13);
			this.groupBoxTruckRules.Name = "groupBoxTruckRules";
			this.groupBoxTruckRules.Size = new System.Drawing.Size(399, 224);
			this.groupBoxTruckRules.TabIndex = 0;
			this.groupBoxTruckRules.TabStop = false;
			this.groupBoxTruckRules.Text = "Location work statistics";
			// 
			// labelTruckNeedsInfo
			// 
			this.labelTruckNeedsInfo.Location = new System.Drawing.Point(72, 176);
			this.labelTruckNeedsInfo.Name = "labelTruckNeedsInfo";
			this.labelTruckNeedsInfo.Size = new System.Drawing.Size(232, 36);
			this.labelTruckNeedsInfo.TabIndex = 7;
			this.labelTruckNeedsInfo.Text = "Maximum allowed trucks at each location = default + 0%";
			this.labelTruckNeedsInfo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// trackBarTruckNeedsAdjust
			// 
			this.trackBarTruckNeedsAdjust.Location = new System.Drawing.Point(16, 145);
			this.trackBarTruckNeedsAdjust.Maximum = 50;
			this.trackBarTruckNeedsAdjust.Minimum = -10;
			this.trackBarTruckNeedsAdjust.Name = "trackBarTruckNeedsAdjust";
			this.trackBarTruckNeedsAdjust.Size = new System.Drawing.Size(347, 45);
			this.trackBarTruckNeedsAdjust.TabIndex = 1;
			this.trackBarTruckNeedsAdjust.Scroll += new System.EventHandler(this.trackBarTruckNeedsAdjust_Scroll);
			// 
			// labelTimeForTruckSwitch
			// 
			this.labelTimeForTruckSwitch.AutoSize = true;
			this.labelTimeForTruckSwitch.Location = new System.Drawing.Point(32, 118);
			this.labelTimeForTruckSwitch.Name = "labelTimeForTruckSwitch";
			this.labelTimeForTruckSwitch.Size = new System.Drawing.Size(189, 13);
			this.labelTimeForTruckSwitch.TabIndex = 6;
			this.labelTimeForTruckSwitch.Text = "Time for the next truck to get ready (s):";
			// 
			// textBoxTimeForTruckSwitch
			// 
			this.textBoxTimeForTruckSwitch.Location = new System.Drawing.Point(280, 115);
			this.textBoxTimeForTruckSwitch.Name = "textBoxTimeForTruckSwitch";
			this.textBoxTimeForTruckSwitch.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
						0,
						0,
						0,
						0}), null, false, true)});
			this.textBoxTimeForTruckSwitch.Size = new System.Drawing.Size(83, 20);
			this.textBoxTimeForTruckSwitch.TabIndex = 5;
			this.textBoxTimeForTruckSwitch.Tag = null;
			this.textBoxTimeForTruckSwitch.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxTimeForTruckSwitch.TextChanged += new System.EventHandler(this.OnControlValueChanged);
			// 
			// checkBoxTruckSwitchIsInstant
			// 
			this.checkBoxTruckSwitchIsInstant.AutoSize = true;
			this.checkBoxTruckSwitchIsInstant.Location = new System.Drawing.Point(16, 88);
			this.checkBoxTruckSwitchIsInstant.Name = "checkBoxTruckSwitchIsInstant";
			this.checkBoxTruckSwitchIsInstant.Size = new System.Drawing.Size(245, 17);
			this.checkBoxTruckSwitchIsInstant.TabIndex = 4;
			this.checkBoxTruckSwitchIsInstant.Text = "Trucks are ready instantly after the first is done";
			this.checkBoxTruckSwitchIsInstant.UseVisualStyleBackColor = true;
			this.checkBoxTruckSwitchIsInstant.CheckedChanged += new System.EventHandler(this.checkBoxTruckSwitchIsInstant_CheckedChanged);
			// 
			// labelMaximumTrucksPerSpotOrLocation
			// 
			this.labelMaximumTrucksPerSpotOrLocation.AutoSize = true;
			this.labelMaximumTrucksPerSpotOrLocation.Location = new System.Drawing.Point(32, 58);
			this.labelMaximumTrucksPerSpotOrLocation.Name = "labelMaximumTrucksPerSpotOrLocation";
			this.labelMaximumTrucksPerSpotOrLocation.Size = new System.Drawing.Size(241, 13);
			this.labelMaximumTrucksPerSpotOrLocation.TabIndex = 3;
			this.labelMaximumTrucksPerSpotOrLocation.Text = "Max trucks to assign to each load spot or location";
			// 
			// textBoxMaximumTrucksToAssign
			// 
			this.textBoxMaximumTrucksToAssign.Location = new System.Drawing.Point(280, 55);
			this.textBoxMaximumTrucksToAssign.Name = "textBoxMaximumTrucksToAssign";
			this.textBoxMaximumTrucksToAssign.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
						0,
						0,
						0,
						0}), null, false, true)});
			this.textBoxMaximumTrucksToAssign.Size = new System.Drawing.Size(83, 20);
			this.textBoxMaximumTrucksToAssign.TabIndex = 2;
			this.textBoxMaximumTrucksToAssign.Tag = null;
			this.textBoxMaximumTrucksToAssign.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxMaximumTrucksToAssign.TextChanged += new System.EventHandler(this.OnControlValueChanged);
			// 
			// checkBoxUnlimitedTrucksPerLocation
			// 
			this.checkBoxUnlimitedTrucksPerLocation.AutoSize = true;
			this.checkBoxUnlimitedTrucksPerLocation.Location = new System.Drawing.Point(16, 28);
			this.checkBoxUnlimitedTrucksPerLocation.Name = "checkBoxUnlimitedTrucksPerLocation";
			this.checkBoxUnlimitedTrucksPerLocation.Size = new System.Drawing.Size(185, 17);
			this.checkBoxUnlimitedTrucksPerLocation.TabIndex = 0;
			this.checkBoxUnlimitedTrucksPerLocation.Text = "Allow unlimited trucks per location";
			this.checkBoxUnlimitedTrucksPerLocation.UseVisualStyleBackColor = true;
			this.checkBoxUnlimitedTrucksPerLocation.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedTrucksPerLocation_CheckedChanged);
			// 
			// labelTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed
			// 
			this.labelTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.AutoSize = true;
			this.labelTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.Location = new System.Drawing.Point(25, 249);
			this.labelTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.Name = "labelTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed";
			this.labelTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.Size = new System.Drawing.Size(289, 13);
			this.labelTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.TabIndex = 8;
			this.labelTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.Text = "Time penelty when multiple LHD dumps onto same truck (s):";
			// 
			// textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed
			// 
			this.textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.Location = new System.Drawing.Point(346, 246);
			this.textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.Name = "textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed";
			this.textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
						0,
						0,
						0,
						0}), null, true, true)});
			this.textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.Size = new System.Drawing.Size(65, 20);
			this.textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.TabIndex = 7;
			this.textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.Tag = null;
			this.textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed.TextChanged += new System.EventHandler(this.OnControlValueChanged);
			// 
			// TruckSettingsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed);
			this.Controls.Add(this.textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed);
			this.Controls.Add(this.groupBoxTruckRules);
			this.Name = "TruckSettingsControl";
			this.Size = new System.Drawing.Size(424, 289);
			this.groupBoxTruckRules.ResumeLayout(false);
			this.groupBoxTruckRules.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarTruckNeedsAdjust)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTimeForTruckSwitch)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMaximumTrucksToAssign)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.GroupBox groupBoxTruckRules;
		private System.Windows.Forms.CheckBox checkBoxUnlimitedTrucksPerLocation;
		private System.Windows.Forms.Label labelTimeForTruckSwitch;
		private C1.Win.C1Input.C1NumericEdit textBoxTimeForTruckSwitch;
		private System.Windows.Forms.CheckBox checkBoxTruckSwitchIsInstant;
		private System.Windows.Forms.Label labelMaximumTrucksPerSpotOrLocation;
		private C1.Win.C1Input.C1NumericEdit textBoxMaximumTrucksToAssign;
		private System.Windows.Forms.TrackBar trackBarTruckNeedsAdjust;
		private System.Windows.Forms.Label labelTruckNeedsInfo;
		private System.Windows.Forms.Label labelTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed;
		private C1.Win.C1Input.C1NumericEdit textBoxTimePeneltyPerLoaderWhenMultipleLoadersPerTrucksAreUsed;
	}
}
