/*
 * Decides when a loading location gets blocked by a boulder and how long fixing it takes. In
 * tonnage mode each fetched amount is counted down from a randomly drawn kilo threshold per rock
 * type; in per-round mode each fetch rolls against a risk percentage. When a boulder appears, a
 * fix time is drawn and the callback gets false. Start2Fix then either runs its own timer or holds
 * the caller's process, and BoulderFixed clears the state, draws new thresholds and calls back
 * with true. A separate slot lets one process claim the fixing work.
 */
using System;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;
namespace SyvoLia.Baseclasses
{
    public class BoulderStatusInfo
    {
        #region public Fields

        public BoulderInfo BoulderData;
        public bool BoulderAtFetch = true;
        public bool FixedAutomatically = true;
        /// <summary>
        /// Only cleared here, on Reset and when a boulder is fixed.
        /// </summary>
        public bool ShallFixBoulderNow;

        #endregion public Fields

        #region Variables

        /// <summary>
        /// Configured kilos between boulders per rock type, indexed by the RockTypeEnum value cast
        /// to int; it is not changed after construction, so thresholds can be redrawn from it.
        /// </summary>
        private long[] KilosBetweenBoulder = new long[2];

        /// <summary>
        /// Remaining kilos before the next boulder per rock type. Int32.MinValue marks a rock type
        /// that never produces a boulder; a value at or below zero means a boulder was triggered
        /// and the threshold awaits a redraw.
        /// </summary>
        private long[] KilosUntilNextBoulder = new long[2];

        /// <summary>
        /// When false, ore and waste share the ore counter, the ore frequency and the ore handling
        /// time.
        /// </summary>
        private bool HandleRocktypesDifferent = true;
        /// <summary>
        /// Receives false when a boulder appears and true when it has been fixed.
        /// </summary>
        public delegate void BoulderEventDelegate(bool boulderFixed);

        private bool hasBoulder;
        private CProcess FixProcess;

        /// <summary>
        /// Index 0 holds the log-space mean and index 1 the log-space standard deviation of the
        /// lognormal handling time, both derived in the constructor.
        /// </summary>
        private double[] OreHandlingTime = new double[2];
        private double[] WasteHandlingTime = new double[2];
        /// <summary>
        /// Fix time still outstanding for the current boulder; 0 when none is pending.
        /// </summary>
        private double time2Fix;
        /// <summary>
        /// Timer for automatic mode, created on the first fix and reused afterwards.
        /// </summary>
        private WaitTime FixBoulderProcess;
        private BoulderEventDelegate BoulderEventCallback;
        private BoulderModeEnum BoulderMode;

        public enum BoulderModeEnum
        {
            Tonnage,
            PerRound
        }
        /// <summary>
        /// Process that has claimed the fixing work; null while the slot is free.
        /// </summary>
        private CProcess BoulderFixer;
        #endregion Variables

        #region Constructor

