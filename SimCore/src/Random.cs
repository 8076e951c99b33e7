using System;

namespace SimCore {
    /// <summary>
    /// Combined generator: a linear congruential step picks a slot in a 128-entry table filled by a
    /// multiplicative generator, and that slot is returned and refilled.
    /// </summary>
    [Serializable]
    public class RandomStream
    {                                                                                                                                   
        private static bool _initialized = false;
        /// <summary>
        /// Shared table so every stream built with the default seed pair starts from the same
        /// values without regenerating them.
        /// </summary>
        private static double[] defaultSeries = new double[128];
        private static long startMSeed = 0, startLSeed = 0;
#pragma warning disable 1591
        long MSeed, LSeed;                                                                                                              
#pragma warning restore 1591
        protected long originalMSeed, originalLSeed;
        /// <summary>
        /// Renders a relative kind of error of how good the distribution approximates the uniformity. The range is 0.000 to 1.000 (the bigger, the better).
        /// This should not be used to determine quality [The quality of the results returned in a simulation model depend]It is a relative value of how good the random stream or distribution works.
        /// </summary>
        /// <returns></returns>
        public double Error()
        {
            const int cells = 100;
            const int numbers = 10000;

            long j;
            long[] serie = new long[cells];

            /* clear statistics array */
            for (j = 0; j < cells; j++)
            {
                serie[j] = 0;
            }

            for (j = 0; j < numbers; j++)
            {
                // Uniform() is below 1 for the index to stay within 0 to 99.
                serie[(int)(Uniform() * cells)]++;
            }

            long chi = 0;
            for (j = 0; j < cells; j++)
            {
                chi += serie[j] * serie[j];
            }

            // Equals cells times the sum of squared counts; with a perfectly even spread of 100
            // per cell this is 100*1000000, so result is 0.
            double chiDoubled = cells * chi;
            double result = chiDoubled / numbers - numbers;
            /* divide result by avg achievable difference so we might get the avg to approx. 100,00 irrespectively of how many random numbers we choose */
            return 1 - result / 100;
        }

        double[] series = new double[128];

        /// <summary>
        /// Entry point to the seed class
        /// </summary>
        /// <param name="MGSeed"> Multiplicative generator seed </param>
        /// <param name="LCGSeed"> Linear Congruential Generator seed </param>
        protected RandomStream(long MGSeed, long LCGSeed)
        {
            InitializeSeed(MGSeed, LCGSeed);
        }

        /// <summary>
        /// Random stream
        /// </summary>
        /// <returns></returns>
        protected double Uniform()
        {
            long LSeedLT, LSeedHT;
            long a, p;
            double result;
            long i;

            // Splits the seed into low and high four-digit halves so the multiplication stays
            // within long range modulo 10^8.
            LSeedLT = LSeed % 10000;
            LSeedHT = LSeed / 10000;

            a = (5821);
            p = (3141);
            LSeed = ((((LSeedLT * p + LSeedHT * a) % 10000) * 10000 + (LSeedLT * a)) % 100000000 + 1) % 100000000;
            // The new LCG value chooses which table slot is returned; the slot is then refilled by
            // MGen so the table keeps changing.
            i = LSeed % series.Length;//mod 128
            result = series[i];
            series[i] = MGen();
            return result;
        }

        /// <summary>
        /// Copies the values of a seed and the associated series.
        /// </summary>
        /// <param name="toCopy"> The seed you want to copy </param>
        protected void copy(RandomStream toCopy)
        {
            if (this == toCopy)
                return;
            MSeed = toCopy.MSeed;
            LSeed = toCopy.LSeed;
            for (int i = 0; i < series.Length; i++)
            {
                series[i] = toCopy.series[i];
            }
        }

