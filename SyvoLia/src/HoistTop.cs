/*
 * Models a hoist top location that repeatedly lifts rock from linked hoist load points and passes
 * it on. Body waits for the available date, dependent start objects and layout availability, then
 * registers with the station controller. It then alternates between two states: Available, where
 * it picks the first suitable load point once enough space remains, and Active, where it holds for
 * the trip down, loads one basket, holds for the trip up and adds the rock. AddRock either pipes
 * rock straight to its destination or runs the controller chain SetNextControllerState,
 * SetNextState and DoControllerWorkLoop. That chain offers the location to the works list or halts
 * it. Load points are kept as IDs until InitLocation resolves them through the layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{
    public class HoistTop : MineLocation, IorderListClient
    {
        public enum EventTypeOrderEnum { Hoist = 0, LoadingTransport = 1 };

        /// <summary>
        /// Not reassigned in this class, so ShallControllerHandleOrder returns true.
        /// </summary>
        EventTypeOrderEnum EventTypeOrder = EventTypeOrderEnum.LoadingTransport;
        /// <summary>
        /// Body waits on this list while no load point qualifies; RockAvailableAtAutofillLocation
        /// orders it to wake Body.
        /// </summary>
        COrderList olHoist = new COrderList();

        HoistLocationData LocationDataForHoistTopLocation;
        List<HoistLoadPoint> LoadPoints = new List<HoistLoadPoint>();
        /// <summary>
        /// Null when the constructor got no load point list; InitLocation then keeps the empty
        /// LoadPoints.
        /// </summary>
        List<Guid> LoadPointIdList; //used when reading layout from file.
        RockInfo RockSecondary;

        public HoistTop(LocationData locationData, List<HoistLocationData> hoistLoadPoints)
            : base(LocationTypeEnum.Hoist, locationData,false)
        {
            // locationData must be a HoistLocationData; any other type throws InvalidCastException
            // here.
            LocationDataForHoistTopLocation = (HoistLocationData)locationData;

            if (hoistLoadPoints != null)
            {
                LoadPointIdList = new List<Guid>();
                for (int i = 0; i < hoistLoadPoints.Count; i++)
                    LoadPointIdList.Add(hoistLoadPoints[i].ID);
            }
        }

        public override void Body()
        {
            InitLocation();

            availableToRecieveRock = false;

            // A future available date delays the whole process by the difference in seconds.
            if (AvailableDate > Simulator.Instance.CurrentSimulationDate)
            {
                TimeSpan ts = AvailableDate - Simulator.Instance.CurrentSimulationDate;
                Hold(ts.TotalSeconds);
            }

            // Waits on olLogic until every dependent master object has finished its
            // simulation-start link action; a null collection skips the wait.
            while (DependentMasterObjects!=null&& !DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.SimulationStart))
            {
                olLogic.Wait(this);
            }

            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            // Loops on olLogic until AvailableInLayout turns true.
            while (!AvailableInLayout)
                olLogic.Wait(this);
            TheController = Simulator.Instance.StationControllerObject;
            Simulator.Instance.StationControllerObject.AddLocation(this);

            InternalMode = InternalModeEnum.Free;
            HoistLoadPoint loc=null;
            RockTypeEnum desiredRockType = RockTypeEnum.CleanRock;
            RockInfo rock = new RockInfo(LocationDataForHoistTopLocation.MainRockType, 100);

            while (!Terminated)
            {
                switch (LocationState2)
                {
                    case LocationStateEnum2.Available:
                        // Requires free space for the allowed overfill share of one basket; e.g. a
                        // 10000 basket at 50% allows picking a load point once FreeAmount is at
                        // least 5000.
                        if (FreeAmount >= LocationDataForHoistTopLocation.HoistTopConfig.AllowOverfillWithXPercentageOfHoist * LocationDataForHoistTopLocation.HoistTopConfig.HoistBasketCapacity / 100)
                            loc = GetWorkLocation(desiredRockType);
                        else
                            loc = null;

                        // With no load point the process parks on olHoist until ordered; loc is
                        // kept for the Active state.
                        if (loc != null)
                            ChangeState(LocationStateEnum2.Active);
                        else
                            olHoist.Wait(this);
                        break;
                    case LocationStateEnum2.Active:
                        RockTypeEnum rockType = RockTypeEnum.CleanRock;
                        double distance = loc.LocationDataForHoistLoadpoint.HoistLoadConfig.DistanceToTopLocation;
                        // One-way trip time is distance over hoist speed; e.g. 500 at 5 per second
                        // holds 100 seconds down and 100 up.
                        double lastHoistTime = distance/LocationDataForHoistTopLocation.HoistTopConfig.HoistSpeed;
                        Hold(lastHoistTime);
                        // Takes one basket between the two trips, always requesting clean rock
                        // regardless of the load point.
                        RockInfo rockToAdd=loc.LoadRock(rockType,LocationDataForHoistTopLocation.HoistTopConfig.HoistBasketCapacity);
                        Hold(lastHoistTime);
                        // AddRock runs the destination logic before the state returns to
                        // Available.
                        AddRock(rockToAdd,1);
                        ChangeState(LocationStateEnum2.Available);
                        break;
                    default:
                        break;
                }
            }
            Cancel();
        }

        public override void RockAvailableAtAutofillLocation(MineLocation loc)
        {
            // Only wakes Body when it is idle, waiting for a load point.
            if (LocationState2 == LocationStateEnum2.Available)
                olHoist.Order(); 
        }

        public override void AddRock(RockInfo rock,byte updateStatistics)
        {
            base.AddRock(rock, updateStatistics);

            int defaultTransportAlternative;
            // The main rock type follows the current loading transport alternative; any other rock
            // type uses alternative 0.
            if (rock.RockType == LocationDataForHoistTopLocation.MainRockType)
                defaultTransportAlternative = currentActivityStatus.CurrentLoadingTransportInfo.Alternative;
            else
                defaultTransportAlternative = 0;

            TransportMethodEnum method = LocationDataForHoistTopLocation.HoistTopConfig.LoadingAndTransportActivity.LTInfo[defaultTransportAlternative, rock.RockType].TransportMethod;
            
            // Pipe transport moves rock straight to the destination for its rock type without
            // going through the controller.
            if (method == TransportMethodEnum.PipeTransport)
            {
                TransferRockDirectlyToDestination(rock, TransportDestinationPerRockType[rock.RockType].TransportDestination);
            }
            else
                SetNextControllerState();
        }
        public override RockInfo FetchAmount(long amount, int spot, int transportAlternative, RockTypeEnum rockType)
        {
            // RockSecondary is cleared when a request for a secondary type covers its whole
            // amount; the returned rock always comes from the base FetchAmount.
            if (RockSecondary != null && rockType != RockTypeEnum.AllRocks && rockType != LocationDataForHoistTopLocation.MainRockType)
            {
                RockInfo values = RockSecondary.Clone();

                if (values.Amount > amount)
                    values.Amount = amount;
                else
                    RockSecondary = null;
            }

            return base.FetchAmount(amount, spot, transportAlternative, rockType);
        }
        public override void DestinationHasBecomeUnAvailable(MineLocation loc)
        {
            base.DestinationHasBecomeUnAvailable(loc);
        }

        public override void NewDestinationHasBecomeAvailable(MineLocation loc, bool newPath)
        {
            base.NewDestinationHasBecomeAvailable(loc, newPath);
        }

        public override void DestLocationChangedStatus(MineLocation loc)
        {
            base.DestLocationChangedStatus(loc);
        }

        public override bool SetNextControllerState()
        {
            switch (ControllerState)
            {
                case LocationControllerStateEnum.None:
                    // The first call creates the controller order list and activity cycle, then
                    // evaluates the state.
                    olLogic = new OrderListController(this);
                    SetControllerStateAvailable();
                    SetNextState();
                    break;
                case LocationControllerStateEnum.NotAvailable:
                    // Leaves NotAvailable only once the layout allows the location again.
                    if (AvailableInLayout)
                    {
                        SetControllerStateAvailable();
                        return SetNextState();
                    }
                    return false;
                case LocationControllerStateEnum.DestinationFull:
                    return SetNextState();
                case LocationControllerStateEnum.Empty:
                    return SetNextState();
                case LocationControllerStateEnum.NoDestination:
                    return SetNextState();
                case LocationControllerStateEnum.Free:
                    if (BoulderStatus != null)
                    {
                        // A boulder that must be fixed now skips the work check.
                        if (BoulderStatus.HasBoulder && BoulderStatus.ShallFixBoulderNow)
                        {
                            return SetNextState();
                        }
                    }

                    // Work starts when the activity is not a production drill without a
                    // destination and does not need several vehicles; otherwise the location is
                    // marked not available for work.
                    if ((currentActivityStatus.TheActivity.Type != ActivityTypeEnum.ProductionDrill || TransportDestination != null) && currentActivityStatus.GetVehiclesNeededAsEnum(currentActivityStatus.CurrentPhase) != ActivityStatus.AmountEnum.Several)
                    {
                        InternalMode = InternalModeEnum.Work;
                        if (!currentActivityStatus.PhaseDone)
                        {
                            ControllerState = LocationControllerStateEnum.Work;
                            return false;
                        }
                    }
                    else
                        InternalMode = InternalModeEnum.NotAvail;

                    // A production drill with no destination is taken off the works list before
                    // the state is re-evaluated.
                    if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.ProductionDrill && TransportDestination == null)
                        Simulator.Instance.Works.RemoveLocation(this, null);

                    return SetNextState();
                case LocationControllerStateEnum.Work:
                    if (currentActivityStatus.TheActivity.Type == ActivityTypeEnum.ProductionDrill && TransportDestination == null)
                        Simulator.Instance.Works.RemoveLocation(this, null);
                    return SetNextState();
            }
            return false;
        }

        protected override bool InitLocation()
        {
            bool val = base.InitLocation();
            if (val)
            {
                // LoadPoints is rebuilt from the IDs through the layout; the cast throws if an ID
                // resolves to another non-null location type.
                if (LoadPointIdList != null)
                {
                    LoadPoints = new List<HoistLoadPoint>();
                    for (int i = 0; i < LoadPointIdList.Count; i++)
                    {
                        LoadPoints.Add((HoistLoadPoint)Simulator.Instance.Layout.FindLocation(LoadPointIdList[i]));
                    }
                }

                // Destinations are kept per rock type, so each rock type can go to its own
                // destination.
                MultipleTransportDestinationsAllowed = true;
                TransportDestinationPerRockType = new TransportDataPerRockType();
            }
            return val;
        }

        HoistLoadPoint GetWorkLocation(RockTypeEnum rockType)
        {
            // Returns the first load point in list order that is available in the layout, offers
            // the requested rock type or any rock, and holds at least one full basket.
            for (int i = 0; i < LoadPoints.Count; i++)
            {
                if (LoadPoints[i].AvailableInLayout)
                    if (LoadPoints[i].RockTypeAvailableForLoading == RockTypeEnum.AnyRock || LoadPoints[i].RockTypeAvailableForLoading == rockType)
                        if (LoadPoints[i].TotalAmountPossible >= LocationDataForHoistTopLocation.HoistTopConfig.HoistBasketCapacity)
                            return LoadPoints[i];

            }
            return null;
        }

        protected override bool SetNextState()
        {
            MineLayout ml = Simulator.Instance.Layout;
            // Finishing a phase while transporting counts one work cycle and resets the activity
            // for the next round.
            if (State == LocationStateEnum.TransportingFrom && currentActivityStatus.PhaseDone)
            {
                currentWorkCyclesDone++;
                currentActivityStatus.ResetBetweenRounds(false);
            }
  

            // Checks run in priority order: planned unavailability, unlimited destination, loading
            // finished while dumping, no destination; each one halts and returns false before any
            // work is considered.
            if (PlannedNonAvailablePeriodOngoing)
            {
                if (InternalMode == InternalModeEnum.Free || InternalMode == InternalModeEnum.Work)
                    ml.DestLocationBecomeUnavailable(this);
                InternalMode = InternalModeEnum.NotAvail;
                Simulator.Instance.Works.RemoveLocation(this, null);
                ControllerState = LocationControllerStateEnum.NotAvailable;
                return false;
            }
            if (TransportDestination != null && TransportDestination.UnlimitedAmount)
            {
                InternalMode = InternalModeEnum.LoadingHalted;
                Simulator.Instance.Works.RemoveLocation(this, null);
                ControllerState = LocationControllerStateEnum.DestinationFull;
                return false;
            }
            if (State == LocationStateEnum.Dumping && currentActivityStatus.CanLoadingAndTransportFinishNow(false))
            {
                InternalMode = InternalModeEnum.LoadingHalted;
                Simulator.Instance.Works.RemoveLocation(this, null);
                ControllerState = LocationControllerStateEnum.Empty;
                return false;
            }
            if (TransportDestination == null)
            {
                InternalMode = InternalModeEnum.LoadingHalted;
                ControllerState = LocationControllerStateEnum.NoDestination;
                return false;
            }
            return DoControllerWorkLoop();
        }

        protected bool DoControllerWorkLoop()
        {
            if (!currentActivityStatus.PhaseDone)
            {
                // When vehicles are needed, the location is offered to the works list and the
                // result of that registration is returned.
                if (currentActivityStatus.GetVehiclesNeededAsNumber(currentActivityStatus.CurrentPhase) != 0)
                {
                    if (LocationDataForHoistTopLocation.AllowLoadingFromThis)
                    {
                        InternalMode = InternalModeEnum.Free;
                        ControllerState = LocationControllerStateEnum.Free;
                        return Simulator.Instance.Works.AddLocation(this, null, currentWorkCyclesDone, true, false, false);
                    }
                }
                else
                {
                    // With no vehicles needed, the work is carried out here through another
                    // process.
                    if (LocationDataForHoistTopLocation.AllowLoadingFromThis)
                    {
                        InternalMode = InternalModeEnum.Work;
                        long amount;
                        RockInfo rock;
                        switch (currentActivityStatus.TheActivity.Type)
                        {
                            case ActivityTypeEnum.ProductionDrill:
                                // For production drilling the first rock entry is moved at once,
                                // capped at the destination's free amount when that is positive;
                                // e.g. 8000 of rock with 5000 free moves 5000.
                                if (ActivityCycleStatus.TransportDestinationNeeded && TransportDestination != null && !TransportDestination.UnlimitedAmount)
                                {
                                    rock = RockData.RockInfoList[0].Clone();

                                    amount = rock.Amount;
                                    if (TransportDestination.FreeAmount > 0 && rock.Amount > TransportDestination.FreeAmount)
                                        amount = (long)TransportDestination.FreeAmount;
                                    rock.Amount = amount;
                                    FetchAmount(amount, -1, currentActivityStatus.CurrentTransportAlternative, rock.RockType);
                                    TransportDestination.AddRock(rock, 1);
                                }
                                break;
                        }
                        PerformActivityWithOtherProcess(this, -1, Guid.Empty, true);
                    }
                }
            }
            // Every path except registration with the works list returns false.
            return false;
        }

        void SetControllerStateAvailable()
        {
            // Built only once; later calls keep the existing activity cycle.
            if (ActivityCycleStatus == null)
            {
                State = LocationStateEnum.Dumping;
                ActivityCycleStatus = new ActivityCycleStatus(LocationDataForHoistTopLocation.HoistTopConfig.LoadingAndTransportActivity, AllowTransportAlways, LoadingTransportLockModeEnum.Traditional);
                // One work-list flag per activity in the cycle.
                InWorkList = new byte[ActivityCycleStatus.Count];
                CurrentActivityStatus = ActivityCycleStatus.CurrentStatus;
            }

        }

        public override bool AnymoreWork
        {
            //We dont have a LHD available at the moment, but maybe one is coming.
            get { return true; }
        }

        public override double FreeAmount
        {
            get
            {
                // Unlimited capacity reports Double.MaxValue, so the overfill check in Body always
                // passes.
                if (LocationData.UnlimitedCapacity)
                    return System.Double.MaxValue;

                return LocationDataForHoistTopLocation.MaximumCapacityKilo - TotalAmount;
            }
        }

        public bool ShallControllerHandleOrder
        {
            get
            {
                return EventTypeOrder == EventTypeOrderEnum.LoadingTransport;
            }
        }
    }
}
