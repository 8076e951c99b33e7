/*
 * Defines two enums: one for the rules that pick a vehicle's next work location, and one for the
 * states a vehicle can be in. The work-mode enum has seven distinct values plus many alias names
 * for them.
 */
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
        HighPriorityHauling,
        Best4Plugin,
        /// <summary>
        /// Each alias shares the number of its target, so aliases compare equal to it, and ToString
        /// on such a value may return any name with that number.
        /// </summary>
        HighPriorityFirst = HighPrio,
        ClosestFirst = Closest,
        Standard = HighPrio,
        Highest = HighPrio,
        REMAININGDISTANCE = HighPrio,
        Original = HighPrio,
        WorkmodeStandardAutomatic = HighPrio,
        DOUBLEWORK = Closest,
        Reroute = Closest,
        FewFacesAndHighPriorityFirst = UserPrio,
        USERDEFINED = UserPrio,
        WorkmodeAdvancedManual = UserPrio,
        Cut = UserPrio,
        FarthestFirst = Longest,
        ROCKSAFEACCESS = Longest,
        LT = Longest,
        HighPriorityFirstAndTheNClosest = HighPrio2,
        REMAININGTIME = HighPrio2,
        MetersPerWeek = HighPrio2,
        WorkmodeMetersPerDay = HighPrio2,
        NewTrench = HighPrio2
    }

    /// <summary>
    /// States a vehicle can be in.
    /// </summary>
    public enum VehicleStateEnum
    {
        /// <summary>
        /// Any is 0, so it is the default value of this enum.
        /// </summary>
        Any,
        Free,
        Busy,
        ToBeFree,
        Assigned,
        Reserved,
        WorkCompleted
    }
}
