/*
 * Tracks the digging of one development route as two chains alternating vertex, edge, vertex: the
 * planned section holds what remains, the completed section what has been dug, and the last vertex
 * of completed is also the first of planned. Plan seeds completed with the entry vertex, Excavate
 * moves the face forward by a distance, Excavated restarts from the entry and advances a total
 * distance, and Complete moves everything left. A partly dug edge is held in ongoing and split at
 * the face by a temporary vertex and two half edges, which RemoveVirtual undoes before each
 * further move.
 */
using System;
using PelviNor;
using SyvoLia.Baseclasses;

namespace DriveDevelopment
{
    public class Development
    {
        /// <summary>
        /// Ratio stored by SetScale.
        /// </summary>
        public double MiningScale;

        private Section planned;
        private Section completed;
        /// <summary>
        /// Edge being dug: taken off planned but not yet added to completed; null between edges.
        /// </summary>
        private Edge ongoing;

        /// <summary>
        /// Length of ongoing and the part of it still to dig; remaining falls with each advance and
        /// carries over between calls.
        /// </summary>
        private double blockLength;
        private double remaining;

        private VectorTransforms math;

        public Development(Section planned, Section completed)
        {
            this.planned = planned;
            this.completed = completed;
            math = VectorSpace.LinearAlgebra();
        }

        public Section GetPlanned()
        {
            return planned;
        }

        public Section GetCompleted()
        {
            return completed;
        }

        /// <summary>
        /// While an edge is partly dug this is the temporary vertex.
        /// </summary>
        public Vertex GetFace()
        {
            return completed.GetLastVertex(); 
        }

        public void SetScale(double shotModifier)
        {
            MiningScale = shotModifier;
        }

