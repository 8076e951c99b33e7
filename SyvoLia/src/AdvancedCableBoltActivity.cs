/*
 * Tracks a cable bolting job as a number of repeats of a drill pattern plus a list of holes in
 * progress. Setting TotalLength turns added length into whole patterns of RepeatPatternDistance
 * and carries the remainder forward. Hole numbers keep counting across patterns. GetHoleLength
 * folds them back into the pattern by modulo, and UpdateHoleNumbers takes finished patterns off so
 * counters and started numbers stay within one pattern. Callers get a number from
 * GetNextHoleNumber, lock it with ReserveHole, report progress with UpdateHole or
 * SetHoleLengthDone, and end it with HoleDone or ReleaseHole.
 */
using System;
using System.Runtime.Serialization;
namespace SyvoLia.Baseclasses
{
    #region normal cablebolting
    [Serializable]
    public class AdvancedCableBoltActivity : Activity, ISerializable
    {
        #region Attributes
        public int DrillbitID = -1;

        public int CementID = -1;

        public double CementWC = 0;
        public double CementAmountPerMeter = 0;

        public bool UseEasySettings;


        /// <summary>
        /// Supplies the hole count and per-hole lengths. Every member that reads it dereferences
        /// it, so it must be assigned before holes are handled.
        /// </summary>
        DrillPattern drillPattern;

        /// <summary>
        /// Distance between pattern repeats; TotalLength adds one pattern per whole multiple of it.
        /// </summary>
        private double repeatPatternDistance = 3.0;


        internal DrillHoleList HolesStarted;
        /// <summary>
        /// Holes finished since the last UpdateHoleNumbers call; together with the started count it
        /// gives the next new number.
        /// </summary>
        internal int HolesDone;


        /// <summary>
        /// Patterns still to do, the current one included; TotalLength adds to it and
        /// UpdateHoleNumbers subtracts from it.
        /// </summary>
        internal int numberOfPatterns;

        private double totalLength;
        /// <summary>
        /// Length below one repeat distance, carried between TotalLength calls.
        /// </summary>
        private double NotUsedLength;

        //not user activity, given from scene.
        double lengthPerDrillsite;
        #endregion
        #region constructor and C# serialize
        public AdvancedCableBoltActivity()
            : base(ActivityTypeEnum.Cablebolting)
        {
        }
        /// <summary>
        /// Writes the settings, the pattern object and the drillsite length. Pattern counts, hole
        /// counters, total length and started holes are not written.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("AdvCableBoltActivityVersion", 1);
            info.AddValue("EasySettings", UseEasySettings);
            info.AddValue("DrillPattern", drillPattern);
            info.AddValue("RepeatPatternDistance", repeatPatternDistance);
            info.AddValue("DrillbitID", DrillbitID);

            //not user values
            info.AddValue("maxDSLength", lengthPerDrillsite);

            info.AddValue("cementID", CementID);
            info.AddValue("cbWC", CementWC);
            info.AddValue("cbCementKg", CementAmountPerMeter);
        }

