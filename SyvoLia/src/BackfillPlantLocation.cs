/*
 * Models a backfill plant as a mine location that supplies backfill rock to recipients, either to
 * a bounded set of manually served recipients or through automatic fill processes. Body registers
 * the plant in the layout's producer list, starts a failure and repair cycle when availability is
 * below 100, and tells every possible backfill destination that the plant is available. A failure
 * removes the plant from that list and signals destinations; the repair re-adds it and signals
 * again. RequestAutomaticFill creates one BackfillPlantFillProcess per request, runs at most
 * ConcurrentlyAutoFills of them and queues the rest. Each process delivers in fixed steps and then
 * calls FillDone, which starts the oldest queued process.
 */
using System;
using System.Collections.Generic;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    public class BackfillPlantLocation : MineLocation, IBackfillPlantLocation
    {
        #region "misc tax stuff"

        /// <summary>
        /// Recipients currently served manually; their count against MaximumConcurrentRecipients
        /// drives CanHaveMoreRecipients and FreeNumberOfManualRecipients.
        /// </summary>
        private List<BackfillRecipientLocation> ActiveRecipients = new List<BackfillRecipientLocation>();

        #endregion

        #region Public members

        /// <summary>
        /// When true, FetchAmount sets the stock to Int64.MaxValue before every fetch.
        /// </summary>
        public bool UnlimitedProduction = true;

        public RockProfile BackfillToProduce;

        /// <summary>
        /// Percentage; any value other than 100 makes Body start a failure process that uses it.
        /// </summary>
        public int Availability = 100;

        public int MaximumConcurrentRecipients = 1;

        /// <summary>
        /// Limit on running automatic fill processes. A negative value removes the limit, and 0
        /// sends every request to the waiting queue.
        /// </summary>
        public int ConcurrentlyAutoFills = 1;

        /// <summary>
        /// Each fill step delivers this value times 360/3600. For example, 5000 gives 500 per
        /// Hold(360) step.
        /// </summary>
        public int AutomaticPasteFillSpeed;

        public AutoFillFeatureEnum AutoFillFeature;

        #endregion

        #region private members

        private BackfillPlantLocationData LocationDataForBackfillPlant;

        /// <summary>
        /// Template backfill rock, cloned for the amounts added for manual recipients and automatic
        /// requests.
        /// </summary>
        private RockInfo RockToProduce = new RockInfo(RockTypeEnum.BackFill, 100);

        /// <summary>
        /// Non-null only while a repair is pending, so a second failure during a repair does not
        /// start another repair.
        /// </summary>
        private WaitPauseObject RepairProcess = null;

        /// <summary>
        /// Created on the first automatic request, so it is null until then.
        /// </summary>
        private List<BackfillPlantFillProcess> ActiveFillProcesses;
        /// <summary>
        /// Processes waiting for a running slot; FillDone starts them first in, first out.
        /// </summary>
        private List<BackfillPlantFillProcess> WaitingFillProcesses;
        #endregion

        #region Pre Backoffice12

        /// <summary>
        /// Backing fields for the validated AmountPerTimeInKilos and TimeBetweenAmountInSeconds
        /// properties.
        /// </summary>
        private double amountPerTimeInKilos = 1000;
        private int timeBetweenAmountInSeconds = 3600;

        #endregion

        #region Constructors

        public BackfillPlantLocation(BackfillPlantLocationData locationData)
            : base(BaseLocation.LocationTypeEnum.BackFillPlant, locationData, false)
        {
            // Keeps the typed location data and starts with both priorities at zero.
            LocationDataForBackfillPlant = locationData;
            UserPriority = 0;
            Priority = 0;
        }
        #endregion

        #region Methods

        //Methods
        public override void Body()
        {
            InternalMode = InternalModeEnum.NotAvail;
            //Has it been opened in the layout
            MineLayout layout = Simulator.Instance.Layout;
            // When the layout does not allow the location yet, olLogic.Wait is called on it before
            // the rest of the setup runs.
            AvailableInLayout = layout.CanLocationBeAvailable(this);
            if (!AvailableInLayout)
                olLogic.Wait(this);
            //Is there availability for failure
            if (Availability != 100)
            {
                // Only needed when availability is below 100. The process calls FailureOccured,
                // and its Time2Repair later sizes the repair wait. EasyMtbfSeconds is set to one
                // day, 86400.
                AvailabilityProcess = new CMTBF(new CMTBF.MTBFDelegate( FailureOccured),false);
                AvailabilityProcess.EasyMtbfSeconds = 24 * 3600;
                AvailabilityProcess.Availability = Availability;
                AvailabilityProcess.UnTerminate();
                AvailabilityProcess.Activate();
            }
            //The location is of course open
            State = LocationStateEnum.Open;
            // Created on first use and shared by all plants in the layout.
            if (layout.AvailableBackfillProducers == null)
                layout.AvailableBackfillProducers = new List<BackfillPlantLocation>(); 
            layout.AvailableBackfillProducers.Add( this);
           
       
         // Every possible destination hears that the plant is available before the body ends with
         // Cancel. After that the plant acts only through callbacks and calls from other objects.
         SignalToBackfillRecipients(true);
         Cancel();

        }

        /// <summary>
        /// Ensures there is a first rock entry, then sets its amount before delegating to
        /// base.FetchAmount. It uses Int64.MaxValue when production is unlimited and otherwise
        /// exactly the requested amount; for example, a request of 2000 sets the stock to 2000.
        /// </summary>
        public override RockInfo FetchAmount(long amount, int spot, int transportAlternative, RockTypeEnum rockType)
        {
            if (RockData.RockInfoList.Count == 0)
                RockData.RockInfoList.Add(new RockInfo(RockTypeEnum.BackFill, 100));

            RockInfo rock = RockData.RockInfoList[0];
            if (UnlimitedProduction)
                rock.Amount = Int64.MaxValue;
            else
                rock.Amount = amount;
            rock = base.FetchAmount(amount, spot, transportAlternative, rockType);
            return rock;
        }


        public override void terminate()
        {
            // After the base termination, stops the failure process and each running fill process.
            // Waiting processes were never activated.
            base.terminate();
            if (AvailabilityProcess != null)
                AvailabilityProcess.terminate();
            if (ActiveFillProcesses != null)
            {
                for (int i = 0; i < ActiveFillProcesses.Count; i++)
                    ActiveFillProcesses[i].terminate();
            }
        }
        public void AddActiveRecipient(BackfillRecipientLocation loc)
        {
            // Adds the amount the recipient still needs, truncated to long, to the plant's stock
            // through AddRock.
            ActiveRecipients.Add(loc);
            RockInfo rock = RockToProduce.Clone();
            rock.Amount = (long)loc.AmountLeftToRecieve;
            AddRock(rock, 1);
        }

        public void RemoveRecipient(BackfillRecipientLocation loc)
        {
            // The previous capacity is kept so waiting destinations are notified only when this
            // removal frees a slot. For example, with a maximum of 1, the drop from 1 recipient to
            // 0 triggers it.
            bool could_have_more_recipients_before = CanHaveMoreRecipients;
            ActiveRecipients.Remove(loc);
            if (CanHaveMoreRecipients && !could_have_more_recipients_before)
            {
                BackfillRecipientLocation loc1 = null;
                for (int i = 0; i < Simulator.Instance.Layout.PossibleBackfillDestinations.Count; i++)
                {
                    loc1 = Simulator.Instance.Layout.PossibleBackfillDestinations[i];
                    BackfillRecipientLocation.ServiceStateEnum state = loc1.ServiceState;
                    // Only destinations still waiting and able to be served by this plant are
                    // notified.
                    if (state == BackfillRecipientLocation.ServiceStateEnum.Waiting && loc1.CanBeServicedByPlant(this))
                        loc1.NewDestinationHasBecomeAvailable(this, false);
                }
            }
        }

        


        /// <summary>
        /// Adds the requested amount to the first stock entry and wraps the request in a fill
        /// process. The process starts at once while fewer than ConcurrentlyAutoFills are running,
        /// otherwise it is queued. For example, with a limit of 2 and two running, a third request
        /// waits until FillDone frees a slot.
        /// </summary>
        public void RequestAutomaticFill(long amountToFill, IBackfillRecipient loc)
        {
            AutomaticFillInfoStruct af = new AutomaticFillInfoStruct(loc, amountToFill);
            if (RockData.RockInfoList.Count == 0)
                RockData.RockInfoList.Add(RockToProduce.Clone());
            RockData.RockInfoList[0].Amount += amountToFill;
            BackfillPlantFillProcess fillProcess = new BackfillPlantFillProcess(af, this, FillDone);
            if (ActiveFillProcesses == null)
                ActiveFillProcesses = new List<BackfillPlantFillProcess>();
            if ((ConcurrentlyAutoFills < 0) || ConcurrentlyAutoFills > ActiveFillProcesses.Count)
            {
                ActiveFillProcesses.Add(fillProcess);
                fillProcess.Activate();
            }
            else
            {
                if (WaitingFillProcesses == null)
                    WaitingFillProcesses = new List<BackfillPlantFillProcess>();
                WaitingFillProcesses.Add(fillProcess);
            }
        }

        public override RockInfo GetRockAtLoc(int spot)
        {
            // Always reports an unlimited amount of backfill, whatever the spot or the stored
            // stock.
            RockInfo rockInfo = new RockInfo(RockTypeEnum.BackFill,  100 );
            rockInfo.Amount = Int64.MaxValue;
            return rockInfo;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Always true, as is AnymoreWork.
        /// </summary>
        public override bool HasWork
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Free when the layout allows the location and no automatic fill is queued; running fills
        /// do not count against it.
        /// </summary>
        public bool IsFree
        {
            get
            {
                return (AvailableInLayout &&
                    ( WaitingFillProcesses==null || WaitingFillProcesses.Count ==0));
            }
        }

        public override bool AnymoreWork { get { return true; } }

        public double AmountPerTimeInKilos
        {
            get { return amountPerTimeInKilos; }
            set
            {
                // Zero is accepted; only negative values are rejected.
                if (value < 0)
                    throw new Exception("Production cannot be lower than 0!");
                amountPerTimeInKilos = value;
            }
        }

        public int TimeBetweenAmountInSeconds
        {
            get { return timeBetweenAmountInSeconds; }
            set
            {
                // Must be strictly positive, unlike the amount.
                if (value <= 0)
                    throw new Exception("The time between production must be above 0!");
                timeBetweenAmountInSeconds = value;
            }
        }


        public int FreeNumberOfManualRecipients
        {
            // Negative if MaximumConcurrentRecipients is set below the current recipient count.
            get { return MaximumConcurrentRecipients - ActiveRecipients.Count; }
        }

        public bool CanHaveMoreRecipients
        {
            get { return ActiveRecipients.Count < MaximumConcurrentRecipients; }
        }

        #endregion



        public bool CanAutoBackfillLocation(MineLocation loc)
        {
            // True only when the location reports Available for the template backfill rock from
            // this plant's area, id and work-area type.
            if (loc.CanRecieveRock(RockToProduce, Area, id, WorkAreaType) != TransportDestinationStatus.Available)
                return false;
            else return true;

        }



        #region private methods

        /// <summary>
        /// Ignores the flag and the source. Removes the plant from the producer list, closes it,
        /// tells every destination it is unavailable and halts loading. If no repair is pending, it
        /// then starts one wait of Time2Repair that ends in RepairDone.
        /// </summary>
        private void FailureOccured(bool failure, AvailabilitySourceEnum source)
        {
            MineLayout layout = Simulator.Instance.Layout;
            layout.AvailableBackfillProducers.Remove(this);   
            State = LocationStateEnum.DoubleClosed;
            SignalToBackfillRecipients(false);
            InternalMode = InternalModeEnum.LoadingHalted;
            if (RepairProcess == null)
            {
                RepairProcess = new WaitPauseObject(AvailabilityProcess.Time2Repair, null, RepairDone);
                RepairProcess.Activate();
            }

        }

        /// <summary>
        /// Undoes FailureOccured: repairs, reopens, rejoins the producer list and signals
        /// availability. It then clears RepairProcess so a later failure can start a new repair,
        /// and begins a new failure period.
        /// </summary>
        private void RepairDone(WaitPauseObject wo, Object obj)
        {
            AvailabilityProcess.RepairNow();
            State = LocationStateEnum.Open;
            MineLayout layout = Simulator.Instance.Layout;
            layout.AvailableBackfillProducers.Add( this);   
            SignalToBackfillRecipients(true);
            RepairProcess = null;
            AvailabilityProcess.NewMTBFPeriod();

        }

        /// <summary>
        /// Notifies each entry of the layout's possible backfill destinations of the plant's new
        /// state.
        /// </summary>
        private void SignalToBackfillRecipients(bool available)
        {
            MineLayout layout = Simulator.Instance.Layout;
            for (int i = 0; i < layout.PossibleBackfillDestinations.Count; i++)
            {
                if (available)
                    layout.PossibleBackfillDestinations[i].NewDestinationHasBecomeAvailable(this, false);
                else
                    layout.PossibleBackfillDestinations[i].DestinationHasBecomeUnAvailable(this);
            }
        }

        private void FillDone(AutomaticFillInfoStruct af)
        {
            // The running process is found by recipient ID. If it is found, it is removed and the
            // oldest waiting process is activated and moved to the running list, so the running
            // count stays the same. A finish that is not found starts nothing.
            int index = ActiveFillProcesses.FindIndex(fp => fp.AutoFillInfo.LocationToFill.ID == af.LocationToFill.ID);
            if (index >= 0)
            {
                ActiveFillProcesses.RemoveAt(index);
                if (WaitingFillProcesses != null && WaitingFillProcesses.Count > 0)
                {
                    WaitingFillProcesses[0].Activate();
                    ActiveFillProcesses.Add(WaitingFillProcesses[0]);
                    WaitingFillProcesses.RemoveAt(0);
                }
            }
        }

        public enum AutoFillFeatureEnum { NoAutoFill, AutoFill }
        

        #endregion











    }

    /// <summary>
    /// Simulation process that delivers one automatic fill request in steps and reports completion
    /// to the plant through the callback.
    /// </summary>
    public class BackfillPlantFillProcess : CProcess
    {
        public delegate void FillDoneDelegate(AutomaticFillInfoStruct af);
        public AutomaticFillInfoStruct AutoFillInfo;
        private FillDoneDelegate Callback;
        private BackfillPlantLocation MasterLoc;
        public BackfillPlantFillProcess(AutomaticFillInfoStruct af, BackfillPlantLocation masterLoc, FillDoneDelegate callBack)
		{
            AutoFillInfo = af;
            Callback = callBack;
            MasterLoc = masterLoc;
		}

        /// <summary>
        /// Each loop waits Hold(360), then moves AutomaticPasteFillSpeed/10 from the plant to the
        /// recipient. For example, a speed of 5000 with 1200 left delivers 500, 500 and then a last
        /// step of 200 that ends the loop.
        /// </summary>
        public override void Body()
        {
            var loadingTimePer10sec = 360f;
            double AmountPer10sec = MasterLoc.AutomaticPasteFillSpeed*(loadingTimePer10sec/3600f);
            //Copy rock type & mix info 
            RockInfo copy = MasterLoc.RockData.RockInfoList[0];
            // Copies type, fill factors and subtype from the plant's first stock entry with amount
            // zero. This one object is reused, with a new Amount, for every step.
            RockInfo rockInDelivery = new RockInfo(copy.RockType, copy.FillFactors, copy.RockSubType, 0);

            while (AutoFillInfo.AmountLeftToFillInKilos > 0)
            {
                Hold(loadingTimePer10sec);
                // The last step delivers only what is left, so the total matches the request
                // exactly.
                if (AutoFillInfo.AmountLeftToFillInKilos < AmountPer10sec)
                {
                    rockInDelivery.Amount = AutoFillInfo.AmountLeftToFillInKilos;
                    AutoFillInfo.AmountLeftToFillInKilos = 0;
                    ((MineLocation)AutoFillInfo.LocationToFill).AddRock(rockInDelivery, 1);
                    MasterLoc.FetchAmount(AutoFillInfo.AmountLeftToFillInKilos, 0, 0, RockTypeEnum.Undefined);
                }
                else
                {
                    MasterLoc.FetchAmount((long)AmountPer10sec, 0, 0, RockTypeEnum.Undefined);
                    rockInDelivery.Amount = (long)AmountPer10sec;
                    ((MineLocation)AutoFillInfo.LocationToFill).AddRock(rockInDelivery, 1);
                    AutoFillInfo.AmountLeftToFillInKilos -= (long)AmountPer10sec;
                }
            }

            // The callback runs once the remaining amount reaches zero, and then the process
            // cancels itself.
            if (AutoFillInfo.AmountLeftToFillInKilos <= 0)
                Callback(AutoFillInfo);

            Cancel();

        }



    }

    /// <summary>
    /// Carries the recipient and the amount still to deliver. As a struct, the copy stored in the
    /// fill process is the one that is decremented and handed back to FillDone.
    /// </summary>
    public struct AutomaticFillInfoStruct
    {
        public IBackfillRecipient LocationToFill;
        public long AmountLeftToFillInKilos;

        public AutomaticFillInfoStruct(IBackfillRecipient loc, long amountToFill)
        {
            LocationToFill = loc;
            AmountLeftToFillInKilos = amountToFill;
        }

        public override bool Equals(object obj)
        {
            // Equality is by recipient ID and expects the argument to be a MineLocation.
            return this.LocationToFill.ID == ((MineLocation)obj).ID;
        }

        public override int GetHashCode()
        {
            // Uses the recipient's ID, consistent with Equals.
            return LocationToFill.ID.GetHashCode();
        }
    }
}
