using System;
using log4net;
using log4net.Config;
using System.Threading;


namespace SimCore
{
    /// <summary>
    /// Contains the global properties of a simulation.
    /// </summary>
    public class CGlobal
    {
        /// <summary>
        /// Creates a new instance of the global class.
        /// </summary>
        public CGlobal() { }
         /// <summary>
        /// The queue the simulation gets information about active processesses.
        /// </summary>
        public static CReadyQueue ReadyQueue = new CReadyQueue();
        /// <summary>
        /// The global simulated time.
        /// </summary>
        public static double SimulatedTime = 0.0; // Measured in seconds
    }

    /// <summary>
    /// Handles the simulated scheduling of tasks.
    /// </summary>
    public class Scheduler
    {
        /// <summary>
        /// Timer to update the scheduler on real time
        /// </summary>
        private System.Threading.Timer UpdateIntervalTimer;
        /// <summary>
        /// Time in simulated time for the next update from the scheduler
        /// </summary>
        private double NextSimTime2Update;
        /// <summary>
        /// Time in simulated time for the next time for pace simulation (that will be NextSimTime2Update times Increase).
        /// </summary>
        private double NextSimTimeInterval;
        /// <summary>
        /// If scheduler pace is higher than 0.0 (is real time) and a process tries to synchronize with the pace - that
        /// process is stored here.
        /// </summary>
        public CProcess proc2Stop = null;
        /// <summary>
        /// Is the process that synchronizes time with the scheduler.
        /// </summary>
        public CProcess proc2Synchronize = null;
        /// <summary>
        /// The lock guarding the time updates of the scheduler.
        /// </summary>
        public static System.Threading.ReaderWriterLock rwl = new System.Threading.ReaderWriterLock();
        /// <summary>
        /// Null if no scheduler exists, otherwise it contains a valid reference to a scheduler object.
        /// </summary>
        private static Scheduler theScheduler = new Scheduler();
        /// <summary>
        /// True while the scheduler is running.
        /// </summary>
        private static bool schedulerRunning = false;
        /// <summary>
        /// Ratio of simulated time to real time.
        /// </summary>
        private double SchedulerPace = -1.0; // -1.0, means fastest as possible only constrained by the power of the machine
        /// <summary>
        /// Interval in simulated seconds between the pace updates.
        /// </summary>
        private double SchedulerUpdateInterval = 10;    
        /// <summary>
        /// Is true if the timer is in a paused state or not running.
        /// </summary>
        private bool TimerStopped = true;
        /// <summary>
        /// Is a simulator object that hold the time for the last update to the scheduler (in wall clock time).
        /// </summary>
        private System.DateTime LastUpdateRealTime = DateTime.Now;

        /// <summary>
        /// Hides the constructor of the Scheduler object, but it automaticly invoked as an initilization of
        /// theScheduler object. 
        /// </summary>
        protected Scheduler() { }
        /// <summary>
        /// Only one instance exists, held in theScheduler.
        /// </summary>
        ~Scheduler() { }

        /// <summary>
        /// Returns the unchangeable startdate.
        /// </summary>
        public static DateTime StartSimulationDate
        {
            get
            {
                return m_StartSimulationDate;
            }
            set
            {
                // The start date can only be changed before the scheduler has started.
                if (!m_SchedulerStarted)
                {
                    m_StartSimulationDate = value;
                }
            }
        }

        /// <summary>
        /// Returns true if the scheduler has been started.
        /// </summary>
        public static bool SchedulerStarted
        {
            get
            {
                return m_SchedulerStarted;
            }
        }
        private static DateTime m_StartSimulationDate = System.DateTime.Now;
        private static bool m_SchedulerStarted = false;

        /// <summary>
        /// Update the scheduler by calcution the real time passed and converting that to simulated time. This is then synchronized
        /// at the next possible time slot.
        /// </summary>
        /// <param name="data"></param>
        private static void TimerCallback(object data)
        {
            // The tick waits for the writer lock when it is held, so the timer is always re-armed or
            // the process resumed by UpdateTime.
            try
            {
                rwl.AcquireWriterLock(Timeout.Infinite);
                try
                {

                    if ((scheduler().proc2Synchronize != null) && (!scheduler().TimerStopped))
                    {
                        scheduler().UpdateTime(true);
                    }
                }
                finally
                {
                    // Ensure that the lock is released.
                    rwl.ReleaseWriterLock();
                }
            }
            catch (ApplicationException)
            {
            }
        }

