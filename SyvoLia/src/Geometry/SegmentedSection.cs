/*
 * Represents a section of a graph that can be split into ordered segments, each itself a
 * SegmentedSection linked back through mainsection. Segmentation starts walks at boundary and
 * intersection vertices and follows them with a depth-first iterator confined to the line and to
 * this section, producing one child per walk. A null segment list means unsegmented, and
 * GetSegments computes it lazily; after any change, updateDescription and updateLength bring child
 * names and lengths in line with the parent. Serialization writes version 3, the deserialization
 * constructor reads versions 0 to 3 by chaining SetObjectData upward, and SetReferences relinks
 * children once references are resolved.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;
using SyvoLia.Baseclasses;

namespace PelviNor {
	// Version 0 is reserved for previous classes
	// this class was introduced in v1 in order to support segmentation
	[Serializable]
	public class SegmentedSection : Section, ISerializable {

		/// <summary>
		/// Used by updateDescription: a parent named "Main" gets segments "Main - 1", "Main - 2",
		/// and so on.
		/// </summary>
		private string subsection_name_divider = " - ";

		/// <summary>
		/// Used by SegmentAt to name split pieces, e.g. "Main - 2 (1)" and "Main - 2 (2)".
		/// </summary>
		private string subsection_pre_specifier = " (";
		private string subsection_post_specifier = ")";

		/// <summary>
		/// Null means unsegmented, which is all IsSegmented checks; an empty list still counts as
		/// segmented.
		/// </summary>
		private ArrayList segments;

		/// <summary>
		/// Back-reference read by Parent and SubSection; CreateSegment and AddSegment point it at
		/// the owning section, and updateParentChild clears it on a parent.
		/// </summary>
		internal SegmentedSection mainsection;

		/// <summary>
		/// Selects which comparison strategy updateSegments uses.
		/// </summary>
		private bool validated_subsections  = true;

		// constructors
		protected SegmentedSection() {}
		public SegmentedSection(Graphics graphics, string desc) : base(graphics,desc) {}

		// deserialization constructor
		protected SegmentedSection(SerializationInfo info, StreamingContext context) : base(info, context) {
			// A missing "segsecVersion" key makes GetInt32 throw; the empty catch keeps version 0,
			// so older data loads as unsegmented.
			int version = 0;
			try {
				version = info.GetInt32("segsecVersion");
			} catch {
			}
			if (version == 0) {
				// nullify segments, this is done and will be done
				// for segmented section readings
				segments=null;
				return;
			} 
			else if (version == 1) {
				// Version 1 data also renames the loaded children; an unsegmented section becomes
				// its own mainsection, so SubSection reports true for it.
				SetObjectData(version, info, context);
				updateDescription();
				if (!IsSegmented())
					mainsection = this;
			}
			else if (version == 2) {
				SetObjectData(version, info, context);
				if (!IsSegmented())
					mainsection = this;
			}
			else if (version == 3) {
				// Version 3 restores mainsection only from the stored subsection flag.
				SetObjectData(version, info, context);
			}
			else
				throw new Exception("Not supported version for segmented section class!");
		}
	
		/// <summary>
		/// Recursive: version n first applies every lower version, so version 3 reads the segments
		/// (case 1) and then the subsection flag (case 3); version 2 adds no fields.
		/// </summary>
		private void SetObjectData(int version, SerializationInfo info, StreamingContext context) {
			if (version > 1)
				SetObjectData(version -1, info, context);
	
			switch(version) {
				case 1:
					segments =(ArrayList)info.GetValue("segsecSegments", typeof(ArrayList));
					// An empty stored list is turned back into null so the section counts as
					// unsegmented.
					if (IsSegmented() && segments.Count == 0)
						segments = null;
					break;
				case 3:
					bool subsection = info.GetBoolean("segsecSubsection");
					if (subsection)
						mainsection = this;
					break;
			}
		}

		/// <summary>
		/// Writes version 3 under the keys segsecVersion, segsecSegments and segsecSubsection;
		/// shallow copies store null segments.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);

			info.AddValue("segsecVersion", 3);

			if (shallow_copy) {
				info.AddValue("segsecSegments", null);
			} else {
				if (IsSegmented()) {
					int sz = segments.Count;
					// Any child edge missing an endpoint invalidates this section; the scan runs
					// only while up_to_date holds.
					for (int i = 0; i < sz && up_to_date; i++) {
						IList subsection_graph = ((Section)segments[i]).GetGraph();
						for (int j = 0; j < subsection_graph.Count; j++) {
							if (subsection_graph[j] is Edge) {
								Edge e = (Edge) subsection_graph[j];
								if (e.begin == null || e.end == null)
									Invalidate();
							}
						}
					}
					// Validate returns true when it changed something, which is reported as a
					// warning.
					if (Validate())
						System.Console.WriteLine("Warning: Section \"" + description + "\" invalid, attempting to reset.");
				}		
				info.AddValue("segsecSegments", segments);
			}

			info.AddValue("segsecSubsection", SubSection);
		}

		/// <summary>
		/// After loading, this makes children point back here, resolves their references, checks
		/// their edges, and claims graph elements left without a section before validating.
		/// </summary>
		public override void SetReferences(ElementList list) {
			base.SetReferences(list);

			if (IsSegmented()) {
				updateParentChild();
				int sz = segments.Count;
				for (int i = 0; i < sz; i++) {
					((Section)segments[i]).SetReferences(list);
					IList graph = ((Section)segments[i]).GetGraph();
					for (int j = 0; j < graph.Count; j++) {
						Graph g = (Graph) graph[j];
						if (g is Edge) {
							Edge e = (Edge) g;
							if (e.begin == null || e.end == null)
								Invalidate();
						}
						// A sectionless element is reassigned only if it is also in this section's
						// own graph, but the section is invalidated either way.
						if (g.section == null) {
							if (GetGraph().Contains(g))
								g.section = this;
							Invalidate();
						}
					}
				}
				ValidateSectionContent(list.Clone());
				if (Validate())
					System.Console.WriteLine("Warning: Section \"" + description + "\" invalid, attempting to reset.");
			}
		}

		public override string description {
			get {
				return base.description;
			}
			// Renaming relabels every segment with the new name.
			set {
				base.description = value;
				updateDescription();
			}
		}

		public SegmentedSection Parent {
			get {
				return mainsection;
			}
		}

		public int SegmentCount {
			get {
				if (IsSegmented())
					return segments.Count;
				
				return 0;
			}
		}

		/// <summary>
		/// True whenever mainsection is set, including when it points at this section itself.
		/// </summary>
		public bool SubSection {
			get {
				return mainsection != null;
			}
		}

		public Section GetSegmentAt(Edge e) {
			if (IsSegmented()) {
				ArrayList segments = GetSegments();
				int sz = segments.Count;
				for (int i = 0; i < sz; i++) {
					Section segment = (Section) segments[i];
					if (segment.GetGraph().Contains(e))
						return segment;
				}
			}
			return null;
		}

		/// <summary>
		/// An empty result is reset to null, so a section without edges stays unsegmented and is
		/// recomputed on the next call.
		/// </summary>
		public ArrayList GetSegments() {
			if (!IsSegmented()) {
				segments = Segment();
				if (segments.Count > 0) {
					updateDescription();
					updateLength();
				} else
					segments = null;
			}
			return segments;
		}

		/// <summary>
		/// With update true, existing segments are reconciled with the current graph instead of
		/// being rebuilt.
		/// </summary>
		public ArrayList GetSegments(bool update) {
			ArrayList s = GetSegments();
			if (update && IsSegmented())
				updateSegments();
			return s;
		}


		/// <summary>
		/// Unlike GetSegments, this always recomputes and keeps an empty list, so the section then
		/// counts as segmented with zero segments.
		/// </summary>
		public virtual ArrayList ResetSegments() {
			segments = Segment();

			updateDescription();
			updateLength();

			return segments;
		}

		protected virtual ArrayList Segment() {
			return Segment(false);
		}

		/// <summary>
		/// With light true, the raw walks (vertex, elements, far vertex) are returned as ArrayLists
		/// instead of child sections; updateSegments compares against these.
		/// </summary>
		private ArrayList Segment(bool light) {
			IList edges = GetGraph();
			ArrayList segments = new ArrayList();
			if (edges == null || edges.Count == 0)
				return segments;

			ArrayList vertices = new ArrayList(GetBoundary());
			vertices.AddRange(GetIntersections());

			GraphIterator dfs = GraphIterator.DepthFirstSearch();
			dfs.ConfineToLine();
			dfs.ConfineTo(this);

			int sz = vertices.Count;
			// All start vertices are opened first; each is closed after every edge leaving it has
			// been walked.
			for (int i = 0; i < sz; i++)
				((Vertex)vertices[i]).Open();
		
			while (vertices.Count > 0) {
				Vertex first = (Vertex) vertices[0];
				vertices.RemoveAt(0);
				sz = first.connections.Count;
				for (int i = 0; i < sz; i++) {
					Edge conn = (Edge) first.connections[i];
					// Only edges of this section that are still open start a walk, so no edge is
					// walked twice.
					if (base.Contains(conn) && conn.Open()) {
						dfs.Open(conn);
						ArrayList walk = new ArrayList();
						walk.Add(first);
						Graph last = null;
						while (dfs.HasNext()) {
							last = dfs.Next();
							walk.Add(last);
						}
						if (last is Edge) {
							Edge lastEdge = (Edge) last;
							// The far vertex is found from the element before the last edge and
							// moved to the front of the queue so the next walk continues from it.
							// Example: queue [A, B, C] with far end C at index 2 becomes [C, A,
							// B].
							Vertex otherEnd = lastEdge.Opposite((Vertex)walk[walk.Count-2]);
							walk.Add(otherEnd);
							int index = vertices.IndexOf(otherEnd);
							if (index < 0)
								vertices.Insert(0, otherEnd);
							else if (index > 0) {
								for (int j = index; j > 0; j--)
									vertices[j] = vertices[j-1];
								vertices[0] = otherEnd;
							}
							// change so that intersection vertices at 0-position
						} else {
							// A walk ending on a vertex removes that vertex from the queue.
							vertices.Remove(last);
						}
						if (light)
							segments.Add(walk);
						else {
							Section section = CreateSegment(walk);
							segments.Add(section);
						}
					}
				}
				first.Close();
			}

			// A second pass covers edges still open after the vertex pass, such as closed loops
			// with no boundary or intersection vertex; each walk starts at the edge's begin
			// vertex.
			sz = GetElementCount();
			for (int i = 0; i < sz; i++) {
				if (GetElementAt(i) is Edge && GetElementAt(i).Open()) {
					Edge edge = (Edge)GetElementAt(i);
					Vertex begin = edge.begin;
					ArrayList walk = new ArrayList();
					begin.Open();
					walk.Add(begin);
					dfs.Open(edge);
					Graph last = null;
					while (dfs.HasNext()) {
						last = dfs.Next();
						walk.Add(last);
					}							
					if (last != null) {
						if (last is Edge) {
							Edge lastEdge = (Edge) last;
							Vertex otherEnd = lastEdge.Opposite((Vertex)walk[walk.Count-2]);
							walk.Add(otherEnd);
						}
						if (light)
							segments.Add(walk);
						else {
							Section section = CreateSegment(walk);
							segments.Add(section);
						}
					}
					begin.Close();
				}
			}
			dfs.Close();

			return segments;
		}

		/// <summary>
		/// Splits one existing segment at the given graph elements; each split point ends one piece
		/// and starts the next, so it belongs to both. The pieces replace the original at its
		/// index. Nothing happens unless the section is segmented, the subsection is a member and
		/// Align returns true; in that case an empty list is returned.
		/// </summary>
		public virtual ArrayList SegmentAt(Section subsection, ArrayList segmentation_points) {
			ArrayList additions = new ArrayList();
			if (IsSegmented()) {
				int index = segments.IndexOf(subsection);
				if (index >= 0) {
					IList graph = subsection.GetGraph();
					int gcount = graph.Count;
					if (subsection.Align()) {
						ArrayList subset = new ArrayList();
						for (int j = 0; j < gcount; j++) {
							Graph g = (Graph)graph[j];
							subset.Add(g);
							if (segmentation_points.Contains(g)) {
								additions.Add(CreateSegment(subset));
								subset = new ArrayList();
								subset.Add(g);
							}
						}
						additions.Add(CreateSegment(subset));
						segments.RemoveAt(index);
						int acount = additions.Count;
						for (int j = 0; j < acount; j++) {
							Section addition = (Section)additions[j];
							addition.description = subsection.description +subsection_pre_specifier
								+ (j+1) + subsection_post_specifier;
							if (IsFixedLength)
								addition.SetLength(subsection.GetLength() * addition.GetAbsoluteLength() / subsection.GetAbsoluteLength());
							segments.Insert(index+j, addition);
						}
					}
				}
			}
			return additions;
		}

		/// <summary>
		/// Splits the containing segment into two at v, with v kept in both halves.
		/// </summary>
		public void SegmentAt(Vertex v) {
			Section s = SegmentOf(v);
			if (s == null) return;

			if (s.Align()) {
				int index = segments.IndexOf(s);
				IList graph = s.GetGraph();
				int j = graph.IndexOf(v);

				int gcount = graph.Count;

				ArrayList subset = new ArrayList();
				for (int i = 0; i <= j; i++)
					subset.Add(graph[i]);
				Section side = CreateSegment(subset);
				side.description = s.description + subsection_pre_specifier + 1 + subsection_post_specifier;
				segments[index] = side;
				
				subset = new ArrayList();
				for (int i = j; i < gcount; i++)
					subset.Add(graph[i]);
				side = CreateSegment(subset);
				side.description = s.description + subsection_pre_specifier + 2 + subsection_post_specifier;
				segments.Insert(index+1, side);
			}
		}

		public Section SegmentOf(Graph u) {
			if (IsSegmented()) {
				if (u is Vertex) {
					Vertex v = (Vertex) u;
					// Endpoints, intersections and vertices that are not enclosed yield null, so
					// SegmentAt(Vertex) ignores them.
					if (v.IsEndpoint() || v.IsIntersection() || !Enclosed(v))
						return null;
				}
				int sz = segments.Count;
				for (int i = 0; i < sz; i++) {
					Section segment = (Section) segments[i];
					if (segment.GetGraph().Contains(u))
						return segment;
				}
			}
			return null;
		}

		protected virtual Section CreateSegment(ArrayList graph) {
			// The child is a copy made by InstanceOf, whose segment list is null, and it takes the
			// walk as its graph.
			SegmentedSection segment = (SegmentedSection)InstanceOf();
			segment.SetGraph(graph);
			segment.Validate();
			segment.mainsection = this;

			return segment;
		}

		public override void SetLength(double length) {
			base.SetLength(length);
			updateLength();
		}

		public override void SetLength(bool fixed_length) {
			base.SetLength(fixed_length);
			if (fixed_length)
				updateLength();
			else {
				if (IsSegmented()) {
					int sz = segments.Count;
					for (int i = 0; i < sz; i++) {
						Section s = (Section)segments[i];
						s.SetLength(fixed_length);
					}
				}
			}
		}

		public bool Contains(Section segment) {
			if (IsSegmented()) {
				int sz = segments.Count;
				for (int i = 0; i < sz; i++)
					if (segments[i] == segment)
						return true;
			}
			return false;
		}
		
		public bool IsSegmented() {
			return segments != null;
		}
		
		private bool isSubsection() {
			return segments == null;
		}

		private void updateDescription() {
			if (IsSegmented()) {
				int sz = segments.Count;
				for (int i = 0; i < sz; i++) {
					Section s = (Section) segments[i];
					s.description = description + subsection_name_divider + (i+1);
				}
			}
		}

		private void updateLength() {
			if (IsSegmented()) {
				int segsize = segments.Count;
				if (IsFixedLength) {
					double old_length = GetAbsoluteLength();
					// Example: a parent with absolute length 100 and set length 50 has scale 0.5,
					// so a segment with absolute length 30 gets length 15.
					double scale = GetLength()/old_length;
					for (int i = 0; i < segsize; i++) {
						Section s = (Section)segments[i];
						old_length = s.GetAbsoluteLength();
						s.SetLength(old_length*scale);
					}
				} else {
					for (int i = 0; i < segsize; i++) {
						Section s = (Section)segments[i];
						s.SetLength(false);
					}
				}
			}
		}
		
		private void updateParentChild() {
			if (IsSegmented()) {
				int sz = segments.Count;
				for (int i = 0; i < sz; i++) {
					SegmentedSection ss = (SegmentedSection)segments[i];
					ss.mainsection = this;
				}
				// A parent's own link is cleared, so a segmented section does not report
				// SubSection.
				mainsection = null;
			}
		}

		// Attempts to update graphs segments to be current
		private void updateSegments() {
			// Validation for subsections is a more complicated affair
			if (validated_subsections) {
				// the algorithm has three steps:
				// Step 1: Calculate subsections without validated_subsections
				// Step 2: Remove extra sections and participate in identity of ones in both
				// Step 3: Normalize difference

				ArrayList new_order = Segment(true);
				// Keeps existing segments that match a fresh walk, drops the rest, then appends
				// children for unmatched walks; survivors keep their order. The index i advances
				// only when a segment is kept, because RemoveAt shifts later items down.
				for (int i = 0; i < segments.Count; ) {
					SegmentedSection segment = (SegmentedSection)segments[i];
					bool identity = false;
					int j;
					for (j = 0; j < new_order.Count && !identity; ) {
						ArrayList sec = (ArrayList)new_order[j];
						if (segment.equals(sec))
							identity = true;
						else
							j++;
					}
					if (identity) {
						new_order.RemoveAt(j);
						i++;
					} else
						segments.RemoveAt(i);
				}
				int nsz = new_order.Count;
				for (int i = 0; i < nsz; i++)
					segments.Add(CreateSegment((ArrayList)new_order[i]));
			} else {
				 // Don't have to be that obsessive..
				ArrayList new_sections = Segment();
				for (int i = 0; i < segments.Count; ) {
					SegmentedSection segment = (SegmentedSection)segments[i];
					bool identity = false;
					int j;
					for (j = 0; j < new_sections.Count && !identity; ) {
						SegmentedSection sec = (SegmentedSection)new_sections[j];
						if (sec.equals((Section)segment))
							identity = true;
						else
							j++;
					}
					if (identity) {
						new_sections.RemoveAt(j);
						i++;
					} else
						segments.RemoveAt(i);
				}
				int nsz = new_sections.Count;
				for (int i = 0; i < nsz; i++)
					segments.Add(new_sections[i]);
			}
		}

		public override bool Validate() {
			bool changed = base.Validate();
	
			// If things change after validation, we'll have to update
			if (changed && IsSegmented()) {
				updateSegments();
				updateDescription();
				updateLength();
			}
			return changed;
		}

		public override SceneElement CopyTo(SceneElement element) {
			base.CopyTo(element);
			SegmentedSection sec = (SegmentedSection) element;
			// A copy never shares the segment list; it starts out unsegmented.
			sec.segments = null;
			return element;
		}

		public override SceneElement InstanceOf() {
			// When CopySaveLoad is true, the base class creates the instance; otherwise a new
			// SegmentedSection receives this section's copied state.
			if (CopySaveLoad())
				return base.InstanceOf();
			return this.CopyTo(new SegmentedSection());
		}

		protected void AddSegment(Section segment) {
			// The list is created on first use, which also makes the section count as segmented.
			if (segments == null)
				segments = new ArrayList();
			segments.Add(segment);
			((SegmentedSection)segment).mainsection = this;
		}
	}
}
