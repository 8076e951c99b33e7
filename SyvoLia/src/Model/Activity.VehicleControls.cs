namespace SyvoLia.Baseclasses
{
    public partial class Activity
    {
        /// <summary>
        /// The time type a new function of the activity type starts with.
        /// </summary>
        public static ActivityTimeTypeEnum GetDefaultValueBasis(ActivityCategoryEnum category, ActivityTypeEnum type)
        {
            return new FunctionInfo(type, FunctionInfo.SubTypeEnum.Both).ActivityTimeType;
        }
    }
}