        /// <summary>
        /// Tonnage mode. Each data array holds the kilos between boulders at index 0, and the mean
        /// and standard deviation of the handling time at indices 1 and 2.
        /// </summary>
        public BoulderStatusInfo(bool boulderAtFetch, int[] oreData, int[] wasteData, bool DifferRockTypes, bool fixAutomatically, BoulderEventDelegate fixedCallback)
        {
            BoulderAtFetch = boulderAtFetch;
            BoulderMode = BoulderModeEnum.Tonnage;
            double mean, stdev;
            mean = (double)oreData[1];
            stdev = (double)oreData[2];
            // Converts the plain mean m and deviation s into lognormal parameters: mu = ln(m^2 /
            // sqrt(m^2 + s^2)) and sigma = sqrt(ln((m^2 + s^2) / m^2)). Example: m = 60 and s = 0
            // give mu = ln 60 and sigma = 0.
            OreHandlingTime[0] = Math.Log((mean * mean) / Math.Sqrt((mean * mean) + (stdev * stdev)));
            OreHandlingTime[1] = Math.Sqrt(Math.Log(((mean * mean) + (stdev * stdev)) / (mean * mean)));

            mean = (double)wasteData[1];
            stdev = (double)wasteData[2];
            WasteHandlingTime[0] = Math.Log((mean * mean) / Math.Sqrt((mean * mean) + (stdev * stdev)));
            WasteHandlingTime[1] = Math.Sqrt(Math.Log(((mean * mean) + (stdev * stdev)) / (mean * mean)));
            // Make a copy of the values as the data will get modifiedy while reaching zero
            HandleRocktypesDifferent = DifferRockTypes;
            KilosBetweenBoulder[(int)RockTypeEnum.Ore] = (int)oreData[0];
            KilosBetweenBoulder[(int)RockTypeEnum.Waste] = (int)wasteData[0];

            KilosUntilNextBoulder[(int)RockTypeEnum.Ore] = GetFrequency(RockTypeEnum.Ore);
            KilosUntilNextBoulder[(int)RockTypeEnum.Waste] = GetFrequency(RockTypeEnum.Waste);

            // A zero draw, from a zero setting or from ten failed draws, becomes Int32.MinValue so
            // that GetAmount never counts down this rock type.
            if (KilosUntilNextBoulder[(int)RockTypeEnum.Ore] == 0)
            {
                KilosUntilNextBoulder[(int)RockTypeEnum.Ore] = Int32.MinValue;
            }
            if (KilosUntilNextBoulder[(int)RockTypeEnum.Waste] == 0)
            {
                KilosUntilNextBoulder[(int)RockTypeEnum.Waste] = Int32.MinValue;
            }

            FixedAutomatically = fixAutomatically;
            BoulderEventCallback = fixedCallback;
        }

        /// <summary>
        /// Per-round mode: the handling-time arrays and kilo counters stay unused, and the risk and
        /// fix time come from the BoulderInfo.
        /// </summary>
        public BoulderStatusInfo(BoulderInfo bi, BoulderEventDelegate fixedCallback)
        {
            BoulderAtFetch = bi.BoulderAtFetch;
            FixedAutomatically = bi.AutomaticallyFixed;
            BoulderMode = BoulderModeEnum.PerRound;
            BoulderData = bi;
            BoulderEventCallback = fixedCallback;
        }
        #endregion Constructor

        #region public Methods

        /// <summary>
        /// Wakes the held process early only when fix time remains, which cuts short the Hold in
        /// Start2Fix. FixProcess is cleared in every case.
        /// </summary>
        public void Stop2Fix()
        {
            if (time2Fix != 0 && FixProcess != null)
            {
                FixProcess.ReActivate();
            }
            FixProcess = null;
        }

        /// <summary>
        /// Clears any boulder and draws fresh thresholds for both rock types, with the same
        /// zero-to-MinValue rule as the constructor.
        /// </summary>
        public void Reset()
        {
            hasBoulder = false;
            time2Fix = 0;

            KilosUntilNextBoulder[(int)RockTypeEnum.Ore] = GetFrequency(RockTypeEnum.Ore);
            KilosUntilNextBoulder[(int)RockTypeEnum.Waste] = GetFrequency(RockTypeEnum.Waste);

            if (KilosUntilNextBoulder[(int)RockTypeEnum.Ore] == 0)
            {
                KilosUntilNextBoulder[(int)RockTypeEnum.Ore] = Int32.MinValue;
            }
            if (KilosUntilNextBoulder[(int)RockTypeEnum.Waste] == 0)
            {
                KilosUntilNextBoulder[(int)RockTypeEnum.Waste] = Int32.MinValue;
            }
            ShallFixBoulderNow = false;
        }

