/*
 * Small panel whose button edits the colour of one MovingObject and repaints the views after a
 * change.
 */
using System;
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// Contains a colour setting button.
	/// </summary>
	public partial class ImageControl : UserControl
	{
		public ImageControl()
		{
			InitializeComponent();
		}
		
		public ImageControl(SyvoLia.Baseclasses.MovingObject imageObject, Extensions.DeveloperGUI viewManager) : this()
		{
			this.imageObject = imageObject;
			this.modelControl = viewManager;
			// A null colour leaves the button at its default.
			if (imageObject.Colour != null)
				colourButton.SetColour(Colour.FromRGBA(imageObject.Colour));			
		}
		
		void colourButton_Click(object sender, EventArgs e)
		{
			// Only an OK result writes the colour back and repaints.
			if (colourButton.ShowDialog() == DialogResult.OK)
			{
				imageObject.Colour = Colour.ToRGBA(colourButton.GetColour());
				modelControl.RepaintAll();
			}
		}
		
		SyvoLia.Baseclasses.MovingObject imageObject;
		Extensions.DeveloperGUI modelControl;
	}
}