        /// <summary>
        /// Sets a fixed value for a new seed.
        /// </summary>
        /// <param name="MGSeed"> Multiplicative generator seed </param>
        /// <param name="LCGSeed"> Linear Congruential Generator seed </param>
        private void InitializeSeed(long MGSeed, long LCGSeed)
        {
            // The seeds as passed are kept so Reset can tell whether the caller asks for the same
            // seeds again.
            originalMSeed = MGSeed;
            originalLSeed = LCGSeed;
            // Zero seeds are replaced by the default pair.
            if (MGSeed == 0)
                MGSeed = 772531;
            if (LCGSeed == 0)
                LCGSeed = 1878892440;
            // Forces the multiplicative seed odd before the sign is taken.
            if ((MGSeed & 1) == 0)
                MGSeed--;
            if (MGSeed < 0)
                MGSeed = -MGSeed;
            if (LCGSeed < 0)
                LCGSeed = -LCGSeed;
            MSeed = MGSeed;
            LSeed = LCGSeed;
            bool isDefault = true;
            // Only the exact default pair after normalisation shares defaultSeries and the stored
            // start seeds.
            if (MGSeed != 772531 || LCGSeed != 1878892440)
                isDefault = false;
            for (int i = 0; i < series.Length; i++)
            {
                if (isDefault)
                {
                    // Shall we reuse the series from the base seed or should we generate a new

                    if (!_initialized)
                    {
                        series[i] = MGen();
                        defaultSeries[i] = series[i];
                    }
                    else
                    {
                        series[i] = defaultSeries[i];
                    }
                }
                else
                    series[i] = MGen();
            }
            // The first default stream records the seeds left after filling the table; later
            // default streams restore them, so all default streams produce the same sequence.
            if (isDefault)
            {
                if (!_initialized)
                {
                    // first initialization of the base seed, so we store the mseed and lseed
                    startMSeed = MSeed;
                    startLSeed = LSeed;
                    _initialized = true;
                }
                else
                {
                    MSeed = startMSeed;
                    LSeed = startLSeed;
                }
            }
        }

        /// <summary>
        /// Multiplies by 25*25*5 = 3125 modulo 2^26 in three steps to stay within range; a zero
        /// state is forced to 1 so the generator cannot stick at zero.
        /// </summary>
        private double MGen()
        {
            MSeed = MSeed * 25 % 67108864;
            MSeed = MSeed * 25 % 67108864;
            MSeed = MSeed * 5 % 67108864;
            if (MSeed == 0)
                MSeed = 1;
            return (MSeed) / 67108864.0;
        }

        /// <summary>
        /// Changes the seed of the current stream to new seeds.
        /// </summary>
        /// <param name="lcgSeed"> Linear Congruential Generator seed </param>
        /// <param name="mgSeed"> Multiplicative generator seed </param>
        virtual public void Reset(long lcgSeed, long mgSeed)
        {
            // Both branches reinitialise; the same seeds lead to the same starting state.
            if (mgSeed != originalMSeed || lcgSeed != originalLSeed)
            {
                InitializeSeed(mgSeed, lcgSeed);
            }
            else
                InitializeSeed(originalMSeed, originalLSeed);
        }


    }

    [Serializable]
    public class CDistribution : RandomStream
    {
        Troschuetz.Random.LognormalDistribution logNormal;
        Troschuetz.Random.StandardGenerator standardGenerator;

        /// <summary>
        /// Seeds for streams that take no seeds of their own; 0 gives the default seeds.
        /// </summary>
        public static long MGSeed, LCGSeed;

        /// <summary>
        /// An attempt to hack a configureable input of a stochastic value.
        /// </summary>
        /// <param name="MGSeed">Multiplicative generator seed</param>
        /// <param name="LCGSeed">Linear Congruential Generator seed</param>
        public CDistribution(long MGSeed, long LCGSeed)
            : base(MGSeed, LCGSeed)
        {
            // z holds the spare normal value from the polar method; zero means none is cached.
            z = 0;
            // The seed is truncated to int for the library generator.
            standardGenerator = new Troschuetz.Random.StandardGenerator((int)(MGSeed));
            logNormal = new Troschuetz.Random.LognormalDistribution(standardGenerator);
        }

        /// <summary>
        /// Normal distribution.
        /// </summary>
        /// <param name="mean">The keyboard numerical value you want to assign to the random number's mean.</param>
        /// <param name="deviation">The keyboard numerical value you want to assign to the random number's standard deviation.</param>
        /// <returns></returns>
        public double Normal(double mean, double deviation)
        {
            double result;
            // The second value from the previous pair is used first; a genuinely zero spare would
            // be regenerated instead.
            if (z != 0.0)
            {
                result = z;
                z = 0.0;
            }
            else
            {
                double r, v1, v2;
                // Accept or reject test
                do
                {
                    v1 = 2.0 * Uniform() - 1.0;
                    v2 = 2.0 * Uniform() - 1.0;
                    r = v1 * v1 + v2 * v2;
                }
                while (r >= 1.0);

                // Remove log.

                r = Math.Sqrt(-2.0 * Math.Log(r) / r);

                // Assign results and return one.
                result = v1 * r;
                z = v2 * r;
            }
            return mean + result * deviation;
        }

