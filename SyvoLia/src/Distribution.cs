using System;

namespace SyvoLia.Baseclasses
{
  

    #region Standard Random Variable
    /// <summary>
    /// Uniform(0,1) source: a base-10^8 linear congruential generator picks a slot in a 128-entry
    /// table, and a multiplicative generator refills that slot.
    /// </summary>
    [Serializable]
    public class RandomStream
    {
        long MSeed;
        long LSeed;
        protected long originalMSeed;
        protected long originalLSeed;
        /// <summary>
        /// These statics are shared by every instance, so the first instance built with the default
        /// seeds fixes the default table and start seeds for the whole process.
        /// </summary>
        static bool _initialized = false;
        //See initialization
        static double[] defaultSeries = new double[128];
        static long startMSeed = 0;
        static long startLSeed = 0;

        #region Statistical Tests

        /// <summary>
        ///Test for Uniform(0,1)
        ///Only for visibility change to public
        ///</summary>
        public double Error()
        {
            // Chi-square style check over 10000 draws into 100 bins. It consumes draws, so calling
            // it shifts the stream.
            long i;
            long[] k = new long[100];
            for (i = 0; i < 100; i++)
                (k[i]) = 0;
            for (i = 0; i < 10000; i++)
                (k[(long)(Uniform() * 100)])++;
            long sum = 0;
            for (i = 0; i < 100; i++)
                sum += k[i] * k[i];
            double numerator = 100 * sum;
            // This is the chi-square statistic, sum(k^2)*100/10000 - 10000. Subtracting from 1
            // after dividing by 100 puts an ideal generator near 0.
            double denominator = numerator / 10000 - 10000;
            return (1 - (denominator) / 100);
        }
        #endregion Statistical Tests

        double[] series = new double[128]; //For shuffling numbers

        #region Constructor

        protected RandomStream(long MGSeed, long LCGSeed)
        {
            InitializeSeed(MGSeed, LCGSeed);
        } //end Constructor

        #endregion Constructor

        #region Standard Methods

        /// <summary>
        ///Calculates a uniform(0,1) random number using a combination of
        ///multiplicative congruential Generator for shuffuling and a
        ///linear  congruential Generator for seed generating.
        ///Because the probablity of getting the same random numbers in
        ///one simulation run is getting increasingly likely, we should
        ///shuffle the numbers better.
        ///Period length: 10^9+10^8
        /// </summary>
        protected double Uniform()
        {
                // Multiplies LSeed by 31415821 modulo 10^8 in split 4-digit halves so the products
                // stay inside a long, then adds 1.
                long s2 = LSeed % 10000;
                long s1 = LSeed / 10000;
                long a1 = 5821;
                long a2 = 3141;
                LSeed = ((((s2 * a2 + s1 * a1) % 10000) * 10000 + s2 * a1) % 100000000 + 1) % 100000000;
                // The new LSeed picks which slot to return. The slot is then refilled, so values
                // come out in shuffled order, not the order generated.
                long j = LSeed % series.Length;
                double temp = series[j];
                series[j] = MGen();
                return temp;
        } //end Uniform

        /// <summary>
        ///Copy enclosed random variable object in this object
        /// </summary>
        protected void copy(RandomStream toCopy)
        {
            // Guards against self-copy. Only the seeds and the table are copied; the original
            // seeds are not.
            if (this == toCopy)
                return;
            MSeed = toCopy.MSeed;
            LSeed = toCopy.LSeed;
            for (int i = 0; i < 128; i++)
                series[i] = toCopy.series[i];
        } //end copy

        /// <summary>
        ///Simple Multiplicative congruential Generator.
        ///Used for shuffling the random numbers in Uniform().
        ///Period length: 4194304- not sure
        /// </summary>
        private double MGen()
        {
            //a1 and a2 are largest values that will ensure ((a1*a2)+1) <
            //2^26=67108864;  (21,21)(23,23)(25,25):2097152 : 4194304
            MSeed = (MSeed * 25) % 67108864;
            // The three multiplies together are MSeed*3125 mod 2^26. Starting from an odd seed
            // keeps the result nonzero.
            MSeed = (MSeed * 25) % 67108864;
            MSeed = (MSeed * 5) % 67108864;

            // Fallback so the generator never gets stuck at 0.
            if (MSeed == 0)
                MSeed = 1;

            // Result lies in (0,1) with a step of 2^-26.
            return (double)MSeed / 67108864;
        } //end MGen

