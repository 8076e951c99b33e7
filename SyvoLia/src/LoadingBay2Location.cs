/*
 * Models a loading bay that fills only against outstanding rock requests. Requests arrive either
 * from a production plan process through the RequestNew callback or from a daily WaitPauseObject
 * timer that calls ShallUnload at requestTime seconds into the day. ShallUnload sets EmptyAmount
 * to the capacity and orders olLogic; Body then runs work loops until EmptyAmount is no longer
 * positive, tops the requests up from FreeAmount in their percent shares and halts on olLogic
 * again. AddRock counts deliveries down against RequestedRock and CanRecieveRock answers
 * transporters from the same array, which both read without a null check, so AddRequestRock must
 * be called first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses;
using SimCore;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A Loading bay 2 location
    /// </summary>
    public class LoadingBay2Location : LoadingBayLocation
    {
        /// <summary>
        /// Use the rock schedule
        /// </summary>
        public bool UseRequestSchedule;

        /// <summary>
        /// Data for this location
        /// </summary>
        private LoadingBay2LocationData LocationDataForLoadingBay2;

        /// <summary>
        /// Process to use schedule
        /// </summary>
        private ProductionPlanProcess RequestScheduleProcess;

        /// <summary>
        /// Information about the request that has been made
        /// </summary>
        private RequestRockInfo[] RequestedRock;

        /// <summary>
        /// Process to task if no schedule is used
        /// </summary>
        private WaitPauseObject Request2Fill;

        /// <summary>
        /// Time when schould one request to be made
        /// </summary>
        private double requestTime;

        /// <summary>
        /// Empty location amount
        /// </summary>
        private long EmptyAmount;

        /// <summary>
        /// A list of the requested rock
        /// </summary>
        private RockProfileInfoList RequestList;   // List with request profiles

        /// <summary>
        /// Easy access to rock info without having to know percentage
        /// </summary>
        private RockInfo[] RequestEasyList;

        /// <summary>
        /// Throws InvalidCastException unless locationData is a LoadingBay2LocationData; an
        /// existing wait-time statistics list is cleared rather than replaced.
        /// </summary>
        public LoadingBay2Location(LocationData locationData)
            : base(locationData)
        {
            LocationDataForLoadingBay2 = (LoadingBay2LocationData)locationData;
            if (statisticWaitTimesForActivities == null)
            {
                statisticWaitTimesForActivities = new InfoList();
            }
            else
            {
                statisticWaitTimesForActivities.Clear();
            }
        }

        public override void Body()
        {
            // Tell we have been init!
            this.InitLocation();

            InternalMode = InternalModeEnum.NotAvail;

            // Check if we are available
            AvailableInLayout = Simulator.Instance.Layout.CanLocationBeAvailable(this);
            // A location the layout cannot make available parks on olLogic here before the
            // startup-dependency wait below.
            if (!AvailableInLayout)
            {
                olLogic.Wait(this);
            }

            // Keeps waiting until every dependent master object has finished its StartUp action; a
            // null DependentMasterObjects skips the wait entirely.
            while ((DependentMasterObjects != null) && (!DependentMasterObjects.IsAllDoneForType(LinkActionTypeEnum.StartUp)))
            {
                olLogic.Wait(this);
            }

            State = LocationStateEnum.Loading;

            if (UseRequestSchedule)
            {
                // Start the request process!
                if (RequestScheduleProcess.Terminated)
                {
                    // A terminated plan process must be un-terminated before Activate can run it
                    // again.
                    RequestScheduleProcess.UnTerminate();
                }
                RequestScheduleProcess.Activate();
                RequestScheduleProcess.Callback = new ProductionPlanProcess.ProductionPlanCallback(RequestNew);
            }
            else
            {
                double secDiff;
                // Only the time of day counts. Example: requestTime 21600 and current time 72000
                // give -50400, wrapped to 36000 seconds, so the first call comes the next day at
                // requestTime.
                if (requestTime != Simulator.Instance.CurrentSimulationTime % 86400)
                {
                    // The request time can be any time, so we have to calculate next time!
                    secDiff = requestTime - Simulator.Instance.CurrentSimulationTime % 86400;
                    if (secDiff < 0)
                    {
                        secDiff = secDiff + 86400;
                    }
                    Request2Fill = new WaitPauseObject(secDiff, 0, new WaitPauseObject.WaitDoneDelegate(ShallUnload));
                }
                else
                {
                    // When the time of day equals requestTime exactly, the first ShallUnload comes
                    // a full day later instead of at zero delay.
                    Request2Fill = new WaitPauseObject(86400, 0, new WaitPauseObject.WaitDoneDelegate(ShallUnload));
                }
                Request2Fill.Activate();
            }

            this.ActivityCycleStatus = new ActivityCycleStatus(LoadingAndTransportActivity, AllowTransportAlways, LoadingTransportLockModeEnum.Traditional);

            // One status byte per activity in the cycle.
            base.InWorkList = new byte[this.ActivityCycleStatus.Count];
            CurrentActivityStatus = this.ActivityCycleStatus.CurrentStatus;
            // This fixed Ore rock is used only to pick the initial transport destination.
            RockInfo rock = new RockInfo(RockTypeEnum.Ore, 100);

            // Find our possible destination
            SetTransportDestination(currentActivityStatus, rock, null);

            // When started this the mine is surly not full, nor empty
            MineLayout la = Simulator.Instance.Layout;
            la.DestLocationGotAvailable(this);

            bool rocksHasBeenAdded = false;

            while (true)
            {
                // EmptyAmount starts at 0, so the first pass always lands here and waits; only
                // ShallUnload sets it positive before ordering olLogic, which lets a later pass
                // reach the work loop.
                if (EmptyAmount <= 0)
                {
                    if (currentActivityStatus.ActivityFinished)
                    {
                        currentWorkCyclesDone++;
                        currentActivityStatus.ResetBetweenRounds(false);
                    }
                    // See if we have gotten a rock request!
                    if (rocksHasBeenAdded)
                    {
                        int rockCounter = 0;
                        while ((rockCounter < RequestedRock.Length) && (RequestedRock[rockCounter].AmountRequested <= 0))
                        {
                            rockCounter++;
                        }
                        // The top-up happens only when every request is at or below zero. Example:
                        // FreeAmount 1000 and a request with PercentAmount 60 at -50 becomes 550.
                        if (rockCounter >= RequestedRock.Length)
                        {
                            double newAmount = FreeAmount;
                            for (rockCounter = 0; rockCounter < RequestedRock.Length; rockCounter++)
                            {
                                RequestedRock[rockCounter].AmountRequested = RequestedRock[rockCounter].AmountRequested + newAmount * RequestedRock[rockCounter].PercentAmount / 100.0;
                            }
                            Simulator.Instance.Layout.DestLocationGotAvailable(this);
                        }
                    }
                    rocksHasBeenAdded = false;
                    EmptyAmount = 0;

                    // Finished one cycle

                    InternalMode = InternalModeEnum.LoadingHalted;

                    // The location is taken out of the work list while halted and parks on olLogic
                    // below.
                    Simulator.Instance.Works.RemoveLocation(this, null);

                    olLogic.Wait(this);
                    continue;
                }

                // Some kind of transporter have not arrived in time, see if we have any free to take instead!
                if ((State == LocationStateEnum.Unloading) && (currentActivityStatus.CanLoadingAndTransportFinishNow(false)))
                {
                    // Ends the fill early: the next pass takes the halted branch and, with
                    // rocksHasBeenAdded set, checks whether the requests need topping up.
                    rocksHasBeenAdded = true;
                    // Found any free, stop the loop (this will end in a CanRecieveRock call...)
                    EmptyAmount = 0;
                    continue;
                }

                // One work cycle
                while (TransportDestination == null)
                {
                    // With no destination the location idles, still counting and resetting
                    // finished activity cycles, until olLogic is ordered again.
                    InternalMode = InternalModeEnum.LoadingHalted;

                    if (currentActivityStatus.ActivityFinished)
                    {
                        currentWorkCyclesDone++;
                        currentActivityStatus.ResetBetweenRounds(false);
                    }
                    olLogic.Wait(this);
                }
                // Runs one inherited work cycle.
                DoWorkLoop();
            }
        }

        public override void AddRock(RockInfo rock, byte updateStatistics)
        {
            base.AddRock(rock, updateStatistics);

            int rockCounter = 0;
            // Rock is matched by main type and subtype, like CanRecieveRock; the first match takes
            // the whole amount.
            while ((rockCounter < RequestedRock.Length) && ((RequestedRock[rockCounter].Rock.RockType != rock.RockType) || (RequestedRock[rockCounter].Rock.RockSubType != rock.RockSubType)))
            {
                rockCounter++;
            }
            // A request crossing from positive to zero or below makes the location unavailable.
            // Example: 500 outstanding and 700 delivered leaves -200 and triggers the call; a
            // further delivery finds before already at or below 0 and does not repeat it.
            if (rockCounter < RequestedRock.Length)
            {
                double before = RequestedRock[rockCounter].AmountRequested;
                RequestedRock[rockCounter].AmountRequested = RequestedRock[rockCounter].AmountRequested - rock.Amount;
                if ((before > 0) && (RequestedRock[rockCounter].AmountRequested <= 0))
                {
                    Simulator.Instance.Layout.DestLocationBecomeUnavailable(this);
                }
            }
        }

        /// <summary>
        /// RequestRockInfo validates the percent before the array is touched, so an out-of-range
        /// value throws and leaves RequestedRock unchanged.
        /// </summary>
        public void AddRequestRock(RockInfo rock, int percentAmount)
        {
            RequestRockInfo requestinformation = new RequestRockInfo(rock, percentAmount);
            RequestRockInfo[] tempArray = null;
            if (RequestedRock == null)
            {
                tempArray = new RequestRockInfo[1];
            }
            else
            {
                tempArray = new RequestRockInfo[RequestedRock.Length + 1];
                System.Array.Copy(RequestedRock, 0, tempArray, 0, RequestedRock.Length);
            }
            RequestedRock = tempArray;
            // The array grows by one copy per call; entries keep their insertion order, which
            // decides which request AddRock matches first.
            RequestedRock[RequestedRock.Length - 1] = requestinformation;
        }

        public override TransportDestinationStatus CanRecieveRock(RockInfo rock, int fromArea, Guid fromOtherLocationID, WorkAreaTypeEnum workAreaType)
        {
            // When Enable is false, the answer is NoAnsawer.
            if (Enable)
            {

                // Check if unlimited amounts allowed..
                if (RequestScheduleProcess.HasUnlimitedAmount(rock.RockType))
                {
                    // An unlimited amount for the rock type accepts it without looking at the
                    // requests.
                    return TransportDestinationStatus.CanRecieveRock;
                }

                // Check of rock
                RockInfo thisrock;

                int rockCounter;

                for (rockCounter = 0; rockCounter < RequestedRock.Length; rockCounter++)
                {
                    thisrock = RequestedRock[rockCounter].Rock;
                    if ((RequestedRock[rockCounter].AmountRequested > 0) && (thisrock.RockType == rock.RockType) && (thisrock.RockSubType == rock.RockSubType))
                    {
                        return TransportDestinationStatus.CanRecieveRock;
                    }
                }
                // Some requests exist but none is open for this type and subtype, so the rock is
                // refused for now; an empty array gives NoAnsawer.
                if (RequestedRock.Length > 0)
                {
                    return TransportDestinationStatus.CanNotRecieveRockNow;
                }
            }
            return TransportDestinationStatus.NoAnsawer;
        }

        public override void terminate()
        {
            // Request2Fill is only created in timer mode, hence the null check.
            if (Request2Fill != null)
            {

                Request2Fill.terminate();
            }
            base.terminate();
        }

        public override RockInfo FetchAmount(long amount, int spot, int transportAlternative, RockTypeEnum rockType)
        {
            RockInfo rock = base.FetchAmount(amount, spot, transportAlternative, rockType);

            // When the bay is unloading, free and the activity can finish, olLogic is ordered so
            // Body can take its early-finish branch.
            if ((State == LocationStateEnum.Unloading) && ((InternalMode == InternalModeEnum.Free) && (currentActivityStatus.CanLoadingAndTransportFinishNow(false))))
            {
                olLogic.Order();
            }
            return rock;
        }

        private void ShallUnload(WaitPauseObject wo, object item)
        {
            // OK let go !
            Scheduler.PrintMessage(string.Format("Mix ska lasta ur!"));

            int rockCounter = 0;
            while ((rockCounter < RequestedRock.Length) && (RequestedRock[rockCounter].AmountRequested <= 0))
            {
                rockCounter++;
            }
            // Loading is only activated when no request is still open and no fill is running. An
            // empty RequestedRock array counts as all met.
            if ((rockCounter >= RequestedRock.Length) && (EmptyAmount == 0))
            {

                // Activate loading!
                if (LocationData.UnlimitedCapacity)
                {
                    // Unlimited capacity makes the fill quota effectively endless.
                    EmptyAmount = long.MaxValue;
                }
                else
                {
                    EmptyAmount = (long)LocationData.MaximumCapacityKilo;
                }

                // Orders olLogic so Body leaves its halted wait and starts working.
                olLogic.Order();
            }
            else
            {
                Scheduler.PrintMessage(string.Format("Mix kan ej lasta ur!"));
            }
            // Re-arms the timer in both branches, so a refused run is retried on the next tick.
            Request2Fill.DoAgain();
        }

        private void RequestNew(ProductionPlanProcess.SignalType type, double amount, RockProfile rp, RockTypeEnum rockType)
        {
            if (type == ProductionPlanProcess.SignalType.NewAmount)
            {
                if (amount > 0)
                {
                    // The amount is truncated to an int, for example 12.9 becomes 12; zero or
                    // negative amounts are ignored.
                    AddRequestAmount(rp, (int)amount);
                }
            }
            else if (type == ProductionPlanProcess.SignalType.UnlimitedAmount)
            {
                // Just give signal of possibility to rock top others
                Simulator.Instance.Layout.DestLocationGotAvailable(this);
            }
        }

        /// <summary>
        /// Add to this request list
        /// </summary>
        private void AddRequestAmount(RockProfile rock, int amount)
        {
            int index;

            // Requests for the same profile are summed into one RequestList entry.
            RockProfileInfo rpi = RequestList.FindRock(rock);
            if (rpi == null)
            {
                // Add a own entry
                index = RequestList.Count;
                RequestList.Add(new RockProfileInfo(rock));
                // index is taken before Add, so it points at the new entry.
                RequestList[index].Amount = RequestList[index].Amount + amount;
            }
            else
            {
                index = RequestList.IndexOf(rpi);
                RequestList[index].Amount = RequestList[index].Amount + amount;
            }
        }

        #region Properties

        public override bool AnymoreWork
        {
            get
            {
                // Always true, so the location never reports itself out of work.
                return true;
            }
        }

        internal override bool IsActivityCycleStarted
        {
            get
            {
                return currentActivityStatus.HasStarted;
            }

        }

        #endregion


        /// <summary>
        /// One requested rock kind: its share of FreeAmount for top-ups and the amount still
        /// outstanding.
        /// </summary>
        private class RequestRockInfo
        {
            #region Fields

            public RockInfo Rock;
            public int PercentAmount;
            /// <summary>
            /// Starts at 0 and goes negative when deliveries exceed the request.
            /// </summary>
            public double AmountRequested;

            #endregion

            #region Constructor 

            public RequestRockInfo(RockInfo rock, int percentAmount)
            {
                Rock = rock;
                // Accepts 1 through 100 only; any other value throws.
                if ((percentAmount < 1) || (percentAmount > 100))
                {
                    throw new Exception("Request percent amount must be between 1 and 100!");
                }
                PercentAmount = percentAmount;
            }
            #endregion
        }
    }
}
