/*
 * Declares what an activity offers: its name, database ID, type and level, its time distributions
 * (general and for production), vehicle and performer rules, interval settings and
 * loading/transport info. Callers can copy an activity with Clone, check it with Verify, and pass
 * it face profile lists, either when the list changes or as the set of active profiles.
 */
using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    public interface IActivity
    {
        void FaceProfileListChanged(GraphicFaceProfileList list);
        IActivity Clone();
        /// <summary>
        /// The result comes back as the bool, and a message comes back through the out string, so
        /// callers read error after the call.
        /// </summary>
        bool Verify(out string error);
        void SetActiveFaceProfiles(GraphicFaceProfileList activeFaceStates);
        string ActivityName { get; set; }
        int DBID { get; set; }
        Guid ActivityTypeID { get; }
        int ActivityLevel { get; }
        ActivityTypeEnum Type { get; }
        DistributionInfoList ActivityTimes { get; set; }
        DistributionInfoList ActivityTimesForProduction { get; set; }
        bool VehicleNeeded { get; set; }
        bool UseActivityTime { get; set; }
        DistributionInfo.DistributionEnum ActivityTimeType { get; set; }
        double DrillLengthWithoutVehicle { get; set; }
        Activity.ActivityTimeTypeEnum ActivityTimePerDistance { get; set; }
        int Interval { get; set; }
        double ExtraTime { get; set; }
        bool ExtraSetting { get; set; }
        LoadingTransportInfoList LTInfo { get; set; }
        List<Guid> AllowedPerformerIDs { get; set; }
        bool TimePerFaceProfile { get; set; }
        bool TransportDestinationMustExist { get; set; }
        Activity.IntervalTypeEnum IntervalType { get; set; }
        int Chans2PerformActivity { get; set; }

        /// <summary>
        /// Whether master vehicles are needed depends on both the alternative index and the rock
        /// type, not on the activity alone; the slave check below takes the same inputs.
        /// </summary>
        bool GetIfMasterVehiclesAreNeeded(int alternative, RockTypeEnum rockType);
        bool GetIfSlaveVehiclesAreNeeded(int alternative, RockTypeEnum rockType);
        bool PerformAtMaster { get; set; }
        bool AlwaysDoUndoneLength { get; set; }
        bool CanRunInParallel { get; set; }
        int Value { get; set; }
        int[] AmountPerTurnInPercent { get; set; }
        int Phases { get; }
    }

}
