using System;
using System.Collections;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// The line concept: connects a begin and an end vertex.
	/// </summary>
	[Serializable()]
	public partial class Edge : Graph, IOwnedDataSerializableAndRecreatable
	{
		public Vertex begin;
		public Vertex end;
		// Vertex ids held between loading and SetReferences.
		private int beginID = -1;
		private int endID = -1;

		public Edge()
		{
		}

		public Edge(Vertex begin, Vertex end)
		{
			this.begin = begin;
			this.end = end;
		}

		public Vertex Begin
		{
			get { return begin; }
			set { begin = value; }
		}

		public Vertex End
		{
			get { return end; }
			set { end = value; }
		}

		/// <summary>
		/// Straight length between the end points.
		/// </summary>
		public double Length
		{
			get { return math.Diff(begin.coord, end.coord); }
		}

		public double AbsoluteLength
		{
			get { return Length; }
		}

		/// <summary>
		/// True when the edges share an end.
		/// </summary>
		public bool ConnectsTo(Edge e)
		{
			return EndsWith(e.begin) || EndsWith(e.end);
		}

		/// <summary>
		/// True when the edges run in the same or opposite direction.
		/// </summary>
		public bool IsParallelTo(Edge e)
		{
			double[] a = math.Sub(end.coord, begin.coord), b = math.Sub(e.end.coord, e.begin.coord);
			double cx = a[1] * b[2] - a[2] * b[1], cy = a[2] * b[0] - a[0] * b[2], cz = a[0] * b[1] - a[1] * b[0];
			return Math.Sqrt(cx * cx + cy * cy + cz * cz) <= 1e-6 * Length * e.Length;
		}

		/// <summary>
		/// Returns the other end of this edge, or null if v is not an end.
		/// </summary>
		public Vertex Opposite(Vertex v)
		{
			if (v == begin) return end;
			if (v == end) return begin;
			return null;
		}

		/// <summary>
		/// Moves the end current to replacement; false if current is not an end of this edge.
		/// </summary>
		public bool Replace(Vertex current, Vertex replacement)
		{
			if (current == begin) begin = replacement;
			else if (current == end) end = replacement;
			else return false;
			current.connections.Remove(this);
			if (!replacement.connections.Contains(this)) replacement.connections.Add(this);
			return true;
		}

		/// <summary>
		/// Splits this edge at v: this edge ends at v and the returned edge runs from v to the old end.
		/// </summary>
		public Edge SplitAt(Vertex v)
		{
			Edge second = new Edge(v, end);
			second.handle = handle;
			second.layerID = layerID;
			second.section = section;
			end.Replace(this, second);
			end = v;
			v.connections.Add(this);
			v.connections.Add(second);
			return second;
		}

		public bool EndsWith(Vertex v)
		{
			return (v == begin || v == end);
		}

		/// <summary>
		/// Returns true if this edge is longer than distance; approx compares each axis separately.
		/// </summary>
		public bool LongerThan(double distance, bool approx)
		{
			if (approx)
			{
				return ((math.Diff(begin.coord[0], end.coord[0]) > distance)
					|| (math.Diff(begin.coord[1], end.coord[1]) > distance)
					|| (math.Diff(begin.coord[2], end.coord[2]) > distance));
			}
			return (Length > distance);
		}

		public override bool equals(Graph element)
		{
			if (element == this) return true;
			Edge e = element as Edge;
			return (e != null && base.equals(element)
				&& ((begin.equals(e.begin) && end.equals(e.end)) || (begin.equals(e.end) && end.equals(e.begin))));
		}

		protected Edge(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			beginID = info.GetInt32("edgeBegin");
			endID = info.GetInt32("edgeEnd");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("edgeBegin", begin == null ? -1 : begin.Number);
			info.AddValue("edgeEnd", end == null ? -1 : end.Number);
		}

		public override void SetReferences(ArrayList sections, ElementList graphObjects)
		{
			if (beginID >= 0) begin = (Vertex)graphObjects.FindElement(beginID);
			if (endID >= 0) end = (Vertex)graphObjects.FindElement(endID);
			beginID = endID = -1;
			base.SetReferences(sections, graphObjects);
		}

		public override void SerializeOwnedData(SerializationWriter writer, object context)
		{
			base.SerializeOwnedData(writer, context);
			writer.Write(begin == null ? -1 : begin.Number);
			writer.Write(end == null ? -1 : end.Number);
		}

		public override void DeserializeOwnedData(SerializationReader reader, object context)
		{
			base.DeserializeOwnedData(reader, context);
			beginID = reader.ReadInt32();
			endID = reader.ReadInt32();
		}
	}
}
