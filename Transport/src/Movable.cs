/*
 * Moves a MovingObject along a graph, either on a route or on a random walk. A route's Path holds
 * vertices at even indices, with the element between each pair of vertices at the odd index in
 * between. SetPosition sets the vertex the object starts from and the vertex it heads for. It also
 * stores the segment length in block and writes the pitch and heading angles into the transform.
 * Slot 3 of the transform holds how far the object has gone along the current segment. Init builds
 * or reuses a route, Travel uses up distance one segment at a time, and Wander needs a heading set
 * first by Align or SetPosition.
 */
using System;
using PelviNor;
using SyvoLia.Baseclasses;

namespace Transport {
    public class Movable {
        /// <summary>
        /// Length of the current segment from the start vertex to direction, set by SetPosition;
        /// block minus transform[3] is the distance left on the segment.
        /// </summary>
        private double block;
        private VectorTransforms math;
        private MovingObject movingObject;
        private Route route;

        // the index of the target of the route, i.e. route.Path[directionIndex] is the vertex the Movable is heading for
        private int directionIndex;
        /// <summary>
        /// Total distance passed to the last public Travel call, so the next call moves only by the
        /// difference.
        /// </summary>
        private double coveredDistance;
        /// <summary>
        /// Vertex the object heads for; Travel and Wander use it as the start of the next segment.
        /// </summary>
        private Vertex direction;

        public Movable(MovingObject movingObject) {
            block = 0.0;
            math = VectorSpace.LinearAlgebra();
            this.movingObject = movingObject;
        }

        /// <summary>
        /// Keeps the current heading, or if none is set heads for the far end of a random
        /// connection of the current vertex; progress on the segment goes back to zero.
        /// </summary>
        public void Align() {
            Vertex origin = movingObject.GetSpace().GetPosition();
            Vertex destination = direction;
            if(destination == null) {
                int index = new Random().Next(origin.Connections.Count);
                Edge e = (Edge)origin.Connections[index];
                destination = e.Begin;
                if(destination == origin) destination = e.End;
            }
            this.SetPosition(origin, destination, 0.0);
        }

        public void Init(Vertex origin, Vertex destination) {
            route = Route.ShortestPath(origin, destination);
            if(route == null) {
                Console.WriteLine("Unable to find a path leading from " + origin.Handle + " to " + destination.Handle + ".");
                this.ReachDestination(origin);
            } else {
                // A path shorter than three elements holds only the origin vertex, so the object
                // is placed there and no route is kept.
                if(route.Path.Length < 3) {
                    this.ReachDestination(origin);
                    route = null;
                } else {
                    // Skips vertices reached through elements that are not visible; with Path[1]
                    // visible the index is 2.
                    directionIndex = this.NextVertexOnRoute(0);
                    if(directionIndex > route.Path.Length) directionIndex = 2;
                    this.SetPosition(origin, (Vertex)route.Path[directionIndex], 0.0);
                    coveredDistance = 0.0;
                }
            }
        }

        public void Init(Graph[] path) {
            route = new Route(path);
        }

        public void Init(Vertex origin, Section restricted) {
            GraphList path = restricted.GetGraph();
            int count = path.Count;
            // Sections of fewer than three elements only set the pitch: 0 for vertical sections
            // and 90 for horizontal ones.
            if(count < 3) {
                switch(restricted.Type) {
                    case SectionType.VERTICAL:
                        movingObject.GetSpace().GetTransform()[0] = 0.0;
                        break;
                    case SectionType.HORIZONTAL:
                        movingObject.GetSpace().GetTransform()[0] = 90.0;
                        break;
                }
            } else {
                Graph[] sectionPath = new Graph[count];
                // The section's element list is reversed when it does not begin at origin, so a
                // section that ends at origin is walked away from it.
                if((object)path[0] == (object)origin) {
                    for(int i = 0; i < count; i++)
                        sectionPath[i] = path[i];
                } else {
                    for(int i = 0; i < count; i++)
                        sectionPath[i] = path[count - 1 - i];
                }

                // An existing route with the same length and the same endpoints is kept, so
                // repeated calls for one section do not rebuild it.
                if(route == null || route.Path.Length != sectionPath.Length || route.Path[0] != sectionPath[0] ||
                    route.Path[count - 1] != sectionPath[count - 1])
                    route = new Route(sectionPath);
                directionIndex = this.NextVertexOnRoute(0);
                if(directionIndex > route.Path.Length) directionIndex = 2;
                this.SetPosition(origin, (Vertex)route.Path[directionIndex], 0.0);
                coveredDistance = 0.0;
            }
        }

        /// <summary>
        /// distance is the total distance since the route began; calls with 5 and then 12 move 5
        /// and then 7. A new origin or destination restarts the route and resets coveredDistance.
        /// </summary>
        public bool Travel(Vertex origin, Vertex destination, double distance) {
            bool result = false;

            if(this.RouteChanged(origin, destination)) this.Init(origin, destination);
            if(route != null) {
                result = this.Travel(distance - coveredDistance);
                coveredDistance = distance;
            }
            return result;
        }

