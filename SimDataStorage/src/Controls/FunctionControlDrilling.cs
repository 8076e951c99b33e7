/*
 * Adds a drill length field to the base function page. The constructor builds the controls, loads
 * the base fields and then the drill length. LoadData converts that length from meters into the
 * configured small-distance unit, and SaveData converts it back after the base fields are saved.
 * User edits to the box mark the page dirty.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1Input;

namespace SimDataStorage.Controls
{
	/// <summary>
	/// Edit page for a drilling function. It adds the drill length to the base function fields.
	/// </summary>
	public class FunctionControlDrilling : FunctionControl
	{
		private System.ComponentModel.IContainer components;
        private Panel panelDrillLength;
		public C1.Win.C1Input.C1NumericEdit textBoxDrillLength;
		private System.Windows.Forms.Label labelDrillLength;

        public FunctionControlDrilling(SyvoLia.Baseclasses.FunctionInfo function, bool production, DirtyDelegate callback)
            : base(function, production, callback)
		{
			InitializeComponent();
            // The base prefix reaches the base version, because an unqualified call would pick
            // this class's LoadData, which takes the same parameter type.
            base.LoadData(function);
            LoadData(function);
		}

        /// <summary>
        /// Casts to FunctionInfoDrilling, so any other function type throws InvalidCastException.
        /// </summary>
        public void LoadData(SyvoLia.Baseclasses.FunctionInfo function)
        {
            // Turned off during load so that filling the box does not set Dirty or call the
            // callback.
            EnableDirtyFlag = false;

            // The length is stored in meters and shown in the chosen small-distance unit. SaveData
            // converts it back.
            textBoxDrillLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(((SyvoLia.Baseclasses.FunctionInfoDrilling)function).DrillLength);

            EnableDirtyFlag = true;
        }


		public override void SaveData()
		{
			base.SaveData();
            ((SyvoLia.Baseclasses.FunctionInfoDrilling)TheFunction).DrillLength = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxDrillLength.Value));
		}

        private void textBoxDrillLength_ValueChanged(object sender, EventArgs e)
        {
            // Only user edits count as unsaved changes.
            if (EnableDirtyFlag)
            {
                // Dirty is set even when no callback is attached, and the callback only notifies.
                Dirty = true;
                if (DirtyCallback != null)
                    DirtyCallback();
            }

        }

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
            this.panelDrillLength = new System.Windows.Forms.Panel();
            this.textBoxDrillLength = new C1.Win.C1Input.C1NumericEdit();
            this.labelDrillLength = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProductionActivityTimes)).BeginInit();
            this.panelDrillLength.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDrillLength)).BeginInit();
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
            // panelDrillLength
            // 
            this.panelDrillLength.Controls.Add(this.textBoxDrillLength);
            this.panelDrillLength.Controls.Add(this.labelDrillLength);
            this.panelDrillLength.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDrillLength.Location = new System.Drawing.Point(0, 220);
            this.panelDrillLength.Name = "panelDrillLength";
            this.panelDrillLength.Size = new System.Drawing.Size(232, 27);
            this.panelDrillLength.TabIndex = 4;
            // 
            // textBoxDrillLength
            // 
            this.textBoxDrillLength.Location = new System.Drawing.Point(123, 3);
            this.textBoxDrillLength.Name = "textBoxDrillLength";
            this.textBoxDrillLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0M, null, false, true)});
            this.textBoxDrillLength.Size = new System.Drawing.Size(64, 20);
            this.textBoxDrillLength.TabIndex = 2;
            this.textBoxDrillLength.Tag = null;
            this.textBoxDrillLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Up;
            this.textBoxDrillLength.ValueChanged += new System.EventHandler(this.textBoxDrillLength_ValueChanged);
            // 
            // labelDrillLength
            // 
            this.labelDrillLength.Location = new System.Drawing.Point(3, 6);
            this.labelDrillLength.Name = "labelDrillLength";
            this.labelDrillLength.Size = new System.Drawing.Size(136, 16);
            this.labelDrillLength.TabIndex = 1;
            this.labelDrillLength.Text = "Drill length(m):";
            // 
            // FunctionControlDrilling
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.panelDrillLength);
            this.Name = "FunctionControlDrilling";
            this.Size = new System.Drawing.Size(232, 249);
            this.Controls.SetChildIndex(this.panelDrillLength, 0);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProductionActivityTimes)).EndInit();
            this.panelDrillLength.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDrillLength)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
