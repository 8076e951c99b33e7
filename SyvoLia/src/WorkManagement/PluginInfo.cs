using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A simulation location as a work manager plug-in sees it.
    /// </summary>
    public interface ISimulationLocationForPlugin
    {
        Guid ID { get; }
        string LocationName { get; }
        ActivityCycleInfoForPlugin GetActivityCycleInfo(int startRound, int rounds);
        ActivityInfoForPlugin GetCurrentActivityInfo();
        string GetActivityName(ActivityInfoForPlugin ai);
    }

    /// <summary>
    /// The activity a location is at: its index in the cycle and the round.
    /// </summary>
    public class ActivityInfoForPlugin
    {
        public Guid LocationGuid;
        public int ActivityIndex;
        public int Round;

        public ActivityInfoForPlugin(Guid locationGuid, int activityIndex, int round)
        {
            LocationGuid = locationGuid;
            ActivityIndex = activityIndex;
            Round = round;
        }

        public override bool Equals(object obj)
        {
            ActivityInfoForPlugin other = obj as ActivityInfoForPlugin;
            return other != null && other.LocationGuid == LocationGuid && other.ActivityIndex == ActivityIndex && other.Round == Round;
        }

        public override int GetHashCode()
        {
            return LocationGuid.GetHashCode() ^ (ActivityIndex << 16) ^ Round;
        }
    }

    /// <summary>
    /// The activity cycle of a location and the rounds it is estimated to take.
    /// </summary>
    public class ActivityCycleInfoForPlugin
    {
        public string CycleName;
        public int EstimatedRounds;

        public ActivityCycleInfoForPlugin(string cycleName, int estimatedRounds)
        {
            CycleName = cycleName;
            EstimatedRounds = estimatedRounds;
        }
    }

    /// <summary>
    /// A task a work manager plug-in assigns to a vehicle.
    /// </summary>
    public class AssignedWorkInformation
    {
        public Guid VehicleID;
        public Guid WorkLocationID;
        public int ActivityIndex;
        public int ActivityRoundIndex;
        public uint AssignmentID;
        public object UserData;

        public AssignedWorkInformation(Guid vehicleID, Guid workLocationID, int activityIndex, int activityRoundIndex, uint assignmentID)
        {
            VehicleID = vehicleID;
            WorkLocationID = workLocationID;
            ActivityIndex = activityIndex;
            ActivityRoundIndex = activityRoundIndex;
            AssignmentID = assignmentID;
        }
    }
}
