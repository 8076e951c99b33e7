/*
 * Collects loading and transport statistics per measure period. The flags in LTStatisticSettings
 * decide which collections a new LTStatistic creates. Add adds to the open period, either summing
 * amounts per location GUID or appending samples. NewStatisticsPeriod and CloseCurrentPeriod move
 * non-empty open data into the history, stamped from
 * LoadingTransportStatCollector.CurrentStatCollectorPeriod, and open the next period numbered one
 * higher. GetObject then reads stored periods back by period number or by list position. Because
 * period numbers come from that shared collector value, an open period should be closed before the
 * collector moves on.
 */
using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public partial class LTStatisticSettings
    {

        public enum StatTypeEnum{FillGrade, DumpAmount, HauledAmount, AverageLocationAmount, DumpedAmount, NumTonsLoaded, Fill, AmountReceived, CurrentPeriodRecievedRockAmounts, CurrentOversizeRockAmounts, LoadingAndTransport, FillPercent, LoadedKilo, AvailableCapacityNorm, StatCurrentAmountKilos, StatCurrentFillLevel, Loaded, Transported, HaulAmount, LocationContent, CurrentAmount, ReceivedAmount};

        public bool Enable;
        public bool FillGrade;
        public bool DumpAmount;
        public bool HauledAmount;
        public bool ReceivedAmount;

        /// <summary>
        /// True only when collection is enabled and at least one of the four kinds is switched on.
        /// </summary>
        public bool AnyOptionActive
        {
            get { return Enable && (FillGrade || DumpAmount || HauledAmount || ReceivedAmount); }
        }
    }

    /// <summary>
    /// collects statistics for loading transport facility. 
    /// NOTE: Due to the fact that this class is intended to work with a large number of simulations
    /// this class is political incorrect in 
    ///    the sence that it has public variables and no public methods for access. But instead it works
    ///    similair to a struct only intended for reference type.
    ///    
    /// </summary>
    [Serializable]
    public class LTStatistic
    {
        public List<double>                StatisticsFillGrade;
        public List<LocationLoadInfoPerPeriod> StatisticPeriodDumpInfo;
        public List<LocationLoadInfoPerPeriod> StatisticPeriodHauledAmountInfo;

        public LocationLoadInfoPerPeriod CurrentLocationDumpInfo;
        public LocationLoadInfoPerPeriod CurrentLocationHauledInfo;

        /// <summary>
        /// A location's amount at the end of each period, and the ore/waste kilos it received in each period.
        /// </summary>
        public List<ValueInfo> StatisticPeriodCurrentAmountInfo = new List<ValueInfo>();
        public List<AmountInfo> StatisticPeriodReceivedAmountInfo = new List<AmountInfo>();
        long[] currentReceivedAmount;

        /// <summary>
        /// Takes its starting period from the collector's current period.
        /// </summary>
        public LTStatistic(LTStatisticSettings lt) : this(lt, LoadingTransportStatCollector.CurrentStatCollectorPeriod)
        {
        }


        /// <summary>
        /// Collections for kinds that are switched off stay null. Dump and haul additions therefore
        /// need DumpAmount or HauledAmount set, because the open per-location object is created
        /// only then.
        /// </summary>
        public LTStatistic(LTStatisticSettings lt, int period)
        {
            if (lt.FillGrade)
                this.StatisticsFillGrade = new List<double>();

            if (lt.DumpAmount)
            {
                this.CurrentLocationDumpInfo = new LocationLoadInfoPerPeriod(period);
                this.StatisticPeriodDumpInfo = new List<LocationLoadInfoPerPeriod>();
            }


            if(lt.HauledAmount)
            {
                this.CurrentLocationHauledInfo = new LocationLoadInfoPerPeriod(period);
                this.StatisticPeriodHauledAmountInfo = new List<LocationLoadInfoPerPeriod>();
            }


        }


        /// <summary>
        /// For FillGrade, val is appended as one sample. The dump and haul cases ignore val and
        /// only close the open period.
        /// </summary>
        public void NewStatisticsPeriod(LTStatisticSettings.StatTypeEnum type, double val)
        {
            switch (type)
            {
                case LTStatisticSettings.StatTypeEnum.FillGrade:
                    this.StatisticsFillGrade.Add(val);
                    break;

                case LTStatisticSettings.StatTypeEnum.DumpAmount:
                    // An empty open period is not stored. The same object stays open and keeps its
                    // period number.
                    if (!CurrentLocationDumpInfo.IsEmpty)
                    {
                        // The stored period is stamped with the collector's current period, and
                        // the next open one gets that number plus one; at period 4 the stored
                        // period is 4 and the new one is 5.
                        this.CurrentLocationDumpInfo.MeasurePeriod = LoadingTransportStatCollector.CurrentStatCollectorPeriod;
                        this.StatisticPeriodDumpInfo.Add(CurrentLocationDumpInfo);

                        this.CurrentLocationDumpInfo = new LocationLoadInfoPerPeriod(LoadingTransportStatCollector.CurrentStatCollectorPeriod+1);
                    }
                   
                    break;

                case LTStatisticSettings.StatTypeEnum.HauledAmount:
                    if (this.CurrentLocationHauledInfo != null && !CurrentLocationHauledInfo.IsEmpty)
                    {
                        this.CurrentLocationHauledInfo.MeasurePeriod = LoadingTransportStatCollector.CurrentStatCollectorPeriod;
                        this.StatisticPeriodHauledAmountInfo.Add(CurrentLocationHauledInfo);

                        this.CurrentLocationHauledInfo = new LocationLoadInfoPerPeriod(LoadingTransportStatCollector.CurrentStatCollectorPeriod + 1);
                    }
                   
                    break;

                default:
                    throw new Exception("Not supported statistics type!");
            }

        }

        public void Add(LTStatisticSettings.StatTypeEnum type, Guid ID, double val)
        {
            switch (type)
            {
                case LTStatisticSettings.StatTypeEnum.FillGrade:
                    // The FillGrade kind itself adds nothing here; fill samples come in only
                    // through the four fill-level kinds below.
                    break;

                case LTStatisticSettings.StatTypeEnum.Fill:
                case LTStatisticSettings.StatTypeEnum.FillPercent:
                case LTStatisticSettings.StatTypeEnum.AvailableCapacityNorm:
                case LTStatisticSettings.StatTypeEnum.StatCurrentFillLevel:
                    // The sample list is created on demand, so these kinds work even when
                    // FillGrade was off at construction.
                    if (this.StatisticsFillGrade == null)
                        this.StatisticsFillGrade = new List<double>();
                    this.StatisticsFillGrade.Add(val);
                    break;

                case LTStatisticSettings.StatTypeEnum.AverageLocationAmount:
                case LTStatisticSettings.StatTypeEnum.LoadingAndTransport:
                case LTStatisticSettings.StatTypeEnum.LoadedKilo:
                case LTStatisticSettings.StatTypeEnum.NumTonsLoaded:
                case LTStatisticSettings.StatTypeEnum.CurrentPeriodRecievedRockAmounts:
                case LTStatisticSettings.StatTypeEnum.StatCurrentAmountKilos:
                case LTStatisticSettings.StatTypeEnum.CurrentAmount:
                case LTStatisticSettings.StatTypeEnum.LocationContent:
                    // Each amount sample is tagged with the next period number, the same numbering
                    // that an open period uses.
                    this.StatisticPeriodCurrentAmountInfo.Add(new ValueInfo(LoadingTransportStatCollector.CurrentStatCollectorPeriod + 1, val));
                    break;

                case LTStatisticSettings.StatTypeEnum.DumpedAmount:
                case LTStatisticSettings.StatTypeEnum.Transported:
                case LTStatisticSettings.StatTypeEnum.DumpAmount:
                    // Amounts sum per location within the open period. Adding 10 and then 5 for
                    // one location leaves a single entry of 15.
                    LocationLoadInfo locInfo = this.CurrentLocationDumpInfo.FindStatForLocation(ID);
                    if (locInfo == null)
                    {
                        locInfo = new LocationLoadInfo(ID, val);
                        this.CurrentLocationDumpInfo.Add(locInfo);
                    }
                    else
                        locInfo.Amount += val;

                    break;

                case LTStatisticSettings.StatTypeEnum.HaulAmount:
                case LTStatisticSettings.StatTypeEnum.Loaded:
                case LTStatisticSettings.StatTypeEnum.HauledAmount:
                    locInfo = this.CurrentLocationHauledInfo.FindStatForLocation(ID);
                    if (locInfo == null)
                    {
                        locInfo = new LocationLoadInfo(ID, val);
                        this.CurrentLocationHauledInfo.Add(locInfo);
                    }
                    else
                        locInfo.Amount += val;

                    break;

                default:
                    throw new Exception("Not supported statistics type!");
            }
        }


        /// <summary>
        /// Adds ore (index 0) and waste (index 1) kilos received in the open period.
        /// </summary>
        public void Add(LTStatisticSettings.StatTypeEnum type, Guid ID, long[] val)
        {
            switch (type)
            {
                case LTStatisticSettings.StatTypeEnum.AmountReceived:
                case LTStatisticSettings.StatTypeEnum.ReceivedAmount:
                case LTStatisticSettings.StatTypeEnum.CurrentOversizeRockAmounts:
                    // The running array takes its length from the first call of the period. Later
                    // calls add element by element, so [100, 20] followed by [50, 0] gives [150,
                    // 20].
                    if (this.currentReceivedAmount == null)
                        this.currentReceivedAmount = new long[val.Length];
                    for (int i = 0; i < val.Length; i++)
                        this.currentReceivedAmount[i] += val[i];
                    break;

                default:
                    throw new Exception("Not supported statistics type!");
            }
        }

        /// <summary>
        /// Ends the open period of the per-location and received amounts; empty ones are not stored.
        /// </summary>
        public void CloseCurrentPeriod()
        {
            // The dump case checks for null before closing, while the hauled case checks inside
            // NewStatisticsPeriod.
            if (this.CurrentLocationDumpInfo != null)
                NewStatisticsPeriod(LTStatisticSettings.StatTypeEnum.DumpAmount, 0);
            NewStatisticsPeriod(LTStatisticSettings.StatTypeEnum.HauledAmount, 0);
            if (this.currentReceivedAmount != null)
            {
                this.StatisticPeriodReceivedAmountInfo.Add(new AmountInfo(LoadingTransportStatCollector.CurrentStatCollectorPeriod + 1, this.currentReceivedAmount));
                // Clearing the field makes the next Add allocate a new array instead of writing
                // into the one just passed to AmountInfo.
                this.currentReceivedAmount = null;
            }
        }

        /// <summary>
        /// FillGrade and LocationContent are read by position in their lists, while the dump and
        /// haul kinds are found by their stored period number. A period that was never stored gives
        /// null, and unlisted kinds return a boxed 0.
        /// </summary>
        public object GetObject(LTStatisticSettings.StatTypeEnum type, int measurePoint)
        {
            switch (type)
            {
                case LTStatisticSettings.StatTypeEnum.FillGrade:
                    return this.StatisticsFillGrade[measurePoint];

                case LTStatisticSettings.StatTypeEnum.DumpAmount:
                    LocationLoadInfoPerPeriod stat = this.StatisticPeriodDumpInfo.Find(ll =>  ll.MeasurePeriod == measurePoint);
                    
                    if (stat != null)
                        return stat.LocationStatList;
                    else
                        return null;

                case LTStatisticSettings.StatTypeEnum.HaulAmount:
                case LTStatisticSettings.StatTypeEnum.HauledAmount:
                      stat = this.StatisticPeriodHauledAmountInfo.Find(ll => ll.MeasurePeriod == measurePoint);
                    if (stat != null)
                        return stat.LocationStatList;
                    else
                        return null;


                case LTStatisticSettings.StatTypeEnum.LocationContent:
                    return this.StatisticPeriodCurrentAmountInfo[measurePoint].Value;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Counts fill samples if there are any, otherwise stored dump periods. Hauled periods and
        /// amount samples are not counted.
        /// </summary>
        public int Count 
        {
            get 
            {
                if (this.StatisticsFillGrade != null && this.StatisticsFillGrade.Count > 0)
                    return this.StatisticsFillGrade.Count;
                
                if (this.StatisticPeriodDumpInfo != null && this.StatisticPeriodDumpInfo.Count > 0)
                    return this.StatisticPeriodDumpInfo.Count;
                
                return 0;


            }
        }


    }

    [Serializable]
    public class LocationLoadInfo
    {
        public Guid LocID;
        public double Amount;

        /// <summary>
        /// A single static instance shared by every caller, with Guid.Empty and an amount of 0.
        /// </summary>
        public static LocationLoadInfo Empty = new LocationLoadInfo(Guid.Empty, 0);

        public LocationLoadInfo(Guid locID, double amount)
        {
            this.LocID = locID;
            this.Amount = amount;
        }
    }

    [Serializable]
    public class LocationLoadInfoPerPeriod
    {
        public int MeasurePeriod;
        public List<LocationLoadInfo> LocationStatList = new List<LocationLoadInfo>();

        public LocationLoadInfoPerPeriod(int measurePoint)
        {
            this.MeasurePeriod = measurePoint;
        }

        /// <summary>
        /// Linear search that returns the first entry with the given location GUID, or null when
        /// there is none.
        /// </summary>
        public LocationLoadInfo FindStatForLocation(Guid locID)
        {
            return this.LocationStatList.Find(lli => lli.LocID == locID);
        }

        public void Add(LocationLoadInfo lli)
        {
            this.LocationStatList.Add(lli);
        }

        public bool IsEmpty
        {
            get { return this.LocationStatList.Count == 0; }
        }
    }
}
