using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses{
	
	
	/// <summary>
	/// A horizontal extrusion is an extrusion whose cross-section turns with the
	/// edge path, so passages keep their profile across the drive.
	/// </summary>
	[Serializable()]
	public class HorisontalExtrusion : Extrusion {
		
		/// <summary>
		/// Construct a new extrusion with a given cross-section.
		/// </summary>
		public HorisontalExtrusion(Vertex[] cross_section) :
					base(cross_section) {
		}
		
		/// <summary>
		/// Construct a new extrusion with a cross-section given by its corners.
		/// </summary>
		public HorisontalExtrusion(params Coordinate[] cross_section) :
					base(Array.ConvertAll(cross_section, c => new Vertex(c.ToArray()))) {
		}
		
		/// <summary>
		/// Construct a rectangular extrusion with a given width and height.
		/// </summary>
		public HorisontalExtrusion(double width, double height) :
					base(width, height) {
		}
		
		/// <summary>
		/// Copy an extrusion saved before the horizontal kind existed.
		/// </summary>
		public HorisontalExtrusion(Extrusion extr) : base(extr) {
		}
		
		/// <summary>
		/// Deserialisation constructor.
		/// </summary>
		protected HorisontalExtrusion(SerializationInfo info, StreamingContext context)
					: base(info, context) {
		}
		
		/// <summary>
		/// Compare another profile with this one.
		/// </summary>
		public override bool equals(DisplayGraphics profile) {
			return (profile is HorisontalExtrusion) && base.equals(profile);
		}
	}
}
