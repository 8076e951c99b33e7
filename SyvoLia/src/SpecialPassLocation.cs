/*
 * Simulates a storage location split into several passes. The location refills itself on a timer,
 * is drained by loading and transport work, and can also be emptied at random by automatic
 * emptying, all while tracking empty and full times for statistics. Body is the process entry. It
 * schedules the fill, priority, failure, break and automatic-empty timers, then loops: it waits
 * until enough rock is held and the transport window is open, then runs DoWorkLoop. Fill and
 * AddRock put rock into the first non-full pass by FillOrder, sending it to ExtraBufferLocation
 * when every pass is full. ReserveLoadingSpot, FetchAmount and ReleaseLoadingSpot take rock out,
 * sharing the per-pass arrays and the StartTime markers with the statistics code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Every pass is one index into CurrentAmount, StartTimeFull, StatisticsFullTime, Dependencies
    /// and ReservedLoadingSpots. FillOrder[pass] gives that pass's rank, and rank 0 is filled and
    /// offered first.
    /// </summary>
    public class SpecialPassLocation : MineLocation, ILoadingTransportStatisticsCollector
    {
        #region Private classvariables
        /// <summary>
        /// Rock held per pass. A null entry means the pass has never received rock and is treated
        /// as empty with full free capacity.
        /// </summary>
        private RockInfo[] CurrentAmount = new RockInfo[1];
        /// <summary>
        /// For each pass, the other passes whose reservation counters rise and fall together with
        /// it. Only SetDependencies writes this.
        /// </summary>
        private List<int>[] Dependencies = new List<int>[1];
        /// <summary>
        /// Simulation time at which each pass reached capacity, or -1 while it is below capacity.
        /// </summary>
        private double[] StartTimeFull = new double[1];
        /// <summary>
        /// Time at which every pass became full, or -1 when at least one pass has room.
        /// </summary>
        private double StartTimeTotalFull = -1;
        /// <summary>
        /// Start of the current empty period, or -1 while rock is held. It begins at 0, so
        /// emptiness from simulation time zero is counted.
        /// </summary>
        private double StartTimeEmpty;
        public double StatisticsEmptyTime;
        public double StatisticsTotalFullTime;
        public double[] StatisticsFullTime = new double[1];
        private SpecialPassLocationData LocationdataForSilo;
        private WaitPauseObject Wait4Fill;
        private CMTBF mtbf;
        /// <summary>
        /// Fill draws a new FillAmount once this time is reached and then pushes it one hour ahead.
        /// </summary>
        private double NextFillRateRecalculation = 0;
        /// <summary>
        /// Fill rate in kilos per hour, drawn from FillRateInKilosPerHour.
        /// </summary>
        private double FillAmount = 0;
        /// <summary>
        /// Kilos produced above the normal rate during top-fill campaigns. When
        /// MaintainAverageProduction is set, this amount is repaid in later fills.
        /// </summary>
        private double ExtraAmountFilled = 0;
        /// <summary>
        /// Part of ExtraAmountFilled that is subtracted from each normal fill until the excess is
        /// repaid.
        /// </summary>
        private double ExtraAmountPerTurn = 0;
        /// <summary>
        /// Reused to hold the next start date of either the produce window or the transport window.
        /// </summary>
        private DateTime NextEndDate;
        private WaitPauseObject Wait4AutomaticEmpty;
        /// <summary>
        /// Automatic-empty kilos still owed. Fill takes them out of later production.
        /// </summary>
        private double AutoAmountLeft;
        public RockInfo RockToProduce;
        public List<double> StatisticPeriodicFreeAmountKilos = new List<double>();
        public List<long> StatisticsAutoEmptyAmount = new List<long>();
        /// <summary>
        /// Total kilos over all passes needed before Body offers the location for loading. When it
        /// is zero or less, any rock is enough.
        /// </summary>
        public double MinimumAllowedAmountToLoad;
        /// <summary>
        /// Overflow target that Fill uses when every pass is full. It is set in Body only when
        /// ExtraBufferLocationID is not Guid.Empty.
        /// </summary>
        private MineLocation ExtraBufferLocation;
        /// <summary>
        /// Simulation time at which the next top-fill campaign starts.
        /// </summary>
        private double NextTopFillTime = 1;
        /// <summary>
        /// Date-driven part of Priority, set by UpdateTimePriority and added in CalculatePriority.
        /// </summary>
        private double TimePrio;
        private WaitTime Wait4UpdateTimePriority;
        /// <summary>
        /// Set by BreakStart. While true, Fill and AutomaticEmpty do no work but still reschedule.
        /// </summary>
        private bool StopProduce;
        /// <summary>
        /// Kilos removed by automatic emptying in the current statistics period. CollectStatistics
        /// resets it.
        /// </summary>
        private long CurrentAutoAmount = 0;
        private WaitTime Wait4Break;

        /// <summary>
        /// Cleared while Body holds outside the transport window, and set again once the hold ends.
        /// </summary>
        public bool AllowedToTransport = true;

        /// <summary>
        /// Replaceable through LoadingAndTransportActivity before Body runs, because Body builds
        /// ActivityCycleStatus from it.
        /// </summary>
        private Activity loadingAndTransportActivity = new Activity(ActivityTypeEnum.LoadingTransport, Guid.Empty);
        #endregion

        /// <summary>
        /// Casts the location data to SpecialPassLocationData, so any other data type makes the
        /// cast throw. It also starts with an empty wait-time list, whether or not one already
        /// existed.
        /// </summary>
        public SpecialPassLocation(LocationData locationData) : base(LocationTypeEnum.BTP, locationData, false)
        {
            LocationdataForSilo = (SpecialPassLocationData)locationData;
            if (statisticWaitTimesForActivities == null)
                statisticWaitTimesForActivities = new InfoList();
            else
                statisticWaitTimesForActivities.Clear();
        }

        #region Public methods
        #region Baseclass overrides

        public override void Body()
        {
            // InternalMode stays NotAvail until the main loop below finds work.
            InitLocation();
            InternalMode = InternalModeEnum.NotAvail;
            double NextBreakDownTime;
            // Only the locations named MK3, BUV and MAF get a break timer. It starts BreakStart
            // with status 1 after the given delay.
            if (Name == "MK3")
            {
                NextBreakDownTime = 9.5904E6;
                Wait4Break = new WaitTime(BreakStart, NextBreakDownTime, 1);
                Wait4Break.Activate();
            }
            else if (Name == "BUV" || Name == "MAF")
            {
                NextBreakDownTime = 1.14048E+07;
                Wait4Break = new WaitTime(BreakStart, NextBreakDownTime, 1);
                Wait4Break.Activate();
            }
            // Holds the process until the layout allows the location and every dependent master
            // object of type AvailableLater is done.
            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            if (!AvailableInLayout)
                olLogic.Wait(this);
            while (DependentMasterObjects != null && !DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.AvailableLater))
            {
                olLogic.Wait(this);
            }

            // Looks up the overflow location once. Fill then checks its FreeAmount on every run.
            if (LocationdataForSilo.ExtraBufferLocationID != Guid.Empty)
            {
                ExtraBufferLocation = (MineLocation)Simulator.Instance.Layout.FindLocation(LocationdataForSilo.ExtraBufferLocationID);
            }
            // -1 marks every pass as not full, matching the check in AddRock that starts a full
            // period.
            for (int i = 0; i < LocationdataForSilo.NumberOfPasses; i++)
            {
                StartTimeFull[i] = -1;
            }
            State = LocationStateEnum.Empty;

            // InWorkList gets one slot per status in the cycle. CurrentActivityStatus is taken
            // from the same cycle.
            ActivityCycleStatus = new ActivityCycleStatus(loadingAndTransportActivity, AllowTransportAlways);

            InWorkList = new byte[ActivityCycleStatus.Count];

            CurrentActivityStatus = ActivityCycleStatus.CurrentStatus;
            DateTime date;
            //Check if now is within the production Start and End dates - if not, Hibernate until Start date
            if (!LocationdataForSilo.AlwaysProduce)
            {
                date = Simulator.Instance.CurrentSimulationDate;
                if (!IsWithinStartAndEndDates(date, LocationdataForSilo.ProduceDates[0], LocationdataForSilo.ProduceDates[1]))
                {
                    // If today is on or past the window's start month/day, the next start is next
                    // year; otherwise it is later this year. Example: window Apr 1 to Oct 1, today
                    // Nov 5, so the fill waits until Apr 1 next year.
                    if ((date.Month > LocationdataForSilo.ProduceDates[0].Month || (date.Month == LocationdataForSilo.ProduceDates[0].Month && date.Day >= LocationdataForSilo.ProduceDates[0].Day)))
                        NextEndDate = new DateTime(date.Year + 1, LocationdataForSilo.ProduceDates[0].Month, LocationdataForSilo.ProduceDates[0].Day);
                    else
                        NextEndDate = new DateTime(date.Year, LocationdataForSilo.ProduceDates[0].Month, LocationdataForSilo.ProduceDates[0].Day);
                    Wait4Fill = new WaitPauseObject((NextEndDate - date).TotalSeconds, 0, Fill);
                    Wait4Fill.Activate();
                }
                else
                {
                    Fill(null, LocationdataForSilo.AmountAtStartInKilos);
                }
            }
            else
            {
                Fill(null, LocationdataForSilo.AmountAtStartInKilos);
            }

            // Date priority is recomputed once a day (3600 * 24 seconds), and only when transport
            // is window-limited and MaxDatePriority is positive.
            if (!LocationdataForSilo.AlwaysTransport && LocationdataForSilo.MaxDatePriority > 0)
            {
                Wait4UpdateTimePriority = new WaitTime(UpdateTimePriority, 3600 * 24d, 0);
                Wait4UpdateTimePriority.Activate();
            }
            else
                Wait4UpdateTimePriority = null;

            // Availability below 100 installs a failure generator that calls Failure. A generator
            // that already exists is reused with a new callback and is untermintated first if
            // needed.
            if (LocationdataForSilo.Availability < 100)
            {
                if (mtbf == null)
                {
                    mtbf = new CMTBF(Failure, true);
                    mtbf.EasyMtbfSeconds = 1800;
                }
                else
                {
                    mtbf.SetCallback(Failure);
                }
                if (mtbf.Terminated)
                    mtbf.UnTerminate();
                mtbf.Activate();
                mtbf.Availability = LocationdataForSilo.Availability;
                mtbf.Enabled = true;
            }

            // The first top-fill campaign starts an exponentially drawn delay from now. Without a
            // campaign duration, NextTopFillTime stays 1 and Fill never enters a campaign.
            if (LocationdataForSilo.TopFillRateDurationSeconds > 0)
            {
                NextTopFillTime = Simulator.Instance.CurrentSimulationTime + Simulator.GlobalDistribution.Exponential(LocationdataForSilo.AverageTimeBetweenTopFill);

            }
            // Each truck alternative for rock other than boulder asks for one slave vehicle.
            for (int i = 0; i < loadingAndTransportActivity.LTInfo.Count; i++)
            {
                if ((loadingAndTransportActivity.LTInfo[i].RockType != RockTypeEnum.Boulder) &&
                    (loadingAndTransportActivity.LTInfo[i].TransportMethod == TransportMethodEnum.Truck))
                {
                    CurrentActivityStatus.SetSlaveVehiclesNeeded(loadingAndTransportActivity.LTInfo[i].Alternative, 1, loadingAndTransportActivity.LTInfo[i].RockType);
                }
            }
            // With no rock type configured, the location produces ore with fill factor 100, the
            // same default Fill uses.
            if (RockToProduce == null)
            {
                RockToProduce = new RockInfo(RockTypeEnum.Ore, 100);
            }

            //Located Transportdestination is set with the CurrentActivityStatus to be able to use
            //different alternatives for the transportdestinations
            SetTransportDestination(CurrentActivityStatus, RockToProduce, null);

            // Takes the first entry in AutomaticEmptyList whose chance, interval and amount are
            // all positive. Its interval alone sets the automatic-empty timer; AutomaticEmpty
            // later checks every entry.
            if (LocationdataForSilo.AutomaticEmptyList != null)
            {
                AutomaticEmptyObject AutoEmptyObject = null;
                bool AutomaticSet = false;
                for (int i = 0; i < LocationdataForSilo.AutomaticEmptyList.Count; i++)
                {
                    if (!AutomaticSet)
                    {
                        AutoEmptyObject = LocationdataForSilo.AutomaticEmptyList[i];
                        if (AutoEmptyObject.ChansToAutomaticEmpty > 0 &&
                            AutoEmptyObject.TimeBetweenAutomaticEmpty > 0 &&
                            AutoEmptyObject.AutomaticEmptyAmountInKilos > 0)
                        { AutomaticSet = true; }
                    }
                }
                if (AutomaticSet)
                {

                    Wait4AutomaticEmpty = new WaitPauseObject(AutoEmptyObject.TimeBetweenAutomaticEmpty, 0, AutomaticEmpty);
                    Wait4AutomaticEmpty.Activate();

                }
            }

            bool WorkAvail = true;

            while (true)
            {
                WorkAvail = true;
                while (WorkAvail)
                {
                    // Adds pass amounts until the running sum reaches MinimumAllowedAmountToLoad
                    // and is positive. For example, with a minimum of 5000 and passes holding 2000
                    // and 4000, the loop breaks at pass 1. If the loop runs past the last pass,
                    // there is too little rock.
                    double CurrentMinimumSum = 0;

                    int i;
                    for (i = 0; i < LocationdataForSilo.NumberOfPasses; i++)
                    {
                        if (CurrentAmount[i] != null)
                        {
                            CurrentMinimumSum += CurrentAmount[i].Amount;
                            if (CurrentMinimumSum >= MinimumAllowedAmountToLoad)
                            {
                                if (CurrentMinimumSum > 0)
                                    break;
                            }
                        }
                    }
                    // With too little rock, the location leaves the work list and waits for an
                    // Order from AddRock or FetchAmount. If the current cycle cannot finish yet,
                    // the loop proceeds anyway.
                    if (i >= LocationdataForSilo.NumberOfPasses && CurrentActivityStatus.CanLoadingAndTransportFinishNow(false))
                    {
                        InternalMode = InternalModeEnum.NotAvail;
                        Simulator.Instance.Works.RemoveLocation(this);
                        olLogic.Wait(this);
                        if (CurrentActivityStatus.ActivityFinished)
                        {
                            currentWorkCyclesDone++;
                            CurrentActivityStatus.ResetBetweenRounds(false);
                        }
                    }
                    else
                    {
                        WorkAvail = false;
                    }
                }
                // Loading is halted until a transport destination exists. AddRock can wake this
                // wait only in this LoadingHalted mode.
                while (TransportDestination == null)
                {
                    InternalMode = InternalModeEnum.LoadingHalted;
                    olLogic.Wait(this);
                    if (CurrentActivityStatus.ActivityFinished)
                    {
                        currentWorkCyclesDone++;
                        CurrentActivityStatus.ResetBetweenRounds(false);
                    }
                }

                // Outside the transport window, the location leaves the work list and holds until
                // the window's next start. The start is computed as for the produce window.
                if (!LocationdataForSilo.AlwaysTransport)
                {
                    double NextTime2StartTransport = 0;
                    date = Simulator.Instance.CurrentSimulationDate;
                    if (!IsWithinStartAndEndDates(date, LocationdataForSilo.TransportDates[0], LocationdataForSilo.TransportDates[1]))
                    {
                        if (date.Month > LocationdataForSilo.TransportDates[0].Month || (date.Month == LocationdataForSilo.TransportDates[0].Month && date.Day >= LocationdataForSilo.TransportDates[0].Day))
                            NextEndDate = new DateTime(date.Year + 1, LocationdataForSilo.TransportDates[0].Month, LocationdataForSilo.TransportDates[0].Day);
                        else
                            NextEndDate = new DateTime(date.Year, LocationdataForSilo.TransportDates[0].Month, LocationdataForSilo.TransportDates[0].Day);
                        NextTime2StartTransport = (NextEndDate - date).TotalSeconds;
                        AllowedToTransport = false;
                        Simulator.Instance.Works.RemoveLocation(this);

                        Hold(NextTime2StartTransport);
                        NextTime2StartTransport = 0;
                        AllowedToTransport = true;
                        if (CurrentActivityStatus.ActivityFinished)
                        {
                            currentWorkCyclesDone++;
                            CurrentActivityStatus.ResetBetweenRounds(false);
                        }
                    }
                }
                // Runs the loading and transport work. When it returns, the outer loop checks
                // rock, destination and dates again.
                DoWorkLoop();

            }
        }
        #endregion Baseclass overrides

        /// <summary>
        /// Rock goes to the first pass, taking ranks 0, 1, 2 and so on, that is null, unlimited or
        /// below capacity. For example, with FillOrder {1, 0}, pass 1 is tried first. Fill calls
        /// this only after the same search has found such a pass.
        /// </summary>
        public override void AddRock(RockInfo rock, byte updateStatistics)
        {
            int i = 0;
            int Empty = -1;
            StatisticTotalRecievedKilos[(int)rock.RockType] += rock.Amount;
            StatisticCurrentRecievedKilos[(int)rock.RockType] += rock.Amount;
            while (Empty < 0 && i < LocationdataForSilo.NumberOfPasses)
            {
                int j = 0;
                while (j < LocationdataForSilo.NumberOfPasses && Empty < 0)
                {
                    if (LocationdataForSilo.FillOrder[j] == i)
                    {
                        if (CurrentAmount[j] == null || LocationData.UnlimitedCapacity || (CurrentAmount[j].Amount < LocationData.MaximumCapacityKilo))
                        {
                            Empty = j;
                        }
                    }
                    j++;
                }

                i++;
            }
            // This sum is taken before the new rock is added. Body is woken only when this rock
            // lifts the total across the minimum while loading is halted. For example, with a
            // minimum of 5000, a total of 4000 and a rock of 1500, Body is woken.
            if (rock.Amount > 0 && MinimumAllowedAmountToLoad > 0) //Om minimumnivån inte uppnåtts - starta hämtning
            {
                double CurrentMinimumSum = 0;

                for (int j = 0; j < LocationdataForSilo.NumberOfPasses; j++)
                {
                    if (CurrentAmount[j] != null)
                    {
                        CurrentMinimumSum += CurrentAmount[j].Amount;
                    }
                }
                if (CurrentMinimumSum < MinimumAllowedAmountToLoad && (CurrentMinimumSum + rock.Amount >= MinimumAllowedAmountToLoad) && InternalMode == InternalModeEnum.LoadingHalted)
                {
                    olLogic.Order();
                }
            }
            else if (rock.Amount > 0 && MinimumAllowedAmountToLoad <= 0) //Endast godkänna laddstart i manuell mode
            {
                bool OkToStart = false;
                for (int j = 0; j < LocationdataForSilo.NumberOfPasses; j++)
                {
                    if (CurrentAmount[j] != null && CurrentAmount[j].Amount > 0)
                    {
                        OkToStart = true;
                        break;
                    }
                }
                if (!OkToStart)
                {
                    olLogic.Order();
                }
            }

            // A pass takes its rock type, subtype and fragmentation from the first rock it
            // receives. Later rocks only add to its amount.
            if (CurrentAmount[Empty] == null)
            {
                CurrentAmount[Empty] = new RockInfo(0, rock.FillFactors);
                CurrentAmount[Empty].RockType = rock.RockType;
                CurrentAmount[Empty].Fragmentation = rock.Fragmentation;
                CurrentAmount[Empty].RockSubType = rock.RockSubType;
            }
            CurrentAmount[Empty].Amount += rock.Amount;
            // Receiving rock ends the current empty period.
            if (State == LocationStateEnum.Empty)
            {
                StatisticsEmptyTime += Simulator.Instance.CurrentSimulationTime - StartTimeEmpty;
                StartTimeEmpty = -1;
            }
            State = LocationStateEnum.Ready;
            // Full periods are tracked here only when there is no overflow buffer with room. While
            // the buffer still has room, Fill's buffer branch handles them. A pass that reaches
            // capacity starts its full period, and when every pass is full, the all-full period
            // starts too.
            if (ExtraBufferLocation == null || ExtraBufferLocation.FreeAmount <= 0.0)
            {
                if (!LocationData.UnlimitedCapacity && CurrentAmount[Empty] != null && CurrentAmount[Empty].Amount >= LocationData.MaximumCapacityKilo && StartTimeFull[Empty] == -1)
                {
                    StartTimeFull[Empty] = Simulator.Instance.CurrentSimulationTime;
                    int x;
                    for (x = 0; (x < LocationdataForSilo.NumberOfPasses) && StartTimeFull[x] >= 0; x++)
                        ;
                    if (x >= LocationdataForSilo.NumberOfPasses)
                        StartTimeTotalFull = Simulator.Instance.CurrentSimulationTime;
                }
            }
            CalculatePriority();
        }

        /// <summary>
        /// Returns -1 for an invalid, cancelled or empty location, or when no unreserved pass is
        /// found.
        /// </summary>
        public override int ReserveLoadingSpot(long amount)
        {
            if (Invalid || State == LocationStateEnum.Cancelled || State == LocationStateEnum.Empty)
                return -1;
            int SpotNr = 0, RetNr = -1;
            int PreferredSpot = -1;
            int LowestFillOrder = int.MaxValue;
            // Looks for the preferred pass: the unreserved pass with the lowest rank that already
            // holds at least the requested amount.
            for (int i = 0; i < LocationdataForSilo.NumberOfPasses; i++)
            {
                if (CurrentAmount[i] != null && CurrentAmount[i].Amount >= amount && ReservedLoadingSpots[i] == 0 && LocationdataForSilo.FillOrder[i] < LowestFillOrder)
                {
                    LowestFillOrder = LocationdataForSilo.FillOrder[i];
                    PreferredSpot = i;
                }
            }
            // Walks the ranks in order. When a preferred pass exists, only that pass may be
            // returned; otherwise the first unreserved pass is returned, even if it holds less
            // than the amount. For example, with FillOrder {0, 1}, pass 0 holding 3000, pass 1
            // holding 8000 and a request of 5000, pass 1 is returned.
            while (RetNr < 0 && SpotNr < LocationdataForSilo.NumberOfPasses)
            {
                int i = 0;
                while (i < LocationdataForSilo.NumberOfPasses && RetNr < 0)
                {
                    if (LocationdataForSilo.FillOrder[i] == SpotNr)
                    {
                        if (PreferredSpot == -1 || i == PreferredSpot)
                        {
                            if (ReservedLoadingSpots[i] == 0)
                            {
                                // Dependent passes are counted as reserved too, so they will not
                                // be handed out until this pass is released. Counters can
                                // therefore go above 1.
                                ReservedLoadingSpots[i]++;
                                if (Dependencies[i] != null)
                                {
                                    for (int j = 0; j < Dependencies[i].Count; j++)
                                    {
                                        ReservedLoadingSpots[Dependencies[i][j]]++;
                                    }
                                }
                                RetNr = i;
                            }
                        }
                    }
                    i++;
                }
                SpotNr++;
            }

            if (RetNr < 0)
                return -1;

            return RetNr;
        }

        /// <summary>
        /// Undoes ReserveLoadingSpot for the same spot, dependents included. It throws when the
        /// spot's counter is already zero.
        /// </summary>
        public override void ReleaseLoadingSpot(int spot)
        {
            if (ReservedLoadingSpots[spot] == 0)
                throw new Exception("Cannot release a chute that hasn't been reserved for special pass location!");
            ReservedLoadingSpots[spot]--;
            if (Dependencies[spot] != null)
            {
                for (int i = 0; i < Dependencies[spot].Count; i++)
                {
                    ReservedLoadingSpots[Dependencies[spot][i]]--;
                }
            }
        }

        /// <summary>
        /// Stops every timer this location may have created, whichever ones exist, before the base
        /// termination.
        /// </summary>
        public override void terminate()
        {
            if (Wait4Fill != null)
            {
                Wait4Fill.terminate();
            }
            if (Wait4AutomaticEmpty != null)
            {
                Wait4AutomaticEmpty.terminate();
            }
            if (mtbf != null)
            {
                mtbf.terminate();
            }
            if (Wait4Break != null)
            {
                Wait4Break.terminate();
            }
            if (Wait4UpdateTimePriority != null)
            {
                Wait4UpdateTimePriority.terminate();
            }
            base.terminate();
        }

        /// <summary>
        /// A null list removes the pass's dependencies. Otherwise each entry must be unique and
        /// differ from passNr; for example, for pass 0, both {1, 2, 1} and {0} throw.
        /// </summary>
        public void SetDependencies(int passNr, List<int> dependencies)
        {
            if (dependencies != null)
            {
                int j;
                int dependency = 0;
                for (int i = 0; i < dependencies.Count; i++)
                {
                    dependency = dependencies[i];
                    j = i + 1;
                    // This throws when a later entry repeats an earlier value, or an entry is the
                    // pass itself.
                    while (j < dependencies.Count && dependencies[j] != dependency)
                    {
                        j++;
                    }
                    if (j < dependencies.Count || dependency == passNr)
                    {
                        throw new Exception("The dependency must point to unique pass numbers and not to itself!");
                    }
                }
            }
            Dependencies[passNr] = dependencies;
        }

        /// <summary>
        /// Takes the requested kilos from one pass only, so the caller must pass a spot that holds
        /// enough.
        /// </summary>
        public override RockInfo FetchAmount(long amount, int spot, int transportAlternative, RockTypeEnum rockType)
        {
            RockInfo returnValue;
            RockInfo PassRock;
            RockTypeEnum prevRockTypeFetched;
            bool ChangedRockType = false;
            if (CurrentAmount.Length == 0)
                return null;
            if (BoulderStatus != null && BoulderStatus.HasBoulder)
                throw new Exception(String.Format("Location {0} has boulder. No ore or waste can be fetched from here!", Name));
            PassRock = CurrentAmount[spot];
            prevRockTypeFetched = PassRock.RockType;
            // The first step only checks the request: it adds to the probe from FetchAmount(0)
            // either the rest of the request or the whole pass, and throws if that still falls
            // short. With a zero-kilo probe, asking 5000 from a pass holding 3000 yields 3000 and
            // throws.
            returnValue = PassRock.FetchAmount(0);
            if (amount - returnValue.Amount >= CurrentAmount[spot].Amount)
            {
                returnValue.AddAmount(CurrentAmount[spot].Amount);
            }
            else
            {
                returnValue.AddAmount(amount - returnValue.Amount);
            }
            if (returnValue.Amount < amount)
            {
                throw new Exception("Not enough ore or waste at location!");
            }
            // The second step really removes the rock. A request that covers the whole pass drains
            // it and marks ChangedRockType, which triggers the empty check below. A boulder status
            // that tracks fetches is fed the same kilos.
            returnValue = PassRock.FetchAmount(0);
            if (amount - returnValue.Amount >= PassRock.Amount)
            {
                if (BoulderStatus != null && BoulderStatus.BoulderAtFetch)
                {
                    BoulderStatus.GetAmount(PassRock.Amount, PassRock.RockType);
                }
                PassRock.FetchAmount(PassRock.Amount, returnValue);
                ChangedRockType = true;
            }
            else
            {
                if (BoulderStatus != null && BoulderStatus.BoulderAtFetch)
                {
                    BoulderStatus.GetAmount(amount - returnValue.Amount, PassRock.RockType);
                }
                PassRock.FetchAmount(amount - returnValue.Amount, null);

                returnValue.AddAmount(amount - returnValue.Amount);
            }
            // A negative alternative means the current transport alternative is charged.
            // FetchAutoAmount and AutomaticEmpty rely on this when they subtract the kilos back
            // out.
            if (transportAlternative < 0)
            {
                transportAlternative = CurrentActivityStatus.LTStatus.TransportAlternative;
            }


            // Hauled kilos are counted under the rock type the pass held before the fetch.
            if (transportAlternative >= 0)
                StatisticTotalHauledKilos[transportAlternative, (int)prevRockTypeFetched] += amount;
            // A pass that drops below capacity ends its full period, and the all-full period ends
            // with it.
            if (!LocationData.UnlimitedCapacity && CurrentAmount[spot].Amount < LocationData.MaximumCapacityKilo && StartTimeFull[spot] >= 0)
            {
                StatisticsFullTime[spot] += Simulator.Instance.CurrentSimulationTime - StartTimeFull[spot];
                StartTimeFull[spot] = -1;
                if (StartTimeTotalFull >= 0)
                {
                    StatisticsTotalFullTime += Simulator.Instance.CurrentSimulationTime - StartTimeTotalFull;
                    StartTimeTotalFull = -1;
                }
            }

            if (ChangedRockType)
            {
                int i;
                // The location is Empty only when every pass is null or at zero. Then Body, if it
                // is free and the cycle can finish, is woken to stop offering the location.
                for (i = 0; i < LocationdataForSilo.NumberOfPasses && (CurrentAmount[i] == null || CurrentAmount[i].Amount == 0); i++)
                    ;
                if (i >= LocationdataForSilo.NumberOfPasses)
                {
                    State = LocationStateEnum.Empty;
                    // The empty timer starts once every pass is drained.
                    StartTimeEmpty = Simulator.Instance.CurrentSimulationTime;
                }
                if (State == LocationStateEnum.Empty && InternalMode == InternalModeEnum.Free && CurrentActivityStatus.CanLoadingAndTransportFinishNow(true))
                {
                    olLogic.Order();
                }
            }


            CalculatePriority();
            return returnValue;
        }

        /// <summary>
        /// Returns copies, so callers cannot change the held rock. A spot of -1 sums every pass
        /// into a copy of the first non-null pass, keeping that pass's rock type. The result is
        /// null when nothing is held.
        /// </summary>
        public override RockInfo GetRockAtLoc(int spot)
        {
            RockInfo ret = null;
            if (spot == -1)
            {
                for (spot = 0; spot < LocationdataForSilo.NumberOfPasses; spot++)
                {
                    if (CurrentAmount[spot] != null)
                    {
                        if (ret == null)
                            ret = CurrentAmount[spot].Clone();
                        else
                            ret.Amount += CurrentAmount[spot].Amount;
                    }
                }
            }
            else
            {
                if (CurrentAmount[spot] != null)
                    ret = CurrentAmount[spot].Clone();
            }
            return ret;
        }

        /// <summary>
        /// Returns 0 without updating Priority when the work mode comes from a plugin.
        /// </summary>
        public override double CalculatePriority()
        {
            if (Simulator.Instance.Settings.WorkModeInfo.IsFromPlugin)
            {
                return 0;
            }
            else
            {
                var ret = Simulator.Instance.Settings.WorkModeInfo.WorkMode;
                double FillDegree = 0;
                double Fill = 0;
                if (!LocationData.UnlimitedCapacity)
                {
                    // The fill part comes from the fullest pass, as a percentage capped at 100,
                    // scaled to MaxPriority. For example, with a capacity of 10000, passes holding
                    // 4000 and 12000, and a MaxPriority of 50, the fill part is 50, which is added
                    // to TimePrio.
                    for (int i = 0; i < LocationdataForSilo.NumberOfPasses; i++)
                    {
                        if (CurrentAmount[i] == null)
                            Fill = 0;
                        else
                        {
                            Fill = CurrentAmount[i].Amount;
                            Fill = Fill / LocationData.MaximumCapacityKilo;
                            if (Fill > 1)
                                Fill = 100;
                            else
                                Fill *= 100;
                            if (Fill > FillDegree)
                                FillDegree = Fill;
                        }

                    }
                    FillDegree = FillDegree * LocationdataForSilo.MaxPriority / 100;
                    Priority = TimePrio + FillDegree;
                }
                else
                    Priority = 0;
                return Priority;
            }
        }

        /// <summary>
        /// Each running empty, full and all-full period is closed into its total and then restarted
        /// at now. This way a period that spans statistics boundaries is split between them.
        /// </summary>
        public override void CollectStatistics()
        {
            base.CollectStatistics();
            if (StartTimeEmpty >= 0)
            {
                StatisticsEmptyTime += Simulator.Instance.CurrentSimulationTime - StartTimeEmpty;
                StartTimeEmpty = Simulator.Instance.CurrentSimulationTime;
            }
            for (int i = 0; i < LocationdataForSilo.NumberOfPasses; i++)
            {
                if (StartTimeFull[i] >= 0)
                {
                    StatisticsFullTime[i] += Simulator.Instance.CurrentSimulationTime - StartTimeFull[i];
                    StartTimeFull[i] = Simulator.Instance.CurrentSimulationTime;
                }
            }
            if (StartTimeTotalFull >= 0)
            {
                StatisticsTotalFullTime += Simulator.Instance.CurrentSimulationTime - StartTimeTotalFull;
                StartTimeTotalFull = Simulator.Instance.CurrentSimulationTime;
            }
            // Adds one entry per statistics period to each list, and the automatic-empty counter
            // starts again from zero.
            StatisticsAutoEmptyAmount.Add(CurrentAutoAmount);
            CurrentAutoAmount = 0;
            StatisticPeriodicFreeAmountKilos.Add(FreeAmount);
        }

        /// <summary>
        /// Writes a summary to the console. Hauled tonnes are shown for alternative 0 with rock
        /// types 0 and 1, and the average divides received tonnes by the whole simulated span in
        /// hours.
        /// </summary>
        public void PrintInfo()
        {
            Console.WriteLine(String.Format("Location {0}", Name));
            Console.WriteLine(String.Format("Time empty: {0}", StatisticsEmptyTime));
            for (int i = 0; i < LocationdataForSilo.NumberOfPasses; i++)
            {
                Console.WriteLine(String.Format("Time full, pass {0}: {1}", i, StatisticsFullTime[i]));
            }
            Console.WriteLine(String.Format("Hauled tonnes:{0} ; {1}", StatisticTotalHauledKilos[0, 0] / 1000, StatisticTotalHauledKilos[0, 1] / 1000));
            Console.WriteLine(String.Format("Recievied tonnes:{0}", StatisticTotalRecievedKilos[0] / 1000));
            TimeSpan SimulationPeriod = Simulator.Instance.SimulationEndDate - Simulator.Instance.SimulationStartDate;
            Console.WriteLine(String.Format("Average recievied tonnes:{0}", StatisticTotalRecievedKilos[0] / SimulationPeriod.TotalHours / 1000d));
        }

        #endregion Public methods

        #region Public properties
        /// <summary>
        /// The location never reports that it has run out of work.
        /// </summary>
        public override bool AnymoreWork => true;

        /// <summary>
        /// True when any pass holds a nonzero amount. The scan runs over the length of
        /// CurrentAmount.
        /// </summary>
        public override bool HasWork
        {
            get
            {
                int i;
                for (i = 0; i < CurrentAmount.Length && (CurrentAmount[i] == null || CurrentAmount[i].Amount == 0); i++)
                    ;
                if (i < CurrentAmount.Length)
                    return true;

                return false;
            }
        }
        public Activity LoadingAndTransportActivity
        {
            get { return loadingAndTransportActivity; }
            // Accepts only an activity of type LoadingTransport. Null and every other type throw.
            set
            {
                if (value != null && value.Type == ActivityTypeEnum.LoadingTransport)
                {
                    loadingAndTransportActivity = value;
                }
                else
                    throw new Exception("Cannot set the loading and transport activity for a special pass location to another activity type!");
            }
        }

        /// <summary>
        /// Sums, per pass, the capacity minus the amount, with a null pass counting as fully free.
        /// A pass filled past capacity lowers the total: with a capacity of 10000, passes holding
        /// 10500 and null give 9500. Unlimited capacity returns Double.MaxValue.
        /// </summary>
        public override double FreeAmount
        {
            get
            {
                if (LocationData.UnlimitedCapacity)
                    return Double.MaxValue;
                double FreeAmount = 0;
                for (int i = 0; i < LocationdataForSilo.NumberOfPasses; i++)
                {
                    if (CurrentAmount[i] != null)
                        FreeAmount += LocationData.MaximumCapacityKilo - CurrentAmount[i].Amount;
                    else
                        FreeAmount += LocationData.MaximumCapacityKilo;
                }
                return FreeAmount;
            }
        }

        internal override bool IsActivityCycleStarted { get { return currentActivityStatus.HasStarted; } }

        #endregion


        #region Private classmethods

        /// <summary>
        /// Called directly by Body with the start amount and afterwards by Wait4Fill. A nonzero
        /// temp is filled as given; zero or null makes the amount come from the fill rate, with
        /// campaigns and repayment applied.
        /// </summary>
        private void Fill(WaitPauseObject obj, object temp)
        {
            try
            {
                var ActivityStatus = ActivityCycleStatus.CurrentStatus;
                if (!StopProduce)
                {
                    double time = Simulator.Instance.CurrentSimulationTime;
                    double amount = 0;
                    if (Convert.ToInt64(temp) != 0)
                    {
                        amount = Convert.ToInt64(temp);
                    }

                    // Uses the same rank-ordered search for a non-full pass as AddRock, so AddRock
                    // later picks the same pass.
                    int i = 0;
                    int Empty = -1;
                    while (Empty < 0 && i < LocationdataForSilo.NumberOfPasses)
                    {
                        int j = 0;
                        while (j < LocationdataForSilo.NumberOfPasses && Empty < 0)
                        {
                            if (LocationdataForSilo.FillOrder[j] == i)
                            {
                                if (CurrentAmount[j] == null || LocationData.UnlimitedCapacity || (CurrentAmount[j].Amount < LocationData.MaximumCapacityKilo))
                                {
                                    Empty = j;
                                }
                            }
                            j++;
                        }

                        i++;
                    }

                    // An amount is computed only when there is a pass or a buffer that could take
                    // it.
                    if (Empty >= 0 || ExtraBufferLocation != null)
                    {
                        //Check if the fillrate needs to be recalculated
                        if (time >= NextFillRateRecalculation)
                        {
                            FillAmount = DistributionStatus.GetNextValue(LocationdataForSilo.FillRateInKilosPerHour, Guid.Empty);
                            NextFillRateRecalculation = time + 3600;
                        }
                        if (amount == 0)
                        {
                            //Check if now is a campaign period of time - if it is, set new amount and save normal amount - 
                            //to continue producing at a slower rate afterwards
                            if (LocationdataForSilo.TopFillRateDurationSeconds > 0 && time >= NextTopFillTime)
                            {

                                // Once a campaign is over, the next start is pushed past now by
                                // repeated exponential draws. The excess is then spread over 75%
                                // of the fill intervals until that start, plus one, capped at 120.
                                // For example, 100 intervals give 76 turns, so an excess of 7600
                                // is repaid at 100 per turn. The +1 keeps the divisor at 1 or
                                // more.
                                if (time > (NextTopFillTime + LocationdataForSilo.TopFillRateDurationSeconds))
                                {
                                    //Calculate next campaign
                                    if (LocationdataForSilo.AverageTimeBetweenTopFill == 0)
                                        NextTopFillTime = double.MaxValue;
                                    else
                                    {
                                        while (NextTopFillTime <= time)
                                            NextTopFillTime += Simulator.GlobalDistribution.Exponential(LocationdataForSilo.AverageTimeBetweenTopFill);

                                        int Periods = (int)((NextTopFillTime - Simulator.Instance.CurrentSimulationTime) / LocationdataForSilo.ProductionIntervalInSeconds);
                                        Periods = (int)(Periods * 0.75);
                                        if (Periods > 120)
                                            Periods = 120;
                                        else
                                            Periods++;
                                        ExtraAmountPerTurn = ExtraAmountFilled / Periods;
                                        if (ExtraAmountPerTurn < 0)
                                            ExtraAmountPerTurn = 0;
                                    }
                                }
                                else
                                {
                                    // During a campaign, the top rate replaces the drawn rate for
                                    // this interval.
                                    amount = (LocationdataForSilo.TopFillrate * (LocationdataForSilo.ProductionIntervalInSeconds / 3600d));
                                }
                            }
                            if (amount == 0)
                            {
                                //Calculate the new amount to fill in kilo
                                amount = FillAmount * (LocationdataForSilo.ProductionIntervalInSeconds / 3600d);
                                // Repayment lowers the normal amount. With an excess of 500 and
                                // 100 per turn, 1000 becomes 900 and the excess becomes 400. When
                                // the per-turn part is larger than the remaining excess, the whole
                                // remainder is repaid at once.
                                if (ExtraAmountFilled != 0 && LocationdataForSilo.MaintainAverageProduction)
                                {
                                    if (ExtraAmountPerTurn > ExtraAmountFilled)
                                    {
                                        amount -= ExtraAmountFilled;
                                        ExtraAmountFilled = 0;
                                        if (amount < 0)
                                            amount = 0;
                                    }
                                    else
                                    {
                                        amount -= ExtraAmountPerTurn;
                                        // If the repayment would push the amount below zero, the
                                        // uncovered part is added back to the excess, so it is
                                        // still owed.
                                        if (amount < 0)
                                        {
                                            ExtraAmountFilled -= amount;
                                            amount = 0;
                                        }
                                        ExtraAmountFilled -= ExtraAmountPerTurn;
                                    }

                                }
                            }
                            else
                            {
                                // The campaign excess is the top amount minus the normal amount
                                // for the interval. For example, 12000 and 6000 kg per hour over
                                // 600 seconds add 1000.
                                ExtraAmountFilled += amount - FillAmount * (LocationdataForSilo.ProductionIntervalInSeconds / 3600d);
                                if (ExtraAmountFilled < 0)
                                    ExtraAmountFilled = 0;
                            }
                        }
                    }

                    if (Empty >= 0)
                    {
                        RockInfo rock = null;
                        // Putting rock into a pass ends the all-full period. AddRock starts it
                        // again if every pass is at capacity afterwards.
                        if (StartTimeTotalFull >= 0)
                        {
                            StatisticsTotalFullTime += Simulator.Instance.CurrentSimulationTime - StartTimeTotalFull;
                            StartTimeTotalFull = -1;
                        }

                        if (RockToProduce == null)
                        {
                            rock = new RockInfo(RockTypeEnum.Ore, 100);
                            rock.Amount = (long)amount;
                            AddRock(rock, 1);
                        }
                        else
                        {
                            rock = new RockInfo(RockToProduce.RockType, RockToProduce.FillFactors, RockToProduce.RockSubType, (long)amount);
                            AddRock(rock, 1);
                        }

                        // Owed automatic-empty kilos are taken at once from the pass just filled,
                        // at most the amount filled. For example, with 1500 owed and a fill of
                        // 1000, 1000 is fetched and 500 stays owed.
                        if (AutoAmountLeft > 0)
                        {
                            if (AutoAmountLeft > (double)amount)
                            {
                                FetchAutoAmount((long)amount, Empty);
                                AutoAmountLeft = AutoAmountLeft - amount;
                                CurrentAutoAmount += (long)amount;
                            }
                            else
                            {
                                FetchAutoAmount((long)AutoAmountLeft, Empty);
                                CurrentAutoAmount += (long)AutoAmountLeft;
                                AutoAmountLeft = 0;
                            }
                        }
                        if (currentActivityStatus != null && currentActivityStatus.ActivityFinished)
                        {
                            currentWorkCyclesDone++;
                            CurrentActivityStatus.ResetBetweenRounds(false);
                        }
                    }
                    else if (ExtraBufferLocation != null && ExtraBufferLocation.FreeAmount > 0)
                    {

                        if (StartTimeTotalFull >= 0)
                        {
                            StatisticsTotalFullTime += Simulator.Instance.CurrentSimulationTime - StartTimeTotalFull;
                            StartTimeTotalFull = -1;
                        }
                        for (i = 0; i < LocationdataForSilo.NumberOfPasses; i++)
                        {
                            if (StartTimeFull[i] >= 0)
                            {
                                StatisticsFullTime[i] += Simulator.Instance.CurrentSimulationTime - StartTimeFull[i];
                                StartTimeFull[i] = -1;
                            }
                        }
                        RockInfo ExtraRock = null;
                        if (RockToProduce == null)
                        {
                            ExtraRock = new RockInfo(RockTypeEnum.Ore, 100);
                            ExtraRock.Amount = (long)amount;
                            ExtraBufferLocation.AddRock(ExtraRock, 1);
                        }
                        else
                        {
                            ExtraRock = new RockInfo(RockToProduce.RockType, RockToProduce.FillFactors, RockToProduce.RockSubType, (long)amount);
                            ExtraBufferLocation.AddRock(ExtraRock, 1);
                        }
                        if (ExtraBufferLocation.FreeAmount <= 0.0)
                        {
                            StartTimeTotalFull = Simulator.Instance.CurrentSimulationTime;
                            for (i = 0; i < LocationdataForSilo.NumberOfPasses; i++)
                            {
                                StartTimeFull[i] = StartTimeTotalFull;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                // While the failure generator reports Broken, no next fill is scheduled here.
                if (mtbf == null || !mtbf.Broken)
                {
                    double NextTime = LocationdataForSilo.ProductionIntervalInSeconds;
                    if (!LocationdataForSilo.AlwaysProduce)
                    {
                        //Calculate when next Production date is
                        var date = Simulator.Instance.CurrentSimulationDate;
                        // Outside the produce window, the next fill waits until the window's next
                        // start. A wait under one second falls back to the normal interval.
                        if (!IsWithinStartAndEndDates(date, LocationdataForSilo.ProduceDates[0], LocationdataForSilo.ProduceDates[1]))
                        {
                            if ((date.Month > LocationdataForSilo.ProduceDates[0].Month || (date.Month == LocationdataForSilo.ProduceDates[0].Month && date.Day >= LocationdataForSilo.ProduceDates[0].Day)))
                                NextEndDate = new DateTime(date.Year + 1, LocationdataForSilo.ProduceDates[0].Month, LocationdataForSilo.ProduceDates[0].Day);
                            else
                                NextEndDate = new DateTime(date.Year, LocationdataForSilo.ProduceDates[0].Month, LocationdataForSilo.ProduceDates[0].Day);
                            NextTime = (NextEndDate - date).TotalSeconds;
                            if (NextTime < 1)
                                NextTime = LocationdataForSilo.ProductionIntervalInSeconds;
                        }
                    }
                    // Body's direct call creates the timer; later runs restart it with the new
                    // time.
                    if (Wait4Fill != null)
                    {
                        Wait4Fill.Time = NextTime;
                        Wait4Fill.DoAgain();
                    }
                    else
                    {
                        Wait4Fill = new WaitPauseObject(NextTime, 0, Fill);
                        Wait4Fill.Activate();
                    }
                }

            }

        }

        /// <summary>
        /// On a failure, the fill timer is paused while the failure generator handles the repair
        /// and starts a new failure period, then the timer is resumed. If it has no pending run,
        /// for example because Fill skipped rescheduling while Broken, DoAgain restarts it.
        /// </summary>
        private void Failure(bool failure, AvailabilitySourceEnum source)
        {
            if (failure)
            {
                Wait4Fill.Pause();
                mtbf.Start2Repair(mtbf);
                mtbf.NewMTBFPeriod();
                Wait4Fill.Continue();
                if (Wait4Fill.Waiting4NewRun)
                {
                    Wait4Fill.DoAgain();
                }
            }
        }

        /// <summary>
        /// Draws the kilos through FetchAmount like a normal haul, then subtracts them from the
        /// hauled statistics of the same alternative, so automatic emptying is not counted as
        /// transport.
        /// </summary>
        private void FetchAutoAmount(long amount, int spot)
        {
            var prevAlternative = CurrentActivityStatus.LTStatus.TransportAlternative;
            var fetched = FetchAmount(amount, spot, -1, (RockTypeEnum)(-1));
            if (prevAlternative >= 0)
                StatisticTotalHauledKilos[prevAlternative, (int)fetched.RockType] -= amount;
        }

        /// <summary>
        /// Moves start and end into the year of date. A window that wraps past the year end is
        /// swapped and the result inverted. For example, with a window of Nov 1 to Mar 1, Dec 15
        /// falls outside Mar 1 to Nov 1 and so returns true. The end date itself counts as outside.
        /// </summary>
        private bool IsWithinStartAndEndDates(DateTime date, DateTime start, DateTime end)
        {
            start = start.AddYears(date.Year - start.Year);
            end = end.AddYears(date.Year - end.Year);
            bool swap = false;
            if (start > end)
            {
                DateTime temptime = start;
                start = end;
                end = temptime;
                swap = true;
            }
            if (date >= start && date < end)
                return !swap;
            else
                return swap;
        }

        /// <summary>
        /// Runs once per automatic-empty interval. One uniform draw from 0 to 100 is compared with
        /// the chance of every entry active on the current date, and only while transport is
        /// allowed.
        /// </summary>
        private void AutomaticEmpty(WaitPauseObject obj, object temp)
        {
            if (!StopProduce)
            {
                double Chance = Simulator.GlobalDistribution.Uniform(0, 100);
                double DecreaseHold = 0;

                DateTime date = Simulator.Instance.CurrentSimulationDate;
                if (LocationdataForSilo.AlwaysTransport || IsWithinStartAndEndDates(date, LocationdataForSilo.TransportDates[0], LocationdataForSilo.TransportDates[1]))
                {
                    //Det är tid för att transportera
                    AutomaticEmptyObject AutoObject = null;
                    for (int i = 0; i < LocationdataForSilo.AutomaticEmptyList.Count; i++)
                    {
                        AutoObject = LocationdataForSilo.AutomaticEmptyList[i];
                        if (AutoObject.IsActive(date))
                        {
                            if (Chance <= AutoObject.ChansToAutomaticEmpty)
                            {
                                long DoneEmptyingAmount = 0;
                                // Waits in 100-second steps until no master vehicle is working.
                                // The waited seconds are handed to the timer through
                                // DecreaseTimeOnce.
                                while (CurrentActivityStatus.MasterVehiclesWorking > 0)
                                {
                                    obj.Hold(100);
                                    DecreaseHold += 100;

                                }
                                DoneEmptyingAmount = 0;
                                //Start the the next possible location
                                for (int j = 0; DoneEmptyingAmount < AutoObject.AutomaticEmptyAmountInKilos && j < LocationdataForSilo.NumberOfPasses; j++)
                                {
                                    if (CurrentAmount[j] != null && CurrentAmount[j].Amount > 0)
                                    {
                                        if (CurrentAmount[j].Amount <= AutoObject.AutomaticEmptyAmountInKilos)
                                        {
                                            DoneEmptyingAmount += (long)CurrentAmount[j].Amount;
                                        }
                                        else
                                            DoneEmptyingAmount = (long)AutoObject.AutomaticEmptyAmountInKilos;
                                        // The fetch is wrapped in an activity start and finish so
                                        // it runs as one cycle. The hauled kilos are then removed
                                        // from the statistics, as in FetchAutoAmount.
                                        BeginActivity(false, Guid.Empty);
                                        var prevAlternative = currentActivityStatus.LTStatus.TransportAlternative;
                                        var dummy = FetchAmount(DoneEmptyingAmount, j, -1, (RockTypeEnum)(-1));
                                        ActivityDone(obj, false, Guid.Empty, false, ActivityCycleStatus.CurrentStatus);
                                        if (prevAlternative >= 0)
                                            StatisticTotalHauledKilos[prevAlternative, (int)dummy.RockType] -= DoneEmptyingAmount;
                                        CurrentAutoAmount += DoneEmptyingAmount;

                                        break;
                                    }
                                }
                                // When the pass held less than the entry's amount, the rest is
                                // owed through AutoAmountLeft, but only if
                                // MustCompleteAutomaticEmpty is set. For example, 3000 taken of
                                // 5000 leaves 2000 for later fills.
                                if (LocationdataForSilo.MustCompleteAutomaticEmpty && DoneEmptyingAmount < AutoObject.AutomaticEmptyAmountInKilos)
                                {
                                    AutoAmountLeft += AutoObject.AutomaticEmptyAmountInKilos - DoneEmptyingAmount;
                                }
                            }
                        }
                    }
                }

                Wait4AutomaticEmpty.DecreaseTimeOnce = DecreaseHold;

            }
            // The timer is restarted even while StopProduce is set.
            Wait4AutomaticEmpty.DoAgain();
        }

        /// <summary>
        /// Raises TimePrio linearly toward MaxDatePriority as the end of the transport window
        /// approaches. Outside the window it sets TimePrio to 0 without recalculating Priority.
        /// </summary>
        private void UpdateTimePriority(object temp)
        {
            if (!LocationdataForSilo.AlwaysTransport)
            {
                DateTime DateNow = Simulator.Instance.CurrentSimulationDate;
                if (IsWithinStartAndEndDates(DateNow, LocationdataForSilo.TransportDates[0], LocationdataForSilo.TransportDates[1]))
                {
                    // Places the window around now: an end date already passed moves a year ahead,
                    // and a start date after the end moves a year back.
                    DateTime StartDate = new DateTime(DateNow.Year, LocationdataForSilo.TransportDates[0].Month, LocationdataForSilo.TransportDates[0].Day);
                    DateTime EndDate = new DateTime(DateNow.Year, LocationdataForSilo.TransportDates[1].Month, LocationdataForSilo.TransportDates[1].Day);
                    if (EndDate < DateNow)
                        EndDate = EndDate.AddMonths(12);

                    if (StartDate > EndDate)
                        StartDate = StartDate.AddMonths(-12);


                    TimeSpan TransportPeriod = EndDate - StartDate;
                    TimeSpan TimeLeft = EndDate - DateNow;
                    // For example, with a 100-day window, 21 days left and a MaxDatePriority of
                    // 50: (21 - 1) / 100 = 0.2, so TimePrio = 50 - 10 = 40. With one day left it
                    // reaches the full 50.
                    TimePrio = (TimeLeft.TotalDays - 1) / TransportPeriod.TotalDays;

                    TimePrio = LocationdataForSilo.MaxDatePriority - LocationdataForSilo.MaxDatePriority * TimePrio;
                    CalculatePriority();

                }
                else
                {
                    TimePrio = 0;
                }

                Wait4UpdateTimePriority.DoAgain();
            }
        }

        /// <summary>
        /// Body starts the timer with 1, and each case stores the next value in StatusObject before
        /// DoAgain. The integer of obj picks the case, so the cases chain through those values. A
        /// value that matches no case does not call DoAgain, and the chain stops.
        /// </summary>
        private void BreakStart(object obj)
        {
            int Temp = Convert.ToInt32(obj);
            switch (Temp)
            {
                case 1: //Behovs underhåll 2 veckor på MK3
                    StopProduce = true;

                    Wait4Break.Time = 14 * 24 * 3600d; //2 veckor
                    Wait4Break.StatusObject = StatusFlagsMine.LongMaintenance;
                    Wait4Break.DoAgain();
                    break;
                case 2: //Behov NFU inspektion av stålkonst - 30 dagar på MK3
                    StopProduce = false;
                    Wait4Break.Time = 30 * 24 * 3600d; //1 månad
                    if (Name == "MK3")
                        Wait4Break.StatusObject = StatusFlagsMine.NfuInspection;
                    else
                        Wait4Break.StatusObject = StatusFlagsMine.HaulInspection;
                    Wait4Break.DoAgain();
                    break;
                case 3: //Behovs underhåll på MK3 - 5 dagar
                    StopProduce = true;

                    Wait4Break.Time = 5 * 24 * 3600d;
                    Wait4Break.StatusObject = StatusFlagsMine.Maintenance;
                    Wait4Break.DoAgain();
                    break;
                case 4: //Behov underhåll på MK3 - 2 dagar
                    StopProduce = true;
                    Wait4Break.Time = 2 * 24 * 3600d; //2 dagar
                    Wait4Break.StatusObject = StatusFlagsMine.ShortMaintenance;
                    Wait4Break.DoAgain();
                    break;
                // Cases 5 to 7 keep production running for 316, 319 or 351 days before the next
                // step.
                case 5:
                    StopProduce = false;
                    Wait4Break.Time = 316 * 24 * 3600d;
                    Wait4Break.StatusObject = StatusFlags.MovingAvail;
                    Wait4Break.DoAgain();
                    break;
                case 6:
                    StopProduce = false;
                    Wait4Break.Time = 319 * 24 * 3600d;
                    Wait4Break.StatusObject = StatusFlags.MovingAvail;
                    Wait4Break.DoAgain();
                    break;
                case 7:
                    StopProduce = false;
                    Wait4Break.Time = 351 * 24 * 3600d;
                    Wait4Break.StatusObject = StatusFlags.MovingAvail;
                    Wait4Break.DoAgain();
                    break;
            }
        }

        /// <summary>
        /// The available-capacity figure is the filled fraction over all passes. For example, a
        /// capacity of 10000, 2 passes and 5000 free give (20000 - 5000) / 20000 = 0.75, capped at
        /// 1. Unlimited capacity records 0.
        /// </summary>
        public void NewLoadingTransportStatisticPeriod()
        {
            double dAvailable = 0;
            if (!LocationData.UnlimitedCapacity)
            {
                var freeCapacity = FreeAmount;
                dAvailable = LocationData.MaximumCapacityKilo;
                dAvailable *= LocationdataForSilo.NumberOfPasses;
                dAvailable = (dAvailable - freeCapacity) / dAvailable;
                if (dAvailable > 1)
                    dAvailable = 1;
            }
            lTStatistic.Add(LTStatisticSettings.StatTypeEnum.LoadedKilo, Guid.Empty, TotalAmount);
            lTStatistic.Add(LTStatisticSettings.StatTypeEnum.AvailableCapacityNorm, Guid.Empty, dAvailable);
        }

        #endregion Private classmethods
    }
}
