/*
 * Implements the view, rotation, section and layer commands of the command handler, all working on
 * `sceneGraph` and its current selection. The zoom commands gather coordinates, wrap them in a
 * bounding cube, project it and zoom to the result. Rotation and vertex moving are two-step
 * interactions: a Begin method stores state in `mouseTracker`, `angle`, `angle2` and `toCreate`,
 * or in `vertices` and a preview in the selection, and the matching Follow method reads it on each
 * pointer move, so Begin must run first. The section commands turn visible lines into a new
 * validated section. The layer commands change each element's `Layer` and clear a section's
 * drawing cache whenever an edge's effective visibility changes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Linq;
using SyvoLia.Baseclasses;
using Point=System.Drawing.Point;
using System.Windows.Forms;

namespace PelviNor
{
    public partial class CommandHandler
    {
        /// <summary>
        /// Collects a coordinate for every kind of selected item: loose vertices and edges,
        /// sections, installations, vehicles, images and block models, including the corners of
        /// their 3D drawing surfaces. It then fits the view to the bounding cube and moves the
        /// rotation centre to the cube's centre.
        /// </summary>
        public void ZoomSelection(ViewPanel currentView)
        {
            SceneGraph selection = sceneGraph.GetSelection();

            List<Coordinate> coordinates = new List<Coordinate>();
            foreach (KeyValuePair<Guid, Graph> pair in selection.GetGraph())
            {
                Graph graph = pair.Value;
                // The loose selection graph is expected to hold only vertices and edges; any
                // element that is not a `Vertex` is cast to `Edge`, and both of its endpoints are
                // added.
                if (graph is Vertex)
                {
                    coordinates.Add(new Coordinate(((Vertex)graph).Coord));
                }
                else
                {
                    coordinates.Add(new Coordinate(((Edge)graph).Begin.Coord));
                    coordinates.Add(new Coordinate(((Edge)graph).End.Coord));
                }
            }
            // Add sections
            int sectionCount = selection.SectionCount;
            for (int i = 0; i < sectionCount; i++)
            {
                // A section contributes every coordinate in its graph, not just its ends.
                coordinates.AddRange(Coordinate.ExtractCoordinates(selection.GetSection(i).GetGraph()));
            }
            // Add installations 
            int objectCount = selection.ObjectCount;
            for (int i = 0; i < objectCount; i++)
            {
                // An installation contributes only its position point, not its extent.
                coordinates.Add(new Coordinate(selection.GetObject(i).GetSpace().GetPosition().Coord));
            }

            //Add vehicles
            {
                int vehCount = selection.GetVehicles().Count;
                for (int i = 0; i < vehCount; i++)
                {
                    coordinates.Add(new Coordinate(selection.GetVehicleAt(i).GetSpace().GetPosition().Coord));
                }
            }



            // Add surroundings
            int surroundCount = selection.GetImages().Count;
            for (int i = 0; i < surroundCount; i++)
            {
                // An image may have no graph, so its graph coordinates are added only when one
                // exists.
                if (selection.GetImageAt(i).GetGraph() != null)
                {
                    coordinates.AddRange(Coordinate.ExtractCoordinates(selection.GetImageAt(i).GetGraph()));
                }

                ItemVisualisationModel visual = selection.GetImageAt(i).VisualisationModel;
                // The corners of each drawing surface give the real 3D extent of the model, which
                // the position point alone would not cover.
                if (visual != null && visual.DrawingSurface != null)
                {
                    //Add all 3d-object coordinates
                    for (int j = 0; j < visual.DrawingSurface.Count; j++)
                    {
                        for (int k = 0; k < visual.DrawingSurface[j].CornerCount; k++)
                        {
                            coordinates.Add(visual.DrawingSurface[j].GetCorner(k));
                        }
                    }
                }
            }

            // Add new surroundings
            int blockModelCount = selection.BlockModelCount;
            for (int i = 0; i < blockModelCount; i++)
            {
                // Block models add their graph coordinates without a null check, unlike images
                // above.
                coordinates.AddRange(Coordinate.ExtractCoordinates(selection.GetBlockModelAt(i).GetGraph()));

                ItemVisualisationModel visual = selection.GetBlockModelAt(i).VisualisationModel;
                if (visual != null && visual.DrawingSurface != null)
                {
                    //Add all 3d-object coordinates
                    for (int j = 0; j < visual.DrawingSurface.Count; j++ )
                    {
                        for (int k = 0; k < visual.DrawingSurface[j].CornerCount; k++)
                        {
                            coordinates.Add(visual.DrawingSurface[j].GetCorner(k));
                        }
                    }
                }
            }
            // With an empty selection nothing happens: neither the zoom nor the rotation centre
            // changes.
            if (coordinates.Count > 0)
            {
                Cube bounds = Cube.CreateFromCoordinates(coordinates);
                Rectangle rectangle = currentView.Project(bounds);
                // Pads the projected box by 10 pixels on every side so the items are not drawn
                // flush against the edge; for example, (100, 50, 200×80) becomes (90, 40,
                // 220×100).
                rectangle = new System.Drawing.Rectangle(rectangle.X - 10, rectangle.Y - 10, rectangle.Width + 20, rectangle.Height + 20);
                ZoomToRectangle(currentView, rectangle);

                // The rotation centre is the centre of the unpadded cube, not of the padded screen
                // rectangle.
                Coordinate center = bounds.Centerpoint;
                currentView.SetRotCenter(center.X, center.Y, center.Z);
            }
        }

        /// <summary>
        /// Fits the view to every vertex and edge in the scene graph and centres rotation there;
        /// unlike ZoomSelection, it adds no padding and does not include objects, images or their
        /// models.
        /// </summary>
        public void ZoomAll(ViewPanel currentView)
        {
            List<Coordinate> coordinates = Coordinate.ExtractCoordinates(new GraphList(sceneGraph.GetGraph().Select(o => o.Value).ToList()));
            Cube bounds = Cube.CreateFromCoordinates(coordinates);
            Rectangle rectangle = currentView.Project(bounds);
            ZoomToRectangle(currentView, rectangle);

            Coordinate center = bounds.Centerpoint;
            currentView.SetRotCenter(center.X, center.Y, center.Z);
        }

        /// <summary>
        /// Starts a rotation drag. It picks the single selected rotatable item, records the press
        /// point and the item's starting angles, and stores the item in `toCreate` for
        /// FollowRotateObject.
        /// </summary>
        public void BeginRotateObject(ViewPanel currentView, int[] mousePos)
        {
            SceneGraph selection = sceneGraph.GetSelection();

            // The counts of all four item kinds must add up to exactly one; for example, one
            // vehicle plus one image gives 2, so `toCreate` is set to null and later drags do
            // nothing.
            if (selection.ObjectCount + selection.GetImages().Count + selection.BlockModelCount + selection.GetVehicles().Count == 1)
            {
                MovingObject toRotate = null;
                if (selection.ContainsInstallations)
                {
                    toRotate = selection.GetObject(0);
                    // Installations and vehicles get the origin as their rotation centre only if
                    // none is set yet; surroundings and block models below recompute their centre
                    // on every drag start.
                    if (toRotate.RotationCentre == null)
                    {
                        toRotate.RotationCentre = new Coordinate(0, 0, 0);
                    }
                }
                else if (selection.ContainsVehicles)
                {
                    toRotate = selection.GetVehicleAt(0);
                    if (toRotate.RotationCentre == null)
                    {
                        toRotate.RotationCentre = new Coordinate(0, 0, 0);
                    }
                }
                else if (selection.ContainsSurroundings)
                {
                    toRotate = selection.GetImageAt(0);
                    toRotate.RotationCentre = toRotate.CalcCentre(true);
                }
                    // New Surrounding
                else if (selection.ContainsBlockModels)
                {
                    toRotate = selection.GetBlockModelAt(0);
                    toRotate.RotationCentre = toRotate.CalcCentre(true);
                }

                // A zero-size rectangle anchored at the press point; FollowRotateObject stores the
                // drag offset in its Width and Height.
                mouseTracker = new System.Drawing.Rectangle(mousePos[0], mousePos[1], 0, 0);

                // The starting angles are saved so the drag adds to them instead of replacing
                // them. Items without a 3D model start at 0, but FollowRotateObject changes only
                // 3D models anyway.
                if (toRotate.Contains3DModel)
                {
                    ItemVisualisationModel visual = toRotate.VisualisationModel;
                    angle = visual.RotationAngle;
                    angle2 = visual.TiltAngle;
                }
                else
                {
                    angle = 0;
                    angle2 = 0;
                }
                toCreate = toRotate;
            }
            else
            {
                toCreate = null;
            }
        }

        public void FollowRotateObject(ViewPanel currentView, int[] mousePos)
        {
            // Width and Height become the signed offset from the press point, so they are negative
            // when dragging left or up.
            mouseTracker.Width = mousePos[0] - mouseTracker.X;
            mouseTracker.Height = mousePos[1] - mouseTracker.Y;

            // When the pointer is back exactly on the press point nothing is written, so the
            // angles from the previous move remain.
            if (mouseTracker.Width != 0 || mouseTracker.Height != 0)
            {
                MovingObject moving = (MovingObject)toCreate;
                if (moving != null && moving.Contains3DModel)
                {
                    ItemVisualisationModel visual = moving.VisualisationModel;
                    // The scale is the client height for both axes: a drag the full height of the
                    // view adds 180 degrees. For example, with a height of 600, dragging 150
                    // pixels right adds 45 degrees to the rotation, and dragging 300 pixels down
                    // adds 90 degrees to the tilt.
                    double width = currentView.ClientSize.Height;
                    double distance = mouseTracker.Width;
                    double scaled = distance / width * 180;
                    visual.RotationAngle = angle + scaled;
                    distance = mouseTracker.Height;
                    scaled = distance / width * 180;
                    visual.TiltAngle = angle2 + scaled;
                }
            }
        }

        /// <summary>
        /// Sets both the user visibility flag and the actual visibility of either the selected
        /// images or every image in the scene.
        /// </summary>
        public void ShowImages(bool visible, bool selectedOnly)
        {
            ArrayList images;
            if (selectedOnly)
            {
                images = sceneGraph.GetSelection().GetImages();
            }
            else
            {
                images = sceneGraph.GetImages();
            }
            for (int i = 0; i < images.Count; i++)
            {
                ((MovingObject)images[i]).VisibleByUser = visible;
                ((MovingObject)images[i]).Visible = visible;
            }
            // The selection is cleared in both modes, even when all images were changed.
            ClearSelection();
        }

        /// <summary>
        /// Writes the whole scene graph to a DXF file only when the writer opens the path; `Close`
        /// is called either way.
        /// </summary>
        public void SaveFile(String path)
        {
            DXFWriter writer = new DXFWriter();

            if (writer.Open(path))
            {
                writer.WriteGraphicalObject(sceneGraph.GetGraph(), true);
            }
            writer.Close();
        }

        /// <summary>
        /// Area selection takes touched elements when `touch` is true and only fully enclosed ones
        /// when it is false.
        /// </summary>
        public void SetSelectAreaSensitivity(bool touch)
        {
            fullyWithin = !touch;
        }

        /// <summary>
        /// For selected sections only the user flag is set, while selected objects get both the
        /// user flag and actual visibility; `VisualChange` then marks the scene as changed.
        /// </summary>
        public void SetVisible(bool visible)
        {
            SceneGraph selection = sceneGraph.GetSelection();
            int sectionCount = selection.SectionCount;
            for (int i = 0; i < sectionCount; i++)
            {
                Section section = selection.GetSection(i);
                section.VisibleByUser = visible;
            }

            int objectCount = selection.GetObjects().Count;
            for (int i = 0; i < objectCount; i++)
            {
                selection.GetObject(i).VisibleByUser = visible;
                selection.GetObject(i).Visible = visible;
            }
            sceneGraph.VisualChange = true;
        }

        /// <summary>
        /// Builds a section from the selected visible lines and their endpoints. A temporary
        /// section is used to obtain ordered graph elements from the scene. A real section is then
        /// created at those elements, filled, validated, registered and selected.
        /// </summary>
        public void SetAsSection()
        {
            List<Edge> lines = sceneGraph.GetSelection().Lines;
            GraphList newContents = new GraphList();

            for (int i = 0, l = lines.Count; i < l; i++)
            {
                Edge line = lines[i];
                // Only visible lines are collected; hidden selected lines are skipped unless the
                // bridging rule below pulls them in.
                if (line.IsVisible())
                {
                    newContents.Add(line.Begin);
                    newContents.Add(line);
                    newContents.Add(line.End);

                    // Workaround to skip invisible parts at the end of visible parts
                    int connections = line.Begin.Connections.Count;
                    // A vertex with exactly two connections lies in the middle of a chain, so the
                    // one other edge there is a continuation; at junctions or open ends nothing
                    // extra is taken.
                    if (connections == 2)
                    {
                        for (int k = 0; k < connections; k++)
                        {
                            Edge edge = (Edge)line.Begin.Connections[k];
                            if (edge != line && (!edge.IsVisible()))
                            {
                                Vertex opposite = edge.Opposite(line.Begin);
                                // A hidden neighbouring edge is included when its far vertex ends
                                // a run, meaning an intersection or section boundary, or is
                                // already collected. For example, if A–B is visible and B–C is
                                // hidden with C an intersection, B–C is added. Because of the
                                // `Contains` test, the result depends on the order of `lines`.
                                if (opposite.IsIntersection() || opposite.IsSectionBoundary() ||
                                    newContents.Contains(opposite))
                                {
                                    newContents.Add(edge.Begin);
                                    newContents.Add(edge);
                                    newContents.Add(edge.End);
                                }
                            }
                        }
                    }

                    // The same bridging rule is applied at the line's end vertex.
                    connections = line.End.Connections.Count;
                    if (connections == 2)
                    {
                        for (int k = 0; k < connections; k++)
                        {
                            Edge edge = (Edge)line.End.Connections[k];
                            if (edge != line && (!edge.IsVisible()))
                            {
                                Vertex opposite = edge.Opposite(line.End);
                                if (opposite.IsIntersection() || opposite.IsSectionBoundary() ||
                                    newContents.Contains(opposite))
                                {
                                    newContents.Add(edge.Begin);
                                    newContents.Add(edge);
                                    newContents.Add(edge.End);
                                }
                            }
                        }
                    }
                }
            }
            // This section is only the input for GetGraphElements; the registered section is the
            // one made by CreateSection below.
            Section section = new Section(null);
            section.SetGraph(newContents);
            sceneGraph.GetSelection().GetSections().Add(section);
            Graph[] newGraph =
                sceneGraph.GetGraphElements(sceneGraph.GetSelection().GetSections());
            // If the scene finds no elements, the temporary section is taken out of the selection
            // again and nothing else changes.
            if (newGraph.Length == 0)
            {
                sceneGraph.GetSelection().GetSections().Remove(section);
                return;
            }
            // The section found at the new elements becomes the argument to CreateSection. The new
            // section is seeded with the first element, and AppendSection is then given the whole
            // array.
            Section target = sceneGraph.GetSectionAt(newGraph);
            section = CreateSection(target);
            section.AddGraphElement(newGraph[0]);
            AppendSection(section, newGraph);
            // The new section is validated first, then all scene sections, and only then is the
            // new one added to the scene.
            section.Validate();
            sceneGraph.ValidateSections();
            sceneGraph.AddSection(section);
            // The selection is replaced by the elements of the new section.
            SetSelection(newGraph);
        }

        /// <summary>
        /// Uses the same visible-line and bridging rules as SetAsSection, but takes its lines from
        /// the graphs of the selected sections instead of from loosely selected lines.
        /// </summary>
        public void SetAsSection2()
        {
            ArrayList sections = sceneGraph.GetSelection().GetSections();
            GraphList newContents = new GraphList();

            for (int i = 0, l = sections.Count; i < l; i++)
            {
                GraphList sectionGraph = ((SyvoLia.Baseclasses.Section)sections[i]).GetGraph();
                for (int j = 0; j < sectionGraph.Count; j++)
                {
                    // Vertices in a section graph are skipped; endpoints get in through their
                    // edges.
                    if (sectionGraph[j] is Edge)
                    {
                        Edge line = (Edge)sectionGraph[j];
                        if (line.IsVisible())
                        {
                            newContents.Add(line.Begin);
                            newContents.Add(line);
                            newContents.Add(line.End);

                            // Workaround to skip invisible parts at the end of visible parts
                            int connections = line.Begin.Connections.Count;
                            if (connections == 2)
                            {
                                for (int k = 0; k < connections; k++)
                                {
                                    Edge edge = (Edge)line.Begin.Connections[k];
                                    if (edge != line && (!edge.IsVisible()))
                                    {
                                        Vertex opposite = edge.Opposite(line.Begin);
                                        if (opposite.IsIntersection() || opposite.IsSectionBoundary() ||
                                            newContents.Contains(opposite))
                                        {
                                            newContents.Add(edge.Begin);
                                            newContents.Add(edge);
                                            newContents.Add(edge.End);
                                        }
                                    }
                                }
                            }

                            connections = line.End.Connections.Count;
                            if (connections == 2)
                            {
                                for (int k = 0; k < connections; k++)
                                {
                                    Edge edge = (Edge)line.End.Connections[k];
                                    if (edge != line && (!edge.IsVisible()))
                                    {
                                        Vertex opposite = edge.Opposite(line.End);
                                        if (opposite.IsIntersection() || opposite.IsSectionBoundary() ||
                                            newContents.Contains(opposite))
                                        {
                                            newContents.Add(edge.Begin);
                                            newContents.Add(edge);
                                            newContents.Add(edge.End);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            Section section = new Section(null);
            section.SetGraph(newContents);
            sceneGraph.GetSelection().GetSections().Add(section);
            Graph[] newGraph = sceneGraph.GetGraphElements(sceneGraph.GetSelection().GetSections());
            // The rest of this method matches SetAsSection; here `newGraph[0]` is read without
            // first checking that the array is empty.
            Section target = sceneGraph.GetSectionAt(newGraph);
            section = CreateSection(target);
            section.AddGraphElement(newGraph[0]);
            AppendSection(section, newGraph);
            section.Validate();
            sceneGraph.ValidateSections();
            sceneGraph.AddSection(section);
            SetSelection(newGraph);
        }

        /// <summary>
        /// AddNewLayer leaves the new layer as the only selected layer, which meets the
        /// single-layer condition in AddSelectionToLayer.
        /// </summary>
        public void SetAsLayer()
        {
            AddNewLayer();
            AddSelectionToLayer();
        }
        
        /// <summary>
        /// Empties the layer selection so that the following SelectLayer calls build it from
        /// scratch.
        /// </summary>
        public void BeginLayer()
        {
            sceneGraph.GetSelection().GetLayers().Clear();
        }
        
        /// <summary>
        /// Toggles the layer at `index` in or out of the layer selection.
        /// </summary>
        public void SelectLayer(int index)
        {
            Layer layer = sceneGraph.GetLayerAt(index);
            if (sceneGraph.GetSelection().GetLayers().Contains(layer))
            {
                sceneGraph.GetSelection().RemoveLayer(layer);
            }
            else
            {
                sceneGraph.GetSelection().AddLayer(layer);
            }
        }
        
        /// <summary>
        /// Flips one layer's visibility and clears the drawing cache of the section of every edge
        /// on that layer, so those sections are redrawn. Each call scans the whole scene graph.
        /// </summary>
        public void ToggleLayerVisibility(int index)
        {
            Layer layer = sceneGraph.GetLayerAt(index);
            layer.SetVisible(!layer.IsVisible());
            ElementList objects = sceneGraph.GetGraph();
            foreach (KeyValuePair<Guid, Graph> pair in objects)
            {
                if (pair.Value is Edge)
                {
                    Edge line = (Edge)pair.Value;
                    if (line.Layer == layer)
                    {
                        line.Section.ClearDrawingCache();
                    }
                }
            }
        }
        
        /// <summary>
        /// If every layer is visible, all layers are hidden; otherwise all are shown. With no
        /// layers, `allVisible` stays true and both loops do nothing.
        /// </summary>
        public void ToggleLayerVisibility()
        {
            int layerCount = sceneGraph.LayerCount;
            bool allVisible = true;
            // The scan stops at the first hidden layer.
            for (int i = 0; i < layerCount && allVisible != false; i++)
            {
                if (!sceneGraph.GetLayerAt(i).IsVisible())
                {
                    allVisible = false;
                }
            }
            ElementList objects = sceneGraph.GetGraph();
            foreach (KeyValuePair<Guid, Graph> pair in objects)
            {
                if (pair.Value is Edge)
                {
                    Edge line = (Edge)pair.Value;
                    // Only edges whose layer currently matches `allVisible` will change state, so
                    // only their caches are cleared. For example, with A visible and B hidden,
                    // `allVisible` is false, so only edges on B are refreshed before every layer
                    // is shown. Edges with no layer are never touched.
                    if (line.Layer != null && line.Layer.IsVisible() == allVisible)
                    {
                        line.Section.ClearDrawingCache();
                    }
                }
            }
            for (int i = 0; i < layerCount; i++)
            {
                Layer layer = sceneGraph.GetLayerAt(i);
                layer.SetVisible(!allVisible);
            }
        }
        
        /// <summary>
        /// Adds a new layer to the scene and makes it the only selected layer.
        /// </summary>
        public void AddNewLayer()
        {
            Layer layer = new Layer();
            sceneGraph.AddLayer(layer);
            sceneGraph.GetSelection().GetLayers().Clear();
            sceneGraph.GetSelection().AddLayer(layer);
        }
        
        /// <summary>
        /// Runs ClearLayer first so no element keeps a reference to a layer that is then removed;
        /// afterwards the layer selection is emptied.
        /// </summary>
        public void RemoveLayer()
        {
            ClearLayer();
            int layerCount = sceneGraph.GetSelection().LayerCount;
            for (int i = 0; i < layerCount; i++)
            {
                Layer layer = sceneGraph.GetSelection().GetLayerAt(i);
                sceneGraph.RemoveLayer(layer);
            }
            sceneGraph.GetSelection().GetLayers().Clear();
        }
        
        /// <summary>
        /// Detaches every scene element from each selected layer by setting its layer to null.
        /// </summary>
        public void ClearLayer()
        {
            int layerCount = sceneGraph.GetSelection().LayerCount;
            for (int i = 0; i < layerCount; i++)
            {
                Layer layer = sceneGraph.GetSelection().GetLayerAt(i);
                // `previous` is true when the layer is hidden. Without a layer an element counts
                // as visible (see AddSelectionToLayer), so edges leaving a hidden layer change
                // state and need their cache cleared.
                bool previous = !layer.IsVisible();
                ElementList objects = sceneGraph.GetGraph();
                foreach (KeyValuePair<Guid, Graph> pair in objects)
                {
                    Graph graph = pair.Value;
                    if (graph.Layer == layer)
                    {
                        graph.Layer = null;
                        if (previous && (graph is Edge))
                        {
                            ((Edge)graph).Section.ClearDrawingCache();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Assigns the selected elements and the contents of the selected sections to the layer,
        /// but only when exactly one layer is selected; otherwise nothing happens.
        /// </summary>
        public void AddSelectionToLayer()
        {
            if (sceneGraph.GetSelection().LayerCount == 1)
            {
                Layer newLayer = sceneGraph.GetSelection().GetLayerAt(0);
                bool visible = newLayer.IsVisible();
                GraphList lines = new GraphList(sceneGraph.GetSelection().GetGraph().Select(o => o.Value).ToList());
                if (lines.Count > 0)
                {
                    // ExpandLineSelection is called only when loose elements are selected. `lines`
                    // was copied from the selection before this call.
                    ExpandLineSelection();
                }
                int sectionCount = sceneGraph.GetSelection().SectionCount;
                if (sectionCount > 0)
                {
                    lines = lines.CloneShallow();
                    for (int i = 0; i < sectionCount; i++)
                    {
                        lines.AddRange(sceneGraph.GetSelection().GetSection(i).GetGraph());
                    }
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    Graph graph = lines[i];
                    if (graph is Edge)
                    {
                        // An edge's current effective visibility is true when it has no layer or
                        // its layer is visible. Its cache is cleared only if this differs from the
                        // target layer; for example, an edge on a hidden layer moving to a visible
                        // layer is refreshed.
                        bool visibility = (graph.Layer == null || graph.Layer.IsVisible());
                        if (visibility != visible)
                        {
                            ((Edge)graph).Section.ClearDrawingCache();
                        }
                    }
                    // Vertices are moved to the layer as well; only edges have a drawing cache to
                    // clear.
                    graph.Layer = newLayer;
                }
            }
        }
        
        /// <summary>
        /// Merges every other selected layer into the first selected one. Elements are moved over,
        /// caches are cleared where visibility differs, each source layer is removed from the
        /// scene, and the target is left as the only selected layer. Fewer than two selected layers
        /// does nothing.
        /// </summary>
        public void MergeLayers()
        {
            int layerCount = sceneGraph.GetSelection().LayerCount;
            if (layerCount > 1)
            {
                Layer targetLayer = sceneGraph.GetSelection().GetLayerAt(0);
                ElementList objects = sceneGraph.GetGraph();
                for (int i = 1; i < layerCount; i++)
                {
                    Layer sourceLayer = sceneGraph.GetSelection().GetLayerAt(i);
                    foreach (KeyValuePair<Guid, Graph> pair in objects)
                    {
                        Graph graph = pair.Value;
                        if (graph.Layer == sourceLayer)
                        {
                            graph.Layer = targetLayer;
                            if (graph is Edge
                                && sourceLayer.IsVisible() != targetLayer.IsVisible())
                            {
                                ((Edge)graph).Section.ClearDrawingCache();
                            }
                        }
                    }
                    sceneGraph.RemoveLayer(sourceLayer);
                }
                sceneGraph.GetSelection().GetLayers().Clear();
                sceneGraph.GetSelection().AddLayer(targetLayer);
            }
        }

        /// <summary>
        /// Saves a shallow copy of the selected-sections list in `AlternateRoutes`, which
        /// PopSelection reads back.
        /// </summary>
        public void PushSelection()
        {
            AlternateRoutes = (ArrayList)sceneGraph.GetSelection().GetSections().Clone();
        }

        /// <summary>
        /// Appends the saved sections to whatever sections are currently selected rather than
        /// replacing them.
        /// </summary>
        public void PopSelection()
        {
            sceneGraph.GetSelection().GetSections().AddRange(AlternateRoutes);
        }

        /// <summary>
        /// Appends every other selected section into the first one in selection order, removes the
        /// appended sections from the scene, and revalidates. The selection is cleared whether or
        /// not the merge happened.
        /// </summary>
        public void MergeSections()
        {
            SceneGraph selection = sceneGraph.GetSelection();
            int sectionCount = selection.SectionCount;
            if (sectionCount > 0)
            {
                Section mergeTarget = selection.GetSection(0);
                // The first selected section must be a top-level scene section; otherwise only a
                // warning is written and nothing is merged.
                if (sceneGraph.GetSections().Contains(mergeTarget))
                {
                    for (int i = 1; i < sectionCount; i++)
                    {
                        SyvoLia.Baseclasses.Section section = selection.GetSection(i);
                        AppendSection(mergeTarget, section.ToArray());
                        sceneGraph.RemoveSection(section);
                    }
                    sceneGraph.ValidateSections();
                }
                else
                {
                    Console.WriteLine("Warning: attempting to merge \"{0}\", which " +
                                      "is not a proper section, possible a subsection", mergeTarget.Name);
                }
                selection.Clear();
            }
        }

        /// <summary>
        /// Starts a vertex move. The first selected element must be a vertex and is recorded in
        /// `vertices`. The selection's graph is replaced by a cloned preview vertex plus one new
        /// edge from each neighbour to it, so the original stays untouched while FollowMoveLine
        /// moves the preview. For example, a vertex with three connections leaves one preview
        /// vertex and three preview edges selected.
        /// </summary>
        public void BeginMoveLine()
        {
            ElementList objects = sceneGraph.GetSelection().GetGraph();
            vertices.Clear();

            if (objects.Count > 0)
            {
                Vertex vertex = (Vertex)objects.First().Value;
                vertices.Add(vertex);
                objects.Clear();
                Vertex previewVertex = (Vertex)vertex.Clone();
                objects.Add(previewVertex.ID, previewVertex);
                int vertexCount = vertex.Connections.Count;
                for (int i = 0; i < vertexCount; i++)
                {
                    // Each connection is cast to Edge, and its other end becomes the fixed end of
                    // the matching preview edge.
                    Vertex opposite = ((Edge)vertex.Connections[i]).Opposite(vertex);
                    Edge connection = new Edge(opposite, previewVertex);
                    previewVertex.Connections.Add(connection);
                    objects.Add(connection.ID, connection);
                }
            }
        }

        /// <summary>
        /// Moves the preview vertex on each pointer move. It snaps to a vertex under the pointer
        /// first; otherwise, with detailed sectioning, it snaps to the hit edge; otherwise it
        /// follows the pointer in the view plane.
        /// </summary>
        public void FollowMoveLine(ViewPanel currentView, int[] mousePos)
        {
            if (vertices.Count > 0)
            {
                Guid[] elements = currentView.SelectGraphElements(
                    mousePos[0], mousePos[1], true);
                Graph[] selectedVertices = GetVertices(elements);
                int selectedVerticesCount = selectedVertices.Length;
                double[] coord = null;
                if (selectedVerticesCount > 0)
                {
                    coord = ((Vertex)selectedVertices[0]).Coord;
                }
                else if (detailedSectioning && elements.Length > 0)
                {
                    // When no vertex is under the pointer, the first hit element is treated as an
                    // edge.
                    Edge edge = (Edge)sceneGraph.GetGraph(elements[0]);
                    if (edge.IsVisible())
                    {
                        // On a visible edge a point is placed under the pointer. On a hidden edge
                        // the preview snaps to the End vertex if that ends a run, otherwise to
                        // Begin.
                        coord = CreateVertex(
                            currentView, mousePos, edge).Coord;
                    }
                    else if (edge.End.IsIntersection() || edge.End.IsSectionBoundary())
                    {
                        coord = edge.End.Coord;
                    }
                    else
                    {
                        coord = edge.Begin.Coord;
                    }
                }
                else
                {
                    Vertex src = (Vertex)vertices[0];
                    coord = currentView.Unproject(mousePos[0], mousePos[1]);
                    // The screen position fixes two axes, and the depth axis is kept from the
                    // original vertex. For example, with the vertex at (5, 7, 3) and the pointer
                    // unprojecting to (10, 12, 0) in XY, the result is (10, 12, 3).
                    switch (currentView.GetProjection())
                    {
                        case Projection.XY:
                            coord[2] = src.Coord[2];
                            break;
                        case Projection.YX:
                            coord[2] = src.Coord[2];
                            break;
                        case Projection.YZ:
                            coord[0] = src.Coord[0];
                            break;
                        case Projection.ZY:
                            coord[0] = src.Coord[0];
                            break;
                        case Projection.XZ:
                            coord[1] = src.Coord[1];
                            break;
                        case Projection.ZX:
                            coord[1] = src.Coord[1];
                            break;
                    }
                }

                ElementList objects = sceneGraph.GetSelection().GetGraph();
                // The preview must still be the first entry in the selection's graph, as
                // BeginMoveLine left it; the preview edges share this vertex, so they follow it.
                Vertex preview = (Vertex)objects.First().Value;
                preview.Coord = coord;
            }
        }

    }
}
