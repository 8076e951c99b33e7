using System;
using System.Runtime.Serialization;
using System.Collections;
using Framework.Serialization;
using System.Collections.Specialized;

using PelviNor;
using SyvoLia.Baseclasses;

namespace DriveDevelopment
{
	/// <summary>
	/// Class that models an underground profile as a section within
	/// a mine grap to allow compatibility to the PelviNor framework.
	/// </summary>
	[Serializable]
	public class DevelopmentSection : SegmentedSection, ISerializable, IDisposable
	{
		//Serialization flag masks
		private static readonly int StartPointExistFlag =
			BitVector32.CreateMask();
		/// <summary>
		/// Each mask takes the next bit after the one before it, so the bit layout written by
		/// Serialize depends on this declaration order; reordering these fields changes how saved
		/// flags are read back.
		/// </summary>
		private static readonly int DevelopmentFlag =
			BitVector32.CreateMask(StartPointExistFlag);
		private static readonly int AvailableFlag =
			BitVector32.CreateMask(DevelopmentFlag);
		private static readonly int DirectedFlag =
			BitVector32.CreateMask(AvailableFlag);
		private static readonly int ReversedFlag =
			BitVector32.CreateMask(DirectedFlag);


		private Section planned;
		private Section completed;
		private Vertex starting_point;

		private bool development;
		private bool available;

		private bool directed;
		private bool reversed;


		//indicates last excavated edge
		private Edge ongoing;
		private double block_length;
		private double remaining;


		protected int StartingPointID = 0;


		protected DevelopmentSection() : base() {
		}


		public override ArrayList SegmentAt(Section subsection, ArrayList segmentation_points) {
			ArrayList segments =
				base.SegmentAt(subsection, segmentation_points);
			// Segments inherit the reversed flag of the subsection being split.
			if (subsection is DevelopmentSection) {
				for (int i = 0; i < segments.Count; i++) {
					((DevelopmentSection)segments[i]).reversed =
						((DevelopmentSection)subsection).reversed;
				}
			}
			return segments;
		}

		/// <summary>
		/// Development section constructor for default graphics.
		/// </summary>
		/// <param name="graphics">Common graphics definition shared 
		/// among development sections are to be drawn</param>
		/// <param name="desc">Special development section description (optionally null)</param>
		public DevelopmentSection(Graphics graphics, string desc) :
			base(graphics, desc) {
			development = true;
			available = true;
			directed = true;
		}

		public DevelopmentSection(string desc) :
			this(null, desc) {
		}

		/// <summary>
		/// Development section constructor.
		/// </summary>
		/// <param name="planned">Plan section tracking all starting points for underground profile</param>
		/// <param name="completed">Completed section acting as default graphics for the underground profile</param>
		public DevelopmentSection(Section planned, Section completed) {
			this.planned = planned;
			this.completed = completed;

			// The first entry of the planned graph is taken as the entry vertex, so the planned
			// graph must not be empty.
			Vertex entering = (Vertex)planned.GetGraph()[0];
			plan(entering);
		}

