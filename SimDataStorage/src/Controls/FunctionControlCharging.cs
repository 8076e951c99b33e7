/*
 * Shows and edits a charging function. The constructor runs the base load and then LoadData, which
 * turns a stored capacity of -1 into the checked unlimited box and converts the fill time from
 * seconds to minutes. SaveData does the reverse after the base fields are saved: it writes -1 or
 * the count, and multiplies minutes by 60. The checkbox and both number boxes share one change
 * handler, which reports edits only while EnableDirtyFlag is true.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1Input;

namespace SimDataStorage.Controls
{
	/// <summary>
	/// Edit page for a charging function: capacity as a number of charges or unlimited, plus the
	/// fill-up time.
	/// </summary>
	public class FunctionControlCharging : FunctionControl
	{
		private System.ComponentModel.IContainer components;
        private Panel panelPreparation;
		public C1.Win.C1Input.C1NumericEdit textBoxCapacity;
		private System.Windows.Forms.CheckBox checkBoxUnlimitedCapacity;
		private System.Windows.Forms.Label labelCapacity;
		private System.Windows.Forms.Label labelTimeToFill;
		public C1.Win.C1Input.C1NumericEdit textBoxTimeToFill;

        public FunctionControlCharging(SyvoLia.Baseclasses.FunctionInfo function, bool production, DirtyDelegate callback)
            : base(function, production, callback)
		{
			// The designer controls must exist before either LoadData call writes to them.
			InitializeComponent();
            base.LoadData(function);
            // Throws InvalidCastException if the function is not a FunctionInfoCharging.
            SyvoLia.Baseclasses.FunctionInfoCharging f = (SyvoLia.Baseclasses.FunctionInfoCharging)function;
            LoadData(f);
		}

        public void LoadData(SyvoLia.Baseclasses.FunctionInfoCharging function)
        {
            // Without this, setting the three controls below would fire ControlValueChanged and
            // mark the page dirty during load.
            EnableDirtyFlag = false;
            // A capacity of -1 means unlimited. The count box then shows 1 as a placeholder.
            checkBoxUnlimitedCapacity.Checked = function.Capacity == -1;
            if (function.Capacity == -1)
            {
                textBoxCapacity.Value = 1;
            }
            else
            {
                textBoxCapacity.Value = function.Capacity;
            }
            // The time is stored in seconds and shown in minutes, so 300 seconds shows as 5.
            textBoxTimeToFill.Value = (function.TimeToFill / 60);
            EnableDirtyFlag = true;
        }


		/// <summary>
		/// Base fields are saved first. The casts assume the function is still the charging type
		/// given at construction.
		/// </summary>
		public override void SaveData()
		{
			base.SaveData();
			// When unlimited is checked, -1 is saved and the count box is ignored.
			if (checkBoxUnlimitedCapacity.Checked)
			{
                ((SyvoLia.Baseclasses.FunctionInfoCharging)TheFunction).Capacity = -1;
			}
			else
			{
                ((SyvoLia.Baseclasses.FunctionInfoCharging)TheFunction).Capacity = Convert.ToInt32(textBoxCapacity.Value);
			}

            ((SyvoLia.Baseclasses.FunctionInfoCharging)TheFunction).TimeToFill = Convert.ToInt32(textBoxTimeToFill.Value) * 60; //Minutes to Seconds
		}

        /// <summary>
        /// Shared by the checkbox and both number boxes.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            // Dirty is set only when a callback is present, and never during LoadData.
            if (EnableDirtyFlag && DirtyCallback != null)
            {
                // Dirty is set before the callback runs, so a callback that reads it sees true.
                Dirty = true;
                DirtyCallback();
            }

        }

		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from a finalizer.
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
            this.panelPreparation = new System.Windows.Forms.Panel();
            this.textBoxCapacity = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxUnlimitedCapacity = new System.Windows.Forms.CheckBox();
            this.labelCapacity = new System.Windows.Forms.Label();
            this.labelTimeToFill = new System.Windows.Forms.Label();
            this.textBoxTimeToFill = new C1.Win.C1Input.C1NumericEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProductionActivityTimes)).BeginInit();
            this.panelPreparation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeToFill)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxPrepareTime
            // 
            this.textBoxPrepareTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0M, null, true, true),
            new C1.Win.C1Input.ValueInterval(0M, null, true, true),
            new C1.Win.C1Input.ValueInterval(0M, null, true, true),
            new C1.Win.C1Input.ValueInterval(0M, null, true, true),
            new C1.Win.C1Input.ValueInterval(0M, null, true, true),
            new C1.Win.C1Input.ValueInterval(0M, null, true, true),
            new C1.Win.C1Input.ValueInterval(0M, null, true, true)});
            // 
            // netFlexGridActivityTimes
            // 
            this.netFlexGridActivityTimes.Rows.Count = 1;
            this.netFlexGridActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridActivityTimes.Size = new System.Drawing.Size(226, 21);
            // 
            // netFlexGridProductionActivityTimes
            // 
            this.netFlexGridProductionActivityTimes.Rows.Count = 1;
            this.netFlexGridProductionActivityTimes.Rows.DefaultSize = 17;
            // 
            // panelPreparation
            // 
            this.panelPreparation.Controls.Add(this.textBoxCapacity);
            this.panelPreparation.Controls.Add(this.checkBoxUnlimitedCapacity);
            this.panelPreparation.Controls.Add(this.labelCapacity);
            this.panelPreparation.Controls.Add(this.labelTimeToFill);
            this.panelPreparation.Controls.Add(this.textBoxTimeToFill);
            this.panelPreparation.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPreparation.Location = new System.Drawing.Point(0, 220);
            this.panelPreparation.Name = "panelPreparation";
            this.panelPreparation.Size = new System.Drawing.Size(232, 79);
            this.panelPreparation.TabIndex = 9;
            // 
            // textBoxCapacity
            // 
            this.textBoxCapacity.DataType = typeof(int);
            this.textBoxCapacity.Enabled = false;
            this.textBoxCapacity.Location = new System.Drawing.Point(147, 24);
            this.textBoxCapacity.Name = "textBoxCapacity";
            this.textBoxCapacity.Size = new System.Drawing.Size(64, 20);
            this.textBoxCapacity.TabIndex = 2;
            this.textBoxCapacity.Tag = null;
            this.textBoxCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Up;
            this.textBoxCapacity.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxUnlimitedCapacity
            // 
            this.checkBoxUnlimitedCapacity.Checked = true;
            this.checkBoxUnlimitedCapacity.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUnlimitedCapacity.Location = new System.Drawing.Point(3, 5);
            this.checkBoxUnlimitedCapacity.Name = "checkBoxUnlimitedCapacity";
            this.checkBoxUnlimitedCapacity.Size = new System.Drawing.Size(144, 16);
            this.checkBoxUnlimitedCapacity.TabIndex = 1;
            this.checkBoxUnlimitedCapacity.Text = "Unlimited capacity";
            this.checkBoxUnlimitedCapacity.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelCapacity
            // 
            this.labelCapacity.Enabled = false;
            this.labelCapacity.Location = new System.Drawing.Point(27, 29);
            this.labelCapacity.Name = "labelCapacity";
            this.labelCapacity.Size = new System.Drawing.Size(120, 16);
            this.labelCapacity.TabIndex = 3;
            this.labelCapacity.Text = "Capacity (charges):";
            // 
            // labelTimeToFill
            // 
            this.labelTimeToFill.Enabled = false;
            this.labelTimeToFill.Location = new System.Drawing.Point(27, 53);
            this.labelTimeToFill.Name = "labelTimeToFill";
            this.labelTimeToFill.Size = new System.Drawing.Size(120, 16);
            this.labelTimeToFill.TabIndex = 3;
            this.labelTimeToFill.Text = "Fillup time(min):";
            // 
            // textBoxTimeToFill
            // 
            this.textBoxTimeToFill.DataType = typeof(int);
            this.textBoxTimeToFill.Enabled = false;
            this.textBoxTimeToFill.Location = new System.Drawing.Point(147, 49);
            this.textBoxTimeToFill.Name = "textBoxTimeToFill";
            this.textBoxTimeToFill.Size = new System.Drawing.Size(64, 20);
            this.textBoxTimeToFill.TabIndex = 3;
            this.textBoxTimeToFill.Tag = null;
            this.textBoxTimeToFill.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Up;
            this.textBoxTimeToFill.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // FunctionControlCharging
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.panelPreparation);
            this.Name = "FunctionControlCharging";
            this.Size = new System.Drawing.Size(232, 301);
            this.Controls.SetChildIndex(this.panelPreparation, 0);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProductionActivityTimes)).EndInit();
            this.panelPreparation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCapacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeToFill)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
