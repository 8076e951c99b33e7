/*
 * Adds the backfill plant settings that the backfill pages edit, with their defaults.
 */
using System;

namespace SyvoLia.Baseclasses
{
    public partial class BackfillPlantLocationData
    {
        public int Availability = 100;
        public int LoadingSpots;
        public Guid BackfillToProduceGUID = Guid.Empty;
        public bool UnlimitedProduction = true;
        /// <summary>
        /// The rate is an amount per period, so the defaults of 1000 kg every 3600 s come to 1000
        /// kg per hour.
        /// </summary>
        public double AmountPerTimeInKilos = 1000;
        public int TimeBetweenAmountInSeconds = 3600;
        public AutoFillModeEnum AutoFillMode = AutoFillModeEnum.None;
        public int AutomaticPasteFillSpeed;
    }
}
