using System;
using System.Collections;
using SyvoLia.Baseclasses;


namespace PelviNor
{

	/**
	 * A route is a path between two points in the graph. The route has a
	 * start point and an end point and a path consisting of connection objects,
	 * i.e. the route between two elements.
	 */
	public class Route {
		/// <summary>
		/// A path alternates vertex and edge; length is the sum of visible edge lengths or the end
		/// vertex weight.
		/// </summary>
		public Graph[] path;
		public Graph begin;
		public Graph end;
		public double length;

		public Graph[] Path {
			get { return path; }
		}

		public double Length {
			get { return length; }
		}

		/// <summary>
		/// queue is the search's open list sorted by weight, ascending; s records every enqueued
		/// vertex so close can clear their visited flags.
		/// </summary>
		private ArrayList queue;
		private ArrayList s;

		private Route() 
		{
			queue = new ArrayList();
			s = new ArrayList();
		}

		/**
		 * Creates a route object holding the given path, direction and checkpoint IDs.
		 * The route always starts with an edge and ends on a node.
		 */
		public Route (Graph[] path) {
			// An empty path throws at path[0]; edges that are not visible add nothing to the
			// length.
			int size = path.Length;
			this.path = path;
			this.begin = path[0];
			this.end = path[size - 1];
			this.length = 0;
			VectorTransforms math = VectorSpace.LinearAlgebra();

			for (int i=0; i<size; i++) 
			{
				if (path[i] is Edge) 
				{
					Edge e = (Edge)path[i];
					if (e.IsVisible()) 
					{
						length += math.Diff(e.begin.coord, e.end.coord);
					}
				}
			}
		}

		/**
		 * Creates a route from a Section of Graph objects. The route always starts
		 * with an edge and ends with a node.
		 */
		public Route(Section path) 
		{
			IList section_path = path.GetGraph();
			int size = section_path.Count;
			this.path = new Graph[size];
			for (int i=0; i<size; i++) 
			{
				this.path[i] = (Graph)section_path[i];
			}
			this.begin = this.path[0];
			this.end = this.path[size - 1];
			this.length = path.GetLength();
		}

		// <-------- QUEUE/SET METHODS -------->
		/**
		 * Inserts the given node to the queing list in growing order depending on the
		 * weight.
		 */
		private void Enqueue(Vertex v) 
		{
			int i = 0;
			// Linear insertion keeps the queue sorted; equal weights go behind existing ones, so
			// ties leave in arrival order.
			for (int j=queue.Count;
				i<j && v.weight>((Vertex)queue[i]).weight;
				i++) {}
			queue.Insert(i, v);
			s.Add(v);
		}

		/**
		 * Returns the head of the queing list.
		 */
		private Vertex Dequeue() 
		{
			Vertex head = (Vertex)queue[0];
			queue.RemoveAt(0);
			return head;
		}

		/**
		 * Sorts the given vertex into queu.
		 */
		private void sort(Vertex v) 
		{
			// Called after a weight drops, so the vertex only ever moves toward the front.
			int i = queue.IndexOf(v);
			int j = i;
			while (j > 0 && v.weight < ((Vertex)queue[j-1]).weight) 
			{
				queue[j] = queue[j-1];
				j--;
			}

			if (j < i)
				queue[j] = v;
		}

		private bool Empty() { return ((queue == null) || (queue.Count==0)); }

		/**
		 * Finalises the route.
		 */
		private void finalise(Vertex u) 
		{
			int size;
			int last;
			Graph[] path;
			// The queue is reused as scratch space to walk predecessors back to the start, then
			// reversed into path, so path runs start to end and length is the end vertex's weight.
			queue.Clear();
			queue.Add(u);
			Vertex v;
			Edge l;
			while (u.predecessor != null) 
			{
				v = (Vertex)u.predecessor;
				l = u.ConnectionTo(v);
				queue.Add(l);
				queue.Add(v);
				u = v;
			}
			size = queue.Count;
			int first = 0;
			last = size - 1;
			path = new Graph[size];
			for (int i=first, j=last; i<size; i++, j--) 
			{
				path[j] = (Graph)queue[i];
			}
			this.path = path;
			this.begin = path[first];
			this.end = path[last];
			this.length = ((Vertex)end).weight;
			// A finished route has no queue, so empty reports true for it.
			queue = null;
		}

