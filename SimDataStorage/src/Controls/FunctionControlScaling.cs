/*
 * Function editor control built on FunctionControl: the constructor lays out the designer
 * controls, lets the base load shared fields, then runs its own load. Edits are then reported
 * through the Dirty flag and the optional callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimCore;

namespace SimDataStorage.Controls
{
    public class FunctionControlScaling : FunctionControl
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Designer components are released only on an explicit dispose; the base dispose runs
        /// either way.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The prepare-time field's post-validation gets a list of value intervals, each with a
        /// zero lower bound and no upper bound.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProductionActivityTimes)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxPrepareTime
            // 
            this.textBoxPrepareTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true)});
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
            // FunctionControlScaling
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "FunctionControlScaling";
            this.Size = new System.Drawing.Size(232, 222);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProductionActivityTimes)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The base loads its shared fields first, then this class loads its own.
        /// </summary>
        public FunctionControlScaling(FunctionInfo function, bool production, DirtyDelegate callback)
            : base(function, production, callback)
        {
            InitializeComponent();
            base.LoadData(function);
            LoadData(function);
        }

        public void LoadData(FunctionInfo function)
        {
            // Dirty marking is off while values are set, so loading does not count as an edit.
            EnableDirtyFlag = false;
            EnableDirtyFlag = true;
        }

        public override void SaveData()
        {
            base.SaveData();
        }

        private void textBoxDrillLength_ValueChanged(object sender, EventArgs e)
        {
            // Edits made while EnableDirtyFlag is false, as during loading, are ignored.
            if (EnableDirtyFlag)
            {
                Dirty = true;
                // The callback may be null, in which case only Dirty is set.
                if (DirtyCallback != null)
                {
                    DirtyCallback();
                }
            }
        }
    }
}
