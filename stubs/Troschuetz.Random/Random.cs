// Stand-in for the Troschuetz.Random library: a seeded uniform generator and a lognormal
// distribution on top of it, with only the members SimCore and SyvoLia call.
using System;

namespace Troschuetz.Random
{
    /// <summary>
    /// Seeded pseudo-random generator of uniform numbers in [0, 1).
    /// </summary>
    [Serializable]
    public class StandardGenerator
    {
        private System.Random random;

        /// <summary>
        /// The seed that Reset starts the sequence from.
        /// </summary>
        public int seed;

        public StandardGenerator(int seed)
        {
            this.seed = seed;
            Reset();
        }

        /// <summary>
        /// Starts the sequence again from the seed.
        /// </summary>
        public void Reset()
        {
            random = new System.Random(seed);
        }

        /// <summary>
        /// Returns a uniform number in [0, 1).
        /// </summary>
        public double NextDouble()
        {
            return random.NextDouble();
        }
    }

    /// <summary>
    /// Lognormal distribution: exp(Mu + Sigma * Z) with Z standard normal (Box-Muller).
    /// </summary>
    [Serializable]
    public class LognormalDistribution
    {
        private readonly StandardGenerator generator;

        public LognormalDistribution(StandardGenerator generator)
        {
            this.generator = generator;
            Mu = 0.0;
            Sigma = 1.0;
        }

        /// <summary>
        /// Mean of the underlying normal distribution.
        /// </summary>
        public double Mu { get; set; }

        /// <summary>
        /// Standard deviation of the underlying normal distribution.
        /// </summary>
        public double Sigma { get; set; }

        /// <summary>
        /// Draws the next lognormally distributed number.
        /// </summary>
        public double NextDouble()
        {
            double u1 = 1.0 - generator.NextDouble();
            double u2 = generator.NextDouble();
            double z = Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2);
            return Math.Exp(Mu + Sigma * z);
        }
    }
}
