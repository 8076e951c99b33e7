using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// What a resource did, as the index of the state its ResourceStatus books the time under in
    /// StatisticResourceList: in use, free, on break, off shift, broken.
    /// </summary>
    public enum ResourceActivity
    {
        Work = ObjectStateEnum.InUse,
        Idle = ObjectStateEnum.Available,
        Mealbreak = ObjectStateEnum.Idle,
        NotScheduled = ObjectStateEnum.PlannedMaintenance,
        Downtime = ObjectStateEnum.Unavailable,
        Blocked = ObjectStateEnum.NotAvailable
    }

    public partial class ResourceInfoData
    {
        /// <summary>
        /// Worked seconds over active seconds, and the worked seconds, as the output screen works them out.
        /// </summary>
        public double StatisticUtilization;
        public double TotalWorkTime;
    }

    public partial class ResourcePoolData
    {
        public double StatisticUtilization;

        /// <summary>
        /// Report periods the run kept figures for.
        /// </summary>
        public int StatisticPeriods
        {
            get { return Count == 0 || this[0].StatisticResourceList == null ? 0 : this[0].StatisticResourceList.Count; }
        }

        /// <summary>
        /// Figures kept per period: one per resource state.
        /// </summary>
        public int StatisticCountEachPeriod
        {
            get { return StatisticPeriods == 0 ? 0 : this[0].StatisticResourceList[0].Length; }
        }

        /// <summary>
        /// Seconds the pool's resources worked over the run.
        /// </summary>
        public double WorkTime
        {
            get
            {
                double time = 0;
                foreach (ResourceInfoData res in Resources)
                    if (res.StatisticResourceList != null)
                        foreach (double[] period in res.StatisticResourceList)
                            time += period[(int)ResourceActivity.Work];
                return time;
            }
        }
    }

    /// <summary>
    /// A resource of a pool as an item of the output screen's resource list.
    /// </summary>
    public class ResourceListInfo
    {
        public ResourceInfoData Resource;
        public Guid PoolGuid;
        public string Name;

        public ResourceListInfo(ResourceInfoData resource, ResourcePoolData pool, int number)
        {
            Resource = resource;
            PoolGuid = pool.GUID;
            Name = string.Format("{0} / {1} {2}", pool.Name, resource.Name, number);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
