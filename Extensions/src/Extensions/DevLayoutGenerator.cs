using System;
using System.Collections;
using System.Collections.Generic;
using SyvoLia.Baseclasses;
using PelviNor;
using DriveDevelopment;

namespace Extensions
{
	/// <summary>
	/// This Class is responsible to generate a new layout for the 
	/// work piece transport system it uses a depth first search(DFS)
	/// algoithm to search the connected graph which represents the 
	/// streets and crossings. The result is a graph splited in 
	/// DevelopmentSections
	/// </summary>
	public class DevLayoutGenerator : SceneGraph
	{

        private SceneGraph sceneGraph;
        public DevLayoutGenerator()
        {
            // Without an explicit scene graph, the generator segments its own contents.
            this.sceneGraph = this;
        } 
        public DevLayoutGenerator(SceneGraph sceneGraph)
        {
            this.sceneGraph = sceneGraph;
        }
        public void GenerateLayout()
		{
            Console.WriteLine("Development layout generation...");

			/* ++ initiate segmentation ++ */
			Segment(sceneGraph);
		}

		/// <summary>
		/// This method temporarily attaches the moving objects to their
		/// positions in the graph and splits every DevelopmentSection
		/// into subsections between crossings
		/// </summary>
		private void CreateLayout(SceneGraph sceneGraph)
		{
			// article:
			ArrayList articleSections = sceneGraph.GetSections();
			List<Section> newSections = new List<Section>();

			// Article positions
			ArrayList articles = sceneGraph.GetObjects();

			// all positions of articles to graph
			for (int i = 0; i < articles.Count; i++)
			{
				MovingObject article = (MovingObject)articles[i];
				if (article.GetSpace().GetPosition() != null)
				{
					article.GetSpace().GetPosition().Connections.Add(article);
				}
			}

			/* ++ split over sections ++ */
			for (int s = 0; s < articleSections.Count; s++)
			{
				Section section = (Section)articleSections[s];
				if (section is DevelopmentSection)
				{
					List<Section> tmpList = SplitSection(section);
					for (int c = 0; c < tmpList.Count; c++)
					{
						newSections.Add(tmpList[c]);
					}
				}
				else
				{
					newSections.Add(section);
				}
			}

			// removing objects from graph
			for (int i = 0; i < articles.Count; i++)
			{
				MovingObject article = (MovingObject)articles[i];
				if (article.GetSpace().GetPosition() != null)
				{
					article.GetSpace().GetPosition().Connections.Remove(article);
				}
			}

			// write back new sections
			sceneGraph.SetSections(newSections);
		}

		/// <summary>
		/// Splits a DevelopmentSection into subsections. By nature a 
		/// DevelopmentSection is a graph containing two "crossings" 
		/// (i.e. vertices which hasn't exactly two topological 
		/// connections). This methods returns a list of sections that
		/// didn't contain any crossings.
		/// </summary>
		private List<Section> SplitSection(Section original)
		{
			Console.WriteLine("LayoutGenerator.splitSection( " + original.Name + " )");
			List<Section> sections = new List<Section>();
			GraphIterator iter = GraphIterator.DepthFirstSearch();

			iter.ConfineTo(original);

			// startpoint
			Vertex startpoint = ((DevelopmentSection)original).GetStartpoint();
			Console.WriteLine("    using startpoint: " + startpoint.Handle);

			iter.Open(startpoint);
			iter.Next(); // ignore startpoint
			Edge edge1 = (Edge)iter.Next();

			// initial chain
			GraphList chain = Chain(iter);
			while (chain != null)
			{
				int numOfSections = sections.Count;
				Section subsection = (Section)original.InstanceOf();
				subsection.SetGraph(chain);

				// add subsection to list
				sections.Add(subsection);

				// if subsection is a DevelopmentSection do some additional stuff
				if (subsection is DevelopmentSection)
				{
					DevelopmentSection newDev = (DevelopmentSection)subsection;
					// determine crossing / startpoint
					startpoint = (Vertex)chain[0];
					newDev.SetStartpoint(startpoint);

					// ignore all other sections containing the former startpoint
					if (numOfSections > 0)
					{
						newDev.SetAvailability(false);
						for (int i = 0; i < numOfSections; i++)
						{
							subsection = sections[i];
							chain = subsection.GetGraph();
							if (startpoint == chain[chain.Count - 1])
							{
								i = numOfSections;
							}
						}
					}
				}

				chain = Chain(iter);
			}

			// clean up
			iter.Close();

			return sections;
		}

		/// <summary>
		/// This method iterates through a dev section and concatinates
		/// edges and vertices until you meet a crossing(vertex)
		/// returns a list of edges and vertices which is a scetion
		/// </summary>
		/// <param name="iter">an open development section</param>
		/// <returns>a list of the next geometry items between two crossings(vertex)</returns>
		private GraphList Chain(GraphIterator iter)
		{
			if (iter.HasNext())
			{
				// point of next
				Graph next;
				GraphList chain = new GraphList();

				bool crossingFound = false;
				while (iter.HasNext() && (!crossingFound))
				{
					next = iter.Next();
					chain.Add(next);
					/* ++ if the next point is a vertex (a crossing or mapping) 
                    then ... ++ */
					if (next is Vertex)
					{
						Vertex vertex = (Vertex)next;
						if (vertex.Connections.Count == 2)
						{ // crossing or end-point
							if (!((vertex.Connections[0] is Graph) && (vertex.Connections[1] is Graph)))
							{
								crossingFound = true;
							}
						}
						else
						{	// an intersection found  
							crossingFound = true;
						}
					}
				}




				Edge firstEdge = (Edge)chain[0];
				// wrong begining of chain

				if (chain[1] == firstEdge.End)
				{
					chain.Insert(0, firstEdge.Begin);
				}
				else
				{
					chain.Insert(0, firstEdge.End);
				}
				return chain;
			}
			return null;
		}