		/// <summary>
		/// Development section deserialization constructor.
		/// </summary>
		/// <param name="info">Serialization information</param>
		/// <param name="context">Streaming context</param>
		protected DevelopmentSection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			int version = info.GetInt32("devsecVersion");
			switch (version)
			{
				case 1:
					directed = true;

					planned = (Section)info.GetValue("devsecSection", typeof(Section));
					completed = (Section)info.GetValue("devsecCompleted",
						typeof(Section));
					bool exist = info.GetBoolean("devsecSartingPointExist");
					if ( exist ) {
						this.StartingPointID = info.GetInt32("devsecSartingPointID");
					}
					else {
						// -1 marks that there is no starting point; SetReferences then looks up
						// this ID.
						this.StartingPointID = -1; // uninitialized sign!
					}
					this.development = info.GetBoolean("devsecDevelopment");
					this.available = info.GetBoolean("devsecAvailable");
					break;						
				case 2:
					planned = (Section)info.GetValue("devsecSection", typeof(Section));
					completed = (Section)info.GetValue("devsecCompleted",
										   typeof(Section));
					bool exist2 = info.GetBoolean("devsecSartingPointExist");
					if ( exist2 ) {
						this.StartingPointID = info.GetInt32("devsecSartingPointID");
					} else {
						this.StartingPointID = -1; // uninitialized sign!
					}
					this.development = info.GetBoolean("devsecDevelopment");
					this.available = info.GetBoolean("devsecAvailable");
					this.directed = info.GetBoolean("devsecDirected");
					this.reversed = info.GetBoolean("devsecReversed");
					break;
				// Version 3 stores all fields in one byte buffer read by Deserialize, the same
				// format used by the owned-data path.
				case 3:
					byte[] buffer = (byte[])info.GetValue("dsecdata", typeof(byte[]));
					SerializationReader r = new SerializationReader(buffer);
					this.Deserialize(r, null);
					r.Close();
					break;
				default:
					throw new Exception("Not supported version for development section class!");
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			// Always written as version 3; versions 1 and 2 are only read.
			info.AddValue("devsecVersion", 3);

			SerializationWriter writer = new SerializationWriter();
			this.Serialize(writer, null);
			info.AddValue("dsecdata", writer.ToArray());
			writer.Close();
		}

		/// <summary>
		/// Method called to initiate the property objects data references after
		/// deserialization method.
		/// </summary>
		/// <param name="list">An ElementList containing all available SceneElements</param>
		public override void SetReferences(ElementList list) {
			base.SetReferences(list);
			this.starting_point = (Vertex)list.FindElement(StartingPointID);
		}

		/// <summary>
		/// Overridden method which align invoke base.Align(starting_point) instead
		/// of base.Align() if starting_point is predefined.
		/// </summary>
		/// <returns>True if graph can be aligned into a single (directed) path, false otherwise</returns>
		public override bool Align() {
			if ( starting_point == null )
				return base.Align();
			else
				return base.Align(starting_point);
		}

		/**
		  @Override
		  Creates a segment using base.CreateSegment() method. Then sets starting point of
		  the segment to the first vertex of graph segment.
		  @see PelviNor.SegmentedSection#CreateSegment()
		*/
		protected override Section CreateSegment(ArrayList graph) {
			DevelopmentSection section = (DevelopmentSection)base.CreateSegment(graph);
			section.SetStartpoint((Vertex)graph[0]);
			return section;
		}

		/**
		  @Override
		  Get boundary of section. Fixes the starting point to the begining the boundary-
		  vector if starting point is set to this section.
		  @see SyvoLia.Baseclasses.Section#GetBoundary()
		*/
		public override GraphList GetBoundary() {
			GraphList boundary = base.GetBoundary();
			if ( starting_point != null ) {
				int start_position = boundary.IndexOf(starting_point);
				if ( start_position > 0 ) {
					// Shifts the entries before the starting point one place right and puts it
					// first; the rest keep their order, so this moves one item and does not rotate
					// the list.
					for (int j = start_position; j > 0; j--) {
						boundary[j] = boundary[j-1];
					}
					boundary[0] = starting_point;
				}
			}
			return boundary;
		}

		/// <summary>
		/// Gets the completed section. This section is use to define default
		/// graphics for the development section.
		/// </summary>
		/// <returns>The completed section</returns>
		public Section GetCompleted() {
			return completed;
		}

		/// <summary>
		/// Gets the planned section. This is the section that describes the
		/// backbone for the drive development and all the starting points.
		/// </summary>
		/// <returns>The planned section</returns>
		public Section GetPlanned() {
			return planned;
		}

