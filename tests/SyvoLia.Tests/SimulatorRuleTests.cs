using System;
using SyvoLia.Baseclasses;
using Xunit;

namespace SyvoLia.Tests
{
    public class SimulatorRuleTests
    {
        [Fact]
        public void StartWithoutCallbackIsRefused()
        {
            Simulator.Initialize();
            Assert.Throws<Exception>(() => Simulator.Instance.Start(new DateTime(2024, 1, 1), new DateTime(2024, 1, 2), null, false, Guid.NewGuid()));
        }

        [Fact]
        public void EndDateMustFollowStartDate()
        {
            Simulator sim = Simulator.Instance;
            sim.SimulationStartDate = new DateTime(2024, 1, 10);
            Assert.Throws<Exception>(() => sim.SimulationEndDate = new DateTime(2024, 1, 10));
            sim.SimulationEndDate = new DateTime(2024, 1, 12);
            Assert.Equal(new DateTime(2024, 1, 12), sim.SimulationEndDate);
        }

        [Fact]
        public void LognormalTimesKeepTheirGivenMean()
        {
            DistributionInfo times = new DistributionInfo(DistributionInfo.DistributionEnum.LogNormal);
            times.ValueList = new double[] { 3, 4 };
            double sum = 0;
            for (int i = 0; i < 20000; i++)
                sum += times.GetNextValue();
            Assert.InRange(sum / 20000, 2.5, 3.5);
        }

        // With no PM queued the vehicle's PM schedules answer 0 and start nothing, each time they are asked.
        [Fact]
        public void PMSchedulesWithNothingQueuedCanBeAskedAgain()
        {
            PMScheduleMultiProcess schedules = new PMScheduleMultiProcess(new PMScheduleMulti());
            Assert.Equal(0, schedules.Time4LastPM());
            Assert.Equal(0, schedules.Time4LastPM());
            schedules.Start2DoPM(null);
            schedules.Start2DoPM(null);
        }

        [Fact]
        public void PeriodFrom29FebruaryIsActiveInALaterNonLeapYear()
        {
            TimeSchedulePeriod period = new TimeSchedulePeriod(true);
            period.AlwaysRun = false;
            period.StartDate = new DateTime(2024, 2, 29);
            period.EndDate = new DateTime(2024, 3, 10);
            Assert.True(period.IsActive(new DateTime(2025, 3, 5)));
            Assert.False(period.IsActive(new DateTime(2025, 3, 11)));
        }

        private class Crew : ResourcePool
        {
            public Crew(ResourceInfo unit) : base(-1) { Resources = new[] { unit }; }
        }

        private class CrewUser : IResourceUser
        {
            public Guid ID { get; } = Guid.NewGuid();
            public bool IsWaitingForResource => false;
            public double ResourcePriority => 0;
            public void CheckResource() { }
            public double LastCheckedTime { get; set; }
        }

        // A user holding the pool's one unit checks whether the pool can serve it: the check counts the unit and the user
        // keeps it (the check released it).
        [Fact]
        public void CheckingAPoolKeepsTheUnitHeld()
        {
            ResourceInfo unit = new ResourceInfo(-1) { ShiftMode = ResourceInfo.ShiftModeEnum.RunAlways };
            unit.AvailabilityChanged(true);
            CrewUser user = new CrewUser();
            unit.UsedByID = user.ID;
            Assert.Equal(0, new Crew(unit).ReserveResource(null, user, 1, 0, true, true));
            Assert.Equal(user.ID, unit.UsedByID);
        }

        // A change list in instant change mode has no callback to hand its changes to: it is refused as it starts (it ran,
        // and its performance factor of 0 made the work take no time).
        [Fact]
        public void InstantChangeListWithoutCallbackIsRefused()
        {
            ChangeList list = new ChangeList { ChangeType = ChangeList.ChangeTypeEnum.InstantChange };
            Assert.Equal("A callback must exist when the change mode is set to Instant change", Assert.Throws<Exception>(() => list.Body()).Message);
        }
    }
}