		/**
		 * Close all nodes.
		 */
		private void Close() 
		{
			int len = s.Count;
			for (int i=0; i<len; i++) 
			{
				((Graph)s[i]).Close();
			}
			s = null;
		}

		/**
		 * Returns shortest path between two points in the region provided that the surrounding
		 * region outside the start point is treated as "unvisited" and unreachable
		 */
		public static Route ShortestPath (Vertex point1, Vertex point2) {
			Route route = new Route();
			Vertex u;
			u = point1;
			// Dijkstra search: the start is opened so it is not re-entered, and every vertex
			// opened is recorded in s and closed again on both exits.
			u.Open();
			u.weight = 0;
			u.predecessor = null;
			route.Enqueue(u);

			while (!route.Empty()) {
				u = route.Dequeue();
				if (u == point2) {
					route.Close();
					route.finalise(u);
					return route;
				}
				int connectionCount = u.connections.Count;
				for (int i=0; i<connectionCount; i++) 
				{  // <---- For each connecting edge
					Edge l = (Edge)u.connections[i];
					// With invisible_blocked set, edges that are not enabled are skipped;
					// otherwise every edge is followed.
					if (!invisible_blocked || l.IsEnabled()) 
					{
						Vertex v = l.Opposite(u);
						// Skipping the predecessor avoids relaxing straight back along the edge
						// just used.
						if (v != u.predecessor) 
						{
							double d = u.weight + l.Length;
							// The first visit sets the tentative weight; later visits only replace
							// it with a shorter distance and re-sort the queue.
							if (v.Open()) 
							{
								v.weight = d;
								v.predecessor = u;
								route.Enqueue(v);
							}	
							else if (d < v.weight) 
							{
								v.weight = d;
								v.predecessor = u;
								route.sort(v);
							}
						}
					}
				}
			}
			route.Close();
			return null;
		}

		/**
		 * Returns shortest path between the point provided and aany of the point in the area.
		 * The search stops when one of the points are met but uses a shortest weight algorithm
		 * to find the shortest route for the provided point.
		 * @param point start of the search, will check this point first
		 * @param area of points to check if point can be reached by
		 * @return a route to one of the points in area, or null if no route exists
		 */
		public static Route ShortestPath (Vertex point1, IList area2) {
			// An empty area returns null without opening the start vertex.
			if (area2.Count > 0)
			{
				Route route = new Route();
				Vertex u;
				u = point1;
				u.Open();
				u.weight = 0;
				u.predecessor = null;
				route.Enqueue(u);

				while (!route.Empty()) {
					u = route.Dequeue();
					// The first area vertex taken from the queue is the nearest one, since the
					// queue is in weight order.
					if (area2.Contains(u)) {
						route.Close();
						route.finalise(u);
						return route;
					}
					for (int i=0, j=u.connections.Count; i<j; i++) 
					{  // <---- For each connecting edge
						Edge l = (Edge)u.connections[i];
						if (!invisible_blocked || l.IsEnabled()) 
						{
							Vertex v = l.Opposite(u);
							if (v != u.predecessor) 
							{
								double d = u.weight + l.Length;
								if (v.Open()) 
								{
									v.weight = d;
									v.predecessor = u;
									route.Enqueue(v);
								}	
								else if (d < v.weight) 
								{
									v.weight = d;
									v.predecessor = u;
									route.sort(v);
								}
							}
						}
					}
				}
				route.Close();
			}
			return null;
		}