        /// <summary>
        ///Extracts parts of the seed and splits into odd and even numbers.
        ///This is to avoid all zeros after some time and only to give
        ///the program strong enough values to work with.
        ///A seed of [0,2^16] is called a weak seed because the assures the generator
        ///will not work properly. MGen generator works best with MSeed = [2^24,2^26]
        ///With [30,299] we achieve best performance out of the generators in the package.
        ///Weak seeds: [0,32767]
        ///Weak seedsets: MSeed = 0, LSeed <API/393235376> [0,2^16]
        ///Anti seedsets: LSeed = MSeed -1, 4MSeed-3
        /// 
        /// Sets MSeed, LSeed and the first 128 numbers in series.
        /// </summary>
        private void InitializeSeed(long MGSeed, long LCGSeed)
        {
            // The seeds are stored before any substitution, so Reset compares against what the
            // caller passed.
            originalMSeed = MGSeed;
            originalLSeed = LCGSeed;

            // A zero seed is replaced by the built-in default pair.
            if (MGSeed == 0) MGSeed = 772531;
            if (LCGSeed == 0) LCGSeed = 1878892440;

            //Needs to avoid MSeed = 0
            if ((MGSeed & 1) == 0) MGSeed--;
            if (MGSeed < 0) MGSeed = -MGSeed;
            if (LCGSeed < 0) LCGSeed = -LCGSeed;
            MSeed = MGSeed;
            LSeed = LCGSeed;

            bool usedefaultSeq = true;

            // The cached default table is used only when both seeds end up at the defaults after
            // adjustment.
            if (MGSeed != 772531 || LCGSeed != 1878892440)
                usedefaultSeq = false;

            for (int i = 0; i < series.Length; i++)
            {
                if (usedefaultSeq)
                {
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
                {
                    series[i] = MGen();
                }
            }
            // On later default-seeded instances the seeds are rewound to their state after the
            // first table fill, so every default instance yields the same sequence.
            if (usedefaultSeq)
            {
                if (!_initialized)
                {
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
        } //end InitializeSeed

        ///<summary> Resets to original Seeds </summary>
        public virtual void Reset(long lcgSeed, long mgSeed)
        {
            // Both branches reinitialize; the else branch just reuses the stored originals, which
            // are equal to the arguments.
            if (mgSeed != originalMSeed || lcgSeed != originalLSeed)
                InitializeSeed(mgSeed, lcgSeed);
            else
                InitializeSeed(originalMSeed, originalLSeed);
        }//end Reset

        #endregion Standard Methods
    } //end RandomStream class

    #endregion Standard Random Variable

    #region Distributions
    [Serializable]
    public class Distribution : RandomStream
    {
        Troschuetz.Random.LognormalDistribution logNormal;
        Troschuetz.Random.StandardGenerator standardGenerator;
        /// <summary>
        /// Holds the second value from the last polar-method pair; 0 means none is pending.
        /// </summary>
        double z; //For Normal

        #region Constructor

        public Distribution(long MGSeed, long LCGSeed)
            : base(MGSeed, LCGSeed)
        {
            z = 0;
            // The Troschuetz generator is seeded from the truncated MG seed only, so Lognormal2
            // does not depend on the LCG seed.
            standardGenerator = new Troschuetz.Random.StandardGenerator((int)MGSeed);
            logNormal = new Troschuetz.Random.LognormalDistribution(standardGenerator);
        } //end Constructor
        #endregion Constructor

        #region Distribution Methods

        /// <summary>
        ///Normal distribution using the Polar method
        /// </summary>
        public double Normal(double mean, double deviation)
        {
            double v1, v2, r, fac;
            // Hands out the cached second value of the pair before drawing new ones.
            if (z != 0)
            {
                v1 = z;
                z = 0;
            }
            else
            {
                do
                {
                    v2 = 2 * Uniform() - 1;
                    r = 2 * Uniform() - 1;
                    fac = v2 * v2 + r * r;
                }
                while (fac >= 1);

                fac = Math.Sqrt(-2 * Math.Log(fac) / fac);

                v1 = v2 * fac;
                z = r * fac;
            }
            return mean + v1 * deviation;
        } //end Normal distribution

        /// <summary>
        ///Uniformly distributed from low to high
        /// </summary>
        public double Uniform(double low, double high)
        {
            return (low + (high - low) * Uniform());
        }//end Uniform dist from low to high

        /// <summary>
        ///Exponentially distrbuted with parameter mean
        /// </summary>
        public double Exponential(double mean)
        {
            return (-mean * Math.Log(Uniform()));
        } //end Exponential distribution

        /// <summary>
        ///Lognormal distribution of mean log(e) of mu and std.dev. sigma
        /// </summary>
        public double Lognormal(double mu, double sigma)
        {
            return (Math.Exp(Normal(mu, sigma)));
        } //end Lognormal distribution w/logs

        /// <summary>
        ///Calculates a random number using a Lognormal distrbution of mean log(e) of mu
        ///and std.dev. sigma. This is to avoid that "log" number has to be negative.
        /// </summary>
        public double Lognormal2(double mu, double sigma)
        {
            // The parameters are set on the shared instance before each draw, so every call may
            // use different values.
            logNormal.Mu = mu;
            logNormal.Sigma = sigma;
            return logNormal.NextDouble();
        } //end Lognormal distribution without logs

        /// <summary>
        ///Three value parameter triangular distribution from min, to max with mode c
        /// </summary>
        public double Triangular(double min, double max, double c)
        {
            // Inverse-CDF sampling: u at or below (c-min)/(max-min) falls on the rising side of
            // the triangle.
            double u = Uniform(0, 1);
            double v = 1 - u;
            if (u <= (c - min) / (max - min)) 
            {
                return (min + Math.Sqrt((max - min) * (c - min) * u));
            }
            else 
            {
                return (max - Math.Sqrt((max - min) * (max - c) * v));
            }
        } //end Triangular distribution

        #endregion Distribution Methods
        /// <summary>
        /// Reseeds the Troschuetz generator only when the seeds changed, then resets both streams
        /// and drops any cached normal value so the run starts from a clean state.
        /// </summary>
        public override void Reset(long lcgSeed, long mgSeed)
        {
            if (mgSeed != originalMSeed || lcgSeed != originalLSeed || standardGenerator==null)
                standardGenerator.seed = (int)mgSeed;
            standardGenerator.Reset();
            base.Reset(lcgSeed, mgSeed);
            z = 0;
        }//end Reset
    } //end Distribution class

    #endregion Distributions
}
