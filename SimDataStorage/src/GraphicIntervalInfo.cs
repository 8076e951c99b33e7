/*
 * Records production per rock for one time interval between two dates, with the list index
 * identifying the rock. Instances sort by start date through CompareTo and persist through
 * versioned ISerializable entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SimDataStorage
{
    [Serializable]
    public class GraphicIntervalInfo : ISerializable, IComparable
    {
        public DateTime Startdate;
        public DateTime Enddate;
        /// <summary>
        /// The index in this list corresponds to the clicked rock.
        /// </summary>
        public List<long> Production;

        /// <param name="numberOfRocks">The total number of rocks; the production list is initiated with 0 for each rock.</param>
        public GraphicIntervalInfo(DateTime start, DateTime end, int numberOfRocks)
        {
            Startdate = start;
            Enddate = end;
            // The capacity is preset and then filled with zeros, so every rock index is readable
            // at once; a negative count throws.
            Production = new List<long>(numberOfRocks);

            for (int i = 0; i < numberOfRocks; i++)
                Production.Add(0);
        }

        protected GraphicIntervalInfo(SerializationInfo info, StreamingContext context)
        {
            int ver = 0;
            // A missing giiVer leaves ver at 0, which the switch rejects; only version 1 can be
            // read.
            try {ver = info.GetInt32("giiVer");}
            catch { }
            switch (ver)
            {
                case 1:
                    Startdate = info.GetDateTime("giiSD");
                    Enddate = info.GetDateTime("giiED");
                    Production = (List<long>)info.GetValue("giiPR", typeof(List<long>));
                    break;
                default:
                    throw new Exception("Version not supported for IntervalInfo class!");
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("giiVer", 1);
            info.AddValue("giiSD", Startdate);
            info.AddValue("giiED", Enddate);
            info.AddValue("giiPR", Production);
        }

        public int TotalDays
        {
            // Truncates toward zero, so an interval of 36 hours gives 1.
            get { return (int)(Enddate - Startdate).TotalDays; }
        }
        #region IComparable Members

        public int CompareTo(object obj)
        {
            // The cast throws for objects of another type; ordering uses only Startdate.
            GraphicIntervalInfo intInfo = (GraphicIntervalInfo)obj;

            return this.Startdate.CompareTo(intInfo.Startdate);
        }

        #endregion
    }
}
