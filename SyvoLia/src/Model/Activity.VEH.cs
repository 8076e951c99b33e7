namespace SyvoLia.Baseclasses
{
    public partial class Activity
    {
        /// <summary>
        /// Largest amount (e.g. drilled meters) done in one portion of the activity; unlimited unless set.
        /// </summary>
        public double MaximumInformation = double.MaxValue;
    }
}
