/*
 * Checks that the simulation core's setters, constructors and calls reject out-of-range values by
 * throwing. Each Assert.Throws lambda holds a single call, so the throw is pinned to that call.
 * xUnit's Throws<Exception> matches the exact type, so each member must throw System.Exception
 * itself and not a subclass.
 */
using System;
using SimCore;
using Xunit;

namespace SimCore.Tests
{
    public class RuleTests
    {
        [Fact]
        public void PMSettingsOutsideTheirRangeThrow()
        {
            CPMBase pmBase = new CPMBase();
            pmBase.PeriodLength = 0;
            pmBase.Type = CPMBase.PMTypeEnum.Weekly;
            Assert.Throws<Exception>(() => pmBase.PeriodLength = 0);
            Assert.Throws<Exception>(() => pmBase.StartTime = 24.5);
            Assert.Throws<Exception>(() => pmBase.StartWeek = 53);
            Assert.Throws<Exception>(() => new CPM(() => { }).SetPM(pmBase, 4));
            Assert.Throws<Exception>(() => new CPM(null).StartPMScheduling(DateTime.Now, 0));
            Assert.Throws<Exception>(() => new CPMHour(new CPMBase[4], (i, l) => { }, 3600).MaxUpperLimitSeconds = 3600);
        }

        [Fact]
        public void NegativeTimesAndCountsThrow()
        {
            // A negative wait time is refused when the timer object is built, before any
            // activation.
            Assert.Throws<Exception>(() => new WaitTime(s => { }, -1, null));
            Assert.Throws<Exception>(() => new WaitPauseObject(-1, null, (w, i) => { }));
            Assert.Throws<Exception>(() => new Resource(1).SetNewTime(null, -1));
            Assert.Throws<Exception>(() => new CResource().SetNewTime(null, -1));
            Assert.Throws<Exception>(() => new Resource(-2));
            Assert.Throws<Exception>(() => new CMTBF(null, false).MTBFSeconds = -1);
            // Availability is refused at one above 100, and MTBFSeconds below zero, each on a
            // fresh CMTBF.
            Assert.Throws<Exception>(() => new CMTBF(null, false).Availability = 101);
            Assert.Throws<Exception>(() => Scheduler.scheduler().SetSchedulerPace(0));
        }
    }
}
