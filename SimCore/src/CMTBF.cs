namespace SimCore
{
    #region Using Directives

    using System;
    using System.Runtime.Serialization;

    using log4net.Util;

    #endregion

    /// <summary>
    /// This class caluclates failure and repair behaviour to simulate availability.
    /// </summary>
    [Serializable]
    public class CMTBF : CProcess, ISerializable
    {
        /// <summary>
        /// When dealing with seconds, the limit is 2000000000 seconds which is 66 years. Such a high MTBF value cannot be used really,
        /// but the CProcess object cannot break until 2^31 seconds or 68 years anyway. To be afe, we don't allow any higher value anyway.
        /// </summary>
        private const int MAX = 2000000000;

        /// <summary>
        /// The MTBF period is spent inside MTBFResource.Use. Taking the resource down (Halt)
        /// stretches the time until the next failure.
        /// </summary>
        private Resource MTBFResource = new Resource(1);
        private COrderList OLRepair = new COrderList();
        private COrderList OLNewPeriod = new COrderList();

        /// <summary>
        /// This field is static, so the count is shared by all CMTBF instances, and Reset clears it
        /// for every instance.
        /// </summary>
        static int tt = 0;    // used for statistics in the body loop.

        int mtbfSeconds;
        int mttrSeconds;
        int mttrDeviation;

        /// <summary>
        /// We calculate the distribution values one time to spare time.
        /// </summary>
        double MTTRlognormal;
        /// <summary>
        /// The deviation value for the lognormal distribution of the repair time.
        /// </summary>
        double MTTRdevLognormal;

        /// <summary>
        /// The repair time remaining. Start2Repair reduces it by the simulated time held and rounds
        /// it to 2 decimals.
        /// </summary>
        double m_Time2Repair = 0;
        private bool Restart;

        /// <summary>
        /// Used for statistics. 
        /// </summary>
        public double CurrentMtbfTime;

        /// <summary>
        /// Flag to indicate to the handling function that the process is broken and under repair.
        /// </summary>
        public bool Broken;
        private MTBFDelegate MTBFCallback;
        private bool StartDirectly = true;

        /// <summary>
        /// Container for the process that'll repair this process. I.e. if a process
        /// has a failure assigned to the MTBF object, this is the process that repairs
        /// the "broken" process.
        /// </summary>
        private CProcess RepairProcess;
        private double TimeWhenBroken;

        /// <summary>
        /// Contains wether the last new period attempted failed or not.
        /// </summary>
        private bool NewPeriodFailed;

        /// <summary>
        /// A no-failure period maximum limit, i.e. the failure may first happen after this time.
        /// </summary>
        private double maximumLimitSeconds = -1;
        /// <summary>
        /// Defines wether the failure handling is enabled.
        /// </summary>
        private bool enabled = true;

        /// <summary>
        /// Number of seconds between each failure (No distribution). To be compatible with the availability option
        /// in the xmlparser, only this value is accessible from that class.
        /// </summary>
        private int easyMtbfSeconds = 30 * 60 * 60;
        /// <summary>
        /// Manually set that we're in test mode
        /// </summary>
        private bool testMode;
        /// <summary>
        /// Shared random source for all instances. ResetGlobal must create it before any Body
        /// draws, or dc is null.
        /// </summary>
        private static CDistribution dc;

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // to make it possible to add new variables, we make it possible to have different version
            // in the serialization.
            info.AddValue("mtbfVer", 1);
            info.AddValue("mtbf", mtbfSeconds);
            info.AddValue("mttr", mttrSeconds);
            info.AddValue("mttrdev", mttrDeviation);
            info.AddValue("maximum", maximumLimitSeconds);
            info.AddValue("enabled", Enabled);
            info.AddValue("easyMTBF", easyMtbfSeconds);
        }

        protected CMTBF(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            mtbfSeconds = info.GetInt32("mtbf");
            MTTRSeconds = info.GetInt32("mttr");
            MTTRdev = info.GetInt32("mttrdev");
            // The value is written as a double and read back with GetInt32, so fractional limits
            // do not round-trip.
            maximumLimitSeconds = info.GetInt32("maximum");
            Enabled = info.GetBoolean("enabled");

            // easyMTBF may be missing in older streams, and the field default is then kept.
            try
            {
                easyMtbfSeconds = info.GetInt32("easyMTBF");
            }
            catch { };
        }

        public CMTBF(MTBFDelegate callback, bool startDirectly)
            : base(false)
        {
            MTBFCallback = callback;
            StartDirectly = startDirectly;
        }

        public void NewMTBFPeriod()
        {
            // MTBF == 0 means that the process cannot break since the time between failures is zero.
            if (MTBFSeconds == 0)
            {
                NewPeriodFailed = true;
                return;
            }

            // A period is requested only when none is already pending. A maximum limit of 0 blocks
            // new periods entirely.
            if (maximumLimitSeconds != 0 && OLNewPeriod.BackOrder == 0)
            {
                OLNewPeriod.Order(true);
            }

            NewPeriodFailed = false;
        }

        public void Halt()
        {
            MTBFResource.TakeDown();
        }

        public void Continue()
        {
            // Bringing the resource up is skipped while MTBF is 0, so it stays down and no failure
            // time passes.
            if (mtbfSeconds != 0) // zero means that MTBF is disabled. Lock the locking MTBF object
                MTBFResource.BringUp();
        }

        public void Start2Repair(CProcess Entity2Repair)
        {
            double StartTime = Scheduler.scheduler().CurrentTime();
            RepairProcess = Entity2Repair;

            // The repair is held on whichever process is running. Hold only acts on the current
            // process.
            if (CProcess.Current == this)
            {
                Hold(Time2Repair);
            }
            else
            {
                RepairProcess.Hold(Time2Repair);
            }

            double EndTime = Scheduler.scheduler().CurrentTime();
            // Example: 300 s to repair, held from t=1000 until t=1120 (interrupted early), leaves
            // 180. A negative value can only arise if the process was held longer than requested.
            m_Time2Repair -= (EndTime - StartTime);
            m_Time2Repair = Math.Round(m_Time2Repair, 2);

            if (m_Time2Repair < 0)
            {
                throw new Exception("Time to repair is below zero!!");
            }

            // Only a fully completed repair clears Broken. A partial repair leaves the remainder
            // for the next Start2Repair.
            if (m_Time2Repair == 0)
            {
                Broken = false;
                Stop2Repair();
            }
        }

        public void Stop2Repair()
        {
            // When this object repaired itself, its own Body is released from OLRepair.Wait.
            if (RepairProcess == this)
            {
                OLRepair.Order(true);
                RepairProcess = null;
                return;
            }

            if (RepairProcess == null)
            {
                return;
            }

            if (m_Time2Repair != 0)
            {
                RepairProcess.ReActivate();
            }
            else
            {
                OLRepair.Order();
            }

            RepairProcess = null;
        }

        public override void Body()
        {
            double mtbf = 0;

            while (Terminated == false)
            {
                OLNewPeriod.Wait(this);

                Restart = false;
                tt++;

                if (TestMode == false)
                {
                    // Exponential draw with mean MTBFSeconds. Test mode uses the mean itself so
                    // that runs are deterministic.
                    mtbf = dc.Exponential(MTBFSeconds);
                }
                else
                {
                    mtbf = MTBFSeconds;
                }

                CurrentMtbfTime = mtbf; // for statistics

                // The drawn value is recorded for statistics before being capped at the no-failure
                // limit.
                if (maximumLimitSeconds > 0 && mtbf > maximumLimitSeconds)
                {
                    mtbf = maximumLimitSeconds;
                }

                if (Broken == false)
                {
                    // Already broken means the period is not spent again. The loop moves straight
                    // on to the failure handling.
                    MTBFResource.Use(this, mtbf);
                }

                // Reaching the cap exactly means the limit period ended, and this is reported as
                // availability rather than as a failure.
                if (maximumLimitSeconds == mtbf)
                {
                    // The "failure" is actually just the finish of the maximum limit period.
                    // we therefore not call this as a failure, but as a back to normal activity.
                    MTBFCallback(false, AvailabilitySourceEnum.Time);
                }
                else
                {
                    if (maximumLimitSeconds > 0)
                    {
                        maximumLimitSeconds -= mtbf;
                    }

                    // MTBFSeconds set while waiting marks Restart. The pending period is then
                    // abandoned without a failure.
                    if (Restart == false)
                    {
                        // Comparing with NaN using == is always false, so only the MTTR == 0
                        // marker (double.MinValue) leads to a zero repair time.
                        if (MTTRlognormal == double.MinValue || MTTRlognormal == double.NaN)
                        {
                            m_Time2Repair = 0;
                        }
                        else
                        {
                            // The draw is truncated to whole seconds, so short repair times can
                            // come out as 0 and cause no failure.
                            m_Time2Repair = (int)dc.Lognormal(MTTRlognormal, MTTRdevLognormal);
                        }

                        if (m_Time2Repair != 0)
                        {
                            Broken = true;
                            TimeWhenBroken = Scheduler.scheduler().CurrentTime();

                            MTBFCallback(true, AvailabilitySourceEnum.Time);

                            if (m_Time2Repair != 0)
                            {
                                OLRepair.Wait(this);
                            }

                            // A limit used up by the failure reports recovery as soon as the
                            // repair finishes.
                            if (maximumLimitSeconds == 0)
                            {
                                MTBFCallback(false, AvailabilitySourceEnum.Time);
                            }
                        }
                    } // end if (Restart == false)
                } // end if(maximumLimitSeconds == mtbf)
            }// end while Terminated = false

            // Reached only after terminate. Cancel gives up the processor if this process is still
            // scheduled.
            Cancel();
        } // end Body

        public void BrokenNow()
        {
            if (maximumLimitSeconds > 0)
            {
                // The time spent broken since TimeWhenBroken is charged against the no-failure
                // limit, with a floor of 0.
                maximumLimitSeconds -= (Scheduler.scheduler().CurrentTime() - TimeWhenBroken);

                // We don't like negative values, though the 'BrokenNow' might be called
                // regardless of if there actually is a Maximum limit
                if (maximumLimitSeconds < 0)
                {
                    maximumLimitSeconds = 0;
                }
            }
        }

        /// <summary>
        /// Set a callback method to get reports on failure and repair activities.
        /// </summary>
        /// <param name="callback">Event handle to activate when a failure happens.</param>
        public void SetCallback(MTBFDelegate callback)
        {
            MTBFCallback = callback;
        }

        /// <summary>
        /// Reset this class and clear the order lists. At the same time we free all the resources again
        /// in case we were holding a failure.
        /// </summary>
        public void Reset()
        {
            maximumLimitSeconds = -1;
            m_Time2Repair = 0;
            Restart = false;

            OLRepair.Clear();
            OLNewPeriod.Clear();

            RepairProcess = null;
            TimeWhenBroken = 0;
            Broken = false;
            MTBFResource.ReleaseAll(true);
            tt = 0;
        }

        public static void ResetGlobal(long lcgSeed, long mgSeed)
        {
            if (dc == null)
            {
                // The constructor takes the seeds as (mg, lcg) while Reset takes (lcg, mg). The
                // argument order differs on purpose to match each signature.
                dc = new CDistribution(mgSeed, lcgSeed);
            }
            else
            {
                dc.Reset(lcgSeed, mgSeed);
            }
        }

        public void RepairNow()
        {
            OLRepair.Order();
            Broken = false;
        }

        public void CreateFailure()
        {
            if (Broken == false && Enabled == true)
            {
                Broken = true;
                // Releasing the resource ends the current MTBF Use period at once, so Body
                // proceeds to its failure branch.
                MTBFResource.ReleaseAll(false);
            }
        }

        public void IncreaseRepairTime(double amount)
        {
            // Extra time is added only while a repair is pending. A zero or negative remainder is
            // left as it is.
            if (m_Time2Repair > 0)
            {
                m_Time2Repair += amount;
            }
        }

        public override void terminate()
        {
            // The order lists and the resource are emptied before terminating, so Body is not left
            // blocked on them.
            OLNewPeriod.Clear();
            OLRepair.Clear();
            MTBFResource.ReleaseAll(true);
            base.terminate();
        }

        #region Properties
        /// <summary>
        /// Define the mean time between failure.
        /// </summary>
        public int MTBFSeconds
        {
            get
            {
                return mtbfSeconds;
            }
            set
            {
                // The range is 0..MAX, where 0 disables failures. MAX keeps times below 2^31
                // seconds.
                if (value < 0 || value > MAX)
                {
                    throw new Exception(string.Format("MTBF value must be between 0 and {0}", MAX));
                }

                mtbfSeconds = value;
                // Any changed MTBF discards the repair in progress.
                m_Time2Repair = 0;

                // start the failure again if the process isn't broken. Wait until it's repaired if broken.
                if (StartDirectly == true)
                {
                    {
                        if (NewPeriodFailed == true && Enabled == true)
                        {
                            NewMTBFPeriod();
                        }

                        // These branches act only while the process is inside a period or a
                        // repair, which is when it is not waiting for a new period.
                        if (OLNewPeriod.Current == 0)
                        {
                            if (value == 0)
                            {
                                Restart = true;

                                // A process waiting on a repair is released from it. Otherwise the
                                // current MTBF period is cut short (value>0) or frozen (value==0).
                                if (OLRepair.Current > 0)
                                {
                                    OLRepair.Order();
                                }
                                else
                                {
                                    MTBFResource.TakeDown();
                                }
                            }
                            else
                            {
                                Restart = true;

                                if (OLRepair.Current > 0)
                                {
                                    OLRepair.Order();
                                }
                                else
                                {
                                    MTBFResource.ReleaseAll(false);
                                }

                                NewMTBFPeriod();
                            }
                        }
                    }
                }
            } // end set
        } // end property

        /// <summary>
        /// The expected mean time to repair
        /// </summary>
        public int MTTRSeconds
        {
            get
            {
                return mttrSeconds;
            }
            set
            {
                if (value < 0 || value > MAX)
                {
                    throw new Exception(string.Format("MTTR value must be between 0 and {0}", MAX));
                }

                mttrSeconds = value;

                if (value == 0)
                {
                    // double.MinValue marks "no repair time" so that Body yields a zero repair. It
                    // also stops MTTRdev from recomputing.
                    MTTRlognormal = double.MinValue;
                    MTTRdevLognormal = 0;
                }
                else
                {
                    SetDistributionValues();
                }
            }
        }

        private void SetDistributionValues()
        {
            double ts = mttrSeconds;
            double ds = mttrDeviation;

            // Lognormal parameters from mean m and deviation s: mu = ln(m^2/sqrt(m^2+s^2)) and
            // sigma = sqrt(ln(1+s^2/m^2)). Example: m=100, s=0 gives mu = ln 100 ≈ 4.605 and sigma
            // = 0.
            MTTRlognormal = Math.Log(ts * ts / Math.Sqrt(ts * ts + ds * ds), Math.E);
            MTTRdevLognormal = Math.Sqrt(Math.Log((ts * ts + ds * ds) / (ts * ts), Math.E));
        }

        /// <summary>
        /// The deviation time of the repair time.
        /// </summary>
        public int MTTRdev
        {
            get
            {
                return mttrDeviation;
            }
            set
            {
                if (value < 0 || value > MAX)
                {
                    throw new Exception(string.Format("MTTR deviation value must be between 0 and {0}", MAX));
                }

                mttrDeviation = value;

                // The parameters are recomputed only once MTTRSeconds has set a non-zero mean, so
                // setting the deviation first has no effect until then.
                if (MTTRlognormal != double.MinValue)
                {
                    SetDistributionValues();
                }
            }
        }

        /// <summary>
        /// Current time needed to repair
        /// </summary>
        public double Time2Repair
        {
            get
            {
                return m_Time2Repair;
            }
        }

        /// <summary>
        /// Returns the current maximum limit of the time without any failure.
        /// </summary>
        public double MaximumLimitSeconds
        {
            get
            {
                return maximumLimitSeconds;
            }
            set
            {
                // Negative limits are accepted. Body applies the cap only when the limit is > 0,
                // and -1 means no limit.
                if (value < -MAX || value > MAX)
                {
                    throw new Exception(string.Format("Maximum limit for MTBF must be between -{0} and {0}", MAX));
                }

                maximumLimitSeconds = value;
            }
        }

        /// <summary>
        /// Number of seconds for a build up failure between every breakage (no distribution).
        /// </summary>
        public int EasyMtbfSeconds
        {
            get
            {
                return easyMtbfSeconds;
            }
            set
            {
                if (value <= 0)
                {
                    throw new Exception("The time between failure for easy availability must be above 0!");
                }

                easyMtbfSeconds = value;
            }
        }

        /// <summary>
        /// Set a simple availability for this CProcess. This method overrides <see cref="MTBFSeconds"/> and <see cref="MTTRSeconds"/>!
        /// </summary>
        public int Availability
        {
            set
            {
                if (value < 0 || value > 100)
                {
                    throw new Exception("Availability must be between 0 and 100%!");
                }

                int mtbfValue = easyMtbfSeconds;
                double availability = value;
                double calculation = 0;
                availability /= 100;
                // MTTR = MTBF·(1−A)/A. Example: 108000 s easy MTBF at 90% gives 12000 s of repair.
                // A value of 0% divides by zero, giving infinity, and the int cast produces an
                // undefined large value.
                calculation = (mtbfValue - availability * mtbfValue) / availability;

                // The assignment order matters: MTTR and its deviation must be set before
                // MTBFSeconds, because its setter may start a new period that uses them.
                MTTRSeconds = (int)calculation;
                // The deviation is fixed at 10% of the repair time.
                MTTRdev = (int)(calculation * 0.1);
                MTBFSeconds = mtbfValue;
            }
        }

        /// <summary>
        /// Enable or disable the Mean-Time-To-Failure.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                // New value is true, 
                if (NewPeriodFailed == true)
                {
                    if (value == true)
                    {
                        NewMTBFPeriod();
                    }
                }

                enabled = value;
            }
        }

        public bool TestMode
        {
            get
            {
                return testMode;
            }
            set
            {
                testMode = value;
            }
        }
        #endregion
        #region Event handling
        /// <summary>
        /// Callback delegate to manage failure callback events.
        /// </summary>
        public delegate void MTBFDelegate(bool Failure, AvailabilitySourceEnum source);
        #endregion
    }
}
