/*
 * Replays a running simulation on screen. A BlockingTimer paces playback, and the simulation hands
 * each batch of changes to UpdateGraphics as a list of SimEvents. Each event's IDs are looked up
 * in the work dictionary, and the event type decides whether the target is handled as a
 * Development, a Movable vehicle or a SimVertexInfo location. After a batch the first view is
 * flagged for animation drawing, every view is repainted and the timer is released. Close writes
 * back any section and object layout saved by BackupLayout and then clears the selection.
 */
using Animation;
using DriveDevelopment;
using DevelopmentSection = DriveDevelopment.DevelopmentSection;
using PelviNor;
using Section = SyvoLia.Baseclasses.Section;
using SyvoLia.Baseclasses;
using SyvoLia.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Transport;

namespace Extensions
{
	public class SimOperator : I3DEngine
    {
		public bool ControlOverSimulation = false;
		/// <summary>
		/// Maps simulation IDs to scene objects. SetDeveloperList replaces the reference, so the
		/// caller's dictionary is the one used afterwards.
		/// </summary>
		private Dictionary<Guid, object> work;
		private SceneGraph sceneGraph = null;
		private BlockingTimer timer = null;
		private DevHandler handler = null;
		private ViewListener display = null;
		/// <summary>
		/// Layout snapshots. A null value means no snapshot is held.
		/// </summary>
		private List<Section> sectionBackup = null;
		private System.Collections.ArrayList stationBackup = null;

		public SimOperator( SceneGraph sceneGraph, DevHandler handler, ViewListener display )
        {
			this.sceneGraph = sceneGraph;
			this.handler = handler;
			this.display = display;
			work = new Dictionary<Guid, object>();
			timer = new BlockingTimer( 40, null );
			// The initial speed goes through the same method later calls use.
			SetSimulationSpeed( 60 );
        }

		public void Close()
		{
			// The layout is restored before the selection is cleared, so the selection does not
			// keep objects from the simulated layout.
			RestoreLayout();
			sceneGraph.GetSelection().Clear();

			System.Console.WriteLine("Simulation closed");
		}


		public void Start()
		{
			// Calling Start on a running timer does nothing, so it does not restart.
			if (timer.IsRunning()) return;
			timer.Start();
		}

		public void Stop()
		{
			if (timer.IsRunning()) timer.Stop();
		}

		public void SimStart()
		{
			Start();
			Console.WriteLine( "Simulation started" );
		}

		public bool IsRunning()
		{
			return timer.IsRunning();
		}

		public void ToggleAnimation()
		{
			if (timer.IsRunning())
				Stop();
			else Start();
		}

		public void SetSimulationSpeed( int modifier )
		{
			timer.SetRelativeSpeed( modifier );
		}

		public void SetUpdateInterval( int interval )
		{
			timer.SetUpdateInterval( interval );
		}

		public int GetUpdateInterval()
		{
			return timer.GetInterval();
		}

		/// <summary>
		/// Sets which developer should be used for SimEvent handling of development sections.
		/// </summary>
		public void SetDeveloperList( Dictionary<Guid, object> workList )
		{
			work = workList;
		}


		#region I3DEngine Members

		public void Callback( SimulationFinishStateEnum simState, string error )
		{
			Console.WriteLine( "SimOperator.callback(  )" );

			if ( simState == SimulationFinishStateEnum.OK )
			{
				Console.WriteLine( "    OK" );
			}
			else
			{
				// States other than OK and ERROR print only the header line.
				if ( simState == SimulationFinishStateEnum.ERROR )
				{
					Console.WriteLine( "    ERROR: " + error );
				}
			}
		}

