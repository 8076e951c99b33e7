using System;

namespace SyvoLia.Baseclasses
{
    public partial class SectionData
    {
        /// <summary>
        /// The activity the section stood at when the run ended; the troubleshoot screen lists it.
        /// </summary>
        public SectionActivityStatus StatisticsActivityStatus;
    }

    /// <summary>
    /// Where a section's activity cycle stood: the activity's index in the modified cycle, when it
    /// was activated, its type and how the last search for a transport destination went.
    /// </summary>
    [Serializable]
    public class SectionActivityStatus
    {
        public int ActivityIndex;
        public double ActivatedTime;
        public ActivityTypeEnum ActivityType;
        public TransportDestinationFoundStatusEnum LastDestinationStatus;

        public SectionActivityStatus(ActivityStatus status)
        {
            ActivityIndex = status.Index;
            ActivatedTime = status.ActivatedTime;
            ActivityType = status.TheActivity.Type;
            LastDestinationStatus = status.LTStatus != null ? (TransportDestinationFoundStatusEnum)status.LTStatus.FoundStatus : TransportDestinationFoundStatusEnum.FoundAndAssigned;
        }
    }
}
