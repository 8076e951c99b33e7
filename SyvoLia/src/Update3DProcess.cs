using System;
using System.Collections;
using System.Collections.Generic;
using log4net;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// The process that categorizes all the updates that shall be sent to
	/// the 3d engine. Therefore all the updateable objects must be added here.
	/// </summary>
	public class Update3DProcess : CProcess
	{
		List<I3DEngine> Engines;
		private double updateInterval = 1.0;
		/// <summary>
		/// Holds each object once; AddObject ignores duplicates.
		/// </summary>
		private ArrayList UpdateObjects = new ArrayList();
		// used to enable/disable the Body method (wait until update is enabled)
		private bool enabled = true;
		private COrderList olWait = new COrderList();

		/// <summary>
		/// Contructor
		/// </summary>
		/// <param name="engine">The 3D engine. MUSTN'T be null</param>
		public Update3DProcess(I3DEngine engine)
			: base (false)
		{
			if (engine == null)
			{
				throw new Exception("3D engine cannot be null!");
			}
			Engines = new List<I3DEngine>();
			Engines.Add(engine);
		}

		public override void Body()
		{
			// shall only terminate when the simulator is finished
			bool terminate = false;
			while (!terminate)
			{
				if (Enabled)
				{
					SendUpdates();
				}
				// Terminated is checked after each send, so one last update still goes out when
				// the simulation ends.
				if (!(terminate = Terminated))
				{
					if (!Enabled)
					{
						// Parked until Enabled is set to true, which calls Order on this list.
						olWait.Wait(this);
					}
					else
					{
						Hold(updateInterval);
						// we need to check if Enabled was set to true while in the Hold Method.
						// this we do in order to prevent overlapping of events
						if (Enabled)
						{
							// make sure we always output the first events at the beginning of the sim
							Hold(0);
						}
					}
				}
			}
		}

		/// <summary>
		/// Add an updateable object to the list of objects that shuold be updated.
		/// Each of these must return it's updates in the call of their GetUpdateEvents method.
		/// </summary>
		/// <param name="obj">the object to add</param>
		public void AddObject(I3DObject obj)
		{
			int index = UpdateObjects.IndexOf(obj);
			if (index < 0)
			{
				UpdateObjects.Add(obj);
			}
		}

		public void Reset()
		{
			// Only the objects are cleared; engines stay registered.
			UpdateObjects.Clear();
		}

		public void Add3DEngine(I3DEngine engine)
		{
			if (engine != null)
			{
				Engines.Add(engine);
			}
		}

		/// <summary>
		/// Is called when the Body method is called. This is the basic method for this class.
		/// It collects all the update events from the updateable objects and sends them to the 3d engine.
		/// </summary>
		private void SendUpdates()
		{
			List<SimEvent> updateEvents = new List<SimEvent>();

			foreach (I3DObject obj in UpdateObjects)
			{
				List<SimEvent> objectEvent = obj.GetUpdateEvents();
				if (objectEvent != null)
				{
					for (int i = 0; i < objectEvent.Count; i++)
					{
						updateEvents.Add(objectEvent[i]);
					}
				}
			}
			for (int i = 0; i < Engines.Count; i++)
			{
				// Every engine gets the same event list.
				Engines[i].UpdateGraphics(updateEvents);
			}
		}

		/// <summary>
		/// Gets and sets the update interval. The value must be above 0!
		/// </summary>
		public double UpdateInterval
		{
			get
			{
				return updateInterval;
			}
			set
			{
				if (value <= 0.0)
				{
					throw new Exception("The time between updates must be above 0!");
				}
				updateInterval = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				if (value)
				{
					olWait.Order();
				}
				enabled = value;
			}
		}
	}
}
