/*
 * Settings panel that shows graphics library details for the first view and switches
 * hardware-accelerated drawing on or off. Changes reach the view as soon as the checkbox changes,
 * so Accept does nothing and Cancel restores the starting state.
 */
using System;
using System.Windows.Forms;

using ExtendedPanel;
using Extensions;
using PelviNor;

namespace PelviNor
{
	public partial class HWControl : SettingsControl, DualBackgroundControl
	{
		private bool originalHWValue;
		private DeveloperGUI modelControl;
		
		public HWControl() : base()
		{
			InitializeComponent();
		}
		
		public override void Init(ActionListener eventManager, string description, DevManager manager)
		{
			base.Init(eventManager, description, manager);
			modelControl = manager.GetFrame();
		    
			// The info array is read as vendor, version and VBO support. The starting mode counts
			// as accelerated only when it is ExtraOptimized.
			ViewPanel tmpVP = (ViewPanel)manager.ViewArea.GetViews()[0];
		    string[] glinfo = tmpVP.GLInfo();
		    labelVendorInfo.Text = glinfo[0];
		    labelVersionInfo.Text = glinfo[1];
		    labelVBOInfo.Text = glinfo[2];
		    originalHWValue = (tmpVP.GLDrawingMethods.Optimized == DrawingPrimitives.Optimization.ExtraOptimized);
		    // The CheckedChanged handler acts only when IsEnabled() is true, so the initial check
		    // state is set between Disable() and Enable() without touching the view.
		    Disable();
		    checkBoxDrawUsingHW.Checked = originalHWValue;
		    Enable();
		}
		
		public override void Accept()
		{
		}
		
		public override void Cancel()
		{
		    // If the value differs, CheckedChanged fires and the handler reapplies the original
		    // mode and repaints.
		    checkBoxDrawUsingHW.Checked = originalHWValue;
		}
		
		public new System.Drawing.Color PanelBackColor
		{
		    get { return extendedPanelHW.BackColor; }
		    set { extendedPanelHW.BackColor = value; }
		}
		
		public CornerStyle PanelCornerStyle
		{
		    get { return extendedPanelHW.CornerStyle; }
		    set { extendedPanelHW.CornerStyle = value; }
		}
		
		void checkBoxDrawUsingHW_CheckedChanged(object sender, EventArgs e)
		{
		    if (IsEnabled())
		    {
				ViewPanel tmpVP = (ViewPanel)modelControl.ModelView.GetViews()[0];
				if (checkBoxDrawUsingHW.Checked == true)
				{
					tmpVP.GLDrawingMethods.Optimized = DrawingPrimitives.Optimization.ExtraOptimized;
				}
				else
				{
					tmpVP.GLDrawingMethods.Optimized = DrawingPrimitives.Optimization.None;
				}
				modelControl.RepaintAll();
		    }
		}
	}
}
