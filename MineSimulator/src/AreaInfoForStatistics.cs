/*
 * Holds statistics for one time period: per-area values tagged with a kind, plus two period
 * summaries, one of which also carries a section id. Each summary keeps running totals and two
 * lists of area entries. It can find an entry by area number, sum the headings list and give the
 * period length in days. The two summary classes have the same members apart from SectionId, so a
 * change to one usually belongs in the other too.
 */
using System;
using System.Collections.Generic;

namespace MineSimulator
{
    public class AreaInfoForStatistics
    {
        public enum InfoTypeEnum
        { 
            Faces,
            DevelopedDistance,
            ProducedAmount,
            BlastedOre,
            BlastedWaste
        }

        /// <summary>
        /// Area number used as the lookup key by both summary classes; nothing prevents duplicate
        /// areas, and then only the first entry in list order is ever found.
        /// </summary>
        public int Area;
        public double Val;
        /// <summary>
        /// The constructor doesn't set this, so every new entry starts with Use true.
        /// </summary>
        public bool Use =true;
        /// <summary>
        /// Field initializers run before the constructor body, and the constructor always assigns
        /// InfoType, so this default is never seen on a constructed object.
        /// </summary>
        public AreaInfoForStatistics.InfoTypeEnum InfoType = AreaInfoForStatistics.InfoTypeEnum.DevelopedDistance;
        public AreaInfoForStatistics(int area, double val, InfoTypeEnum infoType)
        {
            Area = area;
            Val = val;
            InfoType = infoType;
        }
    }

    public class StatisticsData4DevAndProd
    {
        public DateTime Start;
        public DateTime End;


        public double TotalAmount;
        public double TotalAmount2;
        public double TotalCost;
        public double TonKm; 

        public List<AreaInfoForStatistics> AmountPerArea = new List<AreaInfoForStatistics>();
        public List<AreaInfoForStatistics> AverageHeadings = new List<AreaInfoForStatistics>();

        /// <summary>
        /// Not initialized, so it stays null until a caller assigns a list.
        /// </summary>
        public List<Guid> ActiveFaceIDsAtEndOfPeriod; 
        
        public StatisticsData4DevAndProd(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public AreaInfoForStatistics FindAreaInfoForAmount(int area)
        { 
            // Linear search that returns the first entry whose Area matches, or null when none
            // does.
            return AmountPerArea.Find(delegate(AreaInfoForStatistics a) { return a.Area == area; });
        }

        public AreaInfoForStatistics FindAreaInfoForAverageHeadings(int area)
        {
            return AverageHeadings.Find(delegate(AreaInfoForStatistics a) { return a.Area == area; });
        }

        /// <summary>
        /// Returns the sum of Val over AverageHeadings rather than dividing by the count; values
        /// 2.5 and 1.5 give 4.0, and an empty list gives 0.
        /// </summary>
        public double AverageHeadingsForAllAreas
        {
            get
            {
                double total = 0;
                for (int i = 0; i < AverageHeadings.Count; i++)
                {
                    total += AverageHeadings[i].Val;
                }
                return total;
            }
        }

        public double TotalDaysInPeriod
        {
            get
            {
                // Subtracting gives fractional days, so a 36-hour period yields 1.5, and an End
                // earlier than Start yields a negative value.
                System.TimeSpan ts = End - Start;
                return ts.TotalDays;
            }
        }
    }

    public class StatisticsDataForSection
    {
        public Guid SectionId; 

        public DateTime Start;
        public DateTime End;


        public double TotalAmount;
        public double TotalAmount2;
        public double TotalCost;
        public double TonKm;

        public List<AreaInfoForStatistics> AmountPerArea = new List<AreaInfoForStatistics>();
        public List<AreaInfoForStatistics> AverageHeadings = new List<AreaInfoForStatistics>();

        /// <summary>
        /// Same as in the period summary: null until assigned.
        /// </summary>
        public List<Guid> ActiveFaceIDsAtEndOfPeriod; 

        public StatisticsDataForSection(Guid secId,DateTime start, DateTime end)
        {
            SectionId = secId;
            Start = start;
            End = end;
        }

        public AreaInfoForStatistics FindAreaInfoForAmount(int area)
        {
            return AmountPerArea.Find(delegate(AreaInfoForStatistics a) { return a.Area == area; });
        }

        public AreaInfoForStatistics FindAreaInfoForAverageHeadings(int area)
        {
            return AverageHeadings.Find(delegate(AreaInfoForStatistics a) { return a.Area == area; });
        }

        public double AverageHeadingsForAllAreas
        {
            get
            {
                double total = 0;
                for (int i = 0; i < AverageHeadings.Count; i++)
                {
                    total += AverageHeadings[i].Val;
                }
                return total;
            }
        }

        public double TotalDaysInPeriod
        {
            get
            {
                System.TimeSpan ts = End - Start;
                return ts.TotalDays;
            }
        }
    }
}
