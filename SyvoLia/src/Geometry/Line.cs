using System;
using System.Collections;
using System.Runtime.Serialization;
using Framework.Serialization;
using System.Security.Permissions;

namespace SyvoLia.Baseclasses{
	/// <summary>
	/// A compound display object, that can display a line between a list of components.
	/// </summary>
	[Serializable]
	public class Line : DisplayGraphics , ISerializable {
		/// <summary>
		/// Create a new line generator object with lighting turned off.
		/// </summary>
		public Line() {
            // Lighting is turned off so the lines are drawn in their flat colour.
            this.SetLight(false);
		}

		/// <summary>
		/// Loads a previously constructed object, given the serialisation information.
		/// </summary>
		/// <param name="info">The serialization information for the object.</param>
		/// <param name="context">A description of the source of the serialised object.</param>
		/// <remarks>This method is used internally to deserialise an object.</remarks>
		protected Line(SerializationInfo info, StreamingContext context)
		: base(info, context) {
			// Version 1 data has no extra fields. Version 2 adds a packed buffer, so both versions
			// can still be loaded.
			int version = info.GetInt32("lineVersion");
			byte[] buffer;
			switch (version) {
				case 1:
					break;
				case 2:
					// The buffer only holds the marker written by Serialize; reading it keeps the
					// reader in step with the writer.
					buffer = (byte[]) info.GetValue("lindata", typeof(byte[]));
					SerializationReader reader = new SerializationReader(buffer);
					this.Deserialize(reader, null);
					reader.Close();
					break;
				default:
					throw new System.Exception("Not supported version for Line class!");
			}
		}

      /// <summary>
		/// Get the serialization information for this line.
		/// </summary>
		/// <param name="info">The serialization information for storing the object.</param>
		/// <param name="context">A description of the source for storing the serialised object.</param>
		/// <remarks>This method is used internally to serialise an object.</remarks>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);

			// Writing always uses version 2, so data saved now needs a reader that understands
			// version 2.
			info.AddValue("lineVersion", 2);
			SerializationWriter writer = new SerializationWriter();
			this.Serialize(writer, null);
			info.AddValue("lindata", writer.ToArray());
			writer.Close();
		}

		/// <summary>
		/// Plot a line between the end points of the given edge.
		/// </summary>
		/// <param name="graph">The graph element then becomes the destination plane for the element.</param>
		override public void Display(Edge graph) {
			this.DrawLine(graph.begin.coord, graph.end.coord);
		}

		/// <summary>
		/// Plot a line at the position of the given vertex.
		/// </summary>
		/// <param name="graph">The graph element then becomes the destination plane for the element.</param>
		override public void Display(Vertex graph) {
			// A vertex is drawn as a line of zero length from the point to itself.
			this.DrawLine(graph.coord, graph.coord);
		}

		/// <summary>
		/// Compare this object to another drawing profile.
		/// </summary>
		/// <param name="profile">The drawing profile that this object is compared to.</param>
		/// <returns><code>true</code> when the programme compares equal.</returns>
		override public bool equals(DisplayGraphics profile) {
			// Any two Line objects are counted as equal, since Line holds no state of its own that
			// the comparison looks at.
			return profile is Line;
		}

		/// <summary>
		/// Generate a list of edges from a complete set of edges.
		/// This allows an element to filter and choose appropriate edges for a view type.
		/// </summary>
		/// <param name="edges">A set of edges to choose from.</param>
		/// <returns>A subset of the edges appropriate for this view type.</returns>
		override public ArrayList GenerateList(ArrayList edges) {
			ArrayList list = new ArrayList();
			for (int i = 0, count = edges.Count; i < count; i++) {
				// Only Edge items are kept; vertices and other kinds of item are dropped, and the
				// order is preserved.
				if (edges[i] is Edge) {
					list.Add(edges[i]);
				}
			}
			return list;
		}

		#region Custom Serialisation Policy
		/// <summary>
		/// Serialise any object owned by this object.
		/// </summary>
		/// <remarks>
		/// Classes that are not automatically serialized (eg new, stack, queue, dictionary, hashtable etc)
		/// need to write thier contents here.
		/// </remarks>
		public override void SerializeOwnedData(SerializationWriter writer, object context) {
			base.SerializeOwnedData(writer, context);
			// This writes the same short marker as GetObjectData, so both paths produce the same
			// data for this class.
			this.Serialize(writer, context);
		}
		
		/// <summary>
		/// Deserialize any object owned by this object.
		/// </summary>
		/// <remarks>
		/// Classes that are not automatically serialized (eg new, stack, queue, dictionary, hashtable etc)
		/// need to write thier contents here.
		/// </remarks>
		public override void DeserializeOwnedData(SerializationReader reader, object context) {
			base.DeserializeOwnedData(reader, context);
             this.Deserialize(reader, context);
		}

		private void Serialize(SerializationWriter writer, object context) {
			// The short value 1 is a marker; Deserialize must read exactly one Int16 so that later
			// fields line up.
			writer.WriteOptimized((short) 1);
		}
		private void Deserialize(SerializationReader reader, object context) {
			reader.ReadOptimizedInt16();
		}
		#endregion		
	}
}