        public void GetAmount(long amount, RockTypeEnum rocktype)
        {
            switch (BoulderMode)
            {
                case BoulderModeEnum.Tonnage:
                    // Tonnage mode throws rather than allow fetching while a boulder blocks the
                    // location.
                    if (hasBoulder)
                    {
                        throw new Exception("Cannot fetch more from location! There is already a boulder!");
                    }
                    if (HandleRocktypesDifferent)
                    {
                        if (KilosUntilNextBoulder[(int)rocktype] != Int32.MinValue)
                        {
                            // Example: a threshold of 5000 kilos and two fetches of 3000 leave
                            // 2000, then -1000, which raises the boulder on the second fetch. The
                            // overshoot is lost when BoulderFixed draws a new threshold.
                            KilosUntilNextBoulder[(int)rocktype] -= amount;
                            if (KilosUntilNextBoulder[(int)rocktype] <= 0) hasBoulder = true;
                        }
                    }
                    else
                    {
                        if (KilosUntilNextBoulder[(int)RockTypeEnum.Ore] != Int32.MinValue)
                        {
                            KilosUntilNextBoulder[(int)RockTypeEnum.Ore] -= amount;
                            if (KilosUntilNextBoulder[(int)RockTypeEnum.Ore] <= 0) hasBoulder = true;
                        }
                    }
                    if (hasBoulder)
                    {
                        // The fix time is drawn for the rock type of the triggering fetch, even
                        // when the counters are shared.
                        time2Fix = GetHandlingTime(rocktype);
                        BoulderEventCallback(false);
                    }
                    break;

                case BoulderModeEnum.PerRound:
                    if (!hasBoulder)
                    {
                        // The roll is uniform from 0 to 100, so RiskOfBoulder acts as a percentage
                        // chance per fetch. A fetch while a boulder exists is ignored here rather
                        // than rejected.
                        double check = Simulator.GlobalDistribution.Uniform(0, 100.0);
                        if (check <= this.BoulderData.RiskOfBoulder)
                        {
                            hasBoulder = true;
                            time2Fix = GetHandlingTime(rocktype);
                            BoulderEventCallback(false);
                        }
                    }
                    break;
            }
        }

        public int GetHandlingTime(RockTypeEnum rockType)
        {
            double mean = 0.0, stdev = 0.0;

            switch (BoulderMode)
            {
                case BoulderModeEnum.Tonnage:
                    if (!HandleRocktypesDifferent || rockType == RockTypeEnum.Ore)
                    {
                        mean = OreHandlingTime[0];
                        stdev = OreHandlingTime[1];
                    }
                    else
                    {
                        mean = WasteHandlingTime[0];
                        stdev = WasteHandlingTime[1];
                    }
                    break;
                case BoulderModeEnum.PerRound:
                    // Per-round mode takes the value from the TimeToFix distribution, truncated to
                    // int, and skips the lognormal path.
                    double fingo = DistributionStatus.GetNextValue(this.BoulderData.TimeToFix, Guid.Empty);
                    return ((int)fingo);
            }

            // Makes up to ten lognormal draws with the converted parameters and returns the first
            // positive truncated value. If all ten fail, the failure is logged and 0 is returned,
            // as it is when the mean parameter is 0.
            if (mean != 0.0)
            {
                int counter, value = 0;
                for (counter = 0; counter < 10; counter++)
                {
                    value = (int)Simulator.GlobalDistribution.Lognormal(mean, stdev);
                    if (value > 0) break;
                }
                if (counter < 10)
                {
                    return value;
                }
                else
                {
                    Console.WriteLine("Boulder frequency cannot return valid value, despite of 10 tries!");
                }
            }
            return 0;
        }

