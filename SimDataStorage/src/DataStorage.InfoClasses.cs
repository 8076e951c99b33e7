/*
 * Holds small data classes for the simulation data store. They pair a location type with a
 * requirement, collect wait times per activity, and describe a blast. The blast class turns user
 * text into an hour-of-day number and a list of mine-area numbers, where null means all areas, and
 * turns them back for display. Rock profiles are wrapped so they can also exist by name alone.
 * Activity types sort by their display name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    public class LocationRequirementInfo
    {
        public LocationEnum LocationType;
        public int SpecificLocationTypeRequirement;

        /// <summary>
        /// Stores both values as given, with no check.
        /// </summary>
        public LocationRequirementInfo(LocationEnum locType, int requirement)
        {
            LocationType = locType;
            SpecificLocationTypeRequirement = requirement;
        }
    }



    public class ActWaitTimeInfo
    {
        public int ActivityType;
        public int ActivityTypeID;
        public double TotalWaitTime;
        public int Area;
        public string ActivityName;

        /// <summary>
        /// The first argument goes into ActivityType and the second into ActivityTypeID. Area and
        /// ActivityName keep their defaults until a caller sets them.
        /// </summary>
        public ActWaitTimeInfo(int actID, int actTypeID)
        {
            ActivityType = actID;
            ActivityTypeID = actTypeID;
            // The wait total starts at zero for each new activity.
            TotalWaitTime = 0;
        }
    }

    /// <summary>
    /// Time and MineAreas are declared in the base class BlastInfo; both constructors fill them.
    /// </summary>
    [Serializable]
    public class GraphicBlastInfo : BlastInfo
    {
        public GraphicBlastInfo(double time, string mineAreas)
        {
            Time = time;
            MineAreas = ConvertMineAreas2Values(mineAreas);
        }

        public GraphicBlastInfo(string time, string mineAreas)
        {
            DateTime blastTime = System.DateTime.Parse(time);
            // Minutes become a fraction of an hour and seconds are dropped, so "14:45" gives 14 +
            // 45/60 = 14.75.
            Time = blastTime.Hour + blastTime.Minute / 60.0;
            MineAreas = ConvertMineAreas2Values(mineAreas);
        }

        /// <summary>
        /// Reverses ConvertMineAreas2Values: a null array gives the localized "all" text and a list
        /// gives comma-joined numbers.
        /// </summary>
        public string ConvertMineAreas2String()
        {
            string areas = "";

            // Check if mine areas is not null
            if (MineAreas == null)
            {
                return DataStorageResource.General_All_Text;
            }

            // It is not null so some mine areas are writtem in
            // the string
            areas = "";
            for (int i = 0; i < MineAreas.Length; i++)
            {
                // Each number gets a leading comma, so {3, 5} builds ",3,5", and the first
                // character is cut off below.
                areas += "," + MineAreas[i].ToString();
            }
            return areas.Substring(1);     // Take  away the first "," character
        }

        /// <summary>
        /// Returns null to mean all mine areas, for null text, "all", "a" (any case) or an "all"
        /// entry anywhere in the list.
        /// </summary>
        public int[] ConvertMineAreas2Values(string mineArea)
        {
            // Check if all is set, if it is, return
            // null
            if (mineArea == null)
            {
                return null;
            }
            if (mineArea.ToLower() == "all" || mineArea.ToLower() == "a")
            {
                return null;
            }

            // If it is not all, convert to mine areas
            try
            {
                string[] areas = mineArea.Split(',');
                if (areas.Length == 0)
                {
                    return null;
                }
                else
                {
                    // Loop all to find errors
                    int[] res = new int[areas.Length];
                    for (int i = 0; i < areas.Length; i++)
                    {
                        if (areas[i].ToLower() == "all")
                        {
                            return null;
                        }
                        // Whitespace around each number is allowed, so " 3, 5" gives {3, 5}. A
                        // part that does not parse throws, and the catch below turns it into null,
                        // which callers read as all areas.
                        res[i] = System.Int32.Parse(areas[i],
                            System.Globalization.NumberStyles.AllowLeadingWhite |
                            System.Globalization.NumberStyles.AllowTrailingWhite);
                    }
                    // Return if no errors were detected too
                    return res;
                }
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// This function converts a time string into a number
        /// </summary>
        /// <param name="timeString">The time as a string in format: "HH:MM"</param>
        /// <returns>Returns the time as a double value between 0-24</returns>
        public double ConvertTimeString2Double(string timeString)
        {
            double res = -1;

            try
            {
                int delimiter = timeString.IndexOf(":");
                if (delimiter >= 0)
                {
                    res = Convert.ToDouble(timeString.Substring(0, delimiter));
                    // The hours are the text before the colon and the minutes the text after it,
                    // so "7:30" gives 7 + 30/60 = 7.5. Only the plain-number branch below clamps
                    // to 0–24.
                    res += Convert.ToDouble(timeString.Substring(delimiter + 1, timeString.Length - (delimiter + 1))) / 60d;
                }
                else
                {
                    try
                    {
                        res = Convert.ToDouble(timeString);
                        if (res > 24)
                        {
                            res = 24;
                        }
                        else if (res < 0)
                        {
                            res = 0;
                        }
                    }
                    catch
                    {
                        // The outer catch below also catches this exception, so the caller gets -1
                        // instead of the message.
                        throw new Exception("Blast time must be in format [hh:mm] or a number!");
                    }
                }
            }
            catch
            {
                return -1;
            }

            return res;
        }

        #region Overrides

        public override string ToString()
        {
            // The whole hours and the rounded minutes fill two-digit fields, so a Time of 7.5
            // prints as "07:30".
            return String.Format("{0:00}:{1:00}", (int)Time, (int)Math.Round((Time % 1) * 60, 0));
        }

        #endregion
    }

    public class RockProfileInfo
    {
        public GraphicRockProfile Rock = null;
        /// <summary>
        /// The name is stored apart from Rock so that an instance made from a name alone still has
        /// a display name.
        /// </summary>
        string RockName = "";

        public RockProfileInfo(GraphicRockProfile rp)
        {
            Rock = rp;
            RockName = rp.Name;
        }

        public RockProfileInfo(string name)
        {
            // Rock stays null here, so GUID returns Guid.Empty and renaming changes only the local
            // name.
            RockName = name;
        }

        #region Overrides
        public override string ToString()
        {
            return RockName;
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return RockName; }
            // Renaming also renames the linked rock profile, when there is one.
            set { if (Rock != null) Rock.Name = value; RockName = value; }
        }

        public Guid GUID
        {
            get { return Rock == null ? Guid.Empty : Rock.GUID; }
        }

        #endregion
    }


    [Serializable]
    public class ActivityTypeInfo : IComparable
    {
        public SyvoLia.Baseclasses.ActivityTypeEnum Type;
        public int ActivityTypeID;
        public string ActivityName;

        public ActivityTypeInfo(SyvoLia.Baseclasses.ActivityTypeEnum type, int typeID, string name)
        {
            Type = type;
            ActivityTypeID = typeID;
            ActivityName = name;
        }

        public override string ToString()
        {
            return ActivityName;
        }

        #region IComparable
        public int CompareTo(object obj)
        {
            // Sorts by display name using string.CompareTo, which is culture-sensitive. The cast
            // throws if obj is not an ActivityTypeInfo.
            return this.ActivityName.CompareTo( ((ActivityTypeInfo)obj).ActivityName );
        }
        #endregion
    }


}
