/*
 * Holds the simulation period and reporting settings and stores all of GeneralSettings in a
 * SerializationInfo under short "st" names. AddStorageValues writes each setting once under its
 * own name, and GetStorageValues walks whatever entries the stream holds, assigning the ones it
 * recognises. Because reading goes by name, entry order does not matter: a name missing from an
 * older stream leaves that field at its default, and an unknown name is skipped. Any setting added
 * later needs the same name in both methods, or it is saved but never restored.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    public partial class GeneralSettings
    {
        /// <summary>
        /// Unit system lengths, volumes and weights are shown in.
        /// </summary>
        public enum UnitEnum { Metric, Imperial }

        /// <summary>
        /// Date the simulation ends.
        /// </summary>
        public DateTime SimEndDate = DateTime.Today.AddMonths(1);
        /// <summary>
        /// Length of the periods results are reported in.
        /// </summary>
        public ReportLengthEnum ReportPeriod = ReportLengthEnum.OneMonth;
        /// <summary>
        /// True to simulate until all work is done instead of until SimEndDate.
        /// </summary>
        public bool SimulateUntilFinished;
        /// <summary>
        /// Id of the light vehicle disturbance configuration of the model, Guid.Empty for none.
        /// </summary>
        public Guid LightVehicleDisturbance;

        /// <summary>
        /// Writes each setting as a boxed value of its own type; AddValue throws
        /// SerializationException when a name is added twice, so every name here must be distinct.
        /// </summary>
        void AddStorageValues(SerializationInfo info)
        {
            info.AddValue("stStart", SimStartDate);
            info.AddValue("stEnd", SimEndDate);
            info.AddValue("stRep", ReportPeriod);
            info.AddValue("stUntilFinished", SimulateUntilFinished);
            info.AddValue("stLVD", LightVehicleDisturbance);
            info.AddValue("stUnit", Unit);
            info.AddValue("stCurrency", Currency);
            info.AddValue("stBasic", BasicSetup);
            info.AddValue("stWorkTimeDistr", WorkTimeDistributionType);
            info.AddValue("stEasyShift", UseEasyShiftScheduling);
            info.AddValue("stEasyAvail", UseEasyAvailability);
            info.AddValue("stNonVehShift", ShiftForNonVehicleActivties);
            info.AddValue("stWorkMode", WorkModeInfo);
            info.AddValue("stBestVeh", SearchForBestVehicle);
            // The seeds are read from SimCore.CDistribution, so the stream holds the seeds in use
            // there when saving.
            info.AddValue("stLCGSeed", LCGSeed);
            info.AddValue("stMGSeed", MGSeed);
            info.AddValue("stSpentTimeStat", CollectSpentTimeStatisticsPerSection);
            info.AddValue("stCMWorkLevel", WorkSimplificationLevelForCM);
            info.AddValue("stIdleAtLoc", PerformIdleAtCurrentLocation);
            info.AddValue("stTestDevSeq", TestDevelopmentSequence);
            info.AddValue("stLockMode", LocationLockMode);
            info.AddValue("stShortestDist", FindWorkWithShortestDistanceWithinSamePriority);
            info.AddValue("stSwitchTimes", EnableActivitySwitchTimes);
            info.AddValue("stSwitchTime", ActivitySwitchTimeForVehicles);
            info.AddValue("stTruck", TruckSettings);
            info.AddValue("stMeetMode", DefaultMeetingModeForVehicles);
        }

        /// <summary>
        /// Reads the values AddStorageValues wrote; streams written before them keep the defaults.
        /// </summary>
        void GetStorageValues(SerializationInfo info)
        {
            // Each entry is matched by name alone, so a stream without, say, stMeetMode keeps
            // DefaultMeetingModeForVehicles at its field default.
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    // Each cast has to match the type AddStorageValues wrote under that name; a
                    // mismatch throws InvalidCastException and stops reading the remaining
                    // entries.
                    case "stStart": SimStartDate = (DateTime)entry.Value; break;
                    case "stEnd": SimEndDate = (DateTime)entry.Value; break;
                    case "stRep": ReportPeriod = (ReportLengthEnum)entry.Value; break;
                    case "stUntilFinished": SimulateUntilFinished = (bool)entry.Value; break;
                    case "stLVD": LightVehicleDisturbance = (Guid)entry.Value; break;
                    // Unit is restored here, so from then on the conversion helpers answer in the
                    // saved unit system.
                    case "stUnit": Unit = (UnitEnum)entry.Value; break;
                    case "stCurrency": Currency = (string)entry.Value; break;
                    case "stBasic": BasicSetup = (bool)entry.Value; break;
                    case "stWorkTimeDistr": WorkTimeDistributionType = (int)entry.Value; break;
                    case "stEasyShift": UseEasyShiftScheduling = (bool)entry.Value; break;
                    case "stEasyAvail": UseEasyAvailability = (bool)entry.Value; break;
                    case "stNonVehShift": ShiftForNonVehicleActivties = (Guid)entry.Value; break;
                    case "stWorkMode": WorkModeInfo = (WorkModeInformation)entry.Value; break;
                    case "stBestVeh": SearchForBestVehicle = (bool)entry.Value; break;
                    // Setting the seeds writes them through to SimCore.CDistribution, so loading
                    // settings also changes the seeds the random streams there use.
                    case "stLCGSeed": LCGSeed = (long)entry.Value; break;
                    case "stMGSeed": MGSeed = (long)entry.Value; break;
                    case "stSpentTimeStat": CollectSpentTimeStatisticsPerSection = (bool)entry.Value; break;
                    case "stCMWorkLevel": WorkSimplificationLevelForCM = (WorkSimplificationLevelForCMEnum)entry.Value; break;
                    case "stIdleAtLoc": PerformIdleAtCurrentLocation = (bool)entry.Value; break;
                    case "stTestDevSeq": TestDevelopmentSequence = (bool)entry.Value; break;
                    case "stLockMode": LocationLockMode = (LocationLockModeEnum)entry.Value; break;
                    case "stShortestDist": FindWorkWithShortestDistanceWithinSamePriority = (bool)entry.Value; break;
                    case "stSwitchTimes": EnableActivitySwitchTimes = (bool)entry.Value; break;
                    // Object-valued settings come back as the instances rebuilt from the stream,
                    // replacing the ones these settings held before.
                    case "stSwitchTime": ActivitySwitchTimeForVehicles = (DistributionInfoList)entry.Value; break;
                    case "stTruck": TruckSettings = (TruckSettingsInfo)entry.Value; break;
                    case "stMeetMode": DefaultMeetingModeForVehicles = (MeetingModeEnum)entry.Value; break;
                }
            }
        }
    }
}
