/*
 * A form control for editing a function that adds no data fields of its own: the base class loads
 * and saves the function, and this class only marks itself dirty and notifies the owner when the
 * drill-length value changes.
 */
using System;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace SimDataStorage.Controls
{
    public partial class FunctionControlOther : FunctionControl
    {
        #region Constructors

        public FunctionControlOther(FunctionInfo function, bool production,  DirtyDelegate callback)
            : base(function, production, callback)
        {
            InitializeComponent();
            base.LoadData(function);
            LoadData(function);
        }

        #endregion

        #region Properties

        #endregion

        #region Public Methods

        public void LoadData(FunctionInfo function)
        {
            // Dirty tracking is off while values are loaded, so filling the controls doesn't count
            // as a user edit.
            this.EnableDirtyFlag = false;
            this.EnableDirtyFlag = true;
		}
		
		public override void SaveData()
		{
			base.SaveData();
		}
        #endregion

        #region Private Methods

        private void textBoxDrillLength_ValueChanged(object sender, EventArgs e)
        {
            // While tracking is off, as during LoadData, value changes leave Dirty untouched.
            if (this.EnableDirtyFlag)
            {
                this.Dirty = true;
                if (this.DirtyCallback != null)
                {
                    this.DirtyCallback();
                }
            }
        }

        #endregion
	}
}
