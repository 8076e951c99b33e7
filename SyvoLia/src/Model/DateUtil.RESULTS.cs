using System;
using System.Globalization;

namespace SyvoLia.Baseclasses
{
    public static partial class DateUtil
    {
        /// <summary>
        /// The caption of the report period that starts at date: the day, year and week, year and month,
        /// year and months of the quarter, or the year.
        /// </summary>
        public static string GetPeriodCaption(ReportLengthEnum length, DateTime date, CultureInfo culture)
        {
            switch (length)
            {
                case ReportLengthEnum.OneDay:
                    return date.ToString("d", culture);
                case ReportLengthEnum.OneWeek:
                    int week = culture.Calendar.GetWeekOfYear(date, culture.DateTimeFormat.CalendarWeekRule, culture.DateTimeFormat.FirstDayOfWeek);
                    // Early January days in the previous year's last week carry that year.
                    return string.Format("{0}-W{1}", date.Month == 1 && week > 10 ? date.Year - 1 : date.Year, week);
                case ReportLengthEnum.ThreeMonth:
                    return string.Format(culture, "{0:yyyy} {0:MMM}-{1:MMM}", date, date.AddMonths(2));
                case ReportLengthEnum.OneYear:
                    return date.ToString("yyyy", culture);
                case ReportLengthEnum.Log10min:
                    return date.ToString("g", culture);
                default:
                    return date.ToString("yyyy-MMM", culture);
            }
        }
    }
}
