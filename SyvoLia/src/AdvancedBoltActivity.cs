/*
 * Tracks a bolting job as a count of bolts plus a list of holes in progress. Setting TotalLength
 * turns added length into whole rounds of RoundLength. Each round adds BoltsPerRound bolts to the
 * remaining count, and the leftover length is carried to the next call. Callers get a number from
 * GetNextHoleNumber, lock it with ReserveHole, report progress through UpdateHole, and end it with
 * HoleDone or unlock it with ReleaseHole. The remaining count, the done count and the started list
 * together give each new hole a number that has not been handed out before.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// The advanced bolt activity.
	/// </summary>
	[Serializable()]
	public class AdvancedBoltActivity : Activity, ISerializable
	{
        #region Attributes
        #region User attributes
        /// <summary>
        /// Drill bit for the bolt holes
        /// </summary>
        public int DrillbitID = -1;
        /// <summary>
        /// Bolt to install
        /// </summary>
        public int BoltID = -1;

        public int CementID = -1;

        public double CementWC = 0;
        public double CementAmountPerMeter = 0;

        /// <summary>
        /// When set, Verify skips the drill bit and bolt ID checks.
        /// </summary>
        public bool UseEasySettings;

        #region easysettings
        /// <summary>
        /// Starting values for the easy settings; the property setters below reject zero or
        /// negative replacements.
        /// </summary>
        private int boltsPerRound = 4;
        private double roundLength = 1.5;
        private double boltLength = 2.5;
        #endregion
                
        #endregion
        #region engine attributes
        /// <summary>
        /// Holes reserved but not finished. ReserveHole creates the list on first use, so it is
        /// null until then. UpdateHole, HoleDone and ReleaseHole read it directly and need it to
        /// exist.
        /// </summary>
        internal DrillHoleList HolesStarted;

        /// <summary>
        /// Length already turned into bolts; TotalLength subtracts it to find how much new length a
        /// call adds.
        /// </summary>
        private double totalLength;
        /// <summary>
        /// Length left over after the last whole round, added to the next TotalLength increase.
        /// </summary>
        private double NotUsedLength;
        /// <summary>
        /// Bolts still to finish, started ones included; TotalLength adds to it and HoleDone takes
        /// one off per finished hole.
        /// </summary>
        private int totalBolts;
        /// <summary>
        /// Bolts finished so far; together with the started holes it gives the next hole number.
        /// </summary>
        private int boltsDone;


        private double defaultAdvanceDistance;


        #endregion
     
        #endregion

        #region constructor and cserialize
        public AdvancedBoltActivity()
            : base(ActivityTypeEnum.Bolting)
		{
			
		}

		/// <summary>
		/// Writes a version key and the user settings under fixed names; the bolts per round value
		/// goes under the key BoltsPerMeter. Total length, bolt counters and started holes are not
		/// written, so a deserialized instance starts with none of them.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info,context);

			info.AddValue("AdvBoltActivityVersion",1);
			info.AddValue("EasySettings",UseEasySettings);
			info.AddValue("BoltsPerMeter",boltsPerRound);
			info.AddValue("BoltLength",boltLength);
            info.AddValue("DrillbitID",DrillbitID);
            info.AddValue("BoltID",BoltID);
            info.AddValue("DefAdvMeter",defaultAdvanceDistance);
            info.AddValue("roundLength",roundLength);
            info.AddValue("cementID",CementID);
            info.AddValue("WC",CementWC);
            info.AddValue("cementKg",CementAmountPerMeter);
		}

		/// <summary>
		/// Reads keys by the names GetObjectData uses. A missing key throws, and the catch leaves
		/// that field and every later one in the same try at its default. The inner try lets a
		/// stream holding only the first four values still restore them.
		/// </summary>
		protected AdvancedBoltActivity(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			int version = info.GetInt32("AdvBoltActivityVersion");
			try
			{
                UseEasySettings = info.GetBoolean("EasySettings");
                boltsPerRound = info.GetInt32("BoltsPerMeter");
                boltLength = info.GetDouble("BoltLength");
                DrillbitID = info.GetInt32("DrillbitID");
                try
                {
                    BoltID = info.GetInt32("BoltID");
                    defaultAdvanceDistance = info.GetDouble("DefAdvMeter");
                    roundLength = info.GetDouble("roundLength");
                    CementID = info.GetInt32("cementID");
                    CementWC = info.GetDouble("WC");
                    CementAmountPerMeter = info.GetDouble("cementKg");
                }
                catch
                {
                }
                
			}
			catch(Exception)
			{
			}
            
		}
		#endregion

        #region HoleList methods
        /// <summary>
        /// Locks a started hole or creates a new one of the current bolt length, then records the
        /// phase. A number already in the list is reused without checking the bolt count, so
        /// re-reserving a released hole does not throw.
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

            // A new hole can only be reserved while unstarted bolts remain.
            if (hole == null && BoltsNotStarted <= 0)
            {
                throw new Exception("There doen't exist any holes to reserve for bolting!");
            }
            if (hole == null)
            {
                hole = new DrillHole(holeNumber, boltLength);
                HolesStarted.Add(hole);
            }
            hole.Locked = true;
            hole.Phase = phase;
        }

        /// <summary>
        /// The hole must already be reserved. A length of zero or less leaves the drilled length
        /// alone, while the phase is overwritten on every call.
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
        /// Finishing moves one bolt from the remaining count to the done count and drops the hole
        /// from the list. BoltsNotStarted therefore stays the same, and so does the next new
        /// number. An unknown number changes nothing.
        /// </summary>
        public void HoleDone(int holeNumber)
        {
            DrillHole hole = null;
            for (int index = 0; index < HolesStarted.Count; index++)
            {
                hole = HolesStarted[index];
                if (hole.HoleNumber == holeNumber)
                {
                    totalBolts--;
                    boltsDone++;
                    HolesStarted.RemoveAt(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Every bolt hole has the same length, so the number is ignored.
        /// </summary>
        public double GetHoleLength(int holeNumber)
        {
            return boltLength;
        }

        public void ReleaseHole(int holeNumber)
        {
            DrillHole hole = HolesStarted.FindDrillHole(holeNumber);
            hole.Locked = false;
        }

        /// <summary>
        /// Prefers a started hole that FindFirstFreeDrillHole returns and passes back its phase.
        /// Otherwise it hands out a new number with phase 0, or -1 when no unstarted bolts remain.
        /// </summary>
        public int GetNextHoleNumber(out int phase)
        {
            phase = 0;
            if (HolesStarted != null)
            {
                DrillHole hole = HolesStarted.FindFirstFreeDrillHole(0, null);
                if (hole != null)
                {
                    phase = hole.Phase;
                    return hole.HoleNumber;
                }
            }
            
            // Example: 12 bolts added, 3 done and 2 started leaves totalBolts at 9 and
            // BoltsNotStarted at 7, so the new number is 3 + 9 - 7 = 5.
            if (BoltsNotStarted == 0)
            {
                return -1;
            }
            // Done bolts plus started holes gives a number not yet handed out.
            return boltsDone + totalBolts - BoltsNotStarted;
        }
	   

        #endregion

        /// <summary>
        /// Base errors are kept. The drill bit and bolt checks run only when the base check passes
        /// and easy settings are off. The result is false whenever any message was collected.
        /// </summary>
        public override bool Verify(out string Error)
        {
            Error = "";
            bool ok = base.Verify(out Error);
            if (ok && !UseEasySettings)
            {
                if (DrillbitID <= 0)
                {
                    Error += "Drill bit for advanced bolt activity not set!\n";
                }
                if (BoltID <= 0)
                {
                    Error += "Bolt for advanced bolt activity not set!\n";
                }
            }

            if (Error != "")
            {
                return false;
            }
            return true;
        }

        public override int ActivityLevel { get { return 1; } }


        public override ActivityStatus CreateActivityStatus()
        {
            return new AdvancedActivityStatus(null, this, LoadingTransportLockModeEnum.Any);
        }

        #region Properties


        


        #region engine properties

        /// <summary>
        /// Rejects zero or below; a new value affects only bolts added by later TotalLength
        /// increases.
        /// </summary>
        public int BoltsPerRound
        {
            get { return boltsPerRound; }
            set 
            {
                if (value <= 0)
                {
                    throw (new Exception("Number of bolts per round cannot be 0 or below!"));
                }
                boltsPerRound = value; 
            }
        }

        /// <summary>
        /// Changing it does not recount bolts already added. The carried remainder is then measured
        /// against the new round length.
        /// </summary>
        public double RoundLength
        {
            get { return roundLength; }
            set 
            {
                if (value <= 0)
                {
                    throw (new Exception("The round length for bolt activity must be above 0!"));
                }
                roundLength = value;
            }
        }
        


        /// <summary>
        /// How many bolts does it exist holes for that we didnt start yet?
        /// </summary>
        public int BoltsNotStarted
        {
            get
            {
                int startedHoles = 0;
                if (HolesStarted != null)
                {
                    startedHoles = HolesStarted.Count;
                }
                return totalBolts - startedHoles;

            }
        }

        
        /// <summary>
        /// ReserveHole gives new holes this length and GetHoleLength returns it for every number.
        /// </summary>
        public double BoltLength
        {
          get
            {
                return boltLength;
            }

            set 
            {              
                if (value <= 0)
                {
                    throw (new Exception("Bolt length must be above 0!"));
                }
                boltLength = value;
            }
        }
        
        /// <summary>
        /// The setter adds only the increase since the last call plus the carried remainder,
        /// rounded to two decimals. Example with round length 1.5 and 4 bolts per round: going from
        /// 0 to 4.0 gives 2 rounds, 8 bolts and a remainder of 1.0. Then 5.0 gives 1.0 + 1.0 = 2.0,
        /// which is one more round, 4 bolts and a remainder of 0.5.
        /// </summary>
        public double TotalLength
        {
            get{return totalLength;}
            set
            {
                if (value <= 0)
                {
                    throw (new Exception("The total length must be above 0!"));
                }
                double lengthToDo = Math.Round(value - totalLength + NotUsedLength, 2);
                NotUsedLength = lengthToDo % roundLength;
                int sections = (int)(lengthToDo / roundLength) ;
                sections *= boltsPerRound;
                totalBolts += sections;
                totalLength = value;
            }
        }
        
        /// <summary>
        /// Includes holes already started, unlike BoltsNotStarted.
        /// </summary>
        public int TotalBoltsLeft
        {
            get 
            {
                return totalBolts;
            }
        }
 
        
        
        /// <summary>
        /// Zero is accepted here, unlike the other lengths.
        /// </summary>
        public double DefaultAdvanceDistance
        {
            get{ return defaultAdvanceDistance;}
            set
            {
                if (value < 0)
                {
                    throw (new Exception("Default advance distance must be 0 or above!"));
                }
                defaultAdvanceDistance = value;
            }
        }

        #endregion
        #endregion

     }
}
