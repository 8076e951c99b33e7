/*
 * Serializable DrawingGraphics subclass adding only a parameterless constructor.
 */
using System;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using SyvoLia.Baseclasses;


namespace PelviNor {
	[Serializable]
	public class ExtrusionX : DrawingGraphics {
		public ExtrusionX() {}
	}
}
