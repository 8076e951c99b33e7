using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;
using C1.Win.C1Command;
using SyvoLia.Baseclasses;
using System.Drawing.Drawing2D;

// Base user control for all property box user controls. Contains common code for
// all property boxes and settings.

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Base panel whose Verify and SaveData defaults accept any input and write nothing, so a
    /// subclass that overrides neither adds no checks and leaves the vehicle unchanged.
    /// </summary>
    public class PropertyBoxAllBase : System.Windows.Forms.UserControl
    {
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Subclasses use this settings object; the base never assigns it, so it stays null unless
        /// a subclass sets it.
        /// </summary>
        protected SyvoLia.Baseclasses.GeneralSettings bt;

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

        

        /// <summary>
        /// Designer code
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion Component Designer generated code

        /// <summary>
        /// InitializeComponent must run before any subclass constructor body touches the components
        /// container.
        /// </summary>
        public PropertyBoxAllBase()
        {
            InitializeComponent();
        } // Ctor


        /// <summary>
        /// Verifies the data.
        /// </summary>
        /// <returns>true if the data is valid; the error message, if any, is returned in Error.</returns>
        public virtual bool Verify(out string Error)
        {
            Error = "";
            return true;
        } // Verify


        /// <summary>
        /// The virtual method to save the data in the property box to mineveh
        /// class objects
        /// </summary>
        public virtual void SaveData(SyvoLia.Baseclasses.MineVehicle veh)
        {
        } // Savedata
    } // Class PropertyBoxAllBase
} // Namespace SimDataStorage.PropertyBoxes
