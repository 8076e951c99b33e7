/*
 * Checks that processes started together wake in simulated-time order.
 */
using SimCore;
using Xunit;

namespace SimCore.Tests
{
    public class SchedulerTests
    {
        [Fact]
        public void ProcessesWakeInSimulatedTimeOrder()
        {
            SimulationRun run = SimulationRun.Execute(r =>
            {
                new Sleeper(r, "a", 10, 20).Activate();
                new Sleeper(r, "b", 5, 40).Activate();
                r.Hold(100);
                r.Record("end");
            });

            // a wakes at 10 and 30, b at 5 and 45, and the driver at 100.
            Assert.Equal(new[] { "b@5", "a@10", "a@30", "b@45", "end@100" }, run.Log);
        }
    }
}
