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
        HighPrio2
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
