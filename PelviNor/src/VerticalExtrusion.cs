using System;
using System.Runtime.Serialization;
using OpenGL;
using SyvoLia.Baseclasses;

namespace PelviNor {
	
	
	/// <summary>
	/// A vertical extrusion is an extrusion where the cross-section lies in the
	/// X/Z plane which is independent from the edge path connecting the
	/// profile.
	/// </summary>
	[Serializable()]
	public class VerticalExtrusion : Extrusion {
		
		/// <summary>
		/// Construct a new extrusion with a given cross-section.
		/// </summary>
		public VerticalExtrusion(Vertex[] cross_section) :
					base(cross_section) {
		}
		
		/// <summary>
		/// Construct a new extrusion with a cross-section given by its corners.
		/// </summary>
		public VerticalExtrusion(params Coordinate[] cross_section) :
					base(Array.ConvertAll(cross_section, c => new Vertex(c.ToArray()))) {
		}
		
		/// <summary>
		/// Construct a rectangular extrusion with a given width and height.
		/// </summary>
		public VerticalExtrusion(double width, double height) :
					base(width, height) {
		}
		
		
		/// <summary>
		/// Deserialisation constructor.
		/// </summary>
		protected VerticalExtrusion(SerializationInfo info, StreamingContext context)
					: base(info, context) {
			// Version 1 kept its own copy of the cross-section; version 2 relies on the base class
			// to store it.
			int version = info.GetInt32("vExtrVersion");
			switch (version) {
			case 1:
				enclosure = (Vertex[]) info.GetValue("vExtrEnclosure",
							typeof(Vertex[]));
				break;
			case 2:
				break;
			default:
				throw new Exception(
							"Not supported version for verticalextrusion class!");
			}
		}
		
		/// <summary>
		/// Get the data that needs to be serialised.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("vExtrVersion", 2);
		}
		
	//----------------------------------------------------
	// Drawing methods
	//----------------------------------------------------
		
		/// <summary>
		/// Draw an edge between two vertices.
		/// </summary>
		public override void Display(Edge e) {
			double[] b = e.begin.coord;
			double[] e1 = e.end.coord;
			// Unlike Extrusion, hidden edges are drawn here and the profile never turns with the
			// path.
			double[] curr = math.Sub(e1, b);
			double[][] area1 = crossSection(b);
			double[][] area2 = crossSection(e1);
			// A reference match means no neighbouring edge, so that end is capped.
			if (b == preceding(e)) {
				DrawProfile(Invert(area1));
			}
			if (e1 == subsequent(e)) {
				DrawProfile(area2);
			}
			DrawIntermediate(area1, area2);
		}
		
		/// <summary>
		/// Draw a vertex connecting three edges.
		/// </summary>
		public override void Display(Vertex v) {
			double[] loc = v.coord;
			double[][] area = crossSection(loc);
			DrawProfile(area);
		}
		
		
	//----------------------------------------------------
	// Class utility methods
	//----------------------------------------------------
		
		/// <summary>
		/// Compare another profile with this one.
		/// </summary>
		public override bool equals(DisplayGraphics profile) {
			return (profile is VerticalExtrusion) && base.equals(profile);
		}
		
		
		
		/// <summary>
		/// Generate the cross-section from this profile at a given location.
		/// </summary>
		private double[][] crossSection(double[] point) {
			Vertex[] cross = GetCrossSection();
			int profile_len = cross.Length;
			double[][] area = new double[profile_len][];
			for (int h = 0; h < profile_len; h++) {
				// The profile is only translated to point, never rotated, so passages stay upright
				// whatever their direction.
				area[h] = math.Add(point, cross[h].coord);
			}
			return area;
		}
	}
}
