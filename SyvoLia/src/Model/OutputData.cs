using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The results of a simulation run: the settings, layout and vehicles it ended with, and its report periods.
    /// </summary>
    [Serializable]
    public partial class OutputData
    {
        public GeneralSettings Settings;
        public LayoutData Layout;
        public VehicleList Vehicles;
        public ReportLengthEnum ReportLength;
        public int ReportPeriods;
        public int LoadingTransportStatPeriods;
        public List<DateTime> PeriodStartDates = new List<DateTime>();
        /// <summary>
        /// The development sections with their segments as sub-entries, for the time statistics screen; null when the
        /// run gave none. Not kept with the saved results.
        /// </summary>
        [NonSerialized]
        public ObjectInfoList SectionStatisticsList;

        /// <summary>
        /// Start date of the report period with the given index.
        /// </summary>
        public DateTime GetDateForReportPeriod(int period)
        {
            return DateUtil.GetPeriodDates(Settings.SimStartDate, period, ReportLength)[0];
        }
    }
}
