/*
 * Drives a CMTBF failure clock in a simulation run as a backfill plant does. On each failure the
 * callback logs it and starts a wait of Time2Repair; when the wait ends it logs the repair, calls
 * RepairNow and starts a new period with NewMTBFPeriod. With 1000 s between failures and 100 s to
 * repair, the log shows failure at 1000, repair at 1100, failure at 2100 and repair at 2200;
 * holding to 2500 stops the run before a third failure at 3200.
 */
using System;
using SimCore;
using Xunit;

namespace SimCore.Tests
{
    public class AvailabilityTests
    {
        [Fact]
        public void FailureAndRepairCycleAsBackfillPlantUsesIt()
        {
            SimulationRun run = SimulationRun.Execute(r =>
            {
                CMTBF.ResetGlobal(1, 2);
                CMTBF mtbf = null;
                mtbf = new CMTBF((failure, source) =>
                {
                    r.Record(failure ? "failure" : "available");
                    if (failure)
                    {
                        new WaitPauseObject(mtbf.Time2Repair, null, (wo, item) =>
                        {
                            r.Record("repaired");
                            mtbf.RepairNow();
                            mtbf.NewMTBFPeriod();
                        }).Activate();
                    }
                }, false);
                mtbf.TestMode = true;
                mtbf.MTTRSeconds = 100;
                mtbf.MTBFSeconds = 1000;
                // UnTerminate and Activate come before NewMTBFPeriod, which starts the first
                // period counted from time 0.
                mtbf.UnTerminate();
                mtbf.Activate();
                mtbf.NewMTBFPeriod();
                r.Hold(2500);
            });

            Assert.Equal(new[] { "failure@1000", "repaired@1100", "failure@2100", "repaired@2200" }, run.Log);
        }
    }
}