        /// <summary>
        /// All reads share one try, so a missing key leaves that field and every later one at its
        /// default. The cement keys come last, so a stream without them still restores the rest.
        /// </summary>
        protected AdvancedCableBoltActivity(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int version = info.GetInt32("AdvCableBoltActivityVersion");
            try
            {
                UseEasySettings = info.GetBoolean("EasySettings");
                repeatPatternDistance = info.GetDouble("RepeatPatternDistance");
                drillPattern = (DrillPattern)info.GetValue("DrillPattern", typeof(DrillPattern));
                DrillbitID = info.GetInt32("DrillbitID");

                lengthPerDrillsite = info.GetDouble("maxDSLength");

                //new cement things
                CementID = info.GetInt32("cementID");
                CementWC = info.GetDouble("cbWC");
                CementAmountPerMeter = info.GetDouble("cbCementKg");
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region public methods

        #region drillholes

        /// <summary>
        /// There is no count check here, so any number can be reserved. New holes take their length
        /// from the pattern using the number exactly as passed.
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
        /// The hole must already be reserved. Positive lengths replace the drilled length, and the
        /// phase is updated on every call.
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

        /// <summary>
        /// Only HolesDone and the list change; NumberOfPatterns is not reduced until
        /// UpdateHoleNumbers runs. An unknown number changes nothing.
        /// </summary>
        public void HoleDone(int holeNumber)
        {
            DrillHole hole = null;
            for (int index = 0; index < HolesStarted.Count; index++)
            {
                hole = HolesStarted[index];
                if (hole.HoleNumber == holeNumber)
                {
                    HolesDone++;
                    HolesStarted.RemoveAt(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Folds the running number into the pattern: with 5 holes, hole 12 gets the length of
        /// pattern hole 2.
        /// </summary>
        public double GetHoleLength(int holeNumber)
        {

            return drillPattern.GetHoleLength(holeNumber % drillPattern.Holes, false);
        }

        /// <summary>
        /// Only clears the lock; the hole keeps its drilled length and phase.
        /// </summary>
        public void ReleaseHole(int holeNumber)
        {
            DrillHole hole = HolesStarted.FindDrillHole(holeNumber);
            hole.Locked = false;
        }

        /// <summary>
        /// Returns 0 for any number not in the started list, finished holes included.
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
        /// First returns a free started hole found by FindFirstFreeDrillHole with allowedPhases,
        /// along with its phase. A new number is given only if maxPatterns still leaves room and
        /// phase 0 is allowed, because new holes are returned with phase 0. Example: maxPatterns 2
        /// with 5 holes allows 10; with 7 done and 3 started, -1 comes back.
        /// </summary>
        public int GetNextHoleNumber(int[] allowedPhases, int maxPatterns, out int phase)
        {
            phase = 0;
            int startedHoles = 0;
            DrillHole hole;
            if (HolesStarted != null)
            {
                startedHoles = HolesStarted.Count;
                hole = HolesStarted.FindFirstFreeDrillHole(0, allowedPhases);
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
            if (allowedPhases == null || Array.IndexOf(allowedPhases, 0) >= 0)
            {
                // New numbers continue after every done and started hole; for example, 7 done and
                // 2 started gives 9.
                return startedHoles + HolesDone;
            }
            return -1;
        }

        /// <summary>
        /// Sets the length on every call, unlike UpdateHole, so zero resets it; the hole must be in
        /// the started list.
        /// </summary>
        public void SetHoleLengthDone(int holeNumber, double length)
        {
            DrillHole hole = HolesStarted.FindDrillHole(holeNumber);
            hole.CurrentDrilledLength = length;
        }


        #endregion
        /// <summary>
        /// Only the drill bit is checked; the pattern itself is not validated here.
        /// </summary>
        public override bool Verify(out string Error)
        {
            Error = "";
            bool ok = base.Verify(out Error);

            if (ok && !UseEasySettings)
            {
                if (DrillbitID <= 0)
                {
                    Error += "Drill bit for advanced cable bolt activity not set!\n";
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
            // Whole patterns finished. With 5 holes and 12 done, 2 patterns come off
            // NumberOfPatterns, HolesDone becomes 2 and started hole 13 becomes 3. Lengths stay
            // right because GetHoleLength already works modulo the pattern size.
            int taHull = HolesDone / drillPattern.Holes;
            if (taHull != 0)
            {
                numberOfPatterns -= taHull;
                HolesDone %= drillPattern.Holes;

                DrillHole hole = null;
                if (HolesStarted != null)
                {
                    for (int index = 0; index < HolesStarted.Count; index++)
                    {
                        hole = HolesStarted[index];
                        // Keeps started numbers in step with HolesDone, so the next new number
                        // (done plus started) stays past them: before, 12 done with 12 and 13
                        // started gives 14; after, 2 done with 2 and 3 started gives 4.
                        hole.HoleNumber %= drillPattern.Holes;
                    }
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

        /// <summary>
        /// No validation; a new pattern changes the hole count used by every counter, including
        /// counts already built up.
        /// </summary>
        public DrillPattern DrillPattern
        {
            get { return drillPattern; }
            set { drillPattern = value; }
        }

        /// <summary>
        /// Affects only length added by later TotalLength calls.
        /// </summary>
        public double RepeatPatternDistance
        {
            get { return repeatPatternDistance; }
            set
            {
                if (value <= 0)
                {
                    throw (new Exception("The drill pattern repeat interval must be above 0 for cable bolting activity!"));
                }
                repeatPatternDistance = value;
            }
        }
        /// <summary>
        /// How many holes does it exist that we haven't started on.
        /// </summary>
        public int TotalHolesNotStarted
        {
            get
            {
                // Example: 3 patterns of 5 holes with 2 done and 1 started gives 5 - 2 - 1 + 10 =
                // 12.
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
        /// How many holes is there to do, including the ones that are started
        /// </summary>
        public int TotalHolesUndone
        {
            get
            {
                if (NumberOfPatterns > 0)
                {
                    // Same sum without subtracting started holes.
                    int totalHoles = drillPattern.Holes - HolesDone;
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
                    // Started holes can reach past the current pattern, which makes the difference
                    // negative, so it is lifted by whole patterns. For example, 5 holes with 4
                    // done and 3 started gives -2, then 3.
                    int totalHoles = drillPattern.Holes - HolesDone - startedHoles;

                    while (totalHoles < 0)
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
                // A length equal to the current one is accepted and adds nothing; anything smaller
                // throws.
                if (value <= 0 || value < totalLength)
                {
                    throw (new Exception("The total length must be above 0, and larger than done length!"));
                }
                double lengthToDo = Math.Round(value - totalLength, 2);

                // Example with repeat 3.0: going from 0 to 7.0 gives 2.33, so 2 patterns with 1.0
                // carried. Then 8.5 adds 1.5 + 1.0 = 2.5, which is no new pattern, and 2.5 is
                // carried.
                double additionalPatterns = (lengthToDo + NotUsedLength) / repeatPatternDistance;
                numberOfPatterns += (int)additionalPatterns;
                NotUsedLength = lengthToDo + NotUsedLength -
                    ((int)additionalPatterns) * repeatPatternDistance;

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

        /// <summary>
        /// Read-only; it changes only through TotalLength and UpdateHoleNumbers.
        /// </summary>
        public int NumberOfPatterns
        {
            get { return numberOfPatterns; }
        }
        #endregion

    }
    #endregion
}
