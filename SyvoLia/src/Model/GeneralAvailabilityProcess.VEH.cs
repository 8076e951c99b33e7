namespace SyvoLia.Baseclasses
{
    public partial class GeneralAvailabilityProcess
    {
        /// <summary>
        /// Availability in percent that the process keeps the object at.
        /// </summary>
        public int Availability
        {
            get { return AvailabilityData.Availability; }
            set { AvailabilityData.Availability = value; }
        }
    }
}