        /// <summary>
        /// With block 10, transform[3] 4 and distance 9, stay is 6, so the object passes direction
        /// onto a new segment and wanders the remaining 3 recursively.
        /// </summary>
        public bool Wander(double distance) {
            VectorSpace space = movingObject.GetSpace();
            Vertex here = space.GetPosition();
            double[] t = space.GetTransform();
            double c = t[3];
            double stay = this.block - c;
            if(distance < stay) {
                space.SetPosition(c + distance);
                return true;
            }

            Vertex distination = null;
            int connections = direction.Connections.Count;

            // One connection is a dead end, so the object turns back to here. With two connections
            // it leaves through the one that does not touch here. With more it draws random
            // connections until one does not lead back to here.
            switch(connections) {
                case 1:
                    distination = here;
                    break;
                case 2:
                    Edge exit = (Edge)direction.Connections[0];

                    if(exit.Begin == here || exit.End == here)
                        exit = (Edge)direction.Connections[1];

                    distination = exit.Begin;

                    if(distination == direction)
                        distination = exit.End;
                    break;
                default:
                    Random r = new Random();
                    Edge e = null;
                    while(e == null) {
                        e = (Edge)direction.Connections[r.Next(connections)];
                        if(e.Begin == here || e.End == here) e = null;
                    }

                    distination = e.Begin;

                    if(distination == direction)
                        distination = e.End;
                    break;
            }

            this.SetPosition(direction, distination, 0.0);
            return this.Wander(distance - stay);
        }

        /// <summary>
        /// Needs a route; jumps straight to its last vertex.
        /// </summary>
        public void ReachDestination() {
            this.ReachDestination((Vertex)route.Path[route.Path.Length - 1]);
        }

        /// <summary>
        /// Places the object on the vertex with no progress along a segment; direction and block
        /// stay as they were.
        /// </summary>
        public void ReachDestination(Vertex destination) {
            VectorSpace space = movingObject.GetSpace();
            space.SetPosition(destination);
            space.SetPosition(0.0);
        }

        public void ReachDestination(Vertex origin, Vertex destination) {
            if(this.RouteChanged(origin, destination)) this.Init(origin, destination);
            if(route != null) this.ReachDestination();
        }

        /// <summary>
        /// Pitch is 90 minus the angle to the Z axis, and heading is the angle from the X axis in
        /// the XY plane, from 0 to 360. For a vector (0,-1,0) the angle to X is 90, so the heading
        /// becomes 270. A zero-length segment leaves both angles as they were.
        /// </summary>
        public void SetPosition(Vertex basePos, Vertex direction, double distance) {
            this.direction = direction;
            VectorSpace space = movingObject.GetSpace();
            space.SetPosition(basePos);
            double[] transform = space.GetTransform();
            transform[3] = distance;
            double[] vector = math.Sub(direction.Coord, basePos.Coord);
            block = math.Abs(vector);
            if(block <= Coordinate.Tolerance) return;
            double[] xy = new double[] { vector[0], vector[1], 0.0 };
            transform[0] = 90.0 - math.Degree(math.Angle(vector, VectorSpace.ZAxis));
            transform[1] = math.Degree(math.Angle(xy, VectorSpace.XAxis));
            if(vector[1] < 0.0) transform[1] = 360.0 - transform[1];
        }

        /// <summary>
        /// If the distance fits on the segment it advances; otherwise it moves on to the next
        /// reachable vertex and recurses with what is left. Past the last vertex, stay is set to
        /// distance, so the recursion receives zero.
        /// </summary>
        private bool Travel(double distance) {
            VectorSpace space = movingObject.GetSpace();
            Vertex here = space.GetPosition();
            double[] t = space.GetTransform();
            double c = t[3];
            double stay = this.block - c;
            if(distance <= stay) {
                space.SetPosition(c + distance);
                return true;
            }

            Vertex distination = null;
            int next = this.NextVertexOnRoute(directionIndex);
            if(next < route.Path.Length) {
                distination = (Vertex)route.Path[next];
            } else {
                distination = (Vertex)route.Path[route.Path.Length - 1];
                stay = distance;
            }

            this.SetPosition(direction, distination, 0.0);
            directionIndex = next;
            return this.Travel(distance - stay);
        }

        /// <summary>
        /// Compares endpoints by reference, so distinct but equal vertex objects count as a change.
        /// </summary>
        private bool RouteChanged(Vertex origin, Vertex destination) {
            return route == null ? true :
                (object)origin != (object)route.Path[0] || (object)destination != (object)route.Path[route.Path.Length - 1];
        }

        /// <summary>
        /// Steps two elements at a time, from vertex to vertex, and goes on while the element
        /// between is not visible; the result may reach or pass Path.Length.
        /// </summary>
        private int NextVertexOnRoute(int currentVertexIndex) {
            int nextVertexIndex = currentVertexIndex + 2;
            return nextVertexIndex >= route.Path.Length || route.Path[nextVertexIndex - 1].IsVisible() ?
                nextVertexIndex : this.NextVertexOnRoute(nextVertexIndex);
        }

        public MovingObject Vehicle {
            get { return movingObject; }
        }
    }
}
