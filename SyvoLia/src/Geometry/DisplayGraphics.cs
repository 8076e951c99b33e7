using System;
using System.Collections;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Base class of the profiles a section graph is drawn with.
	/// </summary>
	[Serializable()]
	public abstract class DisplayGraphics : DrawingGraphics
	{
		/// <summary>
		/// The vertical, the up direction of profiles.
		/// </summary>
		protected double[] upvector = new double[] {0, 0, 1};

		public DisplayGraphics() {}

		protected DisplayGraphics(SerializationInfo info, StreamingContext context)
			: base(info, context) {}

		/// <summary>
		/// Display every edge and vertex of a list.
		/// </summary>
		public virtual void Display(ArrayList list) {
			for (int i = 0, count = list.Count; i < count; i++) {
				Display((Graph)list[i]);
			}
		}

		/// <summary>
		/// Display an edge or a vertex; other elements are not drawn.
		/// </summary>
		public void Display(Graph element) {
			if (element is Edge) {
				Display((Edge)element);
			} else if (element is Vertex) {
				Display((Vertex)element);
			}
		}

		public abstract void Display(Edge edge);

		public abstract void Display(Vertex vertex);

		/// <summary>
		/// The far end of the edge before e, or e's begin coordinate itself when no single edge
		/// continues there.
		/// </summary>
		protected double[] preceding(Edge e) {
			return continuing(e, e.begin);
		}

		/// <summary>
		/// The far end of the edge after e, or e's end coordinate itself when none.
		/// </summary>
		protected double[] subsequent(Edge e) {
			return continuing(e, e.end);
		}

		/// <summary>
		/// The far end of connection n of v.
		/// </summary>
		protected double[] connecting(Vertex v, int n) {
			return ((Edge)v.connections[n]).Opposite(v).coord;
		}

		private double[] continuing(Edge e, Vertex v) {
			if (v.connections.Count != 2) {
				return v.coord;
			}
			Edge other = (Edge)v.connections[v.connections[0] == e ? 1 : 0];
			return other.Opposite(v).coord;
		}

		public virtual bool equals(DisplayGraphics profile) {
			return (profile != null && profile.GetType() == GetType());
		}

		/// <summary>
		/// Choose the elements of a set that this profile draws; all by default.
		/// </summary>
		public virtual ArrayList GenerateList(ArrayList edges) {
			return edges;
		}
	}
}
