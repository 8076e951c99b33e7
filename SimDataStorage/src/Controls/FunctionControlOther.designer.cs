namespace SimDataStorage.Controls
{
    partial class FunctionControlOther
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		
		#region Component Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProductionActivityTimes)).BeginInit();
            this.SuspendLayout();
            this.textBoxPrepareTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true),
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true)});
            this.netFlexGridActivityTimes.Rows.Count = 1;
            this.netFlexGridActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridActivityTimes.Size = new System.Drawing.Size(226, 21);
            this.netFlexGridProductionActivityTimes.Rows.Count = 1;
            this.netFlexGridProductionActivityTimes.Rows.DefaultSize = 17;
            // 
            // FunctionControlOther
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "FunctionControlOther";
            this.Size = new System.Drawing.Size(232, 222);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxPrepareTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridActivityTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridProductionActivityTimes)).EndInit();
            this.ResumeLayout(false);

		}
		
		#endregion
	}
}
