using System;
using System.Threading;

namespace SyvoLia.Baseclasses
{
    public partial class ModelDataHolder
    {
        [NonSerialized]
        private ReaderWriterLockSlim resultsLock;

        private ReaderWriterLockSlim ResultsLock
        {
            get
            {
                lock (this)
                {
                    return resultsLock ?? (resultsLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion));
                }
            }
        }

        /// <summary>
        /// Takes the results for reading; false when they stay locked for more than five seconds.
        /// </summary>
        public bool LockResultsForReading()
        {
            return ResultsLock.TryEnterReadLock(5000);
        }

        public void ReleaseResultsLockForReading()
        {
            ResultsLock.ExitReadLock();
        }

        /// <summary>
        /// Checks that the model can be simulated: a period to run, a layout and an active vehicle.
        /// </summary>
        public bool Validate(out string error)
        {
            error = "";
            if (!Settings.SimulateUntilFinished && Settings.SimEndDate <= Settings.SimStartDate)
                error += "The simulation end date is not after the start date. ";
            if (Layout == null || (Layout.Sections.Count == 0 && Layout.Locations.Count == 0))
                error += "The layout is empty. ";
            bool active = false;
            foreach (MineVehicle vehicle in Vehicles)
                active |= vehicle.IsActive;
            if (!active)
                error += "There is no active vehicle. ";
            return error == "";
        }
    }
}
