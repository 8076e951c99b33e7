/*
 * Holds serializable settings for a statistics collector: two flags, a measuring interval that is
 * always above zero, and a date window for collecting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class LoadingTransportStatCollectorInfo
    {
        public bool Enabled;
        public bool RunAlways;

        private int timeBetweenMeasure = 3600;
        public int TimeBetweenMeasure
        {
            get { return timeBetweenMeasure; }
            set
            {
                // Zero or negative intervals are rejected, so the stored value is always positive;
                // it defaults to 3600.
                if (value <= 0)
                {
                    // A plain Exception is thrown, so a caller must catch Exception itself to
                    // recover from a bad interval.
                    throw new Exception("Time between measure must be above 0!");
                }
                timeBetweenMeasure = value;
            }
        }
        /// <summary>
        /// Both dates are read from the clock when the object is made, so by default the window
        /// runs from today's midnight to tomorrow's midnight.
        /// </summary>
        public DateTime Startdate = System.DateTime.Today;
        public DateTime Enddate = System.DateTime.Today.AddDays(1d);
    }
}
