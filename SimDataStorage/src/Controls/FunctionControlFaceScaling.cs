/*
 * Provides a form control for one function on top of FunctionControl. The constructor sets up the
 * designer layout, then runs the base class's data load, then this class's own. Saving is passed
 * straight to the base class.
 */
using System.Windows.Forms;

namespace SimDataStorage.Controls
{
    public class FunctionControlFaceScaling : FunctionControl
    {
        private System.ComponentModel.IContainer components;

		public FunctionControlFaceScaling(SyvoLia.Baseclasses.FunctionInfo function, bool production, DirtyDelegate callback)
            : base(function, production, callback)
        {
			InitializeComponent();
            // LoadData here has no override keyword, so the base version runs only through this
            // explicit call, after InitializeComponent has set up the layout.
            base.LoadData(function);
            LoadData(function);
        }

        public void LoadData(SyvoLia.Baseclasses.FunctionInfo function)
        {
            EnableDirtyFlag = false;

            EnableDirtyFlag = true;
        }

        public override void SaveData()
        {
            base.SaveData();
        }
  		#region Component Designer generated code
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
			// The base cleanup runs whether or not disposing is true.
			base.Dispose( disposing );
		}		   

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ( (System.ComponentModel.ISupportInitialize)( this.textBoxPrepareTime ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.netFlexGridActivityTimes ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.netFlexGridProductionActivityTimes ) ).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxPrepareTime
            // 
            this.textBoxPrepareTime.PostValidation.Intervals.AddRange( new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0m, null, true, true),
            new C1.Win.C1Input.ValueInterval(0m, null, true, true),
            new C1.Win.C1Input.ValueInterval(0m, null, true, true),
            new C1.Win.C1Input.ValueInterval(0m, null, true, true),
            new C1.Win.C1Input.ValueInterval(0m, null, true, true),
            new C1.Win.C1Input.ValueInterval(0m, null, true, true),
            new C1.Win.C1Input.ValueInterval(0m, null, true, true),
            new C1.Win.C1Input.ValueInterval(0m, null, true, true)} );
            // 
            // netFlexGridActivityTimes
            // 
            this.netFlexGridActivityTimes.Rows.Count = 1;
            this.netFlexGridActivityTimes.Rows.DefaultSize = 17;
            this.netFlexGridActivityTimes.Size = new System.Drawing.Size( 226, 21 );
            // 
            // netFlexGridProductionActivityTimes
            // 
            this.netFlexGridProductionActivityTimes.Rows.Count = 1;
            this.netFlexGridProductionActivityTimes.Rows.DefaultSize = 17;
            // 
            // FunctionControlFaceScaling
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.Name = "FunctionControlFaceScaling";
            this.Size = new System.Drawing.Size( 232, 222 );
            ( (System.ComponentModel.ISupportInitialize)( this.textBoxPrepareTime ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.netFlexGridActivityTimes ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.netFlexGridProductionActivityTimes ) ).EndInit();
            this.ResumeLayout( false );

        }

		#endregion
	}
}
