using System;
using System.Collections;
using Animation;
using Transport;
using PelviNor;
using SyvoLia.Baseclasses;

namespace Extensions
{
	/// <summary>
	/// Animation extension providing the transport animation
	/// </summary>
	public class TransportOperator : TimeManager
	{
		public ArrayList Movables;

		private SceneGraph sceneGraph;
		private AsyncTimer manager;
		private bool initialised;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="sceneGraph">Scene graph to find moving scene entities from</param>
		public TransportOperator(SceneGraph sceneGraph)
		{
			this.sceneGraph = sceneGraph;
			Movables = new ArrayList();
			// The timer calls back into this object. The value 40 is its update interval, which
			// SetUpdateInterval can change.
			manager = new AsyncTimer(40, this);
			SetAnimationSpeed(100);
		}
		
		/// <summary>
		/// Initializes the drawables list
		/// </summary>
		public void Open()
		{
			// Only MovingObject entries are wrapped. Each is aligned once here and not again on
			// later ticks.
			ArrayList obs = sceneGraph.GetObjects();
			Movables.Clear();
			
			for (int i=0; i<obs.Count; i++)
			{
				if (obs[i] is MovingObject)
				{
					Movable movable = new Movable((MovingObject)obs[i]);
					movable.Align();
					Movables.Add(movable);
				}
			}
			
			initialised = true;
			Console.WriteLine("Transport animation opened");
		}

		/// <summary>
		/// Marks the animation as no longer initialised
		/// </summary>
		public void Close()
		{
			initialised = false;
			Console.WriteLine("Transport animation closed");
		}

		/// <summary>
		/// Start the rendering (unused)
		/// </summary>
		public void Start()
		{
			Console.WriteLine("Transport animation started");
		}

		/// <summary>
		/// Stop the rendering (unused)
		/// </summary>
		public void Stop()
		{
			Console.WriteLine("Transport animation stopped");
		}

		/// <summary>
		/// Switches between start and stop
		/// </summary>
		public void ToggleAnimation()
		{
			if (manager.IsRunning())
				Stop();
			else
			{
				// Open runs lazily on the first start. Calling Open again after Close rebuilds
				// the Movables list from the scene graph.
				if (!initialised)
					Open();

				Start();
			}

			// The timer is toggled after Open, so it never fires before the Movables are built.
			manager.ToggleTimer();
		}

		/// <summary>
		/// Sets animation speed
		/// </summary>
		/// <param name="modifier">Modifer to animation speed</param>
		public void SetAnimationSpeed(int modifier)
		{
			manager.SetRelativeSpeed(modifier);
		}

		/// <summary>
		/// Sets the check interval
		/// </summary>
		/// <param name="interval">Update interval of the timer</param>
		public void SetUpdateInterval(int interval)
		{
			manager.SetUpdateInterval(interval);
		}

		/// <summary>
		/// Trigger movement
		/// </summary>
		public void Trigger(int dist)
		{
			// The count is taken once, so Movables added during a tick are not moved until the
			// next one.
			int size = Movables.Count;

			for (int i=0; i<size; i++)
				((Movable)Movables[i]).Wander(dist);
		}

		public void Release()
		{
		}
	}
}
