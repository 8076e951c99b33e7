/*
 * Tracks long hole drilling as a number of drill patterns, each holding drillPattern.Holes holes.
 * Setting TotalLength turns added length into whole patterns by dividing by burden, and carries
 * the remainder into the next increase. ReserveHole, UpdateHole, ReleaseHole and HoleDone move
 * holes through the started list and the done count, and GetNextHoleNumber and the hole-count
 * properties read that state. UpdateHoleNumbers takes finished patterns out of the counts and
 * wraps hole numbers below the pattern size. Only settings and the pattern are saved, so started
 * holes, counters, total length and leftover length are back at defaults after loading.
 */
using System;
using System.Runtime.Serialization;
namespace SyvoLia.Baseclasses
{
    #region Advanced long hole activity
    [Serializable]
    public class AdvancedLongHoleActivity : Activity, ISerializable
    {
        #region Attributes
        public bool UseEasySettings;

        public int DrillbitID = -1;


        /// <summary>
        /// Hole counts, hole lengths and numbering all read this, so it must be set before they are
        /// used.
        /// </summary>
        DrillPattern drillPattern;

        private double burden = 3.0;


        /// <summary>
        /// Holes reserved but not yet done. It stays null until the first ReserveHole, and members
        /// that use it without a null check throw before then.
        /// </summary>
        internal DrillHoleList HolesStarted;
        /// <summary>
        /// Holes finished in the current count. UpdateHoleNumbers brings it back below the pattern
        /// size.
        /// </summary>
        internal int HolesDone;


        /// <summary>
        /// Patterns still to drill. In this class TotalLength raises it and UpdateHoleNumbers
        /// lowers it by one for each whole pattern done.
        /// </summary>
        internal int numberOfPatterns;

        private double totalLength;
        /// <summary>
        /// Length from earlier TotalLength increases that did not fill a whole pattern.
        /// </summary>
        private double NotUsedLength;

        //not user activity, given from scene.
        double lengthPerDrillsite;

        #endregion
        #region constructor and C# serialize
        public AdvancedLongHoleActivity()
            : base(ActivityTypeEnum.LongHoleDrilling)
        {
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Uses the same version key name as cable bolting; the loader reads that same key.
            info.AddValue("AdvCableBoltActivityVersion", 1);
            info.AddValue("EasySettings", UseEasySettings);
            info.AddValue("DrillPattern", drillPattern);
            info.AddValue("Burden", burden);
            info.AddValue("DrillbitID", DrillbitID);

            //not user values
            info.AddValue("maxDSLength", lengthPerDrillsite);
        }

        protected AdvancedLongHoleActivity(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The version is read but not checked. A missing field leaves that field and every
            // later one at its default, and because burden is read before the pattern, a missing
            // burden also leaves the pattern null.
            int version = info.GetInt32("AdvCableBoltActivityVersion");
            try
            {
                UseEasySettings = info.GetBoolean("EasySettings");
                burden = info.GetDouble("Burden");
                drillPattern = (DrillPattern)info.GetValue("DrillPattern", typeof(DrillPattern));
                DrillbitID = info.GetInt32("DrillbitID");


                lengthPerDrillsite = info.GetDouble("maxDSLength");

            }
            catch (Exception )
            {
            }
        }
        #endregion

        #region serialization methods

        #endregion

        #region public methods

        #region drillholes

        /// <summary>
        /// No check is made that holes remain. The length of a new hole is looked up with the
        /// number as given, without the wrap that GetHoleLength applies.
        /// </summary>
        public void ReserveHole(int holeNumber, int phase)
        {
            DrillHole hole = null;
            if (HolesStarted == null)
            {
                HolesStarted = new DrillHoleList();
            }
            else
            {
                hole = HolesStarted.FindDrillHole(holeNumber);
            }

            if (hole == null)
            {
                hole = new DrillHole(holeNumber, drillPattern.GetHoleLength(holeNumber, false));
                HolesStarted.Add(hole);
            }
            hole.Locked = true;
            hole.Phase = phase;
        }

