namespace SyvoLia.Baseclasses
{
    public partial class ActivityInfo
    {
        /// <summary>
        /// What the activity's times are counted per.
        /// </summary>
        public Activity.ActivityTimeTypeEnum TimeType = Activity.ActivityTimeTypeEnum.AsSet;
    }
}
