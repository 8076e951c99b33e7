namespace SyvoLia.Baseclasses
{
    public partial class CementStationData
    {
        /// <summary>
        /// Whether the station breaks down: it has time availability data.
        /// </summary>
        public bool UseAvailability
        {
            get { return AvailabilityDataTime != null; }
            set { AvailabilityDataTime = value ? AvailabilityDataTime ?? new AvailabilityDataForLocation() : null; }
        }

        /// <summary>
        /// Mean time between failures in seconds; kept only while UseAvailability.
        /// </summary>
        public double MTBF
        {
            get { return UseAvailability ? AvailabilityDataTime.MeanValueBetweenFailure : 0; }
            set { if (UseAvailability) AvailabilityDataTime.MeanValueBetweenFailure = value; }
        }

        /// <summary>
        /// Mean time to repair in seconds; kept only while UseAvailability.
        /// </summary>
        public int MTTR
        {
            get { return UseAvailability ? AvailabilityDataTime.MeanTimeToRepair : 0; }
            set { if (UseAvailability) AvailabilityDataTime.MeanTimeToRepair = value; }
        }
    }

    public partial class RecipientLocationData
    {
        /// <summary>
        /// Whether the recipient breaks down after an amount received: it has tonnage availability data.
        /// </summary>
        public bool UseAvailability
        {
            get { return AvailabilityDataTonnes != null; }
            set { AvailabilityDataTonnes = value ? AvailabilityDataTonnes ?? new AvailabilityDataForLocation() : null; }
        }

        /// <summary>
        /// Mean kilos received between failures; kept only while UseAvailability.
        /// </summary>
        public double MeanValueBetweenFailure
        {
            get { return UseAvailability ? AvailabilityDataTonnes.MeanValueBetweenFailure : 0; }
            set { if (UseAvailability) AvailabilityDataTonnes.MeanValueBetweenFailure = value; }
        }

        /// <summary>
        /// Mean time to repair in seconds; kept only while UseAvailability.
        /// </summary>
        public int MeanTimeToRepair
        {
            get { return UseAvailability ? AvailabilityDataTonnes.MeanTimeToRepair : 0; }
            set { if (UseAvailability) AvailabilityDataTonnes.MeanTimeToRepair = value; }
        }

        /// <summary>
        /// The kilos per hour the recipient empties (crushes) its rock at.
        /// </summary>
        public double EmptyKiloSpeedPerHour
        {
            get { return CrusherSpeedPerHour; }
            set { CrusherSpeedPerHour = value; }
        }
    }
}
