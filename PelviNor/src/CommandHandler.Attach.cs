using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// The class which controls the main edit commands that are invoked from the framework application. 
	/// </summary>
	public partial class CommandHandler
	{
		/// <summary>
		/// Finds gaps between line ends and nearby lines and proposes hidden join edges for them,
		/// collected in both the selection and vertices. A negative distance hands over to the
		/// parameterless overload instead of running the search.
		/// </summary>
		public void SelectAttachCandidates(double distance, AttachMode mode)
		{
			if (distance < 0)
			{
				SelectAttachCandidates();
				return;
			}

			ProgressClass progressStatus = new ProgressClass(new string[] { "Finding gaps in the model", "Finding gaps in the model (Point-to-point)", "Finding gaps in the model (Line intersect)" });
			progressStatus.Maximum = 1;
			progressStatus.SetStepProgress(0);

			bool cancelled = false;
			if (!cancelled)
			{
				// Every element is opened first because Open() acts as a "not yet examined" flag
				// below, and each pass closes what it has finished with.
				foreach (KeyValuePair<Guid, SyvoLia.Baseclasses.Graph> element in sceneGraph.GetGraph())
				{
					if (!element.Value.IsEnabled())
						element.Value.Open();
				}
			}

			BeginBoundary();

			SyvoLia.Baseclasses.VectorTransforms linearAlgebra = SyvoLia.Baseclasses.VectorSpace.LinearAlgebra();
			SyvoLia.Baseclasses.ElementList selected = sceneGraph.GetSelection().GetGraph();
			List<SyvoLia.Baseclasses.Vertex> candidates = SortedVertexArray(sceneGraph.GetGraph());

			int count = candidates.Count;
			progressStatus.NextGroup(count);
			// Progress is only reported about every 1% of candidates. For 250 candidates the
			// thresholds are 0, 2, 5, 7, 10, and so on.
			for (int stepN = 0, stepProgress1 = 0, i = 0; i < count; i++)
			{
				// Increase progress step by 1% of candidates only (Determine previous here in order to achieve 1%).
				if (i >= stepProgress1)
				{
					progressStatus.SetStepProgress(i);
					stepN++;
					stepProgress1 = stepN * count / 100;
				}

				SyvoLia.Baseclasses.Vertex candidate = candidates[i];
				if (candidate.Open())
				{
					// Only later entries of the sorted list are compared, so each pair of vertices
					// is looked at once.
					for (int j = i + 1; j < count; j++)
					{
						SyvoLia.Baseclasses.Vertex nextCandidate = candidates[j];
						if (nextCandidate.Open())
						{
							// Two vertices that are already joined get no second proposal, and the
							// partner is closed so it is not examined again.
							if (candidate.ConnectsTo(nextCandidate))
							{
								if (candidate.ConnectionTo(nextCandidate).IsVisible())
									nextCandidate.Close();    //Only one connection between two vertices is allowed!
							}
							else if (mode == AttachMode.Circle && !nextCandidate.IsEndpoint())
							{
								nextCandidate.Close();   //Only close point OR projection connections allowed for Circle.
							}
							else if (candidate.CloserThan(distance, nextCandidate, true))
							{
								// Proposed joins are created hidden and are kept in both the
								// selection and vertices, so EndAttach can find them later.
								SyvoLia.Baseclasses.Edge currentAttach = new SyvoLia.Baseclasses.Edge(candidate, nextCandidate);
								currentAttach.SetVisible(false);
								selected.Add(currentAttach.ID, currentAttach);
								vertices.Add(currentAttach);
							}
							else
								nextCandidate.Close();  //This candidate does not require further attention.
						}
					}

					// For Circle only endpoints are projected onto lines, which matches the
					// endpoint-only rule used in the pair loop above.
					if (mode != AttachMode.Circle || candidate.IsEndpoint())
					{
						SyvoLia.Baseclasses.ElementList projectedElements = sceneGraph.GetGraph();
						foreach (KeyValuePair<Guid, SyvoLia.Baseclasses.Graph> element in projectedElements)
						{
							if (element.Value is SyvoLia.Baseclasses.Edge)
							{
								SyvoLia.Baseclasses.Edge target = (SyvoLia.Baseclasses.Edge)element.Value;
								if (target.Open())
								{
									if (target.IsVisible() && !candidate.ConnectsTo(target) && candidate.CloserThan(distance, target))
									{
										//must check here to make sure the tempSection this projects onto does not already intersect the candidate at start or end point.
										bool canAttach = true;
										// A projection is refused if this candidate already has a
										// proposed join that ends at one of the target's
										// endpoints. That would be the same gap found twice.
										foreach (KeyValuePair<Guid, SyvoLia.Baseclasses.Graph> existingAttach in selected)
										{
											if (!canAttach)
												break;
											SyvoLia.Baseclasses.Edge tempAttach = (SyvoLia.Baseclasses.Edge)existingAttach.Value;
											if (candidate == tempAttach.Begin && target.EndsWith(tempAttach.End))
												canAttach = false;
										}

										if (canAttach)
										{
											// A null projection is skipped, so no vertex or join
											// is created for it.
											double[] pointOfIntersect = linearAlgebra.Project(candidate.Coord, target.Begin.Coord, target.End.Coord);
											if (pointOfIntersect != null)
											{
												SyvoLia.Baseclasses.Vertex nextCandidate = CreateVertex(pointOfIntersect, target);
												SyvoLia.Baseclasses.Edge currentAttach = new SyvoLia.Baseclasses.Edge(nextCandidate, candidate);
												currentAttach.SetVisible(false);
												selected.Add(currentAttach.ID, currentAttach);
												vertices.Add(currentAttach);
											}
										}
									}
									// The target is closed whether or not a join was made, so
									// later candidates skip it because of its Open() check.
									target.Close();    //This target does not require further attention.
								}
							}
						}
					}
				}
				candidate.Close();   //This element has now been examined.
			}

			// Line-to-line intercepts are searched only when the mode is not Circle.
			if (mode != AttachMode.Circle)
			{
				SyvoLia.Baseclasses.ElementList targetElements = sceneGraph.GetGraph();
				progressStatus.NextGroup(targetElements.Count);
				int stepN = 0, stepProgress1 = 0, i = 0;
				foreach (KeyValuePair<Guid, SyvoLia.Baseclasses.Graph> element in targetElements)
				{
					if (i >= stepProgress1)
					{
						progressStatus.SetStepProgress(i);
						stepN++;
						stepProgress1 = stepN * count / 100;
					}

					if (element.Value is SyvoLia.Baseclasses.Edge)
					{
						SyvoLia.Baseclasses.Edge target = (SyvoLia.Baseclasses.Edge)element.Value;
						if (target.Open() && target.IsVisible())
						{
							// Only elements after position i are compared, so each pair of edges
							// is tested once. i counts every element, not just edges, to stay in
							// step with the enumeration.
							Dictionary<Guid, SyvoLia.Baseclasses.Graph> projectedElements = targetElements.Skip(i + 1).ToDictionary(o => o.Key, o => o.Value);
							foreach (KeyValuePair<Guid, SyvoLia.Baseclasses.Graph> candidate in projectedElements)
							{
								if (candidate.Value is SyvoLia.Baseclasses.Edge)
								{
									SyvoLia.Baseclasses.Edge intersect = (SyvoLia.Baseclasses.Edge)candidate.Value;
									if (intersect.Open())
									{
										if (intersect.IsVisible() && !target.ConnectsTo(intersect))
										{
											double[][] intercepts = LineIntercept(target, intersect, distance);
											// A join is made only when the gap between the two
											// intercept points is no longer than the distance.
											if (intercepts != null && !linearAlgebra.GreaterThan(intercepts[0], intercepts[1], distance)) //if the imaginary line segment is shorter than the exclusion distance.
											{
												SyvoLia.Baseclasses.Vertex vert1 = CreateVertex(intercepts[0], target);
												SyvoLia.Baseclasses.Vertex vert2 = CreateVertex(intercepts[1], intersect);
												SyvoLia.Baseclasses.Edge currentAttach = new SyvoLia.Baseclasses.Edge(vert2, vert1);
												currentAttach.SetVisible(false);
												selected.Add(currentAttach.ID, currentAttach);
												vertices.Add(currentAttach);
											}
										}
										intersect.Close();
									}
								}
							}
						}
						target.Close(); //The next intersection targets must not attach to this target again.
					}
					i++;
				}
			}

			// All elements are closed again so the open flags do not carry over into later
			// operations.
			if (!cancelled)
			{
				foreach (KeyValuePair<Guid, SyvoLia.Baseclasses.Graph> element in sceneGraph.GetGraph())
				{
					element.Value.Close();
				}
			}

			ShowAttachFragments();
			progressStatus.Close();
		}

		public void AllowDetailedSectioning(bool allow)
		{
			detailedSectioning = allow;
		}

		/// <summary>
		/// Starts an attachment operation.
		/// </summary>
		public void BeginAttach()
		{
			// Detailed sectioning stays off until EndAttach turns it back on.
			detailedSectioning = false;
		}

		/// <summary>
		/// Accepts or cancels an attachment operation.
		/// </summary>
		/// <param name="accept">True for accepting the attachment, or false to cancel it.</param>
		public void EndAttach(bool accept)
		{
			if (accept)
			{
				int count = vertices.Count;
				for (int i = 0; i < count; i++)
				{
					// The cast assumes every entry in vertices is an Edge.
					SyvoLia.Baseclasses.Edge attach = (SyvoLia.Baseclasses.Edge)vertices[i];
					if (attach.IsVisible())
					{
						attach.SetVisible(false);
						if (attach.Begin.Section == null)
							FillDrawingGap(attach.Begin, vertices, i);
						if (attach.End.Section == null)
							FillDrawingGap(attach.End, vertices, i);

						// Hidden connections at the End vertex are moved onto Begin, or removed if
						// the move is refused. j is decreased because the entry leaves the list,
						// so the same index must be read again.
						for (int j = 0; j < attach.End.Connections.Count; j++)
						{
							SyvoLia.Baseclasses.Edge connection = (SyvoLia.Baseclasses.Edge)attach.End.Connections[j];
							if (!connection.IsVisible())
							{
								connection.Section.RemoveGraphElement(connection);
								if (connection.Replace(attach.End, attach.Begin))
									connection.Opposite(attach.Begin).Section.AddGraphElement(connection);
								else
									sceneGraph.RemoveGraph(connection);
								j--;
							}
						}
						attach.Begin.Connections.Add(attach);
						attach.End.Connections.Add(attach);

						// The join goes to End's section when End has one, and otherwise to
						// Begin's section.
						attach.Begin.Section.InvalidateAt(attach.Begin);
						if (attach.End.Section == null)
							attach.Begin.Section.AddGraphElement(attach);
						else
							attach.End.Section.AddGraphElement(attach);
						sceneGraph.AddGraphElement(attach);
					}
				}
				SyvoLia.Baseclasses.ElementList g = sceneGraph.GetGraph();
				SyvoLia.Baseclasses.Vertex[] vertexarray = SortedVertexArray(g).ToArray();
				count = vertexarray.Length;
				int delnumber = 0;
				for (int i = 0; i < count; i++)
				{
					SyvoLia.Baseclasses.Vertex v = vertexarray[i];
					if (v.Open() && v.IsIntersection())
					{
						// These loops run backwards because entries are removed from Connections
						// while they run.
						for (int j = v.Connections.Count - 1; j >= 0; j--)
						{
							SyvoLia.Baseclasses.Edge e1 = (SyvoLia.Baseclasses.Edge)v.Connections[j];
							if (!e1.IsVisible())
							{
								SyvoLia.Baseclasses.Vertex v1 = e1.Opposite(v);
								if (v1.IsIntersection())
								{
									// Every other edge at v1 is moved onto v, so v1 can be dropped
									// together with the hidden edge e1.
									for (int k = v1.Connections.Count - 1; k >= 0; k--)
									{
										SyvoLia.Baseclasses.Edge e2 = (SyvoLia.Baseclasses.Edge)v1.Connections[k];
										if (e2 != e1)
										{
											if (e2.Section != null)
											{
												SyvoLia.Baseclasses.Section s = e2.Section;
												s.RemoveGraphElement(e2);
												if (e2.Replace(v1, v))
													s.AddGraphElement(e2);
												else
													sceneGraph.RemoveGraph(e2);
											}
										}
									}
									if (e1.Section != null) e1.Section.RemoveGraphElement(e1);
									sceneGraph.RemoveGraph(e1);
									v1.Open();
									delnumber += 1;
								}
							}
						}
					}
					v.Close();
				}
				// Each merge joins two vertices into one. For example, delnumber 3 prints "Merged
				// 6 ... create 3".
				Console.WriteLine("Merged " + delnumber * 2 + " connected vertices to create " + delnumber + " larger intersections.");
				sceneGraph.ValidateSections();
			}
			ClearSelection();
			AlternateRoutes.Clear();
			// This ends the attach state that BeginAttach started.
			detailedSectioning = true;
		}

		#region Open file methods.

		/// <summary>
		/// Prepares command handler for opening a file or multiple files, in mergeDrawing mode.
		/// </summary>
		/// <param name="path">A collection of file paths.</param>
		/// <param name="colourTable">A colour table, which may be null.</param>
		/// <param name="layerDictionary">A layer dictionary, which may be null.</param>
		/// <param name="progressStatus">A progress dialog for displaying the read progress.</param>
		public void BeginOpenFile(string[] path, List<int[]> colourTable, Dictionary<string, Guid> layerDictionary, ProgressClass progressStatus)
		{
			// Only the first path resets the boundary and AlternateRoutes. Each later file is
			// added to the same AlternateRoutes.
			int count = path.Length;
			if (count > 0)
			{
				BeginOpenFile(path[0], colourTable, layerDictionary, progressStatus);
				for (int i = 1; i < count; i++)
				{
					BeginOpenFile(ReadFile(path[i], colourTable, layerDictionary, progressStatus));
				}
			}
		}

		/// <summary>
		/// Prepares command handler for opening a file.
		/// </summary>
		/// <param name="path">A path to a file.</param>
		/// <param name="colourTable">A colour table, which may be null.</param>
		/// <param name="layerDictionary">A layer dictionary, which may be null.</param>
		/// <param name="progressStatus">A progress dialog for displaying the read progress.</param>
		public void BeginOpenFile(string path, List<int[]> colourTable, Dictionary<string, Guid> layerDictionary, ProgressClass progressStatus)
		{
			BeginBoundary();
			AlternateRoutes = new ArrayList();
			BeginOpenFile(ReadFile(path, colourTable, layerDictionary, progressStatus));
		}

		/// <summary>
		/// Prepares command handler for reading in a new drawing.
		/// </summary>
		/// <param name="newDrawing">A new drawing.</param>
		public void BeginOpenFile(SyvoLia.Baseclasses.Section newDrawing)
		{
			SyvoLia.Baseclasses.GraphList g = newDrawing.GetGraph();
			if (g.Count > 0)
			{
				AlternateRoutes.Add(newDrawing);
				SyvoLia.Baseclasses.ElementList selected = sceneGraph.GetSelection().GetGraph();
				for (int i = 0; i < g.Count; i++)
				{
					SyvoLia.Baseclasses.Graph element = g[i];
					SyvoLia.Baseclasses.ElementList layerElements = selected;
					// An element is added only when no selected element shares its layer, so at
					// most one element per layer is selected.
					int add = layerElements.Where(z => z.Value.LayerID == element.LayerID).Count();
					if (add == 0)
					{
						selected.Add(element.ID, element);
						vertices.Add(element);
					}
				}
			}
		}

		/// <summary>
		/// Completes an open file command following updates to the AlternateRoutes collection, and merges or creates sections as appropriate.
		/// </summary>
		/// <param name="path">A collection of file paths for the files being read in.</param>
		/// <param name="unit">The scaling for converting units to 1 metre.</param>
		/// <param name="layers">A layer selection, or null if unset.</param>
		/// <param name="layersAsSections">True if the layers are to form sections, or false otherwise.</param>
		/// <param name="autoAttach">True if attachment routines are to be used when bringing in new data.</param>
		public void EndOpenFile(string[] path, float unit, ImportOption[] layers, bool layersAsSections, bool autoAttach)
		{
			if (AlternateRoutes.Count > 0)
			{
				connectDrawing = autoAttach;
				bool singleDrawing = path.Length == 1;
				List<Guid> importedLayers = new List<Guid>();
				bool overrideLayerFilter = true;
				// This loop leaves overrideLayerFilter true only when every layer is enabled, or
				// when there are no layers. For example, [true, false, true] gives false after the
				// second entry. Filtering is applied only in that false case.
				for (int j = 0; layers != null && j < layers.Length && overrideLayerFilter != false; overrideLayerFilter = layers[j].Enabled, j++) { }
				if (!overrideLayerFilter)
				{
					for (int j = 0; j < layers.Length; j++)
					{
						if (layers[j].Enabled)
							importedLayers.Add(layers[j].ID);
					}
					for (int i = 0; i < AlternateRoutes.Count; i++)
					{
						SyvoLia.Baseclasses.Section route = (SyvoLia.Baseclasses.Section)AlternateRoutes[i];
						route.FilterLayers(importedLayers);
					}
				}
				
				ProgressClass progressStatus = null;
				// With an unfiltered import, every listed layer becomes a section.
				if (layersAsSections)
				{
					if (overrideLayerFilter && layers != null)
					{
						for (int i = 0; i < layers.Length; i++)
						{
							importedLayers.Add(layers[i].ID);
						}
					}

					progressStatus = new ProgressClass(new string[] { "Creating sections" });
					progressStatus.Maximum = importedLayers.Count;

					SyvoLia.Baseclasses.Section[] layerSections = new SyvoLia.Baseclasses.Section[importedLayers.Count];
					for (int i = 0; i < importedLayers.Count; i++)
					{
						progressStatus.SetStepProgress(i);
						Guid layerID = importedLayers[i];
						string layerName = string.Empty;
						for (int j = 0; j < layers.Length; j++)
						{
							if (layers[j].ID == layerID)
							{
								layerName = layers[j].Name;
								// Setting j to the length ends the search at the first matching
								// layer ID.
								j = layers.Length;
							}
						}

						// A single file that produced several sections already has one section per
						// layer, so the section with the matching name is reused. Otherwise each
						// layer's edges are gathered from all drawings into a new section.
						if (singleDrawing && AlternateRoutes.Count > 1)
						{
							for (int j = 0; j < AlternateRoutes.Count; j++)
							{
								SyvoLia.Baseclasses.Section sec = (SyvoLia.Baseclasses.Section)AlternateRoutes[j];
								if (sec.Name.Equals(layerName))
								{
									layerSections[i] = sec;
									j = AlternateRoutes.Count;
								}
							}
						}
						else
						{
							SyvoLia.Baseclasses.Section newSection = CreateSection();
							newSection.Name = layerName;
							for (int j = 0; j < AlternateRoutes.Count; j++)
							{
								SyvoLia.Baseclasses.Section drawingSection = (SyvoLia.Baseclasses.Section)AlternateRoutes[j];
								for (int k = 0; k < drawingSection.GetElementCount(); k++)
								{
									SyvoLia.Baseclasses.Graph graph = drawingSection.GetElementAt(k);
									if (graph is SyvoLia.Baseclasses.Edge && graph.LayerID == layerID)
										newSection.AddGraphElement((SyvoLia.Baseclasses.Edge)graph);
								}
							}
							layerSections[i] = newSection;
						}
					}
					AlternateRoutes.Clear();
					AlternateRoutes.AddRange(layerSections);
					progressStatus.Close();
				}
				else if (singleDrawing && AlternateRoutes.Count > 1)
				{
					// Without layer sections, a single file's sections are folded into the first
					// one and named after the file.
					SyvoLia.Baseclasses.Section combinedSection = (SyvoLia.Baseclasses.Section)AlternateRoutes[0];
					combinedSection.Name = Path.GetFileNameWithoutExtension(path[0]);
					for (int i = 1; i < AlternateRoutes.Count; i++)
					{
						SyvoLia.Baseclasses.GraphList graph = ((SyvoLia.Baseclasses.Section)AlternateRoutes[i]).GetGraph();
						for (int j = 0; j < graph.Count; j++)
						{
							combinedSection.AddGraphElement(graph[j]);
						}
					}
					AlternateRoutes.Clear();
					AlternateRoutes.Add(combinedSection);
				}

				if (mergeDrawing || AlternateRoutes.Count > 1)
				{
					progressStatus = new ProgressClass(new string[] { "Creating main drawing model" });
					progressStatus.Maximum = AlternateRoutes.Count;
					progressStatus.SetStepProgress(0);
				}
				int count = 0;
				if (mergeDrawing)
					count = sceneGraph.GetGraph().Count;
				// Attachments are created only for a single file opened as a fresh drawing.
				// mergeDrawing is then set, so every later OpenFile merges into the model.
				bool createAttachments = singleDrawing && !mergeDrawing;
				OpenFile((SyvoLia.Baseclasses.Section)AlternateRoutes[0], unit, path[0], createAttachments);
				mergeDrawing = true;

				for (int i = 1; i < AlternateRoutes.Count; i++)
				{
					progressStatus.SetStepProgress(i);
					OpenFile((SyvoLia.Baseclasses.Section)AlternateRoutes[i], unit, path[0], createAttachments);
				}
				AlternateRoutes.Clear();
				// The element count taken before the import gives the number of elements added.
				Console.WriteLine("Added {0} new elements from {1}.", sceneGraph.GetGraph().Count - count, Path.GetFileName(path[0]));
				if (progressStatus != null)
					progressStatus.Close();
				// Auto-attach runs only if the import actually added elements.
				if (connectDrawing && sceneGraph.GetGraph().Count != count)
				{
					Attach();
				}
				this.sceneGraph.ValidateSections();
			}
		}
		#endregion

		/// <summary>
		/// Moves the mouse pointer to a point indicating a scroll right/left or scroll up/down request, which is then interpreted 
		/// by the framework to pan the scene.
		/// </summary>
		/// <param name="currentView">The panel that the mouse is above.</param>
		public void ScrollPanel(ViewPanel currentView)
		{
			//// The mouse position is relative to the entire screen.
			Point mouse = Cursor.Position;
			//// Translate the current view location to a point on the current monitor and then extend it to the map size.
			Point topLeft = currentView.PointToScreen(new Point(0, 0));
			// The panel's last pixel is inclusive, which is why 1 is subtracted.
			Point bottomRight = new Point(topLeft.X + currentView.Width - 1, topLeft.Y + currentView.Height - 1);
			Point point = new Point(mouse.X, mouse.Y);
			if (mouse.X < topLeft.X)
				point.X = topLeft.X;
			else if (mouse.X > bottomRight.X)
				point.X = bottomRight.X;
			if (mouse.Y < topLeft.Y)
				point.Y = topLeft.Y;
			else if (mouse.Y > bottomRight.Y)
				point.Y = bottomRight.Y;
			// The cursor is clamped to the panel edge, and the distance it was moved drives the
			// pan. Y is reversed because screen Y grows downward. A pointer 10 px left of the
			// panel gives a delta X of +10.
			Cursor.Position = point;
			currentView.TranslateSceneDelta(point.X - mouse.X, mouse.Y - point.Y);
		}

		/// <summary>
		/// Moves the mouse pointer to a point indicating a centre scene request, which is then interpreted by 
		/// the framework to position the selected object in the centre of the scene.
		/// If no object is selected, then the currently selected point is the centre of the scene.
		/// </summary>
		public void Centre(ViewPanel currentView, int[] mousePos)
		{
			Guid[] sel = currentView.SelectGraphElements(mousePos[0], mousePos[1], true);
			int selCount = sel.Length;
			SyvoLia.Baseclasses.Vertex vert = null;
			if (selCount > 0)
			{
				SyvoLia.Baseclasses.Graph element = sceneGraph.GetGraph(sel[0]);
				if (element is SyvoLia.Baseclasses.Vertex)
				{
					vert = (SyvoLia.Baseclasses.Vertex)element;
				}
				else if (detailedSectioning)
				{
					// Adding this allows for a detailed view to centre on, where required.
					vert = CreateVertex(currentView, mousePos, (SyvoLia.Baseclasses.Edge)element);
				}
				else
				{
					for (int i = 1; i < selCount && vert == null; i++)
					{
						element = sceneGraph.GetGraph(sel[i]);
						if (element is SyvoLia.Baseclasses.Vertex)
						{
							vert = (SyvoLia.Baseclasses.Vertex)element;
						}
					}
				}
			}
			if (vert == null)
			{
				// Default to current mouse position if nothing is selected.
				Centre(currentView, mousePos[0], mousePos[1]);
			}
			else
			{
				// Obtain the designated point from the selected vertex and obtain its' screen location.
				// This will be equal to mousePos if there is only one vertex.
				double x = vert.Coord[0];
				double y = vert.Coord[1];
				double z = vert.Coord[2];
				// The vertex is projected back to panel pixels, so both Centre paths work in
				// screen coordinates.
				var position = currentView.Project(x, y, z);
				int u = position[0];
				int v = position[1];
				Centre(currentView, u, v);
			}
		}

		#region New Drawing methods.
		/// <summary>
		/// Creates a new section
		/// </summary>
		/// <param name="startCoord">Start coordinates for the line.</param>
		/// <param name="endCoord">End coordinates for the line.</param>
		public void NewSection(double[] startCoord, double[] endCoord)
		{
			SyvoLia.Baseclasses.Section newSection = CreateSection();
			// Existing vertices at the endpoints are reused so the new section connects to the
			// model.
			SyvoLia.Baseclasses.Vertex v0 = sceneGraph.GetVertexAtPoint(startCoord);
			if (v0 == null)
			{
				v0 = new SyvoLia.Baseclasses.Vertex(startCoord);
			}
			SyvoLia.Baseclasses.Vertex v1 = sceneGraph.GetVertexAtPoint(endCoord);
			if (v1 == null)
			{
				v1 = new SyvoLia.Baseclasses.Vertex(endCoord);
			}
			SyvoLia.Baseclasses.Edge e = CreateSample(v0, v1, null);
			newSection.AddGraphElement(e);
			newSection.InvalidateBoundary();
			newSection.Validate();
			sceneGraph.AddGraphElement(e);
			sceneGraph.AddSection(newSection);
			sceneGraph.ValidateSections();
		}
		#endregion

		#region New Station method.
		/// <summary>
		/// Creates a new station.
		/// </summary>
		/// <param name="station">The station to be used.</param>
		/// <param name="layout">The layout of the station.</param>
		/// <param name="width">Overrides the default that is set.</param>
		public void LoadSampleStation(SyvoLia.Baseclasses.MovingObject station, ObjectPosition layout, double width)
		{
			double halfWidth;
			// A width of zero or less gives a half width of 10. A width of 30 puts the corners at
			// ±15.
			if (width > 0.0)
				halfWidth = width / 2.0;
			else
				halfWidth = 10.0;

			if (station.GetGraph() == null)
			{
				station.SetGraph(new SyvoLia.Baseclasses.GraphList());
			}
			else
			{
				station.GetGraph().Clear();
			}

			SyvoLia.Baseclasses.Vertex[] v = null;
			switch (layout)
			{
				// Centre draws four spokes from the middle to the corners. SectionEnd draws a
				// closed square through the corners.
				case ObjectPosition.Centre:
					v = new SyvoLia.Baseclasses.Vertex[]{
						CreateSample(0.0, 0.0, 0.0, "Centre"),
						CreateSample(halfWidth, halfWidth, 0.0, "Top-right"),
						CreateSample(-halfWidth, halfWidth, 0.0, "Top-left"),
						CreateSample(-halfWidth, -halfWidth, 0.0, "Bottom-left"),
						CreateSample(halfWidth, -halfWidth, 0.0, "Bottom-right")};
					station.AddGraphElement(CreateSample(v[0], v[1], "Line 1-2"));
					station.AddGraphElement(CreateSample(v[0], v[2], "Line 1-3"));
					station.AddGraphElement(CreateSample(v[0], v[3], "Line 1-4"));
					station.AddGraphElement(CreateSample(v[0], v[4], "Line 1-5"));
					break;
				case ObjectPosition.SectionEnd:
					v = new SyvoLia.Baseclasses.Vertex[]{
						CreateSample(halfWidth, halfWidth, 0.0, "Top-right"),
						CreateSample(-halfWidth, halfWidth, 0.0, "Top-left"),
						CreateSample(-halfWidth, -halfWidth, 0.0, "Bottom-left"),
						CreateSample(halfWidth, -halfWidth, 0.0, "Bottom-right")};
					station.AddGraphElement(CreateSample(v[0], v[1], "Line 1-2"));
					station.AddGraphElement(CreateSample(v[1], v[2], "Line 2-3"));
					station.AddGraphElement(CreateSample(v[2], v[3], "Line 3-4"));
					station.AddGraphElement(CreateSample(v[3], v[0], "Line 4-1"));
					break;
			}
		}
		#endregion

		#region Remove Objects and Drawings methods.
		/// <summary>
		/// Removes a selected object or section from the current view.
		/// </summary>
		public void RemoveObjects()
		{
			PelviNor.SceneGraph selected = sceneGraph.GetSelection();
			bool containsStations = selected.ContainsInstallations;
			bool containsSections = selected.ContainsSections;
			bool containsImages = selected.ContainsSurroundings;
			bool containsBlockModels = selected.ContainsBlockModels;
			if (containsStations || containsSections || containsImages || containsBlockModels)
			{
				if (containsStations)
					RemoveStations();
				if (containsSections)
					RemoveSections(selected.GetSections(), false);
				if (containsImages)
					RemoveImages();
				if (containsBlockModels)
					RemoveBlockModels();
			}
			else
			{
				Console.WriteLine("An object or section has not been selected.");
			}
			ClearSelection();
		}

		/// <summary>
		/// Removes a selected section from the model.
		/// </summary>
		public void RemoveSections()
		{
			PelviNor.SceneGraph selected = sceneGraph.GetSelection();
			if (selected.ContainsSections)
				RemoveSections(selected.GetSections(), false);
			else
				Console.WriteLine("A section has not been selected.");
			ClearSelection();
		}

		/// <summary>
		/// Removes a collection of sections.
		/// </summary>
		/// <param name="sections">A collection of sections.</param>
		/// <param name="selected">True if the sections should be removed from the current selection.</param>
		public void RemoveSections(ArrayList sections, bool selected)
		{
			// Sections are removed in reverse order because removing them from the selection may
			// shrink this list. Validation runs once at the end instead of per section.
			for(int i = sections.Count-1; i >= 0; i--)
			{
				if (selected)
					sceneGraph.GetSelection().RemoveSection((SyvoLia.Baseclasses.Section)sections[i]);
				RemoveSection((SyvoLia.Baseclasses.Section)sections[i], false);
			}
			sceneGraph.ValidateSections();
			sceneGraph.ValidateObjects();
		}

		/// <summary>
		/// Removes a section.
		/// </summary>
		/// <param name="sec">The section to be removed.</param>
		/// <param name="validate">If true it will validate all other sections, stations and surroundings to ensure that there are no illegal objects.</param>
		public void RemoveSection(SyvoLia.Baseclasses.Section sec, bool validate)
		{
			// A section that is not in the scene only has its elements removed.
			if (sceneGraph.GetSections().Contains(sec))
			{
				sec.InvalidateBoundary();
				Detach(sec, false);
				sceneGraph.RemoveSection(sec);
				sceneGraph.RemoveGraph(sec.GetGraph());
			}
			else
			{
				RemoveGraphElements(sec.GetGraph());
			}
			if (validate)
			{
				sceneGraph.ValidateSections();
				sceneGraph.ValidateObjects();
				sceneGraph.GetSelection().RemoveSection(sec);
			}
		}
		#endregion
	}
}