        /// <summary>
        /// Returns a uniformly distributed random number.
        /// </summary>
        /// <param name="low"> Low boundary of distributed random number.</param>
        /// <param name="high"> High boundary of distributed random number.</param>
        /// <returns></returns>
        public double Uniform(double low, double high)
        {
            return low + (high - low) * Uniform();
        }

        /// <summary>
        /// The standardized statistical distribution expressed as a set of numerical data. Values are given in terms of terms of number of standard deviations from mean (z-scores) giving the probability in each direction.
        /// Saying that 1 standard deviation after the mean, is the frequency of exponential occurrence. At setup, you only have to specify the average arrival rate for exponential distributions.
        /// </summary>
        /// <param name="mean"> Keyboard numerical value you want to assign to the exponential value's mean. </param>
        /// <returns></returns>
        public double Exponential(double mean)
        {
            // Inverse-transform sampling; a Uniform() of exactly zero would give infinity.
            return -mean * Math.Log(Uniform());
        }


        /// <summary>
        /// Continous distribution. By setting the upper and lower boundaries, lognormal gives a distribution skewed toward the upper limit.
        /// </summary>
        /// <param name="mu">Keyboard numerical value you want to assign to parameter A (A > 0). Similar to the normal, but with A> 0, producing a skewed distribution.</param>
        /// <param name="sigma">Keyboard numerical value you want to assign to parameter B (B > 0).</param>
        /// <returns></returns>
        public double Lognormal(double mu, double sigma)
        {
            return Math.Exp(Normal(mu, sigma));
        }

        /// <summary>
        /// Another implementation of lognormal.
        /// </summary>
        /// <param name="mu">Keyboard numerical value you want to assign to parameter A (A > 0)</param>
        /// <param name="sigma">E Keyboard numerical value you want to assign to parameter B (B > 0).</param>
        /// <returns></returns>
        public double Lognormal2(double mu, double sigma)
        {
            logNormal.Mu = mu;
            logNormal.Sigma = sigma;
            return logNormal.NextDouble();
        }

        /// <summary>
        /// Continous distribution. Bounded by the lower boundary, the mode and the upper boundary.
        /// </summary>
        /// <param name="min">Triangular's lower boundary.</param>
        /// <param name="max">Triangular's upper boundary.</param>
        /// <param name="c">The location on the X-axis of the most likely value (c is the triangle distribution's mode).</param>
        /// <returns></returns>
        public double Triangular(double min, double max, double c)
        {
            double tmpU01 = Uniform(0, 1);
            double mtmpU01 = 1 - tmpU01;
            // Below the mode's cumulative share the left branch applies; e.g. min 0, max 10, c 5
            // gives a threshold of 0.5.
            if (tmpU01 <= (c - min) / (max - min))
                return (min + Math.Sqrt((max - min) * (c - min) * tmpU01));
            return (max - Math.Sqrt((max - min) * (max - c) * mtmpU01));
        }

        /// <summary>
        /// Resets the current stream object to a new state. All previous values are rescued through this call - the generator is a new one.
        /// </summary>
        /// <param name="lcgSeed">Linear Congruential Generator seed</param>
        /// <param name="mgSeed">Multiplicative generator seed</param>
        public override void Reset(long lcgSeed, long mgSeed)
        {
            // Only changed seeds reseed the library generator; it is reset in every case.
            if (mgSeed != originalMSeed || lcgSeed != originalLSeed || standardGenerator == null)
            {
                standardGenerator.seed = (int)(mgSeed);
            }
            standardGenerator.Reset();
            base.Reset(lcgSeed, mgSeed);
            // Dropped so no cached normal from the old stream leaks into the new one.
            z = 0;
        }

        /// <summary>
        /// Starts the stream again from the seeds it was created with.
        /// </summary>
        public void reset()
        {
            Reset(originalLSeed, originalMSeed);
        }

        double z;

    }
}
