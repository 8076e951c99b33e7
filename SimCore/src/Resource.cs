namespace SimCore
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Shared facility with a limited number of places. Callers in usingResource hold a place;
	/// callers in waiting4Resource are parked until one frees.
	/// </summary>
	public class Resource
	{
		public enum StateEnum
		{
			Up,
			Down,
			rsTakeDown,
			Wait,
			Work,
			rsOn,
			Normal
		};
		private StateEnum state;
		private double TimeUp;
		private double TimeAccumulated;
		public double lastUseTime = -1.0;

		/// <summary>
		/// Pairs a process with its hold time. While the resource is down, TimeUntilActive keeps
		/// the time still left.
		/// </summary>
		private class ResourceStructure
		{
			public CProcess p;
			public double TimeUntilActive;
		};
		private List<ResourceStructure> usingResource = new List<ResourceStructure>();
		private List<ResourceStructure> waiting4Resource = new List<ResourceStructure>();
		private int capacity = 1;

		public Resource(int capacity)
		{
			this.Capacity = capacity;
		}
		/// <summary>
		/// Obtain the resource.
		/// </summary>
		/// <param name="time">The amount of time to wait to after obtain the resource. 
		/// If you call several times, time is counted from the last wait, which means
		/// that the wait is delta(time) and not absolute.
		/// For instance, call Use(10); Use(20); results in a Use(30).</param>
		public void Use(CProcess p, double time)
		{
			this.lastUseTime = Scheduler.scheduler().CurrentTime();

			ResourceStructure rs = new ResourceStructure();
			rs.p = p;
			rs.TimeUntilActive = time;
			// && binds tighter than ||, so a Down resource always queues the caller whatever the
			// capacity. A capacity of 0 or less never queues on count.
			if (capacity > 0 && usingResource.Count >= capacity || this.state == StateEnum.Down)
			{
				HoldEntity(rs);
			}
			else
			{
				if (this.state == StateEnum.Up)
				{
					this.usingResource.Add(rs);
				}
			}

			// Once queued and later activated, the caller holds its full time starting from that
			// activation.
			p.Hold(rs.TimeUntilActive);

			// If the entity was on hold, it came active here with no books
			// so we release it. 
			this.FreeResource(rs);
		}

		public void TakeDown()
		{
			//Deactivate all the processes using the resource.
			if (state == StateEnum.Down)
			{
				return;
			}

			ResourceStructure rs = null;
			double currentT = Scheduler.scheduler().CurrentTime();
			for (int i = 0; i < this.usingResource.Count; i++)
			{
				rs = this.usingResource[i];
				// Saves the time left so BringUp can resume it. Example: wakeup 50 at time 30
				// stores 20.
				rs.TimeUntilActive = rs.p.wakeupTime - currentT;
				rs.p.Cancel();
			}

			this.state = StateEnum.Down;

			// Adds only the span since the last BringUp or ResetRunning, so Down time is never
			// counted.
			this.TimeAccumulated += currentT - this.TimeUp;
		}

		public void BringUp()
		{
			//Reactivate all the processes using the resource.
			if (this.state == StateEnum.Up)
			{
				// Returning early keeps TimeUp from being reset and the users from being activated
				// twice.
				return;
			}

			ResourceStructure rs = null;

			for (int i = 0; i < this.usingResource.Count; i++)
			{
				rs = this.usingResource[i];
				rs.p.ActivateDelay(rs.TimeUntilActive);
				// Clearing it means a later TakeDown keeps no stale figure and recomputes it from
				// wakeupTime.
				rs.TimeUntilActive = 0;
			}

			// If capacity is not full, release resources for other processes to use.
			if (capacity <= 0 || usingResource.Count < capacity)
				FreeResource(null);

			this.state = StateEnum.Up;
			this.TimeUp = Scheduler.scheduler().CurrentTime();
		}

		/// <summary>
		/// The caller stays in the queue only while cancelled. Once FreeResource activates it, it
		/// removes itself here.
		/// </summary>
		private void HoldEntity(ResourceStructure rs)
		{
			// Don't create processes to wait for resource to be released.
			// Pass on the resource data structure (CProcess, time) and put it
			// on the resource queue that we keep internally.
			this.waiting4Resource.Add(rs);

			rs.p.Cancel(); // This will cause the process to hold. 
			// Upon activation, remove myself from the queue of hold requests.
			waiting4Resource.RemoveAt(waiting4Resource.IndexOf(rs));
		}

		private void FreeResource(ResourceStructure rs)
		{
			int firstResource;

			if (rs != null)
			{
				// rs must be in usingResource. IndexOf gives -1 otherwise, and RemoveAt then
				// throws.
				firstResource = usingResource.IndexOf(rs);
				usingResource.RemoveAt(firstResource);
			}

			int notActive = waiting4Resource.Count;
			int i = 0;
			// Entries stay in waiting4Resource until they resume, so one already admitted by an
			// earlier release is skipped instead of being admitted twice.
			while ((capacity <= 0 || usingResource.Count < capacity) && notActive > 0)
			{
				if (!usingResource.Contains(waiting4Resource[i]))
				{
					usingResource.Add(waiting4Resource[i]);

					waiting4Resource[i].p.Activate();
				}
				notActive -= 1;
				i++;
			}
		}

		public void ReleaseAll(bool abort)
		{
			ResourceStructure rs = null;
			for (int i = 0; i < waiting4Resource.Count; i++)
			{
				rs = waiting4Resource[i];
				
				if (!abort)
				{
					rs.TimeUntilActive = 0.0;
				}
				else
				{
					// Steps i back so the entry that shifts into this slot is still visited.
					waiting4Resource.RemoveAt(i--);
					rs.p.terminate();
				}

			}

			for (int i = 0; i < usingResource.Count; i++)
			{
				rs = usingResource[i];
				if (!abort)
				{
					if (rs.p.idle())
					{
						rs.p.Activate();
					}
					else
					{
						rs.p.ReActivate();
					}
				}
				else
				{
					usingResource.RemoveAt(i--);
					rs.p.terminate();
				}
			}
		}

		public void Remove(CProcess p2Release)
		{
			//Look if the process is waiting in the list
			ResourceStructure rs = null;
			for (int i = 0; i < this.waiting4Resource.Count; i++)
			{
				rs = this.waiting4Resource[i];
				if (rs.p == p2Release)
				{
					// A queued entry is dropped here, but its process is not activated.
					this.waiting4Resource.RemoveAt(i);
					return;
				}
			}
			//Look if the process is already using the resource
			for (int i = 0; i < this.usingResource.Count; i++)
			{
				rs = this.usingResource[i];
				if (rs.p == p2Release)
				{
					this.FreeResource(rs);
					return;
				}
			}
		}
		/// <summary>
		/// Move the process
		/// </summary>
		/// <param name="p"></param>
		/// <param name="newTime"></param>
		public void SetNewTime(CProcess p, double newTime)
		{
			if (newTime < 0)
			{
				throw new Exception("New time for a process using a resource cannot be below 0!");
			}
			ResourceStructure rs = null;
			//Look if the process is already using the resource
			for (int i = 0; i < this.usingResource.Count; i++)
			{
				rs = this.usingResource[i];
				if (rs.p == p)
				{
					rs.TimeUntilActive = newTime;
					rs.p.ReActivateDelay(newTime);
					return;
				}
			}
			//Look if the process is waiting in the list
			for (int i = 0; i < this.waiting4Resource.Count; i++)
			{
				rs = this.waiting4Resource[i];
				if (rs.p == p)
				{
					// A queued process keeps its place in the queue and holds the new time once admitted.
					rs.TimeUntilActive = newTime;
					return;
				}
			}
		}

		/// <summary>
		/// Return how long the process in the queue will have to wait before being pulled.
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public double TimeLeft(CProcess p)
		{
			ResourceStructure rs = null;
			double currentT = CGlobal.SimulatedTime;
			for (int i = 0; i < this.usingResource.Count; i++)
			{
				rs = this.usingResource[i];
				if (rs.p == p)
				{
					// Both lists compute the same way, so a queued process also gets wakeupTime
					// minus now.
					return rs.p.wakeupTime - currentT;
				}
			}
			//Look if the process is waiting in the list
			for (int i = 0; i < this.waiting4Resource.Count; i++)
			{
				rs = this.waiting4Resource[i];
				if (rs.p == p)
				{
					return rs.p.wakeupTime - currentT;
				}
			}
			// Zero also stands for a process that appears in neither list.
			return 0;
		}
		/// <summary>
		/// Returns the state of the resource (Up/Down)
		/// </summary>
		public StateEnum State
		{
			get
			{
				return this.state;
			}
		}
		/// <summary>
		/// Capacity of the resource. If the resource is down and users are still using the
		/// resource, capacity may exceed the current usage levels temporarily so if you
		/// set the capacity =< 0 when the resource is down, expect the resource usage level
		/// to lag behind the capacity.
		/// </summary>
		public int Capacity 
		{
			get 
			{
				return this.capacity;
			}
			set 
			{
				// Allowed values are -1 and anything 0 or above. Other negatives throw.
				if(!(value >= 0 || value == -1))
				{
					throw new Exception("Capacity for a resource must be -1 or euqal or above 0");
				}

				// Only a raise from a nonzero capacity while Up wakes waiters, and this happens
				// after the new value is stored.
				if( this.capacity != 0 && this.capacity < value && this.state == StateEnum.Up)
				{
					this.capacity = value;
					//Then let's information other processes may be using the resources and waiting.
					for(int i = value; i > this.usingResource.Count; i--)
					{
						this.FreeResource(null);
					}
				}
				this.capacity = value;
			}
		}
		/// <summary>
		/// Returns the current waiting count
		/// </summary>
		public int WaitingCount
		{
			get
			{
				return this.waiting4Resource.Count;
			}
		}
		/// <summary>
		/// Returns the current usage count
		/// </summary>
		public int Current
		{
			get
			{
				return this.usingResource.Count;
			}
		}

		/// <summary>
		/// Returns the accumulated time since last reset.
		/// </summary>
		public double TimeRunningSinceLastReset
		{
			get
			{
				if(this.state == StateEnum.Up)
				{
					// While Up, adds the running span. Example: 100 accumulated, up since 40, now
					// 70 gives 130.
					return this.TimeAccumulated + (Scheduler.scheduler().CurrentTime() - this.TimeUp);
				}
				return this.TimeAccumulated;
			}
		}
		/// <summary>
		/// Reset the time accumulated.
		/// </summary>
		public void ResetRunning()
		{
			this.TimeUp = Scheduler.scheduler().CurrentTime();
			this.TimeAccumulated = 0;
		}
	}
}
