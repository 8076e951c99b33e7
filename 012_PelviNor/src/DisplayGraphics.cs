using System;
using System.Collections;
using System.Runtime.Serialization;

namespace PelviNor
{
	/// <summary>
	/// Base class of the profiles a section graph is drawn with.
	/// </summary>
	[Serializable()]
	public abstract class DisplayGraphics : DrawingGraphics
	{
		public DisplayGraphics() {}

		protected DisplayGraphics(SerializationInfo info, StreamingContext context)
			: base(info, context) {}

		/// <summary>
		/// Display every edge and vertex of a list.
		/// </summary>
		public virtual void Display(ArrayList list) {
			for (int i = 0, count = list.Count; i < count; i++) {
				if (list[i] is Edge) {
					Display((Edge)list[i]);
				} else if (list[i] is Vertex) {
					Display((Vertex)list[i]);
				}
			}
		}

		public abstract void Display(Edge edge);

		public abstract void Display(Vertex vertex);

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