		/**
		 * Returns all paths between two points in the region provided that the surrounding
		 * region outside the start point is treated as "unvisited" and unreachable
		 */
		public static Route[] AllPath (Vertex point1, Vertex point2) 
		{
			// The start is opened here and stays marked; the recursive search does not reopen it.
			Vertex v = point1;
			v.weight = 0;
			v.predecessor = null;
			v.Open();
			ArrayList routes = new ArrayList();
			// Memory is sampled during the recursive search so it can stop before exhausting
			// memory.
			attachMonitor(true);
			AllPath(point1, new TargetPoint(point2), routes);
			attachMonitor(false);
			int len = routes.Count;
			if (len > 0) 
			{
				Route[] result = new Route[len];
				for (int i=0; i<len; i++) 
				{
					result[i] = (Route)routes[i];
				}
				return result;
			}
			return null;
		}

		public static Route[] AllPath (Vertex point1, ArrayList area2) 
		{
			Vertex v = point1;
			v.weight = 0;
			v.predecessor = null;
			v.Open();
			ArrayList routes = new ArrayList();
			attachMonitor(true);
			AllPath(point1, new TargetArea(area2), routes);
			attachMonitor(false);
			int len = routes.Count;
			if (len > 0) 
			{
				Route[] result = new Route[len];
				for (int i=0; i<len; i++) 
				{
					result[i] = (Route)routes[i];
				}
				return result;
			}
			return null;
		}

		private static void AllPath (Vertex point1, Target target2, ArrayList routes) 
		{
			if (monitor != null) 
			{
				float nextValue = monitor.NextValue();
				// Below 20 MB free, vertices of found routes are closed and the search aborts with
				// an exception.
				if (nextValue < 20.0) 
				{
					int len = routes.Count;
					for (int i=0; i<len; i++) 
					{
						Graph[] path = ((Route)routes[i]).path;
						foreach (Graph item in path) 
						{
							item.Close();
						}
					}
					attachMonitor(false);
					throw new Exception("Warning! Low memory.");
				}
				else if (routes.Count % 1000 == 0) 
				{
					System.Console.WriteLine("Memory: " + nextValue + "mb free");
				}
			}
			Route route = new Route();
			bool found = false;
			Vertex u;
			u = point1;
			route.Enqueue(u);
			while (!route.Empty()) 
			{
				u = route.Dequeue();
				if (target2.TargetReached(u)) 
				{
					found = true;
					route.Close();
					route.finalise(u);
					routes.Add(route);
				}
				else 
				{
					int connectionCount = u.connections.Count;
					for (int i=0; i<connectionCount; i++) 
					{	// <---- For each connecting edge
						Edge l = (Edge)u.connections[i];
						if (!invisible_blocked || l.IsEnabled()) 
						{
							Vertex v = l.Opposite(u);
							if (v != u.predecessor) 
							{
								double d = u.weight + l.Length;
								if (v.Open()) 
								{
									v.weight = d;
									v.predecessor = u;
									route.Enqueue(v);
								}	
								else if (d < v.weight) 
								{
									v.weight = d;
									v.predecessor = u;
									route.sort(v);
								}
							}
						}
					}
				}
			}
			// Vertices along the found route are opened, then each is closed again while walking
			// back; at the start and at each vertex with more than two connections, each unvisited
			// neighbour restarts a search, so different routes branch there.
			if (found) 
			{
				u = (Vertex)route.end;
				u.Open();
				while (u != point1) 
				{
					u = (Vertex)u.predecessor;
					u.Open();
				}
				//--------------- Closing the final route (but leaving the last vertex closed)
				u = (Vertex)route.end;
				u.Close();
				while (u != point1) 
				{
					Vertex prev = u;
					u = (Vertex)u.predecessor;
					int intersection = u.connections.Count; // Number of connections
					// must be 2 to go back on the route (no junctions)
					if (intersection > 2 || u == point1) 
					{
						for (int i=0; i<intersection; i++) 
						{
							Edge l = (Edge)u.connections[i];
							//------ If invisible are blocked and the edge is invisible then skip
							if (!invisible_blocked || l.IsEnabled()) 
							{
								//------ Find vertex at other end of current edge from the "route"
								Vertex v = l.Opposite(u);
								//------ Reset route with new destination or start route if open
								if (v!=prev && v.Open()) 
								{
									v.predecessor = u;
									Route.AllPath(v, target2, routes);
								}
							}
						}
					}
					u.Close();
				}
			}
			else 
			{
				route.Close();
			}
		}


