using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// A 3D model of an item: its surface faces and how it is turned.
	/// </summary>
	[Serializable]
	public class ItemVisualisationModel
	{
		public List<Face> DrawingSurface;
		/// <summary>Turn about the vertical axis in degrees.</summary>
		public double RotationAngle;
		/// <summary>Tilt in degrees.</summary>
		public double TiltAngle;
	}
}
