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
    }
}