		/// <summary>
		/// Entry point for all calls to update the graphical representation of the simulation result.
		/// </summary>
		/// <param name="events">List of SimEvents which encode the changes in the simulation.</param>
		public void UpdateGraphics( List<SimEvent> events )
		{
			// For each event, the target comes from ID, and the optional data1 and data2 come from
			// ID2 and ID3. An ID that is not in work leaves its value null. A missing target skips
			// the event with a warning, and each case checks data1 and data2 itself.
			for (int i = 0, size = events.Count; i < size; i++)
			{
				SimEvent evnt = events[i];

				// get object first
				object target = null;
				work.TryGetValue( evnt.ID, out target );

				// object valid?
				if ( target == null )
				{
					Console.WriteLine( "Warning: SimEvent " + evnt.ID + " invalid." );
					continue;
				}

				// preparations that are the same for all possibilities
				double data = evnt.Data;

				object data1 = null;
				work.TryGetValue( evnt.ID2, out data1 );

				object data2 = null;
				work.TryGetValue( evnt.ID3, out data2 );

				// now recognise object type

				// development cases
				if ( evnt.EventType == SimEvent.EventTypeEnum.Development )
				{
					Development dev = (Development)target;
					// The scene graph's writer lock is held through the switch and the cache
					// clearing, and it is released before moving to the next event.
					sceneGraph.Threadlock.AcquireWriterLock( -1 );
					switch ( evnt.Event )
					{
						case SimEvent.SimEventEnum.Prepare:
							// data1 must be a SimVertexInfo; otherwise the section is not
							// prepared.
							if ( data1 is SimVertexInfo && dev.Plan( ((SimVertexInfo)data1).TheVertex ) )
								handler.OpenDevelopment( dev );
							else
								Console.WriteLine( "Unable to prepare section (ID:" + evnt.ID + ") for development." );
							break;
						case SimEvent.SimEventEnum.Development:
							// The amount is scaled only for a positive MiningScale. For example,
							// data 2 with scale 1.5 gives 3, and a scale of 0 leaves it at 2.
							if ( dev.MiningScale > 0 ) data *= dev.MiningScale;
							dev.Excavated( data );
							break;
						case SimEvent.SimEventEnum.Finalise:
							if ( dev.Complete() )
								handler.CloseDevelopment( dev );
							else
								Console.WriteLine( "Unable to finalise development of section (ID:" + evnt.ID + ")." );
							break;
						default:
							Console.WriteLine( "Warning: SimEvent " + evnt.ID + " with invalid SimEventEnum." );
							break;
					}
					// After any development event, both the planned and completed drawing caches
					// are cleared so they are rebuilt from the changed development.
					sceneGraph.VisualChange = true;
					dev.GetPlanned().ClearDrawingCache();
					dev.GetCompleted().ClearDrawingCache();
					sceneGraph.Threadlock.ReleaseWriterLock();
					continue;
				}

				// truck cases
				if ( evnt.EventType == SimEvent.EventTypeEnum.Truck )
				{
					Movable vehicle = (Movable)target;
					switch ( evnt.Event )
					{
						case SimEvent.SimEventEnum.VehicleStart:
						case SimEvent.SimEventEnum.PositionMine3DObject:
							// These events only check that both endpoints are vertex infos, and
							// they move nothing.
							if ( !( data1 is SimVertexInfo && data2 is SimVertexInfo ) )
								Console.WriteLine( "Warning: VehicleStart event " + evnt.ID + " does not specify a starting point (Vertex)!" );
							break;
						case SimEvent.SimEventEnum.VehicleMove:
						case SimEvent.SimEventEnum.StopPositioningMine3DObject:
							// Each endpoint becomes either the face of a Development or the vertex
							// of a SimVertexInfo. If both are developments, devel ends up as the
							// second one, and that one supplies the scale and the path.
							Development devel = null;
							if ( data1 is Development )
							{
								devel = (Development)data1;
								data1 = devel.GetFace();
							}
							else
							{
								// A continue here skips the whole event and moves to the next one
								// without a warning.
								if ( data1 == null ) continue;
								data1 = ((SimVertexInfo)data1).TheVertex;
							}
							if ( data2 is Development )
							{
								devel = (Development)data2;
								data2 = devel.GetFace();
								// This compares references. If the second development's face is
								// the start point itself, the destination becomes the first
								// element of its completed part.
								if ( data2 == data1 )
									data2 = devel.GetCompleted().GetElementAt( 0 );
							}
							else
							{
								if ( data2 == null ) continue;
								data2 = ((SimVertexInfo)data2).TheVertex;
							}
							// Either endpoint can still be null here if GetFace or TheVertex
							// returned null.
							if ( data1 != null && data2 != null )
							{
								if ( devel != null && devel.MiningScale > 0 ) data *= devel.MiningScale;
								if ( devel != null )
									vehicle.Init( (Vertex)data1, devel.GetCompleted() );
								// The NaN check comes after scaling and after Init, so a NaN
								// distance skips only Travel.
								if ( double.IsNaN( data ) )
								{
									Console.WriteLine( "Warning: SimEvent " + evnt.ID + " with invalid distance." );
									break;
								}
								vehicle.Travel( (Vertex)data1, (Vertex)data2, data );
							}
							else
								Console.WriteLine( "Warning: VehicleMove event " + evnt.ID + " on a section that has not yet been developed!" );
							break;
						case SimEvent.SimEventEnum.Destination:
							// SimVertexInfo is a struct, so the cast unboxes, and unboxing null
							// would throw.
							if ( data1 == null ) continue;
							vehicle.ReachDestination( ((SimVertexInfo)data1).TheVertex );
							break;
						case SimEvent.SimEventEnum.ModelChange:
							if ( PelviNor.AdvancedFeatures.EnableVehicleAnimationStates )
								vehicle.Vehicle.CurrentModel = evnt.Data2; // change model shown on vehicle
							break;
						case SimEvent.SimEventEnum.Visibility:
							// Data2 of 0 hides the vehicle, 1 shows it, and any other value is
							// ignored.
							switch ( evnt.Data2 )
							{
								case 0:
									vehicle.Vehicle.Visible = false;
									break;
								case 1:
									vehicle.Vehicle.Visible = true;
									break;
								default:
									break;
							}
							break;
						default:
							Console.WriteLine( "Warning: SimEvent " + evnt.ID + " with invalid SimEventEnum." );
							break;
					}

					continue;
				}

				// environment cases
				if ( evnt.EventType == SimEvent.EventTypeEnum.Environment )
				{
					MovingObject location = ((SimVertexInfo)target).TheLocation;
					switch ( evnt.Event )
					{
						case SimEvent.SimEventEnum.Signal:
							// A nonzero Data2 marks the location as free and colours it light
							// green; zero colours it red.
							bool free = evnt.Data2 == 0 ? false : true;
							location.WinColour = (free) ? Color.LightGreen : Color.Red;
							break;
						case SimEvent.SimEventEnum.Loading:
							location.Progress = evnt.Data;
							break;
						default:
							Console.WriteLine( "Warning: SimEvent " + evnt.ID + " with invalid SimEventEnum." );
							break;
					}
					continue;
				}

				Console.WriteLine( "Warning: SimEvent " + evnt.ID + " with invalid EventTypeEnum." );
			}
			((DevManager)display).ViewArea.GetViews()[ 0 ].GLDrawingMethods.ForAnimation = true;
			// The cast above requires the ViewListener given to the constructor to be a
			// DevManager. The timer is released only after the repaint.
			display.RepaintAll();
			timer.Release();
		}

