/*
 * Checks the CDistribution random streams: the same seed pair gives the same sequence, a different
 * pair a different one, and Reset starts it again; then sample means of 10000 draws are compared
 * with each distribution's mean. Draw takes n uniform values between 0 and 1.
 */
using System;
using System.Linq;
using SimCore;
using Xunit;

namespace SimCore.Tests
{
    public class RandomTests
    {
        private static double[] Draw(CDistribution d, int n)
        {
            return Enumerable.Range(0, n).Select(i => d.Uniform(0, 1)).ToArray();
        }

        [Fact]
        public void SameSeedsGiveTheSameSequenceAndResetRestartsIt()
        {
            CDistribution d = new CDistribution(4711, 815);
            double[] first = Draw(d, 20);
            Assert.Equal(first, Draw(new CDistribution(4711, 815), 20));
            Assert.NotEqual(first, Draw(new CDistribution(4711, 816), 20));
            // Reset takes the seeds in the reverse order of the constructor: Reset(815, 4711)
            // repeats what new CDistribution(4711, 815) drew.
            d.Reset(815, 4711);
            Assert.Equal(first, Draw(d, 20));
        }

        [Fact]
        public void UniformStaysInBoundsAndExponentialHasItsMean()
        {
            CDistribution d = new CDistribution(12345, 67890);
            double[] u = Enumerable.Range(0, 10000).Select(i => d.Uniform(3, 7)).ToArray();
            Assert.All(u, x => Assert.InRange(x, 3, 7));
            // With 10000 uniform draws the smallest and largest must come within 0.01 of the
            // bounds 3 and 7.
            Assert.InRange(u.Min(), 3, 3.01);
            Assert.InRange(u.Max(), 6.99, 7);
            Assert.InRange(Enumerable.Range(0, 10000).Average(i => d.Exponential(50)), 48.5, 51.5);
        }

        [Fact]
        public void NormalTriangularAndLognormalHaveTheirMeans()
        {
            CDistribution d = new CDistribution(12345, 67890);
            double[] normal = Enumerable.Range(0, 10000).Select(i => d.Normal(10, 2)).ToArray();
            Assert.InRange(normal.Average(), 9.9, 10.1);
            Assert.InRange(Math.Sqrt(normal.Average(x => (x - 10) * (x - 10))), 1.9, 2.1);
            double[] triangular = Enumerable.Range(0, 10000).Select(i => d.Triangular(0, 12, 3)).ToArray();
            Assert.All(triangular, x => Assert.InRange(x, 0, 12));
            // The mean of a triangular distribution is (min + max + mode) / 3 = (0 + 12 + 3) / 3 =
            // 5.
            Assert.InRange(triangular.Average(), 4.9, 5.1);
            // Mean of a lognormal: exp(mu + sigma^2 / 2) = exp(1.125).
            Assert.InRange(Enumerable.Range(0, 10000).Average(i => d.Lognormal(1, 0.5)), 2.98, 3.18);
            // Lognormal2 is given the same parameters as Lognormal and must land in the same band
            // around exp(1.125), about 3.08.
            Assert.InRange(Enumerable.Range(0, 10000).Average(i => d.Lognormal2(1, 0.5)), 2.98, 3.18);
        }
    }
}
