using CodeSupport;
using Xunit;

namespace MineSimulator.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void StartWithoutAKeyEndsAtTheLicenceCheck()
        {
            SecurityException ex = Assert.Throws<KeyNotFoundException>(() => CodeUtil.Login());
            Assert.Equal("Key not found!", ex.Caption);
            Assert.False(CodeUtil.HasFeature(Feature.FeatureEnum.Simulation));
            Assert.Null(CodeUtil.GetHaspObject((int)Feature.FeatureEnum.SimulationDemo));
        }
    }
}