        /// <summary>
        /// The hole must already be reserved, or the lookup fails and the call throws. A lengthDone
        /// of zero or less keeps the drilled length, while the phase is always set.
        /// </summary>
        public void UpdateHole(int holeNumber, int phase, double lengthDone)
        { 
            DrillHole hole = null;
            hole = HolesStarted.FindDrillHole(holeNumber);
            if (lengthDone > 0)
            {
                hole.CurrentDrilledLength = lengthDone;
            }
            hole.Phase = phase;
        }


        public void HoleDone(int holeNumber)
        {
            // Only a hole that was in the list counts as done; throws if nothing was ever
            // reserved.
            if (HolesStarted.RemoveHole(holeNumber))
            {
                HolesDone++;
            }
        }

        /// <summary>
        /// Example: with a 10-hole pattern, hole 13 gets the length of hole 3.
        /// </summary>
        public double GetHoleLength(int holeNumber)
        {
            return drillPattern.GetHoleLength(holeNumber % drillPattern.Holes, false);
        }

        /// <summary>
        /// Only the lock is cleared. The hole stays in the started list with its phase and drilled
        /// length.
        /// </summary>
        public void ReleaseHole(int holeNumber)
        {
            DrillHole hole = HolesStarted.FindDrillHole(holeNumber);
            hole.Locked = false;
        }

        /// <summary>
        /// Returns 0 for any hole not in the started list, including one already removed by
        /// HoleDone.
        /// </summary>
        public double GetHoleLengthDone(int holeNumber)
        {
            if (HolesStarted != null)
            {
                DrillHole hole = HolesStarted.FindDrillHole(holeNumber);
                if (hole != null)
                {
                    return hole.CurrentDrilledLength;
                }
            }
            return 0;
        }

        /// <summary>
        /// A started hole found by FindFirstFreeDrillHole comes first, with its stored phase.
        /// Otherwise the new number follows the done and started ones, and -1 is returned only when
        /// exactly maxPatterns patterns are used up. Example: 10-hole pattern, maxPatterns 2, 4
        /// done and 3 started gives 20 - 4 - 3 = 13, so 7 is returned.
        /// </summary>
        public int GetNextHoleNumber(int maxPatterns, out int phase)
        {
            phase = 0;
            int startedHoles = 0;
            DrillHole hole;
            if (HolesStarted != null)
            {
                startedHoles = HolesStarted.Count;
                hole = HolesStarted.FindFirstFreeDrillHole(0, null);
                if (hole != null)
                {
                    phase = hole.Phase;
                    return hole.HoleNumber;
                }
            }
            int maxHoles = maxPatterns * HolesInCurrentPattern;
            if (maxHoles - HolesDone - startedHoles == 0)
            {
                return -1;
            }
            return startedHoles + HolesDone;
        }

        public void SetHoleLengthDone(int holeNumber, double length)
        {
            DrillHole hole = HolesStarted.FindDrillHole(holeNumber);
            hole.CurrentDrilledLength = length;
        }

