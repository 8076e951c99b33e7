namespace SimCore
{

   using System;
   using System.Collections.Generic;
   using System.Text;
   using System.Threading;

   //**************************************************************
   //
   //    File:     CThread.cs
   //
   //    Functions:  - CThread
   //                - Init
   //                - Suspend
   //                - Resume
   //                - Body
   //                - Current_Thread
   //                - Identity
   //                - Self
   //                - Exit
   //                - mainResume
   //                - Initialize
   //                - print
   //                - printAll
   //                - SetName
   //                - TerminateAll
   //                - Execute
   //                - terminateThread
   //                - Add
   //                - Remove
   //
   //**************************************************************

   #region CThread Class
   /// <summary>
   /// This class encapsulates a running thread, including suspend and resume
   /// operations.  
   /// </summary>
   [Serializable]
   public class CThread : System.Runtime.Serialization.ISerializable
   {
      /// <summary>
      /// Not used by any code in this class; the stackSize constructor ignores its argument as
      /// well.
      /// </summary>
      public const int SIZE = 1000;

      /// <summary>
      /// Same Thread object as _data.thrHandle; both are assigned together in Init and in the
      /// stackSize constructor.
      /// </summary>
      protected Thread thread_key;
      protected ThreadData _data;

      /// <summary>
      /// Guards the static 'list' map and is shared by Add, Remove, Self and TerminateAll.
      /// </summary>
      private static object LockObject = new object();
      /// <summary>
      /// Feeds automatic "SubThread" names. It is incremented without the lock, so two threads
      /// constructing at once can end up with the same name.
      /// </summary>
      private static int NextID = 1;

      public static int nr = 1;
      public string ThreadName = "";
      
      //**************************************************************
      // class CThread
      //**************************************************************
      // Initializes a new thread instance.

      //--------------------------------------------
      // Serialization methods
      //--------------------------------------------
      protected CThread(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      {
         // Only the name is restored. No OS thread is created and nothing is added to 'list', so
         // the instance is inert until Init runs.
         ThreadName = info.GetString("thName");
      }

      //--------------------------------
      // Method:		GetObjectData
      // Purpose:		To serialize the data of this object.
      //--------------------------------
      public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      {
         info.AddValue("thName", ThreadName);
      }

      
      //**************************************************************
      // Static members.
      // 
      // These functions maintain a list of all threads in the
      // shared 'list' attribute. Access to the list is synchronized
      // through LockObject.
      //**************************************************************

      protected void Init(bool createThread, string Name)
      {
         thread_key = null;
         _data = new ThreadData();

         // An empty name receives a generated one. Note that this local Name is not stored in
         // ThreadName or on the Thread.
         if (Name.Length == 0)
         {
            Name = "SubThread" + NextID.ToString();
            NextID++;
         }

         // A new thread runs Execute, which blocks on the semaphore at once, so Body does not
         // start until Resume is called. Otherwise the calling thread itself is wrapped, as
         // Initialize does for the main thread.
         if (createThread)
         {
            _data.thrHandle = new Thread(new ThreadStart(this.Execute));
            _data.thrHandle.Priority = _data._prio;
            thread_key = _data.thrHandle;
            thread_key.Start();
         }
         else
         {
            _data.thrHandle = Thread.CurrentThread;
            thread_key = _data.thrHandle;
         }

         // Registration is keyed by ManagedThreadId. Dictionary.Add throws if this id is already
         // registered, for example when Init runs twice on a thread that has not been removed.
         Add(this);
      }

      //**************************************************************
      // CThread Constructors
      // 
      // These all create a thread and add it to the shared list of 
      // threads.  Creation must be synchronized to avoid having threads
      // trying to add themselves to or remove from the thread list while
      // another thread is being created.  This is done in the Add() and 
      // Remove() functions.
      //
      //**************************************************************

      protected CThread(bool createThread, bool CreateSimThread)
      {
         // When CreateSimThread is false, Init is not called. _data and thread_key stay null and
         // the instance is not added to 'list'.
         if (CreateSimThread)
         {
            // Init does not increment NextID for a non-empty name, so the increment here is what
            // advances the counter.
            Init(createThread, "SubThread" + NextID.ToString());
            NextID++;
         }
      }

      protected CThread(bool createThread)
      {
         Init(createThread, "SubThread" + NextID.ToString());
         NextID++;
      }

      protected CThread(bool createThread, string Name)      
      {
         Init(createThread, Name);
      }

      /// <summary>
      /// This duplicates Init(true, ...) without naming. The stack size argument is not passed to
      /// the Thread.
      /// </summary>
      protected CThread(ulong stackSize)
      {
         thread_key = null;
         _data = new ThreadData();

         _data.thrHandle = new Thread(new ThreadStart(this.Execute));
         _data.thrHandle.Priority = _data._prio;
         thread_key = _data.thrHandle;
         thread_key.Start();

         Add(this);
      }

      //**************************************************************
      // CThread::Suspend
      //**************************************************************
      // Suspends the current thread.

      public virtual void Suspend()
      {
         if (!_data.dead)
         {
            // Only the thread that owns this instance blocks. When another thread calls Suspend on
            // this instance, the call returns without waiting.
            CThread pThread = Self();

            if (pThread == this)
            {

               // The thread suspends itself on its semaphore, Sem.
               _data.sem.WaitOne();

               // When resumed, the thread checks to see if Cthread::terminateThread()  
               // marked it as dead to terminate it.
               if (_data.dead)
               {
                  // A thread woken only to die removes itself from 'list' here, through the self
                  // branch of terminateThread.
                  this.terminateThread(false);
                  _data.thrHandle.Abort();
               }

            }
         }
         else // if thread is dead
         {
            // Thread.Abort is not supported outside .NET Framework.
            _data.thrHandle.Abort();
         }
      }

      //**************************************************************
      // CThread::Resume
      //**************************************************************
      // Resumes the current thread.

      public virtual void Resume()
      {
         // The thread resumes itself by releasing its semaphore.
         _data.sem.Set();
      }

      //**************************************************************
      // CThread::Body
      //**************************************************************
      // Illustrative only.  Normally overridden by subclass.

      public virtual void Body()
      {
      }
      
      //**************************************************************
      // CThread::Current_Thread
      //**************************************************************
      // Returns the current thread instance (the one that called the
      // method).

      public virtual Thread Current_Thread()
      {
         return Thread.CurrentThread;
      }

      //**************************************************************
      // Thread::Identity
      //**************************************************************
      // Returns the thread object for this thread instance.

      public virtual Thread Identity()
      {
         return thread_key;
      }

      //**************************************************************
      // CThread::Self
      //**************************************************************
      // Returns the current CThread instance.

      public static CThread Self()
      {
         // This Count read happens outside the lock, so the early null return is a fast path that
         // can race with Add.
         if (list.Count == 0)
            return null;

         int callingThread = Thread.CurrentThread.ManagedThreadId;
         CThread pThread;

         lock (LockObject)
         {
            // See if the CThread instance is in the 'list' of threads.
            list.TryGetValue(callingThread, out pThread);
         }

         return pThread;
      }

      //**************************************************************
      // CThread::Exit
      //**************************************************************
      // Does nothing.

      public static void Exit(int retValue)
      {      
      }

      //**************************************************************
      // CThread::mainResume
      //**************************************************************
      // No longer does anything.

      public static void mainResume()
      {
      }

      //**************************************************************
      // CThread::Initialize
      //**************************************************************
      // Registers the calling thread as the main thread and lowers
      // its priority.

      public static void Initialize()
      {
            if (!_initialized)
            {
               _initialized = true;

               Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
               // Wraps the calling thread with createThread=false, so it is registered in 'list'
               // without starting a new thread. TerminateAll and terminateThread then read
               // mainThread._data, which means Initialize must run before either of them.
               mainThread = new CThread(false);
            }
            
      }

      //**************************************************************
      // CThread::print
      //**************************************************************
      // A debug function.
      //

      public virtual void print()
      {
         Console.WriteLine("CThread type is C++ Task.\n");
         Console.WriteLine("Thread key: {0}", thread_key);
      }
      //**************************************************************
      // CThread::printAll
      //**************************************************************
      // A debug function.  Not implemented.

      public static void printAll()
      {
      }

      /// <summary>
      /// Set the name of this thread. 
      /// </summary>
      /// <param name="Name">Name to my thread.</param>
      public void SetName(string Name)
      {
         // The name is set only once, because the Thread.Name setter throws if a name is already
         // assigned on .NET Framework.
         if (_data != null && _data.thrHandle.Name == null)
         {
            _data.thrHandle.Name = Name;
         }
      }

      /// <summary>
      /// This static function terminates all threads in the map and removes
      /// their entries from it.  We must lock the map while this occurs,
      /// and therefore prohibit a thread termination by any other means.
      /// </summary>
      public static void TerminateAll()
      {
         Dictionary<int, CThread> second_map;

         lock (LockObject)
         {
            second_map = new Dictionary<int, CThread>();

            // Only mainThread survives into the new map. Every other entry is dropped, and any of
            // those still alive is aborted.
            foreach (KeyValuePair<int, CThread> pair in list)
            {
               // skip threads that's not alive
               if (pair.Value._data.thrHandle != mainThread._data.thrHandle)
               {
                  if (pair.Value._data.thrHandle.IsAlive)
                  {
                     pair.Value._data.thrHandle.Abort();
                  }
               }
               else
               {
                  second_map.Add(pair.Key, pair.Value);
               }
            }

            list = second_map;
         }
      }

      /// <summary>
      /// The number of threads running in the simulated program. We have to 
      /// substract the base thread, that is started though init.
      /// </summary>
      public static int RunningThreads
      {
         get
         {
            // The -1 removes the mainThread entry that Initialize registered.
            if (_initialized)
               return list.Count - 1;
            else
               return list.Count;
         }
      }

      /// <summary>
      /// This function forces the thread to wait on its semaphore after
      /// starting, and when it resumes, it begins execution with CThread::Body.
      /// When Body completes, the thread is marked as dead.
      /// </summary>
      public void Execute()
      {
         // Parks the new thread until its first Resume, which lets the scheduler control when Body
         // begins.
         _data.sem.WaitOne();

         if (ApplicationLog == null)
         {
            ApplicationLog = new System.Diagnostics.EventLog("Application", ".", "SyvoLia Core");
         }

         try
         {
            // The thread can be marked dead before it ever runs, by terminateThread releasing the
            // semaphore. In that case Body is skipped.
            if (this._data.dead == true)
               return;

            Body();
            // The thread is marked dead only when Body returns normally. After an exception that
            // ErrorCallback handles, dead stays false.
            _data.dead = true;
         }
         catch (ThreadAbortException) { }
         catch (Exception ex)
         {
            // The format arguments are positional. {4} is the simulated time, {0} is "Error:", {1}
            // is the message, {2} is the inner message or "None", and {3} is the stack trace.
            string xmlFormated = string.Format("At{4}:{0}\n{1}\nInternal exception:{2}\nStack trace:{3}",
               "Error:", ex.Message, ex.InnerException == null ? "None" : ex.InnerException.Message, ex.StackTrace,
               Scheduler.scheduler().CurrentTime());

            try
            {
               // Writing to the event log can fail without rights to register the source, so any
               // failure is swallowed and the error path goes on to the callback.
               ApplicationLog.WriteEntry(xmlFormated, System.Diagnostics.EventLogEntryType.Error, 30000, 1);
            }
            catch
            {
            };

            if (ErrorCallback != null)
            {
               ErrorCallback(ex);
            }
            else
            {
               // With no callback set, the exception is rethrown on this worker thread. An
               // unhandled exception there terminates the process.
               throw;
            }
         }
         finally
         {
            Remove(this);
         }
      }

      //**************************************************************
      // CThread::terminateThread
      //**************************************************************
      // Forcefully terminates the running thread and removes it from
      // the 'list' list.

      protected virtual void terminateThread(bool forceTerminate)
      {
         if (_data == null)
         {
            return;
         }

         // Setting dead before waking the thread is required: Suspend and Execute check this flag
         // after WaitOne returns, and that check is what makes the thread exit.
         this._data.dead = true;

         // If the current thread is the thread to be removed, release it and remove it directly,
         // otherwise release or abort it from the current context.
         if (_data.thrHandle == Thread.CurrentThread)
         {
            if (_data.thrHandle == mainThread._data.thrHandle)
            {
               Console.WriteLine("Avslutar huvudtråd!");
            }

            // This call comes from the thread being terminated, so releasing its own semaphore
            // only prevents a later wait from blocking before the thread is removed.
            this._data.sem.Set();
            this.Remove(this);
         }
         else
         {
            bool foundIdentity = false;

            // The loop body sets foundIdentity to true right away, so it runs exactly once.
            while (!foundIdentity)
            {
               foundIdentity = true;

               try
               {
                  // A caller that is not a registered CThread does nothing. An unregistered thread
                  // cannot wake or abort a simulated thread.
                  if (list.ContainsKey(Thread.CurrentThread.ManagedThreadId) == false)
                  {
                     return;
                  }
               }
               catch (Exception ex)
               {
                  Console.WriteLine("Fel vid avslut:" + ex.Message);
                  return;
               }
            }

            try
            {
               if (forceTerminate == false)
               {
                  // Soft termination wakes the thread. It then finds dead set and leaves through
                  // Suspend or Execute.
                  _data.sem.Set();
               }
               else
               {
                  _data.thrHandle.Abort();
               }
            }
            catch { };
         }
      }

      #region Private methods

      #region Add and remove threads

      /// <summary>
      /// This method synchronizes threads so only one thread can add itself to
      /// the list of threads at a time.
      /// </summary>
      /// <param name="toInsert">The thread to Add</param>
      private void Add(CThread toInsert)
      {
         lock (LockObject)
         {
            // Throws if the id is already present, so a thread cannot be registered twice.
            list.Add(toInsert._data.thrHandle.ManagedThreadId, toInsert);
         }
      }

      /// <summary>
      /// This method synchronizes threads so only one thread can remove itself from
      /// the list of threads at a time.
      /// </summary>
      private void Remove(CThread toRemove)
      {
         lock (LockObject)
         {
            // Removing an id that is not present is a no-op.
            list.Remove(toRemove._data.thrHandle.ManagedThreadId);
         }
      }

      #endregion

      #endregion

      #region Thread handling variables
      public static CThread mainThread = null;

      /// <summary>
      /// The list of all running CThread instances
      /// </summary>
      protected static Dictionary<int, CThread> list = new Dictionary<int, CThread>();

      /// <summary>
      /// If true, the initialize function has been called and the
      /// rest of the simulation is actually running.
      /// </summary>
      private static bool _initialized = false;

      /// <summary>
      /// The event log that runtime errors are written to.
      /// </summary>
      protected static System.Diagnostics.EventLog ApplicationLog = null;
      #endregion

      #region Event handling
      /// <summary>
      /// Delegate definition to log errors that occur during simulation.
      /// </summary>
      /// <param name="ex"></param>
      public delegate void ErrorCallbackDelegate(Exception ex);

      /// <summary>
      /// Implement this delegate to have a callback for runtime errors.
      /// </summary>
      public static ErrorCallbackDelegate ErrorCallback = null;
      #endregion
   }
   #endregion

}
