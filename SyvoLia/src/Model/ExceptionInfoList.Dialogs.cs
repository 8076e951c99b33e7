namespace SyvoLia.Baseclasses
{
    public partial class ExceptionInfoList
    {
        /// <summary>
        /// Adds the exception and returns its index in the start-date order.
        /// </summary>
        public int AddAndSort(ExceptionInfo info)
        {
            return Add(info);
        }
    }
}
