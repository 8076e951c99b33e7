using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Date steps of the report and plan interval lengths.
    /// </summary>
    public static partial class DateUtil
    {
        /// <summary>
        /// The date one interval of the given length after date.
        /// </summary>
        public static DateTime AdvanceDateOnePeriod(DateTime date, ReportLengthEnum length)
        {
            switch (length)
            {
                case ReportLengthEnum.OneDay: return date.AddDays(1);
                case ReportLengthEnum.OneWeek: return date.AddDays(7);
                case ReportLengthEnum.ThreeMonth: return date.AddMonths(3);
                case ReportLengthEnum.OneYear: return date.AddYears(1);
                case ReportLengthEnum.Log10min: return date.AddMinutes(10);
                default: return date.AddMonths(1);
            }
        }

        /// <summary>
        /// Start and end of the interval with the given index counted from start.
        /// </summary>
        public static DateTime[] GetPeriodDates(DateTime start, int index, ReportLengthEnum length)
        {
            for (int i = 0; i < index; i++)
                start = AdvanceDateOnePeriod(start, length);
            return new DateTime[] { start, AdvanceDateOnePeriod(start, length) };
        }
    }
}