		/*
		* Used for monitoring how much memory is used when doing allPath
		*/
		public static System.Diagnostics.PerformanceCounter monitor;

		/*
		* When set, edges that are not enabled are not traversed
		*/
		public static bool invisible_blocked = false;

		public static bool InvisibleBlocked {
			get { return invisible_blocked; }
			set { invisible_blocked = value; }
		}

		/// <summary>
		/// Any earlier counter is always closed; if creating a new one fails, the search runs
		/// without memory checks.
		/// </summary>
		private static void attachMonitor (bool attach) 
		{
			if (monitor != null) 
			{
				monitor.Close();
			}
			if (attach) 
			{
				try 
				{
					monitor = new System.Diagnostics.PerformanceCounter("Memory","Available MBytes");
				}
				catch (Exception e) 
				{
					System.Console.WriteLine("Unable to create a memory "
						+ "performance counter. Reason: " + e.Message);
				}
			}
		}

		/**
		 *	@param path List of all vertices that has been affected before in this sequance
		 */
		public static ArrayList FloodPath (ArrayList path, ArrayList border) 
		{
			// Path elements are opened first so the fills stop at them; each unvisited, usable
			// edge leaving a non-border path vertex starts a depth-first fill that gives one
			// region.
			ArrayList sections = new ArrayList();
			int path_size = path.Count;
			for (int i=0; i<path_size; i++) 
			{
				((Graph)path[i]).Open();
			}
			for (int i=0; i<path_size; i++) 
			{
				Graph element = (Graph)path[i];
				if (element is Vertex) 
				{
					Vertex v = (Vertex)element;
					int connection = v.connections.Count;
					if (!border.Contains(v)) 
					{
						for (int j=0; j<connection; j++) 
						{
							Edge l = (Edge)v.connections[j];
							if (l.Open()) 
							{
								if (!invisible_blocked || l.IsEnabled()) 
								{

									GraphIterator route = GraphIterator.DepthFirstSearch();
									route.Open(l);
									ArrayList sec = route.Run();
									sections.Add(sec);
								}
								else 
								{
									l.Close();
								}
							}
						}
					}
				}
			}
			// All flags set here are cleared before returning, so the graph is unvisited again.
			for (int i=0; i<path_size; i++) 
			{
				((Graph)path[i]).Close();
			}
			path_size = sections.Count;
			for (int i=0; i<path_size; i++) 
			{
				ArrayList sec = (ArrayList)sections[i];
				for (int j=0; j<sec.Count; j++) 
				{
					((Graph)sec[j]).Close();
				}
			}
			return sections;
		}

		/**
		 * The user can specify a number of different search criterias
		 */
		private interface Target {
			bool TargetReached(Vertex target);
		}

		/**
		 * Use a equals comparison method in order to define successstate
		 */
		private class TargetPoint : Target {
			private Vertex target;

			public TargetPoint(Vertex point) 
			{
				target = point;
			}

			public bool TargetReached(Vertex point) 
			{
				return (target == point);
			}
		}

		/**
		 * Use a {@link ArrayList} to define the successstate
		 */
		private class TargetArea : Target {
			private IList target;

			public TargetArea(IList area) 
			{
				target = area;
			}

			public bool TargetReached(Vertex point) {
				return (target.Contains(point));
			}
		}


	}
}
