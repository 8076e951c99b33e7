/*
 * Builds a SimLayout over Simulator.Instance.Layout from a scene graph in three passes. Scene
 * objects that have a position become recipient locations at their vertex and level; those without
 * one are queued in the work list as movables. Scene sections then become layout sections, with
 * development sections getting a direction and a default rest cycle, before SimLayout links them
 * into routes. Finally, each location's ID is mapped to its anchor vertex in the work list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows;
using SimCore;
using Transport;
using SyvoLia.Baseclasses;
using UtilityLibrary;
using DriveDevelopment;
using PelviNor;


namespace Extensions
{
	/// <summary>
	/// Generates the simulation layout from the objects and sections of the 3D scene.
	/// </summary>
	public class SimLayoutGenerator
	{
		SimLayout sim_layout;
		PelviNor.SceneGraph scene_graph;
		DriveDevelopment.DevHandler handler;
		LookupTable work_list;
	

		public SimLayoutGenerator(PelviNor.SceneGraph scene_graph, 
									DriveDevelopment.DevHandler handler, 
									LookupTable work_list)
		{
			this.scene_graph = scene_graph;
			this.handler = handler;
			this.work_list = work_list;
		}


		public void generateLayout()
		{
			System.Console.WriteLine("Simulation layout generation...");
			SyvoLia.Baseclasses.MineLayout mine_layout = Simulator.Instance.Layout;
			// Each call starts a fresh SimLayout over the shared simulator layout.
			this.sim_layout = new SimLayout(mine_layout);

			this.notifyRoutes();		
		}

		private void notifyRoutes() //translates model objects to svc
		{
			SyvoLia.Baseclasses.VectorSpace.LinearAlgebra();			

			ArrayList objects = scene_graph.GetObjects();
			for(int i=0; i<objects.Count; i++)
			{
				// A recipient is created for every object, but only positioned objects register
				// it; unpositioned ones still use its ID as their work-list key.
				SyvoLia.Baseclasses.MineLocation recipient = new SyvoLia.Baseclasses.RecipientLocation(null);
				SyvoLia.Baseclasses.MovingObject mov_obj = (SyvoLia.Baseclasses.MovingObject)objects[i];

				SyvoLia.Baseclasses.Vertex v = mov_obj.GetSpace().GetPosition();
				if(v==null) {
					this.work_list.add(recipient.ID, new Transport.Movable(mov_obj));
				} else {
					// The object's level, not the vertex's z, becomes the elevation.
					this.sim_layout.setLocationAt(v, (SyvoLia.Baseclasses.BaseLocation)recipient, mov_obj.GetLevel());
				}
			}

			ArrayList sections = scene_graph.GetSections();
			int l = sections.Count;
			for (int k=0; k<l; k++)
			{
				SyvoLia.Baseclasses.Section mapped = (SyvoLia.Baseclasses.Section)sections[k];
				System.Console.WriteLine("LayoutGenerator.notifyRoutes( "+mapped.description+" )");
				GraphList path = mapped.GetGraph();
				// The first and last path vertices are the section ends; the vertices between them
				// are not registered here.
				SyvoLia.Baseclasses.Vertex src = (SyvoLia.Baseclasses.Vertex)path[0];
				SyvoLia.Baseclasses.Vertex dst = (SyvoLia.Baseclasses.Vertex)path[path.Count-1];
				double length = mapped.GetLength();

				// Ends that no object occupies get generic locations from getLocationAt, so
				// addSection below finds both.
				BaseLocation source = this.sim_layout.getLocationAt(src);
				BaseLocation destin = this.sim_layout.getLocationAt(dst);

				// A section that begins and ends at the same point is only reported; it is still
				// created with the same location at both ends.
				if(src==dst) {
					System.Console.WriteLine("Section "+mapped.description+" begins and ends at the same point");
				}

				MineSection conn = null;

				if(mapped is DriveDevelopment.DevelopmentSection 
					&& ((DriveDevelopment.DevelopmentSection)mapped).IsDevelopment())
				{
					DriveDevelopment.DevelopmentSection dev = (DriveDevelopment.DevelopmentSection)mapped;
					DirectionEnum d = DirectionEnum.Both;
					// An undirected development stays Both; a directed one maps to BeginWithEnd
					// when reversed and to EndWithBegin otherwise.
					if(dev.IsDirected()) {
						if(dev.IsReversed()) {
							d = DirectionEnum.BeginWithEnd;
						} else {
							d = DirectionEnum.EndWithBegin; 
						}
					}

					DevelopmentSectionData devConn = 
						sim_layout.c_layout.CreateDevSection(mapped as SectionData, source, 
															  destin, 
															  d, length, System.Guid.Empty);
					conn = devConn;

					// The development handler's initial state is queued under the new section's
					// ID.
					this.work_list.add(conn.ID, this.handler.InitDevelopment(mapped, true));

					//Default Cycle
					ActivityCycle defaultCycle = new ActivityCycle(-1);
					// The default cycle holds one rest activity that needs a vehicle, with a
					// single constant distribution added under 1 and an empty Guid.
					Activity defaultActivity = new Activity(ActivityTypeEnum.ACT_REST);
					defaultActivity.ActivityTimes = new DistributionInfoList(true);
					defaultActivity.ActivityTimes.Add(1, System.Guid.Empty, //unguided development
						new DistributionInfo(DistributionInfo.DistributionEnum.Constant));
					defaultActivity.VehicleNeeded = true;
					defaultCycle.AddActivity(defaultActivity);

					// Face ids are Guids; the old default face 1 has none, so the section keeps no face.
					devConn.FaceID = System.Guid.Empty;
					devConn.Cycle = defaultCycle;
					devConn.SectionDone = false;

					conn.Distance = length;
				} else {
					conn = sim_layout.c_layout.CreateSection(mapped as SectionData, source, 
															  destin, 
															  length, System.Guid.Empty);
				}
		
				// Runs after the layout section exists, so the combined routes built by addSection
				// are created in c_layout after it.
				sim_layout.addSection(src, dst, conn.Distance);
			}
			
			ArrayList locs = sim_layout.getLocations();
			for(int i=0; i<locs.Count; i++)
			{
				SimLocation lc = (SimLocation)locs[i];
				// Runs after all sections, so it also covers the generic locations created for
				// section ends.
				this.work_list.add(lc.getLocation().ID, lc.getAnchor());				
			}
		}
	}
}
