namespace SimCore
{

   using System;
   using System.Collections.Generic;
   using System.Runtime.Serialization;

   using log4net.Util;

   #region CProcess Class
   /// <summary>
   /// Represents the base class for processes.
   /// CProcess inherits CThread and therefore represents a thread
   /// impersonating the simulator scheduler.
   /// </summary>
   public abstract class CProcess : CThread, ISerializable
   {
      /// <summary>
      /// The current process
      /// </summary>
      public static CProcess Current = null;

      /// <summary>
      /// Set to this to chagne the wakeup time
      /// </summary>
      public static double Never = -1;

      /// <summary>
      /// Never (-1) means the process is not scheduled. idle() compares this value against the
      /// current simulated time.
      /// </summary>
      internal double wakeupTime; // time of wakeup

      /// <summary>
      /// Called when the paused state of the simulation changes.
      /// </summary>
      /// <param name="paused"></param>
      public delegate void PausedChangedDelegate(bool paused);
      /// <summary>
      /// Called by the Paused setter only when the value actually changes and EnableEvents is true.
      /// </summary>
      public static PausedChangedDelegate PausedChangedCallback = null;

      /// <summary>
      /// Indicates wether the paused changed event is enabled or disabled
      /// </summary>
      public static bool EnableEvents = true;
      /// <summary>
      /// Indicates wether simulation is paused
      /// </summary>
      protected static bool paused = false;

      /// <summary>
      /// Priority of this process
      /// </summary>
      public byte Priority = 128;

      /// <summary>
      /// This property is reused from Sim++. It indicates if a process has "ended" its life. All new processes
      /// should set this to 'true' when they end to prevent them from being rescheduled.
      /// </summary>
      public bool Terminated { get; private set; }

      /// <summary>
      /// Cleared by every Activate variant, and set again by unschedule, terminate and
      /// terminateWithoutScheduling.
      /// </summary>
      private bool Passivated; // true passivated, not in simulator event queue
      
      /// <summary>
      /// Recorded by schedule() just before Current is replaced.
      /// </summary>
      public static CProcess Last = null; //  last process that hold the scheduler
      public static double LastWakeup = 0;
      static log4net.ILog _logger = log4net.LogManager.GetLogger(typeof(CProcess));
      #region Constructors

      public abstract override void Body();


      /// <summary>
      /// This constructor takes a boolean value 'createThread'.  If true, the
      /// thread is created when the object is created.  A new process is initially
      /// passivated and is not scheduled for execution.
      /// </summary>
      /// <param name="createThread">Create thread or not</param>
      protected CProcess()
         : base(true)
      {
         wakeupTime = Never;
         Terminated = false;
         Passivated = true;
      }

      /// <summary>
      /// base(true, createThread) means the thread is created only when createThread is true.
      /// Without a thread the process begins Terminated, so Activate ignores it until UnTerminate
      /// or Init runs.
      /// </summary>
      protected CProcess(bool createThread)
         : base(true, createThread)
      {
         wakeupTime = Never;
         Terminated = (!createThread);
         Passivated = true;
      }

      protected CProcess(ulong stackSize)
         : base(stackSize)
      {
         wakeupTime = Never;
         Terminated = false;
         Passivated = true;
      }

      /// <summary>
      /// Deserialization constructor.
      /// </summary>
      /// <param name="info"></param>
      /// <param name="context"></param>
      protected CProcess(SerializationInfo info, StreamingContext context)
         : base(false, false)
      {
         // Deserialized processes have no thread (base(false, false)) and start Terminated.
         Terminated = true;
         wakeupTime = Never;
      }

      //--------------------------------
      // Method:		GetObjectData
      // Purpose:		To serialize the data of this object.
      //--------------------------------
      /// <summary>
      /// Serialize this class
      /// </summary>
      /// <param name="info">Fields to serialize</param>
      /// <param name="context">Streaming context</param>
      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
      }

      #endregion

