/*
 * Handles commands on stations and sections held in the shared sceneGraph: renaming, loading a
 * station from a DXF stream, removing, selecting, inserting at picked vertices, resizing, zooming,
 * drawing polylines, tracking view drags and joining loose vertices. Insertion keeps state across
 * calls. BeginInsertStation stores a type in toCreate. FollowMoveStation and FollowInsertStation
 * then track the mouse and collect picks into the vertices list, and EndInsertStation creates the
 * instance. When detailedSectioning is set, placing a vertex breaks the line under it through
 * BreakLineAt, and removing one calls RestoreLineAt. Drag tracking needs PushMatrix first, because
 * the follow methods measure every delta from the press point it stores in mouseTracker.
 */
using log4net;
using PelviNor;
using SyvoLia.Baseclasses;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace PelviNor
{
    /// <summary>
    /// A recepticle for mouse and keyboard events.
    /// </summary>
    public partial class CommandHandler
    {
        #region CommandHandlerResponse Methods

        /// <summary>
        /// The selected sections get the name provided
        /// </summary>
        /// <param name="newName">The new name.</param>
        public void RenameStation(string newName)
        {
            // Every selected object is cast to MovingObject, so the selection must hold only
            // stations or the cast throws; all of them get the same name.
            ArrayList orgList = sceneGraph.GetSelection().GetObjects();
            int count = orgList.Count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    MovingObject obj = (MovingObject)orgList[i];
                    obj.Name = newName;
                }
            }
            else
            {
                Console.WriteLine("An object has not been selected");
            }
        }

        /// <summary>
        /// Opens the station at the file 'path'.
        /// </summary>
        /// <param name="path">The path.</param>
        public void OpenStation(string path, List<int[]> colourTable)
        {
            bool mergeStations = SceneGraph.SectionUndevelopedDesign != null;

            // The station is named after the file name without its directory, so "maps/pump.dxf"
            // gives "pump.dxf".
            MovingObject station = new MovingObject(Path.GetFileName(path));

            // The overload reads the stream, replaces the station's graph and closes the reader
            // itself.
            OpenStation(station, new StreamReader(path), colourTable);

            ViewPanel.NormaliseGraph(station.GetGraph(), 2, false);
            
            Console.WriteLine("Opened " + path);
        }

        /// <summary>
        /// Reads the station from the stream provided.
        /// </summary>
        /// <param name="station">The station object that will have the graph replaced by what is provided</param>
        /// <param name="source">A StreamReader pointing to a *.dxf stream.</param>
        public void OpenStation(MovingObject station, StreamReader source, List<int[]> colourTable)
        {
            // graph collects every element read, whether or not it later becomes a face, and
            // becomes the station's graph even if reading stops part way.
            GraphList graph = new GraphList();
            DXFReader strmRdr = new DXFReader();

            if (strmRdr.Open(source, null))
            {
                try
                {
                    ArrayList graphList = new ArrayList();
                    // colour starts as opaque red in RGBA order and carries over between objects.
                    // An object whose table entry is black or white, or whose index lies outside
                    // the table, keeps the colour of the object before it.
                    float[] colour = new float[] { 1.0f, 0.0f, 0.0f, 1.0f };
                    int colourIndex = 0, nextColourIndex = 0;

                    // ReadGraphicalObject returns null at the end of the stream; each call also
                    // yields the colour index of the object it returned.
                    ArrayList items = strmRdr.ReadGraphicalObject(out colourIndex);
                    while (items != null)
                    {
                        if (items.Count > 0)
                        {
                            // All items are cast to Graph and the first to Vertex, so a batch of
                            // another type throws InvalidCastException, which the catch below does
                            // not handle.
                            graph.AddRange(items.Cast<Graph>().ToList());
                            Vertex item = (Vertex)items[0];

                            if (item.Section != null)
                            {
                                // When the first vertex carries a section, that section's elements
                                // are recoloured and gathered into graphList, the only source of
                                // the station's faces.
                                GraphList subGraph = item.Section.GetGraph();

                                if (colourTable != null &&
                                    colourIndex >= 0 && colourIndex < colourTable.Count)
                                {
                                    if(!Colour.IsBlackOrWhite(colourTable[colourIndex]))
                                        colour = Colour.FromColourTable(colourIndex, colourTable).RGBa;
                                }
                                for (int i = 0; i < subGraph.Count; i++)
                                {
                                    subGraph[i].Colour = colour;
                                }

                                graphList.AddRange(subGraph);
                                // The section reference is dropped from the vertex once its
                                // elements have been copied out.
                                item.Section = null;
                            }
                        }
                        // The index is only kept when another object was read, so after the loop
                        // colourIndex belongs to the last object in the stream, and that index
                        // decides WinColour below.
                        items = strmRdr.ReadGraphicalObject(out nextColourIndex);
                        if (items != null)
                            colourIndex = nextColourIndex;
                    }
                    Color wincol = Color.Red;
                    if (colourTable != null &&
                        colourIndex >= 0 && colourIndex < colourTable.Count)
                    {
                        // Only the first three table values are used, as red, green and blue; the
                        // resulting colour is opaque.
                        wincol = Color.FromArgb(colourTable[colourIndex][0],
                            colourTable[colourIndex][1], colourTable[colourIndex][2]);
                        station.WinColour = wincol;
                    }

                    // A black or white station colour falls back to a red window colour, whatever
                    // the table gave.
                    if (Colour.IsBlackOrWhite(station.Colour))
                        station.WinColour = Color.Red;


                    // Only Face elements become faces; when no sections were read, the station's
                    // faces are left untouched.
                    if (graphList.Count > 0)
                        station.SetFaces(graphList.OfType<SyvoLia.Baseclasses.Face>().ToList());

                }
                catch (NullReferenceException e)
                {
                    // Only a NullReferenceException is caught and logged; the elements read before
                    // it still become the station's graph below.
                    logger.ErrorFormat("File format not accepted. ({0})", e.Message);
                }
            }
            // The reader is closed whether or not Open succeeded, and the graph is set either way,
            // empty if Open failed.
            strmRdr.Close();

            station.SetGraph(graph);
            source.Close();
        }

        /// <summary>
        /// Removes the selected stations.
        /// </summary>
        public void RemoveStations()
        {
            // Stations are removed without validating each one. The list is then cleared and
            // sections are validated once for the whole batch.
            ArrayList selection = sceneGraph.GetSelection().GetObjects();
            int count = selection.Count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    RemoveStation((MovingObject)selection[i], false);
                }
                selection.Clear();
                sceneGraph.ValidateSections();
            }
            else
            {
                Console.WriteLine("An object has not been selected.");
            }
        }

        /// <summary>
        /// Removes the station.
        /// </summary>
        /// <param name="station">The station to remove.</param>
        public void RemoveStation(MovingObject station, bool validate)
        {
            // The vertices the station occupied get their lines restored only under
            // detailedSectioning, undoing the BreakLineAt done when they were placed.
            sceneGraph.RemoveObject(station);
            if (station.IsMultiplePositionObject())
            {
                ArrayList positions = station.GetPosition();
                for (int i = 0; i < positions.Count; i++)
                {
                    Vertex vertex = (Vertex)positions[i];
                    if (detailedSectioning)
                    {
                        RestoreLineAt(vertex);
                    }
                }
            }
            else
            {
                Vertex vertex = station.GetSpace().GetPosition();
                if (detailedSectioning)
                {
                    RestoreLineAt(vertex);
                }
            }
            // With validate false, the caller must remove the station from the selection and
            // validate sections itself, as RemoveStations does.
            if (validate)
            {
                sceneGraph.GetSelection().RemoveObject(station);
                sceneGraph.ValidateSections();
            }
        }

        public void SelectStation(ViewPanel currentView, int[] mousePos)
        {
            // Only the first element hit under the cursor is selected, replacing any selection; a
            // miss clears it.
            SceneElement[] selected = currentView.SelectSceneElements(mousePos[0], mousePos[1], sceneGraph.GetObjects());
            int count = selected.Length;
            if (count > 0)
            {
                StationSelect(selected[0], false/*multiple*/);
            }
            else
            {
                ClearSelection();
            }
        }

        public void StationSelect(int selected)
        {
            // Selects the scene object at the given index in the scene graph as a single
            // selection.
            StationSelect(sceneGraph.GetObject(selected), false/*multiple*/);
        }

        /// <summary>
        /// Select the specified scene element
        /// </summary>
        /// <param name="selected">A SceneElement</param>
        /// <param name="multipleSelect">if true, then the scene element will be omitted when already present and appended when not</param>
        public void StationSelect(SceneElement selected, bool multipleSelect)
        {
            // In toggle mode the element is added when absent and removed by index when present.
            // In single mode the selection is replaced unless this element is already the sole
            // selected one, in which case it is left as is.
            ArrayList selection = sceneGraph.GetSelection().GetObjects();
            int select = selection.IndexOf(selected);
            if (multipleSelect)
            {
                if (select < 0)
                {
                    sceneGraph.GetSelection().AddObject(selected);
                }
                else
                {
                    sceneGraph.GetSelection().RemoveObject(select);
                }
            }
            else if (select < 0 || selection.Count > 1)
            {
                ClearSelection();
                sceneGraph.GetSelection().AddObject(selected);
            }

            // The Selected flag is set on each scene object sharing the element's ID, which may be
            // more than one object.
            for (int i = 0; i < sceneGraph.GetObjects().Count; i++)
            {
                if (sceneGraph.GetObject(i).ID == selected.ID)
                {
                    sceneGraph.GetObject(i).Selected = true;
                }
            }
        }

        public void FollowMoveStation(ViewPanel currentView, int[] mousePos)
        {
            // Without a type chosen by BeginInsertStation there is nothing to move.
            if (toCreate == null) { return; }
            Guid[] selected = currentView.SelectGraphElements(mousePos[0], mousePos[1], true);
            Graph[] existinggraph = GetVertices(selected);
            int count = existinggraph.Length;
            Vertex vertex;
            // Snapping order: an existing vertex under the cursor wins; otherwise, with
            // detailedSectioning, the first hit element is taken as an Edge; otherwise the cursor
            // is unprojected to a free point.
            if (count > 0)
            {
                vertex = (Vertex)existinggraph[0];
            }
            else if (detailedSectioning && selected.Length > 0)
            {
                // The first hit is cast to Edge, so any hit that is not a vertex must be an edge
                // here.
                Edge segment = (Edge)sceneGraph.GetGraph(selected[0]);
                if (segment.IsVisible())
                {
                    // On a visible edge a new vertex is made at the cursor. On a hidden edge the
                    // preview snaps to End when it is an intersection or section boundary, and to
                    // Begin otherwise.
                    vertex = CreateVertex(currentView, mousePos, segment);
                }
                else if (segment.End.IsIntersection() || segment.End.IsSectionBoundary())
                {
                    vertex = segment.End;
                }
                else
                {
                    vertex = segment.Begin;
                }
            }
            else
            {
                double[] coord = currentView.Unproject(mousePos[0], mousePos[1]);
                vertex = new Vertex(coord);
            }
            MovingObject follower = (MovingObject)toCreate;
            // Only the preview object's position changes; nothing is added to the scene graph
            // until EndInsertStation.
            follower.GetSpace().SetPosition(vertex);
        }

        public void ResizeBy(double scale)
        {
            ArrayList orgList = sceneGraph.GetSelection().GetObjects();
            int count = orgList.Count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    MovingObject obj = (MovingObject)orgList[i];
                    double[] tran = obj.GetSpace().GetTransform();
                    // Element 2 of the transform is taken as the current size and multiplied by 2
                    // to the power scale: scale 1 doubles it (3 becomes 6), scale -1 halves it and
                    // 0 leaves it unchanged.
                    double size = tran[2];
                    size *= Math.Pow(2, scale);
                    obj.GetSpace().SetScale(size);
                }
            }
            else
            {
                Console.WriteLine("An object has not been selected");
            }
        }

        public void BeginInsertStation(int type)
        {
            BeginBoundary();
            // A negative type ends insertion mode by clearing toCreate, which turns
            // FollowMoveStation into a no-op.
            if (type < 0)
            {
                toCreate = null;
            }
            else
            {
                // The object comes from the scene graph's defaults by index. Its Name is read
                // straight away, so the index must resolve to an object.
                toCreate = sceneGraph.GetDefaults().GetObject(type);
                Console.WriteLine("The object type " + toCreate.Name + " selected.");
            }
        }

        /// <summary>
        /// The selected vertex is added to, or removed from, the positions of the station being inserted
        /// </summary>
        public void FollowInsertStation()
        {
            // Only multi-position types collect vertices; single-position types are placed by
            // EndInsertStation alone.
            if (((MovingObject)toCreate).IsMultiplePositionObject())
            {
                Vertex vertex = GetVertex(GetSelection());

                // Can only insert on the graph 'grout' lines
                if (vertex == null)
                {
                    return;
                }

                // Picking a vertex already in the list toggles it off, so each vertex appears at
                // most once.
                int index = vertices.IndexOf(vertex);
                if (index < 0)
                {
                    vertices.Add(vertex);
                    if (detailedSectioning && vertex.Section == null)
                    {
                        // A line is only broken when the vertex lies outside any section. Removing
                        // a vertex restores its line whenever detailedSectioning is set.
                        BreakLineAt(vertex);
                    }
                }
                else
                {
                    vertices.RemoveAt(index);
                    if (detailedSectioning)
                    {
                        RestoreLineAt(vertex);
                    }
                }
            }
        }

        public void CancelInsertStation()
        {
            ClearSelection();
        }

        /// <summary>
        /// The highlighted scene element is finalised as a selection
        /// </summary>
        public void EndInsertStation()
        {
            // toCreate is cast without a null check, so insertion must have been started with a
            // non-negative type.
            if (((MovingObject)toCreate).IsMultiplePositionObject())
            {
                int count = vertices.Count;
                // With no collected vertices no station is created, but under detailedSectioning
                // every section is still validated.
                if (count > 0)
                {
                    // The instance, not toCreate itself, is positioned and added; BeginBoundary
                    // then starts the next insertion.
                    MovingObject station = (MovingObject)toCreate.InstanceOf();
                    station.SetPosition(vertices);
                    sceneGraph.AddObject(station);
                    BeginBoundary();
                }
                if (detailedSectioning)
                {
                    count = sceneGraph.SectionCount;
                    for (int i = 0; i < count; i++)
                    {
                        sceneGraph.GetSection(i).Validate();
                    }
                }
            }
            else
            {

                Vertex vertex = GetVertex(GetSelection());
                if (vertex == null)
                {
                    return;
                }

                // A single-position type is treated as a Section. When it has no graph, it gets a
                // default X shape of four edges from the origin to (10,10,0), (-10,10,0),
                // (-10,-10,0) and (10,-10,0).
                if (((Section)(MovingObject)toCreate).GetGraph() == null)
                {
                    GraphList mrgGraph = new GraphList();
                    Vertex origin = new Vertex(0, 0, 0);
                    mrgGraph.Add(origin);
                    Vertex lowerLeft = new Vertex(10, 10, 0);
                    mrgGraph.Add(lowerLeft);
                    Edge edge = new Edge(origin, lowerLeft);
                    mrgGraph.Add(edge);
                    lowerLeft = new Vertex(-10, 10, 0);
                    mrgGraph.Add(lowerLeft);
                    edge = new Edge(origin, lowerLeft);
                    mrgGraph.Add(edge);
                    lowerLeft = new Vertex(-10, -10, 0);
                    mrgGraph.Add(lowerLeft);
                    edge = new Edge(origin, lowerLeft);
                    mrgGraph.Add(edge);
                    lowerLeft = new Vertex(10, -10, 0);
                    mrgGraph.Add(lowerLeft);
                    edge = new Edge(origin, lowerLeft);
                    mrgGraph.Add(edge);

                    ((Section)(MovingObject)toCreate).SetGraph(mrgGraph);
                }
                ((Section)(MovingObject)toCreate).ResetBeforeSave();

                // The instance is moved to the picked vertex and passed to PositionStation before
                // it joins the scene graph and sections are validated.
                MovingObject station = (MovingObject)toCreate.InstanceOf();
                station.GetSpace().SetPosition(vertex);
                PositionStation(station);
                sceneGraph.AddObject(station);

                sceneGraph.ValidateSections();
                BeginBoundary();
            }
        }

        public void EndInsertPoint()
        {
            Vertex vertex = GetVertex(GetSelection());
            if (vertex == null)
            {
                return;
            }

            // As in FollowInsertStation, a line is broken only for a vertex outside any section;
            // the selection is cleared afterwards.
            if (detailedSectioning && vertex.Section == null)
            {
                BreakLineAt(vertex);
            }


            sceneGraph.ValidateSections();

            ClearSelection();
        }

        public void ZoomBy(ViewPanel currentView, int[] mousePos, float stride)
        {
            // The stride is a step of zoom (+0.1 in, -0.1 out by as much); the view takes a factor.
            if (mousePos == null)
            {
                // The factor is exp(stride): 0.1 gives about 1.105 and -0.1 about 0.905, which are
                // reciprocals, so equal steps in and out cancel.
                currentView.ZoomBy(Math.Exp(stride));
            }
            else
            {
                // The world point under the cursor is recorded before zooming and reprojected
                // after. The scene is then moved by the difference so that point stays under the
                // cursor: if it now projects to (110,55) with the mouse at (100,50), the scene
                // shifts by (-10,-5).
                double[] unproject = currentView.Unproject(mousePos[0], mousePos[1]);
                currentView.ZoomBy(Math.Exp(stride));
                int[] project = currentView.Project(unproject[0], unproject[1], unproject[2]);
                int[] tran = new int[] { mousePos[0] - project[0], mousePos[1] - project[1] };
                currentView.TranslateScene(tran[0], tran[1]);
                currentView.EndTranslateScene();
            }
        }

        public void FollowPolyLine()
        {
            ElementList selectionList = sceneGraph.GetSelection().GetGraph();
            // The selection must hold at least one edge, because Last throws on an empty list. The
            // last edge is the rubber band following the mouse.
            Edge lastPoint = (Edge)selectionList.Last().Value;
            // A new edge is started only from a last edge whose ends differ, beginning and ending
            // at its End; a zero-length last edge is left as the rubber band.
            if (!lastPoint.Begin.Equals(lastPoint.End))
            {
                Vertex insertElement = lastPoint.End;
                lastPoint = new Edge(insertElement, insertElement);
                sceneGraph.GetSelection().AddGraph(lastPoint);
            }
        }

        public void EndPolyLine()
        {
            ElementList list = sceneGraph.GetSelection().GetGraph();
            // The last element is the rubber-band edge and is left out: four elements give three
            // edges, and a lone rubber band gives none.
            int count = list.Count - 1;
            if (count > 0)
            {
                Section section = CreateSection();
                //Close polyline and insert into drawing.
                if (closed && count > 1)
                {
                    // When closed with at least two edges, the rubber-band slot is overwritten by
                    // an edge from the last committed End back to the first Begin, and count grows
                    // to include it. Four elements give three edges plus the closing one.
                    Vertex strt = ((Edge)list[0]).Begin;
                    Vertex end = ((Edge)list[count - 1]).End;
                    list[count] = new Edge(end, strt);
                    count++;
                }
                for (int i = 0; i < count; i++)
                {
                    Edge ge = (Edge)list[i];
                    // Each edge is registered in both endpoints' Connections and added to the new
                    // section and to the scene graph.
                    ge.Begin.Connections.Add(ge);
                    ge.End.Connections.Add(ge);
                    section.AddGraphElement(ge);
                    sceneGraph.AddGraphElement(ge);
                }
                // The new section is validated on its own before it joins the scene graph, then
                // all sections are validated together.
                section.InvalidateBoundary();
                section.Validate();
                sceneGraph.AddSection(section);
                sceneGraph.ValidateSections();
            }
            // The selection is cleared even when no section was made.
            sceneGraph.GetSelection().Clear();
        }

        /// <summary>
        /// The selected section(s) gets the provided name.
        /// </summary>
        /// <param name="newName">The new name.</param>
        public void RenameSection(string newName)
        {
            // Selected sections are cast to SceneElement and all get the same name.
            ArrayList sections = sceneGraph.GetSelection().GetSections();
            int count = sections.Count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    SceneElement sec = (SceneElement)sections[i];
                    sec.Name = newName;
                }
            }
            else
            {
                Console.WriteLine("A section has not been selected");
            }
        }

        #endregion

        #region User Interface Primitives (Recording and Playback)
        public void PushMatrix(ViewPanel currentView, int[] mousePos)
        {
            currentView.PushMatrix();
            // Only X and Y matter at press time; the follow methods store the drag delta in Width
            // and Height.
            mouseTracker = new Rectangle(mousePos[0], mousePos[1], 0, 0);  // Rectangle used purely as tracker point
        }
        public void PopMatrix(ViewPanel currentView)
        {
            currentView.PopMatrix();
        }
        public void FollowRotate(ViewPanel currentView, int[] mousePos)
        {
            // Each follow step pops the matrix pushed at press time and applies the total delta
            // from the press point, since mouseTracker.X and Y never change during the drag.
            PopMatrix(currentView);
            mouseTracker.Width = mousePos[0] - mouseTracker.X;
            mouseTracker.Height = mousePos[1] - mouseTracker.Y;
            if (mouseTracker.Width != 0 || mouseTracker.Height != 0)
            {
                // With constrained orbit on and a tool handling CMD_VIEW_ROTATE, the delta goes to
                // that rotation tool and the plain scene rotation is skipped.
                if (RotationTool.ConstrainedOrbit && MiningTool.IsHandled(CommandsAndStates.CMD_VIEW_ROTATE))
                {
                    ((RotationTool)MiningTool.CommandHandlerFor(CommandsAndStates.CMD_VIEW_ROTATE, null)).
                    RotateView(currentView, mouseTracker);
                    return;
                }
                currentView.RotateScene(mouseTracker.Width, mouseTracker.Height);
            }
        }

        public void FollowRotatePlane(ViewPanel currentView, int[] mousePos)
        {
            PopMatrix(currentView);
            mouseTracker.Width = mousePos[0] - mouseTracker.X;//width used purely as a delta value
            mouseTracker.Height = mousePos[1] - mouseTracker.Y;//height used purely as a delta value
            if (mouseTracker.Width != 0 || mouseTracker.Height != 0)
            {
                int x = mousePos[0];
                int y = mousePos[1];
                // The rotation is AngleOf at the cursor minus the stored angle field, applied
                // about the Z axis.
                double deltaAngle = currentView.AngleOf(x, y) - angle;
                double[] axis = VectorSpace.ZAxis;
                currentView.Rotate(deltaAngle, axis);
            }
        }

        public void FollowTranslate(ViewPanel currentView, int[] mousePos)
        {
            PopMatrix(currentView);

            mouseTracker.Width = mousePos[0] - mouseTracker.X;//width used as the delta value
            mouseTracker.Height = mousePos[1] - mouseTracker.Y;
            if (mouseTracker.Width != 0 || mouseTracker.Height != 0)
            {
                // A drag that is back at the press point applies no translation.
                currentView.TranslateScene(mouseTracker.Width, mouseTracker.Height);
            }
        }

        public void EndTranslate(ViewPanel currentView, int[] mousePos)
        {
            PopMatrix(currentView);
            // EndTranslateScene is called after the pop, as ZoomBy also does after its own
            // translation.
            currentView.EndTranslateScene();
        }

        public void Attach()
        {
            // A negative horizontal tolerance disables attaching. The vertical tolerance is used
            // only in the vertex-to-vertex test.
            double nearPoint = Coordinate.Tolerance;
            double nearPointV = Coordinate.VerticalTolerance;
            if (nearPoint < 0.0) { return; }

            VectorTransforms linalg = VectorSpace.LinearAlgebra();

            BeginBoundary();

            ElementList graph = sceneGraph.GetGraph();
            // Progress has two groups: attaching first, then validating merged intersections.
            ProgressClass progress = new ProgressClass(new string[] { "Attaching " + graph.Count + " points", "Validating intersections" });
            // The maximum is set to 1 first so the bar has a range while the vertices are sorted.
            progress.Maximum = 1;
            progress.SetStepProgress(0);
            Vertex[] vertexArray = SortedVertexArray(graph).ToArray();

            int count = vertexArray.Length;
            int added = 0;
            progress.Maximum = count;

            // Progress is reported about every 1%. With 1000 vertices n becomes 10, 20, 30 and so
            // on, so updates come at i = 0, 10, 20; with fewer than 100 vertices most steps
            // report.
            int n = 0, p = 0;
            for (int i = 0; i < count; i++)
            {
                if (i >= n)
                {
                    progress.SetStepProgress(i);
                    p++;
                    n = (p * count) / 100;//100%
                }

                Vertex vertex = vertexArray[i];
                // Each vertex is compared only with later ones, so each pair is tested once, in a
                // quadratic scan over all vertices.
                if (vertex.Open())
                {
                    for (int j = i + 1; j < count; j++)
                    {
                        Vertex connection = vertexArray[j];
                        if (connection.Open())
                        {
                            // The candidate is closed, and reopened only when its existing
                            // connection to vertex is hidden or a new connector was made to it. A
                            // candidate already joined by a visible edge stays closed.
                            connection.Close();

                            if (vertex.ConnectsTo(connection))
                            {
                                if (!vertex.ConnectionTo(connection).IsVisible())
                                {
                                    connection.Open();
                                }
                            }
                            else if (vertex.CloserThan(nearPoint, nearPointV, connection))
                            {
                                // Vertices within the horizontal and vertical tolerances that are
                                // not already connected get a new connector, after the section at
                                // vertex is invalidated.
                                sceneGraph.InvalidateSectionAt(vertex);
                                Edge line = CreateConnection(vertex, connection);
                                added++;

                                // The connector joins the section of the candidate's first edge,
                                // if it has one, and is always added to the scene graph.
                                if (connection.Connections != null && connection.Connections.Count > 0 &&
                                    ((Edge)connection.Connections[0]).Section != null)
                                {
                                    ((Edge)connection.Connections[0]).Section.AddGraphElement(line);
                                }
                                sceneGraph.AddGraph(line);
                                connection.Open();
                            }
                        }
                    }

                    // With detailedSectioning, vertex is also projected onto each nearby visible
                    // edge it does not touch. Each projection Project returns becomes a new vertex
                    // on that edge, queued in the shared vertices list.
                    if (detailedSectioning)
                    {
                        for (int j = 0; j < graph.Count; j++)
                        {
                            if (graph[j] is Edge)// Check if line
                            {
                                Edge connection = (Edge)graph[j];
                                if (connection.IsVisible() &&
                                     !vertex.ConnectsTo(connection) && vertex.CloserThan(nearPoint, connection)
                                     )
                                {
                                    // overshadow each vertex, project each into line component, and insert each vertex into the graph.
                                    double[] projection = linalg.Project(vertex.Coord, connection.Begin.Coord, connection.End.Coord);
                                    if (projection != null)
                                    {
                                        vertices.Add(CreateVertex(projection, connection));
                                    }
                                }

                            }
                        }

                        //Breaklineat & createconnection.
                        for (int k = 0; k < vertices.Count; k++)
                        {
                            Vertex projected = (Vertex)vertices[k];
                            // Each queued vertex splits its edge and is joined to vertex. The
                            // connector goes into the section of vertex's first edge, if that edge
                            // has one.
                            BreakLineAt(projected);
                            Edge line = CreateConnection(projected, vertex);
                            added++;
                            if (vertex.Connections != null && vertex.Connections.Count > 0 &&
                                ((Edge)vertex.Connections[0]).Section != null)
                            {
                                ((Edge)vertex.Connections[0]).Section.AddGraphElement(line);
                            }
                            sceneGraph.AddGraph(line);

                            // Check for intersection of this line with other lines
                            for (int j = 0; j < vertex.Connections.Count - 1; j++)// Add intersection dissections if required.
                            {
                                // Hidden sectioned edges at vertex, except the last connection,
                                // are moved onto the projected vertex. The j-- step relies on
                                // Replace removing the edge from vertex.Connections; otherwise the
                                // same entry would be handled again.
                                Edge intrsct = (Edge)vertex.Connections[j];
                                if (!intrsct.IsVisible() && intrsct.Section != null)
                                {
                                    Section section = intrsct.Section;
                                    section.RemoveGraphElement(intrsct);
                                    intrsct.Replace(vertex, projected);
                                    section.AddGraphElement(intrsct);
                                    j--;
                                }
                            }
                        }
                        // The queue is emptied for each vertex so projections never carry over to
                        // the next one.
                        vertices.Clear();
                    }
                }
                // vertex is closed once its pass ends.
                vertex.Close();
            }
            // added counts connectors from both the vertex pairing and the projections.
            System.Console.WriteLine("Used " + added + " connectors to attach loose ends within " + nearPoint + " meters.");
            progress.NextGroup(1);
            progress.SetStepProgress(0);
            // validate loose ends.
            vertexArray = SortedVertexArray(graph).ToArray();
            count = vertexArray.Length;
            progress.Maximum = count;
            added = 0;
            for (int i = 0; i < count; i++)
            {
                progress.SetStepProgress(i);
                Vertex vertex = vertexArray[i];
                // Second pass: an open intersection joined by a hidden edge to another
                // intersection absorbs that intersection. Connections are walked backwards because
                // edges are removed during the walk.
                if (vertex.Open() && vertex.IsIntersection())
                {
                    for (int j = vertex.Connections.Count - 1; j >= 0; j--)
                    {
                        Edge connection = (Edge)vertex.Connections[j];
                        if (!connection.IsVisible())
                        {
                            Vertex linkedVertex = connection.Opposite(vertex);
                            if (linkedVertex.IsIntersection())
                            {
                                for (int k = linkedVertex.Connections.Count - 1; k >= 0; k--)
                                {
                                    Edge linkage = (Edge)linkedVertex.Connections[k];
                                    // Every other sectioned edge of the linked vertex is moved
                                    // onto vertex. An edge whose Replace fails is dropped from the
                                    // scene graph, having already left its section.
                                    if (!ReferenceEquals(linkage, connection) && linkage.Section != null)
                                    {
                                        Section section = linkage.Section;
                                        section.RemoveGraphElement(linkage);
                                        if (linkage.Replace(linkedVertex, vertex))
                                        {
                                            section.AddGraphElement(linkage);
                                        }
                                        else
                                        {
                                            sceneGraph.RemoveGraph(linkage);
                                        }
                                    }
                                }
                                if (connection.Section != null)
                                {
                                    connection.Section.RemoveGraphElement(connection);
                                }
                                // The hidden joining edge is removed from its section and from the
                                // scene graph, and the linked vertex is reopened.
                                sceneGraph.RemoveGraph(connection);
                                linkedVertex.Open();

                                added++;
                            }
                        }
                    }
                }
                vertex.Close();
            }
            // Each merge joins two vertices, so 3 merges report 6 merged vertices and 3
            // intersections.
            System.Console.WriteLine("Merged " + added * 2 + " connected vertices to create " + added + " larger intersections.");

            progress.Close();
        }
        #endregion
    }
}
