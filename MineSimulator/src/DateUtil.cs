/*
 * Builds display captions for report periods: the first overload moves a start date forward by a
 * count of periods of the given length, then passes the moved date to the second, which formats it
 * as a day, week, month, quarter or year label.
 */
using System;
using SyvoLia.Baseclasses;
using System.Globalization;

namespace MineSimulator
{
    public static class DateUtil
    {
        public static string GetPeriodCaption(ReportLengthEnum reportLength, DateTime startDate, int period)
        {
            // Period 0 gives the start date's own period, and a negative period moves backward.
            var dt = startDate;
            switch (reportLength)
            {
                case ReportLengthEnum.Day:
                    dt = dt.AddDays(period);
                    break;
                case ReportLengthEnum.Month:
                    dt = dt.AddMonths(period);
                    break;
                case ReportLengthEnum.Week:
                    // A week is seven days, so period 3 moves 21 days ahead.
                    dt = dt.AddDays(period * 7);
                    break;
                case ReportLengthEnum.Year:
                    dt = dt.AddYears(period);
                    break;
                case ReportLengthEnum.Quarter:
                    dt = dt.AddMonths(period * 3);
                    break;
            }

            return GetPeriodCaption(reportLength, dt);
        }

        public static string GetPeriodCaption(ReportLengthEnum reportLength, DateTime dt)
        {
            string caption = null;
            switch (reportLength)
            {
                case ReportLengthEnum.Day:
                    caption = dt.ToShortDateString();
                    break;
                case ReportLengthEnum.Month:
                    caption = dt.ToString("yyyy-MMM");
                    break;
                case ReportLengthEnum.Week:
                    Calendar calender = MainForm.culture.Calendar;
                    var week = calender.GetWeekOfYear(dt, MainForm.culture.DateTimeFormat.CalendarWeekRule, MainForm.culture.DateTimeFormat.FirstDayOfWeek);
                    // Early January days can fall in week 52 or 53 of the prior year, so the year
                    // is taken back to label them with that prior year.
                    if (dt.Month == 1 && week > 10) dt = dt.AddYears(-1);
                    caption = string.Format("{0}-W{1}", dt.Year, week);
                    break;
                case ReportLengthEnum.Year:
                    caption = dt.ToString("yyyy");
                    break;
                case ReportLengthEnum.Quarter:
                    // Spans three months from dt, so a January date gives its year followed by
                    // "Jan-Mar".
                    caption = string.Format("{0:yyyy} {1:MMM}-{2:MMM}", dt, dt, dt.AddMonths(2));
                    break;
            }
            // Stays null when reportLength matches no case.
            return caption;
        }
    }
}
