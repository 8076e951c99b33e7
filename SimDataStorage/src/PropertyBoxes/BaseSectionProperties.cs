/*
 * Base user control for section property panels: it owns only the designer component container,
 * released in Dispose, while LoadData, LoadLists and SetLabels are empty virtual hooks that
 * subclasses override.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SimDataStorage.PropertyBoxes
{
	public class BaseSectionProperties : System.Windows.Forms.UserControl
	{		
		private System.ComponentModel.Container components = null;		

		public BaseSectionProperties()
		{			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
		}

		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

        public virtual void LoadData(GraphicSection[] section, bool makeComparingRun)
        { 
        }

        public virtual void LoadLists(bool activities, bool rockProperties, bool drillBit, bool rods, bool extra)
        { 
        }

        public virtual void SetLabels()
        { 
        }
    }
}
