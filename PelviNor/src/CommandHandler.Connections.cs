/*
 * Cleans up, creates and merges the hidden connection edges that join the vertices of a drawing's
 * sections, and loads DXF files into new sections that are added to the scene graph. Detach
 * removes or re-routes hidden edges at a section's boundary or across the whole scene. Attach
 * links open vertices that lie within a tolerance of each other or of a visible line, then merges
 * pairs of intersections that a hidden edge joins. Hidden edges come from CreateConnection; lines
 * are split and rejoined through CreateVertex, BreakLineAt and RestoreLineAt. ReadFile builds a
 * section from a file, and OpenFile scales it, filters it and hands it to the scene graph.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.IO;

using SyvoLia.Baseclasses;

using log4net;
using log4net.Config;

namespace PelviNor
{
  public partial class CommandHandler
  {
    /// <summary>
    /// Shared by every instance; ReadFile uses it to report files it cannot read.
    /// </summary>
    private static ILog logger = LogManager.GetLogger(typeof(CommandHandler));

    /// <summary>
    /// Used by OpenFile's threaded branch to limit how many Worker chunks are queued at once.
    /// </summary>
    static private Semaphore pool;
    /// <summary>
    /// Walks each vertex on the section's boundary and handles it by its number of connections. A
    /// bare vertex is deleted, a vertex with one connection is kept, and a vertex with two or more
    /// has its hidden edges removed or collapsed. With preservSection set, hidden edges inside the
    /// section are also removed and the section is validated once at the end.
    /// </summary>
    private void Detach(Section section, bool preservSection)
    {
      GraphList boundary = null;

      boundary = section.GetBoundary();

      int boundaryCount = boundary.Count;
      for (int boundaryIndex = 0; boundaryIndex < boundaryCount; boundaryIndex++)
      {
        Vertex v = (Vertex)boundary[boundaryIndex];

        int connections = v.Connections.Count;

        switch (connections)
        {
          case 0:
          {
            // A boundary vertex with no connections is removed from both the section's graph and,
            // by ID, from the scene graph.
            section.GetGraph().Remove(v);
            sceneGraph.GetGraph().Remove(v.ID);

            break;
          }

          case 1:
          {
            // do not remove dangling
            break;
          }

          case 2:
          {
            // Walks the two connections from the last index down, so a connection dropped from
            // v.Connections while processing does not shift the one still to be visited.
            for (int cIndex = connections - 1; cIndex >= 0; cIndex--)
            {
              Edge e = (Edge)v.Connections[cIndex];
              Section neighbour = e.Section;

              // Edges of this section are dropped only when preserving the section and the edge is
              // hidden; visible ones stay as they are.
              if (neighbour == section)
              {
                if (preservSection && (e.IsVisible() == false))
                {
                  neighbour.RemoveGraphElement(e);
                  // No point in keeping this
                  sceneGraph.RemoveGraph(e);
                }
              }
              else if (e.IsVisible())
              {
                // keep this connection
                v.Section = neighbour;
              }
              else
              {
                // keep this connection
                v.Section = section;

                neighbour.RemoveGraphElement(e);
                neighbour.Validate();
                // No point in keeping this
                sceneGraph.RemoveGraph(e);
              }

              continue;
            }
            break;
          }

          default:
          {
            // remove dangling connections if it connects only one edge
            // within the current section and remove the vertex
            bool visibleFound = false;
            bool invisibleFound = false;
            // Collects the vertex's edges that belong to other sections, noting whether any is
            // visible and any is hidden.
            ArrayList keep = new ArrayList();

            for (int cIndex = 0; cIndex < connections; cIndex++)
            {
              Edge e = (Edge)v.Connections[cIndex];

              if (section.Contains(e) == false)
              {
                // store danglers found
                keep.Add(e);

                if (e.IsVisible())
                {
                  visibleFound = true;
                }
                else
                {
                  invisibleFound = true;
                }
              }
              continue;
            }

            // Acts only when every outside edge is hidden. The first is deleted and each of the
            // others is moved from v to the first edge's far end. Example: with hidden edges h1 (v
            // to w) and h2 (v to x) outside the section, h1 is removed and h2 becomes w to x.
            if (invisibleFound && visibleFound == false)
            {
              // keep the first one
              Edge first = (Edge)keep[0];
              Vertex opposite = first.Opposite(v);

              Section firstsNeighbour = first.Section;
              // Each affected neighbour section is validated after its edge is removed or
              // re-added.
              firstsNeighbour.RemoveGraphElement(first);
              firstsNeighbour.Validate();
              // remove first
              sceneGraph.RemoveGraph(first);


              // Remove all the rest
              int keepLenght = keep.Count;
              for (int keepIndex = 1; keepIndex < keepLenght; keepIndex++)
              {
                first = (Edge)keep[keepIndex];

                firstsNeighbour = first.Section;
                firstsNeighbour.RemoveGraphElement(first);

                // The edge is taken out of its section before Replace and added back after, so the
                // section sees it with its new endpoint.
                first.Replace(v, opposite);
                firstsNeighbour.AddGraphElement(first);
                firstsNeighbour.Validate();
              }
            }

            // break up connections that only consist of sections given.
            if (preservSection)
            {
              // Reset and recount because the first pass may have moved edges off v.
              visibleFound = false;
              invisibleFound = false;
              keep.Clear();
              connections = v.Connections.Count;

              for (int cIndex = 0; cIndex < connections; cIndex++)
              {
                Edge e = (Edge)v.Connections[cIndex];

                if (section.Contains(e))
                {
                  keep.Add(e);

                  if (e.IsVisible())
                  {
                    visibleFound = true;
                  }
                  else
                  {
                    invisibleFound = true;
                  }
                }
                continue;
              }

              // Same collapse as above, but for hidden edges inside this section; keep is
              // non-empty here since invisibleFound was set.
              if (invisibleFound && visibleFound == false)
              {
                // keep the first one
                Edge first = (Edge)keep[0];
                Vertex opposite = first.Opposite(v);

                // Remove all the rest
                int keepLenght = keep.Count;
                for (int keepIndex = 1; keepIndex < keepLenght; keepIndex++)
                {
                  ((Edge)keep[keepIndex]).Replace(v, opposite);
                }
                // remove first
                section.RemoveGraphElement(first);

                // No point in keeping this
                sceneGraph.RemoveGraph(first);
              }
            }
            break;
          }
        }
        continue;
      }

      if (preservSection)
      {
        section.Validate();
      }
    }

    /// <summary>
    /// Removes every hidden edge in the scene graph from its section and from the scene, leaving
    /// only visible geometry and vertices.
    /// </summary>
    private void Detach()
    {
      ElementList elementList = sceneGraph.GetGraph();
      int elementCount = elementList.Count;
      for (int elementIndex = 0; elementIndex < elementCount; elementIndex++)
      {
        Graph graph = elementList[elementIndex];
        if (graph is Edge)
        {
          Edge e = (Edge)graph;
          if (e.IsVisible() == false)
          {
            e.Section.RemoveGraphElement(e);
            // No point in keeping this
            sceneGraph.RemoveGraph(e);
          }
        }
      }
    }
    /// <summary>
    /// Joins open vertices to close neighbours with hidden edges, then merges intersections joined
    /// by one hidden edge. A negative tolerance returns at once. Vertices are visited in the order
    /// SortedVertexArray returns, and each one is closed after its turn. Both phases print how many
    /// connections they made.
    /// </summary>
    private void Attach(double tolerance, int unsorted)
    {
      // Vertical closeness is judged by the shared Coordinate.VerticalTolerance, and the tolerance
      // argument covers the rest.
      double yTolerance = Coordinate.VerticalTolerance;
      if (tolerance < 0.0)
      {
        return;
      }

      int attachment = 0;
      VectorTransforms vt = VectorSpace.LinearAlgebra();

      BeginBoundary();
      List<Vertex> vArray = SortedVertexArray(sceneGraph.GetGraph());

      int vArrayCount = vArray.Count;
      for (int vArrayIndex = 0; vArrayIndex < vArrayCount; vArrayIndex++)
      {
        Vertex currentVertex = vArray[vArrayIndex];

        // Only vertices still open are matched; each is compared with the vertices after it in the
        // sorted list.
        if (currentVertex.Open())
        {
          for (int outerVertexIndex = vArrayIndex + 1; outerVertexIndex < vArrayCount; outerVertexIndex++)
          {
            Vertex outerVertex = vArray[outerVertexIndex];

            if (currentVertex.CloserThan(tolerance, yTolerance, outerVertex))
            {
              // No second edge is made between vertices that are already connected, but the pair
              // still counts as matched.
              if (!currentVertex.ConnectsTo(outerVertex))
              {
                Edge newCon = CreateConnection(currentVertex, outerVertex);
                attachment++;

                // Must add edge to section that test vertex belongs to with outer vertex in part on hierarchy.

                // Add edge to scene graph
                Edge connectedEdge = (Edge)outerVertex.Connections[0];
                Section outerAffiliation = connectedEdge.Section;

                outerAffiliation.AddGraphElement(newCon);
                sceneGraph.AddGraph(newCon);
              }

              // this vertex has been connected.
              outerVertex.Open();
            }
          }

          // With detailed sectioning, the vertex is also attached to visible, unconnected lines
          // within tolerance, at its projection onto that line.
          if (detailedSectioning)
          {
            // Search in all edges for vertices to connect
            ElementList graph = sceneGraph.GetGraph();
            int graphSize = graph.Count;
            for (int edgeIndex = 0; edgeIndex < graphSize; edgeIndex++)
            {
              // potential point at line
              if (graph[edgeIndex] is Edge)
              {
                Edge edge = (Edge)graph[edgeIndex];

                if (edge.IsVisible() && (!currentVertex.ConnectsTo(edge)) && currentVertex.CloserThan(tolerance, edge))
                {
                  double[] vertexAt = vt.Project(currentVertex.Coord, edge.Begin.Coord, edge.End.Coord);

                  if (vertexAt != null)
                  {
                    // Projected points become hidden vertices on the edge; they are gathered in
                    // vertices and handled after the search, which leaves the scene graph
                    // unchanged during the scan.
                    vertices.Add(CreateVertex(vertexAt, edge));
                  }
                }
              }
            }

            // Attach to all found close vertices at lines            
            for (int vertexIndex = 0; vertexIndex < vertices.Count; vertexIndex++)
            {
              // Each found point splits its line, gets a hidden edge to currentVertex, and then
              // takes over currentVertex's other hidden edges.
              Vertex insertedVertex = (Vertex)vertices[vertexIndex];

              // insertedVertex begin belongs to proper section and end doesn't
              BreakLineAt(insertedVertex);

              // test against all potential edges that should be part of the same plane as the connection to preserve section boundaries
              Edge newCon = CreateConnection(insertedVertex, currentVertex);
              attachment++;

              // Must add edge to section that test vertex belongs to with outer vertex in part on hierarchy.

              // Add edge to scene graph
              Edge connectedEdge = (Edge)currentVertex.Connections[0];
              Section outerAffiliation = connectedEdge.Section;

              outerAffiliation.AddGraphElement(newCon);
              sceneGraph.AddGraph(newCon);

              // merge planes
              for (int currentConnIndex = 0; currentConnIndex < currentVertex.Connections.Count; currentConnIndex++)
              {
                Edge currentConn = (Edge)currentVertex.Connections[currentConnIndex];

                if (currentConn != newCon)
                {
                  if (currentConn.IsVisible() == false)
                  {
                    Section neighbour = currentConn.Section;
                    neighbour.RemoveGraphElement(currentConn);
                    // The hidden edge is re-pointed from currentVertex to the inserted vertex. Its
                    // section is updated around the change, and the same index is examined again
                    // because the moved edge is expected to leave currentVertex.Connections.
                    currentConn.Replace(currentVertex, insertedVertex);
                    neighbour.AddGraphElement(currentConn);

                    currentConnIndex--;
                  }
                }
              }
            }
            // Cleared so the points found for this vertex are not reused for the next one.
            vertices.Clear();
          }
          // end of tolerance attachment
        }

        // Done with this vertex
        currentVertex.Close();
      }

      Console.WriteLine(@"Used " + attachment + " connectors to attach loose ends within " + tolerance + " meters.");

      // Merge to large common intersections 
      // by first traversing all invisible edges and test if they connect
      // to two intersections.
      attachment = 0;

      ElementList elements = sceneGraph.GetGraph();

      // elements.Count is read on each pass, since removing edges below changes it.
      for (int elementIndex = 0; elementIndex < elements.Count; elementIndex++)
      {
        if (elements[elementIndex] is Vertex)
        {
          Vertex v1 = (Vertex)elements[elementIndex];

          if (v1.IsIntersection())
          {
            for (int v1ConnectionsIndex = 0; v1ConnectionsIndex < v1.Connections.Count; v1ConnectionsIndex++)
            {
              Edge v1Edge = (Edge)v1.Connections[v1ConnectionsIndex];

              if (v1Edge.IsVisible() == false)
              {
                Vertex v2 = v1Edge.Opposite(v1);

                if (v2.IsIntersection())
                {
                  // connection found, connect largest to smallest and remove edge
                  if (v1.Connections.Count < v2.Connections.Count)
                  {
                    for (int v1Index = 0; v1Index < v1.Connections.Count; v1Index++)
                    {
                      Edge edge = (Edge)v1.Connections[v1Index];

                      if (edge != v1Edge)
                      {
                        edge.Replace(v1, v2);
                        // Stepped back because the moved edge is expected to leave v1.Connections
                        // after Replace.
                        v1Index--;
                      }
                    }
                  }
                  else
                  {
                    for (int v2Index = 0; v2Index < v2.Connections.Count; v2Index++)
                    {
                      Edge edge = (Edge)v2.Connections[v2Index];

                      if (edge != v1Edge)
                      {
                        edge.Replace(v2, v1);
                        v2Index--;
                      }
                    }
                  }

                  v1Edge.Section.RemoveGraphElement(v1Edge);
                  sceneGraph.RemoveGraph(v1Edge);

                  attachment++;
                }
              }
            }
          }
        }
      }

      // Each merge joins two vertices, hence the count is doubled.
      Console.WriteLine(@"Merged " + (attachment * 2) + " connected vertices to created larger intersections.");
    }

    /// <summary>
    /// Makes a hidden edge from v1 to v2, gives it v1's section and registers it on both vertices.
    /// It is not added to any section graph or the scene graph; callers do that.
    /// </summary>
    private Edge CreateConnection(Vertex v1, Vertex v2)
    {
      Edge newCon = new Edge(v1, v2);

      // add new edge to section
      newCon.Section = v1.Section;

      v1.Connections.Add(newCon);
      v2.Connections.Add(newCon);

      // Hide newly created edge
      newCon.SetVisible(false);

      return newCon;
    }

    /// <summary>
    /// Places a vertex on edge e at the point under the mouse. The endpoints are projected to
    /// screen pixels, and their pixel distances to the mouse give the ratio distToP1 / (distToP1 +
    /// distToP2) passed to CentrePoint with the 3D endpoints. Example: distances 30 and 10 give 30
    /// / 40 = 0.75.
    /// </summary>
    private Vertex CreateVertex(ViewPanel currentView, int[] mousePos, Edge e)
    {

      double[] begin = e.Begin.Coord;
      double[] end = e.End.Coord;

      // determine ratio
      int[] p1Pos = currentView.Project(begin[0], begin[1], begin[2]);
      int[] p2Pos = currentView.Project(end[0], end[1], end[2]);

      double distToP1 = Math.Sqrt(Math.Pow(mousePos[0] - p1Pos[0], 2) + Math.Pow(mousePos[1] - p1Pos[1], 2));
      double distToP2 = Math.Sqrt(Math.Pow(mousePos[0] - p2Pos[0], 2) + Math.Pow(mousePos[1] - p2Pos[1], 2));

      double[] v0 = VectorSpace.LinearAlgebra().CentrePoint(begin, end, distToP1 / (distToP1 + distToP2));

      return CreateVertex(v0, e);
    }
    /// <summary>
    /// The new vertex is hidden, has e as its only connection and carries e's handle. It is not yet
    /// in the scene graph; BreakLineAt adds it.
    /// </summary>
    private Vertex CreateVertex(double[] v0, Edge e)
    {
      Vertex newv = new Vertex(v0);

      newv.SetVisible(false);

      newv.Connections.Add(e);

      // e should be split in two. The new vertex should therefor inherit e's graphical handle
      newv.Handle = e.Handle;

      return newv;
    }

    /// <summary>
    /// Splits v's first connection at v and adds v and the new piece to the scene element list by
    /// ID. It also inserts them into the owning section at positions 1 and 2, and gives v the
    /// broken edge's handle and layer.
    /// </summary>
    private void BreakLineAt(Vertex v)
    {
      // Splitting section should be stored in vertex' inherited edge since they now share section ownership
      Edge breaking = (Edge)v.Connections[0];
      Edge split = breaking.SplitAt(v);

      // Add elements to scene graph
      ElementList elements = sceneGraph.GetGraph();
      elements.Add(v.ID, v);
      elements.Add(split.ID, split);

      // Insert into section, allways needs to reside on top of owning edge
      Section s = breaking.Section;
      int refIndex = 0;
      s.InsertElementAt(refIndex + 1, v);
      s.InsertElementAt(refIndex + 2, split);

      // break (visualised as such) as it belongs to owning edge
      v.Handle = breaking.Handle;
      v.LayerID = breaking.LayerID;
    }
    /// <summary>
    /// Rejoins two visible, parallel edges that meet at a hidden vertex and deletes the vertex and
    /// the second edge. It returns false for intersections, endpoints, section boundaries, vertices
    /// that touch another scene object, and edge pairs that are hidden, not parallel or not
    /// end-to-start.
    /// </summary>
    private bool RestoreLineAt(Vertex v)
    {
      if (v.IsVisible() == false)
      {
        if (v.IsIntersection())
        {
          // Cannot restore this, as we would loose graph data
          return false;
        }
        else if (v.IsEndpoint())
        {
          // Cannot restore this, as we would loose graph data
          return false;
        }
        else if (v.IsSectionBoundary())
        {
          // Cannot restore this, as we would loose graph data
          return false;
        }
        else if (sceneGraph.GetObjectAt(v) != null)
        {
          // This is a dangler that touches another edge within another section
          return false;
        }
        else
        {
          // Must be breaked line of already established connection
          Edge e1 = (Edge)v.Connections[0];
          // Reaching here assumes the vertex has exactly two connections.
          Edge e2 = (Edge)v.Connections[1];

          if (!e1.IsVisible() || !e2.IsVisible() || !e1.IsParallelTo(e2))
          {
            return false;
          }

          // Orders the pair so e1 ends at v and e2 starts at v; if e2 ends at v and e1 starts at v
          // they are swapped, and any other layout is rejected.
          if (e1.End != v || e2.Begin != v)
          {
            if (e2.End == v && e1.Begin == v)
            {
              Edge tmp = e1;
              e1 = e2;
              e2 = tmp;
            }
            else
            {
              return false;
            }

          }

          Edge union = e1;

          // e1 now runs to e2's far end, and that vertex's reference to e2 is switched to e1.
          union.End = e2.End;
          union.End.Replace(e2, union);

          // remove vertex
          ElementList outputList = sceneGraph.GetGraph();
          outputList.Remove(v.ID);
          outputList.Remove(e2.ID);

          // remove from section
          // validate
          GraphList sectionGraph = union.Section.GetGraph();
          sectionGraph.Remove(v);
          sectionGraph.Remove(e2);
          // The section is invalidated instead of validated, leaving the rebuild to later.
          union.Section.Invalidate();

          return true;
        }
      }

      return false;
    }
    /// <summary>
    /// Tries to rejoin the line at each hidden vertex in the array. Results are ignored, so
    /// vertices that cannot be restored are left as they are.
    /// </summary>
    private void RestoreLinesAt(Graph[] vertices)
    {
      // restore lines and edges
      int verticesCount = vertices.Length;
      for (int i = 0; i < verticesCount; i++)
      {
        if ((vertices[i] is Vertex) && !vertices[i].IsVisible())
        {
          RestoreLineAt((Vertex)vertices[i]);
        }
      }
    }
    /// <summary>
    /// Builds a new section named after the file without its extension. Only a .dxf extension,
    /// compared case-insensitively, is read; any other file gives an empty section. Each group of
    /// objects from the reader takes the group's colour-table entry and the layer of its first
    /// element.
    /// </summary>
    private Section ReadFile(string filePath, List<int[]> colourTable, Dictionary<string, Guid> layerDictionary, ProgressClass progressStatus)
    {
      // Create fresh section
      SectionData resultSection = CreateSection();
      resultSection.Name = Path.GetFileNameWithoutExtension(filePath);

      string pathExtension = Path.GetExtension(filePath).ToLower();
      if (pathExtension == ".dxf")
      {
        DXFReader data = new DXFReader();

        int colour = 0;
        int sectionIndex = 0;
        Colour currentColour = new Colour();

        if (data.Open(filePath, progressStatus, layerDictionary))
        {
          try
          {
            // The out value is the index into colourTable for the group just read.
            ArrayList current = data.ReadGraphicalObject(out colour);

            while (current != null)
            {
              if (progressStatus != null)
              {
                progressStatus.SetStepProgress(data.CurrentFilePosition);
              }

              int graphicalElementsCount = current.Count;
              // Table entries are 0 to 255 per channel and are scaled to 0 to 1; for example 255,
              // 128, 0 becomes 1.0, about 0.502 and 0.0. An index outside the table keeps the
              // previous group's colour.
              if (colourTable != null && (colour >= 0 && colour < colourTable.Count))
              {
                currentColour.R = ((float)colourTable[colour][0]) / 255.0f; 
                currentColour.G = ((float)colourTable[colour][1]) / 255.0f;
                currentColour.B = ((float)colourTable[colour][2]) / 255.0f;
              }

              if (graphicalElementsCount > 0)
              {
                Guid layerID = ((Graph)current[0]).LayerID;
                for (int graphicalElementsIndex = 0; graphicalElementsIndex < graphicalElementsCount; graphicalElementsIndex++)
                {
                  Graph g = (Graph)current[graphicalElementsIndex];
                  g.Colour = currentColour.RGBa;
                  g.LayerID = layerID;
                  resultSection.AddGraphElement(g);
                }

                // The section's colour ends up as the colour of the last non-empty group.
                resultSection.Colour[0] = currentColour.R;
                resultSection.Colour[1] = currentColour.G;
                resultSection.Colour[2] = currentColour.B;
              }

              current = data.ReadGraphicalObject(out sectionIndex);

              if (current != null)
              {
                // The index is updated only while groups keep coming, so after the loop colour
                // still holds the last group's index.
                colour = sectionIndex;
              }
            }

            Color defaultColour = Color.Red; // default if missing colourTable

            if (colourTable != null && (colour >= 0 && colour < colourTable.Count))
            {
              Color.FromArgb(colourTable[colour][0], colourTable[colour][1], colourTable[colour][2]);
            }

            // Sections whose colour is black or white are shown in red.
            if (Colour.IsBlackOrWhite(resultSection.Colour))
            {
              resultSection.WinColour = Color.Red;
            }
          }
          catch (NullReferenceException nullRef)
          {
            logger.ErrorFormat("File format not accepted. ({0})", nullRef.Message);
            // A NullReferenceException while reading is reported as an unaccepted format, and the
            // section is returned with an empty graph.
            resultSection.GetGraph().Clear();
          }
        }
        else
        {
          logger.Error("File format not accepted.");
        }

        // The reader is closed whether or not it opened the file.
        data.Close();
      }
      return resultSection;
    }

    /// <summary>
    /// Adds a loaded section to the scene. A unit other than 1 rescales it first. When merging
    /// drawings, elements are either added as they are or filtered for duplicates. The section is
    /// rebuilt from the remaining edges if any were dropped, and added with hierarchy checking
    /// turned off during the call. Without merging, the section's graph becomes the scene graph.
    /// </summary>
    private void OpenFile(Section newSection, float unit, string path, bool addWithoutComparison)
    {
      GraphList g = newSection.GetGraph();
      int graphElementsCount = g.Count;

      string fileName = Path.GetFileName(path);

      if (unit != 1.0f)
      {
        newSection.Scale(unit);
      }

      if (mergeDrawing)
      {
        GraphList viewableGraph = null;

        if (addWithoutComparison)
        {
          viewableGraph = g;
          sceneGraph.AddGraph(g);
        }
        else
        {
          viewableGraph = UniqueElements(g, false);
          // The count now reflects only unique elements, so a file made entirely of duplicates
          // adds nothing.
          graphElementsCount = viewableGraph.Count;
        }


        if (graphElementsCount > 0)
        {
          // read data into current subset
          if (viewableGraph.Count != g.Count)
          {
            // Only edges are re-added, so vertices reach the new graph only through whatever
            // AddGraphElement does with an edge.
            newSection.SetGraph(new GraphList());
            for (int i = 0; i < viewableGraph.Count; i++)
            {
              if (viewableGraph[i] is Edge)
              {
                newSection.AddGraphElement((Edge)viewableGraph[i]);
              }
            }
          }

          newSection.InvalidateBoundary();
          newSection.Validate();

          // Hierarchy checking is off while the section is added and back on afterwards.
          CheckHierarchy = false;

          // Final step. validate changes
          sceneGraph.AddSection(newSection);

          // Check hierarchy for first opened drawing
          CheckHierarchy = true;
        }
      }
      else
      {
        int preferredStrategy = 0;

        // preferredStrategy is set to 0 just above, so this branch is the one taken.
        if (preferredStrategy <= 2)
        {
          // Use one large list and attach dependencies to that list

          sceneGraph.SetGraph(g);

          if (graphElementsCount > 0)
          {
            newSection.Validate();

            CheckHierarchy = false;

            // Final step. validate changes
            sceneGraph.AddSection(newSection);

            // Check hierarchy for first opened drawing
            CheckHierarchy = true;
          }
        }
        else
        {
          // Use several smaller lists and attach using a threadpool
          int processorCount = Environment.ProcessorCount;

          // Use one thread per processor
          int maxThreads = 1;

          int maxThreadCount = processorCount * maxThreads;

          // Each chunk handed to a worker holds at most 5000 elements.
          int threadWorkload = 5000;

          // Starts with maxThreadCount free slots; each WaitOne below takes one.
          pool = new Semaphore(maxThreadCount, maxThreadCount);

          GraphList graph = null;

          for (int i = 0; i < g.Count; )
          {
            graph = new GraphList(g.GetRange(0, Math.Min(threadWorkload, g.Count - i)));
            i += threadWorkload;

            pool.WaitOne();

            // This thread procedure performs the task.
            ThreadPool.QueueUserWorkItem(
              new WaitCallback(Worker),
              new ThreadInfo(graph, connectDrawing)
              );
          }

          // Wait for all threads in pool to calmdown.
          for (int i = 0; i < processorCount; i++)
          {
            pool.WaitOne();
          }

          // Done. Must release back to count == 0.
          pool.Release(processorCount);
        }
      }
    }


    /// <summary>
    /// The work of one Worker thread: a part of the drawing and whether to attach it.
    /// </summary>
    private class ThreadInfo
    {
      /// <summary>
      /// List is sorted by the worker, and Attach decides whether Attach2 then runs on it.
      /// </summary>
      public GraphList List;
      public bool Attach;

      public ThreadInfo(GraphList list, bool attach)
      {
        List = list;
        Attach = attach;
      }
    }

    /// <summary>
    /// Sorts list[left..right] by element number.
    /// </summary>
    private static void Quicksort(GraphList list, int left, int right)
    {
      // Ranges with fewer than two elements are left alone. Otherwise Sort is given right - left +
      // 1 items; for example left 0 and right 4 sort five elements, ordered by Number.
      if (right > left)
        list.Sort(left, right - left + 1, Comparer<Graph>.Create((a, b) => a.Number.CompareTo(b.Number)));
    }

    /// <summary>
    /// Waits one second, sorts the whole chunk by element number, then runs Attach2 on it when the
    /// chunk was queued for attaching.
    /// </summary>
    private void Worker(object info)
    {
      Thread.Sleep(1000);

      ThreadInfo threadInfo = (ThreadInfo)info;
      GraphList localSection = threadInfo.List;

      // Faster to quick sort on small lists than to attach.
      Quicksort(localSection, 0, localSection.Count - 1);

      if (threadInfo.Attach)
      {
        Attach2(localSection);
      }
    }

    /// <summary>
    /// Copies source into destination only when destination is empty. Example: an empty destination
    /// receives all of source, while one with 3 items is returned unchanged.
    /// </summary>
    private void AddGraph(ArrayList source, ArrayList destination)
    {
      int src = source.Count;
      int dest = destination.Count;

      if (dest > 0)
      {
        // Preserve partly loaded section
        return;
      }

      for (int i = 0; i < src; i++)
      {
        destination.Add(source[i]);
      }
    }
    /// <summary>
    /// Returns the elements of source that have no equal in destination. Vertices are filtered
    /// first, and edges of a duplicate vertex are re-pointed to the existing match. Surviving edges
    /// are then registered with their endpoints. With an empty destination every pair is copied
    /// unchanged.
    /// </summary>
    private ElementList UniqueElements(ElementList source, ArrayList destination)
    {
      ElementList graph = new ElementList();

      int destinationCount = destination.Count;

      if (destinationCount > 0)
      {
        foreach (KeyValuePair<Guid, Graph> row in source)
        {
          Graph element = row.Value;
          if (element is Vertex)
          {
            Vertex vElement = (Vertex)element;

            bool unique = true;
            // Scans destination linearly until the first Equals match, so cost grows with both
            // list sizes.
            for (int i = 0; i < destinationCount && unique != false; i++)
            {
              Graph c = (Graph)destination[i];
              if (vElement.Equals(c))
              {
                // Switch to existing one
                unique = false;

                // Each edge that began at the duplicate now begins at the existing vertex;
                // otherwise its end is moved.
                for (int connIndex = 0; connIndex < vElement.Connections.Count; connIndex++)
                {
                  Edge conn = (Edge)vElement.Connections[connIndex];

                  if (conn.Begin == vElement)
                  {
                    conn.Begin = (Vertex)c;
                  }
                  else
                  {
                    conn.End = (Vertex)c;
                  }
                }
              }
            }

            // Add only unique vertices
            if (unique)
            {
              graph.Add(vElement.ID, vElement);
            }
          }
        }

        // Edges are handled after vertices so their endpoints already refer to the kept vertices
        // when they are registered.
        foreach (KeyValuePair<Guid, Graph> row in source)
        {
          Graph element = row.Value;
          if (element is Edge)
          {
            Edge eElement = (Edge)element;

            bool unique = true;
            for (int i = 0; i < destinationCount && unique != false; i++)
            {
              Graph c = (Graph)destination[i];
              if (eElement.Equals(c))
              {
                // Switch to existing one
                unique = false;
              }
            }

            // Add only unique edges
            if (unique)
            {
              graph.Add(eElement.ID, eElement);
              // Connections are added only if missing, so no edge is listed twice on a vertex.
              if (!eElement.Begin.Connections.Contains(eElement))
              {
                eElement.Begin.Connections.Add(eElement);
              }
              if (!eElement.End.Connections.Contains(eElement))
              {
                eElement.End.Connections.Add(eElement);
              }
            }
          }
        }
      }
      else
      {
        // No need to examine list, just copy it
        foreach (KeyValuePair<Guid, Graph> row in source)
        {
          graph.Add(row.Key, row.Value);
        }
      }

      return graph;
    }

    /// <summary>
    /// With multipleSelect, each given section is toggled: added if absent from the earlier
    /// selection and removed by its index if present. Without it, the selection is cleared and
    /// replaced by the given sections.
    /// </summary>
    private void SelectSection(SceneElement[] selected, bool multipleSelect)
    {
      ArrayList oldSet = sceneGraph.GetSelection().GetSections();

      int selectedLength = selected.Length;
      if (multipleSelect)
      {
        for (int selectedIndex = 0; selectedIndex < selectedLength; selectedIndex++)
        {
          int resultIndex = oldSet.IndexOf(selected[selectedIndex]);
          if (resultIndex < 0)
          {
            sceneGraph.GetSelection().AddSection(selected[selectedIndex]);
          }
          else
          {
            // Toggle
            sceneGraph.GetSelection().RemoveSection(resultIndex);
          }
        }
      }
      else
      {
        ClearSelection();
        for (int i = 0; i < selectedLength; i++)
        {
          sceneGraph.GetSelection().AddSection(selected[i]);
        }
      }
    }
  }
}
