namespace SyvoLia.Baseclasses
{
    #region Using Directives
    using System;
    using System.Collections;
    using SimCore;
    #endregion

    /// <summary>
    /// This process defines the loading and transport statistics collector, which collects statistics on an interval
    /// basis starting from the start of the simulation.
    /// </summary>
    public class LoadingTransportStatCollector : CProcess
    {
        /// <summary>
        /// Static, so it is shared by all collector instances and must be reset between runs.
        /// </summary>
        public static int CurrentStatCollectorPeriod = 0;

        private DateTime Startdate = DateTime.Today;
        private DateTime Enddate = DateTime.Today.AddDays(1);
        private int TimeBetweenMeasure = 86400;	// 24 hrs
        private bool RunAlways;

        private ArrayList ConnectedObjects;

        private bool collectRunning;

        /// <summary>
        /// Constructor for the LoadingTransportStatCollector class.
        /// </summary>
        /// <param name="timeBetweenMeasure">Interval length in seconds defining how often the objects''s statistics
        /// are collected/updated.</param>
        /// <param name="runAlways">Whether or not to run always.</param>
        /// <param name="start">Start date for the stat collection. Only valid when the RunAlways parameter == false</param>
        /// <param name="end">End date for the stat collection. Only valid when the RunAlways parameter == false</param>
        public LoadingTransportStatCollector(int timeBetweenMeasure, bool runAlways, DateTime start, DateTime end)
            : base(false)
        {
            this.TimeBetweenMeasure = timeBetweenMeasure;
            // Dates are checked only when not running always; with runAlways true, start and end
            // are ignored.
            if (start >= end && !runAlways)
            {
                // Thrown when start is on or after end, despite what the message says.
                throw new Exception("The start date must be later than the end date for the loading and transport collector class!");
            }
            this.RunAlways = runAlways;
            Startdate = start;
            Enddate = end;
            // Ahead of the processes due at the same moment, so an interval due at the run's end closes before the run does.
            Priority = 127;
        }

        /// <summary>
        /// The body of the loading and transport statistics collecting process.
        /// </summary>
        public override void Body()
        {
            // The period counter restarts each time the body runs.
            CurrentStatCollectorPeriod = 0;
            ConnectedObjects = new ArrayList(5);
            MineLayout layout = Simulator.Instance.Layout;
            int count;

            //Add the objects connected with the statistics collector
            count = 0;
            while (count < Simulator.Instance.Vehicles.Count)
            {
                // A vehicle is connected only if it implements the collector interface and has at
                // least one option active.
                if ((Simulator.Instance.Vehicles[count] is ILoadingTransportStatisticsCollector) && Simulator.Instance.Vehicles[count].TheVehicle.LTSettings.AnyOptionActive)
                {
                    ConnectedObjects.Add(Simulator.Instance.Vehicles[count]);
                }
                count++;
            }
            count = 0;
            while (count < layout.ProcessLocations.Count)
            {
                // because of the TransportTerminal class, first check for null
                if ((layout.ProcessLocations[count].LocationData != null) && (layout.ProcessLocations[count].LocationData.LTSettings.AnyOptionActive))
                {
                    ConnectedObjects.Add(layout.ProcessLocations[count]);
                }
                count++;
            }


            // -1 means no limit; the loop below runs until termination when RunAlways is true.
            double timeUntilStop = -1;
            // If all objects have no statistics collector attached then skip
            if (ConnectedObjects.Count > 0)
            {
                // When NOT RunAlways:
                // Calculate the timespan to pass before a restart and the delay to wait before starting.
                if (!RunAlways)
                {
                    // We can only run in Simulation Date Mode, therefore only use SimulationDate's
                    DateTime startSimulation = Simulator.Instance.SimulationStartDate;
                    timeUntilStop = (Enddate - startSimulation).TotalSeconds;
                    // One extra day is added so the end date is included. Example: end 3 days
                    // after the simulation start gives 345600 seconds.
                    timeUntilStop  += 86400d;

                    // Add hold in case the simulation doesn't start until later
                    if (Startdate > startSimulation)
                    {
                        TimeSpan ts = Startdate - startSimulation;
                        this.Hold(ts.TotalSeconds);
                        // The initial hold counts against the remaining time, so collection still
                        // stops at the end date.
                        timeUntilStop -= ts.TotalSeconds;
                    }

                    // Clamped to 0 so a window that is already over skips the loop entirely.
                    if (timeUntilStop < 0)
                    {
                        timeUntilStop = 0;
                    }
                }

                collectRunning = true;
                while ((timeUntilStop != 0) && (!Terminated))
                {
                    // Check exit criterium
                    if (!RunAlways)
                    {
                        // The interval is deducted before holding, so a partial last interval is
                        // never collected. Example: 345600 remaining with 86400 steps gives three
                        // full periods.
                        timeUntilStop = timeUntilStop - TimeBetweenMeasure;
                        if (timeUntilStop < 0)
                        {
                            timeUntilStop = 0;
                            continue;
                        }
                    }

                    // hold, hold, hold to next statistics period
                    this.Hold(TimeBetweenMeasure);

                    // notify objects of new statistics period
                    count = 0;
                    // Each object first gets the new-period notification, then its current
                    // statistics period is closed.
                    while (count < ConnectedObjects.Count)
                    {
                        ((ILoadingTransportStatisticsCollector)ConnectedObjects[count]).NewLoadingTransportStatisticPeriod();
                        ((ILoadingTransportStatisticsCollector)ConnectedObjects[count]).LTStatistic.CloseCurrentPeriod();
                        count++;
                    }

                    CurrentStatCollectorPeriod++;
                }
                collectRunning = false;
            }
            // Reached only after collection ends, or directly when no object is connected.
            Cancel();
        }

        /// <summary>
        /// Re-initialization function for the process.
        /// </summary>
        public override void Reset()
        {
            LoadingTransportStatCollector.CurrentStatCollectorPeriod = 0;
        }

        /// <summary>
        /// Whether or not we are collecting Loading and Transport statistics.
        /// </summary>
        public bool CollectRunning
        {
            get { return collectRunning; }
        }
    }
}
