/*
 * Edits the development sections of a scene graph in response to commands driven by the selection:
 * choosing start vertices, setting or flipping direction, toggling the development flag, and
 * replacing a section in the scene's section list with the planned or completed half of a
 * Development. Commands read from the selection of the held scene graph and write back to that
 * scene graph's sections, mostly followed by ContentChanged(true). SetGraph swaps the scene graph
 * the handler works on. InitDevelopment builds the Development whose halves OpenDevelopment and
 * CloseDevelopment later add to or remove from the section list.
 */
using System;
using System.Collections;

using log4net;
using PelviNor;
using SyvoLia.Baseclasses;

namespace DriveDevelopment
{
    public class DevHandler
    {
        /// <summary>
        /// Scene whose selection and section list the commands read and edit; replaced through
        /// SetGraph.
        /// </summary>
        private SceneGraph   sceneGraph;       

        public DevHandler(SceneGraph sceneGraph)
        {
            this.sceneGraph = sceneGraph;
        }

        /// <summary>
        /// Adds to the selection each endpoint vertex that can start its development section,
        /// judged by the section of the vertex's first connection. For a directed section the
        /// vertex is added only when it is the stored start point, or, for a reversed section, only
        /// when it is not. With subsections set, that test uses the segment holding the vertex's
        /// edge instead of the whole section. Both endpoints of an undirected section are added.
        /// </summary>
        public void  SelectGlobalStartPoints(bool subsections)
        {
            ElementList graph = sceneGraph.GetGraph();
            int count = graph.Count;
            for (int i = 0; i < count; i++)
            {
                Graph v = graph[i];
                if (v is Vertex)
                {
                    Vertex u = (Vertex)v;
                    if (u.IsEndpoint())
                    {
                        Edge e = (Edge)u.Connections[0];
                        if (e.Section is DevelopmentSection)
                        {
                            DevelopmentSection section = (DevelopmentSection)e.Section;
                            if (section.IsDirected())
                            {
                                if (subsections)
                                {
                                    // Narrowing to the segment at this edge lets each subsection
                                    // contribute its own start vertex.
                                    section = (DevelopmentSection)section.GetSegmentAt(e);
                                }
                                if (section.IsReversed())
                                {
                                    // A reversed section starts at its other end, so the vertex
                                    // that is not the stored start point is the one selected.
                                    if (u != section.GetStartpoint())
                                    {
                                        sceneGraph.GetSelection().AddGraph(u);
                                    }
                                }
                                else
                                {
                                    if (u == section.GetStartpoint())
                                    {
										sceneGraph.GetSelection().AddGraph(u);
                                    }
                                }
                            }
                            else
                            {
                                sceneGraph.GetSelection().AddGraph(u);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reshapes the shared default design after the given section: fresh planned and completed
        /// instances named after that section's own halves, plus its direction. Any other kind of
        /// section leaves the default with unnamed fresh halves. Nothing happens unless the default
        /// is itself a DevelopmentSection.
        /// </summary>
        public void  UpdateDefaultSection(Section section)
        {
            Section defaultSection = SceneGraph.SectionUndevelopedDesign;
            if (defaultSection is DevelopmentSection)
            {
                DevelopmentSection dev = (DevelopmentSection)defaultSection;

                if (section is DevelopmentSection)
                {
                    DevelopmentSection devs = (DevelopmentSection)section;

                    /* Create an ongoing design by cloning scene graph default development design */
                    Section planned = (Section)dev.InstanceOf();
                    planned.Name = devs.GetPlanned().Name;
                    dev.SetPlanned(planned);
                    Section completed = (Section)dev.InstanceOf();
                    completed.Name = devs.GetCompleted().Name;
                    dev.SetCompleted(completed);
                    dev.SetDirection(devs.IsDirected());
                }
                else
                {
                    dev.SetPlanned((Section)dev.InstanceOf());
                    dev.SetCompleted((Section)dev.InstanceOf());
                }
            }
        }

        /// <summary>
        /// The section direction graphics must exist, since they are used without a check; route
        /// direction graphics are touched only when the view has them.
        /// </summary>
        public void ShowDirection(ViewPanel currentView, bool visible)
        {
            Direction direction = (Direction) currentView.GetGraphics(ViewFeatures.SECTIONDIRECTION);
            direction.SetVisible(visible);

            ViewGraphics route = currentView.GetGraphics(ViewFeatures.ROUTEDIRECTION);
            if( route != null)
            {
                route.SetVisible(visible);
            }
        }

        /// <summary>
        /// Sets start vertices of selected development sections from the first selected vertex.
        /// With allowAnyPoint, each selected development section gets the vertex where the shortest
        /// path from that origin reaches it, and with resetSubsections its segments get starts
        /// found the same way from that new start. Otherwise only the first selected section is
        /// set, to the origin itself. The vertex selection is cleared in every case.
        /// </summary>
        public void  SetStartpoint(bool allowAnyPoint, bool resetSubsections)
        {
            SceneGraph selection = sceneGraph.GetSelection();
            ElementList global = selection.GetGraph();
            int count;

            if (selection.ContainsSections && (global.Count > 0))
            {
                // The first selected vertex is the origin; the list is cleared at once so the
                // origin does not stay selected.
                Vertex viewOrigo = (Vertex) global[0];
                global.Clear();

                // Path searches run with Route.InvisibleBlocked forced on, and the earlier value
                // is put back after all sections are handled.
                bool wasInvisibleBlocked = Route.InvisibleBlocked;
                Route.InvisibleBlocked = true;

                if (allowAnyPoint)
                {
                    count = selection.SectionCount;
                    for (int i = 0; i < count; i++)
                    {
                        Section section = selection.GetSection(i);
                        if (section is DevelopmentSection)
                        {
                            DevelopmentSection dev = (DevelopmentSection) section;
                            GraphList graph = section.GetGraph();

                            /* Find the shortest paths from given origo to any section endpoint */
                            Route start = Route.ShortestPath(viewOrigo, graph);
                            if (start == null)
                            {
								Console.WriteLine( "No path found from " + viewOrigo.Handle + " to \"" + section.Name + "\"." );
                                continue;
                            }

                            // The path ends on the section, so its last element is where the
                            // origin reaches it, e.g. origin A reaching the section at C through B
                            // gives C.
                            Vertex impliedOrigo = (Vertex) start.Path[start.Path.Length - 1];
                            dev.SetStartpoint(impliedOrigo);
                            Console.WriteLine( "Starting point of \"" + section.Name + "\" set to " + impliedOrigo.Handle + "." );

                            if (resetSubsections && dev.IsSegmented())
                            {
                                IList subsections = dev.GetSegments();
                                int subsCount = subsections.Count;
                                for (int j = 0; j < subsCount; j++)
                                {
                                    // dev is reused for each segment, the outer section having
                                    // been set already; paths start from the section's new start
                                    // rather than from the view origin.
                                    dev = (DevelopmentSection) subsections[j];
                                    graph = dev.GetGraph();
                                    start = Route.ShortestPath(impliedOrigo, graph);
                                    if (start == null)
                                    {
										Console.WriteLine( "No path found from " + impliedOrigo.Handle + " to \"" + dev.Name + "\"." );
                                        // A segment with no path keeps its old start point and the
                                        // loop goes on with the next one.
                                        continue;
                                    }
                                    dev.SetStartpoint((Vertex) start.Path[start.Path.Length - 1]);
                                }
                            }

                            // Reached only for sections that got a new start point, since a
                            // section with no path skips to the next one.
                            sceneGraph.ContentChanged(true);
                        }
                    }
                }
                else
                {
                    // Only the first selected section is used, and the origin becomes its start
                    // with no path search.
                    Section section = selection.GetSection(0);
                    if (section is DevelopmentSection)
                    {
                        DevelopmentSection dev = (DevelopmentSection) section;
                        dev.SetStartpoint(viewOrigo);
                        sceneGraph.ContentChanged(true);
                        Console.WriteLine("Starting point of " + section.Name + " set to " + viewOrigo.Handle);
                    }
                }

                Route.InvisibleBlocked = wasInvisibleBlocked;
            }
            else
            {
                // Without selected sections, any selected vertices are still dropped.
                global.Clear();
            }
        }

		/// <summary>
		/// ContentChanged fires once whenever any section is selected, even if none of them is a
		/// development section.
		/// </summary>
		public void SetDirection( bool directed )
		{
			SceneGraph scene = sceneGraph.GetSelection();
			int count = scene.SectionCount;
			if( count > 0 )
			{
				for( int i = 0; i < count; i++ )
				{
					Section section = scene.GetSection(i);
					if( section is DevelopmentSection)
					{
						DevelopmentSection dev = (DevelopmentSection) section;
						dev.SetDirection( directed );
					}
				}
				sceneGraph.ContentChanged( true );
			}
		}

        /// <summary>
        /// Flips each selected development section, with the same single ContentChanged rule as
        /// SetDirection.
        /// </summary>
        public void  ToggleDirection()
        {
            SceneGraph scene = sceneGraph.GetSelection();
            int count = scene.SectionCount;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    Section section = scene.GetSection(i);
                    if (section is DevelopmentSection)
                    {
                        DevelopmentSection dev = (DevelopmentSection) section;
                        dev.SwapDirection();
                    }
                }
                sceneGraph.ContentChanged(true);
            }
        }

        /// <summary>
        /// Clear runs while the old scene is still held, before the new one replaces it.
        /// </summary>
        public void  SetGraph(SceneGraph sceneGraph)
        {
            Clear();
            this.sceneGraph = sceneGraph;
        }

        /// <summary>
        /// A development section just has its flag flipped. Any other section is replaced at its
        /// own index in the scene's section list by a new DevelopmentSection with the same name and
        /// graph, switched on; the old object leaves the list.
        /// </summary>
        public void  ToggleProperty(Section currentSection)
        {
            if (currentSection is DevelopmentSection)
            {
                DevelopmentSection sourceSection = (DevelopmentSection) currentSection;
                sourceSection.SetDevelopment(!sourceSection.IsDevelopment());
            }
            else
            {
                DevelopmentSection dev = new DevelopmentSection(currentSection.Name);
                dev.SetGraph(currentSection.GetGraph());
                IList sections = sceneGraph.GetSections();
                sections[sections.IndexOf(currentSection)] = dev;
                dev.SetDevelopment(true);
            }
        }

		/// <summary>
		/// Splits a section into a Development: the planned half takes the section's graph via
		/// CloneShallow, the completed half starts empty, and both take the section's colour and
		/// type plus profiles from the undeveloped and developed animation sections. The section is
		/// then replaced in the scene's list by the planned half, or, when undeveloped is false,
		/// the plan is completed at once and the completed half takes its place. The section must
		/// be a DevelopmentSection or the first cast throws.
		/// </summary>
		public Development InitDevelopment( Section section, bool undeveloped )
		{
			DevelopmentSection sourceSection = (DevelopmentSection) section;
            DevelopmentSection currentDesign = (DevelopmentSection) SceneGraph.SectionUndevelopedDesign;

			float[] currentColour = section.Colour;

			Section planned = sourceSection.GetPlanned();
			// Existing halves are reused; missing ones are made with InstanceOf.
			if( planned == null )
			{
				planned = (Section) sourceSection.InstanceOf();
			}
			// Development later removes items from the front of this list as it digs.
			planned.SetGraph( section.GetGraph().CloneShallow() );
			planned.Colour = currentColour;
			planned.ProfileID = SceneGraph.SectionUndevelopedAnimation.ProfileID;
            planned.Type = section.Type;

			Section completed = sourceSection.GetCompleted();
			if( completed == null )
			{
				completed = (Section) sourceSection.InstanceOf();
			}
			// Completed starts empty; Development.Plan puts the entry vertex in it.
			completed.SetGraph( new GraphList() );
			completed.Colour = currentColour;
			completed.ProfileID = SceneGraph.SectionDevelopedAnimation.ProfileID;
            completed.Type = section.Type;

            if (sourceSection is SectionData)
            {
                /* Set the same face profile for planned and completed sections */
                ((SectionData)planned).FaceProfileGuid = ((SectionData)section).FaceProfileGuid;
                ((SectionData)completed).FaceProfileGuid = ((SectionData)section).FaceProfileGuid;
            }

            Development dev = new Development( planned, completed );
            if (section.IsFixedLength)
            {
                // Ratio of absolute to nominal length, e.g. 120 over 100 gives 1.2, stored as
                // MiningScale.
                dev.SetScale(section.AbsoluteLength / section.Length);
            }

            IList sections = sceneGraph.GetSections();
            int index = sections.IndexOf(section);                
            if (undeveloped)
            {
                sections[index] = planned;
            }
            else
            {
                // Moves all of planned into completed before completed replaces the section.
                dev.Complete();
                sections[index] = completed;
            }

            return dev;
        }

        /// <summary>
        /// Adds the completed half to the scene's sections next to those already there.
        /// </summary>
        public void  OpenDevelopment(Development dev)
        {
            sceneGraph.GetSections().Add(dev.GetCompleted());
        }

        /// <summary>
        /// Takes the planned half out of the scene's sections; the completed half stays.
        /// </summary>
        public void  CloseDevelopment(Development dev)
        {
            sceneGraph.GetSections().Remove(dev.GetPlanned());
        }

        /// <summary>
        /// Acts on the first section of the scene, converting it when it is a plain section.
        /// </summary>
        public void  LoadSampleProperties()
        {
            ToggleProperty(sceneGraph.GetSection(0));
        }

        private void Clear()
        {
        }

        private static readonly ILog logger = LogManager.GetLogger(typeof(DevHandler));
    }
}
