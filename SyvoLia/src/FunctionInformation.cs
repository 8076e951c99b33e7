  using System;
using System.Collections.Generic;
using System.Linq;
using SyvoLia.Baseclasses; 

using SimCore;


namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// ID List that is used for delaying items. This is a self-organizing list, i.e. everyone checks when the list empties 
    /// such that they can use it again when the current start delay is set.
    /// </summary>
    public class IDGroupList
    {
        public enum GroupModeEnum {Normal, Commenced, Completed};
        /// <summary>
        /// Gets the mode of the group delay list. Normal is the base mode, commenced is used to signal that items are in exectuion of the start delay, 
        /// completed to signal all items are done.
        /// </summary>
        public GroupModeEnum GroupMode;
        public enum GroupTypeEnum { NotAvailable, StartDelay };
        /// <summary>
        /// The purpose to which the list is used (i.e. not available time is applied or general start delay time is applied).
        /// </summary>
        private GroupTypeEnum ListType;
        /// <summary>
        /// The simulation process list. This process list is used to hold all processes that have to wait for the start delay to finish.
        /// </summary>
        private COrderList startDelayList;
        /// <summary>
        /// The ids that are stored in the group delay list. 
        /// </summary>
        private List<Guid> IDList = new List<Guid>();
        /// <summary>
        /// Create a new instance of a group delay list.
        /// </summary>
        /// <param name="listType">The type of list.</param>
        public IDGroupList(GroupTypeEnum listType)
        {
            this.ListType = listType;
        }
        /// <summary>
        /// Add a new reservation to the list.
        /// </summary>
        /// <param name="id"></param>
        public void Add(Guid id)
        {
            // Empty ids are ignored, and an id already in the list is not added again, so each
            // vehicle appears at most once.
            if (id == Guid.Empty) return;

            if (IndexOfItem(id) >= 0) return;
            // Both list types store the id the same way; the type only changes what
            // PerformStartDelay and the vehicle release methods do with the list.
            switch (ListType)
            {
                
                case GroupTypeEnum.NotAvailable:
                    IDList.Add(id);
                    break;
                case GroupTypeEnum.StartDelay:
                    IDList.Add(id);
                    break;
                default:
                    throw new Exception(string.Format("The list type {0} isn't implemented!", ListType));    
            }
            
        }
        /// <summary>
        /// Check if the list contains a certain ID.
        /// </summary>
        /// <param name="id">The id to look for.</param>
        /// <returns>True if the id is in the list, false otherwise.</returns>
        public bool Contains(Guid id)
        {
            int i = 0;
            // Linear search; the list holds only vehicle or object ids of one group, so it stays
            // short.
            for (; i < IDList.Count && IDList[i] != id; ++i) ;
            if (i < IDList.Count) return true;
            else
                return false;
        }
        /// <summary>
        /// Lock the reserved vehicles.
        /// </summary>
        public void SetNotAvailable()
        {
            MineVehicleProcess v = null;
            for (int i = 0; i < IDList.Count; ++i)
            {
                // Every stored id is expected to resolve to a vehicle; the result is used without
                // a null check.
                v = Simulator.Instance.Vehicles.FindVehicle(IDList[i]);
                v.GeneralAvailablityChanged(true);
            }
        }

        /// <summary>
        /// Releases each listed vehicle that is still in the NotAvailable state by ordering its
        /// wait list. When NotAvailableFinished is true, the mechanical availability and preventive
        /// maintenance processes of that vehicle are also continued, since they are left waiting
        /// while the vehicle is out of service.
        /// </summary>
        public void ReleaseNotAvailableVehicles(bool NotAvailableFinished)
        {
            MineVehicleProcess v = null;
            for (int i = 0; i < IDList.Count; ++i)
            {
                v = Simulator.Instance.Vehicles.FindVehicle(IDList[i]);

                // Vehicles that have already left NotAvailable are skipped, so calling this twice
                // does not order their wait lists again.
                if (v.State == ObjectStateEnum.NotAvailable)
                {
                    v.WaitOL.Order();
                    if (NotAvailableFinished)
                    {
                        if (v.MechanicalAvailabilityProcess != null)
                        {
                            v.MechanicalAvailabilityProcess.Continue();
                        }

                        if (v.PMscheduleProcess != null)
                        {
                            v.PMscheduleProcess.Continue();

                        }
                    }
                }
            }



        }
        /// <summary>
        /// Perform the start delay, i.e. one of the objects commences its start delay process.
        /// </summary>
        /// <param name="loc">The location that performs the hold call to hold it in the simulation process.</param>
        /// <param name="distribution">The distribution to use to hold.</param>
        public void PerformStartDelay(MineLocation loc, DistributionInfoList distribution)
        {
            if (ListType == GroupTypeEnum.StartDelay)
            {
                // The mode is never set back to Normal here, so each list runs its start delay
                // only once; every later call in Completed mode returns at once.
                switch (GroupMode)
                {
                    case GroupModeEnum.Normal:
                        // The mode is switched to Commenced before the hold so that any other
                        // object calling in during the delay waits instead of starting its own
                        // delay.
                        GroupMode = GroupModeEnum.Commenced;
                        if (distribution != null)
                        {
                            if (startDelayList == null)
                            {
                                startDelayList = new COrderList();
                            }
                            double holdTime = 0;
                            // Guid.Empty is passed as the profile id, so the delay value is drawn
                            // without a face profile.
                            holdTime = DistributionStatus.GetNextValue(distribution, Guid.Empty);
                            // A zero or negative sample skips the hold entirely, but the group is
                            // still marked Completed and waiters are still released.
                            if (holdTime > 0)
                            {
                                // The hold can return early when the location process is
                                // interrupted, so the loop subtracts the elapsed time from
                                // holdTime and holds again until the full delay has passed.
                                // Example: holdTime 30 starting at time 100, interrupted at 112,
                                // leaves 18 to hold on the next pass, ending at 130.
                                for (double startTime = Simulator.Instance.CurrentSimulationTime; Simulator.Instance.CurrentSimulationTime < startTime + holdTime; holdTime -= Simulator.Instance.CurrentSimulationTime - startTime, startTime = Simulator.Instance.CurrentSimulationTime)
                                {
                                    loc.Hold(holdTime);
                                }
                            }
                        }
                        // Completed is set before OrderAll so that woken waiters see the new mode
                        // and leave their wait loop instead of waiting again.
                        GroupMode = GroupModeEnum.Completed;
                        if (startDelayList != null)
                            startDelayList.OrderAll();
                        break;
                    case GroupModeEnum.Commenced:

                        // Later callers block on the shared order list until the first caller
                        // flips the mode to Completed and calls OrderAll; the loop re-waits if a
                        // wake-up arrives while the delay is still running.
                        while (GroupMode == GroupModeEnum.Commenced)
                        {

                            // startDelayList is created only in the Normal branch when a
                            // distribution is given, so this assumes the first caller passed a
                            // non-null distribution.
                            startDelayList.Wait(loc);

                        }
                        break;
                    default:

                        break;
                }

            }
        }
        /// <summary>
        /// Return the index of a certain item.
        /// </summary>
        /// <param name="id">The id to look for.</param>
        /// <returns>The position of the item in the list.</returns>
        private int IndexOfItem(Guid id)
        {
            int i = 0;
            for (; i < IDList.Count && IDList[i] != id; ++i) ;
            if (i < IDList.Count) return i;
            else
                return -1;
        }
        /// <summary>
        /// Number of distinct non-empty ids added to the group.
        /// </summary>
        public int Count { get { return IDList.Count; } }
    }
    /// <summary>
    /// Any adjustment to the length to develop
    /// </summary>
    public class DevelopmentStatus
    {
        /// <summary>
        /// The lenght to develop. Notice that this can also be a negative value, or '
        /// 0 if no development is required.
        /// </summary>
        public double DevelopedLength;

        /// <summary>
        /// Length already developed before the current adjustment.
        /// </summary>
        public double AlreadyDevelopedLength;
    }
    /// <summary>
    /// This class holds area and faces info for a given time span
    /// </summary>
    public class FacesInfo
    {
        /// <summary>
        /// Area being mined
        /// </summary>
        public int MineArea;

        /// <summary>
        /// Number of faces required to satisfy metres per face ratio
        /// </summary>
        public int Faces;
    }
    /// <summary>
    /// The block settings contains all parameters for functions that deal with the blocking of faces.
    /// </summary>
    public class BlockSettings
    {
        /// <summary>
        /// Specifies how blockable faces are determined.
        /// </summary>
        public enum BlockModeEnum
        {
            /// <summary>
            /// Only blocks faces that have a manual override priority set to blockable
            /// </summary>
            BlockOnlyWhenManualOverridePrioIsSet,
            /// <summary>
            /// Blocks when the manual priorities of the faces differ, or manual and computed priorities are mixed
            /// </summary>
            EqualByPratial
        };
        /// <summary>
        /// Gets or sets the mode in which blocking is performed
        /// </summary>
        public BlockModeEnum BlockMode;
        /// <summary>
        /// Gets or sets the time limit in minutes for a block. If a block exceeds this time, it is not considered a block anymore, but is rather counted faces as with non blockable faces.
        /// </summary>
        public double BlockTimeLimit = 900;
        /// <summary>
        /// Gets or sets the time limit in percentage of the block check period for a block that is just about to the desired time limit. 
        /// This is used to measure two counteracting goals, reaching the block quickly and reaching it in time. The blockable face that gives the trade off ratio is 
        /// blocked.
        /// </summary>
        public double BlockTimeLimitSecondCheckPercentage = 0.05;
        /// <summary>
        /// Gets or sets whether blocks should be simulated by setting non ongoing faces to notavailable first. Boolean value.
        /// </summary>
        public bool BlockNonOngoingFacesFirst = true;
    }
    /// <summary>
    /// The function info process describes a mobile minging equipment function that can be performed at a single location only. 
    /// An object can have a variaty of function processes that describe a function potentially performed at various locations.
    /// </summary>
    public class FunctionInfoProcess
    {
        /// <summary>
        /// Gets or sets the function info structure.
        /// </summary>
        public FunctionInfo TheFunction;
        /// <summary>
        /// Set to StandardActivity by CurrentActivityDone once the activity phase finishes.
        /// </summary>
        internal MobilizeEnum NextMobilizeEvent;
        /// <summary>
        /// Create a new instance of a function info process. 
        /// </summary>
        /// <param name="fi">The function info structure to base this function process on.</param>
        public FunctionInfoProcess(FunctionInfo fi)
        {
            this.TheFunction = fi;
        }
        /// <summary>
        /// Perform specific reset actions upon termination of an activity.
        /// </summary>
        public virtual void Reset()
        {

        }
        /// <summary>
        /// Perform the activity at the specified location with the mobile mining equipment.
        /// </summary>
        /// <param name="locInfo">The location the activity is performed at.</param>
        /// <param name="veh">The mobile mining equipment performing the activity.</param>
        public virtual void PerformActivity(WorkLocationInfo locInfo, MultiFunctionalVehicleProcess veh)
        {
            // The order matters: the location is marked as begun and the vehicle travels there
            // before preparation, and the work time is only taken once preparation is fully done.
            BeginAndTravelToWorkLocation(locInfo.Loc, veh);
            veh.PerformPreparation(locInfo.Activity, locInfo.Loc.ActivityCycleStatus);    // PreparationTimeLeft is set here
            // Returns when the vehicle has no work left or preparation was interrupted with time
            // remaining; the activity is resumed on a later call.
            if (!veh.HasStillWork() || veh.PreparationTimeLeft != 0)
                return;

            // -1 is passed on when the activity is already ongoing at the location, so no new work
            // time is proposed for a resumed activity.
            double proposedActivityTime = -1;
            if (!locInfo.Loc.CurrentActivityOngoing)
            {
                proposedActivityTime = veh.GetPrecalculatedWorkTime(locInfo).WorkTime; // PrecalculatedWorkTime is set here
                // A MinimumWorkTimeBeforeShiftEnd of int.MaxValue means work that would run past
                // the shift end may not be interrupted at that location.
                if (veh.TheVehicle.WorkRules != null && veh.TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue && proposedActivityTime > veh.TimeUntilShiftEnd)
                {
                    locInfo.Loc.AllowInteruption = false;
                }
            }
            locInfo.Loc.PerformActivity(veh, proposedActivityTime, proposedActivityTime, veh.ID, true);
        }
        /// <summary>
        /// Check if the mobile mining equipment can perform work at the specified location under a certain function.
        /// </summary>
        /// <param name="veh">The mobile mining equipment to check the work for.</param>
        /// <param name="locInfo">The location that performs the function.</param>
        /// <param name="force">Denotes if the argument is given or not needed anymore</param>
        /// <returns>True if work can be performed, false otherwise.</returns>
        public virtual bool CheckWork(MultiFunctionalVehicleProcess veh, WorkLocationInfo locInfo, bool force)
        {
            // A vehicle never takes a new job for an activity it is itself already performing.
            if (locInfo != null && locInfo.Activity.ActivityPerformer != null && locInfo.Activity.ActivityPerformer == veh) return false;
            if (!veh.CanWorkInArea(locInfo.Loc.Area))
                return false;
            // When the vehicle holds a location reservation, it may only work at the reserved
            // location; taking that location consumes the reservation.
            if (veh.LockList.Count > 0)
            {

                LockInfo curr = veh.LockList.GetFirstReservationForLocation();
                if (curr != null)
                {
                    if (curr.LocInfo.Loc == locInfo.Loc)
                    {
                        veh.LockList.RemoveLock(curr);
                        return true;
                    }
                    else
                        return false;
                }
            }
            // Locations in HighPriorityPrepared state are not taken through this function check.
            if (locInfo.Loc.State != LocationStateEnum.HighPriorityPrepared && veh.CanVehicleWorkAtLocation(locInfo, TheFunction.FunctionType, locInfo.Production, false) == WorkPossibilityEnum.Ok)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Active activities specific implementation on a mobile mining equipment. This function is called by the main logic
        /// when no activity was done and an activity exists that has work to be done and can be reselected if the activity was 
        /// done by another equipment.
        /// </summary>
        /// <param name="veh">The mobile mining equipment to implement the actions for.</param>
        public virtual void FunctionSpecificWork(MultiFunctionalVehicleProcess veh)
        {

        }
        /// <summary>
        /// Take any actions upon termination of the activity.
        /// </summary>
        public virtual void Terminate()
        {

        }
        /// <summary>
        /// Base work time: for development locations the remaining drilled length not yet worked
        /// for this activity is the quantity fed into the face work time; other locations use a
        /// quantity of 1.
        /// </summary>
        public virtual double CalculateWorkTime(MultiFunctionalVehicleProcess veh, WorkLocationInfo locInfo, out object extraInfo)
        {
            extraInfo = null;
            double workTime = 1.0;
            if (locInfo.Loc.Type == BaseLocation.LocationTypeEnum.Development)
            {
                workTime = (locInfo.Loc as DevelopmentLocation).GetDrilledLengthNotWorkedAt(locInfo.Activity);
            }

            // The returned distribution is not used here.
            TheFunction.ActivityTimes[0].GetDistribution(locInfo.Loc.FaceProfileID);
            workTime = veh.CalculateWorkTimeAtFace(locInfo, TheFunction.ActivityTimes[0], workTime, false, locInfo.Activity.TheActivity.ActivityTimeBasis);
            return workTime;
        }
        /// <summary>
        /// Handle the end of current activity done event sent by activities
        /// </summary>
        internal virtual void CurrentActivityDone()
        {
            // Signals that the next mobilisation should start a standard activity.
            NextMobilizeEvent = MobilizeEnum.StandardActivity;
        }
        /// <summary>
        /// Moves veh to the work location and starts the first activity (PrepareActivity) at loc 
        /// </summary>
        protected void BeginAndTravelToWorkLocation(MineLocation loc, MultiFunctionalVehicleProcess veh)
        {
            // The activity is begun at the location before the vehicle travels, so the location is
            // claimed for this vehicle while it is on its way.
            loc.BeginActivity(true, veh.ID, null); 
            veh.TravelToWorkLocation();
        }
    }
    /// <summary>
    /// The function info drilling process describes an entity that performs a drilling of single units of activities. Every unit, however, is split in multiple functions at different mobile equipment.
    /// It is considered an activity of single instances since the drilling of the drilling set needs to be described on a non-detail based level.
    /// </summary>
    public class FunctionInfoDrillingProcess : FunctionInfoProcess
    {
        /// <summary>
        /// Create a new instance of a function info drilling process.
        /// </summary>
        /// <param name="fi">The function info structure to base this function process on.</param>
        public FunctionInfoDrillingProcess(FunctionInfo fi)
            : base(fi)
        {

        }
        /// <see cref="FunctionInfoProcess.PerformActivity"/>
        public override void PerformActivity(WorkLocationInfo locInfo, MultiFunctionalVehicleProcess veh)
        {
            FunctionInfoDrilling fd = (FunctionInfoDrilling)TheFunction;
            BeginAndTravelToWorkLocation(locInfo.Loc, veh);

            veh.PerformPreparation(locInfo.Activity, locInfo.Loc.ActivityCycleStatus);   // PreparationTimeLeft is set here
            if (!veh.HasStillWork() || veh.PreparationTimeLeft != 0) return;

            double startEngineTime = Simulator.Instance.CurrentSimulationTime;
            double proposedActivityTime = 0;
            // The function and the activity must be of the same type; any mismatch is a
            // configuration error and stops the run.
            if (locInfo.Activity.TheActivity.Type != TheFunction.FunctionType) throw new Exception("Error in function. Cannot perform activity!");

            if (!locInfo.Loc.CurrentActivityOngoing)
            {
                ActivityStatus actStatus = locInfo.Activity;
                // The location reports phase completion back to this function, which sets
                // NextMobilizeEvent.
                actStatus.ActivityPhaseDoneCallback = this.CurrentActivityDone;

                WorkTimeInfo timeInfo = null;
                timeInfo = veh.GetPrecalculatedWorkTime(locInfo); // PrecalculatedWorkTime is set here
                proposedActivityTime = timeInfo.WorkTime;
                if (veh.TheVehicle.WorkRules != null && veh.TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue && proposedActivityTime > veh.TimeUntilShiftEnd)
                {
                    locInfo.Loc.AllowInteruption = false;
                }
                // Work time and face counts are recorded only when a new activity is started, not
                // when an ongoing one is resumed.
                veh.TheVehicle.StatisticTotalWorkTimeAtFaces += proposedActivityTime;
                TheFunction.StatisticTotalFaces++;
            }

            bool updateTheActivity = locInfo.Loc.PerformActivity(veh, proposedActivityTime, proposedActivityTime, veh.ID, true);

            // Developed metres are credited only when the location reports an update and the last
            // activity done was development.
            if (updateTheActivity && veh.LastActivityDone.ActivityStatus.TheActivity.Type == ActivityTypeEnum.Drilling)
            {
                fd.StatisticsMetersDeveloped += veh.LastActivityDone.ActivityStatus.DoneLengthThisRound;
                veh.TheVehicle.StatisticsMetersDeveloped += veh.LastActivityDone.ActivityStatus.DoneLengthThisRound;
            }
            // ElectricalTime covers the simulated time spent inside PerformActivity at the
            // location, measured after preparation.
            veh.TheVehicle.ElectricalTime += Simulator.Instance.CurrentSimulationTime - startEngineTime;
        }
        /// <see cref="FunctionInfoProcess.CheckWork"/>
        public override bool CheckWork(MultiFunctionalVehicleProcess veh, WorkLocationInfo locInfo, bool force)
        {
            // The vehicle type is set to Drilling before the base check, so the check is made
            // under that object type.
            veh.SetVehicleObjectType(ObjectTypeEnum.Drilling);

            return base.CheckWork(veh, locInfo, force);
        }
        /// <see cref="FunctionInfoProcess.CalculateWorkTime"/>
        public override double CalculateWorkTime(MultiFunctionalVehicleProcess veh, WorkLocationInfo locInfo, out object extraInfo)
        {
            double workTime = 0;
            extraInfo = null;
            FunctionInfoDrilling fd = (FunctionInfoDrilling)TheFunction;
            DevelopmentLocation actLoc = (DevelopmentLocation)locInfo.Loc;

            FaceProfile profile = Simulator.Instance.FaceProfiles.FindProfile(actLoc.FaceProfileID);

            workTime = DistributionStatus.GetNextValue(TheFunction.ActivityTimes[0], actLoc.FaceProfileID);
            double roundDrillLength = 0;
            // By default one round drills the rest of the current section.
            roundDrillLength = actLoc.ThisSection.ProductionDistance - actLoc.ThisSection.ProductionLengthDone;

            // The round never exceeds the configured drill length. If the section is shorter than
            // one drill length, the full drill length is still used when a next section exists, so
            // the round spans into it; otherwise only the remainder is drilled.
            if (fd.DrillLength < roundDrillLength)
            {
                roundDrillLength = fd.DrillLength;
            }
            else if (fd.DrillLength > roundDrillLength)
            {
                var test = actLoc.ThisSection.GetNextSection();
                if (test != null)
                {
                    roundDrillLength = fd.DrillLength;
                }
            }

            // select reduced drill length if needed
            if (actLoc.MaxAllowedDrillLength > 0 && actLoc.MaxAllowedDrillLength < roundDrillLength)
                roundDrillLength = actLoc.MaxAllowedDrillLength;

            // The chosen round length is stored on the activity for later use by the location.
            locInfo.Activity.Information = roundDrillLength;

            // workTime is here the efficiency which needs to get multiplied with the drilled
            // length for the rock property and max length affections
            if (roundDrillLength < fd.DrillLength)
            {
                // The sampled time is for a full drill length and is scaled down for a shorter
                // round. Example: sample 120, round 3 of 5 gives 72.
                workTime *= roundDrillLength / fd.DrillLength;
            }
            if (actLoc.StartInfo != null && actLoc.StartInfo.ActivityProgress != 0)
            {
                // ActivityProgress is a percentage already done at start. Example: 72 with 25 done
                // gives 54.
                workTime = (workTime * (100 - actLoc.StartInfo.ActivityProgress)) / 100;
            }

            // Additional for Rock Properties
            if (locInfo.Loc.RockProperty != null)
            {
                // A rock affection value of 0.2 lengthens the time by 20 percent; a negative value
                // shortens it.
                workTime *= 1 + locInfo.Loc.RockProperty.GetAffectionValue(locInfo.Activity.TheActivity.Type, locInfo.Activity.TheActivity.ActivityTypeID);
            }

            // Influence by Time Affection
            workTime *= (1 + veh.TheVehicle.TimeAffectionInfo.GetAffection(veh.CurrentEngineOperatingSeconds));
            return workTime;
        }
    }
    /// <summary>
    /// The function info charging process describes an entity that performs a charging of single units of activities. Every unit, however, is split in multiple functions at different mobile equipment.
    /// It is considered an activity of single instances since establishing a charging blast needs to be described on a non-detail based level.
    /// </summary>
    public class FunctionInfoChargingProcess : FunctionInfoProcess
    {
        /// <summary>
        /// Remaining charges the function may still perform; it is cleared by Reset and lowered by
        /// one for each finished phase.
        /// </summary>
        private int CurrentCharges;
        /// <summary>
        /// Create a new instance of a function info charging process.
        /// </summary>
        /// <param name="fi">The function info structure to base this function process on.</param>
        public FunctionInfoChargingProcess(FunctionInfo fi)
            : base(fi)
        {

        }
        /// <see cref="FunctionInfoProcess.Reset"/>
        public override void Reset()
        {
            base.Reset();
            this.CurrentCharges = 0;
        }
        /// <see cref="FunctionInfoProcess.PerformActivity"/>
        public override void PerformActivity(WorkLocationInfo locInfo, MultiFunctionalVehicleProcess veh)
        {
            BeginAndTravelToWorkLocation(locInfo.Loc, veh);

            veh.PerformPreparation(locInfo.Activity, locInfo.Loc.ActivityCycleStatus);   // PreparationTimeLeft is set here
            if (!veh.HasStillWork() || veh.PreparationTimeLeft != 0) return;

            double proposedWorkTime = 0;
            if (!locInfo.Loc.CurrentActivityOngoing)
            {
                switch (locInfo.Loc.Cycle.ActivityListType)
                {
                    case ActivityCycle.ActivityListTypeEnum.Development:
                        proposedWorkTime = veh.GetPrecalculatedWorkTime(locInfo).WorkTime;    // PrecalculatedWorkTime is set here
                        if (veh.TheVehicle.WorkRules != null && veh.TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue && proposedWorkTime > veh.TimeUntilShiftEnd)
                        {
                            locInfo.Loc.AllowInteruption = false;
                        }
                        break;
                    case ActivityCycle.ActivityListTypeEnum.Production:
                        // Production locations are charged by the drilled length not yet worked
                        // at, using the production activity times when they exist.
                        double workTime = ((IProductionLocation)locInfo).DrilledLengthNotWorkedAt;
                        proposedWorkTime = veh.CalculateWorkTimeAtProduction(locInfo, (TheFunction.ProductionActivityTimes == null ? null : TheFunction.ProductionActivityTimes[0]), workTime, false, locInfo.Activity.TheActivity.ActivityTimeBasis);
                        break;
                }

                veh.TheVehicle.StatisticTotalWorkTimeAtFaces += proposedWorkTime;
                TheFunction.StatisticTotalFaces++;
            }

            locInfo.Loc.PerformActivity(veh, proposedWorkTime, proposedWorkTime, veh.ID, true);
            // A charge is used up only when the phase is reported done, not when the activity is
            // interrupted.
            if (veh.LastActivityDone.ActivityStatus.PhaseDone)
            {
                CurrentCharges--;
            }
        }
        /// <see cref="FunctionInfoProcess.CheckWork"/>
        public override bool CheckWork(MultiFunctionalVehicleProcess veh, WorkLocationInfo locInfo, bool force)
        {
            // Charging is checked under the Drilling object type.
            veh.SetVehicleObjectType(ObjectTypeEnum.Drilling);

            bool result = base.CheckWork(veh, locInfo, force);
            if (result)
            {
                FunctionInfoCharging fic = (FunctionInfoCharging)this.TheFunction;
                // A Capacity of -1 means unlimited; otherwise no work is taken when no charges
                // remain.
                if (fic.Capacity != -1 && this.CurrentCharges <= 0)
                {
                    return false;
                }
            }
            return result;
        }
    }
    /// <summary>
    /// The function info for the basic bolting. Input rows is the updated production load based on blasting.
    /// </summary>
    public class FunctionInfoBoltingProcess : FunctionInfoProcess
    {
        /// <summary>
        /// Create a new instance of a function info bolting process.
        /// </summary>
        /// <param name="fi">The function info structure to base this function process on.</param>
        public FunctionInfoBoltingProcess(FunctionInfo fi)
            : base(fi)
        {

        }
        /// <see cref="FunctionInfoProcess.PerformActivity"/>
        public override void PerformActivity(WorkLocationInfo locInfo, MultiFunctionalVehicleProcess veh)
        {
            BeginAndTravelToWorkLocation(locInfo.Loc, veh);

            veh.PerformPreparation(locInfo.Activity, locInfo.Loc.ActivityCycleStatus);   // PreparationTimeLeft is set here
            if (!veh.HasStillWork() || veh.PreparationTimeLeft != 0) return;

            double proposedActivityTime = 0;
            if (!locInfo.Loc.CurrentActivityOngoing)
            {
                proposedActivityTime = veh.GetPrecalculatedWorkTime(locInfo).WorkTime;    // PrecalculatedWorkTime is set here
                if (veh.TheVehicle.WorkRules != null && veh.TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue && proposedActivityTime > veh.TimeUntilShiftEnd)
                {
                    locInfo.Loc.AllowInteruption = false;
                }

                veh.TheVehicle.StatisticTotalWorkTimeAtFaces += proposedActivityTime;
                this.TheFunction.StatisticTotalFaces++;
            }
            locInfo.Loc.PerformActivity(veh, proposedActivityTime, proposedActivityTime, veh.ID, true);
        }
        /// <see cref="FunctionInfoProcess.CheckWork"/>
        public override bool CheckWork(MultiFunctionalVehicleProcess veh, WorkLocationInfo locInfo, bool force)
        {
            bool result = base.CheckWork(veh, locInfo, force);
            if (result)
            {
                // Phase 1 is crown bolting and phase 2 side bolting; the function takes a phase
                // only if its sub-functions include it, and any other phase is refused.
                int currentPhase = locInfo.Activity.CurrentPhase;
                switch (currentPhase)
                {
                    case 1:
                        if (TheFunction.SubFunctions == FunctionInfo.SubTypeEnum.CrownBolting || TheFunction.SubFunctions == FunctionInfo.SubTypeEnum.Both)
                        {
                            return true;
                        }
                        break;
                    case 2:
                        if (this.TheFunction.SubFunctions == FunctionInfo.SubTypeEnum.SideBolting || this.TheFunction.SubFunctions == FunctionInfo.SubTypeEnum.Both)
                        {
                            return true;
                        }
                        break;
                }
                return false;
            }
            return false;
        }
        /// <see cref="FunctionInfoProcess.CalculateWorkTime"/>
        public override double CalculateWorkTime(MultiFunctionalVehicleProcess veh, WorkLocationInfo locInfo, out object extraInfo)
        {
            double workTime = 0;
            extraInfo = null;
            double workTimeDrilled = ((DevelopmentLocation)(locInfo.Loc)).GetDrilledLengthNotWorkedAt(locInfo.Activity);
            // Phase 1 uses the first activity time and phase 2 the second; a time is computed only
            // for BoltCrown activities, otherwise 0 is returned.
            switch (locInfo.Activity.CurrentPhase)
            {
                case 1:
                    if (locInfo.Activity.TheActivity.Type == ActivityTypeEnum.BoltCrown)
                    {
                        workTime = veh.CalculateWorkTimeAtFace(locInfo, TheFunction.ActivityTimes[0], workTimeDrilled, true, TheFunction.ActivityTimeType);
                    }
                    break;
                case 2:
                    if (locInfo.Activity.TheActivity.Type == ActivityTypeEnum.BoltCrown)
                    {
                        workTime = veh.CalculateWorkTimeAtFace(locInfo, TheFunction.ActivityTimes[1], workTimeDrilled, true, TheFunction.ActivityTimeType);
                    }
                    break;
            }
            return workTime;
        }
    }
    /// <summary>
    /// The function info for side bolting. The jumbo drill performs this one.
    /// </summary>
    public class FunctionInfoFaceBoltingProcess : FunctionInfoProcess
    {
        /// <summary>
        /// Create a new instance of a function info bolting process.
        /// </summary>
        /// <param name="fi">The function info structure to base this function process on.</param>
        public FunctionInfoFaceBoltingProcess(FunctionInfo fi)
            : base(fi)
        {

        }
        /// <see cref="FunctionInfoProcess.PerformActivity"/>
        public override void PerformActivity(WorkLocationInfo locInfo, MultiFunctionalVehicleProcess veh)
        {
            BeginAndTravelToWorkLocation(locInfo.Loc, veh);

            veh.PerformPreparation(locInfo.Activity, locInfo.Loc.ActivityCycleStatus);   // PreparationTimeLeft is set here
            if (!veh.HasStillWork() || veh.PreparationTimeLeft != 0) return;

            double proposedActivityTime = 0;
            if (!locInfo.Loc.CurrentActivityOngoing)
            {
                proposedActivityTime = veh.GetPrecalculatedWorkTime(locInfo).WorkTime; // PrecalculatedWorkTime is set here
                if (veh.TheVehicle.WorkRules != null && veh.TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue && proposedActivityTime > veh.TimeUntilShiftEnd)
                {
                    locInfo.Loc.AllowInteruption = false;
                }
                veh.TheVehicle.StatisticTotalWorkTimeAtFaces += proposedActivityTime;
                this.TheFunction.StatisticTotalFaces++;
            }
            locInfo.Loc.PerformActivity(veh, proposedActivityTime, proposedActivityTime, veh.ID, true);
        }
        /// <see cref="FunctionInfoProcess.CheckWork"/>
        public override bool CheckWork(MultiFunctionalVehicleProcess veh, WorkLocationInfo locInfo, bool force)
        {
            bool result = base.CheckWork(veh, locInfo, force);
            if (result)
            {
                int currentPhase = locInfo.Activity.CurrentPhase;
                switch (currentPhase)
                {
                    case 1:
                        if (TheFunction.SubFunctions == FunctionInfo.SubTypeEnum.CrownBolting || TheFunction.SubFunctions == FunctionInfo.SubTypeEnum.Both)
                        {
                            return true;
                        }
                        break;
                    case 2:
                        if (this.TheFunction.SubFunctions == FunctionInfo.SubTypeEnum.SideBolting || this.TheFunction.SubFunctions == FunctionInfo.SubTypeEnum.Both)
                        {
                            return true;
                        }
                        break;
                }
                return false;
            }
            return false;
        }
        /// <see cref="FunctionInfoProcess.CalculateWorkTime"/>
        public override double CalculateWorkTime(MultiFunctionalVehicleProcess veh, WorkLocationInfo locInfo, out object extraInfo)
        {
            extraInfo = null;
            // Stays -1 when the phase is neither 1 nor 2 or the activity is not FaceBoltingCrown.
            double workTime = -1;
            switch (locInfo.Activity.CurrentPhase)
            {
                case 1:
                    if (locInfo.Activity.TheActivity.Type == ActivityTypeEnum.FaceBoltingCrown)
                    {
                        // Face bolting uses a quantity of 1 per phase rather than a drilled
                        // length.
                        workTime = veh.CalculateWorkTimeAtFace(locInfo, TheFunction.ActivityTimes[0], 1, true, TheFunction.ActivityTimeType);
                    }
                    break;
                case 2:
                    if (locInfo.Activity.TheActivity.Type == ActivityTypeEnum.FaceBoltingCrown)
                    {
                        workTime = veh.CalculateWorkTimeAtFace(locInfo, TheFunction.ActivityTimes[1], 1, true, TheFunction.ActivityTimeType);
                    }
                    break;
            }
            return workTime;
        }
    }
    /// <summary>
    /// The function info for side bolting. The jumbo drill performs this one.
    /// </summary>
    public class FunctionInfoCableBoltingProcess : FunctionInfoProcess
    {
        /// <summary>
        /// Create a new instance of a function info bolting process.
        /// </summary>
        /// <param name="fi">The function info structure to base this function process on.</param>
        public FunctionInfoCableBoltingProcess(FunctionInfo fi)
            : base(fi)
        {

        }
        /// <see cref="FunctionInfoProcess.PerformActivity"/>
        public override void PerformActivity(WorkLocationInfo locInfo, MultiFunctionalVehicleProcess veh)
        {
            BeginAndTravelToWorkLocation(locInfo.Loc, veh);

            veh.PerformPreparation(locInfo.Activity, locInfo.Loc.ActivityCycleStatus);   // PreparationTimeLeft is set here
            if (!veh.HasStillWork() || veh.PreparationTimeLeft != 0) return;

            double proposedActivityTime = 0;
            if (!locInfo.Loc.CurrentActivityOngoing)
            {
                proposedActivityTime = veh.GetPrecalculatedWorkTime(locInfo).WorkTime;    // PrecalculatedWorkTime is set here
                if (veh.TheVehicle.WorkRules != null && veh.TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue && proposedActivityTime > veh.TimeUntilShiftEnd)
                {
                    locInfo.Loc.AllowInteruption = false;
                }

                veh.TheVehicle.StatisticTotalWorkTimeAtFaces += proposedActivityTime;
                this.TheFunction.StatisticTotalFaces++;
            }
            locInfo.Loc.PerformActivity(veh, proposedActivityTime, proposedActivityTime, veh.ID, true);
        }
    }
    /// <summary>
    /// The function info scaling process describes an entity that performs a scaling of single units of activities. Every unit, however, is split in multiple functions at different mobile equipment.
    /// It is considered an activity of single instances since scaling needs to be described on a non-detail based level.
    /// </summary>
    public class FunctionInfoScalingProcess : FunctionInfoProcess
    {
        /// <summary>
        /// Create a new instance of a function info drilling process.
        /// </summary>
        /// <param name="fi">The function info structure to base this function process on.</param>
        public FunctionInfoScalingProcess(FunctionInfo fi)
            : base(fi)
        {

        }
        /// <see cref="FunctionInfoProcess.PerformActivity"/>
        public override void PerformActivity(WorkLocationInfo locInfo, MultiFunctionalVehicleProcess veh)
        {
            BeginAndTravelToWorkLocation(locInfo.Loc, veh);

            veh.PerformPreparation(locInfo.Activity, locInfo.Loc.ActivityCycleStatus);   // PreparationTimeLeft is set here
            if (!veh.HasStillWork() || veh.PreparationTimeLeft != 0) return;

            double startEngineTime = Simulator.Instance.CurrentSimulationTime;
            double proposedActivityTime = 0;
            if (!locInfo.Loc.CurrentActivityOngoing)
            {
                proposedActivityTime = veh.GetPrecalculatedWorkTime(locInfo).WorkTime;    // PrecalculatedWorkTime is set here
                if (veh.TheVehicle.WorkRules != null && veh.TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue && proposedActivityTime > veh.TimeUntilShiftEnd)
                {
                    locInfo.Loc.AllowInteruption = false;
                }
                veh.TheVehicle.StatisticTotalWorkTimeAtFaces += proposedActivityTime;
                // Scaling counts setups on the vehicle instead of faces on the function.
                veh.TheVehicle.StatisticTotalSetups++;
            }

            locInfo.Loc.PerformActivity(veh, proposedActivityTime, proposedActivityTime, veh.ID, true);
            veh.TheVehicle.ElectricalTime += Simulator.Instance.CurrentSimulationTime - startEngineTime;
        }
        /// <see cref="FunctionInfoProcess.CalculateWorkTime"/>
        public override double CalculateWorkTime(MultiFunctionalVehicleProcess veh, WorkLocationInfo locInfo, out object extraInfo)
        {
            extraInfo = null;
            double workTime = 0;
            double workTimeDrilled = ((DevelopmentLocation)(locInfo.Loc)).GetDrilledLengthNotWorkedAt(locInfo.Activity);
            workTime = veh.CalculateWorkTimeAtFace(locInfo, TheFunction.ActivityTimes[0], workTimeDrilled, true, TheFunction.ActivityTimeType);

            return workTime;
        }
    }
    /// <summary>
    /// The function info face scaling process describes an entity that performs face scaling of single units of activities. Every unit, however, is split in multiple functions at different mobile equipment.
    /// Face scaling probably uses a face scaling rig or even face bolters i.e. the implementation in the model is very individual.
    /// </summary>
    public class FunctionInfoFaceScalingProcess : FunctionInfoProcess
    {
        /// <summary>
        /// Create a new instance of a function info face scaling process.
        /// </summary>
        /// <param name="fi">The function info structure to base this function process on.</param>
        public FunctionInfoFaceScalingProcess(FunctionInfo fi)
            : base(fi)
        {

        }
        /// <see cref="FunctionInfoProcess.PerformActivity"/>
        public override void PerformActivity(WorkLocationInfo locInfo, MultiFunctionalVehicleProcess veh)
        {
            BeginAndTravelToWorkLocation(locInfo.Loc, veh);

            veh.PerformPreparation(locInfo.Activity, locInfo.Loc.ActivityCycleStatus);   // PreparationTimeLeft is set here
            if (!veh.HasStillWork() || veh.PreparationTimeLeft != 0) return;

            double startEngineTime = Simulator.Instance.CurrentSimulationTime;
            double proposedActivityTime = 0;
            // Unlike other functions, face scaling takes a new work time and records statistics
            // even when the activity is already ongoing, so a resumed activity is counted again.
            proposedActivityTime = veh.GetPrecalculatedWorkTime(locInfo).WorkTime;    // PrecalculatedWorkTime is set here
            if (veh.TheVehicle.WorkRules != null && veh.TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue && proposedActivityTime > veh.TimeUntilShiftEnd)
            {
                locInfo.Loc.AllowInteruption = false;
            }
            veh.TheVehicle.StatisticTotalWorkTimeAtFaces += proposedActivityTime;
            this.TheFunction.StatisticTotalFaces++;
            locInfo.Loc.PerformActivity(veh, proposedActivityTime, proposedActivityTime, veh.ID, true);

            veh.TheVehicle.ElectricalTime += Simulator.Instance.CurrentSimulationTime - startEngineTime;
        }
    }
    /// <summary>
    /// The function info face meshing process describes an entity that performs face meshing of single units of activities. Every unit, however, is split in multiple functions at different mobile equipment.
    /// Face meshing probably uses a face meshing rig or even face bolters i.e. the implementation in the model is very individual.
    /// </summary>
    public class FunctionInfoFaceMeshingProcess : FunctionInfoProcess
    {
        /// <summary>
        /// Create a new instance of a function info face meshing process.
        /// </summary>
        /// <param name="fi">The function info structure to base this function process on.</param>
        public FunctionInfoFaceMeshingProcess(FunctionInfo fi)
            : base(fi)
        {

        }
        /// <see cref="FunctionInfoProcess.PerformActivity"/>
        public override void PerformActivity(WorkLocationInfo locInfo, MultiFunctionalVehicleProcess veh)
        {
            BeginAndTravelToWorkLocation(locInfo.Loc, veh);

            veh.PerformPreparation(locInfo.Activity, locInfo.Loc.ActivityCycleStatus);   // PreparationTimeLeft is set here
            if (!veh.HasStillWork() || veh.PreparationTimeLeft != 0) return;

            double proposedActivityTime = 0;
            proposedActivityTime = veh.GetPrecalculatedWorkTime(locInfo).WorkTime;    // PrecalculatedWorkTime is set here
            if (veh.TheVehicle.WorkRules != null && veh.TheVehicle.WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue && proposedActivityTime > veh.TimeUntilShiftEnd)
            {
                locInfo.Loc.AllowInteruption = false;
            }
            // Engine time starts only after the work time is taken, so it covers just the work at
            // the location.
            double startEngineTime = Simulator.Instance.CurrentSimulationTime;
            veh.TheVehicle.StatisticTotalWorkTimeAtFaces += proposedActivityTime;
            this.TheFunction.StatisticTotalFaces++;
            locInfo.Loc.PerformActivity(veh, proposedActivityTime, proposedActivityTime, veh.ID, true);

            veh.TheVehicle.ElectricalTime += Simulator.Instance.CurrentSimulationTime - startEngineTime;
        }
        /// <see cref="FunctionInfoProcess.CalculateWorkTime"/>
        public override double CalculateWorkTime(MultiFunctionalVehicleProcess veh, WorkLocationInfo locInfo, out object extraInfo)
        {
            extraInfo = null;
            double workTime = 0;
            // Face meshing uses a quantity of 1 per activity rather than a drilled length.
            workTime = veh.CalculateWorkTimeAtFace(locInfo, TheFunction.ActivityTimes[0], 1, true, TheFunction.ActivityTimeType);
            return workTime;
        }
    }
}
