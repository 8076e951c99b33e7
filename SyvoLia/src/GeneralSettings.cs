/*
 * Holds the simulation's global settings in static fields behind static properties, most of which
 * check their values, plus per-instance options such as shift, work mode and truck settings.
 * Instances mainly carry the statics through ISerializable. GetObjectData always writes version 2
 * keys, and the deserialization constructor reads versions 0 to 2 back into the statics, so
 * loading any saved object replaces the settings for every user in the process. ClearAll sets most
 * statics back to the same values as their initializers. The two small classes at the end are the
 * types of the WorkModeInfo and TruckSettings fields.
 */
using System;
using System.Collections.Generic;
using SimCore;
using System.Runtime.Serialization;
namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Summary description for GeneralSettings.
    /// </summary>
    [Serializable]
    public partial class GeneralSettings : ISerializable
    {
        /// <summary>
        /// A shared upper bound for the validated time and speed settings.
        /// </summary>
        private const int MAX = 2000000000;
        /// <summary>
        /// All settings are static. Deserializing any instance, or calling ClearAll on any
        /// instance, changes them for the whole process.
        /// </summary>
        private static int m_ZDirection = -1;
        /// <summary>
        /// The up and down speed defaults, the rolling resistance and the lane and meeting flags
        /// below are repeated in ClearAll, so a changed default must be changed in both places.
        /// </summary>
        private static double m_DefaultSpeedLimitUp = 6.94;
        private static double m_DefaultSpeedLimitDown = 6.94;
        private static double m_DefaultRollingResistance = 0.03;
        private static bool defaultDoubleLanes = false;
        private static bool defaultAllowVehiclesToMeet = true;
        /// <summary>
        /// Starts as an empty list. The BlastTimes setter can swap in another instance, and
        /// ClearAll empties whichever instance is current at that time.
        /// </summary>
        private static BlastInfoList m_BlastTimes = new BlastInfoList();
        /// <summary>
        /// Meeting and turn-around times are range-checked only through their properties. The
        /// deserialization constructor assigns these fields directly, so stored values skip those
        /// checks.
        /// </summary>
        private static int m_MeetingTime = 60;
        private static int m_TurnAroundTime = 30;
        /// <summary>
        /// Null until something assigns it. Version 0 and 1 data only set it when the stored count
        /// is above 0. Version 2 data always replaces it, even with a null, and ClearAll never
        /// touches it.
        /// </summary>
        public static List<AreaInfo> MaximumConcurrentActivityCyclesPerArea = null;
        /// <summary>
        /// These densities are public fields as well as properties, so a direct write here skips
        /// the above-0 check in OreDensity and WasteDensity.
        /// </summary>
        public static int m_WasteDensity = 2000;
        public static int m_OreDensity = 2600;
        /// <summary>
        /// Measured in minutes. 0 means the simulation ends when all activities are complete.
        /// </summary>
        private static int mGeneralLength = 0;//In mintues, if 0 - simulation will end when all activities are complete.
        /// <summary>
        /// Neither this flag nor the next value is written by GetObjectData or restored by ClearAll
        /// in this class.
        /// </summary>
        public static bool SearchForBestVehicle = false;
        public static double MinimumLTSectionLengthInIntersection = 20.0;

        public enum LocationLockModeEnum { NoLock, OnlyWhenNotOnBreak, AllActivitiesButLastUnlocked }

        /// <summary>
        /// Evaluated when each instance is built, so an instance created on a later day starts with
        /// a later date.
        /// </summary>
        public DateTime SimStartDate = DateTime.Today;
        public WorkModeInformation WorkModeInfo = new WorkModeInformation();
        public TruckSettingsInfo TruckSettings = new TruckSettingsInfo();
        public LocationLockModeEnum LocationLockMode = LocationLockModeEnum.NoLock;
        public bool EnableActivitySwitchTimes;
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public DistributionInfoList ActivitySwitchTimeForVehicles;
        public Guid ShiftForNonVehicleActivties = Guid.Empty;
        /// <summary>
        /// Simple (one schedule, one availability) input instead of the advanced forms; index of the work time distribution type.
        /// </summary>
        public bool UseEasyShiftScheduling = true, UseEasyAvailability = true;
        public int WorkTimeDistributionType;
        public bool CollectTransportAnalyzeInformation;
        public bool CollectVehicleSequenceStatistics;
        public bool CollectSpentTimeStatisticsPerSection;
        public bool FindWorkWithShortestDistanceWithinSamePriority;
        public bool PerformIdleAtCurrentLocation = true;
        public double PrecheckIntervalChecks = 3600;
        public double timeBetweenEmpty = 60;

        /// <summary>
        /// Builds an instance without touching the static settings, which keep whatever values they
        /// hold now.
        /// </summary>
        public GeneralSettings()
        {
        }

        /// <summary>
        /// Data without "gsV" is read as version 0. Each version has its own key names, and newer
        /// versions need a newer branch here. Any other version throws.
        /// </summary>
        protected GeneralSettings(SerializationInfo info, StreamingContext context)
        {
            // Stays 0 when the gsV read fails, which selects the oldest key names.
            int Version = 0;
            try
            {
                // GetInt32 throws when the key is missing. The empty catch turns that failure, or
                // any other failure of this one read, into version 0.
                Version = info.GetInt32("gsV");
            }
            catch { }
            switch (Version)
            {
                case 0:
                    GeneralSettings.m_OreDensity = info.GetInt32("m_OreDensity");
                    GeneralSettings.m_WasteDensity = info.GetInt32("m_WasteDensity");
                    GeneralSettings.m_ZDirection = info.GetInt32("m_ZDirection");
                    GeneralSettings.m_DefaultSpeedLimitUp = info.GetDouble("m_DefaultSpeedLimitUp");
                    GeneralSettings.m_DefaultSpeedLimitDown = info.GetDouble("m_DefaultSpeedLimitDown");
                    GeneralSettings.m_DefaultRollingResistance = info.GetDouble("m_DefaultRollingResistance");
                    GeneralSettings.defaultDoubleLanes = info.GetBoolean("defaultDoubleLanes");
                    GeneralSettings.defaultAllowVehiclesToMeet = info.GetBoolean("defaultAllowVehiclesToMeet");
                    GeneralSettings.m_MeetingTime = info.GetInt32("m_MeetingTime");
                    GeneralSettings.m_TurnAroundTime = info.GetInt32("m_TurnAroundTime");
                    GeneralSettings.mGeneralLength = info.GetInt32("mGeneralLength");
                    // Versions 0 and 1 stored a single maximum-face count. It becomes one AreaInfo
                    // entry with area -1, and only when the count is above 0. Otherwise the
                    // existing list is left unchanged.
                    AreaInfo MaxFaces = new AreaInfo(-1, 0);
                    // The key must exist in version 0 data. If it is missing, GetInt32 throws and
                    // deserialization stops partway, with the earlier statics already overwritten.
                    MaxFaces.Info = info.GetInt32("maximumConcurrentFaces");
                    if (MaxFaces.Info > 0)
                    {
                        // A new list replaces any existing one, so it holds exactly this one
                        // entry.
                        GeneralSettings.MaximumConcurrentActivityCyclesPerArea = new List<AreaInfo>();
                        GeneralSettings.MaximumConcurrentActivityCyclesPerArea.Add(MaxFaces);
                    }
                    // Version 0 stored the blast times as an array, and they are copied into a new
                    // BlastInfoList.
                    BlastInfo[] temp_BlastTimes = (BlastInfo[])info.GetValue("m_BlastTimes", typeof(BlastInfo[]));
                    GeneralSettings.m_BlastTimes = new BlastInfoList();
                    GeneralSettings.m_BlastTimes.AddRange(temp_BlastTimes);
                    break;
                case 1:
                    // Version 1 holds the same values as version 0 under shorter gs-prefixed keys.
                    // It also stores the blast times directly as a BlastInfoList.
                    GeneralSettings.m_OreDensity = info.GetInt32("gsOD");
                    GeneralSettings.m_WasteDensity = info.GetInt32("gsWD");
                    GeneralSettings.m_ZDirection = info.GetInt32("gsZDir");
                    GeneralSettings.m_DefaultSpeedLimitUp = info.GetDouble("gsDefSpeedUp");
                    GeneralSettings.m_DefaultSpeedLimitDown = info.GetDouble("gsDefSpeedDw");
                    GeneralSettings.m_DefaultRollingResistance = info.GetDouble("gsDefRoll");
                    GeneralSettings.defaultDoubleLanes = info.GetBoolean("gsDefDL");
                    GeneralSettings.defaultAllowVehiclesToMeet = info.GetBoolean("gsDefAllowMeet");
                    GeneralSettings.m_MeetingTime = info.GetInt32("gsMeetTime");
                    GeneralSettings.m_TurnAroundTime = info.GetInt32("gsTurnTime");
                    GeneralSettings.mGeneralLength = info.GetInt32("gsGL");
                    AreaInfo MaxFaces2 = new AreaInfo(-1, 0);
                    MaxFaces2.Info = info.GetInt32("gsMaxFaces");
                    if (MaxFaces2.Info > 0)
                    {
                        GeneralSettings.MaximumConcurrentActivityCyclesPerArea = new List<AreaInfo>();
                        GeneralSettings.MaximumConcurrentActivityCyclesPerArea.Add(MaxFaces2);
                    }
                    // Assigns the field directly, so the null guard in the BlastTimes setter does
                    // not apply here.
                    GeneralSettings.m_BlastTimes = (BlastInfoList)info.GetValue("gsBlast", typeof(BlastInfoList));
                    break;
                case 2:
                    GeneralSettings.m_OreDensity = info.GetInt32("gsOD");
                    GeneralSettings.m_WasteDensity = info.GetInt32("gsWD");
                    GeneralSettings.m_ZDirection = info.GetInt32("gsZDir");
                    GeneralSettings.m_DefaultSpeedLimitUp = info.GetDouble("gsDefSpeedUp");
                    GeneralSettings.m_DefaultSpeedLimitDown = info.GetDouble("gsDefSpeedDw");
                    GeneralSettings.m_DefaultRollingResistance = info.GetDouble("gsDefRoll");
                    GeneralSettings.defaultDoubleLanes = info.GetBoolean("gsDefDL");
                    GeneralSettings.defaultAllowVehiclesToMeet = info.GetBoolean("gsDefAllowMeet");
                    GeneralSettings.m_MeetingTime = info.GetInt32("gsMeetTime");
                    GeneralSettings.m_TurnAroundTime = info.GetInt32("gsTurnTime");
                    GeneralSettings.mGeneralLength = info.GetInt32("gsGL");
                    // Version 2 stores the whole per-area list in place of the single count. It
                    // replaces the current list outright, even when the stored value is null.
                    GeneralSettings.MaximumConcurrentActivityCyclesPerArea = (List<AreaInfo>)info.GetValue("gsMCAC", typeof(List<AreaInfo>));
                    GeneralSettings.m_BlastTimes = (BlastInfoList)info.GetValue("gsBlast", typeof(BlastInfoList));
                    // Only version 2 calls this. With version 0 or 1 data, the values it reads
                    // keep their field initializers.
                    GetStorageValues(info);
                    break;
                default:
                    // Reached for version 3 or above, or for a negative version. Statics are
                    // untouched because no branch ran.
                    throw new Exception("Version not supported for General Settings class!");
            }
        }

        /// <summary>
        /// The values come from the statics, so serializing any instance writes the same settings.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Always writes version 2. The keys here must stay in step with case 2 of the
            // constructor.
            info.AddValue("gsV", 2);
            info.AddValue("gsOD", GeneralSettings.m_OreDensity);
            info.AddValue("gsWD", GeneralSettings.m_WasteDensity);
            info.AddValue("gsZDir", GeneralSettings.m_ZDirection);
            info.AddValue("gsDefSpeedUp", GeneralSettings.m_DefaultSpeedLimitUp);
            info.AddValue("gsDefSpeedDw", GeneralSettings.m_DefaultSpeedLimitDown);
            info.AddValue("gsDefRoll", GeneralSettings.m_DefaultRollingResistance);
            info.AddValue("gsDefDL", GeneralSettings.defaultDoubleLanes);
            info.AddValue("gsDefAllowMeet", GeneralSettings.defaultAllowVehiclesToMeet);
            info.AddValue("gsMeetTime", GeneralSettings.m_MeetingTime);
            info.AddValue("gsTurnTime", GeneralSettings.m_TurnAroundTime);
            info.AddValue("gsGL", GeneralSettings.mGeneralLength);
            // The list goes into the stream as an object, so its elements must be serializable
            // too.
            info.AddValue("gsBlast", GeneralSettings.m_BlastTimes);
            info.AddValue("gsMCAC", GeneralSettings.MaximumConcurrentActivityCyclesPerArea);
            // Must write the keys that GetStorageValues reads in case 2 of the constructor.
            AddStorageValues(info);
        }//GetObjectData

        /// <summary>
        /// Restores the defaults, except GeneralLength, MaximumConcurrentActivityCyclesPerArea and
        /// SearchForBestVehicle. The blast list is cleared in place, so holders of a reference to
        /// it see the change.
        /// </summary>
        public virtual void ClearAll()
        {
            GeneralSettings.m_ZDirection = -1;
            GeneralSettings.m_DefaultSpeedLimitUp = 6.94;
            GeneralSettings.m_DefaultSpeedLimitDown = 6.94;
            GeneralSettings.m_DefaultRollingResistance = 0.03;
            GeneralSettings.defaultDoubleLanes = false;
            GeneralSettings.defaultAllowVehiclesToMeet = true;
            // Throws if m_BlastTimes is null, which version 1 or 2 data can leave behind.
            GeneralSettings.m_BlastTimes.Clear();
            // The flag is reset separately from the entries.
            GeneralSettings.m_BlastTimes.ProhibitWorkInAreaWhenBlasting = false;
            GeneralSettings.m_MeetingTime = 60;
            GeneralSettings.m_TurnAroundTime = 30;
            // ClearAll leaves GeneralLength as it was, so a run length set before a reset carries
            // over.
            GeneralSettings.m_WasteDensity = 2000;
            GeneralSettings.m_OreDensity = 2600;
        }

        /// <summary>
        /// Rejects 0 and every negative value, so -5 or 0 throws and 1 is accepted. The old value
        /// stays when the setter throws.
        /// </summary>
        public static int OreDensity
        {
            get { return GeneralSettings.m_OreDensity; }
            set
            {
                if (value <= 0)
                    throw new Exception("Ore density must be above 0!");
                GeneralSettings.m_OreDensity = value;
            }
        }

        public static int WasteDensity
        {
            get { return GeneralSettings.m_WasteDensity; }
            set
            {
                if (value <= 0)
                    throw new Exception("Waste density must be above 0!");
                GeneralSettings.m_WasteDensity = value;
            }
        }


        /// <summary>
        /// No range check, so any int, including 0, is stored as given.
        /// </summary>
        public static int ZDirection
        {
            get { return GeneralSettings.m_ZDirection; }
            set { GeneralSettings.m_ZDirection = value; }
        }

        /// <summary>
        /// Any value from 0 upward is accepted, for example 1e300, while -0.1 throws.
        /// </summary>
        public static double DefaultSpeedLimitUp
        {
            get { return GeneralSettings.m_DefaultSpeedLimitUp; }
            set
            {
                // Checking against double.MaxValue only rejects infinity. NaN passes both
                // comparisons.
                if (value < 0 || value > double.MaxValue)
                    throw new Exception(string.Format("Default speed limit up must be between 0 and {0}", double.MaxValue));
                GeneralSettings.m_DefaultSpeedLimitUp = value;
            }
        }
        public static double DefaultSpeedLimitDown
        {
            get { return GeneralSettings.m_DefaultSpeedLimitDown; }
            set
            {
                // This bound is MAX, not double.MaxValue, even though the message shows
                // double.MaxValue.
                if (value < 0 || value > MAX)
                    throw new Exception(string.Format("Default speed limit down must be between 0 and {0}", double.MaxValue));
                GeneralSettings.m_DefaultSpeedLimitDown = value;
            }
        }
        /// <summary>
        /// Both ends are inclusive, so 0 and 0.99 pass and 1.0 throws.
        /// </summary>
        public static double DefaultRollingResistance
        {
            get { return GeneralSettings.m_DefaultRollingResistance; }
            set
            {
                // Stored as a fraction. For example, 0.03 means 3%.
                if (value < 0 || value > 0.99)
                    throw new Exception("Default rolling resistance must be between 0 and 99%");
                GeneralSettings.m_DefaultRollingResistance = value;
            }
        }

        public static bool DefaultDoubleLanes
        {
            get { return GeneralSettings.defaultDoubleLanes; }
            set { GeneralSettings.defaultDoubleLanes = value; }
        }

        public static bool DefaultAllowVehiclesToMeet
        {
            get { return GeneralSettings.defaultAllowVehiclesToMeet; }
            set { GeneralSettings.defaultAllowVehiclesToMeet = value; }
        }

        /// <summary>
        /// There is no matching reset of a replaced list's contents. ClearAll clears only the list
        /// held at that moment.
        /// </summary>
        public static BlastInfoList BlastTimes
        {
            get { return GeneralSettings.m_BlastTimes; }
            // A null value is ignored and the current list is kept.
            set
            {
                if (value != null)
                    GeneralSettings.m_BlastTimes = value;
            }
        }

        /// <summary>
        /// Both ends are inclusive, so 0 and MAX pass, while -1 throws. Values above MAX cannot
        /// reach this check as an int beyond 2147483647, and 2000000001 throws.
        /// </summary>
        public static int MeetingTime
        {
            get { return GeneralSettings.m_MeetingTime; }
            set
            {
                if (value < 0 || value > MAX)
                    throw new Exception(string.Format("Meeting time must be between 0 and {0}", MAX));
                GeneralSettings.m_MeetingTime = value;
            }
        }

        /// <summary>
        /// Uses the same inclusive 0 to MAX range as MeetingTime. For example, the default 30
        /// passes and -30 throws.
        /// </summary>
        public static int TurnAroundTime
        {
            get { return GeneralSettings.m_TurnAroundTime; }
            set
            {
                if (value < 0 || value > MAX)
                    throw new Exception(string.Format("Turn around time must be between 0 and {0}", MAX));
                GeneralSettings.m_TurnAroundTime = value;
            }
        }

        /// <summary>
        /// Only negative values throw. There is no upper bound, so any non-negative int is stored.
        /// </summary>
        public static int GeneralLength
        {
            get { return GeneralSettings.mGeneralLength; }
            set
            {
                if (value < 0)
                    throw new Exception("General length must be 0 or above!");
                GeneralSettings.mGeneralLength = value;
            }
        }

    }//GeneralSettings

    /// <summary>
    /// How work is chosen: one of the built-in work modes or a work-manager plug-in.
    /// </summary>
    [Serializable]
    public class WorkModeInformation
    {
        /// <summary>
        /// With IsFromPlugin false, WorkMode picks a built-in mode. With IsFromPlugin true,
        /// PluginID names the plug-in, and its default is Guid.Empty.
        /// </summary>
        public int WorkMode;
        public bool IsFromPlugin;
        public Guid PluginID = Guid.Empty;
    }

    /// <summary>
    /// How loaders share and switch trucks.
    /// </summary>
    [Serializable]
    public class TruckSettingsInfo
    {
        /// <summary>
        /// By default a location may hold any number of trucks, and MaximumTrucksToAssign starts at
        /// 1. The switching fields below default to false and 0.
        /// </summary>
        public bool AllowUnlimitedTrucksPerLocation = true;
        public int MaximumTrucksToAssign = 1;
        public bool AllowInstantTruckSwitching;
        public double TimeToSwitchTrucksInSeconds;
        public double TimePeneltyWhenMultipleLoadersDumpIntoSameTruck;
        public int TruckNeedsAdjustment;
    }
}
