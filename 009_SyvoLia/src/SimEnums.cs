namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Rules for picking the next work location.
    /// </summary>
    public enum WorkModeEnum
    {
        HighPrio,
        Closest,
        UserPrio,
        Longest,
        HighPrio2,
        WorkmodeAdvancedManual,
        FewFacesAndHighPriorityFirst,
        WorkmodeStandardAutomatic,
        WorkmodeMetersPerDay,
        HighPriorityFirstAndTheNClosest,
        REMAININGDISTANCE,
        REMAININGTIME,
        Original,
        MetersPerWeek,
        FarthestFirst,
        DOUBLEWORK,
        ROCKSAFEACCESS,
        USERDEFINED,
        Reroute,
        Cut,
        LT,
        NewTrench,
        HighPriorityHauling,
        Best4Plugin,
        HighPriorityFirst = HighPrio,
        ClosestFirst = Closest,
        Standard = HighPrio,
        Highest = HighPrio
    }

    /// <summary>
    /// States a vehicle can be in.
    /// </summary>
    public enum VehicleStateEnum
    {
        Any,
        Free,
        Busy,
        ToBeFree,
        Assigned,
        Reserved,
        WorkCompleted
    }
}