      #region Member functions
      /// <summary>
      /// Puts the current process to sleep awating some other event.
      /// Program execution is paused at this point, and resumed when unblocked
      /// into the ReadyQueue.
      /// </summary>
      public void Hold(double t)
      {
         if (checkTime(t))
         {
            // Also allowed when Current is null, so the first process can hold before the
            // scheduler has chosen anyone.
            if (this == Current || Current == null)
            {
               // Resetting wakeupTime first makes idle() true, so ActivateDelay does not reject
               // the process as already scheduled.
               this.wakeupTime = Never;
               ActivateDelay(t);
               // Suspend picks the next process from the ready queue. That process may be this one
               // again if its wakeup is earliest.
               Suspend();
            }
            else
            {
               Console.WriteLine("WARNING:CProcess::Hold - can only be applied to active object.");
            }
         }
         else
         {
            Console.WriteLine("WARNING:CProcess::Hold - time " + t + " invalid.");
         }
      }

      /// <summary>
      /// Returns a pointer to the next ReadyQueue process. This is useful
      /// when using the ReadyQueue priority function CProcess::higher.
      /// </summary>
      /// <returns></returns>
      public CProcess GetNextProcess()
      {
         if (idle())
         {
            return null;
         }

         return CGlobal.ReadyQueue.getNext(this);
      }

      #region ReActivate

      public virtual void Activate()
      {
         Scheduler.scheduler().PreparePeriodicUpdate();

         if (Terminated)
         {
            return;
         }

         if (!idle())
         {
            return;
         }

         // A process whose Body has finished (dead) gets a fresh thread here, reusing ThreadName.
         if (_data == null || _data.dead)
         {
            // Recreating the CThread (the sub-thread that every CProcess has)
            Init(true, ThreadName);
         }

         Passivated = false;
         // Waking at the current time puts the process ahead of anything scheduled later.
         wakeupTime = CurrentTime();
         CGlobal.ReadyQueue.Insert(this);

         Scheduler.scheduler().ContinueSync();
      }

      public void ActivateBefore(ref CProcess p)
      {
         if (Terminated)
         {
            return;
         }

         if (!idle())
         {
            return;
         }

         Passivated = false;

         // The process takes its neighbour's wakeup time only if the insert succeeded. On failure,
         // Passivated remains false while wakeupTime stays unchanged.
         if (CGlobal.ReadyQueue.InsertBefore(this, p))
         {
            wakeupTime = p.wakeupTime;
         }
         else
         {
            Console.WriteLine("WARNING:ActivateBefore failed because 'before' process is not scheduled");
         }
      }

      public void ActivateAfter(ref CProcess p)
      {
         if (Terminated)
         {
            return;
         }

         if (!idle())
         {
            return;
         }

         Passivated = false;

         if (CGlobal.ReadyQueue.InsertAfter(this, p))
         {
            wakeupTime = p.wakeupTime;
         }
         else
         {
            Console.WriteLine("WARNING:ActivateAfter failed because 'after' process is not scheduled");
         }
      }

      public void ActivateAt(double AtTime)
      {
         // Times in the past are silently ignored.
         if (AtTime < CurrentTime())
         {
            return;
         }

         if (Terminated)
         {
            return;
         }

         if (!idle())
         {
            return;
         }

         Passivated = false;
         wakeupTime = AtTime;
         CGlobal.ReadyQueue.Insert(this);
      }

      /// <summary>
      /// Schedules a process for execution in a given time from now.
      /// </summary>
      /// <param name="Delay"></param>
      public void ActivateDelay(double Delay)
      {
         if (checkTime(Delay))
         {
            if (Terminated)
            {
               return;
            }

            if (!idle())
            {
               return;
            }

            Passivated = false;
            // Example: SimulatedTime 100 and Delay 25 give a wakeup at 125. A Delay of 0 means it
            // runs again at the current time.
            wakeupTime = CGlobal.SimulatedTime + Delay;

            CGlobal.ReadyQueue.Insert(this);
         }
      }

      #endregion   

      #region ReActivate

      public void ReActivate()
      {
         if (Terminated)
         {
            return;
         }

         // The process must be unscheduled first, because every Activate variant returns early
         // when the process is not idle().
         unschedule();
         Activate();

         // When the process re-activates itself, it has to yield. Otherwise it would keep running
         // although it is now queued.
         if (this == Current)
         {
            Suspend();
         }
      }

      public void ReActivateBefore(ref CProcess p)
      {
         if (Terminated)
         {
            return;
         }

         unschedule();
         ActivateBefore(ref p);

         if (this == Current)
         {
            Suspend();
         }
      }

