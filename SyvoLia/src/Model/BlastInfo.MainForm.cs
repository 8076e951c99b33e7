using System;
using System.Collections.Generic;
using System.Globalization;

namespace SyvoLia.Baseclasses
{
    public partial class BlastInfo
    {
        public BlastInfo()
        {
        }

        /// <summary>
        /// A blast at a time of day ("HH:mm") in the listed mine areas (comma separated; null for all areas).
        /// </summary>
        public BlastInfo(string time, string mineAreas)
        {
            Time = Math.Max(ConvertTimeString2Double(time), 0);
            MineAreas = ConvertMineAreas2Values(mineAreas);
        }

        /// <summary>
        /// Seconds after midnight of a time of day such as "12:30"; -1 when the text is no time of day.
        /// </summary>
        public double ConvertTimeString2Double(string time)
        {
            TimeSpan ts;
            if (TimeSpan.TryParse(time, CultureInfo.InvariantCulture, out ts) && ts >= TimeSpan.Zero && ts < TimeSpan.FromDays(1))
                return ts.TotalSeconds;
            return -1;
        }

        /// <summary>
        /// The area numbers of a comma separated list, each once; null (all areas) when it holds none.
        /// </summary>
        public int[] ConvertMineAreas2Values(string mineAreas)
        {
            List<int> areas = new List<int>();
            if (mineAreas != null)
            {
                foreach (string s in mineAreas.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int area;
                    if (int.TryParse(s, out area) && !areas.Contains(area))
                        areas.Add(area);
                }
            }
            return areas.Count == 0 ? null : areas.ToArray();
        }

        public override string ToString()
        {
            return TimeSpan.FromSeconds(Time).ToString(@"hh\:mm");
        }
    }
}