		/// <summary>
		/// Gets the starting point for moving to this development section,
		/// i.e. if the current starting point has been determined.
		/// </summary>
		/// <returns>The vertex of the current starting point, null if no
		/// starting point has been determined</returns>
		public Vertex GetStartpoint() {
			if (GetElementCount() > 0) {
				if (starting_point == null) {
					GraphList boundary = GetBoundary();
					if (boundary.Count > 0)
						return (Vertex)boundary[0];
					return null;
				}
				else
					return starting_point;
			}
			else {
				return null;
			}
		}

		/// <summary>
		/// Returns true if the development section has never been finished, 
		/// false if the end point for the development has be decided.
		/// </summary>
		/// <returns>True if the development section has not yet been complete</returns>
		public bool IsDevelopment() {
			return development;
		}

		/// <summary>
		/// Returns true if the development section is available for development.
		/// </summary>
		/// <returns>True if the development section is available for development</returns>
		public bool IsAvailable() {
			return available;
		}

		/// <summary>
		/// Returns true if the development section has been "directed" after
		/// tunnel drive planning. A directed section is either an normal tunnel drive,
		/// or a ramp section used to connect road with another level.
		/// </summary>
		/// <returns>True if the section is directed</returns>
		public bool IsDirected() {
			return directed;
		}

		/// <summary>
		/// Returns true if the development section's direction has
		/// been reversed in connection to subsections or floor level.
		/// </summary>
		/// <returns>True if the section is reversed</returns>
		public bool IsReversed() {
			return reversed;
		}

		/**
		  @Override
		*/
		public override void RelocateGraphElements(Graph[] elements) {
			// Segments of other development sections touching the moved edges are collected before
			// the move, so directions of segments created by it can be taken from them afterwards.
			if ( GetElementCount() > 0 ) {
				// Mark sections that have a relative conncection to the sections
				ArrayList old = new ArrayList();
				if ( IsSegmented() ) {
					old.AddRange(GetSegments());
				}
				for (int i = elements.Length, j = 0; j < i; j++) {
					if ( elements[j] is Edge ) {
						Edge connection = (Edge)elements[j];
						Section boundary = connection.section;
						if ( boundary != null &&  boundary != this && boundary is DevelopmentSection ) {
							Section overlap = ((DevelopmentSection)boundary).GetSegmentAt(connection);
							if ( overlap != null && !old.Contains(overlap) ) {
								old.Add(overlap);
							}
						}
					}
				}

				// Move graph elements
				base.RelocateGraphElements(elements);

				GetSegments(true);
				updateDirections(old);
			}
			else {
				// Do what the base class does
				base.RelocateGraphElements(elements);
				if ( IsReversed() ) {
					ReverseDirection(false);
				}
			}
		}

		/// <summary>
		/// Reverse section direction, i.e. towards, or from, vertex one.
		/// </summary>
		/// <param name="reverse">True to reverse direction</param>
		public void ReverseDirection(bool reverse) {
			reversed = reverse;
			if ( IsSegmented() ) {
				ArrayList segments = GetSegments();
				for (int i = segments.Count, j = 0; j < i; j++) {
					DevelopmentSection subsection = (DevelopmentSection)segments[j];
					subsection.ReverseDirection(reverse);
				}
			}
		}

		/// <summary>
		/// Turns the direction round.
		/// </summary>
		public void SwapDirection() {
			ReverseDirection(!reversed);
		}

		/// <summary>
		/// Sets the current completed section.
		/// </summary>
		/// <param name="completed">The new complete section for this development section</param>
		public void SetCompleted(Section completed) {
			this.completed = completed;
		}

		/// <summary>
		/// Sets the development status. The development status is used to determine if the
		/// development section has been completed or if it is currently active. If the section
		/// is still active, the development process placed a temporary ongoing block that
		/// defines where the excavation has been started. This block is later removed when
		/// advancing to further blocks within the same section.
		/// </summary>
		/// <param name="development">True if the section is still unfinished</param>
		public void SetDevelopment(bool development) {
			this.development = development;
		}

