/*
 * Runs the view-side editing commands of a scene graph made of vertices, edges and sections. These
 * include removing selected edges, picking objects and vertices under the mouse, framing and
 * dragging zooms, snapping, and building sections from marked boundary vertices. Mouse gestures
 * are split into Begin, Follow and End calls that share fields such as mouseTracker, zoom and
 * angle, so the Begin call must run first. Section building shares toCreate, vertices and
 * AlternateRoutes. BeginSection or SelectBoundary fill them, CreateRoute turns the first and last
 * marked vertex into candidate sections in the selection, and EndSection commits the result or
 * restores lines, then resets all three. Removing an edge invalidates the sections that meet it at
 * intersections and may fold remaining invisible edges into one another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using log4net;
using SyvoLia.Baseclasses;



namespace PelviNor
{
	public partial class CommandHandler
	{
		/// <summary>
		/// Remove selected objects
		/// </summary>
		public void RemoveSelection()
		{
            // Only Edge entries in this array are removed below; vertices in the selection are
            // passed along but skipped.
            Graph[] graphElements = GetSelection();
            GraphList list = new GraphList(graphElements);

			RemoveGraphElements(list);
			ClearSelection();
		}

		/// <summary>
		/// Remove elements associated with a selection.
		/// </summary>
		/// <param name="selection"> Range of objects to be removed</param>
        public int RemoveGraphElements(GraphList selection)
        {
            // The count is taken before removal so that the difference gives every element
            // removed, including edges that ReAttach removes on its own.
            int elementCount = sceneGraph.GetGraph().Count;
            for (int i = 0; i < selection.Count; i++)
            {
                if (selection[i] is Edge)
                {
                    Edge edge = (Edge)selection[i];
                    // An intersection changes shape when one of its edges goes, so every section
                    // owning an edge there is invalidated, not only the removed edge's own
                    // section.
                    if (edge.Begin.IsIntersection())
                    {
                        for (int j = 0; j < edge.Begin.Connections.Count; j++)
                        {
                            // The cast assumes every connection of a vertex is an Edge.
                            Edge ed = (Edge)edge.Begin.Connections[j];
                            Section se = ed.Section;
                            if (se != null) se.Invalidate();
                        }
                    }
                    if (edge.End.IsIntersection())
                    {
                        for (int j = 0; j < edge.End.Connections.Count; j++)
                        {
                            Edge ed = (Edge)edge.End.Connections[j];
                            Section se = ed.Section;
                            if (se != null) se.Invalidate();
                        }
                    }
                    // Only visible edges trigger merging at their ends; the whole selection is
                    // passed as the excluded set, so edges about to be removed are not counted as
                    // survivors.
                    if (edge.IsVisible())
                    {
                        ReAttach(edge.Begin, selection);
                        ReAttach(edge.End, selection);
                    }
                    // The edge is detached from its section before it leaves the scene graph, so
                    // the section does not keep a reference to a removed element.
                    if (edge.Section != null) edge.Section.RemoveGraphElement(edge);
                    sceneGraph.RemoveGraph(edge);
                }
            }
            // This is the count before minus the count after. For example, 120 before and 117
            // after gives 3.
            elementCount -= sceneGraph.GetGraph().Count;
            Console.WriteLine("Removed " + elementCount + " elements from selection.");
            return elementCount;
        }

		/// <summary>
		/// At a vertex with two or more edges, looks at the edges that are not in the excluded set.
		/// If at least one is left and none of them is visible, the first survivor is dropped and
		/// the others are re-hung on its far vertex.
		/// </summary>
		private void ReAttach(Vertex intersection, GraphList excluded)
		{
            // A vertex with a single connection is a free endpoint, so there is nothing to merge.
            int connectionCount = intersection.Connections.Count;
            if (connectionCount > 1)
            {
                bool visible = false, invisible = false;
                ArrayList connections = new ArrayList();
                for (int k = 0; k < connectionCount; k++)
                {
                    Edge edge = (Edge)intersection.Connections[k];
                    // Exclusion is checked by edge ID, so any edge in the removal set is ignored
                    // even if it is still connected here.
                    if (!excluded.ContainsKey(edge.ID))
                    {
                        connections.Add(edge);
                        if (edge.IsVisible()) visible = true;
                        else invisible = true;
                    }
                }
                // The condition is true only when at least one edge survives and every survivor is
                // invisible. For example, take invisible edges B (V to P) and C (V to Q): B is
                // dropped, and C's end at V is replaced by P, so C now runs from P to Q.
                if (invisible && !visible)
                {
                    Edge edge = (Edge)connections[0];
                    Vertex oppose = edge.Opposite(intersection);
                    connectionCount = connections.Count;
                    for (int k = 1; k < connectionCount; k++)
                    {
                        Edge moved = (Edge)connections[k];
                        moved.Replace(intersection, oppose);
                    }
                    // The dropped edge leaves its section first, and the section is revalidated
                    // before the edge is removed from the scene graph.
                    if (null != edge.Section)
                    {
                        edge.Section.RemoveGraphElement(edge);
                        edge.Section.Validate();
                    }
                    sceneGraph.RemoveGraph(edge);
                }
            }
		}

		private void SplitIntersection(Vertex v, ArrayList edges)
		{
		}

		/// <summary>
		/// Start a polyline at the current mouse location.  The command completes when the mouse is clicked again. 
		/// </summary>
		/// <param name="closedLine">Boolean value indicating if the polyline is closed or open</param>
		public void BeginPolyLine(bool closedLine)
		{
			// The closed flag must be set before BeginBoundary runs, since it is read when the
			// boundary line is started.
			closed = closedLine;
			BeginBoundary();
		}

		public void SetAlternatePathList(bool all)
		{
			allRoutes = all;
            // The boundary is re-marked with the new route mode. The argument is true when an
            // existing section is being expanded through toCreate.
            MarkBoundary(toCreate != null);
            ClearSelection();
		}

		public void SetDefaultSection(Section section)
        {
            Section current = SceneGraph.SectionUndevelopedDesign;
            // The current default's profile is copied onto the incoming section before it replaces
            // the default, so the design display profile carries over; the passed section object
            // is modified.
            section.ProfileID = current.ProfileID;

            SceneGraph.SectionUndevelopedDesign = section;
		}

		public void ShowNormals()
		{
            Section se = SceneGraph.SectionUndevelopedDesign;
            DisplayGraphics drawing = ViewPanel.GetGraphicsByIdFromProfiles(se.ProfileID);
            if (drawing is Extrusion)
			{
                Extrusion extrusion = (Extrusion)drawing;
                // The new state is the inverse of what the default design profile shows. That same
                // value is then pushed to every section's extrusion, so all sections end up with
                // one setting.
                bool show = !extrusion.ShowingNormals();
                extrusion.ShowNormals(show);

                int drawingCount = sceneGraph.SectionCount;
                for (int i = 0; i < drawingCount; i++)
				{
					se = sceneGraph.GetSection(i);
                    // Each section's graphics is cast to Extrusion, so this loop expects every
                    // section profile to be an extrusion.
                    extrusion = (Extrusion)ViewPanel.GetGraphicsByIdFromProfiles(se.ProfileID);
					extrusion.ShowNormals(show);
				}
			}
		}

		public SectionProfileEnum GetFormType(DisplayGraphics drawing)
		{
			// Zero is returned for anything that is not a HorisontalExtrusion, and for cross
			// sections whose length is neither 4 nor 8.
			SectionProfileEnum type = 0;
            if (drawing is HorisontalExtrusion)
			{
                HorisontalExtrusion csg = (HorisontalExtrusion)drawing;

                // The form is told apart by cross-section length and flags. A length of 4 gives
                // Circular. A length of 8 that is filled gives Blend when blended and Square
                // otherwise, and an unfilled length of 8 gives Tube.
                if (csg.GetCrossSection().Length == 4) type = SectionProfileEnum.Circular;
                if (csg.GetCrossSection().Length == 8)
				{
                    if (csg.GetFill())
					{
                        if (csg.Blend()) type = SectionProfileEnum.Blend;
						else type = SectionProfileEnum.Square;
					}
					else
					{
                        type = SectionProfileEnum.Tube;
					}
				}
			}
			return type;
		}

        public void SetDefaultSectionAppearance(SectionProfileTypeEnum profileType, SectionProfileEnum graphics)
        {
            // The profile number is stored in one of four defaults. Animation and PostAnimation
            // stop here and do not restyle existing sections.
            switch (profileType)
            {
                case SectionProfileTypeEnum.Animation: SceneGraph.SectionUndevelopedAnimation.ProfileID = (int)graphics; break;
                case SectionProfileTypeEnum.PostAnimation: SceneGraph.SectionDevelopedAnimation.ProfileID = (int)graphics; break;
                case SectionProfileTypeEnum.Design: SceneGraph.SectionUndevelopedDesign.ProfileID = (int)graphics; break;
                case SectionProfileTypeEnum.PostDesign: SceneGraph.SectionDevelopedDesign.ProfileID = (int)graphics; break;
            }

            if ((profileType == SectionProfileTypeEnum.Design) || (profileType == SectionProfileTypeEnum.PostDesign))
            {
                int sectionCount = sceneGraph.SectionCount;
                for (int i = 0; i < sectionCount; i++)
                {
                    SectionData sectionData = (SectionData)sceneGraph.GetSection(i);

                    // A static development section counts as developed when its rounded length
                    // plus distance difference minus metres done at start is 0 or less. For
                    // example, 10 + 0.5 - 10.5 = 0 counts as developed. Developed sections take
                    // only PostDesign; all other static sections take only Design.
                    if (sectionData.Type == SectionType.Static)
                    {
                        if (sectionData.DevelopmentSection && Math.Round(sectionData.Length + sectionData.ProductionDistanceDiff - sectionData.MetersDoneAtStart, 2) <= 0)
                        {
                            // Setting sectionData to null here marks the section as not matching
                            // this profile type, so both the update below and the dynamic check
                            // skip it.
                            if (profileType != SectionProfileTypeEnum.PostDesign)
                                sectionData = null;
                        }
                        else
                        {
                            if (profileType != SectionProfileTypeEnum.Design)
                                sectionData = null;
                        }

                        if (sectionData != null)
                        {
                            sectionData.ProfileID = (int)graphics;

                            // Segments of a matching static section get the same profile, so the
                            // pieces display like their parent.
                            List<Section> sectionSegments = sectionData.GetSegments();
                            for (int j = 0; j < sectionSegments.Count; j++)
                            {
                                ((SectionData)sectionSegments[j]).ProfileID = (int)graphics;
                            }
                        }
                    }
                    // Dynamic sections take either design profile type without the developed test.
                    if (sectionData != null && sectionData.Type == SectionType.Dynamic)
                    {
                        sectionData.ProfileID = (int)graphics;
                    }
                }
                // The flag is set after all sections are restyled so that the scene redraws once.
                sceneGraph.VisualChange = true;
            }
        }




		public void ResetGraphics()
		{
		}

		public void ShowAxis(ViewPanel currentView)
		{
			Axis axis = (Axis)currentView.GetGraphics(ViewFeatures.Axis);
			axis.SetVisible(!axis.IsVisible());
		}
		
		public void ShowAxis(ViewPanel currentView, bool visible)
		{
			Axis axis = (Axis)currentView.GetGraphics(ViewFeatures.Axis);
			axis.SetVisible(visible);
		}

		public void ShowGrid(ViewPanel currentView)
		{
			// The no-flag form does not toggle visibility; it rescales the grid to the scene
			// graph.
			currentView.ScaleGrid(sceneGraph);
		}

		public void ShowGrid(ViewPanel currentView, bool visible)
		{
			Grid grid = (Grid)currentView.GetGraphics(ViewFeatures.Grid);
			grid.SetVisible(visible);
			// A grid that does not size itself is recentred on the global view origin whenever its
			// visibility is set.
			if (!grid.IsAutoSize()) grid.SetCentre(ViewPanel.GlobalViewOrigin);
		}

		public void ShowGrid(ViewPanel currentView, Projection gridPlane, bool visible)
		{
			Grid grid = (Grid)currentView.GetGraphics(ViewFeatures.Grid);
			grid.SetVisible(gridPlane, visible);
		}

		public void BeginOpenFile(bool connect, bool merge)
		{
			// The flags are only stored here, for the file-loading step that follows.
			connectDrawing = connect;
			mergeDrawing = merge;
		}

		public void BeginZoomFrame(ViewPanel currentView, int[] mousePos)
		{
			// The frame starts with zero size at the press point; Follow grows it from this
			// anchor.
			mouseTracker = new Rectangle(mousePos[0], mousePos[1], 0, 0);
			Area area = (Area)currentView.GetGraphics(ViewFeatures.Area);
			area.SetPosition(mouseTracker.X, mouseTracker.Y, currentView);
		}

		public void FollowZoomFrame(ViewPanel currentView, int[] mousePos)
		{
			// Width and height are signed offsets from the anchor, so dragging up or left gives
			// negative values.
			mouseTracker.Width = mousePos[0] - mouseTracker.X;
			mouseTracker.Height = mousePos[1] - mouseTracker.Y;
			if (mouseTracker.Width != 0 || mouseTracker.Height != 0)
			{
				float aspect = currentView.GetAspectRatio();
				// With a zero height and a non-zero width, the ratio is infinity, which always
				// takes the branch that derives height from width.
				double ratio = Math.Abs((double)mouseTracker.Width / mouseTracker.Height);
				// Opposing means the signs of width and height differ. A derived side is negated
				// in that case, so it keeps the drag direction of the side it replaces.
				bool opposing = (mouseTracker.Width > 0 && mouseTracker.Height < 0) ||
					(mouseTracker.Width < 0 && mouseTracker.Height > 0);
				// These local flags choose the shaping rule; as set here, the fixed-aspect branch
				// runs.
				bool fixedValue = false; // fixed area
				bool fixedAspect = true; // fixed aspect

				if (fixedValue)
				{
					if (ratio < aspect)
					{
						mouseTracker.Height = (int)(mouseTracker.Width / aspect);
						if (opposing) mouseTracker.Height = -mouseTracker.Height;
					}
					else if (ratio > aspect)
					{
						mouseTracker.Width = (int)(mouseTracker.Height * aspect);
						if (opposing) mouseTracker.Width = -mouseTracker.Width;
					}
				}
				else if (fixedAspect)
				{
					// Fixed aspect enlarges the shorter side to match the view. For example, with
					// aspect 1.5, width 30 and height -40, the ratio is 0.75. Width becomes
					// (int)(-40 * 1.5) = -60, and because the signs oppose it is negated to 60.
					if (ratio < aspect)
					{
						mouseTracker.Width = (int)(mouseTracker.Height * aspect);
						if (opposing) mouseTracker.Width = -mouseTracker.Width;
					}
					else if (ratio > aspect)
					{
						mouseTracker.Height = (int)(mouseTracker.Width / aspect);
						if (opposing) mouseTracker.Height = -mouseTracker.Height;
					}
				}
			}

			Area area = (Area)currentView.GetGraphics(ViewFeatures.Area);
			area.SetExtent(mouseTracker.Width, mouseTracker.Height, currentView);
		}

		public void EndZoomFrame(ViewPanel currentView, bool accept)
		{
			if (accept)
			{
                // The view is centred on the frame's midpoint, which uses the signed sizes, so a
                // frame dragged in any direction works.
                Centre(currentView, mouseTracker.X + mouseTracker.Width / 2, mouseTracker.Y + mouseTracker.Height / 2);
                if (mouseTracker.Height != 0)
                {
                    // The zoom factor is the view height over the frame height. For example, 600 /
                    // |-150| = 4. A zero-height frame skips the zoom, which avoids dividing by
                    // zero.
                    double ratio = Math.Abs(currentView.ClientSize.Height / (double)mouseTracker.Height);
                    currentView.ZoomBy(ratio);
                }
			}
			Area area = (Area)currentView.GetGraphics(ViewFeatures.Area);
			// The frame rectangle is hidden whether or not the zoom was accepted.
			area.SetVisible(false);
		}

		public void BeginRotation(ViewPanel currentView, int[] mousePos)
		{
			int xMouse = mousePos[0];
            int yMouse = mousePos[1];
            // Only the starting angle under the mouse is recorded here, for later rotation steps.
            angle = currentView.AngleOf(xMouse, yMouse);
		}

		public void EndRotation(ViewPanel currentView)
		{
		}
		
		public void NormaliseGraph(float unitLength)
		{
            sceneGraph.NormaliseGraph(unitLength);
		}

		public void BeginSnap(ViewPanel currentView, bool sectionBoundary)
        {
            Snap snap = (Snap)currentView.GetGraphics(ViewFeatures.Snap);
			snap.SetVisible(true);
            // The two snap modes are exclusive: section-boundary snapping turns line snapping off.
            snapToLine = !sectionBoundary;
			snapToSection = sectionBoundary;
		}

		public void EndSnap(ViewPanel currentView)
        {
            Snap snap = (Snap)currentView.GetGraphics(ViewFeatures.Snap);
			snap.SetVisible(false);
		}

		public void FollowSnap(ViewPanel currentView, int[] mousePos)
        {
            Snap snap = (Snap)currentView.GetGraphics(ViewFeatures.Snap);
			int xMouse = mousePos[0];
            int yMouse = mousePos[1];
            // Only vertices among the graph elements picked under the mouse are considered for a
            // snap.
            Graph[] elements = GetVertices(currentView.SelectGraphElements(xMouse, yMouse, true));
			Vertex v;
			// In section mode, only a vertex on a section boundary can snap; otherwise any picked
			// vertex can.
			if (snapToSection) v = GetSectionBoundary(elements);
			else v = GetVertex(elements);
			
			if (v == null)
			{
                // With no target, the marker turns red and stays at the raw mouse position.
                snap.SetColour(Colour.Red.RGBa);
			}
			else
			{
				double x = v.Coord[0];
				double y = v.Coord[1];
				double z = v.Coord[2];
                // A found vertex is projected back to window coordinates, so the green marker
                // jumps onto the vertex rather than following the cursor.
                int[] windowPos = currentView.Project(x, y, z);
				xMouse = windowPos[0];
                yMouse = windowPos[1];

                snap.SetColour(Colour.Green.RGBa);
			}
            // Window coordinates are turned into OpenGL coordinates because the marker is
            // positioned in OpenGL space.
            Coordinate pOpenGl = currentView.ToOgl(xMouse, yMouse);
            snap.SetPosition(pOpenGl.X, pOpenGl.Y, currentView);
		}
		
		public void SelectBoundary()
        {
            SceneGraph selectionList = this.sceneGraph.GetSelection();
            if (selectionList.ContainsSections)
			{
                // A copy of the selected sections is taken before ClearSelection, so they can be
                // put back into the selection afterwards.
                ArrayList sectionList = (ArrayList)(selectionList.GetSections().Clone());
				ClearSelection();
				AlternateRoutes = null;

                selectionList.GetSections().AddRange(sectionList);
                Section section = selectionList.GetSection(0);
                // The first section's boundary list becomes the base for vertices, and the later
                // sections' boundary vertices are added to it. Vertices already present are
                // skipped, so shared boundary vertices appear once.
                vertices = section.GetBoundary();
                int sectionCount = selectionList.SectionCount;
                for (int i = 1; i < sectionCount; i++)
				{
                    section = selectionList.GetSection(i);
					GraphList boundary = section.GetBoundary();
					for (int j = 0; j < boundary.Count; j++)
					{
						if (!vertices.Contains(boundary[j])) vertices.Add(boundary[j]);
					}
				}
			}
		}
		
		public void CancelBoundary()
		{
            // Clearing the selected graph and dropping vertices discards the marked boundary.
            sceneGraph.GetSelection().GetGraph().Clear();
            vertices = null;
		}

		public void SelectObject(ViewPanel currentView, int[] mousePos, bool multipleSelect)
        {
            ArrayList list = new ArrayList();
            SceneGraph selectionList = sceneGraph.GetSelection();

            bool containsInstallation = selectionList.ContainsInstallations, containsSections = selectionList.ContainsSections;
            bool containsImages = selectionList.ContainsSurroundings, containsBlockModels = selectionList.ContainsBlockModels;
            bool containsVehicles = selectionList.ContainsVehicles;

            // With a single select, every kind of element is a candidate. With a multiple select,
            // only the kind already selected is a candidate, or every kind when nothing is
            // selected, so a multiple selection stays of one kind.
            if (!multipleSelect || !containsInstallation && !containsSections && !containsBlockModels && !containsImages)
                list.AddRange(sceneGraph.GetVehicles());
            if (!multipleSelect || !containsVehicles && !containsSections && !containsBlockModels && !containsImages)
                list.AddRange(sceneGraph.GetObjects());
            if (!multipleSelect || !containsVehicles && !containsInstallation && !containsBlockModels && !containsImages)
                list.AddRange(sceneGraph.GetSections());
            if (!multipleSelect || !containsVehicles && !containsInstallation && !containsSections && !containsImages)
            {
                int blockModelCount = sceneGraph.BlockModelCount;
                for (int i = 0; i < blockModelCount; i++)
                    list.Add(sceneGraph.GetBlockModelAt(i));
            }
            if (!multipleSelect || !containsVehicles && !containsInstallation && !containsSections && !containsBlockModels)
                list.AddRange(sceneGraph.GetImages());

			int mouseX = mousePos[0], mouseY = mousePos[1];
			SceneElement[] elements = currentView.SelectSceneElements(mouseX, mouseY, list);
            int elementCount = elements.Length;

			// AlternateRoutes is used here as the list of overlapping hits for cycling. It is
			// emptied for a multiple select, or when the click hits one element or none.
			if (AlternateRoutes == null) AlternateRoutes = new ArrayList();
			else if (multipleSelect || elementCount <= 1) AlternateRoutes.Clear();

            if (elementCount > 0)
			{
				// selectedObject rotates through overlapping hits on repeated clicks. For example,
				// with 3 hits and selectedObject at 2, elements[2] is chosen and the index wraps
				// to 0.
				if (selectedObject >= elements.Length) selectedObject = 0;
				SceneElement selectedElement = elements[selectedObject];
                selectedObject++;
                if (selectedObject >= elements.Length) selectedObject = 0;

                if (AlternateRoutes.Count > 0)
				{
					// The hit list counts as the same click spot only when it matches the stored
					// list element by element, by reference and in order.
					bool ex = elementCount == AlternateRoutes.Count;
					int i = 0;
					while (ex && i < elementCount)
					{
						if (elements[i] == AlternateRoutes[i]) i++;
						else ex = false;
					}
					if (ex)
					{
						SceneElement element = null;
						if (containsVehicles) element = selectionList.GetVehicleAt(0);
						else if (containsInstallation) element = selectionList.GetObject(0);
						else if (containsSections) element = selectionList.GetSection(0);
						else if (containsBlockModels) element = selectionList.GetBlockModelAt(0);
						else if (containsImages) element = selectionList.GetImageAt(0);

						if (element != null)
						{
							// When the spot is the same, the element after the currently selected
							// one of its kind is chosen, wrapping to the first hit. If that
							// element is not in the list, IndexOf gives -1, so index 0 is chosen.
							int index = AlternateRoutes.IndexOf(element) + 1;
                            if (index >= elementCount) index = 0;
							selectedElement = elements[index];
						}
					}
					else
					{
						// A different spot replaces the stored hits, so the next click at this
						// spot can cycle through them.
						AlternateRoutes.Clear();
						AlternateRoutes.AddRange(elements);
					}
				}

                // Moving objects with no section position are block models or images; those with a
                // section position are vehicles or stations. Any other hit is treated as a
                // section.
                if (selectedElement is MovingObject)
				{
					if (((MovingObject)selectedElement).GetSpace().GetPosition().Section == null)
					{
						if (sceneGraph.ContainsBlockModel((MovingObject)selectedElement))
						{
							SelectBlockModel(selectedElement, multipleSelect);
						}
						else
						{
							SelectImage(selectedElement, multipleSelect);
						}
					}
					else
					{
						if (sceneGraph.GetVehicles().Contains((MovingObject)selectedElement))
						{
							SelectVehicle(selectedElement, multipleSelect);
						}
						else
						{
							StationSelect(selectedElement, multipleSelect);
						}
					}
				}
				else
				{
					SectionSelect((Section)selectedElement, multipleSelect);
				}
			}
			else
			{
                // A click on empty space clears the selection only for a single select; a multiple
                // select keeps what it has.
                if (!multipleSelect)
                    ClearSelection();
			}
		}

        public void SelectVertex(ViewPanel currentView, int[] mousePos)
        {
            int xMouse = mousePos[0], yMouse = mousePos[1];
            Guid[] ids = currentView.SelectGraphElements(xMouse, yMouse, true);
            Graph[] selection = GetVertices(ids);

            int vertexCount = selection.Length;
            switch (vertexCount)
            {
                // With no vertex under the mouse, the selection is cleared. When
                // detailedSectioning is set, the first edge among the hits gives a vertex and the
                // loop stops.
                case 0:
                    {
                        ClearSelection();
                        if (detailedSectioning)
                        {
                            vertexCount = ids.Length;
                            Vertex vertex = null;
                            for (int i = 0; i < vertexCount && vertex == null; i++)
                            {
                                Graph elem = sceneGraph.GetGraph(ids[i]);
                                if (elem is Edge)
                                {
                                    Edge edge = (Edge)elem;
                                    if (edge.IsVisible())
                                    {
                                        // On a visible edge, a new vertex is created at the mouse
                                        // position and selected.
                                        vertex = CreateVertex(currentView, mousePos, (Edge)elem);
                                        SetSelection(vertex);
                                    }
                                    else
                                    {
                                        // On an invisible edge, its End is preferred when it is an
                                        // intersection or a section boundary; otherwise its Begin
                                        // is used.
                                        if (edge.End.IsIntersection() || edge.End.IsSectionBoundary())
                                            vertex = edge.End;
                                        else
                                            vertex = edge.Begin;

                                        SetSelection(vertex);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case 1:
                    {
                        // Clicking the same single vertex again leaves the selection untouched.
                        if (Equals(selection, previousSelection)) return;
                        else SetSelection(selection);
                    }
                    break;
                default:
                    {
                        if (Equals(selection, previousSelection))
                        {
                            // Repeated clicks on the same overlapping vertices step selectionIndex
                            // forward and wrap. For example, with 3 vertices and index 2, the next
                            // index is 0.
                            int index = selectionIndex + 1;
                            if (index >= previousSelection.Length) index = 0;
                            SetSelection(index);
                        }
                        else
                        {
                            // A new set of overlapping vertices is stored, and its first vertex is
                            // selected.
                            SetSelection(selection);
                            SetSelection(0);
                        }
                    }
                    break;
            }
        }

		public void PrintScene(bool allLayout)
        {
            String indent = "    ";
            if (allLayout)
            {
                ArrayList sections = sceneGraph.GetSections();
                int sectionCount = sections.Count;
                Console.WriteLine("Number of sections: " + sectionCount);
                for (int i = 0; i < sectionCount; i++)
                {
                    Section section = (Section)sections[i];
                    Console.WriteLine(indent + "Section " + (i + 1) + ": " + section.Name);
                    PrintSection(section, indent);
                }
            }
            else
            {
                // The selected free graph elements are wrapped in a temporary unnamed Section only
                // so that PrintSection can list them.
                GraphList list = new GraphList(sceneGraph.GetSelection().GetGraph().Select(o => o.Value).ToList());

                Console.WriteLine("Free-hand selection:");
                Section section = new Section((string)null);
                section.SetGraph(list);

                // This prints the element count of the whole scene graph, not of the selection.
                Console.WriteLine(indent + "Total number of elements: " + sceneGraph.GetGraph().Count);
                PrintSection(section, indent);
                Console.WriteLine();

                ArrayList sections = sceneGraph.GetSelection().GetSections();
                int sectionCount = sections.Count;
                Console.WriteLine("Number of sections: " + sectionCount);
                for (int i = 0; i < sectionCount; i++)
                {
                    section = (Section)sections[i];
                    Console.WriteLine(indent + "Section " + (i + 1) + ": " + section.Name);
                    PrintSection(section, indent);
                }
            }
        }


		public void BeginZoom(ViewPanel currentView, int[] mousePos)
		{
			// The starting zoom is kept so that every drag step and a cancel can return to it.
			zoom = currentView.ZoomValue;
			mouseTracker = new Rectangle(mousePos[0], mousePos[1], 0, 0);
		}

		public void FollowZoom(ViewPanel currentView, int[] mousePos)
		{
			// Resetting to the starting zoom before each step makes the depth shift depend on the
			// total offset from the press point, rather than adding up across mouse moves.
			currentView.ZoomValue = (float)this.zoom;
			mouseTracker.Width = mousePos[0] - this.mouseTracker.X;
			mouseTracker.Height = mousePos[1] - this.mouseTracker.Y;
			if (mouseTracker.Width != 0 || mouseTracker.Height != 0)
			{
                currentView.TranslateDepth(this.mouseTracker.Width, this.mouseTracker.Height);
			}
		}

		public void EndZoom(ViewPanel currentView, bool accept)
		{
			if (!accept)
			{
				// A cancelled drag zoom restores the zoom value saved by BeginZoom.
				currentView.ZoomTo((float)zoom);
			}
		}

		
		#region Handlers for Modal Dialogs
		public void SetFillEndpoint(bool fill)
		{
			fillToEndpoints = fill;
            // The boundary is re-marked with the new fill mode, passing whether a section is being
            // expanded through toCreate.
            MarkBoundary(toCreate != null);
			ClearSelection();
		}
		#endregion

		/// <summary>
		/// Begin a new section, or expand the first selected section when expandSection is set.
		/// </summary>
		public void BeginSection(bool expandSection)
        {
            if (expandSection)
			{
				if (sceneGraph.GetSelection().ContainsSections)
				{
					// Only the first selected section is expanded.
					Section section = sceneGraph.GetSelection().GetSection(0);
					Console.WriteLine("Expanding section: " + section.Name + ".");
					// The section's graph is copied into a fresh selection section, and toCreate
					// is set to the original section so that EndSection appends to it.
					SectionData sectionData = CreateSelection(0);
					sectionData.AddGraph(section.GetGraph());
					toCreate = section;

					// AlternateRoutes must already exist here, since this path does not create it.
					AlternateRoutes.Add(sectionData);
					vertices = section.GetBoundary();
					ClearSelection();
				}
				else
				{
					Console.WriteLine("No selection has been made.");
				}
			}
			else
			{
				toCreate = null;
				AlternateRoutes = new ArrayList();
				BeginBoundary();
			}
			// Both route options are reset on every start, so each section begins with
			// shortest-path-only routing and no bypaths.
			allRoutes = false;
			fillToEndpoints = false;
		}

		public Section EndSection(bool accept)
        {
            Section section = null;
            if (accept)
            {
                Graph[] elements;
                SceneGraph selectionList = sceneGraph.GetSelection();
                int sectionCount = selectionList.SectionCount;
                if (sectionCount > 0)
                {
                    // The graph elements of every section currently selected become the content of
                    // the new or expanded section.
                    elements = sceneGraph.GetGraphElements(selectionList.GetSections());

                    if (toCreate == null)
                    {
                        // toCreate is filled from the scene's section at these elements.
                        // NewSection is then expected to append to the scene, since the last
                        // section is taken as the result.
                        toCreate = sceneGraph.GetSectionAt(elements);
                        NewSection(elements);
                        section = sceneGraph.GetSection(sceneGraph.SectionCount - 1);
                        Console.WriteLine("Added section " + section.Name + ".");
                    }
                    else
                    {
                        section = (Section)toCreate;
                        // In expand mode, the elements are appended to the section set up by
                        // BeginSection.
                        AppendSection(section, elements);
                        Console.WriteLine("Expanded section " + section.Name + ".");
                    }
                    sceneGraph.ValidateSections();
                }
                else
                {
                    Console.WriteLine("    Creating no section at all since nothing is selected.");
                }
            }
            ClearSelection();
            // When nothing was committed and detailedSectioning is set, lines are restored at each
            // marked boundary vertex and the sections are revalidated.
            if (section == null)
            {
                if (detailedSectioning)
                {
                    if (vertices != null)
                    {
                        int count = vertices.Count;
                        for (int i = 0; i < count; i++)
                        {
                            Vertex v = (Vertex)vertices[i];
                            RestoreLineAt(v);
                        }
                    }
                    sceneGraph.ValidateSections();
                }
            }
            else
            {
                // A committed section is put back into the selection, so it stays highlighted
                // after the command ends.
                sceneGraph.GetSelection().AddSection(section);
            }
			// The command state is reset on every exit path, so the next command starts fresh.
			toCreate = null;
			AlternateRoutes = null;
			vertices = null;
            return section;
		}

		public void CreateRoute()
        {
            ClearSelection();
            // This needs both AlternateRoutes and vertices to be set, by BeginSection or
            // SelectBoundary.
            AlternateRoutes.Clear();
            int vertexCount = vertices.Count;
            if (vertexCount > 1)
            {
                // Only the first and last marked vertices are used; any vertices between them do
                // not steer the shortest path.
                Vertex start = (Vertex)vertices[0];
                Vertex end = (Vertex)vertices[vertexCount - 1];
                Route route = Route.ShortestPath(start, end);
                if (route == null)
                {
                    Console.WriteLine("No path found from " + start.Handle + " to " + end.Handle);
                }
                else
                {
                    Console.WriteLine("Path found from " + start.Handle + " to " + end.Handle);
                    SectionData routeSection = CreateSelection(0);
                    GraphList list = routeSection.GetGraph();
                    Graph[] path = route.Path;
                    vertexCount = path.Length;
                    for (int i = 0; i < vertexCount; i++)
                    {
                        // Every path element, vertex or edge, is copied into the candidate
                        // section's graph.
                        list.Add(path[i]);
                    }
                    AlternateRoutes.Add(routeSection);

                    if (fillToEndpoints)
                    {
                        // When fill-to-endpoints is on, each bypath becomes a separate extra
                        // candidate section.
                        List<GraphList> lists = GetBypath(route);
                        vertexCount = lists.Count;
                        for (int i = 0; i < vertexCount; i++)
                        {
                            routeSection = CreateSection();
                            routeSection.SetGraph(lists[i]);
                            AlternateRoutes.Add(routeSection);
                        }
                    }
                    ClearSelection();
                    ArrayList selection = sceneGraph.GetSelection().GetSections();
                    vertexCount = AlternateRoutes.Count;
                    // All candidates, the main route first, are placed in the selection so they
                    // show together.
                    for (int i = 0; i < vertexCount; i++) selection.Add(AlternateRoutes[i]);
                }
            }
        }

		/// <summary>
		/// Paths from the route's vertices along edges off the route, each to the next endpoint
		/// or fork.
		/// </summary>
		private List<GraphList> GetBypath(Route route)
		{
			// Builds one list for each route vertex and each of its edges that is not on the
			// route. A walk continues while the next vertex has exactly two connections, and stops
			// at an endpoint, a fork, the route itself, or an edge already walked.
			List<GraphList> bypaths = new List<GraphList>();
			List<Graph> path = new List<Graph>(route.Path);
			foreach (Vertex v in path.OfType<Vertex>())
			{
				foreach (Edge e in v.Connections)
				{
					if (path.Contains(e)) continue;
					GraphList list = new GraphList();
					list.Add(v);
					Edge edge = e;
					Vertex at = v;
					// For example, route vertex A has edge e1 to B, B has only e1 and e2, and e2
					// leads to C, which has three edges. The walk gives [A, e1, B, e2, C].
					while (edge != null && !list.Contains(edge) && !path.Contains(edge))
					{
						list.Add(edge);
						at = edge.Opposite(at);
						list.Add(at);
						// A vertex with exactly two connections is a pass-through, so the walk
						// takes its other edge. Any other count sets edge to null and ends the
						// walk.
						edge = at.Connections.Count == 2 ? (Edge)(at.Connections[0] == edge ? at.Connections[1] : at.Connections[0]) : null;
					}
					bypaths.Add(list);
				}
			}
			return bypaths;
		}

		/// <summary>
		/// Drops the command state: the item being made, the marked boundary and the candidate routes.
		/// </summary>
		public void Clear()
		{
			toCreate = null;
			AlternateRoutes = null;
			// vertices is emptied in place when set, while the other two fields are dropped.
			vertices?.Clear();
		}

		public void SetGraph(SceneGraph sceneGraph)
		{
			// State is cleared before the graph is swapped, so boundaries and routes from the old
			// graph do not carry over.
			Clear();

			this.sceneGraph = sceneGraph;
		}

		public void LoadSampleGraph()
		{
			LoadSampleGraph(DrawingModel.AllSections1);
		}

		public void LoadSampleGraph(DrawingModel layout)
		{
            // When no sample is produced, nothing changes; otherwise the scene is cleared and
            // rebuilt as a single section.
            Vertex[] vertices = CreateSample(layout);
            if (vertices != null)
            {
                sceneGraph.Clear();
                // toCreate holds the temporary section because AddGraph reads it from there.
                toCreate = CreateSection();
                // Starting from the first vertex, AddGraph collects only the elements that can be
                // reached from it.
                AddGraph(vertices[0]);
                toCreate.Validate();
                sceneGraph.AddSection(toCreate);
                toCreate = null;
            }
        }

		public void AddGraph(Graph graph)
		{
            // This needs toCreate to be a Section; every element reached by depth-first search
            // from the given element is added to it.
            Section section = (Section)toCreate;
			GraphIterator iterator = GraphIterator.DepthFirstSearch();
			iterator.Open(graph);
			while (iterator.HasNext()) section.AddGraphElement(iterator.Next());
			iterator.Close();
			// The section's element list then becomes the scene graph's graph.
			sceneGraph.SetGraph(section.GetGraph());
		}

        public void ToggleVisibility(ViewPanel currentView, int selected)
        {
            // The view graphics at the given index is flipped between shown and hidden.
            ViewGraphics drawing = currentView.GetGraphics(selected);
            if (drawing.IsVisible())
            {
                drawing.SetVisible(false);
            }
            else
            {
                drawing.SetVisible(true);
            }
        }
    }
}