      public void ReActivateAfter(ref CProcess p)
      {
         if (Terminated)
         {
            return;
         }

         unschedule();
         ActivateAfter(ref p);

         if (this == Current)
         {
            Suspend();
         }
      }

      public void ReActivateAt(double AtTime)
      {
         if (Terminated)
         {
            return;
         }

         unschedule();
         ActivateAt(AtTime);

         if (this == Current)
         {
            Suspend();
         }
      }

      public void ReActivateDelay(double Delay)
      {
         if (Terminated)
         {
            return;
         }

         // The timer is stopped and restarted around the reschedule so that resource time
         // accounting covers the change.
         Scheduler.scheduler().PreparePeriodicUpdate(); // update resource times for disruption simulation

         Scheduler.scheduler().StopTimer(false);

         unschedule();
         ActivateDelay(Delay);

         Scheduler.scheduler().UpdateTime(false); // Update resource contribution time

         Scheduler.scheduler().StartTimer();

         if (this == Current)
         {
            Suspend();
         }
      }

      #endregion  

      public void Cancel()
      {
         if (!idle())
         {
            unschedule();
            if (this == Current)
            {
               Suspend();
            }
         }
      }

      public virtual void terminate()
      {
         if (this.Terminated == false)
         {
            // The current process is not in the ready queue, because schedule() removed it. Only
            // other processes need removing.
            if (this != Current)
            {
               unschedule();
            }
            Terminated = Passivated = true;
            wakeupTime = Never;

            // When the running process terminates itself, it first hands control to the next
            // process. Only after that is its own thread torn down.
            if (this == Current)
            {
               schedule();
            }

            terminateThread(true);
         }
      }

      /// <summary>
      /// Unlike terminate, this leaves any existing ready-queue entry in place and does not pass
      /// control to another process.
      /// </summary>
      public virtual void terminateWithoutScheduling()
      {
         if (this.Terminated == false)
         {
            Terminated = Passivated = true;
            wakeupTime = Never;
            terminateThread(true);
         }
      }

      /// <summary>
      /// This function returns true if a process is not scheduled, false otherwise.
      /// </summary>
      /// <returns></returns>
      public bool idle()
      {
         // A process counts as scheduled when wakeupTime >= now. Never (-1) is always in the past,
         // so such a process is idle.
         return (wakeupTime >= CurrentTime()) ? false : true;
      }

      /// <summary>
      ///  Returns the current time. 
      /// </summary>
      /// <returns></returns>
      public static double CurrentTime()
      {
         return CGlobal.SimulatedTime;
      }

      /// <summary>
      /// Return wakeuptime of this process
      /// </summary>
      public double WakeupTime
      {
         get { return this.wakeupTime; }
      }

      public bool passivated()
      {
         return Passivated;
      }

      /// <summary>
      /// Get out of termination.
      /// </summary>
      public void UnTerminate()
      {
         if (Terminated == false)
         {
            // Already live
            return;
         }

         // Untermination requires that the old thread has finished. Init would register a second
         // thread for the same object.
         if (_data != null && _data.dead == false)
         {
            // Thread is still alive
            // cannot terminate thread
            return;
         }

         Terminated = false;
         Init(true, "");
      }

      /// <summary>
      /// Returns the current process. 
      /// </summary>
      /// <returns></returns>
      public static CProcess current()
      {
         return Current;
      }

      public virtual void Reset()
      {
         // Override this if you like to perform something when process object are reset.
      }

      #endregion

      #region Protection methods

      protected internal static bool Paused
      {
         get
         {
            return paused;
         }
         set
         {
            // Reading oldPaused before assigning is what allows the callback to fire only when the
            // value changes.
            bool oldPaused = paused;

            paused = value;

            if ((value != oldPaused) && EnableEvents && PausedChangedCallback != null)
            {
               PausedChangedCallback(value);
            }
         }
      }

      /// <summary>
      /// This function sets the wakup time of a process.
      /// </summary>
      /// <param name="time"></param>
      protected void set_evtime(double time)
      {
         if (!idle())
         {
            if (time >= CurrentTime())
            {
               wakeupTime = time;
            }
            else
            {
               Console.WriteLine("WARNING:CProcess::set_evtime - time " + time + " invalid");
            }
         }
         else
         {
            Console.WriteLine("WARNING:CProcess::set_evtime called for idle process.");
         }
      }