        /// <summary>
        /// Seeds an empty completed chain with the entry vertex after trying to align planned to
        /// it; an unaligned section is reported but still seeded. Returns false and changes nothing
        /// once digging has begun.
        /// </summary>
        public bool Plan(Vertex entry)
        {
            GraphList completedGraph = completed.GetGraph();

            if (completedGraph.Count == 0)
            {
                if (!planned.Align(entry))
                {
                    Console.WriteLine("Development.plan( " + entry.Handle + " ): Section is unaligned.");
                }
                completedGraph.Add(entry);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the face forward by the given distance. With no ongoing edge the next planned edge
        /// is taken; false is returned only when planned has no edge left. Example: an edge of
        /// length 10 dug by 4 leaves remaining 6 and a temporary vertex at covered part 0.4; a
        /// later call of 7 takes the edge whole and digs 1 into the next edge.
        /// </summary>
        public bool Excavate(double advance)
        {
            GraphList currentGraph = completed.GetGraph();
            GraphList futureGraph = planned.GetGraph();

            if (ongoing == null)
            {
                // More than one item means at least vertex, edge and vertex remain.
                if (futureGraph.Count > 1)
                {
                    ongoing = PopFirst(futureGraph);
                    blockLength = ongoing.Length;
                    remaining = blockLength;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Puts the whole edge back before the new face point is placed.
                RemoveVirtual();
            }

            if (advance < remaining)
            {
                remaining = remaining - advance;
                double coveredPart = (blockLength - remaining) / blockLength;

                double[] mPos;
                Vertex finalPoint = (Vertex) currentGraph[currentGraph.Count - 1];
                // Edges can point either way, so the face-side end is passed first to CentrePoint.
                if (finalPoint == ongoing.Begin)
                {
                    mPos = math.CentrePoint(ongoing.Begin.Coord,
                                            ongoing.End.Coord,
                                            coveredPart);
                }
                else
                {
                    mPos = math.CentrePoint(ongoing.End.Coord,
                                            ongoing.Begin.Coord,
                                            coveredPart);
                }
                InsertVirtual(new Vertex(mPos));
            }
            else
            {
                PushLast(currentGraph, ongoing);
                ongoing = null;

                // Overshoot carries into the next edge by recursion; an exact advance stops on the
                // vertex.
                if (advance > remaining)
                {
                    return Excavate(advance - remaining);
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the face at a total advance from the entry: any split is undone, the ongoing edge
        /// goes back to planned, everything dug except the entry moves back in front of planned,
        /// and Excavate runs from there. Returns false if either chain is empty.
        /// </summary>
        public bool Excavated(double advanced)
        {
            GraphList currentGraph = completed.GetGraph();
            GraphList futureGraph = planned.GetGraph();

            if (currentGraph.Count == 0)
            {
                return false;
            }
            if (futureGraph.Count == 0)
            {
                return false;
            }

            if (ongoing != null)
            {
                RemoveVirtual();
                PushFirst(futureGraph, ongoing);
                ongoing = null;
            }

            int count = currentGraph.Count;
            if (count > 1)
            {
                // The last dug vertex is already planned's first, so it is dropped before
                // prepending; with v0, e0, v1 dug, planned becomes v0, e0, v1 and its old items,
                // and completed keeps only v0.
                currentGraph.RemoveAt(count - 1);
                futureGraph.InsertRange(0, currentGraph);
                currentGraph.RemoveRange(1, count - 2);
            }

            return Excavate(advanced);
        }

        /// <summary>
        /// Finishes any ongoing edge, then appends the rest of planned. Planned's first vertex is
        /// copied only into an empty completed chain, since otherwise it already ends it. Returns
        /// false if planned was empty.
        /// </summary>
        public bool Complete()
        {
            GraphList currentGraph = completed.GetGraph();
            GraphList futureGraph = planned.GetGraph();

            if (ongoing != null)
            {
                RemoveVirtual();
                PushLast(currentGraph, ongoing);
                ongoing = null;
            }

            int count = futureGraph.Count;

            if (count > 0)
            {
                if (currentGraph.Count <= 0) {
                    currentGraph.Add (futureGraph[0]);
                }

                for( int i = 1; i < count; i++)
                {
                    currentGraph.Add (futureGraph[i]);
                }
                futureGraph.Clear();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Splits ongoing at v: two half edges take its layer and section and replace it in both
        /// end vertices' connections; the face-side half ends completed and the other half starts
        /// planned, so v is shared by both.
        /// </summary>
        private void InsertVirtual(Vertex v)
        {
            GraphList currentGraph = completed.GetGraph();
            GraphList futureGraph = planned.GetGraph();

            Edge eb = new Edge(ongoing.Begin, v);
            Edge ee = new Edge(v, ongoing.End);

            v.Connections.Add(eb);
            v.Connections.Add(ee);

            /* Remove virtual Edge from connections */
            ongoing.Begin.Connections.Remove(ongoing);
            ongoing.Begin.Connections.Add(eb);
            ongoing.End.Connections.Remove(ongoing);
            ongoing.End.Connections.Add(ee);

            /* Clone virtuals parameters */
            eb.Layer = ongoing.Layer;
            ee.Layer = ongoing.Layer;

            eb.Section = ongoing.Section;
            v.Section = ongoing.Section;
            ee.Section = ongoing.Section;

            Vertex finalPoint = (Vertex) currentGraph[currentGraph.Count - 1];
            if (finalPoint == ongoing.Begin)
            {
                PushLast(currentGraph, eb);
                PushFirst(futureGraph, ee);
            }
            else
            {
                PushLast(currentGraph, ee);
                PushFirst(futureGraph, eb);
            }
        }

        /// <summary>
        /// Undoes InsertVirtual: the half edges are popped off both chains and the end vertices get
        /// ongoing back. The halves are swapped when the face lies at ongoing.End, so each is
        /// removed from the vertex it touches.
        /// </summary>
        private void RemoveVirtual()
        {
            GraphList currentGraph = completed.GetGraph();
            GraphList futureGraph = planned.GetGraph();

            Edge epb = PopLast(currentGraph);
            Edge epe = PopFirst(futureGraph);

            Vertex finalPoint = (Vertex) currentGraph[currentGraph.Count - 1];
            if (finalPoint != ongoing.Begin)
            {
                Edge eb;
                eb = epb; epb = epe; epe = eb;
            }
            ongoing.Begin.Connections.Remove(epb);
            ongoing.Begin.Connections.Add(ongoing);
            ongoing.End.Connections.Remove(epe);
            ongoing.End.Connections.Add(ongoing);
        }

        /// <summary>
        /// Prepends e and then the end of e opposite the current first vertex, keeping the chain
        /// linked; the list must not be empty.
        /// </summary>
        private void PushFirst(GraphList mine, Edge e)
        {
            Vertex u = (Vertex) mine[0];
            mine.Insert(0, e);

            if (u == e.Begin)
            {
                mine.Insert(0, e.End);
            }
            else
            {
                mine.Insert(0, e.Begin);
            }
        }

        /// <summary>
        /// Drops the first vertex and returns the edge after it, leaving the next vertex in front.
        /// </summary>
        private Edge PopFirst(GraphList mine)
        {
            mine.RemoveAt(0);
            Edge result = (Edge) mine[0];
            mine.RemoveAt(0);
            return result;
        }

        /// <summary>
        /// Same as PushFirst, at the end of the chain.
        /// </summary>
        private void PushLast(GraphList mine, Edge e)
        {
            Vertex u = (Vertex) mine[mine.Count - 1];
            mine.Add(e);

            if (u == e.Begin)
            {
                mine.Add(e.End);
            }
            else
            {
                mine.Add(e.Begin);
            }
        }

        /// <summary>
        /// Drops the last vertex and returns the edge before it, e.g. v0, e0, v1 gives e0 and
        /// leaves v0.
        /// </summary>
        private Edge PopLast(GraphList mine)
        {
            int lastIndex = mine.Count - 1;
            mine.RemoveAt(lastIndex);
            Edge result = (Edge) mine[lastIndex - 1];
            mine.RemoveAt(lastIndex - 1);
            return result;
        }
    }
}