        #endregion
        /// <summary>
        /// Any non-empty Error fails, even when the base returned true. The drill bit is demanded
        /// only outside easy settings.
        /// </summary>
        public override bool Verify(out string Error)
        {
            Error = "";
            bool ok = base.Verify(out Error);
            if (ok && !UseEasySettings)
            {
                if (DrillbitID <= 0)
                {
                    Error += "Drill bit for advanced long hole drilling activity not set!\n";
                }
            }


            if (Error != "")
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Keeps the hole numbers from growing without bound.
        /// </summary>
        public void UpdateHoleNumbers()
        {
            // Unlike cable bolting, this runs even when no whole pattern is done; the subtraction
            // is 0 then and the wrap changes no numbers below the pattern size.
            numberOfPatterns -= (HolesDone / drillPattern.Holes);
            // Example: a 10-hole pattern with 23 holes done lowers the pattern count by 2 and
            // leaves 3 done, and started holes 24 and 25 become 4 and 5.
            HolesDone %= drillPattern.Holes;

            DrillHole hole = null;
            if (HolesStarted != null)
            {
                for (int index = 0; index < HolesStarted.Count; index++)
                {
                    hole = HolesStarted[index];
                    hole.HoleNumber %= drillPattern.Holes;
                }
            }
        }

        public override int ActivityLevel { get { return 1; } }


        public override ActivityStatus CreateActivityStatus()
        {
            return new AdvancedActivityStatus(null, this, LoadingTransportLockModeEnum.Any);
        }

        #endregion

        #region Properties


        #region own properties

        public DrillPattern DrillPattern
        {
            get { return drillPattern; }
            set { drillPattern = value; }
        }

        public double Burden
        {
            get { return burden; }
            set
            {
                // It must be above 0 because TotalLength divides by it.
                if (value <= 0)
                {
                    throw (new Exception("The drill pattern repeat interval must be above 0 for cable bolting activity!"));
                }
                burden = value;
            }
        }
        /// <summary>
        /// How many holes does it exist that we haven't started on.
        /// </summary>
        public int TotalHolesLeft
        {
            get
            {
                // Started holes are not counted as left. Example: 10-hole pattern, 3 patterns, 4
                // done and 2 started gives 10 - 4 - 2 + 10 * 2 = 24.
                if (NumberOfPatterns > 0)
                {
                    int startedHoles = 0;
                    if (HolesStarted != null)
                    {
                        startedHoles = HolesStarted.Count;
                    }
                    int totalHoles = drillPattern.Holes - HolesDone - startedHoles;
                    if (NumberOfPatterns > 1)
                    {
                        totalHoles += (drillPattern.Holes * (NumberOfPatterns - 1));
                    }
                    return totalHoles;
                }
                return 0;
            }
        }

        /// <summary>
        /// So that we dont need to check droprillpattern in order to get this information.
        /// </summary>
        public int HolesInCurrentPattern
        {
            get{ return drillPattern.Holes;}
        }

        /// <summary>
        /// How many holes to drill left of current pattern.
        /// </summary>
        public int HolesLeftInCurrentPattern
        {
            get
            {
 
                if (NumberOfPatterns > 0)
                {
                    int startedHoles = 0;
                    if (HolesStarted != null)
                    {
                        startedHoles = HolesStarted.Count;
                    }
                    // Example: 12 done and none started in a 10-hole pattern gives -2, which the
                    // loop raises to 8.
                    int totalHoles = drillPattern.Holes - HolesDone - startedHoles;

                    // Uses <=, unlike cable bolting, so an exactly full pattern reports a whole
                    // next pattern, not 0.
                    while (totalHoles <= 0)
                    {
                        totalHoles += drillPattern.Holes;
                    }
                    return totalHoles;
                }
                return 0;
            }
        }


        /// <summary>
        /// How long in total shall we drill? Adds to the number of drillpatterns, depending on length per drillpattern. (CableBolting)
        /// </summary>
        public double TotalLength
        {
            get
            {
                return totalLength;
            }
            set
            {
                // A value equal to the current total passes and adds no patterns.
                if (value <= 0 || value < totalLength)
                {
                    throw (new Exception("The total length must be above 0 and greater than already done length!"));
                }
                // Only the increase over the stored total is converted, rounded to two decimals.
                double lengthToDo = Math.Round(value - totalLength, 2);
                // Burden sets the distance between patterns. Example: burden 3.0, adding 7.0 gives
                // 2 patterns and 1.0 carried over.
                double additionalPatterns = (lengthToDo + NotUsedLength) / burden;
                numberOfPatterns += (int)additionalPatterns;
                NotUsedLength = lengthToDo + NotUsedLength -
                    ((int)additionalPatterns) * burden;

                totalLength = value;
            }
        }

        public double LengthPerDrillsite
        {
            get { return lengthPerDrillsite; }
            set { lengthPerDrillsite = value; }
        }
        #endregion
        #endregion

        #region engine propterties


        public int NumberOfPatterns
        {
            get { return numberOfPatterns; }
        }
        #endregion


    }
    #endregion
}