      /// <summary>
      /// Give Up the processor.
      /// </summary>
      /// <returns></returns>
      public override void Suspend()
      {
         // schedule() returns false when this process was picked again as Current. In that case it
         // keeps running instead of blocking.
         if (schedule())
         {
            base.Suspend();
         }
      }

      /// <summary>
      /// Unschedule process
      /// </summary>
      protected void unschedule()
      {
         if (!idle())
         {
            // Current has already been removed from the queue by schedule(), so removing it again
            // is skipped.
            if (this != Current)
            {
               CGlobal.ReadyQueue.Remove(this);
            }
            wakeupTime = Never;
            Passivated = true;
         }
      }

      protected void Passivate()
      {
         // Only the running, scheduled process can passivate itself.
         if (!Passivated && this == Current)
         {
            Cancel();
         }
      }
      #endregion

      #region Private methods

      protected internal bool schedule()
      {
         // As start simulation or init, wait on this semaphor until the simulation runs or the thread is at the end.
         if (Scheduler.simulationRunning())
         {
            bool retValue;
            bool foundSync;

            // The loop repeats until SynchronizeWithPace reports success. Each pass removes
            // another process from the ready queue.
            do
            {
               retValue = true;

               Last = Current;
               LastWakeup = Scheduler.scheduler().CurrentTime();

               // Try to get the process after chosen to be running and the pace is checked afterwards.
               Current = CGlobal.ReadyQueue.RemoveProcess();

               // There's no current running process, exit
               if (Current == null)
               {
                  // Exit does nothing. An empty queue just returns true, which makes the caller
                  // suspend.
                  CThread.Exit(0);

                  return true;
               }

               // While running at a fixed pace, simulation process is always synced with system time (as multiply with a factor).
               foundSync = Scheduler.scheduler().SynchronizeWithPace(this, Current.wakeupTime - CGlobal.SimulatedTime);

               if (Current == null)
               {
                  Console.WriteLine("ERROR! The current thread is null after waiting!");

                  return true;
               }

            }
            while (foundSync == false);

            // A negative wakeup means the dequeued process was unscheduled. In that case the
            // simulated clock is left unchanged.
            if (Current.wakeupTime < 0)
            {
               // Simulation has stopped
               Console.WriteLine("WARNING:Scheduler Error: CProcess wakeupTime " + Current.wakeupTime + " invalid.");
            }
            else
            {
               // An invariant here is that Current->wakeupTime >= CurrentTime()
               CGlobal.SimulatedTime = Current.wakeupTime;
            }


            // Here we check wheather we are the process which is running. If so there's no need to suspend
            // ourself and we (the current process) returns false.
            if (Current != this)
            {
               if (Current != null)
               {
                  // Wakes the chosen process. The caller then blocks in base.Suspend, so only one
                  // simulated thread runs at a time.
                  Current.Resume();
               }
            }
            else
            {
               // No need to wake up the processes
               retValue = false;
            }

            return retValue;
         }
         else
         {
            _logger.InfoFormat("Simulator going into pause mode");
            // When the simulation is not running, the caller still suspends (it returns true), and
            // the simulator is marked paused.
            Paused = true;
         }

         return true;
      }

      /// <summary>
      /// Check the queue before inserting new processes.
      /// </summary>
      /// <returns></returns>
      private bool checkTime(double time)
      {
         // Zero is a valid delay and only negative times are rejected.
         if (time >= 0)
         {
            return true;
         }
         return false;
      }

      #endregion

      public override void Resume()
      {
         // The very first Resume, when no process is current, makes this process current at the
         // present time.
         if (Current == null)
         {
            Current = this;
            wakeupTime = CGlobal.SimulatedTime;
         }

         if (!Terminated)
            base.Resume();
      }

      /// <summary>
      /// Blocks or wakes the thread directly, bypassing schedule() and the ready queue.
      /// </summary>
      public void SuspendNow()
      {
         base.Suspend();
      }

      public void ResumeNow()
      {
         base.Resume();
      }
   }

   #endregion
}
