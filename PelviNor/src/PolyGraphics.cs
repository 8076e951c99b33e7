using System;
using System.Collections;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// Condenses two display graphics into one display graphics.
	/// </summary>
	[Serializable]
	public class PolyGraphics: DisplayGraphics, ISerializable
	{
		/// <summary>
		/// layer1 draws edges and layer2 draws vertices. A null layer means that kind of element is
		/// not drawn.
		/// </summary>
		private DisplayGraphics layer1;
		private DisplayGraphics layer2;
		/// <summary>
		/// Creates new instance of this class using DisplayGraphic objects.
		/// </summary>
		/// <param name="primary">Primary display graphics for Edge class.</param>
		/// <param name="secondary">Secondary display graphics for Vertex class.</param>
		public DisplayGraphics GetLayer2() {
			return layer2;
		}

		public PolyGraphics(DisplayGraphics primary, DisplayGraphics secondary) {
			layer1 = primary;
			layer2 = secondary;
		}
		protected PolyGraphics(SerializationInfo info, StreamingContext context): base(info,context) {
			int version = info.GetInt32("plgrVersion");
			switch(version) {
				case 1 : // version
					layer1 = (DisplayGraphics)info.GetValue("plLayer1", typeof(DisplayGraphics));
					layer2 = (DisplayGraphics)info.GetValue("plLayer2", typeof(DisplayGraphics));
					break;
				default :
					throw new Exception("Not supported version for polygraphics class!");
			}
		}

		/// <summary>
		/// Fills a SerializationInfo class so that the serializable object will be able to copy itself.
		/// </summary>
		/// <param name="info">Class that holds all the data needed to serialize or deserialize an object.</param>
		/// <param name="context">Describes the source and destination of the serialized stream and provides
		/// an additional caller-defined context.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
		    base.GetObjectData(info,context);
			info.AddValue("plgrVersion", 1); // version
			info.AddValue("plLayer1", layer1);
			info.AddValue("plLayer2", layer2);
		}
		/// <summary>
		/// Displays a list of sections, vertices and edges on the display graphic.
		/// </summary>
		/// <param name="section">List of elements to display.</param>
		public override void Display(ArrayList section) {
			int n = section.Count;
			// Every element must be a Graph, or the cast throws.
			for(int i = 0; i < n; i++)
				this.Display((Graph)section[i]);
		}
		/// <summary>
        /// Displays an Edge class.
        /// </summary>
        /// <param name="section"></param>
		public override void Display(Edge section) {
			if(layer1 != null) {
				// An edge whose layer is hidden is skipped. An edge with no layer is always drawn.
				if(section.GetLayer() != null)
					if(!section.GetLayer().IsVisible())
						return;
				layer1.Display(section);
			}
		}
		/// <summary>
        /// Displays a Vertex class.
        /// </summary>
        /// <param name="section"></param>
		public override void Display(Vertex section) {
			if(layer2 != null)
				layer2.Display(section);
		}
        /// <summary>
        /// Displays special profile vertex and edges list for PolygraphicsProfile.
        /// </summary>
        /// <param name="list"></param>
		public override void DrawList(ArrayList list) {
			this.Display(list);
		}
        /// <summary>
        /// Determines if specified display graphic is equal to this display graphic.
        /// </summary>
        /// <param name="profile">Comparing display graphics.</param>
        /// <returns>True if objects are equal.</returns>
		public override bool equals(DisplayGraphics profile) {
			if(profile is PolyGraphics) {
				PolyGraphics pg = (PolyGraphics)profile;
				// Two instances are equal only when the edge layers match and the vertex layers
				// match.
				return (pg.layer1 == null ? layer1 == null : layer1 != null && pg.layer1.equals(layer1))
					   && (pg.layer2 == null ? layer2 == null : layer2 != null && pg.layer2.equals(layer2));
			} else
				return false;
		}
		/// <summary>
		/// Returns a copy of the section as a list.
		/// </summary>
		/// <param name="section"></param>
		/// <returns></returns>
		public override ArrayList GenerateList(ArrayList section) {
			// Shallow copy: the new list holds the same element objects.
			return (ArrayList)section.Clone();
		}
	}
}
