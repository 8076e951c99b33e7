/*
 * Holds the editor-side settings of a special pass location. These cover a number of passes with a
 * fill order and per-pass dependency lists, a fill-rate distribution, top-fill and availability
 * values, production and transport date windows, automatic empty rules and priority limits. The
 * deserialization constructor reads stream versions 1 to 4 and converts older layouts: the single
 * automatic-empty values of version 1 become a list, and the version 2 list becomes schedule
 * periods. GetObjectData always writes version 4. CreateSimLocation copies everything into a new
 * SpecialPassLocation and stores it in SimLocation, and after a run CopyStatisticsFromSimLocation
 * pulls that location's statistic lists back. NumberOfPasses resizes FillOrder and Dependencies
 * together, and SetDependencies validates each list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SimDataStorage
{
    /// <summary>
    /// A graphic special pass location
    /// </summary>
    [Serializable]    
    public class GraphicSpecialPassLocation : BaseGraphicLocation, ISerializable, ILoadingTransportStatisticsPeriod
    {
        /// <summary>
        /// Profile of the rock to produce. Are used when no stockpile rock type exists.
        /// </summary>
        public RockProfile RockToProduce;
        /// <summary>
        /// Passed unchanged to the simulation location; it is read from version 2 streams onward.
        /// </summary>
        public bool MustCompleteAutomaticEmpty;
        /// <summary>
        /// Extra loading time in seconds. This is a fixed time and is added to the normal loading time.
        /// </summary>
        public int ExtraLoadingTimeInSeconds;
        /// <summary>
        /// Accumulated (actual) fill/produce rate for a passing (excluding bonus passes).
        /// Should normally be filling rate ~0.05 ton per second.
        /// But a large bonus when availability is lower and a fill gets delayed...
        /// </summary>
        private int topFillrate;
        /// <summary>
        /// After the start delay the top fill rate duration may continue during a certain period. Most often it is not used though. 
        /// </summary>
        private int topFillRateDurationSeconds;
        /// <summary>
        /// The actual automatic re-fill information.
        /// </summary>
        private ArrayList automaticEmptyList;
        /// <summary>
        /// MinimumAllowedAmountToLoad keeps this at 0 or above, but deserialization writes the
        /// field directly.
        /// </summary>
        private double minimumAllowedAmountToLoad;
        /// <summary>
        /// The amount in kilo on the product output stockpile at start time.
        /// </summary>
        private long amountAtStartInKilos;
        /// <summary>
        /// The two statistic lists below are filled from the simulation location by
        /// CopyStatisticsFromSimLocation. They are written and read only while
        /// GraphicLayout.SaveOutputData is set, so otherwise they stay null after loading.
        /// </summary>
        public bool EnableLoadingTransportFrequentyStatistics;
        public List<double> StatisticPeriodicFreeAmountKilos;
        public List<long> StatisticsAutoEmptyAmount;
        /// <summary>
        /// The fill order of the passes.
        /// </summary>
        public int[] FillOrder = new int[1];
        public bool MaintainAverageProduction = true;
        /// <summary>
        /// Flag if always to produce this location.
        /// </summary>
        public bool AlwaysProduce = true;
        /// <summary>
        /// Production dates.
        /// </summary>
        public DateTime[] ProduceDates = new DateTime[2];
        /// <summary>
        /// Flag if always allowed to transport from this location.
        /// </summary>
        public bool AlwaysTransport = true;
        /// <summary>
        /// Transport dates.
        /// </summary>
        public DateTime[] TransportDates = new DateTime[2];
        /// <summary>
        /// Automatic empty time schedule.
        /// </summary>
        public TimeSchedule AutomaticEmptyTimeSchedule = new TimeSchedule();
        /// <summary>
        /// ID of an extra input location that is used when this location not can be loaded.
        /// </summary>
        public int ExtraBufferLocationID = -1;
        /// <summary>
        /// Max time priority. If it is higher this location gets this priority.
        /// </summary>
        public int MaxDatePriority = 100;
        /// <summary>
        /// Max priority. Used with the date priorities to get a (fairly) equal distribution of locations that should be emptied or filled.
        /// </summary>
        public int MaxPriority = 100;
        /// <summary>
        /// FillOrder and Dependencies each hold one slot per pass, and the NumberOfPasses setter
        /// keeps both lengths equal to this value.
        /// </summary>
        private int numberOfPasses = 1;
        /// <summary>
        /// While events are enabled, the work-time-type handler replaces the distribution type of
        /// this list.
        /// </summary>
        private DistributionInfoList fillRateInKilosPerHour = new DistributionInfoList(false);

        /// <summary>
        /// Indexed by pass number. Each entry lists other pass numbers for that pass, or is null
        /// when there are none.
        /// </summary>
        private ArrayList[] Dependencies = new ArrayList[1];
        
        /// <summary>
        /// Each simulation location receives the result of Clone on this activity rather than this
        /// object.
        /// </summary>
        private GraphicActivity loadingAndTransportActivity = new GraphicActivity(ActivityTypeEnum.SpecialPass, false); 
        
        
        // The availability of being loaded by an external unit. Affects the emptying intervals so they get longer (for lower availability).

        /// <summary>
        /// The availability (fraction 0-100) = (100-(time delays))/100
        /// </summary>
        private int availability = 100;
        /// <summary>
        /// The average (expected) time between the "top loads" during the filling/during a period with production.
        /// </summary>
        private double averageTimeBetweenTopFill = 604800.0;

        /// <summary>
        /// The time in seconds between the fill operations.
        /// </summary>
        private int productionIntervalInSeconds = 300;
        public GraphicSpecialPassLocation()
            : base(LocationTypeEnum.BTP)
        {
            AllowNoRock();
            LocationSpecificType = LocationEnum.SpecialPass;
            // Sets both columns of alternatives 0 and 1 to Pass, the only method that
            // AllowedTransportMethods offers.
            loadingAndTransportActivity.LTInfo[0, 0].TransportMethod = TransportMethodEnum.Pass;
            loadingAndTransportActivity.LTInfo[0, 1].TransportMethod = TransportMethodEnum.Pass;
            loadingAndTransportActivity.LTInfo[1, 0].TransportMethod = TransportMethodEnum.Pass;
            loadingAndTransportActivity.LTInfo[1, 1].TransportMethod = TransportMethodEnum.Pass;
            loadingAndTransportActivity.ActivityTimePerDistance = Activity.ActivityTimeTypeEnum.Time;
            // Setting Events here subscribes this instance to the global work-time-type event
            // through the Events override below.
            Events = true;
            MaximumCapacityKilo = 100000;
        }

        protected GraphicSpecialPassLocation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            AllowNoRock();
            LocationSpecificType = LocationEnum.SpecialPass;
            // Each later version reads, unconditionally, keys that earlier versions read only
            // inside try blocks.
            int version = info.GetInt32("gsplVersion");
            AutomaticEmptyObject automaticEmpty = null;
            switch (version)
            {
                case 1:
                    loadingAndTransportActivity = (GraphicActivity)info.GetValue("gsplLoadTransport", typeof(GraphicActivity));
                    numberOfPasses = info.GetInt32("gsplPasses");
                    fillRateInKilosPerHour = (DistributionInfoList)info.GetValue("gsplFillRate", typeof(DistributionInfoList));
                    FillOrder = (int[])info.GetValue("gsplFillOrder", typeof(int[]));
                    Dependencies = (ArrayList[])info.GetValue("gsplDependencies", typeof(ArrayList[]));
                    Area = info.GetInt32("gsplMineArea");
                    // A negative capacity from the base data falls back to the constructor
                    // default.
                    if (MaximumCapacityKilo < 0)
                    {
                        MaximumCapacityKilo = 100000;
                    }
                    availability = info.GetInt32("gsplAvail");
                    // The first missing key in this block skips the rest of the block, so those
                    // fields keep their defaults.
                    try
                    {
                        topFillrate = info.GetInt32("splTopFill");
                        topFillRateDurationSeconds = info.GetInt32("splTopFillDuration");
                        averageTimeBetweenTopFill = info.GetDouble("splTopFillInterval");
                        MaintainAverageProduction = info.GetBoolean("splMProd");
                    }
                    catch
                    {
                    }
                    try
                    {
                        productionIntervalInSeconds = info.GetInt32("splFillInterval");
                        RockToProduce = (RockProfile)info.GetValue("splRock2Prod", typeof(RockProfile));
                        AlwaysProduce = info.GetBoolean("splAlwaysProd");
                        ProduceDates = (DateTime[])info.GetValue("splProducePeriod", typeof(DateTime[]));
                        AlwaysTransport = info.GetBoolean("splTrnspAlways");
                        TransportDates = (DateTime[])info.GetValue("splTrnspPeriod", typeof(DateTime[]));
                    }
                    catch
                    {
                    }
                    // Version 1 stored one automatic empty rule as three values, which are rebuilt
                    // here into a one-entry list. Without these keys the list stays null.
                    try
                    {
                        double amount = info.GetDouble("splAutoAmount");
                        double interval = info.GetDouble("splAutoTime");
                        int chans = info.GetInt32("splAutoChans");
                        automaticEmpty = new AutomaticEmptyObject(interval, amount);
                        automaticEmpty.ChansToAutomaticEmpty = chans;
                        automaticEmptyList = new ArrayList();
                        automaticEmptyList.Add(automaticEmpty);
                    }
                    catch
                    {
                    }
                    break;
                case 2:
                    loadingAndTransportActivity = (GraphicActivity) info.GetValue("gsplLoadTransport", typeof (GraphicActivity));
                    numberOfPasses = info.GetInt32("gsplPasses");
                    fillRateInKilosPerHour = (DistributionInfoList) info.GetValue("gsplFillRate", typeof (DistributionInfoList));
                    FillOrder = (int[]) info.GetValue("gsplFillOrder", typeof (int[]));
                    Dependencies = (ArrayList[]) info.GetValue("gsplDependencies", typeof (ArrayList[]));
                    Area = info.GetInt32("gsplMineArea");
                    if (MaximumCapacityKilo < 0)
                    {
                        MaximumCapacityKilo = 100000;
                    }
                    availability = info.GetInt32("gsplAvail");
                    topFillrate = info.GetInt32("splTopFill");
                    topFillRateDurationSeconds = info.GetInt32("splTopFillDuration");
                    averageTimeBetweenTopFill = info.GetDouble("splTopFillInterval");
                    MaintainAverageProduction = info.GetBoolean("splMProd");
                    productionIntervalInSeconds = info.GetInt32("splFillInterval");
                    RockToProduce = (RockProfile) info.GetValue("splRock2Prod", typeof (RockProfile));
                    AlwaysProduce = info.GetBoolean("splAlwaysProd");
                    ProduceDates = (DateTime[]) info.GetValue("splProducePeriod", typeof (DateTime[]));
                    AlwaysTransport = info.GetBoolean("splTrnspAlways");
                    TransportDates = (DateTime[]) info.GetValue("splTrnspPeriod", typeof (DateTime[]));
                    automaticEmptyList = (ArrayList) info.GetValue("splAutoEmpty", typeof (ArrayList));
                    // Each listed rule becomes one period of AutomaticEmptyTimeSchedule, carrying
                    // its dates, always-work flag and amount. The time between empties fills slots
                    // 1 to 3 of a single interval row, and slot 0 stays 0. The list itself is kept
                    // as well.
                    if (automaticEmptyList != null)
                    {
                        automaticEmpty = null;
                        TimeSchedulePeriod ap;
                        double[][] dt;
                        AutomaticEmptyTimeSchedule.Enabled = true;
                        AutomaticEmptyTimeSchedule.UseDataPerPeriod = false;
                        for (int nr = 0; nr < automaticEmptyList.Count; nr++)
                        {
                            automaticEmpty = (AutomaticEmptyObject)automaticEmptyList[nr];
                            ap = new TimeSchedulePeriod(false);
                            ap.StartDate = automaticEmpty.StartDuringYear;
                            ap.EndDate = automaticEmpty.EndDuringYear;
                            ap.AlwaysRun = automaticEmpty.AlwaysWork;
                            ap.Value = automaticEmpty.AutomaticEmptyAmountInKilos;
                            dt = new double[1][];
                            dt[0] = new double[4];
                            dt[0][1] = dt[0][2] = dt[0][3] = automaticEmpty.TimeBetweenAutomaticEmpty;
                            ap.Method2IntervalData = dt;
                            AutomaticEmptyTimeSchedule.Add(ap);
                        }
                    }
                    // If these keys are missing, ExtraBufferLocationID stays -1 and
                    // MustCompleteAutomaticEmpty stays false.
                    try
                    {
                        ExtraBufferLocationID = info.GetInt32("splExtraBufferID");
                        MustCompleteAutomaticEmpty = info.GetBoolean("splCompAutoEmpty");
                    }
                    catch
                    {
                    }
                    break;
                case 3:
                // Versions 3 and 4 share one branch and differ only in the mine area key, which
                // only version 3 contains.
                case 4:
                    loadingAndTransportActivity = (GraphicActivity) info.GetValue("gsplLoadTransport", typeof (GraphicActivity));
                    numberOfPasses = info.GetInt32("gsplPasses");
                    fillRateInKilosPerHour = (DistributionInfoList) info.GetValue("gsplFillRate", typeof (DistributionInfoList));
                    FillOrder = (int[]) info.GetValue("gsplFillOrder", typeof (int[]));
                    Dependencies = (ArrayList[]) info.GetValue("gsplDependencies", typeof (ArrayList[]));
                    if (version == 3)
                    {
                        Area = info.GetInt32("gsplMineArea");
                    }
                    if (MaximumCapacityKilo < 0)
                    {
                        MaximumCapacityKilo = 100000;
                    }
                    availability = info.GetInt32("gsplAvail");
                    topFillrate = info.GetInt32("splTopFill");
                    topFillRateDurationSeconds = info.GetInt32("splTopFillDuration");
                    averageTimeBetweenTopFill = info.GetDouble("splTopFillInterval");
                    MaintainAverageProduction = info.GetBoolean("splMProd");
                    productionIntervalInSeconds = info.GetInt32("splFillInterval");
                    RockToProduce = (RockProfile) info.GetValue("splRock2Prod", typeof (RockProfile));
                    AlwaysProduce = info.GetBoolean("splAlwaysProd");
                    ProduceDates = (DateTime[]) info.GetValue("splProducePeriod", typeof (DateTime[]));
                    AlwaysTransport = info.GetBoolean("splTrnspAlways");
                    TransportDates = (DateTime[]) info.GetValue("splTrnspPeriod", typeof (DateTime[]));
                    // Unlike version 2, the list is not converted here; the schedule is read as it
                    // was saved, further down.
                    automaticEmptyList = (ArrayList)info.GetValue("splAutoEmpty", typeof(ArrayList));
                    // Every key from here on is optional, and the first missing one ends the
                    // block, leaving all later fields at their defaults.
                    try
                    {
                        ExtraBufferLocationID = info.GetInt32("splExtraBufferID");
                        MustCompleteAutomaticEmpty = info.GetBoolean("splCompAutoEmpty");
                        AutomaticEmptyTimeSchedule = (TimeSchedule) info.GetValue("gsplAutoEmpty", typeof(TimeSchedule));
                        minimumAllowedAmountToLoad = info.GetDouble("gsplMinAmount");
                        ExtraLoadingTimeInSeconds = info.GetInt32("grExtraLT");
                        MaxDatePriority = info.GetInt32("gsplMaxDatePrio");
                        MaxPriority = info.GetInt32("gsplMaxPrio");
                        EnableLoadingTransportFrequentyStatistics = info.GetBoolean("UseLTStat");
                        amountAtStartInKilos = info.GetInt64("gsplAmAtStart");
                        // The statistic lists are read only under the same flag that guards
                        // writing them.
                        if (GraphicLayout.SaveOutputData)
                        {
                            StatisticPeriodicFreeAmountKilos =
                                (List<double>) info.GetValue("gspPFA", typeof (List<double>));
                            StatisticsAutoEmptyAmount = (List<long>) info.GetValue("gspAEA", typeof (List<long>));
                        }
                    }
                    catch
                    {
                    }
                    break;
                default:
                    throw new Exception("Not supported version for graphic special pass location class!");
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Always writes version 4, so saved data is read by the case 3/4 branch, and no mine
            // area key is written.
            info.AddValue("gsplVersion", 4);
            info.AddValue("gsplPasses", numberOfPasses);
            info.AddValue("gsplFillRate", fillRateInKilosPerHour);
            info.AddValue("gsplFillOrder", FillOrder);
            info.AddValue("gsplDependencies", Dependencies);
            info.AddValue("gsplLoadTransport", loadingAndTransportActivity);
            info.AddValue("gsplAvail", availability);
            info.AddValue("splTopFill", topFillrate);
            info.AddValue("splTopFillDuration", topFillRateDurationSeconds);
            info.AddValue("splTopFillInterval", averageTimeBetweenTopFill);
            info.AddValue("splMProd", MaintainAverageProduction);
            info.AddValue("splFillInterval", productionIntervalInSeconds);
            info.AddValue("splRock2Prod", RockToProduce);
            info.AddValue("splAlwaysProd", AlwaysProduce);
            info.AddValue("splProducePeriod", ProduceDates);
            info.AddValue("splTrnspAlways", AlwaysTransport);
            info.AddValue("splTrnspPeriod", TransportDates);
            // Both the rule list and the schedule are written, because the version 4 reader
            // expects both.
            info.AddValue("splAutoEmpty", automaticEmptyList);
            info.AddValue("splExtraBufferID", ExtraBufferLocationID);
            info.AddValue("splCompAutoEmpty", MustCompleteAutomaticEmpty);
            info.AddValue("gsplAutoEmpty", AutomaticEmptyTimeSchedule);
            info.AddValue("gsplMinAmount", minimumAllowedAmountToLoad);
            info.AddValue("grExtraLT", ExtraLoadingTimeInSeconds);
            info.AddValue("gsplMaxDatePrio", MaxDatePriority);
            info.AddValue("gsplMaxPrio", MaxPriority);
            info.AddValue("UseLTStat", EnableLoadingTransportFrequentyStatistics);
            info.AddValue("gsplAmAtStart", amountAtStartInKilos);
            if (GraphicLayout.SaveOutputData)
            {
                info.AddValue("gspPFA", StatisticPeriodicFreeAmountKilos);
                info.AddValue("gspAEA", StatisticsAutoEmptyAmount);
            }
        }

        public override BaseLocation CreateSimLocation()
        {
            SpecialPassLocation simLocation = new SpecialPassLocation();
            SetSimLocationProperties(simLocation);
            simLocation.LoadingAndTransportActivity = (Activity) loadingAndTransportActivity.Clone();
            simLocation.NumberOfPasses = numberOfPasses;
            simLocation.SetFillOrder(FillOrder);
            // Relies on Dependencies having at least numberOfPasses entries, which the
            // NumberOfPasses setter keeps.
            for (int i = 0; i < numberOfPasses; i++)
            {
                simLocation.SetDependencies(i, Dependencies[i]);
            }
            simLocation.MaximumCapacity = MaximumCapacityKilo;
            simLocation.FillRateInKilosPerHour = fillRateInKilosPerHour;
            simLocation.Availability = availability;
            simLocation.TopFillrate = topFillrate;
            simLocation.TopFillRateDurationSeconds = topFillRateDurationSeconds;
            simLocation.AverageTimeBetweenTopFill = averageTimeBetweenTopFill;
            simLocation.MaintainAverageProduction = MaintainAverageProduction;
            simLocation.TimeBetweenFills = productionIntervalInSeconds;
            simLocation.AlwaysProduce = AlwaysProduce;
            // Only year, month and day are passed on, so a time such as 14:30 becomes midnight of
            // the same date.
            simLocation.ProduceDates[0] = new DateTime(ProduceDates[0].Year, ProduceDates[0].Month, ProduceDates[0].Day);
            simLocation.ProduceDates[1] = new DateTime(ProduceDates[1].Year, ProduceDates[1].Month, ProduceDates[1].Day);
            simLocation.AlwaysTransport = AlwaysTransport;
            simLocation.TransportDates[0] = new DateTime(TransportDates[0].Year, TransportDates[0].Month, TransportDates[0].Day);
            simLocation.TransportDates[1] = new DateTime(TransportDates[1].Year, TransportDates[1].Month, TransportDates[1].Day);
            // Without a rock profile, the simulation location keeps its own RockToProduce. With
            // one, the profile's Loadability is passed as Fragmentation.
            if (RockToProduce != null)
            {
                simLocation.RockToProduce = new RockInfo(RockToProduce.Rocktype, RockToProduce.FillFactors);
                simLocation.RockToProduce.RockSubType = RockToProduce.SubType;
                simLocation.RockToProduce.Fragmentation = RockToProduce.Loadability;
            }
            AutomaticEmptyObject ae = null;
            if (automaticEmptyList != null)
            {
                int i;
                // Finds the first rule with AlwaysWork set. For example, with rules [A, B, C]
                // where only B and C have the flag, i stops at 1 and the simulation gets a new
                // list holding B alone. If no rule has the flag, i equals Count and the whole list
                // is handed over.
                for (i = 0; i < automaticEmptyList.Count; i++)
                {
                    ae = (AutomaticEmptyObject)automaticEmptyList[i];
                    if (ae.AlwaysWork)
                    {
                        break;
                    }
                }
                if (i < automaticEmptyList.Count)
                {
                    simLocation.AutomaticEmptyList = new ArrayList();
                    simLocation.AutomaticEmptyList.Add(automaticEmptyList[i]); // Then only the found one is used (until we have implemented interval of works).
                }
                else
                {
                    simLocation.AutomaticEmptyList = automaticEmptyList;
                }
            }
            simLocation.ExtraBufferLocationID = ExtraBufferLocationID;
            simLocation.MustCompleteAutomaticEmpty = MustCompleteAutomaticEmpty;
            simLocation.AutomaticEmptyTimeSchedule = AutomaticEmptyTimeSchedule;
            simLocation.UserPriority = userPriority;
            simLocation.MinimumAllowedAmountToLoad = MinimumAllowedAmountToLoad;
            simLocation.ExtraLoadingTimeInSeconds = ExtraLoadingTimeInSeconds;
            simLocation.MaxDatePriority = MaxDatePriority;
            simLocation.MaxPriority = MaxPriority;
            simLocation.LTSettings = LTSettings;
            simLocation.AmountAtStartInKilos = amountAtStartInKilos;
            simLocation.AllowTransportAlways = AllowTransportAlways;

            SimLocation = simLocation;
            return simLocation;
        }

        public override Form GetPropertyWindow(DirtyDelegate dirtyCallback)
        {
            return new PropertyBoxes.PropertySpecialPass(this, dirtyCallback);
        }

        #region Public methods

        /// <summary>
        /// Stores the caller's array itself, so later changes to that array change FillOrder. Its
        /// length must equal the current number of passes.
        /// </summary>
        public void SetFillOrder(int[] order)
        {
            if (order.Length != numberOfPasses)
            {
                throw new Exception("Fill order length must be the same as number of passes!");
            }
            FillOrder = order;
        }

        /// <summary>
        /// Returns the live array, not a copy.
        /// </summary>
        public int[] GetFillOrder()
        {
            return FillOrder;
        }

        /// <summary>
        /// Returns null when the pass has no dependency list, and passNr must be a valid index into
        /// Dependencies.
        /// </summary>
        public ArrayList GetDependencies(int passNr)
        {
            return Dependencies[passNr];
        }

        public void SetDependencies(int passNr, ArrayList dependencies)
        {
            if (dependencies != null)
            {
                // For each entry, second searches the rest of the list for the same pass number.
                // For example, passNr 2 with [0, 1, 0] throws because a second 0 is found at index
                // 2, and [0, 2] throws because it names pass 2 itself. [0, 1] is stored.
                int first = 0, second = 0;
                for (first = 0; first < dependencies.Count; first++)
                {
                    int pass = (int)dependencies[first];
                    for (second = first + 1; second < dependencies.Count && ((int)dependencies[second]) != pass; second++)
                    {
                    }
                    if (second < dependencies.Count || pass == passNr)
                    {
                        throw new Exception("The dependency must point to unique pass numbers and not to itself!");
                    }
                }
            }
            // A null list is stored as it is and means no dependencies.
            Dependencies[passNr] = dependencies;
        }

        #endregion

        #region Public overrides methods

        public override bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            // The result depends only on the error text: true only if it is empty after the base
            // check and, when that passed, after the activity check, which writes its own message
            // into error.
            bool ok = base.Verify(ref checkedCycles, ref LocationRequirements, out error);
            if (ok)
            {
                loadingAndTransportActivity.Verify(out error);
            }
            if (error == "")
            {
                return true;
            }
            return false;
        }

        public override void UpdateTransportDestinations(int fromID, int toID)
        {
            base.UpdateTransportDestinations(fromID, toID);
            if (LoadingAndTransportActivity != null)
            {
                // After the base call, every alternative in either column whose destination equals
                // fromID is redirected to toID.
                for (int i = 0; i < Activity.Alternatives; i++)
                {
                    if (LoadingAndTransportActivity.LTInfo[i, 0].TransportDestinationID == fromID)
                    {
                        LoadingAndTransportActivity.LTInfo[i, 0].TransportDestinationID = toID;
                    }
                    if (LoadingAndTransportActivity.LTInfo[i, 1].TransportDestinationID == fromID)
                    {
                        LoadingAndTransportActivity.LTInfo[i, 1].TransportDestinationID = toID;
                    }
                }
            }
        }

        public override void RemoveUseFaceProfiles()
        {
            loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
            // Once the face profiles are gone, the time type returns to Time, the same setting the
            // constructor uses.
            loadingAndTransportActivity.ActivityTimePerDistance = Activity.ActivityTimeTypeEnum.Time;
        }
        #endregion

        #region Public properties

        public int NumberOfPasses
        {
            get { return numberOfPasses; }
            set
            {
                if (value <= 0)
                {
                    throw new Exception("Number of passes must be above 0!");
                }

                // copyUntil becomes the smaller of the old and new counts, which is how many
                // FillOrder and Dependencies slots survive.
                int copyUntil = value;
                if (numberOfPasses < value)
                {
                    copyUntil = numberOfPasses;
                }
                // When shrinking, every entry naming a pass at or above the new count is removed
                // from all lists, including lists about to be dropped. A list emptied this way
                // becomes null, and the null check in the loop condition then ends the scan of
                // that list.
                if (numberOfPasses > value) // must delete old dependencies due to pass number reduction
                {
                    for (int i = 0; i < numberOfPasses; i++)
                    {
                        if (Dependencies[i] != null)
                        {
                            for (int p = 0; Dependencies[i] != null && p < Dependencies[i].Count; p++)
                            {
                                if (((int)Dependencies[i][p]) >= value)
                                {
                                    // p-- makes the next iteration look at the entry that has just
                                    // moved into this index.
                                    Dependencies[i].RemoveAt(p--);
                                }
                                if (Dependencies[i].Count == 0)
                                {
                                    Dependencies[i] = null;
                                }
                            }
                        }
                    }
                }

                int[] order = new int[value];
                Array.Copy(FillOrder, 0, order, 0, copyUntil);
                FillOrder = order;
                // When growing, new passes take their own index as fill order. For example, 3
                // passes with order [2, 0, 1] raised to 5 become [2, 0, 1, 3, 4].
                if (copyUntil < value)
                {
                    for (int i = copyUntil; i < value; i++)
                    {
                        FillOrder[i] = i;
                    }
                }

                // New passes start with null dependency lists.
                ArrayList[] deps = new ArrayList[value];
                Array.Copy(Dependencies, 0, deps, 0, copyUntil);
                Dependencies = deps;
                numberOfPasses = value;
            }
        }

        /// <summary>
        /// The fill rate in kilos per hour.
        /// </summary>
        public DistributionInfoList FillRateInKilosPerHour
        {
            get { return fillRateInKilosPerHour; }
            set { fillRateInKilosPerHour = value; }
        }

        public GraphicActivity LoadingAndTransportActivity
        {
            get { return loadingAndTransportActivity; }
        }

        public override bool Events
        {
            set
            { 
                // Subscribing only on an actual change keeps this setter from adding the handler
                // twice, and setting false removes it.
                if (events != value)
                {
                    base.Events = value;
                    if (value)
                    {
                        GlobalSettings.WorkTimeTypeChangedEvent += GlobalSettings_WorkTimeTypeChangedEvent;                                                
                    }
                    else
                    {
                        GlobalSettings.WorkTimeTypeChangedEvent -= GlobalSettings_WorkTimeTypeChangedEvent;                                                
                    }
                }
            }
            get { return base.Events; }
        }

        public override TransportMethodEnum[] AllowedTransportMethods
        {
            get { return new TransportMethodEnum[] {TransportMethodEnum.Pass}; }
        }

        public int Availability
        {
            get { return availability; }
            set
            {
                // The accepted range is 1 to 100; 0 is rejected.
                if (value <= 0 || value > 100)
                {
                    throw new Exception("Availability must be above 0 and 100 or below!");
                }
                availability = value;
            }
        }


        /// <summary>
        /// The fill/produce rate in the beginning of a period as this is an accumulated value is decreased at filling/production time.
        /// </summary>
        public int TopFillrate
        {
            get { return topFillrate; }
            set
            {
                // The top fill rate and its duration each accept 0 but no negative value.
                if (value < 0)
                {
                    throw new Exception("Top fill rate must be 0 or above!");
                }
                topFillrate = value;
            }
        }

        /// <summary>
        /// After the start delay the top fill rate duration may continiue during a certain period. Most often it is not used though. 
        /// </summary>
        public int TopFillRateDurationSeconds
        {
            get { return topFillRateDurationSeconds; }
            set
            {
                if (value < 0)
                {
                    throw new Exception("Top fill rate duration must be 0 or above!");
                }
                topFillRateDurationSeconds = value;
            }
        }

        /// <summary>
        /// Unlike most numeric settings here, this one has no range check.
        /// </summary>
        public double AverageTimeBetweenTopFill
        {
            get { return averageTimeBetweenTopFill; }
            set { averageTimeBetweenTopFill = value; }
        }

        public int ProductionIntervalInSeconds
        {
            get { return productionIntervalInSeconds; }
            // Zero or negative intervals are rejected.
            set { if (value <= 0)
                      throw new Exception("Intervals between production fills must be greater than 0 for special pass location!");
                productionIntervalInSeconds = value; }
        }

        /// <summary>
        /// The automatic empty list
        /// </summary>
        public ArrayList AutomaticEmptyList
        {
            get { return automaticEmptyList; }
            set { automaticEmptyList = value; }
        }

        /// <summary>
        /// Minimum allowed level to load
        /// </summary>
        public double MinimumAllowedAmountToLoad
        {
            get { return minimumAllowedAmountToLoad; }
            set
            {
                if (value < 0.0)
                {
                    throw new Exception("Minimum amount to fill must be 0 or above!");
                }
                minimumAllowedAmountToLoad = value;
            }
        }

        /// <summary>
        /// The amount in kilo on the product output stockpile at start time.
        /// </summary>
        public long AmountAtStartInKilos
        {
            get { return amountAtStartInKilos; }
            set
            {
                // The start amount accepts 0 but no negative value.
                if (value < 0)
                {
                    throw new Exception("The amount at start must be 0 or above!");
                }
                amountAtStartInKilos = value;
            }
        }

        #endregion

        private void GlobalSettings_WorkTimeTypeChangedEvent(int newIndex)
        {
            // The event's index is cast directly to DistributionEnum, so it must be a value of
            // that enum. The fill-rate distribution is then switched to that type.
            GraphicDistributionInfo distInfo = new GraphicDistributionInfo((DistributionInfo.DistributionEnum) newIndex);
            fillRateInKilosPerHour.SetDistributionType(distInfo, true);
        }

        public override void CopyStatisticsFromSimLocation()
        {
            // Does nothing until CreateSimLocation has set SimLocation. The cast expects the
            // SpecialPassLocation that method creates, and the base copy runs only in this case.
            if (SimLocation != null)
            {
                StatisticPeriodicFreeAmountKilos = ((SpecialPassLocation) SimLocation).StatisticPeriodicFreeAmountKilos;
                StatisticsAutoEmptyAmount = ((SpecialPassLocation) SimLocation).StatisticsAutoEmptyAmount;
                base.CopyStatisticsFromSimLocation();
            }
        }
    }
}
