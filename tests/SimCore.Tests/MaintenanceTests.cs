/*
 * Tests preventive maintenance timing in a simulation run. NewPM sets one PM slot of a CPM to a
 * type and period, starting Monday at 08:00, and logs each PM that falls due by type and each
 * limit reached as "limit"; the run logs each entry with its time. Calendar PMs are checked for
 * their period, for a restart during the wait and for a stop and a new start, and an hour PM for
 * counting only the time between Continue and Halt.
 */
using System;
using SimCore;
using Xunit;

namespace SimCore.Tests
{
    public class MaintenanceTests
    {
        /// <summary>
        /// One week in seconds: 604800.
        /// </summary>
        private const double Week = 7 * 24 * 3600;

        private static CPM NewPM(SimulationRun r, int index, CPMBase.PMTypeEnum type, int period)
        {
            CPM pm = new CPM(() => r.Record("limit"));
            CPMBase pmBase = pm.GetPM(index, true);
            pmBase.Type = type;
            pmBase.PeriodLength = period;
            pmBase.StartDay = DayOfWeek.Monday;
            pmBase.StartTime = 8;
            pm.NewPMCallback = type2 => r.Record(type2.ToString());
            return pm;
        }

        [Fact]
        public void CalendarPMFallsDueEveryPeriodFromItsWeekdayAndHour()
        {
            SimulationRun run = SimulationRun.Execute(r =>
            {
                // 2024-01-01 is a Monday; the PM is due Monday 08:00 every second week.
                NewPM(r, 0, CPMBase.PMTypeEnum.Weekly, 2).StartPMScheduling(new DateTime(2024, 1, 1, 8, 0, 0), 0);
                // Scheduling starts exactly at the PM's Monday 08:00, so it falls due at 0, then
                // every 2 weeks; holding 5 weeks gives 0, 2 and 4 weeks.
                r.Hold(5 * Week);
            });

            Assert.Equal(new[] { "Weekly@0", "Weekly@" + 2 * Week, "Weekly@" + 4 * Week }, run.Log);
        }

        [Fact]
        public void CalendarPMKeepsItsDayWhenRestartedDuringItsWait()
        {
            SimulationRun run = SimulationRun.Execute(r =>
            {
                CPM pm = NewPM(r, 0, CPMBase.PMTypeEnum.Weekly, 1);
                pm.StartPMScheduling(new DateTime(2024, 1, 1, 8, 0, 0), 0);
                r.Hold(2 * 24 * 3600);
                // A restart 2 days into the wait keeps the Monday: the next PMs still fall at 1
                // and 2 weeks.
                pm.Restart(0, -1);
                r.Hold(2 * Week);
            });

            Assert.Equal(new[] { "Weekly@0", "Weekly@" + Week, "Weekly@" + 2 * Week }, run.Log);
        }

        // Stopped on the first Tuesday and started again on the second Thursday: the Monday missed is passed over.
        [Fact]
        public void CalendarPMStartedAgainAfterAStopFallsDueOnItsDay()
        {
            SimulationRun run = SimulationRun.Execute(r =>
            {
                CPM pm = NewPM(r, 0, CPMBase.PMTypeEnum.Weekly, 1);
                pm.StartPMScheduling(new DateTime(2024, 1, 1, 8, 0, 0), 0);
                // Stopped at day 1 and started at day 10; the next Monday after that is day 14,
                // two weeks in, and the hold ends at day 15.
                r.Hold(24 * 3600);
                pm.StopPM();
                r.Hold(9 * 24 * 3600);
                pm.StartPM();
                r.Hold(5 * 24 * 3600);
            });

            Assert.Equal(new[] { "Weekly@0", "Weekly@" + 2 * Week }, run.Log);
        }

        [Fact]
        public void HourPMCountsOnlyOperatingTime()
        {
            SimulationRun run = SimulationRun.Execute(r =>
            {
                CPM pm = NewPM(r, 1, CPMBase.PMTypeEnum.OpHours, 2);
                pm.StartPMScheduling(new DateTime(2024, 1, 1), 0);
                // Operating time counts from Continue at 0; the halt from 1 h to 2 h leaves it one
                // hour behind the clock, so 2, 4 and 6 operating hours fall at 3, 5 and 7 h.
                pm.Continue();
                r.Hold(3600);
                pm.Halt();
                r.Hold(3600);
                pm.Continue();
                r.Hold(4 * 3600);
                // By 6 h two PMs have fallen due, at 3 h and 5 h.
                Assert.Equal(2, pm.NumberInToDoList);
                // Applies from the next hold on: the PM due at 6 h still comes, then the limit at 7 h.
                pm.SetMaximumEngineSeconds(7 * 3600);
                r.Hold(10 * 3600);
            });

            Assert.Equal(new[] { "OpHours@10800", "OpHours@18000", "OpHours@25200", "limit@28800", "OpHours@28800" }, run.Log);
        }
    }
}
