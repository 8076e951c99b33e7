/*
 * Two shortcuts over the date helpers: the next period starts one interval after the given date,
 * and the caption uses the current culture.
 */
using System;
using System.Globalization;

namespace SyvoLia.Baseclasses
{
    public static partial class DateUtil
    {
        public static DateTime GetNextPeriodStartDate(DateTime date, ReportLengthEnum length)
        {
            return AdvanceDateOnePeriod(date, length);
        }

        public static string GetPeriodCaption(ReportLengthEnum length, DateTime date)
        {
            return GetPeriodCaption(length, date, CultureInfo.CurrentCulture);
        }
    }
}