        /// <summary>
        /// Work like PauseAtNextEvent, but this is updated so next wait time will be changed as next wait time - so even if the
        /// scheduling pace is set to really high - it will still try to hold the simulation accourding to the scheduling pace.
        /// AND NOT let the next activate continue the simulation - it will only hold the simulation to a periodic "safe" update 
        /// time! 
        /// </summary>
        public void PreparePeriodicUpdate()
        {
            try
            {
                rwl.AcquireWriterLock(0);
                try
                {

                    if (proc2Synchronize != null)
                    {
                        UpdateTime(false);
                    }
                }
                finally
                {
                    // Ensure that the lock is released.
                    rwl.ReleaseWriterLock();
                }
            }
            catch (ApplicationException)
            {
            }
        }

        /// <summary>
        /// Starts the scheduler pace timer
        /// </summary>
        public void StartTimer()
        {
            // Pacing applies only when pace is above zero; -1 runs unpaced.
            if (SchedulerPace > 0)
            {
                // find the index in real time being the same as the first entry in the simulated time
                double minWait = GetTimerWaitingTime();

                if (UpdateIntervalTimer != null)
                    UpdateIntervalTimer.Change((int)(minWait * 1000), -1);
                else
                    UpdateIntervalTimer = new System.Threading.Timer(TimerCallback, null, (int)(minWait * 1000), -1);
                TimerStopped = false;
                LastUpdateRealTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets the time the timer need to wait until next invoke of updatetime (to synchronize the scheduling)
        /// </summary>
        /// <returns>Time to wait in seconds.</returns>
        public double GetTimerWaitingTime()
        {
            // Advances the periodic update point by whole intervals until it lies beyond simulated
            // time.
            while (NextSimTimeInterval <= CGlobal.SimulatedTime)
                NextSimTimeInterval += SchedulerUpdateInterval;
            NextSimTime2Update = NextSimTimeInterval;
            // The nearer of the next interval point, the synchronizing process's wake time and the
            // head of the ready queue becomes the next update; simulated time is pulled back if it
            // is past that point.
            if (proc2Synchronize != null)
            {
                if (proc2Synchronize.wakeupTime < NextSimTime2Update)
                {
                    NextSimTime2Update = proc2Synchronize.wakeupTime;
                    if (CGlobal.SimulatedTime > NextSimTime2Update)
                        CGlobal.SimulatedTime = NextSimTime2Update;
                }
            }
            if ((CGlobal.ReadyQueue.Count > 0) && (CGlobal.ReadyQueue[0].wakeupTime < NextSimTime2Update))
            {
                NextSimTime2Update = CGlobal.ReadyQueue[0].wakeupTime;
                if (CGlobal.SimulatedTime > NextSimTime2Update)
                    CGlobal.SimulatedTime = NextSimTime2Update;
            }

            // Converts simulated seconds to wall seconds; e.g. 10 simulated seconds at pace 2
            // gives a 5 second timer.
            double minWait = (NextSimTime2Update - CGlobal.SimulatedTime) / SchedulerPace;
            return minWait;
        }

        /// <summary>
        /// Tries to update the time in respect to the scheduling pace, and if ContinueTimer is set to true, it will reinstall the need for a new timer - if additional calls for this
        /// update is needed (and at what time that will be) - otherwise the timer is started stopped at end of this invoke.
        /// </summary>
        /// <param name="ContinueTimer">If set the method schedule for the next update, if not that gets the responsibility of a user</param>
        public void UpdateTime(bool ContinueTimer)
        {
            // The update point already lies in the past, so there is nothing to advance.
            if (NextSimTime2Update < CGlobal.SimulatedTime)
                return;
            if (scheduler().SchedulerPace > 0)
            {
                // A timer tick jumps straight to the planned update point.
                if (ContinueTimer)
                {
                    double newTime = NextSimTime2Update;
                    CGlobal.SimulatedTime = newTime;
                }
                else
                {
                    DateTime LastUpdate = DateTime.Now;
                    TimeSpan timeSpan = LastUpdate - scheduler().LastUpdateRealTime;

                    // A manual update advances by elapsed wall time times pace, capped at the
                    // update point and never past the current process's wake time.
                    double newTime = scheduler().SchedulerPace * timeSpan.TotalSeconds;
                    if (CGlobal.SimulatedTime + newTime > NextSimTime2Update)
                    {
                        newTime = NextSimTime2Update - CGlobal.SimulatedTime;
                    }
                    if (CGlobal.SimulatedTime + newTime <= CProcess.Current.wakeupTime)
                    {
                        CGlobal.SimulatedTime += newTime;
                    }
                }
                if (ContinueTimer)
                {
                    double minWait = GetTimerWaitingTime();
                    if (minWait < 0)
                    {
                        Console.WriteLine(String.Format("WARNING! Time to wait in updatetimer is below 0!:{0}", minWait));
                        minWait = 0;
                    }
                    // Zero means the synchronizing process can run now, so the timer is stopped
                    // and the process resumed.
                    if (minWait == 0)
                    {
                        // this means we can update the time even more and wakeup - so stopp the timer and reactivate.
                        scheduler().UpdateIntervalTimer.Change(-1, -1);
                        TimerStopped = true;
                        ContinueSync();
                    }
                    else
                    {
                        scheduler().UpdateIntervalTimer.Change((int)(minWait * 1000), -1);
                        TimerStopped = false;
                    }
                }
                else
                {
                    TimerStopped = true;
                }
                LastUpdateRealTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Resumes a process (that have synchronized) right away. 
        /// </summary>
        public void ContinueSync()
        {
            if (proc2Synchronize != null)
            {
                proc2Stop.ResumeNow();
            }
        }

        /// <summary>
        /// Resets the scheduler: stops the timer, cancels and resets all queued processes and sets the simulated time to zero.
        /// </summary>
        public void Reset()
        {
            // Stops with quit, which also sets the pace back to -1.
            StopTimer(true);
            scheduler().Suspend();
            CProcess proc = null;
            while (CGlobal.ReadyQueue.Count > 0)
            {
                proc = CGlobal.ReadyQueue.getItem(0);
                CGlobal.ReadyQueue.RemoveAt(0);
                // Each queued process is cancelled and reset before time returns to zero.
                if (proc != null)
                {
                    proc.Cancel();
                    proc.Reset();
                }
            }
            m_SchedulerStarted = false;
            CGlobal.SimulatedTime = 0;
            CProcess.Current = null;
        }

        /// <summary>
        /// As long as its is not set to -1, one can control simulation speed.
        /// </summary>
        /// <param name="pace"></param>
        public void SetSchedulerPace(double pace)
        {
            // Only -1 or a positive pace is accepted; the timer restarts only if the scheduler is
            // running.
            if ((pace == -1) || (pace > 0))
            {
                StopTimer(false);
                SchedulerPace = pace;
                if ((schedulerRunning) && (pace > 0))
                    StartTimer();
            }
            else
                throw new Exception("Scheduler pace must be -1 (for fast scheduling) or above 0!");
        }

        /// <summary>
        /// Optional cleanup.
        /// </summary>
        public static void terminate()
        {
            if (theScheduler == null)
                return;
            theScheduler.Suspend();
            theScheduler = null;
        }


        /// <summary>
        /// Synchronizes simulation time with the SchedulerPace (see setSchedulerPace).
        /// </summary>
        /// <param name="pr">The process to suspend and wait to invoke until the simulatiion time is right.</param>
        /// <param name="timeSpanSeconds">Number of seconds to wait for next sync (set lower for higher precision, but not to low in respect to performance).</param>
        /// <returns></returns>
        public bool SynchronizeWithPace(CProcess pr, double timeSpanSeconds)
        {
            bool ret = true;
            // Without a positive pace and span no synchronisation is done and true is returned.
            if (SchedulerPace > 0 && timeSpanSeconds > 0)
            {
                proc2Stop = pr;
                try
                {
                    proc2Synchronize = CProcess.Current;
                }
                catch (Exception)
                {
                    proc2Synchronize = null;
                    return true;
                }
                if (TimerStopped)
                {
                    StartTimer();
                }
                // The process is suspended until the timer callback resumes it through
                // ContinueSync.
                proc2Stop.SuspendNow();

                CProcess nextAvailable = null;
                try
                {
                    if (CGlobal.ReadyQueue.Count > 0)
                    {
                        bool reinsert;
                        // This will update all processes to have the start time of theyre process to be the current simulated time, if simulated time is beyond their time 
                        // they are supposed to wake up - earlier they got the precedens before this one - but now it wont
                        do
                        {
                            reinsert = false;
                            nextAvailable = CGlobal.ReadyQueue.getItem(0);
                            if (nextAvailable.wakeupTime < CGlobal.SimulatedTime)
                            {
                                // other processes precedens
                                CProcess reinsertProc = CGlobal.ReadyQueue.RemoveProcess();
                                reinsertProc.wakeupTime = CGlobal.SimulatedTime;
                                CGlobal.ReadyQueue.Insert(reinsertProc);
                                reinsert = true;
                            }
                        }
                        while (reinsert);
                        nextAvailable = CGlobal.ReadyQueue.getItem(0);
                    }
                    // When another process is due before the synchronizing one, the latter is
                    // requeued and false tells the caller it did not get to run now.
                    if ((proc2Stop.wakeupTime < proc2Synchronize.wakeupTime) || ((nextAvailable != null) && (nextAvailable.wakeupTime < proc2Synchronize.wakeupTime)))
                    {
                        CGlobal.ReadyQueue.Insert(proc2Synchronize);
                        proc2Synchronize = null;
                        ret = false;
                    }
                }
                catch (Exception e) { Console.WriteLine(e.Message); }
                proc2Synchronize = null;
            }
            return ret;
        }

        /// <summary>
        /// Stops the scheduling updates - and also optionally shuts down he control thread.
        /// </summary>
        /// <param name="quit">When true, it's a full stop.</param>
        public void StopTimer(bool quit)
        {
            if (quit)
                SchedulerPace = -1;
            if ((UpdateIntervalTimer != null) && (!TimerStopped))
            {
                TimerStopped = true;
                UpdateIntervalTimer.Change(-1, -1);
                ContinueSync();
            }
        }

        #region Simulation Stopping
        /// <summary>
        /// Stops the simulation.
        /// </summary>
        public void Suspend()
        {
            schedulerRunning = false;
            StopTimer(false);
        }

        /// <summary>
        /// Starts / restarts the simulation.
        /// </summary>
        public void Resume()
        {
            schedulerRunning = true;
            m_SchedulerStarted = true;
            // if the scheduler was running and is restarted
            if ((CGlobal.SimulatedTime != 0) && (CProcess.Paused))
            {
                CProcess curr = null;
                if (CGlobal.ReadyQueue.Count > 0)
                {
                    curr = CGlobal.ReadyQueue.getItem(0);
                    CGlobal.SimulatedTime = curr.wakeupTime;
                    curr.schedule();
                    curr.Resume();

                }
            }
            CProcess.Paused = false;
        }

        /// <summary>
        /// Returns the status of the simulation.
        /// </summary>
        /// <returns>Returns true if the simulation is running and false if it has been suspended.</returns>
        public static bool simulationRunning()
        {
            return schedulerRunning;
        }
        #endregion

        /// <summary>
        /// A single point to gain access to the Scheduler object.
        /// </summary>
        /// <returns> A pointer to the Scheduler object.</returns>
        public static Scheduler scheduler()
        {
            return theScheduler;
        }

        /// <summary>
        /// The simulation time.
        /// </summary>
        /// <returns></returns>
        public double CurrentTime()
        {
            return CGlobal.SimulatedTime;
        }

        public static void PrintMessage(String Message)
        {
            double t = CGlobal.SimulatedTime;
            // Formats seconds as days and hh:mm:ss; e.g. 90061 gives 1 days, 01:01:01.
            System.Console.WriteLine(string.Format("{0:#0} days, {1:00}:{2:00}:{3:00} [{4:R16}]: {5}", (int)(t / 86400), (int)((t % 86400) / 3600), (int)((t % 3600) / 60), (int)(t % 60), t, Message));
        }
        /// <summary>
        /// Writes the scheduler queue of all process to the default output.
        /// </summary>
        public void print()
        {
            Console.WriteLine("Scheduler queue:");
            CGlobal.ReadyQueue.print();
            Console.WriteLine("End of scheduler queue.");
        }
    }
}
