using System;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// This class is the base for all viewport overlaying images.
	/// </summary>
	[Serializable]
	public abstract class ViewGraphics
	{
		#region Variables
		/// <summary>
		/// The view feature this overlay shows.
		/// </summary>
		public ViewFeatures ID;

		/// <summary>
		/// CENTRE and LOWER_LEFT are values for anchor; SCALE is a separate constant.
		/// </summary>
		public const int CENTRE = 10, LOWER_LEFT=11, SCALE=2;

		/// <summary>
		/// Description of the object.
		/// </summary>		
		public string description;

		/// <summary>
		/// The position of the graphics.
		/// </summary>
		protected int anchor;

		/// <summary>
		/// The visibility of the image.
		/// </summary>
		protected bool visible;

		/// <summary>
		/// The LCS of the image.
		/// </summary>
		protected double[] lcs;

		/// <summary>
		/// The coordinate system used.
		/// </summary>
		protected VectorTransforms math;
		#endregion

		#region constructors
		/// <summary>
		/// The constructor.
		/// </summary>
		public ViewGraphics() {
			// Overlays start hidden until a caller turns them on.
			SetVisible(false);
			// All overlays share one transforms instance from VectorSpace.
			math = VectorSpace.LinearAlgebra();
		}
		#endregion
		
		#region drawing
		/// <summary>
		/// Method to be overriden by subclasses to display 
		/// the graphics object.
		/// </summary>
		/// <param name="view">The parent of the image.</param>
		public abstract void Display(ViewPanel view);
		#endregion
		
		/// <summary>
		/// Determines whether this instance is visible.
		/// </summary>
		/// <returns>Whether the image is visible or not.</returns>
		public bool IsVisible() {
			return visible;
		}

		/// <summary>
		/// Sets the anchor.
		/// </summary>
		/// <param name="anchor">The anchor.</param>
		protected void SetAnchor(int anchor) {
			this.anchor = anchor;
		}

		/// <summary>
		/// Sets the visible.
		/// </summary>
		/// <param name="activate">if set to <c>true</c> [activate].</param>
		public virtual void SetVisible(bool activate) {
			visible = activate;
		}

		public string Description {
			get { return description; }
			set { description = value; }
		}

		public bool Visible {
			get { return IsVisible(); }
			set { SetVisible(value); }
		}
	}
}
