using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// An ordered list of vertices and edges, eg. the graph of a section.
	/// </summary>
	[Serializable()]
	public class GraphList : List<Graph>
	{
		public GraphList()
		{
		}

		public GraphList(int capacity)
			: base(capacity)
		{
		}

		public GraphList(IEnumerable<Graph> graph)
			: base(graph)
		{
		}

		public bool ContainsKey(Guid id)
		{
			return Exists(g => g.ID == id);
		}

		/// <summary>
		/// A new list holding the same vertices and edges.
		/// </summary>
		public GraphList CloneShallow()
		{
			return new GraphList(this);
		}

		/// <summary>
		/// Copies the vertices and the edges between them; the copies keep handle, layer and section.
		/// </summary>
		public GraphList CloneWithData()
		{
			GraphList copy = new GraphList();
			Dictionary<Vertex, Vertex> copies = new Dictionary<Vertex, Vertex>();
			foreach (Graph g in this)
			{
				Vertex v = g as Vertex;
				if (v == null) continue;
				Vertex c = (Vertex)v.Clone();
				c.section = v.section;
				copies[v] = c;
			}
			foreach (Graph g in this)
			{
				Edge e = g as Edge;
				if (e == null)
				{
					copy.Add(copies[(Vertex)g]);
					continue;
				}
				Vertex b, n;
				if (!copies.TryGetValue(e.begin, out b)) copies[e.begin] = b = (Vertex)e.begin.Clone();
				if (!copies.TryGetValue(e.end, out n)) copies[e.end] = n = (Vertex)e.end.Clone();
				Edge c = new Edge(b, n);
				c.handle = e.handle;
				c.layerID = e.layerID;
				c.section = e.section;
				b.connections.Add(c);
				n.connections.Add(c);
				copy.Add(c);
			}
			return copy;
		}
	}
}
