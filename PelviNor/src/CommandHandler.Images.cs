using SyvoLia.Baseclasses;

namespace PelviNor
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
    using System.Linq;
	using System.Windows.Forms;

	using SyvoLia.Baseclasses;

	/// <summary>
	/// Provides handling of commands issued by the user
	/// (Invoked by the input handling classes)
	/// </summary>
	public partial class CommandHandler
	{
		/// <summary>
		/// Ends moving the selected line end point, and moves the attached lines with it
		/// </summary>
		public void EndMoveLine(bool accept)
		{
			// Nothing happens unless a move was begun; vertices[0] holds the point being moved.
			if (vertices.Count > 0)
			{
                /* List of previously selected points
                 */
				ElementList selectedPoints = sceneGraph.GetSelection().GetGraph();

				// The original point object is kept and moved in place, so the lines already
				// attached to it stay attached.
				Vertex previousPoint = (Vertex) vertices[0];
				if (accept)
				{
					/* The last selected point is the location to move the line */
					Vertex newPoint = (Vertex) selectedPoints.First().Value;
					// The offset is the new location minus the old one. Moving from (2,3,0) to
					// (5,3,0) gives (3,0,0), and that offset is also applied to the hidden partner
					// points.
					VectorTransforms linearAlgebra = VectorSpace.LinearAlgebra();
					double[] offset = linearAlgebra.Sub(newPoint.Coord, previousPoint.Coord);
                    // A zero offset means the same point was picked again, so nothing is moved and
                    // the sections are not invalidated.
                    if (linearAlgebra.Abs(offset) > 0.0)
					{
						// The point is moved before its connections are visited. The loop only
						// needs the offset, not the old coordinate.
						previousPoint.Coord = newPoint.Coord;
						int order = previousPoint.Connections.Count;
						for (int conn = 0; conn < order; conn++)
						{
							Edge line = (Edge) previousPoint.Connections[conn];
							// An invisible line joins this point to the point above or below it.
							// Shifting that partner by the same offset keeps the link upright
							// rather than leaving it slanted.
							if (!line.IsVisible())
							{
								/* This is the vertex above/below the selected vertex
								 */
								Vertex other = line.Opposite(previousPoint);
								other.Coord = linearAlgebra.AddVectors(other.Coord, offset);
							}
							((Section) line.Section).Invalidate();
						}
						// Sections are revalidated once, after every attached line has been
						// invalidated.
						sceneGraph.ValidateSections();
					}
				}
				/* Clear the selection */
				selectedPoints.Clear();
				// Whether the move is accepted or cancelled, the selection is left holding only
				// the moved point.
				selectedPoints.Add(previousPoint.ID, previousPoint);
			}
		}

		/// <summary>
        /// Reads the image file at the given path into a new object,
        /// and adds it to the images.
        /// </summary>
        public void OpenImageFile(string path, 
                                  string desc,
                                  List<int[]> colourTable)
        {
			// The Equal position slot supplies the template that every background image is made
			// from.
			ObjectPosition where = ObjectPosition.Equal;
			MovingObject surroundingsObject = sceneGraph.GetDefaults().GetDefaults().GetObject((int) where);
            MovingObject background = (MovingObject)surroundingsObject.InstanceOf();
            background.Name = desc;
            /* Read in the data from the file
             */
            StreamReader reader = new StreamReader(path);

            // The image content is filled in from the reader before the position is set, so the
            // origin below is not replaced by the read.
            OpenStation(background, reader, colourTable);
            VectorSpace spc = background.GetSpace();
            double[] offset = new double[3];
            // A new image always starts at the origin. A new double[3] is all zeros.
            spc.SetPosition(new Vertex(offset));

            /* Update the handle to match the name in case of a rename
             */
            background.GetSpace().GetPosition().Handle = MovingObject.ImagePositionHandle + background.Name;


            // The image is added to the scene before it is selected, so the selection only ever
            // refers to an image the scene holds.
            sceneGraph.AddImage(background);
            Console.WriteLine("Opened " + path);
			
			// Opening an image replaces any selection with the new image, ready to be moved.
			ClearSelection();
            sceneGraph.GetSelection().AddImage(background);
        }

		/// <summary>
		/// Adds or removes the given surroundings from the collection of those to operate on
		/// </summary>
        public void SelectImage(SceneElement selected,
                                bool multipleSelect)
        {
			/* Get the collection of surroundings objects
			 */
            ArrayList selection = sceneGraph.GetSelection().GetImages();

			/* Try to find this selection in those objects that are selected
			 */
            int found = selection.IndexOf(selected);

			// With multiple select, a click toggles the image in or out of the selection.
			if (multipleSelect)
			{
                if (found < 0)
				{
					/* Add new selection to the list of objects selected */
					sceneGraph.GetSelection().AddImage(selected);
				}
				else
				{
					/* Remove the object from the selection
					 */
					sceneGraph.GetSelection().RemoveImageAt(found);
				}
			}
			else
			{
				// With single select, clicking an image that is already the only one selected
				// leaves the selection alone. Otherwise the selection becomes just this image.
				if (found < 0 || selection.Count > 1)
				{
					/* Clear the selection list, and re-add this object so as to affect movements ease */
					ClearSelection();
					sceneGraph.GetSelection().AddImage(selected);
				}
			}
		}

		/// <summary>
		/// Remove the selected images from the canvas and the selection
		/// </summary>
		public void RemoveImages()
		{
			// The selection's image list is emptied only after the loop, because the loop reads it
			// by index.
			SceneGraph selectedObjects = sceneGraph.GetSelection();

			int order = selectedObjects.GetImages().Count;
			// An empty selection only prints a message; no images are removed.
			if (order > 0)
			{
				for (int obj = 0; obj < order; obj++)
				{
					SceneElement removed = selectedObjects.GetImageAt(obj);
					sceneGraph.RemoveImage(removed);
				}
				selectedObjects.GetImages().Clear();
			}
			else
				Console.WriteLine("An object has not been selected.");
		}

		/// <summary>
		/// Get the base position, for moving the image.
		/// </summary>
        /// <param name="currentView">The view to operate on</param>
        /// <param name="mousePos">How much the drag is moving by.</param>
		public void BeginMoveImage(ViewPanel currentView, int[] mousePos)
		{
            SceneGraph selectedObjects = sceneGraph.GetSelection();
            // Moving only starts when images or block models are selected. Otherwise toCreate is
            // cleared, and the follow and end steps return early.
            if (selectedObjects.ContainsSurroundings || selectedObjects.ContainsBlockModels)
			{
			    MovingObject image = null;
                 // Block models come before images. Only the first selected item is dragged.
                 if (selectedObjects.BlockModelCount > 0)
                {
                    image = selectedObjects.GetBlockModelAt(0);
                }
                else
                {
                    image = selectedObjects.GetImageAt(0);
                }

				// A zero-size rectangle records where the drag started. Every later offset is
				// measured from this point.
				mouseTracker = new Rectangle(mousePos[0], mousePos[1], 0, 0);

				if (vertices == null)
				{
					vertices = new GraphList();
				}
				// vertices is emptied so that index 0 is the image's position at the start of the
				// drag. That position is used for cancelling and as the base for each follow step.
				vertices.Clear();
				vertices.Add(image.GetSpace().GetPosition());

				toCreate = image;
			}
			else
				this.toCreate = null;
		}

		/// <summary>
        /// This is called repeatedly, to update the location of the image being moved.
        /// </summary>
        /// <param name="currentView">The view to operate on</param>
        /// <param name="mousePos">How much the drag is moving by.</param>
        public void FollowMoveImage(ViewPanel currentView, int[] mousePos)
		{
			// This returns early when BeginMoveImage found nothing to move.
			if (toCreate == null)	/* No selection has been made */
				return;

			// Compute how much the mouse has moved by.
			double[] leftCorner = currentView.Unproject(mouseTracker.X, mouseTracker.Y);
			double[] rightCorner = currentView.Unproject(mousePos[0], mousePos[1]);

			VectorTransforms linearAlgebra = VectorSpace.LinearAlgebra();
			// The offset is measured from where the drag started, not from the last mouse event,
			// so repeated calls never add up. If the start is at (2,3,0) and the mouse has moved
			// by (1,0,0), the image is placed at (3,3,0) on every call for that mouse position.
			Vertex offset = new Vertex(linearAlgebra.Sub(rightCorner, leftCorner));

			((MovingObject) toCreate).GetSpace().GetPosition();

			// Move the image from its original position by the offset.
			offset.Coord = linearAlgebra.AddVectors(((Vertex) vertices[0]).Coord, offset.Coord);
			((MovingObject)toCreate).GetSpace().SetPosition(offset);
		}

		/// <summary>
        /// Finish moving the click and drag around, and apply the changes.
        /// </summary>
		public void EndMoveImage(bool accept)
		{
            /* No selection made...
             */
            if (toCreate == null)
            {
                return;
            }

            // vertices[0] is still the position from before the drag, because FollowMoveImage sets
            // a new Vertex instead of changing this one.
            MovingObject image = (MovingObject) toCreate;
			Vertex originalPosition = (Vertex) vertices[0];
			if (accept)
			{
                // Accepting keeps the dragged position and renames its handle to match the image
                // name, the same way as when the image is opened.
                image.GetSpace().GetPosition().Handle = MovingObject.ImagePositionHandle + image.Name;
			}
			else
			{
                // Cancelling puts the image back at the position it had when the drag began.
                image.GetSpace().SetPosition(originalPosition);
			}
			// The saved start position is dropped, so each drag must begin with BeginMoveImage.
			vertices.Clear();
		}

		/// <summary>
		/// Revalidates the content of the sections
		/// </summary>
		public void ValidateDrawingContent()
		{
			sceneGraph.ValidateSectionContent();
		}

		/// <summary>
		/// Ensure that the selection mode has selected something or nothing useful
		/// </summary>
		/// <param name="type">Selection level to be ensuring</param>
		public void BeginSelection(SelectionLevel type)
		{
			SceneGraph selected = sceneGraph.GetSelection();
			// Each level clears the selection only when the current selection means nothing at
			// that level.
			switch (type)
			{
				case SelectionLevel.ELEMENT:	/* Element/Section selection only matters when Sections are chosen */
						// At element level, the selection is kept if its first section is still in
						// the scene, or if it holds installations, surroundings, block models or
						// vehicles. Otherwise it is cleared.
						if (!selected.ContainsSections || !sceneGraph.GetSections().Contains(selected.GetSection(0)))
                            if (!selected.ContainsInstallations && !selected.ContainsSurroundings && !selected.ContainsBlockModels )
				{
							if (!selected.ContainsVehicles) 
								ClearSelection();
				}
						break;
				case SelectionLevel.DRAWING:	/* Drawing element selection only matters when Drawing Elements are chosen */
						// At drawing level, the selection is kept only when it holds a section
						// that is no longer in the scene. In every other case it is cleared.
						if (selected.ContainsSections && !sceneGraph.GetSections().Contains(selected.GetSection(0)))
							break;

					ClearSelection();
						
						break;
                case SelectionLevel.TRIPATH:	/* Route selection only matters when Vehicles are chosen */
						// Route and vertex levels clear the selection only when no graph elements
						// are chosen.
						if (selected.GetGraph().Count == 0)	/* Nothing chosen */
							ClearSelection();
						break;
				case SelectionLevel.VERTEX:	/* Vertex selection only matters when Vertices are chosen */
						if (selected.GetGraph().Count == 0)	/* Nothing chosen */
							ClearSelection();
						break;

				default:
					break;
			}
		}

		/// <summary>
		/// Updates the collection of sections subject to future operations
		/// </summary>
		public void SelectSubsection(ViewPanel currentView, int[] mousePos, bool multipleSelect, bool selectAll)
		{
			// Only the segments of visible, segmented sections can be picked. Whole sections are
			// never hit-tested here.
			ArrayList sectionList = new ArrayList();
            for (int i = 0; i < sceneGraph.SectionCount; i++)
			{
                Section section = sceneGraph.GetSection(i);
                if (section.Visible && section is SegmentedSection)
				{
					SegmentedSection ss = (SegmentedSection) section;
                    if (ss.IsSegmented())
                        sectionList.AddRange(ss.GetSegments());
				}			
			}

			// When there are no segments, the click is ignored and the selection is left as it is.
			if (sectionList.Count > 0)
			{
				SceneElement[] hits = currentView.SelectSceneElements(mousePos[0], mousePos[1], sectionList);
				int found = hits.Length;
				if (found > 0)
				{
					if (selectAll)
					{
						// With fullyWithin set, hits that are only partly inside the pick area are
						// dropped, using the graph elements found at the same point.
						if (fullyWithin)
						{
							Guid[] graphHits = currentView.SelectGraphElements(mousePos[0], mousePos[1], false);
							hits = FilterPartialHits(hits, sceneGraph.GetGraph(graphHits));
							found = hits.Length;
						}
						SelectSection(hits, multipleSelect);
					}
					else
						SectionSelect((Section) hits[0], multipleSelect);
				}
				else
				{
					// A miss with multiple select keeps the current selection. A miss with single
					// select clears it.
					if (multipleSelect)
						return;
					else
						ClearSelection();
				}
			}
		}
	
		/// <summary>
		/// Ensures all scene elements are made visible.
		/// </summary>
		public void SetAllElementsVisible()
		{
			SetAllSectionsVisible();

            int count = sceneGraph.ObjectCount;
            for (int i = 0; i < count; i++)
			{
				// VisibleByUser and Visible are both set, so elements the user hid show again as
				// well.
				sceneGraph.GetObject(i).VisibleByUser = true;
				sceneGraph.GetObject(i).Visible = true;
			}

            count = sceneGraph.GetImages().Count;
			for (int i = 0; i < count; i++)
			{
				sceneGraph.GetImageAt(i).VisibleByUser = true;
				sceneGraph.GetImageAt(i).Visible = true;
			}

            count = sceneGraph.BlockModelCount;
            for (int i = 0; i < count; i++)
            {
                sceneGraph.GetBlockModelAt(i).VisibleByUser = true;
                sceneGraph.GetBlockModelAt(i).Visible = true;
            }

            // This flag tells the scene to redraw once, after all the visibility changes.
            sceneGraph.VisualChange = true;
		}

		/// <summary>
		/// Ensures all section objects are made visible
		/// </summary>
		public void SetAllSectionsVisible()
		{
            int count = sceneGraph.SectionCount;
            for (int i = 0; i < count; i++)
				sceneGraph.GetSection(i).VisibleByUser = true;
		}

		/// <summary>
		/// Ensures all section elements are selected
		/// </summary>
		public void SelectAllSections()
		{
			ClearSelection();
			SceneGraph selection = sceneGraph.GetSelection();

            int sectionCount = sceneGraph.SectionCount;
			for (int i = 0; i < sectionCount; i++)
				selection.AddSection(sceneGraph.GetSection(i));
		}

		/// <summary>
		/// The first selected section is wrapped in a MovingObject sharing its graph, so it can be
		/// dragged without changing the section itself.
		/// </summary>
		public void BeginMove(bool preSelected)
		{
            SceneGraph selected = sceneGraph.GetSelection();
            if (preSelected && selected.ContainsSections)
            {
                Section move = selected.GetSection(0);
                toCreate = move;
                SceneGraph objects = sceneGraph.GetDefaults().GetDefaults();
                MovingObject model = objects.GetObject(0);
                MovingObject section = new MovingObject(move.Name);
                section.SetGraph(move.GetGraph());
                selected.AddObject(section);
            }
            else
                toCreate = null;
		}

		/// <summary>
		/// Gets the section to be moved
		/// </summary>
		/// <param name="currentView">The view to operate on</param>
		/// <param name="mousePos">The point the mouse is currently at</param>
		public void BeginMoveSection(ViewPanel currentView, int[] mousePos)
		{
			SceneGraph selected = sceneGraph.GetSelection();

			// The caller must make sure a section is selected; index 0 is read without a check.
			Section move = selected.GetSection(0);
			toCreate = move;
            mouseTracker = new Rectangle(mousePos[0], mousePos[1], 0, 0);

            SceneGraph objects = sceneGraph.GetDefaults().GetDefaults();
            MovingObject model = objects.GetObject(0);
            MovingObject section = new MovingObject(move.Name);
            section.SetGraph(move.GetGraph());
			selected.AddObject(section);
        }

		/// <summary>
		/// Moves the selected section object by how far the mouse has been dragged
		/// </summary>
		/// <param name="currentView">The view to operate on</param>
		/// <param name="mousePos">The point the mouse is currently at</param>
        public void FollowMoveSection(ViewPanel currentView, int[] mousePos)
		{
			//Change the width and height of the mouseTracker
			mouseTracker.Width     = mousePos[0] - mouseTracker.X;
			mouseTracker.Height    = mousePos[1] - mouseTracker.Y;

			//Compute how much the mouse has moved by.
			VectorTransforms linearAlgebra = VectorSpace.LinearAlgebra();
			double[] leftCorner  = currentView.Unproject(mouseTracker.X, mouseTracker.Y);
			double[] rightCorner = currentView.Unproject(mousePos[0], mousePos[1]);
            // As with images, the offset is always measured from the drag start. It is set as the
            // absolute position of the moving object.
            Vertex offset = new Vertex(linearAlgebra.Sub(rightCorner, leftCorner));
            
			MovingObject sectionObject = sceneGraph.GetSelection().GetObject(0);
            sectionObject.GetSpace().SetPosition(offset);
	}

		/// <summary>
		/// Undoes the last move of a section or station
		/// </summary>
		public void UndoMove()
		{
			if (toCreate != null)
			{
                // Order matters here: a MovingObject always goes to the station undo, even if it
                // is also a Section.
                if (toCreate is Section && !(toCreate is MovingObject))
				{
					UndoMoveSection();
				}
				if (toCreate is MovingObject)
				{
					UndoMoveStation();
				}
			}
		}

		/// <summary>
		/// Undoes the move and returns the section to its original state
		/// </summary>
		public void UndoMoveSection()
		{
			Section section = (Section) toCreate;
			Detach(section, true);
			for (int comp = 0; comp < 3; comp++)
			{
				// The stored offset is negated in place. For example, (2,-1,0) becomes (-2,1,0),
				// which shifts the section back by the amount it moved.
				moveSectionOffset.Coord[comp] *= -1.0;
			}

			section.Shift(moveSectionOffset.Coord);

			// Clearing toCreate stops a second undo from negating the offset again and moving the
			// section forward.
			toCreate = null;
		}

		/// <summary>
		/// Ends a pending move operation. Completes the section move operations
		/// </summary>
		/// <param name="accept">Finalises the current transformation</param>
		public void EndMoveSection(bool accept)
		{
			Section section = (Section) toCreate;
			if (accept)
			{
				// The section is detached before shifting so that shared points are not dragged
				// along with it.
				Detach(section, true);

				/* This is the MovingObject in the active selection graph
				 */
				MovingObject sectionObject = sceneGraph.GetSelection().GetObject(0);
				moveSectionOffset = sectionObject.GetSpace().GetPosition();

				section.Shift(moveSectionOffset.Coord);

				/* Flag the scene content as changed
				 */
				sceneGraph.ContentChanged(true);
			}
			else	/* Don't alter the section model at all */
			{
				// On cancel, toCreate is cleared, so a later UndoMove has nothing to undo.
				toCreate = null;
			}

			ClearSelection();
		}

		/// <summary>
		/// Selects a vertex that will form the boundary of drawing elements that will be transformed
		/// by a command that operates on drawing elements
		/// </summary>
		/// <param name="currentView">The view to operate on</param>
		/// <param name="mousePos">The point the mouse is currently at</param>
		public void SelectBoundary(ViewPanel currentView, int[] mousePos)
		{
			// Only the first found element already in vertices is looked at.
			Guid[] found = currentView.SelectGraphElements(mousePos[0], mousePos[1], true);

			/* Convert any of these found to vertices
			 */
			Graph[] vs = GetVertices(found);
			int vertexCount = vs.Length;

			if (vertexCount > 0)
			{
				/* Add the top selected vertex if it isn't already there,
				 * or reposition it in the list
				 */
				Vertex selected = null;
				int found2 = -1;
				// The loop stops at the first hit that is already in the list.
				for (int i = 0; i < vertexCount && found2 < 0; i++)
					found2 = vertices.IndexOf(vs[i]);

				if (found2 < 0)
				{
					selected = (Vertex) vs[0];
					// The weight marks where the point is: -1 for a new point, or its index in
					// vertices for one already there.
					selected.Weight = -1.0;
				}
				else
				{
					selected = (Vertex) vertices[found2];
					selected.Weight = found2;
				}

				// The selection graph may be an ElementList keyed by ID or a plain ArrayList, so
				// both are handled.
				object refCarrier = sceneGraph.GetSelection().GetGraph();
				if (refCarrier is ElementList)
				{
					((ElementList)refCarrier).Add(selected.ID, selected);
				}
				else
					((ArrayList) refCarrier).Add(selected);
			}
		}

        public void RemoveAngles()
        {
            // By default, lines meeting at under 5 degrees are checked across the whole drawing.
            RemoveAngles(5.0, sceneGraph.GetGraph());
        }

		/// <summary>
		/// Remove any lines that join at less than the cutoff angle
		/// </summary>
        public void RemoveAngles(double cutoffAngle, ElementList points)
        {
            GraphIterator iterator = new GraphIterator();
            VectorTransforms linearAlgebra = VectorSpace.LinearAlgebra();
            GraphList removed = new GraphList();
            foreach (KeyValuePair<Guid, Graph> pair in points)
            {
                if (pair.Value is Vertex)
                {
                    Vertex vertex = (Vertex)pair.Value;
                    int order = vertex.Connections.Count;
                    double[][] between = new double[order][];
                    Edge[] betweenEdge = new Edge[order];
                    for (int c = 0; c < order; c++)
                    {
                        Edge connection = (Edge)vertex.Connections[c];
                        Vertex next = iterator.NextVertex(vertex, connection);
                        // A connection that leads back to the same vertex gives no direction, so
                        // it is skipped.
                        if (next != vertex)
                        {
                            if (!connection.IsVisible())
                            {
                                // For an invisible vertical link, the visible line from the
                                // partner point to next is tested instead.
                                connection = connection.Opposite(vertex).ConnectionTo(next);
                            }
                            /* This loop musn't be to some vertex being tested in another loop,
                            * as those line will be removed
                            */
                            if (!removed.ContainsKey(connection.ID))
                            {
                                between[c] = linearAlgebra.Sub(next.Coord, vertex.Coord);
                                betweenEdge[c] = connection;
                                for (int c2 = 0; c2 < c; c2++)
                                {
                                    if (between[c2] != null)
                                    {
                                        // Every pair of outgoing directions at this vertex is
                                        // compared. The angle is in degrees, to match cutoffAngle.
                                        double angle = linearAlgebra.Degree(linearAlgebra.Angle(between[c2], between[c]));
                                        if (angle < cutoffAngle)
                                        {
                                            System.Console.WriteLine("At point " + vertex.Handle
                                                                   + ": " + angle + " degree angle between "
                                                                   + betweenEdge[c2].Handle + " and " + betweenEdge[c].Handle);
                                            sceneGraph.GetSelection().AddGraph(vertex);
                                            /* Pick the least hassle candidate for removal
                                             */
                                            if (betweenEdge[c2].Begin.IsEndpoint() || betweenEdge[c2].End.IsEndpoint()
                                               || !next.IsEndpoint() && betweenEdge[c2].Begin.Connections.Count + betweenEdge[c2].End.Connections.Count
                                                < betweenEdge[c].Begin.Connections.Count + betweenEdge[c].End.Connections.Count)
                                            {
                                                connection = betweenEdge[c2];
                                                // A null direction takes the removed line out of
                                                // later comparisons at this vertex.
                                                between[c2] = null;
                                            }
                                            else
                                            {
                                                connection = betweenEdge[c];
                                                between[c] = null;
                                                // Setting c2 to c ends the inner loop, because the
                                                // current line is gone and has nothing left to
                                                // compare.
                                                c2         = c;
                                            }
                                            System.Console.WriteLine("    marked " + connection.Handle + " for removal");
                                            removed.Add(connection);
                                            sceneGraph.GetSelection().AddGraph(connection);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Removal waits until the scan is finished, so the point list and the connections are
            // not changed while they are being walked.
            if (removed.Count > 0)
            {
                for (int i = 0; i < removed.Count; i++)
                {
                    Edge edge = (Edge)removed[i];
                    System.Console.WriteLine("Removing new: " + edge.Handle);
                    System.Console.WriteLine("            : " + edge.AbsoluteLength + " meters");
                    System.Console.WriteLine("            : " + edge.Begin.Handle + " (" + edge.Begin.Connections.Count + ") -> "
                                                                                         + edge.End.Handle + " (" + edge.End.Connections.Count + ")");
                    // Both ends are re-attached before the line is taken out of its section and
                    // the scene.
                    ReAttach(edge.Begin, removed);
                    ReAttach(edge.End, removed);
                    edge.Section.RemoveGraphElement(edge);
                    sceneGraph.RemoveGraph(edge);
                }
                // Sections and objects are revalidated once, after all removals.
                sceneGraph.ValidateSections();
                sceneGraph.ValidateObjects();
                System.Console.WriteLine("Removed " + removed.Count + " duplicate lines from the drawing");
            }
            else
                System.Console.WriteLine("No duplicate lines found in the drawing");
        }

        /// <summary>
        /// Find drawing lines that start or end at unconnected points
        /// </summary>
        /// <param name="selected">The vertices chosen to disconnect (selected) or (unselected)</param>
        public void SelectDrawingGaps(bool[] selected)
        {
            // selected must have at least as many entries as vertices. Here vertices holds edges.
            int order = vertices.Count;
            // visible is never changed, so the split lines are always created hidden, and the
            // Open/Close branches are not run.
            bool visible = true;
            Edge[] formerBeginForward = new Edge[order];
            Edge[] formerEndForward = new Edge[order];
            for (int v = 0; v < order; v++)
            {
                if (selected[v])
                {
                    Edge edge = (Edge)vertices[v];
                    /* Reattach temporarily to prevent secondary ordering effects
                     */
                    edge.Begin.Connections.Add(edge);
                    // The edge is re-attached only for as long as ShowAttachFragments runs. The
                    // second loop detaches it again.
                    edge.End.Connections.Add(edge);
                    Vertex splitVertex = null;
                    // An end with no section is treated as lying on another line. That line is
                    // split at this point into two hidden lines, and the original is kept in
                    // formerBeginForward so it can be restored.
                    if (edge.Begin.Section == null)
                    {
                        splitVertex = edge.Begin;
                        Edge splitEdge = (Edge)splitVertex.Connections[0];
                        splitVertex.Connections.RemoveAt(0);
                        formerBeginForward[v] = splitEdge;
                        Edge newEdgeBack = new Edge(splitEdge.Begin, splitVertex);
                        newEdgeBack.Begin.Connections.Add(newEdgeBack);
                        newEdgeBack.End.Connections.Add(newEdgeBack);
                        Edge newEdgeForward = new Edge(splitVertex, splitEdge.End);
                        newEdgeForward.Begin.Connections.Add(newEdgeForward);
                        newEdgeForward.End.Connections.Add(newEdgeForward);
                        if (!visible)
                        {
                            splitEdge.Open();
                            newEdgeBack.Begin.Connections.Remove(splitEdge);
                            newEdgeForward.End.Connections.Remove(splitEdge);
                        }
                        else
                        {
                            newEdgeBack.SetVisible(false);
                            newEdgeForward.SetVisible(false);
                        }
                    }
                    if (edge.End.Section == null)
                    {
                        splitVertex = edge.End;
                        Edge splitEdge = (Edge)splitVertex.Connections[0];
                        splitVertex.Connections.RemoveAt(0);
                        formerEndForward[v] = splitEdge;
                        Edge newEdgeBack = new Edge(splitEdge.Begin, splitVertex);
                        newEdgeBack.Begin.Connections.Add(newEdgeBack);
                        newEdgeBack.End.Connections.Add(newEdgeBack);
                        Edge newEdgeForward = new Edge(splitVertex, splitEdge.End);
                        newEdgeForward.Begin.Connections.Add(newEdgeForward);
                        newEdgeForward.End.Connections.Add(newEdgeForward);
                        if (!visible)
                        {
                            splitEdge.Open();
                            newEdgeBack.Begin.Connections.Remove(splitEdge);
                            newEdgeForward.End.Connections.Remove(splitEdge);
                        }
                        else
                        {
                            newEdgeBack.SetVisible(false);
                            newEdgeForward.SetVisible(false);
                        }
                    }
                }
            }
            /* Selecting something makes something visible, add in here
             */
            sceneGraph.GetSelection().GetSections().Clear();
            // This runs while the temporary edges and splits are in place. Everything after it
            // undoes them.
            ShowAttachFragments();
            for (int v = 0; v < order; v++)
            {
                if (selected[v])
                {
                    Edge edge = (Edge)vertices[v];
                    edge.Begin.Connections.Remove(edge);
                    edge.End.Connections.Remove(edge);
                    Vertex splitVertex = null;
                    if (edge.Begin.Section == null)
                    {
                        splitVertex = edge.Begin;
                        Edge splitEdge = formerBeginForward[v];
                        // The split lines are removed and the point again holds only the original
                        // line. This undoes the split made above.
                        splitEdge.Begin.Connections.Remove(splitEdge.Begin.ConnectionTo(splitVertex));
                        splitEdge.End.Connections.Remove(splitEdge.End.ConnectionTo(splitVertex));
                        splitVertex.Connections.Clear();
                        splitVertex.Connections.Add(splitEdge);
                        if (!visible)
                        {
                            splitEdge.Close();
                            if (!splitEdge.Begin.Connections.Contains(splitEdge))
                                splitEdge.Begin.Connections.Add(splitEdge);
                            if (!splitEdge.End.Connections.Contains(splitEdge))
                                splitEdge.End.Connections.Add(splitEdge);
                        }
                    }
                    if (edge.End.Section == null)
                    {
                        splitVertex = edge.End;
                        Edge splitEdge = formerEndForward[v];
                        splitEdge.Begin.Connections.Remove(splitEdge.Begin.ConnectionTo(splitVertex));
                        splitEdge.End.Connections.Remove(splitEdge.End.ConnectionTo(splitVertex));
                        splitVertex.Connections.Clear();
                        splitVertex.Connections.Add(splitEdge);
                        if (!visible)
                        {
                            splitEdge.Close();
                            if (!splitEdge.Begin.Connections.Contains(splitEdge))
                                splitEdge.Begin.Connections.Add(splitEdge);
                            if (!splitEdge.End.Connections.Contains(splitEdge))
                                splitEdge.End.Connections.Add(splitEdge);
                        }
                    }
                }
            }
            // At the end, each gap edge's visibility is set to whether it was chosen.
            for (int v = 0; v < order; v++)
            {
                ((Edge)vertices[v]).SetVisible(selected[v]);
            }
        }

        public void ShowDrawingGaps(int selected)
        {
            ElementList selections = sceneGraph.GetSelection().GetGraph();
            // A negative index clears the highlight.
            if (selected < 0)
            {
                selections.Clear();
                return;
            }
            Edge edge = (Edge)vertices[selected];
            selections.Add(edge.Begin.ID, edge.Begin);
            selections.Add(edge.ID, edge);
            selections.Add(edge.End.ID, edge.End);
        }

        public void SelectAttachFragments(int selected)
        {
            ArrayList selections = sceneGraph.GetSelection().GetSections();
            selections.Clear();
            // A negative index clears the route choice and selects nothing.
            if (selected < 0)
            {
                return;
            }
            selections.Add(AlternateRoutes[selected]);
        }
    }
}
