using System;
using System.Collections.Generic;
using System.Threading;
using SimCore;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SimCore.Tests
{
    /// <summary>
    /// Runs a piece of simulation on the SimCore scheduler: a driver process starts the scheduler,
    /// runs the given body in simulated time and hands control back to the test thread.
    /// </summary>
    public class SimulationRun : CProcess
    {
        private readonly Action<SimulationRun> body;
        private readonly ManualResetEvent done = new ManualResetEvent(false);
        private Exception error;

        /// <summary>
        /// What happened, in simulated-time order: "name@time".
        /// </summary>
        public readonly List<string> Log = new List<string>();

        private SimulationRun(Action<SimulationRun> body)
        {
            this.body = body;
        }

        public void Record(string what)
        {
            lock (Log)
            {
                Log.Add(what + "@" + CurrentTime());
            }
        }

        public override void Body()
        {
            try
            {
                Scheduler.scheduler().Resume();
                body(this);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            Scheduler.scheduler().Suspend();
            done.Set();
        }

        /// <summary>
        /// Runs body as a simulation process from time zero and returns the run when it is done.
        /// </summary>
        public static SimulationRun Execute(Action<SimulationRun> body)
        {
            CThread.Initialize();
            Scheduler.scheduler().Reset();
            CGlobal.ReadyQueue.Clear();
            SimulationRun run = new SimulationRun(body);
            CThread.ErrorCallback = ex => run.Record("error " + ex);
            run.Resume();
            Assert.True(run.done.WaitOne(TimeSpan.FromSeconds(30)), "the simulation did not finish");
            if (run.error != null)
            {
                throw new Exception("simulation failed", run.error);
            }
            return run;
        }
    }

    /// <summary>
    /// A process that holds for the given times and records each wake-up.
    /// </summary>
    public class Sleeper : CProcess
    {
        private readonly SimulationRun run;
        private readonly string name;
        private readonly double[] holds;

        public Sleeper(SimulationRun run, string name, params double[] holds)
        {
            this.run = run;
            this.name = name;
            this.holds = holds;
        }

        public override void Body()
        {
            foreach (double hold in holds)
            {
                Hold(hold);
                run.Record(name);
            }
            terminate();
        }
    }

    /// <summary>
    /// A process that runs the given action as its body.
    /// </summary>
    public class Step : CProcess
    {
        private readonly Action<CProcess> action;

        public Step(Action<CProcess> action)
        {
            this.action = action;
        }

        public override void Body()
        {
            action(this);
            terminate();
        }
    }
}
