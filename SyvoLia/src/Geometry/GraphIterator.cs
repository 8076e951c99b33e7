using System;
using System.Collections;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Traversal of the Graph objects using breadth-first search or depth-first search algorithm. Also this class is
	/// possible to setup to check conditions while moving through the graph and adding new vertices and edges to the queue.
	/// </summary>
	public class GraphIterator
	{
		/// <summary>
        /// Constant for choose DFS.
        /// </summary>
		public const int DEPTH_FIRST_SEARCH = 0;
		/// <summary>
        /// Constant for choose BFS.
        /// </summary>
		public const int BREADTH_FIRST_SEARCH = 1;
		/// <summary>
		/// Holds the graph last given to Open().
		/// </summary>
		private Graph graph;
		private ArrayList visited;
		/// <summary>
		/// This is either a DFS or a BFS, or a filter wrapping one of them. Filters can be stacked,
		/// and dequeue order always comes from the innermost traversal.
		/// </summary>
		private Traversal q;
		/// <summary>
		/// Abstract class than provides algorithms for walking and
		/// enqueueing elements.
		/// </summary>
		abstract private class Traversal {
			/// <summary>
            /// Abstract method to enqueue the specified graph to the graph state.
            /// </summary>
            /// <param name="graph">Graph to enqueue.</param>
			public abstract void Enqueue(Graph graph);
		    /// <summary>
            /// Abstract method to dequeue first element of graph state.
            /// </summary>
            /// <returns>Fisr element of graph state.</returns>
			public abstract Graph Dequeue();
			/// <summary>
			/// Checks whether the element of the traversal state
			/// are empty
			/// </summary>
			/// <returns>True if the state is empty</returns>
			public abstract bool IsEmpty();
		}
		/// <summary>
        /// Breadth-first search algorithm implementation.
        /// </summary>
		private class BFS: Traversal {
			private Queue q;
			/// <summary>
            /// Creates new instance of breadth first search.
            /// </summary>
			public BFS() {
				q = new Queue();
			}
		    /// <summary>
            /// Enqueue the specified graph to the graph state (queue).
            /// </summary>
            /// <param name="graph">Graph element to enqueue.</param>
			public override void Enqueue(Graph graph) {
				q.Enqueue(graph);
			}
		    /// <summary>
            /// Dequeues a graph from queue (status).
            /// </summary>
            /// <returns>Graph object.</returns>
			public override Graph Dequeue() {
				return (Graph)q.Dequeue();
			}
			/// <summary>
			/// Checks whether the state is empty
			/// </summary>
			/// <returns>True if the state is empty</returns>
			public override bool IsEmpty() {
				return (q.Count == 0);
			}
		}

		/// <summary>
        /// Depth-first search algorithm.
        /// </summary>
		private class DFS: Traversal {
			private Stack q;
			/// <summary>
            /// Creates new instance of depth-first search.
            /// </summary>
			public DFS() {
				q = new Stack();
			}
			/// <summary>
            /// Enqueues a graph into a stack of graphs.
            /// </summary>
            /// <param name="graph"></param>
			public override void Enqueue(Graph graph) {
				q.Push(graph);
			}
		    /// <summary>
            /// Pops a graph from a stack of graphs.
            /// </summary>
            /// <returns>First element of stack.</returns>
			public override Graph Dequeue() {
				return (Graph)q.Pop();
			}
			/// <summary>
			/// Checks whether the state is empty
			/// </summary>
			/// <returns>True if the state is empty</returns>
			public override bool IsEmpty() {
				return (q.Count == 0);
			}
		}

		/// <summary>
        /// Changes the state of the graph iterator by enqueuing new elements.
        /// The Filter class defines a transition relationship between graph-iterator's
        /// states. Also Filter prohibits enqueue of elements.
        /// </summary>
		abstract private class Filter: Traversal {
			/// <summary>
			/// The traversal being wrapped. dequeue and isEmpty forward to it, so only enqueue
			/// differs from filter to filter.
			/// </summary>
			protected Traversal q;
			/// <summary>
            /// Creates new instance of a filter
            /// </summary>
            /// <param name="method"></param>
			public Filter(Traversal method) {
				q = method;
			}
		    /// <summary>
            /// Prohibits enqueueing by not qriting inside the function.
            /// </summary>
            /// <param name="graph">Graph to enqueue.</param>
			public override void Enqueue(Graph graph) {
				// prohibit
			}
		    /// <summary>
            /// Dequeues the first element.
            /// </summary>
            /// <returns>Fisr element.</returns>
			public override Graph Dequeue() {
				return q.Dequeue();
			}
			/// <summary>
			/// Checks whether the state is empty
			/// </summary>
			/// <returns>True if the state is empty</returns>
			public override bool IsEmpty() {
				return q.IsEmpty();
			}
		}

		/// <summary>
        /// Creates a graph from filtered elements.
        /// </summary>
		private class SectionFilter: Filter {
			private Section main_section;
			/// <summary>
            /// Creates new instance of Filter class.
            /// </summary>
            /// <param name="method"></param>
            /// <param name="condition"></param>
			public SectionFilter(Traversal method, Section condition): base(method) {
				SetCondition(condition);
			}
		    /// <summary>
            /// Enqueues a graph allowing only sections copped from the main sectin.
            /// </summary>
            /// <param name="graph"></param>
			public override void Enqueue(Graph graph) {
				// Vertices always pass. Edges pass only when they have no section or belong to
				// main_section. A rejected element is closed rather than left open.
				if( graph is Vertex
					|| ( graph.section == null
						  || graph.section == main_section
					)
				) {
					q.Enqueue(graph);
				} else {
					graph.Close();
				}
			}
		    /// <summary>
            /// Sets a condition to filter.
            /// </summary>
            /// <param name="condition"></param>
			public void SetCondition(Section condition) {
				main_section = condition;
			}
		}
		/// <summary>
		/// Limits a walk to a single line. Edges always pass, but a vertex with three or more
		/// connections (a fork) is closed and not entered, so the walk stops there.
		/// </summary>
		private class ForkFilter: Filter {
            /// <summary>
            /// Creates new instance of filter class and sets the method of searching.
            /// </summary>
            /// <param name="method"></param>
			public ForkFilter(Traversal method): base(method) {
			}
		    /// <summary>
            /// Enqueues the graph if it is under conditions filtered.
            /// </summary>
            /// <param name="graph"></param>
			public override void Enqueue(Graph graph) {
				if( graph is Edge
				    || ((Vertex)graph).connections.Count <= 2
					) {
					q.Enqueue(graph);
				} else {
					graph.Close();
				}
			}
		}

		/// <summary>
		/// Limits a walk to visible elements; hidden ones are closed and not entered.
		/// </summary>
		private class VisibleFilter: Filter {
			public VisibleFilter(Traversal method): base(method) {
			}

			public override void Enqueue(Graph graph) {
				if(graph.IsVisible())
					q.Enqueue(graph);
				else
					graph.Close();
			}
		}

		/// <summary>
        /// Creates new instance of GraphIterator class.
        /// </summary>
		public GraphIterator(): this(DEPTH_FIRST_SEARCH) {
		}
        /// <summary>
        /// Creates new instance of graph iterator and search method.
        /// </summary>
        /// <param name="method"></param>
		private GraphIterator(int method) {
			// This constructor is private and is only called with the two constants, so q is
			// always set.
			switch(method) {
				case DEPTH_FIRST_SEARCH:
					q = new DFS();
					break;
				case BREADTH_FIRST_SEARCH:
					q = new BFS();
					break;
			}
			visited = new ArrayList();
		}
        /// <summary>
        /// Confines the pahts of graph to line.
        /// </summary>
		public void ConfineToVisible() {
			q = new VisibleFilter(q);
		}

		public void ConfineToLine() {
			// Each call wraps the current traversal once more. For example, confineToLine followed
			// by confineTo gives a SectionFilter around a ForkFilter.
			q = new ForkFilter(q);
		}
        /// <summary>
        /// Cinfines paths of graph to section.
        /// </summary>
        /// <param name="section"></param>
		public void ConfineTo(Section section) {
			// When the outermost layer is already a SectionFilter, only its section is replaced
			// and no second filter is stacked.
			if(q is SectionFilter)
				((SectionFilter)q).SetCondition(section);
			else
				q = new SectionFilter(q, section);
		}
		/// <summary>
		/// Opens the iterator by opening the underlined
		/// graph, and sets the graph's first vertex in the
		/// traversal state
		/// </summary>
		/// <param name="graph">process graph</param>
		/// <returns>false when the filters reject the graph, so the walk is empty.</returns>
		public bool Open(Graph graph) {
            this.graph = graph;
			// Successors are queued only when their Open() returns true, which keeps an element
			// from being queued twice. The start graph is opened here for the same reason. It also
			// goes through the filters, so a rejected start is closed and the walk is empty.
			graph.Open();
			q.Enqueue(graph);
			return !q.IsEmpty();
		}
		/// <summary>
		/// Closes all visited elements, all elements
		/// already but not yet visited, and the
		/// underlined graph.
		/// </summary>
		public void Close() {
			// Both processed and still-queued elements are closed, so nothing opened during the
			// walk stays open.
			int i, n = visited.Count;
			for(i = 0; i < n; i++) {		// Closed visited
				((Graph)visited[i]).Close();
			}
			visited.Clear();

			while(!q.IsEmpty()) {			// Closed the stack
				q.Dequeue().Close();
			}
		}
		/// <summary>
		/// Returns the next element of the process graph. Adds
		/// appropiately the vertex's outgoing edges to the
		/// state queue.
		/// </summary>
		/// <returns>next graph</returns>
		public Graph Next() {
			Graph u = null;
			if(!q.IsEmpty()) {
				u = q.Dequeue();
				// Successors are queued before u is recorded as visited. A stack or a queue then
				// gives depth-first or breadth-first order.
				enqueueSuccessor(u);
				visited.Add(u);
			}
			return u;
		}
		/// <summary>
		/// Whether there are still more graph elements
		/// </summary>
		/// <returns>true if more graph elements</returns>
		public bool HasNext() {
			return !q.IsEmpty();
		}
		/// <summary>
		/// Run the graph iterator up to the last element.
		/// </summary>
		/// <returns>array of elements</returns>
		public ArrayList Run() {
			ArrayList elements = new ArrayList();
			// Stops at the first null from Next(), when the state is empty. The result is in visit
			// order, and Close() is still left to the caller.
			for(Graph e = Next(); e != null; e = Next()) {
				elements.Add(e);
			}
			return elements;
		}
		/// <summary>
		/// Run graph iterator to last element
		/// without storing the elements.
		/// </summary>
		public void RunQuiet() {
			for(Graph e = Next(); e != null; e = Next())
				{}
		}
		/// <summary>
		/// Function finds following adjacent elements of the
		/// graph direvtion by finding the vertex next to
		/// direction if direction is an edge.
		/// </summary>
		/// <param name="position">background graph element</param>
		/// <param name="direction">graph element</param>
		/// <returns>Vertex next to direction</returns>
		public Vertex NextVertex(Edge position, Vertex direction, Edge start = null) {
			Vertex element = null;
			int n = direction.connections.Count;
			
			// With one connection the vertex is a dead end, and with three or more it is a fork;
			// in both cases the walk stops at direction. With two connections the walk continues
			// only through an edge whose section type matches the current one, or where either
			// section is null, and never again through start, the edge the walk began on.
			switch(n) {
				case 1:		// force move
					element = direction;
					break;
				case 2:		// minimum vertex condition
					// Takes whichever of the two connections is not the edge the walk came from.
					Edge nextEdge = (Edge)direction.connections[0];
					if( nextEdge == position )
						nextEdge = (Edge)direction.connections[1];
					if(nextEdge != (start ?? position) && (nextEdge.section == null
					    || position.section == null
						|| nextEdge.section.Type == position.section.Type)
					) {
						element = NextVertex(direction, nextEdge, start ?? position);
					} else {
						element = direction;
					}
					break;
				default:
					element = direction;
					break;
			}
			return element;
		}
		/// <summary>
		/// Function finds following adjacent element of posistion
		/// by finding the vertex next to direction if invisible
		/// but goes beyblock through the end or the begin of
		/// the cycle if visible
		/// </summary>
		/// <param name="position">vertex</param>
		/// <param name="direction">edge of vertex</param>
		/// <returns>vertex</returns>
		public Vertex NextVertex(Vertex position, Edge direction, Edge start = null) {
			Vertex oppositeVertex = direction.Opposite(position);
			// A visible edge leads straight to its opposite vertex.
			if(direction.IsVisible())		// Directon Enabled
				return oppositeVertex;

			// Direction diabled
			Vertex adjacentVertex = NextVertex(direction, oppositeVertex, start);	// Direction next to end
			if(adjacentVertex == oppositeVertex)
				return position;		// no direction left
			else
				return adjacentVertex;
		}
		/// <summary>
		/// Returns -1 because the overall object
		/// is unknown because it depends on the algorithm state
		/// </summary>
		/// <returns>-1</returns>
		public int Size() {
			// Always -1, because the number of elements depends on the traversal and the filters.
			return -1;
		}
		/// <summary>
		/// Enqueues the state with the successors of a graph element.
		/// </summary>
		/// <param name="u">process element</param>
		private void enqueueSuccessor(Graph u) {
			if(u is Edge) {
				Edge edge = (Edge)u;
				if(edge.begin.Open())
					q.Enqueue(edge.begin);
				if(edge.end.Open())
					q.Enqueue(edge.end);
			} else {
				Vertex vertex = (Vertex)u;
				// Connections that are not Edge objects are ignored.
				for(int n = vertex.connections.Count, i = 0; i < n; i++) {
					object connection = vertex.connections[i];
					if(connection is Edge) {
						Edge edge = (Edge)connection;
						if(edge.Open())
							q.Enqueue(edge);
					}
				}
			}

		}
		/// <summary>
        /// Defines a depth-first graph iterator. A list "visited"
		/// accumulates elements that are processed, and removes
		/// elements (Graphs) that are scheduled to be process
		/// but have not been processed. The process algrotihm is
		/// depth-first.
        /// </summary>
        /// <returns></returns>
		public static GraphIterator DepthFirstSearch() {
		    return new GraphIterator(DEPTH_FIRST_SEARCH);
		}
        /// <summary>
        /// Defines a breadth-first graph iterator. A list "visited"
        /// accumulates elements that are processed, and removes
        /// elements (Graphs) that are scheduled to be process
        /// but have not been processed. The process algrotihm is
        /// breadth-first.
        /// </summary>
        /// <returns></returns>
		public static GraphIterator BreadthFirstSearch() {
		    return new GraphIterator(BREADTH_FIRST_SEARCH);
		}
	}
}
