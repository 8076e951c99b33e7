/*
 * Editing commands on the scene's graph of vertices, edges and sections: joining nearby loose ends
 * and merging duplicate intersections, counting elements and connected parts, two-click shortest
 * paths, moving stations, rubber-band selection, drawing single lines, and building sections from
 * marked boundary vertices. Most interactive commands come in Begin/Follow/End groups that share
 * state between calls. `this.vertices` is the shared working list, holding boundary markers, a
 * path start, a station's position or temporary footpoints, and BeginBoundary creates or empties
 * it. `toCreate` carries the section or station being built or moved from one call to the next,
 * and `mouseTracker` carries the drag rectangle.
 */
using SyvoLia.Baseclasses;

namespace PelviNor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    using SyvoLia.Baseclasses;

    public partial class CommandHandler
    {
        /// <summary>Connect loose ends when their distance is less than the given tolerance.</summary>
        /// <param name="graph">Total set of vertices and edges to examine for loose ends.</param>
        public void Attach2(GraphList graph)
        {
            // The tolerances come from static settings on Coordinate. A negative horizontal
            // tolerance turns the whole method off, including the intersection merge further down.
            // A zero tolerance still runs both passes.
            double tolerance = Coordinate.Tolerance;
            double verticalTolerance = Coordinate.VerticalTolerance;
            if (tolerance < 0)
            {
                return;
            }

            // Only the detailed-sectioning branch uses this, to project a loose end onto nearby
            // edges.
            VectorTransforms linear = VectorSpace.LinearAlgebra();
            ElementList currentList = new ElementList(graph);
            // The inner loop starts at i + 1, so each pair of vertices in this array is looked at
            // once, with the earlier vertex acting as firstLooseEnd.
            List<Vertex> vertexArray = SortedVertexArray(currentList);

            int numVertices = vertexArray.Count;
            int count = 0;
            Vertex firstLooseEnd;
            Vertex secondLooseEnd;
            for (int i = 0; i < numVertices; i++)
            {
                firstLooseEnd = vertexArray[i];
                if (firstLooseEnd.Open())
                {
                    for (int j = i + 1; j < numVertices; j++)
                    {
                        secondLooseEnd = vertexArray[j];
                        if (secondLooseEnd.Open())
                        {
                            // The candidate is closed before the tests. It is opened again only
                            // when an invisible edge already joins the pair, or when a new
                            // connector is made to it, so only those cases leave it available to
                            // later outer vertices.
                            secondLooseEnd.Close();
                            // An existing edge between the two means no connector is added,
                            // whatever their distance.
                            if (firstLooseEnd.ConnectsTo(secondLooseEnd))
                            {
                                // if there is an existing edge
                                if (!firstLooseEnd.ConnectionTo(secondLooseEnd).IsVisible())
                                {
                                    // if some sectioning reason has disabled the edge
                                    // we open for connections through and past secondLooseEnd
                                    secondLooseEnd.Open();
                                }
                            }
                            else if (firstLooseEnd.CloserThan(tolerance, verticalTolerance, secondLooseEnd))
                            {
                                // The connector joins the section of the candidate's first
                                // connection. The candidate therefore needs at least one
                                // connection, and that connection must be an Edge.
                                Edge newEdge = CreateConnection(firstLooseEnd, secondLooseEnd);
                                ++count;
                                ((Edge)secondLooseEnd.Connections[0]).Section.AddGraphElement(newEdge);
                                // Connectors from this branch go into the scene graph, while the
                                // detailed branch below adds its connectors to the examined graph.
                                this.sceneGraph.AddGraph(newEdge);
                                secondLooseEnd.Open();
                            }
                        }
                    }

                    // Detailed sectioning also connects the loose end to the interior of nearby
                    // visible edges, not only to other vertices.
                    if (this.detailedSectioning)
                    {
                        for (int j = 0, edgeCount = graph.Count; j < edgeCount; j++)
                        {
                            if (graph[j] is Edge)
                            {
                                Edge edge = (Edge)graph[j];
                                // An edge qualifies only if it is visible, is not already
                                // connected to the loose end, and lies within the horizontal
                                // tolerance.
                                if (edge.IsVisible() && !firstLooseEnd.ConnectsTo(edge) && firstLooseEnd.CloserThan(tolerance, edge))
                                {
                                    // The loose end's coordinate is projected onto the line
                                    // through the edge's two ends. A null result produces no
                                    // footpoint.
                                    double[] footpoint = linear.Project(firstLooseEnd.Coord, edge.Begin.Coord, edge.End.Coord);
                                    if (footpoint != null)
                                    {
                                        // Footpoints are collected in the shared working list. The
                                        // loop below treats every entry of that list as a
                                        // footpoint, so the list is expected to hold only these
                                        // new vertices at this point.
                                        this.vertices.Add(this.CreateVertex(footpoint, edge));
                                    }
                                }
                            }
                        }

                        for (int j = 0; j < this.vertices.Count; j++)
                        {
                            secondLooseEnd = (Vertex)this.vertices[j];
                            // The edge is broken at the footpoint first, so the connector ends at
                            // a real vertex on that edge.
                            this.BreakLineAt(secondLooseEnd);
                            Edge newEdge = this.CreateConnection(secondLooseEnd, firstLooseEnd);
                            ++count;
                            ((Edge)firstLooseEnd.Connections[0]).Section.AddGraphElement(newEdge);
                            graph.Add(newEdge);

                            // This scan leaves out the last connection. Each invisible edge at the
                            // loose end is re-attached to the footpoint, and it is taken out of
                            // its section before Replace and put back afterwards so the section
                            // stores it with its new ends. Decrementing k makes the same index be
                            // read again after a replacement.
                            for (int k = 0; k < firstLooseEnd.Connections.Count - 1; k++)
                            {
                                Edge edge = (Edge)firstLooseEnd.Connections[k];
                                if (!edge.IsVisible())
                                {
                                    Section section = edge.Section;
                                    section.RemoveGraphElement(edge);
                                    edge.Replace(firstLooseEnd, secondLooseEnd);
                                    section.AddGraphElement(edge);
                                    k--;
                                }
                            }
                        }

                        // The footpoints have served their purpose, so the shared list is emptied
                        // before the next outer vertex.
                        this.vertices.Clear();
                    }
                }

                firstLooseEnd.Close();
            }

            // The count includes connectors from both the vertex-to-vertex branch and the detailed
            // footpoint branch.
            Console.WriteLine("Used " + count + " connectors to attach loose ends within " + tolerance + " meters.");

            // loose intersections are intersections (or vertices) with duplicates
            // if two adjoining intersections are closer than the tolerance, then
            // remove the shortest edge between them and merge the intersections
            vertexArray = SortedVertexArray(currentList);
            // The array is sorted again because the first pass added connectors and vertices. The
            // count restarts for the merge report.
            numVertices = vertexArray.Count;
            count = 0;
            for (int i = 0; i < numVertices; i++)
            {
                // old endpoints and old intersections are reevaluated.
                firstLooseEnd = vertexArray[i];

                // Only open intersections can absorb a neighbour in this pass.
                if (firstLooseEnd.Open() && firstLooseEnd.IsIntersection())
                {
                    // locate vertices with duplicates
                    for (int j = firstLooseEnd.Connections.Count - 1; j >= 0; j--)
                    {
                        Edge edge = (Edge)firstLooseEnd.Connections[j];
                        if (!edge.IsVisible())
                        {
                            // An invisible edge whose far end is also an intersection marks a
                            // duplicate. The far intersection is folded into firstLooseEnd.
                            secondLooseEnd = edge.Opposite(firstLooseEnd);
                            if (secondLooseEnd.IsIntersection())
                            {
                                // remove edge and move ends of next edge to intersection
                                for (int k = secondLooseEnd.Connections.Count - 1; k >= 0; k--)
                                {
                                    Edge nextEdge = (Edge)secondLooseEnd.Connections[k];
                                    if (nextEdge != edge)
                                    {
                                        // Each other edge of the duplicate is taken out of its
                                        // section, re-ended on firstLooseEnd, and then returned to
                                        // the section.
                                        Section section = nextEdge.Section;
                                        section.RemoveGraphElement(nextEdge);
                                        if (nextEdge.Replace(secondLooseEnd, firstLooseEnd))
                                        {
                                            section.AddGraphElement(nextEdge);
                                        }
                                        else
                                        {
                                            // When Replace reports failure, the edge stays out of
                                            // its section and is also dropped from the graph.
                                            graph.Remove(nextEdge);
                                        }
                                    }
                                }

                                // The edge that joined the two intersections is discarded
                                // completely.
                                edge.Section.RemoveGraphElement(edge);
                                graph.Remove(edge);
                                secondLooseEnd.Open();
                                count++;
                            }
                        }
                    }
                }

                firstLooseEnd.Close();
            }

            // Each merge is counted once but joins two vertices. For example, 3 merges print
            // "Merged 6 ... create 3".
            Console.WriteLine("Merged " + (count * 2) + " connected vertices to create " + count + " larger intersections.");
        }

        /// <summary>
        /// Works as a two-click tool, using whether the shared list is empty as its state. The
        /// first click stores a start vertex, and the second click routes from it and selects the
        /// route.
        /// </summary>
        public void MarkPath()
        {
            bool collectTargets = this.vertices.Count > 0;
            if (collectTargets)
            {
                Vertex vertex = this.GetVertex(this.GetSelection());
                if (vertex != null)
                {
                    System.Console.WriteLine("end path at: " + vertex.Handle);
                    // The start stored by the first click is always at index 0.
                    Vertex target = (Vertex)this.vertices[0];
                    // The start vertex is removed from vertices here, so the next click begins a
                    // new path.
                    this.vertices.Clear();
                    Route route = Route.ShortestPath(target, vertex);
                    if (route != null)
                    {
                        // The part count uses integer division. For example, a path of 7 elements
                        // reports 3 parts.
                        System.Console.WriteLine("length of route: " + route.Length + " (" + (route.Path.Length / 2) + " parts)");
                        this.sceneGraph.GetSelection().Clear();
                        this.sceneGraph.GetSelection().AddGraph(route.Path);
                    }
                    else
                    {
                        System.Console.WriteLine("no route found");
                    }
                    // If the second click selects no vertex, the method falls through without
                    // change, so the stored start remains and the next click tries again.
                    return;
                }
            }
            else
            {
                Vertex vertex = this.GetVertex(this.GetSelection());
                if (vertex != null)
                {
                    System.Console.WriteLine("begin path at: " + vertex.Handle);
                    // With no vertex under the first click, nothing is stored and the tool stays
                    // in its first-click state.
                    this.vertices.Add(vertex);
                }
            }
        }


        /// <summary>
        /// Counts only Edge entries of the scene graph. Vertices and any other element types are
        /// ignored.
        /// </summary>
        public void TotalLines()
        {
            int lines = 0;
            ElementList graph = sceneGraph.GetGraph();

            for (int i = 0, num = graph.Count; i < num; i++)
            {
                Graph currentGraph = graph[i];
                if (currentGraph is Edge)
                {
                    lines++;
                }
            }

            Console.WriteLine("Total number of lines: " + lines);
        }

        /// <summary>
        /// Counts only Vertex entries of the scene graph, in the same way as TotalLines.
        /// </summary>
        public void TotalVertices()
        {
            int vertices = 0;
            ElementList graph = sceneGraph.GetGraph();

            for (int i = 0, num = graph.Count; i < num; i++)
            {
                Graph currentGraph = graph[i];
                if (currentGraph is Vertex)
                {
                    vertices++;
                }
            }

            Console.WriteLine("Total number of vertices: " + vertices);
        }

        /// <summary>
        /// Counts connected parts. Each element whose Open() still returns true starts a new
        /// depth-first traversal and adds one to the count, so the result relies on the traversal
        /// changing the Open() state of every element it reaches.
        /// </summary>
        public void DisjointLines()
        {
            int disjointCount = 0;
            ElementList total = sceneGraph.GetGraph();
            int tmax = total.Count;
            GraphIterator traverser = GraphIterator.DepthFirstSearch();

            for (int i = 0; i < tmax; i++)
            {
                Graph wire = total[i];
                if (wire.Open())
                {
                    disjointCount++;
                    traverser.Open(wire);
                    traverser.RunQuiet();
                }
            }

            // The iterator is closed once after all traversals have run.
            traverser.Close();
            Console.WriteLine("number of disjoint lines: " + disjointCount);
        }

        public void ResetScene()
        {
            this.sceneGraph.Clear();
            this.ClearSelection();
        }

        public void OpenFile(string path, float unit, List<int[]> colourTable, ProgressClass progressStatus)
        {
            // A file that yields an empty section is ignored; nothing is added to the scene.
            Section newSection = this.ReadFile(path, colourTable, null, progressStatus);
            if (newSection.IsEmpty())
            {
                return;
            }

            // The unit and path are passed on to the overload that adds the section, with false as
            // the final flag.
            this.OpenFile(newSection, unit, path, false);
        }

        /// <summary>
        /// Starts moving the first installation in the selection. For single-position objects, the
        /// working list is restarted and the station's current position becomes vertices[0], which
        /// EndMoveStation reads later.
        /// </summary>
        public void BeginMoveStation()
        {
            SceneGraph currentSelection = this.sceneGraph.GetSelection();
            if (currentSelection.ContainsInstallations)
            {
                MovingObject theStation = currentSelection.GetObject(0);

                if (!theStation.IsMultiplePositionObject())
                {
                    this.BeginBoundary();
                    this.vertices.Add(theStation.GetSpace().GetPosition());
                    // BeginBoundary clears the selection, so the station is added to it again.
                    currentSelection.AddObject(theStation);
                }

                // toCreate is set for multiple-position objects too, but those get no entry in the
                // working list.
                this.toCreate = theStation;
            }
            else
            {
                // Without installations in the selection, toCreate is cleared, which makes
                // EndMoveStation do nothing.
                this.toCreate = null;
            }
        }

        /// <summary>
        /// Requires toCreate to hold the station left there by EndMoveStation. The station is moved
        /// to the position EndMoveStation stored in moveSectionOffset.
        /// </summary>
        public void UndoMoveStation()
        {
            MovingObject installation = (MovingObject)this.toCreate;
            Vertex originalPosition = installation.GetSpace().GetPosition();
            installation.GetSpace().SetPosition(this.moveSectionOffset);
            if (!this.PositionStation(installation))
            {
                // If the stored position cannot take the station, the station goes back to where
                // it was.
                installation.GetSpace().SetPosition(originalPosition);
            }
            else
            {
                if (this.detailedSectioning)
                {
                    // The line at the position being left is restored before the sections are
                    // validated again.
                    this.RestoreLineAt(originalPosition);
                }

                this.sceneGraph.ValidateSections();
            }

            // Clearing toCreate ends the move, so a repeated call would fail on the cast.
            this.toCreate = null;
        }

        // re-sections according to the position of the station

        /// <param name="accept">Indication of whether to finalize the location or not.</param>
        public void EndMoveStation(bool accept)
        {
            // No station was captured by BeginMoveStation, so there is nothing to finish.
            if (this.toCreate == null)
            {
                return;
            }

            MovingObject installation = (MovingObject)this.toCreate;
            // vertices[0] is the position recorded at the start of the move. It is kept in
            // moveSectionOffset for UndoMoveStation.
            Vertex newPosition = (Vertex)this.vertices[0];
            Vertex oldPosition = installation.GetSpace().GetPosition();
            this.moveSectionOffset = newPosition;
            if (accept)
            {
                // PositionStation checks the station's current position and may snap it to a
                // nearby intersection or section boundary.
                if (this.PositionStation(installation))
                {
                    if (this.detailedSectioning)
                    {
                        this.RestoreLineAt(newPosition);
                    }

                    this.sceneGraph.ValidateSections();
                }
                else
                {
                    // When the position is rejected or the move is cancelled, the station is set
                    // to the recorded position. toCreate stays set in every case so that
                    // UndoMoveStation can still act on it.
                    installation.GetSpace().SetPosition(newPosition);
                }
            }
            else
            {
                installation.GetSpace().SetPosition(newPosition);
            }
        }

        /// <summary>
        /// Accepts the station's current position or rejects it with false. A vertex outside every
        /// section is accepted only in detailed mode and only when it is not visible, after its
        /// line is broken there.
        /// </summary>
        public bool PositionStation(MovingObject station)
        {
            Vertex newPosition = station.GetSpace().GetPosition();
            if (newPosition.Section == null)
            {
                if (this.detailedSectioning && !newPosition.IsVisible())
                {
                    this.BreakLineAt(newPosition);
                }
                else
                {
                    return false;
                }
            }
            else if (!newPosition.IsEndpoint() && !newPosition.IsIntersection() && !newPosition.IsSectionBoundary())
            {
                // A plain interior vertex is snapped along invisible connections to an opposite
                // end that is an intersection or section boundary. If several qualify, the last
                // one checked wins, because newPosition itself is never updated in the loop.
                for (int i = 0; i < newPosition.Connections.Count; i++)
                {
                    Edge next = (Edge)newPosition.Connections[i];
                    if (!next.IsVisible())
                    {
                        Vertex opposite = next.Opposite(newPosition);
                        if (opposite.IsIntersection() || opposite.IsSectionBoundary())
                        {
                            station.GetSpace().SetPosition(opposite);
                        }
                    }
                }
            }

            // Every accepted position marks the scene content as changed.
            this.sceneGraph.ContentChanged(true);

            return true;
        }

        public void BeginSelectArea(ViewPanel currentView, int[] mousePos)
        {
            // The hit test runs at the press point only to decide whether a rubber band is needed.
            Guid[] hitList = currentView.SelectGraphElements(mousePos[0], mousePos[1], false);
            int hitNum = hitList.Length;

            // The press point is recorded with zero size. Follow and End then measure the drag
            // from it.
            this.mouseTracker = new Rectangle(mousePos[0], mousePos[1], 0, 0);

            if (hitNum > 0)
            {
                // A press on an element returns before the rubber band is positioned.
                return;
            }

            ViewGraphics tmpGraphics = currentView.GetGraphics(ViewFeatures.RubberbandingSurface);
            Area area = (Area)tmpGraphics;
            area.SetPosition(this.mouseTracker.X, this.mouseTracker.Y, currentView);
        }

        public void FollowSelectArea(ViewPanel currentView, int[] mousePos)
        {
            ViewGraphics tmpGraphics = currentView.GetGraphics(ViewFeatures.RubberbandingSurface);
            Area area = (Area)tmpGraphics;
            if (area.IsVisible())
            {
                // Width and height are signed and become negative when dragging left or up. For
                // example, X = 100 and a mouse x of 60 give a width of -40.
                this.mouseTracker.Width = mousePos[0] - this.mouseTracker.X;
                this.mouseTracker.Height = mousePos[1] - this.mouseTracker.Y;
                area.SetExtent(this.mouseTracker.Width, this.mouseTracker.Height, currentView);
            }
        }

        public void EndSelectArea(ViewPanel currentView, bool accept, SelectionLevel type, bool multipleSelect)
        {
            ViewGraphics tmpGraphics = currentView.GetGraphics(ViewFeatures.RubberbandingSurface);
            Area area = (Area)tmpGraphics;
            if (accept)
            {
                // Half the signed size, using integer division. For example, a width of -40 gives
                // -20 and a centre x of X - 20, and PickRadius later uses 20. A width of 1 gives
                // 0.
                int[] radius = new int[] { this.mouseTracker.Width / 2, this.mouseTracker.Height / 2 };
                // A visible band with any non-zero half-size is treated as an area pick around the
                // rectangle's centre. Otherwise the press point is picked.
                if (area.IsVisible() && ((radius[0] != 0) || (radius[1] != 0)))
                {
                    int[] centre = new int[] { this.mouseTracker.X + radius[0], this.mouseTracker.Y + radius[1] };
                    // A zero half-size on one axis is raised to 1, so a thin band still has a pick
                    // extent on that axis.
                    if (radius[0] == 0)
                    {
                        radius[0] = 1;
                    }

                    if (radius[1] == 0)
                    {
                        radius[1] = 1;
                    }

                    float[] preserveRadius = currentView.PickRadius;
                    // The view's pick radius is temporarily set to the band's half-size and
                    // restored after the selection.
                    currentView.PickRadius = new float[] { Math.Abs(radius[0]), Math.Abs(radius[1]) };
                    switch (type)
                    {
                        case SelectionLevel.Section:
                            this.SelectSection(currentView, centre, multipleSelect, true);
                            break;
                        case SelectionLevel.Subsection:
                            this.SelectSubsection(currentView, centre, multipleSelect, true);
                            break;
                        case SelectionLevel.Connection:
                            this.SelectGraphElements(currentView, centre, multipleSelect, true, false);
                            break;
                        case SelectionLevel.Vertex:
                            this.SelectGraphElements(currentView, centre, multipleSelect, true, true);
                            break;
                    }

                    currentView.PickRadius = preserveRadius;
                    this.selectedObject = 0;
                }
                else
                {
                    int[] position = new[] { this.mouseTracker.X, this.mouseTracker.Y };
                    switch (type)
                    {
                        case SelectionLevel.Section:
                            // For a point pick at section level, SelectObject is used instead of
                            // SelectSection.
                            this.SelectObject(currentView, position, multipleSelect);
                            break;
                        case SelectionLevel.Subsection:
                            this.SelectSubsection(currentView, position, multipleSelect, false);
                            break;
                        case SelectionLevel.Connection:
                            this.SelectGraphElements(currentView, position, multipleSelect, false, false);
                            break;
                        case SelectionLevel.Vertex:
                            this.SelectGraphElements(currentView, position, multipleSelect, false, true);
                            break;
                    }
                }
            }

            // The rubber band is hidden whether the selection was accepted or cancelled.
            if (area.IsVisible())
            {
                area.SetVisible(false);
            }
        }

        /// <summary>
        /// Starts a line at a picked vertex, or at a new vertex at the unprojected mouse position.
        /// The edge begins with zero length, using the same vertex at both ends.
        /// </summary>
        public void BeginLine(ViewPanel currentView, int[] mousePos)
        {
            Guid[] picked = currentView.SelectGraphElements(mousePos[0], mousePos[1], true);
            Graph[] vertices = this.GetVertices(picked);
            Vertex temp;
            if (vertices.Length > 0)
            {
                temp = (Vertex)vertices[0];
            }
            else
            {
                double[] unprojected = currentView.Unproject(mousePos[0], mousePos[1]);
                temp = new Vertex(unprojected);
            }

            Edge newline = new Edge(temp, temp);
            this.sceneGraph.GetSelection().Clear();
            // The new edge becomes the only selected element, and FollowLine and EndLine find it
            // there.
            this.sceneGraph.GetSelection().AddGraph(newline);
        }

        public void FollowLine(ViewPanel currentView, int[] mousePos)
        {
            // PickFlag is set only around this pick and reset right after it.
            ViewPanel.PickFlag = true;
            Guid[] picked = currentView.SelectGraphElements(mousePos[0], mousePos[1], true);
            Graph[] vertices = this.GetVertices(picked);
            ViewPanel.PickFlag = false;
            ElementList currentList = this.sceneGraph.GetSelection().GetGraph();
            // Requires BeginLine to have put the edge last in the selection.
            Edge lastLine = (Edge)currentList.Last().Value;
            Vertex temp;
            if (vertices.Length > 0)
            {
                temp = (Vertex)vertices[0];
            }
            else
            {
                double[] unprojected = currentView.Unproject(mousePos[0], mousePos[1]);
                temp = new Vertex(unprojected);
                // The coordinate on the axis that the projection does not show is copied from the
                // line's begin into the unprojected array. Projections not listed leave the array
                // as returned.
                switch (currentView.GetProjection())
                {
                    case Projection.XY:
                    case Projection.XYFlipY:
                        unprojected[2] = lastLine.Begin.Coord[2];
                        break;
                    case Projection.YZ:
                    case Projection.YZFlipZ:
                        unprojected[0] = lastLine.Begin.Coord[0];
                        break;
                    case Projection.ZX:
                    case Projection.ZXFlipX:
                        unprojected[1] = lastLine.Begin.Coord[1];
                        break;
                }
            }

            // Only the end moves while dragging; the begin stays where BeginLine put it.
            lastLine.End = temp;
        }

        public void EndLine(bool accept)
        {
            Edge newline;
            {
                // Takes the first selected element. This is the same edge FollowLine reads as the
                // last, because BeginLine leaves it as the only selection.
                KeyValuePair<Guid, Graph> last = this.sceneGraph.GetSelection().GetGraph().First();
                newline = (Edge)last.Value;
            }

            this.sceneGraph.GetSelection().Clear();
            // A line whose two ends are equal is discarded even when it is accepted.
            if (accept && !newline.Begin.Equals(newline.End))
            {
                // The edge is registered with both endpoints before its section is built. It gets
                // a new section of its own, and all scene sections are validated afterwards.
                newline.Begin.Connections.Add(newline);
                newline.End.Connections.Add(newline);
                Section baseSection = this.CreateSection();
                baseSection.AddGraphElement(newline);
                baseSection.InvalidateBoundary();
                baseSection.Validate();
                this.sceneGraph.AddGraphElement(newline);
                this.sceneGraph.AddSection(baseSection);
                this.sceneGraph.ValidateSections();
                Console.WriteLine(baseSection.Name + " is created and added to the scene.");
            }
            else
            {
                Console.WriteLine("Disregarded line from " + newline.Begin.Handle + " to " + newline.End.Handle + ".");
            }
        }

        public void NewSection()
        {
            this.NewSection(this.GetSelection());
        }

        /// <summary>
        /// With an empty selection, this only clears the selection.
        /// </summary>
        public void NewSection(Graph[] currentSelection)
        {
            if (currentSelection.Length > 0)
            {
                if (this.toCreate == null)
                {
                    this.toCreate = this.CreateSection();
                }
                else
                {
                    SceneElement emptyType = this.toCreate;
                    // When toCreate already holds an element, a new instance of that element's
                    // type is made and given the colour, profile, name and graph of a freshly
                    // created section.
                    this.toCreate = emptyType.InstanceOf();
                    Section firstSection = this.CreateSection();
                    this.toCreate.Colour = firstSection.Colour;
                    this.toCreate.ProfileID = firstSection.ProfileID;
                    this.toCreate.Name = firstSection.Name;
                    ((Section)this.toCreate).SetGraph(firstSection.GetGraph());
                }

                // The selected elements are moved into the section, which is then validated and
                // added. toCreate is cleared so that the next call starts over.
                this.AppendSection((Section)this.toCreate, currentSelection);
                this.toCreate.Validate();
                this.sceneGraph.AddSection(this.toCreate);
                this.toCreate = null;
            }

            this.ClearSelection();
        }

        public void AppendSection(Section baseSection, Graph[] currentGraph)
        {
            // In detailed mode, the lines at the relocated elements are restored after they move.
            baseSection.RelocateGraphElements(currentGraph);
            if (this.detailedSectioning)
            {
                this.RestoreLinesAt(currentGraph);
            }
        }

        public void SelectSection(ViewPanel currentView, int[] mousePos, bool multipleSelect, bool selectAll)
        {
            int numSections = 0;
            ArrayList currentSections = this.sceneGraph.GetSections();
            // In multi-select, if the selection already holds installations, surroundings, block
            // models or vehicles, sections are not hit-tested. numSections then stays 0 and the
            // selection is left as it is.
            bool hasObjects = multipleSelect && (this.sceneGraph.GetSelection().ContainsInstallations || this.sceneGraph.GetSelection().ContainsSurroundings || this.sceneGraph.GetSelection().ContainsBlockModels || this.sceneGraph.GetSelection().ContainsVehicles);
            if (currentSections.Count > 0 && !hasObjects)
            {
                SceneElement[] hitElements = currentView.SelectSceneElements(mousePos[0], mousePos[1], currentSections);
                numSections = hitElements.Length;
                if (numSections > 0)
                {
                    if (selectAll)
                    {
                        // With fullyWithin, only section hits that also contain the graph elements
                        // under the cursor are kept.
                        if (this.fullyWithin)
                        {
                            // ensure mouse position is within selected section
                            Guid[] hitGraph = currentView.SelectGraphElements(mousePos[0], mousePos[1], false);
                            hitElements = this.FilterPartialHits(hitElements, this.sceneGraph.GetGraph(hitGraph));
                            numSections = hitElements.Length;
                            if (numSections > 0)
                            {
                                this.SelectSection(hitElements, multipleSelect);
                            }
                        }
                        else
                        {
                            this.SelectSection(hitElements, multipleSelect);
                        }
                    }
                    else
                    {
                        // select only the first section
                        this.SectionSelect((Section)hitElements[0], multipleSelect);
                    }
                }
            }

            // A miss clears the selection only in single-select mode.
            if (numSections == 0)
            {
                if (multipleSelect)
                {
                    return; // do nothing
                }

                this.ClearSelection();
            }
        }

        /// <summary>
        /// Selects the scene section at this index as a single selection.
        /// </summary>
        public void SectionSelect(int selected)
        {
            this.SectionSelect(this.sceneGraph.GetSection(selected), false);
        }

        public void SectionSelect(Section selected, bool multipleSelect)
        {
            try
            {
                ArrayList currentSelections = this.sceneGraph.GetSelection().GetSections();
                // The section's index in the current selection, or -1 if it is not selected.
                int existing = currentSelections.IndexOf(selected);
                if (multipleSelect)
                {
                    if (existing < 0)
                    {
                        this.sceneGraph.GetSelection().AddSection(selected);
                    }
                    else
                    {
                        this.sceneGraph.GetSelection().RemoveSection(existing);
                    }
                }
                else
                {
                    // In single-select mode, the selection is replaced unless this section is
                    // already the only one selected, in which case it is left unchanged.
                    if (existing < 0 || currentSelections.Count > 1)
                    {
                        this.ClearSelection();
                        this.sceneGraph.GetSelection().AddSection(selected);
                    }
                }

                // Every scene section with the same ID is flagged or unflagged, not only this instance.
                for (int i = 0; i < this.sceneGraph.GetSections().Count; i++)
                {
                    if (this.sceneGraph.GetSection(i).ID == selected.ID)
                    {
                        // The flag is true in single-select mode, true for a multi-select add, and
                        // false for a multi-select removal.
                        this.sceneGraph.GetSection(i).Selected = !multipleSelect || existing < 0;
                    }
                }
            }
            catch (Exception ne)
            {
                // Any exception is printed, and the selection is left in whatever state it
                // reached.
                Console.WriteLine(ne.Message);
            }
        }

        // start the list of vertices in boundary

        public void BeginBoundary()
        {
            // Creates the working list on first use and empties it after that. Any markers,
            // footpoints or path start held there are lost.
            if (this.vertices == null)
            {
                this.vertices = new GraphList();
            }
            else
            {
                this.vertices.Clear();
            }

            this.ClearSelection();
        }

        // Adds the given vertex to the end of the polygon if it isn't in the polygon already.

        public void ExpandBoundary()
        {
            Vertex sectionBoundary = null;
            if (this.snapToSection)
            {
                // With snapToSection set, a section boundary vertex in the selection takes
                // priority, and any selected vertex is used as the fallback.
                sectionBoundary = this.GetSectionBoundary(this.GetSelection());
            }

            if (sectionBoundary == null)
            {
                sectionBoundary = this.GetVertex(this.GetSelection());
            }

            if (sectionBoundary == null)
            {
                Console.WriteLine("No selection has been made.");
            }
            else
            {
                // Selecting a vertex already in the list removes it again, so each click toggles a
                // marker.
                int index = this.vertices.IndexOf(sectionBoundary);
                if (index < 0)
                {
                    // In detailed mode, a vertex outside every section has its line broken when it
                    // is added, and the line is restored when the marker is removed.
                    if (this.detailedSectioning && sectionBoundary.Section == null)
                    {
                        this.BreakLineAt(sectionBoundary);
                    }

                    this.vertices.Add(sectionBoundary);
                }
                else
                {
                    this.vertices.RemoveAt(index);
                    if (this.detailedSectioning)
                    {
                        this.RestoreLineAt(sectionBoundary);
                    }
                }

                // The boundary route is rebuilt after every change to the markers.
                this.MarkBoundary(this.toCreate != null);
            }

            this.ClearSelection();
        }

        // start the list of vertices in boundary.

        /// <summary>
        /// While a section is drawn or expanded, routes its marked boundary anew: the path from the
        /// first to the last marker becomes the candidate that EndSection makes the section of.
        /// </summary>
        public void MarkBoundary(bool mark)
        {
            // Nothing is routed until both the marker list and AlternateRoutes exist.
            if (this.vertices != null && this.AlternateRoutes != null)
                this.CreateRoute();
        }

        /// <summary>
        /// Toggles the selected vertex as a boundary marker. Once there are two or more markers, it
        /// routes the shortest path from the last marker back to the first and shows that path as a
        /// selected section.
        /// </summary>
        public void MarkBoundary()
        {
            Vertex v = this.GetVertex(this.GetSelection());
            if (v == null)
            {
                Console.WriteLine("No selection has been made.");
                return;
            }

            int index = this.vertices.IndexOf(v);
            if (index < 0)
            {
                this.vertices.Add(v);
                Console.WriteLine("Placing boundary " + this.vertices.Count + " at vertex: " + v.Handle);
                // In detailed mode, an unsectioned vertex has its line broken when it becomes a
                // marker. When a marker that is not visible is removed, its line is restored.
                if (this.detailedSectioning && v.Section == null)
                {
                    this.BreakLineAt(v);
                }
            }
            else
            {
                this.vertices.RemoveAt(index);
                if (this.detailedSectioning && !v.IsVisible())
                {
                    this.RestoreLineAt(v);
                }
            }

            this.ClearSelection();

            int size = this.vertices.Count;
            switch (size)
            {
                case 0:
                case 1:
                    return;
            }

            Vertex temp;
            Vertex origin;
            if (size == 2)
            {
                // markers are originally placed counter clockwise...
                temp = (Vertex)this.vertices[size - 1];
                origin = (Vertex)this.vertices[0];
            }
            else
            {
                // With more than two markers, the next-to-last one is dropped so only the first
                // and last stay. For example, with [a, b, c], b is removed and the route runs from
                // c to a.
                size--;
                v = (Vertex)this.vertices[size - 1];
                this.vertices.RemoveAt(size - 1);

                if (this.detailedSectioning && !v.IsVisible())
                {
                    this.RestoreLineAt(v);
                }

                temp = (Vertex)this.vertices[size - 1];
                origin = (Vertex)this.vertices[0];
            }

            // The route runs from the last marker to the first. A null route means the two are not
            // connected.
            Route g = Route.ShortestPath(temp, origin);
            if (g == null)
            {
                Console.WriteLine("No path found from " + temp.Handle + " to " + origin.Handle);
            }
            else
            {
                Console.WriteLine("Path marked from " + temp.Handle + " to " + origin.Handle);
                // The route is wrapped as a section through CreateSelection(0) and added to the
                // selection's sections.
                SectionData newRoute = this.CreateSelection(0);
                newRoute.SetGraph(g.Path);
                this.sceneGraph.GetSelection().GetSections().Add(newRoute);
            }
        }

        /// <summary>
        /// Adds every marker that is not yet in the selection's graph, then adds each alternate
        /// route to the selection's sections.
        /// </summary>
        public void ShowBoundary()
        {
            if (this.vertices != null)
            {
                ElementList currentGraph = this.sceneGraph.GetSelection().GetGraph();

                int boundaries = this.vertices.Count;
                Graph current = null;
                for (int i = 0; i < boundaries; i++)
                {
                    current = this.vertices[i];
                    if (!currentGraph.Contains(current))
                    {
                        currentGraph.Add(current.ID, current);
                    }
                }
            }

            if (this.AlternateRoutes != null)
            {
                ArrayList currentSections = this.sceneGraph.GetSelection().GetSections();
                for (int i = 0, number = this.AlternateRoutes.Count; i < number; i++)
                {
                    currentSections.Add(this.AlternateRoutes[i]);
                }
            }
        }

        /// <summary>
        /// Replaces the selection's graph with the single marker at this index. The index must be
        /// within the list.
        /// </summary>
        public void ShowBoundary(int selected)
        {
            if (this.vertices != null)
            {
                ElementList currentGraph = this.sceneGraph.GetSelection().GetGraph();
                currentGraph.Clear();
                currentGraph.Add(this.vertices[selected].ID, this.vertices[selected]);
            }
        }

        /// <summary>
        /// Shows or hides one alternate route. ArrayList.Remove takes out only the first matching
        /// entry.
        /// </summary>
        public void ShowBoundary(int selected, bool check)
        {
            ArrayList currentSections = this.sceneGraph.GetSelection().GetSections();
            if (check)
            {
                currentSections.Add(this.AlternateRoutes[selected]);
            }
            else
            {
                currentSections.Remove(this.AlternateRoutes[selected]);
            }
        }
    }
}
