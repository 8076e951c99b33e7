/*
 * Tracks a face drilling job with a set number of big and small holes. Numbers below BigHoles are
 * big holes and the rest are small. Each method classifies a hole by comparing its number with the
 * current big-hole count, so changing BigHoles mid-job moves holes between classes. Separate done
 * and started counters per class, plus the list of started holes, give GetNextHoleNumber the next
 * unused number in each range. The usual sequence is GetNextHoleNumber, ReserveHole, UpdateHole or
 * SetHoleLengthDone, then HoleDone or ReleaseHole.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Advanced face drilling activity.
	/// </summary>
	[Serializable]
	public class AdvancedDrillActivity : Activity, ISerializable
	{
        #region Attributes
        /// <summary>
        /// One drill bit per hole class; Verify requires both unless easy settings are on, even
        /// when there are no big holes.
        /// </summary>
        public int SmallDrillbitID = -1;
        public int BigDrillbitID = -1;

        /// <summary>
        /// Per-class counters: ReserveHole adds to started, and HoleDone moves one from started to
        /// done.
        /// </summary>
        internal int SmallHolesDone;
        internal int BigHolesDone;

        internal int SmallHolesStarted;
        internal int BigHolesStarted;

        /// <summary>
        /// Created on the first ReserveHole; UpdateHole, HoleDone, ReleaseHole and
        /// SetHoleLengthDone read it directly.
        /// </summary>
        internal DrillHoleList HolesStarted;

        public bool UseEasySettings;
        private int smallHoles = 1;
        private int bigHoles = 0;
        /// <summary>
        /// Length given to new holes; GetHoleLength falls back to it for numbers not in the started
        /// list.
        /// </summary>
        private double holeLength = 3.0;
        #endregion

        #region constructor and c-serialize
        public AdvancedDrillActivity() : base(ActivityTypeEnum.Drilling)
		{

		}

		/// <summary>
		/// The small drill bit goes under the key DrillbitID. Counters and started holes are not
		/// written.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info,context);
			
            info.AddValue("AdvDrillActivityVersion",1);
            info.AddValue("EasySettings",UseEasySettings);
            info.AddValue("SmallHoles",smallHoles);
            info.AddValue("BigHoles",bigHoles);
            info.AddValue("DrillbitID",SmallDrillbitID);
            info.AddValue("BigDrillbitID",BigDrillbitID);
            info.AddValue("HoleLength",holeLength);
            
        }

		protected AdvancedDrillActivity(SerializationInfo info, StreamingContext context) 
            : base(info, context)
		{
			// Only version 1 is read; any other number leaves every field at its default. The big
			// drill bit and the hole length each have their own try, so streams without them still
			// load the earlier values.
			int version = info.GetInt32("AdvDrillActivityVersion");
			try
			{
                switch (version)
                {
                    case 1:
                        UseEasySettings = info.GetBoolean("EasySettings");
                        smallHoles = info.GetInt32("SmallHoles");
                        bigHoles = info.GetInt32("BigHoles");
                        SmallDrillbitID = info.GetInt32("DrillbitID");
                        try
                        {
                            BigDrillbitID = info.GetInt32("BigDrillbitID");
                        }
                        catch
                        {
                        }
                        try
                        {
                            holeLength = info.GetDouble("HoleLength");
                        }
                        catch { }
                        break;
                }
				
			}
			catch (Exception )
			{
			}
            
        }
		#endregion

        #region HoleList methods
        /// <summary>
        /// Throws when every hole of the number's class is done. Otherwise it reuses a started
        /// hole, or creates one with the current hole length and counts it as started in its class.
        /// </summary>
        public void ReserveHole(int holeNumber, int phase)
        {
            if (holeNumber < BigHoles)
            {
                if (BigHolesLeft == 0)
                {
                    throw new Exception("There doesn't exist anymore big holes to reserve!");
                }
            }
            else
            {
                if (SmallHolesLeft == 0)
                {
                    throw new Exception("There doesn't exist anymore small holes to reserve!");
                }
            }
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
                if (holeLength > HoleLength)
                {
                    holeLength = HoleLength;
                }
                hole = new DrillHole(holeNumber, holeLength);
                if (holeNumber < bigHoles)
                {
                    BigHolesStarted++;
                }
                else
                {
                    SmallHolesStarted++;
                }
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
        /// The class is taken from BigHoles when the hole finishes. An unknown number changes
        /// nothing.
        /// </summary>
        public void HoleDone(int holeNumber)
        {
            DrillHole hole = null;
            for (int index = 0; index < HolesStarted.Count; index++)
            {
                hole = HolesStarted[index];
                if (hole.HoleNumber == holeNumber)
                {
                    if (holeNumber < BigHoles)
                    {
                        BigHolesStarted--;
                        BigHolesDone++;
                    }
                    else
                    {
                        SmallHolesStarted--;
                        SmallHolesDone++;
                    }
                    HolesStarted.RemoveAt(index);
                    break;
                }
            }
        }

        /// <summary>
        /// A started hole reports its own stored length; any other number gets the current setting.
        /// </summary>
        public double GetHoleLength(int holeNumber)
        {
            DrillHole hole = null;
            if (HolesStarted != null)
            {
                hole = HolesStarted.FindDrillHole(holeNumber);
            }
            if (hole != null)
            {
                return hole.HoleLength;
            }
            return holeLength;
        }

        public void ReleaseHole(int holeNumber)
        {
            DrillHole hole = HolesStarted.FindDrillHole(holeNumber);
            hole.Locked = false;
        }

        /// <summary>
        /// Looks first for a free started hole. For a small request the lookup passes bigHoles
        /// instead of 0. gotBigHole is then recomputed from the number found.
        /// </summary>
        public int GetNextHoleNumber(bool bigHole, out int phase, out bool gotBigHole)
        {
            phase = 0;
            gotBigHole = bigHole;
            if (HolesStarted != null)
            {
                DrillHole hole = null;

                if (bigHole)
                {
                    hole = HolesStarted.FindFirstFreeDrillHole(0, null);
                }
                else
                {
                    hole = HolesStarted.FindFirstFreeDrillHole(bigHoles, null);
                }
                if (hole != null)
                {
                    gotBigHole = hole.HoleNumber < bigHoles;
                    phase = hole.Phase;
                    return hole.HoleNumber;
                }
            }

            // New big numbers run upward from 0. bigHoles - BigHolesLeft is the done count, so 3
            // big holes with 1 done and 1 started gives 2.
            if (bigHole && (BigHolesLeft - BigHolesStarted) > 0)
            {
                return (bigHoles - BigHolesLeft + BigHolesStarted);
            }
            else
            {
                // A big request with no unstarted big holes falls through to small work, and
                // gotBigHole tells the caller which class came back.
                if (SmallHolesLeft > 0)
                {
                    gotBigHole = false;
                    if (bigHole && HolesStarted != null)
                    {
                        DrillHole hole = null;
                        
                        hole = HolesStarted.FindFirstFreeDrillHole(0, null);
                        if (hole != null)
                        {
                            phase = hole.Phase;
                            return hole.HoleNumber;
                        }
                    }

                    if ((SmallHolesLeft - SmallHolesStarted) > 0)
                    {
                        // Small numbers start after the big range: 3 big and 20 small with 5 done
                        // and 2 started gives 20 - 15 + 2 + 3 = 10.
                        return smallHoles - SmallHolesLeft + SmallHolesStarted + bigHoles;
                    }
                }
                else
                {
                    if ((BigHolesLeft - BigHolesStarted) > 0)
                    {
                        if (bigHole)
                        {
                            return bigHoles - BigHolesLeft + BigHolesStarted;
                        }
                    }
                }
            }
            // -1 means no free started hole and no unstarted hole of an acceptable class.
            return -1;
        }
        #endregion
        
        /// <summary>
        /// Base errors are kept. Both drill bit checks run only when the base check passes and easy
        /// settings are off. The result is false whenever any message was collected.
        /// </summary>
        public override bool Verify(out string Error)
        {
            Error = "";
            bool ok = base.Verify(out Error);
            if (ok && !UseEasySettings)
            {
                if (SmallDrillbitID <= 0)
                {
                    Error += "Small Drill bit for advanced face drilling activity not set!\n";
                }
                if (BigDrillbitID <= 0)
                {
                    Error += "Big Drill bit for advanced face drilling activity not set!\n";   
                }
            }

            if (Error != "")
            {
                return false;
            }
            return true;
        }

        
        /// <summary>
        /// How many small holes we have to drill.
        /// </summary>
        public int SmallHoles
        {
            get{ return smallHoles;}
            // The check runs only when the value changes. A new target leaves the done and started
            // counters alone, so SmallHolesLeft goes negative if set below the done count.
            set
            {
                if (value != smallHoles)
                {
                    if (value <= 0)
                    {
                        throw (new Exception("Number of small holes for a section must be above 0!"));
                    }
                    smallHoles = value;
                }
            }
        }

        /// <summary>
        /// How many big holes.
        /// </summary>
        public int BigHoles
        {
            get{ return bigHoles;}
            // Zero is allowed and makes every number a small hole.
            set
            {
                if (value < 0)
                {
                    throw (new Exception("Number of big holes for a section must be 0 or above!"));
                }
                bigHoles = value;
            }
        }


        /// <summary>
        /// How many small holes that are not done yet.
        /// </summary>
        public int SmallHolesLeft
        {
            get
            {
                // Started holes are included; GetNextHoleNumber subtracts SmallHolesStarted to get
                // holes not yet begun.
                return smallHoles - SmallHolesDone;
            }
        }

        /// <summary>
        /// How many big holes that are not done yet.
        /// </summary>
        public int BigHolesLeft
        {
            get
            {
                return bigHoles - BigHolesDone;
            }
        }

        /// <summary>
        /// Sets the length on every call, so zero resets it; the hole must be in the started list.
        /// </summary>
        public void SetHoleLengthDone(int holeNumber, double length)
        {
            DrillHole hole = HolesStarted.FindDrillHole(holeNumber);
            hole.CurrentDrilledLength = length;
        }
        
        /// <summary>
        /// Returns 0 for any number not in the started list.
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


        public override int ActivityLevel { get { return 1; } }



        public override ActivityStatus CreateActivityStatus()
        {
            return new AdvancedActivityStatus(null, this, LoadingTransportLockModeEnum.Any);
        }

        public double HoleLength
        {
            get{ return holeLength;}
            // -1 is let through; every other value must be above 0. New holes take the value when
            // they are created.
            set
            {
                if (value != -1 && value <= 0)
                {
                    throw new Exception("The hole length cannot be below 0!");
                }
                holeLength = value;
            }
        }
     }
}
