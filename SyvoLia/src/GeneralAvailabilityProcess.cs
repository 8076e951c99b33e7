/*
 * Drives random unavailability of an object from an availability percentage by wrapping an
 * MTBFProcess, which is created on the first Continue while Enabled. The wrapped process reports
 * failures and new availability data through LogicProcessCallback, which sets NotAvailableOccured
 * and notifies ChangeStateCallback. Pause and Continue bracket spans when the owner is stopped and
 * shift the recorded outage start by the paused time. StartNotAvailable turns the elapsed outage
 * into extra repair time and then starts the repair. Terminate clears Initialized so the next
 * Continue restarts the wrapped process.
 */
using SyvoLia;
using SimCore;

namespace SyvoLia.Baseclasses
{
    public partial class GeneralAvailabilityProcess
    {
        public delegate void ChangeStateDelegate(bool available);
        const int TimeBetweenNonAvailable = 36000;

        SyvoLia.Baseclasses.GeneralAvailabilityData AvailabilityData;
        ChangeStateDelegate ChangeStateCallback;
        bool Initialized = false;
        MTBFProcess LogicProcess;

        bool NotAvailableStarted;
        bool NotAvailableOccured;

        /// <summary>
        /// -1 means no start recorded; every check below tests for &gt;= 0.
        /// </summary>
        double NotAvailableStartTime = -1;
        double PausedAtTime = -1;

        double lastStartTime = -1;
        double lastEndTime = -1;

        /// <summary>
        /// Becomes true again when a repair finishes with no time left or new availability data
        /// arrives.
        /// </summary>
        public bool IsAvailable { get { return !NotAvailableOccured; } }
        public double LastStartTime
        {
            get { return lastStartTime; }
        }

        public double LastEndTime
        {
            get { return lastEndTime; }
        }
        public GeneralAvailabilityProcess(SyvoLia.Baseclasses.GeneralAvailabilityData data, ChangeStateDelegate callback)
        {
            AvailabilityData = data;
            ChangeStateCallback = callback;
        }

        public void StartNotAvailable(CProcess theObject, bool restartNewPeriod)
        {
            // Does nothing until Continue has created the wrapped process.
            if (LogicProcess != null)
            {
                NotAvailableStarted = true;
                if (NotAvailableStartTime >= 0)
                {
                    double timeElapsed = Simulator.Instance.CurrentSimulationTime - NotAvailableStartTime;
                    // Scales the elapsed outage by availability as elapsed / (A / 100) - elapsed;
                    // e.g. 2000 elapsed at 80% gives 2000 / 0.8 - 2000 = 500 more repair time.
                    double timeToWait=timeElapsed / (AvailabilityData.Availability / 100) - timeElapsed;
                    NotAvailableStartTime = -1;
                    LogicProcess.IncreaseRepairTime(timeToWait);
                    lastStartTime = Simulator.Instance.CurrentSimulationTime;
                    lastEndTime = -1;
                }

                LogicProcess.Start2Repair(theObject);
                // A zero Time2Repair right after starting means the repair is already complete, so
                // the object is marked available and may begin a new MTBF period.
                if (LogicProcess.Time2Repair == 0)
                {
                    lastEndTime = Simulator.Instance.CurrentSimulationTime;
                    NotAvailableOccured = false;
                    if (restartNewPeriod)
                        LogicProcess.NewMTBFPeriod();
                }

            }
        }

        public void Continue()
        {//  Hold between nonavail events
            if (AvailabilityData.Enabled)
            {
                // The first Continue after construction or Terminate sets up the wrapped process;
                // an existing one is restarted rather than replaced.
                if (!Initialized)
                {
                    MtbfStatus status = new MtbfStatus(TimeBetweenNonAvailable, AvailabilityData.Availability);
                    status.Enabled = true;
                    if (LogicProcess == null)
                        LogicProcess = new MTBFProcess(null, status, LogicProcessCallback, 0);
                    else
                        LogicProcess.RestartProcess(-1);
                    LogicProcess.UnTerminate();
                    LogicProcess.Activate();
                    LogicProcess.NewMTBFPeriod();

                    Initialized = true;
                }
                if (NotAvailableOccured)
                {
                    // Moves the outage start forward by the paused span so that paused time does
                    // not count toward the outage.
                    if (PausedAtTime >= 0 && NotAvailableStartTime >= 0)
                        NotAvailableStartTime += (Simulator.Instance.CurrentSimulationTime - PausedAtTime);

                    // Re-signals unavailability to the owner only when resuming from a pause after
                    // a repair had started.
                    if (NotAvailableStarted && PausedAtTime >= 0)
                        ChangeStateCallback(true);
                }
                else
                {
                    NotAvailableStarted = false;
                    // While available, the wrapped process resumes counting toward the next
                    // failure.
                    LogicProcess.Continue();

                }
                PausedAtTime = -1;
            }
        }

        public void Pause()
        {
            if (LogicProcess != null && AvailabilityData.Enabled)
            {
                if (NotAvailableOccured)
                {
                    // During an outage only a started repair is stopped; otherwise the failure
                    // countdown is halted.
                    if (NotAvailableStarted)
                        LogicProcess.Stop2Repair();
                }
                else
                    LogicProcess.Halt();

                PausedAtTime = Simulator.Instance.CurrentSimulationTime;
            }
        }

        public void Terminate()
        {
            if (LogicProcess != null)
                LogicProcess.terminate(); 
            Initialized = false;
        }

        public void StartNewPeriod(int newAvailability)
        {
            // Zero or negative values leave the wrapped process unchanged.
            if (newAvailability > 0)
                LogicProcess.RestartProcess(newAvailability);
        }

        private void LogicProcessCallback(MTBFProcess.AvailabilityEventStates availabilityEvent)
        {
            switch (availabilityEvent)
            {
                case MTBFProcess.AvailabilityEventStates.Failed:
                    NotAvailableOccured = true;
                    // Stored so StartNotAvailable can derive the extra repair time from the outage
                    // length.
                    NotAvailableStartTime = Simulator.Instance.CurrentSimulationTime;

                    ChangeStateCallback(true);
                    break;

                case MTBFProcess.AvailabilityEventStates.NewAvailabilityData:
                    NotAvailableOccured = false;
                    ChangeStateCallback(false);
                    break;
            }
        }
    }
}