        /// <summary>
        /// Changes the current scene graph of this operator.
        /// </summary>
        /// <param name="sceneGraph">The new scene graph to display.</param>
        public void SetGraph(SceneGraph sceneGraph)
        {
			this.sceneGraph = sceneGraph;
        }

		private void BackupLayout()
		{
			// The first call takes a snapshot of the sections as a new list and stores the object
			// list, and later calls write the stored layout back instead.
			if ( sectionBackup == null )
				sectionBackup = new List<Section>( sceneGraph.GetSections().Cast<Section>() );
			else sceneGraph.SetSections( sectionBackup );

			if ( stationBackup == null )
				stationBackup = sceneGraph.GetObjects();
			else sceneGraph.SetObjects( stationBackup );
		}

		private void RestoreLayout()
		{
			// Each snapshot is cleared after it is written back, so the next BackupLayout takes a
			// fresh one.
			if ( sectionBackup != null )
			{
				sceneGraph.SetSections( sectionBackup );
				sectionBackup = null;
			}

			if ( stationBackup != null )
			{
				sceneGraph.SetObjects( stationBackup );
				stationBackup = null;
			}
		}

		/// <summary>
		/// Displays an arrayList with Section objects
		/// </summary>
		/// <param name="sections">The ArrayList with Sections to display</param>
		private void DisplayLayout( System.Collections.ArrayList sections )
		{
			// Prints only DevelopmentSection entries, and every element must be castable to
			// Section.
			for (int c = 0; c < sections.Count; c++)
			{
				Section sec = (Section)sections[ c ];
				if ( sec is DevelopmentSection )
				{
					DevelopmentSection dev = (DevelopmentSection)sec;
					if ( dev.IsDevelopment() )
						Console.WriteLine( "  development section: " + sec.Name );
					else
						Console.WriteLine( "  common section: " + sec.Name );
					Console.WriteLine( "    with " + sec.GetElementCount() + " graph segments" );
					Console.WriteLine( "    availability is " + dev.IsAvailable() );
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Pairs a graph vertex with the moving object at that place. Values are stored boxed in the
	/// work dictionary, which is why UpdateGraphics type-tests them with "is".
	/// </summary>
	public struct SimVertexInfo
	{
		public Vertex TheVertex;
		public MovingObject TheLocation;

		public SimVertexInfo( Vertex vx, MovingObject loc )
		{
			TheVertex = vx;
			TheLocation = loc;
		}
	}
}