        public void Start2Fix(CProcess p)
        {
            if (FixedAutomatically)
            {
                // Automatic mode does not block p: a timer runs for time2Fix and ends in
                // BoulderFixed(object), which also raises the callback.
                if (FixBoulderProcess == null)
                {
                    FixBoulderProcess = new WaitTime(BoulderFixed, time2Fix, null);
                    FixBoulderProcess.Activate();
                }
                else
                {
                    FixBoulderProcess.Time = time2Fix;
                    FixBoulderProcess.DoAgain();
                }
            }
            else
            {
                // Manual mode blocks p for the fix time. Stop2Fix can reactivate p early; the
                // elapsed time is then subtracted, so the remainder carries over to the next
                // Start2Fix call.
                double start = Simulator.Instance.CurrentSimulationTime;
                FixProcess = p;
                FixProcess.Hold(time2Fix);
                // Calculate what is left to fix after canceling the blast
                time2Fix -= Simulator.Instance.CurrentSimulationTime - start;
                // for some reason there are float-uncertainties, therefore round time to seconds
                time2Fix = Math.Round(time2Fix, 2);
                // Only a complete fix ends the boulder. BoulderFixed sets time2Fix to 0 before
                // Stop2Fix runs, so Stop2Fix just drops FixProcess without reactivating it.
                if (time2Fix == 0)
                {
                    BoulderFixed();
                    BoulderEventCallback(true);
                    Stop2Fix();
                    p.Hold(0);
                }
            }
        }

        public bool AssignProcessToFixBoulder(SimCore.CProcess p)
        {
            // Only one process may claim the fix at a time. A second claim returns false until
            // ReleaseAssignedFixProcess frees the slot, and the release does not check which
            // process calls it.
            if (BoulderFixer != null) return false;
            BoulderFixer = p;
            return true;
        }

        public void ReleaseAssignedFixProcess()
        {
            BoulderFixer = null;
        }

        #endregion public Methods

        #region private Methods

        /// <summary>
        /// Draws a threshold from the exponential distribution with the configured kilos as its
        /// parameter, using the ore setting when rock types are not handled differently. Up to ten
        /// draws are tried for a positive truncated value; a zero setting or ten failures return 0.
        /// </summary>
        private int GetFrequency(RockTypeEnum rocktype)
        {
            long frequency = 0;

            if (!HandleRocktypesDifferent)
            {
                frequency = KilosBetweenBoulder[(int)RockTypeEnum.Ore];
            }
            else
            {
                frequency = KilosBetweenBoulder[(int)rocktype];
            }

            if (frequency != 0)
            {
                int counter, freq = 0;
                for (counter = 0; counter < 10; counter++)
                {
                    freq = (int)Simulator.GlobalDistribution.Exponential((double)frequency);
                    if (freq > 0) break;
                }
                if (counter < 10)
                {
                    return freq;
                }
                else
                {
                    Console.WriteLine("Boulder frequency cannot return valid value, despite of 10 tries!");
                }
            }
            return 0;
        }

        /// <summary>
        /// Matches the WaitTime callback signature used in automatic mode.
        /// </summary>
        private void BoulderFixed(object status)
        {
            BoulderFixed();
            BoulderEventCallback(true);
        }

        private void BoulderFixed()
        {
            hasBoulder = false;
            time2Fix = 0;
            ShallFixBoulderNow = false;
            switch (BoulderMode)
            {
                case BoulderModeEnum.Tonnage:
                    // Only counters that reached zero and are not disabled are redrawn, so the
                    // other rock type keeps its remaining kilos. A zero draw is stored here as 0,
                    // not as Int32.MinValue.
                    if (KilosUntilNextBoulder[(int)RockTypeEnum.Ore] != Int32.MinValue && KilosUntilNextBoulder[(int)RockTypeEnum.Ore] <= 0)
                    {
                        KilosUntilNextBoulder[(int)RockTypeEnum.Ore] = GetFrequency(RockTypeEnum.Ore);
                    }
                    if (KilosUntilNextBoulder[(int)RockTypeEnum.Waste] != Int32.MinValue && KilosUntilNextBoulder[(int)RockTypeEnum.Waste] <= 0)
                    {
                        KilosUntilNextBoulder[(int)RockTypeEnum.Waste] = GetFrequency(RockTypeEnum.Waste);
                    }
                    break;
                case BoulderModeEnum.PerRound:
                    break;
            }
        }

        #endregion private Methods

        #region public properties

        public bool HasBoulder { get { return hasBoulder; } }
        /// <summary>
        /// The setter lets callers overwrite the outstanding fix time directly.
        /// </summary>
        public double Time2Fix { get { return time2Fix; } set { time2Fix = value; } }

        #endregion public properties
    }
}
