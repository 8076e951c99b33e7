/*
 * Groups vertices and edges of a graph into one section, kept in a GraphList whose elements point
 * back to it through their section field. The list is either saved whole (SaveGraphData) or as
 * vertex and edge ID arrays that SetReferences later resolves against an ElementList. Editing
 * methods call Invalidate; the inherited Validate then recomputes the cached length unless the
 * length is fixed. Several algorithms use Graph.Open and Close as a visit mark, where Open
 * succeeds only on an unmarked element, and each one closes the marks it opened before returning.
 * Serialization appends a section blob after the SceneElement one.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public partial class Section: SceneElement, ISerializable, IDisposable
	{
		public byte[] source;
		protected GraphList graph;
		protected bool fixed_length;
		public int CreatedFromID = -1;  //Which Id was this section was created from.
		private SectionType type;

		public bool Disabled;

		protected bool shallow_copy;

		/// <summary>
		/// Cached length. A negative value means it has not been computed yet, so GetLength
		/// computes it on first use.
		/// </summary>
		private double distance = -1;
		/// <summary>
		/// Element Numbers kept when the graph is stored by reference; SetReferences turns them
		/// back into elements.
		/// </summary>
		protected int [] vertexIDs;
		protected int [] edgeIDs;
		protected bool SaveGraphData;  //tells whether to save the vertexIDs and edgeIDs or actual Graph List.
		/// <summary>
		/// Bits of the BitVector32 written by Serialize for the disabled, save-graph and
		/// fixed-length flags.
		/// </summary>
		private static readonly int DisabledFlag = BitVector32.CreateMask();
		private static readonly int SaveGraphDataFlag = BitVector32.CreateMask(DisabledFlag);
		private static readonly int FixedLengthFlag = BitVector32.CreateMask(SaveGraphDataFlag);

		protected Section()
		{
		}

		public Section(Graphics graphics, string desc): base(graphics, desc)
		{}

		public Section(string desc): this(null, desc)
		{}

		/// <summary>
		/// Runs after the base reading constructor. Versions 1 to 4 read named fields and then
		/// adjust the graph, and version 5 reads named fields only. Version 6 decodes the "secdata"
		/// blob, and any other version throws.
		/// </summary>
		protected Section(SerializationInfo info, StreamingContext context):base(info, context)
		{
			int version = info.GetInt32("secVersion");
			switch(version)
			{
				case 1:
				case 2:
				case 3:
				case 4:

					SetObjectData(version, info, context);

					//1.0.36 fix due to serialization changes
					if(version != 6 && !(this is MovingObject)) {
						// Converts a graph saved as elements into ID arrays: edges go by Number
						// into edgeIDs and everything else into vertexIDs. The list is then
						// dropped, so SetReferences must rebuild it from shared elements.
						if(this.SaveGraphData && this.graph != null) {
							ArrayList vertex = new ArrayList();
							ArrayList edge = new ArrayList();
							for(int i = 0; i<this.graph.Count; i++) {
								if(this.graph[i]  is Edge)
									edge.Add(((Graph)this.graph[i]).Number);
								else
									vertex.Add(((Graph)this.graph[i]).Number);
							}
							this.vertexIDs =  new int[vertex.Count];
							vertex.CopyTo(this.vertexIDs);
							this.edgeIDs =  new int[edge.Count];
							edge.CopyTo(this.edgeIDs);
							this.SaveGraphData = false;
							this.graph = null;
						}
					}
						



					// Moving objects instead keep their own graph: each element's DataSaved flag
					// is cleared and the list is binary-cloned.
					if((this is MovingObject) && version < 5)
					{
						if(graph != null)
						{
							for(int i=0; i<graph.Count; i++)
							{
								((Graph) graph[i]).DataSaved = false;
							}
							graph = (GraphList) Cloning.BinaryClone(graph);
						}
					}

					return;
				case 5:
					SetObjectData(version, info, context);
					return;
				case 6:
				{
					byte[] bytes = (byte[]) info.GetValue("secdata", typeof(byte[]));

					SerializationReader reader = new SerializationReader(bytes);
					Deserialize(reader, null);
					reader.Close();

					return;
				}

				default:
					throw new Exception("Not supported version for section class!");
			}
		}

		/// <summary>
		/// Recurses down first, so version 4 reads, in order, the graph or its ID counts and keys
		/// (secVertex0, secVertex1, ...), then the length, the fixed-length flag and the type. A
		/// count of 0 leaves the matching ID array null.
		/// </summary>
		private void SetObjectData(int version, SerializationInfo info, StreamingContext context)
		{
			if(version > 1)
			{
				SetObjectData(version-1, info, context);
			}

			int i;
			switch(version)
			{
				case 1:
					SaveGraphData = info.GetBoolean("saveGraph");
					if(SaveGraphData)
						graph = new GraphList(((ArrayList) info.GetValue("secGraph", typeof(ArrayList))).Cast<Graph>());
					else
					{
						i = info.GetInt32("secVertexCount");
						if(i>0) {
							vertexIDs = new int[i];
							for(int j=0; j<i; j++)
								vertexIDs[j] = info.GetInt32(String.Format("secVertex{0}", j));
						}
						i = info.GetInt32("secEdgeCount");
						if(i>0) {
							edgeIDs = new int[i];
							for(int j=0; j<i; j++)
								edgeIDs[j] = info.GetInt32(String.Format("secEdge{0}", j));
						}
					}

					break;

				case 2:
					distance = info.GetDouble("secLength");
					break;

				case 3:
					fixed_length = info.GetBoolean("secFixedLength");
					break;

				case 4:
					type = (SectionType) info.GetValue("secType", typeof(SectionType));
					break;
			}
		}

		/// <summary>
		/// Required when implementing ISerializable
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			// The base writes its own version and "elmdata" blob; this adds only the section's
			// fields under "secdata".
			base.GetObjectData(info, context);

			info.AddValue("secVersion", 6);

			SerializationWriter writer = new SerializationWriter();
			Serialize(writer, null);
			info.AddValue("secdata", writer.ToArray());
			writer.Close();
		}

		///<summary>
		///This function is used to remove all references to
		///graph data before saving it.
		/// by default implementation is empty as Section has
		/// no additionl data to clear before saving.
		///</summary>
		public virtual void ResetBeforeSave() {}

		/// <summary>
		/// Builds a new list only when some ID array exists; otherwise the graph is left as it is.
		/// All found vertices come before all found edges, and IDs not found in the list are
		/// skipped. An ID found with the wrong element type makes the cast throw.
		/// </summary>
		public virtual void  SetReferences(ElementList list)
		{

			if(vertexIDs!=null || edgeIDs != null)
				graph = new GraphList();

			Vertex vertex = null;
			for(int j=0; vertexIDs!=null && j<vertexIDs.Length; j++) {
				vertex = (Vertex) list.FindElement(vertexIDs[j]);
				if(vertex != null)
					graph.Add(vertex);
			}
			Edge edge = null;
			for(int j=0; edgeIDs!=null && j<edgeIDs.Length; j++) {
				edge = (Edge) list.FindElement(edgeIDs[j]);
				if(edge != null)
					graph.Add(edge);
			}
		}

		/// <summary>
		/// Sums only edges whose IsVisible is true, and a null graph gives 0. Unlike GetLength, it
		/// ignores the fixed length.
		/// </summary>
		public double GetAbsoluteLength()
		{
			double length = 0;
			if(graph != null)
			{
				int n = graph.Count;
				for(int i=0; i<n; i++)
				{
					if(graph[i] is Edge)
					{
						Edge edge = (Edge) graph[i];
						if(edge.IsVisible())
							length += edge.Length;
					}
				}
			}

			return length;
		}

		/// <summary>
		/// A vertex with one connection is always boundary. One with several is boundary when some
		/// connected edge lies in another section. A vertex with no connections is removed from the
		/// graph itself, stepping the index and count back, without Invalidate.
		/// </summary>
		public virtual GraphList GetBoundary()
		{
			GraphList nodes = new GraphList();
			if(graph != null)
			{
				int n = graph.Count;
				for(int i=0; i<n; i++)
				{
					Graph node = (Graph) graph[i];
					if(node is Vertex)
					{
						Vertex vertex = (Vertex) node;
						int m = vertex.connections.Count;
						if(m == 1)
							nodes.Add(vertex);
						else if(m>1)
						{
							if(!Enclosed(vertex))
								nodes.Add(vertex);
						}
						else
						{
							graph.RemoveAt(i);
							i--;
							n--;
						}
					}
				}
			}

			return nodes;
		}

		/// <summary>
		/// Get outer minimum and maximum boundary box of this section.
		/// </summary>
		/// <returns>First array contains minimum x,y and z-coordinate and second array contains maximum x,y,z coordinate:
		/// 1st: minx, miny, minz, 2nd: maxx, maxy, maxz</returns>
		public double [][] GetBounds() {
				// Seeds both corners from the first vertex; with no vertex both arrays stay all
				// zeros.
				double [] minx = new double[3];
				double [] maxx = new double[3];
				Vertex start = getFirstVertex();
				if(start != null) {

					for(int j=0; j<3; j++) {
						minx[j] = start.coord[j];
						maxx[j] = start.coord[j];
					}

					int n = graph.Count;
					for(int i=0; i<n; i++)
					{
						Graph node = (Graph) graph[i];
						if(node is Vertex)
						{
							start = (Vertex) node;
							for(int j=0; j<3; j++) {
								if(start.coord[j] < minx[j])
									minx[j] = start.coord[j];
								else if(start.coord[j] > maxx[j])
									maxx[j] = start.coord[j];
							}
						}
					}
				}

				double [][] ret = new double[2][];
				ret[0] = minx;
				ret[1] = maxx;
				return ret;
		}
		
		/// <summary>
		/// Requires the drawing graphics to be a SectionGraphics.
		/// </summary>
		public DisplayGraphics GetDriftProfile()
		{
			return ((SectionGraphics) GetDrawingGraphics()).GetGraphics();
		}

		public Graph GetElementAt(int index)
		{
			return (Graph) graph[index];
		}

		public int GetElementCount()
		{
			if(graph == null)
				return 0;
			
			return graph.Count;
		}
		
		private Edge getFirstEdge()
		{
			if(graph != null)
			{
				int n = graph.Count;
				for(int i=0; i<n; i++)
				{
					if(graph[i] is Edge)
						return (Edge) graph[i];
				}
			}

			return null;
		}
		
		private Vertex getFirstVertex()
		{
			if(graph != null)
            {
				int n = graph.Count;
				for(int i=0; i<n; i++)
				{
					if(graph[i] is Vertex)
						return (Vertex) graph[i];
				}
			}

			return null;
		}
		
		public GraphList GetGraph()
		{
			return graph;
		}

		public ArrayList GetIntersections()
		{
			ArrayList nodes = new ArrayList();
			if(graph != null)
			{
				int n = graph.Count;
				for(int i=0; i<n; i++)
				{
					if(graph[i] is Vertex)
					{
						Vertex vertex = (Vertex) graph[i];
						if(vertex.IsIntersection())
							nodes.Add(vertex);
					}
				}
			}

			return nodes;
		}

		private Edge getLastEdge()
		{
			if(graph != null)
            {
				int n = graph.Count;
				for(int i=n-1; i>=0; i--)
				{
					if(graph[i] is Edge)
						return (Edge) graph[i];
				}
			}

			return null;
		}

		public Vertex GetLastVertex()
		{
			if(graph != null)
            {
				int n = graph.Count;
				for(int i=n-1; i>=0; i--)
				{
					if(graph[i] is Vertex)
						return (Vertex) graph[i];
				}
			}

			return null;
		}
		
		/// <summary>
		/// With distance still -1 this computes it once; later edits refresh it only through
		/// Validate.
		/// </summary>
		public double GetLength()
		{
			if(distance < 0)
				updateLength();
			return distance;
		}

		public int IndexOf(Graph u)
		{
			if(graph != null)
				return graph.IndexOf(u);
			else
				return -1;
		}
		
		/// <summary>
		/// Adds the items as they are, without setting their section or checking for duplicates;
		/// the graph must already exist.
		/// </summary>
		public void AddGraph(IList graph)
		{
			IList list = this.graph;
			int n = graph.Count;
			for(int i=0; i<n; i++)
				list.Add(graph[i]);
			Invalidate();
		}

		public void AddGraph(Graph[] graph)
		{
			IList list = this.graph;
			int n = graph.Length;
			for(int i=0; i<n; i++)
				list.Add(graph[i]);
			Invalidate();
		}
		
		public virtual void AddGraphElement(Graph u)
		{
			graph.Add(u);
			u.section = this;
			Invalidate();
		}
		
		/// <summary>
		/// Adds the begin vertex, the edge and the end vertex in that order, skipping vertices
		/// already listed. A chain of edges added one by one therefore stays ordered as vertex,
		/// edge, vertex, edge, vertex.
		/// </summary>
		public virtual void AddGraphElement(Edge e)
		{
			if(!Contains(e.begin))
			{
				graph.Add(e.begin);
				e.begin.section = this;
			}

			graph.Add(e);
			e.section = this;

			if(!Contains(e.end))
			{
				graph.Add(e.end);
				e.end.section = this;
			}

			Invalidate();
		}
		
		public void ClearElements()
		{
			graph.Clear();
		}

		public void InsertElementAt(int index, Graph u)
		{
			graph.Insert(index, u);
			u.section = this;
			Invalidate();
		}

		/// <summary>
		/// First marks this section's own elements. Open() returns true only for an element that
		/// was not marked yet, so new elements are added and an edge is taken out of its old
		/// section. Already marked elements only have their owner reset. All marks are cleared at
		/// the end, including those on the added elements.
		/// </summary>
		public virtual void RelocateGraphElements(Graph[] elements)
		{
			int n = GetElementCount();
			for(int i=0; i<n; i++)
				GetElementAt(i).Open();

			n = elements.Length;
			for(int i=0; i<n; i++)
			{
				Graph u = elements[i];
				if(u.Open())
				{
					// Taking the edge out of its old section first also drops that section's
					// endpoints left without edges there.
					if(u is Edge && u.section != null)
						u.section.RemoveGraphElement((Edge) u);
					AddGraphElement(u);
				}
				else if(u.section != this)
					u.section = this;
			}

			n = GetElementCount();
			for(int i=0; i<n; i++)
				GetElementAt(i).Close();
		}

		private void removeElementAt(int index)
		{
			graph.RemoveAt(index);
		}
		
		/// <summary>
		/// Endpoints are removed only when no other edge of this section uses them. Invalidate runs
		/// even when nothing was removed.
		/// </summary>
		public virtual void RemoveGraphElement(Edge e)
		{
			if(graph != null && e != null)
			{
				graph.Remove(e);
				e.section = null;

				Vertex vertex = e.begin;
				if(vertex != null && isOrphaned(vertex))
					RemoveGraphElement(vertex);

				vertex = e.end;
				if(vertex != null && isOrphaned(vertex))
					RemoveGraphElement(vertex);
			}
			Invalidate();
		}

		/// <summary>
		/// If this section owned the vertex, ownership passes to the section of the first connected
		/// edge that has one; it stays null when none does.
		/// </summary>
		protected virtual void RemoveGraphElement(Vertex v)
		{
			graph.Remove(v);
			if(v.section == this)
			{
				v.section = null;
				for(int i=0; i<v.connections.Count && v.section == null; i++)
					v.section = ((Edge) v.connections[i]).section;
			}
		}
		
		public void SetDriftProfile(DisplayGraphics profile)
		{
			((SectionGraphics) GetDrawingGraphics()).SetGraphics(profile);
		}
		
		public void SetGraph(GraphList graph)
		{
			this.graph = graph;
			Invalidate();
		}
		
		public void SetGraph(ArrayList graph)
		{
			SetGraph(new GraphList(graph.Cast<Graph>()));
		}
		
		public void SetGraph(Graph[] graph)
		{
			SetGraph(new GraphList());
			AddGraph(graph);
		}

		/// <summary>
		/// Sets a fixed length of the given value; nothing is invalidated and later edits don't
		/// change it.
		/// </summary>
		public virtual void SetLength(double length)
		{
			fixed_length = true;
			distance = length;
		}

		/// <summary>
		/// Passing false sets distance to the sum of visible edges. Passing true keeps the stored
		/// value, or uses 0.01 when none is set.
		/// </summary>
		public virtual void SetLength(bool fixed_length)
		{
			this.fixed_length = fixed_length;
			updateLength();
		}

		public virtual double length
		{
			get
			{
				return GetLength();
			}
			set
			{
				SetLength(value);
			}
		}

		public SectionType Type
		{
			set
			{
				type = value;
			}
			get
			{
				return type;
			}
		}
	
		/// <summary>
		/// Tests list membership, while the Edge overload tests ownership through the edge's
		/// section field.
		/// </summary>
		public bool Contains(Graph u)
		{
			return graph.Contains(u);
		}

		public bool Contains(Edge e)
		{
			return e.section == this;
		}

		/// <summary>
		/// True when every connected edge belongs to this section, and also for a vertex with no
		/// connections.
		/// </summary>
		protected bool Enclosed(Vertex v)
		{
			int n = v.connections.Count;
			for(int i=0; i<n; i++)
			{
				if(((Edge) v.connections[i]).section != this)
					return false;
			}

			return true;
		}

		public bool equals(Section section)
		{
			return equals(GetGraph(), section.GetGraph());
		}

		protected bool equals(IList section)
		{
			return equals(GetGraph(), section);
		}

		/// <summary>
		/// Equal when the counts match and the lists hold the same elements in any order. Each
		/// element of the first list found in the second is marked. Any element of the second that
		/// Open can still mark was therefore not in the first. For [a, b] against [b, a], both get
		/// marked, no second-list Open succeeds, and the result is true. Marks are closed on every
		/// path; on an early mismatch only those before the failing index are closed.
		/// </summary>
		private bool equals(IList section1, IList section2)
		{
			int n = section1.Count;
			int m = section2.Count;
			if(n != m)
				return false;

			int mismatch = -1;
			for(int i=0; i<n && mismatch<0; i++)
			{
				Graph u = (Graph) section1[i];
				if(section2.Contains(u))
					u.Open();
				else
					mismatch = i;
			}

			if(mismatch < 0)
			{
				for(int i=0; i<m && mismatch<0; i++)
				{
					Graph v = (Graph) section2[i];
					if(v.Open())
					{
						v.Close();
						mismatch = i;
					}
				}

				for(int i=0; i<n; i++)
				{
					Graph u = (Graph) section1[i];
					u.Close();
				}
			}
			else
			{
				for(int i=0; i<mismatch; i++)
				{
					Graph u = (Graph) section1[i];
					u.Close();
				}
			}

			return mismatch < 0;
		}

		/// <summary>
		/// After the quiet run from the first element, an element whose Open succeeds is taken as
		/// unreached. Its fresh mark is closed before the iterator is. An empty section counts as
		/// connected.
		/// </summary>
		public bool IsConnected(GraphIterator iter)
		{
			int n = graph.Count;
			if(n > 0)
			{
				iter.Open((Graph) graph[0]);
				iter.RunQuiet();
				
				for(int i=0; i<n; i++)
				{
					Graph u = (Graph) graph[i];
					if(u.Open())
					{
						u.Close();
						iter.Close();
						return false;
					}
				}
				
				iter.Close();
				return true;
			}
			
			return true;
		}
		
		/// <summary>
		/// Only edges count, so a section holding vertices alone is empty.
		/// </summary>
		public bool IsEmpty()
		{
			return getFirstEdge() == null;
		}

		public bool IsFixedLength
		{
			get { return fixed_length; }
		}

		public double Length
		{
			get { return GetLength(); }
		}

		public double AbsoluteLength
		{
			get { return GetAbsoluteLength(); }
		}

		public void ClearDrawingCache()
		{
			if (GetDrawingGraphics() != null) GetDrawingGraphics().ClearCache();
		}

		private bool isOrphaned(Vertex v)
		{
			int n = v.connections.Count;
			for(int i=0; i<n; i++)
			{
				if(((Edge) v.connections[i]).section == this)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Returns the first edge of this section that the other section lists together with both
		/// its endpoints, or null.
		/// </summary>
		public Edge Overlap(Section section)
		{
			int n = GetElementCount();
			IList list = section.GetGraph();
			for(int i=0; i<n; i++)
			{
				Graph u = GetElementAt(i);
				if(u is Edge && list.Contains(u))
				{
					Edge e = (Edge) u;
					if(list.Contains(e.begin) && list.Contains(e.end))
						return e;
				}
			}
			return null;
		}

		public bool Overlaps(Section section)
		{
			return Overlap(section) != null;
		}

		public virtual bool Align()
		{
			Vertex v = getFirstVertex();
			if(v != null)
				return Align(v);
			return false;
		}

		/// <summary>
		/// Orders the graph as the starting vertex followed by one depth-first walk per connected
		/// edge of this section, each walk stopping at the first element outside the graph. Edges
		/// already collected by an earlier walk are skipped. The list is replaced and true returned
		/// only when the walks collected exactly as many elements as the graph holds; otherwise the
		/// graph is left as it was.
		/// </summary>
		public bool Align(Vertex starting_point)
		{
			starting_point.Open();

			ArrayList ordered = new ArrayList();
			ordered.Add(starting_point);

			GraphIterator iter = GraphIterator.DepthFirstSearch();

			for(int i=0; i<starting_point.connections.Count; i++)
			{
				Edge e = (Edge) starting_point.connections[i];
				if(ordered.Contains(e))
					continue;
				else if(graph.Contains(e))
				{
					iter.Open(e);
					Graph u = iter.Next();
					while(u != null && graph.Contains(u))
					{
						ordered.Add(u);
						u = iter.Next();
					}
					iter.Close();
				}
			}

			starting_point.Close();

			if(ordered.Count == graph.Count)
			{
				graph.Clear();
				graph.AddRange(ordered.Cast<Graph>());
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// An empty list removes everything, one layer is compared directly, and otherwise each
		/// element is looked up. Removal runs from the end so unvisited indices don't shift.
		/// Nothing is invalidated.
		/// </summary>
		public void FilterLayers(List<Guid> accepted_layers)
		{
			int n = accepted_layers.Count;

			switch(n)
			{
				case 0:
					ClearElements();
					return;
				case 1:
					for(int i=GetElementCount()-1; i>=0; i--)
					{
						if(GetElementAt(i).layerID != accepted_layers[0])
							removeElementAt(i);
					}
					break;
				default:
					for(int i=GetElementCount()-1; i>=0; i--)
					{
						Graph u = GetElementAt(i);
						if(!accepted_layers.Contains(u.layerID))
							removeElementAt(i);
					}
					break;
			}
		}

		/// <summary>
		/// Changes each vertex's coordinate array in place, so any other holder of the same vertex
		/// sees the change. Neither this nor Shift invalidates the section or updates the cached
		/// length.
		/// </summary>
		public void Scale(double factor)
		{
			int n = graph.Count;
			for(int i=0; i<n; i++)
			{
				if(graph[i] is Vertex)
				{
					double[] coord = ((Vertex) graph[i]).coord;
					coord[0] *= factor;
					coord[1] *= factor;
					coord[2] *= factor;
				}
			}
			
		}

		public void Shift(double[] factor)
		{
			int n = graph.Count;
			for(int i=0; i<n; i++)
			{
				if(graph[i] is Vertex)
				{
					double[] coord = ((Vertex) graph[i]).coord;
					coord[0] += factor[0];
					coord[1] += factor[1];
					coord[2] += factor[2];
				}
			}
		}

		public Graph[] ToArray()
		{
			return graph.ToArray();
		}

		private void updateLength()
		{
			if(IsFixedLength)
			{
				if(distance < 0)
					distance = 0.01;
			}
			else
				distance = GetAbsoluteLength();
		}

		public override bool Validate()
		{
			bool changed = base.Validate();
			// Only a length already computed is refreshed; an unset one stays -1 until GetLength.
			if(changed && distance>= 0)
				updateLength();

			return changed;
		}

		/// <summary>
		/// Each edge of the given list owned by this section is marked along with its endpoints and
		/// added if absent. The Graph cast and the vertices' static type pick the single-element
		/// overload, so endpoints are not added twice. Then every graph element still unmarked is
		/// removed, marked ones without an owner are adopted, and every mark is closed.
		/// </summary>
		public void ValidateSectionContent(ArrayList elements)
		{
			int n = elements.Count;
			for(int i=0; i<n; i++)
			{
				if(elements[i] is Edge)
				{
					Edge e = (Edge) elements[i];
					if(e.section == this)
					{
						e.begin.Open();
						if(!graph.Contains(e.begin))
							AddGraphElement(e.begin);
				
						e.Open();
						if(!graph.Contains(e))
							AddGraphElement((Graph) e);

						e.end.Open();
						if(!graph.Contains(e.end))
							AddGraphElement(e.end);
					}
				}
			}

			n = graph.Count;
			for(int i=0; i<n; i++)
			{
				Graph u = (Graph) graph[i];
				if(u.Open())
				{
					removeElementAt(i);
					Invalidate();
					i--;
					n--;
				}
				else if(u.section == null)
					u.section = this;

				u.Close();
			}
		}
		
		/// <summary>
		/// Invalidates section near given vertex.
		/// In all classes that are inherited then this function can be
		/// overridden to add additional invalidation so that all the
		/// things that contain given vertex are invalidated.
		/// </summary>
		public virtual void InvalidateAt(Vertex v)
		{
			Invalidate();
		}

		public void InvalidateBoundary()
		{
			int n = graph.Count;
			for(int i=0; i<n; i++)
			{
				//NO NEED TO CHECK FOR VERTICABILITY
				//If vertex is inside more than one section it means it IS boundary
				//so no need to check every edge of every vertice.
				if(graph[i] is Vertex)
				{
					Vertex v = (Vertex) graph[i];
					// For an intersection, isBoundary ends true only when exactly two of its edges
					// lie in other sections and both are in the same one. Edges in (this, A, A)
					// give true and A.InvalidateAt(v); (this, A, B) or (this, A, A, A) give false.
					if(v.IsIntersection())
					{
						int m = v.connections.Count;
						Section section = null;
						bool isBoundary = false;
						for(int j=0; j<m; j++)
						{
							Section s = ((Edge) v.connections[j]).section;
							if(s != this)
							{
								if(section == null)
									section = s;
								else if(!isBoundary && s == section)
									isBoundary = true;
								else
								{
									isBoundary = false;
									j = m;
								}
							}
						}

						if(isBoundary)
							section.InvalidateAt(v);
					}
				}
			}
		}

		/// <summary>
		/// shallow_copy makes Serialize skip the graph and write length -1 while the binary clone
		/// is taken, so the copy starts without the graph and recomputes its length. A failure
		/// during copying is printed and null is returned. The flag is reset in both cases.
		/// </summary>
		public override SceneElement InstanceOf()
		{
			if(CopySaveLoad())
			{
				shallow_copy = true;
				SceneElement ret = null;
				try 
				{
					ret = base.InstanceOf();
				} 
				catch(Exception ex) 
				{
					Console.WriteLine(ex.Message);
				}
				shallow_copy = false;
				
				return ret;
			}
			
			return CopyTo(new Section());
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~Section()
		{
			Dispose(true);
		}

		private bool disposed;

		/// <summary>
		/// Drops the references to the source bytes and the graph list.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(!disposed)
			{
				if (disposing)
				{
					source = null;
					graph = null;
				}
			}
			disposed = true;
		}


		/// <summary>
		/// Writes base data first, then section data; DeserializeOwnedData reads in the same order.
		/// </summary>
		public override void SerializeOwnedData(SerializationWriter writer, object context)
		{
			base.SerializeOwnedData(writer, context);
			Serialize(writer, context);
		}

		public override void DeserializeOwnedData(SerializationReader reader, object context)
		{
			base.DeserializeOwnedData(reader, context);
			Deserialize(reader, context);
		}

		private void Serialize(SerializationWriter writer, object context)
		{
			// Stream version 2 holds the flags, then the graph, then the length, then the type.
			// The graph is written either as elements or as vertex and edge Number lists, each
			// preceded by its count and left out when empty.
			writer.WriteOptimized((short)2);

			BitVector32 flags = new BitVector32();

			flags[DisabledFlag] = Disabled;
			flags[SaveGraphDataFlag] = SaveGraphData;
			flags[FixedLengthFlag] = fixed_length;

			writer.Write(flags);

			if (shallow_copy)
			{
				if (SaveGraphData)
				{
					writer.WriteNullable(null);
				}
				else
				{
					writer.WriteOptimized(0);
					writer.WriteOptimized(0);
				}

				writer.Write(-1.0);
			}
			else
			{
				if (SaveGraphData)
				{
					writer.Write(graph);
				}
				else
				{
					int i;
					List<int> vertex = new List<int>(10);
					List<int> edge = new List<int>(10);
					if (graph != null)
					{
						for (i = 0; i < graph.Count; i++)
						{
							if (graph[i] is Vertex)
								vertex.Add(((Graph)graph[i]).Number);
							else
								edge.Add(((Graph)graph[i]).Number);
						}
					}

					writer.WriteOptimized(vertex.Count);
					if (vertex.Count > 0)
						writer.Write(vertex);
					writer.WriteOptimized(edge.Count);
					if (edge.Count > 0)
						writer.Write(edge);
				}

				writer.Write(distance);
			}

			writer.WriteOptimized((int)type);
		}

		private void Deserialize(SerializationReader reader, object context)
		{
			// Version 1 holds the save-graph and fixed-length flags as separate booleans, the
			// latter after the length. Version 2 packs them with Disabled in a BitVector32. Any
			// other version reads nothing. ID arrays stay null when their count is 0, and a graph
			// stored by reference is only rebuilt later by SetReferences.
			short ver = reader.ReadOptimizedInt16();

			switch (ver)
			{
				case 1:
					{
						SaveGraphData = reader.ReadBoolean();
						if (SaveGraphData)
							graph = new GraphList(reader.ReadArrayList().Cast<Graph>());
						else
						{
							int i;
							List<int> list = null;
							i = reader.ReadOptimizedInt32();
							if (i > 0)
							{
								list = reader.ReadList<int>();
								vertexIDs = list.ToArray();
							}
							i = reader.ReadOptimizedInt32();
							if (i > 0)
							{
								list = reader.ReadList<int>();
								edgeIDs = list.ToArray();
							}

						}

						distance = reader.ReadDouble();
						fixed_length = reader.ReadBoolean();
						type = (SectionType)reader.ReadOptimizedInt32();
						break;
					}
                case 2:
					BitVector32 flags = reader.ReadBitVector32();
					SaveGraphData = flags[SaveGraphDataFlag];
					Disabled = flags[DisabledFlag];

					if (SaveGraphData)
						graph = new GraphList(reader.ReadArrayList().Cast<Graph>());
					else
					{
						int i;
						List<int> list = null;
						i = reader.ReadOptimizedInt32();
						if (i > 0)
						{
							list = reader.ReadList<int>();
							vertexIDs = list.ToArray();
						}
						i = reader.ReadOptimizedInt32();
						if (i > 0)
						{
							list = reader.ReadList<int>();
							edgeIDs = list.ToArray();
						}

					}

					distance = reader.ReadDouble();
					fixed_length = flags[FixedLengthFlag];
					type = (SectionType)reader.ReadOptimizedInt32();
					break;
			}
		}
	}
}
