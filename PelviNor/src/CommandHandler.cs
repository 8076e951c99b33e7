/*
 * Works on one SceneGraph, given to the constructor, and on the selection sub-graph that its
 * GetSelection returns. The methods toggle or replace selected block models and vehicles, pick
 * elements under the mouse for moving, and remove hidden edges from the selection. They also
 * repair vertex connection lists, find and split routes between vertices, and build selection text
 * for several commands. The SetSelection overloads and ClearSelection share previousSelection and
 * selectionIndex: SetSelection(IList) records a stack of picked elements, SetSelection(int)
 * selects one element from that stack, and ClearSelection discards the stack. Most repair methods
 * end by calling the scene's ValidateSections or ValidateObjects so that sections are rebuilt
 * after elements change.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Linq; //For OfType
using SyvoLia.Baseclasses;

namespace PelviNor
{
	public partial class CommandHandler
	{
		public ArrayList AlternateRoutes;
		public double ImportTolerance;
		public int DestCount;
		/// <summary>
		/// Static, so constructing any CommandHandler sets it back to true for every instance.
		/// </summary>
		public static bool CheckHierarchy;
		private SceneGraph sceneGraph;
		/// <summary>
		/// The elements passed to the last SetSelection(IList) call, which SetSelection(int) picks
		/// from; null after ClearSelection, and then SetSelection(int) does nothing.
		/// </summary>
		private Graph[] previousSelection;
		#region private variables

		/// <summary>
		/// Index last chosen through SetSelection(int); reset to 0 whenever the stack is rebuilt or
		/// cleared.
		/// </summary>
		private int selectionIndex;
		private int selectedObject;
		private Rectangle mouseTracker;
		private double zoom;
		private double angle;
		private double angle2;
		private SceneElement toCreate;
		private GraphList vertices;
		private bool snapToLine;
		private bool snapToSection;
		private bool closed;
		private bool connectDrawing;
		private bool mergeDrawing;
		private bool fillToEndpoints;
		private bool allRoutes;
		private bool fullyWithin;
		private bool detailedSectioning = true;
		private Vertex moveSectionOffset;
		#endregion
		
		#region CommandHandler
		public CommandHandler(SceneGraph sceneGraph)
		{
			this.sceneGraph = sceneGraph;
			CheckHierarchy = true;
		}
		#endregion

		/// <summary>
		/// With multipleSelect the model's membership is toggled. Otherwise the selection is
		/// replaced, unless the model is already the only selected block model, in which case
		/// nothing changes. A selected that is not a MovingObject fails the cast.
		/// </summary>
		public void SelectBlockModel(SceneElement selected, bool multipleSelect)
		{
			// Computed once, before the selection is changed, so both branches test the state at
			// the moment of the click.
			bool notSelected = !sceneGraph.GetSelection().ContainsBlockModel((MovingObject)selected);
			if (multipleSelect) 
			{
				if (notSelected) 
				{
					sceneGraph.GetSelection().AddBlockModel((MovingObject)selected);
				} 
				else 
				{
					sceneGraph.GetSelection().RemoveBlockModel((MovingObject)selected);
				}
			} 
			else 
			{
				//Replace selection.
				if (notSelected || sceneGraph.GetSelection().BlockModelCount > 1)
				{
					// ClearSelection also drops the pick stack, so the replaced selection starts
					// fresh.
					this.ClearSelection();
				    sceneGraph.GetSelection().AddBlockModel((MovingObject)selected);
				}
			}
		}
		#region RemoveBlockModels
		/// <summary>
		/// Removes selected block-models.
		/// </summary>
		public void RemoveBlockModels(){
			SceneGraph currentSelection = sceneGraph.GetSelection();
			// The count is read once and the selection is emptied only after the loop, so this
			// method does not shift the indices it walks.
			int selCount = currentSelection.BlockModelCount;
			if(selCount > 0){
				for(int i = 0; i < selCount; i++){
					MovingObject tmp = currentSelection.GetBlockModelAt(i);
					sceneGraph.RemoveBlockModel(tmp);
				}
				currentSelection.ClearBlockModels();
			}
			else{
				Console.WriteLine("An object has not been selected.");
			}
		}
		#endregion

		#region DetachSelected
		public void DetachSelected()
		{
			List<Edge> toBeRemoved;
			toBeRemoved = new List<Edge>();
			ElementList selElems;
			// The element count is cached below, so the loop covers the elements selected when the
			// method starts.
			selElems = this.sceneGraph.GetSelection().GetGraph();
			int selElemsCount;
			selElemsCount = selElems.Count;
			for(int i = 0; i < selElemsCount; i++)
			{
				if(selElems[i] is Edge)
				{
					Edge tempEdge;
					tempEdge = (Edge)selElems[i];
					// Only hidden edges count as attachments; visible edges in the selection are
					// left alone.
					if(!tempEdge.IsVisible())
					{
						if (tempEdge.Section != null)
						{
							tempEdge.Section.RemoveGraphElement(tempEdge);
							// Only edges that belonged to a section are counted and later removed
							// from the selection; hidden edges without a section are removed from
							// the scene but not reported.
							toBeRemoved.Add(tempEdge);
						}
						this.sceneGraph.RemoveGraph(tempEdge);
					}
				}
				else if (selElems[i] is Vertex)
				{
					Vertex tempVertex;
					tempVertex = (Vertex)selElems[i];
					// The loop runs backwards because RemoveGraph can remove edges from this
					// Connections list while it is walked.
					for(int j = tempVertex.Connections.Count - 1; j >= 0; j--)
					{
						Edge tempEdge;
						tempEdge = (Edge)tempVertex.Connections[j];
						if(!tempEdge.IsVisible())
						{
							if (tempEdge.Section != null)
							{
								tempEdge.Section.RemoveGraphElement(tempEdge);
								toBeRemoved.Add(tempEdge);
							}
							
							this.sceneGraph.RemoveGraph(tempEdge);
						}
					}
				}
			}
			if(toBeRemoved.Count > 0)
			{
				Console.WriteLine("Removed " + toBeRemoved.Count + " attachments from the drawing.");
				for(int j = 0; j< toBeRemoved.Count; j++)
				{
					// Selection entries are dropped by ID after both loops, so the selection is
					// not edited while it is being walked.
					this.sceneGraph.GetSelection().RemoveGraph(((Graph)toBeRemoved[j]).ID);
				}
			}
			else
				Console.WriteLine("No attachments found in the selection.");
			// Sections lost elements above, so they are rebuilt here.
			this.sceneGraph.ValidateSections();
		}
		#endregion
		
		#region GetDebugInfoFromSelection
		/// <summary>
		/// Builds a text for the given command from the current selection. Commands that are
		/// handled return an empty string when nothing matches; any other command returns null.
		/// </summary>
		public string GetDebugInfoFromSelection(CommandsAndStates command)
		{
			string returnString = "";
			switch (command) 
			{
				case CommandsAndStates.Attribute:
				{
					ElementList selElems;
					selElems = sceneGraph.GetSelection().GetGraph();
					int selElemsCount;
					selElemsCount = selElems.Count;
					for(int i = 0; i < selElemsCount; i++)
					{
						if(selElems[i] is Vertex)
						{
							Vertex tempVertex;
							tempVertex = (Vertex)selElems[i];
							// Only intersection vertices are listed, with no separator between
							// them; two points give Point "a" (ID: 1)Point "b" (ID: 2).
							if(tempVertex.IsIntersection())
							{
								returnString += "Point \"" + tempVertex.Handle + "\" (ID: " + tempVertex.ID + ")";
							}
						}
					}
				}
				break;
				case CommandsAndStates.Breadcrumbs:
				{
					ElementList selElems;
					selElems = this.sceneGraph.GetSelection().GetGraph();
					int selElemsCount;
					selElemsCount = selElems.Count;
					for(int i = 0; i < selElemsCount; i++)
					{
						if(selElems[i] is Vertex)
						{
							Vertex tempVertex;
							tempVertex = (Vertex)selElems[i];
							// Every selected vertex is listed with its x, y and z, and each entry
							// ends with a space.
							returnString += "Point \"" + tempVertex.Handle + "\" (ID: " + tempVertex.ID + "): {" +
								tempVertex.Coord[0] + ", " + tempVertex.Coord[1] + ", " + tempVertex.Coord[2] +
								"} ";
						}
					}
				}
					break;
				case CommandsAndStates.Tooltip:
				{
					SceneGraph tempSel;
					tempSel = sceneGraph.GetSelection();
					// Sections take precedence over surroundings; the first ID has no leading
					// comma and each later one adds ", ID: n".
					if(tempSel.ContainsSections)
					{
						returnString = "ID: " + tempSel.GetSection(0).ID;
						int tempSecCount;
						tempSecCount = tempSel.SectionCount;
						for(int i=1; i < tempSecCount; i++)
						{
							returnString += ", ID: " + tempSel.GetSection(i).ID;
						}
					}
					else if(tempSel.ContainsSurroundings)
					{
						ArrayList images;
						images = tempSel.GetImages();
						SceneElement tmpElem;
						// Relies on ContainsSurroundings meaning that GetImages has at least one
						// entry.
						tmpElem = (SceneElement)images[0];
						returnString = tmpElem.Name + " (ID:" + tmpElem.ID + ")";
						int imagesCount;
						imagesCount = images.Count;
						for(int i=1; i < imagesCount; i++)
						{
							tmpElem = (SceneElement)images[i];
							returnString += ", " + tmpElem.Name + " (ID:" + tmpElem.ID + ")";
						}
					}
					else
					{
						returnString = "";
					}
				}
					break;
				case CommandsAndStates.Vendlog:
				{
					SceneGraph tempSel;
					tempSel = sceneGraph.GetSelection();
					if(tempSel.ContainsSections)
					{
						// Only the first section contributes its name; later sections add only
						// their IDs.
						returnString = "Section:" + tempSel.GetSection(0).Name + ";\tpart ID: " + tempSel.GetSection(0).ID;
						int tempSecCount;
						tempSecCount = tempSel.SectionCount;
						for(int i=1; i<tempSecCount; i++)
						{
							returnString += ", ID: " + tempSel.GetSection(i).ID;
						}
					}
					else
					{
						returnString = "";
					}
				}
					break;
				default:
					returnString = null;
					break;
			}
			return returnString;
		}
		#endregion GetDebugInfoFromSelection
		
		#region ValidateSection
		/// <summary>
		/// For each selected section, closes every graph element and invalidates the section. When
		/// eventAfterEachSection is false, each section is validated at once. When it is true, the
		/// sections stay invalidated and the scene's ValidateSections is called once after the
		/// loop.
		/// </summary>
		public void ValidateSections(bool eventAfterEachSection)
		{
			ArrayList tempSections;
			tempSections = sceneGraph.GetSelection().GetSections();
			List<Section> unusualSections;
			unusualSections = new List<Section>();

			for(int i = 0; i < tempSections.Count; i++)
			{
				Section tempSec;
				tempSec = (Section)tempSections[i];
				GraphList tempGraph;
				tempGraph = tempSec.GetGraph();
				for(int j = 0; j < tempGraph.Count; j++)
				{
					Graph graphTempGraph;
					graphTempGraph = tempGraph[j];
					//Check for section invalidity.
					if (graphTempGraph.Open())
						graphTempGraph.Close();
					else
					{
						graphTempGraph.Close();
						//Check if already added.
						if (!unusualSections.Contains(tempSec))
							unusualSections.Add(tempSec);
					}
				}
				// Invalidate comes before Validate, so the section is rebuilt from the elements
				// just closed.
				tempSec.Invalidate();
				if (!eventAfterEachSection)
					tempSec.Validate();
			}
			//if event is wanted then fire it.
			if (eventAfterEachSection)
				sceneGraph.ValidateSections();
		}//public void ValidateSection()
		#endregion

		#region SelectForMove
		/// <summary>
		/// Selects an object in 3-D view for movement.
		/// </summary>
		public void SelectForMove(ViewPanel currentView, int[] mousePos, bool fixedProjection)
		{
			// Candidates are every object, section, image and block model in the scene, so any
			// kind of element can be hit.
			ArrayList all = new ArrayList();
			all.AddRange(sceneGraph.GetObjects());
			all.AddRange(sceneGraph.GetSections());
			all.AddRange(sceneGraph.GetImages());
			int i, amount;
			amount = sceneGraph.BlockModelCount;
			for (i = 0; i < amount; i++)
			{
				all.Add(sceneGraph.GetBlockModelAt(i));
			}

			SceneElement[] selected = currentView.SelectSceneElements(mousePos[0], mousePos[1], all);
			int selCount;
			selCount = selected.Length;
			SceneGraph graph = sceneGraph.GetSelection();
			SceneElement topLevelSelection = null;
			bool addNormal = false;
			// The hit is checked against the selection list for its kind: scene block models
			// against selected block models, other section-less objects against selected images,
			// scene vehicles against selected vehicles, other placed objects against selected
			// objects, and anything that is not a MovingObject against selected sections.
			for (i = 0; i < selCount; i++)
			{
				topLevelSelection = selected[i];
				if (topLevelSelection is MovingObject)
				{
					if (((MovingObject)topLevelSelection).GetSpace().GetPosition().Section == null)
					{
						//no section belongings
						if (sceneGraph.ContainsBlockModel((MovingObject)topLevelSelection))
						{
							if (graph.ContainsBlockModel((MovingObject)topLevelSelection))
							{
								addNormal = true;
							}
						}
						else if (graph.GetImages().Contains(topLevelSelection))
						{
							addNormal = true;
						}
					}
					else
					{
						//should be a station
						if (sceneGraph.GetVehicles().Contains((MovingObject)topLevelSelection))
						{
							if (graph.GetVehicles().Contains((MovingObject)topLevelSelection))
							{
								addNormal = true;
							}
						}
						else if (graph.GetObjects().Contains(topLevelSelection))
						{
							addNormal = true;
						}
					}
				}
				else
				{
					//must be a section
					if (graph.GetSections().Contains(topLevelSelection))
					{
						addNormal = true;
					}
				}
			}

			// If any element under the mouse is already selected, the current selection is kept
			// and nothing new is picked.
			if (addNormal)
				return;
			
			// Otherwise the click makes a new selection, through SelectObject for a fixed
			// projection and SelectStation for a free view.
			if (fixedProjection)
			{
				//Fixed points
				this.SelectObject(currentView, mousePos, false);
			}
			else
			{
				//Not fixed.
				this.SelectStation(currentView, mousePos);
			}
		}
		#endregion
		#region SelectVehicle
		/// <summary>
		/// Same toggle and replace rules as SelectBlockModel, applied to the selection's vehicle
		/// list.
		/// </summary>
		public void SelectVehicle(SceneElement selected, bool multipleSelect)
		{
			MovingObject stat;
			stat = (MovingObject)selected;
			List<MovingObject> graph;
			graph = sceneGraph.GetSelection().GetVehicles();
			int currIndex;
			// A negative index means the vehicle is not yet selected.
			currIndex = graph.IndexOf(stat);
			if(multipleSelect)
			{
				if(currIndex < 0)
				{
					sceneGraph.GetSelection().AddVehicle(stat);
				}
				else
				{
					sceneGraph.GetSelection().RemoveVehicle(stat);
				}
			}
			else
			{
				//replace selection
				if(currIndex < 0 || graph.Count > 1)
				{
					ClearSelection();
					sceneGraph.GetSelection().AddVehicle(stat);
				}
			}
		}
		#endregion

		#region "Cut'n'paste profiles(sections)"
		public void CopySectionsToClipboard()
		{
			ClipboardSection.CopySelectedToClipboard(this.sceneGraph);
		}
		
		public void RestoreSectionsFromClipboard()
		{
			ClipboardSection.PasteFromClipboard(this.sceneGraph);
		}
		#endregion
		#region ValidateIDs
		public int ValidateIDs()
		{
			return 0;
		}
		#endregion
		#region ValidateReferences
		/// <summary>
		/// Rebuilds every vertex's Connections list from the edges, then deletes vertices that no
		/// edge touches. Returns how many vertices were deleted, or 0 if any exception occurs.
		/// </summary>
		public int ValidateReferences()
		{
			try
			{
				ElementList elements;
				elements = sceneGraph.GetGraph();
				List<Vertex> unusualVertices;
				unusualVertices = new List<Vertex>();
				foreach(KeyValuePair<Guid, Graph> item in elements)
				{
					if(item.Value is Vertex)
					{
						Vertex tempVertex;
						tempVertex = (Vertex)item.Value;
						for(int j = 0; j < tempVertex.Connections.Count; j++)
						{
							Edge tempEdge;
							tempEdge = (Edge)tempVertex.Connections[j];
							if(!tempEdge.EndsWith(tempVertex) && !unusualVertices.Contains(tempVertex))
							{
								unusualVertices.Add(tempVertex);
							}
						}
					}
					if (item.Value is Edge)
					{
						Edge tempEdge;
						tempEdge = (Edge)item.Value;
						if (!tempEdge.Begin.Connections.Contains(tempEdge))
						{
							if (!unusualVertices.Contains(tempEdge.Begin))
								unusualVertices.Add(tempEdge.Begin);
						}
						if (!tempEdge.End.Connections.Contains(tempEdge))
						{
							if (!unusualVertices.Contains(tempEdge.End))
								unusualVertices.Add(tempEdge.End);
						}
					}

				}
				int noOfConnections = 0;
				foreach(KeyValuePair<Guid, Graph> itNew in elements)
				{
					if(itNew.Value is Vertex)
					{
						Vertex tempVertex;
						tempVertex = (Vertex)itNew.Value;
						// Counts the references held before the reset, for comparison with the
						// rebuilt count printed below.
						noOfConnections += tempVertex.Connections.Count;
						tempVertex.Connections.Clear();
					}
				}
				Console.WriteLine(noOfConnections + " line references found.");
				noOfConnections = 0;
				foreach(KeyValuePair<Guid, Graph> itNew2 in elements)
				{
					if(itNew2.Value is Edge)
					{
						Edge tempEdge;
						tempEdge = (Edge)itNew2.Value;
						// Each edge is added to both of its end vertices, so the correct total is
						// twice the edge count; with 3 edges it is 6. A self-loop edge is added
						// twice to the same vertex.
						tempEdge.Begin.Connections.Add(tempEdge);
						tempEdge.End.Connections.Add(tempEdge);
						noOfConnections +=2;
					}
				}
				Console.WriteLine(noOfConnections + " would be the correct number, resetting done.");
				// The earlier findings are discarded; from here the list holds vertices left with
				// no connections after the rebuild, which no edge ends on.
				unusualVertices.Clear();
				foreach(KeyValuePair<Guid, Graph> itNew3 in elements)
				{
					if(itNew3.Value is Vertex)
					{
						Vertex tempVertex;
						tempVertex = (Vertex)itNew3.Value;
						if(tempVertex.Connections.Count == 0)
						{
							unusualVertices.Add(tempVertex);
						}
					}
				}
				if(unusualVertices.Count > 0)
				{
					for(int j = 0; j < unusualVertices.Count; j++)
					{
						Vertex currentVertex;
						currentVertex = unusualVertices[j];
						//It is not referred to from anywhere.
						elements.Remove(currentVertex.ID);
						for(int k = 0; k < sceneGraph.SectionCount; k++)
						{
							// Membership is tested by ID but removed by object, and each section
							// that changes is invalidated so that ValidateSections below rebuilds
							// it.
							if(sceneGraph.GetSection(k).GetGraph().ContainsKey(currentVertex.ID))
							{
								sceneGraph.GetSection(k).GetGraph().Remove(currentVertex);
								sceneGraph.GetSection(k).Invalidate();
							}
						}
					}
				}

				sceneGraph.ValidateSections();
				sceneGraph.ValidateObjects();

				return unusualVertices.Count;
			}
			catch (Exception)
			{
				return 0;
			}
		}
		#endregion

		#region SetVehicles
		/// <summary>
		/// Replaces the scene's vehicles with items and empties the vehicle selection first, so no
		/// selected vehicle is left that is no longer in the scene.
		/// </summary>
		public void SetVehicles(MovingObject[] items, List<int[]> colourTable)
		{
			//Overwrite current contents if any...
			List<MovingObject> graph;
			graph = sceneGraph.GetVehicles();
			graph.Clear();
			sceneGraph.GetSelection().GetVehicles().Clear();
			int itemsCount;
			itemsCount = items.Length;
			for (int i = 0; i < itemsCount; i++)
			{
				MovingObject sceneItem;
				sceneItem = items[i];
				// Items that carry raw Source bytes are loaded through OpenStation from an
				// in-memory stream. Source is then set to null, so the same bytes are not loaded
				// again.
				if (sceneItem.Source != null)
				{
					MemoryStream ms;
					ms = new MemoryStream(sceneItem.Source);
					OpenStation(sceneItem, new StreamReader(ms), colourTable);
					ms.Close();
					sceneItem.Source = null;
				}
				// GreatestXCoordinate starts at the protrusion length for every item, whether or
				// not it was loaded here.
				sceneItem.GreatestXCoordinate = sceneItem.LengthProtrusion;
				graph.Add(sceneItem);
			}
		}
		#endregion

		#region SelectVertex
		/// <summary>
		/// Walks the route's edges, adding up their lengths until it reaches the edge that contains
		/// distance dist, then selects a vertex there. It returns false for a null route or when
		/// dist is not less than the route's total length.
		/// </summary>
		public bool SelectVertex(Route route, double dist)
		{
			if (route == null)
				return false;
			double distPassed;
			distPassed = 0;
			Vertex createdVertex;
			createdVertex = null;
			int routeCount;
			routeCount = route.Path.Length;
			for (int i = 0; i < routeCount; i++)
			{
				if (route.Path[i] is Edge)
				{
					Edge tempEdge;
					tempEdge = (Edge)route.Path[i];
					double length;
					length = tempEdge.Length;
					// The test is strictly greater. With edges of length 4 and 6, dist 7 passes
					// the first edge (distPassed becomes 4) and stops on the second with a
					// fraction of (7-4)/6 = 0.5; dist 10 or more returns false.
					if (distPassed + length > dist)
					{
						Vertex v1, v2;
						// The path alternates vertex, edge, vertex, so the neighbours of an edge
						// are its end vertices.
						v1 = (Vertex)route.Path[i - 1];
						v2 = (Vertex)route.Path[i + 1];
						if (tempEdge.IsVisible())
						{
							VectorTransforms temp;
							temp = VectorSpace.LinearAlgebra();
							double tempVal;
							// The fraction along the edge is passed to CentrePoint to get the new
							// point; dist 4 in the example above gives 0 on the second edge.
							tempVal = (dist - distPassed) / length;
							double[] tempCentrePoint;
							tempCentrePoint = temp.CentrePoint(v1.Coord, v2.Coord, tempVal);

							if (tempEdge.Section != null)
							{
								//Located in section
								createdVertex = CreateVertex(tempCentrePoint, tempEdge);
							}
							else
							{
								// Falls back to the Predecessor, which FindRouteBetween sets on
								// the temporary edges it builds to point at the scene edge they
								// split.
								createdVertex = CreateVertex(tempCentrePoint, (Edge)tempEdge.Predecessor);
							}
						}
						else
						{
							// On a hidden edge no vertex is created; the far end is chosen when it
							// is an intersection or a section boundary, otherwise the near end.
							if (v2.IsIntersection() || v2.IsSectionBoundary())
							{
								createdVertex = v2;
							}
							else
							{
								createdVertex = v1;
							}
						}

						//Move the new vertex into it's own selection, deselect other items.
						this.SetSelection(createdVertex);
						
						return true;
					}
					else
					{
						distPassed += length;
					}
				}
			}
		
			return false;
		}
		#endregion

		#region FindRouteBetween
		/// <summary>
		/// A vertex whose Section is null is treated as a point on the edge in its first
		/// connection, not as a node of the network. If both points lie on the same such edge, a
		/// detached three-element route is built whose edge points back to that scene edge.
		/// Otherwise each free point is temporarily spliced into its edge, Route.ShortestPath is
		/// run, and the splices are then undone.
		/// </summary>
		public Route FindRouteBetween(Vertex point1, Vertex point2)
		{
			Route tempRoute;
			tempRoute = null;

			//Handle special case when both vertices lie on same edge.
			//0 sections and 1 connection
			if (point1.Section == null &&
				point2.Section == null &&
				point1.Connections[0] == point2.Connections[0])
			{
				Vertex startV;
				startV = new Vertex(point1.Coord);
				Vertex endV;
				endV = new Vertex(point2.Coord);
				
				Edge oldEdge;
				oldEdge = (Edge)point1.Connections[0];

				Edge newEdge;
				newEdge = new Edge(startV, endV);
				
				// These new vertices and this edge are not added to the scene; they only form the
				// route.
				startV.Connections.Add(newEdge);
				endV.Connections.Add(newEdge);
				newEdge.Predecessor = oldEdge;

				Graph[] rt;
				rt = new Graph[] {startV, newEdge, endV};
				tempRoute = new Route(rt);
			}
			else
			{
				Vertex startIv;
				startIv = point1;
				Vertex endIv;
				endIv = point2;

				if (point1.Section == null)
				{
					Edge initStart;
					initStart = (Edge)point1.Connections[0];
					
					Vertex newStart;
					// A new vertex at the point's coordinate is joined to both ends of the host
					// edge, and those ends get the new edges in their lists, so ShortestPath can
					// reach it from either side.
					newStart = new Vertex(point1.Coord);
					startIv = newStart;

					Edge newStart1;
					newStart1 = new Edge(initStart.Begin, newStart);
					initStart.Begin.Connections.Add(newStart1);
					newStart.Connections.Add(newStart1);

					Edge newStart2;
					newStart2 = new Edge(newStart, initStart.End);
					newStart.Connections.Add(newStart2);
					initStart.End.Connections.Add(newStart2);
				}

				if (point2.Section == null)
				{
					Edge initEnd;
					initEnd = (Edge)point2.Connections[0];
					
					Vertex newEnd;
					newEnd = new Vertex(point2.Coord);
					endIv = newEnd;

					Edge newEnd1;
					newEnd1 = new Edge(initEnd.Begin, newEnd);
					initEnd.Begin.Connections.Add(newEnd1);
					newEnd.Connections.Add(newEnd1);

					Edge newEnd2;
					newEnd2 = new Edge(newEnd, initEnd.End);
					newEnd.Connections.Add(newEnd2);
					initEnd.End.Connections.Add(newEnd2);
				}

				// The search must run while the temporary edges are still listed on the host
				// edge's ends.
				tempRoute = Route.ShortestPath(startIv, endIv);

				if (point1.Section == null)
				{
					Edge initStart;
					initStart = (Edge)point1.Connections[0];
					Edge edgeTemp;
					// Connections[0] of the new vertex is the edge to Begin and Connections[1] is
					// the edge to End, in the order they were added above, so each is removed from
					// the matching host end.
					edgeTemp = (Edge)startIv.Connections[0];
					initStart.Begin.Connections.Remove(edgeTemp);
					edgeTemp = (Edge)startIv.Connections[1];
					initStart.End.Connections.Remove(edgeTemp);

					((Edge)startIv.Connections[0]).Predecessor = initStart;
					((Edge)startIv.Connections[1]).Predecessor = initStart;
					
				}

				if (point2.Section == null)
				{
					Edge initEnd;
					initEnd = (Edge)point2.Connections[0];
					Edge edgeTemp;
					edgeTemp = (Edge)endIv.Connections[0];
					initEnd.Begin.Connections.Remove(edgeTemp);
					edgeTemp = (Edge)endIv.Connections[1];
					initEnd.End.Connections.Remove(edgeTemp);

					((Edge)endIv.Connections[0]).Predecessor = initEnd;
					((Edge)endIv.Connections[1]).Predecessor = initEnd;
				}
			}

			if (tempRoute != null)
				return tempRoute;
			else
				return null;
		}
		#endregion

		#region ValidateConnections
		/// <summary>
		/// Validates connections of all selected sections.
		/// If nothing is selected then does all.
		/// </summary>
		public int ValidateConnections(List<Vertex> points)
		{
			try
			{
				int toValidate;
				toValidate = points.Count;
				if (toValidate == 0)
					return 0;
				List<Vertex> vertices;
				vertices = new List<Vertex>();
				for (int i = 0; i < toValidate; i++)
				{
					Vertex tempVertex;
					tempVertex = points[i];
					bool visible, notValid;
					visible = false;
					notValid = false;
					//	Loop through all the connections and check for inconsistency
					//Also check if vertex has visible connections
					for (int j = 0; !notValid && j < tempVertex.Connections.Count; j++)
					{
						Edge tempEdge;
						tempEdge = (Edge)tempVertex.Connections[j];
						if (tempEdge.IsVisible())
						{
							visible = true;
						}

						for (int k = j + 1; !notValid && k < tempVertex.Connections.Count; k++)
						{
							Edge otherEdge;
							otherEdge = (Edge)tempVertex.Connections[k];
							// The casts to object force a reference comparison, so any overloaded
							// == on Vertex is bypassed.
							if ((object)otherEdge.Opposite(tempVertex) == (object)tempEdge.Opposite(tempVertex))
							{
								if (!otherEdge.IsVisible() || !tempEdge.IsVisible())
								{
									notValid = true;
								}
							}
						}
					}
					if (!visible || notValid)
					{
						vertices.Add(tempVertex);
					}
				}
				toValidate = vertices.Count;
				if (toValidate == 0)
					return 0;
				int count;
				count = 0;
				List<Edge> removed;
				removed = new List<Edge>();
				for (int i = 0; i < toValidate; i++)
				{
					Vertex tempVertex;
					tempVertex = vertices[i];
					for (int j = 0; j < tempVertex.Connections.Count; j++)
					{
						Edge tempEdge;
						tempEdge = (Edge)tempVertex.Connections[j];
						if (!tempEdge.IsVisible())
						{
							//If last element then know that it only has one connection to remove
							if (tempVertex.Connections.Count == 1)
							{
								if (tempEdge.Section != null)
								{
									tempEdge.Section.RemoveGraphElement(tempEdge);
								}
								sceneGraph.RemoveGraph((Graph)tempEdge);
								count++;
							}
							//If this is an edge link to itself then remove and break out
							else if (tempEdge.Begin == tempEdge.End)
							{
								if (tempEdge.Section != null)
								{
									tempEdge.Section.RemoveGraphElement(tempEdge);
								}
								sceneGraph.RemoveGraph((Graph)tempEdge);
								j--;//shift downwards so that all connections will be considered
								count++;
							}
							else
							{
								//Search for opposite element 
								//Check if has opposite
								//Otherwise continue normally
								bool rubClear;//rubClear = RemovedUnfinishedBindingsAndLines
								rubClear = false;
								for (int k = 0; !rubClear && k < tempVertex.Connections.Count; k++)
								{
									// Another connection leads to the same neighbour, so this
									// hidden edge is a duplicate and is removed.
									if (k != j && (object)((Edge)tempVertex.Connections[k]).Opposite(tempVertex) == (object)tempEdge.Opposite(tempVertex))
									{
										rubClear = true;
									}
								}
								if (rubClear)
								{
									if (tempEdge.Section != null)
									{
										tempEdge.Section.RemoveGraphElement(tempEdge);
									}
									sceneGraph.RemoveGraph((Graph)tempEdge);
									j--;
									count++;
									continue;
								}
								//Bulldoze
								else
								{
									//Do not remove if another connection is visible!
									bool doNot;//doNot = doNotRemove
									doNot = false;
									// A hidden edge is kept as it is if any other connection of
									// the vertex is visible.
									for (int k = 0; !doNot && k < tempVertex.Connections.Count; k++)
									{
										if (k != j)
										{
											Edge e;
											e = (Edge)tempVertex.Connections[k];
											if (e.IsVisible())
											{
												doNot = true;
											}
										}
									}
									if (!doNot)
									{
										if (tempEdge.Section != null)
										{
											tempEdge.Section.RemoveGraphElement(tempEdge);
										}
										Vertex movementVertex;
										// The edge is moved from this vertex to the neighbour
										// across the next connection. If Replace succeeds, the
										// edge joins its new far end's section; otherwise it is
										// removed. Either way the edge is not counted.
										movementVertex = ((Edge)tempVertex.Connections[j + 1]).Opposite(tempVertex);
										if (tempEdge.Replace(tempVertex, movementVertex))
										{
											Graph opposite;
											opposite = tempEdge.Opposite(movementVertex);
											if (opposite.Section != null)
											{
												opposite.Section.AddGraphElement(tempEdge);
											}
										}
										else
										{
											sceneGraph.RemoveGraph((Graph)tempEdge);
										}
										// Stepping back makes the same index be examined again
										// after the connection list has changed.
										j--;
										continue;
									}
								}
							}
						}
					}
				}
				sceneGraph.ValidateSections();
				sceneGraph.ValidateObjects();
				return count;
			}
			catch (Exception)
			{
				return 0;
			}
		}
		/// <summary>
		/// Chooses what to check: the elements of the selected sections, otherwise the selected
		/// elements, otherwise the whole scene. Only vertices are passed on.
		/// </summary>
		public void /* --- Clean connections --- */ ValidateConnections()
		{
			ArrayList toValidate = new ArrayList();
			int selCount, i;
			selCount = this.sceneGraph.GetSelection().SectionCount;
			if (selCount > 0)
			{
				for (i = 0; i < selCount; i++)
				{
					toValidate.AddRange(this.sceneGraph.GetSelection().GetSection(i).GetGraph());
				}
			}
			if(toValidate.Count == 0 && this.sceneGraph.GetSelection().GetGraph().Count > 0)
			{
				toValidate.AddRange(this.sceneGraph.GetSelection().GetGraph().Clone());
			}
			if(toValidate.Count == 0)
			{
				toValidate.AddRange(this.sceneGraph.GetGraph().Clone());
			}
			List<Vertex> vertices;
			vertices = new List<Vertex>(toValidate.OfType<Vertex>());
			if (vertices.Count > 0)
			{
				int errors;
				errors = this.ValidateConnections(vertices);
				if (errors > 0)
				{
					Console.WriteLine("Found and removed " + errors + " faulty bindings.");
				}
			}
			
		}
		#endregion

		#region Selection
		/// <summary>
		/// Empties the selection of the scene and forgets the last pick.
		/// </summary>
		public void ClearSelection()
		{
			// Clears the graph selection and the block models, and drops the pick stack.
			SceneGraph selection = sceneGraph.GetSelection();
			selection.Clear();
			selection.ClearBlockModels();
			previousSelection = null;
			selectionIndex = 0;
		}

		/// <summary>
		/// Selects the given graph elements; they become the stack SetSelection(int) steps through.
		/// </summary>
		public void SetSelection(IList<Graph> elements)
		{
			// Only the graph elements of the selection are replaced. CopyTo copies the element
			// references into a new array, so later changes to the caller's list do not alter the
			// stack.
			SceneGraph selection = sceneGraph.GetSelection();
			selection.GetGraph().Clear();
			foreach (Graph g in elements)
				selection.AddGraph(g);
			previousSelection = new Graph[elements.Count];
			elements.CopyTo(previousSelection, 0);
			selectionIndex = 0;
		}

		public void SetSelection(Graph element)
		{
			SetSelection(new Graph[] { element });
		}

		/// <summary>
		/// Selects only the element at the index of the last picked stack.
		/// </summary>
		public void SetSelection(int index)
		{
			// A missing stack or an index past its end is ignored; a stack of 3 ignores index 3. A
			// negative index is not guarded.
			if (previousSelection == null || index >= previousSelection.Length) return;
			ElementList graph = sceneGraph.GetSelection().GetGraph();
			graph.Clear();
			graph.Add(previousSelection[index]);
			selectionIndex = index;
		}

		/// <summary>
		/// The selected graph elements.
		/// </summary>
		public Graph[] GetSelection()
		{
			ElementList graph = sceneGraph.GetSelection().GetGraph();
			// Copies into a new array, so changing the result does not change the selection.
			Graph[] elements = new Graph[graph.Count];
			for (int i = 0; i < elements.Length; i++)
				elements[i] = graph[i];
			return elements;
		}

		/// <summary>
		/// The vertices among the scene elements with the given ids.
		/// </summary>
		public Graph[] GetVertices(Guid[] ids)
		{
			return Array.FindAll(sceneGraph.GetGraph(ids), g => g is Vertex);
		}

		public Vertex GetVertex(Graph[] elements)
		{
			// Returns the first vertex in the array, or null when there is none.
			return (Vertex)Array.Find(elements, g => g is Vertex);
		}

		/// <summary>
		/// The first vertex that ends or joins sections, or null.
		/// </summary>
		public Vertex GetSectionBoundary(Graph[] elements)
		{
			// Section endpoints count as well as boundaries.
			return (Vertex)Array.Find(elements, g => g is Vertex && (((Vertex)g).IsSectionBoundary() || ((Vertex)g).IsEndpoint()));
		}

		/// <summary>
		/// Drops edges whose ends are not both among the hits.
		/// </summary>
		public Graph[] FilterPartialHits(Graph[] hits)
		{
			// Elements that are not edges are always kept; hits of {v1, edge(v1, v2)} keep v1 and
			// drop the edge because v2 was not hit.
			return Array.FindAll(hits, g => !(g is Edge) || (Array.IndexOf(hits, ((Edge)g).Begin) >= 0 && Array.IndexOf(hits, ((Edge)g).End) >= 0));
		}

		/// <summary>
		/// Drops sections that have elements outside the graph elements hit.
		/// </summary>
		public SceneElement[] FilterPartialHits(SceneElement[] hits, Graph[] graphHits)
		{
			// Elements that are not sections are always kept; a section with no graph elements
			// passes, because TrueForAll on an empty list is true.
			return Array.FindAll(hits, e => !(e is Section) || ((Section)e).GetGraph().TrueForAll(g => Array.IndexOf(graphHits, g) >= 0));
		}

		/// <summary>
		/// The vertices of a list ordered by x, then y and z, so near points lie close in the list.
		/// </summary>
		public List<Vertex> SortedVertexArray(ElementList list)
		{
			List<Vertex> sorted = new List<Vertex>();
			for (int i = 0; i < list.Count; i++)
				if (list[i] is Vertex) sorted.Add((Vertex)list[i]);
			// Compares x, then y, then z; (1,5,0) sorts before (2,0,0), and (1,2,9) sorts before
			// (1,3,0).
			sorted.Sort((a, b) => a.Coord[0] != b.Coord[0] ? a.Coord[0].CompareTo(b.Coord[0]) : a.Coord[1] != b.Coord[1] ? a.Coord[1].CompareTo(b.Coord[1]) : a.Coord[2].CompareTo(b.Coord[2]));
			return sorted;
		}

		/// <summary>
		/// A new empty section drawn with the given profile, for a selection to be made into.
		/// </summary>
		public SectionData CreateSelection(int profile)
		{
			// The section comes from CreateSection and only its ProfileID is set here.
			SectionData section = CreateSection();
			section.ProfileID = profile;
			return section;
		}
		#endregion
	}
}