		/// <summary>
		/// This method is responsible to segment the graph into
		/// sections of roads and intersections
		/// </summary>
        private void Segment(SceneGraph sceneGraph)
        {
            ArrayList rawSections = sceneGraph.GetSections();
            List<Section> newSections = new List<Section>();

            ArrayList articles = sceneGraph.GetObjects();

            // open start points
            for (int i = 0; i < articles.Count; i++)
            {
                Vertex startpoint = ((MovingObject)articles[i]).GetSpace().GetPosition();
                if (startpoint != null)
                {
                    // This has to run before the section loop, so each vertex that holds an
                    // article is already open when a walk reaches it.
                    startpoint.Open();
                }
            }

            /* ++ set the iterator ++ */
            GraphIterator iter = GraphIterator.DepthFirstSearch();
            // This is set once for the whole run, and each DevelopmentSection then narrows it
            // again with ConfineTo.
            iter.ConfineToLine();

            /* ++ going through sections, segment DevSections ++ */
            for (int i = 0; i < rawSections.Count; i++)
            {
                Section section = (Section)rawSections[i];
                if (section is DevelopmentSection)
                {
                    iter.ConfineTo(section);
                    // Each DevelopmentSection is replaced in place by its segments, so the order
                    // of sections around it is kept.
                    List<Section> tmpList = Segment(iter, section);
                    for (int c = 0; c < tmpList.Count; c++)
                    {
                        newSections.Add(tmpList[c]);
                    }
                }
                else
                {
                    // SetSections replaces the whole list, so every section that is not a
                    // DevelopmentSection has to be carried over unchanged.
                    newSections.Add(section);
                }
            }

            /* ++ clean up iterator ++ */
            iter.Close();

            /* ++ write back new sections ++ */
            sceneGraph.SetSections(newSections);
        }

		/// <summary>
		/// This method receives a list of split intersections some sections
		/// are still not optimal they need more segmentation, that is the 
		/// task of this method. creates sections out of the original one
		/// delivered per parameter section
		/// </summary>
		/// <param name="iter">iterator to go through the
		/// nodes of our graph</param>
		/// <param name="original">reference section object</param>
		/// <returns>a list of segmented sections</returns>
		private List<Section> Segment(GraphIterator iter, Section original)
		{
			Console.WriteLine("LayoutGenerator.segment( " + original.Name + " )");
			/* ++ prepare segmentation ++ */
			List<Section> segmented = new List<Section>();
			Queue<Vertex> queue = new Queue<Vertex>();

			// startpoint
			Vertex startpoint = ((DevelopmentSection)original).GetStartpoint();
			Console.WriteLine("    using startpoint: " + startpoint.Handle);
			// The walk starts from the section's own startpoint, and later vertices are reached
			// only through the queue.
			queue.Enqueue(startpoint);

			/* ++ segmentation ++ */
			while (queue.Count > 0)
			{
				startpoint = queue.Dequeue();
				startpoint.Open();

				for (int c = 0; c < startpoint.Connections.Count; c++)
				{
					// At this point the connections of a queued vertex must hold only edges, or
					// this cast throws.
					Edge edge = (Edge)startpoint.Connections[c];
					// Only edges for which Open returns true are walked, so an edge already taken
					// by an earlier chain is not walked a second time.
					if (edge.Open())
					{
						iter.Open(edge);
						if (iter.HasNext())
						{
							GraphList chain = new GraphList();
							// Every segment starts with the vertex it was walked from, so its
							// first item is always a vertex.
							chain.Add(startpoint);
							Graph last = null;

							while (iter.HasNext())
							{
								last = iter.Next();
								chain.Add(last);
							}

							if (last is Edge)
							{
								edge = (Edge)last;
								// The vertex at the far end is not returned by the iterator, so it
								// is taken as the opposite end of the last edge. For example, with
								// the chain [start, e1], chain[Count - 2] is start and endpoint is
								// e1.Opposite(start).
								Vertex endpoint = edge.Opposite((Vertex)chain[chain.Count - 2]);
								chain.Add(endpoint);
								if (endpoint.Connections.Count > 2)
								{ // crossing or end-point
									// The endpoint is queued, so its remaining connections become
									// segments in a later pass. The crossings are visited in queue
									// order, while each single chain is walked with the depth
									// first iterator.
									queue.Enqueue(endpoint);
								}
								else
								{	// an intersection found  
									queue.Enqueue(endpoint);
								}
							}

							// section
							Section section = (Section)original.InstanceOf();
							section.SetGraph(chain);
							segmented.Add(section);
						}
						else
						{
							// An edge that opens but yields nothing is closed again, so no segment
							// is made for it.
							edge.Close();
						}
					}
				}

				// The vertex is closed only after all its connections have been tried.
				startpoint.Close();
			}

			/* ++ return segmented sections ++ */
			return segmented;
		}
	}
}
