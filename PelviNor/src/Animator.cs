using System;
using System.Windows.Forms;

namespace PelviNor
{
    public class Animator

    {
        private Timer updateTimer;
        private int interval; // interval in milliseconds

        public Animator(int tickInterval)
        {
            interval = tickInterval;
        }
    
        /// <summary>
        /// Get the tick interval
        /// </summary>
        /// <returns></returns>
        public int GetInterval()
        {
            return interval;
        }

        /// <summary>
        /// Set the tick interval
        /// </summary>
        /// <param name="tickInterval"></param>
        public void SetInterval(int tickInterval)
        {
            interval = tickInterval;
            if (IsRunning())
            {
                updateTimer.Interval = interval;
            }
        }

        /// <summary>
        /// Start the timer
        /// </summary>
        /// <returns></returns>
        public virtual bool Start()
        {
            if (updateTimer == null)
            {
                updateTimer = new Timer();
                updateTimer.Interval = interval;
                updateTimer.Tick += new EventHandler(FireTimer);
                updateTimer.Start();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stop the timer
        /// </summary>
        /// <returns></returns>
        public virtual bool Stop()
        {
            if (updateTimer == null)
            {
                return false;
            }
            updateTimer.Stop();
            updateTimer.Dispose();
            updateTimer = null;
            return true;
        }

        /// <summary>
        /// Check if the timer is running
        /// </summary>
        /// <returns></returns>
        public bool IsRunning()
        {
            return updateTimer != null;
        }

        /// <summary>
        /// Start/stop the timer according to it state
        /// </summary>
        public void ToggleTimer()
        {
            if (IsRunning())
            {
                Stop();
            }
            else
            {
                Start();
            }
        }


        protected virtual void FireTimer(object sender, EventArgs e)
        {
            // do nothing
        }
    }
}
