using System;
using System.Collections.Generic;
using System.Threading;

namespace SyvoLia.Baseclasses
{
    public partial class ModelDataHolder
    {
        [NonSerialized]
        private ReaderWriterLockSlim resultsLock;

        private Dictionary<int, object> userData;

        /// <summary>
        /// Values the screens keep with the model by key (100: planning view settings, 101: animation view settings).
        /// </summary>
        public Dictionary<int, object> UserData
        {
            get { return userData ?? (userData = new Dictionary<int, object>()); }
        }

        /// <summary>
        /// Whether the views show the section: when the user shows it and, for a segment, its section too.
        /// </summary>
        public bool GetVisibility(SectionData section)
        {
            SectionData parent = section.Parent as SectionData;
            return section.VisibleByUser && (parent == null || parent == section || GetVisibility(parent));
        }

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