		/// <summary>
		/// Defines if the section has been "directed" or not.
		/// </summary>
		/// <param name="directed">True to specify that section should be treated at "directed"</param>
		public void SetDirection(bool directed) {
			this.directed = directed;
			if ( IsSegmented() ) {
				ArrayList segments = GetSegments();
				for (int i = segments.Count, j = 0; j < i; j++) {
					DevelopmentSection subsection = (DevelopmentSection)segments[j];
					subsection.SetDirection(directed);
				}
			}
		}

		/// <summary>
		/// Sets the current planned section to use as default for isDevelopment.
		/// </summary>
		/// <param name="planned">The new planned section for this development section</param>
		public void SetPlanned(Section planned) {
			this.planned = planned;
		}

		/// <summary>
		/// Sets the entering position for the development section.
		/// </summary>
		/// <param name="starting_point">The new entering position of the section, must be part of the section graph</param>
		public void SetStartpoint(Vertex starting_point) {
			if (Contains(starting_point)) {
				this.starting_point = starting_point;
			}
		}

		public void SetAvailability(bool available) {
			this.available = available;
		}

		private void updateDirections(ArrayList old_subsections) {
			if ( IsSegmented() ) {
				ArrayList new_subsections = GetSegments();
				for (int j = new_subsections.Count, i = 0; i < j; i++) {
					DevelopmentSection subsection = (DevelopmentSection)new_subsections[i];
					// Subsections that already existed keep their own direction; only newly
					// created ones inherit from an old one they overlap.
					if (!old_subsections.Contains(subsection)) {
						// New subsection, determine direction:
						bool directed = true;
						// Only the first old subsection that overlaps decides the direction; the
						// search stops once one is found.
						for (int k = 0; k < old_subsections.Count && directed != false; k++) {
							DevelopmentSection old_subsection = (DevelopmentSection)old_subsections[k];
							Edge overlap = subsection.Overlap(old_subsection);
							if ( overlap != null ) {
								directed = false;
								// Get old directions
								subsection.SetDirection(old_subsection.IsDirected());
								// Get new directions
								// Are the directions the same for both sections
								bool old_dir = old_subsection.IndexOf(overlap.begin) < old_subsection.IndexOf(overlap.end);
								// True when the old subsection's effective travel runs from its
								// first index, taking both the starting point position and the
								// reversed flag into account.
								bool old_rev = (old_subsection.IndexOf(old_subsection.GetStartpoint()) == 0) == old_subsection.IsReversed();
								bool new_dir = subsection.IndexOf(overlap.begin) < subsection.IndexOf(overlap.end);
									
								// When the overlapping edge runs the same way in both graphs, the
								// new subsection takes the old effective direction; otherwise it
								// takes the opposite one.
								if ( old_dir == new_dir ) {
									subsection.ReverseDirection(old_rev);
								} else {
									subsection.ReverseDirection(!old_rev);
								}
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Over-ridden from base class. Checks the validity of the
		/// development section verifying that the starting point is
		/// still part of the area and not an internal vertex.
		/// </summary>
		/// <returns>True if the section could be validated, false otherwise</returns>
		public override bool Validate() {
			ArrayList old_subsections = null;
			if ( IsSegmented() ) {
				// Copied before base.validate may replace the segment list, so new segments can
				// inherit direction from the old ones.
				old_subsections = (ArrayList)GetSegments().Clone();
			}
			bool valid = base.Validate();
			if (valid) {
				// A starting point that left the graph or became an inner vertex is dropped, and
				// getStartpoint falls back to the first boundary vertex.
				if ( starting_point != null && (!Contains(starting_point) || Enclosed(starting_point)) ) {
					starting_point = null;
				}
				if ( old_subsections != null ) updateDirections(old_subsections);
			}
			return valid;
		}
     

		//
		// Development area handle procedures
		//

		private void plan(Vertex entry) {
			this.starting_point = entry;
		}

		/// <summary>
		/// Initiates the completed development section. Adds the starting
		/// point to the completed section.
		/// </summary>
		public void Init() {
			IList completed_mine = completed.GetGraph();
			completed_mine.Add(starting_point);
		}

		/// <summary>
		/// Do the excavation by advance distance expressed in meters.
		/// </summary>
		/// <param name="advance">The distance to advance</param>
		/// <returns>True if more to excavate  else otherwise</returns>
		public bool Excavate(double advance) {
			// Excavate more.
			IList compl_mine = completed.GetGraph();
			IList plann_mine = planned.GetGraph();
			// Remove current block, if such.
			if (ongoing == null) {
				// The planned graph alternates vertex, edge, vertex, so more than one entry means
				// at least one edge is still left to take.
				if (plann_mine.Count > 1) {
					ongoing = popFirst(plann_mine);
					block_length = math.Diff(ongoing.begin.coord, ongoing.end.coord);
					remaining = block_length;
				}
				else {
					// No 'next' block, we're done.
					return false; // no move no excavation
				}
			}
			else {
				// The temporary split from the previous call is undone first, so the original edge
				// is whole again before a new split point is computed.
				removeVirtual();
			}
			// Excavate.
			if (advance < remaining) {
				remaining -= advance;
				double prop = (block_length-remaining)/block_length;
				// Example: a 10 m block with 6 m still remaining gives prop = (10-6)/10 = 0.4, so
				// the temporary vertex sits 40% of the way from begin to end.
				double[] b = math.CentrePoint(ongoing.begin.coord, ongoing.end.coord, prop);
				Vertex v = new Vertex(b);
				insertVirtual(v);
			}
			else {
				pushLast(compl_mine, ongoing);
				ongoing = null;
				// Excavate more if complete end is not reached or if not moved
				if (advance > remaining) {
					// Example: remaining 3 m and advance 5 m closes this block and recurses with 2
					// m into the next planned block.
					return Excavate(advance - remaining);
				}
			}
			return true;
		}

		/// <summary>
		/// Completes the opened tunnel.
		/// </summary>
		public void Complete() {
			// Move rest of the graph in plann to the completed section
			IList compl_mine = completed.GetGraph();
			IList plann_mine = planned.GetGraph();
			if (ongoing != null) {
				removeVirtual();
				pushLast(compl_mine, ongoing);
				ongoing = null;
			}
			// Drops the leading planned vertex, which is already the last vertex of the completed
			// graph after the pushes above.
			plann_mine.RemoveAt(0);
			if (plann_mine.Count > 0) {
				for (int i = 0; i < plann_mine.Count; i++) {
					compl_mine.Add(plann_mine[i]);
				}
				plann_mine.Clear();
			}
		}

		/// <summary>
		/// Splits the ongoing edge at v into two edges and rewires both end vertices to them; the
		/// first part goes to the end of the completed graph and the rest to the front of the
		/// planned graph.
		/// </summary>
		private void insertVirtual(Vertex v) {
			Edge  p1 = new Edge(ongoing.begin, v); 
			Edge  p2 = new Edge(v, ongoing.end); 
			v.connections.Add(p1);
			v.connections.Add(p2);
			ongoing.begin.connections.Remove(ongoing);
			ongoing.begin.connections.Add(p1);
			ongoing.end.connections.Remove(ongoing);
			ongoing.end.connections.Add(p2);
			pushLast(completed.GetGraph(), p1);
			pushFirst(planned.GetGraph(), p2);
		}

		/// <summary>
		/// Exact inverse of insertVirtual; it must only be called while ongoing is set and a split
		/// is in place, otherwise it pops real edges.
		/// </summary>
		private void removeVirtual() {
			Edge p1 = popLast(completed.GetGraph());
			Edge p2 = popFirst(planned.GetGraph());
			ongoing.begin.connections.Remove(p1);
			ongoing.begin.connections.Add(ongoing);
			ongoing.end.connections.Remove(p2);
			ongoing.end.connections.Add(ongoing);
		}

		/// <summary>
		/// Together with popFirst, keeps the list as vertex, edge, vertex: the edge's begin vertex
		/// sits before the edge at the front.
		/// </summary>
		private void pushFirst(IList mine, Edge e) {
			mine.Insert(0, e.begin);
			mine.Insert(1, e);
		}

		/// <summary>
		/// Drops the leading vertex and returns the edge after it, leaving the edge's end vertex at
		/// the head of the list.
		/// </summary>
		private Edge popFirst(IList mine) {
			mine.RemoveAt(0);
			Edge e = (Edge)mine[0];
			mine.RemoveAt(0);
			return e;
		}

		private void pushLast(IList mine, Edge e) {
			mine.Add(e);
			mine.Add(e.end);
		}

		/// <summary>
		/// Drops the trailing vertex and returns the edge before it, mirroring pushLast.
		/// </summary>
		private Edge popLast(IList mine) {
			int last = mine.Count-1;
			mine.RemoveAt(last);
			Edge e = (Edge)mine[last-1];
			mine.RemoveAt(last-1);
			return e;
		}

		/// <summary>
		/// Copies the MiningSection specific properties of this class to the
		/// target element provided, if they match the datatype.
		/// </summary>
		/// <param name="element">The object to copy properties to, if possible</param>
		/// <returns>The original object with updated properties</returns>
		public override SceneElement CopyTo(SceneElement element) {
			base.CopyTo(element);
			DevelopmentSection mine = (DevelopmentSection)element;
			// Copy mine
			mine.planned = null;
			mine.completed = null;
			mine.development = this.development;
			mine.directed = this.directed;
			mine.reversed = this.reversed;
			mine.available = this.available;
			mine.starting_point = null;
			return element;
		}

		/// <summary>
		/// Get the next instance of class of development section, either own class or a new instance
		/// for this class, as defined by the implementing class.
		/// </summary>
		/// <returns>The next instance of development section class</returns>
		public override SceneElement InstanceOf() {
			if (this.CopySaveLoad())
				return base.InstanceOf();
			else {
				// Get instance of this, so we can call function copyTo
				return this.CopyTo(new DevelopmentSection());
			}
		}

		public override void SerializeOwnedData(SerializationWriter writer, object context)
		{
			base.SerializeOwnedData(writer, context);
			this.Serialize(writer, context);
		}

		public override void DeserializeOwnedData(SerializationReader reader, object context)
		{
			base.DeserializeOwnedData(reader, context);
			this.Deserialize(reader, context);
		}

		private void Serialize(SerializationWriter writer, object context)
		{
			// Inner format version; Deserialize reads it and ignores it.
			writer.WriteOptimized((short)1); // Version
			// Write flags and values
			writer.WriteObject(planned);
			writer.WriteObject(completed);
			BitVector32 flags = new BitVector32();
			flags[StartPointExistFlag] = (starting_point != null) ? true : false;
			flags[DevelopmentFlag] = this.development;
			flags[AvailableFlag] = this.available;
			flags[DirectedFlag] = this.directed;
			flags[ReversedFlag] = this.reversed;
			writer.Write(flags);
			// The ID is written only when the flag bit is set, and Deserialize reads it under the
			// same condition, so both must change together.
			if (starting_point != null) {
				writer.Write(starting_point.ID);
			}
		}
		private void Deserialize(SerializationReader reader, object context)
		{
			reader.ReadOptimizedInt16();
			planned = (Section) reader.ReadObject();
			completed = (Section) reader.ReadObject();
			BitVector32 flags = reader.ReadBitVector32();
			if (flags[StartPointExistFlag]) {
				StartingPointID = reader.ReadInt32();
			} else {
				StartingPointID = -1; // uninitialized sign!
			}
			development = flags[DevelopmentFlag];
			available = flags[AvailableFlag];
			directed = flags[DirectedFlag];
			reversed = flags[ReversedFlag];
		}
	}
}
